/*
 * Reports whether the battle loading UI has finished, read from the TG_BattleSceneManager passed
 * as controller.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsLoadingCompleted", menuName = "BehaviorTree/BattleManager/Condition/IsLoadingCompleted")]
public class TG_SO_IsLoadingCompleted : TG_SO_Condition
{

    public override bool IsConditionMeet(TG_StateController controller)
    {
        return ((TG_BattleSceneManager)controller).BattleLoadingUI.IsLoadingCompleted;
    }
}
