/*
 * On entering a state, makes the unit's current target the building saved in TempTargetedBuilding;
 * the controller must be a TG_Unit or the cast throws.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AssignBuildingAsTarget", menuName = "BehaviorTree/Unit/Action/AssignBuildingAsTarget")]
public class TG_SO_AssignBuildingAsTarget : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        TG_Unit unitController = (TG_Unit)controller;
        unitController.ChangeCurrentTarget(unitController.TempTargetedBuilding);
    }

    public override void UpdateAction(TG_StateController controller)
    {

    }

}
