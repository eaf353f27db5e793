/*
 * Obsolete condition that logs an error on every check and then still returns whether the player
 * base is destroyed.
 */
using TG.Common;
using UnityEngine;

[System.Obsolete("Use TG_SO_IsLoseConditionMeets instead")]
public class TG_SO_IsPlayerBaseDestroyed : TG_SO_Condition

{
    public override bool IsConditionMeet(TG_StateController controller)
    {
        Debug.LogError("USING OBSOLETE CONDITION : TG_SO_IsPlayerBaseDestroyed");

        return ((TG_BattleSceneManager)controller).IsPlayerBaseDestroyed();
    }
}
