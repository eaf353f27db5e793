/*
 * Relic effect that saves a building stat modifier in the global stats mod for one building type,
 * the player base by default. The calculation type picks the additive or the multiplicative save;
 * any other type does nothing. OnStart and OnUpdate save the value again on each call, and OnEnd,
 * with ResetEffectOnEnd, saves the negated value once.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BuildingStatsModif", menuName = "Data/Relic/Effect/BuildingStatsModif")]
public class TG_SO_RE_BuildingStatsModif : TG_SO_RelicEffect
{
    [SerializeField]
    private TG_StatsType m_StatsType;
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;
    [SerializeField]
    private TG_BuildingType m_BuildingType = TG_BuildingType.PLAYER_BASE;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobalStatsMod;

    public override void OnStart(TG_RelicController relicController)
    {
        if(m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.SaveBuildingIncreaseStatMod(m_Value, m_StatsType, m_BuildingType);
        }
        else if(m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SaveBuildingMultiplyStatMod(m_Value, m_StatsType, m_BuildingType);
        }
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.SaveBuildingIncreaseStatMod(m_Value, m_StatsType, m_BuildingType);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SaveBuildingMultiplyStatMod(m_Value, m_StatsType, m_BuildingType);
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                // Both cases undo by passing -m_Value, not a reciprocal, to the same save method
                // the start used; with a start and one update of 0.2, one undo of -0.2 leaves a
                // net 0.2.
                m_GlobalStatsMod.SaveBuildingIncreaseStatMod(-m_Value, m_StatsType, m_BuildingType);
            }
            else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            {
                m_GlobalStatsMod.SaveBuildingMultiplyStatMod(-m_Value, m_StatsType, m_BuildingType);
            }
        }
    }
}
