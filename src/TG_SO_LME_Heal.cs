/*
 * A land mine effect that restores a fixed amount of health to each unit of one runtime set inside
 * the mine's radius.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Heal", menuName = "Data/LandMine/Effect/Heal")]
public class TG_SO_LME_Heal : TG_SO_LandMineEffect
{
    [SerializeField] private int m_HealOverTime;
    [SerializeField] private TG_SO_UnitRuntimeSets m_TargetUnitRuntimeSet;

    public override void InvokeEffect(Vector3 minePos, float radius)
    {
        for (int i = 0; i < m_TargetUnitRuntimeSet.Count; ++i)
        {
            TG_Unit unit = m_TargetUnitRuntimeSet.GetObject(i);
            // The test is strict, so a unit exactly at the radius is not healed.
            if (Vector3.Distance(unit.GetPosition(), minePos) < radius)
            {
                unit.RestoreHealth(m_HealOverTime);
            }
        }
    }
}
