/*
 * Runs the lobby's main menu screen: a looping carousel of large menu buttons with page-dot
 * circles, a banner carousel built from server data that can be swiped or advanced from code,
 * notification badges, the manager portrait with a speech line, and tap handlers that pass control
 * to the lobby object and its state machine. Each frame Update turns touches into per-carousel
 * offset state (selectId, baseX, slideTotalX, axl and their bn-prefixed twins), then a move step
 * eases that offset to a page boundary and places the objects. subMode gates input: only
 * SUBMODE_NOMAL takes touches and navigation, and each navigation leaves that mode until
 * InitSougouMain or OnGotoCancel restores it. Server data comes in through Notify as a chain: the
 * Sogo result triggers a unit-list request, whose result rebuilds banners and badges in
 * InitSougouMain.
 */
using Library.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene総合画面.
/// </summary>
public class cSceneSougouMenu : cMonoBehaviourEx {

    /// <summary> スライド座標補正.</summary>
    public readonly int SLIDE_POS_HOSEI = 6;

    /// <summary>座標位置補正.</summary>
    private readonly float MAIN_BUTTON_POSY = -45.0f;
    /// <summary>画像の横幅.</summary>
    public readonly float SLIDE_WIDTH = 720.0f;
    /// <summary>フリックの移動幅.</summary>
    private readonly float SLIDE_JUDGE_X = 10.0f;
    /// <summary>フリックスライド加速度.</summary>
    private readonly float AXL_JUDGE_X = 6.0f;
    /// <summary>フリックスライド加速度.</summary>
    private readonly float AXL_START_X = 40.0f;

    /// <summary>フリックスライド加速度で止まるスピード.</summary>
    private readonly float AXL_SMALL_X = 2.0f;

    /// <summary>フリックの移動幅(バナー).</summary>
    private readonly float BNSLIDE_JUDGE_X = 2.0f;
    /// <summary>フリックスライド加速度(バナー).</summary>
    private readonly float BNAXL_JUDGE_X = 6.0f;
    /// <summary>フリックスライド加速度(バナー).</summary>
    private readonly float BNAXL_START_X = 40.0f;
    /// <summary>フリックスライド加速度で止まるスピード(バナー).</summary>
    private readonly float BNAXL_SMALL_X = 2.0f;
    /// <summary>画像の横幅(バナー).</summary>
    public readonly float BNSLIDE_WIDTH = 720.0f;

    /// <summary>最初の一回だけ初期化するOBJリスト.</summary>
    [SerializeField]
    [Header("総合メイン画面のオブジェクト")]
    private GameObject sceneSogouMenuObj;
    /// <summary>ボタンオブジェクト.</summary>
    [SerializeField]
    [Header("メインのスライドできるオブジェクトのリスト")]
    private GameObject[] slideButtonObjectList;
    /// <summary>種類.</summary>
    private List<int> slideButtonTypeList;

    /// <summary>矢印Imageオブジェクトリスト(メイン).</summary>
    [SerializeField]
    [Header("メインのスライドの示唆矢印Imageオブジェクトのリスト")]
    private UnityEngine.UI.Image[] arrowObjectList;
    /// <summary>矢印Imageオブジェクトリスト(バナー).</summary>
    [SerializeField]
    [Header("バナーのスライドの示唆矢印Imageオブジェクトのリスト")]
    private UnityEngine.UI.Image[] arrowBannerObjectList;
    /// <summary>無限スクロールObj.</summary>
    [SerializeField]
    private GameObject infiniteScrObj;
    /// <summary>無限スクロール.</summary>
    [SerializeField]
    private cInfiniteScroll infiniteScr;
    /// <summary>移動OBJのTRANS.</summary>
    private Transform[] infiniteScrObjList;
    /// <summary>ロビーバナーObj.</summary>
    [SerializeField]
    private GameObject bannerParentObj;
    /// <summary>ロビーバナープレート.</summary>
    [SerializeField]
    private GameObject bannerMain;
    /// <summary>移動OBJのTRANS.</summary>
    private Transform[] bannerTransList;
    /// <summary>サークルボタンObj.</summary>
    [SerializeField]
    private GameObject bannerCircleParentObj;
    /// <summary>ロビーバナーサークルプレート.</summary>
    [SerializeField]
    private GameObject bannerCircleMain;
    /// <summary>サークルボタンOBJリスト.</summary>
    private GameObject[] circleObjList;

    /// <summary>アクティブサークル画像.</summary>
    [SerializeField]
    private Sprite spriteA;
    /// <summary>インアクティブサークル画像.</summary>
    [SerializeField]
    private Sprite spriteB;
    /// <summary>メインシーンのマネージャーOBJ.</summary>
    [SerializeField]
    private GameObject managerTatieObj;
    /// <summary>メインシーンのマネージャーイメージ.</summary>
    [SerializeField]
    private Image managerTatieImg;
    /// <summary>メインシーンのマネージャー吹出しOBJ.</summary>
    [SerializeField]
    private GameObject managerSerifTextObj;
    /// <summary>メインシーンのマネージャー吹出し.</summary>
    [SerializeField]
    private Text managerSerifText;
    /// <summary>お知らせ・プレゼント・あいさつ・フレの通知マーク.</summary>
    [SerializeField]
    private GameObject[] iconButtonInfoPlate;
    /// <summary>お知らせ・プレゼント・あいさつ・フレの通知文字.</summary>
    [SerializeField]
    private Text[] iconButtonInfoText;
    /// <summary>バッターObj.</summary>
    [SerializeField]
    private GameObject[] bannerBatterObj;
    /// <summary>バッターObj.</summary>
    private bool[] bannerBatterFlg;
    /// <summary>バナーターゲット.</summary>
    private int bannerTarget;
    /// <summary>ループオフセット.</summary>
    private float loopOffset;
    /// <summary>ループ最大幅.</summary>
    private float loopMaxWidth;
    /// <summary>最初の座標.</summary>
    private float firstPosX;
    /// <summary>オフセット設定フラグ.</summary>
    private bool offsetSetFlg;
    /// <summary>バナーの数.</summary>
    private int bannerMax
    {
        // bannerMax is the banner page count; InitSougouMain sets it from the length of the server
        // banner array, or 0 when there is no data, and both banner carousel steps use it as the
        // wrap-around count.
        get;
        set;
    }
    /// <summary>選択ID.</summary>
    private int selectId
    {
        // selectId indexes slideButtonObjectList, circleObjList and slideButtonTypeList alike, so
        // those three must stay in the same order; it wraps between 0 and the active button count
        // minus one.
        get;
        set;
    }
    /// <summary>選択ID Old.</summary>
    private int selectIdOld
    {
        // Holds the last selectId the dots and speech line were drawn for; a mismatch with
        // selectId makes ObjectSlideMoveRun refresh them once.
        get;
        set;
    }
    /// <summary>最初の配置座標.</summary>
    private float baseX
    {
        get;
        set;
    }
    /// <summary>総移動距離.</summary>
    private float slideTotalX
    {
        // slideTotalX is the drag or coasting offset from the current page in layout units;
        // positive moves toward the previous page, negative toward the next, and crossing
        // ±SLIDE_WIDTH commits a page change and rebases it.
        get;
        set;
    }
    /// <summary>最初にタッチした場所.</summary>
    private float firstTouchPosX
    {
        get;
        set;
    }
    /// <summary>タッチ前の座標.</summary>
    private float oldTouchPosX
    {
        get;
        set;
    }
    /// <summary>タッチ前の座標.</summary>
    private float oldoldTouchPosX
    {
        // With oldTouchPosX this keeps the last two sampled finger positions, and their difference
        // at release decides whether the release counts as a flick.
        get;
        set;
    }
    /// <summary>今の座標.</summary>
    private float nowTouchPosX
    {
        get;
        set;
    }
    /// <summary> 動く速度.</summary>
    private float axl
    {
        // axl is the main carousel's per-frame coasting speed; 0 means at rest or held by the
        // finger, and its sign chooses the direction ObjectSlideMoveRun moves slideTotalX.
        get;
        set;
    }
    /// <summary>最初のタッチフラグ.</summary>
    private int firstTouchFlg
    {
        // 1 only while a touch that began inside the main carousel band is still down; other
        // touches leave it 0 so the carousel ignores them.
        get;
        set;
    }
    /// <summary>スライド始動フラグ.</summary>
    private int slideFlg
    {
        // 0 after touch-down, 1 once the finger has moved far enough for the carousel to follow
        // it; the banner twin bnSlideFlg also uses 2 to mark an advance started from code.
        get;
        set;
    }
    /// <summary>矢印α.</summary>
    private float arrowAlpha
    {
        get;
        set;
    }
    /// <summary>矢印カウンター.</summary>
    private int arrowCounter
    {
        get;
        set;
    }
    /// <summary>矢印アニメータイプ.</summary>
    private int arrowAnimeType
    {
        // 0 while the banner arrow alpha fades down, 1 while it fades back up; ObjectSlideArrowRun
        // flips it at each end.
        get;
        set;
    }
    /// <summary>バナー 選択ID.(バナー)</summary>
    private int bnSelectId
    {
        // Banner page index, wrapped between 0 and bannerMax minus one; InitSougouMain resets it
        // to 0 each time it rebuilds the banners.
        get;
        set;
    }
    /// <summary>バナー 最初の配置座標.</summary>
    private float bnBaseX
    {
        get;
        set;
    }
    /// <summary>バナー 総移動距離.</summary>
    private float bnSlideTotalX
    {
        get;
        set;
    }
    /// <summary>バナー 最初にタッチした場所.</summary>
    private float bnFirstTouchPosX
    {
        get;
        set;
    }
    /// <summary>バナー タッチ前の座標.</summary>
    private float bnOldTouchPosX
    {
        get;
        set;
    }
    /// <summary>バナー タッチ前の座標.</summary>
    private float bnOldOldTouchPosX
    {
        get;
        set;
    }
    /// <summary>バナー 今の座標.</summary>
    private float bnNowTouchPosX
    {
        get;
        set;
    }
    /// <summary>バナー 動く速度.</summary>
    private float bnAxl
    {
        get;
        set;
    }
    /// <summary>バナー 最初のタッチフラグ.</summary>
    private int bnFirstTouchFlg
    {
        get;
        set;
    }
    /// <summary>バナー スライド始動フラグ.</summary>
    private int bnSlideFlg
    {
        get;
        set;
    }

    /// <summary>ロビーのサブステータス.</summary>
    private readonly int SUBMODE_NOMAL = 0;
    /// <summary>ロビーのサブステータス.</summary>
    private readonly int SUBMODE_GOTO = 1;
    /// <summary>ロビーのサブステータス.</summary>
    private readonly int SUBMODE_TUTORIAL = 2;
    /// <summary>ロビーのサブステータス.</summary>
    private readonly int SUBMODE_TUTORIAL_END = 3;
    /// <summary>ロビーのサブステータス.</summary>
    private readonly int SUBMODE_ERROR = 99;
    /// <summary>矢印間隔.</summary>
    private readonly int ARROW_FRAME = 60;
    /// <summary>矢印カラー.</summary>
    private Color arrowColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>ロビー状態.</summary>
    private int subMode = 0;
    /// <summary>種類(1:甲子園へ).</summary>
    private readonly int BUTTON_TYPE_KOUSIEN = 1;
    /// <summary>種類(2:選手・マネージャー管理へ).</summary>
    private readonly int BUTTON_TYPE_SENSHURYOU = 2;
    /// <summary>種類(3:Big Re:Ag).</summary>
    private readonly int BUTTON_TYPE_BIGREEG = 3;
    /// <summary>種類(4:イベント).</summary>
    private readonly int BUTTON_TYPE_EVENT = 4;
    /// <summary>イベント開催の有無.</summary>
    private int eventFlg;

