/*
 * Ability condition that passes once the elapsed time since the last invocation reaches
 * m_WaitPeriod; the effects reset that timer to 0 when they start.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AbilityNotActiveForPeriod", menuName = "Data/Ability/Requirement/AbilityNotActiveForPeriod")]
public class TG_SO_AC_AbilityNotActiveForPeriod : TG_SO_AbilityCondition
{
    [SerializeField]
    private float m_WaitPeriod = 2f;

    public override bool IsConditionMeet(TG_IHaveAbilities abilityUser, float lastTimeSinceAbilityInvoked)
    {
        // The check is inclusive: with the default of 2, an elapsed time of 1.9 fails and 2.0
        // passes.
        return lastTimeSinceAbilityInvoked >= m_WaitPeriod;
    }
}
