/*
 * Relic condition that compares the controller's RelicActiveTime with m_Value, default 2, using
 * the selected comparison; it is marked obsolete and, unlike its siblings, has no asset menu
 * entry.
 */
using UnityEngine;

[System.Obsolete("Under Construction")]
public class TG_SO_RC_IsRelicActiveForPeriod : TG_SO_RelicCondition
{
    [SerializeField] private TG_ValueComparisonType m_ValueComparisonType;
    [SerializeField] private float m_Value = 2f;

    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        // Active time is the left operand, so MORE_THAN with the default passes once it exceeds 2;
        // EQUAL needs an exact float match.
        float value = relicController.RelicActiveTime;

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
