/*
 * A ScriptableObject that keeps a list of additional entity assets and finds one by its
 * AddEntityID. The folder string is plain public data with no logic attached.
 */
using System.Collections.Generic;
using Rensarex.FFT.LevelEditor;
using UnityEngine;

[CreateAssetMenu(fileName = "BuildingAddEntityDatabase", menuName = "Database/Building/Add Entity Database")]
public class TG_SO_BuildingAddEntityDatabase : ScriptableObject
{
    public string BuildingDataFolder;

    public List<TG_SO_AdditionalEntity> m_AdditionalEntityList;

    /// <summary>
    /// Scans in list order, returns the first entry with a matching ID, and returns null when none
    /// matches.
    /// </summary>
    public TG_SO_AdditionalEntity GetBuildingEntityByID(string entityID)
    {
        foreach (TG_SO_AdditionalEntity item in m_AdditionalEntityList)
        {
            if (item.AddEntityID == entityID)
            {
                return item;
            }
        }
        return null;
    }

}
