/*
 * Defines the base for mine effects, which act on units around a position within a radius.
 */
using UnityEngine;

public abstract class TG_SO_LandMineEffect : ScriptableObject
{
    public abstract void InvokeEffect(Vector3 minePos, float radius);
}
