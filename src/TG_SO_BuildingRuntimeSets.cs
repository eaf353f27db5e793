/*
 * Queries over the registered buildings held in the generic runtime set. Buildings can be filtered
 * by type or allegiance, gathered within a range of a point, or searched for the nearest one. The
 * type and allegiance filters build new lists, which the count and alliance-search methods reuse.
 * Range queries measure to the closest point on each building's collider bounds. The collision
 * queries subtract an approximated building radius plus the caller's radius, and skip inactive
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Pathfinding;

[CreateAssetMenu(fileName = "TG_SO_BuildingRuntimeSets", menuName = "RuntimeSets/Building")]
public class TG_SO_BuildingRuntimeSets : TG_SO_RuntimeSets<TG_Building>
{
    /// <summary>
    /// Walks the list from the end, so the result is in reverse registration order; returns an
    /// empty list when nothing matches.
    /// </summary>
    public List<TG_Building> GetBuildingsByType(TG_BuildingType buildingType)
    {
        List<TG_Building> result = new List<TG_Building>();
        for (int i = m_EntityList.Count - 1; i >= 0; i--)
        {
            TG_Building building = m_EntityList[i];
            if (building.BuildingType == buildingType)
            {
                result.Add(building);
            }
        }

        return result;
    }

    /// <summary>
    /// Treats each building as a circle whose radius is the distance from its collider's closest
    /// bounds point (toward currentPos) to its position. Returns the building with the most
    /// negative gap, which is the deepest overlap, or null. Example: with the building position at
    /// the origin, closest bounds point (2,0,0) and colliderRadius 1, from (3,0,0) the gap is 3 -
    /// (1 + 2) = 0, which counts as collided; from (5,0,0) it is 2 and the building is skipped.
    /// </summary>
    public TG_Building GetNearestCollidedBuildingByRadius(Vector3 currentPos, float colliderRadius)
    {
        float minDistance = float.MaxValue;
        TG_Building nearestUnit = null;

        for (int i = 0; i < m_EntityList.Count; i++)
        {
            if (m_EntityList[i].gameObject.activeInHierarchy)
            {
                Vector3 unitPos = m_EntityList[i].MyTransform.position;
                float distance = Vector3.Distance(currentPos, unitPos);
                Vector3 closestPointToUnit = m_EntityList[i].BuildingCollider.ClosestPointOnBounds(currentPos);
                float sumRadius = colliderRadius + Vector3.Distance(closestPointToUnit, m_EntityList[i].GetPosition());
                distance -= sumRadius;

                // A gap of exactly zero (touching) still counts as a collision.
                if (distance <= 0)
                {
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        nearestUnit = m_EntityList[i];
                    }
                }
            }
        }
        return nearestUnit;
    }

    /// <summary>
    /// Same overlap test as the nearest-collided query, but returns every active building with a
    /// gap of zero or less, in list order.
    /// </summary>
    public List<TG_Building> GetCollidedBuildingByRadius(Vector3 currentPos, float colliderRadius)
    {
        List<TG_Building> result = new List<TG_Building>();
        for (int i = 0; i < m_EntityList.Count; i++)
        {
            if (m_EntityList[i].gameObject.activeInHierarchy)
            {
                Vector3 unitPos = m_EntityList[i].MyTransform.position;
                float distance = Vector3.Distance(currentPos, unitPos);
                Vector3 closestPointToUnit = m_EntityList[i].BuildingCollider.ClosestPointOnBounds(currentPos);
                float sumRadius = colliderRadius + Vector3.Distance(closestPointToUnit, m_EntityList[i].GetPosition());
                distance -= sumRadius;

                if (distance <= 0)
                {
                    result.Add(m_EntityList[i]);
                }
            }
        }
        return result;
    }

    public List<TG_Building> GetBuildingsByAllegiance(TG_Allegiance allegiance)
    {
        List<TG_Building> result = new List<TG_Building>();

        for (int i = 0; i < m_EntityList.Count; i++)
        {
            TG_Building building = m_EntityList[i];
            if (building.CurrentAllegiance == allegiance)
            {
                result.Add(building);
            }
        }

        return result;
    }

    public int GetBuildingCountByType(TG_BuildingType buildingType)
    {
        // Builds the full filtered list only to read its size.
        return (GetBuildingsByType(buildingType)).Count;
    }

    /// <summary>
    /// Gathers the buildings of each listed allegiance, then picks the one whose position is
    /// closest in straight-line distance. An allegiance listed twice adds its buildings twice
    /// without changing the result. An empty array or no match returns null, and on a tie the first
    /// one found is kept.
    /// </summary>
    public TG_Building GetNearestBuildingByAlliances(TG_Allegiance[] allegiances, Vector3 currentPos)
    {
        float minDistance = float.MaxValue;

        List<TG_Building> buildingsWantedToSearch = new List<TG_Building>();
        foreach (TG_Allegiance allegiance in allegiances)
        {
            List<TG_Building> temp = GetBuildingsByAllegiance(allegiance);
            buildingsWantedToSearch.AddRange(temp);
        }

        TG_Building nearestBuildingInSearchList = null;
        for (int i = 0; i < buildingsWantedToSearch.Count; i++)
        {
            Vector3 buildingPos = buildingsWantedToSearch[i].MyTransform.position;
            float distance = Vector3.Distance(currentPos, buildingPos);

            if (distance < minDistance)
            {
                minDistance = distance;
                nearestBuildingInSearchList = buildingsWantedToSearch[i];
            }
        }
        return nearestBuildingInSearchList;
    }

    /// <summary>
    /// Distance is measured to the closest point on the collider bounds, so a large building counts
    /// as in range once its edge is within range, even if its center is not. The comparison is
    /// strict.
    /// </summary>
    public List<TG_Building> GetBuildingsWithinRangeByAlliance(TG_Allegiance allegiance, Vector3 currentPos, float range)
    {
        List<TG_Building> buildingByAlliance = GetBuildingsByAllegiance(allegiance);
        List<TG_Building> result = new List<TG_Building>();

        for (int i = 0; i < buildingByAlliance.Count; i++)
        {
            Vector3 buildingPos = buildingByAlliance[i].MyTransform.position;
            Vector3 closestBuildingCenterPoint = buildingByAlliance[i].BuildingCollider.ClosestPointOnBounds(currentPos);

            float distance = Vector3.Distance(currentPos, closestBuildingCenterPoint);
            if (distance < range)
            {
                result.Add(buildingByAlliance[i]);
            }
        }
        return result;
    }

    /// <summary>
    /// Same edge-based strict test as the allegiance version, applied to every registered building,
    /// active or not.
    /// </summary>
    public List<TG_Building> GetBuildingsWithinRange(Vector3 currentPos, float range)
    {
        List<TG_Building> result = new List<TG_Building>();

        for (int i = 0; i < m_EntityList.Count; i++)
        {
            Vector3 buildingPos = m_EntityList[i].MyTransform.position;
            Vector3 closestBuildingCenterPoint = m_EntityList[i].BuildingCollider.ClosestPointOnBounds(currentPos);

            float distance = Vector3.Distance(currentPos, closestBuildingCenterPoint);
            if (distance < range)
            {
                result.Add(m_EntityList[i]);
            }
        }
        return result;
    }
}
