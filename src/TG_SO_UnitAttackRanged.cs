/*
 * Ranged unit attack that spawns a pooled projectile at each hit point of the unit's animation, or
 * after a head shake when the unit has no animation. PlayAttackSequence builds the chain of hits
 * and delays, rescales it to the unit's attack anim time and tells the unit when it ends.
 * CreateProjectile checks the attacker and target, rolls damage, places the projectile above the
 * attacker and passes it the effects and the target sets from the base class. The projectile then
 * handles flight and impact.
 */
using DG.Tweening;


using UnityEngine;

[CreateAssetMenu(fileName = "AttackRanged", menuName = "Unit/Attack/AttackRanged")]
public class TG_SO_UnitAttackRanged : TG_SO_UnitAttack
{
    #region Fields
    [Header("Projectile's Properties")]
    [SerializeField] private GameObject projectilePrefab;

    [Space(5)]
    [SerializeField] private TG_SO_AttackMotion projectileMotion;

    [Space(5)]
    [Header("Ranged Attack's Properties")]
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
        TG_Unit unitController = stateController as TG_Unit;
        int hits = unitController.GetHitsPerAttack();
        float delay = unitController.GetHitDelay();
        TG_SO_AttackAnim attackAnim = unitController.GetAttackAnim();

        Sequence attackSequence = DOTween.Sequence();

        attackSequence.stringId = unitController.UnitData.UnitId + " attackSequence - ranged";

        for (int i = 0; i < hits; i++)
        {
            // The animation decides when the projectile fires, through its callback; the head
            // shake fallback fires when its 0.1 second tween ends.
            if (attackAnim)
            {
                Sequence animSequence = attackAnim.GetHitSequence(unitController, () =>
                {
                    CreateProjectile(unitController, target);
                });

                animSequence.SetAutoKill();

                attackSequence.Append(animSequence);
            }
            else
            {
                Tween attackTween = unitController.HeadRenderer.transform.DOShakePosition(0.1f, 1f, 10).OnComplete(() =>
                {
                    CreateProjectile(unitController, target);
                });
                attackTween.SetAutoKill();
                attackSequence.Append(attackTween);
            }

            // Skipping the delay after the last hit means completion fires right after the last
            // hit's tween.
            if (i != hits - 1)
            {
                attackSequence.AppendInterval(delay);
            }
        }

        // timeScale = duration / animTime, so a 1.5 second chain with an anim time of 3 plays at
        // 0.5 and lasts 3 seconds; a zero duration keeps the scale at 1.
        float durationMod = attackSequence.Duration(true) / unitController.GetAttackAnimTime();
        if (durationMod == 0)
        {
            attackSequence.timeScale = 1;
        }
        else
        {
            attackSequence.timeScale = 1 * durationMod;
        }

        attackSequence.OnComplete(() =>
        {
            unitController.OnAttackCompleted(target);
        });

        attackSequence.SetAutoKill();
        attackSequence.Play();

        return attackSequence;
    }

    public void CreateProjectile(TG_Unit attacker, TG_IDamageable currentTarget)
    {
        // The same guard as the melee hit: no projectile is spawned for a null or disabled target,
        // so a hit queued earlier can fizzle if the target dies during the delays.
        if (attacker != null && currentTarget != null && !currentTarget.IsDisabled(attacker.Allegiance))
        {
            int damage = attacker.GetDamage(out bool crit);

            TG_Projectile projectile = MyTools_GenericSingleton<TG_ProjectileManager>.Instance.GetPooledProjectile(ProjectilePrefab).GetComponent<TG_Projectile>();
            // The projectile spawns above the attacker's position, raised by its hitbox radius,
            // while x and z stay unchanged.
            Vector3 spawnPosition = new Vector3(attacker.GetPosition().x, attacker.GetPosition().y + attacker.HitboxRadius, attacker.GetPosition().z);
            projectile.transform.position = spawnPosition;

            TG_Allegiance allegiance = attacker.Allegiance;

            // Damage is rolled here at spawn time, and the target sets come from this asset's
            // TargetTo together with the attacker's allegiance.
            projectile.Init(
                                attacker,
                                currentTarget,
                                damage,
                                crit,
                                Speed,
                                IsHoming,
                                IgnoreOtherThanTarget,
                                attacker.GetOnHitAttackEffects(),
                                attacker.GetOnTargetKilledAttackEffects(),
                                attacker.GetAttackEffectRanges(),
                                ProjectileMotion,
                                GetTargetUnitRuntimeSet(allegiance),
                                GetTargetBuildingRuntimeSet(allegiance),
                                allegiance
                        );
        }
        else
        {
            if (attacker == null)
            {
                Debug.LogWarning("ATTACKER NULL");
            }

            if (currentTarget == null)
            {
                Debug.LogWarning("TARGET NULL");
            }
        }
    }

    public GameObject GetProjectilePrefab()
    {
        return ProjectilePrefab;
    }

    #endregion
}
