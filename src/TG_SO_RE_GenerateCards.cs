/*
 * Relic effect that creates new battle cards from a list of card data on start and on each update
 * and passes them to the player base manager's DrawCards from the relic UI's position. OnStart and
 * OnUpdate do the same steps, so each update adds a fresh set of cards; OnEnd does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "GenerateCards", menuName = "Data/Relic/Effect/GenerateCards")]
public class TG_SO_RE_GenerateCards : TG_SO_RelicEffect
{
    [SerializeField]
    private List<TG_SO_CardData> m_CardDataList;
    [SerializeField]
    private TG_SO_DiscardBehavior m_DiscardBehaviorOverride;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;

    public override void OnStart(TG_RelicController relicController)
    {
        List<TG_BattleCard> cards = new();
        for (int i = 0; i < m_CardDataList.Count; i++)
        {
            // Instantiate clones the card data asset, so overriding DiscardBehavior changes only
            // this copy and leaves the shared asset untouched.
            var clonedCardData = Instantiate(m_CardDataList[i]);
            // Unity's object truth test is false for an unassigned or destroyed override, and then
            // the clone keeps its own discard behavior.
            if (m_DiscardBehaviorOverride)
            {
                clonedCardData.DiscardBehavior = m_DiscardBehaviorOverride;
            }
            TG_BattleCard card = new(clonedCardData,m_PlayerGlobalStatsMod);
            cards.Add(card);
        }
        // relicController.RelicUI must be set, since its position is read here.
        MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DrawCards(cards, relicController.RelicUI.transform.position);
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        List<TG_BattleCard> cards = new();
        for (int i = 0; i < m_CardDataList.Count; i++)
        {
            var clonedCardData = Instantiate(m_CardDataList[i]);
            if (m_DiscardBehaviorOverride)
            {
                clonedCardData.DiscardBehavior = m_DiscardBehaviorOverride;
            }
            TG_BattleCard card = new(clonedCardData,m_PlayerGlobalStatsMod);
            cards.Add(card);
        }
        MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DrawCards(cards, relicController.RelicUI.transform.position);
    }

    public override void OnEnd(TG_RelicController relicController)
    {

    }
}
