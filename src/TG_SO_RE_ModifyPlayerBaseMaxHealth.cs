/*
 * Relic effect asset that adjusts the portal max health modifiers on the global stats asset,
 * adding its value to the additive or the multiplicative field according to the calculation type.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="ModifyPlayerBaseMaxHealth",menuName ="Data/Relic/Effect/ModifyPlayerBaseMaxHealth")]
public class TG_SO_RE_ModifyPlayerBaseMaxHealth : TG_SO_RelicEffect
{
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod = default;
    [SerializeField] private TG_StatsModifierCalculationType m_CalculationType = default;
    /// <summary>
    /// Added unchanged to the chosen field, so 0.5 under MULTIPLY raises PortalMaxHealthMultiplyMod
    /// by 0.5 on each call.
    /// </summary>
    [SerializeField] private float m_Value = default;

    public override void OnStart(TG_RelicController relicController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.PortalMaxHealthIncreaseMod += m_Value;
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.PortalMaxHealthMultiplyMod += m_Value;
        }
    }

    /// <summary>
    /// Each update adds the value once more, so after a start and two updates the field has grown
    /// by three values.
    /// </summary>
    public override void OnUpdate(TG_RelicController relicController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.PortalMaxHealthIncreaseMod += m_Value;
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.PortalMaxHealthMultiplyMod += m_Value;
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        // Only one value is removed on end, and nothing is removed when reset is disabled.
        if (ResetEffectOnEnd)
        {
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                m_GlobalStatsMod.PortalMaxHealthIncreaseMod -= m_Value;
            }
            else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            {
                m_GlobalStatsMod.PortalMaxHealthMultiplyMod -= m_Value;
            }
        }
    }
}
