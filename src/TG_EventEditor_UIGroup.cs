/*
 * Base for editor UI groups whose subclasses implement TogglePreviewVisibility. When hasToggle is
 * set and a button is assigned, Awake connects that button to the single action given through
 * AssignOnEditorToggleButtonClickedAction. Assigning a new action replaces the old one. Subclasses
 * that override Awake must call base.Awake, or the button is never connected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sirenix;
using Sirenix.OdinInspector;

public abstract class TG_EventEditor_UIGroup : MonoBehaviour
{
    [Header("Scene References")]
    public bool hasToggle;

    [ShowIf("hasToggle", true)]
    public Button editorToggleButton;

    private Action _onToggleButtonClickedAction; 


    public abstract void TogglePreviewVisibility(bool visible);

    protected virtual void Awake()
    {
        if(hasToggle && editorToggleButton != null)
        {
            editorToggleButton.onClick.AddListener(OnEditorToggleButtonClicked);
        }
    }

    public void OnEditorToggleButtonClicked()
    {
        if(_onToggleButtonClickedAction != null)
        {
            _onToggleButtonClickedAction.Invoke(); 
        }
    }

    public void AssignOnEditorToggleButtonClickedAction(System.Action action)
    {
        _onToggleButtonClickedAction = action; 
    }

    public void ToggleEditorToggleButtonVisibility(bool visible)
    {
        editorToggleButton.gameObject.SetActive(visible);
    }

}
