/*
 * Meets the requirement only while the unit's current state object is the same as the configured
 * state asset. The ability user must be a TG_Unit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsUnitOnState", menuName = "Data/Ability/Requirement/IsUnitOnState")] //Creation Menu
public class TG_SO_AC_IsUnitOnState : TG_SO_AbilityCondition
{
    #region Variable_Flag
    //----------
    [SerializeField] private TG_SO_State m_UnitState;

    // Methods ---------------------------------------------------------------
    
    public override bool IsConditionMeet(TG_IHaveAbilities abilityUser, float lastTimeSinceAbilityInvoked)
    {
        // The cast throws for a user that is not a TG_Unit.
        return ((TG_Unit)abilityUser).CurrentState == m_UnitState;
    }

    //--------
    #endregion
}
