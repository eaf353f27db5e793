using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Sirenix.OdinInspector;

/// <summary>
/// Data structure to hold settings related data
/// </summary>
[CreateAssetMenu(fileName = "Settings", menuName = "Settings")]
public class TG_SO_Settings : ScriptableObject
{
    [ReadOnly]
    public int m_CurrentQualityIndex;
    [ReadOnly]
    public List<string> m_QualityList = new List<string>();

    [SerializeField]
    [ReadOnly]
    public int m_CurrentResolutionIndex;
    [ReadOnly]
    public List<string> m_ResolutionList = new List<string>();

    [ReadOnly]
    public int m_CurrentFullscreenIndex;
    [ReadOnly]
    public List<string> m_FullscreenList = new List<string>();

    [ReadOnly]
    public float m_CurrentMusicVolume;
    [ReadOnly]
    public float m_CurrentSfxVolume;
    [ReadOnly]
    public TG_Languages.LanguageGroup m_CurrentLanguage;
    public Action m_ChangeLanguageCallback;
    [ReadOnly]
    public bool m_EnableAnalytics;

    /// <summary>
    /// Initialize the game settings according to player preference and current platform.
    /// </summary>
    public void InitSettings()
    {
        // Initilise graphics settings.
        m_QualityList = new List<string>(QualitySettings.names);
        // Quality level 1 is used when nothing is saved. UpdateGraphicQuality then writes it back
        // to PlayerPrefs.
        m_CurrentQualityIndex = PlayerPrefs.GetInt("quality", 1);
        UpdateGraphicQuality();
        // Initilise resolution settings.
        InitResolutions();        
        // Initilise fullscreen settings.
        m_FullscreenList = new List<string> { "yes", "no" };
        // -1 means nothing saved. That value, or any index past the list, falls back to 0, which
        // is "yes" (fullscreen window).
        m_CurrentFullscreenIndex = PlayerPrefs.GetInt("fullscreenMode", -1);
        if (m_CurrentFullscreenIndex == -1 || m_CurrentFullscreenIndex >= m_FullscreenList.Count)
        {
            m_CurrentFullscreenIndex = 0;
        }
        // Update screen resolution only when resolution is valid
        if (m_CurrentResolutionIndex >= 0 && m_CurrentFullscreenIndex >= 0)
        {
            UpdateScreenResolution();
        }
        // Initilise BGM settings.
        m_CurrentMusicVolume = PlayerPrefs.GetFloat("musicVolume", 1);
        // Each Update call both saves to PlayerPrefs and applies, so init re-saves the loaded
        // defaults.
        UpdateMusicVolume();
        // Initilise SFX settings.
        m_CurrentSfxVolume = PlayerPrefs.GetFloat("sfxVolume", 1);
        UpdateSfxVolume();
        // Initilise language settings.
        string lang = PlayerPrefs.GetString("language", "English");
        // The stored name drives both the group lookup and the localizer, and defaults to
        // "English".
        m_CurrentLanguage = TG_Languages.GetLanguageGroup(lang);
        TG_Localizer.SwitchLanguage(lang);
        // Initilise analytics settings.
        int analytics = PlayerPrefs.GetInt("analytics", 1);
        // Track analytics by default.
        if (analytics == 0) 
        {
            m_EnableAnalytics = false;
        }
        else if (analytics == 1)
        {
            m_EnableAnalytics = true;
        }
    }

