/*
 * Shows the battle start panel with its sound. When OnAnimAtionCompleted is called, it sets
 * IsAnimationCompleted, hides the panel and hands controller input to normal play.
 */
using UnityEngine;

public class TG_BattleStartUI : MonoBehaviour
{
    [SerializeField] private GameObject m_BattleStartPanel = null;

    private bool m_IsAnimationCompleted = false;
    [SerializeField] private AudioClip m_StartBattleClip;

    public bool IsAnimationCompleted
    {
        get { return m_IsAnimationCompleted; }
    }

    public void Show()
    {
        m_BattleStartPanel.SetActive(true);
        // The sound plays only if the audio manager exists; the panel opens either way.
        if(MyTools_GenericSingleton<TG_AudioManager>.Instance)
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_StartBattleClip, false, false);
    }

    public void Hide()
    {
        m_BattleStartPanel.SetActive(false);
    }

    public void OnAnimAtionCompleted()
    {
        m_IsAnimationCompleted = true;
        Hide();

        // Input changes only when a controller manager exists.
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.NORMAL_IN_GAME);
        }
    }
}
