/*
 * Holds the player routes and enemy routes that leave one signpost, and tracks which player route
 * is selected. Init selects the route at the stored index. Each call to ChangeCurrentWaypoint
 * steps to the next route, wrapping around, and SetCurrentWaypoint highlights the chosen route,
 * resets the rest and turns signpostObject to match the route's direction marker. Enemies get a
 * random route from the enemy list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_WaypointController : MonoBehaviour
{
    public List<TG_WaypointGroup> playerDirectionWaypointList = new List<TG_WaypointGroup>();
    public List<TG_WaypointGroup> enemyDirectionWaypointList = new List<TG_WaypointGroup>();
    [SerializeField]
    private int currentWaypointIndex = 0;
    public TG_WaypointGroup currentWaypointGroup;
    /// <summary>
    /// The object that is turned to face the selected route.
    /// </summary>
    public GameObject signpostObject;

    public void Init() {
        // Does nothing for a signpost with no player routes, so currentWaypointGroup stays unset.
        if (playerDirectionWaypointList.Count > 0) {
            SetCurrentWaypoint(playerDirectionWaypointList[currentWaypointIndex]);
        }
    }

    public void ChangeCurrentWaypoint() {
        // Counts lane switches only when the analytics singleton exists.
        if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance) {
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.laneSwitch_Count++;
        }

        currentWaypointIndex++;
        // Cycles through the routes: with 3 routes, index 2 steps to 3 and wraps to 0. This needs
        // at least one player route.
        if (currentWaypointIndex >= playerDirectionWaypointList.Count) {
            currentWaypointIndex = 0;
        }
        SetCurrentWaypoint(playerDirectionWaypointList[currentWaypointIndex]);
    }

    public void SetCurrentWaypoint(TG_WaypointGroup targetWaypointGroup) {
        currentWaypointGroup = targetWaypointGroup;
        targetWaypointGroup.SetAsTargetWaypoint();

        // Every other player route is reset to white.
        foreach (TG_WaypointGroup waypointGroup in playerDirectionWaypointList) {
            if (waypointGroup != targetWaypointGroup) {
                waypointGroup.UnsetAsTargetWaypoint();
            }
        }

        // Uses the same axis-aligned offset rule as the marker rotation in TG_Signpost, but sets
        // only the yaw and keeps the x and z Euler angles.
        Vector3 arrowDir = targetWaypointGroup.directionMarker.transform.localPosition;

        if (arrowDir.x < 0f && arrowDir.z == 0f) {
            //Arah kiri
            Vector3 rot = signpostObject.transform.rotation.eulerAngles;
            rot.y = 270f;
            signpostObject.transform.rotation = Quaternion.Euler(rot);
        } else if (arrowDir.x == 0f && arrowDir.z < 0f) {
            //Arah bawah
            Vector3 rot = signpostObject.transform.rotation.eulerAngles;
            rot.y = 180f;
            signpostObject.transform.rotation = Quaternion.Euler(rot);
        } else if (arrowDir.x > 0f && arrowDir.z == 0f) {
            //Arah kanan
            Vector3 rot = signpostObject.transform.rotation.eulerAngles;
            rot.y = 90f;
            signpostObject.transform.rotation = Quaternion.Euler(rot);
        } else if (arrowDir.x == 0f && arrowDir.z > 0f) {
            //Arah atas
            Vector3 rot = signpostObject.transform.rotation.eulerAngles;
            rot.y = 0f;
            signpostObject.transform.rotation = Quaternion.Euler(rot);
        }
    }

    public void AddWaypointGroup(string tag, TG_WaypointGroup waypointGroup) {
        // Tags must match "PlayerUnit" or "EnemyUnit" exactly; any other tag adds nothing.
        if (tag == "PlayerUnit") {
            playerDirectionWaypointList.Add(waypointGroup);
        }
        if (tag == "EnemyUnit") {
            enemyDirectionWaypointList.Add(waypointGroup);
        }
    }

    public TG_WaypointGroup GetRandomEnemyWaypointGroup() {
        // The upper bound of the integer Random.Range is exclusive. With an empty list it returns
        // 0, the check fails, and null is returned.
        int rand = Random.Range(0, enemyDirectionWaypointList.Count);
        if (enemyDirectionWaypointList.Count > rand) {
            return enemyDirectionWaypointList[rand];
        }
        return null;
    }
}
