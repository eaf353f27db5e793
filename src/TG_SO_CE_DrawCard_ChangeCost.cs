/*
 * Works like the DrawCard effect, taking random cards of one type from the draw pile in timed
 * callbacks and drawing them together. After drawing, it saves a usage-cost modifier on each drawn
 * card. The modifier is either an increase or a multiply by the configured value. It is saved
 * either as an in-hand modifier or as a regular one, depending on the InHandOnly flag.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DrawCard_ChangeCost", menuName = "Data/Card/Effect/DrawCard_ChangeCost", order = 3)]
public class TG_SO_CE_DrawCard_ChangeCost : TG_SO_CardEffect
{
    [SerializeField]
    private TG_CardType m_CardType;

    [SerializeField]
    private int m_DrawAmount;

    [SerializeField]
    private bool m_InHandOnly = false;

    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;

    public override void Activate()
    {
        List<TG_BattleCard> cardsToDraw = new List<TG_BattleCard>();

        Sequence seq = DOTween.Sequence();

        // Each iteration adds a pick callback followed by a 0.15-second pause, so the picks run
        // one after another and each sees the pile as the previous pick left it.
        for (int i = 0; i < m_DrawAmount; i++)
        {
            seq.AppendCallback(() =>
            {
                TG_BattleCard card = TG_BattleCard.GetRandomCard(TG_PlayerBaseManager.Instance.DrawPile, m_CardType);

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

        // Cost modifiers are applied in the same callback, right after DrawCards, so only cards
        // that were actually found are modified. Any calculation type other than the two handled
        // leaves costs unchanged.
        seq.AppendCallback(() =>
        {
            TG_PlayerBaseManager.Instance.DrawCards(cardsToDraw);

            for (int i = 0; i < cardsToDraw.Count; i++)
            {
                switch (m_CalculationType)
                {
                    case TG_StatsModifierCalculationType.INCREASE:
                        {
                            // The InHand_ variants are separate methods on TG_BattleCard from the
                            // plain ones, and the flag picks between them.
                            if (m_InHandOnly == true)
                            {
                                cardsToDraw[i].SaveInHand_IncreaseStatMod(m_Value, TG_StatsType.USAGE_COST);
                            }
                            else
                            {
                                cardsToDraw[i].SaveIncreaseStatMod(m_Value, TG_StatsType.USAGE_COST);
                            }
                        }
                        break;
                    case TG_StatsModifierCalculationType.MULTIPLY:
                        {
                            if (m_InHandOnly == true)
                            {
                                cardsToDraw[i].SaveInHand_MultiplyStatMod(m_Value, TG_StatsType.USAGE_COST);
                            }
                            else
                            {
                                cardsToDraw[i].SaveMultiplyStatMod(m_Value, TG_StatsType.USAGE_COST);
                            }
                        }
                        break;
                }
            }
        });

        seq.Play();
    }

    public override string ProcessDescription(string description)
    {
        // Replaces [DRAW_AMOUNT] and [VALUE] with the raw numbers. A multiply value is not turned
        // into a percentage here, unlike in the squad effect.
        return description.Replace("[DRAW_AMOUNT]", m_DrawAmount.ToString())
            .Replace("[VALUE]", m_Value.ToString());
    }
}
