/*
 * Runs the friend screen: it shows the friend list, the incoming friend requests and a code
 * search, and it drives the server calls for list, search, request and removal. A PlayMaker FSM
 * and UI buttons call the public On... handlers. Those handlers either switch tabs through
 * ChangeMode or start a cSystem.ServerMgr call with this object as the receiver. Each response
 * comes back through Notify as a ConnectFinished command, which fills the lists or opens a popup.
 * Shared fields carry the selected user and plate between a button press, its confirmation popup
 * and the server reply, so the steps must run in that order.
 */
using Library.Common;
using HutongGames.PlayMaker;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// フレンドトップの画面用コントローラ
/// </summary>
public class cFriendMainController : cMonoBehaviourEx
{
    //! 状態定義
    public enum eFriendListMode
    {
        /// <summary>
        /// The numeric values double as tab indices in ChangeMode: 0 list, 1 requests, 2 search.
        /// m_TabObj must be ordered the same way.
        /// </summary>
        SUBMODE_ITIRAN,     //! 通常ではこれ
        SUBMODE_IRAI,       //! ここに来るのはフレンド依頼のOpenから
        SUBMODE_KENSAKU,    //! フレンド検索
    }

    //! ポップアップの状態保管用フラグ
    public enum ePopmode
    {
        /// <summary>
        /// Stored in m_PopType. Each value picks the text in MessagePopOpen or the buttons in
        /// PlatePopOpen, and OnMessageOK resets it to NONE.
        /// </summary>
        SEARCH_FAILD,
        SEARCH_REQUESTED,
        SEARCH_APPROVAL,
        SEARCH_ALREADYFRIEND,
        SEARCH_SUCCESS,
        FRIEND_RELEASE,
        FRIEND_RELEASE_SUCCESS,
        FRIEND_RELEASE_FAILED,
        FRIEND_APPROVAL,
        FRIEND_APPROVAL_FAILED_1,
        FRIEND_APPROVAL_FAILED_2,
        FRIEND_REQUEST,
        FRIEND_REQUEST_FAILED_1,
        FRIEND_REQUEST_FAILED_2,
        NONE,
    }

    //! インスペクタからFSM設定用
    [SerializeField]    private PlayMakerFSM    playmakerFSM        = null;

    //! フレンド数表示
    [SerializeField]    private Text            friendNumberText    = null;

    //! フレンド一覧Objクラス
    [SerializeField]    private GameObject      m_FriendListObj     = null;
    //! 検索Objクラス
    [SerializeField]    private GameObject      m_SearchObj         = null;
    
    //! タブ切り替え用Object
    [SerializeField,Header("タブの表示/非表示")]
    private GameObject[]    m_TabObj                = null;
    /// タブ表示のリストを格納する所
    [SerializeField]    private GameObject      m_TabOnObj  = null;
    /// タブ非表示のリストを格納する所
    [SerializeField]    private GameObject      m_TabOffObj = null;

    //! マイフレンドコード用テキスト
    [SerializeField,Header("フレンド依頼の数テキスト")]
    private Text            m_MyFriendCodeText  = null;

    //! フレンド依頼の数を表示
    [SerializeField,Header("フレンド依頼の数を表示")]
    private GameObject      m_IraiCollObj       = null;
    /// <summary>
    /// Shows the pending request count, capped at "99+", inside m_IraiCollObj.
    /// </summary>
    [SerializeField,Header("フレンド依頼の数テキスト")]
    private Text            m_IraiCollText      = null;

    //! 検索コード入力欄
    [SerializeField,Header("検索用のInputField")]
    private InputField      m_SearchIF          = null;

    //! フレンド一覧コントローラ
    [SerializeField,Header("フレンド一覧コントローラ")]
    private cFriendListController friendListParent    = null;

    //! フレンドプレートの付いたポップアップ
    [SerializeField,Header("フレンドプレート付きポップアッププレハブ")]
    private cPopup  m_FriendPopup   = null;

    /// <summary>
    /// Receives the selected user in OnProfeelInit and calls back OnRelease_Press from its release
    /// button.
    /// </summary>
    [SerializeField,Header("フレンドのプロフィール")]
    private cFriendProfeelController    m_FriendProfeelController   = null;

    /// フレンド一覧データ
    private cServerConnectManager.cReceiveFriendList m_ReceiveFriendList = null;
    /// <summary>
    /// Filled only by TestSearchConnectData; live search results go straight to
    /// FriendSearchConnectSuccess.
    /// </summary>
    private cServerConnectManager.cReceiveFriendSearch m_FriendSearchData = null;
    /// <summary>
    /// The user that the plate popup, the profile and OnApprovaOK act on. It is set from a search
    /// hit or from a pressed plate.
    /// </summary>
    private cServerConnectManager.cFriendUserInfo   m_SelectFriendUserInfo  = null;
    /// フレンド一覧
    private List<cServerConnectManager.cFriendUserInfo> m_FriendList = new List<cServerConnectManager.cFriendUserInfo>();
    /// フレンド依頼一覧
    private List<cServerConnectManager.cFriendUserInfo> m_RequestList = new List<cServerConnectManager.cFriendUserInfo>();
    /// フレンド依頼の表示中一覧
    private List<cServerConnectManager.cFriendUserInfo> m_RequestedList = new List<cServerConnectManager.cFriendUserInfo>();

