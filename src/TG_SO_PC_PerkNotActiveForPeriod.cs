/*
 * Perk condition met once the controller's LastTimeSincePerkInvoked reaches m_WaitPeriod. With the
 * default of 2, a value of exactly 2 already passes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PerkNotActiveForPeriod ", menuName = "Data/Card/PerkData/Requirements/PerkNotActiveForPeriod", order = 1)]
public class TG_SO_PC_PerkNotActiveForPeriod : TG_SO_PerkCondition
{
    #region --VARIABLES--
    
    [SerializeField] private float m_WaitPeriod = 2f;
    
    #endregion
    
    public override bool IsConditionMeet(TG_PerkController perkController)
    {
        return perkController.LastTimeSincePerkInvoked >= m_WaitPeriod;
    }
}
