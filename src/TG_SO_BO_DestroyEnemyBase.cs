/*
 * Defines a battle objective asset that is met once the scene manager reports the enemy base
 * destroyed, and whose completion cue highlights that base with the camera.
 */
#region

using Rensarex.FFT.IsometricCamera;
using UnityEngine;

#endregion

// ====================================================================

[CreateAssetMenu(fileName = "DestroyEnemyBase", menuName = "Data/BattleObjectives/DestroyEnemyBase",
    order = 1)]
public class TG_SO_BO_DestroyEnemyBase : TG_SO_BattleObjective
{
    public override bool IsObjectiveCompleted(TG_BattleSceneManager battleSceneManager)
    {
        return battleSceneManager.IsEnemyBaseDestroyed();
    }

    public override void PlayOjectiveCompletedAnim(TG_BattleSceneManager battleSceneManager)
    {
        var cam = battleSceneManager.IsometricCamera;
        // Takes the first enemy base in the enemy building set, so the set must still contain it
        // when this cue plays or the indexer throws.
        var enemyBase =
            battleSceneManager.RuntimeSetsDatabase.enemyBuildingRuntimeSets.GetBuildingsByType(
                    TG_BuildingType.ENEMY_BASE)
                [0];

        cam.PlayCinematicCamera_HighlightPositions(new Vector3[] {enemyBase.GetPosition()});
    }
}

// ====================================================================
