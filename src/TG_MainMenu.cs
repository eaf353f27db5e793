/*
 * Runs the main menu scene. Start resets the image and map-node databases, loads global save data
 * if the container has none, clears any held game data and sets up the menu buttons. It imports
 * workshop modules when Steam is up and resets the persistent scriptable objects. An empty save
 * slot leads to the module picker, then LoadMods, then commander selection, and NewGame writes a
 * new save and starts it. A filled slot leads to a version check and to its stored module IDs
 * being resolved and loaded, then LoadGameByGamedata and StartGame. Slot indices in the UI are
 * zero-based, while TG_SaveDataManager is always given index plus one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Steamworks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_MainMenu : MyTools_GenericSingleton<TG_MainMenu>
{
    [SerializeField]
    private string lastStableVersion;

    /// <summary>
    /// Shared width for the Odin LabelWidth attributes below, so every database and persistent
    /// field lines up in the inspector.
    /// </summary>
    public const int scriptableObjectsLabelWidth = 150;

    /// <summary>
    /// moduleDatabase resolves module IDs stored in saves, supplies the DLC and mod module lists
    /// for the picker, and holds the base game module that LoadMods always loads first.
    /// </summary>
    [BoxGroup("Database Scriptable Objects")]
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_ModulesDatabase moduleDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_CommanderDatabase commanderDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_SquadDatabase squadDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_SpellDatabase spellDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_UtilityCardDatabase utilityDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_RelicDatabase relicDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_ScenarioDatabase scenarioDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_ImageDatabase imageDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_MapNodeConfigurationDatabase mapNodeConfigurationDatabase;

    /// <summary>
    /// The six persistent objects in this group are cleared together by ResetPersistents; the
    /// player relic persistents and scenario container are refilled when a save is loaded.
    /// </summary>
    [Space(5f)]
    [BoxGroup("Persistents")]
    [VerticalGroup("Persistents/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_Persistents persistents;
    [BoxGroup("Persistents")]
    [VerticalGroup("Persistents/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_RelicPersistents m_PlayerRelicPersistents;
    [BoxGroup("Persistents")]
    [VerticalGroup("Persistents/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_RelicPersistents m_EnemyRelicPersistents;
    [BoxGroup("Persistents")]
    [VerticalGroup("Persistents/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;
    [BoxGroup("Persistents")]
    [VerticalGroup("Persistents/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod;
    [BoxGroup("Persistents")]
    [VerticalGroup("Persistents/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_ScenarioDataContainer m_ScenarioDataContainer;

    [Space(5f)]
    [Header("Misc SO")]
    [SerializeField] private TG_SO_GameParameters gameParameters;
    /// <summary>
    /// Passed as is into the SaveDataConfiguration that NewGame builds.
    /// </summary>
    [SerializeField] private TG_SO_InitiateGameDataManager initiateGameDataManager;
    /// <summary>
    /// Compares a save's version number in OnClickSaveSlot; a failed check routes through
    /// ShowVersionConfirmation.
    /// </summary>
    [SerializeField] private TG_SO_VersionControl versionControl;
    [SerializeField] private TG_SO_Settings so_settings;

    [Space(5f)]
    [Header("User Interface")]
    public TG_MainMenuUI mainMenuUI;
    public TG_CommanderSelectionUI commanderSelectionUI;
    public TG_ScenarioSelectionUI scenarioSelectionUI;
    public TG_PlayerInventoryUI playerInventoryUI;
    public TG_ModulePickerUI modPickerUI;

    [Space(5f)]
    [Header("JSON")]
    public TG_EventModManager eventModManager;

    [Space(5f)]
    public TG_AlmanacManager almanacManager;

    /// <summary>
    /// Module names picked for the current run, filled by LoadMods. NewGame copies both lists with
    /// the List constructor, which throws on null, so LoadMods must have run before a new game is
    /// created.
    /// </summary>
    private List<string> currentSelectedDLCModulesList;
    private List<string> currentSelectedModModulesList;

    /// <summary>
    /// Zero-based index of the empty slot the player picked, set in OnClickSaveSlot; NewGame adds
    /// one to get the save file index.
    /// </summary>
    private int chosenSaveSlotIndex = -1;

    #region Load
    /// <summary>
    /// Setup order matters here: global data must be present before the menu works with saves, and
    /// persistents are reset last so a later load starts from cleared state.
    /// </summary>
    private void Start()
    {
        // The flag is static, so it survives scene reloads and the image database is reset only on
        // the first Start in the process.
        if (!TG_SO_ImageDatabase.isInitialized)
        {
            imageDatabase.ResetStaticImageDatabase();
            TG_SO_ImageDatabase.isInitialized = true;
        }

        // The pool is reset before the preset configs are added, so each Start rebuilds it in that
        // order instead of adding presets on top of the previous contents.
        mapNodeConfigurationDatabase.ResetMapNodeConfigPool();
        mapNodeConfigurationDatabase.AddPresetMapNodeConfigsToConfigList();

        // Global data is loaded only once; if none exists on disk LoadGlobalGameData creates a
        // fresh record.
        if (!TG_SaveDataContainer.Instance.IsGlobalDataLoaded())
        {
            LoadGlobalGameData();
        }
        // Any game data the container still holds is dropped here, so a run is only built from
        // what a later slot click or NewGame assigns.
        TG_SaveDataContainer.Instance.UnloadGameData();

        so_settings.InitSettings();
        TG_AudioManager.Instance.PlayMainMenuBgm();

        // Add listener to the buttons in the main menu
        mainMenuUI.newGameButton.onClick.AddListener(delegate { ShowSaveSlots(); });
        // Settings() opens the panel right after the coroutine is queued; the coroutine waits
        // until the end of the frame, so for a joystick the graphic quality control is selected
        // only once the settings panel is active.
        mainMenuUI.settingButton.onClick.AddListener(delegate {
            if (TG_ControllerInputManager.Instance)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.SETTINGS_MAIN_MENU);
                StartCoroutine(DelayedFunction(() =>
                {
                    if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                    {
                        mainMenuUI.settingsUI.SelectGraphicQuality();
                    }
                }));
            }
            Settings();
        });
        // Each handler is added once per Start; these buttons persist only as long as this scene
        // object.
        mainMenuUI.exitButton.onClick.AddListener(ExitGame);
        mainMenuUI.eventEditorButton.onClick.AddListener(GoEventEditor);
        // The save slot panel's back action hides the panel and returns focus to the main menu.
        mainMenuUI.saveSlotUI.AssignBackAction(BackSaveSlot);
        mainMenuUI.almanacButton.onClick.AddListener(ShowAlmanac);

        commanderSelectionUI.StartGameButton.onClick.AddListener(NewGame);
        commanderSelectionUI.BackButton.onClick.AddListener(CancelPickCommander);

        // Module databases are cleared first so that the workshop import, run only when Steam has
        // initialized, starts from empty; the import gets a null callback.
        eventModManager.ClearDatabases();
        if (SteamManager.Initialized)
        {
            eventModManager.ImportModulesFromWorkshop(null);
        }
        // Commander selection starts hidden; ShowCommanderSelectionUI opens it after modules are
        // loaded.
        commanderSelectionUI.gameObject.SetActive(false);

        // The inventory's quit action is routed to HideInventory so the controller state is
        // restored along with closing the panel.
        playerInventoryUI.Init();
        playerInventoryUI.DelegateOnQuitAction(HideInventory);

        // Cleared on every menu Start; the load methods below only add relics and never clear them
        // first, so they depend on this reset.
        ResetPersistents();

        // For a joystick the New Game button is focused at the end of the frame rather than at
        // once, matching the other delayed selections in this class.
        if (TG_ControllerInputManager.Instance)
        {
            TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.MAIN_MENU);
            if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                StartCoroutine(DelayedFunction(() =>
                {
                    mainMenuUI.newGameButton.Select();
                }));
            }
        }
    }

    /// <summary>
    /// Closes the inventory and restores the controller state it was opened from: ALMANAC goes back
    /// to MAIN_MENU with the almanac button focused, INVENTORY_MAIN_MENU goes back to
    /// SELECT_SCENARIO with the starter deck button focused. In any other state only the panel is
    /// hidden.
    /// </summary>
    public void HideInventory()
    {
        playerInventoryUI.HideInventoryUI();
        if (TG_ControllerInputManager.Instance)
        {
            if (TG_ControllerInputManager.Instance.currentState == TG_ControllerInputManager.State.ALMANAC)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.MAIN_MENU);
                if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    mainMenuUI.almanacButton.Select();
                }
            }
            else if (TG_ControllerInputManager.Instance.currentState == TG_ControllerInputManager.State.INVENTORY_MAIN_MENU)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.SELECT_SCENARIO);
                if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    commanderSelectionUI.StarterDeckButton.Select();
                }
            }
        }
    }
    #endregion

    #region Persistents
    /// <summary>
    /// Clears the player and enemy relic and global stat objects, the shared persistents and the
    /// scenario container. Start calls it before any game is loaded.
    /// </summary>
    public void ResetPersistents()
    {
        persistents.ResetPersistents();
        m_PlayerRelicPersistents.Reset();
        m_EnemyRelicPersistents.Reset();
        m_PlayerGlobalStatsMod.ResetData();
        m_EnemyGlobalStatsMod.ResetData();
        m_ScenarioDataContainer.Reset();
    }
    #endregion

    #region Save

    /// <summary>
    /// Back action of the save slot panel. It hides the panel, returns the controller to MAIN_MENU
    /// and, for a joystick, focuses New Game after the frame ends.
    /// </summary>
    public void BackSaveSlot() {
        mainMenuUI.saveSlotUI.gameObject.SetActive(false);
        if (TG_ControllerInputManager.Instance)
        {
            TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.MAIN_MENU);
            if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                StartCoroutine(DelayedFunction(() =>
                {
                    mainMenuUI.newGameButton.Select();
                }));
            }
        }
    }

    /// <summary>
    /// A null gameData marks an empty slot. Clicking the third slot (index 2) while it is empty
    /// stores 2, hides the panel and opens the module picker, and NewGame later writes save file 3.
    /// A filled slot is loaded only after its version passes the check or the player confirms.
    /// </summary>
    public void OnClickSaveSlot(int saveSlotIndex, TG_GameData gameData)
    {
        if (gameData != null)
        {
            if (!versionControl.CheckGamedataVersion(gameData.versionNumber))
            {
                // The confirmation's No button gets joystick focus, so the default answer keeps
                // the older save from loading.
                ShowVersionConfirmation(gameData);
                if (TG_ControllerInputManager.Instance)
                {
                    TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.CONFIRM_LOAD_OLDER_DATA);
                    if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                    {
                        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.NoButton.Select();
                    }
                }
            }
            else
            {               
                LoadModsFromSaveData(gameData);
            }
        }
        else
        {
            chosenSaveSlotIndex = saveSlotIndex;
            mainMenuUI.saveSlotUI.gameObject.SetActive(false);
            ShowModPickerUI_NewGame();
        }
    }

    /// <summary>
    /// Yes loads the save's modules and starts the game; No leaves the save slot panel open and
    /// returns the controller to SELECT_SAVE_DATA with the first slot focused.
    /// </summary>
    public void ShowVersionConfirmation(TG_GameData gameData)
    {
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);

        string localeText = TG_Localizer.GetTranslation("GeneralUI/saveconfirmtext");
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(localeText);

        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(() => {
            LoadModsFromSaveData(gameData);
        }, true,
        () => {
            if (TG_ControllerInputManager.Instance)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.SELECT_SAVE_DATA);
                if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    mainMenuUI.saveSlotUI.saveSlotButtonList[0].MainButton.Select();
                }
            }
        });
    }

    /// <summary>
    /// Same shape as the version prompt. Yes runs the given action, which LoadModsFromSaveData uses
    /// to load only the modules it could resolve; No returns to save slot selection.
    /// </summary>
    public void ShowMissingModConfirmation(Action OnConfirmAction)
    {
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);

        string localeText = TG_Localizer.GetTranslation("GeneralUI/modMissing");
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(localeText);

        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(() => {
            OnConfirmAction.Invoke();
        }, true,
        () => {
            if (TG_ControllerInputManager.Instance)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.SELECT_SAVE_DATA);
                if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    mainMenuUI.saveSlotUI.saveSlotButtonList[0].MainButton.Select();
                }
            }
        });
    }

    /// <summary>
    /// Deletion happens only in the Yes callback: file index saveSlotIndex + 1 is deleted and only
    /// that slot is refreshed. Both answers return the controller to SELECT_SAVE_DATA with the
    /// first slot focused.
    /// </summary>
    public void OnClickDeleteSave(int saveSlotIndex)
    {
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);

        string localeText = TG_Localizer.GetTranslation("GeneralUI/confirmationtext");
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(localeText);

        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(() => {
            TG_SaveDataManager.DeleteGameDataByIndex(saveSlotIndex + 1);
            mainMenuUI.saveSlotUI.RefreshSaveSlotAtIndex(saveSlotIndex);
            if (TG_ControllerInputManager.Instance)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.SELECT_SAVE_DATA);
                if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    mainMenuUI.saveSlotUI.saveSlotButtonList[0].MainButton.Select();
                }
            }
        }, true, 
        () => {
            if (TG_ControllerInputManager.Instance)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.SELECT_SAVE_DATA);
                if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    mainMenuUI.saveSlotUI.saveSlotButtonList[0].MainButton.Select();
                }
            }
        });
        // This runs after the callbacks are assigned, while the prompt is showing; focusing No
        // makes a joystick press cancel by default.
        if (TG_ControllerInputManager.Instance)
        {
            TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.CONFIRM_DELETE_DATA);
            if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.NoButton.Select();
            }
        }
        
    }

    /// <summary>
    /// Shows which modules a save used, without loading them. Each stored ID is looked up in the
    /// base or mod database; an ID that is not found still appears by name with moduleExist false.
    /// The picker gets a null callback and both flags false. A null save does nothing.
    /// </summary>
    public void OnClickSaveSlotModButton(TG_GameData gameData)
    {
        if (gameData != null)
        {
            List<string> dlcmoduleList = gameData.GetDLCModuleList();
            List<string> modmoduleList = gameData.GetModModuleList();

            List<TG_ModulePickerUI.ModuleData> gameDataPickedBaseModuleList = new List<TG_ModulePickerUI.ModuleData>();
            List<TG_ModulePickerUI.ModuleData> gameDataPickedModModuleList = new List<TG_ModulePickerUI.ModuleData>();

            foreach (string dlcModuleID in dlcmoduleList)
            {
                TG_SO_Module dlcModule = moduleDatabase.GetModuleByID_Base(dlcModuleID);
                TG_ModulePickerUI.ModuleData moduleData = new TG_ModulePickerUI.ModuleData();
                moduleData.moduleName = dlcModuleID;
                if (dlcModule != null)
                {
                    moduleData.module = dlcModule;
                    moduleData.moduleExist = true;
                }
                else
                {
                    moduleData.module = null;
                    moduleData.moduleExist = false;
                }
                gameDataPickedBaseModuleList.Add(moduleData);
            }

            foreach (string modModuleID in modmoduleList)
            {
                TG_SO_Module modModule = moduleDatabase.GetModuleByID_Mod(modModuleID);
                TG_ModulePickerUI.ModuleData moduleData = new TG_ModulePickerUI.ModuleData();
                moduleData.moduleName = modModuleID;
                if (modModule != null)
                {
                    moduleData.module = modModule;
                    moduleData.moduleExist = true;
                }
                else
                {
                    moduleData.module = null;
                    moduleData.moduleExist = false;
                }
                gameDataPickedModModuleList.Add(moduleData);
            }

            modPickerUI.ShowModulePicker(null);
            modPickerUI.ShowModuleList(gameDataPickedBaseModuleList, gameDataPickedModModuleList, false, false);
        }
    }

    /// <summary>
    /// Reads slots 1 to SAVE_DATA_SLOT into a list, so with three slots files 1, 2 and 3 become UI
    /// entries 0, 1 and 2. OnClickSaveSlot treats a null entry as an empty slot. The click, delete
    /// and mod handlers are assigned again on each call.
    /// </summary>
    public void AssignSaveToSaveSlots()
    {
        List<TG_GameData> gameDatas = new List<TG_GameData>();
        for (int i = 1; i <= gameParameters.SAVE_DATA_SLOT; i++)
        {
            TG_GameData gameData = TG_SaveDataManager.LoadGameData(i, false, Application.version);
            gameDatas.Add(gameData);
        }

        mainMenuUI.saveSlotUI.AssignGameDataList(gameDatas);
        mainMenuUI.saveSlotUI.DelegateOnClickSaveSlotAction(OnClickSaveSlot);
        mainMenuUI.saveSlotUI.DelegateOnClickDeleteSaveAction(OnClickDeleteSave);
        mainMenuUI.saveSlotUI.DelegateOnClickModAction(OnClickSaveSlotModButton);
        mainMenuUI.saveSlotUI.SetSaveSlotNavigation();
    }

    /// <summary>
    /// Falls back to a newly created global record when nothing is loaded, so the container always
    /// receives non-null global data.
    /// </summary>
    public void LoadGlobalGameData()
    {
        TG_GlobalData globalData = TG_SaveDataManager.LoadGlobalData(false, Application.version);
        if (globalData == null)
        {
            globalData = TG_SaveDataManager.CreateNewGlobalData();
        }
        TG_SaveDataContainer.Instance.AssignGlobalData(globalData);
    }

    /// <summary>
    /// Reads a save from disk by its one-based file index and fills the persistents the same way as
    /// LoadGameByGamedata; the slot must hold data because RelicSaveData is read from the result.
    /// </summary>
    public void LoadGameDataByIndex(int saveDataIndex)
    {
        TG_GameData gameData = TG_SaveDataManager.LoadGameData(saveDataIndex, false, Application.version);
        TG_SaveDataContainer.Instance.AssignGameData(gameData);

        foreach (TG_RelicSaveData relic in gameData.RelicSaveData)
        {
            m_PlayerRelicPersistents.AddRelic(relicDatabase.GetRelicDataByID_Player(relic.RelicID), false);
        }

        m_ScenarioDataContainer.AssignScenario(scenarioDatabase.GetScenarioFromPool_All(gameData.CurrentScenarioID));
    }

    /// <summary>
    /// Makes the save the container's current game, re-adds each saved relic to the player
    /// persistents by looking up its ID, and sets the scenario from the full pool by
    /// CurrentScenarioID. StartGame reads the container afterwards, so this must run first.
    /// </summary>
    public void LoadGameByGamedata(TG_GameData gameData)
    {
        TG_SaveDataContainer.Instance.AssignGameData(gameData);

        foreach (TG_RelicSaveData relic in gameData.RelicSaveData)
        {
            m_PlayerRelicPersistents.AddRelic(relicDatabase.GetRelicDataByID_Player(relic.RelicID), false);
        }

        m_ScenarioDataContainer.AssignScenario(scenarioDatabase.GetScenarioFromPool_All(gameData.CurrentScenarioID));
    }

    /// <summary>
    /// Slot data is reloaded from disk before the panel is shown, so deletions and new saves
    /// appear.
    /// </summary>
    public void ShowSaveSlots()
    {
        AssignSaveToSaveSlots();
        mainMenuUI.saveSlotUI.gameObject.SetActive(true);
        if (TG_ControllerInputManager.Instance)
        {
            TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.SELECT_SAVE_DATA);
            if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                mainMenuUI.saveSlotUI.saveSlotButtonList[0].MainButton.Select();
            }
        }
        
    }
    #endregion

    #region NewGame
    /// <summary>
    /// Collects the scenario, seed, commander, skin, deck, relic, tutorial and module choices into
    /// one configuration, creates and writes the save, loads it into the container and starts. The
    /// seed text goes through Convert.ToInt32, so non-numeric or out-of-range text throws here.
    /// </summary>
    public void NewGame()
    {   
        int seed = Convert.ToInt32(scenarioSelectionUI.seedInputField.text);
        string scenarioID = scenarioSelectionUI.currentSelectedScenario.scenario_id;
        string mapNodeConfigID = scenarioSelectionUI.currentSelectedScenario.config_id;
        TG_GameMode currentGameMode = scenarioSelectionUI.currentSelectedScenario.gameMode;
        int sectorCount = scenarioSelectionUI.currentSelectedScenario.sectorDataList.Count;

        // A new run starts with exactly one relic, the one chosen on the commander screen.
        List<TG_SO_RelicData> starterRelicList = new List<TG_SO_RelicData>()
        {
            commanderSelectionUI.ChosenRelicData
        };

        List<TG_SO_CardData> unlockedCardList = new List<TG_SO_CardData>();
        List<TG_SO_RelicData> unlockedRelicList = new List<TG_SO_RelicData>();

        // Unlockables at or below the commander's current level are added. At level 2 with entries
        // at levels 1, 2 and 3, only the first two add their cards and relics.
        int currentCommanderLevel = commanderSelectionUI.currentCommanderLevel;
        foreach (var unlockableData in commanderSelectionUI.ChosenCommanderData.GetCommanderUnlockableDraftList())
        {
            if (unlockableData.level <= currentCommanderLevel)
            {
                unlockedCardList.AddRange(unlockableData.cardDataList);
                unlockedRelicList.AddRange(unlockableData.relicDataList);
            }
        }

        TG_MapNodeConfigurationData mapNodeConfigurationData = mapNodeConfigurationDatabase.GetMapNodeConfigDataByID(mapNodeConfigID);

        // chosenSaveSlotIndex is zero-based; the save file index is one higher. The module name
        // lists are copied so the configuration does not share the menu's lists.
        TG_SaveDataManager.SaveDataConfiguration configuration = new TG_SaveDataManager.SaveDataConfiguration()
        {
            saveDataIndex = chosenSaveSlotIndex + 1,
            gameMode = currentGameMode,
            scenarioSectorDataCount = sectorCount,
            initiateGameDataManager = initiateGameDataManager,
            seed = seed,
            commanderID = commanderSelectionUI.ChosenCommanderData.commanderID,
            commanderSkinID = commanderSelectionUI.ChosenSkinID,
            scenarioID = scenarioID,
            scenarioTitleTextContent = scenarioSelectionUI.currentSelectedScenario.title,
            mapNodeConfigData = mapNodeConfigurationData,
            showTutorial = scenarioSelectionUI.tutorialToggle.isOn,
            dlcModuleIDList = new List<string>(currentSelectedDLCModulesList),
            modModuleIDList = new List<string>(currentSelectedModModulesList),
            starterDeck = commanderSelectionUI.ChosenDeckData,
            starterRelicList = starterRelicList,
            unlockedCardList = unlockedCardList,
            unlockedRelicList = unlockedRelicList,
        };

        // The save is written to disk before the run begins, then loaded through the same path a
        // saved game takes.
        TG_GameData gameData = TG_SaveDataManager.CreateNewSaveData(configuration);
        TG_SaveDataManager.SaveGameData(gameData);
        LoadGameByGamedata(gameData);

        StartGame();
    }

    /// <summary>
    /// Builds the in-game draft pools from the unlocked card and relic IDs in the container's
    /// current game data, so a save must already be assigned. Each database pool is set up for the
    /// save's commander before the scene changes to the world map.
    /// </summary>
    public void StartGame()
    {
        mainMenuUI.loadingScreenUI.ShowLoadingInterface();

        List<TG_SO_CardData> squadCells = new List<TG_SO_CardData>();
        List<TG_SO_CardData> spellCells = new List<TG_SO_CardData>();
        List<TG_SO_CardData> utilityCells = new List<TG_SO_CardData>();
        List<TG_SO_RelicData> relicForPools = new List<TG_SO_RelicData>();

        // Each ID is resolved in its own database: squad, spell and utility cards by card ID,
        // relics through the player relic lookup.
        foreach (string squadCellID in TG_SaveDataContainer.Instance.gameData.UnlockedDraftableSquadCardId)
        {
            TG_SO_CardData cardData = squadDatabase.GetCardDataById(squadCellID);
            squadCells.Add(cardData);
        }

        foreach (string spellCellID in TG_SaveDataContainer.Instance.gameData.UnlockedDraftableSpellCardId)
        {
            TG_SO_CardData cardData = spellDatabase.GetCardDataById(spellCellID);
            spellCells.Add(cardData);
        }

        foreach (string utilityCellID in TG_SaveDataContainer.Instance.gameData.UnlockedDraftableUtilityCardId)
        {
            TG_SO_CardData cardData = utilityDatabase.GetCardDataById(utilityCellID);
            utilityCells.Add(cardData);
        }

        foreach (string relicCellID in TG_SaveDataContainer.Instance.gameData.UnlockedDraftableRelicCardId)
        {
            TG_SO_RelicData cardData = relicDatabase.GetRelicDataByID_Player(relicCellID);
            relicForPools.Add(cardData);
        }

        string commanderID = TG_SaveDataContainer.Instance.gameData.CommanderID;

        squadDatabase.InitInGamePool(commanderID, squadCells);
        spellDatabase.InitInGamePool(commanderID, spellCells);
        utilityDatabase.InitInGamePool(commanderID, utilityCells);
        relicDatabase.InitInGamePool(commanderID, relicForPools);

        // Analytics are reset and playtime recording starts only when the analytics manager exists
        // in the scene.
        if (TG_DeltaDNAManager.Instance)
        {
            TG_DeltaDNAManager.Instance.ResetGameResultAnalytics();
            TG_TimerManager.Instance.StartSessionPlaytimeRecording();
        }

        TG_ChangeScreen.Instance.ChangeScreen(TG_SceneNames.WORLDMAP, true, true);
        Debug.Log("Original Savedata Version : " + TG_SaveDataContainer.Instance.gameData.originalVersionNumber);
        Debug.Log("Savedata Version : " + TG_SaveDataContainer.Instance.gameData.versionNumber);
        TG_AchievementManager.Instance.SetAchievement(TG_AchievementEnum.START_GAME);
    }

    /// <summary>
    /// Application.Quit has no effect in the Unity editor.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Order of calls: the panel is shown, commanders are filled from the database, the scenario
    /// panel is set up with a random seed, then navigation and controller focus are set.
    /// </summary>
    public void ShowCommanderSelectionUI()
    {
        commanderSelectionUI.Show();
        commanderSelectionUI.InitCommander(commanderDatabase.GetAllCommanderData());
        scenarioSelectionUI.Init();
        scenarioSelectionUI.RandomizeSeed();
        commanderSelectionUI.SetCommanderButtonNavigation();
        SelectCommanderToggle();
    }
    #endregion

    #region Module

    /// <summary>
    /// Lists a DLC module only if it is enabled and either has app ID 0 or Steam reports that DLC
    /// installed; an enabled module with ID 0 is always listed. Every mod module is listed. With
    /// nothing to pick, the picker is skipped and LoadModsNewGame runs with two empty lists.
    /// </summary>
    public void ShowModPickerUI_NewGame()
    {
        eventModManager.ClearDatabases(); 
        List<TG_ModulePickerUI.ModuleData> dlcModuleList = new List<TG_ModulePickerUI.ModuleData>();
        List<TG_ModulePickerUI.ModuleData> modModuleList = new List<TG_ModulePickerUI.ModuleData>();

        foreach (TG_SO_Module dlcModule in moduleDatabase.dlcModuleList)
        {
            if (dlcModule.isEnabled && (dlcModule.dlcAppID == 0 || (dlcModule.dlcAppID != 0 && SteamApps.BIsDlcInstalled(new AppId_t(dlcModule.dlcAppID)))))
            {
                TG_ModulePickerUI.ModuleData moduleData = new TG_ModulePickerUI.ModuleData();
                moduleData.module = dlcModule;
                moduleData.moduleName = dlcModule.modName;
                moduleData.moduleExist = true;

                dlcModuleList.Add(moduleData);
            }
        }

        foreach (TG_SO_Module modModule in moduleDatabase.modModuleList)
        {
            TG_ModulePickerUI.ModuleData moduleData = new TG_ModulePickerUI.ModuleData();
            moduleData.module = modModule;
            moduleData.moduleName = modModule.modName;
            moduleData.moduleExist = true;

            modModuleList.Add(moduleData);
        }

        if (dlcModuleList.Count <= 0 && modModuleList.Count <= 0)
        {
            LoadModsNewGame(new List<TG_SO_Module>(), new List<TG_SO_Module>());
            return;
        }

        // The picker calls LoadModsNewGame with the player's ordered choices.
        modPickerUI.ShowModulePicker(LoadModsNewGame);
        modPickerUI.ShowModuleList(dlcModuleList, modModuleList, true, true);
    }

    /// <summary>
    /// Resolves the save's stored module IDs in order, dropping any that cannot be found and
    /// flagging that. With any missing, the player must confirm before the rest load; either way
    /// the save is then loaded and started once loading completes.
    /// </summary>
    public void LoadModsFromSaveData(TG_GameData gameData)
    {
        List<string> dlcmoduleList = gameData.GetDLCModuleList();
        List<string> modmoduleList = gameData.GetModModuleList();

        List<TG_SO_Module> orderedBaseModuleList = new List<TG_SO_Module>();
        List<TG_SO_Module> orderedModModuleList = new List<TG_SO_Module>();
        bool missingModule = false;
        for (int i = 0; i < dlcmoduleList.Count; i++)
        {
            TG_SO_Module module = moduleDatabase.GetModuleByID_Base(dlcmoduleList[i]);
            if (module != null)
            {
                orderedBaseModuleList.Add(module);
            }
            else
            {
                missingModule = true;
            }
        }

        for (int i = 0; i < modmoduleList.Count; i++)
        {
            TG_SO_Module module = moduleDatabase.GetModuleByID_Mod(modmoduleList[i]);
            if (module != null)
            {
                orderedModModuleList.Add(module);
            }
            else
            {
                missingModule = true;
            }
        }

        if (missingModule)
        {
            ShowMissingModConfirmation(delegate
            {
                LoadMods(orderedBaseModuleList, orderedModModuleList, () =>
                {
                    LoadGameByGamedata(gameData);
                    StartGame();
                });
            });
        }
        else
        {
            LoadMods(orderedBaseModuleList, orderedModModuleList, () =>
            {
                LoadGameByGamedata(gameData);
                StartGame();
            });
        }
        
    }

    /// <summary>
    /// Completion path for a new game: once modules load, the loading screen and picker close and
    /// commander selection opens.
    /// </summary>
    public void LoadModsNewGame(List<TG_SO_Module> orderedBaseModuleList, List<TG_SO_Module> orderedModModuleList)
    {
        LoadMods(orderedBaseModuleList, orderedModModuleList, () =>
        {
            mainMenuUI.loadingScreenUI.HideLoadingInterface();
            modPickerUI.HideModulePicker();
            ShowCommanderSelectionUI();
        });
    }

    /// <summary>
    /// Records the chosen module names, then inserts the base game module at index 0 of the
    /// caller's base list. The names are taken before the insert, so the base module never enters
    /// the saved DLC list. Base modules load before mod modules. The manager object is active only
    /// until the mod load's completion callback, which deactivates it before running
    /// afterLoadingAction.
    /// </summary>
    public void LoadMods(List<TG_SO_Module> orderedBaseModuleList, List<TG_SO_Module> orderedModModuleList, Action afterLoadingAction)
    {
        moduleDatabase.ResetLoadedModuleList();
        currentSelectedDLCModulesList = new List<string>();
        foreach (TG_SO_Module module in orderedBaseModuleList)
        {
            currentSelectedDLCModulesList.Add(module.modName);
        }

        currentSelectedModModulesList = new List<string>();
        foreach (TG_SO_Module module in orderedModModuleList)
        {
            currentSelectedModModulesList.Add(module.modName);
        }

        // Example: picker choices [A] and [M] give recorded names [A] and [M] and a base list
        // [basegame, A] to load.
        orderedBaseModuleList.Insert(0, moduleDatabase.basegameModule);

        mainMenuUI.loadingScreenUI.ShowLoadingInterface();
        eventModManager.gameObject.SetActive(true);
        eventModManager.LoadModules_Base(orderedBaseModuleList, true, true, false);
        eventModManager.LoadModules_Mod(orderedModModuleList, true, true, false, () =>
        {
            eventModManager.gameObject.SetActive(false);
            afterLoadingAction?.Invoke();
        });

        // Set Achievement
        if (currentSelectedModModulesList.Count > 0)
        {
            TG_AchievementManager.Instance.SetAchievement(TG_AchievementEnum.LOAD_MOD);
        }
    }
    #endregion

    #region UI
    /// <summary>
    /// Moves the controller to SELECT_COMMANDER; only a joystick gets a default commander selected.
    /// </summary>
    public void SelectCommanderToggle()
    {
        if (TG_ControllerInputManager.Instance)
        {
            TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.SELECT_COMMANDER);
            if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                commanderSelectionUI.SelectCommanderDefault();
            }
        }
    }

    /// <summary>
    /// Returns to the save slot panel, which reloads slot data and resets controller state, and
    /// then hides commander selection.
    /// </summary>
    public void CancelPickCommander()
    {
        ShowSaveSlots();
        commanderSelectionUI.Hide();
    }

    /// <summary>
    /// Only activates the settings panel; the controller state is set by the settings button
    /// listener in Start.
    /// </summary>
    public void Settings()
    {
        mainMenuUI.settingsUI.gameObject.SetActive(true);
    }

    public void ShowAlmanac()
    {
        almanacManager.ShowAlmanac();
    }

    /// <summary>
    /// Leaves the menu for the event editor scene.
    /// </summary>
    public void GoEventEditor()
    {
        TG_ChangeScreen.Instance.ChangeScreen(TG_SceneNames.EVENTEDITOR, true, true);
    }
    #endregion
    /// <summary>
    /// Waits until the end of the current frame before running the action, so buttons activated
    /// this frame can be selected; a null action does nothing.
    /// </summary>
    private IEnumerator DelayedFunction(Action action = null)
    {
        yield return new WaitForEndOfFrame();
        
        if (action != null)
        {
            action();
            Debug.Log("BURP");
        }
    }
}
