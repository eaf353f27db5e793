/*
 * Attack range that affects only the object actually hit; at attack start it returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Direct", menuName = "Unit/AttackEffectRange/Direct")]
public class TG_SO_AttackEffectRange_Direct : TG_SO_AttackEffectRange
{
    public override List<TG_ITargetable> GetTargetsOnRange_Start(Vector3 pos, List<TG_SO_UnitRuntimeSets> targetUnitRuntimeSets, List<TG_SO_BuildingRuntimeSets> targetBuildingRuntimeSets)
    {
        return null;
    }

    //Works for Melee / Ranged units
    public override List<TG_ITargetable> GetTargetsOnRange_OnHit(Vector3 pos, List<TG_SO_UnitRuntimeSets> targetUnitRuntimeSets, List<TG_SO_BuildingRuntimeSets> targetBuildingRuntimeSets, TG_IDamageable hit)
    {
        List<TG_ITargetable> targetableList = new List<TG_ITargetable>();

        // A null hit yields an empty list rather than null, so callers can iterate the result
        // without checking.
        if(hit != null)
        {
            targetableList.Add(hit);
        }

        return targetableList;
    }
}
