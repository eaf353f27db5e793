/*
 * Defines spawn chunks, which are timed segments that each pick squads by weighted random choice,
 * and a pattern asset that orders those chunks with a loop start index. Each weight becomes a
 * cumulative range. With weights [2,5,3] the ranges are 0–2, 2–7 and 7–10, and the total is 10.
 * GetSquadToSpawnIndex draws an integer in [0, last max) and returns the first slot whose range
 * contains it. Ranges are rebuilt in the constructor and whenever the weight list is edited in the
 * inspector.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class TG_EnemySpawnChunk
{
    /// <summary>
    /// Sum of all weights, shown read-only in the inspector and rewritten by each range rebuild.
    /// </summary>
    [BoxGroup("CHUNK PROPERTIES"), SerializeField, ReadOnly] private int m_TotalWeight = 0;
    [BoxGroup("CHUNK PROPERTIES"), SerializeField] private int m_SquadToSpawn = 3;
    [BoxGroup("CHUNK PROPERTIES"), SerializeField, OnValueChanged("ReCalculateWeight", includeChildren: true)]
    private List<TG_WeightRandom> m_SquadSpawnWeights = new List<TG_WeightRandom>();
    [BoxGroup("CHUNK PROPERTIES"), SerializeField] private float m_ChunkDuration = 10.0f;
    public int SquadToSpawn { get => m_SquadToSpawn; }
    public float ChunkDuration { get => m_ChunkDuration; private set => m_ChunkDuration = value; }

    public TG_EnemySpawnChunk(int m_SquadToSpawn, float chunkDuration, List<int> weights)
    {
        this.m_SquadToSpawn = m_SquadToSpawn;
        this.ChunkDuration = chunkDuration;

        m_TotalWeight = 0;
        for (int i = 0; i < weights.Count; i++)
        {
            // Each new range starts where the previous one ended, so the ranges tile from 0 to the
            // running total.
            TG_MinMax newWeightRange = new TG_MinMax(m_TotalWeight, m_TotalWeight + weights[i]);
            TG_WeightRandom weightRandom = new TG_WeightRandom(weights[i], newWeightRange);
            m_TotalWeight += weights[i];
            m_SquadSpawnWeights.Add(weightRandom);
        }
    }

    public int GetSquadToSpawnIndex()
    {
        // The last range's upper bound equals the total weight once the ranges have been rebuilt.
        int maxNumber = (int)m_SquadSpawnWeights[m_SquadSpawnWeights.Count - 1].WeightRange.maxValue;

        // Returns -1 as a "spawn nothing" signal when every weight is zero or the chunk spawns no
        // squads.
        if (maxNumber == 0 || m_SquadToSpawn == 0)
        {
            return -1;
        }

        // The integer overload of Random.Range excludes its maximum. With a total of 10 this draws
        // 0 to 9.
        int randomNumber = UnityEngine.Random.Range(0, maxNumber);
        for (int i = 0; i < m_SquadSpawnWeights.Count; i++)
        {
            if (m_SquadSpawnWeights[i].IsValueInRange(randomNumber))
            {
                return i;
            }
        }

        // Reached only if no range claims the drawn number, and then it falls back to the first
        // slot.
        return 0;
    }

    /// <summary>
    /// Rebuilds every range from the current weights in order, replacing each element with a new
    /// TG_WeightRandom.
    /// </summary>
    public void ReCalculateWeight()
    {
        m_TotalWeight = 0;
        for (int i = 0; i < m_SquadSpawnWeights.Count; i++)
        {
            int weight = m_SquadSpawnWeights[i].Weight;
            TG_MinMax newWeightRange = new TG_MinMax(m_TotalWeight, m_TotalWeight + weight);
            m_SquadSpawnWeights[i] = new TG_WeightRandom(weight, newWeightRange);
            m_TotalWeight += weight;
        }
    }
}

[CreateAssetMenu(fileName = "EnemySpawnPattern", menuName = "Data/Enemy/SpawnPattern")]
public class TG_SO_EnemySpawnPattern : ScriptableObject
{
    [SerializeField] private string m_PaternId = "";
    [SerializeField] private string m_PaternName = "";
    /// <summary>
    /// Index of the chunk that playback returns to after the last chunk.
    /// </summary>
    [SerializeField] private int m_LoopStartIndex;
    [SerializeField] private List<TG_EnemySpawnChunk> m_EnemySpawnChunks = new List<TG_EnemySpawnChunk>();


    public string PaternId => m_PaternId;
    public string PaternName => m_PaternName;
    public int LoopStartIndex => m_LoopStartIndex;
    public List<TG_EnemySpawnChunk> EnemySpawnChunks => m_EnemySpawnChunks;

    /// <summary>
    /// Assigns the chunk list by reference, without copying it.
    /// </summary>
    public void InitializeData(string m_PaternId, string m_PaternName, int m_LoopStartIndex, List<TG_EnemySpawnChunk> m_EnemySpawnChunks)
    {
        this.m_PaternId = m_PaternId;
        this.m_PaternName = m_PaternName;
        this.m_LoopStartIndex = m_LoopStartIndex;
        this.m_EnemySpawnChunks = m_EnemySpawnChunks;
    }
}
