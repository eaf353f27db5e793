/*
 * Provides an autocomplete search field. While the field is focused and holds at least three
 * characters, up to ten case-insensitive substring matches from searchStringList appear as pooled
 * buttons. Picking one sets the text. The value counts as valid only on an exact, case-sensitive
 * match and is tinted red otherwise. End-edit callbacks run after a pick, or when editing ends
 * with a click that isn't on a suggestion button. Init must supply the list before use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class TG_EventEditor_SearchBar : MonoBehaviour
{

    /// <summary>
    /// Used when editing ends to test whether the pointer is over a suggestion button.
    /// </summary>
    [SerializeField] GraphicRaycaster graphicRaycaster;
    [SerializeField] private List<string> searchStringList;
    /// <summary>
    /// A button pool that only grows; hidden buttons are reactivated and reused by index.
    /// </summary>
    private List<TG_EventEditor_SearchListButton> searchListButtonList = new List<TG_EventEditor_SearchListButton>(); 

    [Header("UI")]
    [SerializeField]  private Transform searchListTransform;
    [SerializeField]  public  InputField searchInput;
    [SerializeField]  private GameObject searchScrollView;

    [Header("Prefab")]
    [SerializeField] private GameObject searchListButtonPrefab; 


    /// <summary>
    /// Mirrors the last CheckIfValueIsAllowed result; IsInputValid recomputes rather than reading
    /// it.
    /// </summary>
    [SerializeField] private bool isInputValid; 
    /// <summary>
    /// True while a picked string is written into the field, so OnSearchValueChanged keeps the list
    /// closed.
    /// </summary>
    private bool isSelectingString;

    private Action _OnEndEditAction; 

    private void Start()
    {
        searchInput.onValueChanged.AddListener(OnSearchValueChanged);
        searchInput.onEndEdit.AddListener(delegate (string a) { OnEndEdit(); });
    }


    /// <summary>
    /// Actions accumulate as a multicast delegate and all run on end edit; adding the same action
    /// twice makes it run twice.
    /// </summary>
    public void AssignOnEndEditAction(Action OnEndEditAction)
    {
        if (_OnEndEditAction == null)
        {
            _OnEndEditAction = OnEndEditAction; 
            return; 
        }


        _OnEndEditAction += OnEndEditAction; 
    }

    //RUN WHENEVER CLICK OUTSIDE CURRENT INPUTFIELD
    public void OnEndEdit()
    {

        // Raycasts at the current mouse position. A hit tagged "SearchListButton" skips the rest,
        // so the list stays up long enough for that button's click to make the pick.
        PointerEventData pointerEventData = new PointerEventData(null);
        pointerEventData.position = Input.mousePosition;
        List<RaycastResult> results = new List<RaycastResult>(); 
        graphicRaycaster.Raycast(pointerEventData, results); 

        bool isClickingButton = false; 
        foreach(RaycastResult result in results)
        {
            if (result.gameObject.CompareTag("SearchListButton"))
            {
                isClickingButton = true;
                break;
            }
        }

        if (isClickingButton == false)
        {
            CheckIfValueIsAllowed();
            HideRemainingButtonsAfterIndex(0);
            if (_OnEndEditAction != null)
            {
                _OnEndEditAction.Invoke();
            }

            searchScrollView.gameObject.SetActive(false);
        }
    }

    public void Init(List<string> stringList)
    {
        // Copies the list so later changes to the caller's list do not affect matching.
        searchStringList = new List<string>(stringList);
        searchScrollView.gameObject.SetActive(false);
    }

    public void SetInputValue(string currentInputValue)
    {
        searchInput.text = currentInputValue;
        CheckIfValueIsAllowed();
    }

    public void CheckIfValueIsAllowed()
    {
        // Exact, case-sensitive match: with "Forest" in the list, the text "forest" is marked red
        // and invalid.
        if (searchStringList.Contains(searchInput.text))
        {

            searchInput.image.color = Color.white;
            isInputValid = true;
        }
        else
        {
            searchInput.image.color = Color.red;
            isInputValid = false;
        }
    }

    public bool IsInputValid()
    {
        if (searchStringList.Contains(searchInput.text))
        {
            return true;
        }

        return false;
    }

    public TG_EventEditor_SearchListButton AssignStringToButton(int buttonIndex, string searchString)
    {
        TG_EventEditor_SearchListButton button; 
        // Indices are requested in order 0, 1, 2…, so a missing button is always created at index
        // Count and added to the end of the pool.
        if(searchListButtonList.Count <= buttonIndex)
        {
            GameObject tempGO = Instantiate(searchListButtonPrefab, searchListTransform);
            button = tempGO.GetComponent<TG_EventEditor_SearchListButton>();
            searchListButtonList.Add(button); 
        }
        else
        {
            searchListButtonList[buttonIndex].gameObject.SetActive(true); 
            button = searchListButtonList[buttonIndex];
        }

        button.AssignString(searchString);
        // The click action is replaced on each assignment, so a reused button always picks the
        // string it currently shows.
        button._mouseClickAction = delegate
        {
            ChangeValueAfterSelectingButton(searchString);
        };


        return button; 
    }

    public void ChangeValueAfterSelectingButton(string buttonStringValue)
    {
        isSelectingString = true; 
        searchInput.text = buttonStringValue;
        // Index 0 hides every suggestion button.
        HideRemainingButtonsAfterIndex(0);
        CheckIfValueIsAllowed();
        if(_OnEndEditAction != null)
        {
            _OnEndEditAction.Invoke(); 
        }
        isSelectingString = false; 
    }


    public void OnSearchValueChanged(string searchValue)
    {
        // Typing "fo" hides the list, while "for" searches. Text set from code while the field
        // isn't selected never opens it.
        if (EventSystem.current.currentSelectedGameObject == searchInput.gameObject && isSelectingString == false && searchValue.Length >= 3)
        {
            searchScrollView.gameObject.SetActive(true);

            int foundStringIndex = 0;
            foreach (string searchString in searchStringList)
            {
                string s = searchValue.ToLower();
                if (searchString.ToLower().Contains(s))
                {
                    AssignStringToButton(foundStringIndex, searchString);
                    foundStringIndex++;

                    // At most ten suggestions are shown; later matches are ignored.
                    if (foundStringIndex >= 10)
                    {
                        break;
                    }
                }
            }

            // Hides leftovers from an earlier, longer result: after 7 matches followed by 3,
            // buttons 3 to 6 are hidden.
            HideRemainingButtonsAfterIndex(foundStringIndex); 
        }
        else
        {
            searchScrollView.gameObject.SetActive(false);
        }
    }

    public void HideRemainingButtonsAfterIndex(int index)
    {
        for(int i = index; i < searchListButtonList.Count; i++)
        {
            searchListButtonList[i].gameObject.SetActive(false);
        }
    }

    public string GetSearchBarValue()
    {
        return searchInput.text; 
    }
}
