/*
 * Perk condition that is met while the player base manager reports a mulligan in progress.
 */
using MyTools;
using UnityEngine;

[CreateAssetMenu(fileName = "IsDoingMulligan", menuName = "Data/Card/PerkData/Requirements/IsDoingMulligan", order = 1)]
public class TG_SO_PC_IsDoingMulligan : TG_SO_PerkCondition
{
    public override bool IsConditionMeet(TG_PerkController perkController)
    {
        return TG_PlayerBaseManager.Instance.IsDoingMulligan;
    }
}
