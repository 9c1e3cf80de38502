/*
 * Runs the end-of-match screen: it shows the final score, records the result, sends it to the
 * server, shows any level-ups from the reply, then saves and leaves the scene. OnEnable copies the
 * final scores, team names and prefectures from the game main into m_GameResult. It then draws the
 * scoreboard from digit sprites and stores the result in cGlobalData.shiaiResult, or in the saved
 * BattleResult for game type 1. GameEndConnectStart sends the players who took part, and the reply
 * comes back through Notify. For a ClubGameEnd reply, Notify calls ConnectSuccess, and MatchResult
 * applies the server's levels and builds the level-up plates. OnCheckResultPop and
 * OnResultOKButton then step through the player and manager popups, guarded by touch flags so the
 * save-and-load path runs once, and load the Lobby or BigLeague scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using Library.Manager;
using Library.Animation;
using MB;
using Library.Common;
using Library.SlfLayout;
using Library.App.Manager;
using Library.Scene;
using Library.Sound;
using Library.Data;

//
// スコア管理に使用する
//
public class cGameEnd : cActor {

	// スコア板
	[SerializeField]
	private GameObject[] m_Score1;
	/// <summary>
	/// m_Score1 and m_Score2 each hold three digit objects per team: [0] tens, [1] ones, and [2] a
	/// separate slot used only when the score has one digit (see SetNumberImage).
	/// </summary>
	[SerializeField]
	private GameObject[] m_Score2;
	/// <summary>
	/// [0] and [1] carry the win or lose mark for each scoreboard side, and [2] is the draw mark; a
	/// draw shows only [2].
	/// </summary>
	[SerializeField]
	private GameObject[] m_Result;
	/// <summary>
	/// Team names are written one character per line by ChangeStrBreak, so these texts show
	/// vertical text.
	/// </summary>
	[SerializeField]
	private Text[] m_TeamName;
	[SerializeField]
	private Image[] m_Prefectures;
	[SerializeField]
	private GameObject[] m_PrefecturesObj;

	/// <summary>
	/// Digit sprites for the side that won, indexed directly by digit value, so it needs entries 0
	/// to 9.
	/// </summary>
	[SerializeField]
	private Sprite[] m_NumberSprite1;	// 数字スプライト
	/// <summary>
	/// Digit sprites for the side that lost or drew; a tie makes both teams use this set.
	/// </summary>
	[SerializeField]
	private Sprite[] m_NumberSprite2;	// 数字スプライト

	/// <summary>
	/// Index 0 is put on the winning side's m_Result object and index 1 on the losing side's.
	/// </summary>
	[SerializeField]
	private Sprite[] m_WinLoseSprite;	// 勝敗スプライト


	// 点数
	private int[] m_ScoreNum;

	// ゲームメイン
	[SerializeField]
	private cGameMain m_GameMain;

	// サウンドメイン
	[SerializeField]
	private cSoundMain m_SoundMain;

	/// <summary>
	/// [0] is shown with an image title for game type 0, and [1] with the text title for game type
	/// 1; Start leaves both untouched for any other type.
	/// </summary>
	[SerializeField]
	private GameObject[] m_TitleObj;
	[SerializeField]
	private Image m_TitleImg;
	[SerializeField]
	private Text m_TitleText;

    // グランドと得点版が重なるので、得点版がないときは、グランドを非表示にしたい。
    [SerializeField]
    private GameObject m_UpScene;

    /// <summary>
    /// Hidden by InitData and shown again by ConnectSuccess only when the server reply contains a
    /// player or manager level-up.
    /// </summary>
    [SerializeField]
	private GameObject m_BGObject;
	[SerializeField]
	private GameObject m_PopUpObject;

	/// <summary>
	/// Player level-up panel; DispManagerLevelup hides it when moving on to the manager panel.
	/// </summary>
	[SerializeField]
	private GameObject m_ResultSenshuObject;

	/// <summary>
	/// Manager level-up panel; shown at once when only managers rose, or after the first OK tap
	/// when players rose too.
	/// </summary>
	[SerializeField]
	private GameObject m_ResultManagerObject;

	// 監督昇格ポップアップ関係
	[SerializeField]
	private GameObject m_ResultManagerHoseiObj;
	[SerializeField]
	private Text m_ResultManagerHoseiText;

	[SerializeField]
	private GameObject m_ResultManagerAnimatorBaseObj;
	private Animator m_ResultManagerAnimator;

	private bool animeSettingFlg = false;
	private int animeSettingWait = 0;

	/// <summary>
	/// 0 = no manager rose, 1 = only managers rose, 2 = both players and managers rose. MatchResult
	/// sets it, and ConnectSuccess and OnResultOKButton read it to choose the popup order.
	/// </summary>
	private int managerLvUpFlag = 0;


	/// <summary>
	/// Uses the serialized reference when it is set, otherwise searches the scene by path. A miss
	/// returns null and searches again on the next access, because the field stays null.
	/// </summary>
	private GameObject pResultManagerHoseiObj
	{
		get {
			if( m_ResultManagerHoseiObj == null )
			{
				m_ResultManagerHoseiObj = GameObject.Find("Constant/LevelupCanvas/ResultPopup/HoseiObj");
			}
			return m_ResultManagerHoseiObj;
		}
	}

	/// <summary>
	/// Resolved from a child path under the Hoseí object and cached; returns null when either the
	/// object or the child is missing.
	/// </summary>
	private Text pResultManagerHoseiText
	{
		get {
			if( m_ResultManagerHoseiText == null && pResultManagerHoseiObj != null )
			{
				Transform hoseiTextTrans = pResultManagerHoseiObj.transform.FindChild("Plate/Inner/HoseiText");
				if (hoseiTextTrans != null) {
					GameObject hoseiTextObj = hoseiTextTrans.gameObject;
					m_ResultManagerHoseiText = hoseiTextObj.GetComponent<Text>();
				}
			}
			return m_ResultManagerHoseiText;
		}
	}

	/// <summary>
	/// Same lazy pattern: the child path under the Hosei object is looked up once and kept after it
	/// is found.
	/// </summary>
	private GameObject pResultManagerAnimatorBaseObj
	{
		get {
			if( m_ResultManagerAnimatorBaseObj == null && pResultManagerHoseiObj != null )
			{
				Transform animeTrans =  pResultManagerHoseiObj.transform.FindChild("Plate/ManagerBase");
				if (animeTrans != null) {
					m_ResultManagerAnimatorBaseObj = animeTrans.gameObject;
				}
			}
			return m_ResultManagerAnimatorBaseObj;
		}
	}


	/// <summary>
	/// Depends on pResultManagerAnimatorBaseObj, so it resolves the whole chain Hosei object →
	/// ManagerBase → AnimeManagerObj on first use.
	/// </summary>
	private Animator pResultManagerAnimator
	{
		get {
			if( m_ResultManagerAnimator == null && pResultManagerAnimatorBaseObj != null )
			{
				Transform animeTrans = pResultManagerAnimatorBaseObj.transform.FindChild("AnimeManagerObj");
				if (animeTrans != null) {
					GameObject animeObj = animeTrans.gameObject;
					if( animeObj != null)
					{
						m_ResultManagerAnimator = animeObj.GetComponent<Animator>();
					}
				}
			}
			return m_ResultManagerAnimator;
		}
	}


	/// <summary>
	/// MatchResult scrolls this back to the top and picks its movement type from the number of
	/// player level-ups.
	/// </summary>
	[SerializeField]
	private ScrollRect resultScroll = null;

	/// <summary>
	/// Parent for player result plates; OnDestroyResultObj empties it before each MatchResult.
	/// </summary>
	[SerializeField]
	private GameObject resultContextObj = null;

	/// <summary>
	/// Parent for manager result plates. MatchResult builds manager plates only when this is
	/// assigned.
	/// </summary>
	[SerializeField]
	private GameObject resultContextObjManager = null;

	/// <summary>
	/// 戦歴発表表示フラグ用
	/// </summary>
	[SerializeField]
	private GameObject m_BallParckObject;
	[SerializeField]
	private GameObject m_NameAreaObject;
	[SerializeField]
	private GameObject m_TaikaiLabelObject;
	[SerializeField]
	private GameObject m_PointObject;
	[SerializeField]
	private GameObject m_FirstSideObject;
	[SerializeField]
	private GameObject m_ThirdSideObject;
	[SerializeField]
	private GameObject m_resultObject;

	/// <summary>
	/// Extra objects hidden together with the fixed field objects when the level-up popup opens.
	/// </summary>
	[Header("試合結果画面から遷移した際に、非アクティブにするオブジェクト")]
	[SerializeField]
	private GameObject[] m_DontActiveObject;
	
	// 接続画面オブジェクト
	[SerializeField]
	private GameObject m_NowConnectObj;

	[SerializeField]
	private Sprite[] rareList;
	[SerializeField]
	private Sprite[] rareIconList;
	[SerializeField]
	private Sprite[] positionPlateList;
	[SerializeField]
	private Sprite[] positionIconList;
	[SerializeField]
	private Sprite[] statusPlateList;
	[SerializeField]
	private Sprite[] namePlateList;
	[SerializeField]
	private Sprite[] gakunenIconList;
	/// <summary>
	/// Horizontal school-year icons for manager plates, indexed by year minus one after clamping
	/// the year to 1..3.
	/// </summary>
	[SerializeField]
	private Sprite[] gakunenIconYokoList;
	[SerializeField]
	private Sprite[] tensionList;
	[SerializeField]
	[Header("画像リスト：昇格演出ランク")]
	private Sprite[] rankSprList;


	/// <summary>
	/// Slot 0 is the team batting first and slot 1 the team batting second, whichever side the
	/// player is on.
	/// </summary>
	private cBaseBallMain.GameResult m_GameResult = new cBaseBallMain.GameResult();

	/// <summary>
	/// The three touch flags make each button path run only once; Start resets them to false.
	/// </summary>
	private bool m_ResultOKButtonTouch = false;
	private bool m_ResultOKButtonTouchManager = false;
	private bool m_GotoMenuButtonTouch = false;

	private cFacePlateSpriteChanger m_FChanger = null;

	/// <summary>
	/// Looked up by scene path on first use and cached once found; used for face, rarity and
	/// manager plate sprites.
	/// </summary>
	private cFacePlateSpriteChanger pFChanger
	{
		get
		{
			if (m_FChanger == null)
			{
				GameObject obj = GameObject.Find("UI/FaceSpriteChanger");
				if( obj != null )
				{
					m_FChanger = obj.GetComponent<cFacePlateSpriteChanger>();
				}
			}
			return m_FChanger;
		}
	}

	[SerializeField]
	private cTrainingLevelUpListController m_TrainingLevelUpListController = null;

	private	cTrainingLevelUpListController			pTrainingLevelUpListController				{	get{ return m_TrainingLevelUpListController; }	}

	/// <summary>
	/// m_ScoreNum is created fresh here, and the title object shown is chosen by
	/// cGlobalData.nowplayGameType.
	/// </summary>
	private void Start()
	{
		m_ScoreNum = new int[2];

		if( cGlobalData.nowplayGameType == 0 )
		{
			m_TitleObj[0].SetActive(true);
			m_TitleObj[1].SetActive(false);
			m_GameMain.SetNowGameTitle(m_TitleImg);
		}
		else if( cGlobalData.nowplayGameType == 1 )
		{
			m_TitleObj[0].SetActive(false);
			m_TitleObj[1].SetActive(true);


			m_TitleText.text = "ＢＩＧリーグ";

		}
		
		m_ResultOKButtonTouch = false;
		m_ResultOKButtonTouchManager = false;
		m_GotoMenuButtonTouch = false;
	}
	/// <summary>
	/// Stops the BGM and plays JINGLE_014 or JINGLE_015 depending on whether the player's side
	/// scored more. When the player is team 0, a tie falls to the else branch and plays JINGLE_015.
	/// When the player is team 1, a tie matches neither test and no jingle plays.
	/// </summary>
	public void InitData()
	{
		int gameResult = 0;

		if (m_SoundMain != null)
		{
			m_SoundMain.StopBGM();
			if (m_GameMain.m_PlayerTeam == 0)
			{
				if (m_GameMain.GetBaseBallMainCount().scoreall[0] > m_GameMain.GetBaseBallMainCount().scoreall[1])
				{
					m_SoundMain.PlayJingle(cSoundMain.eAUDIO_JINGLE.JINGLE_014);
					gameResult=1;
				}
				else
				{
					m_SoundMain.PlayJingle(cSoundMain.eAUDIO_JINGLE.JINGLE_015);
				}
			}
			else
			{
				if (m_GameMain.GetBaseBallMainCount().scoreall[1] > m_GameMain.GetBaseBallMainCount().scoreall[0])
				{
					m_SoundMain.PlayJingle(cSoundMain.eAUDIO_JINGLE.JINGLE_014);
					gameResult=1;
				}
				else if (m_GameMain.GetBaseBallMainCount().scoreall[1] < m_GameMain.GetBaseBallMainCount().scoreall[0])
				{
					m_SoundMain.PlayJingle(cSoundMain.eAUDIO_JINGLE.JINGLE_015);
				}
			}
		}

		// Keeps the level-up background and popup hidden until ConnectSuccess decides to show
		// them.
		if (m_BGObject != null)
		{
			m_BGObject.SetActive(false);
		}
		if (m_PopUpObject != null)
		{
			m_PopUpObject.SetActive(false);
		}
        
	}

    /// <summary>
    /// 試合結果表示データに値をセットする
    /// </summary>
	private void GetResultData()
	{
		// Fills the batting-order slots. The player's side is gameTeamData[0] and takes
		// cGlobalData.prefectures; the opponent is gameTeamData[1] and takes its own areaId. The
		// slots are swapped when the player bats second. Scores are copied in the same index order
		// in both branches.
		if (m_GameResult != null)
		{
			// プレイヤーが先攻か？
			if (m_GameMain.m_PlayerTeam == 0)
			{

				m_GameResult.teamname[0] = cGlobalData.gameTeamData[0].teamname;
				m_GameResult.teamname[1] = cGlobalData.gameTeamData[1].teamname;

				m_GameResult.prefectures[0]	= cGlobalData.prefectures;
				m_GameResult.prefectures[1] = cGlobalData.gameTeamData[1].areaId;

				m_GameResult.scoreall[0] = m_GameMain.GetBaseBallMainCount().scoreall[0];
				m_GameResult.scoreall[1] = m_GameMain.GetBaseBallMainCount().scoreall[1];
			}
			else
			{
				m_GameResult.teamname[0] = cGlobalData.gameTeamData[1].teamname;
				m_GameResult.teamname[1] = cGlobalData.gameTeamData[0].teamname;

				m_GameResult.prefectures[0] = cGlobalData.gameTeamData[1].areaId;
				m_GameResult.prefectures[1] = cGlobalData.prefectures;

				m_GameResult.scoreall[0] = m_GameMain.GetBaseBallMainCount().scoreall[0];
				m_GameResult.scoreall[1] = m_GameMain.GetBaseBallMainCount().scoreall[1];
			}

			// Keeps which slot is the player's, so code that reads m_GameResult later can tell the
			// player's score apart.
			m_GameResult.playerbat = m_GameMain.m_PlayerTeam;
		}
	}


	/// <summary>
	/// Runs every time the object becomes active. GetResultData must fill m_GameResult first,
	/// because all the drawing below reads from it.
	/// </summary>
	private void OnEnable()
	{
		if (m_GameMain != null)
		{
			GetResultData();

			if (m_GameResult != null)
			{
				int team0 = 0;
				int team1 = 1;

				//チーム　1
				{
					// A side counts as winning only when its score is strictly higher; in a tie
					// both sides use m_NumberSprite2.
					bool win = false;
					if (m_GameResult.scoreall[team0] > m_GameResult.scoreall[team1])
					{
						win = true;
					}
					SetNumberImage( m_Score1, m_GameResult.scoreall[team0], 0, win );
				}

				//チーム　2
				{
					bool win = false;
					if (m_GameResult.scoreall[team1] > m_GameResult.scoreall[team0])
					{
						win = true;
					}
					SetNumberImage( m_Score2, m_GameResult.scoreall[team1], 1, win );
				}

				m_TeamName[0].text = ChangeStrBreak( ChangeStr( m_GameResult.teamname[team0].Replace("ー", "｜") ) );
				m_TeamName[1].text = ChangeStrBreak( ChangeStr( m_GameResult.teamname[team1].Replace("ー", "｜") ) );

				// Prefecture ids are turned into strings to look up the name sprite through the
				// game main.
				m_Prefectures[0].sprite	= m_GameMain.GetPrefecturesNameSprite(m_GameResult.prefectures[team0].ToString());
				m_Prefectures[1].sprite	= m_GameMain.GetPrefecturesNameSprite(m_GameResult.prefectures[team1].ToString());

				m_PrefecturesObj[0].SetActive(true);
				m_PrefecturesObj[1].SetActive(true);

				// Example: scores 5 and 3 turn on both mark objects, give slot 0 the win sprite
				// and slot 1 the lose sprite, and set shiaiResult to 1 if the player bats first or
				// 2 if second.
				if (m_GameResult.scoreall[team0] > m_GameResult.scoreall[team1])
				{
					m_Result[0].SetActive(true);
					m_Result[1].SetActive(true);
					m_Result[2].SetActive(false);
					SetSprite(m_Result[team0], m_WinLoseSprite[0]);
					SetSprite(m_Result[team1], m_WinLoseSprite[1]);

					//試合結果:WIN=1; LOSE=2; DRAW=3
					if (m_GameMain.m_PlayerTeam == 0)
					{
						cGlobalData.shiaiResult = 1;
					}
					else
					{
						cGlobalData.shiaiResult = 2;
					}
				}
				else if (m_GameResult.scoreall[team1] > m_GameResult.scoreall[team0])
				{
					m_Result[0].SetActive(true);
					m_Result[1].SetActive(true);
					m_Result[2].SetActive(false);
					SetSprite(m_Result[team0], m_WinLoseSprite[1]);
					SetSprite(m_Result[team1], m_WinLoseSprite[0]);

					//試合結果:WIN=1; LOSE=2; DRAW=3
					if (m_GameMain.m_PlayerTeam == 1)
					{
						cGlobalData.shiaiResult = 1;
					}
					else
					{
						cGlobalData.shiaiResult = 2;
					}
				}
				else if( m_GameResult.scoreall[team0] == m_GameResult.scoreall[team1] )
				{
					// In a draw both win and lose marks are hidden, and only the draw mark [2] is
					// shown.
					m_Result[0].SetActive(false);
					m_Result[1].SetActive(false);
					m_Result[2].SetActive(true);
					cGlobalData.shiaiResult = 3;
				}
			}

			// Any tutorial state other than finished clears the result to 0. A 0 result matches no
			// case below and leaves GameEndConnectStart's flag at eWingFlag.Error.
			if( cGlobalData.tutorialId != cGlobalData.TUTORIAL_FINISH )
			{
				cGlobalData.shiaiResult = 0;
			}

			// ビッグリーグの場合は試合結果をセットし初期化
			if( cGlobalData.nowplayGameType == 1 )
			{
				// For game type 1 the result is moved into the saved BattleResult, which
				// GameEndConnectStart sends for the big league, and shiaiResult is cleared. A
				// result of 0 leaves BattleResult as it was.
				switch( cGlobalData.shiaiResult )
				{
					case 1:
						cSystem.PrefMgr.SaveData.BattleResult = Library.Common.telvarenDefine.eWingFlag.Win;
						break;
					case 2:
						cSystem.PrefMgr.SaveData.BattleResult = Library.Common.telvarenDefine.eWingFlag.Lose;
						break;
					case 3:
						cSystem.PrefMgr.SaveData.BattleResult = Library.Common.telvarenDefine.eWingFlag.Draw;
						break;
				}

				cGlobalData.shiaiResult = 0;
			}


			// 広告生成
			cSystem.AdMgr.Show();
		}
	}


	/// <summary>
	/// Pairs with the ad Show in OnEnable, so the ad is hidden whenever this screen goes inactive.
	/// </summary>
	private void OnDisable()
	{
		// 広告アンロード
		cSystem.AdMgr.Hide();
	}


	/// <summary>
	/// Runs once per Start because of m_GotoMenuButtonTouch. Type 0 clears in-match flags, shows
	/// the connecting overlay and restarts the loading sequence through the game main. Type 1 sends
	/// the FSM event "SWITCH_2". Any other type only sets the flag.
	/// </summary>
	public void GotMenu()
	{
		if (!m_GotoMenuButtonTouch)
		{
			m_GotoMenuButtonTouch = true;

			bool flg = false;
			switch (cGlobalData.nowplayGameType)
			{
				case 0:
					// 広告アンロード
					cSystem.AdMgr.Hide();

					cGlobalData.kousienShiaiChuFlg = false;
					cGlobalData.itemEffectShiaiStatusUp = 0;

					if (m_NowConnectObj != null)
					{
						m_NowConnectObj.SetActive(true);
					}
					m_GameMain.OnGotoResultConnect();	//ローディング演出を再生成モードで入れ直し
					break;

				case 1:
					// 広告アンロード
					cSystem.AdMgr.Hide();

					m_GameMain.TransitionFSM("SWITCH_2");


					
					break;
			}
		}
	}


	/// <summary>
	/// false saves and leaves: it updates each member's record, clears the bonus record, resets the
	/// support order, saves team, manager and user data, then loads Lobby for type 0 or BigLeague
	/// otherwise. true hides the field objects that overlap the popup. Because the false path sets
	/// m_ResultOKButtonTouch, a later OnResultOKButton tap takes its second branch.
	/// </summary>
	public void OnCheckResultPop(bool flg)
	{
		if (!flg)
		{
			if (!m_ResultOKButtonTouch)
			{
				m_ResultOKButtonTouch = true;

				// MENBER集計情報の更新(集計情報から回数系を0にする）
				for (int i = 0; i < cGlobalData.gameTeamData[0].teammember.Count; ++i)
				{
					// Each member's record is updated before its bonus counters are cleared, so
					// the bonus values from this match are read before they are reset.
					cGlobalData.gameTeamData[0].teammember[i].UpdateRecord();
					cGlobalData.gameTeamData[0].teammember[i].InitBonusRecord();
				}

				// 選手育成：応援をリセットする
				cGlobalData.ResetMyTeamOrderData();
				cGlobalData.SaveMyTeamData();
				// サウンドの停止
				if (m_SoundMain != null)
				{
					m_SoundMain.StopJingle();
				}
				cGlobalData.SaveMyTeamManagerData();
				cGlobalData.SaveUserData();

				if (cGlobalData.nowplayGameType == 0)
				{
					cSystem.SceneCtrl.LoadScene("Lobby", true);
				}
				else
				{
					cSystem.SceneCtrl.LoadScene("BigLeague", true);
				}
			}
		}
		else
		{
			// Hides the ground and every scoreboard part so that the level-up popup is the only
			// thing visible.
			if (m_UpScene != null)
			{
				m_UpScene.SetActive(false);
			}
			if (m_BallParckObject != null)
			{
				m_BallParckObject.SetActive(false);
			}
			if (m_NameAreaObject != null)
			{
				m_NameAreaObject.SetActive(false);
			}
			if (m_TaikaiLabelObject != null)
			{
				m_TaikaiLabelObject.SetActive(false);
			}
			if (m_PointObject != null)
			{
				m_PointObject.SetActive(false);
			}
			if (m_FirstSideObject != null)
			{
				m_FirstSideObject.SetActive(false);
			}
			if (m_ThirdSideObject != null)
			{
				m_ThirdSideObject.SetActive(false);
			}
			if (m_resultObject != null)
			{
				m_resultObject.SetActive(false);
			}

			if(m_DontActiveObject != null)
			{
				for (int i = 0; i < m_DontActiveObject.Length; ++i)
				{
					if (m_DontActiveObject[i] != null)
					{
						m_DontActiveObject[i].SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// First tap: with managerLvUpFlag 2 it only switches to the manager panel; otherwise it saves
	/// and loads the next scene. Second tap: it saves and leaves only when the flag is 2. Example:
	/// players and managers both rose → tap 1 shows managers, tap 2 saves. Only managers rose (flag
	/// 1) → ConnectSuccess already showed the manager panel, so tap 1 saves.
	/// </summary>
	public void OnResultOKButton()
	{
		if (!m_ResultOKButtonTouch)
		{
			m_ResultOKButtonTouch = true;
			if( managerLvUpFlag == 2)
			{
				DispManagerLevelup();
			}
			else
			{
				// MENBER集計情報の更新(集計情報から回数系を0にする）
				for (int i = 0; i < cGlobalData.gameTeamData[0].teammember.Count; ++i)
				{
					cGlobalData.gameTeamData[0].teammember[i].UpdateRecord();
					cGlobalData.gameTeamData[0].teammember[i].InitBonusRecord();
				}

				// 選手育成：応援をリセットする
				cGlobalData.ResetMyTeamOrderData();
				cGlobalData.SaveMyTeamData();
				// サウンドの停止
				if (m_SoundMain != null)
				{
					m_SoundMain.StopJingle();
				}
				cGlobalData.SaveMyTeamManagerData();
				cGlobalData.SaveUserData();

				if (cGlobalData.nowplayGameType == 0)
				{
					cSystem.SceneCtrl.LoadScene("Lobby", true);
				}
				else
				{
					cSystem.SceneCtrl.LoadScene("BigLeague", true);
				}
			}
		}
		else if( m_ResultOKButtonTouch && !m_ResultOKButtonTouchManager )
		{
			if( managerLvUpFlag == 2)
			{
				// Set before the save so that further taps on the manager panel do nothing.
				m_ResultOKButtonTouchManager= true;

				// MENBER集計情報の更新(集計情報から回数系を0にする）
				for (int i = 0; i < cGlobalData.gameTeamData[0].teammember.Count; ++i)
				{
					cGlobalData.gameTeamData[0].teammember[i].UpdateRecord();
					cGlobalData.gameTeamData[0].teammember[i].InitBonusRecord();
				}

				// 選手育成：応援をリセットする
				cGlobalData.ResetMyTeamOrderData();
				cGlobalData.SaveMyTeamData();
				// サウンドの停止
				if (m_SoundMain != null)
				{
					m_SoundMain.StopJingle();
				}
				cGlobalData.SaveMyTeamManagerData();
				cGlobalData.SaveUserData();

				if (cGlobalData.nowplayGameType == 0)
				{
					cSystem.SceneCtrl.LoadScene("Lobby", true);
				}
				else
				{
					cSystem.SceneCtrl.LoadScene("BigLeague", true);
				}
			}
		}
	}

	/// <summary>
	/// Saves team and user data and stops the jingle without touching member records or the support
	/// order, then picks the scene by game type.
	/// </summary>
	private void GotoLobby()
	{
		//選手育成：データ保存
		cGlobalData.SaveMyTeamData();
		// サウンドの停止
		if (m_SoundMain != null)
		{
			m_SoundMain.StopJingle();
		}
		cGlobalData.SaveUserData();

		if (cGlobalData.nowplayGameType == 0)
		{
			cSystem.SceneCtrl.LoadScene("Lobby", true);
		}
		else
		{
			cSystem.SceneCtrl.LoadScene("BigLeague", true);
		}
	}

	/// <summary>
	/// Called from the BigLeagueGameEnd reply in Notify. It resets the support order, saves user
	/// data and always loads BigLeague, whatever the game type.
	/// </summary>
	private void GotoBigLeague()
	{
		// BIGリーグ戦
		cGlobalData.ResetMyTeamOrderData();
		// サウンドの停止
		if (m_SoundMain != null)
		{
			m_SoundMain.StopJingle();
		}

		cGlobalData.SaveUserData();
		cSystem.SceneCtrl.LoadScene("BigLeague", true);
	}

	/// <summary>
	/// Stops the jingle and hands control to the current scene's FSM with the "TRANSITION" event.
	/// </summary>
	public void GoGrowOK()
	{
		// サウンドの停止
		if (m_SoundMain != null)
		{
			m_SoundMain.StopJingle();
		}
		
		cSystem.SceneCtrl.Scene.TransitionFSM("TRANSITION");
	}

	public void SetScore(int _topscore, int _bottomscore)
	{
		
	}

	public void ScoreUpdate()
	{
		Debug.Log("ScoreUpdate");
	}



	/// <summary>
	///  ゲームの決着が付いた時点での数字を表示する
	/// </summary>
	private void SetNumberImage( GameObject[] _obj, int _score, int type, bool _win )
	{
		// The score is clamped to 0..99 so that two digit objects are enough; 105 is shown as 99
		// and −3 as 0.
		int score = _score;
		if( score > 99 )
		{
			score = 99;
		}
		if( score < 0 )
		{
			score = 0;
		}

		// 得点が２桁以上
		if( score >= 10 )
		{
			// Example: 12 shows obj[0] = '1' and obj[1] = '2' and hides the single slot. 7 hides
			// both and shows '7' in obj[2].
			_obj[0].SetActive(true);
			_obj[1].SetActive(true);
			_obj[2].SetActive(false);
			SetNumberSprite( _obj[0], score/10, _win );
			SetNumberSprite( _obj[1], score%10, _win );
		}
		// １桁
		else
		{
			_obj[0].SetActive(false);
			_obj[1].SetActive(false);
			_obj[2].SetActive(true);
			SetNumberSprite( _obj[2], score%10, _win );
		}
	}


	/// <summary>
	/// _number must be 0..9 because it indexes the sprite arrays directly; SetNumberImage
	/// guarantees this with /10 and %10 on a clamped score.
	/// </summary>
	private void SetNumberSprite( GameObject _obj, int _number, bool _win )
	{
		if(_win)
		{
			SetSprite(_obj, m_NumberSprite1[_number]);
		}
		else
		{
			SetSprite(_obj, m_NumberSprite2[_number]);
		}
	}


	// オブジェクトにスプライトを設定する
	private	void SetSprite( GameObject _obj, Sprite _sprite )
	{
		// Objects without an Image are skipped silently. SetNativeSize resizes the Image to the
		// new sprite, so digits and marks of different widths keep their own proportions.
		Image image = _obj.GetComponent<Image>();
		if(image != null)
		{
			image.sprite = _sprite;
			image.SetNativeSize();
		}
	}



	//=====================================================
	// 文字を位置修正
	//=====================================================
	private string ChangeStr( string _str  )
	{
		// Only two-character strings change, with a full-width space put between the two
		// characters; every other length is returned as is, and null becomes an empty string.
		if( _str != null )
		{
			int size = _str.Length;
			if( size == 1 )
			{
				return _str;
			}
			else if( size == 2 )
			{
				return (_str[0] + "　" + _str[1]);
			}
			else if( size == 3 )
			{
				return (_str );
			}
			return _str;			
		} else		{
			return string.Empty;
		}
	}


	/// <summary>
	/// 文字を縦に並び替える
	/// </summary>
	/// <returns>The break.</returns>
	/// <param name="_str">試合結果の経過が【白薔薇ーアイアンローズ】だと横に長くなってしまうため一文字ずつに分け縦に並び替える処理を追加。</param>
	private string ChangeStrBreak( string _str  )
	{
		// Puts a newline after every character except the last, so "ABC" becomes "A\nB\nC";
		// one-character strings are returned unchanged and null becomes empty.
		if (_str != null)
		{
			int size = _str.Length;
			if( size == 1)
			{
				return _str;
			}
				
			string str = string.Empty;
			for (int i = 0; i < _str.Length; ++i)
			{
				str += _str[i];

				if (i + 1 < _str.Length)
				{
					str += "\n";
				}
			}
			return str;			
		} else		{
			return string.Empty;
		}
	}


	/// <summary>
	/// Object.Destroy takes effect at the end of the frame, so the old children are still under
	/// their parents while MatchResult adds new plates in the same frame.
	/// </summary>
	public void OnDestroyResultObj() {

		//CharactorResult
		if (resultContextObj != null) {
			foreach (Transform child in resultContextObj.transform) {
				UnityEngine.Object.Destroy (child.gameObject);
			}
		}

		//ManagerResult
		if (resultContextObjManager != null) {
			foreach (Transform child in resultContextObjManager.transform) {
				UnityEngine.Object.Destroy (child.gameObject);
			}
		}
	}



	//返り値 レベルアップ 1人でもしているなら　1以上が返却
	public int MatchResult(cServerConnectManager.cReceiveClubGameEnd.cResultInfo rsltData)
	{
		// リストの破棄
		OnDestroyResultObj();

		// Counts players with at least one stat level-up; this is the return value and also
		// decides the scroll behaviour.
		int levelup_result = 0;

		int[] exp_base = new int[6];
		int[] exp_bonus = new int[6];
		int[] exp_value = new int[6];
		int[] kousin_exp = new int[6];

		// Reset here so a manager state from an earlier reply cannot carry over into
		// ConnectSuccess.
		managerLvUpFlag = 0;

		if (rsltData != null) 
		{
			// Values from the server reply are stored globally for other screens to read.
			cGlobalData.EXP_RED_VALUE = rsltData.redvalue;
			cGlobalData.EXP_PINK_VALUE = rsltData.pinkvalue;

			cGlobalData.cpuLvResult = rsltData.cpulevelresult;


			if (rsltData.club_ballplayers != null) 
			{
				// Loops over the players the server returned, not over the local team list.
				int team_length = rsltData.club_ballplayers.Length;
				int mem_length = cGlobalData.teamdata [0].teammember.Count;

				// Shared scratch array for the experience gained per stat; each player's values
				// are copied out with Clone before moving on.
				int[] sabun = new int[6];

				List<int[]> result_exp = new List<int[]> ();
				List<int> lvup_type = new List<int> ();
				List<cTrainingLevelUpListController.cCharacterInfo>	infoList = new List<cTrainingLevelUpListController.cCharacterInfo>();

				//チーム数
				for (int j = 0; j < team_length; j++) 
				{

					cServerConnectManager.cReceiveClubGameEnd.cResultInfo.cBallPlayers resultball = rsltData.club_ballplayers[j];
					if (resultball == null)
					{
						continue;
					}

					// Players are matched by id against local team 0; ids not found locally are
					// skipped.
					cCharactorData.Parameta setPara = cGlobalData.teamdata [0].GetCheckID ( resultball.id );
					if (setPara == null)
					{
						continue;
					}


					//成長が一個でも上がったフラグ
					int levelupFlg = 0;
					// 各成長割合
					if( resultball.lvfst > setPara.lvfst ) { sabun[0] = resultball.expfst - setPara.expfst; levelupFlg |= (1<<0); setPara.SetLvFst(resultball.lvfst); }
					// Bits 0..5 stand for fst, brk, sta, tec, pow and run. A stat counts only when
					// the server level is higher than the local one. In that case the difference
					// between server and local experience is saved and the local level is raised
					// to the server level. Example: fst and sta rise → levelupFlg = 1|4 = 5.
					if( resultball.lvbrk > setPara.lvbrk ) { sabun[1] = resultball.expbrk - setPara.expbrk; levelupFlg |= (1<<1); setPara.SetLvBrk(resultball.lvbrk); }
					if( resultball.lvsta > setPara.lvsta ) { sabun[2] = resultball.expsta - setPara.expsta; levelupFlg |= (1<<2); setPara.SetLvSta(resultball.lvsta); }
					if( resultball.lvtec > setPara.lvtec ) { sabun[3] = resultball.exptec - setPara.exptec; levelupFlg |= (1<<3); setPara.SetLvTec(resultball.lvtec); }
					if( resultball.lvpow > setPara.lvpow ) { sabun[4] = resultball.exppow - setPara.exppow; levelupFlg |= (1<<4); setPara.SetLvPow(resultball.lvpow); }
					if( resultball.lvrun > setPara.lvrun ) { sabun[5] = resultball.exprun - setPara.exprun; levelupFlg |= (1<<5); setPara.SetLvRun(resultball.lvrun); }


					//レベルアップフラグが上がっている
					if (levelupFlg > 0) 
					{
						levelup_result++;
						// The info, flag and experience lists are filled in step, so index k in
						// all three describes the same player.
						infoList.Add (new cTrainingLevelUpListController.cCharacterInfo( resultball ) );
						lvup_type.Add (levelupFlg);
						result_exp.Add ((int[])sabun.Clone());
					}
				}

				// The level-up list controller gets sprites and data only when at least one player
				// rose.
				if( pTrainingLevelUpListController != null && levelup_result > 0 )
				{
					pTrainingLevelUpListController.SetSpriteData(	positionPlateList, positionIconList, namePlateList, gakunenIconList	);
					pTrainingLevelUpListController.SetUserData(		infoList.ToArray(), lvup_type.ToArray(), result_exp.ToArray()	);
				}

			}

			// Manager level-ups are handled only when the manager plate container is assigned;
			// otherwise managerLvUpFlag stays 0.
			if (resultContextObjManager != null) 
			{
				if (rsltData.club_managers != null) 
				{
					bool ManagerLvUpFlg = false;

					int managerDataLength = rsltData.club_managers.Length;
					int[] sabun = new int[5];
					int levelupFlg = 0;
					int resultManagerID = 0;


					//監督数
					for (int j = 0; j < managerDataLength; j++) 
					{
						// Cleared for each manager so that stats which did not rise show 0 in the
						// debug line and on the plate.
						for( int n = 0; n <5; n++){ sabun[n] = 0; }
						resultManagerID = rsltData.club_managers[j].id;
						cManagerCharData.Parameta setManagerPara = null;

						// ゲームデータ中から監督データを選択する
						for (int i = 0; i < cGlobalData.manager_data.Count; ++i)
						{
							// Linear search of the local manager list by id; a manager not found
							// leaves setManagerPara null and is skipped.
							if (cGlobalData.manager_data[i].id == resultManagerID)
							{
								setManagerPara = cGlobalData.manager_data[i];
								break;
							}
						}

						levelupFlg = 0;

						if( setManagerPara != null )
						{
							// 各成長割合
							if( rsltData.club_managers[j].lviya > setManagerPara.lviya ) { sabun[0] = rsltData.club_managers[j].expiya; levelupFlg |= (1<<0); setManagerPara.SetLvIya(rsltData.club_managers[j].lviya); }
							// Bits 0..4 stand for iya, kia, oue, zai and sid. Unlike the player
							// loop, sabun takes the server's experience value as is rather than a
							// difference.
							if( rsltData.club_managers[j].lvkia > setManagerPara.lvkia ) { sabun[1] = rsltData.club_managers[j].expkia; levelupFlg |= (1<<1); setManagerPara.SetLvKia(rsltData.club_managers[j].lvkia); }
							if( rsltData.club_managers[j].lvoue > setManagerPara.lvoue ) { sabun[2] = rsltData.club_managers[j].expoue; levelupFlg |= (1<<2); setManagerPara.SetLvOue(rsltData.club_managers[j].lvoue); }
							if( rsltData.club_managers[j].lvzai > setManagerPara.lvzai ) { sabun[3] = rsltData.club_managers[j].expzai; levelupFlg |= (1<<3); setManagerPara.SetLvZai(rsltData.club_managers[j].lvzai); }
							if( rsltData.club_managers[j].lvsid > setManagerPara.lvsid ) { sabun[4] = rsltData.club_managers[j].expsid; levelupFlg |= (1<<4); setManagerPara.SetLvSid(rsltData.club_managers[j].lvsid); }



							cGlobalData.AddDebugStr("" + setManagerPara.familyname +" " + setManagerPara.name + " iya:" + sabun[0] + " kia:" + sabun[1] + " oue:" + sabun[2] + " zai:" + sabun[3] + " sid:" + sabun[4]);


							//levelupフラグが上がっている
							if( levelupFlg > 0 )
							{
								ManagerLvUpFlg = true;


								//------------------------------------------------------------------
								// 監督のリザルト演出開始


								//アタッチするプレート
								GameObject inst = UnityEngine.Object.Instantiate( Resources.Load("Prefab/UI/BuinManagerResultPlate") ) as GameObject;
								cPelvetorManagerPlateResult plate = inst.GetComponent<cPelvetorManagerPlateResult>();

								if (plate != null)
								{
									plate.InitData();

									if (pFChanger != null)
									{
										pFChanger.SetPelvetorManagerPlate( plate, setManagerPara );
									}
		
									// School year is clamped to 1..3 before indexing: year 0 →
									// index 0 and year 5 → index 2. The length check also guards a
									// shorter sprite array.
									int gakunen = setManagerPara.year;
									if (gakunen <= 0)
									{
										gakunen = 1;
									}
									else if (gakunen > 3)
									{
										gakunen = 3;
									}
									if (gakunenIconYokoList != null && gakunenIconYokoList.Length > gakunen - 1)
									{
										plate.SetGakunenIcon( gakunenIconYokoList [gakunen - 1] );
									}

									plate.SetManagerStatus( setManagerPara );
									plate.SetManagerFlg(true);
									//シャリリローラニーならパラメータレーダー表示
									if( setManagerPara.id == cGlobalData.manager_data[0].id)
									{
										plate.SetRaderIconActive( true );
									}
									else
									{
										plate.SetRaderIconActive( false );
									}

									//順番固定で上げているものだけ表示
									for( int statusId = 0; statusId < 5; statusId++ )
									{
										// Statuses are added in fixed order 0..4 for each set bit.
										// Example: levelupFlg 0b10010 adds statuses 1 and 4 with
										// their sabun values.
										if( ( levelupFlg & (0x0001 << statusId) ) != 0 )
										{
											plate.SetLevelupTypeOne( statusId, sabun[statusId] );
										}
									}

									plate.SetLevelupEffect();
								
								}
								// A plate is instantiated at the scene root, so after re-parenting
								// its scale and local position are reset to fit the list.
								cExtensions.SafeSetParent( inst, resultContextObjManager );
								inst.transform.localScale = Vector3.one;
								inst.transform.localPosition = Vector3.zero;

							}


						}
					}

					//監督が１人でも成長しているなら
					if( ManagerLvUpFlg == true )
					{
						//選手＋監督演出
						if( levelup_result> 0)
						{
							// 2 means the player panel is shown first and the manager panel
							// follows on OK; 1 means only the manager panel is shown.
							managerLvUpFlag = 2;
						}
						//監督のみの演出
						else
						{
							managerLvUpFlag = 1;
						}
					}

				}
			}
		}




		// A vertical normalized position of 1 is the top of the list.
		resultScroll.verticalNormalizedPosition = 1;

		// Estimates how many 140-unit player plates fit below a 160-unit header at the current
		// canvas scale. Example: height 1920 at scale 1 → (1920−160)/140 = 12.57 → 12, so 13
		// player level-ups make the list elastic. Manager plates are not included in this count.
		float height = Screen.height - 160*cCanvasSystem.GetCanvasScale();
		int count = (int)(height / (140*cCanvasSystem.GetCanvasScale() ));

		if( levelup_result > count )
		{
			resultScroll.movementType = ScrollRect.MovementType.Elastic;
		}
		else
		{
			resultScroll.movementType = ScrollRect.MovementType.Clamped;
		}

		return levelup_result;
	}

	/// <summary>
	/// Builds one player result plate from the parameters. The school year, position and tension
	/// are clamped to the ranges their sprite arrays need, and the plate is then attached under
	/// resultContextObj.
	/// </summary>
	private void AddResultPlate( cCharactorData.Parameta _para, int lvup_type, int getExp ) {


		GameObject inst = UnityEngine.Object.Instantiate( Resources.Load("Prefab/UI/TrainingResultPlate") ) as GameObject;
		cTrainingResultPlate plate = inst .GetComponent<cTrainingResultPlate>();
		if (plate != null) {
			//プレート生成
			plate.Init ();

			//プレート情報　セット
			plate.SetPlayerData ( _para.id, _para );
			//経験値上昇情報セット
			plate.SetLevelupType ( lvup_type, getExp );

			if (gakunenIconList != null) {
				int gakunen = _para.year;
				// The year is clamped to 1..3, and the clamped value is also written back to the
				// character with SetYear.
				if (gakunen >= 4) {
					gakunen = 3;
					_para.SetYear(3);
				} else if (gakunen <= 0) {
					gakunen = 1;
					_para.SetYear(1);
				}
				plate.SetGakunenIcon ( gakunenIconList [gakunen - 1] );
			}

			int position = _para.mainposition;
			if (positionPlateList != null) {
				int nameplateNo = 0;
				// Maps positions to plate indices: pitcher 0, catcher 1, infield 2, outfield 3.
				// Any other value keeps index 0.
				switch (position) {
				case (int)POSITION.PITCHER:
					nameplateNo = 0;
					break;
				case (int)POSITION.CATCHER:
					nameplateNo = 1;
					break;
				case (int)POSITION.F_BASE:
				case (int)POSITION.SE_BASE:
				case (int)POSITION.TH_BASE:
				case (int)POSITION.SS:
					nameplateNo = 2;
					break;
				case (int)POSITION.L_FILD:
				case (int)POSITION.C_FILD:
				case (int)POSITION.R_FILD:
					nameplateNo = 3;
					break;
				}
				plate.SetPositionPlate (nameplateNo);
				if (namePlateList != null) {
					plate.SetNamePlate (namePlateList [nameplateNo]);
				}
			}

			if (positionIconList != null) {
				// The position icon index is clamped to 1..9 before subtracting one: position 0 →
				// icon 0 and position 12 → icon 8.
				if (position <= 0) {
					position = 1;
				} else if (position >= 10) {
					position = 9;
				}
				plate.SetPositionIcon (positionIconList [position - 1]);
			}

			if (pFChanger != null) {
				int rareNo = cGlobalData.GetRareNo (_para.rare);
				plate.SetFacePlateRare (pFChanger.GetRarePlate (rareNo), pFChanger.GetRareIcon (rareNo));
			}

			int tension = _para.tension;
			if (tensionList != null) {
				// Tension is clamped to 0..4 before it is passed to the plate.
				if (tension > 4) {
					tension = 4;
				} else if (tension < 0) {
					tension = 0;
				}
				plate.SetTensionIcon (tension);
			}

			plate.SetLevelupEffect ();

			if (_para.injury) {
				plate.DispKegaIcon (true);
			} else {
				plate.DispKegaIcon (false);
			}
		}
		
		// Without a container the plate stays at the scene root, but its scale and position are
		// still reset.
		if (resultContextObj != null) {
			inst.SafeSetParent ( resultContextObj );
		}
		inst.transform.localScale = Vector3.one;
		inst.transform.localPosition = Vector3.zero;
	}



	/// <summary>
	/// レベルアップ演出後の監督のレベルアップ
	/// （選手のレベルアップも行った場合に OKボタン押下時に呼ばれる）
	/// </summary>
	public void DispManagerLevelup()
	{
		// 監督のレベルアップ演出画面に進むので選手の表示はいったん非表示にする
		if (m_ResultSenshuObject != null)
		{
			m_ResultSenshuObject.SetActive(false);
		}

		if (m_ResultManagerObject != null)
		{
			m_ResultManagerObject.SetActive(true);
		}
	}



	/// <summary>
	/// The table has 13 rows: column 0 is used for a win and column 1 otherwise. A match index of
	/// 13 or more returns 100 whatever the win flag; match must not be negative, or the array index
	/// throws.
	/// </summary>
	public int GetBaseExp(int match, bool win)
	{
		// win matchcount
		int[,] baseExp = new int[,] {  { 100, 50 },
			{ 150, 50 },
			{ 200, 50 },
			{ 150, 50 },
			{ 300, 50 },
			{ 400, 50 },
			{ 150, 50 },
			{ 160, 50 },
			{ 170, 50 },
			{ 180, 50 },
			{ 190, 50 },
			{ 200, 50 },
			{ 210, 50 },};

		if (baseExp.GetLength(0) <= match)
		{
			return 100;
		}

		if (win)
		{
			return baseExp[match, 0];
		}
		else
		{
			return baseExp[match, 1];
		}
	}

	/// <summary>
	/// The multiplier starts at 1.0 and adds a fixed step for every counted bonus event. A player
	/// with no-hit count 0 also gets +0.05. Example: bonushit 2, bonushome 1, bonusnohit 0 → 1.0 +
	/// 0.2 + 0.3 + 0.05 ≈ 1.55, so exp 100 becomes CeilToInt(100 × ~1.55), about 155.
	/// </summary>
	public int ExpBonus(cCharactorData.Parameta para, int exp)
	{
		int result = 0;
		float bonus = 1.0f;
		if (para.bonushit > 0)
		{
			for (int i = 0; i < para.bonushit; ++i)
			{
				bonus += 0.1f;
			}
		}
		if (para.bonus2hit > 0)
		{
			for (int i = 0; i < para.bonus2hit; ++i)
			{
				bonus += 0.15f;
			}
		}
		if (para.bonus3hit > 0)
		{
			for (int i = 0; i < para.bonus3hit; ++i)
			{
				bonus += 0.2f;
			}
		}
		if (para.bonushome > 0)
		{
			for (int i = 0; i < para.bonushome; ++i)
			{
				bonus += 0.3f;
			}
		}
		if (para.bonuspoint > 0)
		{
			for (int i = 0; i < para.bonuspoint; ++i)
			{
				bonus += 0.1f;
			}
		}
		if (para.bonusout > 0)
		{
			for (int i = 0; i < para.bonusout; ++i)
			{
				bonus += 0.05f;
			}
		}
		if (para.bonusstrike > 0)
		{
			for (int i = 0; i < para.bonusstrike; ++i)
			{
				bonus += 0.1f;
			}
		}
		if (para.bonusrun > 0)
		{
			for (int i = 0; i < para.bonusrun; ++i)
			{
				bonus += 0.05f;
			}
		}
		if (para.bonusnohit == 0)
		{
			bonus += 0.05f;
		}

		result = Mathf.CeilToInt(exp * bonus);

		return result;
	}

	/// <summary>
	/// Works out break levels from GetNowBrk. Every 1000 counts as one level owed, and levels are
	/// added only when the owed count is larger than the sum of the three slot levels. Example:
	/// 5300 → 5 owed; slot levels 2+0+0 → 3 to give out. The results are written back to all three
	/// slots through UpdateBreakState.
	/// </summary>
	private void CheckBreakLvUp(cCharactorData.Parameta para)
	{
		int[] breakType = new int[3];
		int[] breakLv = new int[3];

		breakType[0] = para.typeblk1;
		breakType[1] = para.typeblk2;
		breakType[2] = para.typeblk3;

		breakLv[0] = para.lvblk1;
		breakLv[1] = para.lvblk2;
		breakLv[2] = para.lvblk3;

		int breakCount = para.GetNowBrk() / 1000;
		int breakLvCount = breakLv[0] + breakLv[1] + breakLv[2];
		if (breakCount > breakLvCount)
		{
			// 破壊力アップが発生回数に対し、実際上がっているレベルの合計が大きい時だけアップする
			int up = breakCount - breakLvCount;
			int pitchhand = para.pittingdominant;
			// An empty first slot gets a type drawn first and starts at level 1. The first slot is
			// then raised up to level 4 before any other slot gets levels.
			if (breakType[0] == 0 && up >= 1)
			{
				breakType[0] = GetBreakLottery(pitchhand);
				breakLv[0] = 1;
				up--;
			}
			while (breakLv[0] < 4 && up >= 1)
			{
				breakLv[0] += 1;
				up--;
			}
			//現実的にupが4以上になることはありえないが暫定置いておく
			int[] lv9Array = new int[3];
			// Each pass gives out one level until none are left or all three slots reach 9.
			while (up >= 1)
			{
				// 一つ目は９以下
				if (breakLv[0] + breakLv[1] + breakLv[2] + 1 >= 10)
				{
					// ９が被っているならMAXにする
					lv9Array[0] = 0;
					lv9Array[1] = 0;
					lv9Array[2] = 0;

					int count = 0;
					if (breakLv[0] < 9)
					{
						lv9Array[count] = 1;
						++count;
					}
					if (breakLv[1] < 9)
					{
						lv9Array[count] = 2;
						++count;
					}
					if (breakLv[2] < 9)
					{
						lv9Array[count] = 3;
						++count;
					}

					int rand = 0;
					if (count > 1)
					{
						rand = UnityEngine.Random.Range(0, count);
						// 空きが一箇所しかないのに２になるとかけないので場合わけ
						if (lv9Array[rand] == 3 && breakType[1] == 0)
						{
							for (int i = 0; i < lv9Array.Length; ++i)
							{
								if (lv9Array[i] == 2)
								{
									rand = i;	// これで空いている場所が２を選ぶ
									break;
								}
							}
						}
					}
					else
					{
						rand = 0;
					}

					if (lv9Array[rand] == 1)
					{
						breakLv[0] += 1;
					}
					if (lv9Array[rand] == 2)
					{
						if (breakType[1] == 0)
						{
							BreakTypeSet(1, pitchhand, breakType);
						}
						breakLv[1] += 1;
					}
					if (lv9Array[rand] == 3)
					{
						if (breakType[2] == 0)
						{
							BreakTypeSet(2, pitchhand, breakType);
						}
						breakLv[2]++;
					}
				}
				else if (breakLv[0] >= 9)
				{
					// 一つ目がMAXの時は２つ目にする
					if (breakType[1] == 0)
					{
						BreakTypeSet(1, pitchhand, breakType);
					}
					breakLv[1] += 1;
				}
				else if (UnityEngine.Random.Range(0, 2) == 0)
				{
					// 確率で二つ目にするか、３つ目にするか、一つ目を９にするか
					if (breakType[1] == 0)
					{
						BreakTypeSet(1, pitchhand, breakType);
					}
					breakLv[1] += 1;
				}
				else
				{
					breakLv[0] += 1;
				}
				up--;
				if (breakLv[0] >= 9 && breakLv[1] >= 9 && breakLv[2] >= 9)
				{
					break;
				}
			}
			para.UpdateBreakState(0, breakType[0], breakLv[0]);
			para.UpdateBreakState(1, breakType[1], breakLv[1]);
			para.UpdateBreakState(2, breakType[2], breakLv[2]);
		}
	}

	/// <summary>
	/// Draws uniformly from a ten-entry table in which repeated values are more likely. For
	/// pitchhand 0 the value 1 comes up 3 times in 10. Any non-zero hand uses the second table.
	/// </summary>
	private int GetBreakLottery(int pitchhand)
	{
		int[] breakLottery;
		if (pitchhand == 0)
		{
			breakLottery = new int[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 6 };
		}
		else
		{
			breakLottery = new int[] { 1, 1, 1, 2, 2, 2, 3, 3, 5, 6 };
		}
		int rand = UnityEngine.Random.Range(0, breakLottery.Length);
		return breakLottery[rand];
	}

	/// <summary>
	/// Mode n checks whether _break already sits in any of slots 0..n; any other mode returns
	/// false.
	/// </summary>
	private bool CheckBreak(int mode, int _break, int[] blktype)
	{
		if (mode == 0)
		{
			if (blktype[0] == _break)
			{
				return true;
			}
		}
		else if (mode == 1)
		{
			if (blktype[0] == _break || blktype[1] == _break)
			{
				return true;
			}
		}
		else if (mode == 2)
		{
			if (blktype[0] == _break || blktype[1] == _break || blktype[2] == _break)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Keeps drawing until the new type differs from every earlier slot: slot 2 must differ from
	/// slot 1, and slot 3 must differ from slots 1 and 2.
	/// </summary>
	private void BreakTypeSet(int mode, int pitchhand, int[] blktype)
	{
		if (mode == 1) //２つ目に変化を入れる
		{
			while (true)
			{
				int next = GetBreakLottery(pitchhand);
				if (!CheckBreak(0, next, blktype))
				{
					blktype[1] = next;
					break;
				}
			}
		}
		else if (mode == 2) //３つ目に変化を入れる
		{
			while (true)
			{
				int next = GetBreakLottery(pitchhand);
				if (!CheckBreak(1, next, blktype))
				{
					blktype[2] = next;
					break;
				}
			}
		}
	}



	///////////////////////////////////////////////////////////////
	// EVENT NOTIFY
	///////////////////////////////////////////////////////////////
	public void ConnectSuccess( cServerConnectManager.cReceiveClubGameEnd resData )
	{
		// MatchResult must run before the else-if, because that branch reads the managerLvUpFlag
		// it sets. If players rose, the player panel opens first. If only managers rose, the
		// manager panel opens directly. With no level-ups, OnCheckResultPop(false) saves and
		// leaves at once.
		bool lvUpFlg = false;

		if (resData != null)
		{
			if (MatchResult(resData.results) > 0)
			{
				lvUpFlg = true;

				if (m_BGObject != null)
				{
					m_BGObject.SetActive(true);
				}
				if (m_PopUpObject != null)
				{
					m_PopUpObject.SetActive(true);
				}
				if (m_ResultSenshuObject != null)
				{
					m_ResultSenshuObject.SetActive(true);
				}
				if (m_ResultManagerObject != null)
				{
					m_ResultManagerObject.SetActive(false);
				}

				cSystem.AudioMgr.Play("Sound/Prefab/JIN_025", cAudioManager.eSoundType.SE);
			}
			else if( managerLvUpFlag > 0 )
			{
				lvUpFlg = true;

				if (m_BGObject != null)
				{
					m_BGObject.SetActive(true);
				}
				if (m_PopUpObject != null)
				{
					m_PopUpObject.SetActive(true);
				}
				if (m_ResultSenshuObject != null)
				{
					m_ResultSenshuObject.SetActive(false);
				}
				if (m_ResultManagerObject != null)
				{
					m_ResultManagerObject.SetActive(true);
				}

				cSystem.AudioMgr.Play("Sound/Prefab/JIN_025", cAudioManager.eSoundType.SE);
			}

			//資金表示
			cGlobalData.kifuMoney = resData.results.money;
		}

		// The connecting overlay is hidden in every case, including a null reply.
		if (m_NowConnectObj != null)
		{
			m_NowConnectObj.SetActive(false);
		}

		OnCheckResultPop(lvUpFlg);
	}

	public void ConnectFailed()
	{
	}


	// クラブ情報更新開始
	public void ClubSaveConnectStart()
	{
		// ローカル保存の変更
		cGlobalData.eventAfterNum = 0;
		// The event counter is cleared and saved locally before the request. The ClubDataSave
		// reply in Notify only calls OnGotoResult.
		cGlobalData.SaveUserData();

		cSystem.ServerMgr.Connect_ClubDataSave(this);
	}

	// クラブ対戦勝敗送信開始
	public void GameEndConnectStart()
	{
		// チュートリアルの時は対戦結果数はカウントしない
		if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_SHIAI_VS_END)
		{
			// The tutorial match clears the saved game data and goes straight to the
			// save-and-leave path without sending anything.
			cGlobalData.GameSaveData = string.Empty;

			// TEAM情報　保存　送信を全てスキップ
			OnCheckResultPop(false);
			return;
		}


		// Stays Error when shiaiResult is 0, for example after OnEnable cleared it.
		Library.Common.telvarenDefine.eWingFlag win = Library.Common.telvarenDefine.eWingFlag.Error;
		switch (cGlobalData.shiaiResult)
		{
			case 1:
				win = Library.Common.telvarenDefine.eWingFlag.Win;
				break;

			case 2:
				win = Library.Common.telvarenDefine.eWingFlag.Lose;
				break;

			case 3:
				win = Library.Common.telvarenDefine.eWingFlag.Draw;
				break;
		}

		// 出場選手情報
		List<cServerConnectManager.cSendClubGameEnd.cClubBallPlayersInfo> player = null;


		player = new List<cServerConnectManager.cSendClubGameEnd.cClubBallPlayersInfo> ();
		// Empty order slots (charactorid 0) are skipped. Batting order 0..8 is always sent. Higher
		// entries are sent only when changeflg is false, so a slot with order 10 and changeflg
		// true is left out.
		for (int i = 0; i < cGlobalData.gameTeamData [0].order.Length; i++) {
			if (cGlobalData.gameTeamData [0].order [i].charactorid != 0) {
				bool	flg = false;
				if (cGlobalData.gameTeamData [0].order [i].battingorder <= 8) {
					flg = true;
				} else if (!cGlobalData.gameTeamData [0].order [i].changeflg) {
					flg = true;
				}

				// 出場選手なら対象
				if (flg) {
					cCharactorData.Parameta para = cGlobalData.gameTeamData [0].GetCheckID (cGlobalData.gameTeamData [0].order [i].charactorid);
					if (para != null) {
						player.Add (SetCharactorParam (para));
					}
				}
			}
		}

		//ゲーム終了送信
		if (cGlobalData.nowplayGameType == 0)
		{
			// The club game end sends the shiaiResult-based flag and team kiai.
			cSystem.ServerMgr.Connect_ClubGameEnd(this, win, player.ToArray(), cGlobalData.gameTeamData[0].kiai, 0 );
		}
		else
		{
			// The big-league path sends the saved BattleResult and the scores from the player's
			// side. Example: player batting second with scoreall [2,5] → playerScore 5, enemyScore
			// 2.
			int playerScore = 0;
			int enemyScore = 0;
			if ( m_GameMain.m_PlayerTeam == 0 )
			{
				playerScore = m_GameResult.scoreall[0];
				enemyScore = m_GameResult.scoreall[1];
			}
			else
			{
				playerScore = m_GameResult.scoreall[1];
				enemyScore = m_GameResult.scoreall[0];
			}
			cSystem.ServerMgr.Connect_BigLeagueGameEnd(this, cSystem.PrefMgr.SaveData.BattleResult, playerScore, enemyScore, cServerConnectManager.cBigLeagueGameStartPlayerInfo.CreateArray(player.ToArray()) );
		}

		// Change flags are cleared only after the request is built, because the loop above reads
		// them.
		cGlobalData.gameTeamData[0].ChangeFlgdAllReset();
	}


	/// <summary>
	/// Copies this match's counts and bonus counters into the send record; a null parameter gives a
	/// record with default field values.
	/// </summary>
	private cServerConnectManager.cSendClubGameEnd.cClubBallPlayersInfo SetCharactorParam(cCharactorData.Parameta para)
	{
		cServerConnectManager.cSendClubGameEnd.cClubBallPlayersInfo	ret = new cServerConnectManager.cSendClubGameEnd.cClubBallPlayersInfo ();

		if (para != null)
		{
			ret.id = para.id;
			ret.nowbatscount = para.nowbatscount;
			ret.nowpitchcount = para.nowpitchcount;
			ret.nowhitcount = para.nowhitcount;
			ret.nowearnedrun = para.nowearnedrun;
			ret.nowhomeruncount = para.nowhomeruncount;
			ret.bonushit = para.bonushit;
			ret.bonus2hit = para.bonus2hit;
			ret.bonus3hit = para.bonus3hit;
			ret.bonushome = para.bonushome;
			ret.bonuspoint = para.bonuspoint;
			ret.bonusout = para.bonusout;
			ret.bonusstrike = para.bonusstrike;
			ret.bonusrun = para.bonusrun;
			ret.bonusnohit = para.bonusnohit;
		}

		return ret;
	}



	//---------------------------------------------------------------------
	/// <summary>
	/// 外部情報の　通知
	/// </summary>
	/// <param name="_subject"></param>
	public override bool Notify( cMonoBehaviourEx subject ) {
		// Each entry's Argument[0] is the connection type and Argument[1] the reply payload for
		// finished connections.
		if ( subject && subject.SubjectData != null ) {
			for ( int i = 0; i < subject.SubjectData.Count(); ++i ) {
				switch ( subject.SubjectData[ i ].Command ) {
					case telvarenDefine.eSendType.ConnectFinished: {
						var	id = ( cServerConnectManager.eConnectType )( int )subject.SubjectData[ i ].Argument[ 0 ];
						switch ( id ) {
							case cServerConnectManager.eConnectType.ClubGameEnd: {
								// 展開中は非表示
								m_GameMain.OnGotoResult();

								// The saved in-progress game is cleared before the result is
								// handled.
								cGlobalData.GameSaveData = string.Empty;

								cServerConnectManager.cReceiveClubGameEnd    resData = subject.SubjectData[ i ].Argument[ 1 ] as cServerConnectManager.cReceiveClubGameEnd;
								ConnectSuccess( resData );
							}
							break;

							case cServerConnectManager.eConnectType.ClubDataSave:
								// 展開中は非表示
								m_GameMain.OnGotoResult();
								break;

							case cServerConnectManager.eConnectType.BigLeagueGameEnd: {

								cGlobalData.GameSaveData = string.Empty;
								// 展開中は非表示
								cExtensions.SafeSetActivate( m_NowConnectObj, false );

								cServerConnectManager.cReceiveBigLeagueGameEnd    resData = subject.SubjectData[ i ].Argument[ 1 ] as cServerConnectManager.cReceiveBigLeagueGameEnd;
								// A non-zero timeup_flag marks the big-league match as TimeUp and
								// shows a one-button popup. Flags 1 and 3 show the same text, and
								// any other non-zero value leaves the body unset. Without a popup
								// the code goes straight to BigLeague.
								if ( resData.results.timeup_flag != 0 )
								{
									//試合結果　TIMEUPに変更
									cSystem.PrefMgr.SaveData.BattleResult = telvarenDefine.eWingFlag.TimeUp;

									var isOk = false;
									var	popup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();	// テキトーにポップアップを生成
									if( popup == null )
									{
										// 展開中は非表示
										m_GameMain.OnGotoResult();

										// BIGリーグポップ
										GotoBigLeague();
									}
									else
									{
										// ビッグリーグのポップを開く
										popup.IsManualHeightChange							= false;
										popup.PopType										= cPopup.ePopType.ScaleFade;
										popup.SetEnable( cPopup.eAccessType.Caption | cPopup.eAccessType.Body | cPopup.eAccessType.Right, true );
										popup.SetEnable( cPopup.eAccessType.Left, false );
										popup.SetEnableUnique( true, 0 );
										popup.SetMessage( cPopup.eAccessType.Caption, "有効期限切れ" );
										if( resData.results.timeup_flag == 1 )
										{
											popup.SetMessage( cPopup.eAccessType.Body, "制限時間を超えたため\n無効試合となりました" );
										}
										else if( resData.results.timeup_flag == 2 )
										{
											popup.SetMessage( cPopup.eAccessType.Body, "日付（4時）が変わったため\n無効試合となりました" );
										}
										else if( resData.results.timeup_flag == 3 )
										{
											popup.SetMessage( cPopup.eAccessType.Body, "制限時間を超えたため\n無効試合となりました" );
										}
										popup.SetMessage( cPopup.eAccessType.Right, "OK" );
										// Moving to BigLeague waits until the player taps OK.
										popup.SetEventClickedClose( cPopup.eButtonType.Right, new UnityEngine.Events.UnityAction(() => {
											// 展開中は非表示
											m_GameMain.OnGotoResult();

											// BIGリーグポップ
											GotoBigLeague();
										} ));
										popup.Open();
									}
								}
								else
								{
									// 展開中は非表示
									m_GameMain.OnGotoResult();

									// BIGリーグポップ
									GotoBigLeague();
								}

								// セーブしたいので応急的に。
								cSystem.PrefMgr.Save();
							}
							break;
						}
					}
					break;



					case telvarenDefine.eSendType.ConnectError: {
						var	id = ( cServerConnectManager.eConnectType )( int )subject.SubjectData[ i ].Argument[ 0 ];
						switch ( id ) {
							case cServerConnectManager.eConnectType.ClubGameEnd:
								break;
						}
					}
					break;
				}
			}
		}
		// After the commands are handled, a connection error found by CheckNotifyConnectError
		// makes Notify return false without calling the base handler.
		if ( !telvarenUtility.CheckNotifyConnectError( subject, null, false, null, null ) )
		{
			return	false;
		}


		return	base.Notify( subject );
	}

}
