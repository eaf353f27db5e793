/*
 * Keeps run-wide modifiers in one ScriptableObject asset: lists of stat, ability, attack-effect
 * and buff mods for units, stat mods per building type and per card type, and running totals for
 * shop prices, soul gain, mana, mulligan, hand size and portal health. Every serialized field is
 * ReadOnly in the inspector, so values change through the properties and the Save methods. The
 * Save methods either pass a value to TG_Stat.SaveStatMod for the matching list or add it onto a
 * float total. ResetData puts every value back to its start.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[CreateAssetMenu(fileName = "GlobalStatsMod", menuName = "Static/GlobalStatsMod")]
public class TG_SO_GlobalStatsMod : ScriptableObject
{
    [Header("Unit & Squad")]
    [SerializeField, ReadOnly] private List<TG_Stat> m_Unit_IncreaseStatsMods = new List<TG_Stat>();
    public List<TG_Stat> Unit_IncreaseStatsMods { get { return m_Unit_IncreaseStatsMods; } set { m_Unit_IncreaseStatsMods = value; } }

    [SerializeField, ReadOnly] private List<TG_Stat> m_Unit_MultiplyStatsMods = new List<TG_Stat>();
    public List<TG_Stat> Unit_MultiplyStatsMods { get { return m_Unit_MultiplyStatsMods; } set { m_Unit_MultiplyStatsMods = value; } }

    [SerializeField, ReadOnly] private List<TG_SO_Ability> m_Unit_AdditionalAbilities = new List<TG_SO_Ability>();
    public List<TG_SO_Ability> Unit_AdditionalAbilities { get { return m_Unit_AdditionalAbilities; } set { m_Unit_AdditionalAbilities = value; } }

    [SerializeField, ReadOnly] private List<TG_AttackEffectMod> m_Unit_OnHitAttackEffectMods = new List<TG_AttackEffectMod>();
    public List<TG_AttackEffectMod> Unit_OnHitAttackEffectMods { get { return m_Unit_OnHitAttackEffectMods; } set { m_Unit_OnHitAttackEffectMods = value; } }

    [SerializeField, ReadOnly] private List<TG_AttackEffectMod> m_Unit_OnTargetKilledAttackEffectMods = new List<TG_AttackEffectMod>();
    public List<TG_AttackEffectMod> Unit_OnTargetKilledAttackEffectMods { get { return m_Unit_OnTargetKilledAttackEffectMods; } set { m_Unit_OnTargetKilledAttackEffectMods = value; } }

    [SerializeField, ReadOnly] private List<TG_SO_BuffData> m_UnitBuffDataList = new List<TG_SO_BuffData>();
    public List<TG_SO_BuffData> Unit_BuffDataList { get { return m_UnitBuffDataList; } set { m_UnitBuffDataList = value; } }

    [Header("Building")]
    [SerializeField, ReadOnly] private List<TG_BuildingStatsMod> m_BuildingStatMods;
    public List<TG_BuildingStatsMod> BuildingStatMods { get { return m_BuildingStatMods; } set { m_BuildingStatMods = value; } }

    [Header("Card")]
    [SerializeField, ReadOnly] private List<TG_Stat> m_CardSquad_IncreaseStatsMods = new List<TG_Stat>();
    public List<TG_Stat> CardSquad_IncreaseStatsMods { get { return m_CardSquad_IncreaseStatsMods; } set { m_CardSquad_IncreaseStatsMods = value; } }

    [SerializeField, ReadOnly] private List<TG_Stat> m_CardSquad_MultiplyStatsMods = new List<TG_Stat>();
    public List<TG_Stat> CardSquad_MultiplyStatsMods { get { return m_CardSquad_MultiplyStatsMods; } set { m_CardSquad_MultiplyStatsMods = value; } }

    [SerializeField, ReadOnly] private List<TG_Stat> m_CardSpell_IncreaseStatsMods = new List<TG_Stat>();
    public List<TG_Stat> CardSpell_IncreaseStatsMods { get { return m_CardSpell_IncreaseStatsMods; } set { m_CardSpell_IncreaseStatsMods = value; } }

    [SerializeField, ReadOnly] private List<TG_Stat> m_CardSpell_MultiplyStatsMods = new List<TG_Stat>();
    public List<TG_Stat> CardSpell_MultiplyStatsMods { get { return m_CardSpell_MultiplyStatsMods; } set { m_CardSpell_MultiplyStatsMods = value; } }

    [SerializeField, ReadOnly] private List<TG_Stat> m_CardUtility_IncreaseStatsMods = new List<TG_Stat>();
    public List<TG_Stat> CardUtility_IncreaseStatsMods { get { return m_CardUtility_IncreaseStatsMods; } set { m_CardUtility_IncreaseStatsMods = value; } }

    [SerializeField, ReadOnly] private List<TG_Stat> m_CardUtility_MultiplyStatsMods = new List<TG_Stat>();
    public List<TG_Stat> CardUtility_MultiplyStatsMods { get { return m_CardUtility_MultiplyStatsMods; } set { m_CardUtility_MultiplyStatsMods = value; } }

    [Header("Enemies Manager")]
    [SerializeField, ReadOnly] private float m_IncreaseChunkTimeMod;
    public float IncreaseChunkTimeMod { get { return m_IncreaseChunkTimeMod; } set { m_IncreaseChunkTimeMod = value; } }

    [SerializeField, ReadOnly] private float m_MultiplyChunkTimeMod;
    public float MultiplyChunkTimeMod { get { return m_MultiplyChunkTimeMod; } set { m_MultiplyChunkTimeMod = value; } }

    [Header("Shop Price Mod")]
    [SerializeField, ReadOnly] private float m_CardSquad_ShopPriceMod;
    public float CardSquad_ShopPriceMod { get { return m_CardSquad_ShopPriceMod; } private set { m_CardSquad_ShopPriceMod = value; } }
    [SerializeField, ReadOnly] private float m_CardSpell_ShopPriceMod;
    public float CardSpell_ShopPriceMod { get { return m_CardSpell_ShopPriceMod; } private set { m_CardSpell_ShopPriceMod = value; } }
    [SerializeField, ReadOnly] private float m_CardUtility_ShopPriceMod;
    public float CardUtility_ShopPriceMod { get { return m_CardUtility_ShopPriceMod; } private set { m_CardUtility_ShopPriceMod = value; } }
    [SerializeField, ReadOnly] private float m_Relic_ShopPriceMod;
    public float Relic_ShopPriceMod { get { return m_Relic_ShopPriceMod; } private set { m_Relic_ShopPriceMod = value; } }

    [Header("Card Upgrade Reward")]
    [SerializeField, ReadOnly] private int m_CardUpgradeSoulReward;
    public int CardUpgradeSoulReward { get { return m_CardUpgradeSoulReward; } set { m_CardUpgradeSoulReward = value; } }

    [Header("Card Hand Size")]
    [SerializeField, ReadOnly] private int m_CardHandSizeMod;
    public int CardHandSizeMod { get { return m_CardHandSizeMod; } set { m_CardHandSizeMod = value; } }

    [Header("Soul Gain")]
    [SerializeField, ReadOnly] private bool m_CanGainSoul = true;
    public bool CanGainSoul { get { return m_CanGainSoul; } set { m_CanGainSoul = value; } }

    [SerializeField, ReadOnly] private float m_SoulGainIncreaseMod;
    public float SoulGainIncreaseMod { get { return m_SoulGainIncreaseMod; } set { m_SoulGainIncreaseMod = value; } }

    [SerializeField, ReadOnly] private float m_SoulGainMultiplyMod;
    public float SoulGainMultiplyMod { get { return m_SoulGainMultiplyMod; } set { m_SoulGainMultiplyMod = value; } }

    [Header("Drafting Reward")]
    [SerializeField, ReadOnly] private int m_DraftingRewardChoiceAmountMod;
    public int DraftingRewardChoiceAmountMod { get { return m_DraftingRewardChoiceAmountMod; } set { m_DraftingRewardChoiceAmountMod = value; } }

    [Header("Mana")]
    [SerializeField, ReadOnly] private float m_MaxManaIncreaseMod;
    public float MaxManaIncreaseMod { get { return m_MaxManaIncreaseMod; } set { m_MaxManaIncreaseMod = value; } }

    [SerializeField, ReadOnly] private float m_MaxManaMultiplyMod;
    public float MaxManaMultiplyMod { get { return m_MaxManaMultiplyMod; } set { m_MaxManaMultiplyMod = value; } }

    [Header("Mulligan")]
    [SerializeField, ReadOnly] private float m_MulliganCooldownIncreaseMod;
    /// <summary>
    /// Private setter, so code outside this class changes this total through
    /// SaveMulliganColldownIncreaseMod, which also raises the matching event.
    /// </summary>
    public float MulliganCooldownIncreaseMod { get { return m_MulliganCooldownIncreaseMod; } private set { m_MulliganCooldownIncreaseMod = value; } }
    [SerializeField, ReadOnly] private float m_MulliganCooldownMultiplyMod;
    public float MulliganCooldownMultiplyMod { get { return m_MulliganCooldownMultiplyMod; } private set { m_MulliganCooldownMultiplyMod = value; } }
    /// <summary>
    /// Raised after the total has been updated, and its args hold only the amount added by that
    /// call, not the new total.
    /// </summary>
    public event EventHandler<MulliganCooldownArgs> OnMulliganCooldownIncreaseChanged;
    public event EventHandler<MulliganCooldownArgs> OnMulliganCooldownMultiplyChanged;

    [SerializeField, ReadOnly] private float m_MulliganCostIncreaseMod;
    public float MulliganCostIncreaseMod { get { return m_MulliganCostIncreaseMod; } set { m_MulliganCostIncreaseMod = value; } }
    [SerializeField, ReadOnly] private float m_MulliganCostMultiplyMod;
    public float MulliganCostMultiplyMod { get { return m_MulliganCostMultiplyMod; } set { m_MulliganCostMultiplyMod = value; } }

    [Header("Portal Health")]
    [SerializeField, ReadOnly] private float m_PortalMaxHealthIncreaseMod;
    public float PortalMaxHealthIncreaseMod { get { return m_PortalMaxHealthIncreaseMod; } set { m_PortalMaxHealthIncreaseMod = value; } }

    [SerializeField, ReadOnly] private float m_PortalMaxHealthMultiplyMod;
    public float PortalMaxHealthMultiplyMod { get { return m_PortalMaxHealthMultiplyMod; } set { m_PortalMaxHealthMultiplyMod = value; } }

    /// <summary>
    /// Inspector button that returns every modifier to its starting value.
    /// </summary>
    [Button("Reset Data")]
    public void ResetData()
    {
        // These lists are cleared in place, so code still holding one of them sees it empty
        // afterwards.
        Unit_IncreaseStatsMods.Clear();
        Unit_MultiplyStatsMods.Clear();
        Unit_AdditionalAbilities.Clear();
        Unit_OnHitAttackEffectMods.Clear();
        Unit_OnTargetKilledAttackEffectMods.Clear();
        Unit_BuffDataList.Clear();

        // Replaced rather than cleared, so the field holds an empty list even if it was null,
        // while a reference taken earlier keeps the old entries.
        BuildingStatMods = new List<TG_BuildingStatsMod>();

        CardSquad_IncreaseStatsMods.Clear();
        CardSquad_MultiplyStatsMods.Clear();
        CardSpell_IncreaseStatsMods.Clear();
        CardSpell_MultiplyStatsMods.Clear();
        CardUtility_IncreaseStatsMods.Clear();
        CardUtility_MultiplyStatsMods.Clear();

        IncreaseChunkTimeMod = 0;
        MultiplyChunkTimeMod = 0;

        CardSquad_ShopPriceMod = 0;
        CardSpell_ShopPriceMod = 0;
        CardUtility_ShopPriceMod = 0;
        Relic_ShopPriceMod = 0;

        CardUpgradeSoulReward = 0;

        CardHandSizeMod = 0;

        CanGainSoul = true;
        SoulGainIncreaseMod = 0f;
        SoulGainMultiplyMod = 0f;

        DraftingRewardChoiceAmountMod = 0;

        MaxManaIncreaseMod = 0f;
        MaxManaMultiplyMod = 0f;

        // These go through the private setters, which raise neither mulligan event, so listeners
        // are not told about the reset.
        MulliganCooldownIncreaseMod = 0f;
        MulliganCooldownMultiplyMod = 0f;
        MulliganCostIncreaseMod = 0f;
        MulliganCostMultiplyMod = 0f;

        PortalMaxHealthIncreaseMod = 0;
        PortalMaxHealthMultiplyMod = 0;
    }

    /// <summary>
    /// Hands the unit increase list to TG_Stat.SaveStatMod, which decides how the value combines
    /// with an existing entry of the same stat type.
    /// </summary>
    public void SaveUnitIncreaseStatMod(float value, TG_StatsType statsType)
    {
        TG_Stat.SaveStatMod(Unit_IncreaseStatsMods, value, statsType);
    }

    public void SaveUnitMultiplyStatMod(float value, TG_StatsType statsType)
    {
        TG_Stat.SaveStatMod(Unit_MultiplyStatsMods, value, statsType);
    }

    /// <summary>
    /// Finds the entry for buildingType, or creates an empty one and appends it on first use, then
    /// saves the stat into its increase list. The multiply version below follows the same steps for
    /// the multiply list.
    /// </summary>
    public void SaveBuildingIncreaseStatMod(float value, TG_StatsType statsType, TG_BuildingType buildingType)
    {
        TG_BuildingStatsMod _targetBuilding = GetBuildingStatsMod(buildingType);
        if (_targetBuilding == null)
        {
            _targetBuilding = new TG_BuildingStatsMod(buildingType);
            BuildingStatMods.Add(_targetBuilding);
        }

        TG_Stat.SaveStatMod(_targetBuilding.IncreaseStatsMods, value, statsType);
    }

    public void SaveBuildingMultiplyStatMod(float value, TG_StatsType statsType, TG_BuildingType buildingType)
    {
        TG_BuildingStatsMod _targetBuilding = GetBuildingStatsMod(buildingType);
        if (_targetBuilding == null)
        {
            _targetBuilding = new TG_BuildingStatsMod(buildingType);
            BuildingStatMods.Add(_targetBuilding);
        }

        TG_Stat.SaveStatMod(_targetBuilding.MultiplyStatsMods, value, statsType);
    }

    /// <summary>
    /// Returns null when nothing has been saved for buildingType, so callers must check for null
    /// before they iterate.
    /// </summary>
    public List<TG_Stat> GetBuildingIncreaseStatsMod(TG_BuildingType buildingType)
    {
        TG_BuildingStatsMod _targetBuilding = GetBuildingStatsMod(buildingType);
        if (_targetBuilding == null) { return null; }

        return _targetBuilding.IncreaseStatsMods;
    }

    public List<TG_Stat> GetBuildingMultiplyStatsMod(TG_BuildingType buildingType)
    {
        TG_BuildingStatsMod _targetBuilding = GetBuildingStatsMod(buildingType);
        if (_targetBuilding == null) { return null; }

        return _targetBuilding.MultiplyStatsMods;
    }

    /// <summary>
    /// Linear scan that returns the first entry whose BuildingType matches, or null when none does.
    /// </summary>
    private TG_BuildingStatsMod GetBuildingStatsMod(TG_BuildingType buildingType)
    {
        for (int i = 0; i < BuildingStatMods.Count; i++)
        {
            if (BuildingStatMods[i].BuildingType == buildingType)
            {
                return BuildingStatMods[i];
            }
        }
        return null;
    }

    /// <summary>
    /// ALL writes the same value into all three card-type lists. For example, a value of 0.1 for
    /// one stat type is saved once each into the squad, spell and utility lists. A card type value
    /// not listed here matches no case, and nothing changes.
    /// </summary>
    public void SaveCardIncreaseStatMod(float value, TG_StatsType statsType, TG_CardType cardType)
    {
        switch (cardType)
        {
            case TG_CardType.ALL:
                TG_Stat.SaveStatMod(CardSquad_IncreaseStatsMods, value, statsType);
                TG_Stat.SaveStatMod(CardSpell_IncreaseStatsMods, value, statsType);
                TG_Stat.SaveStatMod(CardUtility_IncreaseStatsMods, value, statsType);
                break;
            case TG_CardType.SQUAD:
                TG_Stat.SaveStatMod(CardSquad_IncreaseStatsMods, value, statsType); ;
                break;
            case TG_CardType.SPELL:
                TG_Stat.SaveStatMod(CardSpell_IncreaseStatsMods, value, statsType);
                break;
            case TG_CardType.UTILITY:
                TG_Stat.SaveStatMod(CardUtility_IncreaseStatsMods, value, statsType);
                break;
        }
    }

    /// <summary>
    /// Works like SaveCardIncreaseStatMod, but on the three multiply lists.
    /// </summary>
    public void SaveCardMultiplyStatMod(float value, TG_StatsType statsType, TG_CardType cardType)
    {
        switch (cardType)
        {
            case TG_CardType.ALL:
                TG_Stat.SaveStatMod(CardSquad_MultiplyStatsMods, value, statsType);
                TG_Stat.SaveStatMod(CardSpell_MultiplyStatsMods, value, statsType);
                TG_Stat.SaveStatMod(CardUtility_MultiplyStatsMods, value, statsType);
                break;
            case TG_CardType.SQUAD:
                TG_Stat.SaveStatMod(CardSquad_MultiplyStatsMods, value, statsType); ;
                break;
            case TG_CardType.SPELL:
                TG_Stat.SaveStatMod(CardSpell_MultiplyStatsMods, value, statsType);
                break;
            case TG_CardType.UTILITY:
                TG_Stat.SaveStatMod(CardUtility_MultiplyStatsMods, value, statsType);
                break;
        }
    }

    /// <summary>
    /// Adds the value to the running totals. Starting from 0, SaveCardPriceMod(5, ALL) followed by
    /// SaveCardPriceMod(-2, SPELL) leaves squad at 5, spell at 3, utility at 5 and relic at 0.
    /// </summary>
    public void SaveCardPriceMod(float value, TG_CardType cardType)
    {
        switch (cardType)
        {
            case TG_CardType.ALL:
                CardSquad_ShopPriceMod += value;
                CardSpell_ShopPriceMod += value;
                CardUtility_ShopPriceMod += value;
                break;
            case TG_CardType.SQUAD:
                CardSquad_ShopPriceMod += value;
                break;
            case TG_CardType.SPELL:
                CardSpell_ShopPriceMod += value;
                break;
            case TG_CardType.UTILITY:
                CardUtility_ShopPriceMod += value;
                break;
        }
    }

    /// <summary>
    /// Adds to the relic price total only, and the card price totals stay as they are.
    /// </summary>
    public void SaveRelicPriceMod(float value)
    {
        Relic_ShopPriceMod += value;
    }

    /// <summary>
    /// The total is updated before the event fires, so a handler that reads
    /// MulliganCooldownIncreaseMod sees the new total. Calls with 2 and then 3 leave the total at
    /// 5, and the second event carries 3.
    /// </summary>
    public void SaveMulliganColldownIncreaseMod(float value)
    {
        MulliganCooldownIncreaseMod += value;
        OnMulliganCooldownIncreaseChanged?.Invoke(this, new MulliganCooldownArgs(value));
    }

    /// <summary>
    /// Same order as the increase version: the total changes first, then the event fires with only
    /// this call's amount.
    /// </summary>
    public void SaveMulliganColldownMultiplyMod(float value)
    {
        MulliganCooldownMultiplyMod += value;
        OnMulliganCooldownMultiplyChanged?.Invoke(this, new MulliganCooldownArgs(value));
    }
}

/// <summary>
/// Event payload holding the change made by one Save call, not the resulting total.
/// </summary>
public class MulliganCooldownArgs : EventArgs
{
    public float m_ValueDiff;
    public MulliganCooldownArgs(float valueDiff)
    {
        m_ValueDiff = valueDiff;
    }
}