    /// <summary>
    /// The plate whose action is pending. OnReleaseOK and the FriendRemove reply in Notify both
    /// read it, so it must stay set until that reply arrives.
    /// </summary>
    private cFriendPlate    m_SelectFriendPlate = null;

    /// <summary>
    /// Records which popup is open so OnMessageOK knows what it closes.
    /// </summary>
    private ePopmode    m_PopType               = ePopmode.NONE;
    /// <summary>
    /// Set only by TestConnectData from the request_friends length.
    /// </summary>
    private int         m_IraiCount             = 0;

    /// <summary>
    /// Mirrors the search field on each edit through OnValueChange.
    /// </summary>
    private string      m_InputText     = string.Empty;

    /// <summary>
    /// Writes the current scene's GameObject into the FSM variable "Scene" so FSM actions can reach
    /// it. It does nothing if the scene, the FSM or the variable is missing.
    /// </summary>
    void Awake()
    {
        if( cSystem.SceneCtrl.Scene != null && playmakerFSM != null )
        {
            var fsmValue = playmakerFSM.FsmVariables.GetFsmGameObject( "Scene" );
            if( fsmValue != null )
            {
                fsmValue.Value = cSystem.SceneCtrl.Scene.gameObject;
            }
        }
    }

    /// <summary>
    /// 遷移先PLAYMAKER内の"ITIRAN"のサブモードを設定する
    /// </summary>
    /// <param name="scene_value"></param>
    public void SetFSMSubMode( int scene_value )
    {
        // The FSM must define an int variable "FriendSubmode"; the value is read by the FSM's own
        // states.
        playmakerFSM.FsmVariables.GetFsmInt( "FriendSubmode" ).Value = scene_value;
    }

    /// <summary>
    /// フレンド一覧画面用初期化
    /// </summary>
    public void OnFriendMainInit()
    {
        // Clears any leftover popup state before the list request. The reply arrives in Notify,
        // which fills the lists and then calls FriendListConnectSuccess.
        m_PopType = ePopmode.NONE;
        cSystem.ServerMgr.Connect_FriendList( this );
    }

    /// <summary>
    /// プロフィール画面用初期化
    /// </summary>
    public void OnProfeelInit()
    {
        // m_SelectFriendUserInfo must already hold the user, normally set by OnProfeel_Press
        // before the FSM switches screens.
        m_FriendProfeelController.SetFriendProfeel( m_SelectFriendUserInfo );
        // The profile's release button leads to PlatePopOpen(FRIEND_RELEASE), which shows
        // m_SelectFriendUserInfo in its plate.
        m_FriendProfeelController.SetReleaseButtonEvent( OnRelease_Press );
    }

    /// <summary>
    /// FriendListマネでフレンド一覧を受信した時
    /// </summary>
    public void FriendListConnectSuccess()
    {
        //フレンド一覧に来るとき
        ChangeMode( eFriendListMode.SUBMODE_ITIRAN );

        // Formats the user id with the custom format "000-000-000". For example, 123456789 becomes
        // "123-456-789" and 42 becomes "000-000-042".
        if( m_MyFriendCodeText != null )
        {
            string id   = cGlobalData.userId.ToString( "000-000-000" );
            m_MyFriendCodeText.text = id;
        }
        //フレンド申請のカウント
        if( m_IraiCollObj != null )
        {
            //フレンド申請がある場合表示
            if( m_RequestList.Count > 0 )
            {
                m_IraiCollObj.SetActive(true);
                if( m_IraiCollText != null )
                {
                    // For example, 120 pending requests show "99+" and 5 show "5". The badge
                    // object is hidden entirely when the count is 0.
                    if( m_RequestList.Count > 99 )
                    {
                        m_IraiCollText.text = "99+";
                    }else {
                        m_IraiCollText.text = string.Empty + m_RequestList.Count;
                    }
                }
            }else
            {
                m_IraiCollObj.SetActive(false);
            }
        }

        // The scene transition fires only after the tabs, list, code and badge are set, so the
        // screen appears already filled.
        cSystem.SceneCtrl.Scene.TransitionFSM( "TRANSITION" );
    }

    /// <summary>
    /// フレンドの数表記アップデート
    /// </summary>
	public void OnFriendNumberUpdate()
	{
        // For example, 10 friends with a maximum of 50 reads "...10/50". The count comes from
        // m_FriendList, which the FriendRemove reply shrinks before calling here.
        friendNumberText.text = "フレンドの数 " + m_FriendList.Count + "/" +cSystem.PrefMgr.UserData.MaxFriend;
	}

