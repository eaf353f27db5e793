/*
 * Plays one trailer video, with its sound on the background audio source. Returns to the main menu
 * when the video ends, fails, or any key is pressed.
 */
using UnityEngine;
using UnityEngine.Video;

public class TG_TrailerManager : MonoBehaviour
{
	[SerializeField]
	private VideoPlayer m_VideoPlayer;

	private bool m_ChangeScreenCalled;

	private void Start()
	{
		m_VideoPlayer.errorReceived += delegate
		{
			ChangeScreenToMainMenu();
		};
        m_VideoPlayer.loopPointReached += delegate
        {
            ChangeScreenToMainMenu();
        };

        m_VideoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        // The background clip is cleared before the video takes over that audio source.
        MyTools_GenericSingleton<TG_AudioManager>.Instance.BgmSource.clip = null;
        m_VideoPlayer.SetTargetAudioSource(0, MyTools_GenericSingleton<TG_AudioManager>.Instance.BgmSource);

		m_VideoPlayer.Prepare();
		m_VideoPlayer.Play();

	}

	public void Update()
	{
		if (Input.anyKeyDown)
		{
			ChangeScreenToMainMenu();
		}
	}

	public void ChangeScreenToMainMenu()
	{
		// The end of the video, an error and a key press can all call this, so the flag keeps the
		// scene change to one call.
		if (!m_ChangeScreenCalled)
		{
			MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.MAINMENU);
			m_ChangeScreenCalled = true;
		}
		
	}
}
