/*
 * Shows a signpost's world-space UI. Hovering tints and enlarges the pointer image, and after a
 * click a greyscale image and an overlay timer replace the pointer. The timer is set up in Init
 * with the caller's callback plus a callback that restores the pointer. Init must run before hover
 * or unhover, since it records the color that unhover returns to.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TG_SignpostUI : TG_WorldObjectUI
{
    [SerializeField]
    private TG_OverlayImageTimer m_TimerImage;
    [SerializeField]
    private GameObject m_PointerImage;
    [SerializeField]
    private GameObject m_GreyscaleImage;
    [SerializeField]
    private Image pointerImageComp;
    [SerializeField]
    public Color tintColor;
    private Color defaultColor;

    private Vector3 HOVERED_SCALE = new Vector3(1.2f, 1.2f, 1f);
    private Vector3 NORMAL_SCALE = new Vector3(1f, 1f, 1f);

    public void Init(float delayTimer, System.Action onTimerComplete) {

        // Taken from the image at Init time so MouseUnhoverEvent can tween back to it.
        defaultColor = pointerImageComp.color;

        // Gives the timer the delay and two callbacks: the caller's, and one that shows the
        // pointer and hides the greyscale image.
        m_TimerImage.Init(delayTimer, new System.Action[] { onTimerComplete, () => {
            m_PointerImage.gameObject.SetActive(true);
            m_GreyscaleImage.SetActive(false);
        } });
    }

    public void ShowTimer() {
        // Swaps to the greyscale image before the countdown starts; the second Init callback swaps
        // them back.
        m_PointerImage.gameObject.SetActive(false);
        m_GreyscaleImage.SetActive(true);
        m_TimerImage.PlayOverlayImageTimer();
    }

    public void MouseHoverEvent() {
        // Color and scale tweens both run for 0.5 s, and unhover tweens back over the same time.
        pointerImageComp.DOColor(tintColor, 0.5f);
        m_PointerImage.transform.DOScale(HOVERED_SCALE, 0.5f);
    }

    public void MouseUnhoverEvent() {
        pointerImageComp.DOColor(defaultColor, 0.5f);
        m_PointerImage.transform.DOScale(NORMAL_SCALE, 0.5f);
    }
}
