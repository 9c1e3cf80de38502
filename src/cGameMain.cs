/*
 * Runs one baseball match scene: Start picks the mode and either starts fresh or restores a save,
 * then hands control to a PlayMaker state machine through SendEvent, and that machine calls the
 * public methods here. SimulateGameData plays the match with CPU-chosen commands and stores every
 * pitch as BatterResult records in m_GameData until a chance, a full base or the end stops it.
 * UpdateGameData replays those records pitch by pitch on a repeating Invoke timer. At each stop,
 * SetVs prepares an interactive confrontation, and SelectComand plays one pitch from the player's
 * command and picks the next presentation scene. State shared through m_GameData, m_BaseBall and
 * cGlobalData is serialized, encrypted and saved after each step so ResultDataToObject can resume
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Library.Common;

/// <summary>
/// Half-innings are numbered from zero in Count.ining. An even value is the top half and an odd
/// value the bottom, so ining / 2 is the zero-based inning and ining % 2 is the batting side's
/// index into scoreall and hitcount. For example, ining 5 is the bottom of the third inning, and
/// its runs go to scoreall[1].
/// </summary>
public class cGameMain : cActor {
    /// <summary>
    /// The match engine. Start creates it, and ResultDataToObject can replace it with an instance
    /// rebuilt from the saved Count, so code here reads it through this field each time.
    /// </summary>
    public cBaseBallMain m_BaseBall;
    [SerializeField]
    private Text[] m_DebHitData;
    [SerializeField]
    private Text[] m_DebResData;
    [SerializeField]
    private cSoundMain m_SoundMain;
    [SerializeField]
    private cButtonTouchEffect[] m_Command;
    [SerializeField]
    private cButtonTouchEffect m_Time;
    [SerializeField]
    private GameObject[] m_BatterHitLog;
    [SerializeField]
    private Sprite[] m_HitLogSprite;
    [SerializeField]
    private GameObject[] m_BatterHitPointLog;
    [SerializeField]
    private Sprite[] m_HitPointLogSprite;
    [SerializeField]
    private cResultEventController m_ResultEvent;
    [SerializeField]
    private cGameTransition m_GameTransition;
    /// <summary>
    /// Index of the side the player controls, 0 or 1, copied from cGlobalData.playerteam in
    /// InitGameData and ResultDataToObject. When ining % 2 equals it, the player is batting.
    /// </summary>
    public int m_PlayerTeam = 0;
    [SerializeField]
    private cGameEnd m_GameEnd;
    [SerializeField]
    private cEventLotData m_EventLotData;
    /// <summary>
    /// Phase of the scene. UpdateGameData only does work in MAIN, and it moves the phase to END
    /// once the recorded results run out after the match has ended.
    /// </summary>
    private eGameMainStatus m_GameStatus;
    [SerializeField]
    private Animator m_UmpireAnim;
    [SerializeField]
    private GameObject m_InstructionCommand;
    [SerializeField]
    private cKiaiGauge m_KiaiGauge;
    [SerializeField]
    private cScoreBord m_ScoreBord;
    [SerializeField]
    private cOrderData m_OrderData;
    [SerializeField]
    private cIndicator m_Indicator;
    [SerializeField]
    private cVsData m_VsData;
    [SerializeField]
    private GameObject m_DebugVSResult;
    [SerializeField]
    private Text m_DebugVSResultText;
    [SerializeField]
    private bool m_DebugVSResultFlg;
    /// <summary>
    /// Display names in board order: slot 0 is the side batting in even half-innings. SetOrderData
    /// fills it from gameTeamData according to m_PlayerTeam.
    /// </summary>
    string[] m_TeamName;

    [SerializeField]
    private cVsEvent m_VsEvent;
    [SerializeField]
    private GameObject m_HiSpeedCamera;
    [SerializeField]
    private GameObject m_VsCamera;

    /// <summary>
    /// Set by Notify on server-error and update notices. From then on ActiveHiSpeedFlag no longer
    /// turns fast replay on for this scene.
    /// </summary>
    private bool m_bHiSpeedOff;  //Hi-Speedを使うかのフラグ

    /// <summary>
    /// Set when SetBallData stops the simulation for a runner-in-scoring-position chance, and
    /// cleared at each three-out change. This allows at most one such stop per half-inning.
    /// </summary>
    private bool m_bVSSceneToIning;

    /// <summary>
    /// Set by CheckVSScene when the interactive pitch finished the at-bat. CheckScene then goes to
    /// the up-window instead of the command screen and clears the flag.
    /// </summary>
    private bool m_bVSEnd;

    [SerializeField]
    private cMemberChange m_MemberChange;
    private int m_PlayerCommand;    //プレイヤーの選択したコマンド保存用
    [SerializeField]
    private GameObject m_TitleChanger;
    private GameObject m_PrefecturesNameChanger;
    [SerializeField]
    private cModelChange m_ModelChange;
    [SerializeField]
    private cSkillController m_SkillController;
    /// <summary>
    /// Current replay speed. ChangeHiSpeedGame sets it from the button id by a direct cast, so ids
    /// 0, 1 and 2 become SLOW, NORMAL and HI.
    /// </summary>
    private eAutoGameSpeed m_GameSpeed;
    [SerializeField]
    private cAutoSpeedButton m_AutoSpeedButton;
    /// <summary>
    /// True while ShowUpResult's automatic result presentation runs. UpDateHiSpeedGame does nothing
    /// while it is set, and AutoDetaileUpdate clears it.
    /// </summary>
    public bool m_bAutoResult;
    /// <summary>
    /// The latest finisher or skill effect instance created by the Set...Skill methods.
    /// AfterNormalSkill, ShowSpecialSkill and ChangeEndBatterSkill destroy it.
    /// </summary>
    private GameObject m_SkillObject;

    /// <summary>
    /// Set when the replay reaches the end of a finished match. InitGameData and ReloadData clear
    /// it.
    /// </summary>
    private bool m_GameEndFlg;
    [SerializeField]
    private Text[] m_DebugDeta;

    [SerializeField]
    private PlayMakerFSM m_PlayMaker;

    [SerializeField]
    private cChampionData m_ChampionData;
    [SerializeField]
    private cSongData m_SongData;
    [SerializeField]
    private cModelLoad m_ModelLoad;

    /// <summary>
    /// Seconds between UpdateGameData calls during replay. ChangeHiSpeedGame sets it to 0.2, 0.1 or
    /// 0.01.
    /// </summary>
    private float m_HiSpeedTime = 0.1f;
    /// <summary>
    /// Interval of the repeating invoke that is running, or -1 when none runs. UpDateHiSpeedGame
    /// compares it with m_HiSpeedTime, so it only restarts the timer when the speed changed or
    /// after CancelUpdateGameData.
    /// </summary>
    private float m_HiSpeedTimeNow = -1f;
    /// <summary>
    /// Seconds ChangeDelay waits before ChangeUpWindow: 1 at the two slower speeds and 0 at the
    /// fastest.
    /// </summary>
    private float m_ChangeDelay = 1f;
    /// <summary>
    /// Queue of pending substitutes. The setters insert at index 0 and ChangePlayerModelLoad reads
    /// index 0, so the newest entry is the one loaded. SimulateGameData clears the queue when the
    /// engine reports a batter change.
    /// </summary>
    private List<cCharactorData.Parameta> m_ChangeList = new List<cCharactorData.Parameta>();
    /// <summary>
    /// Which kind of substitution ChangePlayerModelLoad loads. With NONE it does nothing.
    /// </summary>
    private ePlayerChange m_PlayerChangeType = ePlayerChange.NONE;

    //UnityのModelLoad対応
    [SerializeField]
    private GameObject m_BallSpeedArea;
    [SerializeField]
    private cGameAssetBundleLoad m_GameAssetBundle;
    [SerializeField]
    private cHomerunEffect m_HomeRunEffect;

    /// <summary>
    /// Separators between the ten fields of the save string. ResultDataToString uses them in order,
    /// and DecodeSaveString splits on all of them at once. No field's text may contain any of them,
    /// or the split yields extra parts and every later index shifts.
    /// </summary>
    public static string[] SplitStr = { "ケセランパサラン",
        "けせらんぱさらん",
        "山田博士次郎？？",
        "もじゃもじゃー",
        "ちーりーちーりー",
        "もじゃ山もじゃ助",
        "髪の毛超ちりちり",
        "Ｋマジックひろし",
        "やさしいあめの人"
    };

    /// <summary>
    /// Set by ReloadData when a resumed match still has a simulation to rebuild. While it is set,
    /// SetVs steps the batter index back before advancing it, and SimulateGameData keeps
    /// m_bSimulation. SelectComand clears it.
    /// </summary>
    private bool m_bReloadData;

    [SerializeField]
    private cTutorialController m_TutorialCtrl;
    /// <summary>
    /// Which canned tutorial block SimulateGameData loads next: 0 loads the opening block, and any
    /// other value loads the closing block.
    /// </summary>
    private int m_TutorialStep;

    [Tooltip("Lobi録画中の示唆アイコン")]
    [Header("固有")]
    [SerializeField]
    private Image m_LobiRecordIcon;

    /// <summary>
    /// The last four at-bat results in the log, oldest first. NOT_DATA marks an empty slot.
    /// </summary>
    private cGameLotData.eATBATRESULT[] m_HitLog = new cGameLotData.eATBATRESULT[4];
    /// <summary>
    /// Runs scored for the m_HitLog entry at the same index. A value of 0 hides that slot's points
    /// icon.
    /// </summary>
    private int[] m_HitPointLog = new int[4];
    //復帰用に保存するデータ
    private bool[] m_bStaminaEmpty = new bool[2];
    /// <summary>
    /// Finisher use per side, with index 0 the player and index 1 the CPU. The value is -1 when no
    /// finisher was chosen, 0 when CheckFinisher found no matching finisher, and otherwise the
    /// finisher id. SelectComand fills it, and CheckScene resets both entries to -1.
    /// </summary>
    private int[] m_UesFinisher = new int[2];
    /// <summary>
    /// Three-entry copy of m_GameData.m_RunnerData, refreshed in CommandSelectActive.
    /// </summary>
    public int[] m_RunnerBuffer = new int[3];
    //自動結果を再生するためのデータ
    private cAutoMode m_AutoModeData = new cAutoMode();
    //作成した結果を格納するクラス
    private GameData m_GameData = new GameData();
    //各打者の結果を格納するクラス
    private BatterResult m_BatterResult = new BatterResult();

    /// <summary>
    /// Whether fast replay is allowed. UpDateHiSpeedGame only starts the repeating UpdateGameData
    /// while this is true.
    /// </summary>
    public bool m_bHiSpeed { get; private set; } //Hi-Speedフラグ
    public cGameLotData.ePITCHERCOMMAND PitcherCommand { get; set; }
    public cGameLotData.eBATTINGCOMMAND BatterCommand { get; set; }
    /// <summary>
    /// Set by SelectComand for some finisher outcomes on the batting side, and cleared by
    /// ChangeBatterSkill and at the start of each SelectComand presentation choice.
    /// </summary>
    public bool m_bBatterSkill { get; private set; }
    /// <summary>
    /// Marks the pitcher of side index _ining as tired; callers pass ining % 2. SimulateGameData
    /// reads the flag at the start of an at-bat to bring in a CPU reliever, and SetPitcherChange
    /// clears it.
    /// </summary>
    public void OnStaminaEmpty(int _ining) { m_bStaminaEmpty[_ining] = true; }
    public int[] UesFinisher { get { return m_UesFinisher; } }
    /// <summary>
    /// True when the last command came from the pitching set, meaning the player was pitching.
    /// </summary>
    public bool m_bPlayerPitcher { get; private set; }
    /// <summary>
    /// Breaking-ball type ids for the current pitcher's three slots, where 0 is an empty slot.
    /// SelectComand fills it.
    /// </summary>
    public int[] m_PitcherBreakingBall { get; private set; }
    /// <summary>
    /// -1 for a straight ball. Otherwise it is a breaking-ball type id that indexes downRate in
    /// SetPitcherBallSpeed and the name array in SetSpeedArea.
    /// </summary>
    public int m_BreakingBallKind { get; private set; }
    /// <summary>
    /// Displayed pitch speed, set by SetPitcherBallSpeed.
    /// </summary>
    public int m_BallSpeed { get; private set; }
    public int m_PitcherDominant { get; private set; }
    public cAutoMode AutoModeData { get { return m_AutoModeData; } private set { m_AutoModeData = value; } }
    public eAutoGameSpeed GameSpeed { get { return m_GameSpeed; } private set { m_GameSpeed = value; } }
    public GameData pGameData { get { return m_GameData; } set { m_GameData = value; } }
    /// <summary>
    /// Whether CheckGameEnd applies its called-game rule. Start decides this from the mode and the
    /// tournament title.
    /// </summary>
    public bool m_bCalled { get; private set; }
    public cTutorialController pTutorialCtrl { get { return m_TutorialCtrl; } }

	// Use this for initialization
	void Start () {
        //試合データの作成
        Debug.Log("cGlobalData.playerteam = " + cGlobalData.playerteam);

        cGlobalData.AddDebugStr("cGlobalData.playerteam = " + cGlobalData.playerteam);

        // A fresh engine comes first. ResultDataToObject below may replace it with the saved one.
        m_BaseBall = new cBaseBallMain();

        m_GameStatus = eGameMainStatus.PREGAME;
        m_TeamName = new string[2];
        m_TeamName[0] = "上宮";
        m_TeamName[1] = "駒大苫小牧";
        // Each mode fills gameTeamData from its own source list, teamdata here and proTeamData in
        // the other mode, and sends its own analytics start event.
        if( cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN ) {
            cGoogleAnalytics.SetEvent("GameMain", "StartKoushienPert", string.Empty, 0);
            // 基本設定
            SetDataKoushienMode();
            // ゲーム用チーム情報取得
            cGlobalData.gameTeamData[0] = new cTeamData(cGlobalData.teamdata[0]);
            cGlobalData.gameTeamData[1] = new cTeamData(cGlobalData.teamdata[1]);

        } else if( cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.BIG_REAG ){
            cGoogleAnalytics.SetEvent("GameMain", "StartBigLeague", string.Empty, 0);
            SetDataBigReagMode();
            // ゲーム用チーム情報取得
            cGlobalData.gameTeamData[0] = new cTeamData( cGlobalData.proTeamData[0] );
            cGlobalData.gameTeamData[1] = new cTeamData( cGlobalData.proTeamData[1] );
        }

        // If a clone of the prefecture-name prefab already exists in the scene it is reused.
        // Otherwise one is loaded from Resources and created inactive. GetPrefecturesNameSprite
        // reads child images from it.
        m_PrefecturesNameChanger = GameObject.Find("PrefecturesNameChanger(Clone)");
        if (m_PrefecturesNameChanger == null) {
            GameObject Dobject = (GameObject)Resources.Load("Prefab/UI/PrefecturesNameChanger");
            m_PrefecturesNameChanger = (GameObject)Instantiate(Dobject, Vector3.zero, Quaternion.identity);
            m_PrefecturesNameChanger.SetActive(false);
        }

        // Every match starts at the slowest replay speed, and the speed button is set to match.
        m_GameSpeed = eAutoGameSpeed.SLOW;
        m_AutoSpeedButton.ChangeMode((int)m_GameSpeed);

        //コールドゲームが適用される大会かどうか
        if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN)
        {
            m_bCalled = false;
            // The called-game rule applies only to the listed early-round titles, or when
            // nowGameTitle returns -1. All other titles, and the other mode, play without it.
            int device = cGlobalData.nowGameTitle();
            if( device == (int)cGlobalData.eTitle.SummerPreliminary           //夏予選1回戦
                    || device == (int)cGlobalData.eTitle.SummerPreliminary2   //夏予選2回戦
                    || device == (int)cGlobalData.eTitle.AutumnPrefectures    //秋の地区予選
                    || device == (int)cGlobalData.eTitle.AutumnBloc           //秋の県予選1回戦
                    || device == -1
                )
            {
                m_bCalled = true;
            }
        }
        else
        {
            m_bCalled = false;
        }

        //暫定対応：データ初期化しておかないと強制終了する
        m_PitcherBreakingBall = new int[3];

        //チュートリアル中は、セーブデータは見ないで読み込む
        if (cGlobalData.tutorialId >= cGlobalData.TUTORIAL_KOUSIEN_MAIN_SIAI_PUSH &&
            cGlobalData.tutorialId <= cGlobalData.TUTORIAL_SHIAI_VS_END) {
            // A tutorial id inside the match range is rewound to TUTORIAL_ORDER and the save is
            // not read. The match tutorial therefore always starts from its first step.
            cGlobalData.tutorialId = cGlobalData.TUTORIAL_ORDER;
            m_TutorialStep = 0;
            m_PlayMaker.SendEvent("SWITCH_1");
        } else {
            // The save status picks the state machine branch. PRE_GAME, or no restorable data,
            // starts fresh through SWITCH_1. A successful restore goes through SWITCH_2 after
            // filling m_GameData, m_BaseBall and m_PlayerTeam by reference.
            int savestatus = GetSaveStatus();
            if (savestatus == (int)eSaveStatus.PRE_GAME) {
                //対戦表示画面まで行っているがゲーム中の記録がなければ、
                m_PlayMaker.SendEvent("SWITCH_1");
            } else if (ResultDataToObject(ref m_GameData, ref m_BaseBall, ref m_PlayerTeam)) {
                //Resumeボタン押してすぐに閉じた時の状態
                m_PlayMaker.SendEvent("SWITCH_2");
            } else {
                //ゲーム情報がない普通に開始
                m_PlayMaker.SendEvent("SWITCH_1");
            }
        }

        //LOBIの録画を起動し、動画撮影か確認
        bool isLobiRecordStart = false;
        // Recording starts only when the user reserved it, the saved setting allows it and the
        // recorder is able to record. The microphone follows the commentary preference.
        if (cSystem.PrefMgr.UserData.IsReserveRecord &&
            cSystem.PrefMgr.SaveData.IsUseLobiRecord &&
            cSystem.LobiMgr.Record.CanRecording)
        {
            isLobiRecordStart = true;
            cSystem.LobiMgr.Record.EnableMic = cSystem.PrefMgr.UserData.IsReserveCommentary;
            cSystem.LobiMgr.Record.StartCapturing();
        }

        // The recording icon is shown exactly when capture was started above.
        if (m_LobiRecordIcon)
        {
            m_LobiRecordIcon.enabled = isLobiRecordStart;
        }
	}

    /// <summary>
    /// 甲子園モード時のゲーム用チーム情報を各画面へ送信
    /// </summary>
    private void SetDataKoushienMode() {
        // Clears the change flags on the player's team data before every match in this mode.
        cGlobalData.teamdata[0].ChangeFlgdAllReset();
        // During the tutorial the opponent is replaced by a randomly generated team built from
        // JSON, placed in the player's prefecture. The player is forced to side 0, and the
        // opponent uniform is set explicitly below.
        if(cGlobalData.tutorialId <= cGlobalData.TUTORIAL_SHIAI_VS_END) {
            cGlobalData.teamdata[0].teamname = cGlobalData.playerteamname;

            cGlobalData.teamdata[1] = new cTeamData();
            cTeamDataCreator teamdatascript = new cTeamDataCreator();
            string teamdataJson = teamdatascript.CreateTeamDataRandom(8, "天下無双大学");
            cTeamDataJson returnTeam = JsonUtility.FromJson<cTeamDataJson>(teamdataJson);
            cGlobalData.teamdata[1].SetTeamDataJson(returnTeam);
            cGlobalData.teamdata[1].areaId = cGlobalData.prefectures;
            cGlobalData.playerteam = 0;

            //チュートリアル用に設定(色は設定していない)
            cGlobalData.opponentUniform.headLogo = "T";
            // Tutorial opponent uniform: two logos and twelve colour slots, each an RGBA Color32.
            // An alpha of 0 makes that part transparent.
            cGlobalData.opponentUniform.chestLogo = "天下無双";
            //制帽の色(黒)
            cGlobalData.opponentUniform.colorData[0] =  new Color32(0,0,0,255);
            //制帽のつば・帽章(紫)
            cGlobalData.opponentUniform.colorData[1] =  new Color32(128,0,128,255);
            //帽子のロゴの色(白)
            cGlobalData.opponentUniform.colorData[2] =  new Color32(255,255,255,255);
            //帽子のロゴの縁取り(透明)
            cGlobalData.opponentUniform.colorData[3] =  new Color32(0,0,0,0);
            //制帽のつばの色(黒)
            cGlobalData.opponentUniform.colorData[4] =  new Color32(0,0,0,255);
            //制帽のつばのロゴの縁取り(透明)
            cGlobalData.opponentUniform.colorData[5] =  new Color32(0,0,0,0);
            //制帽のつばのロゴの色(白)
            cGlobalData.opponentUniform.colorData[6] =  new Color32(255,255,255,255);
            //制帽のつばのロゴの縁取り(透明)
            cGlobalData.opponentUniform.colorData[7] =  new Color32(0,0,0,0);
            //上半袖のメインカラー(黒)
            cGlobalData.opponentUniform.colorData[8] =  new Color32(0,0,0,255);
            //上半袖のラインカラー(透明)
            cGlobalData.opponentUniform.colorData[9] =  new Color32(0,0,0,0);
            //上半袖の袖口のライン(紫)
            cGlobalData.opponentUniform.colorData[10] =  new Color32(128,0,128,255);
            //パンツの色(紫)
            cGlobalData.opponentUniform.colorData[11] =  new Color32(128,0,128,255);
        }
    }

    /// <summary>
    /// ビックリーグモード時のゲーム用チーム情報を各画面へ送信
    /// </summary>
    private void SetDataBigReagMode() {
        try {
        } catch {
            Debug.Log("SetDataBigReagMode :: Error!!!!");
        }
    }

    /// <summary>
    /// Resets every display and the result store for a fresh match, then moves the state machine
    /// on. m_GameData gets a new empty result list and a new Count, so the first SimulateGameData
    /// pass starts from the first at-bat. The status becomes PLAYBALL before TRANSITION is sent.
    /// </summary>
    public void InitGameData() {
        m_PlayerTeam = cGlobalData.playerteam;
        // The second argument is true here and false in ReloadData, which rebuilds an existing
        // match.
        m_BaseBall.GameInit(m_PlayerTeam, true);

        m_GameEndFlg = false;

        m_ScoreBord.InitScoreBord();
        m_OrderData.SetOrderCursor(0, 0, 0);

        InitHitLog();
        m_Indicator.InitIndicator();

        SetOrderData();

        m_ChangeList.Clear();

        m_bVSSceneToIning = false;

        m_bVSEnd = false;

        m_GameData.m_BattterResult = new List<BatterResult>();
        m_GameData.m_ResultCount = 0;
        m_GameData.m_Count = new cBaseBallMain.Count();

        m_GameStatus = eGameMainStatus.PLAYBALL;
        m_PlayMaker.SendEvent("TRANSITION");
    }

    /// <summary>
    /// 表示部分に名前を代入
    /// </summary>
    private void SetOrderData() {
        // Creates the array when it is missing so the assignments below cannot fail.
        if (m_TeamName == null) {
            m_TeamName = new string[2];
        }

        // Display slot 0 is the side batting in even half-innings: gameTeamData[0] when
        // m_PlayerTeam is 0, otherwise gameTeamData[1]. The same mapping feeds the scoreboard,
        // order board, indicator and order lists.
        if (m_PlayerTeam == 0) {
            m_TeamName[0] = cGlobalData.gameTeamData[0].teamname;
            m_TeamName[1] = cGlobalData.gameTeamData[1].teamname;
        }
        else {
            m_TeamName[0] = cGlobalData.gameTeamData[1].teamname;
            m_TeamName[1] = cGlobalData.gameTeamData[0].teamname;
        }

        m_ScoreBord.SetTeamName(m_TeamName[0], m_TeamName[1]);
        m_OrderData.SetTeamName(m_TeamName[0], m_TeamName[1]);
        m_Indicator.SetTeamName(m_TeamName[0], m_TeamName[1]);

        if (m_PlayerTeam == 0) {
            m_OrderData.SetOrderData(cGlobalData.gameTeamData[0], 0);
            m_OrderData.SetOrderData(cGlobalData.gameTeamData[1], 1);
        }
        else {
            m_OrderData.SetOrderData(cGlobalData.gameTeamData[1], 0);
            m_OrderData.SetOrderData(cGlobalData.gameTeamData[0], 1);
        }
    }

    /// <summary>
    /// プレイボールの選手紹介シーン作成不要落ち
    /// </summary>
    public void PlayBall() {
        // In the first two match tutorial steps, fast replay is turned off and the tutorial
        // overlay is shown before the main phase starts.
        if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_SHIAI ||
            cGlobalData.tutorialId == cGlobalData.TUTORIAL_SHIAI_SPEED) {
            DeActiveHiSpeedFlag();
            pTutorialCtrl.gameObject.SetActive(true);
        }
        // MAIN is the only status in which UpdateGameData works.
        m_GameStatus = eGameMainStatus.MAIN;
        m_PlayMaker.SendEvent("TRANSITION");
    }

    public void PrePlayBall() {
        m_SoundMain.PlayVoice(cSoundMain.eAUDIO_VOICE.VOICE_013);
        m_PlayMaker.SendEvent("TRANSITION");
    }

    /// <summary>
    /// Called repeatedly through InvokeRepeating from UpDateHiSpeedGame; each call moves the replay
    /// of the simulated records on by one step. The first call for an at-bat sets up the count,
    /// players and models and returns. Each later call applies the next recorded pitch. After the
    /// last pitch, runners and gauge are set; at SLOW speed the timer stops and the result scene
    /// takes over, while faster speeds settle the at-bat at once in SetSimulationBatterResult.
    /// </summary>
    private void UpdateGameData() {
        // Outside MAIN the repeating invoke keeps firing but does nothing.
        if (m_GameStatus != eGameMainStatus.MAIN) {
            return;
        }

        //終了判定
        if (m_GameData.m_BattterResult.Count <= m_GameData.m_ResultCount) {
            // All recorded results have been replayed. If the match has not ended, SetVs stops the
            // replay and opens the next interactive confrontation. Otherwise the match end is
            // shown and saved, and status END makes later timer ticks return at the status check.
            if (!m_GameData.m_bEnd) {
                SetVs();
                return;
            }

            m_SoundMain.StopBGM();
            m_OrderData.InitOrderCursor(-1);
            m_GameEndFlg = true;
            m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
            m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);

            m_PlayMaker.SendEvent("TRANSITION");

            m_GameStatus = eGameMainStatus.END;
            //ここでゲームデータを記録
            cTeamData[] teamdataArray = null;
            // The save needs the mode's source team list, teamdata or proTeamData. Any other mode
            // passes null.
            if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN) {
                teamdataArray = cGlobalData.teamdata;
            } else if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.BIG_REAG) {
                teamdataArray = cGlobalData.proTeamData;
            }
            ResultDataToString(this, m_GameData, teamdataArray, cGlobalData.gameTeamData, cGlobalData.userUniform, cGlobalData.opponentUniform, cGlobalData.playerteam, m_BaseBall.GameData, cGlobalData.manager_data, eSaveStatus.IN_GAME);
            return;
        }

        //チャンス判定を乗っけるので、現在のデータを取り出す
        BatterResult result_data = m_GameData.m_BattterResult[m_GameData.m_ResultCount];

        //ボール数
        if (result_data.m_BallData.Count <= m_GameData.m_BallCount) {
            // Keeps the pitch index within the record. For example, an index of 5 on a record with
            // 5 pitches becomes 4, the last pitch.
            m_GameData.m_BallCount--;
        }

        //ここで球の状況により、チャンスを作る。
        eBallData _balldata = result_data.m_BallData[m_GameData.m_BallCount];
        //ボールデータが最初で変化しているかどうか
        if (m_GameData.m_bBatterChange == false && m_GameData.m_BallCount == 0) {
            //最初の結果なので変更処理
            m_GameData.m_Count.strike = 0;
            m_GameData.m_Count.ball = 0;
            // The at-bat's half-inning and outs come from the record, so the display matches the
            // recorded state even after a change of sides.
            m_GameData.m_Count.ining = result_data.m_Ining;
            m_GameData.m_Count.outcount = result_data.m_OutCount;

            // When the previous record ended the half-inning, the bases are cleared for the new
            // one.
            if (m_GameData.m_ResultCount > 0) {
                if (m_GameData.m_BattterResult[m_GameData.m_ResultCount - 1].m_bChange) {
                    m_GameData.m_Count.runner = 0;
                }
            }

            // The batting slot is stored for the side at bat: the top batter for an even ining,
            // the bottom batter for an odd one.
            if (m_GameData.m_Count.ining % 2 == 0) {
                m_GameData.m_Count.topbatter = result_data.m_Butter;
            }
            else {
                m_GameData.m_Count.botbatter = result_data.m_Butter;
            }

            // NOT_DATA stops SetCountStatus from adding a hit-log entry for this setup step.
            m_GameData.m_Count.result.batresult = cGameLotData.eATBATRESULT.NOT_DATA;
            SetCountStatus(m_GameData.m_Count);

            // Marks the at-bat as set up, so the next call takes the pitch branch.
            m_GameData.m_bBatterChange = true;

            //ここで選手交代
            m_ModelChange.ResetModelNode();
            // Pitcher, catcher and batter models are refreshed for every new at-bat, and a
            // recorded substitution is applied before the first pitch is shown.
            SetPitcherModel();
            SetCatcherModel();
            ChengeBatter();

            //このタイミングで選手交代の反映を行う
            if (result_data.m_bChangePlayer) {
                MemberChange();
            }

            //ピッチャーの演出設定
            if (GameSpeed == eAutoGameSpeed.NORMAL) {
                // The pitcher's idle motion follows the replay speed. The setup call returns
                // without applying a pitch, so the first recorded pitch appears on the next tick.
                m_VsEvent.SetNormalSpeedMotion();
            } else if (GameSpeed == eAutoGameSpeed.HI) {
                m_VsEvent.SetHiSpeedMotionPitcher();
            } else {
                m_VsEvent.ResetPitcherWaitMotion();
            }
            return;
        }
        else {
            // Only STRIKE and BALL move the count, capped at 2 strikes and 3 balls, so the display
            // never shows a third strike or a fourth ball. FOUL, HIT and OUT leave the count
            // unchanged. Example: STRIKE, STRIKE, FOUL leaves 2 strikes.
            switch (_balldata) {

                case eBallData.STRIKE:
                if (m_GameData.m_Count.strike < 2) {
                    m_GameData.m_Count.strike++;
                }
                break;

                case eBallData.BALL:
                if (m_GameData.m_Count.ball < 3) {
                    m_GameData.m_Count.ball++;
                }
                break;
            }

            m_GameData.m_Count.result.batresult = cGameLotData.eATBATRESULT.NOT_DATA;
            // After this increment, m_BallCount equals the number of pitches already shown for the
            // record.
            m_GameData.m_BallCount++;

            // The last pitch of the record has been shown.
            if (result_data.m_BallData.Count <= m_GameData.m_BallCount) {
                m_GameData.m_Count.runner = result_data.m_Runner;
                m_KiaiGauge.SetKiaiGauge(result_data.m_KiaiGauge);
                // At SLOW speed the timer stops and the result scene is shown instead of settling
                // the at-bat here. At faster speeds the at-bat is settled now and the timer keeps
                // running.
                if (GameSpeed == eAutoGameSpeed.SLOW) {
                    m_GameTransition.ChengeSceneResult();
                    CancelUpdateGameData();
                    return;
                }
                else {
                    SetSimulationBatterResult();
                }
            }
        }
        // The pitch-branch count goes to the indicator, order cursor and hit log on every tick.
        SetCountStatus(m_GameData.m_Count);
    }

    /// <summary>
    /// ２倍速以上での演出用停止関数
    /// </summary>
    public void SetSimulationBatterResult() {
        // Settles the current record. It adds runs and the hit, records the batting result, and
        // moves the scoreboard on at a side change. Then it advances m_ResultCount to the next
        // record and resets the pitch index. It must run after m_BallCount has passed the last
        // pitch, because the hit check reads pitch m_BallCount - 1.
        BatterResult result_data = m_GameData.m_BattterResult[m_GameData.m_ResultCount];

        //得点と全得点計算
        m_GameData.m_Count.score[m_GameData.m_Count.ining % 2 * 15 + m_GameData.m_Count.ining / 2] += result_data.m_Point;
        // Per-inning runs share one array. Side 0 uses slots 0 to 14 and side 1 uses slots 15 to
        // 29, at ining % 2 * 15 + ining / 2. Example: ining 5, the bottom of the third, adds to
        // slot 15 + 2 = 17. scoreall keeps each side's running total.
        m_GameData.m_Count.scoreall[m_GameData.m_Count.ining % 2] += result_data.m_Point;
        m_GameData.m_Count.result.point = result_data.m_Point;
        m_ScoreBord.AddPointData(result_data.m_Point);
        // The scoring sound plays only when runs were scored.
        if (result_data.m_Point != 0) {
            m_SoundMain.PlaySE(cSoundMain.eAUDIO_SE.SE_012);
        }

        // Negative indexes are only written to the debug string, and the method carries on.
        if (m_GameData.m_ResultCount < 0) {
            cGlobalData.AddDebugStr("SetSimulationBatterResult m_ResultCount = "
                + m_GameData.m_ResultCount);
        }
        
        if (m_GameData.m_BallCount < 0) {
            cGlobalData.AddDebugStr("SetSimulationBatterResult m_BallCount = "
                + m_GameData.m_BallCount);
        }
        // The last shown pitch decides whether the at-bat adds to the side's hit total.
        if (result_data.m_BallData[m_GameData.m_BallCount - 1] == eBallData.HIT) {
            m_GameData.m_Count.hitcount[m_GameData.m_Count.ining % 2]++;
            m_ScoreBord.AddHitData();
        }

        m_GameData.m_Count.result.batresult = result_data.m_Result;

        // Only a record that ended the half-inning changes the inning display. Before ining 16 the
        // board always advances. At 16 it ends the inning display when side 1 leads. At 17 a tie
        // opens extra innings. From 18 to 28 it advances after an odd half-inning only on a tie,
        // and after an even half-inning always. Example: ining 16 with totals 2 to 3 calls
        // EndIning.
        if (result_data.m_bChange) {
            //チュートリアル分岐
            if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_SHIAI_SPEED && m_GameData.m_Count.ining == 1)
            {
                //一回・三振でチュートリアル発生
                DeActiveHiSpeedFlag();
                // In the speed tutorial, the change at ining 1 stops fast replay and shows the
                // overlay. If the tutorial's state machine is waiting in its start state, it is
                // also sent GOTO.
                pTutorialCtrl.gameObject.SetActive(true);
                if (pTutorialCtrl.pPlayMaker.ActiveStateName == "ShiaiStart") {
                    pTutorialCtrl.pPlayMaker.SendEvent("GOTO");
                } else {
                    pTutorialCtrl.gameObject.SetActive(true);
                }
            }

            //５回までは回表と回数が一致する
            if (m_GameData.m_Count.ining < 16) {
                m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
            } else if (m_GameData.m_Count.ining == 16) {
                //6回から生き残っているフラグの判定が始まる
                if (m_GameData.m_Count.scoreall[0] < m_GameData.m_Count.scoreall[1]) {
                    //終了時
                    m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                    m_ScoreBord.EndIning(m_GameData.m_Count.ining + 1);
                } else {
                    //残っていた
                    m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                    m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
                }
            } else if (m_GameData.m_Count.ining == 17) {
                //同点の場合延長戦判定
                if (m_GameData.m_Count.scoreall[0] == m_GameData.m_Count.scoreall[1]) {
                    //トーナメント方式なので引き分け終了はなし
                    m_ScoreBord.SetExtraGame();
                    m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
                }
            } else if (m_GameData.m_Count.ining < 29) {
                if (m_GameData.m_Count.ining % 2 == 1) {
                    //表の終了時
                    if (m_GameData.m_Count.scoreall[0] == m_GameData.m_Count.scoreall[1]) {
                        //残っていた
                        m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                        m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
                    }
                } else {
                    //裏の終了時
                    //残ってるケース
                    m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                    m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
                }
            }
            // The change scene is shown for every side change, whichever scoreboard branch ran.
            m_GameTransition.ChengeSceneChange();
        }

        // Moves to the next record and its first pitch; the setup step runs again on the next
        // UpdateGameData call.
        m_GameData.m_ResultCount++;
        m_GameData.m_BallCount = 0;
        m_GameData.m_bBatterChange = false;
    }

    /// <summary>
    /// ゲームデータの作成処理
    /// </summary>
    private void SimulateGameData() {

        // Builds the records that UpdateGameData replays. In the tutorial it appends a fixed
        // script. Otherwise it runs the engine pitch by pitch with CPU commands and stores each
        // pitch through SetBallData until a stop: a chance, a full base or the end of the match.
        // Team orders are snapshotted first and written back afterwards, and the state is saved at
        // the end. playbogo stays false until the one-time checks at the top of the loop have run.
        bool playbogo = false;

        // Tutorial ids at or below TUTORIAL_SHIAI_VS_END get canned records instead of a
        // simulation.
        if (cGlobalData.tutorialId <= cGlobalData.TUTORIAL_SHIAI_VS_END) {
            //ここで専用データを流し込む
            m_GameData.m_BallCount = 0;

            if (m_TutorialStep == 0) {
                // Each record gives the batter slot, pitcher, half-inning, pitches, direction,
                // detail, result, runners, outs, runs, whether the side changed, and the gauge
                // value, in the constructor's parameter order.
                BatterResult[] tutorialdata1 = {
					new BatterResult(0, 0, 0, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_L_FLY, 0, 0, 0, false, 100 ),
					new BatterResult(1, 0, 0, new eBallData[]  { eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_S_LINERA, 0, 1, 0, false, 100 ),
					new BatterResult(2, 0, 0, new eBallData[]  { eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_3_GROUNDER, 0, 2, 0, true, 100 ),
					new BatterResult(0, 0, 1, new eBallData[]  { eBallData.FOUL, eBallData.STRIKE, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_P_GROUNDER, 0, 0, 0, false, 100 ),
					new BatterResult(1, 0, 1, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 1, 1, 0, false, 100 ),
					new BatterResult(2, 0, 1, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HOMERUN, cGameLotData.eATBATRESULT.HOMERUN_LEFT, 0, 1, 2, false, 100 ),
					new BatterResult(3, 0, 1, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_C_FLY, 0, 1, 0, false, 100 ),
					new BatterResult(4, 0, 1, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.FOUL, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 2, 0, true, 100 ),
					new BatterResult(3, 0, 2, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 0, 0, false, 100 ),
					new BatterResult(4, 0, 2, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 1, 0, false, 100 ),
					new BatterResult(5, 0, 2, new eBallData[]  { eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_2_LINERA, 0, 2, 0, true, 100 ),
					new BatterResult(5, 0, 3, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.HIT}, 0, eDetail.HIT3, cGameLotData.eATBATRESULT.HIT3_LEFT, 0, 0, 0, false, 100 ),
					new BatterResult(6, 0, 3, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.FOUL, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_LEFT, 4, 0, 1, false, 100 ),
					new BatterResult(7, 0, 3, new eBallData[]  { eBallData.OUT}, 0, eDetail.BUNT, cGameLotData.eATBATRESULT.OUT_SACRIFICEBUNT, 1, 1, 0, false, 100 ),
					new BatterResult(8, 0, 3, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.OUT_STRIKE, 4, 1, 0, false, 100 ),
					new BatterResult(0, 0, 3, new eBallData[]  { eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_S_LINERA, 5, 1, 0, false, 100 ),
					new BatterResult(1, 0, 3, new eBallData[]  { eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_S_LINERA, 5, 2, 0, true, 100 ),
					new BatterResult(6, 0, 4, new eBallData[]  { eBallData.FOUL, eBallData.FOUL, eBallData.BALL, eBallData.BALL, eBallData.FOUL, eBallData.FOUL, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 0, 0, false, 100 ),
					new BatterResult(7, 0, 4, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.STRIKE}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 1, 0, false, 100 ),
					new BatterResult(8, 0, 4, new eBallData[]  { eBallData.HIT}, 0, eDetail.HIT2, cGameLotData.eATBATRESULT.HIT2_RIGHT, 0, 2, 0, false, 100 ),
					new BatterResult(0, 0, 4, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.FOUL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_L_FLY, 2, 2, 0, true, 100 ),
					new BatterResult(2, 0, 5, new eBallData[]  { eBallData.FOUL, eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 0, 0, 0, false, 100 ),
					new BatterResult(3, 0, 5, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_LEFT, 1, 0, 0, false, 100 ),
					new BatterResult(4, 0, 5, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_LEFT, 5, 0, 1, false, 100 ),
					new BatterResult(5, 0, 5, new eBallData[]  { eBallData.BALL, eBallData.HIT}, 0, eDetail.SACRIFICEFLY, cGameLotData.eATBATRESULT.OUT_SACRIFICEFLY, 5, 0, 1, false, 100 ),
					new BatterResult(6, 0, 5, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.FOUL, eBallData.BALL, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 1, 1, 0, false, 100 ),
					new BatterResult(7, 0, 5, new eBallData[]  { eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_CENTER, 3, 1, 0, false, 100 ),
					new BatterResult(8, 0, 5, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.FOUL, eBallData.BALL, eBallData.FOUL, eBallData.FOUL, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 7, 1, 0, false, 100 ),
					new BatterResult(0, 0, 5, new eBallData[]  { eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_CENTER, 7, 2, 2, false, 100 ),
					new BatterResult(1, 0, 5, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_LEFT, 3, 2, 1, false, 100 ),
					new BatterResult(2, 0, 5, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_L_FLY, 5, 2, 0, true, 100 ),
					new BatterResult(1, 0, 6, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.FOUL, eBallData.FOUL, eBallData.FOUL, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_SECOND, 0, 0, 0, false, 100 ),
					new BatterResult(2, 0, 6, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_L_FLY, 1, 0, 0, false, 100 ),
					new BatterResult(3, 0, 6, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.FOUL, eBallData.FOUL, eBallData.BALL, eBallData.BALL, eBallData.FOUL, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 1, 1, 0, false, 100 ),
					new BatterResult(4, 0, 6, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.FOUL, eBallData.BALL, eBallData.FOUL, eBallData.BALL, eBallData.FOUL, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 1, 2, 0, false, 100 ),
					new BatterResult(5, 0, 6, new eBallData[]  { eBallData.STRIKE, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_C_FLY, 3, 2, 0, true, 100 ),
					new BatterResult(3, 0, 7, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_R_FLY, 0, 0, 0, false, 100 ),
					new BatterResult(4, 0, 7, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 0, 1, 0, false, 100 ),
					new BatterResult(5, 0, 7, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_THIRD, 1, 1, 0, false, 100 ),
					new BatterResult(6, 0, 7, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 3, 1, 0, false, 100 ),
					new BatterResult(7, 0, 7, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.FOUL, eBallData.FOUL, eBallData.FOUL, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_RIGHT, 7, 1, 1, false, 100 ),
					new BatterResult(8, 0, 7, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 7, 1, 1, false, 100 ),
					new BatterResult(0, 0, 7, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_R_FLY, 7, 1, 0, false, 100 ),
					new BatterResult(1, 0, 7, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 7, 2, 1, false, 100 ),
					new BatterResult(2, 0, 7, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.OUT_STRIKE, 7, 2, 1, false, 100 ),
					new BatterResult(3, 0, 7, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 7, 2, 1, false, 100 ),
					new BatterResult(4, 0, 7, new eBallData[]  { eBallData.BALL, eBallData.HIT}, 0, eDetail.HIT2, cGameLotData.eATBATRESULT.HIT_CENTER, 7, 2, 3, false, 100 ),
					new BatterResult(5, 0, 7, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.STRIKE, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 2, 2, 0, true, 100 ),
					new BatterResult(6, 0, 8, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HOMERUN, cGameLotData.eATBATRESULT.HOMERUN_RIGHT, 0, 0, 1, false, 100 ),
					new BatterResult(7, 0, 8, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.STRIKE}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 0, 0, false, 100 ),
					new BatterResult(8, 0, 8, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.FOUL, eBallData.BALL, eBallData.FOUL, eBallData.BALL, eBallData.FOUL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_L_FLY, 0, 1, 0, false, 100 ),
					new BatterResult(0, 0, 8, new eBallData[]  { eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_2_LINERA, 0, 2, 0, true, 100 ),
					new BatterResult(6, 0, 9, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 0, 0, 0, false, 100 ),
					new BatterResult(7, 0, 9, new eBallData[]  { eBallData.STRIKE, eBallData.FOUL, eBallData.FOUL, eBallData.BALL, eBallData.FOUL, eBallData.BALL, eBallData.BALL, eBallData.FOUL, eBallData.FOUL, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_CENTER, 1, 0, 0, false, 100 ),
					new BatterResult(8, 0, 9, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.FOUL, eBallData.BALL, eBallData.STRIKE, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 5, 0, 0, false, 100 ),
					new BatterResult(0, 0, 9, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_CENTER, 7, 0, 1, false, 100 ),
					new BatterResult(1, 0, 9, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.BALL}, 0, eDetail.SACRIFICEFLY, cGameLotData.eATBATRESULT.OUT_SACRIFICEFLY, 7, 0, 1, false, 100 ),
					new BatterResult(2, 0, 9, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.BALL}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_RIGHT, 3, 1, 1, false, 100 ),
					new BatterResult(3, 0, 9, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.FOUL, eBallData.BALL, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 3, 1, 0, false, 100 ),
					new BatterResult(4, 0, 9, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_CENTER, 3, 2, 1, false, 100 ),
					new BatterResult(5, 0, 9, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 5, 2, 0, true, 100 ),
					new BatterResult(1, 0, 10, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 0, 0, 0, false, 100 ),
					new BatterResult(2, 0, 10, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 1, 0, 0, false, 100 ),
					new BatterResult(3, 0, 10, new eBallData[]  { eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_C_FLY, 3, 0, 0, false, 100 ),
					new BatterResult(4, 0, 10, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.FOUL, eBallData.BALL, eBallData.FOUL, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_RIGHT, 3, 1, 1, false, 100 ),
					new BatterResult(5, 0, 10, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_3_GROUNDER, 3, 1, 0, false, 100 ),
					new BatterResult(6, 0, 10, new eBallData[]  { eBallData.HIT}, 0, eDetail.HOMERUN, cGameLotData.eATBATRESULT.HOMERUN_RIGHT, 3, 2, 3, false, 100 ),
					new BatterResult(7, 0, 10, new eBallData[]  { eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 2, 0, true, 100 ),
					new BatterResult(6, 0, 11, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.STRIKE, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_L_FLY, 0, 0, 0, false, 100 ),
					new BatterResult(7, 0, 11, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_CENTER, 0, 1, 0, false, 100 ),
					new BatterResult(8, 0, 11, new eBallData[]  { eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_3_GROUNDER, 1, 1, 0, false, 100 ),
					new BatterResult(0, 0, 11, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_CENTER, 2, 1, 1, false, 100 ),
					new BatterResult(1, 0, 11, new eBallData[]  { eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_1_GROUNDER, 1, 2, 0, true, 100 ),
					new BatterResult(8, 0, 12, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_RIGHT, 0, 0, 0, false, 100 ),
					new BatterResult(0, 0, 12, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 1, 0, 0, false, 100 ),
					new BatterResult(1, 0, 12, new eBallData[]  { eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_C_FLY, 1, 1, 0, false, 100 ),
					new BatterResult(2, 0, 12, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_1_GROUNDER, 1, 2, 0, true, 100 ),
					new BatterResult(2, 0, 13, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.BALL}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 0, 0, false, 100 ),
					new BatterResult(3, 0, 13, new eBallData[]  { eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_2_LINERA, 1, 0, 0, false, 100 ),
					new BatterResult(4, 0, 13, new eBallData[]  { eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_L_FLY, 1, 1, 0, false, 100 ),
					new BatterResult(5, 0, 13, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_RIGHT, 1, 2, 0, false, 100 )
                };

                m_GameData.m_BattterResult.AddRange(tutorialdata1);
                // The engine is placed where the opening script stops: ining 13, two outs, runner
                // value 5 (bits 1 and 4), a count of 2 strikes and 3 balls, and totals of 5 to 21.
                // The interactive confrontation that follows starts from there.
                m_BaseBall.GameData.outcount = 2;
                m_BaseBall.GameData.runner = 5;
                m_BaseBall.GameData.strike = 2;
                m_BaseBall.GameData.ball = 3;
                m_BaseBall.GameData.ining = 13;

                m_BaseBall.GameData.scoreall[0] = 5;
                m_BaseBall.GameData.scoreall[1] = 21;

                m_PlayMaker.SendEvent("TRANSITION");
            } else {


                // Later steps: the board moves on, the hit log is cleared and the change flag
                // reset. The closing script is then appended and the match marked ended so the
                // replay finishes it, and the engine totals are set to the final 6 to 22.
                m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
                InitHitLog();
                m_BaseBall.GameData.changflg = false;

                //演出終了時のデータ
                BatterResult[] tuto_simulatedata = {
					new BatterResult(3, 0, 14, new eBallData[]  { eBallData.BALL, eBallData.BALL, eBallData.BALL, eBallData.STRIKE, eBallData.FOUL, eBallData.FOUL, eBallData.FOUL, eBallData.FOUL, eBallData.OUT}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 0, 0, false, 100 ),
					new BatterResult(4, 0, 14, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.STRIKE, eBallData.FOUL, eBallData.BALL, eBallData.HIT}, 0, eDetail.HIT2, cGameLotData.eATBATRESULT.HIT2_CENTER, 0, 1, 0, false, 100 ),
					new BatterResult(5, 0, 14, new eBallData[]  { eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_R_FLY, 2, 1, 0, false, 100 ),
					new BatterResult(6, 0, 14, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_LEFT, 2, 2, 1, false, 100 ),
					new BatterResult(7, 0, 14, new eBallData[]  { eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_S_LINERA, 1, 2, 0, true, 100 ),
					new BatterResult(6, 0, 15, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.STRIKE}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 0, 0, false, 100 ),
					new BatterResult(7, 0, 15, new eBallData[]  { eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 0, 1, 0, false, 100 ),
					new BatterResult(8, 0, 15, new eBallData[]  { eBallData.HIT}, 0, eDetail.HOMERUN, cGameLotData.eATBATRESULT.HOMERUN_LEFT, 0, 2, 1, false, 100 ),
					new BatterResult(0, 0, 15, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_1_GROUNDER, 0, 2, 0, true, 100 ),
					new BatterResult(8, 0, 16, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_S_LINERA, 0, 0, 0, false, 100 ),
					new BatterResult(0, 0, 16, new eBallData[]  { eBallData.BALL, eBallData.STRIKE, eBallData.STRIKE, eBallData.BALL, eBallData.BALL, eBallData.BALL}, 0, eDetail.FOURBOLL, cGameLotData.eATBATRESULT.FOURBOLL, 0, 1, 0, false, 100 ),
					new BatterResult(1, 0, 16, new eBallData[]  { eBallData.BALL, eBallData.OUT}, 0, eDetail.OUT, cGameLotData.eATBATRESULT.OUT_L_FLY, 1, 1, 0, false, 100 ),
					new BatterResult(2, 0, 16, new eBallData[]  { eBallData.BALL, eBallData.HIT}, 0, eDetail.HIT1, cGameLotData.eATBATRESULT.HIT_CENTER, 1, 2, 0, false, 100 ),
					new BatterResult(3, 0, 16, new eBallData[]  { eBallData.STRIKE, eBallData.BALL, eBallData.STRIKE, eBallData.STRIKE}, 0, eDetail.STRIKEOUT, cGameLotData.eATBATRESULT.OUT_STRIKE, 3, 2, 0, true, 100 )
                };
                m_GameData.m_BattterResult.AddRange(tuto_simulatedata);

                m_GameData.m_bEnd = true;
                m_GameTransition.ChengeSceneCutin();
                //作成結果からデータをセット
                m_BaseBall.GameData.scoreall[0] = 6;
                m_BaseBall.GameData.scoreall[1] = 22;
            }

            // Each tutorial call advances the step and skips the simulation and save below.
            m_TutorialStep++;
            return;
        }
        //チャンスのために所属の戻しを作っておきます。
        cOrderFormData.Parameta[,] realteam = new cOrderFormData.Parameta[2, 18];
        // Snapshot of both sides' 18 order entries, each wrapped in a new Parameta built from the
        // entry. After the loop, SetParameta writes them back.
        for (int i = 0; i < 2; i++) {
            for (int j = 0; j < 18; j++) {
                realteam[i, j] = new cOrderFormData.Parameta(cGlobalData.gameTeamData[i].order[j]);
            }
        }

        // The replay's bases start from the engine's current runner state.
        m_GameData.m_Count.runner = m_BaseBall.GameData.runner;
        // Each pass simulates one pitch. The loop ends only at one of the break statements.
        while (true) {

            cBaseBallMain.Count count = m_BaseBall.GameData;
            //ここでチャンスを作成させます。
            if (m_GameData.m_SpecialChance == 0) {
                // The full-base stop is taken once per match. After m_SpecialChance becomes 1 this
                // check is skipped. m_PlayCount is lowered so that the increment after the loop
                // leaves it unchanged.
                if (CheckFullBase(count)) {
                    m_GameData.m_SpecialChance = 1;
                    m_GameData.m_PlayCount--;
                    SetVs();
                    break;
                }
            }

            //試合が終了しているのか
            if (playbogo == false) {
                // First pass only. The match ends if the current state already meets an end rule,
                // using the side-change rules when the engine's change flag is set.
                if (count.changflg) {
                    if (CheckGameEnd(count, true) == true) {
                        m_GameData.m_bEnd = true;
                        break;
                    }
                } else if (CheckGameEnd(count) == true) {
                    m_GameData.m_bEnd = true;
                    break;
                }

                // A batter change reported by the engine is acknowledged and the pending
                // substitute list dropped.
                if (m_BaseBall.m_bChangeBatter) {
                    m_BaseBall.SetBatterChengeFlag(false);
                    m_ChangeList.Clear();
                }

                // From the second pass on, the record at m_ResultCount is stepped past before new
                // records are added. If that record ended the half-inning, the end rules are
                // checked again and the board moves on to the next half.
                if (m_GameData.m_PlayCount > 0) {
                    //チェンジしていたら、回の表示を進める。
                    if (m_GameData.m_BattterResult[m_GameData.m_ResultCount].m_bChange) {
                        if (CheckGameEnd(count)) {
                            m_GameData.m_bEnd = true;
                            break;
                        }
                        m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                        m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
                        InitHitLog();
                        m_BaseBall.GameData.changflg = false;
                    }
                    m_GameData.m_ResultCount++;
                    m_GameData.m_BallCount = 0;
                }

                playbogo = true;
            }

            //１打席ごとのデータ作成
            if (m_BatterResult.m_BallData == null) {
                // A null pitch list marks a fresh BatterResult. The at-bat header (batter slot,
                // half-inning and outs) is filled once, from the state before its first pitch.
                m_BatterResult.m_BallData = new List<eBallData>();

                if (count.ining % 2 == 0) {
                    m_BatterResult.m_Butter = count.topbatter;
                }
                else {
                    m_BatterResult.m_Butter = count.botbatter;
                }
                m_BatterResult.m_Ining = count.ining;
                m_BatterResult.m_OutCount = count.outcount;

                //スタミナ切れで選手交代を行う
                if (m_bStaminaEmpty[count.ining % 2] && count.ining % 2 != cGlobalData.playerteam) {
                    // A reliever is brought in automatically only for the side the player does not
                    // control. When that side's tired flag is set, the flag is cleared. If
                    // AutoMemberChange_Pitcher returns a pitcher, the swap is stored in the record
                    // and his model is loaded, so MemberChange can apply it during replay.
                    cCharactorData.Parameta pitcher;
                    pitcher = m_MemberChange.AutoMemberChange_Pitcher();
                    m_bStaminaEmpty[count.ining % 2] = false;

                    if (pitcher != null) {
                        m_BatterResult.m_bChangePlayer = true;
                        m_BatterResult.m_ChangeTeam = 0;
                        m_BatterResult.m_ChangePlayer = pitcher;
                        m_BatterResult.m_ChangePosition = cCharactorData.ePOSITION.PITCHER;
                        m_ModelLoad.LoadChangeModel(0, pitcher);
                    }
                }

            }

            // NONE for both commands lets the engine pick for both sides.
            m_BaseBall.GameMain(cGameLotData.eBATTINGCOMMAND.NONE, cGameLotData.ePITCHERCOMMAND.NONE);
            count = m_BaseBall.GameData;
            m_DebugVSResult.SetActive(false);
            // SetBallData appends the pitch and returns true at a stop.
            if (SetBallData(count)) {
                break;
            }
        }

        //リロードされてぃない場合
        if (!m_bReloadData) {
            // After a resume the simulation flag is kept, so the branch below takes the reload
            // path.
            m_GameData.m_bSimulation = false;
        }

        m_GameData.m_BallCount = 0;

        // The first simulation without a full-base stop moves on through the state machine. A
        // resumed simulation does the same and clears the reload flag. Every other stop shows the
        // cut-in scene first.
        if (m_GameData.m_PlayCount == 0 && m_GameData.m_SpecialChance == 0) {
            m_PlayMaker.SendEvent("TRANSITION");
        } else {
            if (m_GameData.m_bSimulation) {
                m_bReloadData = false;
                m_PlayMaker.SendEvent("TRANSITION");
            } else {
                m_GameTransition.ChengeSceneCutin();
            }
        }
        // Counts completed simulation passes. SetBallData uses it to limit chance stops and space
        // them out.
        m_GameData.m_PlayCount++;

        m_GameData.m_bSimulation = false;
        //元のチームデータを戻す
        for (int i = 0; i < 2; i++) {
            for (int j = 0; j < 18; j++) {
                // Writes the snapshot back into every order entry of both sides.
                cGlobalData.gameTeamData[i].order[j].SetParameta(realteam[i, j]);
            }
        }


        //中断情報を一時的に作る
        cTeamData[] teamdataArray = null;
        if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN) {
            teamdataArray = cGlobalData.teamdata;
        } else if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.BIG_REAG) {
            teamdataArray = cGlobalData.proTeamData;
        }

        // Saved as IN_GAME after every simulation, so a resume restarts from these records.
        ResultDataToString(this, m_GameData, teamdataArray, cGlobalData.gameTeamData, cGlobalData.userUniform, cGlobalData.opponentUniform, cGlobalData.playerteam, m_BaseBall.GameData, cGlobalData.manager_data, eSaveStatus.IN_GAME);
    }

    /// <summary>
    /// １球ごとのデータを取得
    /// </summary>
    /// <param name="_count"></param>
    public bool SetBallData(cBaseBallMain.Count _count, bool _command = false) {
        // Appends one pitch to the current BatterResult and reports whether the simulation loop
        // must stop. When an at-bat ends, the record is finished and stored and a new empty one is
        // started. With _command true, as from SelectComand, only the final end-of-match check
        // runs. Otherwise a side change can end the match, a runner on second or third can stop
        // for a chance, and a full base can stop once. Returns true to stop.
        m_BatterResult.m_BallData.Add(_count.balldata);
        m_BatterResult.m_KiaiGauge = cGlobalData.GetKiaiGauge();

        // An at-bat ends on a HIT or OUT pitch, or when the detail is a strikeout or a walk.
        if (_count.balldata == eBallData.HIT || _count.balldata == eBallData.OUT || _count.detail == eDetail.STRIKEOUT || _count.detail == eDetail.FOURBOLL) {
            m_BatterResult.m_Direction = (int)_count.result.ball;
            m_BatterResult.m_Detail = _count.detail;
            m_BatterResult.m_Runner = _count.runner;
            m_BatterResult.m_Point = _count.result.point;
            m_BatterResult.m_bChange = _count.changflg;
            m_BatterResult.m_Result = _count.result.batresult;

            // The finished record is stored and replaced. The new record's m_BallData is null,
            // which marks the next at-bat's header as unfilled.
            m_GameData.m_BattterResult.Add(m_BatterResult);
            m_BatterResult = new BatterResult();

            if (_command == false) {

                // At a side change the side-change end rules are checked. If the match goes on,
                // the count's change flag is cleared and the per-half-inning chance stop is
                // re-armed.
                if (_count.changflg) {
                    if (CheckGameEnd(_count, true)) {
                        m_GameData.m_bEnd = true;
                        return true;
                    }
                    _count.changflg = false;
                    m_bVSSceneToIning = false;
                }

                //回表でのチャンス演出
                if (m_GameData.m_PlayCount < 3 && CheckChance(_count) && m_GameData.m_PlayCount * 3 <= _count.ining / 2 && !m_bVSSceneToIning) {
                    // Chance stop. It needs fewer than three passes so far, a runner on second or
                    // third, no chance stop yet this half-inning, and PlayCount * 3 <= ining / 2,
                    // which spaces stops three innings apart. Example: with PlayCount 1 the stop
                    // needs ining / 2 of at least 3, the fourth inning or later.
                    m_bVSSceneToIning = true;
                    return true;
                }

                //ここでチャンスがあるか判定して一旦breakする
                if (m_GameData.m_SpecialChance == 0) {
                    // Full-base stop, once per match. PlayCount is lowered so this stop does not
                    // count as a pass.
                    if (CheckFullBase(_count)) {
                        m_GameData.m_SpecialChance = 1;
                        m_GameData.m_PlayCount--;
                        return true;
                    }
                }
            }
        }

        // Runs on every pitch, including pitches inside an at-bat, using the normal end rules.
        if (CheckGameEnd(_count)) {
            m_GameData.m_bEnd = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Prepares an interactive confrontation. It shows the cut-in, stops the replay timer, advances
    /// to the next batter and refreshes his model. It then rolls skill activations for the pitcher,
    /// the batter and a just-replaced pitcher, and passes the count to the VS displays.
    /// m_BaseBall.SkillPlay records per character id whether a skill fired, and SetDefenseSkill
    /// reads it later.
    /// </summary>
    public void SetVs() {
        //チャンス演出用画面切り替え
        m_GameTransition.ChengeSceneCutin();

        CancelUpdateGameData();

        //オーダー用の戻し
        if (m_bReloadData) {
            if (m_GameData.m_Count.ining % 2 == 0) {
                m_GameData.m_Count.topbatter = (m_GameData.m_Count.topbatter - 1 + 9) % 9;
            } else {
                m_GameData.m_Count.botbatter = (m_GameData.m_Count.botbatter - 1 + 9) % 9;
            }
        }

        cCharactorData.Parameta pitcher;
        cCharactorData.Parameta batter;
        int order = 0;

        //チームカラーの判定
        if (m_GameData.m_Count.ining % 2 == cGlobalData.playerteam) {
            // When the player's side bats, the pitcher comes from gameTeamData[1] and the batter
            // from gameTeamData[0]; otherwise it is the reverse. The batting side's index moves on
            // one and wraps after nine, so slot 8 becomes 0.
            pitcher = cGlobalData.gameTeamData[1].SearchPicher();
            if (m_GameData.m_Count.ining % 2 == 0) {
                int nextTopBatter = (m_GameData.m_Count.topbatter + 1) % 9;
                m_GameData.m_Count.topbatter = nextTopBatter;
                order = nextTopBatter;
            }
            else {
                int nextBotBatter = (m_GameData.m_Count.botbatter + 1) % 9;
                m_GameData.m_Count.botbatter = nextBotBatter;
                order = nextBotBatter;
            }
            batter = cGlobalData.gameTeamData[0].GetOrderMemberToBatter(order);
        }
        else {
            pitcher = cGlobalData.gameTeamData[0].SearchPicher();

            if (m_GameData.m_Count.ining % 2 == 0) {
                int nextTopBatter = (m_GameData.m_Count.topbatter + 1) % 9;
                m_GameData.m_Count.topbatter = nextTopBatter;
                order = nextTopBatter;
            }
            else {
                int nextBotBatter = (m_GameData.m_Count.botbatter + 1) % 9;
                m_GameData.m_Count.botbatter = nextBotBatter;
                order = nextBotBatter;
            }
            batter = cGlobalData.gameTeamData[1].GetOrderMemberToBatter(order);
        }

        ChengeBatter();

        //スキルリストの初期化
        m_SkillController.InitSkillList();
        // Clears the activation record before this confrontation's rolls.
        m_BaseBall.SkillPlay.Clear();

        //基礎発生率と加算値のtable情報取得
        float rate_base = 0f;
        // The base rate and the per-level increment come from the scene definitions. A value that
        // does not parse stays 0.
        string rate_base_str = cSystem.SceneDefine.GetValue("SKILL_RATE_BASE");
        float.TryParse(rate_base_str, out rate_base);

        float rate_add = 0f;
        string rate_add_str = cSystem.SceneDefine.GetValue("SKILL_RATE_ADD");
        float.TryParse(rate_add_str, out rate_add);

        string _tentativeskillname = string.Empty;

        // The chance in percent is base + add * skill level, compared with a roll from 0 to 100.
        // Example: base 10, add 2 and level 5 give 20, so rolls of 20 or less fire. Pitcher skills
        // with situation 11 are left to the relief handling below.
        float percent = rate_base + (rate_add * (float)pitcher.lvskill);
        if (percent >= cSystem.GetRandom(0f, 100f)) {
            // サーバ側スキルデータ
            cServerConnectManager.cMasterSkillInfo skillInfo = cSystem.DatabaseMgr.GetSkill(pitcher.skill);
            if (skillInfo != null && skillInfo.situation != 11) {
                _tentativeskillname = skillInfo.name;
                cSkill.eEffect[] pitcher_skill = cSkill.GetSkillEffect(pitcher.skill, cSkill.eTiming.PITCHER, m_GameData.m_Count);
                if (pitcher_skill != null) {
                    m_SkillController.SetSkillList(pitcher_skill, _tentativeskillname, 0, pitcher.pittingdominant);
                    m_BaseBall.SkillPlay[pitcher.id] = true;
                }
            }
            // A roll that passed but found no usable skill still records false for the id.
            if (!m_BaseBall.SkillPlay.ContainsKey(pitcher.id)) {
                m_BaseBall.SkillPlay[pitcher.id] = false;
            }
        }

        // The same roll for the batter. His effect list gets the pitcher's throwing hand and the
        // batter's batting hand.
        percent = rate_base + (rate_add * (float)batter.lvskill);
        if (percent >= cSystem.GetRandom(0f, 100f)) {
            cServerConnectManager.cMasterSkillInfo skillInfo = cSystem.DatabaseMgr.GetSkill(batter.skill);
            if (skillInfo != null) {
                _tentativeskillname = skillInfo.name;
                cSkill.eEffect[] batter_skill = cSkill.GetSkillEffect(batter.skill, cSkill.eTiming.BATTER, m_GameData.m_Count);
                if (batter_skill != null) {
                    m_SkillController.SetSkillList(batter_skill, _tentativeskillname, 1, pitcher.pittingdominant, batter.battingdominant);
                    m_BaseBall.SkillPlay[batter.id] = true;
                }
            }
            if (!m_BaseBall.SkillPlay.ContainsKey(batter.id)) {
                m_BaseBall.SkillPlay[batter.id] = false;
            }
        }

        //リリーフ直後演出用
        if (m_BaseBall.m_BeforePitcherID != 0) {
            // Handles a pitcher who was just replaced, meaning m_BeforePitcherID is non-zero. He
            // is looked up in gameTeamData[0], and only a situation 11 skill can fire. Its effect
            // is staged with the new pitcher's throwing hand, and his id gets a SkillPlay entry
            // either way.
            cCharactorData.Parameta odlpitcher = cGlobalData.gameTeamData[0].GetCheckID(m_BaseBall.m_BeforePitcherID);
            if (odlpitcher != null) {
                cServerConnectManager.cMasterSkillInfo skillInfo = cSystem.DatabaseMgr.GetSkill(odlpitcher.skill);
                if (skillInfo != null && skillInfo.situation == 11) {
                    percent = rate_base + (rate_add * (float)odlpitcher.lvskill);
                    if (percent >= cSystem.GetRandom(0f, 1f)) {
                        _tentativeskillname = skillInfo.name;
                        cSkill.eEffect[] pitcher_skill = cSkill.GetSkillEffect(odlpitcher.skill, cSkill.eTiming.PITCHER, m_GameData.m_Count);
                        if (pitcher_skill != null) {
                            //新しく出てきたピッチャーの体格に合わせて、演出を表示させる
                            m_SkillController.SetSkillList(pitcher_skill, _tentativeskillname, 0, pitcher.pittingdominant);
                            m_BaseBall.SkillPlay[odlpitcher.id] = true;
                        }
                    }
                }
                //失敗時の笑い声スキル対応
                if (!m_BaseBall.SkillPlay.ContainsKey(odlpitcher.id)) {
                    m_BaseBall.SkillPlay[odlpitcher.id] = false;
                }
            }
        }

        m_VsData.SetVsData(m_GameData.m_Count, m_PlayerTeam);
        m_VsData.SetVsCutIn(m_OrderData, m_GameData.m_Count, m_PlayerTeam);
    }

    /// <summary>
    /// 守備側のスキル攻陣用処理
    /// </summary>
    public void SetDefenseSkill( cOrderFormData.ePOSITION position = cOrderFormData.ePOSITION.NONE, int direction = 0) {

        // Stages a fielder's defence skill when a play reaches the given position. NONE does
        // nothing, and the fielder must have a true SkillPlay entry, which only SetVs and the
        // relief handling write. The fielding side is picked by comparing ining % 2 with
        // playerteam.
        if (position == cOrderFormData.ePOSITION.NONE) {
            return;
        }
        cCharactorData.Parameta cData = null;
        string _tentativeskillname = string.Empty;

        //野手側オーダー配列にキャストしているだけなのでチェック不要 * 発動スキルがリストにないときは、スキル発動判定が行われていないため。
        if (m_GameData.m_Count.ining % 2 != cGlobalData.playerteam) {
            cData = cGlobalData.gameTeamData[0].SearchPosition(position);
        } else {
            cData = cGlobalData.gameTeamData[1].SearchPosition(position);
        }
        if (cData == null) { return; }
        if ( !m_BaseBall.SkillPlay.ContainsKey( cData.id ) ||  !m_BaseBall.SkillPlay[cData.id] ) { return; }

        cServerConnectManager.cMasterSkillInfo skillInfo = cSystem.DatabaseMgr.GetSkill(cData.skill);
        if (skillInfo != null) {
            _tentativeskillname = skillInfo.name;
        }
        cSkill.eEffect[] fielder_skill = cSkill.GetSkillEffect(cData.skill, cSkill.eTiming.DEFENCE, m_GameData.m_Count);
        if (fielder_skill != null) {
            // A direction of 0 means none was given. It becomes 3 for a fielder with
            // pittingdominant 0 and 1 otherwise.
            if (direction == 0) {
                //ポジションごとの方向マジックナンバー判定
                if (cData.pittingdominant == 0) {
                    //３塁方向
                    direction = 3; //リーチ演出なので、左利き、右利き反転表示
                } else {
                    //1塁方向
                    direction = 1; //リーチ演出なので、左利き、右利き反転表示
                }
            }

            m_SkillController.SetSkillList(fielder_skill, _tentativeskillname, 3, direction);
        }
    }

    /// <summary>
    /// 野手乗り換え時の変更処理
    /// </summary>
    private void MemberChange() {
        // Applies a recorded substitution during replay. It swaps the model on the team given by
        // m_ChangeTeam, then starts the order-board move animation. The board team is ining % 2,
        // flipped for a pitcher. For a pitcher, the substitute's order slot in gameTeamData[0]
        // exchanges character ids with the pitcher slot, and the cameras follow his throwing hand.
        BatterResult result_data = m_GameData.m_BattterResult[m_GameData.m_ResultCount];
        int moveitem = 0;
        if (result_data.m_ChangeTeam == 0) {
            moveitem = m_ModelLoad.ChangeModel(0, result_data.m_ChangePosition);
        } else {
            moveitem = m_ModelLoad.ChangeModel(1, result_data.m_ChangePosition);
        }

        int team = result_data.m_Ining % 2;
        //モデルの方向切替用
        if (result_data.m_ChangePosition == cCharactorData.ePOSITION.PITCHER) {
            //回表使ってるから反転
            team = (team + 1) % 2;
            //替えたピッチャーのカメラ切り替え用処理
            int pitcherno = cGlobalData.gameTeamData[0].SearchPicherNo();
            int data_no = 0;
            // Linear search for the substitute's slot by character id.
            for (data_no = 0; data_no < cGlobalData.gameTeamData[0].order.Length; data_no++) {
                if (cGlobalData.gameTeamData[0].order[data_no].charactorid == result_data.m_ChangePlayer.id) {
                    break;
                }
            }

            //ここでオーダーをピッチャーの番号と入れ替える
            if (pitcherno != data_no) {
                // The slot that held the substitute takes the old pitcher's id, and its change
                // flag is cleared.
                int dataId = cGlobalData.gameTeamData[0].order[data_no].charactorid;
                cGlobalData.gameTeamData[0].order[data_no].charactorid = cGlobalData.gameTeamData[0].order[pitcherno].charactorid;
                cGlobalData.gameTeamData[0].order[pitcherno].charactorid = dataId;
                cGlobalData.gameTeamData[0].order[data_no].changeflg = false;
            }

            ChangeHispeedCameraDominant(result_data.m_ChangePlayer.pittingdominant);

        }

        m_OrderData.ObjectMoveStart(moveitem, team, result_data.m_ChangePlayer.GetFamilyName(), result_data.m_ChangePlayer.mainposition, (int)result_data.m_ChangePosition);
    }

    /// <summary>
    /// デバッグ用のVSデータの直入れ
    /// </summary>
    /// <param name="str"></param>
    public void SetDebugVSResultText( string str ) {
        m_DebugVSResultText.text = str;
    }

    /// <summary>
    /// データ作成時にチャンスよりも先に３アウトチェンジした場合の分岐
    /// </summary>
    public void CheckVSScene() {
        // After an interactive pitch, a result other than NOT_DATA means the at-bat ended,
        // possibly in a three-out change before any chance. m_bVSEnd sends CheckScene to the
        // up-window. m_bSimulation is saved with the state right after, so a resume takes
        // SwitchComeBack's SWITCH_1 branch.
        if (m_BaseBall.GameData.result.batresult != cGameLotData.eATBATRESULT.NOT_DATA) {
            m_bVSEnd = true;
            m_GameData.m_bSimulation = true; //特殊演出まで持ち込まないように
        }
    }

    /// <summary>
    /// 高速試合時のゲーム起動
    /// </summary>
    public void UpDateHiSpeedGame() {
        // Starts or restarts the repeating UpdateGameData at the current interval when fast replay
        // is on and the running interval differs, for example after ChangeHiSpeedGame or
        // CancelUpdateGameData. Nothing happens while an automatic result is being presented. Any
        // earlier repeat is cancelled first, so only one repeat runs.
        if (m_bHiSpeed && m_HiSpeedTimeNow != m_HiSpeedTime) {
            if (m_bAutoResult) {
                return;
            }

            //自動起動の場合、とりあえず
            CancelUpdateGameData();

            m_HiSpeedTimeNow = m_HiSpeedTime;
            InvokeRepeating("UpdateGameData", 0f, m_HiSpeedTime);

            ChangeAutoMotionData();
        }
    }

    public void ChangeAutoMotionData() {
        m_VsEvent.SetHiSpeedMotion();
    }

    public void AutoDetaileUpdate() {

        // Ends the automatic result presentation. It settles the current record, refreshes the
        // count display and moves the scene on. Clearing m_bAutoResult lets UpDateHiSpeedGame
        // restart the replay.
        SetSimulationBatterResult();
        SetCountStatus(m_GameData.m_Count);
        m_GameTransition.ChengeTransition();

        m_bAutoResult = false;
    }

    public void CancelUpdateGameData() {
        // -1 matches no interval, so the next UpDateHiSpeedGame call restarts the timer.
        CancelInvoke("UpdateGameData");
        m_HiSpeedTimeNow = -1;
    }

    /// <summary>
    /// ゲームの進行速度を変更
    /// </summary>
    /// <param name="_id"></param>
    public void ChangeHiSpeedGame( int _id ) {
        //チュートリアルで悪さしないように速度変更を禁止する
        if (cGlobalData.tutorialId <= cGlobalData.TUTORIAL_SHIAI_SPEED &&
            _id > 0) {
            // Up to the speed tutorial, only id 0 is accepted.
            return;
        }
        // The id sets the replay interval in seconds and the change delay. Id 0 gives 0.2 and 1.
        // Id 1 gives 0.1 and 1 and resets the normal-speed motion index. Id 2 gives 0.01 and 0.
        // Any other id keeps the timings but is still cast into m_GameSpeed. The new interval only
        // takes effect when UpDateHiSpeedGame next runs.
        switch (_id) {
            case 0:
                m_HiSpeedTime = 0.2f;
                m_ChangeDelay = 1f;
                break;
            case 1:
                m_HiSpeedTime = 0.1f;
                m_ChangeDelay = 1f;
                m_VsEvent.NormalSpeedIndex = 0;
                break;
            case 2:
                m_HiSpeedTime = 0.01f;
                m_ChangeDelay = 0f;
                break;
            default:
                break;
        }
        m_GameSpeed = (eAutoGameSpeed)_id;
        m_AutoSpeedButton.ChangeMode(_id);
    }

    public void ChangeDelay() {
        // Opens the up-window after m_ChangeDelay seconds, which is immediate at the fastest
        // speed.
        Invoke("ChangeUpWindow", m_ChangeDelay);
    }

    /// <summary>
    /// ゲームの終了判定
    /// </summary>
    /// <param name="_count"></param>
    /// <returns></returns>
    private bool CheckGameEnd(cBaseBallMain.Count _count, bool _change = false) {

        // With _change false: from ining 17, in an odd half, a side 1 lead ends the match;
        // otherwise ining 30 or later ends it; otherwise the called rule ends an odd half from
        // ining 9 when side 1 leads by 10, or by 7 from ining 13. With _change true: from 18, in
        // an even half, a side 0 lead ends it; otherwise the called rule needs a side 0 lead from
        // ining 10, of 10 before 14 and 7 after. Example: _change false, ining 11, totals 2 to 12
        // ends it.
        bool bRet = false;

        if (!_change) {
            if (_count.ining >= 17 && _count.ining % 2 == 1) {
                //９回裏以降の裏で試合が決着する
                if (_count.scoreall[0] < _count.scoreall[1]) {
                    bRet = true;
                }
            } else if (_count.ining >= 30) {
                bRet = true;
            }
            //コールドゲーム対応
            else if (m_bCalled) {
                if (_count.ining >= 9) {
                    if (_count.ining % 2 == 1) {
                        int cpuTension = _count.scoreall[1] - _count.scoreall[0];
                        int acValue = (_count.ining < 13) ? 10 : 7;  //反応点が変わるため
                        if (cpuTension >= acValue) {
                            bRet = true;
                        }
                    }
                }
            }
        } else {
            if (_count.ining >= 18 && _count.ining % 2 == 0) {
                //延長の表終了時
                if (_count.scoreall[0] > _count.scoreall[1]) {
                    bRet = true;
                }
            } else if (m_bCalled) {
                if (_count.ining >= 10) {
                    if (_count.ining % 2 == 0) {
                        int playerTension = _count.scoreall[0] - _count.scoreall[1];
                        int acValue = (_count.ining < 14) ? 10 : 7;
                        if (playerTension >= acValue) {
                            bRet = true;
                        }
                    }
                }
            }
        }

        return bRet;
    }

    /// <summary>
    /// チャンス判定：一塁を除いた、二塁あるいは、三塁にランナーがいる場合
    /// </summary>
    /// <param name="_count"></param>
    /// <returns></returns>
    public bool CheckChance(cBaseBallMain.Count _count) {
        // The runner field is a bit mask. Values 2 and 4 are the bits the summary ties to second
        // and third base. Example: runner 1 gives false, and runner 3 gives true.
        if ((_count.runner & 2) != 0 || (_count.runner & 4) != 0) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 押し出し用判定
    /// </summary>
    /// <param name="_count"></param>
    /// <returns></returns>
    public bool CheckFullBase(cBaseBallMain.Count _count) {
        // All three bits 1, 2 and 4 must be set. Runner 7 gives true, and runner 6 gives false.
        if ((_count.runner & 1) != 0 && (_count.runner & 2) != 0 && (_count.runner & 4) != 0) {
            return true;
        }

        return false;
    }

    public void SetCountStatus(cBaseBallMain.Count _count) {
        // Sends a count to the indicator, the order cursor and the batting side's debug texts. A
        // hit-log entry is added when the count carries an at-bat result. The debug result text is
        // left unchanged for NONE and BALL.
        m_Indicator.SetCount(_count);
        m_OrderData.SetOrderCursor(_count.topbatter, _count.botbatter, _count.ining % 2);

        int ininingno = 0;
        if (_count.ining / 2 < 9) {
            ininingno = _count.ining / 2;
        } else {
            ininingno = _count.ining / 2 - 9;
        }
        m_DebHitData[_count.ining % 2].text = _count.hitcount[_count.ining % 2].ToString();
        if (_count.result.result != cGameLotData.eBATTINGRESULT.NONE && _count.result.result != cGameLotData.eBATTINGRESULT.BALL) {
            m_DebResData[_count.ining % 2].text = _count.result.result.ToString();
        }

        if (_count.result.batresult != cGameLotData.eATBATRESULT.NOT_DATA) {
            SetHitLog(_count.result.batresult, _count.result.point);
        }
    }

    private void InitHitLog() {
        // Empties all four log slots and hides their icons. It runs at match start, on resume and
        // at side changes.
        for (int i = 0; i < 4; i++) {
            m_HitLog[i] = cGameLotData.eATBATRESULT.NOT_DATA;
            m_HitPointLog[i] = 0;
            m_BatterHitLog[i].SetActive(false);
            m_BatterHitPointLog[i].SetActive(false);
        }
    }

    private void SetHitLog(cGameLotData.eATBATRESULT _batresult, int _point) {
        // Adds a result to the four-slot log. The first empty slot takes it. When all four are
        // full, entries shift left by one, the oldest is dropped, the new one goes last, and every
        // icon is redrawn. The points icon uses sprite points - 1, so 1 run shows sprite 0 and 0
        // runs hides the icon.
        bool bSetFlg = false;
        for (int i = 0; i < 4; i++) {
            if (m_HitLog[i] == cGameLotData.eATBATRESULT.NOT_DATA) {
                m_HitLog[i] = _batresult;
                m_BatterHitLog[i].SetActive(true);
                Image aaaImage = m_BatterHitLog[i].GetComponent<Image>();
                aaaImage.sprite = m_HitLogSprite[(int)m_HitLog[i]];
                m_HitPointLog[i] = _point;
                if (m_HitPointLog[i] == 0) {
                    m_BatterHitPointLog[i].SetActive(false);
                } else {
                    m_BatterHitPointLog[i].SetActive(true);
                    Image pointImg = m_BatterHitPointLog[i].GetComponent<Image>();
                    pointImg.sprite = m_HitPointLogSprite[m_HitPointLog[i] - 1];
                }
                bSetFlg = true;
                break;
            }
        }
        if (!bSetFlg) {
            m_HitLog[0] = m_HitLog[1];
            m_HitLog[1] = m_HitLog[2];
            m_HitLog[2] = m_HitLog[3];
            m_HitLog[3] = _batresult; 
            for(int i = 0; i < 4; i++) {
                Image aaaImage = m_BatterHitLog[i].GetComponent<Image>();
                aaaImage.sprite = m_HitLogSprite[(int)m_HitLog[i]];
            }
            m_HitPointLog[0] = m_HitPointLog[1];
            m_HitPointLog[1] = m_HitPointLog[2];
            m_HitPointLog[2] = m_HitPointLog[3];
            m_HitPointLog[3] = _point;

            for (int i = 0; i < 4; i++) {
                if (m_HitPointLog[i] == 0) {
                    m_BatterHitPointLog[i].SetActive(false);
                } else {
                    m_BatterHitPointLog[i].SetActive(true);
                    Image pointImg = m_BatterHitPointLog[i].GetComponent<Image>();
                    pointImg.sprite = m_HitPointLogSprite[m_HitPointLog[i] - 1];
                }
            }
        }
    }

    /// <summary>
    /// Plays one interactive pitch from the player's command. The CPU picks the other side's
    /// command, finishers are checked, and pitch type and speed are prepared. The engine then runs
    /// the pitch, SetBallData stores it, and the result goes to the result-event display. Runs,
    /// hits and the scoreboard are updated, the state is saved, and a presentation scene is chosen
    /// from the finisher outcome. Ids below DEFAULT_P_FASTBALL are batting commands; the rest are
    /// pitching commands.
    /// </summary>
    public void SelectComand( int _command ) {

        // A player command ends any resume handling in SetVs and SimulateGameData.
        m_bReloadData = false;

        cGameLotData.eBATTINGCOMMAND batcommand = cGameLotData.eBATTINGCOMMAND.NONE;
        cGameLotData.ePITCHERCOMMAND pitcommand = cGameLotData.ePITCHERCOMMAND.NONE;

        // The CPU picks the command for the side the player does not control. The switch below
        // then sets the player's own side.
        if (_command < (int)cInstructionCommand.CommandType.DEFAULT_P_FASTBALL) {
            pitcommand = m_BaseBall.SetectPicherCommandCPU();
        } else {
            batcommand = m_BaseBall.SetectBatterCommandCPU();
        }

        int StopData = _command;
        // Each command id maps to one engine command. An id outside the list leaves only the CPU's
        // pick.
        switch (StopData) {
            case (int)cInstructionCommand.CommandType.DEFAULT_B_BUNT: { //強振
                    batcommand = cGameLotData.eBATTINGCOMMAND.FULL;
                    break;
                }
            case (int)cInstructionCommand.CommandType.DEFAULT_B_HITTING: {  //ミート
                    batcommand = cGameLotData.eBATTINGCOMMAND.MEET;
                    break;
                }
            case (int)cInstructionCommand.CommandType.DEFAULT_B_SPEARED: {  //バント
                    batcommand = cGameLotData.eBATTINGCOMMAND.BUNT;
                    break;
                }
            case (int)cInstructionCommand.CommandType.DEFAULT_B_SCISSOR: {  //待ち
                    batcommand = cGameLotData.eBATTINGCOMMAND.WAIT;
                    break;
                }
            case (int)cInstructionCommand.CommandType.DEFAULT_B_BONE: {  //必殺
                    batcommand = cGameLotData.eBATTINGCOMMAND.SPECIAL;
                    break;
                }
            case (int)cInstructionCommand.CommandType.DEFAULT_P_FASTBALL: { //直球
                    pitcommand = cGameLotData.ePITCHERCOMMAND.FAST;
                    break;
                }
            case (int)cInstructionCommand.CommandType.DEFAULT_P_VARIOUSBALL: { //変化球
                    pitcommand = cGameLotData.ePITCHERCOMMAND.BREAKING;
                    break;
                }
            case (int)cInstructionCommand.CommandType.DEFAULT_P_UNSCARED: { //ボール球
                    pitcommand = cGameLotData.ePITCHERCOMMAND.BALL;
                    break;
                }
            case (int)cInstructionCommand.CommandType.DEFAULT_P_SPECIAL: {   //必殺 
                    pitcommand = cGameLotData.ePITCHERCOMMAND.SPECIAL;
                    break;
                }
        }

        //動画取得データ初期化用
        cBaseBallMain.Count savecount = m_BaseBall.GameData.Clone() as cBaseBallMain.Count;
        //１打席ごとのデータ作成
        if (m_BatterResult.m_BallData == null) {
            // The clone keeps the pre-pitch state for the at-bat header and for the result
            // display, whatever GameMain changes in GameData.
            m_BatterResult.m_BallData = new List<eBallData>();

            if (savecount.ining % 2 == 0) {
                m_BatterResult.m_Butter = savecount.topbatter;
            }
            else {
                m_BatterResult.m_Butter = savecount.botbatter;
            }
            m_BatterResult.m_Ining = savecount.ining;
            m_BatterResult.m_OutCount = savecount.outcount;
        }

        // -1 means the side used no finisher.
        int playerFinish = -1;
        int cpuFinish = -1;

        // A player finisher resolves to its id, or to 0, through CheckFinisher, and SpcialUse is
        // called on the engine.
        if (_command == (int)cInstructionCommand.CommandType.DEFAULT_B_BONE) {
            //バッター必殺チェック
            playerFinish = CheckFinisher(cGlobalData.gameTeamData[0].GetOrderMemberToBatter(m_BatterResult.m_Butter).finisher, false);
            m_BaseBall.SpcialUse();
        } else if (_command == (int)cInstructionCommand.CommandType.DEFAULT_P_SPECIAL) {
            //ピッチャー必殺チェック
            playerFinish = CheckFinisher(cGlobalData.gameTeamData[0].SearchPicher().finisher, true);
            m_BaseBall.SpcialUse();
        }

        if (_command >= (int)cInstructionCommand.CommandType.DEFAULT_P_FASTBALL) {
            m_bPlayerPitcher = true;
        } else {
            m_bPlayerPitcher = false;
        }

        //同時必殺チェック
        if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.BIG_REAG) {
            // Only in the other mode can the CPU answer with its own finisher, when its picked
            // command is SPECIAL.
            if (m_bPlayerPitcher) {
                if (batcommand == cGameLotData.eBATTINGCOMMAND.SPECIAL) {
                    cpuFinish = CheckFinisher(cGlobalData.gameTeamData[1].GetOrderMemberToBatter(m_BatterResult.m_Butter).finisher, false);
                }
            } else {
                if (pitcommand == cGameLotData.ePITCHERCOMMAND.SPECIAL) {
                    cpuFinish = CheckFinisher(cGlobalData.gameTeamData[1].SearchPicher().finisher, true);
                }
            }
        }

        //必殺使用フラグ(0:プレイヤー 1:CPU)
        m_UesFinisher[0] = playerFinish;
        m_UesFinisher[1] = cpuFinish;

        //投手側の情報取得
        bool playerPitcherFlg = false;
        cCharactorData.Parameta pitcherStatus = null;
        // Batting commands, up to DEFAULT_B_BONE, face gameTeamData[1]'s pitcher. Pitching
        // commands use gameTeamData[0]'s pitcher and mark the player as pitching for the speed
        // calculation.
        if (_command <= (int)cInstructionCommand.CommandType.DEFAULT_B_BONE) {
            pitcherStatus = cGlobalData.gameTeamData[1].SearchPicher();
        } else {
            pitcherStatus = cGlobalData.gameTeamData[0].SearchPicher();
            playerPitcherFlg = true;
        }

        m_PitcherBreakingBall[0] = pitcherStatus.typeblk1;
        m_PitcherBreakingBall[1] = pitcherStatus.typeblk2;
        m_PitcherBreakingBall[2] = pitcherStatus.typeblk3;
        m_PitcherDominant = pitcherStatus.pittingdominant;

        int category = 0;
        // A breaking ball is picked at random among the first category slots, where category
        // counts the non-zero slots. Example: slots 3, 5, 0 give category 2, so slot 0 or 1 is
        // picked. With no non-zero slots, the kind stays 0.
        if (pitcommand != cGameLotData.ePITCHERCOMMAND.BREAKING) {
            m_BreakingBallKind = -1;
        } else {
            m_BreakingBallKind = 0;
            for (int i = 0; i < m_PitcherBreakingBall.Length; i++) {
                if (m_PitcherBreakingBall[i] != 0) {
                    category++;
                }
            }
            if (category > 0) {
                m_BreakingBallKind = m_PitcherBreakingBall[UnityEngine.Random.Range(0, category)];
            }
        }

        SetPitcherBallSpeed(playerPitcherFlg, pitcherStatus); //演出用にいくつか受け渡し

        PitcherCommand = pitcommand;
        BatterCommand = batcommand;

        m_BaseBall.GameMain(batcommand, pitcommand);

        //１打席ごとのデータ作成
        if (m_BatterResult.m_BallData == null) {
            m_BatterResult.m_BallData = new List<eBallData>();

            if (savecount.ining % 2 == 0) {
                m_BatterResult.m_Butter = savecount.topbatter;
            }
            else {
                m_BatterResult.m_Butter = savecount.botbatter;
            }
            m_BatterResult.m_Ining = savecount.ining;
            m_BatterResult.m_OutCount = savecount.outcount;
        }
        // true limits SetBallData to storing the pitch and running the end-of-match check.
        SetBallData(m_BaseBall.GameData, true);

        //リセットが入ってるので、ここのnewはなし
        savecount.result = m_BaseBall.GameData.result;
        // The clone takes the pitch's result, detail and out runners, so the display shows
        // post-pitch outcomes in the pre-pitch context.
        savecount.detail = m_BaseBall.GameData.detail;
        savecount.outrunner = m_BaseBall.GameData.outrunner;

        //最終演出用の再取得
        if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.BIG_REAG &&
                m_UesFinisher[0] > 0 && m_UesFinisher[1] > 0) {
            //ビックリ演出では、どちらの必殺使用時にも専用演出を使う
            m_ResultEvent.GetSpResultData(savecount);
        } else {
            //演出イベントへのデータ受け渡し
            m_ResultEvent.GetResultData(savecount);
        }

        //得点と全得点計算
        m_GameData.m_Count.score[savecount.ining % 2 * 15 + m_GameData.m_Count.ining / 2] += m_BaseBall.GameData.result.point;
        // Runs go to the per-inning slot ining % 2 * 15 + ining / 2, as in
        // SetSimulationBatterResult, and to the batting side's total.
        m_GameData.m_Count.scoreall[savecount.ining % 2] += m_BaseBall.GameData.result.point;
        m_ScoreBord.AddPointData(m_BaseBall.GameData.result.point);

        // Results from HITENION upward in the enum count as hits.
        if (savecount.result.result >= cGameLotData.eBATTINGRESULT.HITENION) {
            m_GameData.m_Count.hitcount[savecount.ining % 2]++;
            m_ScoreBord.AddHitData();
        }

        // A side change moves the scoreboard with the same inning rules as
        // SetSimulationBatterResult.
        if (m_BaseBall.GameData.changflg) {
            //５回までは回表と回数が一致する
            if (m_GameData.m_Count.ining < 16) {
                m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
            } else if (m_GameData.m_Count.ining == 16) {
                //6回から生き残っているフラグの判定が始まる
                if (m_GameData.m_Count.scoreall[0] < m_GameData.m_Count.scoreall[1]) {
                    //終了時
                    m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                    m_ScoreBord.EndIning(m_GameData.m_Count.ining + 1);
                } else {
                    //残っていた
                    m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                    m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
                }
            } else if (m_GameData.m_Count.ining == 17) {
                //同点の場合延長戦判定
                if (m_GameData.m_Count.scoreall[0] == m_GameData.m_Count.scoreall[1]) {
                    //トーナメント方式なので引き分け終了はなし
                    m_ScoreBord.SetExtraGame();
                    m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
                }
            } else if (m_GameData.m_Count.ining < 29) {
                if (m_GameData.m_Count.ining % 2 == 1) {
                    //表の終了時
                    if (m_GameData.m_Count.scoreall[0] == m_GameData.m_Count.scoreall[1]) {
                        //残っていた
                        m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                        m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
                    }
                } else {
                    //裏の終了時
                    //残ってるケース
                    m_ScoreBord.SetScoreIning(m_GameData.m_Count.ining);
                    m_ScoreBord.NowIning(m_GameData.m_Count.ining + 1);
                }
            }
        }
        //チャンス抜けを防ぐため
        CheckVSScene();

        //変更個所を毎回書き込みしにいくため
        cTeamData[] teamdataArray = null;
        // Saved after every pitch, so a resume restores the pitch just played.
        if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN) {
            teamdataArray = cGlobalData.teamdata;
        } else if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.BIG_REAG) {
            teamdataArray = cGlobalData.proTeamData;
        }

        ResultDataToString(this, m_GameData, teamdataArray, cGlobalData.gameTeamData, cGlobalData.userUniform, cGlobalData.opponentUniform, cGlobalData.playerteam, m_BaseBall.GameData, cGlobalData.manager_data, eSaveStatus.IN_GAME);

        m_bBatterSkill = false;

        //演出動画の遷移
        if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN) {
            //甲子園モードは不変
            if (_command == (int)cInstructionCommand.CommandType.DEFAULT_B_BONE) {
                // In this mode, a batter finisher that resolved to 0 goes to switch 5. Any other
                // batter finisher sets m_bBatterSkill and falls through to the result scene. A
                // pitcher finisher goes to switch 4 when it is 0 and to the special scene
                // otherwise. All other commands reach the result scene.
                if (playerFinish == 0) {
                    m_GameTransition.ChengeSwitch5();
                    return;
                }
                //バッター必殺が普通のスキルだった場合のみ
                m_bBatterSkill = true;
            } else if (_command == (int)cInstructionCommand.CommandType.DEFAULT_P_SPECIAL) {
                if (playerFinish == 0) {
                    m_GameTransition.ChengeSwitch4();
                } else {
                    m_GameTransition.ChengeSceneSpecial();
                }
                return;
            }
        } else {
            //ビックリーグモードは、個別演出対応のため個別処理
            //バッター必殺チェック
            int seached = 0;

            // In the other mode, seached counts how many sides used a finisher. m_bBatterSkill is
            // set when the batting side's entry is above 0.
            if (m_UesFinisher[0] != -1) {
                seached++;
                //確実にここでバッターがスキル発動しているので普通のスキルかどうか
                if (!m_bPlayerPitcher && m_UesFinisher[0] > 0) {
                    m_bBatterSkill = true;
                }
            }

            if (m_UesFinisher[1] != -1) {
                seached++;
                if (m_bPlayerPitcher && m_UesFinisher[1] > 0) {
                    m_bBatterSkill = true;
                }
            }

            int searchIndex = 0;
            int plusIndex = 0;
            int typeNo = 0;
            switch (seached) {
                case 0:
                    //GoToResult
                    break;
                // One finisher: searchIndex is the pitching side's entry (0 when the player
                // pitches) and plusIndex the batting side's. A positive pitcher entry gives the
                // special scene, a pitcher entry of 0 gives switch 4, a batter entry of 0 gives
                // switch 5, and anything else gives the result scene. Example: the player bats
                // with id 12 and the CPU uses none, so entry 1 is -1 and entry 0 is 12, giving the
                // result scene.
                case 1:
                    //１回あり
                    if (m_bPlayerPitcher) {
                        searchIndex = 0;
                    } else {
                        searchIndex = 1;
                    }
                    plusIndex = (m_bPlayerPitcher) ? 1 : 0;
                    if (m_UesFinisher[searchIndex] > 0) {
                        m_GameTransition.ChengeSceneSpecial();
                    } else if (m_UesFinisher[searchIndex] == 0) {
                        m_GameTransition.ChengeSwitch4();
                    } else if (m_UesFinisher[plusIndex] == 0) {
                        m_GameTransition.ChengeSwitch5();
                    } else {
                        m_GameTransition.ChengeSceneResult();
                    }
                    return;
                // Both used: both 0 gives switch 4. Exactly one 0 gives switch 5 when the pitching
                // side's entry is positive, else switch 4. Both positive gives the special scene.
                case 2:
                    //２回発動
                    if (m_UesFinisher[0] == 0 && m_UesFinisher[1] == 0) {
                        m_GameTransition.ChengeSwitch4();
                    } else if (m_UesFinisher[0] == 0 || m_UesFinisher[1] == 0) {
                        if (m_bPlayerPitcher) {
                            typeNo = 0;
                        } else {
                            typeNo = 1;
                        }
                        if (m_UesFinisher[typeNo] > 0) {
                            m_GameTransition.ChengeSwitch5();
                        } else {
                            m_GameTransition.ChengeSwitch4();
                        }
                    } else {
                        m_GameTransition.ChengeSceneSpecial();
                    }
                    return;
                default:
                    break;
            }
        }
        // Reached when no finisher presentation was chosen.
        m_GameTransition.ChengeSceneResult();
    }

    public void SpecilSkillTransition() {
        // Follow-up after a finisher presentation, with the same pattern as the two-finisher case
        // in SelectComand. Both 0 gives switch 1. One 0 gives switch 2 when the pitching side's
        // entry is positive, and a plain transition otherwise. Neither 0 gives switch 3.
        if (m_UesFinisher[0] == 0 && m_UesFinisher[1] == 0) {
            m_GameTransition.ChengeSwitch1();
        } else if (m_UesFinisher[0] == 0 || m_UesFinisher[1] == 0) {
            int typeNo = 0;
            if (m_bPlayerPitcher) {
                typeNo = 0;
            } else {
                typeNo = 1;
            }
            if (m_UesFinisher[typeNo] > 0) {
                m_GameTransition.ChengeSwitch2();
            } else {
                m_GameTransition.ChengeTransition();
            }
        } else {
            m_GameTransition.ChengeSwitch3();
        }
    }
    /// <summary>
    /// 専用演出の際の、専用PlaymakerSwitchを呼ぶためのブリッジ
    /// </summary>
    public void SpecialVsSpecial() {
        m_GameTransition.ChengeSwitch1();
    }

    /// <summary>
    /// 演出用のデータ作成
    /// </summary>
    private void SetPitcherBallSpeed(bool _player , cCharactorData.Parameta _pitcherStatus) {

        //プレイヤーの場合と、速度上限アップチェック
        bool isShfitUp = false;
        // The item boost applies only to the player's pitcher, during a tournament match, when the
        // item effect is non-zero.
        if (_player && cGlobalData.kousienShiaiChuFlg && 
                    0 != cGlobalData.itemEffectShiaiStatusUp) {
            isShfitUp = true;
        }

        int stRate = 0;
        // UnityEngine.Random.Range with ints excludes the upper bound, so a straight ball is
        // stRate - 5 to stRate - 1. A breaking ball also subtracts downRate for its kind. Example:
        // stRate 140 and kind 1 give 125 to 129.
        if (m_BreakingBallKind == -1) {
            stRate = _pitcherStatus.GetSpeedCalculationItem(isShfitUp);
            m_BallSpeed = UnityEngine.Random.Range(stRate - 5, stRate);
        } else {
            int[] downRate = { 25, 10, 20, 15, 20, 20, 5 };
            stRate = _pitcherStatus.GetSpeedCalculationItem(isShfitUp);
            m_BallSpeed = UnityEngine.Random.Range(stRate - 5, stRate) - downRate[m_BreakingBallKind];
        }
    }

    /// <summary>
    /// 必殺チェック
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public int CheckFinisher(int _type, bool _bPitcher) {

        // Returns the finisher id when the master data type matches the role, 1 for pitchers and 2
        // for batters. It returns 0 when the data is missing or the type does not match.
        cServerConnectManager.cMasterFinisherInfo finisherData = cSystem.DatabaseMgr.GetFinisher(_type);
        if (finisherData == null) {
            return 0;
        }

        if (_bPitcher) {
            return (finisherData.type == 1) ? _type : 0;
        }

        return (finisherData.type == 2) ? _type : 0;
    }

    //Button系
    public void CommandButton_Release(int _command) {
        // Each button handler checks that the slot is set. Only this Release handler also sends
        // the command.
        if (m_Command[_command] != null) {
            m_Command[_command].Release();
            SelectComand(_command);
        }
    }
    public void CommandButton_OtherRelease(int _command) {
        if (m_Command[_command] != null) {
            m_Command[_command].Release();
        }
    }
    public void CommandButton_Press(int _command) {
        if (m_Command[_command] != null) {
            m_Command[_command].Press();
        }
    }

    /// <summary>
    /// During the match tutorial, the time button only plays its release animation.
    /// </summary>
    public void TimeButton_Release() {
        if (m_Time != null) {
            m_Time.Release();
        }

        //チュートリアルのバグ対応
        if (cGlobalData.tutorialId <= cGlobalData.TUTORIAL_SHIAI_VS_END) {
            return;
        }

        m_GameTransition.ChengeSceneChange();
    }

    public void TimeButton_OtherRelease() {
        if (m_Time != null) {
            m_Time.Release();
        }
    }

    public void TimeButton_Press() {
        if (m_Time != null) {
            m_Time.Press();
        }
    }

    public void CheckScene() {

        // Runs after a strike, ball or strikeout and refreshes the count. When both sides used a
        // positive finisher, it shows the transition that settles between them. Otherwise it
        // returns to command selection, or goes to the up-window when the at-bat ended. Both
        // finisher entries are reset to -1 on every path.
        SetCountStatus(m_BaseBall.GameData);

        //必殺同時使用の場合には、どちらの演出結果を使うのかを決める演出にする
        if (m_UesFinisher[0] > 0 && m_UesFinisher[1] > 0) {
            m_GameTransition.ChengeTransition();
            m_bVSEnd = false;
            m_UesFinisher[0] = -1;
            m_UesFinisher[1] = -1;
        } else {
            m_UesFinisher[0] = -1;
            m_UesFinisher[1] = -1;
            if (!m_bVSEnd) {
                m_GameTransition.ChengeSceneComand();
                m_EventLotData.Switch10();
            } else {
                m_GameTransition.ChengeSceneUpWindow();
                m_EventLotData.Switch1();
                m_bVSEnd = false;
            }

        }
    }

    /// <summary>
    /// アップウィンドウへ遷移
    /// </summary>
    public void ChangeUpWindow() {
        // Also clears the hit log and the replay bases.
        m_GameTransition.ChengeSceneUpWindow();
        InitHitLog();
        m_GameData.m_Count.runner = 0;
    }

    /// <summary>
    /// バッターが最後に受け取れるスキルからアップウィンドウへ
    /// </summary>
    public void ChangeEndBatterSkill() {
        // Undoes SetBatterSpecialSkill: the VS mesh is shown again and the effect destroyed. Two
        // positive finishers go on through switch 1.
        m_VsEvent.gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;
        Destroy(m_SkillObject);

        if (m_UesFinisher[0] > 0 && m_UesFinisher[1] > 0) {
            m_GameTransition.ChengeSwitch1();
            m_EventLotData.Switch1();
        } else {
            m_GameTransition.ChengeEndBatterSkill();
        }
    }

    public void ChangeBatterSkill() {
        m_GameTransition.ChengeSceneTime();
        m_bBatterSkill = false;
    }

    /// <summary>
    /// カウントトランジションへの遷移
    /// </summary>
    public void ChengeUpTo() {
        //速度表示用フラグOff
        m_BallSpeedArea.SetActive(false);
        // Invoked by name one second after SetUmpireCall, so renaming the method breaks that call.
        // Strikes, balls and strikeouts go through CheckScene, and any other result goes to the
        // result scene.
        if (m_BaseBall.GameData.result.result == cGameLotData.eBATTINGRESULT.NONE ||
                m_BaseBall.GameData.result.result == cGameLotData.eBATTINGRESULT.BALL || 
                    m_BaseBall.GameData.result.batresult == cGameLotData.eATBATRESULT.OUT_STRIKE) {
            CheckScene();
        }
        else {
            m_GameTransition.ChengeSceneResult();
        }
    }

    public void CommandSelectActive () {
        if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_SHIAI_VS) {
            pTutorialCtrl.gameObject.SetActive(true);
        }
        // Runner state is copied for the command screen.
        for (int i = 0; i < m_RunnerBuffer.Length; i++) {
            m_RunnerBuffer[i] = pGameData.m_RunnerData[i];
        }
        
        // The command panel switches to pitching or batting by comparing ining % 2 with
        // m_PlayerTeam, and is told whether a special command is available.
        if (m_InstructionCommand.activeSelf) {
            cBaseBallMain.Count countdata = m_BaseBall.GameData;

            cInstructionCommand cIC = m_InstructionCommand.GetComponent<cInstructionCommand>();
            if (cIC != null) {
                int checker = 0;
                int count = 0;
                // The player pitches when ining % 2 differs from m_PlayerTeam, and m_PlayerCommand
                // records 1 for pitching and 0 for batting.
                if (countdata.ining % 2 != m_PlayerTeam) {
                    checker = (int)cInstructionCommand.CommandActive.PITCHER;
                    m_PlayerCommand = 1;
                } else {
                    checker = (int)cInstructionCommand.CommandActive.BATTER;
                    m_PlayerCommand = 0;
                }

                cIC.SetActiveCommandType(checker, m_BaseBall.GetSpcialUse());
            }
        }

        // The gauge shows the current value. When a special is available, it blinks with
        // SpcialUsePoint's value.
        if (m_KiaiGauge.gameObject.activeSelf) {
            cBaseBallMain.Count wkcount = m_BaseBall.GameData;
            cKiaiGauge kiaiGauge = m_KiaiGauge.GetComponent<cKiaiGauge>();
            if (kiaiGauge != null) {
                kiaiGauge.SetKiaiGauge(cGlobalData.GetKiaiGauge());

                if (m_BaseBall.GetSpcialUse()) {
                    kiaiGauge.BlinkOn(m_BaseBall.SpcialUsePoint());
                } else {
                    kiaiGauge.BlinkOff();
                }
            }
        }
    }

    /// <summary>
    /// ホームラン演出重畳に渡す試合情報ゲッター
    /// </summary>
    /// <returns></returns>
    public cBaseBallMain.Count GetBaseBallMainCount() {
        return m_BaseBall.GameData;
    }

    public void SetUmpireCall() {

        // A strikeout, strike or ball each get a voice, a sound and an animator trigger, then
        // ChengeUpTo one second later and the speed panel. A walk adds a second voice 0.7 seconds
        // later, and a strikeout adds one 0.8 seconds later. Any other result goes straight to the
        // result scene without the speed panel.
        bool bSkipFlg = false;

        if (m_BaseBall.GameData.result.batresult == cGameLotData.eATBATRESULT.OUT_STRIKE) {
            m_SoundMain.PlayVoice(cSoundMain.eAUDIO_VOICE.VOICE_002);
            StartCoroutine(m_SoundMain.PlayVoiceDelay(cSoundMain.eAUDIO_VOICE.VOICE_003, 0.8f));
            m_SoundMain.PlaySE(cSoundMain.eAUDIO_SE.SE_007);
            m_UmpireAnim.SetTrigger("IsStrikeOut");
            Invoke("ChengeUpTo", 1f);
            m_VsEvent.CallResetPicherMotion(1f);
        } else {
            if (m_BaseBall.GameData.result.result == cGameLotData.eBATTINGRESULT.NONE) {
                m_SoundMain.PlayVoice(cSoundMain.eAUDIO_VOICE.VOICE_001);
                m_SoundMain.PlaySE(cSoundMain.eAUDIO_SE.SE_007);
                m_UmpireAnim.SetTrigger("IsStrike");
                Invoke("ChengeUpTo", 1f);
                m_VsEvent.CallResetPicherMotion(1f);
            } else if (m_BaseBall.GameData.result.result == cGameLotData.eBATTINGRESULT.BALL) {
                if (m_BaseBall.GameData.result.batresult == cGameLotData.eATBATRESULT.FOURBOLL) {
                    m_SoundMain.PlayVoice(cSoundMain.eAUDIO_VOICE.VOICE_010);
                    StartCoroutine(m_SoundMain.PlayVoiceDelay(cSoundMain.eAUDIO_VOICE.VOICE_011, 0.7f));
                } else {
                    m_SoundMain.PlayVoice(cSoundMain.eAUDIO_VOICE.VOICE_009);
                }
                m_SoundMain.PlaySE(cSoundMain.eAUDIO_SE.SE_006);
                m_UmpireAnim.SetTrigger("IsBall");
                Invoke("ChengeUpTo", 1f);
                m_VsEvent.CallResetPicherMotion(1f);
            } else {
                bSkipFlg = true;
                m_SoundMain.PlayVoice(cSoundMain.eAUDIO_VOICE.VOICE_015);
                m_SoundMain.PlaySE(cSoundMain.eAUDIO_SE.SE_005);
                m_GameTransition.ChengeSceneResult();
            }
        }

        if (!bSkipFlg) {
            SetSpeedArea();
        }
    }

    private void SetSpeedArea() {
        // Child 0 shows the speed with its unit, and child 1 shows the pitch name. Kind -1 is the
        // straight ball. Other kinds index the seven-entry name array, which is the same length as
        // downRate in SetPitcherBallSpeed.
        m_BallSpeedArea.SetActive(true);
        Text speedText = m_BallSpeedArea.transform.GetChild(0).GetComponent<Text>();
        speedText.text = m_BallSpeed.ToString() + "km/h";
        string[] breakName = new string[] { "スローボール", "スライダー", "カーブ", "フォーク", "シンカー", "スクリュー", "シュート" };
        string resultText;
        if (m_BreakingBallKind == -1) {
            resultText = "ストレート";
        } else {
            resultText = breakName[m_BreakingBallKind];
        }
        speedText = m_BallSpeedArea.transform.GetChild(1).GetComponent<Text>();
        speedText.text = resultText;
    }

    /// <summary>
    /// 直ぐにプレイ中にかかる音
    /// </summary>
    public void PlayBGMofVS() {
        m_SoundMain.PlayBGM(cSoundMain.eAUDIO_BGM.BGM_001);
    }

    /// <summary>
    /// 高速再生時にかかるBGM
    /// </summary>
    public void PlayBGMofAutoMode() {
        m_SoundMain.PlayBGM(cSoundMain.eAUDIO_BGM.BGM_002);
    }

    /// <summary>
    /// プレイ開始時のボイス
    /// </summary>
    public void PlayVoiceOfPlay() {
        m_SoundMain.PlayVoice(cSoundMain.eAUDIO_VOICE.VOICE_014);
    }

    /// <summary>
    /// フィニッシャー後の残留音停止
    /// </summary>
    public void StopSEofSiren() {
        m_SoundMain.StopSE(cSoundMain.eAUDIO_SE.SE_018);
    }

    /// <summary>
    /// スキル演出があるときにかかるジングル
    /// </summary>
    public void PlayGINGLEofCutIn() {
        m_SoundMain.PlayJingle(cSoundMain.eAUDIO_JINGLE.JINGLE_003);
    }

    public string GetTeamName(int _no) {
        // _no must be 0 or 1.
        return m_TeamName[_no];
    }

    public void SetSpecialSkill() {
        // The finisher effect goes on the batter when the player bats, and on the pitcher
        // otherwise.
        if (m_BaseBall.GameData.ining % 2 == m_PlayerTeam) {
            SetBatterSpecialSkill();
        } else {
            SetPitcherSpecialSkill();
        }
    }

    /// <summary>
    /// 演出用プレファブを作る前に使う共通処理
    /// </summary>
    /// <param name="_body"></param>
    /// <returns></returns>
    public GameObject GetFinisherObject(int _body, int _type = 0) {

        // Loads a finisher prefab from the asset bundle, instantiates its variant for body type
        // _body, and re-attaches shaders. Types 1 and 2 use the two default prefabs. Any other
        // type loads the prefab named after a finisher id from m_UesFinisher: with type 3 the
        // pitching side's id, otherwise the batting side's. Example: type 4 while the player bats
        // reads m_UesFinisher[0].
        GameObject finisherObject = null;
        GameObject cloneObject = null;
        if (_type == 1) {
            finisherObject = m_GameAssetBundle.GetLoadObject<GameObject>("special_pit_def");
            cloneObject = Instantiate(finisherObject.GetComponent<cFinsherData>().GetFinisherObject(_body));
            telvarenUtility.ReattachRendererShader(cloneObject, true, true);
        } else if (_type == 2) {
            finisherObject = m_GameAssetBundle.GetLoadObject<GameObject>("special_bat_def");
            cloneObject = Instantiate(finisherObject.GetComponent<cFinsherData>().GetFinisherObject(_body));
            telvarenUtility.ReattachRendererShader(cloneObject, true, true);
        } else {
            //特殊名前対応
            int finishno = 0;
            if (_type == 3) {
                if (m_bPlayerPitcher) {
                    finishno = m_UesFinisher[0];
                } else {
                    finishno = m_UesFinisher[1];
                }
            } else {
                if (m_bPlayerPitcher) {
                    finishno = m_UesFinisher[1];
                } else {
                    finishno = m_UesFinisher[0];
                }
            }
            finisherObject = m_GameAssetBundle.GetLoadObject<GameObject>("special_" + finishno);
            cloneObject = Instantiate(finisherObject.GetComponent<cFinsherData>().GetFinisherObject(_body));
            telvarenUtility.ReattachRendererShader(cloneObject, true, true);
            telvarenUtility.ReattachGraphicShader(cloneObject, true, true);
            telvarenUtility.ReattachParticleShader(cloneObject, true, true);
            telvarenUtility.ReattachTrailRendererShader(cloneObject, true, true);
        }
        return cloneObject;
    }

    /// <summary>
    /// ピッチャー必殺演出設置
    /// </summary>
    public void SetPitcherSpecialSkill() {
        // Finds the pitcher anchor by path and reads the body type from its first child's hand
        // controller, using 0 when there is none. The effect is parented under the anchor, keeping
        // its local transform, and then the VS object and camera are hidden. In the tournament
        // mode a mission-attainment request is also sent.
        GameObject SpecialPitcherObject = null;
        int sPitcher = 0;

        SpecialPitcherObject = GameObject.Find("UpScene/Pitcher");
        if (SpecialPitcherObject != null) {
            if (SpecialPitcherObject.transform.childCount > 0) {
                Transform myTransform = SpecialPitcherObject.transform.GetChild(0);
                if (myTransform != null) {
                    cMotionHandControl setTypeHand = myTransform.GetComponent<cMotionHandControl>();
                    if (setTypeHand != null) {
                        sPitcher = setTypeHand.GetBody();
                    }
                }
            }
            m_SkillObject = GetFinisherObject(sPitcher, 3);
            m_SkillObject.transform.SetParent(SpecialPitcherObject.transform, false);
        }
        m_VsEvent.gameObject.SetActive(false);
        m_VsCamera.SetActive(false);
        if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN) {
            cSystem.ServerMgr.Connect_MissionAttainment(this, 3);
        }
    }

    /// <summary>
    /// バッター必殺演出設置
    /// </summary>
    public void SetBatterSpecialSkill() {
        // Same as the pitcher version but on the batter anchor, with prefab type 4. Only the VS
        // mesh and its particle objects are hidden, not the whole VS object.
        GameObject SpecialBatterObject = null;
        int sBatter = 0;

        SpecialBatterObject = GameObject.Find("UpScene/Batter/BatterPosition");
        if (SpecialBatterObject != null) {
            if (SpecialBatterObject.transform.childCount > 0) {
                Transform myTransform = SpecialBatterObject.transform.GetChild(0);
                if (myTransform != null) {
                    cMotionHandControl setTypeHand = myTransform.GetComponent<cMotionHandControl>();
                    if (setTypeHand != null) {
                        sBatter = setTypeHand.GetBody();
                    }
                }
            }
            m_SkillObject = GetFinisherObject(sBatter, 4);
            m_SkillObject.transform.SetParent(SpecialBatterObject.transform, false);
        }
        m_VsEvent.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
        ParticleSystem[] particleComponentList = m_VsEvent.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem _item in particleComponentList) {
            _item.gameObject.SetActive(false);
        }
        m_VsCamera.SetActive(false);
        if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN) {
            cSystem.ServerMgr.Connect_MissionAttainment(this, 3);
        }
    }

    /// <summary>
    /// 高速演出ピッチャースキル演出
    /// </summary>
    public void SetPitcherNormalSkill() {
        // Ordinary-skill variant with prefab type 1. Only the VS camera is hidden, and
        // AfterNormalSkill restores it.
        GameObject NormalPitcherObject = null;
        int sPitcher = 0;

        NormalPitcherObject = GameObject.Find("UpScene/Pitcher");
        if (NormalPitcherObject != null) {
            if (NormalPitcherObject.transform.childCount > 0) {
                Transform myTransform = NormalPitcherObject.transform.GetChild(0);
                if (myTransform != null) {
                    cMotionHandControl setTypeHand = myTransform.GetComponent<cMotionHandControl>();
                    if (setTypeHand != null) {
                        sPitcher = setTypeHand.GetBody();
                    }
                }
            }
            m_SkillObject = GetFinisherObject(sPitcher, 1);
            m_SkillObject.transform.SetParent(NormalPitcherObject.transform, false);
        }

        m_VsCamera.SetActive(false);
    }

    /// <summary>
    /// 高速演出バッタースキル演出
    /// </summary>
    public void SetBatterNormalSkill() {
        // Ordinary-skill variant for the batter with prefab type 2. It hides only the VS camera.
        GameObject NormalBatterObject = null;
        int sBatter = 0;

        NormalBatterObject = GameObject.Find("UpScene/Batter/BatterPosition");
        if (NormalBatterObject != null) {
            if (NormalBatterObject.transform.childCount > 0) {
                Transform myTransform = NormalBatterObject.transform.GetChild(0);
                if (myTransform != null) {
                    cMotionHandControl setTypeHand = myTransform.GetComponent<cMotionHandControl>();
                    if (setTypeHand != null) {
                        sBatter = setTypeHand.GetBody();
                    }
                }
            }
            m_SkillObject = GetFinisherObject(sBatter, 2);

            m_SkillObject.transform.SetParent(NormalBatterObject.transform, false);
        }

        m_VsCamera.SetActive(false);
    }

    public void AfterNormalSkill() {
        m_VsCamera.SetActive(true);
        Destroy(m_SkillObject);
    }

    /// <summary>
    /// ティーチング演出を表示させる場面をもっていく
    /// </summary>
    public void ShowSpecialSkill() {
        m_VsCamera.SetActive(true);
        Destroy(m_SkillObject);
        m_VsEvent.gameObject.SetActive(true);
        m_VsEvent.SetAfterPitcherSPSKill();
    }

    public void ChangePitcher() {
        // The pitching side's index passed to GetCharactorData is 1 - m_PlayerTeam in even halves
        // and m_PlayerTeam in odd halves, always the opposite of ChengeBatter. The model flag is
        // true when the player is not batting.
        cCharactorData.Parameta pitcher;
        if (m_GameData.m_Count.ining % 2 == 0) {
            if (m_PlayerTeam == 1) {
                pitcher = m_BaseBall.GetCharactorData(0, (int)cCharactorData.ePOSITION.PITCHER, 0);
            } else {
                pitcher = m_BaseBall.GetCharactorData(1, (int)cCharactorData.ePOSITION.PITCHER, 0);
            }
        }
        else {
            if (m_PlayerTeam == 0) {
                pitcher = m_BaseBall.GetCharactorData(0, (int)cCharactorData.ePOSITION.PITCHER, 0);
            } else {
                pitcher = m_BaseBall.GetCharactorData(1, (int)cCharactorData.ePOSITION.PITCHER, 0);
            }
        }

        ChangeHispeedCameraDominant(pitcher.pittingdominant);

        m_ModelChange.SetPitcherModelData(!(m_GameData.m_Count.ining % 2 == m_PlayerTeam));
    }

    //スキル用のモデルサイズ切り替えではなく、カメラと
    public void ChangeHispeedCameraDominant( int dominant ) {

        // Hand 0 activates child 1 of both cameras and sets the pitcher anchor's x scale to 1. Any
        // other value activates child 0 and mirrors the anchor with an x scale of -1.
        GameObject UpScenePitcher = null;
        UpScenePitcher = GameObject.Find("UpScene/Pitcher");

        if (dominant == 0) {
            //モデル変更は使えないので、回してあるモデルの方を変更
            //モデル正向き
            m_HiSpeedCamera.transform.GetChild(0).gameObject.SetActive(false);
            m_HiSpeedCamera.transform.GetChild(1).gameObject.SetActive(true);
            m_VsCamera.transform.GetChild(0).gameObject.SetActive(false);
            m_VsCamera.transform.GetChild(1).gameObject.SetActive(true);

            //スキル用の演出他全部
            if (UpScenePitcher != null) {
                UpScenePitcher.transform.localScale = new Vector3(1, 1, 1);
            }
        } else {
            m_HiSpeedCamera.transform.GetChild(0).gameObject.SetActive(true);
            m_HiSpeedCamera.transform.GetChild(1).gameObject.SetActive(false);
            m_VsCamera.transform.GetChild(0).gameObject.SetActive(true);
            m_VsCamera.transform.GetChild(1).gameObject.SetActive(false);
            if (UpScenePitcher != null) {
                UpScenePitcher.transform.localScale = new Vector3(-1, 1, 1);
            }
            
        }
    }

    public void ChangeCatcher() {
        // The catcher is taken from the pitcher's side. Its anchor is mirrored when
        // pittingdominant is not 0.
        cCharactorData.Parameta catcher;

        if (m_GameData.m_Count.ining % 2 == 0) {
            if (m_PlayerTeam == 1) {
                catcher = m_BaseBall.GetCharactorData(0, (int)cCharactorData.ePOSITION.CATCHER, 0);
            } else {
                catcher = m_BaseBall.GetCharactorData(1, (int)cCharactorData.ePOSITION.CATCHER, 0);
            }
        }
        else {
            if (m_PlayerTeam == 0) {
                catcher = m_BaseBall.GetCharactorData(0, (int)cCharactorData.ePOSITION.CATCHER, 0);
            } else {
                catcher = m_BaseBall.GetCharactorData(1, (int)cCharactorData.ePOSITION.CATCHER, 0);
            }
        }
        GameObject UpSceneCatcher = null;
        UpSceneCatcher = GameObject.Find("UpScene/Catcher");
        if (catcher.pittingdominant == 0) {
            if (UpSceneCatcher != null) {
                UpSceneCatcher.transform.localScale = new Vector3(1, 1, 1);
            }
        } else {
            if (UpSceneCatcher != null) {
                UpSceneCatcher.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        m_ModelChange.SetCatcherModelData(!(m_GameData.m_Count.ining % 2 == m_PlayerTeam));
    }

    public void ChengeBatter() {
        // The batting side's index is m_PlayerTeam in even halves and 1 - m_PlayerTeam in odd
        // halves, and the slot is that side's current order index. Batting hand 0 mirrors the
        // batter anchor (x scale -1), the reverse of the pitcher anchor's mapping.
        cCharactorData.Parameta batter;

        if (m_GameData.m_Count.ining % 2 == 0) {
            if (m_PlayerTeam == 0) {
                batter = m_BaseBall.GetCharactorData(0, (int)cCharactorData.ePOSITION.BATTER, m_GameData.m_Count.topbatter);
            } else {
                batter = m_BaseBall.GetCharactorData(1, (int)cCharactorData.ePOSITION.BATTER, m_GameData.m_Count.topbatter);
            }
        }
        else {
            if (m_PlayerTeam == 1) {
                batter = m_BaseBall.GetCharactorData(0, (int)cCharactorData.ePOSITION.BATTER, m_GameData.m_Count.botbatter);
            } else {
                batter = m_BaseBall.GetCharactorData(1, (int)cCharactorData.ePOSITION.BATTER, m_GameData.m_Count.botbatter);
            }
        }
        GameObject UpSceneBatter = null;
        UpSceneBatter = GameObject.Find("UpScene/Batter");

        //スキル用のモデルの方向と変えては別にカメラを変更
        if (batter.battingdominant == 0) {
            if (UpSceneBatter != null) {
                UpSceneBatter.transform.localScale = new Vector3(-1f, 1, 1);
            }
        } else {
            if (UpSceneBatter != null) {
                UpSceneBatter.transform.localScale = new Vector3(1f, 1, 1);
            }
        }

        m_ModelChange.SetBatterModelData(
            (m_GameData.m_Count.ining % 2 != 0 ? m_GameData.m_Count.botbatter : m_GameData.m_Count.topbatter),
            (m_GameData.m_Count.ining % 2 == m_PlayerTeam));
    }

    public void ActiveHiSpeedFlag() {
        //チュートリアル時のみ、一度通過した後から発生するようにする
        if (cGlobalData.tutorialId != cGlobalData.TUTORIAL_SHIAI &&
                cGlobalData.tutorialId != cGlobalData.TUTORIAL_SHIAI_SPEED && !m_bHiSpeedOff) {
            // Blocked in the first two match tutorial steps and after a server update notice.
            // ActiveHiSpeedFlag2 sets the flag without these checks.
            m_bHiSpeed = true;
        }
    }

    public void ActiveHiSpeedFlag2() {
        m_bHiSpeed = true;
    }

    public void DeActiveHiSpeedFlag() {
        m_bHiSpeed = false;
    }

    public bool CheckPitcherChange() {
        return m_BaseBall.m_bChangeAfter;
    }

    public void SetPitcherChange( cCharactorData.Parameta _param ) {
        // Records a player-chosen relief. It flags the engine, clears the tired flag at index
        // ining % 2, and queues the pitcher for ChangePlayerModelLoad.
        m_BaseBall.SetPitcherChengeFlag(true);
        m_bStaminaEmpty[m_BaseBall.GameData.ining % 2] = false;

        m_PlayerChangeType = ePlayerChange.PITCHER;
        m_ChangeList.Insert(0, _param);
    }

    public void SetBatterChange() {
        // A batter substitution is split in two steps: this call flags the engine and the kind,
        // and SetBatterChengeData queues the player.
        m_BaseBall.SetBatterChengeFlag(true);
        //すこし酷いが、ピッチャーの時と仕様を合わせておく
        m_PlayerChangeType = ePlayerChange.BATTER;
    }

    public void SetBatterChengeData(cCharactorData.Parameta _param) {
        m_ChangeList.Insert(0, _param);
    }

    public void SetBeforePitcherID(int old_id) {
        m_BaseBall.SetBeforePitcherID(old_id);
    }

    public void ChangePlayerModelLoad() {
        cCharactorData.Parameta changeData;
        // Loads the queued substitute's model; the queue is read at index 0, so it must not be
        // empty for these kinds. A pitcher also empties the queue, turns the cameras to his hand
        // and sets his waiting motion 0.1 seconds later by name. A batter is mirrored by batting
        // hand as in ChengeBatter and gets his waiting motion the same way.
        switch (m_PlayerChangeType) {
            case ePlayerChange.PITCHER:
                changeData = m_ChangeList[0];
                m_ModelLoad.ChangePlayerModelLoadPitcher(m_ChangeList[0], true);
                m_ChangeList.Clear();
                ChangeHispeedCameraDominant(changeData.pittingdominant);
                Invoke("SetChangePitcherWaitMotion", 0.1f);
                break;
            case ePlayerChange.BATTER:
                m_ModelLoad.ChangePlayerModelLoadBatter(m_ChangeList[0], true);
                changeData = m_ChangeList[0];
                GameObject UpSceneBatter = null;
                UpSceneBatter = GameObject.Find("UpScene/Batter");
                if (changeData.battingdominant == 0) {
                    if (UpSceneBatter != null) {
                        UpSceneBatter.transform.localScale = new Vector3(-1f, 1, 1);
                    }
                } else {
                    if (UpSceneBatter != null) {
                        UpSceneBatter.transform.localScale = new Vector3(1f, 1, 1);
                    }
                }
                Invoke("SetChangeBatterWaitMotion", 0.1f);
                break;
        }
    }

    public void SetChangePitcherWaitMotion() {
        // After the new pitcher's model is set, the replaced pitcher's situation 11 skill is
        // rolled as in SetVs. On success it is staged with the player pitcher's hand and the aura
        // is shown. The replaced pitcher's id gets a SkillPlay entry either way.
        m_ModelChange.SetPitcherModelData(true);
        m_VsEvent.ResetPitcherWaitMotion();

        //SkillController絡みの演出： リリーフ時のスキル
        cCharactorData.Parameta pitcher = cGlobalData.gameTeamData[0].GetCheckID(m_BaseBall.m_BeforePitcherID);
        if (pitcher != null) {
            cServerConnectManager.cMasterSkillInfo skillInfo = cSystem.DatabaseMgr.GetSkill(pitcher.skill);
            if (skillInfo != null && skillInfo.situation == 11) {
                float rate_base = 0f;
                string rate_base_str = cSystem.SceneDefine.GetValue("SKILL_RATE_BASE");
                float.TryParse(rate_base_str, out rate_base);

                float rate_add = 0f;
                string rate_add_str = cSystem.SceneDefine.GetValue("SKILL_RATE_ADD");
                float.TryParse(rate_add_str, out rate_add);

                float percent = rate_base + (rate_add * (float)pitcher.lvskill);
                if (percent >= cSystem.GetRandom(0f, 1f)) {
                    string _tentativeskillname = skillInfo.name;
                    cSkill.eEffect[] pitcher_skill = cSkill.GetSkillEffect(pitcher.skill, cSkill.eTiming.PITCHER, m_GameData.m_Count);
                    if (pitcher_skill != null) {
                        cCharactorData.Parameta playerPitcher = cGlobalData.gameTeamData[0].SearchPicher();
                        //新しく出てきたピッチャーの体格に合わせて、演出を表示させる
                        m_SkillController.SetSkillList(pitcher_skill, _tentativeskillname, 0, playerPitcher.pittingdominant);
                        //演出のオーラを表示させる
                        m_SkillController.ShowEffectAura();
                        m_BaseBall.SkillPlay[pitcher.id] = true;
                    }
                }
            }
            //失敗時の笑い声スキル対応
            if (!m_BaseBall.SkillPlay.ContainsKey(pitcher.id)) {
                m_BaseBall.SkillPlay[pitcher.id] = false;
            }
        }
    }

    public void SetChangeBatterWaitMotion() {
        // Expects the batter anchor to have a child that itself has a child, the loaded model.
        m_ModelChange.SetBatterWaitData(GameObject.Find("UpScene/Batter").transform.GetChild(0).GetChild(0).gameObject);
        m_VsEvent.SetBatterMotion();
    }

    public int GetPitcherStaminaPercent() {
        // Returns 100 before the engine exists. Otherwise it returns sta / GetNowSta * 100,
        // truncated, for the pitcher of the fielding side, which is gameTeamData[1] when the
        // player bats. Example: sta 30 of 120 gives 25.
        if (m_BaseBall == null) {
            return 100;
        }
        cCharactorData.Parameta pitcher;
        int maxValue;
        int nowValue;
        float staminaValue;
        //ここで体力がなくなると交代チャンス
        if (m_BaseBall.GameData.ining % 2 == m_PlayerTeam) {
            pitcher = cGlobalData.gameTeamData[1].SearchPicher();
            maxValue = pitcher.GetNowSta();
            nowValue = pitcher.sta;
            staminaValue = ((float)nowValue / (float)maxValue) * 100f;
            return (int)staminaValue;
        }
        else {
            pitcher = cGlobalData.gameTeamData[0].SearchPicher();
            int maxValue_two = pitcher.GetNowSta();
            int nowValue_two = pitcher.sta;
            float staminaValue_two = ((float)nowValue_two / (float)maxValue_two) * 100f;
            return (int)staminaValue_two;
        }
    }

    /// <summary>
    /// 代打による選手交代後の立ち位置更新
    /// </summary>
    public void OrderDataUpdate() {
        // Uses the same side mapping as SetOrderData, then refreshes the VS panels.
        if (m_PlayerTeam == 0) {
            m_OrderData.SetOrderData(cGlobalData.gameTeamData[0], 0);
            m_OrderData.SetOrderData(cGlobalData.gameTeamData[1], 1);
        }
        else {
            m_OrderData.SetOrderData(cGlobalData.gameTeamData[1], 0);
            m_OrderData.SetOrderData(cGlobalData.gameTeamData[0], 1);
        }
        m_VsData.SetVsData(m_GameData.m_Count, m_PlayerTeam);
        m_VsData.SetVsCutIn(m_OrderData, m_GameData.m_Count, m_PlayerTeam);
    }

    private void StartAutoPitcherMotion() {

        // Invoked by name from ShowUpResult one second later. It does nothing when the pitcher
        // anchor is missing.
        GameObject pitcherControll = GameObject.Find("UpScene/Pitcher");
        if (pitcherControll == null) {
            return;
        }
        cLongSceneMotion lsMotion = pitcherControll.GetComponent<cLongSceneMotion>();
        lsMotion.StartPitcherMotion();
    }

    /// <summary>
    /// vs演出後のアップウィンドウ
    /// </summary>
    public void ShowUpResult() {
        //打者のアニメーション再生
        m_bAutoResult = true;

        // The pitcher motion starts one second after the batting routine.
        Invoke("StartAutoPitcherMotion", 1f);

        // Without the batter anchor, the method returns before filling AutoModeData, so the
        // previous values stay.
        GameObject battrContorll = GameObject.Find("UpScene/Batter/BatterPosition");
        if (battrContorll == null) {
            return;
        }
        cLongSceneMotion lsMotion = battrContorll.GetComponent<cLongSceneMotion>();
        lsMotion.StartBattingRoutine();

        bool Flag = false;
        AutoModeData.m_Umpire = 0;
        // Fills the replay presentation for the current record. A strikeout swings nine times in
        // ten (a roll from 0 to 9999, with below 1000 meaning no swing) and uses umpire motion 1.
        // Outs and hits swing. A walk does not swing and uses motion 2. Other details keep motion
        // 0 and no swing.
        switch (m_GameData.m_BattterResult[m_GameData.m_ResultCount].m_Detail) {
            case eDetail.STRIKEOUT: {
                    int ran = UnityEngine.Random.Range(0, 10000);
                    if (ran < 1000) {

                    } else {
                        Flag = true;
                    }
                    AutoModeData.m_Umpire = 1;
                    break;
                }
            case eDetail.OUT: {
                    Flag = true;
                    break;
                }
            case eDetail.FOURBOLL: {
                    AutoModeData.m_Umpire = 2;
                    break;
                }
            case eDetail.HIT1:
            case eDetail.HIT2:
            case eDetail.HIT3:
            case eDetail.HOMERUN: {
                    Flag = true;
                    break;
                }
        }
        AutoModeData.m_Detail = m_GameData.m_BattterResult[m_GameData.m_ResultCount].m_Detail;
        AutoModeData.m_BattedBall = (cGameLotData.eBATTEDBALL)m_GameData.m_BattterResult[m_GameData.m_ResultCount].m_Direction;
        AutoModeData.m_bSwing = Flag;
    }

    /// <summary>
    /// HR動画を優勝プラチナボールの画面に作り直します。
    /// </summary>
    public void SetGameEndTransition() {

        //決勝で勝利した場合、優勝演出シーンへの誘導を行います。
        if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN) {
            // Only a win in a spring or summer final takes the champion branch through SWITCH_1;
            // everything else sends TRANSITION. The win check compares the totals according to
            // m_PlayerTeam. koukaId - 1 is the song index passed to LoadSongData.
            if (cGlobalData.nowGameTitle() == (int)cGlobalData.eTitle.SpringKoushienFinal //春の甲子園
                    || cGlobalData.nowGameTitle() == (int)cGlobalData.eTitle.SummerKoushienFinal)//夏の甲子園
            {
                //得点集計してから送り先変更
                bool WonFlag = false;
                if (m_PlayerTeam == 0) {
                    if (GetBaseBallMainCount().scoreall[0] > GetBaseBallMainCount().scoreall[1]) {
                        WonFlag = true;
                    }
                } else {
                    if (GetBaseBallMainCount().scoreall[1] > GetBaseBallMainCount().scoreall[0]) {
                        WonFlag = true;
                    }
                }

                if (WonFlag) {
                    m_PlayMaker.SendEvent("SWITCH_1");
                    m_ChampionData.SetSchoolName(cGlobalData.playerteamname);
                    if (cGlobalData.nowGameTitle() == (int)cGlobalData.eTitle.SpringKoushienFinal) {
                        //春
                        m_ChampionData.SetTournamentObject(0);
                        //曲のセットはこっちへおく
                        m_SongData.LoadSongData(cGlobalData.koukaId - 1);
                    } else if (cGlobalData.nowGameTitle() == (int)cGlobalData.eTitle.SummerKoushienFinal) {
                        //夏
                        m_ChampionData.SetTournamentObject(1);
                        //曲のセットはこっちへおく
                        m_SongData.LoadSongData(cGlobalData.koukaId - 1);
                    } else {
                        m_ChampionData.SetTournamentObject(-1);
                    }
                } else {
                    m_PlayMaker.SendEvent("TRANSITION");
                }
            } else {
                //途中経過試合
                m_PlayMaker.SendEvent("TRANSITION");
            }
        } else {
            //ビックモードは甲子園ではないので、そのまま通常送り
            m_PlayMaker.SendEvent("TRANSITION");
        }
    }

    /// <summary>
    /// カットインに開けるピッチャーのモデル書き直し
    /// </summary>
    public void SetPitcherModel() {
        ChangePitcher();
        m_VsEvent.SetPitcherHand();
        m_VsEvent.SetHiSpeedMotion();

    }

    public void SetCatcherModel() {
        ChangeCatcher();
        m_VsEvent.SetCatcherHand();
    }

    public void SetHomeRunEffect() {
        // The effect gets the engine's runner value.
        m_HomeRunEffect.PlayEffect(m_BaseBall.GameData.runner, false, false, false);
    }

    public void DisActiveHomeRunEffect() {
        m_HomeRunEffect.gameObject.SafeSetActivate(false, false);
    }

    public void OnGotoResultConnect() {
        m_PlayMaker.SendEvent("SWITCH_1");
    }

    public void OnGotoResult() {
        m_PlayMaker.SendEvent("TRANSITION");
    }

    /// <summary>
    /// アップウィンドウ用の画像の取得処理
    /// </summary>
    /// <returns></returns>
    public Sprite SetNowGameTitle() {
        // Each title maps to the name of a child image under the title changer. Unknown titles
        // keep the practice image.
        string eSprName = "practice_game";

        switch ((cGlobalData.eTitle)cGlobalData.nowGameTitle()) {
            case cGlobalData.eTitle.Practice:  //練習
                eSprName = "practice_game";
                break;
            case cGlobalData.eTitle.SpringKoushien: //春甲子園1回戦
                eSprName = "spring_koushien_1";
                break;
            case cGlobalData.eTitle.SpringKoushien2: //春甲子園2回戦
                eSprName = "spring_koushien_semifinal";
                break;
            case cGlobalData.eTitle.SpringKoushienFinal: //春甲子園決勝
                eSprName = "spring_koushien_final";
                break;
            case cGlobalData.eTitle.SummerPreliminary: //夏予選1回戦〜
                eSprName = "summer_ptournament_1";
                break;
            case cGlobalData.eTitle.SummerPreliminary2: //夏予選2回戦〜
                eSprName = "summer_ptournament_2";
                break;
            case cGlobalData.eTitle.SummerPreliminaryFinal: //夏予選決勝戦
                eSprName = "summer_ptournament_final";
                break;
            case cGlobalData.eTitle.SummerKoushien: //夏甲子園1回戦
                eSprName = "summer_koushien_1";
                break;
            case cGlobalData.eTitle.SummerKoushien2: //夏甲子園2回戦
                eSprName = "summer_koushien_semifinal";
                break;
            case cGlobalData.eTitle.SummerKoushienFinal: //夏甲子園決勝
                eSprName = "summer_koushien_final";
                break;
            case cGlobalData.eTitle.AutumnPrefectures: //秋の地区予選
                eSprName = "autumn_ptournament";
                break;
            case cGlobalData.eTitle.AutumnBloc: //秋の県予選1回戦
                eSprName = "autumn_dtournament_1";
                break;
            case cGlobalData.eTitle.AutumnBlocFinal: //秋の県予選決勝
                eSprName = "autumn_dtournament_final";
                break;
            default:
                break;
        }

        Image resImage = m_TitleChanger.transform.FindChild(eSprName).gameObject.GetComponent<Image>();
        return resImage.sprite;
    }

    public cGraphicAutoBind SetNowGameTitle(Image img) {
        // The sprite name ends with the title sprite number padded to three digits, so 7 becomes
        // 007. Once the asset loads, the image is resized to the sprite's native size.
        string sprName = "ks_shi_kai_tat_d" + cGlobalData.nowGameTitleSprNo().ToString("000");
        cGraphicAutoBind btraise = cGraphicAutoBind.Create(img, "gamepre/" + sprName, sprName, null);
        if (btraise != null) {
            btraise.OnLoadFinished = () => { img.SetNativeSize(); };
        }
        return btraise;
    }

    public Sprite GetPrefecturesNameSprite(string no) {
        // Looks up the child named no under the prefecture prefab that Start found or created.
        Image genImage = m_PrefecturesNameChanger.transform.FindChild(no).gameObject.GetComponent<Image>();
        return genImage.sprite;
    }

    /// <summary>
    /// ビックリーグでのドロワー行き対応
    /// </summary>
    /// <returns></returns>
    public GameData GetGameData() {
        return m_GameData;
    }

    /***********************
     * ローディング周りの調整
     * 通信時はタッチNGに設定
     */
    public void VisibleLoadingWithTouchNG() {
        cSystem.SceneCtrl.Scene.VisibleLoadingWithTouchNG();
    }

    public void VisibleConnectWithTouchNG() {
        cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
    }

    public void InvisibleConnect() {
        cSystem.SceneCtrl.Scene.InvisibleConnect();
    }

    //**********************************************************
    //Resultデータの変換処理郡
    //		 SplitSet[0]:GameData
    //		 SplitSet[1]:teamdata
    //		 SplitSet[2]:gameteamdata
    //		 SplitSet[3]:userUniform
    //		 SplitSet[4]:opponentUniform
    //		 SplitSet[5]:playerteam
    //		 SplitSet[6]:m_BaseBall.GameData
    //		 SplitSet[7]:manager_data
    //		 SplitSet[8]:buffer_order
    //		 SplitSet[9]:SaveState
    //**********************************************************

    public static string ResultDataToString(cMonoBehaviourEx _object, GameData _gamedata, cTeamData[] _teamdata, cTeamData[] _gameteamdata, cUniformEdit.EditStatus _useruniform, cUniformEdit.EditStatus _oppuniform, int _playerteam, cBaseBallMain.Count _count, List<cManagerCharData.Parameta> _manager, eSaveStatus _savestatus) {
        // Builds the save string from ten fields in the order listed above. Fields are JSON via
        // LitJson, except the player side and status, which are plain integers. They are joined by
        // SplitStr[0] to SplitStr[8], with no separator after the last field, then encrypted with
        // the configured key. The string is uploaded only when an object is given and the tutorial
        // is finished, and the encrypted string is returned either way.
        string result = LitJson.JsonMapper.ToJson(_gamedata);
        int index = 0;

        result += SplitStr[index];
        index++;

        result += LitJson.JsonMapper.ToJson(_teamdata);
        result += SplitStr[index];
        index++;

        result += LitJson.JsonMapper.ToJson(_gameteamdata);
        result += SplitStr[index];
        index++;

        result += LitJson.JsonMapper.ToJson(_useruniform);
        result += SplitStr[index];
        index++;

        result += LitJson.JsonMapper.ToJson(_oppuniform);
        result += SplitStr[index];
        index++;

        result += _playerteam.ToString();
        result += SplitStr[index];
        index++;

        result += LitJson.JsonMapper.ToJson(_count);
        result += SplitStr[index];
        index++;

        result += LitJson.JsonMapper.ToJson(_manager);
        result += SplitStr[index];
        index++;

        result += LitJson.JsonMapper.ToJson(cGlobalData.buffer_order);
        result += SplitStr[index];
        index++;

        result += ((int)_savestatus).ToString();

        result = cIOManager.EncryptString(result, cSystem.GlobalDefine.GetValue("CRYPTOGRAPHY_KEY"));

        //チュートリアルが終わってから、かつ中断データ発行時
        if ((_object != null) && (cGlobalData.tutorialId >= cGlobalData.TUTORIAL_FINISH)) {

            telvarenDefine.eGamePlayType eType = (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN) ? telvarenDefine.eGamePlayType.KOUSHIEN : telvarenDefine.eGamePlayType.BIG_LEAGUE;
            cSystem.ServerMgr.Connect_GameSave(_object, eType, result);
        }

        return result;
    }

    public static bool ResultDataToObject(ref GameData _gameData, ref cBaseBallMain _baseball, ref int _player) {

        // Restores a save into the globals and the ref arguments; a NONE status returns false
        // without changes. GameData, and a new engine with the saved Count, are restored only for
        // IN_GAME with non-null arguments, so PRE_GAME keeps the fresh ones. Team data goes to the
        // mode's list, and gameTeamData is replaced only when its relevant entry is missing or
        // unnamed. Returns true for PRE_GAME and IN_GAME.
        string[] SplitString = DecodeSaveString();

        //State判定
        int status = GetSaveStatus();
        if (status == (int)eSaveStatus.NONE) {
            return false;
        }

        if ((_gameData != null) && (status == (int)eSaveStatus.IN_GAME)) {
            _gameData = LitJson.JsonMapper.ToObject<GameData>(SplitString[0]);
        }

        //ゲームに必要なデータのみ切り出し
        if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.KOSHIEN) {
            cGlobalData.teamdata = LitJson.JsonMapper.ToObject<cTeamData[]>(SplitString[1]);
            //一応、gameTeamDataがない場合に一つ前のデータは残しているが、基本的に初手だろうがリロードは通ると思われる。
            if ((cGlobalData.gameTeamData[0] == null) || string.IsNullOrEmpty(cGlobalData.gameTeamData[0].teamname)) {
                cGlobalData.gameTeamData = LitJson.JsonMapper.ToObject<cTeamData[]>(SplitString[2]);
            }
        } else if (cGlobalData.nowplayGameType == (int)cGame.ePLAY_MODE.BIG_REAG) {
            cGlobalData.proTeamData = LitJson.JsonMapper.ToObject<cTeamData[]>(SplitString[1]);
            //一応、gameTeamDataがない場合に一つ前のデータは残しているが、基本的に初手だろうがリロードは通ると思われる。
            if ((cGlobalData.gameTeamData[1] == null) || string.IsNullOrEmpty(cGlobalData.gameTeamData[1].teamname)) {
                cGlobalData.gameTeamData = LitJson.JsonMapper.ToObject<cTeamData[]>(SplitString[2]);
            }
        }

        cGlobalData.userUniform = LitJson.JsonMapper.ToObject<cUniformEdit.EditStatus>(SplitString[3]);
        cGlobalData.opponentUniform = LitJson.JsonMapper.ToObject<cUniformEdit.EditStatus>(SplitString[4]);
        cGlobalData.playerteam = int.Parse(SplitString[5]);

        _player = cGlobalData.playerteam;

        if ((_baseball != null) && (status == (int)eSaveStatus.IN_GAME)) {
            _baseball = new cBaseBallMain();
            _baseball.GameData = LitJson.JsonMapper.ToObject<cBaseBallMain.Count>(SplitString[6]);
        }
        cGlobalData.manager_data = LitJson.JsonMapper.ToObject<List<cManagerCharData.Parameta>>(SplitString[7]);
        cGlobalData.buffer_order = LitJson.JsonMapper.ToObject<cOrderFormData.Parameta[]>(SplitString[8]);

        return true;
    }

    public void ReloadData() {

        cGoogleAnalytics.SetEvent("GameMain", "Resume", string.Empty, 0);

        // Reload handling stays on unless the simulation flag is off while unreplayed records
        // remain; in that case the resume simply replays them.
        m_bReloadData = true;

        if (!m_GameData.m_bSimulation && m_GameData.m_BattterResult.Count > m_GameData.m_ResultCount) {
            m_bReloadData = false;
        }

        //セーブ から起動しているのでチュートリアルは起こさない
        cGlobalData.tutorialId = cGlobalData.TUTORIAL_FINISH;
        m_BaseBall.GameInit(m_PlayerTeam, false);

        m_GameEndFlg = false;

        m_ScoreBord.InitScoreBord();
        m_OrderData.SetOrderCursor(0, 0, 0);
        m_Indicator.InitIndicator();

        InitHitLog();

        SetOrderData();

        if (m_GameData.m_ResultCount != 0) {

            // Rebuilds the scoreboard half by half up to the current half, reading slot i % 2 * 15
            // + i / 2. At i 18 extra innings open. A positive score is added, and a zero just
            // closes the half. Example: i 3 reads slot 16, side 1's second inning.
            for (int i = 0; i < m_GameData.m_Count.ining + 1; i++) {
                m_ScoreBord.NowIning(i);

                int point = m_GameData.m_Count.score[i % 2 * 15 + i / 2];

                if (i == 18) {
                    m_ScoreBord.SetExtraGame();
                }

                if (point > 0) {
                    m_ScoreBord.AddPointData(point);
                } else {
                    m_ScoreBord.SetScoreIning(i);
                }
            }
        }
        m_ScoreBord.NowIning(m_GameData.m_Count.ining);
        m_ScoreBord.SetScoreBord(m_GameData.m_Count.scoreall[0],
                                    m_GameData.m_Count.scoreall[1],
                                    m_GameData.m_Count.hitcount[0],
                                    m_GameData.m_Count.hitcount[1]);

        //チェンジしたメンバーを記憶している場合チェンジ
        for (int i = m_GameData.m_ResultCount; i < m_GameData.m_BattterResult.Count; i++) {
            // Reloads the models of substitutions still to be replayed, from the next unplayed
            // record onward.
            BatterResult result_data = m_GameData.m_BattterResult[i];
            if (result_data.m_bChangePlayer) {
                m_ModelLoad.LoadChangeModel(0, result_data.m_ChangePlayer) ;
            }
        }

        m_Indicator.SetCount(m_GameData.m_Count);
    }

    public void SwitchComeBack() {
        // A save made with m_bSimulation set, as after CheckVSScene, resumes through SWITCH_1; any
        // other save resumes through SWITCH_2.
        if (m_GameData.m_bSimulation) {
            TransitionFSM("SWITCH_1");
        } else {
            TransitionFSM("SWITCH_2");
        }
    }

    /// <summary>
    /// ResumeのときにResultStateを見て、ゲームの状態を振るい分ける
    /// </summary>
    /// <returns></returns>
    public static int GetSaveStatus() {
        // Field 9 of the decoded save holds the status as an integer.
        string[] SplitString = DecodeSaveString();
        return int.Parse(SplitString[9]);
    }

    /// <summary>
    /// セーブデータを字句解析化して渡すのに必要
    /// </summary>
    /// <returns></returns>
    public static string[] DecodeSaveString() {
        // Decrypts the stored save with the configured key and splits on every separator. Empty
        // parts are dropped, so every field must be non-empty for indexes 0 to 9 to line up.
        string result = cIOManager.DecryptString(cGlobalData.GameSaveData, cSystem.GlobalDefine.GetValue("CRYPTOGRAPHY_KEY"));
        string[] SplitString = result.Split(SplitStr, System.StringSplitOptions.RemoveEmptyEntries);

        return SplitString;
    }

    /// <summary>
    /// 試合終了時の録画共有確認
    /// </summary>
    private void OnCheckLobiRecordShare() {
        // Without an active capture, or when no popup can be created, the state machine moves on
        // at once. Otherwise capture stops and the user chooses. OK shares the video and moves on
        // only when the post view reports back, hiding the icon then. Cancel moves on without
        // sharing.
        if (!cSystem.LobiMgr.Record.IsCaptuaring) {
            //録画中でなかった場合何もしない
            TransitionFSM("TRANSITION");
        } else {
            //動画録画中であれば、動画撮影の有無を問いかける
            cSystem.LobiMgr.Record.StopCapturing();
            cPopup popup = telvarenUtility.CreateDefaultPopup();
            if (!popup) {
                TransitionFSM("TRANSITION");
            } else {
                popup.SetFrameWidth(1024);
                popup.SetBodyFontSize(47);
                popup.SetEnable(cPopup.eAccessType.Left | cPopup.eAccessType.Right, true);
                popup.SetMessage(cPopup.eAccessType.Caption, "動画撮影完了");
                popup.SetMessage(cPopup.eAccessType.Body, "<color=#1b1464>撮影した動画を投稿しますか？</color>\n\n<size=32><color=#e60000>※キャンセルボタンをタップした場合、動画は保存されません。</color></size>");
                popup.SetMessage(cPopup.eAccessType.Left, cSystem.LocalizeMgr.Localize("button_ok"));
                popup.SetMessage(cPopup.eAccessType.Right, cSystem.LocalizeMgr.Localize("button_cancel"));
                popup.SetEventClickedClose(cPopup.eButtonType.Left,
                    () => {
                        cSystem.LobiMgr.Record.SetEventPostedVideoView(new UnityEngine.Events.UnityAction<string>[] {
                            (msg) => {
                                if (m_LobiRecordIcon) {
                                    m_LobiRecordIcon.enabled = false;
                                }
                                TransitionFSM("TRANSITION");
                            },
                        });
                        cSystem.LobiMgr.Record.Share(telvarenDefine.eLobiRecCategory.Matching, string.Empty, string.Empty);
                    }
                );
                popup.SetEventClickedClose(cPopup.eButtonType.Right,
                    () => {
                        TransitionFSM("TRANSITION");
                    }
                );
                popup.SetBodyComponentOutline(cOutline.DEFAULT_THICKNESS, Color.white, 8, true);
                popup.SetBodyComponentShadow(telvarenDefine.DEFAULT_POPUP_BODY_SHADOW_DISTANCE, telvarenDefine.DEFAULT_POPUP_BODY_SHADOW_COLOR, true);
                popup.SetEnableUnique(false, 0);
                popup.SwapButtonLayout();
                popup.Open();
            }
        }
    }

    //Notify
    public override bool Notify(cMonoBehaviourEx subject) {
        // Handles server manager notices one entry at a time. Finished save and mission requests
        // need nothing. Errors and timeouts clear both request queues, resume the network and
        // return false at once. Server-error and update notices switch fast replay off for the
        // rest of the scene. Afterwards the common error check and the base class decide the
        // result.
        if (subject && (subject.SubjectData != null)) {
            if (subject is cServerConnectManager) {
                for (int i = 0; i < subject.SubjectData.Count(); ++i) {
                    switch (subject.SubjectData[i].Command) {
                        case telvarenDefine.eSendType.ConnectFinished:      //接続完了
                            cServerConnectManager.eConnectType checkType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            bool isConnect = (bool)subject.SubjectData[i].Argument[2];

                            switch (checkType) {
                                case cServerConnectManager.eConnectType.GameSave:  //チェック対象は
                                case cServerConnectManager.eConnectType.MissionAttainment:
                                    break;
                            }
                            continue;
                        case telvarenDefine.eSendType.ConnectError:  //エラー
                        case telvarenDefine.eSendType.ConnectTimeOut:
                            cSystem.ServerMgr.ClearRequest();
                            cSystem.ConnectMgr.ClearRequest();
                            cSystem.ConnectMgr.PauseNetwork = false;
                            return false;
                        case telvarenDefine.eSendType.ServerError:  //アップデート
                        case telvarenDefine.eSendType.MasterUpdate:
                        case telvarenDefine.eSendType.AppUpdate:
                            m_bHiSpeedOff = true;
                            DeActiveHiSpeedFlag();
                            continue;
                    }
                }
            }
        }

        //エラー共通基底処理 共通処理
        if (!Library.Common.telvarenUtility.CheckNotifyConnectError(subject)) {
            return false;    //何らかのエラー発生
        }

        return base.Notify(subject);
    }

    /// <summary>
    /// Phases in order: Start sets PREGAME, InitGameData PLAYBALL, PlayBall MAIN, and
    /// UpdateGameData END.
    /// </summary>
    public enum eGameMainStatus {
        PREGAME,
        PLAYBALL,
        MAIN,
        END,
    }

    /// <summary>
    /// Outcome of one pitch as stored in BatterResult.m_BallData. HIT and OUT end an at-bat in
    /// SetBallData.
    /// </summary>
    public enum eBallData {
        NONE = -1,
        STRIKE,
        BALL,
        FOUL,
        HIT,
        OUT,
    }

    //球の情報
    public enum eDetail {
        /// <summary>
        /// STRIKEOUT and FOURBOLL also end an at-bat in SetBallData, whatever the last pitch was.
        /// </summary>
        NONE = -1,
        OUT,
        STRIKEOUT,
        DOUBLE,
        FOURBOLL,
        HIT1,
        HIT2,
        HIT3,
        HOMERUN,
        BUNT,       //バントを使用されたとき
        SACRIFICEFLY,       //犠牲フライの場合
    }

    /// <summary>
    /// Values match the speed button ids 0 to 2 used by ChangeHiSpeedGame.
    /// </summary>
    public enum eAutoGameSpeed {
        SLOW,
        NORMAL,
        HI
    }

    //データを入れる変更
    public class BatterResult {
        public int m_Butter;    //打順
        public int m_Pitcher;   //ピッチャー
        public int m_Ining;     //何回裏か
        public List<eBallData> m_BallData;   //投球データ
        /// <summary>
        /// Batted-ball direction stored as an int; ShowUpResult casts it back to eBATTEDBALL.
        /// </summary>
        public int m_Direction;
        public eDetail m_Detail;
        public cGameLotData.eATBATRESULT m_Result;
        public int m_Runner;    //ランナー状態
        public int m_OutCount;  //アウトカウント
        public int m_Point;     //この投球での得点
        public bool m_bChange;  //チェンジしたかどうか
        public int m_KiaiGauge; //記録した気合ゲージ
        public bool m_bChangePlayer;    //途中交代したかどうか
        /// <summary>
        /// Filled for automatic relief in SimulateGameData. MemberChange applies them during
        /// replay, and ReloadData reloads the model.
        /// </summary>
        public cCharactorData.Parameta m_ChangePlayer;
        public cCharactorData.ePOSITION m_ChangePosition;
        public int m_ChangeTeam;

        /// <summary>
        /// Empty record. m_BallData stays null, which SimulateGameData and SelectComand take as the
        /// sign to fill the at-bat header.
        /// </summary>
        public BatterResult() {

        }

        /// <summary>
        /// Used by the tutorial scripts. The pitch array is added to a new list.
        /// </summary>
        public BatterResult(int _batter, int _pitcher, int _iningm, eBallData[] _balldata, int _direction, eDetail _detail, cGameLotData.eATBATRESULT _result, int _runner, int _outcount, int _point, bool _change, int _kiai) {
            m_Butter = _batter;
            m_Pitcher = _pitcher;
            m_Ining = _iningm;
            m_BallData = new List<eBallData>();
            m_BallData.AddRange(_balldata);
            m_Direction = _direction;
            m_Detail = _detail;
            m_Result = _result;
            m_Runner = _runner;
            m_OutCount = _outcount;
            m_Point = _point;
            m_bChange = _change;
            m_KiaiGauge = _kiai;
        }

    }

    /// <summary>
    /// Serialized as field 0 of the save. m_BattterResult holds all simulated records,
    /// m_ResultCount is the next record to replay, and m_BallCount is how many of its pitches were
    /// shown.
    /// </summary>
    public class GameData {
        public int m_PlayCount;//プレイ回数
        public List<BatterResult> m_BattterResult;//プレイ結果（回数分）
        public int[] m_RunnerData = new int[3]; //走塁状況を送る
        public bool m_bEnd;//すでに終了しているのか。
        public int m_ResultCount;//今どの結果を渡しているのか。
        public int m_BallCount; //今どの球数なのか。
        public cBaseBallMain.Count m_Count; //遷移直後のアウトカウントなどを入れて置くといいかも。
        public int m_SpecialChance; //一度チャンスの判定が行われた後のチェックに使用。
        /// <summary>
        /// Tells UpdateGameData whether the current record's setup step has already run.
        /// SetSimulationBatterResult clears it.
        /// </summary>
        public bool m_bBatterChange;
        public bool m_bSimulation;  //ゲーム中データをセーブ、再構成する際に使用する
    }

    private enum ePlayerChange {
        NONE = -1,
        PITCHER,
        BATTER,
    }

    //立ち上げ用
    public enum eSaveStatus {
        /// <summary>
        /// Stored as an integer in field 9 of the save. ResultDataToObject treats NONE as no save.
        /// </summary>
        NONE,       //設定していない状態
        PRE_GAME,   //選手のデータを見せた後の状態
        IN_GAME,    //ゲーム中の状態
    }

    //演出にのせるデータ
    public class cAutoMode {
        /// <summary>
        /// Filled by ShowUpResult for the automatic result presentation.
        /// </summary>
        public bool m_bSwing; //バッターがスイングをしたかどうか
        public eDetail m_Detail;    //結果のアウト程度
        public cGameLotData.eBATTEDBALL m_BattedBall;   //方向
        public int m_Umpire;    //審判のモーションの種類
    }
}
