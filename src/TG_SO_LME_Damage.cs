/*
 * A land mine effect that damages each unit of one runtime set inside the mine's radius by a fixed
 * amount, with the option of ignoring armor.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Damage", menuName = "Data/LandMine/Effect/Damage")]
public class TG_SO_LME_Damage : TG_SO_LandMineEffect
{
    [SerializeField] private int m_DamageOverTime;
    [SerializeField] private TG_SO_UnitRuntimeSets m_TargetUnitRuntimeSet;
    [SerializeField] private bool m_IgnoreArmor = false;

    public override void InvokeEffect(Vector3 minePos, float radius)
    {
        for (int i = 0; i < m_TargetUnitRuntimeSet.Count; ++i)
        {
            TG_Unit unit = m_TargetUnitRuntimeSet.GetObject(i);
            // The test is strict, so a unit exactly at the radius is spared.
            if (Vector3.Distance(unit.GetPosition(), minePos) < radius)
            {
                // The hit is credited to the neutral side, not to either army.
                unit.TakeDamage(m_DamageOverTime, TG_Allegiance.NEUTRAL, false, m_IgnoreArmor);
            }
        }
    }
}
