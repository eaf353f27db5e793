/*
 * Relic condition asset that compares the battle elapsed time held by the TG_PlayerBaseManager
 * singleton with a configured threshold, using the selected comparison type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BattleElapsedTime", menuName = "Data/Relic/Condition/BattleElapsedTime")]
public class TG_SO_RC_BattleElapsedTime : TG_SO_RelicCondition
{
    [SerializeField] private TG_ValueComparisonType m_ValueComparisonType = default;
    /// <summary>
    /// The threshold is compared as a float, so EQUAL holds only when the elapsed time is exactly
    /// the same value.
    /// </summary>
    [SerializeField] private float m_ElapsedTime = default;

    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        switch (m_ValueComparisonType)
        {
            // Example: with m_ElapsedTime 30 and an elapsed time of 45.5, EQUAL_MORE and MORE_THAN
            // return true, and the other cases break and reach the final false.
            case TG_ValueComparisonType.EQUAL:
                if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime == m_ElapsedTime)
                    return true;
                break;
            case TG_ValueComparisonType.EQUAL_LESS:
                if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime <= m_ElapsedTime)
                    return true;
                break;
            case TG_ValueComparisonType.EQUAL_MORE:
                if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime >= m_ElapsedTime)
                    return true;
                break;
            case TG_ValueComparisonType.LESS_THAN:
                if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime < m_ElapsedTime)
                    return true;
                break;
            case TG_ValueComparisonType.MORE_THAN:
                if (MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime > m_ElapsedTime)
                    return true;
                break;
            // Unhandled comparison types always report the condition as not met.
            default:
                return false;
        }
        return false;
    }
}
