/*
 * State action that pauses the battle through the scene manager when its state starts; the
 * controller must be a TG_BattleSceneManager or the cast throws.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PauseBattle", menuName = "BehaviorTree/BattleManager/Action/PauseBattle")]
public class TG_SO_PauseBattle : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        battleSceneManager.PauseBattle();
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
