/*
 * Relic condition that holds exactly while the player base manager singleton reports a mulligan in
 * progress.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsDoingMulligan", menuName = "Data/Relic/Condition/IsDoingMulligan")]
public class TG_SO_RC_IsDoingMulligan : TG_SO_RelicCondition
{
    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        return MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.IsDoingMulligan;
    }
}
