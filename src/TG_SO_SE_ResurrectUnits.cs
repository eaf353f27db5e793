/*
 * Spell effect that revives dead units near the cast point. While aiming, it shows a dead icon on
 * the dead units inside the radius, and casting hides that icon on every unit of the targeted sets
 * afterward.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ResurrectUnits", menuName = "Data/Spell/Effect/ResurrectUnits")]
public class TG_SO_SE_ResurrectUnits : TG_SO_SpellEffect
{
    public override void InvokeEffect(Vector3 spawnPoint)
    {
        for (int j = 0; j < TargetedUnitSets.Count; j++)
        {
            TG_SO_UnitRuntimeSets currentSet = TargetedUnitSets[j];

            for (int i = currentSet.Count - 1; i >= 0; i--)
            {
                TG_Unit unit = currentSet.GetObject(i);
                Vector3 unitPos = unit.GetPosition();
                // Matching the cast point's height makes the radius test horizontal; only units
                // with IsDead set are revived.
                unitPos.y = spawnPoint.y;

                if (Vector3.Distance(unitPos, spawnPoint) <= GetRadius() && unit.IsDead)
                {
                    Debug.Log("Ressurect : " + unit.GetObjectName());
                    unit.Resurrect();
                }
                // Runs for every unit in the set, so marks from aiming are cleared even outside
                // the radius.
                if (unit.UnitUI)
                {
                    unit.UnitUI.SetDeadIconVisibility(false);
                }
            }
        }
    }

    /// <summary>
    /// Units without a UI are skipped; the test here uses full 3D distance and a strict bound.
    /// </summary>
    public override void MarkTargetsInRadius(Vector3 spellPos)
    {
        for (int j = 0; j < TargetedUnitSets.Count; j++)
        {
            TG_SO_UnitRuntimeSets currentSet = TargetedUnitSets[j];

            for (int i = 0; i < currentSet.Count; i++)
            {
                TG_Unit unit = currentSet.GetObject(i);
                if (!unit.UnitUI)
                {
                    continue;
                }
                float distance = Vector3.Distance(unit.GetPosition(), spellPos);
                if (distance < GetRadius() && unit.IsDead)
                {
                    unit.UnitUI.SetDeadIconVisibility(true);
                }
                else
                {
                    unit.UnitUI.SetDeadIconVisibility(false);                    
                }
            }
        }
    }
}
