/*
 * Localizes a UI Text. Localize saves the current text, blanks it and asks the localize manager
 * for the string named by m_Property. A Success reply sets the text to its first argument, and
 * Failed restores the saved text.
 */
using UnityEngine;
using UnityEngine.UI;
using Library.Common;

/// <summary>
/// ローカライズ用 Textアタッチオブジェクト
/// </summary>
[AddComponentMenu ("Scripts/ManagerItem/LocalizeItemText")]
[RequireComponent(typeof(Text))]
public sealed class cLocalizeItemText : cLocalizeItem
{
//********************************
// メンバ変数
//********************************
	[SerializeField]
	string					m_Property			= string.Empty;	// ローカライズ対象プロパティ

	Text					m_LocalizeTarget;			// ローカライズ対象
	/// <summary>
	/// Holds the text from before the first Localize so that a failed lookup can restore it.
	/// </summary>
	string					m_Temporary			= string.Empty;	// テキスト退避用


//********************************
// プロパティ
//********************************
	Text LocalizeTarget
	{
		get
		{
			if (m_LocalizeTarget == null)
			{
				m_LocalizeTarget = GetComponent<Text>();
			}
			return m_LocalizeTarget;
		}
	}

//********************************
// メソッド
//********************************
	/*
	 * ローカライズ
	 */
	public override void Localize()
	{
		if (this.LocalizeTarget == null || cSystem.LocalizeMgr == null)
			return;

		// Saved only while empty, so later calls keep the first original: if "Start" was saved and
		// then replaced by a translation, a second Localize that fails still restores "Start".
		if (string.IsNullOrEmpty(m_Temporary))
			m_Temporary = LocalizeTarget.text;
		LocalizeTarget.text = string.Empty;

		cSystem.LocalizeMgr.Localize(this, m_Property);
	}

//********************************
// 派生メソッド
//********************************
	/*
	 * 通知イベントが発動した時の処理
	 */
	public override bool Notify(cMonoBehaviourEx subject)
	{
		if ((subject && subject.SubjectData != null) && subject is cLocalizeManager)
		{
			for (int i = 0; i < subject.SubjectData.Count(); i++ )
			{
				// スイッチコマンド実行
				switch (subject.SubjectData[i].Command)
				{
				case telvarenDefine.eSendType.Success:
					// An argument that is not a string becomes null through the as cast.
					if (LocalizeTarget != null)
						LocalizeTarget.text = subject.SubjectData[i].Argument[0] as string;
					break;
				case telvarenDefine.eSendType.Failed:
					if (this.LocalizeTarget != null)
						LocalizeTarget.text = m_Temporary;
					break;
				}
			}
		}

		return base.Notify(subject);
	}
}
