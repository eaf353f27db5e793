/*
 * Abstract base for state assets, driven by a TG_StateController through StartState and
 * UpdateState.
 */
using UnityEngine;

public abstract class TG_SO_State : ScriptableObject
{
	public abstract void StartState(TG_StateController controller);
	public abstract void UpdateState(TG_StateController controller);
}
