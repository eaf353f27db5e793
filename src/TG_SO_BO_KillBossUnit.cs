/*
 * Defines a battle objective asset that is met once the enemy unit set has counted at least one
 * dead boss, and whose completion cue highlights the recorded boss death positions.
 */
using Rensarex.FFT.IsometricCamera;
using UnityEngine;

[CreateAssetMenu(fileName = "KillBossUnit", menuName = "Data/BattleObjectives/KillBossUnit",
    order = 1)]
public class TG_SO_BO_KillBossUnit : TG_SO_BattleObjective
{
    public override bool IsObjectiveCompleted(TG_BattleSceneManager battleSceneManager)
    {
        // Any count above zero completes the objective, so with several bosses the first death
        // alone is enough.
        return battleSceneManager.RuntimeSetsDatabase.enemyUnitRuntimeSets.BossUnitDeadCounter > 0;
    }

    public override void PlayOjectiveCompletedAnim(TG_BattleSceneManager battleSceneManager)
    {
        var unitRuntimeSets = battleSceneManager.RuntimeSetsDatabase.enemyUnitRuntimeSets;
        var cam = battleSceneManager.IsometricCamera;
        // Copied into a fresh array of the same length as the stored list.
        var deadBossPositions = new Vector3[unitRuntimeSets.DeadBossPositions.Count];

        for (int i = 0; i < deadBossPositions.Length; i++)
        {
            deadBossPositions[i] = unitRuntimeSets.DeadBossPositions[i];
        }

        cam.PlayCinematicCamera_HighlightPositions(deadBossPositions);
    }
}
