/*
 * Relic effect asset that adds m_IncreaseAmount to the shared CardHandSizeMod on start and on each
 * update.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="IncreaseHandSize",menuName ="Data/Relic/Effect/IncreaseHandSize")]
public class TG_SO_RE_IncreaseHandSize : TG_SO_RelicEffect
{
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod = default;
    [SerializeField] private int m_IncreaseAmount = default;

    public override void OnStart(TG_RelicController relicController)
    {
        m_GlobalStatsMod.CardHandSizeMod += m_IncreaseAmount;
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        m_GlobalStatsMod.CardHandSizeMod += m_IncreaseAmount;
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        // Only one amount is taken back. A start plus two updates with amount 1 add 3, and this
        // leaves 2 in place.
        if(ResetEffectOnEnd)
        m_GlobalStatsMod.CardHandSizeMod -= m_IncreaseAmount;
    }
}
