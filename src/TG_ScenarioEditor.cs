/*
 * Drives the scenario editor screen as a small state machine: pick a module, browse its scenarios,
 * then open one for detail editing. Start initializes settings and language controls, and Init
 * wires the shared UI callbacks before opening the mod-folder module list. Choosing a module
 * clears the loaded data, loads the base game module and then the chosen one, and moves to the
 * scenario browser only once loading completes. ChangeState toggles the browser, language picker
 * and back button for each state.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using TMPro;
using Spine.Unity;

public class TG_ScenarioEditor : MonoBehaviour
{
    public enum State
    {
        PICKING_MODULE,
        BROWSING_SCENARIO,
        DETAIL_SCENARIO,
        EDIT_SCENARIO,
    }
	/// <summary>
	/// Builtin and UNITY_ASSETS have the same value as BASE, so every check against BASE also
	/// matches them.
	/// </summary>
	public enum FolderTarget
	{
        BASE,
        MOD,
        Builtin = BASE,
        UNITY_ASSETS = BASE
	}
    #region DATASTUFF

    [Space(5)]
    [Header("Databases")]
    [SerializeField]
    private TG_SO_ModulesDatabase moduleDatabase;
    [SerializeField]
    private TG_SO_ScenarioDatabase scenarioDatabase;

    [Space(5)]
    [SerializeField]
    private TG_SO_Settings SO_Settings;

    #endregion


    #region FIELD

    [Space(5)]
    [ReadOnly]
    public State prevState;
    [ReadOnly]
    public State currState;

    [Header("JSON")]
    public TG_EventModManager eventModManager;
    public TG_JSONManager jsonManager;

    [Header("UI")]
    public TG_LoadingScreen loadingScreenUI;

    public TG_BrowserUI browserUI;

    public TG_EventEditor_ModuleEditor moduleEditorUI;
    public TG_ScenarioEditor_ScenarioTitleEditor scenarioTitleEditorUI;
    public TG_ScenarioEditor_ScenarioEditorUI scenarioEditorUI;
    public TG_EditorControlsUI editorControlsUI;

    /// <summary>
    /// Static, so the current selection is shared by every instance and can be read without a
    /// reference to this component.
    /// </summary>
    public static TG_SO_Module targetModule;
    public static FolderTarget targetFolder;

    #endregion

    #region MONOBEHAVIOUR

    void Start()
    {
        SO_Settings.InitSettings();
        editorControlsUI.InitLanguageControls();
        Init();
    }

    #endregion

    #region INIT
    public void Init()
    {
        // Runs before EditModModules below imports modules from the mods folder.
        moduleDatabase.ResetModModule();

        // The title and module editors receive these methods as callbacks that open a scenario or
        // select a module by name.
        scenarioTitleEditorUI.Init(FindAndShowScenario);
        moduleEditorUI.Init(FindAndShowModule);

        editorControlsUI.backButton.onClick.AddListener(() =>
        {
            _Back();
        });
        editorControlsUI.backButton.gameObject.SetActive(false);

        // Leaving the detail view goes through the scenario editor's own back button, because
        // ChangeState hides the shared back button in DETAIL_SCENARIO.
        scenarioEditorUI.backButton.onClick.AddListener(FinishEditScenario);

        editorControlsUI.exitButton.onClick.AddListener(() =>
        {
            _ExitEditor();
        });

        scenarioEditorUI.gameObject.SetActive(false);

        // The editor opens on the mods-folder module list.
        EditModModules();
    }

    public void _ExitEditor()
    {
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext", ""));
        // On confirmation the screen changes to the editor main menu.
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(() =>
        {
            MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.EDITOR_MAINMENU, true, true);
        }, true, null);
    }

    public void _Back()
    {
        // Steps back one level from BROWSING_SCENARIO or DETAIL_SCENARIO; in any other state the
        // call does nothing.
        switch(currState)
        {
            case State.BROWSING_SCENARIO:
                ChangeState(State.PICKING_MODULE);
                break;

            case State.DETAIL_SCENARIO:
                ChangeState(State.BROWSING_SCENARIO);
                break;
        }
    }

    public void EditBaseModules()
    {
        targetFolder = FolderTarget.BASE;
        ChangeState(State.PICKING_MODULE);
    }
    public void EditModModules()
    {
        targetFolder = FolderTarget.MOD;
        eventModManager.ImportModulesFromModsFolder(null);
        ChangeState(State.PICKING_MODULE);
    }

    public void ShowModuleBrowser()
    {
        // Counts buttons as they are filled, so DisableUnusedButtons can hide pooled buttons past
        // the last one. With the base game module plus two DLC modules it ends at 3.
        int moduleIndex = 0;
        if(targetFolder == FolderTarget.BASE)
        {
            // basegame module

            TG_SO_Module basegameModule = moduleDatabase.basegameModule;
            browserUI.AddButtonToList(moduleIndex, basegameModule.modName, () =>
            {
                moduleEditorUI.ShowModuleEditor_Edit(basegameModule.modName, ShowModuleBrowser);
            });

            moduleIndex++;

            // dlc modules

            foreach (TG_SO_Module module in moduleDatabase.dlcModuleList)
            {
                browserUI.AddButtonToList(moduleIndex, module.modName, () =>
                {
                    moduleEditorUI.ShowModuleEditor_Edit(module.modName, ShowModuleBrowser);
                });

                moduleIndex++;
            }
        }

        else if(targetFolder == FolderTarget.MOD)
		{
            foreach (TG_SO_Module module in moduleDatabase.modModuleList)
            {
                browserUI.AddButtonToList(moduleIndex, module.modName, () =>
                {
                    moduleEditorUI.ShowModuleEditor_Edit(module.modName, ShowModuleBrowser);
                });

                moduleIndex++;
            }
        }

        browserUI.DisableUnusedButtons(moduleIndex);
    }

    /// <summary>
    /// Records the previous state, then sets up the UI for the new one. EDIT_SCENARIO has no
    /// branch, so switching to it only updates the two fields.
    /// </summary>
    public void ChangeState(State state)
	{
        prevState = currState;
        currState = state;

        if (currState == State.PICKING_MODULE)
		{
            editorControlsUI.HideLanguagePicker();
            // The browser's add button opens the module creator and hands it ShowModuleBrowser as
            // its callback.
            browserUI.ShowBrowser("Add Module", () => {
                moduleEditorUI.ShowModuleEditor_Create(ShowModuleBrowser);
            });
            ShowModuleBrowser();
            // The shared back button is visible only in BROWSING_SCENARIO; it is hidden here and
            // in DETAIL_SCENARIO.
            editorControlsUI.backButton.gameObject.SetActive(false);
            browserUI.addNewButton.gameObject.SetActive(true);
        }

        else if (currState == State.BROWSING_SCENARIO)
        {
            editorControlsUI.HideLanguagePicker();
            browserUI.ShowBrowser("Add Scenario", () => {
                scenarioTitleEditorUI.ShowTitleEditor_Create(ShowScenarioBrowser);
            });
            browserUI.addNewButton.gameObject.SetActive(false);

            ShowScenarioBrowser();
            editorControlsUI.backButton.gameObject.SetActive(true);
            browserUI.addNewButton.gameObject.SetActive(true);

        }

        else if (currState == State.DETAIL_SCENARIO)
        {
            editorControlsUI.ShowLanguagePicker();
            browserUI.HideBrowser();
            editorControlsUI.backButton.gameObject.SetActive(false);
        }
    }

    public void ShowScenarioBrowser()
	{
        // Lists every scenario ID in the database. Each button opens the title editor with a
        // callback that rebuilds this list.
        List<string> scenarioIDList = scenarioDatabase.GetAllScenarioID();
        int index = 0;
        for (index = 0; index < scenarioIDList.Count; index++)
        {
            // capture for listener
            string scenarioTitle = scenarioIDList[index];

            browserUI.AddButtonToList(index, scenarioTitle, () => {

                scenarioTitleEditorUI.ShowTitleEditor_Edit(scenarioTitle, ()=>
                {
                    ShowScenarioBrowser();
                });
            });
        }

        // After the loop, index equals the scenario count, so only buttons past the last scenario
        // are disabled.
        browserUI.DisableUnusedButtons(index);
    }

    public void SelectModule(TG_SO_Module module)
	{
        eventModManager.gameObject.SetActive(true);
        targetModule = module;

        List<TG_SO_Module> submitList = new List<TG_SO_Module>()
        {
            module
        };

        // Both clears run before any load, and the base game module is always loaded ahead of the
        // selected one.
        eventModManager.ClearDatabases();
        jsonManager.ClearContentJsonNode();
		switch (targetFolder)
		{

			case FolderTarget.BASE:
				// In the base case, OnLoadingComplete is called as soon as the two load calls
				// return, and no loading screen is shown.
				eventModManager.LoadModules_Base(new List<TG_SO_Module>() { moduleDatabase.basegameModule }, true, false, true);
				eventModManager.LoadModules_Base(submitList, true, true, true);
                OnLoadingComplete();
				break;
			case FolderTarget.MOD:
                // The mod path shows the loading screen and moves on only when LoadModules_Mod
                // invokes its completion callback.
                loadingScreenUI.ShowLoadingInterface();
                eventModManager.LoadModules_Base(new List<TG_SO_Module>() { moduleDatabase.basegameModule }, true, false, true);
				eventModManager.LoadModules_Mod(submitList, true, true, true, ()=> 
                {
                    OnLoadingComplete();
                });
				break;
		}
	}
    public void OnLoadingComplete()
	{
        // Hides the loading screen on both paths, even the base path that never showed it, and
        // deactivates the mod manager that SelectModule activated.
        loadingScreenUI.HideLoadingInterface();
        eventModManager.gameObject.SetActive(false);
        ChangeState(State.BROWSING_SCENARIO);
    }

    public void FindAndShowScenario(string scenarioName)
    {
        TG_Scenario scenarioData = scenarioDatabase.GetScenarioFromPool_All(scenarioName);
        ShowScenario(scenarioData);
    }

    public void ShowScenario(TG_Scenario scenarioData)
	{
        // The state changes first, so the browser is hidden and the language picker shown before
        // the editor opens.
        ChangeState(State.DETAIL_SCENARIO);
        scenarioEditorUI.gameObject.SetActive(true);
        scenarioEditorUI.ShowScenarioEditor(scenarioData);
	}

    public void FindAndShowModule(string moduleName)
	{
        // Resolves the name in the base or mod module list according to the current folder, then
        // loads that module through SelectModule.
        switch (targetFolder)
        {
            case FolderTarget.BASE:
                TG_SO_Module module = moduleDatabase.GetModuleByID_Base(moduleName);
                SelectModule(module);
                break;

            case FolderTarget.MOD:
                TG_SO_Module moduleMod = moduleDatabase.GetModuleByID_Mod(moduleName);
                SelectModule(moduleMod);
                break;
        }
    }

    /// <summary>
    /// Called by the scenario editor's back button: returns to the scenario list and hides the
    /// editor panel.
    /// </summary>
    public void FinishEditScenario()
	{
        ChangeState(State.BROWSING_SCENARIO);
        scenarioEditorUI.gameObject.SetActive(false);
    }

    #endregion
}
