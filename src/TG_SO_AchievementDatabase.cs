/*
 * Asset holding the list of achievement data, with lookups by ID, by achievement enum or by stat
 * type. Each lookup is a linear scan in list order.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This should be similar to TG_RelicDatabase
/// </summary>

[CreateAssetMenu(menuName = "Data/Achievement/Database", fileName = "AchievementDatabase")]
public class TG_SO_AchievementDatabase : ScriptableObject
{
    [SerializeField, InlineEditor(InlineEditorModes.GUIOnly)] List<TG_SO_AchievementData> m_AchievementDataList = new List<TG_SO_AchievementData>();
    public List<TG_SO_AchievementData> DataList { get => m_AchievementDataList; set => m_AchievementDataList = value; }

    public TG_SO_AchievementData GetDataByID(int ID)
    {
        for (int i = 0; i < DataList.Count; i++)
        {
            // The first match in list order wins if IDs repeat, and the method returns null when
            // nothing matches.
            if(DataList[i].AchievementID == ID)
            {
                return DataList[i];
            }
        }
        return null;
    }

    public int GetDataIDByEnum(TG_AchievementEnum  achievementEnum)
    {
        for (int i = 0; i < DataList.Count; i++)
        {
            if (DataList[i].AchievementEnum == achievementEnum)
            {
                return DataList[i].AchievementID;
            }
        }
        // -1 means no entry uses that enum.
        return -1;
    }

    public List<int> GetDataIDsByStatType(TG_Ach_StatEnum statType , int statValue)
    {
        List<int> l_AchDataIDList = new List<int>();

        for (int i = 0; i < DataList.Count; i++)
        {
            // Includes every entry of that stat type whose threshold is at or below the given
            // value. With thresholds 5, 10 and 20 and a value of 12, the IDs for 5 and 10 come
            // back.
            if (DataList[i].StatType == statType && DataList[i].StatValue <= statValue)
            {
                l_AchDataIDList.Add( DataList[i].AchievementID);
            }
        }

        return l_AchDataIDList;
    }

    /// <summary>
    /// Ignores thresholds and returns the IDs of all entries for the stat type, or an empty list if
    /// there are none.
    /// </summary>
    public List<int> GetDataIDsByStatType(TG_Ach_StatEnum statType)
    {
        List<int> l_AchDataIDList = new List<int>();

        for (int i = 0; i < DataList.Count; i++)
        {
            if (DataList[i].StatType == statType)
            {
                l_AchDataIDList.Add(DataList[i].AchievementID);
            }
        }

        return l_AchDataIDList;
    }
}
