/*
 * Tracks the current commander's level and the experience held within that level, loads them from
 * save data or a test setup, and adds earned experience at the end of a run. Init must run before
 * AddExp, because it fills CurrentCommanderData, CurrentLevel and CurrentExp. AddExp turns
 * overflowing experience into as many level-ups as it covers, raising OnLevelChanged for each one
 * and OnExpChanged once. It then hands the raw amount to the commander manager to be stored. Level
 * thresholds and the level cap both come from the assigned scriptable objects.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

public class TG_CommanderLevelUp : MonoBehaviour
{
    [SerializeField] private TG_SO_GameParameters m_GameParameters;
    [SerializeField] private TG_SO_CommanderDatabase m_CommanderDatabase;
    [SerializeField] private TG_SO_CommanderManager m_CommanderManager;

    public event EventHandler OnExpChanged;
    public event EventHandler OnLevelChanged;

    private TG_SO_CommanderData m_CurrentCommanderData;
    public TG_SO_CommanderData CurrentCommanderData { get { return m_CurrentCommanderData; } private set { m_CurrentCommanderData = value; } }

    [SerializeField] [ReadOnly]
    private int m_CurrentLevel;
    public int CurrentLevel { get { return m_CurrentLevel; } private set { m_CurrentLevel = value; } }

    [SerializeField] [ReadOnly]
    private int m_CurrentExp;
    public int CurrentExp { get { return m_CurrentExp; } private set { m_CurrentExp = value; } }

    //For Testing
    [SerializeField]
    private bool m_TestMode;

    [ShowIf("m_TestMode", true)]
    [SerializeField]
    private TG_SO_CommanderData m_TestCommander;

    /// <summary>
    /// Amount that CalculateCommanderExp adds, without saving, on each call in test mode; the
    /// inspector shows it only while test mode is on.
    /// </summary>
    [ShowIf("m_TestMode", true)]
    [SerializeField]
    private int m_TextExpCount;

    public void Init()
    {
        if(m_TestMode == false)
        {
            string _commanderID = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.CommanderID;
            CurrentCommanderData = m_CommanderDatabase.GetCommanderByID(_commanderID);

            // The save holds a cumulative total, and the level is derived from it. CurrentExp
            // keeps only the part past that level's threshold: if 350 was earned and the current
            // level needs 300 in total, CurrentExp becomes 350 - 300 = 50.
            int _cumulativeExpEarned = m_CommanderManager.GetCommanderExps(_commanderID);
            CurrentLevel = m_CommanderManager.GetCommanderLevel(_cumulativeExpEarned);

            int _totalExpAtLevel = m_CommanderManager.GetTotalExpNeededForLevel(CurrentLevel);
            CurrentExp = _cumulativeExpEarned - _totalExpAtLevel;
        }

        else
        {
            // Test mode starts at level 0 with no experience and reads nothing from save data.
            CurrentCommanderData = m_TestCommander;
            CurrentLevel = 0;
            CurrentExp = 0;
        }
    }

    private void Update()
    {
        // Space adds test experience only while test mode is on.
        if(Input.GetKeyDown(KeyCode.Space) && m_TestMode)
        {
            CalculateCommanderExp();
        }
    }

    public void CalculateCommanderExp()
    {
        if(m_TestMode)
        {
            int _currentCountValue = m_TextExpCount;

            AddExp(_currentCountValue, false);
        }

        else
        {
            //Get and Count Earned Exp
            int _earnedExp = m_CommanderManager.CountEXP();
            Debug.Log("ExpObtained : "+ _earnedExp);

            // saveExp defaults to true here, so the earned amount is stored.
            AddExp(_earnedExp);
        }
    }

    public void AddExp(int amount, bool saveExp = true)
    {
        // At the cap, incoming experience is dropped and CurrentExp is reset to zero; no events
        // fire and nothing is stored.
        if(IsMaxLevel(CurrentLevel) == false)
        {
            CurrentExp += amount;

            // Example: at level 2 with 80 exp, adding 150 gives 230. If the next level needs 200,
            // the loop subtracts it, leaving 30 at level 3. If the following level needs 100, 30 <
            // 100 and the loop stops.
            int _expNeededForNextLevel = GetExpNeededForNextLevel(CurrentLevel);
            while (IsMaxLevel(CurrentLevel) == false && CurrentExp >= _expNeededForNextLevel)
            {
                CurrentExp -= _expNeededForNextLevel;
                // The pre-increment raises the level before the next threshold is looked up, so
                // the threshold always belongs to the level after the new one.
                _expNeededForNextLevel = GetExpNeededForNextLevel(++CurrentLevel);
                OnLevelChanged?.Invoke(this, EventArgs.Empty);

                // Achievement stats are updated once per level gained, keyed on the saved
                // commander ID rather than CurrentCommanderData; any other ID updates no stat.
                string _commanderName = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.CommanderID;
                if (_commanderName == "commander_knight")
                {
                    MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetStat(TG_Ach_StatEnum.COMMANDER_LEVEL_NUMBER7, CurrentLevel);
                }
                if (_commanderName == "commander_doll")
                {
                    MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetStat(TG_Ach_StatEnum.COMMANDER_LEVEL_MIRABELLA, CurrentLevel);
                }
                if (_commanderName == "commander_succubus")
                {
                    MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetStat(TG_Ach_StatEnum.COMMANDER_LEVEL_LAUVIRA, CurrentLevel);
                }
            }

            OnExpChanged?.Invoke(this, EventArgs.Empty);

            if (saveExp == true)
            {
                // The full added amount is stored, not the leftover, matching Init, which reads
                // the saved value as a cumulative total.
                m_CommanderManager.IncreaseCommanderExp(CurrentCommanderData.commanderID, amount);
            }
        }

        else
        {
            CurrentExp = 0;
        }
    }

    public int GetExpNeededForNextLevel(int level)
    {
        // The cost to leave level n is whatever the manager returns for level n + 1.
        return m_CommanderManager.GetExpNeededForLevel(level + 1);
    }

    public bool IsMaxLevel(int level)
    {
        // Exact equality: a level counts as maxed only when it equals the configured cap.
        return level == m_GameParameters.GetMaxCommanderLevel();
    }
}
