/*
 * Holds a shop's stock as card and relic IDs, together with what has been bought, in serializable
 * lists. AssignDeckInventory and AssignRelicInventory turn asset lists into these ID lists and
 * replace any earlier stock.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_NodeShopData
{
    public bool initialized = false;

    [SerializeField] public List<string> shopSquadInventoryId;
    [SerializeField] public List<string> shopSpellInventoryId;
    [SerializeField] public List<string> shopUtilityInventoryId;
    [SerializeField] public List<string> shopRelicInventoryId;
    private List<TG_SO_CardData> m_ShopDeckInventory;
    private List<TG_SO_RelicData> m_ShopRelicInventory;

    public bool havePurchasedDiscard = false;

    /// <summary>
    /// Purchase lists start empty and are not cleared when the stock is reassigned.
    /// </summary>
    public List<string> purchasedSquadIdList = new List<string>();
    public List<string> purchasedSpellIdList = new List<string>();
    public List<string> purchasedUtilityIdList = new List<string>();
    public List<string> purchasedRelicIdList = new List<string>();

    public void AssignDeckInventory(List<TG_SO_CardData> cardDataList)
    {
        shopSquadInventoryId = new List<string>();
        shopSpellInventoryId = new List<string>();
        shopUtilityInventoryId = new List<string>();

        // Sorting compares the exact runtime type, so a card of a subclass of these types, or of
        // any other type, goes into none of the three lists.
        foreach(TG_SO_CardData cardData in cardDataList)
        {
            if(cardData.GetType() == typeof(TG_SO_SquadData))
            {
                shopSquadInventoryId.Add(cardData.CardID);
            }
            else if (cardData.GetType() == typeof(TG_SO_SpellData))
            {
                shopSpellInventoryId.Add(cardData.CardID);
            }
            else if (cardData.GetType() == typeof(TG_SO_UtilityCardData))
            {
                shopUtilityInventoryId.Add(cardData.CardID);
            }
        }
    }

    public void AssignRelicInventory(List<TG_SO_RelicData> relicDataList)
    {
        shopRelicInventoryId = new List<string>();

        foreach (TG_SO_RelicData relicData in relicDataList)
        {
            shopRelicInventoryId.Add(relicData.RelicID);
        }
    }

    public List<TG_SO_CardData> GetDeckInventory()
    {
        return m_ShopDeckInventory;
    }

    public List<TG_SO_RelicData> GetRelicInventory()
    {
        return m_ShopRelicInventory;
    }
}
