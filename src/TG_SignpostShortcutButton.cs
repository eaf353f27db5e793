/*
 * Exposes the shortcut prefab's serialized Button through a property that can only be set
 * privately, so other scripts can attach click listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_SignpostShortcutButton : MonoBehaviour
{
    [SerializeField]
    private Button m_ShortcutButton;
    public Button ShortcutButton {
        get {
            return m_ShortcutButton;
        }
        private set {
            m_ShortcutButton = value;
        }
    }
}
