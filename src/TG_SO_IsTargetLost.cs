/*
 * Condition asset that treats a null current target as lost; it has no m_Value to invert, so it
 * passes only on null.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTargetLost", menuName = "BehaviorTree/Unit/Condition/IsTargetLost")]
public class TG_SO_IsTargetLost : TG_SO_Condition
{
    public override bool IsConditionMeet(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;
        if (unitController.GetCurrentTarget() == null) {
            return true;
        } else {
            return false;
        }
    }
}
