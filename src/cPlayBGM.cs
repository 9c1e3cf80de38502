/*
 * Starts background music through the shared audio manager, either from an AudioSource created out
 * of m_SoundData or from a registered name, with the configured fade time and delay. When the
 * manager reports the sound id, the callback stores it and applies pitch, volume and forced
 * looping.
 */
using System.Linq;
using UnityEngine;
using Library.Common;

/// <summary>
/// BGM再生クラス.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Common/PlayBGM")]
[DisallowMultipleComponent]
public sealed class cPlayBGM : cUiSound
{
	[SerializeField]
	[Range(0f, 10f)]
	private float m_FadeTime = 0.5f;

	//---------------------------------------------------------------
	// public method
	//---------------------------------------------------------------
	/// <summary>
	/// フェード時間(秒)の取得/設定.
	/// </summary>
	public float FadeTime
	{
		get { return m_FadeTime; }
		// Negative values are clamped to 0; the inspector range applies only to serialized edits.
		set { m_FadeTime = Mathf.Max(0f, value); }
	}

	/// <summary>
	/// 再生.
	/// </summary>
	public override void Play()
	{
		UnityEngine.Events.UnityAction<int> onLoadCallback = (int id) => {
			m_SoundId = id;
			cSystem.AudioMgr.SetPitch(m_SoundId, m_Pitch);
			cSystem.AudioMgr.SetLoop(m_SoundId, true);
			cSystem.AudioMgr.SetVolume(m_SoundId, m_Volume);
		};

		if(m_UseData)
		{
			cSystem.AudioMgr.PlayBGM(cSystem.PrefabFty.Create<AudioSource>(m_SoundData), m_FadeTime, m_Delay, onLoadCallback);
		}
		else
		{
			cSystem.AudioMgr.PlayBGM(m_SoundName, m_FadeTime, m_Delay, onLoadCallback);
		}
	}
}
