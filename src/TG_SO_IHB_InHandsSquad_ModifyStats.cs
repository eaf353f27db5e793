/*
 * In-hand behavior asset that adjusts one stat on the squad cards in the player's hand while its
 * owner card is held. Drawing the owner records m_Value as a squad modifier on each squad card in
 * hand. Squad cards drawn later get the same modifier, and discarding the owner records the
 * negated value on the squad cards then in hand. The calculation type picks the increase or
 * multiply modifier store, and each touched card's squad UI is refreshed afterwards.
 */
using System.Collections.Generic;
using MyTools;
using UnityEngine;

[CreateAssetMenu(fileName = "InHandsSquad_ModifyStats", menuName = "Data/Card/InHandBehavior/InHandsSquad_ModifyStats", order = 1)]
public class TG_SO_IHB_InHandsSquad_ModifyStats : TG_SO_InHandBehavior
{
    #region --VARIABLES--

    [SerializeField] private TG_StatsType m_StatsType = default;
    [SerializeField] private TG_StatsModifierCalculationType m_CalculationType = default;
    [SerializeField] private float m_Value = default;
    
    #endregion

    /// <summary>
    /// Records -m_Value with the same store and stat that OnOwnerDrawn used, pairing each
    /// drawn-time modifier with one of opposite sign on the squad cards in hand now.
    /// </summary>
    public override void OnOwnerDiscarded(TG_BattleCard owner)
    {
        List<TG_BattleCard> squadCards = GetSquadCards();

        for (int i = 0; i < squadCards.Count; i++)
        {
            TG_BattleCard iCard = squadCards[i];
            
            if (iCard != null)
            {
                // Calculation types other than INCREASE and MULTIPLY record nothing, but the UI
                // refresh below still runs for the card.
                if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                {
                    iCard.SaveSquadIncreaseStatMod(-m_Value, m_StatsType);
                }
                else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                {
                    iCard.SaveSquadMultiplyStatMod(-m_Value, m_StatsType);
                }
            }

            if (iCard.CardUI)
            {
                ((TG_SquadCardUI)iCard.CardUI).UpdateStatsUI(iCard);
            }
        }
    }

    public override void OnOwnerDrawn(TG_BattleCard owner)
    {
        List<TG_BattleCard> squadCards = GetSquadCards();

        for (int i = 0; i < squadCards.Count; i++)
        {
            TG_BattleCard iCard = squadCards[i];
            
            if (iCard != null)
            {
                if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                {
                    iCard.SaveSquadIncreaseStatMod(m_Value, m_StatsType);
                }
                else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                {
                    iCard.SaveSquadMultiplyStatMod(m_Value, m_StatsType);
                }
            }

            ((TG_SquadCardUI)iCard.CardUI).UpdateStatsUI(iCard);
        }
    }

    public override void OnNewCardDrawn(TG_BattleCard owner, TG_BattleCard newCardDrawn)
    {
        // Only cards whose data is exactly TG_SO_SquadData, not a subclass of it, receive the
        // modifier, matching the filter in GetSquadCards.
        if (newCardDrawn.CardData.GetType() == typeof(TG_SO_SquadData))
        {
            if (newCardDrawn != null)
            {
                if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                {
                    newCardDrawn.SaveSquadIncreaseStatMod(m_Value, m_StatsType);
                }
                else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                {
                    newCardDrawn.SaveSquadMultiplyStatMod(m_Value, m_StatsType);
                }
            }
            
            if (newCardDrawn.CardUI)
            {
                ((TG_SquadCardUI)newCardDrawn.CardUI).UpdateStatsUI(newCardDrawn);
            }
        }
    }

    /// <summary>
    /// Discards of other cards leave recorded squad modifiers unchanged.
    /// </summary>
    public override void OnOtherCardDiscarded(TG_BattleCard owner, TG_BattleCard discardedCard)
    {
        
    }

    #region --METHODS--

    /// <summary>
    /// Collects the hand cards whose CardData runtime type equals TG_SO_SquadData and skips null
    /// slots. An empty hand yields a new empty list, so callers can loop without a null check.
    /// </summary>
    protected List<TG_BattleCard> GetSquadCards()
    {
        List<TG_BattleCard> inHandCards = TG_PlayerBaseManager.Instance.InHand;
        
        if (inHandCards.Count > 0)
        {
            List<TG_BattleCard> squadInHand = new List<TG_BattleCard>();
            
            for (int i = 0; i < inHandCards.Count; i++)
            {
                if (inHandCards[i] != null && inHandCards[i].CardData.GetType() == typeof(TG_SO_SquadData))
                {
                    squadInHand.Add(inHandCards[i]);
                }
            }

            return squadInHand;
        }

        return new List<TG_BattleCard>();
        
    }

    #endregion
}
