/*
 * Targeting rule that accepts a point lying within a per-type range of any building of the listed
 * types in the runtime set. The first time a building is checked, the spell manager registers it
 * and grid markers are drawn around it. The markers split those cells into ones with a path to the
 * enemy base and ones without. m_BuildingTypes and m_BuildingRadius are parallel arrays: the
 * radius at index i applies to buildings of the type at index i.
 */
using System.Collections.Generic;
using UnityEngine;
using Rensarex.FFT.LevelEditor;
using Pathfinding;

[CreateAssetMenu(fileName = "InBuildingRadius", menuName = "Data/Spell/Targeting/InBuildingRadius")]
public class TG_SO_ST_InBuildingRadius : TG_SO_SpellTargeting
{
    [SerializeField] private TG_SO_BuildingRuntimeSets m_BuildingRuntimeSets;
    [SerializeField] private TG_SO_BuildingRuntimeSets m_EnemyRuntimeSets;
    [SerializeField] private TG_BuildingType[]         m_BuildingTypes;
    /// <summary>
    /// Must be at least as long as m_BuildingTypes, because it is read with the same index.
    /// </summary>
    [SerializeField] private float[]                   m_BuildingRadius;

    public override bool IsPointTargetable(Vector3 hitPoint)
    {
        List<List<TG_Building>> buildingLists = new List<List<TG_Building>>();
        for(int i =0; i < m_BuildingTypes.Length; ++i)
        {
            buildingLists.Add(m_BuildingRuntimeSets.GetBuildingsByType(m_BuildingTypes[i]));
        }

        bool result = false;
        // The loop never stops at the first match, so every building in the lists gets registered
        // and marked on the first call.
        for(int i = buildingLists.Count - 1; i >= 0; --i)
        {
            List<TG_Building> buildingList = buildingLists[i];
            for (int j = buildingList.Count - 1; j >= 0; --j)
            {
                TG_Building building = buildingList[j];
                if (!MyTools_GenericSingleton<TG_SpellManager>.Instance.IsBuildingHaveGridMarker(building))
                {
                    MyTools_GenericSingleton<TG_SpellManager>.Instance.RegisterBuildingsWithGridMarker(building);
                    SetupGridMarkers(building.GetPosition(), m_BuildingRadius[i]);
                }

                float differenceX = Mathf.Abs(hitPoint.x - building.GetPosition().x);
                float differenceZ = Mathf.Abs(hitPoint.z - building.GetPosition().z);
                // The test is a square, not a circle: with radius 3, a hit 2.5 away on both x and
                // z counts as inside, although its straight distance is about 3.5.
                if (differenceX <= m_BuildingRadius[i] && differenceZ <= m_BuildingRadius[i])
                {
                    result = true;
                }
            }
        }

        return result;
    }

    private void SetupGridMarkers(Vector3 midPoint, float radius)
    {
        TG_MapData                   mapData = MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap();
        List<int>        gridToOutlineIndexs = TG_GridHelper.GetGridIndexesAtRadius(mapData.GridDataList, mapData.MapWidthX, mapData.GridSize, midPoint, radius);

        List<int> walkableGridIndexes    = new List<int>();
        List<int> unwalkableGridIndexes  = new List<int>();
        for (int i = 0; i < gridToOutlineIndexs.Count; ++i)
        {
            int gridIndex = gridToOutlineIndexs[i];

            TG_GridData gridData = mapData.GridDataList[gridIndex];
            Vector3 gridCenterPos = TG_GridHelper.IndexToWorldlPos(gridIndex, mapData.MapWidthX, mapData.GridSize);
            GraphNode node = AstarPath.active.GetNearest(gridCenterPos).node;

            TG_Building enemyBase = m_EnemyRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE)[0];
            GraphNode enemyNode = AstarPath.active.GetNearest(enemyBase.GetPosition()).node;
            // A cell goes in the walkable list only if the map data, the nearest A* node and a
            // path from that node to the enemy base all allow it. The enemy base is the first
            // ENEMY_BASE building in m_EnemyRuntimeSets, so one must exist.
            bool isWalkable = PathUtilities.IsPathPossible(node, enemyNode);

            if (gridData.IsWalkable && node.Walkable && isWalkable)
            {
                walkableGridIndexes.Add(gridIndex);
            }
            else
            {
                unwalkableGridIndexes.Add(gridIndex);
            }
        }

        MyTools_GenericSingleton<TG_GridMarkers>.Instance.ShowGridMarkers(walkableGridIndexes, unwalkableGridIndexes);
    }
}
