/*
 * Drives a radial or filled overlay image as a countdown. `Init` resets the fill and stores the
 * duration and callbacks. `PlayOverlayImageTimer` then drains the fill from full to empty linearly
 * and invokes each callback in order when it finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_OverlayImageTimer : MonoBehaviour
{
    [SerializeField] private Image m_OverlayImage;
    public Image OverlayImage { get => m_OverlayImage; set => m_OverlayImage = value; }

    private Action[] m_OnCompletes;

    [SerializeField] private Ease m_TweenEase;

    private float m_DelayTime;

    /// <summary>
    /// Must run before `PlayOverlayImageTimer`, whose completion loop reads the array stored here.
    /// Passing no callbacks yields an empty array, so nothing runs.
    /// </summary>
    public void Init(float delayTime, params Action[] onCompletes)
    {
        OverlayImage.fillAmount = 0;
        m_OnCompletes = onCompletes;
        m_DelayTime = delayTime;
    }

    public void PlayOverlayImageTimer()
    {
        OverlayImage.fillAmount = 1;

        // With a delay of 3, the fill reads 0.5 after 1.5 seconds.
        Tween tweenFillAmount = OverlayImage.DOFillAmount(0, m_DelayTime).SetEase(Ease.Linear).OnComplete(() =>
        {
            for (int i = 0; i < m_OnCompletes.Length; i++)
            {
                m_OnCompletes[i].Invoke();
            }
        });

        tweenFillAmount.stringId = "tweenFillAmount";
        tweenFillAmount.Play();
    }

    public void SetFillAmount(float value)
    {
        OverlayImage.fillAmount = value;
    }

}
