/*
 * A card effect that draws a set number of cards of one type from the draw pile using a DOTween
 * sequence. Each pick removes a random matching card from the pile and adds it to a shared list. A
 * final callback hands the whole list to DrawCards. The description replaces its draw-amount
 * placeholder with the configured count.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DrawCard", menuName = "Data/Card/Effect/DrawCard", order = 1)]
public class TG_SO_CE_DrawCard : TG_SO_CardEffect
{
    [SerializeField]
    private TG_CardType m_CardType;

    [SerializeField]
    private int m_DrawAmount;

    protected TG_CardType CardType { get => m_CardType; set => m_CardType = value; }
    protected int DrawAmount { get => m_DrawAmount; set => m_DrawAmount = value; }

    public override void Activate()
    {
        List<TG_BattleCard> cardsToDraw = new List<TG_BattleCard>();

        Sequence seq = DOTween.Sequence();

        // Picks happen inside callbacks, so each one reads the draw pile at playback time, after
        // earlier picks have been removed. With an amount of 3, picks run at 0, 0.15 and 0.30
        // seconds and the final draw runs at 0.45 seconds.
        for (int i = 0; i < DrawAmount; i++)
        {
            seq.AppendCallback(() =>
            {
                TG_BattleCard card = TG_BattleCard.GetRandomCard(TG_PlayerBaseManager.Instance.DrawPile, CardType);

                if (card != null)
                {
                    cardsToDraw.Add(card);

                    TG_PlayerBaseManager.Instance.DrawPile.Remove(card);
                }
                else
                {
                    Debug.Log("card effect : " + name + " [card's type not found!]");
                }
            });

            seq.AppendInterval(0.15f);
        }

        // Appended after every pick, so DrawCards receives only the cards actually found, which
        // may be fewer than DrawAmount.
        seq.AppendCallback(() =>
        {
            TG_PlayerBaseManager.Instance.DrawCards(cardsToDraw);
        });

        seq.Play();
    }

    public override string ProcessDescription(string description)
    {
        // Only the literal [DRAW_AMOUNT] token is replaced.
        return description.Replace("[DRAW_AMOUNT]", DrawAmount.ToString());
    }
}
