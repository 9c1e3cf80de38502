/*
 * Runs the lobby scene of a school sports-club management game and drives its screen state machine
 * through the TransitionFSM and SetValueFSM calls of the base class. On Start it makes a chain of
 * server requests, each started by the previous one's success handler: uniform, club main data,
 * machine list, unit list, order list and, when needed, an order entry. Notify receives each reply
 * from cServerConnectManager and passes it to the matching success handler. The lobby keeps little
 * state of its own: most state is read from and written to cGlobalData and
 * cSystem.PrefMgr.UserData, and static fields hold flags and the current BGM so they outlast a
 * reload of this scene. OnEventCheck_AfterMain and OnEventCheck_BeforeMain choose the story event
 * or screen to show, using cGlobalData.eventAfterNum as a resumable step counter across calls.
 */
using UnityEngine;
using System.Collections;
using CielaSpike;
using Library.Common;
using UnityEngine.UI;
using UnityEngine.Events;


/// <summary>
/// ロビーシーン
/// </summary>
[AddComponentMenu("Scripts/Scene/SceneLobby")]
[DisallowMultipleComponent]
public sealed class cSceneLobby : cScene
{

    /// <summary>
    /// Objects that HideMainObject deactivates all at once before it fires the FSM "TRANSITION"
    /// event. Null entries in the array are skipped.
    /// </summary>
    [SerializeField]
    [Header("一括非表示化オブジェクト")]
    private GameObject[] pHideMainObjects = null;

    //=========================================================
    // メインBGM
    //=========================================================
    [Header("メインBGM")]
    [SerializeField]
    private AudioSource m_MainBGM = null;
    /// <summary>
    /// PlayMainBGM plays this BGM and stores its label in playBgmName.
    /// </summary>
    [SerializeField]
    private PrefabPath.eBGMName m_MainBGMName = default;

    #region static

    /// <summary>再生中のBGM名</summary>
    public static int playBgmId = -1;
    /// <summary>再生中のBGM名</summary>
    public static string playBgmName = string.Empty;

    /// <summary>
    /// 0 or 1. Set to 0 by the GoFirstMode branches that lead to the main mode, and to 1 by the
    /// tournament-result branch and by OnClubMainGetConnect_First. The statics in this region keep
    /// their values when the scene is reloaded: playBgmId uses -1 for "nothing playing", and once
    /// dataLoadUserUniformFlg is set, UniformConnectStart skips the uniform request.
    /// </summary>
    public static int gameMode;

    //モード１データ読み込みフラグ
    private static int dataLoadFlg = 0;
    //ユニフォームデータ読み込みフラグ
    private static bool dataLoadUserUniformFlg = false;
    #endregion


    /// <summary>
    /// Purchase code returned by GetItemBuy. Awake resets it to 0, meaning nothing was bought in
    /// this lobby instance.
    /// </summary>
    private int itemBuy = 0;

    /// <summary>
    /// ヘッダーUIコンポーネント.
    /// </summary>
    public cHeaderUi m_HeaderUi;

    /// <summary>
    /// Looks up the header lazily under this transform and caches it in m_HeaderUi. The search runs
    /// only while a current scene is registered, and a failed search returns null and is tried
    /// again on the next access.
    /// </summary>
    public cHeaderUi pHeaderUi
    {
        get
        {
            if (m_HeaderUi == null && cSystem.SceneCtrl.Scene != null)
            {
                var trans = transform.FindChild(@"Constant/UpperUI/Panel/Upper_UI/UI_HeaderMain");
                if (trans != null)
                {
                    m_HeaderUi = trans.GetComponent<cHeaderUi>();
                }
            }
            return m_HeaderUi;
        }
    }

    /// <summary>
    /// Found by an absolute scene path in OnClubMainGetConnectSuccess the first time club data
    /// arrives, then reused. It stays null until then.
    /// </summary>
    cSchoolLvupController lvupCtrl;

    /// <summary>
    /// チュートリアルコントロールコンポーネント.
    /// </summary>
    public cTutorialController m_TutorialCtrl;

    /// <summary>
    /// Same lazy lookup and cache as pHeaderUi, for the tutorial controller under the
    /// Variable/Tutorial branch.
    /// </summary>
    public cTutorialController pTutorialCtrl
    {
        get
        {
            if (m_TutorialCtrl == null && cSystem.SceneCtrl.Scene != null)
            {
                var trans = transform.FindChild(@"Variable/Tutorial/TutorialController");
                if (trans != null)
                {
                    m_TutorialCtrl = trans.GetComponent<cTutorialController>();
                }
            }
            return m_TutorialCtrl;
        }
    }

    /// <summary>
    /// チュートリアルコントロールコンポーネント.
    /// </summary>
    public cTutorialModeController m_TutorialModeCtrl;

    /// <summary>
    /// Same lazy lookup and cache, for the tutorial-mode controller under the same branch.
    /// </summary>
    public cTutorialModeController pTutorialModeCtrl
    {
        get
        {
            if (m_TutorialModeCtrl == null && cSystem.SceneCtrl.Scene != null)
            {
                var trans = transform.FindChild(@"Variable/Tutorial/TutorialModeController");
                if (trans != null)
                {
                    m_TutorialModeCtrl = trans.GetComponent<cTutorialModeController>();
                }
            }
            return m_TutorialModeCtrl;
        }
    }

    /// <summary>
    /// Returns null until OnClubMainGetConnectSuccess has found the level-up object.
    /// </summary>
    public cSchoolLvupController pLvupCtrl
    {
        get
        {
            return lvupCtrl;
        }
    }

