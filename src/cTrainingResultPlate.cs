/*
 * Fills one character's plate on the training result list: the name, per-stat levels and points,
 * the stamina gauge, the face, the year icon, the position art, the tension animation and the
 * injury icon. OnUpdateItem drives it. It resets the gained experience with Init, loads the record
 * through SetPlayerData and SetStatus, adds experience for each set bit, then applies icons, frame
 * colours and level-up arrows in turn. SetLevelupEffect reads the shared levelupTypeExp totals and
 * charPara, so both must be filled before it runs. The plate keeps the controller and item data so
 * that a click can report them back through Button_OnClick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class cTrainingResultPlate : cMonoBehaviourEx {

	[SerializeField]		private Image nenImg;				// アイコン画像
	[SerializeField]		private GameObject tensionAnimeObj;	// 気合
	[SerializeField]		private GameObject kegaIconObj;		// ケガ
	[SerializeField]		private Image positionPlate;
	[SerializeField]		private Image positionIcon;
	[SerializeField]		private Image namePlate;			// 名前プレート
	[SerializeField]		private Text nameText;				// 名前
	[SerializeField]		private Image tairyokuGaugeR;
	[SerializeField]		private Image tairyokuGaugeY;
	[SerializeField]		private Image tairyokuGaugeC;
	[SerializeField]		private cFacePlate facePlate;

	/// <summary>
	/// Each of these lists has six display slots. When the main position is 1, the slots run fst,
	/// brk, sta, tec, pow, run; otherwise tec, pow, run fill slots 0 to 2 and fst, brk, sta fill
	/// slots 3 to 5.
	/// </summary>
	[SerializeField]		private Text[]	 levelTextList;	   // ポジション別レベル
	[SerializeField]		private GameObject[]	levelMaxTextList;   // レベルMAX表示
	[SerializeField]		private Text[]	 pointTextList;	   // ポジション別Point

	/// <summary>
	/// Indexed by display slot, like levelTextList; it needs at least six entries or
	/// SetLevelupEffect does nothing.
	/// </summary>
	[SerializeField]		private Image[]	m_LevelupArrowImage;	// レベルアップ矢印
	/// <summary>
	/// SetLevelupEffect picks from this array: index 0 by default, 1 when the gain reaches
	/// cGlobalData.EXP_PINK_VALUE, and 2 when it reaches only EXP_RED_VALUE.
	/// </summary>
	[SerializeField]		private Sprite[]	m_LevelUpArrowSprite;   // レベルアップアロー矢印

	[SerializeField, Space(10.0f)]
	private Image m_OuterFrame;
	[SerializeField]
	private Image m_InnerFrame;

	[SerializeField]
	private cGradient[]	m_OuterBody;
	[SerializeField]
	private cGradient[]	m_InnerBody;
	[SerializeField]
	private Image[]	m_StatusImage;

    private int charId = 0;
    /// <summary>
    /// Experience gained per training type, indexed 0 to 5 by type rather than by display slot; it
    /// is created on first use with six zeros and summed by the SetLevelupType methods.
    /// </summary>
    private int[] levelupTypeExp;
    private cCharactorData.Parameta charPara;
    /// <summary>
    /// Set by SetTensionIcon and consumed by UpdateTension, which shows the animation only when a
    /// new value has arrived since the last call.
    /// </summary>
    private bool tensionUpdateFlg = false;
    private int tensionId = 0;

    [SerializeField, Tooltip("選択示唆")]
    private Image	m_SelectSuggest = null;

    cTrainingLevelUpListController m_Ctrl = null;
    Button	m_SelectSuggestBtn = null;
    cTrainingLevelUpListController.cCharacterInfo m_Data = null;
    cFacePlateSpriteChanger m_FChanger = null;

	#region Color情報反映用ヘッダー
	[SerializeField, Header("投手情報")]
	private Color m_PitcherFrameColor = new Color32(236, 59, 32, 255);
	[SerializeField]
	private Color m_PitcherInnerBottomColor = new Color32(255, 211, 175, 255);

	[SerializeField, Header("捕手情報")]
	private Color m_CatcherFrameColor = new Color32(119, 51, 182, 255);
	[SerializeField]
	private Color m_CatcherInnerBottomColor = new Color32(195, 166, 245, 255);

	[SerializeField, Header("内野手情報")]
	private Color m_InfieldFrameColor = new Color32(205, 122, 1, 255);
	[SerializeField]
	private Color m_InfieldInnerBottomColor = new Color32(251, 236, 165, 255);

	[SerializeField, Header("外野手情報")]
	private Color m_OutfieldFrameColor = new Color32(0, 102, 48, 255);
	[SerializeField]
	private Color m_OutfieldInnerBottomColor = new Color32(186, 242, 206, 255);

	[SerializeField, Header("野手情報")]
	private Color m_FielderFrameColor = new Color32(65, 65, 201, 255);
	[SerializeField]
	private Color m_FielderInnerBottomColor = new Color32(167, 216, 249, 255);
	#endregion

	#region プロパティ
	public int UniqueID
	{
		get;
		private set;
	}
	public int UserID
	{
		get;
		private set;
	}
	/// <summary>
	/// Looked up on first use and cached; in cSceneMain it is found by a global path, and in other
	/// scenes under the current scene's transform. A miss leaves the field null, so the search
	/// repeats on the next read.
	/// </summary>
	private cFacePlateSpriteChanger pFChanger
	{
		get
		{
			if(m_FChanger == null && cSystem.SceneCtrl.Scene != null)
			{
				if(cSystem.SceneCtrl.Scene is cSceneMain)
				{
					var obj = GameObject.Find("UI/FaceSpriteChanger");
					if(obj != null)
						m_FChanger = obj.GetComponent<cFacePlateSpriteChanger>();
				}
				else
				{
					var temp = cSystem.SceneCtrl.Scene.transform.FindChild("Variable/Common/FaceSpriteChanger");
					if(temp != null)
						m_FChanger = temp.GetComponent<cFacePlateSpriteChanger>();
				}
			}
			return m_FChanger;
		}
	}
	#endregion

	#region 内部処理
	protected override void Awake()
	{
		base.Awake();

		if(m_SelectSuggest)
			m_SelectSuggestBtn = m_SelectSuggest.GetComponent<Button>();

		// -1 marks a plate that has not yet been given an item by OnUpdateItem or SetUniqueID.
		UniqueID = -1;
		UserID = -1;
	}
	private void OnEnable()
	{
	}

	/// <summary>
	/// Types 0 to 5 map to their own labels; any other value falls back to the label of type 0.
	/// </summary>
	public string ChangeTrainingTypeStr(int training_type) {
		if (training_type == 0)
		{
			return "球威";
		}
		else if (training_type == 1)
		{
			return "変化";
		}
		else if (training_type == 2)
		{
			return "ｽﾀﾐﾅ";
		}
		else if (training_type == 3)
		{
			return "長打";
		}
		else if (training_type == 4)
		{
			return "巧打";
		}
		else if (training_type == 5)
		{
			return "守走";
		}
		return "球威";
	}

	public void SetResultText(cTrainingResultData result_data) {
		nameText.text = result_data.GetCharName();
	}

	/// <summary>
	/// Stores the record and redraws all status text from it at once; a null record leaves the
	/// plate as it was.
	/// </summary>
	public void SetPlayerData(int set_id, cCharactorData.Parameta set_data) {
		charId = set_id;
		charPara = set_data;
		SetStatus();
	}

	public void SetName(string name_text) {
		if (nameText) {
			nameText.text = name_text;
		}
	}

	public void SetStatus() {
		if (charPara != null) {
			SetName(charPara.GetFamilyName());
			int position_id = charPara.mainposition;
			// レベル初期化
			if (levelTextList != null && levelTextList.Length >= 6)
			{
				// Pitchers (main position 1) list fst, brk, sta first; everyone else shows tec,
				// pow, run in slots 0 to 2. SetLevelupEffect uses the same mapping for its arrows.
				if (position_id == 1)
				{
					levelTextList[0].text = "lv." + charPara.lvfst;
					levelTextList[1].text = "lv." + charPara.lvbrk;
					levelTextList[2].text = "lv." + charPara.lvsta;
					levelTextList[3].text = "lv." + charPara.lvtec;
					levelTextList[4].text = "lv." + charPara.lvpow;
					levelTextList[5].text = "lv." + charPara.lvrun;
				}
				else
				{
					levelTextList[3].text = "lv." + charPara.lvfst;
					levelTextList[4].text = "lv." + charPara.lvbrk;
					levelTextList[5].text = "lv." + charPara.lvsta;
					levelTextList[0].text = "lv." + charPara.lvtec;
					levelTextList[1].text = "lv." + charPara.lvpow;
					levelTextList[2].text = "lv." + charPara.lvrun;
				}
			}

			// ポイント初期化
			if (pointTextList != null && pointTextList.Length >= 6)
			{
				if (position_id == 1)
				{
					pointTextList[0].text = "" + charPara.GetNowFst();
					pointTextList[1].text = "" + charPara.GetNowBrk();
					pointTextList[2].text = "" + charPara.GetNowSta();
					pointTextList[3].text = "" + charPara.GetNowTec();
					pointTextList[4].text = "" + charPara.GetNowPow();
					pointTextList[5].text = "" + charPara.GetNowRun(false);
				}
				else
				{
					pointTextList[3].text = "" + charPara.GetNowFst();
					pointTextList[4].text = "" + charPara.GetNowBrk();
					pointTextList[5].text = "" + charPara.GetNowSta();
					pointTextList[0].text = "" + charPara.GetNowTec();
					pointTextList[1].text = "" + charPara.GetNowPow();
					pointTextList[2].text = "" + charPara.GetNowRun(false);
				}
			}

			// レベルMAXかどうか
			int lvMax = charPara.GetMaxLV();
			if (levelMaxTextList != null && levelMaxTextList.Length >= 6)
			{
				if (position_id == 1)
				{
					levelMaxTextList[0].SafeSetActivate(charPara.lvfst == lvMax);
					levelMaxTextList[1].SafeSetActivate(charPara.lvbrk == lvMax);
					levelMaxTextList[2].SafeSetActivate(charPara.lvsta == lvMax);
					levelMaxTextList[3].SafeSetActivate(charPara.lvtec == lvMax);
					levelMaxTextList[4].SafeSetActivate(charPara.lvpow == lvMax);
					levelMaxTextList[5].SafeSetActivate(charPara.lvrun == lvMax);
				}
				else
				{
					levelMaxTextList[3].SafeSetActivate(charPara.lvfst == lvMax);
					levelMaxTextList[4].SafeSetActivate(charPara.lvbrk == lvMax);
					levelMaxTextList[5].SafeSetActivate(charPara.lvsta == lvMax);
					levelMaxTextList[0].SafeSetActivate(charPara.lvtec == lvMax);
					levelMaxTextList[1].SafeSetActivate(charPara.lvpow == lvMax);
					levelMaxTextList[2].SafeSetActivate(charPara.lvrun == lvMax);
				}
			}

			// SetTairyokuHiritu treats the strength value as a percentage and clamps it to 0 to
			// 100.
			int tairyokuHiritu = charPara.strength;
			SetTairyokuHiritu(tairyokuHiritu * 1.0f);

			if (facePlate != null) {
				facePlate.ChangeSenshuFaceImg(charPara);
				facePlate.SetGenkaiToppa(charPara.lvunit);
			}
		}
	}
    /// <summary>
    /// Resets the plate before reuse: charId becomes -1 and every experience total is zeroed,
    /// reusing the array if it already exists.
    /// </summary>
    public void Init() {
		charId = -1;
		if (levelupTypeExp == null)
		{
			levelupTypeExp = new int[6];
		}
		for (int i = 0; i < levelupTypeExp.Length; i++)
		{
			levelupTypeExp[i] = 0;
		}
	}

	/// <summary>
	/// lvupType is a bit mask of training types; each set bit among the low six adds the same
	/// getExp to that type. Example: lvupType 5 (bits 0 and 2) with getExp 30 adds 30 to entries 0
	/// and 2.
	/// </summary>
	public void SetLevelupType(int lvupType, int getExp)
	{
		if (levelupTypeExp == null)
		{
			levelupTypeExp = new int[6];
			for (int i = 0; i < levelupTypeExp.Length; i++)
			{
				levelupTypeExp[i] = 0;
			}
		}
		for (int i = 0; i < 6; i++)
		{
			if ((lvupType & (1 << i)) != 0)
			{
				levelupTypeExp[i] += getExp;
			}
		}
    }
    /// <summary>
    /// Adds getExp to a single type; a value outside 0 to 5 matches no loop index and changes
    /// nothing.
    /// </summary>
    public void SetLevelupTypeOne(int trainingType, int getExp) {
        if (levelupTypeExp == null) {
            levelupTypeExp = new int[6];
            for (int i = 0; i < levelupTypeExp.Length; i++) {
                levelupTypeExp[i] = 0;
            }
        }
        for (int i = 0; i < 6; i++) {
            if (trainingType == i) {
                levelupTypeExp[trainingType] += getExp;
            }
        }
    }

    /// <summary>
    /// Returns early unless all three slot arrays hold six entries and a record is set, since the
    /// loop indexes slots 0 to 5 directly.
    /// </summary>
    public void SetLevelupEffect() {
		if (levelTextList == null || levelTextList.Length < 6)
			return;

		if (pointTextList == null || pointTextList.Length < 6)
			return;

		if (m_LevelupArrowImage == null || m_LevelupArrowImage.Length < 6)
			return;

		if (charPara == null)
			return;

		Color baseColor = new Color32 (27, 20, 100, 255);
		Color upColor = new Color32(255, 0, 0, 255);
		Color injuryColor = new Color32(0, 73, 209, 255);

		int check_type = 1;
		int pos_id = 0;
		// i is the training type and pos_id the display slot. For non-pitchers, types 0 to 2 go to
		// slots 3 to 5 and types 3 to 5 to slots 0 to 2; for example, type 1 goes to slot 4, where
		// SetStatus put lvbrk.
		for (int i = 0; i < 6; i++) {
			int nPositionID = charPara.mainposition; // 選択ポジション
			if (nPositionID == 1)					 // 投手
			{
				pos_id = i;
			}
			else
			{
				if (i <= 2)
				{
					pos_id = i+3;
				}
				else
				{
					pos_id = i-3;
				}
			}
			check_type = i;

			// A positive total colours both texts with upColor and picks an arrow sprite. With no
			// gain, the level text returns to baseColor, the arrow hides, and the point text is
			// tinted by injury state.
			if (levelupTypeExp[check_type] > 0) {
				//３色のレベルアップの矢印表示
				levelTextList [pos_id].color = upColor;
				pointTextList [pos_id].color = upColor;
				int lv_type = 0;
				// The pink threshold is checked first, so a total that meets both thresholds gets
				// sprite 1; an index beyond the sprite array hides the arrow instead.
				if (cGlobalData.EXP_PINK_VALUE <= levelupTypeExp [check_type]) {
					lv_type = 1;
				} else if (cGlobalData.EXP_RED_VALUE <= levelupTypeExp [check_type]) {
					lv_type = 2;
				}
                if (m_LevelUpArrowSprite != null && lv_type < m_LevelUpArrowSprite.Length) {
                    m_LevelupArrowImage[pos_id].sprite = m_LevelUpArrowSprite[lv_type];
                    m_LevelupArrowImage[pos_id].gameObject.SetActive(true);
                } else {
                    m_LevelupArrowImage[pos_id].gameObject.SetActive(false);
				}
			} else {
				levelTextList[pos_id].color = baseColor;
				m_LevelupArrowImage[pos_id].gameObject.SetActive(false);

				if (charPara.injury)	// ケガしていたら・・・
				{
					pointTextList [pos_id].color = injuryColor;
				} else	// そうでなければ
				{
					pointTextList [pos_id].color = baseColor;
				}
			}
		}
	}
	
	public void SetGakunenIcon(Sprite set_img) {
		if (nenImg != null) {
			nenImg.sprite = set_img;
		}
	}

	/// <summary>
	/// Takes the sprite from the controller's list. m_Ctrl is set only in OnUpdateItem, so calls
	/// made before it do nothing, and asset_no must fall within the list.
	/// </summary>
	public void SetGakunenIcon(int asset_no)
	{
		if (m_Ctrl == null || m_Ctrl.pGakunenIconList == null || m_Ctrl.pGakunenIconList.Length <= 0)
			return;
		SetGakunenIcon(m_Ctrl.pGakunenIconList[asset_no]);
	}

	/// <summary>
	/// Clamps to 0..100 and fills all three gauges to value/100, then empties the C gauge at or
	/// below 50 and the Y gauge at or below 10. Example: 40 gives R and Y 0.4 and C 0; 8 leaves
	/// only R, at 0.08.
	/// </summary>
	public void SetTairyokuHiritu(float tairyokuHiritu) {
		if (tairyokuHiritu > 100) {
			tairyokuHiritu = 100;
		}
		if (tairyokuHiritu < 0) {
			tairyokuHiritu = 0.0f;
		}
		tairyokuGaugeR.fillAmount = tairyokuHiritu / 100;
		tairyokuGaugeY.fillAmount = tairyokuHiritu / 100;
		tairyokuGaugeC.fillAmount = tairyokuHiritu / 100;
		if (tairyokuHiritu <= 50) {
			tairyokuGaugeC.fillAmount = 0.0f;
		}
		if (tairyokuHiritu <= 10) {
			tairyokuGaugeY.fillAmount = 0.0f;
		}
	}

	public void SetPositionPlate(Sprite set_img)
	{
    }

	/// <summary>
	/// Casts the id to ePosition and recolours both frames; only the four listed positions are
	/// handled, and any other value leaves the frames as they are.
	/// </summary>
	public void SetPositionPlate(int position_id)
	{
		switch ((ePosition)position_id) {
		case ePosition.Pitcher:
			SetDefenceInfo (ePosition.Pitcher, eFrameType.Outer | eFrameType.Inner);
			break;
		case ePosition.Catcher:
			SetDefenceInfo (ePosition.Catcher, eFrameType.Outer | eFrameType.Inner);
			break;
		case ePosition.Infield:
			SetDefenceInfo (ePosition.Infield, eFrameType.Outer | eFrameType.Inner);
			break;
		case ePosition.Outfield:
			SetDefenceInfo (ePosition.Outfield, eFrameType.Outer | eFrameType.Inner);
			break;
		}
	}
    public void SetFacePlateRare(Sprite baseimg, Sprite rarityimg) {
		if (facePlate != null) {
			facePlate.ChangeBaseImg (baseimg);
			facePlate.ChangeRarityImg (rarityimg);
		}
    }

	public void SetNamePlate(Sprite set_img) {
		if (namePlate != null) {
			namePlate.sprite = set_img;
		}
	}

	/// <summary>
	/// Same lookup rule as SetGakunenIcon(int), using the name plate list.
	/// </summary>
	public void SetNamePlate(int asset_no)
	{
		if (m_Ctrl == null || m_Ctrl.pNamePlateList == null || m_Ctrl.pNamePlateList.Length <= 0)
			return;
		SetNamePlate(m_Ctrl.pNamePlateList[asset_no]);
	}

	public void SetPositionIcon(Sprite set_img) {
		if (positionIcon != null) {
			positionIcon.sprite = set_img;
		}
	}

	public void SetPositionIcon(int asset_no)
	{
		if (m_Ctrl == null || m_Ctrl.pPositionIconList == null || m_Ctrl.pPositionIconList.Length <= 0)
			return;
		SetPositionIcon(m_Ctrl.pPositionIconList[asset_no]);
	}

	/// <summary>
	/// Only records the value; nothing shows until UpdateTension runs.
	/// </summary>
	public void SetTensionIcon(int set_tensionnum) {
		tensionId = set_tensionnum;
		tensionUpdateFlg = true;
	}

	/// <summary>
	/// The injury icon and the tension animation are shown alternately: true shows the icon and
	/// hides the animation, false does the reverse.
	/// </summary>
	public void DispKegaIcon(bool flg) {
		if (kegaIconObj != null) {
			kegaIconObj.SetActive(flg);
		}
		if (tensionAnimeObj != null) {
			if (flg) {
				tensionAnimeObj.SetActive(false);
			} else {
				tensionAnimeObj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Clears the flag on every call, so a second call without a new SetTensionIcon hides the
	/// animation.
	/// </summary>
	public void UpdateTension() {
		if (tensionAnimeObj != null) {
			if (tensionUpdateFlg) {
				tensionAnimeObj.SetActive(true);
				Animator anim = tensionAnimeObj.GetComponent<Animator>();
				if (anim != null) {
					anim.SetInteger("AnimeNum", tensionId);
				}
			} else {
				tensionAnimeObj.SetActive(false);
			}
		}
		tensionUpdateFlg = false;
	}

	public int GetCharId()
	{
		return charId;
	}
	#endregion

	#region ポジション毎の枠の色の処理
	/// <summary>
	/// Flags, so that one SetDefenceInfo call can recolour the outer frame, the inner frame or
	/// both.
	/// </summary>
	[FlagsAttribute]
	private enum eFrameType
	{
		Outer = 1,
		Inner = 2,
	}
	public enum ePosition
	{
		Pitcher,
		Catcher,
		Infield,
		Outfield,
		PitcherField,
	}
	/// <summary>
	/// Picks the frame colour, the gradient end colour and six status image names for the position.
	/// It then colours each frame named in frame_type and binds the names to m_StatusImage by
	/// index. An unknown position returns before anything changes.
	/// </summary>
	private void SetDefenceInfo(ePosition position_type, eFrameType frame_type)
	{
		Color frameColor = Color.white;
		Color frameGradColor = Color.white;
		string[] imagenames = null;
		switch (position_type)
		{
		case ePosition.Pitcher:
			frameColor = m_PitcherFrameColor;
			frameGradColor = m_PitcherInnerBottomColor;
			imagenames = new string[]{"ks_ren_kyui_000", "ks_ren_henka_000", "ks_ren_stamina_000", "ks_ren_kouda_000", "ks_ren_tyouda_000", "ks_ren_syusou_000"};
			break;
		case ePosition.Catcher:
			frameColor = m_CatcherFrameColor;
			frameGradColor = m_CatcherInnerBottomColor;
			imagenames = new string[]{"ks_ren_kouda_001", "ks_ren_tyouda_001", "ks_ren_syusou_001", "ks_ren_kyui_001", "ks_ren_henka_001", "ks_ren_stamina_001"};
			break;
		case ePosition.Infield:
			frameColor = m_InfieldFrameColor;
			frameGradColor = m_InfieldInnerBottomColor;
			imagenames = new string[]{"ks_ren_kouda_002", "ks_ren_tyouda_002", "ks_ren_syusou_002", "ks_ren_kyui_002", "ks_ren_henka_002", "ks_ren_stamina_002"};
			break;
		case ePosition.Outfield:
			frameColor = m_OutfieldFrameColor;
			frameGradColor = m_OutfieldInnerBottomColor;
			imagenames = new string[]{"ks_ren_kouda_003", "ks_ren_tyouda_003", "ks_ren_syusou_003", "ks_ren_kyui_003", "ks_ren_henka_003", "ks_ren_stamina_003"};
			break;
		case ePosition.PitcherField:
			frameColor = m_FielderFrameColor;
			frameGradColor = m_FielderInnerBottomColor;
			imagenames = new string[]{"ks_ren_kouda_004", "ks_ren_tyouda_004", "ks_ren_syusou_004", "ks_ren_kyui_004", "ks_ren_henka_004", "ks_ren_stamina_004"};
			break;
		default:
			return;
		}
		// Sets the frame's colour and gives every non-null gradient the position's end colour,
		// refreshing each so the change shows.
		Action<Image, cGradient[]> ColorChange = (fn_frame, fn_gradient) =>
		{
			if(fn_frame)
				fn_frame.color = frameColor;
			if(fn_gradient != null)
			{
				foreach(var i in fn_gradient)
				{
					if(!i)
						continue;
					i.To = frameGradColor;
					i.Reflesh();
				}
			}
		};
		foreach (eFrameType e in Enum.GetValues(typeof(eFrameType)))
		{
			if (frame_type.HasFlag(e))
			{
				switch (e)
				{
				case eFrameType.Inner:
					ColorChange.Invoke(m_InnerFrame, m_InnerBody);
					break;
				case eFrameType.Outer:
					ColorChange.Invoke(m_OuterFrame, m_OuterBody);
					break;
				}
			}
		}

		if (m_StatusImage != null)
		{
			for (int i = 0; i < m_StatusImage.Length; ++i)
			{
				if (!m_StatusImage[i])
					continue;

				// Status images beyond the six names are skipped.
				if (i >= imagenames.Length)
					continue;

				cGraphicAutoBind.Create(m_StatusImage[i], "statustext", "training_status_text", imagenames[i]);
			}
		}
	}
	#endregion

	#region 被選択の処理
    public void SetSelect(bool enable_flag)
    {
        // 選択不能だったら選択はさせない
        if (m_SelectSuggestBtn)
        {
            m_SelectSuggestBtn.interactable = !enable_flag;
        }
    }

    /// <summary>
    /// Fills the plate for one list item: id becomes UniqueID, and the controller and data are kept
    /// for Button_OnClick. getExp is indexed by type and needs an entry for each bit set in
    /// lvuptype. Null data stops right after the reset, and the earlier visuals stay on screen.
    /// </summary>
    public void OnUpdateItem(cTrainingLevelUpListController ctrl, int id, cTrainingLevelUpListController.cCharacterInfo data,
		int lvuptype, int[] getExp)
    {
		// 初期化
		Init();

        // 管理番号
        UniqueID = id;
        // バックアップ
        m_Ctrl = ctrl;
        m_Data = data;

        if (data == null)
            return;

        // The character record comes from the first team's data by id and goes to SetPlayerData,
        // which fills all status text before the steps below read it.
        var info = cGlobalData.teamdata[0].GetCheckID(data.id);
		charId = data.id;
		SetPlayerData(charId, info);

		// 変更量
		for (int levelup_type = 0; levelup_type < 6; levelup_type++) {
			if ((lvuptype & (1 << levelup_type)) != 0) {
				SetLevelupTypeOne(levelup_type, getExp[levelup_type]);
			}
		}

		// 学年
		int year = info.year;
		// Year is clamped to 1..3 and shifted to a zero-based icon index; for example, 0 becomes
		// icon 0 and 5 becomes icon 2.
		if (year <= 0)		year = 1;
		if (year >= 4)		year = 3;
		SetGakunenIcon(year - 1);

		// 種類別による変化
		var pos = info.mainposition;
		int position_id = 0;
        // Main positions map to ePosition values: 1 to Pitcher, 2 to Catcher, 3 to 6 to Infield
        // and 7 to 9 to Outfield. Anything else stays 0 and is drawn as Pitcher. The same index
        // selects the name plate.
        switch (pos)
        {
            case 1:
				position_id = 0;
				break;
            case 2:
				position_id = 1;
				break;
			case 3:
			case 4:
			case 5:
			case 6:
				position_id = 2;
				break;
			case 7:
            case 8:
			case 9:
				position_id = 3;
				break;
        }
		SetPositionPlate(position_id);
		SetNamePlate(position_id);
		if (pFChanger != null) {
			// Both face plate sprites come from the scene's sprite changer, keyed by the rarity
			// number from cGlobalData.GetRareNo.
			int rare = cGlobalData.GetRareNo(info.rare);
			SetFacePlateRare(pFChanger.GetRarePlate(rare), pFChanger.GetRareIcon(rare));
		}

		// アイコン画像差し替え
		if (pos <= 0)	pos = 1;
		// The icon index is the main position clamped to 1..9 minus one, so 1 gives icon 0 and 12
		// gives icon 8.
		if (pos >= 10)	pos = 9;
		SetPositionIcon(pos - 1);

		// 気合
		int tension = info.tension;
		// Tension is clamped to 0..4 before it becomes the Animator's AnimeNum.
		if (tension > 4) {
			tension = 4;
		} else if (tension < 0) {
			tension = 0;
		}
		SetTensionIcon(tension);
		// Runs right after SetTensionIcon, so the flag is consumed here; DispKegaIcon below then
		// decides whether the animation stays visible.
		UpdateTension();

		// レベルアップ表示
		SetLevelupEffect();

		// けが状態
		if (info.injury) {
			DispKegaIcon(true);
		} else {
			DispKegaIcon(false);
		}
    }

    /// <summary>
    /// Reports this plate's UniqueID and stored data to the controller; does nothing until
    /// OnUpdateItem has set m_Ctrl.
    /// </summary>
    public void Button_OnClick()
    {
        if (m_Ctrl)
        {
            m_Ctrl.SelectItem(UniqueID, m_Data);
        }
    }
    #endregion

    #region Assets調整用
	public void SetUniqueID(int id)
	{
		UniqueID = id;
	}
	#endregion
}
