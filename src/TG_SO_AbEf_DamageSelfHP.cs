/*
 * Ability effect that makes the caster damage itself once, either by a fixed amount or by a
 * fraction of its max health.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "DamageSelfHP", menuName = "Data/Ability/Effect/DamageSelfHP")]
public class TG_SO_AbEf_DamageSelfHP : TG_SO_AbilityEffect
{
    [SerializeField]
    private bool m_UsePercentage;
    /// <summary>
    /// Odin's ShowIf and HideIf only decide which of these two fields the inspector shows; the
    /// hidden field keeps its value.
    /// </summary>
    [SerializeField]
    [ShowIf("m_UsePercentage", true)]
    private float m_DamagePercentage;
    [SerializeField]
    [HideIf("m_UsePercentage", true)]
    private int m_DamageAmount;

    public override void OnStart(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController)
    {
        // Mark ability invoked
        abilityController.IsAbilityInvoked = true;
        // Try Act
        TG_Unit caster = (TG_Unit)abilityUser;
        if (m_UsePercentage)
        {
            // The field multiplies max health directly rather than acting as a percent, so 0.25
            // with max health 200 gives 50, rounded to the nearest int.
            int dmgAmount = Mathf.RoundToInt(m_DamagePercentage * caster.GetMaxHealth());
            caster.TakeDamage(dmgAmount, TG_Allegiance.NEUTRAL, false, true);
        }
        else
        {
            caster.TakeDamage(m_DamageAmount, TG_Allegiance.NEUTRAL, false, true);
        }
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
