/*
 * Relic condition asset that holds only while the controller's enemy death counter equals
 * m_KillAmount exactly; a higher count fails again.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EveryEnemiesKilled", menuName = "Data/Relic/Condition/EveryEnemiesKilled")]
public class TG_SO_RC_EveryEnemiesKilled : TG_SO_RelicCondition
{
    [SerializeField] private int m_KillAmount;
    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        if (relicController.EnemyUnit_DeadCounter == m_KillAmount) return true;
        return false;
    }
}
