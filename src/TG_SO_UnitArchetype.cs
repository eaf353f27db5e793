/*
 * Stores one unit archetype's name, set in the inspector or overwritten at runtime by InitData.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UnitArchetype", menuName = "Unit/Archetype")]
public class TG_SO_UnitArchetype : ScriptableObject
{
    [SerializeField] private string m_ArchetypeName;
    public string ArchetypeName {  get { return m_ArchetypeName; } }

    public void InitData(string name)
    {
        m_ArchetypeName = name;
    }
}
