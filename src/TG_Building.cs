using System.Collections.Generic;
using DG.Tweening;
using Pathfinding;
using Sirenix.OdinInspector;
using UnityEngine;

public class TG_Building : TG_StateController, TG_IDamageable, TG_ITargetable, TG_IHaveWorldObjectUI, TG_IAttacker
{
    /// <summary>
    /// Per-instance additive stat modifiers; GetModifiedStats combines them with the active global
    /// set each time a stat getter runs.
    /// </summary>
    List<TG_Stat> m_IncreaseStatsMods = new List<TG_Stat>();
    /// <summary>
    /// Per-instance multiplicative modifiers, combined in the same way as the additive list.
    /// </summary>
    List<TG_Stat> m_MultiplyStatsMods = new List<TG_Stat>();

    [Header("Components")]
    [SerializeField] GameObject m_RendererHolder = null;

    Transform m_MyTransform = null;

    [Header("Data")]
    [SerializeField, ReadOnly] TG_SO_Building m_BuildingData = null;
    /// <summary>
    /// Only TakeDamage's non-capturable branch lowers this; capturable buildings record damage in
    /// m_CurrentAllegiancePoint instead.
    /// </summary>
    [SerializeField, ReadOnly] int m_CurrentHealth = 0;
    /// <summary>
    /// Capture counter: Init starts it at max health, only player-side damage on capturable
    /// buildings drains it, and the building switches to the player when it reaches zero.
    /// </summary>
    [SerializeField, ReadOnly] int m_CurrentAllegiancePoint = 0;

    /// <summary>
    /// Cast and rest counters fall by the elapsedTime passed into Attack, while the cooldown
    /// counter falls in Update by Time.deltaTime.
    /// </summary>
    float m_CastTimeCounter = 0f;
    float m_AttackCooldownCounter = 0f;
    /// <summary>
    /// Completed attack sequences since the last rest; Attack resets it once it equals
    /// GetAttackCountBeforeRest.
    /// </summary>
    int m_AttackCountBeforeRestCounter = 0;
    float m_RestTimeCounter = 0f;
    /// <summary>
    /// Seconds gathered toward the next mana payout; set back to zero on each payout.
    /// </summary>
    float m_ManaGenerationRateCounter = 0f;

    [Header("Stats Modifiers")]
    [SerializeField] TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod = null;
    [SerializeField] TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod = null;
    /// <summary>
    /// Global modifier set for the current allegiance: the player set, the enemy set, or null for
    /// neutral. ChangeBuildingAllegiance reassigns it.
    /// </summary>
    [SerializeField, ReadOnly] TG_SO_GlobalStatsMod m_ActiveGlobalStatsMod = null;

    [Header("Indentifier")]
    [SerializeField, ReadOnly] TG_BuildingType m_BuildingType = TG_BuildingType.NONE;
    [SerializeField, ReadOnly] TG_Allegiance m_CurrentAllegiance = TG_Allegiance.NONE;

    [Header("Runtime Sets")]
    [SerializeField] TG_SO_BuildingRuntimeSets m_PlayerRuntimeSets = null;
    [SerializeField] TG_SO_BuildingRuntimeSets m_EnemyRuntimeSets = null;
    [SerializeField] TG_SO_BuildingRuntimeSets m_NeutralRuntimeSets = null;
    [SerializeField] TG_SO_SignpostRuntimeSets m_SignpostRuntimeSets = null;

    [Header("Resources")]
    [SerializeField] TG_SO_BattleResources m_BattleResourcesPlayer = null;

    [Header("Target Unit & Building")]
    TG_Building m_TempTargetedBuilding = null;
    TG_Unit m_TempTargetedUnit = null;
    /// <summary>
    /// Set through ChangeCurrentTarget, which keeps the previous value in m_LastTarget;
    /// ChangeBuildingAllegiance clears it when it restarts the behavior state.
    /// </summary>
    TG_ITargetable m_CurrentTarget;
    TG_ITargetable m_LastTarget;

    [Header("UI")]
    TG_BuildingUI m_BuildingUI = null;

    [Header("Flag")]
    bool m_CanGenerateMana = false;
    /// <summary>
    /// True from the moment Attack starts a sequence until OnAttackCompleted, so the sequence is
    /// not restarted on every tick while it plays.
    /// </summary>
    bool m_IsAttackSequenceCalled = false;
    /// <summary>
    /// Copied from BuildingData in Init; until then IsDisabled treats the building as
    /// non-capturable.
    /// </summary>
    bool m_CanBeCaptured = false;
    /// <summary>
    /// Makes Init run its setup only once.
    /// </summary>
    bool m_IsInitiated = false;

    [Header("Colliders")]
    [SerializeField] BoxCollider m_BuildingCollider = null;
    [SerializeField] BoxCollider m_SpawnerTriggerCollider = null;

    [Header("Allegiance Marker")]
    [SerializeField] MeshRenderer m_AllegianceFlag = null;
    [SerializeField] Color m_NeutralColor = Color.white;
    [SerializeField] Color m_PlayerColor = Color.blue;
    [SerializeField] Color m_EnemyColor = Color.red;

    [Header("Vfx")]
    [SerializeField] GameObject m_HauntedEffect = null;
    [SerializeField] GameObject m_DestroyEffect = null;

