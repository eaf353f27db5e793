/*
 * Holds an enemy army's ID, display name, archetype and ordered squad list, exposed through
 * read-only properties.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy Army", menuName = "Data/Enemy/Army")]
public class TG_SO_EnemyArmyData : ScriptableObject
{
    [SerializeField] private string m_ArmyID;
    [SerializeField] private string m_ArmyName;
    [SerializeField] private TG_SO_EnemyArmyArchetype m_Archetype;
    [SerializeField] private List<TG_SO_SquadData> m_SquadList;

    public string ArmyID => m_ArmyID;
    public string ArmyName => m_ArmyName;
    public TG_SO_EnemyArmyArchetype Archetype => m_Archetype;
    public List<TG_SO_SquadData> SquadList => m_SquadList;

    /// <summary>
    /// Stores the given list reference itself, so later edits to squadList by the caller also
    /// change this army.
    /// </summary>
    public void InitData(string armyID, string ArmyName, TG_SO_EnemyArmyArchetype archetype, List<TG_SO_SquadData> squadList)
    {
        m_ArmyID = armyID;
        m_ArmyName = ArmyName;
        m_Archetype = archetype;
        m_SquadList = squadList;
    }
}
