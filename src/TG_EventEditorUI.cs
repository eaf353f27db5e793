using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Event editor screen: plays a browsed event in the editor's event preview.
/// </summary>
public class TG_EventEditorUI : MonoBehaviour
{
    [Header("Navigation")]
    public Button exitSceneButton;

    private TG_EventEditor m_EventEditor;

    private void Start()
    {
        exitSceneButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
    }

    public void PreviewEvent(string eventId)
    {
        if (m_EventEditor == null) m_EventEditor = FindObjectOfType<TG_EventEditor>();

        TG_EventUI eventPreviewUI = m_EventEditor.eventPreviewUI;
        eventPreviewUI.ShowUI();
        eventPreviewUI.StartEventByID(eventId);
    }
}
