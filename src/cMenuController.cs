/*
 * Drives the options menu. Each GoTo_ method sends a SWITCH_n event to the menu state machine and
 * records a number in menuMode, and BackToMenuMain sends TRANSITION and resets it to
 * MENU_MODE_TOP. OnBackButtonPush reads menuMode to decide how a back action unwinds, and also
 * forwards TRANSITION or BACK to the lobby state machine. InitData_Option loads the BGM and SE
 * volumes into 0–100 sliders, whose listeners write them back to the audio manager.
 * GoTo_Riyoukiyaku opens a popup, and Update shows a web page in it once the popup has finished
 * opening.
 */
using UnityEngine;
using UnityEngine.UI;

public class cMenuController : MonoBehaviour
{
    [SerializeField]
    private PlayMakerFSM playmakerFSM;

    [SerializeField]
    private PlayMakerFSM lobbyFSM;

    // ポップアップ音量のスライダー群.
    [SerializeField]
    private Slider m_BGMSlider = null;
    [SerializeField]
    private Text m_BGMNumText = null;
    [SerializeField]
    private Slider m_SESlider = null;
    [SerializeField]
    private Text m_SENumText = null;

    // スイッチ
    [SerializeField]
    private GameObject[] m_SwitchObj = null;

    /// <summary>
    /// Switch state: true shows the second object of the pair and hides the first. Awake, OnInit
    /// and InitData_Option set both flags to true.
    /// </summary>
    private bool m_SwitchFlg;

    [SerializeField]
    private GameObject[] m_SwitchObj2 = null;

    private bool m_SwitchFlg2;

    // 親オブジェクト
    [SerializeField]
    private GameObject parentObj = null;

    [SerializeField]
    private Sprite[] sprList = null;

    // 詳細ログインデータの名前
    [SerializeField]
    private Text shousaiName = null;

    // 詳細ログインデータの画像
    [SerializeField]
    private Image shousaiImg = null;



    // 参照
    [SerializeField]
    private cUniformEdit m_UniformCtrl = null;
    /// <summary>
    /// Found by scene path on first use and then cached.
    /// </summary>
    private cUniformEdit pUniformCtrl { get { if (m_UniformCtrl == null) { GameObject obj = GameObject.Find("SceneLobby/Variable/UniformEdit/UniformEditController/UniformEdit"); m_UniformCtrl = obj.GetComponent<cUniformEdit>(); } return m_UniformCtrl; } }

    [SerializeField]
    private RectTransform m_WebViewRect = null;


    [SerializeField]
    private GameObject kiyakuWebViewBaseObj = null;
    [SerializeField]
    private GameObject kiyakuPopupObj = null;
    [SerializeField]
    private cPopupController kiyakuPopupCtrl = null;
    [SerializeField]
    private cWebViewController kiyakuWebViewCtrl = null;




    [Header("甲子園編では非表示にするオブジェクト")]
    [SerializeField]
    private GameObject[] kousienNoneObj = null;

    /// <summary>
    /// menuMode values: 0 is the top screen, 1 to 6 and 8 to 10 match the SWITCH_n events that set
    /// them, and 7 marks the popup opened by GoTo_Riyoukiyaku. Only 0, 6 and 7 are checked, in
    /// OnBackButtonPush.
    /// </summary>
    private readonly int MENU_MODE_TOP = 0;
    private readonly int MENU_MODE_HELP = 2;
    private int menuMode = 0;

    /// <summary>
    /// Volumes as read from the audio manager. The sliders show them times 100, and the slider
    /// handlers divide by 100 when writing back.
    /// </summary>
    private float m_BGMVolumeCache;
    private float m_SEVolumeCache;

    /// <summary>
    /// Reads and writes the MenuType integer in the lobby state machine. If that variable is
    /// absent, get returns 0 and set is ignored. OnInit treats 1 as the mode that hides
    /// kousienNoneObj.
    /// </summary>
    private int pMenuType
    {
        get
        {
            var fsmvalue = lobbyFSM.FsmVariables.GetFsmInt("MenuType");
			if (fsmvalue!=null)
			{
				return fsmvalue.Value;
			}

            return 0;
        }
        set
        {
            var fsmvalue = lobbyFSM.FsmVariables.GetFsmInt("MenuType");
			if (fsmvalue!=null)
			{
				fsmvalue.Value = value;
			}

            return;
        }
    }

