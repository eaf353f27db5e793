/*
 * A ScriptableObject list of boss assets that can be searched by ID or by display name, or turned
 * into a list of names. Both lookups scan in list order and return the first match, or null when
 * nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TG_SO_BossDatabase", menuName = "Data/Boss Database")]
public class TG_SO_BossDatabase : ScriptableObject
{
    [SerializeField]
    private List<TG_SO_Boss> m_BossList;

    public List<TG_SO_Boss> BossList
    {
        get { return m_BossList; }
        set { m_BossList = value; }
    }

    /// <summary>
    /// Each lookup is a linear scan, so duplicate IDs or names resolve to the earliest entry.
    /// </summary>
    public TG_SO_Boss GetBossDataByID(string id)
    {
        foreach (TG_SO_Boss item in m_BossList)
        {
            if (item.BossID == id)
            {
                return item;
            }
        }
        return null;
    }

    public TG_SO_Boss GetBossDataByName(string name)
    {
        foreach (TG_SO_Boss item in m_BossList)
        {
            if (item.BossName == name)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new list in the same order as BossList, so a name's index matches its boss's
    /// index.
    /// </summary>
    public List<string> GetBossNameStringList()
    {
        List<string> listString = new List<string>();

        foreach (TG_SO_Boss bossdata in BossList)
        {
            listString.Add(bossdata.BossName);
        }

        return listString;
    }

}
