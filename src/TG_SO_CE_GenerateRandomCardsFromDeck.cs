/*
 * Gives the player new cards sampled without replacement from the cards of one type in the
 * persistent deck. Each pick is cloned, may get another discard behavior, is wrapped with the
 * player's global stats modifier, and all picks are drawn in one DrawCards call.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GenerateRandomCardsFromDeck", menuName = "Data/Card/Effect/GenerateRandomCardsFromDeck", order = 1)]
public class TG_SO_CE_GenerateRandomCardsFromDeck : TG_SO_CardEffect
{
    [SerializeField]
    private TG_SO_Persistents m_Persistents;
    [SerializeField]
    private TG_CardType m_CardType;
    [SerializeField]
    private int m_CardCount;

    [SerializeField]
    private TG_SO_DiscardBehavior m_DiscardBaheaviorOverride;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;

    public override void Activate()
    {
        // This builds a new list, so the RemoveAt calls below shrink only this local pool and not
        // the deck list held by the persistents asset.
        List<TG_SO_CardData> deck = new(TG_SO_CardData.GetCardsByType(m_Persistents.battlePersistents.playerDeckList, m_CardType));

        if (deck == null || deck.Count == 0)
        {
            Debug.LogWarning("<color=red>YOU ARE IN DEBUG MODE OR SYSTEM FAILED TO ACCESS PLAYER INVENTORY</color>");
            return;
        }

        List<TG_BattleCard> generatedCards = new();

        // The loop stops early when the pool runs out: with m_CardCount 5 and only three matching
        // cards, three cards are generated.
        for (int i = 0; i < m_CardCount && deck.Count > 0; i++)
        {
            // pick
            int randomIndex = Random.Range(0, deck.Count);
            // clone
            TG_SO_CardData card = Instantiate(deck[randomIndex]);
            // remove, so its not being picked up again
            deck.RemoveAt(randomIndex);

            if (m_DiscardBaheaviorOverride)
                card.DiscardBehavior = m_DiscardBaheaviorOverride;

            TG_BattleCard tgBattleCard = new(card, m_PlayerGlobalStatsMod);

            generatedCards.Add(tgBattleCard);
        }

        MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DrawCards(generatedCards, null);
    }

    public override string ProcessDescription(string description)
    {
        return description
            .Replace("[CARD_AMOUNT]", m_CardCount.ToString())
            .Replace("[CARD_TYPE]", m_CardType.ToString());
    }
}
