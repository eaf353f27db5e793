/*
 * Provides an in-hand behaviour that silences cards of one configured type while its owning card
 * is held. Drawing the owner silences every matching card already in hand, and each later draw is
 * checked against the configured type. Discarding another card silences all matching cards in hand
 * again, while discarding the owner unsilences them. Every silencing call passes the position of
 * the owner's card UI.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;


[CreateAssetMenu(fileName = "SilentCards", menuName = "Data/Card/InHandBehavior/SilentCards", order = 1)]
public class TG_SO_IHB_SilentCards : TG_SO_InHandBehavior
{
    [SerializeField]
    private TG_CardType m_CardTypeToSilent;

    /// <summary>
    /// Finds the matching cards through TG_BattleCard.GetCardsByType on the current hand and clears
    /// the silence on each of them.
    /// </summary>
    public override void OnOwnerDiscarded(TG_BattleCard owner)
    {
        //Unsilence cards
        List<TG_BattleCard> cardsToUnsilence = TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, m_CardTypeToSilent);
        for(int i = 0; i < cardsToUnsilence.Count; i++)
        {
            cardsToUnsilence[i].SetCardSilence(false);
        }
    }

    public override void OnOwnerDrawn(TG_BattleCard owner)
    {
        //Silence Cards
   
        List<TG_BattleCard> cardsToSilence = TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, m_CardTypeToSilent);
        for (int i = 0; i < cardsToSilence.Count; i++)
        {
            cardsToSilence[i].SetCardSilence(true,false,owner.CardUI.transform.position);
        }
    }

    public override void OnNewCardDrawn(TG_BattleCard owner, TG_BattleCard newCardDrawn)
    {
        // Each typed case compares the exact runtime type of the drawn card's data, so data
        // classes derived from these types do not match.
        switch (m_CardTypeToSilent)
        {
            case TG_CardType.SQUAD:
                if (newCardDrawn.CardData.GetType() == typeof(TG_SO_SquadData))
                {
                    //Silence Card
                    newCardDrawn.SetCardSilence(true,false,owner.CardUI.transform.position);
                }
                break;

            case TG_CardType.SPELL:
                if (newCardDrawn.CardData.GetType() == typeof(TG_SO_SpellData))
                {
                    //Silence Card
                    newCardDrawn.SetCardSilence(true, false, owner.CardUI.transform.position);
                }
                break;

            case TG_CardType.UTILITY:
                if (newCardDrawn.CardData.GetType() == typeof(TG_SO_UtilityCardData))
                {
                    //Silence Card
                    newCardDrawn.SetCardSilence(true, false, owner.CardUI.transform.position);
                }
                break;

            // Any other configured type, such as ALL, silences the new card without checking its
            // type.
            default:
                newCardDrawn.SetCardSilence(true, false, owner.CardUI.transform.position);
                break;
        }
    }

    /// <summary>
    /// Silences every matching card still in hand each time any other card is discarded, not just a
    /// single card.
    /// </summary>
    public override void OnOtherCardDiscarded(TG_BattleCard owner, TG_BattleCard discardedCard)
    {
        //Silence All If You got those cards
        List<TG_BattleCard> cardsToSilence = TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, m_CardTypeToSilent);
        for (int i = 0; i < cardsToSilence.Count; i++)
        {
            cardsToSilence[i].SetCardSilence(true,false,owner.CardUI.transform.position);
        }
    }

}
