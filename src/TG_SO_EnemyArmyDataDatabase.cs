/*
 * Holds enemy army assets and finds one by ArmyID, returning the first match in list order or
 * null. The context-menu command deletes empty slots, iterating from the end so removals do not
 * skip entries.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyArmyDataDatabase", menuName = "Database/EnemyArmyDatabase")]
public class TG_SO_EnemyArmyDataDatabase : ScriptableObject
{
    public string enemiesDataFolderPath;
    [SerializeField] private List<TG_SO_EnemyArmyData> enemyArmyDataList;

    [ContextMenu("Clean Enemy Army Database")]
    public void CleanEnemyArmyDatabase()
    {
        for (int i = enemyArmyDataList.Count - 1; i >= 0; i--)
        {
            if (enemyArmyDataList[i] == null)
            {
                enemyArmyDataList.RemoveAt(i);
            }
        }
    }

    public TG_SO_EnemyArmyData GetEnemyArmyDataByID(string id)
    {
        foreach (TG_SO_EnemyArmyData enemyData in enemyArmyDataList)
        {
            if (enemyData.ArmyID == id)
            {
                return enemyData;
            }
        }

        return null;
    }
}
