/*
 * State action that asks the battle scene manager to play its victory animation when the state
 * starts; the controller must be a TG_BattleSceneManager.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayVictoryCamera", menuName = "BehaviorTree/BattleManager/Action/PlayVictoryCamera")]
public class TG_SO_PlayVictoryCamera : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        battleSceneManager.PlayVictoryAnim();
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
