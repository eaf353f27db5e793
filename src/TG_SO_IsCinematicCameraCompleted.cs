/*
 * True whenever the isometric camera is not playing its cinematic, which also holds if the
 * cinematic never started.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "IsCinematicCameraCompleted", menuName = "BehaviorTree/BattleManager/Condition/IsCinematicCameraCompleted")]
public class TG_SO_IsCinematicCameraCompleted : TG_SO_Condition
{
    public override bool IsConditionMeet(TG_StateController controller)
    {
        return !((TG_BattleSceneManager)controller).IsometricCamera.IsCinematicCameraPlaying;
    }
}
