/*
 * Builds the final choice string from the text editor plus two toggles for the [REQUIRE] and
 * [COMMAND] markers. InitEditorContent sets the toggles from a stored string without firing the
 * change callback, and later user toggling runs the single callback that ChoiceEditor assigned.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TG_EventEditor_ChoiceEditor_TextContentEditor : MonoBehaviour
{
    public TG_Editor_UIGroup_TextContent textContentEditor;
    public Toggle commandTagToggle;
    public Toggle requireTagToggle;
    private Action _OnToggleValueChangedAction;

    /// <summary>
    /// True only while InitEditorContent sets the toggles, so those programmatic changes do not
    /// refresh the preview.
    /// </summary>
    private bool isInitializing = false;

    /// <summary>
    /// Listeners are added in Awake, so they exist before the first InitEditorContent call.
    /// </summary>
    public void Awake()
    {
        requireTagToggle.onValueChanged.AddListener((bool isOn) =>
        {
            OnToggleValueChanged();
        });
        commandTagToggle.onValueChanged.AddListener((bool isOn) =>
        {
            OnToggleValueChanged();
        });
    }
    public void InitEditorContent(string contentString)
    {
        isInitializing = true;
        // Check if content string contains specified tag
        requireTagToggle.isOn = contentString.Contains("[REQUIRE]");
        commandTagToggle.isOn = contentString.Contains("[COMMAND]");

        isInitializing = false;
    }
    /// <summary>
    /// The require marker comes first with a trailing space, and the command marker comes last. For
    /// example, both toggles on with text "Go" gives "[REQUIRE] Go[COMMAND]".
    /// </summary>
    public string GetChoiceStringResult()
    {
        string result = "";
        // Require tag
        if (requireTagToggle.isOn)
        {
            result += "[REQUIRE] ";
        }
        // Content
        result += textContentEditor.GetEditorTextContent();
        // Command tag
        if (commandTagToggle.isOn)
        {
            result += "[COMMAND]";
        }

        return result;
    }
    public void OnToggleValueChanged()
    {
        if (!isInitializing)
        {
            _OnToggleValueChangedAction?.Invoke();
        }
    }
    /// <summary>
    /// This replaces any earlier callback rather than adding to it.
    /// </summary>
    public void AssignOnToggleValueChanged(Action _OnToggleValueChangedActionValue)
    {
        _OnToggleValueChangedAction = _OnToggleValueChangedActionValue;
    }
}
