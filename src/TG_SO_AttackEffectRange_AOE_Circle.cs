/*
 * Attack range that, on hit, gathers every unit and building the runtime sets report within
 * m_Radius of the hit position; at attack start it returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AOE_Circle", menuName = "Unit/AttackEffectRange/AOE_Circle")]
public class TG_SO_AttackEffectRange_AOE_Circle : TG_SO_AttackEffectRange
{
    /// <summary>
    /// World-space radius passed to each runtime set's collision query.
    /// </summary>
    [SerializeField] private float m_Radius = 2;
    public override List<TG_ITargetable> GetTargetsOnRange_Start(Vector3 pos, List<TG_SO_UnitRuntimeSets> targetUnitRuntimeSets, List<TG_SO_BuildingRuntimeSets> targetBuildingRuntimeSets)
    {
        return null;
    }

    /// <summary>
    /// Units from all unit sets come first in the result, then buildings from all building sets;
    /// empty set lists give an empty list, not null.
    /// </summary>
    public override List<TG_ITargetable> GetTargetsOnRange_OnHit(Vector3 pos, List<TG_SO_UnitRuntimeSets> targetUnitRuntimeSets, List<TG_SO_BuildingRuntimeSets> targetBuildingRuntimeSets, TG_IDamageable currentTarget)
    {
        List<TG_ITargetable> targetableList = new List<TG_ITargetable>();

        List<TG_Unit> unitList = new List<TG_Unit>();
        List<TG_Building> buildingList = new List<TG_Building>();

        //Get all TG_Units in area
        foreach (TG_SO_UnitRuntimeSets targetRuntimeSet in targetUnitRuntimeSets)
        {
            unitList.AddRange(targetRuntimeSet.GetCollidedUnitsByRadius(pos, m_Radius));
        }

        //Get all TG_Buildings in area
        foreach (TG_SO_BuildingRuntimeSets targetRuntimeSet in targetBuildingRuntimeSets)
        {
            buildingList.AddRange(targetRuntimeSet.GetCollidedBuildingByRadius(pos, m_Radius));
        }

        targetableList.AddRange(unitList);
        targetableList.AddRange(buildingList);

        return targetableList;
    }
}
