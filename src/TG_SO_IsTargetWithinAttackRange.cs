/*
 * Base for attack-range conditions: subclasses compute the raw range test, and IsConditionMeet
 * passes when it equals m_Value, so false inverts it.
 */
using UnityEngine;

public abstract class TG_SO_IsTargetWithinAttackRange : TG_SO_Condition
{
    [SerializeField]
    private bool m_Value;

    public override bool IsConditionMeet(TG_StateController controller) {
        if (IsTargetWithinAttackRange(controller) == m_Value) {
            return true;
        } else {
            return false;
        }
    }

    protected abstract bool IsTargetWithinAttackRange(TG_StateController controller);
}
