/*
 * Relic registry asset that holds the player and enemy relic lists, indexes player relics by tier
 * and builds per-run draft and shop pools. InitInGamePool filters the player list by commander and
 * unlock state into those pools, and the random getters draw from copies of them. Tier n is stored
 * at index n-1, and tier 0 passed to a getter means the whole pool rather than a tier.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "RelicDatabase", menuName = "Database/Relic Database")]
public class TG_SO_RelicDatabase : ScriptableObject
{
    public string playerRelicDataFolderPath;
    public string enemyRelicDataFolderPath;
    public List<TG_SO_RelicData> playerRelicListDatabase;

    /// <summary>
    /// Filled by InitRelicList from the whole player list, regardless of commander or unlock state.
    /// </summary>
    [SerializeField] private List<List<TG_SO_RelicData>> relicListByTier;

    /// <summary>
    /// Reset and refilled by InitInGamePool; each ByTier list groups the same relics as its All
    /// list, except relics with tier 0 or below, which appear only in All.
    /// </summary>
    [SerializeField] protected List<TG_SO_RelicData> shopRelicPoolAll;
    [SerializeField] protected List<List<TG_SO_RelicData>> shopRelicPoolByTier;
    [SerializeField] private List<TG_SO_RelicData> currentDraftableRelicPoolAll;
    [SerializeField] private List<List<TG_SO_RelicData>> currentDraftableRelicPoolByTier;

    [SerializeField] private List<TG_SO_RelicData> enemyRelicListDatabase;

    /// <summary>
    /// Returned when the seeded draft finds nothing even in the whole pool, and by
    /// GetFillerRelicData.
    /// </summary>
    [SerializeField] protected TG_SO_RelicData fillerRelic;

    /// <summary>
    /// Walks backwards so RemoveAt does not shift unvisited entries; Unity's null check also
    /// catches references to deleted assets. The tier and pool builders dereference every entry, so
    /// nulls must be gone before they run.
    /// </summary>
    [ContextMenu("Clean Relic Database")]
    public void CleanRelicDatabase()
    {
        for (int i = playerRelicListDatabase.Count - 1; i >= 0; i--)
        {
            if (playerRelicListDatabase[i] == null)
            {
                playerRelicListDatabase.RemoveAt(i);
            }
        }
        for (int i = enemyRelicListDatabase.Count - 1; i >= 0; i--)
        {
            if (enemyRelicListDatabase[i] == null)
            {
                enemyRelicListDatabase.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Rebuilds only the tier index of the full player list; the draft and shop pools are
    /// untouched.
    /// </summary>
    public void Init()
    {
        InitRelicList();
    }

    /// <summary>
    /// Grows the outer list up to the relic's tier before inserting: a lone tier-3 relic creates
    /// lists for tiers 1 to 3, leaving 1 and 2 empty. Tiers of 0 or below add nothing.
    /// </summary>
    public void InitRelicList() {
        relicListByTier = new List<List<TG_SO_RelicData>>();
        int currentTier;
        foreach (var relic in playerRelicListDatabase) {
            currentTier = relic.RelicTier;
            if (relicListByTier.Count < currentTier) {
                while (relicListByTier.Count < currentTier) {
                    relicListByTier.Add(new List<TG_SO_RelicData>());
                }
            }
            if (currentTier > 0) {
                relicListByTier[currentTier - 1].Add(relic);
            }
        }
    }

    /// <summary>
    /// COMM_INDEPENDED relics and COMM_SPECIFIC relics whose OwnerCommanderID equals commanderID
    /// qualify; ALWAYS_AVAILABLE ones always join the draft pool, UNLOCKABLE ones only when in
    /// unlockedRelic, other pool types never. Draft entries flagged AppearInShop also join the shop
    /// pool, so the shop is a subset of the draft.
    /// </summary>
    public void InitInGamePool(string commanderID, List<TG_SO_RelicData> unlockedRelic)
    {
        currentDraftableRelicPoolAll = new List<TG_SO_RelicData>();
        currentDraftableRelicPoolByTier = new List<List<TG_SO_RelicData>>();

        shopRelicPoolAll = new List<TG_SO_RelicData>();
        shopRelicPoolByTier = new List<List<TG_SO_RelicData>>();

        foreach (TG_SO_RelicData data in playerRelicListDatabase)
        {
            if (data.Card_Ownership == CardOwnership.COMM_INDEPENDED || (data.Card_Ownership == CardOwnership.COMM_SPECIFIC && data.OwnerCommanderID == commanderID))
            {
                if (data.Pool_Type == PoolTypes.ALWAYS_AVAILABLE)
                {
                    AddRelicToPool(data);

                    if (data.AppearInShop)
                        AddRelicToShop(data);
                }
                else if (data.Pool_Type == PoolTypes.UNLOCKABLE)
                {
                    if(unlockedRelic.Contains(data))
                    {
                        AddRelicToPool(data);
                        if (data.AppearInShop)
                            AddRelicToShop(data);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same tier growth as InitRelicList: a tier-4 relic added to an empty pool creates four inner
    /// lists and lands in the last. No duplicate check is made.
    /// </summary>
    public void AddRelicToPool(TG_SO_RelicData relicData)
    {
        currentDraftableRelicPoolAll.Add(relicData);
        int relicTier = relicData.RelicTier;
        if (currentDraftableRelicPoolByTier.Count < relicTier)
        {
            while (currentDraftableRelicPoolByTier.Count < relicTier)
            {
                currentDraftableRelicPoolByTier.Add(new List<TG_SO_RelicData>());
            }
        }

        if (relicTier > 0)
        {
            currentDraftableRelicPoolByTier[relicTier - 1].Add(relicData);
        }
    }

    /// <summary>
    /// Same scheme as AddRelicToPool, applied to the shop pair.
    /// </summary>
    public void AddRelicToShop(TG_SO_RelicData relicData)
    {
        shopRelicPoolAll.Add(relicData);
        int relicTier = relicData.RelicTier;
        if (shopRelicPoolByTier.Count < relicTier)
        {
            while (shopRelicPoolByTier.Count < relicTier)
            {
                shopRelicPoolByTier.Add(new List<TG_SO_RelicData>());
            }
        }

        if (relicTier > 0)
        {
            shopRelicPoolByTier[relicTier - 1].Add(relicData);
        }
    }

    /// <summary>
    /// Linear scan returning the first relic whose ID matches, or null when none does.
    /// </summary>
    public TG_SO_RelicData GetRelicDataByID_Player(string id)
    {
        foreach (TG_SO_RelicData relicData in playerRelicListDatabase)
        {
            if (relicData.RelicID == id)
            {
                return relicData;
            }
        }
        return null;
    }

    public TG_SO_RelicData GetRelicDataByID_Enemy(string id)
    {
        foreach (TG_SO_RelicData relicData in enemyRelicListDatabase)
        {
            if (relicData.RelicID == id)
            {
                return relicData;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on display name, so with duplicate names the earliest entry wins.
    /// </summary>
    public TG_SO_RelicData GetRelicDataByName_Player(string name)
    {
        foreach (TG_SO_RelicData relicData in playerRelicListDatabase)
        {
            if (relicData.RelicName == name)
            {
                return relicData;
            }
        }
        return null;
    }

    public TG_SO_RelicData GetRelicDataByName_Enemy(string name)
    {
        foreach (TG_SO_RelicData relicData in enemyRelicListDatabase)
        {
            if (relicData.RelicName == name)
            {
                return relicData;
            }
        }
        return null;
    }

    /// <summary>
    /// One name per entry in database order, duplicates kept.
    /// </summary>
    public List<string> GetRelicNameStringList_Player()
    {
        List<string> strings = new List<string>();
        foreach (var data in playerRelicListDatabase)
        {
            strings.Add(data.RelicName);
        }
        return strings;
    }

    public List<string> GetRelicNameStringList_Enemy()
    {
        List<string> strings = new List<string>();
        foreach (var data in enemyRelicListDatabase)
        {
            strings.Add(data.RelicName);
        }
        return strings;
    }

    /// <summary>
    /// Returns the serialized list itself, not a copy, so caller changes alter the asset.
    /// </summary>
    public List<TG_SO_RelicData> GetRelicDataList()
    {
        return playerRelicListDatabase;
    }

    /// <summary>
    /// Builds the tier index on first use; tier 0 returns the whole player list, tier n the live
    /// inner list at n-1, and a tier beyond the highest built one is out of range.
    /// </summary>
    public List<TG_SO_RelicData> GetRelicDataListByTier(int tier) {
        if (relicListByTier == null) {
            Init();
        }
        if (tier == 0) {
            return GetRelicDataList();
        } else { //else it will return the tier sought
            return relicListByTier[tier - 1];
        }
    }

    /// <summary>
    /// Seeds Unity's global Random with randomseed and restores the previous state before every
    /// return, so the same seed and pool give the same pick without disturbing other random draws.
    /// </summary>
    public TG_SO_RelicData GetRandomRelicFromDraftablePool(int randomseed, int tier, List<TG_SO_RelicData> bannedRelic)
    {
        Random.State originalRandomState = Random.state;
        Random.InitState(randomseed);

        if (currentDraftableRelicPoolAll.Count == 0 || currentDraftableRelicPoolByTier.Count == 0) Init();

        List<TG_SO_RelicData> relicDataList;

        if (tier == 0)
        {
            relicDataList = new List<TG_SO_RelicData>(currentDraftableRelicPoolAll);
        }
        else
        {
            // A tier above the highest present is clamped: asking for tier 5 with three tier lists
            // reads tier 3.
            if (tier > currentDraftableRelicPoolByTier.Count)
                tier = currentDraftableRelicPoolByTier.Count;

            relicDataList = new List<TG_SO_RelicData>(currentDraftableRelicPoolByTier[tier - 1]);
        }

        // Banned relics are removed from the copy only; the pools themselves stay intact.
        if (bannedRelic != null)
        {
            if (bannedRelic.Count > 0)
            {
                for (int i = relicDataList.Count - 1; i >= 0; i--)
                {
                    if (bannedRelic.Contains(relicDataList[i]))
                    {
                        relicDataList.RemoveAt(i);
                    }
                }
            }
        }


        if(relicDataList.Count > 0)
        {
            int random = Random.Range(0, relicDataList.Count);
            Random.state = originalRandomState;
            return relicDataList[random];
        }
        // Nothing left: at tier 0, the whole pool, the filler relic is returned; otherwise the
        // search retries one tier lower with the same seed, e.g. tier 3, then 2, 1 and finally 0.
        Debug.Log("All relics are banned or no relic for tier");
        Random.state = originalRandomState;
        if (tier == 0)
            return fillerRelic;

        return GetRandomRelicFromDraftablePool(randomseed, tier - 1, bannedRelic);
    }

    /// <summary>
    /// Draws up to amount relics from the global Random sequence without seeding or restoring its
    /// state; the tier is used as given.
    /// </summary>
    public List<TG_SO_RelicData> GetRandomRelicDataListFromDraftablePool(int tier, int amount)
    {
        if (currentDraftableRelicPoolAll == null || currentDraftableRelicPoolByTier == null) Init();

        List<TG_SO_RelicData> randomRelicDataList = new List<TG_SO_RelicData>();
        List<TG_SO_RelicData> tempRelicDataList;

        if (tier == 0)
        {
            tempRelicDataList = new List<TG_SO_RelicData>(currentDraftableRelicPoolAll);
        }
        else
        {
            tempRelicDataList = new List<TG_SO_RelicData>(currentDraftableRelicPoolByTier[tier - 1]);
        }

        // Amount is capped at the pool size: 6 requested from a pool of 4 returns 4.
        if (amount > tempRelicDataList.Count)
            amount = tempRelicDataList.Count;

        int random;
        // Each pick is removed from the working copy, so no list position is drawn twice.
        for (int i = 0; i < amount; i++)
        {
            random = Random.Range(0, tempRelicDataList.Count);
            randomRelicDataList.Add(tempRelicDataList[random]);
            tempRelicDataList.RemoveAt(random);
        }

        return randomRelicDataList;
    }
    /// <summary>
    /// Same draw as the draftable version, over the shop pool.
    /// </summary>
    public List<TG_SO_RelicData> GetRandomRelicDataListFromShopPool(int tier, int amount)
    {
        if (shopRelicPoolAll.Count == 0 || shopRelicPoolByTier.Count == 0) Init();

        List<TG_SO_RelicData> randomRelicDataList = new List<TG_SO_RelicData>();
        List<TG_SO_RelicData> tempRelicDataList;

        if (tier == 0)
        {
            tempRelicDataList = new List<TG_SO_RelicData>(shopRelicPoolAll);
        }
        else
        {
            tempRelicDataList = new List<TG_SO_RelicData>(shopRelicPoolByTier[tier - 1]);
        }

        if (amount > tempRelicDataList.Count)
            amount = tempRelicDataList.Count;

        int random;
        for (int i = 0; i < amount; i++)
        {
            random = Random.Range(0, tempRelicDataList.Count);
            randomRelicDataList.Add(tempRelicDataList[random]);
            tempRelicDataList.RemoveAt(random);
        }

        return randomRelicDataList;
    }

    public TG_SO_RelicData GetFillerRelicData()
    {
        return fillerRelic;
    }
}
