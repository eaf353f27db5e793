/*
 * Keeps a list of commander data assets and looks them up by ID or by name with a linear scan that
 * returns the first match. It can also hand out a copy of the list or the names in list order. The
 * inspector context-menu command removes empty slots from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "TG_SO_CommanderDatabase", menuName = "Database/Commander Database")]
public class TG_SO_CommanderDatabase : ScriptableObject
{
    [SerializeField] private string commanderDataFolderPath;
    [SerializeField] private List<TG_SO_CommanderData> m_CommanderDataList = null;

    [ContextMenu("Clean Commander Database")]
    public void CleanCommanderDatabase()
    {
        // Walks backwards so that RemoveAt does not shift an unvisited entry into the current
        // index. For example, with nulls at 1 and 2, forward iteration would skip the second one.
        for (int i = m_CommanderDataList.Count - 1; i >= 0; i--)
        {
            if (m_CommanderDataList[i] == null)
            {
                m_CommanderDataList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Uses ordinal string equality. When several entries share an ID, the earliest in the list
    /// wins, and null is returned when none match.
    /// </summary>
    public TG_SO_CommanderData GetCommanderByID(string id)
    {
        foreach (TG_SO_CommanderData so_CommanderData in m_CommanderDataList)
        {
            if (so_CommanderData.commanderID == id)
            {
                return so_CommanderData;
            }
        }

        return null;
    }

    public List<TG_SO_CommanderData> GetAllCommanderData()
    {
        // Returns a new list holding the same asset references. Adding to or removing from the
        // result leaves the database's own list unchanged.
        return new List<TG_SO_CommanderData>(m_CommanderDataList);
    }

    public TG_SO_CommanderData GetCommanderDataByName(string name)
    {
        foreach (TG_SO_CommanderData so_CommanderData in m_CommanderDataList)
        {
            if (so_CommanderData.commanderName == name)
            {
                return so_CommanderData;
            }
        }

        return null;
    }

    /// <summary>
    /// Yields one name per entry in list order, so an index in this list lines up with an index in
    /// GetAllCommanderData.
    /// </summary>
    public List<string> GetCommanderNameStringList()
    {
        List<string> newStringList = new List<string>();

        foreach (TG_SO_CommanderData so_CommanderData in m_CommanderDataList)
        {
            newStringList.Add(so_CommanderData.commanderName);
        }

        return newStringList;
    }
}