    /// <summary>
    /// Size limit for m_StateHistory; ChangeToState shows how many entries are actually kept.
    /// </summary>
    [SerializeField] int m_MaxHistory = 10;
    List<TG_SO_State> m_StateHistory = new List<TG_SO_State>();
    [Header("IAttacker Properties")]
    [SerializeField, ReadOnly] List<TG_AttackEffectMod> m_OnHitAttackEffectMods = new List<TG_AttackEffectMod>() { };
    [SerializeField, ReadOnly] List<TG_AttackEffectMod> m_OnTargetKilledAttackEffectMods = new List<TG_AttackEffectMod>() { };
    [Header("Attacker properties")]
    public GameObject projectileSource = null;

    [Header("Debug")]
    [SerializeField] TG_SO_BattleSceneDebugger m_BattleSceneDebugger = null;

    [Header("Others")]
    [SerializeField] TG_SO_GameParameters m_GameParameter = null;
    [SerializeField] TG_SO_Persistents m_Persistents = null;
    [SerializeField] TG_SO_RelicPersistents m_PlayerRelicPersistents = null;
    [SerializeField] TG_SO_RelicPersistents m_EnemyRelicPersistents = null;

    [SerializeField] TG_BuildingBarrier m_BuildingBarrier = null;

    public TG_SO_Building BuildingData
    {
        get { return m_BuildingData; }
        set
        {
            m_BuildingData = value;
        }
    }

    public int CurrentAllegiancePoint
    {
        get
        {
            return m_CurrentAllegiancePoint;
        }
        private set
        {
            m_CurrentAllegiancePoint = value;
        }
    }

	public TG_BuildingType BuildingType
	{
		get { return m_BuildingType; }
	}

    public TG_Allegiance CurrentAllegiance
    {
        get { return m_CurrentAllegiance; }
        set { m_CurrentAllegiance = value; }
    }

    public Transform MyTransform
    {
        get { return m_MyTransform; }
    }

    public BoxCollider BuildingCollider
    {
        get { return m_BuildingCollider; }
        set { m_BuildingCollider = value; }
    }

    public BoxCollider SpawnerTriggerCollider
    {
        get { return m_SpawnerTriggerCollider; }
        set { m_SpawnerTriggerCollider = value; }
    }

    public bool CanBeCaptured
    {
        get { return m_CanBeCaptured; }
    }

    public TG_Building TempTargetedBuilding { get { return m_TempTargetedBuilding; } set { m_TempTargetedBuilding = value; } }
    public TG_Unit TempTargetedUnit { get { return m_TempTargetedUnit; } set { m_TempTargetedUnit = value; } }

	public TG_BuildingUI BuildingUI
	{
		get { return m_BuildingUI; }
		set { m_BuildingUI = value; }
	}

    public TG_BuildingBarrier BuildingBarrier { get { return m_BuildingBarrier; } set { m_BuildingBarrier = value; } }

    #region Health & Mana
    /// <summary>
    /// Calculate the modified value of max health.
    /// </summary>
    public int GetMaxHealth()
    {
        // With no BuildingData the getter returns 0; most stat getters below use the same guard.
        if (m_BuildingData)
        {
            int valueToModified = m_BuildingData.BuildingStats.HealthPoint;
            // The player base ignores the asset's HealthPoint: its max comes from the debugger
            // override when that is enabled, otherwise from saved game data, and modifiers are
            // applied afterwards in every case.
            if (m_BuildingType == TG_BuildingType.PLAYER_BASE)
            {
                if (m_BattleSceneDebugger.m_PlayerBaseHealth_DebugMode)
                {
                    valueToModified = m_BattleSceneDebugger.m_PlayerBaseHealth_Value;
                }
                else
                {
                    valueToModified = TG_SaveDataContainer.Instance.gameData.MaxHealth;
                }
            }
            // Modifiers work on floats, so the result is rounded back to whole health points.
            valueToModified = Mathf.RoundToInt(GetModifiedStats(valueToModified, TG_StatsType.MAX_HEALTH));
            return valueToModified;
        }
        return 0;
    }

    /// <summary>
    /// Return the current health of this building.
    /// </summary>
    public int GetCurrentHealth()
    {
        return m_CurrentHealth;
    }

    /// <summary>
    /// Calculate modified value of damage reduction.
    /// </summary>
    public float GetArmor()
    {
        if (m_BuildingData)
        {
            float valueToModified = m_BuildingData.BuildingStats.Armor;
            valueToModified = GetModifiedStats(valueToModified, TG_StatsType.ARMOR);
            return valueToModified;
        }
        return 0f;
    }

    /// <summary>
    /// Calculate modified value of view distance.
    /// </summary>
    public float GetViewDistance()
    {
        if (m_BuildingData)
        {
            float valueToModified = m_BuildingData.BuildingStats.ViewDistance;
            valueToModified = GetModifiedStats(valueToModified, TG_StatsType.VIEW_DISTANCE);
            return valueToModified;
        }
        return 0f;
    }

    /// <summary>
    /// Calculate the modified value of mana generation rate.
    /// </summary>
    public float GetManaGenerationRate()
    {
        if (m_BuildingData)
        {
            float valueToModified = 0f;
            // The debugger override is checked before the building type, so in debug mode every
            // building type gets the debugger's rate, not only the base and villages.
            if (m_BattleSceneDebugger.m_ManaRegen_DebugMode)
            {
                valueToModified = m_BattleSceneDebugger.m_ManaGenerationRate;
            }
            else if (BuildingType == TG_BuildingType.PLAYER_BASE)
            {
                valueToModified = m_Persistents.m_ChoosenCommanderData.BaseManaGenerationRate;
            }
            else if (BuildingType == TG_BuildingType.VILLAGE)
            {
                valueToModified = m_Persistents.m_ChoosenCommanderData.VillageManaGenerationRate;
            }
            else
            {
                // Buildings other than the base and villages start from 0 here, but the clamp
                // below still raises the result to 0.01.
                valueToModified = 0f;
            }
            valueToModified = GetModifiedStats(valueToModified, TG_StatsType.MANA_GENERATION_RATE);
            // Keeps the payout interval between 0.01 and 10, so GenerateMana never compares
            // against zero or a negative threshold.
            valueToModified = Mathf.Clamp(valueToModified, 0.01f, 10f);
            return valueToModified;
        }
        return 0f;
    }

