using UnityEngine;
using static Library.Common.telvarenDefine;
using UnityEngine.UI;

/// <summary>
/// List row for one friend; every setter skips a field whose reference was not assigned in the
/// inspector, so a plate built without some parts still works.
/// </summary>
public class cFriendPlate : cMonoBehaviourEx
{
	#region 型
	public enum eButtonType
	{
		/// <summary>
		/// フレンド承認ボタン
		/// </summary>
		FRIEND_BUTTON_APPROVAL,
		/// <summary>
		/// フレンド解除ボタン
		/// </summary>
		FRIEND_BUTTON_RELEASE,
		/// <summary>
		/// 両方非表示
		/// </summary>
		FRIEND_BUTTON_HIDE
	}
	#endregion
	#region インスペクタから割り当て
	/// <summary>
	/// 総合背景プレートの表示に使用
	/// </summary>
	[SerializeField]
	[Header("総合背景プレートの表示に使用")]
	private GameObject m_BaseObj;
	/// <summary>
	/// 顔画像系の管理クラス
	/// </summary>
	[Header("顔画像系の管理クラス")]
	[SerializeField]
	private cFacePlate m_FaceObj;

	/// <summary>
	/// 学校名のテキスト
	/// </summary>
	[Header("学校名のテキスト")]
	[SerializeField]
	private Text m_SchoolText;
	/// <summary>
	/// レベルのテキスト
	/// </summary>
	[Header("レベルのテキスト")]
	[SerializeField]
	private Text m_LevelText;
	/// <summary>
	/// ユーザー名のテキスト
	/// </summary>
	[SerializeField]
	[Header("ユーザー名のテキスト")]
	private Text m_NameText;
	/// <summary>
	/// コメントのテキスト
	/// </summary>
	[SerializeField]
	[Header("コメントのテキスト")]
	private Text m_ComentText;

	[Header("最終ログイン日のテキスト")]
	[SerializeField]
	private Text m_LoginText;

	/// <summary>
	/// 承認ボタンオブジェクト
	/// </summary>
	[SerializeField]
	[Header("承認ボタンオブジェクト")]
	private GameObject	m_ShoninObj;
	/// <summary>
	/// 解除ボタンオブジェクト
	/// </summary>
	[SerializeField]
	[Header("解除ボタンオブジェクト")]
	private GameObject	m_KaijoObj;
	#endregion
	#region private変数
	/// <summary>
	/// フレンドの情報格納用
	/// </summary>
	private cServerConnectManager.cFriendUserInfo	m_FriendInfo;

