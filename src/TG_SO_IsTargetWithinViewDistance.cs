/*
 * Base for view-distance conditions; subclasses supply the raw test and the condition passes when
 * it matches m_Value, which is protected so subclasses can read it.
 */
using UnityEngine;

public abstract class TG_SO_IsTargetWithinViewDistance : TG_SO_Condition
{
    [SerializeField]
    protected bool m_Value;

    public override bool IsConditionMeet(TG_StateController controller) {
        if (IsTargetWithinViewDistance(controller) == m_Value) {
            return true;
        } else {
            return false;
        }
    }

    protected abstract bool IsTargetWithinViewDistance(TG_StateController controller);

}
