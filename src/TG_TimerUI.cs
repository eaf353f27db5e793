/*
 * Drives the battle timer panel. It slides the whole panel in or out with DOTween and writes
 * rounded countdown values into the enrage and survive texts. It also switches the enrage look on
 * and off: a looping red pulse on the timer text and an overlay object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_TimerUI : MonoBehaviour
{
    [Header("Enrage")]
    [SerializeField] private Text m_EnrageTimerText;
    [SerializeField] private Text m_EnrageNotifText;
    [SerializeField] private GameObject m_EnrageOverlay;

    [Header("Survive")]
    [SerializeField] private Text m_SurviveTimerText;
    [SerializeField] private Text m_SurviveNotifText;

    [Header("Tweens")]
    private Tween m_TimerUITween;
    private Tween m_TimerTextTween;

    public void ShowTimerUI(bool show)
    {
        // Any slide still running is jumped to its end, so the new tween starts from a settled
        // position rather than mid-motion.
        if(m_TimerUITween != null && m_TimerUITween.IsActive() && !m_TimerUITween.IsComplete()) m_TimerUITween.Complete();
        if (show)
        {
            // A local Y of 0 is the shown position; hiding moves the panel up to 200.
            m_TimerUITween = transform.DOLocalMoveY(0, 0.6f).SetEase(Ease.OutBack);
            m_TimerUITween.Play();
        }
        else
        {
            m_TimerUITween = transform.DOLocalMoveY(200, 0.6f).SetEase(Ease.InBack);
            m_TimerUITween.Play();
        }
    }
    
    public void UpdateEnrageTimerText(float value)
    {
        // Writing a value reactivates the panel, so updates stay visible even after it was
        // switched off.
        if (!gameObject.activeInHierarchy) gameObject.SetActive(true);
        
        // The "0" format rounds to a whole number, so 12.6 shows as "13".
        string tempSecs = string.Format("{0:0}", value);
        m_EnrageTimerText.text = tempSecs;
    }

    public void ShowEnrageText(bool show)
    {
        m_EnrageNotifText.gameObject.SetActive(show);
        m_EnrageTimerText.gameObject.SetActive(show);
    }

    public void SetEnrageVfx(bool show)
    {
        if (show)
        {
            // A loop count of -1 with Yoyo pulses the text colour back and forth toward red until
            // it is killed.
            m_TimerTextTween = m_EnrageTimerText.DOColor(Color.red, 0.5f).SetLoops(-1, LoopType.Yoyo);
            m_TimerTextTween.Play();
        }
        else
        {
            m_TimerTextTween?.Kill();
            // Killing the tween leaves the colour wherever it stopped, so white is set again
            // explicitly.
            m_EnrageTimerText.color = Color.white;
        }
        
        m_EnrageOverlay.SetActive(show);
    }
    
    public void UpdateSurviveTimerText(float value)
    {
        if (!gameObject.activeInHierarchy) gameObject.SetActive(true);

        string tempSecs = string.Format("{0:0}", value);
        m_SurviveTimerText.text = tempSecs;
    }

    public void ShowSurviveText(bool show)
    {
        m_SurviveNotifText.gameObject.SetActive(show);
        m_SurviveTimerText.gameObject.SetActive(show);
    }
}
