/*
 * Drives a batting-order edit screen. It copies a team's saved order into a working array, lets
 * the player swap batters, bench players and fielding positions by dragging, and redraws the name
 * plates from that array. UI event handlers move a three-state touch machine (m_TouchEventOrder
 * with m_TouchNo) and set ChangeDataFlg so that Update redraws on the next frame. InitData or
 * InitBigData must run first: they pick the normal or BIG team data and set m_OrderMode, which
 * later decides which save routine and which scene transition the exit, save and popup handlers
 * use. Saving copies the working array back into the team order, stores it and sends the entry to
 * the server, whose reply arrives in Notify. A second panel lists team members outside the order
 * as instantiated plates, so one of them can be compared with and swapped for a chosen order
 * player.
 */
using System.Collections;
using System.Collections.Generic;

using Library.Common;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;


/// ====================================
/// <summary>
/// オーダー画面のオーダー部分の制御
/// </summary>
/// ===================================
public class cOrderSelectController : cActor
{
	/// ============================
	/// <summary>
	/// オーダー画面で使うSE
	/// </summary>
	/// ============================
	public enum eAUDIO_SE
	{
		/// <summary>
		/// PlaySE subtracts one from the enum value, so SE_001 plays m_AudioSE[0] and SE_002 plays
		/// m_AudioSE[1]. SE_START maps to -1 and is rejected by PlaySE's range check.
		/// </summary>
		SE_START = 0,	//音量調整用[ UI_OrderSwipe ]

		SE_001,			//[ UI_OrderSwipe ]
		SE_002,			//[ UI_CMNclick ]
		SE_003,			//[ UI_CMNback ]
		SE_004,			//[ UI_OrderSwitch_Start ]
		SE_005,			//[ ]
		SE_006,			//[ ]
		SE_007,			//[ ]
		SE_008,			//[ ]
		SE_009,			//[ ]
		SE_010,			//[ ]
		SE_011,			//[ ]
		SE_012,			//[ ]
		SE_013,			//[ ]
		SE_014,			//[ ]
		SE_015,			//[ ]
		SE_016,			//[ ]
		SE_017,			//[ ]
		SE_018,			//[ ]
		SE_019,			//[ ]

		/// <summary>
		/// With SE_START at 0, SE_NOT has the value 20, one past SE_019.
		/// </summary>
		SE_NOT,			//SE数取得用

	}

	/// ============================
	/// <summary>
	/// タッチの状態
	/// </summary>
	/// ============================
	public enum eTOUCH_EVENT
	{
		/// <summary>
		/// Member_Press moves DONTTOUCH to FIRST_TOUCH. Entering a valid target or the change
		/// button moves to SECOND_SELECT, and leaving it drops back to FIRST_TOUCH. Member_Drop,
		/// SetChangeDataID and Member_Release return the machine to DONTTOUCH.
		/// </summary>
		DONTTOUCH = 0,		//タッチしていない
		FIRST_TOUCH,		//最初の選手をタッチ中
		SECOND_SELECT,		//2つ目を選択中
	}

	//オーダーの設定を変更する
	private readonly int ORDERMODE_NOMAL = 0;
	//大選手権の選手寮のオーダーを変更する
	private readonly int ORDERMODE_BIG = 1;

	//オーダー人数
	private const int ORDERMEMBER_MAX = 9;
	//チームメンバー数
	private const int TEAMMEMBER_MAX = 18;
	//ポジションボタンの開始番号
	private const int POSITION_START = 20;

	//現在のオーダーモード
	private int m_OrderMode;

	//選手何番目をタッチしたか
	private int[] m_TouchNo = new int[2];
	//キャラクター情報( 1:選手寮. 2:ベンチ )
	private int[] m_ChangeCharactorID = new int[2];

	//セカンダリー画面に昨日表示
	[SerializeField]
	private GameObject[] m_SubOrderObject;

	/// <summary>
	/// m_OrderName, m_OrderNamePlate and m_OrderPosition are indexed by starting slot 0..8. The
	/// m_Sub arrays are indexed by batting order minus ORDERMEMBER_MAX, so batting order 11 uses
	/// m_SubName[2].
	/// </summary>
	[SerializeField]
	private Text[] m_OrderName;
	[SerializeField]
	private Text[] m_SubName;

	[SerializeField]
	private Image[] m_OrderNamePlate;
	[SerializeField]
	private Image[] m_SubNamePlate;

	/// <summary>
	/// Position buttons report their number as POSITION_START plus the slot, so button 23 tints
	/// m_OrderPosition[3].
	/// </summary>
	[SerializeField]
	private Image[] m_OrderPosition;

	/// <summary>
	/// These three buttons are only animated by the Press/Release handlers below. The matching
	/// *_DontRelease handler releases the button without running its action.
	/// </summary>
	[SerializeField]
	private cButtonTouchEffect m_ButtonBaseBoll;
	[SerializeField]
	private cButtonTouchEffect m_ButtonReset;
	[SerializeField]
	private cButtonTouchEffect m_ButtonRely;

	//ドラッグ中に探させているオブジェクト
	[SerializeField]
	private GameObject m_ChangeObject;
	/// <summary>
	/// Fetched from m_ChangeObject in CommonInit. Member_Press swaps its sprite to the dragged
	/// plate or position icon.
	/// </summary>
	private Image m_ChangeImage;
	[SerializeField]
	private Text m_ChangeText;

	/// <summary>
	/// Cached on the first drag event from m_ChangeObject, which SetDragEventPosition moves under
	/// the finger.
	/// </summary>
	private RectTransform rect_transform;

	//ヘルプウィンドウ
	[SerializeField]
	private GameObject m_HelpWindow;

	//選んだ時のスポーツ選手のステータスウィンドウ
	[SerializeField]
	private GameObject[] m_StateObject;
	/// <summary>
	/// Index 0 of m_StateWindow and m_StateObject shows the pressed player and index 1 the hovered
	/// target. Both arrays need at least two entries.
	/// </summary>
	[SerializeField]
	private cCharactorStatus[] m_StateWindow;

	//ステータスウィンドウを開く時のボタン判定
	[SerializeField]
	private UnityEngine.UI.Button m_StateWindowButton;

	//寮選手を変更するボタン
	[SerializeField]
	private cButtonTouchEffect m_RyouChangeButton;

	#region PlayMaker用
	[SerializeField, Header("PlayMaker : 総合")]
	private cSceneLobby m_SceneLobby;

	/// <summary>
	/// Unlike the lobby, this reference is never looked up at run time. When it is null, every
	/// BIG-mode transition in this class is skipped.
	/// </summary>
	[SerializeField, Header("PlayMaker : 選手寮画面")]
	private cGakuseiPelvetorController m_ScenePelvetor;
	#endregion

	//選手寮部分新規作成用のポップアップ
	[SerializeField]
	private cPopupController m_GotoNextPopup;
	//オーダー変更確認用のポップアップ
	[SerializeField]
	private cPopupController m_Popup2;

	private cSceneLobby pSceneLobby
	{
		get
		{
			// While the lookup returns null it is repeated on every access, and callers skip their
			// lobby call.
			if( m_SceneLobby == null )
			{
				m_SceneLobby = cSystem.SceneCtrl.GetScene<cSceneLobby>();
			}
			return m_SceneLobby;
		}
	}

	private cPopupController pGotoNextPopup
	{
		get
		{
			// The scene child is searched again on each access until it is found. Until then the
			// property returns null and OrderOK_Release shows no popup.
			if( m_GotoNextPopup == null && cSystem.SceneCtrl.Scene != null )
			{
				var OrderSavePopup = cSystem.SceneCtrl.Scene.transform.FindChild( "Constant/Other/OrderSavePopup" );
				if( OrderSavePopup != null )
				{
					m_GotoNextPopup = OrderSavePopup.GetComponent<cPopupController>();
				}
			}
			return m_GotoNextPopup;
		}
	}

	private cPopupController pPopup2
	{
		get
		{
			// The same lazy lookup as pGotoNextPopup, resolving the popup that OnPopup2 uses.
			if( m_Popup2 == null && cSystem.SceneCtrl.Scene != null )
			{
				var GotToNextPopup = cSystem.SceneCtrl.Scene.transform.FindChild( "Constant/Other/GotToNextPopup" );
				if( GotToNextPopup != null )
				{
					m_Popup2 = GotToNextPopup.GetComponent<cPopupController>();
				}
			}
			return m_Popup2;
		}
	}

	//オーダーのボール画像
	[SerializeField]
	private Sprite[] m_NamePlateSprite;

	//オーダーのポジション画像
	[SerializeField]
	private Sprite[] m_PotisionSprite;

