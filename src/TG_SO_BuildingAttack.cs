/*
 * Building attack that fires one pooled projectile per hit, with a fixed delay between hits.
 * PlayAttackSequence queues spawn callbacks in a DOTween sequence, rescales the sequence to the
 * building's attack animation time, and reports completion back to the building. CreateProjectile
 * rolls damage and hands the projectile its stats, effects and the target sets from the base
 * class.
 */
using DG.Tweening;
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(fileName = "BuildingAttack", menuName = "Building/Attack")]
public class TG_SO_BuildingAttack : TG_SO_Attack
{
    #region Fields
    [Header("Prefab")]
    [SerializeField] private GameObject projectilePrefab;

    [SerializeField] private TG_SO_AttackMotion projectileMotion;

    [Space(5)]
    [Header("Projectile Only Properties")]
    [SerializeField] private float speed;
    [SerializeField] private float deceleration = 0f;
    [SerializeField] private float lifetime;
    [SerializeField] private bool isPiercing = false;
    [SerializeField] private bool isHoming = false;
    [SerializeField] private bool ignoreOtherThanTarget = false;
    #endregion

    #region Properties
    public float Speed { get => speed; set => speed = value; }
    public float Deceleration { get => deceleration; set => deceleration = value; }
    public float Lifetime { get => lifetime; set => lifetime = value; }
    public bool IsPiercing { get => isPiercing; set => isPiercing = value; }
    public bool IsHoming { get => isHoming; set => isHoming = value; }
    public bool IgnoreOtherThanTarget { get => ignoreOtherThanTarget; set => ignoreOtherThanTarget = value; }
    public TG_SO_AttackMotion ProjectileMotion { get => projectileMotion; set => projectileMotion = value; }
    public GameObject ProjectilePrefab { get => projectilePrefab; set => projectilePrefab = value; }
    #endregion

    #region Methods
    public override Sequence PlayAttackSequence(TG_StateController stateController, TG_IDamageable target)
    {
        // stateController must be a TG_Building; otherwise the cast yields null and the next line
        // throws.
        TG_Building buildingController = stateController as TG_Building;
        int hits = buildingController.GetHitsPerAttack();
        float delay = buildingController.GetHitDelay();

        Sequence attackSequence = DOTween.Sequence();

        attackSequence.stringId = buildingController.BuildingData.BuildingName + " attacking";

        // Callbacks take no time, so the sequence lasts exactly (hits - 1) * delay. No interval
        // follows the last hit, so completion fires right after the final projectile spawns.
        for (int i = 0; i < hits; i++)
        {
            attackSequence.AppendCallback(() =>
            {
                CreateProjectile(buildingController, target);
            });

            if (i != hits - 1)
            {
                attackSequence.AppendInterval(delay);
            }
        }

        // timeScale set to duration / animTime makes the sequence play out over the building's
        // attack anim time. Example: 3 hits with a 0.5 delay last 1.0; an anim time of 2 gives
        // timeScale 0.5, so the sequence takes 2 seconds. With one hit the duration is 0, so the
        // scale falls back to 1.
        float durationMod = attackSequence.Duration(true) / buildingController.GetAttackAnimTime();
        if(durationMod == 0)
        {
            attackSequence.timeScale = 1;
        }
        else
        {
            attackSequence.timeScale = 1 * durationMod;
        }

        // Lets the building know the attack ended, for example to start its next state, once every
        // hit has been queued.
        attackSequence.OnComplete(()=> 
        {
            buildingController.OnAttackCompleted(target);
        });

        attackSequence.SetAutoKill();
        attackSequence.Play();

        return attackSequence;
    }

    public void CreateProjectile(TG_Building buildingController, TG_IDamageable target)
    {
        // Damage and crit are rolled once per projectile when it spawns, not when it hits.
        int damage = buildingController.GetDamage(out bool crit);

        TG_Projectile projectile = MyTools_GenericSingleton<TG_ProjectileManager>.Instance.GetPooledProjectile(ProjectilePrefab).GetComponent<TG_Projectile>();
        projectile.transform.position = buildingController.GetProjectileSpawnPosition();

        List<TG_SO_UnitRuntimeSets> enemyTargetableUnits = new List<TG_SO_UnitRuntimeSets>();
        List<TG_SO_BuildingRuntimeSets> enemyTargetableBuildings = new List<TG_SO_BuildingRuntimeSets>();

        TG_Allegiance allegiance = buildingController.CurrentAllegiance;

        // Allegiance is read once and used both for the target sets and for the projectile itself,
        // so the two stay consistent.
        projectile.Init(
                            buildingController,
                            target,
                            damage,
                            crit,
                            Speed,
                            IsHoming,
                            IgnoreOtherThanTarget,
                            buildingController.GetOnHitAttackEffects(),
                            buildingController.GetOnTargetKilledAttackEffects(),
                            buildingController.GetAttackEffectRanges(),
                            ProjectileMotion,
                            GetTargetUnitRuntimeSet(allegiance),
                            GetTargetBuildingRuntimeSet(allegiance),
                            allegiance
                    );
    }

    public GameObject GetProjectilePrefab()
    {
        return ProjectilePrefab;
    }

    #endregion
}
