/*
 * On entering a state, shows the battle start UI, whose animation flag the
 * IsBattleStartAnimCompleted condition checks.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShowBattleStartUI", menuName = "BehaviorTree/BattleManager/Action/ShowBattleStartUI")]
public class TG_SO_ShowBattleStartUI : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        TG_BattleSceneManager battleController = (TG_BattleSceneManager) controller;

        battleController.BattleStartUI.Show();
    }

    public override void UpdateAction(TG_StateController controller)
    {

    }
}
