/*
 * Displays one buff's icon with an overlay that fills as time runs out, and starts a blink tween
 * once the remaining fraction falls to m_DurationOffsetToBlink.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_BuffIcon : MonoBehaviour
{
    [SerializeField] Image m_IconImage = null;
    [SerializeField] Image m_OverlayImage = null;

    [SerializeField] [Range(0f, 1f)] private float m_DurationOffsetToBlink = 0.1f;

    private bool m_IsBlinking = false;
    [SerializeField] private DOTweenAnimation m_BlinkingAnim;

    public void Init(Sprite icon)
    {
        m_IconImage.sprite = icon;
        m_IconImage.SetNativeSize();
        m_IconImage.color = Color.white;

        m_OverlayImage.fillAmount = 1;
        m_OverlayImage.gameObject.SetActive(true);

        SetIconVisibility(true);
        m_IsBlinking = false;
    }

    public void UpdateBuffDurationVfx(float current, float max)
    {
        // Example: 1 of 5 seconds left gives a fill of 0.8 and a ratio of 0.2, which blinks only
        // if the offset is 0.2 or more. m_IsBlinking lets the blink start once, and Init clears
        // it.
        m_OverlayImage.fillAmount = (1 - (current / max));

        if ((current / max) <= m_DurationOffsetToBlink && !m_IsBlinking)
        {
            m_IsBlinking = true;
            m_BlinkingAnim.CreateTween();
            m_BlinkingAnim.DOPlay();
        }
    }

    public void SetIconVisibility(bool value)
    {
        gameObject.SetActive(value);

        if (!value)
        {
            m_BlinkingAnim.DOKill();
        }
    }
}
