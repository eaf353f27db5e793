/*
 * Opens the inspector-set address in the system browser, and can play the shared generic button
 * sound.
 */
using UnityEngine;

public class TG_OpenLink : MonoBehaviour
{
	[SerializeField]
	private string m_LinkAddress;

	public void _OpenLink()
	{
		Application.OpenURL(m_LinkAddress);
	}

	public void PlayButtonAudio()
	{
		MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton();
	}
}
