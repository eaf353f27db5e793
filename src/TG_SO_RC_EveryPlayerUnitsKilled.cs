/*
 * Relic condition asset that holds only while the controller's player unit death counter equals
 * m_KillAmount exactly, so going past the amount fails.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EveryPlayerUnitsKilled", menuName = "Data/Relic/Condition/EveryPlayerUnitsKilled")]
public class TG_SO_RC_EveryPlayerUnitsKilled : TG_SO_RelicCondition
{
    [SerializeField] private int m_KillAmount;
    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        if (relicController.PlayerUnit_DeadCounter == m_KillAmount) return true;
        return false;
    }
}
