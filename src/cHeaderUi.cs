/*
 * Drives the header bar at the top of several screens. It fills the school name, rank, level,
 * year, experience, KP, BP, money and diamond displays from cSystem.PrefMgr.UserData, and switches
 * which header parts are visible on each screen. Init and its InitSougou, InitShop and InitGacha
 * variants set the fixed values, while Update runs every frame to slide the event name in and to
 * regenerate KP and BP over time. KP timing uses the static kpTimeCheck, seeded by KpTimeInit and
 * advanced by UpdateKp; BP timing uses static fields seeded by BpTimeInit and read by UpdateBp, so
 * both timers outlive any one header instance. Screen code picks the layout with the OnUI...Mode
 * and OnDispUI... methods and can plug in a help-button handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Library.Common;

public class cHeaderUi : MonoBehaviour
{
	public const float KPKAIFUKU_TIME = 600.0f;         //通常練習の回復実行インターバル(現状１０分間隔)
    public const float BPKAIFUKU_TIME = 1800.0f;
	
	[SerializeField]
	private Text schoolText;

	[SerializeField]
	private Sprite[] rankImgList;
	
	[SerializeField]
	private Image schoolRankImg;
	
	[SerializeField]
	private Text levelText;

    [SerializeField]
    private Text nenText;

    [SerializeField]
    private Text tukishuText;
    
	[SerializeField]
	private Image expGaugeImg;
	
	[SerializeField]
	private Text expText;

	[SerializeField]
	private Image kpGaugeImg;
	
	[SerializeField]
	private Text kpTimeText;

	[SerializeField]
	private Text kpText;

    [SerializeField]
    private Text moneyText;

    /// <summary>
    /// Slide state of the event name banner: 1 while Update moves it left, 0 once it rests;
    /// eventNamePosX holds its current local x.
    /// </summary>
    private int eventNameFlg;
    private float eventNamePosX;
    [SerializeField]
    private GameObject eventNameTextBase;
    [SerializeField]
    private Text eventNameText;

    /// <summary>
    /// OnStartHikari restarts only the first two entries, half a cycle apart.
    /// </summary>
    [SerializeField]
    private GameObject[] hikariObj;

	/// <summary>
	/// Static so KP timing survives this header being destroyed and recreated: it holds the
	/// cRealTime.Time at which the current KP interval began, and 0 means unset, so UpdateKp
	/// reseeds it from the saved KpTime.
	/// </summary>
	private static float kpTimeCheck;
    private static float bpTimeCheck;

    /// <summary>
    /// The mode methods toggle index 0 and index 1 opposite each other, and every index from 2 up
    /// follows index 0; they read [0] and [1] directly, so the array needs at least two entries.
    /// </summary>
    [SerializeField]
    private GameObject[] ActiveChangeObj;

    [SerializeField]
    private GameObject daiyaObj;

    [SerializeField]
    private GameObject[] daiyaHikariObj;

    [SerializeField]
    private Text daiyaText;
    
    [SerializeField]
    private GameObject daiyaShopObj;
    
    [SerializeField]
    private Text daiyaShopText;
    
    [SerializeField]
    private GameObject bpObj;
    [SerializeField]
    private GameObject[] bpIconObjList;
    [SerializeField]
    private GameObject bpInfoObj;
    [SerializeField]
    private Text bpInfoText;
    /// <summary>
    /// When true, UpdateBp shows the time until BP is full while BP is below its maximum.
    /// </summary>
    private bool bpInfoDispFlg;

    [SerializeField]
    private GameObject expInfoObj;
    [SerializeField]
    private Text expInfoText;
    private bool expInfoDispFlg;

    [Header("上部UIのメインのオブジェクト")]
    [SerializeField]
    private GameObject mainObj;
    [Header("上部UIのバックボタン")]
    [SerializeField]
    private GameObject backObj;
    private cButtonTouchEffect backButton;
    /// <summary>
    /// Fetches the button component on first use and caches it; stays null, and the setters do
    /// nothing, when backObj is unassigned.
    /// </summary>
    private cButtonTouchEffect pBackButton
    {
        get
        {
            if (backButton == null && backObj != null)
            {
                backButton = backObj.GetComponent<cButtonTouchEffect>();
            }
            return backButton;
        }
    }

    [SerializeField]
    [Header("上部UIのヘルプボタン")]
    private GameObject helpObj;
    private cButtonTouchEffect helpButton;
    /// <summary>
    /// Same lazy lookup as pBackButton, for the help button.
    /// </summary>
    private cButtonTouchEffect pHelpButton
    {
        get
        {
            if (helpButton == null && helpObj != null)
            {
                helpButton = helpObj.GetComponent<cButtonTouchEffect>();
            }
            return helpButton;
        }
    }

    [Header("総合メニュー画面で表示する上部UIのオブジェクト")]
    [SerializeField]
    private GameObject sougouModeObj;

    [Header("甲子園画面で表示する上部UIのオブジェクト")]
    [SerializeField]
    private GameObject kousienModeObj;

    [Header("ショップ画面やガチャ画面で表示する上部UIのオブジェクト")]
    [SerializeField]
    private GameObject shopModeObj;

    public delegate void CallBackHelpButton();
	/// <summary>
	/// Invoked by OnHelpButtonPush; set by SetHelpButtonAction and cleared by OnResetHelpButton.
	/// </summary>
	private CallBackHelpButton  callbackHelp;
    ////////////////////////////////////////////////////////////
    private const int RECOVERY_BP_MINUTES = 30; // 1BP回復にかかる分数
    private const int BP_MAX = 5; // BPの最大値
    private static bool m_IsUpdateBP = false; // BPを回復するか
    private static DateTime m_BPLastUpdateTime = DateTime.MinValue; // ログイン時の日付（BPを回復した時点の時間）
    /// <summary>
    /// Time.realtimeSinceStartup of the last BP check; UpdateBp waits until at least one second has
    /// passed since it.
    /// </summary>
    private static float m_BPCheckTime;
    ////////////////////////////////////////////////////////////

	void Awake()
	{
    }

	/**
	 *	@brief 更新
	 *	@param なし
	 */
	void Update()
	{
        // At the high-speed frame rate the header freezes: no banner slide and no KP or BP
        // regeneration happen until the rate changes.
        if (cSystem.SceneCtrl.GetFrameRate() == telvarenDefine.HI_SPEED_FPS) {
            return;
        }
        if (eventNameFlg == 1)
        {
            // The step is fixed per frame, not per second: starting from 1280, a step of 640/15 ≈
            // 42.67 brings x to 0 after about 30 frames, and the clamp below snaps it to exactly 0
            // and stops the slide.
            eventNamePosX -= 640.0f / 15;
            if (eventNamePosX <= 0)
            {
                eventNamePosX = 0;
                eventNameFlg = 0;
            }

            if (eventNameTextBase != null)
            {
                Vector3 pos = eventNameTextBase.transform.localPosition;
                pos.x = eventNamePosX;
                eventNameTextBase.transform.localPosition = pos;
            }
        }

        // Both run each frame, so the countdown text and gauges stay live even when no screen
        // calls them.
        UpdateKp();
        UpdateBp();
    }
    
    private void OnEnable()
    {
        // Restarts the glow animations each time the header becomes active, so their phase offset
        // is restored.
        OnStartHikari();
    }

	/**
	 *	@brief 初期化
	 *	@param なし
	 */
	public void Init()
	{
        // Without user data nothing can be shown, so the method stops before touching any widget
        // and leaves them as they were.
        if (cSystem.PrefMgr == null)
        {
            Debug.LogError("cSystem.PrefMgr == null");
            return;
        }
        if (cSystem.PrefMgr.UserData == null)
        {
            Debug.LogError("cSystem.PrefMgr.UserData == null");
            return;
        }
        // Called before any user field is read, so everything shown below reflects that update.
        cSystem.PrefMgr.UserData.UpdateData();

        if(schoolText!=null){
			schoolText.text = cSystem.PrefMgr.UserData.Sname;
		}

		// The bound check keeps the sprite index inside the array; a rank at or past its length
		// leaves the current sprite in place.
		if(rankImgList!=null && cSystem.PrefMgr.UserData.Rank < rankImgList.Length){
			if(schoolRankImg!=null){
				schoolRankImg.sprite = rankImgList[(int)cSystem.PrefMgr.UserData.Rank];
			}
		}
		
		if(levelText!=null){
			levelText.text = "Lv. " + cSystem.PrefMgr.UserData.Level;
		}

        UpdateNenText();
		
		int   userExp = cSystem.PrefMgr.UserData.Exp;
		int max_exp   = cSystem.PrefMgr.UserData.MaxExp;
		// A negative maximum shows "---" instead of numbers.
		if (max_exp < 0) {
			if(expText!=null){
				expText.text = "---";
			}
		} else if(expText!=null){
			expText.text = "" + userExp + "/" + max_exp;
		}
		
		if(expGaugeImg!=null){
			float   val;
			
			// Ratio for the fill, clamped to 1 so experience above the maximum shows a full gauge;
			// for example, 150/200 gives 0.75.
			val = (float)userExp / ((float)max_exp * 1.0f);
			if (val >= 1.0f) {
				val = 1.0f;
			}
			
			expGaugeImg.fillAmount = val;
		}

		UpdateKp();
		
        cSystem.PrefMgr.UserData.UpdateCureKpNotifySetting();

        if (moneyText != null) {
                // "#,0" inserts group separators, so 1234567 becomes "1,234,567" in a culture
                // using commas.
                moneyText.text = cSystem.PrefMgr.UserData.Money.ToString("#,0");
        }

        InitEventName();

        // Init hides the BP row, both info popups and the diamond panels; the screen-specific Init
        // variants call Init first and then re-show what they need, so that order must be kept.
        if (bpObj != null) {
            bpObj.SetActive(false);
        }
        bpInfoDispFlg = false;
        expInfoDispFlg = false;
        if (bpInfoObj != null) {
            bpInfoObj.SetActive(false);
        }
        if (expInfoObj != null) {
            expInfoObj.SetActive(false);
        }
        if (daiyaObj != null) {
            daiyaObj.SetActive(false);
            if (daiyaText != null) {
                daiyaText.text = cSystem.PrefMgr.UserData.Daiya.ToString("#,0");
            }
        }
        if (daiyaShopObj != null) {
            daiyaShopObj.SetActive(false);
            if (daiyaShopText != null) {
                daiyaShopText.text = cSystem.PrefMgr.UserData.Daiya.ToString("#,0");
            }
        }
    }

    /// <summary>
    /// Back and help are disabled together while tutorialId is below TUTORIAL_FINISH, and enabled
    /// once it reaches it.
    /// </summary>
    public void ButtonTutorialSet() {
        // チュートリアルじゃないなら無条件でバックボタンを使えるようにする
        if (cGlobalData.tutorialId < cGlobalData.TUTORIAL_FINISH) {
            SetBackHelpUseFlg(false);
        } else {
            SetBackHelpUseFlg(true);
        }
    }

    public void SetBackButtonUse(bool set_use)
    {
        if (pBackButton != null)
        {
            pBackButton.OnSetUseFlg(set_use);
        }
    }
    
    public void SetBackButtonShow(bool set_show)
    {
        if (pBackButton != null)
        {
			pBackButton.SafeSetActivate(set_show);
        }
    }

    public void SetHelpButtonUse(bool set_use)
    {
        if (pHelpButton != null)
        {
            pHelpButton.OnSetUseFlg(set_use);
        }
    }

    /// <summary>
    /// Menu-screen header: runs Init, then turns back on the BP row, the BP icons, the BP countdown
    /// flag and the diamond panel that Init hid.
    /// </summary>
    public void InitSougou()
    {
        Init();
        // Init already returns early in these cases; these checks keep the rest of this method
        // from running on missing data.
        if (cSystem.PrefMgr == null)
        {
            Debug.Log("InitSougou cSystem.PrefMgr == null");
            return;
        }
        if (cSystem.PrefMgr.UserData == null)
        {
            Debug.Log("InitSougou cSystem.PrefMgr.UserData == null");
            return;
        }

        if (bpObj != null) {
            bpObj.SetActive(true);
        }

        int bp_lp;
        if (bpIconObjList != null) {
            for (bp_lp = 0; bp_lp < bpIconObjList.Length; bp_lp++) {
                // Icon i is lit when Bp exceeds i, so Bp 3 with five icons lights indexes 0 to 2.
                if (cSystem.PrefMgr.UserData.Bp > bp_lp)
                {
                    bpIconObjList[bp_lp].SetActive(true);
                }
                else
                {
                    bpIconObjList[bp_lp].SetActive(false);
                }
            }
        }
        // The flag is set while bpInfoObj stays hidden; UpdateBp shows it on its next check if BP
        // is below the maximum.
        bpInfoDispFlg = true;
        expInfoDispFlg = false;
        if (bpInfoObj != null) {
            bpInfoObj.SetActive(false);
        }
        if (expInfoObj != null) {
            expInfoObj.SetActive(false);
        }

        int user_exp = 0;
        int max_exp = 0;
        if ((cSystem.PrefMgr != null) && (cSystem.PrefMgr.UserData != null)) 
        {
            user_exp = cSystem.PrefMgr.UserData.Exp;
            max_exp  = cSystem.PrefMgr.UserData.MaxExp;
        }
        // Unlike Init, a zero maximum also shows "---" here.
        if (max_exp <= 0) {
            if (expInfoText != null) {
                expInfoText.text = "---";
            }
        } else if (expInfoText != null) {
            expInfoText.text = "" + user_exp + "/" + max_exp;
        }

        if (daiyaObj != null) {
            daiyaObj.SetActive(true);
        }
    }

    /// <summary>
    /// Shop header: back button only, with the diamond panel anchored at (0,0); Init runs first
    /// because it hides that panel.
    /// </summary>
    public void InitShop()
    {
        Init();

        OnUIShopMode();
        OnDispUIBackOnly();

        if (daiyaShopObj != null) {
			daiyaShopObj.GetComponent<RectTransform>().SetAnchoredPosition(0, 0);
            daiyaShopObj.SetActive(true);

            // The glow is restarted after activation so both lights start from their offset
            // phases.
            OnStartHikari();
        }
    }
    
    /// <summary>
    /// Gacha header: back and help buttons, with the diamond panel anchored at (-13,9) instead of
    /// the shop's (0,0).
    /// </summary>
    public void InitGacha()
    {
        Init();
        
        OnUIGachaMode();
        OnDispUIBackAndHelp();
        
        if (daiyaShopObj != null) {
			daiyaShopObj.GetComponent<RectTransform>().SetAnchoredPosition(-13, 9);
            daiyaShopObj.SetActive(true);
            
            OnStartHikari();
        }
    }

    public void UpdateNenText()
    {
        if (nenText != null) {
            // The year is clamped to 0..9999999 before formatting, so a negative schedule year
            // shows as year 0.
            int setNen = cGlobalData.scheduleY;
            if (setNen < 0) setNen = 0;
            if (setNen > 9999999) setNen = 9999999;
            nenText.text = ("創部" + setNen.ToString() + "年目");
        }
        // Month and week are refreshed together with the year.
        UpdateTukiShu();
    }
    
    public void UpdateTukiShu()
    {
        if (tukishuText != null)
        {
            tukishuText.text = ("" + cGlobalData.scheduleM + "月" + cGlobalData.scheduleW + "週目");
        }
    }
    
    public void SetEventName(string set_str)
    {
        if (eventNameText != null) {
            eventNameText.text = set_str;
        }
    }
    
    /// <summary>
    /// Parks the banner at x = 1280 without starting the slide; PlayEventName uses the same start
    /// point but sets the flag so Update moves it to 0.
    /// </summary>
    public void InitEventName()
    {
        eventNameFlg = 0;
        eventNamePosX = 1280.0f;
        if (eventNameTextBase != null) {
            Vector3 pos = eventNameTextBase.transform.localPosition;
            pos.x = eventNamePosX;
            eventNameTextBase.transform.localPosition = pos;
        }
    }

    public void PlayEventName()
    {
        // Restarts from 1280 even if a slide is already under way.
        eventNameFlg = 1;
        eventNamePosX = 1280.0f;
        if (eventNameTextBase != null) {
            Vector3 pos = eventNameTextBase.transform.localPosition;
            pos.x = eventNamePosX;
            eventNameTextBase.transform.localPosition = pos;
        }
    }
    
    public void OnStartHikari()
    {
        // Needs at least two entries; indexes 0 and 1 are played at normalized times 0 and 0.5 of
        // their current state, so the two lights pulse half a cycle apart.
        if (hikariObj != null && hikariObj.Length >= 2) {
            for(int i=0; i<2; i++) {
                Animator anim = hikariObj[i].GetComponent<Animator>();
                if (anim != null) {
                    AnimatorStateInfo animInfo = anim.GetCurrentAnimatorStateInfo(0);
                    
                    anim.Play(animInfo.fullPathHash , 0 , 0.5f*(i%2));
                }
            }
        }
        if (daiyaHikariObj != null && daiyaHikariObj.Length >= 2) {
            // When there are at least two entries, every diamond glow is replayed, with even
            // indexes at 0 and odd indexes at 0.5.
            for (int i = 0; i < daiyaHikariObj.Length; i++) {
                Animator anim = daiyaHikariObj[i].GetComponent<Animator>();
                if (anim != null) {
                    AnimatorStateInfo animInfo = anim.GetCurrentAnimatorStateInfo(0);

                    anim.Play(animInfo.fullPathHash, 0, 0.5f * (i % 2));
                }
            }
        }
    }

	/// <summary>
	/// Catches KP up for the server time that passed since lastupdatetime, and seeds kpTimeCheck so
	/// UpdateKp continues the interval that was in progress.
	/// </summary>
	public static void KpTimeInit(DateTime lastupdatetime)
	{
		float nowtime = 0;
		TimeSpan onesec = cSystem.GetServerDate() - lastupdatetime;
		// Gaps of 8 days or more are capped at 600 × 8 × 24 × 6 = 691,200 seconds, which is
		// exactly 8 days.
		if (onesec.TotalDays >= 8) {
			nowtime = KPKAIFUKU_TIME * 8 * 24 * 6;
		} else {
			nowtime = (float)onesec.TotalSeconds;
		}

		// Backdating the start by the elapsed time makes cRealTime.Time - kpTimeCheck equal the
		// elapsed seconds.
		kpTimeCheck = cRealTime.Time - nowtime;

		if(nowtime >= KPKAIFUKU_TIME) {
			// Whole intervals become KP and the remainder stays as progress: 1,500 seconds gives 2
			// KP with 300 seconds carried, so the next point comes 300 seconds later.
			int kaifuku = (int)(nowtime/KPKAIFUKU_TIME);
			nowtime -= kaifuku * KPKAIFUKU_TIME;
            kpTimeCheck = cRealTime.Time - nowtime;
            // Recovered KP is capped at the room left below MaxKp; when KP is already at or above
            // MaxKp nothing is added, but the remainder is still stored below.
            if (cSystem.PrefMgr.UserData.MaxKp > cSystem.PrefMgr.UserData.Kp) {
                if (kaifuku > cSystem.PrefMgr.UserData.MaxKp - cSystem.PrefMgr.UserData.Kp) {
                    kaifuku = cSystem.PrefMgr.UserData.MaxKp - cSystem.PrefMgr.UserData.Kp;
                }
                cSystem.PrefMgr.UserData.AddKp(kaifuku);
            }
        }

		// Saved progress in whole seconds into the current interval; UpdateKp reads it when
		// kpTimeCheck is 0.
		cSystem.PrefMgr.UserData.KpTime = (int)nowtime;
	}

    /// <summary>
    /// Restores BP on login: a full day or more since lastupdatetime refills BP to UserData.BP_MAX,
    /// otherwise last_bp is kept. lastupdatetime becomes the anchor from which UpdateBp counts
    /// 30-minute steps.
    /// </summary>
    public static void BpTimeInit(DateTime lastupdatetime, int last_bp)
    {
        m_BPLastUpdateTime = lastupdatetime;

        TimeSpan diff = cSystem.GetServerDate() - lastupdatetime;
        // 一日以上経っていたらBPを最大に戻す
        if (diff.TotalDays >= 1)
        {
            cSystem.PrefMgr.UserData.Bp = cSystem.PrefMgr.UserData.BP_MAX;
        }
        else
        {
            cSystem.PrefMgr.UserData.Bp = last_bp;
        }
        // With UpdateBp's one-second gap test against the time set below, the first check runs
        // once realtimeSinceStartup is at least two seconds past this call.
        m_IsUpdateBP = true;
        // 1秒後からチェック開始
        m_BPCheckTime = Time.realtimeSinceStartup + 1.0f;
    }

    /// <summary>
    /// Regenerates one KP per 600 seconds of cRealTime.Time and redraws the countdown, the count
    /// and the gauge; with no user data it draws 0/1 and 00:00.
    /// </summary>
    public void UpdateKp()
    {
        int   userKp = 0;
        int   maxKp  = 0;
        if ((cSystem.PrefMgr != null) && (cSystem.PrefMgr.UserData != null)) {
            userKp = cSystem.PrefMgr.UserData.Kp;
            maxKp  = cSystem.PrefMgr.UserData.MaxKp;
        }
		// Kept at least 1 so the gauge division below never divides by zero.
		if (maxKp <= 0) {
			maxKp = 1;
		}
		
        int   dispTime = 0;
        if ((cSystem.PrefMgr == null) || (cSystem.PrefMgr.UserData == null)) {
            ;
        } else {
            if (userKp < maxKp) {
                // A zero start time means no interval is running, for example after KP was full;
                // this call only seeds it from the saved KpTime, and counting resumes on the next
                // frame.
                if (kpTimeCheck == 0) {
                    kpTimeCheck = cRealTime.Time - cSystem.PrefMgr.UserData.KpTime;
                }
                else {
                    float nowtime = cRealTime.Time - kpTimeCheck;

                    // At most one KP is added per call: with kpTimeCheck 100 and time 750, nowtime
                    // 650 gives 1 KP, 50 seconds carried, kpTimeCheck 700 and a countdown of 550
                    // seconds.
                    if(nowtime >= KPKAIFUKU_TIME) {
                        nowtime -= KPKAIFUKU_TIME;
                        kpTimeCheck = cRealTime.Time - nowtime;
                        
                        // userKp was read before this call, so the text and gauge show the new
                        // point from the next frame on.
                        cSystem.PrefMgr.UserData.AddKp(1);
                    }
                    
                    cSystem.PrefMgr.UserData.KpTime = (int)nowtime;
                    
                    dispTime = (int)(KPKAIFUKU_TIME - nowtime);
                    if (dispTime < 0){
                        dispTime = 0;
                    }
                    if (userKp >= maxKp) {
                        dispTime = 0;
                    }
                }
            } else {
                // At full KP the timer is cleared, so the next drop below the maximum starts a
                // fresh 600-second interval.
                kpTimeCheck = 0;
                cSystem.PrefMgr.UserData.KpTime = 0;
            }
        }
        
        if (kpTimeText != null) {
            // Seconds become mm:ss, so 550 shows as "09:10".
            int nowMin = dispTime/60;
            int nowSec = dispTime%60;
            
            kpTimeText.text = (nowMin.ToString("00")+ ":" + nowSec.ToString("00"));
        }
        
        if (kpText != null) {
            kpText.text = "" + userKp + "/" + maxKp;
        }

        if (kpGaugeImg != null) {
            float   val;
            
            val = (float)userKp / ((float)maxKp * 1.0f);
            if (val >= 1.0f) {
                val = 1.0f;
            }
            
            kpGaugeImg.fillAmount = val;
        }
    }

    /// <summary>
    /// Works only after BpTimeInit has set m_IsUpdateBP; it turns itself off once BP reaches
    /// UserData.BP_MAX, and otherwise checks about once a second.
    /// </summary>
    public void UpdateBp()
    {
        // BPを更新するかどうか
        if (!m_IsUpdateBP)
        {
            return;
        }
        if (cSystem.PrefMgr == null)
        {
            return;
        }
        // BPが最大まで回復したら処理を終了
        if (cSystem.PrefMgr.UserData.Bp >= cSystem.PrefMgr.UserData.BP_MAX)
        {
            if (bpInfoObj != null)
            {
                bpInfoObj.SafeSetActivate(false);
            }
            // Clearing the flag stops all further BP work until BpTimeInit runs again.
            m_IsUpdateBP = false;
            return;
        }
        // チェック時間前ならやめる
        if (Time.realtimeSinceStartup - m_BPCheckTime < 1.0f)
        {
            return;
        }
        m_BPCheckTime = Time.realtimeSinceStartup;
        int current_bp = cSystem.PrefMgr.UserData.Bp;
        int max_bp = cSystem.PrefMgr.UserData.BP_MAX;
        // Elapsed server time since the last point at which BP was credited.
        var diff = cSystem.GetServerDate() - m_BPLastUpdateTime;
        // 差分が30分あったら1BP回復させる
        while (diff.TotalMinutes >= RECOVERY_BP_MINUTES)
        {
            // Each full 30 minutes adds one BP and moves the anchor forward by exactly 30 minutes,
            // so leftover minutes carry over: anchor 10:00, now 11:10 and Bp 2 give Bp 4, anchor
            // 11:00 and 10 minutes left.
            ++current_bp;
            m_BPLastUpdateTime = m_BPLastUpdateTime.AddMinutes(RECOVERY_BP_MINUTES);
            diff = diff.Subtract(new TimeSpan(0, RECOVERY_BP_MINUTES, 0));
            // 現在のBPをセット
            cSystem.PrefMgr.UserData.Bp = current_bp;
            if (bpIconObjList != null)
            {
                for (int i = 0; i < bpIconObjList.Length; ++i)
                {
                    // Icons are refreshed inside the loop so each credited point lights its icon.
                    bpIconObjList[i].SetActive(cSystem.PrefMgr.UserData.Bp > i);
                }
            }
            // 最大になったら設定する
            if (current_bp >= max_bp)
            {
                // Stops at the maximum so extra elapsed time is not turned into BP; the check at
                // the top clears the flag on the next call.
                current_bp = max_bp;
                break;
            }
        }

        if (bpInfoObj != null)
        {
            // 最大じゃなければ回復までを表示する
            if (bpInfoDispFlg && current_bp < max_bp)
            {
                bpInfoObj.SafeSetActivate(true);
                // Time to full is 30 minutes per missing point minus the time already elapsed: one
                // missing point with 10 minutes elapsed shows "20:00で全回復".
                var recovery_max_minute = TimeSpan.FromMinutes(RECOVERY_BP_MINUTES * (max_bp - current_bp));
                // 差分があるので引いておく
                var time = recovery_max_minute.Subtract(diff);
                // Minutes come from the whole TotalMinutes, so a wait over an hour shows as 60 or
                // more minutes, for example "150:00" for five missing points.
                bpInfoText.text = ((int)time.TotalMinutes).ToString("00") + ":" + time.Seconds.ToString("00") + "で全回復";
            }
            else
            {
                bpInfoObj.SafeSetActivate(false);
            }
        }
    }

    /// <summary>
    /// Writes the same formatted diamond count to both the header and shop labels; without user
    /// data both are emptied.
    /// </summary>
    public void UpdateDaiya()
    {
        string daiya_text = string.Empty;
        if (cSystem.PrefMgr != null && cSystem.PrefMgr.UserData != null)
        {
            daiya_text = cSystem.PrefMgr.UserData.Daiya.ToString("#,0");
        }
        if (daiyaText != null)
        {
            daiyaText.text = daiya_text;
        }
        if(daiyaShopText!=null){
            daiyaShopText.text = daiya_text;
        }
    }

    /// <summary>
    /// These four toggles change state only when the flag differs; the BP flag also decides whether
    /// UpdateBp shows the countdown.
    /// </summary>
    public void OnDispBpInfo () {
        if (!bpInfoDispFlg) {
            bpInfoDispFlg = true;
            if (bpInfoObj != null) {
                bpInfoObj.SetActive(true);
            }
        }
    }
    public void OnUnDispBpInfo () {
        if (bpInfoDispFlg) {
            bpInfoDispFlg = false;
            if (bpInfoObj != null) {
                bpInfoObj.SetActive(false);
            }
        }
    }
    public void OnDispExpInfo () {
        if (!expInfoDispFlg) {
            expInfoDispFlg = true;
            if (expInfoObj != null) {
                expInfoObj.SetActive(true);
            }
        }
    }
    public void OnUnDispExpInfo () {
        if (expInfoDispFlg) {
            expInfoDispFlg = false;
            if (expInfoObj != null) {
                expInfoObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Menu layout: index 0 off, index 1 on, the rest off, and only the sougou panel shown, with
    /// its diamond text refreshed first.
    /// </summary>
    public void OnUISougouMainMode()
    {
        if (ActiveChangeObj != null) {
            if (ActiveChangeObj[0] != null) {
                ActiveChangeObj[0].SetActive(false);
            }
            if (ActiveChangeObj[1] != null) {
                ActiveChangeObj[1].SetActive(true);
            }
            for(int i=2; i<ActiveChangeObj.Length; i++) {
                if (ActiveChangeObj[i] != null) {
                    ActiveChangeObj[i].SetActive(false);
                }
            }
        }
        if (kousienModeObj != null) {
            kousienModeObj.SetActive(false);
        }
        if (sougouModeObj != null) {
            UpdateDaiya();
            sougouModeObj.SetActive(true);
        }
        if (shopModeObj != null) {
            shopModeObj.SetActive(false);
        }
    }

    /// <summary>
    /// Same index pattern as OnUISougouMainMode, but shows the kousien panel and also hides both
    /// info popups and clears their flags, so UpdateBp stops showing the countdown.
    /// </summary>
    public void OnUISenshuPelvetorMode()
    {
        if (ActiveChangeObj != null) {
            if (ActiveChangeObj[0] != null) {
                ActiveChangeObj[0].SetActive(false);
            }
            if (ActiveChangeObj[1] != null) {
                ActiveChangeObj[1].SetActive(true);
            }
            for(int i=2; i<ActiveChangeObj.Length; i++) {
                if (ActiveChangeObj[i] != null) {
                    ActiveChangeObj[i].SetActive(false);
                }
            }
        }
        if (kousienModeObj != null) {
            UpdateMoneyText();
            UpdateDaiya();
            kousienModeObj.SetActive(true);
        }
        if (sougouModeObj != null) {
            sougouModeObj.SetActive(false);
        }
        if (shopModeObj != null) {
            shopModeObj.SetActive(false);
        }

        bpInfoDispFlg = false;
        expInfoDispFlg = false;
        if (bpInfoObj != null) {
            bpInfoObj.SetActive(false);
        }
        if (expInfoObj != null) {
            expInfoObj.SetActive(false);
        }
    }

    /// <summary>
    /// Opposite index pattern: index 0 and indexes 2 and up on, index 1 off, with the kousien panel
    /// shown.
    /// </summary>
    public void OnUIGameMainMode()
    {
        if (ActiveChangeObj != null) {
            if (ActiveChangeObj[0] != null) {
                ActiveChangeObj[0].SetActive(true);
            }
            if (ActiveChangeObj[1] != null) {
                ActiveChangeObj[1].SetActive(false);
            }
            for(int i=2; i<ActiveChangeObj.Length; i++) {
                if (ActiveChangeObj[i] != null) {
                    ActiveChangeObj[i].SetActive(true);
                }
            }
        }
        if (kousienModeObj != null) {
            UpdateMoneyText();
            UpdateDaiya();
            kousienModeObj.SetActive(true);
        }
        if (sougouModeObj != null) {
            sougouModeObj.SetActive(false);
        }
        if (shopModeObj != null) {
            shopModeObj.SetActive(false);
        }
   }

    /// <summary>
    /// OnUIShopMode and OnUIGachaMode act the same: only the shop panel is shown, and neither
    /// touches ActiveChangeObj.
    /// </summary>
    public void OnUIShopMode()
    {
        if (kousienModeObj != null) {
            kousienModeObj.SetActive(false);
        }
        if (sougouModeObj != null) {
            sougouModeObj.SetActive(false);
        }
        if (shopModeObj != null) {
            UpdateDaiya();
            shopModeObj.SetActive(true);
        }
    }

    public void OnUIGachaMode()
    {
        if (kousienModeObj != null) {
            kousienModeObj.SetActive(false);
        }
        if (sougouModeObj != null) {
            sougouModeObj.SetActive(false);
        }
        if (shopModeObj != null) {
            UpdateDaiya();
            shopModeObj.SetActive(true);
        }
    }

    /// <summary>
    /// The OnDispUI... methods set mainObj, backObj and helpObj together; the ones that show
    /// mainObj refresh the money and diamond text first, so the panel appears with current values.
    /// </summary>
    public void OnDispUIAll()
    {
        if (mainObj != null) {
            UpdateMoneyText();
            UpdateDaiya();
            mainObj.SetActive(true);
        }
        if (backObj != null) {
            backObj.SetActive(true);
        }
        if (helpObj != null) {
            helpObj.SetActive(true);
        }
    }

    public void OnDispUIMainOnly()
    {
        if (mainObj != null) {
            UpdateMoneyText();
            UpdateDaiya();
            mainObj.SetActive(true);
        }
        if (backObj != null) {
            backObj.SetActive(false);
        }
        if (helpObj != null) {
            helpObj.SetActive(false);
        }
    }

    public void OnDispUIBackOnly()
    {
        if (mainObj != null) {
            mainObj.SetActive(false);
        }
        if (backObj != null) {
            backObj.SetActive(true);
        }
        if (helpObj != null) {
            helpObj.SetActive(false);
        }
    }

    public void OnDispUIHelpOnly()
    {
        if (mainObj != null) {
            mainObj.SetActive(false);
        }
        if (backObj != null) {
            backObj.SetActive(false);
        }
        if (helpObj != null) {
            helpObj.SetActive(true);
        }
    }

    /// <summary>
    /// Hides all three parts without touching the mode panels.
    /// </summary>
    public void OnDispUINone()
    {
        if (mainObj != null) {
            mainObj.SetActive(false);
        }
        if (backObj != null) {
            backObj.SetActive(false);
        }
        if (helpObj != null) {
            helpObj.SetActive(false);
        }
    }

    public void OnDispUIMainAndBack()
    {
        if (mainObj != null) {
            UpdateMoneyText();
            UpdateDaiya();
            mainObj.SetActive(true);
        }
        if (backObj != null) {
            backObj.SetActive(true);
        }
        if (helpObj != null) {
            helpObj.SetActive(false);
        }
    }
    
    public void OnDispUIBackAndHelp()
    {
        if (mainObj != null) {
            mainObj.SetActive(false);
        }
        if (backObj != null) {
            backObj.SetActive(true);
        }
        if (helpObj != null) {
            helpObj.SetActive(true);
        }
    }

    public void OnUnDispShopMode () {
        if (shopModeObj != null) {
            shopModeObj.SetActive(false);
        }
    }

    /// <summary>
    /// Runs the handler set by SetHelpButtonAction; without one it only logs.
    /// </summary>
    public void OnHelpButtonPush()
    {
        if (callbackHelp != null) {
            callbackHelp();
        } else {
            Debug.Log("OnHelpButtonPush :　呼ぶ関数がセットされていません");
        }
    }

    public void OnResetHelpButton()
    {
        callbackHelp = null;
        
        Debug.Log("OnResetHelpButton : ヘルプボタン動作をリセット");
    }

    /// <summary>
    /// Replaces any earlier handler, since only one is held.
    /// </summary>
    public void SetHelpButtonAction(CallBackHelpButton help_cb)
    {
        callbackHelp = help_cb;
        
        Debug.Log("SetHelpButtonAction : ヘルプボタンを押したときの動作をセット");
    }

    /// <summary>
    /// Enables or disables both buttons' touch handling together, without changing whether they are
    /// shown.
    /// </summary>
    public void SetBackHelpUseFlg(bool set_use_flg)
    {
        SetBackButtonUse(set_use_flg);
        SetHelpButtonUse(set_use_flg);
    }

    /// <summary>
    /// Expects cSystem.PrefMgr.UserData to be loaded; the formatting matches Init's money text.
    /// </summary>
    public void UpdateMoneyText()
    {
        if(moneyText!=null){
            moneyText.text = cSystem.PrefMgr.UserData.Money.ToString("#,0");
        }
    }
}
