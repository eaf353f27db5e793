/*
 * Finds the squad containing a given unit by asking each registered squad in order, returning the
 * first match or null.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "TG_SO_SquadRuntimeSets", menuName = "RuntimeSets/Squad")]
public class TG_SO_SquadRuntimeSets : TG_SO_RuntimeSets<TG_Squad>
{
    public TG_Squad GetUnitSquad(TG_Unit unit)
    {
        for (int i = 0; i < m_EntityList.Count; i++)
        {
            TG_Squad squad = m_EntityList[i];
            if (squad.IsUnitInSquad(unit))
            {
                return squad;
            }
        }
        return null;
    }

    
}
