/*
 * Perk condition that compares the player base's health against a threshold. The threshold is a
 * raw hit-point amount, or a fraction of maximum health when m_UsePercentage is set. The base is
 * the first PLAYER_BASE building in the runtime set, and the chosen comparison puts the measured
 * value on the left.
 */
using MyTools;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerBaseHpAtAmount", menuName = "Data/Card/PerkData/Requirements/PlayerBaseHpAtAmount", order = 1)]
public class TG_SO_PC_PlayerBaseHpAtAmount : TG_SO_PerkCondition
{
    #region --Variables--

    [SerializeField] private TG_SO_BuildingRuntimeSets m_PlayerBuildings = default;
    [SerializeField] private TG_ValueComparisonType m_ValueComparisonType = default;
    [SerializeField] private bool m_UsePercentage = default;
    /// <summary>
    /// Odin shows only one of the two threshold fields, depending on m_UsePercentage. The hidden
    /// field keeps its stored value but IsConditionMeet ignores it.
    /// </summary>
    [SerializeField, HideIf("m_UsePercentage", true)] private int m_PlayerBaseHpAmount = default;
    /// <summary>
    /// The inspector range is 0 to 1 because hpPercent is a ratio, not a value out of 100.
    /// </summary>
    [SerializeField, Range(0, 1), ShowIf("m_UsePercentage", true)] private float m_PlayerBaseHpPercentage = default;

    #endregion
    
    public override bool IsConditionMeet(TG_PerkController perkController)
    {
        // Index 0 assumes the runtime set holds at least one PLAYER_BASE building. Both health
        // reads query the set separately.
        int currentHp = m_PlayerBuildings.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0].GetCurrentHealth();
        int maxHp = m_PlayerBuildings.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0].GetMaxHealth();
        // The int is cast to float before dividing, so the ratio is not truncated: 30 of 120 gives
        // 0.25, where integer division would give 0. A max health of 0 gives Infinity or NaN
        // rather than an exception.
        float hpPercent = (float) currentHp / maxHp;

        switch (m_ValueComparisonType)
        {
            case TG_ValueComparisonType.EQUAL:
                
                // EQUAL compares floats exactly, so a percentage threshold matches only when the
                // ratio lands on it, for example 0.5 from 60 of 120.
                if (m_UsePercentage)
                {
                    if (hpPercent == m_PlayerBaseHpPercentage)
                    {
                        return true;
                    }
                }
                else
                {
                    if (currentHp == m_PlayerBaseHpAmount)
                    {
                        return true;
                    }
                }

                break;
            case TG_ValueComparisonType.EQUAL_LESS:

                if (m_UsePercentage) 
                {
                    if (hpPercent <= m_PlayerBaseHpPercentage)
                    {
                        return true;
                    }
                }
                else
                {
                    if (currentHp <= m_PlayerBaseHpAmount)
                    {
                        return true;
                    }
                }

                break;
            case TG_ValueComparisonType.EQUAL_MORE:

                if (m_UsePercentage) 
                {
                    if (hpPercent >= m_PlayerBaseHpPercentage)
                    {
                        return true;
                    }
                }
                else
                {
                    if (currentHp >= m_PlayerBaseHpAmount)
                    {
                        return true;
                    }
                }

                break;
            case TG_ValueComparisonType.LESS_THAN:

                if (m_UsePercentage) 
                {
                    if (hpPercent < m_PlayerBaseHpPercentage)
                    {
                        return true;
                    }
                }
                else
                {
                    if (currentHp < m_PlayerBaseHpAmount)
                    {
                        return true;
                    }
                }

                break;
            case TG_ValueComparisonType.MORE_THAN:

                if (m_UsePercentage) 
                {
                    if (hpPercent > m_PlayerBaseHpPercentage)
                    {
                        return true;
                    }
                }
                else
                {
                    if (currentHp > m_PlayerBaseHpAmount)
                    {
                        return true;
                    }
                }

                break;
            default:
                return false;
        }

        return false;
    }
}
