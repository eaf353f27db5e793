/*
 * Serializable list of per-achievement records, each an ID, an unlocked flag and an integer stat,
 * with the whole class marked obsolete.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
[System.Obsolete("NOT USED YET")]
public class TG_Ach_SaveData
{
    [SerializeField] List<Data> m_DataList = new List<Data>();
    public List<Data> DataList { get => m_DataList; set => m_DataList = value; }

    [System.Serializable]
    public class Data
    {
        public int m_DataID;
        public bool m_IsUnlocked;
        public int m_Stat;

        public Data(int dataID, bool isUnloncked, int stat)
        {
            m_DataID = dataID;
            m_IsUnlocked = isUnloncked;
            m_Stat = stat;
        }
    }
}
