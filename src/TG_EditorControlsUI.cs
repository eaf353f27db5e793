/*
 * Drives the editor's language picker. A label shows the translated name of the current language,
 * and the next/prev buttons step a wrap-around index through TG_Languages.availableLanguages,
 * applying each choice to the settings asset. InitLanguageControls must run before any click,
 * because it registers the button listeners and sets the starting index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class TG_EditorControlsUI : MonoBehaviour
{
    // Constants
    // ---------
    const string next = "NEXT";
    const string prev = "PREV";

    // Properties
    // ----------
    [Space(5)]
    [SerializeField]
    private TG_SO_Settings SO_Settings;

    [Header("Controls")]
    public Button backButton;
    public Button exitButton;

    [Header("Language Picker")]
    public Button nextLanguageButton;
    public Button prevLanguageButton;
    public GameObject languagePickerObject;
    public Text languageText;
    [HideInInspector] public List<TG_Languages.LanguageGroup> availableLanguageList;
    /// <summary>
    /// Position of the current language in availableLanguageList; it stays 0 if the current
    /// language is not found.
    /// </summary>
    int languageIndex;

    // Public Functions
    // ----------------
    public void ShowLanguagePicker()
    {
        languagePickerObject.gameObject.SetActive(true);
    }

    public void HideLanguagePicker()
    {
        languagePickerObject.gameObject.SetActive(false);
    }

    public void InitLanguageControls()
    {
        availableLanguageList = TG_Languages.availableLanguages;

        nextLanguageButton.onClick.AddListener(() => { _SwitchLanguage(next); });
        prevLanguageButton.onClick.AddListener(() => { _SwitchLanguage(prev); });

        string _lang;
        // The translation key is "languages/" plus the language name, and the raw name is passed
        // as the second argument.
        _lang = TG_Localizer.GetTranslation("languages/" + SO_Settings.m_CurrentLanguage._LangName, SO_Settings.m_CurrentLanguage._LangName);

        languageText.text = _lang.ToUpper();

        // Finds the current language by equality, and the first match sets the index.
        for(int i = 0; i < availableLanguageList.Count; i++)
        {
            if (SO_Settings.m_CurrentLanguage == availableLanguageList[i])
            {
                languageIndex = i;
                break;
            }
        }
    }

    // Private Functions
    // -----------------
    void _SwitchLanguage(string changeLanguage)
    {
        if (changeLanguage == next)
        {
            languageIndex++;

            // The index wraps: with 3 languages, next from index 2 goes to 0, and prev from 0 goes
            // to 2.
            if (languageIndex > availableLanguageList.Count - 1)
            {
                languageIndex = 0;
            }
        }

        else if (changeLanguage == prev)
        {
            languageIndex--;

            if (languageIndex < 0)
            {
                languageIndex = availableLanguageList.Count - 1;
            }
        }

        // Any string other than next or prev leaves the index unchanged, but the same language is
        // still reapplied and the label redrawn.
        SO_Settings.ChangeLanguage(availableLanguageList[languageIndex]);
        string _lang;
        _lang = TG_Localizer.GetTranslation("languages/" + availableLanguageList[languageIndex]._LangName, availableLanguageList[languageIndex]._LangName);

        languageText.text = _lang.ToUpper();
    }
}
