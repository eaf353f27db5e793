/*
 * Serializable credit entry that holds a fallback title, an optional localization key and
 * multi-line person names. CreditTitle returns the serialized title when the key is empty;
 * otherwise it asks the I2 LocalizationManager for the key's translation in the current language.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

[Serializable]
public class TG_CreditData
{
	[SerializeField]
	private string m_CreditTitle;

	[SerializeField]
	private string m_LocalizationID;

	[SerializeField]
	[TextArea(1, 5)]
	private string m_PersonNames;

	public string CreditTitle
	{
		get
		{
			if (m_LocalizationID == string.Empty)
			{
				return m_CreditTitle;
			}
			string currentLanguage = LocalizationManager.CurrentLanguage;
			string translation = LocalizationManager.GetTranslation(m_LocalizationID, true, 0, true, false, null, currentLanguage);
			// Only a null lookup falls back to the serialized title; any non-null result,
			// including an empty one, is returned as is.
			if (translation != null || translation == string.Empty || translation == "")
			{
				return translation;
			}
			return m_CreditTitle;
		}
		set
		{
			m_CreditTitle = value;
		}
	}

	public string PersonNames
	{
		get
		{
			return m_PersonNames;
		}
		set
		{
			m_PersonNames = value;
		}
	}
}
