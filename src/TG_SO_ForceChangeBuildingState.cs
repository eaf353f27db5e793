/*
 * State action that moves every building in the configured runtime sets into one chosen state when
 * it starts. On each update it pushes back any building that is not in that state.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ForceChangeBuildingState", menuName = "BehaviorTree/BattleManager/Action/ForceChangeBuildingState")]
public class TG_SO_ForceChangeBuildingState : TG_SO_StateAction
{
    #region FIELDS

    [SerializeField] List<TG_SO_BuildingRuntimeSets> m_BuildingSets = new List<TG_SO_BuildingRuntimeSets>();
    [SerializeField] TG_SO_State m_NewState = default;

    #endregion //FIELDS

    public override void StartAction(TG_StateController controller)
    {
        for (int i = 0; i < m_BuildingSets.Count; i++)
        {
            var buildingSet = m_BuildingSets[i];
            for (int k = 0; k < buildingSet.Count; k++)
            {
                buildingSet.GetObject(k).ChangeToState(m_NewState);
            }
        }
    }

    /// <summary>
    /// Compares against the state asset, so buildings already in it are not switched again.
    /// Buildings that joined the sets later, or that left the state, are corrected.
    /// </summary>
    public override void UpdateAction(TG_StateController controller)
    {
        //Ensure all buildings set to specific state.
        for (int i = 0; i < m_BuildingSets.Count; i++)
        {
            var buildingSet = m_BuildingSets[i];
            for (int k = 0; k < buildingSet.Count; k++)
            {
                var building = buildingSet.GetObject(k);
                if(building.CurrentState != m_NewState)
                    building.ChangeToState(m_NewState);
            }
        }
    }
}
