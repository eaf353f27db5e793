/*
 * Holds one run's state: health and souls, commander, sector progress, statistics, the deck as
 * save-data lists, and the world-map nodes of the current sector. Cards and relics added through
 * the Add methods get a unique id from a saved counter, which the upgrade, discard and lookup
 * methods use to find one exact copy; card-id methods act on the first match instead. SaveNodeData
 * stores the map flat, GetNodeData rebuilds it, and ChangeSector resets the per-sector state.
 * MaxHealth applies the runtime-only player stat mods when they are set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One run's save data. Saved with JsonUtility by TG_SaveDataManager: the field names are the save format.
/// </summary>
[System.Serializable]
public class TG_GameData
{
    [System.Serializable]
    public class ModuleData
    {
        /// <summary>
        /// Sort key for GetDLCModuleList and GetModModuleList; the stored list order doesn't
        /// matter.
        /// </summary>
        public int moduleOrder;
        public string moduleId;
    }

    #region Save Info
    public string saveDataName;
    public string originalVersionNumber;
    public string versionNumber;
    public int randomSeed;
    #endregion //Save Info

    #region Map
    /// <summary>
    /// Row count of the node array last passed to SaveNodeData.
    /// </summary>
    public int mapHeight;
    /// <summary>
    /// Cleared on each sector change.
    /// </summary>
    public bool interactedWithNode;
    public bool isSurrendered;
    /// <summary>
    /// (-1, -1) means no node yet and is restored on each sector change; set as (x, y).
    /// </summary>
    public Vector2 lastNodePosition = new Vector2(-1, -1);
    /// <summary>
    /// Cleared on sector change, so it holds only the current sector's path; duplicates are
    /// allowed.
    /// </summary>
    public List<Vector2> passedNodePositions = new List<Vector2>();
    /// <summary>
    /// Kept across sectors; AddSeenBattleEvents adds each name once.
    /// </summary>
    public List<string> seenBattleEvents = new List<string>();
    public List<string> seenRandomEvents = new List<string>();

    // JsonUtility can't hold jagged arrays: the node array is kept flat, with each row's length and each node's flat index.
    [SerializeField] private List<int> m_NodeDataRowLengths = new List<int>();
    /// <summary>
    /// Flat index of each stored node, ascending and parallel to m_NodeDataList; empty slots have
    /// no entry.
    /// </summary>
    [SerializeField] private List<int> m_NodeDataFlatIndexes = new List<int>();
    [SerializeField] private List<TG_NodeData> m_NodeDataList = new List<TG_NodeData>();
    #endregion //Map

    #region Modules
    public List<ModuleData> dlcModuleList = new List<ModuleData>();
    public List<ModuleData> modModuleList = new List<ModuleData>();
    #endregion //Modules

    #region Runtime Only
    /// <summary>
    /// Not saved, so it must be set again after loading, or MaxHealth returns the stored base
    /// value.
    /// </summary>
    [System.NonSerialized] public TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;
    [System.NonSerialized] public TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod;
    #endregion //Runtime Only

    #region Run
    /// <summary>
    /// AddHealth and AddMaxHealth keep it between 0 and the modified MaxHealth; the Health setter
    /// doesn't clamp.
    /// </summary>
    [SerializeField] private int m_Health;
    /// <summary>
    /// Base max health before stat mods; AddMaxHealth keeps it at least 1.
    /// </summary>
    [SerializeField] private int m_MaxHealth;
    [SerializeField] private int m_Souls;
    [SerializeField] private string m_CommanderID;
    [SerializeField] private string m_CommanderSkinID;
    [SerializeField] private string m_CurrentScenarioID;
    [SerializeField] private TG_TextContent m_CurrentScenarioTitleTextContent;
    [SerializeField] private TG_GameMode m_GameMode;
    [SerializeField] private TG_MapNodeConfigurationData m_MapNodeConfigurationData;
    [SerializeField] private string m_StartingEventPassage;
    [SerializeField] private string m_ChosenStartingRelicID;
    [SerializeField] private bool m_ShowTutorial;
    /// <summary>
    /// Sector data index and sector number both start at 1 for a new run.
    /// </summary>
    [SerializeField] private int m_CurrentSectorDataIndex = 1;
    [SerializeField] private int m_CurrentSectorNum = 1;
    /// <summary>
    /// Sector number the saved nodes belong to, set by SaveNodeData.
    /// </summary>
    [SerializeField] private int m_MapDataSectorNum;
    [SerializeField] private int m_EliteEventEncounteredThisSector;
    /// <summary>
    /// Last unique id handed out; it is saved so ids keep counting up across loads and don't repeat
    /// within a run.
    /// </summary>
    [SerializeField] private int m_UniqueIDCounter;
    #endregion //Run

    #region Statistics
    [SerializeField] private float m_PlayTime;
    [SerializeField] private int m_BattleAmount_Count;
    [SerializeField] private int m_WinBattleAmount_Count;
    [SerializeField] private int m_RestAmount_Count;
    [SerializeField] private int m_UpgradesDone_Count;
    #endregion //Statistics

    #region Deck
    [SerializeField] private List<TG_SquadSaveData> m_SquadSaveData = new List<TG_SquadSaveData>();
    [SerializeField] private List<TG_SpellSaveData> m_SpellSaveData = new List<TG_SpellSaveData>();
    [SerializeField] private List<TG_UtilitySaveData> m_UtilitySaveData = new List<TG_UtilitySaveData>();
    [SerializeField] private List<TG_RelicSaveData> m_RelicSaveData = new List<TG_RelicSaveData>();

    [SerializeField] private List<string> m_UnlockedDraftableSquadCardId = new List<string>();
    [SerializeField] private List<string> m_UnlockedDraftableSpellCardId = new List<string>();
    [SerializeField] private List<string> m_UnlockedDraftableUtilityCardId = new List<string>();
    [SerializeField] private List<string> m_UnlockedDraftableRelicCardId = new List<string>();

    [SerializeField] private List<string> m_DraftedSquadCardId = new List<string>();
    [SerializeField] private List<string> m_DraftedSpellCardId = new List<string>();
    [SerializeField] private List<string> m_DraftedUtilityCardId = new List<string>();
    #endregion //Deck

    #region Getter and Setter
    /// <summary>
    /// Plain setter without clamping; AddHealth keeps the value in range.
    /// </summary>
    public int Health { get => m_Health; set => m_Health = value; }
    /// <summary>Max health of the player's portal, with the player's PortalMaxHealth mods applied.</summary>
    public int MaxHealth
    {
        get
        {
            if (m_PlayerGlobalStatsMod == null)
                return m_MaxHealth;
            // Computed on each read from the stored base and the player's portal increase and
            // multiply mods, then rounded to an int.
            return Mathf.RoundToInt(TG_Stat.GetModifiedStats(m_PlayerGlobalStatsMod.PortalMaxHealthIncreaseMod, m_PlayerGlobalStatsMod.PortalMaxHealthMultiplyMod, m_MaxHealth));
        }
        // The setter writes the base value, not the modified one.
        set => m_MaxHealth = value;
    }
    public int Souls { get => m_Souls; set => m_Souls = value; }
    public string CommanderID { get => m_CommanderID; set => m_CommanderID = value; }
    public string CurrentScenarioID { get => m_CurrentScenarioID; set => m_CurrentScenarioID = value; }
    public TG_TextContent CurrentScenarioTitleTextContent { get => m_CurrentScenarioTitleTextContent; set => m_CurrentScenarioTitleTextContent = value; }
    public TG_GameMode GameMode { get => m_GameMode; set => m_GameMode = value; }
    public TG_MapNodeConfigurationData MapNodeConfigurationData { get => m_MapNodeConfigurationData; set => m_MapNodeConfigurationData = value; }
    public string StartingEventPassage { get => m_StartingEventPassage; set => m_StartingEventPassage = value; }
    public string ChosenStartingRelicID { get => m_ChosenStartingRelicID; set => m_ChosenStartingRelicID = value; }
    public bool ShowTutorial { get => m_ShowTutorial; set => m_ShowTutorial = value; }
    public int CurrentSectorDataIndex { get => m_CurrentSectorDataIndex; set => m_CurrentSectorDataIndex = value; }
    public int CurrentSectorNum { get => m_CurrentSectorNum; set => m_CurrentSectorNum = value; }
    public int MapDataSectorNum { get => m_MapDataSectorNum; set => m_MapDataSectorNum = value; }
    public int EliteEventEncounteredThisSector { get => m_EliteEventEncounteredThisSector; set => m_EliteEventEncounteredThisSector = value; }

    public float PlayTime { get => m_PlayTime; set => m_PlayTime = value; }
    public int BattleAmount_Count { get => m_BattleAmount_Count; set => m_BattleAmount_Count = value; }
    public int WinBattleAmount_Count { get => m_WinBattleAmount_Count; set => m_WinBattleAmount_Count = value; }
    public int RestAmount_Count { get => m_RestAmount_Count; set => m_RestAmount_Count = value; }
    public int UpgradesDone_Count { get => m_UpgradesDone_Count; set => m_UpgradesDone_Count = value; }

    public List<TG_SquadSaveData> SquadSaveData { get => m_SquadSaveData; set => m_SquadSaveData = value; }
    public List<TG_SpellSaveData> SpellSaveData { get => m_SpellSaveData; set => m_SpellSaveData = value; }
    public List<TG_UtilitySaveData> UtilitySaveData { get => m_UtilitySaveData; set => m_UtilitySaveData = value; }
    public List<TG_RelicSaveData> RelicSaveData { get => m_RelicSaveData; set => m_RelicSaveData = value; }

    public List<string> UnlockedDraftableSquadCardId { get => m_UnlockedDraftableSquadCardId; set => m_UnlockedDraftableSquadCardId = value; }
    public List<string> UnlockedDraftableSpellCardId { get => m_UnlockedDraftableSpellCardId; set => m_UnlockedDraftableSpellCardId = value; }
    public List<string> UnlockedDraftableUtilityCardId { get => m_UnlockedDraftableUtilityCardId; set => m_UnlockedDraftableUtilityCardId = value; }
    public List<string> UnlockedDraftableRelicCardId { get => m_UnlockedDraftableRelicCardId; set => m_UnlockedDraftableRelicCardId = value; }

    public List<string> DraftedSquadCardId { get => m_DraftedSquadCardId; set => m_DraftedSquadCardId = value; }
    public List<string> DraftedSpellCardId { get => m_DraftedSpellCardId; set => m_DraftedSpellCardId = value; }
    public List<string> DraftedUtilityCardId { get => m_DraftedUtilityCardId; set => m_DraftedUtilityCardId = value; }
    #endregion

    #region Health and Souls
    public void AddHealth(int amount)
    {
        // Negative amounts damage. The result is clamped to 0..MaxHealth, so 8 + 5 with a max of
        // 10 gives 10.
        Health = Mathf.Clamp(Health + amount, 0, MaxHealth);
    }

    /// <summary>Raises (or lowers) the max health; a raise heals by the same amount.</summary>
    public void AddMaxHealth(int amount)
    {
        // The base max stays at least 1: a max of 3 with amount -5 gives 1.
        m_MaxHealth = Mathf.Max(1, m_MaxHealth + amount);
        if (amount > 0)
            Health += amount;
        // Clamped against the modified max, so a loss also trims current health: health 20, max 20
        // and amount -5 give max 15 and health 15 when no mods apply.
        Health = Mathf.Clamp(Health, 0, MaxHealth);
    }

    public void AddSouls(int amount)
    {
        // Souls never drop below 0: 5 - 8 gives 0.
        Souls = Mathf.Max(0, Souls + amount);
    }
    #endregion //Health and Souls

    #region Commander
    /// <summary>
    /// Stored as given; nothing here checks the id against the commander.
    /// </summary>
    public void SetCommanderSkinID(string skinID)
    {
        m_CommanderSkinID = skinID;
    }

    public string GetCommanderSkinID()
    {
        return m_CommanderSkinID;
    }
    #endregion //Commander

    #region Modules
    public List<string> GetDLCModuleList()
    {
        return GetOrderedModuleIDs(dlcModuleList);
    }

    public List<string> GetModModuleList()
    {
        return GetOrderedModuleIDs(modModuleList);
    }

    /// <summary>
    /// Sorts a copy by moduleOrder, leaving the saved list as it was, and a null list gives an
    /// empty result. Orders 2, 0, 1 come out as 0, 1, 2; modules with equal orders may come out in
    /// either order.
    /// </summary>
    private static List<string> GetOrderedModuleIDs(List<ModuleData> modules)
    {
        List<string> result = new List<string>();
        if (modules == null)
            return result;

        List<ModuleData> ordered = new List<ModuleData>(modules);
        ordered.Sort((a, b) => a.moduleOrder.CompareTo(b.moduleOrder));
        foreach (ModuleData module in ordered)
        {
            result.Add(module.moduleId);
        }
        return result;
    }
    #endregion //Modules

    #region Deck
    /// <summary>
    /// Each call advances the saved counter: from 7 it returns sort order 8 and unique id "8", so
    /// later cards sort after earlier ones.
    /// </summary>
    private TG_InventoryMiscData NewInventoryMiscData()
    {
        m_UniqueIDCounter++;
        return new TG_InventoryMiscData { sortOrder = m_UniqueIDCounter, uniqueID = m_UniqueIDCounter.ToString() };
    }

    public void AddSquad(TG_SO_SquadData squadData, int randomSeed)
    {
        TG_SquadSaveData saveData = new TG_SquadSaveData(squadData.CardID, squadData.Archetype, randomSeed);
        saveData.inventoryMiscData = NewInventoryMiscData();
        SquadSaveData.Add(saveData);
    }

    public void AddSpell(TG_SO_SpellData spellData, int randomSeed)
    {
        TG_SpellSaveData saveData = new TG_SpellSaveData(spellData.CardID, randomSeed);
        saveData.inventoryMiscData = NewInventoryMiscData();
        SpellSaveData.Add(saveData);
    }

    public void AddUtility(TG_SO_UtilityCardData utilityData, int randomSeed)
    {
        TG_UtilitySaveData saveData = new TG_UtilitySaveData(utilityData.CardID, randomSeed);
        saveData.inventoryMiscData = NewInventoryMiscData();
        UtilitySaveData.Add(saveData);
    }

    public void AddRelic(TG_SO_RelicData relicData)
    {
        TG_RelicSaveData saveData = new TG_RelicSaveData(relicData.RelicID);
        saveData.CardID = relicData.RelicID;
        saveData.inventoryMiscData = NewInventoryMiscData();
        RelicSaveData.Add(saveData);
    }

    /// <summary>
    /// The drafted lists only record ids; they add nothing to the deck and accept duplicates.
    /// </summary>
    public void AddSquadToDrafted(TG_SO_SquadData squadData) { DraftedSquadCardId.Add(squadData.CardID); }
    public void AddSpellToDrafted(TG_SO_SpellData spellData) { DraftedSpellCardId.Add(spellData.CardID); }
    public void AddUtilityToDrafted(TG_SO_UtilityCardData utilityData) { DraftedUtilityCardId.Add(utilityData.CardID); }

    /// <summary>
    /// Swaps the card id and archetype in place, so the copy keeps its unique id and sort order; an
    /// unknown id is ignored.
    /// </summary>
    public void UpgradeSquad(string uniqueID, TG_SO_SquadData newSquadData)
    {
        TG_SquadSaveData saveData = FindByUniqueID(SquadSaveData, uniqueID);
        if (saveData == null)
            return;
        saveData.CardID = newSquadData.CardID;
        saveData.SquadArchetype = newSquadData.Archetype;
    }

    public void UpgradeSpell(string uniqueID, TG_SO_SpellData newSpellData)
    {
        TG_SpellSaveData saveData = FindByUniqueID(SpellSaveData, uniqueID);
        if (saveData != null)
            saveData.CardID = newSpellData.CardID;
    }

    public void UpgradeUtility(string uniqueID, TG_SO_UtilityCardData newUtilityData)
    {
        TG_UtilitySaveData saveData = FindByUniqueID(UtilitySaveData, uniqueID);
        if (saveData != null)
            saveData.CardID = newUtilityData.CardID;
    }

    /// <summary>
    /// The unique-id discards do nothing when no copy matches.
    /// </summary>
    public void DiscardSquadByUniqueId(string uniqueID) { RemoveByUniqueID(SquadSaveData, uniqueID); }
    public void DiscardSpellByUniqueId(string uniqueID) { RemoveByUniqueID(SpellSaveData, uniqueID); }
    public void DiscardUtilityByUniqueId(string uniqueID) { RemoveByUniqueID(UtilitySaveData, uniqueID); }

    /// <summary>Removes the relic with this unique id, or else the first one with this relic id.</summary>
    public void DiscardRelicById(string id)
    {
        // Tries the argument as a unique id first, then as a relic id, removing the first owned
        // relic with it.
        if (RemoveByUniqueID(RelicSaveData, id))
            return;
        int index = RelicSaveData.FindIndex(relic => relic.RelicID == id);
        if (index >= 0)
            RelicSaveData.RemoveAt(index);
    }

    /// <summary>Removes the first deck card (squad, spell or utility) with this card id.</summary>
    public void DiscardCardByID(string cardID)
    {
        // Searches squads, then spells, then utilities and stops after the first removal, so only
        // one card goes even when several lists hold the id.
        int index = SquadSaveData.FindIndex(card => card.CardID == cardID);
        if (index >= 0) { SquadSaveData.RemoveAt(index); return; }
        index = SpellSaveData.FindIndex(card => card.CardID == cardID);
        if (index >= 0) { SpellSaveData.RemoveAt(index); return; }
        index = UtilitySaveData.FindIndex(card => card.CardID == cardID);
        if (index >= 0) { UtilitySaveData.RemoveAt(index); }
    }

    /// <summary>Replaces the first squad with this card id by the new squad; it keeps its place and unique id.</summary>
    public void ReplaceSquadByID(string cardID, TG_SO_SquadData newSquadData)
    {
        TG_SquadSaveData saveData = SquadSaveData.Find(squad => squad.CardID == cardID);
        // An unknown card id is ignored.
        if (saveData == null)
            return;
        saveData.CardID = newSquadData.CardID;
        saveData.SquadArchetype = newSquadData.Archetype;
    }

    public bool CheckIfOwnRelic(string relicID)
    {
        return RelicSaveData.Exists(relic => relic.RelicID == relicID);
    }

    /// <summary>
    /// Relics are not counted as deck cards.
    /// </summary>
    public int GetDeckCardAmount()
    {
        return SquadSaveData.Count + SpellSaveData.Count + UtilitySaveData.Count;
    }

    /// <summary>
    /// Searches squads, spells, utilities and then relics; returns null when no list holds the id.
    /// </summary>
    public TG_DeckCardSaveData GetSaveDataByUniqueID(string uniqueID)
    {
        TG_DeckCardSaveData result = FindByUniqueID(SquadSaveData, uniqueID);
        if (result == null) result = FindByUniqueID(SpellSaveData, uniqueID);
        if (result == null) result = FindByUniqueID(UtilitySaveData, uniqueID);
        if (result == null) result = FindByUniqueID(RelicSaveData, uniqueID);
        return result;
    }

    /// <summary>
    /// These return copies, so callers can reorder or filter them without changing the save.
    /// </summary>
    public List<TG_SquadSaveData> GetAllOwnedSquadSaveData() { return new List<TG_SquadSaveData>(SquadSaveData); }
    public List<TG_SpellSaveData> GetAllOwnedSpellSaveData() { return new List<TG_SpellSaveData>(SpellSaveData); }
    public List<TG_UtilitySaveData> GetAllOwnedUtilitySaveData() { return new List<TG_UtilitySaveData>(UtilitySaveData); }

    private static T FindByUniqueID<T>(List<T> list, string uniqueID) where T : TG_DeckCardSaveData
    {
        // Entries without misc data never match, so cards stored without it can't be found by
        // unique id.
        return list.Find(card => card.inventoryMiscData != null && card.inventoryMiscData.uniqueID == uniqueID);
    }

    private static bool RemoveByUniqueID<T>(List<T> list, string uniqueID) where T : TG_DeckCardSaveData
    {
        int index = list.FindIndex(card => card.inventoryMiscData != null && card.inventoryMiscData.uniqueID == uniqueID);
        if (index < 0)
            return false;
        list.RemoveAt(index);
        return true;
    }
    #endregion //Deck

    #region Map
    /// <summary>Keeps the sector's node array (null where no node stands) as the save data of this sector.</summary>
    public void SaveNodeData(TG_Node[][] nodeArray, int sectorNum)
    {
        // Fresh lists replace the previous sector's nodes.
        m_NodeDataRowLengths = new List<int>();
        m_NodeDataFlatIndexes = new List<int>();
        m_NodeDataList = new List<TG_NodeData>();

        int flatIndex = 0;
        for (int y = 0; y < nodeArray.Length; y++)
        {
            // A null row is stored with length 0.
            int rowLength = nodeArray[y] != null ? nodeArray[y].Length : 0;
            m_NodeDataRowLengths.Add(rowLength);
            // flatIndex counts every slot, empty ones included, so positions survive gaps.
            // Example: rows of lengths 2 and 3 with nodes at row 0 slot 1 and row 1 slot 0 give
            // lengths [2, 3] and flat indexes [1, 2].
            for (int x = 0; x < rowLength; x++, flatIndex++)
            {
                TG_Node node = nodeArray[y][x];
                if (node != null && node.nodeData != null)
                {
                    m_NodeDataFlatIndexes.Add(flatIndex);
                    m_NodeDataList.Add(node.nodeData);
                }
            }
        }

        mapHeight = nodeArray.Length;
        MapDataSectorNum = sectorNum;
    }

    public TG_NodeData[][] GetNodeData()
    {
        // Null when no map has been saved.
        if (m_NodeDataRowLengths == null || m_NodeDataRowLengths.Count == 0)
            return null;

        // Rebuilds each row with its saved length; null rows come back as empty arrays and empty
        // slots stay null.
        TG_NodeData[][] result = new TG_NodeData[m_NodeDataRowLengths.Count][];
        int rowStart = 0;
        int next = 0;
        for (int y = 0; y < result.Length; y++)
        {
            result[y] = new TG_NodeData[m_NodeDataRowLengths[y]];
            // The flat indexes are ascending, so one pass gives each row the indexes below its
            // end. In the example, row 0 (start 0) takes index 1 into slot 1, then row 1 (start 2)
            // takes index 2 into slot 0.
            while (next < m_NodeDataFlatIndexes.Count && m_NodeDataFlatIndexes[next] < rowStart + result[y].Length)
            {
                result[y][m_NodeDataFlatIndexes[next] - rowStart] = m_NodeDataList[next];
                next++;
            }
            rowStart += result[y].Length;
        }
        return result;
    }

    /// <summary>
    /// Stored as (x, y).
    /// </summary>
    public void SetLastNodePosition(int xIndex, int yIndex)
    {
        lastNodePosition = new Vector2(xIndex, yIndex);
    }

    /// <summary>
    /// Appends without a duplicate check, unlike the seen-event lists.
    /// </summary>
    public void AddPassedNode(Vector2 nodePosition)
    {
        passedNodePositions.Add(nodePosition);
    }

    public void AddSeenBattleEvents(string passageName)
    {
        if (!seenBattleEvents.Contains(passageName))
            seenBattleEvents.Add(passageName);
    }

    public void AddSeenRandomEvents(string passageName)
    {
        if (!seenRandomEvents.Contains(passageName))
            seenRandomEvents.Add(passageName);
    }

    public void AddEliteEncountered()
    {
        EliteEventEncounteredThisSector++;
    }

    /// <summary>Next sector of the scenario (campaign).</summary>
    public void ChangeSector()
    {
        // Campaign step: the sector data index rises by one together with the sector number.
        ChangeSector(CurrentSectorDataIndex + 1);
    }

    /// <summary>Next sector, played with the given sector data of the scenario (endless).</summary>
    public void ChangeSector(int sectorDataIndex)
    {
        // The sector number always rises by one, while the data index is set separately, so a
        // sector's data can be played again.
        CurrentSectorNum++;
        CurrentSectorDataIndex = sectorDataIndex;
        // Resets the per-sector state: elite count, node interaction, last node and passed path.
        // Seen events and saved nodes are kept.
        EliteEventEncounteredThisSector = 0;
        interactedWithNode = false;
        lastNodePosition = new Vector2(-1, -1);
        passedNodePositions.Clear();
    }
    #endregion //Map
}
