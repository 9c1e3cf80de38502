/*
 * Drives an adventure-style script player frame by frame: Awake resets message buffers and seeds
 * event parameters from global data, and Update runs the gates, fades, wipes and text updates in a
 * fixed order each frame. When playback may advance, nextScenario pulls commands from scriptData
 * and hands each to PlayCmd, which dispatches on the command name and returns whether playback
 * should pause. A user tap (NextMessageOrEnd) re-arms nextScenarioFlg so the next frame resumes
 * the command loop. SetText turns a message into tagged segments in messageTextTbl and
 * messageLengthTbl for a character-by-character display. Lazy getters find optional scene objects
 * by hierarchy path and cache them once found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class cAdvScriptPlayer : cMonoBehaviourEx
{
	// Result更新用ゲームオブジェクト
	private GameObject pResultManagerHoseiObj
	{
		// Looks up the object under the lobby scene only while the cached field is null; if the
		// path is missing, null is returned and the search repeats on the next access.
		get
		{
			// 指定のスクリプトでセットされているなら何もしない
			if (m_ResultManagerHoseiObj == null)
			{
				if (pSceneLobby != null)
				{
					Transform hosei_obj_form = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup/HoseiObj");
					if (hosei_obj_form != null)
					{
						m_ResultManagerHoseiObj = hosei_obj_form.gameObject;
					}
				}
			}
			return (m_ResultManagerHoseiObj);
		}
	}
	/// <summary>
	/// Reads the backing field m_ResultManagerHoseiObj rather than the pResultManagerHoseiObj
	/// getter, so the text is only found after that getter has run or the field was assigned; until
	/// then it returns null.
	/// </summary>
	private Text pResultManagerHoseiText
	{
		get
		{
			if (m_ResultManagerHoseiText == null)
			{
				if (m_ResultManagerHoseiObj != null)
				{
					Transform text_form = m_ResultManagerHoseiObj.transform.FindChild("Plate/Inner/HoseiText");
					if (text_form != null)
					{
						GameObject text_obj = text_form.gameObject;
						m_ResultManagerHoseiText = text_obj.GetComponent<Text>();
					}
				}
			}
			return (m_ResultManagerHoseiText);
		}
	}
	// Result更新用ゲームオブジェクト

	// 直接指定が無くてもいいオブジェクトポインタ取得ゲッター
	private GameObject pShadowAdv
	{
		// Same lazy pattern: an assigned field wins, otherwise the lobby hierarchy is searched and
		// the hit is cached.
		get
		{
			// 指定のスクリプトでセットされているなら何もしない
			if (m_ShadowAdv == null)
			{
				if (pSceneLobby != null)
				{
					Transform obj = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup/ShadowAdv");
					if (obj != null)
					{
						m_ShadowAdv = obj.gameObject;
					}
				}
			}
			return (m_ShadowAdv);
		}
	}

	/// <summary>
	/// Cached after the first successful lookup; stays null, and the lookup is retried, while
	/// pSceneLobby or the path is absent.
	/// </summary>
	private GameObject pResultButton
	{
		get
		{
			// 指定のスクリプトでセットされているなら何もしない
			if (m_ResultButton == null)
			{
				if (pSceneLobby != null)
				{
					Transform obj = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup/ButtonBaseCommon");
					if (obj != null)
					{
						m_ResultButton = obj.gameObject;
					}
				}
			}
			return (m_ResultButton);
		}
	}

	/// <summary>
	/// Lazy lookup of the alternative result button, resolved the same way as pResultButton but
	/// from a sibling path.
	/// </summary>
	private GameObject pResultButtonAdv
	{
		get
		{
			// 指定のスクリプトでセットされているなら何もしない
			if (m_ResultButtonAdv == null)
			{
				if (pSceneLobby != null)
				{
					Transform obj = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup/ButtonBaseAdv");
					if (obj != null)
					{
						m_ResultButtonAdv = obj.gameObject;
					}
				}
			}
			return (m_ResultButtonAdv);
		}
	}

	/// <summary>
	/// Caches the component, not the GameObject; if the object exists without a cPopupController
	/// the field stays null and the lookup repeats on each access.
	/// </summary>
	private cPopupController pPopupCtr
	{
		get
		{
			// 指定のスクリプトでセットされているなら何もしない
			if (m_PopupCtr == null)
			{
				if (pSceneLobby != null)
				{
					Transform obj = pSceneLobby.transform.FindChild("Constant/Other/PopupControllerObj");
					if (obj != null)
					{
						m_PopupCtr = obj.GetComponent<cPopupController>();
					}
				}
			}
			return (m_PopupCtr);
		}
	}
	// 直接指定が無くてもいいオブジェクトポインタ取得ゲッター

	// ボタン
	private GameObject pSkipButtonObj
	{
		// Searches only this object's direct children, not the lobby scene.
		get
		{
			// 指定のスクリプトでセットされているなら何もしない
			if (m_SkipButtonObj == null)
			{
				Transform obj = this.transform.FindChild("TrainingEventButtonSkip");
				if (obj != null)
				{
					m_SkipButtonObj = obj.gameObject;
				}
			}
			return (m_SkipButtonObj);
		}
	}

	/// <summary>
	/// Same child-of-this lookup, but cached in logButtonObj.
	/// </summary>
	private GameObject pLogButtonObj
	{
		get
		{
			// 指定のスクリプトでセットされているなら何もしない
			if (logButtonObj == null)
			{
				Transform obj = this.transform.FindChild("TrainingEventButtonLog");
				if (obj != null)
				{
					logButtonObj = obj.gameObject;
				}
			}
			return (logButtonObj);
		}
	}
	// ボタン

	// ウィンドウ
	private GameObject pWindowTextObj
	{
		// Resolves the text window under this object and caches it in windowTextObj.
		get
		{
			// 指定のスクリプトでセットされているなら何もしない
			if (windowTextObj == null)
			{
				Transform obj = this.transform.FindChild("TextWindow");
				if (obj != null)
				{
					windowTextObj = obj.gameObject;
				}
			}
			return (windowTextObj);
		}
	}
	// ウィンドウ

	// 育成のやつゲッター
	private cTrainingLevelUpListController pTrainingLevelUpListController
	{
		// Depends on pResultScroll; the controller lives on its "Content" child and is cached once
		// found.
		get
		{
			if (m_TrainingLevelUpListController == null)
			{
				if (pResultScroll != null)
				{
					Transform controll = pResultScroll.transform.FindChild("Content");

					if (controll != null)
					{
						m_TrainingLevelUpListController = controll.GetComponent<cTrainingLevelUpListController>();
					}
				}
			}
			return m_TrainingLevelUpListController;
		}
	}
	// 育成のやつゲッター

	void Awake()
	{
		// Clears the window text before the tables below are reset, so playback starts from an
		// empty display.
		OnWindowTextInit();

		messageFlg = false;

		// Reuses existing lists when present, so references held elsewhere stay valid.
		if (messageTextTbl != null)
		{
			messageTextTbl.Clear();
		}
		else
		{
			messageTextTbl = new List<string>();
		}

		if (messageLengthTbl != null)
		{
			messageLengthTbl.Clear();
		}
		else
		{
			messageLengthTbl = new List<int>();
		}

		// A fresh command store; commands must be loaded into it before nextScenario can play
		// anything.
		scriptData = new cAdvScriptData();

		this.InitEvent();

		backLogAddFlg = false;

		debugUse = false;

		eventSiai = 0;

		// The player rank is only taken when the preference manager exists; otherwise eventMyLevel
		// keeps its previous value.
		if (cSystem.PrefMgr != null)
		{
			eventMyLevel = cSystem.PrefMgr.UserData.Rank;
		}

		eventEnemyLevel = 1;

		eventMonth = cGlobalData.scheduleM;

		eventWeek = cGlobalData.scheduleW;

		eventRareNumber = 1;

		eventSiaiResult = 0;

		eventTaikaiShutujo = cGlobalData.senbatuFlg;

		eventRankup = 0;

		// Default script name used when nothing else sets eventFileName.
		eventFileName = "hanyou_kouchouevent3";

		eventBgmId = -1;

		eventTaikaiResult = cGlobalData.taikaiResult;

		eventVictoryType = 0;

		eventMEF = 0;
		// Only the first manager entry's evflg is read; a null or empty list leaves eventMEF at 0.
		if (cGlobalData.manager_data != null)
		{
			if (cGlobalData.manager_data.Count > 0)
			{
				eventMEF = cGlobalData.manager_data[0].evflg;
			}
		}

		tutorialWaitFlag = false;
		tutorialAnimeId = 0;

		userNameTourokuFlg = false;

		sentakusiTarget = 0;
		sentakusiTargetBuff = 0;

		//「固定リソースしか使用してはいけない」オブジェクトをここで参照しておく。
		var tL = transform.FindChild( "Fade/Image" );
		// The fade component is cached once here; a missing "Fade/Image" child leaves m_FadeObject
		// unset.
		if( tL != null ){
			m_FadeObject = tL.GetComponent<cFade>();
		}

// Searched by absolute scene path, and only when no controller was assigned beforehand.
if( OccurrenceCtrl == null ){
	var tC = GameObject.Find( "SceneLobby/Constant/OccurrenceCanvas/OccurrenceController" );
	if( tC != null ){
		OccurrenceCtrl = tC.GetComponent<cOccurrenceController>();
	}
}
	}

	/// <summary>
	/// Order matters: backlog display, pending connections, waitTime and cut-ins each return early
	/// before the script can advance, and text only updates when no fade or wipe is running.
	/// </summary>
	void Update()
	{
		// ローディング時は全て停止
		if (loadingFlag == true)
		{
			return;
		}

		// Background and icon still update when the backlog or a connection later halts the frame.
		this.UpdateBackground();

		this.UpdateIcon();

		// ペンディング中で来た次へボタン処理があれば進める
		nextPushRun();

		// バックログ処理一番優先
		if (pTrainingBackLog != null)
		{
			if (pTrainingBackLog.OnGetBackLogDispFlg() == true)
			{
				return;
			}
		}

		// 通信中は停止
		if ((this.connectPlayNow == true) || (this.endFlg == 1 && this.lvupFlg == 0 && iconPopupOpenFlg == 0))
		{
			// Starts queued requests once; after a finished script with no level-up or popup open,
			// the frame stops here so the closing talk waits for the connection.
			if (connectData != null)
			{
				if (connectData.GetMax() > 0)
				{
					if (connectFlg == false)
					{
						// 通信スタート
						this.ConnectStart();
					}

					if ((this.endFlg == 1) && (this.lvupFlg == 0) && (iconPopupOpenFlg == 0))
					{
						//試合終了後の解説はいつものスクリプトが進まないと通信しない。
						return;
					}
				}
			}
		}

		// waitTime counts frames, not seconds: a value of 3 skips three Update calls before the
		// script moves on.
		if (waitTime > 0)
		{
			waitTime--;
			return;
		}

		// カットイン実行中は停止
		if (OccurrenceCtrl != null && OccurrenceCtrl.GetPlayFlg() == true) { return; }

		if (nextScenarioFlg == true)
		{
			// 次へ処理
			this.nextScenario();
		}

		// Fade-in lowers alpha and fade-out raises it by fadeAdd per frame, clamped to 0 or 1;
		// with fadeAdd 0.1 a fade-out from 0 ends after 10 frames.
		if (fadeFlg == true)
		{
			if (fadeType == FADE_TYPE_FADEIN)
			{
				fadeAlpha -= fadeAdd;

				if (fadeAlpha <= 0.0f)
				{
					fadeAlpha = 0.0f;
					fadeFlg = false;
				}
			}
			else if (fadeType == FADE_TYPE_FADEOUT)
			{
				fadeAlpha += fadeAdd;

				if (fadeAlpha >= 1.0f)
				{
					fadeAlpha = 1.0f;
					fadeFlg = false;
				}
			}

			if (fadeImg != null)
			{
				Color textColor = fadeImg.color;
				textColor.a = fadeAlpha;
				fadeImg.color = textColor;
			}
		}

		// wipePos falls by wipeAdd every frame for both directions; only the stop condition
		// differs.
		if (wipeFlg == true)
		{
			wipePos -= wipeAdd;

			if (wipeType == WIPE_TYPE_WIPEIN)
			{
				// Wipe-in ends once the position passes -2706 and is clamped there.
				if (wipePos <= -2706f)
				{
					wipePos = -2706f;
					wipeFlg = false;
				}
			}
			else if (wipeType == WIPE_TYPE_WIPEOUT)
			{
				// Wipe-out clamps at 0 and then holds for five more frames (wipeCnt 1 to 5) before
				// clearing wipeFlg and resetting the counter.
				if (wipePos <= 0)
				{
					wipePos = 0;
					wipeCnt++;
					if (wipeCnt >= 5)
					{
						wipeFlg = false;
						wipeCnt = 0;
					}
				}
			}

			if (wipeObject != null)
			{
				Vector3 tmp_pos = wipeObject.transform.localPosition;
				tmp_pos.x = wipePos;
				wipeObject.transform.localPosition = tmp_pos;
			}
		}

		// The choice effect only runs while a connection data object exists.
		if (sentakusiFlg == true)
		{
			if (connectData != null)
			{
				this.SentakusiEffectUpdate();
			}
		}

		// Text reveal is frozen while either transition runs, so letters never appear under a fade
		// or wipe.
		if ((fadeFlg == true) || (wipeFlg == true))
		{
			// フェード中とワイプ中は制御止める
		}
		else
		{
			// テキスト制御持ってくる
			this.CmdTextUpdate();
		}
	}

	//-------------------------------------------------------
	// 次へボタンを押されたか
	//-------------------------------------------------------
	public bool CheckUserTouch()
	{
		// Consumes the tap: the flag is cleared on read, so a single tap answers true exactly
		// once.
		if (touchFlg)
		{
			touchFlg = false;
			return (true);
		}

		return (false);
	}

	//-------------------------------------------------
	// 次へボタンの処理でコール※というか次へ管理
	//-------------------------------------------------
	public void NextMessageOrEnd()
	{
		// While iconPopupOpenFlg is 3 taps are ignored entirely and no flag is touched.
		if (iconPopupOpenFlg == 3)
		{
			return;
		}

		// Arms the command loop; Update calls nextScenario on the next frame that passes its
		// gates.
		nextScenarioFlg = true;

		messageFlg = false;

		// クリアターン終了したらバックログ更新
		if (msgType == "stop_clr")
		{
			this.OnAddBackLogElement();
		}

		// スクリプトが終わっていたら会話終了処理へ
		if (scriptData.IsCommandEnd() == true && endFlg == 0)
		{
			this.SetEnd();
		}

		SetNextPushIconFlg (false);
	}
	//-------------------------------------------------
	// シナリオ最終処理
	//-------------------------------------------------
	private void nextScenario()
	{
		// Each gate returns without consuming a command, so playback resumes from the same place
		// once the blocking state clears.
		if (fadeFlg == true)
		{
			return;
		}

		if (wipeFlg == true)
		{
			return;
		}

		if (sentakusiFlg == true)
		{
			return;
		}

		// Name entry blocks playback until the entry control reports a valid name, after which
		// UserNameTourokuEnd runs and the next frame continues.
		if (userNameTourokuFlg)
		{
			if (userNameCtrl.GetUserNameOk() == true)
			{
				UserNameTourokuEnd();
			}
			return;
		}

		if (tutorialWaitFlag == true)
		{
			return;
		}

		// 選手選択中
		if ((this.senshuSelectFlg == true) && (sentakuCtr != null))
		{
			if (sentakuCtr.CheckScriptSinkou() == false)
			{
				return;
			}
		}

		if (this.endFlg != 0)
		{
			return;
		}

		if (this.lvupFlg != 0)
		{
			return;
		}

		// Pauses only when waiting is requested, requests are queued and a connection is running.
		if ((this.connectWait == true) && (this.connectData.GetMax() > 0) && (this.connectPlayNow == true))
		{
			return;
		}

		// コマンド終了していたら終了処理
		if (scriptData.IsCommandEnd() == true)
		{
			if (endFlg == 0)
			{
				this.SetEnd();
			}
			return;
		}

		nextScenarioFlg = true;

		// Plays commands back to back in one frame: instant commands (PlayCmd false) chain on,
		// while a blocking command or a started connection breaks out. NextCmd runs before the
		// check, so a blocking command is not replayed when the loop resumes.
		do
		{
			bool cont = this.PlayCmd(scriptData.GetCmdData());
			scriptData.NextCmd();

			if (cont == true)
			{
				break;
			}
			if (connectPlayNow == true)
			{
				break;
			}
		}
		while (true);
	}

	//-------------------------------------------------
	// コマンド制御
	//-------------------------------------------------
	public bool PlayCmd(cCommandData command_data)
	{
		// A null command counts as blocking, which also ends the loop in nextScenario.
		if (command_data == null)
		{
			return (true);
		}

		string cmd = command_data.GetCmd();

		if ((cmd == "stup") || (cmd == "stdown") || (cmd == "stview"))
		{
		}
		else
		{
			// A temporary status colour is restored before any command except the status up, down
			// and view ones, which keep it.
			if (statusMsgIsColorChanged)
			{
				SetFontColor(statusMsgOldColor);
				statusMsgIsColorChanged = false;
			}
		}

		// 進行作動
		bool js_script = true;

		switch(cmd)
		{
			// メッセージ
			case "msg":
				this.SetText(command_data);
				// Clearing nextScenarioFlg makes playback wait for NextMessageOrEnd rather than
				// resuming on the next frame.
				this.nextScenarioFlg = false;
				break;
			// メッセージ削除
			case "msgdel":
				this.DelText(command_data);
				js_script = false;
				break;
			// ナフダ表示
			case "tab":
				this.SetNafuda(command_data);
				js_script = false;
				break;
			// タイトル表示
			case "title":
				this.SetTitle(command_data);
				js_script = false;
				break;
			// 背景文字列表示　今ダミー
			case "location":
				this.SetLocation(command_data);
				break;
			// フェードイン
			case "fadein":
				// SetFade decides itself whether the fade blocks the script.
				js_script = this.SetFade(command_data, FADE_TYPE_FADEIN);
				break;
			// フェードアウト
			case "fadeout":
				js_script = this.SetFade(command_data, FADE_TYPE_FADEOUT);
				break;
			// ワイプイン
			case "wipein":
				this.SetWipe(command_data, WIPE_TYPE_WIPEIN);
				break;
			// ワイプアウト
			case "wipeout":
				this.SetWipe(command_data, WIPE_TYPE_WIPEOUT);
				break;
			// フィル画像表示
			case "fillrect":
				this.SetFill(command_data);
				js_script = false;
				break;
			// フィル画像非表示
			case "clearrect":
				this.SetClearFill();
				js_script = false;
				break;
			// 会話終了
			case "end":
				this.SetEnd();
				break;
			// キャラクター画像表示
			case "showChar":
			case "char":
			case "face":
				this.ShowChar(command_data);
				js_script = false;
				break;
			// キャラクター画像削除
			case "chardel":
				this.DelChar(command_data);
				js_script = false;
				break;
			// 背景表示
			case "bg":
				this.ShowBg(command_data);
				js_script = false;
				break;
			// 表情ビットマップ
			case "emotion":
				this.SetEmotion(command_data);
				js_script = false;
				break;
			// 表情ビットマップ消し
			case "emotiondel":
				this.DelEmotion(command_data);
				js_script = false;
				break;
			// 選択肢
			case "sel":
			case "select":
				this.SetSelect(command_data);
				js_script = false;
				break;
			// 選択肢終了
			case "selend":
				break;
			// フラグ ステップ移動
			case "jump":
				this.JumpToStep(command_data);
				js_script = false;
				break;
			// フラグラベル移動 育成用フラグ
			case "leveljump":
				this.JumpToLevelStep(command_data);
				js_script = false;
				break;
			// フラグラベル移動 時期フラグ
			case "jikijump":
				this.JumpToJikiStep(command_data);
				js_script = false;
				break;
			// フラグラベル移動 レアフラグ
			case "rarejump":
				this.JumpToRareStep(command_data);
				js_script = false;
				break;
			// フラグラベル移動 評価結果用フラグ
			case "resultjump":
				this.JumpToResultStep(command_data);
				js_script = false;
				break;
			// フラグラベル移動 評価結果期間中適正用
			case "kikanjump":
				this.JumpToKikanStep(command_data);
				js_script = false;
				break;
			// ランダムジャンプ
			case "randomjump":
				this.SetRandomJump(command_data);
				js_script = false;
				break;
			// ランダムジャンプ終了
			case "endrandom":
			case "randomjumpend":
				this.RunRandomJump();
				js_script = false;
				break;
			// 出場回数ジャンプ
			case "shutujojump":
				this.JumpToShutujoStep();
				js_script = false;
				break;
			// Step markers are jump targets only and pass straight through.
			case "step":
				js_script = false;
				break;
			// 秒数待ち
			case "wait":
				this.SetWait(command_data);
				break;
			// フォントカラー変更
			case "color":
			case "fcolor":
				this.SetFontColor(command_data);
				js_script = false;
				break;
			// SE再生
			case "se":
				this.PlayEventSe(command_data);
				break;
			// BGM再生
			case "bgm":
				this.PlayEventBgm(command_data);
				js_script = false;
				break;
			// BGM停止
			case "bgmstop":
				this.StopEventBgm(command_data);
				js_script = false;
				break;
			case "stup":
				this.StatusUpDown(command_data, 0, true);
				this.nextScenarioFlg = false;
				break;
			case "stdown":
				this.StatusUpDown(command_data, 1, true);
				this.nextScenarioFlg = false;
				break;
			case "stupconnect":
				this.StatusUpDown(command_data, 0, false);
				break;
			case "stdownconnect":
				this.StatusUpDown(command_data, 1, false);
				break;
			case "stview":
				this.StatusUpDownView();
				this.nextScenarioFlg = false;
				break;
			// レベルアップ演出
			case "playerlevelup":
				this.SetLevelUpView();
				break;
			case "chousiup":
				this.ChousiUp(command_data);
				break;
			case "chousiupresult":
				this.ChousiUpResult();
				break;
			case "chousiuploop":
				this.ChousiUpLoop(command_data);
				break;
			case "settensaif":
				this.SetTensaiFlg();
				break;
			case "sethasseiup":
				this.SetHasseiUp();
				break;
			case "settaisakuf":
				this.SetTaisakuFlg();
				break;
			case "kizai":
				this.SetKizai();
				js_script = false;
				break;
			case "konyujump":
				this.JumpToKounyuStep();
				js_script = false;
				break;
			case "sitadorijump":
				this.JumpToShitadoriStep();
				js_script = false;
				break;
			case "kizaibuy":
				this.GetKizaibuy();
				break;
			case "kizaibreak":
				this.KizaiBreak();
				break;
			case "breakitiran":
				this.KizaiBreakItiran();
				break;
			case "breakitiranloop":
				this.KizaiBreakItiranLoop();
				js_script = false;
				break;
			case "meimoncntjump":
				this.JumpToMeimonCntStep();
				js_script = false;
				break;
			// 選手獲得
			case "draft":
				this.SetDraft();
				js_script = false;
				break;
			case "draftresult":
				this.DispDraftResult();
				this.nextScenarioFlg = false;
				break;
			case "drafttoroku":
				this.DraftSelect();
				break;
			case "draftjump":
				this.JumpToDraftStep(command_data);
				js_script = false;
				break;
			case "aitekouselect":
				this.AitekouSelect();
				break;
			case "captainselect":
				this.CaptainSelect();
				break;
			// 大会成績
			case "taikairesultjump":
				this.JumpToTaikaiResultStep();
				break;
			// ゆうしょう
			case "yushoujump":
				this.JumpToYushouStep(command_data);
				js_script = false;
				break;
			// にゅうぶ
			case "nyubujump":
				this.JumpToNyubuStep();
				js_script = false;
				break;
			// ごうかく
			case "rankupjump":
				this.JumpToRankupStep();
				js_script = false;
				break;
			case "shoukailoop":
				this.JumpToShoukaiLoopStep();
				js_script = false;
				break;
			case "nyubuitiran":
				this.NyubuItiran();
				break;
			case "nyubuitiranloop":
				this.NyubuItiranLoop();
				js_script = false;
				break;
			case "kegaitiran":
				this.KegaItiran();
				break;
			case "kegaitiranloop":
				this.KegaItiranLoop();
				js_script = false;
				break;
			case "itemget":
				this.SetItem(command_data);
				break;
			case "itemresult":
				// リザルトを表示する
				this.ItemResult();
				this.nextScenarioFlg = false;
				break;
			case "setmef":
				this.SetMef(command_data);
				break;
			case "mefjump":
				this.JumpToManagerEventFlgStep(command_data);
				js_script = false;
				break;
			case "kifukinresult":
				this.KifukinResult();
				this.nextScenarioFlg = false;
				break;
			case "cpulevelresult":
				this.CpuLevelResult();
				break;
			// 必殺技関連
			case "finisherselect":
				this.FinisherSelect(command_data);
				break;
			case "finisherchusen":
				this.FinisherChusen(command_data);
				js_script = false;
				break;
			case "finisherget":
				this.FinisherGet(command_data);
				break;
			case "usernametouroku":
				this.UserNameTouroku();
				break;
			// イベント中にウィンドウ再表示
			case "windowon":
				this.WindowOn();
				break;
			// イベント中にウィンドウ非表示
			case "windowoff":
				this.WindowOff();
				break;
			// チュートリアルウェイト
			case "tutorialwait":
				this.TutorialWait(command_data);
				break;
			// セッションスクリプト
			case "sanime":
				this.SessionAnime(command_data);
				break;
			// スクリプト処理待ち
			case "connectwait":
				// Only the exact value "false" disables waiting; any other value, including an
				// empty one, enables it.
				if (command_data.GetValue() == "false")
				{
				 	this.connectWait = false;
				}
				else
				{
					this.connectWait = true;
				}
				break;
			// スキップストップ
			case "skipstop":
				this.OnSkipStop();
				OnWindowTextInit();
				break;
			// 先発選手フラグセット
			case "setsenshu":
				this.SetSenshu(command_data);
				js_script = false;
				break;
			// エラー ここに来たら何かおかしい ちゃんとしたスクリプト書けてないよ
			case "error":
				cGlobalData.AddDebugStr("CMD error");
				this.SetEnd();
				break;
			default:
				break;
		}

		// サーバー処理
		switch (cmd)
		{
			// 開始　育成情報を取得してくる　主人公
			case "connectmainget":
				{
					// Queues a main-data request; setting connectPlayNow also ends the
					// nextScenario loop, and Update starts the request on a later frame.
					cEventConnectData control = new cEventConnectData();
					control.SetConnectType((int)cServerConnectManager.eConnectType.ClubMainGet);
					this.connectData.AddData(control);

					this.connectPlayNow = true;

					// 待たない
					this.connectWait = false;
				}
				break;
		}

		// Reached after both switches, so a name handled by the second switch keeps its default of
		// true from the first.
		return (js_script);
	}

	//-------------------------------------------------
	// テキスト処理
	//-------------------------------------------------
	public void SetText(cCommandData command_data)
	{
		// msgType still holds the previous message's type here, so a "stop_clr" message wipes the
		// window only when the next message begins.
		if (command_data == null)
		{
			return;
		}

		// stop_clrにかぎり次にくるメッセージを全クリア
		if (msgType == "stop_clr")
		{
			this.OnWindowTextInit();
			// バイブ情報クリア
			statusMsgCnt = 0;
		}

		messageFlg = true;

		backLogAddFlg = true;

		msgType = command_data.GetMsgType();

		System.Text.StringBuilder text_buffer = new System.Text.StringBuilder();

		string value = command_data.GetValue();

		// White or no colour adds no wrapping; any other colour brackets the whole message in
		// fontColorStart and fontColorEnd.
		if (this.fontColorStart == "<color=#ffffff>" || this.fontColorStart == string.Empty)
		{
		}
		else
		{
			text_buffer.Append(fontColorStart);
		}

		text_buffer.Append(value);

		if (this.fontColorStart == "<color=#ffffff>" || this.fontColorStart == string.Empty)
		{
		}
		else
		{
			text_buffer.Append(fontColorEnd);
		}

		int sce_pos = 0;
		int eqe_pos = 0;
		int loop = 1;

		string tmp_str1;
		string tmp_str2;

		// 表記を参考にしたシーン側の置き換え
		while (loop == 1)
		{
			sce_pos = value.IndexOf("\"", sce_pos);	// [引数1] が最初に現れた位置

			if (sce_pos >= 0)
			{
				eqe_pos = value.IndexOf("\"", sce_pos + 1);
			}
			else
			{
				eqe_pos = -1;
			}

			if (eqe_pos >= 0)
			{
				tmp_str1 = value.Substring(sce_pos + 1, eqe_pos - sce_pos - 1);
				tmp_str2 = GetSpecialName(tmp_str1);
				text_buffer.Replace("\"" + tmp_str1 + "\"", tmp_str2);

				sce_pos = eqe_pos + 1;
			}
			else
			{
				sce_pos = -1;
				loop = 0;
			}

			// Stops once the search position reaches the last character, as no pair can start
			// there.
			if (sce_pos >= value.Length - 1)
			{
				sce_pos = -1;
				loop = 0;
			}
		}

		int color_cnt = 0;
		int csh_pos = 0;

		// 表記を参考にしたシーン側の置き換え
		csh_pos = value.IndexOf("$", csh_pos);

		// Each "$" passes the following letter to SetFontColor and is counted, so one closing tag
		// per code is appended after the replacements.
		while (csh_pos >= 0)
		{
			tmp_str1 = value.Substring(csh_pos + 1, 1);

			SetFontColor(tmp_str1);

			color_cnt++;

			csh_pos = value.IndexOf("$", csh_pos + 1);
		}

		// Letter codes become rich-text colour tags; a "$" followed by any other letter is left in
		// the text.
		text_buffer.Replace("$r", "<color=#ff4080>");
		text_buffer.Replace("$g", "<color=#00ff00>");
		text_buffer.Replace("$b", "<color=#0000ff>");
		text_buffer.Replace("$y", "<color=#ffff00>");
		text_buffer.Replace("$c", "<color=#00ffff>");
		text_buffer.Replace("$p", "<color=#ff93b2>");
		text_buffer.Replace("$o", "<color=#ff9900>");
		text_buffer.Replace("$m", "<color=#ff00ff>");
		text_buffer.Replace("$w", "<color=#ffffff>");

		for (int i = 0; i < color_cnt; i++)
		{
			text_buffer.Append(fontColorEnd);
		}

		// "ret" and "stop_ret" end with a line break so the next message starts on a new line,
		// while "stop_clr" does not.
		if (msgType == "stop_clr")
		{
		}
		else if ((msgType == "ret") || (msgType == "stop_ret"))
		{
			text_buffer.Append("\n");
		}

		nowMessage = text_buffer.ToString();

		// 制御用配列に格納する
		int tmp_ary_cnt = messageTextTbl.Count;

		int old_msg_len = nowMessage.Length;

		int loop_stop_cnt = 100;

		int tmp_pos = 0;

		tmp_pos = 0;

		// Splits the message into alternating text runs and "<...>" tags: "ab<x>cd" yields "ab"
		// (2), "<x>" (0) and "cd" (2), so tags add nothing to the visible length. The counter caps
		// the split at 100 passes.
		while (loop_stop_cnt > 0)
		{
			loop_stop_cnt--;

			int color1_pos = nowMessage.IndexOf("<", tmp_pos);
			int color2_pos = -1;
			string tmp_color_element = string.Empty;

			if (color1_pos >= 0)
			{
				color2_pos = nowMessage.IndexOf(">", color1_pos);
				if (color2_pos >= 0)
				{
					if (tmp_pos == color1_pos)
					{
						tmp_color_element = nowMessage.Substring(color1_pos, color2_pos - color1_pos + 1);
						if (tmp_color_element.Length > 0)
						{
							this.messageTextTbl.Add(tmp_color_element);
							this.messageLengthTbl.Add(0);
						}
						tmp_pos = color2_pos + 1;
					}
					else
					{
						tmp_color_element = nowMessage.Substring(tmp_pos, color1_pos - tmp_pos);
						if (tmp_color_element.Length > 0)
						{
							this.messageTextTbl.Add(tmp_color_element);
							//表示長さ取得
							this.messageLengthTbl.Add(tmp_color_element.Length);
						}
						tmp_color_element = nowMessage.Substring(color1_pos, color2_pos - color1_pos + 1);
						if (tmp_color_element.Length > 0)
						{
							this.messageTextTbl.Add(tmp_color_element);
							this.messageLengthTbl.Add(0);
						}
						tmp_pos = color2_pos + 1;
					}
				}
				else
				{
					// An unmatched "<" ends the split, and the rest is kept as one plain text run.
					tmp_color_element = nowMessage.Substring(tmp_pos);
					if (tmp_color_element.Length > 0)
					{
						this.messageTextTbl.Add(tmp_color_element);
						//表示長さ取得
						this.messageLengthTbl.Add(tmp_color_element.Length);
					}
					loop_stop_cnt = -1;
				}
			}
			else
			{
				tmp_color_element = nowMessage.Substring(tmp_pos);
				if (tmp_color_element.Length > 0)
				{
					this.messageTextTbl.Add(tmp_color_element);
					//表示長さ取得
					this.messageLengthTbl.Add(tmp_color_element.Length);
				}
				loop_stop_cnt = -1;
			}
		}

		// 合計文字数を調べる
		this.nowMessageMax = 0;

		for (int mlci = 0; mlci < this.messageTextTbl.Count; mlci++)
		{
			this.nowMessageMax += messageLengthTbl[mlci];
		}
	}

	/// <summary>
	/// The command's data is ignored; the window is simply reset.
	/// </summary>
	public void DelText(cCommandData command_data)
	{
		OnWindowTextInit();
	}

	//--------------------------------------------
	// ナフダ表示
	//--------------------------------------------
	public void SetNafuda(cCommandData command_data)
	{
		// A value of at least two characters that starts with a quote has its first and last
		// characters stripped and is resolved by GetSpecialName; other values are shown as given.
		if (command_data == null)
		{
			return;
		}

		string tab_string = command_data.GetValue();

		if (tab_string.Length >= 2)
		{
			string check_string = tab_string.Substring(0, 1);

			if (check_string == "\"")
			{
				string work_string = tab_string.Substring(1, tab_string.Length - 2);
				work_string = GetSpecialName(work_string);
				tab_string = work_string;
			}
		}

		if (nafudaText != null)
		{
			nafudaText.text = tab_string;
		}

		// 立ち絵更新
		UpdateNafudaTatie();
	}

	/// <summary>
	/// Highlights the speaker: the label is looked up in the table loaded from Resources, matching
	/// portraits are shown at full colour and moved to the end of their sibling list, and the
	/// others are greyed to 128.
	/// </summary>
	public void UpdateNafudaTatie()
	{
		if (nafudaText != null)
		{
			string nowNafudaStr = nafudaText.text;

			// 取得テーブルに載ってる名前か
			bool isCharName = false;

			// 取得できたキャラクター名
			string charNameStr = string.Empty;

			if (nafudaDataList == null)
			{
				// Loaded once and kept; a failed load leaves it null and is retried on the next
				// call.
				nafudaDataList = Resources.Load("GlobalData/" + "AdvScript_TabCharData") as cAdvScriptNafudaData;
			}

			if (nafudaDataList != null)
			{
				cAdvScriptNafudaData.Param input = nafudaDataList.param.Find(x => x.Name_tab == nowNafudaStr);

				if (input != null)
				{
					isCharName = true;
					charNameStr = input.Name_char;
				}
			}

			if (isCharName == true)
			{
				if (tatieObjL != null) 
				{
					if (tatieCharNameL != charNameStr)
					{
						TatieChildSetColor(tatieObjL, new Color32(128, 128, 128, 255));
					}
					else
					{
						TatieChildSetColor(tatieObjL, new Color32(255, 255 , 255, 255));
						tatieObjL.transform.SetAsLastSibling();
					}
				}

				if (tatieObjR != null) 
				{
					if (tatieCharNameR != charNameStr)
					{
						TatieChildSetColor(tatieObjR, new Color32(128, 128, 128, 255));
					}
					else
					{
						TatieChildSetColor(tatieObjR, new Color32(255, 255 , 255, 255));
						tatieObjR.transform.SetAsLastSibling();
					}
				}

				if (tatieObjC != null) 
				{
					if (tatieCharNameC != charNameStr)
					{
						TatieChildSetColor(tatieObjC, new Color32(128, 128, 128, 255));
					}
					else
					{
						TatieChildSetColor(tatieObjC, new Color32(255, 255 , 255, 255));
						tatieObjC.transform.SetAsLastSibling();
					}
				}
			}
			else
			{
				// With no table match only the left and right portraits are reset to white; the
				// centre one keeps its colour.
				if (tatieObjL != null) 
				{
					TatieChildSetColor(tatieObjL, new Color32(255, 255 , 255, 255));
				}

				if (tatieObjR != null) 
				{
					TatieChildSetColor(tatieObjR, new Color32(255, 255 , 255, 255));
				}
			}
		}
	}

	//--------------------------------------------
	// 子に対してのせっと
	//--------------------------------------------
	public void TatieChildSetColor(GameObject game_obj, Color32 set_color)
	{
		// Recurses through every descendant, but the Image on the root object itself is not
		// recoloured.
		Image tmp_img = null;

		if (game_obj != null)
		{
			foreach (Transform child in game_obj.transform)
			{
				tmp_img = child.GetComponent<Image>();
				if (tmp_img != null)
				{
					tmp_img.color = set_color;
				}

				TatieChildSetColor(child.gameObject, set_color);
			}
		}
	}

	//--------------------------------------------
	// タイトル
	//--------------------------------------------
	public void SetTitle(cCommandData command_data)
	{
		// An empty value or "no" hides the title; anything else is shown as the event name.
		if (command_data == null)
		{
			return;
		}

		string title_string = command_data.GetValue();

		if ((string.IsNullOrEmpty(title_string) == true) || (title_string == "no"))
		{
			OnEventTitleUnDisp();
		}
		else
		{
			SetEventTitle(title_string);
		}
	}

	/// <summary>
	/// Does nothing when there is no header UI.
	/// </summary>
	public void SetEventTitle(string set_title)
	{
		if (pHeaderUi != null)
		{
			pHeaderUi.SetEventName(set_title);
		}
	}

	//--------------------------------------------
	// 表示しない予定
	//--------------------------------------------
	public void SetLocation(cCommandData command_data)
	{
		// The value is read but never displayed, so "location" commands still parse and block
		// without any visible effect.
		if (command_data == null)
		{
			return;
		}

		string tmp_loc = command_data.GetValue();

		// とりあえず受け取るだけ　スクリプト動かすために残してます
	}
}