    /// <summary>ロビーデータ.</summary>
    [SerializeField]
    [Header("ロビークラスのデータ")]
    private cSceneLobby sceneLobby;

    /// <summary>
    /// Cache behind pLobbyPlaymaker; while no object named SceneLobby exists it stays null and the
    /// scene lookup is repeated on every access.
    /// </summary>
    private PlayMakerFSM m_LobbyPlaymaker;
    private PlayMakerFSM pLobbyPlaymaker
    {
        get
        {
            if (m_LobbyPlaymaker == null)
            {
                GameObject lobby = GameObject.Find("SceneLobby");
                if (lobby != null)
                {
                    m_LobbyPlaymaker = lobby.GetComponent<PlayMakerFSM>();
                }
            }
            return m_LobbyPlaymaker;
        }
    }
    /// <summary>
    /// Reads the lobby state machine's integer variable MenuType; the getter returns 0 and the
    /// setter does nothing when the lobby object, its state machine or that variable is missing.
    /// </summary>
    private int pMenuType
    {
        get
        {
            if (pLobbyPlaymaker != null)
            {
                HutongGames.PlayMaker.FsmInt menuType = pLobbyPlaymaker.FsmVariables.GetFsmInt("MenuType");
                if (menuType != null)
                {
                    return menuType.Value;
                }
            }
            return 0;
        }
        set
        {
            if (pLobbyPlaymaker != null)
            {
                HutongGames.PlayMaker.FsmInt menuType = pLobbyPlaymaker.FsmVariables.GetFsmInt("MenuType");
                if (menuType != null)
                {
                    menuType.Value = value;
                }
            }
        }
    }
    /// <summary>
    /// Shares the serialized sceneLobby field, so a reference set in the Inspector wins and the
    /// scene lookup only fills it while it is empty.
    /// </summary>
    private cSceneLobby pSceneLobby
    {
        get
        {
            if (sceneLobby == null)
            {
                GameObject lobby = GameObject.Find("SceneLobby");
                if (lobby != null)
                {
                    sceneLobby = lobby.GetComponent<cSceneLobby>();
                }
            }
            return sceneLobby;
        }
    }
    /// <summary>
    /// The popup pieces below are found by path under the lobby transform and cached once found; a
    /// path that finds nothing leaves the property null and the lookup is retried on the next
    /// access, so each caller checks for null.
    /// </summary>
    private GameObject m_SenshuWakuObj;
    private GameObject pSenshuWakuObj
    {
        get
        {
            if (m_SenshuWakuObj == null && pSceneLobby != null)
            {
                // The player frame and the manager frame sit side by side under the same popup
                // base; OnGotoGamenaiMain turns on one of them and off the other.
                Transform trans = pSceneLobby.transform.FindChild("Constant/Other/GachaErrorPopup/PopupBase/SenshuObj");
                if (trans != null)
                {
                    m_SenshuWakuObj = trans.gameObject;
                }
            }
            return m_SenshuWakuObj;
        }
    }
    private GameObject m_ManagerWakuObj;
    private GameObject pManagerWakuObj
    {
        get
        {
            if (m_ManagerWakuObj == null && pSceneLobby != null)
            {
                // Manager counterpart of pSenshuWakuObj, found under the same popup base.
                Transform trans = pSceneLobby.transform.FindChild("Constant/Other/GachaErrorPopup/PopupBase/ManagerObj");
                if (trans != null)
                {
                    m_ManagerWakuObj = trans.gameObject;
                }
            }
            return m_ManagerWakuObj;
        }
    }
    /// <summary>
    /// Each button property goes one level below its frame object, so it stays null until
    /// pSenshuWakuObj or pManagerWakuObj resolves.
    /// </summary>
    private UnityEngine.UI.Button m_SenshuWakuButton;
    private UnityEngine.UI.Button pSenshuWakuButton
    {
        get
        {
            if (m_SenshuWakuButton == null && pSenshuWakuObj != null)
            {
                Transform trans = pSenshuWakuObj.transform.FindChild("senshuwaku/Buttonplate");
                if (trans != null)
                {
                    m_SenshuWakuButton = trans.GetComponent<UnityEngine.UI.Button>();
                }
            }
            return m_SenshuWakuButton;
        }
    }
    private UnityEngine.UI.Button m_SenshuSidouButton;
    private UnityEngine.UI.Button pSenshuSidouButton
    {
        get
        {
            if (m_SenshuSidouButton == null && pSenshuWakuObj != null)
            {
                Transform trans = pSenshuWakuObj.transform.FindChild("senshusidou/Buttonplate");
                if (trans != null)
                {
                    m_SenshuSidouButton = trans.GetComponent<UnityEngine.UI.Button>();
                }
            }
            return m_SenshuSidouButton;
        }
    }
    private UnityEngine.UI.Button m_SenshuTenbuButton;
    private UnityEngine.UI.Button pSenshuTenbuButton
    {
        get
        {
            if (m_SenshuTenbuButton == null && pSenshuWakuObj != null)
            {
                Transform trans = pSenshuWakuObj.transform.FindChild("senshutenbu/Buttonplate");
                if (trans != null)
                {
                    m_SenshuTenbuButton = trans.GetComponent<UnityEngine.UI.Button>();
                }
            }
            return m_SenshuTenbuButton;
        }
    }
    private UnityEngine.UI.Button m_ManagerWakuButton;
    private UnityEngine.UI.Button pManagerWakuButton
    {
        get
        {
            if (m_ManagerWakuButton == null && pManagerWakuObj != null)
            {
                Transform trans = pManagerWakuObj.transform.FindChild("managerwaku/Buttonplate");
                if (trans != null)
                {
                    m_ManagerWakuButton = trans.GetComponent<UnityEngine.UI.Button>();
                }
            }
            return m_ManagerWakuButton;
        }
    }
    private UnityEngine.UI.Button m_ManagerTenbuButton;
    private UnityEngine.UI.Button pManagerTenbuButton
    {
        get
        {
            if (m_ManagerTenbuButton == null && pManagerWakuObj != null)
            {
                Transform trans = pManagerWakuObj.transform.FindChild("managertenbu/Buttonplate");
                if (trans != null)
                {
                    m_ManagerTenbuButton = trans.GetComponent<UnityEngine.UI.Button>();
                }
            }
            return m_ManagerTenbuButton;
        }
    }
    /// <summary>
    /// Root object of the capacity error popup; InitSougouMain and OnSougouFinished hide it, and
    /// OnGotoGamenaiMain fills and opens it through its controller.
    /// </summary>
    private GameObject m_WakuErrorPopupObj;
    private GameObject pWakuErrorPopupObj
    {
        get
        {
            if (m_WakuErrorPopupObj == null && pSceneLobby != null)
            {
                Transform trans = pSceneLobby.transform.FindChild("Constant/Other/GachaErrorPopup");
                if (trans != null)
                {
                    m_WakuErrorPopupObj = trans.gameObject;
                }
            }
            return m_WakuErrorPopupObj;
        }
    }
    /// <summary>
    /// Controller on that same popup root, used to set the body text and open the popup with an OK
    /// callback.
    /// </summary>
    private cPopupController m_WakuErrorPopup;
    private cPopupController pWakuErrorPopup
    {
        get
        {
            if (m_WakuErrorPopup == null && pWakuErrorPopupObj != null)
            {
                m_WakuErrorPopup = pWakuErrorPopupObj.GetComponent<cPopupController>();
            }
            return m_WakuErrorPopup;
        }
    }
    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        // Runs the base initialisation first, then the lobby lookup and state reset.
        base.Awake();
        // ロビークラスをとってくる
        if (sceneLobby == null)
        {
            // Fallback when sceneLobby was not assigned in the Inspector; the same lookup also
            // backs pSceneLobby.
            GameObject obj = GameObject.Find("SceneLobby");
            if (obj != null)
            {
                sceneLobby = obj.GetComponent<cSceneLobby>();
            }
        }
        // 変数初期化
        this.selectId = 0;
        // -1 differs from the selectId of 0, so the first ObjectSlideMoveRun refreshes the page
        // dots and the manager line even before any swipe.
        this.selectIdOld = -1;
        this.axl = 0.0f;
        this.baseX = 0.0f;
        this.slideTotalX = 0.0f;

        this.firstTouchFlg = 0;
        this.slideFlg = 0;
        this.firstTouchPosX = 0.0f;
        this.oldTouchPosX = 0.0f;
        this.oldoldTouchPosX = 0.0f;
        this.nowTouchPosX = 0.0f;
        this.arrowAlpha = 1.0f;
        this.arrowCounter = 0;
        this.arrowAnimeType = 0;

        // With eventFlg at 0, Start hides the last slide button and its dot and leaves the event
        // type out of slideButtonTypeList, and both carousel steps count one button fewer.
        this.eventFlg = 0;

        // 変数初期化
        this.bnAxl = 0.0f;
        this.bnBaseX = 0.0f;
        this.bnSlideTotalX = 0.0f;

        this.bnFirstTouchPosX = 0.0f;
        this.bnOldTouchPosX = 0.0f;
        this.bnOldOldTouchPosX = 0.0f;
        this.bnNowTouchPosX = 0.0f;

        this.bannerTarget = 0;

        this.offsetSetFlg = false;

