/*
 * Localizes a graphic bound by cGraphicAutoBind on the same GameObject. Localize asks the localize
 * manager to load by the target's AssetBundleName. The manager's Success or Failed reply is
 * forwarded as a single message to the target, which is attached as an observer the first time it
 * is fetched.
 */
using UnityEngine;

using Library.Common;

/// <summary>
/// ローカライズ用 Graphicアタッチオブジェクト
/// </summary>
[AddComponentMenu ("Scripts/ManagerItem/LocalizeItemGraphicBinder")]
[RequireComponent(typeof(cGraphicAutoBind))]
public sealed class cLocalizeItemGraphicBinder : cLocalizeItem
{
//********************************
// メンバ変数
//********************************
	cGraphicAutoBind				m_LocalizeTarget;	// ローカライズ対象

//********************************
// プロパティ
//********************************
	/*
	 * 対象をゲット
	 */
	cGraphicAutoBind LocalizeTarget
	{
		get
		{
			// The component is fetched and attached as an observer only once; later accesses
			// return the cached reference.
			if (m_LocalizeTarget == null)
			{
				m_LocalizeTarget = GetComponent<cGraphicAutoBind>();

				// 通知オブザーバー登録
				this.AttachObserver(m_LocalizeTarget);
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

		cSystem.LocalizeMgr.Localize(this, this.LocalizeTarget.AssetBundleName);
	}

//********************************
// 派生メソッド
//********************************
	/*
	 * 通知イベントが発動した時の処理
	 */
	public override bool Notify(cMonoBehaviourEx subject)
	{
		// Only messages from cLocalizeManager are handled; other subjects go straight to
		// base.Notify.
		if ((subject && subject.SubjectData != null) && subject is cLocalizeManager)
		{
			for (int i = 0; i < subject.SubjectData.Count(); i++ )
			{
				// スイッチコマンド実行
				switch (subject.SubjectData[i].Command)
				{
				case telvarenDefine.eSendType.Success:
				case telvarenDefine.eSendType.Failed:
					if (this.LocalizeTarget != null)
					{
						// The shared data is cleared first, so the forwarded message holds just
						// this command with only the first argument.
						m_pSubjectData.Clear();
						m_pSubjectData.Add( subject.SubjectData[i].Command, subject.SubjectData[i].Argument[0] );
						this.SendSubject();
					}
					break;
				}
			}
		}

		return base.Notify(subject);
	}
}
