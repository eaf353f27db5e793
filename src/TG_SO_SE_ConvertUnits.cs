/*
 * Spell effect that tries to move living units near the cast point into another unit set.
 * Conversion uses either a fixed chance or a chance that rises as the unit loses health. While
 * aiming, MarkTargetsInRadius shows a charm icon on the units that would be affected, and casting
 * hides that icon on every unit of the targeted sets.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "ConvertUnits", menuName = "Data/Spell/Effect/ConvertUnits")]
public class TG_SO_SE_ConvertUnits : TG_SO_SpellEffect
{
    [SerializeField] private TG_SO_UnitRuntimeSets m_ConvertToSet;
    [SerializeField] private bool m_ConvertChanceBasedOnUnitHp;
    [SerializeField, HideIf("m_ConvertChanceBasedOnUnitHp", true), Range(0, 1)] private float m_ConvertChance;
    public override void InvokeEffect(Vector3 spawnPoint)
    {
        for (int j = 0; j < TargetedUnitSets.Count; j++)
        {
            TG_SO_UnitRuntimeSets currentSet = TargetedUnitSets[j];

            for (int i = currentSet.Count - 1; i >= 0; i--)
            {
                TG_Unit unit = currentSet.GetObject(i);
                Vector3 unitPos = unit.GetPosition();
                // Setting the unit's height to the cast point's makes the radius test horizontal
                // only.
                unitPos.y = spawnPoint.y;


                if (Vector3.Distance(unitPos, spawnPoint) <= GetRadius() && !unit.IsDead)
                {
                    if (m_ConvertChanceBasedOnUnitHp)
                    {
                        // The roll runs from 0 up to max health + 1 and succeeds when it is at
                        // most the missing health. For example, with max 100 and current 40, rolls
                        // up to 60 succeed, while a unit at full health needs a roll of 0.
                        if (UnityEngine.Random.Range(0, unit.GetMaxHealth() + 1) <= unit.GetMaxHealth() - unit.GetCurrentHealth())
                        {
                            unit.Convert(m_ConvertToSet);
                        }
                        else
                        {
                            Debug.LogWarning("Convert Failed");
                        }
                    }
                    else
                    {
                        // With m_ConvertChance at 1, every roll succeeds.
                        if (UnityEngine.Random.Range(0f, 1f) <= m_ConvertChance)
                        {
                            unit.Convert(m_ConvertToSet);
                        }
                        else
                        {
                            Debug.LogWarning("Convert Failed");
                        }
                    }
                }
                // Runs for every unit in the set, in range or not, which clears the marks left by
                // aiming.
                if (unit.UnitUI)
                {
                    unit.UnitUI.SetCharmIconVisibility(false);
                }
            }
        }
    }

    /// <summary>
    /// Uses full 3D distance with a strict bound, while the cast uses the flattened, inclusive
    /// test.
    /// </summary>
    public override void MarkTargetsInRadius(Vector3 spellPos)
    {
        for (int j = 0; j < TargetedUnitSets.Count; j++)
        {
            TG_SO_UnitRuntimeSets currentSet = TargetedUnitSets[j];

            for (int i = currentSet.Count - 1; i >= 0; i--)
            {
                TG_Unit unit = currentSet.GetObject(i);
                float distance = Vector3.Distance(unit.GetPosition(), spellPos);
                if (distance < GetRadius() && !unit.IsDead)
                {
                    if (unit.UnitUI)
                    {
                        unit.UnitUI.SetCharmIconVisibility(true);
                    }
                }
                else
                {
                    if (unit.UnitUI)
                    {
                        unit.UnitUI.SetCharmIconVisibility(false);
                    }
                }
            }
        }
    }
}
