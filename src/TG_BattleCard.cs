/*
 * Wraps one card's data asset for use in battle and computes its effective usage cost and usage
 * count and, for squad cards, its health, damage, attack speed, move speed and armor. Base values
 * come from CardData. Modifiers saved through the Save*StatMod methods go into separate increase
 * and multiply lists. GetModifiedStats and GetSquadModifiedStats gather those lists together with
 * lists from the TG_SO_GlobalStatsMod given to the constructor and pass them all to
 * TG_Stat.GetModifiedStats. Card-level lists feed only cost and count, and squad lists feed only
 * squad stats. The Reset* methods empty the in-hand, squad and temporary groups, and static
 * helpers filter cards from a list or pick one at random.
 */
using MyTools;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TG_BattleCard
{
    #region Variables
    /// <summary>
    /// Source asset for every base value; its concrete runtime type also decides CardType and which
    /// global modifier lists apply.
    /// </summary>
    [ShowInInspector, ReadOnly]
    private TG_SO_CardData m_CardData;

    [ShowInInspector, ReadOnly]
    private TG_CardType m_CardType;

    [ShowInInspector, ReadOnly]
    private TG_BattleCardUI m_CardUI;

    /// <summary>
    /// Supplies the per-card-type and per-unit modifier lists that are merged into every stat
    /// calculation.
    /// </summary>
    [Header("Stats Modifiers")]
    [ShowInInspector, ReadOnly]
    private TG_SO_GlobalStatsMod m_GlobalStatsMod = default;

    /// <summary>
    /// Base usage count before modifiers; the constructor sets it to 1 and GetUsageCount never
    /// reports less than 1.
    /// </summary>
    [Header("Others")]
    private int m_UsageCount;
    private bool m_IsSilenced;
    /// <summary>
    /// Only stored here; SetCardSilence writes it alongside IsSilenced so other code can decide
    /// whether silence ends when the card is discarded.
    /// </summary>
    private bool m_ResetSilenceOnDiscard;

    /// <summary>
    /// Card-level modifiers come in pairs of increase and multiply lists. This class never clears
    /// the first pair; ResetInHandStatsMod clears the in-hand pair and ResetTempStatsMod replaces
    /// the temp pair.
    /// </summary>
    private List<TG_Stat> m_IncreaseStatsMods = new List<TG_Stat>();
    private List<TG_Stat> m_MultiplyStatsMods = new List<TG_Stat>();
    private List<TG_Stat> m_InHand_IncreaseStatsMods = new List<TG_Stat>();
    private List<TG_Stat> m_InHand_MultiplyStatsMods = new List<TG_Stat>();
    private List<TG_Stat> m_Temp_IncreaseStatsMods = new List<TG_Stat>();
    private List<TG_Stat> m_Temp_MultiplyStatsMods = new List<TG_Stat>();

    /// <summary>
    /// Read only by GetSquadModifiedStats, so these change squad stats but never usage cost or
    /// count.
    /// </summary>
    [Header("Squad Stats Modifier")]
    private List<TG_Stat> m_Squad_IncreaseStatsMods = new List<TG_Stat>();
    private List<TG_Stat> m_Squad_MultiplyStatsMods = new List<TG_Stat>();
    #endregion

    #region Initializer & SetValue
    /// <summary>
    /// Classifies the card by exact runtime type, so a subclass of one of the three data types
    /// matches no branch and CardType keeps the enum's default value.
    /// </summary>
    public TG_BattleCard(TG_SO_CardData cardData, TG_SO_GlobalStatsMod globalStatsMod)
    {
        this.CardData = cardData;

        if (cardData.GetType() == typeof(TG_SO_SquadData))
        {
            CardType = TG_CardType.SQUAD;
        }
        else if (cardData.GetType() == typeof(TG_SO_SpellData))
        {
            CardType = TG_CardType.SPELL;
        }
        else if (cardData.GetType() == typeof(TG_SO_UtilityCardData))
        {
            CardType = TG_CardType.UTILITY;
        }

        this.IncreaseStatsMods = new List<TG_Stat>();
        this.MultiplyStatsMods = new List<TG_Stat>();
        this.InHand_IncreaseStatsMods = new List<TG_Stat>();
        this.InHand_MultiplyStatsMods = new List<TG_Stat>();
        this.Temp_IncreaseStatsMods = new List<TG_Stat>();
        this.Temp_MultiplyStatsMods = new List<TG_Stat>();
        this.Squad_IncreaseStatsMods = new List<TG_Stat>();
        this.Squad_MultiplyStatsMods = new List<TG_Stat>();

        // Starts at 1, so a card with no modifiers reports one use.
        this.UsageCount = 1;
        this.IsSilenced = false;

        this.ResetSilenceOnDiscard = false;

        this.m_GlobalStatsMod = globalStatsMod;
    }
    #endregion

    #region Getter & Setter
    public TG_SO_CardData CardData
    {
        get
        {
            return m_CardData;
        }

        private set
        {
            m_CardData = value;
        }
    }

    public TG_BattleCardUI CardUI
    {
        get
        {
            return m_CardUI;
        }

        set
        {
            m_CardUI = value;
        }
    }

    public List<TG_Stat> IncreaseStatsMods
    {
        get
        {
            return m_IncreaseStatsMods;
        }

        private set
        {
            m_IncreaseStatsMods = value;
        }
    }

    public List<TG_Stat> MultiplyStatsMods
    {
        get
        {
            return m_MultiplyStatsMods;
        }

        private set
        {
            m_MultiplyStatsMods = value;
        }
    }

    public List<TG_Stat> InHand_IncreaseStatsMods
    {
        get
        {
            return m_InHand_IncreaseStatsMods;
        }

        private set
        {
            m_InHand_IncreaseStatsMods = value;
        }
    }

    public List<TG_Stat> InHand_MultiplyStatsMods
    {
        get
        {
            return m_InHand_MultiplyStatsMods;
        }

        private set
        {
            m_InHand_MultiplyStatsMods = value;
        }
    }

    public List<TG_Stat> Temp_IncreaseStatsMods
    {
        get
        {
            return m_Temp_IncreaseStatsMods;
        }

        set
        {
            m_Temp_IncreaseStatsMods = value;
        }
    }

    public List<TG_Stat> Temp_MultiplyStatsMods
    {
        get
        {
            return m_Temp_MultiplyStatsMods;
        }

        set
        {
            m_Temp_MultiplyStatsMods = value;
        }
    }

    public List<TG_Stat> Squad_IncreaseStatsMods
    {
        get
        {
            return m_Squad_IncreaseStatsMods;
        }

        private set
        {
            m_Squad_IncreaseStatsMods = value;
        }
    }

    public List<TG_Stat> Squad_MultiplyStatsMods
    {
        get
        {
            return m_Squad_MultiplyStatsMods;
        }

        private set
        {
            m_Squad_MultiplyStatsMods = value;
        }
    }

    /// <summary>
    /// Protected, so only this class or a subclass can change the base usage count.
    /// </summary>
    protected int UsageCount
    {
        get
        {
            return this.m_UsageCount;
        }

        set
        {
            this.m_UsageCount = value;
        }
    }

    public bool IsSilenced
    {
        get
        {
            return m_IsSilenced;
        }

        private set
        {
            m_IsSilenced = value;
        }
    }

    public TG_CardType CardType
    {
        get
        {
            return m_CardType;
        }

        private set
        {
            m_CardType = value;
        }
    }

    public bool ResetSilenceOnDiscard
    {
        get
        {
            return m_ResetSilenceOnDiscard;
        }

        private set
        {
            m_ResetSilenceOnDiscard = value;
        }
    }
    #endregion

    #region Card
    /// <summary>
    /// Returns the modified cost rounded to the nearest int and clamped at 0. For example, a base
    /// of 3 with modifiers giving -0.6 rounds to -1 and is reported as 0.
    /// </summary>
    public int GetUsageCost()
    {
        // Uses Unity's object truth test, so a destroyed asset counts as missing as well as a null
        // one.
        if (this.CardData)
        {
            int usageCost = CardData.UsageCost;

            usageCost = Mathf.RoundToInt(this.GetModifiedStats(usageCost, TG_StatsType.USAGE_COST));

            // Limit to min of 0
            usageCost = Mathf.Max(0, usageCost);

            return usageCost;
        }
        else
        {
            Debug.LogError("GetUsageCost : CardData Not Found");
            // -1 marks the missing-data case, since a real cost is never below 0.
            return -1;
        }
    }

    public int GetUsageCount()
    {
        int usageCount = this.UsageCount;

        // Rounds before clamping: a modified value of 0.4 rounds to 0 and is then raised to the
        // floor of 1.
        usageCount = Mathf.RoundToInt(this.GetModifiedStats(usageCount, TG_StatsType.USAGE_COUNT));

        // Limit to min of 1
        usageCount = Mathf.Max(1, usageCount);

        return usageCount;
    }

    /// <summary>
    /// Plays feedback before storing the modifier. For USAGE_COST a positive change shows the
    /// debuff effect, because it raises the cost, and for any other stat it shows the buff effect.
    /// A value of exactly 0 takes the negative branch.
    /// </summary>
    public void SaveIncreaseStatMod(float value, TG_StatsType statsType)
    {
        if (CardUI)
        {
            if (value > 0)
            {
                if (statsType == TG_StatsType.USAGE_COST)
                {
                    this.CardUI.BattleCardVfx.ShowDebuffVfx();
                }
                else
                {
                    this.CardUI.BattleCardVfx.ShowBuffVfx();
                }
            }
            else
            {
                if (statsType == TG_StatsType.USAGE_COST)
                {
                    this.CardUI.BattleCardVfx.ShowBuffVfx();
                }
                else
                {
                    this.CardUI.BattleCardVfx.ShowDebuffVfx();
                }
            }
        }

        // Adding the modifier does not depend on a CardUI; without one, only the visual effect is
        // skipped.
        TG_Stat.SaveStatMod(IncreaseStatsMods, value, statsType);
    }

    /// <summary>
    /// Same effect choice as SaveIncreaseStatMod, but the value is stored among the multiply
    /// modifiers.
    /// </summary>
    public void SaveMultiplyStatMod(float value, TG_StatsType statsType)
    {
        if (CardUI)
        {
            if (value > 0)
            {
                if (statsType == TG_StatsType.USAGE_COST)
                {
                    this.CardUI.BattleCardVfx.ShowDebuffVfx();
                }
                else
                {
                    this.CardUI.BattleCardVfx.ShowBuffVfx();
                }
            }
            else
            {
                if (statsType == TG_StatsType.USAGE_COST)
                {
                    this.CardUI.BattleCardVfx.ShowBuffVfx();
                }
                else
                {
                    this.CardUI.BattleCardVfx.ShowDebuffVfx();
                }
            }
        }

        TG_Stat.SaveStatMod(MultiplyStatsMods, value, statsType);
    }

    /// <summary>
    /// Stores into the in-hand increase list, which ResetInHandStatsMod empties.
    /// </summary>
    public void SaveInHand_IncreaseStatMod(float value, TG_StatsType statsType)
    {
        if (CardUI)
        {
            if (value > 0)
            {
                if (statsType == TG_StatsType.USAGE_COST)
                {
                    this.CardUI.BattleCardVfx.ShowDebuffVfx();
                }
                else
                {
                    this.CardUI.BattleCardVfx.ShowBuffVfx();
                }
            }
            else
            {
                if (statsType == TG_StatsType.USAGE_COST)
                {
                    this.CardUI.BattleCardVfx.ShowBuffVfx();
                }
                else
                {
                    this.CardUI.BattleCardVfx.ShowDebuffVfx();
                }
            }
        }

        TG_Stat.SaveStatMod(InHand_IncreaseStatsMods, value, statsType);
    }

    /// <summary>
    /// Stores into the in-hand multiply list, which ResetInHandStatsMod empties.
    /// </summary>
    public void SaveInHand_MultiplyStatMod(float value, TG_StatsType statsType)
    {
        if (CardUI)
        {
            if (value > 0)
            {
                if (statsType == TG_StatsType.USAGE_COST)
                {
                    this.CardUI.BattleCardVfx.ShowDebuffVfx();
                }
                else
                {
                    this.CardUI.BattleCardVfx.ShowBuffVfx();
                }
            }
            else
            {
                if (statsType == TG_StatsType.USAGE_COST)
                {
                    this.CardUI.BattleCardVfx.ShowBuffVfx();
                }
                else
                {
                    this.CardUI.BattleCardVfx.ShowDebuffVfx();
                }
            }
        }

        TG_Stat.SaveStatMod(InHand_MultiplyStatsMods, value, statsType);
    }

    /// <summary>
    /// Collects the permanent, in-hand and temp lists for each operation, then adds the global list
    /// for this card's exact data type. A card whose type matches none of the three gets only its
    /// own three lists.
    /// </summary>
    private float GetModifiedStats(float statsValue, TG_StatsType statsType)
    {
        List<List<TG_Stat>> increaseStatsModList = new List<List<TG_Stat>>();
        increaseStatsModList.Add(IncreaseStatsMods);
        increaseStatsModList.Add(InHand_IncreaseStatsMods);
        increaseStatsModList.Add(Temp_IncreaseStatsMods);

        if (CardData.GetType() == typeof(TG_SO_SquadData))
        {
            increaseStatsModList.Add(this.m_GlobalStatsMod.CardSquad_IncreaseStatsMods);
        }
        else if (CardData.GetType() == typeof(TG_SO_SpellData))
        {
            increaseStatsModList.Add(this.m_GlobalStatsMod.CardSpell_IncreaseStatsMods);
        }
        else if (CardData.GetType() == typeof(TG_SO_UtilityCardData))
        {
            increaseStatsModList.Add(this.m_GlobalStatsMod.CardUtility_IncreaseStatsMods);
        }

        List<List<TG_Stat>> multiplyStatsModList = new List<List<TG_Stat>>();
        multiplyStatsModList.Add(MultiplyStatsMods);
        multiplyStatsModList.Add(InHand_MultiplyStatsMods);
        multiplyStatsModList.Add(Temp_MultiplyStatsMods);

        if (CardData.GetType() == typeof(TG_SO_SquadData))
        {
            multiplyStatsModList.Add(this.m_GlobalStatsMod.CardSquad_MultiplyStatsMods);
        }
        else if (CardData.GetType() == typeof(TG_SO_SpellData))
        {
            multiplyStatsModList.Add(this.m_GlobalStatsMod.CardSpell_MultiplyStatsMods);
        }
        else if (CardData.GetType() == typeof(TG_SO_UtilityCardData))
        {
            multiplyStatsModList.Add(this.m_GlobalStatsMod.CardUtility_MultiplyStatsMods);
        }

        // Increase and multiply lists stay in separate groups; TG_Stat decides how the two groups
        // combine with the base value.
        return TG_Stat.GetModifiedStats(increaseStatsModList, multiplyStatsModList, statsValue, statsType);
    }

    /// <summary>
    /// Clears the existing list objects in place, so any caller holding a reference to them sees
    /// them empty too.
    /// </summary>
    public void ResetInHandStatsMod()
    {
        InHand_IncreaseStatsMods.Clear();
        InHand_MultiplyStatsMods.Clear();
    }

    public void ResetSquadStatsMod()
    {
        Squad_IncreaseStatsMods.Clear();
        Squad_MultiplyStatsMods.Clear();
    }

    /// <summary>
    /// Replaces the lists instead of clearing them, so a caller still holding an old list keeps its
    /// entries while this card starts from empty ones.
    /// </summary>
    public void ResetTempStatsMod()
    {
        Temp_IncreaseStatsMods = new List<TG_Stat>();
        Temp_MultiplyStatsMods = new List<TG_Stat>();
    }
    #endregion

    #region Squad
    // Squad Specific
    public float GetSquadHealth()
    {
        // Casts CardData to squad data, so calling this on a card that is not a squad card throws
        // an InvalidCastException; every squad getter below shares this precondition.
        float totalHealth = ((TG_SO_SquadData)CardData).GetTotalHealth();

        totalHealth = GetSquadModifiedStats(totalHealth, TG_StatsType.MAX_HEALTH);

        return totalHealth;
    }

    public TG_MinMax GetSquadDamage()
    {
        TG_MinMax totalDamage = ((TG_SO_SquadData)CardData).GetTotalDamage();

        // Each bound of the range is modified on its own with the DAMAGE modifiers.
        totalDamage.minValue = GetSquadModifiedStats(totalDamage.minValue, TG_StatsType.DAMAGE);

        totalDamage.maxValue = GetSquadModifiedStats(totalDamage.maxValue, TG_StatsType.DAMAGE);

        return totalDamage;
    }

    public float GetAttackSpeed()
    {
        float totalAttackSpeed = ((TG_SO_SquadData)CardData).GetTotalAttackSpeed();

        totalAttackSpeed = GetSquadModifiedStats(totalAttackSpeed, TG_StatsType.ATTACK_SPEED);

        return totalAttackSpeed;
    }

    public float GetAverageSquadMoveSpeed()
    {
        TG_SO_SquadData data = (TG_SO_SquadData)CardData;
        // Averages over the members before applying modifiers; for example, a total of 12 over 4
        // members gives 3.
        float moveSpeed = data.GetTotalMoveSpeed() / data.GetMemberCount();

        moveSpeed = GetSquadModifiedStats(moveSpeed, TG_StatsType.MOVE_SPEED);

        return moveSpeed;
    }

    public float GetAverageSquadArmor()
    {
        TG_SO_SquadData data = (TG_SO_SquadData)CardData;
        // Same averaging as move speed, applied to armor and modified with ARMOR; the local name
        // is reused from the move-speed method.
        float moveSpeed = data.GetTotalArmor() / data.GetMemberCount();

        moveSpeed = GetSquadModifiedStats(moveSpeed, TG_StatsType.ARMOR);

        return moveSpeed;
    }

    /// <summary>
    /// Returned unmodified, because no modifiers apply to the member count.
    /// </summary>
    public int GetSquadMembersCount()
    {
        return ((TG_SO_SquadData)CardData).GetMemberCount();
    }

    /// <summary>
    /// Unlike the card-level savers, USAGE_COST gets no special case here: a positive value always
    /// shows the buff effect and zero or a negative value shows the debuff effect.
    /// </summary>
    public void SaveSquadIncreaseStatMod(float value, TG_StatsType statsType)
    {
        if (this.CardUI)
        {
            if (value > 0)
            {
                this.CardUI.BattleCardVfx.ShowBuffVfx();
            }
            else
            {
                this.CardUI.BattleCardVfx.ShowDebuffVfx();
            }
        }

        TG_Stat.SaveStatMod(Squad_IncreaseStatsMods, value, statsType);
    }

    public void SaveSquadMultiplyStatMod(float value, TG_StatsType statsType)
    {
        if (this.CardUI)
        {
            if (value > 0)
            {
                this.CardUI.BattleCardVfx.ShowBuffVfx();
            }
            else
            {
                this.CardUI.BattleCardVfx.ShowDebuffVfx();
            }
        }

        TG_Stat.SaveStatMod(Squad_MultiplyStatsMods, value, statsType);
    }

    /// <summary>
    /// Merges this card's squad modifiers with the global unit modifiers. The global lists are
    /// added only when m_GlobalStatsMod is a live object; otherwise only the squad lists count.
    /// </summary>
    private float GetSquadModifiedStats(float statsValue, TG_StatsType statsType)
    {
        List<List<TG_Stat>> incStatsModList = new List<List<TG_Stat>>
        {
            Squad_IncreaseStatsMods
        };

        if (this.m_GlobalStatsMod)
        {
            incStatsModList.Add(this.m_GlobalStatsMod.Unit_IncreaseStatsMods);
        }

        List<List<TG_Stat>> mulStatsModList = new List<List<TG_Stat>>();
        mulStatsModList.Add(Squad_MultiplyStatsMods);

        if (this.m_GlobalStatsMod)
        {
            mulStatsModList.Add(this.m_GlobalStatsMod.Unit_MultiplyStatsMods);
        }

        return TG_Stat.GetModifiedStats(incStatsModList, mulStatsModList, statsValue, statsType);
    }
    #endregion

    #region Utility

    /// <summary>
    /// Records the silence state and discard rule before updating the UI. sourcePos is only passed
    /// on to the CardUI.
    /// </summary>
    public void SetCardSilence(bool value, bool resetOnDiscard = false, Vector3? sourcePos = null)
    {
        IsSilenced = value;

        ResetSilenceOnDiscard = resetOnDiscard;

        if (this.CardUI != null)
        {
            this.CardUI.SetSilence(value, sourcePos);
        }
    }

    /// <summary>
    /// Always builds a new list and skips null entries; ALL keeps every non-null card, and any
    /// other type keeps exact CardType matches. An empty input gives an empty list.
    /// </summary>
    public static List<TG_BattleCard> GetCardsByType(List<TG_BattleCard> battleCardList, TG_CardType cardType)
    {
        List<TG_BattleCard> cardsToReturn = new List<TG_BattleCard>();
        if (cardType == TG_CardType.ALL)
        {
            for (int i = 0; i < battleCardList.Count; i++)
            {
                if (battleCardList[i] != null)
                {
                    cardsToReturn.Add(battleCardList[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < battleCardList.Count; i++)
            {
                if (battleCardList[i] != null)
                {
                    if (battleCardList[i].CardType == cardType)
                    {
                        cardsToReturn.Add(battleCardList[i]);
                    }
                }
            }
        }

        return cardsToReturn;
    }

    /// <summary>
    /// Return a random battle card from cards in hand based on the target cardType
    /// </summary>
    /// <param name="battleCardList"></param>
    /// <param name="cardType"></param>
    /// <returns></returns>
    public static TG_BattleCard GetRandomCard(List<TG_BattleCard> battleCardList, TG_CardType cardType)
    {
        // Check if there is still cards in hand
        if (battleCardList.Count > 0)
        {
            int randInt = 0;

            // Get all card that matches the target card type
            List<TG_BattleCard> allCards = TG_BattleCard.GetCardsByType(battleCardList, cardType);

            // UnityEngine.Random.Range with int arguments excludes the upper bound, so the index
            // stays within 0 to Count - 1.
            if (allCards.Count > 0)
            {
                // Choose the affected cards randomly
                randInt = UnityEngine.Random.Range(0, allCards.Count);
                return allCards[randInt];
            }
            else
            {
                // Card not found!
                return null;
            }
        }
        else
        {
            // Out of card!
            return null;
        }
    }
    #endregion
}
