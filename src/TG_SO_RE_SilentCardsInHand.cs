/*
 * Relic effect asset that silences cards in the hand held by the TG_PlayerBaseManager singleton,
 * either at fixed hand positions or as random picks of one card type. Each silenced card is
 * appended to the relic controller's AffectedCards list. On end, when reset is enabled, that list
 * is walked to lift the silence and then cleared. Start and each update silence again and add more
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "SilentCardsInHand", menuName = "Data/Relic/Effect/SilentCardsInHand")]
public class TG_SO_RE_SilentCardsInHand : TG_SO_RelicEffect
{
    /// <summary>
    /// Hand positions used when random mode is off. The Odin attributes hide or show fields in the
    /// inspector according to m_RandomCards.
    /// </summary>
    [SerializeField, HideIf("m_RandomCards")] private List<int> m_CardIndexList = new List<int>();
    [SerializeField] private bool m_RandomCards = default;
    [SerializeField, ShowIf("m_RandomCards")] private TG_CardType m_CardType = default;
    [SerializeField, ShowIf("m_RandomCards")] private int m_CardCount = default;
    [SerializeField, ShowIf("m_RandomCards")] private bool m_CanSilenceSilencedCards = default;

    public override void OnStart(TG_RelicController relicController)
    {
        SilenceCards(relicController);
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        SilenceCards(relicController);
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            for (int i = 0; i < relicController.AffectedCards.Count; i++)
            {
                if (relicController.AffectedCards[i] != null)
                {
                    relicController.AffectedCards[i].SetCardSilence(false);
                }
            }
            // The list is cleared only with reset enabled; otherwise it keeps every card added so
            // far.
            relicController.AffectedCards.Clear();
        }
    }

    private void SilenceCards(TG_RelicController relicController)
    {
        List<TG_BattleCard> _cardList = MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand;
        if (m_RandomCards)
        {
            List<TG_BattleCard> _filterredCards = TG_BattleCard.GetCardsByType(_cardList, m_CardType);
            if (!m_CanSilenceSilencedCards)
            {
                // Iterates backward so that RemoveAt does not shift cards that have not yet been
                // visited.
                for (int i = _filterredCards.Count - 1; i >= 0; i--)
                {
                    if (_filterredCards[i].IsSilenced)
                    {
                        _filterredCards.RemoveAt(i);
                    }
                }
            }
            // Removing each pick keeps the picks distinct. With m_CardCount 3 and two eligible
            // cards, only two are silenced.
            for (int i = 0; i < m_CardCount; i++)
            {
                if (_filterredCards.Count > 0)
                {
                    int _randomPicker = Random.Range(0, _filterredCards.Count);
                    _filterredCards[_randomPicker].SetCardSilence(true, true, relicController.RelicUI.transform.position);
                    relicController.AffectedCards.Add(_filterredCards[_randomPicker]);
                    _filterredCards.RemoveAt(_randomPicker);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_CardIndexList.Count && _cardList.Count > 0; i++)
            {
                // Out-of-range positions are clamped: index 7 with three cards in hand selects the
                // last card. Two entries can therefore hit the same card and add it twice.
                int _selectedIndex = Mathf.Clamp(m_CardIndexList[i], 0, _cardList.Count - 1);
                TG_BattleCard _card = _cardList[_selectedIndex];
                if (_card != null)
                {
                    _card.SetCardSilence(true, true, relicController.RelicUI.transform.position);
                    relicController.AffectedCards.Add(_card);
                }
            }
        }
    }
}