	//オーダー情報
	private cOrderFormData.Parameta[] m_MyTeamData;

	/// <summary>
	/// The global team object chosen by InitData or InitBigData. Its order array is the saved
	/// order, while m_MyTeamData is the working copy that touch edits change.
	/// </summary>
	private cTeamData m_TeamData;

	//名前入りのオーダースプライト
	[SerializeField]
	private Sprite[] m_NamePlateOrderSprite;

	//ナンバーアイコンスプライト
	[SerializeField]
	private Sprite[] m_NumberIconSprite;


	//オーダー変更後のデータ保存不保存判定
	private bool ChangeDataFlg;

	//2度目のタッチの判定
	private bool SecondTouchFlg;

	//選手のステータスウィンドウを出来る時間を判断する
	private bool TouchActionOKFlg;
	/// <summary>
	/// Counts Update calls after a touch ends, so that the status-window button is re-enabled a few
	/// frames later.
	/// </summary>
	private int cnt;

	#region オーダー　SE

	[SerializeField]
	private AudioSource[] m_AudioSE;	//SE リスト
	/// <summary>
	/// Maps the SE index as a string to the play id handed back by the audio manager's callback.
	/// </summary>
	private Hashtable m_HashTableSE;

	#endregion  //オーダーSE

	//タッチイベントのオーダー
	private eTOUCH_EVENT m_TouchEventOrder;


	//オーダー名前を変更した時true
	private bool m_MemberChangeFlg;

	/// <summary>
	/// The candidate plate currently highlighted in the member list, or null when none is selected.
	/// </summary>
	private cBuinPlateForOrder m_NowSelectData;				//現在選択している選手データ

	[SerializeField]
	private cCharactorStatus m_StateWindow3;
	[SerializeField]
	private GameObject[] m_OrderChangeButton;

	[SerializeField]
	private ScrollRect buinScroll;
	[SerializeField]
	private GameObject buinContextObj;

	[SerializeField]
	private cPopupController m_ComparisonPopup;
	private cPopupController pComparisonPopup
	{
		get
		{
			// The same lazy scene lookup, giving the comparison popup used by OnComparisonPopup
			// and pStateWindowForPopUp.
			if( m_ComparisonPopup == null && cSystem.SceneCtrl.Scene != null )
			{
				var OrderChangePopup = cSystem.SceneCtrl.Scene.transform.FindChild( "Constant/Other/OrderChangePopup" );
				if( OrderChangePopup != null )
				{
					m_ComparisonPopup = OrderChangePopup.GetComponent<cPopupController>();
				}
			}
			return m_ComparisonPopup;
		}
	}

	[SerializeField]
	private cCharactorStatus[] m_StateWindowForPopUp;
	private cCharactorStatus[] pStateWindowForPopUp
	{
		get
		{
			// The array is rebuilt when the serialized array is missing, empty, or has a null
			// first entry. The FindChild results are used without a null check, so both child
			// paths must exist under the popup.
			if( m_StateWindowForPopUp == null || m_StateWindowForPopUp.Length <= 0 || m_StateWindowForPopUp[0] == null )
			{
				if( pComparisonPopup != null )
				{
					//ここはハードコーディングなので
					//外部からステータスウィンドウをアタッチする時は注意してください。
					m_StateWindowForPopUp = new cCharactorStatus[2];
					var StateWindow1 = pComparisonPopup.transform.FindChild( "PopupBase/StatusWindow1" );
					m_StateWindowForPopUp[0] = StateWindow1.GetComponent<cCharactorStatus>();
					var StateWindow2 = pComparisonPopup.transform.FindChild( "PopupBase/StatusWindow2" );
					m_StateWindowForPopUp[1] = StateWindow2.GetComponent<cCharactorStatus>();
				}
			}
			return m_StateWindowForPopUp;
		}
	}

	//顔画像等の画像差し替え処理に使用する
	[Header( "顔画像等の画像差し替え処理に使用する" )]
	[SerializeField]
	private cFacePlateSpriteChanger m_FChanger;
	private cFacePlateSpriteChanger pFChanger
	{
		get
		{
			// Resolved lazily from the scene. BuinStateSet calls it without a null check, so the
			// child must exist once member plates are built.
			if( m_FChanger == null && cSystem.SceneCtrl.Scene != null )
			{
				var _FSChanger = cSystem.SceneCtrl.Scene.transform.FindChild( "Variable/Common/FaceSpriteChanger" );
				if( _FSChanger != null )
				{
					m_FChanger = _FSChanger.GetComponent<cFacePlateSpriteChanger>();
				}
			}
			return m_FChanger;
		}
	}

	#region // 大選手権の構造体

	//オーダーの部分
	public enum eBIGMode
	{
		MODE_RYOU,		//選手寮
		MODE_BIGMAIN	//大選手権のオーダー
	}
	/// <summary>
	/// Only read in BIG mode. MODE_RYOU routes transitions to m_ScenePelvetor, while MODE_BIGMAIN
	/// makes every transition here do nothing.
	/// </summary>
	[SerializeField]
	private eBIGMode m_BigMode;

	#endregion // 大選手権の構造体

	/// <summary>
	/// Setup happens only in InitData or InitBigData, and one of them must run before any touch or
	/// button handler, because those read m_TeamData and m_MyTeamData.
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// 通常使用するときはこっちを実行してください
	/// </summary>
	public void InitData()
	{
		CommonInit();

		// The normal screen always edits the first entry of the global team list.
		m_TeamData = cGlobalData.teamdata[0];

		InitTeamData();

		OrderUpdate();

        // 1軍登録上限数より多く選手寮に存在したら、「選手を変更する」ボタンを押せるようにする。
        if ( m_TeamData.teammember.Count > TEAMMEMBER_MAX )
        {
            m_RyouChangeButton.OnSetUseFlg( true );
        }
        else
        {
            m_RyouChangeButton.OnSetUseFlg( false );
        }

        // The mode is set last. It selects cGlobalData.SaveMyTeamData and the lobby transitions in
        // the handlers below.
        m_OrderMode = ORDERMODE_NOMAL;
	}

	/// <summary>
	/// 大選手権時はこっちを実行してください。
	/// </summary>
	public void InitBigData()
	{
		CommonInit();

		// BIG mode edits the first pro team instead. Its member list is compared against the
		// global pro character data.
		m_TeamData = cGlobalData.proTeamData[0];

		//選手リストが変わっていたらオーダーを作り直して保存する
		if( m_TeamData.teammember != cGlobalData.proCharData.member )
		{
			// The member list is replaced, a default order is rebuilt from it and the result is
			// saved before InitTeamData copies the order. An order referring to removed players is
			// therefore never shown.
			m_TeamData.teammember = cGlobalData.proCharData.member;
			m_TeamData.order = m_TeamData.GetOrderRelySet();
			cGlobalData.SaveMyTeamBIGData();
		}

		InitTeamData();

		OrderUpdate();

        // 1軍登録上限数より多く選手寮に存在したら、「選手を変更する」ボタンを押せるようにする。
        if ( m_TeamData.teammember.Count > TEAMMEMBER_MAX )
        {
            m_RyouChangeButton.OnSetUseFlg( true );
        }
        else
        {
            m_RyouChangeButton.OnSetUseFlg( false );
        }

		// The BIG mode selects SaveMyTeamBIGData and, together with m_BigMode, the transitions to
		// m_ScenePelvetor.
		m_OrderMode = ORDERMODE_BIG;
	}