    /// <summary>
    /// 開始処理.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Registers this scene as the current scene. The lazy property getters only search when a
        // current scene is registered.
        cSystem.SceneCtrl.Scene = this;
        itemBuy = 0;
    }

    /// <summary>
    /// Start begins the load chain. UniformConnectStart either requests the uniform from the server
    /// or, if it is already loaded, goes straight to GoFirstMode.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        cGlobalData.InitTestData();
        UniformConnectStart();
    }

    protected override void Update()
    {
        // While the scene controller runs at the high-speed frame rate, the base per-frame update
        // is skipped entirely.
        if (cSystem.SceneCtrl.GetFrameRate() == telvarenDefine.HI_SPEED_FPS)
        {
            return;
        }

        base.Update();
    }


    private void OnDestroy()
    {
    }

    /// <summary>
    /// Walks the hierarchy depth first and unloads the sprite of every Image found, clearing each
    /// reference so the asset is no longer held by the UI.
    /// </summary>
    void ReleaseSprite(Transform trans)
    {
        var image = trans.gameObject.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            Resources.UnloadAsset(image.sprite);
            image.sprite = null;
        }

        foreach (Transform child in trans)
        {
            var obj = child.gameObject;
            if (obj != null)
            {
                // Recursing first clears the sprites of the whole subtree under this child before
                // its own Image is checked.
                ReleaseSprite(child);

                image = obj.GetComponent<Image>();
                if (image != null && image.sprite != null)
                {
                    Resources.UnloadAsset(image.sprite);
                    image.sprite = null;
                }
            }
        }
    }



    /// <summary>
    /// ゲームを最初から始める時の分岐
    /// </summary>
    public void GoFirstMode()
    {
        // Picks the first FSM event from the global progress. If the tutorial is not finished, the
        // tutorial and entrance mode starts through "GOTO".
        if (cGlobalData.tutorialId != cGlobalData.TUTORIAL_FINISH)
        {
            //チュートリアル&入学式モード
            TransitionFSM("GOTO");		//モード０
            gameMode = 0;
        }
        else
        {
            // When shiaiResult is zero, there is no match result to process and the main mode
            // starts.
            if (cGlobalData.shiaiResult == 0)
            {
                TransitionFSM("SWITCH_1");		//モード０
                gameMode = 0;
            }
            else
            {
                // nowplayGameType 0 leads to the tournament-result flow ("SWITCH_7", gameMode 1).
                // Any other value goes back to the merged main mode.
                if (cGlobalData.nowplayGameType == 0)
                {
                    //大会試合結果出力モード
                    if (cGlobalData.eventAfterNum == 0)
                    {
                        // A zero eventAfterNum means the post-match sequence in
                        // OnEventCheck_AfterMain has not started. The pre-event state is cleared
                        // and the tournament result is applied once here. A nonzero counter skips
                        // this step so the result is not applied again.
                        cGlobalData.eventBeforeFlg = false;
                        cGlobalData.eventName = string.Empty;
                        cGlobalData.UpdateTaikaiResult();
                        TransitionFSM("SWITCH_7");
                    }
                    else
                    {
                        //途中の選外コメント出力中
                        TransitionFSM("SWITCH_7");
                    }
                    gameMode = 1;
                }
                else
                {
                    //ペナントレース
                    TransitionFSM("SWITCH_1");		//モード０（モード１と２とトレーニングが統合）
                    gameMode = 0;
                }
            }
        }

    }

    /// <summary>
    /// 全ての情報読み込み開始（移動してよい？）
    /// </summary>

    IEnumerator LoadTestData()
    {
        // Debug markers bracket the load so its start and end show in the debug log.
        cGlobalData.AddDebugStr("********************cSceneLobby LoadTestData 000");


        // Thread Ninja step: switch to the Unity main thread, then return to the thread the
        // coroutine ran on before. Nothing is loaded in between.
        yield return Ninja.JumpToUnity;
        yield return Ninja.JumpBack;

        // 3 is the value this coroutine leaves in the static load flag when it ends.
        dataLoadFlg = 3;

        cGlobalData.AddDebugStr("********************cSceneLobby LoadTestData 333");
    }

