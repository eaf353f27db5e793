/*
 * On entering a state, targets the unit's next waypoint when one is set, and otherwise its next
 * signpost.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AssignSignpostOrWaypointAsTarget", menuName = "BehaviorTree/Unit/Action/AssignSignpostOrWaypointAsTarget")]
public class TG_SO_AssignSignpostOrWaypointAsTarget : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        TG_Unit unitController = (TG_Unit)controller;

		// Waypoints take priority, and the signpost branch runs even when NextSignpost is unset.
		if (unitController.NextWaypoint)
		{
			unitController.ChangeCurrentTarget(unitController.NextWaypoint);
		}
		else
		{
			unitController.ChangeCurrentTarget(unitController.NextSignpost);
		}
	}

    public override void UpdateAction(TG_StateController controller)
    {

    }

}
