/*
 * Obsolete perk condition that counts SQUAD cards in hand and compares the count to m_SquadAmount.
 * It behaves like the general card-amount condition with the card type fixed to SQUAD.
 */
using System;
using MyTools;
using UnityEngine;

/// <summary>
/// Obsolete flags each reference to this type with a warning. Without a CreateAssetMenu attribute,
/// there is no Create menu entry for it.
/// </summary>
[Obsolete("USE TG_SO_PC_HaveCardsAtAmount INSTEAD")]
public class TG_SO_PC_HaveSquadsAtAmount : TG_SO_PerkCondition
{
    #region --Variables--

    [SerializeField] private TG_ValueComparisonType m_ValueComparisonType = default;
    [SerializeField] private int m_SquadAmount = default;
    
    #endregion
    
    public override bool IsConditionMeet(TG_PerkController perkController)
    {
        // Example: with EQUAL and m_SquadAmount 0, an empty hand gives a count of 0 and the
        // condition is met.
        int cardAmount = TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, TG_CardType.SQUAD).Count;
        
        switch (m_ValueComparisonType)
        {
            case TG_ValueComparisonType.EQUAL:

                if (cardAmount == m_SquadAmount)
                {
                    return true;
                }

                break;
            case TG_ValueComparisonType.EQUAL_LESS:

                if (cardAmount <= m_SquadAmount)
                {
                    return true;
                }

                break;
            case TG_ValueComparisonType.EQUAL_MORE:

                if (cardAmount >= m_SquadAmount)
                {
                    return true;
                }

                break;
            case TG_ValueComparisonType.LESS_THAN:

                if (cardAmount < m_SquadAmount)
                {
                    return true;
                }

                break;
            case TG_ValueComparisonType.MORE_THAN:

                if (cardAmount > m_SquadAmount)
                {
                    return true;
                }

                break;
            default:
                return false;
        }

        return false;
    }
}
