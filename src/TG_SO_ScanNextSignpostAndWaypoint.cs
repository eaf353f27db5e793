/*
 * Route-planning action that, on entering a state, picks which signpost and waypoint group a unit
 * follows and which waypoint it should move to next; UpdateAction does nothing. Player units
 * travel a group from index 0 toward its endPoint, while enemy units travel it from the last index
 * back toward its startPoint. A unit with no NextSignpost is first placed on a route using the
 * nearest-waypoint lookup on the signpost runtime sets; a unit within 1.5 of its NextSignpost on
 * the ground plane switches to the group that signpost provides. The waypoint comes from
 * GetNextWaypoint, which advances the index and may skip ahead using A* path lengths.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "ScanNextSignpostAndWaypoint", menuName = "BehaviorTree/Unit/Action/ScanNextSignpostAndWaypoint")]
public class TG_SO_ScanNextSignpostAndWaypoint : TG_SO_StateAction
{
    /// <summary>
    /// Lookup that maps a position and tag to the nearest waypoint, its group, index and signpost.
    /// </summary>
    [SerializeField]
    private TG_SO_SignpostRuntimeSets m_SignpostRuntimeSets;

    public override void StartAction(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;

        if (unitController.NextSignpost == null) {
            // get nearest signpost
            int waypointGroupIndex;
            TG_Waypoint nearestWaypoint;
            TG_WaypointGroup waypointGroup;
            TG_Signpost nearestSignpost;
            m_SignpostRuntimeSets.GetUnitNearestWaypointInfo(unitController.GetPosition(), unitController.tag, out waypointGroupIndex, out nearestWaypoint, out waypointGroup, out nearestSignpost);

            // Summoned units join the group found by the nearest-waypoint lookup; others take the
            // group the nearest signpost currently points to. Both start at index 0.
            if (unitController.CompareTag("PlayerUnit")) {

                if (waypointGroup != null && unitController.IsSummonedUnit) {
                    unitController.CurrentWaypointGroup = waypointGroup;
                    unitController.CurrentWaypointGroupIndex = 0;
                    unitController.LastSignpost = nearestSignpost;
                    unitController.NextSignpost = unitController.CurrentWaypointGroup.endPoint;
                } else {
                    unitController.CurrentWaypointGroup = nearestSignpost.waypointController.currentWaypointGroup;
                    unitController.CurrentWaypointGroupIndex = 0;
                    unitController.LastSignpost = nearestSignpost;
                    unitController.NextSignpost = unitController.CurrentWaypointGroup.endPoint;
                }


            } else if (unitController.CompareTag("EnemyUnit")) {

                // Enemies start at the group's last waypoint and head for startPoint; the
                // non-summoned branch leaves LastSignpost as it was.
                if (waypointGroup != null && unitController.IsSummonedUnit) {
                    unitController.CurrentWaypointGroup = waypointGroup;
                    unitController.CurrentWaypointGroupIndex = unitController.CurrentWaypointGroup.waypointList.Count - 1;
                    unitController.LastSignpost = nearestSignpost;
                    unitController.NextSignpost = unitController.CurrentWaypointGroup.startPoint;
                } else {
                    unitController.CurrentWaypointGroup = nearestSignpost.waypointController.GetRandomEnemyWaypointGroup();
                    unitController.CurrentWaypointGroupIndex = unitController.CurrentWaypointGroup.waypointList.Count - 1;
                    unitController.NextSignpost = unitController.CurrentWaypointGroup.startPoint;
                }


            }
        } else {
            Vector3 pos = unitController.GetPosition();
            // Height is zeroed so only horizontal distance counts against the 1.5 arrival radius.
            pos.y = 0;
            Vector3 nextSignpostPos = unitController.NextSignpost.GetPosition();
            nextSignpostPos.y = 0;

            if (Vector3.Distance(pos, nextSignpostPos) < 1.5f) {
                // NextSignpost is cast to TG_Signpost, so the cast throws if it holds another
                // type.
                TG_Signpost currentSignpost = (TG_Signpost)unitController.NextSignpost;
                unitController.LastSignpost = currentSignpost;

                if (unitController.CompareTag("PlayerUnit")) {
                    unitController.CurrentWaypointGroup = currentSignpost.waypointController.currentWaypointGroup;
                    unitController.CurrentWaypointGroupIndex = 0;
                    unitController.NextSignpost = unitController.CurrentWaypointGroup.endPoint;
                } else if (unitController.CompareTag("EnemyUnit")) {
                    // Only an enemy leader draws a random group; followers copy their leader's
                    // group, so GetLeader() must be non-null for them.
                    if (unitController.IsLeader) {
                        unitController.CurrentWaypointGroup = currentSignpost.waypointController.GetRandomEnemyWaypointGroup();
                    } else {
                        unitController.CurrentWaypointGroup = unitController.GetLeader().CurrentWaypointGroup;
                    }
                    unitController.CurrentWaypointGroupIndex = unitController.CurrentWaypointGroup.waypointList.Count - 1;
                    unitController.NextSignpost = unitController.CurrentWaypointGroup.startPoint;
                }
            }
        }

        // if a player unit is too close to LastSignpost, change to a new CurrentWaypointGroup
        if (unitController.LastSignpost != null) {
            Vector3 signPostPosition = unitController.LastSignpost.GetPosition();
            Vector3 unitPosition = unitController.GetPosition();
            // This runs after the branches above, so a player unit within 3 of LastSignpost is
            // re-routed to that signpost's current group even if it just got one, resetting the
            // index to 0.
            if (Vector3.Distance(signPostPosition, unitPosition) < 3f && unitController.CompareTag("PlayerUnit")) {
                unitController.CurrentWaypointGroup = unitController.LastSignpost.waypointController.currentWaypointGroup;
                unitController.CurrentWaypointGroupIndex = 0;
                unitController.NextSignpost = unitController.CurrentWaypointGroup.endPoint;
            }
        }


        // With no group assigned, NextWaypoint keeps its previous value.
        if (unitController.CurrentWaypointGroup != null) {
            unitController.NextWaypoint = GetNextWaypoint(unitController);
        }
    }

    public override void UpdateAction(TG_StateController controller) {

    }


    /// <summary>
    /// Returns the waypoint to head for and updates CurrentWaypointGroupIndex as a side effect;
    /// null means the unit is at the group's final waypoint in its travel direction.
    /// </summary>
    private TG_Waypoint GetNextWaypoint(TG_Unit unitController) {
        TG_Waypoint nextWaypoint = null;

        if (unitController.CompareTag("PlayerUnit")) {

            // A player at the last index gets null; otherwise arriving within 1.5 horizontally of
            // the current waypoint advances the index by one, e.g. from 2 to 3.
            if (unitController.CurrentWaypointGroupIndex < unitController.CurrentWaypointGroup.waypointList.Count - 1) {
                TG_Waypoint currentWaypoint = unitController.CurrentWaypointGroup.waypointList[unitController.CurrentWaypointGroupIndex];
                Vector3 currentWaypointpos = currentWaypoint.GetPosition();
                currentWaypointpos.y = 0;
                Vector3 unitPos = unitController.GetPosition();
                unitPos.y = 0;
                if (Vector3.Distance(currentWaypointpos, unitPos) < 1.5f) {
                    unitController.CurrentWaypointGroupIndex++;
                    nextWaypoint = unitController.CurrentWaypointGroup.waypointList[unitController.CurrentWaypointGroupIndex];

                } else {
                    nextWaypoint = currentWaypoint;
                }
            } else {
                nextWaypoint = null;
            }
        } else if (unitController.CompareTag("EnemyUnit")) {
            // Enemies mirror this: index 0 is their end, and arrival decrements the index.
            if (unitController.CurrentWaypointGroupIndex > 0) {
                TG_Waypoint currentWaypoint = unitController.CurrentWaypointGroup.waypointList[unitController.CurrentWaypointGroupIndex];
                Vector3 currentWaypointpos = currentWaypoint.GetPosition();
                currentWaypointpos.y = 0;
                Vector3 unitPos = unitController.GetPosition();
                unitPos.y = 0;

                if (Vector3.Distance(currentWaypointpos, unitPos) < 1.5f) {
                    unitController.CurrentWaypointGroupIndex--;
                    nextWaypoint = unitController.CurrentWaypointGroup.waypointList[unitController.CurrentWaypointGroupIndex];

                } else {
                    nextWaypoint = currentWaypoint;
                }
            } else {
                nextWaypoint = null;
            }
        } else {
            nextWaypoint = null;
            Debug.LogError("Only can be used for player unit or enemy unit");
        }

        // Scans every waypoint of the group with an A* path from the unit and keeps the one with
        // the shortest path; ties keep the earlier index.
        if (unitController.CurrentWaypointGroupIndex < unitController.CurrentWaypointGroup.waypointList.Count && nextWaypoint != null) {

            Vector3 seekerPos = unitController.GetPosition();
            Vector3 nextWaypointPos = nextWaypoint.GetPosition();

            float minPath = Mathf.Infinity;
            int minPathWaypointIndex = unitController.CurrentWaypointGroupIndex;
            for (int j = 0; j < unitController.CurrentWaypointGroup.waypointList.Count; j++) {
                Vector3 targetPos = unitController.CurrentWaypointGroup.waypointList[j].GetPosition();
                Pathfinding.Path path = Pathfinding.ABPath.Construct(seekerPos, targetPos);
                AstarPath.StartPath(path);
                // BlockUntilCalculated makes each path synchronous, so this loop runs one full
                // path search per waypoint in the same frame.
                AstarPath.BlockUntilCalculated(path);
                float length = path.GetTotalLength();
                if (length < minPath) {
                    minPath = length;
                    minPathWaypointIndex = j;
                }
            }

            // The index moves only in the travel direction: a player jumps forward to a nearer
            // later waypoint, e.g. from 2 to 4, but never back, and enemies only move to lower
            // indices.
            if (unitController.CompareTag("PlayerUnit")) {
                if (minPathWaypointIndex > unitController.CurrentWaypointGroupIndex) {
                    unitController.CurrentWaypointGroupIndex = minPathWaypointIndex;
                }
            } else {
                if (minPathWaypointIndex < unitController.CurrentWaypointGroupIndex) {
                    unitController.CurrentWaypointGroupIndex = minPathWaypointIndex;
                }
            }
            // The returned waypoint is re-read from the possibly updated index.
            nextWaypoint = unitController.CurrentWaypointGroup.waypointList[unitController.CurrentWaypointGroupIndex];
        }
        return nextWaypoint;
    }
}
