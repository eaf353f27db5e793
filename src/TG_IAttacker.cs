/*
 * Declares what an attacker provides: damage with a critical flag, critical, timing, rest and
 * range values, its attack behavior and effect lists, plus the attack call and its completion
 * callback.
 */
using System.Collections.Generic;

public interface TG_IAttacker
{
	List<TG_AttackEffectMod> OnHitAttackEffectMods { get; set; }
	List<TG_AttackEffectMod> OnTargetKilledAttackEffectMods { get; set; }

	/// <summary>
	/// Returns the damage amount and reports through isCritical whether that amount counts as a
	/// critical hit.
	/// </summary>
	int GetDamage(out bool isCritical);
	float GetCriticalRate();
	float GetCritDamageMultiplier();
	float GetCastTime();
	int GetHitsPerAttack();
	float GetHitDelay();
	float GetAttackCooldown();
	float GetAttackAnimTime();
	float GetAttackSpeed();
	int GetAttackCountBeforeRest();
	float GetRestTime();
	float GetAttackRange();
	TG_SO_Attack GetAttackBehavior();
	List<TG_SO_AttackEffect> GetOnHitAttackEffects();
	List<TG_SO_AttackEffect> GetOnTargetKilledAttackEffects();
	List<TG_SO_AttackEffectRange> GetAttackEffectRanges();
	/// <summary>
	/// Receives the elapsed time, the acting state controller, the target and the behavior to
	/// perform.
	/// </summary>
	void Attack(float elapsedTime, TG_StateController attacker, TG_IDamageable target, TG_SO_Attack attackBehavior);
	void OnAttackCompleted(TG_IDamageable target);
}
