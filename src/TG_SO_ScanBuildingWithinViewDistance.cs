/*
 * Scan action that picks the building a unit should head for. It gathers buildings within view
 * distance whose allegiance the unit may target, drops those too far above or below it, and keeps
 * the enabled one with the shortest A* path. Which allegiances count depends on the unit's tag
 * and, for enemy units, on the village behaviour game parameter. The result goes to
 * TempTargetedBuilding; building controllers always receive null.
 */
using TG.Common;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ScanBuildingWithinViewDistance", menuName = "BehaviorTree/Unit/Action/ScanBuildingWithinViewDistance")]
public class TG_SO_ScanBuildingWithinViewDistance : TG_SO_ScanTargetWithinViewDistance
{
    /// <summary>
    /// Largest allowed vertical gap between unit and building. For example, a unit at y 0 drops a
    /// building at y 1.5 but keeps one at y 1.0.
    /// </summary>
    private const float MAX_HEIGHT_DIFF = 1.2f;
    /// <summary>
    /// Supplies the building sets for each allegiance that are queried by range.
    /// </summary>
    [SerializeField] private TG_SO_RuntimeSetsDatabase m_RuntimeSetsDatabase;
    [SerializeField] private TG_SO_GameParameters m_GameParameter;


    /// <summary>
    /// Candidates are listed in allegiance order, enemy or player first and then neutral. Because
    /// the distance comparison is strict, on equal path lengths the earlier candidate wins.
    /// </summary>
    protected override TG_ITargetable GetNearestLivingTargetWithinViewDistance(TG_Unit unitController)
    {
        float viewDistance = unitController.GetViewDistance();
        List<TG_Building> targetBuildingList = new List<TG_Building>();

        // Player units consider enemy and neutral buildings; a unit with neither tag gets an empty
        // list and so a null result.
        if (unitController.CompareTag("PlayerUnit"))
        {
            List<TG_Building> buildingTargetEnemy = GetBuildingsInRangeByAllegiance(unitController.GetPosition(), TG_Allegiance.ENEMY, viewDistance);
            List<TG_Building> buildingTargetNeutral = GetBuildingsInRangeByAllegiance(unitController.GetPosition(), TG_Allegiance.NEUTRAL, viewDistance);

            targetBuildingList.AddRange(buildingTargetEnemy);
            targetBuildingList.AddRange(buildingTargetNeutral);
        }
        else if (unitController.CompareTag("EnemyUnit"))
        {
            // Under RECAPTURE, enemy units consider player-held and neutral buildings. Any
            // behaviour type other than this and ENEMY_CANNOT_RECAPTURE adds nothing.
            if (m_GameParameter.VILLAGE_BEHAVIOR_TYPE == TG_BuidingBehaviorType.RECAPTURE)
            {
                List<TG_Building> buildingTargetPlayer = GetBuildingsInRangeByAllegiance(unitController.GetPosition(), TG_Allegiance.PLAYER, viewDistance);
                List<TG_Building> buildingTargetNeutral = GetBuildingsInRangeByAllegiance(unitController.GetPosition(), TG_Allegiance.NEUTRAL, viewDistance);

                targetBuildingList.AddRange(buildingTargetPlayer);
                targetBuildingList.AddRange(buildingTargetNeutral);
            }
            else if (m_GameParameter.VILLAGE_BEHAVIOR_TYPE == TG_BuidingBehaviorType.ENEMY_CANNOT_RECAPTURE)
            {
                //If player has claimed the village, enemy will not attack
                //It will continue its normal journey, unless the player base is within valid distance
                //Because player base is not claimable
                List<TG_Building> buildingTargetPlayer = GetBuildingsInRangeByAllegiance(unitController.GetPosition(), TG_Allegiance.PLAYER, viewDistance);

                // Only the player base passes this filter, and neutral buildings are not gathered
                // in this mode.
                for (int i = 0; i < buildingTargetPlayer.Count; i++)
                {
                    if (buildingTargetPlayer[i].BuildingType == TG_BuildingType.PLAYER_BASE)
                    {
                        targetBuildingList.Add(buildingTargetPlayer[i]);
                    }
                }
            }
        }

        TG_Building nearestTarget = null;

        if (targetBuildingList.Count > 0)
        {
            //Remove target that is too high
            for(int i = targetBuildingList.Count - 1; i >= 0; i--)
            {
                // The loop walks from the end of the list so that RemoveAt does not shift entries
                // that are still unchecked.
                float heightDiff = Mathf.Abs(targetBuildingList[i].GetPosition().y - unitController.GetPosition().y);
                if(heightDiff > MAX_HEIGHT_DIFF)
                {
                    targetBuildingList.RemoveAt(i);
                }
            }

            // Starting distance for the search: a building whose path length is 9999 or more is
            // never chosen.
            float shortestDistance = 9999f;

            foreach (TG_Building targetableBuilding in targetBuildingList)
            {
                // Buildings disabled with respect to this unit's allegiance are skipped before any
                // path is computed.
                if (!targetableBuilding.IsDisabled(unitController.Allegiance))
                {
                    // Each candidate gets its own A* path from unit to building, so the choice
                    // follows walkable distance rather than straight-line distance.
                    Pathfinding.Path newPath = Pathfinding.ABPath.Construct(unitController.GetPosition(), targetableBuilding.GetPosition());
                    AstarPath.StartPath(newPath);

                    // Waiting for the result lets the length be read at once; each candidate adds
                    // its path calculation to the current frame.
                    AstarPath.BlockUntilCalculated(newPath);

                    // For example, candidates with path lengths 12.5 and then 8.0 leave
                    // nearestTarget on the second, with shortestDistance at 8.0.
                    float distance = newPath.GetTotalLength();

                    if (distance < shortestDistance)
                    {
                        shortestDistance = distance;
                        nearestTarget = targetableBuilding;
                    }
                }
            }
        }

        return nearestTarget;
    }

