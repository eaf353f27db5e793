/*
 * Holds, for one card type, two lists of stat modifiers, one for stats to add and one for stats to
 * multiply, which callers fill through the properties and later empty or test for content. The
 * class is serializable, and its fields are shown in the Odin inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Sirenix.OdinInspector;

[Serializable]
public class TG_NextCard_StatsMod
{
    [ShowInInspector]
    private TG_CardType m_CardType;
    [ShowInInspector]
    private List<TG_Stat> m_IncreaseStatsMod = new List<TG_Stat>();
    [ShowInInspector]
    private List<TG_Stat> m_MultiplyStatsMod = new List<TG_Stat>();

    public TG_NextCard_StatsMod()
    {

    }

    /// <summary>
    /// Gives the new instance fresh empty lists, so instances never share a modifier list.
    /// </summary>
    public TG_NextCard_StatsMod(TG_CardType m_CardType)
    {
        this.m_CardType= m_CardType;
        m_IncreaseStatsMod = new List<TG_Stat>();
        m_MultiplyStatsMod = new List<TG_Stat>();
    }

    public TG_CardType CardType
    {
        get => m_CardType;
        set => m_CardType = value;
    }

    public List<TG_Stat> IncreaseStatsMod
    {
        get => m_IncreaseStatsMod;
        set => m_IncreaseStatsMod = value;
    }

    public List<TG_Stat> MultiplyStatsMod
    {
        get => m_MultiplyStatsMod;
        set => m_MultiplyStatsMod = value;
    }

    /// <summary>
    /// ClearContent and HaveContent assume that neither list has been set to null through the
    /// property setters.
    /// </summary>
    public void ClearContent()
    {
        IncreaseStatsMod.Clear();
        MultiplyStatsMod.Clear();
    }

    public bool HaveContent()
    {
        // The non-short-circuit | evaluates both counts, and the result is true when either list
        // has at least one entry.
        return IncreaseStatsMod.Count > 0 | MultiplyStatsMod.Count > 0;
    }
}
