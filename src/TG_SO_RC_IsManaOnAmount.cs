/*
 * Relic condition that compares the current mana read from a battle resources asset with a float
 * threshold, using the selected comparison type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsManaOnAmount", menuName = "Data/Relic/Condition/IsManaOnAmount")]
public class TG_SO_RC_IsManaOnAmount : TG_SO_RelicCondition
{
    /// <summary>
    /// Dereferenced on every evaluation, so the asset needs this reference set in the inspector.
    /// </summary>
    [SerializeField] private TG_SO_BattleResources m_BattleResources;
    [SerializeField] private TG_ValueComparisonType m_ValueComparisonType;
    [SerializeField] private float m_Value;

    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        // Mana is the left operand: EQUAL_MORE with m_Value 5 passes at 5 or more, while EQUAL
        // requires an exact float match.
        float value = m_BattleResources.GetCurrentMana();

        switch (m_ValueComparisonType)
        {
            case TG_ValueComparisonType.EQUAL: if (value == m_Value) return true; break;
            case TG_ValueComparisonType.EQUAL_LESS: if (value <= m_Value) return true; break;
            case TG_ValueComparisonType.EQUAL_MORE: if (value >= m_Value) return true; break;
            case TG_ValueComparisonType.LESS_THAN: if (value < m_Value) return true; break;
            case TG_ValueComparisonType.MORE_THAN: if (value > m_Value) return true; break;
            default: return false;
        }

        return false;
    }
}