    /// <summary>
    /// Calculate the modified value of mana generation.
    /// </summary>
    public float GetManaPerGeneration()
    {
        if (m_BuildingData)
        {
            float valueToModified = 0f;
            if (m_BattleSceneDebugger.m_ManaRegen_DebugMode)
            {
                valueToModified = m_BattleSceneDebugger.m_ManaPerGeneration;
            }
            else if (BuildingType == TG_BuildingType.PLAYER_BASE)
            {
                valueToModified = m_Persistents.m_ChoosenCommanderData.BaseManaPerGeneration;
            }
            else if (BuildingType == TG_BuildingType.VILLAGE)
            {
                valueToModified = m_Persistents.m_ChoosenCommanderData.VillageManaPerGeneration;
            }
            else
            {
                valueToModified = 0f;
            }
            valueToModified = GetModifiedStats(valueToModified, TG_StatsType.MANA_PER_GENERATION);
            // Each payout is kept between 0 and 100 mana.
            valueToModified = Mathf.Clamp(valueToModified, 0f, 100f);
            return valueToModified;
        }
        return 0f;
    }

    /// <summary>
    /// Set the current helath of this building.
    /// </summary>
    public void SetCurrentHealth(int health)
    {
        // Assigns directly, with no cap against GetMaxHealth and no health bar refresh.
        m_CurrentHealth = health;
    }

    /// <summary>
    /// Save stats modifier with increase operator.
    /// </summary>
    public void SaveIncreaseStatMod(float value, TG_StatsType statsType)
    {
        TG_Stat.SaveStatMod(m_IncreaseStatsMods, value, statsType);
        if (statsType == TG_StatsType.MAX_HEALTH)
        {

            // A max-health modifier also heals: RestoreHealth receives the gap between the newly
            // modified max and the asset's base HealthPoint. Example: base 100, modified max now
            // 150, so 50 is restored and 80 health becomes 130. The gap is measured from the base
            // value, not from the previous max.
            int maxHealth = GetMaxHealth();
            int valueToSubstractTo = BuildingData.BuildingStats.HealthPoint;
            int difference = maxHealth - valueToSubstractTo;

            RestoreHealth(difference);
        }
    }

    /// <summary>
    /// Save stats modifier with multply operator.
    /// </summary>
    public void SaveMultiplyStatMod(float value, TG_StatsType statsType)
    {
        TG_Stat.SaveStatMod(m_MultiplyStatsMods, value, statsType);
        if (statsType == TG_StatsType.MAX_HEALTH)
        {
            // Same healing step as in SaveIncreaseStatMod.
            int maxHealth = GetMaxHealth();
            int valueToSubstractTo = BuildingData.BuildingStats.HealthPoint;
            int difference = maxHealth - valueToSubstractTo;

            RestoreHealth(difference);
        }
    }

    #endregion Health & Mana

    #region Stats Modification

    /// <summary>
    /// Return a modified stats base on attacker's stats modifiers.
    /// </summary>
    float GetModifiedStats(float statsValue, TG_StatsType statsType)
    {
        // Get a list of increase modifier from this attacker and its allegiance.
        var combinedIncreaseMods = new List<List<TG_Stat>>();
        // Per-instance modifiers always take part; the global set for this building type is added
        // only when an allegiance set is active, so neutral buildings use their own modifiers
        // alone.
        combinedIncreaseMods.Add(m_IncreaseStatsMods);

        if (m_ActiveGlobalStatsMod)
        {
            var globalIncreaseMods = m_ActiveGlobalStatsMod.GetBuildingIncreaseStatsMod(this.BuildingType);
            combinedIncreaseMods.Add(globalIncreaseMods);
        }

        // Get a list of multiply modifier from this attacker and its allegiance.
        var combinedMultiplyMods = new List<List<TG_Stat>>();
        combinedMultiplyMods.Add(m_MultiplyStatsMods);
        
		if (m_ActiveGlobalStatsMod)
		{
			var globalMultiplyMods = m_ActiveGlobalStatsMod.GetBuildingMultiplyStatsMod(this.BuildingType);
            combinedMultiplyMods.Add(globalMultiplyMods);
		}

        // The combining formula is in TG_Stat.GetModifiedStats; each getter passes its own base
        // value and stat type.
        return TG_Stat.GetModifiedStats(combinedIncreaseMods, combinedMultiplyMods, statsValue, statsType);
    }

    #endregion Stats Modification

    #region UI

