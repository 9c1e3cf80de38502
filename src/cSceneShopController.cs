/*
 * Runs the lobby shop screen. It loads shop, unit and item data from the server, builds scrollable
 * plates for diamond products and diamond-priced items, and takes the player through an age check,
 * real-money diamond purchases, item purchases with a quantity counter, and slot extensions. Most
 * public handlers end by passing an event name such as SWITCH_1, BACK, GOTO or TRANSITION to
 * TransitionFSM, and DaiyaBuy and Scene are PlayMaker FSM variables on the same object. Server
 * replies and store plugin callbacks both arrive through Notify, which dispatches on the
 * connection or event type. subMode records the current step and gates button handlers, and
 * nowKounyuShopData holds the product tapped on a plate for the whole purchase sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Prime31;
using Library.Common;

/// <summary>
/// Scene controller for the shop. It overrides Awake, Start, Update and Notify from cScene and
/// keeps all purchase state in instance fields, so one instance serves one purchase at a time.
/// </summary>
public class cSceneShopController : cScene
{
    #region define

    public enum eShopType
    {
        Daiya,
        Item
    }

    /// <summary>
    /// Values compared against ShopData.type in OnShopPlateButton, WakuAddPlay and
    /// OnCapacityAddSuccess. They choose between a diamond purchase, a diamond-priced item
    /// purchase, and a player, manager or pro slot extension. SetData always stores 0, so every
    /// entry built from the diamond list takes the diamond branch.
    /// </summary>
    public readonly int ITEM_TYPE_DAIYA = 0;
    public readonly int ITEM_TYPE_ITEM = 1;
    public readonly int ITEM_TYPE_SENSHUWAKU = 2;
    public readonly int ITEM_TYPE_MANAGERWAKU = 3;
    public readonly int ITEM_TYPE_PROWAKU = 4;
    private readonly int BACKMODE_GACHA  = 1;
    private readonly int BACKMODE_SOUGOU = 0;

    /// <summary>
    /// sortingOrder values for the parent Canvas. Init, OnPushAgeCheckButtonAfter and the AgeCheck
    /// case of the back button set 1999. OnOpenAgeCheckPopup lowers it to 999 while the age popup
    /// is open.
    /// </summary>
    private readonly int SORTING_ORDER_DEFAULT = 1999;
    private readonly int SORTING_ORDER_CHANGE = 999;

    /// <summary>
    /// Current step of the shop flow. OnPushButtonDaiya, OnPushButtonItem, OnPushButtonEvent,
    /// OnShopPlateButton and OnOpenShojiDaiyaPopup return early unless subMode holds the value they
    /// expect, and OnPushBackButton switches on it. Values are grouped by range: the 10s for the
    /// diamond shop, the 50s for the item shop and the 100s for a third shop.
    /// </summary>
    public enum eSubMode
    {
        Top               = 0,
        DaiyaShop         = 10,
        DaiyaShopBuyConnect = 11,
        DaiyaShopBuySuccess = 12,
        DaiyaShopBuyError   = 13,

        ShojiDaiya        = 20,
        TokuteishouTorihiki = 30,

        AgeCheck          = 40,

        ItemShop          = 50,
        ItemCountChange   = 51,
        ItemBuyConnect    = 52,
        ItemBuySuccess    = 53,
        ItemBuyError      = 54,

        GenteiShop          = 100,
        GenteiCountChange   = 101,
        GenteiBuyConnect    = 102,
        GenteiBuySuccess    = 103,
        GenteiBuyError      = 104,
    }

    /// <summary>
    /// None is the state before any tab is chosen. OnTabPushDaiya and OnTabPushEvent play the
    /// select sound only when leaving a real tab, so Init can set None and select the Daiya tab
    /// without a sound.
    /// </summary>
    public enum eTab
    {
        None   = - 1,
        Daiya  = 0,
        Event  = 1,
    }

    #endregion

    #region Classes / Structs / Interfaces / Enums / Delegates

    /**
     * ショップの価格リストなどに対応するクラス
     */
    public class ShopData
    {
        /// <summary>
        /// Compared against the ITEM_TYPE_* constants to route a plate tap. SetData writes 0 here,
        /// and SetDataItemShop copies the server's type.
        /// </summary>
        public int  type;   // 所有チケットか、ダイヤ課金か
        public int  count;  // ダイヤ数
        public string name; // ダイヤ名
        public int  price;  // お値段
        public string setumei;    // 説明文
        public int  shohinId;  // 商品ID
        public int    itemId;   // アイテムID
        public int    sort;     // 並び順
        public string product_id;
        /// <summary>
        /// Remaining purchasable count. OnItemCount caps the quantity with it only when it is zero
        /// or more, so a negative value sets no cap. OnItemKounyuConnectSuccess lowers the plate's
        /// copy after a purchase.
        /// </summary>
        public int          limit;  // 残り個数

        /**
         * オブジェクトの初期化
         */
        public ShopData() {
            // The constructor runs Init, so a new entry has zero numbers and empty name and
            // description. product_id is not set by Init and stays null until SetDataItemShop or
            // SetData runs.
            Init();
        }

        /**
         * データの初期化
         */
        public void Init() {
            type    = 0;
            count   = 0;
            name    = "";
            price   = 0;
            setumei = "";
            itemId  = 0;
            shohinId = 0;
            sort    = 0;
            limit   = 0;
        }

        /**
         * データを引数の値で設定する
         * @param _type ダイヤ、もしくはショップ
         * @param _count ダイヤ数
         * @param _name ダイヤ名
         * @param _price お値段
         * @param _setumei 説明文
         * @param _itemId  アイテムID
         */
        public void SetDataItemShop( int _type, int _count, string _name, int _price, string _setumei, int _shohinId, int _itemid, int _limit )
        {
            // Item shop entries get an empty product_id and sort 0. shohinId is the value
            // OnItemKounyuConnect sends to the server. itemId keys the local item counts and the
            // master item lookup for the icon.
            type    = _type;
            count   = _count;
            name    = _name;
            price   = _price;
            setumei = _setumei;
            shohinId = _shohinId;
            itemId  = _itemid;
            product_id  = "";
            sort    = 0;
            limit   = _limit;
        }

        /**
         * データを引数の値で設定する
         * @param _product_id  商品ID
         * @param _count ダイヤ数
         * @param _name ダイヤ名
         * @param _price お値段
         */
        public void SetData( string _product_id, int _count, string _name, int _price,  int _sort, string _description = null, string _imageURL = null )
        {
            // Diamond entries get type 0 (ITEM_TYPE_DAIYA), so their plates lead to the diamond
            // purchase branch. The diamond list handler in Notify passes count as paid plus free
            // diamonds. CreateList orders the entries by sort.
            type    = 0;
            count   = _count;
            name    = _name;
            price   = _price;
            product_id  = _product_id;
            sort    = _sort;
            setumei = "";
            itemId  = 0;
        }
    }

    // ショップ情報 [新]
    public class cShopInfo
    {
        /**
         * セール情報
         */
        public class cSaleInfo
        {
            /**
             * セールID
             */
            public int sale_id { get; private set; }

            /**
             * 終了日
             */
            public string end_time { get; private set; }

            /**
             * メッセージ
             */
            public string message { get; private set; }
        }


        /**
         * イベントID
         */
        public int event_id { get; private set; }

        /**
         * ショップイベントメッセージ
         */
        public string[] message { get; private set; }

        /**
         * セール情報
         */
        public cSaleInfo[] sale_info { get; private set; }
    }

    /// <summary>
    /// Holds the last ConnectFinished notice unpacked in Notify: the connection type, the raw
    /// response object and the bool from the third argument. Reset clears Data and sets IsConnect
    /// to true, and the constructor calls it, so a new instance starts in that state.
    /// </summary>
    private sealed class cConnectInfo
    {
        public cConnectInfo()
        {
            Reset();
        }

        public cServerConnectManager.eConnectType Type
        {
            get;
            set;
        }

        public object Data
        {
            get;
            set;
        }

        public bool IsConnect
        {
            get;
            set;
        }

        public void Reset()
        {
            Data = null;
            IsConnect = true;
        }
    }

    #endregion

    #region Private variables

    /// <summary>
    /// The lobby scene. It may be left empty in the Inspector because pSceneLobby looks it up on
    /// first use.
    /// </summary>
    [SerializeField]
    [Header("ロビークラスのデータ")]
    private cSceneLobby m_SceneLobby = null;     // ロビークラスのデータ

    [SerializeField]
    private Text m_TopTextObj = null;
    [SerializeField]
    private GameObject daiyaOyaObj = null;
    [SerializeField]
    private GameObject itemOyaObj = null;
    [SerializeField]
    private ScrollRect daiyaScroll = null;
    [SerializeField]
    private GameObject daiyaScrollItem = null;
    [SerializeField]
    private ScrollRect itemScroll = null;
    [SerializeField]
    private GameObject itemScrollItem = null;
    [SerializeField]
    private GameObject m_PopupAgeObj = null;
    [SerializeField]
    private GameObject m_PopupAgeSecondObj = null;
    [SerializeField]
    private Text m_PopupAgeSecondTextObj = null;
    [SerializeField]
    private GameObject popupAgeErrorObj = null;
    [SerializeField]
    private cPopupController m_PopupAgeCtrl = null;
    [SerializeField]
    private cPopupController popupAgeSecondCtrl = null;
    [SerializeField]
    private cPopupController popupAgeErrorCtrl = null;
    [SerializeField]
    private GameObject popupShojiDaiyaObj = null;
    [SerializeField]
    private cPopupController popupShojiDaiyaCtrl = null;
    /// <summary>
    /// tokuteiOpenButton is hidden while the legal notice web view is open and shown again by
    /// OnPushTorihikihouBackButton. tokuteiCloseButton is not touched in this class.
    /// </summary>
    [SerializeField]
    private GameObject tokuteiOpenButton = null;
    [SerializeField]
    private GameObject tokuteiCloseButton = null;

    [Header("ダイヤ購入に関連するポップアップ")]
    [SerializeField]
    private GameObject daiyaKounyuPopupObj = null;
    [SerializeField]
    private cPopupController daiyaKounyuPopupCtrl = null;
    [SerializeField]
    private GameObject daiyaKounyuOkObj = null;

    [SerializeField]
    [Header("アイテム購入に関連するポップアップ")]
    private GameObject itemCountObj = null;
    [SerializeField]
    private cPopupController itemCountPopupCtrl = null;
    [SerializeField]
    private GameObject itemKounyuPopupObj = null;
    [SerializeField]
    private cPopupController itemKounyuPopupCtrl = null;
    [SerializeField]
    private Button itemCountSubButton = null;
    [SerializeField]
    private Button itemCountAddButton = null;
    [SerializeField]
    private cButtonTouchEffect itemKounyuButton = null;

    [SerializeField]
    [Header("特定商取引・資金決済法 / 重要事項の表記")]
    private GameObject m_FundSettlementMethod = null;
    [SerializeField]
    private GameObject m_ImportantMatter = null;

    [SerializeField]
    [Header("特定商取引法の表示用WebView")]
    private cWebViewController webviewCtr = null;
    [SerializeField]
    private GameObject webviewBaseObj = null;
    [SerializeField]
    private GameObject webviewPopupObj = null;
    [SerializeField]
    private cPopupController webviewPopupCtrl = null;

    [SerializeField]
    [Header("イベントショップ関連のオブジェクト")]
    private GameObject plateObjDaiya = null;
    [SerializeField]
    private GameObject plateObjEvent = null;
    [SerializeField]
    private GameObject tabObjDaiya = null;

    [SerializeField]
    [Header("セール関連のオブジェクト")]
    private GameObject saleObjDaiya = null;
    [SerializeField]
    private Text saleTextDaiya = null;
    [SerializeField]
    private GameObject saleObjItem = null;
    [SerializeField]
    private Text saleTextItem = null;
    [SerializeField]
    private GameObject saleObjEvent = null;
    [SerializeField]
    private Text saleTextEvent = null;

    /// <summary>
    /// Used by the item branch and the slot-extension branch of OnShopPlateButton when diamonds run
    /// short. Its left button sets pDaiyaBuy to 1 and sends SWITCH_2, and its right button only
    /// closes it. m_DaiyaBuyButton forwards its click to the left button.
    /// </summary>
    [Header("ダイヤ不足時のポップアップ")]
    [SerializeField]
    private cPopup m_DaiyaShortagePopup = null;
    [SerializeField]
    private Button m_DaiyaBuyButton = null;

    /// <summary>
    /// Filled from the ShopDiamondList reply in Notify, which appends entries.
    /// ConnectShopDiamondList clears it before each request, so repeated visits start from an empty
    /// list. CreateList sorts it in place.
    /// </summary>
    private List<ShopData> m_DaiyaShopDataList = new List<ShopData>();

    /// <summary>
    /// Created on the first Init and cleared on later ones, then refilled from itemShopData. Entry
    /// i matches plate i and itemShopData.itemlist[i].
    /// </summary>
    private List<ShopData> itemShopDataList  = null;
    private List<ShopData> eventShopDataList = null;

    /// <summary>
    /// Item and event blocks of the ShopInfo reply, stored by OnShopTopConnectSuccess. Init builds
    /// item plates only when itemShopData is set.
    /// </summary>
    private cServerConnectManager.cReceiveShopInfo.cResultInfo.cItemShopInfo itemShopData  = null;
    private cServerConnectManager.cReceiveShopInfo.cResultInfo.cItemShopInfo eventShopData = null;

    /// <summary>
    /// Set by OnShopPlateButton and read by every later step of a purchase, including the store
    /// plugin callbacks in Notify. Those callbacks read its product_id, price and name directly, so
    /// it has to stay set until the result popup closes.
    /// </summary>
    private ShopData nowKounyuShopData;         // 現在選択されたものの情報
    private GameObject nowKounyuShopPlate = null;   //現在選択されたプレート

    private  int backMode;

    private eTab    tabMode;        // 【ガチャ】イベント専用ショップ（ガチャショップ）の実装
    private eSubMode subMode;

    private telvarenDefine.eAgeType ageType;

    private int kounyuCount;    // アイテムの購入個数
    private int kounyuCountMax; // アイテムの購入最大個数
    /// <summary>
    /// Direction of the held count button: 1 for add, -1 for subtract, 0 when released. The touch
    /// handlers set it, OnItemCountRelease clears it, and Update reads it to repeat the step while
    /// the button is held.
    /// </summary>
    private int countTouchFlg;  // 押しっ放し処理に使用
    /// <summary>
    /// Frames the count button has been held. Update starts repeating at 20 and then keeps it
    /// between 20 and 22.
    /// </summary>
    private int countTouchTime; // 押しっ放し処理に使用

    /// <summary>
    /// Sale flags read by Init. A value of 1 shows the matching sale plate and any other value
    /// hides it.
    /// </summary>
    private int saleDaiyaFlg;   // 【ガチャ】イベント専用ショップ（ガチャショップ）の実装
    private int saleItemFlg;    // 【ガチャ】イベント専用ショップ（ガチャショップ）の実装
    private int saleEventFlg;   // 【ガチャ】イベント専用ショップ（ガチャショップ）の実装

    private int testDaiya;      // 【ガチャ】イベント専用ショップ（ガチャショップ）の実装

    /// <summary>
    /// When 1, Init shows the event plate and the tab row. Any other value hides both.
    /// </summary>
    private int eventShopFlg;   // 【ガチャ】イベント専用ショップ（ガチャショップ）の実装

    private cPopupController m_WakuTuikaPopupCtrl = null;
    private cPopupController m_WakuTuikaOkPopupCtrl = null;

    /// <summary>
    /// Error text from a failed purchase, consume or restore callback. It is only written to the
    /// log.
    /// </summary>
    private string m_ErrorMessage = null;
    /// <summary>
    /// Reset to false when a reservation reply arrives. It is set to true only after a
    /// PurchaseSucceeded callback saves the receipt. OnDaiyaKounyuResult checks it together with
    /// the receipt store to choose its message.
    /// </summary>
    private bool m_IsSuccess = false;

    /// <summary>
    /// Paid and free diamond counts from the diamond list reply or the stone decision callback. The
    /// owned-diamond popup shows them. The diamond list handler writes their sum to UserData.Daiya.
    /// </summary>
    private int m_UserCashDaiya = 0;
    private int m_UserFreeDaiya = 0;

    private cConnectInfo m_ConnectInfo = new cConnectInfo();
    private int m_NowCoroutineId = -1;
    /// <summary>
    /// Order id from the ShopDiamondReserve reply. A store purchase starts only when it is
    /// non-empty and has no stored receipt. After success the receipt is saved under this id, and
    /// OnDaiyaKounyuResult looks it up.
    /// </summary>
    private string m_OrderID = string.Empty;

    #endregion

    #region Public variables

    #endregion

    #region Properties

    /// <summary>
    /// Looks up the lobby scene through the scene controller, and only while a current scene
    /// exists. Until then it returns null, and every caller checks for null.
    /// </summary>
    private cSceneLobby pSceneLobby
    {
        get
        {
            if (m_SceneLobby == null && cSystem.SceneCtrl.Scene != null)
            {
                m_SceneLobby = cSystem.SceneCtrl.GetScene<cSceneLobby>();
            }
            return m_SceneLobby;
        }
    }

    private PlayMakerFSM m_PlayMakerFSM = null;

    /// <summary>
    /// The PlayMakerFSM on this GameObject, fetched on first access and cached.
    /// </summary>
    private PlayMakerFSM pPlayMakerFSM
    {
        get
        {
            if (m_PlayMakerFSM == null)
            {
                m_PlayMakerFSM = GetComponent<PlayMakerFSM>();
            }
            return m_PlayMakerFSM;
        }
    }

    /// <summary>
    /// Reads and writes the FSM integer DaiyaBuy. If the FSM has no such variable, reads return 0
    /// and writes are ignored. OnPushBackButton branches on it: 1 sends SWITCH_3, and 0 or 2 send
    /// BACK.
    /// </summary>
    private int pDaiyaBuy
    {
        get
        {
            FsmInt fsmInt = pPlayMakerFSM.FsmVariables.GetFsmInt("DaiyaBuy");
            if (fsmInt != null)
            {
                return fsmInt.Value;
            }
            return 0;
        }
        set
        {
            FsmInt fsmInt = pPlayMakerFSM.FsmVariables.GetFsmInt("DaiyaBuy");
            if (fsmInt != null)
            {
                fsmInt.Value = value;
            }
        }
    }

    /// <summary>
    /// Item-buy flag kept by the lobby scene, or 0 when the lobby cannot be found.
    /// ItemListConnectSuccess uses it to choose SWITCH_2 over SWITCH_1 and then clears it.
    /// </summary>
    private int pItemBuy
    {
        get
        {
            if (pSceneLobby != null)
            {
                return pSceneLobby.GetItemBuy();
            }
            return 0;
        }
        set
        {
            if (pSceneLobby != null)
            {
                pSceneLobby.SetItemBuy(value);
            }
        }
    }

    /// <summary>
    /// Finds the slot-extension confirm popup by its scene path on first use and caches it. While
    /// the object is missing it stays null, and the next access searches again.
    /// </summary>
    private cPopupController pWakuTuikaPopupCtrl
    {
        get
        {
            if (m_WakuTuikaPopupCtrl == null)
            {
                GameObject obj = GameObject.Find("SceneLobby/Constant/Other/WakuAddPopup");
                if (obj != null)
                {
                    m_WakuTuikaPopupCtrl = obj.GetComponent<cPopupController>();
                }
            }
            return m_WakuTuikaPopupCtrl;
        }
    }

    /// <summary>
    /// Same lazy lookup for the popup shown after an extension succeeds. OnCapacityAddSuccess
    /// updates local state only when this is found.
    /// </summary>
    private cPopupController pWakuTuikaOkPopupCtrl
    {
        get
        {
            if (m_WakuTuikaOkPopupCtrl == null)
            {
                GameObject obj = GameObject.Find("SceneLobby/Constant/Other/WakuAddOkPopup");
                if (obj != null)
                {
                    m_WakuTuikaOkPopupCtrl = obj.GetComponent<cPopupController>();
                }
            }
            return m_WakuTuikaOkPopupCtrl;
        }
    }

    private Canvas m_Canvas = null;
    /// <summary>
    /// Canvas on the parent of this scene's transform, cached after the first successful lookup.
    /// The age-check flow switches its sortingOrder between 1999 and 999.
    /// </summary>
    private Canvas pCanvas
    {
        get
        {
            if (m_Canvas == null)
            {
                Transform prnTrans = _pInfo.Transform.parent;
                if (prnTrans != null)
                {
                    m_Canvas = prnTrans.GetComponent<Canvas>();
                }
            }
            return m_Canvas;
        }
    }

    #endregion

    #region Unity events

    /**
     * 初期化処理
     */
	protected override void Awake()
    {
		
        // 基底クラスの初期化
        base.Awake();
        
        // プレイメーカーのスクリプトにシーン情報を送る（全てのプレイメーカー用スクリプトの初期化終了後に実行したいので、Awake時に実行している）
        if (cSystem.SceneCtrl.Scene != null && pPlayMakerFSM != null)
        {
            // Hands the current scene's GameObject to the FSM variable Scene. This is skipped when
            // there is no scene, no FSM or no such variable.
            FsmGameObject fsmScene = pPlayMakerFSM.FsmVariables.GetFsmGameObject("Scene");
            if (fsmScene != null)
            {
                fsmScene.Value = cSystem.SceneCtrl.Scene.gameObject;
            }
        }
    }

    /**
     * 
     */
    protected override void Start()
    {
        // Records a Shop/Top analytics event each time Start runs, before the base start-up.
        cGoogleAnalytics.SetEvent("Shop", "Top", string.Empty, 0);
        
        // 基底クラスの初期化処理
        base.Start();
    }

    /**
     * 
     */
    protected override void Update()
    {
        base.Update();

        // 【ショップ】購入時の個数カウンタに押しっぱなしを設定する
        if ( subMode == eSubMode.ItemCountChange && countTouchFlg != 0 )
        {
            // While a count button is held in ItemCountChange, this counter rises once per frame.
            // Nothing repeats until it reaches 20, so a short tap steps only once, through the
            // touch handler.
            countTouchTime ++;
            if( countTouchTime >= 20 )
            {
                // The do/while(false) lets each limit check break out before the count changes.
                // Adding stops at 999 or at kounyuCountMax, and subtracting stops at 1. For
                // example, with kounyuCountMax 5 and the count at 5, holding add only advances the
                // timer.
                do
                {
                    if ( countTouchFlg > 0 && kounyuCount >= 999 )
                    {
                        break;
                    }
                    if ( countTouchFlg > 0 && kounyuCount >= kounyuCountMax )
                    {
                        break;
                    }
                    if ( countTouchFlg < 0 && kounyuCount <= 1 )
                    {
                        break;
                    }
                    // Once the hold threshold is reached, the count moves one step per frame.
                    // UpdateItemCount refreshes the labels and enables or disables the buttons
                    // after each step.
                    kounyuCount += countTouchFlg;
                    UpdateItemCount();

                    // Sound pacing traced: frame 20 plays the sound twice, frame 21 once, and
                    // frame 22 twice before resetting the timer to 20. After that the timer
                    // alternates 21 and 22, and the count keeps stepping every frame.
                    if ( countTouchTime >= 22 )
                    {
                        PlaySelectSe();
                        countTouchTime = 20;
                    }
                    else
                    if ( countTouchTime == 20 )
                    {
                        PlaySelectSe();
                    }

                    PlaySelectSe();

                } while ( false );
            }
        }

        // 特定商取引表示用WebViewの生成が終わっていれば、WebView表示開始
        if (webviewPopupCtrl != null && webviewPopupCtrl.CheckOpenFinish())
        {
            // When webviewPopupCtrl.CheckOpenFinish() reports true, the web view is shown with the
            // URL stored under WEBVIEWPAGE_LAWS. OnGoTorihikiHou opens that popup, so the view
            // appears only after its open finishes.
            webviewCtr.Show(webviewCtr.GetWebViewURL("WEBVIEWPAGE_LAWS"));
        }
    }

    #endregion

    #region Public methods

    /**
     * 初期化
     */
    public void Init()
    {
        // Resets the screen to the top menu and the default canvas order, then rebuilds the item
        // plates from the last ShopInfo reply. If itemShopData has not been stored yet, no plates
        // are destroyed or created.
        subMode = eSubMode.Top;

        if (pCanvas != null)
        {
            pCanvas.sortingOrder = SORTING_ORDER_DEFAULT;
        }

        //--------------------
        // アイテムショップデータ

        if (itemShopDataList == null)
        {
            itemShopDataList = new List<ShopData>();
        }
        itemShopDataList.Clear();

        if (eventShopDataList == null)
        {
            eventShopDataList = new List<ShopData>();
        }
        eventShopDataList.Clear();

        testDaiya = 0;
        eventShopFlg = 0;
        saleDaiyaFlg = 0;
        saleItemFlg = 0;
        saleEventFlg = 0;

        //--------------------

        int i;

        if (itemShopData != null)
        {
            if (itemOyaObj != null)
            {
                foreach (Transform child in itemOyaObj.transform)
                {
                    // Old plates are destroyed before new ones are made. Destroy in Unity takes
                    // effect at the end of the frame, so the old children still exist for the rest
                    // of this frame.
                    GameObject.Destroy(child.gameObject);
                }
            }

            // Builds one plate from a ShopData entry. The index selects the icon from the same
            // position in itemShopData.itemlist. An entry is skipped if the prefab fails to
            // instantiate or has no cShopPlate.
            System.Action<ShopData, int> createItemShopPlate = (ShopData shopItemData, int no) =>
            {
                var itemObj = GameObject.Instantiate(itemScrollItem);
                if (itemObj == null)
                {
                    return;
                }

                var shopPlate = itemObj.GetComponent<cShopPlate>();
                if (shopPlate == null)
                {
                    return;
                }

                itemObj.SafeSetParent(itemOyaObj);
                
                itemObj.transform.localScale = Vector3.one;
                itemObj.SetActive(true);
                
                shopPlate.SetData(shopItemData);

                shopPlate.SetShopController(this);

                shopPlate.SetIconImg(this.itemShopData.itemlist[no].icon_resource);
            };

            //--------------------
            if ( itemShopDataList != null )
            {
                // One ShopData is made per server item, in server order, so list entry i, plate i
                // and itemlist[i] share an index.
                for (i = 0; i < itemShopData.itemlist.Length; i++)
                {
                    ShopData shopData = new ShopData();

                    shopData.SetDataItemShop(
                        itemShopData.itemlist[i].type,
                        itemShopData.itemlist[i].count,
                        itemShopData.itemlist[i].shohin_name,
                        itemShopData.itemlist[i].price,
                        itemShopData.itemlist[i].description,
                        itemShopData.itemlist[i].shohin_id,
                        itemShopData.itemlist[i].id,
                        itemShopData.itemlist[i].limit);

                    itemShopDataList.Add(shopData);

                    createItemShopPlate(shopData, i);
                }
            }
        }

        //--------------------

        if ( eventShopFlg == 1 )
        {
            if ( plateObjEvent != null )
            {
                plateObjEvent.SetActive(true);
            }
            if ( tabObjDaiya != null )
            {
                tabObjDaiya.SetActive(true);
            }
        }
        else
        {
            if ( plateObjEvent != null )
            {
                plateObjEvent.SetActive(false);
            }
            if ( tabObjDaiya != null )
            {
                tabObjDaiya.SetActive(false);
            }
        }

        // Setting None first lets OnTabPushDaiya run past its early return without the select
        // sound. That call also moves the event plate to sibling index 0.
        tabMode = eTab.None;
        OnTabPushDaiya();

        // Index 0 is the diamond sale plate, 1 the item plate and 2 the event plate. The same
        // label text is written whether the plate is shown or hidden.
        if ( saleDaiyaFlg == 1 )
        {
            SetSaleObjActive(0, true, "2016/07/20 23:59まで");
        }
        else
        {
            SetSaleObjActive(0, false, "2016/07/20 23:59まで");
        }

        if ( saleItemFlg == 1 )
        {
            SetSaleObjActive(1, true, "2016/07/20 23:59まで");
        }
        else
        {
            SetSaleObjActive(1, false, "2016/07/20 23:59まで");
        }

        if ( saleEventFlg == 1 )
        {
            SetSaleObjActive(2, true, "2016/07/20 23:59まで");
        }
        else
        {
            SetSaleObjActive(2, false, "2016/07/20 23:59まで");
        }

        if (m_TopTextObj != null)
        {
            m_TopTextObj.text = "ダイヤを購入したり、ダイヤを使用して\n各種アイテムの入手や、選手、マネージャー枠を\n拡張することができます。";
        }
    }

    //------------------------------------------------------------

    /**
     * ショップ情報リストどりに接続開始
     */
    public void OnShopTopConnectStart()
    {
        // Starts a chain of three requests: ShopInfo, then UnitList, then ItemList, each started
        // by the success handler of the one before. The touch-blocking overlay shown here stays up
        // until ItemListConnectSuccess hides it.
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }
        cSystem.ServerMgr.Connect_ShopInfo(this);
    }

    /**
     * ショップ情報リストどり接続成功
     */
    public void OnShopTopConnectSuccess(cServerConnectManager.cReceiveShopInfo obj)
    {
        // Keeps the item and event blocks for Init, then asks for the full unit list as the second
        // step of the chain.
        itemShopData = obj.results.item_shopdata;
        eventShopData = obj.results.event_shopdata;

        cSystem.ServerMgr.Connect_UnitList(this, cServerConnectManager.eGetPlayerManager.All, cServerConnectManager.eGetPlayerManagerGrade.None, true, true, cServerConnectManager.eGetPlayerManagerGrade.None);
    }

    /**
     * キャラクター一覧取得接続成功
     */
    public void OnUnitListGetConnectSuccess(cServerConnectManager.cReceiveUnitList unitObj)
    {
        // Slot maxima are kept in global data. OnShopPlateButton shows them and applies the 90
        // cap, and OnCapacityAddSuccess raises them by 3.
        cGlobalData.cardcharactor_max = unitObj.results.base_count_max;
        cGlobalData.cardmanager_max = unitObj.results.base_manager_count_max;
        cGlobalData.cardpro_max = unitObj.results.pro_count_max;

        cSystem.ServerMgr.Connect_ItemList(this);
    }

    public void ItemListConnectSuccess(cServerConnectManager.cReceiveItemList itemListData)
    {
        if (itemListData != null && itemListData.results != null && itemListData.results.items != null)
        {
            // Writes each owned item's count into global item data, keyed by item id. OnItemCount
            // reads these counts to cap how many can be bought.
            for (int i = 0; i < itemListData.results.items.Length; i++)
            {
                int i_userId = itemListData.results.items[i].id;
                int i_num = itemListData.results.items[i].num;
                int i_itemId = itemListData.results.items[i].item_id;

                cGlobalData.itemData.SetItemCount(i_itemId, i_num, i_userId);
            }
        }

        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        // A nonzero pItemBuy selects SWITCH_2 instead of SWITCH_1. It is then cleared, so the next
        // visit takes the default path.
        if (pItemBuy == 0)
        {
            // ユニットガシャリスト取得リクエスト
            TransitionFSM("SWITCH_1");
        }
        else
        {
            // アイテムガシャリスト取得リクエスト
            TransitionFSM("SWITCH_2");
            pItemBuy = 0;
        }
    }

    /**
     * ショップトップに戻る
     */
    public void OnShopTop()
    {
        subMode = eSubMode.Top;
    }

    /**
     * ダイヤショップメニュー
     */
    public void OnPushButtonDaiya()
    {
        // The three menu buttons respond only on the top screen, so a tap during another step is
        // ignored without a sound.
        if ( subMode != eSubMode.Top )
        {
            return;
        }
        PlaySelectSe();
        TransitionFSM("SWITCH_1");
    }

    /**
     * アイテムショップメニュー
     */
    public void OnPushButtonItem()
    {
        if ( subMode != eSubMode.Top )
        {
            return;
        }
        PlaySelectSe();
        TransitionFSM("SWITCH_2");
    }

    /**
     * イベントショップメニュー
     */
    public void OnPushButtonEvent()
    {
        if ( subMode != eSubMode.Top )
        {
            return;
        }
        PlaySelectSe();
        TransitionFSM("SWITCH_3");
    }

    /*
     * 【ガチャ】イベント専用ショップ（ガチャショップ）の実装
     */
    /**
     * ショップメニュー・タブのダイヤを押した
     */
    public void OnTabPushDaiya()
    {
        // Pressing the active tab does nothing. Switching moves the other tab's plate to sibling
        // index 0, which in a Unity UI hierarchy draws it first, behind its siblings.
        if ( tabMode == eTab.Daiya )
        {
            return;
        }

        if ( tabMode != eTab.None )
        {
            PlaySelectSe();
        }

        tabMode = eTab.Daiya;

        if ( plateObjEvent != null )
        {
            plateObjEvent.transform.SetSiblingIndex( 0 );
        }
    }

    /**
     * ショップメニュー・タブのイベントを押した
     */
    public void OnTabPushEvent()
    {
        if ( tabMode == eTab.Event )
        {
            return;
        }

        if ( tabMode != eTab.None )
        {
            PlaySelectSe();
        }

        tabMode = eTab.Event;

        if ( plateObjDaiya != null )
        {
            plateObjDaiya.transform.SetSiblingIndex( 0 );
        }
    }

    /**
     * セールプレートの表示切替
     */
    public void SetSaleObjActive( int set_id, bool set_active, string set_text = "")
    {
        // set_id picks one sale plate and its label: 0 for diamonds, 1 for items, 2 for events.
        // Any other id changes nothing.
        if ( set_id == 0 )
        {
            if ( saleObjDaiya != null )
            {
                saleObjDaiya.SetActive( set_active );
            }
            if ( saleTextDaiya != null )
            {
                saleTextDaiya.text = set_text;
            }
        }
        if ( set_id == 1 )
        {
            if ( saleObjItem != null )
            {
                saleObjItem.SetActive( set_active );
            }
            if ( saleTextItem != null )
            {
                saleTextItem.text = set_text;
            }
        }
        if ( set_id == 2 )
        {
            if ( saleObjEvent != null )
            {
                saleObjEvent.SetActive( set_active );
            }
            if ( saleTextEvent != null )
            {
                saleTextEvent.text = set_text;
            }
        }
    }

    /**
     * いくらの商品を買うのか、年齢のチェックが入っているかを判別
     */
    public void OnCheckAge()
    {
        // A saved age type lower than Adult sends SWITCH_1, and any other sends SWITCH_2. The
        // saved value is written in Notify after the server confirms an age choice.
        if ( cSystem.PrefMgr.SaveData.AgeType < (int)telvarenDefine.eAgeType.Adult )
        {
            TransitionFSM("SWITCH_1");
        }
        else
        {
            TransitionFSM("SWITCH_2");
        }
    }

    public void OnOpenAgeCheckPopup()
    {
        // The canvas order stays lowered while the age popup is open. The popup's OK callback,
        // OnPushAgeCheckButtonAfter, or the AgeCheck case of the back button puts it back to 1999.
        subMode = eSubMode.AgeCheck;
        if (pCanvas != null)
        {
            pCanvas.sortingOrder = SORTING_ORDER_CHANGE;
        }
        if (m_PopupAgeObj != null)
        {
            m_PopupAgeObj.SetActive(true);
        }
        if (m_PopupAgeCtrl != null)
        {
            m_PopupAgeCtrl.OnPopupOpenOK(string.Empty, OnPushAgeCheckButtonAfter);
        }
    }

    public void OnPushAgeCheckButton(int age_type)
    {
        // The button index is offset by one to map onto eAgeType, so index 0 becomes enum value 1
        // and the value used by None is never produced here.
        ageType = (telvarenDefine.eAgeType)(age_type + 1);
        if (m_PopupAgeCtrl != null)
        {
            m_PopupAgeCtrl.OnPushButtonCenter();
        }
    }

    public void OnPushAgeCheckButtonAfter()
    {
        if (pCanvas != null)
        {
            pCanvas.sortingOrder = SORTING_ORDER_DEFAULT;
        }
        TransitionFSM("TRANSITION");
    }

    /**
     * 年齢確認ポップアップの出力
     */
    public void OnOpenPopupConfirmation()
    {
        // With no selection (None) no popup opens. Adult and Minor get their own text, and any
        // other type, including Kids, gets the default text in simpler wording.
        if (ageType == telvarenDefine.eAgeType.None)
        {
            return;
        }

        string strText = string.Empty;
        switch (ageType)
        {
            case telvarenDefine.eAgeType.Adult:
                strText = "選択したのは「20歳以上」で\n間違いないでしょうか？\n\n「はい」を押すと、次回以降この確認は\nスキップされます。";
                break;
            case telvarenDefine.eAgeType.Minor:
                strText = "20歳になるまでは、\n保護者の許可が必要になります。\n\nよろしいですか？";
                break;
            default:
                strText = "20さいになるまでは、\nお父さん、お母さんの\nおゆるしがひつようになります。\n\nおゆるしはもらいましたか？";
                break;
        }

        // "いいえ" leads to OnPushAgeCancel, and "はい" leads to OnPushAgeOk, which sends the chosen
        // type to the server.
        CreatePopup_TwinButton("年齢確認", strText, "いいえ", "はい", OnPushAgeCancel, OnPushAgeOk);
    }

    public void OnPushAgeOk()
    {
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }
        // The reply arrives in Notify as ShopAgeVerify, which saves the returned age type, hides
        // the overlay and sends TRANSITION.
        cSystem.ServerMgr.Connect_ShopAgeVerify(this, ageType);
    }

    public void OnPushAgeCancel()
    {
        string strText = string.Empty;
        // Kids and Minor see an explanation popup whose OK sends BACK. Adult and any other type
        // send BACK at once and leave the text empty, so no popup opens.
        switch (ageType)
        {
            case telvarenDefine.eAgeType.Kids:
                strText = "20さいになるまでは、\nお父さん、お母さんの\nおゆるしがひつようになります。";
                break;
            case telvarenDefine.eAgeType.Minor:
                strText = "必ず保護者の\n許可をもらってから購入してください。";
                break;
            case telvarenDefine.eAgeType.Adult:
            default:
                TransitionFSM("BACK");
                break;
        }

        if (!string.IsNullOrEmpty(strText))
        {
            CreatePopup_SingleButton("年齢確認", strText, "OK", OnPushAgeErrorOk);
        }
    }

    public void OnPushAgeErrorOk()
    {
        TransitionFSM("BACK");
    }

    //------------------------------------------------------------

    /**
     * ダイヤリストどり接続開始
     */
    public void ConnectShopDiamondList()
    {
        if ( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }
        // The list is emptied before the request because the ShopDiamondList reply appends to it.
        m_DaiyaShopDataList.Clear();
        cSystem.ServerMgr.Connect_ShopDiamondList(this);
    }

    /**
     * ダイヤショップを開く
     */
    public void OnOpenDaiyaShop()
    {
        cGoogleAnalytics.SetEvent("Shop", "Diamond", string.Empty, 0);
      
        // A vertical normalized position of 1 is the top of a ScrollRect, so the diamond list
        // opens scrolled to its first product.
        subMode = eSubMode.DaiyaShop;
        if ( daiyaScroll != null )
        {
            daiyaScroll.verticalNormalizedPosition = 1.0f;
        }
    }

    /**
     * シグネージが Enable になったとき
     */
    public void OnSignageEnable()
    {
        SignageActive(true);
    }

    /**
     * シグネージが Disable になったとき
     */
    public void OnSignageDisable()
    {
        SignageActive(false);
    }


    /**
     * シグネージの表示切替
     */
    public void SignageActive( bool flg )
    {
        // 課金や返金に関する内容シグネージ内の表示を切り替える
        if ( m_FundSettlementMethod != null )
        {
            // Toggles only the fund-settlement notice, following the signage's enable and disable
            // callbacks.
            m_FundSettlementMethod.SafeSetActivate( flg );
        }
    }

    /**
     * ダイヤショップ状態へ遷移
     */
    public void OnSetState_DaiyaShop()
    {
        subMode = eSubMode.DaiyaShop;
    }

    //------------------------------------------------------------

    /**
     * 各種ボタンを作成する
     */
    public void CreateList()
    {
        // 親オブジェクトやボタンになるオブジェクトがnullである場合は、リストを作成しない
        if ( daiyaOyaObj == null )
        {
            Debug.LogWarning("購入ボタンを設置する親オブジェクトがInspectorで設定されていません。");
            return;
        }
        // A parent object set in the Inspector is required. The plate prefab falls back to a
        // Resources load when none is assigned.
        if ( daiyaScrollItem == null )
        {
            daiyaScrollItem = Resources.Load<GameObject>( "Prefab/UI/ShopButtonPlateDaiya" );
        }

        // リストをクリアする
        ClearList();

        // 補充データが存在しない場合は、リストを作成しない
        if ( m_DaiyaShopDataList == null || m_DaiyaShopDataList.Count <= 0 )
        {
            Debug.LogWarning("課金アイテムの購入内容が設定されていません。");
            return;
        }

        // sortの値でソートする
        m_DaiyaShopDataList.Sort((a, b) => a.sort - b.sort);

        // 補充情報をもとに、並び順を変えたボタンを生成する
        foreach ( ShopData data in m_DaiyaShopDataList )
        {
            // Prefabをもとに補充ボタンを生成する
            var newObject = GameObject.Instantiate(daiyaScrollItem) as GameObject;
            // Plates are created in ascending sort order because the list was sorted in place with
            // a.sort - b.sort; for example, sorts 3, 1, 2 are created as 1, 2, 3. An entry whose
            // instantiate fails is skipped.
            if ( newObject == null )
            {
                continue;
            }

            // 生成したボタンと補充データを保存する
            var control = newObject.GetComponent<cShopPlate>();
            // A plate without cShopPlate is still parented and shown, but it gets no data and no
            // link back to this controller.
            if ( control != null )
            {
                control.SetData(data);
                control.SetShopController(this);
            }

            // 作成した補充ボタンを独自のサポートリストに追加し、位置や表示の調整を行う
            newObject.SafeSetParent( daiyaOyaObj );
            newObject.transform.localScale = Vector3.one;
            newObject.SetActive(true);
        }
    }

    //-------------------------------------------------------

    /**
     * リストのオブジェクトを消去する
     */
    public void ClearList()
    {
        if ( daiyaOyaObj == null )
        {
            return;
        }

        // Removes every plate under the diamond parent. It runs before CreateList rebuilds and
        // when the store product list request fails.
        foreach (Transform child in daiyaOyaObj.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    //------------------------------------------------------------

    /**
     * ダイヤ・アイテムショップのプレートを押した
     */
    public void OnShopPlateButton( GameObject plate, ShopData get_data)
    {
        Debug.Log("SceneShop OnShopPlateButton");
      
        // The tapped plate is kept so that OnItemKounyuConnectSuccess can lower its remaining
        // count after the server confirms an item purchase.
        nowKounyuShopPlate = plate;

        if ( get_data != null )
        {
            nowKounyuShopData = get_data;

            // Diamond products go ahead only from the idle diamond shop. Switching to
            // DaiyaShopBuyConnect makes further taps do nothing until the result popup sets
            // DaiyaShop again.
            if ( nowKounyuShopData.type == ITEM_TYPE_DAIYA )
            {
                if ( subMode == eSubMode.DaiyaShop )
                {
                    subMode = eSubMode.DaiyaShopBuyConnect;
                    
                    TransitionFSM( "SWITCH_1" );    // ダイヤ購入時の確認画面
                }
            }
            else
            if ( nowKounyuShopData.type == ITEM_TYPE_ITEM )
            {
                // 【ショップ】アイテムの購入最大数を購入してしまう不具合対応
                int daiyaKounyuCount = ( cSystem.PrefMgr.UserData.Daiya / nowKounyuShopData.price );
                // The affordable quantity uses integer division of owned diamonds by unit price:
                // 25 diamonds at price 10 gives 2, and at price 30 gives 0, which opens the
                // shortage popup.
                kounyuCountMax = daiyaKounyuCount;

                if ( subMode == eSubMode.ItemShop )
                {
                    if ( kounyuCountMax <= 0 )
                    {
                        //ダイヤ不足のポップアップを表示
                        if ( m_DaiyaShortagePopup != null
                        &&   m_DaiyaBuyButton != null )
                        {
                            // The shortage popup's left button marks pDaiyaBuy = 1 and sends
                            // SWITCH_2 before closing. Its right button only closes it. The
                            // separate buy button simply triggers the left button.
                            m_DaiyaShortagePopup.SafeSetActivate( true );
                            m_DaiyaShortagePopup.AttachObserver( this );
                            m_DaiyaShortagePopup.UniqueID = 0;
                            m_DaiyaShortagePopup.SetEventClickedClose( cPopup.eButtonType.Left, new UnityAction[]{
                                () =>
                                {
                                    pDaiyaBuy = 1;
                                    TransitionFSM( "SWITCH_2" );    // 所有ダイヤ不足のポップアップ
                                    m_DaiyaShortagePopup.SafeSetActivate( false );
                                }
                            } );
                            m_DaiyaShortagePopup.SetEventClickedClose( cPopup.eButtonType.Right, new UnityAction[]{
                                () =>
                                {
                                    m_DaiyaShortagePopup.SafeSetActivate( false );
                                },
                            } );
                            m_DaiyaBuyButton.onClick.AddListener(() => {
                                m_DaiyaShortagePopup.OnClick_LeftButton();
                            });
                            m_DaiyaShortagePopup.Open();
                        }
                    }
                    else
                    {
                        // With at least one affordable unit, the flow moves to the quantity step,
                        // where the count buttons and the hold handling in Update are active.
                        subMode = eSubMode.ItemCountChange;
                        TransitionFSM( "SWITCH_1" );    // ダイヤの不足がなければ、そのまま購入処理へいかせる
                    }
                }
            }
            else
            if ( nowKounyuShopData.type == ITEM_TYPE_SENSHUWAKU || // 選手枠購入
                 nowKounyuShopData.type == ITEM_TYPE_MANAGERWAKU || // マネージャー枠購入
                 nowKounyuShopData.type == ITEM_TYPE_PROWAKU ) // 【ショップ】プロ選手枠の購入を足す
            {
                // 選手枠追加の確認ポップアップを表示
                if ( pWakuTuikaPopupCtrl != null )
                {
                    // 【ショップ】選手枠、マネージャー枠の上限を90以下に制限する
                    int cardlimit = 0;
                    // Label and current maximum for the chosen slot type. The defaults stay for a
                    // type that matches none of the three branches.
                    string typeMoji = "選手";

                    if ( nowKounyuShopData.type == ITEM_TYPE_SENSHUWAKU )
                    {
                        typeMoji = "選手";
                        cardlimit = cGlobalData.cardcharactor_max;
                    }
                    else
                    if ( nowKounyuShopData.type == ITEM_TYPE_MANAGERWAKU )
                    {
                        typeMoji = "マネージャー";
                        cardlimit = cGlobalData.cardmanager_max;
                    }
                    else
                    // 【ショップ】プロ選手枠の購入を足す
                    if ( nowKounyuShopData.type == ITEM_TYPE_PROWAKU )
                    {
                        typeMoji = "プロ選手";
                        cardlimit = cGlobalData.cardpro_max;
                    }

                    // At 90 or more the popup only says the slots cannot grow, and its OK runs
                    // WakuAddClose. No FSM event is sent in this branch.
                    if ( cardlimit >= 90 )
                    {
                        pWakuTuikaPopupCtrl.SetPopupText2("");
                        pWakuTuikaPopupCtrl.SetPopupText3("所持" + typeMoji + "枠はこれ以上拡張できません");
                        pWakuTuikaPopupCtrl.SetPopupText4("");
                        pWakuTuikaPopupCtrl.OnPopupOpenOK("所持" + typeMoji + "枠拡張", WakuAddClose);
                    }
                    else
                    // 【ショップ】枠追加購入時にダイヤが足りない時のエラーポップアップを追加
                    if ( cSystem.PrefMgr.UserData.Daiya <= 0 )
                    {
                        //ダイヤ不足のポップアップを表示
                        if ( m_DaiyaShortagePopup != null
                        &&   m_DaiyaBuyButton != null )
                        {
                            // The same shortage popup and handlers as the item branch, shown when
                            // the player holds no diamonds at all. A single diamond is enough
                            // here, because a successful extension subtracts one.
                            m_DaiyaShortagePopup.SafeSetActivate( true );
                            m_DaiyaShortagePopup.AttachObserver( this );
                            m_DaiyaShortagePopup.UniqueID = 0;
                            m_DaiyaShortagePopup.SetEventClickedClose( cPopup.eButtonType.Left, new UnityAction[]{
                                () =>
                                {
                                    pDaiyaBuy = 1;
                                    TransitionFSM( "SWITCH_2" );    // 所有ダイヤ不足のポップアップ
                                    m_DaiyaShortagePopup.SafeSetActivate( false );
                                }
                            } );
                            m_DaiyaShortagePopup.SetEventClickedClose( cPopup.eButtonType.Right, new UnityAction[]{
                                () =>
                                {
                                    m_DaiyaShortagePopup.SafeSetActivate( false );
                                },
                            } );
                            m_DaiyaBuyButton.onClick.AddListener(() => {
                                m_DaiyaShortagePopup.OnClick_LeftButton();
                            });
                            m_DaiyaShortagePopup.Open();
                        }
                    }
                    else
                    {
                        // 【ガチャ】文言修正
                        pWakuTuikaPopupCtrl.SetPopupText2("ダイヤ1個で所持" + typeMoji + "枠を<color=#ff0000>3</color>拡張できます");
                        // Each extension costs one diamond and adds 3 slots. A current maximum of
                        // 87 is still allowed and shows 87 → 90, after which the 90 cap blocks
                        // further extensions. OK runs WakuAddPlay and cancel runs WakuAddClose.
                        pWakuTuikaPopupCtrl.SetPopupText3("所持" + typeMoji + "枠：" + cardlimit + " → <color=#ff0000>" + (cardlimit+3) + "</color>");
                        pWakuTuikaPopupCtrl.SetPopupText4("所持ダイヤ：" + cSystem.PrefMgr.UserData.Daiya + " 個");

                        pWakuTuikaPopupCtrl.OnPopupOpenOKCancel( "所持" + typeMoji + "枠拡張", WakuAddClose, WakuAddPlay );

                        TransitionFSM( "SWITCH_4" );    // 選手枠追加確認
                    }
                }
            }
        }
    }

    /**
     * 所持枠が追加された場合のキャパシティーアップ呼ぶ
     */
    public void WakuAddPlay()
    {
        // Maps the selected slot type onto the server's capacity code, defaulting to Player. The
        // reply arrives in Notify as CapacityExtend and goes to OnCapacityAddSuccess.
        cServerConnectManager.eCapacityExtendCode type = cServerConnectManager.eCapacityExtendCode.Player;
        if ( nowKounyuShopData.type == ITEM_TYPE_SENSHUWAKU )
        {
            type = cServerConnectManager.eCapacityExtendCode.Player;
        }
        else
        if ( nowKounyuShopData.type == ITEM_TYPE_MANAGERWAKU )
        {
            type = cServerConnectManager.eCapacityExtendCode.Manager;
        }
        else
        if ( nowKounyuShopData.type == ITEM_TYPE_PROWAKU )  // 【ショップ】プロ選手枠の購入を足す
        {
            type = cServerConnectManager.eCapacityExtendCode.ProPlayer;
        }
        if ( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }
        cSystem.ServerMgr.Connect_CapacityExtend(this, type);
    }

    /**
     * 所持追加をしない場合ポップアップを閉じる
     */
    public void WakuAddClose()
    {
        TransitionFSM("BACK");
    }

    /**
     * 所持枠が追加された場合のキャパシティーアップ呼ぶ
     */
    public void OnCapacityAddSuccess()
    {
        if ( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        if ( pWakuTuikaOkPopupCtrl != null )
        {
            // Updates local state without reading the reply: the matching maximum rises by 3, one
            // diamond is subtracted and the header is refreshed through InitShop. All of this
            // happens only when the OK popup can be found.
            int cardlimit = 0;
            string typeMoji = "選手";
            if ( nowKounyuShopData.type == ITEM_TYPE_SENSHUWAKU )
            {
                typeMoji = "選手";
                cardlimit = cGlobalData.cardcharactor_max;
                cGlobalData.cardcharactor_max = cardlimit+3;
            }
            else
            if ( nowKounyuShopData.type == ITEM_TYPE_MANAGERWAKU )
            {
                typeMoji = "マネージャー";
                cardlimit = cGlobalData.cardmanager_max;
                cGlobalData.cardmanager_max = cardlimit+3;
            }
            else
            // 【ショップ】プロ選手枠の購入を足す
            if ( nowKounyuShopData.type == ITEM_TYPE_PROWAKU )
            {
                typeMoji = "プロ選手";
                cardlimit = cGlobalData.cardpro_max;
                cGlobalData.cardpro_max = cardlimit+3;
            }
            cSystem.PrefMgr.UserData.AddDaiya( -1 );

            pWakuTuikaOkPopupCtrl.SetPopupText2("所持" + typeMoji + "を拡張しました");
            pWakuTuikaOkPopupCtrl.SetPopupText3("枠：" + cardlimit + " → <color=#ff0000>" + (cardlimit+3) + "</color>");
            pWakuTuikaOkPopupCtrl.OnPopupOpenOK("所持" + typeMoji + "枠拡張", WakuAddClose);

            if ( pSceneLobby != null && pSceneLobby.pHeaderUi != null )
            {
                pSceneLobby.pHeaderUi.InitShop();
            }
        }
    }

    /**
     * エラーが出た場合キャパシティーポップアップを閉じる
     */
    public void OnCapacityAddError()
    {
        if ( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }
        TransitionFSM("BACK");
    }

    //------------------------------------------------------------

    /**
     * ダイヤの販売開始
     */
    public void OnDaiyaKounyuConnect()
    {
        // While the purchase manager reports a purchase in progress, a new one is refused with a
        // notice whose OK sends BACK.
        if ( cSystem.PurchaseMgr.IsPurchase )
        {
            CreatePopup_SingleButton( "確認", "購入処理中です。\nしばらくしても購入出来ない場合、\nアプリを再起動して下さい。", "OK", new UnityAction( () =>
            {
                TransitionFSM("BACK");
            } ) );
            return;
        }

        if ( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }

        // Without a selected product no reservation is sent, and a notice whose OK sends BACK is
        // shown instead.
        if ( nowKounyuShopData == null )
        {
            CreatePopup_SingleButton( "確認", "購入情報の取得に失敗しました!\nしばらくしてから再度お試しください。", "OK", new UnityAction( () =>
            {
                TransitionFSM("BACK");
            } ) );
            return;
        }
        // Reserves an order for the product. Notify's ShopDiamondReserve case reads the order id
        // and starts the store purchase, and server error 1100 on this request gets its own popup
        // there.
        cSystem.ServerMgr.Connect_ShopDiamondReserve( this, nowKounyuShopData.product_id, null );
    }

    /**
     * ダイヤ販売結果
     */
    public void OnDaiyaKounyuResult()
    {
        if ( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        // There are three outcomes. Success with no receipt stored for m_OrderID shows the count
        // bought. A receipt still stored under m_OrderID shows the sending-failed text. Anything
        // else is a plain failure. The success callback saves a receipt under m_OrderID before
        // this runs, so the success text appears only if that receipt is gone by then.
        string addMoji = "";
        if ( m_IsSuccess == true
        &&   cSystem.PrefMgr.ReceiptData.GetReceiptInfo( m_OrderID ) == null )
        {
            if ( nowKounyuShopData != null )
            {
                addMoji = "ダイヤを" + nowKounyuShopData.count.ToString() + "個、購入しました!";
            }
            else
            {
                addMoji = "ダイヤを購入しました!";
            }
        }
        else
        if ( cSystem.PrefMgr.ReceiptData.GetReceiptInfo( m_OrderID ) != null )
        {
            addMoji = "購入情報の送信に失敗しました!\nアプリを再起動しても反映されない場合、\nお手数をおかけ致しますが、\n「お問い合わせ」からご連絡下さい。";
        }
        else
        {
            addMoji = "ダイヤの購入に失敗しました!\nしばらくしてから再度お試しください。";
        }

        // OK returns to DaiyaShop and sends BACK, so diamond plates accept taps again.
        CreatePopup_SingleButton( "確認", addMoji, "OK", new UnityAction( () =>
        {
            subMode = eSubMode.DaiyaShop;
            TransitionFSM("BACK");
        } ) );
    }

    //------------------------------------------------------------

    /**
     * アイテムショップを開く
     */
    public void OnOpenItemShop()
    {
        cGoogleAnalytics.SetEvent("Shop", "Item", string.Empty, 0);

        // Opens the item list scrolled to the top and records an Item analytics event. Setting
        // ItemShop lets item plates start a purchase.
        subMode = eSubMode.ItemShop;
        if ( itemScroll != null )
        {
            itemScroll.verticalNormalizedPosition = 1.0f;
        }
    }

    /**
     * アイテムの購入個数
     */
    public void OnItemCount()
    {
        // Resets the counter to 1 and clears the hold state. The maximum of 1 set here is replaced
        // below once a product is selected.
        kounyuCount = 1;
        countTouchFlg = 0;
        countTouchTime = 0;

        kounyuCountMax = 1;

        if ( itemCountObj != null )
        {
            itemCountObj.SetActive(true);
        }

        if ( itemCountPopupCtrl != null )
        {
            // ポップアップに情報を送信
            itemCountPopupCtrl.OnPopupOpenOKCancel( "" , OnItemKounyuClose, OnItemKounyu );

            itemCountPopupCtrl.SetIconActive(true);

            if ( nowKounyuShopData != null )
            {
                itemCountPopupCtrl.SetIconName( nowKounyuShopData.name );

                cServerConnectManager.cMasterItemInfo item = cSystem.DatabaseMgr.GetItem(nowKounyuShopData.itemId);
                if (item != null && item.icon_resource != null)
                {
                    itemCountPopupCtrl.SetIconItem((telvarenDefine.cAssetBundleInfo)item.icon_resource.AssetBundleInfo);
                }

                // Wraps the description: while more than 15 characters remain, it cuts at the
                // first newline found after index 0, otherwise after 15 characters. A 32-character
                // text with no newline becomes 15, newline, 15, newline, 2. Prefixing "" turns a
                // null description into an empty string.
                string setumei = "" + nowKounyuShopData.setumei;
                StringBuilder sb = new StringBuilder();
                int pos;
                while ( setumei.Length > 15 )
                {
                    pos = setumei.IndexOf("\n");
                    if ( pos > 0 )
                    {
                        sb.Append( setumei.Substring( 0, pos ) );
                        setumei = setumei.Substring( pos + 1 );
                        sb.Append("\n");
                    }
                    else
                    {
                        sb.Append( setumei.Substring( 0, 15 ) );
                        setumei = setumei.Substring(15);
                        sb.Append("\n");
                    }
                }
                sb.Append( setumei );

                itemCountPopupCtrl.SetGetText( sb.ToString() );

                // The maximum is the smaller of the affordable count and the room left for this
                // item. With 50 diamonds at price 10 the affordable count is 5; with count 10 and
                // 985 owned the room is 1000 - 10 - 985 = 5; a limit of 3 lowers the room to 3, so
                // the maximum becomes 3.
                int maxCount = ( cSystem.PrefMgr.UserData.Daiya / nowKounyuShopData.price );
                kounyuCountMax = maxCount;

                int itemAddCount = 1000 - nowKounyuShopData.count - cGlobalData.itemData.GetItemCount(nowKounyuShopData.itemId);

                if ( itemAddCount > nowKounyuShopData.limit
                &&   nowKounyuShopData.limit >= 0 )
                {
                    itemAddCount = nowKounyuShopData.limit;
                }

                if ( itemAddCount < maxCount )
                {
                    kounyuCountMax = itemAddCount;
                }
                
                UpdateItemCount();

                if ( itemKounyuButton != null )
                {
                    // A maximum of zero or less disables the buy button, while the counter still
                    // shows 1.
                    if ( kounyuCountMax <= 0 )
                    {
                        itemKounyuButton.OnSetUseFlg(false);
                    }
                    else
                    {
                        itemKounyuButton.OnSetUseFlg(true);
                    }
                }
            }
        }
    }
    
    /**
     * アイテム購入確定(個数ポップアップ)
     */
    public void OnItemKounyu()
    {
        // The overlay goes up before GOTO, and OnItemKounyuConnectSuccess takes it down after the
        // server confirms the purchase.
        if ( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }
        TransitionFSM( "GOTO" );
    }

    /**
     * 個数調整ボタン 減
     */
    public void OnItemCountSubTouch()
    {
        if ( countTouchFlg != 0 )
        {
            return;
        }
        // Ignored while a hold is already active. The direction is recorded before the bound
        // check, so pressing at 1 still counts as held until OnItemCountRelease.
        countTouchFlg = -1;
        if ( kounyuCount <= 1 )
        {
            return;
        }
        kounyuCount--;
        PlaySelectSe();
        UpdateItemCount();
    }

    /**
     * 個数調整ボタン 増
     */
    public void OnItemCountAddTouch()
    {
        if ( countTouchFlg != 0 )
        {
            return;
        }
        // Adding stops at 999 or at kounyuCountMax. As with subtract, the hold direction is set
        // first, so Update keeps timing even when no step is possible.
        countTouchFlg = 1;
        if ( kounyuCount >= 999 )
        {
            return;
        }
        if ( kounyuCount >= kounyuCountMax )
        {
            return;
        }
        kounyuCount++;
        PlaySelectSe();
        UpdateItemCount();
    }

    /**
     * 個数情報を更新
     */
    public void UpdateItemCount()
    {
        if ( itemCountPopupCtrl != null && nowKounyuShopData != null )
        {
            // Shows the count and its total price; for example, 3 at price 10 shows 30.
            itemCountPopupCtrl.SetPopupText2( "" + kounyuCount );
            itemCountPopupCtrl.SetPopupText3( "" + (kounyuCount * nowKounyuShopData.price) );
        }

        // Add is disabled at 999 or at the computed maximum, otherwise enabled. Subtract is
        // disabled at 1 or below.
        if ( kounyuCount >= 999 )
        {
            if ( itemCountAddButton != null )
            {
                itemCountAddButton.interactable = false;
            }
        }
        else
        {
            if ( kounyuCount >= kounyuCountMax )
            {
                if ( itemCountAddButton != null )
                {
                    itemCountAddButton.interactable = false;
                }
            }
            else
            {
                if ( itemCountAddButton != null )
                {
                    itemCountAddButton.interactable = true;
                }
            }
        }

        if ( kounyuCount <= 1 )
        {
            if ( itemCountSubButton != null )
            {
                itemCountSubButton.interactable = false;
            }
        }
        else
        {
            if ( itemCountSubButton != null )
            {
                itemCountSubButton.interactable = true;
            }
        }
    }

    /**
     * 個数調整ボタン 離した
     */
    public void OnItemCountRelease()
    {
        // Ends a hold and resets the timer, so the next press waits another 20 frames before
        // repeating.
        if( countTouchFlg != 0 )
        {
            countTouchFlg = 0;
            countTouchTime = 0;
        }
    }

    /**
     * 接続
     */
    public void OnItemKounyuConnect()
    {
        // Sends the product's shohinId with the chosen quantity. The reply returns through Notify
        // as ShopPurchase.
        cSystem.ServerMgr.Connect_ShopPurchase( this, nowKounyuShopData.shohinId, kounyuCount );
    }
    
    /**
     * アイテム購入接続成功
     */
    public void OnItemKounyuConnectSuccess()
    {
        // Adds the bought quantity to the local item count and lowers the tapped plate's remaining
        // limit. nowKounyuShopPlate has to be the plate that started this purchase and carry
        // cShopPlate.
        cGlobalData.itemData.AddItemCount( nowKounyuShopData.itemId, kounyuCount );

        nowKounyuShopPlate.GetComponent<cShopPlate>().SubLimit( kounyuCount );

        if ( cSystem.SceneCtrl.Scene != null )
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        TransitionFSM("TRANSITION");
    }

    /**
     * アイテム販売結果
     */
    public void OnItemKounyuResult()
    {
        if ( itemKounyuPopupObj != null )
        {
            itemKounyuPopupObj.SetActive(true);
        }

        if ( itemKounyuPopupCtrl != null )
        {
            // ポップアップに情報を送信
            itemKounyuPopupCtrl.OnPopupOpenOK( "" , OnItemKounyuClose );

            if ( itemKounyuPopupCtrl != null )
            {
                itemKounyuPopupCtrl.SetIconActive(true);

                itemKounyuPopupCtrl.SetPopupText2( "" + kounyuCount );

                if ( nowKounyuShopData != null )
                {
                    itemKounyuPopupCtrl.SetIconName( nowKounyuShopData.name );

                    cServerConnectManager.cMasterItemInfo item = cSystem.DatabaseMgr.GetItem(nowKounyuShopData.itemId);
                    if (item != null && item.icon_resource != null) {
                        itemKounyuPopupCtrl.SetIconItem((telvarenDefine.cAssetBundleInfo)item.icon_resource.AssetBundleInfo);
                    }

                    // The cost, quantity × price, is subtracted locally only here; for example, 3
                    // × 10 removes 30. It happens only when the popup controller and the selected
                    // product both exist.
                    cSystem.PrefMgr.UserData.AddDaiya( kounyuCount * nowKounyuShopData.price * -1 );
                }
            }
        }
    }

    /**
     * アイテム購入ポップアップを閉じる
     */
    public void OnItemKounyuClose()
    {
        // Shared by the count popup's cancel and the result popup's OK. Returning to ItemShop lets
        // item plates accept taps again.
        subMode = eSubMode.ItemShop;
        if ( itemKounyuPopupObj != null )
        {
            itemKounyuPopupObj.SetActive(false);
        }
        TransitionFSM("BACK");
    }

    //------------------------------------------------------------

    /**
     * 所持ダイヤ確認ポップアップを開く
     */
    public void OnOpenShojiDaiyaPopup()
    {
        // Opens only from the idle diamond shop. The total comes from UserData.Daiya, and the paid
        // and free parts come from the last diamond list reply or stone decision. Entering
        // ShojiDaiya blocks plate taps until ShojiDaiyaPopupClose sets DaiyaShop.
        if ( subMode != eSubMode.DaiyaShop )
        {
            return;
        }

        if ( popupShojiDaiyaObj != null )
        {
            popupShojiDaiyaObj.SetActive( true );
            // ポップアップに情報を送信

            if ( popupShojiDaiyaCtrl != null )
            {
                popupShojiDaiyaCtrl.OnPopupOpenOK( "" , ShojiDaiyaPopupClose );

                string addMoji =  "合計所持ダイヤ数：" + cSystem.PrefMgr.UserData.Daiya + "個";
                addMoji +=  "\n購入　　：" + m_UserCashDaiya + "個";
                addMoji += "\n無料配布：" + m_UserFreeDaiya + "個";
                popupShojiDaiyaCtrl.SetPopupText2( addMoji );

                addMoji = "";
                addMoji += "※ダイヤは「購入分」から優先的に消費されます。\n";
                addMoji += "※おまけ分のダイヤは「無料配布分」となります。";
                popupShojiDaiyaCtrl.SetPopupText3( addMoji );
                popupShojiDaiyaCtrl.SetLineSpacing3( 1.0f );

            }
            subMode = eSubMode.ShojiDaiya;
        }
    }

    /**
     * 所持ダイヤポップアップが閉じるボタンを押した
     */
    public void ShojiDaiyaPopupClose()
    {
        subMode = eSubMode.DaiyaShop;
    }

    //------------------------------------------------------------

    /**
     * 取引法画面に遷移
     */
    public void OnGoTorihikiHou()
    {
        // 特定商取引法の表示用のWebViewを起動する
        if (webviewCtr != null)
        {
            // webviewの表示サイズを指定
            float offsetx = 0;
            // Margins are computed in screen pixels from a 720 × 340 box offset 40 units
            // vertically, scaled by the canvas scale around the screen centre. With scale 1 on a
            // 1280 × 720 screen: left 640 - 360 = 280, right 280, top 360 - 210 = 150, bottom 360
            // - 130 = 230.
            float offsety = 40;

            float backgroundWidth = 720;
            float backgroundHeigh = 340;

            float centerX = Screen.width / 2f;
            float centerY = Screen.height / 2f;
            
            float left  = centerX + (offsetx - backgroundWidth/2) * cCanvasSystem.GetCanvasScale();
            float right = centerX + (-offsetx - backgroundWidth/2) * cCanvasSystem.GetCanvasScale();
            float top   = centerY + (-offsety - backgroundHeigh/2) * cCanvasSystem.GetCanvasScale();
            float botom = centerY + (offsety - backgroundHeigh/2) * cCanvasSystem.GetCanvasScale();

            webviewCtr.Margins = new Rect(left, top, right, botom);

            // 特定商取引法表示用WebViewのオブジェクトを表示
            if (webviewBaseObj != null)
            {
                webviewBaseObj.SetActive(true);
            }
            if (webviewPopupObj != null)
            {
                webviewPopupObj.SetActive(true);
            }

            // WebViewオブジェクトの表示後、WebViewを生成
            if (webviewPopupCtrl != null)
            {
                // The web view itself is shown later by Update, once this popup reports that its
                // open has finished.
                webviewPopupCtrl.OnPopupOpenOK("特定商取引・資金決済法について", OnPushTorihikihouBackButton);
            }
        }
        
        // SWITCH_2 is sent and the open button hidden even when no web view controller is
        // assigned.
        TransitionFSM("SWITCH_2");
        
        if (tokuteiOpenButton != null)
        {
            tokuteiOpenButton.SetActive(false);
        }
    }

    /**
     * 特定商取引表示を閉じる
     */
    public void OnPushTorihikihouBackButton()
    {
        // Undoes OnGoTorihikiHou: it hides both objects, closes the web view, shows the open
        // button again, then returns to DaiyaShop and sends GOTO.
        if (webviewBaseObj != null)
        {
            webviewBaseObj.SetActive(false);
        }
        
        if (webviewPopupObj != null)
        {
            webviewPopupObj.SetActive(false);
        }
        
        // WebViewを閉じる
        if (webviewCtr != null)
        {
            webviewCtr.Close();
        }

        if (tokuteiOpenButton != null)
        {
            tokuteiOpenButton.SetActive(true);
        }

        subMode = eSubMode.DaiyaShop;
        TransitionFSM("GOTO");
    }

    //------------------------------------------------------------

    /**
     * プラグインのCallback
     */
    public override bool Notify(cMonoBehaviourEx subject)
    {
        //--------------------
        // プラグインのCallBack

        if ( subject && subject.SubjectData != null )
        {
            // Store plugin events, with each SubjectData entry handled in order. A normal purchase
            // runs reserve, Purchase, PurchaseSucceeded, receipt save, stone decision and then
            // OnDaiyaKounyuResult. A failure with response 7 instead triggers a restore,
            // RestoreFinished consumes the product, and ConsumePurchaseSucceeded starts Purchase
            // again with the same order id.
            if ( subject is cPurchaseManager )
            {
                for ( int i = 0; i < subject.SubjectData.Count(); i++ )
                {
                    switch (subject.SubjectData[i].Command)
                    {
                        case telvarenDefine.eSendType.PurchaseSucceeded:        // 課金成功
                            {
                                string receipt = "receipt dummy";
                                string signature = "signature dummy";
                                // The preset strings stay unless the first argument is a Prime31
                                // GooglePurchase, in which case its original JSON and signature
                                // are stored.
                                Prime31.GooglePurchase purchase = subject.SubjectData[i].Argument[0] as Prime31.GooglePurchase;
                                if (purchase != null)
                                {
                                    receipt = purchase.originalJson;
                                    signature = purchase.signature;
                                }
                                // The receipt is saved under m_OrderID before anything else, so
                                // OnDaiyaKounyuResult still finds it if a later step fails.
                                cSystem.PrefMgr.ReceiptData.Add(m_OrderID, nowKounyuShopData.product_id, receipt, signature);
                                cSystem.PrefMgr.ReceiptData.Save();
                                m_IsSuccess = true;

                                // 【ポイントサイト対応】購入情報をポイントサイトへ送信
                                Dictionary<string,string> eventValues = new Dictionary<string,string>();
                                // Purchase event for AppsFlyer and Google Analytics, with the
                                // product's price as revenue in JPY and quantity 1.
                                eventValues.Add("af_currency", "JPY");
                                eventValues.Add("af_revenue", nowKounyuShopData.price.ToString());
                                eventValues.Add("af_quantity", "1");
                                eventValues.Add("af_content_id", nowKounyuShopData.product_id);
                                eventValues.Add("af_content_type", nowKounyuShopData.name);
                                AppsFlyer.trackRichEvent("af_purchase", eventValues);
                                cGoogleAnalytics.SetTransaction(nowKounyuShopData.product_id,string.Empty,nowKounyuShopData.price, 0, 0, "JPY");

                                // When the stone decision returns counts, index 0 is paid diamonds
                                // and index 1 is free diamonds, and the header is refreshed. The
                                // result popup runs whether or not counts arrived.
                                cSystem.PrefMgr.Connect_StoneDecide( ( int[] daiya ) => {
                                    if ( daiya != null )
                                    {
                                        m_UserCashDaiya = daiya[0];
                                        m_UserFreeDaiya = daiya[1];

                                        // ヘッダのダイヤの数を更新する
                                        var scene = cSystem.SceneCtrl.GetScene<cSceneLobby>();
                                        if ( scene != null && scene.pHeaderUi != null )
                                        {
                                            scene.pHeaderUi.UpdateDaiya();
                                        }
                                    }
                                    OnDaiyaKounyuResult();
                                }, false );
                            }
                            Debug.Log("[Info] 課金成功 (And/iOS)");
                            break;

                        case telvarenDefine.eSendType.PurchaseFailed:        // 課金失敗
                            {
                                // The second argument is the store response code. 7, marked in the
                                // code as already purchased, leads to a restore. Any other code
                                // shows the failure result.
                                int response = (int)subject.SubjectData[i].Argument[1];
                                if (response == 7) { // 購入済みエラーコード
                                    // 購入情報をGooglePlayからGETする
                                    Debug.Log("[Info] 課金失敗 (And/iOS) : => 購入情報を取得する為、リストアする");
                                    cSystem.PurchaseMgr.Restore(this, new string[] { nowKounyuShopData.product_id });
                                }
                                else
                                {
                                    m_ErrorMessage = subject.SubjectData[i].Argument[0] as string;
                                    Debug.Log("[Info] 課金失敗 (And/iOS) : " + m_ErrorMessage + " response:" + response);
                                    m_IsSuccess = false;
                                    OnDaiyaKounyuResult();
                                }
                            }
                            break;

                        case telvarenDefine.eSendType.BillingSupported:     // 購入制限成功
                            Debug.Log("[Info] 購入制限成功 (And/iOS)");
                            break;

                        case telvarenDefine.eSendType.BillingNotSupported:  // 購入制限失敗
                            Debug.Log("[Info] 購入制限失敗 (And/iOS)");
                            break;

                        case telvarenDefine.eSendType.ConsumePurchaseSucceeded: // 消費通知成功(And)
                            Debug.Log("[Info] 消費通知成功 (And)");

                            // After consumption the purchase is tried again with the existing
                            // order id. An empty id hides the overlay and shows a failure notice
                            // whose OK sends BACK.
                            if ( !string.IsNullOrEmpty( m_OrderID ) )
                            {
                                // 課金の購入を開始
                                Debug.Log("[Info] 課金購入準備 OrderID:" + m_OrderID + " ProductCode:" + nowKounyuShopData.product_id );
                                cSystem.PurchaseMgr.Purchase(this, nowKounyuShopData.product_id, m_OrderID);
                            }
                            else
                            {
                                if ( cSystem.SceneCtrl.Scene != null )
                                {
                                    cSystem.SceneCtrl.Scene.InvisibleConnect();
                                }
                                CreatePopup_SingleButton( null, "購入手続きに失敗しました。\nしばらくしてからお試し下さい。", "OK", new UnityAction( () =>
                                {
                                    TransitionFSM("BACK");
                                } ) );
                            }
                            break;

                        case telvarenDefine.eSendType.ConsumePurchaseFailed: // 消費通知失敗(And)
                            m_ErrorMessage = subject.SubjectData[i].Argument[0] as string;
                            Debug.Log("[Info] 消費通知失敗時 (And) : " + m_ErrorMessage );
                            m_IsSuccess = false;
                            OnDaiyaKounyuResult();
                            break;

                        case telvarenDefine.eSendType.RestoreFinished:  // リストア成功(iOS)
                            Debug.Log("[Info] リストア成功 (And/iOS)");

                            // Consumes the restored product. ConsumePurchaseSucceeded then
                            // restarts the purchase.
                            cSystem.PurchaseMgr.ConsumePurchase( this, nowKounyuShopData.product_id );
                            break;

                        case telvarenDefine.eSendType.RestoreFailed:    // リストア失敗(iOS)
                            m_ErrorMessage = subject.SubjectData[i].Argument[0] as string;
                            Debug.Log("[Info] リストア失敗 (And/iOS) : " + m_ErrorMessage );
                            m_IsSuccess = false;
                            OnDaiyaKounyuResult();
                            break;

                        case telvarenDefine.eSendType.ProductListReceived:      // アイテム情報取得成功(iOS)
                            // リスト表示
                            CreateList();
                            {
                                cScene scene = cSystem.SceneCtrl.Scene;
                                if ( scene != null )
                                {
                                    scene.InvisibleConnect();
                                }
                            }
                            {
                                TransitionFSM("TRANSITION");
                            }
                            Debug.Log("[Info] アイテム情報取得成功 (iOS)");
                            break;

                        case telvarenDefine.eSendType.ProductListRequestFailed: // アイテム情報取得失敗(iOS)
                            ClearList();
                            {
                                TransitionFSM("BACK");
                            }
                            Debug.Log("[Info] アイテム情報取得失敗 (iOS)");
                            break;

                        case telvarenDefine.eSendType.TransactionUpdated:       // トランザクション更新(iOS)
                            Debug.Log("[Info] トランザクション更新 (iOS)");
                            break;

                        case telvarenDefine.eSendType.ProductPurchaseAwaitingConfirmation:  // トランザクション更新待機(iOS)
                            Debug.Log("[Info] トランザクション更新待機 (iOS)");
                            break;

                        case telvarenDefine.eSendType.PurchaseCancelled:        // キャンセル(iOS)
                            {
                                // Cancel hides the overlay and sends TRANSITION without showing a
                                // result popup.
                                cScene scene = cSystem.SceneCtrl.Scene;
                                if ( scene != null )
                                {
                                    scene.InvisibleConnect();
                                }
                            }
                            {
                                TransitionFSM("TRANSITION");
                            }
                            Debug.Log("[Info] キャンセル (iOS)");
                            break;

                        case telvarenDefine.eSendType.ReceiptSucceeded:     // レシート成功(And/iOS)
                            Debug.Log("[Info] レシート成功 (And/iOS)");
                            break;

                        case telvarenDefine.eSendType.ReceiptFailed:        // レシート失敗(iOS)
                            Debug.Log("[Info] レシート失敗 (iOS)");
                            break;

                        case telvarenDefine.eSendType.PaymentQueueUpdatedDownloads:     // DL状況(iOS)
                            Debug.Log("[Info] DL状況 (iOS)");
                            break;
                    }
                }
            }
        //--------------------

            if ( subject is cServerConnectManager )
            {
                for (int i = 0; i < subject.SubjectData.Count(); i++)
                {
                    switch (subject.SubjectData[i].Command)
                    {
                        case telvarenDefine.eSendType.ConnectFinished:

                            // ConnectFinished carries the connection type, the response object and
                            // a bool. They are stored in m_ConnectInfo before the dispatch by
                            // type.
                            m_ConnectInfo.Type = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            m_ConnectInfo.Data = subject.SubjectData[i].Argument[1];
                            m_ConnectInfo.IsConnect = (bool)subject.SubjectData[i].Argument[2];
                            switch (m_ConnectInfo.Type)
                            {
                                case cServerConnectManager.eConnectType.ShopDiamondList:
                                {
                                    cServerConnectManager.cReceiveShopDiamondList obj = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveShopDiamondList;
                                    if ( obj != null && obj.results != null )
                                    {
                                        foreach ( var info in obj.results.diamonds )
                                        {
                                            ShopData data = new ShopData();
                                            // Each product's diamond count is paid plus free; for
                                            // example, 100 paid and 10 free shows 110.
                                            data.SetData(info.product_id, info.cash_daiya + info.free_daiya, info.title, info.price, info.sort, info.description, info.image_url);
                                            m_DaiyaShopDataList.Add(data);
                                        }

                                        // 購入したダイヤの内訳を取得
                                        m_UserCashDaiya = obj.results.user_cash_daiya;
                                        m_UserFreeDaiya = obj.results.user_free_daiya;

                                        // The user's total is overwritten with the server's paid +
                                        // free sum, then the lobby header is refreshed.
                                        cSystem.PrefMgr.UserData.Daiya = m_UserCashDaiya + m_UserFreeDaiya;

                                        // ヘッダのダイヤの数を更新する
                                        var sc = cSystem.SceneCtrl.GetScene<cSceneLobby>();
                                        if ( sc != null && sc.pHeaderUi != null )
                                        {
                                            sc.pHeaderUi.UpdateDaiya();
                                        }
                                    }
                                    else
                                    {
                                        Debug.LogWarning("ショップ課金アイテム一覧取得のAPIから情報の取得に失敗しました。");
                                    }
                                    // The list is built and TRANSITION sent even when the reply is
                                    // missing. CreateList then logs a warning and leaves no
                                    // plates.
                                    CreateList();
                                    if ( cSystem.SceneCtrl.Scene != null )
                                    {
                                        cSystem.SceneCtrl.Scene.InvisibleConnect();
                                    }
                                    TransitionFSM("TRANSITION");
                                }
                                break;

                                case cServerConnectManager.eConnectType.ShopAgeVerify:
                                {
                                    cServerConnectManager.cReceiveShopAgeVerify obj = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveShopAgeVerify;
                                    if (obj != null && obj.results != null)
                                    {
                                        cSystem.PrefMgr.SaveData.AgeType = (int)obj.results.age_type;
                                        cSystem.PrefMgr.Save();
                                    }
                                    else
                                    {
                                        Debug.LogWarning("年齢認証登録のAPIから情報の取得に失敗しました。");
                                    }
                                    if (cSystem.SceneCtrl.Scene != null)
                                    {
                                        cSystem.SceneCtrl.Scene.InvisibleConnect();
                                    }
                                    TransitionFSM("TRANSITION");
                                }
                                break;

                                case cServerConnectManager.eConnectType.ShopDiamondReserve:
                                {
                                    cServerConnectManager.cReceiveShopDiamondReserve obj = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveShopDiamondReserve;
                                    // Order state is reset on every reply so that an earlier order
                                    // id is not reused. A purchase starts only with a non-empty id
                                    // that has no stored receipt. Otherwise the overlay is hidden
                                    // and a notice whose OK sends BACK is shown.
                                    m_OrderID = string.Empty;
                                    m_IsSuccess = false;
                                    if (obj != null)
                                    {
                                        m_OrderID = obj.results.order_id;
                                    }
                                    else
                                    {
                                        Debug.LogWarning("PaymentReserveの通信取得に失敗");
                                    }
                                    if (!string.IsNullOrEmpty(m_OrderID) && cSystem.PrefMgr.ReceiptData.GetReceiptInfo(m_OrderID) == null)
                                    {
                                        // 課金の購入を開始
                                        Debug.Log("[Info] 課金購入準備 OrderID:" + m_OrderID + " ProductCode:" + nowKounyuShopData.product_id);
                                        cSystem.PurchaseMgr.Purchase(this, nowKounyuShopData.product_id, m_OrderID);
                                    }
                                    else
                                    {
                                        if (cSystem.SceneCtrl.Scene != null)
                                        {
                                            cSystem.SceneCtrl.Scene.InvisibleConnect();
                                        }
                                        CreatePopup_SingleButton(null, "購入手続きに失敗しました。\nしばらくしてからお試し下さい。", "OK", () =>
                                        {
                                            TransitionFSM("BACK");
                                        });
                                    }
                                }
                                break;

                                case cServerConnectManager.eConnectType.ShopInfo:
                                {
                                    // ShopInfo, UnitList and ItemList are the three steps of the
                                    // chain started in OnShopTopConnectStart.
                                    cServerConnectManager.cReceiveShopInfo obj = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveShopInfo;
                                    OnShopTopConnectSuccess(obj);
                                }
                                break;

                                case cServerConnectManager.eConnectType.ShopPurchase:
                                {
                                    // ShopPurchase and CapacityExtend only mark completion, and
                                    // their response objects are not read.
                                    OnItemKounyuConnectSuccess();
                                }
                                break;

                                case cServerConnectManager.eConnectType.CapacityExtend:
                                {
                                    OnCapacityAddSuccess();
                                }
                                break;

                                case cServerConnectManager.eConnectType.UnitList:
                                {
                                    cServerConnectManager.cReceiveUnitList obj = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUnitList;
                                    OnUnitListGetConnectSuccess(obj);
                                }
                                break;

                                case cServerConnectManager.eConnectType.ItemList:
                                {
                                    cServerConnectManager.cReceiveItemList itemListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveItemList;
                                    ItemListConnectSuccess(itemListData);
                                }
                                break;
                                default:
                                break;
                            }
                        break;

                        case telvarenDefine.eSendType.ConnectError:
                        case telvarenDefine.eSendType.ConnectTimeOut:
                            // Connection errors and time-outs are not handled here. They reach the
                            // connect-error check and base.Notify below.
                            break;

                        case telvarenDefine.eSendType.ServerError:
                        {
                            cServerConnectManager.eConnectType eConnectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                            switch ( eConnectType )
                            {
                                case cServerConnectManager.eConnectType.ShopDiamondReserve:
                                {
                                    // Caption comes from argument 4 and body from argument 1, each
                                    // kept only when it is a string. The error code comes from
                                    // argument 3, and a missing code becomes -1.
                                    string strCaption = subject.SubjectData[i].Argument[4] == null ? null : subject.SubjectData[i].Argument[4] is string ? subject.SubjectData[i].Argument[4] as string : null;
                                    string strBody = subject.SubjectData[i].Argument[1] == null ? null : subject.SubjectData[i].Argument[1] is string ? subject.SubjectData[i].Argument[1] as string : null;
                                    int errorCode = subject.SubjectData[i].Argument[3] == null ? -1 : (int)subject.SubjectData[i].Argument[3];
                                    // Only code 1100 on a reservation is handled here. The overlay
                                    // is hidden, and a popup shows the server text or localized
                                    // defaults. OK clears pending requests, resumes the network
                                    // and sends BACK. Returning false skips the connect-error
                                    // check and base.Notify.
                                    if ( errorCode == 1100 )
                                    {
                                        // スクリーンタッチ停止を解除
                                        if ( cSystem.SceneCtrl.Scene != null )
                                        {
                                            cSystem.SceneCtrl.Scene.InvisibleConnect();
                                        }

                                        cPopup pPopup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
                                        if ( pPopup != null )
                                        {
                                            pPopup.SetEnable( cPopup.eAccessType.Left, false );
                                            pPopup.SetEnable( cPopup.eAccessType.Right, true );
                                            pPopup.SetMessage( cPopup.eAccessType.Caption, !string.IsNullOrEmpty( strCaption ) ? strCaption : cSystem.LocalizeMgr.Localize( "popup_network_error_caption" ) );
                                            pPopup.SetMessage( cPopup.eAccessType.Body, !string.IsNullOrEmpty( strBody ) ? strBody : cSystem.LocalizeMgr.Localize( "popup_network_error_body" ) );
                                            pPopup.SetMessage( cPopup.eAccessType.Right, cSystem.LocalizeMgr.Localize( "button_ok" ) );
                                            pPopup.SetEventClickedClose( cPopup.eButtonType.Right, new UnityAction[]{
                                                () => {
                                                    cSystem.ServerMgr.ClearRequest();
                                                    cSystem.ConnectMgr.PauseNetwork = false;
                                                    if ( pPlayMakerFSM != null )
                                                    {
                                                        pPlayMakerFSM.SendEvent( "BACK" );
                                                    }
                                                }
                                            } );
                                            pPopup.Open();
                                        }

                                        return false;
                                    }
                                }
                                break;
                            }
                        }
                        break;

                        case telvarenDefine.eSendType.MasterUpdate:
                        {
                            // スクリーンタッチ停止を解除
                            if ( cSystem.SceneCtrl.Scene != null )
                            {
                                // A master update only hides the overlay here.
                                cSystem.SceneCtrl.Scene.InvisibleConnect();
                            }
                        }
                        break;
                    }
                }
            }
        }
        
        //--------------------
        // サーバープログラムの Notify

        // サーバに接続できない時などのエラーを現在開いているシーンで処理するかどうか
        if ( telvarenUtility.CheckNotifyConnectError( subject, pPlayMakerFSM ) == false )
        {
            // When the connect-error check returns false, Notify returns false without calling the
            // base class.
            return false;
        }

        return base.Notify(subject);
    }

    /**
     * 戻る
     */
    public void OnPushBackButton()
    {
        switch ( subMode )
        {
            // What back does depends on the step. From the top, pDaiyaBuy is cleared and both this
            // FSM and the lobby's get BACK. From the age check, the canvas order is restored
            // before BACK.
            case eSubMode.Top:
                pDaiyaBuy = 0;
                TransitionFSM("BACK");
                if ( pSceneLobby != null )
                {
                    pSceneLobby.TransitionFSM("BACK");
                }
                break;

            case eSubMode.AgeCheck:
                if (pCanvas != null)
                {
                    pCanvas.sortingOrder = SORTING_ORDER_DEFAULT;
                }
                TransitionFSM("BACK");
                if (pSceneLobby != null)
                {
                    pSceneLobby.TransitionFSM("TRANSITION");
                }
                break;

            case eSubMode.DaiyaShop:
                // pDaiyaBuy 1, set by the shortage popup, sends SWITCH_3 instead of BACK. A value
                // other than 0, 1 or 2 sends nothing to either FSM. pDaiyaBuy is reset to 0 in
                // every case.
                switch ( pDaiyaBuy )
                {
                    case 0:
                        TransitionFSM("BACK");
                        if ( pSceneLobby != null )
                        {
                            pSceneLobby.TransitionFSM("TRANSITION");
                        }
                        break;
                    case 2:
                        TransitionFSM("BACK");
                        if ( pSceneLobby != null )
                        {
                            pSceneLobby.TransitionFSM("TRANSITION");
                        }
                        break;
                    case 1:
                        TransitionFSM("SWITCH_3");
                        if ( pSceneLobby != null )
                        {
                            pSceneLobby.TransitionFSM("TRANSITION");
                        }
                        break;
                }
                pDaiyaBuy = 0;
                break;

            case eSubMode.ItemShop:
                TransitionFSM("BACK");
                if ( pSceneLobby != null )
                {
                    pSceneLobby.TransitionFSM("TRANSITION");
                }
                break;

            // In any other step, only the lobby gets TRANSITION.
            default:
                if ( pSceneLobby != null )
                {
                    pSceneLobby.TransitionFSM("TRANSITION");
                }
                break;
        }
    }


    /**
     * 1ボタンのダイアログを生成する
     */
    public cPopup CreatePopup_SingleButton( string caption, string body, string button, UnityAction action )
    {
        // Returns null when there is no current scene, otherwise whatever
        // CreateGeneralPurposePopup returned. The caption row is hidden for a null or empty
        // caption, the left button is disabled, and the right button carries both the action and
        // the select sound.
        if ( cSystem.SceneCtrl.Scene == null )
        {
            return null;
        }

        var pPopup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
        if ( pPopup )
        {
            // 高さの自動調整
            pPopup.IsManualHeightChange = false;
            // ポップを一律スケーリングで開閉
            pPopup.PopType = cPopup.ePopType.ScaleTV;

            // テキスト
            pPopup.SetEnable( cPopup.eAccessType.Caption, !string.IsNullOrEmpty( caption ) );
            pPopup.SetEnable( cPopup.eAccessType.Body | cPopup.eAccessType.Right, true );
            pPopup.SetEnable( cPopup.eAccessType.Left , false );
            // ボタン
            pPopup.SetMessage( cPopup.eAccessType.Caption, caption );
            pPopup.SetMessage( cPopup.eAccessType.Body, body );
            pPopup.SetMessage( cPopup.eAccessType.Right, button );

            // アクション
            pPopup.SetEventClickedClose( cPopup.eButtonType.Right, new UnityAction[]{ action } );

            // 共通アクション
            pPopup.SetEventClick( cPopup.eButtonType.Right, new UnityAction[]{
                () => PlaySelectSe()
            } );

            // Body size 28 is shared with the two-button popup. Open runs only after all text and
            // handlers are set.
            pPopup.SetBodyFontSize(28);
            pPopup.Open();
        }

        return pPopup;
    }

    /**
     * 2ボタンのダイアログを生成する
     */
    public cPopup CreatePopup_TwinButton( string caption, string body, string left_button, string right_button, UnityAction left_action, UnityAction right_action )
    {
        // Same setup with both buttons enabled: left_action on the left, right_action on the
        // right, and the select sound on either button.
        if ( cSystem.SceneCtrl.Scene == null )
        {
            return null ;
        }

        var pPopup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
        if ( pPopup )
        {
            // 高さの自動調整
            pPopup.IsManualHeightChange = false;
            // ポップを一律スケーリングで開閉
            pPopup.PopType = cPopup.ePopType.ScaleTV;

            // テキスト
            pPopup.SetEnable( cPopup.eAccessType.Caption, !string.IsNullOrEmpty( caption ) );
            pPopup.SetEnable( cPopup.eAccessType.Body | cPopup.eAccessType.Left | cPopup.eAccessType.Right, true );

            // ボタン
            pPopup.SetMessage( cPopup.eAccessType.Caption, caption );
            pPopup.SetMessage( cPopup.eAccessType.Body, body );
            pPopup.SetMessage( cPopup.eAccessType.Left, left_button );
            pPopup.SetMessage( cPopup.eAccessType.Right, right_button );

            // アクション
            pPopup.SetEventClickedClose( cPopup.eButtonType.Left, new UnityAction[]{ left_action } );
            pPopup.SetEventClickedClose( cPopup.eButtonType.Right, new UnityAction[]{ right_action } );

            // 共通アクション
            pPopup.SetEventClick( cPopup.eButtonType.Left | cPopup.eButtonType.Right, new UnityAction[]{
                () => PlaySelectSe()
            } );

            pPopup.SetBodyFontSize(28);
            pPopup.Open();
        }

        return pPopup;
    }

    /// <summary>
    /// Shared select sound, played through the audio manager as a sound effect. Menu buttons, tabs,
    /// count buttons and popup buttons use it.
    /// </summary>
    private void PlaySelectSe()
    {
        cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE );
    }

    #endregion
}
