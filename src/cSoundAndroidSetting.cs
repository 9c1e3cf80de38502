/*
 * Asset listing sound effect file names to register for Android sound pool playback, with a
 * version number that cSoundLoad saves alongside each name; SoundFiles exposes the live list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Androidのサウンドプールに載せる効果音の一覧(AssetBundle "sound/sound_android" の "SoundAndroidSetting").
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObject/SoundAndroidSetting", fileName = "SoundAndroidSetting")]
public class cSoundAndroidSetting : ScriptableObject
{
	[SerializeField]
	private List<string> m_SoundFiles = new List<string>();		// 効果音ファイル名(AUDIO_FILE_DIRからの相対)

	[SerializeField]
	private int m_Version;										// 一覧のバージョン

	public IList<string> SoundFiles { get { return m_SoundFiles; } }

	public int Version { get { return m_Version; } }
}
