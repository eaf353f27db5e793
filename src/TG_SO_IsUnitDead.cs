/*
 * Condition asset that passes when the unit's IsDead flag equals m_Value, which defaults to false.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsUnitDead", menuName = "BehaviorTree/Unit/Condition/IsUnitDead")]
public class TG_SO_IsUnitDead : TG_SO_Condition
{
    [SerializeField]
    private bool m_Value;

    public override bool IsConditionMeet(TG_StateController controller) {
        TG_Unit unitController = (TG_Unit)controller;
        return unitController.IsDead == m_Value;
    }
}
