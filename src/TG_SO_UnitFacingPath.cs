/*
 * Each update, turns the unit's sprite toward its direction of travel, taken as the offset from
 * LastPosition to its current position; a stationary unit keeps its facing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UnitFacingPath", menuName = "BehaviorTree/Unit/Action/UnitFacingPath")]
public class TG_SO_UnitFacingPath : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller) {

    }

    public override void UpdateAction(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;

        if (unitController.GetPosition() != unitController.LastPosition) {
            Vector3 direction = unitController.GetPosition() - unitController.LastPosition;
            unitController.UpdateSpriteFacingByDirection(direction);
        }
    }
}
