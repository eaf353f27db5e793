/*
 * Exposes a target's transform, position and hitbox height, and whether it is disabled for a given
 * attacker allegiance.
 */
using UnityEngine;

public interface TG_ITargetable
{
	Transform GetTransform();
	Vector3 GetPosition();
	float GetHitboxHeight();
	bool IsDisabled(TG_Allegiance attackerAllegiance);
}
