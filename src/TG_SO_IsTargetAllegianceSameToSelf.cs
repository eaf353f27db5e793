/*
 * Compares the allegiance of a unit or building with that of its current target and reports
 * whether they match. With no target it returns false.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTargetAllegianceSameToSelf", menuName = "BehaviorTree/Building/Condition/IsTargetAllegianceSameToSelf")]
public class TG_SO_IsTargetAllegianceSameToSelf : TG_SO_Condition
{
    public override bool IsConditionMeet(TG_StateController controller)
    {
        // Both values start as NEUTRAL, so any controller or target whose exact type is neither
        // TG_Unit nor TG_Building counts as neutral. For example, a PLAYER unit whose target is of
        // some other type compares PLAYER with NEUTRAL and gets false.
        TG_Allegiance unitAllegiance = TG_Allegiance.NEUTRAL;
        TG_Allegiance targetAllegiance = TG_Allegiance.NEUTRAL;
        TG_ITargetable target = null;

        if (controller.GetType() == typeof(TG_Unit))
        {
            TG_Unit unitController = (TG_Unit)controller;
            unitAllegiance = unitController.Allegiance;
            target = unitController.GetCurrentTarget();
        }

        if (controller.GetType() == typeof(TG_Building))
        {
            TG_Building buildingController = (TG_Building)controller;
            unitAllegiance = buildingController.CurrentAllegiance;
            target = buildingController.GetCurrentTarget();
        }

        if (target != null)
        {
            if (target.GetType() == typeof(TG_Building))
            {
                targetAllegiance = ((TG_Building)target).CurrentAllegiance;
            }
            else if (target.GetType() == typeof(TG_Unit))
            {
                targetAllegiance = ((TG_Unit)target).Allegiance;
            }

            return unitAllegiance == targetAllegiance;
        }

        return false;
    }
}
