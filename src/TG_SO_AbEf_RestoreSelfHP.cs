/*
 * Ability effect that restores a fixed m_HealAmount of health to the caster once in OnStart, then
 * resets the ability timer; it has no update or end steps.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RestoreSelfHP", menuName = "Data/Ability/Effect/RestoreSelfHP")]
public class TG_SO_AbEf_RestoreSelfHP : TG_SO_AbilityEffect
{

    [SerializeField]
    private int m_HealAmount;

    /// <summary>
    /// The cast throws InvalidCastException when the ability user is not a TG_Unit.
    /// </summary>
    public override void OnStart(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController)
    {
        // Mark ability invoked
        abilityController.IsAbilityInvoked = true;
        // Act
        TG_Unit caster = (TG_Unit)abilityUser;
        caster.RestoreHealth(m_HealAmount);
        // Reset timer
        abilityController.LastTimeSinceAbilityInvoked = 0;
    }

    public override void OnUpdate(TG_IHaveAbilities abilityUser)
    {
        // NO UPDATE
    }

    public override void OnEnd(TG_IHaveAbilities abilityUser)
    {
        // NO END STEPS
    }
}
