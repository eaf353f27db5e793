/*
 * Wraps a UI button so that hovering and clicking report an image ID to whoever set the three
 * Action fields. Start adds PointerEnter and PointerExit entries to the serialized EventTrigger
 * and hooks the Button's click. Each handler forwards the ID stored by InitImageID (exit passes
 * nothing) and does nothing while its action is unset.
 */
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_ImagePickerButton : MonoBehaviour
{
    public Button button;
    [SerializeField]
    private EventTrigger eventTrigger;
    /// <summary>
    /// Null until InitImageID runs, so the enter and click actions receive null before that.
    /// </summary>
    private string imageID;

    [HideInInspector]
    public Action<string> mouseEnterAction;
    [HideInInspector]
    public Action mouseExitAction;
    [HideInInspector]
    public Action<string> mouseClickAction;
    private void Start()
    {
        EventTrigger.Entry entry_MouseEnter = new EventTrigger.Entry();
        entry_MouseEnter.eventID = EventTriggerType.PointerEnter;
        entry_MouseEnter.callback.AddListener((eventData) => { OnEnter(); });
        eventTrigger.triggers.Add(entry_MouseEnter);

        EventTrigger.Entry entry_MouseExit = new EventTrigger.Entry();
        entry_MouseExit.eventID = EventTriggerType.PointerExit;
        entry_MouseExit.callback.AddListener((eventData) => { OnExit(); });
        eventTrigger.triggers.Add(entry_MouseExit);

        button.onClick.AddListener(OnClick);
    }

    public void InitImageID(string id)
    {
        imageID = id;
    }

    public void OnEnter()
    {
        if (mouseEnterAction != null)
            mouseEnterAction(imageID);
    }

    public void OnExit()
    {
        if (mouseExitAction != null)
            mouseExitAction();
    }

    public void OnClick()
    {
        if (mouseClickAction != null)
            mouseClickAction(imageID);
    }
}
