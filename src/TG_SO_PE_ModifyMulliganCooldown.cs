/*
 * Perk effect that changes the mulligan cooldown through the shared global stats asset, either
 * flat or multiplicative. Start and every update save m_ModifierValue. When ResetEffectOnEnd is
 * set, OnEnd saves -m_ModifierValue once.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModifyMulliganCooldown", menuName = "Data/Card/PerkData/Effects/ModifyMulliganCooldown", order = 1)]
public class TG_SO_PE_ModifyMulliganCooldown : TG_SO_PerkEffect
{
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobalStatsMod;
    [SerializeField]
    private TG_StatsModifierCalculationType m_ModifierCalculationType;
    /// <summary>
    /// The value is passed unchanged in either mode, and OnEnd passes its negation, so 1.5 is
    /// answered with -1.5.
    /// </summary>
    [SerializeField]
    private float m_ModifierValue;

    public override void OnStart(TG_PerkController perkController)
    {
        if (m_ModifierCalculationType == TG_StatsModifierCalculationType.INCREASE)
            m_GlobalStatsMod.SaveMulliganColldownIncreaseMod(m_ModifierValue);
        else if (m_ModifierCalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            m_GlobalStatsMod.SaveMulliganColldownMultiplyMod(m_ModifierValue);
    }

    /// <summary>
    /// This is identical to OnStart, so each update call saves the value again.
    /// </summary>
    public override void OnUpdate(TG_PerkController perkController)
    {
        if (m_ModifierCalculationType == TG_StatsModifierCalculationType.INCREASE)
            m_GlobalStatsMod.SaveMulliganColldownIncreaseMod(m_ModifierValue);
        else if (m_ModifierCalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            m_GlobalStatsMod.SaveMulliganColldownMultiplyMod(m_ModifierValue);
    }

    public override void OnEnd(TG_PerkController perkController)
    {
        // This is skipped when ResetEffectOnEnd is false, which leaves every saved modifier on the
        // global asset.
        if (ResetEffectOnEnd)
        {
            if (m_ModifierCalculationType == TG_StatsModifierCalculationType.INCREASE)
                m_GlobalStatsMod.SaveMulliganColldownIncreaseMod(-m_ModifierValue);
            else if (m_ModifierCalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                m_GlobalStatsMod.SaveMulliganColldownMultiplyMod(-m_ModifierValue);
        }
    }
}
