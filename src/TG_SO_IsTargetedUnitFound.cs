/*
 * Condition for units and buildings that passes when having a TempTargetedUnit matches m_Value;
 * with the default true it passes once a scan has stored a target.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTargetedUnitFound", menuName = "BehaviorTree/Unit/Condition/IsTargetedUnitFound")]
public class TG_SO_IsTargetedUnitFound : TG_SO_Condition
{

    [SerializeField]
    private bool m_Value = true;

    public override bool IsConditionMeet(TG_StateController controller) {

        // Exact type checks; subclasses of either type fall through.
        if (controller.GetType() == typeof(TG_Unit)) {
            TG_Unit unitController = (TG_Unit)controller;

            if ((unitController.TempTargetedUnit != null) == m_Value) {
                return true;
            } else {
                return false;
            }

        } else if (controller.GetType() == typeof(TG_Building)) {
            TG_Building buildingController = (TG_Building)controller;

            if ((buildingController.TempTargetedUnit != null) == m_Value) {
                return true;
            } else {
                return false;
            }
        }
        // Other controller types always fail, whatever m_Value is.
        return false;
    }
}
