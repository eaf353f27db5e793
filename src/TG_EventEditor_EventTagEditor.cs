/*
 * Edits the list of tag strings attached to one event, either the event's commands or the
 * requirements of one of its choices, and writes the list back to the event JSON.
 * ShowCommandEditor or ShowRequirementEditor copies the tags into string containers and binds each
 * one to a pooled list button. Picking a button loads its tag into the toggle manager. From then
 * on, each toggle or input change rebuilds the tag string in OnEventTagValueChanged and passes it
 * back to the selected button. The state field decides which toggle groups, description lookup and
 * JSON location apply. isChangingButton stops the rebuild while toggles are being set from a
 * stored tag, and Save refuses the list while any container is flagged invalid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class TG_EventEditor_EventTagEditor : MonoBehaviour
{
    /// <summary>
    /// Lookup tables for search-bar suboptions. They supply the names offered in the search bar and
    /// the IDs appended to the tag.
    /// </summary>
    [SerializeField] private TG_SO_SquadDatabase squadDatabase;
    [SerializeField] private TG_SO_SpellDatabase spellDatabase;
    [SerializeField] private TG_SO_UtilityCardDatabase utilityCardDatabase;
    [SerializeField] private TG_SO_RelicDatabase relicDatabase;


    /// <summary>
    /// COMMAND edits the open event's command list, and REQUIRE edits the requirement list of one
    /// choice of that event.
    /// </summary>
    public enum State
    {
        COMMAND,
        REQUIRE
    }

    public State state = State.COMMAND;

    [Header("Reference")] public TG_JSONManager jsonManager;
    public TG_EventEditor_EventTagEditor_ToggleManager toggleManager;
    public TG_EventTagManager eventTagManager;

    [Header("User Interface")] public Text eventTagInfo;
    public Text consoleText;

    public Button backButton;
    public Button addButton;
    public Button saveButton;
    public Button deleteButton;

    [Header("Command Button Prefab")] public GameObject eventTagEditorButtonPrefab;
    public Transform eventTagEditorListTransform;

    /// <summary>
    /// Pool of list buttons. Entries 0..n-1 are bound, index for index, to the n entries of
    /// eventTagContainerList; any further buttons are hidden spares that AssignEventTagToButton
    /// reuses before instantiating new ones.
    /// </summary>
    private List<TG_EventEditor_EventTagEditorButton> eventTagEditorButtonList = new List<TG_EventEditor_EventTagEditorButton>();

    /// <summary>
    /// Working copies of the open tags, one per visible button; Save reads these to build the JSON
    /// array.
    /// </summary>
    private List<TG_EventTagStringContainer> eventTagContainerList = new List<TG_EventTagStringContainer>();

    /// <summary>
    /// Button whose tag the toggles are editing. It is null after HideEditor or a delete, yet
    /// OnCommandTagChanged, OnRequirementTagChanged and DeleteEventTagInCurrentEvent dereference
    /// it.
    /// </summary>
    private TG_EventEditor_EventTagEditorButton currentEventTagEditorButton;

    private TG_Event currentEvent;
    private TG_Event.EventChoice currentEventChoice;

    /// <summary>
    /// Tags given to a newly added entry, in the same underscore-joined form that
    /// OnEventTagValueChanged builds.
    /// </summary>
    private string defaultCommand = "GET_Souls_Flat_0";
    private string defaultRequire = "HAVE_Souls_More_100";

    /// <summary>
    /// While true, OnEventTagValueChanged does nothing, so toggles that move while a stored tag or
    /// a new list is being loaded cannot overwrite the selected button's tag.
    /// </summary>
    private bool isChangingButton = false;

    /// <summary>
    /// Set by the Show methods and run by HideEditor before the editor closes.
    /// </summary>
    private Action onBackButtonClicked;

    private void Start()
    {
        backButton.onClick.AddListener(HideEditor);
        saveButton.onClick.AddListener(Save);
        deleteButton.onClick.AddListener(DeleteEventTagInCurrentEvent);
        addButton.onClick.AddListener(AddEventTag);
    }

    public void Init()
    {
        // Passes OnEventTagValueChanged to the toggle manager, so this must run before toggle
        // edits can reach the editor.
        toggleManager.Init(OnEventTagValueChanged);
    }

    /// <summary>
    /// Rebuilds the tag from the active toggle of the type, target and option groups for the
    /// current state, then passes it to the state's handler. The form is type_target_option,
    /// followed by _X and _Y for input options or by _ID for search-bar options. Example: toggles
    /// GET, Souls and Flat with X input 0 give GET_Souls_Flat_0, which is the default command.
    /// </summary>
    public void OnEventTagValueChanged()
    {
        TG_EventEditor_EventTagEditor_Toggle typeToggle = null;
        TG_EventEditor_EventTagEditor_Toggle targetToggle = null;
        TG_EventEditor_EventTagEditor_Toggle subOptionToggle = null;

        if (state == State.COMMAND)
        {
            typeToggle = toggleManager.commandTypeGroup.GetActiveToggle();
            targetToggle = toggleManager.commandTargetGroup.GetActiveToggle();
            subOptionToggle = toggleManager.commandOptionGroup.GetActiveToggle();
        }
        else if (state == State.REQUIRE)
        {
            typeToggle = toggleManager.requirementTypeGroup.GetActiveToggle();
            targetToggle = toggleManager.requirementTargetGroup.GetActiveToggle();
            subOptionToggle = toggleManager.requirementOptionGroup.GetActiveToggle();
        }


        if (!isChangingButton)
        {
            //Generate eventTag string
            string eventTagString = "";


            eventTagString += typeToggle._eventTag;
            eventTagString += "_";

            eventTagString += targetToggle._eventTag;
            eventTagString += "_";

            eventTagString += subOptionToggle._eventTag;
            // Empty inputs add nothing. Y is read only when the option also shows X, so an empty X
            // with Y filled in gives option_Y.
            if (subOptionToggle._showXInput)
            {
                if (!string.IsNullOrEmpty(subOptionToggle.xInput.text))
                {
                    eventTagString += "_";
                    eventTagString += subOptionToggle.xInput.text;
                }

                if (subOptionToggle._showYInput)
                {
                    if (!string.IsNullOrEmpty(subOptionToggle.yInput.text))
                    {
                        eventTagString += "_";
                        eventTagString += subOptionToggle.yInput.text;
                    }
                }
            }
            else if (subOptionToggle._showSearchBar)
            {
                // The target tag picks the database. The bar's list is reset to that database's
                // names on every change, and the typed name adds an ID only when the lookup finds
                // a match, so an unknown name leaves the tag ending at the suboption.
                if (targetToggle._eventTag == "Squad")
                {
                    subOptionToggle.searchBar.Init(squadDatabase.GetCardNameStringList());
                    if (!string.IsNullOrEmpty(subOptionToggle.searchBar.searchInput.text))
                    {
                        TG_SO_CardData squadData = squadDatabase.GetCardDataByName(subOptionToggle.searchBar.searchInput.text);
                        if (squadData != null)
                        {
                            eventTagString += "_";
                            eventTagString += squadData.CardID;
                        }

                        // The bar's own check runs whether or not the lookup found a match.
                        subOptionToggle.searchBar.CheckIfValueIsAllowed();
                    }
                }

                if (targetToggle._eventTag == "Spell")
                {
                    subOptionToggle.searchBar.Init(spellDatabase.GetCardNameStringList());
                    if (!string.IsNullOrEmpty(subOptionToggle.searchBar.searchInput.text))
                    {
                        TG_SO_CardData spellData = spellDatabase.GetCardDataByName(subOptionToggle.searchBar.searchInput.text);
                        if (spellData != null)
                        {
                            eventTagString += "_";
                            eventTagString += spellData.CardID;
                        }

                        subOptionToggle.searchBar.CheckIfValueIsAllowed();
                    }
                }

                if (targetToggle._eventTag == "Utility")
                {
                    subOptionToggle.searchBar.Init(utilityCardDatabase.GetCardNameStringList());
                    if (!string.IsNullOrEmpty(subOptionToggle.searchBar.searchInput.text))
                    {
                        TG_SO_CardData utilityCardData = utilityCardDatabase.GetCardDataByName(subOptionToggle.searchBar.searchInput.text);
                        if (utilityCardData != null)
                        {
                            eventTagString += "_";
                            eventTagString += utilityCardData.CardID;
                        }

                        subOptionToggle.searchBar.CheckIfValueIsAllowed();
                    }
                }

                if (targetToggle._eventTag == "Relic")
                {
                    // Relics use the player name list and lookup, unlike the three card databases
                    // above.
                    subOptionToggle.searchBar.Init(relicDatabase.GetRelicNameStringList_Player());
                    if (!string.IsNullOrEmpty(subOptionToggle.searchBar.searchInput.text))
                    {
                        TG_SO_RelicData relicData = relicDatabase.GetRelicDataByName_Player(subOptionToggle.searchBar.searchInput.text);
                        if (relicData != null)
                        {
                            eventTagString += "_";
                            eventTagString += relicData.RelicID;
                        }

                        subOptionToggle.searchBar.CheckIfValueIsAllowed();
                    }
                }
            }

            if (state == State.COMMAND)
            {
                OnCommandTagChanged(eventTagString);
            }
            else if (state == State.REQUIRE)
            {
                OnRequirementTagChanged(eventTagString);
            }
        }
    }

    /// <summary>
    /// Shows the tag and its description in the info panel, or a red ERROR when the tag manager
    /// returns ERRORSTRING. It then hands the tag, description and validity flag to the selected
    /// button.
    /// </summary>
    public void OnCommandTagChanged(string commandString)
    {
        string infoString = "Command Info String : \n";
        infoString += commandString;
        infoString += "\n";

        infoString += "Command Effect : \n";
        string desc = "";
        desc = eventTagManager.GetCommandTagDesc(commandString, "");


        bool isValidString = true;
        if (desc == TG_EventTagManager.ERRORSTRING)
        {
            isValidString = false;
            infoString += "<b><color=red>ERROR</color></b>";
        }
        else
        {
            infoString += desc;
        }

        eventTagInfo.text = infoString;

        currentEventTagEditorButton.ChangeCurrentEventTag(commandString, desc, isValidString);
    }

    /// <summary>
    /// Requirement counterpart of OnCommandTagChanged, using the requirement description lookup
    /// instead.
    /// </summary>
    public void OnRequirementTagChanged(string requirementString)
    {
        string infoString = "Requirement Info String : \n";
        infoString += requirementString;
        infoString += "\n";

        infoString += "Requirement Detail : \n";
        string desc = eventTagManager.GetRequirementTagDesc(requirementString, "");
        bool isValidString = true;
        if (desc == TG_EventTagManager.ERRORSTRING)
        {
            isValidString = false;
            infoString += "<b><color=red>ERROR</color></b>";
        }
        else
        {
            infoString += desc;
        }

        eventTagInfo.text = infoString;

        currentEventTagEditorButton.ChangeCurrentEventTag(requirementString, desc, isValidString);
    }

    /// <summary>
    /// Opens the editor on targetEvent's commands with isChangingButton set, so toggles moved
    /// during setup do not rewrite tags. With at least one tag, the first button is invoked to
    /// select it. With none, nothing is selected, so the guard is cleared here and the delete
    /// button, the command toggles and the info text are hidden or cleared.
    /// </summary>
    public void ShowCommandEditor(TG_Event targetEvent, Action backAction = null)
    {
        onBackButtonClicked = backAction;
        isChangingButton = true;
        gameObject.SetActive(true);
        state = State.COMMAND;

        currentEvent = targetEvent;

        int buttonIndex = 0;

        eventTagContainerList.Clear();
        // Each stored command gets its own container and the button at the same index. buttonIndex
        // ends equal to the command count, which is where hiding of spare buttons starts.
        for (buttonIndex = 0; buttonIndex < currentEvent.eventCommands.Count; buttonIndex++)
        {
            TG_EventTagStringContainer container = new TG_EventTagStringContainer(currentEvent.eventCommands[buttonIndex]);
            eventTagContainerList.Add(container);
            AssignEventTagToButton(buttonIndex, container);
        }

        //Hide unused target button
        for (int i = buttonIndex; i < eventTagEditorButtonList.Count; i++)
        {
            HideEventTagButtonByIndex(i);
        }

        toggleManager.ToggleRequirementGroupVisibility(false);

        if (eventTagContainerList.Count > 0)
        {
            toggleManager.ToggleCommandGroupVisibility(true);
            eventTagEditorButtonList[0].Invoke();
        }
        else
        {
            deleteButton.gameObject.SetActive(false);
            toggleManager.ToggleCommandGroupVisibility(false);
            eventTagInfo.text = "";
            isChangingButton = false;
        }

        // Keeps the add button after every list button, including buttons instantiated just now.
        addButton.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Follows the same flow as ShowCommandEditor for the requirement tags of targetEventChoice.
    /// currentEventChoice is also how Save finds the choice in the JSON.
    /// </summary>
    public void ShowRequirementEditor(TG_Event targetEvent, TG_Event.EventChoice targetEventChoice, Action backAction = null)
    {
        onBackButtonClicked = backAction;
        isChangingButton = true;
        gameObject.SetActive(true);
        state = State.REQUIRE;

        currentEvent = targetEvent;
        currentEventChoice = targetEventChoice;

        int buttonIndex = 0;

        eventTagContainerList.Clear();
        for (buttonIndex = 0; buttonIndex < currentEventChoice.requirementTags.Count; buttonIndex++)
        {
            TG_EventTagStringContainer container = new TG_EventTagStringContainer(currentEventChoice.requirementTags[buttonIndex]);
            eventTagContainerList.Add(container);
            AssignEventTagToButton(buttonIndex, container);
        }

        //Hide unused target button
        for (int i = buttonIndex; i < eventTagEditorButtonList.Count; i++)
        {
            HideEventTagButtonByIndex(i);
        }

        toggleManager.ToggleCommandGroupVisibility(false);

        if (eventTagContainerList.Count > 0)
        {
            toggleManager.ToggleRequirementGroupVisibility(true);
            eventTagEditorButtonList[0].Invoke();
        }
        else
        {
            deleteButton.gameObject.SetActive(false);
            toggleManager.ToggleRequirementGroupVisibility(false);
            eventTagInfo.text = "";
            isChangingButton = false;
        }

        addButton.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Runs the caller's back action first and then closes. Because the selected button is cleared,
    /// edits reach no button until a selection sets one again.
    /// </summary>
    public void HideEditor()
    {
        onBackButtonClicked?.Invoke();
        gameObject.SetActive(false);
        consoleText.text = "";
        currentEventTagEditorButton = null;
    }


    /// <summary>
    /// Binds a container to the pooled button at buttonIndex, or instantiates one when the pool is
    /// too short. The shown callers pass indices in order, so a missing index always equals the
    /// pool count and the new button lands at that index. Description and validity are worked out
    /// from the stored tag.
    /// </summary>
    public TG_EventEditor_EventTagEditorButton AssignEventTagToButton(int buttonIndex, TG_EventTagStringContainer eventTagContainer)
    {
        TG_EventEditor_EventTagEditorButton curEventTagEditorButton;
        if (eventTagEditorButtonList.Count <= buttonIndex)
        {
            TG_EventEditor_EventTagEditorButton newCommandButton = Instantiate(eventTagEditorButtonPrefab, eventTagEditorListTransform).GetComponent<TG_EventEditor_EventTagEditorButton>();
            eventTagEditorButtonList.Add(newCommandButton);
            curEventTagEditorButton = newCommandButton;
        }
        else
        {
            ShowEventTagButtonByIndex(buttonIndex);

            curEventTagEditorButton = eventTagEditorButtonList[buttonIndex];
        }

        string desc = "";
        if (state == State.COMMAND)
        {
            //Get command data
            desc = eventTagManager.GetCommandTagDesc(eventTagContainer.eventTag, "");
        }
        else if (state == State.REQUIRE)
        {
            //Get requirement data
            desc = eventTagManager.GetRequirementTagDesc(eventTagContainer.eventTag, "");
        }

        bool isValidString = true;
        if (desc == TG_EventTagManager.ERRORSTRING)
        {
            isValidString = false;
        }


        // The lambda captures this particular button, so a click selects exactly the button that
        // was clicked.
        curEventTagEditorButton.Init(eventTagContainer, desc, isValidString, () => { SelectEventTag(curEventTagEditorButton); });


        return curEventTagEditorButton;
    }


    /// <summary>
    /// Makes the button current, shows the state's toggle groups and loads its tag into them under
    /// the isChangingButton guard. It then calls OnEventTagValueChanged once with the settled
    /// toggles, which rebuilds the tag and refreshes the info text and the button.
    /// </summary>
    public void SelectEventTag(TG_EventEditor_EventTagEditorButton selectedEventTagEditorButton)
    {
        isChangingButton = true;
        currentEventTagEditorButton = selectedEventTagEditorButton;

        if (state == State.COMMAND)
        {
            toggleManager.ToggleCommandGroupVisibility(true);
            toggleManager.ApplyCommand(selectedEventTagEditorButton.eventTagStringContainer.eventTag);
            isChangingButton = false;
        }
        else
        {
            toggleManager.ToggleRequirementGroupVisibility(true);
            toggleManager.ApplyRequirements(selectedEventTagEditorButton.eventTagStringContainer.eventTag);
            isChangingButton = false;
        }


        OnEventTagValueChanged();

        deleteButton.gameObject.SetActive(true);
    }

    public void ShowEventTagButtonByIndex(int index)
    {
        if (eventTagEditorButtonList.Count > index)
        {
            eventTagEditorButtonList[index].gameObject.SetActive(true);
        }
    }

    public void HideEventTagButtonByIndex(int index)
    {
        if (eventTagEditorButtonList.Count > index)
        {
            eventTagEditorButtonList[index].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Appends a container holding the state's default tag. It binds the container to the next free
    /// button, at index Count - 1 once the container is added, and invokes that button so the new
    /// entry becomes selected.
    /// </summary>
    public void AddEventTag()
    {
        string curDefaultString = "";
        if (state == State.COMMAND)
        {
            curDefaultString = defaultCommand;
        }
        else if (state == State.REQUIRE)
        {
            curDefaultString = defaultRequire;
        }

        TG_EventTagStringContainer container = new TG_EventTagStringContainer(curDefaultString);
        eventTagContainerList.Add(container);

        currentEventTagEditorButton = AssignEventTagToButton(eventTagContainerList.Count - 1, container);
        currentEventTagEditorButton.Invoke();

        addButton.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Removes the selected tag. Its button moves from its slot to the end of the pool and is
    /// hidden, so the remaining active buttons still line up index by index with
    /// eventTagContainerList, and AddEventTag reuses spares from the end. Nothing is selected
    /// afterwards, so the delete button, the toggle group and the info text are hidden or cleared.
    /// </summary>
    public void DeleteEventTagInCurrentEvent()
    {
        eventTagContainerList.Remove(currentEventTagEditorButton.eventTagStringContainer);


        eventTagEditorButtonList.Remove(currentEventTagEditorButton);
        eventTagEditorButtonList.Add(currentEventTagEditorButton);
        currentEventTagEditorButton.eventTagStringContainer = null;

        currentEventTagEditorButton.gameObject.SetActive(false);
        // Moves the hidden button in the hierarchy next to the add button, in line with its new
        // place at the end of the pool.
        currentEventTagEditorButton.transform.SetSiblingIndex(addButton.transform.GetSiblingIndex() - 1);
        currentEventTagEditorButton = null;

        deleteButton.gameObject.SetActive(false);
        if (state == State.COMMAND)
        {
            toggleManager.ToggleCommandGroupVisibility(false);
        }
        else if (state == State.REQUIRE)
        {
            toggleManager.ToggleRequirementGroupVisibility(false);
        }

        eventTagInfo.text = "";
    }

    /// <summary>
    /// Writes the open list only when no container is flagged invalid. The module's event_content
    /// text is parsed fresh each time. The list goes to data[event_id].command or to the require
    /// array of the choice with a matching choice_id, the in-memory data is updated through
    /// jsonManager, and the whole JSON is saved to the base or mod file.
    /// </summary>
    public void Save()
    {
        //EVDEFEN: Check illegal string
        bool canSave = true;
        for (int i = 0; i < eventTagContainerList.Count; i++)
        {
            if (!eventTagContainerList[i].isValidString)
            {
                canSave = false;
                break;
            }
        }


        if (canSave)
        {
            string eventID = currentEvent.event_id;
            
            JSONNode jsonNode = JSON.Parse(TG_EventEditor.targetModule.event_content_Asset.text);

            List<string> commandList = new List<string>();

            if (eventTagContainerList.Count > 0)
            {
                JSONArray jsonArray = new JSONArray();
                for (int i = 0; i < eventTagContainerList.Count; i++)
                {
                    string eventTag = eventTagContainerList[i].eventTag;
                    // Empty tags are skipped. If every entry is empty, an empty array is still
                    // written, whereas an empty container list removes the key in the branch
                    // below.
                    if (!string.IsNullOrEmpty(eventTag))
                    {
                        jsonArray.Add(eventTag);

                        commandList.Add(eventTag);
                    }
                }

                if (state == State.COMMAND)
                {
                    jsonNode["data"][eventID]["command"] = jsonArray;
                }
                else if (state == State.REQUIRE)
                {
                    JSONNode choiceJson = jsonNode["data"][eventID]["choice"];
                    // Only the first choice with a matching choice_id is changed. If none matches,
                    // the JSON is left as it was, but the in-memory requirement list is still
                    // replaced.
                    for (int j = 0; j < choiceJson.Count; j++)
                    {
                        if (choiceJson[j]["choice_id"] == currentEventChoice.choiceID)
                        {
                            choiceJson[j]["require"] = jsonArray;
                            break;
                        }
                    }

                    currentEventChoice.requirementTags = new List<string>(commandList);
                }
            }
            else
            {
                if (state == State.COMMAND)
                {
                    if (jsonNode["data"][eventID]["command"] != null)
                    {
                        jsonNode["data"][eventID].Remove("command");
                    }
                }
                else if (state == State.REQUIRE)
                {
                    JSONNode choiceJson = jsonNode["data"][eventID]["choice"];
                    for (int j = 0; j < choiceJson.Count; j++)
                    {
                        if (choiceJson[j]["choice_id"] == currentEventChoice.choiceID)
                        {
                            choiceJson[j].Remove("require");
                            break;
                        }
                    }
                    
                    currentEventChoice.requirementTags.Clear();
                }
            }

            if (state == State.COMMAND)
            {
                jsonManager.ModifyCommandInDatabase(eventID, commandList);
            }
            else if(state == State.REQUIRE)
            {
                jsonManager.ModifyChoiceRequirementInDatabase(eventID, currentEventChoice.choiceID, commandList);
            }

            //EVDEFEN: Save to file
            if (TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.BASE)
            {
                TG_EditorUtility.SaveTextFile_Base(TG_EventEditor.targetModule.event_content_Asset, jsonNode.ToString());
            }
            else if (TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.MOD)
            {
                // Mod saves go to json/event_content.json inside the module's mod folder.
                string path = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_EventEditor.targetModule.mod_folderPath, "json", "event_content.json"), jsonNode.ToString());
                TG_EventEditor.targetModule.event_content_Asset = new TextAsset(path);
            }

            consoleText.text = "Command Saved";
        }
        else
        {
            consoleText.text = "<b><color=red>MUST NOT HAVE ERRORS!</color></b>";
        }
    }
}
