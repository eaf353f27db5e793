/*
 * Holds one deck card's saved state, serializable by Unity: its card ID, a stored random seed and
 * an inventory data object created with the record.
 */
using UnityEngine;

[System.Serializable]
public class TG_DeckCardSaveData
{
    [SerializeField]
    private string m_CardID;
    [SerializeField]
    private int m_RandomSeed;

    public TG_InventoryMiscData inventoryMiscData = new TG_InventoryMiscData();

    public string CardID { get => m_CardID; set => m_CardID = value; }
    public int RandomSeed { get => m_RandomSeed; set => m_RandomSeed = value; }
}
