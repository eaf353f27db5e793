/*
 * Condition asset that passes when a unit has strayed more than maxDistance from the point it is
 * heading to on its route: the current waypoint when one applies, otherwise the next signpost.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTooFarFromLeash", menuName = "BehaviorTree/Unit/Condition/IsTooFarFromLeash")]
public class TG_SO_IsTooFarFromLeash : TG_SO_Condition
{
    [SerializeField]
    private float maxDistance;
    public override bool IsConditionMeet(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;

        // Units tagged neither way keep distance 0, so they pass only if maxDistance is negative.
        float distance = 0;
        if (unitController.CompareTag("PlayerUnit")) {
            // Player units walk the group forward, so no group or an index past the last waypoint
            // makes the next signpost the anchor.
            if (unitController.CurrentWaypointGroup == null || unitController.CurrentWaypointGroupIndex >= unitController.CurrentWaypointGroup.waypointList.Count) {
                distance = Vector3.Distance(unitController.GetPosition(), unitController.NextSignpost.GetPosition());
            } else {
                distance = Vector3.Distance(unitController.GetPosition(), unitController.CurrentWaypointGroup.waypointList[unitController.CurrentWaypointGroupIndex].GetPosition());
            }
        } else if (unitController.CompareTag("EnemyUnit")) {
            // Enemy units walk the group backwards, so here the fallback triggers on a negative
            // index instead.
            if (unitController.CurrentWaypointGroup == null || unitController.CurrentWaypointGroupIndex < 0) {
                distance = Vector3.Distance(unitController.GetPosition(), unitController.NextSignpost.GetPosition());
            } else {
                distance = Vector3.Distance(unitController.GetPosition(), unitController.CurrentWaypointGroup.waypointList[unitController.CurrentWaypointGroupIndex].GetPosition());
            }
        }

        if (distance > maxDistance) {
            return true;
        } else {
            return false;
        }
    }
}