	private void CommonInit()
	{
		// These flags are cleared so that a re-init does not trigger a stale redraw or a pending
		// button re-enable in Update.
		ChangeDataFlg = false;
		SecondTouchFlg = false;
		TouchActionOKFlg = false;
		cnt = 0;

		cExtensions.SafeSetActivate( m_ChangeObject, false, false );


		//全てのポジション色を変更する
		foreach( var orderimage in m_OrderPosition )
		{
			// All plates return to opaque white with black text, clearing the 0.5-alpha highlight
			// a previous touch may have left.
			orderimage.color = new Color( 1f, 1f, 1f, 1f );
		}

		//全てのネームプレート色を変更する
		foreach( var orderimage in m_OrderNamePlate )
		{
			orderimage.color = new Color( 1f, 1f, 1f, 1f );
		}

		//全てのネームプレートテキスト色を変更する
		foreach( var orderimage in m_OrderName )
		{
			orderimage.color = new Color( 0f, 0f, 0f, 1f );
		}

		//全てのネームプレート色を変更する
		foreach( var orderimage in m_SubNamePlate )
		{
			orderimage.color = new Color( 1f, 1f, 1f, 1f );
		}

		//全てのネームプレートテキスト色を変更する
		foreach( var orderimage in m_SubName )
		{
			orderimage.color = new Color( 0f, 0f, 0f, 1f );
		}


		//全てのポジション色を変更する
		foreach( var orderimage in m_SubOrderObject )
		{
			// The bench rows start hidden. OrderUpdate shows only the rows whose batting order
			// lands on them.
			cExtensions.SafeSetActivate( orderimage, false, false );
		}

		if( m_MyTeamData == null )
		{
			// Allocated once with 18 slots. Later inits reuse the array and InitTeamData
			// overwrites its entries.
			m_MyTeamData = new cOrderFormData.Parameta[TEAMMEMBER_MAX];
		}

		m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;

		// -1 means "nothing touched". The release handlers test >= 0 before indexing any plate
		// array.
		m_TouchNo[0] = -1;
		m_TouchNo[1] = -1;

		m_StateObject[0].SetActive( false );
		m_StateObject[1].SetActive( false );

		cExtensions.SafeSetActivate( m_HelpWindow, true, false );

		if( m_ChangeObject != null )
		{
			m_ChangeImage = m_ChangeObject.GetComponent<Image>();
		}

		if( m_StateWindowButton != null )
		{
			m_StateWindowButton.enabled = true;
		}

		if( m_HashTableSE == null )
		{
			// The table survives re-inits, and PlaySE removes old keys itself.
			m_HashTableSE = new Hashtable();
		}

		m_MemberChangeFlg = false;
		// 0 is the "no player picked" value that OnDispShousai checks for.
		m_ChangeCharactorID[0] = 0;
		m_ChangeCharactorID[1] = 0;

	}

	//ドラッグ後に指を離している時にオーダーの表示を変える処理確認
	void Update()
	{
		// Handlers only set ChangeDataFlg. The redraw runs here at most once per frame, however
		// many edits happened.
		if( ChangeDataFlg == true )
		{
			OrderUpdate();
			ChangeDataFlg = false;
		}


		if( TouchActionOKFlg == true )
		{
			// After cnt is reset to 0, Update raises it to 1, 2 and 3 on the first three calls. On
			// the fourth call, cnt 3 > 2 re-enables the status button, which Member_Press
			// disabled.
			if( cnt > 2 )
			{
				if( m_StateWindowButton != null )
				{
					m_StateWindowButton.enabled = true;
				}
				TouchActionOKFlg = false;
			}

			cnt++;
		}

	}

	//現在保存しているチーム情報から構造体を設定
	private void InitTeamData()
	{
		// Values are copied field by field into the working entries, so touch edits never reach
		// m_TeamData.order until ReflectChangeData. The team order must have at least as many
		// entries as m_MyTeamData.
		for( int i = 0; i < m_MyTeamData.Length; i++ )
		{
			if( m_MyTeamData[i] == null )
			{
				m_MyTeamData[i] = new cOrderFormData.Parameta();
			}
			m_MyTeamData[i].battingorder = m_TeamData.order[i].battingorder;
			m_MyTeamData[i].charactorid = m_TeamData.order[i].charactorid;
			m_MyTeamData[i].mainposition = m_TeamData.order[i].mainposition;
		}

		m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;

		m_TouchNo[0] = -1;
		m_TouchNo[1] = -1;

		m_StateObject[0].SetActive( false );
		m_StateObject[1].SetActive( false );
		// The help window is shown again. Member_Press hides it while a player is held.
		m_HelpWindow.SetActive( true );

		if( m_StateWindowButton != null )
		{
			m_StateWindowButton.enabled = true;
		}
	}

	/// <summary>
	/// 各ボタンに反映させる処理
	/// </summary>
	private void OrderUpdate()
	{
		// Each entry is drawn at the slot given by its batting order, not by its array index.
		// Batting order 4 fills m_OrderName[4], and batting order 12 fills m_SubName[3] and shows
		// that bench row.
		for( int i = 0; i < m_MyTeamData.Length; i++ )
		{
			int _battingorder = m_MyTeamData[i].battingorder;
			cCharactorData.Parameta _charadata = m_TeamData.GetCheckID( m_MyTeamData[i].charactorid );
			if( _charadata != null )
			{
				if( _battingorder < ORDERMEMBER_MAX )
				{
					m_OrderName[_battingorder].text = _charadata.GetFamilyName();
					m_OrderNamePlate[_battingorder].sprite = GetNamePlateSprite( _charadata.mainposition );
					m_OrderPosition[_battingorder].sprite = GetPositionSprite( m_MyTeamData[i].mainposition );
				}
				else if( _battingorder >= ORDERMEMBER_MAX )
				{
					m_SubName[_battingorder - ORDERMEMBER_MAX].text = _charadata.GetFamilyName();
					m_SubNamePlate[_battingorder - ORDERMEMBER_MAX].sprite = GetNamePlateSprite( _charadata.mainposition );
					m_SubOrderObject[_battingorder - ORDERMEMBER_MAX].SetActive( true );
				}
			}
			else
			{
				// When the character id is not found in the team, the bench row at array index
				// minus 9 is hidden, while a starting slot keeps its previous text.
				if( i >= ORDERMEMBER_MAX )
				{
					m_SubOrderObject[i - ORDERMEMBER_MAX].SetActive( false );
				}
				Debug.Log( "charadata None :: i = " + i + " :: id = " + m_MyTeamData[i].charactorid );
			}
		}
	}

	/// <summary>
	/// 元に戻す
	/// </summary>
	private void OrderReset()
	{
		// Existing entries are overwritten without allocation, so every entry of m_MyTeamData must
		// already be non-null, as InitTeamData ensures.
		for( int i = 0; i < m_MyTeamData.Length; i++ )
		{
			m_MyTeamData[i].battingorder = m_TeamData.order[i].battingorder;
			m_MyTeamData[i].charactorid = m_TeamData.order[i].charactorid;
			m_MyTeamData[i].mainposition = m_TeamData.order[i].mainposition;
		}

		m_MemberChangeFlg = false;

		ChangeDataFlg = true;
	}

	/// <summary>
	/// 指定のオーダーに変える
	/// </summary>
	private void OrderRelySet()
	{
		// The working array is replaced by the team's default order, and later loops use that
		// array's length. Marking it changed sends DataChangeCheck down its back path.
		m_MyTeamData = m_TeamData.GetOrderRelySet();
		m_MemberChangeFlg = true;
		ChangeDataFlg = true;
	}

	/// <summary>
	/// 名前の順番変更していたらDBを保存するポップアップを表示
	/// 変更していなかったら保存に飛ぶ
	/// </summary>
	public void DataChangeCheck()
	{
		// Both branches route the same way: normal mode goes to the lobby, and BIG mode goes to
		// m_ScenePelvetor only under MODE_RYOU. With any other combination nothing happens.
		if (m_MemberChangeFlg == true)
		{
			//選手の名前を変更していた時は名前のみ変えて保存はしない。

			//通常オーダー外画面から使用している時
			if( m_OrderMode == ORDERMODE_NOMAL && pSceneLobby != null )
			{
				pSceneLobby.OnBuckButton();
			}

			//大選手権から使用している時で選手寮から呼んだ時に使用
			if( m_OrderMode == ORDERMODE_BIG && m_BigMode == eBIGMode.MODE_RYOU && m_ScenePelvetor != null )
			{
				m_ScenePelvetor.TransitionFSM( "BACK" );
			}
		}
		else
		{
			//通常オーダー外画面から使用している時
			if( m_OrderMode == ORDERMODE_NOMAL && pSceneLobby != null )
			{
				pSceneLobby.OnGotoManageHome();
			}

			//大選手権から使用している時で選手寮から呼んだ時に使用
			if( m_OrderMode == ORDERMODE_BIG && m_BigMode == eBIGMode.MODE_RYOU && m_ScenePelvetor != null )
			{
				m_ScenePelvetor.TransitionFSM( "GOTO" );
			}
		}
	}

	//オーダーの保存
	public void ReflectChangeData()
	{

        // 構造体に直接代入しない。
		for( int i = 0; i < m_MyTeamData.Length; i++ )
		{
			// Values are written into the existing order entries rather than replacing the array,
			// so other holders of m_TeamData.order see the change.
			m_TeamData.order[i].battingorder = m_MyTeamData[i].battingorder;
			m_TeamData.order[i].charactorid = m_MyTeamData[i].charactorid;
			m_TeamData.order[i].mainposition = m_MyTeamData[i].mainposition;
		}

		if ( m_OrderMode == ORDERMODE_NOMAL )
		{
			// Each mode stores its own save data and then sends the order entry to the server.
			// Notify performs the screen transition when that request finishes.
			cGlobalData.SaveMyTeamData();

			//サーバと選手アイコンとのデータの同期
			TeamDataEntryConnectStart();
		}

		//大選手権からチーム設定移動したら行う
		if ( m_OrderMode == ORDERMODE_BIG )
		{
			cGlobalData.SaveMyTeamBIGData();

			//サーバと選手アイコンとのデータの同期
			TeamDataEntryConnectStart();
		}
	}

