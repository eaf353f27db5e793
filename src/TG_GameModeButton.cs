/*
 * Game mode toggle button. On Start, its click also plays the generic button sound through the
 * audio manager singleton, and ChangeButtonState swaps its sprite and localized label to match the
 * given mode.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using InControl;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Profiling;
using UnityEngine.Assertions;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DarkTonic.MasterAudio.Examples;

public class TG_GameModeButton : MonoBehaviour
{
	#region Public Attributes
	public Button button;
	#endregion

	#region Private Attributes
	[SerializeField]
	private Image buttonImage;

	[SerializeField]
	private Text buttonText;

	[SerializeField]
	private Sprite campaignModeSprite;

	[SerializeField]
	private Sprite endlessModeSprite;
	#endregion
	void Start()
	{
		button.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
	}

	public void ChangeButtonState(TG_GameMode gameMode)
	{
		// Modes other than CAMPAIGN and ENDLESS leave the current sprite and text unchanged.
		switch(gameMode)
		{
			case TG_GameMode.CAMPAIGN:
				buttonImage.sprite = campaignModeSprite;
				buttonText.text = TG_Localizer.GetTranslation("GeneralUI/campaign", "");
			break;
			case TG_GameMode.ENDLESS:
				buttonImage.sprite = endlessModeSprite;
				buttonText.text = TG_Localizer.GetTranslation("GeneralUI/endless", "");
			break;
		}
	}
}
