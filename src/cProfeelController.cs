/*
 * Runs the lobby profile screen: it fills the profile labels for the player's own profile or a
 * friend's profile, and it edits the school name, user name and comment. Editing works as a chain.
 * An OnGoto method moves subMode away from main and sends a PlayMaker event. The input button then
 * opens the on-screen keyboard, and Update polls it through KeyBoardModeCheck. A length check and
 * a server NG-word check run next, the result is shown, and a UserEdit request follows (plus a
 * UniformEdit for school names). Server replies come back through Notify, which sends them to the
 * Success/Result handlers. These handlers share the m_KBNow, subMode, m_InputStr and error-flag
 * state and send subMode back to main.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Library.Common;
using UnityEngine.UI;
//-----------------------------
///<file cProfeelController.cs/>
///<summary>
///プロフィール画面の制御クラス
///<summary>
//-----------------------------
public class cProfeelController : cMonoBehaviourEx
{
	#region 定数定義
	#region 子クラス
	/// <summary>
	/// Sub-screen ids kept in subMode. The OnGoto methods leave main only when subMode is
	/// SUBMODE_MAIN, and the cancel and result handlers set it back to main, so only one edit flow
	/// is active at a time.
	/// </summary>
	private readonly int SUBMODE_MAIN = 0;				//< プロフィールメイン
	private readonly int SUBMODE_SCHOOLNAME = 1;		//< 学校名変更
	private readonly int SUBMODE_USERNAME = 2;			//< ユーザ名変更
	private readonly int SUBMODE_KOUCHOUSITU = 3;		//< 校長室へ
	private readonly int SUBMODE_MYMANAGER = 4;			//< マネージャ一覧へ
	private readonly int SUBMODE_COMMENT = 5;			//< コメント変更へ

	/// <summary>
	/// Keyboard flow state in m_KBNow. OnKeyBoardOpen sets OPEN. KeyBoardModeCheck moves OPEN to
	/// CHECK once the keyboard is done, and CHECK to CLOSED once m_ConnectEndFlg is set. WAIT is
	/// not assigned anywhere in this class.
	/// </summary>
	public enum eKEYBORD
	{
		CLOSED,
		OPEN,
		CHECK,

		WAIT
	};
	#endregion //子クラス

	#region 画面状態定数
	/// <summary>
	/// Compared against m_ProfMode, which Init copies from cGlobalData.profeelMode, to choose which
	/// profile items are shown.
	/// </summary>
	public readonly int PRFMODE_MYDATA = 0;		//		自分のプロフィール
	public readonly int PRFMODE_FRIEND = 1;		//		フレンドのプロフィール
	#endregion //画面状態定数
	#endregion //定数定義

	#region エディタ設定項目
	/// <summary>
	/// Optional in the inspector: when left null, pSceneLobby fills it from the scene controller on
	/// first use.
	/// </summary>
	[SerializeField]
	cSceneLobby m_SceneLobby = null;
	/// <summary> ロビーシーンのセレクタ用FSM </summary>
	[SerializeField]
	private PlayMakerFSM profeelFsm = null;

	[Header("プロフィールTOPのオブジェクト")]
	[SerializeField]
	private GameObject m_ProfeelMainObj = null;
	[SerializeField]
	[Header("マネージャ一覧のオブジェクト")]
	private GameObject m_ManagerListMainObj = null;
	[Header("プロフィールで表示する項目")]
	[SerializeField]
	private GameObject[] m_ProfeelItem = null;

	[SerializeField]
	[Header("プロフィール項目のテキスト変更用")]
	private Text[] m_ItemText = null;

	[Header("マイマネージャイメージ")]
	[SerializeField]
	private Image m_MyManagerImg = null;
	#endregion //エディタ設定項目

	#region メンバ変数
	/// <summary>
	/// Popup and popup-child references below are cached lazily. Each getter searches the hierarchy
	/// by path only while its field is null, so a failed lookup is retried on the next access and a
	/// successful one is reused.
	/// </summary>
	private cPopupController m_SchNameChangePop = null;
	private cPopupController pSchoolNameChangePopup
	{
		get
		{
			if (m_SchNameChangePop == null)
			{
				Transform tObj = pSceneLobby.transform.FindChild("Constant/Other/SchoolNameChangePopup");   // あまり使われていないノードパスを使っているが、ほかのモーダルで使っているのでなんとも言えない感じ。
				if (tObj != null)
				{
					m_SchNameChangePop = tObj.GetComponent<cPopupController>();
				}
			}
			return( m_SchNameChangePop );
		}
	}
	private Text m_SchNCPopShoolNameText = null;
	//< ShoolNamePopup上の学校名テキスト。
	private Text pSchNCPopShoolNameText
	{
		get
		{
			// Checking pSchoolNameChangePopup first lets this return null, without searching, when
			// the popup itself is missing.
			if( m_SchNCPopShoolNameText == null && pSchoolNameChangePopup != null )
			{
				Transform tObj = pSchoolNameChangePopup.transform.FindChild( "PopupBase/InputButton/ButtonImage/InputText" );
				if( tObj != null )
				{
					m_SchNCPopShoolNameText = tObj.GetComponent<Text>();
				}
			}
			return( m_SchNCPopShoolNameText );
		}
	}

	private GameObject	m_SchNCPopErrorText	= null;
	private GameObject pSchNCPopErrorText	// SchNamePopupポップアップ上の「学校名が入力されていません」テキスト
	{
		get
		{
			if( m_SchNCPopErrorText == null && pSchoolNameChangePopup != null )
			{
				Transform	tObj = pSchoolNameChangePopup.transform.FindChild( "PopupBase/PopupText2" );
				if( tObj != null )
				{
					m_SchNCPopErrorText = tObj.gameObject;
				}
			}
			return( m_SchNCPopErrorText );
		}
	}

	private GameObject	m_SchNCPopErrorText2	= null;
	private GameObject pSchNCPopErrorText2	// SchNamePopupポップアップ上の文字数超過テキスト
	{
		get
		{
			if( m_SchNCPopErrorText2 == null && pSchoolNameChangePopup != null )
			{
				Transform	tObj = pSchoolNameChangePopup.transform.FindChild( "PopupBase/PopupText3" );
				if( tObj != null )
				{
					m_SchNCPopErrorText2 = tObj.gameObject;
				}
			}
			return( m_SchNCPopErrorText2 );
		}
	}

	private cButtonTouchEffect	m_SchNCPopOKButtonUse	= null;
	private cButtonTouchEffect pSchNCPopOKButtonUse	// SchNamePopupポップアップ上の「OK」ボタン
	{
		get
		{
			if( m_SchNCPopOKButtonUse == null && pSchoolNameChangePopup != null )
			{
				Transform	tObj = pSchoolNameChangePopup.transform.FindChild( "PopupBase/PopupOk" );
				if( tObj != null )
				{
					m_SchNCPopOKButtonUse = tObj.GetComponent<cButtonTouchEffect>();
				}
			}
			return( m_SchNCPopOKButtonUse );
		}
	}

	private cPopupController m_UNCPop = null;
	private cPopupController pUNCPop	// ユーザ名入力ポップアップ
	{
		get
		{
			// Searches under the lobby scene, so pSceneLobby must resolve before this popup can be
			// found.
			if( m_UNCPop == null )
			{
				Transform 	tObj = pSceneLobby.transform.FindChild( "Constant/Other/UserNameChangePopup" );
				if( tObj != null )
				{
					m_UNCPop = tObj.GetComponent<cPopupController>();
				}
			}
			return( m_UNCPop );
		}
	}

	private Text m_UNCPopUserNameText = null;
	private Text pUNCPopUserNameText	// UserNamePopupポップアップ上のユーザ名テキスト。
	{
		get
		{
			if( m_UNCPopUserNameText == null )
			{
				Transform	tObj = pUNCPop.transform.FindChild( "PopupBase/PopupWindow/InputButton/ButtonImage/InputText" );
				if( tObj != null )
				{
					m_UNCPopUserNameText = tObj.GetComponent<Text>();
				}
			}
			return( m_UNCPopUserNameText );
		}
	}

	private GameObject m_UNCPopPopErrorText = null;
	private GameObject pUNCPopPopErrorText	// UserNamePopupポップアップ上の　エラーテキスト
	{
		get
		{
			if( m_UNCPopPopErrorText == null )
			{
				Transform	tObj = pUNCPop.transform.FindChild( "PopupBase/PopupWindow/PopupErrorText" );
				if( tObj != null )
				{
					m_UNCPopPopErrorText = tObj.gameObject;
				}
			}
			return( m_UNCPopPopErrorText );
		}
	}

	private cButtonTouchEffect m_UNCPopOKButtonUse = null;
	private cButtonTouchEffect pUNCPopOKButtonUse	// UserNamePopupポップアップ上の「OK」ボタン
	{
		get
		{
			if( m_UNCPopOKButtonUse == null )
			{
				Transform	tObj = pUNCPop.transform.FindChild( "PopupBase/PopupWindow/PopupCenterOk" );
				if( tObj != null )
				{
					m_UNCPopOKButtonUse = tObj.GetComponent<cButtonTouchEffect>();
				}
			}
			return( m_UNCPopOKButtonUse );
		}
	}

	/// <summary>
	/// Reply of the last NG-word request. Notify reads results.IsResult from it to decide whether
	/// the word passed.
	/// </summary>
	private cServerConnectManager.cReceiveNgWord	m_RcvNgWord		 = null;
	private cServerConnectManager.cReceiveUnitList	unitListData	 = null;		// ユニット一覧(ロビー)
	private cServerConnectManager.cReceiveItem		mReceiveCommonData;				///< 共通各種受信データ
	private TouchScreenKeyboard						m_Keyboard;						///< キーボード情報
	private cExcelData_EmojiCode					m_EmojiCodeSetting;				///< EmojiCode設定用Exelデータ
	/// <summary>
	/// Character codes that OnInputEmojiValidate strips. It is looked up as a set; the array values
	/// are not read in this class.
	/// </summary>
	private Dictionary< ulong, ulong[] >			m_EmojiCodeData = new Dictionary<ulong, ulong[]>();
	private cProfeelController.eKEYBORD				m_KBNow	 =  eKEYBORD.CLOSED;	///< キーボード展開状態
	/// <summary>
	/// Set true when the keyboard result needs no server check (a blank or over-long entry) or when
	/// an NG-word reply or error arrives. KeyBoardModeCheck stays in CHECK until it is true.
	/// </summary>
	private bool									m_ConnectEndFlg;				///< 接続終了フラグ
	/// <summary>
	/// Text currently being edited. It is seeded from the current name or comment, replaced by
	/// accepted keyboard input, and sent by the OK handlers.
	/// </summary>
	private string									m_InputStr;						///< 入力受取
	private string									errorStr;						///< 入力失敗時のエラー文
	/// <summary>
	/// Length-limit failure. UserEditConnectSuccess also sets it when a comment save fails.
	/// </summary>
	private bool									m_ErrorFlg;						///< 入力失敗フラグ
	/// <summary>
	/// Content failure: blank input, a rejected NG-word check, or an NG-word request that errored.
	/// </summary>
	private bool									m_ErrorFlg2;					///< 文言チェック失敗フラグ
	#endregion //メンバ変数

	#region メンバ変数（プロパティ）
	/// <summary>
	/// Resolves the lobby scene lazily so that a reference left unset in the inspector still works.
	/// </summary>
	private cSceneLobby pSceneLobby
	{
		get
		{
			if (m_SceneLobby == null)
			{
				m_SceneLobby = cSystem.SceneCtrl.GetScene<cSceneLobby>();
			}
			return m_SceneLobby;
		}
	}

	/// <summary>
	/// 画面モード
	/// </summary>
	private int subMode	 =  0;
	/// <summary>
	/// プロフィールの表示モード
	/// </summary>
	private int m_ProfMode	= 0;
	#endregion //メンバ変数（プロパティ）

	protected override void Awake()
	{
		base.Awake();

		// The FSM on this GameObject gets the lobby scene object in its "Scene" variable, so its
		// actions can reach the lobby. This is skipped when there is no FSM or no such variable.
		if( this.GetComponent<PlayMakerFSM>() != null )
		{
			PlayMakerFSM			tFSM	= GetComponent<PlayMakerFSM>();			// GetComponent<PlayMakerFSM>()はちょっと非力なので重複しているが、メンバ変数には入れない。
			HutongGames.PlayMaker.FsmGameObject	tFSMSelfObj	= tFSM.FsmVariables.GetFsmGameObject( "Scene" );
			if( tFSMSelfObj != null )
			{
				tFSMSelfObj.Value = pSceneLobby.gameObject;
			}
		}
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
		// KeyBoardModeCheck returns true while the keyboard flow is OPEN or CHECK.
		if (KeyBoardModeCheck())
		{
			return;
		}
	}

	/// <summary>
	/// Rebuilds the top profile view each time it is shown. Because m_ProfMode is reread from
	/// cGlobalData.profeelMode here, a value set earlier by SetProfileMode is replaced.
	/// </summary>
	public void Init()
	{
		subMode = SUBMODE_MAIN;
		if (m_ProfeelMainObj != null)
		{
			m_ProfeelMainObj.SetActive(true);
		}

		m_ProfMode = cGlobalData.profeelMode;
		bool isMyData = false;
		if (m_ProfMode == PRFMODE_MYDATA)
		{
			isMyData = true;
			if (m_ItemText != null)
			{
				// The custom format pads to nine digits in groups of three; for example, userId
				// 12345678 becomes "012-345-678".
				m_ItemText[0].text = cGlobalData.userId.ToString("000-000-000");
				m_ItemText[1].text = cGlobalData.playerteamname;
				m_ItemText[2].text = cSystem.PrefMgr.UserData.Uname;
				m_ItemText[3].text = cGlobalData.userComment;
			}
		}
		// Friend labels are only cleared here. If m_ProfMode matches neither mode, isMyData stays
		// false, so the friend items are shown with their labels unchanged.
		if (m_ProfMode == PRFMODE_FRIEND)
		{
			isMyData = false;
			if (m_ItemText != null)
			{
				m_ItemText[4].text = string.Empty;
				m_ItemText[5].text = string.Empty;
				m_ItemText[6].text = string.Empty;
				m_ItemText[7].text = string.Empty;
			}
		}

		// Items 0–3 and 8 belong to the own-profile layout and items 4–7 and 9 to the friend
		// layout. Each entry is null-checked, but the array must have at least ten slots.
		if (m_ProfeelItem != null)
		{
			if( m_ProfeelItem[0] != null )	{	m_ProfeelItem[0].SetActive(isMyData);}
			if( m_ProfeelItem[1] != null )	{	m_ProfeelItem[1].SetActive(isMyData);}
			if( m_ProfeelItem[2] != null )	{	m_ProfeelItem[2].SetActive(isMyData);}
			if( m_ProfeelItem[3] != null )	{	m_ProfeelItem[3].SetActive(isMyData);}

			if( m_ProfeelItem[4] != null )	{	m_ProfeelItem[4].SetActive(!isMyData);}
			if( m_ProfeelItem[5] != null )	{	m_ProfeelItem[5].SetActive(!isMyData);}
			if( m_ProfeelItem[6] != null )	{	m_ProfeelItem[6].SetActive(!isMyData);}
			if( m_ProfeelItem[7] != null )	{	m_ProfeelItem[7].SetActive(!isMyData);}

			if( m_ProfeelItem[8] != null )	{	m_ProfeelItem[8].SetActive(isMyData);}

			if( m_ProfeelItem[9] != null )	{	m_ProfeelItem[9].SetActive(!isMyData);}
		}
	}

	/// <summary>
	/// マイマネージャのイメージを変更する.
	/// </summary>
	private void  ChangeMyManagerImg()
	{
		string kind = string.Empty;
		int fukuType = 0;
		int i;
		// The whole table is scanned with no break, so when several entries match myManagerId the
		// last one wins. With no match, kind stays empty and fuku 0, which gives the resource path
		// "manager/_0".
		for (i = 0; i < cGlobalData.boxManagerDataTbl.Count; i++)
		{
			if ((cGlobalData.boxManagerDataTbl[i] != null)
				&& (cGlobalData.boxManagerDataTbl[i].id == cGlobalData.myManagerId))
			{
				kind = cGlobalData.boxManagerDataTbl[i].kind;
				fukuType = cGlobalData.boxManagerDataTbl[i].fuku;
			}
		}
		// The image is hidden before the asynchronous bind starts.
		m_MyManagerImg.enabled = false;

		// The resource path and sprite name both come from kind and fuku; for example, kind "a"
		// with fuku 2 gives "manager/a_2" and "a_2".
		cManagerBind mboundFace = cManagerBind.Create(m_MyManagerImg, (string.Concat("manager/", kind.ToString(), "_", fukuType.ToString())), (string.Concat(kind.ToString(), "_", fukuType.ToString())), Library.Common.telvarenDefine.eManagerFaceType.Normal);
		// Once loading finishes, the rect is resized to the sprite's own pixel size. If no sprite
		// was loaded, the existing size is kept.
		mboundFace.OnLoadFinished = (obj => {
			if (obj != null)
			{
				Image img = obj.GetComponent<Image>();
				if (img.sprite == null)
				{
					return;
				}
				Vector2 imgSize = new Vector2(img.sprite.rect.width, img.sprite.rect.height);
				img.rectTransform.sizeDelta = imgSize;
			}
		});
	}

	/// <summary>
	/// 接続開始時の処理.
	/// </summary>
	public void OnConnectStart()
	{
	}

	/// <summary>
	/// 接続成功時の処理.
	/// </summary>
	public void OnConnectSuccess()
	{
	}

	/// <summary>
	/// 接続失敗時の処理.
	/// </summary>
	public void OnConnectError()
	{
	}

	/// <summary>
	/// テキスト入力時のバリデート処理
	/// </summary>
	/// <param name="e"></param>
	private char		OnInputEmojiValidate( char		e )
	{
		// The char's UTF-16 code unit is widened to ulong to match the dictionary key type; for
		// example, 'A' becomes 65.
		ulong		tEmojiCode	= System.Convert.ToUInt64( e );
		// Returns '\0' for a listed code and the char itself otherwise, so a validation callback
		// can drop listed characters.
		return m_EmojiCodeData.ContainsKey(tEmojiCode) ? '\0' : e;
	}

	//---------------------------
	/// <summary>
	/// キーボードモードチェック処理
	/// </summary>
	//---------------------------
	private bool KeyBoardModeCheck()
	{
		// OPEN: polled every frame until the platform keyboard reports done.
		if (m_KBNow == eKEYBORD.OPEN)
		{
			if (m_Keyboard != null)
			{
				if (m_Keyboard.done)
				{
					string inputStr = m_Keyboard.text;
					// Emoji handling runs before the blank test, so input that becomes empty after
					// cGlobalData.EmojiCheck is treated as blank.
					inputStr = cGlobalData.EmojiCheck(inputStr);
					cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 2[" + inputStr + "]" + inputStr.Length);
					// Blank or whitespace-only input finishes at once with m_ErrorFlg2 and no
					// server call. The user-name popup therefore shows its
					// inappropriate-characters text for blank input as well.
					if (string.IsNullOrEmpty(inputStr.Trim()))
					{
						inputStr = string.Empty;
						m_ConnectEndFlg = true;
						m_ErrorFlg2 = true;
					}
					else
					{
						cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 2_2");
						//チェック
						m_ErrorFlg = false;
						m_ErrorFlg2 = false;
						int nowLength = 0;
						// Defaults used when subMode is none of the three editable modes.
						// nowLength then stays 0, so the length test cannot fail.
						int maxLength = 50;
						int displayCount = 25;
						cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 2_3");
						if (subMode == SUBMODE_SCHOOLNAME)
						{
							//全角に変換してから
							inputStr = cGlobalData.ConvertName(inputStr);
							//カウント
							nowLength = inputStr.Length;
							// School names are limited to 6 characters after conversion; for
							// example, 7 converted characters set m_ErrorFlg.
							maxLength = 6;
							displayCount = inputStr.Length;
							if (displayCount >= 6)
							{
								displayCount = 6;
							}
							cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 3_1 :: length=" + nowLength + " / MaxLen=" + maxLength);
						}

						if (subMode == SUBMODE_USERNAME)
						{
							//カウント
							nowLength = inputStr.Length;
							// User names allow 7 characters, so 8 or more fail, which matches the
							// error text shown later.
							maxLength = 7;
							displayCount = inputStr.Length;
							if (displayCount >= 7)
							{
								displayCount = 7;
							}
							cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 3_2 :: length=" + nowLength + " / MaxLen=" + maxLength);
						}

						if (subMode == SUBMODE_COMMENT)
						{
							//カウント
							nowLength = inputStr.Length;
							// Comments allow 25 characters, so the 26-character message in the
							// CHECK branch is the first length that fails.
							maxLength = 25;
							displayCount = inputStr.Length;
							if (displayCount >= 25)
							{
								displayCount = 25;
							}
							cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 3_3 :: length=" + nowLength + " / MaxLen=" + maxLength);
						}

						// Too-long input ends the flow right away with m_ErrorFlg, and m_InputStr
						// keeps its previous value.
						if (nowLength > maxLength)
						{
							cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 4");
							nowLength = maxLength;
							m_ErrorFlg = true;
							m_ConnectEndFlg = true;
						}
						else
						{
							cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 5");

							//エラーがなければ
							m_InputStr = inputStr;

							if (subMode == SUBMODE_SCHOOLNAME)
							{
								//接続にゆだねる
								CheckNgWordConnectStart(inputStr);
							}
							if (subMode == SUBMODE_USERNAME)
							{
								CheckNgWordConnectStart(inputStr);
							}
							if (subMode == SUBMODE_COMMENT)
							{
								CheckNgWordConnectStart(inputStr);
							}
						}
					}
					// Every completed keyboard session ends up in CHECK. For the paths that start
					// a server request, CheckNgWordConnectStart has already cleared
					// m_ConnectEndFlg, so CHECK waits for Notify.
					m_KBNow = eKEYBORD.CHECK;
				}
			}
			else
			{
				// Without a keyboard object, m_InputStr gets a fixed name and the flow closes with
				// no validation or request.
				cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 6");
				string tempText = "甲子園太郎";
				m_InputStr = tempText;
				m_KBNow = eKEYBORD.CLOSED;
			}
			return true;
		}

		// CHECK: nothing happens until m_ConnectEndFlg is set, by the immediate error paths or by
		// NgWordResult. Update keeps returning early until then.
		if (m_KBNow == eKEYBORD.CHECK)
		{
			if (m_ConnectEndFlg == true)
			{
				cGlobalData.AddDebugStr("cProfeel:m_KBNow=eKEYBORD.CLOSED :: 1");

				m_KBNow = eKEYBORD.CLOSED;
				if (subMode == SUBMODE_SCHOOLNAME)
				{
					cGlobalData.AddDebugStr("cProfeel:m_KBNow=eKEYBORD.CLOSED :: 2 :: m_ErrorFlg = " + m_ErrorFlg);
					// 弾かれたら【OK】を押せないようにする
					if (m_ErrorFlg)
					{
						pSchNCPopOKButtonUse.OnSetUseFlg( false );
						pSchNCPopErrorText.SetActive( false );
						pSchNCPopErrorText2.SetActive( true );
					}
					else if (m_ErrorFlg2)
					{
						pSchNCPopOKButtonUse.OnSetUseFlg( false );
						pSchNCPopErrorText.SetActive( true );
						pSchNCPopErrorText2.SetActive( false );
					}
					else
					{
						pSchNCPopOKButtonUse.OnSetUseFlg( true );
						pSchNCPopErrorText.SetActive( false );
						pSchNCPopErrorText2.SetActive( false );
						// The accepted name appears in the popup only here, and the OK button then
						// sends m_InputStr.
						pSchNCPopShoolNameText.text = m_InputStr;
					}
					if (profeelFsm != null)
					{
						// The same event OnGotoSchoolName sent, sent again after the TRANSITION
						// event from the NG-word request, so the FSM returns to the school-name
						// state.
						profeelFsm.SendEvent("SWITCH_1");
					}
				}
				if (subMode == SUBMODE_USERNAME)
				{
					cGlobalData.AddDebugStr("cProfeel:m_KBNow=eKEYBORD.CLOSED :: 3 :: m_ErrorFlg = " + m_ErrorFlg);
					// チェック_ユーザー名_OKボタン
					if (m_ErrorFlg)
					{
						pUNCPopOKButtonUse.OnSetUseFlg( false );
						pUNCPopPopErrorText.GetComponent<Text>().text = "ユーザー名は8文字以上入力できません。";
						pUNCPopPopErrorText.SetActive(true);
					}
					else if (m_ErrorFlg2)
					{
						pUNCPopOKButtonUse.OnSetUseFlg( false );
						pUNCPopPopErrorText.GetComponent<Text>().text = "不適切な文字が含まれています。";
						pUNCPopPopErrorText.SetActive(true);
					}
					else
					{
						pUNCPopOKButtonUse.OnSetUseFlg( true );
						pUNCPopPopErrorText.SetActive(false);
						pUNCPopUserNameText.text = m_InputStr;
					}
					if (profeelFsm != null)
					{
						profeelFsm.SendEvent("SWITCH_2");
					}
				}
				// Comments have no confirm popup. A failure shows a general popup and returns to
				// main, while a success saves at once.
				if (subMode == SUBMODE_COMMENT)
				{
					cGlobalData.AddDebugStr("cProfeel:m_KBNow=eKEYBORD.CLOSED :: 4 :: m_ErrorFlg = " + m_ErrorFlg);
					if (m_ErrorFlg)
					{
						cPopup tPopup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
						if (tPopup)
						{
							tPopup.SetEnable( cPopup.eAccessType.Left,  false );		// 左ボタンを非表示
							tPopup.SetEnable( cPopup.eAccessType.Right, true );			// 右ボタンを表示
							tPopup.SetMessage( cPopup.eAccessType.Caption,	"エラー");
							tPopup.SetMessage( cPopup.eAccessType.Body,		"26文字以上のコメントは入力できません。" );
							tPopup.SetMessage( cPopup.eAccessType.Right,	"OK" );
							tPopup.SetEventClickedClose( cPopup.eButtonType.Right, () =>
							{
								if (profeelFsm != null)
								{
									profeelFsm.SendEvent("SWITCH_3");
								}
							} );
							tPopup.Open();
						}
						// subMode is set to main right away, while the popup's OK only sends the
						// FSM event.
						subMode = SUBMODE_MAIN;
					}
					else if (m_ErrorFlg2)
					{
						cPopup tPopup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
						if (tPopup)
						{
							tPopup.SetEnable( cPopup.eAccessType.Left,  false );		// 左ボタンを非表示
							tPopup.SetEnable( cPopup.eAccessType.Right, true );			// 右ボタンを表示
							tPopup.SetMessage( cPopup.eAccessType.Caption,	"エラー");
							tPopup.SetMessage( cPopup.eAccessType.Body,		"不適切な文言が含まれています。" );
							tPopup.SetMessage( cPopup.eAccessType.Right,	"OK" );
							tPopup.SetEventClickedClose( cPopup.eButtonType.Right, () =>
							{
								if (profeelFsm != null)
								{
									profeelFsm.SendEvent("SWITCH_3");
								}
							} );
							tPopup.Open();
						}
						subMode = SUBMODE_MAIN;
					}
					else
					{
						// The global comment and its label are updated before the server confirms
						// the change; UserEditConnectSuccess only records a failure in m_ErrorFlg.
						cGlobalData.userComment = m_InputStr;
						m_ItemText[3].text = m_InputStr;

						CommentChangeConnectStart((m_InputStr));
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// ユニットリスト接続成功時の処理.
	/// </summary>
	public void UnitListConnenctSuccess()
	{
		cGlobalData.AddDebugStr("UnitListConnenctSuccess 0000");
		// Manager data is rebuilt only when the reply has results. The image refresh and the FSM
		// transition run either way, using whatever table is already in cGlobalData.
		if ((unitListData != null) && (unitListData.results != null))
		{
			cGlobalData.AddDebugStr("UnitListConnenctSuccess 1111");
			cGlobalData.CreateSenshuManagerData(unitListData);
		}
		cGlobalData.AddDebugStr("UnitListConnenctSuccess 2222");

		ChangeMyManagerImg();

		if (profeelFsm != null)
		{
			profeelFsm.SendEvent("TRANSITION");
		}
	}

	/// <summary>
	/// 入力ワードチェック結果.
	/// </summary>
	/// <param name="NotError">エラーがなければtrue.</param>
	public void NgWordResult(bool NotError)
	{
		// A false result marks a content error. Either way, setting m_ConnectEndFlg lets the CHECK
		// state in KeyBoardModeCheck finish on the next frame.
		if (NotError == false)
		{
			//不正な文字列
			m_ErrorFlg2 = true;
		}

		m_ConnectEndFlg = true;
	}

	/// <summary>
	/// ユーザー編集結果.
	/// </summary>
	/// <param name="NotError">エラーがなければtrue.</param>
	public void UserEditConnectSuccess(bool NotError)
	{
		if (subMode == SUBMODE_SCHOOLNAME)
		{
			cGlobalData.AddDebugStr("cProfeel:UserEditConnectSuccess -> m_InputStr = " + m_InputStr);
			// On success the new name goes to the globals, the label, the saved prefs and the
			// lobby header, which is found by path and reinitialised.
			if (NotError == true)
			{
				cGlobalData.playerteamname = m_InputStr;
				m_ItemText[1].text = cGlobalData.playerteamname;
				cSystem.PrefMgr.UserData.Sname = cGlobalData.playerteamname;
				GameObject tHeader	= GameObject.Find("SceneLobby/Constant/UpperUI/Panel/Upper_UI/UI_HeaderMain");
				if( tHeader != null )
				{
					cHeaderUi	tHeaderUi	= tHeader.GetComponent<cHeaderUi>();
					if( tHeaderUi != null )
					{
						tHeaderUi.Init();
					}
				}
			}
			// Runs whether or not the edit succeeded. It builds the colour strings from the
			// current uniform and sends a UniformEdit using cGlobalData.playerteamname as the
			// chest text. subMode stays on school name until UniformEditConnectSuccess returns it
			// to main.
			string[] tColor	= new string[12] 
			{ 
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[0]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[1]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[2]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[3]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[4]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[5]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[6]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[7]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[8]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[9]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[11]),
				telvarenUtility.RGBToString(cGlobalData.userUniform.colorData[12])
			};
			cGlobalData.userUniform.chestLogo = cGlobalData.playerteamname;
			if (cGlobalData.teamdata != null)
			{
				if (cGlobalData.teamdata[0] != null)
				{
					cGlobalData.teamdata[0].teamname = cGlobalData.playerteamname;
				}
			}
			cSystem.ServerMgr.Connect_UniformEdit(this, tColor
				, cGlobalData.userUniform.headLogo
				, cGlobalData.playerteamname
				, cGlobalData.userUniform.uniformLineType, cGlobalData.userUniform.pantsLineType
				, 1	//!< ユニフォームデザイン画像登録フラグ	( 1:登録する / 0:登録しない )
				, 1	//!< ヘッドマーク設定

				, 2	//!< 全選択
				);
		}

		if (subMode == SUBMODE_USERNAME)
		{
			// Hides the connecting indicator that UserEditConnectStart showed. The school-name
			// path leaves it up until the UniformEdit reply.
			if (pSceneLobby != null)
			{
				pSceneLobby.InvisibleConnect();
			}
			cGlobalData.AddDebugStr("cProfeel:UserEditConnectSuccess -> m_InputStr = " + m_InputStr);
			if (NotError == true)
			{
				cSystem.PrefMgr.UserData.Uname = m_InputStr;
				m_ItemText[2].text = cSystem.PrefMgr.UserData.Uname;
			}

			subMode = SUBMODE_MAIN;
			if (profeelFsm != null)
			{
				profeelFsm.SendEvent("BACK");
			}
		}

		// The comment text was already applied before the request; a failure only sets m_ErrorFlg
		// here.
		if (subMode == SUBMODE_COMMENT)
		{
			if (pSceneLobby != null)
			{
				pSceneLobby.InvisibleConnect();
			}
			cGlobalData.AddDebugStr("cProfeel:UserEditConnectSuccess -> m_InputStr = " + m_InputStr);
			if (NotError == false)
			{
				m_ErrorFlg = true;
			}
			subMode = SUBMODE_MAIN;
			if (profeelFsm != null)
			{
				profeelFsm.SendEvent("SWITCH_3");
			}
		}
	}

	/// <summary>
	/// ユニフォームエディット接続成功時の処理.
	/// </summary>
	public void UniformEditConnectSuccess()
	{
		// Final step of a school-name change: it clears the connecting indicator, matches the
		// chest logo to the team name, and returns to main.
		if (pSceneLobby != null)
		{
			pSceneLobby.InvisibleConnect();
		}
		cGlobalData.userUniform.chestLogo = cGlobalData.playerteamname;
		subMode = SUBMODE_MAIN;
		if (profeelFsm != null)
		{
			profeelFsm.SendEvent("BACK");
		}
	}

	/// <summary>
	/// プロフィールの表示モードを設定する
	/// </summary>
	/// <param name="set_mode"></param>
	public void SetProfileMode(int set_mode)
	{
		m_ProfMode = set_mode;
	}

	/// <summary>
	/// フレンドコードをクリップボードにコピーする.
	/// </summary>
	public void OnFriendCodeCopy()
	{
		// Copies the same nine-digit dashed form shown in the friend-code label.
		cClipBoard.OnCopyClipBoard(cGlobalData.userId.ToString("000-000-000"));
	}

	/// <summary>
	/// 学校名変更へ.
	/// </summary>
	public void OnGotoSchoolName()
	{
		// The guard ignores presses while another edit flow is active.
		if (subMode == SUBMODE_MAIN)
		{
			subMode = SUBMODE_SCHOOLNAME;
			if (profeelFsm != null)
			{
				profeelFsm.SendEvent("SWITCH_1");
			}
			// ポップアップを出す
			if( pSchoolNameChangePopup != null )
			{
				string		tTitle		= "学校名変更";

				if( pSchNCPopShoolNameText != null )
				{
					// Seeding m_InputStr with the current name means OK without typing resends the
					// unchanged name.
					pSchNCPopShoolNameText.text	= cGlobalData.playerteamname;
					m_InputStr = cGlobalData.playerteamname;
				}

				// Resets the OK button and both error texts, since they may still show the outcome
				// of an earlier session.
				pSchNCPopOKButtonUse.OnSetUseFlg( true );
				pSchNCPopErrorText.SetActive( false );
				pSchNCPopErrorText2.SetActive( false );
				pSchoolNameChangePopup.OnPopupOpenOKCancel(tTitle, SchNamePopupOK_Press, SchNamePopupCancel_Press);
				// Other-button index 1 on the popup opens the keyboard through
				// OnNamePopupInput_Press.
				pSchoolNameChangePopup.SetPopupOtherButton(1 , OnNamePopupInput_Press);			// 名前のテキストをキーボードの入力に変更した時に発行されるらしいイベント
			}
		}
	}

	/// <summary>
	/// ユーザー名変更へ.
	/// </summary>
	public void OnGotoUserName()
	{
		if (subMode == SUBMODE_MAIN)
		{
			subMode = SUBMODE_USERNAME;
			if (profeelFsm != null)
			{
				profeelFsm.SendEvent("SWITCH_2");
			}
			// ポップアップを出す
			if( pUNCPop != null )
			{
				string		tTitle		= "ユーザー名設定";

				if( pUNCPopUserNameText != null )
				{
					pUNCPopUserNameText.text = cSystem.PrefMgr.UserData.Uname;
					m_InputStr = cSystem.PrefMgr.UserData.Uname;
				}

				// Clears the OK state and error text left by a previous session before the popup
				// opens.
				pUNCPopOKButtonUse.OnSetUseFlg( true );
				pUNCPopPopErrorText.SetActive( false );
				pUNCPop.OnPopupOpenOKCancel(tTitle, UserNamePopupOK_Press, UserNamePopupCancel_Press);
				pUNCPop.SetPopupOtherButton(1 , OnNamePopupInput_Press);			// 名前のテキストをキーボードの入力に変更した時に発行されるらしいイベント
			}
		}
	}

	/// <summary>
	/// 校長室へ.
	/// </summary>
	public void OnGotoKouchousitu()
	{
		if (subMode == SUBMODE_MAIN)
		{
			subMode = SUBMODE_KOUCHOUSITU;
			if (profeelFsm != null)
			{
				profeelFsm.SendEvent("SWITCH_3");
			}
		}
	}

	/// <summary>
	/// コメント変更へ.
	/// </summary>
	public void OnGotoComment()
	{
		if (subMode == SUBMODE_MAIN)
		{
			subMode = SUBMODE_COMMENT;
			if (profeelFsm != null)
			{
				profeelFsm.SendEvent("SWITCH_5");
			}
			// Comments open the keyboard directly, with no popup.
			OnNamePopupInput_Press();
		}
	}

	/// <summary>
	/// マネージャを変更する.
	/// </summary>
	public void OnGotoManagerChange()
	{
		if (subMode == SUBMODE_MAIN)
		{
			subMode = SUBMODE_MYMANAGER;
			if (profeelFsm != null)
			{
				profeelFsm.SendEvent("SWITCH_4");
			}
		}
	}

	/// <summary>
	/// 戻るボタン押下時に通る処理
	/// </summary>
	public void OnBackPush()
	{
		// Back works only on the main sub-screen. Both profile modes set AllocationSwitcher to 0
		// before the lobby FSM goes BACK.
		if (subMode == SUBMODE_MAIN)
		{
			if (pSceneLobby != null)
			{
				if (m_ProfMode == PRFMODE_MYDATA)
				{
					pSceneLobby.SetValueFSM("AllocationSwitcher", 0);
				}
				if (m_ProfMode == PRFMODE_FRIEND)
				{
					pSceneLobby.SetValueFSM("AllocationSwitcher", 0);
				}

				pSceneLobby.TransitionFSM("BACK");
			}
		}
	}

	/// <summary>
	/// 学校名ポップアップOKが押された時の処理
	/// </summary>
	public void SchNamePopupOK_Press()
	{
		// Sends whatever m_InputStr holds: the seeded current name, or the last text that passed
		// the checks.
		TeamNameChangeConnectStart(m_InputStr);
	}

	/// <summary>
	/// 学校名ポップアップキャンセルが押された時の処理
	/// </summary>
	public void SchNamePopupCancel_Press()
	{
		subMode = SUBMODE_MAIN;
		if (profeelFsm != null)
		{
			profeelFsm.SendEvent("BACK");
		}
	}
	/// <summary>
	/// 名前ポップアップ内の入力ボタンが押された時の処理
	/// </summary>
	public void OnNamePopupInput_Press()
	{
		// 登録Popup上の名前をタッチしたらキーボードを出す
		OnKeyBoardOpen();
	}

	/// <summary>
	/// ユーザー名ポップアップOKが押された時の処理
	/// </summary>
	public void UserNamePopupOK_Press()
	{
		UserNameChangeConnectStart(m_InputStr);
	}

	/// <summary>
	/// ユーザー名ポップアップキャンセルが押された時の処理
	/// </summary>
	public void UserNamePopupCancel_Press()
	{
		subMode = SUBMODE_MAIN;
		if (profeelFsm != null)
		{
			profeelFsm.SendEvent("BACK");
		}
	}

	/// <summary>
	/// キーボードを開く
	/// </summary>
	public void OnKeyBoardOpen()
	{
		// Reset before opening the keyboard, so no result from an earlier session carries over
		// into CHECK.
		m_KBNow	= eKEYBORD.OPEN;
		cGlobalData.AddDebugStr("cProfeel:OnKeyBoardOpen :: 1");
		if (subMode == SUBMODE_SCHOOLNAME)
		{
			// The keyboard starts with the current text for the active sub-screen; the comment
			// uses the saved global comment.
			m_InputStr	= pSchNCPopShoolNameText.text;
		}
		if (subMode == SUBMODE_USERNAME)
		{
			m_InputStr	= pUNCPopUserNameText.text;
		}
		if (subMode == SUBMODE_COMMENT)
		{
			m_InputStr	= cGlobalData.userComment;
		}

		m_ErrorFlg		= false;
		m_ErrorFlg2		= false;
		m_ConnectEndFlg	= false;
		cGlobalData.AddDebugStr("cProfeel:OnKeyBoardOpen :: 2 :: m_InputStr = " + m_InputStr);
		// The returned keyboard is polled by KeyBoardModeCheck through Update.
		m_Keyboard = TouchScreenKeyboard.Open(m_InputStr, TouchScreenKeyboardType.Default);
		cGlobalData.AddDebugStr("cProfeel:OnKeyBoardOpen :: 3");
	}

	/// <summary>
	/// ユーザー名変更の接続.
	/// </summary>
	/// <param name="username">ユーザー名.</param>
	public void UserNameChangeConnectStart(string username)
	{
		cGlobalData.AddDebugStr("cProfeel:UserNameChangeConnect -> username = " + username);
		// UserEdit always sends user name, team name and comment together, so each wrapper fills
		// the two fields it does not change from the current globals.
		UserEditConnectStart(username, cGlobalData.playerteamname, cGlobalData.userComment);
	}

	/// <summary>
	/// チーム名変更の接続.
	/// </summary>
	/// <param name="teamname">チーム名.</param>
	public void TeamNameChangeConnectStart(string teamname)
	{
		cGlobalData.AddDebugStr("cProfeel:TeamNameChangeConnect -> teamname = " + teamname);
		UserEditConnectStart(cSystem.PrefMgr.UserData.Uname, teamname, cGlobalData.userComment);
	}

	/// <summary>
	/// コメント変更の接続.
	/// </summary>
	/// <param name="comment">コメント.</param>
	public void CommentChangeConnectStart(string comment)
	{
		cGlobalData.AddDebugStr("cProfeel:CommentChangeConnect -> comment = " + comment);
		UserEditConnectStart(cSystem.PrefMgr.UserData.Uname, cGlobalData.playerteamname, comment);
	}

	/// <summary>
	/// ユーザー編集接続開始時の処理.
	/// </summary>
	/// <param name="userName"> ユーザー名.</param>
	/// <param name="teamName"> チーム名.</param>
	/// <param name="comment">  発言 .</param>
	public void UserEditConnectStart(string userName, string teamName, string comment)
	{
		if( pSceneLobby != null )
		{
			// Shows the connecting indicator. The UserEdit and UniformEdit success handlers hide
			// it again, but the shown error paths only log.
			pSceneLobby.VisibleConnectWithTouchNG();
		}

		cSystem.ServerMgr.Connect_UserEdit(this, userName
			, 0	//!< 写真種類　（ 0:新規登録 / 1：マイフォト / 2：モバカメ ）
			, teamName, comment
			, cGlobalData.myManagerId
			, cGlobalData.prefectures
			, cGlobalData.schoolnameReverseUseFlg				//!< 学校名反転表示フラグ (1:反転する / 0:しない )
			, cGlobalData.koukaId							//!< 甲子園出場校ID
			);
	}

	/// <summary>
	/// ユニットリスト接続開始時の処理.
	/// </summary>
	public void UnitListConnectStart()
	{
		if (profeelFsm != null)
		{
			profeelFsm.SendEvent("TRANSITION");
		}
		// The reply comes back through Notify as UnitList and is handled by
		// UnitListConnenctSuccess.
		cSystem.ServerMgr.Connect_UnitList(this, cServerConnectManager.eGetPlayerManager.None, cServerConnectManager.eGetPlayerManagerGrade.None, false,
			true, cServerConnectManager.eGetPlayerManagerGrade.None);
	}

	/// <summary>
	/// ワードチェック接続開始時の処理.
	/// </summary>
	/// <param name="word">文字列.</param>
	public void CheckNgWordConnectStart(string word)
	{
		// Clearing the flag makes KeyBoardModeCheck wait in CHECK until NgWordResult runs.
		m_ConnectEndFlg = false;
		cGlobalData.AddDebugStr("cProfeel:CheckNgWordConnect -> word = " + word);
		if (profeelFsm != null)
		{
			profeelFsm.SendEvent("TRANSITION");
		}
		cSystem.ServerMgr.Connect_NgWord(this, word);
	}

	/// <summary>
	/// 接続解析に使用するNotify()をオーバーライド.
	/// </summary>
	/// <param name="subject">接続コンポーネント.</param>
	public override bool Notify( cMonoBehaviourEx subject ) 
	{	// Notify( Subject通知先 ) 処理項目（プレイヤー行動）
		// Only server-manager notifications are parsed. Every subject still goes through the
		// connection-error check and the base Notify below.
		if( subject && 
			subject.SubjectData != null && 
			( subject is cServerConnectManager ) )
		{
			for(int i = 0; i < subject.SubjectData.Count(); i++ ) 
			{
				cGlobalData.AddDebugStr("cPelvetorBuinShousai Notify :" + (int)subject.SubjectData[i].Command);
				switch( subject.SubjectData[i].Command )
				{ // 共通内容
					case telvarenDefine.eSendType.ConnectFinished:
					{
						cGlobalData.AddDebugStr("cPelvetorBuinShousai telvarenDefine.eSendType.ConnectFinished");
						// Argument[0] holds the connection type as an int and Argument[1] holds
						// the received object, which each case casts to its reply type.
						cServerConnectManager.eConnectType conType = (cServerConnectManager.eConnectType)((int)subject.SubjectData[i].Argument[0]);
						bool connectFlg = (bool)subject.SubjectData[i].Argument[2];
						switch(conType)
						{
						case cServerConnectManager.eConnectType.UserEdit:
							cGlobalData.AddDebugStr("cProfeel:ConnectFinished -> UserEdit :: 1");
							mReceiveCommonData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveItem;
							bool tSuccess	= false;
							// A UserEdit counts as successful when a reply object exists and its
							// error field is null.
							if( mReceiveCommonData != null && mReceiveCommonData.error == null )
							{
								tSuccess	= true;
							}
							cGlobalData.AddDebugStr("cProfeel:ConnectFinished -> UserEdit :: 2 connectFlg = " + tSuccess);
							UserEditConnectSuccess(tSuccess);
							break;
						case cServerConnectManager.eConnectType.UnitList:
							unitListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUnitList;
							UnitListConnenctSuccess();
							break;
						case cServerConnectManager.eConnectType.NgWord:
							cGlobalData.AddDebugStr("cProfeel:ConnectFinished -> NgWord :: 1");
							m_RcvNgWord = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveNgWord;
							tSuccess	= false;
							// チェック結果は IsResult を調べること から こうした
							if( m_RcvNgWord != null && m_RcvNgWord.results != null && m_RcvNgWord.results.IsResult )
							{
								tSuccess	= true;
							}
							cGlobalData.AddDebugStr("cProfeel:ConnectFinished -> NgWord :: 2 connectFlg = " + tSuccess);
							NgWordResult(tSuccess);
							break;
						case cServerConnectManager.eConnectType.UniformEdit:
							UniformEditConnectSuccess();
							break;
						}
					}
					break;

					case telvarenDefine.eSendType.ConnectError:
					{
						cGlobalData.AddDebugStr("cPelvetorBuinShousai telvarenDefine.eSendType.ConnectError");
						cServerConnectManager.eConnectType conType = (cServerConnectManager.eConnectType)((int)subject.SubjectData[i].Argument[0]);

						switch(conType)
						{
						case cServerConnectManager.eConnectType.UserEdit:
							cGlobalData.AddDebugStr("cProfeel:ConnectError -> UserEdit");
							break;
						case cServerConnectManager.eConnectType.UnitList:
							cGlobalData.AddDebugStr("cProfeel:ConnectError -> UnitList");
							break;
						case cServerConnectManager.eConnectType.NgWord:
							cGlobalData.AddDebugStr("cProfeel:ConnectError -> NgWord");
							// A failed NG-word request is reported as a rejection, so the CHECK
							// state still ends instead of waiting.
							NgWordResult(false);
							break;
						}
					}
					break;

					case telvarenDefine.eSendType.ServerError:
					{
						cGlobalData.AddDebugStr("cPelvetorBuinShousai telvarenDefine.eSendType.ConnectError");
						cServerConnectManager.eConnectType conType = (cServerConnectManager.eConnectType)((int)subject.SubjectData[i].Argument[0]);

						switch(conType)
						{
						case cServerConnectManager.eConnectType.UserEdit:
							cGlobalData.AddDebugStr("cProfeel:ConnectError -> UserEdit");
							break;
						case cServerConnectManager.eConnectType.UnitList:
							cGlobalData.AddDebugStr("cProfeel:ConnectError -> UnitList");
							break;
						case cServerConnectManager.eConnectType.NgWord:
							cGlobalData.AddDebugStr("cProfeel:ConnectError -> NgWord");
							NgWordResult(false);
							break;
						}
					}
					break;
				}
			}
		}	

		// A false result from the shared error check is returned to the caller without reaching
		// base.Notify.
		if( telvarenUtility.CheckNotifyConnectError( subject, null, false, null, null ) == false )
		{
			return false;
		}
		return base.Notify( subject );
	}

}
