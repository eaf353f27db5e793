/*
 * Base asset for spell targeting rules, each deciding whether a world point may be targeted.
 */
using UnityEngine;

public abstract class TG_SO_SpellTargeting : ScriptableObject
{
    public abstract bool IsPointTargetable(Vector3 hitPoint);
}
