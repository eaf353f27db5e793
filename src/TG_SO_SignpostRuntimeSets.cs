/*
 * Lookups over the registered signposts: the nearest by straight-line distance, a match by grid
 * index array, and a path-based search for a unit's nearest signpost and waypoint. The path search
 * computes A* paths synchronously, one per signpost and one per waypoint, so its cost grows with
 * the number of both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System.Linq;
using Pathfinding;

[CreateAssetMenu(fileName = "TG_SO_SignpostRuntimeSets", menuName = "RuntimeSets/Signpost")]
public class TG_SO_SignpostRuntimeSets : TG_SO_RuntimeSets<TG_Signpost>
{
    /// <summary>
    /// Returns a new list with the same entries, so callers can change it without affecting the
    /// set.
    /// </summary>
    public List<TG_Signpost> GetSignpostList()
    {
        List<TG_Signpost> result = new List<TG_Signpost>();

        for (int i = 0; i < m_EntityList.Count; i++)
        {
            TG_Signpost signpost = m_EntityList[i];
            result.Add(signpost);
        }

        return result;
    }

    /// <summary>
    /// Uses straight-line distance to each signpost's transform; ties keep the first, and an empty
    /// set gives null.
    /// </summary>
    public TG_Signpost GetNearestSignpost(Vector3 currentPos)
    {
        float minDistance = float.MaxValue;
        List<TG_Signpost> signpostList = GetSignpostList();

        TG_Signpost nearestSignpost = null;
        for (int i = 0; i < signpostList.Count; i++)
        {
            Vector3 playerPos = signpostList[i].transform.position;
            float distance = Vector3.Distance(currentPos, playerPos);

            if (distance < minDistance)
            {
                minDistance = distance;
                nearestSignpost = signpostList[i];
            }
        }
        return nearestSignpost;
    }

    /// <summary>
    /// Matches when the signpost's index array has the same length and the same values in the same
    /// order. The first match is returned, or null if none matches.
    /// </summary>
    public TG_Signpost GetSignpostWithGridIndex(int[] gridIndexes)
    {
        if(gridIndexes == null)
        {
            Debug.Log("gridIndexes == null");
            return null;
        }

        List<TG_Signpost> signpostList = GetSignpostList();

        for (int i = 0; i < signpostList.Count; i++)
        {
            TG_Signpost currentSignpost = signpostList[i];
            if (currentSignpost.signpostGridIndexes.SequenceEqual(gridIndexes))
            {
                return currentSignpost;
            }
        }

        return null;
    }

    /// <summary>
    /// Finds two independent results. The first is the signpost with the shortest path from
    /// currentPos. The second is, across all signposts, the waypoint with the shortest path among
    /// the direction groups for the unit's tag. That waypoint need not belong to the returned
    /// signpost, and nearestWaypointIndex is its position within its group's waypointList.
    /// </summary>
    public void GetUnitNearestWaypointInfo(Vector3 currentPos, string unitTag,
        out int nearestWaypointIndex, out TG_Waypoint nearestWaypoint, out TG_WaypointGroup nearestWaypointGroup, out TG_Signpost nearestSignpost)
    {
        nearestWaypointIndex = -1;
        nearestWaypoint = null;
        nearestWaypointGroup = null;
        nearestSignpost = null;

        // Paths of length 9999 or more are never chosen; if none is shorter, the outputs keep
        // their -1 and null defaults.
        float minPathLength = 9999;
        float minPathLength2 = 9999;

        Path path;
        List<TG_Signpost> signpostList = GetSignpostList();
        for (int i = 0; i < signpostList.Count; i++)
        {

            TG_Signpost currentSignpost = signpostList[i];

            path = ABPath.Construct(currentPos, currentSignpost.GetPosition());
            AstarPath.StartPath(path);
            // Blocks until the path is calculated, so the length read next is final.
            AstarPath.BlockUntilCalculated(path);
            float totalLength = path.GetTotalLength();

            if (totalLength < minPathLength)
            {
                minPathLength = totalLength;
                nearestSignpost = currentSignpost;
            }


            List<TG_WaypointGroup> directionWaypointList = new List<TG_WaypointGroup>();
            // A tag other than these two leaves the list empty, so no waypoint is searched and
            // only the signpost result is set.
            if (unitTag == "PlayerUnit")
            {
                directionWaypointList = currentSignpost.waypointController.playerDirectionWaypointList;
            }
            else if (unitTag == "EnemyUnit")
            {
                directionWaypointList = currentSignpost.waypointController.enemyDirectionWaypointList;
            }

            for (int j = 0; j < directionWaypointList.Count; j++)
            {
                TG_WaypointGroup currentWaypointGroup = directionWaypointList[j];

                for (int k = 0; k < currentWaypointGroup.waypointList.Count; k++)
                {
                    TG_Waypoint waypoint = currentWaypointGroup.waypointList[k];
                    Vector3 waypointPos = waypoint.GetPosition();

                    path = ABPath.Construct(currentPos, waypointPos);
                    AstarPath.StartPath(path);
                    AstarPath.BlockUntilCalculated(path);
                    float totalLength2 = path.GetTotalLength();
                    if (totalLength2 < minPathLength2)
                    {
                        minPathLength2 = totalLength2;
                        nearestWaypointIndex = k;
                        nearestWaypoint = waypoint;
                        nearestWaypointGroup = currentWaypointGroup;
                    }
                }
            }
           
        }
    }
}
