/*
 * Scanning action that stores the nearest opposing unit within view distance as the controller's
 * TempTargetedUnit, or null when none is found. The opposing side is picked by tag for units and
 * by CurrentAllegiance for buildings, then looked up in m_TargetRuntimeSetsList. Units rank
 * candidates by A* path length and skip disabled ones, while buildings rank by straight-line
 * distance.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ScanUnitsWithinViewDistance", menuName = "BehaviorTree/Unit/Action/ScanUnitsWithinViewDistance")]
public class TG_SO_ScanUnitsWithinViewDistance : TG_SO_ScanTargetWithinViewDistance
{
    /// <summary>
    /// Runtime sets searched for targets; GetRuntimeSetsByAllegiance returns the first entry
    /// matching the wanted allegiance.
    /// </summary>
    [SerializeField]
    private List<TG_SO_UnitRuntimeSets> m_TargetRuntimeSetsList;

    protected override TG_ITargetable GetNearestLivingTargetWithinViewDistance(TG_Unit unitController) {
        TG_SO_UnitRuntimeSets targetRuntimeSets = null;
        // Player units look for enemies and enemy units for players.
        if (unitController.CompareTag("PlayerUnit")) {
            targetRuntimeSets = GetRuntimeSetsByAllegiance(TG_Allegiance.ENEMY);
        } else if (unitController.CompareTag("EnemyUnit")) {
            targetRuntimeSets = GetRuntimeSetsByAllegiance(TG_Allegiance.PLAYER);
        }


        float viewDistance = unitController.GetViewDistance();

        List<TG_Unit> targetList = targetRuntimeSets.GetUnitsWithinRange(unitController.GetPosition(), viewDistance, true);

        TG_Unit nearestTarget = null;
        if (targetList.Count > 0) {
            // A candidate needs a path shorter than 9999 to be chosen, so if every path is at
            // least that long the result stays null.
            float minDist = 9999;
            for (int i = 0; i < targetList.Count; i++) {
                TG_Unit testTarget = targetList[i];
                // check if target disabled
                if (testTarget.IsDisabled(unitController.Allegiance)) {
                    continue;
                }

                // Each candidate costs one synchronous A* search this frame; paths around
                // obstacles can rank a straight-line nearer target lower.
                Pathfinding.Path p = Pathfinding.ABPath.Construct(unitController.GetPosition(), testTarget.GetPosition());
                AstarPath.StartPath(p);
                AstarPath.BlockUntilCalculated(p);

                float pathLength = p.GetTotalLength();

                if (pathLength < minDist) {
                    minDist = pathLength;
                    nearestTarget = testTarget;
                }
            }
        }

        return nearestTarget;
    }

    protected override TG_ITargetable GetNearestTargetWithinViewDistance(TG_Building buildingController) {
        TG_SO_UnitRuntimeSets targetRuntimeSets = null;
        if (buildingController.CurrentAllegiance == TG_Allegiance.PLAYER) {
            targetRuntimeSets = GetRuntimeSetsByAllegiance(TG_Allegiance.ENEMY);
        } else if (buildingController.CurrentAllegiance == TG_Allegiance.ENEMY) {
            targetRuntimeSets = GetRuntimeSetsByAllegiance(TG_Allegiance.PLAYER);
        } else {
            // A building with any other allegiance targets nothing.
            return null;
        }
        float viewDistance = buildingController.GetViewDistance();

        List<TG_Unit> targetList = targetRuntimeSets.GetUnitsWithinRange(buildingController.GetPosition(), viewDistance, true);

        TG_Unit nearestTarget = null;
        if (targetList.Count > 0) {
            // Buildings use straight-line distance and do not skip disabled targets, unlike the
            // unit version.
            float minDist = 9999;
            for (int i = 0; i < targetList.Count; i++) {
                TG_Unit testTarget = targetList[i];
                float dist = Vector3.Distance(buildingController.GetPosition(), testTarget.GetPosition());
                if (dist < minDist) {
                    minDist = dist;
                    nearestTarget = testTarget;
                }
            }
        }

        return nearestTarget;
    }

    protected override void SaveNearestTarget(TG_Unit unitController) {
        // The cast back to TG_Unit holds because both Get methods return only units or null.
        unitController.TempTargetedUnit = (TG_Unit)GetNearestLivingTargetWithinViewDistance(unitController);
    }

    protected override void SaveNearestTarget(TG_Building buildingController) {
        buildingController.TempTargetedUnit = (TG_Unit)GetNearestTargetWithinViewDistance(buildingController);
    }

    /// <summary>
    /// Returns null when no list entry matches.
    /// </summary>
    private TG_SO_UnitRuntimeSets GetRuntimeSetsByAllegiance(TG_Allegiance allegiance) {
        for (int i = 0; i < m_TargetRuntimeSetsList.Count; i++) {
            TG_SO_UnitRuntimeSets testRuntimeSets = m_TargetRuntimeSetsList[i];

            if (testRuntimeSets.UnitAllegiance == allegiance) {
                return testRuntimeSets;
            }
        }
        return null;
    }
}