    /// <summary>
    /// フレンド検索Objを開く時用
    /// </summary>
    public void OnGotoKensaku()
    {
        // The input field is emptied, but m_InputText keeps its last value until the next edit.
        ChangeMode( eFriendListMode.SUBMODE_KENSAKU );
        if( m_SearchIF != null )
        {
            m_SearchIF.text = string.Empty;
        }
    }

    /// <summary>
    ///  フレンド依頼一覧を開く時用
    /// </summary>
    public void OnGotoIrai()
    {
        ChangeMode( eFriendListMode.SUBMODE_IRAI );
    }

    /// <summary>
    ///  フレンド一覧を開く時用
    /// </summary>
    public void OnGotoItiran()
    {
        ChangeMode( eFriendListMode.SUBMODE_ITIRAN );
    }

    /// <summary>
    /// フレンド依頼の検索ボックスに入力された時用
    /// </summary>
    public void OnValueChange()
    {
        // Called on each change of the search field. m_SearchIF must be assigned.
        m_InputText = m_SearchIF.text;
    }

    /// <summary>
    /// フレンドコードコピー
    /// </summary>
    public void OnCopyFriendCodeToClipBoard()
    {
        // Uses the same format as the code shown on screen, so the copied text matches what the
        // user sees.
        string id   = cGlobalData.userId.ToString( "000-000-000" );
        //! フレンドIDをクリップボードにコピー
        cClipBoard.OnCopyClipBoard( id );
    }

    #region フレンド表示設定

    /// <summary>
    /// フレンド表示設定
    /// </summary>
    /// <param name="friendmode"></param>
    private void ChangeMode( eFriendListMode friendmode )
    {
        // Only the tab whose index equals the mode value is set active. With three modes, any tab
        // past index 2 always stays inactive.
        if( m_TabObj != null )
        {
            for( int i=0;i<m_TabObj.Length; i++ )
            {
                // For mode SUBMODE_IRAI (1), tab 1 moves to the active container and tabs 0 and 2
                // move to the inactive one.
                SetTabActive( m_TabObj[i], i == (int)friendmode );
            }
        }
        
        //! フレンド表示が必要な所
        if( friendmode == eFriendListMode.SUBMODE_ITIRAN || friendmode == eFriendListMode.SUBMODE_IRAI )
        {
            //! フレンド一覧オブジェクト画像の表示
            cExtensions.SafeSetActivate( m_FriendListObj, true );
            // Both list modes share one list object; CreateFriendList picks the data and the plate
            // buttons.
            cExtensions.SafeSetActivate( m_SearchObj, false );
            
            // Rebuilt on every switch to a list tab, so the shown plates reflect the current
            // m_FriendList or m_RequestList.
            CreateFriendList( friendmode );

        }else if( friendmode == eFriendListMode.SUBMODE_KENSAKU )
        {
            //! フレンド検索オブジェクト画像の表示
            cExtensions.SafeSetActivate( m_FriendListObj, false );
            // The search mode only toggles objects and does not rebuild any list.
            cExtensions.SafeSetActivate( m_SearchObj, true );
        }
    }

    /// <summary>
    /// タブを入れ替える
    /// </summary>
    /// <param name="tab"></param>
    /// <param name="flag"></param>
    private void SetTabActive( GameObject tab, bool flag )
    {
        // A null entry in m_TabObj is skipped, and the other tabs still update.
        if( tab == null )
        {
            return;
        }

        if( flag )
        {
            // Reparenting with worldPositionStays true keeps the tab's on-screen position while it
            // moves between m_TabOnObj and m_TabOffObj. Both containers must be assigned.
            tab.transform.SetParent( m_TabOnObj.transform, true );
			// The first child must carry an Image. The selected tab is drawn at full white and
			// made non-interactable, so pressing it again cannot re-trigger the switch.
			tab.transform.GetChild(0).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			tab.GetComponent<Button>().interactable = false;
        }else
        {
            tab.transform.SetParent( m_TabOffObj.transform, true );
			// Unselected tabs are dimmed to grey (136 of 255 per channel) and stay clickable.
			tab.transform.GetChild(0).GetComponent<Image>().color = new Color32(136, 136, 136, 255);
			tab.GetComponent<Button>().interactable = true;
        }
    }
    #endregion

    #region フレンド一覧画面作成
    /// <summary>
    /// フレンド一覧作成
    /// </summary>
    /// <param name="friendmode"></param>
    public void CreateFriendList( eFriendListMode friendmode )
    {
        // Any plate picked before the rebuild is dropped, because the plates are about to be
        // replaced.
        m_SelectFriendPlate = null;
        // This reads m_ReceiveFriendList.results when it has been assigned, either by the FriendList
        // response or by TestConnectData. The displayed data comes from
        // m_FriendList and m_RequestList, not from the received arrays.
        if( friendmode == eFriendListMode.SUBMODE_ITIRAN && m_ReceiveFriendList != null && m_ReceiveFriendList.results != null && m_ReceiveFriendList.results.friends != null )
        {
            //友達一覧にはフレンドリリースボタンがあるはず
            friendListParent.SetUserData( m_FriendList.ToArray(), cFriendPlate.eButtonType.FRIEND_BUTTON_RELEASE );
        }
        // In the request tab, the plates get the approval button instead of the release button.
        if( friendmode == eFriendListMode.SUBMODE_IRAI && m_ReceiveFriendList != null && m_ReceiveFriendList.results != null && m_ReceiveFriendList.results.request_friends != null  )
        {
            //フレンド申請の人は承認するボタンでなければ
            friendListParent.SetUserData( m_RequestList.ToArray(), cFriendPlate.eButtonType.FRIEND_BUTTON_APPROVAL );
        }
    }
    #endregion

