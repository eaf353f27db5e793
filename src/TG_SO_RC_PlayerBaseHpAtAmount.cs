/*
 * Relic condition that compares the health of the first player-base building in a runtime set with
 * a threshold, either as raw hit points or as a fraction of maximum health. m_UsePercentage picks
 * which threshold field is compared, and the Odin ShowIf and HideIf attributes show only that
 * field in the inspector.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerBaseHpAtAmount", menuName = "Data/Relic/Condition/PlayerBaseHpAtAmount")]
public class TG_SO_RC_PlayerBaseHpAtAmount : TG_SO_RelicCondition
{
    [SerializeField] private TG_SO_BuildingRuntimeSets m_PlayerBuildings;
    [SerializeField] private TG_ValueComparisonType m_ValueComparisonType;

    [SerializeField] private bool m_UsePercentage;
    [SerializeField, HideIf("m_UsePercentage", true)] private int m_PlayerBaseHpAmount;
    [SerializeField, Range(0f, 1f), ShowIf("m_UsePercentage", true)] private float m_PlayerBaseHpPercentage;

    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        // Index 0 requires at least one PLAYER_BASE building in the set, otherwise the indexer
        // throws; with several bases only the first is read, and the lookup runs twice.
        int currentHealthValue = m_PlayerBuildings.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0].GetCurrentHealth();
        int totalHealthValue = m_PlayerBuildings.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0].GetMaxHealth();

        // Float division gives the fraction: 250 of 1000 is 0.25, so LESS_THAN with 0.3 passes. It
        // is computed in both modes; a zero max health gives infinity or NaN, not an exception.
        float currentHealthPercentage = (float)currentHealthValue / (float)totalHealthValue;

        switch (m_ValueComparisonType)
        {
            // In percentage mode EQUAL is an exact float comparison; full health gives exactly 1.
            case TG_ValueComparisonType.EQUAL: 
                if (m_UsePercentage)
                { if (currentHealthPercentage == m_PlayerBaseHpPercentage) return true; }
                else
                { if (currentHealthValue == m_PlayerBaseHpAmount) return true; }
                break;

            case TG_ValueComparisonType.EQUAL_LESS: 
                if (m_UsePercentage)
                { if (currentHealthPercentage <= m_PlayerBaseHpPercentage) return true; }
                else
                { if (currentHealthValue <= m_PlayerBaseHpAmount) return true; }
                break;

            case TG_ValueComparisonType.EQUAL_MORE: 
                if (m_UsePercentage)
                { if (currentHealthPercentage >= m_PlayerBaseHpPercentage) return true; }
                else
                { if (currentHealthValue >= m_PlayerBaseHpAmount) return true; }
                break;

            case TG_ValueComparisonType.LESS_THAN: 
                if (m_UsePercentage)
                { if (currentHealthPercentage < m_PlayerBaseHpPercentage) return true; }
                else
                { if (currentHealthValue < m_PlayerBaseHpAmount) return true; }
                break;

            case TG_ValueComparisonType.MORE_THAN: 
                if (m_UsePercentage)
                { if (currentHealthPercentage > m_PlayerBaseHpPercentage) return true; }
                else
                { if (currentHealthValue > m_PlayerBaseHpAmount) return true; }
                break;
            default: return false;
        }

        return false;
    }
}
