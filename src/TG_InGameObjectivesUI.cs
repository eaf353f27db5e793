/*
 * Builds the in-battle objective list once, in Awake. It wires the button to the toggle and takes
 * objectives from the debugger asset in debug mode, or from persistents otherwise. It then spawns
 * one text row per objective, prefixed with a dash. Afterwards the component's own object is
 * deactivated, and the button toggles only the row holder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_InGameObjectivesUI : MonoBehaviour
{
    [SerializeField] private Button m_ObjectivesButton = null;
    [SerializeField] private GameObject m_ObjectiveInfoPrefab = null;
    [SerializeField] private Transform m_ObjectiveInfoHolder = null;

    [SerializeField] TG_SO_Persistents m_Persistents = null;
    [SerializeField] private TG_SO_BattleSceneDebugger m_BattleSceneDebugger;

    private void Awake()
    {
        m_ObjectivesButton.onClick.AddListener(ToggleObjectiveUIActive);

        // Spawn Battle Objectives
        List<TG_SO_BattleObjective> battleObjectives = new List<TG_SO_BattleObjective>();

        if (m_BattleSceneDebugger.m_Objective_DebugMode)
        {
            battleObjectives = m_BattleSceneDebugger.m_ObjectiveList;
        }
        else
        {
            battleObjectives = m_Persistents.battlePersistents.battleObjectives;
        }

        for (int i = 0; i < battleObjectives.Count; i++)
        {
            GameObject goBattleObjectiveInfo = Instantiate(m_ObjectiveInfoPrefab, m_ObjectiveInfoHolder, false);
            goBattleObjectiveInfo.SetActive(true);

            goBattleObjectiveInfo.GetComponent<Text>().text = "-" + battleObjectives[i].ObjectiveDesc;
        }

        // Deactivation comes after the rows are built, so the list already exists when it is next
        // shown; an empty objective list spawns no rows.
        gameObject.SetActive(false);
    }

    public void ToggleObjectiveUIActive()
    {
        if (m_ObjectiveInfoHolder.gameObject.activeInHierarchy)
        {
            m_ObjectiveInfoHolder.gameObject.SetActive(false);
        }
        else
        {
            m_ObjectiveInfoHolder.gameObject.SetActive(true);
        }
    }
}
