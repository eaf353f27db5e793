/*
 * Base stats plus a serialized move speed, read and set through MoveSpeed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TG_UnitStats : TG_BasicStats
{
    [Header("Movement Stats")]
    [SerializeField] private float m_MoveSpeed;

    public float MoveSpeed { get => m_MoveSpeed; set => m_MoveSpeed = value; }
}
