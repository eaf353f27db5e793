/*
 * Looks up TG_BattleData entries by ID or by a seeded uniform draw among the random battles of a
 * biome and optional tier. The global generator state is saved before the draw and restored after
 * it. The type is marked obsolete in favour of TG_SO_BattleDataList.
 */
#region

using System;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

#endregion

// ====================================================================

[Obsolete("Use TG_SO_BattleDataList")]
public class TG_SO_BattleDatabase : ScriptableObject
{
    #region FIELDS

    [SerializeField] List<TG_BattleData> m_BattleDataList;

    #endregion //FIELDS


    #region PROPERTIES

    public List<TG_BattleData> BattleDataList { get => m_BattleDataList; set => m_BattleDataList = value; }

    #endregion //PROPERTIES


    #region METHODS

    public TG_BattleData GetRandomBattleData(int randomSeed, int tier, TG_Biome.Biome biome)
    {
        var prvState = Random.state;
        Random.InitState(randomSeed);

        var availableBattleData = new List<TG_BattleData>();
        foreach (var battleData in BattleDataList)
        {
            if (battleData.biome == biome && battleData.isRandomBattle)
            {
                // A tier above zero must match exactly; otherwise any tier qualifies.
                if (tier > 0)
                {
                    if (battleData.tier == tier)
                        availableBattleData.Add(battleData);
                }
                else
                {
                    availableBattleData.Add(battleData);
                }
            }
        }

        // Every candidate has an equal chance here; unlike TG_SO_BattleDataList, no weights are
        // used.
        var randomIndex = Random.Range(0, availableBattleData.Count);

        Random.state = prvState;
        // With no candidates there is no valid index, so this throws instead of returning null.
        return availableBattleData[randomIndex];
    }

    /// <summary>
    /// The first entry with a matching ID wins; null if none matches.
    /// </summary>
    public TG_BattleData GetBattleDataByID(string id)
    {
        foreach (var battleData in BattleDataList)
        {
            if (battleData.battleID == id)
                return battleData;
        }

        return null;
    }
    
    #endregion //METHODS
}

// ====================================================================
