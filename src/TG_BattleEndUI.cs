/*
 * Shows the end-of-battle panel and handles the return to the map. Show records the result for
 * analytics when that manager exists, then opens the panel with the win or lose image and plays
 * its sound. The map button, wired in Awake, runs GoTopMap, which unloads props data, resets the
 * runtime sets and kills every tween before switching to the world map scene, so the next battle
 * starts from a fresh state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Rensarex.FFT.LevelEditor;

public class TG_BattleEndUI : MonoBehaviour
{
    [SerializeField] GameObject m_BattleEndPanel = null;
    [SerializeField] GameObject m_YouWinImage = null;
    [SerializeField] GameObject m_YouLoseImage = null;
    [SerializeField] Button m_MapButton = null;

    [SerializeField] private AudioClip m_WinClip;
    [SerializeField] private AudioClip m_LoseClip;

    [SerializeField] private TG_SO_RuntimeSetsDatabase m_RuntimeSetsDatabase;

    private void Awake()
    {
        m_MapButton.onClick.AddListener(GoTopMap);
    }

    public void Show(bool isPlayerWin)
    {
        // Stopping the playtime recording and setting the result happen only when the analytics
        // manager exists; the win and lose display below runs either way.
        if(MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance) {
            MyTools_GenericSingleton<TG_TimerManager>.Instance.StopBattlePlaytimeRecording();

            if(isPlayerWin)
                MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.battleResult = TG_BattlePersistents.BattleResult.WIN;
            else
                MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.battleResult = TG_BattlePersistents.BattleResult.LOSE;
        }

        m_BattleEndPanel.SetActive(true);

        if (isPlayerWin)
        {
            m_YouWinImage.SetActive(true);
            m_YouLoseImage.SetActive(false);
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_WinClip, false, false);
        }
        else
        {
            m_YouWinImage.SetActive(false);
            m_YouLoseImage.SetActive(true);
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_LoseClip, false, false);
        }
    }

    private void GoTopMap()
    {
        m_MapButton.interactable = false; // to prevent spamming
        MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton();
        MyTools_GenericSingleton<TG_AudioManager>.Instance.StopAmbient();

        // Reset for next battle
        TG_PropsDataLoader.UnloadPropsData();
        // This runs after the props unload and before the tween kill, and all three finish before
        // the scene change below.
        m_RuntimeSetsDatabase.ResetAll();

        // Reset for next battle, on scene
        DOTween.KillAll(false);

        MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.WORLDMAP, true, true);
    }
}
