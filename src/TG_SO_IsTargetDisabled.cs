/*
 * Condition shared by units and buildings that passes when the controller has no current target or
 * the target reports itself disabled for the controller's allegiance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTargetDisabled", menuName = "BehaviorTree/Unit/Condition/IsTargetDisabled")]
public class TG_SO_IsTargetDisabled : TG_SO_Condition
{
    public override bool IsConditionMeet(TG_StateController controller) {

        // Exact type comparison, so a subclass of TG_Unit matches neither branch.
        if (controller.GetType() == typeof(TG_Unit)) {
            TG_Unit unitController = (TG_Unit)controller;

            if (unitController.GetCurrentTarget() == null) {
                return true;
            } else if (unitController.GetCurrentTarget().IsDisabled(unitController.Allegiance)) {
                return true;
            } else {
                return false;
            }
        }

        if (controller.GetType() == typeof(TG_Building)) {
            TG_Building buildingController = (TG_Building)controller;

            if (buildingController.GetCurrentTarget() == null) {
                return true;
            } else if (buildingController.GetCurrentTarget().IsDisabled(buildingController.CurrentAllegiance)) {
                return true;
            } else {
                return false;
            }
        }

        // Any other controller type falls through to false rather than true.
        return false;

    }
}
