/*
 * Base asset that moves a projectile: once at start, then each update.
 */
using UnityEngine;

public abstract class TG_SO_AttackMotion : ScriptableObject
{
    public abstract void StartMotion(TG_Projectile projectile);
    public abstract void UpdateMotion(TG_Projectile projectile);
}
