/*
 * Targeting rule that rejects points closer than a minimum distance to any enemy building of one
 * type. The first time a building's barrier is checked, it is registered with the spell manager.
 * At that point the barrier effect is shown if enabled, and the cells within the distance are
 * outlined with grid markers.
 */
using System.Collections.Generic;
using UnityEngine;
using Rensarex.FFT.LevelEditor;
[CreateAssetMenu(fileName = "MinDistanceWithBuildings", menuName = "Data/Spell/Targeting/MinDistanceWithBuildings")]
public class TG_SO_ST_MinDistanceWithBuildings : TG_SO_SpellTargeting
{
    [SerializeField] private TG_SO_BuildingRuntimeSets m_EnemyBuildingRuntimeSets;
    [SerializeField] private TG_BuildingType           m_BuildingType;
    [SerializeField] private float                     m_MinDistance;
    [SerializeField] private bool                      m_ShowBarrierVfx;

    public override bool IsPointTargetable(Vector3 hitPoint)
    {
        List<TG_Building> buildings = m_EnemyBuildingRuntimeSets.GetBuildingsByType(m_BuildingType);
        for(int i = 0; i < buildings.Count; ++i)
        {
            TG_BuildingBarrier barrier = buildings[i].BuildingBarrier;
            if(!MyTools_GenericSingleton<TG_SpellManager>.Instance.IsBarrierRegistered(barrier))
            {
                MyTools_GenericSingleton<TG_SpellManager>.Instance.RegisterActiveBarrier(barrier);
                if (m_ShowBarrierVfx)
                {
                    barrier.Show(buildings[i].GetPosition(), m_MinDistance);
                }
                SetupGridMarkers(buildings[i].GetPosition(), m_MinDistance);
            }

            float distance = Vector3.Distance(hitPoint, buildings[i].GetPosition());
            // The method returns at the first building that is too close, so later buildings are
            // not registered or outlined during that call. The distance is measured in 3D and the
            // test is strict, so a point exactly m_MinDistance away is allowed.
            if(distance < m_MinDistance)
                return false;
        }

        return true;
    }

    private void SetupGridMarkers(Vector3 midPoint, float radius)
    {
        TG_MapData mapData = MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap();
        List<int> gridToOutlineIndexs = TG_GridHelper.GetGridIndexesAtRadius(mapData.GridDataList, mapData.MapWidthX, mapData.GridSize, midPoint, radius);
        // All cells in the radius go in the second argument, the one that receives unwalkable
        // cells in the building-radius rule, and nothing goes in the first.
        MyTools_GenericSingleton<TG_GridMarkers>.Instance.ShowGridMarkers(null, gridToOutlineIndexs);
    }
}
