/*
 * Reports whether the battle start UI's animation has completed; the controller must be a
 * TG_BattleSceneManager or the cast throws.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "IsBattleStartAnimCompleted", menuName = "BehaviorTree/BattleManager/Condition/IsBattleStartAnimCompleted")]
public class TG_SO_IsBattleStartAnimCompleted : TG_SO_Condition
{
	public override bool IsConditionMeet(TG_StateController controller)
	{
		return ((TG_BattleSceneManager)controller).BattleStartUI.IsAnimationCompleted;
	}
}
