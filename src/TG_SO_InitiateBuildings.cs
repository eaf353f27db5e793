/*
 * State action that calls Init on every building in each configured building runtime set once,
 * when the state starts; updates do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "InitiateBuildings", menuName = "BehaviorTree/BattleManager/Action/InitiateBuildings")]
public class TG_SO_InitiateBuildings : TG_SO_StateAction
{
    #region FIELDS

    [SerializeField] List<TG_SO_BuildingRuntimeSets> m_BuildingRuntimeSets = new List<TG_SO_BuildingRuntimeSets>();

    #endregion //FIELDS

    public override void StartAction(TG_StateController controller)
    {
        for (int i = 0; i < m_BuildingRuntimeSets.Count; i++)
        {
            var buildingSet = m_BuildingRuntimeSets[i];
            // Only buildings registered in a set at this moment are initialized; later additions
            // are not revisited because UpdateAction is empty.
            for (int k = 0; k < buildingSet.Count; k++)
            {
                buildingSet.GetObject(k).Init();
            }
        }
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
