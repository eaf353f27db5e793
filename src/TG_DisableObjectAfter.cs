/*
 * Deactivates its GameObject once m_ActivePeriod seconds of scaled time pass; disabling resets the
 * countdown, so each reactivation waits the full period again.
 */
using UnityEngine;

public class TG_DisableObjectAfter : MonoBehaviour
{
	[SerializeField]
	private float m_ActivePeriod;

	private float m_ActivePeriodCounter;

	void Awake()
	{
		m_ActivePeriodCounter = m_ActivePeriod;
	}

	void Update()
	{
		m_ActivePeriodCounter -= Time.deltaTime;

		if (m_ActivePeriodCounter < 0)
			gameObject.SetActive(false);
	}

	void OnDisable()
	{
		m_ActivePeriodCounter = m_ActivePeriod;
	}
}
