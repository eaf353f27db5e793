/*
 * Save entry for a relic, storing the relic id in a serialized field of its own.
 */
using UnityEngine;

[System.Serializable]
public class TG_RelicSaveData : TG_DeckCardSaveData
{
    [SerializeField]
    private string m_RelicID;
    public string RelicID { get => m_RelicID; set => m_RelicID = value; }

    public TG_RelicSaveData(string relicID)
    {
        RelicID = relicID;
    }
}