    #region ポップアップ表示設定
    /// <summary>
    /// メッセージのみのポップアップ用
    /// </summary>
    /// <param name="type"></param>
    public void MessagePopOpen( ePopmode type )
    {
        string strCaption   = string.Empty;
        string strBody      = string.Empty;

        // Set before the popup is created, so it changes even when no popup could be made.
        m_PopType   = type;

        // If the scene returns no popup, nothing is shown and the type stays recorded.
        cPopup  realPopup   = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
        if( realPopup != null )
        {
            switch( m_PopType )
            {
                // Types without a case here (SEARCH_SUCCESS, FRIEND_RELEASE, NONE) would open with
                // empty caption and body; those two are meant for PlatePopOpen.
                case ePopmode.SEARCH_FAILD:
                    strCaption  = "検索失敗";
                    strBody     = "検索したコードのユーザーは存在しません。\n入力コードを確認してください。";
                    break;
                case ePopmode.SEARCH_REQUESTED:
                    strCaption  = "検索失敗";
                    strBody     = "検索したコードのユーザーは既に申請中です。\n入力コードを確認してください。";
                    break;
                case ePopmode.SEARCH_APPROVAL:
                    strCaption  = "検索失敗";
                    strBody     = "検索したコードのユーザーから申請中です。\nフレンド依頼から申請を承認してください。";
                    break;
                case ePopmode.SEARCH_ALREADYFRIEND:
                    strCaption  = "検索失敗";
                    strBody     = "検索したコードのユーザーは既にフレンド状態です。\n入力コードを確認してください。";
                    break;
                case ePopmode.FRIEND_RELEASE_SUCCESS:
                    strCaption  = "フレンド解除";
                    strBody     = "フレンド解除しました。";
                    break;
                case ePopmode.FRIEND_RELEASE_FAILED:
                    strCaption  = "フレンド解除失敗";
                    strBody     = "フレンド解除に失敗しました。";
                    break;
                case ePopmode.FRIEND_APPROVAL:
                    strCaption  = "フレンド承認";
                    strBody     = "フレンドになりました。";
                    break;
                case ePopmode.FRIEND_APPROVAL_FAILED_1:
                    strCaption  = "フレンド承認失敗";
                    strBody     = "フレンド登録数がいっぱいです。\nフレンド承認は出来ません。";
                    break;
                case ePopmode.FRIEND_APPROVAL_FAILED_2:
                    strCaption  = "フレンド承認失敗";
                    strBody     = "対象ユーザーのフレンド登録数がいっぱいです。\nフレンド承認は出来ませんでした。";
                    break;
                case ePopmode.FRIEND_REQUEST:
                    strCaption  = "フレンド申請";
                    strBody     = "フレンド申請を出しました。";
                    break;
                case ePopmode.FRIEND_REQUEST_FAILED_1:
                    strCaption  = "フレンド申請失敗";
                    strBody     = "フレンド登録数がいっぱいです。\nこれ以上申請出来ません。";
                    break;
                case ePopmode.FRIEND_REQUEST_FAILED_2:
                    strCaption  = "フレンド申請失敗";
                    strBody     = "対象ユーザーのフレンド登録数がいっぱいです。\nフレンド承認は出来ませんでした。";
                    break;
            }
            realPopup.SetMessage( cPopup.eAccessType.Caption, strCaption );
            realPopup.SetMessage( cPopup.eAccessType.Body, strBody );
            // Only the right button is shown, which makes this a single-confirm message. No click
            // handler is added, so closing it has no follow-up action.
            realPopup.SetEnable( cPopup.eAccessType.Caption | cPopup.eAccessType.Body | cPopup.eAccessType.Right, true );
            realPopup.SetEnable( cPopup.eAccessType.Left, false );
            realPopup.Open();
        }
    }

