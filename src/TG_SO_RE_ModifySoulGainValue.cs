/*
 * Relic effect asset that adds its value to the additive or the multiplicative soul gain modifier
 * on the global stats asset, chosen by the calculation type, on start and on every update.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="ModifySoulGainValue",menuName ="Data/Relic/Effect/ModifySoulGainValue")]
public class TG_SO_RE_ModifySoulGainValue : TG_SO_RelicEffect
{
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod = default;
    [SerializeField] private TG_StatsModifierCalculationType m_CalculationType = default;
    /// <summary>
    /// May be negative to reduce soul gain. The same signed value is subtracted again on end.
    /// </summary>
    [SerializeField] private float m_ModValue = default;

    public override void OnStart(TG_RelicController relicController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.SoulGainIncreaseMod += m_ModValue;
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SoulGainMultiplyMod += m_ModValue;
        }
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            // Stacks with each call: value 2 across a start and four updates adds 10.
            m_GlobalStatsMod.SoulGainIncreaseMod += m_ModValue;
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SoulGainMultiplyMod += m_ModValue;
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        // When reset is disabled, the accumulated modifier stays after the relic ends.
        if (ResetEffectOnEnd)
        {
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                m_GlobalStatsMod.SoulGainIncreaseMod -= m_ModValue;
            }
            else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            {
                m_GlobalStatsMod.SoulGainMultiplyMod -= m_ModValue;
            }
        }
    }
}
