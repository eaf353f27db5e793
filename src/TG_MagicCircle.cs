/*
 * Targeting circle whose ID lets the spell manager reuse it; Init scales its particles to the
 * spell's diameter.
 */
using UnityEngine;

public class TG_MagicCircle : MonoBehaviour
{
	[SerializeField]
	private string m_ID;
	[SerializeField]
	private TG_ParticleAdjuster m_ParticleAdjuster;

	public string ID => m_ID;

	public void Init(float radius)
	{
		m_ParticleAdjuster.AdjustSize(radius * 2);
	}
}
