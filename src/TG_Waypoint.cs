/*
 * A point on a route that acts as a targetable with zero hitbox height and is never disabled.
 * waypointIndex holds its order within its group.
 */
using UnityEngine;

public class TG_Waypoint : MonoBehaviour, TG_ITargetable
{
    public int waypointIndex;

    public Transform GetTransform() {
        return transform;
    }

    public Vector3 GetPosition() {
        return transform.position;
    }

    public float GetHitboxHeight() {
        return 0;
    }

    public bool IsDisabled(TG_Allegiance attackerAllegiance) {
        return false;
    }
}
