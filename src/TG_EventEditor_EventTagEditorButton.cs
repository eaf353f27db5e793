/*
 * Shows one event tag as a clickable label and keeps it in step with the tag container it was
 * given. Init binds the container, label and click action. ChangeCurrentEventTag writes a new tag
 * into that container and refreshes the label.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_EventEditor_EventTagEditorButton : MonoBehaviour
{
    [SerializeField]
    private Text eventTagText;

    [SerializeField]
    private Button button;

    public TG_EventTagStringContainer eventTagStringContainer;

    public void Init(TG_EventTagStringContainer container, string eventTagTranslation, bool isValidString, Action onClickAction)
    {
        eventTagStringContainer = container;
        eventTagText.text = eventTagTranslation;
        // Clearing first means that calling Init again replaces the earlier click action instead
        // of stacking a second one.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(delegate
        {
            if (onClickAction != null)
            {
                onClickAction();
            }
        });
    }

    public void Invoke()
    {
        // Running the listeners directly performs the same action as a real click, and then the
        // button is also made the focused UI element.
        button.onClick.Invoke();
        EventSystem.current.SetSelectedGameObject(button.gameObject);
    }

    public void ChangeCurrentEventTag(string eventTag, string eventTagTranslation, bool isValidString)
    {
        eventTagStringContainer.ChangeEventTag(eventTag, isValidString);
        // An invalid tag is still written to the container; only the label changes, to a red ERROR
        // text.
        if (isValidString)
        {
            eventTagText.text = eventTagTranslation;
        }
        else
        {
            eventTagText.text = "<b><color=red>ERROR</color></b>";
        }
    }
}
