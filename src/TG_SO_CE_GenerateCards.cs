/*
 * A card effect that creates new battle cards from a list of card data assets and draws them from
 * the centre of the screen. It can override each new card's discard behavior and builds each card
 * with the player's global stats modifier. The description lists the generated card names.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GenerateCards", menuName = "Data/Card/Effect/GenerateCards", order = 1)]
public class TG_SO_CE_GenerateCards : TG_SO_CardEffect
{
    [SerializeField]
    private List<TG_SO_CardData> m_CardDataList;

    [SerializeField]
    private TG_SO_DiscardBehavior m_DiscardBaheaviorOverride;

    [SerializeField]
    private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;

    public override void Activate()
    {
        List<TG_BattleCard> cards = new List<TG_BattleCard>();

        for (int i = 0; i < m_CardDataList.Count; i++)
        {
            // Instantiate clones the card data asset, so the discard override below changes only
            // the runtime copy and not the shared asset.
            TG_SO_CardData cardData = Instantiate(m_CardDataList[i]);

            // Unity's object-to-bool conversion is false when the field is unassigned, so the
            // card's own discard behavior is kept in that case.
            if (m_DiscardBaheaviorOverride)
            {
                cardData.DiscardBehavior = m_DiscardBaheaviorOverride;
            }

            TG_BattleCard battleCard = new TG_BattleCard(cardData, m_PlayerGlobalStatsMod);

            cards.Add(battleCard);
        }

        // This is the centre of the screen in pixel coordinates, used as the starting point for
        // the generated cards.
        Vector3 position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        TG_PlayerBaseManager.Instance.DrawCards(cards, position);
    }

    public override string ProcessDescription(string description)
    {
        string processString = description;

        string cardsString = "";

        // Joins the names with ", " and adds no separator after the last one. For example, three
        // cards give "A, B, C", and an empty list gives an empty string.
        for(int i = 0; i < m_CardDataList.Count; i++)
        {
            cardsString += m_CardDataList[i].CardName;

            if(i < m_CardDataList.Count - 1)
            {
                cardsString += ", ";
            }
        }

        processString = processString.Replace("[CARDS]", cardsString);
        return processString;
    }

    public List<TG_SO_CardData> GetCardDataList()
    {
        return m_CardDataList;
    }
}
