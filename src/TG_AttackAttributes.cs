/*
 * Serializable attribute set for an attack box that is edited in the inspector, currently holding
 * a knockback power and an effect range value as plain floats.
 */
using System;
using UnityEngine;

/* 
----------------------------------------------------------------------
FOLLOW THIS CLASS FOR THE ATTACK BOX ATTRIBUTES
----------------------------------------------------------------------
*/
[Serializable]
public class TG_AttackAttributes
{
    // --------------------------------------------
    // 1. UNIVERSAL
    // --------------------------------------------

    #region UNIVERSAL ATTRIBUTES
    [Header("Universal Attributes")]
    public float m_KnockbackPower;
    public float m_AttackEffectRangeValue;


    #endregion
}
