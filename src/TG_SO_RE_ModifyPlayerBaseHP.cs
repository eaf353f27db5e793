/*
 * Relic effect asset that changes the current health of the first player base found in the
 * assigned building runtime set, on start and on each update. Ending does nothing, so the change
 * is not undone.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName ="ModifyPlayerBaseHP",menuName ="Data/Relic/Effect/ModifyPlayerBaseHP")]
public class TG_SO_RE_ModifyPlayerBaseHP : TG_SO_RelicEffect
{
    [SerializeField] private TG_StatsModifierCalculationType m_CalculationType = default;
    [SerializeField] private float m_Value = default;
    [SerializeField] private TG_SO_BuildingRuntimeSets m_PlayerBuildingRuntimeSets = default;

    public override void OnStart(TG_RelicController relicController)
    {
        ModifyPlayerBaseHP();
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        ModifyPlayerBaseHP();
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        
    }

    private void ModifyPlayerBaseHP()
    {
        List<TG_Building> _buildings = m_PlayerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE);
        // With no player base registered, the effect does nothing.
        if (_buildings.Count > 0)
        {
            TG_Building _building = _buildings[0];
            int _hpMod = 0;
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                // The cast truncates toward zero, so 2.7 gives 2 and -2.7 gives -2.
                _hpMod = (int)m_Value;
            }
            else if(m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            {
                // Example: current health 200 with value 0.1 gives 20, and with value -0.25 gives
                // -50.
                _hpMod = Mathf.RoundToInt(_building.GetCurrentHealth() * m_Value);
            }
            // A negative change becomes neutral damage of its absolute size. Zero or more is
            // restored as health.
            if (_hpMod < 0)
            {
                _hpMod *= -1;
                _building.TakeDamage(_hpMod, TG_Allegiance.NEUTRAL, false, true);
            }
            else
            {
                _building.RestoreHealth(_hpMod);
            }
        }
    }
}
