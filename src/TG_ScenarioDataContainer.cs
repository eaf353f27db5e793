/*
 * Holds one scenario reference in an asset; AssignScenario replaces it and Reset sets it to null.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "TG_SO_ScenarioDataContainer", menuName = "Persistents/Scenario", order = 0)]
public class TG_ScenarioDataContainer : ScriptableObject
{
    public TG_Scenario scenarioData;

    public void AssignScenario(TG_Scenario newScenario)
    {
        this.scenarioData = newScenario;
    }

    public void Reset()
    {
        this.scenarioData = null;
    }
}