	//スライドバーのオーダー選択判定
	public void SkipPopupData()
	{
		//通常オーダー外画面から使用している時
		if( m_OrderMode == ORDERMODE_NOMAL && pSceneLobby != null )
		{
			// This runs the same forward routing as DataChangeCheck when nothing was changed.
			pSceneLobby.OnGotoManageHome();
		}

		//大選手権から使用している時で選手寮から呼んだ時に使用
		if( m_OrderMode == ORDERMODE_BIG && m_BigMode == eBIGMode.MODE_RYOU && m_ScenePelvetor != null )
		{
			m_ScenePelvetor.TransitionFSM( "GOTO" );
		}
	}

	#region パラメータ初期設定

	/// <summary>
	/// 決定のボタン離す時
	/// ここにメンバー変更判定を行わせる
	/// </summary>
	public void OrderOK_Release()
	{
		if( m_ButtonBaseBoll != null )
		{
			m_ButtonBaseBoll.Release();
		}

		// The change flag is cleared before the popup opens. The order is saved only when the
		// popup's OK calls PopupOK2_Press, which runs ReflectChangeData.
		m_MemberChangeFlg = false;
		if( pGotoNextPopup != null )
		{
			string _text = string.Empty;
			_text = "オーダーを変更しました。";
			pGotoNextPopup.OnPopupOpenOK( _text, PopupOK2_Press );
		}
	}

	//エラー対策関数
	public void OrderOK_DontRelease()
	{
		// The button is released without opening the popup, so its pressed look is cleared when
		// the finger leaves before release.
		if( m_ButtonBaseBoll != null )
		{
			m_ButtonBaseBoll.Release();
		}
	}

	public void OrderOK_Press()
	{
		if( m_ButtonBaseBoll != null )
		{
			m_ButtonBaseBoll.Press();
		}

	}

	/// <summary>
	/// オーダーリセットのボタン押した時の処理
	/// </summary>
	public void Reset_Release()
	{
		if( m_ButtonReset != null )
		{
			m_ButtonReset.Release();
			// The reset runs only when the button is assigned. ChangeDataFlg set by OrderReset
			// makes Update redraw the restored order.
			OrderReset();
		}
	}

	public void Reset_DontRelease()
	{
		if( m_ButtonReset != null )
		{
			m_ButtonReset.Release();
		}
	}


	public void Reset_Press()
	{
		if( m_ButtonReset != null )
		{
			m_ButtonReset.Press();
		}
	}

	/// <summary>
	/// オーダー自動選択用のボタン押した時の処理
	/// </summary>
	public void Rely_Release()
	{
		if( m_ButtonRely != null )
		{
			m_ButtonRely.Release();
			// The default order is applied only when the button is assigned, and Update redraws it
			// on the next frame.
			OrderRelySet();
		}
	}

	public void Rely_DontRelease()
	{
		if( m_ButtonRely != null )
		{
			m_ButtonRely.Release();
		}
	}

	public void Rely_Press()
	{
		if( m_ButtonRely != null )
		{
			m_ButtonRely.Press();
		}
	}
	#endregion

	//オーダーからでる時の確認ポップアップを表示させる。
	public void OnPopup2()
	{
		if( pPopup2 != null )
		{
			string _text = string.Empty;
			// OK discards the edits and leaves forward through PopupOK_Press, while Cancel goes
			// back through PopupCancel_Press.
			_text = "変更内容を保存せずに終了しますか？\n変更内容保存は「決定」ボタンを押してください。";
			pPopup2.OnPopupOpenOKCancel( _text, PopupOK_Press, PopupCancel_Press );
		}
	}

	//オーダーから出る時のポップアップのＯＫ押した時の処理
	public void PopupOK_Press()
	{
		// The working copy is restored from the saved order before leaving, so the unsaved edits
		// are dropped.
		OrderReset();

		//通常オーダー外画面から使用している時
		if( m_OrderMode == ORDERMODE_NOMAL && pSceneLobby != null )
		{
			pSceneLobby.OnGotoManageHome();
		}

		//大選手権から使用している時で選手寮から呼んだ時に使用
		if( m_OrderMode == ORDERMODE_BIG && m_BigMode == eBIGMode.MODE_RYOU && m_ScenePelvetor != null )
		{
			m_ScenePelvetor.TransitionFSM( "GOTO" );
		}
	}

	public void PopupCancel_Press()
	{
		//通常オーダー外画面から使用している時
		if( m_OrderMode == ORDERMODE_NOMAL && pSceneLobby != null )
		{
			// This takes the same back route that DataChangeCheck uses when members were changed.
			pSceneLobby.OnBuckButton();
		}

		//大選手権から使用している時で選手寮から呼んだ時に使用
		if( m_OrderMode == ORDERMODE_BIG && m_BigMode == eBIGMode.MODE_RYOU && m_ScenePelvetor != null )
		{
			m_ScenePelvetor.TransitionFSM( "BACK" );
		}
	}

	//オーダー変更してますポップアップのＯＫ押した時の処理
	public void PopupOK2_Press()
	{
		// The edit is saved only from here, after the confirmation popup's OK.
		ReflectChangeData();
	}


	#region ステータスウィンドウ

	public void ChangeWindow()
	{
		// The view is switched only while the first status window is visible.
		if( m_StateWindow[0] != null && m_StateObject[0].activeSelf == true )
		{
			m_StateWindow[0].StatusChange();
		}
	}
	#endregion

	#region メンバー選んだ時の処理


	//タッチ終わった時
	public void Member_Release( int no )
	{
		// The argument is ignored. The plate recorded in m_TouchNo[0] is restored by range: 20 and
		// above is a position button, 0..8 a starting plate, and 9..17 a bench plate (for example,
		// 12 maps to m_SubName[3]).
		m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;

		if( m_TouchNo[0] >= POSITION_START )
		{
			m_OrderPosition[m_TouchNo[0] - POSITION_START].color = new Color( 1f, 1f, 1f, 1f );
		}
		else if( m_TouchNo[0] >= 0 && m_TouchNo[0] < ORDERMEMBER_MAX )
		{
			m_OrderNamePlate[m_TouchNo[0]].color = new Color( 1f, 1f, 1f, 1f );
			m_OrderName[m_TouchNo[0]].color = new Color( 0f, 0f, 0f, 1f );
		}
		else if( m_TouchNo[0] >= 0 )
		{
			m_SubNamePlate[m_TouchNo[0] - ORDERMEMBER_MAX].color = new Color( 1f, 1f, 1f, 1f );
			m_SubName[m_TouchNo[0] - ORDERMEMBER_MAX].color = new Color( 0f, 0f, 0f, 1f );
		}

		m_TouchNo[0] = -1;

		// The drag ghost is hidden unconditionally, and the state is left at DONTTOUCH whatever
		// state it was in.
		m_ChangeObject.SetActive( false );
	}

