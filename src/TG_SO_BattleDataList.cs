/*
 * Holds the battle assets and returns one either by ID or by a seeded, weighted draw. The draw
 * picks among the random battles of a biome and, optionally, a tier. Each candidate's RandomWeight
 * becomes a consecutive range, and one random number picks the range it falls in.
 */
#region

using UnityEngine;
using System.Collections.Generic;
using System;
using Sirenix.OdinInspector;
using Random = UnityEngine.Random;

#endregion

// ====================================================================

[CreateAssetMenu(fileName = "BattleDatabase", menuName = "Database/Battle Database")]
public class TG_SO_BattleDataList : ScriptableObject
{
    #region FIELDS

    [InlineEditor] [SerializeField] List<TG_SO_BattleData> m_DataList = new List<TG_SO_BattleData>();

    #endregion //FIELDS


    #region PROPERTIES

    public List<TG_SO_BattleData> DataList { get => m_DataList; set => m_DataList = value; }

    #endregion //PROPERTIES


    #region METHODS

    public TG_SO_BattleData GetRandomBattleData(int randomSeed, int tier, TG_Biome.Biome biome)
    {
        var prvState = Random.state;
        Random.InitState(randomSeed);

        var availableBattleData = new List<TG_SO_BattleData>();
        foreach (var battleData in m_DataList)
        {
            if (battleData.Biome == biome && battleData.IsRandomBattle)
            {
                // A tier above zero requires an exact match; zero or a negative tier accepts every
                // tier.
                if (tier > 0)
                {
                    if (battleData.Tier == tier)
                        availableBattleData.Add(battleData);
                }
                else
                {
                    availableBattleData.Add(battleData);
                }
            }
        }
        
        //Calculate bound
        var boundPointer = 0;
        var randomNum = 0;
        var boundList = new List<TG_MinMax>();
        // Builds half-open ranges from running totals, e.g. weights 6, 2 and 4 give [0,6), [6,8)
        // and [8,12) with a total of 12, so a draw of 7 selects the second battle. A weight of 0
        // gives an empty range that is never chosen.
        for (int i = 0; i < availableBattleData.Count; i++)
        {
            int minValue = boundPointer;
            boundPointer += availableBattleData[i].RandomWeight;
            int maxValue = boundPointer;

            boundList.Add(new TG_MinMax(minValue, maxValue));
        }

        randomNum = Random.Range(0, boundPointer);
        // Restored right after the single draw; the range search needs no further random numbers.
        Random.state = prvState;
        
        for (int i = 0; i < boundList.Count; i++)
        {
            if (randomNum >= boundList[i].minValue &&
                randomNum < boundList[i].maxValue)
            {
                return availableBattleData[i];
            }
        }

        // Reached when no candidate matched or every weight was zero, so callers must handle null.
        return null;
    }

    /// <summary>
    /// Linear search returning the first battle with that ID, or null; with duplicate IDs the
    /// earlier entry wins.
    /// </summary>
    public TG_SO_BattleData GetBattleDataByID(string id)
    {
        foreach (var battleData in DataList)
        {
            if (battleData.BattleID == id)
                return battleData;
        }

        return null;
    }

    #endregion //METHODS
}

// ====================================================================
