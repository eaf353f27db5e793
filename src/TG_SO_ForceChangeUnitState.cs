/*
 * State action that switches every unit in the configured unit runtime sets into one chosen state
 * when it starts, and keeps them there on each update.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ForceChangeUnitState", menuName = "BehaviorTree/BattleManager/Action/ForceChangeUnitState")]
public class TG_SO_ForceChangeUnitState : TG_SO_StateAction
{
    #region FIELDS

    [SerializeField] List<TG_SO_UnitRuntimeSets> m_UnitSets = new List<TG_SO_UnitRuntimeSets>();

    [SerializeField] TG_SO_State m_NewState = default;

    #endregion //FIELDS

    #region METHODS

    public override void StartAction(TG_StateController controller)
    {
        for (int i = 0; i < m_UnitSets.Count; i++)
        {
            var unitSet = m_UnitSets[i];
            for (int k = 0; k < unitSet.Count; k++)
            {
                unitSet.GetObject(k).ChangeToState(m_NewState);
            }
        }

    }

    public override void UpdateAction(TG_StateController controller)
    {
        //Ensure all units set to specific state.
        for (int i = 0; i < m_UnitSets.Count; i++)
        {
            var unitSet = m_UnitSets[i];
            for (int k = 0; k < unitSet.Count; k++)
            {
                var unit = unitSet.GetObject(k);
                // Only units whose current state differs are switched, so units already in it are
                // not re-entered. Units added to the sets after StartAction are still brought into
                // line.
                if(unit.CurrentState != m_NewState)
                    unit.ChangeToState(m_NewState);
            }
        }
    }

    #endregion //METHODS
}
