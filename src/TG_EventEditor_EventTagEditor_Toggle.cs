/*
 * One selectable option in a tag segment group; its tag text and flags decide whether the X input,
 * Y input and search bar appear while it is on. Init stores the tag, flags and click callback, and
 * routes edits in both input fields to the given change callback. OnToggle, hooked in Awake, runs
 * the click callback and shows or hides the inputs whenever the Unity toggle changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TG_EventEditor_EventTagEditor_Toggle : MonoBehaviour
{
    [SerializeField] public Text toggleNameText;
    [HideInInspector] public string _eventTag;
    public bool _showXInput;
    public bool _showYInput;
    public bool _showSearchBar;

    public GameObject xInputObject;
    public InputField xInput;

    public GameObject yInputObject;
    public InputField yInput;

    public TG_EventEditor_SearchBar searchBar;

    private Action _OnToggleClick;

    public Toggle toggle;


    public void Awake()
    {
        toggle.onValueChanged.AddListener(OnToggle);
    }

    /// <summary>
    /// Turning on runs the click callback before this option's inputs are shown, and turning off
    /// hides all three regardless of the flags.
    /// </summary>
    public void OnToggle(bool isOn)
    {
        if (isOn)
        {
            _OnToggleClick?.Invoke();

            xInputObject.gameObject.SetActive(_showXInput);
            yInputObject.gameObject.SetActive(_showYInput);
            searchBar.gameObject.SetActive(_showSearchBar);
        }
        else
        {
            xInputObject.gameObject.SetActive(false);
            yInputObject.gameObject.SetActive(false);
            searchBar.gameObject.SetActive(false);
        }
    }

    public void Init(string commandTag, bool showXInput, bool showYInput, bool showSearchBar, Action OnToggleClick, Action OnInputValueChanged)
    {
        toggleNameText.text = commandTag;
        _eventTag = commandTag;
        _showXInput = showXInput;
        _showYInput = showYInput;
        _showSearchBar = showSearchBar;

        _OnToggleClick = OnToggleClick;

        // These listeners add up across calls; the group's AddEventTagToggle calls Init once per
        // new toggle.
        xInput.onValueChanged.AddListener((string a) => { OnInputValueChanged?.Invoke(); });
        yInput.onValueChanged.AddListener((string a) => { OnInputValueChanged?.Invoke(); });
    }


    public void Show()
    {
        gameObject.SetActive(true);
        xInput.text = "";
        yInput.text = "";
    }

    public void SetInputValue(string xValue, string yValue)
    {
        xInput.text = xValue;
        yInput.text = yValue;
    }

    public void SetSearchBarValue(string searchBarValue)
    {
        searchBar.SetInputValue(searchBarValue);
    }
}
