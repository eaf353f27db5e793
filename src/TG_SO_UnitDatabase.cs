/*
 * Holds a list of unit data assets and a folder path, with an inspector button that removes null
 * entries from the list.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "UnitDatabase", menuName = "Database/Unit Database")]
public class TG_SO_UnitDatabase : ScriptableObject
{
    public string unitDataFolderPath;
    public List<TG_SO_UnitData> unitListDatabase;

    [Button("Clean Null Unit From Database")]
    public void CleanUnitDatabase()
    {
        // Walks backwards so each RemoveAt shifts only entries already checked. Unity's overloaded
        // == also counts references to deleted assets as null.
        for (int i = unitListDatabase.Count - 1; i >= 0; i--)
        {
            if (unitListDatabase[i] == null)
            {
                unitListDatabase.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself, so the caller's changes alter the database.
    /// </summary>
    public List<TG_SO_UnitData> GetUnitDataList()
    {
        return unitListDatabase;
    }
}
