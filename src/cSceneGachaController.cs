/*
 * Runs the gacha screen inside the lobby. It loads the unit list and then the gacha list from the
 * server, builds one sliding title plate per gacha entry, and lets the user flick between plates
 * with an eased snap. Once a popup confirms a draw, it sends the exec request and turns the
 * returned players, managers and items into a mixed result list. It then waits for manager and
 * item textures and steps a multi-stage reveal animation one result at a time. subMode drives
 * Update and gachaAnimeSinkou tracks the reveal step, while the PlayMaker FSM on the same object
 * is moved with TransitionFSM events and server replies come back through Notify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Library.Common.telvarenDefine;
using Library.Common;
using HutongGames.PlayMaker;

// EventTriggerを使用するために記述
using UnityEngine.EventSystems;

using UnityEngine.SceneManagement;


using MineTo.JSON;
using MineTo.Common;

using MineTo.Fsm.Common;

using MineTo.OV.Common;

/// <summary>
/// シーンデータ：ガチャ画面
/// </summary>
public class cSceneGachaController : cActor
{
    /// <summary>
    /// Step numbers held in gachaAnimeSinkou. GachaAnimeSinkouUpdate moves from one to the next,
    /// and the switch in Update uses the same numbers: 1 loop, 2 tap, 3 glow, 4 and 5 door opening,
    /// 6 whiteout, 7 result.
    /// </summary>
    private     const   int GACHA_ANIME_NONE= -1;
    private     const   int GACHA_ANIME_START= 0;
    private     const   int GACHA_ANIME_LOOP= 1;
    private     const   int GACHA_ANIME_TAP= 2;
    private     const   int GACHA_ANIME_KOTYOU= 3;
    private     const   int GACHA_ANIME_OPEN1= 4;
    private     const   int GACHA_ANIME_OPEN2= 5;
    private     const   int GACHA_ANIME_WHITEOUT= 6;
    private     const   int GACHA_ANIME_RESULT= 7;


    //外部から欲しいデータ
    public      readonly    float   SLIDE_WIDTH = 1280f;        //１枚あたりの移動量

    //外部から欲しいデータ
    public      readonly    int     SLIDE_POS_HOSEI = 1;      //移動量補正値は１のとき補正なし最大５

    /// <summary>
    /// One colour shared by the arrow images. ObjectSlideArrowRun rewrites only its alpha, then
    /// assigns it to each image in arrowImageList.
    /// </summary>
    private             Color                   arrowColor = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// Local Y at which every slide plate is placed. The touch band in ObjectSlideTouchRun is also
    /// offset by it, so moving the plates means this value and that band change together.
    /// </summary>
    private     readonly    float               MAIN_BUTTON_POSY = 0f;
    /// <summary>
    /// How far, in touch pixels, the finger must move from the first press before a drag starts to
    /// move the plates. Smaller movements count as taps.
    /// </summary>
    private     readonly    float               SLIDE_JUDGE_X = 2f;
    /// <summary>
    /// Flick threshold. If the finger moved 6 or more pixels between the last two sampled frames
    /// before release, the release starts a snap in that direction at AXL_START_X.
    /// </summary>
    private     readonly    float               AXL_JUDGE_X = 6f;
    /// <summary>
    /// Speed, in pixels per frame, at which a snap starts after release. ObjectSlideMoveRun then
    /// lowers it as the plates near their target.
    /// </summary>
    private     readonly    float               AXL_START_X = 80f;
    /// <summary>
    /// Base step of the easing table in ObjectSlideMoveRun. The slowest snap speed is 4 pixels per
    /// frame, and an offset within 8 pixels of zero is clamped to rest.
    /// </summary>
    private     readonly    float               AXL_SMALL_X = 4f;
    /// <summary>
    /// Period of the arrow counter, in frames.
    /// </summary>
    private     readonly    int                 ARROW_FRAME = 60;
    /// <summary>
    /// Values for subMode. Update branches on them, and OnHeaderBack uses them to choose which FSM
    /// events to fire.
    /// </summary>
    private     readonly    int                 MODE_PRE= -1;
    private     readonly    int                 MODE_NOMAL= 0;
    private     readonly    int                 MODE_GACHA= 1;
    private     readonly    int                 MODE_GACHA_CONNECT= 2;
    private     readonly    int                 MODE_GACHA_ANIME_PLAY= 10;
    private     readonly    int                 MODE_GACHA_ANIME_RESULT= 11;
    private     readonly    int                 MODE_GACHA_ANIME_RESULT_FINISH= 12;
    private     readonly    int                 MODE_GACHA_RESULT_SHOUSAI= 14;
    private     readonly    int                 MODE_SHOUSAI_JOUHOU= 20;
    private     readonly    int                 MODE_TEIKYOU_WARIAI= 21;
    private     readonly    int                 MODE_JIDOUGOUSEI= 30;
    private     readonly    int                 MODE_FINISHED= 99;

    /// <summary>
    /// Values compared with gacha_data[].type. Types 1 and 2 are handled alike as player gachas, 3
    /// and 4 as manager gachas, and 5 as the free-point gacha.
    /// </summary>
    private     readonly    int                 GACHA_TYPE_BEGI_SENSHU= 1;
    private     readonly    int                 GACHA_TYPE_SENSHU= 2;
    private     readonly    int                 GACHA_TYPE_BEGI_MANAGER= 3;
    private     readonly    int                 GACHA_TYPE_MANAGER= 4;
    private     readonly    int                 GACHA_TYPE_FRIEND= 5;

    /// <summary>
    /// Currency chosen for the pending draw. OnCheckDaiyaPopup sets it, GachaExecConnectStart uses
    /// it to pick the menu id to send, and GachaExecConnectSuccess uses it to subtract the local
    /// balance.
    /// </summary>
    private     readonly    int                 GACHA_USEITEM_DAIYA= 0;
    private     readonly    int                 GACHA_USEITEM_STICKET= 1;
    private     readonly    int                 GACHA_USEITEM_MTICKET= 2;
    private     readonly    int                 GACHA_USEITEM_FP= 3;

    /// <summary>
    /// Whether the pending draw uses the one-draw or the ten-draw price and menu id.
    /// </summary>
    private     readonly    int                 GACHA_EXEC_ONE= 0;
    private     readonly    int                 GACHA_EXEC_MULTI= 1;

    /// <summary>
    /// Frames a result must stay on screen before a tap can advance. This keeps the tap that opened
    /// the result from also skipping it.
    /// </summary>
    private     readonly    int                 GACHA_ANIME_WAIT= 5;

    /// <summary>
    /// Bit flags combined into gachaEffectType. OnPlayGachaAnimeStart sets them, and the stage
    /// setup and step methods test them with a bitwise and.
    /// </summary>
    private     readonly    int                 GACHA_EFFECT_TYPE_TODOKE_W= 0x01;
    private     readonly    int                 GACHA_EFFECT_TYPE_TODOKE_G= 0x02;
    private     readonly    int                 GACHA_EFFECT_TYPE_KOTYOU= 0x04;
    private     readonly    int                 GACHA_EFFECT_TYPE_DOOR_NML= 0x08;
    private     readonly    int                 GACHA_EFFECT_TYPE_DOOR_BRK= 0x10;
    private     readonly    int                 GACHA_EFFECT_TYPE_FLASH_R= 0x20;
    private     readonly    int                 GACHA_EFFECT_TYPE_FLASH_SSR= 0x40;
    private     readonly    int                 GACHA_EFFECT_TYPE_FLASH_UR= 0x80;

    /// <summary>
    /// Parent under which the title plates are created. Every child is destroyed or detached by
    /// DestroyGachaObject before a rebuild.
    /// </summary>
    [Header("中央のスライドされるガチャタイトルの親オブジェクト")]
    [SerializeField]    private     GameObject  titleObjParent;
    [Header("中央のスライドされるガチャタイトルの元オブジェクト")]
    [SerializeField]    private     GameObject  gachaTitleObj;
    /// <summary>
    /// Title plates created from gachaTitleObj, one per gacha_data entry and in the same order, so
    /// a plate index equals selectId and the data index.
    /// </summary>
    private             List<GameObject>        slideObjectList;

    [Header("上部UIのポイント数テキスト")]
    [SerializeField]    private     Text        friendPointText;
    [SerializeField]    private     Text        senshuTicketText;
    [SerializeField]    private     Text        managerTicketText;

    [Header("メインのスライドの示唆矢印Imageオブジェクトのリスト")]
    [SerializeField]    private     GameObject[]   arrowObjectList;
    /// <summary>
    /// Image components of arrowObjectList, cached once in slideObjInit so the arrow alpha can be
    /// set each frame without lookups.
    /// </summary>
    private             Image[]                 arrowImageList;

    /// <summary>
    /// Page indicator dots, one per plate. The dot at selectId shows spriteA and the others
    /// spriteB; ObjectSlideMoveRun repaints them when the selection changes.
    /// </summary>
    private             GameObject[]            circleObjList;

    [SerializeField]    private     GameObject              circleParentObj;
                        /// <summary>
                        /// Index of the plate resting at the centre. It also indexes gachaTypeList
                        /// and gacha_data, so cost, popups and the exec request all follow it.
                        /// </summary>
                        private     int                     selectId { get; set; }
    [SerializeField]    private     GameObject              circleMainObj;
                        /// <summary>
                        /// Last selectId for which the dots and gachaType were refreshed. Awake
                        /// sets it to -1 so the first layout pass repaints them.
                        /// </summary>
                        private     int                     selectIdOld { get; set; }

    [SerializeField]    private     Sprite      spriteA;
    [SerializeField]    private     Sprite      spriteB;

    /// <summary>
    /// Table of effect weights. It is indexed by the highest rarity number among the results, and
    /// its percentage array weights the effect pattern roll in OnPlayGachaAnimeStart.
    /// </summary>
    [SerializeField]    private     cExcelData_GachaEffectPercentage    effectPercentage;

    /// <summary>
    /// Resting offset of the plate row, equal to -(selectId * SLIDE_WIDTH), so the selected plate
    /// lands at x = 0.
    /// </summary>
    private     float   baseX { get; set; }
    /// <summary>
    /// Live drag or snap offset added on top of baseX. When it reaches plus or minus SLIDE_WIDTH,
    /// the selection moves by one and the offset goes back to zero.
    /// </summary>
    private     float   slideTotalX { get; set; }
    /// <summary>
    /// X where the current press began. ObjectSlideTouchRun compares it with the live position to
    /// decide whether a drag has started.
    /// </summary>
    private     float   firstTouchPosX { get; set; }
    /// <summary>
    /// Finger X on the previous frame. Each held frame's drag delta is measured against it.
    /// </summary>
    private     float   oldTouchPosX { get; set; }
    /// <summary>
    /// Finger X two frames back. At release, its difference from oldTouchPosX gives the flick
    /// speed.
    /// </summary>
    private     float   oldoldTouchPosX { get; set; }
    private     float   nowTouchPosX { get; set; }
    /// <summary>
    /// Snap speed in pixels per frame. A positive value moves the plates right toward the previous
    /// entry, a negative value left toward the next, and zero means resting or being dragged.
    /// </summary>
    private     float   axl { get; set; }

    /// <summary>
    /// Screen mode from the MODE_* values. Update, OnHeaderBack and the popup callbacks read and
    /// set it.
    /// </summary>
    private     int                 subMode;

    /// <summary>
    /// 1 while a press that began inside the plate band is held. Release handling and drag tracking
    /// run only in that state.
    /// </summary>
    private     int                 firstTouchFlg { get; set; }
    /// <summary>
    /// 1 once the held finger has moved past SLIDE_JUDGE_X. While it is 1, the drag moves the
    /// plates and the gacha buttons are hidden.
    /// </summary>
    private     int                 slideFlg { get; set; }

    private     float               arrowAlpha { get; set; }
    private     int                 arrowCounter  { get; set; }
    private     int                 arrowAnimeType  { get; set; }
    /// <summary>
    /// True when more than one plate exists. Only then does Update run touch sliding and arrow
    /// handling in normal mode.
    /// </summary>
    private     bool                slideUseFlg;
    /// <summary>
    /// Tutorial state. OnInitTutorial sets 1, and the next OnInit turns 1 into 2 and anything else
    /// into 0. While it is nonzero, flicking is off, the arrows are hidden, auto-merge is skipped,
    /// and progress steps are reported to the lobby.
    /// </summary>
    private     int                 tutorialFlg;

    //ロビークラスへのポインタ
    [Header("ロビークラスのデータ")]
    [SerializeField]
        private         cSceneLobby             m_SceneLobby = null;

    //FacePlate　Sprite切り替え
    [SerializeField]
    [Header("顔画像等の画像差し替え処理に使用する")]
        private cFacePlateSpriteChanger        m_FChanger;

    /// <summary>
    /// Detail screen used by OnPushGachaResultShousai. If unassigned, pBuinContrl finds it under
    /// the lobby.
    /// </summary>
    [Header("詳細画面を表示するための部員画面クラス")]
    [SerializeField]    private cPelvetorBuinController  m_BuinContrl;

    /// <summary>
    /// Cached scene objects filled on first use by the lookup properties below.
    /// </summary>
    private     GameObject  m_BuinContrlObj;
    private     GameObject  m_SenshuHyoujiObj;
    private     GameObject  m_SenshuHyoujiCameraObj;

    [SerializeField]
    [Header("ガチャを引く時のポップアップ")]
    private cPopupController                m_GachaPopup;

    /// <summary>
    /// Cached parts of the capacity-full popup and the diamond-shortage popup, found under the
    /// lobby's Constant/Other branch on first use.
    /// </summary>
    private GameObject                      m_WakuErrorPopupObj;
    private cPopupController                m_WakuErrorPopup;
    private GameObject                      m_DaiyaErrorPopupObj;
    private cPopupController                m_DaiyaErrorPopup;
    private Button                          m_DaiyaErrorButton;
    private GameObject                      m_SenshuWakuObj;
    private GameObject                      m_ManagerWakuObj;
    private Button                          m_SenshuWakuButton;
    private Button                          m_SenshuSidouButton;
    private Button                          m_SenshuTenbuButton;
    private Button                          m_ManagerWakuButton;
    private Button                          m_ManagerTenbuButton;

    /// <summary>
    /// Cached PlayMaker FSM on the SceneLobby object, used through pLobbyPlaymaker.
    /// </summary>
    private     PlayMakerFSM    m_lobbyfsm;

    [SerializeField]
    [Header("提供割合や詳細情報を表示するポップアップ")]
    private cSceneGachaPopupController      m_SubPopup;

    [SerializeField]    private cButtonTouchEffect      buttonShousai;
    [SerializeField]    private cButtonTouchEffect      buttonTeikyou;
    /// <summary>
    /// Last use state pushed to buttonShousai and buttonTeikyou, so the setters call the buttons
    /// only when the state changes.
    /// </summary>
    private             bool                shousaiButtonUseFlg;
    private             bool                teikyouButtonUseFlg;

    /// <summary>
    /// Icons for the detail and rate popups, indexed by gachaType - 1, so type 1 uses entry 0.
    /// </summary>
    [SerializeField]    private Sprite[]                gachaTypeSprList;

    [Header("背景の表示関連")]
    [SerializeField]                    private GameObject                              backgroungObj;
    [SerializeField]                    private Image                                   backgroundImg;
    /// <summary>
    /// Background sprites. OnInit picks entry 1 for user rank 3 or higher, otherwise entry 0.
    /// </summary>
    [SerializeField]                    private Sprite[]                                backgroundSprTbl;

    /// <summary>
    /// Cost of the pending draw as read from the selected entry. When it is 0, OnCheckDaiyaPopup
    /// returns without a popup or FSM event.
    /// </summary>
    private     int                 shouhiPoint;

    /// <summary>
    /// For each plate, the gacha_data index it shows. slideObjInit adds j for plate j, so it
    /// currently equals the plate index.
    /// </summary>
    private     List<int>           gachaTypeList;
                                    /// <summary>
                                    /// Type of the selected gacha, copied from gacha_data whenever
                                    /// the selection settles. The capacity checks and popup texts
                                    /// use it.
                                    /// </summary>
                                    private int                     gachaType;
                                    private int                     gachaUseItem;
                                    private int                     gachaExecType;
                                    /// <summary>
                                    /// Current reveal step, one of the GACHA_ANIME_* values.
                                    /// </summary>
                                    private int                     gachaAnimeSinkou;
                                    /// <summary>
                                    /// Frame counter for the result step. It holds input back until
                                    /// GACHA_ANIME_WAIT frames have passed.
                                    /// </summary>
                                    private int                     gachaAnimeCnt;
                                    /// <summary>
                                    /// Index of the next result in testGachaDataList to reveal.
                                    /// OnPlayGachaAnimeResult increments it after each result.
                                    /// </summary>
                                    private int                     gachaIndex;
                                    /// <summary>
                                    /// Number of results to reveal. OnCheckDaiyaPopup sets 1 or 10,
                                    /// and GachaExecConnectSuccess replaces it with the total the
                                    /// server returned.
                                    /// </summary>
                                    private int                     gachaIndexMax;
                                    /// <summary>
                                    /// Effect flags chosen for this draw from the
                                    /// GACHA_EFFECT_TYPE_* bits.
                                    /// </summary>
                                    private int                     gachaEffectType;
                                    /// <summary>
                                    /// The result currently on screen. OnPlayGachaAnimeResult first
                                    /// uses these values to hide the previous result's objects,
                                    /// then overwrites them with the next result.
                                    /// </summary>
                                    private string                  gachaRare;
                                    private string                  gachaName;
                                    private int                     gachaPosition;
                                    private int                     gachaKind;
                                    private int                     gachaNewFlg;
                                    private int                     gachaBody;

    [Header("ガチャのアニメーションオブジェクト")]
    [SerializeField]                    private GameObject          m_AnimeObjStart;
    [SerializeField]                    private GameObject          m_AnimeObjLoop;
    [SerializeField]                    private GameObject          m_AnimeObjTap;
    [SerializeField]                    private GameObject          m_AnimeObjKoutyo;
    [SerializeField]                    private GameObject          m_AnimeObjOpen1;
    [SerializeField]                    private GameObject          m_AnimeObjOpen2;
    [SerializeField]                    private GameObject          m_AnimeObjResult;
    [SerializeField]                    private GameObject          m_AnimeObjWhite;
    /// <summary>
    /// Whiteout alpha counter. It can run past 1, and the displayed alpha is clamped.
    /// </summary>
    private             float               whiteAlpha;
    private             Image               whiteImg;

    /// <summary>
    /// Animator controllers for result models: animeCtrlP for pitchers (position 1) and animeCtrlB
    /// for other positions.
    /// </summary>
    [SerializeField]                    private UnityEngine.RuntimeAnimatorController   animeCtrlP;
    [SerializeField]                    private UnityEngine.RuntimeAnimatorController   animeCtrlB;

    /// <summary>
    /// Objects found inside the result stage by OnPlayGachaAnimeStart. The animation event handlers
    /// switch them on for NEW results and UR results.
    /// </summary>
    private             GameObject          animeNewObj;
    private             GameObject          animeUrEffectObj;

    /// <summary>
    /// Material instances of the manager and item meshes in the result stage. Their mainTexture is
    /// swapped for each result.
    /// </summary>
    private             Material            maneMaterial;
    private             Material            itemMaterial;

    [Header("ガチャの届出画像の差し替え用マテリアル")]
    [SerializeField]    private Material[]              todokedeMaterial;
    [Header("ガチャの結果表示のテキストの色変更用マテリアル")]
    [SerializeField]    private Material[]              textMaterial;

    [Header("ガチャの結果表示のオブジェクト")]
    [SerializeField]    private GameObject[]            facePlateObjTbl;
    [SerializeField]    private GameObject[]            facePlateNewIconTbl;

    [SerializeField]    private GameObject              resultNamePlateObj;
    [SerializeField]    private GameObject              resultNameTextObj;
    /// <summary>
    /// Frames since the name plate started. NameAnimeUpdate derives slide position and fade from it
    /// and caps it at 40.
    /// </summary>
    private             int                             nameAnimeCnt;
    /// <summary>
    /// True while the name plate animation is running. InitNameAnime clears it and OnNameAnimeStart
    /// sets it.
    /// </summary>
    private             bool                            nameAnimeFlg;

    /// <summary>
    /// One drawn result. kind 0 is a player carrying senshuPara, kind 1 a manager carrying
    /// managerPara, kind 2 an item carrying itemId; newFlag 1 marks the first appearance of a
    /// sotaiid the server listed as new.
    /// </summary>
    public class    TestGachaData
    {
        public      int                                 kind;
        public      cCharactorData.Parameta             senshuPara;
        public      cManagerCharData.Parameta           managerPara;
        public      int                                 itemId;
        public      int                                 newFlag;

        /// <summary>
        /// kind is left at its default 0, so callers set it before the result is used.
        /// </summary>
        public      TestGachaData()
        {
            senshuPara= null;
            managerPara= null;
            itemId= 0;
            newFlag= 0;
        }

        public      void    SetKind( int set_kind )
        {
            kind= set_kind;
        }

        public      void    SetSenshuPara( cCharactorData.Parameta set_para )
        {
            senshuPara= set_para;
        }

        public      void    SetManagerPara( cManagerCharData.Parameta set_para )
        {
            managerPara= set_para;
        }

        public      void    SetItemId( int id )
        {
            itemId= id;
        }

        public      void    SetNewFlag( int set_flag )
        {
            newFlag= set_flag;
        }

        public      cCharactorData.Parameta             GetSenshuPara()
        {
            return  senshuPara;
        }

        public      cManagerCharData.Parameta           GetManagerPara()
        {
            return  managerPara;
        }

        /// <summary>
        /// Rarity string of the result. Players and managers return their payload's rare; items and
        /// results without a payload return "N". Items get their real rarity later in
        /// OnPlayGachaAnimeResult.
        /// </summary>
        public      string                              GetRare()
        {
            if( kind == 0 && senshuPara != null )
            {
                return  senshuPara.rare;
            }
            else
            if( kind == 1 && managerPara != null )
            {
                return  managerPara.rare;
            }

            return  "N";
        }

        /// <summary>
        /// Position code used to pick the position text object. Players return mainposition,
        /// managers 10 and items 11. A missing payload or an unknown kind falls through to 11.
        /// </summary>
        public      int                                 GetPosition()
        {
            switch( kind )
            {
            case 0:
                {
                    if( senshuPara != null )
                    {
                        return  senshuPara.mainposition;
                    }
                }
                break;

            case 1:
                {
                    if( managerPara != null )
                    {
                        return  10;
                    }
                }
                break;

            case 2:
                {
                    return  11;
                }

            default:
                {
                }
                break;
            }

            return  11;
        }
    }

    /// <summary>
    /// Results of the last exec in reveal order. Cleared by OnInit and rebuilt by
    /// GachaExecConnectSuccess.
    /// </summary>
    private     List<TestGachaData>     testGachaDataList;

    /// <summary>
    /// Set to 1 by OnInit. OnCheckJidouGouseiSwitch adds the results to the box tables while it is
    /// 1 and then clears it, so repeated calls add them once.
    /// </summary>
    private     int                     jidouGouseiFlg;

    /// <summary>
    /// チケットの枚数
    /// </summary>
    int ticketCount;
    /// <summary>
    /// True when the selected gacha has a ticket price and the user holds at least one matching
    /// ticket. OnCheckDaiyaPopup then prices the draw in tickets instead of diamonds.
    /// </summary>
    bool ticketUseFlg;

    /// <summary>
    /// ガチャの初期化通信で受け取ったガチャの情報を格納する
    /// </summary>
    cServerConnectManager.cReceiveLotList    gachaInfoData;

    /// <summary>
    /// ガチャの引く通信で受け取ったガチャの情報を格納する
    /// </summary>
    public  static   cServerConnectManager.cReceiveLotExec    gachaExecData;

    /// <summary>
    /// マネージャー、アイテム取得処理に使用するユニットリスト
    /// </summary>
    cServerConnectManager.cReceiveUnitList      unitListData;


    /// <summary>
    /// Capacity flags from the last exec response. Nonzero values block the next draw in
    /// OnCheckDaiyaPopup even if the box tables have room.
    /// </summary>
    private int ballplayer_over_flag = 0;
    private int manager_over_flag = 0;

    /// <summary>
    /// FSMコンポーネントへのポインタ
    /// </summary>
    private     PlayMakerFSM                m_PlaymakerFSM;
    /// <summary>
    /// Lazily fetches the PlayMakerFSM on this object and keeps it for later calls.
    /// </summary>
    PlayMakerFSM pPlaymakerFSM
    {
        get
        {
            if( m_PlaymakerFSM == null )
            {
                m_PlaymakerFSM = gameObject.GetComponent<PlayMakerFSM>();
            }

            return  m_PlaymakerFSM;
        }
    }

    /// <summary>
    /// ロビーシーンへのポインタ
    /// </summary>
    cSceneLobby pSceneLobby
    {
        get
        {
            // Searches for the SceneLobby object by name only while nothing is cached. If it is
            // absent, null is returned and the lookup repeats on the next access; the other
            // lookups here check for that null.
            if( m_SceneLobby == null )
            {
                GameObject  SceneLobbyObj= GameObject.Find( "SceneLobby" );
                if( SceneLobbyObj != null )
                {
                    m_SceneLobby = SceneLobbyObj.GetComponent<cSceneLobby>();
                }
            }

            return  m_SceneLobby;
        }
    }

    /// <summary>
    /// 部員Sprite交換へのポインタ
    /// </summary>
    cFacePlateSpriteChanger pFChanger
    {
        get
        {
            // Found under the lobby's Variable/Common branch. Until the lobby exists this stays
            // null, and callers skip their rarity plate work.
            if( m_FChanger == null && pSceneLobby != null )
            {
                Transform cobj = pSceneLobby.transform.FindChild( "Variable/Common/FaceSpriteChanger" );
                if( cobj != null )
                {
                    m_FChanger = cobj.GetComponent<cFacePlateSpriteChanger>();
                }
            }
            return  m_FChanger;
        }
    }

    /// <summary>
    /// BuinContrlObjへのポインタ
    /// </summary>
    GameObject pBuinContrlObj
    {
        get
        {
            // The detail screen object under the lobby. OnDispBuinShousai and OnUnDispBuinShousai
            // toggle it, and pBuinContrl reads its component.
            if( m_BuinContrlObj == null && pSceneLobby != null )
            {
                Transform cobj = pSceneLobby.transform.FindChild( "Variable/BuinMenu/BuinController" );
                if( cobj != null )
                {
                    m_BuinContrlObj = cobj.gameObject;
                }
            }

            return  m_BuinContrlObj;
        }
    }

    /// <summary>
    /// 部員画面となるBuinController（屋敷部員画面cPelvetorBuinController）
    /// </summary>
    cPelvetorBuinController pBuinContrl
    {
        get
        {
            // Uses the serialized reference when one is set; otherwise takes the component from
            // pBuinContrlObj.
            if( m_BuinContrl == null && pBuinContrlObj != null )
            {
                m_BuinContrl = pBuinContrlObj.GetComponent<cPelvetorBuinController>();
            }
            return  m_BuinContrl;
        }
    }

    GameObject pSenshuHyoujiObj
    {
        get
        {
            // GameObject.Find returns only active objects, so this stays null while that holder is
            // inactive and the search is retried on the next access.
            if( m_SenshuHyoujiObj == null )
            {
                GameObject cobj = GameObject.Find( "SceneLobby/Variable/BuinShousaiSenshuHyouji/SetObj" );
                if( cobj != null )
                {
                    m_SenshuHyoujiObj = cobj;
                }
            }
            return  m_SenshuHyoujiObj;
        }
    }

    GameObject pSenshuHyoujiCameraObj
    {
        get
        {
            // Same pattern as pSenshuHyoujiObj. The camera base is toggled with the model holder
            // in the result detail view.
            if( m_SenshuHyoujiCameraObj == null )
            {
                GameObject cobj = GameObject.Find( "SceneLobby/Variable/BuinCameraBase" );
                if( cobj != null )
                {
                    m_SenshuHyoujiCameraObj = cobj;
                }
            }
            return  m_SenshuHyoujiCameraObj;
        }
    }

    private     cSceneGachaAnimeController  m_GachaAnimeCtrl;
    /// <summary>
    /// Controller that owns the reveal stage objects. The pAnimeObj* properties fall back to its
    /// getters when their serialized fields are empty.
    /// </summary>
    cSceneGachaAnimeController pGachaAnimeCtrl
    {
        get
        {
            if( m_GachaAnimeCtrl == null && pSceneLobby != null )
            {
                Transform   cobj= pSceneLobby.transform.FindChild( "Variable/GachaAnime/GachaAnimeController" );
                if( cobj != null )
                {
                    m_GachaAnimeCtrl= cobj.GetComponent<cSceneGachaAnimeController>();
                }
            }
            return  m_GachaAnimeCtrl;
        }
    }

    /// <summary>
    /// m_GachaPopupへのポインタ
    /// </summary>
    cPopupController pGachaPopup
    {
        get
        {
            // Confirmation popup for draws, also used for exec errors. The serialized reference is
            // used first and the lobby is searched only if it is missing.
            if( m_GachaPopup == null && pSceneLobby != null )
            {
                Transform cobj = pSceneLobby.transform.FindChild( "Constant/Other/GachaPopup" );
                if( cobj != null )
                {
                    m_GachaPopup = cobj.GetComponent<cPopupController>();
                }
            }
            return  m_GachaPopup;
        }
    }

    GameObject pWakuErrorPopupObj
    {
        get
        {
            // Root of the capacity-full popup. OnGachaFinishedAfter hides it, and pWakuErrorPopup
            // reads its component.
            if( m_WakuErrorPopupObj == null && pSceneLobby != null )
            {
                Transform cobj = pSceneLobby.transform.FindChild( "Constant/Other/GachaErrorPopup" );
                if( cobj != null )
                {
                    m_WakuErrorPopupObj = cobj.gameObject;
                }
            }
            return  m_WakuErrorPopupObj;
        }
    }

    cPopupController pWakuErrorPopup
    {
        get
        {
            if( m_WakuErrorPopup == null && pWakuErrorPopupObj != null )
            {
                m_WakuErrorPopup = pWakuErrorPopupObj.GetComponent<cPopupController>();
            }
            return  m_WakuErrorPopup;
        }
    }

    GameObject pDaiyaErrorPopupObj
    {
        get
        {
            // Root of the diamond-shortage popup. OnGachaFinishedAfter hides it.
            if( m_DaiyaErrorPopupObj == null && pSceneLobby != null )
            {
                Transform cobj = pSceneLobby.transform.FindChild( "Constant/Other/GachaDaiyaErrorPopup" );
                if( cobj != null )
                {
                    m_DaiyaErrorPopupObj = cobj.gameObject;
                }
            }
            return  m_DaiyaErrorPopupObj;
        }
    }

    cPopupController pDaiyaErrorPopup
    {
        get
        {
            if( m_DaiyaErrorPopup == null && pDaiyaErrorPopupObj != null )
            {
                m_DaiyaErrorPopup = pDaiyaErrorPopupObj.GetComponent<cPopupController>();
            }
            return  m_DaiyaErrorPopup;
        }
    }

    Button pDaiyaErrorButton
    {
        get
        {
            // Button inside the diamond-shortage popup whose listener OnCheckDaiyaPopup replaces
            // each time the popup opens.
            if( m_DaiyaErrorButton == null && pSceneLobby != null )
            {
                Transform cobj = pSceneLobby.transform.FindChild( "Constant/Other/GachaDaiyaErrorPopup/Frame/Inner/DaiyaButton" );
                if( cobj != null )
                {
                    m_DaiyaErrorButton = cobj.GetComponent<Button>();
                }
            }
            return  m_DaiyaErrorButton;
        }
    }

    GameObject pSenshuWakuObj
    {
        get
        {
            // Player group inside the capacity popup. The player-full case shows it and hides the
            // manager group.
            if( m_SenshuWakuObj == null && pSceneLobby != null )
            {
                Transform cobj = pSceneLobby.transform.FindChild( "Constant/Other/GachaErrorPopup/PopupBase/SenshuObj" );
                if( cobj != null )
                {
                    m_SenshuWakuObj = cobj.gameObject;
                }
            }
            return  m_SenshuWakuObj;
        }
    }

    Button pSenshuWakuButton
    {
        get
        {
            // The three player-group buttons are found under pSenshuWakuObj, so they stay null
            // until that group exists.
            if( m_SenshuWakuButton == null && pSenshuWakuObj != null )
            {
                Transform cobj = pSenshuWakuObj.transform.FindChild( "senshuwaku/Buttonplate" );
                if( cobj != null )
                {
                    m_SenshuWakuButton = cobj.GetComponent<Button>();
                }
            }
            return  m_SenshuWakuButton;
        }
    }

    Button pSenshuSidouButton
    {
        get
        {
            if( m_SenshuSidouButton == null && pSenshuWakuObj != null )
            {
                Transform cobj = pSenshuWakuObj.transform.FindChild( "senshusidou/Buttonplate" );
                if( cobj != null )
                {
                    m_SenshuSidouButton = cobj.GetComponent<Button>();
                }
            }
            return  m_SenshuSidouButton;
        }
    }

    Button pSenshuTenbuButton
    {
        get
        {
            if( m_SenshuTenbuButton == null && pSenshuWakuObj != null )
            {
                Transform cobj = pSenshuWakuObj.transform.FindChild( "senshutenbu/Buttonplate" );
                if( cobj != null )
                {
                    m_SenshuTenbuButton = cobj.GetComponent<Button>();
                }
            }
            return  m_SenshuTenbuButton;
        }
    }

    GameObject pManagerWakuObj
    {
        get
        {
            // Manager group inside the capacity popup, shown by the manager-full case.
            if( m_ManagerWakuObj == null && pSceneLobby != null )
            {
                Transform cobj = pSceneLobby.transform.FindChild( "Constant/Other/GachaErrorPopup/PopupBase/ManagerObj" );
                if( cobj != null )
                {
                    m_ManagerWakuObj = cobj.gameObject;
                }
            }
            return  m_ManagerWakuObj;
        }
    }

    Button pManagerWakuButton
    {
        get
        {
            if( m_ManagerWakuButton == null && pManagerWakuObj != null )
            {
                Transform cobj = pManagerWakuObj.transform.FindChild( "managerwaku/Buttonplate" );
                if( cobj != null )
                {
                    m_ManagerWakuButton = cobj.GetComponent<Button>();
                }
            }
            return  m_ManagerWakuButton;
        }
    }

    Button pManagerTenbuButton
    {
        get
        {
            if( m_ManagerTenbuButton == null && pManagerWakuObj != null )
            {
                Transform cobj = pManagerWakuObj.transform.FindChild( "managertenbu/Buttonplate" );
                if( cobj != null )
                {
                    m_ManagerTenbuButton = cobj.GetComponent<Button>();
                }
            }
            return  m_ManagerTenbuButton;
        }
    }

    PlayMakerFSM pLobbyPlaymaker
    {
        get
        {
            // Looks up SceneLobby by name like pSceneLobby, but caches only its PlayMakerFSM.
            if( m_lobbyfsm == null )
            {
                GameObject  objLobbyCanvas = GameObject.Find( "SceneLobby" );
                if ( objLobbyCanvas != null )
                {
                    m_lobbyfsm = objLobbyCanvas.GetComponent<PlayMakerFSM>();
                }
            }

            return  m_lobbyfsm;
        }
    }

    cSceneGachaPopupController pSubPopup
    {
        get
        {
            // Popup that shows detail lists and rate tables, shared by OnOpenSubPopupShousai and
            // OnOpenSubPopupTeikyo.
            if( m_SubPopup == null && pSceneLobby != null )
            {
                Transform cobj = pSceneLobby.transform.FindChild( "Constant/Other/GachaShousaiPopup" );
                if( cobj != null )
                {
                    m_SubPopup = cobj.GetComponent<cSceneGachaPopupController>();
                }
            }
            return  m_SubPopup;
        }
    }

    GameObject pAnimeObjStart
    {
        get
        {
            // The reveal stage properties use the serialized object when set and otherwise ask
            // pGachaAnimeCtrl once it exists.
            if( m_AnimeObjStart == null && pGachaAnimeCtrl != null )
            {
                m_AnimeObjStart = pGachaAnimeCtrl.GetAnimeObjStart();
            }
            return m_AnimeObjStart;
        }
    }

    GameObject pAnimeObjLoop
    {
        get
        {
            if( m_AnimeObjLoop == null && pGachaAnimeCtrl != null )
            {
                m_AnimeObjLoop = pGachaAnimeCtrl.GetAnimeObjLoop();
            }
            return m_AnimeObjLoop;
        }
    }

    GameObject pAnimeObjTap
    {
        get
        {
            if( m_AnimeObjTap == null && pGachaAnimeCtrl != null )
            {
                m_AnimeObjTap = pGachaAnimeCtrl.GetAnimeObjTap();
            }
            return m_AnimeObjTap;
        }
    }

    GameObject pAnimeObjKoutyo
    {
        get
        {
            if( m_AnimeObjKoutyo == null && pGachaAnimeCtrl != null )
            {
                m_AnimeObjKoutyo = pGachaAnimeCtrl.GetAnimeObjKoutyo();
            }
            return m_AnimeObjKoutyo;
        }
    }

    GameObject pAnimeObjOpen1
    {
        get
        {
            if( m_AnimeObjOpen1 == null && pGachaAnimeCtrl != null )
            {
                m_AnimeObjOpen1 = pGachaAnimeCtrl.GetAnimeObjOpen1();
            }
            return m_AnimeObjOpen1;
        }
    }

    GameObject pAnimeObjOpen2
    {
        get
        {
            if( m_AnimeObjOpen2 == null && pGachaAnimeCtrl != null )
            {
                m_AnimeObjOpen2 = pGachaAnimeCtrl.GetAnimeObjOpen2();
            }
            return m_AnimeObjOpen2;
        }
    }

    GameObject pAnimeObjResult
    {
        get
        {
            if( m_AnimeObjResult == null && pGachaAnimeCtrl != null )
            {
                m_AnimeObjResult = pGachaAnimeCtrl.GetAnimeObjResult();
            }
            return m_AnimeObjResult;
        }
    }

    GameObject pAnimeObjWhite
    {
        get
        {
            if( m_AnimeObjWhite == null && pGachaAnimeCtrl != null )
            {
                m_AnimeObjWhite = pGachaAnimeCtrl.GetAnimeObjWhite();
            }
            return m_AnimeObjWhite;
        }
    }

    private     cModelLoad     m_modelLoad;
    cModelLoad     pModelLoad
    {
        get
        {
            // Model loader under the lobby's GachaAnime branch, used to create 3D player models
            // for the reveal and the detail view.
            if( m_modelLoad == null )
            {
                Transform cobj = pSceneLobby.transform.FindChild( "Variable/GachaAnime/ModelLoad" );
                if( cobj != null )
                {
                    m_modelLoad = cobj.GetComponent<cModelLoad>();
                }
            }
            return  m_modelLoad;
        }
    }

    /// <summary>
    /// Texture slot keyed by kind and fuku for managers. For items, fuku holds the item id and kind
    /// stays unset.
    /// </summary>
    public          class   managerTextureData
    {
        public      string          kind;
        public      int             fuku;
        public      Texture         managerTex;

        public      managerTextureData()
        {
        }

        /// <summary>
        /// init resets the slot to empty values; the exec handler creates fresh instances instead.
        /// </summary>
        public      void            init()
        {
            kind= string.Empty;
            fuku= 0;
            managerTex= null;
        }

        public      void            SetTexture( Texture setTex )
        {
            managerTex= setTex;
        }
    }

    /// <summary>
    /// Static arrays parallel to gacha_managers and gacha_items of the last exec.
    /// GachaExecConnectSuccess fills their keys, and the cGachaManagerBind callback fills their
    /// textures in the same order.
    /// </summary>
    public      static      managerTextureData[]    managerTexDataList;

    public      static      managerTextureData[]    itemTexDataList;

    /// <summary>
    /// Indices into testSprite; GetTestSprite casts the value to an array index.
    /// </summary>
    public      enum        eSPRITE_TYPE
    {
        INFO= 0,
        M_BG,
        S_BG,
        F_BG,
        M_BANER,
        S_BANER,
        F_BANER,
        DIA_1BUTTON,
        DIA_10BUTTON,
        FREE_1BUTTON,
        FREE_10BUTTON,
        LIM_M_BANER,
        LIM_S_BANER,
        STIC_1BUTTON,
        STIC_10BUTTON,
        MTIC_1BUTTON,
        MTIC_10BUTTON,
    }

    [Header("テスト表示用の画像")]
    [SerializeField]    Sprite[]                testSprite;

    /// <summary>
    /// Returns the sprite for id, or null when testSprite is missing or shorter than the index.
    /// </summary>
    public      Sprite      GetTestSprite( eSPRITE_TYPE id )
    {
        if( testSprite != null && testSprite.Length > (int)id )
        {
            return  testSprite[ (int)id ];
        }

        return  null;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        // 基底クラスの初期化呼び出し
        base.Awake();

        // Points the FSM variable "Scene" at the SceneLobby object so FSM actions can reach the
        // lobby.
        if( pPlaymakerFSM != null )
        {
            FsmGameObject fsmGameObject = pPlaymakerFSM.FsmVariables.GetFsmGameObject( "Scene" );
            if( fsmGameObject != null )
            {
                fsmGameObject.Value = GameObject.Find( "SceneLobby" );
            }
        }

        // Resets slide and arrow state. selectIdOld is -1 so the first layout pass repaints the
        // dots and refreshes gachaType.
        selectId            = 0;
        selectIdOld         = -1;
        axl                 = 0;
        baseX               = 0;
        slideTotalX         = 0f;
        firstTouchFlg       = 0;
        slideFlg            = 0;
        arrowAlpha          = 1f;
        arrowCounter        = 0;
        arrowAnimeType      = 0;

        ballplayer_over_flag= 0;
        manager_over_flag= 0;
    }

    /// <summary>
    /// 更新開始前処理
    /// </summary>
    protected override void Start()
    {
		//googleAnalytics
		cGoogleAnalytics.SetEvent("Gacha", "Top", string.Empty, 0);
        // 基底クラスのStart呼び出し
        base.Start();
     }

    /// <summary>
    /// FSMのStart時に呼び出される関数
    /// </summary>
    public void OnPre()
    {
        // Puts the screen into normal mode so Update handles the plates.
        subMode= MODE_NOMAL;
    }

    /// <summary>
    /// FSMのStart時に呼び出される関数
    /// </summary>
    public void OnInit()
    {
        // A tutorial flag of 1, set by OnInitTutorial before this init, becomes 2 for this run;
        // any other value clears it. A tutorial request therefore affects a single init.
        if( tutorialFlg == 1 )
        {
            tutorialFlg= 2;
        }
        else
        {
            tutorialFlg= 0;
        }

        subMode= MODE_NOMAL;

        // Arms the one-time auto-merge step for draws made after this init.
        jidouGouseiFlg= 1;

        shousaiButtonUseFlg= false;
        teikyouButtonUseFlg= false;

        ticketCount= 0;
        ticketUseFlg= false;
        slideUseFlg= false;

        InitNameAnime();

        slideObjInit();

        InitTeikyouWariai();
        InitShousaiJouhou();

        if( testGachaDataList == null )
        {
            testGachaDataList= new List<TestGachaData>();
        }
        // Clears results left from a previous visit, so a reveal cannot start with stale data.
        testGachaDataList.Clear();

        SetDispBackgroundObj( true );

        // Rank 3 or higher uses background 1. OnPlayGachaAnimeStart uses the same threshold to
        // choose the alternate reveal backgrounds.
        if( cSystem.PrefMgr.UserData.Rank >= 3 )
        {
            SetBackgroundImg( 1 );
        }
        else
        {
            SetBackgroundImg( 0 );
        }

        // Refreshes the free point and ticket counts, which GachaInitConnectSuccess has just
        // copied from the server.
        UpdateUpperUi();

        // Reports tutorial step 0 to the lobby when this is a tutorial run.
        if( tutorialFlg != 0 )
        {
            pSceneLobby.OnTutorialSinkou( 0 );
        }

        // Empties the texture slots from the last exec while keeping the array lengths; the next
        // exec replaces the arrays.
        if( managerTexDataList != null )
        {
            for( int i = 0 ; i < managerTexDataList.Length ; i++ )
            {
                managerTexDataList[i]= null;
            }
        }

        if( itemTexDataList != null )
        {
            for( int i = 0 ; i < itemTexDataList.Length ; i++ )
            {
                itemTexDataList[i]= null;
            }
        }
     }

    public void OnInitTutorial()
    {
        tutorialFlg= 1;
    }

    /// <summary>
    /// スライドオブジェクトをガチャ情報から配置
    /// </summary>
    public void slideObjInit()
    {
        // Number of plates built this time. It sizes the dot array and decides whether sliding is
        // enabled.
        int     nowUnit= 0;

        if( titleObjParent != null )
        {
            if( slideObjectList == null )
            {
                slideObjectList = new List<GameObject>();
            }
            if( gachaTypeList == null )
            {
                gachaTypeList = new List<int>();
            }

            // Removes the previous plates and clears gachaTypeList first, so repeated inits do not
            // stack plates.
            DestroyGachaObject();

            // Default type when no gacha data is present; it is replaced from the selected entry
            // below.
            gachaType= GACHA_TYPE_MANAGER;
            //オブジェクト配置
            if( gachaInfoData != null )
            {
                if( gachaInfoData.results != null )
                {
                    if( gachaInfoData.results.gacha_data != null )
                    {
                        // The outer loop only gives the template lookup a retry slot. Setting i to
                        // 1000 inside ends it after the plates are built once.
                        for( int i = 0 ; i < 10 ; i ++ )
                        {
                            //コピー元がないとき作る
                            if( gachaTitleObj == null )
                            {
                                cGlobalData.AddDebugStr( "gachaTitleObj == null" );
                                // Falls back to loading the template prefab from Resources when no
                                // template was assigned.
                                gachaTitleObj = Instantiate( Resources.Load( "Prefab/UI/gachaTitleObj" ) ) as GameObject;
                            }

                            //以下生成
                            if( gachaTitleObj != null )
                            {
                                i = 1000;
                                for ( int j = 0; j < gachaInfoData.results.gacha_data.Length; j++)
                                {
                                    //コピーしてオブジェクト取得
                                    GameObject newObj   = null;
                                    // One plate per gacha_data entry. SetData hands the entry and
                                    // this controller to the plate's own script.
                                    newObj = Instantiate( gachaTitleObj );

                                    // Parents under titleObjParent; position and scale are then
                                    // reset so the plate starts centred at unit scale before
                                    // layout moves it.
                                    newObj.SafeSetParent( titleObjParent );

                                    //サイズ調整
                                    newObj.transform.localPosition = Vector3.zero;
                                    newObj.transform.localScale = Vector3.one;

                                    slideObjectList.Add( newObj );

                                    cSceneGachaTitleBaseController c = newObj.GetComponent<cSceneGachaTitleBaseController>();
                                    c.SetData( gachaInfoData.results.gacha_data[j], this );

                                    // Records which data entry this plate shows; OnCheckDaiyaPopup
                                    // and the popups read gacha_data at selectId directly.
                                    gachaTypeList.Add( j );

                                    newObj.SetActive( true );
                                }
                            }
                        }
                    }
                }
            }

            // Reactivates every plate in the list, including the template copies created above.
            for( int j = 0; j < slideObjectList.Count; j++)
            {
                slideObjectList[j].SetActive( true );
            }

            nowUnit = slideObjectList.Count;

            // With at least one plate, the old dots are destroyed immediately and a new array is
            // sized to the plate count, so a shrinking list cannot leave extra dots.
            if( nowUnit >= 1 )
            {
                //以前のMAX値が残っていると困るので改めて定義する
                if( circleObjList != null )
                {
                    for( int i = 0 ; i < circleObjList.Length ; i++ )
                    {
                        if( circleObjList[i] != null )
                        {
                            GameObject.DestroyImmediate( circleObjList[i] );
                            circleObjList[i] = null;
                        }
                    }

                    circleObjList = null;
                }

                circleObjList = new GameObject[ nowUnit ];
            }

            // Takes the selected entry's type now, so capacity checks work before any slide has
            // happened.
            if( gachaTypeList.Count > selectId )
            {
                if( gachaInfoData != null )
                {
                    int     id= gachaTypeList[ selectId ];
                    gachaType= gachaInfoData.results.gacha_data[ id ].type;
                }
            }
        }

        if( circleMainObj != null && circleObjList != null )
        {
            // Creates one dot per plate under circleParentObj and marks the selected one with
            // spriteA.
            for ( int i = 0; i < nowUnit; i++)
            {
                if ( circleMainObj != null )
                {
                    GameObject newObj = Instantiate( circleMainObj );

                    newObj.SafeSetParent( circleParentObj );

                    newObj.SetActive( true );

                    circleObjList[ i ] = newObj;
                    Image cImage = circleObjList[ i ].GetComponent<Image>();
                    if ( cImage != null )
                    {
                        if ( selectId == i )            { cImage.sprite = spriteA; }
                        else                            { cImage.sprite = spriteB; }
                    }

                    circleObjList[ i ].transform.localScale = new Vector3( 1f, 1f, 1f );
                }
            }
        }

        // Hides the button on every plate, then shows only the selected plate's button and
        // refreshes the ticket flag and the detail and rate buttons.
        UnDispGachaTypeButton();
        DispGachaTypeButton();
        // The draw currency is reset to diamonds; OnCheckDaiyaPopup chooses the real one.
        gachaUseItem= GACHA_USEITEM_DAIYA;

        // A tutorial run forces the first plate for the layout below.
        if( tutorialFlg != 0 )
        {
            selectId = 0;
        }

        //矢印初期化
        if ( arrowObjectList != null)
        {
            // The Image cache is allocated once; later inits only refill it.
            if ( arrowImageList == null )
            {
                if ( arrowObjectList.Length >= 1)   { arrowImageList = new Image[ arrowObjectList.Length ]; }
            }

            if ( arrowImageList != null)
            {
                for ( int i = 0; i < arrowObjectList.Length; i++)
                {
                    arrowImageList[ i ] = arrowObjectList[ i ].GetComponent<Image>();
                }
            }
        }

        //スライド有無処理
        if ( nowUnit > 1 )
        {
            slideUseFlg= true;
            if ( arrowObjectList != null)
            {
                for ( int i = 0; i < arrowObjectList.Length; i++)
                {
                    arrowObjectList[ i ].SetActive( true );
                }
            }

            //範囲外の選択は先頭に戻す
            if( selectId >= nowUnit )
            {
                selectId= 0;
            }

            baseX = -( selectId * SLIDE_WIDTH );
            ObjectSlideMoveRun();
        }
        else
        {
            // With one plate or none, sliding is disabled, the arrows are hidden and the plates
            // sit centred at MAIN_BUTTON_POSY.
            slideUseFlg= false;

            if ( arrowObjectList != null)
            {
                for ( int i = 0; i < arrowObjectList.Length; i++)
                {
                    arrowObjectList[ i ].SetActive( false );
                }
            }

            Vector3 pos = new Vector3( 0f, MAIN_BUTTON_POSY, 0f );
            if ( slideObjectList != null)
            {
                for ( int i = 0; i < slideObjectList.Count; i++)
                {
                    slideObjectList[ i ].transform.localPosition = pos;
                }
            }
        }
     }

    public void InitTeikyouWariai()
    {
    }

    public void InitShousaiJouhou()
    {
    }

    // FSMのUpdate
    protected override void Update()
    {
        // Per-frame dispatch on subMode. Touch sliding runs only in normal mode, while popups let
        // an unfinished snap settle.
        if( subMode == MODE_NOMAL )
        {
            // In a tutorial, touch sliding is skipped and the buttons still refresh. The early
            // return also skips NameAnimeUpdate in this case.
            if( tutorialFlg != 0 )
            {
                ObjectSlideArrowRun();
                ObjectSlideButtonRun();
                return;
            }
            else
            {
                if( slideUseFlg == true )
                {
                    ObjectSlideTouchRun();
                    ObjectSlideMoveRun();
                    ObjectSlideArrowRun();
                    ObjectSlideButtonRun();
                }
            }
        }
        else
        if( subMode == MODE_GACHA )
        {
        }
        else
        if( subMode == MODE_GACHA_ANIME_PLAY )
        {
            // Input handling for the reveal. A release at most steps jumps ahead; animation events
            // advance the steps when there is no input.
            switch( gachaAnimeSinkou )
            {
            // During the loop step the reveal waits here; a tap starts the tap stage.
            case 1:         //ループ待ち
                {
                    if( cSystem.TouchMgr.getTouchRelease() == true )
                    {
                        OnPlayGachaAnimeTap();
                    }
                }
                break;

            // A tap during the tap, glow or door steps skips straight to the result, hiding the
            // glow object first so it does not stay over the result.
            case 2:         //タップ後の演出待ち
            case 3:         //光り演出中
            case 4:         //扉が開く演出中
            case 5:         //扉が派手に開く演出中
                {
                    if( cSystem.TouchMgr.getTouchRelease() == true )
                    {
                        if( pAnimeObjKoutyo != null )
                        {
                            pAnimeObjKoutyo.SetActive( false );
                        }
                        OnPlayGachaAnimeResult();
                    }
                }
                break;

            // The result step ignores input for GACHA_ANIME_WAIT frames (5). A tap after that
            // moves to the next result or finishes, and the counter resets so the next result
            // waits as well.
            case 7:         //結果表示中（タップで次へ進む）
                {
                    if( gachaAnimeCnt < GACHA_ANIME_WAIT )
                    {
                        gachaAnimeCnt++;
                    }
                    else
                    if( cSystem.TouchMgr.getTouchRelease() == true )
                    {
                        GachaAnimeSinkouUpdate();
                        gachaAnimeCnt= 0;
                    }
                }
                break;

            // During whiteout a tap jumps to the result; otherwise the white overlay keeps fading
            // in.
            case 6:         //白飛び中
                {
                    if( cSystem.TouchMgr.getTouchRelease() == true )
                    {
                        OnPlayGachaAnimeResult();
                    }
                    else
                    {
                        UpdateGachaAnimeWhite();
                    }
                }
                break;

            default:
                break;
            }
        }
        else
        if( subMode == MODE_GACHA_ANIME_RESULT_FINISH )
        {
        }
        else
        if( subMode == MODE_SHOUSAI_JOUHOU || subMode == MODE_TEIKYOU_WARIAI )
        {
            // While a popup is open touches are ignored, but the snap and layout keep running so a
            // slide already in motion settles.
            if( slideUseFlg == true )
            {
                ObjectSlideMoveRun();
                ObjectSlideArrowRun();
                ObjectSlideButtonRun();
            }
        }
        else
        if( subMode == MODE_JIDOUGOUSEI )
        {
        }

        // Advances the name plate every frame in any mode that reaches this point.
        NameAnimeUpdate();
    }

    /// <summary>
    /// Hides the name plate and stops its animation; the reveal calls this before each result and
    /// at the end.
    /// </summary>
    public void InitNameAnime()
    {
        nameAnimeFlg= false;

        if( resultNamePlateObj != null )
        {
            resultNamePlateObj.SetActive( false );
        }

        nameAnimeCnt= 0;
    }

    /// <summary>
    /// Starts the name plate animation. The first update runs before the plate is shown, so the
    /// plate appears already at its first offset.
    /// </summary>
    public void OnNameAnimeStart()
    {
        nameAnimeFlg= true;
        NameAnimeUpdate();

        if( resultNamePlateObj != null )
        {
            resultNamePlateObj.SetActive( true );
        }

        if( resultNameTextObj != null )
        {
            // Shows the name stored by OnPlayGachaAnimeResult for the current result.
            Text    nameText= resultNameTextObj.GetComponent<Text>();
            nameText.text= gachaName;
        }

        nameAnimeCnt= 0;
    }

    /// <summary>
    /// 名前表示アニメ進む処理
    /// </summary>
    public      void    NameAnimeUpdate()
    {
        // Slides the plate in from x 1280 by 128 per frame, reaching 0 at frame 10. Text alpha is
        // 0.2 * (frame - 10), e.g. 0.4 at frame 12 and 1 from frame 15, so the text fades in after
        // the plate lands.
        if( nameAnimeFlg == true )
        {
            nameAnimeCnt++;

            float   x= 1280f - 128f * nameAnimeCnt;
            if( x < 0f )
            {
                x= 0f;
            }

            Vector3 pos;

            if( resultNamePlateObj != null )
            {
                pos= resultNamePlateObj.transform.localPosition;
                pos.x= x;
                resultNamePlateObj.transform.localPosition= pos;
            }

            float   miseCol= 0.2f * ( nameAnimeCnt - 10 );
            if( miseCol > 1f )
            {
                miseCol= 1f;
            }

            if( resultNameTextObj != null )
            {
                Text        text= resultNameTextObj.GetComponent<Text>();
                Color       wariCol= text.color;
                wariCol.a= miseCol;
                text.color= wariCol;

                // Outline effects take the same alpha as the text, so the outline does not show
                // before the text.
                Outline[]   outline= resultNameTextObj.GetComponents<Outline>();
                int         cnt;
                Color       outCol;
                if( outline != null )
                {
                    for( cnt= 0 ; cnt < outline.Length ; cnt++ )
                    {
                        outCol= outline[ cnt ].effectColor;
                        outCol.a= miseCol;
                        outline[ cnt ].effectColor= outCol;
                    }
                }

                // The gradient endpoints are rebuilt with the same alpha, white at the top and a
                // pale blue at the bottom.
                cGradient   grad= resultNameTextObj.GetComponent<cGradient>();
                grad.From= new Color( 1f, 1f, 1f, miseCol);
                grad.To= new Color( 208f / 255f, 248f / 255f, 1f, miseCol);
            }

            // Caps the counter at 40, past the points where position and alpha stop changing.
            if( nameAnimeCnt > 40 )
            {
                nameAnimeCnt= 40;
            }
        }
    }

    /// <summary>
    /// Reads touch input for the plate row. A press inside the band starts tracking, held frames
    /// drag the row, and release either moves the selection or starts a snap back or forward.
    /// </summary>
    public void ObjectSlideTouchRun()
    {
        // While the tutorial script player is active, new presses are ignored and any tracked
        // press is handled as released.
        bool    tutorialChecked= false;
        if( pSceneLobby.pTutorialCtrl.scriptPlayer.gameObject.activeInHierarchy )
        {
            tutorialChecked= true;
        }

        if ( cSystem.TouchMgr.getTouchTrg() && tutorialChecked == false )
        {
            // Seeds all finger history fields with the press position, so the first flick
            // measurement reads zero.
            Vector3 touchFirstPos = (Vector3)cSystem.TouchMgr.getTouchStart();
            firstTouchPosX = touchFirstPos.x;
            nowTouchPosX = firstTouchPosX;
            oldTouchPosX = nowTouchPosX;
            oldoldTouchPosX = oldTouchPosX;

            //フリックスライドの位置制御
            float   ix= 720f / ( UnityEngine.Screen.height );
            // ix converts screen pixels to a 720-high layout. The band starts at 160 layout units
            // and spans 400, so on a 1440-high screen (ix 0.5) presses from y 320 up to 1120 are
            // accepted.
            float   iy2 = ( 360f + MAIN_BUTTON_POSY - 200f ) / ix;
            float   iy3 = 400f / ix;
            if( touchFirstPos.y >= iy2 && touchFirstPos.y < iy2 + iy3 )
            {
                firstTouchFlg = 1;
                slideFlg = 0;
            }
        }

        if ( cSystem.TouchMgr.getTouchRelease() || tutorialChecked == true )
        {
            if ( firstTouchFlg == 1)
            {
                Vector3 touchPos = (Vector3)cSystem.TouchMgr.getTouch();
                nowTouchPosX = touchPos.x;
                // Flick speed is the finger's movement over the last two samples, with the sign
                // flipped. A finger moving right by 10 gives -10, which sets axl to +80 and
                // carries the row right.
                float   nowAxl = oldoldTouchPosX - oldTouchPosX;

                if ( nowAxl <= -AXL_JUDGE_X )   { axl = AXL_START_X; }
                if ( nowAxl >= AXL_JUDGE_X )    { axl = -AXL_START_X; }

                int     slideCount= 0;
                if ( slideObjectList != null)         { slideCount = slideObjectList.Count; }

                // A drag past a full width changes the selection at release. E.g. slideTotalX 1500
                // with selectId 0 of 4 plates wraps to selectId 3, leaves 220 of offset and sets
                // baseX -3840.
                if ( slideTotalX / SLIDE_WIDTH >  1f )
                {
                    selectId -= 1;
                    if ( selectId < 0 )
                    {
                        if ( slideCount >= 1 )  { selectId = slideCount - 1; }
                        else                    { selectId = 0; }
                    }
                    slideTotalX -= SLIDE_WIDTH;
                    baseX = -( selectId * SLIDE_WIDTH );
                }
                else
                if ( slideTotalX / SLIDE_WIDTH < -1f )
                {
                    // A drag past a full width to the left selects the next plate, wrapping from
                    // the last to 0, and removes one width from the offset.
                    selectId += 1;
                    if ( selectId >= slideCount )       { selectId = 0; }
                    slideTotalX += SLIDE_WIDTH;
                    baseX = -( selectId * SLIDE_WIDTH );
                }

                // With no flick, the remainder chooses the snap. Right drags up to half a width
                // (640) snap back and longer ones go on to the previous plate; left drags mirror
                // this. E.g. +300 returns, +900 advances.
                if ( axl == 0 )
                {
                    float   setTempX = slideTotalX % SLIDE_WIDTH;

                    if ( setTempX > 0f )            { if ( setTempX <= SLIDE_WIDTH / 2f )    { axl = -AXL_START_X; } else   { axl = AXL_START_X; } }
                    else
                    if ( setTempX < 0f )            { if ( setTempX <= -SLIDE_WIDTH / 2f )   { axl = -AXL_START_X; } else   { axl = AXL_START_X; } }
                    else                            { axl = 0f; }
                }

                // Ends tracking; from here the snap continues in ObjectSlideMoveRun.
                firstTouchFlg = 0;
                slideFlg = 0;
            }
        }

        // While held, the live X is sampled every frame. Movement counts only after the finger has
        // passed the 2-pixel threshold.
        if ( firstTouchFlg == 1)
        {
            Vector3 touchPos = (Vector3)cSystem.TouchMgr.getTouch();
            nowTouchPosX = touchPos.x;

            if ( firstTouchPosX - nowTouchPosX <= -SLIDE_JUDGE_X || firstTouchPosX - nowTouchPosX >= SLIDE_JUDGE_X )
            {
                slideFlg = 1;
            }

            if ( slideFlg == 1)
            {
                // Moves the row by this frame's finger delta and sets axl to 0, so a running snap
                // stops under the finger.
                slideTotalX -= oldTouchPosX - nowTouchPosX;
                axl = 0f;
            }

            // Shifts the finger history, which the next release uses to measure flick speed.
            oldoldTouchPosX = oldTouchPosX;
            oldTouchPosX = nowTouchPosX;
        }
    }

    /// <summary>
    /// スライドオブジェクトを移動
    /// </summary>
    private void                        ObjectSlideMoveRun()
    {
        // Plate count; selection wraps modulo this value.
        int     slideCount= 0;
        if ( slideObjectList != null)         { slideCount = slideObjectList.Count; }

        // A positive axl eases the offset toward the next rest point on the right: 0 when it is
        // negative, or a full width when it is positive.
        if ( axl >= 1f )
        {
            // setX is the progress toward that target, from 0 to 1. E.g. slideTotalX 1100 gives
            // about 0.86, which sets axl to 32; below 0.7 the speed is left unchanged.
            float   hiritsu = slideTotalX % SLIDE_WIDTH;
            float   setX = hiritsu / SLIDE_WIDTH;

            if ( setX < 0f )                        { setX *= -1f; setX = 1f - setX; }

            if ( setX > 0.98f )                     { axl = AXL_SMALL_X; }
            else if ( setX > 0.95f )                { axl = AXL_SMALL_X * 2f; }
            else if ( setX > 0.9f )                 { axl = AXL_SMALL_X * 4f; }
            else if ( setX > 0.8f )                 { axl = AXL_SMALL_X * 8f; }
            else if ( setX > 0.7f )                 { axl = AXL_SMALL_X * 16f; }

            // Keeps the snap moving at no less than AXL_SMALL_X so it cannot stall short of the
            // target.
            if ( axl < AXL_SMALL_X )                { axl = AXL_SMALL_X; }

            // Coming back from the left, an offset within 8 pixels of zero is snapped to rest and
            // baseX is realigned; axl is then 0, so the addition below leaves it at rest.
            if( slideTotalX <= 0 )
            {
                if ( slideTotalX >= -AXL_SMALL_X * 2f )
                {
                    slideTotalX = 0;
                    axl = 0;
                    baseX = -( selectId * SLIDE_WIDTH );
                }
                slideTotalX += axl;
            }
            else
            {
                // Moving right past a full width completes the move to the previous plate,
                // wrapping to the last when selectId goes below 0, and stops the snap.
                slideTotalX += axl;
                if ( slideTotalX >= SLIDE_WIDTH )
                {
                    selectId -= 1;
                    if ( selectId < 0 )
                    {
                        if ( slideCount >= 1 )      { selectId = slideCount - 1; }
                        else                        { selectId = 0; }
                    }
                    slideTotalX= 0;
                    axl = 0;
                    baseX = -( selectId * SLIDE_WIDTH );
                }
            }
        }

        // A negative axl mirrors the positive branch, easing toward 0 from the right or toward
        // minus a full width.
        if ( axl <= -1f )
        {
            float   hiritsu = slideTotalX % SLIDE_WIDTH;
            float   setX = hiritsu / SLIDE_WIDTH;

            // For a negative remainder the progress toward minus one width is its magnitude; for a
            // positive one it is the distance left to zero.
            if ( setX < 0f )        { setX *= -1f; }
            else                    { setX = 1f - setX; }

            if ( setX > 0.98f )                     { axl = -AXL_SMALL_X; }
            else if ( setX > 0.95f )                { axl = -AXL_SMALL_X * 2f; }
            else if ( setX > 0.9f )                 { axl = -AXL_SMALL_X * 4f; }
            else if ( setX > 0.8f )                 { axl = -AXL_SMALL_X * 8f; }
            else if ( setX > 0.7f )                 { axl = -AXL_SMALL_X * 16f; }

            // Keeps the leftward snap at least AXL_SMALL_X fast.
            if ( axl > -AXL_SMALL_X )               { axl = -AXL_SMALL_X; }

            if( slideTotalX >= 0 )
            {
                if ( slideTotalX <= AXL_SMALL_X * 2f)
                {
                    slideTotalX = 0;
                    axl = 0;
                    baseX = -( selectId * SLIDE_WIDTH );
                }
                slideTotalX += axl;
            }
            else
            {
                // Moving left past a full width completes the move to the next plate, wrapping to
                // 0 after the last.
                slideTotalX += axl;
                if ( slideTotalX <= -SLIDE_WIDTH )
                {
                    selectId += 1;
                    if ( selectId >= slideCount )       { selectId = 0; }
                    slideTotalX= 0;
                    axl = 0;
                    baseX = -( selectId * SLIDE_WIDTH );
                }
            }
        }

        // Runs only when the selection has changed since the last repaint: it updates the dots and
        // takes the new entry's type into gachaType.
        if ( selectId >= 0 && selectId != selectIdOld )
        {
            selectIdOld = selectId;

            for ( int i = 0; i < slideCount; i++)
            {
                if ( ( circleObjList != null ) && ( circleObjList[ i ] != null ) )
                {
                    Image cImage = circleObjList[ i ].GetComponent<Image>();
                    if ( selectId == i )            { cImage.sprite = spriteA; }
                    else                            { cImage.sprite = spriteB; }
                }
            }

            if( gachaTypeList != null )
            {
                if( gachaTypeList.Count > selectId )
                {
                    int     id= gachaTypeList[ selectId ];
                    gachaType= gachaInfoData.results.gacha_data[ id ].type;
                }
            }
        }

        if ( slideObjectList != null)
        {
            // Sibling index counter for plates away from the centre. It starts at 1 so index
            // count-1 stays free for the centre plate.
            int     sortIdx = 1;

            for ( int i = 0; i < slideCount; i ++ )
            {
                // Plate i sits at baseX + i * 1280 + offset, and plates past either end wrap
                // around. E.g. with 3 plates and selectId 2, plate 0 at -2560 becomes 1280, so it
                // appears to the right of the selected plate.
                float   workX = baseX + SLIDE_WIDTH * i + slideTotalX;
                // SLIDE_POS_HOSEI divides every position and wrap limit; at 1 the positions are
                // unscaled.
                workX = workX / SLIDE_POS_HOSEI;
                if ( workX < -( SLIDE_WIDTH / SLIDE_POS_HOSEI * 1 ) )           { workX += SLIDE_WIDTH / SLIDE_POS_HOSEI * slideCount; }
                else if ( workX > SLIDE_WIDTH / SLIDE_POS_HOSEI * ( slideCount - 1 ) )   { workX -= SLIDE_WIDTH / SLIDE_POS_HOSEI * slideCount; }

                Vector3 pos = new Vector3( workX, MAIN_BUTTON_POSY, 0f );

                slideObjectList[ i ].transform.localPosition = pos;

                // A plate within 60 pixels of the centre becomes the last sibling so it draws on
                // top; the others take lower indices in loop order, clamped so the index never
                // falls below 0.
                if ( pos.x > -60f && pos.x <= 60f ) { slideObjectList[ i ].transform.SetSiblingIndex( slideCount - 1 ); }
                else
                {
                    if ( sortIdx > slideCount - 1 ) { sortIdx = slideCount - 1; }

                    slideObjectList[ i ].transform.SetSiblingIndex( slideCount - 1 - sortIdx );

                    sortIdx++;
                }


                // Lets each plate's own button animation advance once per frame.
                cSougouButtonAnime anim = slideObjectList[ i ].GetComponent<cSougouButtonAnime>();
                if ( anim != null )                 { anim.OnUpdatePlateAnime(); }
            }
        }
    }

    /// <summary>
    /// スライドオブジェクトを動かす矢印の処理
    /// </summary>
    private void ObjectSlideArrowRun()
    {
        arrowCounter += 1;

        if ( arrowAnimeType == 0 )
        {
            arrowAlpha -= 1f / ( ARROW_FRAME / 2f );
            if ( arrowAlpha <= 0f )
            {
                arrowAlpha = 0f;
                arrowAnimeType = 1;
            }
        }

        if ( arrowAnimeType == 1 )
        {
            arrowAlpha += 1f / ( ARROW_FRAME / 2f );
            if ( arrowAlpha >= 1f )
            {
                arrowAlpha = 1f;
                arrowAnimeType = 0;
            }
        }

        if ( arrowCounter >= ARROW_FRAME )
        {
            arrowCounter = 0;
        }

        if ( arrowImageList != null)
        {
            for ( int i = 0; i < arrowImageList.Length; i++)
            {
                arrowColor.a = 1f;
                // Arrows are hidden while a press is tracked, a drag is active or a snap is
                // moving, and in any tutorial run; otherwise they are fully opaque.
                if ( slideFlg == 1 || firstTouchFlg == 1 || axl != 0f)
                {
                    arrowColor.a = 0f;
                }

                if ( tutorialFlg != 0 )
                {
                    arrowColor.a = 0f;
                }

                arrowImageList[ i ].color = arrowColor;
            }
        }
    }

    public      void                    UpdateUpperUi()
    {
        if( friendPointText != null )
        {
            // Counts are shown with group separators, e.g. 12345 as "12,345".
            friendPointText.text= cSystem.PrefMgr.UserData.Fp.ToString( "#,0" );
        }

        if( senshuTicketText != null )
        {
            senshuTicketText.text= cSystem.PrefMgr.UserData.STicket.ToString( "#,0" );
        }

        if( managerTicketText != null )
        {
            managerTicketText.text= cSystem.PrefMgr.UserData.MTicket.ToString( "#,0" );
        }
    }

    private     void                        ObjectSlideButtonRun()
    {
        // While the row moves, the plate buttons are hidden and the detail and rate buttons
        // disabled. Once the row rests, DispGachaTypeButton restores them for the selected plate.
        if ( slideFlg == 1 || axl != 0 )
        {
            UnDispGachaTypeButton();

            SetShousaiButtonUse( false );
            SetTeikyouButtonUse( false );
        }
        else
        {
            DispGachaTypeButton();
        }
    }

    /// <summary>
    /// Turns off the button on every plate that carries the title script.
    /// </summary>
    public      void                    UnDispGachaTypeButton()
    {
        if ( slideObjectList != null )
        {
            for ( int i = 0; i < slideObjectList.Count; i++)
            {
                cSceneGachaTitleBaseController  c = slideObjectList[ i ].GetComponent<cSceneGachaTitleBaseController>();
                if( c != null )
                {
                    c.SetButtonActive( false );
                }
            }
        }
    }

    /// <summary>
    /// Shows the selected plate's button and works out the ticket state and the extra buttons from
    /// the selected entry. It returns early when selectId is outside the data or the plate list.
    /// </summary>
    public      void                    DispGachaTypeButton()
    {
        if ( gachaInfoData != null )
        {
            if ( slideObjectList != null && gachaInfoData.results.gacha_data.Length > selectId )
            {
                if( slideObjectList != null && slideObjectList.Count <= selectId )
                {
                    return;
                }

                cSceneGachaTitleBaseController  c = slideObjectList[ selectId ].GetComponent<cSceneGachaTitleBaseController>();
                if( c != null )
                {
		            c.SetButtonActive( true );

                    //使用するチケットの判定
                    if( gachaInfoData.results.gacha_data[ selectId ].use_mticket != null )
                    {
                        // Manager ticket prices take precedence over player ticket prices.
                        // ticketCount holds the matching balance, which the popup later compares
                        // with the cost.
                        ticketCount = cSystem.PrefMgr.UserData.MTicket;
                        if( ticketCount > 0 )
                        {
                            ticketUseFlg = true;
                        }
                        else
                        {
                            ticketUseFlg = false;
                        }
                    }
                    else
                    if( gachaInfoData.results.gacha_data[ selectId ].use_sticket != null )
                    {
                        ticketCount = cSystem.PrefMgr.UserData.STicket;
                        if( ticketCount > 0 )
                        {
                            ticketUseFlg = true;
                        }
                        else
                        {
                            ticketUseFlg = false;
                        }
                    }
                    else
                    if( gachaInfoData.results.gacha_data[ selectId ].use_daiya != null )
                    {
                        ticketUseFlg = false;
                    }

                    //詳細情報
                    if( gachaInfoData.results.gacha_data[ selectId ].shousaijouhou != null )
                    {
                        // The detail and rate buttons are only turned on here; turning them off
                        // happens in ObjectSlideButtonRun while sliding.
                        SetShousaiButtonUse( true );
                    }

                    //提供割合
                    if( gachaInfoData.results.gacha_data[ selectId ].teikyou != null )
                    {
                        SetTeikyouButtonUse( true );
                    }
                }
            }
        }
    }

    public      void            SetShousaiButtonUse( bool set_use )
    {
        // Forwards the state only when it differs from the last one, so calling this every frame
        // costs nothing extra.
        if( shousaiButtonUseFlg != set_use )
        {
            shousaiButtonUseFlg= set_use;
            if( buttonShousai != null )
            {
                buttonShousai.OnSetUseFlg( set_use );
            }
        }
    }

    public      void            SetTeikyouButtonUse( bool set_use )
    {
        if( teikyouButtonUseFlg != set_use )
        {
            teikyouButtonUseFlg= set_use;
            if( buttonTeikyou != null )
            {
                buttonTeikyou.OnSetUseFlg( set_use );
            }
        }
    }

    public      void            SetDispBackgroundObj( bool set_active )
    {
        if( backgroungObj != null )
        {
            backgroungObj.SetActive( set_active );
        }
    }

    public      void            SetBackgroundImg( int index_id )
    {
        // Ignores indices beyond the sprite table and objects without an Image.
        if( backgroungObj != null && backgroundSprTbl != null && backgroundSprTbl.Length > index_id )
        {
            Image   img= backgroungObj.GetComponent<Image>();
            if( img != null )
            {
                img.sprite= backgroundSprTbl[ index_id ];
            }
        }
    }

    //FSM外から飛ばす奴
    public void OpenGachaOne()
    {
        // These public entry points only fire events on this object's FSM; the FSM decides what
        // runs next.
        TransitionFSM( "SWITCH_1" );
    }

    //FSM外から飛ばす奴
    public void OpenGachaTen()
    {
        TransitionFSM( "SWITCH_2" );
    }

    //FSM外から飛ばす奴
    public void CheckGachaOne()
    {
        // Argument 0 prices a single draw and 1 a ten-draw.
        OnCheckDaiyaPopup( 0 );
    }

    //FSM外から飛ばす奴
    public void CheckGachaTen()
    {
        OnCheckDaiyaPopup( 1 );
    }

    /// <summary>
    /// Prices the selected gacha, sets the draw count, checks box capacity and funds, and opens the
    /// matching popup. It fires SWITCH_5 on diamond shortage and TRANSITION otherwise, then sets
    /// subMode to MODE_GACHA.
    /// </summary>
    public  void        OnCheckDaiyaPopup( int type )
    {
        //使用数判定
        shouhiPoint = 0;
        if( gachaInfoData != null )
        {
            // With a usable ticket, player types read the player ticket price and manager types
            // the manager ticket price; the free-point type still uses free points.
            if( ticketUseFlg == true )
            {
                if( gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_BEGI_SENSHU || gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_SENSHU )
                {
                    // The single price is read first and a ten-draw overrides it. E.g. prices 1
                    // and 10 give 10 for type 1. A ten-draw reads ten.count without a null check
                    // on ten.
                    if( gachaInfoData.results.gacha_data[ selectId ].use_sticket.one != null )
                    {
                        shouhiPoint = gachaInfoData.results.gacha_data[ selectId ].use_sticket.one.count;
                    }

                    if( type == 1 )
                    {
                        shouhiPoint = gachaInfoData.results.gacha_data[ selectId ].use_sticket.ten.count;
                    }

                    // Records that the exec request and the balance update must use player
                    // tickets.
                    gachaUseItem= GACHA_USEITEM_STICKET;
                }
                else
                if( gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_BEGI_MANAGER || gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_MANAGER )
                {
                    if( gachaInfoData.results.gacha_data[ selectId ].use_mticket.one != null )
                    {
                        shouhiPoint = gachaInfoData.results.gacha_data[ selectId ].use_mticket.one.count;
                    }

                    if( type == 1 )
                    {
                        shouhiPoint = gachaInfoData.results.gacha_data[ selectId ].use_mticket.ten.count;
                    }

                    gachaUseItem= GACHA_USEITEM_MTICKET;
                }
                else
                if( gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_FRIEND )
                {
                    // Free-point gachas take their price from use_fp whether or not a ticket is
                    // usable. gachaUseItem becomes FP only when the popup finds the balance
                    // sufficient.
                    if( gachaInfoData.results.gacha_data[ selectId ].use_fp.one != null )
                    {
                        shouhiPoint = gachaInfoData.results.gacha_data[ selectId ].use_fp.one.count;
                    }

                    if( type == 1 )
                    {
                        shouhiPoint = gachaInfoData.results.gacha_data[ selectId ].use_fp.ten.count;
                    }
                }
            }
            else
            {
                if( gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_FRIEND )
                {
                    if( gachaInfoData.results.gacha_data[ selectId ].use_fp.one != null )
                    {
                        shouhiPoint = gachaInfoData.results.gacha_data[ selectId ].use_fp.one.count;
                    }

                    if( type == 1 )
                    {
                        shouhiPoint = gachaInfoData.results.gacha_data[ selectId ].use_fp.ten.count;
                    }
                }
                else
                {
                    // Without tickets, every non-free type is priced in diamonds.
                    if( gachaInfoData.results.gacha_data[ selectId ].use_daiya.one != null )
                    {
                        shouhiPoint = gachaInfoData.results.gacha_data[ selectId ].use_daiya.one.count;
                    }

                    if( type == 1 )
                    {
                        shouhiPoint = gachaInfoData.results.gacha_data[ selectId ].use_daiya.ten.count;
                    }
                }
            }
        }

        //消費数が無いときは何もしない
        if( shouhiPoint == 0 )
        {
            // A zero price ends here with no popup, no FSM event and subMode unchanged.
            return;
        }

        //引く回数の設定
        if( type == 0 )
        {
            // Sets the expected draw count; GachaExecConnectSuccess later replaces it with the
            // number the server returned.
            gachaIndexMax= 1;
            gachaExecType= GACHA_EXEC_ONE;
        }
        else
        if( type == 1 )
        {
            gachaIndexMax= 10;
            gachaExecType= GACHA_EXEC_MULTI;
        }

        //所持数判定用パラメータ取得
        int daiyaPoint = cSystem.PrefMgr.UserData.Daiya;
        // Local balances, compared with the price below.
        int fpPoint = cSystem.PrefMgr.UserData.Fp;

        // Set only on diamond shortage, which sends the FSM to SWITCH_5 instead of TRANSITION.
        bool isErrorPopup = false;
        // All popup work needs the confirm popup and the gacha data; without them only the FSM
        // event below is fired.
        if ( pGachaPopup != null && gachaInfoData != null )
        {
            string lbl = string.Empty;
            string text2 = string.Empty;
            string text3 = string.Empty;

            // Popup title by entry type; the capacity case below replaces it.
            if ( gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_BEGI_SENSHU || gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_SENSHU )
            {
                lbl = "選手ガチャ";
            }
            else if( gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_BEGI_MANAGER || gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_MANAGER )
            {
                lbl = "マネージャーガチャ";
            }
            else if ( gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_FRIEND )
            {
                lbl = "フリーガチャ";
            }

            //枠数判定
            bool default_over = false;
            // Capacity check against the box tables for gachaType. E.g. a player limit of 100 with
            // 100 stored players blocks the draw, and so does a nonzero over flag from the last
            // exec.
            bool senshu_over = false;
            bool manager_over = false;
            if ( gachaType == GACHA_TYPE_SENSHU || gachaType == GACHA_TYPE_BEGI_SENSHU )
            {
                if( cGlobalData.cardcharactor_max <= cGlobalData.boxCharDataTbl.Count || ballplayer_over_flag != 0 )
                {
                    default_over = true;
                    senshu_over = true;
                }
            }
            else if( gachaType == GACHA_TYPE_MANAGER || gachaType == GACHA_TYPE_BEGI_MANAGER )
            {
                if( cGlobalData.cardmanager_max <= cGlobalData.boxManagerDataTbl.Count || manager_over_flag != 0 )
                {
                    default_over = true;
                    manager_over = true;
                }
            }
            else
            if( gachaType == GACHA_TYPE_FRIEND )
            {
                // The free-point gacha can yield either kind, so player space is checked first and
                // manager space only when players fit.
                if( cGlobalData.cardcharactor_max <= cGlobalData.boxCharDataTbl.Count || ballplayer_over_flag != 0 )
                {
                    default_over = true;
                    senshu_over = true;
                }
                else
                if( cGlobalData.cardmanager_max <= cGlobalData.boxManagerDataTbl.Count || manager_over_flag != 0 )
                {
                    default_over = true;
                    manager_over = true;
                }
            }

            // On a full box the capacity popup shows the matching button group. Listeners are
            // removed before new ones are added, so reopening the popup does not stack callbacks.
            if( default_over == true )
            {
                if( senshu_over == true )
                {
                    lbl = "選手枠がいっぱいです";
                    text2 = "選手がオーバーしています。\nガチャを回すことができません。";

                    if ( pSenshuWakuObj != null )       { pSenshuWakuObj.SetActive( true ); }
                    if ( pManagerWakuObj != null )      { pManagerWakuObj.SetActive( false ); }

                    if ( pSenshuWakuButton != null )
                    {
                        pSenshuWakuButton.onClick.RemoveAllListeners();
                        // These buttons set the lobby FSM variable AllocationSwitcher and fire a
                        // SWITCH event on the lobby; the lobby FSM decides the target screen.
                        pSenshuWakuButton.onClick.AddListener(() =>
                        {
                            if ( pSceneLobby != null )
                            {
                                pSceneLobby.SetItemBuy( 1 );
                                pSceneLobby.SetValueFSM( "AllocationSwitcher", 3 );
                                pSceneLobby.TransitionFSM( "SWITCH_1" );
                            }
                        });
                    }

                    if ( pSenshuSidouButton != null )
                    {
                        pSenshuSidouButton.onClick.RemoveAllListeners();
                        pSenshuSidouButton.onClick.AddListener(() =>
                        {
                            if ( pSceneLobby != null )
                            {
                                pSceneLobby.SetValueFSM( "AllocationSwitcher", 11 );
                                pSceneLobby.TransitionFSM( "SWITCH_2" );
                            }
                        });
                    }

                    if ( pSenshuTenbuButton != null )
                    {
                        pSenshuTenbuButton.onClick.RemoveAllListeners();
                        pSenshuTenbuButton.onClick.AddListener(() =>
                        {
                            if ( pSceneLobby != null )
                            {
                                pSceneLobby.SetValueFSM( "AllocationSwitcher", 11 );
                                pSceneLobby.TransitionFSM( "SWITCH_3" );
                            }
                        });
                    }
                }

                if( manager_over == true )
                {
                    lbl = "マネージャー枠がいっぱいです";
                    text2 = "マネージャーがオーバーしています。\nガチャを回すことができません。";

                    if ( pSenshuWakuObj != null )       { pSenshuWakuObj.SetActive( false ); }
                    if ( pManagerWakuObj != null )      { pManagerWakuObj.SetActive( true ); }

                    if ( pManagerWakuButton != null )
                    {
                        pManagerWakuButton.onClick.RemoveAllListeners();
                        pManagerWakuButton.onClick.AddListener(() =>
                        {
                            if ( pSceneLobby != null )
                            {
                                pSceneLobby.SetItemBuy( 1 );
                                pSceneLobby.SetValueFSM( "AllocationSwitcher", 3 );
                                pSceneLobby.TransitionFSM( "SWITCH_1" );
                            }
                        });
                    }

                    if ( pManagerTenbuButton != null )
                    {
                        pManagerTenbuButton.onClick.RemoveAllListeners();
                        pManagerTenbuButton.onClick.AddListener(() =>
                        {
                            if ( pSceneLobby != null )
                            {
                                pSceneLobby.SetValueFSM( "AllocationSwitcher", 11 );
                                pSceneLobby.TransitionFSM( "SWITCH_3" );
                            }
                        });
                    }
                }

                // The capacity popup gets the message and an OK that returns through
                // OnGachaCancel; the draw cannot proceed from here.
                pWakuErrorPopup.SetPopupText2( text2 );

                pWakuErrorPopup.OnPopupOpenOK( lbl, OnGachaCancel );
            }
            else
            if( gachaType == GACHA_TYPE_FRIEND )
            {
                // Free points are compared with the price. E.g. 250 held against a price of 200
                // gives the confirm popup; 150 gives an OK-only shortage popup.
                if( fpPoint - shouhiPoint >= 0 )
                {
                    text2 = "フリーptを <color=#e60000>" + shouhiPoint + "</color> 使用して\n";
                    text2 += "フリーガチャを引きますか？";

                    text3 = "所持フリーpt： <color=#e60000>" + fpPoint + "</color> fp";

                    pGachaPopup.OnPopupOpenOKCancel( lbl, OnGachaCancel,OnGachaPlayConnect );

                    // FP becomes the draw currency only on the affordable path.
                    gachaUseItem = GACHA_USEITEM_FP;
                }
                else
                {
                    text2 = "フリーptが足りません。";
                    text3 = "所持フリーpt： <color=#e60000>" + fpPoint + "</color> fp";

                    pGachaPopup.OnPopupOpenOK( lbl, OnGachaCancel );
                }
            }
            else
            if( ticketUseFlg == true )
            {
                // The ticket balance works the same way: enough tickets open an OK/Cancel confirm
                // whose OK calls OnGachaPlayConnect, and too few open an OK-only notice.
                if( ticketCount - shouhiPoint >= 0 )
                {
                    if( gachaType == GACHA_TYPE_MANAGER || gachaType == GACHA_TYPE_BEGI_MANAGER )
                    {
                        text2 = "マネージャーガチャチケットを <color=#e60000>" + shouhiPoint + "</color> 枚使用して\n";
                        text2 += "マネージャーガチャを引きますか？";

                        text3 = "マネージャーガチャチケット： <color=#e60000>" + ticketCount + "</color> 枚";

                        gachaUseItem= GACHA_USEITEM_MTICKET;
                    }
                    else
                    if( gachaType == GACHA_TYPE_SENSHU || gachaType == GACHA_TYPE_BEGI_SENSHU )
                    {
                        text2 = "選手ガチャチケットを <color=#e60000>" + shouhiPoint + "</color> 枚使用して\n";
                        text2 += "選手ガチャを引きますか？";

                        text3 = "選手ガチャチケット： <color=#e60000>" + ticketCount + "</color> 枚";

                        gachaUseItem= GACHA_USEITEM_STICKET;
                    }

                    pGachaPopup.OnPopupOpenOKCancel( lbl, OnGachaCancel,OnGachaPlayConnect );
                }
                else
                {
                    if( gachaType == GACHA_TYPE_MANAGER || gachaType == GACHA_TYPE_BEGI_MANAGER )
                    {
                        text2 = "マネージャーガチャチケットが足りません";
                        text3 = "マネージャーガチャチケット： <color=#e60000>" + ticketCount + "</color> 枚";
                    }
                    else
                    if( gachaType == GACHA_TYPE_SENSHU || gachaType == GACHA_TYPE_BEGI_SENSHU )
                    {
                        text2 = "選手ガチャチケットが足りません。";
                        text3 = "選手ガチャチケット： <color=#e60000>" + ticketCount + "</color> 枚";
                    }

                    pGachaPopup.OnPopupOpenOK( lbl, OnGachaCancel );
                }
            }
            else
            if( daiyaPoint - shouhiPoint >= 0 )
            {
                // Diamond path: the confirm text names the price and gacha kind, and the currency
                // is set to diamonds.
                text2 = "ダイヤを <color=#e60000>" + shouhiPoint + "</color> 個使用して\n";
                if( gachaType == GACHA_TYPE_MANAGER || gachaType == GACHA_TYPE_BEGI_MANAGER )
                {
                    text2 += "マネージャーガチャを引きますか？";
                }
                else
                if( gachaType == GACHA_TYPE_SENSHU || gachaType == GACHA_TYPE_BEGI_SENSHU )
                {
                    text2 += "選手ガチャを引きますか？";
                }

                text3 = "所持ダイヤ： <color=#e60000>" + daiyaPoint + "</color> 個";

                gachaUseItem= GACHA_USEITEM_DAIYA;

                pGachaPopup.OnPopupOpenOKCancel( lbl, OnGachaCancel,OnGachaPlayConnect );

                // In a tutorial, opening the diamond confirm reports step 1 to the lobby.
                if( tutorialFlg != 0 && pSceneLobby != null )
                {
                    pSceneLobby.OnTutorialSinkou( 1 ); 
                }
            }
            else
            {
                // Diamond shortage uses its own popup, whose button fires TRANSITION here and
                // sends the lobby FSM to another screen.
                lbl = "ダイヤ不足";

                pDaiyaErrorPopup.OnPopupOpenOK( lbl, OnGachaCancel );
                if ( pDaiyaErrorButton != null )
                {
                    // The previous listener is removed first so the button fires one set of
                    // transitions.
                    pDaiyaErrorButton.onClick.RemoveAllListeners();
                    pDaiyaErrorButton.onClick.AddListener(() =>
                    {
                        TransitionFSM( "TRANSITION" );
                        if ( pSceneLobby != null )
                        {
                            pSceneLobby.SetValueFSM( "AllocationSwitcher", 3 );
                            pSceneLobby.TransitionFSM( "SWITCH_4" );
                        }
                    });
                }

                isErrorPopup = true;
            }

            // Body texts go only to the confirm popup; the capacity case has already filled the
            // error popup.
            if( default_over == false )
            {
                pGachaPopup.SetPopupText2( text2 );
                pGachaPopup.SetPopupText3( text3 );
            }
        }

        // SWITCH_5 answers the FSM for diamond shortage and TRANSITION for every other outcome.
        if ( isErrorPopup == true )     { TransitionFSM( "SWITCH_5" ); }    //FSMを返答（ダイヤ不足の時）
        else                            { TransitionFSM( "TRANSITION" ); }  //FSMを返答

        subMode = MODE_GACHA;
    }

    /// <summary>
    /// Cancel callback for the popups: sends BACK and returns to normal mode so sliding resumes.
    /// </summary>
    public void OnGachaCancel()
    {
        TransitionFSM( "BACK" );
        subMode = MODE_NOMAL;
    }

    //FSM外から飛ばす奴
    public void OnItemShopGo()
    {
        // Sends BACK and sets the finished mode, in which Update does no plate work.
        TransitionFSM( "BACK" );
        subMode = MODE_FINISHED;
    }

    /// <summary>
    /// OK callback of the confirm popups: fires GOTO and marks the connection phase.
    /// </summary>
    public void OnGachaPlayConnect()
    {
        TransitionFSM( "GOTO" );
        subMode= MODE_GACHA_CONNECT;
    }

    /// <summary>
    /// Entry point for the FSM to send the exec request.
    /// </summary>
    public void OnGachaPlay()
    {
        GachaExecConnectStart();
    }

    /// <summary>
    /// Prepares the reveal. It picks the effect pattern from the best rarity among the results,
    /// configures each stage's children, hides every stage except the first, switches the BGM and
    /// hides the face plates. gachaIndex restarts at 0 here.
    /// </summary>
    public void OnPlayGachaAnimeStart()
    {
        gachaAnimeSinkou = GACHA_ANIME_START;
        gachaAnimeCnt = 0;
        gachaIndex = 0;

        // These starting flags are overwritten by the rarity switch below for rare numbers 0 to 4.
        gachaEffectType = 0;
        gachaEffectType = GACHA_EFFECT_TYPE_TODOKE_W;
        gachaEffectType |= GACHA_EFFECT_TYPE_DOOR_NML;
        gachaEffectType |= GACHA_EFFECT_TYPE_FLASH_R;

        int rareMaxNo = 0;
        // Finds the highest rarity number in the results; the effect table row and the flash type
        // both depend on it.
        foreach (TestGachaData testGachaData in testGachaDataList)
        {
            string rare = testGachaData.GetRare();
            if (cGlobalData.GetRareNo(rare) > rareMaxNo)
            {
                rareMaxNo = cGlobalData.GetRareNo(rare);
            }
        }

        // A single weight of 100 is used when no table row exists, which always rolls pattern 0.
        int[] setPercentage = { 100 };
        if (effectPercentage != null && effectPercentage.param.Count > rareMaxNo)
        {
            setPercentage = effectPercentage.param[rareMaxNo].percentage;
        }

        // Rare numbers 0 to 2 use the R flash, 3 the SSR flash and 4 the UR flash, replacing all
        // earlier flags. Any other number keeps the starting flags.
        switch(rareMaxNo)
        {
        case 0:
        case 1:
        case 2:
            gachaEffectType = GACHA_EFFECT_TYPE_FLASH_R;
            break;
        case 3:
            gachaEffectType = GACHA_EFFECT_TYPE_FLASH_SSR;
            break;
        case 4:
            gachaEffectType = GACHA_EFFECT_TYPE_FLASH_UR;
            break;
        }

        //    効果リスト
        //①白色の「届出」演出
        //②金色の「届出」演出
        //③光の集まる演出
        //④扉が開く演出
        //⑤扉が派手に開く演出

        int max = 0;
        // Weighted roll over the row's weights. Integer Random.Range excludes max, so workInt
        // falls in [0, max). E.g. weights {50, 30, 20} with workInt 65 pass 50, stop at 80 and
        // give pattern 1.
        foreach (int val in setPercentage)
        {
            max += val;
        }

        int workInt = UnityEngine.Random.Range(0, max);

        int nowcnt = 0;
        int offsetcnt = 0;

        for (int i = 0; i < setPercentage.Length; i++)
        {
            nowcnt += setPercentage[i];

            if (workInt < nowcnt)
            {
                break;
            }

            offsetcnt++;
        }

        // The pattern number's bits choose effects: bit 0 gold over white glow, bit 1 adds the
        // glow stage, bit 2 uses the broken door instead of the normal one. E.g. pattern 5 gives
        // gold, no glow and the broken door.
        if ((offsetcnt & 1) != 0)
        {
            gachaEffectType |= GACHA_EFFECT_TYPE_TODOKE_G;
        }
        else
        {
            gachaEffectType |= GACHA_EFFECT_TYPE_TODOKE_W;
        }

        if ((offsetcnt & 2) != 0)
        {
            gachaEffectType |= GACHA_EFFECT_TYPE_KOTYOU;
        }

        if ((offsetcnt & 4) != 0)
        {
            gachaEffectType |= GACHA_EFFECT_TYPE_DOOR_BRK;
        }
        else
        {
            gachaEffectType |= GACHA_EFFECT_TYPE_DOOR_NML;
        }

        // Starting values for the previous-result fields. The first OnPlayGachaAnimeResult call
        // hides objects by these names before it loads result 0.
        gachaRare = "R";
        gachaPosition = 10;
        gachaKind = 1;
        gachaNewFlg = 0;

        // Rank 3 or higher switches each stage to its alternate "b" background. The loops below
        // walk the direct children of each stage and set them by name.
        int     isOld= 0;
        if( cSystem.PrefMgr.UserData.Rank >= 3 )
        {
            isOld= 1;
        }

        //アニメの演出判定
        foreach (Transform work in pAnimeObjStart.transform)
        {
            //背景
            if (work.name.Equals("Kc_bg01"))
            {
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
            if (work.name.Equals("Kc_bg01b"))
            {
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(false);
                }
                else
                {
                    work.gameObject.SetActive(true);
                }
            }

            //輝きエフェクト
            if( work.name.Equals( "Kc_R02_start" ) )
            {
                // The glow mesh takes the white or gold material to match the rolled flags; the
                // loop and tap stages repeat this for their own glow meshes.
                Transform cobj= work.FindChild( "Kc_R02_01/t001/Point003/p1" );
                if( cobj != null )
                {
                    MeshRenderer    meshRenderer = cobj.GetComponent<MeshRenderer>();
                    if( meshRenderer != null && todokedeMaterial != null )
                    {
                        //効果
                        if( ( gachaEffectType & GACHA_EFFECT_TYPE_TODOKE_W ) != 0 )
                        {
                            meshRenderer.material= todokedeMaterial[ 0 ];
                        }
                        else
                        if( ( gachaEffectType & GACHA_EFFECT_TYPE_TODOKE_G ) != 0 )
                        {
                            meshRenderer.material= todokedeMaterial[ 1 ];
                        }

                        //シェーダー再設定（サーバーと端末で表示がおかしくなる時があるので毎回初期化）
                        if( meshRenderer.materials != null )
                        {
                            foreach( Material setMat in meshRenderer.materials )
                            {
                                if( setMat && setMat.shader )
                                {
                                    // Looking the shader up by its own name swaps in the shader
                                    // Shader.Find returns at runtime, for each material on the
                                    // renderer.
                                    setMat.shader= Shader.Find( setMat.shader.name );
                                }
                            }
                        }
                    }
                }
            }
        }

        // Loop stage: background, glow material, and particles. The normal particle set goes with
        // the white glow and the other set with gold.
        foreach (Transform work in pAnimeObjLoop.transform)
        {
            //背景
            if (work.name.Equals("Kc_bg01"))
            {
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
            if (work.name.Equals("Kc_bg01b"))
            {
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(false);
                }
                else
                {
                    work.gameObject.SetActive(true);
                }
            }

            //輝きエフェクト
            if ( work.name.Equals( "Kc_R02_loop" ) )
            {
                Transform   cobj= work.FindChild( "Kc_R02_01/t001/Point003/p1" );
                if( cobj != null )
                {
                    MeshRenderer    meshRenderer = cobj.GetComponent<MeshRenderer>();
                    if( meshRenderer != null && todokedeMaterial != null )
                    {
                        //効果
                        if( ( gachaEffectType & GACHA_EFFECT_TYPE_TODOKE_W ) != 0 )
                        {
                            meshRenderer.material= todokedeMaterial[ 0 ];
                        }
                        else
                        if( ( gachaEffectType & GACHA_EFFECT_TYPE_TODOKE_G ) != 0 )
                        {
                            meshRenderer.material= todokedeMaterial[ 1 ];
                        }

                        //シェーダー再設定（サーバーと端末で表示がおかしくなる時があるので毎回初期化）
                        if( meshRenderer.materials != null )
                        {
                            foreach( Material setMat in meshRenderer.materials )
                            {
                                if( setMat && setMat.shader )
                                {
                                    setMat.shader= Shader.Find( setMat.shader.name );
                                }
                            }
                        }
                    }
                }
            }

            if (work.name.Equals("Kc_r01_loop_Particle"))
            {
                if ((gachaEffectType & GACHA_EFFECT_TYPE_TODOKE_W) != 0)
                {
                    work.gameObject.SetActive(true);
                }
                else if ((gachaEffectType & GACHA_EFFECT_TYPE_TODOKE_G) != 0)
                {
                    work.gameObject.SetActive(false);
                }
            }
            if (work.name.Equals("Kc_r01_loop_Particle_ur"))
            {
                if ((gachaEffectType & GACHA_EFFECT_TYPE_TODOKE_W) != 0)
                {
                    work.gameObject.SetActive(false);
                }
                else if ((gachaEffectType & GACHA_EFFECT_TYPE_TODOKE_G) != 0)
                {
                    work.gameObject.SetActive(true);
                }
            }
        }

        // Tap stage: background and glow material, chosen in the same way as in the earlier
        // stages.
        foreach (Transform work in pAnimeObjTap.transform)
        {
            //背景
            if (work.name.Equals("Kc_bg01"))
            {
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
            if (work.name.Equals("Kc_bg01b"))
            {
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(false);
                }
                else
                {
                    work.gameObject.SetActive(true);
                }
            }

            //輝きエフェクト
            if( work.name.Equals( "Kc_R02_tap" ) )
            {
                Transform   cobj= work.FindChild( "Kc_R02_01/t001/Point003/p1" );
                if( cobj != null )
                {
                    MeshRenderer    meshRenderer = cobj.GetComponent<MeshRenderer>();
                    if( meshRenderer != null && todokedeMaterial != null )
                    {
                        //効果
                        if( ( gachaEffectType & GACHA_EFFECT_TYPE_TODOKE_W ) != 0 )
                        {
                            meshRenderer.material= todokedeMaterial[ 0 ];
                        }
                        else
                        if( ( gachaEffectType & GACHA_EFFECT_TYPE_TODOKE_G ) != 0 )
                        {
                            meshRenderer.material= todokedeMaterial[ 1 ];
                        }

                        //シェーダー再設定（サーバーと端末で表示がおかしくなる時があるので毎回初期化）
                        if( meshRenderer.materials != null )
                        {
                            foreach( Material setMat in meshRenderer.materials )
                            {
                                if( setMat && setMat.shader )
                                {
                                    setMat.shader= Shader.Find( setMat.shader.name );
                                }
                            }
                        }
                    }
                }
            }
        }

        //中央の扉の演出セット
        foreach (Transform work in pAnimeObjOpen1.transform)
        {
            //背景
            if (work.name.Equals("Kc_bg01_open01"))
            {
                // Normal door stage: background, then one of three flash particle sets, matching
                // the flash bit chosen from rarity.
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
            if (work.name.Equals("Kc_bg01b_open01"))
            {
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(false);
                }
                else
                {
                    work.gameObject.SetActive(true);
                }
            }

            //中央の扉の光演出
            if (work.name.Equals("Kc_open1_Particle_R"))
            {
                // Each flash particle is on only when its bit is set, so for rare numbers 0 to 4
                // one set is visible.
                if ((gachaEffectType & GACHA_EFFECT_TYPE_FLASH_R) != 0)
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
            if (work.name.Equals("Kc_open1_Particle_SSR"))
            {
                if ((gachaEffectType & GACHA_EFFECT_TYPE_FLASH_SSR) != 0)
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
            if (work.name.Equals("Kc_open1_Particle_UR"))
            {
                if ((gachaEffectType & GACHA_EFFECT_TYPE_FLASH_UR) != 0)
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
        }

        //中央の扉の演出セット
        foreach (Transform work in pAnimeObjOpen2.transform)
        {
            //背景
            if (work.name.Equals("Kc_bg01_open02"))
            {
                // Broken door stage: background and the SSR or UR flash; it has no R particle set.
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
            if (work.name.Equals("Kc_bg01b_open02"))
            {
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(false);
                }
                else
                {
                    work.gameObject.SetActive(true);
                }
            }

            //中央の扉の光演出
            if (work.name.Equals("Kc_open2_Particle_SSR"))
            {
                if ((gachaEffectType & GACHA_EFFECT_TYPE_FLASH_SSR) != 0)
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
            if (work.name.Equals("Kc_open2_Particle_UR"))
            {
                if ((gachaEffectType & GACHA_EFFECT_TYPE_FLASH_UR) != 0)
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
        }

        // Result stage: caches the NEW and UR text objects, turns off every rarity, kind and
        // position root, and takes the manager and item material instances. Each result then turns
        // on only its own objects.
        foreach (Transform work in pAnimeObjResult.transform)
        {
            //背景
            if (work.name.Equals("Kc_bg02"))
            {
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(true);
                }
                else
                {
                    work.gameObject.SetActive(false);
                }
            }
            if (work.name.Equals("Kc_bg02b"))
            {
                if( isOld == 0 )
                {
                    work.gameObject.SetActive(false);
                }
                else
                {
                    work.gameObject.SetActive(true);
                }
            }

            if (work.name.Equals("Kc_txt_new"))
            {
                animeNewObj = work.gameObject;
            }

            // The UR root is visited twice: this block caches its text and hides its particles,
            // and a later check hides the root itself.
            if (work.name.Equals("UR"))
            {
                Transform   cobj= work.FindChild( "Kc_txt_UR_b" );
                if( cobj != null )
                {
                    animeUrEffectObj = cobj.gameObject;
                }

                cobj = work.FindChild( "Kc_result_pacticle_UR" );
                if( cobj != null )
                {
                    cobj.gameObject.SetActive( false );
                }

                cobj = work.FindChild( "Kc_result_pacticle_UR2" );
                if( cobj != null )
                {
                    cobj.gameObject.SetActive( false );
                }
            }
            if (work.name.Equals("N"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("R"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("SR"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("SSR"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("UR"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_manager"))
            {
                work.gameObject.SetActive(false);
                Transform   cobj= work.FindChild( "Kc_manager_01/Point004/manager_1" );
                if( cobj != null )
                {
                    MeshRenderer    meshRenderer = cobj.GetComponent<MeshRenderer>();
                    if( meshRenderer != null )
                    {
                        // Renderer.material returns this renderer's own instance, so texture swaps
                        // for managers do not touch the shared asset.
                        maneMaterial= meshRenderer.material;

                        //シェーダー再設定（サーバーと端末で表示がおかしくなる時があるので毎回初期化）
                        if( meshRenderer.materials != null )
                        {
                            foreach( Material setMat in meshRenderer.materials )
                            {
                                if( setMat && setMat.shader )
                                {
                                    setMat.shader= Shader.Find( setMat.shader.name );
                                }
                            }
                        }
                    }
                }
            }
            if (work.name.Equals("Kc_player"))
            {
                work.gameObject.SetActive(false);

                Transform   cobj= null;
                // Hides every existing model under the player holder; the result step destroys
                // them and loads a fresh model.
                cobj = work.FindChild( "KC_player_00/size_p/p00" );
                if (cobj != null)
                {
                    foreach (Transform workChild in cobj)
                    {
                        workChild.gameObject.SetActive(false);
                    }
                }
            }
            if (work.name.Equals("Kc_txt_manager"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_1st"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_2nd"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_3rd"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_catcher"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_center"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_left"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_pitcher"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_right"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_short"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_item"))
            {
                Transform   cobj= work.FindChild( "KC_item_00/Point039/i_a001" );
                if( cobj != null )
                {
                    MeshRenderer    meshRenderer = cobj.GetComponent<MeshRenderer>();
                    if( meshRenderer != null )
                    {
                        itemMaterial= meshRenderer.material;

                        //シェーダー再設定（サーバーと端末で表示がおかしくなる時があるので毎回初期化）
                        if( meshRenderer.materials != null )
                        {
                            foreach( Material setMat in meshRenderer.materials )
                            {
                                if( setMat && setMat.shader )
                                {
                                    setMat.shader= Shader.Find( setMat.shader.name );
                                }
                            }
                        }
                    }
                }

                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_coach"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_Gz"))
            {
                work.gameObject.SetActive(false);
            }
            if (work.name.Equals("Kc_txt_itm"))
            {
                work.gameObject.SetActive(false);
            }
        }

        //非表示
        if(pAnimeObjStart != null)
        {
            // Hides every stage and the NEW and UR extras, then shows only the start stage; its
            // animation events advance the steps from here.
            pAnimeObjStart.SetActive(false);
        }

        if(pAnimeObjLoop != null)
        {
            pAnimeObjLoop.SetActive(false);
        }

        if(pAnimeObjTap != null)
        {
            pAnimeObjTap.SetActive(false);
        }

        if(pAnimeObjKoutyo != null)
        {
            pAnimeObjKoutyo.SetActive(false);
        }

        if(pAnimeObjOpen1 != null)
        {
            pAnimeObjOpen1.SetActive(false);
        }

        if(pAnimeObjOpen2 != null)
        {
            pAnimeObjOpen2.SetActive(false);
        }

        if(pAnimeObjResult != null)
        {
            pAnimeObjResult.SetActive(false);
        }

        if(pAnimeObjWhite != null)
        {
            pAnimeObjWhite.SetActive(false);
        }

        if(animeNewObj != null)
        {
            animeNewObj.SetActive(false);
        }

        if(animeUrEffectObj != null)
        {
            animeUrEffectObj.SetActive(false);
        }

        //一つ目の奴を準備
        if(pAnimeObjStart != null)
        {
            pAnimeObjStart.SetActive(true);
        }

        //メインBGMが違う場合
        if( cSceneLobby.playBgmName != "JIN_021" )
        {
            // The reveal BGM starts only when a different track is playing, and the static name is
            // updated so later checks see it.
            cSystem.AudioMgr.PlayBGM( "Sound/Prefab/JIN_021", 0f, 0f );
            cSceneLobby.playBgmName= "JIN_021";
        }

        //背景を消す
        SetDispBackgroundObj( false );

        //選手、マネージャー設定
        if( facePlateObjTbl != null )
        {
            // Hides every summary plate and NEW icon; the reveal shows them one result at a time.
            for( int i = 0 ; i < facePlateObjTbl.Length ; i++ )
            {
                facePlateObjTbl[ i ].SetActive( false );
            }
        }

        if( facePlateNewIconTbl != null )
        {
            for( int i = 0 ; i < facePlateNewIconTbl.Length ; i++ )
            {
                facePlateNewIconTbl[ i ].SetActive( false );
            }
        }
    }

    //ループ待ち開始
    public void OnPlayGachaAnimeLoop()
    {
        // Moves from the start stage to the loop stage; Update then waits for a tap.
        gachaAnimeSinkou = GACHA_ANIME_LOOP;

        //一つ目の奴をオフ
        pAnimeObjStart.SetActive(false);

        //二つ目の奴を準備
        pAnimeObjLoop.SetActive(true);
    }

    //端末タッチ待ち
    public void OnPlayGachaAnimeTap()
    {
        // Tap stage with its sound; the stage's animation event moves on to the glow or the door.
        gachaAnimeSinkou = GACHA_ANIME_TAP;

        //二つ目の奴をオフ
        pAnimeObjLoop.SetActive(false);

        //三つ目の奴を準備
        pAnimeObjTap.SetActive(true);

        cSystem.AudioMgr.Play( "Sound/Prefab/SE_032", cAudioManager.eSoundType.SE, 0f, null );
    }

    //光り演出開始
    public void OnPlayGachaAnimeKotouOrOpen()
    {
        // The glow stage plays only when the pattern has the glow bit; otherwise the door opens at
        // once.
        if( ( gachaEffectType & GACHA_EFFECT_TYPE_KOTYOU ) != 0 )
        {
            OnPlayGachaAnimeKotyou();
        }
        else
        {
            OnPlayGachaAnimeOpen();
        }
    }

    //光り演出開始
    public void OnPlayGachaAnimeKotyou()
    {
        // Shows the glow stage over the tap stage; OnPlayGachaAnimeOpen hides both when the door
        // starts.
        gachaAnimeSinkou = GACHA_ANIME_KOTYOU;

        //四つ目の奴を準備
        pAnimeObjKoutyo.SetActive(true);

        cSystem.AudioMgr.Play( "Sound/Prefab/SE_035", cAudioManager.eSoundType.SE, 0f, null );
    }

    //扉開くまで待つ
    public void OnPlayGachaAnimeOpen()
    {
        //三つ目の奴をオフ
        if( pAnimeObjTap != null )
        {
            // Both earlier stages are hidden, which also covers a skip straight from the tap
            // stage.
            pAnimeObjTap.SetActive(false);
        }
        if( pAnimeObjKoutyo != null )
        {
            pAnimeObjKoutyo.SetActive(false);
        }

        // The normal door is checked first and the broken door second, each with its own step
        // number and sound.
        if( ( gachaEffectType & GACHA_EFFECT_TYPE_DOOR_NML ) != 0 )
        {
            gachaAnimeSinkou = GACHA_ANIME_OPEN1;

            //五つ目の奴を準備
            pAnimeObjOpen1.SetActive(true);

            cSystem.AudioMgr.Play( "Sound/Prefab/SE_033", cAudioManager.eSoundType.SE, 0f, null );
        }
        else
        if( ( gachaEffectType & GACHA_EFFECT_TYPE_DOOR_BRK ) != 0 )
        {
            gachaAnimeSinkou = GACHA_ANIME_OPEN2;

            //五つ目の奴を準備
            pAnimeObjOpen2.SetActive(true);

            cSystem.AudioMgr.Play( "Sound/Prefab/SE_036", cAudioManager.eSoundType.SE, 0f, null );
        }
    }

    //白飛び開始
    public void OnPlayGachaAnimeWhiteout()
    {
        // Whiteout starts from full transparency and caches the overlay Image that
        // UpdateGachaAnimeWhite fades.
        whiteAlpha= 0f;

        gachaAnimeSinkou = GACHA_ANIME_WHITEOUT;

        if ( pAnimeObjWhite != null )
        {
            pAnimeObjWhite.SetActive(true);
            whiteImg = pAnimeObjWhite.GetComponent<Image>();
        }

        if( whiteImg != null )
        {
            whiteImg.color= new Color(1f, 1f, 1f, whiteAlpha);
        }
    }

    public void UpdateGachaAnimeWhite()
    {
        // Adds 0.1 per frame. The shown alpha is clamped at 1 after about 10 frames, and the
        // counter moves to the result at 1.2, about 2 frames later, so the white holds briefly.
        whiteAlpha += 0.1f;

        if ( whiteImg != null )
        {
            float   alpha= whiteAlpha;
            if( alpha >= 1f ) { alpha= 1f; }

            whiteImg.color = new Color(1f, 1f, 1f, alpha);
        }

        if( whiteAlpha >= 1.2f )
        {
            GachaAnimeSinkouUpdate();
        }
    }

    //結果表示開始
    public void OnPlayGachaAnimeResult()
    {
        //前回の結果を消す
        if(pAnimeObjResult != null)
        {
            // Reveals the result at gachaIndex. It first hides the previous result's objects using
            // the stored rarity, kind and position, then loads, shows and announces the new one.
            // gachaIndex must be below the result count.
            pAnimeObjResult.SetActive(false);
        }

        // Hides the name plate; the result's own animation starts it again through
        // OnNameAnimeStart.
        InitNameAnime();

        Transform   cobj = null;
        string      setObj = string.Empty;

        //まずレアリティを見る
        setObj = string.Empty + gachaRare;
        // The rarity root is the child named by the rarity string, e.g. "SSR".
        if(pAnimeObjResult != null)
        {
            cobj = pAnimeObjResult.transform.FindChild(setObj);
        }

        if( cobj != null )
        {
            //非表示にして処理に分岐
            cobj.gameObject.SetActive( false );

            // The UR particle turned on last time depended on kind, so the same choice turns it
            // off.
            if (gachaRare == "UR")
            {
                if (gachaKind == 0)
                {
                    Transform   setCObj = cobj.FindChild("Kc_result_pacticle_UR2");
                    setCObj.gameObject.SetActive( false );
                }
                else
                {
                    Transform   setCObj = cobj.FindChild("Kc_result_pacticle_UR");
                    setCObj.gameObject.SetActive( false );
                }
            }
        }

        //次に選手・マネ・アイテム等の判定
        if (gachaKind == 0)
        {
            // The kind root of the previous result is hidden; for players every old model under
            // the holder is hidden too.
            setObj = "Kc_player";
        }
        else if (gachaKind == 1)
        {
            setObj = "Kc_manager";
        }
        else if ( gachaKind == 2 )
        {
            setObj = "Kc_item";
        }

        cobj= null;
        if(pAnimeObjResult != null)
        {
            cobj = pAnimeObjResult.transform.FindChild(setObj);
        }

        if( cobj != null )
        {
            //全部閉じて処理に分岐
            cobj.gameObject.SetActive( false );

            if( setObj == "Kc_player" )
            {
                Transform            cobj2= null;
                cobj2 = cobj.FindChild("KC_player_00/size_p/p00");
                if( cobj2 != null )
                {
                    foreach( Transform workChild in cobj2 )
                    {
                        workChild.gameObject.SetActive( false );
                    }
                }
            }
        }

        //ポジション表示の判定
        if (gachaPosition == 1)
        {
            // Maps the previous position code to its text object so it can be hidden; codes
            // outside 1 to 13 use the manager text.
            setObj = "Kc_txt_pitcher";
        }
        else if (gachaPosition == 2)
        {
            setObj = "Kc_txt_catcher";
        }
        else if (gachaPosition == 3)
        {
            setObj = "Kc_txt_1st";
        }
        else if (gachaPosition == 4)
        {
            setObj = "Kc_txt_2nd";
        }
        else if (gachaPosition == 5)
        {
            setObj = "Kc_txt_3rd";
        }
        else if (gachaPosition == 6)
        {
            setObj = "Kc_txt_short";
        }
        else if (gachaPosition == 7)
        {
            setObj = "Kc_txt_left";
        }
        else if (gachaPosition == 8)
        {
            setObj = "Kc_txt_center";
        }
        else if (gachaPosition == 9)
        {
            setObj = "Kc_txt_right";
        }
        else if (gachaPosition == 10)
        {
            setObj = "Kc_txt_manager";
        }
        else if (gachaPosition == 11)
        {
            setObj = "Kc_txt_coach";
        }
        else if (gachaPosition == 12)
        {
            setObj = "Kc_txt_Gz";
        }
        else if (gachaPosition == 13)
        {
            setObj = "Kc_txt_itm";
        }
        else
        {
            setObj = "Kc_txt_manager";
        }

        cobj = null;
        if(pAnimeObjResult != null)
        {
            cobj = pAnimeObjResult.transform.FindChild(setObj);
        }

        if (cobj != null)
        {
            //全部閉じる
            cobj.gameObject.SetActive( false );
        }

        //今回表示する結果のデータ取得
        gachaKind= testGachaDataList[ gachaIndex ].kind;
        // Loads this result's data; kind, rarity and position now describe the new result.
        gachaRare= testGachaDataList[ gachaIndex ].GetRare();
        gachaPosition= testGachaDataList[ gachaIndex ].GetPosition();

        cCharactorData.Parameta             senshuPara= null;
        cManagerCharData.Parameta           managerPara= null;
        int                                 itemId = -1;
        {
            // Player: fills the summary plate with rarity frame, rarity icon and face, shows the
            // rarity and detail button, and sets the NEW icon from newFlag.
            if( gachaKind == 0 )//== 選手
            {
                senshuPara= testGachaDataList[ gachaIndex ].GetSenshuPara();
                gachaNewFlg= testGachaDataList[ gachaIndex].newFlag;

                if( facePlateObjTbl != null && gachaIndex < facePlateObjTbl.Length )
                {
                    cFacePlate  workFace= facePlateObjTbl[ gachaIndex ].GetComponent<cFacePlate>();
                    if( workFace != null )
                    {
                        workFace.SetActiveSenshuIconObj( true );
                        workFace.SetActiveManagerIconObj( false );

                        if( pFChanger != null )
                        {
                            // The rare number picks both the plate frame and the icon from the
                            // sprite changer.
                            int     rareNo= cGlobalData.GetRareNo( gachaRare );

                            workFace.ChangeBaseImg( pFChanger.GetRarePlate( rareNo ) );
                            workFace.ChangeRarityImg( pFChanger.GetRareIcon( rareNo ) );
                        }

                        workFace.ChangeSenshuFaceImg( senshuPara );

                        Transform   setTran;

                        setTran= facePlateObjTbl[ gachaIndex ].transform.FindChild( "Rarity" );
                        if( setTran != null )
                        {
                            setTran.SafeSetActivate( true );
                        }

                        setTran= facePlateObjTbl[ gachaIndex ].transform.FindChild( "ButtonShousai" );
                        if( setTran != null )
                        {
                            setTran.SafeSetActivate( true );
                        }
                    }

                    // The plate at gachaIndex becomes visible, so the summary row fills in reveal
                    // order.
                    facePlateObjTbl[ gachaIndex ].SetActive( true );

                    if( facePlateNewIconTbl != null )
                    {
                        if ( gachaNewFlg == 1 )
                        {
                            facePlateNewIconTbl[ gachaIndex ].SetActive( true );
                        }
                        else
                        {
                            facePlateNewIconTbl[ gachaIndex ].SetActive( false );
                        }
                    }
                }

                // Full name for the name plate, family name first.
                gachaName= string.Empty + senshuPara.familyname + " " + senshuPara.name;
            }
            else
            if( gachaKind == 1 )//== マネ
            {
                // Manager: same plate setup with the manager icon, and the face comes from the
                // sprite changer.
                managerPara= testGachaDataList[ gachaIndex ].GetManagerPara();
                gachaNewFlg= testGachaDataList[ gachaIndex].newFlag;

                if( facePlateObjTbl != null && gachaIndex < facePlateObjTbl.Length )
                {
                    cFacePlate  workFace= facePlateObjTbl[ gachaIndex ].GetComponent<cFacePlate>();
                    if( workFace != null )
                    {
                        workFace.SetActiveSenshuIconObj( false );
                        workFace.SetActiveManagerIconObj( true );

                        if( pFChanger != null )
                        {
                            int     rareNo= cGlobalData.GetRareNo( managerPara.rare );

                            workFace.ChangeBaseImg( pFChanger.GetRarePlate( rareNo ) );
                            workFace.ChangeRarityImg( pFChanger.GetRareIcon( rareNo ) );

                            workFace.ChangeManagerFaceImg( pFChanger.GetManagerFaceIcon( managerPara ) );
                        }

                        Transform   setTran;

                        setTran= facePlateObjTbl[ gachaIndex ].transform.FindChild( "Rarity" );
                        if( setTran != null )
                        {
                            setTran.SafeSetActivate( true );
                        }

                        setTran= facePlateObjTbl[ gachaIndex ].transform.FindChild( "ButtonShousai" );
                        if( setTran != null )
                        {
                            setTran.SafeSetActivate( true );
                        }
                    }

                    facePlateObjTbl[ gachaIndex ].SetActive( true );

                    if( facePlateNewIconTbl != null )
                    {
                        if ( gachaNewFlg == 1 )
                        {
                            facePlateNewIconTbl[ gachaIndex ].SetActive( true );
                        }
                        else
                        {
                            facePlateNewIconTbl[ gachaIndex ].SetActive( false );
                        }
                    }
                }

                gachaName= string.Empty + managerPara.familyname + " " + managerPara.name;

                if( maneMaterial != null )
                {
                    int     setFuku= managerPara.fuku;
                    string  setKind= managerPara.kind;

                    if( managerTexDataList != null )
                    {
                        for( int k = 0 ; k < managerTexDataList.Length ; k++ )
                        {
                            // The manager mesh takes the texture loaded for the same kind and
                            // fuku. Without a break, the last matching slot wins.
                            if( managerTexDataList[k].kind.Equals( setKind ) && managerTexDataList[k].fuku == setFuku )
                            {
                                if( managerTexDataList[k].managerTex != null )
                                {
                                    maneMaterial.mainTexture= managerTexDataList[k].managerTex;
                                }
                            }
                        }
                    }
                }
            }
            else
            if( gachaKind == 2 )//== アイテム
            {
                // Item: the plate uses the item frame, the rarity comes from fixed ids, and the
                // name comes from the item database.
                itemId= testGachaDataList[ gachaIndex ].itemId;

                gachaName= string.Empty;
                if( facePlateObjTbl != null && gachaIndex < facePlateObjTbl.Length )
                {
                    cFacePlate  workFace= facePlateObjTbl[ gachaIndex ].GetComponent<cFacePlate>();
                    if( workFace != null )
                    {
                        workFace.SetActiveSenshuIconObj( false );
                        workFace.SetActiveManagerIconObj( true );

                        cServerConnectManager.cMasterItemInfo   itemInfo= cSystem.DatabaseMgr.GetItem( itemId );

                        if( pFChanger != null )
                        {
                            gachaRare= "R";
                            // Ids 20501 to 20504 give R, SR, SSR and UR; any other id stays R.
                            if( itemId == 20501 ) { gachaRare= "R"; }
                            if( itemId == 20502 ) { gachaRare= "SR"; }
                            if( itemId == 20503 ) { gachaRare= "SSR"; }
                            if( itemId == 20504 ) { gachaRare= "UR"; }

                            int     rareNo= cGlobalData.GetRareNo( gachaRare );

                            workFace.ChangeBaseImg( cItemData.LoadItemPlate() );
                            workFace.ChangeRarityImg( pFChanger.GetRareIcon( rareNo ) );

                            if( itemInfo != null && itemInfo.icon_resource != null )
                            {
                                workFace.ChangeManagerFaceImg( (cAssetBundleInfo)itemInfo.icon_resource.AssetBundleInfo );
                            }
                        }

                        if( itemInfo != null )
                        {
                            // Coach items use position 11, the SONOTA type 12 and all others 13,
                            // choosing Kc_txt_coach, Kc_txt_Gz or Kc_txt_itm below.
                            if( itemInfo.type == cItemDataBase.ITEM_TYPE_COACH ) { gachaPosition= 11; }
                            else
                            if( itemInfo.type == cItemDataBase.ITEM_TYPE_SONOTA ) { gachaPosition= 12; }
                            else { gachaPosition= 13; }

                            gachaName= itemInfo.name;
                        }

                        Transform   setTran;

                        setTran= facePlateObjTbl[ gachaIndex ].transform.FindChild( "Rarity" );
                        if( setTran != null )
                        {
                            // Items hide the rarity icon and the detail button, since
                            // OnPushGachaResultShousai has no item view.
                            setTran.SafeSetActivate( false );
                        }

                        setTran= facePlateObjTbl[ gachaIndex ].transform.FindChild( "ButtonShousai" );
                        if( setTran != null )
                        {
                            setTran.SafeSetActivate( false );
                        }
                    }

                    facePlateObjTbl[ gachaIndex ].SetActive( true );

                    if( facePlateNewIconTbl != null )
                    {
                        facePlateNewIconTbl[ gachaIndex ].SetActive( false );
                    }
                }

                if( itemMaterial != null && itemTexDataList != null )
                {
                    for( int w = 0 ; w < itemTexDataList.Length ; w++ )
                    {
                        // Matches the item mesh texture by item id, stored in fuku, and uses the
                        // first slot that has a texture.
                        if( itemTexDataList[w].fuku == itemId && itemTexDataList[w].managerTex != null )
                        {
                            itemMaterial.mainTexture= itemTexDataList[w].managerTex;
                            break;
                        }
                    }
                }
            }
        }

        //レアリティ→パターン分岐
        setObj = string.Empty + gachaRare;
        // Turns on the new rarity root; for UR the particle matching the kind is turned on as
        // well.
        if(pAnimeObjResult != null)
        {
            cobj = pAnimeObjResult.transform.FindChild(setObj);
        }

        if( cobj != null )
        {
            //該当のみ開く
            cobj.gameObject.SetActive( true );

            //演出
            if (gachaRare == "UR")
            {
                if (gachaKind == 0)
                {
                    Transform   setCObj = cobj.FindChild("Kc_result_pacticle_UR2");
                    setCObj.gameObject.SetActive( true );
                }
                else
                {
                    Transform   setCObj = cobj.FindChild("Kc_result_pacticle_UR");
                    setCObj.gameObject.SetActive( true );
                }
            }

            // The R text is hidden for positions 12 and above, i.e. non-coach items, and shown
            // otherwise.
            if (gachaRare == "R")
            {
                Transform   setCObj = cobj.FindChild("Kc_txt_R");
                if ( gachaPosition >= 12)
                {
                    if( setCObj != null )
                    {
                        setCObj.gameObject.SetActive(false);
                    }
                }
                else if( setCObj != null )
                {
                    setCObj.gameObject.SetActive(true);
                }
            }
        }

        //選手とかマネとかアイテムとか→パターン分岐
        if (gachaKind == 0 && senshuPara != null)
        {
            // Player models are set up only when a payload exists; gachaBody is kept from the
            // payload.
            setObj = "Kc_player";

            gachaBody = senshuPara.body;
        }
        else if (gachaKind == 1)//マネージャー
        {
            setObj = "Kc_manager";
        }
        else if (gachaKind == 2)//アイテム
        {
            setObj = "Kc_item";
        }

        cobj = null;
        if(pAnimeObjResult != null)
        {
            cobj = pAnimeObjResult.transform.FindChild(setObj);
        }

        if( cobj != null )
        {
            //該当のみ開く
            cobj.gameObject.SetActive( true );
            if (setObj == "Kc_player")
            {
                // Pitchers use the pitcher animator and hand setup; other positions take the
                // batter branch below.
                if( gachaPosition == 1 )//投手
                {
                    Transform    setCObj= null;

                    setCObj = cobj.FindChild("KC_player_00/size_p/p00");

                    foreach (Transform workChild in setCObj) {
                        // Destroy is deferred to the end of the frame, so the old models still
                        // exist while the new one is parented.
                        GameObject.DestroyObject( workChild.gameObject );
                    }
                    if (senshuPara != null && pModelLoad != null) {
                        pModelLoad.SetLogData();
                        GameObject obj = pModelLoad.Load (senshuPara);
                        if (obj != null) {
                            // Sets _Value1 to 0.05 on every material using the outline toon
                            // shader.
                            UnityEngine.Material[] materials = cExtensions.GetMaterialsByShaderName (obj, "MineTo/3D/単品/トゥーン(アウトライン)");
                            if (materials != null) {
                                foreach (UnityEngine.Material mate in materials) {
                                    if (mate) {
                                        mate.SetFloat ("_Value1", 0.05f);
                                    }
                                }
                            }
                            // The model is set up, parented under the holder, put on layer 8, and
                            // given unit scale and zero local position.
                            pModelLoad.SetUniformData (obj, 0);
                            obj.transform.parent = setCObj;
                            cCommonTools.SetLayerRecursively (obj, 8);
                            Vector3 setScale = obj.transform.localScale;
                            setScale.x = 1f;
                            setScale.y = 1f;
                            setScale.z = 1f;
                            obj.transform.localScale = setScale;
                            Vector3 setPos = obj.transform.localPosition;
                            setPos.x = 0f;
                            setPos.y = -0f;
                            setPos.z = -0f;
                            obj.transform.localPosition = setPos;
                            // setCObj now points at the new model, so the animator setup below
                            // targets it; if loading failed, the holder is used.
                            setCObj = obj.transform;
                        }
                    }

                    if (setCObj != null) {
                        Animator anim = setCObj.gameObject.GetComponent<Animator> ();
                        if (anim != null && animeCtrlP != null) {
                            anim.runtimeAnimatorController = animeCtrlP;
                        }
                        // Adds the cGachaAnimeEvent component to the animated object before
                        // activating it, then lets cMotionHandControl set up the hands for a
                        // pitcher.
                        setCObj.gameObject.AddComponent<cGachaAnimeEvent> ();
                        setCObj.gameObject.SetActive (true);
                        cMotionHandControl setControl = setCObj.gameObject.GetComponent<cMotionHandControl> ();
                        if (setControl != null) {
                            setControl.InitObject ();
                            setControl.SetPitcherObject ();
                        }
                    }
                }
                else//野手
                {
                    // Non-pitchers get the same model setup with the batter controller.
                    Transform    setCObj= null;

                    setCObj = cobj.FindChild("KC_player_00/size_p/p00");

                    foreach (Transform workChild in setCObj) {
                        GameObject.DestroyObject( workChild.gameObject );
                    }
                    if (senshuPara != null && pModelLoad != null) {
                        pModelLoad.SetLogData();
                        GameObject obj = pModelLoad.Load (senshuPara);
                        if (obj != null) {
                            UnityEngine.Material[] materials = cExtensions.GetMaterialsByShaderName (obj, "MineTo/3D/単品/トゥーン(アウトライン)");
                            if (materials != null) {
                                foreach (UnityEngine.Material mate in materials) {
                                    if (mate) {
                                        mate.SetFloat ("_Value1", 0.05f);
                                    }
                                }
                            }
                            pModelLoad.SetUniformData (obj, 0);
                            obj.transform.parent = setCObj;
                            cCommonTools.SetLayerRecursively (obj, 8);
                            Vector3 setScale = obj.transform.localScale;
                            setScale.x = 1f;
                            setScale.y = 1f;
                            setScale.z = 1f;
                            obj.transform.localScale = setScale;
                            Vector3 setPos = obj.transform.localPosition;
                            setPos.x = 0f;
                            setPos.y = 0f;
                            setPos.z = 0f;
                            obj.transform.localPosition = setPos;
                            setCObj = obj.transform;
                        }
                    }

                    if (setCObj != null) {
                        Animator anim = setCObj.gameObject.GetComponent<Animator> ();
                        if (anim != null && animeCtrlB != null) {
                            anim.runtimeAnimatorController = animeCtrlB;
                        }
                        setCObj.gameObject.AddComponent<cGachaAnimeEvent> ();
                        setCObj.gameObject.SetActive (true);
                        cMotionHandControl setControl = setCObj.gameObject.GetComponent<cMotionHandControl> ();
                        if (setControl != null) {
                            setControl.InitObject ();
                            if (gachaPosition == 2) {
                                setControl.SetBatterObject ();
                            } else {
                                setControl.SetBatterObject ();
                            }
                        }
                    }
                }
            }
        }

        //ポジション表示の判定
        if (gachaPosition == 1)
        {
            // Position text for the new result, using the same code table as the hide step above.
            setObj = "Kc_txt_pitcher";
        }
        else if (gachaPosition == 2)
        {
            setObj = "Kc_txt_catcher";
        }
        else if (gachaPosition == 3)
        {
            setObj = "Kc_txt_1st";
        }
        else if (gachaPosition == 4)
        {
            setObj = "Kc_txt_2nd";
        }
        else if (gachaPosition == 5)
        {
            setObj = "Kc_txt_3rd";
        }
        else if (gachaPosition == 6)
        {
            setObj = "Kc_txt_short";
        }
        else if (gachaPosition == 7)
        {
            setObj = "Kc_txt_left";
        }
        else if (gachaPosition == 8)
        {
            setObj = "Kc_txt_center";
        }
        else if (gachaPosition == 9)
        {
            setObj = "Kc_txt_right";
        }
        else if (gachaPosition == 10)
        {
            setObj = "Kc_txt_manager";
        }
        else if (gachaPosition == 11)
        {
            setObj = "Kc_txt_coach";
        }
        else if (gachaPosition == 12)
        {
            setObj = "Kc_txt_Gz";
        }
        else if (gachaPosition == 13)
        {
            setObj = "Kc_txt_itm";
        }
        else
        {
            setObj = "Kc_txt_manager";
        }

        cobj = null;
        if(pAnimeObjResult != null)
        {
            cobj = pAnimeObjResult.transform.FindChild(setObj);
        }

        if ( cobj != null)
        {
            // Positions 11 and up keep their own materials; lower codes recolour the text meshes
            // below.
            if( gachaPosition >= 11 )
            {
            }
            else
            if( textMaterial != null )
            {
                //シェーダー再設定（サーバーと端末で表示がおかしくなる時があるので毎回初期化）
                for( int k= 0 ; k < textMaterial.Length ; k++ )
                {
                    if( textMaterial[ k ] == null )
                    {
                        continue;
                    }

                    if( textMaterial[ k ].shader == null )
                    {
                        continue;
                    }

                    // Refreshes each text material's shader by name before they are assigned,
                    // skipping empty slots.
                    textMaterial[ k ].shader= Shader.Find( textMaterial[ k ].shader.name );
                }

                // Walks five levels under the position root and recolours renderers at depths 3, 4
                // and 5, using the UR material for UR results.
                foreach (Transform workChild in cobj.transform)
                {
                    foreach (Transform w1 in workChild.transform)
                    {
                        foreach (Transform w2 in w1.transform)
                        {
                            foreach (Transform w3 in w2.transform)
                            {
                                foreach (Transform w4 in w3.transform)
                                {
                                    MeshRenderer    ren1= w4.GetComponent<MeshRenderer>();
                                    if( ren1 != null )
                                    {
                                        if (gachaRare == "UR")
                                        {
                                            ren1.material= textMaterial[ 1 ];
                                        }
                                        else
                                        {
                                            ren1.material= textMaterial[ 0 ];
                                        }
                                    }
                                }

                                MeshRenderer    ren2= w3.GetComponent<MeshRenderer>();
                                if( ren2 != null )
                                {
                                    if (gachaRare == "UR")
                                    {
                                        ren2.material= textMaterial[ 1 ];
                                    }
                                    else
                                    {
                                        ren2.material= textMaterial[ 0 ];
                                    }
                                }
                            }

                            MeshRenderer    ren3= w2.GetComponent<MeshRenderer>();
                            if( ren3 != null )
                            {
                                if (gachaRare == "UR")
                                {
                                    ren3.material= textMaterial[ 1 ];
                                }
                                else
                                {
                                    ren3.material= textMaterial[ 0 ];
                                }
                            }
                        }
                    }
                }
            }

            cobj.SafeSetActivate( true );
        }

        if(pAnimeObjResult != null)
        {
            pAnimeObjResult.SetActive(true);
        }

        // Enters the result step and moves the index forward, so the next GachaAnimeSinkouUpdate
        // either shows the next result or finishes.
        gachaAnimeSinkou = GACHA_ANIME_RESULT;

        gachaIndex++;

        //演出が二重に立ち上がっていた時の対策
        pAnimeObjOpen1.SetActive(false);
        pAnimeObjOpen2.SetActive(false);
        pAnimeObjWhite.SetActive(false);

        if(animeNewObj != null)
        {
            animeNewObj.SetActive(false);
        }

        if(animeUrEffectObj != null)
        {
            animeUrEffectObj.SetActive(false);
        }

        //ジングル
        string  jinName= string.Empty;
        // SR and SSR share one jingle, UR has its own, and every other rarity, including N and R,
        // uses the default.
        switch( gachaRare )
        {
        case "SR":
            {
                jinName= "Sound/Prefab/JIN_029";
            }
            break;

        case "SSR":
            {
                jinName= "Sound/Prefab/JIN_029";
            }
            break;

        case "UR":
            {
                jinName= "Sound/Prefab/JIN_030";
            }
            break;

        default:
            {
                jinName= "Sound/Prefab/JIN_028";
            }
            break;
        }

        cSystem.AudioMgr.Play( jinName, cAudioManager.eSoundType.Jingle, 0f, null );
    }

    //アニメイベント
    public      void                            OnGachaAnimeEvent()
    {
        // Animation event from the clips; it advances the reveal by one step.
        GachaAnimeSinkouUpdate();
    }

    //アニメイベント
    public      void                            OnGachaAnimeEventNew()
    {
        // Animation event for the NEW text, shown only when this result carries newFlag 1.
        if( animeNewObj != null && gachaNewFlg == 1 )
        {
            animeNewObj.SetActive(true);
        }
    }

    //アニメイベント
    public      void                            OnGachaAnimeEventUR()
    {
        // Animation event that shows the UR text effect.
        if( animeUrEffectObj != null )
        {
            animeUrEffectObj.SetActive( true );
        }
    }

    /// <summary>
    /// Reveal state machine. Start leads to loop; loop waits for Update's tap; tap leads to glow or
    /// door; glow leads to door; either door leads to whiteout; whiteout leads to result; result
    /// leads to the next result or the end.
    /// </summary>
    public      void                        GachaAnimeSinkouUpdate()
    {
        switch( gachaAnimeSinkou )
        {
        case GACHA_ANIME_START:         //徐々に輝く奴
            {
                //ループ待ち開始
                OnPlayGachaAnimeLoop();
            }
            break;

        case GACHA_ANIME_LOOP:          //ループ中
            {
            }
            break;

        case GACHA_ANIME_TAP:           //タップ後
            {
                //光り開始
                OnPlayGachaAnimeKotouOrOpen();
            }
            break;

        case GACHA_ANIME_KOTYOU:           //光り演出中
            {
                //光りのあと
                OnPlayGachaAnimeOpen();
            }
            break;

        case GACHA_ANIME_OPEN1:         //扉が開く演出中
            {
                OnPlayGachaAnimeWhiteout();
            }
            break;

        case GACHA_ANIME_OPEN2:         //扉が派手に開く演出中
            {
                OnPlayGachaAnimeWhiteout();
            }
            break;

        case GACHA_ANIME_WHITEOUT:      //扉オープン状態で白んでく
            {
                OnPlayGachaAnimeResult();
            }
            break;

        case GACHA_ANIME_RESULT:        //結果演出
            {
                // With results left, the next one is shown; otherwise TRANSITION fires, the final
                // result stays visible, the name plate is hidden and a tutorial run reports step
                // 1.
                if( gachaIndexMax > gachaIndex )
                {
                    //次の結果へ
                    OnPlayGachaAnimeResult();
                }
                else
                {
                    TransitionFSM( "TRANSITION" );

                    if(pAnimeObjResult != null)
                    {
                        pAnimeObjResult.SetActive(true);
                    }

                    InitNameAnime();

                    if( tutorialFlg != 0 && pSceneLobby != null )
                    {
                        pSceneLobby.OnTutorialSinkou( 1 ); 
                    }
                }
            }
            break;
        }
    }

    public void OnFinishGachaAnime()
    {
        // Step -1 matches no case in Update, so taps stop affecting the reveal.
        gachaAnimeSinkou = GACHA_ANIME_NONE;
        if(pAnimeObjResult != null)
        {
            pAnimeObjResult.SetActive(false);
        }
    }

    /// <summary>
    /// Result modes are set by the FSM; Update does no work in them and OnHeaderBack branches on
    /// them.
    /// </summary>
    public void OnGachaResult()
    {
        subMode = MODE_GACHA_ANIME_RESULT;
    }

    public void OnGachaResultFinish()
    {
        subMode = MODE_GACHA_ANIME_RESULT_FINISH;
    }

    //FSM外から飛ばす奴
    public void OpenShousai()
    {
        // Detail and rate popups open through FSM events; the FSM then calls OnOpenSubPopupShousai
        // or OnOpenSubPopupTeikyo.
        TransitionFSM( "SWITCH_3" );
    }

    //FSM外から飛ばす奴
    public void OpenTeikyou()
    {
        TransitionFSM( "SWITCH_4" );
    }

    /// <summary>
    /// Opens the detail popup, sets the type icon and rebuilds one plate per shousaijouhou entry
    /// with rarity icon, position image and a labelled name, then sets the detail mode.
    /// </summary>
    public void OnOpenSubPopupShousai()
    {
        if( pSubPopup != null )
        {
            pSubPopup.DispShousai();
            pSubPopup.OnPopupOpenOK( "詳細情報", OnCloseSubPopup );

            //アイコン表示
            if( gachaTypeSprList != null && gachaTypeSprList.Length > gachaType && gachaType > 0 )
            {
                // gachaType 1 uses sprite 0; type 0 and values past the table show no icon.
                pSubPopup.SetIconItem( gachaTypeSprList[ gachaType - 1 ] );
            }

            pSubPopup.SetIconActive( true );

            //パネル化
            pSubPopup.DeleteShousaiChildObj();
            // Old plates are removed before new ones are added, so reopening does not duplicate
            // the list.
            GameObject  setParent= pSubPopup.GetShousaiParent();
            if( setParent != null && gachaInfoData.results.gacha_data.Length > selectId )
            {
                if( gachaInfoData.results.gacha_data[ selectId ].shousaijouhou != null )
                {
                    for( int i= 0 ; i < gachaInfoData.results.gacha_data[ selectId ].shousaijouhou.contents.Length ; i++)
                    {
                        GameObject  obj= Instantiate( Resources.Load( "Prefab/UI/GachaPopupPlateShousaiObj" ) ) as GameObject;
                        if( obj != null )
                        {
                            cGachaPopupPlate        plate = obj.GetComponent<cGachaPopupPlate>();

                            if( pFChanger != null )
                            {
                                int         rareNo= cGlobalData.GetRareNo( gachaInfoData.results.gacha_data[ selectId ].shousaijouhou.contents[ i ].rare );

                                plate.SetRareIconImg( pFChanger.GetRareIcon( rareNo ) );

                                int         setPos= gachaInfoData.results.gacha_data[ selectId ].shousaijouhou.contents[ i ].mainposition;
                                // Position images are indexed from 0, so mainposition 1 uses entry
                                // 0.
                                plate.SetPositionImg( pFChanger.GetPosiName( setPos - 1 ) );
                            }

                            int         position = gachaInfoData.results.gacha_data[ selectId ].shousaijouhou.contents[ i ].mainposition;
                            int         pitchType = gachaInfoData.results.gacha_data[ selectId ].shousaijouhou.contents[ i ].pitch_type;
                            string      playInfo= string.Empty;

                            // Pitchers get one of two coloured labels depending on whether
                            // pitch_type is 0; positions 2 to 9 each have a fixed label, and other
                            // codes get none.
                            switch( position )
                            {
                            case 1:
                                if( pitchType == 0 )
                                {
                                    playInfo= "<color=#e22e1d>先</color>　";
                                }
                                else
                                {
                                    playInfo= "<color=#e22e1d>抑</color>　";
                                }
                                break;

                            case 2:
                                playInfo= "<color=#25016f>捕</color>　";
                                break;

                            case 3:
                                playInfo= "<color=#d57b0e>一</color>　";
                                break;

                            case 4:
                                playInfo= "<color=#d57b0e>二</color>　";
                                break;

                            case 5:
                                playInfo= "<color=#d57b0e>三</color>　";
                                break;

                            case 6:
                                playInfo= "<color=#d57b0e>遊</color>　";
                                break;

                            case 7:
                                playInfo= "<color=#127040>左</color>　";
                                break;

                            case 8:
                                playInfo= "<color=#127040>中</color>　";
                                break;

                            case 9:
                                playInfo= "<color=#127040>右</color>　";
                                break;
                            }

                            // The position label is kept only for player gachas; other types show
                            // the bare name.
                            if( gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_BEGI_SENSHU || gachaInfoData.results.gacha_data[ selectId ].type == GACHA_TYPE_SENSHU )
                            {
                            }
                            else
                            {
                                playInfo= string.Empty;
                            }

                            string  setPName= playInfo + string.Empty +
    gachaInfoData.results.gacha_data[ selectId ].shousaijouhou.contents[ i ].name;

                            plate.SetPlateText1( setPName );

                            // Setting transform.parent keeps the world position, so only the scale
                            // is reset here.
                            obj.transform.parent= setParent.transform;
                            obj.transform.localScale = Vector3.one;
                        }
                    }
                }
            }
        }

        subMode = MODE_SHOUSAI_JOUHOU;
    }

    /// <summary>
    /// Opens the rate popup, zeroes all five rarity rows, then writes each contents entry's name
    /// value into the row for its rare, and sets the rate mode.
    /// </summary>
    public void OnOpenSubPopupTeikyo()
    {
        if( pSubPopup != null )
        {
            pSubPopup.DispTeikyou();
            pSubPopup.OnPopupOpenOK( "提供割合", OnCloseSubPopup );

            //アイコン表示
            if( gachaTypeSprList != null )
            {
                if( gachaTypeSprList.Length > gachaType && gachaType > 0 )
                {
                    pSubPopup.SetIconItem( gachaTypeSprList[ gachaType - 1 ] );
                }

                pSubPopup.SetIconActive( true );
            }

            if( gachaInfoData.results.gacha_data.Length > selectId )
            {
                if( gachaInfoData.results.gacha_data[ selectId ].teikyou != null )
                {
                    if( pSubPopup != null && gachaInfoData.results.gacha_data[ selectId ].teikyou.contents != null )
                    {
                        //前初期化
                        pSubPopup.SetTeikyou( "UR", 0f );
                        pSubPopup.SetTeikyou( "SSR", 0f );
                        pSubPopup.SetTeikyou( "SR", 0f );
                        pSubPopup.SetTeikyou( "R", 0f );
                        pSubPopup.SetTeikyou( "N", 0f );

                        //設定
                        for( int i = 0 ; i < gachaInfoData.results.gacha_data[ selectId ].teikyou.contents.Length ; i ++ )
                        {
                            // Rows not listed in contents keep the zero written above.
                            pSubPopup.SetTeikyou( gachaInfoData.results.gacha_data[ selectId ].teikyou.contents[ i ].rare, gachaInfoData.results.gacha_data[ selectId ].teikyou.contents[ i ].name );
                        }
                    }
                }
            }

        }

        subMode = MODE_TEIKYOU_WARIAI;
    }

    public void OnCloseSubPopup()
    {
        // Close callback for both sub popups: BACK and normal mode.
        TransitionFSM( "BACK" );
        subMode = MODE_NOMAL;
    }

    //ガチャの結果の詳細を見る
    public  void        OnPushGachaResultShousai( int gacha_id )
    {
        // Opens detail for a result in the summary row. Players get the detail screen plus a fresh
        // 3D model; managers get the detail screen; items return with no FSM change.
        if( pBuinContrl != null && testGachaDataList.Count > gacha_id )
        {
            if( testGachaDataList[ gacha_id ].kind == 0 )
            {
                cCharactorData.Parameta     senshuPara= testGachaDataList[ gacha_id ].GetSenshuPara();
                pBuinContrl.OnDispShousaiSenshuGacha( senshuPara );

                if( pSenshuHyoujiObj != null )
                {
                    pSenshuHyoujiObj.SetActive( true );

                    if( pModelLoad != null )
                    {
                        // Old models under the holder are destroyed before the new one is added.
                        foreach( Transform workChild in pSenshuHyoujiObj.transform )
                        {
                            GameObject.DestroyObject( workChild.gameObject );
                        }

                        {
                            GameObject  obj= pModelLoad.Load( senshuPara );
                            pModelLoad.SetLogData();

                            if( obj != null )
                            {
                                {
                                    Material[]  materials= cExtensions.GetMaterialsByShaderName( obj, "MineTo/3D/単品/トゥーン(アウトライン)" );
                                    if( materials != null )
                                    {
                                        foreach( Material mate in materials )
                                        {
                                            if( mate )
                                            {
                                                mate.SetFloat( "_Value1", 0.05f );
                                            }
                                        }
                                    }
                                }

                                pModelLoad.SetUniformData( obj, 0 );
                                obj.SafeSetParent( pSenshuHyoujiObj );
                                obj.SetLayerRecursively( 8 );
                                obj.SetLocalScale( 1f );
                                obj.SetLocalPosition( 0f, 0f, 0f );
                                // The model is turned 180 degrees around Y.
                                obj.SetLocalAngle( 0f, 180f, 0f );

                                if( senshuPara.mainposition == 1 )
                                {
                                    Animator    anim= obj.GetComponent<Animator>();
                                    if( anim != null && animeCtrlP != null )
                                    {
                                        anim.runtimeAnimatorController= animeCtrlP;
                                        AnimatorStateInfo   stateInfo= anim.GetCurrentAnimatorStateInfo( 0 );

                                        stateInfo= anim.GetCurrentAnimatorStateInfo( 0 );
                                        // Plays the current animator state at normalized time
                                        // 0.99, so the model shows that clip's near-final pose.
                                        anim.Play( stateInfo.fullPathHash, 0, 0.99f );
                                    }

                                    obj.gameObject.SetActive( true );
                                    cMotionHandControl setControl = obj.GetComponent<cMotionHandControl>();
                                    if( setControl != null )
                                    {
                                        setControl.InitObject();
                                        setControl.SetPitcherObject();
                                    }
                                }
                                else
                                {
                                    Animator    anim= obj.gameObject.GetComponent<Animator>();
                                    if( anim != null && animeCtrlB != null )
                                    {
                                        anim.runtimeAnimatorController= animeCtrlB;
                                        AnimatorStateInfo   stateInfo= anim.GetCurrentAnimatorStateInfo( 0 );

                                        stateInfo= anim.GetCurrentAnimatorStateInfo( 0 );
                                        anim.Play( stateInfo.fullPathHash, 0, 0.99f );
                                    }

                                    obj.gameObject.SetActive( true );
                                    cMotionHandControl setControl = obj.gameObject.GetComponent<cMotionHandControl>();
                                    if( setControl != null )
                                    {
                                        setControl.InitObject();
                                        if ( senshuPara.mainposition == 2 )
                                        {
                                            setControl.SetBatterObject();
                                        }
                                        else
                                        {
                                            setControl.SetBatterObject();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if( pSenshuHyoujiCameraObj != null )
                    {
                        pSenshuHyoujiCameraObj.SetActive( true );
                    }
                }
            }
            else
            if( testGachaDataList[ gacha_id ].kind == 1 )
            {
                pBuinContrl.OnDispShousaiManagerGacha( testGachaDataList[ gacha_id ].GetManagerPara() );
            }
            else
            {
                return;
            }

            // Detail view shown: GOTO fires, and OnHeaderBack later uses this mode to send
            // TRANSITION.
            TransitionFSM( "GOTO" );
            subMode = MODE_GACHA_RESULT_SHOUSAI;
        }
    }

    public void OnDispBuinShousai()
    {
        // These toggle the shared detail screen. Closing also hides the camera and model holder
        // and destroys the models in it.
        if( pBuinContrlObj != null )
        {
            pBuinContrlObj.SetActive( true );
        }
    }

    public void OnUnDispBuinShousai()
    {
        if( pBuinContrlObj != null )
        {
            pBuinContrlObj.SetActive( false );
        }

        if( pSenshuHyoujiCameraObj != null )
        {
            pSenshuHyoujiCameraObj.SetActive( false );
        }

        if( pSenshuHyoujiObj != null )
        {
            pSenshuHyoujiObj.SetActive( false );

            foreach( Transform workChild in pSenshuHyoujiObj.transform )
            {
                GameObject.DestroyObject( workChild.gameObject );
            }
        }
    }

    public void OnGachaEnd()
    {
        // In a tutorial the lobby is told to advance and BACK is not fired.
        if( tutorialFlg != 0 && pSceneLobby != null )
        {
            pSceneLobby.OnTutorialSinkou( 1 ); 
            return;
        }

        TransitionFSM( "BACK" );
    }

    /// <summary>
    /// After a draw, adds new players and managers to the box tables and picks the next FSM step.
    /// SWITCH_2 fires when the response carries auto-merge lists; otherwise SWITCH_1 fires and the
    /// box data is saved.
    /// </summary>
    public void OnCheckJidouGouseiSwitch()
    {
        bool    flg= false;

        //チュートリアル中は自動合成しない
        if( tutorialFlg != 0 && pSceneLobby != null )
        {
            // Tutorial runs skip storing, the BGM change and the FSM event.
            return;
        }

        // Stores the results once per init; the flag is cleared at the end of this block.
        if( jidouGouseiFlg == 1 )
        {
            if( testGachaDataList != null )
            {
                bool boxFlg = true;
                bool boxFlg2 = true;

                int sotaiid = 0;

                // A result is added only if no stored entry shares its sotaiid. Two results with
                // the same sotaiid in one draw add a single entry, because the first is found by
                // the second check.
                for ( int i = 0; i < testGachaDataList.Count; i++)
                {
                    if( testGachaDataList[i].kind == 0 )
                    {
                        boxFlg = true;
                        cCharactorData.Parameta     senshuPara= testGachaDataList[ i ].GetSenshuPara();
                        sotaiid= senshuPara.sotaiid;
                        for ( int j = 0; j < cGlobalData.boxCharDataTbl.Count; j++ )
                        {
                            if ( cGlobalData.boxCharDataTbl[ j ].sotaiid == sotaiid )
                            {
                                boxFlg = false;
                            }
                        }

                        if ( boxFlg == true )
                        {
                            //保存
                            cGlobalData.boxCharDataTbl.Add( senshuPara );
                        }
                    }
                    else
                    if( testGachaDataList[i].kind == 1 )
                    {
                        boxFlg2 = true;
                        cManagerCharData.Parameta   managerPara= testGachaDataList[ i ].GetManagerPara();
                        sotaiid= managerPara.sotaiid;
                        for ( int j = 0; j < cGlobalData.boxManagerDataTbl.Count; j++)
                        {
                            if ( cGlobalData.boxManagerDataTbl[ j ].sotaiid == sotaiid )
                            {
                                boxFlg2 = false;
                            }
                        }

                        if ( boxFlg2 == true )
                        {
                            //保存
                            cGlobalData.boxManagerDataTbl.Add( managerPara );
                        }
                    }
                }
            }

            // Any non-null auto-merge array, even an empty one, selects the auto-merge path.
            if ( gachaExecData.results.jidou_ballplayers != null )              { flg = true; }
            if ( gachaExecData.results.jidou_managers != null )                 { flg = true; }

            jidouGouseiFlg = 0;
        }

        // Returns to the lobby BGM when another track is playing.
        if( cSceneLobby.playBgmName != "BGM_016" )
        {
            cSystem.AudioMgr.PlayBGM( "Sound/Prefab/BGM_016_loop3", 0f, 0f );
            cSceneLobby.playBgmName= "BGM_016";
        }

        if ( flg == true )
        {
            TransitionFSM( "SWITCH_2" );
        }
        else
        {
            TransitionFSM( "SWITCH_1" );

            // Box data is saved only on the SWITCH_1 path.
            cGlobalData.SaveBoxSenshuData();
            cGlobalData.SaveBoxManagerData();
        }
    }

    /// <summary>
    /// Auto-merge screen mode; Update does nothing in it.
    /// </summary>
    public void OnJidouGouseiWait()
    {
        subMode = MODE_JIDOUGOUSEI;
    }

    public void OnJidouGouseiEnd()
    {
        TransitionFSM( "BACK" );
    }

    /// <summary>
    /// Header back button. In normal mode the lobby goes back; in other modes the lobby gets
    /// TRANSITION, and from the result or result-detail modes this FSM also fires GOTO or
    /// TRANSITION.
    /// </summary>
    public void OnHeaderBack()
    {
        if( pSceneLobby != null )
        {
            if( subMode == MODE_NOMAL )
            {
                pSceneLobby.TransitionFSM( "BACK" );
            }
            else
            {
                pSceneLobby.TransitionFSM( "TRANSITION" );

                if( subMode == MODE_GACHA_ANIME_RESULT_FINISH )
                {
                    TransitionFSM( "GOTO" );
                }
                else
                if( subMode == MODE_GACHA_RESULT_SHOUSAI )
                {
                    TransitionFSM( "TRANSITION" );
                }
            }
        }
    }



    /// <summary>
    /// Shows the touch-blocking connection indicator, forgets previous data and starts the unit
    /// list request, which chains into the gacha info request.
    /// </summary>
    public void OnGachaInitConnectStart()
    {
        //Connect
        if( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }

        gachaInfoData= null;
        unitListData= null;
        OnUnitListConnectStart();
    }

    /// <summary>
    /// ガチャ初期化通信成功
    /// </summary>
    public void GachaInitConnectSuccess()
    {
        // Copies free points, diamonds and both ticket counts from the info reply into the local
        // user data.
        if( gachaInfoData != null )
        {
            if( gachaInfoData.results != null )
            {
                if( gachaInfoData.results.gacha_data != null )
                {
                    //所持数取得
                    cSystem.PrefMgr.UserData.Fp = gachaInfoData.results.fp;
                    cSystem.PrefMgr.UserData.Daiya = gachaInfoData.results.diamond;
                    cSystem.PrefMgr.UserData.STicket = gachaInfoData.results.stickets;
                    cSystem.PrefMgr.UserData.MTicket = gachaInfoData.results.mtickets;
                }
            }
        }

        if( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        // TRANSITION fires even when the reply carried no data; slideObjInit then builds no
        // plates.
        TransitionFSM( "TRANSITION" );
    }

    /// <summary>
    /// Sends the exec request for the selected entry. The menu id comes from the price that matches
    /// the chosen currency and draw count; a selection outside the data raises error 0 instead.
    /// </summary>
    public void GachaExecConnectStart()
    {
        if( tutorialFlg != 0 && pSceneLobby != null )
        {
            // Tutorial step 2 is reported before the request goes out.
            pSceneLobby.OnTutorialSinkou( 2 ); 
        }

        int     execId= 0;

        //選択中のガチャのメニュー番号で通信を投げる
        if( gachaInfoData.results.gacha_data.Length > selectId )
        {
            if( gachaUseItem == GACHA_USEITEM_DAIYA )
            {
                if( gachaExecType == GACHA_EXEC_ONE )
                {
                    execId= gachaInfoData.results.gacha_data[ selectId ].use_daiya.one.gacha_menu_id;
                }
                else
                {
                    execId= gachaInfoData.results.gacha_data[ selectId ].use_daiya.ten.gacha_menu_id;
                }
            }
            else
            if( gachaUseItem == GACHA_USEITEM_STICKET )
            {
                if( gachaExecType == GACHA_EXEC_ONE )
                {
                    execId= gachaInfoData.results.gacha_data[ selectId ].use_sticket.one.gacha_menu_id;
                }
                else
                {
                    execId= gachaInfoData.results.gacha_data[ selectId ].use_sticket.ten.gacha_menu_id;
                }
            }
            else
            if( gachaUseItem == GACHA_USEITEM_MTICKET )
            {
                if( gachaExecType == GACHA_EXEC_ONE )
                {
                    execId= gachaInfoData.results.gacha_data[ selectId ].use_mticket.one.gacha_menu_id;
                }
                else
                {
                    execId= gachaInfoData.results.gacha_data[ selectId ].use_mticket.ten.gacha_menu_id;
                }
            }
            else
            if( gachaUseItem == GACHA_USEITEM_FP )
            {
                if( gachaExecType == GACHA_EXEC_ONE )
                {
                    execId= gachaInfoData.results.gacha_data[ selectId ].use_fp.one.gacha_menu_id;
                }
                else
                {
                    execId= gachaInfoData.results.gacha_data[ selectId ].use_fp.ten.gacha_menu_id;
                }
            }
            //Connect
            if( cSystem.SceneCtrl.Scene != null )
            {
                cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
            }

            // The reply arrives in Notify, which stores it in gachaExecData and calls
            // GachaExecConnectSuccess.
            cSystem.ServerMgr.Connect_GachaExec( this, execId );
        }
        else
        {
            GachaExecConnectError( 0 );
        }
    }

    /// <summary>
    /// ガチャを引く部分の通信接続成功
    /// </summary>
    public void GachaExecConnectSuccess()
    {
        // Turns the exec reply into testGachaDataList and starts texture loading. result marks a
        // usable reply, useDataFlg means managers are present and itemFlg means items are present.
        bool    result= false;
        bool    useDataFlg= false;
        bool    itemFlg = false;

        if( gachaExecData != null )
        {
            if( gachaExecData.results != null )
            {
                //所持数減らす
                if( gachaUseItem == GACHA_USEITEM_DAIYA )
                {
                    // Subtracts the listed price from the local balance for the currency used, so
                    // the header shows the new balance without another request.
                    if( gachaExecType == GACHA_EXEC_ONE )
                    {
                        cSystem.PrefMgr.UserData.Daiya -= gachaInfoData.results.gacha_data[ selectId ].use_daiya.one.count;
                    }
                    else
                    {
                        cSystem.PrefMgr.UserData.Daiya -= gachaInfoData.results.gacha_data[ selectId ].use_daiya.ten.count;
                    }
                }
                else
                if( gachaUseItem == GACHA_USEITEM_STICKET )
                {
                    if( gachaExecType == GACHA_EXEC_ONE )
                    {
                        cSystem.PrefMgr.UserData.STicket -= gachaInfoData.results.gacha_data[ selectId ].use_sticket.one.count;
                    }
                    else
                    {
                        cSystem.PrefMgr.UserData.STicket -= gachaInfoData.results.gacha_data[ selectId ].use_sticket.ten.count;
                    }
                }
                else
                if( gachaUseItem == GACHA_USEITEM_MTICKET )
                {
                    if( gachaExecType == GACHA_EXEC_ONE ) 
                    {
                        cSystem.PrefMgr.UserData.MTicket -= gachaInfoData.results.gacha_data[ selectId ].use_mticket.one.count;
                    }
                    else
                    {
                        cSystem.PrefMgr.UserData.MTicket -= gachaInfoData.results.gacha_data[ selectId ].use_mticket.ten.count;
                    }
                }
                else
                if( gachaUseItem == GACHA_USEITEM_FP )
                {
                    if( gachaExecType == GACHA_EXEC_ONE ) 
                    {
                        cSystem.PrefMgr.UserData.Fp -= gachaInfoData.results.gacha_data[ selectId ].use_fp.one.count;
                    }
                    else
                    {
                        cSystem.PrefMgr.UserData.Fp -= gachaInfoData.results.gacha_data[ selectId ].use_fp.ten.count;
                    }
                }

                // Stores the reply's capacity flags for the next OnCheckDaiyaPopup.
                ballplayer_over_flag= gachaExecData.results.ballplayer_over_flag;
                manager_over_flag= gachaExecData.results.manager_over_flag;

                // Previous results are dropped before the new ones are added.
                testGachaDataList.Clear();

                //新たに届いたガチャ情報の値を格納
                //ガチャの最大値
                gachaIndexMax= 0;

                //届いている種類のビット（選手1、マネージャー2、アイテム4）
                int     gachaKindIdx= 0;

                // gachaIndexMax totals the three lists, and gachaKindIdx collects a bit for each
                // list present: players 1, managers 2, items 4.
                if ( gachaExecData.results.gacha_ballplayers != null )
                {
                    gachaIndexMax += gachaExecData.results.gacha_ballplayers.Length;
                    //Bit0
                    gachaKindIdx += 1;
                }
                if ( gachaExecData.results.gacha_managers != null )
                {
                    gachaIndexMax += gachaExecData.results.gacha_managers.Length;
                    //Bit1
                    gachaKindIdx += 2;
                    useDataFlg= true;

                    // Texture slot arrays are recreated to match the list lengths; an empty list
                    // leaves them null.
                    managerTexDataList= null;
                    if( gachaExecData.results.gacha_managers.Length > 0 )
                    {
                        managerTexDataList= new managerTextureData[ gachaExecData.results.gacha_managers.Length ];
                    }
                }
                if ( gachaExecData.results.gacha_items != null )
                {
                    gachaIndexMax += gachaExecData.results.gacha_items.Length;
                    //Bit2
                    gachaKindIdx += 4;
                    itemFlg= true;

                    itemTexDataList= null;
                    if( gachaExecData.results.gacha_items.Length > 0 )
                    {
                        itemTexDataList= new managerTextureData[ gachaExecData.results.gacha_items.Length ];
                    }
                }

                //選手、マネージャー、アイテムの取り出し位置
                int         playInCnt= 0;
                // Read positions within each list; each one advances as its entry is consumed.
                int         manInCnt= 0;
                int         itemInCnt= 0;

                //同じ種類が複数出た時にNEWを一つだけにする
                List<int> newFlagsList = new List<int>();

                //全件取り出すまで繰り返し
                for ( int i = 0; i < gachaIndexMax; i++ )
                {
                    //残っている種類から並び順をランダムに決める
                    int     rand= 0;

                    // Picks the kind of the next result. One remaining bit fixes it; two or three
                    // bits pick a random remaining kind. For mask 5, a roll of 1 becomes 2 so
                    // items are chosen.
                    if( gachaKindIdx == 7 )
                    {
                        rand= cSystem.GetRandom( 0, 2 );
                    }
                    else
                    if( gachaKindIdx == 3 )
                    {
                        rand= cSystem.GetRandom( 0, 1 );
                    }
                    else
                    if( gachaKindIdx == 5 )
                    {
                        rand= cSystem.GetRandom( 0, 1 );
                        if( rand == 1 )
                        {
                            rand= 2;
                        }
                    }
                    else
                    if( gachaKindIdx == 6 )
                    {
                        rand= cSystem.GetRandom( 1, 2 );
                    }
                    else
                    if( gachaKindIdx == 1 )
                    {
                        rand= 0;
                    }
                    else
                    if( gachaKindIdx == 2 )
                    {
                        rand= 1;
                    }
                    else
                    if( gachaKindIdx == 4 )
                    {
                        rand= 2;
                    }

                    // A fresh record per iteration; it is added to the list only when a branch
                    // below fills it.
                    TestGachaData   setTGacha= new TestGachaData();

                    //選手
                    if( rand == 0 && ( gachaKindIdx & 1 ) != 0 )
                    {
                        //上限値判定
                        if ( gachaExecData.results.gacha_ballplayers != null )
                        {
                            //次の分用意あり
                            if (gachaExecData.results.gacha_ballplayers.Length > playInCnt)
                            {
                                // Converts the server entry through its JSON form into a player
                                // parameter set.
                                cCharactorDataJson.Parameta json = gachaExecData.results.gacha_ballplayers[ playInCnt ].SetJsonParametaJidou();
                                cCharactorData.Parameta setSenshu= null;

                                setSenshu= json.CreateParam();

                                setTGacha.kind= 0;

                                //NEWフラグ
                                setTGacha.newFlag= 0;
                                // A result is NEW when its sotaiid is in new_flags and has not
                                // already been marked in this reply, so duplicates show NEW once.
                                int     setsotaiid= setSenshu.sotaiid;
                                if( gachaExecData.results.new_flags != null )
                                {
                                    for( int j = 0 ; j < gachaExecData.results.new_flags.Length ; j++ )
                                    {
                                        if( gachaExecData.results.new_flags[ j ] == setsotaiid )
                                        {
                                            if( newFlagsList.Contains( setsotaiid ) == false )
                                            {
                                                setTGacha.newFlag= 1;
                                                newFlagsList.Add( setsotaiid );
                                            }
                                        }
                                    }
                                }

                                // SetLvUnit(0) runs on the parameter set before it is stored in
                                // the result.
                                setSenshu.SetLvUnit( 0 );
                                setTGacha.SetSenshuPara( setSenshu );

                                testGachaDataList.Add( setTGacha );

                                playInCnt++;
                            }

                            //尽きたら種類から外す
                            if (gachaExecData.results.gacha_ballplayers.Length <= playInCnt)
                            {
                                // When the player list is used up, bit 1 is cleared, so later
                                // picks skip players.
                                gachaKindIdx--;
                            }
                        }
                    }

                    //マネージャー
                    if( rand == 1 && ( gachaKindIdx & 2 ) != 0 )
                    {
                        //上限値判定
                        if ( gachaExecData.results.gacha_managers != null )
                        {
                            //次の分用意あり
                            if (gachaExecData.results.gacha_managers.Length > manInCnt)
                            {
                                cManagerCharDataJson.Parameta json = gachaExecData.results.gacha_managers[ manInCnt ].SetJsonParametaJidou();
                                cManagerCharData.Parameta setManager= null;

                                setManager= json.CreateParam();

                                setTGacha.kind= 1;

                                //NEWフラグ
                                setTGacha.newFlag= 0;
                                int     setsotaiid= setManager.sotaiid;
                                if( gachaExecData.results.new_flags != null )
                                {
                                    for( int j = 0 ; j < gachaExecData.results.new_flags.Length ; j++ )
                                    {
                                        if( gachaExecData.results.new_flags[ j ] == setsotaiid )
                                        {
                                            if( newFlagsList.Contains( setsotaiid ) == false )
                                            {
                                                setTGacha.newFlag= 1;
                                                newFlagsList.Add( setsotaiid );
                                            }
                                        }
                                    }
                                }

                                setManager.SetLvUnit( 0 );
                                setTGacha.SetManagerPara( setManager );

                                testGachaDataList.Add( setTGacha );

                                // The texture slot shares the manager's index, which the loader
                                // callback relies on to fill textures in order.
                                managerTexDataList[ manInCnt ]= new managerTextureData();
                                managerTexDataList[ manInCnt ].kind= setManager.kind;
                                managerTexDataList[ manInCnt ].fuku= setManager.fuku;

                                manInCnt++;
                            }

                            //尽きたら種類から外す
                            if( gachaExecData.results.gacha_managers.Length <= manInCnt )
                            {
                                // When the manager list is used up, bit 2 is cleared.
                                gachaKindIdx-= 2;
                            }
                        }
                    }

                    //アイテム
                    if( rand == 2 && ( gachaKindIdx & 4 ) != 0 )
                    {
                        //上限値判定
                        if ( gachaExecData.results.gacha_items != null )
                        {
                            //次の分用意あり
                            if (gachaExecData.results.gacha_items.Length > itemInCnt)
                            {
                                int     itemId= gachaExecData.results.gacha_items[ itemInCnt ].id;

                                setTGacha.kind= 2;
                                setTGacha.SetItemId( itemId );

                                testGachaDataList.Add( setTGacha );

                                itemTexDataList[ itemInCnt ]= new managerTextureData();
                                // Item slots keep the item id in fuku so OnPlayGachaAnimeResult
                                // can match textures by id.
                                itemTexDataList[ itemInCnt ].fuku= itemId;

                                itemInCnt++;
                            }

                            //尽きたら種類から外す
                            if( gachaExecData.results.gacha_items.Length <= itemInCnt )
                            {
                                // When the item list is used up, bit 4 is cleared.
                                gachaKindIdx-= 4;
                            }
                        }
                    }
                }

                // The NEW tracking list is needed only during this build.
                newFlagsList.Clear();
                newFlagsList= null;

                result = true;
            }
        }

        if ( result == true )
        {
            if( useDataFlg == true )
            {
                cGachaManagerBind cbind;
                // The loader gets managers, plus items when present. Its callback returns textures
                // in that order and fills the slots before the reveal is allowed to start. A null
                // texture list leaves the slots and the FSM untouched.
                if( itemFlg )
                {
                    cbind= cGachaManagerBind.Create( this, gachaExecData.results.gacha_managers, gachaExecData.results.gacha_items );
                }
                else
                {
                    cbind= cGachaManagerBind.Create( this, gachaExecData.results.gacha_managers );
                }
                cbind.OnLoadFinished = ( (Texture[] taxlist) =>
                {
                    if( taxlist != null )
                    {
                        for( int i = 0 ; i < gachaExecData.results.gacha_managers.Length ; i++ )
                        {
                            managerTexDataList[ i ].managerTex= taxlist[ i ];
                        }

                        if( itemFlg )
                        {
                            int     sonventCnt= 0;
                            // Item textures follow the manager textures. E.g. with 2 managers and
                            // 3 items, entries 2 to 4 go to item slots 0 to 2.
                            for( int i = gachaExecData.results.gacha_managers.Length ; i < ( gachaExecData.results.gacha_managers.Length + gachaExecData.results.gacha_items.Length ) ; i ++ )
                            {
                                itemTexDataList[ sonventCnt ].managerTex= taxlist[ i ];
                                sonventCnt++;
                            }

                            GacchaExecJunbiOk();
                        }
                        else
                        {
                            GacchaExecJunbiOk();
                        }
                    }
                } );
            }
            else
            if( itemFlg == true )
            {
                // With items only, the loader returns item textures from index 0.
                cGachaManagerBind cbind= cGachaManagerBind.Create( this, gachaExecData.results.gacha_items );
                cbind.OnLoadFinished = ( (Texture[] taxlist) =>
                {
                    if( taxlist != null )
                    {
                        for( int i = 0 ; i < taxlist.Length ; i++ )
                        {
                            itemTexDataList[ i ].managerTex= taxlist[ i ];
                        }

                        GacchaExecJunbiOk();
                    }
                } );
            }
            else
            {
                // With players only there is nothing to load, so the reveal can start immediately.
                GacchaExecJunbiOk();
            }
        }
        else
        {
            //データなしの時はエラーを出して終了
            GachaExecConnectError( 1 );
        }
    }

    /// <summary>
    /// Called once the results and any textures are ready: hides the connection indicator, fires
    /// SWITCH_1 and enters the reveal mode that Update drives.
    /// </summary>
    public      void        GacchaExecJunbiOk()
    {
        //Connect
        if( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        TransitionFSM( "SWITCH_1" );
        subMode= MODE_GACHA_ANIME_PLAY;
    }

    /// <summary>
    /// ガチャを引く通信でエラーが返ってきた
    /// 対応するエラーならポップアップを出してエラーのステートに飛ばす
    /// </summary>
    /// <returns><c>true</c>, エラーを処理した場合</returns>
    /// <param name="errorCode">エラーコード</param>
    public bool GachaExecConnectError(int errorCode)
    {
        // Handles exec errors by code. Codes 0 and 1 share a retry message, 1201 has its own text,
        // and any other code returns false so Notify's common error handling runs.
        string lbl = "通信エラー(" + errorCode + ")";
        string text2 = string.Empty;

        switch( errorCode )
        {
        case 0:
            {
                text2 = "\n";
                text2 += "通信エラーが発生しました。\n";
                text2 += "ガチャの選択をしてください。";
            }
            break;

        case 1:
            {
                text2 = "\n";
                text2 += "通信エラーが発生しました。\n";
                text2 += "ガチャの選択をしてください。";
            }
            break;

        case 1201:
            {
                text2 = "\n";
                text2 += "期限が終了しています。\n";
                text2 += "このガチャを回すことができません。";
            }
            break;

        default:
            {
                return false;
            }
        }

        // The error popup's OK calls OnGachaExecConnectErrorCancel, which fires BACK.
        pGachaPopup.OnPopupOpenOK( lbl, OnGachaExecConnectErrorCancel );
        pGachaPopup.SetPopupText2( text2 );
        pGachaPopup.SetPopupText3( string.Empty );

        cSystem.SceneCtrl.Scene.InvisibleConnect();

        // SWITCH_2 moves this FSM into its error state while the popup is open.
        TransitionFSM( "SWITCH_2" );

        return true;
    }

    private void OnGachaExecConnectErrorCancel()
    {
        TransitionFSM( "BACK" );
    }

    /// <summary>
    /// ユニットリスト通信開始
    /// </summary>
    public void OnUnitListConnectStart()
    {
        // Requests the unit list; Notify stores the reply and calls UnitListConnenctSuccess.
        cSystem.ServerMgr.Connect_UnitList
            ( this
            , cServerConnectManager.eGetPlayerManager.All
            , cServerConnectManager.eGetPlayerManagerGrade.None
            , false
            , true
            , cServerConnectManager.eGetPlayerManagerGrade.None
            );
    }

    /// <summary>
    /// ユニットリスト通信成功
    /// ガチャ初期化通信へ引き継ぐ
    /// </summary>
    public void UnitListConnenctSuccess()
    {
        // A valid unit list rebuilds the global player and manager data used by the capacity and
        // auto-merge checks; the gacha info request follows either way.
        bool    result= false;
        if( unitListData != null )
        {
            if( unitListData.results != null )
            {
                cGlobalData.CreateSenshuManagerData( unitListData );

                result= true;
            }
        }

        if( result == true )
        {
            cSystem.ServerMgr.Connect_GachaInfo( this );
        }
        else
        {
            UnitListConnectError();
        }
    }

    /// <summary>
    /// ユニットリスト通信エラー
    /// </summary>
    public void UnitListConnectError()
    {
        // A failed unit list still continues to the gacha info request, so the screen can open.
        cSystem.ServerMgr.Connect_GachaInfo( this );
    }

    /// <summary>
    /// 通信用コールバック関数
    /// </summary>
    /// <returns>The notify.</returns>
    /// <param name="subject">Subject.</param>
    public override bool Notify( cMonoBehaviourEx subject )
    {
        //サブジェクトが存在し、データが届いている時
        bool        notifyFlg= true;
        // Handles only server manager subjects that carry data. Each command is dispatched by its
        // connect type, found in Argument[0] with the reply in Argument[1] or the error code in
        // Argument[3].
        if( subject && subject.SubjectData != null )
        {
            if( subject is cServerConnectManager )
            {
                for( int i = 0 ; i < subject.SubjectData.Count() ; i++ )
                {
                    cGlobalData.AddDebugStr( "cSceneGachaController Notify :" + (int)subject.SubjectData[i].Command );
                    cGlobalData.AddDebugStr( "hirahirahirahirahirahira" );

                    switch( subject.SubjectData[i].Command )
                    {
                    case eSendType.ConnectFinished: //通信成功
                        {
                            cGlobalData.AddDebugStr( "cSceneGachaController telvarenDefine.eSendType.ConnectFinished" );

                            // 送信タイプに応じて通常処理へ移行
                            cServerConnectManager.eConnectType connectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];

                            switch( connectType )
                            {
                            case cServerConnectManager.eConnectType.GachaInfo:
                                {
                                    // The as cast gives null for an unexpected payload type, and
                                    // the success handlers check for that null.
                                    gachaInfoData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveLotList;
                                    GachaInitConnectSuccess();
                                }
                                break;

                            case cServerConnectManager.eConnectType.GachaExec:
                                {
                                    gachaExecData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveLotExec;
                                    GachaExecConnectSuccess();
                                }
                                break;

                            case cServerConnectManager.eConnectType.UnitList:
                                {
                                    unitListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUnitList;
                                    UnitListConnenctSuccess();
                                }
                                break;

                            default:
                                break;
                            }
                        }
                        break;

                    case eSendType.ServerError: //通信エラー
                        {
                            cGlobalData.AddDebugStr( "cSceneGachaController telvarenDefine.eSendType.ServerError" );

                            // 送信タイプに応じて通常処理へ移行
                            cServerConnectManager.eConnectType connectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            int     errorCode = (int)subject.SubjectData[i].Argument[3];

                            switch( connectType )
                            {
                            case cServerConnectManager.eConnectType.GachaExec:
                                {
                                    // An exec error handled here clears notifyFlg, so the common
                                    // connection error check is skipped and no second error is
                                    // shown.
                                    if( GachaExecConnectError( errorCode ) == true )
                                    {
                                        notifyFlg= false;
                                    }
                                }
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

        // エラーが無い場合は通常の処理へ移行
        if( notifyFlg == true )
        {
            // Other cases go through the shared error check first; when it returns false, this
            // returns false without calling the base handler.
            if( telvarenUtility.CheckNotifyConnectError( subject,null,false,null,null ) == false )
            {
                return false;
            }
        }

        return  base.Notify( subject );

    }

    /// <summary>
    /// ガチャ関係のオブジェクトを削除する
    /// </summary>
    public void DestroyGachaObject()
    {
        // Clears the plate bookkeeping and destroys every plate immediately. Children of the
        // parent not in the list are only detached, not destroyed.
        if( titleObjParent != null )
        {
            if( gachaTypeList != null )
            {
                gachaTypeList.Clear();
            }

            if( slideObjectList != null )
            {
                for( int i = 0; i < slideObjectList.Count; i++ )
                {
                    // DestroyImmediate removes each plate before the list is cleared, so a rebuild
                    // in the same frame sees no old plates.
                    GameObject.DestroyImmediate( slideObjectList[ i ] );
                    slideObjectList[ i ]= null;
                }

                slideObjectList.Clear();
            }

            titleObjParent.transform.DetachChildren();
        }
    }

    /// <summary>
    /// Leaving the gacha screen: sets the finished mode, destroys the plates, hides both error
    /// popups and clears the static exec reply.
    /// </summary>
    public void OnGachaFinishedAfter()
    {
        subMode = MODE_FINISHED;
        DestroyGachaObject();

        if ( pWakuErrorPopupObj != null )       { pWakuErrorPopupObj.SetActive( false ); }
        if ( pDaiyaErrorPopupObj != null )      { pDaiyaErrorPopupObj.SetActive( false ); }

        //ガチャの最新の状態を削除
        gachaExecData = null;
    }
}
