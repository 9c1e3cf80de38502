/*
 * Runs the club practice scene. It shows which practice menus are in use, lets the player spend
 * the kiai gauge on boost panels, pans the view by swipe, and plays the start and end effects
 * through an occurrence controller and a PlayMaker FSM. Each server phase is a two-step chain: a
 * club data save tagged by cGlobalData.trainingSinkouFlag, then the training start or end request.
 * Replies come back through Notify and go to the matching Success or Error method.
 * OnDispTrainingResult then writes the returned levels, injuries and manager growth into
 * cGlobalData and fills the result popup found under the lobby's LevelupCanvas.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;
using Library.Common;

/// <summary>
/// cSceneTrainingMain説明
/// 練習シーン制御
/// </summary>
public class cSceneTrainingMain : cMonoBehaviourEx
{
    #region readonly
    //背景サイズ S(1280×720)
    readonly int BACKGROUND_SSIZE_WIDTH = 1280;
    readonly int BACKGROUND_SSIZE_HEIGHT = 720;
    readonly int BACKGROUND_SSIZE_POSX = 0;
    readonly int BACKGROUND_SSIZE_POSY = 0;
    //背景サイズ L(1960×1080)
    readonly int BACKGROUND_LSIZE_WIDTH = 1960;
    readonly int BACKGROUND_LSIZE_HEIGHT = 1080;
    readonly int BACKGROUND_LSIZE_POSX = 400;
    readonly int BACKGROUND_LSIZE_POSY = 0;
    //スライダー幅
    readonly int SITEN_LSIZE_SLIDEW = 800;
    //スライダー高さ
    readonly int SITEN_LSIZE_SLIDEH = 400;
    //スライド判定
    readonly float SLIDE_JUDGE = 2.0f;
    #endregion
    #region SerializeField
    //このオブジェクト
    [SerializeField]
    GameObject thisObject = null;
    //練習用FSM
    [SerializeField]
    PlayMakerFSM trainingFSM = null;
    //全体制御
    bool endFlg = false;
    /// <summary>
    /// Set only by ClubTrainingEndSuccess. Together with endFlg it gates both the four-second auto
    /// advance in Update and the tap skip in OnEndMessageTouch, so the end effect and the server
    /// reply must both have happened before the FSM gets TRANSITION.
    /// </summary>
    bool connectSuccessFlg = false;
    /// <summary>
    /// Seconds since both end flags became true. ClubTrainingEndSuccess and OnEndMessageTouch reset
    /// it to 0, and Update advances the scene once it passes 4.0.
    /// </summary>
    float connectNextCnt = 0;
    //=============================
    //アニメ表示関連
    //=============================
    [SerializeField]
    AudioSource m_AudioBGM;
    /// <summary> AudioSourceが再生したサウンドのAudioManagerよりセットされたID </summary>
    private int m_BgmID = -1;
    //各種スプライト
    [SerializeField]
    Sprite[] backgroundSprList = null;
    //Image
    [SerializeField]
    Image backgroundImg = null;
    //背景アニメーションObj
    [SerializeField]
    GameObject[] traningAnimeObjList = null;
    //練習ボタンObj
    [SerializeField]
    GameObject[] traningButtonObjList = null;
    //ホームランダービー的場
    [SerializeField]
    GameObject trainingHenkaMatoObj = null;
    //熱球演出Objs
    [SerializeField]
    GameObject[] burningPanelObjList = null;
    //マネイベント表示キャラアニメーション
    [SerializeField]
    GameObject maneAnimeObj = null;
    [SerializeField]
    GameObject maneAnimeObj2 = null;

    [SerializeField]
    GameObject eventIconManeObj = null;
    [SerializeField]
    GameObject kotyouAnimeObj = null;

    //気合ゲージ
    [SerializeField]
    cKiaiGauge kiaiGauge = null;
    //時計オブジェ
    [SerializeField]
    GameObject clockObj = null;
    //時計スクリプト
    cTrainingClock trainingClock;
    //視点移動オブジェクト
    [SerializeField]
    GameObject traningSitenObj = null;
    //背景オブジェクト
    [SerializeField]
    GameObject traningBackgroundObj = null;
    //気合ゲーム値
    int burningGagePoint = 0;
    //スワイプスライド値
    Vector3 traningSitenVec = new Vector3(0, 0, 0);
    /// <summary>
    /// Touch position from the previous move frame. After each applied slide it is overwritten with
    /// the current position, so the next frame adds only the new delta.
    /// </summary>
    Vector2 traningSitenVecOld = new Vector2(0, 0);
    Vector2 traningSitenVecNow = new Vector2(0, 0);
    /// <summary>
    /// Accumulated pan offsets. Update clamps the width value to -SITEN_LSIZE_SLIDEW..0 (-800..0)
    /// and the height value to 0..SITEN_LSIZE_SLIDEH (0..400).
    /// </summary>
    float traningSitenSlideW = 0;
    float traningSitenSlideH = 0;
    /// <summary>
    /// Stays 0 until the finger has moved at least SLIDE_JUDGE (2) units on either axis since touch
    /// down, then becomes 1. A new touch or a release sets it back to 0, so small jitter during a
    /// tap never pans the view.
    /// </summary>
    int slideStartFlg = 0;
    //イベント演出
    int eventAnimeFlg = 0;
    /// <summary>
    /// OnEventIconJudge sets this to 1 when a second roll against rdmevent_exclamation succeeds.
    /// OnDispManagerIcon shows the event icon only when this flag and eventAnimeFlg are both 1.
    /// </summary>
    int eventHasseiFlg = 0;
    /// <summary>
    /// Character name used to build the Resources path "anime/&lt;name&gt;anime" for the manager
    /// event animator. OnEventIconJudge clears it to empty and fills it only when an event is
    /// rolled.
    /// </summary>
    string animeCharName = string.Empty;
    string localEventName = string.Empty;
    //=============================
    //結果表示関連
    //=============================
    //リザルトポップアップObj
    [SerializeField]
    GameObject m_ResultPopupObj;
    //リザルト一覧用のスクロールビュー
    [SerializeField]
    ScrollRect m_ResultScroll;
    /// <summary>
    /// The p-prefixed properties below share one pattern: use the serialized field if it is set,
    /// otherwise search a fixed hierarchy path under the lobby object and cache the hit. A failed
    /// search leaves the field null, so the search repeats on every access until the object exists.
    /// </summary>
    GameObject pResultPopupObj
    {
        get
        {
            if (m_ResultPopupObj == null && pSceneLobby != null)
            {
                Transform tr = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup");
                if (tr != null)
                {
                    m_ResultPopupObj = tr.gameObject;
                }
            }

            return m_ResultPopupObj;
        }
    }

    ScrollRect pResultScroll
    {
        get
        {
            // Searches below pResultSenshuObj, so the scroll view can only be found after the
            // SenshuObj node under ResultPopup has been found.
            if ((m_ResultScroll == null) && (pResultSenshuObj != null))
            {
                var transform = pResultSenshuObj.transform.FindChild("LevelupScrollView/LevelupContent/Inner/ScrollRect");
                if (transform != null)
                {
                    m_ResultScroll = transform.GetComponent<ScrollRect>();
                }
            }

            return m_ResultScroll;
        }
    }
    [SerializeField]
    GameObject m_ResultContextObj;
    [SerializeField]
    GameObject m_ResultSenshuObj;

    GameObject pResultSenshuObj
    {
        get
        {
            if (m_ResultSenshuObj == null && pSceneLobby != null)
            {
                Transform tr = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup/SenshuObj");
                if (tr != null)
                {
                    m_ResultSenshuObj = tr.gameObject;
                }
            }

            return m_ResultSenshuObj;
        }
    }

    [SerializeField]
    GameObject m_ResultManagerObj;

    GameObject pResultManagerObj
    {
        get
        {
            if (m_ResultManagerObj == null && pSceneLobby != null)
            {
                Transform tr = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup/ManagerObj");
                if (tr != null)
                {
                    m_ResultManagerObj = tr.gameObject;
                }
            }

            return m_ResultManagerObj;
        }
    }
    [SerializeField]
    GameObject m_ResultContextObjManager;

    GameObject pResultContextObjManager
    {
        get
        {
            // Found under the manager panel, not the lobby root. OnDispTrainingResult parents one
            // plate per grown manager here, and OnDestroyResultObj empties it.
            if (m_ResultContextObjManager == null && pResultManagerObj != null)
            {
                Transform tr = pResultManagerObj.transform.FindChild("ManagerPlate/ManagerBase/ScrollViewMane/ManagerContent");
                if (tr != null)
                {
                    m_ResultContextObjManager = tr.gameObject;
                }
            }

            return m_ResultContextObjManager;
        }
    }
    [SerializeField]
    GameObject m_ResultManagerHoseiObj;

    GameObject pResultManagerHoseiObj
    {
        get
        {
            if (m_ResultManagerHoseiObj == null && pSceneLobby != null)
            {
                Transform tr = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup/HoseiObj");
                if (tr != null)
                {
                    m_ResultManagerHoseiObj = tr.gameObject;
                }
            }

            return m_ResultManagerHoseiObj;
        }
    }
    [SerializeField]
    Text m_ResultManagerHoseiText;

    Text pResultManagerHoseiText
    {
        get
        {
            if (m_ResultManagerHoseiText == null && pResultManagerHoseiObj != null)
            {
                Transform tr = pResultManagerHoseiObj.transform.FindChild("Plate/Inner/HoseiText");
                if (tr != null)
                {
                    GameObject baseObj = tr.gameObject;
                    m_ResultManagerHoseiText = baseObj.GetComponent<Text>();
                }
            }

            return m_ResultManagerHoseiText;
        }
    }

    /// <summary>
    /// Not serialized, so it is always found at run time from the HoseiObj's Plate/ManagerBase
    /// child. DispManagerHosei and UpdateResultManagerAnime move its local position.
    /// </summary>
    GameObject m_ResultManagerAnimatorBaseObj;

    GameObject pResultManagerAnimatorBaseObj
    {
        get
        {
            if (m_ResultManagerAnimatorBaseObj == null && pResultManagerHoseiObj != null)
            {
                Transform tr = pResultManagerHoseiObj.transform.FindChild("Plate/ManagerBase");
                if (tr != null)
                {
                    m_ResultManagerAnimatorBaseObj = tr.gameObject;
                }
            }

            return m_ResultManagerAnimatorBaseObj;
        }
    }

    Animator m_ResultManagerAnimator = null;

    /// <summary>
    /// Found through two cached levels: HoseiObj, then Plate/ManagerBase, then AnimeManagerObj. If
    /// any level is missing the animator stays null and DispManagerHosei skips the animation.
    /// </summary>
    Animator pResultManagerAnimator
    {
        get
        {
            if (m_ResultManagerAnimator == null && pResultManagerAnimatorBaseObj != null)
            {
                Transform tr = pResultManagerAnimatorBaseObj.transform.FindChild("AnimeManagerObj");
                if (tr != null)
                {
                    GameObject obj = tr.gameObject;
                    if (obj != null)
                    {
                        m_ResultManagerAnimator = obj.GetComponent<Animator>();
                    }
                }
            }

            return m_ResultManagerAnimator;
        }
    }
    /// <summary>
    /// DispManagerHosei sets this together with animeSettingWait = 1. UpdateResultManagerAnime
    /// counts the wait down once per call; at 0 it replays "stand", moves the base to its final
    /// position and clears this flag.
    /// </summary>
    bool animeSettingFlg;
    int animeSettingWait;
    [SerializeField]
	GameObject m_ShadowAdv;

	GameObject pShadowAdv
	{
		get
		{
			if ((m_ShadowAdv == null) && (pSceneLobby != null))
			{
				var transform = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup/ShadowAdv");
				if (transform != null)
				{
					m_ShadowAdv = transform.gameObject;
				}
			}

			return m_ShadowAdv;
		}
	}
	[SerializeField]
	GameObject m_ResultButton = null;

	GameObject pResultButton
	{
		get
		{
			if ((m_ResultButton == null) && (pSceneLobby != null))
			{
				var transform = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup/ButtonBaseCommon");
				if (transform != null)
				{
					m_ResultButton = transform.gameObject;
				}
			}

			return m_ResultButton;
		}
	}
	[SerializeField]
	GameObject m_ResultButtonAdv;

	GameObject pResultButtonAdv
	{
		get
		{
			if ((m_ResultButtonAdv == null) && (pSceneLobby != null))
			{
				var transform = pSceneLobby.transform.FindChild("Constant/LevelupCanvas/ResultPopup/ButtonBaseAdv");
				if (transform != null)
				{
					m_ResultButtonAdv = transform.gameObject;
				}
			}

			return m_ResultButtonAdv;
		}
	}
	//=============================
	//アニメーション関連
	//=============================
	//トレーニング毎の人物アニメ
	[SerializeField]
    GameObject[] animObj = null;
    /// <summary>
    /// Built in Awake from animObj in the same order. Practice type i drives entries i*2 and i*2+1,
    /// and Update reuses entry 12 for the manager event character, so the inspector order of
    /// animObj must keep that layout.
    /// </summary>
    Animator[] animList = null;
    //練習アニメ（守備・補給）
    [SerializeField]
    GameObject defHokyuBaseObj = null;
    Animator defHokyuBaseAnime = null;

    //イベント演出
    [SerializeField]
    GameObject notTouchObject = null;
    [SerializeField]
    GameObject effectObj = null;
    /// <summary>
    /// Which timed effect Update is running: 0 none, 1 the start effect set by
    /// OnPlayTrainingStartEffect, 2 the end effect set by OnPlayTrainingEndEffect. effectTime
    /// counts seconds since it was set.
    /// </summary>
    int effectType = 0;
    float effectTime = 0.0f;
    float effectPosX = 0.0f;
    float effectHeight = 0.0f;

    [SerializeField]
    GameObject finishShadowObj = null;

    //==============================

    //==============================
    //画像差し替え等の処理
    [SerializeField]
    [Header("顔画像等の画像差し替え処理に使用する")]
    cFacePlateSpriteChanger m_FChanger = null;

    /// <summary>練習成果リスト内の顔画像などに使用する編成位置（ポジション）アイコンの画像を指定する</summary>
    [SerializeField]
    public Sprite[] positionPlateList;
    /// <summary>練習成果リスト内の顔画像などに使用する編成位置（ポジション）アイコンの画像を指定する</summary>
    [SerializeField]
    public Sprite[] positionIconList;
    /// <summary>練習成果リスト内の顔画像などに使用する名前の下に貼る帯画像を</summary>
    [SerializeField]
    public Sprite[] namePlateList;
    /// <summary>練習成果リスト内の顔画像などに使用する学年アイコンの画像を指定する</summary>
    [SerializeField]
    public Sprite[] gakunenIconList;
    //横書きの学年アイコン
    [SerializeField]
    [Header("横書きの学年アイコン")]
    Sprite[] gakunenIconYokoList = null;
    //==============================

    //クールタイム用カウント
    int[] kiaiCntList = null;

    //練習回数計算
    int[] kiaiShouhiList = null;

    //選手参加フラグ
    bool renshuFlg = false;
    //選手育成ボイス出力
    float trainingVoiceWait = 0.0f;
    /// <summary>
    /// Bounds in seconds for the random gap between practice shouts. OnPlayTrainingStartEffect
    /// seeds trainingVoiceWait from them, and PlayTrainingFukeiVoice draws the next gap after each
    /// shout.
    /// </summary>
    readonly float TRAINING_VOICE_RANDAM_MIN = 1.0f;
    readonly float TRAINING_VOICE_RANDAM_MAX = 1.5f;
    #endregion

    cSceneLobby m_SceneLobby;
    /// <summary>
    /// Finds the root object named "SceneLobby" once and caches its cSceneLobby. Most lazy UI
    /// properties search below it, so if the lobby is missing they all return null.
    /// </summary>
    cSceneLobby pSceneLobby
    {
        get
        {
            if (m_SceneLobby == null)
            {
                GameObject obj = GameObject.Find("SceneLobby");
                if (obj != null)
                {
                    m_SceneLobby = obj.GetComponent<cSceneLobby>();
                }
            }
            return m_SceneLobby;
        }
    }
    cOccurrenceController OccurrenceCtrl;
    //練習開始
    cServerConnectManager.cReceiveClubTrainingStart trainingStartData;
    //練習終了
    cServerConnectManager.cReceiveClubTrainingEnd trainingEndData;

    cFade m_FadeObject;
    /// <summary>マネージャーレベルアップフラグ</summary>
    int managerLvUpFlag;

    /// <summary>
    /// Static, so the value outlives any one instance. While it is true, OnEventIconJudge blocks
    /// random events; OnPlayTrainingEndEffect clears it.
    /// </summary>
    public static bool tutorialFlg;

    /// <summary>レベルアップ表示用Content Controller</summary>
    cTrainingLevelUpListController m_TrainingLevelUpListController;
    /// <summary>
    /// Found as the "Content" child of pResultScroll. OnDispTrainingResult hands it the sprite
    /// lists and the per-character level up data.
    /// </summary>
    cTrainingLevelUpListController pTrainingLevelUpListController
    {
        get
        {
            if ((m_TrainingLevelUpListController == null) && (pResultScroll != null))
            {
                var trans = pResultScroll.transform.FindChild("Content");
                if (trans != null)
                {
                    m_TrainingLevelUpListController = trans.GetComponent<cTrainingLevelUpListController>();
                }
            }

            return m_TrainingLevelUpListController;
        }
    }

    /// <summary>顔画像差し替え用スクリプト</summary>
    cFacePlateSpriteChanger pFChanger
    {
        get
        {
            if ((m_FChanger == null) && (pSceneLobby != null))
            {
                var transform = pSceneLobby.transform.FindChild("Variable/Common/FaceSpriteChanger");
                if (transform != null)
                {
                    m_FChanger = transform.GetComponent<cFacePlateSpriteChanger>();
                }
            }

            return m_FChanger;
        }
    }
    //==============================
    /// <summary>
    /// 起動処理
    /// </summary>
    void Awake()
    {
        // The gauge is copied into burningGagePoint here and re-read from cGlobalData after every
        // spend or refill, because button enabling and panel checks compare against this copy.
        burningGagePoint = cGlobalData.GetKiaiGauge();
        //視線移動の初期化
        traningSitenVec = new Vector3(0, 0, 0);
        traningSitenVecOld = new Vector2(0, 0);
        traningSitenVecNow = new Vector2(0, 0);
        traningSitenSlideW = 0;
        traningSitenSlideH = 0;
        slideStartFlg = 0;
        // Puts the background back at the local origin so each entry starts from the default view.
        cExtensions.SetLocalPosition(traningBackgroundObj.GetComponent<RectTransform>(), Vector3.zero);

        if (clockObj != null)
        {
            trainingClock = clockObj.GetComponent<cTrainingClock>();
        }

        int z = 0;

        if (animObj != null)
        {
            animList = new Animator[animObj.Length];
            for (z = 0; z < animObj.Length; z++)
            {
                // Each animObj entry needs an Animator. Without one the entry is null, and the
                // Play loop below and later index-based calls would use that null entry.
                animList[z] = animObj[z].GetComponent<Animator>();
            }
        }
        if (animList != null)
        {
            for (int i = 0; i < animList.Length; i++)
            {
                AnimatorStateInfo animState = animList[i].GetCurrentAnimatorStateInfo(0);
                // i % 2 is 0 or 1, so even entries start at normalized time 0 and odd entries at
                // 0.5, putting the two people in each pair out of step. For example, entries 2 and
                // 3 start at 0 and 0.5.
                animList[i].Play(animState.fullPathHash, 0, 0.5f * (i % 2));
            }
        }

        if (defHokyuBaseObj != null)
        {
            defHokyuBaseAnime = defHokyuBaseObj.GetComponent<Animator>();
            AnimatorStateInfo animState = defHokyuBaseAnime.GetCurrentAnimatorStateInfo(0);
            // The defence and supply base animation starts half way through its clip, matching the
            // second person of a pair.
            defHokyuBaseAnime.Play(animState.fullPathHash, 0, 0.5f);
        }

        if (kiaiCntList == null)
        {
            // Six slots, one per practice type 0..5. Type 6 has no boost cost or press count here,
            // which is why later code checks indexes against these lengths.
            kiaiCntList = new int[6];
        }
        for (z = 0; z < kiaiCntList.Length; z++)
        {
            kiaiCntList[z] = 0;
        }

        if (kiaiShouhiList == null)
        {
            kiaiShouhiList = new int[6];
        }
        for (z = 0; z < kiaiShouhiList.Length; z++)
        {
            kiaiShouhiList[z] = 0;
        }

        if (OccurrenceCtrl == null)
        {
            // Found by its full path under the lobby. If it is absent, effect playback is skipped
            // and Update jumps the effect timer straight to its end.
            var obj = GameObject.Find("SceneLobby/Constant/OccurrenceCanvas/OccurrenceController");
            if (obj != null)
            {
                OccurrenceCtrl = obj.GetComponent<cOccurrenceController>();
            }
        }

        // The fade is a child of this object at Fade/Image and is only cached here.
        var objTransform = this.transform.FindChild("Fade/Image");
        if (objTransform)
        {
            m_FadeObject = objTransform.GetComponent<cFade>();
        }
    }
    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // Tutorial hand-off. When the practice text step ends, the tutorial moves to
        // TUTORIAL_RENSHU_END, the real start effect runs and 100 is added to the gauge. It runs
        // only once because the tutorial id changes on the first pass.
        if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_TEXT_END)
        {
            cGlobalData.tutorialId = cGlobalData.TUTORIAL_RENSHU_END;

            for (int i = 0; i < kiaiShouhiList.Length; i++)
            {
                kiaiShouhiList[i] = 0;
            }
            for (int i = 0; i < burningPanelObjList.Length; i++)
            {
                burningPanelObjList[i].SetActive(false);
            }

            OnPlayTrainingStartEffect();

            // AddKiaiGauge changes the shared gauge, so the local copy is refreshed and pushed to
            // the gauge view right after.
            cGlobalData.AddKiaiGauge(100);
            burningGagePoint = cGlobalData.GetKiaiGauge();
            InitGageMaxObj();
        }

        // Effect timer: after 0.33 s a tap ends the occurrence animation, and once the occurrence
        // is no longer playing the timer jumps to 2.0 s so the finish branch runs on the same
        // frame. For example, a tap at 0.5 s ends the animation, GetPlayFlg turns false, and the
        // effect finishes long before 2 s of real time.
        if ((effectType == 1) || (effectType == 2))
        {
            effectTime += Time.deltaTime;
            if (effectTime >= 0.33f)
            {
                if ((cSystem.TouchMgr.getTouchPress()) && (OccurrenceCtrl != null) && (OccurrenceCtrl.GetPlayFlg()))
                {
                    OccurrenceCtrl.EndAnime();
                }
            }
            if (OccurrenceCtrl != null)
            {
                if (OccurrenceCtrl.GetPlayFlg() == true)
                {
                }
                else
                {
                    // This only raises the timer; a timer already past 2.0 keeps its value.
                    if (effectTime < 2.0f)
                    {
                        effectTime = 2.0f;
                    }
                }
            }
            if (effectTime >= 2.0f)
            {
                if (effectType == 1)
                {
                    effectObj.SetActive(false);
                    // The clock starts only when the start effect finishes. GetTimeWatching guards
                    // swipes, icon touches, boost panels and shouts, so all of these depend on
                    // this call.
                    trainingClock.OnStartTraningMain();
                    OnPlayBGM();
                    //演出中の不正な操作防止
                    if (notTouchObject != null)
                    {
                        // Moves the touch blocker out to x 5000 once the start effect is done.
                        notTouchObject.transform.localPosition = new Vector3(5000, 0, 0);
                    }
                }
                // The end effect leads straight into the result sequence: OnPlayResultConnecting
                // sends SWITCH_3 to the FSM.
                if (effectType == 2)
                {
                    //現在保存処理中に終了演出がかぶると
                    //終了処理が呼ばれないので、以下に変更
                    OnPlayResultConnecting();
                }
                // Clearing the type makes the finish branch run once per effect.
                effectType = 0;
                effectTime = 0.0f;
                //マネイベント 練習Mainで表示を行う
                if (eventAnimeFlg == 1)
                {
                    RuntimeAnimatorController ac = null;
                    // For example, animeCharName "ryoko" loads "anime/ryokoanime"; if that
                    // resource is missing, the "anime/kurumianime" controller is used instead.
                    // This step runs after either effect while eventAnimeFlg is 1.
                    string animeFileName = "anime/" + animeCharName + "anime";
                    Debug.Log("animeFileName:" + animeFileName);
                    ac = Resources.Load(animeFileName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
                    if (ac == null)
                    {
                        ac = Resources.Load("anime/kurumianime", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
                    }
                    if (maneAnimeObj != null)
                    {
                        maneAnimeObj.SetActive(true);
                        if (animList != null)
                        {
                            if (ac != null)
                            {
                                // Entry 12 is the manager event character, so animList needs at
                                // least 13 entries for this step.
                                animList[12].runtimeAnimatorController = ac;
                            }
                            AnimatorStateInfo animState = animList[12].GetCurrentAnimatorStateInfo(0);
                            animList[12].Play(animState.fullPathHash, 0, 0);
                        }
                    }
                }
            }
        }

        //通信完了後、一定時間で終了処理へ進む
        if (endFlg == true && connectSuccessFlg == true)
        {
            // Auto advance: four seconds after the end reply arrives, the scene moves on as if the
            // player had tapped.
            connectNextCnt += Time.deltaTime;
            if (connectNextCnt > 4.0f)
            {
                OnEndMessageTouch();
            }
        }

        //SE当たり判定および移動ポイント
        if (trainingClock != null)
        {
            // Everything below, swipe panning and practice shouts, runs only while the practice
            // clock reports that it is watching time.
            if (trainingClock.GetTimeWatching() == false)
            {
                return;
            }
            //スワイプ移動
            bool touch = cSystem.TouchMgr.getTouchTrg();
            // A new touch starts a fresh drag from its own point, so lifting the finger and
            // touching elsewhere never makes the view jump.
            if (touch == true)
            {
                traningSitenVecNow = cSystem.TouchMgr.getTouch();
                traningSitenVecOld = traningSitenVecNow;
                slideStartFlg = 0;
            }
            bool release = cSystem.TouchMgr.getTouchRelease();
            if (release == true)
            {
                slideStartFlg = 0;
            }
            bool move = cSystem.TouchMgr.getTouchMove();
            if (move == true)
            {
                traningSitenVecNow = cSystem.TouchMgr.getTouch();
                // Deltas are old minus new. Moving the finger right gives a negative W delta, and
                // subtracting that delta raises traningSitenSlideW.
                float vecSlideW = traningSitenVecOld.x - traningSitenVecNow.x;
                float vecSlideH = traningSitenVecOld.y - traningSitenVecNow.y;
                if (slideStartFlg == 0)
                {
                    // For example, a 1.5 unit drift keeps slideStartFlg at 0 and nothing pans. A 3
                    // unit move on any axis sets it to 1, and panning starts on that same frame.
                    if (vecSlideW <= -SLIDE_JUDGE || vecSlideW >= SLIDE_JUDGE ||
                        vecSlideH <= -SLIDE_JUDGE || vecSlideH >= SLIDE_JUDGE)
                    {
                        slideStartFlg = 1;
                    }
                }
                if (slideStartFlg == 1)
                {
                    // For example, starting from 0, a 30 unit drag to the left (old x 130, new x
                    // 100) gives a W delta of 30 and SlideW -30. A drag to the right from 0 gives
                    // +30, which is clamped back to 0. A total of 900 units to the left stops at
                    // -800.
                    traningSitenSlideW -= vecSlideW;
                    traningSitenSlideH -= vecSlideH;
                    if (traningSitenSlideW >= 0)
                    {
                        traningSitenSlideW = 0;
                    }
                    if (traningSitenSlideW <= -SITEN_LSIZE_SLIDEW)
                    {
                        traningSitenSlideW = -SITEN_LSIZE_SLIDEW;
                    }
                    if (traningSitenSlideH <= 0)
                    {
                        traningSitenSlideH = 0;
                    }
                    if (traningSitenSlideH >= SITEN_LSIZE_SLIDEH)
                    {
                        traningSitenSlideH = SITEN_LSIZE_SLIDEH;
                    }
                    traningSitenVec.x = traningSitenSlideW;
                    traningSitenVec.y = traningSitenSlideH;
                    //移動位置登録後、アニメ更新にはOldをNowでオーバーライドしておく
                    traningSitenVecOld = traningSitenVecNow;
                }
            }
            //選手育成ボイス制御
            if (renshuFlg == true)
            {
                // Counts down real frame time. When it reaches zero, a random shout plays and
                // PlayTrainingFukeiVoice sets the next wait.
                trainingVoiceWait -= Time.deltaTime;
                if (trainingVoiceWait <= 0.0f)
                {
                    PlayTrainingFukeiVoice();
                }
            }
        }
    }
    /// <summary>
    /// [セットアップ]練習シーンで行われたイベントの結果をサーバー処理に受け渡し
    /// </summary>
    /// <returns></returns>
    public int GetTrainingEvent()
    {
        // Returns 2 when eventAnimeFlg is 2 and 0 otherwise. The flag becomes 2 when
        // OnDispManagerIcon shows the icon or OnEventIconTouch takes it.
        int eventFlg = 0;
        if (eventAnimeFlg == 2)
        {
            eventFlg += 2;
        }
        return eventFlg;
    }
    /// <summary>
    /// セットアップ]練習結果を元に、練習に関りのあるアニメーション表示を制御する
    /// </summary>
    public void OnPlayTraningAnimation()
    {
        int maxTyep = 0;
        if (cGlobalData.trainingSettingList != null)
        {
            // trainingList marks each practice type 0..6 that has at least one entry in the
            // settings, and out-of-range types are ignored. For example, types {0, 0, 3} mark
            // slots 0 and 3 only.
            maxTyep = cGlobalData.trainingSettingList.GetMax();
            Debug.Log("max:" + maxTyep);
            int[] trainingList = new int[7];
            for (int i = 0; i < maxTyep; i++)
            {
                int type = cGlobalData.trainingSettingList.settinglist[i].TrainingType;
                if ((type >= 0) && (type <= 6))
                {
                    trainingList[type] = 1;
                }
            }
            // One background animation object per practice type. Its button, if present, is made
            // usable only when the current gauge covers that type's boost cost.
            for (int i = 0; i < traningAnimeObjList.Length; i++)
            {
                if (trainingList[i] == 1)
                {
                    traningAnimeObjList[i].SetActive(true);
                    if ((traningButtonObjList != null) && (traningButtonObjList.Length > i))
                    {
                        traningButtonObjList[i].SetActive(true);
                        cButtonTouchEffect scr = traningButtonObjList[i].GetComponent<cButtonTouchEffect>();
                        if (scr != null)
                        {
                            // Reads kiaiShouhiList, so OnPlayTrainingStartEffect must have built
                            // the costs first. While the costs are still zero, every shown button
                            // is usable.
                            if (burningGagePoint >= kiaiShouhiList[i])
                            {
                                //ボタン操作可
                                scr.OnSetUseFlg(true);
                            }
                            else
                            {
                                //ボタン操作不可
                                scr.OnSetUseFlg(false);
                            }
                        }
                    }
                    // Type 1 uses the target object. Setting it inactive and then active again
                    // restarts its Animator from the start state.
                    if (i == 1)
                    {
                        if (trainingHenkaMatoObj != null)
                        {
                            Animator henkaAnim = trainingHenkaMatoObj.GetComponent<Animator>();
                            if (henkaAnim != null)
                            {
                                henkaAnim.enabled = true;
                            }
                            trainingHenkaMatoObj.SetActive(false);
                            trainingHenkaMatoObj.SetActive(true);
                        }
                    }
                    // Types 0 and 5 start both people at time 0, and type 5 also restarts the
                    // shared defence and supply base animation. Other types start the second
                    // person half way through the clip.
                    if ((i == 0) || (i == 5))
                    {
                        if (animList != null)
                        {
                            AnimatorStateInfo animState = animList[i * 2].GetCurrentAnimatorStateInfo(0);
                            animList[i * 2].Play(animState.fullPathHash, 0, 0);
                            animState = animList[i * 2 + 1].GetCurrentAnimatorStateInfo(0);
                            animList[i * 2 + 1].Play(animState.fullPathHash, 0, 0);
                        }

                        if (i == 5)
                        {
                            if (defHokyuBaseAnime != null)
                            {
                                AnimatorStateInfo animState = defHokyuBaseAnime.GetCurrentAnimatorStateInfo(0);
                                defHokyuBaseAnime.Play(animState.fullPathHash, 0, 0);
                            }
                        }
                    }
                    else
                    {
                        if (animList != null)
                        {
                            AnimatorStateInfo animState = animList[i * 2].GetCurrentAnimatorStateInfo(0);
                            animList[i * 2].Play(animState.fullPathHash, 0, 0);
                            animState = animList[i * 2 + 1].GetCurrentAnimatorStateInfo(0);
                            //２つ目の人物はちょうど半分ほどで演技開始を設定
                            animList[i * 2 + 1].Play(animState.fullPathHash, 0, .5f);
                        }
                    }
                }
                else
                {
                    // An unused menu hides both its background animation and its button. For type
                    // 1 the target Animator is also disabled, so it does not run while hidden.
                    traningAnimeObjList[i].SetActive(false);
                    if ((traningButtonObjList != null) && (traningButtonObjList.Length > i))
                    {
                        traningButtonObjList[i].SetActive(false);
                    }
                    if (i == 1)
                    {
                        if (trainingHenkaMatoObj != null)
                        {
                            Animator henkaAnim = trainingHenkaMatoObj.GetComponent<Animator>();
                            if (henkaAnim != null)
                            {
                                henkaAnim.enabled = false;
                            }
                        }
                    }
                }
            }
        }
        // Boost panels are hidden at the end of setup whether or not trainingSettingList exists.
        for (int i = 0; i < burningPanelObjList.Length; i++)
        {
            burningPanelObjList[i].SetActive(false);
        }
    }
    /// <summary>
    /// 雑談イベントアイコンの有無を判定する
    /// </summary>
    public void OnEventIconJudge()
    {
        // Random event roll: hasseiChk is drawn in 0..99, and an event happens when it is below
        // the rdmevent_charactor threshold, or the Up variant during a boost period. Each blocking
        // condition sets hasseiChk to 101, so a threshold of 101 or less then never passes. For
        // example, with threshold 15 a roll of 12 gives an event and a roll of 40 does not.
        eventAnimeFlg = 0;
        eventHasseiFlg = 0;
        animeCharName = string.Empty;
        localEventName = string.Empty;

        int hasseiChk = UnityEngine.Random.Range(0, 10);
        hasseiChk = UnityEngine.Random.Range(0, 100);

        // The threshold is read from the database constants on every call, so a changed value
        // applies on the next judge.
        int hasseiTestChk = cSystem.DatabaseMgr.GetConstValue().rdmevent_charactor;
        if (cGlobalData.hasseiUpFlgKikan > 0)
        {
            //ランドームイベントアップ中
            hasseiTestChk = cSystem.DatabaseMgr.GetConstValue().rdmevent_charactorUp;
        }

        //選手参加判定(renshuFlg)
        renshuFlg = false;
        // renshuFlg is true when any setting has a type below 6, meaning a player takes part. It
        // also turns on the practice shouts in Update.
        for (int i = 0; i < cGlobalData.trainingSettingList.GetMax(); i++)
        {
            if (cGlobalData.trainingSettingList.settinglist[i].TrainingType < 6)
            {
                renshuFlg = true;
            }
        }
        if (renshuFlg == false)
        {
            //参加選手なし
            hasseiChk = 101;
        }

        //合宿中はランダムイベント無効
        if (cGlobalData.gasshukuFlg != 0)
        {
            hasseiChk = 101;
        }
        //甲子園練習中はランダムイベント無効
        if (cGlobalData.GetKousienChu() == true)
        {
            hasseiChk = 101;
        }

        // Random events stay off until the tutorial is finished, and while the static tutorialFlg
        // is set.
        if ((cGlobalData.tutorialId < cGlobalData.TUTORIAL_FINISH) ||
            (tutorialFlg == true))
        {
            hasseiChk = 101;
        }

        //GW中は合宿イベントのみ
        if ((cGlobalData.scheduleY == 1) &&
            (cGlobalData.scheduleM == 6) &&
            (cGlobalData.scheduleW == 1))
        {
            // Schedule year 1, month 6, week 1 also blocks random events.
            hasseiChk = 101;
        }

        if (eventIconManeObj != null)
        {
            if (maneAnimeObj != null)
            {
                maneAnimeObj.SetActive(false);
            }
            if (maneAnimeObj2 != null)
            {
                maneAnimeObj2.SetActive(false);
            }
            if (kotyouAnimeObj != null)
            {
                kotyouAnimeObj.SetActive(false);
            }
            // The manager, second manager and coach animation objects are hidden first, so only
            // the one chosen for this event appears later.
            if (hasseiChk < hasseiTestChk)
            {
                eventIconManeObj.SetActive(false);
                eventAnimeFlg = 1;
                eventHasseiFlg = 0;
                // A second roll in 0..99 against rdmevent_exclamation decides whether the icon
                // shows (eventHasseiFlg 1). If it fails, the event stays rolled but the stored
                // event name is cleared.
                int iconChk = UnityEngine.Random.Range(0, 100);
                cGlobalData.randomEventName = cGlobalData.GetRandomEventName();
                if (iconChk < cSystem.DatabaseMgr.GetConstValue().rdmevent_exclamation)
                {
                    eventHasseiFlg = 1;
                }
                else
                {
                    //ゲージは減ってしまうので、名前は取り消す
                    cGlobalData.randomEventName = string.Empty;
                }
                // managerEventId 3, 4 and 5 use fixed animation names. Any other value indexes
                // manager_data and uses its kind, so the id must be a valid index into that list.
                if (cGlobalData.managerEventId == 3)
                {
                    animeCharName = "kotyou";
                }
                else if (cGlobalData.managerEventId == 4)
                {
                    animeCharName = "ryoko";
                }
                else if (cGlobalData.managerEventId == 5)
                {
                    animeCharName = "anemo";
                }
                else
                {
                    animeCharName = cGlobalData.manager_data[cGlobalData.managerEventId].kind;
                }
            }
            else
            {
                eventIconManeObj.SetActive(false);
            }
        }
        // The gauge copy and its display are refreshed even when no event is rolled.
        burningGagePoint = cGlobalData.GetKiaiGauge();
        InitGageMaxObj();
    }
    /// <summary>
    /// マネイベント画面を表示起動する
    /// </summary>
    public void OnEventIconTouch(int iconId)
    {
        // Ignored while the clock is not running, so the icon cannot be used during the start or
        // end effects.
        if (trainingClock.GetTimeWatching() == false)
        {
            return;
        }

        if (iconId == 0)
        {
        }
        else
        {
            if (eventIconManeObj != null)
            {

                // Touching a non-zero icon marks the event as taken (eventAnimeFlg 2), and
                // GetTrainingEvent reports that.
                eventIconManeObj.SetActive(false);
                eventAnimeFlg = 2;

                //汗
                cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE, 0.0f);
            }
        }
    }
    /// <summary>
    /// 熱球演出Objを表示する
    /// </summary>
    /// <param name="parentObj"></param>
    public void OnPlayBurningEffect(GameObject parentObj)
    {
        if (trainingClock != null)
        {
            if (trainingClock.GetTimeWatching() == false)
            {
                return;
            }
        }
    }
    /// <summary>
    /// 熱球ゲージデータのセットアップ
    /// </summary>
    public void InitGageMaxObj()
    {
        // Pushes the local copy to the gauge view. Callers refresh burningGagePoint from
        // cGlobalData before calling this.
        if (kiaiGauge != null)
        {
            kiaiGauge.SetKiaiGauge(burningGagePoint);
        }
    }
    /// <summary>
    /// 熱球演出のパネルを表示する
    /// </summary>
    /// <param name="panelId">練習締め所ID</param>
    public void OnDispBurningEffectPanel(int panelId)
    {
        // Tutorial boost step: only panel 0 responds and the clock check is skipped. The ninth
        // press plays the finish sound, marks TUTORIAL_RENSHU_BOOST_END, advances the lobby
        // tutorial and puts the touch blocker back at the origin.
        if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_BOOST)
        {
            if (panelId != 0)
            {
                return;
            }
            // A press needs the gauge to cover this type's total cost. Panels come in pairs,
            // panelId*2 and panelId*2+1.
            if (burningGagePoint >= kiaiShouhiList[panelId])
            {
                if ((burningPanelObjList != null) && (burningPanelObjList.Length > (panelId * 2)))
                {
                    burningPanelObjList[panelId * 2].SetActive(true);
                    burningPanelObjList[panelId * 2 + 1].SetActive(true);
                    int animeNum = 0;
                    if (kiaiCntList != null)
                    {
                        // Each type accepts at most 10 presses; an 11th press returns before
                        // anything is spent.
                        if (kiaiCntList[panelId] >= 10)
                        {
                            return;
                        }
                        kiaiCntList[panelId] += 1;
                        // The animation stage is half the press count, so presses 1..10 give
                        // stages 0,1,1,2,2,3,3,4,4,5. Presses 9 and 10 play SE_039; earlier
                        // presses play SE_038.
                        animeNum = kiaiCntList[panelId] / 2;
                        if (kiaiCntList[panelId] >= 9)
                        {
                            //チュートリアルのボーナス演出終了
                            cSystem.AudioMgr.Play("Sound/Prefab/SE_039", cAudioManager.eSoundType.SE, 0.0f);
                            if (pSceneLobby != null)
                            {
                                cGoogleAnalytics.SetEvent("Tutorial", "TUTORIAL_RENSHU_BOOST_END");
                                cGlobalData.tutorialId = cGlobalData.TUTORIAL_RENSHU_BOOST_END;
                                pSceneLobby.OnTutorialSinkou(40);

						        if (notTouchObject != null)
                                {
							        notTouchObject.transform.localPosition = new Vector3(0, 0, 0);
						        }
                            }
                        }
                        else
                        {
                            cSystem.AudioMgr.Play("Sound/Prefab/SE_038", cAudioManager.eSoundType.SE, 0.0f);
                        }
                    }

                    // The cost is spent after the count check, so a press beyond the limit costs
                    // nothing.
                    cGlobalData.KiaiUse(kiaiShouhiList[panelId]);
                    burningGagePoint = cGlobalData.GetKiaiGauge();
                    InitGageMaxObj();
                    // Both panels of the pair get the same AnimeNum stage and so play the same
                    // step.
                    Animator animator = burningPanelObjList[panelId * 2].GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.SetInteger("AnimeNum", animeNum);
                    }
                    animator = burningPanelObjList[panelId * 2 + 1].GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.SetInteger("AnimeNum", animeNum);
                    }
                }
            }
            return;
        }
        // Outside the tutorial, presses are ignored while the clock is not running.
        if (trainingClock != null)
        {
            if (trainingClock.GetTimeWatching() == false)
            {
                return;
            }
        }
        // Same spend path as the tutorial branch, plus disabling the button at the press cap and
        // whenever the gauge runs short.
        if (burningGagePoint >= kiaiShouhiList[panelId])
        {
            if ((burningPanelObjList != null) && (burningPanelObjList.Length > (panelId * 2)))
            {
                burningPanelObjList[panelId * 2].SetActive(true);
                burningPanelObjList[panelId * 2 + 1].SetActive(true);
                int animeNum = 0;
                if (kiaiCntList != null)
                {
                    if (kiaiCntList[panelId] >= 10)
                    {
                        return;
                    }
                    kiaiCntList[panelId] += 1;
                    animeNum = kiaiCntList[panelId] / 2;
                    if (kiaiCntList[panelId] >= 9)
                    {
                        cSystem.AudioMgr.Play("Sound/Prefab/SE_039", cAudioManager.eSoundType.SE, 0.0f);
                    }
                    else
                    {
                        cSystem.AudioMgr.Play("Sound/Prefab/SE_038", cAudioManager.eSoundType.SE, 0.0f);
                    }
                }

                cGlobalData.KiaiUse(kiaiShouhiList[panelId]);
                burningGagePoint = cGlobalData.GetKiaiGauge();
                InitGageMaxObj();
                Animator animator = burningPanelObjList[panelId * 2].GetComponent<Animator>();
                if (animator != null)
                {
                    animator.SetInteger("AnimeNum", animeNum);
                }
                animator = burningPanelObjList[panelId * 2 + 1].GetComponent<Animator>();
                if (animator != null)
                {
                    animator.SetInteger("AnimeNum", animeNum);
                }
                // When this type reaches 10 presses its button is made unusable, since any further
                // press would be ignored.
                if ((traningButtonObjList != null) &&
                    (kiaiCntList != null) &&
                    (traningButtonObjList.Length > panelId) &&
                    (kiaiCntList[panelId] >= 10))
                {
                    cButtonTouchEffect scr = traningButtonObjList[panelId].GetComponent<cButtonTouchEffect>();
                    if (scr != null)
                    {
                        scr.OnSetUseFlg(false);
                    }
                }
            }
        }

        // After each press, every button whose cost now exceeds the remaining gauge is made
        // unusable; nothing here makes a button usable again. For example, with 50 left and costs
        // of 30 and 60, the 60 button is disabled and the 30 button stays as it was.
        if (traningButtonObjList != null)
        {
            for (int i = 0; i < traningButtonObjList.Length; i++)
            {
                cButtonTouchEffect scr = traningButtonObjList[i].GetComponent<cButtonTouchEffect>();
                if (scr != null)
                {
                    if (burningGagePoint < kiaiShouhiList[i])
                    {
                        //ボタン操作不可
                        scr.OnSetUseFlg(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 練習時間メーターのセットアップ
    /// </summary>
    public void OnInitTrainingClock()
    {
        // Besides resetting the clock, this picks the background sprite: rank 1 or less uses
        // sprite 0, rank 2 uses 1, and rank 3 or more uses 2. Camp or Kousien practice forces 2,
        // so backgroundSprList needs at least 3 entries.
        if (trainingClock != null)
        {
            trainingClock.OnInit();
        }
        if (effectObj != null)
        {
            effectObj.SetActive(false);
        }

        //背景画像更新
        if ((backgroundImg != null) && (backgroundSprList != null))
        {
            int BackGroundNo = 0;
            if (cSystem.PrefMgr.UserData.Rank <= 1)
            {
                BackGroundNo = 0;
            }
            else if (cSystem.PrefMgr.UserData.Rank == 2)
            {
                BackGroundNo = 1;
            }
            else if (cSystem.PrefMgr.UserData.Rank >= 3)
            {
                BackGroundNo = 2;
            }
            if (cGlobalData.gasshukuFlg != 0)
            {
                //合宿中
                BackGroundNo = 2;
            }
            if (cGlobalData.GetKousienChu() == true)
            {
                //甲子園練習中
                BackGroundNo = 2;
            }

            backgroundImg.sprite = backgroundSprList[BackGroundNo];
        }
    }
    /// <summary>
    /// 通信処理（クラブトレーニング開始）
    /// </summary>
    public void OnClubTrainingStartConnect()
    {
        //ゲーム開始時に行っていた通信処理を
        //クラブ==トレーニング開始時に行う
        OnClubTrainingBeforeSaveStart();
    }
    /// <summary>
    /// クラブトレーニング開始前のデータ同期を行う
    /// </summary>
    public void OnClubTrainingBeforeSaveStart()
    {
        // Flag 1 tells Notify that the coming ClubDataSave reply belongs to the pre-start save, so
        // handling continues with ClubTrainingStartMain.
        cGlobalData.trainingSinkouFlag = 1;
        cSystem.ServerMgr.Connect_ClubDataSave(this);
    }
    /// <summary>
    /// クラブトレーニング開始前のデータ同期成功
    /// </summary>
    public void ClubTrainingBeforeSaveSuccess()
    {
        // Second step of the start chain. It is reached only through Notify, after a successful
        // save with trainingSinkouFlag 1.
        ClubTrainingStartMain();
    }
    /// <summary>
    /// クラブトレーニング開始前のデータ同期失敗
    /// </summary>
    public void ClubTrainingBeforeSaveError()
    {
        //失敗処理なし 
    }
    /// <summary>
    /// クラブトレーニング開始処理
    /// </summary>
    public void ClubTrainingStartMain()
    {
		//通信中表示
		if (cSystem.SceneCtrl.Scene != null) {
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}

        // sendFlg is 1 when any setting has a type below 6 (a player takes part) and 0 when only
        // type 6 entries exist.
        int sendFlg = 0;
        for (int i = 0; i < cGlobalData.trainingSettingList.GetMax(); i++)
        {
            if (cGlobalData.trainingSettingList.settinglist[i].TrainingType < 6)
            {
                sendFlg = 1;
            }
        }

		cSystem.ServerMgr.Connect_ClubTrainingStart(this, sendFlg);

		// During the tutorial, the lobby advances its step and shows its text right after the
		// request call.
		if (cGlobalData.tutorialId < cGlobalData.TUTORIAL_RENSHU_END) {
			pSceneLobby.OnTutorialSinkou(2);
			pSceneLobby.OnTutorialTextEvent();
		}
    }
    /// <summary>
    /// クラブトレーニング開始成功
    /// </summary>
    public void ClubTrainingStartSuccess()
    {
        if (cSystem.SceneCtrl.Scene != null) {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        // The start reply's ckind goes into managerEventCKind, and the event id is reset for this
        // session.
        if ((trainingStartData != null)
            && (trainingStartData.results != null))
        {
            cGlobalData.managerEventCKind = trainingStartData.results.ckind;
            cGlobalData.nowEventId = 0;
        }

        if (trainingFSM != null)
        {
            // The FSM gets SWITCH_1 on success and on error alike, so a failed start request does
            // not stall the scene.
            trainingFSM.SendEvent("SWITCH_1");
        }
    }
    /// <summary>
    /// クラブトレーニング開始失敗
    /// </summary>
    public void ClubTrainingStartError()
    {
        if (trainingFSM != null)
        {
            trainingFSM.SendEvent("SWITCH_1");
        }
		if (cSystem.SceneCtrl.Scene != null) {
			cSystem.SceneCtrl.Scene.InvisibleConnect();
		}
    }
    /// <summary>
    /// クラブトレーニング終了
    /// </summary>
    public void OnClubTrainingEndConnect()
    {
        // 通信処理開始
        ClubTrainingAfterSaveStart();
    }
    /// <summary>
    /// クラブトレーニング終了前のデータ同期を行う
    /// </summary>
    public void ClubTrainingAfterSaveStart()
    {
		//通信中表示
		if (cSystem.SceneCtrl.Scene != null) {
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}

        // Flag 2 routes the ClubDataSave reply in Notify to ClubTrainingAfterSaveSuccess and from
        // there to the end request.
        cGlobalData.trainingSinkouFlag = 2;
        cSystem.ServerMgr.Connect_ClubDataSave(this);
    }
    /// <summary>
    /// クラブトレーニング終了前のデータ同期成功
    /// </summary>
    public void ClubTrainingAfterSaveSuccess()
    {
        ClubTrainingEndMain();
    }
    /// <summary>
    /// クラブトレーニング終了前のデータ同期失敗
    /// </summary>
    public void ClubTrainingAfterSaveError()
    {
        //失敗処理なし 
    }
    /// <summary>
    /// クラブトレーニング終了処理
    /// </summary>
    public void ClubTrainingEndMain()
    {
		//通信中表示
		if (cSystem.SceneCtrl.Scene != null) {
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}

        // Builds one entry per practice type in use, listing its players and its boost press
        // count. For example, setting types {0, 0, 3, 6} give counts [2,0,0,1,0,0,1] and three
        // entries: type 0 with two players, type 3 with one and type 6 with one.
        int[] trainingTable = new int[7];       //トレーニングメニュー毎の配置
        int trainingTypeMax = 0;                //トレーニング種別カウンタ
        for (int i = 0; i < 7; i++)
        {
            trainingTable[i] = 0;
        }
        int settingListMen = cGlobalData.trainingSettingList.GetMax();
        int pitchType = 0;
        for (int i = 0; i < settingListMen; i++)
        {
            pitchType = cGlobalData.trainingSettingList.settinglist[i].TrainingType;
            // TrainingType indexes trainingTable directly, so every setting type must be in 0..6.
            trainingTable[pitchType] += 1;
        }
        //トレーニング種別数を検索
        for (int i = 0; i < 7; i++)
        {
            if (trainingTable[i] > 0)
            {
                trainingTypeMax += 1;
            }
        }

        int dataCount = 0;
        int dataIndex = 0;
        // Sized by the number of distinct types; dataCount fills the array in ascending type
        // order.
        cServerConnectManager.cSendClubTrainingEnd.cClubTrainingEndInfo[] trainings = new cServerConnectManager.cSendClubTrainingEnd.cClubTrainingEndInfo[trainingTypeMax];
        for (int i = 0; i < 7; i++)
        {
            //練習に参加のあるメニューの場合
            if (trainingTable[i] > 0)
            {
                if (trainings.Length > dataCount)
                {
                    trainings[dataCount] = new cServerConnectManager.cSendClubTrainingEnd.cClubTrainingEndInfo();
                    trainings[dataCount].trainingtype = i;
                    trainings[dataCount].club_ballplayers = new int[trainingTable[i]];
                    // kiaiCntList has six slots, so a type 6 entry gets no kiaicnt assigned.
                    if (kiaiCntList.Length > i)
                    {
                        trainings[dataCount].kiaicnt = kiaiCntList[i];
                    }
                    dataIndex = 0;
                    // A second pass over the settings fills club_ballplayers with CharId values,
                    // in settings order, for entries of type i.
                    for (int j = 0; j < settingListMen; j++)
                    {
                        if (cGlobalData.trainingSettingList.settinglist[j].TrainingType == i)
                        {
                            if (trainings[dataCount].club_ballplayers.Length > dataIndex)
                            {
                                trainings[dataCount].club_ballplayers[dataIndex] = cGlobalData.trainingSettingList.settinglist[j].CharId;
                            }
                            else
                            {
                                Debug.LogError("ERROR club_ballplayers.Length > dataIndex");
                            }
                            dataIndex++;
                        }
                    }
                }
                else
                {
                    Debug.LogError("ERROR trainings.Length > dataIndex");
                }
                dataCount += 1;
            }
        }
		// The reply comes back through Notify as ClubTrainingEnd and continues in
		// ClubTrainingEndSuccess or ClubTrainingEndError.
		cSystem.ServerMgr.Connect_ClubTrainingEnd(this, trainings);
    }
    /// <summary>
    /// クラブトレーニング終了成功
    /// </summary>
    public void ClubTrainingEndSuccess()
    {
		if (cSystem.SceneCtrl.Scene != null) {
			cSystem.SceneCtrl.Scene.InvisibleConnect();
		}

        bool Updateout = false;
        if ((trainingEndData != null)
            && (trainingEndData.results != null))
        {
            Updateout = true;
        }
        Updateout = true;
        if (Updateout == true)
        {
            if (trainingFSM != null)
            {
                trainingFSM.SendEvent("SWITCH_1");
            }
            // Starts the four-second auto advance in Update. endFlg must also have been set by the
            // end effect.
            connectSuccessFlg = true;
            connectNextCnt = 0;
        }
    }
    /// <summary>
    /// クラブトレーニング終了失敗
    /// </summary>
    public void ClubTrainingEndError()
    {
		if (cSystem.SceneCtrl.Scene != null)
		{
			cSystem.SceneCtrl.Scene.InvisibleConnect();
		}

        if (trainingFSM != null)
        {
            trainingFSM.SendEvent("SWITCH_1");
        }
    }
    /// <summary>
    /// 練習開始パネル表示中のOKボタン処理
    /// </summary>
    public void OnTrainingResultCheck()
    {
        //リザルト結果を登録し、登録表示データが０なら、「練習終了処理」メッセージを表示する
        int resultCount = OnDispTrainingResult();

        // A resultCount above 0 shows the player panel with the manager bonus, sends GOTO, and
        // plays the jingle and the level-up BGM.
        if (resultCount > 0)
        {
            if (trainingFSM != null)
            {
                if (pResultSenshuObj != null)
                {
                    pResultSenshuObj.SetActive(true);
                }
                if (pResultManagerObj != null)
                {
                    pResultManagerObj.SetActive(false);
                }
                DispManagerHosei();
                trainingFSM.SendEvent("GOTO");

                cSystem.AudioMgr.Play("Sound/Prefab/JIN_025", cAudioManager.eSoundType.SE, 0.0f);
                PlayBgmLevelup();
            }
        }
        else
        {
            // When no player grew, managerLvUpFlag 1 means only managers grew: this object is
            // hidden and the FSM gets SWITCH_1. Any other flag value sends BACK.
            if (managerLvUpFlag == 1)
            {
                //	パネルにLvUp表示をしない時でも、マネージャーレベルアップ、処理正は、メッセージを表示する
                if (thisObject != null)
                {
                    thisObject.SetActive(false);
                }
                trainingFSM.SendEvent("SWITCH_1");
            }
            else
            {
                if (trainingFSM != null)
                {
                    trainingFSM.SendEvent("BACK");
                }
            }
        }
    }
    /// <summary>
    /// リザルトポップアップ内のマネージャーObjを表示する
    /// </summary>
    public void OnResulteManager()
    {
        // Flag 1 (managers only) plays the jingle, BGM and bonus here, because the player panel
        // step that normally does so was skipped.
        if (managerLvUpFlag == 1)
        {
            //パネルの子を一個も生成しない時は、パネルの表示がエラーになるので、
            //マネージャーのSEを自動発音する
            cSystem.AudioMgr.Play("Sound/Prefab/JIN_025", cAudioManager.eSoundType.SE, 0.0f);
            PlayBgmLevelup();
            DispManagerHosei();
        }

        // Flag 0 sends SWITCH_2. Flags 1 and 2 swap to the manager panel and send SWITCH_3.
        if (managerLvUpFlag == 0)
        {
            if (trainingFSM != null)
            {
                trainingFSM.SendEvent("SWITCH_2");
            }
        }
        else
        {
            if (pResultSenshuObj != null)
            {
                pResultSenshuObj.SetActive(false);
            }
            if (pResultManagerObj != null)
            {
                pResultManagerObj.SetActive(true);
            }
            if (trainingFSM != null)
            {
                trainingFSM.SendEvent("SWITCH_3");
            }

       }
    }
    /// <summary>
    /// マネージャー補正ダイアログを表示する
    /// </summary>
    public void DispManagerHosei()
    {
        // When GetEventManagerMobu(0) is true, the manager animator is hidden. Otherwise the
        // leader manager's controller is loaded by name, with the same "kurumianime" fallback as
        // the event character.
        if (pResultManagerAnimator != null)
        {
            if (cGlobalData.GetEventManagerMobu(0) == true)
            {
                cExtensions.SafeSetActivate(pResultManagerAnimator, false);
            }
            else
            {
                cExtensions.SafeSetActivate(pResultManagerAnimator, true);
                string leaderAnimeName = cGlobalData.GetEventLeaderManagerName();
                //Animation
                RuntimeAnimatorController ac = null;
                string animeFileName = "anime/" + leaderAnimeName + "anime";
                Debug.Log("leaderAnimeName:" + leaderAnimeName);
                ac = Resources.Load(animeFileName, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
                if (ac == null)
                {
                    ac = Resources.Load("anime/kurumianime", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
                }
                if (ac != null)
                {
                    pResultManagerAnimator.runtimeAnimatorController = ac;
                }
                if (pResultManagerAnimator.runtimeAnimatorController != null)
                {
                    pResultManagerAnimator.Play("stand", 0, 0.0f);
                }
                if (pResultManagerAnimatorBaseObj != null)
                {
                    // The base is placed at x -6375 here. UpdateResultManagerAnime moves it to x
                    // -375 one call later and replays "stand" at that point.
                    pResultManagerAnimatorBaseObj.transform.localPosition = new Vector3(-6375.0f, 19.0f, 0.0f);
                }
                animeSettingFlg = true;
                animeSettingWait = 1;
            }
        }
        if (pResultManagerHoseiObj != null)
        {
            pResultManagerHoseiObj.SetActive(true);
        }
        if (pResultManagerHoseiText != null)
        {
            // The bonus text shows GetManagerHoseiSidou followed by a percent sign. The panel is
            // shown even when the animator path is missing.
            pResultManagerHoseiText.text = "マネージャーの指導効果で経験値" + cGlobalData.GetManagerHoseiSidou() + "％UP!";
        }
    }
    /// <summary>
    /// リザルトポップアップ内のマネージャー成長用アニメーションを制御する
    /// </summary>
    public void UpdateResultManagerAnime()
    {
        // Runs only while the animator is active and enabled, so the one-call wait does not count
        // down while the panel is hidden. For example, a wait of 1 becomes 0 on the first active
        // call, which replays "stand" and moves the base.
        if ((pResultManagerAnimator != null) && (pResultManagerAnimator.isActiveAndEnabled == true) &&
            (animeSettingFlg == true))
        {
            if (animeSettingWait > 0)
            {
                animeSettingWait -= 1;
            }
            if (animeSettingWait == 0)
            {
                animeSettingFlg = false;
                pResultManagerAnimator.Play("stand", 0, 0.0f);
                if (pResultManagerAnimatorBaseObj != null)
                {
                    pResultManagerAnimatorBaseObj.transform.localPosition = new Vector3(-375.0f, 19.0f, 0.0f);
                }
            }
        }
    }
    /////////////////////////////////
    //イベント演出制御
    /////////////////////////////////
    /// <summary>
    /// [練習結果演出]練習開始時のエフェクト
    /// </summary>
    public void OnPlayTrainingStartEffect()
    {
        // The touch blocker sits at the origin during the start effect, and Update moves it away
        // when the effect ends.
        if (notTouchObject != null)
        {
            notTouchObject.transform.localPosition = new Vector3(0, 0, 0);
        }

        if (kiaiCntList == null)
        {
            kiaiCntList = new int[6];
        }
        for (int i = 0; i < kiaiCntList.Length; i++)
        {
            kiaiCntList[i] = 0;
        }
        if (kiaiShouhiList == null)
        {
            kiaiShouhiList = new int[6];
        }
        for (int i = 0; i < kiaiShouhiList.Length; i++)
        {
            kiaiShouhiList[i] = 0;
        }

        // Boost costs are rebuilt per type from the settings: each non-NPC player adds
        // KIAI_TRAINING_USE and each NPC adds KIAI_TRAINING_USE_NPC. For example, type 2 with two
        // players and one NPC costs 2×KIAI_TRAINING_USE + KIAI_TRAINING_USE_NPC. Type 6 entries
        // and characters that GetBuinCharData cannot find add nothing.
        int trainingCount = cGlobalData.trainingSettingList.GetMax();
        for (int i = 0; i < trainingCount; i++)
        {
            int type = cGlobalData.trainingSettingList.settinglist[i].TrainingType;
            if ((type >= 0) && (type <= 5))
            {
                cCharactorData.Parameta data = cGlobalData.GetBuinCharData(cGlobalData.trainingSettingList.settinglist[i].CharId);
                if (data != null)
                {
                    if (data.npc == false)
                    {
                        kiaiShouhiList[type] += cGlobalData.KIAI_TRAINING_USE;
                    }
                    else
                    {
                        kiaiShouhiList[type] += cGlobalData.KIAI_TRAINING_USE_NPC;
                    }
                }
            }
        }

        // In the practice explanation tutorial step the effect is not started: the blocker is
        // moved away and effectType is left unchanged.
        if (cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_SETUMEI)
        {
            if (notTouchObject != null)
            {
                notTouchObject.transform.localPosition = new Vector3(5000, 0, 0);
            }
        }
        else
        {
            // Stops the lobby's BGM and clears the shared id and name, so OnPlayBGM does not treat
            // the practice BGM as already playing and skip it.
            if (cSceneLobby.playBgmId != -1)
            {
                cSystem.AudioMgr.Stop(cSceneLobby.playBgmId);
                cSceneLobby.playBgmId = -1;
                cSceneLobby.playBgmName = string.Empty;
                m_BgmID = -1;
            }
            cSystem.AudioMgr.Play("Sound/Prefab/JIN_023", cAudioManager.eSoundType.SE, 0.0f);
            // The first shout gap is drawn here, but the countdown only runs once the clock is
            // watching time.
            trainingVoiceWait = cSystem.GetRandom(TRAINING_VOICE_RANDAM_MIN, TRAINING_VOICE_RANDAM_MAX);
            //サーバーリザルト初期化
            connectSuccessFlg = false;
            endFlg = false;
            if (OccurrenceCtrl != null)
            {
                OccurrenceCtrl.Play(telvarenDefine.eOccurenceType.TrainingStart);
            }
            // effectType 1 with a fresh timer makes Update end the effect, start the clock and
            // play the BGM.
            effectType = 1;
            effectTime = 0.0f;
        }
    }
    /// <summary>
    /// [練習結果演出]練習終了時のエフェクト
    /// </summary>
    public void OnPlayTrainingEndEffect()
    {
        // The end effect turns effectObj on. Update hides it only at the end of type 1, not type
        // 2.
        if (effectObj != null)
        {
            effectObj.SetActive(true);
        }

        //最初の視点を設定
        if (notTouchObject != null)
        {
            notTouchObject.transform.localPosition = new Vector3(0, 0, 0);
        }

        // Same BGM stop as at the start, so later PlayBgm calls for the result music do not match
        // the old name and skip.
        if (cSceneLobby.playBgmId != -1)
        {
            cSystem.AudioMgr.Stop(cSceneLobby.playBgmId);
            cSceneLobby.playBgmId = -1;
            cSceneLobby.playBgmName = string.Empty;
            m_BgmID = -1;
        }

        cSystem.AudioMgr.Play("Sound/Prefab/JIN_024", cAudioManager.eSoundType.SE, 0.0f);
        //終了演出後、ホームの処理起動で演出実施
        cGlobalData.eventABType = 0;
        // These globals are set here for the lobby, which runs the after-practice event once the
        // end effect is over.
        cGlobalData.eventBeforeFlg = false;
        cGlobalData.eventAfterNum = 1;
        //体調不良チェックを行う
        cGlobalData.tiyuCheckFlag = 1;
        if (OccurrenceCtrl != null)
        {
            OccurrenceCtrl.Play(telvarenDefine.eOccurenceType.TrainingEnd);
        }
        //サーバーリザルト初期化
        endFlg = true;
        // endFlg, together with connectSuccessFlg from the end reply, starts the auto advance.
        // effectType 2 makes Update call OnPlayResultConnecting once the effect ends.
        effectType = 2;
        effectTime = 0.0f;
        tutorialFlg = false;
    }
    /// <summary>
    /// [練習結果演出]戻すフラグのエフェクト
    /// </summary>
    public void OnPlayResultConnecting()
    {
        Debug.Log("OnPlayResultConnecting");
        // Shows the finish shade and sends SWITCH_3 so the FSM moves on to the result steps.
        if (finishShadowObj != null)
        {
            finishShadowObj.SetActive(true);
        }
        if (trainingFSM != null)
        {
            trainingFSM.SendEvent("SWITCH_3");
        }
    }
    /// <summary>
    /// リザルトに動的に追加したオブジェクトをすべて削除する
    /// </summary>
    public void OnDestroyResultObj()
    {
        Debug.Log("***OnDestroyResultObj");
        cGlobalData.AddDebugStr("***OnDestroyResultObj");

        if (pResultContextObjManager != null)
        {
            // DestroyImmediate is needed here: a deferred Destroy would leave childCount unchanged
            // and this loop would never exit.
            while (pResultContextObjManager.transform.childCount != 0)
            {
                GameObject obj = pResultContextObjManager.transform.GetChild(0).gameObject;
                DestroyImmediate(obj);
            }
        }
    }
    /// <summary>
    /// リザルトポップアップにて表示する成長リストを表示する
    /// </summary>
    /// <returns>表示対象の成長アイテム数</returns>
    public int OnDispTrainingResult()
    {
		// iResult counts players with at least one raised level, and the caller uses it to decide
		// whether the player panel is shown.
		int iResult = 0;
        // At the TUTORIAL_RENSHU_RESULT step, the lobby's tutorial text is shown as the results
        // open.
        if ((cGlobalData.tutorialId == cGlobalData.TUTORIAL_RENSHU_RESULT) && (pSceneLobby != null))
        {
            pSceneLobby.OnTutorialTextEvent();
        }

        bool SaveOut = false;
        // Results are applied only when the end reply holds results. Otherwise every apply block
        // is skipped and iResult stays 0, or is raised to 1 during the tutorial.
        if ((trainingEndData != null) && (trainingEndData.results != null))
        {
            SaveOut = true;
            cGlobalData.EXP_RED_VALUE = trainingEndData.results.redvalue;       //exp_red_value
            cGlobalData.EXP_PINK_VALUE = trainingEndData.results.pinkvalue;     //exp_pink_value
            cGlobalData.manager_sid_hosei = trainingEndData.results.sid_hosei;  //結果成長マネージャー補正
        }

        // Old manager plates are removed before new ones are added, so repeated calls do not stack
        // plates.
        OnDestroyResultObj();

        //選手Lvアップ表示
        if (SaveOut == true)
        {
            if (trainingEndData.results.club_ballplayers != null)
            {
                int levelupCharCount = trainingEndData.results.club_ballplayers.Length;
                int memberCount = cGlobalData.teamdata[0].teammember.Count;

                for (int i = 0; i < memberCount; i++)
                {
                    //選手の練習種別を取得しておく
                    int pitchTraining = cGlobalData.trainingSettingList.GetTrainingType(cGlobalData.teamdata[0].teammember[i].id);
                }
                //取得経験値用配列を作成
                int[] lvupExpValue = new int[6];

				//Lvアップ情報リスト
				List<int[]> levelupExpList = new List<int[]>();
				//アクティブ（有効な情報であるか）
				List<int> levelupActive = new List<int>();
				// The three lists stay aligned by index: the character info, its bit mask, and a
				// copy of its experience deltas.
				List<cTrainingLevelUpListController.cCharacterInfo> levelupCharDataList = new List<cTrainingLevelUpListController.cCharacterInfo>();

                for (int charIndex = 0; charIndex < levelupCharCount; charIndex++)
                {
                    cServerConnectManager.cReceiveClubTrainingEnd.cResultInfo.cClubBallPlayerInfo clubBallPlayer = trainingEndData.results.club_ballplayers[charIndex];
                    // Null entries, and ids that GetCheckID cannot find in team 0, are skipped
                    // without being counted.
                    if (clubBallPlayer == null)
                    {
                        continue;
                    }
                    cCharactorData.Parameta para = cGlobalData.teamdata[0].GetCheckID(clubBallPlayer.id);
                    if (para == null)
                    {
                        continue;
                    }

                    // active is a bit mask of raised stats: 0x01 fst, 0x02 brk, 0x04 sta, 0x08
                    // tec, 0x10 pow, 0x20 run. For example, raising fst and pow gives 0x11. Each
                    // raised level is written back to the local character, and its delta is the
                    // new experience minus the stored experience.
                    int active = 0;
                    //Lvアップしているならば、リストに追加するデータを取りそろえる
                    //fstから
                    if (clubBallPlayer.lvfst > para.lvfst)
                    {
                        lvupExpValue[0] = clubBallPlayer.expfst - para.expfst;
                        active |= (0x01);
                        para.SetLvFst(clubBallPlayer.lvfst);
                    }
                    if (clubBallPlayer.lvbrk > para.lvbrk)
                    {
                        lvupExpValue[1] = clubBallPlayer.expbrk - para.expbrk;
                        active |= (0x02);
                        para.SetLvBrk(clubBallPlayer.lvbrk);
                    }
                    if (clubBallPlayer.lvsta > para.lvsta)
                    {
                        lvupExpValue[2] = clubBallPlayer.expsta - para.expsta;
                        active |= (0x04);
                        para.SetLvSta(clubBallPlayer.lvsta);
                    }
                    if (clubBallPlayer.lvtec > para.lvtec)
                    {
                        lvupExpValue[3] = clubBallPlayer.exptec - para.exptec;
                        active |= (0x08);
                        para.SetLvTec(clubBallPlayer.lvtec);
                    }
                    if (clubBallPlayer.lvpow > para.lvpow)
                    {
                        lvupExpValue[4] = clubBallPlayer.exppow - para.exppow;
                        active |= (0x10);
                        para.SetLvPow(clubBallPlayer.lvpow);
                    }
                    if (clubBallPlayer.lvrun > para.lvrun)
                    {
                        lvupExpValue[5] = clubBallPlayer.exprun - para.exprun;
                        active |= (0x20);
                        para.SetLvRun(clubBallPlayer.lvrun);
                    }

                    // strength is copied from the reply for every matched player, whether or not
                    // any level rose.
                    para.strength = clubBallPlayer.strength;

                    // Only players with at least one raised stat are counted and added to the
                    // list.
                    if (active > 0)
                    {
                        //表示更新カウント
                        iResult += 1;
						levelupCharDataList.Add(new cTrainingLevelUpListController.cCharacterInfo(clubBallPlayer));

						levelupActive.Add(active);
						// Clone keeps the stored row from changing when lvupExpValue is written
						// for the next player.
						levelupExpList.Add((int[])lvupExpValue.Clone());
                    }
                }
				//Lv上がった選手がいる場合
				if ((pTrainingLevelUpListController != null) && (iResult > 0))
				{
					// The sprite lists are passed first, so the list controller has them when the
					// row data arrives.
					pTrainingLevelUpListController.SetSpriteData(positionPlateList, positionIconList, namePlateList,gakunenIconList);
					pTrainingLevelUpListController.SetUserData(levelupCharDataList.ToArray(), levelupActive.ToArray(), levelupExpList.ToArray());
				}
            }
        }

        //故障処理
        cGlobalData.keganinstr = string.Empty;
        // The injury summary string and the report flag are reset on each call, then filled from
        // injury_players.
        cGlobalData.kegaHoukokuFlg = 0;
        if (SaveOut == true)
        {
            if (trainingEndData.results.injury_players != null)
            {
                int resultCount = trainingEndData.results.injury_players.Length;
                int index = 0;
                for (int i = 0; i < resultCount; i++)
                {
                    index = trainingEndData.results.injury_players[i].id;
                    cCharactorData.Parameta para = cGlobalData.teamdata[0].GetCheckID(index);
                    if ((para != null) && (trainingEndData.results.injury_players[i].injury == true))
                    {
                        para.SetInjury(true);
                        para.SetInjuryWeek(trainingEndData.results.injury_players[i].injury_week);
                        // Each injured player appends " 故障<id>," to the summary and sets the
                        // report flag. Entries whose injury value is false are left alone.
                        cGlobalData.keganinstr += " 故障" + para.id + ",";
                        cGlobalData.kegaHoukokuFlg = 1;
                    }
                }
            }
        }

        //マネージャーのLvアップ表示
        managerLvUpFlag = 0;
        // managerLvUpFlag ends as 0 when no manager grew, 1 when only managers grew, and 2 when
        // players grew too.
        if (SaveOut == true)
        {
            if (trainingEndData.results.club_managers != null)
            {
                bool mHantei = false;
                int[] pelvetorDatas = new int[5];
                int managerBit = 0;
                // Each stored manager is matched by id against the reply, and managers absent from
                // the reply are skipped.
                for (int i = 0; i < cGlobalData.manager_data.Count; i += 1)
                {
                    //新しいデータのマネージャーが、保存しているマネージャーデータに含まれているか、チェックする
                    cServerConnectManager.cReceiveClubTrainingEnd.cResultInfo.cClubManagerInfo dataManager = System.Array.Find(trainingEndData.results.club_managers, x => x.id == cGlobalData.manager_data[i].id);
                    if (dataManager == null)
                    {
                        continue;
                    }
                    cManagerCharData.Parameta pelvetorData = cGlobalData.manager_data[i];

                    // The deltas and the bit mask are cleared for each manager, so values from the
                    // previous manager do not carry over.
                    for (int j = 0; j < 5; j++)
                    {
                        pelvetorDatas[j] = 0;
                    }
                    managerBit = 0;

                    if (pelvetorData != null)
                    {
                        // Each raised level is written back to the stored manager, and its
                        // experience delta is recorded in the matching pelvetorDatas slot.
                        if (dataManager.lviya > pelvetorData.lviya)
                        {
                            pelvetorDatas[0] = dataManager.expiya - pelvetorData.expiya;
                            managerBit |= (0x01);
                            pelvetorData.SetLvIya(dataManager.lviya);
                        }
                        if (dataManager.lvkia > pelvetorData.lvkia)
                        {
                            pelvetorDatas[1] = dataManager.expkia - pelvetorData.expkia;
                            managerBit |= (0x02);
                            pelvetorData.SetLvKia(dataManager.lvkia);
                        }
                        if (dataManager.lvoue > pelvetorData.lvoue)
                        {
                            pelvetorDatas[2] = dataManager.expoue - pelvetorData.expoue;
                            managerBit |= (0x04);
                            pelvetorData.SetLvOue(dataManager.lvoue);
                        }
                        if (dataManager.lvzai > pelvetorData.lvzai)
                        {
                            pelvetorDatas[3] = dataManager.expzai - pelvetorData.expzai;
                            managerBit |= (0x08);
                            pelvetorData.SetLvZai(dataManager.lvzai);
                        }
                        if (dataManager.lvsid > pelvetorData.lvsid)
                        {
                            pelvetorDatas[4] = dataManager.expsid - pelvetorData.expsid;
                            managerBit |= (0x10);
                            pelvetorData.SetLvSid(dataManager.lvsid);
                        }
                        cGlobalData.AddDebugStr(" pelvetorData[" + pelvetorData.familyname + " " + pelvetorData.name + " iya:" + pelvetorDatas[0] + " kia:" + pelvetorDatas[1] + " oue:" + pelvetorDatas[2] + " zai:" + pelvetorDatas[3] + " sid:" + pelvetorDatas[4]);
                    }

                    //Lvアップならば表示
                    if (managerBit > 0)
                    {
                        // One result plate is created per grown manager and filled with its face,
                        // year icon, status, radar flag and one entry per raised stat.
                        GameObject startButtonResult = Instantiate(Resources.Load("Prefab/UI/BuinManagerResultPlate")) as GameObject;
                        cPelvetorManagerPlateResult startPlateResult = startButtonResult.GetComponent<cPelvetorManagerPlateResult>();
                        if (startPlateResult != null)
                        {
                            startPlateResult.InitData();
                            if (pFChanger != null)
                            {
								pFChanger.SetPelvetorManagerPlate(startPlateResult, pelvetorData);
                            }

                            //学年設定
                            int gakunenIndex = pelvetorData.year;
                            // The year is clamped to 1..3 and used as a zero-based index. For
                            // example, a year of 0 or below shows the first icon and a year of 5
                            // shows the third.
                            if (gakunenIndex <= 0)
                            {
                                gakunenIndex = 1;
                            }
                            if (gakunenIndex > 3)
                            {
                                gakunenIndex = 3;
                            }
							if ((gakunenIconYokoList != null) && (gakunenIconYokoList.Length > (gakunenIndex - 1)))
							{
								startPlateResult.SetGakunenIcon(gakunenIconYokoList [gakunenIndex - 1]);
							}
                            //数値設定
                            startPlateResult.SetManagerStatus(pelvetorData);
                            //マネージャー表示
                            startPlateResult.SetManagerFlg(true);
                            //レーダー表示を一覧の先頭のマネージャーに設定
                            if (pelvetorData.id == cGlobalData.manager_data[0].id)
                            {
                                // The radar icon is shown only on the plate of the first manager
                                // in manager_data.
                                startPlateResult.SetRaderIconActive(true);
                            }
                            else
                            {
                                startPlateResult.SetRaderIconActive(false);
                            }

                            for (int j = 0; j < 5; j++)
                            {
                                // Bits 0x01 to 0x10 map to iya, kia, oue, zai and sid, matching
                                // the positions in pelvetorDatas.
                                if ((managerBit & (0x01 << j)) != 0)
                                {
                                    startPlateResult.SetLevelupTypeOne(j, pelvetorDatas[j]);
                                }
                            }
                            //経験値上げ SE
                            startPlateResult.SetLevelupEffect();
                        }

                        // The plate is parented under the manager content whether or not it had
                        // the plate script.
                        cExtensions.SafeSetParent(startButtonResult, pResultContextObjManager);
                        mHantei = true;
                    }
                }
                if (mHantei == true)
                {
                    if (iResult > 0)
                    {
                        //選手もマネージャーも成長した場合
                        managerLvUpFlag = 2;
                    }
                    else
                    {
                        //マネージャーだけ成長した場合
                        managerLvUpFlag = 1;
                    }
                }
            }
        }
        //成長器具破損表示(全体表示中では器具破損は非表示)
        if (SaveOut == true)
        {
            if (trainingEndData.results.break_machines != null)
            {
                for (int i = 0; i < trainingEndData.results.break_machines.Length; i++)
                {
                    // Broken machine ids are appended to lostKizaiStr as " 器具<id>,". This method
                    // does not reset that string.
                    cGlobalData.lostKizaiStr += " 器具" + trainingEndData.results.break_machines[i].machine_id + ",";
                }
            }
        }
        if (pResultScroll != null)
        {
            // The scroll view starts at the top (normalized 1.0).
            pResultScroll.verticalNormalizedPosition = 1.0f;
        }
        // dimax is how many rows fit: screen height minus 160 scaled, divided by 140 scaled. For
        // example, a height of 1080 at scale 1 gives (1080 - 160) / 140 = 6.57, so 6; seven or
        // more grown players make the list elastic, and fewer keep it clamped.
        float di = Screen.height;
        di -= 160.0f * cCanvasSystem.GetCanvasScale();
        int dimax = (int)(di / (140.0f * cCanvasSystem.GetCanvasScale()));

        if (iResult > dimax)
        {
            if (pResultScroll != null)
            {
                pResultScroll.movementType = ScrollRect.MovementType.Elastic;
            }
        }
        else
        {
            if (pResultScroll != null)
            {
                pResultScroll.movementType = ScrollRect.MovementType.Clamped;
            }
        }

        // Resets the result popup to its common layout: the shade is hidden and set to 50% black,
        // the common buttons are shown and the Adv buttons hidden.
        if (pShadowAdv != null)
        {
            pShadowAdv.SetActive(false);
            Image sImg = pShadowAdv.GetComponent<Image>();
            if (sImg != null)
            {
                sImg.color = new Color(0, 0, 0, 0.5f);
            }
        }

        if (pResultButton != null)
        {
            pResultButton.SetActive(true);
        }

        if (pResultButtonAdv != null)
        {
            pResultButtonAdv.SetActive(false);
        }

        // Before TUTORIAL_RENSHU_RESULT_END the count is at least 1, so OnTrainingResultCheck
        // takes its player panel branch during the tutorial.
        if (cGlobalData.tutorialId < cGlobalData.TUTORIAL_RENSHU_RESULT_END)
        {
            if (iResult <= 0)
            {
                iResult = 1;
            }
        }

        if (iResult > 0)
        {
            if (thisObject != null)
            {
                thisObject.SetActive(false);
            }
        }
        // The training item bonus is reset after each result.
        cGlobalData.itemEffectTrainingHosei = 0;

        return iResult;
    }
    /// <summary>
    /// 成長手帳チェック
    /// クラブトレーニング終了処理内の間に戻す
    /// </summary>
    private void CheckBreakLvUp(cCharactorData.Parameta para)
    {
        //キャラの重複した器官持ちは発生しないので、
        //消化する器官システムから、器官重複の判定は削除するが、念の為残しておく
        int[] blockTyep = new int[3];
        int[] blockLv = new int[3];
        //blockType
        blockTyep[0] = para.typeblk1;
        blockTyep[1] = para.typeblk2;
        blockTyep[2] = para.typeblk3;
        //blockLv
        blockLv[0] = para.lvblk1;
        blockLv[1] = para.lvblk2;
        blockLv[2] = para.lvblk3;

        //器官開始をチェックする
        int nLv = para.GetNowBrk() / 1000;
        // Break blocks open one per 1000 of GetNowBrk, and cntMax is the number of levels owed.
        // For example, GetNowBrk 5500 gives 5; levels 1,0,0 sum to 1, so 4 levels are added.
        int nCnt = blockLv[0] + blockLv[1] + blockLv[2];

        if (nLv > nCnt)
        {
            //1000ごとに器官開始
            int cntMax = nLv - nCnt;

            //投球手取得
            int pitchHand = para.pittingdominant;

            //初めだけは、器官はかならず開始片方
            if (blockTyep[0] == 0)  //未開始なら
            {
                // An unopened first slot takes the first owed level and gets its type from
                // GetBreakLottery.
                if (cntMax >= 1)
                {
                    blockTyep[0] = GetBreakLottery(pitchHand);
                    blockLv[0] = 1;  //1スタート
                    cntMax--;
                }
            }

            //Lvが４以下の場合はLv4まで優先的に器官を開始
            for (; blockLv[0] < 4; cntMax--)
            {
                // The first slot is raised to 4 before any other slot. Continuing the example,
                // levels 1,0,0 with 4 owed become 4,0,0 with 1 owed.
                if (cntMax < 1)
                {
                    break;
                }
                blockLv[0] += 1;
            }

            //1Lvか2Lvをランダム
            int[] TYPESET = new int[3];
            //最大値になるまで成長Loop
            while (cntMax >= 1)
            {

                // Once the total would reach 10, any slot below 9 may be chosen at random, and a
                // roll of the third slot goes to the second while the second has no type yet.
                // Below that total, a first slot at 9 sends the level to the second slot;
                // otherwise a coin flip picks the first or the second.
                if (blockLv[0] + blockLv[1] + blockLv[2] + 1 >= 10)
                {
                    //残り成長値で、上げられるパラメータをチェック
                    TYPESET[0] = 0;
                    TYPESET[1] = 0;
                    TYPESET[2] = 0;
                    int MAXTYPESET = 0;
                    if (blockLv[0] < 9)
                    {
                        TYPESET[MAXTYPESET] = 1;
                        MAXTYPESET++;
                    }
                    if (blockLv[1] < 9)
                    {
                        TYPESET[MAXTYPESET] = 2;
                        MAXTYPESET++;
                    }
                    if (blockLv[2] < 9)
                    {
                        TYPESET[MAXTYPESET] = 3;
                        MAXTYPESET++;
                    }
                    int chk = 0;
                    if (MAXTYPESET > 1)
                    {
                        chk = UnityEngine.Random.Range(0, MAXTYPESET);
                        //器官追加している時は、追加した器官を優先的に成長させる
                        if ((TYPESET[chk] == 3) && (blockTyep[1] == 0))
                        {
                            // Moves the choice to the second slot only if that slot is still below
                            // 9 and so appears in TYPESET.
                            for (int i = 0; i < TYPESET.Length; i++)
                            {
                                if (TYPESET[i] == 2)
                                {
                                    chk = i;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        chk = 0;
                    }
                    // A slot gets its type on its first level through BreakTypeSet, so its type
                    // differs from the types of the earlier slots.
                    if (TYPESET[chk] == 1)
                    {
                        blockLv[0] += 1;
                    }
                    if (TYPESET[chk] == 2)
                    {
                        if (blockTyep[1] == 0)
                        {
                            BreakTypeSet(1, pitchHand, blockTyep);
                        }
                        blockLv[1] += 1;
                    }
                    if (TYPESET[chk] == 3)
                    {
                        if (blockTyep[2] == 0)
                        {
                            BreakTypeSet(2, pitchHand, blockTyep);
                        }
                        blockLv[2] += 1;
                    }
                }
                else
                {
                    //後から追加した器官を成長優先する
                    if (blockLv[0] >= 9)
                    {
                        if (blockTyep[1] == 0)
                        {
                            BreakTypeSet(1, pitchHand, blockTyep);
                        }
                        blockLv[1] += 1;
                    }
                    else
                    {
                        int chk = UnityEngine.Random.Range(0, 2);
                        if (chk == 0)
                        {
                            if (blockTyep[1] == 0)
                            {
                                BreakTypeSet(1, pitchHand, blockTyep);
                            }
                            blockLv[1] += 1;
                        }
                        else
                        {
                            blockLv[0] += 1;
                        }
                    }
                }
                cntMax--;

                // Stops early once all three slots reach 9, even if levels are still owed.
                if (blockLv[0] >= 9 && blockLv[1] >= 9 && blockLv[2] >= 9)
                {
                    break;
                }
            }

            // All three slots are written back together.
            para.UpdateBreakState(0, blockTyep[0], blockLv[0]);
            para.UpdateBreakState(1, blockTyep[1], blockLv[1]);
            para.UpdateBreakState(2, blockTyep[2], blockLv[2]);

        }
    }
    /// <summary>
    /// 器官種別を決定する
    /// </summary>
    private int GetBreakLottery(int pitchHand)
    {
        // Returns one of ten table entries at random: 1 and 2 each 30%, 3 20%, 6 10%, and 4 when
        // pitchHand is 0 (5 otherwise) 10%.
        int[] Tbl;

        if (pitchHand == 0)
        {//右投げ
            Tbl = new int[] { 1, 1, 1, 2, 2, 2, 3, 3, 4, 6 };
        }
        else
        {//左投げ
            Tbl = new int[] { 1, 1, 1, 2, 2, 2, 3, 3, 5, 6 };
        }

        int chk = UnityEngine.Random.Range(0, Tbl.Length);
        return Tbl[chk];
    }
    /// <summary>
    /// 器官種別がBreakTypesに存在するか判定する
    /// </summary>
    private bool CheckBreak(int mode, int _break, int[] blktype)
    {
        //器官種別がblktypeの配列にあるか
        if (mode == 0)
        {
            // Mode n checks slots 0 through n for the given type; any other mode returns false.
            if (blktype[0] == _break)
            {
                return true;
            }
        }
        else if (mode == 1)
        {
            if (blktype[0] == _break)
            {
                return true;
            }
            if (blktype[1] == _break)
            {
                return true;
            }
        }
        else if (mode == 2)
        {
            if (blktype[0] == _break)
            {
                return true;
            }
            if (blktype[1] == _break)
            {
                return true;
            }
            if (blktype[2] == _break)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 器官種別を設定する
    /// </summary>
    private void BreakTypeSet(int mode, int pitchHand, int[] blktype)
    {
        //既存の器官と重複しない種別を決める
        if (mode == 1)
        {
            // Redraws until the type differs from slot 0 (mode 1) or from slots 0 and 1 (mode 2),
            // then stores it in the slot numbered by mode.
            for (; ; )
            {
                //投球手を元にしたレアリティの分布確率で決まる
                int _break = GetBreakLottery(pitchHand);
                if (CheckBreak(0, _break, blktype) == false)
                {
                    blktype[1] = _break;
                    break;
                }
            }
        }

        if (mode == 2)
        {
            for (; ; )
            {
                int _break = GetBreakLottery(pitchHand);
                if (CheckBreak(1, _break, blktype) == false)
                {
                    blktype[2] = _break;
                    break;
                }
            }
        }
    }
    //
    /// <summary>顔画像差し替え用情報：顔画像等（遠景）の画像リストから画像を取得する</summary>
    public Sprite GetPositionPlateList(int index)
    {
        // These four getters return null for a missing array or for an index at or past its end,
        // so callers can pass indexes taken from data.
        if (positionPlateList == null)
        {
            return null;
        }
        if (positionPlateList.Length <= index)
        {
            return null;
        }
        return positionPlateList[index];
    }
    /// <summary>顔画像差し替え用情報：顔画像等（近景）の画像リストから画像を取得する</summary>
    public Sprite GetPositionIconList(int index)
    {
        if (positionIconList == null)
        {
            return null;
        }
        if (positionIconList.Length <= index)
        {
            return null;
        }
        return positionIconList[index];
    }
    /// <summary>顔画像差し替え用情報：顔画像等（後景）の画像リストから画像を取得する</summary>
    public Sprite GetNamePlateList(int index)
    {
        if (namePlateList == null)
        {
            return null;
        }
        if (namePlateList.Length <= index)
        {
            return null;
        }
        return namePlateList[index];
    }
    /// <summary>顔画像差し替え用情報：顔画像等（枠）の画像リストから画像を取得する</summary>
    public Sprite GetGakunenIconList(int index)
    {
        if (gakunenIconList == null)
        {
            return null;
        }
        if (gakunenIconList.Length <= index)
        {
            return null;
        }
        return gakunenIconList[index];
    }
    //
    /// <summary>
    /// 結果選手データを、保存する
    /// リザルトの登録が終わったデータを上書きする
    /// </summary>
    public void OnResultDataSave()
    {
        // Writes cGlobalData's user data after OnDispTrainingResult has applied the results.
        cGlobalData.SaveUserData();
    }
    /// <summary>
    /// トレーニングシーン内のBGMを再生する
    /// </summary>
    public void OnPlayBGM()
    {
        // The BGM is played by the AudioSource's name. The callback records the id and name in
        // cSceneLobby, so the lobby and later calls can see what is playing.
        if (m_AudioBGM != null)
        {
            // 既に同じBGMが鳴っていたら再生しない
            if (cSceneLobby.playBgmName == m_AudioBGM.name)
            {
                return;
            }

            cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main, 0.0f);
            cSystem.AudioMgr.RegisterValue(m_AudioBGM);
            cSystem.AudioMgr.PlayBGM(m_AudioBGM.name,
                                     (int id) =>
                                     {
                                         m_BgmID = id;
                                         cSceneLobby.playBgmId = m_BgmID;
                                         cSceneLobby.playBgmName = m_AudioBGM.name;
                                     });
        }
    }
    /// <summary>
    /// リザルト演出用BGMを再生する
    /// </summary>
    private void PlayBgmLevelup()
    {
        // Picks the level-up music by schedule month: 4..8 BGM_005_loop3, 9..12 BGM_006, 1..3
        // BGM_007. Any other value starts nothing new.
        if ((cGlobalData.scheduleM >= 4) && (cGlobalData.scheduleM <= 8))
        {
            PlayBgm("BGM_005_loop3");
        }
        else if ((cGlobalData.scheduleM >= 9) && (cGlobalData.scheduleM <= 12))
        {
            PlayBgm("BGM_006");
        }
        else if ((cGlobalData.scheduleM >= 1) && (cGlobalData.scheduleM <= 3))
        {
            PlayBgm("BGM_007");
        }
    }
    /// <summary>
    /// 指定したBGMを再生する
    /// </summary>
    /// <param name="bgmName"></param>
    private void PlayBgm(string bgmName)
    {
        cGlobalData.AddDebugStr("TextEvent cSceneLobby.playBgmId:" + cSceneLobby.playBgmId + " m_BgmID:" + m_BgmID);
        // Skips when the same name is already recorded. A negative id from the callback clears the
        // name, so the next call tries again.
        if (cSystem.AudioMgr != null)
        {
            // 既に同じBGMが鳴っていたら再生しない
            if (cSceneLobby.playBgmName == bgmName)
            {
                return;
            }

            string prefabUrl = "Sound/Prefab/" + bgmName;
            cGlobalData.AddDebugStr("PlayEventBgm prefabUrl:" + prefabUrl);
            cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main, 0.0f);
            cSystem.AudioMgr.PlayBGM(prefabUrl,
                                     (int id) =>
                                     {
                                         m_BgmID = id;
                                         cSceneLobby.playBgmId = m_BgmID;
                                         cSceneLobby.playBgmName = bgmName;
                                         if (cSceneLobby.playBgmId < 0)
                                         {
                                             cGlobalData.AddDebugStr("PlayEventBgm ERROR playBgmName:" + cSceneLobby.playBgmName);
                                             cSceneLobby.playBgmName = string.Empty;
                                         }
                                     }
                                     );
        }
    }
    /////////////////////////////////
    //キャラ選択情報をCharaVoiceSelectから得る
    /////////////////////////////////
    /// <summary>
    /// [セットアップ]今回選択したマネージャーキャラの情報を取得する
    /// </summary>
    public void OnDispManagerIcon()
    {
        // Shows the icon only when an event was rolled and its icon roll passed; it then publishes
        // the event name and sets eventAnimeFlg to 2. A rolled event without the icon just clears
        // the local name.
        if (eventAnimeFlg == 1)
        {
            if (eventHasseiFlg == 1)
            {
                eventIconManeObj.SetActive(true);
                localEventName = cGlobalData.randomEventName;
                cGlobalData.eventName = localEventName;
                eventAnimeFlg = 2;
            }
            else
            {
                localEventName = string.Empty;
            }
        }
    }
    /////////////////////////////////
    //終了時のスキップ処理
    /////////////////////////////////
    public void OnEndMessageTouch()
    {
        // Both flags must be set. Clearing endFlg first makes TRANSITION fire only once, whether
        // it comes from a tap or from the auto advance.
        if ((endFlg == true) && (connectSuccessFlg == true))
        {
            endFlg = false;
            if (trainingFSM != null)
            {
                trainingFSM.SendEvent("TRANSITION");
            }
            connectSuccessFlg = false;
            connectNextCnt = 0;
        }
    }
    /////////////////////////////////
    //掛け声API演出
    /////////////////////////////////
    /// <summary>
    /// レギュラー・二軍の掛け声をランダムで再生する
    /// </summary>
    public void PlayTrainingFukeiVoice()
    {
        // Picks a voice path by an index from cSystem.GetRandom(0, voiceBase - 1), sets the voice
        // volume to 0.4 for the Play call, then draws the next gap and restores the saved volume.
        int voiceBase = 34;
        string[] playSoundFukei = new string[] {
            "Sound/Prefab/Voice_052","Sound/Prefab/Voice_053","Sound/Prefab/Voice_054","Sound/Prefab/Voice_055","Sound/Prefab/Voice_056","Sound/Prefab/Voice_057","Sound/Prefab/Voice_058","Sound/Prefab/Voice_059","Sound/Prefab/Voice_060","Sound/Prefab/Voice_061",
            "Sound/Prefab/Voice_062","Sound/Prefab/Voice_063","Sound/Prefab/Voice_064","Sound/Prefab/Voice_065","Sound/Prefab/Voice_066","Sound/Prefab/Voice_067","Sound/Prefab/Voice_068","Sound/Prefab/Voice_086","Sound/Prefab/Voice_087","Sound/Prefab/Voice_088",
            "Sound/Prefab/Voice_089","Sound/Prefab/Voice_090","Sound/Prefab/Voice_091","Sound/Prefab/Voice_092","Sound/Prefab/Voice_093","Sound/Prefab/Voice_094","Sound/Prefab/Voice_095","Sound/Prefab/Voice_096","Sound/Prefab/Voice_097","Sound/Prefab/Voice_098",
            "Sound/Prefab/Voice_099","Sound/Prefab/Voice_100","Sound/Prefab/Voice_101","Sound/Prefab/Voice_102"
        };
        int rnd = cSystem.GetRandom(0, voiceBase - 1);
        float nowVol = cSystem.AudioMgr.m_fVoiceVolume;
        cSystem.AudioMgr.SetVolume(cAudioManager.eSoundType.Voice, 0.4f);
        cSystem.AudioMgr.Play(playSoundFukei[rnd], cAudioManager.eSoundType.Voice, 0.0f);
        //次のボイス出力時間を設定
        trainingVoiceWait = cSystem.GetRandom(TRAINING_VOICE_RANDAM_MIN, TRAINING_VOICE_RANDAM_MAX);
        //ボリューム値を戻しておく
        cSystem.AudioMgr.SetVolume(cAudioManager.eSoundType.Voice, nowVol);
    }
    /// <summary>
    /// 通知処理
    /// </summary>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only cServerConnectManager notifications are handled. Argument[0] holds the connect type
        // and Argument[1] the reply payload.
        if ((subject) && (subject.SubjectData != null) && (subject is cServerConnectManager))
        {
            for (int i = 0; i < subject.SubjectData.Count(); i++)
            {
                switch (subject.SubjectData[i].Command)
                {
                    case telvarenDefine.eSendType.ConnectFinished:
                        {
                            cServerConnectManager.eConnectType type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            bool isConnect = (bool)subject.SubjectData[i].Argument[2];
                            switch (type)
                            {
                                case cServerConnectManager.eConnectType.ClubTrainingStart:
                                    trainingStartData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveClubTrainingStart;
                                    ClubTrainingStartSuccess();
                                    break;
                                case cServerConnectManager.eConnectType.ClubTrainingEnd:
                                    trainingEndData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveClubTrainingEnd;
                                    ClubTrainingEndSuccess();
                                    break;
                                case cServerConnectManager.eConnectType.ClubDataSave:
                                    {
                                        // trainingSinkouFlag tells which save this was: 1 before
                                        // start, 2 after end. Any other value is ignored.
                                        if (cGlobalData.trainingSinkouFlag == 1)
                                        {	// 練習開始前の保存成功
                                            ClubTrainingBeforeSaveSuccess();
                                        }
                                        else if (cGlobalData.trainingSinkouFlag == 2)
                                        {	// 練習終了後の保存成功
                                            ClubTrainingAfterSaveSuccess();
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    case telvarenDefine.eSendType.ConnectError:
                    case telvarenDefine.eSendType.ServerError:
                        {
                            // Errors go to the matching Error method. The save error methods do
                            // nothing further.
                            cServerConnectManager.eConnectType type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            switch (type)
                            {
                                case cServerConnectManager.eConnectType.ClubTrainingStart:
                                    ClubTrainingStartError();
                                    break;
                                case cServerConnectManager.eConnectType.ClubTrainingEnd:
                                    ClubTrainingEndError();
                                    break;
                                case cServerConnectManager.eConnectType.ClubDataSave:
                                    if (cGlobalData.trainingSinkouFlag == 1)
                                    {	// 練習開始前の保存失敗
                                        ClubTrainingBeforeSaveError();
                                    }
                                    else if (cGlobalData.trainingSinkouFlag == 2)
                                    {	// 練習終了後の保存失敗
                                        ClubTrainingAfterSaveError();
                                    }
                                    break;
                            }
                        }
                        break;
                }
            }
        }

		// The shared connect error check runs after handling. If it fails, the method returns
		// false without calling the base.
		if( !telvarenUtility.CheckNotifyConnectError( subject, null, false, null, null ) ) {
			return false;
		}

		return base.Notify( subject );
	}
}
