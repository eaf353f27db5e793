/*
 * Edits one event choice on a working copy and writes it back only when saved. ShowEditor copies
 * the choice, fills the text editor, the tag toggles, the requirement list and the target events
 * manager from the copy, and then shows the panel. The requirement editor and the target events
 * manager change the copy and call back here, and those callbacks refresh the preview text and the
 * choice button. SaveChoice copies the working choice into the original, writes its text through
 * the JSON manager, and then runs the save callback given to Init. Init and ShowEditor must both
 * run before any button is used.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_EventEditor_ChoiceEditor : MonoBehaviour
{
    // ====================  Variables (Current Event, Event Choice)  ==================== //
    TG_EventChoiceButton currentEventChoiceButton;
    /// <summary>
    /// Set by ShowEditor. The requirement editor opened from Start uses it, so clicking that button
    /// before ShowEditor passes null.
    /// </summary>
    TG_Event currentEvent;
    /// <summary>
    /// The choice being edited. It is changed only in SaveChoice, through ModifyEventChoice.
    /// </summary>
    TG_Event.EventChoice currentEventChoice;
    /// <summary>
    /// The working copy that every edit goes to. ShowEditor builds it, and SaveChoice merges it
    /// into currentEventChoice.
    /// </summary>
    TG_Event.EventChoice tempEventChoice;


    // ====================    Scripts Required (ChoiceEditor)     ==================== //
    // ====================           User Interface               ==================== //
    [SerializeField] TG_EventEditor_EventTagEditor requirementEditor; // * (Parent UI is in RequirementListHolder)
    [SerializeField] TG_EventEditor_ChoiceEditor_TextContentEditor choiceTextContentEditor; // * (Parent UI is in DialogHolder)
    [SerializeField] TG_EventEditor_ChoiceEditor_TargetEventsManager targetEventsManager; // * (Parent UI is in TargetEventsHolder)
    [Header("User Interface")]
    public Button deleteChoiceButton;
    public Button saveChoiceButton;
    public Button backButton;

    [Header("Scriptable Object")]
    [SerializeField] TG_EventTagManager eventTagManager;
    [SerializeField] TG_SO_Settings SO_Settings;

    [Header("Scene References")]
    [SerializeField] TG_JSONManager jsonManager;
    // ==================== List (Requirement List) ==================== //
    [Header("Requirement List")]
    [SerializeField] GameObject requirementListElementPrefab;
    [SerializeField] Transform requirementListHolder;
    /// <summary>
    /// A pool of requirement rows that is reused across ShowEditor calls. Only the first
    /// requirementTags.Count rows are active.
    /// </summary>
    List<TG_EventEditor_RequirementListElement> requirementListElementObjectList = new List<TG_EventEditor_RequirementListElement>();

    // ==================== Edit Requirement UI (Requirement List UI) ==================== //
    [Header("Requirement List UI")]
    [SerializeField] Button editRequirementsButton;

    void Start()
    {
        backButton.onClick.AddListener(HideEditor);
        saveChoiceButton.onClick.AddListener(SaveChoice);
        deleteChoiceButton.onClick.AddListener(DeleteChoice);
        // Buttons
        editRequirementsButton.onClick.AddListener(() =>
        {
            // Show requirement editor
            requirementEditor.ShowRequirementEditor(currentEvent, tempEventChoice, () =>
            {
                // Show Requirement List
                ShowRequirementList(tempEventChoice.requirementTags);
                // After the requirement editor closes, both the list and the texts are rebuilt so
                // that the preview and the choice button reflect the new requirement tags.
                ChangeChoiceTextByEventTag(choiceTextContentEditor.textContentEditor.editorPreviewText, choiceTextContentEditor.GetChoiceStringResult());
            });
        });
    }

    private Action _onSaveChoiceAction;
    private Action<TG_EventChoiceButton> _onDeleteChoiceAction;
    /// <summary>
    /// The callbacks are called with ?., so if Init was never called, saving and deleting still run
    /// without notifying anyone.
    /// </summary>
    public void Init(Action onSaveChoiceAction, Action<TG_EventChoiceButton> onDeleteChoiceAction)
    {
        _onSaveChoiceAction = onSaveChoiceAction;
        _onDeleteChoiceAction = onDeleteChoiceAction;
    }

    /// <summary>
    /// The target events are copied by hand into new TargetEvent objects that hold the same id and
    /// chance. Editing rows, adding or deleting then changes only the copy, and the original choice
    /// keeps its targets until SaveChoice.
    /// </summary>
    public void ShowEditor(TG_Event targetEvent, TG_Event.EventChoice targetEventChoice, TG_EventChoiceButton targetEventChoiceButton)
    {
        // Set event and choice
        currentEventChoice = targetEventChoice;
        TG_Event.EventChoice eventChoice = new TG_Event.EventChoice();
        eventChoice.choiceID = targetEventChoice.choiceID;
        // Add requirement tags
        eventChoice.AddRequirementTagsBulk(targetEventChoice.requirementTags);
        // Add choice
        eventChoice.choiceDialog.AddContentBulk(targetEventChoice.choiceDialog.m_ContentTextList);
        // The translation type and key are copied so that the text editor and SaveChoice's branch
        // on "mod" or "I2" see the choice's current mode.
        eventChoice.choiceDialog.ChangeTranslationType(targetEventChoice.choiceDialog.m_TranslationType);
        eventChoice.choiceDialog.ChangeTranslationKey(targetEventChoice.choiceDialog.m_TranslationKey);
        // Add target events
        List<TG_Event.TargetEvent> targetEventList = new List<TG_Event.TargetEvent>();
        for (int i = 0; i < targetEventChoice.targetEvents.Count; i++)
        {
            TG_Event.TargetEvent targetEventTemp = new TG_Event.TargetEvent();
            targetEventTemp.targetEventId = targetEventChoice.targetEvents[i].targetEventId;
            targetEventTemp.chance = targetEventChoice.targetEvents[i].chance;
            targetEventList.Add(targetEventTemp);
        }
        eventChoice.AddTargetEventBulk(targetEventList);

        currentEvent = targetEvent;
        tempEventChoice = eventChoice;
        currentEventChoiceButton = targetEventChoiceButton;


        // Assign edit content string to EditorPreviewText
        choiceTextContentEditor.textContentEditor.AssignOnInputValueChangedAction(() =>
        {
            ChangeChoiceTextByTextContent();
        });
        // The full stored string is read in the current I2 language and still holds its tag
        // markers. The toggles are set from it before the markers are stripped.
        string choiceString = eventChoice.choiceDialog.GetContent(I2.Loc.LocalizationManager.CurrentLanguageCode);
        // Toggles are set here before AssignOnToggleValueChanged runs, and the text editor
        // suppresses its own callback while initialising, so loading a choice does not trigger a
        // preview refresh.
        choiceTextContentEditor.InitEditorContent(choiceString);
        choiceTextContentEditor.AssignOnToggleValueChanged(() =>
        {
            ChangeChoiceTextByTextContent();
        });
        // The markers are removed because GetChoiceStringResult adds them back from the toggles.
        // For example, "Open door[COMMAND]" turns the command toggle on, puts "Open door" in the
        // editor, and rebuilds to "Open door[COMMAND]".
        choiceString = choiceString.Replace("[REQUIRE]", "");
        choiceString = choiceString.Replace("[COMMAND]", "");
        choiceTextContentEditor.textContentEditor.InitEditorContent(choiceString, eventChoice.choiceDialog.m_TranslationType, eventChoice.choiceDialog.m_TranslationKey);

        // Init Edit Event Requirement List
        ShowRequirementList(tempEventChoice.requirementTags);
        // Init Target Editor 
        targetEventsManager.Init(eventChoice, () => {
            // Target events that are added, deleted or changed refresh both the preview and the
            // choice button, because GetChoiceContent is given the working choice and its targets.
            ChangeChoiceTextByEventTag(choiceTextContentEditor.textContentEditor.editorPreviewText, choiceTextContentEditor.GetChoiceStringResult());
        });

        gameObject.SetActive(true);
    }
    /// <summary>
    /// Only deactivates the panel. The working copy and the pooled rows stay as they are until the
    /// next ShowEditor.
    /// </summary>
    public void HideEditor()
    {
        gameObject.SetActive(false);
    }
    // When enter new EditField content string
    public void ChangeChoiceTextByTextContent()
    {
        // Change text result by sum of target event chance
        if (targetEventsManager.IsAllTargetEventsInputValid())
        {
            // This refreshes only the preview. Unlike ChangeChoiceTextByEventTag, it leaves the
            // choice button text alone while typing.
            string contentString = choiceTextContentEditor.GetChoiceStringResult();
            Text displayText = choiceTextContentEditor.textContentEditor.editorPreviewText;
            TG_EventTagManager.ChoiceContent choiceContent = eventTagManager.GetChoiceContent(contentString, tempEventChoice, 0, 0, "");
            displayText.text = choiceContent.choiceTextString;
        }
    }
    public void ChangeChoiceTextByEventTag(Text targetText, string contentString)
    {
        // Change text result by sum of target event chance
        if (targetEventsManager.IsAllTargetEventsInputValid())
        {
            TG_EventTagManager.ChoiceContent choiceContent = eventTagManager.GetChoiceContent(contentString, tempEventChoice, 0, 0, "");
            targetText.text = choiceContent.choiceTextString;
            currentEventChoiceButton.buttonText.text = choiceContent.choiceTextString;
        }
    }


    /// <summary>
    /// Removing the choice is left to the callback, which receives the button. The panel then hides
    /// whether or not a callback was set.
    /// </summary>
    public void DeleteChoice()
    {
        _onDeleteChoiceAction?.Invoke(currentEventChoiceButton);
        HideEditor();
    }
    /// <summary>
    /// Order matters here. The original choice takes the working copy first, and the text is then
    /// written for the copy's choiceID. The panel stays open after saving.
    /// </summary>
    public void SaveChoice()
    {
        // Save choice to JSON list
        currentEventChoice.ModifyEventChoice(tempEventChoice);
        // Saving to current text content to JSON
        string contentString = choiceTextContentEditor.GetChoiceStringResult();
        // Save new string to JSON list
        if (choiceTextContentEditor.textContentEditor.GetTranslationType() == "mod")
        {
            // In "mod" mode the text is written twice: once by choice ID and once against the
            // working choice, both in the current settings language.
            jsonManager.ModifyTextContent_Mod(tempEventChoice.choiceID, contentString, SO_Settings.m_CurrentLanguage._LangCode);
            jsonManager.ModifyEventChoiceTextContent_Mod(tempEventChoice, contentString, SO_Settings.m_CurrentLanguage._LangCode, tempEventChoice.choiceID);
        }
        else if (choiceTextContentEditor.textContentEditor.GetTranslationType() == "I2")
        {
            // In "I2" mode only the key typed in the I2 key field is stored, not the text. Any
            // other translation type writes no text.
            jsonManager.ModifyEventChoiceTextContent_I2(tempEventChoice, choiceTextContentEditor.textContentEditor.translationI2KeyInputField.text);
        }
        // Change button text string after save
        TG_EventTagManager.ChoiceContent choiceContent = eventTagManager.GetChoiceContent(contentString, tempEventChoice, 0, 0, "");
        currentEventChoiceButton.buttonText.text = choiceContent.choiceTextString;

        _onSaveChoiceAction?.Invoke();
    }
    /// <summary>
    /// Reuses pooled rows. For example, 2 tags with 4 pooled rows fill rows 0 and 1 and hide rows 2
    /// and 3, while 5 tags with 3 rows fill those 3 and instantiate 2 more.
    /// </summary>
    public void ShowRequirementList(List<string> requirementTags)
    {
        int buttonIndex;
        for (buttonIndex = 0; buttonIndex < requirementTags.Count; buttonIndex++)
        {
            // Descriptions are looked up by language name, not by the language code that
            // ShowEditor uses for the dialog text.
            string requirementString = eventTagManager.GetRequirementTagDesc(requirementTags[buttonIndex], SO_Settings.m_CurrentLanguage._LangName);
            requirementString = "<color=red>[" + requirementString + "]</color>";
            AssignRequirements(buttonIndex, requirementString);
        }
        // Hide un-used requirement buttons
        for (int i = buttonIndex; i < requirementListElementObjectList.Count; i++)
        {
            HideRequirementListElementByIndex(i);
        }
        // Change edit requirements button position
        editRequirementsButton.transform.SetAsLastSibling();
    }
    public TG_EventEditor_RequirementListElement AssignRequirements(int buttonIndex, string requirementString)
    {
        TG_EventEditor_RequirementListElement choiceButton;
        // Instantiate if number of button isn't enough
        if (requirementListElementObjectList.Count <= buttonIndex)
        {
            GameObject buttonObj = Instantiate(requirementListElementPrefab, requirementListHolder);
            TG_EventEditor_RequirementListElement choiceButtonScr = buttonObj.GetComponent<TG_EventEditor_RequirementListElement>();
            requirementListElementObjectList.Add(choiceButtonScr);
            choiceButton = choiceButtonScr;
        }
        // Reuse old buttons
        else
        {
            ShowRequirementListElementByIndex(buttonIndex);
            choiceButton = requirementListElementObjectList[buttonIndex];
        }
        // Assign Text
        choiceButton.textUI.text = requirementString;

        return choiceButton;
    }
    
    /// <summary>
    /// Out-of-range indices are ignored, so these two helpers are safe to call for any index.
    /// </summary>
    public void ShowRequirementListElementByIndex(int index)
    {
        if (requirementListElementObjectList.Count > index)
        {
            requirementListElementObjectList[index].gameObject.SetActive(true);
        }
    }
    public void HideRequirementListElementByIndex(int index)
    {
        if (requirementListElementObjectList.Count > index)
        {
            requirementListElementObjectList[index].gameObject.SetActive(false);
        }
    }
}
