/*
 * Drives a uniform customisation screen: it keeps a working EditStatus cloned from
 * cGlobalData.userUniform, paints it onto a 3D model's materials and two logo Text labels, and
 * lets the player change each colour slot through palette buttons, RGB sliders or one-step
 * buttons. Every colour slot is addressed by one eColorData value, which indexes the static
 * m_ItemData table (where and how to paint) and EditStatus.colorData (what was chosen) alike.
 * OnEnable reloads the working copy, picks the palette or slider view and repaints the model.
 * OnClickListButton then records the target in m_EditVal, m_Material and m_DesignChangedEvent, and
 * every later colour handler reads those three fields. Saving sends the data to the server; only
 * the success report in Notify copies the working data back into global data.
 */
using UnityEngine;
using System;
using System.Linq;
using Library.Common;
using UnityEngine.UI;

/// <summary>
/// ユニフォームエディットクラス
/// </summary>
public class cUniformEdit : cMonoBehaviourEx
{
    /// <summary>
    /// The FSM that TransitionFSM sends "GOTO" and "BACK" to; when it is left unset in the
    /// inspector, OnEnable takes the PlayMakerFSM from a scene object named "MenuController".
    /// </summary>
    [SerializeField]
    PlayMakerFSM playmakerFSM;

    [SerializeField]
    private GameObject m_BaseListButton;

    /// <summary>
    /// Container whose children SetItemList destroys; nothing in this class adds children to it.
    /// </summary>
    [SerializeField]
    private GameObject m_ItemListContent;

    /// <summary>
    /// Template cloned once per palette colour in OnClickListButton; each clone needs a Button, a
    /// cSetListButtonStatus and an Image on its first child, because all three are fetched and used
    /// without null checks.
    /// </summary>
    [SerializeField]
    private GameObject m_BaseScrollButton;

    /// <summary>
    /// Parent for the cloned palette buttons; its old children are destroyed before each new
    /// palette is built, so only the palette for the latest pick stays.
    /// </summary>
    [SerializeField]
    private GameObject m_ScrollListContent;

    /// <summary>
    /// Only the first child of this object is used: the m_ItemData paths are resolved beneath it,
    /// and SetNowEdit and SetUniformLineType pass it to the static painters as the model root.
    /// </summary>
    [SerializeField]
    private GameObject m_BaseModel;

    /// <summary>
    /// Palette view, shown in SIMPLE mode by SetEditMode and hidden for line-pattern entries.
    /// </summary>
    [SerializeField]
    private GameObject m_ScrollView;

    /// <summary>
    /// Line-pattern picker; only a content 3 pick in OnClickListButton shows it, and SetEditMode
    /// hides it in both modes.
    /// </summary>
    [SerializeField]
    private GameObject m_LineSelect;

    /// <summary>
    /// RGB slider panel, shown in DETAIL mode by SetEditMode.
    /// </summary>
    [SerializeField]
    private GameObject m_RGBBar;

    /// <summary>
    /// Each slider holds one channel as a byte value stored in a float, for example 200 for red
    /// 200; the code fills them from Color32 bytes on a pick and from Color components times 255 in
    /// SaveClickColor.
    /// </summary>
    [SerializeField]
    private Slider m_R;

    [SerializeField]
    private Slider m_G;

    [SerializeField]
    private Slider m_B;

    /// <summary>
    /// Each fill image shows its channel alone, for example red 200 paints the R fill as (200, 0,
    /// 0).
    /// </summary>
    [SerializeField]
    private Image m_RFill;

    [SerializeField]
    private Image m_GFill;

    [SerializeField]
    private Image m_BFill;

    /// <summary>
    /// Indexed by EditStatus.uniformLineType in SetLineType; a null entry clears the body
    /// material's "_StickTex" and sets its "_Shininess" to 0.
    /// </summary>
    [SerializeField]
    private Texture[] m_UniformLineTexture;

    /// <summary>
    /// Indexed by EditStatus.pantsLineType in SetLineType, with the same null handling as the
    /// uniform textures.
    /// </summary>
    [SerializeField]
    private Texture[] m_PantsLineTexture;

    /// <summary>
    /// Preview swatch of the colour under edit; SaveClickColor checks it for null, but the slider
    /// and step handlers write to it directly.
    /// </summary>
    [SerializeField]
    private Image m_ColorImage;

    /// <summary>
    /// Head logo label; it must carry a cOutline, because its outline colour is written through
    /// GetComponent without a check.
    /// </summary>
    [SerializeField]
    private Text m_HeadLogo;

    /// <summary>
    /// Chest logo label; like the head label it needs a cOutline for the outline colour slots.
    /// </summary>
    [SerializeField]
    private Text m_SchoolLogo;

    /// <summary>
    /// May be left unset; pHeadLogoInput then looks the field up by path under this object.
    /// </summary>
    [SerializeField]
    private InputField m_HeadLogoInput;

    [SerializeField]
    private InputField m_SchoolLogoInput;

    /// <summary>
    /// Parent for the sample colour list that CreateSampleList rebuilds.
    /// </summary>
    [SerializeField, Header("スクロールの親オブジェクト")]
    private GameObject scrollParent = null;
    
    /// <summary>
    /// Three entries are indexed: InitObj shows 0 and 2 and hides 1, and OnClickListButton shows 1
    /// as the edit panel holding "ModeChangeButton".
    /// </summary>
    [SerializeField, Header("ＵＩの大本")]
    private GameObject[] m_UIObjList;
    
    /// <summary>
    /// Three entries are indexed; InitObj and OnEditButtonPress set entries 0 and 1 in opposite
    /// ways, and both hide entry 2.
    /// </summary>
    [Header("項目ボタンを押下した際に有効、無効になるオブジェクトリスト")]
    [SerializeField]
    private GameObject[] m_ItemButtonObjList;

    /// <summary>
    /// Parallel to m_EditObjList by edit button number: OnEditButtonPress shows the entry matching
    /// its argument in both arrays and hides the others, so m_EditObjList must be at least as long
    /// as this one.
    /// </summary>
    [SerializeField, Header("項目ボタンのオブジェクトリスト")]
    private GameObject[] m_EditButtonObjList;

    [SerializeField, Header("項目オブジェクトリスト")]
    private GameObject[] m_EditObjList;

    /// <summary>
    /// Parallel to m_ItemBTextList; SetItemButtonSpriteChange reads both with the same index, so
    /// the text list must be at least as long.
    /// </summary>
    [SerializeField, Header("ボタンのコントロールリスト")]
    private cButtonTouchEffect[] m_ItemButtonList;

    [Header("ボタンの文字")]
    [SerializeField]
    private Text[] m_ItemBTextList;

    /// <summary>
    /// Entry 0 is the selected look and entry 1 the unselected look, for the item buttons and the
    /// line-type buttons alike.
    /// </summary>
    [SerializeField, Header("ボタンの画像リスト")]
    private Sprite[] m_ButtonSpriteList;

    /// <summary>
    /// Shown for the uniform and hidden for the pants by SetUniformHandleMode.
    /// </summary>
    [Header("Fラインボタンオブジェクト")]
    [SerializeField]
    private GameObject m_UniformLineButtonObj;

    /// <summary>
    /// Three icon images; SetUniformHandleMode fills all three for the uniform and only the first
    /// two for the pants, so the third keeps whatever sprite it had.
    /// </summary>
    [SerializeField, Header("ユニフォームの柄アイコンイメージリスト")]
    private Image[] m_UniformHandleImageList;

    /// <summary>
    /// Five sprites: 0 to 2 go to the uniform icons and 3 and 4 to the pants icons.
    /// </summary>
    [SerializeField, Header("ユニフォーム/ズボンの柄画像リスト")]
    private Sprite[] m_UniformHandleSpriteList;

    /// <summary>
    /// 操作対象のマテリアル
    /// </summary>
    private Material m_Material;

    /// <summary>
    /// 現在の色
    /// </summary>
    private Color m_Color;

    /// <summary>
    /// 編集中のアイテムデータ
    /// </summary>
    private int m_EditVal;

    /// <summary>
    /// モード
    /// </summary>
    private eMode m_Mode;

    /// <summary>
    /// 編集中ステータス
    /// </summary>
    private EditStatus m_EditStatus;

    /// <summary>
    /// 編集中アイテム
    /// </summary>
    private eItem m_Item;

    /// <summary>
    /// 現在モード
    /// 0.ベース
    /// 1.項目
    /// 2.編集
    /// </summary>
    private int m_NowMode;

    /// <summary>
    /// カラー値のテキストデータ
    /// </summary>
    [SerializeField]
    private cNumber[] m_ColorNumber = new cNumber[Enum.GetNames(typeof(telvarenDefine.eColorWithoutAlphaType)).Length];

    /// <summary>
    /// コールバック用のデータ
    /// UnityEventを継承してMaaterialとColorをコールバック用に作成
    /// </summary>
    sealed class cCallMaterialAndColor : UnityEngine.Events.UnityEvent<Color> { }
    /// <summary>
    /// 複数オブジェクトを変更させるコールバック用のデータ
    /// </summary>
    cCallMaterialAndColor m_DesignChangedEvent;

    /// <summary>
    /// アイテム一覧
    /// </summary>
    static public Item[] m_ItemData =
    #region アイテムデータ
    {
        new Item( 0, "Root/Hip/Body/Chest/Neck/Face/hat/hat1", "cap_mt" ),                     // 0: 帽子ベース色
        new Item( 0, "Root/Hip/Body/Chest/Neck/Face/hat/hat1", "cap_tuba_mt" ),                // 1: 帽子のつば色

        new Item( 1, "Root/Hip/Body/Chest/Neck/Face/hat/hat1", "0" ),                          // 2: 頭ロゴ文字色
        new Item( 1, "Root/Hip/Body/Chest/Neck/Face/hat/hat1", "1" ),                          // 3: 頭ロゴ文字の縁色

        new Item( 0, "Root/body", "body_mt" ),                                                 // 4: ユニフォームベース
        new Item( 5, "Root/body", "body_mt" ),                                                 // 5: ユニフォームライン色

        new Item( 1, "Root/Hip/Body/Chest/Neck/Face/hat/hat1", "2" ),                          // 6: 胸のロゴ文字色
        new Item( 1, "Root/Hip/Body/Chest/Neck/Face/hat/hat1", "3" ),                          // 7: 胸のロゴ文字の縁色

        new Item( 0, "Root/body", "pants_mt" ),                                                // 8: ズボンベース
        new Item( 5, "Root/body", "pants_mt" ),                                                // 9: ズボンライン色

        new Item( 0, "Root/body", "sleeve_mt" ),                                               // 10: シャツベース
        new Item( 0, "Root/body", "socks_mt" ),                                                // 11: 靴下ベース

        new Item( 2, string.Empty, string.Empty ),                                             // 12: 頭用テキストベース
        new Item( 2, string.Empty, string.Empty ),                                             // 13: 胸用文字テキストベース

        new Item( 3, "Root/body", "body_mt" ),                                                 // 14: ユニフォームライン種類
        new Item( 3, "Root/body", "pants_mt" ),                                                // 15: ズボンライン種類
    };
    #endregion

