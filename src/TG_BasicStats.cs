/*
 * Groups a unit's defensive and offensive numbers so Unity can serialize them and show them under
 * inspector headers. View distance starts at 10 unless the inspector sets it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TG_BasicStats
{
    [Header("Defensive Stats")]
    [SerializeField] private int m_HealthPoint;
    [SerializeField] private float m_Armor;

    public int HealthPoint { get => m_HealthPoint; set => m_HealthPoint = value; }
    public float Armor { get => m_Armor; set => m_Armor = value; }

    [Space(10)]
    [Header("Offensive Stats")]
    [SerializeField] private float m_ViewDistance = 10;

    public float ViewDistance { get => m_ViewDistance; set => m_ViewDistance = value; }
}
