/*
 * On entering a state, a unit targets its leader and copies the leader's signpost, waypoint and
 * waypoint group progress, so it follows the same route.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AssignLeaderAsTarget", menuName = "BehaviorTree/Unit/Action/AssignLeaderAsTarget")]
public class TG_SO_AssignLeaderAsTarget : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        TG_Unit unitController = (TG_Unit)controller;

        // Unity's object truth test treats a missing or destroyed leader as absent; the target and
        // route are then left untouched.
        if (unitController.GetLeader())
        {
            TG_Unit leader = unitController.GetLeader();
            unitController.ChangeCurrentTarget(leader);
			unitController.NextSignpost = leader.NextSignpost;
			unitController.LastSignpost = leader.LastSignpost;
			unitController.NextWaypoint = leader.NextWaypoint;
			unitController.CurrentWaypointGroup = leader.CurrentWaypointGroup;
			unitController.CurrentWaypointGroupIndex = leader.CurrentWaypointGroupIndex;
		}
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
