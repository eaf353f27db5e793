/*
 * Relic condition asset that reads the player or enemy dead-unit counter from the TG_SquadManager
 * singleton and compares it with a configured value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DeadUnitsOnAmount", menuName = "Data/Relic/Condition/DeadUnitsOnAmount")]
public class TG_SO_RC_DeadUnitsOnAmount : TG_SO_RelicCondition
{
    [SerializeField] private TG_Allegiance m_Allegiance = default;
    [SerializeField] private TG_ValueComparisonType m_ComparisonType = default;
    [SerializeField] private int m_Value = default;

    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        // PLAYER selects the player counter. Every other allegiance, NEUTRAL included, selects the
        // enemy counter.
        int _testValue = m_Allegiance == TG_Allegiance.PLAYER ? MyTools_GenericSingleton<TG_SquadManager>.Instance.PlayerUnit_DeadCounter : MyTools_GenericSingleton<TG_SquadManager>.Instance.EnemyUnit_DeadCounter;

        // Example: with enemy allegiance, m_Value 5 and EnemyUnit_DeadCounter 5, EQUAL, EQUAL_LESS
        // and EQUAL_MORE are met, but LESS_THAN and MORE_THAN are not.
        switch (m_ComparisonType)
        {
            case TG_ValueComparisonType.EQUAL:
                if (_testValue == m_Value)
                    return true;
                break;
            case TG_ValueComparisonType.EQUAL_LESS:
                if (_testValue <= m_Value)
                    return true;
                break;
            case TG_ValueComparisonType.EQUAL_MORE:
                if (_testValue >= m_Value)
                    return true;
                break;
            case TG_ValueComparisonType.LESS_THAN:
                if (_testValue < m_Value)
                    return true;
                break;
            case TG_ValueComparisonType.MORE_THAN:
                if (_testValue > m_Value)
                    return true;
                break;
            // Comparison types other than the five listed yield false.
            default:
                return false;
        }
        return false;
    }
}
