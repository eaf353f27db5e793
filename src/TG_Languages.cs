/*
 * Holds a fixed table of supported languages as name and code pairs, with three linear lookups
 * over it: group by name, name by code and code by name. Matching uses exact string equality, so
 * any difference in case or spelling misses, and each lookup returns null when nothing matches; if
 * two entries share a key, the first in list order wins.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_Languages
{
	[System.Serializable]
	public class LanguageGroup
	{
		public string _LangName;
		public string _LangCode;

		public LanguageGroup(string langName, string langCode)
		{
			_LangName = langName;
			_LangCode = langCode;
		}
	}

	/// <summary>
	/// Add new language key for later to use in language translation between Resources csv values
	/// </summary>
	public static List<LanguageGroup> availableLanguages = new List<LanguageGroup>()
	{
		new LanguageGroup("English", "en"),
		new LanguageGroup("Chinese", "zh"),
		new LanguageGroup("German", "de"),
		new LanguageGroup("French", "fr"),
		new LanguageGroup("Spanish", "es"),
		new LanguageGroup("Russian", "ru"),
		new LanguageGroup("Korean", "ko"),
		new LanguageGroup("Brazilian Portuguese", "pt-BR")
	};

	/// <summary>
	/// Takes a language name, not a code: "German" yields the group whose code is "de".
	/// </summary>
	public static TG_Languages.LanguageGroup GetLanguageGroup(string language)
	{
		foreach(LanguageGroup group in availableLanguages)
		{
			if (group._LangName == language)
				return group;
		}
		return null;
	}

	public static string GetLanguageName(string languageCode)
	{
		foreach (LanguageGroup group in availableLanguages)
		{
			if (group._LangCode == languageCode)
				return group._LangName;
		}
		return null;
	}

	public static string GetLanguageCode(string languageName)
	{
		foreach (LanguageGroup group in availableLanguages)
		{
			if (group._LangName == languageName)
				return group._LangCode;
		}
		return null;
	}
}
