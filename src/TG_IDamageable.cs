/// <summary>
/// A target that can also take damage, with critical and armor-ignoring flags, and restore health.
/// </summary>
public interface TG_IDamageable : TG_ITargetable
{
	void TakeDamage(int damage, TG_Allegiance attackerAllegiance, bool isCritical, bool ignoreArmor);
	void RestoreHealth(int healthRestored);
}
