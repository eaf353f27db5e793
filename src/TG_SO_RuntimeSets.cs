/*
 * Generic list of live objects kept in a ScriptableObject asset, which components can share to
 * register themselves and to query the current entries. Add ignores duplicates. The list is
 * replaced with a new empty one on every enable and disable, so entries from an earlier session
 * are not kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public abstract class TG_SO_RuntimeSets<T> : ScriptableObject
{
    [SerializeField]
    protected List<T> m_EntityList = new List<T>();

    public virtual void Reset()
    {
        m_EntityList.Clear();
    }

    void OnDisable()
    {
        m_EntityList = new List<T>();
    }

    void OnEnable()
    {
        m_EntityList = new List<T>();
    }

    public int Count { get { return (m_EntityList != null) ? m_EntityList.Count : 0; } }

    /// <summary>
    /// Contains is a linear search, so each add and remove scans the whole list.
    /// </summary>
    public virtual void Add(T entity)
    {
        if (!m_EntityList.Contains(entity))
        {
            m_EntityList.Add(entity);
        }
    }

    public void Remove(T entity)
    {
        if (m_EntityList.Contains(entity))
        {
            m_EntityList.Remove(entity);
        }
    }

    public void Clear()
    {
        m_EntityList.Clear();
    }

    /// <summary>
    /// Throws for an index outside 0..Count-1.
    /// </summary>
    public T GetObject(int index)
    {
        return m_EntityList[index];
    }

    public bool Containts(T entity)
    {
        return m_EntityList.Contains(entity);
    }
}
