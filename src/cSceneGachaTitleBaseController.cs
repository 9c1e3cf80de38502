/*
 * Fills one gacha entry's title area from server gacha data: the description text, the title-plate
 * gradient, the banner, and the single and ten-pull buttons with their cost text, color and
 * sprites. Of the two SetData overloads, the one taking a cSceneGachaController also picks a
 * payment type from the user's ticket counts and styles the buttons to match. The other overload
 * only sets text and switches buttons on. Button presses go to a gacha controller that is found in
 * the scene by path and then cached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// ガチャのタイトルや説明文、区切り紐、ガチャ回数指定ボタン用コントローラ
/// </summary>
public class cSceneGachaTitleBaseController : MonoBehaviour
{
    /// <summary>
    /// The numeric values of these members index m_SinButtonSpriteType and m_MulButtonSpriteType,
    /// so their order must match the order of those arrays.
    /// </summary>
    enum eGACHA_TYPE
    {
        DIAMOND,
        STICET,
        MTICET,
        FREE,
    };

    [SerializeField]
    [Header("ガチャのタイトルオブジェクト")]
    private GameObject plateObj;


    [SerializeField]
    private GameObject infoObj;

    [SerializeField]
    private Text infoText;


    [SerializeField]
    [Header("ボタン関連のオブジェクト")]
    private GameObject buttonObj;

    [SerializeField]
    //バナーオブジェクト
    private GameObject bannerObj;

    [SerializeField]
    //1回ガチャボタンオブジェクト
    private GameObject buttonOne;

    [SerializeField]
    //1回ガチャボタン画像オブジェクト
    private GameObject buttonOneImgObj;

    [SerializeField]
    //1回ガチャボタン画像オブジェクト
    private GameObject buttonOneImgObjAdd;

    [SerializeField]
    //1回ガチャボタンテキストオブジェクト
    private Text oneText;

    [SerializeField]
    //10回ガチャボタンオブジェクト
    private GameObject buttonTen;

    [SerializeField]
    //10回ガチャボタン画像オブジェクト
    private GameObject buttonTenImgObj;

    [SerializeField]
    //10回ガチャボタン画像オブジェクト
    private GameObject buttonTenImgObjAdd;

    [SerializeField]
    //10回ガチャボタンテキストオブジェクト
    private Text tenText;

    //待機時間
    private int waitTime;

    //進行具合
    private int sinkou;

    //ガチャデータ
    private cServerConnectManager.cReceiveLotList.cResultInfo.cGachasInfo gachaInfoData;

    //ガチャコントローラ
    private cSceneGachaController gachaCtrl;

    /// <summary>
    /// Searches the full hierarchy path only while the cached field is null. If the object is not
    /// found, it returns null and searches again on the next access.
    /// </summary>
    private cSceneGachaController p_GachaCtrl
    {
        get
        {
            if (gachaCtrl == null)
            {
                GameObject gachaCtrlData = GameObject.Find("SceneLobby/Variable/Gacha/GachaController");
                if (gachaCtrlData != null)
                {
                    gachaCtrl = gachaCtrlData.GetComponent<cSceneGachaController>();
                }
            }
            return gachaCtrl;

        }
    }

    /// <summary>
    /// Indexed by (int)eGACHA_TYPE: DIAMOND 0, STICET 1, MTICET 2, FREE 3. Each entry is the
    /// single-pull button sprite for that payment type. A new enum member needs a matching entry
    /// here and in m_MulButtonSpriteType, or the lookup throws IndexOutOfRangeException.
    /// </summary>
    cSceneGachaController.eSPRITE_TYPE[] m_SinButtonSpriteType = new cSceneGachaController.eSPRITE_TYPE[]{
                cSceneGachaController.eSPRITE_TYPE.DIA_1BUTTON,
                cSceneGachaController.eSPRITE_TYPE.STIC_1BUTTON,
                cSceneGachaController.eSPRITE_TYPE.MTIC_1BUTTON,
                cSceneGachaController.eSPRITE_TYPE.FREE_1BUTTON,
    };

    /// <summary>
    /// The ten-pull counterpart of m_SinButtonSpriteType, using the same index order.
    /// </summary>
    cSceneGachaController.eSPRITE_TYPE[] m_MulButtonSpriteType = new cSceneGachaController.eSPRITE_TYPE[]{
                cSceneGachaController.eSPRITE_TYPE.DIA_10BUTTON,
                cSceneGachaController.eSPRITE_TYPE.STIC_10BUTTON,
                cSceneGachaController.eSPRITE_TYPE.MTIC_10BUTTON,
                cSceneGachaController.eSPRITE_TYPE.FREE_10BUTTON,
    };

    /// <summary>
    /// 開始時に一回呼ばれる処理
    /// </summary>
    private void Awake()
    {
    
    }

    /// <summary>
    /// 処理開始
    /// </summary>
    void Start()
    {
	
    }

	/// <summary>
	/// 更新処理
	/// </summary>
    void Update()
    {
	
    }


    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="gachaData"></param>
    public void SetData(cServerConnectManager.cReceiveLotList.cResultInfo.cGachasInfo gachaData)
    {
        // Null data changes nothing, so gachaInfoData and the buttons keep whatever a previous
        // call set.
        if (gachaData == null)
        {
            return;
        }
        gachaInfoData = gachaData;
        
        //説明文をセット
        SetInfoText(gachaData.aori);

        bool bOne = false;
        bool bTen = false;

        // text_color is stored without the leading hash, so "FF0000" becomes "#FF0000". Without
        // text_color the fallback string is used, and any string ColorUtility cannot parse gives
        // black.
        string color_str = "#FF00FF";
        
        if (gachaData.text_color != null)
        {
            color_str = "#" + gachaData.text_color;
        }

        Color color_data;
        if (ColorUtility.TryParseHtmlString(color_str, out color_data))
        {
        }
        else
        {
            color_data = Color.black;
        }

        // Sources are checked in the order mticket, sticket, daiya, and only the first non-null
        // one is used, whatever the user owns. Buttons are only switched on here, never off, so a
        // button with no entry keeps its earlier state. The shown text is the entry's count
        // converted to a string.
        if (gachaData.use_mticket != null)
        {
            if (gachaData.use_mticket.one != null)
            {
                bOne = true;
                SetOneButtonActive(true, string.Empty + gachaData.use_mticket.one.count, color_data);
            }
            if (gachaData.use_mticket.ten != null)
            {
                bTen = true;
                SetTenButtonActive(true, string.Empty + gachaData.use_mticket.ten.count, color_data);
            }
        }
        else if (gachaData.use_sticket != null)
        {
            if (gachaData.use_sticket.one != null)
            {
                bOne = true;
                SetOneButtonActive(true, string.Empty + gachaData.use_sticket.one.count, color_data);
            }
            if (gachaData.use_sticket.ten != null)
            {
                bTen = true;
                SetTenButtonActive(true, string.Empty + gachaData.use_sticket.ten.count, color_data);
            }
        }
        else if (gachaData.use_daiya != null)
        {
            if (gachaData.use_daiya.one != null)
            {
                bOne = true;
                SetOneButtonActive(true, string.Empty + gachaData.use_daiya.one.count, color_data);
            }
            if (gachaData.use_daiya.ten != null)
            {
                bTen = true;
                SetTenButtonActive(true, string.Empty + gachaData.use_daiya.ten.count, color_data);
            }
        }
    }

    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="gachaData"></param>
    /// <param name="gachaC"></param>
    public void SetData(cServerConnectManager.cReceiveLotList.cResultInfo.cGachasInfo gachaData, cSceneGachaController gachaC)
    {
        if (gachaData == null)
        {
            return;
        }
        gachaInfoData = gachaData;

        //説明文をセット
        SetInfoText(gachaData.aori);

        // Types 1 or 2 get one gradient pair, types 3 or 4 get a second pair, and every other
        // type, including 0, gets the third pair.
        if (plateObj != null)
        {
            cGradient cgGradient = plateObj.GetComponent<cGradient>();
            if (cgGradient != null)
            {
                if (gachaData.type == 1 || gachaData.type == 2)
                {//無料チケガチャ
                    cgGradient.From = new Color32(105, 171, 255, 255);
                    cgGradient.To = new Color32(219, 248, 255, 255);
                }
                else if (gachaData.type == 3 || gachaData.type == 4)
                {//特別ガチャ
                    cgGradient.From = new Color32(255, 105, 111, 255);
                    cgGradient.To = new Color32(255, 219, 234, 255);
                }
                else
                {
                    cgGradient.From = new Color32(104, 255, 178, 255);
                    cgGradient.To = new Color32(218, 255, 225, 255);
                }
            }
            
        }
        if (infoObj != null)
        {
            //文章の背景
            Image img = infoObj.GetComponent<Image>();
            if (img != null)
            {
                // The info background sprite comes from the passed controller, not from
                // p_GachaCtrl.
                img.sprite = gachaC.GetTestSprite(cSceneGachaController.eSPRITE_TYPE.INFO);
            }
        }
        if (bannerObj != null)
        {
            // Binds the banner graphic from the asset bundle info held in banner_resource.
            cGraphicAutoBind.Create(bannerObj, gachaData.banner_resource.AssetBundleInfo);
        }
        bool bOne = false;
        bool bTen = false;

        eGACHA_TYPE gachaType = eGACHA_TYPE.DIAMOND;
        string color_str = "#FF00FF";

        if (gachaData.text_color != null)
        {
            color_str = "#" + gachaData.text_color;
        }

        Color color_data;
        if (ColorUtility.TryParseHtmlString(color_str, out color_data))
        {
        }
        else
        {
            color_data = Color.black;
        }

        // Priority order: use_mticket when the user's MTicket count is above zero, then
        // use_sticket when STicket is above zero, then use_daiya, then use_fp. For example, with
        // MTicket 0, STicket 3 and both ticket entries present, use_sticket wins and gachaType
        // becomes STICET (index 1). The daiya branch keeps the initial DIAMOND type.
        cServerConnectManager.cReceiveLotList.cResultInfo.cGachasInfo.cUseItemInfo useData = null;

        if (gachaData.use_mticket != null && cSystem.PrefMgr.UserData.MTicket > 0)
        {//ガチャ情報とユーザのマチケが有り
            gachaType = eGACHA_TYPE.MTICET;
            useData = gachaData.use_mticket;
        }
        else if (gachaData.use_sticket != null && cSystem.PrefMgr.UserData.STicket > 0)
        {//ガチャ情報とユーザのシチケが有り
            gachaType = eGACHA_TYPE.STICET;
            useData = gachaData.use_sticket;
        }
        else if (gachaData.use_daiya != null)
        {//ガチャ情報にダイヤが有り
            useData = gachaData.use_daiya;
        }
        else if (gachaData.use_fp != null)
        {
            useData = gachaData.use_fp;
            gachaType = eGACHA_TYPE.FREE;
        }

        // Unlike the first overload, this one explicitly hides a button whose one or ten entry is
        // missing, or both buttons when no source qualified. This clears any state left by an
        // earlier call. Text and color are ignored when hiding.
        if (useData != null)
        {
            if (useData.one != null)
            {
                bOne = true;
                SetOneButtonActive(true, string.Empty + useData.one.count, color_data);
            }
            else
            {
                SetOneButtonActive(false, string.Empty, new Color32(0, 0, 0, 0));
            }

            if (useData.ten != null)
            {
                bTen = true;
                SetTenButtonActive(true, string.Empty + useData.ten.count, color_data);
            }
            else
            {
                SetTenButtonActive(false, string.Empty, new Color32(0, 0, 0, 0));
            }
        }
        else
        {
            SetOneButtonActive(false, string.Empty, new Color32(0, 0, 0, 0));
            SetTenButtonActive(false, string.Empty, new Color32(0, 0, 0, 0));
        }
        //1回
        if (bOne)
        {
            cSceneGachaController.eSPRITE_TYPE SpriteType = m_SinButtonSpriteType[(int)gachaType];
            if (buttonOneImgObj != null)
            {
                Image img = buttonOneImgObj.GetComponent<Image>();
                if (img != null)
                {
                    img.sprite = gachaC.GetTestSprite(SpriteType);
                }
            }
            if (buttonOneImgObjAdd != null)
            {
                Image img = buttonOneImgObjAdd.GetComponent<Image>();
                if (img != null)
                {
                    img.sprite = gachaC.GetTestSprite(SpriteType);
                }
            }
        }
        //10回
        if (bTen)
        {
            cSceneGachaController.eSPRITE_TYPE SpriteType = m_MulButtonSpriteType[(int)gachaType];
            if (buttonTenImgObj != null)
            {
                Image img = buttonTenImgObj.GetComponent<Image>();
                if (img != null)
                {
                    img.sprite = gachaC.GetTestSprite(SpriteType);
                }
            }
            if (buttonTenImgObjAdd != null)
            {
                Image img = buttonTenImgObjAdd.GetComponent<Image>();
                if (img != null)
                {
                    img.sprite = gachaC.GetTestSprite(SpriteType);
                }
            }
        }
    }

    /// <summary>
    /// 説明文をセット
    /// </summary>
    /// <param name="set_text"></param>
    public void SetInfoText(string set_text)
    {
        if (infoText != null)
        {
            infoText.text = set_text;
        }
    }

    /// <summary>
    /// 一回ガチャボタン有効化
    /// </summary>
    /// <param name="set_active"></param>
    /// <param name="set_text"></param>
    /// <param name="set_color"></param>
    public void SetOneButtonActive(bool set_active, string set_text, Color set_color)
    {
        if (buttonOne != null)
        {
            buttonOne.SetActive(set_active);
        }
        // Text and color are written only when activating, so a hidden button keeps its last text
        // and color.
        if (set_active)
        {
            if (oneText != null)
            {
                oneText.text = set_text;
                oneText.color = set_color;
            }
        }
    }

    /// <summary>
    /// 十回ガチャボタン有効化
    /// </summary>
    /// <param name="set_active"></param>
    /// <param name="set_text"></param>
    /// <param name="set_color"></param>
    public void SetTenButtonActive(bool set_active, string set_text, Color set_color)
    {
        // Mirrors SetOneButtonActive for the ten-pull button, including leaving text untouched
        // when hiding.
        if (buttonTen != null)
        {
            buttonTen.SetActive(set_active);
        }
        if (set_active)
        {
            if (tenText != null)
            {
                tenText.text = set_text;
                tenText.color = set_color;
            }
        }
    }

    /// <summary>
    /// ボタンの有効無効
    /// </summary>
    /// <param name="set_active"></param>
    public void SetButtonActive(bool set_active)
    {
        // Toggles buttonObj as a whole and leaves the states that SetData set on buttonOne and
        // buttonTen unchanged.
        if (buttonObj != null)
        {
            buttonObj.SetActive(set_active);
        }
    }

    /// <summary>
    /// ボタン押下時
    /// </summary>
    public void OnPushButtonOne()
    {
        // Nothing from this entry, such as gachaInfoData, is passed along. If the controller is
        // not found in the scene, the press does nothing.
        if (p_GachaCtrl != null)
        {
            p_GachaCtrl.OpenGachaOne();
        }
    }

    /// <summary>
    /// ボタン押下時
    /// </summary>
    public void OnPushButtonTen()
    {
        // Same pattern as OnPushButtonOne, but for the ten-pull open.
        if (p_GachaCtrl != null)
        {
            p_GachaCtrl.OpenGachaTen();
        }
    }


}
