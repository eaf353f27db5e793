/*
 * View-distance check for a targeted unit using plain straight-line distance between centres;
 * unlike the building variant it has no bounds adjustment, and it supports only TG_Unit
 * controllers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTargetUnitWithinViewDistance", menuName = "BehaviorTree/Unit/Condition/IsTargetUnitWithinViewDistance")]
public class TG_SO_IsTargetUnitWithinViewDistance : TG_SO_IsTargetWithinViewDistance
{
    protected override bool IsTargetWithinViewDistance(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;
        // No targeted unit reports false.
        if (unitController.TempTargetedUnit) {
            float distToAttack = unitController.GetViewDistance();
            if (Vector3.Distance(unitController.GetPosition(), unitController.TempTargetedUnit.GetPosition()) <= distToAttack) {
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }
    }
}
