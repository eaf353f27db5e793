/*
 * Pairs an attack effect with a limited number of charges and hands the effect out once per
 * charge.
 */
using System;
using UnityEngine;

[Serializable]
public class TG_AttackEffectMod {
    [SerializeField] private TG_SO_AttackEffect m_AttackEffect;
    [SerializeField] private int m_ChargeCount;

    public TG_AttackEffectMod(TG_SO_AttackEffect m_AttackEffect, int m_ChargeCount) {
        this.m_AttackEffect = m_AttackEffect;
        this.m_ChargeCount = m_ChargeCount;
    }

    public TG_SO_AttackEffect AttackEffect { get => m_AttackEffect; }
    public int ChargeCount { get => m_ChargeCount; }

    /// <summary>
    /// With 2 charges, two calls return the effect and later calls return null. A count of zero or
    /// less always yields null.
    /// </summary>
    public TG_SO_AttackEffect UseAttackEffect() {
        if (m_ChargeCount > 0) {
            m_ChargeCount--;
            return m_AttackEffect;
        } else {
            return null;
        }
    }


}
