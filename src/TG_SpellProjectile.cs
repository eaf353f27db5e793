/*
 * Falling projectile version of a spell visual effect that delays the spell until impact. Init
 * stores the size, target point and callback, places the projectile above the target and pushes it
 * down. On the first collision the collider is disabled; 0.1 s later an explosion scaled by size
 * spawns at the target and the spell callback runs, and 0.2 s later the projectile deactivates so
 * the pool can reuse it.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class TG_SpellProjectile : TG_SpellVisualEffect
{
	[SerializeField]
	private Rigidbody m_Rigidbody;
	[SerializeField]
	private SphereCollider m_Collider;
	[SerializeField]
	private GameObject m_ExplosionPrefab;
	[SerializeField]
	private float m_StartHeight = 5;
	[SerializeField]
	private float m_ProjectileSpeed = 100;

	private float m_TempSizeMultiplier;
	private Vector3 m_ExplosionSpawnPos;
	private Action m_ActivateSpell;

	public override void Init(float size, Vector3 spawnPosition, Action activateSpell)
	{
		gameObject.SetActive(true);
		m_Collider.enabled = true;

		m_TempSizeMultiplier = size;
		m_ExplosionSpawnPos = spawnPosition;
		m_ActivateSpell = activateSpell;

		// Start height scales with size: size 2 with the default 5 starts 10 units above the
		// target.
		spawnPosition.y += size * m_StartHeight;
		transform.position = spawnPosition;
		m_ParticleAdjuster.AdjustSize(size * 0.75f);

		// Downward force also scales with size: size 2 with the default speed 100 gives 200.
		m_Rigidbody.AddForce(Vector3.down * size * m_ProjectileSpeed);
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (gameObject.activeInHierarchy)
		{
			// Disabling the collider keeps further contacts from scheduling the delayed calls
			// again.
			m_Collider.enabled = false;

			DOVirtual.DelayedCall(0.1f, () =>
			{
				if (gameObject)
				{
					GameObject explosion = Instantiate(m_ExplosionPrefab);
					TG_ParticleAdjuster particleAdjuster = explosion.GetComponent<TG_ParticleAdjuster>();

					explosion.transform.position = m_ExplosionSpawnPos;
					particleAdjuster.AdjustSize(m_TempSizeMultiplier);
					m_ActivateSpell();
				}

			}).SetAutoKill();

			DOVirtual.DelayedCall(0.2f, () =>
			{
				if (gameObject)
				{
					gameObject.SetActive(false);
				}
			}).SetAutoKill();
		}
	}
}
