/*
 * List of map assets. A random one is drawn through UnityEngine.Random, so the pick follows that
 * generator's state.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MapDatabase", menuName = "Database/Map Database")]
public class TG_SO_MapDatabase : ScriptableObject
{
    [SerializeField] private List<TG_SO_MapData> m_MapDataList = new List<TG_SO_MapData>();

    public List<TG_SO_MapData> MapDataList { get => m_MapDataList; private set => m_MapDataList = value; }

    public TG_SO_MapData GetRandomMapData()
    {
        // An empty list gives null instead of a range error.
        if (m_MapDataList.Count == 0) return null;
        return m_MapDataList[Random.Range(0, m_MapDataList.Count)];
    }
}
