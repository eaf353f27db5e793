/*
 * Runs one scene change at a time. ChangeScreen resets the time scale and the audio snapshot, then
 * queues a coroutine that waits while ChangeScreenCoroutine is set and then starts DoChangeScreen.
 * That routine kills tweens, optionally plays the transition-in, loads the scene, waits until it
 * reports loaded, optionally plays the transition-out, then clears the field and hides tooltips.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TG_ChangeScreen : MyTools_GenericSingleton<TG_ChangeScreen>
{
	#region Reference

	public TG_TransitionController transitionController;
	public TG_SO_Persistents persistents;
	Coroutine ChangeScreenCoroutine;

	#endregion Reference

	public void ChangeScreen(string sceneName, bool withTransitionIn = true, bool withTransitionOut = true)
	{
		// Restores normal speed so a paused or slowed scene does not carry its time scale into the
		// transition.
		Time.timeScale = 1;
		MyTools_GenericSingleton<TG_AudioManager>.Instance.InBattleSnapshot.TransitionTo(0);
		StartCoroutine(WaitForFinishedChangingScreen(sceneName, withTransitionIn, withTransitionOut));
	}

	public IEnumerator WaitForFinishedChangingScreen(string sceneName, bool withTransitionIn = true, bool withTransitionOut = true)
	{
		while(ChangeScreenCoroutine != null)
		{
			yield return null;
		}
		ChangeScreenCoroutine = StartCoroutine(DoChangeScreen(sceneName, withTransitionIn, withTransitionOut));
	}

	private IEnumerator DoChangeScreen(string sceneName, bool withTransitionIn, bool withTransitionOut)
	{
		yield return new WaitForEndOfFrame();
		DOTween.KillAll(false);

		if (withTransitionIn)
		{
			yield return StartCoroutine(transitionController.StartTransitionIn());
		}

		LoadScene(sceneName);

		while (!SceneManager.GetSceneByName(sceneName).isLoaded)
		{
			yield return null;
		}

		if (withTransitionOut)
		{
			yield return StartCoroutine(transitionController.StartTransitionOut());
		}

		// Cleared only after the transition-out ends, so a queued change waits for the whole
		// sequence.
		ChangeScreenCoroutine = null;
		MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
	}

	private void LoadScene(string sceneName)
	{
		persistents.currentSceneName = sceneName;
		SceneManager.LoadScene(sceneName);
	}
}
