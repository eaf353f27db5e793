/*
 * Defines the contract for enrage effects: apply with Execute, undo with End.
 */
using UnityEngine;

public abstract class TG_SO_EnrageTimerEffect : ScriptableObject
{
    public abstract void Execute();
    public abstract void End();
}
