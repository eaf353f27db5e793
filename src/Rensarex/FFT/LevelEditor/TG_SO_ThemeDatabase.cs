/*
 * Holds an editable list of theme assets and finds one by name with a linear scan. The first entry
 * whose theme name matches wins, null or destroyed entries are skipped, and null comes back when
 * nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rensarex.FFT.LevelEditor
{
    [CreateAssetMenu(fileName = "ThemeDatabase", menuName = "Database/Level Editor/Theme Database")]
    public class TG_SO_ThemeDatabase : ScriptableObject
    {
        // the first theme is the default one
        [SerializeField] private List<TG_SO_ThemeData> m_DataList = new List<TG_SO_ThemeData>();

        public List<TG_SO_ThemeData> DataList { get => m_DataList; private set => m_DataList = value; }

        public TG_SO_ThemeData GetDataByName(string themeName)
        {
            for (int i = 0; i < m_DataList.Count; i++)
            {
                if (m_DataList[i] && m_DataList[i].ThemeName == themeName)
                {
                    return m_DataList[i];
                }
            }

            return null;
        }
    }
}
