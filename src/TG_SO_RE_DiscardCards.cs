/*
 * Relic effect that discards cards of one type from the player's hand on start and on each update,
 * either all of them or a set number picked at random. Both paths collect the cards first and pass
 * them to the player base manager in one DiscardCards call. OnEnd does nothing, so no discard is
 * reversed.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DiscardCards", menuName = "Data/Relic/Effect/DiscardCards")]
public class TG_SO_RE_DiscardCards : TG_SO_RelicEffect
{
    [SerializeField]
    private TG_CardType m_CardType;

    [SerializeField]
    private bool m_DiscardAllCards;

    [SerializeField, HideIf("m_DiscardAllCards",true)]
    private int m_DiscardAmount;

    public override void OnStart(TG_RelicController relicController)
    {
        if (m_DiscardAllCards)
        {
            DiscardAllCards();
        }
        else
        {
            DiscardRandomCards();
        }
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        if (m_DiscardAllCards)
        {
            DiscardAllCards();
        }
        else
        {
            DiscardRandomCards();
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {

    }

    private void DiscardRandomCards()
    {
        // Works on a copy so each picked card can be removed from it and never picked twice.
        List<TG_BattleCard> handListCopy = new(TG_BattleCard.GetCardsByType(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand, m_CardType));
        List<TG_BattleCard> cardsToDiscard = new();

        for (int i = 0; i < m_DiscardAmount; i++)
        {
            // Stops early when matching cards run out: an amount of 3 with two matching cards
            // discards two.
            if (handListCopy.Count <= 0) break;

            // Unity's integer Random.Range excludes the upper bound, so the index runs from 0 to
            // Count - 1.
            int rndIndex = Random.Range(0, handListCopy.Count);
            var card = handListCopy[rndIndex];

            cardsToDiscard.Add(card);

            handListCopy.RemoveAt(rndIndex);
        }

        MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DiscardCards(cardsToDiscard, true);
    }

    private void DiscardAllCards()
    {
        Debug.Log("DiscardAllCards");

        // Every matching card in hand is discarded; no amount applies.
        List<TG_BattleCard> cardsToDiscard = TG_BattleCard.GetCardsByType(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand, m_CardType);

        MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DiscardCards(cardsToDiscard, true);
    }
}
