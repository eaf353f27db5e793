/*
 * Holds the authoring data for one battle: its ID, biome, tier, objectives and relics, plus pools
 * of maps, enemy armies and spawn patterns. Pool entries are picked from an integer seed, so with
 * unchanged pools the same seed gives the same pick. The shared UnityEngine.Random state is saved
 * before each draw and restored after it. RandomWeight feeds the weighted battle pick in
 * TG_SO_BattleDataList.
 */
#region

using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Rensarex.FFT.IsometricCamera;
using UnityEngine;
using Random = UnityEngine.Random;

#endregion

// ====================================================================

[CreateAssetMenu(fileName = "BattleData", menuName = "Data/BattleData")]
public class TG_SO_BattleData : ScriptableObject
{
    #region FIELDS

    [BoxGroup("Battle Data")]
    [BoxGroup("Battle Data/Identifier")] [SerializeField]
    string m_BattleID = default;

    [BoxGroup("Battle Data/Identifier")] [SerializeField]
    bool m_IsRandomBattle = default;

    /// <summary>
    /// Shown only for random battles; the inline Default button runs CalculateRandomWeight. Zero is
    /// treated as unset and replaced by the RandomWeight getter.
    /// </summary>
    [BoxGroup("Battle Data/Identifier")]
    [InlineButton("CalculateRandomWeight", "Default")]
    [SerializeField]
    [ShowIf("m_IsRandomBattle")]
    int m_RandomWeight = 0;

    [BoxGroup("Battle Data/Identifier")] [SerializeField]
    TG_Biome.Biome m_Biome = default;

    [BoxGroup("Battle Data/Identifier")] [SerializeField] [MinValue(1)]
    int m_Tier = default;

    [BoxGroup("Battle Data/Objectives")] [SerializeField]
    List<TG_SO_BattleObjective> m_ObjectiveList = new List<TG_SO_BattleObjective>();

    /// <summary>
    /// Pairs a relic asset with a count; the constructor throws ArgumentNullException for a null
    /// relic but accepts any count.
    /// </summary>
    [Serializable]
    public class Relic
    {
        [SerializeField] TG_SO_RelicData m_RelicData;
        [SerializeField] int m_RelicCount;

        public Relic(TG_SO_RelicData relicData, int relicCount)
        {
            m_RelicData = relicData ?? throw new ArgumentNullException(nameof(relicData));
            m_RelicCount = relicCount;
        }

        public TG_SO_RelicData RelicData { get => m_RelicData; private set => m_RelicData = value; }
        public int RelicCount { get => m_RelicCount; private set => m_RelicCount = value; }
    }

    [BoxGroup("Battle Data/Relics")] [SerializeField]
    List<Relic> m_RelicDataList = new List<Relic>();

    [BoxGroup("Battle Data/Random Elements")] [SerializeField]
    List<TG_SO_MapData> m_MapDataList = new List<TG_SO_MapData>();

    [BoxGroup("Battle Data/Random Elements")] [SerializeField]
    List<TG_SO_EnemyArmyData> m_ArmyDataList = new List<TG_SO_EnemyArmyData>();

    [BoxGroup("Battle Data/Random Elements")] [SerializeField]
    List<TG_SO_EnemySpawnPattern> m_SpawnPatternList = new List<TG_SO_EnemySpawnPattern>();
    
    #endregion //FIELDS


    #region PROPERTIES

    public string BattleID { get => m_BattleID; set => m_BattleID = value; }
    public bool IsRandomBattle { get => m_IsRandomBattle; set => m_IsRandomBattle = value; }

    public int RandomWeight
    {
        get
        {
            // Filled lazily with the product of the three pool sizes, e.g. 2 maps, 3 armies and 1
            // pattern give 6; if any pool is empty the product stays 0 and is recomputed on each
            // read.
            if (m_RandomWeight == 0)
                m_RandomWeight = MapDataList.Count * ArmyDataList.Count * SpawnPatternList.Count;

            return m_RandomWeight;
        }
        set => m_RandomWeight = value;
    }

    public TG_Biome.Biome Biome { get => m_Biome; set => m_Biome = value; }
    public int Tier { get => m_Tier; set => m_Tier = value; }
    public List<TG_SO_BattleObjective> ObjectiveList { get => m_ObjectiveList; set => m_ObjectiveList = value; }
    public List<Relic> RelicDataList { get => m_RelicDataList; set => m_RelicDataList = value; }
    public List<TG_SO_MapData> MapDataList { get => m_MapDataList; set => m_MapDataList = value; }
    public List<TG_SO_EnemyArmyData> ArmyDataList { get => m_ArmyDataList; set => m_ArmyDataList = value; }
    public List<TG_SO_EnemySpawnPattern> SpawnPatternList { get => m_SpawnPatternList; set => m_SpawnPatternList = value; }

    #endregion //PROPERTIES


    #region METHODS

    /// <summary>
    /// Draws one index over the map pool's size and uses it in all three pools. Entries are
    /// therefore paired by position, and the army and pattern pools need at least as many entries
    /// as the map pool or a lookup throws.
    /// </summary>
    public void GetRandomBattleElements(int randomSeed, out TG_SO_MapData mapData, out TG_SO_EnemyArmyData armyData,
        out TG_SO_EnemySpawnPattern spawnPattern)
    {
        // Saved so that seeding here leaves the random sequence seen by other code unchanged after
        // this call.
        var prvState = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomSeed);
        var randomIndex = Random.Range(0, MapDataList.Count);

        // Restored before any list lookup, so a lookup that throws still leaves the global state
        // intact.
        UnityEngine.Random.state = prvState;
        mapData = MapDataList[randomIndex];
        armyData = ArmyDataList[randomIndex];
        spawnPattern = SpawnPatternList[randomIndex];
    }

    /// <summary>
    /// Same seeded draw over the map pool alone; an empty pool has no valid index and the lookup
    /// throws.
    /// </summary>
    public TG_SO_MapData GetRandomMapData(int randomSeed)
    {
        var prvState = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomSeed);
        var randomIndex = Random.Range(0, MapDataList.Count);

        UnityEngine.Random.state = prvState;
        return MapDataList[randomIndex];
    }

    public TG_SO_EnemyArmyData GetRandomArmyData(int randomSeed)
    {
        var prvState = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomSeed);
        var randomIndex = Random.Range(0, ArmyDataList.Count);

        UnityEngine.Random.state = prvState;
        return ArmyDataList[randomIndex];
    }

    public TG_SO_EnemySpawnPattern GetRandomSpawnPattern(int randomSeed)
    {
        var prvState = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomSeed);
        var randomIndex = Random.Range(0, SpawnPatternList.Count);

        UnityEngine.Random.state = prvState;
        return SpawnPatternList[randomIndex];
    }
    
    /// <summary>
    /// Recomputes the default weight; a zero result is still treated as unset by the getter.
    /// </summary>
    public void CalculateRandomWeight() 
    {
        RandomWeight = MapDataList.Count * ArmyDataList.Count * SpawnPatternList.Count;
    }
    

    #endregion //METHODS
}

// ====================================================================
//                               END OF FILE 
