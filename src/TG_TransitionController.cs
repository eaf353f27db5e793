/*
 * Fades a full-screen canvas group in and out as coroutines, blocking input while the curtain is
 * up and exposing IsTransitioning during each fade.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Full-screen curtain faded in before a scene change and out once the new scene is loaded (driven by TG_ChangeScreen).
/// </summary>
public class TG_TransitionController : MonoBehaviour
{
	[SerializeField] private CanvasGroup m_CanvasGroup;
	[SerializeField] private float m_TransitionDuration = 0.5f;

	private bool m_IsTransitioning;
	public bool IsTransitioning { get => m_IsTransitioning; private set => m_IsTransitioning = value; }

	public IEnumerator StartTransitionIn()
	{
		m_CanvasGroup.gameObject.SetActive(true);
		// Raycasts are blocked before the fade in, so clicks cannot reach the screen underneath.
		m_CanvasGroup.blocksRaycasts = true;
		yield return DoFade(0f, 1f);
	}

	public IEnumerator StartTransitionOut()
	{
		yield return DoFade(1f, 0f);
		m_CanvasGroup.blocksRaycasts = false;
		m_CanvasGroup.gameObject.SetActive(false);
	}

	private IEnumerator DoFade(float from, float to)
	{
		IsTransitioning = true;
		float time = 0f;
		m_CanvasGroup.alpha = from;
		while (time < m_TransitionDuration)
		{
			// Unscaled time keeps the fade running when Time.timeScale is 0. With a duration of 0
			// the loop is skipped and the alpha jumps straight to the end value.
			time += Time.unscaledDeltaTime;
			m_CanvasGroup.alpha = Mathf.Lerp(from, to, time / m_TransitionDuration);
			yield return null;
		}
		m_CanvasGroup.alpha = to;
		IsTransitioning = false;
	}
}
