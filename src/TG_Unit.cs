/*
 * A pooled battlefield unit. Init fills it from unit data and the spawning card's stat modifiers,
 * adds it to its side's runtime set and starts its data's behavior state, which base.Update then
 * runs each frame. Every stat is derived on read from the base data through GetModifiedStats,
 * which combines the unit's own increase and multiply lists with the global modifier of its
 * current side. SetAllegiance, Convert, RestoreFromConvert, Resurrect and OnDisable keep
 * allegiance, set membership and global modifier in step. Attack counts down rest and cast and
 * then starts a sequence; OnAttackCompleted must run before another sequence can start.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class TG_Unit : TG_StateController, TG_IDamageable, TG_ITargetable, TG_IAttacker, TG_IHaveAbilities, TG_IHaveWorldObjectUI
{
    /// <summary>
    /// SetAllegiance writes these tags, and Init reads them to infer a side when the runtime set
    /// has none.
    /// </summary>
    const string PlayerUnitTag = "PlayerUnit";
    const string EnemyUnitTag = "EnemyUnit";

    /// <summary>
    /// Per-unit copies of the spawning card's modifiers. SaveIncreaseStatMod and
    /// SaveMultiplyStatMod add to these, never to the card's lists.
    /// </summary>
    List<TG_Stat> m_IncreaseStatsMods = new List<TG_Stat>();
    List<TG_Stat> m_MultiplyStatsMods = new List<TG_Stat>();

    [Header("Components")]
    [SerializeField] Rigidbody m_MyRig = null;
    [SerializeField] SphereCollider m_MyCollider = null;
    [SerializeField] Animator m_MyAnimator = null;
    /// <summary>
    /// Its scale carries RendererScale plus a sign flip on x for facing, and the dead sequence
    /// rotates it. InitVisual and Resurrect undo both.
    /// </summary>
    [SerializeField] Transform m_RendererHolder = null;
    [SerializeField] SpriteRenderer m_HeadRenderer = null;
    [SerializeField] SpriteRenderer m_BodyRenderer = null;
    [SerializeField] SpriteRenderer m_ArmLRenderer = null;
    [SerializeField] SpriteRenderer m_ArmRRenderer = null;
    [SerializeField] GameObject m_SelectedMarker = null;

    Transform m_MyTransform = null;

    [Header("Data")]
    [SerializeField, ReadOnly] TG_SO_UnitData m_UnitData = null;
    [SerializeField, ReadOnly] int m_CurrentHealth = 0;
    [SerializeField, ReadOnly] int m_GridSpawnIndex = -1;
    [SerializeField, ReadOnly] TG_Allegiance m_Allegiance = TG_Allegiance.NONE;

    /// <summary>
    /// Attack-cycle countdowns and timers. Update counts the cooldown down on every living frame;
    /// the cast and rest counters only count down inside Attack.
    /// </summary>
    float m_CastTimeCounter = 0f;
    float m_AttackCooldownCounter = 0f;
    int m_AttackCountBeforeRestCounter = 0;
    float m_RestTimeCounter = 0f;
    float m_TimePassedAfterAttacking = 0f;
    float m_TimePassedAfterTakingDamage = 0f;
    float m_DecayingTimeCounter = 0f;

    [Header("Stats Modifiers")]
    [SerializeField] TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod = null;
    [SerializeField] TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod = null;
    /// <summary>
    /// SetAllegiance chooses this from the player or enemy asset; it is null when the unit has no
    /// side.
    /// </summary>
    [SerializeField, ReadOnly] TG_SO_GlobalStatsMod m_ActiveGlobalStatsMod = null;

    [Header("Runtime Sets")]
    [SerializeField] TG_SO_UnitRuntimeSets m_UnitRuntimeSets = null;
    /// <summary>
    /// Set only while converted; the unit then sits in this set instead of m_UnitRuntimeSets.
    /// </summary>
    [SerializeField, ReadOnly] TG_SO_UnitRuntimeSets m_ConvertedSets = null;

    [Header("Leader")]
    [SerializeField, ReadOnly] TG_Unit m_Leader = null;
    [SerializeField, ReadOnly] bool m_IsLeader = false;
    /// <summary>
    /// Distance in world units beyond which IsToFarFromLeader reports true.
    /// </summary>
    [SerializeField] float m_MaxDistanceFromLeader = 3f;

    [Header("Target Unit & Building")]
    TG_Building m_TempTargetedBuilding = null;
    TG_Unit m_TempTargetedUnit = null;
    /// <summary>
    /// ChangeCurrentTarget moves the old current target into m_LastTarget.
    /// </summary>
    TG_ITargetable m_CurrentTarget;
    TG_ITargetable m_LastTarget;

    [Header("Path")]
    TG_WaypointGroup m_CurrentWaypointGroup = null;
    int m_CurrentWaypointGroupIndex = 0;
    TG_Signpost m_LastSignpost = null;
    TG_Waypoint m_NextWaypoint = null;
    TG_ITargetable m_NextSignpost = null;

    [Header("Movement")]
    Transform m_MoveTarget = null;
    /// <summary>
    /// Movement happens only while this is true and m_MoveTarget is set. StopMovement keeps the
    /// target, so ContinueMovement can resume toward it.
    /// </summary>
    bool m_CanMove = false;
    bool m_IsFacingFront = true;
    /// <summary>
    /// Taken at the start of each Update, before movement, so for the rest of the frame it holds
    /// the position from before this frame's step.
    /// </summary>
    Vector3 m_LastPosition = Vector3.zero;

    [Header("UI")]
    TG_UnitUI m_UnitUI = null;

    [Header("Flag")]
    [SerializeField, ReadOnly] bool m_IsDead = false;
    [SerializeField, ReadOnly] bool m_IsConverted = false;
    [SerializeField, ReadOnly] bool m_IsSummonedUnit = false;
    [SerializeField, ReadOnly] bool m_Targetable = true;
    /// <summary>
    /// True from the start of an attack sequence until OnAttackCompleted; while it is true, Attack
    /// starts no other sequence.
    /// </summary>
    bool m_IsAttackSequenceCalled = false;
    /// <summary>
    /// Update idles until Init sets this. OnDisable clears it, so a pooled unit stays idle until
    /// its next Init.
    /// </summary>
    bool m_IsInitiated = false;

    [Header("Colliders")]
    BoxCollider m_SpawnerCollider = null;
    BoxCollider m_SpawnerTriggerCollider = null;

    [Header("Buffs & Abilities")]
    [SerializeField, ReadOnly] List<TG_BuffController> m_BuffControllers = new List<TG_BuffController>();
    [SerializeField, ReadOnly] List<TG_AbilityController> m_AbilityControllers = new List<TG_AbilityController>();
    /// <summary>
    /// Abilities added at runtime, from the global modifier or AddTempAbility; unlike the data
    /// abilities they can be removed one by one.
    /// </summary>
    [SerializeField, ReadOnly] List<TG_AbilityController> m_TempAbilityControllers = new List<TG_AbilityController>();

    [Header("IAttacker Properties")]
    [SerializeField, ReadOnly] List<TG_AttackEffectMod> m_OnHitAttackEffectMods = new List<TG_AttackEffectMod>() { };
    [SerializeField, ReadOnly] List<TG_AttackEffectMod> m_OnTargetKilledAttackEffectMods = new List<TG_AttackEffectMod>() { };
    Sequence m_CurrentAttackSequence = null;
    Sequence m_DeadSequence = null;

    [Header("Others")]
    [SerializeField] TG_SO_RelicPersistents m_PlayerRelicPersistents = null;
    [SerializeField] TG_SO_RelicPersistents m_EnemyRelicPersistents = null;

    #region Properties

    public TG_SO_UnitData UnitData { get { return m_UnitData; } }
    public TG_Allegiance Allegiance { get { return m_Allegiance; } }
    public bool IsDead { get { return m_IsDead; } }
    public bool IsLeader { get { return m_IsLeader; } }
    public bool IsSummonedUnit { get { return m_IsSummonedUnit; } set { m_IsSummonedUnit = value; } }
    public bool IsConverted { get { return m_IsConverted; } }
    public bool Targetable { get { return m_Targetable; } set { m_Targetable = value; } }
    public float TimePassedAfterAttacking { get { return m_TimePassedAfterAttacking; } }
    public float TimePassedAfterTakingDamage { get { return m_TimePassedAfterTakingDamage; } }
    public float DecayingTimeCounter { get { return m_DecayingTimeCounter; } set { m_DecayingTimeCounter = value; } }
    public Sequence CurrentAttackSequence { get { return m_CurrentAttackSequence; } set { m_CurrentAttackSequence = value; } }

    public float HitboxRadius
    {
        // Zero when no collider is assigned.
        get { return m_MyCollider ? m_MyCollider.radius : 0f; }
    }

    public Vector3 LastPosition { get { return m_LastPosition; } }
    public Transform MyTransform { get { return m_MyTransform; } }
    public Rigidbody MyRig { get { return m_MyRig; } }
    public SphereCollider MyCollider { get { return m_MyCollider; } }
    public SpriteRenderer HeadRenderer { get { return m_HeadRenderer; } }
    public SpriteRenderer BodyRenderer { get { return m_BodyRenderer; } }
    public SpriteRenderer ArmLRenderer { get { return m_ArmLRenderer; } }
    public SpriteRenderer ArmRRenderer { get { return m_ArmRRenderer; } }

    public TG_SO_UnitRuntimeSets UnitRuntimeSets { get { return m_UnitRuntimeSets; } }
    public TG_SO_UnitRuntimeSets ConvertedSets { get { return m_ConvertedSets; } }

    public TG_UnitUI UnitUI { get { return m_UnitUI; } set { m_UnitUI = value; } }

    public TG_Building TempTargetedBuilding { get { return m_TempTargetedBuilding; } set { m_TempTargetedBuilding = value; } }
    public TG_Unit TempTargetedUnit { get { return m_TempTargetedUnit; } set { m_TempTargetedUnit = value; } }

    public TG_WaypointGroup CurrentWaypointGroup { get { return m_CurrentWaypointGroup; } set { m_CurrentWaypointGroup = value; } }
    public int CurrentWaypointGroupIndex { get { return m_CurrentWaypointGroupIndex; } set { m_CurrentWaypointGroupIndex = value; } }
    public TG_Signpost LastSignpost { get { return m_LastSignpost; } set { m_LastSignpost = value; } }
    public TG_Waypoint NextWaypoint { get { return m_NextWaypoint; } set { m_NextWaypoint = value; } }
    public TG_ITargetable NextSignpost { get { return m_NextSignpost; } set { m_NextSignpost = value; } }

    #endregion Properties

    #region Init

    /// <summary>
    /// Set up this (pooled) unit from its data and the stats modifiers of the card that spawned it.
    /// </summary>
    public void Init(TG_SO_UnitData unitData, int gridSpawnIndex, List<TG_Stat> increaseStatsMod, List<TG_Stat> multiplyStatsMod)
    {
        // Cached here as well, in case Init runs on an object whose Awake has not run yet.
        if (!m_MyTransform) m_MyTransform = this.transform;

        m_UnitData = unitData;
        m_GridSpawnIndex = gridSpawnIndex;

        // Copies are made so stat mods saved later on this unit do not change the lists the card
        // passed in.
        m_IncreaseStatsMods = CopyStats(increaseStatsMod);
        m_MultiplyStatsMods = CopyStats(multiplyStatsMod);

        m_IsDead = false;
        m_IsConverted = false;
        m_ConvertedSets = null;
        m_Targetable = true;
        m_IsSummonedUnit = false;
        m_IsAttackSequenceCalled = false;
        m_CastTimeCounter = 0f;
        m_AttackCooldownCounter = 0f;
        m_AttackCountBeforeRestCounter = 0;
        m_RestTimeCounter = 0f;
        m_TimePassedAfterAttacking = 0f;
        m_TimePassedAfterTakingDamage = 0f;
        m_DecayingTimeCounter = 0f;
        m_CurrentAttackSequence = null;
        m_Leader = null;
        // A fresh unit has no leader, so it leads itself until SetLeader gives it one.
        m_IsLeader = true;

        ResetTempTargets();
        ResetPath();
        // This shifts the old target into m_LastTarget, which the next line then clears.
        ChangeCurrentTarget(null);
        m_LastTarget = null;

        m_BuffControllers.Clear();
        m_AbilityControllers.Clear();
        m_TempAbilityControllers.Clear();
        m_OnHitAttackEffectMods = new List<TG_AttackEffectMod>();
        m_OnTargetKilledAttackEffectMods = new List<TG_AttackEffectMod>();

        // Allegiance is set before health because SetAllegiance picks the global modifier that
        // GetMaxHealth includes. A runtime set with side NONE, or no set at all, falls back to the
        // tag: the enemy tag gives ENEMY, and any other tag gives PLAYER.
        TG_Allegiance allegiance = m_UnitRuntimeSets ? m_UnitRuntimeSets.UnitAllegiance : TG_Allegiance.NONE;
        if (allegiance == TG_Allegiance.NONE)
        {
            allegiance = CompareTag(EnemyUnitTag) ? TG_Allegiance.ENEMY : TG_Allegiance.PLAYER;
        }
        SetAllegiance(allegiance);

        m_CurrentHealth = GetMaxHealth();

        InitVisual();
        // Re-enables the rigidbody and collider that a previous death turned off.
        EnableCollisionsAndRigidbody();
        StopMovement();
        m_MoveTarget = null;
        m_LastPosition = m_MyTransform.position;

        if (m_UnitRuntimeSets)
        {
            // OnDisable removes the unit again, so a pooled unit is in the set only while active.
            m_UnitRuntimeSets.Add(this);
        }

        if (m_UnitData.Abilities != null)
        {
            // One ability controller is created per non-null ability of the data.
            for (int i = 0; i < m_UnitData.Abilities.Count; i++)
            {
                if (m_UnitData.Abilities[i])
                    m_AbilityControllers.Add(new TG_AbilityController(m_UnitData.Abilities[i], m_MyTransform));
            }
        }

        if (m_ActiveGlobalStatsMod)
        {
            // Each unit gets its own copy with the asset's charge count. When the attack-effect
            // getters drop a spent mod, they remove this copy, never the asset's entry.
            for (int i = 0; i < m_ActiveGlobalStatsMod.Unit_OnHitAttackEffectMods.Count; i++)
            {
                TG_AttackEffectMod mod = m_ActiveGlobalStatsMod.Unit_OnHitAttackEffectMods[i];
                m_OnHitAttackEffectMods.Add(new TG_AttackEffectMod(mod.AttackEffect, mod.ChargeCount));
            }
            for (int i = 0; i < m_ActiveGlobalStatsMod.Unit_OnTargetKilledAttackEffectMods.Count; i++)
            {
                TG_AttackEffectMod mod = m_ActiveGlobalStatsMod.Unit_OnTargetKilledAttackEffectMods[i];
                m_OnTargetKilledAttackEffectMods.Add(new TG_AttackEffectMod(mod.AttackEffect, mod.ChargeCount));
            }
            for (int i = 0; i < m_ActiveGlobalStatsMod.Unit_AdditionalAbilities.Count; i++)
            {
                // AddTempAbility skips abilities the unit already has.
                AddTempAbility(m_ActiveGlobalStatsMod.Unit_AdditionalAbilities[i]);
            }
            for (int i = 0; i < m_ActiveGlobalStatsMod.Unit_BuffDataList.Count; i++)
            {
                AddBuff(m_ActiveGlobalStatsMod.Unit_BuffDataList[i]);
            }
        }

        // Set before the behavior starts, so Start, which checks this flag, does not start the
        // behavior a second time.
        m_IsInitiated = true;

        // ChangeToState does nothing when the behavior is the remain-in-state asset.
        if (m_UnitData.UnitBehavior != null)
        {
            this.ChangeToState(m_UnitData.UnitBehavior);
        }

        // A UI is present only if one was assigned since OnDisable last cleared it.
        if (this.UnitUI)
        {
            this.UnitUI.UpdateHealthBar(GetCurrentHealth(), GetMaxHealth());
            this.UnitUI.SetHealtBarImageBasedOnAllegiance(this.Allegiance);
            this.UnitUI.Show();
        }
    }

    /// <summary>
    /// Ignore the collision with the building that spawned this unit until it has left the spawner trigger.
    /// </summary>
    public void InitSpawnerCollisions(BoxCollider buildingCollider, BoxCollider spawnerTriggerCollider)
    {
        // OnTriggerExit undoes the ignore when the unit leaves spawnerTriggerCollider.
        m_SpawnerCollider = buildingCollider;
        m_SpawnerTriggerCollider = spawnerTriggerCollider;
        if (m_MyCollider && m_SpawnerCollider)
        {
            Physics.IgnoreCollision(m_MyCollider, m_SpawnerCollider, true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Leaving any other trigger is ignored. The references are cleared so this runs only once
        // per spawn.
        if (m_SpawnerTriggerCollider && other == m_SpawnerTriggerCollider)
        {
            if (m_MyCollider && m_SpawnerCollider)
            {
                Physics.IgnoreCollision(m_MyCollider, m_SpawnerCollider, false);
            }
            m_SpawnerTriggerCollider = null;
            m_SpawnerCollider = null;
        }
    }

    static List<TG_Stat> CopyStats(List<TG_Stat> stats)
    {
        // A null list gives an empty one and null entries are skipped. Each stat becomes a new
        // TG_Stat, so the source stays untouched.
        var result = new List<TG_Stat>();
        if (stats != null)
        {
            for (int i = 0; i < stats.Count; i++)
            {
                if (stats[i] != null) result.Add(new TG_Stat(stats[i].StatsType, stats[i].Value));
            }
        }
        return result;
    }

    void InitVisual()
    {
        if (m_RendererHolder)
        {
            // Resetting scale and rotation also undoes a facing flip and the dead sequence's tilt
            // left from the unit's previous use.
            m_RendererHolder.localScale = Vector3.one * m_UnitData.RendererScale;
            m_RendererHolder.localEulerAngles = Vector3.zero;
        }
        m_IsFacingFront = true;
        SetSprite(m_HeadRenderer, m_UnitData.HeadSprite);
        SetSprite(m_BodyRenderer, m_UnitData.BodySprite);
        SetSprite(m_ArmLRenderer, m_UnitData.ArmLSprite);
        SetSprite(m_ArmRRenderer, m_UnitData.ArmRSprite);
        foreach (SpriteRenderer renderer in GetRenderers())
        {
            // White clears the grey tint the dead sequence leaves.
            renderer.color = Color.white;
        }
        if (m_SelectedMarker)
        {
            m_SelectedMarker.SetActive(false);
        }
        if (m_MyAnimator)
        {
            m_MyAnimator.runtimeAnimatorController = m_UnitData.AnimController;
            m_MyAnimator.SetBool("IsFacingFront", true);
            m_MyAnimator.SetBool("IsMoving", false);
        }
    }

    static void SetSprite(SpriteRenderer renderer, Sprite sprite)
    {
        // A body part the unit data has no sprite for is hidden.
        if (!renderer) return;
        if (sprite)
        {
            renderer.sprite = sprite;
            renderer.gameObject.SetActive(true);
        }
        else
        {
            renderer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only renderers assigned in the inspector are returned.
    /// </summary>
    List<SpriteRenderer> GetRenderers()
    {
        var renderers = new List<SpriteRenderer>();
        if (m_HeadRenderer) renderers.Add(m_HeadRenderer);
        if (m_BodyRenderer) renderers.Add(m_BodyRenderer);
        if (m_ArmLRenderer) renderers.Add(m_ArmLRenderer);
        if (m_ArmRRenderer) renderers.Add(m_ArmRRenderer);
        return renderers;
    }

    #endregion Init

    #region MonoBehaviour

    void Awake()
    {
        m_MyTransform = this.transform;
        m_LastPosition = m_MyTransform.position;
    }

    protected override void Start()
    {
        // Init already started the unit behavior.
        if (!m_IsInitiated)
        {
            base.Start();
        }
    }

    protected override void Update()
    {
        // Recorded before the early return, so it tracks the position even before Init.
        m_LastPosition = m_MyTransform.position;
        if (!m_IsInitiated)
        {
            return;
        }

        float elapsedTime = Time.deltaTime;
        // A dead unit stops its timers, movement and buffs. Abilities and the state machine keep
        // updating, so the dead state can still run.
        if (!m_IsDead)
        {
            m_TimePassedAfterAttacking += elapsedTime;
            m_TimePassedAfterTakingDamage += elapsedTime;
            if (m_AttackCooldownCounter > 0f)
                m_AttackCooldownCounter -= elapsedTime;

            UpdateMovement(elapsedTime);
            UpdateBuffs();
        }
        UpdateAbilities();

        base.Update();
    }

    void LateUpdate()
    {
        // Runs after Update's movement, so the UI follows the unit's final position for the frame.
        if (this.UnitUI && m_UnitData)
        {
            this.UnitUI.UpdatePosition(m_MyTransform.position, m_UnitData.RendererScale, m_UnitData.UnitSize);
        }
    }

    void OnDisable()
    {
        // Leaves both sets, since the unit may be in either, and then drops its UI.
        if (m_UnitRuntimeSets) m_UnitRuntimeSets.Remove(this);
        if (m_ConvertedSets) m_ConvertedSets.Remove(this);
        RemoveUI();
        m_IsInitiated = false;
    }

    #endregion MonoBehaviour

    #region State Management

    public void ChangeCurrentTarget(TG_ITargetable target)
    {
        // Setting the same target twice makes the last target equal the current one.
        this.m_LastTarget = this.m_CurrentTarget;
        this.m_CurrentTarget = target;
    }

    public TG_ITargetable GetCurrentTarget()
    {
        return this.m_CurrentTarget;
    }

    public void ResetTempTargets()
    {
        this.TempTargetedBuilding = null;
        this.TempTargetedUnit = null;
    }

    void ResetPath()
    {
        m_CurrentWaypointGroup = null;
        m_CurrentWaypointGroupIndex = 0;
        m_LastSignpost = null;
        m_NextWaypoint = null;
        m_NextSignpost = null;
    }

    #endregion State Management

    #region Leader

    public TG_Unit GetLeader()
    {
        return m_Leader;
    }

    /// <summary>
    /// Set the squad leader to follow; null makes this unit the leader.
    /// </summary>
    public void SetLeader(TG_Unit leader)
    {
        // Passing this unit or null makes it its own leader.
        m_Leader = (leader == this) ? null : leader;
        m_IsLeader = (m_Leader == null);
    }

    public bool HaveLeader()
    {
        // A dead leader counts as no leader.
        return m_Leader != null && !m_Leader.IsDead;
    }

    public bool IsToFarFromLeader()
    {
        if (!HaveLeader())
        {
            // Without a living leader the unit is never too far.
            return false;
        }
        return Vector3.Distance(GetPosition(), m_Leader.GetPosition()) > m_MaxDistanceFromLeader;
    }

    #endregion Leader

    #region Movement

    public void MoveToTarget(Transform target)
    {
        // Also resumes movement; on a dead unit it only stores the target.
        m_MoveTarget = target;
        ContinueMovement();
    }

    public void StopMovement()
    {
        m_CanMove = false;
        // Velocity is set only on a non-kinematic body; IgnoreCollisionsAndDisableRigidbody makes
        // the body kinematic.
        if (m_MyRig && !m_MyRig.isKinematic)
        {
            m_MyRig.velocity = Vector3.zero;
        }
        if (m_MyAnimator)
        {
            m_MyAnimator.SetBool("IsMoving", false);
        }
    }

    public void ContinueMovement()
    {
        if (m_IsDead)
        {
            return;
        }
        m_CanMove = true;
        if (m_MyAnimator)
        {
            // The moving animation plays only when there is a target to walk to.
            m_MyAnimator.SetBool("IsMoving", m_MoveTarget != null);
        }
    }

    void UpdateMovement(float elapsedTime)
    {
        if (!m_CanMove || !m_MoveTarget)
        {
            return;
        }
        // A target that was deactivated is dropped, and the unit stands still.
        if (!m_MoveTarget.gameObject.activeInHierarchy)
        {
            m_MoveTarget = null;
            return;
        }

        Vector3 position = m_MyTransform.position;
        Vector3 destination = m_MoveTarget.position;
        // The destination is flattened to the unit's height, so the speed is horizontal. Example:
        // speed 2 and a 0.5 s frame move the unit at most 1 unit, never past the destination.
        destination.y = position.y;
        position = Vector3.MoveTowards(position, destination, GetMoveSpeed() * elapsedTime);
        // the unit walks on the map's ground (where its rigidbody would rest)
        position.y = Rensarex.FFT.LevelEditor.TG_GridHelper.GetGridHeightAtPoint(position);
        m_MyTransform.position = position;
    }

    /// <summary>
    /// Flip the sprites to the horizontal direction and show the front or back sprites for the depth direction.
    /// </summary>
    public void UpdateSpriteFacingByDirection(Vector3 direction)
    {
        // The 0.01 dead zone keeps the current flip when movement is almost entirely along z.
        if (m_RendererHolder && Mathf.Abs(direction.x) > 0.01f)
        {
            Vector3 scale = m_RendererHolder.localScale;
            // Abs keeps the RendererScale magnitude and only the sign changes; a negative x
            // mirrors the sprites.
            scale.x = Mathf.Abs(scale.x) * (direction.x < 0f ? -1f : 1f);
            m_RendererHolder.localScale = scale;
        }

        if (Mathf.Abs(direction.z) > 0.01f && m_UnitData)
        {
            // Negative z counts as facing front. Sprites and animator change only when this flips.
            bool isFacingFront = direction.z < 0f;
            if (isFacingFront != m_IsFacingFront)
            {
                m_IsFacingFront = isFacingFront;
                // Back sprites are used only where the data has them; the arm sprites never
                // change.
                if (m_HeadRenderer && m_UnitData.HeadSprite)
                    m_HeadRenderer.sprite = (isFacingFront || !m_UnitData.HeadBackSprite) ? m_UnitData.HeadSprite : m_UnitData.HeadBackSprite;
                if (m_BodyRenderer && m_UnitData.BodySprite)
                    m_BodyRenderer.sprite = (isFacingFront || !m_UnitData.BodyBackSprite) ? m_UnitData.BodySprite : m_UnitData.BodyBackSprite;
                if (m_MyAnimator)
                    m_MyAnimator.SetBool("IsFacingFront", isFacingFront);
            }
        }
    }

    public void ChangeSpritesColor(Color color, float duration)
    {
        foreach (SpriteRenderer renderer in GetRenderers())
        {
            // Killing running color tweens first keeps an older tween from overriding the new
            // color.
            renderer.DOKill();
            renderer.DOColor(color, duration);
        }
    }

    public void SetSelected(bool value)
    {
        if (m_SelectedMarker)
        {
            m_SelectedMarker.SetActive(value);
        }
    }

    #endregion Movement

    #region Health

    public int GetMaxHealth()
    {
        if (m_UnitData)
        {
            int valueToModified = m_UnitData.UnitStats.HealthPoint;
            // Base health passed through the MAX_HEALTH modifiers and rounded to the nearest
            // integer.
            valueToModified = Mathf.RoundToInt(GetModifiedStats(valueToModified, TG_StatsType.MAX_HEALTH));
            return valueToModified;
        }
        return 0;
    }

    public int GetCurrentHealth()
    {
        return m_CurrentHealth;
    }

    public float GetArmor()
    {
        if (m_UnitData)
        {
            return GetModifiedStats(m_UnitData.UnitStats.Armor, TG_StatsType.ARMOR);
        }
        return 0f;
    }

    public float GetViewDistance()
    {
        if (m_UnitData)
        {
            return GetModifiedStats(m_UnitData.UnitStats.ViewDistance, TG_StatsType.VIEW_DISTANCE);
        }
        return 0f;
    }

    public float GetMoveSpeed()
    {
        if (m_UnitData)
        {
            // Clamped at 0 so negative modifiers stop the unit; MoveTowards with a negative step
            // would move it away instead.
            return Mathf.Max(0f, GetModifiedStats(m_UnitData.UnitStats.MoveSpeed, TG_StatsType.MOVE_SPEED));
        }
        return 0f;
    }

    public void SaveIncreaseStatMod(float value, TG_StatsType statsType)
    {
        // Capturing the maximum before the change lets OnStatModSaved heal by the amount gained.
        int lastMaxHealth = GetMaxHealth();
        TG_Stat.SaveStatMod(m_IncreaseStatsMods, value, statsType);
        OnStatModSaved(statsType, lastMaxHealth);
    }

    public void SaveMultiplyStatMod(float value, TG_StatsType statsType)
    {
        int lastMaxHealth = GetMaxHealth();
        TG_Stat.SaveStatMod(m_MultiplyStatsMods, value, statsType);
        OnStatModSaved(statsType, lastMaxHealth);
    }

    /// <summary>
    /// A raised max health heals by the amount gained; a lowered one caps the current health.
    /// </summary>
    void OnStatModSaved(TG_StatsType statsType, int lastMaxHealth)
    {
        if (statsType == TG_StatsType.MAX_HEALTH && !m_IsDead)
        {
            int maxHealth = GetMaxHealth();
            int difference = maxHealth - lastMaxHealth;
            // Examples: max 100 to 120 with 50 health gives 70; max 100 to 80 with 90 health gives
            // 80. Health never drops below 1 here, even if max health falls to 0.
            m_CurrentHealth = Mathf.Clamp(m_CurrentHealth + Mathf.Max(difference, 0), 1, Mathf.Max(maxHealth, 1));
            if (this.UnitUI)
            {
                this.UnitUI.UpdateHealthBar(m_CurrentHealth, maxHealth);
            }
        }
    }

    #endregion Health

    #region Stats Modification

    float GetModifiedStats(float statsValue, TG_StatsType statsType)
    {
        // Rebuilt on every call. The global lists are read live from the asset, so changes to it
        // apply on the next read.
        var combinedIncreaseMods = new List<List<TG_Stat>>();
        combinedIncreaseMods.Add(m_IncreaseStatsMods);

        var combinedMultiplyMods = new List<List<TG_Stat>>();
        combinedMultiplyMods.Add(m_MultiplyStatsMods);

        if (m_ActiveGlobalStatsMod)
        {
            combinedIncreaseMods.Add(m_ActiveGlobalStatsMod.Unit_IncreaseStatsMods);
            combinedMultiplyMods.Add(m_ActiveGlobalStatsMod.Unit_MultiplyStatsMods);
        }

        return TG_Stat.GetModifiedStats(combinedIncreaseMods, combinedMultiplyMods, statsValue, statsType);
    }

    #endregion Stats Modification

    #region Allegiance

    void SetAllegiance(TG_Allegiance allegiance)
    {
        m_Allegiance = allegiance;
        // NONE leaves the tag as it was and uses no global modifier.
        switch (allegiance)
        {
            case TG_Allegiance.PLAYER:
                this.gameObject.tag = PlayerUnitTag;
                m_ActiveGlobalStatsMod = m_PlayerGlobalStatsMod;
                break;
            case TG_Allegiance.ENEMY:
                this.gameObject.tag = EnemyUnitTag;
                m_ActiveGlobalStatsMod = m_EnemyGlobalStatsMod;
                break;
            default:
                m_ActiveGlobalStatsMod = null;
                break;
        }

        if (this.UnitUI)
        {
            this.UnitUI.SetHealtBarImageBasedOnAllegiance(allegiance);
        }
    }

    /// <summary>
    /// Make this unit fight for the side of the given runtime sets.
    /// </summary>
    public void Convert(TG_SO_UnitRuntimeSets convertToSets)
    {
        // Converting to the original side's sets is rejected; RestoreFromConvert handles that
        // case.
        if (m_IsDead || convertToSets == null || convertToSets == m_UnitRuntimeSets || convertToSets == m_ConvertedSets)
        {
            return;
        }

        // A unit that is already converted leaves its current converted set; otherwise it leaves
        // its original one.
        if (m_ConvertedSets)
        {
            m_ConvertedSets.Remove(this);
        }
        else if (m_UnitRuntimeSets)
        {
            m_UnitRuntimeSets.Remove(this);
        }

        m_IsConverted = true;
        m_ConvertedSets = convertToSets;
        m_ConvertedSets.Add(this);
        // Only the allegiance, tag and global modifier change. The effect mods and temp abilities
        // copied in Init stay.
        SetAllegiance(convertToSets.UnitAllegiance);
        RestartBehavior();
    }

    /// <summary>
    /// Give this converted unit back to its original side.
    /// </summary>
    public void RestoreFromConvert()
    {
        if (!m_IsConverted)
        {
            return;
        }

        if (m_ConvertedSets)
        {
            m_ConvertedSets.Remove(this);
        }
        m_ConvertedSets = null;
        m_IsConverted = false;

        // A dead unit is not put back into its set; Resurrect does that.
        if (!m_IsDead && m_UnitRuntimeSets)
        {
            m_UnitRuntimeSets.Add(this);
        }
        // Falls back to NONE when the unit has no runtime set.
        SetAllegiance(m_UnitRuntimeSets ? m_UnitRuntimeSets.UnitAllegiance : TG_Allegiance.NONE);
        if (!m_IsDead)
        {
            RestartBehavior();
        }
    }

    void RestartBehavior()
    {
        // Clears leader, targets and path, then restarts the data's behavior, so nothing from the
        // old side's pursuit carries over.
        SetLeader(null);
        ChangeCurrentTarget(null);
        ResetTempTargets();
        ResetPath();
        if (m_UnitData && m_UnitData.UnitBehavior != null)
        {
            this.ChangeToState(m_UnitData.UnitBehavior);
        }
    }

    #endregion Allegiance

    #region Buffs & Abilities

    public void AddBuff(TG_SO_BuffData buffData)
    {
        if (buffData == null || m_IsDead)
        {
            return;
        }

        // A non-stackable buff that is already present only has its duration reset; a stackable
        // one adds another controller.
        if (!buffData.IsStackable)
        {
            for (int i = 0; i < m_BuffControllers.Count; i++)
            {
                if (m_BuffControllers[i].BuffData == buffData)
                {
                    m_BuffControllers[i].ResetBuffDuration();
                    return;
                }
            }
        }

        // Without a UI the buff runs with no icon.
        TG_BuffIcon buffIcon = this.UnitUI ? this.UnitUI.GetFreeBuffIcon() : null;
        var buffController = new TG_BuffController(buffData, buffIcon);
        m_BuffControllers.Add(buffController);
        buffController.StartBuff(this);
    }

    void UpdateBuffs()
    {
        // Walks backwards so removing an expired buff does not skip the next one. The bounds check
        // covers the list shrinking by more than one during UpdateBuff.
        for (int i = m_BuffControllers.Count - 1; i >= 0; i--)
        {
            if (i >= m_BuffControllers.Count) continue;
            TG_BuffController buffController = m_BuffControllers[i];
            buffController.UpdateBuff(this);
            // Infinite-duration buffs are never dropped here.
            if (!buffController.BuffData.IsInfinteDurationBuff && buffController.DurationCounter <= 0)
            {
                m_BuffControllers.Remove(buffController);
            }
        }
    }

    public void RemoveAllBuffs()
    {
        // The list is copied and cleared before any EndBuff call, so buff code that touches the
        // list cannot disturb this loop.
        var buffControllers = new List<TG_BuffController>(m_BuffControllers);
        m_BuffControllers.Clear();
        for (int i = 0; i < buffControllers.Count; i++)
        {
            buffControllers[i].EndBuff(this);
        }
    }

    void UpdateAbilities()
    {
        for (int i = 0; i < m_AbilityControllers.Count; i++)
        {
            m_AbilityControllers[i].UpdateDefault(this);
        }
        for (int i = 0; i < m_TempAbilityControllers.Count; i++)
        {
            m_TempAbilityControllers[i].UpdateDefault(this);
        }
    }

    public void AddTempAbility(TG_SO_Ability ability)
    {
        // An ability already held in either list is not added twice.
        if (ability == null || HaveAbility(ability))
        {
            return;
        }
        m_TempAbilityControllers.Add(new TG_AbilityController(ability, m_MyTransform ? m_MyTransform : this.transform));
    }

    public void RemoveTempAbility(TG_SO_Ability ability)
    {
        for (int i = m_TempAbilityControllers.Count - 1; i >= 0; i--)
        {
            // Every controller for this ability is removed, and a running one is ended first.
            if (m_TempAbilityControllers[i].Data == ability)
            {
                if (m_TempAbilityControllers[i].IsAbilityInvoked)
                {
                    m_TempAbilityControllers[i].EndAbility(this);
                }
                m_TempAbilityControllers.RemoveAt(i);
            }
        }
    }

    public void RemoveAllAbilities()
    {
        // Same copy-then-clear order as RemoveAllBuffs; only running abilities are ended.
        var abilityControllers = new List<TG_AbilityController>(m_AbilityControllers);
        abilityControllers.AddRange(m_TempAbilityControllers);
        m_AbilityControllers.Clear();
        m_TempAbilityControllers.Clear();
        for (int i = 0; i < abilityControllers.Count; i++)
        {
            if (abilityControllers[i].IsAbilityInvoked)
            {
                abilityControllers[i].EndAbility(this);
            }
        }
    }

    bool HaveAbility(TG_SO_Ability ability)
    {
        for (int i = 0; i < m_AbilityControllers.Count; i++)
        {
            if (m_AbilityControllers[i].Data == ability) return true;
        }
        for (int i = 0; i < m_TempAbilityControllers.Count; i++)
        {
            if (m_TempAbilityControllers[i].Data == ability) return true;
        }
        return false;
    }

    #endregion Buffs & Abilities

    #region Dead

    /// <summary>
    /// Called by the dead state: hands this unit to its data's dead behavior.
    /// </summary>
    public void DeadBehavior()
    {
        StopMovement();
        if (this.UnitUI)
        {
            this.UnitUI.Hide();
        }
        if (m_UnitData && m_UnitData.DeadBehavior)
        {
            m_UnitData.DeadBehavior.Dead(this);
        }
    }

    public void Decaying(float elapsedTime)
    {
        if (m_UnitData && m_UnitData.DeadBehavior)
        {
            m_UnitData.DeadBehavior.Decaying(this, elapsedTime);
        }
    }

    public void PlayDeadSequence()
    {
        // A running dead sequence is killed first so two never overlap.
        if (m_DeadSequence != null)
        {
            m_DeadSequence.Kill();
        }
        m_DeadSequence = DOTween.Sequence();
        m_DeadSequence.SetId(this.gameObject.name + " deadSequence");
        if (m_RendererHolder)
        {
            // Tilts the sprites 90 degrees over 0.3 s, then fades them to a translucent grey over
            // 0.5 s.
            m_DeadSequence.Append(m_RendererHolder.DOLocalRotate(new Vector3(0f, 0f, 90f), 0.3f));
        }
        m_DeadSequence.AppendCallback(() =>
        {
            ChangeSpritesColor(new Color(0.4f, 0.4f, 0.4f, 0.6f), 0.5f);
        });
        m_DeadSequence.SetAutoKill(true);
        m_DeadSequence.Play();
    }

    /// <summary>
    /// Count this death for the battle, the relics and the boss objective.
    /// </summary>
    public void UpdateDeadCounter()
    {
        TG_SquadManager squadManager = MyTools_GenericSingleton<TG_SquadManager>.Instance;
        if (squadManager)
        {
            // A unit with side NONE is counted by neither squad counter.
            if (this.Allegiance == TG_Allegiance.PLAYER)
                squadManager.PlayerUnit_DeadCounter++;
            else if (this.Allegiance == TG_Allegiance.ENEMY)
                squadManager.EnemyUnit_DeadCounter++;
        }

        // Both relic stores receive the death along with the unit's side.
        if (m_PlayerRelicPersistents)
            m_PlayerRelicPersistents.RegisterDeadUnits(this.Allegiance);
        if (m_EnemyRelicPersistents)
            m_EnemyRelicPersistents.RegisterDeadUnits(this.Allegiance);

        // Boss deaths are recorded on the original runtime set, even for a converted unit.
        if (m_UnitData && m_UnitData.IsBoss && m_UnitRuntimeSets)
        {
            m_UnitRuntimeSets.BossUnitDeadCounter++;
            m_UnitRuntimeSets.DeadBossPositions.Add(GetPosition());
        }
    }

    public void IgnoreCollisionsAndDisableRigidbody()
    {
        if (m_MyRig)
        {
            m_MyRig.velocity = Vector3.zero;
            // Kinematic, so physics no longer moves the body.
            m_MyRig.isKinematic = true;
        }
        if (m_MyCollider)
        {
            m_MyCollider.enabled = false;
        }
    }

    void EnableCollisionsAndRigidbody()
    {
        if (m_MyRig)
        {
            m_MyRig.isKinematic = false;
        }
        if (m_MyCollider)
        {
            m_MyCollider.enabled = true;
        }
    }

    public void RemoveUI()
    {
        if (this.UnitUI)
        {
            this.UnitUI.ResetUI();
        }
        // Cleared even when there was no UI, so HaveWorldUI reports false.
        this.UnitUI = null;
    }

    /// <summary>
    /// Bring a dead (still decaying) unit back with full health.
    /// </summary>
    public void Resurrect()
    {
        // Only dead units can be resurrected.
        if (!m_IsDead)
        {
            return;
        }

        if (m_DeadSequence != null)
        {
            m_DeadSequence.Kill();
            m_DeadSequence = null;
        }

        m_IsDead = false;
        m_Targetable = true;
        m_DecayingTimeCounter = 0f;
        m_IsAttackSequenceCalled = false;
        m_CurrentAttackSequence = null;
        // Full health is recomputed from the current modifiers.
        m_CurrentHealth = GetMaxHealth();
        m_TimePassedAfterTakingDamage = 0f;

        if (m_RendererHolder)
        {
            m_RendererHolder.localEulerAngles = Vector3.zero;
        }
        foreach (SpriteRenderer renderer in GetRenderers())
        {
            // Stops the grey fade if it is still running before restoring white.
            renderer.DOKill();
            renderer.color = Color.white;
        }
        EnableCollisionsAndRigidbody();

        // Rejoins the converted set when converted, otherwise the original one.
        if (m_IsConverted && m_ConvertedSets)
            m_ConvertedSets.Add(this);
        else if (m_UnitRuntimeSets)
            m_UnitRuntimeSets.Add(this);

        if (this.UnitUI)
        {
            this.UnitUI.UpdateHealthBar(GetCurrentHealth(), GetMaxHealth());
            this.UnitUI.Show();
        }

        ChangeCurrentTarget(null);
        ResetTempTargets();
        if (m_UnitData && m_UnitData.UnitBehavior != null)
        {
            this.ChangeToState(m_UnitData.UnitBehavior);
        }
    }

    #endregion Dead

    #region TG_ITargetable

    public Transform GetTransform()
    {
        return this.transform;
    }

    public Vector3 GetPosition()
    {
        // Falls back to transform before the cache is filled.
        return (m_MyTransform ? m_MyTransform : this.transform).position;
    }

    public float GetHitboxHeight()
    {
        // The diameter of the sphere collider.
        return m_MyCollider ? m_MyCollider.radius * 2f : 0f;
    }

    public bool IsDisabled(TG_Allegiance attackerAllegiance)
    {
        // The attacker's side is not considered.
        return m_IsDead || !m_Targetable || !this.gameObject.activeInHierarchy;
    }

    #endregion TG_ITargetable

    #region TG_IDamageable

    public void TakeDamage(int damage, TG_Allegiance attackerAllegiance, bool isCritical, bool ignoreArmor)
    {
        if (m_IsDead)
        {
            return;
        }

        int value = damage;
        if (!ignoreArmor)
        {
            // Armor is subtracted before rounding: 10 damage against 3.4 armor gives 6.6, rounded
            // to 7. Armor above the damage gives 0. On a critical the shown number gets "!"
            // appended.
            value = Mathf.RoundToInt(Mathf.Max(damage - this.GetArmor(), 0));
        }

        m_CurrentHealth -= value;
        // Floors health at 0.
        m_CurrentHealth = Mathf.Max(m_CurrentHealth, 0);
        m_TimePassedAfterTakingDamage = 0f;

        if (this.UnitUI)
        {
            this.UnitUI.UpdateHealthBar(this.GetCurrentHealth(), this.GetMaxHealth());
            if (this.UnitUI.TextSpawner)
            {
                this.UnitUI.TextSpawner.SpawnText(isCritical ? value + "!" : value.ToString());
            }
        }

        // Death here only sets the flags and stops movement.
        if (m_CurrentHealth <= 0)
        {
            m_IsDead = true;
            m_Targetable = false;
            StopMovement();
        }
    }

    public void RestoreHealth(int healthRestored)
    {
        if (m_IsDead)
        {
            return;
        }
        // Clamped between 0 and the current max health.
        m_CurrentHealth = Mathf.Clamp(m_CurrentHealth + healthRestored, 0, this.GetMaxHealth());
        if (this.UnitUI)
        {
            this.UnitUI.UpdateHealthBar(this.GetCurrentHealth(), this.GetMaxHealth());
        }
    }

    #endregion TG_IDamageable

    #region TG_IHaveWorldObjectUI

    public void SetWorldUI(TG_WorldObjectUI unitUI)
    {
        // The cast throws InvalidCastException for any TG_WorldObjectUI that is not a TG_UnitUI.
        this.UnitUI = (TG_UnitUI)unitUI;
        this.UnitUI.gameObject.SetActive(true);
        this.UnitUI.UpdateHealthBar(this.GetCurrentHealth(), this.GetMaxHealth());
        this.UnitUI.SetHealtBarImageBasedOnAllegiance(this.Allegiance);
        // A dead unit gets its UI hidden right away.
        if (m_IsDead)
            this.UnitUI.Hide();
        else
            this.UnitUI.Show();
    }

    public string GetObjectName()
    {
        return this.gameObject.name;
    }

    public bool HaveWorldUI()
    {
        return this.UnitUI != null;
    }

    #endregion TG_IHaveWorldObjectUI

    #region TG_IAttacker Implementation

    public List<TG_AttackEffectMod> OnHitAttackEffectMods
    {
        get { return m_OnHitAttackEffectMods; }
        set { m_OnHitAttackEffectMods = value; }
    }

    public List<TG_AttackEffectMod> OnTargetKilledAttackEffectMods
    {
        get { return m_OnTargetKilledAttackEffectMods; }
        set { m_OnTargetKilledAttackEffectMods = value; }
    }

    TG_SO_UnitAttack NormalAttack
    {
        get { return m_UnitData ? m_UnitData.NormalAttackBehavior : null; }
    }

    /// <param name="isCritical"> will return true if the damge is critical. </param>
    public int GetDamage(out bool isCritical)
    {
        isCritical = false;
        if (NormalAttack)
        {
            // Example: a 0.25 crit rate gives 25, and Random.Range(0, 100) yields 0 to 99, so
            // rolls 0 to 24 crit, a 25% chance. A rolled 10 with a 1.5 multiplier becomes 15
            // before the DAMAGE modifiers.
            int damage = Mathf.RoundToInt(NormalAttack.Damage.GetRandomValue());
            int critRatePercentage = Mathf.RoundToInt(this.GetCriticalRate() * 100);
            if (Random.Range(0, 100) < critRatePercentage)
            {
                isCritical = true;
                damage = Mathf.RoundToInt(damage * this.GetCritDamageMultiplier());
            }
            damage = Mathf.RoundToInt(this.GetModifiedStats(damage, TG_StatsType.DAMAGE));
            return damage;
        }
        return 0;
    }

    /// <summary>
    /// Modified damage of an average, non critical hit.
    /// </summary>
    public int GetDamage()
    {
        if (NormalAttack)
        {
            // Uses the middle of the damage range instead of a random roll.
            return Mathf.RoundToInt(this.GetModifiedStats(NormalAttack.Damage.GetMidValue(), TG_StatsType.DAMAGE));
        }
        return 0;
    }

    public float GetCriticalRate()
    {
        if (NormalAttack)
        {
            return this.GetModifiedStats(NormalAttack.CriticalRate, TG_StatsType.CRITICAL_RATE);
        }
        return 0f;
    }

    public float GetCritDamageMultiplier()
    {
        if (NormalAttack)
        {
            return this.GetModifiedStats(NormalAttack.CritDamageMultiplier, TG_StatsType.CRITICAL_MULTIPLIER);
        }
        return 0f;
    }

    public float GetCastTime()
    {
        if (NormalAttack)
        {
            float attackDurationMod = NormalAttack.GetAttackDurationMod(GetAttackSpeed());
            // A positive duration mod divides the time: a 1 s cast with mod 2 gives 0.5 s. A zero
            // or negative mod leaves the time unchanged.
            return attackDurationMod > 0f ? NormalAttack.CastTime / attackDurationMod : NormalAttack.CastTime;
        }
        return 0f;
    }

    public int GetHitsPerAttack()
    {
        if (NormalAttack)
        {
            return Mathf.RoundToInt(this.GetModifiedStats(NormalAttack.HitsPerAttack, TG_StatsType.HITS_PER_ATTACK));
        }
        return 0;
    }

    public float GetHitDelay()
    {
        if (NormalAttack)
        {
            return NormalAttack.HitDelay;
        }
        return 0f;
    }

    public float GetAttackCooldown()
    {
        if (NormalAttack)
        {
            float attackDurationMod = NormalAttack.GetAttackDurationMod(GetAttackSpeed());
            return attackDurationMod > 0f ? NormalAttack.AttackCooldown / attackDurationMod : NormalAttack.AttackCooldown;
        }
        return 0f;
    }

    public float GetAttackAnimTime()
    {
        if (NormalAttack)
        {
            float attackDurationMod = NormalAttack.GetAttackDurationMod(GetAttackSpeed());
            return attackDurationMod > 0f ? NormalAttack.AttackAnimTime / attackDurationMod : NormalAttack.AttackAnimTime;
        }
        return 0f;
    }

    public float GetAttackSpeed()
    {
        if (NormalAttack)
        {
            return this.GetModifiedStats(NormalAttack.AttackSpeed, TG_StatsType.ATTACK_SPEED);
        }
        return 0f;
    }

    public int GetAttackCountBeforeRest()
    {
        if (NormalAttack)
        {
            return Mathf.RoundToInt(this.GetModifiedStats(NormalAttack.AttackCountBeforeRest, TG_StatsType.ATTACK_COUNT_BEFORE_REST));
        }
        // The attack counter starts at 0 and only grows, so it never equals this value and a unit
        // without a normal attack never rests.
        return int.MinValue;
    }

    public float GetRestTime()
    {
        if (NormalAttack)
        {
            return this.GetModifiedStats(NormalAttack.RestTime, TG_StatsType.REST_TIME);
        }
        return 0f;
    }

    public float GetAttackRange()
    {
        if (NormalAttack)
        {
            return this.GetModifiedStats(NormalAttack.AttackRange, TG_StatsType.ATTACK_RANGE);
        }
        return 0f;
    }

    public TG_SO_Attack GetAttackBehavior()
    {
        return NormalAttack;
    }

    public TG_SO_AttackAnim GetAttackAnim()
    {
        return m_UnitData ? m_UnitData.AttackAnim : null;
    }

    public List<TG_SO_AttackEffect> GetOnHitAttackEffects()
    {
        var effectList = new List<TG_SO_AttackEffect>();
        if (this.GetAttackBehavior() && this.GetAttackBehavior().OnHitEffects != null)
        {
            effectList.AddRange(this.GetAttackBehavior().OnHitEffects);
        }
        if (this.OnHitAttackEffectMods != null)
        {
            // Walks backwards so spent mods can be removed while iterating. Base effects come
            // first, then mods from last to first. UseAttackEffect is invoked on every mod, and a
            // mod that yields nothing is removed.
            for (int i = this.OnHitAttackEffectMods.Count - 1; i >= 0; i--)
            {
                TG_SO_AttackEffect attackEffect = this.OnHitAttackEffectMods[i].UseAttackEffect();
                if (attackEffect)
                {
                    effectList.Add(attackEffect);
                }
                else
                {
                    this.OnHitAttackEffectMods.RemoveAt(i);
                }
            }
        }
        return effectList;
    }

    public List<TG_SO_AttackEffect> GetOnTargetKilledAttackEffects()
    {
        var effectList = new List<TG_SO_AttackEffect>();
        if (this.GetAttackBehavior() && this.GetAttackBehavior().OnTargetKilledEffects != null)
        {
            effectList.AddRange(this.GetAttackBehavior().OnTargetKilledEffects);
        }
        if (this.OnTargetKilledAttackEffectMods != null)
        {
            // Same use-and-remove pass as for the on-hit effects.
            for (int i = this.OnTargetKilledAttackEffectMods.Count - 1; i >= 0; i--)
            {
                TG_SO_AttackEffect attackEffect = this.OnTargetKilledAttackEffectMods[i].UseAttackEffect();
                if (attackEffect)
                {
                    effectList.Add(attackEffect);
                }
                else
                {
                    this.OnTargetKilledAttackEffectMods.RemoveAt(i);
                }
            }
        }
        return effectList;
    }

    public List<TG_SO_AttackEffectRange> GetAttackEffectRanges()
    {
        // A new list, so callers can change it without touching the attack asset.
        var effectRanges = new List<TG_SO_AttackEffectRange>();
        if (this.GetAttackBehavior() && this.GetAttackBehavior().AttackEffectRanges != null)
        {
            effectRanges.AddRange(this.GetAttackBehavior().AttackEffectRanges);
        }
        return effectRanges;
    }

    /// <summary>
    /// Attack the specified target: rest after the set number of attacks, wait for the cooldown and the cast time, then play the attack sequence.
    /// </summary>
    public void Attack(float elapsedTime, TG_StateController attacker, TG_IDamageable target, TG_SO_Attack attackBehavior)
    {
        if (m_IsDead || attackBehavior == null || target == null)
        {
            return;
        }

        // After the set number of completed attacks, the counter resets and a rest starts. Example
        // with 3: the third OnAttackCompleted brings the counter to 3, so the next call resets it
        // to 0 and starts the rest.
        if (m_AttackCountBeforeRestCounter == this.GetAttackCountBeforeRest())
        {
            m_AttackCountBeforeRestCounter = 0;
            m_RestTimeCounter = this.GetRestTime();
        }

        // Each call handles the rest first. Then it waits for Update to finish the cooldown, and
        // only after that does the cast count down; at zero the sequence starts. Example: a 1 s
        // cooldown and a 0.5 s cast start the next sequence about 1.5 s after the last one ends.
        if (m_RestTimeCounter <= 0)
        {
            if (m_AttackCooldownCounter <= 0)
            {
                if (m_CastTimeCounter <= 0)
                {
                    // Only one sequence runs at a time; OnAttackCompleted clears the flag.
                    if (!m_IsAttackSequenceCalled)
                    {
                        m_IsAttackSequenceCalled = true;
                        m_TimePassedAfterAttacking = 0f;
                        m_CurrentAttackSequence = attackBehavior.PlayAttackSequence(this, target);
                    }
                }
                else
                {
                    m_CastTimeCounter -= elapsedTime;
                }
            }
        }
        else
        {
            m_RestTimeCounter -= elapsedTime;
        }
    }

    /// <summary>
    /// This callback is called when the attack sequence has been completed.
    /// </summary>
    public void OnAttackCompleted(TG_IDamageable target)
    {
        // Counters are reloaded from the current stats, so attack-speed changes apply from the
        // next attack.
        m_AttackCountBeforeRestCounter++;
        m_AttackCooldownCounter = this.GetAttackCooldown();
        m_CastTimeCounter = GetCastTime();
        m_IsAttackSequenceCalled = false;
        m_CurrentAttackSequence = null;
        m_TimePassedAfterAttacking = 0f;
    }

    #endregion TG_IAttacker Implementation
}
