/*
 * Maps pool names to `TG_ObjectPooler` instances through two index-aligned lists: the name at
 * index i owns the pooler at index i. Every lookup, including counts and fetches, creates and
 * registers an empty pooler for an unknown name, so both lists always grow together.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class TG_ObjectPoolerManager
{
    [SerializeField, ReadOnly] List<string> poolNameList = new List<string>();
    [SerializeField, ReadOnly] List<TG_ObjectPooler> poolContainerList = new List<TG_ObjectPooler>();

    public TG_ObjectPooler GetObjectPooler(GameObject obj)
    {
        TG_ObjectPooler tg_OP = null;
        // Uses the object's name, so a prefab and its pooled copies, which carry the prefab's
        // name, resolve to the same pool.
        int index = poolNameList.IndexOf(obj.name);
        if (index >= 0)
        {
            tg_OP = poolContainerList[index];

        }
        else
        {
            // A new pooler has no prefab, so fetching from it returns null until `PoolObject`
            // fills it.
            tg_OP = new TG_ObjectPooler();
            poolNameList.Add(obj.name);
            poolContainerList.Add(tg_OP);
        }

        return tg_OP;
    }

    public TG_ObjectPooler GetObjectPooler(string poolName)
    {
        TG_ObjectPooler tg_OP = null;
        int index = poolNameList.IndexOf(poolName);
        if (index >= 0)
        {
            tg_OP = poolContainerList[index];

        }
        else
        {
            tg_OP = new TG_ObjectPooler();
            poolNameList.Add(poolName);
            poolContainerList.Add(tg_OP);
        }

        return tg_OP;
    }

    public void PoolObject(GameObject obj, Transform parent, int amount)
    {
        GetObjectPooler(obj).PoolObject(obj, parent, amount);
    }

    public GameObject GetPooledObject(GameObject obj)
    {
        return GetObjectPooler(obj).GetPooledObject();
    }
    /// <summary>
    /// String lookups hit an existing pool only when the name equals the pooled prefab's name.
    /// </summary>
    public GameObject GetPooledObject(string poolName)
    {
        return GetObjectPooler(poolName).GetPooledObject();
    }

    public int GetPoolCount(GameObject obj)
    {
        return GetObjectPooler(obj).GetPoolCount();
    }
    public int GetPoolCount(string poolName)
    {
        return GetObjectPooler(poolName).GetPoolCount();
    }

}
