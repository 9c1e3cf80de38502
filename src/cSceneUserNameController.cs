/*
 * Runs the user name entry popup. Init opens it, OnInputUserName raises the touch keyboard, and
 * Update polls the keyboard, trims and length-checks the text, then sends it to the server for an
 * NG word check. Server replies arrive through Notify, which sets the error flags and
 * m_ConnectEndFlg. Update then shows the highest-priority error, or accepts the name and enables
 * the OK button. OnUserNameOk saves the accepted name locally. OnUserNameFinish, given to the
 * popup as its callback, sends the name to the server, and GetUserNameOk reads the result.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Library.Common;

public class cSceneUserNameController : cMonoBehaviourEx
{
	/// <summary>
	/// Keyboard state driven by Update: OPEN while the keyboard is shown, CHECK while waiting for
	/// m_ConnectEndFlg, CLOSED once the outcome is displayed.
	/// </summary>
	public enum eKEYBORD
	{
		CLOSED,
		OPEN,
		CHECK,
		WAIT
	}
	// ユーザ名入力ポップアップ表示
	[SerializeField]
	private cSceneLobby				sceneLobby;
	[SerializeField, Header("ユーザ名入力ポップアップ")]
	private cPopupController		userNamePopup;
	[Header("入力したユーザ名を表示するテキスト"), SerializeField]
	private Text					userNameText;
	[Header("不適切な文字列を入力した際に表示するテキストオブジェクト"), SerializeField]
	private GameObject				errorTextObj;
	private Text					errorText;
	[Header("ユーザ名が入力されている時押せるOKボタン"), SerializeField]
	private cButtonTouchEffect		buttonTouch;
	private string					userNameStr;
	/// <summary>
	/// Set when the entered name is empty or only whitespace; it is tested before the two flags
	/// below, so its message wins.
	/// </summary>
	private bool					m_NameErrorFlg;
	/// <summary>
	/// Set when the keyboard text was longer than seven characters and had to be cut.
	/// </summary>
	private bool					m_NameErrorFlg2;
	/// <summary>
	/// Set by NgWordResult when the server check rejects the name or the connection fails.
	/// </summary>
	private bool					m_NameErrorFlg3;
	/// <summary>
	/// Becomes true once the user edit request ends, whether it succeeded or failed.
	/// </summary>
	private bool					userNameOkFlg;
	/// <summary>
	/// キーボード入力
	/// </summary>
	private TouchScreenKeyboard		m_Keyboard;
	private eKEYBORD				m_KBNow;
	/// <summary>
	/// Cleared when a check starts and set once its outcome is known, either by the whitespace
	/// branch in Update or by NgWordResult.
	/// </summary>
	private bool					m_ConnectEndFlg;
	string errorStr;
	/// <summary>
	/// Last name taken from the keyboard; reused as the keyboard's initial text and as the name
	/// sent by UserEditConnectStart.
	/// </summary>
	string m_InputStr;
	/// <summary>
	/// NGワード受信データ
	/// </summary>
	private cServerConnectManager.cReceiveNgWord m_RcvNgWord;

	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
		if(m_KBNow == eKEYBORD.OPEN)
		{
			if (m_Keyboard != null)
			{
				// The keyboard is polled each frame, but its text is handled only once, because
				// the state moves to CHECK below.
				if (m_Keyboard.done)
				{
					cGlobalData.AddDebugStr("cDistrictSelectController :: m_Keyboard done");
					string keybordStr = m_Keyboard.text;
					if (userNameText != null)
					{
						m_NameErrorFlg2 = false;
						m_NameErrorFlg3 = false;
						if (keybordStr == string.Empty)
						{
							userNameText.text = m_InputStr = string.Empty;
						}
						else
						{
							keybordStr = cGlobalData.EmojiCheck(keybordStr);//絵文字除外テスト
							cGlobalData.AddDebugStr("cProfeel:KeyBoardModeCheck :: 2[" + keybordStr + "]" + keybordStr.Length);
							// Emoji removal can leave only whitespace, so the test runs on the
							// cleaned text. No server check is sent here; m_ConnectEndFlg is set
							// directly so CHECK reports the empty-name error.
							if (string.IsNullOrEmpty(keybordStr.Trim()))
							{
								m_InputStr = keybordStr = string.Empty;
								m_ConnectEndFlg = true;
								m_NameErrorFlg = true;
							}
							else
							{
								// Example: a ten-character name is cut to its first seven
								// characters and m_NameErrorFlg2 is set. The cut text is still
								// sent for the NG word check, but the length error takes priority
								// once the check ends.
								int check_nickname_length = keybordStr.Length;
								if (check_nickname_length > 7)//8文字以上はエラー
								{
									check_nickname_length = 7;
									m_NameErrorFlg2 = true;
								}
								keybordStr = keybordStr.Substring(0, check_nickname_length);
								CheckNgWordConnectStart(keybordStr);
								m_InputStr = keybordStr;
							}
						}
					}
					m_KBNow = eKEYBORD.CHECK;
				}
			}else{
				// Without a touch keyboard the name is set to a fixed string and accepted at once,
				// with no checks.
				string userName = "甲子園太郎";
				m_InputStr = userName;
				userNameText.text = m_InputStr;
				m_KBNow = eKEYBORD.CLOSED;
				if(buttonTouch != null)
				{
					buttonTouch.OnSetUseFlg(true);
				}
			}

		}else if(m_KBNow == eKEYBORD.CHECK){
			// Waits until the check has answered. The flags are tested in order, so only one error
			// message is shown.
			if(m_ConnectEndFlg){
				m_KBNow = eKEYBORD.CLOSED;
				if(m_NameErrorFlg){
					errorTextObj.SetActive(true);
					if(buttonTouch != null)
					{
						buttonTouch.OnSetUseFlg(false);
					}
					errorStr = "※ユーザー名を入力してください。";
					SetErrorText(errorStr);
				}else if(m_NameErrorFlg2){
					errorTextObj.SetActive(true);
					if(buttonTouch != null)
					{
						buttonTouch.OnSetUseFlg(false);
					}
					errorStr = "※ユーザー名は８文字以上入力できません。";
					SetErrorText(errorStr);
				}else if(m_NameErrorFlg3){
					errorTextObj.SetActive(true);
					if(buttonTouch != null)
					{
						buttonTouch.OnSetUseFlg(false);
					}
					errorStr = "※不適切な文字列が含まれています。";
					SetErrorText(errorStr);
				}else{
					// The name is shown only after it passes every check, so rejected text never
					// reaches userNameText.
					userNameText.text = m_InputStr;
					errorTextObj.SetActive(false);
					if(buttonTouch != null)
					{
						buttonTouch.OnSetUseFlg(true);
					}
				}


			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		userNameOkFlg = false;
		m_KBNow = eKEYBORD.CLOSED;
		m_ConnectEndFlg = false;
		m_NameErrorFlg = false;
		m_NameErrorFlg2 = false;
		m_NameErrorFlg3 = false;
		m_InputStr = string.Empty;
		if(userNameText != null)
		{
			userNameText.text = m_InputStr;
		}
		if(errorTextObj != null)
		{
			// errorText is cached here, so SetErrorText does nothing until Init has run.
			errorText = errorTextObj.GetComponent<Text>();
		}
		errorStr = "※不適切な文字列が含まれています。";
		SetErrorText(errorStr);

		if(userNamePopup != null){
			// OnUserNameFinish is handed to the popup as its callback; it starts the user edit
			// request.
			userNamePopup.OnPopupOpenOK("ユーザー名設定", OnUserNameFinish);
		}
	}
	
	public void OnUserNameOk()
	{
		// Validates the displayed text rather than m_InputStr, because userNameText is only
		// updated after a name passes the checks.
		if (userNameText.text == null || userNameText.text == string.Empty)
		{
			m_NameErrorFlg = true;
			errorTextObj.SetActive(true);
			if(buttonTouch != null)
			{
				buttonTouch.OnSetUseFlg(false);
			}
			errorStr = "※ユーザー名を入力してください。";
			SetErrorText(errorStr);
		}else if(!m_NameErrorFlg && !m_NameErrorFlg2 && !m_NameErrorFlg3)
		{
			if(sceneLobby != null)
			{
				// The name is saved locally and the tutorial step advanced before the popup's
				// center button is pressed. Nothing happens here when sceneLobby is unset.
				cSystem.PrefMgr.UserData.Uname = userNameText.text;
				cGlobalData.tutorialId = cGlobalData.TUTORIAL_USERNAME_END;
				cGlobalData.SaveUserData();
				if(userNamePopup != null){
					userNamePopup.OnPushButtonCenter();
				}
			}
		}else{
			errorTextObj.SetActive(true);
			if(buttonTouch != null)
			{
				buttonTouch.OnSetUseFlg(false);
			}
			errorStr = "※不適切な文字列が含まれています。";
			SetErrorText(errorStr);
		}

	}

	public void OnUserNameFinish()
	{
		UserEditConnectStart();

	}


	// ユーザ名入力で使うメソッド
	public void OnInputUserName()
	{
		// Resets every flag so a previous result cannot leak into the new check, and disables OK
		// until the new text passes.
		m_KBNow = eKEYBORD.OPEN;
		m_NameErrorFlg = false;
		m_NameErrorFlg2 = false;
		m_NameErrorFlg3 = false;
		m_ConnectEndFlg = false;
		if(buttonTouch != null)
		{
			buttonTouch.OnSetUseFlg(false);
		}

		this.m_Keyboard = TouchScreenKeyboard.Open(m_InputStr, TouchScreenKeyboardType.Default);
	}
	public void SetErrorText(string error_text)
	{
		if(errorText != null)
		{
			errorText.text = error_text;
		}
	}

	public void NgWordResult(bool NotError)
	{
		// NotError is true only when the server reported the word as acceptable. The connect
		// overlay is hidden in either case.
		if (!NotError)
		{
			m_NameErrorFlg3 = true;
		}
		if (cSystem.SceneCtrl.Scene != null)
		{
			cSystem.SceneCtrl.Scene.InvisibleConnect();
		}
		m_ConnectEndFlg = true;
	}
	/// <summary>
	/// 接続開始
	/// </summary>
	/// <param name="word"></param>
	public void CheckNgWordConnectStart(string word)
	{
		// Cleared first so Update stays in CHECK until NgWordResult answers.
		m_ConnectEndFlg = false;
		cGlobalData.AddDebugStr("cProfeel:CheckNgWordConnect -> word = " + word);
		if (cSystem.SceneCtrl.Scene != null)
		{
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}
		cSystem.ServerMgr.Connect_NgWord(this, word);
	}
	/// <summary>
	/// 接続開始
	/// </summary>
	public void UserEditConnectStart()
	{
		if (cSystem.SceneCtrl.Scene != null)
		{
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}
		// Sends m_InputStr, the last keyboard text, together with the other profile values held in
		// cGlobalData.
		cSystem.ServerMgr.Connect_UserEdit(this, m_InputStr, 0, cGlobalData.playerteamname, cGlobalData.userComment,
			cGlobalData.myManagerId, cGlobalData.prefectures, cGlobalData.schoolnameReverseUseFlg, cGlobalData.koukaId);
	}

	// 接続　成功
	public void UserEditConnectSuccess()
	{
		cSystem.PrefMgr.UserData.Uname = m_InputStr;
		if (cSystem.SceneCtrl.Scene != null)
		{
			cSystem.SceneCtrl.Scene.InvisibleConnect();
		}
		userNameOkFlg = true;
	}

	// 接続　失敗
	public void UserEditConnectFailed()
	{
		if (cSystem.SceneCtrl.Scene != null)
		{
			cSystem.SceneCtrl.Scene.InvisibleConnect();
			cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
		}
		// Failure also sets the flag, so GetUserNameOk reports that the request ended, not that it
		// succeeded.
		userNameOkFlg = true;
	}
	// 接続結果を返す処理
	public bool GetUserNameOk()
	{
		return userNameOkFlg;
	}
	//------------------------
	/// <summary>
	/// 通知処理
	/// </summary>
	/// <param name="subject">通知するインスタンス</param>
	public override bool Notify(cMonoBehaviourEx subject)
	{
		// Only notifications from cServerConnectManager are handled. Argument[0] holds the
		// connection type and Argument[1] the received payload.
		if (subject && subject.SubjectData != null && subject is cServerConnectManager)
		{
			for (int i = 0; i < subject.SubjectData.Count(); ++i)
			{
				switch (subject.SubjectData[i].Command)
				{
					case Library.Common.telvarenDefine.eSendType.ConnectFinished:
						//サーバー接続した際
						cServerConnectManager.eConnectType connectType = ((cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0]);
						bool isConnect = ((bool)subject.SubjectData[i].Argument[2]);
						switch (connectType)
						{
							case cServerConnectManager.eConnectType.UserEdit:
								UserEditConnectSuccess();						
								break;

							case cServerConnectManager.eConnectType.NgWord:
								cGlobalData.AddDebugStr("cProfeel:ConnectFinished -> NgWord :: 1");
								m_RcvNgWord = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveNgWord;
								bool connectFlg = false;
								// connectFlg stays false when the payload or its results are
								// missing, and NgWordResult treats that as a rejected word.
								if (m_RcvNgWord != null && m_RcvNgWord.results != null)
								{
									if(m_RcvNgWord.results.IsResult){
										connectFlg = true;
									}
								}
								cGlobalData.AddDebugStr("cProfeel:ConnectFinished -> NgWord :: 2 connectFlg = " + connectFlg);
								NgWordResult(connectFlg);
								break;
						}
						break;
					case Library.Common.telvarenDefine.eSendType.ConnectError:
						//通信エラー発生時
						cServerConnectManager.eConnectType ConnectType = ((cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0]);
						switch (ConnectType)
						{
							case cServerConnectManager.eConnectType.UserEdit:
								UserEditConnectFailed();
								break;

							case cServerConnectManager.eConnectType.NgWord:
								cGlobalData.AddDebugStr("cProfeel:ConnectError -> NgWord");
								// A connection error during the NG word check is treated the same
								// as an inappropriate word.
								NgWordResult(false);
								break;
						}
						break;
				}
			}
		}
		
		// 接続タイプ判別
		if (!telvarenUtility.CheckNotifyConnectError(subject, null))
		{
			return false;
		}

		return base.Notify(subject);
	}
}
