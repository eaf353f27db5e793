/*
 * Meets the requirement once the unit's time passed since taking damage reaches the wait period.
 * The default wait period is 2, and a value exactly equal to it already counts as met.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NotTakingDamageForPeriod", menuName = "Data/Ability/Requirement/NotTakingDamageForPeriod")] //Creation Menu
public class TG_SO_AC_NotTakingDamageForPeriod : TG_SO_AbilityCondition
{
    #region Variable_Flag
    //----------
    
    [SerializeField] private float m_WaitPeriod = 2f;

    // Methods ---------------------------------------------------------------

    public override bool IsConditionMeet(TG_IHaveAbilities abilityUser, float lastTimeSinceAbilityInvoked)
    {
        // Uses greater-or-equal, so the condition is met from the moment the two values become
        // equal. The user must be a TG_Unit.
        return ((TG_Unit)abilityUser).TimePassedAfterTakingDamage >= m_WaitPeriod;
    }

    //--------
    #endregion
}
