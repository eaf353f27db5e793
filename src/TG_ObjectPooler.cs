/*
 * Pre-instantiates inactive copies of a prefab and hands out the first inactive one. An object
 * counts as returned once it is deactivated again, and callers must activate what they receive.
 * When every copy is busy, the pool grows by one using the stored prefab and parent.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class TG_ObjectPooler
{
    [SerializeField, ReadOnly] List<GameObject> m_PooledObject = new List<GameObject>();
    private const int defPoolAmount = 10;
    private string m_PoolName;

    private GameObject m_Prefab;
    private Transform m_Parent;

    public string PoolName { get => m_PoolName; set => m_PoolName = value; }

    /// <summary>
    /// Passing false keeps each copy's local transform relative to `parent`. Copies take the
    /// prefab's name so lookups by name match them.
    /// </summary>
    public void PoolObject(GameObject prefab, Transform parent, int poolAmount = defPoolAmount)
    {
        for (int i = 0; i < poolAmount; i++)
        {
            GameObject obj = GameObject.Instantiate(prefab, parent, false);
            obj.SetActive(false);
            obj.name = prefab.name;
            m_PooledObject.Add(obj);
        }

        this.m_Prefab = prefab;
        this.m_Parent = parent;
    }

    /// <summary>
    /// This overload records only the prefab, so later growth spawns at the origin unless a parent
    /// was stored by an earlier call to the other overload.
    /// </summary>
    public void PoolObject(GameObject prefab, Vector3 position, Quaternion rotation, int poolAmount = defPoolAmount)
    {
        for (int i = 0; i < poolAmount; i++)
        {

            GameObject obj = GameObject.Instantiate(prefab, position, rotation);
            obj.SetActive(false);
            obj.name = prefab.name;
            m_PooledObject.Add(obj);
        }

        this.m_Prefab = prefab;
    }

    /// <summary>
    /// Scans in list order and returns the first inactive object. When none is free and a prefab is
    /// known, it adds one copy and recurses, which then finds that new inactive copy. It returns
    /// null only for a pool that has never been filled.
    /// </summary>
    public GameObject GetPooledObject()
    {
        GameObject obj = null;
        for (int i = 0; i < m_PooledObject.Count; i++)
        {
            if (!m_PooledObject[i].activeSelf)
            {
                obj = m_PooledObject[i];
                return obj;
            }
        }

        if (obj == null)
        {
            if (m_Prefab != null)
            {
                if (m_Parent != null)
                    PoolObject(m_Prefab, m_Parent, 1);
                else
                    PoolObject(m_Prefab, Vector3.zero, Quaternion.identity, 1);

                return GetPooledObject();
            }

        }

        return null;

    }

    public int GetPoolCount()
    {
        return m_PooledObject.Count;
    }

}