    /// <summary>
    /// フレンドのプレートのあるポップアップ
    /// </summary>
    /// <param name="type"></param>
    public void PlatePopOpen( ePopmode type )
    {
        string strCaption   = string.Empty;
        string strBody      = string.Empty;

        m_PopType   = type;

        // Built from the m_FriendPopup prefab, which must contain a cFriendPlate child for the
        // user preview.
        cPopup  realPopup   = cSystem.SceneCtrl.Scene.CreatePopup( m_FriendPopup );
        if( realPopup != null )
        {
            switch( m_PopType )
            {
                case ePopmode.SEARCH_SUCCESS:
                    strCaption  = "フレンド申請";
                    strBody     = "以下のユーザーにフレンド申請を行います。";
                    // Cancel on the left clears the pending plate; confirm on the right sends the
                    // friend request for m_SelectFriendUserInfo.
                    realPopup.AddEventClickedClose( cPopup.eButtonType.Left, OnApprovaCancel );
                    realPopup.AddEventClickedClose( cPopup.eButtonType.Right, OnApprovaOK );
                    break;

                case ePopmode.FRIEND_RELEASE:
                    strCaption  = "フレンド解除";
                    strBody     = "以下のユーザーのフレンドを解除します。";
                    // Confirming removal reads m_SelectFriendPlate, not m_SelectFriendUserInfo, so
                    // the plate set by OnProfeel_Press must still be there.
                    realPopup.AddEventClickedClose( cPopup.eButtonType.Left, OnReleaseCancel );
                    realPopup.AddEventClickedClose( cPopup.eButtonType.Right, OnReleaseOK );
                    break;
            }

            // The preview plate always shows m_SelectFriendUserInfo with its buttons hidden, so it
            // cannot start another action from inside the popup.
            cFriendPlate plate  = realPopup.GetComponentInChildren<cFriendPlate>();
            SetFriendPlateData( plate, m_SelectFriendUserInfo, cFriendPlate.eButtonType.FRIEND_BUTTON_HIDE );

            // Plays the sound effect before opening; the message-only popup plays none.
            cSystem.AudioMgr.Play( "Sound/Prefab/SE_043", cAudioManager.eSoundType.SE );
            realPopup.SetMessage( cPopup.eAccessType.Caption, strCaption );
            realPopup.SetMessage( cPopup.eAccessType.Body, strBody );
            // Unlike MessagePopOpen, both buttons are enabled, because this popup asks for a
            // choice.
            realPopup.SetEnable( cPopup.eAccessType.Caption | cPopup.eAccessType.Body | cPopup.eAccessType.Left | cPopup.eAccessType.Right, true );
            realPopup.Open();
        }
    }

    /// <summary>
    /// ポップアップにあるフレンドプレートにデータを入れるだけの処理
    /// </summary>
    /// <param name="_plate"></param>
    /// <param name="_info"></param>
    public void SetFriendPlateData( cFriendPlate _plate, cServerConnectManager.cFriendUserInfo _info, cFriendPlate.eButtonType mode )
    {
        if( _plate != null )
        {
            // A null plate is skipped, but once a plate exists _info must be non-null, since its
            // fields are read directly.
            _plate.SetFriendInfo( _info );
            // The manager face image uses the scene's shared sprite changer together with the
            // user's mymanager data.
            _plate.SetManagerFaceImg( _info.mymanager, cSystem.SceneCtrl.Scene.pFacePlateSpriteChanger );
            _plate.SetSchoolName(_info.school_name);
            _plate.SetLevel(_info.level);
            _plate.SetUserName(_info.name);
            _plate.SetComment(_info.comment);
            _plate.SetLogIn(_info.login_recode);
            _plate.SetFriendMode(mode);
        }
    }
    #endregion

    #region
    /// <summary>
    /// フレンドコード申請
    /// </summary>
    public void OnSearch_Press()
    {
        // Sends the field's current text directly, not m_InputText. The reply is routed by Notify
        // to FriendSearchConnectSuccess.
        FriendSearchConnectStart( m_SearchIF.text );
    }
    /// <summary>
    /// フレンドコードの検索が成功した時
    /// </summary>
    /// <param name="data"></param>
    public void FriendSearchConnectSuccess( cServerConnectManager.cReceiveFriendSearch data )
    {
        bool trgFailed  = true;
        // Only the first returned user is considered. A null payload, a missing level or an empty
        // users array all fall through to the SEARCH_FAILD popup.
        if( data != null && data.results != null && data.results.users != null && data.results.users.Length > 0 && data.results.users[0] != null )
        {
            // The relation state picks the popup. Follow, Follower and Both each give a
            // message-only explanation; any other state offers to send a request.
            switch( data.results.users[0].state )
            {
                case Library.Common.telvarenDefine.eFriendApplyType.Follow:
                    MessagePopOpen( ePopmode.SEARCH_REQUESTED );
                    break;

                case Library.Common.telvarenDefine.eFriendApplyType.Follower:
                    MessagePopOpen( ePopmode.SEARCH_APPROVAL );
                    break;

                case Library.Common.telvarenDefine.eFriendApplyType.Both:
                    MessagePopOpen( ePopmode.SEARCH_ALREADYFRIEND );
                    break;

                default:
                    //! 検索したユーザーを登録ポップアップ
                    m_SelectFriendUserInfo   = data.results.users[0];
                    PlatePopOpen( ePopmode.SEARCH_SUCCESS );
                    break;
            }
            // Reached for every case of the switch, so a found user never also gets the failure
            // popup.
            trgFailed   = false;
        }

        if( trgFailed )
        {
            MessagePopOpen( ePopmode.SEARCH_FAILD );
        }
    }


