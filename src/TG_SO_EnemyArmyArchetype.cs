/*
 * Named archetype asset for enemy armies. InitData overwrites the name, for example on an asset
 * created from code.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy Army Archetype", menuName = "Data/Enemy/Army Archetype")]
public class TG_SO_EnemyArmyArchetype : ScriptableObject
{
    [SerializeField] private string m_ArchetypeName;
    public string ArchetypeName { get { return m_ArchetypeName; } }

    public void InitData(string name)
    {
        m_ArchetypeName = name;
    }
}
