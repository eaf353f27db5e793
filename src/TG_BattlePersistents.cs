/*
 * Holds the state carried between battles: the last result, the enemy army and spawn pattern, the
 * player's deck, the objectives, the current map, a tutorial flag and the IDs of cards destroyed
 * in battle. Reset clears it for a new run. RemoveDestroyedCardsFromSaveData applies the destroyed
 * IDs to the save data and then empties the list, so a second call discards nothing more.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TG_BattlePersistents
{
    public enum BattleResult
    {
        NONE,
        WIN,
        LOSE
    }

    public BattleResult lastBattleResult;
    public bool haveDoneBattle = false;

    public TG_SO_EnemyArmyData enemyArmyData;
    public TG_SO_EnemySpawnPattern enemySpawnPattern;

    /// <summary>
    /// Serialized by Unity so the destroyed IDs survive with the rest of this object, while code
    /// reaches them through the property.
    /// </summary>
    [SerializeField]
    private List<string> m_DestroyedCardList;
    public List<string> DestroyedCardList
    {
        get
        {
            return m_DestroyedCardList;
        }
        set
        {
            m_DestroyedCardList = value;
        }
    }

    public List<TG_SO_CardData> playerDeckList;
    public List<TG_SO_BattleObjective> battleObjectives;

    public TG_SO_MapData currentMapData;

    //for tutorial
    public bool m_ShowTutorialInBattle;

    public void Reset()
    {
        lastBattleResult = BattleResult.NONE;
        haveDoneBattle = false;

        if (enemyArmyData != null)
        {
            enemyArmyData = null;
        }
        if (enemySpawnPattern != null)
        {
            enemySpawnPattern = null;
        }

        // The deck list is emptied in place instead of nulled, so anything holding the same list
        // instance also sees it empty.
        if (playerDeckList != null)
        {
            playerDeckList.Clear();
        }

        if (battleObjectives != null)
        {
            battleObjectives = null;
        }

        currentMapData = null;

        // Unlike the fields above, this list is not null-checked, so Reset expects it to exist
        // already.
        DestroyedCardList.Clear();

        m_ShowTutorialInBattle = false;
    }

    public void RemoveDestroyedCardsFromSaveData()
    {
        if (DestroyedCardList.Count == 0) return;

        foreach(string cardID in DestroyedCardList)
        {
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.DiscardCardByID(cardID);
        }

        // Clearing after the loop means each stored ID is discarded from the save data once per
        // battle.
        DestroyedCardList.Clear();
    }
}
