/*
 * Drives one text-editing group in the event editor, made of an input field, a preview label and a
 * choice between typing the text directly ("mod") or pulling it from a translation key ("I2").
 * Edits to the input field reach OnEditorInputFieldValueChanged only after
 * AssignOnInputValueChangedAction has registered it. Until a callback is stored, that handler
 * writes edits straight into the preview. Once a callback is stored, every handler in the group
 * fires it instead, so the owner can rebuild the preview itself. InitEditorContent loads saved
 * content into the controls, and the Get methods read it back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TG_Editor_UIGroup_TextContent : TG_EventEditor_UIGroup
{
    public Text editorPreviewText;
    [SerializeField] private InputField editorInputField;
    
    public GameObject translationTypeToggleGroupObject;
    public ToggleGroup translationTypeToggleGroup;
    public Toggle translationTypeToggle_I2;
    public Toggle translationTypeToggle_Mod;
    
    public GameObject translationI2KeyInputFieldObject;
    public InputField translationI2KeyInputField;
    public Button translationI2KeySubmitButton;

    /// <summary>
    /// Owner callback shared by all handlers here; null means the group updates its own preview.
    /// </summary>
    private Action _onInputValueChangedAction;

    protected override void Awake()
    {
        base.Awake();
        
        // Hides the GameObject of the ToggleGroup component, which is separate from
        // translationTypeToggleGroupObject; ToggleTranslationTypeVisibility shows only that other
        // object.
        translationTypeToggleGroup.gameObject.SetActive(false);
    }
    
    public override void TogglePreviewVisibility(bool visible)
    {
        editorPreviewText.gameObject.SetActive(visible);
    }
    
    /// <summary>
    /// In I2 mode the key field is shown and the text field is locked, because its text comes from
    /// a key lookup. In mod mode the key field is hidden and the text field is unlocked and focused
    /// so typing can start at once.
    /// </summary>
    public void OnTranslationToggleI2ButtonClicked(bool isOn)
    {
        if (isOn)
        {
            translationI2KeyInputFieldObject.gameObject.SetActive(true);
            editorInputField.interactable = false;
        }
        else
        {
            translationI2KeyInputFieldObject.gameObject.SetActive(false);
            editorInputField.interactable = true;
            editorInputField.Select();
            editorInputField.ActivateInputField();
        }

        if (_onInputValueChangedAction != null)
        {
            _onInputValueChangedAction();
        }
    }
    
    public void OnTranslationKeyI2SubmitButtonClicked()
    {
        // Looks up the typed key with an empty second argument and overwrites the edited text with
        // the result.
        string content = TG_Localizer.GetTranslation(translationI2KeyInputField.text, "");
        editorInputField.text = content;

        if (_onInputValueChangedAction != null)
        {
            _onInputValueChangedAction();
        }
    }

    /// <summary>
    /// Removes every existing onValueChanged listener before adding one, so repeated calls leave
    /// exactly one handler attached instead of stacking copies.
    /// </summary>
    public void AssignOnInputValueChangedAction(Action onPreviewValueChangedAction)
    {
        _onInputValueChangedAction = onPreviewValueChangedAction;
        
        editorInputField.onValueChanged.RemoveAllListeners();
        editorInputField.onValueChanged.AddListener(OnEditorInputFieldValueChanged);
    }

    public void OnEditorInputFieldValueChanged(string content)
    {
        // Without an owner callback the preview mirrors the raw input; with one, the preview is
        // left to the owner.
        if (_onInputValueChangedAction == null)
        {
            editorPreviewText.text = content;
        }
        else
        {
            _onInputValueChangedAction();
        }
    }

    /// <summary>
    /// translationType is matched case-sensitively against "I2" and "mod". Any other value,
    /// including null, leaves the toggles, key field and lock state as they were, while the content
    /// and key are still written.
    /// </summary>
    public void InitEditorContent(string content, string translationType, string translationKey)
    {
        editorInputField.text = content;
        
        if (translationType == "I2")
        {
            translationTypeToggle_I2.isOn = true;
            translationTypeToggle_Mod.isOn = false;
            
            translationI2KeyInputFieldObject.gameObject.SetActive(true);
            editorInputField.interactable = false;
        }

        if (translationType == "mod")
        {
            translationTypeToggle_I2.isOn = false;
            translationTypeToggle_Mod.isOn = true;
            
            translationI2KeyInputFieldObject.gameObject.SetActive(false);
            editorInputField.interactable = true;
            editorInputField.Select();
            editorInputField.ActivateInputField();
        }

        translationI2KeyInputField.text = translationKey;

        if (_onInputValueChangedAction != null)
        {
            _onInputValueChangedAction();
        }

    }

    /// <summary>
    /// Focuses the field when shown so the user can type without clicking.
    /// </summary>
    public void ToggleInputFieldVisibility(bool visible)
    {
        editorInputField.gameObject.SetActive(visible);
        if (visible)
        {
            editorInputField.Select();
            editorInputField.ActivateInputField();
        }
    }

    public void ToggleTranslationTypeVisibility(bool visible)
    {
        translationTypeToggleGroupObject.gameObject.SetActive(visible);
        if (visible)
        {
            // Re-applies the current I2 toggle state so the key field and lock match the toggles
            // each time the group is shown; this also fires the owner callback.
            OnTranslationToggleI2ButtonClicked(translationTypeToggle_I2.isOn);
        }
    }

    public string GetEditorTextContent()
    {
        return editorInputField.text;
    }
    
    /// <summary>
    /// Returns "mod" whatever the toggles show.
    /// </summary>
    public string GetTranslationType()
    {
        return "mod";
    }
}
