/*
 * Keeps the editable list of choices for one event, plus its optional battle and shop, and mirrors
 * the choices as pooled buttons. Init stores the event, fills the list through
 * AddCurrentEventChoicesToEditor, and then gives the choice editor a save callback and
 * DeleteChoice. Buttons are reused by index: while active, the button at position i shows choice
 * i, and a deleted choice's button is hidden and moved to the end of the pool. Choice IDs follow
 * event_id + "_choice_" + the 1-based position, and they are renumbered after each deletion.
 * Callers read the results back through the Get methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_EventEditor_UIGroup_Choice : TG_EventEditor_UIGroup
{
    public const int scriptableObjectsLabelWidth = 100;
    [Header("Event Database")]
    [SerializeField] private TG_SO_EventDatabase eventDatabase;
    [SerializeField] private TG_EventTagManager eventTagManager;

    public TG_EventEditor_ChoiceEditor choiceEditor;
    [SerializeField] private List<TG_Event.EventChoice> currentEventChoiceList = new List<TG_Event.EventChoice>();
    /// <summary>
    /// Pool in the same order as currentEventChoiceList: the button at index i shows choice i while
    /// active, and any extra hidden buttons sit after them, waiting to be reused.
    /// </summary>
    List<TG_EventChoiceButton> eventChoiceButtonList = new List<TG_EventChoiceButton>();
    /// <summary>
    /// Set by Init; its event_id prefixes every generated choice ID, so Init must run before any
    /// choice is added or assigned.
    /// </summary>
    TG_Event currentEvent;
    private string defaultTargetEventId = "new_event";
    private string defaultChoiceText = "This is a new choice";
    public TG_Event.Shop currentEventShop;
    public TG_Event.Battle currentEventBattle;
    [SerializeField] private GameObject eventChoiceButtonPrefab;
    [SerializeField] private Transform eventChoiceButtonHolder;
    [SerializeField] private GameObject eventChoice_ControlsButtonHolder;
    [SerializeField] private Button addChoiceButton;
    [SerializeField] private Button addBattleButton;
    [SerializeField] private Button addShopButton;
    [SerializeField] private Button eventShopButton;
    [SerializeField] private Button eventBattleButton;

    public void Start()
    {
        addChoiceButton.onClick.AddListener(AddNewBlankChoice);
        addBattleButton.onClick.AddListener(AddNewBattle);
        addShopButton.onClick.AddListener(AddNewShop);
        eventBattleButton.onClick.AddListener(RemoveBattle);
        eventShopButton.onClick.AddListener(RemoveShop);
    }
    public void Init(TG_Event newEvent, Action onSaveChoiceAction)
    {
        currentEvent = newEvent;
        // Must follow the assignment above, because building the buttons reads currentEvent for
        // IDs and for the click action that opens the choice editor.
        AddCurrentEventChoicesToEditor(newEvent.eventChoices, newEvent.battle, newEvent.shop);
        choiceEditor.Init(onSaveChoiceAction, DeleteChoice);
    }

    public override void TogglePreviewVisibility(bool visible)
    {
        eventChoiceButtonHolder.gameObject.SetActive(visible);
    }
    public void ToggleChoiceEditorButtons(bool visible)
    {
        eventChoice_ControlsButtonHolder.gameObject.SetActive(visible);
    }

    public void AddCurrentEventChoicesToEditor(List<TG_Event.EventChoice> eventChoices, TG_Event.Battle eventBattle, TG_Event.Shop eventShop)
    {
        //Clear any previous added Event Choices
        currentEventChoiceList.Clear();

        // i is declared outside the loop so the second loop hides pooled buttons starting right
        // after the last one used; e.g. 5 pooled buttons and 3 choices hides buttons 3 and 4.
        int i = 0;
        //Foreach Event Choice -> Add to current list + Show button
        for (; i < eventChoices.Count; i++)
        {
            AssignChoiceToButton(i, eventChoices[i]);
            currentEventChoiceList.Add(eventChoices[i]);
        }
        for (int x = i; x < eventChoiceButtonList.Count; x++)
        {
            HideChoiceButtonByIndex(x);
        }
        //If has a battle -> Show battle button
        if (eventBattle != null)
        {
            // Stores a new Battle built from the passed battle's three IDs rather than the passed
            // object itself; the shop below is handled the same way.
            TG_Event.Battle newBattle = new TG_Event.Battle(eventBattle._battleID, eventBattle._winID, eventBattle._loseID);
            currentEventBattle = newBattle;
            eventBattleButton.gameObject.SetActive(true);
            eventBattleButton.transform.SetAsLastSibling();
        }
        else
        {
            currentEventBattle = null;
            eventBattleButton.gameObject.SetActive(false);
        }
        if (eventShop != null)
        {
            TG_Event.Shop newShop = new TG_Event.Shop(eventShop._buyID, eventShop._noBuyID);
            currentEventShop = newShop;
            eventShopButton.gameObject.SetActive(true);
        }
        else
        {
            currentEventShop = null;
            eventShopButton.gameObject.SetActive(false);
        }
        // Moving battle, shop and the controls holder to the end in this order leaves them after
        // the choice buttons, as battle, shop, controls.
        eventBattleButton.transform.SetAsLastSibling();
        eventShopButton.transform.SetAsLastSibling();
        eventChoice_ControlsButtonHolder.transform.SetAsLastSibling();

    }

    public void AddNewBlankChoice()
    {
        TG_Event.EventChoice newChoice = new TG_Event.EventChoice();
        // The ID uses the 1-based position the new choice will take; e.g. event_id "forest" with 2
        // choices gives "forest_choice_3".
        string choiceId = currentEvent.event_id + "_choice_" + (currentEventChoiceList.Count + 1);
        newChoice.choiceID = choiceId;
        //Create Default TargetEvent
        TG_Event.TargetEvent defaultTargetEvent = new TG_Event.TargetEvent();
        defaultTargetEvent.targetEventId = defaultTargetEventId;
        defaultTargetEvent.chance = 1;

        //Create Default EventChoiceDialog 
        TG_TextContent.ContentText defaultContentText =
            new TG_TextContent.ContentText("en", defaultChoiceText);

        newChoice.choiceDialog.AddContent(defaultContentText);
        // The dialog's translation key equals the choice ID, so RestructureChoiceOrder must update
        // the key whenever the ID changes.
        newChoice.choiceDialog.ChangeTranslationType("mod");
        newChoice.choiceDialog.ChangeTranslationKey(choiceId);
        newChoice.AddTargetEventBulk(new List<TG_Event.TargetEvent>() { defaultTargetEvent });

        // create new choice and show new choice button on UI
        currentEventChoiceList.Add(newChoice);
        // Count - 1 is the new choice's index, so a hidden pooled button at that index is reused
        // before any new one is instantiated.
        AssignChoiceToButton(currentEventChoiceList.Count - 1, newChoice);


        eventBattleButton.transform.SetAsLastSibling();
        eventShopButton.transform.SetAsLastSibling();
        eventChoice_ControlsButtonHolder.transform.SetAsLastSibling();
    }

    public void AddNewBattle()
    {
        if (currentEventBattle == null)
        {
            // Defaults to battle ID "random" with empty win and lose IDs; a second call while a
            // battle exists only logs.
            TG_Event.Battle newBattle = new TG_Event.Battle("random", "", "");
            currentEventBattle = newBattle;
            eventBattleButton.gameObject.SetActive(true);
            return;
        }
        Debug.Log("Already Have Battle");
    }

    public void AddNewShop()
    {
        if(currentEventShop == null)
        {
            TG_Event.Shop newShop = new TG_Event.Shop("", "");
            currentEventShop = newShop;
            eventShopButton.gameObject.SetActive(true);
            return;
        }
        Debug.Log("Already Have Shop");
    }
    public void RemoveShop()
    {
        eventShopButton.gameObject.SetActive(false);
        currentEventShop = null;
    }

    public void RemoveBattle()
    {
        eventBattleButton.gameObject.SetActive(false);
        currentEventBattle = null;
    }
    public void StartEditBattle()
    {
        Debug.Log("Edit Battle...");
    }

    public void DeleteChoice(TG_EventChoiceButton eventChoiceButton)
    {
        TG_Event.EventChoice eventChoice = eventChoiceButton.eventChoice;
        currentEventChoiceList.Remove(eventChoice);

        // Moving the button to the end of the pool keeps the pool aligned with the choice list;
        // e.g. buttons [A,B,C] with B deleted become [A,C,B] for choices [a,c], and the next added
        // choice reuses B at index 2.
        eventChoiceButtonList.Remove(eventChoiceButton);
        eventChoiceButtonList.Add(eventChoiceButton);

        eventChoiceButton.gameObject.SetActive(false);
        // An index one below the battle button's index puts this button right after the remaining
        // choice buttons, so the on-screen order matches the pool; e.g. siblings [A,B,C,Battle]
        // become [A,C,B,Battle].
        eventChoiceButton.transform.SetSiblingIndex(eventBattleButton.transform.GetSiblingIndex() - 1);

        RestructureChoiceOrder();

    }

    public void RestructureChoiceOrder()
    {
        // Renumbers from 1 by list position and updates each dialog key to match; e.g. after the
        // second of forest_choice_1..3 is deleted, the old third becomes forest_choice_2.
        for (int i = 0; i < currentEventChoiceList.Count; i++)
        {
            string choiceId = currentEvent.event_id + "_choice_" + (i + 1);
            currentEventChoiceList[i].choiceID = choiceId;
            currentEventChoiceList[i].choiceDialog.ChangeTranslationKey(choiceId);
        }

    }

    public TG_EventChoiceButton AssignChoiceToButton(int buttonIndex, TG_Event.EventChoice eventChoice)
    {
        TG_EventChoiceButton eventChoiceButton;
        // A button is instantiated only when the pool has no entry at buttonIndex; because Add
        // appends, callers pass indices in ascending order so the new button lands at buttonIndex.
        if (eventChoiceButtonList.Count <= buttonIndex)
        {
            GameObject newButtonGO = GameObject.Instantiate(eventChoiceButtonPrefab, eventChoiceButtonHolder);
            TG_EventChoiceButton newButtonScript = newButtonGO.GetComponent<TG_EventChoiceButton>();
            eventChoiceButtonList.Add(newButtonScript);
            eventChoiceButton = newButtonScript;
        }
        else
        {
            eventChoiceButtonList[buttonIndex].gameObject.SetActive(true);
            eventChoiceButton = eventChoiceButtonList[buttonIndex];
        }
        //Button Actions + View 
        eventChoiceButton._mouseClickAction = () => choiceEditor.ShowEditor(currentEvent, eventChoice, eventChoiceButton);
        // The text is read in the current I2 Localization language and passed through the tag
        // manager, whose processed string becomes the button label.
        string eventChoiceText = eventChoice.choiceDialog.GetContent(I2.Loc.LocalizationManager.CurrentLanguageCode);
        TG_EventTagManager.ChoiceContent choiceContent = eventTagManager.GetChoiceContent(eventChoiceText, eventChoice, 0, buttonIndex, "");
        // Check if no choice ID is given
        if (string.IsNullOrEmpty(eventChoice.choiceID))
        {
            // Fills only a missing ID, using the same position-based pattern as AddNewBlankChoice;
            // existing IDs are kept.
            eventChoice.choiceID = currentEvent.event_id + "_choice_" + (buttonIndex + 1);
        }

        eventChoiceButton.eventChoice = eventChoice;
        eventChoiceButton.buttonText.text = choiceContent.choiceTextString;

        return eventChoiceButton;
    }

    public void HideChoiceButtonByIndex(int index)
    {
        if (eventChoiceButtonList.Count > index)
        {
            eventChoiceButtonList[index].gameObject.SetActive(false);
        }
    }

    public List<TG_Event.EventChoice> GetEventChoiceList()
    {
        // Returns the live list, not a copy, so later edits made in this group show up in what
        // callers hold.
        return currentEventChoiceList;
    }

    public TG_Event.Shop GetEventShop()
    {
        return currentEventShop;
    }
    public TG_Event.Battle GetEventBattle()
    {
        return currentEventBattle;
    }
}
