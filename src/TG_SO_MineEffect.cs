/*
 * Implements three land mine effects, each scanning its assigned unit runtime set by index and
 * acting on units near the mine. AddBuff includes units exactly at the radius (<=). Damage and
 * Heal require distance strictly below it, so a unit at distance 3 from a mine of radius 3 is
 * buffed but neither damaged nor healed.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "AddBuff", menuName = "Data/LandMine/Effect/AddBuff")]
public class TG_SO_LME_AddBuff : TG_SO_LandMineEffect
{
    [SerializeField] private TG_SO_BuffData m_BuffData;
    [SerializeField] private TG_SO_UnitRuntimeSets m_TargetUnitRuntimeSet;

    public override void InvokeEffect(Vector3 minePos, float radius)
    {
        for (int i = 0; i < m_TargetUnitRuntimeSet.Count; ++i)
        {
            TG_Unit unit = m_TargetUnitRuntimeSet.GetObject(i);
            if (Vector3.Distance(unit.GetPosition(), minePos) <= radius)
            {
                // Applies the same buff asset to every unit in range. Stacking is handled by
                // TG_Unit.
                unit.AddBuff(m_BuffData);
            }
        }
    }
}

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
            if (Vector3.Distance(unit.GetPosition(), minePos) < radius)
            {
                // Applies the damage once per invocation under NEUTRAL allegiance, with
                // m_IgnoreArmor passed through unchanged.
                unit.TakeDamage(m_DamageOverTime, TG_Allegiance.NEUTRAL, false, m_IgnoreArmor);
            }
        }
    }
}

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
            if (Vector3.Distance(unit.GetPosition(), minePos) < radius)
            {
                // Restores the fixed amount once per invocation for each unit in range.
                unit.RestoreHealth(m_HealOverTime);
            }
        }
    }
}
