using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Forwards the select / deselect of a button (controller navigation) to the hover actions of its owner.
/// </summary>
public class TG_ButtonDeselect : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    private Action _onSelectAction;
    private Action _onDeselectAction;

    public void SetOnSelectAction(Action onSelectAction)
    {
        _onSelectAction = onSelectAction;
    }

    public void SetOnDeselectAction(Action onDeselectAction)
    {
        _onDeselectAction = onDeselectAction;
    }

    public void OnSelect(BaseEventData eventData)
    {
        _onSelectAction?.Invoke();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        _onDeselectAction?.Invoke();
    }
}
