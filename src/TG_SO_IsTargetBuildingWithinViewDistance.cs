/*
 * View-distance check for a targeted building, using the same nearest-bounds-point measurement as
 * the attack-range variant but against GetViewDistance().
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTargetBuildingWithinViewDistance", menuName = "BehaviorTree/Unit/Condition/IsTargetBuildingWithinViewDistance")]
public class TG_SO_IsTargetBuildingWithinViewDistance : TG_SO_IsTargetWithinViewDistance
{
    protected override bool IsTargetWithinViewDistance(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;
        // With no targeted building the check reports false, which the base class then compares
        // with m_Value.
        if (unitController.TempTargetedBuilding) {
            float distToAttack = unitController.GetViewDistance();


            Vector3 checkPos = unitController.TempTargetedBuilding.BuildingCollider.ClosestPointOnBounds(unitController.GetPosition());

            return Vector3.Distance(unitController.GetPosition(), checkPos) <= distToAttack;
        } else {
            return false;
        }
    }
}
