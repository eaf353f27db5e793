/*
 * True when the building's disabled state matches m_Value, so one asset checks either disabled or
 * enabled; the controller must be a TG_Building.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsBuildingDisabled", menuName = "BehaviorTree/Building/Condition/IsBuildingDisabled")]
public class TG_SO_IsBuildingDisabled : TG_SO_Condition
{
    [SerializeField] private bool m_Value;

    public override bool IsConditionMeet(TG_StateController controller)
    {
        if (((TG_Building)controller).IsDisabled() != m_Value)
        {
            return false;
        }

        return true;
    }


}
