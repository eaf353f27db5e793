/*
 * Melee unit attack in which each hit plays an animation, or a head shake if there is none, and
 * resolves damage when that tween calls back. PlayAttackSequence chains the hits with delays,
 * rescales the whole sequence to the unit's attack anim time and reports completion to the unit.
 * ResolveHit gathers targets through the attacker's effect ranges around the current target, then
 * applies on-hit effects, damage and on-kill effects to each one.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AttackMelee", menuName = "Unit/Attack/AttackMelee")]
public class TG_SO_UnitAttackMelee : TG_SO_UnitAttack
{
    #region Methods
    public override Sequence PlayAttackSequence(TG_StateController stateController, TG_IDamageable target)
    {
        TG_Unit unitController = stateController as TG_Unit;
        int hits = unitController.GetHitsPerAttack();
        float delay = unitController.GetHitDelay();
        TG_SO_AttackAnim attackAnim = unitController.GetAttackAnim();

        Sequence attackSequence = DOTween.Sequence();
        attackSequence.stringId = unitController.UnitData.UnitId + " attackSequence - melee";

        for (int i = 0; i < hits; i++)
        {
            // The asset's own hit sequence takes the resolve callback. Without one, a 0.1 second
            // head shake stands in and resolves on its OnComplete.
            if (attackAnim)
            {
                attackSequence.Append(attackAnim.GetHitSequence(unitController,()=> 
                {
                    ResolveHit(unitController, target);
                })).SetAutoKill();
            }
            else
            {
                Tween attackTween = unitController.HeadRenderer.transform.DOShakePosition(0.1f,1f,10).OnComplete(() =>
                {
                    ResolveHit(unitController, target);
                });
                attackTween.SetAutoKill();
                attackSequence.Append(attackTween).SetAutoKill();
            }

            if (i != hits - 1)
            {
                attackSequence.AppendInterval(delay).SetAutoKill();
            }
        }

        // Rescales the same way as the building attack, so the hits, animations and delays
        // together last GetAttackAnimTime seconds; a zero duration keeps the scale at 1.
        float durationMod = attackSequence.Duration(true) / unitController.GetAttackAnimTime();
        if(durationMod == 0)
        {
            attackSequence.timeScale = 1;
        }
        else
        {
            attackSequence.timeScale = 1 * durationMod;
        }

        attackSequence.OnComplete(()=> 
        {
            unitController.OnAttackCompleted(target);
        });

        attackSequence.SetAutoKill();
        attackSequence.Play();

        return attackSequence;
    }

    public void ResolveHit(TG_Unit attacker, TG_IDamageable currentTarget)
    {
        // A target that is disabled for the attacker's allegiance is silently skipped; warnings
        // are logged only for null references.
        if (attacker != null && currentTarget != null && !currentTarget.IsDisabled(attacker.Allegiance))
        {
            // Get Targets within area
            List<TG_ITargetable> listTarget = new List<TG_ITargetable>();

            List<TG_SO_UnitRuntimeSets> enemyTargetableUnits = GetTargetUnitRuntimeSet(attacker.Allegiance);

            List<TG_SO_BuildingRuntimeSets> enemyTargetableBuildings = GetTargetBuildingRuntimeSet(attacker.Allegiance);

            // Targets come only from the attacker's effect ranges, so a unit with no ranges deals
            // no damage. Results are appended without merging, so a target returned by two ranges
            // is processed once for each time it appears.
            foreach (TG_SO_AttackEffectRange effectRange in attacker.GetAttackEffectRanges())
            {
                listTarget.AddRange(effectRange.GetTargetsOnRange_OnHit(currentTarget.GetPosition(), enemyTargetableUnits, enemyTargetableBuildings, currentTarget));
            }

            foreach (TG_IDamageable target in listTarget)
            {
                foreach (TG_SO_AttackEffect effect in attacker.GetOnHitAttackEffects())
                {
                    effect.ExecuteAttackEffect(attacker, target, null);
                }

                // Each target gets its own damage and crit roll, and on-hit effects run before the
                // damage lands.
                int damage = attacker.GetDamage(out bool isCrit);
                target.TakeDamage(damage, attacker.Allegiance, isCrit, IgnoreArmor);

                // The exact-type check means only TG_Unit instances, not buildings or subclasses,
                // can trigger on-kill effects, and only when health is at or below 0 after this
                // hit.
                if(target.GetType() == typeof(TG_Unit) && ((TG_Unit)target).GetCurrentHealth() <= 0)
                {
                    foreach (TG_SO_AttackEffect effect in attacker.GetOnTargetKilledAttackEffects())
                    {
                        effect.ExecuteAttackEffect(attacker, target, null);
                    }
                }
            }
        }
        else
        {
            if(attacker == null)
            {
                Debug.LogWarning("ATTACKER NULL");
            }

            if (currentTarget == null)
            {
                Debug.LogWarning("TARGET NULL");
            }
        }
    }
    #endregion
}
