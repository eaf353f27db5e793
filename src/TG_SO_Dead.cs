/*
 * Base for death behaviours: a subclass handles the moment of death and each step of decay.
 */
using UnityEngine;

public abstract class TG_SO_Dead : ScriptableObject
{
	[SerializeField] protected float m_DecayingTime;

	public abstract void Dead(TG_IDamageable deadObject);
	public abstract void Decaying(TG_IDamageable deadObject, float elapsedTime);
}