    /// <summary>
    /// 帽子編集項目
    /// </summary>
    ButtonItem[] m_CapList =
    {
        new ButtonItem( "ベース", eColorData.CAPBASE ),
        new ButtonItem( "つば", eColorData.CAPTUBA ),
        new ButtonItem( "文字色", eColorData.CAPROGO ),
        new ButtonItem( "文字の縁色", eColorData.CAPOUTLINE ),
    };

    /// <summary>
    /// ユニフォーム編集項目
    /// </summary>
    ButtonItem[] m_UniformList =
    {
        new ButtonItem( "色", eColorData.UNIBASE ),
        new ButtonItem( "ライン色", eColorData.UNILINE ),
        new ButtonItem( "柄", eColorData.UNILINETYPE ),
        new ButtonItem( "文字色", eColorData.UNINAME ),
        new ButtonItem( "文字の縁色", eColorData.UNIOUTLNE ),
    };

    /// <summary>
    /// ズボン編集項目
    /// </summary>
    ButtonItem[] m_PantsList =
    {
        new ButtonItem( "色", eColorData.PANTSBASE ),
        new ButtonItem( "ライン色", eColorData.PANTSLINE ),
        new ButtonItem( "柄", eColorData.PANTSLINETYPE ),
    };

    /// <summary>
    /// アンダーシャツ編集項目
    /// </summary>
    ButtonItem[] m_UnderList =
    {
        new ButtonItem( "色", eColorData.UNDER ),
    };

    /// <summary>
    /// 靴下編集項目
    /// </summary>
    ButtonItem[] m_SocksList =
    {
        new ButtonItem( "色", eColorData.SOCKS ),
    };

    /// <summary>
    /// 名前編集項目
    /// </summary>
    ButtonItem[] m_LogoList =
    {
        new ButtonItem( "頭ロゴ", eColorData.HEADLOGO ),
        new ButtonItem( "胸ロゴ", eColorData.SCHOOLLOGO ),
    };


    /// <summary>
    /// カラー値一覧
    /// </summary>
    Color32[] m_ColorValue = 
    {
        new Color32( 255, 255, 255, 255 ),    //白
        new Color32( 255,   0,   0, 255 ),    //赤
        new Color32( 114,  24,  34, 255 ),    //小豆色
        new Color32( 226, 110,  47, 255 ),    //オレンジ
        new Color32( 247, 233,  39, 255 ),    //山吹色
        new Color32(   7,  70,   1, 255 ),    //軍用色
        new Color32( 135, 206, 235, 255 ),    //空色
        new Color32(  28,  64, 152, 255 ),    //水色
        new Color32(  34,  37, 108, 255 ),    //紺色
        new Color32( 128,   0, 128, 255 ),    //紫色
        new Color32( 239, 179, 177, 255 ),    //桃色
        new Color32( 128, 128, 128, 255 ),    //灰色
        new Color32(  53,  48,  54, 255 ),    //黒
    };

    /// <summary>
    /// プロパティ
    /// </summary>
    UnityEngine.UI.InputField pHeadLogoInput
    {
        get
        {
            // The lookup runs only while the cached field is null; a found InputField is kept,
            // while a missing path returns null and the search is repeated on the next access.
            if( m_HeadLogoInput == null )
            {
                Transform tObject = transform.FindChild("Camera/Canvas/ItemWindow/Item/Initial/Initial1/Frame/InputField");
                if (tObject != null)
                {
                    GameObject go = tObject.gameObject;

                    if (go != null)
                    {
                        m_HeadLogoInput = go.GetComponent<InputField>();
                    }
                }
            }

            return m_HeadLogoInput;
        }
    }

    /// <summary>
    /// Same lazy lookup as pHeadLogoInput, for the chest logo input at its own fixed path.
    /// </summary>
    UnityEngine.UI.InputField pSchoolLogoInput
    {
        get
        {
            if (m_SchoolLogoInput == null)
            {
                Transform tObject = transform.FindChild("Camera/Canvas/ItemWindow/Item/Initial/Initial6/Frame/InputField");
                if (tObject != null)
                {
                    GameObject go = tObject.gameObject;

                    if (go != null)
                    {
                        m_SchoolLogoInput = go.GetComponent<InputField>();
                    }
                }
            }

            return m_SchoolLogoInput;
        }
    }

    void Awake()
    {
        // Without a scene controller nothing is wired; with one, the current Scene's GameObject
        // goes into the "Scene" variable of the FSM on this same object, which need not be the FSM
        // held in playmakerFSM.
        if( cSystem.SceneCtrl == null )
        {
            return;
        }

        if (cSystem.SceneCtrl.Scene != null)
        {
            PlayMakerFSM fsm = this.GetComponent<PlayMakerFSM>();

            if (fsm != null)
            {
                HutongGames.PlayMaker.FsmGameObject fsmVariable = fsm.FsmVariables.GetFsmGameObject("Scene");

                if (fsmVariable != null)
                {
                    fsmVariable.Value = cSystem.SceneCtrl.Scene.gameObject;
                }
            }
        }
    }

    void OnEnable()
    {
        // TransitionFSM has no null check, so this fallback is what lets the back button work when
        // the inspector field is empty.
        if (playmakerFSM == null)
        {
            GameObject obj = GameObject.Find("MenuController");
            if(obj != null)
            {
                playmakerFSM = obj.GetComponent<PlayMakerFSM>();
            }
        }

        // Every enable reloads the working copy from global data, dropping any unsaved edits, and
        // this must come before SetNowEdit, which paints from m_EditStatus and would find it null
        // on the first enable otherwise.
        LoadEdit();

        // m_Mode starts as SIMPLE, so the first enable shows the palette view.
        SetEditMode();

        SetNowEdit();

        // Runs for the current m_Item, which starts as CAP.
        SetItemList();
    }

