/*
 * Works out commander progress from saved EXP. Reads and writes go through the global save data
 * held by the save container singleton, and every increase is saved at once. Level thresholds come
 * from the per-level EXP list in the game parameters asset, which must be assigned before any
 * level method is called. CountEXP turns the current run's statistics into the EXP it has earned.
 */
using UnityEngine;

/// <summary>
/// Commander levels from EXP. EXP is kept per commander in TG_GlobalData and saved with it.
/// Levels count from 0; GetExpNeededForLevel(n) is what it takes to go from n-1 to n.
/// </summary>
[CreateAssetMenu(fileName = "CommanderManager", menuName = "Data/CommanderManager", order = 0)]
public class TG_SO_CommanderManager : ScriptableObject
{
    [SerializeField] private TG_SO_GameParameters m_GameParameters;

    [Header("EXP earned by a run")]
    [SerializeField] private int m_ExpPerBattleWon = 10;
    [SerializeField] private int m_ExpPerSectorCleared = 50;
    [SerializeField] private int m_ExpPerUpgrade = 2;

    public TG_SO_GameParameters GameParameters { get => m_GameParameters; set => m_GameParameters = value; }

    public int GetCommanderExps(string commanderID)
    {
        return MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.globalData.GetCommanderEXP(commanderID);
    }

    public void IncreaseCommanderExp(string commanderID, int amount)
    {
        TG_GlobalData globalData = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.globalData;
        globalData.AddCommanderEXP(commanderID, amount);
        // The global data is written out on every increase, so a gain is not lost if the game
        // closes before the next save.
        TG_SaveDataManager.SaveGlobalData(globalData);
    }

    public int GetExpNeededForLevel(int level)
    {
        if (level <= 0)
            return 0;
        // Levels past the last list entry cost int.MaxValue, so they can never be reached.
        if (level > m_GameParameters.GetMaxCommanderLevel())
            return int.MaxValue;
        return m_GameParameters.CommanderExpPerLevel[level - 1];
    }

    public int GetTotalExpNeededForLevel(int level)
    {
        int total = 0;
        // The loop stops at the maximum level, so int.MaxValue is never added and the sum cannot
        // overflow. With entries 100, 200 and 300, level 3 totals 600.
        for (int i = 1; i <= level && i <= m_GameParameters.GetMaxCommanderLevel(); i++)
        {
            total += GetExpNeededForLevel(i);
        }
        return total;
    }

    public int GetCommanderLevel(int cumulativeExp)
    {
        int level = 0;
        // The level rises while the EXP covers the total for the next level, capped at the
        // maximum. With entries 100, 200, 300 and 400, 650 EXP reaches level 3, because level 4
        // needs 1000.
        while (level < m_GameParameters.GetMaxCommanderLevel() && cumulativeExp >= GetTotalExpNeededForLevel(level + 1))
        {
            level++;
        }
        return level;
    }

    /// <summary>EXP earned by the current run.</summary>
    public int CountEXP()
    {
        TG_GameData gameData = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData;
        if (gameData == null)
            return 0;
        // With the default rates, 4 wins, sector 3 and 5 upgrades give 40 + 100 + 10 = 150. Sector
        // 1 counts as no sectors cleared. With no run in progress, the result is 0.
        return gameData.WinBattleAmount_Count * m_ExpPerBattleWon
            + Mathf.Max(0, gameData.CurrentSectorNum - 1) * m_ExpPerSectorCleared
            + gameData.UpgradesDone_Count * m_ExpPerUpgrade;
    }

    public string GetCommanderName(string commanderID)
    {
        return TG_Localizer.GetCommanderName(commanderID);
    }
}
