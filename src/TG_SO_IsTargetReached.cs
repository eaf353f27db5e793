/*
 * Condition asset that passes once the unit is close to its current target on the ground plane.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTargetReached", menuName = "BehaviorTree/Unit/Condition/IsTargetReached")]
public class TG_SO_IsTargetReached : TG_SO_Condition
{
    public override bool IsConditionMeet(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;
        if (unitController.GetCurrentTarget() != null) {
            Vector3 curPosition = unitController.GetPosition();
            Vector3 targetPosition = unitController.GetCurrentTarget().GetPosition();

            // Manhattan distance on x and z, ignoring height; offsets (1, 0, 0.4) give 1.4 and
            // pass, while (1, 0, 0.6) give 1.6 and fail.
            float deltaDis = Mathf.Abs(targetPosition.x - curPosition.x) + Mathf.Abs(targetPosition.z - curPosition.z);

            if (deltaDis > 1.5f) {
                return false; //if distance is greater than 1.5 then return false
            } else {
                return true;
            }
        }

        // Reached only when the target is null.
        Debug.LogWarning(unitController.gameObject.name + " Lost Target");
        return false;
    }
}
