/*
 * Connects a Button and an EventTrigger to three assignable callbacks, so the owner can react to
 * click, pointer enter and pointer exit without touching the Unity event setup. Start sends the
 * button's click to OnMouseClick and a shared button sound, and adds PointerEnter and PointerExit
 * entries that forward to OnEnter and OnExit. When a deselect component is set, its select and
 * deselect are routed to the same handlers, so selecting with keys or a controller acts like
 * hovering. Each handler does nothing while its action is null.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_EventChoiceButton : MonoBehaviour
{
    public System.Action _mouseClickAction;
    public System.Action _mouseEnterAction;
    public System.Action _mouseExitAction;

    public TG_Event.EventChoice eventChoice;
    public Button button;
    public Text buttonText;

    public TG_ButtonDeselect buttonDeselectComp;

    [SerializeField] private EventTrigger eventTrigger;

    /// <summary>
    /// Subscribe this to the Enter event trigger
    /// </summary>
    public void OnEnter()
    {
        if(_mouseEnterAction != null)
        {
            _mouseEnterAction();
        }
    }

    /// <summary>
    /// Subscribe this to the on Exit event trigger;
    /// </summary>
    public void OnExit()
    {
        if (_mouseExitAction != null)
        {
            _mouseExitAction();
        }
    }

    /// <summary>
    /// Subscribe this to the button's on Click event;
    /// </summary>
    public void OnMouseClick()
    {
        if (_mouseClickAction != null)
        {
            _mouseClickAction();
        }
    }

    private void Start()
    {
        button.onClick.AddListener(OnMouseClick);

        // This is a separate listener, so the sound plays on every click even when
        // _mouseClickAction is null.
        button.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);

        EventTrigger.Entry entryEnter = new EventTrigger.Entry();
        entryEnter.eventID = EventTriggerType.PointerEnter;
        entryEnter.callback.AddListener((eventData) => { OnEnter(); });
        eventTrigger.triggers.Add(entryEnter);

        EventTrigger.Entry entryExit = new EventTrigger.Entry();
        entryExit.eventID = EventTriggerType.PointerExit;
        entryExit.callback.AddListener((eventData) => { OnExit(); });
        if(buttonDeselectComp != null)
        {
            buttonDeselectComp.SetOnDeselectAction(() => { OnExit(); });
            buttonDeselectComp.SetOnSelectAction(() => { OnEnter(); });
        }
        eventTrigger.triggers.Add(entryExit);
    }

}
