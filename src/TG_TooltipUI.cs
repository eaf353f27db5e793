using UnityEngine;

/// <summary>
/// Base of the text and card tooltips: shown by the tooltip manager, faded in once positioned, hidden back into the pool.
/// </summary>
public class TG_TooltipUI : MonoBehaviour
{
    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private float m_FadeDuration = 0.1f;

    private float m_FadeTime = -1f;

    public void FadeIn()
    {
        gameObject.SetActive(true);
        if (m_CanvasGroup == null) return;
        m_CanvasGroup.alpha = 0f;
        m_FadeTime = 0f;
    }

    public void Hide()
    {
        m_FadeTime = -1f;
        if (m_CanvasGroup != null) m_CanvasGroup.alpha = 0f;
        gameObject.SetActive(false);
    }

    protected virtual void Update()
    {
        if (m_FadeTime < 0f || m_CanvasGroup == null) return;
        m_FadeTime += Time.unscaledDeltaTime;
        m_CanvasGroup.alpha = m_FadeDuration > 0f ? Mathf.Clamp01(m_FadeTime / m_FadeDuration) : 1f;
        if (m_CanvasGroup.alpha >= 1f) m_FadeTime = -1f;
    }
}
