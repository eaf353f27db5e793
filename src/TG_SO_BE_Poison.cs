/*
 * A buff effect that damages the unit by a fixed amount on every update tick, optionally ignoring
 * armor. It does nothing on start or end.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Poison", menuName = "Data/Buff/Effect/Poison")]
public class TG_SO_BE_Poison : TG_SO_BuffEffect
{
    [SerializeField]
    private int m_DamageOvertime;
    [SerializeField]
    private bool m_IgnoreArmor;

    public override void StartEffect(TG_Unit unit)
    {

    }

    public override void UpdateEffect(TG_Unit unit)
    {
        unit.TakeDamage(m_DamageOvertime, TG_Allegiance.NEUTRAL, false, m_IgnoreArmor);
    }

    public override void EndEffect(TG_Unit unit)
    {

    }
}
