/*
 * Shows a message panel and hides it again after m_ShowDuration seconds of real time. Only one
 * hide timer is kept: a new message restarts it, and hiding by hand cancels it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Rensarex.FFT.LevelEditor
{
    // Short message of the level editor ("MAP SAVED", ...) that hides itself after a while
    public class TG_MapNotificationUI : MonoBehaviour
    {
        [SerializeField] private GameObject m_NotificationPanel = null;
        [SerializeField] private Text m_NotificationText = null;
        [SerializeField] private float m_ShowDuration = 2f;

        /// <summary>
        /// Null while no hide timer is pending.
        /// </summary>
        private Coroutine m_HideCoroutine;

        public void ShowNotification(string message)
        {
            m_NotificationText.text = message;
            m_NotificationPanel.SetActive(true);

            // Stopping the earlier timer gives the new message its full duration, instead of
            // letting it vanish when the old timer ends.
            if (m_HideCoroutine != null) StopCoroutine(m_HideCoroutine);
            m_HideCoroutine = StartCoroutine(DoHideNotification());
        }

        public void HideNotification()
        {
            if (m_HideCoroutine != null) StopCoroutine(m_HideCoroutine);
            m_HideCoroutine = null;
            m_NotificationPanel.SetActive(false);
        }

        private IEnumerator DoHideNotification()
        {
            // A realtime wait lets the panel hide on schedule even while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(m_ShowDuration);
            m_HideCoroutine = null;
            m_NotificationPanel.SetActive(false);
        }
    }
}
