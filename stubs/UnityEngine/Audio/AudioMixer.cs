// Stand-in for the Unity engine (UnityEngine.Audio): AudioMixer with groups, exposed parameters and snapshots (state only).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; internal set; }
		public void TransitionTo(float timeToReach) { audioMixer.m_current = this; }
	}

	/// <summary>Groups and snapshots exist by name once asked for; exposed parameters keep the values set on them.</summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, AudioMixerGroup> m_groups = new Dictionary<string, AudioMixerGroup>();
		readonly Dictionary<string, AudioMixerSnapshot> m_snapshots = new Dictionary<string, AudioMixerSnapshot>();
		readonly Dictionary<string, float> m_params = new Dictionary<string, float>();
		internal AudioMixerSnapshot m_current;

		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			string key = string.IsNullOrEmpty(subPath) ? "Master" : subPath;
			if (!m_groups.TryGetValue(key, out AudioMixerGroup g)) m_groups[key] = g = new AudioMixerGroup { name = key, audioMixer = this };
			return new[] { g };
		}
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			if (!m_snapshots.TryGetValue(name, out AudioMixerSnapshot s)) m_snapshots[name] = s = new AudioMixerSnapshot { name = name, audioMixer = this };
			return s;
		}
		public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
		{
			int best = -1;
			// Picks the heaviest snapshot, with no blending and at once, where Unity mixes all the
			// snapshots by weight over timeToReach.
			for (int i = 0; i < snapshots.Length; i++) if (snapshots[i] != null && (best < 0 || weights[i] > weights[best])) best = i;
			if (best >= 0) m_current = snapshots[best];
		}
		/// <summary>
		/// Always true here, while Unity returns false for a name the mixer does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) { m_params[name] = value; return true; }
		public bool ClearFloat(string name) => m_params.Remove(name);
	}
}
