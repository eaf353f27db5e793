/*
 * A card effect that, when activated, takes every card of the configured type from the player's
 * hand and passes them all to the player base manager in one DiscardCards call.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DiscardAllCards", menuName = "Data/Card/Effect/DiscardAllCards", order = 1)]
public class TG_SO_CE_DiscardAllCards : TG_SO_CardEffect
{
    [SerializeField]
    private TG_CardType m_CardType;

    public override void Activate()
    {
        List<TG_BattleCard> handList = TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, m_CardType);
        TG_PlayerBaseManager.Instance.DiscardCards(handList, true);
    }
}
