/*
 * Relic effect that saves a relic shop price modifier in the global stats mod on start and again
 * on each update; on end, with ResetEffectOnEnd, it saves the negated value once, which offsets a
 * single save.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChangeRelicShopPrice", menuName = "Data/Relic/Effect/ChangeRelicShopPrice")]
public class TG_SO_RE_ChangeRelicShopPrice : TG_SO_RelicEffect
{
    [SerializeField]
    private float m_MultiplyValue;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobatStatsMod;

    public override void OnStart(TG_RelicController relicController)
    {
        m_GlobatStatsMod.SaveRelicPriceMod(m_MultiplyValue);
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        m_GlobatStatsMod.SaveRelicPriceMod(m_MultiplyValue);
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            m_GlobatStatsMod.SaveRelicPriceMod(-m_MultiplyValue);
        }
    }
}
