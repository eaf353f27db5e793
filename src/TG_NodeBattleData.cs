/*
 * Serializable holder for a node's battle data; AssignBattleData only sets the BattleData
 * property.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class TG_NodeBattleData
{
    [SerializeField] TG_BattleData m_BattleData = default;
    public TG_BattleData BattleData { get { return m_BattleData; } set { m_BattleData = value; } }

    public void AssignBattleData(TG_BattleData newBattleData)
    {
        BattleData = newBattleData;
    }
}
