/*
 * Condition asset that passes when the unit's IsToFarFromLeader() result equals m_Value; the
 * distance rule itself is computed by that TG_Unit method.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsToFarFromLeader", menuName = "BehaviorTree/Unit/Condition/IsToFarFromLeader")]
public class TG_SO_IsToFarFromLeader : TG_SO_Condition
{
    [SerializeField]
    private bool m_Value = true;

    public override bool IsConditionMeet(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;

        return unitController.IsToFarFromLeader() == m_Value;
    }
}
