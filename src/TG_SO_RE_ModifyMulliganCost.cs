/*
 * Relic effect asset that adds its value to the additive or the multiplicative mulligan cost field
 * of the global stats asset, picked by the calculation type.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="ModifyMulliganCost",menuName ="Data/Relic/Effect/ModifyMulliganCost")]
public class TG_SO_RE_ModifyMulliganCost : TG_SO_RelicEffect
{
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod = default;
    [SerializeField] private TG_StatsModifierCalculationType m_ModifierCalculationType = default;
    /// <summary>
    /// Signed: a negative value lowers the chosen mulligan cost field instead of raising it.
    /// </summary>
    [SerializeField] private float m_ModifierValue = default;

    public override void OnStart(TG_RelicController relicController)
    {
        // A calculation type that is neither INCREASE nor MULTIPLY changes nothing.
        if (m_ModifierCalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.MulliganCostIncreaseMod += m_ModifierValue;
        }
        else if (m_ModifierCalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.MulliganCostMultiplyMod += m_ModifierValue;
        }
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        if (m_ModifierCalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            // Repeated updates keep adding: value 5 after a start and three updates has added 20
            // in total.
            m_GlobalStatsMod.MulliganCostIncreaseMod += m_ModifierValue;
        }
        else if (m_ModifierCalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.MulliganCostMultiplyMod += m_ModifierValue;
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        // Reset subtracts a single value from the same field, so earlier repeats stay: of 20
        // added, 15 remain.
        if (ResetEffectOnEnd)
        {
            if (m_ModifierCalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                m_GlobalStatsMod.MulliganCostIncreaseMod -= m_ModifierValue;
            }
            else if (m_ModifierCalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            {
                m_GlobalStatsMod.MulliganCostMultiplyMod -= m_ModifierValue;
            }
        }
    }
}
