/*
 * Attack effect that adds the configured buff to the target when it is a TG_Unit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AddBuffToTarget", menuName = "Unit/AttackEffect/AddBuffToTarget")]
public class TG_SO_AttackEffect_AddBuffToTarget : TG_SO_AttackEffect
{
    [SerializeField] private TG_SO_BuffData m_BuffData;
    public override void ExecuteAttackEffect(TG_IAttacker attacker, TG_IDamageable target, TG_Projectile projectile = null)
    {
        // The check compares exact types, so a subclass of TG_Unit gets no buff.
        if (target.GetType() == typeof(TG_Unit))
        {
            ((TG_Unit)target).AddBuff(m_BuffData);
        }
    }
}
