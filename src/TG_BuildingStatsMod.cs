/*
 * Serializable record pairing a building type with two lists of stat modifiers, one for additive
 * increases and one for multipliers. The fields are serialized for Unity, while the properties
 * expose them with private setters.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_BuildingStatsMod
{
    [SerializeField] private TG_BuildingType m_BuildingType;
    [SerializeField] private List<TG_Stat> m_IncreaseStatsMods = new List<TG_Stat>();
    [SerializeField] private List<TG_Stat> m_MultiplyStatsMods = new List<TG_Stat>();

    public TG_BuildingStatsMod(TG_BuildingType buildingType)
    {
        // The constructor replaces the lists from the field initializers with new empty ones, so a
        // modifier built in code starts with no stats.
        BuildingType = buildingType;
        IncreaseStatsMods = new List<TG_Stat>();
        MultiplyStatsMods = new List<TG_Stat>();
    }

    public TG_BuildingType BuildingType     { get => m_BuildingType;     private set => m_BuildingType = value; }
    public List<TG_Stat> IncreaseStatsMods  { get => m_IncreaseStatsMods; private set => m_IncreaseStatsMods = value; }
    public List<TG_Stat> MultiplyStatsMods  { get => m_MultiplyStatsMods; private set => m_MultiplyStatsMods = value; }
}
