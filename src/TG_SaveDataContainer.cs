/*
 * Keeps the current run's game data and the global data, and answers deck queries by looking up
 * each saved card id in the squad or spell database. AssignGameData must run before any query
 * method, because those methods read gameData without a null check. It also passes the container's
 * player and enemy stats mods to the new game data. IsGlobalDataLoaded only reports whether
 * AssignGlobalData has run.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class TG_SaveDataContainer : MyTools_GenericSingleton<TG_SaveDataContainer>
{
    [SerializeField]
    private TG_SO_SquadDatabase squadDatabase;
    [SerializeField]
    private TG_SO_SpellDatabase spellDatabase;

    [Space(5)]
    [SerializeField]
    public TG_GameData gameData;
    [Space(5)]
    [SerializeField]
    public TG_GlobalData globalData;

    /// <summary>
    /// Only AssignGlobalData sets this flag. Data placed in globalData any other way, such as
    /// through the inspector, does not count as loaded.
    /// </summary>
    private bool globalDataInitialized = false;
    public void AssignGlobalData(TG_GlobalData newGlobalData)
    {
        globalData = newGlobalData;
        globalDataInitialized = true;
    }

    public bool IsGameDataAssigned { get => m_IsGameDataAssigned; private set => m_IsGameDataAssigned = value; }
    private bool m_IsGameDataAssigned = false;
    public void AssignGameData(TG_GameData newGameData)
    {
        gameData = newGameData;

        // The mods come from this container's serialized fields and overwrite whatever the
        // incoming game data held. Every assigned game data therefore gets the same mod assets.
        gameData.m_PlayerGlobalStatsMod = m_PlayerGlobalStatsMod;
        gameData.m_EnemyGlobalStatsMod = m_EnemyGlobalStatsMod;

        IsGameDataAssigned = true;
    }

    public void UnloadGameData()
    {
        // Clears the assigned flag as well. The query methods below would throw until new game
        // data is assigned.
        gameData = null;
        IsGameDataAssigned = false;
    }

    #region Global Mods
    [Header("Global Stats Mod")]
    [SerializeField]
    private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod;
    #endregion //Global Mods

    public bool IsGlobalDataLoaded()
    {
        return globalDataInitialized;
    }

    /// <summary>
    /// Returns the highest usage cost of all squads in the deck
    /// </summary>
    public int GetSquadHighestMana()
    {
        int outHighestMana = 0;

        foreach (TG_SquadSaveData squadData in gameData.SquadSaveData)
        {
            // The cost is read from the database card, not from the save entry, so every copy of a
            // card counts the same.
            TG_SO_SquadData squadCardData = squadDatabase.GetCardDataById<TG_SO_SquadData>(squadData.CardID);
            if (squadCardData.UsageCost > outHighestMana)
            {
                outHighestMana = squadCardData.UsageCost;
            }
        }

        return outHighestMana;
    }

    /// <summary>
    /// Returns the lowest usage cost of all squads in the deck
    /// </summary>
    public int GetSquadLowestMana()
    {
        // Starts at 99, so an empty deck returns 99 here while GetSquadHighestMana returns 0. A
        // deck whose costs all exceed 99 also returns 99.
        int outLowestMana = 99;

        foreach (TG_SquadSaveData squadData in gameData.SquadSaveData)
        {
            TG_SO_SquadData squadCardData = squadDatabase.GetCardDataById<TG_SO_SquadData>(squadData.CardID);
            if (squadCardData.UsageCost < outLowestMana)
            {
                outLowestMana = squadCardData.UsageCost;
            }
        }

        return outLowestMana;
    }

    /// <summary>
    /// Returns the highest card level of all squads in the deck
    /// </summary>
    public int GetSquadHighestLevel()
    {
        int outHighestLevel = 0;

        foreach (TG_SquadSaveData squadData in gameData.SquadSaveData)
        {
            TG_SO_SquadData squadCardData = squadDatabase.GetCardDataById<TG_SO_SquadData>(squadData.CardID);
            if (squadCardData.CardLevel > outHighestLevel)
            {
                outHighestLevel = squadCardData.CardLevel;
            }
        }

        return outHighestLevel;
    }

    /// <summary>
    /// Returns the lowest squad level of all squads in the deck
    /// </summary>
    public int GetSquadLowestLevel()
    {
        // Starts at 99 in the same way as GetSquadLowestMana, so an empty deck returns 99.
        int outLowestLevel = 99;

        foreach (TG_SquadSaveData squadData in gameData.SquadSaveData)
        {
            TG_SO_SquadData squadCardData = squadDatabase.GetCardDataById<TG_SO_SquadData>(squadData.CardID);
            if (squadCardData.CardLevel < outLowestLevel)
            {
                outLowestLevel = squadCardData.CardLevel;
            }
        }

        return outLowestLevel;
    }

    public int GetDamageSpellCount()
    {
        int damageSpellCount = 0;

        foreach (TG_SpellSaveData spellData in gameData.SpellSaveData)
        {
            TG_SO_SpellData spellCardData = spellDatabase.GetCardDataById<TG_SO_SpellData>(spellData.CardID);
            // Counts each saved copy, so two copies of one damaging spell add 2.
            if (spellCardData.IsDamagingSpell)
            {
                damageSpellCount++;
            }
        }

        return damageSpellCount;
    }
}
