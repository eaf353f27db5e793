/*
 * Relic condition asset that compares the number of units in battle, read from the assigned unit
 * runtime sets, with a fixed amount using the configured comparison type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AmountOfUnitsInBattle", menuName = "Data/Relic/Condition/AmountOfUnitsInBattle")]
public class TG_SO_RC_AmountOfUnitsInBattle : TG_SO_RelicCondition
{
    [SerializeField] TG_SO_UnitRuntimeSets m_UnitRuntimeSets = default;
    [SerializeField] private TG_ValueComparisonType m_ValueComparisonType = default;
    [SerializeField] private int m_Amount = default;

    /// <summary>
    /// The relic controller argument is not used. The unit count is queried fresh in whichever case
    /// matches.
    /// </summary>
    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        switch (m_ValueComparisonType)
        {
            // Example: with m_Amount 3 and four units in battle, EQUAL_MORE and MORE_THAN hold,
            // while EQUAL, EQUAL_LESS and LESS_THAN break and fall through to the final false.
            case TG_ValueComparisonType.EQUAL:
                if (m_UnitRuntimeSets.GetAmountOfUnitsInBattle() == m_Amount)
                    return true;
                break;
            case TG_ValueComparisonType.EQUAL_LESS:
                if (m_UnitRuntimeSets.GetAmountOfUnitsInBattle() <= m_Amount)
                    return true;
                break;
            case TG_ValueComparisonType.EQUAL_MORE:
                if (m_UnitRuntimeSets.GetAmountOfUnitsInBattle() >= m_Amount)
                    return true;
                break;
            case TG_ValueComparisonType.LESS_THAN:
                if (m_UnitRuntimeSets.GetAmountOfUnitsInBattle() < m_Amount)
                    return true;
                break;
            case TG_ValueComparisonType.MORE_THAN:
                if (m_UnitRuntimeSets.GetAmountOfUnitsInBattle() > m_Amount)
                    return true;
                break;
            // Any comparison type outside the five handled cases counts as not met.
            default:
                return false;
        }
        return false;
    }
}