	/// <summary>
	/// リストビューのコントローラーをキャッシュ
	/// </summary>
	private cFriendListController m_Ctrl;
	#endregion
	#region プロパティ
	/// <summary>
	/// リスト内のユニークID
	/// </summary>
	public int UniqueID { get; private set; }
	/// <summary>
	/// フレンドのユーザーID
	/// </summary>
	public int UserID { get; private set; }
	#endregion
	#region パブリック関数
	protected override void Awake()
	{
		base.Awake();

		// -1 marks a plate that has not yet been bound to list data by OnUpdateItem.
		UniqueID = -1;
		UserID	= -1;
	}
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// Fills the plate with fixed sample values and shows the approve button, so it only stands
		// in for real data.
		SetBaseImgActive(true);
		SetSchoolName("さんぷる高校");
		SetLevel(893);
		SetUserName("さんぷるくん");
		SetComment("コメントコメントコメント");
		SetLogIn("ログイン 30日前");
		SetFriendMode(eButtonType.FRIEND_BUTTON_APPROVAL);
	}
	/// <summary>
	/// フレンド情報をセット
	/// </summary>
	/// <param name="set_friendInfo"></param>
	public void SetFriendInfo(cServerConnectManager.cFriendUserInfo set_friendInfo)
	{
		m_FriendInfo = set_friendInfo;
	}
	/// <summary>
	/// フレンドの情報を返す
	/// </summary>
	/// <returns></returns>
	public cServerConnectManager.cFriendUserInfo GetFriendInfo()
	{
		return m_FriendInfo;
	}
	/// <summary>
	/// 監督者の顔画像をセットする
	/// </summary>
	/// <param name="managerInfo"></param>
	/// <param name="changer"></param>
	public void SetManagerFaceImg(cServerConnectManager.cFriendUserInfo.cMyManagerInfo managerInfo,cFacePlateSpriteChanger changer)
	{
		// Switches the face plate from player icon to manager icon; without a sprite changer the
		// icons are toggled but the old manager face stays.
		if (m_FaceObj != null)
		{
			m_FaceObj.SetActiveSenshuIconObj(false);
			m_FaceObj.SetActiveManagerIconObj(true);

			if (changer != null)
			{
				// Reads managerInfo.kind and fuku directly, so managerInfo must not be null once
				// changer is non-null.
				m_FaceObj.ChangeManagerFaceImg(cFacePlateSpriteChanger.GetManagerFaceIcon(managerInfo.kind, managerInfo.fuku));
			}
		}
	}
	/// <summary>
	/// プレートベースの有効非表示
	/// </summary>
	/// <param name="set_active"></param>
	public void SetBaseImgActive(bool set_active)
	{
		if (m_BaseObj != null)
		{
			m_BaseObj.SetActive(set_active);
		}
	}
	/// <summary>
	/// 学校名セット
	/// </summary>
	/// <param name="set_str"></param>
	public void SetSchoolName(string set_str)
	{
		if (m_SchoolText != null)
		{
			m_SchoolText.text = set_str;
		}
	}
	/// <summary>
	/// レベルをセットする
	/// </summary>
	/// <param name="set_lv"></param>
	public void SetLevel(int set_lv)
	{
		if (m_LevelText != null)
		{
			// Shows the number after a "LV:" prefix, e.g. 12 becomes "LV:12".
			m_LevelText.text = "LV:" + set_lv;
		}
	}
	/// <summary>
	/// ユーザー名をセット
	/// </summary>
	/// <param name="set_name"></param>
	public void SetUserName(string set_name)
	{
		if (m_NameText != null)
		{
			// Concatenating with an empty string turns a null name into empty text.
			m_NameText.text = "" + set_name;
		}
	}
	/// <summary>
	/// コメントをセット
	/// </summary>
	/// <param name="set_comment"></param>
	public void SetComment(string set_comment)
	{
		if (m_ComentText != null)
		{
			m_ComentText.text = set_comment;
		}
	}
	/// <summary>
	/// ログイン情報をセット
	/// </summary>
	/// <param name="set_login"></param>
	public void SetLogIn(string set_login)
	{
		if (m_LoginText != null)
		{
			m_LoginText.text = set_login;
		}
	}

	/// <summary>
	/// フレンドボタンのタイプを切り替える
	/// </summary>
	/// <param name="set_mode"></param>
	public void SetFriendMode(eButtonType set_mode)
	{
		// Each mode sets both buttons explicitly, so a recycled plate never keeps the previous
		// row's button state; an unknown value leaves both as they were.
		switch (set_mode)
		{
			case eButtonType.FRIEND_BUTTON_APPROVAL:
				{
					if (m_ShoninObj != null)
					{
						m_ShoninObj.SetActive(true);
					}
					if (m_KaijoObj != null)
					{
						m_KaijoObj.SetActive(false);
					}
				}
				break;
			case eButtonType.FRIEND_BUTTON_RELEASE:
				{
					if (m_ShoninObj != null)
					{
						m_ShoninObj.SetActive(false);
					}
					if (m_KaijoObj != null)
					{
						m_KaijoObj.SetActive(true);
					}
				}
				break;
			case eButtonType.FRIEND_BUTTON_HIDE:
				{
					if (m_ShoninObj != null)
					{
						m_ShoninObj.SetActive(false);
					}
					if (m_KaijoObj != null)
					{
						m_KaijoObj.SetActive(false);
					}
				}
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// リストビューの更新時のコールバック
	/// </summary>
	/// <param name="ctrl"></param>
	/// <param name="id"></param>
	/// <param name="data"></param>
	/// <param name="mode"></param>
	public void OnUpdateItem(cFriendListController ctrl,int id, cServerConnectManager.cFriendUserInfo data, eButtonType mode)
	{
		// Id, controller and data are stored before the null check, so a null entry still clears
		// the old friend info but keeps the previous UserID and texts.
		UniqueID = id;
		m_Ctrl = ctrl;
		m_FriendInfo = data;
		if (data == null)
		{
			return;
		}

		UserID = data.user_id;
		//名前
		SetUserName(data.name);
		//学校名
		SetSchoolName(data.school_name);
		//レベル
		SetLevel(data.level);
		//コメント
		SetComment(data.comment);
		//ログイン日時
		SetLogIn(data.login_recode);

		//監督者の顔画像
		SetManagerFaceImg(data.mymanager, cSystem.SceneCtrl.Scene.pFacePlateSpriteChanger);
		//ボタンモード
		SetFriendMode(mode);

		// Repeats the assignment made above; the stored value is already data here.
		m_FriendInfo = data;
	}
	/// <summary>
	/// 承認ボタンコールバック
	/// </summary>
	public void OnApproval_press()
	{
		// m_Ctrl is set only by OnUpdateItem, so these callbacks assume the plate was bound first.
		if (m_Ctrl.pFriendMainController != null)
		{
			m_Ctrl.pFriendMainController.OnApproval_Press(this);
		}
	}
	/// <summary>
	/// プロフィールボタンコールバック
	/// </summary>
	public void OnProfeel_press()
	{
		if (m_Ctrl.pFriendMainController != null)
		{
			m_Ctrl.pFriendMainController.OnProfeel_Press(this);
		}
	}
	#endregion
}
