/*
 * A card effect that discards up to a set number of cards of one type, chosen at random from the
 * player's hand, using a single DiscardCards call.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DiscardRandomCards", menuName = "Data/Card/Effect/_DiscardRandomCards", order = 1)]
public class TG_SO_CE_DiscardRandomCards : TG_SO_CardEffect
{
    [SerializeField]
    private TG_CardType m_CardType;
    [SerializeField]
    private int m_DiscardAmount;

    public override void Activate()
    {
        // Works on a copy so that removing picked cards does not change the list returned by
        // GetCardsByType. Removing each pick also means the same card is never chosen twice.
        List<TG_BattleCard> cards = new List<TG_BattleCard>(TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, m_CardType));
        List<TG_BattleCard> cardsToDiscard = new List<TG_BattleCard>();

        // When fewer matching cards exist than the amount, the loop stops early. For example, an
        // amount of 3 with 2 matching cards discards both.
        for (int i = 0; i < m_DiscardAmount; i++)
        {
            if(cards.Count <= 0)
            {
                break;
            }

            int randomNumber = Random.Range(0, cards.Count);

            TG_BattleCard randomCard = cards[randomNumber];

            cardsToDiscard.Add(randomCard);

            cards.RemoveAt(randomNumber);
        }

        TG_PlayerBaseManager.Instance.DiscardCards(cardsToDiscard, true);
    }
}
