/*
 * One training queue entry: Init shows the squad's card icon at native size, activates the entry
 * and passes the training time and completion callbacks to the overlay timer, which PlayTimer
 * starts separately.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TG_SquadInTrainingUI : MonoBehaviour
{
    [SerializeField]
    private Image m_IconImage;
    [SerializeField]
    private TG_OverlayImageTimer m_OverlayImageTimer;

    public void Init(TG_SO_SquadData squadData, params Action[] onCompletes)
    {
        m_IconImage.sprite = squadData.CardIcon;
        m_IconImage.SetNativeSize();

        gameObject.SetActive(true);
        m_OverlayImageTimer.Init(squadData.TrainingTime, onCompletes);
    }

    public void PlayTimer()
    {
        m_OverlayImageTimer.PlayOverlayImageTimer();
    }
}
