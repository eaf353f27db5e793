// Stand-in for UnityEngine.Video (Unity video module): a VideoPlayer that "plays" its clip for the clip's length in unscaled game time, then raises loopPointReached; no picture or sound.
using UnityEngine;

namespace UnityEngine.Video
{
	public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }

	public class VideoClip : Object
	{
		/// Length in seconds; a placeholder clip lasts a few seconds.
		public double length { get; set; } = 3.0;
	}

	// A MonoBehaviour here (a Behaviour in Unity) so the stand-in's frames advance it.
	public class VideoPlayer : MonoBehaviour
	{
		public delegate void EventHandler(VideoPlayer source);
		public delegate void ErrorEventHandler(VideoPlayer source, string message);

		public event EventHandler loopPointReached;
		public event ErrorEventHandler errorReceived;

		[SerializeField] private VideoClip m_Clip;
		[SerializeField] private VideoAudioOutputMode m_AudioOutputMode = VideoAudioOutputMode.Direct;
		private AudioSource m_TargetAudioSource;
		private bool m_Playing, m_Prepared;
		private double m_Time;

		public VideoClip clip
		{
			get => m_Clip;
			set { if (m_Clip == value) return; m_Clip = value; m_Playing = false; m_Prepared = false; m_Time = 0; }
		}
		public VideoAudioOutputMode audioOutputMode { get => m_AudioOutputMode; set => m_AudioOutputMode = value; }
		public bool isPlaying => m_Playing;
		public bool isPrepared => m_Prepared;

		public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { m_TargetAudioSource = source; }

		public void Prepare()
		{
			if (m_Clip == null) { errorReceived?.Invoke(this, "VideoPlayer has no clip to prepare"); return; }
			m_Prepared = true;
		}

		public void Play()
		{
			if (m_Clip == null) { errorReceived?.Invoke(this, "VideoPlayer has no clip to play"); return; }
			m_Prepared = true;
			m_Playing = true;
		}

		public void Pause() { m_Playing = false; }

		public void Stop() { m_Playing = false; m_Prepared = false; m_Time = 0; }

		private void Update()
		{
			if (!m_Playing || m_Clip == null) return;
			m_Time += Time.unscaledDeltaTime;
			if (m_Time < m_Clip.length) return;
			m_Playing = false;
			m_Time = 0;
			loopPointReached?.Invoke(this);
		}
	}
}
