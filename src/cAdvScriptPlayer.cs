/*
 * Holds the constants, background resource tables and mutable state of a MonoBehaviour-based
 * script player, together with lazily resolved references to scene objects. Most references pair a
 * [SerializeField] or private field with a private property. The property returns the field when
 * it is set. Otherwise it finds the "SceneLobby" object (cached in m_SceneLobby), walks a fixed
 * child path with FindChild and stores what it finds, so later reads skip the search. When the
 * lobby or the child is absent the property returns null and searches again on the next read. The
 * backlog window is handled differently: it is found by name, or else instantiated from a
 * Resources prefab and kept across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class cAdvScriptPlayer : cMonoBehaviourEx
{
    //-------------
    // 定数
    //-------------

    // シナリオ上限
    readonly int LINE_MAX = 4;
    // 文字数上限
    readonly int MESSAGE_MAX = 40;
    // フォント色を戻す
    readonly string FONT_COLOR_END = "</color>";
    //　フェードのタイプ指定
    readonly int FADE_TYPE_FADEOUT = 0;
    /// <summary>
    /// The fadeType field starts at 0, which equals FADE_TYPE_FADEOUT, so before any assignment it
    /// reads as a fade-out.
    /// </summary>
    readonly int FADE_TYPE_FADEIN = 1;
    //　ワイプのタイプ指定
    readonly int WIPE_TYPE_WIPEOUT = 0;
    /// <summary>
    /// The wipeType field likewise starts at 0, the value of WIPE_TYPE_WIPEOUT.
    /// </summary>
    readonly int WIPE_TYPE_WIPEIN = 1;

    //  選択肢の位置情報
    readonly int SENTAKUSI_1_POSY1 = 0;

    /// <summary>
    /// With two choices the buttons sit 120 units apart vertically (80 and -40), so the pair is not
    /// centred on 0.
    /// </summary>
    readonly int SENTAKUSI_2_POSY1 = 80;
    readonly int SENTAKUSI_2_POSY2 = -40;

    /// <summary>
    /// With three choices the spacing is 100 units and the middle button sits at 0.
    /// </summary>
    readonly int SENTAKUSI_3_POSY1 = 100;
    readonly int SENTAKUSI_3_POSY2 = 0;
    readonly int SENTAKUSI_3_POSY3 = -100;

    /// <summary>
    /// With four choices the spacing shrinks to 75 units, running from 175 down to -50.
    /// </summary>
    readonly int SENTAKUSI_4_POSY1 = 175;
    readonly int SENTAKUSI_4_POSY2 = 100;
    readonly int SENTAKUSI_4_POSY3 = 25;
    readonly int SENTAKUSI_4_POSY4 = -50;

    /// <summary>
    /// Same value as SENTAKUSI_1_POSY1, so a lone choice and the centre position coincide at 0.
    /// </summary>
    readonly int SENTAKUSI_CHUOU = 0;

    //  選手選択タイプ
    readonly int SENSHU_SENTAKUTYPE_NONE      = 0;
    /// <summary>
    /// NONE is 0, and senshuSelectType is initialised to 0, so it starts out as
    /// SENSHU_SENTAKUTYPE_NONE.
    /// </summary>
    readonly int SENSHU_SENTAKUTYPE_CAPTAIN   = 1;
    readonly int SENSHU_SENTAKUTYPE_FINISHER  = 2;
    readonly int SENSHU_SENTAKUTYPE_DRAFTTOROKU = 3;

	//  背景スクロールの位置情報
	readonly float BACKGROUND_MOVE_MAX = 1276f;

    //-------------
    // リソースファイルのパス
    //-------------
    
    readonly tagBackgroundImg[] ADV_SCRIPT_BG_IMG_FILE = new tagBackgroundImg[]{
		new tagBackgroundImg( "ks_kyo_bg_002" ),
		new tagBackgroundImg( "ks_kyo_bg_002" ),
		new tagBackgroundImg( "ks_kyo_bg_003" ),
		new tagBackgroundImg( "ks_kyo_bg_004" ),
		new tagBackgroundImg( "ks_kyo_bg_005_Atlas", 1, 0 ),
		new tagBackgroundImg( "ks_kyo_bg_006_Atlas", 1, 0 ),
		new tagBackgroundImg( "ks_kyo_bg_007_Atlas", 1, 0 ),
		new tagBackgroundImg( "ks_kyo_bg_008_Atlas", 1, 0 ),
		new tagBackgroundImg( "ks_kyo_bg_009" ),
		new tagBackgroundImg( "ks_kyo_bg_010" ),
		new tagBackgroundImg( "ks_kyo_bg_011" ),
		new tagBackgroundImg( "ks_kyo_bg_012_Atlas", 1, 0 ),
		new tagBackgroundImg( "ks_kyo_bg_013" ),
		new tagBackgroundImg( "ks_kyo_bg_014_Atlas", 1, 0 ),
		new tagBackgroundImg( "ks_kyo_bg_015_Atlas", 1, 0 ),
		new tagBackgroundImg( "ks_kyo_bg_016_Atlas", 1, 0 ),
		new tagBackgroundImg( "ks_kyo_bg_017" ),
		new tagBackgroundImg( "ks_kyo_bg_018" ),
		new tagBackgroundImg( "ks_kyo_bg_019" ),
	};
    /// <summary>
    /// Equals the entry count of both background tables (19 each). It has to be static to size
    /// backgroundImgList and backgroundMoveImgList in their field initializers, because C#
    /// initializers cannot read instance fields.
    /// </summary>
    private static readonly int ADV_SCRIPT_BG_NUM = 19;

    /// <summary>
    /// Follows ADV_SCRIPT_BG_IMG_FILE entry by entry with two differences. Indices 2 and 3 name
    /// ks_kyo_bg_002 instead of 003 and 004. Every atlas entry passes 1 as its last argument where
    /// the fixed table passes 0.
    /// </summary>
    readonly tagBackgroundImg[] ADV_SCRIPT_BG_MOVE_IMG_FILE = new tagBackgroundImg[]{
		new tagBackgroundImg( "ks_kyo_bg_002" ),
		new tagBackgroundImg( "ks_kyo_bg_002" ),
		new tagBackgroundImg( "ks_kyo_bg_002" ),
		new tagBackgroundImg( "ks_kyo_bg_002" ),
		new tagBackgroundImg( "ks_kyo_bg_005_Atlas", 1, 1 ),
		new tagBackgroundImg( "ks_kyo_bg_006_Atlas", 1, 1 ),
		new tagBackgroundImg( "ks_kyo_bg_007_Atlas", 1, 1 ),
		new tagBackgroundImg( "ks_kyo_bg_008_Atlas", 1, 1 ),
		new tagBackgroundImg( "ks_kyo_bg_009" ),
		new tagBackgroundImg( "ks_kyo_bg_010" ),
		new tagBackgroundImg( "ks_kyo_bg_011" ),
		new tagBackgroundImg( "ks_kyo_bg_012_Atlas", 1, 1 ),
		new tagBackgroundImg( "ks_kyo_bg_013" ),
		new tagBackgroundImg( "ks_kyo_bg_014_Atlas", 1, 1 ),
		new tagBackgroundImg( "ks_kyo_bg_015_Atlas", 1, 1 ),
		new tagBackgroundImg( "ks_kyo_bg_016_Atlas", 1, 1 ),
		new tagBackgroundImg( "ks_kyo_bg_017" ),
		new tagBackgroundImg( "ks_kyo_bg_018" ),
		new tagBackgroundImg( "ks_kyo_bg_019" ),
	};
    readonly float ICON_POS_SPACE = 130f;

	/// <summary>
	/// GameObject.Find matches only active objects by name. While SceneLobby is missing or inactive
	/// this returns null and repeats the search on every read, which also affects each lobby-based
	/// property below.
	/// </summary>
	private cSceneLobby pSceneLobby
	{
		get
		{
			if ( m_SceneLobby == null )
			{
				GameObject obj = GameObject.Find( "SceneLobby" );
				if ( obj != null )
				{
					// If the object exists but carries no cSceneLobby, GetComponent yields null
					// and the cache stays empty.
					m_SceneLobby = obj.GetComponent<cSceneLobby>();
				}
			}
			
			return m_SceneLobby;
		}
	}

    //	顔画像や立ち絵などの画像差し替え処理に使用する
    [HeaderAttribute("顔画像等の画像差し替え処理に使用する")]
    [SerializeField]
    private cFacePlateSpriteChanger m_FChanger = null;
    /// <summary>
    /// A value assigned in the Inspector takes precedence. Otherwise the component is looked up
    /// once under the lobby at Variable/Common/FaceSpriteChanger and cached.
    /// </summary>
    private cFacePlateSpriteChanger pFChanger
    {
        get
        {
            if( m_FChanger == null )
            {
                if( pSceneLobby != null )
                {
                    Transform trans = pSceneLobby.transform.FindChild( "Variable/Common/FaceSpriteChanger" );
                    if( trans != null )
                    {
                        m_FChanger = trans.GetComponent<cFacePlateSpriteChanger>();
                    }
                }
            }
            return m_FChanger;
        }
    }
    
    //	プレイヤープレート画像を差し替えるため
    private cPlayerPlateChanger m_PlayerPlateChanger = null;
    /// <summary>
    /// The backing field is private and not serialized, so it starts null and is always resolved
    /// through the lobby path on first use.
    /// </summary>
    private cPlayerPlateChanger pPlayerPlateChanger
    {
        get
        {
            if( m_PlayerPlateChanger == null )
            {
                if( pSceneLobby != null )
                {
                    Transform trans = pSceneLobby.transform.FindChild( "Variable/Common/PlayerPlateChanger" );
                    if( trans != null )
                    {
                        m_PlayerPlateChanger = trans.GetComponent<cPlayerPlateChanger>();
                    }
                }
            }
            return m_PlayerPlateChanger;
        }
    }

    //	ヘッダー画像を差し替えるため
    [SerializeField]
    private cHeaderUi m_HeaderUi = null;
    /// <summary>
    /// Unlike the changers, this looks under the lobby's Constant branch, at the header UI inside
    /// UpperUI.
    /// </summary>
    private cHeaderUi pHeaderUi
    {
        get
        {
            if( m_HeaderUi == null )
            {
                if( pSceneLobby != null )
                {
                    Transform trans = pSceneLobby.transform.FindChild( "Constant/UpperUI/Panel/Upper_UI/UI_HeaderMain" );
                    if( trans != null )
                    {
                        m_HeaderUi = trans.GetComponent<cHeaderUi>();
                    }
                }
            }
            return m_HeaderUi;
        }
    }

	[SerializeField]
	private cTrainingBackLog m_TrainingBackLog = null;
    /// <summary>
    /// Searches inside the backlog window instead of the lobby. The first read can therefore find
    /// or create that window through pBacklogObj before the BackLogObj child is looked up.
    /// </summary>
    private cTrainingBackLog pTrainingBackLog {
        get {
            if( m_TrainingBackLog == null ) {
                Transform trans = pBacklogObj.transform.FindChild( "BackLogCanvas/LogWindow/BackLogObj" );
                if( trans != null ) {
                    m_TrainingBackLog = trans.GetComponent<cTrainingBackLog>();
                }
            }
            return m_TrainingBackLog;
        }
    }

    //  メッセージウィンドウのオン/オフ用オブジェクト
    [SerializeField]
    private GameObject userNameCtrlObj = null;
    //  ユーザー名登録画面用のコントローラー
    [SerializeField]
    private cSceneUserNameController userNameCtrl = null;
	//	スキップボタン
    [SerializeField]
    private cButtonTouchEffect skipButtonObj = null;
	//	選択肢の影
	[SerializeField]
	private GameObject m_SentakusiShadowObj = null;
	/// <summary>
	/// The shadow object is the parent of all four choice buttons; each button and text path below
	/// extends this one.
	/// </summary>
	private GameObject pSentakusiShadowObj
	{
		get
		{
			if ( m_SentakusiShadowObj == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/Other/SentakusiShadow" );
					if( trans != null ) {
						m_SentakusiShadowObj = trans.gameObject;
					}
				}
			}
			return m_SentakusiShadowObj;
		}
	}
	//	第一選択肢
	[SerializeField]
	private GameObject m_SentakusiObj1 = null;
	/// <summary>
	/// Each of the four buttons and its Text child are resolved independently. One of them can be
	/// cached while another is still null, so callers must not assume that finding one means the
	/// rest exist.
	/// </summary>
	private GameObject pSentakusiObj1
	{
		get
		{
			if ( m_SentakusiObj1 == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/Other/SentakusiShadow/SentakusiButton1" );
					if( trans != null ) {
						m_SentakusiObj1 = trans.gameObject;
					}
				}
			}
			return m_SentakusiObj1;
		}
	}
	[SerializeField]
	private Text m_SentakusiText1 = null;
	private Text pSentakusiText1
	{
		get
		{
			if ( m_SentakusiText1 == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/Other/SentakusiShadow/SentakusiButton1/Text" );
					if( trans != null ) {
						m_SentakusiText1 = trans.GetComponent<Text>();
					}
				}
			}
			return m_SentakusiText1;
		}
	}
	//	第二選択肢
	[SerializeField]
	private GameObject m_SentakusiObj2 = null;
	private GameObject pSentakusiObj2
	{
		get
		{
			if ( m_SentakusiObj2 == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/Other/SentakusiShadow/SentakusiButton2" );
					if( trans != null ) {
						m_SentakusiObj2 = trans.gameObject;
					}
				}
			}
			return m_SentakusiObj2;
		}
	}
	[SerializeField]
	private Text m_SentakusiText2 = null;
	private Text pSentakusiText2
	{
		get
		{
			if ( m_SentakusiText2 == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/Other/SentakusiShadow/SentakusiButton2/Text" );
					if( trans != null ) {
						m_SentakusiText2 = trans.GetComponent<Text>();
					}
				}
			}
			return m_SentakusiText2;
		}
	}
	//	第三選択肢
	[SerializeField]
	private GameObject m_SentakusiObj3 = null;
	private GameObject pSentakusiObj3
	{
		get
		{
			if ( m_SentakusiObj3 == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/Other/SentakusiShadow/SentakusiButton3" );
					if( trans != null ) {
						m_SentakusiObj3 = trans.gameObject;
					}
				}
			}
			return m_SentakusiObj3;
		}
	}
	[SerializeField]
	private Text m_SentakusiText3 = null;
	private Text pSentakusiText3
	{
		get
		{
			if ( m_SentakusiText3 == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/Other/SentakusiShadow/SentakusiButton3/Text" );
					if( trans != null ) {
						m_SentakusiText3 = trans.GetComponent<Text>();
					}
				}
			}
			return m_SentakusiText3;
		}
	}
	//	第四選択肢
	[SerializeField]
	private GameObject m_SentakusiObj4 = null;
	private GameObject pSentakusiObj4
	{
		get
		{
			if ( m_SentakusiObj4 == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/Other/SentakusiShadow/SentakusiButton4" );
					if( trans != null ) {
						m_SentakusiObj4 = trans.gameObject;
					}
				}
			}
			return m_SentakusiObj4;
		}
	}
	[SerializeField]
	private Text m_SentakusiText4 = null;
	private Text pSentakusiText4
	{
		get
		{
			if ( m_SentakusiText4 == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/Other/SentakusiShadow/SentakusiButton4/Text" );
					if( trans != null ) {
						m_SentakusiText4 = trans.GetComponent<Text>();
					}
				}
			}
			return m_SentakusiText4;
		}
	}

	//	各選択肢ごとのランク表記用テキスト
	[SerializeField]
	private Text[] m_SentakusiRankTextTbl = null;
	/// <summary>
	/// An empty array counts as unset, just like null, so the table is rebuilt until at least one
	/// RankText is found.
	/// </summary>
	private Text[] pSentakusiRankTextTbl
	{
		get
		{
			if ( m_SentakusiRankTextTbl == null || m_SentakusiRankTextTbl.Length <= 0 )
			{
				if ( pSceneLobby != null ) {
					List<Text> work_list = new List<Text>();

					// Buttons 1 to 4 are tried in order. A missing RankText is skipped, so the
					// result can be shorter than four and its indices then shift. For example, if
					// SentakusiButton2 has no RankText, element 1 holds button 3's text.
					for ( int i = 1; i <= 4; i ++ )
					{
						Transform trans = pSceneLobby.transform.FindChild( "Constant/Other/SentakusiShadow/SentakusiButton" + i + "/RankText" );
						if( trans == null ) {
							continue;
						}

						// If the child exists but has no Text component, GetComponent adds a null
						// entry, which keeps that slot aligned.
						work_list.Add( trans.GetComponent<Text>() );
					}

					// When the lobby exists but no RankText is found, this stores a zero-length
					// array, which triggers another search on the next read.
					m_SentakusiRankTextTbl = work_list.ToArray();
				}
			}
			return m_SentakusiRankTextTbl;
		}
	}

    //  メッセージウィンドウ
    [SerializeField]
    private GameObject windowTextObj = null;
    [SerializeField]
    private Text windowText = null;
    //  ログボタンのオン/オフ用オブジェクト
    [SerializeField]
    private GameObject logButtonObj = null;
    //  フェード用画像
    [SerializeField]
    private Image fadeImg = null;
    //  フェード用画像
    [SerializeField]
    private Image backEffectImg = null;
    //  背景（固定部分）
    [SerializeField]
    private GameObject backgroundKoteiObj = null;
    private Image backgroundKoteiImg = null;
    //  背景画像
    private Sprite[] backgroundImgList = new Sprite[ADV_SCRIPT_BG_NUM];
    //  背景オブジェクト（表示部分）画像
    private Sprite[] backgroundMoveImgList = new Sprite[ADV_SCRIPT_BG_NUM];

    
    //  背景オブジェクト（表示部分）
    [SerializeField]
    private GameObject[] backgroundMoveObj = null;
    private Image backgroundMoveImg = null;
    //  背景のスクロールフラグ
    private bool backgroundMoveFlg = false;
    //  背景のスクロールスピード
    private float backgroundMoveSpd = 0f;
    //  背景のスクロール位置
    private float backgroundMovePos = 0f;
    //  イベントの背景画像
    private string eventbgName = null;
    

    //  ワイプオブジェクト
    [SerializeField]
    private GameObject wipeObject = null;
    private int wipeType = 0;
    private float wipePos = 0f;
    private float wipeAdd = 0f;
    private int wipeCnt = 0;
    private bool wipeFlg = false;

    //  BGM管理用
    private int m_BgmID = -1;

    //  イベントで再生するBGMのID
    private int eventBgmId = -1;
    [SerializeField]
    [HeaderAttribute( "テキストイベント再生時のBGMを再生するかどうかのフラグ" )]
    public bool eventBgmFlg = true;
    
    //  立ち絵オブジェクト
    [SerializeField]
    private GameObject tatieObjL = null;
    [SerializeField]
    private GameObject tatieObjC = null;
    [SerializeField]
    private GameObject tatieObjR = null;
    //  立ち絵キャラクター名
    private string tatieCharNameL = null;
    private string tatieCharNameC = null;
    private string tatieCharNameR = null;

    //  感情表現を管理するオブジェクト
    [SerializeField]
    private GameObject emotionDaizaObjL = null;
    [SerializeField]
    private GameObject emotionDaizaObjC = null;
    [SerializeField]
    private GameObject emotionDaizaObjR = null;
    
    //  サーバから取得する、スクリプトに埋め込む情報
    private cAdvScriptNafudaData nafudaDataList = null;

    //  初回レベルアップ後の各パラメータの値
    //  レベルアップのアニメーションのために更新前の値と変更後の値が必要となるため
    private List<cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo> playerStatusUpdateList
        = null;
    
    //  スクリプトのデータ
    private cAdvScriptData scriptData = null;
    private string nowCmd = null;
    private int scriptTime = 0;
    private int cmdIndex = 0;
    
    private bool loadingFlag = false;
    
    private string msgType = null;
    
    private int textCounter = 0;
    private int textIndex = 0;
    private int textLine = 0;
    /// <summary>
    /// Serialized, so a value set in the Inspector replaces the default of 1.
    /// </summary>
    [SerializeField]
    private int textWait = 1;
    private string nowMessage = null;
    private string drawMessage = null;
    private int nowMessageMax = 0;
    /// <summary>
    /// Both message tables start null and have to be assigned before they can be indexed or added
    /// to.
    /// </summary>
    private List<string> messageTextTbl = null;
    private List<int> messageLengthTbl = null;
    private bool messageFlg = false;
    private bool messageNextFlg = false;

    //  フォント色の指定
    private string fontColorStart = string.Empty;
    /// <summary>
    /// Starts as the same closing tag as FONT_COLOR_END.
    /// </summary>
    private string fontColorEnd = "</color>";
    private string fontColorName = string.Empty;
    private Dictionary<string, int> adr = null;
    
    /// <summary>
    /// Created empty rather than left null, so it can be added to without a prior null check.
    /// </summary>
    private List<cManagerBind> charLoadWait = new List<cManagerBind>();

    //  フェードイン、フェードアウトの処理を行う際のタイプ指定
    private int fadeType = 0;
    //  フェードのアルファ値
    private float fadeAlpha = 0f;
    //  フェードの加算値
    private float fadeAdd = 0f;
    //  フェードを使用するかのフラグ
    private bool fadeFlg = false;

    //  次のシナリオへ移行する際のフラグ
    private bool nextScenarioFlg = false;
    
    //  立ち絵の移動用
    private float tatiePosx = 0f;
    private float tatiePosy = 0f;
    
    //  スクリプトが終了した際のフラグ
    //  0 : 何も無し
    //1 :  コマンドで終了したとき
    //2 :  受信を行うとき
    private int endFlg = 0;
    
    //  選択肢を出すためのフラグ
	private bool sentakusiFlg = false;
	//	選択肢の表示数
	private int sentakusiMax = 0;
	//	ターゲット
	private int sentakusiTarget = 0;
	//	各選択肢のジャンプ先
	private string sentakusiTargetJump1 = null;
	/// <summary>
	/// One jump target per choice button, matching the four buttons resolved above.
	/// </summary>
	private string sentakusiTargetJump2 = null;
	private string sentakusiTargetJump3 = null;
	private string sentakusiTargetJump4 = null;
	//	ターゲット値（目標何ポイントか、上下はあるか）
	private int sentakusiTargetBuff = 0;

	//	旧仕様の数値記録
	private int downflgStatusUpDown = 0;
	/// <summary>
	/// Both command records start as real instances rather than null.
	/// </summary>
	private cCommandData nafudaDataStatusUpDown = new cCommandData();
	private cCommandData msgCmdDataStatusUpDown = new cCommandData();
	//	ランダム分岐の確立
	private List<int> randomJumpKakurituList = null;
	//	ランダム分岐の場合、どのスクリプトを実行するか
	private List<string> randomJumpStepList = null;
	
	//	選択肢演出タイプ
	private int sentakusiEffectType = 0;
	//	選択肢演出指定番号
	private int sentakusiEffectCnt = 0;
	
	//	対戦相手選択
	private bool aitekouSelectFlg = false;
	/// <summary>
	/// Rank and id arrays for opponent selection stay null until assigned.
	/// </summary>
	private int[] aitekouTargetRank = null;
	private int[] aitekouTargetId = null;

	//	選択肢選択中フラグ：演出中に選択して演出中にシナリオへ戻すことを防ぐ
	private bool touchFlg = false;
	
	//	バックログWindow
	[SerializeField]
	private GameObject m_BacklogObj = null;
	/// <summary>
	/// Looks for an existing object named BackLog first, so every player instance shares one
	/// window.
	/// </summary>
	private GameObject pBacklogObj
	{
		get
		{
			if ( m_BacklogObj == null )
			{
				m_BacklogObj = GameObject.Find( "BackLog" );
				if( m_BacklogObj == null ) {
					// If the prefab is absent, Resources.Load returns null and Instantiate throws.
					m_BacklogObj = Instantiate( Resources.Load<GameObject>( "Prefab/UI/BackLog" ) );
					// Instantiate names the copy "BackLog(Clone)". Renaming it lets the
					// GameObject.Find("BackLog") above match it on later reads instead of creating
					// another copy.
					m_BacklogObj.name = "BackLog";
	                // The new instance has no parent, so DontDestroyOnLoad applies to it directly
	                // and keeps it alive across scene loads.
	                GameObject.DontDestroyOnLoad( m_BacklogObj );
				}
			}

			return m_BacklogObj;
		}
	}
	//	バックログへの登録を行うかのフラグ
	private bool backLogAddFlg = false;

	//  スクリプトで再生してるスキップフラグ
	private bool skipFlg = false;
	//	処理クリック後にスキップボタンが再度押されるまで何秒か空ける
	private int skipWait = 0;
	//	スキップボタンを押してから通信指示するまで何秒か空ける
	private int waitTime = 0;
	
    //  評価に関連するテストステータスフラグ
    private bool debugUse = false;    
    private TextAsset eventTextData;
    //  試合数
    private int eventSiai;
    //  自分のレベル
    private int eventMyLevel;
    //  相手のレベル
    private int eventEnemyLevel;
    //  イベントが起きた月
    private int eventMonth;
    //  イベントが起きた週
    private int eventWeek;
    //  ユーザのレアリティ
    private int eventRareNumber;
    //  試合結果
    private int eventSiaiResult;
    //  取得するファイルパス名
    private string eventFileName;
    //  大会への出場を行うかどうか
    private int eventTaikaiShutujo;
    //  ランクアップのフラグ
    private int eventRankup;
    
	//	ナフダに関する変数
    [SerializeField]
    private Text nafudaText = null;

    
    //  メッセージウィンドウ下のアイコンのフラグ
    private bool nextPushIconFlg = false;
	//	メッセージウィンドウ下のアイコン
	[SerializeField]
    private GameObject nextPushIconObj = null;
	[SerializeField]
    private GameObject nextPushIconObjAddition = null;
	private int nextPushCnt = 0;

	[SerializeField]
	private GameObject m_ResultPopupObj = null;
	/// <summary>
	/// Resolved under Constant/LevelupCanvas, the same canvas that holds the senshu and manager
	/// result objects below.
	/// </summary>
	private GameObject pResultPopupObj
	{
		get
		{
			if ( m_ResultPopupObj == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/LevelupCanvas/ResultPopup" );
					if( trans != null ) {
						m_ResultPopupObj = trans.gameObject;
					}
				}
			}
			return m_ResultPopupObj;
		}
	}

	[SerializeField]
	private ScrollRect m_ResultScroll = null;
	/// <summary>
	/// Depends on pResultSenshuObj rather than on the lobby directly, so it stays null until that
	/// object resolves.
	/// </summary>
	private ScrollRect pResultScroll
	{
		get
		{
			if ( m_ResultScroll == null )
			{
				if ( pResultSenshuObj != null ) {
					Transform trans = pResultSenshuObj.transform.FindChild( "LevelupScrollView/LevelupContent/Inner/ScrollRect" );
					if( trans != null ) {
						m_ResultScroll = trans.GetComponent<ScrollRect>();
					}
				}
			}
			return m_ResultScroll;
		}
	}
	
	[SerializeField]
	private GameObject m_ResultContextObj = null;
	[SerializeField]
	private GameObject m_ResultSenshuObj = null;
	/// <summary>
	/// A child of the result popup. The scroll view lookup in pResultScroll starts from here.
	/// </summary>
	private GameObject pResultSenshuObj
	{
		get
		{
			if ( m_ResultSenshuObj == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/LevelupCanvas/ResultPopup/SenshuObj" );
					if( trans != null ) {
						m_ResultSenshuObj = trans.gameObject;
					}
				}
			}
			return m_ResultSenshuObj;
		}
	}
	[SerializeField]
	private GameObject m_ResultManagerObj = null;
	/// <summary>
	/// The manager-side sibling of SenshuObj under the same ResultPopup.
	/// </summary>
	private GameObject pResultManagerObj
	{
		get
		{
			if ( m_ResultManagerObj == null )
			{
				if ( pSceneLobby != null ) {
					Transform trans = pSceneLobby.transform.FindChild( "Constant/LevelupCanvas/ResultPopup/ManagerObj" );
					if( trans != null ) {
						m_ResultManagerObj = trans.gameObject;
					}
				}
			}
			return m_ResultManagerObj;
		}
	}
	[SerializeField]
	private GameObject m_ResultManagerHoseiObj = null;
	[SerializeField]
	private Text m_ResultManagerHoseiText = null;
	[SerializeField]
	private GameObject m_ShadowAdv = null;
	[SerializeField]
	private GameObject m_ResultButton = null;

	[SerializeField]
	private GameObject m_ResultButtonAdv = null;

	//　レベルアップのための変数
	private int lvupDataMax = 0;
	private int lvupFlg = 0;

	//	ステータスが変化したときの情報
	private int statusMsgCnt = 0;
	private bool statusMsgIsColorChanged = false;
	private string statusMsgOldColor = null;

	private Dictionary<int, int> statusValues = null;
	
	//	選手選択画面用
	//	ドラフトに載せる選手数
	private int draftNum = 0;
	//	選手選択の種類
	private int senshuSelectType = 0;
	//	選手の選択可能フラグ
	private bool senshuSelectFlg = false;
	//	今選択できる選手一覧
	private List<cCharactorData.Parameta> eventSelectCharactorDataList
		= null;
	//	選手の表示人数
	private int senshuCnt = 0;
	//	選手選択用クラス
	[SerializeField]
	private cSenshuSentaku sentakuCtr = null;

    //  控えに影響を与える処理としてアニメーション表示
    private int chousiUpCount = 0;

    //	イベントの種類(レベルアップマックスで起きるイベントと成長したキャラ数)
    private int eventkizaiType = 0;
    private int eventkizaiOldLevel = 0;
    private int eventkizaiNewLevel = 0;
    //  レベルアップの情報の一時格納用
    private int eventkizaiMax = 0;
    private int eventkizaiCnt = 0;
    //  外れたキャラクター用設定用のリスト
    private List<int> kizaiLostList
        = null;
    

	//	ランクをあげるイベント用
	private string kizaiName = null;
	private int kizaiNedan = 0;
    private string kizaiOldName = null;
    private int kizaiOldNedan = 0;
    private string itemName = null;
    private string itemResultName = null;
    private int itemId = 0;
    //  アイコンポップアップを開いている際のフラグ
    private int iconPopupOpenFlg = 0;
    //  ポップアップ管理用コントローラー
    [SerializeField]
    private cPopupController m_PopupCtr;
  //  キザイのスプライトテーブル
  [SerializeField]
    private Sprite[] kizaiIconSprTbl = null;
    
    
    //  試合結果用のキャラクターデータ
    private string kegaName = null;
	private int kegaWeek = 0;
	private string kegaKantiName = null;
	private int kegaNum = 0;
	private int kegaItiranCnt = 0;
	private List<cCharactorData.Parameta> kegaCharactorDataList
		= null;
    //  イベントの試合結果のタイプ
	private int eventTaikaiResult = 0;
    //  大会の優勝タイプ
    private int eventVictoryType = 0;
    //  入部希望者用データ
    private int nyubuNum = 0;
    private int shoukaiCnt = 0;
    private List<cCharactorData.Parameta> nyubuCharactorDataList
        = null;
    private int shoukaiItiranCnt = 0;
    //  センシュデータ
    private cCharactorData.Parameta senshuData = null;
    //  マネージャーデータ(本人のプロフィールで利用)
    private cManagerCharData.Parameta managerData = null;
    //  マネージャーの評価を行うための各値保存用
    private int eventMEF;
    //	試合前の描画制御を行うための値
    private bool shiaimaeFlg = false;
    
    //  チュートリアル管理用
    //  チュートリアルでメッセージ送りが止まっているかのフラグ
    private bool tutorialWaitFlag = false;
    //  チュートリアル用のコールバック送り用アニメID
    private int tutorialAnimeId = 0;
	//	ユーザ登録完了後に次のシナリオ進行を行うかのフラグ
	private bool userNameTourokuFlg = false;

    //  特定のセリフで突発イベント
    private cOccurrenceController OccurrenceCtrl = null;

    //-----------------
    //通信関係の受信
    //-----------------
    private cServerConnectManager.cReceiveEventItemGet itemGetCommonData = null;
    private cServerConnectManager.cReceiveEventHissatsuGet hissatuGetCommonData = null;
    private cServerConnectManager.cReceiveEventPlayerStatusUpdate playerStatusUpdateData = null;
    private cServerConnectManager.cReceiveClubSenbatu senbatuData = null;
    private cServerConnectManager.cReceiveClubPracticegameElect practiceElectData = null;
    private cAdvScriptPlayer.cEventConnectDataList connectData = null;
    private int connectTypeNow = 0;
    private bool connectFlg = false;
    private bool connectPlayNow = false;
    private bool connectWait = false;

    //  フェードシーン
    cFade m_FadeObject = null;
    //  ロビーシーン参照用
	private cSceneLobby m_SceneLobby = null;
	//  スキップボタン
    private GameObject m_SkipButtonObj = null;
    //レベルアップリストコントローラー
    private cTrainingLevelUpListController m_TrainingLevelUpListController = null;
    
    /// <summary>
    /// Static, so a single count is shared by every cAdvScriptPlayer instance and remains after any
    /// one of them is destroyed.
    /// </summary>
    static int createBoxcnt = 0;

    /// <summary>
    /// Empty. All initial state comes from the field initializers, which run whenever the object is
    /// constructed.
    /// </summary>
    public cAdvScriptPlayer()
	{
	}
}
