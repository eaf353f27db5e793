/*
 * On entering a state, shows the battle loading UI; the IsLoadingCompleted condition later reads
 * that UI's completion flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShowBattleLoadingUI", menuName = "BehaviorTree/BattleManager/Action/ShowBattleLoadingUI")]
public class TG_SO_ShowBattleLoadingUI : TG_SO_StateAction
{

    public override void StartAction(TG_StateController controller)
    {
        TG_BattleSceneManager battleController = (TG_BattleSceneManager)controller;
        battleController.BattleLoadingUI.Show();
    }

    public override void UpdateAction(TG_StateController controller)
    {

    }


}