    void Awake()
    {
        menuMode = MENU_MODE_TOP;

        m_SwitchFlg = true;
        m_SwitchFlg2 = true;

        // The listeners are added once here, so every slider change goes through OnSliderBgm or
        // OnSliderSe and takes effect at once.
        if (m_BGMSlider != null)
        {
            m_BGMSlider.onValueChanged.AddListener(
                (value) =>
                {
                    OnSliderBgm(value);
                });
        }

        if (m_SESlider != null)
        {
            m_SESlider.onValueChanged.AddListener(
                (value) =>
                {
                    OnSliderSe(value);
                });
        }
    }

    // Update is called once per frame
    void Update()
    {
        // On every frame in which CheckOpenFinish returns true, shows the WEBVIEWPAGE_RULE page
        // inside m_WebViewRect. A cWebViewController is added there first if none exists.
        if (kiyakuPopupCtrl != null && kiyakuPopupCtrl.CheckOpenFinish())
        {
            cWebViewController webViewCtrl = m_WebViewRect.GetComponent<cWebViewController>();
            if (webViewCtrl == null)
            {
                webViewCtrl = m_WebViewRect.gameObject.AddComponent<cWebViewController>();
            }

            webViewCtrl.Show(webViewCtrl.GetWebViewURL("WEBVIEWPAGE_RULE"), m_WebViewRect);
        }
    }

    public void SetFSMSubMode(int scene_value)
    {
    }

    /// <summary>
    /// Resets mode and both switches. It then hides every kousienNoneObj entry when pMenuType is 1
    /// and shows them otherwise.
    /// </summary>
    public void OnInit()
    {
        cGoogleAnalytics.SetEvent("OptionMenu", "Top", string.Empty);

        menuMode = MENU_MODE_TOP;

        m_SwitchFlg = true;
        m_SwitchFlg2 = true;

        bool active = true;
		if (pMenuType == 1)
		{
			// 甲子園編.
			active = false;
		}

		// 甲子園編では非表示にするオブジェクト.
		if (kousienNoneObj!=null)
		{
			for (int i=0; i<kousienNoneObj.Length; ++i)
			{
				kousienNoneObj[i].SetActive(active);
			}
		}
    }

    // メニュー画面
    public void InitData_Menu()
    {}

    public void InitData_Option()
    {
        // For example, a BGM volume of 0.5 sets the slider to 50. When the slider's value changes,
        // its listener from Awake fires as well.
        m_BGMVolumeCache = cSystem.AudioMgr.GetVolume(cAudioManager.eSoundType.BGM);
        m_SEVolumeCache = cSystem.AudioMgr.GetVolume(cAudioManager.eSoundType.SE);

        if (m_BGMSlider != null)
        {
            m_BGMSlider.minValue = 0.00f;
            m_BGMSlider.maxValue = 100.00f;
            m_BGMSlider.wholeNumbers = true;
            m_BGMSlider.value = m_BGMVolumeCache * 100.00f;
        }
        // Called directly so the volume and its label are applied even when the slider is
        // unassigned.
        OnSliderBgm(m_BGMVolumeCache * 100.00f);

        if (m_SESlider != null)
        {
            m_SESlider.minValue = 0.00f;
            m_SESlider.maxValue = 100.00f;
            m_SESlider.wholeNumbers = true;
            m_SESlider.value = m_SEVolumeCache * 100.00f;
        }
        OnSliderSe(m_SEVolumeCache * 100.00f);
        m_SwitchFlg = true;
        UpdateSwitch();

        m_SwitchFlg2 = true;
        UpdateSwitch2();
    }

    public void InitData_Help()
    {

    }

    public void InitData_InheritingID()
    {}

    public void InitData_Download()
    {}

    public void InitData_Lobi()
    {
        cGoogleAnalytics.SetEvent("OptionMenu", "Lobi", string.Empty);
    }

    public void InitData_UniformChange()
    {}
	
	public void InitData_Kouka()
	{}

    public void BackToMenuMain()
    {
        // The menu state machine handles the screen change. menuMode is reset here so
        // OnBackButtonPush treats the next back action as coming from the top.
        playmakerFSM.SendEvent("TRANSITION");
        menuMode = MENU_MODE_TOP;
    }

    public void GoTo_Osirase()
    {
        playmakerFSM.SendEvent("SWITCH_10");
        menuMode = 10;
    }

    public void GoTo_Option()
    {
        playmakerFSM.SendEvent("SWITCH_1");
        menuMode = 1;
    }

    public void GoTo_Help()
    {
        playmakerFSM.SendEvent("SWITCH_2");
        menuMode = MENU_MODE_HELP;
    }

    public void GoTo_InheritingID()
    {
        playmakerFSM.SendEvent("SWITCH_3");
        menuMode = 3;
    }

