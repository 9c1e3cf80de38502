/*
 * Drives the account transfer screens. A player can issue a transfer code protected by a password,
 * view the issued code, or enter a code and password on another device to take over that account.
 * Popup close buttons and the public handlers move this actor's state machine with BACK,
 * TRANSITION and SWITCH events, and server replies come back through Notify from
 * cServerConnectManager. The issued code is kept in cGlobalData.hikitugiCode and the password in
 * m_issuePassword, and an empty code tells OnInitMenu to offer the issue button. Start loads an
 * emoji table that four input fields consult to reject emoji characters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using Library.FileUtility;
using Library.Common;
using Library.DesignPattern;

/// <summary>
/// シーン:引き継ぎ.
/// </summary>
public class cSceneHikitugi : cActor
{
    /// <summary>
    /// OnInitMenu shows one of these two buttons and hides the other, depending on whether a
    /// transfer code is already held.
    /// </summary>
    [SerializeField]
    private GameObject buttonIssue;
    [SerializeField]
    private GameObject buttonShowCode;
    [SerializeField]
    private Text textMenuInfo;

    /// <summary>
    /// Issue popup: Start wires its left close button to BACK and its right to TRANSITION.
    /// </summary>
    [SerializeField]
    private cPopup popupIssue;
    [SerializeField]
    private InputField inputIssuePassword;
    [SerializeField]
    private InputField inputIssuePassVerify;

    /// <summary>
    /// Shared by two flows. OnOpenReceiveIssuePopup hides its left button and OnOpenShowCodePopup
    /// shows it again. Its left button sends TRANSITION and its right sends BACK, the reverse of
    /// the other popups.
    /// </summary>
    [SerializeField]
    private cPopup popupShowCode;
    [SerializeField]
    private Text textShowCodeCode;
    [SerializeField]
    private InputField textShowCodePass;
    [SerializeField]
    private Text textShowCodeInfo;

    /// <summary>
    /// Code entry popup, cleared by OnOpenInheritPopup; left sends BACK and right sends TRANSITION.
    /// </summary>
    [SerializeField]
    private cPopup popupInherit;
    [SerializeField]
    private InputField inputInheritCode;
    [SerializeField]
    private InputField inputInheritPassword;
    [SerializeField]
    private Text textInheritInfo;

    /// <summary>
    /// Outcome popups for a device transfer. Only their right close buttons are wired, and both
    /// send TRANSITION.
    /// </summary>
    [SerializeField]
    private cPopup popupInheritSuccess;
    [SerializeField]
    private cPopup popupInheritFailed;
   /// <summary>
   /// Failure message, chosen in Notify from the server error code before SWITCH_2 is sent.
   /// </summary>
   [SerializeField]
    private Text InheritFailedText;

    /// <summary>
    /// Hosts the inquiry web view; OnInquiry adds the controller component here on first use.
    /// </summary>
    [SerializeField]
    RectTransform m_WebViewRect;

	/// <summary>
	/// Loaded in Start. If the resource is missing it stays null, the lookup below stays empty and
	/// no character is ever blocked.
	/// </summary>
	private cExcelData_EmojiCode m_EmojiCodeSetting = null;
	/// <summary>
	/// Keyed by each row's UTF-8 bytes read as one hex number; OnInputEmojiValidate checks only the
	/// keys.
	/// </summary>
	private Dictionary<ulong, ulong[]> m_EmojiCodeData = new Dictionary<ulong, ulong[]>();

    // 引き継ぎ時のパスワード
    private string m_issuePassword = string.Empty;

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        //----- ゴール・オブ・グーグル・アナリスティック -----
        // OptionMenu画面に来た事を教える
        cGoogleAnalytics.SetEvent("OptionMenu", "Inheriting", string.Empty, 0);
        //------------------------------------------------------

		// 絵文字コードの読み込み.
		m_EmojiCodeSetting = Resources.Load<cExcelData_EmojiCode>("Settings/EmojiCode");
		// Without the asset the loop is skipped and every typed character passes validation.
		if (m_EmojiCodeSetting)
		{
			// dictionary に絵文字情報をストック.
			foreach (cExcelData_EmojiCode.Param param in m_EmojiCodeSetting.param)
			{
				// unicode
				ulong unicode;
				// TryParse leaves the value 0 when a cell is empty or not valid hex, and the row
				// is still stored.
				ulong.TryParse( param.unicode, System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.CurrentInfo, out unicode);

				// utf8.
				ulong utf8;
				// This value becomes the key, so it must match the encoding in
				// OnInputEmojiValidate; a cell reading E38182 gives the key 0xE38182.
				ulong.TryParse( param.utf8, System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.CurrentInfo, out utf8);

				// utf16
				ulong utf16;
				ulong.TryParse( param.utf16, System.Globalization.NumberStyles.HexNumber, System.Globalization.NumberFormatInfo.CurrentInfo, out utf16);

				// 0 = unicode, 1 = utf8, 2 = utf16 の順番.
				ulong[] codes = new ulong[]
				{
					unicode,
					utf8,
					utf16
				};

				// dictionary は utf8で初期化
				if (m_EmojiCodeData.ContainsKey(utf8))
				{
					// A later row with the same UTF-8 value overwrites the earlier one. Rows whose
					// utf8 cell failed to parse all share key 0.
					m_EmojiCodeData[utf8] = codes;
				}
				else
				{
					m_EmojiCodeData.Add(utf8, codes);
				}
			}
		}

		// 引き継ぎパスワードの絵文字チェック.
		if (inputIssuePassword)
		{
			// Every typed character goes through the emoji check before the field accepts it.
			// Unity's InputField drops a character whose validator returns '\0'.
			inputIssuePassword.onValidateInput += (input, char_index, added_char) =>
			{
				return OnInputEmojiValidate(added_char);
			};
		}

		// 引き継ぎパスワードの絵文字チェック.
		if (inputIssuePassVerify)
		{
			inputIssuePassVerify.onValidateInput += (input, char_index, added_char) =>
			{
				return OnInputEmojiValidate(added_char);
			};
		}

		// 引き継ぎコードの絵文字チェック.
		if (inputInheritCode)
		{
			inputInheritCode.onValidateInput += (input, char_index, added_char) =>
			{
				return OnInputEmojiValidate(added_char);
			};
		}

		// 引き継ぎパスワードの絵文字チェック.
		if (inputInheritPassword)
		{
			inputInheritPassword.onValidateInput += (input, char_index, added_char) =>
			{
				return OnInputEmojiValidate(added_char);
			};
		}
		
		// Each popup button is mapped to an FSM event on this actor rather than on the scene.
		popupIssue.AddEventClickedClose(cPopup.eButtonType.Left, () =>
		{
			this.TransitionFSM(eEvent.BACK.Name);
		});

		popupIssue.AddEventClickedClose(cPopup.eButtonType.Right, () =>
		{
            this.TransitionFSM(eEvent.TRANSITION.Name);
        });

		popupShowCode.AddEventClickedClose(cPopup.eButtonType.Left, () =>
		{
            this.TransitionFSM(eEvent.TRANSITION.Name);
        });

		popupShowCode.AddEventClickedClose(cPopup.eButtonType.Right, () =>
		{
			this.TransitionFSM(eEvent.BACK.Name);
		});

		popupInherit.AddEventClickedClose(cPopup.eButtonType.Left, () =>
		{
			this.TransitionFSM(eEvent.BACK.Name);
		});

		popupInherit.AddEventClickedClose(cPopup.eButtonType.Right, () =>
		{
            this.TransitionFSM(eEvent.TRANSITION.Name);
        });

		popupInheritSuccess.AddEventClickedClose(cPopup.eButtonType.Right, () =>
		{
            this.TransitionFSM(eEvent.TRANSITION.Name);
        });

		popupInheritFailed.AddEventClickedClose(cPopup.eButtonType.Right, () =>
		{
            this.TransitionFSM(eEvent.TRANSITION.Name);
        });

		// Base start runs only after the table and every close handler above are in place.
		base.Start();
	}

    protected override void Update()
    {
        base.Update();
    }

	/// <summary>
	/// 各種初期化.
    /// showhikitugi で呼ばれる
	/// </summary>
	public void OnInit()
	{
		// ヘッダーメニューのみ表示
        if (cSystem.SceneCtrl.Scene is cSceneLobby)
        {
            ((cSceneLobby)cSystem.SceneCtrl.Scene).pHeaderUi.OnDispUINone();
        }

		// シーンの遷移.
		this.TransitionFSM(eEvent.TRANSITION.Name);
	}

    /// <summary>
    /// オプションメニューへ戻る（引き継ぎキャンセル）
    /// </summary>
    public void Close()
    {
        // Nothing happens when no scene is loaded.
        if (cSystem.SceneCtrl.Scene != null)
        {
            if (cSystem.SceneCtrl.Scene is cSceneLobby)
            {
                ((cSceneLobby)cSystem.SceneCtrl.Scene).pHeaderUi.OnDispUIBackOnly();
            }

			// HEADER_BACK goes to the current scene's state machine, not this actor's, so the
			// scene decides where the screen returns.
			cSystem.SceneCtrl.Scene.TransitionFSM(cScene.eEvent.HEADER_BACK.Name);
        }
    }

	/// <summary>
    /// タイトルに戻る（引き継ぎ開始）
	/// </summary>
	public void OnGotoTitle()
	{
		// タイトルであれば
		if (cSystem.SceneCtrl.Scene is cSceneTitle)
		{
            // プレイヤーIDを設定.
            ((cSceneTitle)cSystem.SceneCtrl.Scene).SetPlayerIdText(cGlobalData.userId.ToString());

            // 入力項目をクリア
            inputIssuePassword.text = string.Empty;
            // Every transfer field is reset so the title scene's transfer view starts blank.
            inputIssuePassVerify.text = string.Empty;
            textShowCodeCode.text = string.Empty;
            textShowCodePass.text = string.Empty;
            inputInheritCode.text = string.Empty;
            inputInheritPassword.text = string.Empty;
            m_issuePassword = string.Empty;
            // An empty global code makes the next OnInitMenu offer the issue button instead of
            // showing an old code.
            cGlobalData.hikitugiCode = string.Empty;

            ((cSceneTitle)cSystem.SceneCtrl.Scene).TransitionFSM(cSceneTitle.eEvent.SWITCH_1.Name);
        }
        else
		{
            // タイトルに戻す
            cSystem.SceneCtrl.LoadScene(cScene.eScene.Title.ToString(), true);
		}
	}

    /// <summary>
    /// 引き継ぎメニュー初期化
    /// </summary>
    public void OnInitMenu()
    {
        // The store name is spliced into each notice below.
        string buttonname = "GooglePlay";
        // Only an exact empty string counts as having no code; a null value takes the else branch.
        if (cGlobalData.hikitugiCode == string.Empty)
        {
            cExtensions.SafeSetActivate(buttonIssue, true);
            cExtensions.SafeSetActivate(buttonShowCode, false);
            textMenuInfo.text = "アカウントを別端末に移行するための\n「引き継ぎコード」を発行します。\n" +
                                "※複数端末で同時に同じアカウントを遊ぶことはできません。\n" +
                                "※" + buttonname + "外へのダイヤの引き継ぎはできません。";
        }
        else
        {
            // Shows the held code with the password kept by OnCheckIssuePasswordInput, which is
            // empty until a password has passed that check.
            textShowCodeCode.text = cGlobalData.hikitugiCode;
            textShowCodePass.text = m_issuePassword;
            cExtensions.SafeSetActivate(buttonIssue, false);
            cExtensions.SafeSetActivate(buttonShowCode, true);
            textMenuInfo.text = "※複数端末で同時に同じアカウントを遊ぶことはできません。\n" +
                                "※" + buttonname + "外へのダイヤの引き継ぎはできません。";
        }

        // The inherit hint is written only when its text object is assigned.
        if (textInheritInfo != null)
        {
            textInheritInfo.text = "データを引き継ぎたい端末で、上記の情報を入力し、\n" +
                                    "「OK」ボタンをタップしてください。\n" +
                                    "※複数端末で同時に同じアカウントを遊ぶことはできません。\n" +
                                    "※" + buttonname + "外へのダイヤの引き継ぎはできません。";
        }
    }

    // 引き継ぎ作成
    public void OnConnectUserMoveIssue()
    {
        // Sends the typed password with the issue request; the reply reaches Notify as a
        // UserMoveIssue connect type.
        cSystem.ServerMgr.Connect_UserMoveIssue(this, inputIssuePassword.text);
    }

    // 引き継ぎコード発行ポップアップを開く時
    public void OnOpenIssuePopup()
    {
        inputIssuePassword.text = string.Empty;
        inputIssuePassVerify.text = string.Empty;
    }

    // 引き継ぎコード受取ポップアップを開く時
    public void OnOpenReceiveIssuePopup()
    {
        if (popupShowCode != null)
        {
            // Hides the left button, which Start wired to TRANSITION, while the newly issued code
            // is on screen.
            popupShowCode.SetEnable(cPopup.eAccessType.Left, false);
        }

        if (textShowCodeInfo != null)
        {
            textShowCodeInfo.text = "※引き継ぎコードやパスワードはメモを取るなど\n必ず保存しておいてください。";
        }
    }

    // 引き継ぎコード入力ポップアップを開く時
    public void OnOpenShowCodePopup()
    {
        if (popupShowCode != null)
        {
            // Restores the left button that the receive flow hid on the same popup.
            popupShowCode.SetEnable(cPopup.eAccessType.Left, true);
        }
        
        if (textShowCodeInfo != null)
        {
            textShowCodeInfo.text = "※パスワードを忘れた場合は再発行を行ってください";
        }        
    }

    // 引き継ぎコードをコピ〜
    public void OnCopyCodeClipBoard()
    {
        string str = string.Empty;
        str = cGlobalData.hikitugiCode;
        // Copies the global code, which is empty when none has been issued.
        cClipBoard.OnCopyClipBoard(str);
    }

    // 入力チェック
    private void OnCheckIssuePasswordInput()
    {
        // Fails when the two entries differ or the password is under 8 characters. A matching
        // 7-character entry fails and a matching 8-character one passes.
        if (inputIssuePassword.text != inputIssuePassVerify.text
            || inputIssuePassword.text.Length < 8)
        {
            // The error popup appears only if the scene provides one; otherwise nothing is shown
            // and no transition happens.
            cPopup popup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
            if (popup)
            {
                popup.IsManualHeightChange = false;
                popup.PopType = cPopup.ePopType.ScaleFade;

                popup.SetEnable(cPopup.eAccessType.Caption
                             | cPopup.eAccessType.Body
                             | cPopup.eAccessType.Right, true);

                popup.SetEnable(cPopup.eAccessType.Left, false);

                // Only the right button is enabled, so the right close handler set below is the
                // one way out.
                popup.SetEnableUnique(true, 0);

                // イベントをクリア
                popup.ClearEventClickedClose(cPopup.eButtonType.Left
                                           | cPopup.eButtonType.Right);

                popup.SetMessage(cPopup.eAccessType.Caption, "入力エラー");

                // The mismatch message takes precedence; the length message appears only when both
                // entries match.
                if (inputIssuePassword.text != inputIssuePassVerify.text)
                {
                    popup.SetMessage(cPopup.eAccessType.Body, "入力パスワードが正しくありません。\n入力内容を確認してください。");
                }
                else if (inputIssuePassword.text.Length < 8)
                {
                    popup.SetMessage(cPopup.eAccessType.Body, "入力パスワードが正しくありません。\n半角英数字8文字以上16文字以内で入力してください。");
                }

                popup.SetMessage(cPopup.eAccessType.Right, "OK");

                // Closing the error popup sends BACK on this actor's state machine.
                popup.SetEventClickedClose(cPopup.eButtonType.Right, () =>
                {
                    // ポップアップが閉じられたときのイベント
                    this.TransitionFSM(eEvent.BACK.Name);
                });

                popup.Open();
            }
        }
        else
        {
            // The password is stored only after it passes, so OnInitMenu and the issue reply can
            // show it beside the code.
            m_issuePassword = inputIssuePassword.text;
            this.TransitionFSM(eEvent.TRANSITION.Name);
        }
    }

    // 引き継ぎ実行
    public void OnConnectUserMove()
    {
        // Notify receives either a UserMove success carrying login data or a UserMove error
        // carrying an error code.
        cSystem.ServerMgr.Connect_UserMove(this, inputInheritCode.text, inputInheritPassword.text);
    }

    // 引き継ぎ情報編集開始
    public void OnOpenInheritPopup()
    {
        inputInheritCode.text = string.Empty;
        inputInheritPassword.text = string.Empty;
    }

    // お問い合わせ
    public void OnInquiry()
    {
        // Reuses the controller already on the rect, otherwise adds one, so repeated inquiries
        // share one component.
        cWebViewController ctrl = m_WebViewRect.GetComponent<cWebViewController>();
        if (ctrl == null)
        {
            ctrl = m_WebViewRect.gameObject.AddComponent<cWebViewController>();
        }
        
        // The URL is the contact page address looked up by key, followed by userid and appver
        // query parameters taken from the save data and the application version.
        ctrl.Show( ctrl.GetWebViewURL( "WEBVIEWPAGE_CONTACT" ) + "?userid=" + cSystem.PrefMgr.SaveData.UserID.ToString() + "&appver=" + cSystem.ApplicationVersion , m_WebViewRect);
    }

    // ＷｅｂＶｉｅｗ終了
    public void OnCloseWebView()
    {
        var webView = m_WebViewRect.GetComponent<cWebViewController>();

        // Only closes a controller that OnInquiry has already added; nothing is created here.
        if (webView != null)
        {
            webView.Close();
        }
    }

	/// <summary>
	/// 絵文字入力チェック.
	/// </summary>
	/// <param name="e"></param>
	/// <returns></returns>
	private char OnInputEmojiValidate(char e)
	{
		// utf8 に変換.
		var utf8 = System.Convert.ToUInt64(BitConverter.ToString(System.Text.Encoding.UTF8.GetBytes(e.ToString())).Replace("-", string.Empty), 16);

		// 絵文字チェック.
		if (m_EmojiCodeData.ContainsKey(utf8))
		{
			// 絵文字は入力させない.
			return '\0';
		}
		
		// The typed char is encoded to UTF-8, its bytes are joined as hex and the hex is parsed
		// back. For example, 'あ' gives bytes E3 81 82 and the key 0xE38182. A table hit returns
		// '\0' and any other character comes back unchanged.
		return e;
	}

    /// <summary>
    /// ログイン成功
    /// </summary>
    /// <param name="mReceiveLoginData"></param>
    public void LoginConnectSuccess(cServerConnectManager.cReceiveLogin mReceiveLoginData)
    {
        // The numbered debug markers record how far the copy got. Only the two null branches skip
        // the state updates.
        cGlobalData.AddDebugStr("LoginConnectSuccess 000");

        if (mReceiveLoginData != null)
        {
            if (mReceiveLoginData.results != null)
            {
                cGlobalData.AddDebugStr("user_id:" + mReceiveLoginData.results.user_id);
                cGlobalData.AddDebugStr("tutorial_step:" + mReceiveLoginData.results.tutorial_step);

                cGlobalData.AddDebugStr("LoginConnectSuccess 111");
                // Identity and session values from the transferred account replace those held by
                // this device.
                cGlobalData.userId = mReceiveLoginData.results.user_id;
                cGlobalData.sessionId = mReceiveLoginData.results.session_id;
                cGlobalData.tutorialId = mReceiveLoginData.results.tutorial_step;
                cGlobalData.tutorialIdTusin = cGlobalData.tutorialId;

                cGlobalData.AddDebugStr("LoginConnectSuccess 222");
                // scheduleY counts from 1, so play_years 0 gives year 1.
                cGlobalData.scheduleY = mReceiveLoginData.results.play_years + 1;
                cGlobalData.playerteamname = mReceiveLoginData.results.school_name;
                cSystem.PrefMgr.UserData.Sname = cGlobalData.playerteamname;
                cGlobalData.AddDebugStr("LoginConnectSuccess 333");
                String rankString = mReceiveLoginData.results.school_rank;
                // ハードランク設定
                cGlobalData.AddDebugStr("LoginConnectSuccess 444");
                // An empty rank, 新設 or 弱小 gives Rank 0 in year 1 and Rank 1 afterwards; 普通 gives
                // 2, 強豪 3 and 名門 4. Any other string leaves Rank unchanged. For example,
                // play_years 2 with 弱小 gives scheduleY 3 and Rank 1.
                if (String.IsNullOrEmpty(rankString) || rankString.Equals("新設") || rankString.Equals("弱小"))
                {
                    if (cGlobalData.scheduleY == 1)
                    {
                        cSystem.PrefMgr.UserData.Rank = 0;
                    }
                    else
                    {
                        cSystem.PrefMgr.UserData.Rank = 1;
                    }
                }
                else if (rankString.Equals("普通"))
                {
                    cSystem.PrefMgr.UserData.Rank = 2;
                }
                else if (rankString.Equals("強豪"))
                {
                    cSystem.PrefMgr.UserData.Rank = 3;
                }
                else if (rankString.Equals("名門"))
                {
                    cSystem.PrefMgr.UserData.Rank = 4;
                }
                // コメント
                cGlobalData.userComment = mReceiveLoginData.results.comment;
                // 監督ID
                cGlobalData.myManagerId = mReceiveLoginData.results.manager_id;

                cGlobalData.AddDebugStr("LoginConnectSuccess 555");

                // 複数のとこで使われているのでUserDataに値入れとく
                cSystem.PrefMgr.UserData.Level = mReceiveLoginData.results.lv;
                cSystem.PrefMgr.UserData.Exp = mReceiveLoginData.results.exp;
                cSystem.PrefMgr.UserData.Money = mReceiveLoginData.results.money;
                cSystem.PrefMgr.UserData.Fp = mReceiveLoginData.results.fp;
                // KP
                cSystem.PrefMgr.UserData.MaxKp = mReceiveLoginData.results.kp.max_kp;
                cSystem.PrefMgr.UserData.Kp = mReceiveLoginData.results.kp.last_kp;
                // The header's KP timer restarts from the reply's last update time.
                cHeaderUi.KpTimeInit(mReceiveLoginData.results.kp.LastUpdateAt);

                // BP
                cSystem.PrefMgr.UserData.Bp = mReceiveLoginData.results.bp;
                // The BP timer is restarted with both the last update time and the current BP.
                cHeaderUi.BpTimeInit(mReceiveLoginData.results.LastUpdateBp, mReceiveLoginData.results.bp);

                cSystem.PrefMgr.UserData.Daiya = mReceiveLoginData.results.diamond;

                cSystem.AdMgr.adType = mReceiveLoginData.results.ad_no;

                cGlobalData.AddDebugStr("LoginConnectSuccess 666");
                // Name-related fields are copied only when a name is present; otherwise the
                // previous values stay.
                if (mReceiveLoginData.results.name != null)
                {
                    cSystem.PrefMgr.UserData.Uname = mReceiveLoginData.results.name;
                    cGlobalData.schoolnameReverseUseFlg = mReceiveLoginData.results.schoolname_reverse;
                    cGlobalData.koukaId = mReceiveLoginData.results.kouka;
                    cGlobalData.prefectures = mReceiveLoginData.results.prefectures_id;
                    // A prefecture id of zero or below is replaced by 1.
                    if (cGlobalData.prefectures <= 0)
                    {
                        cGlobalData.prefectures = 1;
                    }
                }
                // ボーナス
                cGlobalData.loginBonus.Clear();
                // The bonus list was cleared just above, so it holds only this reply's groups, in
                // reply order.
                for (int i = 0; i < mReceiveLoginData.results.bonus_groups.Length; i++)
                {
                    cGlobalData.loginBonus.Add(mReceiveLoginData.results.bonus_groups[i]);
                }

                cGlobalData.AddDebugStr("LoginConnectSuccess 777");

				// 引き継ぎコードクリア
				cGlobalData.hikitugiCode = string.Empty;

                // Schedule and event state are reset and user data saved after the transfer code
                // is cleared, so the new account starts without an issued code.
                cGlobalData.InitSchedule();
                cGlobalData.eventName = string.Empty;
                cGlobalData.eventAfterNum = 9;
                cGlobalData.SaveUserData();

                cGlobalData.AddDebugStr("LoginConnectSuccess 888");
                cGlobalData.itemData.Init();

                // ゲーム保存
                cSystem.PrefMgr.SaveData.AgeType = 0;
                cSystem.PrefMgr.SaveData.IsBigLeagueChallenge = false;
                cSystem.PrefMgr.SaveData.IsTeamCreate = false;
                // セーブ後を前提とした処理を組み込んではならない。
                // 当処理では、セーブリクエストを発行して、セーブ完了を待たない。
                // 非同期処理でセーブ完了したら通知が来る。
                cSystem.PrefMgr.Save(null);

                // バックログを全消しする
                GameObject backlog = GameObject.Find("BackLog");
                // The backlog is cleared only when the object, the child path and the component
                // all exist; any missing link skips the step silently.
                if (backlog != null)
                {
                    var objstr = "BackLogCanvas/LogWindow/BackLogObj";
                    Transform backlogObj = backlog.transform.FindChild(objstr);
                    if (backlogObj != null)
                    {
                        var script = backlogObj.GetComponent<cTrainingBackLog>();
                        if (script != null)
                        {
                            script.OnClearBackLogAll();
                        }
                    }
                }
            }
            else
            {
                // Without results nothing is applied; only the debug log records it.
                cGlobalData.AddDebugStr("ログイン通信に失敗している　mReceiveLoginData.results == null");
            }
        }
        else
        {
            cGlobalData.AddDebugStr("ログイン通信に失敗している　mReceiveLoginData == null");
        }
        cGlobalData.AddDebugStr("LoginConnectSuccess 999");
    }

    /// <summary>
    /// イベント受け取り.
    /// </summary>
    /// <param name="subject">通知組み込み Monobehaviour.</param>
    /// <returns>true以外でイベントの伝播を止める.</returns>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only server-manager notifications are handled here. Argument holds the connect type at
        // 0, the reply at 1, the connect flag at 2 and, for errors, an error code at 3.
        if (subject && subject.SubjectData != null && subject is cServerConnectManager)
        {
            for (int index = 0, count = subject.SubjectData.Count(); index < count; ++index)
            {
                cSubjectData.cData data = subject.SubjectData[index];

                switch (data.Command)
                {
                    case telvarenDefine.eSendType.ConnectFinished: // 通信成功
                        {
                            // 通信種類を取得
                            cServerConnectManager.eConnectType type = (cServerConnectManager.eConnectType)(int)data.Argument[0];

                            // サーバーへ接続したかどうか.
                            bool isConnect = (bool)data.Argument[2];

                            switch (type)
                            {
                                // 引き継ぎコード発行
                                case cServerConnectManager.eConnectType.UserMoveIssue:
                                    {
                                        // The inherit code is stored and saved globally before the
                                        // show-code fields are filled; TRANSITION then moves on.
                                        cServerConnectManager.cReceiveUserMoveIssue re = data.Argument[1] as cServerConnectManager.cReceiveUserMoveIssue;

                                        cGlobalData.hikitugiCode = re.results.inherit_code;
                                        cGlobalData.SaveUserData();
                                        textShowCodeCode.text = cGlobalData.hikitugiCode;
                                        textShowCodePass.text = m_issuePassword;
                                        TransitionFSM(eEvent.TRANSITION.Name);
                                    }
                                    break;

                                // 端末引き継ぎ
                                case cServerConnectManager.eConnectType.UserMove:
                                    {
                                        // The transferred account's login data is applied before
                                        // SWITCH_1 is sent.
                                        LoginConnectSuccess(data.Argument[1] as cServerConnectManager.cReceiveLogin);
                                        TransitionFSM(eEvent.SWITCH_1.Name);
                                    }
                                    break;
                            }
                        }
                        break;

                    // Errors are acted on only for UserMove. Other types break out and reach the
                    // shared check below.
                    case telvarenDefine.eSendType.ConnectError: // 規定回数リトライしたけど通信失敗
                    case telvarenDefine.eSendType.ServerError: // サーバーエラー

                        {
                            // 通信種類を取得
                            cServerConnectManager.eConnectType type = (cServerConnectManager.eConnectType)(int)data.Argument[0];

                            switch (type)
                            {
                                // 端末引き継ぎ失敗
                                case cServerConnectManager.eConnectType.UserMove:
                                    {
                                        if (InheritFailedText != null)
                                        {
                                            int errorcode = (int)data.Argument[3];

                                            // Error code 5013 gets its own message; any other code
                                            // gets the ask-to-recheck message.
                                            if (errorcode == 5013)
                                            {
                                                InheritFailedText.text = "DMM GAMESの他のユーザーアカウントのデータは引き継げません。";
                                            }
                                            else
                                            {
                                                InheritFailedText.text = "引き継ぎに失敗しました。\n入力内容をもう一度確認してください。";
                                            }
                                        }

                                        // ステート遷移
                                        TransitionFSM(eEvent.SWITCH_2.Name);

                                        // Returns true at once, which skips any remaining data
                                        // entries, the shared error check and the base notify.
                                        return true;
                                    }
                            }
                        }
                        break;
                }
            }
        }

        // For everything not returned above, a false result from the shared error check stops
        // propagation; otherwise the base class decides.
        if (!telvarenUtility.CheckNotifyConnectError(subject))
        {
            return false;
        }

        return base.Notify(subject);
    }
}
