/*
 * Reports whether the battle objective UI animation has completed; the controller must be a
 * TG_BattleSceneManager.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "IsObjectiveUIAnimCompleted", menuName = "BehaviorTree/BattleManager/Condition/IsObjectiveUIAnimCompleted")]
public class TG_SO_IsObjectiveUIAnimCompleted : TG_SO_Condition
{
    public override bool IsConditionMeet(TG_StateController controller)
    {
        return ((TG_BattleSceneManager)controller).BattleObjectiveUI.IsAnimationCompleted;
    }
}