    /// <summary>
    /// The building version of the search always returns null.
    /// </summary>
    protected override TG_ITargetable GetNearestTargetWithinViewDistance(TG_Building buildingController)
    {
        return null;
    }


    /// <summary>
    /// Stores the nearest building for a later assign action; it stays null when nothing qualifies.
    /// </summary>
    protected override void SaveNearestTarget(TG_Unit unitController)
    {
        unitController.TempTargetedBuilding = (TG_Building)GetNearestLivingTargetWithinViewDistance(unitController);
    }

    /// <summary>
    /// Always stores null, because the building version of the search returns null.
    /// </summary>
    protected override void SaveNearestTarget(TG_Building buildingController)
    {
        buildingController.TempTargetedBuilding = (TG_Building)GetNearestTargetWithinViewDistance(buildingController);
    }

    /// <summary>
    /// Picks the runtime set that matches the allegiance and returns its buildings within
    /// viewDistance; any other allegiance yields an empty list.
    /// </summary>
    private List<TG_Building> GetBuildingsInRangeByAllegiance(Vector3 unitPosition, TG_Allegiance allegiance, float viewDistance)
    {
        List<TG_Building> buildingList = new List<TG_Building>();

        switch (allegiance)
        {
            case TG_Allegiance.PLAYER:
                {
                    buildingList = m_RuntimeSetsDatabase.playerBuildingRuntimeSets.GetBuildingsWithinRange(unitPosition, viewDistance);
                }
                break;
            case TG_Allegiance.ENEMY:
                {
                    buildingList = m_RuntimeSetsDatabase.enemyBuildingRuntimeSets.GetBuildingsWithinRange(unitPosition, viewDistance);
                }
                break;
            case TG_Allegiance.NEUTRAL:
                {
                    buildingList = m_RuntimeSetsDatabase.neutralBuildingRuntimeSets.GetBuildingsWithinRange(unitPosition, viewDistance);
                }
                break;
            default:
                break;
        }

        return buildingList;
    }


}
