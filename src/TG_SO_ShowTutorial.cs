/*
 * On entering a state, shows the battle tutorial UI; IsTutorialFinished reports true once that UI
 * is no longer active.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShowTutorial", menuName = "BehaviorTree/BattleManager/Action/ShowTutorial")]
public class TG_SO_ShowTutorial : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        TG_BattleSceneManager battleController = (TG_BattleSceneManager) controller;
        battleController.BattleTutorialUI.Show();
    }

    public override void UpdateAction(TG_StateController controller)
    {

    }
}
