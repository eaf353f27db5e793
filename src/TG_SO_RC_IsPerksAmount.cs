/*
 * Relic condition that compares the perk count reported by a persistent perk asset with a fixed
 * integer, using the selected comparison type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsPerksAmount", menuName = "Data/Relic/Condition/IsPerksAmount")]
public class TG_SO_RC_IsPerksAmount : TG_SO_RelicCondition
{
    [SerializeField] private TG_SO_PerkPersistent m_PerkPersistent;
    [SerializeField] private TG_ValueComparisonType m_ComparisonType;
    [SerializeField] private int m_Value;

    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        // The count is the left operand, so EQUAL_LESS with m_Value 2 passes for zero, one or two
        // perks and fails for three.
        int value = m_PerkPersistent.GetPerksAmount();

        switch (m_ComparisonType)
        {
            case TG_ValueComparisonType.EQUAL: if (value == m_Value) return true; break;
            case TG_ValueComparisonType.EQUAL_LESS: if (value <= m_Value) return true; break;
            case TG_ValueComparisonType.EQUAL_MORE: if (value >= m_Value) return true; break;
            case TG_ValueComparisonType.LESS_THAN: if (value < m_Value) return true; break;
            case TG_ValueComparisonType.MORE_THAN: if (value > m_Value) return true; break;
            // Unrecognised comparison values fail; recognised ones whose test fails break to the
            // final false.
            default: return false;
        }

        return false;
    }
}
