/*
 * Base asset type; each subclass decides whether one relic requirement currently holds.
 */
using UnityEngine;

public abstract class TG_SO_RelicCondition : ScriptableObject
{
    public abstract bool IsConditionMeet(TG_RelicController relicController);
}
