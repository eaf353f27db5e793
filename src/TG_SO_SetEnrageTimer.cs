/*
 * State action that advances the scene manager's enrage countdown on every update and does nothing
 * on start, so the countdown runs only while this state updates.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SetEnrageTimer ", menuName = "BehaviorTree/BattleManager/Action/SetEnrageTimer")]
public class TG_SO_SetEnrageTimer : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
    }

    public override void UpdateAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        battleSceneManager.CountdownEnrageTimer();
    }
}
