/*
 * Attack effect that makes a ranged projectile jump between targets. After each hit it records the
 * target. While fewer than maxChain targets have been hit, it fires a new pooled projectile from
 * the hit target at a random nearby unit not yet hit. The new projectile inherits the old one's
 * damage, flags, effects, motion and target sets, and is handed the same history.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Chain", menuName = "Unit/AttackEffect/Chain")]
public class TG_SO_AttackEffect_Chain : TG_SO_AttackEffect
{
    public float chainRangedRadius = 10;
    /// <summary>
    /// Counts every target hit, including the first. With 2, a first hit records 1 target and
    /// launches one jump; a hit that records the 2nd target stops the chain.
    /// </summary>
    public float maxChain = 2;

    public TG_SO_AttackEffect_Chain() : base()
    {

    }

    public override void ExecuteAttackEffect(TG_IAttacker attacker, TG_IDamageable target, TG_Projectile projectile = null)
    {
        TG_Unit attackerUnit = (TG_Unit)attacker;

        // A projectile must be passed here; it carries the history and the settings copied onto
        // the next projectile.
        List<TG_ITargetable> targetHistory = projectile.TargetHistory;
        if (targetHistory == null || targetHistory.Count == 0)
        {
            targetHistory = new List<TG_ITargetable>();
        }
        targetHistory.Add(target);

        if (targetHistory.Count < maxChain)
        {
            List<TG_SO_UnitRuntimeSets> targetUnitRuntimeSet = projectile.TargetUnitRuntimeSets;
            List<TG_SO_BuildingRuntimeSets> targetBuildingRuntimeSets = projectile.TargetBuildingRuntimeSets;
            TG_Allegiance targetAllegiance = attackerUnit.Allegiance;

            // Only unit sets are searched for the next target; the building sets are passed on
            // unchanged.
            List<TG_ITargetable> allPossibleTargetList = new List<TG_ITargetable>();
            foreach (TG_SO_UnitRuntimeSets targetRuntimeSet in targetUnitRuntimeSet)
            {
                allPossibleTargetList.AddRange(targetRuntimeSet.GetUnitsWithinRange(target.GetPosition(), chainRangedRadius, true));
            }

            // Removing the history keeps the chain from returning to any target already hit,
            // including the one just hit.
            foreach (TG_ITargetable item in targetHistory)
            {
                allPossibleTargetList.Remove(item);
            }

            if (allPossibleTargetList.Count > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, allPossibleTargetList.Count);
                TG_ITargetable newTarget = allPossibleTargetList[randomIndex];

                // The attacker's attack behavior must be ranged, or this cast throws; its
                // projectile prefab is reused for the jump.
                TG_SO_UnitAttackRanged attackerRangedAttack = (TG_SO_UnitAttackRanged)attackerUnit.GetAttackBehavior();
                //Spawn new projectile. 
                TG_Projectile newProjectile = MyTools_GenericSingleton<TG_ProjectileManager>.Instance.GetPooledProjectile(attackerRangedAttack.GetProjectilePrefab()).GetComponent<TG_Projectile>();
                // The new projectile starts at the hit target's position.
                newProjectile.transform.position = target.GetPosition();
                newProjectile.AssignTargetHistory(targetHistory);
                newProjectile.Init(
                    attackerUnit,
                    newTarget,
                    projectile.Damage,
                    projectile.IsCritical,
                    projectile.Speed,
                    projectile.IsHoming,
                    projectile.IgnoreOtherThanTarget,
                    projectile.OnHitAttackEffects,
                    projectile.OnTargetKilledAttackEffects,
                    projectile.AttackEffectRanges,
                    projectile.ProjectileMotion,
                    targetUnitRuntimeSet,
                    targetBuildingRuntimeSets,
                    targetAllegiance
                );
            }
        }
    }
}
