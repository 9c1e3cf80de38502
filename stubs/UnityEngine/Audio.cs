// Stand-in for the Unity engine (UnityEngine): AudioSource, AudioClip, AudioListener. Keeps the playing state, makes no sound.
using UnityEngine.Audio;

namespace UnityEngine
{
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

	public class AudioClip : Object
	{
		public float length { get; set; }
		/// <summary>
		/// Always Loaded here for every clip, where Unity reports Unloaded, Loading or Failed while
		/// the clip's data is not loaded.
		/// </summary>
		public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;
	}

	public class AudioListener : Behaviour
	{
	}

	/// <summary>Plays on the simulated clock: isPlaying until the clip's length has run out (forever when looping).</summary>
	public class AudioSource : Behaviour
	{
		bool m_playing, m_paused;
		float m_start, m_pausedAt, m_oneShotUntil;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		float Elapsed => ((m_paused ? m_pausedAt : Time.time) - m_start) * pitch;
		public float time
		{
			get { if (!m_playing || clip == null) return 0f; float e = Elapsed; return loop && clip.length > 0f ? e % clip.length : System.Math.Min(System.Math.Max(e, 0f), clip.length); }
			set { m_start = (m_paused ? m_pausedAt : Time.time) - value / (pitch == 0f ? 1f : pitch); }
		}
		public bool isPlaying
		{
			get
			{
				if (m_paused) return false;
				if (Time.time < m_oneShotUntil) return true;
				if (!m_playing || clip == null) return false;
				float e = Elapsed;
				return e >= 0f && (loop || e < clip.length);
			}
		}
		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay) { m_playing = clip != null; m_paused = false; m_start = Time.time + delay; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) m_oneShotUntil = System.Math.Max(m_oneShotUntil, Time.time + c.length); }
		public void Stop() { m_playing = false; m_paused = false; m_oneShotUntil = 0f; }
		public void Pause() { if (!m_paused) { m_paused = true; m_pausedAt = Time.time; } }
		public void UnPause() { if (m_paused) { m_paused = false; m_start += Time.time - m_pausedAt; } }
	}
}
