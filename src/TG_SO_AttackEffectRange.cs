/*
 * Base asset that picks which targetables an attack affects from given unit and building runtime
 * sets, once at attack start and once on hit.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TG_SO_AttackEffectRange : ScriptableObject
{
    public abstract List<TG_ITargetable> GetTargetsOnRange_Start(Vector3 pos, List<TG_SO_UnitRuntimeSets> targetUnitRuntimeSets, List<TG_SO_BuildingRuntimeSets> targetBuildingRuntimeSets);
    public abstract List<TG_ITargetable> GetTargetsOnRange_OnHit(Vector3 pos, List<TG_SO_UnitRuntimeSets> targetUnitRuntimeSets, List<TG_SO_BuildingRuntimeSets> targetBuildingRuntimeSets, TG_IDamageable hit);
}
