/*
 * Runs the event editor scene as a state machine that moves from picking a module, to browsing
 * event types, to browsing event titles, to previewing one event. Init builds throwaway campaign
 * save data so the event preview has game state, wires the UI callbacks, and opens the mod module
 * list. A shared browser panel is refilled by index for each list, and unused buttons are
 * disabled. The static targetFolder and targetModule fields hold the chosen base/mod source and
 * module, and SelectModule, FindAndShowModule and ShowModuleBrowser all branch on that source.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_EventEditor : MonoBehaviour
{
    [SerializeField]
    private TG_SO_InitiateGameDataManager initiateGameDataManager;
    
    [Header("JSON")]
    public TG_EventModManager eventModManager;
    public TG_JSONManager jsonManager;

    [Space(5)]
    [Header("UI")]
    public TG_LoadingScreen loadingScreenUI;
    public TG_EventUI eventPreviewUI;
    public TG_EventEditorUI eventEditorUI;
    public TG_EventEditor_EventTitleEditor eventTitleEditorUI;
    public TG_EventEditor_ModuleEditor moduleEditorUI;
    public TG_EditorControlsUI eventEditorControlsUI;
    public TG_BrowserUI browserUI;

    [Space(5)]
    [Header("Databases"), SerializeField]
    private TG_SO_ModulesDatabase moduleDatabase;
    [SerializeField]
    private TG_SO_EventDatabase eventDatabase;
    
    [Space(5)]
    [SerializeField]
    private TG_SO_Settings SO_Settings;

    [Header("Inventory Reference")]
    [SerializeField] private TG_PlayerInventoryUI playerInventoryUI;
    
    /// <summary>
    /// Event type last opened; the "Add Title" and edit-title callbacks read it to rebuild the same
    /// title list after an edit.
    /// </summary>
    private TG_EventType browsedEventType;
    
    [Space(5)]
    [ReadOnly]
    public State prevState;
    [ReadOnly]
    public State currState;

    public static TG_SO_Module targetModule;
    public static FolderTarget targetFolder;
    
    public enum State
    {
        PICKING_MODE,
        PICKING_MOD_FOLDER,
        PICKING_MODULE,
        DETAIL_EVENT,
        EDIT_EVENT,
        BROWSING_SQUAD_INVENTORY,
        BROWSING_SPELL_INVENTORY,
        BROWSING_UTILITY_INVENTORY,
        BROWSING_RELIC_INVENTORY,
        BROWSING_EVENT_TYPE,
        BROWSING_EVENT_TITLE
    }
        
    public enum FolderTarget
    {
        BASE,
        MOD,
    }
    
    private void Start()
    {
        SO_Settings.InitSettings();

        eventEditorControlsUI.InitLanguageControls();
        
        Init();
    }

    public void Init()
    {
        // Seed falls in 0 to 9999, since the int overload of Random.Range excludes the upper
        // bound.
        int seed = UnityEngine.Random.Range(0, 10000);
        TG_GameData gamedata = TG_SaveDataManager.CreateNewSaveData(new TG_SaveDataManager.SaveDataConfiguration()
        {
            saveDataIndex = -1,
            gameMode = TG_GameMode.CAMPAIGN,
            scenarioSectorDataCount = 1,
            initiateGameDataManager = initiateGameDataManager,
            seed = seed,
            commanderID = "commander_knight",
            scenarioID = "scenario_01",
            scenarioTitleTextContent = new(),
            mapNodeConfigData = null
        });
        // The preview reads game state from this singleton, so it has to hold data before
        // eventPreviewUI.Init.
        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.AssignGameData(gamedata);
        
        eventPreviewUI.Init(true);
        // Both ways of ending an event and the battle callback lead back to the title list; the
        // preview never starts a battle.
        eventPreviewUI.DelegateActions(FinishEvent, FinishEvent, StartBattle);
        eventPreviewUI.gameObject.SetActive(false);

        eventTitleEditorUI.Init(FindAndShowEvent);
        moduleEditorUI.Init(FindAndShowModule);
        
        eventEditorControlsUI.backButton.onClick.AddListener(_Back);
        eventEditorControlsUI.backButton.gameObject.SetActive(false);
        eventEditorControlsUI.exitButton.onClick.AddListener(_ExitEditor);
        eventEditorUI.exitSceneButton.onClick.AddListener(FinishEvent);
        
        // Clears any previously loaded mod module before the mods folder is imported again.
        moduleDatabase.ResetModModule();
        EditModModules();
    }

    public void _ExitEditor()
    {
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(
            TG_Localizer.GetTranslation("GeneralUI/confirmationtext"));
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(() =>
        {
            MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.EDITOR_MAINMENU, true, true);
        });
    }

    /// <summary>
    /// Only the four inventory-browsing states refresh card or relic text; in any other state the
    /// call does nothing.
    /// </summary>
    public void ChangeInventoryCardLanguage()
    {
        if (currState == State.BROWSING_SQUAD_INVENTORY)
        {
            playerInventoryUI.ChangeCardLanguage<TG_SO_SquadData>();
        }
        else if (currState == State.BROWSING_SPELL_INVENTORY)
        {
            playerInventoryUI.ChangeCardLanguage<TG_SO_SpellData>();
        }
        else if (currState == State.BROWSING_UTILITY_INVENTORY)
        {
            playerInventoryUI.ChangeCardLanguage<TG_SO_UtilityCardData>();
        }
        else if (currState == State.BROWSING_RELIC_INVENTORY)
        {
            playerInventoryUI.ChangeRelicLanguage();
        }
    }
    
    //=> COMMON METHODS
    
    public void StartBattle(TG_Event.Battle battle)
    {
        FinishEvent();
    }
    
    public void EditBaseModules()
    {
        targetFolder = FolderTarget.BASE;
        ChangeState(State.PICKING_MODULE);
    }
    
    public void EditModModules()
    {
        targetFolder = FolderTarget.MOD;
        eventModManager.ImportModulesFromModsFolder();
        ChangeState(State.PICKING_MODULE);
    }
    
    /// <summary>
    /// Enables the mod manager only for the load, and OnLoadingComplete disables it again.
    /// </summary>
    public void SelectModule(TG_SO_Module module)
    {
        eventModManager.gameObject.SetActive(true);
        targetModule = module;
        List<TG_SO_Module> tList = new List<TG_SO_Module>() {module};

        // Clears earlier content so that only the selected module's events are present after
        // loading.
        eventModManager.ClearDatabases();
        jsonManager.ClearContentJsonNode();
        
        // Base modules load synchronously and finish at once. Mod modules load through a
        // completion callback, so the loading screen stays up until that callback runs
        // OnLoadingComplete.
        if (targetFolder == FolderTarget.BASE)
        {
            eventModManager.LoadBaseModuleImages();
            eventModManager.LoadModules_Base(tList, true, true, true);
            OnLoadingComplete();
        }
        else if (targetFolder == FolderTarget.MOD)
        {
            loadingScreenUI.ShowLoadingInterface();
            eventModManager.LoadBaseModuleImages();
            eventModManager.LoadModules_Mod(tList, true, true, true, () =>
            {
                OnLoadingComplete();
            });
        }
    }

    public void OnLoadingComplete()
    {
        loadingScreenUI.HideLoadingInterface();

        eventModManager.gameObject.SetActive(false);
        
        ChangeState(State.BROWSING_EVENT_TYPE);
    }

    /// <summary>
    /// prevState is recorded on each call, but only PICKING_MODULE, BROWSING_EVENT_TYPE,
    /// BROWSING_EVENT_TITLE and DETAIL_EVENT change the UI; the other states only update the two
    /// fields.
    /// </summary>
    public void ChangeState(State state)
    {
        prevState = currState;
        currState = state;

        if (currState == State.PICKING_MODULE)
        {
            eventEditorControlsUI.HideLanguagePicker();
            // The add button opens the module creator, and the module list is rebuilt when it
            // closes.
            browserUI.ShowBrowser("Add Module", ()=>
            {
                moduleEditorUI.ShowModuleEditor_Create(ShowModuleBrowser);
            });
            ShowModuleBrowser();
            eventEditorControlsUI.backButton.gameObject.SetActive(false);
            browserUI.addNewButton.gameObject.SetActive(true);
        }
        else if (currState == State.BROWSING_EVENT_TYPE)
        {
            eventEditorControlsUI.HideLanguagePicker();
            browserUI.ShowBrowser();
            browserUI.addNewButton.gameObject.SetActive(false);
            ShowEventTypeBrowser();
            eventEditorControlsUI.backButton.gameObject.SetActive(true);
        }
        else if (currState == State.BROWSING_EVENT_TITLE)
        {
            eventEditorControlsUI.HideLanguagePicker();
            eventEditorControlsUI.backButton.gameObject.SetActive(true);
            // Entering this state only sets up the panel and its add button; the title buttons are
            // filled by the caller, such as ShowEventTitleEditor.
            browserUI.ShowBrowser("Add Title", ()=>
            {
                eventTitleEditorUI.ShowTitleEditor_Create(()=>
                {
                    ShowEventTitleEditor(browsedEventType);
                });
            });
            browserUI.addNewButton.gameObject.SetActive(true);
            eventPreviewUI.gameObject.SetActive(false);
        }
        else if (currState == State.DETAIL_EVENT)
        {
            eventEditorControlsUI.ShowLanguagePicker();
            browserUI.HideBrowser();
            eventEditorControlsUI.backButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each back step goes one level up: title list to type list, and type list to module list.
    /// From the event preview it returns to the title list, and on the module list it does nothing.
    /// </summary>
    public void _Back()
    {
        switch (currState)
        {
            case State.PICKING_MODULE : break;
            case State.BROWSING_EVENT_TYPE : ChangeState(State.PICKING_MODULE); break;
            case State.BROWSING_EVENT_TITLE : ChangeState(State.BROWSING_EVENT_TYPE); break;
            case State.DETAIL_EVENT : FinishEvent(); break;
        }
    }

    /// <summary>
    /// Buttons are placed by position. In BASE mode the base game module takes slot 0 and DLC
    /// modules follow, so with two DLCs index ends at 3 and slots from 3 on are disabled.
    /// </summary>
    public void ShowModuleBrowser()
    {
        int index = 0;

        if (targetFolder == FolderTarget.BASE)
        {
            TG_SO_Module basegameModule = moduleDatabase.basegameModule;
            browserUI.AddButtonToList(index, basegameModule.modName, () =>
            {
                moduleEditorUI.ShowModuleEditor_Edit(basegameModule.modName, ShowModuleBrowser);
            });
            index++;
            
            foreach (var module in moduleDatabase.dlcModuleList)
            {
                browserUI.AddButtonToList(index, module.modName, () =>
                {
                    moduleEditorUI.ShowModuleEditor_Edit(module.modName, ShowModuleBrowser);
                });
                index++;
            }
        }
        else if (targetFolder == FolderTarget.MOD)
        {
            foreach (var module in moduleDatabase.modModuleList)
            {
                browserUI.AddButtonToList(index, module.modName, () =>
                {
                    moduleEditorUI.ShowModuleEditor_Edit(module.modName, ShowModuleBrowser);
                });
                index++;
            }
        }
        
        browserUI.DisableUnusedButtons(index);
    }
    
    
    public void ShowEventTypeBrowser()
    {
        int index = 0;
        // NONE is skipped and not counted, so enum values after it still get consecutive slots.
        TG_EventType[] eventTypes = (TG_EventType[])System.Enum.GetValues(typeof(TG_EventType));
        for (int i = 0; i < eventTypes.Length; i++)
        {
            TG_EventType eventType = eventTypes[i];
            if (eventType != TG_EventType.NONE)
            {
                browserUI.AddButtonToList(index, eventType.ToString(), () => { ShowEventTitleEditor(eventType); });
                index++;
            }
        }
        
        browserUI.DisableUnusedButtons(index);
    }

    public void ShowEventTitleEditor(TG_EventType eventType)
    {
        // Set before ChangeState, because the "Add Title" callback registered there reads it.
        browsedEventType = eventType;
        ChangeState(State.BROWSING_EVENT_TITLE);

        switch (eventType)
        {
            case TG_EventType.RANDOM: CreateEventTitleButtons(eventDatabase.GetAllRandomEventPassagesID()); break;
            case TG_EventType.BATTLE: CreateEventTitleButtons(eventDatabase.GetAllBattleEventPassagesID()); break;
            case TG_EventType.BOSS: CreateEventTitleButtons(eventDatabase.bossEventStarterPassagesID); break;
            case TG_EventType.STORY: CreateEventTitleButtons(eventDatabase.storyEventStarterPassagesID); break;
            case TG_EventType.SHOP: CreateEventTitleButtons(eventDatabase.GetAllShopEventPassagesID()); break;
            
            case TG_EventType.CAMPFIRE_REST: CreateEventTitleButtons(eventDatabase.GetCampfireEventPassagesIDForCampEventType(TG_SO_EventDatabase.CampfireEventType.REST)); break;
            case TG_EventType.CAMPFIRE_STUDY: CreateEventTitleButtons(eventDatabase.GetCampfireEventPassagesIDForCampEventType(TG_SO_EventDatabase.CampfireEventType.STUDY)); break;
            case TG_EventType.CAMPFIRE_TRAIN: CreateEventTitleButtons(eventDatabase.GetCampfireEventPassagesIDForCampEventType(TG_SO_EventDatabase.CampfireEventType.TRAIN)); break;
            case TG_EventType.CAMPFIRE_SCAVENGE: CreateEventTitleButtons(eventDatabase.GetCampfireEventPassagesIDForCampEventType(TG_SO_EventDatabase.CampfireEventType.SCAVENGE)); break;
            case TG_EventType.CAMPFIRE_GATHER: CreateEventTitleButtons(eventDatabase.GetCampfireEventPassagesIDForCampEventType(TG_SO_EventDatabase.CampfireEventType.GATHER)); break;
            
            // ALL lists the ID of every passage in the database.
            case TG_EventType.ALL:
                List<string> tID = new List<string>();
                foreach (var eventPassage in eventDatabase.allEventPassages)
                {
                    tID.Add(eventPassage.event_id);
                }
                CreateEventTitleButtons(tID);
                break;
        }
    }

    public void CreateEventTitleButtons(List<string> eventTitles)
    {
        int index = 0;
        
        // Removes only the first "new_event" from the list passed in. For BOSS and STORY that list
        // is the database's own field, so the entry is dropped there too.
        eventTitles.Remove("new_event");
        for (index = 0; index < eventTitles.Count; index++)
        {
            string eventTitle = eventTitles[index];
            browserUI.AddButtonToList(index, eventTitle, ()=>
            {
                List<TG_EventType> eventTypes = eventDatabase.GetEventTypesFromEventTitle(eventTitle);
                eventTitleEditorUI.ShowTitleEditor_Edit(eventTitle, eventTypes, () =>
                {
                    ShowEventTitleEditor(browsedEventType);
                });
            });
        }
        
        // After the loop index equals the list count, so every slot past the last title is
        // disabled; with an empty list all are.
        browserUI.DisableUnusedButtons(index);
    }
    
    public void FindAndShowEvent(string eventName)
    {
        TG_Event nEvent = eventDatabase.GetEventWithIDFromPool_All(eventName);
        ShowEvent(nEvent);
    }

    public void FindAndShowModule(string moduleName)
    {
        if (targetFolder == FolderTarget.BASE)
        {
            TG_SO_Module module = moduleDatabase.GetModuleByID_Base(moduleName);
            SelectModule(module);
        }
        else if (targetFolder == FolderTarget.MOD)
        {
            TG_SO_Module module = moduleDatabase.GetModuleByID_Mod(moduleName);
            SelectModule(module);
        }
    }
    
    public void ShowEvent(TG_Event eventData)
    {
        ChangeState(State.DETAIL_EVENT);
        eventPreviewUI.gameObject.SetActive(true);
        // The preview is looked up again by event_id, so eventData is used only for its ID.
        eventEditorUI.PreviewEvent(eventData.event_id);
    }

    /// <summary>
    /// Returns to the title list and hides the preview; the title buttons are not rebuilt here.
    /// </summary>
    public void FinishEvent()
    {
        ChangeState(State.BROWSING_EVENT_TITLE);
        eventPreviewUI.gameObject.SetActive(false);
    }
}
