/*
 * Moves one projectile toward a target, detects what it hits each frame, and applies damage and
 * attack effects to whatever its effect ranges select. Init stores the attack's parameters, starts
 * the motion asset and enables physics and visuals. Update then checks either the chosen target or
 * the target runtime sets, and hands the projectile to the motion asset until a hit or
 * IsTargetReached. ResolveHit gathers the targets, applies effects and damage, and calls
 * DisableProjectile. DisableProjectile plays hit feedback and starts a coroutine that hides the
 * object and calls ResetVariables before the next Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TG_Projectile : MonoBehaviour {
    [SerializeField] GameObject m_RendererHolder;

    [Header("Physics Properties")]
    [SerializeField] private SphereCollider m_MyCollider;
    [SerializeField] private Rigidbody m_MyRigidbody;

    [Header("Projectile Settings")]
    [SerializeField] private bool m_StayOnGround;
    [SerializeField] private float m_StayOnGroundTime = 2;

    [Header("Targets")]
    private List<TG_SO_UnitRuntimeSets> m_TargetUnitRuntimeSets = new List<TG_SO_UnitRuntimeSets>();
    private List<TG_SO_BuildingRuntimeSets> m_TargetBuildingRuntimeSets = new List<TG_SO_BuildingRuntimeSets>();
    private TG_ITargetable m_Target;
    private List<TG_ITargetable> m_AttackTargets = new List<TG_ITargetable>();
    /// <summary>
    /// When assigned through AssignTargetHistory this is the caller's own list, so ResetVariables
    /// clearing it also empties that list.
    /// </summary>
    private List<TG_ITargetable> m_TargetHistory = new List<TG_ITargetable>();

    [Header("Source")]
    private TG_IAttacker m_Attacker;
    private TG_Allegiance m_SpawnerAllegiance;

    [Header("Stats")]
    private float m_Speed;
    private int m_Damage;
    private bool m_IsCritical;
    private bool m_IsHoming;
    private bool m_IgnoreOtherThanTarget;
    private TG_AttackAttributes m_AttackAttributes;

    [Header("Behavior")]
    private List<TG_SO_AttackEffect> m_OnHitAttackEffects = new List<TG_SO_AttackEffect>();
    private List<TG_SO_AttackEffect> m_OnTargetKilledAttackEffects = new List<TG_SO_AttackEffect>();
    private List<TG_SO_AttackEffectRange> m_AttackEffectRanges = new List<TG_SO_AttackEffectRange>();

    private TG_SO_AttackMotion m_ProjectileMotion;

    [Header("Motion Temp Variables")]
    private Vector3 m_OriginalPosition;
    private Vector3 m_TargetPosition;
    private float m_DistanceToTarget;
    private Vector3 m_RealVectorWithoutArc;
    private float m_ArcHeight;

    [Header("Flags")]
    private bool m_IsInitialized;
    private bool m_IsTargetReached;
    private bool m_IsOnGround;
    public bool m_IsActive = true;

    [Header("Audio")]
    [SerializeField] private AudioClip m_OnShootSfx;
    [SerializeField] private AudioClip m_OnHitSfx;

    [Header("Vfx")]
    [SerializeField] private GameObject m_OnHitVfx;

    #region ------------- PROPERTIES -------------
    public SphereCollider MyCollider { get => m_MyCollider; private set => m_MyCollider = value; }
    public Rigidbody MyRigidbody { get => m_MyRigidbody; private set => m_MyRigidbody = value; }
    public bool StayOnGround { get => m_StayOnGround; private set => m_StayOnGround = value; }
    public float StayOnGroundTime { get => m_StayOnGroundTime; private set => m_StayOnGroundTime = value; }
    public List<TG_SO_UnitRuntimeSets> TargetUnitRuntimeSets { get => m_TargetUnitRuntimeSets; private set => m_TargetUnitRuntimeSets = value; }
    public List<TG_SO_BuildingRuntimeSets> TargetBuildingRuntimeSets { get => m_TargetBuildingRuntimeSets; private set => m_TargetBuildingRuntimeSets = value; }
    public TG_ITargetable Target { get => m_Target; private set => m_Target = value; }
    public List<TG_ITargetable> AttackTargets { get => m_AttackTargets; private set => m_AttackTargets = value; }
    public List<TG_ITargetable> TargetHistory { get => m_TargetHistory; private set => m_TargetHistory = value; }
    public TG_IAttacker Attacker { get => m_Attacker; private set => m_Attacker = value; }
    public TG_Allegiance SpawnerAllegiance { get => m_SpawnerAllegiance; private set => m_SpawnerAllegiance = value; }
    public float Speed { get => m_Speed; private set => m_Speed = value; }

    public int Damage { get => m_Damage; private set => m_Damage = value; }
    public bool IsCritical { get => m_IsCritical; private set => m_IsCritical = value; }
    public bool IsHoming { get => m_IsHoming; private set => m_IsHoming = value; }
    public bool IgnoreOtherThanTarget { get => m_IgnoreOtherThanTarget; private set => m_IgnoreOtherThanTarget = value; }
    public TG_AttackAttributes AttackAttributes { get => m_AttackAttributes; private set => m_AttackAttributes = value; }
    public List<TG_SO_AttackEffect> OnHitAttackEffects { get => m_OnHitAttackEffects; private set => m_OnHitAttackEffects = value; }
    public List<TG_SO_AttackEffect> OnTargetKilledAttackEffects { get => m_OnTargetKilledAttackEffects; private set => m_OnTargetKilledAttackEffects = value; }
    public List<TG_SO_AttackEffectRange> AttackEffectRanges { get => m_AttackEffectRanges; private set => m_AttackEffectRanges = value; }
    public TG_SO_AttackMotion ProjectileMotion { get => m_ProjectileMotion; private set => m_ProjectileMotion = value; }
    public Vector3 OriginalPosition { get => m_OriginalPosition; set => m_OriginalPosition = value; }
    public Vector3 TargetPosition { get => m_TargetPosition; set => m_TargetPosition = value; }
    public float DistanceToTarget { get => m_DistanceToTarget; set => m_DistanceToTarget = value; }
    public Vector3 RealVectorWithoutArc { get => m_RealVectorWithoutArc; set => m_RealVectorWithoutArc = value; }
    public float ArcHeight { get => m_ArcHeight; set => m_ArcHeight = value; }
    public bool IsInitialized { get => m_IsInitialized; private set => m_IsInitialized = value; }
    public bool IsTargetReached { get => m_IsTargetReached; set => m_IsTargetReached = value; }
    public bool IsOnGround { get => m_IsOnGround; private set => m_IsOnGround = value; }
    public AudioClip OnShootSfx { get => m_OnShootSfx; private set => m_OnShootSfx = value; }
    public AudioClip OnHitSfx { get => m_OnHitSfx; private set => m_OnHitSfx = value; }
    public GameObject OnHitVfx { get => m_OnHitVfx; private set => m_OnHitVfx = value; }
    #endregion

    #region ------------- INIT -------------
    /// <summary>
    /// The lists are stored by reference, not copied. IsOnGround is cleared and the motion started
    /// before the projectile is enabled. IsInitialized is set only at the end, so Update runs no
    /// checks until every field is in place.
    /// </summary>
    public void Init(TG_IAttacker attacker, TG_ITargetable target, int damage, bool isCritical, float speed, bool isHoming, bool ignoreOtherThanTarget, List<TG_SO_AttackEffect> onHitAttackEffects, List<TG_SO_AttackEffect> onTargetKilledAttackEffects, List<TG_SO_AttackEffectRange> attackEffectRanges, TG_SO_AttackMotion projectileMotion, List<TG_SO_UnitRuntimeSets> targetUnitRuntimeSets, List<TG_SO_BuildingRuntimeSets> targetBuildingRuntimeSets, TG_Allegiance spawnerAllegiance) {
        Attacker = attacker;
        Target = target;

        Damage = damage;
        IsCritical = isCritical;
        Speed = speed;
        IsHoming = isHoming;
        IgnoreOtherThanTarget = ignoreOtherThanTarget;
        OnHitAttackEffects = onHitAttackEffects;
        OnTargetKilledAttackEffects = onTargetKilledAttackEffects;
        AttackEffectRanges = attackEffectRanges;

        ProjectileMotion = projectileMotion;

        TargetUnitRuntimeSets = targetUnitRuntimeSets;
        TargetBuildingRuntimeSets = targetBuildingRuntimeSets;

        SpawnerAllegiance = spawnerAllegiance;

        IsOnGround = false;
        ProjectileMotion.StartMotion(this);
        EnableProjectile();
        IsInitialized = true;

        TG_AudioManager.Instance.PlaySfx(OnShootSfx, playOneShot: true);
    }
    #endregion

    #region ------------- UPDATE -------------
    /// <summary>
    /// Runs only between a finished Init and the first hit. A target reached through the motion
    /// counts as a ground hit with no direct target, so only the effect ranges decide who is
    /// damaged.
    /// </summary>
    private void Update() {
        if (IsInitialized && !IsOnGround && m_IsActive) {
            if (IsTargetReached) {
                ResolveHit(onGround: true);
                return;
            }

            // IgnoreOtherThanTarget limits hits to the assigned target; otherwise any unit or
            // building in the target sets can stop the projectile.
            if (IgnoreOtherThanTarget) {
                CheckTargetCollisionToTargetOnly();
            } else {
                CheckTargetCollisionToRuntimeSets();
            }

            if (!IsTargetReached) {
                ProjectileMotion.UpdateMotion(this);
            }
        }
    }
    #endregion

    /// <summary>
    /// Any physics contact while the collider is enabled resolves as a ground hit with no direct
    /// target.
    /// </summary>
    private void OnCollisionEnter(Collision other) {
        ResolveHit(onGround: true);
    }

    public void AssignTargetHistory(List<TG_ITargetable> targetHistory) {
        TargetHistory = targetHistory;
    }

    /// <summary>
    /// Returns the per-shot state to defaults for the next Init. IsOnGround is left alone here
    /// because Init clears it.
    /// </summary>
    public void ResetVariables() {
        IsInitialized = false;
        IsTargetReached = false;
        m_IsActive = true;
        OriginalPosition = new Vector3(0, 0.5f, 0);
        TargetPosition = Vector3.zero;
        DistanceToTarget = 0;
        RealVectorWithoutArc = Vector3.zero;
        ArcHeight = 0;
        AttackTargets.Clear();
        TargetHistory.Clear();
    }

    /// <summary>
    /// A hit occurs when the center distance is within the projectile radius plus the target's
    /// reach. Example: radius 0.2, unit hitbox 0.5 and centers 0.6 apart give 0.6 - 0.7 = -0.1, a
    /// hit.
    /// </summary>
    private void CheckTargetCollisionToTargetOnly() {
        if (Target != null) {
            float distance = Vector3.Distance(GetPosition(), Target.GetPosition());
            float realDistance = 0;

            // This is an exact type comparison. A target whose runtime type is neither TG_Unit nor
            // TG_Building keeps realDistance 0 and only counts when the centers coincide.
            if (Target.GetType() == typeof(TG_Unit)) {
                realDistance = MyCollider.radius + ((TG_Unit)Target).HitboxRadius;
            } else if (Target.GetType() == typeof(TG_Building)) {
                // A building's reach is the distance from its position to the point on its bounds
                // nearest the projectile. Inside the bounds, that point is the projectile itself,
                // so the check always passes.
                Vector3 closestPoint = ((TG_Building)Target).BuildingCollider.ClosestPointOnBounds(GetPosition());
                realDistance = MyCollider.radius + (Vector3.Distance(closestPoint, ((TG_Building)Target).GetPosition()));
            } 

            if (distance - realDistance <= 0) {
                // The target must also implement TG_IDamageable, or this cast throws.
                ResolveHit(onGround: false, (TG_IDamageable)Target);
            }
        }
    }

    /// <summary>
    /// Each runtime set offers at most one candidate. Each candidate is scored as center distance
    /// minus combined reach, so a more negative score means deeper overlap, and the lowest score
    /// across all sets wins.
    /// </summary>
    private void CheckTargetCollisionToRuntimeSets() {
        TG_Unit nearestCollidedUnit = null;
        TG_Building nearestCollidedBuilding = null;
        float nearestDistance = float.MaxValue;

        foreach (TG_SO_UnitRuntimeSets unitRuntimeSets in TargetUnitRuntimeSets) {
            TG_Unit collidedUnit = unitRuntimeSets.GetNearestCollidedUnitByRadius(GetPosition(), MyCollider.radius);

            if (collidedUnit != null) {
                float distance = Vector3.Distance(GetPosition(), collidedUnit.GetPosition());
                float realDistance = MyCollider.radius + collidedUnit.HitboxRadius;
                distance -= realDistance;

                if (distance < nearestDistance) {
                    nearestDistance = distance;
                    nearestCollidedUnit = collidedUnit;
                }
            }
        }

        foreach (TG_SO_BuildingRuntimeSets buildingRuntimeSets in TargetBuildingRuntimeSets) {
            TG_Building collidedBuilding = buildingRuntimeSets.GetNearestCollidedBuildingByRadius(GetPosition(), MyCollider.radius);

            if (collidedBuilding != null) {
                float distance = Vector3.Distance(GetPosition(), collidedBuilding.GetPosition());
                Vector3 closestPoint = collidedBuilding.BuildingCollider.ClosestPointOnBounds(GetPosition());
                float realDistance = MyCollider.radius + Vector3.Distance(closestPoint, collidedBuilding.GetPosition());
                distance -= realDistance;

                if (distance < nearestDistance) {
                    nearestDistance = distance;
                    nearestCollidedBuilding = collidedBuilding;
                }
            }
        }

        // Buildings are scanned after units and must score strictly lower to be recorded, so a
        // stored building beat every unit; a tie keeps the unit. Example: a unit at -0.1 and a
        // building at -0.3 hits the building.
        if (nearestCollidedBuilding != null) {
            ResolveHit(onGround: false, nearestCollidedBuilding);
        } else if (nearestCollidedUnit != null) {
            ResolveHit(onGround: false, nearestCollidedUnit);
        }
    }

    /// <summary>
    /// hit is null for ground hits and is passed to each effect range, which picks the targets.
    /// Each target is then cast to TG_IDamageable by the foreach, so everything a range returns
    /// must implement it. With no ranges, no one is damaged before the projectile is disabled.
    /// </summary>
    public void ResolveHit(bool onGround, TG_IDamageable hit = null) {
        // Get all targets from all effect range
        foreach (TG_SO_AttackEffectRange effectRange in AttackEffectRanges) {
            // Ranges append to the same list, so a target returned by two ranges is processed
            // twice.
            AttackTargets.AddRange(effectRange.GetTargetsOnRange_OnHit(GetPosition(), TargetUnitRuntimeSets, TargetBuildingRuntimeSets, hit));
        }

        // Loop through the targets
        foreach (TG_IDamageable target in AttackTargets) {
            // Apply hit attack effects
            foreach (TG_SO_AttackEffect attackEffect in OnHitAttackEffects) {
                attackEffect.ExecuteAttackEffect(Attacker, target, this);
            }

            // Deal damage
            target.TakeDamage(Damage, SpawnerAllegiance, IsCritical, false);

            // Check if the target if a unit and is dead
            if (target.GetType() == typeof(TG_Unit)) {
                // On-hit effects run before the damage and this check runs after it. Kill effects
                // therefore fire for any exact TG_Unit at zero health or less after the damage,
                // including one already there. Buildings and subclasses never trigger them.
                if (((TG_Unit)target).GetCurrentHealth() <= 0) {
                    // Apply killed attack effects
                    foreach (TG_SO_AttackEffect attackEffect in OnTargetKilledAttackEffects) {
                        attackEffect.ExecuteAttackEffect(Attacker, target, this);
                    }
                }
            }
        }

        // Disable the projectile
        DisableProjectile(onGround);
    }

    public Vector3 GetPosition() {
        return transform.position;
    }

    /// <summary>
    /// Undoes DisableProjectile: the collider is on, the rigidbody is simulated again, the body is
    /// shown and the last shot's hit VFX is hidden.
    /// </summary>
    public void EnableProjectile() {
        MyCollider.enabled = true;
        MyRigidbody.isKinematic = false;
        m_RendererHolder.gameObject.SetActive(true);

        if (OnHitVfx) {
            OnHitVfx.SetActive(false);
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Freezes the projectile by disabling the collider and making the body kinematic, then plays
    /// the hit sound at a random pitch and shows the hit VFX. Only ground hits set IsOnGround, and
    /// only they may linger. With StayOnGround, the body stays visible for StayOnGroundTime (2 by
    /// default).
    /// </summary>
    public void DisableProjectile(bool hitGround) {
        MyCollider.enabled = false;
        MyRigidbody.isKinematic = true;

        TG_AudioManager.Instance.PlaySfx(OnHitSfx, playOneShot: true, randomizePitch: true);

        if (OnHitVfx) {
            OnHitVfx.SetActive(true);
        }

        if (hitGround) {
            IsOnGround = true;

            if (StayOnGround) {
                StartCoroutine(DoHideProjectile(StayOnGroundTime));
            } else {
                StartCoroutine(DoHideProjectile(0));
            }
        } else {
            StartCoroutine(DoHideProjectile(0));
        }
        // Clearing this stops Update for direct hits, which leave IsOnGround false.
        m_IsActive = false;
    }

    /// <summary>
    /// With defaults, a lingering ground hit hides the body after 2 s and the whole object 1 s
    /// later, at 3 s. Other hits hide the body with no added delay and the object 1 s later.
    /// WaitForSeconds uses scaled time, so a zero time scale pauses this.
    /// </summary>
    private IEnumerator DoHideProjectile(float hideDelay) {
        yield return new WaitForSeconds(hideDelay);

        if (gameObject) {
            m_RendererHolder.gameObject.SetActive(false);
            yield return new WaitForSeconds(1);
            gameObject.SetActive(false);
            ResetVariables();
        }
    }
}
