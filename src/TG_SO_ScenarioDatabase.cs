/*
 * Stores scenarios as a Unity asset, keyed by scenario_id, with add-or-replace, lookup, listing
 * and delete by that ID.
 */
using System.Collections.Generic;

using UnityEngine;

[CreateAssetMenu(fileName = "ScenarioDatabase", menuName = "Database/ScenarioDatabase")]
public class TG_SO_ScenarioDatabase : ScriptableObject
{
    public List<TG_Scenario> scenarioList = new List<TG_Scenario>();


    public void ClearDatabase()
    {
        scenarioList.Clear();
    }

    /// <summary>
    /// Searches from the end, so the last scenario with the same scenario_id is replaced and its ID
    /// logged; otherwise the scenario is appended.
    /// </summary>
    public void AddNewScenario(TG_Scenario newScenario)
    {
        for (int i = scenarioList.Count - 1; i >= 0; i--)
        {
            if (scenarioList[i].scenario_id == newScenario.scenario_id)
            {
                scenarioList[i] = newScenario;
                Debug.Log(newScenario.scenario_id);
                return;
            }
        }

        scenarioList.Add(newScenario);
    }
    

    /// <summary>
    /// Returns the first scenario with the ID, or null.
    /// </summary>
    public TG_Scenario GetScenarioFromPool_All(string id)
    {
        foreach (var scenario in scenarioList)
        {
            if (scenario.scenario_id == id)
            {
                return scenario;
            }
        }

        return null;
    }

    public List<string> GetAllScenarioID()
    {
        List<string> allScenarioID = new List<string>();
        foreach (var scenario in scenarioList)
        {
            allScenarioID.Add(scenario.scenario_id);
        }
        return allScenarioID;
    }

        /// <summary>
        /// Keeps list order and returns an empty list when no scenario has the game mode.
        /// </summary>
        public List<string> GetAllScenarioIDByGameMode(TG_GameMode gameMode)
    {
        List<string> allScenarioID = new List<string>();
        foreach (var scenario in scenarioList)
        {
            if (scenario.gameMode == gameMode)
            {
                allScenarioID.Add(scenario.scenario_id);
            }
        }
        return allScenarioID;
    }

    public bool CheckIfScenarioWithSameIDExist(string id)
    {
        foreach (var scenario in scenarioList)
        {
            if (scenario.scenario_id == id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes every scenario with the ID; walking backwards keeps the remaining indices valid
    /// across RemoveAt.
    /// </summary>
    public void DeleteScenarioByID(string id)
    {
        for (int i = scenarioList.Count - 1; i >= 0; i--)
        {
            if (scenarioList[i].scenario_id == id)
            {
                scenarioList.RemoveAt(i);
            }
        }
    }
}
