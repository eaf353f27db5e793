/*
 * On each update, asks the battle scene manager to advance its battle timer. Nothing happens on
 * entry, so the first advance comes on the first update.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UpdateBattleTimeCounter ", menuName = "BehaviorTree/BattleManager/Action/UpdateBattleTimeCounter")]
public class TG_SO_UpdateBattleTimeCounter : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
    }

    public override void UpdateAction(TG_StateController controller)
    {
        TG_BattleSceneManager battleController = (TG_BattleSceneManager) controller;
        battleController.UpdateBattleTimer();
    }
}