	//最初で指を離したままの処理
	public void Member_DontRelease( int no )
	{
		// While a target is hovered, only the highlight and drag ghost are cleared and the state
		// stays SECOND_SELECT. A following Member_Drop or SetChangeDataID can then still act on
		// the pair.
		if( m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT )
		{
			if( SecondTouchFlg == true )
			{
				Debug.Log( "Member_DontRelease :: SecondTouchFlg = true" );
				if( m_TouchNo[0] >= POSITION_START )
				{
					m_OrderPosition[m_TouchNo[0] - POSITION_START].color = new Color( 1f, 1f, 1f, 1f );
				}
				else if( m_TouchNo[0] >= 0 && m_TouchNo[0] < ORDERMEMBER_MAX )
				{
					m_OrderNamePlate[m_TouchNo[0]].color = new Color( 1f, 1f, 1f, 1f );
					m_OrderName[m_TouchNo[0]].color = new Color( 0f, 0f, 0f, 1f );
				}
				else if( m_TouchNo[0] >= 0 )
				{
					m_SubNamePlate[m_TouchNo[0] - ORDERMEMBER_MAX].color = new Color( 1f, 1f, 1f, 1f );
					m_SubName[m_TouchNo[0] - ORDERMEMBER_MAX].color = new Color( 0f, 0f, 0f, 1f );
				}
				m_ChangeObject.SetActive( false );
			}
		}
		else
		{
			// When no target is hovered, the touch is cancelled fully: the state, highlight,
			// ghost, second status window and help window are cleared.
			m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;

			if( m_TouchNo[0] >= POSITION_START )
			{
				m_OrderPosition[m_TouchNo[0] - POSITION_START].color = new Color( 1f, 1f, 1f, 1f );
			}
			else if( m_TouchNo[0] >= 0 && m_TouchNo[0] < ORDERMEMBER_MAX )
			{
				m_OrderNamePlate[m_TouchNo[0]].color = new Color( 1f, 1f, 1f, 1f );
				m_OrderName[m_TouchNo[0]].color = new Color( 0f, 0f, 0f, 1f );
			}
			else if( m_TouchNo[0] >= 0 )
			{
				m_SubNamePlate[m_TouchNo[0] - ORDERMEMBER_MAX].color = new Color( 1f, 1f, 1f, 1f );
				m_SubName[m_TouchNo[0] - ORDERMEMBER_MAX].color = new Color( 0f, 0f, 0f, 1f );
			}

			m_TouchNo[0] = -1;

			m_ChangeObject.SetActive( false );
			m_StateObject[1].SetActive( false );
			m_HelpWindow.SetActive( false );

			//選手のステータスを開くまでを猶予をつくる。
			TouchActionOKFlg = true;
			// TouchActionOKFlg and cnt = 0 start the short delay in Update before the
			// status-window button works again.
			cnt = 0;
		}

	}


	//選手最初に触った時
	public void Member_Press( int no )
	{
		// A press is accepted only from DONTTOUCH, so a second finger during a drag is ignored.
		if( m_TouchEventOrder == eTOUCH_EVENT.DONTTOUCH )
		{
			SecondTouchFlg = true;

			m_TouchEventOrder = eTOUCH_EVENT.FIRST_TOUCH;
			m_TouchNo[0] = no;
			m_TouchNo[1] = -1;

			if( m_StateWindowButton != null )
			{
				// The status-window button is disabled while dragging and re-enabled a few frames
				// after the touch ends.
				m_StateWindowButton.enabled = false;
			}

			// Position buttons map back to the same working entry as the starting slot, so button
			// 22 reads m_MyTeamData[2].
			int tempno = no;
			if( tempno >= POSITION_START )
			{
				tempno -= POSITION_START;
			}

			cCharactorData.Parameta _charadata = m_TeamData.GetCheckID( m_MyTeamData[tempno].charactorid );
			// Player plates 0..17 show the player's name plate as the drag ghost. Position buttons
			// 20 and above show only the position icon with empty text.
			if( no < TEAMMEMBER_MAX && m_TouchNo[0] < TEAMMEMBER_MAX )
			{
				m_ChangeObject.SetActive( true );

				if( _charadata != null )
				{
					if( m_ChangeImage != null )
					{
						m_ChangeImage.sprite = GetNamePlateSprite( _charadata.mainposition );
						m_ChangeImage.SetNativeSize();
					}
					if( m_ChangeText != null )
					{
						m_ChangeText.text = _charadata.GetFamilyName();
					}
				}

				if( no >= 0 && no < ORDERMEMBER_MAX )
				{
					// The touched plate is dimmed to alpha 0.5 until a release, drop or change
					// restores it.
					m_OrderNamePlate[no].color = new Color( 1f, 1f, 1f, 0.5f );
					m_OrderName[no].color = new Color( 0f, 0f, 0f, 0.5f );
				}
				else if( no >= 0 )
				{
					m_SubNamePlate[no - ORDERMEMBER_MAX].color = new Color( 1f, 1f, 1f, 0.5f );
					m_SubName[no - ORDERMEMBER_MAX].color = new Color( 0f, 0f, 0f, 0.5f );
				}

			}
			else if( no >= POSITION_START && m_TouchNo[0] >= POSITION_START )
			{
				m_ChangeObject.SetActive( true );

				if( _charadata != null )
				{
					if( m_ChangeImage != null )
					{
						m_ChangeImage.sprite = GetPositionSprite( m_MyTeamData[tempno].mainposition );
						m_ChangeImage.SetNativeSize();
					}
					if( m_ChangeText != null )
					{
						m_ChangeText.text = string.Empty;
					}
				}

				m_OrderPosition[no - POSITION_START].color = new Color( 1f, 1f, 1f, 0.5f );
			}
			
			if( _charadata != null )
			{
				// The status window is only refreshed right away when it is already visible.
				// Otherwise it is filled and then activated below.
				m_StateWindow[0].SetStatusData( _charadata );
				if( m_StateObject[0].activeSelf == true )
				{
					m_StateWindow[0].UpdateStatusWindow();
				}
			}

			m_StateObject[0].SetActive( true );
			m_StateObject[1].SetActive( false );

			m_HelpWindow.SetActive( false );
		}
	}

	//2つ目の選手を選択
	public void Member_Drop( int no )
	{
		// A drop acts only after Member_PointerEnter accepted a target and set SECOND_SELECT.
		if( m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT )
		{
			if( no < TEAMMEMBER_MAX && no >= 0 && m_TouchNo[0] < TEAMMEMBER_MAX && m_TouchNo[0] >= 0 )
			{
				// The flag passed to ChangeData is true only when both plates are starting slots
				// 0..8. Dropping 3 onto 7 passes true, and dropping 3 onto 12 passes false.
				bool bench = true;
				if( no >= ORDERMEMBER_MAX || m_TouchNo[0] >= ORDERMEMBER_MAX )
				{
					bench = false;
				}

				cOrderFormData.ChangeData( m_MyTeamData, no, m_TouchNo[0], bench );

				if( m_TouchNo[0] < ORDERMEMBER_MAX )
				{
					m_OrderNamePlate[m_TouchNo[0]].color = new Color( 1f, 1f, 1f, 1f );
					m_OrderName[m_TouchNo[0]].color = new Color( 0f, 0f, 0f, 1f );
				}
				else
				{
					m_SubNamePlate[m_TouchNo[0] - ORDERMEMBER_MAX].color = new Color( 1f, 1f, 1f, 1f );
					m_SubName[m_TouchNo[0] - ORDERMEMBER_MAX].color = new Color( 0f, 0f, 0f, 1f );
				}

				// The drop plays the swipe sound, SE_001 → m_AudioSE[0].
				PlaySE( eAUDIO_SE.SE_001 );

				m_MemberChangeFlg = true;
				ChangeDataFlg = true;

			}
			else if( no >= POSITION_START && m_TouchNo[0] >= POSITION_START )
			{
				// Both position numbers are converted to slot indices, so a drop of 25 onto 21
				// swaps positions for slots 5 and 1.
				int tempno1 = no;
				if( tempno1 >= POSITION_START )
				{
					tempno1 -= POSITION_START;
				}
				int tempno2 = m_TouchNo[0];
				if( tempno2 >= POSITION_START )
				{
					tempno2 -= POSITION_START;
				}

				cOrderFormData.ChangePosition( m_MyTeamData, tempno1, tempno2 );

				PlaySE( eAUDIO_SE.SE_001 );

				m_OrderPosition[tempno2].color = new Color( 1f, 1f, 1f, 1f );

				m_MemberChangeFlg = true;
				ChangeDataFlg = true;
			}

			// The touch state is reset in every case, even when the pair matched neither branch
			// and nothing was swapped.
			m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;

			m_TouchNo[0] = -1;
			m_TouchNo[1] = -1;

			m_ChangeObject.SetActive( false );
			m_StateObject[1].SetActive( false );

			//選手のステータスを開くまでを猶予をつくる。
			TouchActionOKFlg = true;


			m_HelpWindow.SetActive( false );

			cnt = 0;
		}
	}

