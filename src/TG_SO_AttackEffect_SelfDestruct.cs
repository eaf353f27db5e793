/*
 * Attack effect that kills the attacking unit by damaging it and, if a visual effect is set,
 * spawns that effect at the unit's position.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SelfDestruct", menuName = "Unit/AttackEffect/SelfDestruct")]
public class TG_SO_AttackEffect_SelfDestruct : TG_SO_AttackEffect
{
    [SerializeField] private bool m_IgnoreArmor;
    public override void ExecuteAttackEffect(TG_IAttacker attacker, TG_IDamageable target, TG_Projectile projectile = null)
    {
        // Only attackers of exact type TG_Unit are affected.
        if (attacker.GetType() == typeof(TG_Unit))
        {
            TG_Unit attackerUnit = (TG_Unit)attacker;
            // The amount is max health plus armor truncated to int, e.g. 100 health and 5.7 armor
            // give 105.
            attackerUnit.TakeDamage(attackerUnit.GetMaxHealth() + (int)attackerUnit.GetArmor(), attackerUnit.Allegiance, false, m_IgnoreArmor);

            if (VisualEffect)
            {
                //Spawn animation                
                Vector3 pos = attackerUnit.GetPosition();
                GameObject go = GameObject.Instantiate(VisualEffect);
                go.transform.position = pos;
            }
        }
    }
}
