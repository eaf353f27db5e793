/*
 * In-hand behavior asset that shifts the usage cost of cards in the player's hand while its owner
 * card is held. Drawing the owner records m_ModValue as a cost modifier on every non-null hand
 * card, and each card drawn afterwards gets the same modifier. Discarding the owner records the
 * negated value on the cards then in hand. Unlike the squad variant, no card type filter is
 * applied.
 */
using System.Collections.Generic;
using MyTools;
using UnityEngine;

[CreateAssetMenu(fileName = "InHands_ChangeCost", menuName = "Data/Card/InHandBehavior/InHands_ChangeCost", order = 1)]
public class TG_SO_IHB_InHands_ChangeCost : TG_SO_InHandBehavior
{
    #region --VARIABLES--

    /// <summary>
    /// Defaults to 1. With INCREASE, this records +1 cost on draw and -1 on discard.
    /// </summary>
    [SerializeField] private float m_ModValue = 1;
    [SerializeField] private TG_StatsModifierCalculationType m_CalculationType = default;

    #endregion
    
    public override void OnOwnerDiscarded(TG_BattleCard owner)
    {
        List<TG_BattleCard> inHandCards = TG_PlayerBaseManager.Instance.InHand;
        
        for (int i = 0; i < inHandCards.Count; i++)
        {
            if (inHandCards[i] != null)
            {
                if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                {
                    inHandCards[i].SaveInHand_IncreaseStatMod(-m_ModValue, TG_StatsType.USAGE_COST);
                }
                else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                {
                    inHandCards[i].SaveInHand_MultiplyStatMod(-m_ModValue, TG_StatsType.USAGE_COST);
                }
            }
        }
    }

    public override void OnOwnerDrawn(TG_BattleCard owner)
    {
        List<TG_BattleCard> inHandCards = TG_PlayerBaseManager.Instance.InHand;
        
        for (int i = 0; i < inHandCards.Count; i++)
        {
            if (inHandCards[i] != null)
            {
                if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                {
                    inHandCards[i].SaveInHand_IncreaseStatMod(m_ModValue, TG_StatsType.USAGE_COST);
                }
                else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                {
                    inHandCards[i].SaveInHand_MultiplyStatMod(m_ModValue, TG_StatsType.USAGE_COST);
                }
            }
        }
    }

    /// <summary>
    /// Applies to whichever card was drawn, whatever its type. A calculation type other than
    /// INCREASE or MULTIPLY leaves the card unchanged.
    /// </summary>
    public override void OnNewCardDrawn(TG_BattleCard owner, TG_BattleCard newCardDrawn)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            newCardDrawn.SaveInHand_IncreaseStatMod(m_ModValue, TG_StatsType.USAGE_COST);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            newCardDrawn.SaveInHand_MultiplyStatMod(m_ModValue, TG_StatsType.USAGE_COST);
        }
    }

    /// <summary>
    /// Discards of other cards leave recorded cost modifiers as they are.
    /// </summary>
    public override void OnOtherCardDiscarded(TG_BattleCard owner, TG_BattleCard discardedCard)
    {
        
    }
}
