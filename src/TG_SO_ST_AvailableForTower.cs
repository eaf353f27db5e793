/*
 * Targeting rule that accepts a point only when the spell manager marks its grid cell as available
 * for towers. While checking, it also recolors every active grid marker that stands on an
 * unavailable cell.
 */
using UnityEngine;
using Rensarex.FFT.LevelEditor;

[CreateAssetMenu(fileName = "AvailableForTower", menuName = "Data/Spell/Targeting/AvailableForTower")]
public class TG_SO_ST_AvailableForTower : TG_SO_SpellTargeting
{
    [SerializeField] private Color m_NotAvailableColor = Color.white;

    public override bool IsPointTargetable(Vector3 hitPoint)
    {
        TG_SpellManager spellManager = MyTools_GenericSingleton<TG_SpellManager>.Instance;
        TG_GridMarkers gridMarkers   = MyTools_GenericSingleton<TG_GridMarkers>.Instance;

        TG_MapData mapData = MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap();
        int gridIndex = TG_GridHelper.WorldPosToGridIndex(hitPoint, mapData.MapWidthX, mapData.GridSize);

        // A hit whose index fails this bounds test is rejected without any marker being recolored.
        if(gridIndex > 0 && gridIndex < spellManager.GridForTowerAvailability.Count)
        {
            for (int i = 0; i < gridMarkers.ActiveGridMarker.Count; ++i)
            {
                TG_GridMarker gridMarker = gridMarkers.ActiveGridMarker[i];
                // Marker cells are looked up directly in the availability list, so every active
                // marker's index must lie within it.
                if (!spellManager.GridForTowerAvailability[gridMarker.AtGridIndex])
                {
                    gridMarker.ChangeMarkerColor(m_NotAvailableColor);
                }
            }

            return spellManager.GridForTowerAvailability[gridIndex];
        }

        return false;
    }
}