#region 汎用処理

    /// <summary>
    /// True while Action_ReleaseData is running. It stops a second release request from overlapping
    /// the first.
    /// </summary>
    private bool m_ReleaseWait;

    /// <summary>
    /// データの解放.
    /// </summary>
    public void ReleaseData(UnityAction action = null)
    {
        // The release runs as a coroutine under the thread manager. The optional callback runs
        // only after the unload and garbage collection have finished.
        cSystem.ThreadMgr.Play(Action_ReleaseData(action));
    }
    /// <summary>
    /// If a release is already running, a new request ends at once, and its callback is never
    /// called.
    /// </summary>
    IEnumerator Action_ReleaseData(UnityAction action = null)
    {
        // 別処理が走ってたら無視する.
        if (m_ReleaseWait)
        {
            yield break;
        }

        // The guard is set before the first yield so that requests arriving while this one waits
        // are turned away.
        m_ReleaseWait = true;

        // AssetBundle解放待ち.
        while (cSystem.AssetBundleMgr.RequestCount > 0)
        {
            // Asset bundle requests still in progress are waited out one frame at a time, so
            // assets they use are not unloaded under them.
            yield return null;
        }

        // Resources.UnloadUnusedAssets is a Unity API call, so the coroutine switches to the main
        // thread for the unload and the forced collection.
        yield return Ninja.JumpToUnity;
        yield return Resources.UnloadUnusedAssets();
        cSystem.CollectGarbage(true);
        yield return Ninja.JumpBack;

        // The guard is cleared before the callback runs, so the callback may itself start another
        // release.
        m_ReleaseWait = false;

        if (action != null)
        {
            action();
        }
        yield return null;
    }


    //最初画面に戻る
    public void OnGotoHome()
    {
        // Each OnGoto handler writes a screen index into the FSM variable AllocationSwitcher and
        // then fires "GOTO", and the FSM uses the index to choose the destination. Indices 0 to 19
        // are used.
        SetValueFSM("AllocationSwitcher", 0);
        TransitionFSM("GOTO");

    }
    //プロフィール画面に行く
    public void OnGotoProfeel()
    {
        SetValueFSM("AllocationSwitcher", 1);
        TransitionFSM("GOTO");
    }
    //ガチャ画面に行く
    public void OnGotoGacha()
    {
        SetValueFSM("AllocationSwitcher", 2);
        TransitionFSM("GOTO");
    }
    //アイテムショップ画面に行く
    public void OnGotoShop()
    {
        SetValueFSM("AllocationSwitcher", 3);
        TransitionFSM("GOTO");
    }
    //フレンド画面に行く
    public void OnGotoFriend()
    {
        SetValueFSM("AllocationSwitcher", 4);
        TransitionFSM("GOTO");
    }

    //メニュー画面に行く
    public void OnGotoMenu()
    {
        SetValueFSM("AllocationSwitcher", 5);
        TransitionFSM("GOTO");
    }

    //経営トップ画面に行く
    public void OnGotoManageHome()
    {
        SetValueFSM("AllocationSwitcher", 6);
        TransitionFSM("GOTO");
    }
    //練習メニュー画面に行く
    public void OnGotoTrainingMenu()
    {
        SetValueFSM("AllocationSwitcher", 7);
        TransitionFSM("GOTO");
    }
    //練習本編画面に行く
    public void OnGotoTrainingMain()
    {
        SetValueFSM("AllocationSwitcher", 8);
        TransitionFSM("GOTO");
    }
    //練習結果画面に行く
    public void OnGotoTrainingResult()
    {
        SetValueFSM("AllocationSwitcher", 9);
        TransitionFSM("GOTO");
    }
    //練習イベント画面に行く
    public void OnGotoTrainingEvent()
    {
        SetValueFSM("AllocationSwitcher", 10);
        TransitionFSM("GOTO");
    }

    //寮チェック画面に行く
    public void OnGotoRyou()
    {
        SetValueFSM("AllocationSwitcher", 11);
        TransitionFSM("GOTO");
    }

    //試合メニュー画面に行く
    public void OnGotoShiaiMenu()
    {
        SetValueFSM("AllocationSwitcher", 12);
        TransitionFSM("GOTO");
    }

    //オーダー選択画面に行く
    public void OnGotoOrderSelect()
    {
        SetValueFSM("AllocationSwitcher", 13);
        TransitionFSM("GOTO");
    }

    //部員一覧画面
    public void OnGotoBuin()
    {
        SetValueFSM("AllocationSwitcher", 14);
        TransitionFSM("GOTO");
    }
    //ユニフォーム設定画面
    public void OnGotoItem()
    {
        SetValueFSM("AllocationSwitcher", 15);
        TransitionFSM("GOTO");
    }
    //施設画面
    public void OnGotoKizai()
    {
        SetValueFSM("AllocationSwitcher", 16);
        TransitionFSM("GOTO");
    }

    //練習メニュー用施設画面
    public void OnGotoKizaiForTrainingMenu()
    {
        // Uses the same facility index (16) as OnGotoKizai but fires "SWITCH_17", so the facility
        // screen is reached through a different FSM route from the training menu.
        SetValueFSM("AllocationSwitcher", 16);
        TransitionFSM("SWITCH_17");
    }

    //地区トーナメント画面
    public void OnGotoDistrictSelect()
    {
        SetValueFSM("AllocationSwitcher", 17);
        TransitionFSM("GOTO");
    }

    //大型レイアウト表示ボタン処理
    public void OnGotoBigReag()
    {
        SetValueFSM("AllocationSwitcher", 18);
        TransitionFSM("GOTO");
    }

    //インフォメーション画面に行く
    public void OnGotoInformation()
    {
        SetValueFSM("AllocationSwitcher", 19);
        TransitionFSM("GOTO");
    }

    /// <summary>
    /// Fires "GOTO" with whatever AllocationSwitcher value is already set.
    /// </summary>
    public void OnGoto()
    {
        TransitionFSM("GOTO");
    }

    public void OnBuckButton()
    {
        TransitionFSM("BACK");
    }

    /// <summary>
    /// Lets a UI event fire any FSM event by name.
    /// </summary>
    public void OnTransition(string trans)
    {
        TransitionFSM(trans);
    }

    //モード０に行く
    public void OnSwitchGamenaiMain()
    {
        TransitionFSM("SWITCH_1");
    }

    public void OnSwitchTrainingEvent()
    {
        // Before the event screen opens, marks the club data as needing a server save (used by
        // ClubSaveCheck) and sets the event-name clear flag.
        cGlobalData.ClubSaveFlg = 1;
        cGlobalData.isEventNameClear = true;
        TransitionFSM("SWITCH_2");
    }

    public void OnSwitchNyubuMode()
    {
        TransitionFSM("SWITCH_3");
    }

    public void OnSwitchUserNameMode()
    {
        TransitionFSM("SWITCH_4");
    }

    /// <summary>
    /// Deactivates the configured objects, then moves the FSM on with "TRANSITION".
    /// </summary>
    public void HideMainObject()
    {
        for (int i = 0; i < pHideMainObjects.Length; i++)
        {
            if (pHideMainObjects[i] == null)
            {
                continue;
            }
            pHideMainObjects[i].SetActive(false);
        }
        TransitionFSM("TRANSITION");
    }

    /// <summary>
    /// Resumable post-practice event chain. eventAfterNum records the last stage reached. Each
    /// stage first advances the counter and then looks for its event. If the event name is
    /// non-empty, the event screen opens, user and team data are saved and the method returns. The
    /// next call then resumes at the following stage, so no event is checked twice. After all
    /// stages the schedule advances and the main mode is shown.
    /// </summary>
    public void OnEventCheck_AfterMain()
    {
        cGlobalData.AddDebugStr("<color=#00ffff>OnRenshuMaeEventCheck 00 eventBeforeFlg:" + cGlobalData.eventBeforeFlg + "</color>");
        cGlobalData.AddDebugStr("<color=#00ffff>" + cGlobalData.scheduleM + "月/" + cGlobalData.scheduleW + "週目</color>");
        cGlobalData.AddDebugStr("<color=#00ffff>cGlobalData.eventName:" + cGlobalData.eventName + "</color> eventAfterNum:" + cGlobalData.eventAfterNum + " nyugakuFlg:" + cGlobalData.nyugakuFlg);

        // An event name still pending from an earlier step is played first, before any new stage
        // runs.
        if (cGlobalData.eventName != string.Empty)
        {
            OnSwitchTrainingEvent();
            cGlobalData.SaveUserData();
            cGlobalData.SaveMyTeamData();
            return;
        }

        // A new match result starts the chain. shiaiResult 1 sets the counter to -1 so the
        // equipment-win stage below also runs. Any other nonzero result sets it to 1 and skips
        // that stage. Example: a win leads to the post-match event check, then the -1 stage, then
        // stage 2, and so on.
        if (cGlobalData.eventAfterNum == 0 && cGlobalData.shiaiResult != 0)
        {
            if (cGlobalData.shiaiResult == 1)
            {
                cGlobalData.eventAfterNum = -1;
            }
            else
            {
                cGlobalData.eventAfterNum = 1;
            }
            // Post-match event. If it is found, the -1 or 1 already written tells the next call
            // where to resume.
            cGlobalData.eventName = cGlobalData.GetEventNameShiaigo();
            if (cGlobalData.eventName != string.Empty)
            {
                OnSwitchTrainingEvent();
                cGlobalData.SaveUserData();
                cGlobalData.SaveMyTeamData();
                return;
            }
        }

        if (cGlobalData.eventAfterNum == -1)
        {		//勝利試合後
            // Stage -1 (after a win): the equipment lottery runs, then the event for the equipment
            // won.
            cGlobalData.eventAfterNum = 1;
            cGlobalData.ChusenKizaiShiaigo();
            cGlobalData.eventName = cGlobalData.GetEventNameKizaiget();
            if (cGlobalData.eventName != string.Empty)
            {
                OnSwitchTrainingEvent();
                cGlobalData.SaveUserData();
                cGlobalData.SaveMyTeamData();
                return;
            }
        }

        // Also reached directly when eventAfterNum is 0 and there was no match, so ordinary weeks
        // start the chain here.
        if (cGlobalData.eventAfterNum <= 1)
        {
            cGlobalData.eventAfterNum = 2;
            // In week 4 of month 8 and week 4 of month 3, the tournament entry flag is reset
            // before the retirement event check.
            if ((cGlobalData.scheduleM == 8 && cGlobalData.scheduleW == 4) ||
                (cGlobalData.scheduleM == 3 && cGlobalData.scheduleW == 4))
            {
                cGlobalData.taikaishutujoFlg = 0;
            }
            cGlobalData.eventName = cGlobalData.GetIntaiEvent();
            if (cGlobalData.eventName != string.Empty)
            {
                OnSwitchTrainingEvent();
                cGlobalData.SaveUserData();
                cGlobalData.SaveMyTeamData();
                return;
            }
        }

        if (cGlobalData.eventAfterNum >= 2)
        {
            if (cGlobalData.eventAfterNum <= 2)
            {
                cGlobalData.eventAfterNum = 3;

                // Stage 2, camp end. It is checked only while a camp flag is set. gasshukuFlg 3
                // marks the camp-end event as shown.
                if (cGlobalData.gasshukuFlg != 0)
                {
                    cGlobalData.eventName = cGlobalData.GetEventGasshukuShuryou();
                    if (cGlobalData.eventName != string.Empty)
                    {
                        OnSwitchTrainingEvent();
                        cGlobalData.gasshukuFlg = 3;
                        cGlobalData.SaveUserData();
                        cGlobalData.SaveMyTeamData();
                        return;
                    }
                }
            }

            // On the next pass after the camp-end event, the marker 3 is turned back to 0, so the
            // camp is over.
            if (cGlobalData.gasshukuFlg == 3)
            {
                cGlobalData.gasshukuFlg = 0;
            }

            if (cGlobalData.eventAfterNum <= 3)
            {
                cGlobalData.eventAfterNum = 4;
                // Stage 3, injury event. Showing it resets the injury-report flag.
                cGlobalData.eventName = cGlobalData.GetEventKega();
                if (cGlobalData.eventName != string.Empty)
                {
                    OnSwitchTrainingEvent();
                    cGlobalData.kegaHoukokuFlg = 0;
                    cGlobalData.SaveUserData();
                    cGlobalData.SaveMyTeamData();
                    return;
                }
            }

            // Stage 4 gives the after-practice event, stage 5 the genius-appearance event and
            // stage 6 the equipment-break event. Each follows the same advance, check and return
            // pattern.
            if (cGlobalData.eventAfterNum <= 4)
            {
                cGlobalData.eventAfterNum = 5;
                cGlobalData.eventName = cGlobalData.GetEventNameRenshuAto();
                if (cGlobalData.eventName != string.Empty)
                {
                    OnSwitchTrainingEvent();
                    cGlobalData.SaveUserData();
                    cGlobalData.SaveMyTeamData();
                    return;
                }
            }

            if (cGlobalData.eventAfterNum <= 5)
            {
                cGlobalData.eventAfterNum = 6;
                cGlobalData.eventName = cGlobalData.GetEventNameTensaiShutugen();
                if (cGlobalData.eventName != string.Empty)
                {
                    OnSwitchTrainingEvent();
                    cGlobalData.SaveUserData();
                    cGlobalData.SaveMyTeamData();
                    return;
                }
            }

            if (cGlobalData.eventAfterNum <= 6)
            {
                cGlobalData.eventAfterNum = 7;
                cGlobalData.eventName = cGlobalData.GetEventNameKizaibreak();
                if (cGlobalData.eventName != string.Empty)
                {
                    OnSwitchTrainingEvent();
                    cGlobalData.SaveUserData();
                    cGlobalData.SaveMyTeamData();
                    return;
                }
            }

            //必殺技覚えるイベント
            if (cGlobalData.eventAfterNum <= 7)
            {
                // Stage 7, special-move event. It applies only in year 1, month 6, week 1, and
                // only when CheckFinisherGet(1) passes.
                cGlobalData.eventAfterNum = 8;
                if (cGlobalData.scheduleY == 1 && cGlobalData.scheduleM == 6 && cGlobalData.scheduleW == 1
                    && cGlobalData.CheckFinisherGet(1))
                        {
                    cGlobalData.managerEventId = 0;
                    // The event name is the leader manager's name followed by a fixed suffix.
                    // managerEventId is set to 0 before the name is built.
                    string ss = cGlobalData.GetEventLeaderManagerName();
                    cGlobalData.eventName = ss + "_hissatuwazashutoku";
                    if (cGlobalData.eventName != string.Empty)
                    {
                        OnSwitchTrainingEvent();
                        cGlobalData.SaveUserData();
                        cGlobalData.SaveMyTeamData();
                        return;
                    }
                }
            }


            Debug.Log("OnRenshuMaeEventCheck 77");
            // Stage 8, end of week. The schedule advances one step, the match result is cleared,
            // and the boost period counter drops by one but not below zero. The counter then
            // becomes 9, so later calls skip every stage until it is reset elsewhere.
            if (cGlobalData.eventAfterNum <= 8)
            {
                cGlobalData.AddSchedule(1);
                cGlobalData.shiaiResult = 0;
                if (cGlobalData.hasseiUpFlgKikan > 0)
                    cGlobalData.hasseiUpFlgKikan--;
                cGlobalData.UpdateTaikaiShutujou();
                cGlobalData.eventAfterNum = 9;
                // Both flags request server work later. ClubSaveCheck will save the club data, and
                // updatedSchedule makes OnClubMainGetConnect_AfterSchedule fetch club data again.
                cGlobalData.ClubSaveFlg = 1;
                updatedSchedule = true;
            }

        }

        Debug.Log("OnRenshuMaeEventCheck 777");
        // Reached when no stage produced an event, or when eventAfterNum was already above 8.
        OnSwitchGamenaiMain();
    }

    /// <summary>
    /// Chooses what to show before the main screen, in priority order: the injury-recovery report,
    /// then the entrance mode, then a pre-practice event, and otherwise the main mode. User and
    /// team data are saved on every path.
    /// </summary>
    public void OnEventCheck_BeforeMain()
    {
        cGlobalData.eventName = cGlobalData.GetEventKegatiyu();
        if (cGlobalData.eventName != string.Empty)
        {
            //試合されてしまった時の練習中止報告
            OnSwitchTrainingEvent();
            // Showing the recovery report clears its flag and the injured-player text, so the
            // report appears once.
            cGlobalData.kegaHoukokuFlg_tiyu = 0;
            cGlobalData.keganinstr = string.Empty;
            cGlobalData.SaveUserData();
            cGlobalData.SaveMyTeamData();
            return;
        }
        // The entrance mode starts when nyugakuFlg is 1 in week 1 of month 4.
        if (cGlobalData.nyugakuFlg == 1 && cGlobalData.scheduleM == 4 && cGlobalData.scheduleW == 1)
        {
            OnSwitchNyubuMode();
            cGlobalData.SaveUserData();
            cGlobalData.SaveMyTeamData();
            return;
        }
        Debug.Log("OnRenshuMaeEventCheck 88");
        // The pre-practice event is looked up only once per cycle. When eventBeforeFlg is already
        // true, eventName keeps its current value and is not fetched again.
        if (!cGlobalData.eventBeforeFlg)
        {
            cGlobalData.eventName = cGlobalData.GetEventNameRenshuMae();
        }
        Debug.Log("OnRenshuMaeEventCheck 99");
        if (cGlobalData.eventName != string.Empty)
        {
            // eventABType records whether the event screen was entered for a pre-practice event
            // (1) or not (0).
            cGlobalData.eventABType = 1;
            cGlobalData.eventBeforeFlg = true;
            OnSwitchTrainingEvent();
            Debug.Log("OnRenshuMaeEventCheck 77-2 cGlobalData.eventName:" + cGlobalData.eventName);
        }
        else
        {
            cGlobalData.eventABType = 0;
            OnSwitchGamenaiMain();
            // The first pass with no event still sets eventBeforeFlg, so the lookup is not
            // repeated, and marks the club data for saving.
            if (!cGlobalData.eventBeforeFlg)
            {
                cGlobalData.eventBeforeFlg = true;
                cGlobalData.ClubSaveFlg = 1;
            }
        }
        Debug.Log("OnRenshuMaeEventCheck 1010");
        cGlobalData.SaveUserData();
        cGlobalData.SaveMyTeamData();
    }

    //イベントの時、レベルアップ用表示終了後呼ばれる
    public void OnTextEventLevelupEnd()
    {
        // Passes the end of the level-up display to the script player on the FSM's TrainingEvent
        // object. If either one is missing, nothing happens.
        GameObject obj = GetGameObjectFSM("TrainingEvent");
        if (obj != null)
        {
            cAdvScriptPlayer scriptPlayer = obj.GetComponent<cAdvScriptPlayer>();
            if (scriptPlayer != null)
            {
                scriptPlayer.OnLevelUpEnd();
            }
        }
    }

    /// <summary> チュートリアル表示処理. </summary>
    public void OnTutorialSinkou(int id)
    {
        // Tutorial calls do nothing while the tutorial controller cannot be found.
        if (pTutorialCtrl != null)
        {
            pTutorialCtrl.OnTutorialSinkou(id);
        }
    }

    /// <summary> チュートリアルイベント. </summary>
    public void OnTutorialTextEvent()
    {
        if (pTutorialCtrl != null)
        {
            pTutorialCtrl.OnTutorialTextEvent();
        }
    }

    public cTutorialModeController GetTutorialModeController()
    {
        return pTutorialModeCtrl;
    }

    //購入していたら、購入内容を返す（1:必殺技アイテム、2:練習時間アイテム、3:エナジーアイテム）
    public int GetItemBuy()
    {
        return itemBuy;
    }

    //アイテム図鑑にて購入した時をセットする
    public void SetItemBuy(int num)
    {
        itemBuy = num;
    }



    //総合通信開始（予備）
    public void SougouConnectStart()
    {

    }

    /// <summary>
    /// Always goes on to UniformConnectStart. SougouConnectError calls this method too, so an error
    /// goes down the same path as a success.
    /// </summary>
    public void SougouConnectSuccess()
    {
        bool jokensync = false;
        //サーバー側のバージョンと違うのでサンクロをする必要あり
        jokensync = true;
        if (jokensync)
        {
            UniformConnectStart();
        }
    }

    public void SougouConnectError()
    {
        SougouConnectSuccess();
    }

    #endregion

    public void UniformConnectStart()
    {
        // The item master is initialised on every call, before the uniform check.
        cGlobalData.itemData.InitMaster();

        // The uniform is requested from the server only until it has loaded once. The reply comes
        // back through Notify to UniformGetConnectSuccess, which then calls GoFirstMode.
        if (!dataLoadUserUniformFlg)
        {
            cSystem.ServerMgr.Connect_UniformGet(this);
        }
        else
        {
            GoFirstMode();
        }
    }

    /// <summary>
    /// Copies the server uniform into cGlobalData.userUniform, creating it if needed. GoFirstMode
    /// is called even when the reply holds no results, so the lobby always moves on.
    /// </summary>
    public void UniformGetConnectSuccess(cServerConnectManager.cReceiveUniformEdit uniformEditData)
    {
        if (uniformEditData != null && uniformEditData.results != null && uniformEditData.results != null)
        {
            var results = uniformEditData.results;

            if (cGlobalData.userUniform == null)
            {
                cGlobalData.userUniform = new cUniformEdit.EditStatus();
            }
            // Exactly 12 color slots are copied. A missing color falls back to "000000", parsed by
            // the same StringToRGB conversion.
            for (int i = 0; i < 12; i++)
            {
                // Indexes colordata up to 11, so the reply must carry at least 12 entries.
                if (results.colordata[i] != null)
                {
                    cGlobalData.userUniform.colorData[i] = results.colordata[i].StringToRGB();
                }
                else
                {
                    cGlobalData.userUniform.colorData[i] = "000000".StringToRGB();
                }
            }
            // Missing logos become empty strings, so later code never sees null here.
            if (results.headlogo != null)
            {
                cGlobalData.userUniform.headLogo = results.headlogo;
            }
            else
            {
                cGlobalData.userUniform.headLogo = string.Empty;
            }
            if (results.chestlogo != null)
            {
                cGlobalData.userUniform.chestLogo = results.chestlogo;
            }
            else
            {
                cGlobalData.userUniform.chestLogo = string.Empty;
            }
            cGlobalData.userUniform.uniformLineType = results.uniformlinetype;
            cGlobalData.userUniform.pantsLineType = results.pantslinetype;

            // Set only after a successful copy. A reply without results leaves the flag false, so
            // the next UniformConnectStart asks the server again.
            dataLoadUserUniformFlg = true;
        }

        // Hides the connection indicator before the FSM transition.
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }
        GoFirstMode();
    }


    /// <summary>
    /// Entry point for club data. The server request is made only when actionCodeType equals
    /// ACTION_START. Any other code moves the FSM on with the data already held.
    /// </summary>
    public void OnClubMainGetConnect_First()
    {
        gameMode = 1;
        if (cGlobalData.actionCodeType == cGlobalData.ACTION_START)
        {	//始めての処理
            // updatedSchedule is cleared before the request so that a later AfterSchedule call
            // does not fetch again until a schedule step sets it.
            updatedSchedule = false;
            VisibleConnectWithTouchNG();
            // Starts the chain ClubMainGet, MachineList, UnitList, OrderList, optional OrderEntry,
            // after which the FSM fires "TRANSITION". The connection indicator shown here is
            // hidden at the end of that chain.
            cSystem.ServerMgr.Connect_ClubMainGet(this);
        }
        else
        {
            //始めての処理ではない（オンラインスキップは通過した場合はこちらに入る）
            TransitionFSM("TRANSITION");
        }
    }

    /// <summary>
    /// Fetches club data again only if the schedule advanced since the last fetch (set by the
    /// end-of-week stage of OnEventCheck_AfterMain).
    /// </summary>
    public void OnClubMainGetConnect_AfterSchedule()
    {
        //メインメニューに戻ってきた時にいろいろな情報を再受信させる
        if (updatedSchedule)
        {
            updatedSchedule = false;
            VisibleConnectWithTouchNG();
            cSystem.ServerMgr.Connect_ClubMainGet(this);
        }
        else
        {
            TransitionFSM("TRANSITION");
        }
    }

    public void OnClubMainGetConnectSuccess(cServerConnectManager.cReceiveClubMainGet clubMainData)
    {
        // Copies club data into cGlobalData and the preference user data. Whatever the reply
        // holds, the chain continues with the machine-list request.
        if (clubMainData != null && clubMainData.results != null)
        {

            // The school name is written to three places: the global name, the preference data and
            // slot 0 of the team data, which is the player's team.
            cGlobalData.playerteamname = clubMainData.results.school_name;
            cSystem.PrefMgr.UserData.Sname = cGlobalData.playerteamname;
            var schoolrank = clubMainData.results.school_rank;
            if (cGlobalData.teamdata != null && cGlobalData.teamdata[0] != null)
            {
                cGlobalData.teamdata[0].teamname = cGlobalData.playerteamname;
            }

            // Maps the rank text to a number. Empty, null, "新設" or "弱小" give 0 in year 1 and 1
            // from year 2 on. "普通" gives 2, "強豪" 3 and "名門" 4. Any other text leaves Rank
            // unchanged.
            if (string.IsNullOrEmpty(schoolrank) || schoolrank.Equals("新設") || schoolrank.Equals("弱小"))
            {
                if (cGlobalData.scheduleY == 1)
                {			// 一年目
                    cSystem.PrefMgr.UserData.Rank = 0;
                }
                else
                {										// 二年目移行
                    cSystem.PrefMgr.UserData.Rank = 1;
                }
            }
            else if (schoolrank.Equals("普通"))
            {
                cSystem.PrefMgr.UserData.Rank = 2;
            }
            else if (schoolrank.Equals("強豪"))
            {
                cSystem.PrefMgr.UserData.Rank = 3;
            }
            else if (schoolrank.Equals("名門"))
            {
                cSystem.PrefMgr.UserData.Rank = 4;
            }
            cSystem.PrefMgr.UserData.RankPoint = clubMainData.results.school_rank_exp;
            cSystem.PrefMgr.UserData.Level = clubMainData.results.lv;
            cSystem.PrefMgr.UserData.Exp = clubMainData.results.exp;
            cSystem.PrefMgr.UserData.MaxExp = clubMainData.results.next_exp;

            // Reads kp without a null check, so the reply must contain it.
            cSystem.PrefMgr.UserData.MaxKp = clubMainData.results.kp.max_kp;
            cSystem.PrefMgr.UserData.Kp = clubMainData.results.kp.last_kp;
            // Passes the server's last KP update time to the header's static KP timer.
            cHeaderUi.KpTimeInit(clubMainData.results.kp.LastUpdateAt);
            cSystem.PrefMgr.UserData.MaxFriend = clubMainData.results.max_friend;

            if (lvupCtrl == null)
            {
                // The level-up controller is found by an absolute path only once. It then gets the
                // new level, max KP and max friend count on every club data reply.
                GameObject lvupobj = GameObject.Find("SceneLobby/Constant/Other/LevelUpObj");
                if (lvupobj != null)
                {
                    lvupCtrl = lvupobj.GetComponent<cSchoolLvupController>();
                }
            }
            if (lvupCtrl != null)
            {
                lvupCtrl.Init();
                lvupCtrl.SetData(cSystem.PrefMgr.UserData.Level,
                                 cSystem.PrefMgr.UserData.MaxKp, cSystem.PrefMgr.UserData.MaxFriend);
            }

            // Shown money is the server amount minus any positive kifuMoney. Example: money 5000
            // with kifuMoney 300 stores 4700.
            cSystem.PrefMgr.UserData.Money = clubMainData.results.money;
            if (cGlobalData.kifuMoney > 0)
            {
                cSystem.PrefMgr.UserData.Money -= cGlobalData.kifuMoney;
            }
            if (cGlobalData.teamdata != null && cGlobalData.teamdata[0] != null)
            {
                cGlobalData.teamdata[0].kiai = clubMainData.results.kiai;
                cGlobalData.teamdata[0].captainId = clubMainData.results.captain_ballplayer_id;
            }

            // These flags are taken from the server, replacing the local values.
            cGlobalData.nyugakuFlg = clubMainData.results.nyugaku_flag;
            cGlobalData.meimonFirstFlg = clubMainData.results.meimonfirst_flag;
            cGlobalData.prefecturechangeFlg = clubMainData.results.prefecturechange_flag;

            // The action code and KP are updated only when the reply has an action block.
            // Otherwise the earlier values stay.
            if (clubMainData.results.action != null)
            {
                cGlobalData.actionCodeType = clubMainData.results.action.code;
                cGlobalData.actionKp = clubMainData.results.action.kp;
            }
        }
        //シーン移動
        OnMachineListConnect();
    }

    //施設情報を問い合わせる
    public void OnMachineListConnect()
    {
        cSystem.ServerMgr.Connect_MachineList(this);
    }

    /// <summary>
    /// Stores each machine through kizaiData.SetData, then moves on to the unit list even if the
    /// reply was empty.
    /// </summary>
    public void OnMachineListConnectSuccess(cServerConnectManager.cReceiveMachineList machineListData)
    {
        if (machineListData != null && machineListData.results != null && machineListData.results.machines != null)
        {
            for (int i = 0; i < machineListData.results.machines.Length; i++)
            {
                cGlobalData.kizaiData.SetData(machineListData.results.machines[i]);
            }
        }

        OnUnitListConnectStart();
    }

    //ユニットリストを問い合わせる
    public void OnUnitListConnectStart()
    {
        // Asks for all players and managers of every grade. The two true flags and the last grade
        // argument are passed as shown.
        cSystem.ServerMgr.Connect_UnitList(this
                                , cServerConnectManager.eGetPlayerManager.All
                                , cServerConnectManager.eGetPlayerManagerGrade.All
                                , true, true, cServerConnectManager.eGetPlayerManagerGrade.All
                                );
    }

    /// <summary>
    /// When tiyuCheckFlag is 1, the injury-recovery progress step runs once and the flag is
    /// cleared, before the player and manager data are rebuilt from the reply.
    /// </summary>
    public void UnitListConnenctSuccess(cServerConnectManager.cReceiveUnitList unitListData)
    {
        if (unitListData != null && unitListData.results != null)
        {
            if (cGlobalData.tiyuCheckFlag == 1)
            {
                cGlobalData.KegaTiyuSinkou(1);
                cGlobalData.tiyuCheckFlag = 0;
            }

            cGlobalData.CreateSenshuManagerData(unitListData);
        }
        // Moves on to the order list even if the unit list reply was empty.
        OnOrderListConnectStart();
    }

    /// <summary>
    /// オーダーリストを問い合わせる
    /// </summary>
    public void OnOrderListConnectStart()
    {
        // Order set 1 is requested. TeamDataEntryConnectStart sends back to the same set number.
        cSystem.ServerMgr.Connect_OrderList(this, 1);
    }

    /// <summary>
    /// Applies the server batting order to team slot 0. If it is missing or does not fit the
    /// roster, a default order is built and sent back. Otherwise the chain ends.
    /// </summary>
    public void OrderListConnenctSuccess(cServerConnectManager.cReceiveOrderList orderListData)
    {
        bool noOrderFlag = false;
        if (orderListData != null && orderListData.results != null)
        {
            // The uniform numbers sent by the server are applied first, to every returned member
            // found in the roster.
            for (int i = 0; i < orderListData.results.teammember.Length; i++)
            {
                var id = orderListData.results.teammember[i].id;
                var checkID = cGlobalData.teamdata[0].GetCheckID(id);
                if (checkID != null)
                {
                    checkID.SetNumber(orderListData.results.teammember[i].number);
                }
            }

            int orderCount = 0;
            // The local order array keeps its length. The first server entries fill it in turn,
            // and the slots beyond the server count are cleared to 0 with the false flag.
            for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
            {
                if (i < orderListData.results.order.Length)
                {
                    var info = orderListData.results.order[i];
                    cGlobalData.teamdata[0].order[i].SetParameta(info.battingorder, info.charactorid, info.mainposition, true);
                    orderCount += 1;
                }
                else
                {
                    cGlobalData.teamdata[0].order[i].SetParameta(0, 0, 0, false);
                }
            }

            // A single order entry whose character is not in the roster marks the order as
            // invalid.
            for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
            {
                if (cGlobalData.teamdata[0].order[i].charactorid > 0)
                {
                    var data = cGlobalData.teamdata[0].GetCheckID(cGlobalData.teamdata[0].order[i].charactorid);
                    if (data == null)
                    {
                        noOrderFlag = true;
                        break;
                    }
                }
            }

            // Too few entries also mark it invalid when the count is below both the roster size
            // and 18. Example: 10 entries for a 15-player roster fails, while 18 entries for a
            // 25-player roster passes.
            if (orderCount < cGlobalData.teamdata[0].teammember.Count && orderCount < 18)
            {
                noOrderFlag = true;
            }

            if (noOrderFlag)
            {
                // The order is replaced with the one GetOrderRelySet builds. It is later sent to
                // the server by TeamDataEntryConnectStart.
                cGlobalData.teamdata[0].order = cGlobalData.teamdata[0].GetOrderRelySet();
            }

            // Numbers are then set from the final order. Batting order 8 or below takes the main
            // position value, and higher values take battingorder + 1. Example: battingorder 9
            // gives number 10, battingorder 3 with mainposition 6 gives 6.
            for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
            {
                var data = cGlobalData.teamdata[0].GetCheckID(cGlobalData.teamdata[0].order[i].charactorid);
                if (data != null)
                {
                    if (cGlobalData.teamdata[0].order[i].battingorder <= 8)
                    {
                        data.SetNumber(cGlobalData.teamdata[0].order[i].mainposition);
                    }
                    else
                    {
                        data.SetNumber(cGlobalData.teamdata[0].order[i].battingorder + 1);
                    }
                }
            }
        }

        // An invalid order goes on to the order entry request, which ends the chain. A valid one
        // ends it here by hiding the indicator and firing "TRANSITION".
        if (noOrderFlag)
        {
            TeamDataEntryConnectStart();
        }
        else
        {
            InvisibleConnect();
            TransitionFSM("TRANSITION");
        }
    }

    /// <summary>
    /// オーダー修正
    /// </summary>
    public void TeamDataEntryConnectStart()
    {
        // Builds the entry list from the non-empty order slots (charactorid not 0). Each class
        // number follows the same rule as the numbering loop in OrderListConnenctSuccess, so the
        // server and local numbers agree.
        var orderInfoCollection = new System.Collections.Generic.List<cServerConnectManager.cSendOrderEntry.cOrderInfo>();
        for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
        {
            if (cGlobalData.teamdata[0].order[i].charactorid != 0)
            {
                var charaid = cGlobalData.teamdata[0].order[i].charactorid;
                var battingorder = cGlobalData.teamdata[0].order[i].battingorder;
                var mainpsition = cGlobalData.teamdata[0].order[i].mainposition;
                int setClassNumber = 0;
                if (battingorder <= 8)
                {
                    setClassNumber = mainpsition;
                }
                else
                {
                    setClassNumber = battingorder + 1;
                }
                // mainposition is cast to cCharactorData.ePOSITION for the request.
                orderInfoCollection.Add(new cServerConnectManager.cSendOrderEntry.cOrderInfo(charaid, battingorder, (cCharactorData.ePOSITION)mainpsition, setClassNumber));
            }
        }
        cSystem.ServerMgr.Connect_OrderEntry(this, 1, orderInfoCollection.ToArray());
    }

    /// <summary>
    /// Final step of the club data chain when the order had to be rebuilt.
    /// </summary>
    public void OrderEntryConnectSuccess()
    {
        InvisibleConnect();
        TransitionFSM("TRANSITION");
    }

    public void ClubSaveCheck()
    {
        // The server save runs only when an event or schedule step set ClubSaveFlg. Otherwise the
        // FSM moves on.
        if (cGlobalData.ClubSaveFlg == 1)
        {
            ClubSaveConnectStart();
        }
        else
        {
            TransitionFSM("TRANSITION");
        }
    }

    //サーバーに部活基本データ保存送信を行う
    public void ClubSaveConnectStart()
    {
        VisibleConnectWithTouchNG();
        cSystem.ServerMgr.Connect_ClubDataSave(this);
    }

    //サーバーに部活基本データ保存受信を行う
    public void ClubSaveConnectSuccess()
    {
        InvisibleConnect();
        // The flag is cleared only after the server confirms the save, so a failed save leaves it
        // set for the next check.
        cGlobalData.ClubSaveFlg = 0;
        // After a save the FSM fires "GOTO", unlike the no-save path, which fires "TRANSITION".
        TransitionFSM("GOTO");
    }

    /// <summary>
    /// 日付変更確認.
    /// </summary>
    public bool changeDateFlag;

    /// <summary>
    /// 日程を進めたらtrueにする.
    /// </summary>
    public bool updatedSchedule = true;

    /// <summary>
    /// When the server has reported a date change (set in Notify from change_date_flag), and only
    /// once the tutorial is finished, shows a one-button popup that restarts the game.
    /// </summary>
    void OnCheckChangeDate()
    {
        if (changeDateFlag)
        {					// 日付変更となっていたら.
            if (cGlobalData.tutorialId >= cGlobalData.TUTORIAL_FINISH)
            {			// 最後のチュートリアル終了済み.
                var popup = CreateGeneralPurposePopup();
                if (popup)
                {
                    // Only the right button is enabled. The caption and left button are hidden.
                    popup.SetEnable(cPopup.eAccessType.Caption | cPopup.eAccessType.Left, false);
                    popup.SetEnable(cPopup.eAccessType.Right, true);
                    popup.SetMessage(cPopup.eAccessType.Body, "日付が変わりました。\nゲームを再起動します");
                    popup.SetMessage(cPopup.eAccessType.Right, "OK");
                    popup.SetEventClickedClose(cPopup.eButtonType.Right, delegate
                    {
                        // The close handler stops the BGM by playing an empty name, resets both
                        // static BGM fields to "nothing playing" and loads the Title scene.
                        cSystem.AudioMgr.PlayBGM(string.Empty, 0.5f);
                        playBgmId = -1;
                        playBgmName = string.Empty;
                        cSystem.SceneCtrl.LoadScene("Title",true);
                    });
                    popup.Open();
                }
            }
        }
    }

    /// <summary>
    /// 大型ゲームへ.
    /// </summary>
    void OnToBigLeague()
    {
        cSystem.SceneCtrl.LoadLevel("BigLeague", true);
    }



    /// <summary>
    /// BGM再生.
    /// </summary>
    public void PlayMainBGM()
    {
        // The playing id and label are recorded only in the audio manager's callback, not when the
        // call is made.
        cSystem.AudioMgr.PlayBGM(m_MainBGMName, (int id) =>
        {
            playBgmId = id;
            playBgmName = m_MainBGMName.GetLabel();
        });
    }


    #region Observer

    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Handles messages from the server connection manager only. Every call ends in
        // base.Notify, whatever the subject.
        if (subject && subject.SubjectData != null)
        {
            if (subject is cServerConnectManager)
            {
                // A subject may carry several messages, and each one is handled in order.
                for (int i = 0; i < subject.SubjectData.Count(); i++)
                {
                    switch (subject.SubjectData[i].Command)
                    {
                        case telvarenDefine.eSendType.ConnectFinished:
                            // For ConnectFinished, Argument[0] holds the connection type,
                            // Argument[1] the reply object, which is cast with as and so may
                            // become null, and Argument[2] a bool.
                            var connectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            var isConnect = (bool)subject.SubjectData[i].Argument[2];
                            switch (connectType)
                            {
                                case cServerConnectManager.eConnectType.MachineList:
                                    {
                                        OnMachineListConnectSuccess(subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveMachineList);
                                    }
                                    break;

                                // MachineBuy replies are accepted here with no action.
                                case cServerConnectManager.eConnectType.MachineBuy:
                                    break;
                                case cServerConnectManager.eConnectType.OrderList:
                                    {
                                        OrderListConnenctSuccess(subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveOrderList);
                                    }
                                    break;

                                case cServerConnectManager.eConnectType.OrderEntry:
                                    {
                                        OrderEntryConnectSuccess();
                                    }
                                    break;

                                // The remaining types are handled in a nested switch. Any type not
                                // listed in it is ignored.
                                default:
                                    switch (connectType)
                                    {
                                        case cServerConnectManager.eConnectType.Login:
                                            break;
                                        //総合
                                        case cServerConnectManager.eConnectType.UniformGet:
                                            UniformGetConnectSuccess(subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUniformEdit);
                                            break;
                                        case cServerConnectManager.eConnectType.ClubMainGet:
                                            var clubMain = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveClubMainGet;
                                            // The date-change flag is set before the club data is
                                            // applied, so it is already set when the rest of the
                                            // chain runs.
                                            if (clubMain != null && clubMain.common != null && clubMain.common.change_date_flag == 1)
                                            {
                                                changeDateFlag = true;
                                            }
                                            OnClubMainGetConnectSuccess(clubMain);
                                            break;
                                        case cServerConnectManager.eConnectType.UnitList:
                                            UnitListConnenctSuccess(subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUnitList);
                                            break;
                                        case cServerConnectManager.eConnectType.ClubDataSave:
                                            ClubSaveConnectSuccess();
                                            break;
                                    }
                                    break;
                            }
                            break;

                        // Error messages are matched by connection type, and the listed types do
                        // nothing.
                        case telvarenDefine.eSendType.ConnectError:
                            var errorType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            switch (errorType)
                            {
                                case cServerConnectManager.eConnectType.Login:
                                    break;
                                case cServerConnectManager.eConnectType.Sogo:
                                    break;
                                case cServerConnectManager.eConnectType.UniformGet:
                                    break;
                            }
                            break;
                    }
                }
            }
        }
        return base.Notify(subject);
    }
    #endregion
}
