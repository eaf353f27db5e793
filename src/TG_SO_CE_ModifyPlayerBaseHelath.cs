/*
 * Restores health to the first PLAYER_BASE building in the runtime set, either by a fixed amount
 * or by a share of its current health.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModifyPlayerBaseHelath", menuName = "Data/Card/Effect/ModifyPlayerBaseHelath", order = 1)]
public class TG_SO_CE_ModifyPlayerBaseHelath : TG_SO_CardEffect
{
    [SerializeField]
    private TG_SO_BuildingRuntimeSets m_BuildingRuntimeSets;
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;
    public override void Activate()
    {
        TG_Building playerBase = m_BuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0];

        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            // restore Health
            playerBase.RestoreHealth((int)m_Value);
        }
        else
        {
            // Example: current health 80 with m_Value 0.25 restores 20. Any type other than
            // INCREASE takes this path.
            int ModifyedValue = Mathf.RoundToInt(playerBase.GetCurrentHealth() * m_Value);
            // restore Health
            playerBase.RestoreHealth(ModifyedValue);
        }

    }
}
