/*
 * Ability effect that, on start, adds new attack-effect mods built from two configured mods onto
 * the casting unit's on-hit and on-kill lists, then resets the controller's timer.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChargeNextAttacks", menuName = "Data/Ability/Effect/ChargeNextAttacks")]
public class TG_SO_AbEf_ChargeNextAttacks : TG_SO_AbilityEffect
{
    [SerializeField]
    private TG_AttackEffectMod m_OnHitAttackEffectMod;
    [SerializeField]
    private TG_AttackEffectMod m_OnTargetKilledAttackEffectMod;

    /// <summary>
    /// The cast throws InvalidCastException if the ability user is not a TG_Unit.
    /// </summary>
    public override void OnStart(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController)
    {
        // Mark ability invoked
        abilityController.IsAbilityInvoked = true;
        // Act
        TG_Unit unit = (TG_Unit)abilityUser;
        // A mod is added only when it has an attack effect and a positive charge count, so an
        // empty slot or a zero-charge slot is skipped.
        if (m_OnHitAttackEffectMod.AttackEffect && m_OnHitAttackEffectMod.ChargeCount > 0)
        {
            unit.OnHitAttackEffectMods.Add(new TG_AttackEffectMod(m_OnHitAttackEffectMod.AttackEffect, m_OnHitAttackEffectMod.ChargeCount));
        }
        if (m_OnTargetKilledAttackEffectMod.AttackEffect && m_OnTargetKilledAttackEffectMod.ChargeCount > 0)
        {
            unit.OnTargetKilledAttackEffectMods.Add(new TG_AttackEffectMod(m_OnTargetKilledAttackEffectMod.AttackEffect, m_OnTargetKilledAttackEffectMod.ChargeCount));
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
