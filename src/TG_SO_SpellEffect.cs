/*
 * Base asset for spell effects. Subclasses implement InvokeEffect, and the base supplies a stored
 * radius. By default, it marks the units from the targeted runtime sets that fall within that
 * radius.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TG_SO_SpellEffect : ScriptableObject
{
    [SerializeField] private float m_Radius;

    [SerializeField] private List<TG_SO_UnitRuntimeSets>     m_TargetedUnitSets;
    [SerializeField] private List<TG_SO_BuildingRuntimeSets> m_TargetedBuildingSets;

    public List<TG_SO_UnitRuntimeSets>     TargetedUnitSets     { get => m_TargetedUnitSets;     private set => m_TargetedUnitSets = value; }
    public List<TG_SO_BuildingRuntimeSets> TargetedBuildingSets { get => m_TargetedBuildingSets; private set => m_TargetedBuildingSets = value; }

    public virtual void MarkTargetsInRadius(Vector3 spellPos)
    {
        for(int i =0; i < TargetedUnitSets.Count; ++i)
        {
            TG_SO_UnitRuntimeSets runtimeSet = TargetedUnitSets[i];
            for(int j =0; j < runtimeSet.Count; ++j)
            {
                TG_Unit unit = runtimeSet.GetObject(j);
                // GetRadius is virtual, so an overriding effect changes the marking range too.
                // Living units strictly inside the radius are selected and every other unit is
                // deselected, so repeated calls keep the selection current as the cast point
                // moves.
                if (Vector3.Distance(unit.GetPosition(), spellPos) < GetRadius() && !unit.IsDead)
                {
                    MyTools_GenericSingleton<TG_SpellManager>.Instance.SaveSelectedUnit(unit);
                }
                else
                {
                    MyTools_GenericSingleton<TG_SpellManager>.Instance.RemoveSelectedUnit(unit);
                }
            }
        }
    }

    public abstract void InvokeEffect(Vector3 spawnPoint);

    public virtual float GetRadius() { return m_Radius; }
}
