// Stand-in for UnityEngine.Audio (Unity audio module): an AudioMixer keeping its exposed parameters; snapshots transition silently.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		private readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) { m_Parameters[name] = value; return true; }
	}

	public class AudioMixerSnapshot : Object
	{
		public void TransitionTo(float timeToReach) { }
	}
}
