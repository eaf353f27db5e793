/*
 * Relic condition that compares how many cards of m_CardType the player base manager singleton
 * reports as played with m_Value, using the selected comparison type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsCardsPlayedAmount", menuName = "Data/Relic/Condition/IsCardsPlayedAmount")]
public class TG_SO_RC_IsCardsPlayedAmount : TG_SO_RelicCondition
{
    [SerializeField] private TG_CardType m_CardType;
    [SerializeField] private TG_ValueComparisonType m_ComparisonType;
    [SerializeField] private int m_Value;

    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        int value = MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.GetCardsPlayed(m_CardType);

        // The played count is the left operand: with MORE_THAN and m_Value 3, four cards pass and
        // three fail.
        switch (m_ComparisonType)
        {
            case TG_ValueComparisonType.EQUAL: if (value == m_Value) return true; break;
            case TG_ValueComparisonType.EQUAL_LESS: if (value <= m_Value) return true; break;
            case TG_ValueComparisonType.EQUAL_MORE: if (value >= m_Value) return true; break;
            case TG_ValueComparisonType.LESS_THAN: if (value < m_Value) return true; break;
            case TG_ValueComparisonType.MORE_THAN: if (value > m_Value) return true; break;
            // An unrecognised comparison fails here; a recognised one whose test fails breaks out
            // to the final false.
            default: return false;
        }

        return false;
    }
}
