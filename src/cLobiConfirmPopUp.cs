/*
 * Ties the record and commentary toggles on a confirm popup to saved reservation flags, and writes
 * each change back. Commentary needs recording, so clearing recording also clears commentary, and
 * setting commentary also sets recording.
 */
using UnityEngine;
using Library.Common;

/// <summary>
/// Lobi関連のConfirmポップアップ改変用
/// </summary>
[AddComponentMenu("Scripts/Unique/Scene/Lobi/Lobi Confirm Popup")]
public class cLobiConfirmPopup : cMonoBehaviourEx {
	/// <summary>録画確認トグル</summary>
	[SerializeField]
	private UnityEngine.UI.Toggle m_Record = null;
	/// <summary>実況確認トグル</summary>
	[SerializeField]
	private UnityEngine.UI.Toggle m_Commentary = null;

	protected override void Awake() {
		base.Awake();
		//録画チェック時、設定変更
		if( m_Record ) {
			// isOn is set before AddListener, so loading the saved state fires no handler.
			m_Record.isOn = cSystem.PrefMgr.UserData.IsReserveRecord;
			m_Record.onValueChanged.AddListener
			(
				( bool value ) => {
					cSystem.PrefMgr.UserData.IsReserveRecord = value;
					if( !value && m_Commentary ) m_Commentary.isOn = false;
				}
			);
		}

		//実況チェック時、設定変更
		if( m_Commentary ) {
			m_Commentary.isOn = cSystem.PrefMgr.UserData.IsReserveCommentary;
			m_Commentary.onValueChanged.AddListener
			(
				( bool value ) => {
					cSystem.PrefMgr.UserData.IsReserveCommentary = value;
					if( value && m_Record ) m_Record.isOn = true;
				}
			);
		}
	}
}
