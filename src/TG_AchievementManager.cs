/*
 * Singleton that writes Steam achievements and stats through SteamUserStats, and every public
 * method returns at once unless SteamManager.Initialized is true. SetAchievement and SetStat push
 * a value and call StoreStats only when the set call reports success, and IncrementStat reads the
 * current stat and then routes through SetStat. The debug helpers walk both enums by integer
 * value, using each member's name as the Steam API name. They therefore rely on members 1 through
 * count-1 being the defined values, and they skip value 0.
 */
using Sirenix.OdinInspector;
using Steamworks;
using UnityEngine;

public class TG_AchievementManager : MyTools_GenericSingleton<TG_AchievementManager>
{
    // --------------------------------------------
    // 2. Core
    // --------------------------------------------

    #region Core

    [SerializeField] TG_SO_AchievementDatabase m_AchievementDatabase;

    #endregion

    // --------------------------------------------
    // 3. SAVE
    // --------------------------------------------

    #region Save
    const string ach_save_key = "m_AchSaveData";
    #endregion

    // --------------------------------------------
    // 4. UNITY SPECIFIC FUNCTION
    // --------------------------------------------

    #region Unity Specific Function

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only in the frame a key goes down, so C, A and P must all be pressed
        // in that same frame to trigger the reset.
        if (Input.GetKeyDown(KeyCode.C) && Input.GetKeyDown(KeyCode.A) && Input.GetKeyDown(KeyCode.P))
        {
            ClearAllAchievement();
        }
    }

    #endregion
    // --------------------------------------------
    // 5. ACH MANAGER
    // --------------------------------------------

    #region Ach Manager 
    public void SetAchievement(TG_AchievementEnum achEnum)
    {
        if (!SteamManager.Initialized) { return; }
        // The enum member's name is the Steam achievement name, and stats are stored only when the
        // local set succeeded.
        if (SteamUserStats.SetAchievement(achEnum.ToString()))
        {
            SteamUserStats.StoreStats();
        }
    }

    public void SetStat(TG_Ach_StatEnum statEnum, int value,bool saveHighest = false)
    {
        if (!SteamManager.Initialized) { return; }

        int v = 0;

        // With saveHighest the larger value wins. If 12 is stored and the new value is 9, 12 is
        // written back. If 5 is stored and the new value is 9, 9 is written.
        if (saveHighest)
        {
            SteamUserStats.GetStat(statEnum.ToString(), out v);
            if (v > value)
            {
                value = v;
            }
        }

        if (SteamUserStats.SetStat(statEnum.ToString(),value))
        {
            SteamUserStats.StoreStats();
        }
    }

    public void IncrementStat(TG_Ach_StatEnum stat)
    {
        if (!SteamManager.Initialized) { return; }

        int v = 0;
        // The increment happens only when the current value could be read. For example, 4 becomes
        // 5 and is sent through SetStat without the highest-value check.
        if (SteamUserStats.GetStat(stat.ToString(), out v))
        {
            SetStat(stat,v + 1);
        }
    }
    #endregion

    // --------------------------------------------
    // 6. DEBUG
    // --------------------------------------------

    #region

    public void ClearAllAchievement()
    {
        if (!SteamManager.Initialized) { return; }
        Debug.Log("ClearAllAchievement");
        //clear achievement
        int achEnumLength = System.Enum.GetNames(typeof(TG_AchievementEnum)).Length;
        // The loop starts at 1, so the member with value 0 is never cleared, and StoreStats runs
        // after each successful clear.
        for (int i = 1; i < achEnumLength; i++)
        {
            if (SteamUserStats.ClearAchievement(((TG_AchievementEnum)i).ToString()))
            {
                SteamUserStats.StoreStats();
            }
        }

        //set all stats to zero
        int statEnumLength = System.Enum.GetNames(typeof(TG_Ach_StatEnum)).Length;
        for (int i = 1; i < statEnumLength; i++)
        {
            SetStat((TG_Ach_StatEnum)i, 0);
        }
        // Passing true to ResetAllStats also resets achievements, after the per-entry clears and
        // zeroing above.
        SteamUserStats.ResetAllStats(true);
    }

    public void CheckAchievement()
    {
        if (!SteamManager.Initialized) { return; }

        int achEnumLength = System.Enum.GetNames(typeof(TG_AchievementEnum)).Length;
        // Logs each achievement's unlocked flag and then each stat's value, skipping value 0 of
        // both enums.
        for (int i = 1; i < achEnumLength; i++)
        {
            bool isUnlocked = false;
            SteamUserStats.GetAchievement(((TG_AchievementEnum)i).ToString(), out isUnlocked);
            Debug.Log(((TG_AchievementEnum)i).ToString() + " " + isUnlocked);
        }

        //log all stats
        int statEnumLength = System.Enum.GetNames(typeof(TG_Ach_StatEnum)).Length;
        for (int i = 1; i < statEnumLength; i++)
        {
            int m_Stat = -1;
            SteamUserStats.GetStat(((TG_Ach_StatEnum)i).ToString(), out m_Stat);
            Debug.Log(((TG_Ach_StatEnum)i).ToString() + " count: " + m_Stat);
        }

    }
    #endregion
}
