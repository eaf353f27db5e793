/*
 * SetData writes one credit entry's title and member names into two assigned text fields.
 */
using UnityEngine;
using UnityEngine.UI;
public class TG_CreditContentUI : UnityEngine.MonoBehaviour
{
	[SerializeField]
	private Text m_TitleText;

	[SerializeField]
	private Text m_MembersText;

	public void SetData(string title, string members)
	{
		m_TitleText.text = title;
		m_MembersText.text = members;
	}
}
