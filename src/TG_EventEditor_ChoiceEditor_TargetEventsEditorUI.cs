/*
 * Binds one target event row to its TargetEvent, holding the event id in a search bar and the
 * chance in an input field. Edits are written straight into the bound TargetEvent, which is shared
 * with the manager's list and the working choice. Chance edits run the callbacks the manager
 * registered, and the delete button hands this row back to the manager. ChangeChanceResult shows
 * the row's share of the total chance it is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_EventEditor_ChoiceEditor_TargetEventsEditorUI : MonoBehaviour
{
    [SerializeField] public TG_EventEditor_SearchBar searchBar;
    [SerializeField] public InputField eventChanceInput;
    [SerializeField] Text chanceResult;
    [SerializeField] Button deleteButton;

    public TG_Event.TargetEvent currentTargetEvent;
    /// <summary>
    /// Holds a single delete callback; assigning again replaces it.
    /// </summary>
    private Action<TG_EventEditor_ChoiceEditor_TargetEventsEditorUI> _OnDeleteButtonClick;
    /// <summary>
    /// A multicast delegate. The manager adds CountAllEventChances first and its outer callback
    /// second, so the totals update before the preview refresh.
    /// </summary>
    private Action _OnChanceInputChanged;

    // Start is called before the first frame update
    void Start()
    {
        // Assign delete button click
        deleteButton.onClick.AddListener(Delete);
        // Assign OnSearchInputValueChanged
        searchBar.searchInput.onValueChanged.AddListener(OnSearchInputValueChanged);
        // Assign sum chance count
        eventChanceInput.onValueChanged.AddListener(OnChanceInputValueChanged);
    }
    /// <summary>
    /// Rows are pooled, so Init rebinds an existing row to another TargetEvent. The id is committed
    /// on end edit only when the search bar accepts it, and only then does OnInputValueChanged run.
    /// </summary>
    public void Init(TG_Event.TargetEvent targetEvent, List<string> targetEventList, Action OnInputValueChanged)
    {
        searchBar.Init(targetEventList);
        searchBar.SetInputValue(targetEvent.targetEventId);
        eventChanceInput.text = targetEvent.chance.ToString();
        // Assign TargetEvent Object
        currentTargetEvent = targetEvent;
        searchBar.AssignOnEndEditAction(() =>
        {
            if (IsInputValid())
            {
                currentTargetEvent.targetEventId = searchBar.GetSearchBarValue();
                OnInputValueChanged();
            }
        });
    }
    public void AssignOnDeleteButtonClicked(Action<TG_EventEditor_ChoiceEditor_TargetEventsEditorUI> OnDeleteButtonClick)
    {
        _OnDeleteButtonClick = OnDeleteButtonClick;
    }
    /// <summary>
    /// Handlers are only ever added, never removed, so a reused row keeps the handlers registered
    /// when it was created.
    /// </summary>
    public void AssignOnChanceInputValueChanged(Action OnChanceInputChanged)
    {
        if (_OnChanceInputChanged == null)
        {
            _OnChanceInputChanged = OnChanceInputChanged;
        }
        else
        {
            _OnChanceInputChanged += OnChanceInputChanged;
        }
    }
    public void Delete()
    {
        _OnDeleteButtonClick?.Invoke(this);
    }

    /// <summary>
    /// A hidden row counts as invalid. The manager checks validity only on active rows.
    /// </summary>
    public bool IsInputValid()
    {
        if (gameObject.activeSelf && searchBar.IsInputValid())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Every keystroke writes the raw text into the id, whether or not it is valid. The end-edit
    /// check only gates the callback.
    /// </summary>
    public void OnSearchInputValueChanged(string value)
    {
        currentTargetEvent.targetEventId = value;
    }
    /// <summary>
    /// Empty text counts as chance 0. Other text goes through Int32.Parse, which throws on text
    /// that is not an integer or is out of range, so in that case the callbacks do not run.
    /// </summary>
    public void OnChanceInputValueChanged(string value)
    {
        // Set input result to currentEventResult
        if (String.IsNullOrEmpty(value))
        {
            currentTargetEvent.chance = 0;
        }
        else
        {
            currentTargetEvent.chance = Int32.Parse(value);
        }
        _OnChanceInputChanged?.Invoke();
    }
    /// <summary>
    /// A total of 0 skips the division, which in float would give NaN or infinity.
    /// </summary>
    public void ChangeChanceResult(int totalChance)
    {
        if (totalChance == 0)
        {
            chanceResult.text = "0%";
            return;
        }
        // ChanceResult
        float percent = (float)Math.Floor((float)currentTargetEvent.chance / totalChance * 100);
        string result = currentTargetEvent.chance + " / " + totalChance + " = " + percent + "%";
        chanceResult.text = result;
    }

}
