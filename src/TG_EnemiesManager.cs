/*
 * Spawns enemy squads over time from a spawn pattern that is split into chunks, and keeps the
 * enemy base health UI up to date. Awake takes the army and spawn pattern either from the debugger
 * asset or from the battle persistents, then works out the squad delay for the first chunk. Each
 * frame, Update runs a squad timer that trains a squad from the army's list at the enemy base, and
 * a chunk timer that moves to the next chunk. After the last chunk it loops back to the pattern's
 * loop start index. FixedUpdate finds the first enemy base building and feeds its health to the
 * UI, and Update also reads and sets that shared EnemyBase reference.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using Rensarex.FFT;
using UnityEngine;

public class TG_EnemiesManager : MonoBehaviour
{
    #region ------------- PROPERTIES -------------
    [Header("Building")]
    [SerializeField] TG_SO_BuildingRuntimeSets m_BuildingRuntimeSets;
    [ReadOnly]
    [SerializeField] TG_Building m_EnemyBase;
    public TG_Building EnemyBase { get { return m_EnemyBase; } private set { m_EnemyBase = value; } }
    #endregion
    #region ------------- INSPECTOR VARIABLE --------------
    [Header("Chunk Pointer")]
    [ReadOnly]
    [SerializeField] private int m_CurrentChunkIndex;
    [Header("Timer")]
    [ReadOnly]
    [SerializeField] private float m_ChunkTimeCounter;
    [ReadOnly]
    [SerializeField] private float m_SquadTrainDelay;
    [ReadOnly]
    [SerializeField] private float m_SquadTrainDelayCounter;
    [Header("UI")]
    [SerializeField] private TG_BaseHealthUI m_EnemyBaseUI;

    [Header("Others")]
    TG_SO_EnemyArmyData m_CurrentArmyData;
    TG_SO_EnemySpawnPattern m_CurrentSpawnPattern;
    [SerializeField] TG_SO_Persistents m_Persistents;
    [SerializeField] TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;
    [SerializeField] TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod;
    #endregion

    #region ------------ DEBUG ------------
    [Header("Debug")]
    [SerializeField] private TG_SO_BattleSceneDebugger m_BattleSceneDebuger;
    #endregion

    #region ------------- MONOBEHAVIOUR METHOD -------------
    void Awake()
    {
        // In relic debug mode both global stat modifier assets are reset before any chunk timing
        // is computed from them.
        if (m_BattleSceneDebuger.m_Relic_DebugMode)
        {
            m_PlayerGlobalStatsMod.ResetData();
            m_EnemyGlobalStatsMod.ResetData();
        }
        if (m_BattleSceneDebuger.m_EnemyArmy_DebugMode)
        {
            m_CurrentArmyData = m_BattleSceneDebuger.m_EnemyArmy_Value;
        }
        else
        {
            m_CurrentArmyData = m_Persistents.battlePersistents.enemyArmyData;
        }

        // The same army debug flag also selects the spawn pattern, so army and pattern always come
        // from the same source.
        if (m_BattleSceneDebuger.m_EnemyArmy_DebugMode)
        {
            m_CurrentSpawnPattern = m_BattleSceneDebuger.m_EnemySpawnPattern_Value;
        }
        else
        {
            m_CurrentSpawnPattern = m_Persistents.battlePersistents.enemySpawnPattern;
        }
        m_CurrentChunkIndex = 0;
        m_ChunkTimeCounter = 0;
        // Must run after the spawn pattern is chosen, since the delay comes from chunk 0's
        // duration and squad count.
        UpdateSquadSpawnDelay();
        m_SquadTrainDelayCounter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_CurrentArmyData)
        {
            // A zero delay skips training for this chunk, while the chunk timer below still runs.
            if (m_SquadTrainDelay != 0)
            {
                if (m_SquadTrainDelayCounter >= m_SquadTrainDelay)
                {
                    TG_SO_SquadData squad = GetSquadToSpawn();
                    // When no squad is returned the counter is not reset, so selection is tried
                    // again on the next frame.
                    if (squad == null)
                    {
                        Debug.LogWarning(squad);
                    }
                    else
                    {
                        if (!EnemyBase)
                        {
                            // Takes the first enemy base listed in the runtime sets if FixedUpdate
                            // has not assigned one yet.
                            EnemyBase = m_BuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE)[0];
                        }
                        if (squad != null)
                        {
                            TrainSquad(squad, EnemyBase);
                        }
                        m_SquadTrainDelayCounter = 0;
                    }
                }
                else
                {
                    m_SquadTrainDelayCounter += Time.deltaTime;
                }
            }

            // The chunk length is recomputed every frame, so modifier changes stretch or shorten
            // the running chunk, while the squad delay keeps the value set when the chunk began.
            if (m_ChunkTimeCounter >= GetChunkTimer())
            {
                m_CurrentChunkIndex++;
                // After the last chunk, play resumes at LoopStartIndex; with 5 chunks and
                // LoopStartIndex 2 the order is 0, 1, 2, 3, 4, 2, 3, 4 and so on.
                if (m_CurrentChunkIndex == m_CurrentSpawnPattern.EnemySpawnChunks.Count)
                {
                    m_CurrentChunkIndex = m_CurrentSpawnPattern.LoopStartIndex;
                }
                UpdateSquadSpawnDelay();
                m_ChunkTimeCounter = 0;
            }
            else
            {
                m_ChunkTimeCounter += Time.deltaTime;
            }
        }
    }

    void FixedUpdate()
    {
        if (EnemyBase)
        {
            if (EnemyBase.IsDisabled())
            {
                // A disabled base is shown as 0 of 0 health.
                m_EnemyBaseUI.UpdateHealth(0, 0);
            }
            else
            {
                m_EnemyBaseUI.UpdateHealth(EnemyBase.GetCurrentHealth(), EnemyBase.GetMaxHealth());
            }
        }
        else
        {
            if (m_BuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE).Count > 0)
            {
                EnemyBase = m_BuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE)[0];
                // The UI is initialised only once, when the base is first found; later physics
                // steps only update it.
                m_EnemyBaseUI.Init(null, EnemyBase.GetCurrentHealth(), EnemyBase.GetMaxHealth());
            }
        }
    }
    #endregion

    #region ------------- SPAWN PRIVATE METHOD -------------
    void UpdateSquadSpawnDelay()
    {
        // On an out-of-range index the error is logged and the previous delay is kept.
        if (m_CurrentChunkIndex >= m_CurrentSpawnPattern.EnemySpawnChunks.Count)
        {
            Debug.Log("m_CurrencChunkIndex : " + m_CurrentChunkIndex);
            Debug.Log("m_CurrentArmyData.SpawnPattern.EnemySpawnChunks.Count : " + m_CurrentSpawnPattern.EnemySpawnChunks.Count);
            Debug.LogError("PROBLEMS WITH CHUNK INDEX");
            return;
        }

        float squadToSpawn = m_CurrentSpawnPattern.EnemySpawnChunks[m_CurrentChunkIndex].SquadToSpawn;
        if (squadToSpawn > 0)
        {
            // Spreads the chunk's squads evenly: a 12 second chunk with 4 squads gives one squad
            // every 3 seconds.
            m_SquadTrainDelay = GetChunkTimer() / squadToSpawn;
        }
        else
        {
            m_SquadTrainDelay = 0;
        }

    }

    /// <summary>
    /// Gives the current chunk's length in seconds: the flat bonuses from both modifier assets are
    /// added first, then the result is divided by one plus the summed multipliers. For example,
    /// base 10, flat +2 and multipliers totalling 0.5 give 12 / 1.5 = 8 seconds, clamped to 0.02 to
    /// 9999.
    /// </summary>
    float GetChunkTimer()
    {
        float baseChunkDuration = m_CurrentSpawnPattern.EnemySpawnChunks[m_CurrentChunkIndex].ChunkDuration;
        float increaseChunkTimeMod = (m_PlayerGlobalStatsMod.IncreaseChunkTimeMod + m_EnemyGlobalStatsMod.IncreaseChunkTimeMod);
        float tempChunkDuration = baseChunkDuration + increaseChunkTimeMod;

        float multiplyChunkTimeMod = (m_PlayerGlobalStatsMod.MultiplyChunkTimeMod + m_EnemyGlobalStatsMod.MultiplyChunkTimeMod);
        return Mathf.Clamp(tempChunkDuration / (1 + multiplyChunkTimeMod), 0.02f, 9999);
    }

    /// <summary>
    /// Picks a squad from the army list using the index the current chunk returns; an index of -1
    /// means nothing to spawn, and null is returned.
    /// </summary>
    TG_SO_SquadData GetSquadToSpawn()
    {
        int squadSpawnIndex = m_CurrentSpawnPattern.EnemySpawnChunks[m_CurrentChunkIndex].GetSquadToSpawnIndex();
        if (squadSpawnIndex == -1) {
            return null;
        }
        int counterEscapeLoop = 0;
        // Indices past the end of the army's squad list are drawn again from the chunk; after more
        // than five redraws the index is forced to 0, the first squad.
        while (squadSpawnIndex >= m_CurrentArmyData.SquadList.Count)
        {
            squadSpawnIndex = m_CurrentSpawnPattern.EnemySpawnChunks[m_CurrentChunkIndex].GetSquadToSpawnIndex();
            counterEscapeLoop++;
            if (counterEscapeLoop > 5)
            {
                squadSpawnIndex = 0;
            }
        }
        return m_CurrentArmyData.SquadList[squadSpawnIndex];
    }

    void TrainSquad(TG_SO_SquadData squadData, TG_Building building)
    {
        var spawnPosition = building.transform.position;
        if (gameObject)
        {
            // Spawns through the TG_SquadManager singleton at the building's position and passes
            // the building along.
            MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSquad(squadData, building, spawnPosition, null, null);
        }
    }

    #endregion
}
