/*
 * Plays a sequence of splash videos through the shared background audio source, then moves to the
 * main menu. A playback error jumps straight to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class TG_SplashManager : MonoBehaviour
{
	[SerializeField]
	private VideoPlayer m_VideoPlayer;

	[SerializeField]
	private List<VideoClip> m_VideoClips = new List<VideoClip>();

	private int m_VideoClipIndex;

	private bool m_ChangeScreenCalled;

	private void Start()
	{
		m_VideoPlayer.errorReceived += delegate
		{
			ChangeScreenToMainMenu();
		};
		m_VideoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
		m_VideoPlayer.SetTargetAudioSource(0, MyTools_GenericSingleton<TG_AudioManager>.Instance.BgmSource);
		m_VideoPlayer.Prepare();
		m_VideoPlayer.Play();
	}

	private void FixedUpdate()
	{
		// A player that is prepared but not playing is treated as finished. The index is advanced
		// before it is used, so the clip already on the player plays first and the list is read
		// from index 1 onward.
		if (!m_VideoPlayer.isPlaying && m_VideoPlayer.isPrepared)
		{
			m_VideoClipIndex++;
			if (m_VideoClipIndex >= m_VideoClips.Count)
			{
				// Past the end of the list, this flag keeps the scene change to a single call.
				if (!m_ChangeScreenCalled)
				{
					ChangeScreenToMainMenu();
				}
			}
			else
			{
				m_VideoPlayer.clip = m_VideoClips[m_VideoClipIndex];
				m_VideoPlayer.Play();
			}
		}
	}

	public void ChangeScreenToMainMenu()
	{
		MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.MAINMENU);
		m_ChangeScreenCalled = true;
	}
}
