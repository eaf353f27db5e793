/*
 * Relic effect asset that records a unit stat modifier for the configured stat type on the global
 * stats asset, through the additive or the multiplicative save method chosen by the calculation
 * type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UnitStatsModif", menuName = "Data/Relic/Effect/UnitStatsModif")]
public class TG_SO_RE_UnitStatsModif : TG_SO_RelicEffect
{
    [SerializeField] private TG_StatsType m_StatsType = default;
    [SerializeField] private TG_StatsModifierCalculationType m_CalculationType = default;
    /// <summary>
    /// Saved unchanged on start and every update, and negated on end, so reset passes -0.15 for a
    /// value of 0.15.
    /// </summary>
    [SerializeField] private float m_Value = default;
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod = default;

    public override void OnStart(TG_RelicController relicController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.SaveUnitIncreaseStatMod(m_Value, m_StatsType);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SaveUnitMultiplyStatMod(m_Value, m_StatsType);
        }
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            // Every update saves the value again, so the number of saves grows with the number of
            // updates.
            m_GlobalStatsMod.SaveUnitIncreaseStatMod(m_Value, m_StatsType);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SaveUnitMultiplyStatMod(m_Value, m_StatsType);
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        // End saves the negation once. It saves nothing when reset is disabled or when the
        // calculation type matches neither case.
        if (ResetEffectOnEnd)
        {
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                m_GlobalStatsMod.SaveUnitIncreaseStatMod(-m_Value, m_StatsType);
            }
            else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            {
                m_GlobalStatsMod.SaveUnitMultiplyStatMod(-m_Value, m_StatsType);
            }
        }
    }
}
