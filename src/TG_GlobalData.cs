/*
 * Holds data kept across runs: the squad, spell and relic ids the player has seen, and an
 * experience total for each commander id. The seen lists only grow, and each id is stored at most
 * once. Commander entries are found by a linear search on the id. InitCommander and
 * AddCommanderEXP create missing entries, while GetCommanderEXP only reads.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_GlobalData
{
    [SerializeField] public string versionNumber;

    #region Seen Cards
    // Compendium
    [SerializeField] List<string> m_SeenSquadID = new List<string>();
    [SerializeField] List<string> m_SeenSpellID = new List<string>();
    [SerializeField] List<string> m_SeenRelicID = new List<string>();

    public void AddSquadIDToSeen(string squadID)
    {
        // Contains scans the whole list, so each call takes time in proportion to its length. The
        // other two seen lists follow the same pattern.
        if (!m_SeenSquadID.Contains(squadID))
        {
            m_SeenSquadID.Add(squadID);
        }
    }
    public void AddSpellIDToSeen(string spellID)
    {
        if (!m_SeenSpellID.Contains(spellID))
        {
            m_SeenSpellID.Add(spellID);
        }
    }
    public void AddRelicIDToSeen(string relicID)
    {
        if (!m_SeenRelicID.Contains(relicID))
        {
            m_SeenRelicID.Add(relicID);
        }
    }
    #endregion //Seen Cards

    #region Commanders
    [SerializeField] List<CommanderStats> m_CommanderSaveData = new List<CommanderStats>();

    [System.Serializable]
    public class CommanderStats
    {
        public int _commmanderEXP = 0;
        public string _commanderID = "";

        public CommanderStats(string commanderID, int commanderEXP)
        {
            _commanderID = commanderID;
            _commmanderEXP = commanderEXP;
        }
    }

    public void InitCommander(string commanderID)
    {
        // Recreates the list if it is null, so the loop below cannot throw. The same guard opens
        // each of the other commander methods.
        if (m_CommanderSaveData == null)
        {
            m_CommanderSaveData = new List<CommanderStats>();
        }

        foreach (CommanderStats commanderStats in m_CommanderSaveData)
        {
            if (commanderStats._commanderID == commanderID)
            {
                // An existing entry keeps its experience, so calling this again never resets a
                // commander.
                return;
            }
        }

        m_CommanderSaveData.Add(new CommanderStats(commanderID, 0));
    }

    /// <summary>
    /// Adds to an existing total, or starts a new entry at the given amount. For a new id, adding
    /// 50 and then 20 leaves 70.
    /// </summary>
    public void AddCommanderEXP(string commanderID, int commanderEXP)
    {
        if (m_CommanderSaveData == null)
        {
            m_CommanderSaveData = new List<CommanderStats>();
        }

        foreach (CommanderStats commanderStats in m_CommanderSaveData)
        {
            if (commanderStats._commanderID == commanderID)
            {
                commanderStats._commmanderEXP += commanderEXP;
                return;
            }
        }

        m_CommanderSaveData.Add(new CommanderStats(commanderID, commanderEXP));
    }

    public int GetCommanderEXP(string commanderID)
    {
        if (m_CommanderSaveData == null)
        {
            m_CommanderSaveData = new List<CommanderStats>();
        }

        foreach (CommanderStats commanderStats in m_CommanderSaveData)
        {
            if (commanderStats._commanderID == commanderID)
            {
                return commanderStats._commmanderEXP;
            }
        }

        // An unknown id reads as 0, and no entry is created for it.
        return 0;
    }
    #endregion //Commanders
}