    public void GoTo_Download()
    {
        playmakerFSM.SendEvent("SWITCH_4");
        menuMode = 4;
    }

    public void GoTo_Lobi()
    {
        playmakerFSM.SendEvent("SWITCH_5");
        menuMode = 5;
    }

    public void GoTo_UniformChange()
    {
        playmakerFSM.SendEvent("SWITCH_6");
        menuMode = 6;
    }

    /// <summary>
    /// Shows the web view base and the popup, opening the popup with OnPushKiyakuClose as its OK
    /// callback; the page itself is shown later from Update. menuMode becomes 7 even when
    /// kiyakuWebViewCtrl is null and nothing opens.
    /// </summary>
    public void GoTo_Riyoukiyaku()
    {


        if (kiyakuWebViewCtrl != null)
        {
            float wv03Canvasx = 0f;
            float wv03Canvasy = 40f;
            float wv03CanvasSize = 720f;
            float wv03CanvasHeight = 340f;


            float pos_xCenterPixel = Screen.width / 2f;
            float pos_yCenterPixel = Screen.height / 2f;


            // 画面座標に変更
            float pos_xplusPixel =
                pos_xCenterPixel +
                (wv03Canvasx -
                (wv03CanvasSize / 2.0f)) * cCanvasSystem.GetCanvasScale();
            float pos_xminusPixel =
                pos_xCenterPixel +
                (-wv03Canvasx -
                (wv03CanvasSize / 2.0f)) * cCanvasSystem.GetCanvasScale();

            // 画面座標に変更
            float pos_yminusPixel =
                pos_yCenterPixel +
                (-wv03Canvasy -
                (wv03CanvasHeight / 2.0f)) * cCanvasSystem.GetCanvasScale();
            float pos_yplusPixel =
                pos_yCenterPixel +
                (wv03Canvasy -
                (wv03CanvasHeight / 2.0f)) * cCanvasSystem.GetCanvasScale();

            if (kiyakuWebViewBaseObj != null)
            {
                kiyakuWebViewBaseObj.SetActive(true);
            }


            if (kiyakuPopupObj != null)
            {
                kiyakuPopupObj.SetActive(true);
            }

            if (kiyakuPopupCtrl != null)
            {
                kiyakuPopupCtrl.OnPopupOpenOK("利用規約/コピーライト", OnPushKiyakuClose);
            }
        }
        menuMode = 7;
    }

    /// <summary>
    /// Hides the popup and base objects, then closes the web view, and returns menuMode to the top
    /// value.
    /// </summary>
    public void OnPushKiyakuClose()
    {
        menuMode = MENU_MODE_TOP;

        if (kiyakuWebViewBaseObj != null)
        {
            kiyakuWebViewBaseObj.SetActive(false);
        }

        if (kiyakuPopupObj != null)
        {
            kiyakuPopupObj.SetActive(false);
        }

        OnCloseWebView();
    }

    public void GoTo_Kouchousitu()
    {
        playmakerFSM.SendEvent("SWITCH_8");
        menuMode = 8;
    }
	
	public void GoTo_Kouka()
	{
		playmakerFSM.SendEvent("SWITCH_9");
        menuMode = 9;
	}

    /// <summary>
    /// Deletes the saved data through cGlobalData.MyDataDelete, then quits the application.
    /// </summary>
    public void DeleteSaveAndGameFinish()
    {
        cGlobalData.MyDataDelete();

        Application.Quit();
    }

    /// <summary>
    /// Adds one of each item for ids 0 through 98.
    /// </summary>
    public void ItemZouka()
    {
        int i = 0;
        for (i = 0; i < 99; i++)
        {
            cGlobalData.itemData.AddItemCount(i, 1);
        }
    }

    public void OnGotoSenshu()
    {

    }

    public void OnGotoManager()
    {

    }

    public void OnOpenShousai(cGakuseiPelvetorItiran itiran_data)
    {

    }

    /// <summary>
    /// Takes slider units from 0 to 100 and stores value / 100, so 75 becomes 0.75. The label shows
    /// the value rounded to a whole number.
    /// </summary>
    public void OnSliderBgm(float value)
    {
        cSystem.AudioMgr.SetVolume(cAudioManager.eSoundType.BGM, value / 100.00f);

        if (m_BGMNumText != null)
        {
            m_BGMNumText.text = value.ToString("0");
        }
    }
    /// <summary>
    /// This one slider sets the SE, Jingle and Voice volumes together.
    /// </summary>
    public void OnSliderSe(float value)
    {
        cSystem.AudioMgr.SetVolume(cAudioManager.eSoundType.SE, value / 100.00f);
        cSystem.AudioMgr.SetVolume(cAudioManager.eSoundType.Jingle, value / 100.00f);
        cSystem.AudioMgr.SetVolume(cAudioManager.eSoundType.Voice, value / 100.00f);


        if (m_SENumText != null)
        {
            m_SENumText.text = value.ToString("0");
        }
    }

