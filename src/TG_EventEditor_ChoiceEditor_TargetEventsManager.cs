/*
 * Manages the target event rows of the working choice in ChoiceEditor. Init rebuilds the rows from
 * the choice's target events, reusing a pool of row UIs and hiding any left over. Adding and
 * deleting change both a local list and the choice, then recount the chances and run the callback
 * passed to Init. targetEventsList supplies the totals, while the pool decides which rows are
 * shown. Active rows are kept at the front of the pool, so row index i matches
 * targetEventsList[i]. Init must run before any add or delete, because both use the stored choice
 * and callback.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class TG_EventEditor_ChoiceEditor_TargetEventsManager : MonoBehaviour
{
    [Header("UI")]
    public GameObject targetEventsPrefab;
    public Transform targetEventsHolder;
    public Button addTargetEventsButton;
    [Header("Database")]
    public TG_SO_EventDatabase eventDatabase;

    private TG_Event.EventChoice currentEventChoice;
    /// <summary>
    /// The pool of row UIs. Active rows come first, and deleted rows are moved to the end and
    /// hidden.
    /// </summary>
    private List<TG_EventEditor_ChoiceEditor_TargetEventsEditorUI> targetEventEditorUIList = new List<TG_EventEditor_ChoiceEditor_TargetEventsEditorUI>();
    /// <summary>
    /// Holds the same TargetEvent objects the rows edit, so chance edits in a row show up in
    /// CountAllEventChances without copying.
    /// </summary>
    private List<TG_Event.TargetEvent> targetEventsList = new List<TG_Event.TargetEvent>();
    private string defaultTargetEventId = "new_event";

    private Action _OnInputValueChangedAction;

    void Start()
    {
        // Assign add target events button
        addTargetEventsButton.onClick.AddListener(AddTargetEvent);
    }

    /// <summary>
    /// A new target starts as "new_event" with chance 1. Its index is Count - 1, which reuses the
    /// first hidden row at the end of the pool or instantiates one.
    /// </summary>
    public void AddTargetEvent()
    {
        // Create a new target event
        TG_Event.TargetEvent targetEvent = new TG_Event.TargetEvent();
        targetEvent.targetEventId = defaultTargetEventId;
        targetEvent.chance = 1;
        // Add to list
        targetEventsList.Add(targetEvent);
        // Assign to prefab
        AssignTargetEventsToEditor(targetEventsList.Count - 1, targetEvent);
        // Add to current choice
        currentEventChoice.AddTargetEvent(targetEvent);
        // Move the add button to the bottom
        addTargetEventsButton.transform.SetAsLastSibling();
        // Count all chances
        CountAllEventChances();
        // After adding event
        _OnInputValueChangedAction();
    }
    public void DeleteTargetEvent(TG_EventEditor_ChoiceEditor_TargetEventsEditorUI targetEventEditorUI)
    {
        // Delete target event from EventChoice
        TG_Event.TargetEvent targetEvent = targetEventEditorUI.currentTargetEvent;
        // Removal is by reference, so only this row's TargetEvent is removed even if another
        // target shares its id and chance.
        targetEventsList.Remove(targetEvent);
        currentEventChoice.RemoveTargetEvent(targetEvent);

        // Set UI prefab to be the last element in list
        targetEventEditorUIList.Remove(targetEventEditorUI);
        // Moving the row to the end of the pool keeps the active rows at indices 0 to n-1. For
        // example, with rows [A,B,C] bound to three targets, deleting B leaves [A,C,B], and the
        // next add at index 2 reuses B.
        targetEventEditorUIList.Add(targetEventEditorUI);

        // Deactivate object
        targetEventEditorUI.gameObject.SetActive(false);
        // Move it just before the add button
        targetEventEditorUI.transform.SetSiblingIndex(addTargetEventsButton.transform.GetSiblingIndex() - 1);

        // Count all chances
        CountAllEventChances();
        // After deleting event
        _OnInputValueChangedAction();
    }

    public void Init(TG_Event.EventChoice eventChoice, Action OnInputValueChangedAction)
    {
        this.currentEventChoice = eventChoice;
        // Clear target events list
        targetEventsList.Clear();
        // The callback is stored before the rows are assigned, so rows instantiated during this
        // Init register the current callback for chance edits.
        _OnInputValueChangedAction = OnInputValueChangedAction;
        // Get target events list from EventChoice
        List<TG_Event.TargetEvent> newTargetEventList = eventChoice.GetAllOutcomeTargetEventList();
        // Assign to prefab
        int i;
        for (i = 0; i < newTargetEventList.Count; i++)
        {
            // The local list holds the choice's own TargetEvent objects, which are the copies
            // ShowEditor made.
            targetEventsList.Add(newTargetEventList[i]);
            AssignTargetEventsToEditor(i, newTargetEventList[i]);
        }
        // Hide un-used target events UI
        for (int j = i; j < targetEventEditorUIList.Count; j++)
        {
            HideTargetEventEditorUIByIndex(j);
        }
        // Move the add button to the bottom
        addTargetEventsButton.transform.SetAsLastSibling();
        // Calculate all chances
        CountAllEventChances();
    }
    public TG_EventEditor_ChoiceEditor_TargetEventsEditorUI AssignTargetEventsToEditor(int buttonIndex, TG_Event.TargetEvent targetEvent)
    {
        TG_EventEditor_ChoiceEditor_TargetEventsEditorUI targetEventButton;
        // Instantiate if number of button isn't enough
        if (targetEventEditorUIList.Count <= buttonIndex)
        {
            GameObject buttonObj = Instantiate(targetEventsPrefab, targetEventsHolder);
            TG_EventEditor_ChoiceEditor_TargetEventsEditorUI targetEventsEditorUIScr = buttonObj.GetComponent<TG_EventEditor_ChoiceEditor_TargetEventsEditorUI>();
            targetEventEditorUIList.Add(targetEventsEditorUIScr);
            targetEventButton = targetEventsEditorUIScr;
            // Assign delete button
            targetEventButton.AssignOnDeleteButtonClicked(DeleteTargetEvent);
            targetEventButton.AssignOnChanceInputValueChanged(CountAllEventChances);
            // A reused row keeps the chance callback captured when it was created. Only its search
            // bar end-edit callback is passed again on each Init below.
            targetEventButton.AssignOnChanceInputValueChanged(_OnInputValueChangedAction);
        }
        // Reuse old buttons
        else
        {
            ShowTargetEventEditorUIByIndex(buttonIndex);
            targetEventButton = targetEventEditorUIList[buttonIndex];
        }
        // The full list of event passage IDs is fetched from the database for every row assigned.
        targetEventButton.Init(targetEvent, eventDatabase.GetAllEventPassagesID(), _OnInputValueChangedAction);

        return targetEventButton;
    }
    public void ShowTargetEventEditorUIByIndex(int index)
    {
        if (targetEventEditorUIList.Count > index)
        {
            targetEventEditorUIList[index].gameObject.SetActive(true);
        }
    }
    public void HideTargetEventEditorUIByIndex(int index)
    {
        if (targetEventEditorUIList.Count > index)
        {
            targetEventEditorUIList[index].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The total counts every target in the list, but only active rows show a result. For example,
    /// chances 2 and 3 give a total of 5, shown as "2 / 5 = 40%" and "3 / 5 = 60%".
    /// </summary>
    public void CountAllEventChances()
    {
        int totalChance = 0;
        foreach (TG_Event.TargetEvent targetEvent in targetEventsList)
        {
            totalChance += targetEvent.chance;
        }
        foreach (var targetEventButton in targetEventEditorUIList)
        {
            if (targetEventButton.gameObject.activeSelf)
            {
                targetEventButton.ChangeChanceResult(totalChance);
            }
        }
    }
    /// <summary>
    /// Hidden rows are skipped, so with no active rows this returns true.
    /// </summary>
    public bool IsAllTargetEventsInputValid() 
    {
        foreach (var targetEventButton in targetEventEditorUIList)
        {
            if (targetEventButton.gameObject.activeSelf && !targetEventButton.IsInputValid())
            {
                return false;
            }
        }
        return true;
    }
}
