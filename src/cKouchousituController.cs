/*
 * Drives the principal's-office screen in the lobby: it fetches the trophy list from the server,
 * fills the flag, trophy, shield and ball items and the principal portrait, and routes the back
 * button. Awake registers this object in the lobby, menu and profile PlayMaker FSMs so their
 * actions can call it. OnConnectStart sends the request; Notify stores the reply and calls
 * OnConnectSuccess, which ends by sending GOTO to this object's own FSM. backMode records which
 * screen to return to, and subMode blocks going back while a popup is open.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public class cKouchousituController : cMonoBehaviourEx
{
    /// <summary>
    /// Looks up SceneLobby by name only while the cached reference is null; once found it is
    /// reused.
    /// </summary>
    private cSceneLobby pSceneLobby { get { if (m_SceneLobby == null) { GameObject sceneLobby = GameObject.Find("SceneLobby"); if (sceneLobby != null) { m_SceneLobby = sceneLobby.GetComponent<cSceneLobby>(); } } return m_SceneLobby; } }

    [SerializeField]
    private cSceneLobby m_SceneLobby;

    /// <summary>
    /// Resolves the menu FSM through a child path under SceneLobby, so it stays null until
    /// SceneLobby exists; a missing child leaves it null and the search repeats on the next access.
    /// </summary>
    PlayMakerFSM pMenuFsm { get { if (m_MenuFsm == null && pSceneLobby != null) { Transform obj = pSceneLobby.transform.FindChild("Variable/Menu/MenuController"); if (obj != null) { m_MenuFsm = obj.GetComponent<PlayMakerFSM>(); } } return m_MenuFsm; } }
    [SerializeField]
    private PlayMakerFSM m_MenuFsm;

    /// <summary>
    /// Same lazy lookup as pMenuFsm, for the profile controller's FSM.
    /// </summary>
    PlayMakerFSM pProfeelFsm { get { if (m_ProfeelFsm == null && pSceneLobby != null) { Transform obj = pSceneLobby.transform.FindChild("Variable/Profeel/ProfeelController"); if (obj != null) { m_ProfeelFsm = obj.GetComponent<PlayMakerFSM>(); } } return m_ProfeelFsm; } }
    [SerializeField]
    private PlayMakerFSM m_ProfeelFsm;

    // PLayMakerFSMコンポーネント
    PlayMakerFSM myFsm;
    PlayMakerFSM sceneLobbyFsm;

    [SerializeField]
    cPopupController popupCtr;

    [Header("赤の旗のオブジェクト")]
    [SerializeField]
    private cTrophyItem flagRedObj;

    [Header("紫の旗のオブジェクト")]
    [SerializeField]
    private cTrophyItem flagVioletObj;

    [Header("トロフィーのオブジェクト")]
    [SerializeField]
    private cTrophyItem[] trophieObj;

    [Header("盾のオブジェクト")]
    [SerializeField]
    private cTrophyItem tateObj;

    [Header("ボールのオブジェクト")]
    [SerializeField]
    private cTrophyItem ballObj;

    [Header("校長の立ち絵オブジェクト")]
    [SerializeField]
    private GameObject kouchouTatieObj;

    [Header("セリフオブジェクト")]
    [SerializeField]
    private GameObject serifWindowObj;
    [SerializeField]
    private Text serifText;

    /// <summary>
    /// Values for backMode (which FSM receives BACK) and subMode (whether a popup is open); both
    /// fields start at 0, so the defaults are BACKMODE_MENU and SUBMODE_MAIN.
    /// </summary>
    private readonly int BACKMODE_MENU = 0;
    private readonly int BACKMODE_PROFEEL = 1;
    private readonly int SUBMODE_MAIN = 0;
    private readonly int SUBMODE_POPUP = 1;

    private int backMode;
    private int subMode;

    /// <summary>
    /// Last trophy list received in Notify; OnConnectSuccess reads it, so it must be set before
    /// that call.
    /// </summary>
    private cServerConnectManager.cReceiveTrophyList trophyListData;

	// Use this for initialization
	protected override void Awake()
    {
        base.Awake();

        // sceneLobbyFsm is not serialized, so this block runs in each Awake; it also writes the
        // SceneLobby object into this object's FSM variable named Scene.
        if (sceneLobbyFsm == null)
        {
            GameObject sceneLobby = GameObject.Find("SceneLobby");
            if (sceneLobby != null)
            {
                sceneLobbyFsm = sceneLobby.GetComponent<PlayMakerFSM>();
                // FsmGameObject変数への登録
                PlayMakerFSM fsm = this.GetComponent<PlayMakerFSM>();
                if (fsm != null)
                {
                    FsmGameObject parame = fsm.FsmVariables.GetFsmGameObject("Scene");
                    if (parame != null)
                    {
                        parame.Value = sceneLobby;
                    }
                }
            }
        }

        // FsmGameObject変数への登録
        if (pMenuFsm != null)
        {
            // Hands this GameObject to the menu FSM so its actions can reach this controller; the
            // profile FSM below gets the same.
            FsmGameObject menu_parame = pMenuFsm.FsmVariables.GetFsmGameObject("KouchousituController");
            menu_parame.Value = this.gameObject;
        }

        // FsmGameObject変数への登録
        if (pProfeelFsm != null)
        {
            FsmGameObject profeel_parame = pProfeelFsm.FsmVariables.GetFsmGameObject("KouchousituController");
            profeel_parame.Value = this.gameObject;
        }
    }



    /// <summary>
    /// Must run before OnConnectSuccess, which sends its event through myFsm; it also resets
    /// subMode so the back button works again.
    /// </summary>
    public void Init()
    {
        subMode = SUBMODE_MAIN;

        if (myFsm == null)
        {
            // 自身のPlayMakerを取得する
            myFsm = this.GetComponent<PlayMakerFSM>();
        }
    }

    /// <summary>
    /// Status 0 hides the portrait and speech window; 1 shows the Trouble face, 2 the Normal face
    /// and 3 the Joy face, each with its own line; any other nonzero value shows the Normal face
    /// with empty text. Nothing happens if kouchouTatieObj is unassigned.
    /// </summary>
    public void OnSetKouchouTatie( int status )
    {
        if ( kouchouTatieObj != null)
        {
            // 表示OFF
            if ( status == 0 )
            {
                kouchouTatieObj.SetActive(false);
                serifWindowObj.SetActive(false);
            }
            // 表示ON
            else
            {
                string strSerif = "";
                Library.Common.telvarenDefine.eManagerFaceType cFace = Library.Common.telvarenDefine.eManagerFaceType.Normal;
                
                if ( status == 1 )
                {
                    cFace = Library.Common.telvarenDefine.eManagerFaceType.Trouble;
                    strSerif = "野球部には、もっとがんばってもらって\n校長室を豪華にしてもらいたいですね。";
                }
                else if ( status == 2 )
                {
                    strSerif ="まぁまぁ、豪華ではありますが。\nこれくらいでは私は満足しませんよ。";
                }
                else if ( status == 3 )
                {
                    cFace = Library.Common.telvarenDefine.eManagerFaceType.Joy;
                    strSerif = "いいですね、いいですねぇ。\nこれぞ私の校長室！大満足な豪華さですな。";
                }
                // Loads the portrait onto kouchouTatieObj from the manager/koutyou_0 asset with
                // the chosen face before the object is shown.
                var binder = cManagerBind.Create(kouchouTatieObj, "manager/koutyou_0", "koutyou_0", cFace );
                kouchouTatieObj.SetActive(true);

                serifWindowObj.SetActive(true);
                serifText.text = strSerif;
            }
        }
    }

    /// <summary>
    /// トロフィーパネルのタップ時ポップアップ表示
    /// </summary>
    /// <param name="name">トロフィー名</param>
    /// <param name="description">トロフィー説明</param>
    /// <param name="get_date">獲得日</param>
    public void OnOpenPopup( string name, string description, string get_date )
    {
        if (popupCtr != null)
        {
            // OnClosePopup runs when this OK popup closes and restores SUBMODE_MAIN; setting
            // SUBMODE_POPUP below makes OnBackPush ignore the back button meanwhile.
            popupCtr.OnPopupOpenOK("■" + name, OnClosePopup);
            popupCtr.SetPopupText2(description );
            // get_date goes through cUnixTimeUtility.ConvertToDateTime, and the result is shown in
            // the current culture's short date form.
            System.DateTime dt = Library.Common.cUnixTimeUtility.ConvertToDateTime(get_date);
            popupCtr.SetPopupText3("獲得日：" + dt.ToShortDateString());

            subMode = SUBMODE_POPUP;
        }
    }

    public void OnClosePopup()
    {
        subMode = SUBMODE_MAIN;
    }

    public void OnSetBackModeMenu()
    {
        backMode = BACKMODE_MENU;
    }

    public void OnSetBackModeProfeel()
    {
        backMode = BACKMODE_PROFEEL;
    }

    /// <summary>
    /// Back is handled only on the main view; with a popup open the press is dropped. BACK goes to
    /// the menu FSM when backMode is BACKMODE_MENU and to the profile FSM for any other value.
    /// </summary>
    public void OnBackPush()
    {
        if (subMode == SUBMODE_MAIN)
        {
            if (backMode == BACKMODE_MENU)
            {
                if (pMenuFsm != null)
                {
                    pMenuFsm.SendEvent("BACK");
                }
            }
            else
            {
                if (pProfeelFsm != null)
                {
                    pProfeelFsm.SendEvent("BACK");
                }
            }
        }
    }

    public void OnConnectStart()
    {
        // Passes this as the receiver; the reply is handled in Notify when the TrophyList
        // connection finishes.
        cSystem.ServerMgr.Connect_TrophyList(this);
    }

    public void OnConnectSuccess()
    {
        flagRedObj.SetData( this, trophyListData.results.red_flag_status);
        flagVioletObj.SetData(this, trophyListData.results.purple_flag_status);

        // trophieObj must hold at least six items; each takes one numbered status field from the
        // reply.
        trophieObj[0].SetData(this, trophyListData.results.trophie1_status);
        trophieObj[1].SetData(this, trophyListData.results.trophie2_status);
        trophieObj[2].SetData(this, trophyListData.results.trophie3_status);
        trophieObj[3].SetData(this, trophyListData.results.trophie4_status);
        trophieObj[4].SetData(this, trophyListData.results.trophie5_status);
        trophieObj[5].SetData(this, trophyListData.results.trophie6_status);

        tateObj.SetData(this, trophyListData.results.plaque);
        ballObj.SetData(this, trophyListData.results.ball);
        // principal_status selects the portrait face and line through OnSetKouchouTatie.
        OnSetKouchouTatie(trophyListData.results.principal_status);

        // 表示するイベント
        myFsm.SendEvent("GOTO");
    }

    /// <summary>
    /// 通知受け取るための関数
    /// </summary>
    /// <returns></returns>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only cServerConnectManager notifications are handled here. For each ConnectFinished
        // entry, Argument[0] is the connection type and Argument[1] the reply; a TrophyList reply
        // is stored and shown at once.
        if (subject && subject.SubjectData != null)
        {
            //送られた奴すべてに対応するように
            if (subject is cServerConnectManager)
            {
                for (int i = 0; i < subject.SubjectData.Count(); i++)
                {
                    Library.Common.telvarenDefine.eSendType type = subject.SubjectData[i].Command;

                    switch (type)
                    {
                        case Library.Common.telvarenDefine.eSendType.ConnectFinished:
                            {
                                cServerConnectManager.eConnectType connectType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                                bool isConnect = (bool)subject.SubjectData[i].Argument[2];
                                switch (connectType)
                                {
                                    // トロフィー一覧取得
                                    case cServerConnectManager.eConnectType.TrophyList:
                                        trophyListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveTrophyList;

                                        OnConnectSuccess();
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        // 通信失敗
        if (!Library.Common.telvarenUtility.CheckNotifyConnectError(subject))
        {
            // When CheckNotifyConnectError returns false, Notify returns false without calling the
            // base implementation.
            return false;
        }

        return base.Notify(subject);
    }
}
