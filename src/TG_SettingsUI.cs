/*
 * Drives the settings window. Option controls write their value into the shared TG_SO_Settings
 * asset, refresh their own label and then ask the asset to apply the value. Awake wires every
 * button, slider and toggle once and draws the initial quality, resolution and fullscreen labels.
 * OnEnable re-reads the asset each time the window opens, so labels match the stored values. Arrow
 * controls step an index through a list in the asset with wrap-around, and closing and
 * surrendering are handed to callbacks that other code sets through AssignOnSettingClose and
 * AssignOnSurrenderAction.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TG_SettingsUI : MonoBehaviour
{
	[Header("Scriptable Object")]
	[SerializeField]
	private TG_SO_Settings SO_Settings;

	[Space(5f)]
	[Header("Navigation")]
	[SerializeField]
	private Button m_BackButton;

	[SerializeField]
	private Button m_MainMenuButton;

	[SerializeField]
	private Button m_SurrenderButton;

	/// <summary>
	/// Holds a single callback that runs at the end of Back. Assigning a new one replaces it.
	/// </summary>
	private Action _OnSettingsClose;

	private Action _OnSurrenderAction;

	[Space(5f)]
	[Header("Graphic Quality")]
	[SerializeField]
	private TG_SettingsUIItem m_GraphicQualitySC;

	[Header("Screen Resolution")]
	[SerializeField]
	private TG_SettingsUIItem m_ScreenResolutionSC;

	[Header("Fullscreen Settings")]
	[SerializeField]
	private TG_SettingsUIItem m_FullscreenSC;

	[Header("Music Settings")]
	[SerializeField]
	private TG_SettingsUIItem m_MusicSC;

	[Header("Sfx Settings")]
	[SerializeField]
	private TG_SettingsUIItem m_SfxSC;

    [Header("Language")]
    [SerializeField]
    private TG_SettingsUIItem m_LanguageSC;

    [Header("Anonymous Data")]
	[SerializeField]
	private Toggle m_SendAnonymousDataToggle;

	[Header("Seed")]
	[SerializeField]
	private GameObject m_SeedFooterObject;

	[SerializeField]
	private Text m_SeedFooterText;

    /// <summary>
    /// Taken from TG_Languages.availableLanguages. languageIndex is a position in this list, and
    /// _SwitchLanguage wraps it.
    /// </summary>
    private List<TG_Languages.LanguageGroup> availableLanguageList;

    private int languageIndex;

    private void Awake()
    {
        // Listeners run in the order they are added, so each button plays the generic click sound
        // before running its own action.
        m_BackButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_BackButton.onClick.AddListener(Back);
        // In the main menu scene the main-menu and surrender buttons are hidden and get no
        // listeners. In any other scene they are shown and wired.
        if (SceneManager.GetActiveScene().name == TG_SceneNames.MAINMENU)
        {
            m_MainMenuButton.gameObject.SetActive(false);
            m_SurrenderButton.gameObject.SetActive(false);
        }
        else
        {
            m_MainMenuButton.gameObject.SetActive(true);
            m_MainMenuButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
            m_MainMenuButton.onClick.AddListener(GoToMainMenu);
            m_SurrenderButton.gameObject.SetActive(true);
            m_SurrenderButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
            m_SurrenderButton.onClick.AddListener(OnSurrenderButtonClick);
        }

        m_GraphicQualitySC.m_NextButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_GraphicQualitySC.m_PrevButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        // Next steps the index by +1 and previous by -1. Each lambda captures its direction for
        // the shared switch method.
        m_GraphicQualitySC.m_NextButton.onClick.AddListener(delegate
        {
            _SwitchQuality(1);
        });
        m_GraphicQualitySC.m_PrevButton.onClick.AddListener(delegate
        {
            _SwitchQuality(-1);
        });
        m_ScreenResolutionSC.m_NextButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_ScreenResolutionSC.m_PrevButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_ScreenResolutionSC.m_NextButton.onClick.AddListener(delegate
        {
            _SwitchResolution(1);
        });
        m_ScreenResolutionSC.m_PrevButton.onClick.AddListener(delegate
        {
            _SwitchResolution(-1);
        });

        m_FullscreenSC.m_NextButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_FullscreenSC.m_PrevButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_FullscreenSC.m_NextButton.onClick.AddListener(delegate
        {
            _SwitchFullscreenMode(1);
        });
        m_FullscreenSC.m_PrevButton.onClick.AddListener(delegate
        {
            _SwitchFullscreenMode(-1);
        });

        // Slider changes arrive continuously while dragging, and each one updates the stored
        // volume and the label.
        m_MusicSC.m_Slider.onValueChanged.AddListener(_AdjustMusicVolume);
        m_SfxSC.m_Slider.onValueChanged.AddListener(_AdjustSfxVolume);
        // The sfx slider must carry an EventTrigger component, or GetComponent returns null and
        // adding the entry throws. The PointerUp entry plays a sample sound once on release rather
        // than on every value change during a drag.
        EventTrigger sfxSliderTrigger = m_SfxSC.m_Slider.GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback.AddListener(delegate
        {
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySFXVolumeChangeSfx();
        });
        sfxSliderTrigger.triggers.Add(entry);

        m_LanguageSC.m_NextButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_LanguageSC.m_PrevButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_LanguageSC.m_NextButton.onClick.AddListener(delegate
        {
            _SwitchLanguage(1);
        });
        m_LanguageSC.m_PrevButton.onClick.AddListener(delegate
        {
            _SwitchLanguage(-1);
        });

        // The listener is added before isOn is set from the asset. If the stored value differs,
        // the toggle fires once and writes that same value back through UpdateEnableAnalytics.
        m_SendAnonymousDataToggle.onValueChanged.AddListener(delegate
        {
            SO_Settings.UpdateEnableAnalytics(m_SendAnonymousDataToggle.isOn);
        });
        m_SendAnonymousDataToggle.isOn = SO_Settings.m_EnableAnalytics;

        availableLanguageList = TG_Languages.availableLanguages;
        TG_Localizer.GetTranslation("languages/" + SO_Settings.m_CurrentLanguage._LangName, SO_Settings.m_CurrentLanguage._LangName);
        // Finds the stored language in the list by equality. If nothing matches, languageIndex
        // keeps its previous value, which is 0 on first load.
        for (int i = 0; i < availableLanguageList.Count; i++)
        {
            if (SO_Settings.m_CurrentLanguage == availableLanguageList[i])
            {
                languageIndex = i;
                break;
            }
        }

        // A step of 0 keeps each index, but redraws its label and applies the stored value through
        // the asset.
        _SwitchQuality(0);
		_SwitchResolution(0);
		_SwitchFullscreenMode(0);
	}

	/// <summary>
	/// Runs each time the window is shown, and after Awake on first activation. This keeps the
	/// labels in line with the asset even if it changed while the window was hidden.
	/// </summary>
	private void OnEnable()
	{
		string qualityNameTranslation = GetQualityNameTranslation(SO_Settings.m_QualityList[SO_Settings.m_CurrentQualityIndex]);
		m_GraphicQualitySC.m_ValueText.text = qualityNameTranslation.ToUpper();
		string resolutionName = SO_Settings.m_ResolutionList[SO_Settings.m_CurrentResolutionIndex];
		m_ScreenResolutionSC.m_ValueText.text = resolutionName;
		string fullscreenModeName = SO_Settings.m_FullscreenList[SO_Settings.m_CurrentFullscreenIndex];
		string fullscreenModeTranslation = TG_Localizer.GetTranslation("GeneralUI/" + fullscreenModeName);
		m_FullscreenSC.m_ValueText.text = fullscreenModeTranslation.ToUpper();

        // languageIndex is set to the entry whose _LangName equals the translated name. If no
        // entry matches, the index found earlier is kept.
        availableLanguageList = TG_Languages.availableLanguages;
        string languageNameTranslation = TG_Localizer.GetTranslation("languages/" + SO_Settings.m_CurrentLanguage._LangName, SO_Settings.m_CurrentLanguage._LangName);
        for (int i = 0; i < availableLanguageList.Count; i++)
        {
            if (languageNameTranslation == availableLanguageList[i]._LangName)
            {
                languageIndex = i;
                break;
            }
        }

        m_LanguageSC.m_ValueText.text = languageNameTranslation.ToUpper();

        // Setting a slider value fires onValueChanged when the value differs, which runs the
        // adjust handlers and writes the same value back. Labels show volume as a whole
        // percentage, so 0.754 becomes 75.
        m_MusicSC.m_Slider.value = SO_Settings.m_CurrentMusicVolume;
		m_MusicSC.m_ValueText.text = Mathf.RoundToInt(SO_Settings.m_CurrentMusicVolume * 100f).ToString();
		m_SfxSC.m_Slider.value = SO_Settings.m_CurrentSfxVolume;
		m_SfxSC.m_ValueText.text = Mathf.RoundToInt(SO_Settings.m_CurrentSfxVolume * 100f).ToString();
		// The seed footer appears only outside the main menu scene, and shows randomSeed from the
		// shared save data.
		if (SceneManager.GetActiveScene().name != TG_SceneNames.MAINMENU)
		{
			m_SeedFooterObject.gameObject.SetActive(value: true);
			m_SeedFooterText.text = TG_Localizer.GetTranslation("GeneralUI/seed") + " : " + MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.randomSeed;
		}
		else
		{
			m_SeedFooterObject.gameObject.SetActive(value: false);
		}

	}

	public void Update()
	{
		InputControls();
	}

	/// <summary>
	/// Escape invokes the back button's onClick, so it gets the same click sound and Back call as a
	/// real click. Escape is ignored while the confirmation dialog is open, so it does not also
	/// close the settings behind that dialog.
	/// </summary>
	public void InputControls()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive())
		{
			m_BackButton.onClick.Invoke();
		}
	}

	public void Back()
	{
		// Deactivating the object stops Unity from calling Update, so Escape is no longer polled.
		// The rest of this method still runs.
		base.gameObject.SetActive(value: false);
		// In the main menu, the controller state returns to MAIN_MENU. With a joystick, the
		// settings button is reselected so navigation keeps a focused control. The instance check
		// uses Unity's object truthiness, so a missing or destroyed manager skips this block.
		if (SceneManager.GetActiveScene().name == TG_SceneNames.MAINMENU && MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
		{
			MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.MAIN_MENU);
			if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
			{
				MyTools_GenericSingleton<TG_MainMenu>.Instance.mainMenuUI.settingButton.Select();
			}
		}
		// The close callback runs last, after the window is already inactive.
		if (_OnSettingsClose != null)
		{
			_OnSettingsClose();
		}
	}
	/// <summary>
	/// Does not leave the scene directly. It opens the confirmation dialog with a translated prompt
	/// and passes the scene change as the action for that dialog to run.
	/// </summary>
	private void GoToMainMenu()
	{
		MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
		MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext"));
		MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(delegate
		{
			MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.MAINMENU);
		}, true);
	}

	/// <summary>
	/// Turns off the three navigation buttons. They stay non-interactable until other code sets
	/// interactable again.
	/// </summary>
	public void DisableNavigationButtons()
	{
		m_SurrenderButton.interactable = false;
		m_MainMenuButton.interactable = false;
		m_BackButton.interactable = false;
	}

	public void SelectGraphicQuality()
	{
		m_GraphicQualitySC.selfSelectable.Select();
	}

	/// <summary>
	/// Replaces any earlier callback. Passing null clears it.
	/// </summary>
	public void AssignOnSettingClose(Action OnSettingsClose)
	{
		_OnSettingsClose = OnSettingsClose;
	}

	public void AssignOnSurrenderAction(Action OnSurrenderAction)
	{
		_OnSurrenderAction = OnSurrenderAction;
	}

	/// <summary>
	/// Does nothing when no surrender action has been assigned.
	/// </summary>
	private void OnSurrenderButtonClick()
	{
		if (_OnSurrenderAction != null)
		{
			_OnSurrenderAction();
		}
	}

	private void _SwitchQuality(int indexDirection)
	{
		// InitSettings is called first when the quality list is empty, because the modulo below
		// divides by the list's count.
		if (SO_Settings.m_QualityList.Count <= 0)
		{
			SO_Settings.InitSettings();
		}
		// Example with a list of 5: index 4 with a step of +1 gives 5 % 5 = 0. Index 0 with a step
		// of -1 gives -1 % 5 = -1 in C#, and the check below turns that into 4.
		SO_Settings.m_CurrentQualityIndex = (SO_Settings.m_CurrentQualityIndex + indexDirection) % SO_Settings.m_QualityList.Count;
		if (SO_Settings.m_CurrentQualityIndex < 0)
		{
			// Resetting to Count - 1 is the right wrap for a step of -1, which is the only
			// negative step used in this class.
			SO_Settings.m_CurrentQualityIndex = SO_Settings.m_QualityList.Count - 1;
		}
		string qualityNameTranslation = GetQualityNameTranslation(SO_Settings.m_QualityList[SO_Settings.m_CurrentQualityIndex]);
		m_GraphicQualitySC.m_ValueText.text = qualityNameTranslation.ToUpper();
		// The label is set from the new index first, and then the asset applies the same index.
		SO_Settings.UpdateGraphicQuality();
	}

	private void _SwitchResolution(int indexDirection)
	{
		// Wraps the same way as _SwitchQuality but has no empty-list guard, so the resolution list
		// must hold at least one entry before Awake runs.
		SO_Settings.m_CurrentResolutionIndex = (SO_Settings.m_CurrentResolutionIndex + indexDirection) % SO_Settings.m_ResolutionList.Count;
		if (SO_Settings.m_CurrentResolutionIndex < 0)
		{
			SO_Settings.m_CurrentResolutionIndex = SO_Settings.m_ResolutionList.Count - 1;
		}
		string resolutionName = SO_Settings.m_ResolutionList[SO_Settings.m_CurrentResolutionIndex];
		m_ScreenResolutionSC.m_ValueText.text = resolutionName;
		SO_Settings.UpdateScreenResolution();
	}

	private void _SwitchFullscreenMode(int indexDirection)
	{
		// Wraps like _SwitchQuality over the fullscreen list. Names in that list double as
		// localisation keys under GeneralUI/. The change is applied through
		// UpdateScreenResolution, the same call the resolution switch uses.
		SO_Settings.m_CurrentFullscreenIndex = (SO_Settings.m_CurrentFullscreenIndex + indexDirection) % SO_Settings.m_FullscreenList.Count;
		if (SO_Settings.m_CurrentFullscreenIndex < 0)
		{
			SO_Settings.m_CurrentFullscreenIndex = SO_Settings.m_FullscreenList.Count - 1;
		}
		string fullscreenModeName = SO_Settings.m_FullscreenList[SO_Settings.m_CurrentFullscreenIndex];
		string translation = TG_Localizer.GetTranslation("GeneralUI/" + fullscreenModeName);
		m_FullscreenSC.m_ValueText.text = translation.ToUpper();
		SO_Settings.UpdateScreenResolution();
	}

	/// <summary>
	/// newVolume comes straight from the slider. The label shows it as a whole percentage, so 0.5
	/// shows 50.
	/// </summary>
	private void _AdjustMusicVolume(float newVolume)
	{
		SO_Settings.m_CurrentMusicVolume = newVolume;
		m_MusicSC.m_ValueText.text = Mathf.RoundToInt(newVolume * 100f).ToString();
		SO_Settings.UpdateMusicVolume();
	}

	/// <summary>
	/// Works the same way as the music handler. The sample sound is played separately by the
	/// PointerUp trigger set up in Awake.
	/// </summary>
	private void _AdjustSfxVolume(float newVolume)
	{
		SO_Settings.m_CurrentSfxVolume = newVolume;
		m_SfxSC.m_ValueText.text = Mathf.RoundToInt(newVolume * 100f).ToString();
		SO_Settings.UpdateSfxVolume();
	}

	private void _SwitchLanguage(int indexDirection)
	{
		// Wraps languageIndex like the other switches, then stores the new language in the asset
		// and shows its translated name.
		languageIndex = (languageIndex + indexDirection) % availableLanguageList.Count;
		if (languageIndex < 0)
		{
			languageIndex = availableLanguageList.Count - 1;
		}
		SO_Settings.ChangeLanguage(availableLanguageList[languageIndex]);
		string translation = TG_Localizer.GetTranslation("languages/" + availableLanguageList[languageIndex]._LangName, availableLanguageList[languageIndex]._LangName);
		m_LanguageSC.m_ValueText.text = translation.ToUpper();
		// Steps of 0 redraw the quality and fullscreen labels in the new language. Resolution
		// labels are shown without translation, so they are left unchanged.
		_SwitchQuality(0);
		_SwitchFullscreenMode(0);
	}

	/// <summary>
	/// activeInHierarchy is also false when a parent is inactive, not only when this object itself
	/// is disabled.
	/// </summary>
	public bool IsWindowActive()
	{
		return base.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Maps the five fixed quality names to GeneralUI localisation keys. Any other name returns an
	/// empty string, which leaves the quality label blank.
	/// </summary>
	public string GetQualityNameTranslation(string name)
	{
		if (name == "Very Low")
		{
			return TG_Localizer.GetTranslation("GeneralUI/verylow");
		}
		if (name == "Low")
		{
			return TG_Localizer.GetTranslation("GeneralUI/low");
		}
		if (name == "Medium")
		{
			return TG_Localizer.GetTranslation("GeneralUI/medium");
		}
		if (name == "High")
		{
			return TG_Localizer.GetTranslation("GeneralUI/high");
		}
		if (name == "Very High")
		{
			return TG_Localizer.GetTranslation("GeneralUI/veryhigh");
		}
		return "";
	}
}
