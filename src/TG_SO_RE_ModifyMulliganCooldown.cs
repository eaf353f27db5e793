/*
 * Relic effect asset that passes a mulligan cooldown modifier to the global stats asset, through
 * the additive or multiplicative save method chosen by the calculation type. Start and each update
 * save the value once more. End saves its negation when reset is enabled.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="ModifyMulliganCooldown",menuName ="Data/Relic/Effect/ModifyMulliganCooldown")]
public class TG_SO_RE_ModifyMulliganCooldown : TG_SO_RelicEffect
{
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod = default;
    [SerializeField] private TG_StatsModifierCalculationType m_ModifierCalculationType = default;
    /// <summary>
    /// Passed unchanged to the save methods, which define on TG_SO_GlobalStatsMod how the value is
    /// applied.
    /// </summary>
    [SerializeField] private float m_ModifierValue = default;

    public override void OnStart(TG_RelicController relicController)
    {
        // Any other calculation type leaves the stats asset untouched.
        if (m_ModifierCalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.SaveMulliganColldownIncreaseMod(m_ModifierValue);
        }
        else if (m_ModifierCalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SaveMulliganColldownMultiplyMod(m_ModifierValue);
        }
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        if (m_ModifierCalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.SaveMulliganColldownIncreaseMod(m_ModifierValue);
        }
        else if (m_ModifierCalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SaveMulliganColldownMultiplyMod(m_ModifierValue);
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        // With reset disabled, the saved modifiers stay on the global stats asset after the relic
        // ends.
        if (ResetEffectOnEnd)
        {
            if (m_ModifierCalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                m_GlobalStatsMod.SaveMulliganColldownIncreaseMod(-m_ModifierValue);
            }
            else if (m_ModifierCalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            {
                m_GlobalStatsMod.SaveMulliganColldownMultiplyMod(-m_ModifierValue);
            }
        }
    }
}