    /// <summary>
    /// 承認ボタン
    /// </summary>
    /// <param name="_friendPlate"></param>
    public void OnApproval_Press( cFriendPlate _friendPlate )
    {
        // Stores the plate and shows only the FRIEND_APPROVAL message; OnMessageOK then clears the
        // plate.
        m_SelectFriendPlate = _friendPlate;
        //! 承認確認ポップアップ
        MessagePopOpen( ePopmode.FRIEND_APPROVAL );
    }

    /// <summary>
    /// フレンド解除
    /// </summary>
    public void OnRelease_Press()
    {
        // Shows m_SelectFriendUserInfo in the plate popup, so that field must already hold the
        // friend being released.
        PlatePopOpen( ePopmode.FRIEND_RELEASE );
    }

    /// <summary>
    /// プロフィールを開きたい時
    /// </summary>
    /// <param name="_friendPlate"></param>
    public void OnProfeel_Press( cFriendPlate _friendPlate )
    {
        // Both the plate and its info are stored. The removal flow later reads the plate, while
        // the profile reads the info.
        m_SelectFriendPlate = _friendPlate;
        m_SelectFriendUserInfo = _friendPlate.GetFriendInfo();
        // The FSM event moves on from the list; OnProfeelInit then has the user ready to show.
        playmakerFSM.SendEvent( "SWITCH_1" );
    }

    /// <summary>
    /// ポップアップ中の承認ボタン
    /// </summary>
    public void OnApprovaOK()
    {
        // m_SelectFriendUserInfo comes from the search hit; the reply is handled in the
        // FriendRequest case of Notify.
        FriendRequestConnectStart( m_SelectFriendUserInfo.user_id );
    }

    /// <summary>
    /// ポップアップ中の承認キャンセルボタン
    /// </summary>
    public void OnApprovaCancel()
    {
        m_SelectFriendPlate = null;
    }

    /// <summary>
    /// ポップアップ中のフレンド解除ボタン
    /// </summary>
    public void OnReleaseOK()
    {
        // m_SelectFriendPlate must be non-null here. The same plate is read again when the
        // FriendRemove reply arrives.
        FriendRemoveConnectStart( m_SelectFriendPlate.GetFriendInfo().user_id );
    }

    /// <summary>
    /// ポップアップ中のフレンド解除Ｃボタン
    /// </summary>
    public void OnReleaseCancel()
    {
        m_SelectFriendPlate = null;
    }

    /// <summary>
    /// メッセージのみポップアップのOKボタン
    /// </summary>
    public void OnMessageOK()
    {
        // Every case breaks without further action, so the only effect of this method is the reset
        // that follows.
        switch( m_PopType )
        {
            case ePopmode.SEARCH_FAILD:
                break;

            case ePopmode.FRIEND_RELEASE:
                break;

            case ePopmode.FRIEND_APPROVAL:
                break;

            case ePopmode.FRIEND_APPROVAL_FAILED_1:
            case ePopmode.FRIEND_APPROVAL_FAILED_2:
                break;

            case ePopmode.FRIEND_REQUEST:
            case ePopmode.FRIEND_REQUEST_FAILED_1:
            case ePopmode.FRIEND_REQUEST_FAILED_2:
                break;
            
            default:
                break;
        }
        // Clearing both fields ends the popup flow. A plate needed by a removal still in progress
        // would also be lost here.
        m_PopType   = ePopmode.NONE;
        m_SelectFriendPlate = null;
    }
    #endregion

