/*
 * Holds an event ID on a button and shows that ID as the button's label text.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class TG_EventEditorButton : MonoBehaviour
{
    [ReadOnly] public string editorContentID;
    public Text buttonText;
    public Button button;

    public void Init(string eventID)
    {
        editorContentID = eventID;
        buttonText.text = editorContentID;
    }
}
