/*
 * Condition asset that passes when the unit's HaveLeader() result equals m_Value; the controller
 * is cast straight to TG_Unit, so it serves units only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "HaveLeader", menuName = "BehaviorTree/Unit/Condition/HaveLeader")]
public class TG_SO_HaveLeader : TG_SO_Condition
{
    [SerializeField]
    private bool m_Value = true;

    public override bool IsConditionMeet(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;
        if (m_Value != unitController.HaveLeader()) {
            return false;
        }
        return true;
    }
}