    /// <summary>
    /// Dereferences BuildingData and BuildingUI, so both must be assigned before the call;
    /// m_IsInitiated keeps later calls from resetting health.
    /// </summary>
    public void Init()
    {
        if (!m_IsInitiated)
        {
            // ChangeToState only skips the m_RemainInState sentinel, so this starts the behavior
            // again even if ChangeBuildingAllegiance in Awake already did.
            if (this.BuildingData.BuildingBehavior != null)
                this.ChangeToState(this.BuildingData.BuildingBehavior);

            // From here on the type comes from the data asset instead of the serialized field that
            // Awake read.
            m_BuildingType = m_BuildingData.BuildingType;

            if (m_BuildingType == TG_BuildingType.PLAYER_BASE)
            {
                // The player base may start damaged: current health comes from the debugger or the
                // save, while the capture counter still starts at full max health.
                if (m_BattleSceneDebugger.m_PlayerBaseHealth_DebugMode)
                {
                    m_CurrentHealth = m_BattleSceneDebugger.m_PlayerBaseHealth_Value;
                }
                else
                {
                    m_CurrentHealth = TG_SaveDataContainer.Instance.gameData.Health;
                }
                this.CurrentAllegiancePoint = this.GetMaxHealth();
            }
            else
            {
                // Other buildings start at full health, and their capture counter equals max
                // health, so capturing takes as much player damage as destroying would.
                m_CurrentHealth = this.GetMaxHealth();
                this.CurrentAllegiancePoint = this.GetMaxHealth();
            }

            float curHealth = this.GetCurrentHealth();
            float maxHealth = this.GetMaxHealth();
            this.BuildingUI.UpdateHealthBar(curHealth, maxHealth);
            m_CanBeCaptured = this.BuildingData.CanBeCaptured;

            if (m_HauntedEffect)
            {
                // Turned off here even if ChangeBuildingAllegiance switched it on in Awake for a
                // player-owned building.
                m_HauntedEffect.SetActive(false);
            }
            m_IsInitiated = true;
        }
    }

    #endregion UI

    #region MonoBehaviour

    /// <summary>
    /// Chooses the starting allegiance and global modifier set from the serialized building type,
    /// then registers the building under that allegiance.
    /// </summary>
    void Awake()
    {
        this.m_MyTransform = this.transform;
        if (m_BuildingType == TG_BuildingType.PLAYER_BASE)
        {
            this.CurrentAllegiance = TG_Allegiance.PLAYER;
            m_ActiveGlobalStatsMod = m_PlayerGlobalStatsMod;
        }
        if (m_BuildingType == TG_BuildingType.ENEMY_BASE)
        {
            this.CurrentAllegiance = TG_Allegiance.ENEMY;
            m_ActiveGlobalStatsMod = m_EnemyGlobalStatsMod;
        }
        if (m_BuildingType == TG_BuildingType.VILLAGE)
        {
            // Villages start neutral in DEFAULT mode and enemy-owned in ENEMY_CANNOT_RECAPTURE
            // mode; any other mode keeps the serialized allegiance.
            if (m_GameParameter.VILLAGE_BEHAVIOR_TYPE == TG_BuidingBehaviorType.DEFAULT)
            {
                this.CurrentAllegiance = TG_Allegiance.NEUTRAL;
                m_ActiveGlobalStatsMod = null;
            }
            else if (m_GameParameter.VILLAGE_BEHAVIOR_TYPE == TG_BuidingBehaviorType.ENEMY_CANNOT_RECAPTURE)
            {
                this.CurrentAllegiance = TG_Allegiance.ENEMY;
                m_ActiveGlobalStatsMod = m_EnemyGlobalStatsMod;
            }
        }

        // Called with the allegiance just set, so the first switch removes the building from the
        // same set it is then added to. The call also colors the flag and starts the behavior
        // state, which needs BuildingData already assigned.
        this.ChangeBuildingAllegiance(this.CurrentAllegiance);
    }

    void OnDisable()
    {
        // Removes the building from all three sets whatever its current allegiance.
        m_PlayerRuntimeSets.Remove(this);
        m_EnemyRuntimeSets.Remove(this);
        m_NeutralRuntimeSets.Remove(this);
        this.BuildingUI = null;
    }

    protected override void Update()
    {
        base.Update();
        // Mana is generated only while the building is player-owned and enabled through
        // SetManaGeneratorStatus. Below, the attack cooldown counts down every frame whether or
        // not an attack runs, and it may end slightly below zero, which Attack treats as ready.
        if (this.CurrentAllegiance == TG_Allegiance.PLAYER && m_CanGenerateMana)
        {
            this.GenerateMana(Time.deltaTime);
        }

        ///Attack Update
        if (m_AttackCooldownCounter > 0f)
            m_AttackCooldownCounter -= Time.deltaTime;
    }

    void LateUpdate()
    {
        if (this.BuildingUI)
        {
            // LateUpdate runs after all Update calls, so the world UI follows the building's final
            // position for the frame.
            this.BuildingUI.UpdatePosition(m_MyTransform.position, 1f);
        }
    }
    #endregion MonoBehaviour

    #region State Management

    public override void ChangeToState(TG_SO_State newState)
    {
        //Set Current State to new state, but before doing so, set lastState to currentState.
        if (newState != m_RemainInState)
        {
            // Trimming happens before the add, so the list holds up to m_MaxHistory + 1 entries:
            // with a limit of 10, a list of 11 drops its oldest to 10 and then grows back to 11.
            if (m_StateHistory.Count > m_MaxHistory)
            {
                m_StateHistory.RemoveAt(0);
            }

            m_StateHistory.Add(newState);
            // The outgoing state is stored in m_LastState before StartState runs on the new one.
            m_LastState = m_CurrentState;
            m_CurrentState = newState;
            m_CurrentState.StartState(this);
        }
    }

    public void ChangeCurrentTarget(TG_ITargetable target)
    {
        // The previous target is kept in m_LastTarget before being replaced; passing null clears
        // the current target.
        this.m_LastTarget = this.m_CurrentTarget;
        this.m_CurrentTarget = target;
    }