        // The flags start as the opposite of the wanted state (shown, hidden) so both
        // SetBatterAnimeActive calls below see a change and really call SetActive, leaving the two
        // objects hidden and shown whatever the scene had.
        if (bannerBatterFlg == null)
        {
            bannerBatterFlg = new bool[2];
        }
        bannerBatterFlg[0] = true;
        bannerBatterFlg[1] = false;
        this.SetBatterAnimeActive(0, false);
        this.SetBatterAnimeActive(1, true);
    }
    /// <summary>
    /// Use this for initialization
    /// </summary>
    protected override void Start()
    {
        base.Start();

        // Sends a TotalMenu/Main analytics event each time this component starts.
        cGoogleAnalytics.SetEvent("TotalMenu", "Main", string.Empty);

        int slideButtonMax = 0;

        if (this.slideButtonTypeList == null)
        {
            this.slideButtonTypeList = new List<int>();
        }
        if (this.slideButtonTypeList != null)
        {
            this.slideButtonTypeList.Clear();
        }

        // The opening speech line matches button type 1, which sits at selectId 0.
        SetManagerSerif("夢の甲子園を目指して、がんばろう！");

        if (this.slideButtonObjectList != null)
        {
            // n counts every slide button, the event slot included; circleObjList gets one dot per
            // button.
            slideButtonMax = this.slideButtonObjectList.Length;
            this.circleObjList = new GameObject[slideButtonMax];

            // 種類
            this.slideButtonTypeList.Add(this.BUTTON_TYPE_KOUSIEN);
            this.slideButtonTypeList.Add(this.BUTTON_TYPE_SENSHURYOU);
            this.slideButtonTypeList.Add(this.BUTTON_TYPE_BIGREEG);
            if (this.eventFlg == 0)
            {
                // イベントが開催されていない場合
                this.slideButtonObjectList[slideButtonMax - 1].SetActive(false);
            }
            else
            {
                if (this.slideButtonTypeList != null)
                {
                    this.slideButtonTypeList.Add(this.BUTTON_TYPE_EVENT);        // 末尾にEVENTのタイプを追加
                }
            }
        }
        // The scene's template dot becomes index 0 and the clones fill indexes 1 to n-1, so with 4
        // buttons the loop below makes 3 clones.
        this.circleObjList[0] = this.bannerCircleMain;

        for (int i = 0; i < slideButtonMax - 1; i++)
        {
            GameObject instObj = GameObject.Instantiate(this.bannerCircleMain);
            instObj.SafeSetParent(this.bannerCircleParentObj);

            this.circleObjList[i + 1] = instObj;   // サークルOBJを格納しておく

            UnityEngine.UI.Image circleImage;
            circleImage = this.circleObjList[i + 1].GetComponent<UnityEngine.UI.Image>();
            if (circleImage != null)
            {
                // Clones start on the inactive sprite; the first selection refresh in
                // ObjectSlideMoveRun sets spriteA on whichever dot matches selectId.
                circleImage.sprite = this.spriteB;
            }
            // Sets the clone to unit scale after it is reparented.
            this.circleObjList[i + 1].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            if (this.eventFlg == 0)
            {
                // イベントが開催されていない場合
                if (i == slideButtonMax - 1 - 1)
                {
                    this.circleObjList[i + 1].SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    protected override void Update()
    {

        // The whole frame is skipped at the HI_SPEED_FPS frame rate, so touch reading, coasting
        // and arrow animation all pause then.
        if (cSystem.SceneCtrl.GetFrameRate() == telvarenDefine.HI_SPEED_FPS)
        {
            return;
        }

        if (this.subMode == this.SUBMODE_NOMAL)
        {
            // Touch is read only in normal mode and while the tutorial script player is inactive;
            // the move steps below still run, so a slide already under way settles even after
            // navigation starts.
            if (!pSceneLobby.pTutorialCtrl.scriptPlayer.gameObject.activeInHierarchy)
            {
                this.ObjectSlideTouchRun();
            }
        }

        // ロビーバナースライド移動
        this.ObjectSlideMoveRun();

        // 矢印α
        this.ObjectSlideArrowRun();

        if (this.subMode == this.SUBMODE_NOMAL)
        {
            if (!pSceneLobby.pTutorialCtrl.scriptPlayer.gameObject.activeInHierarchy)
            {
                this.ObjectSlideTouchRunBanner();
            }
        }

        // ロビーバナースライド移動
        this.ObjectSlideMoveRunBanner();

        // バナーの矢印
        this.UpdateBannerBatterAnime();

    }

    /// <summary>
    /// 総合メイン画面の初期化.
    /// </summary>
    public void InitSougouMain()
    {
        // Resets the static game mode and restarts the lobby's main BGM each time the menu is
        // rebuilt.
        cSceneLobby.gameMode = 0;
        this.OnPlayBGM();

        // Restores normal mode, which lets touches and the OnGoto handlers work again after a
        // return to this screen.
        this.subMode = this.SUBMODE_NOMAL;

        this.SetManagerTatieActive(true);
        this.SetManagerSerifActive(true);

        this.SetManagerTatieImg();

        if (pWakuErrorPopupObj != null)
        {
            pWakuErrorPopupObj.SetActive(false);
        }

        // Only the main touch tracking is cleared; selectId, baseX and slideTotalX are kept, so
        // the main carousel stays on the page it last showed.
        this.firstTouchFlg = 0;
        this.slideFlg = 0;
        this.firstTouchPosX = 0.0f;
        this.oldTouchPosX = 0.0f;
        this.oldoldTouchPosX = 0.0f;
        this.nowTouchPosX = 0.0f;

        // Unlike the main carousel, the banner carousel goes fully back to page 0 with no offset
        // or speed.
        this.bnSelectId = 0;
        this.bnAxl = 0.0f;
        this.bnBaseX = 0.0f;
        this.bnSlideTotalX = 0.0f;

        this.bnFirstTouchPosX = 0.0f;
        this.bnOldTouchPosX = 0.0f;
        this.bnOldOldTouchPosX = 0.0f;
        this.bnNowTouchPosX = 0.0f;

        // バナーの数を設定
        this.bannerMax = 0;
        // bannerMax stays 0 when no server data or banner array exists, which skips building and
        // leaves both banner steps with nothing to place.
        if (this.sogoData != null && this.sogoData.results != null && this.sogoData.results.banner_data != null)
        {
            this.bannerMax = this.sogoData.results.banner_data.Length;
        }

        // 各バナーをインスタンスして、配置していく
        if (this.bannerMax > 0)
        {
            // Banners from an earlier call are destroyed at once before rebuilding, so repeated
            // calls replace instances rather than stacking them.
            if (bannerTransList != null)
            {
                for (int i = 0; i < bannerTransList.Length; i++)
                {
                    if (bannerTransList[i] != null)
                    {
                        GameObject.DestroyImmediate(bannerTransList[i].gameObject);
                        bannerTransList[i] = null;
                    }
                }
                bannerTransList = null;
            }
            this.bannerTransList = new Transform[this.bannerMax];
            for (int i = 0; i < this.bannerMax; i++)
            {
                GameObject instObj = GameObject.Instantiate(this.bannerMain);
                if (instObj != null)
                {
                    instObj.SetActive(true);
                    // Binds the banner image from that entry's asset bundle info and hands the
                    // banner its URL, which comes back through OnBannerTouch when it is tapped.
                    cGraphicAutoBind autoBind = cGraphicAutoBind.Create(instObj, this.sogoData.results.banner_data[i].resource.AssetBundleInfo);

                    instObj.SafeSetParent(this.bannerParentObj);

                    cSougouBanner banner = instObj.GetComponent<cSougouBanner>();
                    if (banner != null)
                    {
                        banner.SetBannerUrl(this.sogoData.results.banner_data[i].urltext);
                    }

                    this.bannerTransList[i] = instObj.transform;

                    Vector3 vec = this.bannerTransList[i].localPosition;
                    // Starting x is page width times index, for example 1440 for the third banner;
                    // ObjectSlideMoveRunBanner recomputes every position each frame anyway.
                    vec.x = this.bnBaseX + (this.BNSLIDE_WIDTH * i);
                    vec.y = 0.0f;
                    this.bannerTransList[i].localPosition = vec;
                    this.bannerTransList[i].localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
            }
        }

        if (this.bannerMain != null)
        {
            this.bannerMain.SetActive(false);
        }

        if (this.sogoData != null)
        {
            // Badge slots go mission, info, present, friend by index; each plate shows only for a
            // positive count and the label caps at 99, so 5 shows "5" and 150 shows "99+", while 0
            // hides the plate.
            iconButtonInfoPlate[0].SafeSetActivate(this.sogoData.results.mission_checks > 0);
            iconButtonInfoText[0].text = (this.sogoData.results.mission_checks <= 99) ? this.sogoData.results.mission_checks.ToString() : "99+";
            iconButtonInfoPlate[1].SafeSetActivate(this.sogoData.results.info_checks > 0);
            iconButtonInfoText[1].text = (this.sogoData.results.info_checks <= 99) ? this.sogoData.results.info_checks.ToString() : "99+";
            iconButtonInfoPlate[2].SafeSetActivate(this.sogoData.results.present_checks > 0);
            iconButtonInfoText[2].text = (this.sogoData.results.present_checks <= 99) ? this.sogoData.results.present_checks.ToString() : "99+";
            iconButtonInfoPlate[3].SafeSetActivate(this.sogoData.results.friend_checks > 0);
            iconButtonInfoText[3].text = (this.sogoData.results.friend_checks <= 99) ? this.sogoData.results.friend_checks.ToString() : "99+";
        }
        else
        {
            iconButtonInfoPlate[0].SafeSetActivate(false);
            iconButtonInfoPlate[1].SafeSetActivate(false);
            iconButtonInfoPlate[2].SafeSetActivate(false);
            iconButtonInfoPlate[3].SafeSetActivate(false);
        }
    }

    /// <summary>
    /// スライド移動判定開始.
    /// </summary>
    public void OnStartBannerMove()
    {
        // Starts an advance to the next banner from code, but only when the banner is idle with no
        // touch, no slide and no speed; bnSlideFlg 2 marks it so UpdateBannerBatterAnime leaves
        // the arrows alone. Trace: offset becomes -40 now, ObjectSlideMoveRunBanner keeps adding
        // -40 and after 17 more frames reaches -720, which moves bnSelectId up by one and clears
        // the flag.
        if (this.bnFirstTouchFlg == 0 && this.bnSlideFlg == 0 && this.bnAxl == 0.0f)
        {
            this.bnSlideFlg = 2;
            this.bnAxl -= this.BNAXL_START_X;
            this.bnSlideTotalX += this.bnAxl;
        }
    }

    /// <summary>
    /// スライド移動判定.
    /// </summary>
    public void ObjectSlideTouchRun()
    {

        // 最初のタッチ座標
        if (cSystem.TouchMgr.getTouchTrg() == true)
        {
            // The trigger is true only on the touch-down frame, so the start position and history
            // are seeded once per touch.
            Vector3 touchPos;
            touchPos = cSystem.TouchMgr.getTouchStart();    // タッチ開始の瞬間だけとる
            this.firstTouchPosX = touchPos.x;
            this.nowTouchPosX = this.firstTouchPosX;
            this.oldTouchPosX = this.nowTouchPosX;
            // Seeding all history slots with the start position makes the flick delta zero if the
            // finger lifts without moving.
            this.oldoldTouchPosX = this.oldTouchPosX;

            if (this.sceneSogouMenuObj != null)
            {

                // The band is given for a reference height of 720 and scaled to the real screen:
                // at height 1440, serMag is 0.5, so the band runs from y 230 up to 1030. Touches
                // outside it leave firstTouchFlg at 0 and the carousel ignores them.
                float serMag = 720.0f / Screen.height;
                float yPos = 115 / serMag;
                float yPosHeight = 400 / serMag;
                if (touchPos.y >= yPos && touchPos.y < yPos + yPosHeight)
                {

                    this.firstTouchFlg = 1;
                    this.slideFlg = 0;
                }
            }
        }

        // ボタン離した瞬間、座標補正
        if (cSystem.TouchMgr.getTouchRelease() == true || (this.firstTouchFlg == 1 && cSystem.TouchMgr.getTouchPress() == false))
        {
            if (this.firstTouchFlg == 1)
            {
                Vector3 nowTouchPos;
                nowTouchPos = (Vector3)cSystem.TouchMgr.getTouch();
                this.nowTouchPosX = nowTouchPos.x;

                // sa compares the two latest samples: old-old 300 and old 290 give 10, at least 6,
                // so axl becomes -40 and the carousel is thrown toward the next page; a rightward
                // flick gives -40 or lower sa and +40.
                float sa = this.oldoldTouchPosX - this.oldTouchPosX;
                if (sa <= -AXL_JUDGE_X)
                {
                    this.axl = AXL_START_X;
                }
                if (sa >= AXL_JUDGE_X)
                {
                    this.axl = -AXL_START_X;
                }

                // Active button count; with no event the hidden last button is left out so
                // selectId never lands on it.
                int slideButtonMax = 0;
                if (this.slideButtonObjectList != null)
                {
                    slideButtonMax = this.slideButtonObjectList.Length;
                    if (this.eventFlg == 0)
                    {
                        // イベント開催されていない場合は補正
                        slideButtonMax = (slideButtonMax - 1);
                    }
                }
                
                // ボタン1個以上のみ算出
                if (this.slideTotalX / this.SLIDE_WIDTH > 1.0f)
                {
                    this.selectId -= 1;
                    if (this.selectId < 0)
                    {
                        if (slideButtonMax >= 1)
                        {
                            this.selectId = slideButtonMax - 1;
                        }
                        else
                        {
                            // ボタン1個も配置されてない場合は0で設定
                            this.selectId = 0;
                        }
                    }
                    this.slideTotalX -= this.SLIDE_WIDTH;
                    this.baseX = -(this.selectId * this.SLIDE_WIDTH);
                }
                else if (this.slideTotalX / this.SLIDE_WIDTH < -1.0f)
                {
                    this.selectId += 1;
                    if (this.selectId >= slideButtonMax)
                    {
                        this.selectId = 0;
                    }
                    this.slideTotalX += this.SLIDE_WIDTH;
                    this.baseX = -(this.selectId * this.SLIDE_WIDTH);
                }

                // Without a flick the nearer boundary wins: remainder 180 gives -40 back to this
                // page, 500 gives +40 on to the previous one, -200 gives +40 back, -500 gives -40
                // on to the next, and exactly 0 leaves it still.
                if (this.axl == 0.0f)
                {
                    float amari = this.slideTotalX % this.SLIDE_WIDTH;
                    if (amari > 0.0f)
                    {
                        if (amari <= this.SLIDE_WIDTH / 2.0f)
                        {
                            this.axl = -AXL_START_X;
                        }
                        else
                        {
                            this.axl = AXL_START_X;
                        }
                    }
                    else if (amari < 0.0f)
                    {
                        if (amari <= -this.SLIDE_WIDTH / 2.0f)
                        {
                            this.axl = -AXL_START_X;
                        }
                        else
                        {
                            this.axl = AXL_START_X;
                        }
                    }
                    else
                    {
                        this.axl = 0.0f;
                    }
                }
            }
            // The flags are cleared even for touches that began outside the band, so the next
            // touch starts clean.
            this.firstTouchFlg = 0;
            this.slideFlg = 0;
        }

        // ボタン押している場合
        if (this.firstTouchFlg == 1)
        {
            Vector3 nowTouchPos;
            nowTouchPos = (Vector3)cSystem.TouchMgr.getTouch();
            this.nowTouchPosX = nowTouchPos.x;

            // スライド始動判定
            if (this.slideFlg == 0)
            {
                // The carousel follows the finger only after it has moved 10 units from the touch
                // point, so a light tap on a button does not nudge it; the reset start point is
                // only recorded, as the offset below is driven by the frame delta.
                if (this.firstTouchPosX - this.nowTouchPosX <= -this.SLIDE_JUDGE_X || this.firstTouchPosX - this.nowTouchPosX >= this.SLIDE_JUDGE_X)
                {
                    this.slideFlg = 1;
                    this.firstTouchPosX = this.nowTouchPosX;
                }
            }

            if (this.slideFlg == 1)
            {

                // Adds the finger's frame motion: moving right 15 units makes old minus now equal
                // -15, so slideTotalX grows by 15; axl is held at 0 so nothing coasts while the
                // finger is down.
                this.slideTotalX -= (this.oldTouchPosX - this.nowTouchPosX);
                this.axl = 0.0f;
            }

            // Shifts the two-sample history that the release step uses to detect a flick.
            this.oldoldTouchPosX = this.oldTouchPosX;
            this.oldTouchPosX = this.nowTouchPosX;
        }
    }

    /// <summary>
    /// スライド移動.
    /// </summary>
    private void ObjectSlideMoveRun()
    {
        // Same active count as in ObjectSlideTouchRun, used for wrapping selectId and for layout.
        int slideButtonMax = 0;
        if (this.slideButtonObjectList != null)
        {
            slideButtonMax = this.slideButtonObjectList.Length;
            if (this.eventFlg == 0)
            {
                // イベント開催されていない場合は補正
                slideButtonMax = (slideButtonMax - 1);
            }
        }
        
        // Axlはここじゃないと反映されない
        if (this.axl >= 1.0f)
        {
            // Positive speed eases in as the offset nears the next boundary in the travel
            // direction: rate is the covered fraction of a page, so 600 gives 0.833 and speed 16,
            // 700 gives 0.972 and speed 4, and below 0.7 the speed stays at the flick value of 40.
            float amari = this.slideTotalX % this.SLIDE_WIDTH;
            float rate = amari / this.SLIDE_WIDTH;
            // A negative offset with positive speed is heading back to 0, so rate becomes 1 minus
            // the fraction: -100 gives 0.861 and speed 16.
            if (rate < 0.0f)
            {
                rate = rate * -1;
                rate = 1.0f - rate;
            }
            if (rate > 0.98f)
            {
                this.axl = AXL_SMALL_X;
            }
            else if (rate > 0.95f)
            {
                this.axl = AXL_SMALL_X * 2;
            }
            else if (rate > 0.9f)
            {
                this.axl = AXL_SMALL_X * 4;
            }
            else if (rate > 0.8f)
            {
                this.axl = AXL_SMALL_X * 8;
            }
            else if (rate > 0.7f)
            {
                this.axl = AXL_SMALL_X * 16;
            }

            if (this.axl < AXL_SMALL_X)
            {
                this.axl = AXL_SMALL_X;
            }

            if (this.slideTotalX <= 0)
            {
                // Within 4 units below 0 the offset snaps to exactly 0, the speed stops and baseX
                // lands on the current page.
                if (this.slideTotalX >= -AXL_SMALL_X * 2.0f)
                {
                    this.slideTotalX = 0;
                    this.axl = 0.0f;
                    this.baseX = -(this.selectId * this.SLIDE_WIDTH);
                }
                this.slideTotalX += this.axl;
            }
            else
            {
                this.slideTotalX += this.axl;
                // Crossing +720 commits the previous page, wrapping from 0 to the last active
                // button, then clears the offset and speed and rebases baseX.
                if (this.slideTotalX >= this.SLIDE_WIDTH)
                {
                    this.selectId -= 1;
                    if (this.selectId < 0)
                    {
                        if (slideButtonMax >= 1)
                        {
                            this.selectId = slideButtonMax - 1;
                        }
                        else
                        {
                            // ボタン1個も配置されてない場合は0で設定
                            this.selectId = 0;
                        }
                    }
                    this.slideTotalX = 0;
                    this.axl = 0.0f;
                    this.baseX = -(this.selectId * this.SLIDE_WIDTH);
                }
            }
        }

        if (this.axl <= -1.0f)
        {
            // Mirror of the positive case: a negative offset uses its own fraction and a positive
            // one uses 1 minus it, so -650 gives rate 0.903 and speed -8.
            float amari = this.slideTotalX % this.SLIDE_WIDTH;
            float rate = amari / this.SLIDE_WIDTH;
            if (rate < 0.0f)
            {
                rate = rate * -1;
            }
            else
            {
                rate = 1.0f - rate;
            }
            if (rate > 0.98f)
            {
                this.axl = -AXL_SMALL_X;
            }
            else if (rate > 0.95f)
            {
                this.axl = -AXL_SMALL_X * 2;
            }
            else if (rate > 0.9f)
            {
                this.axl = -AXL_SMALL_X * 4;
            }
            else if (rate > 0.8f)
            {
                this.axl = -AXL_SMALL_X * 8;
            }
            else if (rate > 0.7f)
            {
                this.axl = -AXL_SMALL_X * 16;
            }

            if (this.axl > -AXL_SMALL_X)
            {
                this.axl = -AXL_SMALL_X;
            }

            if (this.slideTotalX >= 0)
            {
                if (this.slideTotalX <= AXL_SMALL_X * 2.0f)
                {
                    this.slideTotalX = 0;
                    this.axl = 0.0f;
                    this.baseX = -(this.selectId * this.SLIDE_WIDTH);
                }
                this.slideTotalX += this.axl;
            }
            else
            {
                this.slideTotalX += this.axl;
                // Crossing -720 commits the next page, wrapping to 0 after the last active button;
                // with 3 active buttons, 2 goes to 0.
                if (this.slideTotalX <= -this.SLIDE_WIDTH)
                {
                    this.selectId += 1;
                    if (this.selectId >= slideButtonMax)
                    {
                        this.selectId = 0;
                    }
                    this.slideTotalX = 0;
                    this.axl = 0.0f;
                    this.baseX = -(this.selectId * this.SLIDE_WIDTH);
                }
            }
        }

        // 選択ID以前と違った場合の更新を行う
        if (this.selectId >= 0 && this.selectIdOld != this.selectId)
        {
            // Runs only when the page actually changed, for example on the first frame or right
            // after a page is committed.
            Debug.Log("selectId:" + this.selectId);

            this.selectIdOld = this.selectId;
            // Only active buttons are walked, so the hidden event dot keeps whatever sprite it
            // had.
            for (int i = 0; i < slideButtonMax; i++)
            {
                UnityEngine.UI.Image image;
                if (this.circleObjList[i] != null)
                {

                    image = this.circleObjList[i].GetComponent<UnityEngine.UI.Image>();

                    if (this.selectId == i)
                    {
                        image.sprite = this.spriteA;
                    }
                    else
                    {
                        image.sprite = this.spriteB;
                    }
                }
            }// end of for

            // ボタンID更新
            if (this.slideButtonTypeList.Count > this.selectId)
            {
                if (this.slideButtonTypeList[this.selectId] == this.BUTTON_TYPE_KOUSIEN)
                {
                    SetManagerSerif("夢の甲子園を目指して、がんばろう！");
                }
                else if (this.slideButtonTypeList[this.selectId] == this.BUTTON_TYPE_SENSHURYOU)
                {
                    SetManagerSerif("入部前やプロ入り選手のお世話をします。");
                }
                else if (this.slideButtonTypeList[this.selectId] == this.BUTTON_TYPE_BIGREEG)
                {
                    SetManagerSerif("プロ入り選手で最強のチームを作ろう！");
                }
                else if (this.slideButtonTypeList[this.selectId] == this.BUTTON_TYPE_EVENT)
                {
                    SetManagerSerif("期間限定イベント開催中です！");
                }
            }
        }


        if (this.slideButtonObjectList != null)
        {
            for (int i = 0; i < slideButtonMax; i++)
            {
                // Slot positions shrink by SLIDE_POS_HOSEI, so each page is 120 units apart.
                // Example with 3 buttons, selectId 1 and no offset: button 0 gives -120, below
                // -60, so 360 is added and it sits at 240; button 1 sits at 0 and button 2 at 120.
                float x = this.baseX + (this.SLIDE_WIDTH * i) + this.slideTotalX;
                x = x / this.SLIDE_POS_HOSEI;

                // Wrapping keeps every x inside the window from -60 to 120n-60, so the loop joins
                // end to end with no gap.
                if (x < -(this.SLIDE_WIDTH / this.SLIDE_POS_HOSEI / 2.0f))
                {
                    x = x + (this.SLIDE_WIDTH / this.SLIDE_POS_HOSEI * slideButtonMax);
                }
                if (x > ((this.SLIDE_WIDTH / this.SLIDE_POS_HOSEI * slideButtonMax) - (this.SLIDE_WIDTH / this.SLIDE_POS_HOSEI / 2.0f)))
                {
                    x = x - (this.SLIDE_WIDTH / this.SLIDE_POS_HOSEI * slideButtonMax);
                }

                Vector3 vec = new Vector3(x, this.MAIN_BUTTON_POSY, 0.0f);
                this.slideButtonObjectList[i].transform.localPosition = vec;

                // The button near the centre is drawn last, on top. Others get lower sibling
                // indexes by distance: x 120 gives (180/120)=1 and index n-2, x 240 gives 2 and
                // index n-3, with the step capped at 3.
                if (vec.x > -60.0f && vec.x <= 60.0f)
                {
                    this.slideButtonObjectList[i].transform.SetSiblingIndex(slideButtonMax - 1);
                }
                else
                {
                    int zposHosei;

                    zposHosei = (int)((x + 60.0f) / 120.0f);
                    if (zposHosei > 3)
                    {
                        zposHosei = 3;
                    }

                    this.slideButtonObjectList[i].transform.SetSiblingIndex(slideButtonMax - 1 - zposHosei);
                }

                // Lets each button run its own plate animation after it has been positioned.
                var sougouAnime = this.slideButtonObjectList[i].GetComponent<cSougouButtonAnime>();
                if (sougouAnime != null)
                {
                    sougouAnime.OnUpdatePlateAnime();
                }
            }
        }
    }

    /// <summary>
    /// 矢印表示制御.
    /// </summary>
    private void ObjectSlideArrowRun()
    {
        this.arrowCounter += 1;

        if (this.arrowAnimeType == 0)
        {
            // 60 / 2 is integer division, giving 30, so alpha changes by 1/30 per frame: 30 frames
            // down to 0, then 30 frames back to 1.
            this.arrowAlpha -= (1.0f / (this.ARROW_FRAME / 2));
            if (this.arrowAlpha <= 0.0f)
            {
                this.arrowAlpha = 0f;
                this.arrowAnimeType = 1;
            }
        }
        if (this.arrowAnimeType == 1)
        {
            this.arrowAlpha += (1.0f / (this.ARROW_FRAME / 2));
            if (this.arrowAlpha >= 1.0f)
            {
                this.arrowAlpha = 1f;
                this.arrowAnimeType = 0;
            }
        }
        if (this.arrowCounter >= this.ARROW_FRAME)
        {
            this.arrowCounter = 0;
        }

        if (this.arrowObjectList != null)
        {
            for (int i = 0; i < this.arrowObjectList.Length; i++)
            {
                // The main arrows do not pulse: they are fully shown at rest and hidden while a
                // touch is held, a drag is active or the carousel is coasting; arrowColor is
                // shared and reset for every element.
                this.arrowColor.a = 1.0f;
                if (this.slideFlg == 1 || this.firstTouchFlg == 1 || this.axl != 0.0f)
                {
                    this.arrowColor.a = 0.0f;
                }

                // Every mode numbered 2 or higher hides both arrow sets, so SUBMODE_TUTORIAL,
                // SUBMODE_TUTORIAL_END and SUBMODE_ERROR (99) do, while SUBMODE_GOTO does not.
                if (this.subMode >= this.SUBMODE_TUTORIAL)
                {
                    this.arrowColor.a = 0.0f;
                }

                this.arrowObjectList[i].color = arrowColor;
            }
        }

        if (this.arrowBannerObjectList != null)
        {
            for (int i = 0; i < this.arrowBannerObjectList.Length; i++)
            {
                // Banner arrows pulse with arrowAlpha whatever the banner is doing.
                this.arrowColor.a = this.arrowAlpha;

                if (this.subMode >= this.SUBMODE_TUTORIAL)
                {
                    this.arrowColor.a = 0.0f;
                }

                this.arrowBannerObjectList[i].color = arrowColor;
            }
        }
    }

    /// <summary>
    /// スライド移動判定(バナー).
    /// </summary>
    private void ObjectSlideTouchRunBanner()
    {

        // 最初のタッチ座標
        if (cSystem.TouchMgr.getTouchTrg() == true)
        {
            Vector3 touchPos;
            touchPos = cSystem.TouchMgr.getTouchStart();    // タッチ開始の瞬間だけとる
            this.bnFirstTouchPosX = touchPos.x;
            this.bnNowTouchPosX = this.bnFirstTouchPosX;
            this.bnOldTouchPosX = this.bnNowTouchPosX;
            this.bnOldOldTouchPosX = this.bnOldTouchPosX;

            if (this.sceneSogouMenuObj != null)
            {

                // Band in reference units of 1280 x 720, scaled per axis: at 1280 x 720 it is y
                // 558 up to 662 with x at most 585; at 2560 x 1440 it is y 1116 up to 1324 with x
                // at most 1170.
                float serMag = 720.0f / Screen.height;
                float yPos = 558 / serMag;
                float yPosHeight = 104 / serMag;

                float serMag2 = 1280.0f / Screen.width;
                float xPos = 585 / serMag2;
                if (touchPos.y >= yPos && touchPos.y < yPos + yPosHeight)
                {
                    if (touchPos.x <= xPos)
                    {
                        this.bnFirstTouchFlg = 1;
                        this.bnSlideFlg = 0;
                    }
                }
            }
        }

        // ボタン離した瞬間、座標補正
        if (cSystem.TouchMgr.getTouchRelease() == true || (this.firstTouchFlg == 1 && cSystem.TouchMgr.getTouchPress() == false))
        {
            // Only a touch that began inside the banner band is settled here; its flags are
            // cleared below either way.
            if (this.bnFirstTouchFlg == 1)
            {
                Vector3 nowTouchPos;
                nowTouchPos = (Vector3)cSystem.TouchMgr.getTouch();
                this.bnNowTouchPosX = nowTouchPos.x;

                // Same flick rule as the main carousel: a last-frame move of at least 6 units
                // throws the banner at ±40.
                float sa = this.bnOldOldTouchPosX - this.bnOldTouchPosX;
                if (sa <= -BNAXL_JUDGE_X)
                {
                    this.bnAxl = BNAXL_START_X;
                }
                if (sa >= BNAXL_JUDGE_X)
                {
                    this.bnAxl = -BNAXL_START_X;
                }

                // The banner page count is used for wrapping; with no banners bnSelectId is kept
                // at 0.
                int slideButtonMax = bannerMax; // スライド

                // A drag past a whole page commits one page and rebases bnBaseX by the same 720,
                // so the drawn positions do not jump.
                if (this.bnSlideTotalX / this.SLIDE_WIDTH > 1.0f)
                {
                    this.bnSelectId -= 1;
                    if (this.bnSelectId < 0)
                    {
                        if (slideButtonMax >= 1)
                        {
                            this.bnSelectId = slideButtonMax - 1;
                        }
                        else
                        {
                            // ボタン1個も配置されてない場合は0で設定
                            this.bnSelectId = 0;
                        }
                    }
                    this.bnSlideTotalX -= this.BNSLIDE_WIDTH;
                    this.bnBaseX = -(this.bnSelectId * this.BNSLIDE_WIDTH);
                }
                else if (this.bnSlideTotalX / this.BNSLIDE_WIDTH < -1.0f)
                {
                    this.bnSelectId += 1;
                    if (this.bnSelectId >= slideButtonMax)
                    {
                        this.bnSelectId = 0;
                    }
                    this.bnSlideTotalX += this.BNSLIDE_WIDTH;
                    this.bnBaseX = -(this.bnSelectId * this.BNSLIDE_WIDTH);
                }

                // With no flick, the remainder picks the nearer boundary in the same way as the
                // main carousel, for example 500 goes on with +40 and 180 goes back with -40.
                if (this.bnAxl == 0.0f)
                {
                    float amari = this.bnSlideTotalX % this.BNSLIDE_WIDTH;
                    if (amari > 0.0f)
                    {
                        if (amari <= this.BNSLIDE_WIDTH / 2.0f)
                        {
                            this.bnAxl = -BNAXL_START_X;
                        }
                        else
                        {
                            this.bnAxl = BNAXL_START_X;
                        }
                    }
                    else if (amari < 0.0f)
                    {
                        if (amari <= -this.BNSLIDE_WIDTH / 2.0f)
                        {
                            this.bnAxl = -BNAXL_START_X;
                        }
                        else
                        {
                            this.bnAxl = BNAXL_START_X;
                        }
                    }
                    else
                    {
                        this.bnAxl = 0.0f;
                    }
                }
            }
            this.bnFirstTouchFlg = 0;
            this.bnSlideFlg = 0;
        }

        // ボタン押している場合
        if (this.bnFirstTouchFlg == 1)
        {
            Vector3 nowTouchPos;
            nowTouchPos = (Vector3)cSystem.TouchMgr.getTouch();
            this.bnNowTouchPosX = nowTouchPos.x;

            // スライド始動判定
            if (this.bnFirstTouchPosX - this.bnNowTouchPosX <= -this.BNSLIDE_JUDGE_X || this.bnFirstTouchPosX - this.bnNowTouchPosX >= this.BNSLIDE_JUDGE_X)
            {
                this.bnSlideFlg = 1;
            }
            
            if (this.bnSlideFlg == 1)
            {
                // Follows the finger by the frame delta and holds the speed at 0 while touching.
                this.bnSlideTotalX -= (this.bnOldTouchPosX - this.bnNowTouchPosX);
                this.bnAxl = 0.0f;
            }

            this.bnOldOldTouchPosX = this.bnOldTouchPosX;
            this.bnOldTouchPosX = this.bnNowTouchPosX;
        }

    }

    /// <summary>
    /// スライド移動(バナー).
    /// </summary>
    private void ObjectSlideMoveRunBanner()
    {

        int slideButtonMax = this.bannerMax;

        // Axlはここじゃないと反映されない
        if (this.bnAxl >= 1.0f)
        {
            float amari = this.bnSlideTotalX % this.BNSLIDE_WIDTH;
            float rate = amari / this.BNSLIDE_WIDTH;
            if (rate < 0.0f)
            {
                rate = rate * -1;
                rate = 1.0f - rate;
            }
            // The speed is reset to 40 each frame, so banners move at a steady 40 units per frame
            // with no easing, unlike the main carousel.
            this.bnAxl = this.BNAXL_START_X;

            if (this.bnSlideTotalX <= 0)
            {
                // Within 40 units below 0 it snaps to the page and clears bnSlideFlg, which also
                // ends an advance started by OnStartBannerMove.
                if (this.bnSlideTotalX >= -this.BNAXL_START_X)
                {
                    this.bnSlideTotalX = 0;
                    this.bnAxl = 0.0f;
                    this.bnBaseX = -(this.bnSelectId * this.BNSLIDE_WIDTH);
                    this.bnSlideFlg = 0;
                }
                this.bnSlideTotalX += this.bnAxl;
            }
            else
            {
                this.bnSlideTotalX += this.bnAxl;
                // Crossing +720 commits the previous banner, wrapping from 0 to bannerMax-1; for
                // example 700 plus 40 gives 740.
                if (this.bnSlideTotalX >= this.BNSLIDE_WIDTH)
                {
                    this.bnSelectId -= 1;
                    if (this.bnSelectId < 0)
                    {
                        if (slideButtonMax >= 1)
                        {
                            this.bnSelectId = slideButtonMax - 1;
                        }
                        else
                        {
                            // ボタン1個も配置されてない場合は0で設定
                            this.bnSelectId = 0;
                        }
                    }
                    this.bnSlideTotalX = 0;
                    this.bnAxl = 0.0f;
                    this.bnBaseX = -(this.bnSelectId * this.BNSLIDE_WIDTH);
                    this.bnSlideFlg = 0;
                }
            }
        }

        if (this.bnAxl <= -1.0f)
        {
            float amari = this.bnSlideTotalX % this.BNSLIDE_WIDTH;
            float rate = amari / this.BNSLIDE_WIDTH;
            if (rate < 0.0f)
            {
                rate = rate * -1;
            }
            else
            {
                rate = 1.0f - rate;
            }
            this.bnAxl = -this.BNAXL_START_X;

            // Mirror of the positive side: from 300 the offset falls 40 per frame until 20, which
            // is within 40 and snaps to 0.
            if (this.bnSlideTotalX >= 0)
            {
                if (this.bnSlideTotalX <= this.BNAXL_START_X)
                {
                    this.bnSlideTotalX = 0;
                    this.bnAxl = 0.0f;
                    this.bnBaseX = -(this.bnSelectId * this.BNSLIDE_WIDTH);
                    this.bnSlideFlg = 0;
                }
                this.bnSlideTotalX += this.bnAxl;
            }
            else
            {
                this.bnSlideTotalX += this.bnAxl;
                // Crossing -720 commits the next banner, wrapping to 0 after the last.
                if (this.bnSlideTotalX <= -this.BNSLIDE_WIDTH)
                {
                    this.bnSelectId += 1;
                    if (this.bnSelectId >= slideButtonMax)
                    {
                        this.bnSelectId = 0;
                    }
                    this.bnSlideTotalX = 0;
                    this.bnAxl = 0.0f;
                    this.bnBaseX = -(this.bnSelectId * this.BNSLIDE_WIDTH);
                    this.bnSlideFlg = 0;
                }
            }
        }

        // 移動OBJ配置

        for (int i = 0; i < slideButtonMax; i++)
        {
            // x is the banner's place relative to the centre; it wraps into the range from -360 to
            // 720n-360 so the first and last banners sit next to each other.
            float x = this.bnBaseX + (this.BNSLIDE_WIDTH * i) + this.bnSlideTotalX;
            if (x >= (this.BNSLIDE_WIDTH * slideButtonMax - this.BNSLIDE_WIDTH/2.0f))
            {
                // 真右端から左端にワープしてWIDTH足りない場合は戻す
                x = x - (this.BNSLIDE_WIDTH * slideButtonMax);
            }
            else if (x <= -(this.BNSLIDE_WIDTH / 2.0f))
            {
                // 真左から右端にワープしてWIDTH足りない場合は足す
                x = x + (this.BNSLIDE_WIDTH * slideButtonMax);
            }

            Vector3 vec = this.bannerTransList[i].localPosition;
            vec.x = 0.0f;
            vec.y = 0.0f;
            // Scale goes back to one each frame, so only the banner that is growing in keeps a
            // reduced scale.
            Vector3 scale = Vector3.one;
            this.bannerTransList[i].localScale = scale;

            // Only banners within half a page of the centre are drawn. Example with offset -180:
            // banner 0 slides left to -180, banner 1 at 540 is parked off screen; at offset -540,
            // banner 0 is out and banner 1 at 180 sits in the centre.
            if (x >= -(this.BNSLIDE_WIDTH / 2.0f) && x <= (this.BNSLIDE_WIDTH / 2.0f))
            {
                // 画面内だけ表示させる
                if (x < 0.0f)
                {
                    vec.x = x;
                    this.bannerTransList[i].localPosition = vec;
                }
                else if (x > 0.0f)
                {
                    vec.x = 0.0f;
                    this.bannerTransList[i].localPosition = vec;

                    // A banner right of the centre stays at 0 and grows as it comes in: x 180
                    // gives scale 0.5, x 360 gives 0.
                    float amari = 1.0f - (x / (this.BNSLIDE_WIDTH / 2.0f));
                    scale.x = amari;
                    scale.y = amari;
                    this.bannerTransList[i].localScale = scale;
                }
                else
                {
                    vec.x = 0.0f;
                    this.bannerTransList[i].localPosition = vec;
                }
            }
            else
            {
                // 画面外
                vec.x = 2600.0f;
                this.bannerTransList[i].localPosition = vec;
            }
        }
    }

    /// <summary>
    /// バナーの矢印アニメーション再生更新.
    /// </summary>
    private void UpdateBannerBatterAnime()
    {
        // With zero or one banner both arrow objects are hidden.
        if (this.bannerMax <= 1)
        {
            // バナー1バッチの場合は矢印を表示しない
            this.SetBatterAnimeActive(0, false);
            this.SetBatterAnimeActive(1, false);
        }
        else
        {
            // タッチフラグ中はスライド移動を優先する
            if (this.bnSlideFlg == 2)
            {
                // NONE
            }
            else
            {
                // Object 0 is shown while the banner is touched, dragged or moving, and object 1
                // while it is at rest.
                if (this.bnFirstTouchFlg == 1 || this.bnSlideFlg == 1 || this.bnAxl != 0.0f)
                {
                    // パラパラ
                    this.SetBatterAnimeActive(0, true);
                    this.SetBatterAnimeActive(1, false);
                }
                else
                {
                    // リアルアニメ
                    this.SetBatterAnimeActive(0, false);
                    this.SetBatterAnimeActive(1, true);
                }
            }
        }
    }

    /// <summary>
    /// バナー矢印のアクティブ設定.
    /// </summary>
    public void SetBatterAnimeActive(int set_index, bool set_active)
    {
        // Calls SetActive only when the cached flag differs; set_index must be 0 or 1 because
        // Awake sizes the flag array at two, and the flag is updated only when the object exists.
        if (this.bannerBatterObj != null && this.bannerBatterFlg != null)
        {
            if (this.bannerBatterFlg[set_index] != set_active)
            {
                if (this.bannerBatterObj[set_index] != null)
                {
                    this.bannerBatterObj[set_index].SetActive(set_active);

                    this.bannerBatterFlg[set_index] = set_active;
                }
            }
        }
    }
    
    /// <summary>
    /// 現在のスライド動く速度を返す.
    /// </summary>
    public float GetAxl()
    {
        // Returns the main carousel's coasting speed, which is 0 at rest and while the finger
        // holds it.
        return this.axl;
    }

    /// <summary>
    /// タイトルに戻る.
    /// </summary>
    public void OnGotoTitle()
    {
        // Stops BGM and resets its static tracking before leaving for the Title scene.
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }
        this.OnStopBGM();
        cSystem.SceneCtrl.LoadScene("Title", true);
    }

    /// <summary>
    /// 甲子園一覧.
    /// </summary>
    public void OnGotoGamenaiMain()
    {
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        string popup_title = string.Empty;
        string popup_text = string.Empty;
        bool error = false;
        bool isOverSenshuMax = false;
        bool isOverManagerMax = false;

        // The player limit is checked first; the manager limit is checked only when the player
        // count is within its limit, so at most one error kind is reported.
        if (cGlobalData.cardcharactor_max < cGlobalData.boxCharDataTbl.Count)
        {
            error = true;
            isOverSenshuMax = true;
        }
        else if (cGlobalData.cardmanager_max < cGlobalData.boxManagerDataTbl.Count)
        {
            error = true;
            isOverManagerMax = true;
        }

        // On overflow, the popup shows the matching frame and wires its buttons, and the handoff
        // to OnGotoManageHome is skipped.
        if (error)
        {
            if (isOverSenshuMax)
            {
                popup_title = "選手枠がいっぱいです";
                popup_text = "選手がオーバーしています。\n甲子園編を遊ぶ事ができません。";
                if (this.pSenshuWakuObj != null)
                {
                    this.pSenshuWakuObj.SetActive(true);
                }
                if (this.pManagerWakuObj != null)
                {
                    this.pManagerWakuObj.SetActive(false);
                }
                if (this.pSenshuWakuButton != null)
                {
                    // Listeners are cleared before adding, so reopening the popup never leaves
                    // several handlers on one button.
                    pSenshuWakuButton.onClick.RemoveAllListeners();
                    pSenshuWakuButton.onClick.AddListener(() =>
                    {
                        if (this.pSceneLobby != null)
                        {
                            // The frame button sets SetItemBuy(1), AllocationSwitcher 3 and the
                            // GOTO transition; the other two buttons set AllocationSwitcher 11 and
                            // GOTO.
                            this.pSceneLobby.SetItemBuy(1);
                            this.pSceneLobby.SetValueFSM("AllocationSwitcher", 3);
                            this.pSceneLobby.TransitionFSM("GOTO");
                        }
                    });
                }
                if (this.pSenshuSidouButton != null)
                {
                    pSenshuSidouButton.onClick.RemoveAllListeners();
                    pSenshuSidouButton.onClick.AddListener(() =>
                    {
                        if (this.pSceneLobby != null)
                        {
                            this.pSceneLobby.SetValueFSM("AllocationSwitcher", 11);
                            this.pSceneLobby.TransitionFSM("GOTO");
                        }
                    });
                }
                if (this.pSenshuTenbuButton != null)
                {
                    pSenshuTenbuButton.onClick.RemoveAllListeners();
                    pSenshuTenbuButton.onClick.AddListener(() =>
                    {
                        if (this.pSceneLobby != null)
                        {
                            this.pSceneLobby.SetValueFSM("AllocationSwitcher", 11);
                            this.pSceneLobby.TransitionFSM("GOTO");
                        }
                    });
                }
            }
            if (isOverManagerMax)
            {
                popup_title = "マネージャー枠がいっぱいです";
                popup_text = "マネージャーがオーバーしています。\n甲子園編を遊ぶ事ができません。";
                if (this.pSenshuWakuObj != null)
                {
                    this.pSenshuWakuObj.SetActive(false);
                }
                if (this.pManagerWakuObj != null)
                {
                    this.pManagerWakuObj.SetActive(true);
                }
                if (this.pManagerWakuButton != null)
                {
                    pManagerWakuButton.onClick.RemoveAllListeners();
                    pManagerWakuButton.onClick.AddListener(() =>
                    {
                        if (this.pSceneLobby != null)
                        {
                            this.pSceneLobby.SetItemBuy(1);
                            this.pSceneLobby.SetValueFSM("AllocationSwitcher", 3);
                            this.pSceneLobby.TransitionFSM("GOTO");
                        }
                    });
                }
                if (this.pManagerTenbuButton != null)
                {
                    pManagerTenbuButton.onClick.RemoveAllListeners();
                    pManagerTenbuButton.onClick.AddListener(() =>
                    {
                        if (this.pSceneLobby != null)
                        {
                            this.pSceneLobby.SetValueFSM("AllocationSwitcher", 11);
                            this.pSceneLobby.TransitionFSM("GOTO");
                        }
                    });
                }
            }
            // The popup's OK calls OnGotoCancel, which sends BACK and returns to normal mode.
            this.pWakuErrorPopup.SetPopupText2(popup_text);
            this.pWakuErrorPopup.OnPopupOpenOK(popup_title, this.OnGotoCancel);

            // SUBMODE_ERROR blocks touches and the other OnGoto handlers and hides the arrows
            // until OnGotoCancel runs.
            this.subMode = this.SUBMODE_ERROR;
        }
        else
        {

            // With room available, plays the select sound and hands off to OnGotoManageHome;
            // subMode becomes SUBMODE_GOTO even when sceneLobby is null.
            if(this.sceneLobby != null)
            {
                this.PlaySelectSe();
                this.sceneLobby.OnGotoManageHome();
            }
            this.subMode = this.SUBMODE_GOTO;
        }
    }

    /// <summary>
    /// メインメニュー.
    /// </summary>
    public void OnGotoCancel()
    {
        // Sends BACK to the lobby state machine and reopens normal-mode input.
        this.sceneLobby.TransitionFSM("BACK");
        this.subMode = this.SUBMODE_NOMAL;
    }

    /// <summary>
    /// 両ゲーム.
    /// </summary>
    public void OnGotoRyou()
    {
        // Each navigation handler below follows this pattern: ignore the tap outside normal mode,
        // call the lobby handler, then switch to SUBMODE_GOTO so repeated taps are dropped until
        // InitSougouMain or OnGotoCancel restores normal mode.
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        if(this.sceneLobby != null)
        {
            this.PlaySelectSe();
            this.sceneLobby.OnGotoRyou();
        }
        this.subMode = this.SUBMODE_GOTO;
    }

    /// <summary>
    /// プロフィール画面移動.
    /// </summary>
    public void OnGotoProfeel()
    {
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }
        
        // Sets the profile mode to 0 before the lobby opens the profile; no select sound is played
        // here.
        cGlobalData.profeelMode = 0;    // 通常、グローバル

        if(this.sceneLobby != null)
        {
            this.sceneLobby.OnGotoProfeel();
        }
        this.subMode = this.SUBMODE_GOTO;
    }

    /// <summary>
    /// アイテム画面移動.
    /// </summary>
    public void OnGotoItem()
    {
        // Opens the item screen through the lobby without a select sound.
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        if(this.sceneLobby != null)
        {
            this.sceneLobby.OnGotoItem();
        }
        this.subMode = this.SUBMODE_GOTO;
    }

    /// <summary>
    /// ショップ画面移動.
    /// </summary>
    public void OnGotoShop()
    {
        // Opens the shop through the lobby without a select sound.
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        if(this.sceneLobby != null)
        {
            this.sceneLobby.OnGotoShop();
        }
        this.subMode = this.SUBMODE_GOTO;
    }

    /// <summary>
    /// ガチャ画面移動.
    /// </summary>
    public void OnGotoGacha()
    {
        // In tutorial mode a gacha tap advances the tutorial with step 0 instead of opening the
        // gacha, and SUBMODE_TUTORIAL_END then blocks further taps and keeps the arrows hidden.
        if (this.subMode == this.SUBMODE_TUTORIAL)
        {
            if (this.sceneLobby != null)
            {
                this.sceneLobby.OnTutorialSinkou(0);
            }
            this.subMode = this.SUBMODE_TUTORIAL_END;
            return;
        }
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        if(this.sceneLobby != null)
        {
            this.sceneLobby.OnGotoGacha();
        }
        this.subMode = this.SUBMODE_GOTO;
    }

    /// <summary>
    /// メニュー画面移動.
    /// </summary>
    public void OnGotoMenu()
    {
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        if(this.sceneLobby != null)
        {
            // MenuType is written before the lobby call so the menu state machine holds 0 when
            // OnGotoMenu runs.
            this.pMenuType = 0;     // メニュー画面のユーザー選択画面へ
            this.sceneLobby.OnGotoMenu();
        }
        this.subMode = this.SUBMODE_GOTO;
    }

    /// <summary>
    /// BigREAG画面移動.
    /// </summary>
    public void OnGotoBigReag()
    {
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        // Plays the select sound and hands off to the lobby's BigReag handler.
        if(this.sceneLobby != null)
        {
            this.PlaySelectSe();
            this.sceneLobby.OnGotoBigReag();
        }
        this.subMode = this.SUBMODE_GOTO;
    }

    /// <summary>
    /// フレンド画面移動.
    /// </summary>
    public void OnGotoFriend()
    {
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }
        
        // Opens the friend screen through the lobby without a select sound.
        if(this.sceneLobby != null)
        {
            this.sceneLobby.OnGotoFriend();
        }
        this.subMode = this.SUBMODE_GOTO;
    }

    /// <summary>
    /// イベント画面移動.
    /// </summary>
    public void OnGotoEvent()
    {
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        // Calls the same lobby handler as OnGotoRyou.
        if(this.sceneLobby != null)
        {
            this.PlaySelectSe();
            this.sceneLobby.OnGotoRyou();
        }
        this.subMode = this.SUBMODE_GOTO;
    }

    /// <summary>
    /// お知らせ画面移動.
    /// </summary>
    public void OnGotoInformation()
    {
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        // Also the fallback for a banner tapped with an empty URL.
        if(this.sceneLobby != null)
        {
            this.PlaySelectSe();
            this.sceneLobby.OnGotoInformation();
        }
        this.subMode = this.SUBMODE_GOTO;
    }

    /// <summary>
    /// ミッション画面移動.
    /// </summary>
    public void OnGotoMission()
    {
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        // Loads the Mission scene directly; subMode is left unchanged because the scene itself is
        // replaced.
        cSystem.SceneCtrl.LoadScene("Mission", true);
    }

    /// <summary>
    /// プレゼント画面移動.
    /// </summary>
    public void OnGotoPresent()
    {
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        // Loads the Present scene directly, with subMode left unchanged as in OnGotoMission.
        cSystem.SceneCtrl.LoadScene("Present", true);
    }

    /// <summary>
    /// ログインボーナスの確認.
    /// </summary>
    public void OnCheckLoginBonus()
    {

        // An empty login bonus list takes SWITCH_1 and leaves input open; a pending bonus takes
        // SWITCH_2 and blocks the menu by switching to SUBMODE_GOTO.
        if (cGlobalData.loginBonus.Count == 0)
        {

            if(this.sceneLobby != null)
            {
                this.sceneLobby.TransitionFSM("SWITCH_1");

            }
        }
        else
        {
            if(this.sceneLobby != null)
            {
                this.sceneLobby.TransitionFSM("SWITCH_2");
                this.subMode = this.SUBMODE_GOTO;
            }
        }
    }

    /// <summary>
    /// 総合お知らせ画面の割り当て.
    /// </summary>
    private void OnSougouNewsAlloc()
    {
        // When the stored preference asks for the information view, shows the touch-blocking
        // connect overlay and requests the information list, whose result Notify handles;
        // otherwise the lobby state machine simply moves on with TRANSITION.
        if (cSystem.PrefMgr != null && cSystem.PrefMgr.UserData != null && cSystem.PrefMgr.UserData.IsDecisionInformationView == true)
        {
            if(sceneLobby)
            {
                sceneLobby.VisibleConnectWithTouchNG();
            }

            cSystem.ServerMgr.Connect_InformationList(this);
        }
        else if (sceneLobby != null)
        {
            sceneLobby.TransitionFSM("TRANSITION");
        }
    }

    /// <summary>
    /// 禁止ワードの使用不可コメント画面の割り当て.
    /// </summary>
    private void OnSougouNGWordAlloc()
    {
        // Advances the lobby state machine with TRANSITION.
        sceneLobby.TransitionFSM("TRANSITION");
    }

    /// <summary>
    /// マネージャーサムライセリフを設定.
    /// </summary>
    public void SetManagerSerif(string set_text)
    {

        // Sets the speech text; ObjectSlideMoveRun calls it whenever the selected page changes.
        if (this.managerSerifText != null)
        {
            this.managerSerifText.text = set_text;
        }
    }

    /// <summary>
    /// マネージャー立ち絵表示アクティブ設定.
    /// </summary>
    public void SetManagerTatieActive(bool set_active)
    {
        if (this.managerTatieObj != null)
        {
            // Shows or hides the portrait; InitTutorial hides it and InitSougouMain shows it
            // again.
            this.managerTatieObj.SetActive(set_active);
        }
    }

    /// <summary>
    /// マネージャー吹き出し表示アクティブ設定.
    /// </summary>
    public void SetManagerSerifActive(bool set_active)
    {
        if (this.managerSerifTextObj == null)
        {
            // When the bubble object is not assigned, it is looked up once as ManagerSerifPlate
            // under this object's parent and cached.
            var trans = base.transform.parent.FindChild("ManagerSerifPlate");
            if (trans != null)
            {
                this.managerSerifTextObj = trans.gameObject;
            }
        }

        if (this.managerSerifTextObj != null)
        {
            this.managerSerifTextObj.SetActive(set_active);
        }
    }

    /// <summary>
    /// マネージャー立ち絵を設定.
    /// </summary>
    public void SetManagerTatieImg()
    {
        if (this.managerTatieImg != null)
        {
            string kind = string.Empty;
            string managerNo = string.Empty;
            int fukuInfo = 0;
            if (cGlobalData.boxManagerDataTbl != null)
            {
                // Takes the kind and outfit of the first entry whose id matches the player's
                // chosen manager; when none matches, kind stays empty.
                for (int i = 0; i < cGlobalData.boxManagerDataTbl.Count; i++)
                {
                    if (cGlobalData.boxManagerDataTbl[i] != null && cGlobalData.boxManagerDataTbl[i].id == cGlobalData.myManagerId)
                    {
                        kind = cGlobalData.boxManagerDataTbl[i].kind;
						fukuInfo = cGlobalData.boxManagerDataTbl[i].fuku;
                        break;
                    }
                }
            }

			// The image is hidden first, so nothing old stays visible when no manager matches or
			// the tutorial is not finished.
			this.managerTatieImg.enabled = false;
			if (!string.IsNullOrEmpty(kind) && cGlobalData.tutorialId >= cGlobalData.TUTORIAL_FINISH) {
				// The resource path is "manager/" plus kind, underscore and outfit number, so kind
				// K with outfit 2 loads "manager/K_2" with the normal face.
				cManagerBind.Create (this.managerTatieImg, "manager/" + kind + "_" + fukuInfo.ToString(), kind + "_" + fukuInfo.ToString(), Library.Common.telvarenDefine.eManagerFaceType.Normal);
			}
        }
    }

    /// <summary>
    /// バナータッチ.
    /// </summary>
    public void OnBannerTouch(string get_url)
    {

        // Banner taps are ignored outside normal mode, which also blocks them during tutorial and
        // error states.
        if (this.subMode != this.SUBMODE_NOMAL)
        {
            return;
        }

        if (!string.IsNullOrEmpty(get_url))
        {
            // タッチされたバナーはswitch文でその処理させる。
            if (this.bnSlideTotalX > -this.BNSLIDE_JUDGE_X && this.bnSlideTotalX < this.BNSLIDE_JUDGE_X)
            {
                if (this.bnSlideFlg != 1)
                {
                    // Internal "goto:" URLs are routed to the matching handler, several URLs
                    // sharing one; any other URL is opened with Application.OpenURL.
                    if (get_url.Equals("goto:koushien"))
                    {
                        OnGotoGamenaiMain();
                    }
                    else if (get_url.Equals("goto:gacha"))
                    {
						OnGotoGacha();
                    }
					else if (get_url.Equals("goto:gacha_manager"))
					{
						OnGotoGacha();
					}
					else if (get_url.Equals("goto:gacha_senshu"))
					{
						OnGotoGacha();
					}
					else if (get_url.Equals("goto:gacha_beginner"))
					{
						OnGotoGacha();
					}
                    else if (get_url.Equals("goto:shop"))
                    {
                        OnGotoShop();
                    }
					else if (get_url.Equals("goto:shop_item"))
					{
						OnGotoShop();
					}
					else if (get_url.Equals("goto:shop_daiya"))
					{
						OnGotoShop();
					}
                    else if (get_url.Equals("goto:ryou"))
                    {
                        OnGotoRyou();
                    }
					else if (get_url.Equals("goto:kyouka"))
					{
						OnGotoRyou();
					}
                    else if (get_url.Equals("goto:oshirase"))
                    {
                        OnGotoInformation();
                    }
                    else if (get_url.Equals("goto:present"))
                    {
                        OnGotoPresent();
                    }
                    else if (get_url.Equals("goto:help"))
                    {
                        OnGotoMenu();
                    }
                    else if (get_url.Equals("goto:lobi"))
                    {
                        OnGotoMenu();
                    }
                    else if (get_url.Equals("goto:big"))
                    {
                        OnGotoBigReag();
                    }
                    else if (get_url.Equals("goto:event"))
                    {
                        OnGotoEvent();
                    }
                    else
                    {
                        Application.OpenURL("" + get_url);
                    }
                }
            }
        }
        else
        {
            // A banner with an empty URL opens the information screen.
            OnGotoInformation(); 
        }
    }

    /// <summary>
    /// チュートリアル画面になった.
    /// </summary>
    public void InitTutorial()
    {
        // Hides the manager portrait and speech bubble and switches to tutorial mode, which blocks
        // touches and hides the arrows; there OnGotoGacha advances the tutorial instead of
        // navigating.
        this.SetManagerTatieActive(false);
        this.SetManagerSerifActive(false);
        this.subMode = this.SUBMODE_TUTORIAL;
    }

    /// <summary>
    /// BGM制御.
    /// </summary>
    public void OnPlayBGM()
    {
        // Delegates to the lobby's main BGM.
        this.pSceneLobby.PlayMainBGM();
    }

    /// <summary>
    /// 音楽切り替え
    /// </summary>
    private int m_BgmID = -1;
    /// <summary>
    /// Track list for OnPlayBGMIndex, indexed by bgm_index.
    /// </summary>
    [SerializeField]
    [Header("BGMデータ")]
    private PrefabPath.eBGMName[] m_AudioBGM;
    /// <summary>
    /// Out-of-range indexes and a null list are ignored; a track whose label equals the static
    /// playBgmName is not restarted. Otherwise the mixer snapshot changes to Main and the track
    /// plays, and the callback records its id and label in the static lobby fields so later calls
    /// can compare.
    /// </summary>
    public void OnPlayBGMIndex(int bgm_index)
    {
        cGlobalData.AddDebugStr("SougouMain cSceneLobby.playBgmId:" + cSceneLobby.playBgmId + " m_BgmID:" + m_BgmID);
        if (m_AudioBGM != null)
        {
            if (bgm_index >= 0 && bgm_index < m_AudioBGM.Length)
            {
                if (cSceneLobby.playBgmName == m_AudioBGM[bgm_index].GetLabel())
                {
                    return;
                }
                cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main, 0f);
                cSystem.AudioMgr.PlayBGM(m_AudioBGM[bgm_index], (id) =>
                {
                    m_BgmID = id;
                    cSceneLobby.playBgmId = m_BgmID;
                    cSceneLobby.playBgmName = m_AudioBGM[bgm_index].GetLabel();
                });
            }
        }
    }

    /// <summary>
    /// BGM制御.
    /// </summary>
    public void OnStopBGM()
    {
        // Plays an empty BGM name and clears the static id and name, so the next OnPlayBGMIndex
        // call plays even the same track again.
        cSystem.AudioMgr.PlayBGM(string.Empty, 0.5f, 0f);
        cSceneLobby.playBgmId = -1;
        cSceneLobby.playBgmName = string.Empty;
    }

    /// <summary>
    /// 選択音制御.
    /// </summary>
    private void PlaySelectSe()
    {
        // Select sound played by several navigation handlers before they hand off.
        cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);
    }

    #region 総合画面取得
    /// <summary>
    /// 総合ボタン情報.
    /// </summary>
    public cServerConnectManager.cReceiveSogo sogoData;

    /// <summary>
    /// 総合接続終了通知.
    /// </summary>
    public void OnSougouFinished()
    {
        // Hides the capacity error popup.
        if (pWakuErrorPopupObj != null)
        {
            pWakuErrorPopupObj.SetActive(false);
        }
    }

    /// <summary>
    /// 総合情報のリクエストを送る.
    /// </summary>
    public void OnConnectStart()
    {

        // Shows the touch-blocking connect overlay on the current scene before requesting the Sogo
        // data; the reply arrives through Notify and leads on to the unit list request.
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }

        cSystem.ServerMgr.Connect_Sogo(this);
    }

    /// <summary>
    /// 総合情報取得 成功.
    /// </summary>
    private void SougouConnectSuccess()
    {
        // Both the Sogo and JoiningEntry replies continue here with the unit list request.
        OnConnectManagerListGet();
    }
    /// <summary>
    /// 総合情報取得 失敗.
    /// </summary>
    private void SougouConnectError()
    {
    }

    /// <summary>
    /// マネージャー選手情報の取得.
    /// </summary>
    public void OnConnectManagerListGet()
    {
        cGlobalData.AddDebugStr("cSceneSougouMenu OnConnectManagerListGet");
        // Requests every unit; the reply comes back through Notify as UnitList and ends in
        // ManagerListGetConnectSuccess.
        cSystem.ServerMgr.Connect_UnitList(this, cServerConnectManager.eGetPlayerManager.All, cServerConnectManager.eGetPlayerManagerGrade.None, false, true, cServerConnectManager.eGetPlayerManagerGrade.None);
        cGlobalData.AddDebugStr("cSceneSougouMenu OnConnectManagerListGet 1111");
    }

    /// <summary>
    /// マネージャー選手取得 成功.
    /// </summary>
    private void ManagerListGetConnectSuccess()
    {
        bool doInit = false;

        if (cGlobalData.m_UnitListData != null && cGlobalData.m_UnitListData.results != null)
        {
            cGlobalData.AddDebugStr("UnitListConnenctSuccess 1111");


            // 成功。マネージャー情報などを取得してダウンロードもする。
            cGlobalData.CreateSenshuManagerData(cGlobalData.m_UnitListData);
            doInit = true;
        }
        doInit = true;
        if (doInit)
        {
            // Rebuilds banners, badges and the portrait, moves the lobby state machine on, then
            // drops the unit list and hides the connect overlay shown by OnConnectStart.
            InitSougouMain();
            if (this.sceneLobby != null)
            {
                this.sceneLobby.TransitionFSM("TRANSITION");
            }

            cGlobalData.m_UnitListData = null;
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }
    }
    /// <summary>
    /// マネージャー選手取得 失敗.
    /// </summary>
    private void ManagerListGetConnectError()
    {
    }
    #endregion

    /// <summary>
    /// 通信制御.
    /// </summary>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Walks every entry the server manager published, reacting to finished or failed requests,
        // then lets the shared connect-error check decide whether the base Notify runs.
        if (subject && subject.SubjectData != null)
        {
            if (subject is cServerConnectManager)
            {
                for (int i = 0; i < subject.SubjectData.Count(); ++i)
                {
                    switch (subject.SubjectData[i].Command)
                    {
                        case telvarenDefine.eSendType.ConnectFinished:
                            {
                                // The argument layout for ConnectFinished is [0] connection type,
                                // [1] payload, and [2] whether the request went to the server.
                                cServerConnectManager.eConnectType connectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                                bool isConnect = (bool)subject.SubjectData[i].Argument[2];

                                switch (connectType)
                                {
                                    case cServerConnectManager.eConnectType.JoiningEntry:   // 総合ボタン情報取得(参加登録)
                                        this.SougouConnectSuccess();
                                        break;
                                    case cServerConnectManager.eConnectType.Sogo:   // 総合ボタン情報取得
                                        // Stores the Sogo reply for InitSougouMain; a
                                        // change_date_flag of 1 sets changeDateFlag on the lobby.
                                        this.sogoData = (cServerConnectManager.cReceiveSogo)subject.SubjectData[i].Argument[1];
                                        if (this.sogoData.common.change_date_flag == 1)
                                        {
                                            // 団又は各ランキングスケジュール表の日付入れ変わり
                                            this.pSceneLobby.changeDateFlag = true;
                                        }
                                        this.SougouConnectSuccess();
                                        break;
                                    case cServerConnectManager.eConnectType.UnitList:   //マネージャー・選手一覧取得
                                        {
                                            cGlobalData.AddDebugStr("ConnectFinished 選手・マネージャ情報を取得");

                                            // The as cast gives null for a payload of another
                                            // type, and ManagerListGetConnectSuccess checks for
                                            // that.
                                            cGlobalData.m_UnitListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUnitList;
                                            ManagerListGetConnectSuccess();
                                        }
                                        break;
                                    case cServerConnectManager.eConnectType.InformationList:    // 総合お知らせ取得
                                        {
                                            cServerConnectManager.cReceiveNewsList newsData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveNewsList;
                                            // 接続終了通知
                                            if (this.sceneLobby != null)
                                            {
                                                if (cSystem.PrefMgr != null)
                                                {
                                                    if (cSystem.PrefMgr.UserData != null)
                                                    {
                                                        // Clears the preference first, so the information
                                                        // list is requested once per time the preference is
                                                        // set.
                                                        cSystem.PrefMgr.UserData.IsDecisionInformationView = false;
                                                    }
                                                }

                                                sceneLobby.InvisibleConnect();

                                                if (newsData != null && newsData.results != null && newsData.results.news != null)
                                                {

                                                    // Opens the information screen when any news entry
                                                    // has opened_flag 0; an empty list or missing data
                                                    // moves on with TRANSITION.
                                                    bool exist_news = newsData.results.news.Any(elem => elem.opened_flag == 0);
                                                    if (exist_news)
                                                    {
                                                        sceneLobby.OnGotoInformation();
                                                    }
                                                    else
                                                    {
                                                        sceneLobby.TransitionFSM("TRANSITION");
                                                    }
                                                }
                                                else
                                                {
                                                    sceneLobby.TransitionFSM("TRANSITION");
                                                }
                                            }
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            break;

                        case telvarenDefine.eSendType.ConnectError:
                            {
                                cGlobalData.AddDebugStr("cNewBuinController telvarenDefine.eSendType.ConnectError");
                                // Only JoiningEntry and UnitList errors are routed here; other
                                // connection types fall through.
                                cServerConnectManager.eConnectType connectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                                switch (connectType)
                                {
                                    case cServerConnectManager.eConnectType.JoiningEntry:   // 総合ボタン情報取得(参加登録)
                                        this.SougouConnectError();
                                        break;
                                    case cServerConnectManager.eConnectType.UnitList:   //マネージャー・選手一覧取得
                                        ManagerListGetConnectError();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        // When the shared check reports a connect error, returns false and skips the base Notify.
        if (!telvarenUtility.CheckNotifyConnectError(subject))
        {
            return false;
        }

        return base.Notify(subject);
    }
}
