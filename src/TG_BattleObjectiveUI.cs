/*
 * Plays the objective briefing at the start of a battle. Show moves input to the objective state
 * and picks objectives from the debugger asset when its debug mode is on, or from persistents
 * otherwise. It spawns one info row per objective, or one placeholder row if the list is empty,
 * and chains each row's grow tween into one sequence. After a 0.6 second delay, the rows in turn
 * and a 1.5 second hold, the sequence sets IsAnimationCompleted and hides the panel; other code
 * can poll that flag.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_BattleObjectiveUI : MonoBehaviour
{
    [SerializeField] private GameObject m_BattleObjectiveUIPanel = null;
    [SerializeField] private GameObject m_ObjectiveInfoPrefab = null;
    [SerializeField] private Transform m_ObjectiveInfoHolder = null;

    private bool m_IsAnimationCompleted = false;

    [SerializeField] TG_SO_Persistents m_Persistents = null;

    [SerializeField] private TG_SO_BattleSceneDebugger m_BattleSceneDebugger;

    public bool IsAnimationCompleted { get => m_IsAnimationCompleted; private set => m_IsAnimationCompleted = value; }

    public void Show()
    {
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.SHOW_OBJECTIVE);
        }

        // This is reset first, so a repeated Show reads as unfinished until its own sequence
        // completes.
        IsAnimationCompleted = false;

        m_BattleObjectiveUIPanel.SetActive(true);

        List<TG_SO_BattleObjective> battleObjectives = new List<TG_SO_BattleObjective>();

        // Debug Mode = still using ScriptableObject
        // Play Mode = using persistent
        if (m_BattleSceneDebugger.m_Objective_DebugMode)
        {
            battleObjectives = m_BattleSceneDebugger.m_ObjectiveList;
        }
        else
        {
            battleObjectives = m_Persistents.battlePersistents.battleObjectives;
        }

        var seq = DOTween.Sequence();
        // Display calm for seconds
        seq.SetDelay(0.6f);
        // Example: two objectives give 0.6 + 0.3 + 0.3 + 1.5 = 2.7 seconds before completion.
        if (battleObjectives.Count > 0)
        {
            for (int i = 0; i < battleObjectives.Count; i++)
            {
                var goObject = Instantiate(m_ObjectiveInfoPrefab, m_ObjectiveInfoHolder, false).GetComponent<TG_BattleObjectiveInfo>();
                goObject.Init(battleObjectives[i]);
                seq.Append(goObject.ShowSequence());
            }
        }
        else
        {
            var goObject = Instantiate(m_ObjectiveInfoPrefab, m_ObjectiveInfoHolder, false).GetComponent<TG_BattleObjectiveInfo>();
            goObject.Init();
            seq.Append(goObject.ShowSequence());
        }
        
        // Display calm for seconds
        seq.AppendInterval(1.5f);
        seq.OnComplete(() =>
        {
            IsAnimationCompleted = true;
            m_BattleObjectiveUIPanel.SetActive(false);
        });
        seq.Play();
    }
}