    #region ローカル判定用
    public void TestConnectData()
    {
        //! テスト
        string test = "{\"common\": {\"app_version\":\"0.0.5\",\"asset_version\": 1,\"master_version\": 2,\"status\": \"OK\"},\"results\": {\"friends\": [{\"user_id\": 100001,\"name\": \"ユーザー１\",\"school_name\": \"仮学校01\",\"level\":  3,\"comment\": \"よろです。\",\"login_recode\": \"4日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100002,\"name\": \"ユーザー２\",\"school_name\": \"仮学校02\",\"level\": 19,\"comment\": \"よろよろです。\",\"login_recode\": \"2時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100003,\"name\": \"ユーザー３\",\"school_name\": \"仮学校03\",\"level\": 28,\"comment\": \"よろよろよろよろです。\",\"login_recode\": \"6日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100004,\"name\": \"ユーザー４\",\"school_name\": \"仮学校04\",\"level\": 37,\"comment\": \"よろよろよろよろよろです。\",\"login_recode\": \"2時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100005,\"name\": \"ユーザー５\",\"school_name\": \"仮学校05\",\"level\": 46,\"comment\": \"よろよろよろよろよろよろです。\",\"login_recode\": \"2日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100006,\"name\": \"ユーザー６\",\"school_name\": \"仮学校06\",\"level\": 55,\"comment\": \"よろよろよろよろよろよろよろです。\",\"login_recode\": \"30分前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100007,\"name\": \"ユーザー７\",\"school_name\": \"仮学校07\",\"level\": 64,\"comment\": \"よろよろよろよろよろよろよろよろです。\",\"login_recode\": \"3日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100008,\"name\": \"ユーザー８\",\"school_name\": \"仮学校08\",\"level\": 73,\"comment\": \"よろよろよろよろよろよろよろよろよろです。\",\"login_recode\": \"2時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100009,\"name\": \"ユーザー９\",\"school_name\": \"仮学校09\",\"level\": 82,\"comment\": \"よろよろよろよろよろよろよろよろよろよろです。\",\"login_recode\": \"2日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100010,\"name\": \"ユーザ１０\",\"school_name\": \"仮学校10\",\"level\": 91,\"comment\": \"よろよろよろよろよろよろよろよろよろよろよろです。\",\"login_recode\": \"9時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}}],\"request_friends\": [{\"user_id\": 100011,\"name\": \"ユーザ１１\",\"school_name\": \"仮学校11\",\"level\": 99,\"comment\": \"ちょりっす\",\"login_recode\": \"7日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100012,\"name\": \"ユーザ１２\",\"school_name\": \"仮学校12\",\"level\": 17,\"comment\": \"ちょりっす！\",\"login_recode\": \"6時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100013,\"name\": \"ユーザ１３\",\"school_name\": \"仮学校13\",\"level\": 26,\"comment\": \"ちょりっす！？\",\"login_recode\": \"5日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100014,\"name\": \"ユーザ１４\",\"school_name\": \"仮学校14\",\"level\": 35,\"comment\": \"ちょりっす！？！\",\"login_recode\": \"4時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100015,\"name\": \"ユーザ１５\",\"school_name\": \"仮学校15\",\"level\": 44,\"comment\": \"ちょりっす！？！？\",\"login_recode\": \"3日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}}],\"requested_friends\": [{\"user_id\": 100016,\"name\": \"ユーザ１６\",\"school_name\": \"仮学校16\",\"level\": 55,\"comment\": \"どもです。\",\"login_recode\": \"9時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100017,\"name\": \"ユーザ１７\",\"school_name\": \"仮学校17\",\"level\": 63,\"comment\": \"どもどもです。\",\"login_recode\": \"7日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100018,\"name\": \"ユーザ１８\",\"school_name\": \"仮学校18\",\"level\": 72,\"comment\": \"どもどもどもです。\",\"login_recode\": \"6時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100019,\"name\": \"ユーザ１９\",\"school_name\": \"仮学校19\",\"level\": 81,\"comment\": \"どもどもどもどもです。\",\"login_recode\": \"3日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100020,\"name\": \"ユーザ２０\",\"school_name\": \"仮学校20\",\"level\": 90,\"comment\": \"どもどもどもどもどもです。\",\"login_recode\": \"2時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100021,\"name\": \"ユーザ２１\",\"school_name\": \"仮学校21\",\"level\": 31,\"comment\": \"どもどもどもどもどもどもです。\",\"login_recode\": \"7日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100022,\"name\": \"ユーザ２２\",\"school_name\": \"仮学校22\",\"level\": 42,\"comment\": \"どもどもどもどもどもどもどもです。\",\"login_recode\": \"6時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}},{\"user_id\": 100023,\"name\": \"ユーザ２３\",\"school_name\": \"仮学校23\",\"level\": 53,\"comment\": \"どもどもどもどもどもどもどもどもです。\",\"login_recode\": \"5日前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}}]}}";
        // LitJson maps the JSON keys onto the receive type's fields by name. Only
        // m_ReceiveFriendList is set here; m_FriendList and m_RequestList are left unchanged.
        m_ReceiveFriendList = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveFriendList>(test);

        // Stays 0 when the results or the request_friends array are missing.
        m_IraiCount = 0;
        if( m_ReceiveFriendList != null && m_ReceiveFriendList.results != null )
        {
            if( m_ReceiveFriendList.results.request_friends != null )
            {
                m_IraiCount = m_ReceiveFriendList.results.request_friends.Length;
            }
        }
    }

    public void TestSearchConnectData()
    {
        string test = "{\"common\": {\"app_version\": 1,\"asset_version\": 1,\"master_version\": 2,\"server_time\": \"2016-03-14 19:29:36\",\"status\": \"OK\"},\"results\": {\"users\": [{\"user_id\": 100010,\"name\": \"検索１０\",\"school_name\": \"仮学校10\",\"level\": 91,\"comment\": \"よろよろよろよろよろよろよろよろよろよろよろです。\",\"login_recode\": \"9時間前\", \"mymanager\": {\"id\": 10001, \"rare\": \"R\", \"kind\": \"kurumi\", \"fuku\": 0}, \"state\": 0}]}}";
        // Stored only in m_FriendSearchData; FriendSearchConnectSuccess is not called from here.
        m_FriendSearchData = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveFriendSearch>(test);
    }
    #endregion

    #region サーバー通信

    /// <summary>
    /// //! リスト取得
    /// </summary>
    public void FriendListConnectStart()
    {
        // Same server call as OnFriendMainInit, but it leaves m_PopType unchanged.
        cSystem.ServerMgr.Connect_FriendList( this );
    }

