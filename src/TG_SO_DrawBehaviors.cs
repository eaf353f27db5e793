/*
 * Provides two draw strategies. DrawAfterPlay draws at most one card from the draw pile while the
 * hand is below its limit. NoAutoDraw draws nothing and only calls AdjustLayoutGroup(true) on the
 * card area UI.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DrawAfterPlay", menuName = "Data/Commander/Draw/DrawAfterPlay")]
public class TG_SO_DB_DrawAfterPlay : TG_SO_DrawBehavior {
    [SerializeField]
    private TG_SO_BattleSceneDebugger m_BattleSceneDebuger;
    [SerializeField]
    private TG_SO_Persistents m_Persistents;
    public override void DrawCard(TG_PlayerBaseManager manager) {
        // When its debug-mode flag is set, the debugger asset's hand size overrides the one from
        // the persistents asset.
        int cardHandSize = m_BattleSceneDebuger.m_CardHandSizeDebugMode ? m_BattleSceneDebuger.m_CardHandSize : m_Persistents.GetCardHandSize();
        if(manager.GetInHandCardsCount() < cardHandSize) {
            List<TG_BattleCard> cardToDrawList = new List<TG_BattleCard>();
            // An empty draw pile yields null, and DrawCards then receives an empty list.
            TG_BattleCard topCard = manager.GetTopCardFromDrawPile(); 
            if(topCard != null)
                cardToDrawList.Add(topCard);
            manager.DrawCards(cardToDrawList);
        }
    }
}


[CreateAssetMenu(fileName = "NoAutoDraw", menuName = "Data/Commander/Draw/NoAutoDraw")]
public class TG_SO_DB_NoAutoDraw : TG_SO_DrawBehavior {
    public override void DrawCard(TG_PlayerBaseManager manager) {
        manager.CardAreaUI.AdjustLayoutGroup(true);
    }
}
