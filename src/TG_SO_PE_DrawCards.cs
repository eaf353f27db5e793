/*
 * Draws up to m_DrawAmount cards of one type from the draw pile on perk start and on each update.
 * A DOTween sequence picks one card every 0.15 seconds and hands all picks to the player base
 * manager at the end. OnEnd does nothing.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(fileName = "DrawCards", menuName = "Data/Card/PerkData/Effects/DrawCards", order = 1)]
public class TG_SO_PE_DrawCards : TG_SO_PerkEffect
{
    [SerializeField]
    private TG_CardType m_CardType;
    [SerializeField]
    private int m_DrawAmount;

    public override void OnStart(TG_PerkController perkController)
    {
        DrawCardsSequence();
    }

    public override void OnUpdate(TG_PerkController perkController)
    {
        DrawCardsSequence();
    }

    public override void OnEnd(TG_PerkController perkController)
    {
        return;
    }

    private void DrawCardsSequence()
    {
        List<TG_BattleCard> cardsToDraw = new();

        Sequence drawSequence = DOTween.Sequence();

        for (int i = 0; i < m_DrawAmount; i++)
        {
            drawSequence.AppendCallback(() =>
            {
                TG_BattleCard randomCard = TG_BattleCard.GetRandomCard(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DrawPile, m_CardType);
                if (randomCard != null)
                {
                    cardsToDraw.Add(randomCard);
                    // Removing the pick from the draw pile stops later steps of this sequence from
                    // choosing it again.
                    MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DrawPile.Remove(randomCard);
                }
                else
                    Debug.Log("card effect : " + name + " [card's type not found!]");
            });

            drawSequence.AppendInterval(0.15f);
        }

        // This runs after the last interval: with m_DrawAmount 3, picks happen at 0, 0.15 and 0.3
        // seconds and this call at 0.45.
        drawSequence.AppendCallback(() =>
        {
            MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DrawCards(cardsToDraw);
        });

        drawSequence.Play();
    }
}