    public TG_ITargetable GetCurrentTarget()
    {
        return this.m_CurrentTarget;
    }

    #endregion State Management

    #region Resource

    void GenerateMana(float elapsedTime)
    {
        // Any overshoot is dropped on payout: with a rate of 2 and a counter that reaches 2.03,
        // the extra 0.03 s is discarded when the counter resets.
        m_ManaGenerationRateCounter += elapsedTime;
        if (m_ManaGenerationRateCounter >= this.GetManaGenerationRate())
        {
            // Goes to the player's battle resources, since GenerateMana only runs for player-owned
            // buildings; the floating text below needs BuildingUI to be set.
            m_BattleResourcesPlayer.AddMana(this.GetManaPerGeneration());
            m_ManaGenerationRateCounter = 0f;
            this.BuildingUI.TextSpawner.SpawnText(GetManaPerGeneration().ToString());
        }
    }

    public void SetManaGeneratorStatus(bool value)
    {
        m_CanGenerateMana = value;
    }

    #endregion Resource

    #region Allegiance Functionality

    public Vector3 GetProjectileSpawnPosition()
    {
        // Projectiles start from projectileSource when it is assigned.
        if (projectileSource != null)
            return projectileSource.transform.position;
        else
            return this.GetPosition();
    }

    /// <summary>
    /// Change this building allegiance.
    /// </summary>
    void ChangeBuildingAllegiance(TG_Allegiance newAllegiance)
    {
        // This switch reads the old allegiance still stored in CurrentAllegiance, so it has to run
        // before CurrentAllegiance is overwritten below.
        switch (this.CurrentAllegiance)
        {
            case TG_Allegiance.PLAYER:
                m_PlayerRuntimeSets.Remove(this);
                break;
            case TG_Allegiance.ENEMY:
                m_EnemyRuntimeSets.Remove(this);
                break;
            case TG_Allegiance.NEUTRAL:
                m_NeutralRuntimeSets.Remove(this);
                break;
            default:
                break;
        }

        switch (newAllegiance)
        {
            case TG_Allegiance.PLAYER:
                if (this.m_AllegianceFlag != null)
                {
                    // Renderer.material gives this renderer its own material instance, so only
                    // this building's flag changes color.
                    this.m_AllegianceFlag.material.SetColor("_Color", m_PlayerColor);
                }

                if (m_HauntedEffect)
                {
                    m_HauntedEffect.SetActive(true);
                }

                m_PlayerRuntimeSets.Add(this);
                m_ActiveGlobalStatsMod = this.m_PlayerGlobalStatsMod;
                // Capturing a village also counts toward an achievement stat and notifies both the
                // player's and the enemy's relic persistents.
                if (this.BuildingType == TG_BuildingType.VILLAGE)
                {
                    TG_AchievementManager.Instance.IncrementStat(TG_Ach_StatEnum.HAUNT_VILLAGES);
                    m_PlayerRelicPersistents.RegisterCapturedVillages();
                    m_EnemyRelicPersistents.RegisterCapturedVillages();
                }
                break;
            case TG_Allegiance.ENEMY:
                if (this.m_AllegianceFlag != null)
                {
                    this.m_AllegianceFlag.material.SetColor("_Color", m_EnemyColor);
                }

                if (m_HauntedEffect)
                {
                    // Enemy ownership hides the haunted effect; neutral ownership below leaves it
                    // as it is.
                    m_HauntedEffect.SetActive(false);
                }

                m_EnemyRuntimeSets.Add(this);
                m_ActiveGlobalStatsMod = this.m_EnemyGlobalStatsMod;
                break;
            case TG_Allegiance.NEUTRAL:
                if (this.m_AllegianceFlag != null)
                {
                    this.m_AllegianceFlag.material.SetColor("_Color", m_NeutralColor);
                }

                m_NeutralRuntimeSets.Add(this);
                m_ActiveGlobalStatsMod = null;
                break;
            default:
                m_ActiveGlobalStatsMod = null;
                break;
        }

        // Checked before CurrentAllegiance is updated. Only an enemy-to-player change shows the
        // capture notice, and that needs BuildingUI to be set; a neutral-to-player capture shows
        // none.
        if (this.CurrentAllegiance == TG_Allegiance.ENEMY && newAllegiance == TG_Allegiance.PLAYER)
        {
            this.BuildingUI.SetCaptureNotifVisibility(true);
        }
        this.CurrentAllegiance = newAllegiance;

        if (this.BuildingData.BuildingBehavior != null)
        {
            // Restarting the behavior and clearing the target drops whatever the building was
            // aiming at under its old owner.
            this.ChangeToState(this.BuildingData.BuildingBehavior);
            this.ChangeCurrentTarget(null);
        }
    }
    #endregion Allegiance Functionality

    #region TG_IDamageable

    void DisableBuilding()
    {
		// Turn Off everything.
		if (this.BuildingUI)
		{
			this.BuildingUI.Hide();
		}

		// Only hides the UI and, when a destroy effect is assigned, plays the destroy sequence;
		// colliders and runtime sets are not touched here.
		if(m_DestroyEffect)
        {
            DestroyBuildingSeq().Play();
        }
    }

