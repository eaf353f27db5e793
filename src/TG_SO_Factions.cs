/*
 * Faction asset holding an ID and a name, both readable and writable through properties.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Faction", menuName = "Unit/Faction")]
public class TG_SO_Factions : ScriptableObject
{
    [SerializeField] private string m_FactionID;
    [SerializeField] private string m_FactionName;

    public string FactionID { get => m_FactionID; set => m_FactionID = value; }
    public string FactionName { get => m_FactionName; set => m_FactionName = value; }
}
