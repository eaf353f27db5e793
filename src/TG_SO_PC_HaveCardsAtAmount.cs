/*
 * Perk condition that counts hand cards of m_CardType and compares that count against m_CardAmount
 * using the chosen comparison. It returns true only when that comparison holds.
 */
using MyTools;
using UnityEngine;

[CreateAssetMenu(fileName = "HaveCardsAtAmount", menuName = "Data/Card/PerkData/Requirements/HaveCardsAtAmount", order = 1)]
public class TG_SO_PC_HaveCardsAtAmount : TG_SO_PerkCondition
{
    #region --Variables--

    [SerializeField] private TG_CardType m_CardType = default;
    /// <summary>
    /// The comparison reads as count, then operator, then amount, so EQUAL_LESS means the hand
    /// count is at most m_CardAmount.
    /// </summary>
    [SerializeField] private TG_ValueComparisonType m_ValueComparisonType = default;
    [SerializeField] private int m_CardAmount = default;
    
    #endregion
    
    public override bool IsConditionMeet(TG_PerkController perkController)
    {
        // Example: three squad cards in hand, with EQUAL_MORE and an amount of 2, gives 3 >= 2, so
        // the condition is met. With LESS_THAN it would fail.
        int cardAmount = TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, m_CardType).Count;
        
        switch (m_ValueComparisonType)
        {
            case TG_ValueComparisonType.EQUAL:

                if (cardAmount == m_CardAmount)
                {
                    return true;
                }

                break;
            case TG_ValueComparisonType.EQUAL_LESS:

                if (cardAmount <= m_CardAmount)
                {
                    return true;
                }

                break;
            case TG_ValueComparisonType.EQUAL_MORE:

                if (cardAmount >= m_CardAmount)
                {
                    return true;
                }

                break;
            case TG_ValueComparisonType.LESS_THAN:

                if (cardAmount < m_CardAmount)
                {
                    return true;
                }

                break;
            case TG_ValueComparisonType.MORE_THAN:

                if (cardAmount > m_CardAmount)
                {
                    return true;
                }

                break;
            // An unlisted comparison value returns false. Every case that fails its test breaks
            // out to the final false.
            default:
                return false;
        }

        return false;
    }
}
