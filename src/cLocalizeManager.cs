/*
 * Looks up display strings by key from a table registered through InitDefineData, choosing English
 * or Japanese text by the Language property. InitDefineData rebuilds the key dictionary from
 * scratch. Both Localize overloads go through TryLocalize: one returns the text or falls back to
 * the key, and the other writes a single Success or Failed entry into the inherited subject data
 * and notifies only the given item.
 */
using System.Collections.Generic;
using UnityEngine;
using Library.Common;
using Library.DesignPattern;

/// <summary>
/// ローカライズ管理(cSystemがSystemの子として生成する).
/// Resources/Settings/Localize のキーから、現在の言語の文字列を引く.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Manager/LocalizeManager")]
public sealed class cLocalizeManager : cSingleton<cLocalizeManager>
{
	private Dictionary<string, cExcelData_Localize.Param> m_Define = new Dictionary<string, cExcelData_Localize.Param>();

	/// <summary> 言語 </summary>
	public SystemLanguage Language { get; set; }

	/// <summary>
	/// 定義データの登録. 同じキーは後の行が勝つ.
	/// </summary>
	public void InitDefineData(cExcelData_Localize data)
	{
		// Clearing first means rows from an earlier table never survive a re-registration, even
		// when the new data is null.
		m_Define.Clear();
		if (data == null || data.param == null) { return; }

		foreach (var param in data.param)
		{
			// Rows that are null or have an empty key are skipped, and the indexer lets a repeated
			// key replace the earlier row without throwing.
			if (param != null && !string.IsNullOrEmpty(param.key)) { m_Define[param.key] = param; }
		}
	}

	/// <summary>
	/// キーの文字列を取得. 定義の無いキーはキーそのものを返す.
	/// </summary>
	public string Localize(string key)
	{
		string text;
		return TryLocalize(key, out text) ? text : key;
	}

	/// <summary>
	/// キーの文字列を取得して item に通知する.
	/// 見つかれば Success(文字列)、無ければ Failed(キー) を item だけに送る.
	/// </summary>
	public void Localize(cMonoBehaviourEx item, string key)
	{
		if (item == null) { return; }

		string text;
		// Clearing first means the item sees only this one entry and nothing left from an earlier
		// send.
		m_pSubjectData.Clear();
		if (TryLocalize(key, out text))
		{
			m_pSubjectData.Add(telvarenDefine.eSendType.Success, text);
		}
		else
		{
			m_pSubjectData.Add(telvarenDefine.eSendType.Failed, key);
		}
		item.Notify(this);
	}

	/// <summary>
	/// 英語設定で英語の文字列があればそれを、無ければ日本語を使う.
	/// </summary>
	private bool TryLocalize(string key, out string text)
	{
		text = null;
		cExcelData_Localize.Param param;
		if (key == null || !m_Define.TryGetValue(key, out param)) { return false; }

		// Example: with Language set to English and en empty, jp is used; with any other language
		// jp is used even when en is set. If jp is null, the lookup then counts as failed.
		text = (Language == SystemLanguage.English && !string.IsNullOrEmpty(param.en)) ? param.en : param.jp;
		return text != null;
	}
}
