/*
 * Perk condition that passes through the player base manager's overdrawn-state check as its
 * result.
 */
using MyTools;
using UnityEngine;

[CreateAssetMenu(fileName = "InOverdrawnState", menuName = "Data/Card/PerkData/Requirements/InOverdrawnState", order = 1)]
public class TG_SO_PC_InOverdrawnState : TG_SO_PerkCondition
{
    public override bool IsConditionMeet(TG_PerkController perkController)
    {
        return TG_PlayerBaseManager.Instance.IsOnOverdrawnState();
    }
}
