/*
 * Base asset for ability requirements: each subclass decides from the user and the time elapsed
 * since the last invocation whether the ability may run.
 */
using UnityEngine;

public abstract class TG_SO_AbilityCondition : ScriptableObject
{
    [SerializeField]
    private string newScriptableObjectName;

    public string NewScriptableObjectName { get => newScriptableObjectName; set => newScriptableObjectName = value; }

    public abstract bool IsConditionMeet(TG_IHaveAbilities abilityUser, float lastTimeSinceAbilityInvoked);
}
