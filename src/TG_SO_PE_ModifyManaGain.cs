/*
 * Perk effect that adjusts the mana generation rate of one building type through the shared global
 * stats asset. OnStart and OnUpdate each save m_ModValue as a flat or multiplier modifier. When
 * ResetEffectOnEnd is set, OnEnd saves its negation once.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModifyManaGain", menuName = "Data/Card/PerkData/Effects/ModifyManaGain", order = 1)]
public class TG_SO_PE_ModifyManaGain : TG_SO_PerkEffect
{
    [SerializeField]
    private TG_BuildingType m_BuildingType = TG_BuildingType.PLAYER_BASE;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobalStatsMod;
    /// <summary>
    /// For new assets this defaults to -0.5, and m_BuildingType defaults to PLAYER_BASE.
    /// </summary>
    [SerializeField]
    private float m_ModValue = -0.5f;
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;

    /// <summary>
    /// No save happens for calculation types other than INCREASE and MULTIPLY.
    /// </summary>
    public override void OnStart(TG_PerkController perkController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            m_GlobalStatsMod.SaveBuildingIncreaseStatMod(GetIncreaseMod(), TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);

        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            m_GlobalStatsMod.SaveBuildingMultiplyStatMod(GetMultiplyMod(), TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
    }

    public override void OnUpdate(TG_PerkController perkController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            m_GlobalStatsMod.SaveBuildingIncreaseStatMod(GetIncreaseMod(), TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);

        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            m_GlobalStatsMod.SaveBuildingMultiplyStatMod(GetMultiplyMod(), TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);

    }

    /// <summary>
    /// OnEnd runs once, so after OnStart and two OnUpdate calls, three saves of -0.5 are met by a
    /// single save of 0.5.
    /// </summary>
    public override void OnEnd(TG_PerkController perkController)
    {
        if (ResetEffectOnEnd)
        {
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                m_GlobalStatsMod.SaveBuildingIncreaseStatMod(-GetIncreaseMod(), TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);

            else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                m_GlobalStatsMod.SaveBuildingMultiplyStatMod(-GetMultiplyMod(), TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
        }
    }

    /// <summary>
    /// Both getters return m_ModValue unchanged, so one field serves both calculation types: -0.5
    /// is passed as -0.5 in either mode and negated to 0.5 on end.
    /// </summary>
    public float GetIncreaseMod()
    {
        return m_ModValue;
    }

    public float GetMultiplyMod()
    {
        return m_ModValue;
    }
}
