/*
 * Defines the abstract ScriptableObject asset that holds a card's shared data: its behaviour
 * assets (discard, in-hand and perk), a list of effects, identifier and display fields, shop
 * pricing and draft pool settings. The Odin attributes only arrange these fields in the inspector,
 * and every field is exposed through a read-write property. ActivateCardEffects fires the effect
 * list. Two static helpers filter card lists, one by level and one by concrete data type.
 * CheckIfCardIsGenerated reads the pool type.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public abstract class TG_SO_CardData : ScriptableObject {
    [SerializeField, BoxGroup("CardBehavior", true, false, 10)]
    private TG_SO_DiscardBehavior m_DiscardBehavior;

    [SerializeField, BoxGroup("CardBehavior", true, false, 10)]
    private TG_SO_InHandBehavior m_InHandBehavior;

    [SerializeField, BoxGroup("CardBehavior", true, false, 10)]
    protected List<TG_SO_CardEffect> m_CardEffects = new List<TG_SO_CardEffect>();

    [SerializeField, BoxGroup("CardBehavior", true, false, 10)]
    private TG_SO_PerkData m_PerkData;

    [SerializeField, Space(5f), BoxGroup("CardData"), HorizontalGroup("CardData/Split", LabelWidth = 85), BoxGroup("CardData/Split/IDENTIFIER")]
    protected int m_CardTier;

    [SerializeField, Space(5f), BoxGroup("CardData"), HorizontalGroup("CardData/Split", LabelWidth = 85), BoxGroup("CardData/Split/IDENTIFIER")]
    protected int m_CardLevel;

    [SerializeField, Space(5f), BoxGroup("CardData"), HorizontalGroup("CardData/Split", LabelWidth = 85), BoxGroup("CardData/Split/IDENTIFIER")]
    protected int m_UsageCost;

    [HorizontalGroup("CardData/Split", LabelWidth = 85), BoxGroup("CardData/Split/IDENTIFIER"), SerializeField]
    protected string m_CardID;

    [HorizontalGroup("CardData/Split", LabelWidth = 85), BoxGroup("CardData/Split/IDENTIFIER"), SerializeField]
    protected string m_CardName;

    [HorizontalGroup("CardData/Split", LabelWidth = 85), BoxGroup("CardData/Split/IDENTIFIER"), SerializeField]
    protected string m_CardDesc;

    /// <summary>
    /// PropertyOrder(-1) draws the icon preview before the identifier fields inside the shared
    /// horizontal split, in a column 92 pixels wide and a preview 92 pixels high.
    /// </summary>
    [SerializeField, HideLabel, HorizontalGroup("CardData/Split", 92), VerticalGroup("CardData/Split/ICON"), PreviewField(Height = 92), PropertyOrder(-1)]
    protected Sprite m_CardIcon;

    [SerializeField, BoxGroup("Shop Properties", true, false, 10)]
    protected int m_ShopCost;

    [SerializeField, BoxGroup("Shop Properties", true, false, 10)]
    protected bool m_AppearInShop;

    [SerializeField, BoxGroup("Draft Properties", true, false, 10)]
    private PoolTypes m_PoolType;

    [SerializeField, BoxGroup("Draft Properties", true, false, 10)]
    private CardOwnership m_CardOwnership;

    /// <summary>
    /// Drawn in the inspector only while m_CardOwnership is COMM_SPECIFIC. The serialized value is
    /// kept, and stays readable through OwnerCommanderID, under other ownership settings.
    /// </summary>
    [SerializeField, BoxGroup("Draft Properties", true, false, 10), ShowIf("m_CardOwnership", CardOwnership.COMM_SPECIFIC)]
    private string ownerCommanderID;

    public int CardTier { get => m_CardTier; set => m_CardTier = value; }
    public int CardLevel { get => m_CardLevel; set => m_CardLevel = value; }
    public int UsageCost { get => m_UsageCost; set => m_UsageCost = value; }
    public string CardID { get => m_CardID; set => m_CardID = value; }
    public string CardName { get => m_CardName; set => m_CardName = value; }
    public string CardDesc { get => m_CardDesc; set => m_CardDesc = value; }
    public Sprite CardIcon { get => m_CardIcon; set => m_CardIcon = value; }
    public List<TG_SO_CardEffect> CardEffects { get => m_CardEffects; set => m_CardEffects = value; }
    public TG_SO_DiscardBehavior DiscardBehavior { get => m_DiscardBehavior; set => m_DiscardBehavior = value; }
    public TG_SO_InHandBehavior InHandBehavior { get => m_InHandBehavior; set => m_InHandBehavior = value; }
    public TG_SO_PerkData PerkData { get => m_PerkData; set => m_PerkData = value; }
    public int ShopCost { get => m_ShopCost; set => m_ShopCost = value; }
    public bool AppearInShop { get => m_AppearInShop; set => m_AppearInShop = value; }
    public CardOwnership Card_Ownership { get => m_CardOwnership; set => m_CardOwnership = value; }
    public PoolTypes PoolType { get => m_PoolType; set => m_PoolType = value; }
    public string OwnerCommanderID { get => ownerCommanderID; set => ownerCommanderID = value; }

    /// <summary>
    /// Calls Activate on each effect in list order, and an empty list does nothing. Subclasses may
    /// override this to add steps around the loop or to replace it.
    /// </summary>
    public virtual void ActivateCardEffects() {
        for(int i = 0; i < CardEffects.Count; ++i) {
            CardEffects[i].Activate();
        }
    }

    /// <summary>
    /// Builds a new list of the cards whose CardLevel exactly equals level, keeping their input
    /// order and leaving the input list unchanged. For example, levels [1, 2, 1] filtered by level
    /// 1 return the first and third cards, and no match gives an empty list.
    /// </summary>
    public static List<TG_SO_CardData> GetCardsByLevel(List<TG_SO_CardData> cardDataList, int level) {
        List<TG_SO_CardData> filteredCardsByLevel = new List<TG_SO_CardData>();

        for (int i = 0; i < cardDataList.Count; i++) {
            if (cardDataList[i].CardLevel == level) {
                filteredCardsByLevel.Add(cardDataList[i]);
            }
        }

        return filteredCardsByLevel;
    }

    public static List<TG_SO_CardData> GetCardsByType(List<TG_SO_CardData> cardDataList, TG_CardType cardType) {
        List<TG_SO_CardData> filteredCardsByType = new List<TG_SO_CardData>();

        // The typed cases compare the exact runtime type, so an asset whose class derives from
        // TG_SO_SpellData, TG_SO_SquadData or TG_SO_UtilityCardData is not counted under that
        // type.
        switch (cardType) {
            case TG_CardType.ALL:
                // ALL returns the caller's own list rather than a copy, so adding to or removing
                // from the result also changes the input list.
                filteredCardsByType = cardDataList;
                break;
            case TG_CardType.SPELL:
                for (int i = 0; i < cardDataList.Count; i++) {
                    if (cardDataList[i].GetType() == typeof(TG_SO_SpellData)) {
                        filteredCardsByType.Add(cardDataList[i]);
                    }
                }
                break;
            case TG_CardType.SQUAD:
                for (int i = 0; i < cardDataList.Count; i++) {
                    if (cardDataList[i].GetType() == typeof(TG_SO_SquadData)) {
                        filteredCardsByType.Add(cardDataList[i]);
                    }
                }
                break;
            case TG_CardType.UTILITY:
                for (int i = 0; i < cardDataList.Count; i++) {
                    if (cardDataList[i].GetType() == typeof(TG_SO_UtilityCardData)) {
                        filteredCardsByType.Add(cardDataList[i]);
                    }
                }
                break;
            // Any other card type reaches this case and returns the empty list created above.
            default:
                break;
        }

        return filteredCardsByType;
    }

    /// <summary>
    /// True only when PoolType is GENERATED; every other pool type gives false.
    /// </summary>
    public bool CheckIfCardIsGenerated() {
        if (PoolType == PoolTypes.GENERATED) {
            return true;
        } else { return false; }
    }
}
