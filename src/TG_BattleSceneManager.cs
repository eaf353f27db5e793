/*
 * Runs one battle scene. It holds references to the camera, enemy, spell and map managers and to
 * the battle UI panels. Awake resets the runtime sets and loads the first enrage chunk. Start
 * wires the pause, settings, inventory and surrender controls and loads the objective list. As a
 * TG_StateController it switches between TG_SO_State assets through ChangeToState. The win/lose
 * checks, enrage countdown, battle timer and pause/resume helpers are not called from this class;
 * they act on shared state here: the pause flags, enrage counters, instant win/lose flags and the
 * objective list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rensarex.FFT.IsometricCamera;
using TMPro;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine.UI;

/// <summary>
/// Extends TG_StateController and overrides its Start, Update and ChangeToState; the overrides of
/// Start and Update call the base versions.
/// </summary>
public class TG_BattleSceneManager: TG_StateController
{
    #region MANAGER_REFERENCE

    [Header("Manager Reference")]
    [SerializeField] private TG_IsometricCamera m_IsometricCamera;
    public TG_IsometricCamera IsometricCamera
    {
        get { return m_IsometricCamera; }
    }

    [SerializeField] private TG_IsometricCameraController m_IsometricCameraController;
    public TG_IsometricCameraController IsometricCameraController
    {
        get { return m_IsometricCameraController; }
        // The setter is private and nothing in this class assigns it, so the value comes only from
        // the serialized field.
        private set { m_IsometricCameraController = value; }
    }

    [SerializeField] private TG_EnemiesManager m_EnemiesManager;
    public TG_EnemiesManager EnemiesManager
    {
        get { return m_EnemiesManager; }
    }

    [SerializeField] private TG_SpellManager m_SpellManager;
    public TG_SpellManager SpellManager
    {
        get { return m_SpellManager; }
    }

    [SerializeField] private TG_MapManager m_MapManager;
    public TG_MapManager MapManager
    {
        get { return m_MapManager; }
        set { m_MapManager = value; }
    }

    #endregion MANAGER_REFERENCE

    #region RUNTIME_SETS
    [Header("Runtime Sets")]
    [SerializeField] private TG_SO_RuntimeSetsDatabase m_RuntimeSetsDatabase;
    public TG_SO_RuntimeSetsDatabase RuntimeSetsDatabase
    {
        get { return m_RuntimeSetsDatabase; }
        set { m_RuntimeSetsDatabase = value; }
    }

    #endregion RUNTIME_SETS

    #region STATE_VARIABLE
    [Header("State variable")]

    [SerializeField] private TG_SO_State m_InitialState;
    [SerializeField] private TG_SO_State m_BattlingState;
    [SerializeField] private TG_SO_State m_BattlePausedState;

    #endregion STATE_VARIABLE

    #region UI
    [Header("UI")]
    [SerializeField] private GameObject m_Canvas;

    [SerializeField] private TG_BattlingUI m_BattlingUI;
    public TG_BattlingUI BattlingUI
    {
        get { return m_BattlingUI; }
        private set { m_BattlingUI = value; }
    }

    [SerializeField] private TG_BattleLoadingUI m_BattleLoadingUI;
    public TG_BattleLoadingUI BattleLoadingUI
    {
        get { return m_BattleLoadingUI; }
    }

    [SerializeField] private TG_BattleStartUI m_BattleStartUI;
    public TG_BattleStartUI BattleStartUI
    {
        get { return m_BattleStartUI; }
    }

    [SerializeField] private TG_BattleEndUI m_BattleEndUI;
    public TG_BattleEndUI BattleEndUI
    {
        get { return m_BattleEndUI; }
    }

    [SerializeField] private TG_BattlePauseUI m_BattlePauseUI;
    public TG_BattlePauseUI BattlePauseUI
    {
        get { return m_BattlePauseUI; }
    }

    [SerializeField] private TG_BattleObjectiveUI m_BattleObjectiveUI;
    public TG_BattleObjectiveUI BattleObjectiveUI
    {
        get { return m_BattleObjectiveUI; }
    }

    [SerializeField] private Button m_SettingButton;
    public Button SettingButton
    {
        get { return m_SettingButton; }
        set { m_SettingButton = value; }
    }
    [SerializeField] private Button m_InventoryButton;
    public Button InventoryButton
    {
        get { return m_InventoryButton; }
        set { m_InventoryButton = value; }
    }

    /// <summary>
    /// Starts false, so the first press of Z passes true to BattlingUI.SetVisibility, and each
    /// later press flips it.
    /// </summary>
    bool m_BattlingUIVisbility;

    #endregion UI

    #region FLAGS
    [Header("Flags")]

    private bool m_IsPaused = false;
    public bool IsPaused
    {
        get { return m_IsPaused; }
        private set { m_IsPaused = value; }
    }

    /// <summary>
    /// Holds the PauseState that was current before the most recent accepted TogglePause.
    /// TogglePause reads it to send a closing sub-menu back to the general pause menu.
    /// </summary>
    [SerializeField, ReadOnly] private TG_PauseStates m_LastPauseState = TG_PauseStates.NONE;
    public TG_PauseStates LastPauseState
    {
        get { return m_LastPauseState; }
        set { m_LastPauseState = value; }
    }
    [SerializeField, ReadOnly] private TG_PauseStates m_PauseState = TG_PauseStates.NONE;
    public TG_PauseStates PauseState
    {
        get { return m_PauseState; }
        set { m_PauseState = value; }
    }

    #endregion FLAGS

    #region WIN_CDN_VARIABLE

    /// <summary>
    /// Set by the cheat keys and by the surrender confirmation. IsWinConditionMeets and
    /// IsLoseConditionMeets read them, and Win and Lose clear both.
    /// </summary>
    private bool m_InstantWin = false;
    private bool m_InstantLose = false;

    #endregion WIN_CDN_VARIABLE

    #region ENRAGE_SYSTEM
    [Header("Enrage System")]
    [SerializeField] private TG_SO_EnragePattern m_EnragePattern;

    /// <summary>
    /// The time-to-enrage counter runs down first, then the enraging-time counter runs down.
    /// m_CurrentEnragePatternIndex chooses which EnrageChunks entry supplies both values and the
    /// effects.
    /// </summary>
    private float m_TimeToEnrageCounter;
    private float m_EnragingTimeCounter;
    private bool m_EnrageEffectInvoked;
    private int m_CurrentEnragePatternIndex;

    [SerializeField] private TG_TimerUI m_TimerUI;

    #endregion ENRAGE_SYSTEM

    #region TUTORIAL

    [Header("Tutorial System")]
    [SerializeField] TG_BattleTutorialUI m_BattleTutorialUI;
    public TG_BattleTutorialUI BattleTutorialUI
    {
        get { return m_BattleTutorialUI; }
        private set { m_BattleTutorialUI = value; }
    }

    #endregion TUTORIAL

    #region OBJECTIVES

    [Header("Objectives")]
    private List<TG_SO_BattleObjective> m_BattleObjectives = new List<TG_SO_BattleObjective>();

    #endregion OBJECTIVES

    #region OTHERS
    [Header("Others")]
    [SerializeField] private TG_SO_Persistents m_Persistents;
    [SerializeField] private TG_SO_BattleResources m_PlayerResources;
    [SerializeField] private TG_SO_GameParameters m_GameParameter;

    /// <summary>
    /// Non-null only when the objective list contains a TG_SO_BO_SurviveForPeriod.
    /// UpdateBattleTimer uses it to drive the survive countdown text.
    /// </summary>
    private TG_SO_BO_SurviveForPeriod m_BO_Survive;

    #endregion OTHERS

    #region CHEAT
    [Header("Debug")]
    [SerializeField] private TG_SO_BattleSceneDebugger m_BattleSceneDebuger;
    #endregion CHEAT

    #region METHOD---------------------------------------------------------------------

    void Awake()
    {
        m_RuntimeSetsDatabase.ResetAll();

        //START RECORDING BATTLE PLAYTIME
        if (MyTools_GenericSingleton<TG_TimerManager>.Instance)
            MyTools_GenericSingleton<TG_TimerManager>.Instance.StartBattlePlaytimeRecording();

        // Assigned directly rather than through ChangeToState, so StartState is not invoked on the
        // initial state here.
        m_CurrentState = m_InitialState;

        m_CurrentEnragePatternIndex = 0;
        // Seeds both counters from chunk 0. EnrageChunks must hold at least one element, or this
        // indexing throws.
        m_TimeToEnrageCounter = m_EnragePattern.EnrageChunks[m_CurrentEnragePatternIndex].m_TimeToEnrage;
        m_EnragingTimeCounter = m_EnragePattern.EnrageChunks[m_CurrentEnragePatternIndex].m_EnragingTime;
        m_EnrageEffectInvoked = false;
    }

    protected override void Start()
    {
        // Zeroed for each battle. UpdateBattleTimer adds to it, and Win reads it for the
        // time-based achievements and the seconds stat.
        MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime = 0.0f;

        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.SetBattleSceneManager(this);
        }

        // Each button gets the click sound first and its pause handler second. UnityEvent
        // listeners run in the order they were added.
        m_SettingButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_InventoryButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);

        m_SettingButton.onClick.AddListener(() =>
        {
            TogglePause(true, TG_PauseStates.SETTING);

            if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
            {
                MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.SETTINGS_IN_GAME);
            }
        });
        // Closing settings requests an unpause. If the settings view was opened from the general
        // pause menu, LastPauseState is PAUSED and TogglePause reopens that menu instead of
        // resuming.
        BattlePauseUI.SettingsUI.AssignOnSettingClose(() => {

            TogglePause(false, TG_PauseStates.NONE);
        });

        BattlePauseUI.SettingsUI.AssignOnSurrenderAction(() => {
            PrepareSurrender();
        });


        m_InventoryButton.onClick.AddListener(() =>
        {
            TogglePause(true, TG_PauseStates.INVENTORY);

            if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
            {
                MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.INVENTORY_IN_GAME);
            }
        });

        BattlePauseUI.PlayerInventoryUI.DelegateOnQuitAction(() =>
        {
            TogglePause(false, TG_PauseStates.NONE);
        });

        // Init runs after the quit delegate is assigned.
        BattlePauseUI.PlayerInventoryUI.Init();

        // Load the battle objectives
        if (m_BattleSceneDebuger.m_Objective_DebugMode)
        {
            // The field now refers to the debugger asset's list object itself, not to a copy. The
            // else branch does the same with the persistents list.
            m_BattleObjectives = m_BattleSceneDebuger.m_ObjectiveList;
        }
        else
        {
            m_BattleObjectives = m_Persistents.battlePersistents.battleObjectives;
        }

        // Find if the objective is the survive
        if (TG_SO_BattleObjective.IsContaintType(m_BattleObjectives, typeof(TG_SO_BO_SurviveForPeriod)))
        {
            // Show the survive text and remove the enrage text
            m_BO_Survive = (TG_SO_BO_SurviveForPeriod)TG_SO_BattleObjective.GetObjectiveByType(m_BattleObjectives, typeof(TG_SO_BO_SurviveForPeriod));
            // A survive objective shows the survive countdown and hides the enrage text. Without
            // one, the reverse applies.
            m_TimerUI.ShowSurviveText(true);
            m_TimerUI.ShowEnrageText(false);
        }
        else
        {
            // Show the enrage text and remove the survive text
            m_BO_Survive = null;
            m_TimerUI.ShowEnrageText(true);
            m_TimerUI.ShowSurviveText(false);
        }

        MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(0.0f);
        // base.Start runs last, after objectives, timer text and button wiring are set up.
        base.Start();
    }

    /// <summary>
    /// Opens the confirmation dialog and moves controller input into the CONFIRM_SURRENDER state.
    /// Only the confirm action changes battle state: it sets m_InstantLose, so the next
    /// IsLoseConditionMeets returns true, and it marks the save data as surrendered.
    /// </summary>
    public void PrepareSurrender()
    {

        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext", ""));
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(() => {
            // This goes through the same LastPauseState redirect as any other close request.
            TogglePause(false, TG_PauseStates.NONE);
            m_InstantLose = true;
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.isSurrendered = true;
        }, true, null);

        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.CONFIRM_SURRENDER);
        }
    }

    protected override void Update()
    {
        base.Update();

        // The shortcut keys work only when the debugger asset enables them. 1 forces a loss, 2
        // forces a win, and 0 kills every DOTween tween before loading the main menu.
        if (m_BattleSceneDebuger.m_ActivateShortcutCheat)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                m_InstantLose = true;
            }

            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                m_InstantWin = true;
            }

            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                DOTween.KillAll(false);
                MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.MAINMENU, true, true);
            }
        }


        // Escape flips between paused and unpaused. TogglePause still ignores the request during a
        // cinematic or outside the battling and paused states.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (IsPaused)
            {
                TogglePause(false, TG_PauseStates.NONE);
            }
            else
            {
                TogglePause(true, TG_PauseStates.PAUSED);
            }
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
            m_BattlingUIVisbility = !m_BattlingUIVisbility;
            BattlingUI.SetVisibility(m_BattlingUIVisbility, false);
        }
    }

    /// <summary>
    /// A request equal to m_RemainInState keeps the current state untouched. Otherwise the old
    /// state moves to m_LastState. StartState is called only when the new state is non-null, so a
    /// null request is stored without a callback.
    /// </summary>
    public override void ChangeToState(TG_SO_State newState)
    {
        //if currentstate to remain is equal to current state, then do nothing (stay on current state)
        if (newState != m_RemainInState)
        {
            m_LastState = m_CurrentState;
            m_CurrentState = newState;

            //Invoke start state
            if (m_CurrentState)
                m_CurrentState.StartState(this);
        }
    }

    /// <summary>
    /// Accepts the change only while no cinematic plays and the current state is the battling or
    /// paused state. Example: Escape gives PAUSED (last NONE); opening settings gives SETTING (last
    /// PAUSED); closing settings turns false into true/PAUSED (last SETTING); Escape then unpauses,
    /// because the last state is no longer PAUSED.
    /// </summary>
    public void TogglePause(bool value, TG_PauseStates pauseState = TG_PauseStates.NONE)
    {
        if (!m_IsometricCamera.IsCinematicCameraPlaying)
        {
            if (CurrentState == m_BattlingState || CurrentState == m_BattlePausedState)
            {
                if (!value && LastPauseState == TG_PauseStates.PAUSED)
                {
                    value = true;
                    pauseState = TG_PauseStates.PAUSED;
                }

                // This method redraws the panel only when switching views while already paused.
                // Going from unpaused to paused does not call Show here.
                if (value == true && IsPaused == true)
                {
                    BattlePauseUI.Hide();
                    BattlePauseUI.Show(pauseState);
                }

                IsPaused = value;

                // The old PauseState must be copied into LastPauseState before it is overwritten,
                // because the redirect above depends on it.
                LastPauseState = PauseState;
                PauseState = pauseState;
            }
        }
    }

    /// <summary>
    /// Freezes game time at once and starts a 0.3-second transition to the paused audio snapshot.
    /// </summary>
    public void PauseBattle()
    {
        Time.timeScale = 0.0f;

        MyTools_GenericSingleton<TG_AudioManager>.Instance.BattlePausedSnapshot.TransitionTo(0.3f);
    }

    /// <summary>
    /// Starts the audio transition first and stops time only after 0.3 seconds. WaitForSeconds
    /// counts scaled time, so the wait completes while timeScale is still running. Nothing in this
    /// class starts this coroutine.
    /// </summary>
    IEnumerator DoPauseBattle()
    {
        MyTools_GenericSingleton<TG_AudioManager>.Instance.BattlePausedSnapshot.TransitionTo(0.3f);

        yield return new WaitForSeconds(0.3f);
        Time.timeScale = 0.0f;
        Debug.Log("DO PAUSE BATTLE");
    }

    public void ResumeBattle()
    {
        // Restores timeScale to exactly 1, whatever its value was before the pause.
        Time.timeScale = 1.0f;

        MyTools_GenericSingleton<TG_AudioManager>.Instance.InBattleSnapshot.TransitionTo(0.3f);
    }

    /// <summary>
    /// Records a WIN in the persistents and saves the player base's remaining health. It then
    /// awards achievements for the chosen commander (elite or normal battle), for winning while
    /// enraged, for capturing no village, and for time brackets. Finally it ends any active enrage
    /// effects.
    /// </summary>
    public void Win()
    {
        m_Persistents.battlePersistents.haveDoneBattle = true;
        m_Persistents.battlePersistents.lastBattleResult = TG_BattlePersistents.BattleResult.WIN;

        // Save the player base health remaining
        TG_Building playerBase = RuntimeSetsDatabase.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0] as TG_Building;
        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Health = playerBase.GetCurrentHealth();

        m_InstantWin = false;
        m_InstantLose = false;

        if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance)
        {
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.remainingHealth = playerBase.GetCurrentHealth();
            // Counts VILLAGE buildings in the player set, meaning the villages the player owns at
            // the end of the battle.
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.villageConquered_Count = RuntimeSetsDatabase.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.VILLAGE).Count;
        }

        if (m_Persistents.m_ChoosenCommanderData)
        {
            if (m_Persistents.m_ChoosenCommanderData.commanderID == "commander_knight")
            {
                if (m_Persistents.eventPersistents.lastEventType == TG_EventPersistents.EVENTTYPE.ELITE_BATTLE)
                {
                    MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_ELLITE_NUMBER7);
                }
                else
                {
                    MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_NUMBER7);
                }
            }

            if (m_Persistents.m_ChoosenCommanderData.commanderID == "commander_doll")
            {
                if (m_Persistents.eventPersistents.lastEventType == TG_EventPersistents.EVENTTYPE.ELITE_BATTLE)
                {
                    MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_ELLITE_MIRABELLA);
                }
                else
                {
                    MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_MIRABELLA);
                }
            }

            if (m_Persistents.m_ChoosenCommanderData.commanderID == "commander_succubus")
            {
                if (m_Persistents.eventPersistents.lastEventType == TG_EventPersistents.EVENTTYPE.ELITE_BATTLE)
                {
                    MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_ELLITE_LAUVIRA);
                }
                else
                {
                    MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_LAUVIRA);
                }
            }
        }

        // m_EnrageEffectInvoked is true only while a chunk's effects are running, so this rewards
        // a win inside an enrage window.
        if (m_EnrageEffectInvoked)
        {
            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_AFTER_REINFORCEMENT);
        }

        if (RuntimeSetsDatabase.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.VILLAGE).Count <= 0)
        {

            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_NO_VILLAGE_CAPTURED);
        }

        //Win under 90 sec..
        if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime < 90)
        {
           
            // Brackets are exclusive. At 75 s only UNDER_90s is set, at 120 s only UNDER_180s, and
            // at 200 s neither.
            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_UNDER_90s);
        }
        else if(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime >= 90f && MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime < 180f)
        {

            // The stat takes the elapsed time truncated to an int, so 89.7 seconds records 89.
            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_UNDER_180s);
        }

        //number of seconds to win

        MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetStat(TG_Ach_StatEnum.BATTLE_FOR_SECONDS, (int)MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime, true);

        
        //win but not reached 100/100 mana


        if (!m_PlayerResources.MaxManaReached)
        {
            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.WIN_BATTLE_NO_100_MANA);
        }

        // Ends the active chunk's effects at the current index, so they don't stay applied after
        // the battle.
        if(m_EnrageEffectInvoked)
            EndCurrentEnrageEffects();
    }

    /// <summary>
    /// Records a LOSE, sets the saved health to zero and clears the instant flags. Commander lose
    /// achievements make no elite distinction. Active enrage effects are ended in the same way as
    /// in Win.
    /// </summary>
    public void Lose()
    {
        m_Persistents.battlePersistents.haveDoneBattle = true;
        m_Persistents.battlePersistents.lastBattleResult = TG_BattlePersistents.BattleResult.LOSE;

        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Health = 0;

        m_InstantWin = false;
        m_InstantLose = false;

        if (m_Persistents.m_ChoosenCommanderData)
        {
            if (m_Persistents.m_ChoosenCommanderData.commanderID == "commander_knight")
            {
                MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.LOSE_BATTLE_NUMBER7);
            }

            if (m_Persistents.m_ChoosenCommanderData.commanderID == "commander_doll")
            {
                MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.LOSE_BATTLE_MIRABELLA);
            }

            if (m_Persistents.m_ChoosenCommanderData.commanderID == "commander_succubus")
            {
                MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.LOSE_BATTLE_LAUVIRA);
            }
        }


        if (m_EnrageEffectInvoked)
            EndCurrentEnrageEffects();
    }

    /// <summary>
    /// The cheat or surrender flag wins outright. With objectives, every one must report completed,
    /// and the loop returns false at the first incomplete one. An empty list falls back to the
    /// enemy base being disabled.
    /// </summary>
    public bool IsWinConditionMeets()
    {
        //Condition for cheat purpose
        if (m_InstantWin)
            return true;

        if (m_BattleObjectives.Count > 0)
        {
            for (int b = 0, c = m_BattleObjectives.Count; b < c; ++b)
            {
                if (!m_BattleObjectives[b].IsObjectiveCompleted(this))
                {
                    return false;
                }
            }
            return true;
        }
        else
        {
            return IsEnemyBaseDestroyed();
        }
    }

    public bool IsLoseConditionMeets()
    {
        // The base check runs first, so the first PLAYER_BASE entry must exist even when
        // m_InstantLose is set.
        return IsPlayerBaseDestroyed() || m_InstantLose;
    }

    public bool IsPlayerBaseDestroyed()
    {
        // Uses only the first PLAYER_BASE entry, and the list must not be empty.
        // IsEnemyBaseDestroyed does the same for ENEMY_BASE.
        return (m_RuntimeSetsDatabase.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0] as TG_Building).IsDisabled();
    }

    public bool IsEnemyBaseDestroyed()
    {
        return (m_RuntimeSetsDatabase.enemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE)[0] as TG_Building).IsDisabled();
    }

    public bool IsEnemyVillagesCaptured()
    {
        // True when the enemy set holds no VILLAGE buildings, including the case where it never
        // had any.
        return m_RuntimeSetsDatabase.enemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.VILLAGE).Count == 0;
    }

    /// <summary>
    /// Plays only the first objective's completion animation, even when several objectives exist.
    /// Without objectives, the cinematic camera highlights the first enemy base's position.
    /// </summary>
    public void PlayVictoryAnim()
    {
        if (m_BattleObjectives.Count > 0)
        {
            m_BattleObjectives[0].PlayOjectiveCompletedAnim(this);
        }
        else
        {
            TG_Building enemyBuilding = m_RuntimeSetsDatabase.enemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE)[0] as TG_Building;
            IsometricCamera.PlayCinematicCamera_HighlightPositions(new Vector3[] { enemyBuilding.GetPosition() });
        }
    }

    /// <summary>
    /// Example: a chunk of 30 s then 10 s. The time-to-enrage counter drops each frame until it is
    /// zero or below, and the next frame clamps it to zero. Enraging then counts down; its first
    /// frame runs the effects and hides the timer. When enraging ends, the effects end, the next
    /// chunk loads and the timer shows again.
    /// </summary>
    public void CountdownEnrageTimer()
    {
        if (m_TimeToEnrageCounter > 0.0f)
        {
            // This can overshoot below zero for one frame. The timer text then receives that
            // slightly negative value before the next frame clamps it.
            m_TimeToEnrageCounter -= Time.deltaTime;
        }
        else 
        {
            m_TimeToEnrageCounter = 0.0f;

            // A chunk with EnragingTime 0 skips this branch, so its effects never execute.
            if (m_EnragingTimeCounter > 0.0f)
            {
                m_EnragingTimeCounter -= Time.deltaTime;

                if (!m_EnrageEffectInvoked)
                {
                    ExecuteCurrentEnrageEffects();
                    m_TimerUI.ShowTimerUI(false);
                }
                
            }
            else 
            {
                m_EnragingTimeCounter = 0;

                // Effects must end before the index advances, because EndCurrentEnrageEffects
                // looks up the chunk by m_CurrentEnragePatternIndex.
                if (m_EnrageEffectInvoked)
                    EndCurrentEnrageEffects();

                if (m_CurrentEnragePatternIndex < m_EnragePattern.EnrageChunks.Count - 1)
                {
                    ++m_CurrentEnragePatternIndex;
                    m_TimeToEnrageCounter = m_EnragePattern.EnrageChunks[m_CurrentEnragePatternIndex].m_TimeToEnrage;
                    m_EnragingTimeCounter = m_EnragePattern.EnrageChunks[m_CurrentEnragePatternIndex].m_EnragingTime;
                    m_TimerUI.ShowTimerUI(true);
                }
                else 
                {
                    // On a non-looping pattern, the last chunk leaves both counters at zero. Every
                    // later call lands here with nothing to do, and the timer stays hidden.
                    if (m_EnragePattern.IsLooping)
                    {
                        // Loops back to LoopStartIndex rather than to chunk 0, so chunks before
                        // that index run once only.
                        m_CurrentEnragePatternIndex = m_EnragePattern.LoopStartIndex;
                        m_TimeToEnrageCounter = m_EnragePattern.EnrageChunks[m_CurrentEnragePatternIndex].m_TimeToEnrage;
                        m_EnragingTimeCounter = m_EnragePattern.EnrageChunks[m_CurrentEnragePatternIndex].m_EnragingTime;
                        m_TimerUI.ShowTimerUI(true);
                    }
                }
            }
        }

        m_TimerUI.UpdateEnrageTimerText(m_TimeToEnrageCounter);
    }

    /// <summary>
    /// Runs every effect of the current chunk and then sets the flag. The flag stops
    /// CountdownEnrageTimer from executing the effects again on later frames.
    /// </summary>
    private void ExecuteCurrentEnrageEffects() 
    {
        for (int i = 0, cnt = m_EnragePattern.EnrageChunks[m_CurrentEnragePatternIndex].m_EnrageEffects.Count; i < cnt; ++i)
            m_EnragePattern.EnrageChunks[m_CurrentEnragePatternIndex].m_EnrageEffects[i].Execute();

        m_EnrageEffectInvoked = true;

        m_TimerUI.SetEnrageVfx(true);
    }

    /// <summary>
    /// Must run while m_CurrentEnragePatternIndex still points at the chunk whose effects were
    /// executed, or different effects would be ended.
    /// </summary>
    private void EndCurrentEnrageEffects()
    {
        for (int i = 0, cnt = m_EnragePattern.EnrageChunks[m_CurrentEnragePatternIndex].m_EnrageEffects.Count; i < cnt; ++i)
            m_EnragePattern.EnrageChunks[m_CurrentEnragePatternIndex].m_EnrageEffects[i].End();

        m_EnrageEffectInvoked = false;
        m_TimerUI.SetEnrageVfx(false);
    }

    /// <summary>
    /// Applies the same mana-generator status to every building in the enemy, player and neutral
    /// sets.
    /// </summary>
    public void SetBuildingManaGenerator(bool value)
    {
        for (int i = 0; i < m_RuntimeSetsDatabase.enemyBuildingRuntimeSets.Count; ++i)
        {
            m_RuntimeSetsDatabase.enemyBuildingRuntimeSets.GetObject(i).SetManaGeneratorStatus(value);
        }
        for (int i = 0; i < m_RuntimeSetsDatabase.playerBuildingRuntimeSets.Count; ++i)
        {
            m_RuntimeSetsDatabase.playerBuildingRuntimeSets.GetObject(i).SetManaGeneratorStatus(value);
        }
        for (int i = 0; i < m_RuntimeSetsDatabase.neutralBuildingRuntimeSets.Count; ++i)
        {
            m_RuntimeSetsDatabase.neutralBuildingRuntimeSets.GetObject(i).SetManaGeneratorStatus(value);
        }
    }

    /// <summary>
    /// Adds this frame's delta to the elapsed time. For a survive objective it shows the remaining
    /// period, clamped at zero: a 120 s period at 125 s elapsed shows 0.
    /// </summary>
    public void UpdateBattleTimer()
    {
        MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime += Time.deltaTime;

        if (m_BO_Survive != null)
        {
            float timer = m_BO_Survive.SurvivePeriod - MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime;
            if (timer >= 0)
            {
                m_TimerUI.UpdateSurviveTimerText(timer);
            }
            else
            {
                m_TimerUI.UpdateSurviveTimerText(0);
            }
            
        }
    }

    #endregion METHOD

}