    public Sequence DestroyBuildingSeq()
    {
        // Timeline: after a 1.2 s delay the destroy effect is shown and the parent shakes for 1 s.
        // Then the renderer sinks for 6 s while the parent shakes for the same 6 s, because Join
        // runs alongside the previous Append. That makes about 8.2 s in total.
        Sequence seq = DOTween.Sequence();
        seq.SetDelay(1.2f);
        // The id lets DOTween calls that take an id target this sequence.
        seq.SetId("destoyBuildingSeq");

        seq.AppendCallback(() =>
        {
            m_DestroyEffect.SetActive(true);
        });

        seq.Append(m_RendererHolder.transform.parent.DOShakePosition(1f, 0.2f, 2, 40f));
        // SetRelative makes -8 an offset from the current local Y instead of an absolute target.
        seq.Append(m_RendererHolder.transform.DOLocalMoveY(-8f, 6f).SetRelative());
        seq.Join(m_RendererHolder.transform.parent.DOShakePosition(6f, 0.2f, 2, 40f));

        seq.OnComplete(() =>
        {
            // On completion the destroy particles stop emitting and the haunted effect's particles
            // slow to half speed; both objects need a ParticleSystem component.
            m_DestroyEffect.GetComponent<ParticleSystem>().Stop();

            var mainDestroy = m_HauntedEffect.GetComponent<ParticleSystem>().main;
            mainDestroy.simulationSpeed = 0.5f;
        });

        return seq;
    }

    #region TG_ITargetable

    public Transform GetTransform()
    {
        return this.transform;
    }

    public Vector3 GetPosition()
    {
        return this.m_MyTransform.position;
    }

    public bool IsDisabled(TG_Allegiance attackerAllegiance)
    {
        // A capturable building counts as disabled only for attackers of its current allegiance,
        // so other sides still treat it as a target; a non-capturable one is disabled at zero
        // health.
        if (m_CanBeCaptured)
            return attackerAllegiance == this.CurrentAllegiance;
        else
            return (this.GetCurrentHealth() <= 0);
    }

    public bool IsDisabled()
    {
        // Ignores capture and only checks health.
        return (this.GetCurrentHealth() <= 0);
    }

    #endregion TG_ITargetable

	/// <summary>
	/// Do damage to this TG_IDamageable object.
	/// </summary>
	/// <param name="damage"> Damage value that Attacker have done to this object. </param>
	/// <param name="attackerAllegiance"> Attacker's allegiance. </param>
	/// <param name="isCritical"> get the state of critical hit from attacker. </param>
	/// <param name="ignoreArmor"> set if this damage will use this object's armor. </param>
	public void TakeDamage(int damage, TG_Allegiance attackerAllegiance, bool isCritical, bool ignoreArmor)
    {
        // Reads CanBeCaptured from the data asset directly, not from the cached m_CanBeCaptured.
        if (!this.BuildingData.CanBeCaptured)
        {
            int value = damage;
            if (!ignoreArmor)
            {
                // Armor is a flat reduction floored at zero and then rounded: 30 damage against
                // 12.4 armor gives 17.6, which rounds to 18.
                value = Mathf.RoundToInt(Mathf.Max(damage - this.GetArmor(), 0));
            }

            m_CurrentHealth -= value;
            // Health never goes below zero.
            m_CurrentHealth = Mathf.Max(m_CurrentHealth, 0);

            if (this.GetCurrentHealth() <= 0)
            {
                // At zero health the bar is not updated; DisableBuilding hides the UI instead.
                this.DisableBuilding();
            }
            else
            {
                float curValue = this.GetCurrentHealth();
                float maxHealth = this.GetMaxHealth();
                this.BuildingUI.UpdateHealthBar(curValue, maxHealth);
                // The haunted effect appears once health is at or below 10% of max: 20 of 200
                // gives 0.1 and triggers it.
                if ((curValue / maxHealth) <= 0.1f)
                {
                    if (m_HauntedEffect && !m_HauntedEffect.activeInHierarchy)
                    {
                        m_HauntedEffect.SetActive(true);
                    }
                }
            }
        }
        else
        {
            // Only player attacks drain the capture counter; damage from any other side only
            // refreshes the bar.
            if (attackerAllegiance == TG_Allegiance.PLAYER)
            {
                int value = damage;
                if (!ignoreArmor)
                {
                    value = Mathf.RoundToInt(Mathf.Max(damage - this.GetArmor(), 0));
                }

                m_CurrentAllegiancePoint -= value;
                if (m_CurrentAllegiancePoint <= 0)
                {
                    this.ChangeBuildingAllegiance(TG_Allegiance.PLAYER);
                    // Set to zero after the switch so the bar does not show a negative value.
                    m_CurrentAllegiancePoint = 0;
                }
            }
            // For capturable buildings the bar shows capture points against max health instead of
            // health.
            this.BuildingUI.UpdateHealthBar(m_CurrentAllegiancePoint, this.GetMaxHealth());
        }
    }

    /// <summary>
    /// Restore health by the specified amount, and cap it by the max health.
    /// </summary>
    /// <param name="healthRestored"> Heal amount. </param>
    public void RestoreHealth(int healthRestored)
    {
        Debug.Log("RestoreHealth : " + healthRestored);
        // Capped at max but not floored, so a negative amount lowers health; 90 + 30 with a max of
        // 100 gives 100.
        m_CurrentHealth = Mathf.Min(m_CurrentHealth + healthRestored, this.GetMaxHealth());
        this.BuildingUI.UpdateHealthBar(this.GetCurrentHealth(), this.GetMaxHealth());
    }

    #endregion TG_IDamageable

    #region TG_IHaveWorldObjectUI

