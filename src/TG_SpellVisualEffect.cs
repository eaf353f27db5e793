/*
 * Base pooled spell effect. Init scales the particles, reactivates the object and all its direct
 * children, places it half a unit above the spawn point, and calls the activation callback after
 * m_activationDelay seconds through a DOTween delayed call.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class TG_SpellVisualEffect : MonoBehaviour
{
	[SerializeField]
	protected string m_ID;
	private Vector3 m_spawnPosOffset = new Vector3(0, 0.5f, 0);
	[SerializeField]
	protected float m_activationDelay;
	[SerializeField]
	protected TG_ParticleAdjuster m_ParticleAdjuster;

	public string ID => m_ID;

	public virtual void Init(float size, Vector3 spawnPos, Action activateSpell)
	{
		m_ParticleAdjuster.AdjustSize(size);

		gameObject.SetActive(true);
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(true);
		}
		gameObject.transform.position = spawnPos + m_spawnPosOffset;

		DOVirtual.DelayedCall(m_activationDelay, () =>
		{
			activateSpell();
		}).SetAutoKill();
	}
}
