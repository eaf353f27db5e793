/*
 * Relic effect that saves a shop price modifier for one card type in the global stats mod on start
 * and on each update, and saves the negated value once on end when ResetEffectOnEnd is set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChangeCardShopPrice", menuName = "Data/Relic/Effect/ChangeCardShopPrice")]
public class TG_SO_RE_ChangeCardShopPrice : TG_SO_RelicEffect
{
    [SerializeField]
    private TG_CardType m_CardType;
    [SerializeField]
    private float m_MultiplyValue;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobatStatsMod;

    public override void OnStart(TG_RelicController relicController)
    {
        m_GlobatStatsMod.SaveCardPriceMod(m_MultiplyValue, m_CardType);
    }
    public override void OnUpdate(TG_RelicController relicController)
    {
        m_GlobatStatsMod.SaveCardPriceMod(m_MultiplyValue, m_CardType);
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            // The undo is a negated value, not a division: 0.1 is undone by saving -0.1.
            m_GlobatStatsMod.SaveCardPriceMod(-m_MultiplyValue, m_CardType);
        }
    }
}