    /// <summary>
    /// Set the building UI reference to this component.
    /// </summary>
    public void SetWorldUI(TG_WorldObjectUI buildingUI)
    {
        // This is a direct cast, so a world UI of any other type throws InvalidCastException.
        this.BuildingUI = (TG_BuildingUI)buildingUI;
        int maxHealth = this.GetMaxHealth();
        int curHealth = this.GetCurrentHealth();

        this.BuildingUI.UpdateHealthBar(curHealth, maxHealth);
        // Tints the health bar for the current allegiance before the UI is shown.
        this.BuildingUI.SetHealtBarImageBasedOnAllegiance(this.CurrentAllegiance);
        this.BuildingUI.Show();
    }

    public string GetObjectName()
    {
        return this.gameObject.name;
    }

    public bool HaveWorldUI()
    {
        return this.BuildingUI != null;
    }

    #endregion TG_IHaveWorldObjectUI

    #region TG_IAttacker Implementation

    #region Implemented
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

    /// <param name="isCritical"> will return true if the damge is critical. </param>
    public int GetDamage(out bool isCritical)
    {
        isCritical = false;
        if (m_BuildingData)
        {
            // Base damage is a random value from the attack data, rounded before the crit roll.
            int damage = Mathf.RoundToInt(m_BuildingData.AttackBehavior.Damage.GetRandomValue());
            // The crit rate is a fraction turned into a whole percent: 0.25 becomes 25, and
            // Random.Range(0, 100) yields integers 0 to 99, so 25 of 100 outcomes crit.
            int critRatePercentage = Mathf.RoundToInt(this.GetCriticalRate() * 100);
            if (Random.Range(0, 100) < critRatePercentage)
            {
                isCritical = true;
                // The crit multiplier applies before the DAMAGE modifiers, with rounding at each
                // step: 20 × 1.5 = 30, and the modifiers then act on 30.
                damage = Mathf.RoundToInt(damage * this.GetCritDamageMultiplier());
            }
            damage = Mathf.RoundToInt(this.GetModifiedStats(damage, TG_StatsType.DAMAGE));
            return damage;
        }
        return 0;
    }
    /// <summary>
    /// Calculate modified value for percentage of critical rate.
    /// </summary>
    /// <returns> percentage of critical rate. </returns>
    public float GetCriticalRate()
    {
        if (m_BuildingData)
        {
            float valueToModified = m_BuildingData.AttackBehavior.CriticalRate;
            valueToModified = this.GetModifiedStats(valueToModified, TG_StatsType.CRITICAL_RATE);
            return valueToModified;
        }
        return 0f;
    }

    /// <summary>
    /// Calculate modified value of critical damage multiplier.
    /// </summary>
    public float GetCritDamageMultiplier()
    {
        if (m_BuildingData)
        {
            float valueToModified = m_BuildingData.AttackBehavior.CritDamageMultiplier;
            valueToModified = this.GetModifiedStats(valueToModified, TG_StatsType.CRITICAL_MULTIPLIER);
            return valueToModified;
        }
        return 0f;
    }

    /// <summary>
    /// Calculate modified value of cast time.
    /// </summary>
    public float GetCastTime()
    {
        if (m_BuildingData)
        {
            float baseValue = m_BuildingData.AttackBehavior.CastTime;
            // Cast time, cooldown and animation time share one rule: the base value divided by the
            // duration modifier the attack data derives from attack speed; a modifier of 2 turns a
            // 1.0 s cast into 0.5 s.
            float attackDurationMod = m_BuildingData.AttackBehavior.GetAttackDurationMod(GetAttackSpeed());
            return baseValue / attackDurationMod;
        }
        return 0f;
    }
    /// <summary>
    /// Calculate modified value of hit per attack.
    /// </summary>
    public int GetHitsPerAttack()
    {
        if (m_BuildingData)
        {
            int valueToModified = m_BuildingData.AttackBehavior.HitsPerAttack;
            valueToModified = Mathf.RoundToInt(this.GetModifiedStats(valueToModified, TG_StatsType.HITS_PER_ATTACK));
            return valueToModified;
        }
        return 0;
    }

    /// <summary>
    /// Return the value of hit delay.
    /// </summary>
    public float GetHitDelay()
    {
        if (m_BuildingData)
        {
            // Hit delay is returned as is, with no modifiers and no attack-speed scaling.
            return m_BuildingData.AttackBehavior.HitDelay;
        }
        return 0f;
    }

    /// <summary>
    /// Calculate modified value of attack cooldown.
    /// </summary>
    public float GetAttackCooldown()
    {
        if (m_BuildingData)
        {
            float baseValue = m_BuildingData.AttackBehavior.AttackCooldown;
            float attackDurationMod = m_BuildingData.AttackBehavior.GetAttackDurationMod(GetAttackSpeed());
            return baseValue / attackDurationMod;
        }
        return 0f;
    }

    /// <summary>
    /// Calculate modified value of attack animation time.
    /// </summary>
    public float GetAttackAnimTime()
    {
        if (m_BuildingData)
        {
            float baseValue = m_BuildingData.AttackBehavior.AttackAnimTime;
            float attackDurationMod = m_BuildingData.AttackBehavior.GetAttackDurationMod(GetAttackSpeed());
            return baseValue / attackDurationMod;
        }
        return 0f;
    }

    /// <summary>
    /// Calculate modified value of attack speed.
    /// </summary>
    public float GetAttackSpeed()
    {
        if (m_BuildingData)
        {
            float valueToModified = m_BuildingData.AttackBehavior.AttackSpeed;
            valueToModified = this.GetModifiedStats(valueToModified, TG_StatsType.ATTACK_SPEED);
            return valueToModified;
        }
        return 0f;
    }

