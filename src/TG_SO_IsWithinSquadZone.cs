/*
 * A behavior-tree condition that passes when the controlled unit has a leader and stands within
 * 1.5 units of that leader.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsWithinSquadZone", menuName = "BehaviorTree/Unit/Condition/IsWithinSquadZone")]
public class TG_SO_IsWithinSquadZone : TG_SO_Condition
{
    public override bool IsConditionMeet(TG_StateController controller)
    {
        // A direct cast, so a controller that is not a TG_Unit throws instead of failing the
        // condition.
        TG_Unit m_Unit = (TG_Unit)controller;

        bool m_IsConditionMeet = false;

        if (m_Unit.GetLeader() != null)
        {
            // The comparison is inclusive, so a unit exactly 1.5 units away still counts. A unit
            // with no leader always fails.
            m_IsConditionMeet = Vector3.Distance(m_Unit.GetPosition(), m_Unit.GetLeader().GetPosition()) <= 1.5f;
        }

        return m_IsConditionMeet;
    }
}
