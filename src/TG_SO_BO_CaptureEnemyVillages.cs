/*
 * Defines a battle objective asset that counts as met when the battle scene manager reports the
 * enemy villages captured. Its completion cue gathers the positions of every village in the
 * player's building set and has the isometric camera highlight them.
 */
#region

using Rensarex.FFT.IsometricCamera;
using UnityEngine;

#endregion

// ====================================================================

[CreateAssetMenu(fileName = "CaptureEnemyVillages", menuName = "Data/BattleObjectives/CaptureEnemyVillages",
    order = 1)]
public class TG_SO_BO_CaptureEnemyVillages : TG_SO_BattleObjective
{
    public override bool IsObjectiveCompleted(TG_BattleSceneManager battleSceneManager)
    {
        return battleSceneManager.IsEnemyVillagesCaptured();
    }

    public override void PlayOjectiveCompletedAnim(TG_BattleSceneManager battleSceneManager)
    {
        var cam = battleSceneManager.IsometricCamera;
        var villageBuildings =
            battleSceneManager.RuntimeSetsDatabase.playerBuildingRuntimeSets.GetBuildingsByType(
                TG_BuildingType.VILLAGE);
        // One slot per village, so an empty village list yields an empty array and the camera gets
        // nothing to highlight.
        var villagePositions = new Vector3[villageBuildings.Count];
        for (int i = 0; i < villagePositions.Length; i++)
        {
            villagePositions[i] = villageBuildings[i].GetPosition();
        }

        cam.PlayCinematicCamera_HighlightPositions(villagePositions);
    }
}

// ====================================================================
