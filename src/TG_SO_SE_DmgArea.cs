/*
 * Spell effect that deals a fixed amount of damage, credited to the player's allegiance, to units
 * and then to buildings near the cast point, optionally ignoring armor.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DamageArea", menuName = "Data/Spell/Effect/Damage Area")]
public class TG_SO_SE_DmgArea : TG_SO_SpellEffect
{
    [SerializeField] private int m_Damage = 100;
    [SerializeField] private bool m_IgnoreArmor = true;

    public override void InvokeEffect(Vector3 spawnPoint)
    {
        for (int j = 0; j < TargetedUnitSets.Count; j++)
        {
            TG_SO_UnitRuntimeSets currentSet = TargetedUnitSets[j];

            for (int i = currentSet.Count - 1; i >= 0; i--)
            {
                TG_Unit unit = currentSet.GetObject(i);
                // Units count when within the radius inclusively, buildings only when strictly
                // inside it; both use full 3D distance to their positions.
                if (Vector3.Distance(unit.GetPosition(), spawnPoint) <= GetRadius())
                {
                    unit.TakeDamage(m_Damage, TG_Allegiance.PLAYER, false, m_IgnoreArmor);
                }
            }
        }

        // Selected units are cleared after the unit pass, before any building is damaged.
        MyTools_GenericSingleton<TG_SpellManager>.Instance.ClearSelectedUnits();

        for (int j = 0; j < TargetedBuildingSets.Count; j++)
        {
            TG_SO_BuildingRuntimeSets currentSet = TargetedBuildingSets[j];
            for (int i = currentSet.Count - 1; i >= 0; i--)
            {
                TG_Building building = currentSet.GetObject(i);
                if (Vector3.Distance(building.GetPosition(), spawnPoint) < GetRadius())
                {
                    building.TakeDamage(m_Damage, TG_Allegiance.PLAYER, false, m_IgnoreArmor);
                }
            }
        }
    }
}
