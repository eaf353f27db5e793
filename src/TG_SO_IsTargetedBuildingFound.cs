/*
 * Condition asset that passes when whether the unit has a TempTargetedBuilding matches m_Value;
 * with the default false it passes while no building is targeted.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTargetedBuildingFound", menuName = "BehaviorTree/Unit/Condition/IsTargetedBuildingFound")]
public class TG_SO_IsTargetedBuildingFound : TG_SO_Condition
{
    [SerializeField]
    private bool m_Value = false;

    public override bool IsConditionMeet(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;


        if ((unitController.TempTargetedBuilding != null) == m_Value) {
            return true;
        } else {
            return false;
        }

    }
}
