/*
 * Scales uniformly by a factor, applied to the assigned particle system's transform or, when none
 * is set, to this object's own transform.
 */
using UnityEngine;

public class TG_ParticleAdjuster : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem m_ParticleParent;

	public void AdjustSize(float size)
	{
		if (m_ParticleParent)
		{
			m_ParticleParent.transform.localScale = Vector3.one * size;
		}
		else
		{
			transform.localScale = Vector3.one * size;
		}
	}
}
