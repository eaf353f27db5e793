/*
 * Loading overlay with two variants. Both activate the root and background, then show either the
 * standard or the expo loading text and hide the other.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class TG_LoadingScreen : MonoBehaviour
{
	[Header("Loading Screen")]
	public GameObject background;
	public GameObject loadingText;
	public GameObject loadingTextExpo;

	public void ShowLoadingInterface()
	{
		gameObject.SetActive(true);
		background.gameObject.SetActive(true);
		loadingText.gameObject.SetActive(true);
		loadingTextExpo.gameObject.SetActive(false);
	}

	public void ShowLoadingInterfaceExpo()
	{
		gameObject.SetActive(true);
		background.gameObject.SetActive(true);
		loadingText.gameObject.SetActive(false);
		loadingTextExpo.gameObject.SetActive(true);
	}

	public void HideLoadingInterface()
	{
		// Only the root is deactivated. Child states stay as they are until the next show call
		// resets them.
		gameObject.SetActive(false);
	}
}
