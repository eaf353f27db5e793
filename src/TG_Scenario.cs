/*
 * Describes one scenario: its game mode, config ID, localized title and description, per-sector
 * data and a schedule of enemy relics by sector. The getters take 1-based sector-data indices and
 * subtract one before indexing sectorDataList. They resolve boss, elite, end and custom event IDs
 * per sector and build the relic pool up to a sector. Other methods delete, replace, sort and
 * deep-copy its parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public class TG_Scenario 
{
    public string scenario_id = "";
    
    public TG_GameMode gameMode;
    
    public string config_id;
    
    public List<TG_SectorData> sectorDataList = new List<TG_SectorData>();
    
    public List<TG_SectorEnemyRelic> sectorEnemyRelicList = new List<TG_SectorEnemyRelic>();
    
    public TG_TextContent desc = new TG_TextContent();
    
    public TG_TextContent title = new TG_TextContent();

    [Serializable]
    public class TG_CustomScenarioEvent
    {
        /// <summary>
        /// 1-based row of the event; GetCampaignCustomEventFromScenarioDataIndexAndYPos compares
        /// index - 1 with a 0-based yPos.
        /// </summary>
        public int index;
        public int sectorNum;
        public string event_id;
        /// <summary>
        /// An empty list opens the event to every commander; otherwise only the listed commanders
        /// get it.
        /// </summary>
        public List<string> commanderIdList;

        public TG_CustomScenarioEvent(int newIndex, int newSectorNum, string newEvent_id, List<string> newCommander_ids)
        {
            index = newIndex;
            sectorNum = newSectorNum;
            event_id = newEvent_id;
            commanderIdList = newCommander_ids;
        }
    }
    
    public int GetSectorAmount()
    {
        return sectorDataList.Count;
    }

    /// <summary>
    /// sectorNum is 1-based and must be at least 1; values above the sector count give an empty
    /// string. Example: with 3 sectors, 3 reads sectorDataList[2] and 4 returns an empty string.
    /// </summary>
    public string GetCurrentSectorBossID(int sectorNum)
    {
        if (sectorNum > sectorDataList.Count)
        {
            return "";
        }

        return sectorDataList[sectorNum - 1].bossID;
    }

    /// <summary>
    /// Searches the sector data at the 1-based sectorDataIndex for events on row yPos + 1 of sector
    /// sectorNum. It returns the first one that is open to all commanders or lists commanderID,
    /// skipping events kept for other commanders. Returns an empty string when nothing fits.
    /// Example: yPos 2 matches an event with index 3.
    /// </summary>
    public string GetCampaignCustomEventFromScenarioDataIndexAndYPos(int sectorNum, int sectorDataIndex, int yPos, string commanderID)
    {
        foreach (var scenarioEvent in sectorDataList[sectorDataIndex - 1].customEventList.Where(scenarioEvent => scenarioEvent.index - 1 == yPos && scenarioEvent.sectorNum == sectorNum))
        {
            if (scenarioEvent.commanderIdList.Count > 0)
            {
                if (!scenarioEvent.commanderIdList.Contains(commanderID))
                {
                    continue;
                }

                return scenarioEvent.event_id;
            }

            return scenarioEvent.event_id;
        }

        return "";
    }

    /// <summary>
    /// Orders the relic schedule by ascending sectorNum, the order GetEnemyRelicListForSector
    /// relies on; entries with equal sectorNum keep their relative order.
    /// </summary>
    public void SortEnemyRelicData()
    {
        sectorEnemyRelicList = sectorEnemyRelicList.OrderBy(s => s.sectorNum).ToList();
    }

    [Serializable]
    public class TG_EnemyRelicData
    {
        public int amount;
        public string enemyRelicID;

        /// <summary>
        /// Because there is no good way to deep copy a class in this version of Unity,
        /// this function allows us to copy a class without referencing it.
        /// </summary>
        public TG_EnemyRelicData(int newAmount, string newEnemyRelicID)
        {
            amount = newAmount;
            enemyRelicID = newEnemyRelicID;
        }
    }

    [Serializable]
    public class TG_SectorEnemyRelic
    {
        /// <summary>
        /// First sector from which this entry's relics apply; the entry stays in effect until the
        /// next entry's sectorNum.
        /// </summary>
        public int sectorNum;
        
        public List<TG_EnemyRelicData> enemyRelicDataList = new List<TG_EnemyRelicData>();
    }

    /// <summary>
    /// Builds a cumulative relic pool over every sector from the first scheduled one up to
    /// sectorNum. Each sector adds the relics of the entry in effect there, each repeated amount
    /// times. Example: entries at sector 1 {X once} and sector 3 {Y twice} with sectorNum 4 give X,
    /// X, Y, Y, Y, Y. Returns an empty list when there are no entries or sectorNum is below the
    /// first entry.
    /// </summary>
    public List<string> GetEnemyRelicListForSector(int sectorNum)
    {
        var enemyRelicList = new List<string>();

        if (sectorEnemyRelicList.Count > 1)
        {
            for (var a = sectorEnemyRelicList[0].sectorNum; a <= sectorNum; a++)
            {
                for (int b = 0; b < sectorEnemyRelicList.Count - 1; b++)
                {
                    // Sector a belongs to entry b when it is at or past b's start and before b +
                    // 1's start, which only holds for a list in ascending order.
                    if (a >= sectorEnemyRelicList[b].sectorNum && a < sectorEnemyRelicList[b + 1].sectorNum)
                    {
                        foreach (var data in sectorEnemyRelicList[b].enemyRelicDataList)
                        {
                            for (var i = 0; i < data.amount; i++)
                            {
                                enemyRelicList.Add(data.enemyRelicID);
                            }
                        }
                    }
                    else if (a >= sectorEnemyRelicList[b + 1].sectorNum)
                    {
                        continue;
                    }
                }

                // The inner loop never selects the last entry, so sectors at or past its start
                // take its relics here.
                if (a >= sectorEnemyRelicList[sectorEnemyRelicList.Count - 1].sectorNum)
                {
                    foreach (var data in sectorEnemyRelicList[sectorEnemyRelicList.Count - 1].enemyRelicDataList)
                    {
                        for (int i = 0; i < data.amount; i++)
                        {
                            enemyRelicList.Add(data.enemyRelicID);
                        }
                    }
                }
            }
        }
        else if (sectorEnemyRelicList.Count == 1)
        {
            // With a single entry, every sector from its start onward adds the same relics again.
            for (int a = sectorEnemyRelicList[0].sectorNum; a <= sectorNum; a++)
            {
                foreach (var data in sectorEnemyRelicList[0].enemyRelicDataList)
                {
                    for (int i = 0; i < data.amount; i++)
                    {
                        enemyRelicList.Add(data.enemyRelicID);
                    }
                }
            }
        }

        return enemyRelicList;
    }
    
    [Serializable]
    public class TG_SectorData
    {
        /// <summary>
        /// Key that DeleteSectorData and SaveSectorData match on.
        /// </summary>
        public string sectorDataID = "";

        public string bossID = "";

        public List<TG_Biome.Biome> biomeList = new List<TG_Biome.Biome>();

        public List<TG_CustomScenarioEvent> customEventList = new List<TG_CustomScenarioEvent>();
        
        /// <summary>
        /// GetBossEventID picks one of these at random, so the list must not be empty.
        /// </summary>
        public List<string> bossEventIds = new List<string>();
        
        /// <summary>
        /// Used in order, one per elite encounter, with the last ID repeated once the list runs
        /// out.
        /// </summary>
        public List<string> eliteEventIds = new List<string>();
        
        public string sectorEndEventId = "";
    }
    
    public List<TG_Biome.Biome> GetListOfBiomeForSectorData(int sectorDataIndex)
    {
        return sectorDataList[sectorDataIndex - 1].biomeList;
    }
    
    /// <summary>
    /// Returns the elite event for the 0-based currentEliteNum in the 1-based sector data, clamping
    /// to the last ID. Example: with two IDs, elite 0 gives the first and elite 5 the second. The
    /// list needs at least one ID.
    /// </summary>
    public string GetEliteEventID(int currentSectorDataIndex, int currentEliteNum)
    {
        int listAmount = sectorDataList[currentSectorDataIndex - 1].eliteEventIds.Count;

        if (currentEliteNum < listAmount)
        {
            return sectorDataList[currentSectorDataIndex - 1].eliteEventIds[currentEliteNum];
        }

        return sectorDataList[currentSectorDataIndex - 1].eliteEventIds[listAmount - 1];
    }
    
    public string GetBossEventID(int currentSectorDataIndex)
    {
        // With int arguments, Random.Range excludes the upper bound, so this picks a valid index
        // with equal odds.
        int listAmount = Random.Range(0, sectorDataList[currentSectorDataIndex - 1].bossEventIds.Count);

        return sectorDataList[currentSectorDataIndex - 1].bossEventIds[listAmount];
    }
    
    public string GetSectorEndEventID(int currentSectorDataIndex)
    {
        return sectorDataList[currentSectorDataIndex - 1].sectorEndEventId;
    }

    /// <summary>
    /// Scans from the end and stops after one removal, so only the last sector data with the ID is
    /// removed.
    /// </summary>
    public void DeleteSectorData(string sectorDataID)
    {
        for (var i = sectorDataList.Count - 1; i >= 0; i--)
        {
            if (sectorDataList[i].sectorDataID == sectorDataID)
            {
                sectorDataList.RemoveAt(i);
                return;
            }
        }
    }
    
    /// <summary>
    /// Replaces the first sector data whose ID equals the old one's; nothing changes when none
    /// matches.
    /// </summary>
    public void SaveSectorData(TG_SectorData oldSectorData, TG_SectorData newSectorData)
    {
        for (var i = 0 ; i < sectorDataList.Count; i++)
        {
            if (sectorDataList[i].sectorDataID == oldSectorData.sectorDataID)
            {
                sectorDataList[i] = newSectorData;
                return;
            }
        }
    }

    /// <summary>
    /// Copy Scenario to itself
    /// </summary>
    public void CopyScenario(TG_Scenario targetScenario)
    {
        // Copies field by field into this scenario; scenario_id is not copied, so this scenario
        // keeps its own ID. Title and description go through AddContentBulk plus their translation
        // keys.
        gameMode = targetScenario.gameMode;
        config_id = targetScenario.config_id;
        title.AddContentBulk(targetScenario.title.m_ContentTextList);
        title.m_TranslationKey = targetScenario.title.m_TranslationKey;
        
        desc.AddContentBulk(targetScenario.desc.m_ContentTextList);
        desc.m_TranslationKey = targetScenario.desc.m_TranslationKey;
        
        // New lists and new sector and event objects are built, so later edits to this scenario do
        // not reach targetScenario through shared references.
        sectorDataList = new List<TG_SectorData>();
        
        for (int i = 0; i < targetScenario.sectorDataList.Count; i++)
        {
            var oldSectorData = targetScenario.sectorDataList[i];

            var newSectorData = new TG_SectorData();

            newSectorData.sectorDataID = oldSectorData.sectorDataID;

            newSectorData.bossID = oldSectorData.bossID;

            newSectorData.biomeList = new List<TG_Biome.Biome>(oldSectorData.biomeList);

            newSectorData.bossEventIds = new List<string>(oldSectorData.bossEventIds);

            newSectorData.eliteEventIds = new List<string>(oldSectorData.eliteEventIds);
            
            newSectorData.sectorEndEventId = oldSectorData.sectorEndEventId;
            
            var newCustomEventList = new List<TG_CustomScenarioEvent>();

            for (var a = 0; a < oldSectorData.customEventList.Count; a++)
            {
                // The commander list is copied too, since the event constructor keeps whatever
                // list it is given.
                var commanderList =
                    new List<string>(oldSectorData.customEventList[a].commanderIdList);

                var newScenarioEvent = new TG_CustomScenarioEvent(oldSectorData.customEventList[a].index,
                    oldSectorData.customEventList[a].sectorNum, 
                    oldSectorData.customEventList[a].event_id,
                    commanderList);
                
                newCustomEventList.Add(newScenarioEvent);
            }

            newSectorData.customEventList = newCustomEventList;
            
            sectorDataList.Add(newSectorData);
        }

        // The relic schedule gets the same copy with new objects, entry by entry.
        sectorEnemyRelicList = new List<TG_SectorEnemyRelic>();

        for (int i = 0; i < targetScenario.sectorEnemyRelicList.Count; i++)
        {
            var newSectorEnemyRelic = new TG_SectorEnemyRelic();
            
            newSectorEnemyRelic.sectorNum = targetScenario.sectorEnemyRelicList[i].sectorNum;

            var newEnemyRelicList = new List<TG_EnemyRelicData>();

            for (int j = 0; j < targetScenario.sectorEnemyRelicList[i].enemyRelicDataList.Count; j++)
            {
                var newEnemyRelicData = new TG_EnemyRelicData(targetScenario.sectorEnemyRelicList[i].enemyRelicDataList[j].amount, 
                    targetScenario.sectorEnemyRelicList[i].enemyRelicDataList[j].enemyRelicID);
                
                newEnemyRelicList.Add(newEnemyRelicData);
            }

            newSectorEnemyRelic.enemyRelicDataList = newEnemyRelicList;
            
            sectorEnemyRelicList.Add(newSectorEnemyRelic);
        }
    }
}
