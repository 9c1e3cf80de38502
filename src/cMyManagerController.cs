/*
 * Drives the manager list screen: Init points at the global manager table, builds one plate per
 * entry in a grid and resets the scroll views. subMode and oldsubMode act as a one-level state
 * stack. Opening the detail view or the sort popup saves the current mode, and the back button,
 * the end of the popup close animation or the end of sorting restores it. Update animates the
 * popup scale and polls the sort controller every frame. Screen changes are reported to a
 * PlayMaker FSM as TRANSITION or BACK events. Unit list replies arrive through Notify, which
 * rebuilds global data before signalling the FSM.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Library.Common;

public class cMyManagerController : cMonoBehaviourEx
{
	/// <summary>
	/// Capacity kinds a caller can extend; CapacityExtendConnectStart maps each one to its own
	/// server capacity code.
	/// </summary>
	public enum eCapacity
	{
		KOUSHIEN_BUIN,
		CARD_BUIN,
		PRO_BUIN,
		CARD_MANAGER,
	}

    //　ステートの定数設定
    private readonly int SUBMODE_MANAGER_ONLY;
    /// <summary>
    /// SUBMODE_MANAGER_ONLY above has no initializer, so its value is 0. Init first sets subMode to
    /// -1, which matches none of these constants, and then moves to 0.
    /// </summary>
    private readonly int SUBMODE_SHOUSAI_MANAGER = 12;
    private readonly int SUBMODE_NYUBU_POPUP_OPEN = 21;
    private readonly int SUBMODE_NYUBU_POPUP = 22;
    private readonly int SUBMODE_NYUBU_POPUP_CLOSE = 23;
    private readonly int SUBMODE_NARABIKAE_POPUP_OPEN = 51;
    private readonly int SUBMODE_NYUBU_END = 99;

    private readonly int TAB_MANAGER = 1;
    /// <summary>
    /// Like SUBMODE_MANAGER_ONLY, this has no initializer and is therefore 0.
    /// </summary>
    private readonly int TAB_SENSHU;

    /// <summary>
    /// Scale step added or removed per frame while the popup opens or closes: 0 to 1.0 takes 4
    /// frames (0.25, 0.5, 0.75, 1.0).
    /// </summary>
    private readonly float POPUP_SPEED = 0.25f;

    [SerializeField]
    private PlayMakerFSM m_PrfPlaymakerFSM;
    /// <summary>
    /// Looks up the FSM by its full scene path the first time it is needed, then caches it in the
    /// serialized field so later calls skip GameObject.Find.
    /// </summary>
    private PlayMakerFSM pPrfPlaymakerFSM
    {
        get
        {
            if (m_PrfPlaymakerFSM == null) {
                GameObject go = GameObject.Find("SceneLobby/Variable/Common/Profeel/ProfeelController");
                m_PrfPlaymakerFSM = go.GetComponent<PlayMakerFSM>();
            }
            return m_PrfPlaymakerFSM;
        }
    }
    [SerializeField]
    [HeaderAttribute("顔画像等の画像差し替え処理に使用する")]
    private cFacePlateSpriteChanger m_FChanger;
    [SerializeField]
    private GameObject sortObj;

    /// <summary>
    /// Found by scene path on first use and cached. Init, OnOpenNarabikaePopup and pNarabikaeCtrl
    /// all reach the sort plate through this property.
    /// </summary>
    private GameObject pSortObj
    {
        get
        {
            if (sortObj == null)
            {
                sortObj = GameObject.Find("SceneLobby/Constant/Other/NarabikaePlateBase");
            }
            return sortObj;
        }
    }
    [SerializeField]
    private GameObject managerParent;
    [SerializeField]
    private Sprite[] positionPlateImgList;
	[SerializeField]
	private Sprite[] positionNameImgList;
    [SerializeField]
    private GameObject scrollBarManager;
    [SerializeField]
    private GameObject itiranBaseObj;
    [SerializeField]
    private GameObject shousaiBaseObj;
    private cPelvetorBuinShousai buinShousai;
    [SerializeField]
    private GridLayoutGroup gridRayout;
    [SerializeField]
    private GameObject shousaiManagerObj;
    [SerializeField]
    private cPelvetorNarabikae narabikaeCtrl;
    /// <summary>
    /// Returns null if the FaceSpriteChanger object is absent; CreatePlate then builds plates
    /// without face images.
    /// </summary>
    private cFacePlateSpriteChanger pFChanger
    {
        get
        {
            if (m_FChanger == null)
            {
                GameObject go = GameObject.Find("SceneLobby/Variable/Common/FaceSpriteChanger");
                if(go != null)
                {
                    m_FChanger = go.GetComponent<cFacePlateSpriteChanger>();
                }
            }
            return m_FChanger;
        }
    }
    [SerializeField]
    private GameObject buttonNarabikae;
    [SerializeField]
    [HeaderAttribute("詳細画面のロックボタン")]
    private GameObject[] buttonProLock;    //詳細画面のロックボタン
    [SerializeField]
    private GameObject nyubuPopupShadow;
    [SerializeField]
    private GameObject nyubuPopup;
    [SerializeField]
    private GameObject nyubuPopupParent;
    [SerializeField]
    private ScrollRect[] scrollbarList;
    /// <summary>
    /// Reads the sort controller from the sort plate when none is serialized. Update uses the field
    /// directly, so it only polls after this property or the inspector has filled it.
    /// </summary>
    private cPelvetorNarabikae pNarabikaeCtrl
    {
        get
        {
            if (narabikaeCtrl == null)
            {
                narabikaeCtrl = pSortObj.GetComponent<cPelvetorNarabikae>();
            }
            return narabikaeCtrl;
        }
    }
    private delegate void BuinControllerCallback();

    private cServerConnectManager.cReceiveUnitList unitListData;
    private cServerConnectManager.cReceiveItem mReceiveCommonData;

    /// <summary>
    /// Current screen state, compared against the SUBMODE constants; oldsubMode holds the state to
    /// return to.
    /// </summary>
    private int subMode;
    private int oldsubMode;
    private bool nyubuflg;
    /// <summary>
    /// Members picked in this session. OnSelectBuinCheck adds this count to the global count when
    /// checking the limit.
    /// </summary>
    private int nyubuSelectCnt;
    /// <summary>
    /// Managers picked in this session; OnSelectBuinCheck allows at most one.
    /// </summary>
    private int nyubuManagerSelectCnt;
    private List<cManagerCharData.Parameta> dispManagerDataList;
    private cPelvetorBuinPlate.ShousaiCallBack shousaiCB;
    private BuinControllerCallback popupCbCancel;
    private BuinControllerCallback popupCbOk;
    private int backFlg;
    private float popupScale;


    void Awake()
    {
        // buinShousai is resolved only here, and OnDispShousaiManager and the lock handlers rely
        // on it.
        if (shousaiBaseObj != null)
        {
            buinShousai = shousaiBaseObj.GetComponent<cPelvetorBuinShousai>();
        }
        if (dispManagerDataList == null)
        {
            dispManagerDataList = new List<cManagerCharData.Parameta>();
        }
        nyubuflg = false;
        nyubuSelectCnt = 0;
        nyubuManagerSelectCnt = 0;
    }
	
	// Update is called once per frame
	void Update()
    {
        if (subMode == SUBMODE_NYUBU_POPUP_OPEN)
        {
            popupScale += POPUP_SPEED;
            if(nyubuPopup != null)
            {
                Vector3 scale = nyubuPopup.transform.localScale;
                scale.x = popupScale;
                scale.y = popupScale;
                scale.z = 1.0f;
                nyubuPopup.transform.localScale = scale;
            }
            if(popupScale >= 1.0f)
            {
                popupScale = 1.0f;
                subMode = SUBMODE_NYUBU_POPUP;
            }
            InitScrollPopup();
        }
        else if (subMode == SUBMODE_NYUBU_POPUP_CLOSE)
        {
            popupScale -= POPUP_SPEED;
            if (nyubuPopup != null)
            {
                Vector3 scale = nyubuPopup.transform.localScale;
                scale.x = popupScale;
                scale.y = popupScale;
                scale.z = 1.0f;
                nyubuPopup.transform.localScale = scale;
            }
            if (popupScale <= 0.0f)
            {
                popupScale = 0.0f;
                subMode = oldsubMode;
                if (nyubuPopupShadow != null)
                {
                    nyubuPopupShadow.SetActive(false);
                }
                if (nyubuPopup != null)
                {
                    nyubuPopup.SetActive(false);
                }
            }
		}
        else if (subMode == SUBMODE_NARABIKAE_POPUP_OPEN)
        {
            if (narabikaeCtrl != null)
            {
                if (narabikaeCtrl.CheckNarabikaeEnd())
                {
                    if (sortObj != null)
                    {
                        sortObj.SetActive(false);
                    }
                    narabikaeCtrl.EndInit();
                    subMode = oldsubMode;
                    oldsubMode = SUBMODE_NARABIKAE_POPUP_OPEN;
                    if (narabikaeCtrl.GetOkButton())
                    {
                    }
                }
            }
        }
	}

	public void SetFSMSubMode( int scene_value )
	{

	}

	public void Init()
	{
		// Both modes start at -1 so that SetManagerOnlyMode below records -1 as the previous mode.
		subMode = -1;
        oldsubMode = subMode;
		backFlg = 0;
		if(pSortObj != null)
		{
			pSortObj.SetActive(false);
		}
		if(pNarabikaeCtrl != null)
		{
			pNarabikaeCtrl.OnInit();
		}
        if (itiranBaseObj != null)
        {
            itiranBaseObj.SetActive(true);
        }
        // Shares the list reference with cGlobalData, so plates and the detail lookup see that
        // table directly rather than a snapshot.
        dispManagerDataList = cGlobalData.boxManagerDataTbl;
        nyubuflg = false;
        nyubuSelectCnt = 0;
        nyubuManagerSelectCnt = 0;
        // Must run before CreatePlate, because CreatePlate only builds plates while subMode is
        // SUBMODE_MANAGER_ONLY.
        SetManagerOnlyMode();
        SetManagerTab();
        CreatePlate();
        InitScroll();
        // Indexes scrollbarList directly, so the array needs at least one element here.
        scrollbarList[0].movementType = ScrollRect.MovementType.Clamped;
    }

	public void CreatePlate()
	{
		Debug.Log("[Info] CreatePlate subMode:" + subMode);
		if(managerParent != null)
		{
			// Unity's Destroy takes effect at the end of the frame, so the old plates are still
			// children while the new ones are added this frame.
			foreach(Transform n in managerParent.transform)
			{
				Destroy(n.gameObject);
			}
			if(subMode == SUBMODE_MANAGER_ONLY)
			{
                if(gridRayout != null)
                {
                    // Manager layout: 140 by 188 cells, six per row, with 25 top and 10 left
                    // padding.
                    gridRayout.cellSize = new Vector2(140.0f, 188.0f);
                    gridRayout.constraintCount = 6;
                    gridRayout.padding.top = 25;
                    gridRayout.padding.left = 10;
                }
				if(dispManagerDataList != null)
				{
					for(int i = 0; i < dispManagerDataList.Count; ++i)
					{
						// Null entries in the table are skipped, so the plate count can be lower
						// than the list count.
						if(dispManagerDataList[i] != null)
						{
							GameObject newObj = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;	
							cPelvetorBuinPlate newCtrl = newObj.GetComponent<cPelvetorBuinPlate>();
							if(newCtrl != null)
							{
								newCtrl.Init();
                                if(pFChanger != null)
                                {
                                    pFChanger.SetPelvetorBuinPlate(newCtrl, dispManagerDataList[i]);
                                }
	                            newCtrl.SetName(dispManagerDataList[i].familyname);
								newCtrl.SetPlateType(cPelvetorBuinPlate.ePlateType.MANAGER);
								newCtrl.SetCharId(dispManagerDataList[i].id);
								newCtrl.SetManagerData(dispManagerDataList[i]);
								newCtrl.SetGenkaiToppa(dispManagerDataList[i].lvunit);
								// Each plate uses its own OnDispShousai as its tap handler and
								// gets this controller as a back-reference. This is how a tap
								// reaches OnDispShousaiManager.
								newCtrl.SetCallBack(newCtrl.OnDispShousai);
								newCtrl.SetCallBackShousai(null);
								newCtrl.SetBuinController(this);
							}
							newObj.SafeSetParent(managerParent);
							newObj.transform.localScale = Vector3.one;
						}
					}
				}
			}		
		}

		// The second scroll view is cast to cLongPressScroll, and its long-press button is
		// re-initialised after every rebuild.
		if( scrollbarList!=null && scrollbarList[1]!=null ) ((cLongPressScroll)scrollbarList[1]).InitLongButton();
	}

    public void InitScroll()
    {
        Debug.Log("InitScroll");
        if (scrollbarList != null)
        {
            if (scrollbarList[0] != null)
            {
                scrollbarList[0].verticalNormalizedPosition = 1.0f;
            }
            if (scrollbarList[1] != null)
            {
                scrollbarList[1].verticalNormalizedPosition = 1.0f;
            }
        }
    }

    public void InitScrollPopup()
    {
        Debug.Log("InitScrollPopup");
        if (scrollbarList != null)
        {
            // The popup scroll view is index 2, so scrollbarList needs three elements. Update
            // calls this every frame while the popup opens.
            scrollbarList[2].verticalNormalizedPosition = 1.0f;
        }
    }

    public void SetManagerTab()
	{
        if (buttonNarabikae != null)
        {
            buttonNarabikae.SetActive(false);
        }
	}

	public void SetManagerOnlyMode()
	{
        oldsubMode = subMode;
		subMode = SUBMODE_MANAGER_ONLY;
	}

	/// <summary>
	/// Switches from the list to the detail view for char_id. A repeat call while already in detail
	/// mode does nothing, so the saved return mode is not overwritten.
	/// </summary>
	public void OnDispShousaiManager(int char_id)
	{
        Debug.Log("OnDispShousaiManager char_id:" + char_id);
		if(subMode != SUBMODE_SHOUSAI_MANAGER)
		{
            oldsubMode = subMode;
			subMode = SUBMODE_SHOUSAI_MANAGER;
            if (itiranBaseObj != null)
            {
                itiranBaseObj.SetActive(false);
            }
            if (shousaiBaseObj != null)
            {
                shousaiBaseObj.SetActive(true);
            }
            if (shousaiManagerObj != null)
            {
                // Every entry is scanned. If several share char_id, the last one decides the
                // status and lock buttons. If none match, the detail panel is still shown with
                // whatever it held before.
                for ( int i = 0; i < dispManagerDataList.Count; ++i)
                {
                    if (dispManagerDataList[i] != null)
                    {
                        if (dispManagerDataList[i].id == char_id)
                        {
                            buinShousai.SetManagerStatus(dispManagerDataList[i]);
                            buinShousai.SetGakunenImgActive(false, 0);
                            buinShousai.SetGakunenImgActive(false, 1);
                            LockButtonControl(dispManagerDataList[i].charlock);
                        }
                    }
                }
                shousaiManagerObj.SetActive(true);
            }
		}
    }

    /// <summary>
    /// Returns whether one more selection is allowed. Deselecting (sel_ok false) is always allowed.
    /// </summary>
    public bool OnSelectBuinCheck(int char_id, bool mane_flg, bool sel_ok)
    {
        bool flg = true;
        int tuikaMaxCnt = cGlobalData.nyubuCntMax;
        if ( sel_ok == false )
        {
            return flg;
        }
        if(mane_flg == true)
        {
            // Managers use a fixed limit of 1, so a second manager is refused while one is
            // selected.
            tuikaMaxCnt = 1;
            if (nyubuManagerSelectCnt >= tuikaMaxCnt)
            {
                flg = false;
            }
        }
        else if( (cGlobalData.nyubuCnt + nyubuSelectCnt) >= tuikaMaxCnt )
        {
            flg = false;
        }
        return flg;
    }

    /// <summary>
    /// add_cnt is signed: a positive value registers char_id globally, a negative one removes it,
    /// and zero changes nothing.
    /// </summary>
    public void OnNyubuSelect(int char_id, int add_cnt)
    {
        nyubuSelectCnt+=add_cnt;
        if (add_cnt > 0)
        {
            cGlobalData.AddNyubuChar(char_id);
        }
        else if(add_cnt < 0)
        {
            cGlobalData.DelNyubuChar(char_id);
        }
    }

    public void OnNyubuManagerSelect(int char_id, int add_cnt)
    {
        nyubuManagerSelectCnt += add_cnt;
        if (add_cnt > 0)
        {

        }
        else if (add_cnt < 0)
        {
        }
    }

    public void SetShousaiCollBack(cPelvetorBuinPlate.ShousaiCallBack cb)
    {
        shousaiCB = cb;
    }

    /// <summary>
    /// Back handling depends on the current mode. Modes not listed below, such as -1 or a popup
    /// mid-animation, do nothing beyond clearing backFlg.
    /// </summary>
    public void OnBackButtonPush()
	{
		Debug.Log("OnBackButtonPush");
		backFlg = 0;
		if(subMode == SUBMODE_SHOUSAI_MANAGER)
        {
            // Swaps the two modes, so oldsubMode becomes SUBMODE_SHOUSAI_MANAGER and subMode
            // returns to the list mode saved on entry.
            int tmp = subMode;
            subMode = oldsubMode;
            oldsubMode = tmp;
            if (itiranBaseObj != null)
            {
                itiranBaseObj.SetActive(true);
            }
            if (shousaiBaseObj != null)
            {
                shousaiBaseObj.SetActive(false);
            }
            if(shousaiCB != null)
            {
                shousaiCB();
                Debug.Log("shousaiCB OK");
            }
            else
            {
                Debug.Log("shousaiCB NG");
            }
            pPrfPlaymakerFSM.SendEvent("TRANSITION");
        }
        else if(subMode == SUBMODE_NYUBU_POPUP)
        {
            // This only starts the close animation. Update restores oldsubMode once the scale
            // reaches 0.
            OnPopupCancel();
            pPrfPlaymakerFSM.SendEvent("TRANSITION");

        }
        else if (subMode == SUBMODE_NARABIKAE_POPUP_OPEN)
        {
            if(pNarabikaeCtrl != null)
            {
                // Asks the sort controller to close. Update restores the previous mode once
                // CheckNarabikaeEnd reports completion.
                pNarabikaeCtrl.OnCloseNarabikaePopup();
            }
            pPrfPlaymakerFSM.SendEvent("TRANSITION");
        }
        else if (subMode == SUBMODE_MANAGER_ONLY)
        {
            // Only the top-level list sends BACK to leave the screen; every other branch sends
            // TRANSITION.
            pPrfPlaymakerFSM.SendEvent("BACK");
        }

	}

    /// <summary>
    /// Index 0 is shown when the character is unlocked and index 1 when it is locked, so exactly
    /// one of the pair is visible. The array needs two elements.
    /// </summary>
    public void LockButtonControl(bool set_lock)
    {
        if (buttonProLock != null)
        {
            if(set_lock == true)
            {
                if(buttonProLock[0] != null)
                {
                    buttonProLock[0].SetActive(false);
                }
                if (buttonProLock[1] != null)
                {
                    buttonProLock[1].SetActive(true);
                }
            }
            else
            {
                if (buttonProLock[0] != null)
                {
                    buttonProLock[0].SetActive(true);
                }
                if (buttonProLock[1] != null)
                {
                    buttonProLock[1].SetActive(false);
                }
            }
        }

    }
    public void UndispLockButton()
    {
        if (buttonProLock != null)
        {
            if (buttonProLock[0] != null)
            {
                buttonProLock[0].SetActive(false);
            }
            if (buttonProLock[1] != null)
            {
                buttonProLock[1].SetActive(false);
            }
        }
    }

    public void OnLockButtonPress()
    {
        // The lock state is written to the detail view only in detail mode, but the button pair is
        // switched in every mode.
        if (subMode == SUBMODE_SHOUSAI_MANAGER)
        {
            buinShousai.SetManagerLock(true);
        }
        LockButtonControl(true);
    }

    public void OnNowLockButtonPress()
    {
        if (subMode == SUBMODE_SHOUSAI_MANAGER)
        {
            buinShousai.SetManagerLock(false);
        }
        LockButtonControl(false);
    }

    public void OnTuikaNyubuKetteiButton()
    {
        // Does nothing until at least one member has been picked.
        if(nyubuSelectCnt > 0)
        {
            OnOpenTuikaPopup();
        }
    }

    public void OnOpenTuikaPopup()
    {

    }

    public void OnPopupCancel()
    {
        // Closing starts from full scale 1.0 only when the popup is fully open; the cancel
        // callback runs in any mode.
        if( subMode == SUBMODE_NYUBU_POPUP)
        {
            subMode = SUBMODE_NYUBU_POPUP_CLOSE;
            popupScale = 1.0f;
        }
        if (popupCbCancel != null)
        {
            popupCbCancel();
        }
    }

    public void OnPopupOk()
    {
        if (popupCbOk != null)
        {
            popupCbOk();
        }
    }

    public void OnOpenNarabikaePopup()
    {
        if (pSortObj != null)
        {
            // Saves the current mode so Update can return to it when sorting ends. The sort popup
            // is opened with the argument 1.
            pSortObj.SetActive(true);
            oldsubMode = subMode;
            subMode = SUBMODE_NARABIKAE_POPUP_OPEN;
            if (pNarabikaeCtrl != null)
            {
                pNarabikaeCtrl.OpenNarabikaePopup(1);
            }
        }
    }

	public void	UnitListConnenctSuccess()
	{
		cGlobalData.AddDebugStr("UnitListConnenctSuccess 0000");
		// Global manager data is rebuilt only when the reply carries results. The FSM is signalled
		// in either case.
		if(	unitListData	!=	null &&
			unitListData.results != null )
		{
			cGlobalData.AddDebugStr("UnitListConnenctSuccess 1111");
			cGlobalData.CreateSenshuManagerData(unitListData);
		}
		cGlobalData.AddDebugStr("UnitListConnenctSuccess 2222");

		{
			cGlobalData.AddDebugStr("UnitListConnenctSuccess tusinOk == true");
			pPrfPlaymakerFSM.SendEvent("TRANSITION");
		}
	}

    public void UserEditConnectSuccess()
    {
    }

    //! ユニットリスト取得コネクト
    public void UnitListConnectStart()
    {
		// TRANSITION is sent before the request starts, and UnitListConnenctSuccess sends another
		// once the reply arrives through Notify.
		pPrfPlaymakerFSM.SendEvent("TRANSITION");
		cSystem.ServerMgr.Connect_UnitList( this, 
											cServerConnectManager.eGetPlayerManager.None,
											cServerConnectManager.eGetPlayerManagerGrade.None,
											false,
											true,
											cServerConnectManager.eGetPlayerManagerGrade.None);
    }

	public void CapacityExtendConnectStart(eCapacity set_capa)
	{
		eCapacity	capa	=	set_capa;
		switch(capa)
		{
		case eCapacity.KOUSHIEN_BUIN:
			cSystem.ServerMgr.Connect_CapacityExtend(this, cServerConnectManager.eCapacityExtendCode.Player);
			break;
		case eCapacity.CARD_BUIN:
			cSystem.ServerMgr.Connect_CapacityExtend(this, cServerConnectManager.eCapacityExtendCode.Member);
			break;
		case eCapacity.PRO_BUIN:
			cSystem.ServerMgr.Connect_CapacityExtend(this, cServerConnectManager.eCapacityExtendCode.ProPlayer);
			break;
		case eCapacity.CARD_MANAGER:
			cSystem.ServerMgr.Connect_CapacityExtend(this, cServerConnectManager.eCapacityExtendCode.Manager);
			break;
		}
	}

	/// <summary>
	/// Handles server responses. Argument[0] holds the connect type and Argument[1] the received
	/// payload. Error notices are then passed to telvarenUtility, and returning false stops the base
	/// Notify.
	/// </summary>
	public override bool Notify(cMonoBehaviourEx subject)
	{
		if (subject && (subject.SubjectData != null))
		{
			// One notification may carry several entries, and each is handled in order.
			var count = subject.SubjectData.Count();
			for (var i = 0; i < count; ++i)
			{
				switch (subject.SubjectData[i].Command)
				{
				case telvarenDefine.eSendType.ConnectFinished:
					{
						var type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];

						switch (type)
						{
						case cServerConnectManager.eConnectType.CapacityExtend:
							break;
						case cServerConnectManager.eConnectType.UnitList:
							{
								// The 'as' cast leaves unitListData null if the payload has
								// another type. UnitListConnenctSuccess then skips the rebuild but
								// still signals the FSM.
								unitListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUnitList;
								UnitListConnenctSuccess();
							}
							break;
                        case cServerConnectManager.eConnectType.UserEdit:
                            {
                                mReceiveCommonData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveItem;
                                UserEditConnectSuccess();
                            }
                            break;
                        }
					}
					break;

				case telvarenDefine.eSendType.ConnectError:
				{
					var type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];

					switch (type)
					{
					case cServerConnectManager.eConnectType.CapacityExtend:
						break;
					case cServerConnectManager.eConnectType.UnitList:
						break;
                    case cServerConnectManager.eConnectType.UserEdit:
                        break;
					}
				}
				break;

				default:
					break;
				}
			}
		}

		// This runs after every entry is processed, so a failed check stops the base Notify only
		// after the replies above have been handled.
		if (telvarenUtility.CheckNotifyConnectError(subject) == false)	return	false;
		
		return	base.Notify(subject);
	}

}
