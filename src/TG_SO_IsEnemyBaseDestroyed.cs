/*
 * Obsolete condition that logs an error on every check and then still returns whether the enemy
 * base is destroyed.
 */
using TG.Common;
using UnityEngine;

[System.Obsolete("Use TG_SO_IsWinConditionMeets instead")]
public class TG_SO_IsEnemyBaseDestroyed : TG_SO_Condition
{
	public override bool IsConditionMeet(TG_StateController controller)
	{
        Debug.LogError("USING OBSOLETE CONDITION : TG_SO_IsEnemyBaseDestroyed");

        return ((TG_BattleSceneManager)controller).IsEnemyBaseDestroyed();
	}
}
