/*
 * Runs the league lobby screen: it fills the opponent list, draws the selected opponent's radar
 * chart, switches the past-record tabs, and plays a chain of bonus, promotion and demotion popups.
 * A PlayMaker FSM drives it through public entry points such as OnBigReagInit, OnBigReagMainInit
 * and OnBackLogInit, and buttons call the OnPress and OnGoto handlers. Picking an opponent plate
 * calls OnSelectUserData, which fills a six-value stat array and starts a three-frame radar
 * sequence in Update. The popups are chained through OK callbacks, and three flags make each popup
 * appear at most once per visit. Rank, win-star count, game count and the chosen opponent are read
 * from and written to cGlobalData, and OnGotoShiai hands the opponent over before loading the Main
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public class cBigReagController : MonoBehaviour
{
    /// <summary>
    /// Modes for ChangeRecordMode: 0 is the record tab, 1 the attack tab and 2 the defence tab.
    /// </summary>
    private readonly int BACKLOG_RECORD = 0;
    private readonly int BACKLOG_ATTACK = 1;
    private readonly int BACKLOG_DEFFENCE = 2;

    /// <summary>
    /// Indexes into m_WindowObj and m_WindowImg: slot 0 is the shared plate and slots 1 to 3 are
    /// the tabs. m_TabTouch has no plate slot, so it is indexed with the tab value minus one.
    /// </summary>
    private readonly int WINDOW_TAB_S = 1;
    private readonly int WINDOW_TAB_A = 2;
    private readonly int WINDOW_TAB_D = 3;
    private readonly int WINDOW_PLATE = 0;

    [Header("playmaker")]
    [SerializeField]
    private PlayMakerFSM playmakerFSM;

    [SerializeField]
    [Header("BIGリーグ用のヘッダーのコントロール")]
    private cHeaderUiBig m_HeaderUICtrl;

    [Header("過去成績画面:ウィンドウとタブ")]
    [SerializeField]
    private GameObject[] m_WindowObj;
    /// <summary>
    /// Filled in Awake with the Image component of each m_WindowObj entry, at the same index, so
    /// the tabs can be tinted.
    /// </summary>
    private Image[] m_WindowImg;

    [Header("過去成績画面:タブのアタリ判定")]
    [SerializeField]
    private GameObject[] m_TabTouch;

    [SerializeField]
    [Header("レーダーグラフ用カメラオブジェクト")]
    private GameObject m_CameraObject;

    [SerializeField]
    [Header("レーダーグラフ用レーダーオブジェクト")]
    private GameObject m_RaderObj;
    /// <summary>
    /// Falls back to a scene-wide search by name when the serialized reference is empty, and caches
    /// what it finds. A failed search returns null and is tried again on the next access.
    /// </summary>
    private GameObject pRaderObj
    {
        get{
            if (m_RaderObj == null)
            {
                m_RaderObj = GameObject.Find("RaderChartCamera");
            }
            return m_RaderObj;
        }
    }    
    [Header("レーダーグラフ用レーダー制御クラス")]
    [SerializeField]
    private cRaderChart m_Rader;
    /// <summary>
    /// Resolved lazily from the "RaderChart" child of the radar object. It stays null, and is
    /// looked up again later, while either the radar object or its child is missing.
    /// </summary>
    private cRaderChart pRader
    {
        get{
            if (m_Rader == null && pRaderObj != null)
            {
                Transform radertrans = pRaderObj.transform.FindChild("RaderChart");
                if(radertrans != null)
                {
                    m_Rader = radertrans.GetComponent<cRaderChart>();
                }
            }
            return m_Rader;
        }
    }

    [Header("相手ユーザー一覧を表示するための親オブジェクト")]
    [SerializeField]
    private GameObject userListParent;

    [Header("相手ユーザー一覧のスクロールバー制御")]
    [SerializeField] 
    private ScrollRect userListScrollbar;

    [SerializeField]
    [Header("BP消費で試合ボタン")]
    private cButtonTouchEffect buttonShiai;

    [Header("マネージャーのアニメオブジェクト")]
    [SerializeField] 
    private GameObject m_MyManagerAnimObj;
    [Header("マネージャーのアニメ制御")]
    [SerializeField] 
    private Animator m_MyManagerAnim;

    [SerializeField]
    [Header("あと○○戦で報酬獲得オブジェクト")]
    private GameObject m_ItemGetObj;
    [Header("あと○○戦で報酬獲得テキスト")]
    [SerializeField]
    private Text m_ItemGetText;

    [Header("週間ボーナスアニメーション")]
    [SerializeField]
    private cBonusAnimeController m_WeekBonusAnime;
    [Header("昇格戦アニメーション")]
    [SerializeField]
    private cBonusAnimeController m_RankUpEventAnime;
    [Header("降格アニメーション")]
    [SerializeField]
    private cBonusAnimeController m_RankDownAnime;
    [SerializeField]
    [Header("アニメーションが出ているときは非表示")]
    private GameObject m_DontDrawObj;
    [SerializeField] 
    [Header("アニメーションが出ているときは非表示")]
    private GameObject[] m_DontDrawObjList;
    /// <summary>
    /// When no list is assigned, or its first slot is empty, this builds a one-element list holding
    /// the Upper_UI panel of the current scene. If that path is not found, the slot stays null and
    /// the lookup runs again on the next access.
    /// </summary>
    private GameObject[] pDontDrawObjList
    {
        get {
            if (m_DontDrawObjList == null || m_DontDrawObjList.Length <= 0 || m_DontDrawObjList[0] == null)
            {
                if(cSystem.SceneCtrl.Scene != null)
                {
                    m_DontDrawObjList = new GameObject[1];
                    Transform tra = cSystem.SceneCtrl.Scene.transform.FindChild("Constant/UpperUI/Panel/Upper_UI");
                    if (tra != null)
                    {
                        m_DontDrawObjList[0] = tra.gameObject;
                    }
                }
            }
            return m_DontDrawObjList;
        }
    }
    [Header("アイテムの画像リスト")]
    [SerializeField]
    private cSoshituKaikaController m_SoshituCtrl;

    [SerializeField]
    [Header("条件ごとの報酬テキスト")]
    private Text[] m_DairyItemText;
    /// <summary>
    /// Lazily gathers the reward Text components of the daily-mission popup by hierarchy path, in
    /// the order win1, win5, win10, win15, win20, win25. The order matters because
    /// OnDairyButtonPress writes to them by index.
    /// </summary>
    private Text[] pDairyItemText
    {
        get {
            if (m_DairyItemText == null || m_DairyItemText.Length <= 0 ||  m_DairyItemText[0] == null)
            {
                if (cSystem.SceneCtrl.Scene != null)
                {
                    string[] itemtextPath = new string[6]
                    {
                        "Constant/Other/DairyMissionPopup/PopupBase/Text/win1" ,    
                        "Constant/Other/DairyMissionPopup/PopupBase/Text/win5" ,    
                        "Constant/Other/DairyMissionPopup/PopupBase/Text/win10" ,    
                        "Constant/Other/DairyMissionPopup/PopupBase/Text/win15" ,    
                        "Constant/Other/DairyMissionPopup/PopupBase/Text/win20" ,    
                        "Constant/Other/DairyMissionPopup/PopupBase/Text/win25"
                    };
                    List<Text> textlist = new List<Text>();
                    for(int i = 0; i < itemtextPath.Length;i++)
                    {
                        // Paths that are not found are skipped, so the array only holds the texts
                        // that actually exist.
                        Transform tra = cSystem.SceneCtrl.Scene.transform.FindChild(itemtextPath[i]);
                        if(tra == null)
                        {
                            continue;
                        }
                        Text set_text = tra.GetComponent<Text>();
                        textlist.Add(set_text);
                    }
                    m_DairyItemText = textlist.ToArray();
                }
            }
            return m_DairyItemText;
        }
    }
    [SerializeField]
    [Header("条件ごとの報酬イメージ")]
    private Image[] m_DairyItemImg;
    /// <summary>
    /// Same lazy lookup as pDairyItemText, but it collects the reward Image components, in the same
    /// order.
    /// </summary>
    private Image[] pDairyItemImg
    {
        get {
            if (m_DairyItemImg == null || m_DairyItemImg.Length <= 0 ||  m_DairyItemImg[0] == null)
            {
                if (cSystem.SceneCtrl.Scene != null)
                {
                    string[] itemimgPath = new string[6]
                    {
                        "Constant/Other/DairyMissionPopup/PopupBase/Item/item1" ,    
                        "Constant/Other/DairyMissionPopup/PopupBase/Item/item5" ,    
                        "Constant/Other/DairyMissionPopup/PopupBase/Item/item10" ,    
                        "Constant/Other/DairyMissionPopup/PopupBase/Item/item15" ,    
                        "Constant/Other/DairyMissionPopup/PopupBase/Item/item20" ,    
                        "Constant/Other/DairyMissionPopup/PopupBase/Item/item25"
                    };
                    List<Image> imglist = new List<Image>();
                    for(int i = 0; i < itemimgPath.Length;i++)
                    {
                        Transform tra = cSystem.SceneCtrl.Scene.transform.FindChild(itemimgPath[i]);
                        if(tra == null)
                        {
                            continue;
                        }
                        Image set_img = tra.GetComponent<Image>();
                        imglist.Add(set_img);
                    }
                    m_DairyItemImg = imglist.ToArray();
                }
            }
            return m_DairyItemImg;
        }
    }

    [SerializeField]
    [Header("デイリーミッションポップアップのコントロール")]
    private cPopupController m_DairyPopup;

    [Header("cBigRecordControllerのデータをセット")]
    [SerializeField]
    private cBigRecordController m_BRecCtrl;

    [Header("画像リスト：ランク")]
    [SerializeField]
    private Sprite[] rankSprList;

	/// <summary>
	/// Opponent data. OnBigReagMainInit only tops this list up to ten entries, so entries stay
	/// across repeated visits to the screen.
	/// </summary>
	List<cBigReagUserData> userDataList = new List<cBigReagUserData>();

	/// <summary>
	/// Set by OnSelectUserData to run the radar sequence in Update, and cleared by that sequence
	/// when it finishes or by OnBigReagMainInit.
	/// </summary>
	bool raderupdateflg = false;

	/// <summary>
	/// Step counter of the radar sequence. 0 turns the camera on, 1 pushes the data, 2 turns the
	/// camera off and ends the sequence.
	/// </summary>
	int process = 0;

    /// <summary>
    /// Six radar values in the 0–1 range, in the order stamina, run, technique, power, fast, break,
    /// built by SetRaderState.
    /// </summary>
    float[] userteamstatus;
	cOpponentTeamData m_NowSelectUserData = null;

    /// <summary>
    /// Once-per-visit guards for the popup chain. OnBigReagMainInit clears the week-bonus and
    /// rank-down flags, but only OnBigReagInit clears the promotion flag.
    /// </summary>
    bool bigreagAnimeShoukakuFlg = false;
    bool bigreagAnimeWeekBounusFlg = false;
    bool bigreagAnimeRankDownFlg = false;

    static int createBoxcnt = 0;

    /// <summary>
    /// Hands the scene object to the FSM variable "Scene", builds the tab Image cache, and copies
    /// the current roster into team slot 0, saving it only when it changed.
    /// </summary>
    void Awake()
    {
        if(cSystem.SceneCtrl.Scene != null)
        {
            PlayMakerFSM fsm = GetComponent<PlayMakerFSM>();
            if(fsm != null)
            {
                FsmGameObject SceneObj = fsm.FsmVariables.GetFsmGameObject("Scene");
                if(SceneObj != null)
                {
                    SceneObj.Value = cSystem.SceneCtrl.Scene.gameObject;
                }
            }
        }
        
        // The cache is sized from m_WindowObj, so both arrays share one index; entries that are
        // already set are kept.
        if (m_WindowImg == null && m_WindowObj != null)
        {
            int cnt = m_WindowObj.Length;
            m_WindowImg = new Image[cnt];
        }
        if (m_WindowImg != null)
        {
            for (int i = 0; i < m_WindowImg.Length;i++)
            {                                
                if(m_WindowImg[i] == null)
                {
                    m_WindowImg[i] = m_WindowObj[i].GetComponent<Image>();
                }
            }
        }

        // Compares the member references, not their contents. When they differ, the order is
        // rebuilt from GetOrderRelySet and the team is saved before the screen is used.
        if(cGlobalData.proTeamData[0].teammember != cGlobalData.proCharData.member)
        {
            cGlobalData.proTeamData[0].teammember = cGlobalData.proCharData.member;
            cGlobalData.proTeamData[0].order = cGlobalData.proTeamData[0].GetOrderRelySet();
            cGlobalData.SaveMyTeamBIGData();
        }
    }

    /// <summary>
    /// Spreads the radar refresh over consecutive frames, one step per frame, and only while the
    /// camera object exists.
    /// </summary>
    void Update()
    {
        if(raderupdateflg == true && m_CameraObject != null)
        {
            // Frame one only turns the radar camera on; the data is pushed on the next frame.
            if (process == 0)
            {
                m_CameraObject.SetActive(true);
                process++;
            }
            else if (process == 1)
            {
                if (pRader != null)
                {
                    // The 0–1 values are scaled by 5 for the chart. For example, 0.83 becomes
                    // 4.15.
                    float[] set_trn = new float[6]{
            			userteamstatus[0] * 5,
            			userteamstatus[1] * 5,
            			userteamstatus[2] * 5,
            			userteamstatus[3] * 5,
            			userteamstatus[4] * 5,
            			userteamstatus[5] * 5
            		};
            		pRader.SetRaderData(set_trn);
                }

				process++;
            } 
            else if (process == 2)
            {

				// Frame three turns the camera back off and stops the sequence. It then makes sure
				// the radar object itself is active so the result stays visible.
				m_CameraObject.SetActive(false);
				process++;

				raderupdateflg = false;

				if (pRaderObj != null)
                {
                    pRaderObj.SetActive(true);
                }
			}
		}
	}

    /// <summary>
    /// Rebuilds the opponent list by clearing the parent and instantiating one UserPlate prefab per
    /// userDataList entry. Each plate gets this controller, so a tap on it can call
    /// OnSelectUserData.
    /// </summary>
    private void CreatePlate()
    {
        if(userListParent != null)
        {
            foreach(Transform child in userListParent.transform)
            {
                // Unity's Destroy takes effect at the end of the frame, so the old plates still
                // exist while the new ones are added.
                GameObject.Destroy( child.gameObject );
            }
            if (userDataList != null)
            {
                for (int i = 0; i < userDataList.Count;i++)
                {                
                    // A prefab without cOpponentTeamData is still parented and scaled, but gets no
                    // data.
                    GameObject obj = GameObject.Instantiate (Resources.Load ("Prefab/UI/UserPlate")) as GameObject;
                    cOpponentTeamData plate = obj.GetComponent<cOpponentTeamData>();
                    if(plate != null)
                    {
                        plate.Init();
                        plate.SetBigReagController(this);
                        plate.SetOpponentParam(userDataList[i]);
                    }
                    obj.SafeSetParent (userListParent);
                    obj.AddLocalScale (Vector3.one);
                }
            }
        }        
    }

    /// <summary>
    /// Brings the chosen tab to the front and enables the other two. Each mode uses the same three
    /// steps: sibling order, touch areas and tint. It then asks m_BRecCtrl to load that tab's
    /// content.
    /// </summary>
    public void ChangeRecordMode(int mode)
    {
        if(mode == BACKLOG_RECORD)
        {
            if(m_WindowObj != null)
            {
                if(m_WindowObj[WINDOW_TAB_S] != null)
                {
                    // Higher sibling index is drawn later. The selected tab is put at 3 so it sits
                    // above the plate at 2, and the other tabs stay behind the plate at 1 and 0.
                    m_WindowObj[WINDOW_TAB_S].transform.SetSiblingIndex(3);
                }
                if(m_WindowObj[WINDOW_PLATE] != null)
                {
                    m_WindowObj[WINDOW_PLATE].transform.SetSiblingIndex(2);
                }
                if(m_WindowObj[WINDOW_TAB_A] != null)
                {
                    m_WindowObj[WINDOW_TAB_A].transform.SetSiblingIndex(1);
                }
                if(m_WindowObj[WINDOW_TAB_D] != null)
                {
                    m_WindowObj[WINDOW_TAB_D].transform.SetSiblingIndex(0);
                }
            }
            if(m_TabTouch != null)
            {
                // The selected tab's hit area is turned off so it cannot be pressed again, while
                // the other two stay pressable.
                if(m_TabTouch[WINDOW_TAB_S - 1] != null)
                {
                    m_TabTouch[WINDOW_TAB_S - 1].SetActive(false);
                }
                if(m_TabTouch[WINDOW_TAB_A - 1] != null)
                {
                    m_TabTouch[WINDOW_TAB_A - 1].SetActive(true);
                }
                if(m_TabTouch[WINDOW_TAB_D - 1] != null)
                {
                    m_TabTouch[WINDOW_TAB_D - 1].SetActive(true);
                }
            }
            if(m_WindowImg != null)
            {
                if(m_WindowImg[WINDOW_TAB_S] != null)
                {
                    // The selected tab is drawn at full white and the unselected ones are darkened
                    // to grey 119.
                    m_WindowImg[WINDOW_TAB_S].color = new Color32(255, 255, 255, 255);
                }
                if(m_WindowImg[WINDOW_TAB_A] != null)
                {
                    m_WindowImg[WINDOW_TAB_A].color = new Color32(119, 119, 119, 255);
                }
                if(m_WindowImg[WINDOW_TAB_D] != null)
                {
                    m_WindowImg[WINDOW_TAB_D].color = new Color32(119, 119, 119, 255);
                }
            }

            if(m_BRecCtrl != null)
            {
                m_BRecCtrl.InitRecord();
            }
        }
        if (mode == BACKLOG_ATTACK)
        {
            if (m_WindowObj != null)
            {
                if (m_WindowObj[WINDOW_TAB_A] != null)
                {
                    m_WindowObj[WINDOW_TAB_A].transform.SetSiblingIndex(3);
                }
				if (m_WindowObj[WINDOW_PLATE] != null)
                {
                    m_WindowObj[WINDOW_PLATE].transform.SetSiblingIndex(2);
                }
                if (m_WindowObj[WINDOW_TAB_S] != null)
                {
                    m_WindowObj[WINDOW_TAB_S].transform.SetSiblingIndex(1);
                }
                if (m_WindowObj[WINDOW_TAB_D] != null)
                {
                    m_WindowObj[WINDOW_TAB_D].transform.SetSiblingIndex(0);
                }
            }
            if (m_TabTouch != null)
            {
                if (m_TabTouch[WINDOW_TAB_S - 1] != null)
                {
                    m_TabTouch[WINDOW_TAB_S - 1].SetActive(true);
                }
                if (m_TabTouch[WINDOW_TAB_A - 1] != null)
                {
                    m_TabTouch[WINDOW_TAB_A - 1].SetActive(false);
                }
                if (m_TabTouch[WINDOW_TAB_D - 1] != null)
                {
                    m_TabTouch[WINDOW_TAB_D - 1].SetActive(true);
                }
            }
            if (m_WindowImg != null)
            {
                if (m_WindowImg[WINDOW_TAB_S] != null)
                {
                    m_WindowImg[WINDOW_TAB_S].color = new Color32(119, 119, 119, 255);
                }
                if (m_WindowImg[WINDOW_TAB_A] != null)
                {
                    m_WindowImg[WINDOW_TAB_A].color = new Color32(255, 255, 255, 255);
                }
                if (m_WindowImg[WINDOW_TAB_D] != null)
                {
                    m_WindowImg[WINDOW_TAB_D].color = new Color32(119, 119, 119, 255);
                }
            }

            if (m_BRecCtrl != null)
            {
                m_BRecCtrl.InitAttack();
            }
        }
        if (mode == BACKLOG_DEFFENCE)
        {
            if (m_WindowObj != null)
            {
                if (m_WindowObj[WINDOW_TAB_D] != null)
                {
                    m_WindowObj[WINDOW_TAB_D].transform.SetSiblingIndex(3);
                }
				if (m_WindowObj[WINDOW_PLATE] != null)
                {
                    m_WindowObj[WINDOW_PLATE].transform.SetSiblingIndex(2);
                }
                if (m_WindowObj[WINDOW_TAB_S] != null)
                {
                    m_WindowObj[WINDOW_TAB_S].transform.SetSiblingIndex(1);
                }
                if (m_WindowObj[WINDOW_TAB_A] != null)
                {
                    m_WindowObj[WINDOW_TAB_A].transform.SetSiblingIndex(0);
                }
            }
            if (m_TabTouch != null)
            {
                if (m_TabTouch[WINDOW_TAB_S - 1] != null)
                {
                    m_TabTouch[WINDOW_TAB_S - 1].SetActive(true);
                }
                if (m_TabTouch[WINDOW_TAB_A - 1] != null)
                {
                    m_TabTouch[WINDOW_TAB_A - 1].SetActive(true);
                }
                if (m_TabTouch[WINDOW_TAB_D - 1] != null)
                {
                    m_TabTouch[WINDOW_TAB_D - 1].SetActive(false);
                }
            }
            if (m_WindowImg != null)
            {
                if (m_WindowImg[WINDOW_TAB_S] != null)
                {
                    m_WindowImg[WINDOW_TAB_S].color = new Color32(119, 119, 119, 255);
                }
                if (m_WindowImg[WINDOW_TAB_A] != null)
                {
                    m_WindowImg[WINDOW_TAB_A].color = new Color32(119, 119, 119, 255);
                }
                if (m_WindowImg[WINDOW_TAB_D] != null)
                {
                    m_WindowImg[WINDOW_TAB_D].color = new Color32(255, 255, 255, 255);
                }
            }

			if (m_BRecCtrl != null)
			{
				m_BRecCtrl.InitDeffence();
			}
		}
    }

    /// <summary>
    /// 週間ボーナスチェック
    /// </summary>
    /// <returns>false:週間ボーナスがなかった</returns>
    public bool CheckWeekBonus()
    {
        return true;
    }

    /// <summary>
    /// 勝星チェック
    /// </summary>
    /// <returns>false:勝星試合が生成されなかった</returns>
    public bool CheckShoukakuGame()
    {
        // The promotion match is offered once five or more win stars have been collected.
        if (cGlobalData.kachiboshi >= 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing when no FSM is assigned.
    /// </summary>
    public void TransitionFSM(string name)
    {
        if (playmakerFSM)
        {
            playmakerFSM.SendEvent(name);
        }
    }

    /// <summary>
    /// Sets the sub-mode the FSM reads after a "GOTO" event: 1 opens the record screen and 2 the
    /// order screen.
    /// </summary>
    public void SetFSMSubMode(int scene_value)
    {
        playmakerFSM.FsmVariables.GetFsmInt("BigReagSubmode").Value = scene_value;
    }

    /// <summary>
    /// Swaps the manager Animator's controller for "anime/&lt;name&gt;anime" and restarts the
    /// "stand" state from time 0.
    /// </summary>
    private void ChangeManager(string manager_name = "yomiza")
    {
        if(m_MyManagerAnim != null)
        {
            RuntimeAnimatorController anim = null;
            string animeFileName = "anime/" + manager_name + "anime";
            Debug.Log("animeFileName:" + animeFileName);
            anim = Resources.Load<RuntimeAnimatorController>(animeFileName);
            if(anim == null)
            {
                // Falls back to the kurumi controller when the requested one is not found. If that
                // is also missing, the current controller is kept.
                anim = Resources.Load<RuntimeAnimatorController>("anime/kurumianime");
            }
            if(m_MyManagerAnim != null)
            {
                if(anim != null)
                {
                    m_MyManagerAnim.runtimeAnimatorController = anim;
                }
                AnimatorStateInfo animinfo = m_MyManagerAnim.GetCurrentAnimatorStateInfo(0);
                m_MyManagerAnim.Play("stand", 0, 0.0f);
            }
        }
    }

    /// <summary>
    /// Shows the reward for the given rank in the popup and adds it to the player's items at once,
    /// as soon as the popup is prepared rather than when OK is pressed.
    /// </summary>
    private void SetRankUp_Week_Bonus(cBonusAnimeController ctrl, int rank)
    {
        cRankBonus[] itembonuslist = new cRankBonus[]{
            new cRankBonus("C", 20701, "努力の賜物", 3),
            new cRankBonus("CC", 20701, "努力の賜物", 3),
            new cRankBonus("CCC", 20701, "努力の賜物", 3),
            new cRankBonus("C4", 20701, "努力の賜物", 3),
            new cRankBonus("C5", 20701, "努力の賜物", 3),

            new cRankBonus("B", 20702, "才能の開花", 2),
            new cRankBonus("BB", 20702, "才能の開花", 2),
            new cRankBonus("BBB", 20702, "才能の開花", 2),
            new cRankBonus("B4", 20702, "才能の開花", 2),
            new cRankBonus("B5", 20702, "才能の開花", 2),

            new cRankBonus("A", 20703, "選ばれた領域", 2),
            new cRankBonus("AA", 20703, "選ばれた領域", 2),
            new cRankBonus("AAA", 20703, "選ばれた領域", 2),

            new cRankBonus("S", 20704, "天才への目覚め", 1),
            new cRankBonus("SS", 20704, "天才への目覚め", 1),
            new cRankBonus("SSS", 20704, "天才への目覚め", 1),
        };
        // Ranks past the end of the table use its last entry. For example, rank 20 uses index 15,
        // the "SSS" row.
        int index = rank;
        if(index >= itembonuslist.Length)
        {
            index = itembonuslist.Length - 1;
        }
        if (m_SoshituCtrl != null)
        {
            ctrl.SetBonusItemImg(itembonuslist[index].itemno);
        }
        ctrl.SetBonusItemMessage(itembonuslist[index].itemname, itembonuslist[index].count);
        // Adds, for example, 3 of item 20701 at rank 0, or 1 of item 20704 at rank 13 or above.
        cGlobalData.itemData.AddItemCount(itembonuslist[index].itemno, itembonuslist[index].count);
    }

    /// <summary>
    /// Called by a tapped plate. It deselects the previous plate, converts the six team averages to
    /// radar values, restarts the radar sequence from step 0, and enables the match button.
    /// </summary>
    public void OnSelectUserData(cOpponentTeamData data)
    {
		if (m_NowSelectUserData != null)
		{
			// The old plate is told to cancel first, so only one plate is shown as selected.
			m_NowSelectUserData.OnSelectCansel();
			m_NowSelectUserData = null;
		}

		m_NowSelectUserData = data;

        userteamstatus = null;
		userteamstatus = new float[6];
		// The order here matches the six chart axes used by the Update sequence.
		userteamstatus[0] = SetRaderState(data.averagesta);
		userteamstatus[1] = SetRaderState(data.averagerun);
		userteamstatus[2] = SetRaderState(data.averagetec);
		userteamstatus[3] = SetRaderState(data.averagepow);
		userteamstatus[4] = SetRaderState(data.averagefst);
		userteamstatus[5] = SetRaderState(data.averagebrk);


		raderupdateflg = true;
		process = 0;

        // The camera is turned off so that step 0 in Update switches it on again from a known
        // state.
        if( m_CameraObject != null){
            m_CameraObject.SetActive(false);
        }
        if (buttonShiai != null)
        {
            buttonShiai.OnSetUseFlg(true);
        }

    }

    /// <summary>
    /// Maps a raw average onto 0–1 in ten bands, each band covering 0.1 by linear interpolation
    /// between its bounds. Values of 15000 or more give 1.0.
    /// </summary>
    private float SetRaderState(int state)
    {
        float returnfloat = 1.0f;
        float set_id = (float)state;

        if (state >= 15000)
        {
            returnfloat = 1.0f;
        }
        else if (state > 12879)
        {
            // For example, 14000 gives (14000 − 12879) / 2121 / 10 + 0.9 ≈ 0.953.
            returnfloat = ((set_id - 12879) / 2121.0f / 10.0f) + 0.9f;
        }
        else if (state > 10176)
        {
            // For example, 11000 gives (11000 − 10176) / 2703 / 10 + 0.8 ≈ 0.830.
            returnfloat = ((set_id - 10176) / 2703.0f / 10.0f) + 0.8f;
        }
        else if (state > 7791)
        {
            returnfloat = ((set_id - 7791) / 2385.0f / 10.0f) + 0.7f;
        }
        else if (state > 5724)
        {
            returnfloat = ((set_id - 5724) / 2067.0f / 10.0f) + 0.6f;
        }
        else if (state > 3975)
        {
            returnfloat = ((set_id - 3975) / 1749.0f / 10.0f) + 0.5f;
        }
        else if (state > 2544)
        {
            returnfloat = ((set_id - 2544) / 1431.0f / 10.0f) + 0.4f;
        }
        else if (state > 1431)
        {
            returnfloat = ((set_id - 1431) / 705.0f / 10.0f) + 0.3f;
        }
        else if (state > 636)
        {
            returnfloat = ((set_id - 636) / 795.0f / 10.0f) + 0.2f;
        }
        else if (state > 159)
        {
            returnfloat = ((set_id - 159) / 477.0f / 10.0f) + 0.1f;
        }
        else {
            // The lowest band starts at 0. For example, 80 gives 80 / 159 / 10 ≈ 0.050.
            returnfloat = (set_id / 159.0f / 10.0f);
            // A state of exactly 0 would draw an empty axis, so it is raised to 0.05 to keep a
            // visible point.
            if(returnfloat == 0.0f)
            {
                returnfloat = 0.05f;
            }
        }
        return returnfloat;
    }

    /// <summary>
    /// Ranks past the end of the list fall back to sprite 0.
    /// </summary>
    public Sprite GetRankSprite(int set_rank)
    {
        int index = set_rank;
        if(set_rank >= rankSprList.Length)
        {
            index = 0;
        }
        return rankSprList[index];
    }

    /// <summary>
    /// OK callback of the week-bonus popup, and the next link of the chain. It shows the promotion
    /// popup if one is due. Otherwise it may show the demotion popup, and otherwise it restores the
    /// UI through AnimeEnd.
    /// </summary>
    public void OnWeekPop_OKPress()
    {
        if (bigreagAnimeShoukakuFlg == false)
        {
            if (CheckShoukakuGame())
            {
                if (m_RankUpEventAnime != null)
                {
                    string[] rankList = new string[]
                    {
                        "C",
                        "CC",
                        "CCC",
                        "C4",
                        "C5",
                        "B",
                        "BB",
                        "BBB",
                        "B4",
                        "B5",
                        "A",
                        "AA",
                        "AAA",
                        "S",
                        "SS",
                        "SSS"
                    };
                    // The message names the next rank up, clamped to "SSS". For example, rank 2
                    // ("CCC") gives "C4".
                    int set_rank = cGlobalData.bigreagrank + 1;
                    if (set_rank >= rankList.Length)
                    {
                        set_rank = rankList.Length - 1;
                    }

                    string message = string.Empty + rankList[set_rank] + "ランクのユーザーに挑戦！";
                    m_RankUpEventAnime.SetMessage(message);
                    m_RankUpEventAnime.OnAnimeStart(OnShoukakuPop_OKPress, OnShoukakukPop_CancelPress);
                }
            }
            else if (bigreagAnimeRankDownFlg == false)
            {
                bool bigreaganimeskip = false;
                // Demotion needs a rank above 0, so rank − 1 below is never negative, and a random
                // value whose last digit is 0.
                if (cGlobalData.bigreagrank > 0 && cSystem.GetRandom(0, 99) % 10 < 1)
                {
                    if (m_RankDownAnime != null)
                    {
                        m_RankDownAnime.SetRankMessage1Img(rankSprList[cGlobalData.bigreagrank]);
                        m_RankDownAnime.SetRankMessage2Img(rankSprList[cGlobalData.bigreagrank - 1]);

                        cManagerCharData.Parameta managerdata = cGlobalData.GetMyManagerData();
                        if (managerdata != null)
                        {
                            cGlobalData.GetManagerSprite(m_RankDownAnime.pManagerParent, managerdata.kind, managerdata.fuku, "悲しみ");
                        }
                        else
                        {
                            cGlobalData.GetManagerSprite(m_RankDownAnime.pManagerParent, "kurumi", 0, "悲しみ");
                        }
                        m_RankDownAnime.OnAnimeStart(OnRankDown_OKPress);
                        bigreaganimeskip = true;
                    }
                }
                // When no demotion popup is shown, the hidden UI is brought back here, because no
                // later callback would do it.
                if (bigreaganimeskip == false)
                {
                    AnimeEnd();
                }
                bigreagAnimeRankDownFlg = true;
            }
            else
            {
                AnimeEnd();
            }
            // Set even when no promotion was due, so the promotion check runs once per
            // OnBigReagInit.
            bigreagAnimeShoukakuFlg = true;
        }
        else
        {
            AnimeEnd();
        }
    }

    /// <summary>
    /// OK callback of the promotion popup. It runs the same demotion roll as OnWeekPop_OKPress,
    /// unless demotion was already handled on this visit.
    /// </summary>
    public void OnShoukakuPop_OKPress()
    {
        if (bigreagAnimeRankDownFlg == false)
        {
            bool bigreaganimeskip = false;
            if (cGlobalData.bigreagrank > 0 && cSystem.GetRandom(0, 99) % 10 < 1)
            {
                if (m_RankDownAnime != null)
                {
                    m_RankDownAnime.SetRankMessage1Img(rankSprList[cGlobalData.bigreagrank]);
                    m_RankDownAnime.SetRankMessage2Img(rankSprList[cGlobalData.bigreagrank - 1]);

                    cManagerCharData.Parameta managerdata = cGlobalData.GetMyManagerData();
                    if (managerdata != null)
                    {
                        cGlobalData.GetManagerSprite(m_RankDownAnime.pManagerParent, managerdata.kind, managerdata.fuku, "悲しみ");
                    }
                    else
                    {
                        cGlobalData.GetManagerSprite(m_RankDownAnime.pManagerParent, "kurumi", 0, "悲しみ");
                    }
                    m_RankDownAnime.OnAnimeStart(OnRankDown_OKPress);
                    bigreaganimeskip = true;
                }
            }
            if (bigreaganimeskip == false)
            {
                AnimeEnd();
            }
            bigreagAnimeRankDownFlg = true;
        }
        else
        {
            AnimeEnd();
        }
    }

    /// <summary>
    /// Declining the promotion match ends the popups and throws away all collected win stars, then
    /// refreshes the header.
    /// </summary>
    public void OnShoukakukPop_CancelPress()
    {
        AnimeEnd();
        cGlobalData.kachiboshi = 0;
        m_HeaderUICtrl.InitSougou();
    }

    /// <summary>
    /// Confirming a demotion leaves 2 win stars and lowers the rank by one, not below 0. For
    /// example, rank 5 becomes 4.
    /// </summary>
    public void OnRankDown_OKPress()
    {
        AnimeEnd();
        cGlobalData.kachiboshi = 2;
        cGlobalData.bigreagrank--;
        if(cGlobalData.bigreagrank <= 0)
        {
            cGlobalData.bigreagrank = 0;
        }
        m_HeaderUICtrl.InitSougou();
    }

    /// <summary>
    /// Hides the main UI and the fallback upper UI while a popup animation plays. AnimeEnd undoes
    /// this.
    /// </summary>
    public void AnimeStartPre()
    {
        if(m_DontDrawObj != null)
        {
            m_DontDrawObj.SetActive(false);
        }
        if (pDontDrawObjList != null)
        {
            for (int i = 0; i < pDontDrawObjList.Length;i++)
            {
                if(pDontDrawObjList[i] != null)
                {
                    pDontDrawObjList[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Shows the hidden UI again and resets the manager animation to the current manager, or to
    /// kurumi when there is none.
    /// </summary>
    public void AnimeEnd()
    {
        if (m_DontDrawObj != null)
        {
            m_DontDrawObj.SetActive(true);
        }
        if (pDontDrawObjList != null)
        {
            for (int i = 0; i < pDontDrawObjList.Length; i++)
            {
                if (pDontDrawObjList[i] != null)
                {
                    pDontDrawObjList[i].SetActive(true);
                }
            }
        }

        cManagerCharData.Parameta managerdata = cGlobalData.GetMyManagerData();
        if (managerdata != null)
        {
            ChangeManager(managerdata.kind);
        }
        else
        {
            ChangeManager("kurumi");
        }
    }

    /// <summary>
    /// Clears only the promotion guard, so the promotion check can run again on the next main init.
    /// </summary>
    public void OnBigReagInit()
    {
        bigreagAnimeShoukakuFlg = false;
    }

    /// <summary>
    /// Prepares the main lobby view: it clears the last match result, resets the radar and
    /// selection, disables the match button until a plate is picked, refreshes the reward hint and
    /// the opponent plates, and starts the popup chain.
    /// </summary>
    public void OnBigReagMainInit()
    {
        // The reset result is saved at once, before the rest of the screen is set up.
        cGlobalData.shiaiResult = 0;
        cGlobalData.SaveUserData();

        raderupdateflg = false;
        process = 0;

        if(pRaderObj != null)
        {
            pRaderObj.SetActive(false);
        }

        if (buttonShiai != null)
        {
            buttonShiai.OnSetUseFlg(false);
        }

        if (userListScrollbar != null)
        {
            userListScrollbar.verticalNormalizedPosition = 1.0f;
        }

        if (m_MyManagerAnimObj != null)
        {
            m_MyManagerAnimObj.SetActive(true);
        }

        if (m_ItemGetObj != null)
        {
            m_ItemGetObj.SetActive(true);
            if(m_ItemGetText != null)
            {
                // Game counts at which a reward is given; they match the six rows of the
                // daily-mission popup.
                int[] itemgetgamecount = new int[]{ 1, 5, 10, 15, 20, 25 };
                int getnum = 0;
                // Scanning from the largest value down, the last assignment wins, so getnum ends
                // as the smallest threshold above the count. For example, 7 games gives 10 and the
                // text "あと3戦". At 25 or more, getnum stays 0 and the hint is hidden.
                for(int i = itemgetgamecount.Length - 1; i >= 0 ; i--)
                {
                    if(cGlobalData.biggamecount < itemgetgamecount[i])
                    {
                        getnum = itemgetgamecount[i];
                    }
                }
                if(getnum - cGlobalData.biggamecount > 0)
                {
                    m_ItemGetText.text = "あと" + (getnum - cGlobalData.biggamecount) + "戦で報酬獲得!!";
                }
                else
                {
                    m_ItemGetObj.SetActive(false);
                }
            }
        }

        cManagerCharData.Parameta managerdata = cGlobalData.GetMyManagerData();
        if (managerdata != null)
        {
            ChangeManager(managerdata.kind);
        }
        else
        {
            ChangeManager("kurumi");
        }

        m_NowSelectUserData = null;

        if (userDataList != null)
        {
            // Only adds generated entries until there are ten. Names come from the current count,
            // for example "テスト3" for the fourth entry.
            while(userDataList.Count < 10)
            {
                string userjson = cJsonData.TestUserDataCreate("テスト" + userDataList.Count);
                cBigReagUserDataJson jsonclass = JsonUtility.FromJson<cBigReagUserDataJson>(userjson);
                cBigReagUserData newdata = new cBigReagUserData();
                newdata.SetBigReagUserDataJson(jsonclass);
                userDataList.Add(newdata);
            }
        }

        // Plates are rebuilt on every init, even when the list did not change.
        CreatePlate();


        // These two guards are cleared on every main init, so the week bonus and the demotion roll
        // can run again.
        bigreagAnimeWeekBounusFlg = false;
        bigreagAnimeRankDownFlg = false;

        // This branch is taken on each call because its flag was cleared just above. The popup it
        // opens continues the chain through OnWeekPop_OKPress.
        if (bigreagAnimeWeekBounusFlg == false)
        {
            if(CheckWeekBonus())
            {
                AnimeStartPre();
                if (m_WeekBonusAnime != null)
                {
                    // Prepares the reward for the current rank and grants the items before the
                    // popup is shown.
                    SetRankUp_Week_Bonus(m_WeekBonusAnime, cGlobalData.bigreagrank);
                    if(managerdata != null)
                    {
                        cGlobalData.GetManagerSprite(m_WeekBonusAnime.pManagerParent, managerdata.kind, managerdata.fuku, "笑顔");
                    }
                    else
                    {
                        cGlobalData.GetManagerSprite(m_WeekBonusAnime.pManagerParent, "kurumi", 0, "笑顔");
                    }
                    m_WeekBonusAnime.OnAnimeStart(OnWeekPop_OKPress);
                }
            }
            // Set even when the popup is missing, in which case the UI hidden by AnimeStartPre
            // stays hidden.
            bigreagAnimeWeekBounusFlg = true;
        }
        else if (bigreagAnimeShoukakuFlg == false)
        {
            AnimeStartPre();
            if (CheckShoukakuGame())
            {
                if (m_RankUpEventAnime != null)
                {
                    string[] rankList = new string[]
                    {
                        "C"     ,
                        "CC"    ,
                        "CCC"   ,
                        "C4"    ,
                        "C5"    ,
                        "B"     ,
                        "BB"    ,
                        "BBB"   ,
                        "B4"    ,
                        "B5"    ,
                        "A"     ,
                        "AA"    ,
                        "AAA"   ,
                        "S"     ,
                        "SS"    ,
                        "SSS"
                    };
                    int set_rank = cGlobalData.bigreagrank + 1;
                    if (set_rank >= rankList.Length)
                    {
                        set_rank = rankList.Length - 1;
                    }

                    string message = string.Empty + rankList[set_rank] + "ランクのユーザーに挑戦！";
                    m_RankUpEventAnime.SetMessage(message);
                    m_RankUpEventAnime.OnAnimeStart(OnShoukakuPop_OKPress, OnShoukakukPop_CancelPress);
                }
            }
            bigreagAnimeShoukakuFlg = true;
        }
        else if (bigreagAnimeRankDownFlg == false)
        {
            AnimeStartPre();
            if (cGlobalData.bigreagrank > 0 && cSystem.GetRandom(0, 99) % 10 < 1)
            {
                if (m_RankDownAnime != null)
                {
                    m_RankDownAnime.SetRankMessage1Img(rankSprList[cGlobalData.bigreagrank]);
                    m_RankDownAnime.SetRankMessage2Img(rankSprList[cGlobalData.bigreagrank - 1]);

                    if (managerdata != null)
                    {
                        cGlobalData.GetManagerSprite(m_RankDownAnime.pManagerParent, managerdata.kind, managerdata.fuku, "悲しみ");
                    }
                    else
                    {
                        cGlobalData.GetManagerSprite(m_RankDownAnime.pManagerParent, "kurumi", 0, "悲しみ");
                    }
                    m_RankDownAnime.OnAnimeStart(OnRankDown_OKPress);
                }
            }
            bigreagAnimeRankDownFlg = true;
        }
    }

    public void OnBackLogInit()
    {
        ChangeRecordMode(BACKLOG_RECORD);
    }

    public void OnPressRecord()
    {
        ChangeRecordMode(BACKLOG_RECORD);
    }

    public void OnPressAttack()
    {
        ChangeRecordMode(BACKLOG_ATTACK);
    }

    public void OnPressDeffence()
    {
        ChangeRecordMode(BACKLOG_DEFFENCE);
    }

    public void OnBounusCheck()
    {
        TransitionFSM("SWITCH_1");
    }

    public void OnGotoBackLog()
    {
        SetFSMSubMode(1);
        TransitionFSM("GOTO");
    }

    public void OnGotoOrder()
    {
        SetFSMSubMode(2);
        TransitionFSM("GOTO");
    }

    /// <summary>
    /// Fills the six reward labels of the daily-mission popup with fixed texts and opens it. The
    /// labels are found lazily by pDairyItemText.
    /// </summary>
    public void OnDairyButtonPress()
    {
        if(m_DairyPopup != null)
        {
            if (pDairyItemText != null)
            {
                if (pDairyItemText[0] != null)
                {
                    pDairyItemText[0].text = "200FP";
                }
                if (pDairyItemText[1] != null)
                {
                    pDairyItemText[1].text = "2,000マネー";
                }
                if (pDairyItemText[2] != null)
                {
                    pDairyItemText[2].text = "レッドゴールド（大）";
                }
                if (pDairyItemText[3] != null)
                {
                    pDairyItemText[3].text = "メガレッドゴールド";
                }
                if (pDairyItemText[4] != null)
                {
                    pDairyItemText[4].text = "努力の賜物";
                }
                if (pDairyItemText[5] != null)
                {
                    pDairyItemText[5].text = "選手ガチャチケット";
                }
            }


            // The popup opens with an empty message and OnOKPress as its OK handler.
            m_DairyPopup.OnPopupOpenOK(string.Empty, OnOKPress);
        }
    }

    public void OnOKPress()
    {
       
    }

    /// <summary>
    /// Starts a league match against the selected opponent. It stops the lobby BGM, records the
    /// game type and opponent, puts the opponent's team in slot 1, and loads the Main scene.
    /// </summary>
    public void OnGotoShiai()
    {
        if (cSystem.SceneCtrl != null)
        {
            if (cSceneLobby.playBgmId != -1)
            {
                cSystem.AudioMgr.Stop(cSceneLobby.playBgmId);
                cSceneLobby.playBgmId = -1;
                cSceneLobby.playBgmName = string.Empty;
            }
            cGlobalData.nowplayGameType = cGlobalData.GAME_TYPE_BIGREAG;
            // Needs a selected plate. The match button is enabled only by OnSelectUserData and
            // disabled again by OnBigReagMainInit.
            cGlobalData.bigreagopponentUsereData = m_NowSelectUserData.GetUsetData();
            cGlobalData.proTeamData[1] = cGlobalData.bigreagopponentUsereData.teamdata;

            cSystem.SceneCtrl.LoadScene("Main", true);
        }
    }

    /// <summary>
    /// One row of the rank reward table used by SetRankUp_Week_Bonus: the rank label, the item
    /// number, the display name and the count granted.
    /// </summary>
    public class cRankBonus
    {
        public string rank;
        public int itemno;
        public string itemname;
        public int count;
        /// <summary>
        /// The default row holds the lowest-rank reward, rank "C" with a count of 3, but with item
        /// number 0.
        /// </summary>
        public cRankBonus()
        {
            rank = "C";
            itemno = 0;
            itemname = "努力の賜物";
            count = 3;
        }
        public cRankBonus(string _rank, int _itemno, string _itemname, int _count)
        {
            rank = _rank;
            itemno = _itemno;
            itemname = _itemname;
            count = _count;
        }
    }
}
