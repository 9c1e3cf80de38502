/*
 * Assigns sequential integer IDs to sound effect file names and looks them up at play time. One
 * GetSoundFilePathSe overload rebuilds IDs from the names saved in preferences; the other
 * registers the names from a loaded setting asset, records each with the asset version, saves,
 * then fires the finish callback. Both switch to the Unity main thread through Ninja before
 * touching the shared managers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using CielaSpike;

/// <summary>
/// Androidサウンドプール用の効果音IDの管理.
/// 効果音ファイル名にプールのIDを振り、再生時にファイル名からIDを引く.
/// </summary>
public class cSoundLoad
{
	private Dictionary<string, int> m_SeId = new Dictionary<string, int>();	// ファイル名 → ID

	/// <summary>
	/// 効果音IDの取得. 登録の無いものは cAudioManager.ID_NONE.
	/// </summary>
	public int GetSeId(string file_name)
	{
		int id;
		if (file_name == null || !m_SeId.TryGetValue(file_name, out id))
		{
			return cAudioManager.ID_NONE;
		}
		return id;
	}

	/// <summary>
	/// 前回保存した効果音の一覧(Pref: AndroidSoundSaveData)からIDを振り直す.
	/// </summary>
	public IEnumerator GetSoundFilePathSe()
	{
		yield return Ninja.JumpToUnity;

		if (cSystem.PrefMgr != null && cSystem.PrefMgr.AndroidSoundData != null)
		{
			foreach (var info in cSystem.PrefMgr.AndroidSoundData.GetVersionInfos())
			{
				if (info != null) { Register(info.FileName); }
			}
		}

		yield return Ninja.JumpBack;
	}

	/// <summary>
	/// AssetBundleから読んだ設定の効果音にIDを振り、次回起動用に一覧を保存する.
	/// </summary>
	public IEnumerator GetSoundFilePathSe(cSoundAndroidSetting setting, UnityAction finish_event)
	{
		yield return Ninja.JumpToUnity;

		if (setting != null)
		{
			var save = (cSystem.PrefMgr != null) ? cSystem.PrefMgr.AndroidSoundData : null;
			foreach (string file in setting.SoundFiles)
			{
				Register(file);
				if (save != null && !string.IsNullOrEmpty(file)) { save.Add(file, setting.Version); }
			}
			if (save != null) { save.Save(); }
		}

		if (finish_event != null)
		{
			finish_event.Invoke();
		}

		yield return Ninja.JumpBack;
	}

	/// <summary>
	/// IDは登録順に0から振る. 登録済みの名前はそのまま.
	/// </summary>
	private void Register(string file_name)
	{
		if (string.IsNullOrEmpty(file_name) || m_SeId.ContainsKey(file_name)) { return; }
		// The ID is the count before adding, so the first three new names get 0, 1 and 2; empty
		// and already registered names are skipped, which keeps the IDs contiguous.
		m_SeId.Add(file_name, m_SeId.Count);
	}
}
