/*
 * Perk effect that restores health to the first PLAYER_BASE building in the configured runtime
 * set. INCREASE restores a flat amount, and any other calculation type restores a share of current
 * health. OnStart and OnUpdate perform the same restore. OnEnd applies the opposite sign only when
 * ResetEffectOnEnd is set.
 */
using MyTools;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "ModifyPlayerBaseHealth", menuName = "Data/Card/PerkData/Effects/ModifyPlayerBaseHealth", order = 1)]
public class TG_SO_PE_ModifyPlayerBaseHealth : TG_SO_PerkEffect
{
    #region --VARIABLES--

    [SerializeField] private TG_SO_BuildingRuntimeSets m_BuildingRuntimeSets = default;
    [SerializeField] private TG_StatsModifierCalculationType m_CalculationType = default;
    [SerializeField] private float m_Value = default;

    #endregion

    public override void OnStart(TG_PerkController perkController)
    {
        // Get the player base
        TG_Building playerBase = m_BuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0];
        
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            // The cast truncates toward zero, so an m_Value of 2.7 restores 2.
            playerBase.RestoreHealth((int) m_Value);
            return;
        }

        // Scaled by current health, not maximum: 80 current HP with m_Value 0.25 gives 20 HP
        // restored, and 0.3 would give 24.
        int hpToRestore = Mathf.RoundToInt(playerBase.GetCurrentHealth() * m_Value);
        playerBase.RestoreHealth(hpToRestore);
    }

    public override void OnUpdate(TG_PerkController perkController)
    {
        // Get the player base
        TG_Building playerBase = m_BuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0];
        
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            playerBase.RestoreHealth((int) m_Value);
            return;
        }

        int hpToRestore = Mathf.RoundToInt(playerBase.GetCurrentHealth() * m_Value);
        playerBase.RestoreHealth(hpToRestore);
    }

    /// <summary>
    /// With ResetEffectOnEnd off, ending the perk leaves the base's health untouched.
    /// </summary>
    public override void OnEnd(TG_PerkController perkController)
    {
        if (ResetEffectOnEnd)
        {
            // Get the player base
            TG_Building playerBase = m_BuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0];

            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                playerBase.RestoreHealth((int)-m_Value);
                return;
            }

            int hpToRestore = Mathf.RoundToInt(playerBase.GetCurrentHealth() * -m_Value);
            playerBase.RestoreHealth(hpToRestore);
        }
    }
}