	//選手にタッチ後入り込んできた時の処理
	public void Member_PointerEnter( int no )
	{
		// A target is accepted only if it is not the pressed plate. A starter may go to any plate,
		// and a bench player only to a starter: dragging 12 onto 3 is accepted, onto 15 ignored.
		// Position buttons pair only with position buttons.
		if( m_TouchEventOrder == eTOUCH_EVENT.FIRST_TOUCH )
		{
			if( no < TEAMMEMBER_MAX && m_TouchNo[0] < TEAMMEMBER_MAX )
			{
				if( m_TouchNo[0] != no )
				{
					//入り込んだとこが控えの所じゃないとき
					//前選択が控えの場合は大丈夫
					if( m_TouchNo[0] < ORDERMEMBER_MAX || ( m_TouchNo[0] >= ORDERMEMBER_MAX && no < ORDERMEMBER_MAX ) )
					{
						m_TouchEventOrder = eTOUCH_EVENT.SECOND_SELECT;
						Debug.Log( "PointerEnter :: no = " + no );
						m_TouchNo[1] = no;

						int tempno = no;

						cCharactorData.Parameta _charadata = m_TeamData.GetCheckID( m_MyTeamData[tempno].charactorid );
						// The second status window shows the target's data. The lookup result is
						// passed through even when the id is not found.
						m_StateWindow[1].SetStatusData( _charadata );
						m_StateObject[1].SetActive( true );
					}
				}
			}
			else if( no >= POSITION_START && m_TouchNo[0] >= POSITION_START )
			{
				if( m_TouchNo[0] != no )
				{
					if( m_TouchNo[0] >= POSITION_START )
					{
						m_TouchEventOrder = eTOUCH_EVENT.SECOND_SELECT;
						Debug.Log( "PointerEnter :: no = " + no );
						m_TouchNo[1] = no;

						int tempno = no;
						tempno -= POSITION_START;

						cCharactorData.Parameta _charadata = m_TeamData.GetCheckID( m_MyTeamData[tempno].charactorid );
						m_StateWindow[1].SetStatusData( _charadata );
						m_StateObject[1].SetActive( true );
					}
				}
			}
		}
	}

	//選手にタッチ後離れていった時の処理
	public void Member_PointerExit( int no )
	{
		// Leaving a target returns to FIRST_TOUCH, so another target can be entered before
		// release.
		if( m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT )
		{
			m_TouchEventOrder = eTOUCH_EVENT.FIRST_TOUCH;
			if( SecondTouchFlg == true )
			{
				Debug.Log( "PointerExit :: no = " + no );
			}
			m_TouchNo[1] = -1;

			m_StateObject[1].SetActive( false );
		}
	}

	/// <summary>
	/// 選手が移動中に動かす
	/// </summary>
	/// <param name="vec"></param>
	public void SetDragEventPosition( Vector2 vec )
	{
		// The ghost follows the pointer only during a touch. The vector is assigned as a world
		// position.
		if( m_TouchEventOrder != eTOUCH_EVENT.DONTTOUCH )
		{
			if( rect_transform == null )
			{
				rect_transform = m_ChangeObject.GetComponent<RectTransform>();
			}

			if( rect_transform != null )
			{
				rect_transform.position = vec;
			}
		}
	}

	#endregion

	#region Sprite関係の処理

	/// <summary>
	/// ポジション位置に応じた色を反映したボールのSpriteを返す
	/// </summary>
	/// <param name="_position"></param>
	/// <returns></returns>
	/// <remarks>
	/// 1 : 投手
	/// 2 : 捕手
	/// 3 : 内野手
	/// 4 : 外野手
	/// </remarks>
	public Sprite GetNamePlateSprite( int _position )
	{
		// Position 1 uses sprite 0 and 2 uses sprite 1, positions 3 through 6 share sprite 2, and
		// every other value, including 0 and negatives, falls to sprite 3.
		if( _position == 1 )
		{
			return m_NamePlateSprite[0];
		}
		else if( _position == 2 )
		{
			return m_NamePlateSprite[1];
		}
		else if( _position >= 3 && _position <= 6 )
		{
			return m_NamePlateSprite[2];
		}
		else
		{
			return m_NamePlateSprite[3];
		}
	}

	/// <summary>
	/// ポジションに応じた背景Spriteを返す
	/// </summary>
	/// <param name="_position"></param>
	/// <returns></returns>
	public Sprite GetPositionSprite( int _position )
	{
		// Positions 1–6 map to sprites 0–5, while 7 and 8 map to sprites 7 and 8. Any other value,
		// including 9 and 0, uses sprite 6, so the array needs at least nine entries.
		if( _position == 1 )
		{
			return m_PotisionSprite[0];
		}
		else if( _position == 2 )
		{
			return m_PotisionSprite[1];
		}
		else if( _position == 3 )
		{
			return m_PotisionSprite[2];
		}
		else if( _position == 4 )
		{
			return m_PotisionSprite[3];
		}
		else if( _position == 5 )
		{
			return m_PotisionSprite[4];
		}
		else if( _position == 6 )
		{
			return m_PotisionSprite[5];
		}
		else if( _position == 7 )
		{
			return m_PotisionSprite[7];
		}
		else if( _position == 8 )
		{
			return m_PotisionSprite[8];
		}
		else
		{
			return m_PotisionSprite[6];
		}
	}


	/// <summary>
	/// ポジション位置に応じた(名前入り)色を反映したボールのSpriteを返す
	/// </summary>
	/// <param name="_position"></param>
	/// <returns></returns>
	/// <remarks>
	/// 1 : 投手
	/// 2 : 捕手
	/// 3 : 内野手
	/// 4 : 外野手
	/// </remarks>
	public Sprite GetNamePlateSprite_Order( int _position )
	{
		// This uses the same 1 / 2 / 3–6 / other grouping as GetNamePlateSprite, but draws from
		// the sprites with names included.
		if( _position == 1 )
		{
			return m_NamePlateOrderSprite[0];
		}
		else if( _position == 2 )
		{
			return m_NamePlateOrderSprite[1];
		}
		else if( _position >= 3 && _position <= 6 )
		{
			return m_NamePlateOrderSprite[2];
		}
		else
		{
			return m_NamePlateOrderSprite[3];
		}
	}


	/// <summary>
	/// 番号に応じたナンバリングのアイコンSpriteを返す
	/// </summary>
	/// <param name="_number"></param>
	/// <returns></returns>
	public Sprite GetNumberIconSprite( int _number )
	{
		// Negative numbers use sprite 10. Any other number indexes the array directly, so the
		// array must be longer than the largest number passed.
		if( _number < 0 )
		{
			return m_NumberIconSprite[10];
		}

		return m_NumberIconSprite[_number];
	}

	#endregion  //Sprite関係

	#region SE

	/// <summary>
	/// SE へのアクセス
	/// </summary>
	/// <param name="_seNo"></param>
	public void PlaySE( eAUDIO_SE _seNo )
	{
		// The enum value minus one gives the audio source index; out-of-range values play nothing.
		int selectNo = (int)_seNo - 1;
		int SeID = -1;

		//選択したSEが 再生可能な SE 範囲内の場合のみ
		if( m_AudioSE.Length > selectNo && selectNo >= 0 )
		{
			cSystem.AudioMgr.ChangeSnapshot( cAudioManager.eSnapshot.Main );
			cSystem.AudioMgr.ActiveListener( true );

			//ボリュームをaudioSourceに設定
			cSystem.AudioMgr.RegisterValue( m_AudioSE[selectNo] );

			//サウンドを再生
			m_HashTableSE.Remove( selectNo.ToString() );
			// The old key is removed first because Hashtable.Add throws on an existing key. The
			// callback stores the new play id under the same index string.
			cSystem.AudioMgr.Play(
			m_AudioSE[selectNo].name,
			cAudioManager.eSoundType.SE,
			delegate( int id ) { SeID = id; m_HashTableSE.Add( selectNo.ToString(), SeID ); }
			);
		}
	}

	#endregion // SE

	#region 寮区選手変更
	/// <summary>
	/// 寮選手の名前．キャラIDを設定して、SelectSceneに飛ぶ。
	/// </summary>
	public void SetChangeDataID()
	{
		//選手から選手の時だけ変更可能
		if( m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT )
		{
			// The pressed player's id is recorded only when the pressed plate is a player (0..17);
			// a position button just resets the touch.
			if( m_TouchNo[0] < TEAMMEMBER_MAX && m_TouchNo[0] >= 0 )
			{
				//セーブデータ加算はセレクト画面で実施する

				//選手の情報を保存して現在選択中の選手の情報を加算・変更
				m_ChangeCharactorID[0] = m_MyTeamData[ m_TouchNo[0] ].charactorid;

				// The dimmed plate is restored before leaving, because the screen switch follows.
				if( m_TouchNo[0] < ORDERMEMBER_MAX )
				{
					m_OrderNamePlate[m_TouchNo[0]].color = new Color( 1f, 1f, 1f, 1f );
					m_OrderName[m_TouchNo[0]].color = new Color( 0f, 0f, 0f, 1f );
				}
				else
				{
					m_SubNamePlate[m_TouchNo[0] - ORDERMEMBER_MAX].color = new Color( 1f, 1f, 1f, 1f );
					m_SubName[m_TouchNo[0] - ORDERMEMBER_MAX].color = new Color( 0f, 0f, 0f, 1f );
				}

				PlaySE( eAUDIO_SE.SE_001 );

				//通常オーダー外画面から使用している時
				if( m_OrderMode == ORDERMODE_NOMAL && pSceneLobby != null )
				{
					// Which FSM receives SWITCH_1 follows the same mode routing as the exit
					// handlers.
					pSceneLobby.TransitionFSM( "SWITCH_1" );
				}

				//大選手権から使用している時で選手寮から呼んだ時に使用
				if( m_OrderMode == ORDERMODE_BIG && m_BigMode == eBIGMode.MODE_RYOU && m_ScenePelvetor != null )
				{
					m_ScenePelvetor.TransitionFSM( "SWITCH_1" );
				}
			}

			//寮選手変更ボタンを元に戻す
			m_RyouChangeButton.Release();

			// The touch is cleared as after a drop, and both status windows are also hidden.
			m_TouchEventOrder = eTOUCH_EVENT.DONTTOUCH;

			m_TouchNo[0] = -1;
			m_TouchNo[1] = -1;

			m_ChangeObject.SetActive( false );
			m_StateObject[0].SetActive( false );
			m_StateObject[1].SetActive( false );

			//選手のステータスを開くまでを猶予をつくる。
			TouchActionOKFlg = true;

			m_HelpWindow.SetActive( false );

			cnt = 0;
		}
	}

