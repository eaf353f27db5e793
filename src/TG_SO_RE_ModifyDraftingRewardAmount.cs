/*
 * Relic effect asset that changes the number of drafting reward choices by adding m_AmountMod to
 * the shared modifier on start and on each update.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="ModifyDraftingRewardAmount",menuName ="Data/Relic/Effect/ModifyDraftingRewardAmount")]
public class TG_SO_RE_ModifyDraftingRewardAmount : TG_SO_RelicEffect
{
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod = default;
    [SerializeField] private int m_AmountMod = default;

    public override void OnStart(TG_RelicController relicController)
    {
        m_GlobalStatsMod.DraftingRewardChoiceAmountMod += m_AmountMod;
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        m_GlobalStatsMod.DraftingRewardChoiceAmountMod += m_AmountMod;
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        // A negative m_AmountMod lowers the choice count. One amount is removed on end when reset
        // is enabled.
        if(ResetEffectOnEnd)
        m_GlobalStatsMod.DraftingRewardChoiceAmountMod -= m_AmountMod;
    }
}
