/*
 * On entering a state, makes a unit or a building target the unit saved in its own
 * TempTargetedUnit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AssignUnitAsTarget", menuName = "BehaviorTree/Unit/Action/AssignUnitAsTarget")]
public class TG_SO_AssignUnitAsTarget : TG_SO_StateAction
{

    public override void StartAction(TG_StateController controller)
    {
        // Exact type checks are used, so a subclass of TG_Unit or TG_Building matches neither
        // branch and keeps its target.
        if (controller.GetType() == typeof(TG_Unit))
        {
            TG_Unit unitController = (TG_Unit)controller;
            unitController.ChangeCurrentTarget(unitController.TempTargetedUnit);
        }
        else if (controller.GetType() == typeof(TG_Building))
        {
            TG_Building buildingController = (TG_Building)controller;
            buildingController.ChangeCurrentTarget(buildingController.TempTargetedUnit);
        }
    }

    public override void UpdateAction(TG_StateController controller)
    {

    }

}