	/// <summary>
	/// 寮区選手変更ボタンに入ってきたとき
	/// </summary>
	public void RyouChange_PointerEnter()
	{
		// チームパスの余剰分を超えていて、寮選手が変更択に表示されているときのみ通る
		if( m_TouchEventOrder == eTOUCH_EVENT.FIRST_TOUCH && m_TouchNo[0] < TEAMMEMBER_MAX )
		{
			// ボタンを押している見た目にする
			m_RyouChangeButton.Press();
			// The change button is treated as a second target, and SetChangeDataID acts on it when
			// the touch is released over it.
			m_TouchEventOrder = eTOUCH_EVENT.SECOND_SELECT;
		}
	}
	/// <summary>
	/// 寮区選手変更ボタンから出ていった時
	/// </summary>
	public void RyouChange_PointerExit()
	{
		if( m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT )
		{
			// ボタンを押していない見た目にする
			m_RyouChangeButton.Release();

			// Returning to FIRST_TOUCH lets the drag go on to a player plate.
			m_TouchEventOrder = eTOUCH_EVENT.FIRST_TOUCH;
		}
	}
	#endregion

	//寮選手変更画面のステータスウィンドウを更新
	public void ChangeWindow3()
	{
		if( m_StateWindow3 != null )
		{
			// This switches the view of the status window on the member-change panel, if it is
			// assigned.
			m_StateWindow3.StatusChange();
		}
	}

	/// <summary>
	/// 選手寮から区側に名前の順番変更してきた時
	/// </summary>
	public void MemberChangeInit()
	{
		// OnDestroyBuinObj clears old plates. m_ChangeCharactorID[1] ends at 0 and m_NowSelectData
		// at null, so the first plate tap takes OnDispShousai's first branch.
		m_ChangeCharactorID[1] = -1;

		OnDestroyBuinObj();

		m_ChangeCharactorID[1] = 0;
		m_NowSelectData = null;

		// The status window first shows the order player chosen in SetChangeDataID.
		var _charadata = m_TeamData.GetCheckID( m_ChangeCharactorID[0] );
		if( _charadata != null )
		{
			m_StateWindow3.SetStatusData( _charadata );
			m_StateWindow3.UpdateStatusWindow();
		}

		int forcnt = m_TeamData.teammember.Count;

		List<int> tempMember = new List<int>();
		for( int i = 0; i < forcnt; i++ )
		{
			tempMember.Add( m_TeamData.teammember[i].id );
		}

		// Every id already in the order is removed, so only members outside the order get a plate.
		// Removing an id not in the list has no effect.
		for( int i = 0; i < m_MyTeamData.Length; i++ )
		{
			tempMember.Remove( m_MyTeamData[i].charactorid );
		}

		for( int i = 0; i < tempMember.Count; i++ )
		{
			// Each plate is loaded from Resources, filled by BuinStateSet, parented under the
			// scroll content and given scale 1.
			var _buinobj = (GameObject)Instantiate( UnityEngine.Resources.Load( "Prefab/UI/BuinPlateForOrder" ) );
			BuinStateSet( tempMember[i], _buinobj.GetComponent<cBuinPlateForOrder>() );
			_buinobj.transform.parent = buinContextObj.transform;
			_buinobj.transform.localScale = Vector3.one;
		}

		//スクロールを一番最初に戻す
		buinScroll.verticalNormalizedPosition = 1f;
		// The list is snapped to its top. Elastic scrolling is used only with more than 8 plates,
		// and 8 or fewer are clamped.
		if( tempMember.Count > 8 )
		{
			buinScroll.movementType = ScrollRect.MovementType.Elastic;
		}
		else
		{
			buinScroll.movementType = ScrollRect.MovementType.Clamped;
		}

		for( int i = 0; i < m_OrderChangeButton.Length; i++ )
		{
			// The swap buttons stay hidden until a candidate plate is selected.
			m_OrderChangeButton[i].SetActive( false );
		}
	}

	public void BuinStateSet( int id, cBuinPlateForOrder _plate )
	{
		if( _plate != null )
		{
			// The id comes from the team's member list, and the lookup result is used without a
			// null check.
			var _charadata = m_TeamData.GetCheckID( id );

			//守備プレートのポジションによる画像設定
			int _position = _charadata.mainposition;
			_plate.SetPositionImg( pFChanger.GetPlateColor( _position ) );
			
			//選手写真ではポジションマークが表示なしの時があるので
			if( _position >= 1 && _position <= 9 )
			{
				// Name icons are zero-based, so position 9 uses GetPosiName(8). Values outside
				// 1..9 get no name icon.
				_plate.SetPositionNameImg( pFChanger.GetPosiName( _position - 1 ) );
			}

			//選手名
			_plate.SetName( _charadata.familyname );

			//レア度の設定
			//レアリティの対応
			int _rare = cGlobalData.GetRareNo( _charadata.rare );
			// The rarity number from cGlobalData picks both the frame and the icon.
			_plate.SetFacePlateImg( _charadata, pFChanger.GetRarePlate( _rare ), pFChanger.GetRareIcon( _rare ) );

			//監督かどうか
			_plate.SetManagerFlg( false );

			//選手id
			_plate.SetCharId( _charadata.id );

			//選手詳細ボタンを押した時の処理
			_plate.SetCallBack( OnDispShousai );


		}
	}

	//寮選手側の選手詳細を押した時
	public void OnDispShousai( cBuinPlateForOrder _buinData )
	{
		//初回
		if( m_ChangeCharactorID[1] == 0 )
		{
			// Branch one applies when nothing is selected (id 0), branch two when the same plate
			// is tapped again, and branch three when another plate is tapped while one is
			// selected.
			if( _buinData != null )
			{
				m_NowSelectData = _buinData;
				m_ChangeCharactorID[1] = ( _buinData.GetCharaID() );

				//選択していたら選手の選択を外す
				if( _buinData.CheckSelect() == true )
				{
					_buinData.SetDarkImgActive( false );
					_buinData.SetSelectIconActive( false );
					_buinData.SetSelectFlg( false );

					for( int i = 0; i < m_OrderChangeButton.Length; i++ )
					{
						m_OrderChangeButton[i].SetActive( false );
					}
				}
				else
				{
					_buinData.SetDarkImgActive( true );
					_buinData.SetSelectIconActive( true );
					_buinData.SetSelectFlg( true );

					var _charadata = m_TeamData.GetCheckID( m_ChangeCharactorID[1] );
					if( _charadata != null )
					{
						m_StateWindow3.SetStatusData( _charadata );
						m_StateWindow3.UpdateStatusWindow();
					}

					for( int i = 0; i < m_OrderChangeButton.Length; i++ )
					{
						m_OrderChangeButton[i].SetActive( true );
					}
				}

			}
		}
		//同じボタン押したとき
		else if( m_ChangeCharactorID[1] == _buinData.GetCharaID() )
		{
			// Deselecting clears the candidate and shows the order player again. The swap buttons
			// are hidden.
			m_ChangeCharactorID[1] = 0;
			m_NowSelectData = null;
			_buinData.SetDarkImgActive( false );
			_buinData.SetSelectIconActive( false );
			_buinData.SetSelectFlg( false );

			var _charadata = m_TeamData.GetCheckID( m_ChangeCharactorID[0] );
			if( _charadata != null )
			{
				m_StateWindow3.SetStatusData( _charadata );
				m_StateWindow3.UpdateStatusWindow();
			}
			for( int i = 0; i < m_OrderChangeButton.Length; i++ )
			{
				m_OrderChangeButton[i].SetActive( false );
			}
		}
		else
		{
			//既に選択している選手プレートから消す
			if( m_NowSelectData != null )
			{
				// The previous plate's highlight is cleared before the new plate becomes the
				// selection.
				m_NowSelectData.SetDarkImgActive( false );
				m_NowSelectData.SetSelectIconActive( false );
				m_NowSelectData.SetSelectFlg( false );
			}

			m_NowSelectData = _buinData;
			m_ChangeCharactorID[1] = ( _buinData.GetCharaID() );
			if( _buinData.CheckSelect() == true )
			{
				_buinData.SetDarkImgActive( false );
				_buinData.SetSelectIconActive( false );
				_buinData.SetSelectFlg( false );
			}
			else
			{
				_buinData.SetDarkImgActive( true );
				_buinData.SetSelectIconActive( true );
				_buinData.SetSelectFlg( true );

				var _charadata = m_TeamData.GetCheckID( m_ChangeCharactorID[1] );
				if( _charadata != null )
				{
					m_StateWindow3.SetStatusData( _charadata );
					m_StateWindow3.UpdateStatusWindow();
				}
				for( int i = 0; i < m_OrderChangeButton.Length; i++ )
				{
					m_OrderChangeButton[i].SetActive( true );
				}
			}
		}
	}


