/*
 * Abstract base for state actions: StartAction runs on state entry, and UpdateAction on each state
 * update.
 */
using UnityEngine;

public abstract class TG_SO_StateAction : ScriptableObject
{
	public abstract void StartAction(TG_StateController controller);
	public abstract void UpdateAction(TG_StateController controller);
}