    /// <summary>
    /// //! フレンド解除
    /// </summary>
    public void FriendRemoveConnectStart( int user_id )
    {
        // The reply's success flag decides between the release-success and release-failed popups
        // in Notify.
        cSystem.ServerMgr.Connect_FriendRemove( this, user_id );
    }

    /// <summary>
    /// //! 検索
    /// </summary>
    public void FriendSearchConnectStart( string friend_code )
    {
        // The code is passed as typed, with no trimming or format check here; a bad code shows up
        // as a failed search reply.
        cSystem.ServerMgr.Connect_FriendSearch( this, friend_code );
    }

    /// <summary>
    /// //! ランダム検索
    /// </summary>
    public void FriendRandomSearchConnectStart( string friend_code )
    {
        // The FriendRandomSearch reply is accepted by Notify but nothing is done with it.
        cSystem.ServerMgr.Connect_FriendRandomSearch( this, friend_code );
    }

    /// <summary>
    /// //! リクエスト
    /// </summary>
    public void FriendRequestConnectStart( int user_id )
    {
        // Any reply without a true result flag is shown as FRIEND_REQUEST_FAILED_1.
        cSystem.ServerMgr.Connect_FriendRequest( this, user_id );
    }
    #endregion

#region Notifies
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // The Unity bool conversion also rejects a destroyed subject, not just a null one.
        if (subject && subject.SubjectData != null)
        {
            for (var i = 0; i < subject.SubjectData.Count(); ++i)
            {
                switch (subject.SubjectData[i].Command)
                {
                    case Library.Common.telvarenDefine.eSendType.ConnectFinished:
                        {
                            // Argument[0] carries the connect type, cast through int to the enum,
                            // and Argument[1] carries the parsed reply.
                            cServerConnectManager.eConnectType command = (cServerConnectManager.eConnectType)(int)subject.SubjectData[i].Argument[0];
                            switch (command)
                            {
                                case cServerConnectManager.eConnectType.FriendList:
                                    {
                                        // The field is overwritten even when the cast yields null.
                                        // In that case the lists keep their old contents, and
                                        // CreateFriendList skips both tabs.
                                        var results = m_ReceiveFriendList = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveFriendList;
                                        if( results != null && results.results != null )
                                        {
                                            // Each FriendList response replaces the lists held so
                                            // far; an array missing from the response leaves its
                                            // list empty.
                                            m_FriendList.Clear();
                                            m_RequestList.Clear();
                                            m_RequestedList.Clear();
                                            if( results.results.friends != null ) m_FriendList.AddRange(results.results.friends);
                                            if( results.results.request_friends != null ) m_RequestList.AddRange(results.results.request_friends);
                                            if( results.results.requested_friends != null ) m_RequestedList.AddRange(results.results.requested_friends);
                                        }
                                        FriendListConnectSuccess();
                                    }
                                    break;
                                case cServerConnectManager.eConnectType.FriendRemove:
                                    {
                                        var results = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveFriendRemove;
                                        if( results != null && results.result )
                                        {
                                            // Removes every entry whose user_id matches the
                                            // selected plate's user, so duplicates are removed
                                            // too. The visible list is rebuilt only on the next
                                            // tab switch.
                                            m_FriendList.RemoveAll((cServerConnectManager.cFriendUserInfo x) => { return x.user_id == m_SelectFriendPlate.GetFriendInfo().user_id; });
                                            OnFriendNumberUpdate();
                                            MessagePopOpen( ePopmode.FRIEND_RELEASE_SUCCESS );
                                        }else {
                                            MessagePopOpen( ePopmode.FRIEND_RELEASE_FAILED );
                                        }
                                    }
                                    break;
                                case cServerConnectManager.eConnectType.FriendSearch:
                                    // A payload of another type casts to null and ends in the
                                    // SEARCH_FAILD popup.
                                    FriendSearchConnectSuccess(subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveFriendSearch);
                                    break;
                                case cServerConnectManager.eConnectType.FriendRandomSearch:
                                    break;

                                case cServerConnectManager.eConnectType.FriendRequest:
                                    // The request response is read as the type ConvertByJson gives
                                    // it, cReceiveFriendRequest.
                                    var request = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveFriendRequest;
                                    if( request != null && request.result )
                                    {
                                        MessagePopOpen( ePopmode.FRIEND_REQUEST );
                                    }else
                                    {
                                        // Every non-success reply, including a null one, gets the
                                        // same FAILED_1 message.
                                        MessagePopOpen( ePopmode.FRIEND_REQUEST_FAILED_1 );
                                    }
                                    break;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        // Runs after the replies above are handled, so their popups are already open when a
        // connect error is reported. If the check fails, the base Notify is skipped.
        if (!telvarenUtility.CheckNotifyConnectError(subject)) return false;

        // Other notify handling is left to cMonoBehaviourEx once the connect check passes.
        return base.Notify(subject);
    }
#endregion
}
