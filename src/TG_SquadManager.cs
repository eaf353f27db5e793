/*
 * Spawns squads from two object pools, one for the player side and one for the enemy side, and
 * places them on the active map grid. Each public spawn method only starts a coroutine. All three
 * coroutines share the m_IsSpawning flag, so spawns run one at a time with a half-second gap after
 * each. A coroutine takes an object from the matching pool, activates it, names it and positions
 * it. It then converts the position to a grid index using the active map's width and grid size,
 * and passes everything to the squad's Init.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Rensarex.FFT;
using Rensarex.FFT.LevelEditor;
using Sirenix.OdinInspector;

/// <summary>
/// Squad Manager Singleton.
/// Spawn squad game object from selected squad data
/// </summary>
public class TG_SquadManager : MyTools_GenericSingleton<TG_SquadManager>
{
    #region pooling

    /// <summary>
    /// Parent transform given to both poolers when they are filled in Awake.
    /// </summary>
    [SerializeField] private Transform m_SquadHolder = null;
    [SerializeField] private GameObject m_PlayerSquadPrefab = null;
    [SerializeField] private GameObject m_EnemySquadPrefab = null;

    /// <summary>
    /// Read and written through the public properties below; nothing in this class changes them.
    /// </summary>
    [SerializeField, ReadOnly] private int m_PlayerUnit_DeadCounter = 0;
    [SerializeField, ReadOnly] private int m_EnemyUnit_DeadCounter = 0;

    TG_ObjectPooler m_PlayerSquadPooler = new TG_ObjectPooler();
    TG_ObjectPooler m_EnemySquadPooler = new TG_ObjectPooler();

    public int PlayerUnit_DeadCounter { get => m_PlayerUnit_DeadCounter; set => m_PlayerUnit_DeadCounter = value; }
    public int EnemyUnit_DeadCounter { get => m_EnemyUnit_DeadCounter; set => m_EnemyUnit_DeadCounter = value; }

    /// <summary>
    /// Calls base.Awake before filling the pools; both pools get the same holder and a count of 2.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        m_PlayerSquadPooler.PoolObject(m_PlayerSquadPrefab, m_SquadHolder, 2);
        m_EnemySquadPooler.PoolObject(m_EnemySquadPrefab, m_SquadHolder, 2);
    }

    /// <summary>
    /// Shared by all three spawn coroutines: set from the moment one takes its turn until
    /// m_SpawnDelay after its spawn. Example: three requests in one frame spawn at about 0s, 0.5s
    /// and 1.0s.
    /// </summary>
    bool m_IsSpawning = false;
    const float m_SpawnDelay = 0.5f;

    /// <summary>
    /// Returns at once; the spawn itself happens later in the coroutine, possibly after earlier
    /// spawns finish. The modifier lists go unchanged to TG_Squad.Init.
    /// </summary>
    public void SpawnSquad(TG_SO_SquadData squadData, TG_Building building, Vector3 spawnPosition,
    List<TG_Stat> increaseStatsMod = null, List<TG_Stat> multiplyStatsMod = null)
    {
        StartCoroutine(DoSpawnSquad(squadData, building, spawnPosition, increaseStatsMod, multiplyStatsMod));
    }

    IEnumerator DoSpawnSquad(TG_SO_SquadData squadData, TG_Building building, Vector3 spawnPosition,
    List<TG_Stat> increaseStatsMod = null, List<TG_Stat> multiplyStatsMod = null)
    {
        // Waits one frame at a time while another spawn holds the flag; coroutines resume on
        // Unity's main thread, so the first to resume after release claims it.
        while (m_IsSpawning) { yield return null; }

        m_IsSpawning = true;

        //get squad
        GameObject pooledSquad = null;

        // The pool is chosen by building type; any type other than PLAYER_BASE or ENEMY_BASE
        // leaves pooledSquad null and falls to the warning branch.
        switch (building.BuildingType)
        {
            case TG_BuildingType.PLAYER_BASE:
                pooledSquad = m_PlayerSquadPooler.GetPooledObject();
                break;

            case TG_BuildingType.ENEMY_BASE:
                pooledSquad = m_EnemySquadPooler.GetPooledObject();
                break;
        }

        //spawn squad
        if (pooledSquad)
        {
            pooledSquad.SetActive(true);
            pooledSquad.name = building.BuildingType + " : " + squadData.CardName;

            //set position
            pooledSquad.transform.position = new Vector3(spawnPosition.x, spawnPosition.y, spawnPosition.z);

            //init unit & load object stats
            TG_Squad squadScript = pooledSquad.GetComponent<TG_Squad>();

            TG_MapData mapData = MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap();
            // The index is computed from the requested spawnPosition, the same value used for the
            // transform.
            int index = TG_GridHelper.WorldPosToGridIndex(spawnPosition, mapData.MapWidthX, mapData.GridSize);


            // The last argument is false here and true in both summoned variants.
            squadScript.Init(squadData, index, building, increaseStatsMod, multiplyStatsMod, false);
        }
        else
        {
            Debug.LogWarning("Squad Prefab null");
        }

        // The flag stays set through this delay even when nothing was spawned, so a failed pool
        // fetch still holds up the next spawn for half a second.
        yield return new WaitForSeconds(m_SpawnDelay);
        m_IsSpawning = false;
    }

    //overloading function to enable to spawn free of selecting a building
    public void SpawnSummonedSquad_Free(TG_SO_SquadData squadData, Vector3 spawnPosition, bool isPlayerSquad)
    {
        StartCoroutine(DoSpawnSummonedSquad_Free(squadData, spawnPosition, isPlayerSquad));
    }

    /// <summary>
    /// Same flow as DoSpawnSquad, but the pool is chosen by isPlayerSquad rather than by a
    /// building, so there is no building-type case to fall through.
    /// </summary>
    IEnumerator DoSpawnSummonedSquad_Free(TG_SO_SquadData squadData, Vector3 spawnPosition, bool isPlayerSquad)
    {
        while (m_IsSpawning) { yield return null; }

        m_IsSpawning = true;

        //get squad
        GameObject pooledSquad = null;

        if (isPlayerSquad)
        {
            pooledSquad = m_PlayerSquadPooler.GetPooledObject();
        }
        else
        {
            pooledSquad = m_EnemySquadPooler.GetPooledObject();
        }

        //spawn squad
        if (pooledSquad)
        {
            pooledSquad.SetActive(true);
            pooledSquad.name = "Summoned" + " : " + squadData.CardName;

            //set position
            pooledSquad.transform.position = new Vector3(spawnPosition.x, spawnPosition.y, spawnPosition.z);

            //init unit & load object stats
            TG_Squad squadScript = pooledSquad.GetComponent<TG_Squad>();

            TG_MapData mapData = MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap();
            int index = TG_GridHelper.WorldPosToGridIndex(spawnPosition, mapData.MapWidthX, mapData.GridSize);

            // Free summons pass no building and no stat modifiers.
            squadScript.Init(squadData, index, null, null, null, true);
        }
        else
        {
            Debug.LogWarning("Squad Prefab null");
        }

        yield return new WaitForSeconds(m_SpawnDelay);
        m_IsSpawning = false;
    }

    //overloading function to enable to summoned by a building who has the squad own (no stats modifiers, but pass by reference)
    public void SpawnSummonedSquad_Building(TG_SO_SquadData squadData, TG_Building building, bool isPlayerSquad)
    {
        StartCoroutine(DoSpawnSummonedSquad_Building(squadData, building, isPlayerSquad));
    }

    /// <summary>
    /// Like the free summon, but the transform position and the grid index both come from
    /// building.GetPosition(), and the building itself is passed to Init.
    /// </summary>
    IEnumerator DoSpawnSummonedSquad_Building(TG_SO_SquadData squadData, TG_Building building, bool isPlayerSquad)
    {
        while (m_IsSpawning) { yield return null; }

        m_IsSpawning = true;

        //get squad
        GameObject pooledSquad = null;

        if (isPlayerSquad)
        {
            pooledSquad = m_PlayerSquadPooler.GetPooledObject();
        }
        else
        {
            pooledSquad = m_EnemySquadPooler.GetPooledObject();
        }

        //spawn squad
        if (pooledSquad)
        {
            pooledSquad.SetActive(true);
            pooledSquad.name = "Summoned" + " : " + squadData.CardName;

            //set position
            pooledSquad.transform.position = building.GetPosition();

            //init unit & load object stats
            TG_Squad squadScript = pooledSquad.GetComponent<TG_Squad>();

            TG_MapData mapData = MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap();
            int index = TG_GridHelper.WorldPosToGridIndex(building.GetPosition(), mapData.MapWidthX, mapData.GridSize);

            // The building is passed, but the stat modifier lists are null.
            squadScript.Init(squadData, index, building, null, null, true);
        }
        else
        {
            Debug.LogWarning("Squad Prefab null");
        }

        yield return new WaitForSeconds(m_SpawnDelay);
        m_IsSpawning = false;
    }

    #endregion
}
