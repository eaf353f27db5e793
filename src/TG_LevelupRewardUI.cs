/*
 * Lists what a commander unlocks each time the animated level display goes up: the decks, relics
 * and draftable cards for the new level. Each one is shown in a reward row taken from an object
 * pool. Rows are pre-pooled in Awake, and Init must receive the commander data and the animated
 * level source before any level-up fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class TG_LevelupRewardUI : MonoBehaviour
{
    private TG_SO_CommanderData m_CommanderData;
    private TG_CommanderLevelUpAnimated m_CommanderLevelUpAnimated;

    TG_ObjectPooler m_RewardContentPooler = new TG_ObjectPooler();
    [SerializeField] GameObject m_RewardContentPrefab;
    [SerializeField] Transform m_RewardContentHolder;

    private void Awake()
    {
        // Pre-creates three reward rows under the holder.
        m_RewardContentPooler.PoolObject(m_RewardContentPrefab, m_RewardContentHolder, 3);
    }

    public void Init(TG_SO_CommanderData commanderData, TG_CommanderLevelUpAnimated commanderLevelUpAnimated)
    {
        m_CommanderData = commanderData;
        m_CommanderLevelUpAnimated = commanderLevelUpAnimated;

        m_CommanderLevelUpAnimated.OnLevelChanged += CommanderLevelUpAnimated_OnLevelChanged;
    }

    private void OnDisable()
    {
        m_CommanderLevelUpAnimated.OnLevelChanged -= CommanderLevelUpAnimated_OnLevelChanged;
    }

    private void CommanderLevelUpAnimated_OnLevelChanged(object sender, EventArgs e)
    {
        // Reads the displayed level, which has just been incremented, so rewards appear as the
        // animation reaches each level.
        int _levelNumber = m_CommanderLevelUpAnimated.GetLevel();
        List<TG_SO_CommanderData.CommanderDeck> _decksAtLevel = m_CommanderData.GetCommanderDecksAtLevel(_levelNumber);
        List<TG_SO_CommanderData.CommanderRelic> _relicsAtLevel = m_CommanderData.GetCommanderRelicsAtLevel(_levelNumber);
        List<TG_SO_CommanderData.CommanderUnlockableDraft> _unlockableDraftsAtLevel = m_CommanderData.GetCommanderUnlockablesDraftAtLevel(_levelNumber);

        //Show Deck UI
        for (int i = 0; i < _decksAtLevel.Count; i++)
        {
            // The row is activated by its Show method, not here.
            GameObject _rewardUIGO = m_RewardContentPooler.GetPooledObject();
            TG_RewardContentUI _rewardContentUI = _rewardUIGO.GetComponent<TG_RewardContentUI>();
            _rewardContentUI.ShowDeckReward(_decksAtLevel[i]);
        }

        //Show Relic UI
        for (int i = 0; i < _relicsAtLevel.Count; i++)
        {
            GameObject _rewardUIGO = m_RewardContentPooler.GetPooledObject();
            TG_RewardContentUI _rewardContentUI = _rewardUIGO.GetComponent<TG_RewardContentUI>();
            _rewardContentUI.ShowRelicReward(_relicsAtLevel[i]);
        }

        //Show Unlockable UI
        for (int i = 0; i < _unlockableDraftsAtLevel.Count; i++)
        {
            GameObject _rewardUIGO = m_RewardContentPooler.GetPooledObject();
            TG_RewardContentUI _rewardContentUI = _rewardUIGO.GetComponent<TG_RewardContentUI>();
            // Each draftable reward asks the manager singleton for a free model viewer and passes
            // it on to the card buttons.
            _rewardContentUI.ShowUnlockableDraftReward(_unlockableDraftsAtLevel[i], MyTools_GenericSingleton<TG_UnitModelViewerManager>.Instance.GetFreeModelViewer());
        }
    }
}
