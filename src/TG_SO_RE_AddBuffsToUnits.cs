/*
 * Relic effect that adds buff data to each unit in a runtime set and to the global stats mod's
 * buff list. OnStart and OnUpdate run identical steps. OnEnd, when ResetEffectOnEnd is set, only
 * removes entries from the global list and leaves buffs already on units.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AddBuffsToUnits", menuName = "Data/Relic/Effect/AddBuffsToUnits")]
public class TG_SO_RE_AddBuffsToUnits : TG_SO_RelicEffect
{
    [SerializeField]
    private TG_SO_UnitRuntimeSets m_TargetUnitSets;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobalStatsMod;
    [SerializeField]
    private List<TG_SO_BuffData> m_BuffDataList;

    public override void OnStart(TG_RelicController relicController)
    {
        for (int i = 0; i < m_TargetUnitSets.Count; i++)
        {
            var unit = m_TargetUnitSets.GetObject(i);
            for (int j = 0; j < m_BuffDataList.Count; j++)
            {
                unit.AddBuff(m_BuffDataList[j]);
            }
        }

        for (int i = 0; i < m_BuffDataList.Count; i++)
        {
            // A non-stackable buff enters the global list once; a stackable one is appended on
            // every call, so after a start and two updates it appears three times.
            if (m_GlobalStatsMod.Unit_BuffDataList.Contains(m_BuffDataList[i]) && (!m_BuffDataList[i].IsStackable)) continue;
            m_GlobalStatsMod.Unit_BuffDataList.Add(m_BuffDataList[i]);
        }
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        for (int i = 0; i < m_TargetUnitSets.Count; i++)
        {
            var unit = m_TargetUnitSets.GetObject(i);
            for (int j = 0; j < m_BuffDataList.Count; j++)
            {
                unit.AddBuff(m_BuffDataList[j]);
            }
        }

        for (int i = 0; i < m_BuffDataList.Count; i++)
        {
            if (m_GlobalStatsMod.Unit_BuffDataList.Contains(m_BuffDataList[i]) && (!m_BuffDataList[i].IsStackable)) continue;
            m_GlobalStatsMod.Unit_BuffDataList.Add(m_BuffDataList[i]);
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            for (int i = 0; i < m_BuffDataList.Count; i++)
            {
                // Remove takes one occurrence per buff, so in that example two copies of the
                // stackable buff stay in the global list.
                m_GlobalStatsMod.Unit_BuffDataList.Remove(m_BuffDataList[i]);
            }
        }
    }
}
