/*
 * State action that resumes the battle through the scene manager when its state starts. It is the
 * counterpart of TG_SO_PauseBattle and needs a TG_BattleSceneManager controller.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ResumeBattle", menuName = "BehaviorTree/BattleManager/Action/ResumeBattle")]
public class TG_SO_ResumeBattle : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        battleSceneManager.ResumeBattle();
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