    /// <summary>
    /// Initilise resolution settings.
    /// </summary>
    private void InitResolutions()
    {
        m_ResolutionList = new List<string>() { "1280 x 720", "1366 x 768", "1440 x 900", "1600 x 900",
        "1600 x 1200", "1920 x 886", "1920 x 1080", "2560 x 1440"};
        // -1 means no saved choice, and only then is a preset auto-detected. A saved index is only
        // bounds-checked from above.
        m_CurrentResolutionIndex = PlayerPrefs.GetInt("resolution", -1);
        if (m_CurrentResolutionIndex == -1)
        {
            List<int> widths = new List<int>();
            List<int> heights = new List<int>();
            int count = m_ResolutionList.Count;
            // Save each resolution's respective width and height.
            for (int i = 0; i < count; ++i)
            {
                string res = m_ResolutionList[i];
                // "1280 x 720" splits at 'x' into "1280 " and " 720". Int32.Parse accepts the
                // surrounding spaces.
                int width = Int32.Parse(res.Substring(0, res.IndexOf('x')));
                int height = Int32.Parse(res.Substring(res.IndexOf('x') + 1));
                widths.Add(width);
                heights.Add(height);
            }
            // Try to set pre-defined resolution that matches current screen resolution.
            for (int i = 0; i < count; ++i)
            {
                // An exact match with the current screen size wins outright.
                if (Screen.width == widths[i] && Screen.height == heights[i])
                {
                    m_CurrentResolutionIndex = i;
                    return;
                }
            }
            // Try to set pre-defined resolution that has the same aspect 
            // as the screen AND is smaller than the screen resolution AND 
            // is closest to the screen resolution.
            float screenAspect = (float)Screen.width / (float)Screen.height;
            // Later matches overwrite earlier ones, so with this ascending list the largest
            // fitting preset wins. On a 3840 x 2160 display that is "2560 x 1440", index 7.
            for (int i = 0; i < count; ++i)
            {
                float settingAspect = (float)widths[i] / (float)heights[i];
                // The size comes from the last entry of Screen.resolutions, not the current window
                // size.
                int maxWidth = Screen.resolutions[Screen.resolutions.Length - 1].width; 
                int maxHeight = Screen.resolutions[Screen.resolutions.Length - 1].height;
                // Resolution index will be the last setting that fulfils the above conditions.
                if (Mathf.Approximately(screenAspect, settingAspect))
                {
                    // Exact size is preferred.
                    if (widths[i] == maxWidth && heights[i] == maxHeight)
                    {
                        m_CurrentResolutionIndex = i;
                        return;
                    }
                    else if (widths[i] < maxWidth && heights[i] < maxHeight)
                    {
                        // No return here, so a later preset of the same aspect that also fits
                        // replaces this one. If none fit, the index stays -1.
                        m_CurrentResolutionIndex = i;
                    }
                }
            }
        }
        else
        {
            // Player pref has something not in the list, change to first option
            if (m_CurrentResolutionIndex >= m_ResolutionList.Count)
            {
                m_CurrentResolutionIndex = 0;
            }
        }
    }

    /// <summary>
    /// Saves the current quality level choice.
    /// Changes the quality settings according to selected quality level.
    /// </summary>
    public void UpdateGraphicQuality()
    {
        PlayerPrefs.SetInt("quality", m_CurrentQualityIndex);
        QualitySettings.SetQualityLevel(m_CurrentQualityIndex);
    }

    /// <summary>
    /// Saves the current screen resolution and fullscreen mode choices.
    /// Changes the screen resolution and fullscreen mode according to the choices.
    /// </summary>
    public void UpdateScreenResolution()
    {
        // Both choices are saved before being applied, and both indices must be valid for the
        // lists.
        PlayerPrefs.SetInt("resolution", m_CurrentResolutionIndex);
        string res = m_ResolutionList[m_CurrentResolutionIndex];
        int width = Int32.Parse(res.Substring(0, res.IndexOf('x')));
        int height = Int32.Parse(res.Substring(res.IndexOf('x') + 1));
        PlayerPrefs.SetInt("fullscreenMode", m_CurrentFullscreenIndex);
        string fs = m_FullscreenList[m_CurrentFullscreenIndex];
        // Any entry other than "yes" or "no" keeps the FullScreenWindow default.
        FullScreenMode fsMode = FullScreenMode.FullScreenWindow;
        if (fs == "yes")
        {
            fsMode = FullScreenMode.FullScreenWindow;
        }
        else if (fs == "no")
        {
            fsMode = FullScreenMode.Windowed;
        }
        Screen.SetResolution(width, height, fsMode);
    }

    /// <summary>
    /// Saves the BGM volume level choice.
    /// Changes the BGM volume level according to the choice.
    /// </summary>
    public void UpdateMusicVolume()
    {
        PlayerPrefs.SetFloat("musicVolume", m_CurrentMusicVolume);
        TG_AudioManager.Instance.AdjustBgmVolume(m_CurrentMusicVolume);
    }

    /// <summary>
    /// Saves the SFX volume level choice.
    /// Changes the SFX volume level according to the choice.
    /// </summary>
    public void UpdateSfxVolume()
    {
        PlayerPrefs.SetFloat("sfxVolume", m_CurrentSfxVolume);
        TG_AudioManager.Instance.AdjustSfxVolume(m_CurrentSfxVolume);
    }

    /// <summary>
    /// Changes the language to the indicated language.
    /// </summary>
    /// <param name="language">Language to change to.</param>
    public void ChangeLanguage(TG_Languages.LanguageGroup language)
    {
        m_CurrentLanguage = language;
        PlayerPrefs.SetString("language", language._LangName);
        TG_Localizer.SwitchLanguage(language._LangName);
        // Invoked after the localizer switch, so listeners already see the new language.
        m_ChangeLanguageCallback?.Invoke();
    }

    public void UpdateEnableAnalytics(bool enable)
    {
        m_EnableAnalytics = enable;

        if (m_EnableAnalytics == false)
        {
            PlayerPrefs.SetInt("analytics", 0);
        }
        else if (m_EnableAnalytics == true)
        {
            PlayerPrefs.SetInt("analytics", 1);
            // Re-initialised only when enabling, and only if the manager instance exists.
            // Disabling just stores 0.
            if (TG_DeltaDNAManager.Instance)
            {
                TG_DeltaDNAManager.Instance.InitDeltaDNA();
            }
        }
    }
}
