/*
 * Drives the battle loading panel. Show opens it and moves controller input to the loading state.
 * OnAnimAtionCompleted marks loading as done, closes the panel after a short delay and hands input
 * to camera panning. Other code can poll IsLoadingCompleted to learn when loading has ended.
 */
using UnityEngine;
using DG.Tweening;

public class TG_BattleLoadingUI : MonoBehaviour
{
    [SerializeField] GameObject m_LoadingPanel = null;

    private bool m_IsLoadingCompleted = false;

    public bool IsLoadingCompleted
    {
        get { return m_IsLoadingCompleted; }
    }

    public void Show()
    {
        m_LoadingPanel.SetActive(true);

        if(MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.
                ChangeStateController(TG_ControllerInputManager.State.LOADING);
        }
    }

    public void Hide()
    {
        // The panel hides 0.15 seconds later rather than at once, and the delayed call is set to
        // kill itself after it fires.
        DOVirtual.DelayedCall(.15f, () =>
        {
            // Bisa beneran ke-destroy
            if (gameObject)
            {
                m_LoadingPanel.SetActive(false);
            }
        }).SetAutoKill();
    }

    public void OnAnimAtionCompleted()
    {
        m_IsLoadingCompleted = true;
        Hide();

        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController
                (TG_ControllerInputManager.State.CAMERA_PANNING);
        }
    }
}
