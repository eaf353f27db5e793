/*
 * Delegates to the battle scene manager to report whether the battle's lose condition currently
 * holds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsLoseConditionMeets", menuName = "BehaviorTree/BattleManager/Condition/IsLoseConditionMeets")]
public class TG_SO_IsLoseConditionMeets : TG_SO_Condition
{
	public override bool IsConditionMeet(TG_StateController controller)
	{
		return ((TG_BattleSceneManager)controller).IsLoseConditionMeets();
	}
}