    /// <summary>
    /// Indexes m_SwitchObj[0] and [1] directly, so the array needs at least two entries. Activation
    /// goes through SafeSetActivate.
    /// </summary>
    private void UpdateSwitch()
    {
        if (m_SwitchFlg)
        {
            cExtensions.SafeSetActivate(m_SwitchObj[0], /*var*/false, /*isForce*/false);
            cExtensions.SafeSetActivate(m_SwitchObj[1], /*var*/true, /*isForce*/false);
        }
        else
        {
            cExtensions.SafeSetActivate(m_SwitchObj[0], /*var*/true, /*isForce*/false);
            cExtensions.SafeSetActivate(m_SwitchObj[1], /*var*/false, /*isForce*/false);
        }

    }

    /// <summary>
    /// Flips the flag, then redraws the pair to match it.
    /// </summary>
    public void ChangeSwitch()
    {
        if (m_SwitchFlg)
        {
            m_SwitchFlg = false;
        }
        else
        {
            m_SwitchFlg = true;
        }

        UpdateSwitch();
    }

    private void UpdateSwitch2()
    {


        if (m_SwitchFlg2)
        {
            cExtensions.SafeSetActivate(m_SwitchObj2[0], /*var*/false, /*isForce*/false);
            cExtensions.SafeSetActivate(m_SwitchObj2[1], /*var*/true, /*isForce*/false);

        }
        else
        {
            cExtensions.SafeSetActivate(m_SwitchObj2[0], /*var*/true, /*isForce*/false);
            cExtensions.SafeSetActivate(m_SwitchObj2[1], /*var*/false, /*isForce*/false);
        }
    }

    /// <summary>
    /// Same toggle for the second pair in m_SwitchObj2.
    /// </summary>
    public void ChangeSwitch2()
    {
        if (m_SwitchFlg2)
        {
            m_SwitchFlg2 = false;
        }
        else
        {
            m_SwitchFlg2 = true;
        }

        UpdateSwitch2();
    }

    public void OnSenshuItiran()
    {

    }

    public void OnManagerItiran()
    {

    }

    public void OnItemItiran()
    {

    }
	
	// Web画面表示（規約）
	public void OnWebView_Rule()
	{
	}


	/// <summary>
	/// Closes the view only if m_WebViewRect carries a cWebViewController, such as one added by
	/// Update.
	/// </summary>
	public void OnCloseWebView()
	{
		cWebViewController webViewCtrl = m_WebViewRect.GetComponent<cWebViewController>();
		if (webViewCtrl != null)
		{
			webViewCtrl.Close();
		}
	}
	
	
    /// <summary>
    /// From a sub-screen, mode 6 returns to main only when CheckHeaderBack2 is true; otherwise it
    /// sends TRANSITION to the menu machine without resetting menuMode. Mode 7 first closes the
    /// popup and web view, and other modes go straight to main. The lobby machine then gets
    /// TRANSITION. At the top level, the lobby machine gets BACK instead.
    /// </summary>
    public void OnBackButtonPush()
    {
        if (menuMode != MENU_MODE_TOP)
        {
            if (menuMode == 6)
            {
                if (pUniformCtrl != null)
                {
                    if (pUniformCtrl.CheckHeaderBack2())
                    {
                        BackToMenuMain();
                    }
                    else
                    {
                        playmakerFSM.SendEvent("TRANSITION");
                    }
                }
            }
            else
            {
                if (menuMode == 7)
                {
                    if (kiyakuPopupCtrl != null)
                    {
                        kiyakuPopupCtrl.OnClose();
                    }
                    OnPushKiyakuClose();
                }
                BackToMenuMain();
            }

			if (lobbyFSM != null)
			{
				lobbyFSM.SendEvent("TRANSITION");
			}
        }
        else
        {
			if (lobbyFSM != null)
			{
				lobbyFSM.SendEvent("BACK");
			}
        }
    }

    /// <summary>
    /// Private handlers that open the community and recording home screens through cSystem.LobiMgr.
    /// </summary>
    private void OnLobiCommunity_Click()
    {
        cSystem.LobiMgr.Community.Open();
    }

    private void OnLobiMovie_Click()
    {
        cSystem.LobiMgr.Record.ShowHome();
    }
}
