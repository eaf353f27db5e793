/*
 * Relic effect that grants a list of abilities as temporary abilities to every unit currently in a
 * runtime set and records them in the global stats mod's additional-abilities list. Start and each
 * update run the same AddAbilities pass. On end, when ResetEffectOnEnd is set, the abilities are
 * taken back from the units now in the set and from the global list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AddAbilitiesToUnits", menuName = "Data/Relic/Effect/AddAbilitiesToUnits")]
public class TG_SO_RE_AddAbilitiesToUnits : TG_SO_RelicEffect
{
    [SerializeField]
    private TG_SO_UnitRuntimeSets m_TargetUnitSets;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobalStatsMod;
    [SerializeField]
    private List<TG_SO_Ability> m_AbilityDataList;

    public override void OnStart(TG_RelicController relicController)
    {
        AddAbilities();
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        AddAbilities();
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            for (int i = 0; i < m_TargetUnitSets.Count; i++)
            {
                var unit = m_TargetUnitSets.GetObject(i);
                for (int j = 0; j < m_AbilityDataList.Count; j++)
                {
                    unit.RemoveTempAbility(m_AbilityDataList[j]);
                }
            }

            // List.Remove takes out one occurrence, which is enough because AddAbilities never
            // adds an ability to the global list twice.
            for (int i = 0; i < m_AbilityDataList.Count; i++)
            {
                m_GlobalStatsMod.Unit_AdditionalAbilities.Remove(m_AbilityDataList[i]);
            }
        }
    }

    private void AddAbilities()
    {
        for (int i = 0; i < m_TargetUnitSets.Count; i++)
        {
            var unit = m_TargetUnitSets.GetObject(i);
            for (int j = 0; j < m_AbilityDataList.Count; j++)
            {
                unit.AddTempAbility(m_AbilityDataList[j]);
            }
        }

        // The global list is kept unique, so repeated updates do not stack entries there.
        for (int i = 0; i < m_AbilityDataList.Count; i++)
        {
            if (m_GlobalStatsMod.Unit_AdditionalAbilities.Contains(m_AbilityDataList[i])) continue;
            m_GlobalStatsMod.Unit_AdditionalAbilities.Add(m_AbilityDataList[i]);
        }
    }
}
