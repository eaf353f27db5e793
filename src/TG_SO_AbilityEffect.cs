/*
 * Base asset for ability effects with start, update and end hooks. Only OnStart receives the
 * controller, so subclasses mark the ability invoked and reset its timer there.
 */
using UnityEngine;

public abstract class TG_SO_AbilityEffect : ScriptableObject
{
    [SerializeField]
    private string newScriptableObjectName;
    public string NewScriptableObjectName { get => newScriptableObjectName; set => newScriptableObjectName = value; }
    public abstract void OnStart(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController);
    public abstract void OnUpdate(TG_IHaveAbilities abilityUser);
    public abstract void OnEnd(TG_IHaveAbilities abilityUser);
}
