/*
 * One custom event row in the sector editor, with a Y index field, a sector number field, an event
 * search bar and one toggle per commander. Awake builds the commander toggles and the event
 * choices once. Init then loads an event into the row and can be called again when the row is
 * reused. CheckIfInputValuesAreCorrect reports problems as text, and GetCustomScenarioEvent turns
 * the fields back into an event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI : MonoBehaviour
{
    [SerializeField] public TG_SO_CommanderDatabase commanderDatabase = null;
    [SerializeField] public TG_SO_EventDatabase eventDatabase = null;

    [SerializeField] public InputField sectorYIndexNumInputField = null;
    [SerializeField] public InputField sectorNumInputField = null;
    [SerializeField] public TG_EventEditor_SearchBar targetEventIDSearchBar = null;

    /// <summary>
    /// Built once in Awake with one toggle per commander in the database; Init and
    /// GetCommanderIDStringList both work from this list.
    /// </summary>
    [SerializeField] List<TG_ScenarioEditor_SectorDataEditorUI_CommanderToggle> commanderToggleList = new List<TG_ScenarioEditor_SectorDataEditorUI_CommanderToggle>();
    [SerializeField] public GameObject commanderTogglePrefab = null;
    [SerializeField] public Transform commanderToggleHolder = null;

    [SerializeField] public Button deleteButton = null;
    public System.Action<TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI> _OnDeleteButtonAction;

    void Awake()
    {
        deleteButton.onClick.AddListener(OnDeleteButtonClicked);
        InitCommanderToggleUI();

        targetEventIDSearchBar.Init(eventDatabase.GetAllEventPassagesID());
    }

    /// <summary>
    /// Replaces the delete callback and every field, so a reused row keeps nothing from its
    /// previous event.
    /// </summary>
    public void Init(TG_Scenario.TG_CustomScenarioEvent customEvent, Action<TG_ScenarioEditor_SectorDataEditorUI_CustomEventPerYDataUI> onDeleteAction)
    {
        _OnDeleteButtonAction = onDeleteAction;

        sectorYIndexNumInputField.text = customEvent.index.ToString();
        sectorNumInputField.text = customEvent.sectorNum.ToString();

        targetEventIDSearchBar.SetInputValue(customEvent.event_id);

        List<string> commanderIDList = customEvent.commanderIdList;
        // Turns each toggle on only if its commander ID is in the event's list. An ID with no
        // matching toggle cannot be shown and is not returned by GetCommanderIDStringList.
        foreach (TG_ScenarioEditor_SectorDataEditorUI_CommanderToggle commanderToggle in commanderToggleList)
        {
            if (commanderIDList.Contains(commanderToggle.assignedCommanderData.commanderID))
                commanderToggle.toggle.isOn = true;
            else
                commanderToggle.toggle.isOn = false;
        }
    }

    public void InitCommanderToggleUI()
    {
        List<TG_SO_CommanderData> dataList = commanderDatabase.GetAllCommanderData();

        foreach (TG_SO_CommanderData data in dataList)
        {
            TG_ScenarioEditor_SectorDataEditorUI_CommanderToggle toggle = GameObject.Instantiate(commanderTogglePrefab, commanderToggleHolder).GetComponent<TG_ScenarioEditor_SectorDataEditorUI_CommanderToggle>();
            toggle.Init(data);

            commanderToggleList.Add(toggle);
        }      
    }

    public void OnDeleteButtonClicked()
    {
        if (_OnDeleteButtonAction != null)
            _OnDeleteButtonAction(this);
    }

    /// <summary>
    /// A blank number field falls back to 1. Any other text goes through int.Parse, which throws on
    /// non-numeric input, so rows are validated before this is called.
    /// </summary>
    public TG_Scenario.TG_CustomScenarioEvent GetCustomScenarioEvent()
    {
        string id = targetEventIDSearchBar.searchInput.text;

        int yIndex = 1;
        if (!string.IsNullOrEmpty(sectorYIndexNumInputField.text))
            yIndex = int.Parse(sectorYIndexNumInputField.text);

        int newSecNum = 1;
        if (!string.IsNullOrEmpty(sectorNumInputField.text))
            newSecNum = int.Parse(sectorNumInputField.text);

        return new TG_Scenario.TG_CustomScenarioEvent(yIndex, newSecNum, id, GetCommanderIDStringList());
    }

    /// <summary>
    /// Collects the IDs of commanders whose toggles are on, in toggle order.
    /// </summary>
    public List<string> GetCommanderIDStringList()
    {
        List<string> commanderIdStringList = new List<string>();
        foreach (TG_ScenarioEditor_SectorDataEditorUI_CommanderToggle commanderToggle in commanderToggleList)
        {
            if (commanderToggle.toggle.isOn == true)
                commanderIdStringList.Add(commanderToggle.assignedCommanderData.commanderID);
        }

        return commanderIdStringList;
    }

    /// <summary>
    /// Returns an empty string when the row is valid, otherwise one line per problem. Both number
    /// fields must parse as integers of at least 1: "3" passes, while "", "0", "-2" and "x" fail.
    /// </summary>
    public string CheckIfInputValuesAreCorrect()
    {
        string errors = "";
        if (targetEventIDSearchBar.IsInputValid() == false)
        {
            targetEventIDSearchBar.CheckIfValueIsAllowed();
            errors += "Custom event for " + targetEventIDSearchBar.searchInput.text + " not found!\n";
        }

        string sectorYIndexNum = sectorYIndexNumInputField.text;
        if (string.IsNullOrEmpty(sectorYIndexNum) || !int.TryParse(sectorYIndexNum, out int sectorYIndexValue) || sectorYIndexValue <= 0)
        {
            errors += "Sector Y Index for " + targetEventIDSearchBar.searchInput.text + " must be at least 1!\n";
        }

        string sectorNum = sectorNumInputField.text;
        if (string.IsNullOrEmpty(sectorNum) || !int.TryParse(sectorNum, out int sectorNumValue) || sectorNumValue <= 0)
        {
            errors += "Sector Number for " + targetEventIDSearchBar.searchInput.text + " must be at least 1!\n";
        }

        return errors;
    }
}