    /// <summary>
    /// オブジェクト初期化
    /// 戻るボタン押下時に実行する
    /// </summary>
    public void InitObj()
    {
        // Mode 0 is the base screen; CheckHeaderBack answers "GOTO" from it and CheckHeaderBack2
        // reports that the screen may close.
        m_NowMode = 0;

        // 大本
        if (m_UIObjList != null)
        {
            // 2.の一段目
            if (m_UIObjList[0] != null)
            {
                // Indexes 0 to 2 are read without a length check, so m_UIObjList needs at least
                // three entries; a null entry is skipped.
                m_UIObjList[0].SetActive(true);
            }

            // 2.の二段目
            if (m_UIObjList[1] != null)
            {
                m_UIObjList[1].SetActive(false);
            }

            // 3.
            if (m_UIObjList[2] != null)
            {
                m_UIObjList[2].SetActive(true);
            }
        }

        // 1.
        if (m_ItemButtonObjList != null)
        {
            // 6個
            if (m_ItemButtonObjList[0] != null)
            {
                // Same rule as m_UIObjList: three entries are read, and nulls are skipped.
                m_ItemButtonObjList[0].SetActive(false);
            }

            // 項目ボタン(6個配置してる)
            if (m_ItemButtonObjList[1] != null)
            {
                m_ItemButtonObjList[1].SetActive(true);
            }

            // 色変える種類
            if (m_ItemButtonObjList[2] != null)
            {
                m_ItemButtonObjList[2].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 現在の状態の編集を表示する
    /// 別メニューから戻った時やリセットの時
    /// </summary>
    public void SetNowEdit()
    {
        // Repaints every colour slot, both line patterns and both logos from m_EditStatus;
        // ResetEdit and OnEnable call it after reloading the data.
        SetUniformData(m_EditStatus, m_BaseModel.transform.GetChild(0).gameObject,
                        m_HeadLogo, m_SchoolLogo, m_UniformLineTexture, m_PantsLineTexture);
    }

    /// <summary>
    /// 編集をシンプルモードにする
    /// </summary>
    public void SetEditMode()
    {
        // Only the two enum values exist, and each turns on exactly one of the palette and slider
        // views; the line picker is off in both.
        switch (m_Mode)
        {
            case eMode.SIMPLE:
                m_ScrollView.SetActive(true);
                m_RGBBar.SetActive(false);
                m_LineSelect.SetActive(false);
                break;
            case eMode.DETAIL:
                m_ScrollView.SetActive(false);
                m_RGBBar.SetActive(true);
                m_LineSelect.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 項目リスト作成
    /// </summary>
    public void SetItemList()
    {
        //全員削除
        for(int i = 0; i < m_ItemListContent.transform.childCount; i++)
        {
            // Destroy only takes effect after the current frame's update, so childCount stays
            // constant during the loop and every index still names a live child.
            Destroy(m_ItemListContent.transform.GetChild(i).gameObject);
        }

        //全員削除
        for (int i = 0; i < m_ScrollListContent.transform.childCount; i++)
        {
            Destroy(m_ScrollListContent.transform.GetChild(i).gameObject);
        }

        //生成数
        ButtonItem[] tmp = null;
        // The same item-to-list mapping appears in OnClickListButton, where the list is used to
        // resolve button positions.
        switch (m_Item)
        {
            case eItem.CAP:
                tmp = m_CapList;
                break;
            case eItem.UNIFORM:
                tmp = m_UniformList;
                break;
            case eItem.PANTS:
                tmp = m_PantsList;
                break;
            case eItem.UNDERSHIRT:
                tmp = m_UnderList;
                break;
            case eItem.SOCKS:
                tmp = m_SocksList;
                break;
            case eItem.NAME:
                tmp = m_LogoList;
                return;
        }

        if (tmp == null)
        {
            return;
        }
    }
    
    /// <summary>
    /// 項目ボタン押下でモデルの色リスト作成
    /// </summary>
    /// <param name="_val"></param>
    public void ChangeValue(int _val)
    {
        // The int is cast straight to eItem, so 0 to 5 mean CAP to NAME, the same numbering
        // OnEditButtonPress uses for its six buttons.
        m_Item = (eItem)_val;
        SetItemList();
    }

    /// <summary>
    /// 項目ボタン押下
    /// </summary>
    /// <param name="_val">項目値</param>
    public void OnClickListButton(int _val)
    {
        // The previous palette is cleared first; with Destroy deferred, the old buttons disappear
        // at the end of the frame while new ones are added now.
        for (int i = 0; i < m_ScrollListContent.transform.childCount; i++)
        {
            Destroy(m_ScrollListContent.transform.GetChild(i).gameObject);
        }

        //生成数
        ButtonItem[] tmp = null;
        // m_Item picks the button list, so _val is a position in that list rather than an
        // eColorData value, and it must be a valid index into the chosen list.
        switch (m_Item)
        {
            case eItem.CAP:
                tmp = m_CapList;
                break;
            case eItem.UNIFORM:
                tmp = m_UniformList;
                // Choosing in the uniform or pants lists also switches the header icons and the
                // line button, mode 0 for the uniform and 1 for the pants.
                SetUniformHandleMode( 0 );

                break;
            case eItem.PANTS:
                tmp = m_PantsList;
                SetUniformHandleMode( 1 );
                break;
            case eItem.UNDERSHIRT:
                tmp = m_UnderList;
                break;
            case eItem.SOCKS:
                tmp = m_SocksList;
                break;
            case eItem.NAME:
                tmp = m_LogoList;
                break;
        }

        if (tmp == null)
        {
            return;
        }

        // A NONE slot would end the pick here; none of the lists above contains one.
        if (tmp[_val].data == eColorData.NONE)
        {
            return;
        }

        // m_DesignChangedEvent is reset below on every pick, before the switch, so an event from
        // an earlier line-colour pick never carries over to a base or logo colour.
        GameObject createObj = null;

        //色変える用の色生成
        m_DesignChangedEvent = null;

        // The content code of the picked slot chooses the editor; for example UNIFORM with _val 1
        // gives eColorData.UNILINE, which is 5, so m_ItemData[5] with content 5 and material
        // "body_mt" is edited as a line colour.
        switch (m_ItemData[(int)tmp[_val].data].content)
        {
            // Content 0 edits a material's main colour; each pass adds a palette button and then
            // looks up the target material under the model root.
            case 0:    // 色設定
                for (int i = 0; i < m_ColorValue.Length; i++)
                {
                    //ボタン生成
                    createObj = Instantiate(m_BaseScrollButton);
                    //親設定
                    createObj.transform.SetParent(m_ScrollListContent.transform);
                    //スケール調整
                    createObj.transform.localScale = Vector2.one;
                    //ローカル調整
                    createObj.transform.localPosition = Vector3.zero;

                    //パネルにカラー値設定
                    createObj.transform.GetChild(0).GetComponent<Image>().color = m_ColorValue[i];

                    //ボタンコントロールにカラー値設定
                    createObj.GetComponent<cSetListButtonStatus>().SetClickColorData(m_ColorValue[i]);

                    //ボタン取得
                    Button button = createObj.GetComponent<Button>();

                    //ボタンコール
                    button.onClick.AddListener(() =>
                        {
                            // button is declared inside the loop body, so each lambda captures its
                            // own button and reads that button's stored colour when clicked.
                            OnClickColorButton(button.GetComponent<cSetListButtonStatus>().m_Color);
                        });

                    Material mat = null;
                    Material[] tmpMat = null;

                    // The slot's path is resolved under the model root, trying a MeshRenderer
                    // first and a SkinnedMeshRenderer second.
                    MeshRenderer mrend = m_BaseModel.transform.GetChild(0)
                        .FindChild(m_ItemData[(int)tmp[_val].data].path).GetComponent<MeshRenderer>();

                    if (mrend == null)
                    {
                        SkinnedMeshRenderer srend = m_BaseModel.transform.GetChild(0)
                            .FindChild(m_ItemData[(int)tmp[_val].data].path).GetComponent<SkinnedMeshRenderer>();

                        if (srend != null)
                        {
                            tmpMat = srend.materials;
                        }
                    }
                    else
                    {
                        tmpMat = mrend.materials;
                    }

                    // With no renderer of either kind the palette button still exists, but this
                    // pass binds no material.
                    if (tmpMat == null)
                    {
                        continue;
                    }

                    for (int j = 0; j < tmpMat.Length; j++)
                    {
                        // Renderer.materials returns per-renderer instances whose names carry the
                        // " (Instance)" suffix, so the stored name is matched with that suffix
                        // added; "body_mt" matches "body_mt (Instance)".
                        string tmpStr = m_ItemData[(int)tmp[_val].data].matname + " (Instance)";

                        if (tmpStr == tmpMat[j].name)
                        {
                            mat = tmpMat[j];

                            // m_Material becomes the target of OnClickColorButton and of the
                            // slider and step handlers; the search repeats for every palette
                            // colour and lands on the same material each time.
                            m_Material = tmpMat[j];

                            // m_Color takes the material's current colour at pick time.
                            m_Color = tmpMat[j].color;

                            // m_EditVal is the slot that every later colour handler reads and
                            // writes in m_EditStatus.colorData.
                            m_EditVal = (int)tmp[_val].data;

                            // The sliders start from the saved byte values rather than from the
                            // material, so a stored red of 200 puts the R slider at 200.
                            m_R.value = m_EditStatus.colorData[(int)tmp[_val].data].r;
                            m_G.value = m_EditStatus.colorData[(int)tmp[_val].data].g;
                            m_B.value = m_EditStatus.colorData[(int)tmp[_val].data].b;

                            m_RFill.color = new Color32((byte)m_R.value, 0, 0, 255);
                            m_GFill.color = new Color32(0, (byte)m_G.value, 0, 255);
                            m_BFill.color = new Color32(0, 0, (byte)m_B.value, 255);

                            if (m_ColorNumber != null) // 数値表記
                            {
                                if (m_ColorNumber[0])
                                {
                                    // The digit displays get the same byte values as the sliders,
                                    // one display per channel.
                                    cNumber.Create(ref m_ColorNumber[0], (byte)m_R.value);
                                }
                                if (m_ColorNumber[1])
                                {
                                    cNumber.Create(ref m_ColorNumber[1], (byte)m_G.value);
                                }
                                if (m_ColorNumber[2])
                                {
                                    cNumber.Create(ref m_ColorNumber[2], (byte)m_B.value);
                                }
                            }

                            break;
                        }
                    }
                }

                // Once the palette is built, the edit panel and its mode button are shown, and
                // SetEditMode picks the palette or the sliders from m_Mode.
                m_UIObjList[1].SetActive(true);
                m_UIObjList[1].transform.FindChild("ModeChangeButton").gameObject.SetActive(true);

                SetEditMode();

                break;
            // Content 1 edits a logo's text or outline colour, which lives on a Text component
            // rather than a material.
            case 1:    // 色設定
                for (int i = 0; i < m_ColorValue.Length; i++)
                {
                    //ボタン生成
                    createObj = Instantiate(m_BaseScrollButton);
                    //親設定
                    createObj.transform.SetParent(m_ScrollListContent.transform);
                    //スケール調整
                    createObj.transform.localScale = Vector2.one;
                    //ローカル調整
                    createObj.transform.localPosition = Vector3.zero;

                    //パネルにカラー値設定
                    createObj.transform.GetChild(0).GetComponent<Image>().color = m_ColorValue[i];

                    //ボタンコントロールにカラー値設定
                    createObj.GetComponent<cSetListButtonStatus>().SetClickColorData(m_ColorValue[i]);

                    //ボタン取得
                    Button button = createObj.GetComponent<Button>();

                    //ボタンコール
                    button.onClick.AddListener(() =>
                    {
                        // A content 1 slot stores a digit from "0" to "3" as its material name,
                        // and the digit picks the Text and property; m_ItemData[6] holds "2", the
                        // chest text colour.
                        OnClickNameColorButton(button.GetComponent<cSetListButtonStatus>().m_Color,
                                               int.Parse(m_ItemData[(int)tmp[_val].data].matname));
                    });

                    // Clearing m_Material sends later slider and step changes to the logo switch
                    // instead of a material left over from an earlier pick.
                    m_Material = null;

                    m_EditVal = (int)tmp[_val].data;

                    m_R.value = m_EditStatus.colorData[(int)tmp[_val].data].r;
                    m_G.value = m_EditStatus.colorData[(int)tmp[_val].data].g;
                    m_B.value = m_EditStatus.colorData[(int)tmp[_val].data].b;

                    m_RFill.color = new Color32((byte)m_R.value, 0, 0, 255);
                    m_GFill.color = new Color32(0, (byte)m_G.value, 0, 255);
                    m_BFill.color = new Color32(0, 0, (byte)m_B.value, 255);

                    if (m_ColorNumber != null) // 数値表記
                    {
                        if (m_ColorNumber[0])
                        {
                            cNumber.Create(ref m_ColorNumber[0], (byte)m_R.value);
                        }
                        if (m_ColorNumber[1])
                        {
                            cNumber.Create(ref m_ColorNumber[1], (byte)m_G.value);
                        }
                        if (m_ColorNumber[2])
                        {
                            cNumber.Create(ref m_ColorNumber[2], (byte)m_B.value);
                        }
                    }
                }

                m_UIObjList[1].SetActive(true);
                m_UIObjList[1].transform.FindChild("ModeChangeButton").gameObject.SetActive(true);

                SetEditMode();
                break;
            // Text slots (content 2) open no editor here; the logo strings come in through
            // OnEndEditLogoName and OnEndEditSchoolName.
            case 2:    // 文字設定
                break;
            // Content 3 is a line pattern: no palette is built, the mode button is hidden and the
            // line picker replaces both colour views without going through SetEditMode.
            case 3:    // アイテム
                m_UIObjList[1].SetActive(true);
                m_UIObjList[1].transform.FindChild("ModeChangeButton").gameObject.SetActive(false);

                m_ScrollView.SetActive(false);
                m_RGBBar.SetActive(false);
                m_LineSelect.SetActive(true);

                break;
            // Content 4 is handled like content 1, except that "ModeChangeButton" is left as it
            // was.
            case 4:    // 色設定
                for (int i = 0; i < m_ColorValue.Length; i++)
                {
                    //ボタン生成
                    createObj = Instantiate(m_BaseScrollButton);
                    //親設定
                    createObj.transform.SetParent(m_ScrollListContent.transform);
                    //スケール調整
                    createObj.transform.localScale = Vector2.one;
                    //ローカル調整
                    createObj.transform.localPosition = Vector3.zero;

                    //パネルにカラー値設定
                    createObj.transform.GetChild(0).GetComponent<Image>().color = m_ColorValue[i];

                    //ボタンコントロールにカラー値設定
                    createObj.GetComponent<cSetListButtonStatus>().SetClickColorData(m_ColorValue[i]);

                    //ボタン取得
                    Button button = createObj.GetComponent<Button>();

                    //ボタンコール
                    button.onClick.AddListener(() =>
                    {
                        OnClickNameColorButton(button.GetComponent<cSetListButtonStatus>().m_Color,
                                               int.Parse(m_ItemData[(int)tmp[_val].data].matname));
                    });

                    m_Material = null;

                    m_EditVal = (int)tmp[_val].data;

                    m_R.value = m_EditStatus.colorData[(int)tmp[_val].data].r;
                    m_G.value = m_EditStatus.colorData[(int)tmp[_val].data].g;
                    m_B.value = m_EditStatus.colorData[(int)tmp[_val].data].b;

                    m_RFill.color = new Color32((byte)m_R.value, 0, 0, 255);
                    m_GFill.color = new Color32(0, (byte)m_G.value, 0, 255);
                    m_BFill.color = new Color32(0, 0, (byte)m_B.value, 255);

                    if (m_ColorNumber != null) // 数値表記
                    {
                        if (m_ColorNumber[0])
                        {
                            cNumber.Create(ref m_ColorNumber[0], (byte)m_R.value);
                        }
                        if (m_ColorNumber[1])
                        {
                            cNumber.Create(ref m_ColorNumber[1], (byte)m_G.value);
                        }
                        if (m_ColorNumber[2])
                        {
                            cNumber.Create(ref m_ColorNumber[2], (byte)m_B.value);
                        }
                    }
                }

                m_UIObjList[1].SetActive(true);
                SetEditMode();
                break;
            case 5:    // ライン色設定
                // A fresh event is created for this pick, and each pass that finds the material
                // adds a listener setting "_StickColor", so slider and step changes recolour the
                // line rather than the base colour that shares the same material.
                m_DesignChangedEvent = new cCallMaterialAndColor();
                for (int i = 0; i < m_ColorValue.Length; i++)
                {
                    //ボタン生成
                    createObj = Instantiate(m_BaseScrollButton);
                    //親設定
                    createObj.transform.SetParent(m_ScrollListContent.transform);
                    //スケール調整
                    createObj.transform.localScale = Vector2.one;
                    //ローカル調整
                    createObj.transform.localPosition = Vector3.zero;

                    //パネルにカラー値設定
                    createObj.transform.GetChild(0).GetComponent<Image>().color = m_ColorValue[i];

                    //ボタンコントロールにカラー値設定
                    createObj.GetComponent<cSetListButtonStatus>().SetClickColorData(m_ColorValue[i]);

                    Material mat = null;

                    Material[] tmpMat = null;

                    // メッシュを取り出して、マテリアルボードから
                    // 設定対象マテリアルの取得
                    MeshRenderer mrend = m_BaseModel.transform.GetChild(0)
                        .FindChild(m_ItemData[(int)tmp[_val].data].path).GetComponent<MeshRenderer>();

                    if (mrend == null)
                    {
                        SkinnedMeshRenderer srend = m_BaseModel.transform.GetChild(0)
                            .FindChild(m_ItemData[(int)tmp[_val].data].path).GetComponent<SkinnedMeshRenderer>();
                        tmpMat = srend.materials;
                    }
                    else
                    {
                        tmpMat = mrend.materials;
                    }



                    // The material is matched by name with the " (Instance)" suffix, as for
                    // content 0.
                    for (int j = 0; j < tmpMat.Length; j++)
                    {
                        string tmpStr = m_ItemData[(int)tmp[_val].data].matname + " (Instance)";

                        if (tmpStr == tmpMat[j].name)
                        {
                            mat = tmpMat[j];
                            break;
                        }
                    }

                    // When the material is missing, this pass's button gets no click handler and
                    // the event gains no listener.
                    if (mat == null)
                    {
                        continue;
                    }

                    //ボタン取得
                    Button button = createObj.GetComponent<Button>();
                    // mat is declared inside the loop body, so each click handler and event
                    // listener captures the material found in its own pass.
                    button.onClick.AddListener(() =>
                    {
                        OnClickColorButtonToLine(button.GetComponent<cSetListButtonStatus>().m_Color, mat);
                    });

                    // コールバック登録
                    m_DesignChangedEvent.AddListener((fn_color) =>
                    {
                        mat.SetColor("_StickColor", fn_color);
                    });

                    // m_Material is left as it was; every colour handler checks
                    // m_DesignChangedEvent first, so the event wins while it is set.
                    m_EditVal = (int)tmp[_val].data;

                    m_R.value = m_EditStatus.colorData[(int)tmp[_val].data].r;
                    m_G.value = m_EditStatus.colorData[(int)tmp[_val].data].g;
                    m_B.value = m_EditStatus.colorData[(int)tmp[_val].data].b;

                    m_RFill.color = new Color32((byte)m_R.value, 0, 0, 255);
                    m_GFill.color = new Color32(0, (byte)m_G.value, 0, 255);
                    m_BFill.color = new Color32(0, 0, (byte)m_B.value, 255);

                    if (m_ColorNumber != null) // 数値表記
                    {
                        if (m_ColorNumber[0])
                        {
                            cNumber.Create(ref m_ColorNumber[0], (byte)m_R.value);
                        }
                        if (m_ColorNumber[1])
                        {
                            cNumber.Create(ref m_ColorNumber[1], (byte)m_G.value);
                        }
                        if (m_ColorNumber[2])
                        {
                            cNumber.Create(ref m_ColorNumber[2], (byte)m_B.value);
                        }
                    }
                }

                m_UIObjList[1].SetActive(true);
                m_UIObjList[1].transform.FindChild("ModeChangeButton").gameObject.SetActive(true);

                SetEditMode();
                break;
        }
    }

    /// <summary>
    /// カラー変更
    /// </summary>
    /// <param name="_col"></param>
    public void OnClickColorButtonToLine(Color _color, Material _mat)
    {
        // The line colour goes to the shader property "_StickColor", leaving the material's main
        // colour, which belongs to the base slot of the same part, untouched.
        _mat.SetColor("_StickColor", _color);
        SaveClickColor(_color);
    }

    /// <summary>
    /// カラー変更
    /// </summary>
    /// <param name="_col"></param>
    public void OnClickColorButton(Color _color)
    {
        // Needs m_Material from a content 0 pick in OnClickListButton.
        m_Material.color = _color;
        SaveClickColor(_color);
    }

    /// <summary>
    /// 選択したカラーを保存処理
    /// </summary>
    /// <param name="_color">保存したいカラー値</param>
    private void SaveClickColor(Color _color)
    {
        // The colour is stored in the slot of the last pick and then mirrored to the preview,
        // sliders, fills and digits; a red of 0.5 gives the R slider 127.5 and the digits 127,
        // since the byte cast drops the fraction.
        m_EditStatus.colorData[m_EditVal] = _color;
        if (m_ColorImage) m_ColorImage.color = _color;
        if (m_R) m_R.value = _color.r * 255;
        if (m_G) m_G.value = _color.g * 255;
        if (m_B) m_B.value = _color.b * 255;

        if (m_RFill) m_RFill.color = new Color(_color.r, 0, 0, 1);
        if (m_GFill) m_GFill.color = new Color(0, _color.g, 0, 1);
        if (m_BFill) m_BFill.color = new Color(0, 0, _color.b, 1);

        if (m_ColorNumber != null) // 数値表記
        {
            if (m_ColorNumber[0])
            {
                // Clamp01 keeps the product between 0 and 255, so the byte cast never sees a
                // larger value.
                cNumber.Create(ref m_ColorNumber[0], (byte)(Mathf.Clamp01(_color.r) * 255));
            }
            if (m_ColorNumber[1])
            {
                cNumber.Create(ref m_ColorNumber[1], (byte)(Mathf.Clamp01(_color.g) * 255));
            }
            if (m_ColorNumber[2])
            {
                cNumber.Create(ref m_ColorNumber[2], (byte)(Mathf.Clamp01(_color.b) * 255));
            }
        }
    }


    /// <summary>
    /// カラー変更(頭ロゴのみ)
    /// </summary>
    /// <param name="_col"></param>
    public void OnClickNameColorButton( Color _color, int _parts )
    {
        // 頭に変更
        switch (_parts)
        {
            // 文字色
            case 0:
                // _parts 0 and 1 are the head text colour and outline, and 2 and 3 the chest text
                // colour and outline; any other value changes no label, but the colour is still
                // stored below.
                m_HeadLogo.color = _color;
                break;

            // 文字縁
            case 1:
                m_HeadLogo.GetComponent<cOutline>().effectColor = _color;
                break;

            // お腹
            case 2:
                m_SchoolLogo.color = _color;
                break;

            // お腹の縁
            case 3:
                m_SchoolLogo.GetComponent<cOutline>().effectColor = _color;
                break;
        }

        // m_EditVal was set by the same content 1 pick whose material-name digit became _parts, so
        // the stored slot matches the label changed above.
        m_EditStatus.colorData[m_EditVal] = _color;
    }

    /// <summary>
    /// プラス値
    /// 名前は空文字以外で送ってます
    /// </summary>
    /// <param name="_col"></param>
    public void OnChangeValueAdd(int _color)
    {
        // _color 0, 1 and 2 step red, green and blue up by one from the stored colour, stopping at
        // 255; red 254 becomes 255 and red 255 stays 255, while any other value leaves the colour
        // as it was with val 0.
        Color32 tmp = m_EditStatus.colorData[m_EditVal];

        int val = 0;

        switch (_color)
        {
            case 0:
                val = tmp.r + 1;
                if (val > 255) val = 255;
                tmp = new Color32((byte)val, tmp.g, tmp.b, tmp.a);
                break;
            case 1:
                val = tmp.g + 1;
                if (val > 255) val = 255;
                tmp = new Color32(tmp.r, (byte)val, tmp.b, tmp.a);
                break;
            case 2:
                val = tmp.b + 1;
                if (val > 255) val = 255;
                tmp = new Color32(tmp.r, tmp.g, (byte)val, tmp.a);
                break;
        }

        // m_DesignChangedEvent is set only while a line colour (content 5) is picked, and its
        // listeners recolour that line. Otherwise it is null and the material or logo is set.
        if (m_Material == null)
        {
            if (m_DesignChangedEvent != null)
            {
                // Invokeはコールバック用
                m_DesignChangedEvent.Invoke(tmp);
            }
            else
            {
                // This branch is reached after content 1 picks, which clear m_Material, so the
                // slot's material name is one of the digits "0" to "3".
                switch (int.Parse(m_ItemData[m_EditVal].matname))
                {
                    case 0:
                        m_HeadLogo.color = tmp;
                        break;
                    case 1:
                        m_HeadLogo.GetComponent<cOutline>().effectColor = tmp;
                        break;
                    case 2:
                        m_SchoolLogo.color = tmp;
                        break;
                    case 3:
                        m_SchoolLogo.GetComponent<cOutline>().effectColor = tmp;
                        break;
                }
            }
            
        }
        else
        {
            if (m_DesignChangedEvent != null)
            {
                // Invokeはコールバック用
                m_DesignChangedEvent.Invoke( tmp );
            }
            else
            {
                m_Material.color = tmp;
            }

            
        }

        // Only the stepped channel's fill and slider follow; stepping red to 201 paints the R fill
        // (201, 0, 0) and moves the R slider to 201.
        switch (_color)
        {
            case 0:
                m_RFill.color = new Color32((byte)val, 0, 0, 255);
                if (m_R) m_R.value = val;
                break;
            case 1:
                if (m_GFill) m_GFill.color = new Color32(0, (byte)val, 0, 255);
                if (m_G) m_G.value = val;
                break;
            case 2:
                if (m_BFill) m_BFill.color = new Color32(0, 0, (byte)val, 255);
                if (m_B) m_B.value = val;
                break;

        }

        if (m_ColorNumber != null) // 数値表記
        {
            if( m_ColorNumber[_color] )
            {
                // _color also indexes the digit displays directly; OnValidate keeps m_ColorNumber
                // at one entry per channel.
                cNumber.Create(ref m_ColorNumber[_color], val);
            }
        }

        m_ColorImage.color = tmp;

        // The stored colour is updated last, after the model, logos and controls already show it.
        m_EditStatus.colorData[m_EditVal] = tmp;
    }

    /// <summary>
    /// マイナス値
    /// 名前は空文字以外で送ってます
    /// </summary>
    /// <param name="_col"></param>
    public void OnChangeValueSub(int _color)
    {
        // Mirror of OnChangeValueAdd: the chosen channel steps down by one and stops at 0, so
        // green 0 stays 0.
        Color32 tmp = m_EditStatus.colorData[m_EditVal];

        int val = 0;

        switch (_color)
        {
            case 0:
                val = tmp.r - 1;
                if (val < 0) val = 0;
                tmp = new Color32((byte)val, tmp.g, tmp.b, tmp.a);
                break;
            case 1:
                val = tmp.g - 1;
                if (val < 0) val = 0;
                tmp = new Color32(tmp.r, (byte)val, tmp.b, tmp.a);
                break;
            case 2:
                val = tmp.b - 1;
                if (val < 0) val = 0;
                tmp = new Color32(tmp.r, tmp.g, (byte)val, tmp.a);
                break;
        }

        // Same routing as the step-up handler: the line event when set, otherwise the logo switch
        // or the material.
        if (m_Material == null)
        {
            if (m_DesignChangedEvent != null)
            {
                m_DesignChangedEvent.Invoke(tmp);
            }
            else
            {
                switch (int.Parse(m_ItemData[m_EditVal].matname))
                {
                    case 0:
                        m_HeadLogo.color = tmp;
                        break;
                    case 1:
                        m_HeadLogo.GetComponent<cOutline>().effectColor = tmp;
                        break;
                    case 2:
                        m_SchoolLogo.color = tmp;
                        break;
                    case 3:
                        m_SchoolLogo.GetComponent<cOutline>().effectColor = tmp;
                        break;
                }
            }   
        }
        else
        {
            if (m_DesignChangedEvent != null)
            {
                m_DesignChangedEvent.Invoke(tmp);
            }
            else
            {
                m_Material.color = tmp;
            }       
        }

        // Only the stepped channel's fill and slider follow the new value.
        switch (_color)
        {
            case 0:
                m_RFill.color = new Color32((byte)val, 0, 0, 255);
                if (m_R) m_R.value = val;
                break;
            case 1:
                if (m_GFill) m_GFill.color = new Color32(0, (byte)val, 0, 255);
                if (m_G) m_G.value = val;
                break;
            case 2:
                if (m_BFill) m_BFill.color = new Color32(0, 0, (byte)val, 255);
                if (m_B) m_B.value = val;
                break;
        }

        if (m_ColorNumber != null) // 数値表記
        {
            if (m_ColorNumber[_color])
            {
                cNumber.Create(ref m_ColorNumber[_color], val);
            }
        }

        m_ColorImage.color = tmp;

        // The stored colour is updated last, as in the step-up handler.
        m_EditStatus.colorData[m_EditVal] = tmp;
    }

    /// <summary>
    /// Rの値がスライドされた
    /// 名前は空文字で送ってます
    /// </summary>
    /// <param name="_val">値</param>
    public void OnChangeValueR(float _val)
    {
        // The slider's float is truncated by the byte cast, so 127.9 becomes 127; green, blue and
        // alpha come from the stored colour.
        Color32 tmp = m_EditStatus.colorData[m_EditVal];
        tmp = new Color32( (byte)_val, tmp.g, tmp.b, tmp.a );

        // The tests are ordered differently from the step handlers, but the result is the same:
        // the line event when set, else the logo switch when no material is bound, else the
        // material.
        if (m_Material == null)
        {
            if (m_DesignChangedEvent == null)
            {
                switch (int.Parse(m_ItemData[m_EditVal].matname))
                {
                    case 0:
                        m_HeadLogo.color = tmp;
                        break;
                    case 1:
                        m_HeadLogo.GetComponent<cOutline>().effectColor = tmp;
                        break;
                    case 2:
                        m_SchoolLogo.color = tmp;
                        break;
                    case 3:
                        m_SchoolLogo.GetComponent<cOutline>().effectColor = tmp;
                        break;
                }
            }
            else
            {
                m_DesignChangedEvent.Invoke(tmp);
            }
        }
        else
        {
            if (m_DesignChangedEvent != null)
            {
                m_DesignChangedEvent.Invoke(tmp);
            }
            else
            {
                m_Material.color = tmp;
            }
        }

        if (m_ColorNumber != null) // 数値表記
        {
            if (m_ColorNumber[0])
            {
                // Only the red digits, red fill and preview are refreshed; the slider already
                // holds the value.
                cNumber.Create(ref m_ColorNumber[0], (byte)_val);
            }
        }

        m_RFill.color = new Color32((byte)_val, 0, 0, 255);
        m_ColorImage.color = tmp;

        // Every slider move writes the working data at once, so the model and the data stay in
        // step while dragging.
        m_EditStatus.colorData[m_EditVal] = tmp;
    }

    /// <summary>
    /// Gの値がスライドされた
    /// 名前は空文字で送ってます
    /// </summary>
    /// <param name="_val">値</param>
    public void OnChangeValueG(float _val)
    {
        // Same as OnChangeValueR for the green channel.
        Color32 tmp = m_EditStatus.colorData[m_EditVal];
        tmp = new Color32(tmp.r, (byte)_val, tmp.b, tmp.a);

        if (m_Material == null)
        {
            if (m_DesignChangedEvent == null)
            {
                switch (int.Parse(m_ItemData[m_EditVal].matname))
                {
                    case 0:
                        m_HeadLogo.color = tmp;
                        break;
                    case 1:
                        m_HeadLogo.GetComponent<cOutline>().effectColor = tmp;
                        break;
                    case 2:
                        m_SchoolLogo.color = tmp;
                        break;
                    case 3:
                        m_SchoolLogo.GetComponent<cOutline>().effectColor = tmp;
                        break;
                }
            }
            else
            {
                // Invokeはコールバック用
                m_DesignChangedEvent.Invoke(tmp);
            }
        }
        else
        {
            if (m_DesignChangedEvent != null)
            {
                m_DesignChangedEvent.Invoke(tmp);
            }
            else
            {
                m_Material.color = tmp;
            }
        }

        // Only the green digits follow, next to the green fill and the preview below.
        if (m_ColorNumber != null) // 数値表記
        {
            if (m_ColorNumber[1])
            {
                cNumber.Create(ref m_ColorNumber[1], (byte)_val);
            }
        }

        m_GFill.color = new Color32(0, (byte)_val, 0, 255);
        m_ColorImage.color = tmp;

        m_EditStatus.colorData[m_EditVal] = tmp;
    }

    /// <summary>
    /// Bの値がスライドされた
    /// 名前は空文字で送ってます
    /// </summary>
    /// <param name="_val">値</param>
    public void OnChangeValueB(float _val)
    {
        // Same as OnChangeValueR for the blue channel.
        Color32 tmp = m_EditStatus.colorData[m_EditVal];
        tmp = new Color32(tmp.r, tmp.g, (byte)_val, tmp.a);

        if (m_Material == null)
        {
            if (m_DesignChangedEvent == null)
            {
                switch (int.Parse(m_ItemData[m_EditVal].matname))
                {
                    case 0:
                        m_HeadLogo.color = tmp;
                        break;
                    case 1:
                        m_HeadLogo.GetComponent<cOutline>().effectColor = tmp;
                        break;
                    case 2:
                        m_SchoolLogo.color = tmp;
                        break;
                    case 3:
                        m_SchoolLogo.GetComponent<cOutline>().effectColor = tmp;
                        break;
                }
            }
            else
            {
                m_DesignChangedEvent.Invoke(tmp);
            }
        }
        else
        {
            if (m_DesignChangedEvent != null)
            {
                m_DesignChangedEvent.Invoke(tmp);
            }
            else
            {
                m_Material.color = tmp;
            }
        }

        // Only the blue digits follow, next to the blue fill and the preview below.
        if (m_ColorNumber != null) // 数値表記
        {
            if (m_ColorNumber[2])
            {
                cNumber.Create(ref m_ColorNumber[2], (byte)_val);
            }
        }

        m_BFill.color = new Color32(0, 0, (byte)_val, 255);
        m_ColorImage.color = tmp;

        m_EditStatus.colorData[m_EditVal] = tmp;
    }

    /// <summary>
    /// ランダムにカラー値を設定する
    /// </summary>
    public void RandomSetColor()
    {
        Color32 tmp = Color.white;

        // Each slot with a model path and a colour gets a new colour when its material name is
        // found; the logo labels, sliders and preview are left as they were.
        for (int i = 0; i < m_ItemData.Length; i++)
        {
            // Text entries have no model part to colour, and line-type entries (content 3) hold no
            // colour, so both are skipped.
            if (m_ItemData[i].path == string.Empty || m_ItemData[i].content == 3)
            {
                continue;
            }

            // メッシュを取り出して、マテリアルボードから
            // 設定対象マテリアルの取得
            Material[] materials = m_BaseModel.transform.GetChild(0)
                .FindChild(m_ItemData[i].path).GetComponent<SkinnedMeshRenderer>().materials;

            for (int j = 0; j < materials.Length; j++)
            {
                string tmpStr = m_ItemData[i].matname + " (Instance)";

                if (tmpStr == materials[j].name)
                {
                    // UnityEngine.Random.Range with int arguments excludes the maximum, so each
                    // channel is drawn from 0 to 254; alpha is fixed at 255.
                    tmp = new Color32((byte)UnityEngine.Random.Range(0, 255),
                                      (byte)UnityEngine.Random.Range(0, 255),
                                      (byte)UnityEngine.Random.Range(0, 255), 255);

                    // A line colour (content 5) shares its base entry's material, so it goes to
                    // "_StickColor", as in SetUniformData.
                    if (m_ItemData[i].content == 5)
                    {
                        materials[j].SetColor("_StickColor", tmp);
                    }
                    else
                    {
                        materials[j].color = tmp;
                    }

                    // i is also the eColorData index, so the working data records exactly what the
                    // model now shows.
                    m_EditStatus.colorData[i] = tmp;

                    break;
                }
            }
        }
    }

    /// <summary>
    /// ランダムボタン
    /// </summary>
    public void OnRandomButton()
    {
        RandomSetColor();
    }

    /// <summary>
    /// 編集モード
    /// </summary>
    public void OnChangeMode()
    {
        // Toggling the mode and calling SetEditMode swaps the palette and slider panels.
        m_Mode = (m_Mode == eMode.DETAIL) ? eMode.SIMPLE : eMode.DETAIL;
        SetEditMode();
    }

    /// <summary>
    /// 頭名前直接入力
    /// </summary>
    /// <param name="_str"></param>
    public void OnEndEditLogoName(string _str)
    {
        // The typed text goes to the head label and the working data; it reaches global data only
        // after a save succeeds.
        m_HeadLogo.text = _str;
        m_EditStatus.headLogo = _str;
    }

    /// <summary>
    /// お腹名前直接入力
    /// </summary>
    /// <param name="_str"></param>
    public void OnEndEditSchoolName(string _str)
    {
        // The chest label and the working data follow the typed text in the same way.
        m_SchoolLogo.text = _str;
        m_EditStatus.chestLogo = _str;
    }

    /// <summary>
    /// 編集画面へ
    /// (1.一段目の6つのボタン)
    /// </summary>
    /// <param name="no"></param>
    public void OnEditButtonPress(int no)
    {
        // Mode 1 is the item screen; CheckHeaderBack sends "BACK" from it and returns to the base
        // screen through InitObj.
        m_NowMode = 1;

        // 1.のオブジェクトを無効化(項目ボタンを有効化)
        if (m_ItemButtonObjList != null)
        {
            // 6個
            if (m_ItemButtonObjList[0] != null)
            {
                m_ItemButtonObjList[0].SetActive(true);
            }

            // 項目ボタン(6個配置してる)
            if (m_ItemButtonObjList[1] != null)
            {
                m_ItemButtonObjList[1].SetActive(false);
            }

            // 色変える種類
            if (m_ItemButtonObjList[2] != null)
            {
                m_ItemButtonObjList[2].SetActive(false);
            }
        }



        switch (no)
        {
            case 0:
                // -1 matches no index, so every item button shows the unselected look; an argument
                // outside 0 to 5 keeps the previous m_Item but still switches the panels below.
                SetItemButtonSpriteChange(-1);
                m_Item = eItem.CAP;
                break;
            case 1:
                SetItemButtonSpriteChange(-1);
                m_Item = eItem.UNIFORM;
                break;
            case 2:
                SetItemButtonSpriteChange(-1);
                m_Item = eItem.PANTS;
                break;
            case 3:
                SetItemButtonSpriteChange(-1);
                m_Item = eItem.UNDERSHIRT;
                break;
            case 4:
                SetItemButtonSpriteChange(-1);
                m_Item = eItem.SOCKS;
                break;
            case 5:
                SetItemButtonSpriteChange(-1);
                m_Item = eItem.NAME;
                break;
        }

        // The loop is bounded by m_EditButtonObjList and reads m_EditObjList with the same index.
        for (int i = 0; i < m_EditButtonObjList.Length; i++)
        {
            if (m_EditButtonObjList[i] != null)
            {
                if ( i == no)
                {
                    m_EditButtonObjList[i].SetActive(true);
                }
                else
                {
                    m_EditButtonObjList[i].SetActive(false);
                }
            }

            if (m_EditObjList[i] != null)
            {
                if (i == no)
                {
                    m_EditObjList[i].SetActive(true);
                }
                else
                {
                    m_EditObjList[i].SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// 編集項目ボタン画像切り替え処理
    /// Spriteの切り替え
    /// </summary>
    /// <param name="no">項目番号</param>
    public void SetItemButtonSpriteChange(int no)
    {
        // The same two colours mark selected and unselected buttons in SetUniformLineType.
        Color onColor  = new Color32( 137, 0, 0, 255 );
        Color offColor = new Color32(   0, 62, 13, 255 );

        if (m_ItemButtonList != null)
        {
            for (int i = 0; i < m_ItemButtonList.Length; i++)
            {
                if (m_ItemButtonList[i] != null)
                {
                    // Only the button at no gets sprite 0 and onColor; every other button gets
                    // sprite 1 and offColor.
                    if ( i == no)
                    {
                        m_ItemButtonList[i].SetButtonSprite( m_ButtonSpriteList[ 0 ]);
                        if ( m_ItemBTextList[i] != null )
                            m_ItemBTextList[ i ].color = onColor;
                    }
                    else
                    {
                        m_ItemButtonList[ i ].SetButtonSprite( m_ButtonSpriteList[ 1 ] );
                        if ( m_ItemBTextList[ i ] != null )
                            m_ItemBTextList[ i ].color = offColor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// サンプルを一回リセットする
    /// </summary>
    public void CreateSampleList()
    {
        if (scrollParent != null)
        {
            // Enumerating a Transform while destroying its children works because Destroy waits
            // until the end of the frame.
            foreach (Transform n in scrollParent.transform)
            {
                Destroy(n.gameObject);
            }

            // Ten entries are created, each with new Color(), which is all zero including alpha.
            for (int i = 0, max = 10; i < max; i++)
                CreateSampleColorBase( new Color() );
        }
    }
    /// <summary>
    /// サンプルベースオブジェクトの生成
    /// </summary>
    public void CreateSampleColorBase( Color set_color )
    {
        // The prefab is loaded by its Resources path on every call; scrollParent must be set,
        // which CreateSampleList checks before calling.
        GameObject go = Instantiate(Resources.Load("Prefab/UI/SampleColorBase")) as GameObject;
        cSampleColor sc = go.GetComponent<cSampleColor>();
        if (sc != null)
        {
            // The sample gets OnSelectSample as its callback and then its colour.
            sc.SetCallBack(new cSampleColor.SCCallBack(OnSelectSample));
            sc.SetSampleColor( set_color );
        }

        // Assigning transform.parent keeps the world position, and the scale is then reset to one.
        go.transform.parent = scrollParent.transform;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// サンプルの色を選択した場合の処理
    /// </summary>
    public void OnSelectSample( Color set_color )
    {
    }

    /// <summary>
    /// ヘッダーバック押下処理
    /// (戻るボタン)
    /// </summary>
    public void CheckHeaderBack()
    {
        // ベース画面ならOUT側
        if( m_NowMode == 0 )
        {
            // From the base screen the FSM gets "GOTO", which CheckHeaderBack2 also treats as the
            // closable state.
            TransitionFSM( "GOTO" );
        }
        // それ以外ならBACK側
        else
        {
            // m_NowMode is only ever set to 0 or 1 in this class, so "BACK" is always followed by
            // InitObj, which shows the six item buttons again and returns to mode 0.
            TransitionFSM( "BACK" );

            if (m_NowMode == 1)
            {
                InitObj();
            }
        }
    }

    /// <summary>
    /// 閉じられるかチェック
    /// </summary>
    public bool CheckHeaderBack2()
    {
        // ベース画面なら終了
        if (m_NowMode == 0)
        {
            // True only on the base screen, the same test CheckHeaderBack uses to choose "GOTO".
            return true;
        }

        return false;
    }

    /// <summary>
    /// ユニフォーム/ズボン編集の
    /// ヘッダー部分の表示を切り替える
    /// </summary>
    /// <param name="mode"></param>
    public void SetUniformHandleMode( int mode )
    {
        // Only 0 and 1 change anything; other values leave the header as it was.
        switch( mode )
        {
            case 0: // ユニフォーム柄編集

                // ユニフォーム線有効化
                if( m_UniformLineButtonObj != null )
                {
                    m_UniformLineButtonObj.SetActive( true );
                }

                if( m_UniformHandleImageList != null )
                {
                    if( m_UniformHandleImageList[ 0 ] != null )
                    {
                        m_UniformHandleImageList[ 0 ].sprite = m_UniformHandleSpriteList[ 0 ];
                        m_UniformHandleImageList[ 0 ].SetNativeSize();
                    }

                    if( m_UniformHandleImageList[ 1 ] != null )
                    {
                        m_UniformHandleImageList[ 1 ].sprite = m_UniformHandleSpriteList[ 1 ];
                        m_UniformHandleImageList[ 1 ].SetNativeSize();
                    }

                    if( m_UniformHandleImageList[ 2 ] != null )
                    {
                        m_UniformHandleImageList[ 2 ].sprite = m_UniformHandleSpriteList[ 2 ];
                        m_UniformHandleImageList[ 2 ].SetNativeSize();
                    }
                }
                break;

            case 1: // ズボン柄編集(無効化)

                if( m_UniformLineButtonObj != null )
                {
                    m_UniformLineButtonObj.SetActive( false );
                }

                if( m_UniformHandleImageList != null )
                {
                    if( m_UniformHandleImageList[ 0 ] != null )
                    {
                        // The pants use sprites 3 and 4; the third icon image keeps whatever the
                        // uniform mode set.
                        m_UniformHandleImageList[ 0 ].sprite = m_UniformHandleSpriteList[ 3 ];
                        m_UniformHandleImageList[ 0 ].SetNativeSize();
                    }

                    if( m_UniformHandleImageList[ 1 ] != null )
                    {
                        m_UniformHandleImageList[ 1 ].sprite = m_UniformHandleSpriteList[ 4 ];
                        m_UniformHandleImageList[ 1 ].SetNativeSize();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// ラインの種類を設定する
    /// </summary>
    /// <param name="_path">モデル内のパス</param>
    /// <param name="_matname">変更検索したいマテリアルの名前</param>
    /// <param name="_data"></param>
    /// <param name="_type"></param>
    /// <param name="_basemodel"></param>
    private static void SetLineType(string _path, string _matname, eColorData _data, int _type,
        GameObject _basemodel, Texture[] _uniform, Texture[] _pants)
    {

        // Static, so SetUniformData can apply patterns to any model root passed to it.
        Material mat = null;

        Material[] tmpMat;

        // _path is resolved directly under _basemodel, so callers pass the model root, and a
        // MeshRenderer or SkinnedMeshRenderer must exist at that path.
        MeshRenderer mrend = _basemodel.transform.FindChild(_path).GetComponent<MeshRenderer>();

        if (mrend == null)
        {
            SkinnedMeshRenderer srend = _basemodel.transform.FindChild(_path).GetComponent<SkinnedMeshRenderer>();
            tmpMat = srend.materials;
        }
        else
        {
            tmpMat = mrend.materials;
        }

        for (int i = 0; i < tmpMat.Length; i++)
        {
            string tmpStr = _matname + " (Instance)";

            if (tmpStr == tmpMat[i].name)
            {
                mat = tmpMat[i];
                break;
            }
        }

        // A missing material leaves the pattern unchanged with no error.
        if (mat == null)
        {
            return;
        }

        // Any _data other than UNILINETYPE selects the pants textures.
        if (_data == eColorData.UNILINETYPE)
        {
            // A type at or past the array length changes nothing; with three textures, type 2 sets
            // the third and type 3 is ignored.
            if (_type < _uniform.Length)
            {
                mat.SetTexture("_StickTex", _uniform[_type]);

                // A null texture entry clears "_StickTex" and sets "_Shininess" to 0; any texture
                // sets it to 1.
                if (_uniform[_type] == null)
                {
                    mat.SetFloat("_Shininess", 0);
                }
                else
                {
                    mat.SetFloat("_Shininess", 1);
                }

            }
        }
        else
        {
            if (_type < _pants.Length)
            {
                mat.SetTexture("_StickTex", _pants[_type]);

                if (_pants[_type] == null)
                {
                    mat.SetFloat("_Shininess", 0);
                }
                else
                {
                    mat.SetFloat("_Shininess", 1);
                }
            }
        }
    }

    /// <summary>
    /// 次のステートへ
    /// </summary>
    /// <param name="set_event"></param>
    public void TransitionFSM( string set_event )
    {
        // playmakerFSM is used without a check; OnEnable is what fills it from "MenuController".
        playmakerFSM.SendEvent(set_event);
    }

    /// <summary>
    /// ユニフォームの編集を行う
    /// </summary>
    /// <param name="_editStatus">デザイン編集用パラメータ</param>
    /// <param name="_obj">ユニフォーム編集対象オブジェクト</param>
    /// <param name="_head">頭ラベルのオブジェクト</param>
    /// <param name="_chest">チェストラベルのオブジェクト</param>
    /// <param name="_uniform">ユニフォームの線をかえるデータ</param>
    /// <param name="_pants">ズボンの線をかえるデータ</param>
    public static void SetUniformData(EditStatus _editStatus, GameObject _obj,
                Text _head, Text _chest, Texture[] _uniform, Texture[] _pants)
    {
        // The model is painted first, then both logo labels.
        SetUniformData(_editStatus, _obj, _uniform, _pants);
        SetUniformTextData(_editStatus, _head, _chest);
    }

    /// <summary>
    /// ユニフォームの編集を行う
    /// </summary>
    /// <param name="_editStatus">デザイン編集用パラメータ</param>
    /// <param name="_obj">ユニフォーム編集対象オブジェクト</param>
    /// <param name="_uniform">ユニフォームの線をかえるデータ</param>
    /// <param name="_pants">ズボンの線をかえるデータ</param>
    public static void SetUniformData(EditStatus _editStatus, GameObject _obj,
                Texture[] _uniform, Texture[] _pants)
    {
        Color32[] color = _editStatus.colorData;

        // Text slots (empty path) and line-pattern slots (content 3) are skipped, and the two
        // patterns are applied after the loop; logo colour slots are searched too, under their
        // digit names.
        for (int i = 0; i < m_ItemData.Length; i++)
        {
            if (m_ItemData[i].path == string.Empty)
            {
                continue;
            }

            if( m_ItemData[ i ].content == 3)
            {
                continue;
            }

            Material[] materials;

            MeshRenderer mrend = _obj.transform
                .FindChild(m_ItemData[i].path).GetComponent<MeshRenderer>();

            if (mrend == null)
            {
                SkinnedMeshRenderer srend = _obj.transform.FindChild(m_ItemData[i].path)
                    .GetComponent<SkinnedMeshRenderer>();
                materials = srend.materials;
            }
            else
            {
                materials = mrend.materials;
            }

            for (int j = 0; j < materials.Length; j++)
            {
                string tmpStr = m_ItemData[i].matname + " (Instance)";

                if (tmpStr == materials[j].name)
                {
                    // A line colour shares its material with the base slot, as slots 4 and 5 both
                    // use "body_mt", so the base colour goes to the main colour and the line
                    // colour to "_StickColor" on the same material.
                    if (m_ItemData[i].content == 5)
                    {
                        materials[j].SetColor("_StickColor", _editStatus.colorData[i]);
                    }
                    else
                    {
                        materials[j].color = _editStatus.colorData[i];
                    }

                    break;
                }
            }
        }

        //ライン
        SetLineType(m_ItemData[(int)eColorData.UNILINETYPE].path, m_ItemData[(int)eColorData.UNILINETYPE].matname,
            eColorData.UNILINETYPE,
            _editStatus.uniformLineType, _obj, _uniform, _pants);

        //ライン
        SetLineType(m_ItemData[(int)eColorData.PANTSLINETYPE].path, m_ItemData[(int)eColorData.PANTSLINETYPE].matname,
            eColorData.PANTSLINETYPE,
            _editStatus.pantsLineType, _obj, _uniform, _pants);
    }

    /// <summary>
    /// ユニフォームの色をデータ通りに設定する
    /// </summary>
    /// <param name="_editStatus">デザイン編集用パラメータ</param>
    /// <param name="_head">頭ラベルのオブジェクト</param>
    /// <param name="_chest">チェストラベルのオブジェクト</param>
    public static void SetUniformTextData(EditStatus _editStatus, Text _head, Text _chest)
    {
        Color32[] color = _editStatus.colorData;

        // Slots UNINAME and UNIOUTLNE colour the chest label and CAPROGO and CAPOUTLINE the head
        // label, the same slots that digits 2, 3, 0 and 1 store through OnClickNameColorButton;
        // both labels need a cOutline.
        _chest.color = (Color)color[(int)eColorData.UNINAME];
        _chest.GetComponent<cOutline>().effectColor = (Color)color[(int)eColorData.UNIOUTLNE];// テキストの縁

        _head.color = (Color)color[(int)eColorData.CAPROGO];
        _head.GetComponent<cOutline>().effectColor = (Color)color[(int)eColorData.CAPOUTLINE];// テキストの縁

        //テキスト
        _chest.text = _editStatus.chestLogo;
        _head.text = _editStatus.headLogo;
    }

    /// <summary>
    /// ユニフォーム編集で画像を変更する
    /// </summary>
    /// <param name="_id"></param>
    public void SetUniformLineType(int _id)
    {
        // Only the uniform and pants store and apply a pattern; for any other item just the button
        // highlight below changes.
        if (m_Item == eItem.UNIFORM)
        {
            m_EditStatus.uniformLineType = _id;
            SetLineType(m_ItemData[(int)eColorData.UNILINETYPE].path, m_ItemData[(int)eColorData.UNILINETYPE].matname,
                eColorData.UNILINETYPE,
                m_EditStatus.uniformLineType, m_BaseModel.transform.GetChild(0).gameObject,
                m_UniformLineTexture, m_PantsLineTexture);
        }
        else if (m_Item == eItem.PANTS)
        {
            m_EditStatus.pantsLineType = _id;
            SetLineType(m_ItemData[(int)eColorData.PANTSLINETYPE].path, m_ItemData[(int)eColorData.PANTSLINETYPE].matname,
                eColorData.PANTSLINETYPE,
                m_EditStatus.pantsLineType, m_BaseModel.transform.GetChild(0).gameObject,
                m_UniformLineTexture, m_PantsLineTexture);
        }

        if (m_LineSelect)
        {
            // The array order gives the ids: 0 is "StandardButton", 1 "StripeButton" and 2
            // "FLineButton", and _id marks which one looks selected.
            GameObject[] idButton = new GameObject[3]
            {
                m_LineSelect.FindDeep("StandardButton"),
                m_LineSelect.FindDeep("StripeButton"),
                m_LineSelect.FindDeep("FLineButton"),
            };

            Color onColor  = new Color32( 137, 0, 0, 255 );
            Color offColor = new Color32( 0, 62, 13, 255 );

            for (int i = 0; i < idButton.Length; ++i)
            {
                // Buttons or images that are not found are skipped, so a partial picker still
                // updates the parts it has.
                if (!idButton[i]) continue;

                GameObject buttonImage = idButton[i].FindDeep("ButtonImage");
                if (!buttonImage) continue;

                Image image = buttonImage.GetComponent<Image>();
                if (image)
                {
                    image.sprite = m_ButtonSpriteList[((_id == i) ? 0 : 1)];
                }

                Text text = buttonImage.GetComponentInChildren<Text>();
                if (text)
                {
                    text.color = ((_id != i) ? offColor : onColor);
                }
            }
        }
    }

    /// <summary>
    /// RGB値をstring型に変換する
    /// </summary>
    /// <param name="color">変換するRGB数値</param>
    /// <returns>変換後の文字列</returns>
    public string ColorStr( Color32 color )
    {
        // "X2" writes each channel as two uppercase hex digits and alpha is dropped, so (255, 128,
        // 0) becomes "FF8000".
        string r = color.r.ToString("X2");
        string g = color.g.ToString("X2");
        string b = color.b.ToString("X2");

        return r + g + b;
    }

    /// <summary>
    /// 編集を保存する
    /// </summary>
    public void SaveEdit()
    {
       // Saving only starts the server request; global data changes when Notify reports success.
       UniformEditConnectStart();
    }

    /// <summary>
    /// 編集を読み込む
    /// </summary>
    public void LoadEdit()
    {
        // A clone is edited, so nothing written to m_EditStatus reaches cGlobalData.userUniform
        // until a save succeeds.
        m_EditStatus = cGlobalData.userUniform.Clone();

        if (pHeadLogoInput != null)
        {
            pHeadLogoInput.text = m_EditStatus.headLogo;
        }

        if (pSchoolLogoInput != null)
        {
            pSchoolLogoInput.text = m_EditStatus.chestLogo;
        }
    }

    /// <summary>
    /// 編集をリセットする
    /// </summary>
    public void ResetEdit()
    {
        // Same reload as LoadEdit, followed by a repaint so the model drops the unsaved edits at
        // once.
        m_EditStatus = cGlobalData.userUniform.Clone();

        if (pHeadLogoInput != null)
        {
            pHeadLogoInput.text = m_EditStatus.headLogo;
        }

        if (pSchoolLogoInput != null)
        {
            pSchoolLogoInput.text = m_EditStatus.chestLogo;
        }

        SetNowEdit();
    }

    /// <summary>
    /// 編集データの送信に成功
    /// </summary>
    public void UniformEditConnenctSuccess()
    {
        // Hides the connection indicator shown by UniformEditConnectStart.
        cSystem.SceneCtrl.Scene.InvisibleConnect();

        // A copy of the edited uniform becomes the global data once the server reports success,
        // so later edits stay off it until they are saved.
        cGlobalData.userUniform = m_EditStatus.Clone();

        cPopup popup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();

        if (popup != null)
        {
            // The popup shows caption, body and the right button only, so the player closes it
            // with "OK".
            popup.SetEnable(cPopup.eAccessType.Left, false);

            // 表示
            popup.SetEnable(cPopup.eAccessType.Caption |
                            cPopup.eAccessType.Body |
                            cPopup.eAccessType.Right, true);
            // メッセージ
            popup.SetMessage(cPopup.eAccessType.Caption, "セーブ完了");
            popup.SetMessage(cPopup.eAccessType.Body, "セーブが完了しました。");
            popup.SetMessage(cPopup.eAccessType.Right, "OK");

            popup.Open();
        }
    }

    /// <summary>
    /// 編集データの送信に失敗
    /// </summary>
    public void UniformEditConnenctError()
    {
        // A failed save only logs; the working copy stays edited and global data is unchanged.
        cGlobalData.AddDebugStr("UnitListConnenctError");
    }

    /// <summary>
    /// エディタ上で変更が行われた場合に
    /// 処理を行う
    /// </summary>
    void OnValidate()
    {
        // Runs in the editor when inspector values change and keeps m_ColorNumber at one entry per
        // channel, so indexes 0 to 2 used by the handlers exist.
        Library.Common.telvarenUtility.FixedArray(ref m_ColorNumber, Enum.GetNames(typeof(Library.Common.telvarenDefine.eColorWithoutAlphaType)).Length);
    }

    /// <summary>
    /// 編集データの送信開始
    /// </summary>
    public void UniformEditConnectStart()
    {
        // Shows the connection indicator that UniformEditConnenctSuccess hides again.
        cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();

        cGlobalData.AddDebugStr("cProfeel:UniformEditConnectStart");

        // Only slots 0 to 11 go out as hex strings; slots 12 to 15 are the text and line-pattern
        // slots, and the two pattern numbers are sent as separate integers.
        string[] num = new string[12]
        {
                ColorStr(m_EditStatus.colorData[0]),
                ColorStr(m_EditStatus.colorData[1]),
                ColorStr(m_EditStatus.colorData[2]),
                ColorStr(m_EditStatus.colorData[3]),
                ColorStr(m_EditStatus.colorData[4]),
                ColorStr(m_EditStatus.colorData[5]),
                ColorStr(m_EditStatus.colorData[6]),
                ColorStr(m_EditStatus.colorData[7]),
                ColorStr(m_EditStatus.colorData[8]),
                ColorStr(m_EditStatus.colorData[9]),
                ColorStr(m_EditStatus.colorData[10]),
                ColorStr(m_EditStatus.colorData[11])
        };

        Debug.Log("colordata[0] = " + num[0]);

        // This component is passed along with the data; the outcome is handled by Notify below.
        cSystem.ServerMgr.Connect_UniformEdit(
            this, num,
            m_EditStatus.headLogo, m_EditStatus.chestLogo,
            m_EditStatus.uniformLineType, m_EditStatus.pantsLineType,
            1, 1, 2);
    }

    /// <summary>
    /// 監視対象のオブジェクトから通知があった場合のコールバック
    /// </summary>
    /// <param name="subject">監視対象のインスタンス</param>
    /// <returns>監視を続ける場合はtrue、終了する場合はfalseを返す</returns>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only reports from a cServerConnectManager with data are read; each report's Command
        // picks the branch and its first argument the connection type, and only UniformEdit
        // reports lead to the success or error handler.
        if (subject != null && subject.SubjectData != null && subject is cServerConnectManager)
        {
            for (int i = 0; i < subject.SubjectData.Count(); ++i)
            {
                cGlobalData.AddDebugStr("cUnitEdit Notify :" + (int)subject.SubjectData[i].Command);
                switch (subject.SubjectData[i].Command)
                {
                    case Library.Common.telvarenDefine.eSendType.ConnectFinished:
                        {
                            cGlobalData.AddDebugStr("cUnitEdit telvarenDefine.eSendType.ConnectFinished");

                            var finishedConnectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            var isConnect = (bool)subject.SubjectData[i].Argument[2];

                            switch (finishedConnectType)
                            {
                                case cServerConnectManager.eConnectType.UniformEdit:
                                    UniformEditConnenctSuccess();
                                    break;
                            }
                        }
                        break;
                    case Library.Common.telvarenDefine.eSendType.ConnectError:
                        {
                            cGlobalData.AddDebugStr("cUnitEdit telvarenDefine.eSendType.ConnectError");

                            var finishedConnectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];

                            switch (finishedConnectType)
                            {
                                case cServerConnectManager.eConnectType.UniformEdit:
                                    UniformEditConnenctError();
                                    break;
                            }
                        }
                        break;
                }
            }
        }

        // Whatever was handled above, a false result from CheckNotifyConnectError ends observing;
        // otherwise the base class decides.
        if (!telvarenUtility.CheckNotifyConnectError(subject))
        {
            return false;
        }

        return base.Notify(subject);
    }

    /// <summary>
    /// 編集アイテム一覧
    /// </summary>
    private enum eButtonItem
    {
        HAT_BASE,   //帽子ベース
        HAT_BRIM,   //帽子つば
        HAT_INTL,   //頭のロゴ色
        HAT_INIO,   //頭のロゴ縁
        UNF_BASE,   //ユニフォーム
        UNF_LINE,   //ユニフォームライン
        UNF_LINT,   //ユニフォームラインの柄
        UNF_LOGO,   //頭のロゴ文字
        UNF_LOUT,   //ユニフォームの縁
        PAN_BASE,   //ズボン
        PAN_LINE,   //ズボンのライン
        PAN_LINT,   //ズボンのラインの柄
        UND_BASE,   //アンダー
        SCK_BASE,   //靴下
        INT_INT1,   //頭の文字色
        INT_INT6,   //胸の文字色
    }

    /// <summary>
    /// 編集モード
    /// </summary>
    private enum eMode
    {
        /// <summary>
        /// SIMPLE comes first and so has value 0, which makes it the default of a new m_Mode.
        /// </summary>
        SIMPLE,
        DETAIL
    }

    /// <summary>
    /// 項目
    /// </summary>
    public enum eItem
    {
        /// <summary>
        /// Values 0 to 5 are shared with the int argument of ChangeValue and the button numbers of
        /// OnEditButtonPress.
        /// </summary>
        CAP,
        UNIFORM,
        PANTS,
        UNDERSHIRT,
        SOCKS,
        NAME,
    }

    /// <summary>
    /// 色の種類
    /// </summary>
    public enum eColorData
    {
        /// <summary>
        /// Values 0 to 15 index both m_ItemData and EditStatus.colorData; MAX is 16, their length,
        /// and NONE is -1 so it can never be used as an index.
        /// </summary>
        NONE = -1,
        CAPBASE,
        CAPTUBA,
        CAPROGO,
        CAPOUTLINE,
        UNIBASE,
        UNILINE,
        UNINAME,
        UNIOUTLNE,
        PANTSBASE,
        PANTSLINE,
        UNDER,
        SOCKS,
        HEADLOGO,
        SCHOOLLOGO,
        UNILINETYPE,
        PANTSLINETYPE,
        MAX
    }

    /// <summary>
    /// ユニフォーム差し替えリストデータ
    /// </summary>
    public class Item
    {
        /// <summary>
        /// content tells the painters how to treat the slot: 0 is a material's main colour, 1 a
        /// logo colour named by a digit, 2 a text slot with no model part, 3 a line pattern and 5 a
        /// line colour on "_StickColor"; all three values are fixed at construction.
        /// </summary>
        public Item(int _content, string _path, string _matname)
        {
            content = _content;
            path = _path;
            matname = _matname;
        }

        public int content { get; private set; }
        public string path { get; private set; }
        public string matname { get; private set; }
    }

    /// <summary>
    /// 編集データ
    /// </summary>
    public class EditStatus
    {
        /// <summary>
        /// Sixteen slots, one per eColorData value below MAX.
        /// </summary>
        public Color32[] colorData = new Color32[16];

        public string headLogo;
        public string chestLogo;
        /// <summary>
        /// The pattern numbers index the uniform and pants texture arrays in SetLineType.
        /// </summary>
        public int uniformLineType;
        public int pantsLineType;

        /// <summary>
        /// 初期化
        /// </summary>
        public EditStatus()
        {
            // A new status starts with every slot opaque white.
            for (int i = 0; i < colorData.Length; ++i)
            {
                colorData[i] = new Color32(255, 255, 255, 255);
            }
        }

        /// <summary>
        /// 色とテキストを返る初期化
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="_head"></param>
        /// <param name="_chest"></param>
        public EditStatus(Color32[] _data, string _head, string _chest)
        {
            // The caller's array is stored as is, so changes through either reference show in both
            // until Clone makes a separate copy.
            colorData = _data;
            headLogo = _head;
            chestLogo = _chest;
        }

        /// <summary>
        /// 通信設定データから変換
        /// </summary>
        /// <param name="_state"></param>
        public EditStatus(cServerConnectManager.cEditStatus _state)
        {
            // The loop stops at the shorter array, so slots beyond the server data keep the
            // default Color32, which is all zero including alpha; a null entry becomes
            // StringToRGB("000000").
            colorData = new Color32[16];
            //色データ変換
            for (int i = 0; i < colorData.Length && i < _state.colordata.Length; ++i)
            {
                if (_state.colordata[i] != null)
                {
                    colorData[i] = telvarenUtility.StringToRGB(_state.colordata[i]);
                }
                else
                {
                    colorData[i] = telvarenUtility.StringToRGB("000000");
                }
            }

            // Missing logo strings become empty strings rather than null, so the labels always get
            // a string.
            headLogo = _state.headlogo == null ? string.Empty : _state.headlogo;
            chestLogo = _state.chestlogo == null ? string.Empty : _state.chestlogo;
            uniformLineType = _state.uniformlinetype;
            pantsLineType = _state.pantslinetype;
        }

        /// <summary>
        /// クローン
        /// </summary>
        /// <returns></returns>
        public EditStatus Clone()
        {
            // MemberwiseClone copies every field; the strings are immutable and the ints are
            // copied by value, so only the colour array needs its own copy.
            EditStatus result = (EditStatus)MemberwiseClone();

            if (colorData != null)
            {
                // Color32 is a struct, so Array.Clone copies the values themselves, and edits to
                // the clone never reach the source array.
                result.colorData = (Color32[])colorData.Clone();
            }

            return result;
        }
    }

    /// <summary>
    /// A button label paired with the colour slot it edits, used by the per-item lists; both values
    /// are fixed at construction.
    /// </summary>
    class ButtonItem
    {
        public ButtonItem(string _text, cUniformEdit.eColorData _data)
        {
            itemText = _text;
            data = _data;
        }

        public string itemText { get; private set; }
        public cUniformEdit.eColorData data { get; private set; }
    }
}
