/*
 * On entering a state, shows the battle objective UI, whose animation flag the
 * IsObjectiveUIAnimCompleted condition checks.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShowBattleObjectiveUI", menuName = "BehaviorTree/BattleManager/Action/ShowBattleObjectiveUI")]
public class TG_SO_ShowBattleObjectiveUI : TG_SO_StateAction
{

    public override void StartAction(TG_StateController controller)
    {
        TG_BattleSceneManager battleController = (TG_BattleSceneManager) controller;

        battleController.BattleObjectiveUI.Show();
    }

    public override void UpdateAction(TG_StateController controller)
    {

    }

}
