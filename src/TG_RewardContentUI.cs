/*
 * Fills a single reward row in one of two styles. Decks and relics get an icon with a localized
 * message. Draftable unlocks hide the icon and show the reward's level-one cards as inventory
 * buttons. Each Show method writes the text, switches between the icon holder and the card holder,
 * and activates the row. Card buttons come from a pool manager keyed by prefab, with one button of
 * each card type pooled in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class TG_RewardContentUI : MonoBehaviour
{
    [Header("Icons")]
    [SerializeField] Sprite m_DeckRewardIcon;
    [SerializeField] Sprite m_RelicRewardIcon;

    [Header("UI Components")]
    [SerializeField] GameObject m_IconHolder;
    [SerializeField] Image m_IconImage;
    [SerializeField] Text m_RewardText;

    [SerializeField] Transform m_CardsHolder;

    TG_ObjectPoolerManager m_CardPoolerManager = new TG_ObjectPoolerManager();
    [SerializeField] private GameObject m_SquadCardPrefab;
    [SerializeField] private GameObject m_SpellCardPrefab;
    [SerializeField] private GameObject m_UtilityCardPrefab;

    private void Awake()
    {
        // One button of each card type is pre-created under the cards holder; later requests look
        // them up by the same prefab.
        m_CardPoolerManager.PoolObject(m_SquadCardPrefab, m_CardsHolder, 1);
        m_CardPoolerManager.PoolObject(m_SpellCardPrefab, m_CardsHolder, 1);
        m_CardPoolerManager.PoolObject(m_UtilityCardPrefab, m_CardsHolder, 1);
    }

    public void ShowDeckReward(TG_SO_CommanderData.CommanderDeck reward)
    {
        m_IconImage.sprite = m_DeckRewardIcon;

        string _deckRewardString = TG_Localizer.GetTranslation("UI/unlockNewDeck");
        string _deckNameString = TG_Localizer.GetTranslation("Commander Info/" + reward.deck.deckLocID);
        // The localized message carries a [DECKNAME] placeholder, which is replaced by the deck's
        // name translated from the "Commander Info/" table.
        _deckRewardString = _deckRewardString.Replace("[DECKNAME]", _deckNameString);

        m_RewardText.text = _deckRewardString;

        // Cards are hidden so that only the icon and text show in this style.
        m_CardsHolder.gameObject.SetActive(false);
        m_IconHolder.SetActive(true);
        gameObject.SetActive(true);
    }

    public void ShowRelicReward(TG_SO_CommanderData.CommanderRelic reward)
    {
        m_IconImage.sprite = m_RelicRewardIcon;

        string _relicRewardString = TG_Localizer.GetTranslation("UI/unlockNewRelic");
        // Same placeholder pattern as decks, with [RELICNAME] replaced by the relic's localized
        // name.
        _relicRewardString = _relicRewardString.Replace("[RELICNAME]", TG_Localizer.GetRelicName(reward.relicData.RelicID));

        m_RewardText.text = _relicRewardString;

        m_CardsHolder.gameObject.SetActive(false);
        m_IconHolder.SetActive(true);
        gameObject.SetActive(true);
    }

    public void ShowUnlockableDraftReward(TG_SO_CommanderData.CommanderUnlockableDraft reward, TG_UnitModelViewer unitModelViewer)
    {
        // This message has no placeholder; the card buttons below show what was unlocked.
        string _draftableRewardString = TG_Localizer.GetTranslation("UI/unlockNewDraftableCard");
        m_RewardText.text = _draftableRewardString;


        // Only the level-one versions of the reward's cards are shown.
        List<TG_SO_CardData> _levelOneCards = TG_SO_CardData.GetCardsByLevel(reward.cardDataList, 1);
        for (int i = 0; i < _levelOneCards.Count; i++)
        {
            TG_SO_CardData _card = _levelOneCards[i];

            // Exact type match: a subclass of these data types matches no branch and gets no
            // button.
            if (_card.GetType() == typeof(TG_SO_SquadData))
            {
                GameObject _cardGO = m_CardPoolerManager.GetPooledObject(m_SquadCardPrefab);
                _cardGO.SetActive(true);

                TG_SquadInventoryButton _squadInventoryButton = _cardGO.GetComponent<TG_SquadInventoryButton>();
                // UpdateButtonWithAssignedData follows Init so the button draws the card it was
                // just given.
                _squadInventoryButton.Init((TG_SO_SquadData)_card, null, unitModelViewer, true);
                _squadInventoryButton.UpdateButtonWithAssignedData();
            }

            else if (_card.GetType() == typeof(TG_SO_SpellData))
            {
                GameObject _cardGO = m_CardPoolerManager.GetPooledObject(m_SpellCardPrefab);
                _cardGO.SetActive(true);

                TG_SpellInventoryButton _spellInventoryButton = _cardGO.GetComponent<TG_SpellInventoryButton>();
                _spellInventoryButton.Init((TG_SO_SpellData)_card, null);
                _spellInventoryButton.UpdateButtonWithAssignedData();
            }

            else if (_card.GetType() == typeof(TG_SO_UtilityCardData))
            {
                GameObject _cardGO = m_CardPoolerManager.GetPooledObject(m_UtilityCardPrefab);
                _cardGO.SetActive(true);

                TG_UtilityInventoryButton _utilityInventoryButton = _cardGO.GetComponent<TG_UtilityInventoryButton>();
                _utilityInventoryButton.Init((TG_SO_UtilityCardData)_card, null);
                _utilityInventoryButton.UpdateButtonWithAssignedData();
            }
        }

        // The card holder is enabled and the icon hidden before the row itself is activated last.
        m_CardsHolder.gameObject.SetActive(true);

        //Icon
        m_IconHolder.SetActive(false);

        gameObject.SetActive(true);
    }
}
