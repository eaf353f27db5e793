/*
 * Defines a battle objective asset that is met once the battle's elapsed time reaches a period set
 * on the asset. The elapsed time is read from the player base manager singleton. Its completion
 * cue highlights the player's base with the camera.
 */
#region

using Rensarex.FFT.IsometricCamera;
using UnityEngine;

#endregion

// ====================================================================

[CreateAssetMenu(fileName = "SurviveForPeriod", menuName = "Data/BattleObjectives/SurviveForPeriod",
    order = 1)]
public class TG_SO_BO_SurviveForPeriod : TG_SO_BattleObjective
{
    #region FIELDS

    /// <summary>
    /// Compared directly with BattleElapsedTime, so it uses the same unit as that value.
    /// </summary>
    [SerializeField] float m_SurvivePeriod;

    #endregion //FIELDS


    #region PROPERTIES

    public float SurvivePeriod { get => m_SurvivePeriod; private set => m_SurvivePeriod = value; }

    #endregion //PROPERTIES


    /// <summary>
    /// Uses &gt;=, so with a period of 120 an elapsed time of 119.5 is not yet complete while
    /// exactly 120 is.
    /// </summary>
    public override bool IsObjectiveCompleted(TG_BattleSceneManager battleSceneManager) =>
        MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime >= SurvivePeriod;

    public override void PlayOjectiveCompletedAnim(TG_BattleSceneManager battleSceneManager)
    {
        var cam = battleSceneManager.IsometricCamera;
        // First player base in the set; an empty result makes the indexer throw.
        var playerBase =
            battleSceneManager.RuntimeSetsDatabase.playerBuildingRuntimeSets.GetBuildingsByType(
                    TG_BuildingType.PLAYER_BASE)
                [0];

        cam.PlayCinematicCamera_HighlightPositions(new Vector3[] {playerBase.GetPosition()});
    }
}

// ====================================================================
