/*
 * Drives one selectable character plate in a list. It shows the face, rarity, position, name and a
 * set of overlay icons, and keeps a selected flag whose red frame pulses in Update. Taps are
 * routed to whichever of five controller types was stored through the SetBuinController overloads.
 * Selection and detail requests use the first non-null controller, checked in field order. Init
 * resets a reused plate to an unselected, unlocked, usable player with id -1, and SetCharData or
 * SetManagerData must follow before lock handling is switched on, because Update reads that data
 * only while lock handling is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Library.Common;

public class cPelvetorBuinPlate : MonoBehaviour
{
	/// <summary>
	/// The plate type picks which face icon object is shown and which controller method a tap
	/// calls; COACH is routed to a coach call only in the pelvetorController branch of
	/// OnSelectBuin.
	/// </summary>
	public enum ePlateType
	{
		PLAYER,
		MANAGER,
		COACH
	}

	[SerializeField]
	private Image positionImg;
	[SerializeField]
	private cGradient positionImgGradTop;
	[SerializeField]
	private cGradient positionImgGradBottom;
	[SerializeField]
	private Image positionEdgeImg;
	[SerializeField]
	private Image positionNameImg;
	[SerializeField]
	private Image rarePlateImg;
	[SerializeField]
	private Image rareIconImg;
	[SerializeField]
	private GameObject captainIconObj;
	[SerializeField]
	private cFacePlate m_FaceObj;
	[SerializeField]
	private GameObject darkObj;
	[SerializeField]
	private GameObject selectIconObj;
	[SerializeField]
	private Image selectIconImg;
	[SerializeField]
	private GameObject kegaIconObj;
	[SerializeField]
	private GameObject selectWakuObj;
	/// <summary>
	/// Looked up once from selectWakuObj by SetSelectWakuActive and cached; it stays null if that
	/// object has no Image.
	/// </summary>
	private Image wakuImg;
	private Color wakuColor;
	/// <summary>
	/// The pulse alpha runs from 0 to 1; wakuAlphaType 0 means it is rising and 1 means it is
	/// falling.
	/// </summary>
	private float wakuAlpha;
	private float wakuAlphaType;
    [SerializeField]
    private GameObject lockIconObj;
	/// <summary>
	/// lockFlg is the lock state currently shown; lockUseFlg turns lock handling on, so that Update
	/// mirrors the data's charlock and the gated selection branches refuse a locked plate.
	/// </summary>
	private bool lockFlg;
	private bool lockUseFlg;
	[SerializeField]
	private GameObject formationIconObj;
	private bool formationFlg;
    [SerializeField]
    private Text nameText;

	private ePlateType plateType;

	// 表示しているキャラのID
	private int charId;
	// 配置しているかのフラグ
	private bool selectFlg;
	/// <summary>
	/// When false, both start callbacks return early and the dark overlay is shown.
	/// </summary>
	private bool useFlg;

	/// <summary>
	/// More than one controller may be set; OnSelectBuin and OnDispShousai test them in this order
	/// and act only on the first non-null one.
	/// </summary>
	private cPelvetorBuinController buinController;
	private cNewBuinController newbuinController;
	private cGakuseiPelvetorController pelvetorController;
	private cMyManagerController mymaneController;
	private cPelvetorTutorialController ryotutoController;
	private cCharactorData.Parameta charPara;
	private cManagerCharData.Parameta managerPara;

	// 1:ボタンが押された状態
	// 2:長押しでCBが呼ばれた状態
	// 0:初期化状態
	int downLongUseFlg;
	private bool proFlg;

    /// <summary>
    /// When true, the pelvetor, mymane and ryotuto branches of OnSelectBuin go ahead even if the
    /// controller's OnSelectBuinCheck returns false.
    /// </summary>
    private bool singleSelectFlg;

	public delegate void BuinCallBack ();

	public delegate void BuinCallBackEx (cPelvetorBuinPlate get_buinplate);

	public delegate void ShousaiCallBack ();

	private BuinCallBack buinCB;
	private BuinCallBack buinCBLongDown;
	private BuinCallBackEx buinCBEx;

	private ShousaiCallBack shousaiCB;

	// ===========================================================================

	public Image pFaceImage
	{
		// Returns null when no face plate is assigned; otherwise it returns the face plate's
		// manager face image.
		get
		{
			if( null == m_FaceObj )
			{
				return null;
			}
			return m_FaceObj.pManagerFaceImg;
		}
	}

	void Awake()
    {
    }

    void Update()
    {
		// Each frame, while lock handling is on, the shown lock follows the data's charlock, so
		// lock changes made elsewhere appear without a call. A manager whose id equals
		// cGlobalData.myManagerId is never synced, and COACH plates are not synced.
		if(lockUseFlg){
			switch(plateType){
			case ePlateType.MANAGER:
				if(managerPara.id != cGlobalData.myManagerId){
					if (managerPara.charlock != lockFlg){
						SetLockFlg (managerPara.charlock);
					}
				}
				break;
			case ePlateType.PLAYER:
				if ( charPara.charlock != lockFlg )
				{
					SetLockFlg( charPara.charlock );
				}
				break;
			}
		}

		// 選択中に選択枠のアルファを繰り返し可変
		if (selectFlg)
		{
			// This is a triangle wave stepping 0.1 per frame: from 0 it reaches the clamp at 1
			// after about ten frames, then falls back to 0. It uses no deltaTime, so the period
			// depends on the frame rate.
			if (0 == wakuAlphaType)
			{
				wakuAlpha += 0.1f;
				
				if (1.0f <= wakuAlpha)
				{
					wakuAlpha = 1f;
					wakuAlphaType = 1f;
				}
			}
			else
			{
				wakuAlpha -= 0.1f;

				if (0.0f >= wakuAlpha)
				{
					wakuAlpha = 0f;
					wakuAlphaType = 0f;
				}
			}

            // If no Image was found on the frame object, the alpha still advances but nothing is
            // drawn.
            if (null != wakuImg)
			{
				wakuColor.a = wakuAlpha;
				wakuImg.color = wakuColor;
			}
		}
    }

	public void Init ()
	{
		// SetLockUseFlg, SetLockFlg, SetFormationFlg and SetUseFlg all set the shared dark
		// overlay. SetUseFlg(true) runs last, so the overlay ends up hidden. The data references
		// are cleared after lock handling is off, so Update never reads them while they are null.
		plateType = ePlateType.PLAYER;
		charId = -1;
		selectFlg = false;
		SetDarkImgActive(false);
		SetSelectIconActive(false);
		SetSelectWakuActive(false);
        SetLockIconActive(false);
        SetLockUseFlg(false,false);
        SetLockFlg(false);
		SetFormationFlg(false);
        SetName(string.Empty);
        SetUseFlg(true);
        SetCaptainIconActive(false);
        SetStarActiveFlg(false,null);
		downLongUseFlg = 0;

        singleSelectFlg = false;
		charPara = null;
		managerPara = null;
    }
	
	/// <summary>
	/// Each overload stores only its own controller and leaves the others as they are; the dispatch
	/// order decides which one is used.
	/// </summary>
	public void SetBuinController (cPelvetorBuinController buin_ctr)
	{
		buinController = buin_ctr;
	}

	public void SetBuinController (cNewBuinController newbuin_ctr)
	{
		newbuinController = newbuin_ctr;
	}

	public void SetBuinController (cGakuseiPelvetorController pelvetor_ctr)
	{
		pelvetorController = pelvetor_ctr;
	}

	public void SetBuinController (cMyManagerController mymane_ctr)
	{
		mymaneController = mymane_ctr;
	}

	public void SetBuinController (cPelvetorTutorialController ryotuto_ctr)
	{
		ryotutoController = ryotuto_ctr;
	}

	public void SetCharId (int set_id)
	{
		charId = set_id;
	}

	public void SetFacePlateImg(cCharactorData.Parameta para, Sprite baseimg, Sprite rarityimg)
	{
		// When the face plate is present it sets, in order, the base image, the character face,
		// the rarity frame and the limit level from para.lvunit; para is read only inside this
		// block.
		if( m_FaceObj != null )
		{
			m_FaceObj.ChangeBaseImg( baseimg );
			SetSenshuFaceImg( para );

			m_FaceObj.ChangeRarityImg( rarityimg );
			m_FaceObj.SetGenkaiToppa( para.lvunit );
		}
	}

	public void SetSenshuFaceImg(cCharactorData.Parameta para)
	{
		if( m_FaceObj != null )
		{
			m_FaceObj.ChangeSenshuFaceImg( para );
		}
	}

	public void SetRarePlateImg (Sprite set_img)
	{
		if (rarePlateImg != null)
		{
			// A null sprite keeps the current sprite.
			if(set_img != null)
			{
				rarePlateImg.sprite = set_img;
			}
		}
	}

	public void SetRareIconImg (Sprite set_img)
	{
		if (rareIconImg != null)
		{
				Vector2 rectsize;
			// The icon is resized to the sprite's pixel rect; for example, a 64×32 sprite gives a
			// sizeDelta of (64, 32).
			if(set_img != null)
			{
				rareIconImg.sprite = set_img;
				rectsize = new Vector2(
					rareIconImg.sprite.rect.width,
					rareIconImg.sprite.rect.height);
				rareIconImg.rectTransform.sizeDelta = rectsize;
			}
		}
	}
	
	public void SetCaptainIconActive (bool set_active)
	{
		if (captainIconObj != null) {
			captainIconObj.SetActive (set_active);
		}
	}

	public void SetManagerFaceImg(Sprite set_img)
	{
		if( m_FaceObj != null )
		{
			m_FaceObj.ChangeManagerFaceImg( set_img );
		}
	}

	public void SetManagerFaceImg(telvarenDefine.cAssetBundleInfo set_img)
	{
		if (m_FaceObj != null)
		{
			m_FaceObj.ChangeManagerFaceImg(set_img);
		}
	}

	public void SetPositionImg (Sprite set_img)
	{
		positionImg.sprite = set_img;
	}

	public void SetPositionImg (cFacePlateSpriteChanger.cPositionColor set_color)
	{
		// The base image and both gradient ends take baseColor, and the edge takes edgeColor; a
		// null set_color changes nothing.
		if (set_color != null)
		{
			if (positionImg != null) { positionImg.color = set_color.baseColor; }
			if (positionImgGradTop != null) { positionImgGradTop.To = set_color.baseColor; }
			if (positionImgGradBottom != null) { positionImgGradBottom.To = set_color.baseColor; }
			if (positionEdgeImg != null) { positionEdgeImg.color = set_color.edgeColor; }
		}
	}
	
	public void SetPositionNameImg (Sprite set_img)
	{
		positionNameImg.sprite = set_img;
		// SetNativeSize resizes the rect to the new sprite's own size.
		positionNameImg.SetNativeSize ();
	}

    public void SetName(string set_name)
    {
        // Concatenating with string.Empty turns a null name into an empty string.
        if (null != nameText)
            nameText.text = string.Empty + set_name;
    }

	/// <summary>
	/// Lock, formation and use state share this one overlay, so the last setter called wins; for
	/// example, SetUseFlg(true) after SetLockFlg(true) hides the overlay while the lock icon stays
	/// visible.
	/// </summary>
	public void SetDarkImgActive (bool set_visible)
	{
		if (darkObj != null) {
			darkObj.SetActive (set_visible);
		}
	}

	public void SetSelectIconActive (bool set_visible)
	{
		if (selectIconObj != null) {
			selectIconObj.SetActive (set_visible);
		}
	}

	public void SetSelectWakuActive (bool set_visible)
	{
		if (selectWakuObj != null) {
			selectWakuObj.SetActive (set_visible);
			// The pulse restarts at alpha 0, rising, on both show and hide, so each toggle starts
			// the frame from invisible.
			wakuAlpha = 0f;
			wakuAlphaType = 0f;

			// 選択枠の項目を取得
			if (null == wakuImg)
			{
                wakuImg = selectWakuObj.GetComponent<Image>();
			}

			// The frame is always red; only its alpha is animated.
			wakuColor = new Color(1f, 0f, 0f, wakuAlpha);

			if (null != wakuImg)
			{
				wakuImg.color = wakuColor;
			}
		}
	}

    public void SetLockIconActive(bool set_visible)
    {
        if (lockIconObj != null) {
            lockIconObj.SetActive(set_visible);
        }
    }
    /// <summary>
    /// Updates the flag together with both the lock icon and the dark overlay.
    /// </summary>
    public void SetLockFlg(bool set_lock)
    {
        lockFlg = set_lock;
        SetLockIconActive(lockFlg);
        SetDarkImgActive(lockFlg);
    }

    public void SetLockUseFlg(bool set_lock, bool now_lock)
    {
        lockUseFlg = set_lock;
        // Turning lock handling off clears the shown lock, whatever now_lock says.
        if (lockUseFlg)
        {
            SetLockFlg(now_lock);
        }
        else
        {
            SetLockFlg(false);
        }
    }

	public void SetFormationIconActive (bool set_visible)
	{
		if (formationIconObj != null) {
			formationIconObj.SetActive (set_visible);
		}
	}

	public void SetFormationFlg (bool set_formation)
	{
		// The formation state is shown by an icon and the overlay only; no selection path reads
		// formationFlg.
		formationFlg = set_formation;
		SetFormationIconActive (formationFlg);
		SetDarkImgActive (formationFlg);
	}

    public void SetKegaIconActive(bool set_visible)
    {
        if (kegaIconObj != null)
        {
            kegaIconObj.SetActive(set_visible);
        }
    }

	public void SetPlateType(ePlateType type)
	{
		// The stored type also selects the controller calls; PLAYER shows the senshu icon object,
		// while MANAGER and COACH show the manager icon object.
		plateType = type;
		if( m_FaceObj != null )
		{
			switch(plateType)
			{
			case ePlateType.PLAYER:
				m_FaceObj.SetActiveSenshuIconObj( true );
				m_FaceObj.SetActiveManagerIconObj( false );
				break;

			case ePlateType.MANAGER:
			case ePlateType.COACH:
				m_FaceObj.SetActiveSenshuIconObj( false );
				m_FaceObj.SetActiveManagerIconObj( true );
				break;
			}
		}
	}

	public void SetActiveManagerIconObj( bool set_flg )
	{
		if( m_FaceObj != null )
		{
			// Switches the two icon objects exclusively without changing plateType.
			if( set_flg )
			{
				m_FaceObj.SetActiveSenshuIconObj( false );
				m_FaceObj.SetActiveManagerIconObj( true );
			}
			else
			{
				m_FaceObj.SetActiveSenshuIconObj( true );
				m_FaceObj.SetActiveManagerIconObj( false );
			}
		}
	}

	public void SetStarActiveFlg( bool set_flg, Sprite[] starSpr, int star=0, int starMax=0)
	{
		if( m_FaceObj != null )
		{
			m_FaceObj.SetStarActiveFlg( set_flg, starSpr, star, starMax );
		}
	}

	public void SetSingleTouch(bool set_single)
	{
		singleSelectFlg = set_single;
	}

	public void SetCallBack (BuinCallBack cb)
	{
		// Plain assignment, so a later call replaces the earlier delegate rather than adding to
		// it.
		buinCB = cb;
	}

	public void SetCallBackLongDown(BuinCallBack cb)
	{
		buinCBLongDown = cb;
	}

	public void SetCallBackEx (BuinCallBackEx cbex)
	{
		buinCBEx = cbex;
	}
	
	public void SetCallBackShousai (ShousaiCallBack cb)
	{
		shousaiCB = cb;
	}

	public void OnStartCallBack ()
	{
		// The gates run in order: usable first, then the long-press state. After that buinCB and
		// buinCBEx(this) are each invoked if set, so both can fire for one tap.
		if (!useFlg) {
			Debug.Log ("OnStartCallBack useFlg == false");
			return;
		}
		if (downLongUseFlg == 2) {
			Debug.Log ("OnStartCallBack downLongUseFlg == 2");
			return;
		}
		if (buinCB != null) {
			buinCB ();
			Debug.Log ("OnStartCallBack OK");
		} else {
			Debug.Log ("OnStartCallBack NG");
		}
		if (buinCBEx != null) {
			buinCBEx (this);
			Debug.Log ("OnStartCallBackEx OK");
		} else {
			Debug.Log ("OnStartCallBackEx NG");
		}
	}

	public void OnStartCallBackLongDown()
	{
		if (!useFlg) {
			Debug.Log ("OnStartCallBackLongDown useFlg == false");
			return;
		}
		if (downLongUseFlg == 2) {
			Debug.Log ("OnStartCallBack downLongUseFlg == 2");
			return;
		}
		// Returns through the same two gates, so the long-press callback fires at most once per
		// press: OnDownLong sets the state to 2 only after calling this.
		if (buinCBLongDown != null) {
			buinCBLongDown ();
			Debug.Log ("OnStartCallBackLongDown OK");
		} else {
			Debug.Log ("OnStartCallBackLongDown NG");
		}
	}

	public void OnDispShousai ()
	{
		// Passes charId to the detail view of the first controller set, then hands it shousaiCB. A
		// COACH plate calls no view in the first three branches but still sets the callback;
		// mymaneController always opens the manager view; when only ryotutoController is set
		// nothing happens.
		if (buinController != null) {
			switch (plateType) {
			case ePlateType.PLAYER:
				buinController.OnDispShousaiSenshu (charId);
				break;
			case ePlateType.MANAGER:
				buinController.OnDispShousaiManager (charId);
				break;
			}
			
			buinController.SetShousaiCollBack (shousaiCB);
		} else if (newbuinController != null) {
			switch (plateType) {
			case ePlateType.PLAYER:
				newbuinController.OnDispShousaiSenshu (charId);
				break;
			case ePlateType.MANAGER:
				newbuinController.OnDispShousaiManager (charId);
				break;
			}
			
			newbuinController.SetShousaiCollBack (shousaiCB);
		} else if (pelvetorController != null) {
			switch (plateType) {
			case ePlateType.PLAYER:
				pelvetorController.OnDispShousaiSenshu (charId);
				break;
			case ePlateType.MANAGER:
				pelvetorController.OnDispShousaiManager (charId);
				break;
			}
			
			pelvetorController.SetShousaiCollBack (shousaiCB); 
		} else if(mymaneController != null) {
			mymaneController.OnDispShousaiManager(charId);

			mymaneController.SetShousaiCollBack (shousaiCB);
        }
	}


    public void OnSelectBuin()
    {
        Debug.Log("OnSelectBuin ");
        if (buinController != null) //旧部員管理
        {
            // An unselected plate asks the controller's check with true (adding); a selected one
            // asks with false (removing). On approval OnSentaku flips selectFlg before the
            // controller gets +1 or -1, so the controller sees the new state if it calls
            // CheckSelect.
            if (!selectFlg)
            {
                if (buinController.OnSelectBuinCheck(charId, plateType == ePlateType.MANAGER, true))
                {
                    OnSentaku();
                    switch (plateType)
                    {
                        case ePlateType.PLAYER:
                            buinController.OnNyubuSelect(charId, 1);
                            break;
                        case ePlateType.MANAGER:
                            buinController.OnNyubuManagerSelect(charId, 1);
                            break;
                    }
                }
            }
            else
            {
                if (buinController.OnSelectBuinCheck(charId, plateType == ePlateType.MANAGER, false))
                {
					OnSentaku();
                    switch (plateType)
                    {
                        case ePlateType.PLAYER:
                            buinController.OnNyubuSelect(charId, -1);
                            break;
                        case ePlateType.MANAGER:
                            buinController.OnNyubuManagerSelect(charId, -1);
                            break;
                    }
                }
            }
        }
        else if (newbuinController != null) //新部員管理
        {
            if (!selectFlg)
            {
                if (newbuinController.OnSelectBuinCheck(charId, plateType == ePlateType.MANAGER, true))
                {
					OnSentaku();
                    switch (plateType)
                    {
                        case ePlateType.PLAYER:
                            newbuinController.OnNyubuSelect(charId, 1);
                            break;
                        case ePlateType.MANAGER:
                            newbuinController.OnNyubuManagerSelect(this, charId, 1);
                            break;
                    }
                }
            }
            else
            {
                if (newbuinController.OnSelectBuinCheck(charId, plateType == ePlateType.MANAGER, false))
                {
					OnSentaku();
                    switch (plateType)
                    {
                        case ePlateType.PLAYER:
                            newbuinController.OnNyubuSelect(charId, -1);
                            break;
                        case ePlateType.MANAGER:
                            newbuinController.OnNyubuManagerSelect(this, charId, -1);
                            break;
                    }
                }
            }
        }
        else if (pelvetorController != null) //複数選択可の選手選択チーム
        {
            // This condition reduces to "lock handling off, or the plate not locked"; the two
            // branches above have no lock gate.
            if(!lockUseFlg || (lockFlg == false && lockUseFlg)){
                if (!selectFlg)
                {
					if (pelvetorController.OnSelectBuinCheck(charId, plateType == ePlateType.MANAGER, true) || singleSelectFlg)
                    {
						OnSentaku();
                        switch (plateType)
                        {
                            case ePlateType.PLAYER:
  							    // The controller is told which plate was touched last before the
  							    // count changes.
  							    pelvetorController.LastTouchBuinCheckSensyu(this);
                                pelvetorController.OnNyubuSelect(charId, 1,false);
                                break;
                            case ePlateType.MANAGER:
								pelvetorController.LastTouchBuinCheckManager(this);
                                pelvetorController.OnNyubuManagerSelect(this, charId, 1);
                                break;
                            // A coach is sent through the player select call with true as its
                            // third argument, and no last-touch call is made.
                            case ePlateType.COACH:
                                pelvetorController.OnNyubuSelect(charId, 1, true);
                                break;
                        }
                    }
                }
                else
                {
					if (pelvetorController.OnSelectBuinCheck(charId, plateType == ePlateType.MANAGER, false) || singleSelectFlg)
                    {
						OnSentaku();
                        switch (plateType)
                        {
                            case ePlateType.PLAYER:
								pelvetorController.LastTouchBuinCheckSensyu(this);
                                pelvetorController.OnNyubuSelect(charId, -1, false);
                                break;
                            case ePlateType.MANAGER:
								pelvetorController.LastTouchBuinCheckManager(this);
                                pelvetorController.OnNyubuManagerSelect(this, charId, -1);
                                break;
                            case ePlateType.COACH:
                                pelvetorController.OnNyubuSelect(charId, -1, true);
                                break;
                        }
                    }
                }
            }
        }
        else if (mymaneController != null) //複数選択可の監督選択チーム
        {
            // Every plate in this branch is treated as a manager, whatever plateType is.
            if (!lockUseFlg || (lockFlg == false && lockUseFlg))
            {
                if (!selectFlg)
                {
                    if (mymaneController.OnSelectBuinCheck(charId, plateType == ePlateType.MANAGER, true) || singleSelectFlg)
                    {
						OnSentaku ();
                        mymaneController.OnNyubuManagerSelect(charId, 1);
                    }
                }
                else
                {
                    if (mymaneController.OnSelectBuinCheck(charId, plateType == ePlateType.MANAGER, false) || singleSelectFlg)
                    {
						OnSentaku ();
                        mymaneController.OnNyubuManagerSelect(charId, -1);
                    }
                }
            }
        }
        else if (ryotutoController != null) //複数選択可の選手選択チーム
        {
            // Every plate in this branch is treated as a player, whatever plateType is.
            if (!lockUseFlg || (lockFlg == false && lockUseFlg))
            {
                if (!selectFlg)
                {
                    if (ryotutoController.OnSelectBuinCheck(charId, plateType == ePlateType.MANAGER, true) || singleSelectFlg)
                    {
						OnSentaku ();
						ryotutoController.LastTouchBuinCheckSensyu(this);
                        ryotutoController.OnNyubuSelect(charId, 1);
                    }
                }
                else
                {
					if (ryotutoController.OnSelectBuinCheck(charId, plateType == ePlateType.MANAGER, false) || singleSelectFlg)
                    {
						OnSentaku ();
						ryotutoController.LastTouchBuinCheckSensyu(this);
                        ryotutoController.OnNyubuSelect(charId, -1);
                    }
                }
            }
        }
    }
    
	public void OnSelectBuinKaijo(){
		// Deselects a selected plate whose data is locked, while lock handling is on. The call
		// passes through OnSelectBuin's own checks, so in the lockFlg-gated branches it only
		// deselects while lockFlg is still false.
		if(lockUseFlg && selectFlg){
			switch(plateType){
			case ePlateType.MANAGER:
				if(managerPara.charlock){
					OnSelectBuin ();
				}
				break;
			case ePlateType.PLAYER:
				if(charPara.charlock){
					OnSelectBuin ();
				}
				break;
			}
		}
	}

	public void OnSelectProBuin(){
		Debug.Log ("OnSelectProBuin ");
		// Only buinController is used, and there is no check call. The signed count is sent first,
		// chosen from the state before the toggle, and OnSentaku runs afterwards.
		if (buinController != null) {	//部員管理
			if(!lockUseFlg || (lockFlg == false && lockUseFlg)){
				if (!selectFlg)
				{
					buinController.OnProSelect (charId , 1);
				} else {
					buinController.OnProSelect (charId , -1);
				}
				OnSentaku();
			}
		}
	}

	public void OnSelectProBuinKaijo(){
		if(lockUseFlg && selectFlg){
			switch(plateType){
			case ePlateType.MANAGER:
				if(managerPara.charlock){
					// lockFlg is cleared only for the call so that the lock gate in
					// OnSelectProBuin passes, then restored. The field is written directly, so the
					// lock icon and overlay do not change.
					bool lockTemp = lockFlg;
					lockFlg = false;
					OnSelectProBuin();
					lockFlg = lockTemp;
				}
				break;
			case ePlateType.PLAYER:
				if(charPara.charlock){
					bool lockTemp = lockFlg;
					lockFlg = false;
					OnSelectProBuin();
					lockFlg = lockTemp;
				}
				break;
			}
		}
	}

	public void OnSentaku () 
	{
		// Both the icon and the frame follow the flag; each toggle also restarts the pulse through
		// SetSelectWakuActive.
		if (!selectFlg) {
			SetSelectIconActive(true);
			SetSelectWakuActive(true);
			selectFlg = true;
		} else {
			SetSelectIconActive(false);
			SetSelectWakuActive(false);
			selectFlg = false;
		}
	}

	public void OnPlayErrorSe ()
	{
	}
	
	public void SetUseFlg (bool set_flg)
	{
		useFlg = set_flg;
		if (useFlg == false) {
			SetDarkImgActive (true);
		} else {
			SetDarkImgActive (false);
		}
	}

	public void SetCharData (cCharactorData.Parameta set_para)
	{
		charPara = set_para;
	}

	public void SetManagerData (cManagerCharData.Parameta set_para)
	{
		managerPara = set_para;
	}


	// 表示しているキャラIDを渡す
	public int GetCharaID ()
	{
		return charId;
	}

	/// <summary>
	/// 全てのバーのログを出力
	/// </summary>
	public void Log ()
	{
        Debug.Log("id = " + charId + " : selectFlg = " + selectFlg);
    }

	/// <summary>
	/// 選択状態を渡す
	/// </summary>
	public void SetSelectFlg (bool set_flg)
	{
		// Sets the flag only; the icon and frame objects are not shown or hidden. Update still
		// pulses the frame alpha while the flag is true.
		selectFlg = set_flg;
	}
	/// <summary>
	/// 選手が選択状態か確認
	/// </summary>
	public bool CheckSelect ()
	{
		return selectFlg;
	}
	
	public void SetSelectIconImg (Sprite get_img)
	{
		if (selectIconImg != null) {
			selectIconImg.sprite = get_img;
		}
	}

	public void SetGenkaiToppa( int set_lvunit )
	{
		if( m_FaceObj != null )
		{
			m_FaceObj.SetGenkaiToppa( set_lvunit );
		}
	}

	public void OnDownStart(){
		// Starts a press; this clears a previous long-press state 2 so taps work again.
		downLongUseFlg = 1;
	}

	public void OnDownLong(){
		// The long callback runs before the state becomes 2, so it passes its own gate. After
		// that, a tap callback later in the same press, or a second OnDownLong, returns early:
		// press gives 1, hold fires the callback and sets 2, release is ignored, and the next
		// press resets to 1.
		OnStartCallBackLongDown ();
		downLongUseFlg = 2;
	}

}
