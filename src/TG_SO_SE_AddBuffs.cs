/*
 * Spell effect that applies every configured buff to each unit of the targeted sets within the
 * spell radius of the cast point, then clears the spell manager's selected units.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AddBuffs", menuName = "Data/Spell/Effect/Add Buffs")]
public class TG_SO_SE_AddBuffs : TG_SO_SpellEffect
{
    [SerializeField]
    private List<TG_SO_BuffData> m_BuffDataList;

    public override void InvokeEffect(Vector3 spawnPoint)
    {
        for (int j = 0; j < TargetedUnitSets.Count; j++)
        {
            TG_SO_UnitRuntimeSets currentSet = TargetedUnitSets[j];

            for (int i = currentSet.Count - 1; i >= 0; i--)
            {
                TG_Unit unit = currentSet.GetObject(i);
                // Uses full 3D distance with an inclusive bound; buffs are added in list order, so
                // each unit in range receives all of them.
                if (Vector3.Distance(unit.GetPosition(), spawnPoint) <= GetRadius())
                {
                    for (int k = 0; k < m_BuffDataList.Count; k++)
                    {
                        unit.AddBuff(m_BuffDataList[k]);
                    }
                }
            }
        }

        MyTools_GenericSingleton<TG_SpellManager>.Instance.ClearSelectedUnits();
    }

    public List<TG_SO_BuffData> GetBuffDataList()
    {
        return m_BuffDataList;
    }
}
