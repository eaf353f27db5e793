/*
 * A static counter shared by all windows ensures the preview buttons and the editor controller
 * come back only when the last open window closes. RegisterButtons must run before any window
 * opens; it stores the buttons, resets the count and enables them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rensarex.FFT.LevelEditor
{
    // Base of the level editor's windows (new map, save, load): while one is open the editor controller is off
    // and the map previewer's test-play buttons can't be pressed.
    public abstract class TG_MapWindowUI : MonoBehaviour
    {
        [SerializeField] protected GameObject m_WindowPanel = null;

        /// <summary>
        /// Static, so every subclass instance shares these.
        /// </summary>
        private static Button m_TestMapButton;
        private static Button m_QuitPreviewButton;
        private static int m_OpenWindowCount;

        public bool IsOpen => m_WindowPanel.activeSelf;

        public static void RegisterButtons(Button testMapButton, Button quitPreviewButton)
        {
            m_TestMapButton = testMapButton;
            m_QuitPreviewButton = quitPreviewButton;
            m_OpenWindowCount = 0;
            SetPreviewButtonsInteractable(true);
        }

        protected void OpenWindow()
        {
            // An already open window is not counted twice, so the count matches the number of open
            // panels.
            if (IsOpen) return;

            m_WindowPanel.SetActive(true);
            m_OpenWindowCount++;

            SetPreviewButtonsInteractable(false);
            MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.EnableEditorController(false);
        }

        protected void CloseWindow()
        {
            if (!IsOpen) return;

            m_WindowPanel.SetActive(false);
            // Clamped so that a close after RegisterButtons reset the count cannot drive it below
            // zero.
            m_OpenWindowCount = Mathf.Max(m_OpenWindowCount - 1, 0);

            if (m_OpenWindowCount == 0)
            {
                SetPreviewButtonsInteractable(true);
                MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.EnableEditorController(true);
            }
        }

        private static void SetPreviewButtonsInteractable(bool status)
        {
            // Unity's null check skips a button that was never registered.
            if (m_TestMapButton) m_TestMapButton.interactable = status;
            if (m_QuitPreviewButton) m_QuitPreviewButton.interactable = status;
        }
    }
}
