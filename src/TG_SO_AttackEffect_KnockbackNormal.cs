/*
 * Attack effect that pushes a TG_Unit target straight away from the projectile, or from the
 * attacker when there is none, with a fixed force.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "KnockbackNormal", menuName = "Unit/AttackEffect/KnockbackNormal")]
public class TG_SO_AttackEffect_KnockbackNormal : TG_SO_AttackEffect
{
    [SerializeField] private float m_KnockbackPower;
    public override void ExecuteAttackEffect(TG_IAttacker attacker, TG_IDamageable target, TG_Projectile projectile = null)
    {
        if (target.GetType() == typeof(TG_Unit))
        {

            Vector3 originVector = projectile != null ? projectile.GetPosition() : ((MonoBehaviour)attacker).transform.position;

            // Dividing by the length gives a unit direction, so distance doesn't scale the push: a
            // target offset (3,0,4) gets direction (0.6,0,0.8), and power 100 gives force
            // (60,0,80).
            Vector3 explosionDirection = ((TG_Unit)target).GetPosition() - originVector;
            float explosionDistance = explosionDirection.magnitude;
            explosionDirection = explosionDirection / explosionDistance;

            ((TG_Unit)target).MyRig.AddForce(explosionDirection * m_KnockbackPower);
        }
    }
}
