/*
 * Draws one player's plate on the training menu: name, stats, levels, stamina gauge, status icons
 * and training icon. SetPlayerData is expected to run before Start, because Start reads the stored
 * card data to pick a position group and colors. DispStatusObject then switches the stat rows
 * between pitching values and fielding values. Changes of training type are written to the card
 * data and to cGlobalData.trainingSettingList, and the plate asks the cSceneTraining on the menu
 * object to open its boards. Render and RenderCheck copy the finished plate into a RawImage
 * through a detached camera, which OnDestroy removes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
#pragma warning disable 0649

public class cTrainingPlayerPlate : MonoBehaviour {

    [SerializeField]
    private Image nenImg;
    // テンションアイコン追加
    [SerializeField]
    private GameObject tensionAnimeObj;
    // 怪我の表示
    [SerializeField]
    private GameObject kegaIconObj;
    // 絶好調の表示
    [SerializeField]
    private GameObject kouchouIconObj;
    // キャプテン表示
    [SerializeField]
    private GameObject captainIconObj;
    // アイテム効果中の表示
    [SerializeField]
    private GameObject itemEffectObj;
    [SerializeField]
    private Image trainingIcon;
    [SerializeField]
    private Image positionPlate;
    [SerializeField]
    private Image positionIcon;
    [SerializeField]
    private Image namePlate;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Image tairyokuGaugeR;
    [SerializeField]
    private Image tairyokuGaugeY;
    [SerializeField]
    private Image tairyokuGaugeC;
    [SerializeField]
    private GameObject statusObjectP = null;
    [SerializeField]
    private GameObject statusObjectB = null;
    [SerializeField]
    private Image statusPlateP = null;
    [SerializeField]
    private Image statusPlateB = null;
    [SerializeField]
    private cFacePlate facePlate = null;
    [SerializeField]
    private Text kyuiStText;        // 球威特訓の実数値表示用テキスト
    [SerializeField]
    private Text henkaStText;       // 変化特訓の実数値表示用テキスト
    [SerializeField]
    private Text staminaStText;     // 体力特訓の実数値表示用テキスト
    [SerializeField]
    private Text kyuiLvText;        // 球威特訓のlv表示用テキスト
    [SerializeField]
    private Text henkaLvText;       // 変化特訓のlv表示用テキスト
    [SerializeField]
    private Text staminaLvText;     // 体力特訓のlv表示用テキスト
    [SerializeField]
    private GameObject kyuiLvMaxText;        // 球威のマックスレベルの場合の表示画像
    [SerializeField]
    private GameObject henkaLvMaxText;       // 変化のマックスレベルの場合の表示画像
    [SerializeField]
    private GameObject staminaLvMaxText;     // 体力のマックスレベルの場合の表示画像

    enum eFrameType
    {
        Outer,
        Inner,
    }

    [SerializeField, Space(10)]
    private Image m_OuterFrame;
    [SerializeField]
    private Image m_InnerFrame;
    [SerializeField]
    private cGradient[] m_OuterBody;
    [SerializeField]
    private cGradient[] m_InnerBody;
    [SerializeField]
    private Image[] m_StatusImage;

    public enum ePosition
    {
        Pitcher,
        Catcher,
        Infield,
        Outfield,
        PitcherField,
    }
    /// <summary>
    /// Position group taken from the player's position code in Start; DispStatusObject reads it
    /// later to color the inner frame.
    /// </summary>
    private ePosition m_FielderPosition;

    [Header("投手情報")]
    [SerializeField]
    private Color m_PitcherFrameColor = Color.white;
    [SerializeField]
    private Color m_PitcherInnerBottomColor = Color.white;

    [Header("捕手情報")]
    [SerializeField]
    private Color m_CatcherFrameColor = Color.white;
    [SerializeField]
    private Color m_CatcherInnerBottomColor = Color.white;

    [Header("内野手情報")]
    [SerializeField]
    private Color m_InfieldFrameColor = Color.white;
    [SerializeField]
    private Color m_InfieldInnerBottomColor = Color.white;

    [Header("外野手情報")]
    [SerializeField]
    private Color m_OutfieldFrameColor = Color.white;
    [SerializeField]
    private Color m_OutfieldInnerBottomColor = Color.white;

    [Header("野手情報")]
    [SerializeField]
    private Color m_FielderFrameColor = Color.white;
    [SerializeField]
    private Color m_FielderInnerBottomColor = Color.white;

    /// <summary>
    /// Character parameters handed in by SetPlayerData; while it is null, the stat, injury and face
    /// updates do nothing.
    /// </summary>
    private cCharactorData.Parameta charPara = null;

    // 描画先
    [SerializeField]
    private RawImage renderTarget = null;
    // 描画用のセットを格納するオブジェクト
    [SerializeField]
    private GameObject renderObjects = null;
    // テクスチャ取得用カメラ
    [SerializeField]
    private Camera renderCamera = null;


    private GameObject myObj { get; set; }

    // 特訓メニューシーンのオブジェクトを保持する
    private GameObject trainingMenuObj { get; set; }

    /// <summary>
    /// Card data created lazily by SetPlayerData; several methods use it without a null check, so
    /// SetPlayerData must run first.
    /// </summary>
    private cTrainingStatus.cPlayerCardData playerData = null;

    // 表示タイプ
    private int dispType = 0;

    private bool tensionUpdateFlg = false;
    private int tensionId = 0;

    public readonly string TRANING_ICON_URL = "main_button_";
    public readonly int TRANING_ICON_NUM = 3;

    // Use this for initialization
    void Start() {

        // Does nothing until SetPlayerData has stored card data.
        if (playerData != null) {
            SetName("" + playerData.GetName());
            SetStatus();

            var position = playerData.GetPosition();
            // Maps the position code to a group: 1 gives Pitcher, 2 Catcher, 3 to 6 Infield, 7 to
            // 9 Outfield, and any other value PitcherField.
            switch (position)
            {
                case 1:
                    m_FielderPosition = ePosition.Pitcher;
                    break;
                case 2:
                    m_FielderPosition = ePosition.Catcher;
                    break;
                case 3:
                case 4:
                case 5:
                case 6:
                    m_FielderPosition = ePosition.Infield;
                    break;
                case 7:
                case 8:
                case 9:
                    m_FielderPosition = ePosition.Outfield;
                    break;
                default:
                    m_FielderPosition = ePosition.PitcherField;
                    break;
            }
            // Colors the outer frame for the group, then opens pitchers on the pitching view and
            // everyone else on the fielding view; for PitcherField neither step runs here.
            switch (m_FielderPosition)
            {
                case ePosition.Pitcher:
                    SetDefenceInfo(m_FielderPosition, eFrameType.Outer);
                    DispStatusObject(0);
                    break;
                case ePosition.Catcher:
                    SetDefenceInfo(m_FielderPosition, eFrameType.Outer);
                    DispStatusObject(1);
                    break;
                case ePosition.Infield:
                    SetDefenceInfo(m_FielderPosition, eFrameType.Outer);
                    DispStatusObject(1);
                    break;
                case ePosition.Outfield:
                    SetDefenceInfo(m_FielderPosition, eFrameType.Outer);
                    DispStatusObject(1);
                    break;
            }
        }

    }

    void OnEnable() {



    }

    void OnDestroy()
    {
        // Render detaches the camera from this object's hierarchy, so it is not destroyed with the
        // plate and is destroyed here instead.
        if (renderCamera != null)
        {
            Destroy(renderCamera.gameObject);
        }
    }

    public void SetName(string name_text) {
        if (nameText) {
            nameText.text = name_text;
        }
    }

    /// <summary>
    /// Always fills the pitching set (velocity, breaking ball, stamina), whatever the position;
    /// SetStatusEx can then switch the same text slots to fielding values.
    /// </summary>
    public void SetStatus() {
        if (charPara != null) {
            if (kyuiStText != null) {
                kyuiStText.text = "" + charPara.GetNowFst();
            }
            if (henkaStText != null) {
                henkaStText.text = "" + charPara.GetNowBrk();
            }
            if (staminaStText != null) {
                staminaStText.text = "" + charPara.GetNowSta();
            }
            if (kyuiLvText != null) {
                kyuiLvText.text = "lv." + charPara.lvfst;
            }
            if (henkaLvText != null) {
                henkaLvText.text = "lv." + charPara.lvbrk;
            }
            if (staminaLvText != null) {
                staminaLvText.text = "lv." + charPara.lvsta;
            }

            // A max-level marker appears only when that level equals GetMaxLV exactly.
            int maxLv = charPara.GetMaxLV();
            if (kyuiLvMaxText != null) {
                kyuiLvMaxText.SafeSetActivate(charPara.lvfst == maxLv);
            }
            if (henkaLvMaxText != null) {
                henkaLvMaxText.SafeSetActivate(charPara.lvbrk == maxLv);
            }
            if (staminaLvMaxText != null) {
                staminaLvMaxText.SafeSetActivate(charPara.lvsta == maxLv);
            }

            // 耐力ステータス
            int strength = charPara.strength;
            // Strength is passed as a percentage; SetTairyokuHiritu clamps it to 0 to 100.
            SetTairyokuHiritu(strength * 1.0f);

            // 怪我さんは怪我色の表示
            if (charPara.injury == true) {
                Color injuryColor = (Color)new Color32(0x00, 0x49, 0xD1, 0xFF);
                if (kyuiStText != null) {
                    kyuiStText.color = injuryColor;
                }
                if (henkaStText != null) {
                    henkaStText.color = injuryColor;
                }
                if (staminaStText != null) {
                    staminaStText.color = injuryColor;
                }
            }

            if (facePlate != null) {
                facePlate.ChangeSenshuFaceImg(charPara);
                // 限界突破で星を付ける
                facePlate.SetGenkaiToppa(charPara.lvunit);
            }
        }
    }

    /// <summary>
    /// Same text slots as SetStatus, but for any position other than Pitcher they show the fielding
    /// set: GetNowTec, GetNowPow and GetNowRun(false) in the velocity, breaking-ball and stamina
    /// slots, with the matching levels.
    /// </summary>
    public void SetStatusEx(ePosition position_type)
    {
        if (charPara != null)
        {
            if (position_type == ePosition.Pitcher)
            {
                if (kyuiStText != null)
                {
                    kyuiStText.text = "" + charPara.GetNowFst();
                }
                if (henkaStText != null)
                {
                    henkaStText.text = "" + charPara.GetNowBrk();
                }
                if (staminaStText != null)
                {
                    staminaStText.text = "" + charPara.GetNowSta();
                }
                if (kyuiLvText != null)
                {
                    kyuiLvText.text = "lv." + charPara.lvfst;
                }
                if (henkaLvText != null)
                {
                    henkaLvText.text = "lv." + charPara.lvbrk;
                }
                if (staminaLvText != null)
                {
                    staminaLvText.text = "lv." + charPara.lvsta;
                }

                int maxLv = charPara.GetMaxLV();
                if (kyuiLvMaxText != null)
                {
                    kyuiLvMaxText.SafeSetActivate(charPara.lvfst == maxLv);
                }
                if (henkaLvMaxText != null)
                {
                    henkaLvMaxText.SafeSetActivate(charPara.lvbrk == maxLv);
                }
                if (staminaLvMaxText != null)
                {
                    staminaLvMaxText.SafeSetActivate(charPara.lvsta == maxLv);
                }
            }
            else
            {
                if (kyuiStText != null)
                {
                    kyuiStText.text = "" + charPara.GetNowTec();
                }
                if (henkaStText != null)
                {
                    henkaStText.text = "" + charPara.GetNowPow();
                }
                if (staminaStText != null)
                {
                    staminaStText.text = "" + charPara.GetNowRun(false);
                }
                if (kyuiLvText != null)
                {
                    kyuiLvText.text = "lv." + charPara.lvtec;
                }
                if (henkaLvText != null)
                {
                    henkaLvText.text = "lv." + charPara.lvpow;
                }
                if (staminaLvText != null)
                {
                    staminaLvText.text = "lv." + charPara.lvrun;
                }

                int maxLv = charPara.GetMaxLV();
                if (kyuiLvMaxText != null)
                {
                    kyuiLvMaxText.SafeSetActivate(charPara.lvtec == maxLv);
                }
                if (henkaLvMaxText != null)
                {
                    henkaLvMaxText.SafeSetActivate(charPara.lvpow == maxLv);
                }
                if (staminaLvMaxText != null)
                {
                    staminaLvMaxText.SafeSetActivate(charPara.lvrun == maxLv);
                }
            }
        }
    }

    // スプライトロード
    public static Sprite SpriteLoad(string file_name, string sprite_name) {
        // Loads every sprite at the Resources path and returns the first one whose name matches
        // exactly, or null if none does.
        var sprites = Resources.LoadAll<Sprite>(file_name);
        return Array.Find(sprites, (sprite) => {
            return sprite.name.Equals(sprite_name);
        });
    }

    // 特訓アイコンを設定する
    public void SetTrainingIcon()
    {
        // Uses the training type already stored in the card data.
        SetTrainingIcon(playerData.GetTrainingType());
    }

    // 特訓アイコンを設定する
    public void SetTrainingIcon(int icon_id) {

        Sprite spr = null;

        if (icon_id == 6)
        {
            spr = SpriteLoad("Texture/trainingmenu/practice_0" + (1 + icon_id), "practice_0" + (1 + icon_id));
        }
        else
        {
            spr = SpriteLoad("Texture/trainingmenu/practice_0" + (1 + icon_id), "practice_0" + (1 + icon_id));
        }

        // The card data is updated only when the sprite was found and the icon image is assigned.
        if (spr != null) {
            if (trainingIcon) {
                // めんどうなのでiconに上書き挿入
                trainingIcon.sprite = spr;
                playerData.SetTrainingType(icon_id);
            }
        }
        else {
            Debug.Log("sprite LOAD NG _id=" + icon_id);
        }

        // グローバルに設定
        int pid = playerData.id;
        cGlobalData.trainingSettingList.SetTrainingType(pid, icon_id);
    }

    public void SetTrainingIcon(int icon_id, Sprite setting_img)
    {
        // An injured player can only be given type 6; any other id returns before the icon, the
        // card data or the global setting changes.
        if (charPara != null)
        {
            if (charPara.injury == true)
            {
                if (icon_id != 6)
                {
                    return;
                }
            }
        }

        if (setting_img != null)
        {
            if (trainingIcon != null) {
                // めんどうなのでiconに上書き挿入
                trainingIcon.sprite = setting_img;

                // Injured players get a gray icon and others a white one; without character data
                // the current tint is left as it is.
                if (charPara != null) {
                    if (charPara.injury == true) {
                        trainingIcon.color = (Color)new Color32(128, 128, 128, 255);
                    }
                    else {
                        trainingIcon.color = (Color)new Color32(255, 255, 255, 255);
                    }
                }

                playerData.SetTrainingType(icon_id);
            }
        }
        else {
            Debug.Log("sprite LOAD NG icon_id=" + icon_id);
        }

        // グローバルに設定
        int pid = playerData.id;
        cGlobalData.trainingSettingList.SetTrainingType(pid, icon_id);
    }

    public void SetTraningType(int training_type)
    {
        playerData.SetTrainingType(training_type);
    }

    /// <summary>
    /// Copies id, year, family name, main position, tension and strength into the card data, keeps
    /// the parameters, and refreshes the stat display at once.
    /// </summary>
    public void SetPlayerData(int set_id, cCharactorData.Parameta set_data) {

        if (playerData == null) {
            playerData = new cTrainingStatus.cPlayerCardData();
        }

        playerData.SetId(set_id);
        playerData.SetGakunen(set_data.year);
        playerData.SetName(set_data.GetFamilyName());
        playerData.SetPosition(set_data.mainposition);
        playerData.SetTension(set_data.tension);
        playerData.SetTairyoku(set_data.strength);

        charPara = set_data;

        SetStatus();
    }

    // 特訓メニューシーンのオブジェクトを保存する
    public void SetTrainingMenuObj(GameObject set_obj) {
        trainingMenuObj = set_obj;
    }

    // 学年アイコンを設定する
    public void SetGakunenIcon(Sprite set_img) {
        if (nenImg != null) {
            nenImg.sprite = set_img;
        }
    }

    // 耐力比率(%)を設定する
    public void SetTairyokuHiritu(float tairyokuHiritu) {
        // Clamps to 0 to 100 and fills all three gauges by the same fraction, then empties some of
        // them at thresholds. For 35, R and Y fill to 0.35 and C is emptied; for 8, only R shows,
        // at 0.08. All three gauge images are expected to be assigned.
        if (tairyokuHiritu > 100.0f) {
            tairyokuHiritu = 100.0f;
        }
        if (tairyokuHiritu < 0.0f) {
            tairyokuHiritu = 0.0f;
        }
        tairyokuGaugeR.fillAmount = tairyokuHiritu / 100.0f;
        tairyokuGaugeY.fillAmount = tairyokuHiritu / 100.0f;
        tairyokuGaugeC.fillAmount = tairyokuHiritu / 100.0f;
        if (tairyokuHiritu <= 50.0f) {
            tairyokuGaugeC.fillAmount = 0;
        }
        if (tairyokuHiritu <= 10.0f) {
            tairyokuGaugeY.fillAmount = 0;
        }
    }

    // ピッチャーバットの表示切替
    public void DispStatusObject(int disp_type)
    {
        // Value 2 comes from the toggle button and flips the current view: 0 becomes 1 and 1
        // becomes 0; the sound plays only in this case.
        if (disp_type == 2)
        {
            // ボタンから呼ばれた場合はトグルにする
            disp_type = (dispType + 1) % 2;

            // トグルにするのでSE再生追加
            cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);
        }

        dispType = disp_type;

        // View 0 colors the inner frame and stat labels as a pitcher and shows pitching values.
        if (dispType == 0)
        {
            SetDefenceInfo(ePosition.Pitcher, eFrameType.Inner);
            SetStatusEx(ePosition.Pitcher);
        }
        else
        {
            // A pitcher on the fielding view uses the PitcherField colors and labels, because the
            // Pitcher entry would bring back the pitching labels.
            if (m_FielderPosition == ePosition.Pitcher)
            {
                SetDefenceInfo(ePosition.PitcherField, eFrameType.Inner);
            }
            else
            {
                SetDefenceInfo(m_FielderPosition, eFrameType.Inner);
            }

            SetStatusEx(ePosition.PitcherField);
        }
    }

    // ポジションプレートを設定する
    public void SetPositionPlate(Sprite set_img) {
        if (positionPlate != null) {
            positionPlate.sprite = set_img;
        }
    }

    public void SetFacePlateRare(Sprite baseimg, Sprite rarityimg) {
        if (facePlate != null) {
            facePlate.ChangeBaseImg(baseimg);
            facePlate.ChangeRarityImg(rarityimg);
        }
    }

    // 名前プレート色を設定する
    public void SetNamePlate(Sprite set_img) {
        if (namePlate != null) {
            namePlate.sprite = set_img;
        }
    }

    // ポジションアイコンを設定する
    public void SetPositionIcon(Sprite set_img) {
        if (positionIcon != null) {
            positionIcon.sprite = set_img;
        }
    }

    public void SetStatusPlate(Sprite set_imgp, Sprite set_imgb) {
    }

    // 守備位置の情報更新
    private void SetDefenceInfo(ePosition position_type, eFrameType frame_type)
    {
        // Picks a frame color, a gradient end color and three label sprite names for the position
        // group, then applies the colors to the inner or outer frame and binds the labels.
        Color frameColor = Color.white;
        Color frameGradColor = Color.white;

        string[] spriteNameTable = null;

        // 守備位置によって変更する情報をまとめる
        switch (position_type)
        {
            case ePosition.Pitcher:
                {
                    frameColor = m_PitcherFrameColor;
                    frameGradColor = m_PitcherInnerBottomColor;
                    spriteNameTable = new string[] {
                        "ks_ren_kyui_000",
                        "ks_ren_henka_000",
                        "ks_ren_stamina_000"
                    };
                }
                break;
            case ePosition.Catcher:
                {
                    frameColor = m_CatcherFrameColor;
                    frameGradColor = m_CatcherInnerBottomColor;
                    spriteNameTable = new string[] {
                        "ks_ren_kouda_001",
                        "ks_ren_tyouda_001",
                        "ks_ren_syusou_001"
                    };
                }
                break;
            case ePosition.Infield:
                {
                    frameColor = m_InfieldFrameColor;
                    frameGradColor = m_InfieldInnerBottomColor;
                    spriteNameTable = new string[] {
                        "ks_ren_kouda_002",
                        "ks_ren_tyouda_002",
                        "ks_ren_syusou_002"
                    };
                }
                break;
            case ePosition.Outfield:
                {
                    frameColor = m_OutfieldFrameColor;
                    frameGradColor = m_OutfieldInnerBottomColor;
                    spriteNameTable = new string[] {
                        "ks_ren_kouda_003",
                        "ks_ren_tyouda_003",
                        "ks_ren_syusou_003"
                    };
                }
                break;
            case ePosition.PitcherField:
                {
                    frameColor = m_FielderFrameColor;
                    frameGradColor = m_FielderInnerBottomColor;
                    spriteNameTable = new string[] {
                        "ks_ren_kouda_004",
                        "ks_ren_tyouda_004",
                        "ks_ren_syusou_004"
                    };
                }
                break;
            default:
                return;
        }

        // Sets the frame tint and gives each gradient in the body the chosen end color; Reflesh is
        // called after setting To so the new color is drawn. Null gradients are skipped.
        Action<Image, cGradient[]> funcSetFrameColor = (fn_frame, fn_gradient) => {
            if (fn_frame)
            {
                fn_frame.color = frameColor;
            }

            if (fn_gradient != null)
            {
                foreach (var grad in fn_gradient)
                {
                    if (!grad) continue;

                    grad.To = frameGradColor;
                    grad.Reflesh();
                }
            }
        };

        switch (frame_type)
        {
            case eFrameType.Inner:
                funcSetFrameColor(m_InnerFrame, m_InnerBody);
                break;
            case eFrameType.Outer:
                funcSetFrameColor(m_OuterFrame, m_OuterBody);
                break;
            default:
                return;
        }

        // Binds the label sprites by index; status images past the third have no name in the table
        // and are skipped.
        if (m_StatusImage != null)
        {
            for (int i = 0; i < m_StatusImage.Length; i++)
            {
                if (!m_StatusImage[i]) continue;
                if (i >= spriteNameTable.Length) continue;

                var graphicBind = cGraphicAutoBind.Create(m_StatusImage[i], "statustext", "training_status_text", spriteNameTable[i]);
            }
        }
    }

    /// <summary>
    /// Expects tensionAnimeObj to be assigned, since GetComponent is called on it directly.
    /// </summary>
    public void SetTensionIcon(Sprite set_img) {
        Image tensionImg = tensionAnimeObj.GetComponent<Image>();
        if (tensionImg != null) {
            tensionImg.sprite = set_img;
        }
    }

    /// <summary>
    /// Only stores the tension id; UpdateTension applies it to the animator.
    /// </summary>
    public void SetTensionIcon(int set_tensionnum)
    {
        tensionId = set_tensionnum;
        tensionUpdateFlg = true;
    }

    public void UpdateTension() {

        if (tensionAnimeObj != null) {
            Animator anime = tensionAnimeObj.GetComponent<Animator>();
            if (anime != null) {
                // Rebinds an uninitialized Animator so that the parameter set next takes effect.
                if (!anime.isInitialized) {
                    anime.Rebind();
                }
                // The tension id becomes the AnimeNum parameter, which drives the animator's
                // transitions.
                anime.SetInteger("AnimeNum", tensionId);
            }
        }
        tensionUpdateFlg = false;
    }

    public void DispKegaIcon(bool flg) {

        // Showing the injury icon hides the tension icon and hiding it shows the tension icon
        // again. DispKouchouIcon does the same, so the last of the two calls decides whether
        // tension is visible.
        if (kegaIconObj != null) {
            kegaIconObj.SetActive(flg);
        }
        if (tensionAnimeObj != null) {
            if (flg) {
                tensionAnimeObj.SetActive(false);
            }
            else {
                tensionAnimeObj.SetActive(true);
            }
        }
    }
    public void DispKouchouIcon(bool flg) {

        if (kouchouIconObj != null) {
            kouchouIconObj.SetActive(flg);
            // Resizes the icon to its sprite's native size each time it is toggled.
            kouchouIconObj.GetComponent<Image>().SetNativeSize();
        }
        if (tensionAnimeObj != null) {
            if (flg) {
                tensionAnimeObj.SetActive(false);
            }
            else {
                tensionAnimeObj.SetActive(true);
            }
        }
    }

    public void DispCaptainIcon(bool flg) {

        if (captainIconObj != null) {
            captainIconObj.SetActive(flg);
        }
    }

    // アイテム効果中の表示
    public void DispItemEffectIcon(bool set_flg) {
        if (itemEffectObj != null) {
            itemEffectObj.SetActive(set_flg);
        }
    }

    public void SetItemEffectImg(Sprite set_spr) {
        if (itemEffectObj != null) {
            Image itemEffectImg = itemEffectObj.GetComponent<Image>();
            if (itemEffectImg != null) {
                itemEffectImg.sprite = set_spr;
            }
        }
    }

    public int GetTrainingType() {
        // Needs the card data from SetPlayerData.
        return playerData.GetTrainingType();
    }

    // 能力値表示
    public void OnDispTrainingBoard()
    {
        cSceneTraining ts = null;
        // 特訓メニューシーン側の処理を覚えておく
        if (trainingMenuObj) {
            ts = trainingMenuObj.GetComponent<cSceneTraining>();
        }
        if (ts) {
            int trainingType = playerData.GetTrainingType();
            int improveType = 0;    // 実力の成長値タイプ
            // Types 0 to 2 open the pitching growth board (0) and types 3 to 5 the fielding one
            // (1). Type 6 and unknown types pick by position: code 1 gives 0, anything else gives
            // 1.
            switch (trainingType) {
                case 0:     // 球威特訓
                case 1:     // 変化特訓
                case 2:     // 体力特訓
                    improveType = 0;
                    break;
                case 3:     // 守備特訓
                case 4:     // 走塁特訓
                case 5:     // 走力特訓
                    improveType = 1;
                    break;
                case 6:     // 自由特訓
                    if (playerData.GetPosition() == 1) {   // ピッチャーなら投手側
                        improveType = 0;
                    }
                    else {
                        improveType = 1;
                    }
                    break;
                default:
                    if (playerData.GetPosition() == 1) {   // ピッチャーなら投手側
                        improveType = 0;
                    }
                    else {
                        improveType = 1;
                    }
                    break;
            }
            ts.OnDispTrainingBoard(improveType);
            // Registers this plate with the scene, so later changes made on the board can be sent
            // back to it.
            ts.SetTargetPlate(this);
        }
    }

    // 能力値表示
    public void OnOpenPlayerStatusBoard()
    {
        cSceneTraining ts = null;
        // 特訓メニューシーン側の処理を覚えておく
        if (trainingMenuObj) {
            ts = trainingMenuObj.GetComponent<cSceneTraining>();
        }
        if (ts != null) {
            ts.OnOpenStatusBoard(playerData);
        }
    }

    public void OnTrainingTypeChange(int training_type)
    {
        // Only types 0 to 6 are accepted; other values are ignored.
        if (training_type >= 0 && training_type <= 6)
        {
            SetTrainingIcon(training_type);
        }
    }

    public bool CheckSetTrainingIcon()
    {
        // Returns true when no character data is set; only a known injury returns false.
        bool flg = true;

        if (charPara != null)
        {
            if (charPara.injury == true)
            {
                flg = false;
            }
        }

        return flg;
    }

    // 描画予約
    public void DelayRender(float delay)
    {
        // Invoke finds the method by its name, so renaming Render would stop this call from
        // rendering.
        Invoke("Render", delay);
    }

    // コピー
    public void Render()
    {
        // Setup for the copy: the camera's component is given a 960 by 140 texture, a 0.2 second
        // delay, and a callback that puts the rendered texture into renderTarget.
        var cameraProxy = renderCamera.GetComponent<cTextureRenderCamera>();
        cameraProxy.textureSize = new Vector2(960, 140);
        cameraProxy.cbPostRender = () => {
            renderTarget.texture = cameraProxy.renderTexture;
        };
        cameraProxy.delay = 0.2f;
        // Moves the camera to the scene root and gives each plate its own height, its sibling
        // index times 200, so plates don't overlap. Index 3, for example, is placed at y 600 and z
        // 1000.
        renderCamera.transform.parent = null;
        renderCamera.transform.localPosition = new Vector3(0, transform.GetSiblingIndex() * 200, 1000);
        renderCamera.transform.localScale = Vector3.one;
        var canvas = renderCamera.GetComponentInChildren<Canvas>();
        // The plate's drawable set is moved under the camera's canvas so that only it is captured.
        renderObjects.transform.SetParent(canvas.transform);
        renderObjects.transform.localPosition = Vector3.zero;
        renderObjects.transform.localScale = Vector3.one;
        renderCamera.SafeSetActivate(true);
    }

    public void RenderCheck()
    {
        // Only active auto-bind graphics are checked; if any has not finished loading, this
        // returns without rendering and must be called again later.
        var listABGraphic = renderObjects.GetComponentsInChildren<cGraphicAutoBind>(false);
        foreach (var abGraphic in listABGraphic)
        {
            if (!abGraphic.IsLoadFinished) return;
        }

        Render();
    }
}
