/*
 * Obsolete extension of TG_BasicStats. It adds two serialized mana parameters, a generation rate
 * and an amount per generation, exposed through plain read-write properties with no checks.
 */
using UnityEngine;
using System;
using Sirenix.OdinInspector;

[Obsolete]
public class TG_BuildingStats : TG_BasicStats
{
    [Header("Resource Parameters")]
    [SerializeField]
    private float m_ManaGenerationRate;
    [SerializeField]
    private int m_ManaPerGeneration;

    public float ManaGenerationRate
    {
        get
        {
            return m_ManaGenerationRate;
        }
        set
        {
            m_ManaGenerationRate = value;
        }
    }

    public int ManaPerGeneration
    {
        get
        {
            return m_ManaPerGeneration;
        }
        set
        {
            m_ManaPerGeneration = value;
        }
    }
}
