/*
 * A card effect that draws up to a set number of random SQUAD cards from the draw pile and, half a
 * second later, saves a stat modifier on each drawn card. The stat, the calculation type and the
 * value come from the inspector. Unlike the other draw effects, the cards are picked right away
 * when Activate runs, not inside sequence callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[CreateAssetMenu(fileName = "DrawSquad_ModifyStats", menuName = "Data/Card/Effect/DrawSquad_ModifyStats", order = 2)]
public class TG_SO_CE_DrawSquad_ModifyStats : TG_SO_CardEffect
{
    [SerializeField]
    private int m_DrawAmount;

    [SerializeField]
    private TG_StatsType m_StatsType;

    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;

    public override void Activate()
    {
        List<TG_BattleCard> cardsToDraw = new List<TG_BattleCard>();

        Sequence seq = DOTween.Sequence();

        // Picks come from a copy, so the real DrawPile is not changed here. Removing each pick
        // from the copy stops the same card from being picked twice.
        List<TG_BattleCard> remainingPile = new List<TG_BattleCard>(TG_PlayerBaseManager.Instance.DrawPile);

        // A null pick is skipped, so cardsToDraw can end up shorter than the draw amount. For
        // example, an amount of 3 with 2 squad cards in the pile yields 2 cards.
        for (int i = 0; i < m_DrawAmount; i++)
        {
            TG_BattleCard card = TG_BattleCard.GetRandomCard(remainingPile, TG_CardType.SQUAD);
            
            if(card != null)
            {
                cardsToDraw.Add(card);
                remainingPile.Remove(card);
            }
        }

        seq.AppendCallback(() =>
        {
            TG_PlayerBaseManager.Instance.DrawCards(cardsToDraw);
        });

        // The 0.5-second gap puts the stat changes after the draw call in the sequence.
        seq.AppendInterval(0.5f);

        seq.AppendCallback(() =>
        {
            for (int i = 0; i < cardsToDraw.Count; i++)
            {
                TG_BattleCard card = cardsToDraw[i];

                // Only non-null cards are added to cardsToDraw, so this null branch cannot be
                // reached with the list built above.
                if (card != null)
                {
                    if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                    {
                        card.SaveSquadIncreaseStatMod(m_Value, m_StatsType);
                    }
                    else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                    {
                        card.SaveSquadMultiplyStatMod(m_Value, m_StatsType);
                    }
                }
                else
                {
                    Debug.Log("card effect : " + name + " [card's type not found!]");
                }
            }
        });

        seq.Play();
    }

    public override string ProcessDescription(string description)
    {
        string returnString = description.Replace("[DRAW_AMOUNT]", m_DrawAmount.ToString());

        float value = m_Value;

        // A multiply value is shown as a percentage. For example, 0.25 becomes "25", while an
        // INCREASE value is shown as stored.
        if(m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            value = value * 100f;
        }

        return returnString.Replace("[VALUE]", value.ToString());
    }
}
