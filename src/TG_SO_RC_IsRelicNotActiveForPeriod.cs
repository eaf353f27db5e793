/*
 * Relic condition that holds once the controller's LastTimeSinceRelicInvoked reaches m_WaitPeriod,
 * default 2; reaching it exactly already counts.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsRelicNotActiveForPeriod", menuName = "Data/Relic/Condition/IsRelicNotActiveForPeriod")]
public class TG_SO_RC_IsRelicNotActiveForPeriod : TG_SO_RelicCondition
{
    [SerializeField] private float m_WaitPeriod = 2f;

    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        return relicController.LastTimeSinceRelicInvoked >= m_WaitPeriod;
    }
}
