/*
 * Runs a lobby screen where the user picks either one team member (as captain, as the player to
 * receive a finisher move, or as an item target) or several draft players to register as pros.
 * Player plates are built from the BuinPlate prefab and filled by BuinStateSet or SenshuStateSet,
 * whose callbacks send taps to OnDispShousai (single pick) or OnSelect (multi pick). subMode is
 * set by an OnOpen* method and gates OnSelectOk, which moves to the matching popup sub-mode and
 * saves oldSubMode so the cancel and error callbacks can return to it. Init must run first because
 * it creates the id lists. Confirm and back actions are reported to the lobby's PlayMaker FSM as
 * SWITCH_1, BACK and TRANSITION events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 選手選択
/// </summary>
public class cSenshuSentaku : MonoBehaviour
{
    /// <summary>
    /// Each SELECT sub-mode pairs with the POPUP value that OnSelectOk switches to; the values are
    /// only ever compared for equality.
    /// </summary>
    readonly int SUBMODE_CAPTAIN_SELECT = 0;
    readonly int SUBMODE_CAPTAIN_POPUP = 1;
    readonly int SUBMODE_FINISHER_SELECT = 2;
    readonly int SUBMODE_FINISHER_POPUP = 3;
    readonly int SUBMODE_STOUROKU_SELECT = 4;
    readonly int SUBMODE_STOUROKU_POPUP = 5;

    /// <summary>
    /// Item pair: OnOpenItem sets the select value, OnSelectOk moves it to the popup value, and
    /// OnPushBackButton treats the two differently.
    /// </summary>
    readonly int SUBMODE_ITEM_SELECT = 21;
    readonly int SUBMODE_ITEM_POPUP = 22;

    /// <summary>
    /// Entered through OnGoProItiran; OnGoProItiranAfter always sets the mode back to
    /// SUBMODE_STOUROKU_SELECT.
    /// </summary>
    readonly int SUBMODE_STOUROKU_SELECT_ITIRAN = 50;   //登録選手一覧からの呼び出し

    /// <summary>
    /// Set by OnSelectOk when the current pro count plus the selected count would exceed
    /// cardpro_max.
    /// </summary>
    readonly int SUBMODE_STOUROKU_ERROR = 80;   //プロ登録エラー
	/// <summary>
	/// Set by Init. OnSelectOk only acts in a SELECT mode, and OnSentakuPopupOk does nothing while
	/// this value is set.
	/// </summary>
	readonly int SUBMODE_WAIT = 99;		//待機
    /// <summary>
    /// Set by OnSentakuEnd; CheckScriptSinkou returns true only in this mode.
    /// </summary>
    readonly int SUBMODE_END = 100;		//終了

    [SerializeField]
    GameObject titleObjCaptain;
    [SerializeField]
    GameObject titleObjFinisher;
    [SerializeField]
    GameObject titleObjSenshuToroku;

    [SerializeField]
    UnityEngine.UI.Text setumeiText;

    /// <summary>
    /// Parent of the plates made by the Add* methods; Init destroys all of its children.
    /// </summary>
    [SerializeField]
    GameObject buinContextObj;
    [SerializeField]
    UnityEngine.UI.ScrollRect buinScroll;

    /// <summary>
    /// Parent of the plates shown in the registration popup; OnSelectOk empties and rebuilds it
    /// each time it opens that popup.
    /// </summary>
    [SerializeField]
    GameObject tourokuContextObj;
    [SerializeField]
    UnityEngine.UI.ScrollRect tourokuScroll;

    [SerializeField]
    GameObject tourokuNinzuTextObj;
    [SerializeField]
    UnityEngine.UI.Text tourokuNinzuText;

    //登録するID
    List<int> buinIdList;
    /// <summary>
    /// Ids picked in registration mode. OnSelect adds and removes them, OnSelectOk builds popup
    /// plates from them, and GetSelectIdList returns this same list object.
    /// </summary>
    List<int> selectIdList;
    [SerializeField]
    Sprite tourokuIconImg;

    /// <summary>
    /// -1 means no single pick. OnDispShousai sets and clears it, and OnSelect overwrites it with
    /// the id of the last plate tapped.
    /// </summary>
    int selectCharId;

    /// <summary>
    /// The plate highlighted in single-pick mode, kept so that tapping another plate can clear its
    /// highlight first.
    /// </summary>
    cPelvetorBuinPlate m_NowSelectData;

    //状態表示ウィンドウ
    [SerializeField]
    GameObject stateWindowObj;
    [SerializeField]
    cCharactorStatus stateWindow;

    [SerializeField]
    GameObject okButton;
    [SerializeField]
    GameObject tourokuItiranButton;

    [SerializeField]
    cPopupController popupCtr;
    [SerializeField]
    cCharactorStatus stateWindowPopup;
    [SerializeField]
    cPopupController tourokuPopupCtr;
    [SerializeField]
    cPopupController tourokuErrorPopupCtr;

	//SceneLobbyのFSM
	[SerializeField]
	PlayMakerFSM m_SceneLobbyFsm;
	/// <summary>
	/// Cache for pSceneLobby, filled on first access.
	/// </summary>
	private cSceneLobby m_SceneLobby = null;
	/// <summary>
	/// Searches for the "SceneLobby" object by name only while the cache is null, so it searches
	/// again on each access until the object exists. OnOpenCaptain, OnOpenFinisher,
	/// OnOpenSenshuToroku and OnGoProItiran read pHeaderUi from it directly, so that object must
	/// exist when they run.
	/// </summary>
	private cSceneLobby pSceneLobby{
		get{
			if( m_SceneLobby == null ){
				GameObject l_obj = GameObject.Find( "SceneLobby" );
				if( l_obj != null ){
					m_SceneLobby = l_obj.GetComponent<cSceneLobby>();
				}	
			}
			return m_SceneLobby;
		}
	}
    /// <summary>
    /// An FSM assigned in the inspector takes priority; otherwise it uses the PlayMakerFSM on the
    /// SceneLobby object. It stays null when neither exists.
    /// </summary>
    private PlayMakerFSM pSceneLobbyFsm{
        get{
            if( m_SceneLobbyFsm == null && pSceneLobby != null ){
                m_SceneLobbyFsm = pSceneLobby.GetComponent<PlayMakerFSM>();
            }
            return m_SceneLobbyFsm;
        }
    }

    //登録人数／追放解除人数
    bool tourokuOpenFlg;

	//3.0i 顔画像等の画像差し替え処理に使用する
	[SerializeField]
	[Header("顔画像等の画像差し替え処理に使用する")]
	private cFacePlateSpriteChanger m_FChanger;
	/// <summary>
	/// When not assigned, it looks under SceneLobby at Variable/Common/FaceSpriteChanger. If it is
	/// still null, plates get no position images and the rarity getters return null sprites.
	/// </summary>
	private cFacePlateSpriteChanger pFChanger{
		get{
			if( m_FChanger == null && pSceneLobby != null){
				Transform l_trans = pSceneLobby.transform.FindChild("Variable/Common/FaceSpriteChanger");
				if( l_trans != null ){
					m_FChanger = l_trans.GetComponent<cFacePlateSpriteChanger>();
				}
			}
			return m_FChanger;
		}
	}
	/// <summary>
	/// The SELECT mode that OnSelectOk saves before entering a popup. Cancel and error-OK restore
	/// it, as does OnSelectOk itself when the character lookup fails.
	/// </summary>
	int oldSubMode;
    int subMode;
    /// <summary>
    /// Matches selectIdList.Count after each OnSelect. It is added to the current pro count both
    /// for the display and for the limit check in OnSelectOk.
    /// </summary>
    int selectCnt;
    cServerConnectManager.cReceiveItem mReceiveCommonData;

    // Use this for initialization
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // OnSelectOk sets this flag after opening the registration popup. The popup scroll is
        // reset to the top every frame, with its movement type reapplied, until the popup reports
        // that it has finished opening.
        if(tourokuOpenFlg == true)
        {
            tourokuScrollInit();
            if (tourokuPopupCtr != null)
            {
                if(tourokuPopupCtr.CheckOpenFinish() == true)
                {
                    tourokuOpenFlg = false;
                }
            }
        }
    }

    /// <summary>
    /// Requires Init to have run, because buinIdList is created there. Each call loads and
    /// instantiates a new plate, fills it from team 0, and wires its taps to OnDispShousai.
    /// </summary>
    public void AddSenshuId(int senshu_id)
    {
        //newは使わずListの追加をしてAddするようにする
        buinIdList.Add(senshu_id);

        GameObject container = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;

        BuinStateSet(senshu_id, container.GetComponent<cPelvetorBuinPlate>());

        // Assigning transform.parent keeps the world transform, so the local scale is reset to one
        // afterwards.
        container.transform.parent = buinContextObj.transform;
        container.transform.localScale = Vector3.one;

    }
    /// <summary>
    /// 専用
    /// </summary>
    public void AddSenshuIdKegaIcon(int senshu_id)
    {
        //newは使わずListの追加をしてAddするようにする
        buinIdList.Add(senshu_id);

        GameObject container = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;

        BuinStateSet(senshu_id, container.GetComponent<cPelvetorBuinPlate>(),true);

        container.transform.parent = buinContextObj.transform;
        container.transform.localScale = Vector3.one;

    }
	


    /// <summary>
    /// ドラフト以外の選手一覧作成
    /// </summary>
    public void AddSenshuTourokuPara(cCharactorData.Parameta set_param)
    {
        if (set_param != null)
        {
            //newは使わずListの追加をしてAddするようにする
            buinIdList.Add(set_param.id);

            GameObject container = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;

            SenshuStateSet(set_param, container.GetComponent<cPelvetorBuinPlate>());
            container.SafeSetParent(buinContextObj);
            container.transform.localScale = Vector3.one;
        }
    }


    /// <summary>
    /// Resets the lists, the selection (to -1), the plates, the popups and the optional buttons.
    /// Both lists are created here on the first call, so Init must come before any Add* or OnOpen*
    /// call.
    /// </summary>
    public void Init()
    {
        Debug.Log("cSenshuSentaku Init()");

        if (buinIdList == null)
        {
            buinIdList = new List<int>();
        }

        // Existing lists are cleared rather than replaced, so callers still holding the list from
        // GetSelectIdList see it emptied.
        buinIdList.Clear();

        if (selectIdList == null)
        {
            selectIdList = new List<int>();
        }

        selectIdList.Clear();

        selectCharId = -1;

        foreach (Transform child in buinContextObj.transform)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old plates are still
            // children of buinContextObj until then.
            Destroy(child.gameObject);
        }

        // Starting in WAIT makes OnSelectOk and OnSentakuPopupOk ignore input until an OnOpen*
        // method sets a real mode.
        subMode = SUBMODE_WAIT;
        oldSubMode = SUBMODE_WAIT;

        if (popupCtr != null)
        {
            popupCtr.OnInitAll();
        }

        if (tourokuPopupCtr != null)
        {
            tourokuPopupCtr.OnInitAll();
        }

        if (tourokuErrorPopupCtr != null)
        {
            tourokuErrorPopupCtr.OnInitAll();
        }

        stateWindowObj.SetActive(false);

        if (okButton != null)
        {
            okButton.SetActive(false);
        }

        if (tourokuItiranButton != null)
        {
            tourokuItiranButton.SetActive(false);
        }

        if (tourokuNinzuTextObj != null)
        {
            tourokuNinzuTextObj.SetActive(false);
        }


        selectCnt = 0;
        tourokuOpenFlg = false;

    }

    /// <summary>
    /// SetTitle
    /// </summary>
    public void SetTitleInit()
    {
        // Hides all three title objects so the OnOpen* method that follows can show exactly one.
        SetTitleCaptain(false);
        SetTitleFinisher(false);
        SetTitleSenshuToroku(false);
    }

    public void SetSetumeiText(string set_str)
    {
        if (setumeiText != null)
        {
            setumeiText.text = set_str;
        }
    }

    //キャプテン選択
    public void OnOpenCaptain()
    {
        // Single-pick mode for the captain: the header UI is hidden and the plates use the
        // OnDispShousai flow.
        SetTitleInit();
        SetTitleCaptain(true);
        SetSetumeiText("新しいキャプテンを指名してください。");
        subMode = SUBMODE_CAPTAIN_SELECT;

        if( pSceneLobby.pHeaderUi != null ){
            pSceneLobby.pHeaderUi.OnDispUINone();
        }

        OnSentakuStart();
    }

    //必殺技している司令塔選択
    public void OnOpenFinisher()
    {
        // Single-pick mode for the finisher target; on confirm, OnSentakuPopupOk also switches the
        // header to main-only.
        SetTitleInit();
        SetTitleFinisher(true);
        SetSetumeiText("必殺技を伝授したい選手を選んでください。");
        subMode = SUBMODE_FINISHER_SELECT;

        if( pSceneLobby.pHeaderUi != null ){
            pSceneLobby.pHeaderUi.OnDispUINone();
        }

        OnSentakuStart();
    }

    //選手登録
    public void OnOpenSenshuToroku()
    {
        // Multi-pick registration mode. The OK button is shown immediately, unlike in single-pick
        // mode, where OnDispShousai shows it only after a pick.
        SetTitleInit();
        SetTitleSenshuToroku(true);
        SetSetumeiText("登録する選手をタッチしてください。");
        subMode = SUBMODE_STOUROKU_SELECT;

        if (okButton != null)
        {
            okButton.SetActive(true);
        }

        if (tourokuItiranButton != null)
        {
            tourokuItiranButton.SetActive(true);
        }

        if (tourokuNinzuTextObj != null)
        {
            tourokuNinzuTextObj.SetActive(true);
        }
        // No player is selected yet, so the counter starts at the current pro count alone.
        SetTourokuNinzuText(cGlobalData.proCharData.GetDataMax());

        if( pSceneLobby.pHeaderUi != null ){
            pSceneLobby.pHeaderUi.OnDispUIHelpOnly();
        }

        OnSentakuStart();

        // 2016.03.14 チュートリアル中の注意書き表示とselect以外を押せなくする.
        if (pSceneLobby != null)
        {
            // When a tutorial controller is present, it is switched to the draft tutorial setting
            // and asked to check its active state.
            cTutorialModeController tmc = pSceneLobby.GetTutorialModeController();

            if (tmc != null)
            {
                tmc.SetTutorialModeDoraft();
                tmc.OnTutorialActiveCheck();
            }
        }
    }

    //アイテム使用先
    public void OnOpenItem()
    {
        // Reuses the captain title object and leaves the header as it is, unlike the other OnOpen*
        // methods.
        SetTitleInit();
        SetTitleCaptain(true);
        SetSetumeiText("アイテムを使用する選手を選択してください。");
        subMode = SUBMODE_ITEM_SELECT;
        OnSentakuStart();
    }

    /// <summary>
    /// Scrolls the plate list to the top and makes it elastic only when it has more than 8 plates:
    /// 8 plates give Clamped, 9 give Elastic. It then sends SWITCH_1 to the lobby FSM.
    /// </summary>
    public void OnSentakuStart()
    {
        if (buinScroll != null)
        {
            buinScroll.verticalNormalizedPosition = 1.0f;
            if (buinIdList.Count > 8)
            {
                buinScroll.movementType = ScrollRect.MovementType.Elastic;
            }
            else
            {
                buinScroll.movementType = ScrollRect.MovementType.Clamped;
            }
        }

        if (pSceneLobbyFsm != null)
        {
            pSceneLobbyFsm.SendEvent("SWITCH_1");
            cGlobalData.AddDebugStr("sceneLobbyFsm SWITCH_1");
        }

        cGlobalData.AddDebugStr("senshuSentaku OnSentakuStart");

        if (buinScroll != null)
        {
            // The assigned ScrollRect must actually be a cLongPressScroll; any other type makes
            // this cast throw InvalidCastException.
            cLongPressScroll csc = (cLongPressScroll)buinScroll;

            csc.InitLongButton();
        }
    }

    //キャプテンタイトル制御
    public void SetTitleCaptain(bool set_flg)
    {
        if (titleObjCaptain != null)
        {
            titleObjCaptain.SetActive(set_flg);
        }

    }

    //必殺技タイトル制御
    public void SetTitleFinisher(bool set_flg)
    {
        if (titleObjFinisher != null)
        {
            titleObjFinisher.SetActive(set_flg);
        }

    }

    //選手登録タイトル制御
    public void SetTitleSenshuToroku(bool set_flg)
    {
        if (titleObjSenshuToroku != null)
        {
            titleObjSenshuToroku.SetActive(set_flg);
        }

    }

    /// <summary>
    /// Displays "selected plus current / cardpro_max"; for example, 12 and a max of 30 show
    /// "12/30". Starting from string.Empty makes the + operators concatenate strings instead of
    /// adding numbers.
    /// </summary>
    public void SetTourokuNinzuText(int set_ninzu)
    {
        if (tourokuNinzuText != null)
        {
            tourokuNinzuText.text = string.Empty + set_ninzu + "/" + cGlobalData.cardpro_max;
        }
    }

	//レアリティ ★
    public void BuinStateSet(int id, cPelvetorBuinPlate _plate , bool kegaIconFlg = false)
    {
        // Looks the id up in team 0. The id must exist there, because the result is used below
        // without a null check.
        if (_plate != null)
        {
            cCharactorData.Parameta _temp = cGlobalData.teamdata[0].GetCheckID(id);

            _plate.Init();

            int posi_id = _temp.mainposition;

            if( pFChanger != null ){
                _plate.SetPositionImg( pFChanger.GetPlateColor( posi_id ) );
            }

            // Position ids 1 to 9 map to name indexes 0 to 8 (id 3 uses index 2). Other ids still
            // get a plate colour but no name image.
            if (pFChanger != null && posi_id >= 1 && posi_id <= 9)
            {
                _plate.SetPositionNameImg(pFChanger.GetPosiName(posi_id - 1));
            }

            _plate.SetName(_temp.familyname);
            _plate.SetFacePlateImg(_temp, GetRarityWindowSprite(_temp.rare), GetRaritySprite( _temp.rare) );
            _plate.SetPlateType(cPelvetorBuinPlate.ePlateType.PLAYER);
            _plate.SetCharId(_temp.id);

            // The icon is only ever switched on here; with the flag off, or no injury, the plate
            // keeps whatever state its Init left.
            if (kegaIconFlg)
            {//選択部屋に持っていく.
                if (_temp.injury == true)
                {
                    _plate.SetKegaIconActive(true);
                }
            }
            // Taps on team plates go to the single-pick handler OnDispShousai.
            _plate.SetCallBackEx(OnDispShousai);    //状態表示コールバック登録

        }

    }


    /// <summary>
    /// Fills the plate the same way as BuinStateSet but from the parameters passed in, and sends
    /// taps to the multi-pick handler OnSelect.
    /// </summary>
    public void SenshuStateSet(cCharactorData.Parameta get_para, cPelvetorBuinPlate _plate)
    {
        if (_plate != null)
        {
            _plate.Init();

            int posi_id = get_para.mainposition;

            if( pFChanger != null ){
                _plate.SetPositionImg( pFChanger.GetPlateColor( posi_id ) );
            }

            if (pFChanger != null && posi_id >= 1 && posi_id <= 9)
            {
                _plate.SetPositionNameImg(pFChanger.GetPosiName(posi_id - 1));
            }

            _plate.SetName(get_para.familyname);

            _plate.SetFacePlateImg(get_para,GetRarityWindowSprite(get_para.rare), GetRaritySprite(get_para.rare) );

            _plate.SetPlateType(cPelvetorBuinPlate.ePlateType.PLAYER);
            _plate.SetCharId(get_para.id);

            _plate.SetCallBackEx(OnSelect);    //状態表示コールバック登録
        }

    }

    /// <summary>
    /// 一覧用生成
    /// </summary>
    public void PopupSenshuItiranCreate(cCharactorData.Parameta get_para, cPelvetorBuinPlate _plate)
    {
        // Fills the plate like SenshuStateSet but registers no tap callback, so plates built here
        // for the registration popup do not call back into this class.
        if (_plate != null)
        {
            _plate.Init();

            int posi_id = get_para.mainposition;

            if( pFChanger != null ){
                _plate.SetPositionImg( pFChanger.GetPlateColor( posi_id ) );
            }

            if (pFChanger != null && posi_id >= 1 && posi_id <= 9)
            {
                _plate.SetPositionNameImg(pFChanger.GetPosiName(posi_id - 1));
            }

            _plate.SetName(get_para.familyname);

            _plate.SetFacePlateImg(get_para, GetRarityWindowSprite(get_para.rare), GetRaritySprite( get_para.rare) );

            _plate.SetPlateType(cPelvetorBuinPlate.ePlateType.PLAYER);
            _plate.SetCharId(get_para.id);
        }

    }

    /// <summary>
    /// 2015.2.22 
    /// 状態表示指定型のコントロール手法
    /// </summary>
    public void OnDispShousai(cPelvetorBuinPlate _buinData)
    {
        // Handles three cases: no current pick, the same plate tapped again (clears the pick), or
        // a different plate (clears the old highlight and picks the new one).
        if( selectCharId == -1)
        {
            if (_buinData != null)
            {
                m_NowSelectData = _buinData;
                selectCharId = _buinData.GetCharaID();

                // If the plate already reports itself selected, its flags and the OK button are
                // cleared, but selectCharId and m_NowSelectData still refer to it.
                if (_buinData.CheckSelect())
                {
                    _buinData.SetDarkImgActive(false);
                    _buinData.SetSelectIconActive(false);
                    _buinData.SetSelectWakuActive(false);
                    _buinData.SetSelectFlg(false);

                    if (okButton != null)
                    {
                        okButton.SetActive(false);
                    }

                }
                else
                {
                    _buinData.SetDarkImgActive(false);
                    _buinData.SetSelectIconActive(true);
                    _buinData.SetSelectWakuActive(true);
                    _buinData.SetSelectFlg(true);

                    // Single-pick status comes from team 0, while OnSelect reads draft data.
                    cCharactorData.Parameta temp = cGlobalData.teamdata[0].GetCheckID(selectCharId);

                    if (temp != null)
                    {
                        stateWindow.SetStatusData(temp);
                        stateWindow.UpdateStatusWindow();
						// 消費アイテムが無ければEffectIconを非表示 3.0 FIX
						stateWindow.SetActiveItemEffectIcon(false);
                        stateWindowObj.SetActive(true);
                    }

                    if (okButton != null)
                    {
                        okButton.SetActive(true);
                    }
                }

            }

        }
        else if(selectCharId == _buinData.GetCharaID())
        {
            //解除
            selectCharId = -1;
            // Clearing both fields returns the handler to its first case, so the next tap starts a
            // new pick.
            m_NowSelectData = null;

            _buinData.SetDarkImgActive(false);
            _buinData.SetSelectIconActive(false);
            _buinData.SetSelectWakuActive(false);
            _buinData.SetSelectFlg(false);
            stateWindowObj.SetActive(false);

            if (okButton != null)
            {
                okButton.SetActive(false);
            }
        }
        else
        {
            // The old plate's highlight is cleared before the new plate is stored, so only one
            // plate stays highlighted.
            if (m_NowSelectData != null)
            {
                //旧選択を解除
                m_NowSelectData.SetDarkImgActive(false);
                m_NowSelectData.SetSelectIconActive(false);
                m_NowSelectData.SetSelectWakuActive(false);
                m_NowSelectData.SetSelectFlg(false);
            }

            //新選択をセットする.
            m_NowSelectData = _buinData;
            selectCharId = _buinData.GetCharaID();

            if (_buinData.CheckSelect())
            {
                _buinData.SetDarkImgActive(false);
                _buinData.SetSelectIconActive(false);
                _buinData.SetSelectWakuActive(false);
                _buinData.SetSelectFlg(false);

            }
            else
            {
                _buinData.SetDarkImgActive(false);
                _buinData.SetSelectIconActive(true);
                _buinData.SetSelectWakuActive(true);
                _buinData.SetSelectFlg(true);

                cCharactorData.Parameta temp = cGlobalData.teamdata[0].GetCheckID(selectCharId);

                if (temp != null)
                {
                    stateWindow.SetStatusData(temp);
                    stateWindow.UpdateStatusWindow();
                    stateWindowObj.SetActive(true);
                }

                if (okButton != null)
                {
                    okButton.SetActive(true);
                }
            }

        }

        Debug.Log("OnDispShousai selectCharId:"+ selectCharId);
    }

    /// <summary>
    /// Acts only in SUBMODE_STOUROKU_SELECT. After the plate's own OnSentaku runs, CheckSelect
    /// decides whether the id is added to the list or removed from it.
    /// </summary>
    public void OnSelect(cPelvetorBuinPlate _buinData)
    {

        //登録時のみ状態表示をOnにする
        if (subMode == SUBMODE_STOUROKU_SELECT)
        {
            _buinData.OnSentaku();

            selectCharId = _buinData.GetCharaID();

            if (_buinData.CheckSelect() == true)
            {
                selectIdList.Add(selectCharId);
                selectCnt = selectIdList.Count;
                // The counter shows the selected count plus the current pro count; for example, 2
                // selected with 10 pros shows 12.
                SetTourokuNinzuText(selectCnt + cGlobalData.proCharData.GetDataMax());
            }
            else
            {
                // Removes entries equal to the tapped id; the loop keeps going after a match.
                for (int i = 0; i < selectIdList.Count; i++)
                {
                    if (selectIdList[i] == selectCharId)
                    {
                        selectIdList.RemoveAt(i);
                    }
                }

                selectCnt = selectIdList.Count;
                SetTourokuNinzuText(selectCnt + cGlobalData.proCharData.GetDataMax());
            }

            // Registration candidates are looked up in draft data rather than team data; the
            // status window is shown only when the lookup succeeds.
            cCharactorData.Parameta temp = cGlobalData.draftCharData.GetCheckID(selectCharId);

            if (temp != null)
            {
                stateWindow.SetStatusData(temp);
                stateWindow.UpdateStatusWindow();
                stateWindowObj.SetActive(true);
            }
        }
    }
	
	/// <summary>
	/// 3.0i
	/// レアリティに準じたウィンドウのスプライトを返す
	/// </summary>
	/// <returns>The rarity window sprite.</returns>
	/// <param name="_rarity">Rarity</param>
	public Sprite GetRarityWindowSprite( string _rarity ){
		// GetRareNo turns the rarity string into an index for the changer's plate sprites; the
		// result is null without a changer.
		int no = cGlobalData.GetRareNo( _rarity );
		if( pFChanger != null ){
			return pFChanger.GetRarePlate( no );
		}
		return null;
	}

	/// <summary>
	/// 3.0i
	/// レアリティに準じたアイコン返す
	/// </summary>
	/// <returns>The rarity sprite.</returns>
	/// <param name="_rarity">Rarity.</param>
	public Sprite GetRaritySprite( string _rarity ){
		int no = cGlobalData.GetRareNo( _rarity );
		if( pFChanger != null ){
			return pFChanger.GetRareIcon( no );
		}
		return null;
	}

    /// <summary>
    /// Acts only in a SELECT mode and saves that mode in oldSubMode first. The ifs that follow each
    /// check the updated subMode, but no POPUP value matches a later SELECT test, so at most one
    /// switch happens.
    /// </summary>
    public void OnSelectOk()
    {
        //ポップアップ表示
        if (subMode == SUBMODE_CAPTAIN_SELECT
            || subMode == SUBMODE_FINISHER_SELECT
            || subMode == SUBMODE_STOUROKU_SELECT
            || subMode == SUBMODE_ITEM_SELECT)
        {
            oldSubMode = subMode;

            //選択中に戻れるようにしていた現状を保存する
            if (subMode == SUBMODE_CAPTAIN_SELECT)
            {
                subMode = SUBMODE_CAPTAIN_POPUP;

            }

            if (subMode == SUBMODE_FINISHER_SELECT)
            {
                subMode = SUBMODE_FINISHER_POPUP;

            }

            if (subMode == SUBMODE_ITEM_SELECT)
            {
                subMode = SUBMODE_ITEM_POPUP;

            }

            if (subMode == SUBMODE_STOUROKU_SELECT)
            {
                // The limit uses a strict >: 27 pros plus 3 selected against a max of 30 passes,
                // while 28 plus 3 opens the error popup.
                if( cGlobalData.proCharData.GetDataMax() + selectCnt > cGlobalData.cardpro_max )
                {
                    subMode = SUBMODE_STOUROKU_ERROR;
                    if (tourokuErrorPopupCtr != null)
                    {
                        // The popup's OK goes to OnErrorPopupOk, which restores the saved mode.
                        // The other button goes to OnGoProItiran, which accepts
                        // SUBMODE_STOUROKU_ERROR.
                        tourokuErrorPopupCtr.OnPopupOpenOKCancel("登録選手数が上限に達しています。\n登録人数を減らすか、プロ選手一覧から\n選手枠拡張を行ってください。", OnErrorPopupOk,OnErrorPopupProitiran);
                    }
                }
                else
                {
                    subMode = SUBMODE_STOUROKU_POPUP;

                    if (tourokuContextObj != null)
                    {
                        // Old popup plates are destroyed first so that opening the popup again
                        // does not add duplicates.
                        foreach (Transform child in tourokuContextObj.transform)
                        {
                            Destroy(child.gameObject);
                        }

                        for (int i = 0; i < selectIdList.Count; i++)
                        {
                            GameObject container = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;

                            // When the draft lookup returns null, the plate is still parented into
                            // the popup but left unfilled.
                            cCharactorData.Parameta temp = cGlobalData.draftCharData.GetCheckID(selectIdList[i]);

                            if (temp != null)
                            {
                                PopupSenshuItiranCreate(temp, container.GetComponent<cPelvetorBuinPlate>());
                            }


                            container.SafeSetParent( tourokuContextObj );
                            container.transform.localScale = Vector3.one;

                        }

                    }

                    if (tourokuPopupCtr != null)
                    {
                        tourokuPopupCtr.OnPopupOpenOKCancel("以下の選手を登録します。", OnSentakuPopupOk, OnSentakuPopupCancel);
                   }

                    //サイズを変更し、上限を再計算させる
                    tourokuScrollInit();
                    // Starts the per-frame scroll reset in Update, which stops once the popup
                    // reports that opening has finished.
                    tourokuOpenFlg = true;
                }
            }
            else
            {

                // The single-pick popups need a valid selectCharId in team 0. When there is none
                // (including -1), no popup opens and the mode reverts so the user can keep
                // choosing.
                cCharactorData.Parameta temp = cGlobalData.teamdata[0].GetCheckID(selectCharId);

                //3.5 artf18187
                if( temp != null ){
                    if (stateWindowPopup != null)
                    {
                        stateWindowPopup.SetStatusData(temp);
                        stateWindowPopup.UpdateStatusWindow();
                    }

                    if (popupCtr != null)
                    {
                        if (subMode == SUBMODE_FINISHER_POPUP)
                        {
                            popupCtr.OnPopupOpenOKCancel("この選手に必殺技を伝授します。", OnSentakuPopupOk, OnSentakuPopupCancel);

                        }

                        if (subMode == SUBMODE_CAPTAIN_POPUP)
                        {
                            popupCtr.OnPopupOpenOKCancel("この選手をキャプテンにします。", OnSentakuPopupOk, OnSentakuPopupCancel);

                        }

                        if (subMode == SUBMODE_ITEM_POPUP)
                        {
                            popupCtr.OnPopupOpenOKCancel("この選手にアイテムを使用します。", OnSentakuPopupOk, OnSentakuPopupCancel);

                        }
                    }
                }else{
                    subMode = oldSubMode;
                }

                Debug.Log("OnSelectOk selectCharId:" + selectCharId);
            }
        }
    }

    public void OnSentakuPopupOk()
    {
        // Ignored when there is no FSM or the mode is WAIT. Every other mode ends by sending BACK
        // to the lobby FSM.
        if (pSceneLobbyFsm != null && subMode != SUBMODE_WAIT )
        {
            if (subMode == SUBMODE_STOUROKU_POPUP)
            {
                ProTouroku();
            }
            else if (subMode == SUBMODE_FINISHER_POPUP)
            {
                // Only the finisher confirmation switches the header to main-only here.
                pSceneLobby.pHeaderUi.OnDispUIMainOnly();
            }

            pSceneLobbyFsm.SendEvent("BACK");

            Debug.Log("OnSentakuPopupOk selectCharId:" + selectCharId);
        }
    }

    public void ProTouroku()
    {
        if (selectIdList != null)
        {
        }
    }

	/// <returns>The select identifier list.</returns>
	public List<int> GetSelectIdList(){
		// Returns the live list, not a copy, so changes made by the caller affect this component.
		return selectIdList;
	}

    //サイズを変更するようにした
    public void tourokuScrollInit()
    {

        // The popup list becomes elastic only when more than 4 ids are selected: 4 give Clamped, 5
        // give Elastic. Init must have run, because selectIdList is read here.
        if (tourokuScroll != null)
        {
            tourokuScroll.verticalNormalizedPosition = 1.0f;
            if (selectIdList.Count > 4)
            {
                tourokuScroll.movementType = ScrollRect.MovementType.Elastic;
            }
            else
            {
                tourokuScroll.movementType = ScrollRect.MovementType.Clamped;
            }
        }
    }

    /// <summary>
    /// Allowed only from registration select mode or the limit error popup. It shows only the back
    /// button in the header and sends SWITCH_1 to the lobby FSM.
    /// </summary>
    public void OnGoProItiran()
    {
        if (subMode == SUBMODE_STOUROKU_SELECT
            || subMode == SUBMODE_STOUROKU_ERROR)
        {
            subMode = SUBMODE_STOUROKU_SELECT_ITIRAN;

            if( pSceneLobby.pHeaderUi != null ){
                pSceneLobby.pHeaderUi.OnDispUIBackOnly();
            }

            pSceneLobbyFsm.SendEvent("SWITCH_1");
        }
    }

    /// <summary>
    /// Always returns to registration select mode and recomputes the counter, because GetDataMax is
    /// read again after the pro list screen.
    /// </summary>
    public void OnGoProItiranAfter()
    {
        subMode = SUBMODE_STOUROKU_SELECT;

        if( pSceneLobby.pHeaderUi != null ){
            pSceneLobby.pHeaderUi.OnDispUIHelpOnly();
        }
        SetTourokuNinzuText(selectCnt + cGlobalData.proCharData.GetDataMax());
    }

    public void OnSentakuPopupCancel()
    {
        // Returns to the SELECT mode saved by OnSelectOk, so the current picks stay and OK can be
        // pressed again.
        subMode = oldSubMode;
    }

    public void OnErrorPopupOk()
    {
        // Same restore as a cancel, used by the limit error popup's OK button.
        subMode = oldSubMode;
        Debug.Log("OnErrorPopupOk() subMode:" + subMode);
    }

    public void OnErrorPopupProitiran()
    {
        OnGoProItiran();
    }

    public int GetSelectCharId()
    {
        return selectCharId;
    }

    /// <summary>
    /// Forwards to the main status window's StatusChange when one is assigned.
    /// </summary>
    public void OnChangeStateWindow()
    {
        if (stateWindow != null)
        {
            stateWindow.StatusChange();
        }
    }

    /// <summary>
    /// Forwards to the popup status window's StatusChange when one is assigned.
    /// </summary>
    public void OnChangeStateWindowPopup()
    {
        if (stateWindowPopup != null)
        {
            stateWindowPopup.StatusChange();
        }
    }

    public void OnSentakuEnd()
    {

        // Registration confirmation sends BACK, and every other mode sends TRANSITION. Both paths
        // then set END, which CheckScriptSinkou reports.
        if (subMode == SUBMODE_STOUROKU_POPUP)
        {
            pSceneLobbyFsm.SendEvent("BACK");
        }
        else
        {
            pSceneLobbyFsm.SendEvent("TRANSITION");
        }
        
        subMode = SUBMODE_END;
        Debug.Log("OnSentakuEnd selectCharId:" + selectCharId);
    }

	/// <summary>
	/// 3.0i 
	/// 高速演出実行チェック
	/// </summary>
	/// <returns><c>true</c>, if script sinkou was checked, <c>false</c> otherwise.</returns>
	public bool CheckScriptSinkou(){
		// True only after OnSentakuEnd has run; Init resets the mode to WAIT.
		if( subMode == SUBMODE_END ){
			return true;
		}
		return false;
	}

    //2015/03/24 追加
    //アイテム使用、戻る終了用.
    public void OnPushBackButton()
    {
        // From item select, BACK is sent. From the item popup, the popup's right button is pressed
        // first and then TRANSITION is sent. Every other mode sends TRANSITION.
        if (subMode == SUBMODE_ITEM_SELECT)
        {
            pSceneLobbyFsm.SendEvent("BACK");
        }
        else if (subMode == SUBMODE_ITEM_POPUP)
        {
            if (popupCtr != null)
            {
                popupCtr.OnPushButtonRight();
            }
            pSceneLobbyFsm.SendEvent("TRANSITION");
        }
        else
        {
            pSceneLobbyFsm.SendEvent("TRANSITION");
        }

    }

}
