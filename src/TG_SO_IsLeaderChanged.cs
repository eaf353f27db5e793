/*
 * Condition asset that treats the leader as gone when GetLeader() returns null or a dead leader,
 * and passes when that matches m_Value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsLeaderChanged", menuName = "BehaviorTree/Unit/Condition/IsLeaderChanged")]
public class TG_SO_IsLeaderChanged : TG_SO_Condition
{
    [SerializeField]
    private bool m_Value = true;

    public override bool IsConditionMeet(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;
        // The || short-circuits, so IsDead is read only on a non-null leader.
        if ((unitController.GetLeader() == null || unitController.GetLeader().IsDead) != m_Value) {
            return false;
        }
        return true;
    }
}