	//詳細比較ボタンを選択した時
	public void OnComparisonPopup()
	{
		// Left shows the order player and right shows the chosen candidate. A side whose id is not
		// found keeps its earlier data.
		var _leftCharadata = m_TeamData.GetCheckID( m_ChangeCharactorID[0] );
		if( _leftCharadata != null )
		{
			pStateWindowForPopUp[0].SetStatusData( _leftCharadata );
			pStateWindowForPopUp[0].UpdateStatusWindow();
		}

		var _rightCharadata = m_TeamData.GetCheckID( m_ChangeCharactorID[1] );
		if( _rightCharadata != null )
		{
			pStateWindowForPopUp[1].SetStatusData( _rightCharadata );
			pStateWindowForPopUp[1].UpdateStatusWindow();
		}

		if( pComparisonPopup != null )
		{
			pComparisonPopup.OnPopupOpenOKCancel( "詳細比較", OrderChangeOK_Press, OrderChangeCancel_Press );
		}
	}

	//詳細比較ボタンのやつでOKを選択した時
	public void OrderChangeOK_Press()
	{
		// The working order is swapped by character id, and Update then redraws it. Nothing is
		// saved until ReflectChangeData.
		cOrderFormData.ChangeDataForBench( m_MyTeamData, m_ChangeCharactorID[0], m_ChangeCharactorID[1] );

		ChangeDataFlg = true;

		//通常オーダー外画面から使用している時
		if( m_OrderMode == ORDERMODE_NOMAL && pSceneLobby != null )
		{
			pSceneLobby.TransitionFSM( "GOTO" );
		}

		//大選手権から使用している時で選手寮から呼んだ時に使用
		if( m_OrderMode == ORDERMODE_BIG && m_BigMode == eBIGMode.MODE_RYOU && m_ScenePelvetor != null )
		{
			m_ScenePelvetor.TransitionFSM( "GOTO" );
		}
	}

	//詳細比較ボタンのやつでいいえを選択した時
	public void OrderChangeCancel_Press()
	{
	}

	//選手寮のスクロールの子のキャラクターを削除しとく
	public void OnDestroyBuinObj()
	{
		if( buinContextObj != null )
		{
			// Destroy takes effect at the end of the frame, so the old children still exist while
			// MemberChangeInit adds new ones in the same call.
			foreach( Transform child in buinContextObj.transform )
			{
				Destroy( child.gameObject );
			}
		}
	}


	//オーダー選択で寮選手変更を押さなかった場合にデータを初期化に戻す
	public void OnBackToOrderSelect()
	{
		// -1 differs from 0, the value OnDispShousai treats as "none"; MemberChangeInit sets the
		// second id back to 0.
		m_ChangeCharactorID[0] = -1;
		m_ChangeCharactorID[1] = -1;
	}

	/// <summary>
	/// チームエントリーのサーバ送信
	/// </summary>
	public void TeamDataEntryConnectStart()
	{
		//m_TeamData.order で発信する
		List<cServerConnectManager.cSendOrderEntry.cOrderInfo> List = new List<cServerConnectManager.cSendOrderEntry.cOrderInfo>();

		// Entries with id 0 are skipped, so the server receives only filled slots.
		for( int i = 0; i < m_TeamData.order.Length; i++ )
		{
			//エントリーされてなかったら送らない
			if( m_TeamData.order[i].charactorid != 0 )
			{
				int charactorid = m_TeamData.order[i].charactorid;

				//ここでは打順を指す
				int position = m_TeamData.order[i].battingorder;
				int mainposition = m_TeamData.order[i].mainposition;

				int positions = 0;
				// Batting order 0..8 sends the fielding position, and a bench entry sends batting
				// order + 1, so batting order 12 sends 13.
				if( position <= 8 )
				{
					positions = mainposition;
				}
				else
				{
					positions = position + 1;
				}


				List.Add( new cServerConnectManager.cSendOrderEntry.cOrderInfo( charactorid,
																				position,
																				(cCharactorData.ePOSITION)( mainposition ),
																				positions
																			  ) );
			}
		}

		// Normal mode sends 1 and BIG mode 2; any other mode sends 0.
		int sendID = 0;
		if( m_OrderMode == ORDERMODE_NOMAL )
		{
			sendID = 1;
		}
		else if( m_OrderMode == ORDERMODE_BIG )
		{
			sendID = 2;
		}

		cSystem.ServerMgr.Connect_OrderEntry( this, sendID, List.ToArray() );
	}

	/// <summary>
	/// チームリスト要求のサーバ送信
	/// </summary>
	public void TeamDataConnectStart()
	{
		// The request always asks for list 1. Its error reply resets the lobby in Notify.
		int teambutton_id = 1;

		cSystem.ServerMgr.Connect_OrderList( this, teambutton_id );
	}


	/// <summary>
	/// 発信オブジェクトからの便りを受け取る
	/// </summary>
	/// <param name="subject"></param>
	/// <returns></returns>
	public override bool Notify( cMonoBehaviourEx subject )
	{
		// Each queued message is handled. Argument[0] carries the connection type that decides the
		// reaction.
		if( subject && subject.SubjectData != null )
		{
			//一度に複数の便りを受け取る場合があるためカウンタを使用しています。
			for( int i = 0; i < subject.SubjectData.Count(); i++ )
			{
				//受け取った便りのコマンドで処理を別ける
				switch( subject.SubjectData[i].Command )
				{
				// 接続正常終了時にフェードを行う
				case Library.Common.telvarenDefine.eSendType.ConnectFinished:
					var type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
					switch( type )
					{
					case cServerConnectManager.eConnectType.OrderEntry:	// エントリー完了時
						// A finished order entry moves the screen on: the lobby in normal mode,
						// and m_ScenePelvetor only under MODE_RYOU.
						if ( m_OrderMode == ORDERMODE_NOMAL )
						{
							if( pSceneLobby != null )
							{
								pSceneLobby.OnTransition( "TRANSITION" );
							}
						}
						else if ( m_OrderMode == ORDERMODE_BIG )
						{
							if( m_BigMode == eBIGMode.MODE_RYOU )
							{
								if( m_ScenePelvetor != null )
								{
									m_ScenePelvetor.TransitionFSM( "TRANSITION" );
								}
							}
							else if( m_BigMode == eBIGMode.MODE_BIGMAIN )
							{
							}
						}
						break;
					case cServerConnectManager.eConnectType.OrderList:	// リスト取得完了時
						break;
					}
					break;

				// エラー時
				case Library.Common.telvarenDefine.eSendType.ConnectError:
					var type2 = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
					switch( type2 )
					{
					case cServerConnectManager.eConnectType.OrderList:
						// A failed list request sends the lobby FSM back to its TRANSITION state.
						if (pSceneLobby != null )
						{
							//チームリストが空だったら
							//fsmの開始地点に戻す
							pSceneLobby.OnTransition( "TRANSITION" );
						}
						break;

					}
					break;

				}

			}

		}

		// After the messages are handled, a connection error reported by the utility stops
		// processing with false; otherwise the base class handles the notification.
		if(telvarenUtility.CheckNotifyConnectError(subject) == false)
			return false;

		return base.Notify( subject );
	}
}
