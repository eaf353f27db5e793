/*
 * Holds the saved state of one map node: its type, grid column and row, position jitter, links to
 * following nodes, the chosen event passage and, for shops, the stocked inventory. Each node
 * carries its own list of random seeds. The battle, random-event, shop-passage and shop-inventory
 * generators save Unity's global random state, reseed it from the node's current seed, make their
 * picks and then restore it. The same node with the same seed and the same candidate list
 * therefore yields the same result, and the rest of the game's random sequence is left as it was.
 * Seeds must be assigned before any seeded Generate call.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_NodeData
{
    public enum NODETYPE
    {
        SHOP,
        REST,
        EVENT,
        BATTLE,
        ELITE,
        BOSS,
    }

    /// <summary>
    /// Index into randomSeeds, changed only by MoveSeed and wrapping to 0. It is private without
    /// SerializeField, so Unity's serializer does not store it and a reloaded node reads from seed
    /// 0 again.
    /// </summary>
    private int currentSeedIndex;

    [SerializeField] private TG_NodeShopData m_NodeShopData;

    [SerializeField] private NODETYPE m_NodeType;
    [SerializeField] private int m_NodeXIndex;
    [SerializeField] private int m_NodeYIndex;
    [SerializeField] private float m_NodeXOffset;
    [SerializeField] private float m_NodeYOffset;

    /// <summary>
    /// Holds the column (x) and row (y) grid indices of each following node, not world positions;
    /// GenerateNodesFromSaveData reads each entry as nodeArray[y][x].
    /// </summary>
    [SerializeField] private List<Vector2> m_NextNodesIndex;

    // Random seed
    public List<int> randomSeeds;
    /// <summary>
    /// The index is currentSeedIndex plus indexOffset, and an index past the end falls back to 0
    /// instead of wrapping by modulo: with 10 seeds, current 8 and indexOffset 3, index 11 becomes
    /// 0, not 1. seedOffset is added to the seed value, not to the index. randomSeeds must be set
    /// and non-empty, and the sum of indices must not be negative.
    /// </summary>
    public int ReturnRandomSeed(int indexOffset = 0, int seedOffset = 0)
    {
        int randomIndex = currentSeedIndex + indexOffset;
        if (randomIndex >= randomSeeds.Count)
        {
            randomIndex = 0;
        }

        return randomSeeds[randomIndex] + seedOffset;
    }
    /// <summary>
    /// Steps cyclically, so after the last of 10 seeds the next ReturnRandomSeed call reads seed 0.
    /// </summary>
    public void MoveSeed()
    {
        currentSeedIndex++;
        if (currentSeedIndex>= randomSeeds.Count)
        {
            currentSeedIndex = 0;
        }
    }

    // Assign seed
    public void AssignRandomSeed(List<int> randomSeeds)
    {
        this.randomSeeds = randomSeeds;
    }

    // Node Event
    [SerializeField] private string m_NodeEventPassageName = "";

    #region Getter and Setter
    public NODETYPE NodeType { get => m_NodeType; set => m_NodeType = value; }
    public int NodeXIndex { get => m_NodeXIndex; set => m_NodeXIndex = value; }
    public int NodeYIndex { get => m_NodeYIndex; set => m_NodeYIndex = value; }
    public float NodeXOffset { get => m_NodeXOffset; set => m_NodeXOffset = value; }
    public float NodeYOffset { get => m_NodeYOffset; set => m_NodeYOffset = value; }
    public List<Vector2> NextNodes { get => m_NextNodesIndex; set => m_NextNodesIndex = value; }
    public TG_NodeShopData NodeShopData { get => m_NodeShopData; set => m_NodeShopData = value; }
    public string NodeEventPassageName { get => m_NodeEventPassageName; set => m_NodeEventPassageName = value; }
    #endregion


    /// <summary>
    /// Creates 10 seeds from 0 to 9999, since integer Random.Range excludes its upper bound. These
    /// draws use the global random state, so each node's seeds depend on where that sequence stands
    /// when this runs.
    /// </summary>
    public void GenerateRandomSeeds()
    {
        int seedAmount = 10;
        List<int> seeds = new List<int>();

        for (int q = 0; q < seedAmount; q++)
        {
            int randomValue = Random.Range(0, 10000);
            seeds.Add(randomValue);
        }
        AssignRandomSeed(seeds);
    }

    public void GenerateBattleData(TG_Biome.Biome biome, List<string> seenEvents = null)
    {
        // The state is saved before seeding so that the pick below leaves later random results
        // elsewhere unchanged.
        var state = Random.state;
        Random.InitState(ReturnRandomSeed());

        // Works on a copy so that removing seen events leaves the database's list untouched.
        List<string> eventPassageIDs = new List<string>(MyTools_GenericSingleton<TG_WorldMap>.Instance.eventDatabase.GetBattleEventPassagesIDForBiome(biome));

        if(seenEvents != null)
        {
            for(int i = eventPassageIDs.Count-1; i >= 0; i--)
            {
                if (seenEvents.Contains(eventPassageIDs[i]))
                {
                    eventPassageIDs.RemoveAt(i);
                }
            }
        }

        // If every battle passage for the biome has been seen, this falls back to the full list
        // and allows a repeat. The biome must have at least one battle passage, because indexing
        // an empty list throws.
        if(eventPassageIDs.Count == 0)
        {
            Debug.Log("Out of random events, pick random for failsafe");
            eventPassageIDs = MyTools_GenericSingleton<TG_WorldMap>.Instance.eventDatabase.GetBattleEventPassagesIDForBiome(biome);
        }

        int randomIndex = Random.Range(0, eventPassageIDs.Count);
        NodeEventPassageName = eventPassageIDs[randomIndex];

        Random.state = state;
    }

    public void GenerateEliteData()
    {
        // No seeding here. The elite passage is looked up from the current sector index and the
        // number of elite events met in this sector, so it follows game progress and not the
        // node's seed.
        TG_Scenario scenarioData = MyTools_GenericSingleton<TG_WorldMap>.Instance.scenarioDataContainer.scenarioData;
        int sectorDataIndex = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.CurrentSectorDataIndex;
        int eliteCounter = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.EliteEventEncounteredThisSector;
        NodeEventPassageName = scenarioData.GetEliteEventID(sectorDataIndex, eliteCounter);
    }

    public void GenerateBossData()
    {
        // The global state is restored before the lookup, and the boss passage depends only on the
        // current sector index.
        var state = Random.state;
        Random.InitState(ReturnRandomSeed());

        TG_Scenario scenarioData = MyTools_GenericSingleton<TG_WorldMap>.Instance.scenarioDataContainer.scenarioData;
        int sectorDataIndex = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.CurrentSectorDataIndex;
        Random.state = state;

        NodeEventPassageName = scenarioData.GetBossEventID(sectorDataIndex);
    } 

    public void GenerateEventData(TG_Biome.Biome biome, string eventID = "", List<string> seenEvents = null)
    {
        // A non-empty eventID forces that passage and draws no random value. The empty default
        // makes a seeded pick from the biome's random-event passages and skips seen ones, as
        // GenerateBattleData does.
        if (eventID == "")
        {
            var state = Random.state;
            Random.InitState(ReturnRandomSeed());
            List<string> eventPassageIDs = new List<string>(MyTools_GenericSingleton<TG_WorldMap>.Instance.eventDatabase.GetRandomEventPassagesIDForBiome(biome));

            if (seenEvents != null)
            {
                for (int i = eventPassageIDs.Count - 1; i >= 0; i--)
                {
                    if (seenEvents.Contains(eventPassageIDs[i]))
                    {
                        eventPassageIDs.RemoveAt(i);
                    }
                }
            }

            if (eventPassageIDs.Count == 0)
            {
                Debug.Log("Out of random events, pick random for failsafe");
                eventPassageIDs = new List<string>(MyTools_GenericSingleton<TG_WorldMap>.Instance.eventDatabase.GetRandomEventPassagesIDForBiome(biome));
            }

            int randomIndex = Random.Range(0, eventPassageIDs.Count);
            NodeEventPassageName = eventPassageIDs[randomIndex];
            Random.state = state;
        }
        else
        {
            NodeEventPassageName = eventID;
        }
    }

    public void GenerateShopData(TG_Biome.Biome biome)
    {
        var state = Random.state;
        Random.InitState(ReturnRandomSeed());
        List<string> eventPassageIDs = new List<string>(MyTools_GenericSingleton<TG_WorldMap>.Instance.eventDatabase.GetShopEventPassagesIDForBiome(biome));
        int randomIndex = Random.Range(0, eventPassageIDs.Count);
        NodeEventPassageName = eventPassageIDs[randomIndex];
        Random.state = state;
    }

    public void GenerateShopInventory(int upgradedChance)
    {
        // The amount and pool calls below all run, in a fixed order, under this one seeded state:
        // squad, spell, utility, then relics.
        var state = Random.state;
        Random.InitState(ReturnRandomSeed());

        // A fresh shop object replaces any earlier one, so its purchase lists and flags start
        // empty again.
        m_NodeShopData = new TG_NodeShopData();

        List<TG_SO_CardData> remainingDeckPickableCardData = new List<TG_SO_CardData>();

        int squadInventoryAmount = (int)MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.SHOP_SQUAD_INVENTORY_AMOUNT.GetRoundedRandomValue();

        var tempInventory = MyTools_GenericSingleton<TG_WorldMap>.Instance.squadDatabase.GetRandomCardDataListFromShopPool(0, squadInventoryAmount, upgradedChance);
        remainingDeckPickableCardData.AddRange(tempInventory);

        int spellInventoryAmount = (int)MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.SHOP_SPELL_INVENTORY_AMOUNT.GetRoundedRandomValue();
        tempInventory = MyTools_GenericSingleton<TG_WorldMap>.Instance.spellDatabase.GetRandomCardDataListFromShopPool(0, spellInventoryAmount, upgradedChance);
        remainingDeckPickableCardData.AddRange(tempInventory);


        int utilityInventoryAmount = (int)MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.SHOP_UTILITY_INVENTORY_AMOUNT.GetRoundedRandomValue();
        tempInventory = MyTools_GenericSingleton<TG_WorldMap>.Instance.utilityDatabase.GetRandomCardDataListFromShopPool(0, utilityInventoryAmount, upgradedChance);
        remainingDeckPickableCardData.AddRange(tempInventory);

        // Squad, spell and utility cards go in as one list, and AssignDeckInventory sorts them
        // back into per-type ID lists.
        m_NodeShopData.AssignDeckInventory(remainingDeckPickableCardData);

        int relicInventoryAmount = (int)MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.SHOP_RELIC_INVENTORY_AMOUNT.GetRoundedRandomValue();

        var relicDataList = MyTools_GenericSingleton<TG_WorldMap>.Instance.relicDatabase.GetRandomRelicDataListFromShopPool(0, relicInventoryAmount);
        m_NodeShopData.AssignRelicInventory(relicDataList);
        Random.state = state;
    }
}
