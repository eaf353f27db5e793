/*
 * Relic effect that draws cards of one type from the draw pile on start and on each update, using
 * a DOTween sequence to space the picks out. Each step picks a random matching card, removes it
 * from the draw pile and adds it to a shared list; after all steps the list goes to the player
 * base manager's DrawCards in one call.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DrawCards", menuName = "Data/Relic/Effect/DrawCards")]
public class TG_SO_RE_DrawCards : TG_SO_RelicEffect
{
    [SerializeField]
    private TG_CardType m_CardType;
    [SerializeField]
    private int m_DrawAmount;

    public override void OnStart(TG_RelicController relicController)
    {
        DrawCardsSequence();
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        DrawCardsSequence();
    }

    public override void OnEnd(TG_RelicController relicController)
    {

    }

    private void DrawCardsSequence()
    {
        List<TG_BattleCard> cardsToDraw = new();
        Sequence sequence = DOTween.Sequence();

        // With an amount of 3, picks run at 0, 0.15 and 0.3 seconds and the draw happens at 0.45
        // seconds after Play.
        for (int i = 0; i < m_DrawAmount; i++)
        {
            sequence.AppendCallback(() =>
            {
                // The pick runs when the sequence reaches it, so the pile at that moment counts;
                // removing the card keeps it from being picked again, and a miss only logs and
                // leaves the list shorter.
                TG_BattleCard card = TG_BattleCard.GetRandomCard(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DrawPile, m_CardType);
                if (card != null)
                {
                    cardsToDraw.Add(card);
                    MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DrawPile.Remove(card);
                }
                else
                {
                    Debug.Log("card effect : " + name + " [card's type not found!]");
                }
            });
            sequence.AppendInterval(0.15f);
        }

        sequence.AppendCallback(() =>
        {
            MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DrawCards(cardsToDraw);
        });

        sequence.Play();
    }
}
