/*
 * Delegates to the battle scene manager to report whether the battle's win condition currently
 * holds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsWinConditonMeets", menuName = "BehaviorTree/BattleManager/Condition/IsWinConditonMeets")]
public class TG_SO_IsWinConditonMeets : TG_SO_Condition
{
	public override bool IsConditionMeet(TG_StateController controller)
	{
		return ((TG_BattleSceneManager)controller).IsWinConditionMeets();
	}
}
