/*
 * Edits one sector's data in a form. InitSectorData copies a sector into the boss, boss event,
 * sector end event, biome and ID fields, and into pooled lists of elite event and custom event
 * rows. Rows are reused by index and hidden when fewer are needed, while their own delete buttons
 * destroy them; only active rows count toward the sector. Save validates every field, builds a new
 * sector from the form and hands the old and new sectors to the callback from Init. Revert reloads
 * the last sector loaded or saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TG_ScenarioEditor_SectorDataEditorUI : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] public Text sectorDataTitle = null;
    [SerializeField] public InputField sectorDataIDInputField = null;
    [SerializeField] public TG_EventEditor_SearchBar bossSearchBar = null;
    [SerializeField] public TG_EventEditor_SearchBar bossEventSearchBar = null;
    [SerializeField] public TG_EventEditor_SearchBar sectorEndEventSearchBar = null;
    [SerializeField] public TG_EditorTools_BiomeHolder biomeHolder = null;
    [SerializeField] public Text consoleText = null;
    [Space(5)]

    [SerializeField] public Button backButton = null;
    [SerializeField] public Button deleteButton = null;
    [SerializeField] public Button saveButton = null;
    [SerializeField] public Button revertButton = null;

    [SerializeField] public Button addEliteEventsButton = null;
    [SerializeField] public GameObject eliteEventSearchBarPrefab = null;
    [SerializeField] public Transform eliteEventSearchBarHolder = null;
    [Space(5)]
    [SerializeField] public List<TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI> eliteEventElementButtonList = new List<TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI>();

    [SerializeField] public Button addCustomEventButton = null;
    [SerializeField] public GameObject customEventButtonPrefab = null;
    [SerializeField] public Transform customEventButtonHolder = null;
    [Space(5)]
    [SerializeField] public List<TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI> customEventButtonList = new List<TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI>();

    [Header("Databases")]
    [SerializeField] public TG_SO_BossDatabase bossDatabase = null;
    [SerializeField] public TG_SO_EventDatabase eventDatabase = null;

    /// <summary>
    /// The sector currently loaded in the form. Save replaces it with the newly built data, so
    /// Revert and Delete act on the last saved state.
    /// </summary>
    TG_Scenario.TG_SectorData assignedSectorData;

    System.Action _OnBackButtonClickedAction = null;
    Action<TG_Scenario.TG_SectorData> _OnDeleteAction = null;
    Action<TG_Scenario.TG_SectorData, TG_Scenario.TG_SectorData> _OnSaveAction = null;

    void Awake()
    {
        backButton.onClick.AddListener(Back);
        saveButton.onClick.AddListener(Save);
        deleteButton.onClick.AddListener(Delete);
        revertButton.onClick.AddListener(Revert);

        addEliteEventsButton.onClick.AddListener(AddNewEliteEvent);
        addCustomEventButton.onClick.AddListener(AddNewCustomEvent);
    }

    /// <summary>
    /// Stores the back, delete and save callbacks. Save and Delete call theirs without a null
    /// check, so this must run before either button is used.
    /// </summary>
    public void Init(System.Action onBackAction, Action<TG_Scenario.TG_SectorData> onDeleteAction, Action<TG_Scenario.TG_SectorData, TG_Scenario.TG_SectorData> onSaveAction)
    {
        _OnBackButtonClickedAction = onBackAction;
        _OnDeleteAction = onDeleteAction;
        _OnSaveAction = onSaveAction;
    }

    /// <summary>
    /// Gives each top search bar its choices: boss names for the boss bar, boss event passage IDs
    /// for the boss event bar and all event passage IDs for the sector end bar.
    /// </summary>
    public void InitInputFieldsSearchBar()
    {
        bossSearchBar.Init(bossDatabase.GetBossNameStringList());
        bossEventSearchBar.Init(eventDatabase.GetAllBossEventPassagesID());
        sectorEndEventSearchBar.Init(eventDatabase.GetAllEventPassagesID());
    }

    public void InitSectorData(TG_Scenario.TG_SectorData sectorData)
    {
        // Puts the row list into on-screen order first, so row i filled below is the i-th row
        // shown under its holder.
        SortEliteEventElementList();

        assignedSectorData = sectorData;

        sectorDataTitle.text = "Editing " + sectorData.sectorDataID;
        sectorDataIDInputField.text = sectorData.sectorDataID;

        // Sector data stores the boss by ID, but the search bar shows the boss's name.
        // GetNewSectorData maps the name back to an ID on save.
        TG_SO_Boss boss = bossDatabase.GetBossDataByID(sectorData.bossID);
        bossSearchBar.SetInputValue(boss.BossName);

        // Only the first boss event ID is shown, and an empty list leaves the bar blank.
        // GetNewSectorData writes back a one-element list, so boss events ["a","b"] are saved as
        // ["a"].
        if (sectorData.bossEventIds.Count > 0)
            bossEventSearchBar.SetInputValue(sectorData.bossEventIds[0]);
        else
            bossEventSearchBar.SetInputValue("");

        sectorEndEventSearchBar.SetInputValue(sectorData.sectorEndEventId);

        biomeHolder.AssignBiomes(sectorData.biomeList);

        InitEliteEvents();
        InitCustomEvents();

        // Clears any message left by an earlier validation or save.
        consoleText.text = "";
    }

    #region Elite Events
    /// <summary>
    /// Fills one row per elite event ID in order, reusing pooled rows, then hides the rows after
    /// the last ID. For example, 2 IDs with 4 pooled rows fill rows 0 and 1 and hide rows 2 and 3.
    /// </summary>
    public void InitEliteEvents()
    {
        int index = 0;

        for (int i = 0; i < assignedSectorData.eliteEventIds.Count; i++)
        {
            AssignEliteEventToElementUI(i, assignedSectorData.eliteEventIds[i]);
            index++;
        }

        for (int i = index; i < eliteEventElementButtonList.Count; i++)
        {
            HideEliteEventByIndex(i);
        }
    }

    /// <summary>
    /// Uses the number of active rows as the slot, so a hidden row at that position is reused
    /// before a new one is created. With 5 rows of which the first 3 are active, row 3 is
    /// reactivated with empty text.
    /// </summary>
    public void AddNewEliteEvent()
    {
        AssignEliteEventToElementUI(GetCurrentEliteEventCount(), "");
    }

    /// <summary>
    /// Reuses the row at buttonIndex or, if the list is shorter, instantiates a row and appends it.
    /// Either way the row receives the event text and the delete callback.
    /// </summary>
    public TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI AssignEliteEventToElementUI(int buttonIndex, string eliteEvent)
    {
        TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI buttonUI = null;

        if (eliteEventElementButtonList.Count <= buttonIndex)
        {
            TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI ui = GameObject.Instantiate(eliteEventSearchBarPrefab, eliteEventSearchBarHolder).GetComponent<TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI>();
            eliteEventElementButtonList.Add(ui);
            buttonUI = ui;
        }
        else
        {
            eliteEventElementButtonList[buttonIndex].gameObject.SetActive(true);
            buttonUI = eliteEventElementButtonList[buttonIndex];
        }

        buttonUI.Init(eliteEvent, DeleteEliteEvent);
        return buttonUI;
    }

    /// <summary>
    /// Unlike hiding, deleting removes the row from the pool and destroys it, so every later row's
    /// index shifts down by one.
    /// </summary>
    public void DeleteEliteEvent(TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI eliteEventButtonUI)
    {
        eliteEventElementButtonList.Remove(eliteEventButtonUI);
        Destroy(eliteEventButtonUI.gameObject);
    }

    /// <summary>
    /// Out-of-range indices are ignored.
    /// </summary>
    public void HideEliteEventByIndex(int index)
    {
        if (eliteEventElementButtonList.Count > index)
            eliteEventElementButtonList[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts only active rows, because hidden pooled rows are not part of the sector's data.
    /// </summary>
    public int GetCurrentEliteEventCount()
    {
        int value = 0;
        for (int i = 0; i < eliteEventElementButtonList.Count; i++)
        {
            if (eliteEventElementButtonList[i].gameObject.activeSelf == true)
                value++;
        }

        return value;
    }
    #endregion

    #region Custom Events
    /// <summary>
    /// Same fill-then-hide pass as InitEliteEvents, applied to the sector's custom event list.
    /// </summary>
    public void InitCustomEvents()
    {
        int index = 0;

        for (int i = 0; i < assignedSectorData.customEventList.Count; i++)
        {
            AssignCustomEventToElementUI(i, assignedSectorData.customEventList[i]);
            index++;
        }

        for (int i = index; i < customEventButtonList.Count; i++)
        {
            HideCustomEventByIndex(i);
        }
    }

    public void AddNewCustomEvent()
    {
        // A new custom event starts with Y index 1, sector number 1, an empty event ID and no
        // commanders.
        TG_Scenario.TG_CustomScenarioEvent customScenarioEvent = new TG_Scenario.TG_CustomScenarioEvent(1, 1, "", new List<string>());

        AssignCustomEventToElementUI(GetCurrentCustomEventCount(), customScenarioEvent);
    }

    public TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI AssignCustomEventToElementUI(int buttonIndex, TG_Scenario.TG_CustomScenarioEvent customEvent)
    {
        TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI buttonUI = null;

        if (customEventButtonList.Count <= buttonIndex)
        {
            TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI ui = GameObject.Instantiate(customEventButtonPrefab, customEventButtonHolder).GetComponent<TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI>();
            customEventButtonList.Add(ui);
            buttonUI = ui;
        }
        else
        {
            customEventButtonList[buttonIndex].gameObject.SetActive(true);
            buttonUI = customEventButtonList[buttonIndex];
        }

        buttonUI.Init(customEvent, DeleteCustomEvent);
        return buttonUI;
    }

    /// <summary>
    /// Removes and destroys the row, shifting later rows down, as DeleteEliteEvent does.
    /// </summary>
    public void DeleteCustomEvent(TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI customEventButtonUI)
    {
        customEventButtonList.Remove(customEventButtonUI);
        Destroy(customEventButtonUI.gameObject);
    }

    public void HideCustomEventByIndex(int index)
    {
        if (customEventButtonList.Count > index)
            customEventButtonList[index].gameObject.SetActive(false);
    }

    public int GetCurrentCustomEventCount()
    {
        int value = 0;
        for (int i = 0; i < customEventButtonList.Count; i++)
        {
            if (customEventButtonList[i].gameObject.activeSelf == true)
                value++;
        }

        return value;
    }
   #endregion

    #region Save, Revert, Back, and Delete
    public void Back()
    {
        Debug.Log("test");

        // Hides the editor before running the back callback.
        gameObject.SetActive(false);

        if (_OnBackButtonClickedAction != null)
            _OnBackButtonClickedAction();
    }

    /// <summary>
    /// Checks every field and writes one message line per problem to the console, so all errors
    /// show at once; the console text is empty when everything is valid. Custom event rows are the
    /// exception: only the first row with errors is reported.
    /// </summary>
    public bool CheckIfAllFieldIsAllowed()
    {
        bool valid = true;

        string errors = "";

        if (bossSearchBar.IsInputValid() == false)
        {
            valid = false;
            errors += "Boss \"" + bossSearchBar.searchInput.text + "\" not found!\n";
        }

        if (bossEventSearchBar.IsInputValid() == false)
        {
            valid = false;
            errors += "Boss event \"" + bossEventSearchBar.searchInput.text + "\" not found!\n";
        }

        if (sectorEndEventSearchBar.IsInputValid() == false)
        {
            valid = false;
            errors += "Sector end event \"" + sectorEndEventSearchBar.searchInput.text + "\" not found!\n";
        }

        if (biomeHolder.GetBiomeList().Count == 0)
        {
            valid = false;
            errors += "At least one biome must be selected!\n";
        }

        foreach (TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI eliteEventButtonUI in eliteEventElementButtonList)
        {
            // Hidden rows are skipped, so leftover pooled rows with stale text never block a save.
            if (eliteEventButtonUI.gameObject.activeSelf == true && eliteEventButtonUI.searchBar.IsInputValid() == false)
            {
                valid = false;
                errors += "Elite event for \"" + eliteEventButtonUI.searchBar.searchInput.text + "\" not found!\n";
            }
        }

        foreach (TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI customEventButtonUI in customEventButtonList)
        {
            if (customEventButtonUI.gameObject.activeSelf == false)
                continue;

            string result = customEventButtonUI.CheckIfInputValuesAreCorrect();

            if (string.IsNullOrEmpty(result) == false)
            {
                valid = false;
                errors += result;
                // Stops at the first failing custom event row; later rows are checked only once
                // this one passes.
                break;
            }
        }

        consoleText.text = errors;
        return valid;
    }

    /// <summary>
    /// Reads the text of each active row in list order. Call SortEliteEventElementList first to
    /// match the on-screen order, as GetNewSectorData does.
    /// </summary>
    public List<string> GetEliteEventIDs()
    {
        List<string> eliteEventIDs = new List<string>();
        foreach (TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI eliteEventButtonUI in eliteEventElementButtonList)
        {
            if (eliteEventButtonUI.gameObject.activeSelf == true)
                eliteEventIDs.Add(eliteEventButtonUI.searchBar.searchInput.text);
        }
        return eliteEventIDs;
    }

    public void SortEliteEventElementList()
    {
        // Reorders the list by each row's sibling index under its parent, so list order matches
        // display order.
        eliteEventElementButtonList = eliteEventElementButtonList.OrderBy(x => x.transform.GetSiblingIndex()).ToList();
    }

    /// <summary>
    /// Builds a custom event from each active row. GetCustomScenarioEvent parses the number fields,
    /// so the rows should pass validation before this runs.
    /// </summary>
    public List<TG_Scenario.TG_CustomScenarioEvent> GetCustomScenarios()
    {
        List<TG_Scenario.TG_CustomScenarioEvent> customScenarioEvents = new List<TG_Scenario.TG_CustomScenarioEvent>();

        foreach (TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI customEventButton in customEventButtonList)
        {
            if (customEventButton.gameObject.activeSelf == true)
                customScenarioEvents.Add(customEventButton.GetCustomScenarioEvent());
        }

        return customScenarioEvents;
    }

    /// <summary>
    /// Builds a new sector from the form. The boss name in the search bar is looked up to get the
    /// stored boss ID, and the single boss event text becomes a one-element list.
    /// </summary>
    public TG_Scenario.TG_SectorData GetNewSectorData()
    {
        SortEliteEventElementList();

        return new TG_Scenario.TG_SectorData()
        {
            sectorDataID = sectorDataIDInputField.text,
            bossID = bossDatabase.GetBossDataByName(bossSearchBar.searchInput.text).BossID,
            bossEventIds = new List<string> { bossEventSearchBar.searchInput.text.ToString()},
            sectorEndEventId = sectorEndEventSearchBar.searchInput.text.ToString(),

            biomeList = biomeHolder.GetBiomeList(),
            
            eliteEventIds = GetEliteEventIDs(),

            customEventList = GetCustomScenarios()
        };
    }

    public void Save()
    {
        // Nothing is built or saved while any field is invalid; the console then shows the errors
        // written by the check.
        if (CheckIfAllFieldIsAllowed() == true)
        {
            TG_Scenario.TG_SectorData newChapterData = GetNewSectorData();

            // The callback receives the previously loaded sector and the new one, so the owner can
            // find and replace the old entry.
            _OnSaveAction(assignedSectorData, newChapterData);
            consoleText.text = "Sector Data Saved";

            // Makes the saved data the new baseline for Revert and Delete.
            assignedSectorData = newChapterData;
        }
    }

    public void Delete()
    {
        // Asks for confirmation through a shared confirmation dialog, and the sector is deleted
        // only if the confirm action runs.
        TG_ConfirmationUI confirmationUI = MyTools_GenericSingleton<TG_ConfirmationUI>.Instance;

        confirmationUI.SetVisibility(true);

        confirmationUI.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext"));
        // On confirm, the delete callback receives the last loaded or saved sector, and then the
        // editor hides.
        confirmationUI.AssignButtonsAction(() => { _OnDeleteAction(assignedSectorData); gameObject.SetActive(false); }, true);
    }

    public void Revert()
    {
        // Discards unsaved edits by reloading the form from the last loaded or saved sector.
        InitSectorData(assignedSectorData);
    }
    #endregion
}
