/*
 * A ScriptableObject that holds a list of model data assets and looks one up by ID. The folder
 * string is plain public data with no logic attached.
 */
using System.Collections.Generic;
using Rensarex.FFT.LevelEditor;
using UnityEngine;

[CreateAssetMenu(fileName = "ModelDataDatabase", menuName = "Database/Building/Model Data Database")]
public class TG_SO_ModelDataDatabase : ScriptableObject
{
    public string ModelDataFolder;

    public List<TG_SO_ModelData> m_ModelDataList;

    /// <summary>
    /// Scans by index, returns the first entry whose ID matches, and returns null when nothing
    /// matches.
    /// </summary>
    public TG_SO_ModelData GetModelSOByID(string id)
    {
        for (int i = 0; i < m_ModelDataList.Count; i++)
        {
            if (m_ModelDataList[i].ID == id)
            {
                return m_ModelDataList[i];
            }
        }
        return null;
    }
}
