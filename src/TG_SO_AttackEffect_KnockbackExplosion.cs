/*
 * Attack effect that pushes a TG_Unit target with a rigidbody explosion force centered on the
 * projectile, or on the attacker when no projectile is given.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "KnockbackExplosion", menuName = "Unit/AttackEffect/KnockbackExplosion")]
public class TG_SO_AttackEffect_KnockbackExplosion : TG_SO_AttackEffect
{
    [SerializeField] private float m_KnockbackPower = 200;
    [SerializeField] private float m_ExplosionRadius = 10;

    public override void ExecuteAttackEffect(TG_IAttacker attacker, TG_IDamageable target, TG_Projectile projectile = null)
    {
        if (target.GetType() == typeof(TG_Unit))
        {
            // Without a projectile, the attacker must be a MonoBehaviour for this cast.
            Vector3 explosionOrigin = projectile != null ? projectile.GetPosition() : ((MonoBehaviour)attacker).transform.position ;

            ((TG_Unit)target).MyRig.AddExplosionForce(m_KnockbackPower, explosionOrigin, m_ExplosionRadius);
        }
    }
}
