/*
 * A land mine effect that gives a buff to every unit of one runtime set standing within the mine's
 * radius when the effect fires.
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
            // The test is inclusive, so a unit exactly at the radius is buffed.
            if (Vector3.Distance(unit.GetPosition(), minePos) <= radius)
            {
                unit.AddBuff(m_BuffData);
            }
        }
    }
}
