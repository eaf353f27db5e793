/*
 * Condition asset that reports true when a player unit, still within m_DistToCheck of its last
 * signpost, follows a waypoint group other than the one that signpost currently points to.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsSignpostDirectionChanged", menuName = "BehaviorTree/Unit/Condition/IsSignpostDirectionChanged")]
public class TG_SO_IsSignpostDirectionChanged : TG_SO_Condition
{
    [SerializeField]
    private float m_DistToCheck = 3f;
    public override bool IsConditionMeet(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;
        if (unitController.LastSignpost && unitController.CompareTag("PlayerUnit")) {
            float disToLasrSignpost = Vector3.Distance(unitController.LastSignpost.GetPosition(), unitController.GetPosition());

            // Groups are compared by hash code; with the default 3, a unit 2.5 away on a different
            // group passes.
            if (unitController.CurrentWaypointGroup.GetHashCode() != unitController.LastSignpost.waypointController.currentWaypointGroup.GetHashCode() && disToLasrSignpost < m_DistToCheck) {
                Debug.Log("Signpost direction changed");
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }
    }
}
