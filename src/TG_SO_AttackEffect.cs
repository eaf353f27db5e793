/*
 * Base asset for an effect applied on an attack hit, given attacker, target and optionally the
 * carrying projectile.
 */
using UnityEngine;

public abstract class TG_SO_AttackEffect : ScriptableObject
{
    [SerializeField] private GameObject visualEffect;

    protected GameObject VisualEffect { get => visualEffect; set => visualEffect = value; }

    public abstract void ExecuteAttackEffect(TG_IAttacker attacker, TG_IDamageable target, TG_Projectile projectile = null);
}
