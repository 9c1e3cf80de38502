/*
 * Drives the in-game main menu: it picks which action button to show, blocks actions when KP is
 * short, picks the BGM by month, and runs the chain of server requests that refreshes club data.
 * OnChangeMainButton chooses the training or match button from the tutorial step and the server
 * action type, and Update re-enables a disabled button once KP recovers. The server chain runs
 * club main, then machine list, then unit list, then order list, optionally then order entry, and
 * ends by firing "TRANSITION" on the lobby FSM. Notify receives each finished request, stores its
 * payload in a cache field and calls the matching success handler. State is shared through static
 * cGlobalData fields, the lobby component, and the retryFlg and m_bResume flags.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System;
using System.Collections.Generic;
using Library.Common;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// ゲーム内メイン画面用のデータを制御するクラス
/// </summary>
[DisallowMultipleComponent]
public class cGamenaiMainController : cMonoBehaviourEx 
{
    /// <summary>
    /// Holds the id that the PlayBGM callback reports; stays -1 until the first callback runs.
    /// </summary>
    private int m_BgmID = -1;

    [SerializeField]
    cSceneLobby m_SceneLobby;
    /// <summary>
    /// Lazy accessor: if the inspector field is empty, it looks up a GameObject named "SceneLobby"
    /// and caches its cSceneLobby, and returns null if no such object exists.
    /// </summary>
    cSceneLobby pSceneLobby
    {
        get
        {
            //その高校を自分で作っていない場合、インスペクター上でセットできるように
            if (m_SceneLobby == null)
            {
                // GameObject.Find only sees active objects, and it runs again on every access
                // while the field is still null.
                var school = GameObject.Find("SceneLobby");
                if (school != null)
                    m_SceneLobby = school.GetComponent<cSceneLobby>();
            }
            return m_SceneLobby;
        }
    }
    cAdvScriptPlayer m_ScriptPlayer;
    /// <summary>
    /// Resolves the script player from this same GameObject and caches it once the lookup succeeds.
    /// </summary>
    cAdvScriptPlayer pScriptPlayer
    {
        get
        {
            if (m_ScriptPlayer == null)
                m_ScriptPlayer = transform.GetComponent<cAdvScriptPlayer>();

            return m_ScriptPlayer;
        }
    }

    PlayMakerFSM m_LobbyPlaymaker;
    /// <summary>
    /// Takes the PlayMakerFSM on the "SceneLobby" object; GetComponent returns the first one if
    /// there are several.
    /// </summary>
    PlayMakerFSM pLobbyPlaymaker
    {
        get
        {
            if (m_LobbyPlaymaker == null)
            {
                var school = GameObject.Find("SceneLobby");
                if (school != null)
                    m_LobbyPlaymaker = school.GetComponent<PlayMakerFSM>();
            }
            return m_LobbyPlaymaker;
        }
    }

    /// <summary>現在のメニュータイプ</summary>
    int pMenuType
    {
        // Reads the FSM int variable "MenuType"; returns 0 when the FSM or the variable cannot be
        // found.
        get
        {
            if (pLobbyPlaymaker != null)
            {
                var fsm_value = pLobbyPlaymaker.FsmVariables.GetFsmInt("MenuType");
                if (fsm_value != null)
                    return fsm_value.Value;
            }
            return 0;
        }
        // The write is silently dropped when the FSM or the "MenuType" variable is missing.
        set
        {
            if (pLobbyPlaymaker != null)
            {
                var fsm_value = pLobbyPlaymaker.FsmVariables.GetFsmInt("MenuType");
                if (fsm_value != null)
                    fsm_value.Value = value;
            }
        }
    }
    /// <summary>訓練に行くボタンオブジェクト</summary>
    [SerializeField]
    private GameObject trainingButtonObj = null;
    /// <summary>試合に行くボタンオブジェクト</summary>
    [SerializeField]
    private GameObject shiaiButtonObj = null;
    /// <summary>KPが不足しているメッセージのオブジェクト</summary>
    [SerializeField]
    private GameObject shortageKPTextObj = null;

    /// <summary>
    /// Reset to 0 by InitGamenaiMain and the navigation handlers, and written into debug strings
    /// before each reset.
    /// </summary>
    int sub_mode = 0;

    /// <summary>次の週に進むテキスト</summary>
    [SerializeField]
    Text nennText;
    /// <summary>次の週に進むテキスト</summary>
    [SerializeField]
    Text tukiText;
    /// <summary>次の週に進むテキスト</summary>
    [SerializeField]
    Text shuText;

    /// <summary>KPのテキスト</summary>
    [SerializeField]
    private Text kpText = null;

    /// <summary>
    /// Target of SetKiaiGauge; when it is left unassigned, gauge updates are skipped.
    /// </summary>
    [SerializeField]
    private cKiaiGauge kiaiGauge = null;
    /// <summary>
    /// Toggled by OnChangeMainButton from CheckGotoDistrictSelect; it is dereferenced there without
    /// a null check, so it has to be assigned.
    /// </summary>
    [Header("地区選択画面に遷移するボタンの表示")]
    [SerializeField]
    private GameObject m_DistrictSelectButton = null;

    /// <summary>
    /// OnPlayBGM indexes this array with 0, 1 or 2 by month band; a shorter array makes the missing
    /// bands play nothing, because OnPlayBGMIndex checks bounds.
    /// </summary>
    [SerializeField]
    private PrefabPath.eBGMName[] m_AudioBGM = null;

    /// <summary>
    /// Each of these four caches is set in Notify just before its success handler reads it, and
    /// stays set until the next response of the same type.
    /// </summary>
    cServerConnectManager.cReceiveClubMainGet clubMainData = null;              //クラブ情報データ
    cServerConnectManager.cReceiveMachineList machineListData = null;           //マシーンリストデータ
    cServerConnectManager.cReceiveUnitList unitListData = null;                 //ユニットリストデータ
    cServerConnectManager.cReceiveOrderList orderListData = null;               //オーダーリストデータ

    /// <summary>
    /// Found in Awake under the child path "Fade/Image"; stays null if that child is missing.
    /// </summary>
    cFade m_FadeObject;                                                             //フェード用

    /// <summary>
    /// While its play flag is on, every navigation handler returns early, so no screen change can
    /// interrupt the level-up animation.
    /// </summary>
    cSchoolLvupController lvupCtrl = null;                                      //学校の情報のコントロール

    /// <summary>
    /// ClubSaveConnectSuccess sets this to 1. When the next club-main response sees 1, it fires
    /// "TRANSITION" instead of going on to the machine list, and the flag is then cleared.
    /// </summary>
    int retryFlg = 0;                                                           //データを再取得するフラグ 0:再取得しない 1:再取得する
    /// <summary>
    /// True while the visible action button is disabled for lack of KP; Update polls KP only while
    /// this is set.
    /// </summary>
    bool shortageKP = false;
    /// <summary>
    /// Changes how Notify handles UnitList and ClubDataLoad responses; Awake clears it, and so does
    /// the resume branch of ClubDataLoad.
    /// </summary>
    bool m_bResume = false;

    /// <summary>
    /// Keeps cGlobalData.shiaiResult across the resume load; it is written back once ClubDataLoad
    /// finishes.
    /// </summary>
    byte m_TmpResultData = 0;

    static private int createBoxcnt;
    
    bool updatedSchedule = true;

    /// <summary>
    /// Sends the main-menu analytics event, clears the resume flag and finds the fade image and the
    /// level-up controller.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        
        cGoogleAnalytics.SetEvent("KoushienPart", "MainMenu", string.Empty, 0);

        m_bResume = false;

        // FindChild takes a path relative to this transform, so "Fade/Image" must sit under this
        // object.
        Transform fade_go = transform.FindChild("Fade/Image");

        if (fade_go)
        {
            m_FadeObject = fade_go.GetComponent<cFade>();
        }
        // The same lookup is repeated in OnClubMainGetConnectSuccess, so the controller is still
        // found if the object was absent when Awake ran.
        if (lvupCtrl == null)
        {
            GameObject levelupctrl = GameObject.Find("SceneLobby/Constant/Other/LevelUpObj");
            if (levelupctrl != null)
            {
                lvupCtrl = levelupctrl.GetComponent < cSchoolLvupController>();
            }
        }
    }
    /// <summary>
    /// Polls for KP recovery. When KP reaches actionKp, it re-enables the active button and hides
    /// the shortage message; for example, with actionKp 10, KP going from 9 to 10 re-enables it. If
    /// the training button is active, the match button is not checked.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        if(shortageKP)
        {
            if(trainingButtonObj.activeSelf)
            {
                if (cSystem.PrefMgr.UserData.Kp >= cGlobalData.actionKp)
                {
                    cButtonTouchEffect effect = trainingButtonObj.GetComponent<cButtonTouchEffect>();
                    if (effect != null)
                    {
                        effect.OnSetUseFlg(true);
                    }
                    shortageKP = false;
                    shortageKPTextObj.SafeSetActivate(shortageKP);
                }
            }
            else if (shiaiButtonObj.activeSelf)
            {
                if (cSystem.PrefMgr.UserData.Kp >= cGlobalData.actionKp)
                {
                    cButtonTouchEffect effect = shiaiButtonObj.GetComponent<cButtonTouchEffect>();
                    if (effect != null)
                    {
                        effect.OnSetUseFlg(true);
                    }
                    shortageKP = false;
                    shortageKPTextObj.SafeSetActivate(shortageKP);
                }
            }
        }
    }
    /// <summary>
    /// コントローラーの初期化
    /// </summary>
    public void InitGamenaiMain()
    {
        // The static cSceneLobby.gameMode is set to 1 here, so the change reaches every reader of
        // that static, not just this instance.
        sub_mode = 0;
        cSceneLobby.gameMode = 1;
        retryFlg = 0;
    }
    /// <summary>
    /// メインメニューで表示するボタンを訓練と試合で変更する
    /// 訓練を表示の時はスタンプのカウントUIを表示
    /// </summary>
    public void OnChangeMainButton()
    {
        //現在KP計算
        int remaining_kp = cSystem.PrefMgr.UserData.Kp;

        //チュートリアル試合時
        if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_KOUSIEN_MAIN_SIAI
            || cGlobalData.tutorialId == cGlobalData.TUTORIAL_KOUSIEN_MAIN_SIAI_PUSH)
        {
            // Match tutorial branch: the training button is hidden but its use flag still follows
            // KP, and the match button is shown and gated by KP.
            if (trainingButtonObj != null)
            {
                trainingButtonObj.SetActive(false);
                //ボタンは無効に
                cButtonTouchEffect effect = trainingButtonObj.GetComponent<cButtonTouchEffect>();
                if (effect != null)
                {
                    // The button is disabled only when KP is strictly below the cost; for example,
                    // KP 10 with cost 10 leaves it usable.
                    if( remaining_kp < cGlobalData.actionKp )
                    effect.OnSetUseFlg(false);
                    else effect.OnSetUseFlg(true);
                }
            }
            if (shiaiButtonObj != null)
            {
                shiaiButtonObj.SetActive(true);
                //ボタンは押下
                cButtonTouchEffect effect = shiaiButtonObj.GetComponent<cButtonTouchEffect>();
                if (effect != null)
                {
                    if (remaining_kp < cGlobalData.actionKp)
                    { 
                        effect.OnSetUseFlg(false);
                        // In this branch only the flag is set and the shortage message object is
                        // not toggled; the flag lets Update re-enable the button later.
                        shortageKP = true;
                    }
                    else
                    {
                        effect.OnSetUseFlg(true);
                        shortageKP = false;
                    }
                }
            }
            //話しかけるオーラ
            if (pScriptPlayer != null)
            {
                // Every branch except the plain training branch passes 1 here; that branch passes
                // 0.
                pScriptPlayer.OnSetSiaiFlg(1);
            }
            //訓練表示ではないので、KPは0
            SetKpText("0");
        }
        //チュートリアル訓練時
        else if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_MAE_SETUMEI
                    || cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_MAE_PUSH)
        {
            if (trainingButtonObj != null)
            {
                // Training tutorial branch: the button is shown and shortageKP is cleared without
                // any KP check, so this tutorial step is never blocked by KP.
                trainingButtonObj.SetActive(true);
                //ボタンは押下
                shortageKP = false;
            }
            if (shiaiButtonObj != null)
            {
                shiaiButtonObj.SetActive(false);
            }
            //訓練のAP制にする
            if (pScriptPlayer != null)
            {
                pScriptPlayer.OnSetSiaiFlg(1);
            }
            // Shows the server-supplied action cost even though no KP check is made in this
            // branch.
            SetKpText(cGlobalData.actionKp.ToString());
        }
        else if (cGlobalData.actionCodeType == telvarenDefine.eActionCodeType.Match)
        {
            // Match branch, taken when the server's action code is Match and no tutorial step
            // matched first.
            if (trainingButtonObj != null)
            {
                trainingButtonObj.SetActive(false);
            }
            if (shiaiButtonObj != null)
            {
                shiaiButtonObj.SetActive(true);

                //ボタンが押下できるか
                cButtonTouchEffect effect = shiaiButtonObj.GetComponent<cButtonTouchEffect>();
                if (effect != null)
                {
                    // For example, with KP 5 and actionKp 10 the match button is disabled,
                    // shortageKP becomes true and the shortage message is shown below.
                    if (remaining_kp < cGlobalData.actionKp)
                    {
                        effect.OnSetUseFlg(false);
                        shortageKP = true;
                    }
                    else
                    {
                        effect.OnSetUseFlg(true);
                        shortageKP = false;
                    }
                    // The message is toggled only when the button has a cButtonTouchEffect;
                    // without one, the message keeps its previous state.
                    shortageKPTextObj.SafeSetActivate(shortageKP);
                }
            }
            if (pScriptPlayer != null)
            {
                pScriptPlayer.OnSetSiaiFlg(1);
            }
            SetKpText(cGlobalData.actionKp.ToString());
        }
        else
        {
            // Default branch: the training button is shown and gated by KP the same way the match
            // branch gates the match button.
            if (trainingButtonObj != null)
            {
                trainingButtonObj.SetActive(true);
                //ボタンが押下できるか
                cButtonTouchEffect effect = trainingButtonObj.GetComponent<cButtonTouchEffect>();
                if (effect != null)
                {
                    if (remaining_kp < cGlobalData.actionKp)
                    {
                        effect.OnSetUseFlg(false);
                        shortageKP = true;
                    }
                    else
                    {
                        effect.OnSetUseFlg(true);
                        shortageKP = false;
                    }
                    shortageKPTextObj.SafeSetActivate(shortageKP);
                }
            }
            if (shiaiButtonObj != null)
            {
                shiaiButtonObj.SetActive(false);
            }
            if (pScriptPlayer != null)
            {
                // The only branch that passes 0 to OnSetSiaiFlg.
                pScriptPlayer.OnSetSiaiFlg(0);
            }
            SetKpText(cGlobalData.actionKp.ToString());
        }

        //スキップ終了時の再生イベント
        if (pScriptPlayer != null)
        {
            //チュートリアル試合時
            if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_KOUSIEN_MAIN_SIAI
            || cGlobalData.tutorialId == cGlobalData.TUTORIAL_KOUSIEN_MAIN_SIAI_PUSH)
            {
                // Both tutorial steps play the "tutorial_freebaa" event file; managerEventId is
                // reset to 0 before each script start.
                pScriptPlayer.OnSetEventFileName("tutorial_freebaa");
                cGlobalData.managerEventId = 0;
                pScriptPlayer.OnScriptStart(false, true, 0, "\"メイン背景\"");
                pScriptPlayer.WindowOff();
            }
            //チュートリアル訓練時
            else if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_MAE_SETUMEI
                        || cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_MAE_PUSH)
            {
                pScriptPlayer.OnSetEventFileName("tutorial_freebaa");
                cGlobalData.managerEventId = 0;
                pScriptPlayer.OnScriptStart(false, true, 0, "\"メイン背景\"");
                // The training tutorial also fires the lobby's tutorial text event before the
                // script window is closed.
                pSceneLobby.OnTutorialTextEvent();
                pScriptPlayer.WindowOff();
            }
            else
            {
                // Outside tutorials, the event file name comes from cGlobalData.GetMainFreebaa and
                // the window is left open.
                string ret = cGlobalData.GetMainFreebaa();

                pScriptPlayer.OnSetEventFileName(ret);
                cGlobalData.managerEventId = 0;
                pScriptPlayer.OnScriptStart(false, true, 0, "\"メイン背景\"");
            }
        }
        // The gauge value is read from global data each time the buttons are refreshed.
        SetKiaiGauge(cGlobalData.GetKiaiGauge());

        //地区選択に遷移するボタンのアクティブフラグ計算
        if (CheckGotoDistrictSelect())
        {
            // The button is shown only when CheckGotoDistrictSelect passes for the current
            // schedule and the change flag.
            m_DistrictSelectButton.SetActive(true);
        }
        else
        {
            m_DistrictSelectButton.SetActive(false);
        }
        if (cSystem.SceneCtrl.Scene != null)
        {
            // Hides the connection indicator that ClubLoadConnectStart shows with touch blocked.
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }
    }

    /// <summary>
    /// レベルアップしているかチェックします
    /// </summary>
    public void OnLvupCheckAndPlay()
    {
        // Plays the level-up animation only when the controller reports a level-up; nothing
        // happens when the controller was never found.
        if (lvupCtrl != null)
        {
            if (lvupCtrl.CheckLvUp())
            {
                lvupCtrl.PlayAnime();
            }
        }
    }

    /// <summary>
    /// 日付を進めます
    /// </summary>
    public void OnScheduleNext()
    {
        // Advances the schedule and clears the match result. hasseiUpFlgKikan counts down by one
        // per step and stops at 0; for example, 2 becomes 1, and 0 stays 0.
        cGlobalData.AddSchedule();
        cGlobalData.shiaiResult = 0;
        if (cGlobalData.hasseiUpFlgKikan > 0)
        {
            cGlobalData.hasseiUpFlgKikan--;
        }
        Debug.Log("<color=#00ff00>OnScheduleNext</color>");
    }
    /// <summary>
    /// 訓練メニューに移動する
    /// </summary>
    public void OnGotoTrainingMenu()
    {
        // Guard order: level-up animation, tutorial step advance, debug display, then KP. The
        // tutorial step is advanced before the debug and KP checks, so it changes even when those
        // checks stop the transition.
        if (lvupCtrl != null)
        {
            if (lvupCtrl.GetPlayFlg())
            {
                return;
            }
        }

        if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_MAE_SETUMEI
            || cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_MAE_PUSH)
        {
            cGlobalData.tutorialId = cGlobalData.TUTORIAL_RENSHU_SETTEI_SETUMEI;
        }
        if (pScriptPlayer != null)
        {
            if (pScriptPlayer.IsDebugDisp() == true)
            {
                return;
            }
        }
        cGlobalData.AddDebugStr("OnGotoTrainingMenu sub_mode:" + sub_mode);

        sub_mode = 0;

        //KPが正常かチェックして、現在のKPが必要なKP以上持っているか
        if (CheckUsedKp() == false)
        {
            // Stops here when KP is below actionKp; no KP is spent.
            return;
        }
        if (pSceneLobby != null)
        {
            OnAddBackLog();
            pSceneLobby.OnGotoTrainingMenu();
            // KP is spent only after the lobby transition is requested, and only when the lobby
            // component was found.
            cSystem.PrefMgr.UserData.UseKp(cGlobalData.actionKp);
            cGlobalData.AddDebugStr("cGlobalData.usedRenshuKp:" + cGlobalData.actionKp);
        }
    }

    /// <summary>
    /// 試合かイベント確認が終わったらメインメニューに移動する
    /// </summary>
    public void OnGotoMainScene()
    {
        // Works like OnGotoTrainingMenu but opens the match menu. It spends no KP here, and the
        // body is wrapped so that any exception is logged rather than thrown.
        if (lvupCtrl != null)
        {
            if( lvupCtrl.GetPlayFlg() )
            {
                return;
            }
        }
        try
        {
            cGlobalData.AddDebugStr("OnGotoMainScene 0");
            if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_KOUSIEN_MAIN_SIAI
                || cGlobalData.tutorialId == cGlobalData.TUTORIAL_KOUSIEN_MAIN_SIAI_PUSH)
            {
                if (pSceneLobby != null)
                {
                    // During the match tutorial, the lobby's tutorial step is advanced instead,
                    // and the method returns before any KP check.
                    pSceneLobby.OnTutorialSinkou(1);
                }
                return;
            }
            if (pScriptPlayer != null)
            {
                if (pScriptPlayer.IsDebugDisp() == true)
                {
                    return;
                }
            }
            
            cGlobalData.AddDebugStr("OnGotoMainScene sub_mode:" + sub_mode);

            sub_mode = 0;

            //KPが正常かチェックして、現在のKPが必要なKP以上持っているか
            if (CheckUsedKp() == false)
            {
                return;
            }
            if (pSceneLobby != null)
            {
                OnAddBackLog();
                pSceneLobby.OnGotoShiaiMenu();
            }
        }
        catch (Exception e)
        {
            // Only the exception message is logged and the exception is swallowed, so the caller
            // sees a normal return.
            cGlobalData.AddDebugStr("" + e.Message);
        }
    }

    /// <summary>
    /// KPのテキストを設定
    /// </summary>
    /// <param name="set_text">KPの数値が入ったstring</param>
    public void SetKpText(string set_text)
    {
        // The text is written as given; callers pass either "0" or actionKp converted to a string.
        if (kpText != null)
        {
            kpText.text = set_text;
        }
    }

    /// <summary>
    /// 気合ゲージ設定
    /// </summary>
    /// <param name="set_kiai">気合</param>
    public void SetKiaiGauge(float set_kiai)
    {
        // Forwards the value to the gauge component; nothing happens when the gauge is unassigned.
        if (kiaiGauge != null)
        {
            kiaiGauge.SetKiaiGauge(set_kiai);
        }
    }

    /// <summary>
    /// KPが正常かチェックして、現在のKPが必要なKP以上持っているか
    /// </summary>
    /// <returns></returns>
    public bool CheckUsedKp()
    {
        // Compares current KP with the server-supplied action cost; for example, KP 10 and cost 10
        // give true, and KP 9 gives false.
        int remaining_kp = cSystem.PrefMgr.UserData.Kp;
        if (remaining_kp >= cGlobalData.actionKp)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// オーダー画面に飛ぶ
    /// </summary>
    public void OnGotoOrderSelect()
    {
        // The analytics event is sent before the level-up guard, so it is recorded even when the
        // transition is blocked.
        cGoogleAnalytics.SetEvent("KoushienPart", "Order", string.Empty, 0);

        if (lvupCtrl != null)
        {
            if (lvupCtrl.GetPlayFlg())
            {
                return;
            }
        }
        if (pSceneLobby != null)
        {
            pSceneLobby.OnGotoOrderSelect();
        }
    }

   
    /// <summary>
    /// 部員選択メニューへの遷移を行います
    /// </summary>
    public void OnGotoBuin()
    {
        // As in the other menu handlers, the analytics event goes out first and the level-up
        // animation can still block the transition.
        cGoogleAnalytics.SetEvent("KoushienPart", "PlayerList", string.Empty, 0);

        if (lvupCtrl != null)
        {
            if (lvupCtrl.GetPlayFlg())
            {
                return;
            }
        }
        if (pSceneLobby != null)
        {
            pSceneLobby.OnGotoBuin();
        }
    }

    /// <summary>
    /// アイテム選択メニューへの遷移を行います
    /// </summary>
    public void OnGotoItem()
    {
        // Same pattern: log the event, return during the level-up animation, otherwise ask the
        // lobby to open the item menu.
        cGoogleAnalytics.SetEvent("KoushienPart", "Item", string.Empty, 0);

        if (lvupCtrl != null)
        {
            if (lvupCtrl.GetPlayFlg())
            {
                return;
            }
        }
        if (pSceneLobby != null)
        {
            pSceneLobby.OnGotoItem();
        }
    }

    /// <summary>
    /// 機材選択メニューへの遷移を行います
    /// </summary>
    public void OnGotoKizai()
    {
        // Same pattern, opening the machine menu through the lobby.
        cGoogleAnalytics.SetEvent("KoushienPart", "Machine", string.Empty, 0);

        if (lvupCtrl != null)
        {
            if (lvupCtrl.GetPlayFlg())
            {
                return;
            }
        }
        if (pSceneLobby != null)
        {
            pSceneLobby.OnGotoKizai();
        }
    }

    /// <summary>
    /// メニュー画面への遷移を行います
    /// </summary>
    public void OnGotoMenu()
    {
        // The analytics event is logged even when the level-up animation blocks the transition.
        cGoogleAnalytics.SetEvent("KoushienPart", "OptionMenu", string.Empty, 0);

        if (lvupCtrl != null)
        {
            if (lvupCtrl.GetPlayFlg())
            {
                return;
            }
        }
        if (pSceneLobby != null)
        {
            // MenuType is written to the FSM before "SWITCH_10" is fired, so the state entered by
            // that event can read 1.
            pMenuType = 1;
            pSceneLobby.TransitionFSM("SWITCH_10");
        }
    }

    /// <summary>
    /// 地区選択メニューへ遷移を行います
    /// </summary>
    public void OnGotoDistrictSelectMenu()
    {
        // Unlike the training and match handlers, this transition has no KP check and spends no
        // KP.
        if (lvupCtrl != null)
        {
            if (lvupCtrl.GetPlayFlg())
            {
                return;
            }
        }
        if (pScriptPlayer != null)
        {
            if (pScriptPlayer.IsDebugDisp() == true)
            {
                return;
            }
        }
        cGlobalData.AddDebugStr("OnGotoTrainingMenu sub_mode:" + sub_mode);

        sub_mode = 0;
        if (pSceneLobby != null)
        {
            pSceneLobby.OnGotoDistrictSelect();
        }
    }

    /// <summary>
    /// バックログの情報を足す
    /// </summary>
    public void OnAddBackLog()
    {
        // Adds the current script entry to the backlog; both the training and match transitions
        // call this just before they switch screens.
        if (pScriptPlayer != null)
        {
            pScriptPlayer.OnAddBackLogElement();
        }
    }

    /// <summary>
    /// Chooses a BGM slot by the schedule month: months 4 to 8 use slot 0, 9 to 12 use slot 1, and
    /// 1 to 3 use slot 2. For example, month 10 plays slot 1; a month outside 1 to 12 plays
    /// nothing.
    /// </summary>
    public void OnPlayBGM()
    {
        if(cGlobalData.scheduleM >= 4 && cGlobalData.scheduleM <= 8)     // 4月から8月はこのBGM再生
        {
            OnPlayBGMIndex(0);
        }
        else if (cGlobalData.scheduleM >= 9 && cGlobalData.scheduleM <= 12)     // 9月から12月はこのBGM再生
        {
            OnPlayBGMIndex(1);
        }
        else if (cGlobalData.scheduleM >= 1 && cGlobalData.scheduleM <= 3)     // 1月から3月はこのBGM再生
        {
            OnPlayBGMIndex(2);
        }
    }
    public void OnPlayBGMIndex(int bgm_index)
    {
        cGlobalData.AddDebugStr("GameNai cSceneLobby.playBgmId:" + cSceneLobby.playBgmId + " m_BgmID:" + m_BgmID);
        // Out-of-range indexes and a missing array are ignored silently.
        if (m_AudioBGM != null && bgm_index >= 0 && bgm_index < m_AudioBGM.Length
         && m_AudioBGM.Length > 0)
        {
            // If the label of the requested track equals the static name recorded as playing,
            // nothing happens, so re-entering the menu does not restart the same track.
            if (LabeledEnumAttribute.GetLabel(m_AudioBGM[bgm_index]) == cSceneLobby.playBgmName)
            {
                return;
            }
            // The mixer snapshot is switched to Main with a zero transition time before the track
            // starts.
            cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main, 0f);
            // The lambda captures bgm_index; the playing name and id are recorded only when the
            // audio manager invokes this callback.
            cSystem.AudioMgr.PlayBGM(m_AudioBGM[bgm_index],(int id) => 
            {
                m_BgmID = id;
                cSceneLobby.playBgmId = m_BgmID;
                cSceneLobby.playBgmName = LabeledEnumAttribute.GetLabel(m_AudioBGM[bgm_index]);
            });
        }
    }
    /// <summary>
    /// True only in year 2 or later, in month 4, in weeks 2 to 4, with the change flag from the
    /// server set. For example, Y=2, M=4, W=3 and flag 1 give true; W=1, W=5 or Y=1 give false.
    /// </summary>
    public bool CheckGotoDistrictSelect()
    {
        if (cGlobalData.scheduleY >= 2
            && cGlobalData.scheduleM == 4
            && cGlobalData.scheduleW >= 2
            && cGlobalData.scheduleW <= 4
            && cGlobalData.prefecturechangeFlg != 0)
        {
            return true;
        }
        return false;        
    }

    /// <summary>
    /// KPが不足している際のポップアップ
    /// </summary>
    public void OnClickShortageKP()
    {
        //ポップアップ呼び出し
        var popup = telvarenUtility.CreateDefaultPopup();

        // If the default popup cannot be created, no message is shown.
        if (!popup)
        {
            return;
        }

        // Fixed height and a scale-fade animation are set before the content is filled in.
        popup.IsManualHeightChange = false;

        popup.PopType = cPopup.ePopType.ScaleFade;

        popup.SetEnable(cPopup.eAccessType.Caption | cPopup.eAccessType.Body | cPopup.eAccessType.Right, true);
        // The left button is disabled, so the popup has a caption, a body and a single localized
        // OK button.
        popup.SetEnable(cPopup.eAccessType.Left, false);

        popup.SetMessage(cPopup.eAccessType.Caption, "ＫＰ不足");
        popup.SetMessage(cPopup.eAccessType.Body, "ＫＰ不足です。\nＫＰはアイテムを利用すると回復します。");
        popup.SetMessage(cPopup.eAccessType.Right, cSystem.LocalizeMgr.Localize("button_ok"));
        popup.Open();
    }

    #region 通信サーバー
    /// <summary>ゲーム内メイン画面の通信スタート</summary>
    public void OnGamenaiMainConnectStart()
    {
        // Entry point of the refresh chain; it goes through ClubLoadCheck to
        // OnClubMainGetConnect_First.
        ClubLoadCheck();
    }

    public void OnClubMainGetConnect()
    {
        // The request reports back through Notify, which stores the payload and calls
        // OnClubMainGetConnectSuccess.
        cSystem.ServerMgr.Connect_ClubMainGet(this);
    }

    public void OnClubMainGetConnect_First()
    {
        // The club data is requested only when no server action code is known yet; otherwise the
        // whole chain is skipped and "TRANSITION" is fired at once.
        if (cGlobalData.actionCodeType == telvarenDefine.eActionCodeType.NONE)
        {
            pSceneLobby.updatedSchedule = false;
            retryFlg = 0;
            cSystem.ServerMgr.Connect_ClubMainGet(this);
        }
        else
        {
            pSceneLobby.TransitionFSM("TRANSITION");
        }
    }

    public void OnClubMainGetConnect_AfterSchedule()
    {
        // After a schedule step, the data is fetched again only if the lobby has flagged an
        // updated schedule; the flag is cleared before the request so that a single step triggers
        // only one fetch.
        if (pSceneLobby.updatedSchedule)
        {
            pSceneLobby.updatedSchedule = false;
            retryFlg = 0;
            cSystem.ServerMgr.Connect_ClubMainGet(this);
        }
        else
        {
            pSceneLobby.TransitionFSM("TRANSITION");
        }
    }

    public void OnClubMainGetConnectSuccess()
    {
        // Every field below is copied only when the response and its results are present; the
        // chain still continues when they are not.
        if (clubMainData != null)
        {
            if (clubMainData.results != null)
            {
                cGlobalData.playerteamname = clubMainData.results.school_name;
                cSystem.PrefMgr.UserData.Sname = cGlobalData.playerteamname;
                string school_rank = clubMainData.results.school_rank;
                if (cGlobalData.teamdata != null && cGlobalData.teamdata[0] != null)
                {
                    cGlobalData.teamdata[0].teamname = cGlobalData.playerteamname;
                }
                // Rank mapping: an empty rank, "新設" or "弱小" give 0 in year 1 and 1 in later years;
                // "普通" gives 2, "強豪" gives 3 and "名門" gives 4. Any other string leaves Rank
                // unchanged.
                if (string.IsNullOrEmpty(school_rank) || school_rank.Equals("新設") || school_rank.Equals("弱小"))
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
                else if (school_rank.Equals("普通")) { cSystem.PrefMgr.UserData.Rank = 2; }
                else if (school_rank.Equals("強豪")) { cSystem.PrefMgr.UserData.Rank = 3; }
                else if (school_rank.Equals("名門")) { cSystem.PrefMgr.UserData.Rank = 4; }
                cSystem.PrefMgr.UserData.RankPoint = clubMainData.results.school_rank_exp;
                cSystem.PrefMgr.UserData.Level = clubMainData.results.lv;
                cSystem.PrefMgr.UserData.Exp = clubMainData.results.exp;
                cSystem.PrefMgr.UserData.MaxExp = clubMainData.results.next_exp;
                cSystem.PrefMgr.UserData.MaxKp = clubMainData.results.kp.max_kp;
                cSystem.PrefMgr.UserData.Kp = clubMainData.results.kp.last_kp;
                // The KP regeneration timer in the header is restarted from the server's last
                // update time.
                cHeaderUi.KpTimeInit(clubMainData.results.kp.LastUpdateAt);
                cSystem.PrefMgr.UserData.MaxFriend = clubMainData.results.max_friend;
                if (lvupCtrl == null)
                {
                    GameObject levelupctrl = GameObject.Find("SceneLobby/Constant/Other/LevelUpObj");
                    if (levelupctrl != null)
                    {
                        lvupCtrl = levelupctrl.GetComponent<cSchoolLvupController>();
                    }
                }
                // The level-up controller is re-initialised with the level, max KP and max friend
                // count just stored.
                if (lvupCtrl != null)
                {
                    lvupCtrl.Init();
                    lvupCtrl.SetData(cSystem.PrefMgr.UserData.Level, cSystem.PrefMgr.UserData.MaxKp, cSystem.PrefMgr.UserData.MaxFriend);
                }
                cSystem.PrefMgr.UserData.Money = clubMainData.results.money;
                // A positive kifuMoney is subtracted from the server's money value; for example,
                // 1000 with kifuMoney 200 stores 800.
                if (cGlobalData.kifuMoney > 0)
                {
                    cSystem.PrefMgr.UserData.Money -= cGlobalData.kifuMoney;
                }
                if (cGlobalData.teamdata != null && cGlobalData.teamdata[0] != null)
                {
                    cGlobalData.teamdata[0].kiai = clubMainData.results.kiai;
                    cGlobalData.teamdata[0].captainId = clubMainData.results.captain_ballplayer_id;
                }
                cGlobalData.nyugakuFlg = clubMainData.results.nyugaku_flag;
                cGlobalData.meimonFirstFlg = clubMainData.results.meimonfirst_flag;
                cGlobalData.prefecturechangeFlg = clubMainData.results.prefecturechange_flag;
                // When the response has no action, actionCodeType and actionKp keep their previous
                // values.
                if (clubMainData.results.action != null)
                {
                    cGlobalData.actionCodeType = clubMainData.results.action.code;
                    cGlobalData.actionKp = clubMainData.results.action.kp;      // サーバーから渡された行動時必要KP
                }
            }
        }

        // A retry ends the chain here; a normal run goes on to the machine list. The flag is
        // cleared in both cases.
        if (retryFlg == 1)
        {
            pSceneLobby.TransitionFSM("TRANSITION");
        }
        else
        {
            OnMachineListConnect();
        }
        retryFlg = 0;
    }

    public void OnMachineListConnect()
    {
        cSystem.ServerMgr.Connect_MachineList(this);
    }

    public void OnMachineListConnectSuccess()
    {
        if (machineListData != null)
        {
            if (machineListData.results != null)
            {
                if (machineListData.results.machines != null)
                {
                    // Each machine record in the response is passed to kizaiData.SetData in order.
                    for (int i = 0; i < machineListData.results.machines.Length; i++)
                    {
                        cGlobalData.kizaiData.SetData(machineListData.results.machines[i]);
                    }
                }
            }
        }
        OnUnitListConnectStart();
    }

    public void OnUnitListConnectStart()
    {
        // Requests units with every filter set to All; the response arrives through Notify as
        // UnitList.
        cSystem.ServerMgr.Connect_UnitList(this, cServerConnectManager.eGetPlayerManager.All, cServerConnectManager.eGetPlayerManagerGrade.All, true, true, cServerConnectManager.eGetPlayerManagerGrade.All);
    }

    public void UnitListConnenctSuccess()
    {
        if (unitListData != null)
        {
            if (unitListData.results != null)
            {
                // When tiyuCheckFlag is 1, KegaTiyuSinkou(1) runs once and the flag is cleared
                // before the manager data is rebuilt.
                if (cGlobalData.tiyuCheckFlag == 1)
                {
                    cGlobalData.KegaTiyuSinkou(1);
                    cGlobalData.tiyuCheckFlag = 0;
                }
                cGlobalData.CreateSenshuManagerData(unitListData);
            }
        }
        OnOrderListConnectStart();
    }

    public void UnitListConnenctError()
    {
        // The error path runs the same handler, so the chain goes on to the order list either way;
        // the handler uses unitListData only when it and its results are non-null.
        UnitListConnenctSuccess();
    }

    public void OnOrderListConnectStart()
    {
        cSystem.ServerMgr.Connect_OrderList(this, 1);
    }

    public void OrderListConnenctSuccess()
    {
        bool checkFlg = false;
        if (orderListData != null)
        {
            if (orderListData.results != null)
            {
                //部員分の番号を合わせる
                for (int i = 0; i < orderListData.results.teammember.Length; i++)
                {
                    // First pass: every team member in the response that exists in the local team
                    // gets its number from the server; unknown ids are skipped.
                    int id = orderListData.results.teammember[i].id;
                    cCharactorData.Parameta sdata = cGlobalData.teamdata[0].GetCheckID(id);
                    if (sdata != null)
                    {
                        sdata.SetNumber(orderListData.results.teammember[i].number);
                    }
                }

                //オーダー設定
                int setOrderCount = 0;
                // Server orders are copied into the local slots in index order, and any remaining
                // slots are cleared with a false flag; for example, 18 local slots and 12 server
                // orders give 12 set slots and 6 cleared slots.
                for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
                {
                    if (i < orderListData.results.order.Length)
                    {
                        cServerConnectManager.cOrderInfo orderData = orderListData.results.order[i];
                        cGlobalData.teamdata[0].order[i].SetParameta(orderData.battingorder, orderData.charactorid, orderData.mainposition, true);
                        setOrderCount++;
                    }
                    else
                    {
                        cGlobalData.teamdata[0].order[i].SetParameta(0, 0, 0, false);
                    }
                }
                //存在するかを確認する
                for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
                {
                    // If any filled slot points to a character that is not in the local team, the
                    // order is rebuilt.
                    if (cGlobalData.teamdata[0].order[i].charactorid > 0)
                    {
                        cCharactorData.Parameta sdata = cGlobalData.teamdata[0].GetCheckID(cGlobalData.teamdata[0].order[i].charactorid);
                        if (sdata == null)
                        {
                            checkFlg = true;
                            break;
                        }
                    }
                }

                // The order is also rebuilt when fewer orders were set than there are team members
                // and fewer than 18; for example, 15 members and 12 orders trigger a rebuild,
                // while 20 members and 18 orders do not.
                if (setOrderCount < cGlobalData.teamdata[0].teammember.Count && setOrderCount < 18)
                {
                    checkFlg = true;
                }

                //存在しなければ調整する
                if (checkFlg == true)
                {
                    // GetOrderRelySet replaces the whole order array.
                    cGlobalData.teamdata[0].order = cGlobalData.teamdata[0].GetOrderRelySet();
                }

                //部員分の番号を合わせる
                for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
                {
                    cCharactorData.Parameta sdata = cGlobalData.teamdata[0].GetCheckID(cGlobalData.teamdata[0].order[i].charactorid);
                    if (sdata != null)
                    {
                        // Numbering rule: a batting order of 8 or less uses the main position, and
                        // a higher order uses batting order plus 1; for example, batting order 10
                        // gives number 11.
                        if (cGlobalData.teamdata[0].order[i].battingorder <= 8)
                        {
                            sdata.SetNumber(cGlobalData.teamdata[0].order[i].mainposition);
                        }
                        else
                        {
                            sdata.SetNumber(cGlobalData.teamdata[0].order[i].battingorder + 1);
                        }
                    }
                }
            }
        }

        // A rebuilt order is sent back to the server before the FSM moves on; otherwise the chain
        // ends here with "TRANSITION".
        if (checkFlg == true)
        {
            TeamDataEntryConnectStart();
        }
        else
        {
            pSceneLobby.TransitionFSM("TRANSITION");
        }
    }

    public void OrderListConnenctError()
    {
        // The error path runs the same handler, which skips all processing when the cached
        // response or its results are null.
        OrderListConnenctSuccess();
    }

    public void TeamDataEntryConnectStart()
    {
        // Builds the entries sent to the server from every slot with a non-zero character id,
        // using the same numbering rule as the order handler for the last field.
        List<cServerConnectManager.cSendOrderEntry.cOrderInfo> entryInfo = new List<cServerConnectManager.cSendOrderEntry.cOrderInfo>();
        for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
        {
            if (cGlobalData.teamdata[0].order[i].charactorid != 0)
            {
                int charid = cGlobalData.teamdata[0].order[i].charactorid;
                int battingorder = cGlobalData.teamdata[0].order[i].battingorder;
                int mainposition = cGlobalData.teamdata[0].order[i].mainposition;
                int sq = 0;
                if (battingorder <= 8)
                {
                    sq = mainposition;
                }
                else
                {
                    sq = battingorder + 1;
                }
                entryInfo.Add(new cServerConnectManager.cSendOrderEntry.cOrderInfo(charid, battingorder, (cCharactorData.ePOSITION)mainposition, sq));
            }
        }
        // The response arrives through Notify as OrderEntry, which fires "TRANSITION".
        cSystem.ServerMgr.Connect_OrderEntry(this, 1, entryInfo.ToArray());
    }

    public void ClubSaveCheck()
    {
        // The club data is saved only when ClubSaveFlg is 1; otherwise the FSM moves on at once.
        if (cGlobalData.ClubSaveFlg == 1)
        {
            ClubSaveConnectStart();
        }
        else
        {
            pSceneLobby.TransitionFSM("TRANSITION");
        }
    }

    public void ClubSaveConnectStart()
    {
        cSystem.ServerMgr.Connect_ClubDataSave(this);
    }

    public void ClubSaveConnectSuccess()
    {
        // Clears the save flag and sets retryFlg, so the club-main fetch that follows the "GOTO"
        // event stops right after the club data.
        cGlobalData.ClubSaveFlg = 0;
        retryFlg = 1;
        pSceneLobby.TransitionFSM("GOTO");
    }

    public void ClubSaveConnectError()
    {
        // The error path is handled exactly like success.
        ClubSaveConnectSuccess();
    }

    public void ClubLoadCheck()
    {
        OnClubMainGetConnect_First();
    }

    public void ClubLoadConnectStart()
    {
        // Shows the connection indicator with touch blocked for the duration of the load;
        // OnChangeMainButton hides it again.
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }
        cSystem.ServerMgr.Connect_ClubDataLoad(this);
    }

    public void ClubLoadConnectSuccess()
    {
        // After a normal load, the club main data is fetched next.
        OnClubMainGetConnect();
    }

    public void OrderEntryConnectSuccess()
    {
        if (pSceneLobby != null)
        {
            pSceneLobby.TransitionFSM("TRANSITION");
        }
    }

    private void ResumeConnectClubData()
    {
        // Used by the resume path in Notify after the unit list arrives.
        ClubLoadConnectStart();
    }
    private void ResumeLoadData()
    {
        // Runs after the resumed club data load, before the FSM moves on.
        cGlobalData.UpdateTaikaiResult();
    }
    #endregion

    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only notifications from the server connection manager are dispatched; the cast fails for
        // any other subject, and the Unity object check then reads it as false.
        if (subject && subject.SubjectData != null && subject as cServerConnectManager)
        {
            int subjct_count = subject.SubjectData.Count();
            int i = 0;
            for (i = 0; i < subjct_count; i++)
            {
                cGlobalData.AddDebugStr("cGamenaiMainController Notify");
                switch (subject.SubjectData[i].Command)
                {
                    case telvarenDefine.eSendType.ConnectFinished:
                        // Argument[0] carries the connection type and Argument[1] the payload; the
                        // as casts give null when the payload type does not match.
                        cServerConnectManager.eConnectType connectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                        switch (connectType)
                        {
                            case cServerConnectManager.eConnectType.ClubMainGet:
                                clubMainData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveClubMainGet;
                                // A change_date_flag of 1 marks the lobby before the club data is
                                // processed.
                                if (clubMainData != null && clubMainData.common != null && clubMainData.common.change_date_flag == 1)
                                { 
                                    pSceneLobby.changeDateFlag = true;
                                }
                                OnClubMainGetConnectSuccess();
                                break;
                            case cServerConnectManager.eConnectType.MachineList:
                                machineListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveMachineList;
                                OnMachineListConnectSuccess();
                                break;
                            case cServerConnectManager.eConnectType.UnitList:
                                unitListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUnitList;
                                // While resuming, the match result is saved, the club data load is
                                // started and the manager data is built here, and the chain does
                                // not go on to the order list.
                                if (m_bResume == true)
                                {
                                    m_TmpResultData = cGlobalData.shiaiResult;
                                    ResumeConnectClubData();
                                    cGlobalData.CreateSenshuManagerData(unitListData);
                                }
                                else
                                {
                                    UnitListConnenctSuccess();
                                }
                                break;
                            case cServerConnectManager.eConnectType.OrderList:
                                orderListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveOrderList;
                                OrderListConnenctSuccess();
                                break;
                            case cServerConnectManager.eConnectType.ClubDataSave:
                                // With a non-zero match result, the save response moves the FSM on
                                // at once; otherwise it follows the retry path through
                                // ClubSaveConnectSuccess.
                                if (cGlobalData.shiaiResult != 0)
                                {
                                    pSceneLobby.TransitionFSM("TRANSITION");
                                }
                                else
                                {
                                    ClubSaveConnectSuccess();
                                }
                                break;
                            case cServerConnectManager.eConnectType.ClubDataLoad:
                                // The resume load updates the tournament result, moves the FSM on,
                                // clears the resume flag, restores the saved match result and sets
                                // eventAfterNum to 17.
                                if (m_bResume == true)
                                {
                                    ResumeLoadData();
                                    pSceneLobby.TransitionFSM("TRANSITION");
                                    m_bResume = false;
                                    cGlobalData.shiaiResult = m_TmpResultData;
                                    cGlobalData.eventAfterNum = 17;
                                }
                                else
                                {
                                    ClubLoadConnectSuccess();
                                }
                                break;
                            case cServerConnectManager.eConnectType.OrderEntry:
                                OrderEntryConnectSuccess();
                                break;
                        }
                        break;
                }
            }
        }

        // After dispatch, the shared error check decides the result: false stops here, and
        // otherwise the base class handles the notification.
        if (telvarenUtility.CheckNotifyConnectError(subject) == false)
        {
            return false;
        }

        return base.Notify(subject);
    }
}
