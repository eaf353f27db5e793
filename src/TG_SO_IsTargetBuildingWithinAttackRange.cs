/*
 * Attack-range check for a targeted building, measuring from the unit to the nearest point on the
 * building collider's bounds rather than to its centre.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTargetBuildingWithinAttackRange", menuName = "BehaviorTree/Unit/Condition/IsTargetBuildingWithinAttackRange")]
public class TG_SO_IsTargetBuildingWithinAttackRange : TG_SO_IsTargetWithinAttackRange
{
    protected override bool IsTargetWithinAttackRange(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;
        if (unitController.TempTargetedBuilding) {
            float distToAttack = unitController.GetAttackRange();


            // ClosestPointOnBounds uses the axis-aligned bounds, so a unit already inside them
            // gets distance zero and counts as in range.
            Vector3 checkPos = unitController.TempTargetedBuilding.BuildingCollider.ClosestPointOnBounds(unitController.GetPosition());
            return Vector3.Distance(unitController.GetPosition(), checkPos) <= distToAttack;
        } else {
            return false;
        }
    }
}
