/*
 * Holds one event-type toggle; Init stores the given TG_EventType and shows its enum name as the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix;
using Sirenix.OdinInspector;

public class TG_EventEditor_EventTitleEditor_Toggle : MonoBehaviour
{
    public Text toggleNameText;
    public Toggle toggle;
    public TG_EventType eventType;

    public void Init(TG_EventType newEventType)
    {
        eventType = newEventType;
        toggleNameText.text = eventType.ToString();
    }
}
