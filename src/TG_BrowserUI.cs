/*
 * Shows a browser panel holding a reusable list of buttons plus one "add new" button. ShowBrowser
 * sets that button's label and callback and activates the panel. Callers then fill buttons by
 * position with AddButtonToList and call DisableUnusedButtons with the count they filled, so
 * leftover buttons are hidden and pooled rather than destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_BrowserUI : MonoBehaviour
{
    [HideInInspector]
    public List<TG_EventEditorButton> editorButtonList;

    [Header("Button Prefab")]
    public GameObject eventEditorButtonPrefab = null;

    [Header("Event Content")]
    public Transform editorButtonListTransform = null;
    public Button addNewButton = null;

    public Text addNewButtonText = null;

    /// <summary>
    /// Replaced on every ShowBrowser call, so a null argument there clears the previous callback
    /// and the add button then does nothing.
    /// </summary>
    public Action _OnAddNewButtonClick = null;

    public void Awake()
    {
        addNewButton.onClick.AddListener(OnAddButtonClick);
    }

    public void ShowBrowser(string addNewButtonTextString = "", Action onAddNewButtonClickAction = null)
    {
        _OnAddNewButtonClick = onAddNewButtonClickAction;

        addNewButtonText.text = addNewButtonTextString;

        gameObject.SetActive(true);
    }

    public void HideBrowser()
    {
        gameObject.SetActive(false);
    }

    public void AddButtonToList(int index, string buttonText, Action onClickAction)
    {
        // An index at or past the list's end creates a new button appended to the end. A lower
        // index reuses the existing button in that slot.
        if (editorButtonList.Count <= index)
        {
            GameObject buttonGameObject = GameObject.Instantiate(eventEditorButtonPrefab, editorButtonListTransform, false);
            TG_EventEditorButton eventEditorButton = buttonGameObject.GetComponent<TG_EventEditorButton>();

            eventEditorButton.Init(buttonText);
            eventEditorButton.button.onClick.AddListener(() => { if (onClickAction != null) onClickAction(); });

            editorButtonList.Add(eventEditorButton);
        }
        else
        {
            editorButtonList[index].gameObject.SetActive(true);
            editorButtonList[index].Init(buttonText);
            // Clears the reused button's old callback first; otherwise a click would also run
            // every action it was given before.
            editorButtonList[index].button.onClick.RemoveAllListeners();
            editorButtonList[index].button.onClick.AddListener(() => { if (onClickAction != null) onClickAction(); });
        }
    }

    /// <summary>
    /// Hides every pooled button from index onward; with 5 buttons and index 3, buttons 3 and 4 are
    /// hidden.
    /// </summary>
    public void DisableUnusedButtons(int index)
    {
        for (int i = index; i < editorButtonList.Count; i++)
        {
            editorButtonList[i].gameObject.SetActive(false);
        }
    }

    public void OnAddButtonClick()
    {
        if (_OnAddNewButtonClick != null)
            _OnAddNewButtonClick();
    }
}
