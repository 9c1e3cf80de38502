/*
 * Drives one lobby screen through a PlayMaker FSM: public OnXxx methods are entry points, and the
 * class answers with FSM events such as GOTO, TRANSITION, BACK, SWITCH_1 and SWITCH_2. CreatePlate
 * rebuilds one set of player and manager plate lists for four uses, chosen by which of
 * cardModeFlg, tenbuModeFlg, kyoukaModeFlg and soshituModeFlg an init method set; when more than
 * one is set, tenbu wins over kyouka and kyouka over soshitu. Plate taps come back through
 * OnSelectBuinCheck, OnNyubuSelect and OnNyubuManagerSelect, which fill the selection lists that
 * OnTenbuButtonPush hands on or sends to the server. Update runs a frame-counted buildup
 * animation, deferred tenbu steps and sort-popup polling, and Notify stores server replies and
 * advances the flow. Call OnKyoukaModeBase or OnKyoukaModeSozai before OnKyoukaShidouInit, and end
 * a mode with its OnXxxModeEnd, because init methods never clear the other flags.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using System;
using System.Linq;
using Library.Common;

/// <summary>
/// 学生寮メインコントローラー
/// </summary>

public class cGakuseiPelvetorController : cMonoBehaviourEx
{
	//-----Unityで設定するオブジェクト群------
	/// <summary>UnitySceneLobbyオブジェクト</summary>
	[SerializeField] private cSceneLobby sceneLobby;

	/// <summary>制御シナリオを動かすFSMオブジェクト</summary>
	[SerializeField] private PlayMakerFSM playmakerFSM;

	/// <summary>伝言テキスト再生オブジェクト</summary>
	[SerializeField] private GameObject textEventObj;
	/// <summary>
	/// Set in Awake from textEventObj, or lazily in OnTipsScriptStart; it stays null when
	/// textEventObj is unassigned or lacks the component, and OnTipsScriptStart then skips the
	/// script but still starts the BGM.
	/// </summary>
	private cAdvScriptPlayer scriptPlayer;

	/// <summary>画像リスト</summary>
	[SerializeField] private Sprite[] sprList;

	/// <summary>顔画像等の画像差し替え処理に使用する</summary>
	[Header( "顔画像等の画像差し替え処理に使用する" )]
	[SerializeField] private cFacePlateSpriteChanger m_FChanger;

	/// <summary>画像リスト：学年の文字画像</summary>
	[Header( "画像リスト：学年の文字画像" )]
	[SerializeField] private Sprite[] gakunenSprList;

	/// <summary>選手ウィンドウオブジェクト</summary>
	[Header( "選手ウィンドウオブジェクト" )]
	[SerializeField] private GameObject senshuBase;

	/// <summary>マネージャーウィンドウオブジェクト</summary>
	[Header( "マネージャーウィンドウオブジェクト" )]
	[SerializeField] private GameObject managerBase;

	/// <summary>選手タブオブジェクト</summary>
	[Header( "選手タブオブジェクト" )]
	[SerializeField] private GameObject senshuTabObj;

	/// <summary>マネージャータブオブジェクト</summary>
	[Header( "マネージャータブオブジェクト" )]
	[SerializeField] private GameObject managerTabObj;

	/// <summary>選手タブオブジェクト:タブ無しウィンドウ</summary>
	[Header( "選手タブオブジェクト:タブ無しウィンドウ" )]
	[SerializeField] private GameObject senshuWindowObj;

	/// <summary>選手一覧を表示するための親オブジェクト</summary>
	[Header( "選手一覧を表示するための親オブジェクト" )]
	[SerializeField] private GameObject senshuParent;

	/// <summary>マネージャー一覧を表示するための親オブジェクト</summary>
	[Header( "マネージャー一覧を表示するための親オブジェクト" )]
	[SerializeField] private GameObject managerParent;

	/// <summary>選手一覧の表示（詳細画面と切り替えに使用）</summary>
	[Header( "選手一覧の表示（詳細画面と切り替えに使用）" )]
	[SerializeField] private GameObject itiranBaseObj;

	/// <summary>詳細画面の表示（選手一覧と切り替えに使用）</summary>
	[Header( "詳細画面の表示（選手一覧と切り替えに使用）" )]
	[SerializeField] private GameObject shousaiBaseObj;

	/// <summary>部員詳細コントローラー</summary>
	private cPelvetorBuinShousai buinShousai;

	/// <summary>詳細画面:選手の詳細を表示</summary>
	[Header( "詳細画面:選手の詳細を表示" )]
	[SerializeField] private GameObject shousaiSenshuObj;

	/// <summary>詳細画面:マネージャーの詳細を表示</summary>
	[Header( "詳細画面:マネージャーの詳細を表示" )]
	[SerializeField] private GameObject shousaiManagerObj;

	/// <summary>詳細画面:マネージャーの詳細を表示</summary>
	[Header( "詳細画面:マネージャーの詳細を表示" )]
	[SerializeField] private GameObject myManagerButtonObj;

	/// <summary>モデルロード</summary>
	private cModelLoad m_modelLoad;

	/// <summary>顔オブジェクト</summary>
	private GameObject m_SenshuFaceObj;

	/// <summary>3D表示するモデル親オブジェクト</summary>
	[Header( "詳細画面:選手の３Dモデル表示" )]
	[SerializeField] private GameObject m_SenshuHyoujiObj;

	/// <summary>3D表示するモデル用カメラ親オブジェクト</summary>
	[Header( "詳細画面:選手の３Dモデル表示カメラ" )]
	[SerializeField] private GameObject m_SenshuHyoujiCameraObj;

	/// <summary>長押し示唆オブジェクト</summary>
	[Header( "長押し示唆オブジェクト" )]
	[SerializeField] private GameObject nagaosiSisaObj;

	/// <summary>並べ替えボタンオブジェクト</summary>
	[Header( "並べ替えボタンオブジェクト" )]
	[SerializeField] private GameObject buttonNarabikae;

	/// <summary>登録枠追加ボタンオブジェクト</summary>
	[Header( "登録枠追加ボタンオブジェクト" )]
	[SerializeField] private cButtonTouchEffect buttonTuika;

	/// <summary>スクロールバーの制御(0=選手,1=マネ一覧,2=ポップアップ)</summary>
	[Header( "スクロールバーの制御" )]
	[SerializeField] private ScrollRect[] scrollbarList;

	/// <summary>並び替えポップアップ</summary>
	[Header( "並び替えポップアップ" )]
	[SerializeField] private GameObject sortObj;

	/// <summary>並び替えポップアップの制御</summary>
	[Header( "並び替えポップアップの制御" )]
	[SerializeField] private cPelvetorNarabikae narabikaeCtrl;

	/// <summary>表示する選手のプレートが無い場合の文字</summary>
	[Header( "表示する選手のプレートが無い場合の文字" )]
	[SerializeField] private GameObject noSenshuTextObj;

	/// <summary>表示する選手のプレートが無い場合の文字:強化・素質画面用</summary>
	[Header( "表示する選手のプレートが無い場合の文字:強化・素質画面用" )]
	[SerializeField] private GameObject noSenshuTextObjSingle;

	/// <summary>登録枠追加ポップアップ</summary>
	[Header( "登録枠追加ポップアップ" )]
	[SerializeField] private cPopupController m_WakuAddPopup;

	/// <summary>登録枠追加成功ポップアップ</summary>
	[Header( "登録枠追加成功ポップアップ" )]
	[SerializeField] private cPopupController m_WakuAddOkPopup;

	/// <summary>決定ボタンの有効判定</summary>
	[Header( "決定ボタンの有効判定" )]
	[SerializeField] private cButtonTouchEffect m_KetteiTouch;

	/// <summary>転部カードポップアップ</summary>
	[Header( "転部カードポップアップ" )]
	[SerializeField] private cPopupController m_TenbuPopup;

	/// <summary>転部ポップアップのR以上警告文オブジェクト</summary>
	[Header( "転部ポップアップのR以上警告文オブジェクト" )]
	[SerializeField] private GameObject warningTextObj;

	/// <summary>転部ポップアップのカードプレート親オブジェクト</summary>
	[Header( "転部ポップアップのカードプレート親オブジェクト" )]
	[SerializeField] private GameObject platePopupParent;

	/// <summary>転部ポップアップのスクロールバーの制御</summary>
	[Header( "転部ポップアップのスクロールバーの制御" )]
	[SerializeField] private ScrollRect tenbuPopupScrollbar;

	/// <summary>転部画面:選択人数等のオブジェクト</summary>
	[Header( "転部画面:選択人数等のオブジェクト" )]
	[SerializeField] private GameObject[] tenbuOnObject;

	/// <summary>転部画面:選択人数等の文字オブジェクト</summary>
	[Header( "転部画面:選択人数等の文字オブジェクト" )]
	[SerializeField] private Text[] m_SelectBuyText;

	/// <summary>人数枠オブジェクト</summary>
	[Header( "人数枠オブジェクト" )]
	[SerializeField] private GameObject tourokuNinzuObj;

	/// <summary>人数文字テキスト</summary>
	[Header( "人数文字テキスト" )]
	[SerializeField] private Text tourokuNinzuText;

	/// <summary>詳細画面のロックボタン</summary>
	[Header( "詳細画面のロックボタン" )]
	[SerializeField] private GameObject[] buttonProLock;

	/// <summary>画面タイトルオブジェクト</summary>
	[Header( "画面タイトルオブジェクト" )]
	[SerializeField] private GameObject[] titleObject;

	/// <summary>ボタンオブジェクト</summary>
	[Header( "ボタンオブジェクト" )]
	[SerializeField] private GameObject[] buttonObject;

	/// <summary>強化指導画面のコントロール</summary>
	[Header( "強化指導画面のコントロール" )]
	[SerializeField] private cKyoukaShidouController m_KyoukaControl;

	/// <summary>「強化する部員を選択してください」</summary>
	[Header( "「強化する部員を選択してください」" )]
	[SerializeField] private GameObject kyoukaBuinObj;

	/// <summary>選択人数表示オブジェクト</summary>
	[Header( "選択人数表示オブジェクト" )]
	[SerializeField] private GameObject kyoukaNinzuObj;

	/// <summary>人数文字テキスト</summary>
	[Header( "人数文字テキスト" )]
	[SerializeField] private Text kyoukaSozaiNinzuText;

	/// <summary>強化演出アニメのホワイトアウト処理</summary>
	[Header( "強化演出アニメのホワイトアウト処理" )]
	[SerializeField] private Image whiteImg;

	/// <summary>強化演出アニメのホワイトアウト用オブジェ</summary>
	[Header( "強化演出アニメのホワイトアウト用オブジェ" )]
	[SerializeField] private GameObject whiteObj;

	/// <summary>強化演出のキャラモデルを移動させる為に用意</summary>
	[Header( "強化演出のキャラモデルを移動させる為に用意" )]
	[SerializeField] private GameObject m_BuildupModelObj;
	/// <summary>
	/// Prefers the inspector reference and searches the scene path only while it is empty; a found
	/// object is written back into m_BuildupModelObj, so the search runs once.
	/// UpdateGachaAnimeWhite moves this object to x = 2.4 when the whiteout peaks, and both
	/// OnStartBuildup methods put it back at x = 0.
	/// </summary>
	private GameObject pBuildupModelObj
	{
		get
		{
			if ( m_BuildupModelObj == null )
			{
				m_BuildupModelObj = GameObject.Find( "SceneLobby/Variable/BuildUpAnime/BuildUpAnimeBase/001" );
			}
			return m_BuildupModelObj;
		}
	}

	/// <summary>強化結果表示オブジェクト</summary>
	[Header( "強化結果表示オブジェクト" )]
	[SerializeField] private GameObject buildupResultObj;

	/// <summary>強化結果表示コントロール</summary>
	[Header( "強化結果表示コントロール" )]
	[SerializeField] private cKyoukaResultController buildupResultCtrl;

	/// <summary>素質開花面のコントロール</summary>
	[Header( "素質開花面のコントロール" )]
	[SerializeField] private cSoshituKaikaController m_SoshituControl;

	/// <summary>「素質開花する部員を選択してください」</summary>
	[Header( "「素質開花する部員を選択してください」" )]
	[SerializeField] private GameObject kaikaBuinObj;

	/// <summary>モーションエディットボタン</summary>
	[Header( "モーションエディットボタン" )]
	[SerializeField] private GameObject m_MotionButton;

	/// <summary>強化指導、素質開花のチュートリアル画面</summary>
	[Header( "強化指導、素質開花のチュートリアル画面" )]
	[SerializeField] private GameObject m_PelvetorTutoObj;
	private cPelvetorTutorialController m_PelvetorTutoCtrl;
	/// <summary>
	/// Resolves the tutorial component only once m_PelvetorTutoObj is assigned; SwitchHelp cases 3
	/// and 4 use it to pick tutorial start mode 0 or 1.
	/// </summary>
	private cPelvetorTutorialController pPelvetorTutoCtrl
	{
		get
		{
			if ( m_PelvetorTutoCtrl == null && m_PelvetorTutoObj != null )
			{
				m_PelvetorTutoCtrl = m_PelvetorTutoObj.GetComponent<cPelvetorTutorialController>();
			}
			return m_PelvetorTutoCtrl;
		}
	}

	/// <summary>
	/// Looks up the root SceneLobby object by name only when the inspector field is empty and
	/// caches the component in sceneLobby, so later reads are plain field reads. pTutorialModeObj,
	/// pModelLoad, OK_PressGotoShop and the ItemList reply in Notify all go through this property.
	/// </summary>
	private cSceneLobby pSceneLobby
	{
		get
		{
			if ( sceneLobby == null )
			{
				GameObject obj = GameObject.Find( "SceneLobby" );
				sceneLobby = obj.GetComponent<cSceneLobby>();
			}

			return sceneLobby;
		}
	}

	// ヘッダースクリプト
	private cHeaderUi m_HeaderUi;
	/// <summary>
	/// While the header object is absent the cache stays null, so each access repeats the
	/// GameObject.Find until the object appears.
	/// </summary>
	public cHeaderUi pHeaderUI
	{
		get
		{
			if ( m_HeaderUi == null )
			{
				GameObject obj = GameObject.Find( "SceneLobby/Constant/UpperUI/Panel/Upper_UI/UI_HeaderMain" );
				if ( obj != null )
				{
					m_HeaderUi = obj.GetComponent<cHeaderUi>();
				}
			}
			return m_HeaderUi;
		}
	}

	// チュートリアル用スクリプト
	private GameObject m_TutorialModeObj;
	private cTutorialModeController m_TutorialModeCtrl;
	/// <summary>
	/// The tutorial controller sits on whatever GameObject the lobby's own PlayMakerFSM holds in
	/// its TutorialModeController variable, so it resolves only after that FSM variable has been
	/// filled.
	/// </summary>
	private cTutorialModeController pTutorialModeCtrl
	{
		get
		{
			if ( m_TutorialModeCtrl == null && pTutorialModeObj != null )
			{
				m_TutorialModeCtrl = pTutorialModeObj.GetComponent<cTutorialModeController>();
			}
			return m_TutorialModeCtrl;
		}
	}
	private GameObject pTutorialModeObj
	{
		get
		{
			if ( m_TutorialModeObj == null )
			{
				PlayMakerFSM tutorialModeFSM = pSceneLobby.GetComponent<PlayMakerFSM>();
				if ( tutorialModeFSM != null )
				{
					// Value is the object the FSM variable points at; it is cached on the first
					// non-null read, so a later change of the FSM variable is not seen here.
					FsmGameObject fsmPelvetorControl = tutorialModeFSM.FsmVariables.GetFsmGameObject( "TutorialModeController" );
					m_TutorialModeObj = fsmPelvetorControl.Value;
				}
			}
			return m_TutorialModeObj;
		}
	}
	private cPopupController m_TenbuResultPopup;
	/// <summary>
	/// Popup that Update uses to announce the tenbu result with the amount m_Gz; found once by path
	/// and cached.
	/// </summary>
	private cPopupController pTenbuResultPop
	{
		get
		{
			if ( m_TenbuResultPopup == null )
			{
				GameObject obj = GameObject.Find( "SceneLobby/Constant/Other/OrderSavePopup" );
				if ( obj != null )
				{
					m_TenbuResultPopup = obj.GetComponent<cPopupController>();
				}
			}
			return m_TenbuResultPopup;
		}
	}

	// 寮TOPの会話表示オブジェクト
	private GameObject m_PelvetorAdvTatie;
	private GameObject m_PelvetorAdvWindow;
	private GameObject m_PelvetorAdvLog;
	/// <summary>
	/// The tatie, text window and log objects are hidden by SwitchHelp case 0 while the top-screen
	/// tutorial runs and shown again by TutorialModePelvetorTopEnd; each path is searched until it
	/// is found.
	/// </summary>
	private GameObject pPelvetorAdvTatie
	{
		get
		{
			if ( m_PelvetorAdvTatie == null )
			{
				m_PelvetorAdvTatie = GameObject.Find( "SceneLobby/Variable/GakuseiPelvetor/PelvetorMainController/PelvetorTopObj/PelvetorTopEventController/TatieOyaObj" );
			}
			return m_PelvetorAdvTatie;
		}
	}
	private GameObject pPelvetorAdvWindow
	{
		get
		{
			if ( m_PelvetorAdvWindow == null )
			{
				m_PelvetorAdvWindow = GameObject.Find( "SceneLobby/Variable/GakuseiPelvetor/PelvetorMainController/PelvetorTopObj/PelvetorTopEventController/TextWindow" );
			}
			return m_PelvetorAdvWindow;
		}
	}
	private GameObject pPelvetorAdvLog
	{
		get
		{
			if ( m_PelvetorAdvLog == null )
			{
				m_PelvetorAdvLog = GameObject.Find( "SceneLobby/Variable/GakuseiPelvetor/PelvetorMainController/PelvetorTopObj/PelvetorTopEventController/TrainingEventButtonLog" );
			}
			return m_PelvetorAdvLog;
		}
	}

	// 詳細画面の表示オブジェクト
	private GameObject pSenshuFaceObj
	{
		get
		{
			// Unlike the other fallbacks, this one searches relative to this controller's own
			// transform, so the path depends on the controller's child hierarchy, not the scene
			// root; OnDispShousaiSenshu hides it while the 3D model is shown.
			if ( m_SenshuFaceObj == null )
			{
				Transform face = transform.FindChild( "ShousaiObject/SenshuShousaiBaseObj/SenshFaceImage" );
				if ( face != null )
				{
					m_SenshuFaceObj = face.gameObject;
				}
			}
			return m_SenshuFaceObj;
		}
	}
	private GameObject pSenshuHyoujiObj
	{
		get
		{
			// Searched only when the inspector reference is empty; this is the parent under which
			// OnDispShousaiSenshu and OnUnitEditDuntUseActive place the loaded model after
			// destroying its previous children.
			if ( m_SenshuHyoujiObj == null )
			{
				GameObject obj = GameObject.Find( "SceneLobby/Variable/BuinShousaiSenshuHyouji/SetObj" );
				if ( obj != null )
				{
					m_SenshuHyoujiObj = obj;
				}
			}
			return m_SenshuHyoujiObj;
		}
	}
	private GameObject pSenshuHyoujiCameraObj
	{
		get
		{
			// Camera root for the 3D detail view; shown with the model and hidden again by
			// OnBackButtonPush and OnMotionEditDuntUseDisable.
			if ( m_SenshuHyoujiCameraObj == null )
			{
				GameObject obj = GameObject.Find( "SceneLobby/Variable/BuinCameraBase" );
				if ( obj != null )
				{
					m_SenshuHyoujiCameraObj = obj;
				}
			}
			return m_SenshuHyoujiCameraObj;
		}
	}
	private cModelLoad pModelLoad
	{
		get
		{
			if ( m_modelLoad == null )
			{
				// Searched under the lobby's transform by relative path; when it is not found, the
				// detail views show the empty model parent without loading a model.
				Transform load = pSceneLobby.transform.FindChild( "Variable/GachaAnime/ModelLoad" );
				if ( load != null )
				{
					m_modelLoad = load.GetComponent<cModelLoad>();
				}
			}
			return m_modelLoad;
		}
	}

	//-------------------------------------

	// 一覧・詳細の定数
	/// <summary>選手一覧モード</summary>
	private readonly int SUBMODE_ITIRAN_SENSHU = 0;
	/// <summary>マネージャー一覧モード</summary>
	private readonly int SUBMODE_ITIRAN_MANAGER = 1;
	/// <summary>選手詳細モード</summary>
	private readonly int SUBMODE_SHOUSAI_SENSHU = 10;
	/// <summary>マネージャー詳細モード</summary>
	private readonly int SUBMODE_SHOUSAI_MANAGER = 11;

	/// <summary>選手タブ番号</summary>
	private readonly int TAB_SENSHU = 0;
	/// <summary>マネージャータブ番号</summary>
	private readonly int TAB_MANAGER = 1;

	/// <summary>強化指導のモード：素材部員選出を行う</summary>
	private readonly int KYOUKA_SOZAI = 1;
	/// <summary>強化指導のモード：基盤部員選出を行う</summary>
	private readonly int KYOUKA_BASE = 0;

	/// <summary>強化演出アニメのモード</summary>
	private readonly int MODE_NOMAL = 0;
	/// <summary>
	/// Buildup animation states kept in m_SubMode: Update moves 1 to 2 after BUILDUP_ANIME_WAIT
	/// frames, UpdateGachaAnimeWhite moves 2 to 3 and 3 to 4, and AnimeClose returns 4 to
	/// MODE_NOMAL. Values 11 to 14 repeat that sequence for the soshitu animation, selected by
	/// passing flg true to UpdateGachaAnimeWhite.
	/// </summary>
	private readonly int MODE_BUILDUP_ANIME_PLAY = 1;
	private readonly int MODE_BUILDUP_ANIME_RESULT_FINISH = 2;
	private readonly int MODE_BUILDUP_RESULT_PRE = 3;
	private readonly int MODE_BUILDUP_RESULT = 4;

	private readonly int MODE_BUILDUP_S_ANIME_PLAY = 11;
	private readonly int MODE_BUILDUP_S_ANIME_RESULT_FINISH = 12;
	private readonly int MODE_BUILDUP_S_RESULT_PRE = 13;
	private readonly int MODE_BUILDUP_S_RESULT = 14;

	/// <summary>
	/// Frame count for the play states: Update calls AnimeSEPlay with counts 0 through 89 and then
	/// starts the whiteout, so the timing follows the frame rate, not seconds.
	/// </summary>
	private readonly int BUILDUP_ANIME_WAIT = 90;
	private readonly int BUILDUP_ANIME_WHITEOUT = 10;

	// 転部の部員情報
	private List<cCharactorData.Parameta> tenbuSensyuCharDataTbl = new List<cCharactorData.Parameta>();
	/// <summary>
	/// Selection buffers shared by the tenbu, kyouka and soshitu modes: plate taps add and remove
	/// entries through OnNyubuSelect and OnNyubuManagerSelect, InitCommon clears them, and
	/// OnTenbuButtonPush or TenbuResult consumes them. Entries are references taken from
	/// cGlobalData's box lists.
	/// </summary>
	private List<cManagerCharData.Parameta> tenbuManagerCharDataTbl = new List<cManagerCharData.Parameta>();

	// 転部コーチ情報
	private List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo> selectedCoachTbl = new List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo>();

	// 強化指導の時「闇のコーチ」
	public List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo> m_ReceiveCoachList = new List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo>();

	/// <summary>
	/// Holds TAB_SENSHU, TAB_MANAGER, or -1; each init sets -1 just before SetSenshuTab so that
	/// call never takes its early return and the tab layout and texts are always redone.
	/// </summary>
	private int tabFlg;
	private int kyoukaMode;
	/// <summary>
	/// List or detail state (SUBMODE_* values); oldsubMode keeps the previous one so
	/// OnBackButtonPush can swap back. Separate from m_SubMode, which tracks the buildup animation.
	/// </summary>
	private int subMode;
	private int oldsubMode;

	/// <summary>
	/// Invoked by OnBackButtonPush when leaving either detail view; set by SetShousaiCollBack and
	/// left in place afterwards.
	/// </summary>
	private cPelvetorBuinPlate.ShousaiCallBack shousaiCB;
	/// <summary>
	/// After each init the all* lists are the same List objects as cGlobalData.boxCharDataTbl and
	/// boxManagerDataTbl, not copies, so removals from the global boxes show up here; the disp*
	/// lists are whatever the sort popup returns, or the all* list itself when there is no sort
	/// controller.
	/// </summary>
	private List<cCharactorData.Parameta> dispcharDataList;
	private List<cCharactorData.Parameta> allcharDataList;
	private List<cManagerCharData.Parameta> dispManagerDataList;
	private List<cManagerCharData.Parameta> allManagerDataList;

	/// <summary>
	/// Mode flags set by the init methods and cleared only by the matching OnXxxModeEnd methods and
	/// Awake. CreatePlate, OnTenbuButtonPush and OnSelectBuinCheck branch on them; Update's tenbu
	/// branch returns early, so card-mode sort polling pauses while tenbuModeFlg is set.
	/// </summary>
	private bool cardModeFlg;
	private bool tenbuModeFlg;
	private bool kyoukaModeFlg;
	private bool soshituModeFlg;

	/// <summary>
	/// Selected counts for the player side and the manager side; coach selections are counted in
	/// tenbuSelectCnt. Their sum is compared with the limits in OnSelectBuinCheck and decides
	/// whether the decision button is enabled.
	/// </summary>
	private int tenbuSelectCnt;
	private int tenbuManagerSelectCnt;

	/// <summary>
	/// Set by OnTenbuResultEnd and consumed once by the next tenbu-mode Update, which rebuilds the
	/// list and shows the result popup.
	/// </summary>
	private bool m_DeleteFlg;

	/// <summary>
	/// Set by TenbuCancel_Press so the next tenbu-mode Update sends SWITCH_2, one frame after the
	/// SWITCH_1 sent on cancel.
	/// </summary>
	private bool m_CancelFlg;

	/// <summary>
	/// Last touched plates in the single-select modes (kyouka base and soshitu); the
	/// LastTouchBuinCheck methods toggle the earlier one off when another plate is touched.
	/// </summary>
	private cPelvetorBuinPlate lastTouchSensyuData;
	private cPelvetorBuinPlate lastTouchManagerData;
	private int m_SubMode;
	/// <summary>
	/// Frame counter for the current play state; reset to 0 when a buildup animation starts and
	/// when a play state ends.
	/// </summary>
	private int mBuildupAnimeCnt;
	/// <summary>
	/// Whiteout alpha behind whiteImg; it runs past 1 up to 1.5 so the screen stays fully white for
	/// several frames before the result appears.
	/// </summary>
	private float m_WhiteAlpha;
	/// <summary>
	/// Limits SE_085 to one play per fade-in; cleared when an animation starts.
	/// </summary>
	private bool m_SEPlayFlg;
	/// <summary>
	/// Entry count and success mode passed to the OnStartBuildup methods; AnimeSEPlay uses both to
	/// time its sounds.
	/// </summary>
	private int m_AnimeDataNum;
	private int m_AnimeResSuccessMode;

	// 3Dモデル表示用アニメーター
	[SerializeField] private RuntimeAnimatorController animeCtrlP;     // ピッチャー用アニメコントローラ
	[SerializeField] private RuntimeAnimatorController animeCtrlB;     // バッター用アニメコントローラ

	[SerializeField] private PrefabPath.eBGMName m_BGM;    // 再生BGM

	// 通信で受け取ったデータ
	private cServerConnectManager.cReceiveItemList itemListData;
	/// <summary>
	/// Server payloads kept by Notify for SetOrderData and TenbuResult; each stays until the next
	/// reply of the same type overwrites it.
	/// </summary>
	private cServerConnectManager.cReceiveOrderList orderListData;
	private cServerConnectManager.cReceiveDormitoryRetire retireData;


	//-----プロパティ-----
	public GameObject SelectedDetailModel
	{
		// Written by the detail and unit-edit loaders; only this class can read it, and
		// OnFaceEditPre and OnMotionEdit2Pre clone it into the edit screens.
		private get;
		set;
	}

	//--------------------

	/// <summary>
	/// プレイヤーアニメーションコントローラー
	/// 必要であれば自動生成
	/// </summary>
	RuntimeAnimatorController pAnimeCtrlP
	{
		// When no controller is assigned, instantiates the ModelAnime prefab and takes controller
		// 0 for pitchers and, if it is also empty, controller 1 for batters, so one instantiation
		// can fill both fields. If the prefab lacks cModelAnimatorData the property returns null
		// and callers skip assigning an animator controller.
		get
		{
			if ( animeCtrlP == null )
			{
				// 自動生成
				var obj = Instantiate( Resources.Load( "Prefab/UI/ModelAnime" ) ) as GameObject;
				var comp = obj.GetComponent<cModelAnimatorData>();
				if ( comp != null )
				{
					animeCtrlP = comp.GetAnimeCtrl( 0 );

					if ( animeCtrlB == null )
					{
						animeCtrlB = comp.GetAnimeCtrl( 1 );
					}
				}
			}
			return animeCtrlP;
		}
	}

	/// <summary>
	/// バッターアニメーションコントローラー
	/// 必要であれば自動生成
	/// </summary>
	RuntimeAnimatorController pAnimeCtrlB
	{
		// Mirror of pAnimeCtrlP: controller 1 is for batters, and controller 0 is filled at the
		// same time when it is still empty.
		get
		{
			if ( animeCtrlB == null )
			{
				// 自動生成
				var obj = Instantiate( Resources.Load( "Prefab/UI/ModelAnime" ) ) as GameObject;
				var comp = obj.GetComponent<cModelAnimatorData>();
				if ( comp != null )
				{
					animeCtrlB = comp.GetAnimeCtrl( 1 );

					if ( animeCtrlP == null )
					{
						animeCtrlP = comp.GetAnimeCtrl( 0 );
					}
				}
			}
			return animeCtrlB;
		}
	}


	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Awake()
	{
		//	PlayMaker内にSceneオブジェクトへの参照をセット
		if ( playmakerFSM != null )
		{
			// Points the FSM's Scene variable at the current scene object so FSM actions can reach
			// it; skipped when the FSM has no such variable.
			FsmGameObject fsmScene = playmakerFSM.FsmVariables.GetFsmGameObject( "Scene" );
			if ( fsmScene != null )
			{
				// 置き換え
				fsmScene.Value = cSystem.SceneCtrl.Scene.gameObject;
			}
		}

		//	顔など差し替え用スクリプトの取得
		if ( m_FChanger == null )
		{
			// Each lookup below runs only when its inspector field is empty, so inspector
			// references take precedence over scene paths.
			GameObject cicon_Ctrl = GameObject.Find( "SceneLobby/Variable/Common/FaceSpriteChanger" );
			if ( cicon_Ctrl != null )
			{
				// 取得
				m_FChanger = cicon_Ctrl.GetComponent<cFacePlateSpriteChanger>();
			}
		}

		//	並び替えポップアップスクリプトの取得
		if ( sortObj == null )
		{
			sortObj = GameObject.Find( "SceneLobby/Constant/Other/NarabikaePlateBase" );
			if ( sortObj != null )
			{
				// narabikaeCtrl is fetched only when sortObj is found here; with sortObj set in
				// the inspector, narabikaeCtrl must be set there too.
				narabikaeCtrl = sortObj.GetComponent<cPelvetorNarabikae>();
			}
		}

		//	登録枠追加ポップアップスクリプトの取得
		if ( m_WakuAddPopup == null )
		{
			GameObject wakuPopUp = GameObject.Find( "SceneLobby/Constant/Other/WakuAddPopup" );
			if ( wakuPopUp != null )
			{
				m_WakuAddPopup = wakuPopUp.GetComponent<cPopupController>();
			}
		}

		//	登録枠追加成功ポップアップスクリプトの取得
		if ( m_WakuAddOkPopup == null )
		{
			GameObject wakuPopUp = GameObject.Find( "SceneLobby/Constant/Other/WakuAddOkPopup" );
			if ( wakuPopUp != null )
			{
				m_WakuAddOkPopup = wakuPopUp.GetComponent<cPopupController>();
			}
		}

		//	転部ポップアップスクリプトの取得
		if ( m_TenbuPopup == null )
		{
			GameObject tenbuPopup = GameObject.Find( "SceneLobby/Constant/Other/TenbuPopup" );
			if ( tenbuPopup != null )
			{
				m_TenbuPopup = tenbuPopup.GetComponent<cPopupController>();
				//	R以上警告文の取得
				if ( warningTextObj == null )
				{
					// The warning text, plate parent and scroll view are searched under the tenbu
					// popup, so they are only filled here when that popup itself is found by path.
					Transform warningText = tenbuPopup.transform.FindChild( "PopupBase/PopupText2" );
					if ( warningText != null )
					{
						warningTextObj = warningText.gameObject;
					}
				}
				//	プレート親オブジェクトの取得
				if ( platePopupParent == null )
				{
					Transform platePop = tenbuPopup.transform.FindChild( "PopupBase/ScrollViewPopup/Content" );
					if ( platePop != null )
					{
						platePopupParent = platePop.gameObject;
					}
				}
				//	スクロールバーオブジェクトの取得
				if ( tenbuPopupScrollbar == null )
				{
					Transform scrollbar = tenbuPopup.transform.FindChild( "PopupBase/ScrollViewPopup" );
					if ( scrollbar != null )
					{
						tenbuPopupScrollbar = scrollbar.GetComponent<ScrollRect>();
					}
				}
			}
		}

		//	強化演出アニメのホワイトアウト用オブジェ
		if ( whiteImg == null )
		{
			// whiteObj is replaced only when whiteImg is empty; the Image found here is what
			// UpdateGachaAnimeWhite fades.
			whiteObj = GameObject.Find( "SceneLobby/Variable/AnimeWhieOut/whiteObj" );
			if ( whiteObj != null )
			{
				whiteImg = whiteObj.GetComponent<Image>();
			}
		}

		//	伝言テキスト再生スクリプトの取得
		if ( textEventObj != null && scriptPlayer == null )
		{
			scriptPlayer = textEventObj.GetComponent<cAdvScriptPlayer>();
		}

		// OnItiranAwake selects the player tab and makes sure the four display lists exist before
		// any init runs.
		OnItiranAwake();

		// Until an init method runs, Update does nothing and CreatePlate would build plates whose
		// tap opens the detail view.
		cardModeFlg = false;
		tenbuModeFlg = false;
		kyoukaModeFlg = false;
		soshituModeFlg = false;

		m_DeleteFlg = false;
		m_CancelFlg = false;
	}

	void Update()
	{
		// Tenbu mode handles only its two deferred flags and returns, so the animation and
		// sort-popup code below never runs while tenbuModeFlg is set.
		if ( tenbuModeFlg == true )
		{
			if ( m_DeleteFlg == true )
			{
				// After the retire reply, TenbuResult has removed the chosen members;
				// OnTenbuItiranInit now rebuilds the lists from the global boxes and clears the
				// selection, then money is refreshed, the connecting indicator hidden and the
				// result popup shown with m_Gz in its text.
				OnTenbuItiranInit();
				if ( pHeaderUI != null )
				{
					pHeaderUI.UpdateMoneyText();
				}
				m_DeleteFlg = false;
				if ( cSystem.SceneCtrl.Scene != null )
				{
					cSystem.SceneCtrl.Scene.InvisibleConnect();
				}
				if ( pTenbuResultPop != null )
				{
					string notice = "転部しました。\n";
					notice += "合計<color=#e60000>" + m_Gz + "</color>Gz入手しました。";
					pTenbuResultPop.OnPopupOpenOK( notice,
						new cPopupController.CallBackButton( OK_TenbuResult ) );
				}
				TransitionFSM( "TRANSITION" );
			}

			if ( m_CancelFlg == true )
			{
				m_CancelFlg = false;
				TransitionFSM( "SWITCH_2" );
			}
			return;
		}

		// Animation state machine: any m_SubMode other than MODE_NOMAL blocks the card-mode code
		// below. Each play state counts BUILDUP_ANIME_WAIT frames, the finish state fades to
		// white, the pre state fades back, and the result states wait for AnimeClose.
		if ( m_SubMode != MODE_NOMAL )
		{
			if ( m_SubMode == MODE_BUILDUP_ANIME_PLAY )
			{
				if ( mBuildupAnimeCnt < BUILDUP_ANIME_WAIT )
				{
					//	SE再生処理
					AnimeSEPlay( m_AnimeDataNum, mBuildupAnimeCnt );

					mBuildupAnimeCnt++;
				}
				else
				{
					m_SubMode = MODE_BUILDUP_ANIME_RESULT_FINISH;
					mBuildupAnimeCnt = 0;
				}
			}
			else if ( m_SubMode == MODE_BUILDUP_ANIME_RESULT_FINISH )
			{
				// UpdateGachaAnimeWhite(0) raises alpha by 0.1 per frame; after about 15 frames it
				// reaches 1.5 and switches this state to MODE_BUILDUP_RESULT_PRE.
				UpdateGachaAnimeWhite( 0 );
			}
			else if ( m_SubMode == MODE_BUILDUP_RESULT_PRE )
			{
				// Fade back at 0.05 per frame: from 1.5 the image stays opaque for about 10
				// frames, SE_085 plays once near 0.4, and the state becomes MODE_BUILDUP_RESULT at
				// 0, about 30 frames in.
				UpdateGachaAnimeWhite( 1 );
			}
			else if ( m_SubMode == MODE_BUILDUP_RESULT )
			{
			}
			else if ( m_SubMode == MODE_BUILDUP_S_ANIME_PLAY )
			{
				if ( mBuildupAnimeCnt < BUILDUP_ANIME_WAIT )
				{
					//	SE再生処理
					AnimeSEPlay( m_AnimeDataNum, mBuildupAnimeCnt );

					mBuildupAnimeCnt++;
				}
				else
				{
					m_SubMode = MODE_BUILDUP_S_ANIME_RESULT_FINISH;
					mBuildupAnimeCnt = 0;
				}
			}
			else if ( m_SubMode == MODE_BUILDUP_S_ANIME_RESULT_FINISH )
			{
				// Same fades as above, with flg true so the soshitu result states are entered
				// instead.
				UpdateGachaAnimeWhite( 0, true );
			}
			else if ( m_SubMode == MODE_BUILDUP_S_RESULT_PRE )
			{
				UpdateGachaAnimeWhite( 1, true );
			}
			else if ( m_SubMode == MODE_BUILDUP_S_RESULT )
			{
			}
			return;
		}

		//	並び変えポップから帰ってきたとき用！
		if ( cardModeFlg == true )
		{
			// Card mode polls the sort popup every frame; when it reports an end, the popup is
			// hidden and reset, and only if OK was pressed the current tab's list is refetched,
			// sorted, rebuilt and scrolled to the top. CreatePlate rebuilds both lists, using the
			// other tab's existing display list.
			if ( narabikaeCtrl != null )
			{
				if ( narabikaeCtrl.CheckNarabikaeEnd() == true )
				{
					if ( sortObj != null )
					{
						sortObj.SetActive( false );
					}

					narabikaeCtrl.EndInit();

					if ( narabikaeCtrl.GetOkButton() == true )
					{
						// タブロード
						if ( tabFlg == TAB_SENSHU )
						{
							allcharDataList = cGlobalData.boxCharDataTbl;

							// 条件に合わせた表示ソート処理
							if ( narabikaeCtrl != null )
							{
								dispcharDataList = narabikaeCtrl.GetSortSenshuList( allcharDataList );
							}
							else
							{
								dispcharDataList = allcharDataList;
							}

							CreatePlate();
							InitScroll();
						}
						else if ( tabFlg == TAB_MANAGER )
						{
							allManagerDataList = cGlobalData.boxManagerDataTbl;

							// 条件に合わせた表示ソート処理
							if ( narabikaeCtrl != null )
							{
								dispManagerDataList = narabikaeCtrl.GetSortManagerList( allManagerDataList );
							}
							else
							{
								dispManagerDataList = allManagerDataList;
							}

							CreatePlate();
							InitScroll();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void OnInit()
	{
		// Entry for the top screen: starts the tips script and the BGM.
		OnTipsScriptStart();
	}

	/// <summary>
	/// ヘルプボタン「PAUSE」表示をリセット
	/// </summary>
	public void OnResetHelpButton()
	{
		if ( pHeaderUI != null )
		{
			pHeaderUI.OnResetHelpButton();
		}
	}

	/// <summary>
	/// 各箇所のチュートリアル確認
	/// </summary>
	public void SwitchHelp()
	{
		// Without the header there is nothing to attach the help action to, so the whole check is
		// skipped.
		if ( pHeaderUI == null )
		{
			return;
		}
		// PelvetorSubmode 0–6 maps to top, card list, pro, training, talent, release and order screens.
		int subMode = playmakerFSM.FsmVariables.GetFsmInt( "PelvetorSubmode" ).Value;
		// The local subMode read from the FSM hides the field of the same name; here it is the
		// screen number written by SetFSMSubMode, not a SUBMODE_* value. tutorialStart is set only
		// inside branches where pTutorialModeCtrl exists, so the call after the switch always has
		// a controller.
		bool tutorialStart = false;
		switch ( subMode )
		{

			case 0:
				{
					// When the screen's tutorial flag is still false, the tutorial is started and
					// the help action is cleared so the button cannot restart it; otherwise
					// HelpButtonPress is attached. The other cases follow this pattern.
					if ( cGlobalData.tutorialModePelvetorTopFlg == false )
					{
						if ( pTutorialModeCtrl != null )
						{
							pTutorialModeCtrl.SetTutorialModePelvetorTop();
							pTutorialModeCtrl.SetTutorialEndAction( new cTutorialModeController.CallBackEndAction( TutorialModePelvetorTopEnd ) );
							if ( pPelvetorAdvTatie != null )
							{
								pPelvetorAdvTatie.SetActive( false );
							}
							if ( pPelvetorAdvWindow != null )
							{
								pPelvetorAdvWindow.SetActive( false );
							}
							if ( pPelvetorAdvLog != null )
							{
								pPelvetorAdvLog.SetActive( false );
							}
							tutorialStart = true;
							pHeaderUI.SetHelpButtonAction( null );
						}
					}
					else
					{
						pHeaderUI.SetHelpButtonAction( new cHeaderUi.CallBackHelpButton( HelpButtonPress ) );
					}
				}
				break;

			case 1:
				if ( cGlobalData.tutorialModePelvetorCardFlg == false )
				{
					if ( pTutorialModeCtrl != null )
					{
						pTutorialModeCtrl.SetTutorialModePelvetorCard();
						pTutorialModeCtrl.SetTutorialEndAction( new cTutorialModeController.CallBackEndAction( TutorialModePelvetorCardEnd ) );
						tutorialStart = true;
						pHeaderUI.SetHelpButtonAction( null );
					}
				}
				else
				{
					pHeaderUI.SetHelpButtonAction( new cHeaderUi.CallBackHelpButton( HelpButtonPress ) );
				}
				break;
			case 2:
				if ( cGlobalData.tutorialModePelvetorProFlg == false )
				{
					if ( pTutorialModeCtrl != null )
					{
						pTutorialModeCtrl.SetTutorialModePelvetorPro();
						pTutorialModeCtrl.SetTutorialEndAction( new cTutorialModeController.CallBackEndAction( TutorialModePelvetorProEnd ) );
						tutorialStart = true;
						pHeaderUI.SetHelpButtonAction( null );
					}
				}
				else
				{
					pHeaderUI.SetHelpButtonAction( new cHeaderUi.CallBackHelpButton( HelpButtonPress ) );
				}
				break;
			case 3:
				if ( cGlobalData.tutorialModeKyoukaFlg == false )
				{
					// Cases 3 and 4 use the dedicated tutorial object instead of the tutorial mode
					// controller: they pass start mode 0 or 1, activate it, turn off the header's
					// back/help use and leave tutorialStart false.
					if ( pPelvetorTutoCtrl != null )
					{
						pPelvetorTutoCtrl.SetTutoStartMode( 0 );
					}
					if ( m_PelvetorTutoObj != null )
					{
						m_PelvetorTutoObj.SetActive( true );
					}
					if ( pHeaderUI != null )
					{
						pHeaderUI.SetBackHelpUseFlg( false );
					}
					pHeaderUI.SetHelpButtonAction( null );
				}
				else
				{
					pHeaderUI.SetHelpButtonAction( new cHeaderUi.CallBackHelpButton( HelpButtonPress ) );
				}
				break;
			case 4:
				if ( cGlobalData.tutorialModeSoshituFlg == false )
				{
					if ( pPelvetorTutoCtrl != null )
					{
						pPelvetorTutoCtrl.SetTutoStartMode( 1 );
					}
					if ( m_PelvetorTutoObj != null )
					{
						m_PelvetorTutoObj.SetActive( true );
					}
					if ( pHeaderUI != null )
					{
						pHeaderUI.SetBackHelpUseFlg( false );
					}
					pHeaderUI.SetHelpButtonAction( null );
				}
				else
				{
					pHeaderUI.SetHelpButtonAction( new cHeaderUi.CallBackHelpButton( HelpButtonPress ) );
				}
				break;
			case 5:
				if ( cGlobalData.tutorialModeTenbuFlg == false )
				{
					if ( pTutorialModeCtrl != null )
					{
						pTutorialModeCtrl.SetTutorialModeTenbu();
						pTutorialModeCtrl.SetTutorialEndAction( new cTutorialModeController.CallBackEndAction( TutorialModeTenbuEnd ) );
						tutorialStart = true;
						pHeaderUI.SetHelpButtonAction( null );
					}
				}
				else
				{
					pHeaderUI.SetHelpButtonAction( new cHeaderUi.CallBackHelpButton( HelpButtonPress ) );
				}
				break;
			case 6:
				if ( cGlobalData.tutorialModeBigOrderFlg == false )
				{
					if ( pTutorialModeCtrl != null )
					{
						pTutorialModeCtrl.SetTutorialModeBigOrder();
						pTutorialModeCtrl.SetTutorialEndAction( new cTutorialModeController.CallBackEndAction( TutorialModeBigOrderEnd ) );
						tutorialStart = true;
						pHeaderUI.SetHelpButtonAction( null );
					}
				}
				else
				{
					pHeaderUI.SetHelpButtonAction( new cHeaderUi.CallBackHelpButton( HelpButtonPress ) );
				}
				break;
		}

		if ( tutorialStart )
		{
			// Started tutorials are checked once here, after the help action has been cleared.
			pTutorialModeCtrl.OnTutorialActiveCheck();
		}

	}
	/// <summary>画面共通部分を含むチュートリアルの終了処理：寮TOP画面</summary>
	public void TutorialModePelvetorTopEnd()
	{
		// Besides restoring the help action, shows the three conversation objects that SwitchHelp
		// case 0 hid.
		TutorialCommonEnd();
		if ( pPelvetorAdvTatie != null )
		{
			pPelvetorAdvTatie.SetActive( true );
		}
		if ( pPelvetorAdvWindow != null )
		{
			pPelvetorAdvWindow.SetActive( true );
		}
		if ( pPelvetorAdvLog != null )
		{
			pPelvetorAdvLog.SetActive( true );
		}
	}
	/// <summary>画面共通部分を含むチュートリアルの終了処理：図鑑画面</summary>
	public void TutorialModePelvetorCardEnd()
	{
		TutorialCommonEnd();
	}
	/// <summary>画面共通部分を含むチュートリアルの終了処理：プロ選手画面</summary>
	public void TutorialModePelvetorProEnd()
	{
		TutorialCommonEnd();
	}
	/// <summary>画面共通部分を含むチュートリアルの終了処理：転部画面</summary>
	public void TutorialModeTenbuEnd()
	{
		TutorialCommonEnd();
	}
	/// <summary>画面共通部分を含むチュートリアルの終了処理：大オーダー画面</summary>
	public void TutorialModeBigOrderEnd()
	{
		TutorialCommonEnd();
	}

	/// <summary>画面共通部分を含むチュートリアルの終了処理</summary>
	public void TutorialCommonEnd()
	{
		// ヘルプボタンのイベントを復活
		if ( pHeaderUI != null )
		{
			// Re-attaches HelpButtonPress, undoing the null action SwitchHelp set when the
			// tutorial began; every screen-specific end method calls this.
			pHeaderUI.SetHelpButtonAction( new cHeaderUi.CallBackHelpButton( HelpButtonPress ) );
		}
	}

	/// <summary>
	/// ヘルプボタン「？」が押された時の処理
	/// </summary>
	public void HelpButtonPress()
	{
		//	種類分岐処理
		int subMode = playmakerFSM.FsmVariables.GetFsmInt( "PelvetorSubmode" ).Value;
		// Clears the current screen's tutorial flag and calls SwitchHelp, which then sees the flag
		// false and replays that screen's tutorial. Screen numbers outside 0 to 6 do nothing.
		switch ( subMode )
		{
			case 0:
				cGlobalData.tutorialModePelvetorTopFlg = false;
				SwitchHelp();
				break;
			case 1:
				cGlobalData.tutorialModePelvetorCardFlg = false;
				SwitchHelp();
				break;
			case 2:
				cGlobalData.tutorialModePelvetorProFlg = false;
				SwitchHelp();
				break;
			case 3:
				cGlobalData.tutorialModeKyoukaFlg = false;
				SwitchHelp();
				break;
			case 4:
				cGlobalData.tutorialModeSoshituFlg = false;
				SwitchHelp();
				break;
			case 5:
				cGlobalData.tutorialModeTenbuFlg = false;
				SwitchHelp();
				break;
			case 6:
				cGlobalData.tutorialModeBigOrderFlg = false;
				SwitchHelp();
				break;
		}
	}

	/// <summary>
	/// ボイス再生開始
	/// </summary>
	public void OnTipsScriptStart()
	{
		// Activates the script object before starting it, fetches the player lazily if Awake could
		// not, selects the event file from the global tips name, and starts the BGM at the end
		// even without a script player.
		cGlobalData.AddDebugStr( "************ OnTipsScriptStart ***************" );
		if ( textEventObj != null )
		{
			textEventObj.SetActive( true );
			if ( scriptPlayer == null )
			{
				scriptPlayer = textEventObj.GetComponent<cAdvScriptPlayer>();
			}
		}
		if ( scriptPlayer != null )
		{
			scriptPlayer.OnSetSiaiFlg( 0 );
			string fileName = cGlobalData.GetPelvetorTipsEventName();
			scriptPlayer.OnSetEventFileName( fileName );
			cGlobalData.AddDebugStr( "************ OnTipsScriptStart fileName:" + fileName );
			scriptPlayer.OnScriptStart();
		}

		OnPlayBGM();
	}

	/// <summary>
	/// FSMのサブモードをセット
	/// </summary>
	public void SetFSMSubMode( int scene_value )
	{
		// Screen number read back by SwitchHelp and HelpButtonPress; the OnGoto methods write 1 to
		// 6 before sending GOTO, and OK_PressGotoShop writes 0.
		playmakerFSM.FsmVariables.GetFsmInt( "PelvetorSubmode" ).Value = scene_value;
	}

	/// <summary>
	/// 寮部員一覧へ移動
	/// </summary>
	public void OnGotoBuin()
	{
		// Logs an analytics event, writes screen 1 and lets the FSM act on GOTO; the other OnGoto
		// methods follow the same order with their own numbers.
		cGoogleAnalytics.SetEvent( "PlayerDormitory", "PlayerList", string.Empty, 0 );
		SetFSMSubMode( 1 );
		playmakerFSM.SendEvent( "GOTO" );
	}

	/// <summary>
	/// プロ選手一覧へ移動
	/// </summary>
	public void OnGotoProItiran()
	{
		cGoogleAnalytics.SetEvent( "PlayerDormitory", "ProPlayerList", string.Empty, 0 );
		SetFSMSubMode( 2 );
		playmakerFSM.SendEvent( "GOTO" );
	}

	/// <summary>
	/// 強化指導へ移動
	/// </summary>
	public void OnGotoKyoukaShidou()
	{
		cGoogleAnalytics.SetEvent( "PlayerDormitory", "StrengtheningGuidance", string.Empty, 0 );
		SetFSMSubMode( 3 );
		playmakerFSM.SendEvent( "GOTO" );
	}

	/// <summary>
	/// 素質開花へ移動
	/// </summary>
	public void OnGotoSoshituKaika()
	{
		cGoogleAnalytics.SetEvent( "PlayerDormitory", "DiathesisFlowering", string.Empty, 0 );
		SetFSMSubMode( 4 );
		playmakerFSM.SendEvent( "GOTO" );
	}

	/// <summary>
	/// 転部へ移動
	/// </summary>
	public void OnGotoTenbu()
	{
		cGoogleAnalytics.SetEvent( "PlayerDormitory", "Sale", string.Empty, 0 );
		SetFSMSubMode( 5 );
		playmakerFSM.SendEvent( "GOTO" );
	}

	/// <summary>
	/// オーダーへ移動
	/// </summary>
	public void OnGotoOrder()
	{
		cGoogleAnalytics.SetEvent( "PlayerDormitory", "Order", string.Empty, 0 );
		SetFSMSubMode( 6 );
		playmakerFSM.SendEvent( "GOTO" );
	}

	/// <summary>
	/// 詳細画面へ移る
	/// </summary>
	/// <param name="itiran_data">押した人のデータをそのまま渡す</param>
	public void OnOpenShousai( cGakuseiPelvetorItiran itiran_data )
	{
		// The passed data is only logged; the FSM's GOTO event does the transition.
		Debug.Log( "OnOpenShousai senshuId:" + itiran_data.GetSenshuId() );
		playmakerFSM.SendEvent( "GOTO" );
	}

	/// <summary>
	/// FSM制御用関数
	/// </summary>
	/// <param name="name">イベント名</param>
	public void TransitionFSM( string name )
	{
		// Uses Unity's object truth test, so an unassigned or destroyed FSM makes this a silent
		// no-op.
		if ( playmakerFSM )
		{
			playmakerFSM.SendEvent( name );
		}
	}

	/// <summary>
	/// 選手一覧表示画面初期化 awake
	/// </summary>
	public void OnItiranAwake()
	{
		// Later inits replace these empty lists with the global box lists; they exist so
		// CreatePlate and the detail lookups never see null before that.
		tabFlg = TAB_SENSHU;
		// 詳細画面のスクリプト取得
		if ( shousaiBaseObj != null )
		{
			buinShousai = shousaiBaseObj.GetComponent<cPelvetorBuinShousai>();
		}
		if ( dispcharDataList == null )
		{
			dispcharDataList = new List<cCharactorData.Parameta>();
		}
		if ( allcharDataList == null )
		{
			allcharDataList = new List<cCharactorData.Parameta>();
		}
		if ( dispManagerDataList == null )
		{
			dispManagerDataList = new List<cManagerCharData.Parameta>();
		}
		if ( allManagerDataList == null )
		{
			allManagerDataList = new List<cManagerCharData.Parameta>();
		}
	}

	/// <summary>
	/// 選手一覧表示画面初期化 並び変え
	/// </summary>
	public void OnItiranInit()
	{
		// Order matters: InitCommon first clears selections, popups and scroll; then this mode's
		// widgets are toggled, the lists are taken from the global boxes, the tab is forced with
		// tabFlg = -1, the mode flag is set, and CreatePlate runs last because it reads the flag
		// and the lists.
		InitCommon();

		//	タイトルオブジェクトのアクティブコントロール
		SetTitleActive( 0 );

		//	ボタンオブジェクトのアクティブコントロール
		if ( buttonObject != null )
		{
			// buttonObject needs at least three entries: 0 and 1 are shown in the card list, 2
			// only in the selection modes.
			if ( buttonObject[0] != null )
			{
				buttonObject[0].SetActive( true );
			}
			if ( buttonObject[1] != null )
			{
				buttonObject[1].SetActive( true );
			}
			if ( buttonObject[2] != null )
			{
				buttonObject[2].SetActive( false );
			}
		}

		if ( tenbuOnObject != null )
		{
			// Each entry of tenbuOnObject must be assigned; they are shown only in tenbu mode.
			for ( int i = 0; i < tenbuOnObject.Length; i++ )
			{
				tenbuOnObject[i].SetActive( false );
			}
		}

		if ( tourokuNinzuObj != null )
		{
			tourokuNinzuObj.SetActive( true );
		}

		if ( nagaosiSisaObj != null )
		{
			nagaosiSisaObj.SetActive( false );
		}

		if ( kyoukaBuinObj != null )
		{
			kyoukaBuinObj.SetActive( false );
		}

		if ( kaikaBuinObj != null )
		{
			kaikaBuinObj.SetActive( false );
		}

		if ( kyoukaNinzuObj != null )
		{
			kyoukaNinzuObj.SetActive( false );
		}

		// Same List object as the global box, not a copy.
		allcharDataList = cGlobalData.boxCharDataTbl;

		// 条件に合わせた表示ソート処理
		if ( narabikaeCtrl != null )
		{
			dispcharDataList = narabikaeCtrl.GetSortSenshuList( allcharDataList );
		}
		else
		{
			dispcharDataList = allcharDataList;
		}

		allManagerDataList = cGlobalData.boxManagerDataTbl;

		// 条件に合わせた表示ソート処理
		if ( narabikaeCtrl != null )
		{
			dispManagerDataList = narabikaeCtrl.GetSortManagerList( allManagerDataList );
		}
		else
		{
			dispManagerDataList = allManagerDataList;
		}

		tabFlg = -1;
		SetSenshuTab();

		// cardModeFlg lets Update poll the sort popup; CreatePlate does not read it, so card
		// plates come from its default branch when the other flags are false.
		cardModeFlg = true;

		if ( m_MotionButton != null )
		{
			m_MotionButton.SetActive( true );
		}
		if ( senshuTabObj != null )
		{
			senshuTabObj.SetActive( true );
		}
		if ( managerTabObj != null )
		{
			managerTabObj.SetActive( true );
		}
		if ( senshuWindowObj != null )
		{
			senshuWindowObj.SetActive( false );
		}

		CreatePlate();
	}

	/// <summary>
	/// 部員一覧表示転部初期化
	/// </summary>
	public void OnTenbuItiranInit()
	{
		// Same sequence as OnItiranInit with the tenbu widgets; Update calls it again after a
		// retire, which resets the selection to empty.
		InitCommon();

		//	タイトルオブジェクトのアクティブコントロール
		SetTitleActive( 1 );

		//	ボタンオブジェクトのアクティブコントロール
		if ( buttonObject != null )
		{
			if ( buttonObject[0] != null )
			{
				buttonObject[0].SetActive( false );
			}
			if ( buttonObject[1] != null )
			{
				buttonObject[1].SetActive( false );
			}
			if ( buttonObject[2] != null )
			{
				buttonObject[2].SetActive( true );
			}
		}

		if ( tenbuOnObject != null )
		{
			for ( int i = 0; i < tenbuOnObject.Length; i++ )
			{
				tenbuOnObject[i].SetActive( true );
			}
		}

		if ( tourokuNinzuObj != null )
		{
			tourokuNinzuObj.SetActive( false );
		}

		if ( nagaosiSisaObj != null )
		{
			nagaosiSisaObj.SetActive( true );
		}

		if ( kyoukaBuinObj != null )
		{
			kyoukaBuinObj.SetActive( false );
		}

		if ( kaikaBuinObj != null )
		{
			kaikaBuinObj.SetActive( false );
		}

		if ( kyoukaNinzuObj != null )
		{
			kyoukaNinzuObj.SetActive( false );
		}

		allcharDataList = cGlobalData.boxCharDataTbl;

		// 条件に合わせた表示ソート処理
		if ( narabikaeCtrl != null )
		{
			dispcharDataList = narabikaeCtrl.GetSortSenshuList( allcharDataList );
		}
		else
		{
			dispcharDataList = allcharDataList;
		}

		allManagerDataList = cGlobalData.boxManagerDataTbl;

		// 条件に合わせた表示ソート処理
		if ( narabikaeCtrl != null )
		{
			dispManagerDataList = narabikaeCtrl.GetSortManagerList( allManagerDataList );
		}
		else
		{
			dispManagerDataList = allManagerDataList;
		}

		tabFlg = -1;
		SetSenshuTab();

		tenbuModeFlg = true;

		if ( m_MotionButton != null)
		{
			m_MotionButton.SetActive( false );
		}
		if ( senshuTabObj != null )
		{
			senshuTabObj.SetActive( true );
		}
		if ( managerTabObj != null )
		{
			managerTabObj.SetActive( true );
		}
		if ( senshuWindowObj != null )
		{
			senshuWindowObj.SetActive( false );
		}

		CreatePlate();

		// Runs after CreatePlate so the texts show 0 selected and 0Gz against the fresh limit.
		SetSelectAndBuyText();
	}

	/// <summary>
	/// 部員一覧表示強化初期化
	/// </summary>
	public void OnKyoukaShidouInit()
	{
		// kyoukaMode must already be set by OnKyoukaModeBase or OnKyoukaModeSozai: it picks the
		// prompt shown here and the plate filtering in CreatePlate.
		InitCommon();

		//	タイトルオブジェクトのアクティブコントロール
		SetTitleActive( 2 );

		//	ボタンオブジェクトのアクティブコントロール
		if ( buttonObject != null )
		{
			if ( buttonObject[0] != null )
			{
				buttonObject[0].SetActive( false );
			}
			if ( buttonObject[1] != null )
			{
				buttonObject[1].SetActive( false );
			}
			if ( buttonObject[2] != null )
			{
				buttonObject[2].SetActive( true );
			}
		}

		if ( tenbuOnObject != null )
		{
			for ( int i = 0; i < tenbuOnObject.Length; i++ )
			{
				tenbuOnObject[i].SetActive( false );
			}
		}

		if ( tourokuNinzuObj != null )
		{
			tourokuNinzuObj.SetActive( false );
		}

		if ( nagaosiSisaObj != null )
		{
			nagaosiSisaObj.SetActive( true );
		}

		// Base mode shows the selection prompt; material mode shows the n/10 counter instead.
		if ( kyoukaMode == KYOUKA_BASE )
		{
			if ( kyoukaBuinObj != null )
			{
				kyoukaBuinObj.SetActive( true );
			}
			if ( kyoukaNinzuObj != null )
			{
				kyoukaNinzuObj.SetActive( false );
			}
		}
		else if ( kyoukaMode == KYOUKA_SOZAI )
		{
			if ( kyoukaBuinObj != null )
			{
				kyoukaBuinObj.SetActive( false );
			}
			if ( kyoukaNinzuObj != null )
			{
				kyoukaNinzuObj.SetActive( true );
			}
		}

		if ( kaikaBuinObj != null )
		{
			kaikaBuinObj.SetActive( false );
		}

		allcharDataList = cGlobalData.boxCharDataTbl;

		// 条件に合わせた表示ソート処理
		if ( narabikaeCtrl != null )
		{
			dispcharDataList = narabikaeCtrl.GetSortSenshuList( allcharDataList );
		}
		else
		{
			dispcharDataList = allcharDataList;
		}

		allManagerDataList = cGlobalData.boxManagerDataTbl;

		// 条件に合わせた表示ソート処理
		if ( narabikaeCtrl != null )
		{
			dispManagerDataList = narabikaeCtrl.GetSortManagerList( allManagerDataList );
		}
		else
		{
			dispManagerDataList = allManagerDataList;
		}

		tabFlg = -1;
		SetSenshuTab();

		kyoukaModeFlg = true;

		if ( m_MotionButton != null )
		{
			m_MotionButton.SetActive( false );
		}
		if ( senshuTabObj != null )
		{
			// Tabs are hidden and the tabless window shown; SetSenshuTab has already moved the
			// manager window to x = 5000, so only the player list is visible.
			senshuTabObj.SetActive( false );
		}
		if ( managerTabObj != null )
		{
			managerTabObj.SetActive( false );
		}
		if ( senshuWindowObj != null )
		{
			senshuWindowObj.SetActive( true );
		}

		CreatePlate();
	}

	/// <summary>
	/// 部員一覧表示素質開花初期化
	/// </summary>
	public void OnSoshituKaikaInit()
	{
		// Same sequence as the kyouka init, with the kaika prompt and no per-mode prompt switch.
		InitCommon();

		//	タイトルオブジェクトのアクティブコントロール
		SetTitleActive( 3 );

		//	ボタンオブジェクトのアクティブコントロール
		if ( buttonObject != null)
		{
			if ( buttonObject[0] != null )
			{
				buttonObject[0].SetActive( false );
			}
			if ( buttonObject[1] != null )
			{
				buttonObject[1].SetActive( false );
			}
			if ( buttonObject[2] != null )
			{
				buttonObject[2].SetActive( true );
			}
		}

		if ( tenbuOnObject != null )
		{
			for ( int i = 0; i < tenbuOnObject.Length; i++ )
			{
				tenbuOnObject[i].SetActive( false );
			}
		}

		if ( tourokuNinzuObj != null )
		{
			tourokuNinzuObj.SetActive( false );
		}

		if ( nagaosiSisaObj != null )
		{
			nagaosiSisaObj.SetActive( true );
		}

		if ( kyoukaBuinObj != null )
		{
			kyoukaBuinObj.SetActive( false );
		}

		if ( kyoukaNinzuObj != null )
		{
			kyoukaNinzuObj.SetActive( false );
		}

		if ( kaikaBuinObj != null )
		{
			kaikaBuinObj.SetActive( true );
		}

		allcharDataList = cGlobalData.boxCharDataTbl;

		// 条件に合わせた表示ソート処理
		if ( narabikaeCtrl != null )
		{
			dispcharDataList = narabikaeCtrl.GetSortSenshuList( allcharDataList );
		}
		else
		{
			dispcharDataList = allcharDataList;
		}

		allManagerDataList = cGlobalData.boxManagerDataTbl;

		// 条件に合わせた表示ソート処理
		if ( narabikaeCtrl != null )
		{
			dispManagerDataList = narabikaeCtrl.GetSortManagerList( allManagerDataList );
		}
		else
		{
			dispManagerDataList = allManagerDataList;
		}

		tabFlg = -1;
		SetSenshuTab();

		soshituModeFlg = true;

		if ( m_MotionButton != null )
		{
			m_MotionButton.SetActive( false );
		}
		if ( senshuTabObj != null )
		{
			senshuTabObj.SetActive( false );
		}
		if ( managerTabObj != null )
		{
			managerTabObj.SetActive( false );
		}
		if ( senshuWindowObj != null )
		{
			senshuWindowObj.SetActive( true );
		}

		CreatePlate();
	}

	/// <summary>
	/// 共通初期化処理
	/// </summary>
	private void InitCommon()
	{
		//	初期化
		m_DeleteFlg = false;
		// Resets everything a previous mode could leave behind: deferred flags, selections and
		// counts, last touched plates, the decision button, the sort popup, any running buildup
		// animation with its whiteout, and scroll positions.
		m_CancelFlg = false;

		tenbuSensyuCharDataTbl.Clear();
		selectedCoachTbl.Clear();
		tenbuManagerCharDataTbl.Clear();

		lastTouchSensyuData = null;
		lastTouchManagerData = null;
		tenbuSelectCnt = 0;
		tenbuManagerSelectCnt = 0;

		if ( m_KetteiTouch != null )
		{
			// Disabled because both counts were just reset to 0; OnNyubuSelect and
			// OnNyubuManagerSelect enable it again.
			m_KetteiTouch.OnSetUseFlg( false );
		}

		if ( sortObj != null )
		{
			sortObj.SetActive( false );
		}

		if ( narabikaeCtrl != null )
		{
			narabikaeCtrl.OnInit();
		}

		// Forcing MODE_NOMAL stops an animation in progress, so Update goes back to its mode
		// handling.
		m_SubMode = MODE_NOMAL;
		if ( whiteObj != null )
		{
			whiteObj.SetActive( false );
		}

		InitScroll();
	}

	/// <summary>
	/// 画面タイトルのアクティブを切り替える
	/// </summary>
	private void SetTitleActive( int mode )
	{
		// Only the entry whose index equals mode is activated; a mode outside the array hides
		// every title.
		if ( titleObject != null )
		{
			for ( int i = 0; i < titleObject.Length; i++ )
			{
				if ( titleObject[i] != null )
				{
					if ( i == mode )
					{
						titleObject[i].SetActive( true );
					}
					else
					{
						titleObject[i].SetActive( false );
					}
				}
			}
		}
	}

	/// <summary>
	///	素材再選択時の対象プレートON
	/// </summary>
	private void OnSoshituSozaiReSelect()
	{
		// Finds the plate whose id equals the chosen base player and calls OnSelectBuin on the
		// first match only; nothing happens when no base is chosen or no plate matches.
		if ( m_SoshituControl != null )
		{
			cCharactorData.Parameta dataSensyu = m_SoshituControl.GetSelectBaseSensyu();
			if ( dataSensyu != null )
			{
				if ( senshuParent != null )
				{
					foreach ( Transform tyild in senshuParent.transform )
					{
						cPelvetorBuinPlate buin = tyild.gameObject.GetComponent<cPelvetorBuinPlate>();
						if ( buin != null )
						{
							buin.Log();
							int charaId = buin.GetCharaID();
							if ( dataSensyu.id == charaId )
							{
								buin.OnSelectBuin();
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	///	素材再選択時の対象プレートON
	/// </summary>
	private void OnKyoukaSozaiReSelect()
	{
		// Base mode marks at most one player and one manager plate; material mode marks every
		// plate whose id is in the selected tables. Coach plates sit under senshuParent with ids
		// set to their index in m_ReceiveCoachList, so the coach table is matched against that
		// same parent.
		if ( kyoukaMode == KYOUKA_BASE )
		{
			if ( m_KyoukaControl != null )
			{
				cCharactorData.Parameta dataSensyu = m_KyoukaControl.GetSelectBaseSensyu();
				cManagerCharData.Parameta dataManager = m_KyoukaControl.GetSelectBaseManager();
				if ( dataSensyu != null )
				{
					if ( senshuParent != null )
					{
						foreach ( Transform tyild in senshuParent.transform )
						{
							cPelvetorBuinPlate buin = tyild.gameObject.GetComponent<cPelvetorBuinPlate>();
							if ( buin != null )
							{
								buin.Log();
								int charaId = buin.GetCharaID();
								if ( dataSensyu.id == charaId )
								{
									buin.OnSelectBuin();
									break;
								}
							}
						}
					}
				}
				if ( dataManager != null )
				{
					if ( managerParent != null )
					{
						foreach ( Transform tyild in managerParent.transform )
						{
							cPelvetorBuinPlate buin = tyild.gameObject.GetComponent<cPelvetorBuinPlate>();
							if ( buin != null )
							{
								int charaId = buin.GetCharaID();
								if ( dataManager.id == charaId )
								{
									buin.OnSelectBuin();
									break;
								}
							}
						}
					}
				}
			}
		}

		if ( kyoukaMode == KYOUKA_SOZAI )
		{
			if ( m_KyoukaControl != null )
			{
				List<cCharactorData.Parameta> dataSensyu = m_KyoukaControl.GetSelectTableSensyu();
				List<cManagerCharData.Parameta> dataManager = m_KyoukaControl.GetSelectTableManager();
				List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo> dataCoach = m_KyoukaControl.GetSelectTableCoach();

				if ( dataSensyu.Count > 0 )
				{
					// GetIDTable maps id to position, so each plate check is a hash lookup instead
					// of a list scan.
					Hashtable hash = GetIDTable( dataSensyu );

					if ( senshuParent != null )
					{
						foreach ( Transform tyild in senshuParent.transform )
						{
							cPelvetorBuinPlate buin = tyild.gameObject.GetComponent<cPelvetorBuinPlate>();
							if ( buin != null )
							{
								buin.Log();
								int charaId = buin.GetCharaID();
								if ( hash.ContainsKey( charaId ) == true )
								{
									buin.OnSelectBuin();
								}
							}
						}
					}
				}
				if ( dataCoach.Count > 0 )
				{
					Hashtable hash = GetIDTable( dataCoach );

					if ( senshuParent != null )
					{
						foreach ( Transform tyild in senshuParent.transform )
						{
							cPelvetorBuinPlate buin = tyild.gameObject.GetComponent<cPelvetorBuinPlate>();
							if ( buin != null )
							{
								buin.Log();
								int charaId = buin.GetCharaID();
								if ( hash.ContainsKey( charaId ) == true )
								{
									buin.OnSelectBuin();
								}
							}
						}
					}
				}
				if ( dataManager.Count > 0 )
				{
					Hashtable hash = GetIDTable( dataManager );

					if ( managerParent != null )
					{
						foreach ( Transform tyild in managerParent.transform )
						{
							cPelvetorBuinPlate buin = tyild.gameObject.GetComponent<cPelvetorBuinPlate>();
							if ( buin != null )
							{
								int charaId = buin.GetCharaID();
								if ( hash.ContainsKey( charaId ) == true )
								{
									buin.OnSelectBuin();
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 強化指導表示カードの設定
	/// </summary>
	public void OnKyoukaModeBase()
	{
		// Must run before OnKyoukaShidouInit; CreatePlate, OnSelectBuinCheck and OnTenbuButtonPush
		// read kyoukaMode too.
		kyoukaMode = KYOUKA_BASE;
	}

	/// <summary>
	/// 強化指導表示カードの設定
	/// </summary>
	public void OnKyoukaModeSozai()
	{
		kyoukaMode = KYOUKA_SOZAI;
	}

	/// <summary>
	/// ボイスキャラ再生非アクティブ
	/// </summary>
	public void OnNotActive()
	{
		if ( textEventObj != null )
		{
			textEventObj.SetActive( false );
		}
	}

	/// <summary>
	/// ボイスキャラ再生アクティブ
	/// </summary>
	public void OnActive()
	{
		// Logs the top-screen analytics event each time the script object is shown.
		cGoogleAnalytics.SetEvent( "PlayerDormitory", "Top", string.Empty, 0 );
		if ( textEventObj != null )
		{
			textEventObj.SetActive( true );
		}
	}

	/// <summary>
	/// 部員一覧画面 選手ボタン
	/// </summary>
	public void SetSenshuTab()
	{
		// The early return keeps repeated taps from rebuilding anything; inits set tabFlg to -1
		// first to get past it.
		if ( tabFlg == TAB_SENSHU ) return;
		tabFlg = TAB_SENSHU;

		oldsubMode = subMode;
		subMode = SUBMODE_ITIRAN_SENSHU;

		//	画面切り替え処理
		ChangeTabIndex();
		// buttonTuika must be assigned; it is enabled from CheckCharactorCardNum's result.
		if ( cGlobalData.CheckCharactorCardNum() == true )
		{
			buttonTuika.OnSetUseFlg( true );
		}
		else
		{
			buttonTuika.OnSetUseFlg( false );
		}

		//	人数枠関連
		SetTourokuNinzuText();

		SetKyoukaSozaiText();
	}

	/// <summary>
	/// 部員一覧画面 マネージャーボタン
	/// </summary>
	public void SetManagerTab()
	{
		if ( tabFlg == TAB_MANAGER ) return;
		tabFlg = TAB_MANAGER;

		oldsubMode = subMode;
		subMode = SUBMODE_ITIRAN_MANAGER;

		//	画面切り替え処理
		ChangeTabIndex();
		if ( cGlobalData.CheckManagerCardNum() == true )
		{
			buttonTuika.OnSetUseFlg( true );
		}
		else
		{
			buttonTuika.OnSetUseFlg( false );
		}

		//	人数枠関連
		SetTourokuNinzuText();

		SetKyoukaSozaiText();
	}

	public void SetTourokuNinzuText()
	{
		//	人数枠関連
		if ( tourokuNinzuText != null )
		{
			if ( tabFlg == TAB_SENSHU )
			{
				// Shows count over capacity, e.g. 45 players with cardcharactor_max 60 gives
				// '45/60'; with tabFlg -1 the text is left unchanged.
				tourokuNinzuText.text = string.Empty + cGlobalData.boxCharDataTbl.Count + "/" + cGlobalData.cardcharactor_max;
			}

			if ( tabFlg == TAB_MANAGER )
			{
				tourokuNinzuText.text = string.Empty + cGlobalData.boxManagerDataTbl.Count + "/" + cGlobalData.cardmanager_max;
			}
		}
	}

	public void SetKyoukaSozaiText()
	{
		if ( kyoukaSozaiNinzuText != null )
		{
			// Sums both counts, e.g. 3 players and 2 managers give (5/10人); the fixed 10 matches
			// the material limit in OnSelectBuinCheck.
			kyoukaSozaiNinzuText.text = "選択してください(" + (tenbuSelectCnt + tenbuManagerSelectCnt) + "/10人)";
		}
	}

	/// <summary>
	/// 部員一覧画面選手/マネージャータブ切り替え用処理
	/// </summary>
	private void ChangeTabIndex()
	{
		// Brings the active tab to the higher sibling index, which Unity UI draws on top, and
		// moves the inactive window to x = 5000 instead of deactivating it, so its plates stay
		// built. For the player tab: senshu tab index 1 with its window at x 0, manager tab index
		// 0 with its window at x 5000.
		int[] indexTbl = new int[2];
		Vector3[] posTbl = { Vector3.zero, Vector3.zero };
		if ( tabFlg == TAB_SENSHU )
		{
			indexTbl[0] = 1;
			indexTbl[1] = 0;
			posTbl[0] = new Vector3( 0f, 0f, 0f );
			posTbl[1] = new Vector3( 5000f, 0f, 0f );
		}
		else if ( tabFlg == TAB_MANAGER )
		{
			indexTbl[0] = 0;
			indexTbl[1] = 1;
			posTbl[0] = new Vector3( 5000f, 0f, 0f );
			posTbl[1] = new Vector3( 0f, 0f, 0f );
		}

		if ( senshuTabObj != null )
		{
			senshuTabObj.transform.SetSiblingIndex( indexTbl[0] );
		}
		if ( senshuBase != null )
		{
			senshuBase.transform.localPosition = posTbl[0];
		}
		if ( managerTabObj != null )
		{
			managerTabObj.transform.SetSiblingIndex( indexTbl[1] );
		}
		if ( managerBase != null)
		{
			managerBase.transform.localPosition = posTbl[1];
		}
	}

	/// <summary>
	/// 選手・マネージャーのプレート作成した物を格納しセットする
	/// </summary>
	public void CreatePlate()
	{
		int kyoukaSenshuId = -1;
		bool koyoukaMFlg = false;
		Hashtable senshuTable = null;
		Hashtable managerTable = null;
		// Kyouka state is read once up front: the chosen base id, whether that base is a manager,
		// and id tables of the chosen materials.
		if ( kyoukaModeFlg == true && m_KyoukaControl != null )
		{
			kyoukaSenshuId = m_KyoukaControl.GetSelectKyoukaID();
			koyoukaMFlg = m_KyoukaControl.GetSelectKyoukaMFlg();
			senshuTable = GetIDTable( m_KyoukaControl.GetSelectTableSensyu() );
			managerTable = GetIDTable( m_KyoukaControl.GetSelectTableManager() );
		}

		if ( senshuParent != null )
		{
			//　子要素のプレートを一旦削除
			while ( senshuParent.transform.childCount != 0 )
			{
				// DestroyImmediate is needed because Destroy is deferred to the end of the frame:
				// childCount would not drop and this loop would never end.
				GameObject.DestroyImmediate( senshuParent.transform.GetChild( 0 ).gameObject );
			}

			// Player plates are built only when team data exists, because each plate is checked
			// against teamdata[0].captainId.
			if ( cGlobalData.teamdata != null )
			{
				if ( dispcharDataList != null )
				{
					for ( int i = 0; i < dispcharDataList.Count; i++ )
					{
						if ( kyoukaModeFlg == true )
						{
							// Filtering: in base mode, players already chosen as materials are
							// skipped; in material mode with a player base, the base itself is
							// skipped. E.g. base id 7 in material mode leaves out the plate with
							// id 7.
							if ( kyoukaMode == KYOUKA_BASE )
							{
								if ( senshuTable != null )
								{
									if ( senshuTable.ContainsKey( dispcharDataList[i].id ) == true )
									{
										continue;
									}
								}
							}
							else if ( koyoukaMFlg == false && kyoukaMode == KYOUKA_SOZAI )
							{
								if ( dispcharDataList[i].id == kyoukaSenshuId )
								{
									continue;
								}
							}
						}
						var obj = Instantiate( Resources.Load( "Prefab/UI/BuinPlate" ) ) as GameObject;

						//	部員詳細の画像差し替え処理追加の為カスタムスクリプト化
						cPelvetorBuinPlate plate = obj.GetComponent<cPelvetorBuinPlate>();
						if ( plate != null )
						{
							plate.Init();
							// m_FChanger must be assigned; it sets the plate images from the
							// character data.
							m_FChanger.SetPelvetorBuinPlate( plate, dispcharDataList[i] );
							plate.SetName( dispcharDataList[i].familyname );
							plate.SetPlateType( cPelvetorBuinPlate.ePlateType.PLAYER );
							plate.SetCharId( dispcharDataList[i].id );
							plate.SetCharData( dispcharDataList[i] );
							plate.SetGenkaiToppa( dispcharDataList[i].lvunit );

							// 定期戦チームに登録している選手か
							if ( dispcharDataList[i].id == cGlobalData.teamdata[0].captainId )
							{
								plate.SetCaptainIconActive( true );
							}

							// Tap actions per mode: in tenbu and kyouka a tap toggles selection, a
							// long press opens the detail and the shousai callback releases the
							// selection; kyouka base also limits the plate to single touch.
							// Soshitu uses single touch with a star display. With no mode flag a
							// tap opens the detail.
							if ( tenbuModeFlg == true )
							{
								plate.SetLockUseFlg( true, dispcharDataList[i].charlock );

								plate.SetCallBack( new cPelvetorBuinPlate.BuinCallBack( plate.OnSelectBuin ) );
								plate.SetCallBackLongDown( new cPelvetorBuinPlate.BuinCallBack( plate.OnDispShousai ) );
								plate.SetCallBackShousai( new cPelvetorBuinPlate.ShousaiCallBack( plate.OnSelectBuinKaijo ) );
							}
							else if ( kyoukaModeFlg == true )
							{
								if ( kyoukaMode == KYOUKA_BASE )
								{
									plate.SetLockUseFlg( false, dispcharDataList[i].charlock );
									plate.SetSingleTouch( true );
								}
								else if ( kyoukaMode == KYOUKA_SOZAI )
								{
									plate.SetLockUseFlg( true, dispcharDataList[i].charlock );
								}

								plate.SetCallBack( new cPelvetorBuinPlate.BuinCallBack( plate.OnSelectBuin ) );
								plate.SetCallBackLongDown( new cPelvetorBuinPlate.BuinCallBack( plate.OnDispShousai ) );
								plate.SetCallBackShousai( new cPelvetorBuinPlate.ShousaiCallBack( plate.OnSelectBuinKaijo ) );
							}
							else if ( soshituModeFlg == true )
							{
								plate.SetSingleTouch( true );

								// Stars show lvstart against the rarity's maximum from
								// GetSoshituMaxStarofRare.
								int value = dispcharDataList[i].lvstart;
								int max = cGlobalData.GetSoshituMaxStarofRare( dispcharDataList[i].rare );
								plate.SetStarActiveFlg( true, m_FChanger.GetStarSprite(), value, max );

								plate.SetCallBack( new cPelvetorBuinPlate.BuinCallBack( plate.OnSelectBuin ) );
								plate.SetCallBackLongDown( new cPelvetorBuinPlate.BuinCallBack( plate.OnDispShousai ) );
								plate.SetCallBackShousai( null );
							}
							else
							{
								plate.SetCallBack( new cPelvetorBuinPlate.BuinCallBack( plate.OnDispShousai ) );
								plate.SetCallBackLongDown( null );
								plate.SetCallBackShousai( null );
							}
							plate.SetBuinController( this );
						}

						// Assigning transform.parent keeps the world transform, so local scale is
						// reset to one afterwards.
						obj.transform.parent = senshuParent.transform;

						obj.transform.localScale = Vector3.one;
					}
				}
			}

			if ( kyoukaModeFlg == true )
			{
				if ( kyoukaMode == KYOUKA_SOZAI )
				{
					// Coach plates are appended to the player list in material mode only. coachDic
					// counts entries per coach id and caps them at 10: e.g. 12 entries with one id
					// give 10 plates, and the last 2 are skipped without getting a char_id.
					Dictionary<int, int> coachDic = new Dictionary<int, int>();
					//	闇のコーチプレートの作成と配置
					for ( int i = 0; i < m_ReceiveCoachList.Count; i++ )
					{
						if ( coachDic.ContainsKey( m_ReceiveCoachList[i].id ) == true )
						{
							if ( coachDic[m_ReceiveCoachList[i].id] >= 10 )
							{
								continue;
							}
							else
							{
								coachDic[m_ReceiveCoachList[i].id]++;
							}
						}
						else
						{
							coachDic[m_ReceiveCoachList[i].id] = 1;
						}
						var obj = Instantiate( Resources.Load( "Prefab/UI/BuinPlate" ) ) as GameObject;

						//	部員詳細の画像差し替え処理追加の為カスタムスクリプト化
						cPelvetorBuinPlate plate = obj.GetComponent<cPelvetorBuinPlate>();
						if ( plate != null )
						{
							plate.Init();
							m_FChanger.SetPelvetorBuinPlate( plate, m_ReceiveCoachList[i] );
							plate.SetName( m_ReceiveCoachList[i].name );
							plate.SetPlateType( cPelvetorBuinPlate.ePlateType.COACH );
							// char_id is overwritten with the list index, so selection ids for
							// coaches are positions in m_ReceiveCoachList; AddSelectCoachList and
							// the reselect code rely on this.
							m_ReceiveCoachList[i].char_id = i;
							plate.SetCharId( m_ReceiveCoachList[i].char_id );
							plate.SetGenkaiToppa( 0 );

							plate.SetLockUseFlg( false, false );

							plate.SetCallBack( new cPelvetorBuinPlate.BuinCallBack( plate.OnSelectBuin ) );
							plate.SetCallBackLongDown( null );
							plate.SetCallBackShousai( null );

							plate.SetBuinController( this );
						}

						obj.transform.parent = senshuParent.transform;

						obj.transform.localScale = Vector3.one;
					}
				}
			}
		}

		// Manager plates follow the same steps, skipping null entries; in material mode the base
		// is skipped only when it is a manager (koyoukaMFlg).
		if ( managerParent != null )
		{
			//　子要素のプレートを一旦削除
			while ( managerParent.transform.childCount != 0 )
			{
				GameObject.DestroyImmediate( managerParent.transform.GetChild( 0 ).gameObject );
			}

			if ( dispManagerDataList != null )
			{
				for ( int i = 0; i < dispManagerDataList.Count; i++ )
				{
					if ( dispManagerDataList[i] != null )
					{
						if ( kyoukaModeFlg == true )
						{
							if ( kyoukaMode == KYOUKA_BASE )
							{
								if ( managerTable != null )
								{
									if ( managerTable.ContainsKey( dispManagerDataList[i].id ) == true )
									{
										continue;
									}
								}
							}
							else if ( koyoukaMFlg == true && kyoukaMode == KYOUKA_SOZAI )
							{
								if ( dispManagerDataList[i].id == kyoukaSenshuId )
								{
									continue;
								}
							}
						}
						var obj = Instantiate( Resources.Load( "Prefab/UI/BuinPlate" ) ) as GameObject;

						//	部員詳細の画像差し替え処理追加の為カスタムスクリプト化
						cPelvetorBuinPlate plate = obj.GetComponent<cPelvetorBuinPlate>();
						if ( plate != null )
						{
							plate.Init();
							m_FChanger.SetPelvetorBuinPlate( plate, dispManagerDataList[i] );
							plate.SetName( dispManagerDataList[i].familyname );
							plate.SetPlateType( cPelvetorBuinPlate.ePlateType.MANAGER );
							plate.SetCharId( dispManagerDataList[i].id );
							plate.SetManagerData( dispManagerDataList[i] );
							plate.SetGenkaiToppa( dispManagerDataList[i].lvunit );

							if ( tenbuModeFlg == true )
							{
								// In tenbu mode the manager whose id is cGlobalData.myManagerId is
								// always shown locked, whatever its charlock.
								if ( dispManagerDataList[i].id == cGlobalData.myManagerId )
								{
									plate.SetLockUseFlg( true, true );
								}
								else
								{
									plate.SetLockUseFlg( true, dispManagerDataList[i].charlock );
								}

								plate.SetCallBack( new cPelvetorBuinPlate.BuinCallBack( plate.OnSelectBuin ) );
								plate.SetCallBackLongDown( new cPelvetorBuinPlate.BuinCallBack( plate.OnDispShousai ) );
								plate.SetCallBackShousai( new cPelvetorBuinPlate.ShousaiCallBack( plate.OnSelectBuinKaijo ) );
							}
							else if ( kyoukaModeFlg == true )
							{
								if ( kyoukaMode == KYOUKA_BASE )
								{
									plate.SetLockUseFlg( false, dispManagerDataList[i].charlock );
									plate.SetSingleTouch( true );
								}
								else if ( kyoukaMode == KYOUKA_SOZAI )
								{
									plate.SetLockUseFlg( true, dispManagerDataList[i].charlock );
								}

								plate.SetCallBack( new cPelvetorBuinPlate.BuinCallBack( plate.OnSelectBuin ) );
								plate.SetCallBackLongDown( new cPelvetorBuinPlate.BuinCallBack( plate.OnDispShousai ) );
								plate.SetCallBackShousai( new cPelvetorBuinPlate.ShousaiCallBack( plate.OnSelectBuinKaijo ) );
							}
							else if ( soshituModeFlg == true )
							{
								plate.SetSingleTouch( true );

								plate.SetCallBack( new cPelvetorBuinPlate.BuinCallBack( plate.OnSelectBuin ) );
								plate.SetCallBackLongDown( new cPelvetorBuinPlate.BuinCallBack( plate.OnDispShousai ) );
								plate.SetCallBackShousai( null );
							}
							else
							{
								plate.SetCallBack( new cPelvetorBuinPlate.BuinCallBack( plate.OnDispShousai ) );
								plate.SetCallBackLongDown( null );
								plate.SetCallBackShousai( null );
							}
							plate.SetBuinController( this );
						}

						obj.transform.parent = managerParent.transform;

						obj.transform.localScale = Vector3.one;
					}
				}
			}
		}

		// Only the player list decides the empty message: the single-window text in kyouka and
		// soshitu, the normal one otherwise. Its NoTextSenshu child follows the sort button's
		// active state, so noSenshuTextObjSingle and buttonNarabikae must be assigned.
		if ( noSenshuTextObj != null && dispcharDataList != null )
		{
			if ( kyoukaModeFlg == true || soshituModeFlg == true )
			{
				if ( dispcharDataList.Count == 0 )
				{
					Transform select = noSenshuTextObjSingle.transform.FindChild( "NoTextSenshu" );
					if ( select != null )
					{
						select.SafeSetActivate( buttonNarabikae.activeSelf, false );
					}
					noSenshuTextObjSingle.SetActive( true );
				}
				else
				{
					noSenshuTextObjSingle.SetActive( false );
				}
			}
			else
			{
				if ( dispcharDataList.Count == 0 )
				{
					Transform select = noSenshuTextObj.transform.FindChild( "NoTextSenshu" );
					if ( select != null )
					{
						select.SafeSetActivate( buttonNarabikae.activeSelf, false );
					}
					noSenshuTextObj.SetActive( true );
				}
				else
				{
					noSenshuTextObj.SetActive( false );
				}
			}
		}

		// Entries 0 and 1 must be cLongPressScroll, as the cast throws InvalidCastException
		// otherwise; their long-press state is reset for the new plates.
		if ( scrollbarList != null && scrollbarList.Length >= 2 )
		{
			if ( scrollbarList[0] != null )
			{
				( (cLongPressScroll)scrollbarList[0] ).InitLongButton();
			}
			if ( scrollbarList[1] != null )
			{
				( (cLongPressScroll)scrollbarList[1] ).InitLongButton();
			}
		}
	}

	/// <summary>
	/// スクロールを一番上にして戻す
	/// </summary>
	public void InitScroll()
	{
		//	スクロールを一番上に移動させる
		Debug.Log( "InitScroll" );
		// verticalNormalizedPosition 1 is the top of a ScrollRect; scrollbarList needs at least
		// two entries here and three for InitScrollPopup.
		if ( scrollbarList != null )
		{
			if ( scrollbarList[0] != null )
			{
				scrollbarList[0].verticalNormalizedPosition = 1;
			}
			if ( scrollbarList[1] != null )
			{
				scrollbarList[1].verticalNormalizedPosition = 1;
			}
		}
	}

	/// <summary>
	/// スクロールを一番上にして戻す
	/// </summary>
	public void InitScrollPopup()
	{
		//	ポップアップのスクロールを一番上に移動させる
		Debug.Log( "InitScrollPopup" );
		if ( scrollbarList != null )
		{
			scrollbarList[2].verticalNormalizedPosition = 1;
		}
	}

	/// <summary>
	/// 並び替えボタンが押された時の処理
	/// </summary>
	public void OnOpenNarabikaePopup()
	{
		// Opens the sort popup for the current tab; Update's card-mode branch detects its end and
		// rebuilds.
		if ( sortObj != null )
		{
			sortObj.SetActive( true );

			if ( narabikaeCtrl != null )
			{
				if ( tabFlg == TAB_SENSHU )
				{
					narabikaeCtrl.OpenNarabikaePopup( (int)cPelvetorNarabikae.ePopMode.SENSHU );
				}
				else if ( tabFlg == TAB_MANAGER )
				{
					narabikaeCtrl.OpenNarabikaePopup( (int)cPelvetorNarabikae.ePopMode.MANAGER );
				}
			}

			cSystem.AudioMgr.Play( "Sound/Prefab/SE_043", cAudioManager.eSoundType.SE, 0f );
		}
	}

	/// <summary>
	/// 詳細画面へ移る処理
	/// </summary>
	/// <param name="char_id">詳細を表示する部員ID</param>
	public void OnDispShousaiSenshu( int char_id )
	{
		Debug.Log( "OnDispShousaiSenshu char_id:" + char_id );
		// マップ処理
		if ( subMode != SUBMODE_SHOUSAI_SENSHU )
		{
			// Skipped while the player detail is already shown, so a second long press does not
			// reload the model; oldsubMode keeps the list state for OnBackButtonPush.
			oldsubMode = subMode;
			subMode = SUBMODE_SHOUSAI_SENSHU;

			if ( itiranBaseObj != null )
			{
				itiranBaseObj.SetActive( false );
			}

			if ( shousaiBaseObj != null )
			{
				shousaiBaseObj.SetActive( true );
			}

			if ( shousaiSenshuObj != null )
			{
				// The id is looked up in the displayed list only; if it is absent the detail keeps
				// its previous contents, and GOTO below is still sent.
				for ( int i = 0; i < dispcharDataList.Count; i++ )
				{
					if ( dispcharDataList[i].id == char_id )
					{
						buinShousai.SetSenshuStatus( dispcharDataList[i] );
						buinShousai.SetGakunenImgActive( false, 0 );
						LockButtonControl( dispcharDataList[i].charlock );
						// Remembered for the face and motion editors and for
						// OnUnitEditDuntUseActive, which reloads the model from it.
						cGlobalData.editSelectCharactor = dispcharDataList[i];

						if ( pSenshuFaceObj != null )
						{
							pSenshuFaceObj.SetActive( false );
						}
						if ( pSenshuHyoujiCameraObj != null )
						{
							pSenshuHyoujiCameraObj.SetActive( true );
						}
						if ( pSenshuHyoujiObj != null )
						{
							pSenshuHyoujiObj.SetActive( true );
							if ( pModelLoad != null )
							{
								foreach ( Transform child in pSenshuHyoujiObj.transform )
								{
									// Old models are destroyed, deferred to frame end, before the
									// new one is loaded into the same parent.
									GameObject.DestroyObject( child.gameObject );
								}
								SelectedDetailModel = pModelLoad.Load( dispcharDataList[i] );
								pModelLoad.SetLogData();
								if ( SelectedDetailModel )
								{
									// Outline materials of that shader get _Value1 = 0.05; then
									// the model is parented, put on layer 8 and set to scale 1,
									// the local origin and a 180 degree yaw.
									Material[] materials = SelectedDetailModel.GetMaterialsByShaderName( "MineTo/3D/単品/トゥーン(アウトライン)", true );
									if ( materials != null )
									{
										foreach ( Material material in materials )
										{
											if ( material )
											{
												material.SetFloat( "_Value1", 0.05f );
											}
										}
									}
									pModelLoad.SetUniformData( SelectedDetailModel, 0 );
									SelectedDetailModel.SafeSetParent( pSenshuHyoujiObj );
									SelectedDetailModel.SetLayerRecursively( 8 );
									SelectedDetailModel.SetLocalScale( 1f );
									SelectedDetailModel.SetLocalPosition( 0f, 0f, 0f );
									SelectedDetailModel.SetLocalAngle( 0f, 180f, 0f );
									// mainposition 1 takes the pitcher controller, any other value
									// the batter controller; the current state is replayed from
									// normalized time 0.99.
									if ( dispcharDataList[i].mainposition == 1 )   // ピッチャー
									{
										Animator animator = SelectedDetailModel.GetComponent<Animator>();
										if ( animator && pAnimeCtrlP )
										{
											animator.runtimeAnimatorController = pAnimeCtrlP;
											AnimatorStateInfo anim = animator.GetCurrentAnimatorStateInfo( 0 );
											anim = animator.GetCurrentAnimatorStateInfo( 0 );
											animator.Play( anim.fullPathHash, 0, 0.99f );
										}
										SelectedDetailModel.SafeSetActivate( true, false );
										cMotionHandControl motionHand = SelectedDetailModel.GetComponent<cMotionHandControl>();
										if ( motionHand != null )
										{
											motionHand.InitObject();
											motionHand.SetPitcherObject();
										}
									}
									else
									{       // バッター or それ以外
										Animator animator = SelectedDetailModel.GetComponent<Animator>();
										if ( animator && pAnimeCtrlB )
										{
											animator.runtimeAnimatorController = pAnimeCtrlB;
											AnimatorStateInfo anim = animator.GetCurrentAnimatorStateInfo( 0 );
											anim = animator.GetCurrentAnimatorStateInfo( 0 );
											animator.Play( anim.fullPathHash, 0, 0.99f );
										}
										SelectedDetailModel.SafeSetActivate( true, false );
										cMotionHandControl motionHand = SelectedDetailModel.GetComponent<cMotionHandControl>();
										if ( motionHand != null )
										{
											motionHand.InitObject();
											if ( dispcharDataList[i].mainposition == 2 ) // キャッチャー   
											{
												motionHand.SetBatterObject();
											}
											else                            // ほか
											{
												motionHand.SetBatterObject();
											}
										}
									}
								}
							}
						}

					}
				}

				shousaiSenshuObj.SetActive( true );
			}

			// マネージャー詳細
			if ( shousaiManagerObj != null )
			{
				shousaiManagerObj.SetActive( false );
			}

			// ボタン
			if ( myManagerButtonObj != null )
			{
				myManagerButtonObj.SetActive( false );
			}

			// マップタイトル
			if ( playmakerFSM != null )
			{
				// GOTO is sent only when the view was entered, matching the subMode guard.
				playmakerFSM.SendEvent( "GOTO" );
			}
		}
	}

	/// <summary>
	/// 詳細画面へ移る処理
	/// </summary>
	/// <param name="char_id">詳細を表示するマネージャーID</param>
	public void OnDispShousaiManager( int char_id )
	{
		Debug.Log( "OnDispShousaiManager char_id:" + char_id );

		// マップ処理
		if ( subMode != SUBMODE_SHOUSAI_MANAGER )
		{
			// Same guard as the player detail. Unlike it, the manager is searched in the global
			// box rather than the displayed list, without stopping at the first match, and no 3D
			// model is loaded.
			oldsubMode = subMode;
			subMode = SUBMODE_SHOUSAI_MANAGER;

			if ( itiranBaseObj != null )
			{
				itiranBaseObj.SetActive( false );
			}

			if ( shousaiBaseObj != null )
			{
				shousaiBaseObj.SetActive( true );
			}

			// 選手詳細
			if ( shousaiSenshuObj != null )
			{
				shousaiSenshuObj.SetActive( false );
			}

			// マネージャー詳細
			if ( shousaiManagerObj != null )
			{
				for ( int i = 0; i < cGlobalData.boxManagerDataTbl.Count; i++ )
				{
					if ( cGlobalData.boxManagerDataTbl[i] != null )
					{
						if ( cGlobalData.boxManagerDataTbl[i].id == char_id )
						{
							buinShousai.SetManagerStatus( cGlobalData.boxManagerDataTbl[i] );
							buinShousai.SetGakunenImgActive( false, 1 );
							LockButtonControl( cGlobalData.boxManagerDataTbl[i].charlock );
						}
					}
				}

				shousaiManagerObj.SetActive( true );
			}

			// ボタンの切り替え
			if ( myManagerButtonObj != null )
			{
				// myManagerButtonObj appears only in card mode.
				if ( cardModeFlg == true )
				{
					myManagerButtonObj.SetActive( true );
				}
				else
				{
					myManagerButtonObj.SetActive( false );
				}
			}

			// マップタイトル
			if ( playmakerFSM != null )
			{
				playmakerFSM.SendEvent( "GOTO" );
			}
		}
	}

	/// <summary>
	/// 詳細ボタンにコールバックを渡す
	/// </summary>
	/// <param name="cb"></param>
	public void SetShousaiCollBack( cPelvetorBuinPlate.ShousaiCallBack cb )
	{
		// The stored callback runs on back from either detail view.
		shousaiCB = cb;
	}

	/// <summary>
	/// 強化演出：SE再生処理
	/// </summary>
	private void AnimeSEPlay( int num, int count )
	{
		// Three sound cues are timed from count. SE_083 plays on even counts below num × 2: num 3
		// gives counts 0, 2 and 4.
		if ( count % 2 == 0 )
		{
			if ( num * 2 > count )
			{
				cSystem.AudioMgr.Play( "Sound/Prefab/SE_083", cAudioManager.eSoundType.SE, 0f );
			}
		}

		// SE_084 plays at 24 + 2k for k from 0 to num − 1, capped at ten cues (24 to 42): num 3
		// gives 24, 26 and 28.
		bool breakFlg = false;
		if ( num >= 1 )
		{
			if ( count == 24 )
			{
				breakFlg = true;
			}
		}
		if ( num >= 2 )
		{
			if ( count == 26 )
			{
				breakFlg = true;
			}
		}
		if ( num >= 3 )
		{
			if ( count == 28 )
			{
				breakFlg = true;
			}
		}
		if ( num >= 4 )
		{
			if ( count == 30 )
			{
				breakFlg = true;
			}
		}
		if ( num >= 5 )
		{
			if ( count == 32 )
			{
				breakFlg = true;
			}
		}
		if ( num >= 6 )
		{
			if ( count == 34 )
			{
				breakFlg = true;
			}
		}
		if ( num >= 7 )
		{
			if ( count == 36 )
			{
				breakFlg = true;
			}
		}
		if ( num >= 8 )
		{
			if ( count == 38 )
			{
				breakFlg = true;
			}
		}
		if ( num >= 9 )
		{
			if ( count == 40 )
			{
				breakFlg = true;
			}
		}
		if ( num > 9 )
		{
			if ( count == 42 )
			{
				breakFlg = true;
			}
		}

		if ( breakFlg == true )
		{
			cSystem.AudioMgr.Play( "Sound/Prefab/SE_084", cAudioManager.eSoundType.SE, 0f );
		}

		// The last cue plays once at 58 + 2 × num for num 1 to 10 (num 3 at 64): SE_086 when
		// m_AnimeResSuccessMode is 0, SE_063 otherwise; num 0 or above 10 gets no last cue. Every
		// count stays below 90, inside the play state.
		breakFlg = false;
		if ( num == 1 )
		{
			if ( count == 60 )
			{
				breakFlg = true;
			}
		}
		if ( num == 2 )
		{
			if ( count == 62 )
			{
				breakFlg = true;
			}
		}
		if ( num == 3 )
		{
			if ( count == 64 )
			{
				breakFlg = true;
			}
		}
		if ( num == 4 )
		{
			if ( count == 66 )
			{
				breakFlg = true;
			}
		}
		if ( num == 5 )
		{
			if ( count == 68 )
			{
				breakFlg = true;
			}
		}
		if ( num == 6 )
		{
			if ( count == 70 )
			{
				breakFlg = true;
			}
		}
		if ( num == 7 )
		{
			if ( count == 72 )
			{
				breakFlg = true;
			}
		}
		if ( num == 8 )
		{
			if ( count == 74 )
			{
				breakFlg = true;
			}
		}
		if ( num == 9 )
		{
			if ( count == 76 )
			{
				breakFlg = true;
			}
		}
		if ( num == 10 )
		{
			if ( count == 78 )
			{
				breakFlg = true;
			}
		}

		if ( breakFlg == true )
		{
			if ( m_AnimeResSuccessMode == 0 )
			{
				cSystem.AudioMgr.Play( "Sound/Prefab/SE_086", cAudioManager.eSoundType.SE, 0f );
			}
			else
			{
				cSystem.AudioMgr.Play( "Sound/Prefab/SE_063", cAudioManager.eSoundType.SE, 0f );
			}
		}
	}

	/// <summary>
	/// 強化演出アニメのホワイトアウト処理
	/// </summary>
	/// <param name="mode">0:ホワイトアウト/1:ホワイトイン</param>
	public void UpdateGachaAnimeWhite( int mode, bool flg = false )
	{
		// mode 0 raises alpha by 0.1 per call and mode 1 lowers it by 0.05; the Image gets the
		// value clamped to 0 to 1 while m_WhiteAlpha itself overshoots.
		if ( mode == 0 )
		{
			m_WhiteAlpha += 0.1f;
		}
		else if ( mode == 1 )
		{
			m_WhiteAlpha -= 0.05f;
		}

		if ( whiteImg != null )
		{
			float alpha = m_WhiteAlpha;
			if ( mode == 0 )
			{
				if ( alpha >= 1f )
				{
					alpha = 1f;
				}
			}
			else if ( mode == 1 )
			{
				if ( alpha <= 0f )
				{
					alpha = 0f;
				}
			}
			whiteImg.color = new Color( 1f, 1f, 1f, alpha );
			// Raycasts are blocked while any white shows, so taps cannot reach the UI below until
			// alpha is exactly 0.
			whiteImg.raycastTarget = !( alpha == 0.0f );
		}

		if ( mode == 0 )
		{
			// At 1.5, about 15 calls after starting from 0, the model is moved to x = 2.4, the
			// result object is shown and the pre-result state entered; flg picks the soshitu
			// variant.
			if ( m_WhiteAlpha >= 1.5f )
			{
				if ( pBuildupModelObj != null )
				{
					Vector3 modelPos = pBuildupModelObj.transform.localPosition;

					modelPos.x = 2.4f;

					pBuildupModelObj.transform.localPosition = modelPos;
				}

				if ( buildupResultObj != null )
				{
					buildupResultObj.SetActive( true );
				}

				if ( !flg )
				{
					m_SubMode = MODE_BUILDUP_RESULT_PRE;
				}
				else
				{
					m_SubMode = MODE_BUILDUP_S_RESULT_PRE;
				}
			}
		}
		else if ( mode == 1 )
		{
			// m_SEPlayFlg limits SE_085 to one play per fade-in.
			if ( m_WhiteAlpha <= 0.4f )
			{
				if ( m_SEPlayFlg == false )
				{
					cSystem.AudioMgr.Play( "Sound/Prefab/SE_085", cAudioManager.eSoundType.SE, 0f );
					m_SEPlayFlg = true;
				}
			}

			// At 0 the fade ends in the result state, which waits for AnimeClose.
			if ( m_WhiteAlpha <= 0f )
			{
				if ( !flg )
				{
					m_SubMode = MODE_BUILDUP_RESULT;
				}
				else
				{
					m_SubMode = MODE_BUILDUP_S_RESULT;
				}
			}
		}
	}

	/// <summary>
	/// 強化演出アニメ開始処理：強化指導
	/// </summary>
	/// <param name="num">演出を行う部員の数</param>
	/// <param name="mode">結果が変わる成功倍率を１・２で行う</param>
	public void OnStartBuildupAnime( int num, int mode )
	{
		// m_SubModeの更新
		m_SubMode = MODE_BUILDUP_ANIME_PLAY;
		// Resets counter, alpha and sound flag and stores the entry count and success mode read by
		// AnimeSEPlay; the non-normal m_SubMode makes Update run the animation instead of the
		// card-mode polling.
		mBuildupAnimeCnt = 0;
		m_WhiteAlpha = 0f;

		m_SEPlayFlg = false;
		m_AnimeDataNum = num;
		m_AnimeResSuccessMode = mode;

		//	ホワイトアウト演出の初期化
		if ( whiteObj != null )
		{
			whiteObj.SetActive( true );
		}
		if ( whiteImg != null )
		{
			whiteImg.color = new Color( 1, 1, 1, m_WhiteAlpha );
		}

		//	演出中に復帰した時の為に位置を戻す
		if ( pBuildupModelObj != null )
		{
			Vector3 modelPos = pBuildupModelObj.transform.localPosition;

			modelPos.x = 0f;

			pBuildupModelObj.transform.localPosition = modelPos;
		}
	}

	/// <summary>
	/// 強化演出アニメ開始処理：素質開花
	/// </summary>
	/// <param name="num">固定で１を入れてもらう</param>
	public void OnStartBuildupSoshituAnime( int num )
	{
		// m_SubModeの更新
		m_SubMode = MODE_BUILDUP_S_ANIME_PLAY;
		mBuildupAnimeCnt = 0;
		m_WhiteAlpha = 0f;

		m_SEPlayFlg = false;
		m_AnimeDataNum = num;
		// Soshitu always uses success mode 1, so its last cue is SE_063.
		m_AnimeResSuccessMode = 1;

		//	ホワイトアウト演出の初期化
		if ( whiteObj != null )
		{
			whiteObj.SetActive( true );
		}
		if ( whiteImg != null )
		{
			whiteImg.color = new Color( 1, 1, 1, m_WhiteAlpha );
		}

		//	演出中に復帰した時の為に位置を戻す
		if ( pBuildupModelObj != null )
		{
			Vector3 modelPos = pBuildupModelObj.transform.localPosition;

			modelPos.x = 0f;

			pBuildupModelObj.transform.localPosition = modelPos;
		}
	}

	/// <summary>
	/// 強化演出アニメ終了処理
	/// </summary>
	public void OnBuildupAnimeEnd()
	{
		// Kyouka results restore the header and soshitu results refresh the chosen face; m_SubMode
		// is left for AnimeClose to reset.
		if ( buildupResultObj != null )
		{
			buildupResultObj.SetActive( false );
		}

		if ( m_SubMode == MODE_BUILDUP_RESULT )
		{
			pHeaderUI.OnDispUIBackAndHelp();
		}
		else if ( m_SubMode == MODE_BUILDUP_S_RESULT )
		{
			m_SoshituControl.SelectCharaFaceUpdate();
		}

		TransitionFSM( "GOTO" );
	}

	/// <summary>
	/// アニメ復帰処理：共通
	/// </summary>
	public void AnimeWakeUp()
	{
		// Acts only during a play state: lets the kyouka or soshitu controller restore its
		// animation, and hides the header for kyouka.
		if ( m_SubMode == MODE_BUILDUP_ANIME_PLAY )
		{
			m_KyoukaControl.AnimeWakeUp();
			pHeaderUI.OnDispUINone();
		}
		else if ( m_SubMode == MODE_BUILDUP_S_ANIME_PLAY )
		{
			m_SoshituControl.AnimeWakeUp();
		}
	}

	/// <summary>
	/// アニメ閉じる処理
	/// </summary>
	public void AnimeClose()
	{
		// Leaves a result state for MODE_NOMAL after the owning controller closes its view; in any
		// other state nothing happens.
		if ( m_SubMode == MODE_BUILDUP_RESULT )
		{
			if ( m_KyoukaControl != null )
			{
				m_KyoukaControl.AnimeClose();
			}
			m_SubMode = MODE_NOMAL;
		}
		else if ( m_SubMode == MODE_BUILDUP_S_RESULT )
		{
			if ( m_SoshituControl != null )
			{
				m_SoshituControl.AnimeClose();
			}
			m_SubMode = MODE_NOMAL;
		}
	}

	/// <summary>
	/// 戻るボタンが押された時の処理
	/// </summary>
	public void OnBackButtonPush()
	{
		int temp;


		if ( subMode == SUBMODE_SHOUSAI_SENSHU )
		{
			// Swaps the states: list 0 then detail 10 gives subMode 10 and oldsubMode 0, and back
			// makes subMode 0 and oldsubMode 10.
			temp = subMode;
			subMode = oldsubMode;
			oldsubMode = temp;

			// shousaiCB runs before the list is shown again.
			if ( shousaiCB != null )
			{
				shousaiCB();
				Debug.Log( "shousaiCB OK" );
			}
			else
			{
				Debug.Log( "shousaiCB NG" );
			}

			if ( itiranBaseObj != null )
			{
				itiranBaseObj.SetActive( true );
			}

			if ( shousaiBaseObj != null )
			{
				shousaiBaseObj.SetActive( false );
			}

			if ( pSenshuHyoujiCameraObj != null )
			{
				pSenshuHyoujiCameraObj.SetActive( false );
			}
			// The model view is hidden and its children destroyed, so the next detail open loads a
			// fresh model.
			if ( pSenshuHyoujiObj != null )
			{
				pSenshuHyoujiObj.SetActive( false );
				foreach ( Transform child in pSenshuHyoujiObj.transform )
				{
					GameObject.DestroyObject( child.gameObject );
				}
			}
		}
		else if ( subMode == SUBMODE_SHOUSAI_MANAGER )
		{
			// Manager back does the same as player back, including tearing down the model view.
			temp = subMode;
			subMode = oldsubMode;
			oldsubMode = temp;

			if ( shousaiCB != null )
			{
				shousaiCB();
				Debug.Log( "shousaiCB OK" );
			}
			else
			{
				Debug.Log( "shousaiCB NG" );
			}

			if ( itiranBaseObj != null )
			{
				itiranBaseObj.SetActive( true );
			}

			if ( shousaiBaseObj != null )
			{
				shousaiBaseObj.SetActive( false );
			}

			if ( pSenshuHyoujiCameraObj != null )
			{
				pSenshuHyoujiCameraObj.SetActive( false );
			}
			if ( pSenshuHyoujiObj != null )
			{
				pSenshuHyoujiObj.SetActive( false );
				foreach ( Transform child in pSenshuHyoujiObj.transform )
				{
					GameObject.DestroyObject( child.gameObject );
				}
			}
		}
	}

	/// <summary>
	/// ロックボタンの制御を行う
	/// </summary>
	/// <param name="set_lock">trueでロックに、falseでロック解除に</param>
	public void LockButtonControl( bool set_lock )
	{
		// buttonProLock needs two entries: [0] is shown when unlocked and [1] when locked.
		if ( buttonProLock != null )
		{
			if ( set_lock )
			{
				if ( buttonProLock[0] != null )
				{
					buttonProLock[0].SetActive( false );
				}
				if ( buttonProLock[1] != null )
				{
					buttonProLock[1].SetActive( true );
				}
			}
			else
			{
				if ( buttonProLock[0] != null)
				{
					buttonProLock[0].SetActive( true );
				}
				if ( buttonProLock[1] != null )
				{
					buttonProLock[1].SetActive( false );
				}
			}
		}
	}

	/// <summary>
	/// ロックボタンが押された時の処理
	/// </summary>
	public void OnLockButtonPress()
	{
		//	ロック処理呼び出し
		if ( subMode == SUBMODE_SHOUSAI_SENSHU )
		{
			// The lock is applied to the character in the current detail view, then the buttons
			// flip; outside a detail view only the buttons change.
			buinShousai.SetCharactorLock( true );
		}

		if ( subMode == SUBMODE_SHOUSAI_MANAGER )
		{
			buinShousai.SetManagerLock( true );
		}

		//	表示切り替え
		LockButtonControl( true );
	}

	/// <summary>
	/// 現在ロック中ボタンが押された時の処理
	/// </summary>
	public void OnNowLockButtonPress()
	{
		//	ロック解除処理呼び出し
		if ( subMode == SUBMODE_SHOUSAI_SENSHU )
		{
			buinShousai.SetCharactorLock( false );
		}

		if ( subMode == SUBMODE_SHOUSAI_MANAGER )
		{
			buinShousai.SetManagerLock( false );
		}

		//	表示切り替え
		LockButtonControl( false );
	}

	/// <summary>
	/// カード一覧モードの解除
	/// </summary>
	public void OnCardItiranModeEnd()
	{
		// Clearing the flag stops Update's sort-popup polling.
		cardModeFlg = false;
	}

	/// <summary>
	/// 転部一覧モードの解除
	/// </summary>
	public void OnTenbuItiranModeEnd()
	{
		tenbuModeFlg = false;
	}

	/// <summary>
	/// 強化指導モードの解除
	/// </summary>
	public void OnKyoukaModeEnd()
	{
		kyoukaModeFlg = false;
	}

	/// <summary>
	/// 素質開花モードの解除
	/// </summary>
	public void OnSoshituModeEnd()
	{
		soshituModeFlg = false;
	}

	/// <summary>
	/// 枠追加ボタンが押された時の処理
	/// </summary>
	public void OnWakuTuikaPush()
	{
		// tabMode 2 covers any tabFlg other than the two tabs.
		int tabMode;
		if ( tabFlg == TAB_SENSHU )
		{
			tabMode = 0;
		}
		else if ( tabFlg == TAB_MANAGER )
		{
			tabMode = 1;
		}
		else
		{
			tabMode = 2;
		}

		//	ダイヤ確認
		if ( cSystem.PrefMgr.UserData.Daiya <= 0 )
		{
			// With no diamonds the popup offers the shop instead: OK leads to OK_PressGotoShop.
			if ( m_WakuAddOkPopup != null )
			{
				string addString = "選手";
				if ( tabMode == 0 )
				{
					addString = "選手";
				}
				else if ( tabMode == 1 )
				{
					addString = "マネージャー";
				}

				m_WakuAddPopup.SetPopupText2( "ダイヤが足りません。" );
				m_WakuAddPopup.SetPopupText3( "所持ダイヤ： <color=#e60000>" + cSystem.PrefMgr.UserData.Daiya + "</color> 個" );
				m_WakuAddPopup.SetPopupText4( "<color=#e60000>ショップでダイヤを購入しますか？</color>" );
				m_WakuAddPopup.OnPopupOpenOKCancel( "所持" + addString + "枠拡張",
					new cPopupController.CallBackButton( Cancel_Press ),
					new cPopupController.CallBackButton( OK_PressGotoShop ) );
			}
		}
		else
		{
			if ( m_WakuAddPopup != null )
			{
				int targetNum = 0;
				string strName = "選手";
				if ( tabMode == 0 )
				{
					strName = "選手";
					targetNum = cGlobalData.cardcharactor_max;
				}
				else if ( tabMode == 1 )
				{
					strName = "マネージャー";
					targetNum = cGlobalData.cardmanager_max;
				}
				else if ( tabMode == 2 )
				{
					strName = "プロ選手";
					targetNum = cGlobalData.cardpro_max;
				}

				// At 90 or more only an info popup opens; below it the confirm popup shows the +3
				// step for one diamond, e.g. 60 to 63.
				if ( targetNum >= 90 )
				{
					m_WakuAddOkPopup.SetPopupText2( string.Empty );
					m_WakuAddOkPopup.SetPopupText3( "所持" + strName + "枠はこれ以上拡張できません" );
					m_WakuAddOkPopup.SetPopupText4( string.Empty );
					m_WakuAddOkPopup.OnPopupOpenOK( "所持" + strName + "枠拡張", new cPopupController.CallBackButton( Cancel_Press ) );
				}
				else
				{
					m_WakuAddPopup.SetPopupText2( "ダイヤ1個で所持" + strName + "枠を<color=#ff0000>3</color>拡張できます" );
					m_WakuAddPopup.SetPopupText3( "所持" + strName + "枠：" + targetNum + " → <color=#ff0000>" + (targetNum + 3) + "</color>" );
					m_WakuAddPopup.SetPopupText4( "所持ダイヤ：" + cSystem.PrefMgr.UserData.Daiya + " 個" );
					m_WakuAddPopup.OnPopupOpenOKCancel( "所持" + strName + "枠拡張",
						new cPopupController.CallBackButton( Cancel_Press ),
						new cPopupController.CallBackButton( OK_Press ) );
				}
			}
		}
	}

	/// <summary>
	/// 枠追加処理：OK
	/// </summary>
	public void OK_Press()
	{
		// Shows the connecting indicator with touches blocked; only the player and manager tabs
		// map to a request, whose reply arrives in Notify and ends in CapacityResult.
		if ( cSystem.SceneCtrl.Scene != null )
		{
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}
		if ( tabFlg == TAB_SENSHU )
		{
			OnCapacityExtendConnectStart( cServerConnectManager.eCapacityExtendCode.Player );
		}
		if ( tabFlg == TAB_MANAGER )
		{
			OnCapacityExtendConnectStart( cServerConnectManager.eCapacityExtendCode.Manager );
		}
	}

	/// <summary>
	/// 枠追加処理：Cancel
	/// </summary>
	public void Cancel_Press()
	{
		return;
	}

	/// <summary>
	/// ショップ遷移処理
	/// </summary>
	public void OK_PressGotoShop()
	{
		// Hides the list, writes screen 0 and sends GOTO to the lobby FSM rather than this one.
		if ( itiranBaseObj != null )
		{
			itiranBaseObj.SetActive( false );
		}

		SetFSMSubMode( 0 );
		if ( pSceneLobby != null )
		{
			pSceneLobby.TransitionFSM( "GOTO" );
		}
	}

	//--------------------------------

	/// <summary>
	/// 選択部員数表示ポップアップに対するコールバック
	/// </summary>
	public void OK_TenbuResult()
	{
		return;
	}

	/// <summary>
	/// 転部ボタンが押された時の処理
	/// </summary>
	public void OnTenbuButtonPush()
	{
		// The decision button is shared: tenbu opens a confirmation popup, while kyouka and
		// soshitu hand the selection to their controller and send BACK.
		if ( tenbuModeFlg == true )
		{
			TransitionFSM( "TRANSITION" );
			if ( m_TenbuPopup != null )
			{
				//	ポップアップ親オブジェクト内プレートを一旦削除
				string noticeText = "選択した部員を転部させても宜しいですか？";
				bool r_flg = false;

				if ( platePopupParent != null )
				{
					// The popup plates are rebuilt from the selection with null callbacks, so they
					// are display only. r_flg becomes true when any selected member has a rarity
					// number above 0, which shows the warning text.
					while ( platePopupParent.transform.childCount != 0 )
					{
						GameObject.DestroyImmediate( platePopupParent.transform.GetChild( 0 ).gameObject );
					}

					for ( int i = 0; i < tenbuSensyuCharDataTbl.Count; i++ )
					{
						var obj = Instantiate( Resources.Load( "Prefab/UI/BuinPlate" ) ) as GameObject;

						//	部員詳細の画像差し替え処理追加の為カスタムスクリプト化
						cPelvetorBuinPlate plate = obj.GetComponent<cPelvetorBuinPlate>();
						if ( plate != null )
						{
							plate.Init();
							m_FChanger.SetPelvetorBuinPlate( plate, tenbuSensyuCharDataTbl[i] );

							int rare_no = cGlobalData.GetRareNo( tenbuSensyuCharDataTbl[i].rare );
							if ( rare_no > 0 )
							{
								r_flg = true;
							}

							plate.SetName( tenbuSensyuCharDataTbl[i].familyname );
							plate.SetPlateType( cPelvetorBuinPlate.ePlateType.PLAYER );
							plate.SetCharId( tenbuSensyuCharDataTbl[i].id );
							plate.SetCharData( tenbuSensyuCharDataTbl[i] );
							plate.SetGenkaiToppa( tenbuSensyuCharDataTbl[i].lvunit );

							plate.SetCallBack( null );
							plate.SetCallBackShousai( null );
						}

						obj.transform.parent = platePopupParent.transform;

						obj.transform.localScale = Vector3.one;
					}

					for ( int i = 0; i < tenbuManagerCharDataTbl.Count; i++ )
					{
						var obj = Instantiate( Resources.Load( "Prefab/UI/BuinPlate" ) ) as GameObject;

						//	部員詳細の画像差し替え処理追加の為カスタムスクリプト化
						cPelvetorBuinPlate plate = obj.GetComponent<cPelvetorBuinPlate>();
						if ( plate != null )
						{
							plate.Init();
							m_FChanger.SetPelvetorBuinPlate( plate, tenbuManagerCharDataTbl[i] );

							int rare_no = cGlobalData.GetRareNo( tenbuManagerCharDataTbl[i].rare );
							if ( rare_no > 0 )
							{
								r_flg = true;
							}

							plate.SetName( tenbuManagerCharDataTbl[i].familyname );
							plate.SetPlateType( cPelvetorBuinPlate.ePlateType.MANAGER );
							plate.SetCharId( tenbuManagerCharDataTbl[i].id );
							plate.SetManagerData( tenbuManagerCharDataTbl[i] );
							plate.SetGenkaiToppa( tenbuManagerCharDataTbl[i].lvunit );

							plate.SetCallBack( null );
							plate.SetCallBackShousai( null );
						}

						obj.transform.parent = platePopupParent.transform;

						obj.transform.localScale = Vector3.one;
					}
				}

				// R以上警告文の制御
				if ( warningTextObj != null )
				{
					if ( r_flg == true )
					{
						warningTextObj.SetActive( true );
					}
					else
					{
						warningTextObj.SetActive( false );
					}
				}

				//ポップアップを開く
				m_TenbuPopup.OnPopupOpenOKCancel( noticeText,
						new cPopupController.CallBackButton( TenbuOK_Press ),
						new cPopupController.CallBackButton( TenbuCancel_Press ) );
			}

			//	ポップアップ内スクロールを最上部に移動
			if ( tenbuPopupScrollbar != null )
			{
				tenbuPopupScrollbar.verticalNormalizedPosition = 1f;
			}
		}
		else if ( kyoukaModeFlg == true )
		{
			if ( m_KyoukaControl != null )
			{
				if ( kyoukaMode == KYOUKA_BASE )
				{
					// Base mode takes the first selected player, or the first manager when no
					// player is chosen; material mode passes all three tables.
					if ( tenbuSensyuCharDataTbl.Count > 0 )
					{
						m_KyoukaControl.OnSetKyoukaData( tenbuSensyuCharDataTbl[0] );
					}
					else if ( tenbuManagerCharDataTbl.Count > 0 )
					{
						m_KyoukaControl.OnSetKyoukaData( tenbuManagerCharDataTbl[0] );
					}
				}
				else if ( kyoukaMode == KYOUKA_SOZAI )
				{
					m_KyoukaControl.OnSetSozaiData( tenbuSensyuCharDataTbl, tenbuManagerCharDataTbl, selectedCoachTbl );
				}
			}
			TransitionFSM( "BACK" );
		}
		else if ( soshituModeFlg == true )
		{
			if ( m_SoshituControl != null )
			{
				if ( tenbuSensyuCharDataTbl.Count > 0 )
				{
					m_SoshituControl.OnSetKaikaData( tenbuSensyuCharDataTbl[0] );
				}
				else if ( tenbuManagerCharDataTbl.Count > 0 )
				{
					m_SoshituControl.OnSetKaikaData( tenbuManagerCharDataTbl[0] );
				}
			}
			TransitionFSM( "BACK" );
		}
	}

	/// <summary>
	/// 転部ポップアップのOK時の処理
	/// </summary>
	public void TenbuOK_Press()
	{
		// Sends SWITCH_1, shows the connecting indicator with touches blocked, then sends the
		// retire request; Notify passes the reply to TenbuResult.
		TransitionFSM( "SWITCH_1" );


		if ( cSystem.SceneCtrl.Scene != null )
		{
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}

		OnDormitoryRetireConnectStart();
	}

	/// <summary>
	/// 転部ポップアップ
	/// </summary>
	public void TenbuCancel_Press()
	{
		// SWITCH_2 follows on the next tenbu-mode Update via m_CancelFlg, so the two events reach
		// the FSM in separate frames.
		TransitionFSM( "SWITCH_1" );
		m_CancelFlg = true;
	}

	public void SetSelectAndBuyText()
	{
		// m_SelectBuyText needs two entries. The limit is the box total capped at 20: e.g. 15
		// players and 12 managers give 27, shown as n/20.
		if ( m_SelectBuyText[0] != null )
		{
			//　20が最大なのでこれ以上は処理しないこと
			int allNum = cGlobalData.boxCharDataTbl.Count + cGlobalData.boxManagerDataTbl.Count;
			if ( allNum > 20 )
			{
				allNum = 20;
			}
			int MaxSelectNo = allNum;
			int selectNum = tenbuSelectCnt + tenbuManagerSelectCnt;

			m_SelectBuyText[0].text = string.Empty + selectNum + "/" + MaxSelectNo + "人";
		}

		if ( m_SelectBuyText[1] != null )
		{
			// Price per member is base_price × (9 + level) / dormitory_resale_factor, truncated to
			// int before adding: base 100, lvpow 1 and factor 10 give 100. Players use lvpow and
			// rarity table 0, managers lviya and table 1.
			int buyGz = 0;
			if ( tenbuSensyuCharDataTbl != null )
			{
				for ( int i = 0; i < tenbuSensyuCharDataTbl.Count; i++ )
				{
					float pow = tenbuSensyuCharDataTbl[i].lvpow;
					float calcbase_sensyu = cSystem.DatabaseMgr.GetRarity( tenbuSensyuCharDataTbl[i].rare, 0 ).base_price;
					float tmpBuy_sensyu = calcbase_sensyu * (( 9 + pow ) / cSystem.DatabaseMgr.GetConstValue().dormitory_resale_factor );
					buyGz += (int)tmpBuy_sensyu;
				}
			}
			if ( tenbuManagerCharDataTbl != null )
			{
				for ( int i = 0; i < tenbuManagerCharDataTbl.Count; i++ )
				{
					float iya = tenbuManagerCharDataTbl[i].lviya;
					float calcbase_manager = cSystem.DatabaseMgr.GetRarity( tenbuManagerCharDataTbl[i].rare, 1 ).base_price;
					float tmpBuy_manager = calcbase_manager * (( 9 + iya ) / cSystem.DatabaseMgr.GetConstValue().dormitory_resale_factor );
					buyGz += (int)tmpBuy_manager;
				}
			}

			m_SelectBuyText[1].text = string.Empty + buyGz + "Gz";
		}
	}

	/// <summary>
	/// 強化・転属・素質開花、特殊コーチの部員プレートの選択処理を行えるかのチェック
	/// </summary>
	/// <param name="char_id">チェック対象プレートID</param>
	/// <param name="mane_flg">マネージャープレート処理かどうか</param>
	/// <param name="sel_ok">選択処理を行うかどうか、行うならtrue行わないならfalse</param>
	/// <returns>選択可能かどうか、可能ならtrue、不可能ならfalse</returns>
	public bool OnSelectBuinCheck( int char_id, bool mane_flg, bool sel_ok )
	{
		// Returns false when a selection would exceed the active mode's limit: tenbu min(box
		// total, 20), kyouka base min(box total, 1), kyouka material min(box total + coaches, 10),
		// soshitu 1. With sel_ok false a mode returns early without comparing counts. E.g. tenbu
		// with 5 players and 3 managers has limit 8, so a ninth selection is refused; an empty box
		// gives limit 0 and refuses every selection.
		bool chk = true;

		if ( tenbuModeFlg == true )
		{
			//　20が最大なのでこれ以上は処理しないこと
			int allNum = cGlobalData.boxCharDataTbl.Count + cGlobalData.boxManagerDataTbl.Count;
			if ( allNum > 20 )
			{
				allNum = 20;
			}
			int MaxSelectNo = allNum;

			if ( sel_ok == false )
			{
				return chk;
			}

			if ( tenbuSelectCnt + tenbuManagerSelectCnt >= MaxSelectNo )
			{
				chk = false;
			}
		}

		if ( kyoukaModeFlg == true )
		{
			if ( kyoukaMode == KYOUKA_BASE )
			{
				//　1が最大なのでこれ以上は処理しないこと
				int allNum = cGlobalData.boxCharDataTbl.Count + cGlobalData.boxManagerDataTbl.Count;
				if ( allNum > 1 )
				{
					allNum = 1;
				}
				int MaxSelectNo = allNum;

				if ( sel_ok == false )
				{
					return chk;
				}

				if ( tenbuSelectCnt + tenbuManagerSelectCnt >= MaxSelectNo )
				{
					chk = false;
				}
			}
			else if ( kyoukaMode == KYOUKA_SOZAI )
			{
				//　10が最大なのでこれ以上は処理しないこと
				int allNum = cGlobalData.boxCharDataTbl.Count + cGlobalData.boxManagerDataTbl.Count + m_ReceiveCoachList.Count;
				if ( allNum > 10 )
				{
					allNum = 10;
				}
				int MaxSelectNo = allNum;

				if ( sel_ok == false )
				{
					return chk;
				}

				if ( tenbuSelectCnt + tenbuManagerSelectCnt >= MaxSelectNo )
				{
					chk = false;
				}
			}
		}

		if ( soshituModeFlg == true )
		{
			//　1が最大なのでこれ以上は処理しないこと
			int MaxSelectNo = 1;

			if ( sel_ok == false )
			{
				return chk;
			}

			if ( tenbuSelectCnt + tenbuManagerSelectCnt >= MaxSelectNo )
			{
				chk = false;
			}
		}

		return chk;
	}

	/// <summary>
	/// カード画面部員プレート選択データ選手側
	/// </summary>
	/// <param name="set_buin"></param>
	public void LastTouchBuinCheckSensyu( cPelvetorBuinPlate set_buin )
	{
		// Acts only in the single-select modes. The earlier touched plate is toggled off through
		// its own OnSelectBuin when a different plate is touched; touching the same plate twice
		// clears the record. E.g. touch A, then B: A is deselected and B recorded; touch B again:
		// the record is cleared.
		bool check = false;
		if ( kyoukaModeFlg == true )
		{
			if ( kyoukaMode == KYOUKA_BASE )
			{
				check = true;
			}
		}

		if ( soshituModeFlg == true )
		{
			check = true;
		}

		if ( check == true )
		{
			if ( lastTouchSensyuData != null )
			{
				if ( set_buin != lastTouchSensyuData )
				{
					lastTouchSensyuData.OnSelectBuin();
				}
			}

			if ( lastTouchManagerData != null )
			{
				if ( set_buin != lastTouchManagerData )
				{
					lastTouchManagerData.OnSelectBuin();
				}
			}

			if ( set_buin != lastTouchSensyuData )
			{
				lastTouchSensyuData = set_buin;
			}
			else
			{
				lastTouchSensyuData = null;
			}

			lastTouchManagerData = null;
		}
	}

	/// <summary>
	/// カード画面部員プレート選択データマネージャー側
	/// </summary>
	/// <param name="set_buin"></param>
	public void LastTouchBuinCheckManager( cPelvetorBuinPlate set_buin )
	{
		// Manager twin of the method above; a manager touch always clears the player record.
		bool check = false;
		if ( kyoukaModeFlg == true )
		{
			if ( kyoukaMode == KYOUKA_BASE )
			{
				check = true;
			}
		}

		if ( soshituModeFlg == true )
		{
			check = true;
		}

		if ( check == true )
		{
			if ( lastTouchSensyuData != null )
			{
				if ( set_buin != lastTouchSensyuData )
				{
					lastTouchSensyuData.OnSelectBuin();
				}
			}

			if ( lastTouchManagerData != null )
			{
				if ( set_buin != lastTouchManagerData )
				{
					lastTouchManagerData.OnSelectBuin();
				}
			}

			lastTouchSensyuData = null;
			if ( set_buin != lastTouchManagerData )
			{
				lastTouchManagerData = set_buin;
			}
			else
			{
				lastTouchManagerData = null;
			}
		}
	}

	/// <summary>
	/// 入部処理
	/// </summary>
	/// <param name="char_id"></param>
	public void OnNyubuSelect( int char_id, int add_cnt, bool coachflag = false )
	{
		// add_cnt is added as given, and its sign decides whether the member joins or leaves the
		// selection lists; coach toggles also change tenbuSelectCnt, so they share the player
		// counter in every limit check.
		tenbuSelectCnt += add_cnt;

		// 選択部員の番号の振り分け処理
		UpdateSelectTenbu();

		if ( add_cnt > 0 )
		{
			if ( coachflag == false )
			{
				AddTenbuSenshuChar( char_id );
			}
			else
			{
				AddSelectCoachList( char_id );
			}
		}
		else if ( add_cnt < 0 )
		{
			if ( coachflag == false )
			{
				DelTenbuSenshuChar( char_id );
			}
			else
			{
				RemoveSelectCoachList( char_id );
			}
		}

		if ( tenbuModeFlg == true )
		{
			SetSelectAndBuyText();
		}

		if ( kyoukaModeFlg == true )
		{
			SetKyoukaSozaiText();
		}

		//	決定action有効化
		if ( m_KetteiTouch != null )
		{
			// The decision button is enabled while either count is above 0 and disabled when both
			// are 0.
			if ( tenbuSelectCnt > 0 )
			{
				m_KetteiTouch.OnSetUseFlg( true );
			}
			else if ( tenbuManagerSelectCnt > 0 )
			{
				m_KetteiTouch.OnSetUseFlg( true );
			}
			else if ( tenbuSelectCnt == 0 && tenbuManagerSelectCnt == 0 )
			{
				m_KetteiTouch.OnSetUseFlg( false );
			}
		}
	}

	/// <summary>
	/// 入部処理:マネージャー
	/// </summary>
	/// <param name="plate"></param>
	/// <param name="char_id"></param>
	public void OnNyubuManagerSelect( cPelvetorBuinPlate plate, int char_id, int add_cnt )
	{
		tenbuManagerSelectCnt += add_cnt;

		// 選択部員の番号の振り分け処理
		UpdateSelectTenbuManager();

		if ( add_cnt > 0 )
		{
			AddTenbuManagerChar( char_id );
		}
		else if ( add_cnt < 0 )
		{
			DelTenbuManagerChar( char_id );
		}

		if ( tenbuModeFlg == true )
		{
			SetSelectAndBuyText();
		}

		if ( kyoukaModeFlg == true )
		{
			SetKyoukaSozaiText();
		}

		//	決定action有効化
		if ( m_KetteiTouch != null )
		{
			if ( tenbuSelectCnt > 0 )
			{
				m_KetteiTouch.OnSetUseFlg( true );
			}
			else if ( tenbuManagerSelectCnt > 0 )
			{
				m_KetteiTouch.OnSetUseFlg( true );
			}
			else if ( tenbuSelectCnt == 0 && tenbuManagerSelectCnt == 0 )
			{
				m_KetteiTouch.OnSetUseFlg( false );
			}
		}
	}

	public void AddTenbuSenshuChar( int char_id )
	{
		// Negative ids are ignored; every box entry with this id is added, since the loop does not
		// stop at the first match.
		if ( char_id >= 0 )
		{
			if ( cGlobalData.boxCharDataTbl != null )
			{
				for ( int i = 0; i < cGlobalData.boxCharDataTbl.Count; i++ )
				{
					if ( cGlobalData.boxCharDataTbl[i].id == char_id )
					{
						cCharactorData.Parameta buy_char = cGlobalData.boxCharDataTbl[i];
						tenbuSensyuCharDataTbl.Add( buy_char );
					}
				}
			}
		}
	}

	public void DelTenbuSenshuChar( int char_id )
	{
		if ( tenbuSensyuCharDataTbl != null )
		{
			for ( int i = 0; i < tenbuSensyuCharDataTbl.Count; i++ )
			{
				// Removes only the first entry with this id.
				if ( tenbuSensyuCharDataTbl[i].id == char_id )
				{
					tenbuSensyuCharDataTbl.RemoveAt( i );
					break;
				}
			}
		}
	}

	public void UpdateTenbuSenshuChar()
	{
		// Deletes each selected player from the global box by id (first match), then empties the
		// selection.
		while ( tenbuSensyuCharDataTbl.Count > 0 )
		{
			if ( tenbuSensyuCharDataTbl[0] != null )
			{
				for ( int i = 0; i < cGlobalData.boxCharDataTbl.Count; i++ )
				{
					if ( tenbuSensyuCharDataTbl[0].id == cGlobalData.boxCharDataTbl[i].id )
					{
						cGlobalData.boxCharDataTbl.RemoveAt( i );
						break;
					}
				}
				tenbuSensyuCharDataTbl.RemoveAt( 0 );
			}
		}

		tenbuSensyuCharDataTbl.Clear();
	}

	public void AddTenbuManagerChar( int char_id )
	{
		if ( char_id >= 0 )
		{
			if ( cGlobalData.boxManagerDataTbl != null )
			{
				for ( int i = 0; i < cGlobalData.boxManagerDataTbl.Count; i++ )
				{
					if ( cGlobalData.boxManagerDataTbl[i].id == char_id )
					{
						cManagerCharData.Parameta buy_manager = cGlobalData.boxManagerDataTbl[i];
						tenbuManagerCharDataTbl.Add( buy_manager );
					}
				}
			}
		}
	}

	public void DelTenbuManagerChar( int char_id )
	{
		if ( tenbuManagerCharDataTbl != null )
		{
			for ( int i = 0; i < tenbuManagerCharDataTbl.Count; i++ )
			{
				if ( tenbuManagerCharDataTbl[i].id == char_id )
				{
					tenbuManagerCharDataTbl.RemoveAt( i );
					break;
				}
			}
		}
	}

	public void UpdateTenbuManagerChar()
	{
		while ( tenbuManagerCharDataTbl.Count > 0 )
		{
			if ( tenbuManagerCharDataTbl[0] != null )
			{
				for ( int i = 0; i < cGlobalData.boxManagerDataTbl.Count; i++ )
				{
					if ( tenbuManagerCharDataTbl[0].id == cGlobalData.boxManagerDataTbl[i].id )
					{
						cGlobalData.boxManagerDataTbl.RemoveAt( i );
						break;
					}
				}
				tenbuManagerCharDataTbl.RemoveAt( 0 );
			}
		}

		tenbuManagerCharDataTbl.Clear();
	}

	public void AddSelectCoachList( int char_id )
	{
		if ( char_id >= 0 )
		{
			if ( m_ReceiveCoachList != null )
			{
				for ( int i = 0; i < m_ReceiveCoachList.Count; i++ )
				{
					// Matched by char_id, which CreatePlate set to the coach's list index; only
					// the first match is added.
					if ( m_ReceiveCoachList[i].char_id == char_id )
					{
						selectedCoachTbl.Add( m_ReceiveCoachList[i] );
						break;
					}
				}
			}
		}
	}

	public void RemoveSelectCoachList( int char_id )
	{
		if ( selectedCoachTbl != null )
		{
			for ( int i = 0; i < selectedCoachTbl.Count; i++ )
			{
				if ( selectedCoachTbl[i].char_id == char_id )
				{
					selectedCoachTbl.RemoveAt( i );
					break;
				}
			}
		}
	}

	/// <summary>
	/// 表示ナンバー振り直し
	/// </summary>
	public void UpdateSelectTenbu()
	{
	}

	/// <summary>
	/// 表示ナンバー振り直し
	/// </summary>
	public void UpdateSelectTenbuManager()
	{
	}

	/// <summary>
	/// IDに対し行番号の情報を入れたハッシュを作成
	/// </summary>
	/// <param name="list"></param>
	/// <returns></returns>
	public Hashtable GetIDTable( List<cCharactorData.Parameta> list )
	{
		// Maps each id to its list position; Hashtable.Add throws ArgumentException on a repeated
		// key, so ids in the list must be distinct.
		Hashtable table = new Hashtable();

		for ( int i = 0; i < list.Count; i++ )
		{
			table.Add( list[i].id, i );
		}

		return table;
	}

	public Hashtable GetIDTable( List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo> list )
	{
		Hashtable table = new Hashtable();

		for ( int i = 0; i < list.Count; i++ )
		{
			// Coaches are keyed by char_id, their list index.
			table.Add( list[i].char_id, i );
		}

		return table;
	}

	public Hashtable GetIDTable( List<cManagerCharData.Parameta> list )
	{
		Hashtable table = new Hashtable();

		for ( int i = 0; i < list.Count; i++ )
		{
			table.Add( list[i].id, i );
		}

		return table;
	}

	/// <summary>
	/// 背景豆知識BGMスタート処理
	/// </summary>
	private void OnPlayBGM()
	{
		// The completion callback stores the playing id and the BGM's label in static lobby
		// fields.
		cSystem.AudioMgr.PlayBGM
		(
			m_BGM,
			( int id ) =>
			{
				cSceneLobby.playBgmId = id;
				cSceneLobby.playBgmName = Library.Common.LabeledEnumAttribute.GetLabel( m_BGM );
				return;
			}
		);
	}

	//	「トップへ戻る」ボタンが押された時の処理と中にお引越し処理
	public void OnLooksEdit_Touch()
	{
		if ( cGlobalData.editSelectCharactor != null )
		{
			Debug.Log( string.Empty );
		}

		// Sends SWITCH_1; the editSelectCharactor check only logs.
		TransitionFSM( "SWITCH_1" );
	}

	/// <summary>寮モデル表示制御：鉛筆に必要な部分のみ補充する処理</summary>
	private void OnFaceEditPre()
	{
		// Copies the detail model into the unit editor found through the FSM's UnitEdit variable:
		// existing children are destroyed, the clone is parented, mirrored when needed and
		// assigned to cUnitEdit.Model. Any absent object along the way ends the method early.
		if ( !playmakerFSM || !SelectedDetailModel )
		{
			return;
		}
		FsmGameObject fsmFaceEditObj = playmakerFSM.FsmVariables.GetFsmGameObject( "UnitEdit" );
		if ( fsmFaceEditObj == null || !fsmFaceEditObj.Value )
		{
			return;
		}
		Transform modelDataObj = fsmFaceEditObj.Value.transform.FindChild( "UnitEditController/3DModel/ModelData" );
		if ( !modelDataObj )
		{
			return;
		}
		int i;
		// Counting down keeps indices valid while children are removed.
		for ( i = modelDataObj.childCount - 1; i >= 0; i-- )
		{
			DestroyObject( modelDataObj.GetChild( i ).gameObject );
		}
		if ( !SelectedDetailModel )
		{
			return;
		}
		GameObject modelCopy = Instantiate( SelectedDetailModel );
		modelCopy.SafeSetParent( modelDataObj );
		Transform unitEditObj = fsmFaceEditObj.Value.transform.FindChild( "UnitEditController/UnitEdit" );
		if ( !unitEditObj )
		{
			return;
		}
		cUnitEdit unitEdit = unitEditObj.GetComponent<cUnitEdit>();
		if ( !unitEdit )
		{
			return;
		}
		if ( modelCopy )
		{
			cMotionHandControl srcMotionHand = SelectedDetailModel.GetComponent<cMotionHandControl>();
			if ( srcMotionHand )
			{
				cMotionHandControl dstMotionHand = modelCopy.GetComponent<cMotionHandControl>();
				if ( dstMotionHand )
				{
					// The copy is mirrored when it is a left-handed pitcher or a right-handed
					// non-pitcher. A right-handed pitcher is not mirrored.
					if ( (
							cMotionHandControl.eMotionType.Pitcher == srcMotionHand.MotionType &&
							dstMotionHand.GetLefty()
						) ||
						( cMotionHandControl.eMotionType.Pitcher != srcMotionHand.MotionType && !dstMotionHand.GetLefty() ) )
					{
						dstMotionHand.SetLocalScaleX( -1f );
						dstMotionHand.ReversalTexture( false );
					}
				}
				// This component is read from the clone and tells its animation whether the source
				// is a pitcher.
				cModelAnimation srcModelAnim = modelCopy.GetComponent<cModelAnimation>();
				if ( srcModelAnim )
				{
					srcModelAnim.SetPitcherFlag( cMotionHandControl.eMotionType.Pitcher == srcMotionHand.MotionType );
				}
			}
			unitEdit.Model = modelCopy;
		}
	}

	//	「モーションエディット」ボタンが押された時の処理と中にお引越し処理
	public void OnMotionEdit_Touch()
	{
		cGlobalData.motionEditMode = 1;	//	0:通常まばたきあり、1:モーションのみまばたき無し
		if ( cGlobalData.editSelectCharactor != null )
		{
			Debug.Log( string.Empty );
		}

		TransitionFSM( "SWITCH_2" );
	}

	/// <summary>
	/// 寮モデル表示制御：モーションエディットからトップに戻るとき用、FSM
	/// </summary>
	public void OnMotionEditDuntUseDisable()
	{
		// Hides the model view; OnMotionEditDuntUseActive shows it again.
		if ( pSenshuHyoujiCameraObj != null )
		{
			pSenshuHyoujiCameraObj.SetActive( false );
		}
		if ( pSenshuHyoujiObj != null )
		{
			pSenshuHyoujiObj.SetActive( false );
		}
	}

	/// <summary>
	/// 寮モデル表示制御：モーションエディットからトップに戻るとき用、FSM
	/// </summary>
	public void OnMotionEditDuntUseActive()
	{
		if ( pSenshuHyoujiCameraObj != null )
		{
			pSenshuHyoujiCameraObj.SetActive( true );
		}
		if ( pSenshuHyoujiObj != null )
		{
			pSenshuHyoujiObj.SetActive( true );
			// Replays each child's current state from normalized time 0.99, as when the model was
			// first loaded.
			if ( pModelLoad != null )
			{
				//	部屋にいる子モデルのアニメを再生し直す
				foreach ( Transform child in pSenshuHyoujiObj.transform )
				{
					GameObject childObj = child.gameObject;
					if ( childObj != null )
					{
						Animator anim = childObj.GetComponent<Animator>();
						if ( anim != null )
						{
							AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo( 0 );
							info = anim.GetCurrentAnimatorStateInfo( 0 );
							anim.Play( info.fullPathHash, 0, 0.99f );
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 寮モデル表示制御：顔エディットからトップに戻るとき用、編成画面で使用
	/// </summary>
	public void OnUnitEditDuntUseActive()
	{
		// Rebuilds the model from cGlobalData.editSelectCharactor with the same steps as
		// OnDispShousaiSenshu, so that field must be set before this runs.
		if ( pSenshuHyoujiCameraObj != null )
		{
			pSenshuHyoujiCameraObj.SetActive( true );
		}
		if ( pSenshuHyoujiObj != null )
		{
			pSenshuHyoujiObj.SetActive( true );
			if ( pModelLoad != null )
			{
				//	部屋にいる子モデルを全て削除
				foreach ( Transform child in pSenshuHyoujiObj.transform )
				{
					GameObject.DestroyObject( child.gameObject );
				}
				SelectedDetailModel = pModelLoad.Load( cGlobalData.editSelectCharactor );
				pModelLoad.SetLogData();
				if ( SelectedDetailModel )
				{
					Material[] materials = SelectedDetailModel.GetMaterialsByShaderName( "MineTo/3D/単品/トゥーン(アウトライン)", true );
					if ( materials != null )
					{
						foreach ( Material material in materials )
						{
							if ( material )
							{
								material.SetFloat( "_Value1", 0.05f );
							}
						}
					}
					pModelLoad.SetUniformData( SelectedDetailModel, 0 );
					SelectedDetailModel.SafeSetParent( pSenshuHyoujiObj );
					SelectedDetailModel.SetLayerRecursively( 8 );
					SelectedDetailModel.SetLocalScale( 1f );
					SelectedDetailModel.SetLocalPosition( 0f, 0f, 0f );
					SelectedDetailModel.SetLocalAngle( 0f, 180f, 0f );
					if ( cGlobalData.editSelectCharactor.mainposition == 1 )   // ピッチャー
					{
						Animator animator = SelectedDetailModel.GetComponent<Animator>();
						if ( animator && pAnimeCtrlP )
						{
							animator.runtimeAnimatorController = pAnimeCtrlP;
							AnimatorStateInfo anim = animator.GetCurrentAnimatorStateInfo( 0 );
							anim = animator.GetCurrentAnimatorStateInfo( 0 );
							animator.Play( anim.fullPathHash, 0, 0.99f );
						}
						SelectedDetailModel.SafeSetActivate( true, false );
						cMotionHandControl motionHand = SelectedDetailModel.GetComponent<cMotionHandControl>();
						if ( motionHand != null )
						{
							motionHand.InitObject();
							motionHand.SetPitcherObject();
						}
					}
					else
					{       // バッター or それ以外
						Animator animator = SelectedDetailModel.GetComponent<Animator>();
						if ( animator && pAnimeCtrlB )
						{
							animator.runtimeAnimatorController = pAnimeCtrlB;
							AnimatorStateInfo anim = animator.GetCurrentAnimatorStateInfo( 0 );
							anim = animator.GetCurrentAnimatorStateInfo( 0 );
							animator.Play( anim.fullPathHash, 0, 0.99f );
						}
						SelectedDetailModel.SafeSetActivate( true, false );
						cMotionHandControl motionHand = SelectedDetailModel.GetComponent<cMotionHandControl>();
						if ( motionHand != null )
						{
							motionHand.InitObject();
							if ( cGlobalData.editSelectCharactor.mainposition == 2 ) // キャッチャー   
							{
								motionHand.SetBatterObject();
							}
							else                            // ほか
							{
								motionHand.SetBatterObject();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>寮モデル表示制御：鉛筆に必要な部分のみ補充する処理</summary>
	private void OnMotionEdit2Pre()
	{
		if ( !playmakerFSM || !SelectedDetailModel )
		{
			return;
		}
		// Same flow as OnFaceEditPre for the motion editor, with the same mirroring rule written
		// as nested branches, and the clone's cModelAnimation assigned to cMotionEdit.Model.
		FsmGameObject fsmFaceEditObj = playmakerFSM.FsmVariables.GetFsmGameObject( "MotionEdit" );
		if ( fsmFaceEditObj == null || !fsmFaceEditObj.Value )
		{
			return;
		}
		Transform modelDataObj = fsmFaceEditObj.Value.transform.FindChild( "MotionEditController/3DModel/ModelData" );
		if ( !modelDataObj )
		{
			return;
		}
		int i;
		for ( i = modelDataObj.childCount - 1; i >= 0; i-- )
		{
			DestroyObject( modelDataObj.GetChild( i ).gameObject );
		}
		if ( !SelectedDetailModel )
		{
			return;
		}
		GameObject modelCopy = Instantiate( SelectedDetailModel );
		modelCopy.SafeSetParent( modelDataObj );
		Transform motionEditObj = fsmFaceEditObj.Value.transform.FindChild( "MotionEditController/MotionEdit" );
		if ( !motionEditObj )
		{
			return;
		}
		cMotionEdit motionEdit = motionEditObj.GetComponent<cMotionEdit>();
		if ( !motionEdit )
		{
			return;
		}
		if ( modelCopy )
		{
			cModelAnimation dstModelAnim = modelCopy.GetComponent<cModelAnimation>();
			cMotionHandControl dstMotionHand = modelCopy.GetComponent<cMotionHandControl>();
			cMotionHandControl srcMotionHand = SelectedDetailModel.GetComponent<cMotionHandControl>();
			if ( dstMotionHand && srcMotionHand )
			{
				if ( cMotionHandControl.eMotionType.Pitcher == srcMotionHand.MotionType )
				{
					if ( dstMotionHand.GetLefty() )
					{
						dstMotionHand.SetLocalScaleX( -1f );
						dstMotionHand.ReversalTexture( false );
					}
				}
				else if ( !dstMotionHand.GetLefty() )
				{
					dstMotionHand.SetLocalScaleX( -1f );
					dstMotionHand.ReversalTexture( false );
				}
			}
			motionEdit.Model = dstModelAnim;
		}
	}

	//  -----------ここから下は通信関係の処理--------------

	/// <summary>
	/// 選手・マネージャー情報読み出し
	/// </summary>
	private void SetUnitData()
	{
		// Builds the global player and manager data when the unit list has results; the item list
		// request starts afterwards either way, since check is set true before the test.
		bool check = false;
		if ( cGlobalData.m_UnitListData != null )
		{
			if ( cGlobalData.m_UnitListData.results != null )
			{
				cGlobalData.AddDebugStr( "UnitListConnenctSuccess 1111" );
				cGlobalData.CreateSenshuManagerData( cGlobalData.m_UnitListData );
				check = true;
			}
		}
		check = true;
		//	送る情報取得：アイテム
		if ( check == true )
		{
			ItemListConnectStart();
		}
	}

	/// <summary>
	/// オーダー情報書き換え
	/// </summary>
	private void SetOrderData()
	{
		// プロチームがまだアクティブでないなら転がしておく
		cGlobalData.AddDebugStr( "SetOrderData proTeamData 0" );
		// Makes sure the pro team slot exists before members and order are written into it.
		if ( cGlobalData.proTeamData[0] == null )
		{
			cGlobalData.AddDebugStr( "SetOrderData proTeamData[0] == null" );
			cGlobalData.proTeamData[0] = new cTeamData();
		}

		// UnitList取得後直ちにオーダを取得しているため、正確なUnitList情報を用いてプロの選手陣容を取得する
		// m_UnitListDataがセットされていれば行う
		if ( cGlobalData.m_UnitListData != null )
		{
			cGlobalData.AddDebugStr( "SetOrderData 1" );
			if ( cGlobalData.m_UnitListData.results != null )
			{
				cGlobalData.AddDebugStr( "SetOrderData 2" );
				cGlobalData.AddDebugStr( "SetOrderData 3" );
				// The member list is replaced by the global pro member list only when a unit list
				// was received.
				cGlobalData.proTeamData[0].teammember = null;
				cGlobalData.proTeamData[0].teammember = cGlobalData.proCharData.member;
				cGlobalData.AddDebugStr( "SetOrderData 4" );
			}
		}
		else
		{
			cGlobalData.AddDebugStr( "m_UnitListData = null" );
		}

		//大オーダー情報受け取り
		if ( orderListData != null )
		{
			cGlobalData.AddDebugStr( "SetOrderData 4" );
			if ( orderListData.results != null )
			{
				cGlobalData.AddDebugStr( "SetOrderData 5" );
				// 受け取ったデータをセット
				for ( int i = 0; i < cGlobalData.proTeamData[0].order.Length; i++ )
				{
					// Each order slot is filled from the reply, or cleared when the reply has
					// fewer entries. Numbers: batting order up to 8 takes the main position, later
					// entries take batting order + 1, e.g. order 9 gets number 10.
					if ( i < orderListData.results.order.Length )
					{
						cServerConnectManager.cOrderInfo orderInfo = orderListData.results.order[i];

						// セット
						cGlobalData.proTeamData[0].order[i].SetParameta( orderInfo.battingorder, orderInfo.charactorid, orderInfo.mainposition, true );

						// 選手の背番号をポジション番号にする(欠番の場合は10番で、存在しなければnumberは-1)
						cCharactorData.Parameta charPara = cGlobalData.proTeamData[0].GetCheckID( cGlobalData.proTeamData[0].order[i].charactorid );

						// 選手がいるか
						if ( charPara != null )
						{
							if ( cGlobalData.proTeamData[0].order[i].battingorder <= 8 )
							{
								// ポジションを背番号に割り当てる
								charPara.SetNumber( cGlobalData.proTeamData[0].order[i].mainposition );
							}
							else
							{
								// 9番以降の投手は打順で代用する
								charPara.SetNumber( cGlobalData.proTeamData[0].order[i].battingorder + 1 );
							}
							Debug.Log( "[" + cGlobalData.proTeamData[0].order[i].battingorder + "]" + " : number = " + charPara.number );
						}
					}
					else
					{
						// データがない場合は空を詰める
						cGlobalData.proTeamData[0].order[i].SetParameta( 0, 0, 0, false );
					}
				}
				// オーダーのレアリティ情報が異常な可能性を検知する
				bool error = false;
				// Any slot with an id above 0 that is not in the team marks the order invalid, and
				// the whole order is replaced by GetOrderRelySet.
				for ( int i = 0; i < cGlobalData.proTeamData[0].order.Length; i++ )
				{
					if ( cGlobalData.proTeamData[0].order[i].charactorid > 0 )
					{
						cCharactorData.Parameta charPara = cGlobalData.proTeamData[0].GetCheckID( cGlobalData.proTeamData[0].order[i].charactorid );
						if ( charPara == null )
						{
							error = true;
							break;
						}
					}
				}
				// 異常があったらオーダー情報を正常化させる
				if ( error )
				{
					cGlobalData.proTeamData[0].order = cGlobalData.proTeamData[0].GetOrderRelySet();
					Debug.Log( "正常なオーダーデータが受け取れてないよ" );
				}
			}
		}
	}

	/// <summary>
	/// Money from the last retire reply; Update puts it into the result popup text.
	/// </summary>
	int m_Gz = 0;
	/// <summary>
	/// 転部の結果をもとにオーダー画面で使用する物に赴むく
	/// </summary>
	private void TenbuResult()
	{
		// Adds the reply's money, removes the chosen members from the global boxes by reference
		// (first occurrence), empties the selection and sends TRANSITION; once OnTenbuResultEnd
		// sets m_DeleteFlg, Update rebuilds the list.
		TransitionFSM( "SWITCH_1" );

		if ( retireData != null && retireData.results != null )
		{
			m_Gz = retireData.results.money;
			cSystem.PrefMgr.UserData.AddMoney( m_Gz );
		}
		else
		{
			m_Gz = 0;
		}

		if ( tenbuManagerCharDataTbl.Count > 0 )
		{
			for ( int i = 0; i < tenbuManagerCharDataTbl.Count; i++ )
			{
				cGlobalData.boxManagerDataTbl.Remove( tenbuManagerCharDataTbl[i] );
			}
			tenbuManagerCharDataTbl.Clear();
		}

		if ( tenbuSensyuCharDataTbl.Count > 0 )
		{
			for ( int i = 0; i < tenbuSensyuCharDataTbl.Count; i++ )
			{
				cGlobalData.boxCharDataTbl.Remove( tenbuSensyuCharDataTbl[i] );
			}
			tenbuSensyuCharDataTbl.Clear();
		}

		TransitionFSM( "TRANSITION" );
	}

	/// <summary>
	/// 転部部員ポップアップの撤去が完了したら
	/// </summary>
	public void OnTenbuResultEnd()
	{
		// Consumed by the next Update in tenbu mode.
		m_DeleteFlg = true;
	}

	/// <summary>
	/// 枠増加処理が終わったらやる処理
	/// </summary>
	private void CapacityResult( bool flg )
	{
		// nowTab starts at 0, so any tab other than managers counts as players. On success the
		// capacity grows by 3, the add button is re-evaluated, one diamond is deducted locally and
		// the popup shows old and new capacity, e.g. 60 to 63; on failure only the indicator is
		// hidden.
		if ( cSystem.SceneCtrl.Scene != null )
		{
			cSystem.SceneCtrl.Scene.InvisibleConnect();
		}

		if ( flg == true )
		{
			int nowTab = 0;
			if ( tabFlg == TAB_SENSHU )
			{
				nowTab = 0;
			}
			if ( tabFlg == TAB_MANAGER )
			{
				nowTab = 1;
			}

			// 枠拡張処理開始
			SetTourokuNinzuText();
			if ( m_WakuAddOkPopup != null )
			{
				int targetNum = 0;
				string strName = "選手";
				if ( nowTab == 0 )
				{
					strName = "選手";
					targetNum = cGlobalData.cardcharactor_max;
					cGlobalData.cardcharactor_max += 3;
					if ( cGlobalData.CheckCharactorCardNum() == true )
					{
						buttonTuika.OnSetUseFlg( true );
					}
					else
					{
						buttonTuika.OnSetUseFlg( false );
					}
				}
				else if ( nowTab == 1 )
				{
					strName = "マネージャー";
					targetNum = cGlobalData.cardmanager_max;
					cGlobalData.cardmanager_max += 3;
					if ( cGlobalData.CheckManagerCardNum() == true )
					{
						buttonTuika.OnSetUseFlg( true );
					}
					else
					{
						buttonTuika.OnSetUseFlg( false );
					}
				}
				else if ( nowTab == 2 )
				{
					strName = "プロ選手";
					targetNum = cGlobalData.cardpro_max;
					cGlobalData.cardpro_max += 3;
					if ( cGlobalData.CheckProCharactorNum() == true )
					{
						buttonTuika.OnSetUseFlg( true );
					}
					else
					{
						buttonTuika.OnSetUseFlg( false );
					}
				}

				// ダイヤの更新
				cSystem.PrefMgr.UserData.AddDaiya( -1 );
				// Called again after the increase so the count text shows the new capacity; the
				// earlier call still showed the old one.
				SetTourokuNinzuText();
				m_WakuAddOkPopup.SetPopupText2( "所持" + strName + "を拡張しました" );
				m_WakuAddOkPopup.SetPopupText3( "枠：" + targetNum + " → <color=#ff0000>" + ( targetNum + 3 ) + "</color>" );
				m_WakuAddOkPopup.OnPopupOpenOK( "所持" + strName + "枠拡張", new cPopupController.CallBackButton( Cancel_Press ) );
			}
		}
	}

	/// <summary>
	/// アイテムリスト読み出しが成功した時の処理
	/// </summary>
	public void ItemListConnectSuccess()
	{
		// Copies each received item count into the global item data, then hides the connecting
		// indicator; success is set true before the test, so the indicator is hidden even without
		// results.
		bool success = false;
		if ( itemListData != null )
		{
			if ( itemListData.results != null )
			{
				success = true;

				if ( itemListData.results.items != null )
				{
					for ( int i = 0; i < itemListData.results.items.Length; i++ )
					{
						var table = itemListData.results.items[i];
						int itemDataId = table.id;
						int value = table.num;
						int TmId = table.item_id;

						cGlobalData.itemData.SetItemCount( TmId, value, itemDataId );
					}
				}
			}
		}
		// 遷移
		success = true;
		if ( success == true )
		{
			if ( cSystem.SceneCtrl.Scene != null )
			{
				cSystem.SceneCtrl.Scene.InvisibleConnect();
			}
		}
	}

	/// <summary>
	/// アイテムリスト読み込み失敗時の処理(特にやることはない)
	/// </summary>
	public void ItemListConnectError()
	{
	}

	/// <summary>
	/// 枠追加の接続開始処理
	/// </summary>
	public void OnCapacityExtendConnectStart( cServerConnectManager.eCapacityExtendCode code )
	{
		// The reply comes back through Notify as CapacityExtend.
		cSystem.ServerMgr.Connect_CapacityExtend( this, code );
	}

	/// <summary>
	/// ユニットリスト読み出しの開始
	/// </summary>
	public void OnUnitListConnectStart()
	{
		cGlobalData.AddDebugStr( "cGakuseiPelvetorController OnUnitListConnectStart" );

		cSystem.ServerMgr.Connect_UnitList
		(
			this,
			cServerConnectManager.eGetPlayerManager.All,	//	全て
			cServerConnectManager.eGetPlayerManagerGrade.None,	//	前回と同じ
			true,	//	選手毎の最大評価取得
			true,	//	選手試合成績
			cServerConnectManager.eGetPlayerManagerGrade.None	//	前回と同じ
		);
		cGlobalData.AddDebugStr( "OnUnitListConnectStart 1111" );

	}

	/// <summary>
	/// オーダーリスト読み出しの開始
	/// </summary>
	public void OnOrderListConnectStart()
	{
		cSystem.ServerMgr.Connect_OrderList( this, 2 );
	}

	/// <summary>
	/// 転部サーバー接続開始処理
	/// </summary>
	public void OnDormitoryRetireConnectStart()
	{
		// Collects the ids of the selected players and managers, skipping null entries, for the
		// retire request.
		List<int> sensyuTable = new List<int>();
		List<int> managerTable = new List<int>();

		for ( int i = 0; i < tenbuSensyuCharDataTbl.Count; i++ )
		{
			if ( tenbuSensyuCharDataTbl[i] != null )
			{
				sensyuTable.Add( tenbuSensyuCharDataTbl[i].id );
			}
		}
		for ( int i = 0; i < tenbuManagerCharDataTbl.Count; i++ )
		{
			if ( tenbuManagerCharDataTbl[i] != null )
			{
				managerTable.Add( tenbuManagerCharDataTbl[i].id );
			}
		}
		// 通信開始
		cSystem.ServerMgr.Connect_DormitoryRetire( this, sensyuTable.ToArray(), managerTable.ToArray(), null );
	}

	/// <summary>
	/// アイテムリスト読み出しの開始
	/// </summary>
	public void ItemListConnectStart()
	{
		// 通信中表示
		if ( cSystem.SceneCtrl.Scene != null )
		{
			// The indicator shown here is hidden by ItemListConnectSuccess.
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}

		cSystem.ServerMgr.Connect_ItemList( this );
	}

	/// <summary>
	/// 通信側からのコーチリスト取得
	/// </summary>
	public void OnConnectCoachList()
	{
		// Notify replaces m_ReceiveCoachList with the reply, and CreatePlate turns it into coach
		// plates.
		cSystem.ServerMgr.Connect_CoachList( this );
	}

	/// <summary>
	/// サーバー通信起動時に返されてくる
	/// </summary>
	/// <param name="subject"></param>
	/// <returns></returns>
	public override bool Notify( cMonoBehaviourEx subject )
	{
		// Handles every queued entry from the server manager: Argument[0] is the connection type
		// and Argument[1] the payload. Finished replies store data and call the matching handler;
		// errors hide the indicator only for UnitList and DormitoryRetire. Afterwards
		// CheckNotifyConnectError can stop the base handling by returning false.
		if ( subject && subject.SubjectData != null && subject is cServerConnectManager )
		{
			for ( int i = 0; i < subject.SubjectData.Count(); i++ )
			{
				cGlobalData.AddDebugStr( "cGakuseiPelvetorController Notify :" + (int)subject.SubjectData[i].Command );
				switch ( subject.SubjectData[i].Command )
				{
					// サーバー通信正常終了通知
					case telvarenDefine.eSendType.ConnectFinished:
						{
							cGlobalData.AddDebugStr( "cGakuseiPelvetorController telvarenDefine.eSendType.ConnectFinished" );
							cServerConnectManager.eConnectType type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[ 0 ];
							bool pop_flg = (bool)subject.SubjectData[ i ].Argument[ 2 ];
							switch ( type )
							{
								// 選手・マネージャー情報取得
								case cServerConnectManager.eConnectType.UnitList:
									cGlobalData.AddDebugStr( "ConnectFinished 選手・マネージャ情報を取得" );
									// 受け取ったデータをグローバルデータへセット
									cGlobalData.m_UnitListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUnitList;

									// グローバルデータをもとにセットアップ
									SetUnitData();
									break;
								//　オーダー情報取得
								case cServerConnectManager.eConnectType.OrderList:
									cGlobalData.AddDebugStr( "ConnectFinished BIGオーダー取得" );
									// The order reply is stored and applied before TRANSITION is
									// sent.
									orderListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveOrderList;

									// グローバルデータをもとにセットアップ
									SetOrderData();

									TransitionFSM( "TRANSITION" );
									break;
								case cServerConnectManager.eConnectType.DormitoryRetire:
									{
										cGlobalData.AddDebugStr( "ConnectFinished 転部通信" );
										retireData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveDormitoryRetire;
										// オーダー画面へ戻り、グローバルデータを更新させる
										TenbuResult();
										break;
									}
								case cServerConnectManager.eConnectType.CapacityExtend:
									{
										cServerConnectManager.cReceiveItem pData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveItem;
										if ( pData == null )
										{
											CapacityResult( false );
										}
										else if ( pData.error == null )
										{
											CapacityResult( true );
										}
										else
										{
											CapacityResult( false );
										}
									}
									break;
								case cServerConnectManager.eConnectType.ItemList:
									// The item list reply moves the lobby's FSM, not this
									// controller's.
									itemListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveItemList;
									ItemListConnectSuccess();
									pSceneLobby.TransitionFSM( "TRANSITION" );
									break;
								case cServerConnectManager.eConnectType.CoachList:
									{
										cServerConnectManager.cReceiveCoachList data = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveCoachList;

										// The coach list is replaced, not merged, before
										// TRANSITION.
										m_ReceiveCoachList.Clear();
										m_ReceiveCoachList.AddRange( data.results.coaches );

										TransitionFSM( "TRANSITION" );
									}
									break;
							}
							break;
						}
					// サーバー通信エラー発生通知
					case telvarenDefine.eSendType.ConnectError:
						cGlobalData.AddDebugStr( "cGakuseiPelvetorController telvarenDefine.eSendType.ConnectError" );
						cServerConnectManager.eConnectType type_er = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
						switch ( type_er )
						{
							// 選手・マネージャー情報取得
							case cServerConnectManager.eConnectType.UnitList:
								if ( cSystem.SceneCtrl.Scene != null )
								{
									cSystem.SceneCtrl.Scene.InvisibleConnect();
								}
								break;
							//　オーダー情報取得
							case cServerConnectManager.eConnectType.OrderList:
								break;
							// 枠追加通信
							case cServerConnectManager.eConnectType.CapacityExtend:
								break;
							case cServerConnectManager.eConnectType.DormitoryRetire:
								cGlobalData.AddDebugStr( "ConnectError 転部通信" );
								if ( cSystem.SceneCtrl.Scene != null )
								{
									cSystem.SceneCtrl.Scene.InvisibleConnect();
								}
								break;
							case cServerConnectManager.eConnectType.ItemList:
								break;
						}
						break;
				}
			}
		}

        // エラー検知
        if ( !Library.Common.telvarenUtility.CheckNotifyConnectError( subject, (cFade)null, false ) )
        {
            return false;
        }

		// 基本クラスで処理されるイベント
		return base.Notify( subject );
	}
}