    /// <summary>
    /// Return the calculated modified value of attack count before rest from this compoenent stats modifiers.
    /// </summary>
    public int GetAttackCountBeforeRest()
    {
        if (m_BuildingData)
        {
            int valueToModified = m_BuildingData.AttackBehavior.AttackCountBeforeRest;
            valueToModified = Mathf.RoundToInt(this.GetModifiedStats(valueToModified, TG_StatsType.ATTACK_COUNT_BEFORE_REST));
            return valueToModified;
        }
        // Returns int.MinValue instead of 0: Attack's counter starts at 0 and only rises, so it
        // never equals this value and no rest starts without data.
        return int.MinValue;
    }

    /// <summary>
    /// Return the calculated modified value of rest time from this compoenent stats modifiers.
    /// </summary>
    public float GetRestTime()
    {
        if (m_BuildingData)
        {
            float valueToModified = m_BuildingData.AttackBehavior.RestTime;
            valueToModified = this.GetModifiedStats(valueToModified, TG_StatsType.REST_TIME);
            return valueToModified;
        }
        return 0f;
    }

    /// <summary>
    /// Calculate modified value of attack range.
    /// </summary>
    public float GetAttackRange()
    {
        if (m_BuildingData)
        {
            float valueToModified = m_BuildingData.AttackBehavior.AttackRange;
            valueToModified = this.GetModifiedStats(valueToModified, TG_StatsType.ATTACK_RANGE);
            return valueToModified;
        }
        return 0f;
    }

    /// <summary>
    /// Get the current attack behavior.
    /// </summary>
    public TG_SO_Attack GetAttackBehavior()
    {
        // Unlike the stat getters, this has no BuildingData guard.
        return m_BuildingData.AttackBehavior;
    }

    /// <summary>
    /// Return all on hit attack effect and its collection of modifier.
    /// </summary>
    public List<TG_SO_AttackEffect> GetOnHitAttackEffects()
    {
        var effectList = new List<TG_SO_AttackEffect>();
        // Data effects come first. Modifier effects follow in reverse list order because the loop
        // runs backwards, which lets RemoveAt drop an entry without skipping the next one.
        effectList.AddRange(this.GetAttackBehavior().OnHitEffects);
        if (this.OnHitAttackEffectMods != null)
        {
            for (int i = this.OnHitAttackEffectMods.Count - 1; i >= 0; i--)
            {
                // UseAttackEffect is called on every query, so each call to this method goes
                // through every modifier; entries that return nothing are removed.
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

    /// <summary>
    /// Return all on target killed attack effect and its collection of modifier.
    /// </summary>
    public List<TG_SO_AttackEffect> GetOnTargetKilledAttackEffects()
    {
        var effectList = new List<TG_SO_AttackEffect>();
        // Same order and removal rule as GetOnHitAttackEffects.
        effectList.AddRange(this.GetAttackBehavior().OnTargetKilledEffects);
        if (this.OnTargetKilledAttackEffectMods != null)
        {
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

    /// <summary>
    /// Return all on hit ranges effect and its collection of modifier.
    /// </summary>
    public List<TG_SO_AttackEffectRange> GetAttackEffectRanges()
    {
        var effectRanges = new List<TG_SO_AttackEffectRange>();
        // A new list is returned, so callers can change it without altering the attack data's own
        // list.
        effectRanges.AddRange(this.GetAttackBehavior().AttackEffectRanges);
        return effectRanges;
    }

    /// <summary>
    /// Attack the specified target.
    /// </summary>
    /// <param name="target"> Target to attack that implemented TG_IDamageable. </param>
    /// <param name="attackBehavior"> To determine global damage behavior that we want to use. </param>
    public void Attack(float elapsedTime, TG_StateController attacker, TG_IDamageable target, TG_SO_Attack attackBehavior)
    {
        // When the completed-attack count reaches the limit, the counter resets and a rest begins;
        // with a rest time above 0, this same call then starts counting it down in the else branch
        // below. Example: with a limit of 3, the call after the third completion begins the rest.
        if (m_AttackCountBeforeRestCounter == this.GetAttackCountBeforeRest())
        {
            m_AttackCountBeforeRestCounter = 0;
            m_RestTimeCounter = this.GetRestTime();
        }

        if (m_RestTimeCounter <= 0)
        {
            // The cooldown is set by OnAttackCompleted and counted down in Update.
            if (m_AttackCooldownCounter <= 0)
            {
                //=========================================
                //  Attack Logic
                if (m_CastTimeCounter <= 0)
                {
                    // The cast time runs out first; the sequence then starts exactly once and
                    // stays marked as called until OnAttackCompleted clears the flag.
                    if (!m_IsAttackSequenceCalled)
                    {
                        m_IsAttackSequenceCalled = true;
                        // Play default Animation.
                        attackBehavior.PlayAttackSequence(this, target);
                    }
                }
                else
                {
                    m_CastTimeCounter -= elapsedTime;
                }
                //=========================================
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
        // Has to be called when the sequence ends, or m_IsAttackSequenceCalled stays true and
        // Attack never starts another sequence; it also rearms the cooldown and cast timers for
        // the next round.
        m_AttackCountBeforeRestCounter++;
        m_AttackCooldownCounter = this.GetAttackCooldown();
        m_CastTimeCounter = GetCastTime();
        m_IsAttackSequenceCalled = false;
    }
    #endregion TG_IAttacker Implementation

    public float GetHitboxHeight()
    {
        // Buildings report a hitbox height of 0.
        return 0f;
    }
    #endregion TG_IAttacker Implementation
}
