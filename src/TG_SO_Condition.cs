/*
 * Abstract base for condition assets; each subclass answers a yes or no question about the given
 * state controller.
 */
using UnityEngine;

public abstract class TG_SO_Condition : ScriptableObject
{
	public abstract bool IsConditionMeet(TG_StateController controller);
}
