/*
 * Relic effect that adds a fixed amount to the global card upgrade soul reward on start and on
 * each update, and subtracts it once on end when ResetEffectOnEnd is set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AddCardUpgradeReward", menuName = "Data/Relic/Effect/AddCardUpgradeReward")]
public class TG_SO_RE_AddCardUpgradeReward : TG_SO_RelicEffect
{
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobalStatsMod;
    [SerializeField]
    private int m_RewardAmount;

    public override void OnStart(TG_RelicController relicController)
    {
        m_GlobalStatsMod.CardUpgradeSoulReward += m_RewardAmount;
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        m_GlobalStatsMod.CardUpgradeSoulReward += m_RewardAmount;
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            // With an amount of 5, a start and two updates add 15 and this subtracts 5, leaving
            // 10.
            m_GlobalStatsMod.CardUpgradeSoulReward -= m_RewardAmount;
        }
    }
}
