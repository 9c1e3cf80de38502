/*
 * A base scene component that finds or creates the System object when it wakes, publishes the
 * scene's define data to it, passes build flags to the scene's FSM, and asks the server manager to
 * connect the global domain in Start unless that domain is already initialized. Each frame it
 * spawns a short-lived tap effect at every touch that began. It creates popups, registers each one
 * under an increasing ID in a dictionary, and removes the entry when Notify receives that popup's
 * OnDestroy notification. Notify also records whether server errors count as session errors.
 * OnInitialize places prefab copies on the forward and backward canvases, whose children can then
 * be shown, hidden, searched or sent FSM events as groups. A connect-area FSM shows one of four
 * connecting or loading animations, and m_IsViewConnect tracks whether one is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Library.Common;

/// <summary>
/// シーン管理
/// </summary>
[AddComponentMenu( "Scripts/Behaviout/Base/Scene" )]
public abstract class cScene : cActor
{
	#region Serialize variable declaration
	/// <summary>
	/// Written to cSystem.SceneDefine in Awake and again by SetDefineData, so this scene's values
	/// override the default define data.
	/// </summary>
	[SerializeField]
	private cStringKeyValueSetting		m_DefineData;

	/// <summary>
	/// Parent used by StorageTemporary; when it is unassigned, storage requests leave the object
	/// where it is.
	/// </summary>
	[SerializeField]
	protected GameObject			m_TemporaryPlace;

	/// <summary>
	/// FSM behind the connecting and loading display; it receives SWITCH_1 to SWITCH_4 to show a
	/// variant and TRANSITION to exit.
	/// </summary>
	[SerializeField]
	private PlayMakerFSM			m_ConnectArea;

	[Header( "ポップアップ関連" )]
	[SerializeField]
	private cPopup				m_GeneralPurposePopup;

	/// <summary>
	/// Parent for the popups made by CreatePopup and CreateGeneralPurposePopup, and for objects
	/// passed to AttachObjectToPopupArea.
	/// </summary>
	[SerializeField]
	private Canvas				m_PopupTarget;		// popupの生成場所


	[Serializable]
	private sealed class cRectTransformList : cReorderableList< RectTransform > {}  // Inspectorのための宣言
	/// <summary>
	/// Prefab copied at each touch that begins and destroyed 0.375 seconds later.
	/// </summary>
	[SerializeField]
	[Header( "タップ演出" )]
	private RectTransform		m_TapEffect;

	/// <summary>
	/// Its RectTransform size converts screen pixels into anchored positions for the tap effect.
	/// </summary>
	[SerializeField]
	private CanvasScaler		m_TapCanvas;


	[SerializeField]
	[Header( "汎用UI" )]
	private Canvas				m_ForwardCanvas;

	/// <summary>
	/// Prefabs copied under m_ForwardCanvas by SetGeneralPurposeUserInterface, ahead of children
	/// already there and in the same order as this list.
	/// </summary>
	[SerializeField]
	[ReorderableList]
	private cRectTransformList	m_ForwardUI;



	[SerializeField]
	private Canvas				m_BackwardCanvas;

	[SerializeField]
	[ReorderableList]
	private cRectTransformList	m_BackwardUI;


	[SerializeField]
	[Header( "スプライト登録" )]
	private cFacePlateSpriteChanger	m_FacePlateSpriteChanger = null;	// フェイスプレート 

	[SerializeField]
	private cFavoriteChanger		m_FavoriteChanger        = null;	// お気に入り

	[SerializeField]
	private cPlayerPlateChanger		m_PlayerPlateChanger     = null;	// 名前プレート
	#endregion

	/// <summary>
	/// True while an animation is showing; each Visible method exits the current one first, and
	/// InvisibleConnect does nothing while this is false.
	/// </summary>
	private bool				m_IsViewConnect;		// 接続中アニメーション表示中か

	private cSystem				m_System;			// Systemオブジェクト

	/// <summary>
	/// Each new popup takes the current value, which is then incremented, so IDs start at 0 and
	/// rise by one for each popup this scene creates.
	/// </summary>
	private int					m_PopupIdCounter;		// POPUP用ID生成カウンタ

	/// <summary>
	/// Popups keyed by the ID they received at creation; Notify removes an entry when a popup
	/// reports OnDestroy with that ID.
	/// </summary>
	private Dictionary< int, cPopup >	m_PopupContainer = new Dictionary< int, cPopup >();

	/// <summary>
	/// Found under the child path "Fade/Image" in Awake and passed to the connect-error check in
	/// Notify; it stays null if that path is absent.
	/// </summary>
	private cFade				m_FadeObject;			// FadeComponent

	/// <summary>
	/// Set by Notify from ServerError and AppUpdate notifications.
	/// </summary>
	private bool				m_IsSessionError;		// セッション処理によってエラーステータスを返すか → エラーのCompleteハンドラに通知	

	private RectTransform			m_TapCanvasTransform;	// タップ演出用キャンバスのTransform


	// ポップアップのカウンタ	
	public int					CurrentPopupCount{ get{ return m_PopupContainer == null ? 0 : m_PopupContainer.Count; } }

	/// <summary>
	/// The RectTransform is fetched on the first read and cached; UpdateTapEffect checks
	/// m_TapCanvas before it reads this property.
	/// </summary>
	public RectTransform			TapCanvasTransform
	{
		get
		{
			if( m_TapCanvasTransform == null )
			{
				m_TapCanvasTransform	= m_TapCanvas.GetComponent< RectTransform >();
			}

			return m_TapCanvasTransform;
		}
	}

	public bool					IsViewConnect{ get{ return m_IsViewConnect; } }				// プロパティ(通信中Anim表示フラグ)

	public cFacePlateSpriteChanger		pFacePlateSpriteChanger	{ get{ return m_FacePlateSpriteChanger; } }	// プロパティ(フェイスプレート)
	public cFavoriteChanger			pFavoriteChanger	{ get{ return m_FavoriteChanger; } }		// プロパティ(お気に入り)
	public cPlayerPlateChanger		pPlayerPlateChanger	{ get{ return m_PlayerPlateChanger; } }		// プロパティ(名前プレート)

	/// <summary>
	/// シーンが読み込まれたタイミングで呼び出されます
	/// </summary>
	protected virtual void OnLevelWasLoaded( int level )
	{
		// Runs when a level loads: it forces garbage collection, registers this scene as the
		// current one and resets the frame rate to the default.
		cSystem.CollectGarbage( true );
		cSystem.SceneCtrl.Scene		= this;										// 現在のシーンオブジェクトとしてキャッシュ
		cSystem.SceneCtrl.SetFrameRate( telvarenDefine.DEFAULT_FPS );
	}

	/// <summary>
	/// 初期化. シーン毎に変化する初期化処理は可能な限り「OnInitialize()」内に記述してください
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// Search order is "System(Clone)", then "System"; if both searches fail, a new GameObject
		// with cSystem is created, so m_System is set below.
		GameObject		system_go	= GameObject.Find( "System(Clone)" );	// Hierarchyで生成した場合はClone付き.
		if( system_go == null )
		{
			system_go			= GameObject.Find( "System" );		// Prefabから生成した場合もあるので
		}

		if( system_go == null )								// Prefabバージョンは生成しない.
		{
			system_go			= new GameObject( "System" );
			system_go.AddComponent< cSystem >();
		}

		if( system_go )
		{
			m_System			= system_go.GetComponent< cSystem >();
		}
	
		// Systemのアクティブ化
		if( m_System != null && m_System.enabled == false )
		{
			// A System found in the hierarchy in a disabled state is re-enabled.
			m_System.enabled		= true;
		}

		// デフォルトの!DefineデータをSceneから上書きする
		cSystem.SceneDefine			= m_DefineData;

		// FSMにエディター情報を渡す
		if( pPlayMakerFSM != null )
		{
			// ビルドフラグを渡す
			SetValueFSM( "IsEditor",	Application.isEditor );		// エディター

			SetValueFSM( "IsDebugBuild",	Debug.isDebugBuild );		// デバッグビルド
		}

		// The fade is optional; if the child is missing, Notify receives a null fade object.
		Transform	 fade		= transform.FindChild( "Fade/Image" );
		if( fade )
		{
			m_FadeObject			= fade.GetComponent< cFade >();
		}
	}

	/// <summary>
	/// シーン毎に変化する初期化処理は可能な限り「OnInitialize()」内に記述してください
	/// </summary>
	protected override void Start()
	{
		base.Start();
		// Connects only when the server manager reports that the domain is not yet initialized, so
		// later scenes skip the connection.
		Connect_GlobalDomain();
	}

	protected override void Update()
	{
		base.Update();

		UpdateTapEffect();	// タップエフェクト
	}

	/// <summary>
	/// Instantiates each non-null prefab in basic under target; a null target or array does
	/// nothing.
	/// </summary>
	protected void CreateObjectWithAttachParent( Transform target, params Transform[] basic )
	{
		if(!target || basic == null )							return;

		// The copy leaves the caller's array unchanged. Each instance is moved to the first
		// sibling, so reversed placement keeps list order: for [A,B,C], C is placed, then B ahead
		// of it, then A, giving A,B,C ahead of the existing children.
		Transform[]	_temp	= new Transform[ basic.Length ];
		Array.Copy( basic, _temp, basic.Length );
		Array.Reverse( _temp );

		foreach( var c in _temp )
		{
			if( c != null )
			{
				Transform	t	= Instantiate< Transform >( c );
				t.SafeSetParent( target );				// 所属させる
				t.SafeSetSibling( telvarenDefine.eSiblingType.First );	// 表示順初段
			}
		}
	}

	// タップエフェクト
	private void UpdateTapEffect()
	{
		// The tap effect needs both the canvas and the prefab; if either is missing, nothing is
		// spawned.
		if( m_TapCanvas == null || m_TapEffect == null )
		{
			return;
		}

		// touch
		foreach( Touch t in Input.touches )
		{
			// Only touches that begin this frame spawn an effect, so a held finger spawns one
			// effect, not one per frame.
			if( t.phase != TouchPhase.Began )	continue;

			RectTransform trans	= Instantiate< RectTransform >( m_TapEffect );
			Destroy( trans.gameObject, 0.375f );
			trans.SafeSetParent( m_TapCanvas );

			Vector2		pos	= t.position;
			// Scales screen pixels to canvas units: on a 1080-pixel-wide screen with a canvas
			// width of 540, a touch at x=540 gives 270.
			pos.x			= pos.x / Screen.width  * TapCanvasTransform.sizeDelta.x;
			pos.y			= pos.y / Screen.height * TapCanvasTransform.sizeDelta.y;

			trans.SetAnchoredPosition( pos );
		}
	}

	/// <summary>
	/// 一時保存処理(TemporaryPlaceの子に移動させます)
	/// </summary>
	public void StorageTemporary( Component cmp )
	{
		// cmp must not be null, because its gameObject is read directly.
		this.StorageTemporary( cmp.gameObject );
	}

	/// <summary>
	/// 一時保存処理(TemporaryPlaceの子に移動させます)
	/// </summary>
	public void StorageTemporary( GameObject go )
	{
		if( m_TemporaryPlace == null )		return;

		go.SafeSetParent( m_TemporaryPlace );
	}

	/// <summary>
	/// シーン上のインターフェースを
	/// イベント名/イベント結果条件で遷移させます
	/// 再起動時に引き継ぐか否かもマスクで扱います
	/// </summary>
	private void TransitionChildTransformFsm( Transform parent, string event_name, bool is_restart_on_enable, params string[] check_state_name )
	{
		// Sends event_name to the PlayMakerFSMs on the direct children of parent; deeper
		// descendants are not visited.
		if(!parent )		return;

		foreach( Transform child in parent )
		{
		 	if( child == parent )	continue;			// 遷移要請元に一度きていた場合に判定を抜ける
			if(!child )		continue;

			PlayMakerFSM[]		components	= child.GetComponents< PlayMakerFSM >();
			if( components != null )
			{
				foreach( PlayMakerFSM fsm in components )
				{
					if(!fsm )							continue;
					// When is_restart_on_enable is true, FSMs whose RestartOnEnable is false are
					// skipped; when it is false, this setting filters nothing.
					if( is_restart_on_enable && fsm.Fsm != null && fsm.Fsm.RestartOnEnable != is_restart_on_enable )	continue;

					// With no state names, every remaining FSM gets the event; with names
					// {"Idle","Open"}, only an FSM whose active state is one of them passes.
					if( check_state_name != null && 0 < check_state_name.Length )
					{
						Func< string, bool >	func	= ( state ) => { return state == fsm.ActiveStateName; };

						// Select yields one flag per listed name, so an FSM reaches SendEvent only
						// when at least one flag is true, that is, when its active state is listed.
						bool[]			flags	= check_state_name.Select( func ).ToArray();
						if( flags == null || !flags.Contains( true ) )
						{
							continue;
						}
					}

					fsm.SendEvent( event_name );
				}
			}
		}
	}

	/// <summary>
	/// タッチ後に通信中のフェードを出す
	/// @notes 画面にタッチしたタイミングで表示
	/// </summary>
	public void VisibleConnectWithTouchOK()
	{
		// Any animation already showing is exited through InvisibleConnect first, then SWITCH_2
		// selects this variant; the other Visible methods send SWITCH_1, SWITCH_3 and SWITCH_4 in
		// the same way.
		if( m_ConnectArea == null )		return;

		if( m_IsViewConnect ){	InvisibleConnect();	}

		m_ConnectArea.SendEvent( "SWITCH_2" );
		m_IsViewConnect		= true;
	}


	/// <summary>
	/// タッチ後に通信中のフェードを出す
	/// @notes 画面にタッチしたタイミングで表示
	/// </summary>
	public void VisibleConnectWithTouchNG()
	{
		if( m_ConnectArea == null )		return;

		if( m_IsViewConnect ){	InvisibleConnect();	}

		m_ConnectArea.SendEvent( "SWITCH_1" );
		m_IsViewConnect		= true;
	}

	/// <summary>
	/// タッチ後に通信中のフェードを出す
	/// @notes 画面にタッチしたタイミングで表示
	/// </summary>
	public void VisibleLoadingWithTouchOK()
	{
		if( m_ConnectArea == null )		return;

		if( m_IsViewConnect ){	InvisibleConnect();	}

		m_ConnectArea.SendEvent( "SWITCH_3" );
		m_IsViewConnect		= true;
	}

	/// <summary>
	/// タッチ後に通信中のフェードを出す
	/// @notes 画面にタッチしたタイミングで表示
	/// </summary>
	public void VisibleLoadingWithTouchNG()
	{
		if( m_ConnectArea == null )		return;

		if( m_IsViewConnect ){	InvisibleConnect();	}

		m_ConnectArea.SendEvent( "SWITCH_4" );
		m_IsViewConnect		= true;
	}

	/// <summary>
	/// 通信中Animation非表示
	/// </summary>
	public void InvisibleConnect()
	{
		if( m_ConnectArea == null )		return;

		// The exit event goes out only while an animation is showing, so repeated calls send
		// TRANSITION once.
		if( !m_IsViewConnect )			return;

		m_ConnectArea.SendEvent( "TRANSITION" );	// Exit
		m_IsViewConnect		= false;
	}

	/// <summary>
	/// Copies m_GeneralPurposePopup exactly as CreatePopup copies its argument; returns null when
	/// no prefab is set.
	/// </summary>
	public cPopup CreateGeneralPurposePopup()
	{
		if(!m_GeneralPurposePopup )	return null;

		cPopup		popup	= Instantiate< cPopup >( m_GeneralPurposePopup );

		// Registered under the counter value before the increment, which is the same value given
		// to UniqueID below.
		m_PopupContainer.Add( m_PopupIdCounter, popup );

		if( m_PopupTarget )
		{
			popup.SafeSetParent( m_PopupTarget );
		}

		// 監視
		popup.AttachObserver( this );

		// Post-increment: the first popup gets ID 0 and the next gets 1.
		popup.UniqueID	= m_PopupIdCounter++;

		return popup;
	}

	/// <summary>
	/// ポップアップを生成する
	/// </summary>
	public cPopup CreatePopup( cPopup popupbase )
	{
		if(!popupbase )		return null;

		cPopup		popup	= Instantiate< cPopup >( popupbase );

		m_PopupContainer.Add( m_PopupIdCounter, popup );

		if( m_PopupTarget ){ 	popup.SafeSetParent( m_PopupTarget );	}

		// 監視
		popup.AttachObserver( this );

		popup.UniqueID	= m_PopupIdCounter++;

		return popup;
	}

	/// <summary>
	/// シーン固有の!Definr情報を設定
	/// </summary>
	public void SetDefineData( cStringKeyValueSetting define_data )
	{
		// Replaces the scene's define data and republishes it to cSystem.SceneDefine at once.
		m_DefineData	= define_data;
		cSystem.SceneDefine	= m_DefineData;
	}


	/**********************************************************************/
	/* Connect                                                            */
	/**********************************************************************/
	protected void Connect_GlobalDomain()
	{
		// Requires a System found or created in Awake.
		if( m_System && !cSystem.ServerMgr.IsInitDomain )
		{
			cSystem.ServerMgr.Connect_GlobalDomain( m_System );
		}
	}

	/// <summary>
	/// 観察対象由来の通知処理
	/// </summary>
	/// <returns>true:処理した/false:無処理</returns>
	public override bool Notify( cMonoBehaviourEx subject )
	{
		// エラー(Maintenanceシーンへの遷移)
		if( !telvarenUtility.CheckNotifyConnectError( subject, m_FadeObject, (this is cSceneMaintenance), null, null ) )
		{
			// When the connect-error check fails, the method returns false without reading the
			// data or calling the base handler.
			return false;
		}

		// 通信ステータスの取得
		if( subject && subject.SubjectData != null )
		{
			// Server
			if( subject is cServerConnectManager )
			{
				// 通知データの数だけ回す
				for( int i = 0 ; i < subject.SubjectData.Count() ; i++ )
				{
					// Each entry is handled according to its Command; commands not listed below
					// are ignored.
					Library.DesignPattern.cSubjectData.cData	data = subject.SubjectData[ i ];
					switch( data.Command )
					{
						// 接続完了
						case telvarenDefine.eSendType.ConnectFinished:
						{
							// ドメインごとの初期化のため
							cServerConnectManager.eConnectType		finished_domain	= (cServerConnectManager.eConnectType)(int)data.Argument[ 0 ];
						}
						break;

						case telvarenDefine.eSendType.ServerError:
						{
							// セッションエラーのステータスかどうなのかを確認する
							int	session_err_code	= -1;
							// A server error counts as a session error only when the global
							// SESSION_ERROR_CODE parses as an int equal to Argument[3]; a setting
							// of "401" with code 401 gives true, and any other combination gives
							// false.
							m_IsSessionError		= ( int.TryParse( cSystem.GlobalDefine.GetValue( "SESSION_ERROR_CODE" ), out session_err_code ) && (int)subject.SubjectData[ i ].Argument[ 3 ] == session_err_code );
						}
						break;

						// バージョン切れ
						case telvarenDefine.eSendType.AppUpdate:
						{
							// TransitionシーンとTitleシーンとLogo以外はセッションエラー
							m_IsSessionError	= ( !(this is cSceneTransition) && !(this is cSceneTitle) && !(this is cSceneLogo) );
						}
						break;
					}
				}
			}
			// Popup
			else if( subject is cPopup )
			{
				// 破棄イベント
				for( int i = 0 ; i < subject.SubjectData.Count() ; i++ )
				{
					// 通信コードの種類を取得
					telvarenDefine.eSendType	type = subject.SubjectData[ i ].Command;

					// Only OnDestroy entries are handled; Argument[0] is the popup ID to drop, and
					// a missing ID is ignored.
					if( type != telvarenDefine.eSendType.OnDestroy )	continue;

					if( subject.SubjectData[ i ].Argument != null && 0 < subject.SubjectData[ i ].Argument.Length )
					{
						int		popup_id	= (int)subject.SubjectData[ i ].Argument[ 0 ];

						// 存在するようならDictionaryから削除する
						if( m_PopupContainer.ContainsKey( popup_id ) )
						{
							m_PopupContainer.Remove( popup_id );
						}
					}
				}
			}
		}

		// Popup and server notifications still go on to the base class, whose return value becomes
		// the result.
		return base.Notify( subject );
	}

	/// <summary>
	/// 決定音
	/// </summary>
	public void OnEmitSound_Decide()
	{
		cSystem.AudioMgr.GetValue( "Prefab/Audio/SE/se1" );	// 強引に鳴らしているサンプル
	}

	public void OnEmitSound_Cancel()
	{
		cSystem.AudioMgr.GetValue( "Prefab/Audio/SE/se2" );	// 強引に鳴らしているサンプル
	}

	/// <summary>
	/// シーン毎に変化する初期化処理
	/// </summary>
	protected virtual bool OnInitialize()
	{
		// 汎用ユーザーインターフェイスのセット
		SetGeneralPurposeUserInterface();

		// Always returns true; an override that does not call this base skips the forward and
		// backward UI placement.
		return true;
	}

	/// <summary>
	/// 最優先
	/// </summary>
	protected virtual void OnTop()
	{
		// Sends TRANSITION to the FSMs on the children of both canvases, with no restart or state
		// filtering.
		TransitionForwardInterfaceFSM( "TRANSITION", false );
		TransitionBackwardInterfaceFSM( "TRANSITION", false );
	}

	/// <summary>
	/// タイトルへ戻る
	/// </summary>
	protected virtual void OnToTitle()
	{
		// Loop audio is stopped and an empty BGM name is played before Title is loaded.
		cSystem.AudioMgr.StopLoop();	// loop bgmのみ停止
		
		cSystem.AudioMgr.PlayBGM( string.Empty, 0.0f, 0.0f, null );

		cSystem.SceneCtrl.LoadScene( "Title", true );
	}

	/// <summary>
	/// ひとつ前のシーン
	/// </summary>
	protected virtual void OnToPrevScene()
	{
		// Memo:タイトルシーンからは戻る画面が存在しない
		if( string.IsNullOrEmpty( cSystem.SceneCtrl.PrevSceneName ) )
		{
			// An empty previous-scene name falls back to Title.
			cSystem.SceneCtrl.LoadScene( "Title", true );
		}
		else
		{
			cSystem.SceneCtrl.LoadPrevLevel();
		}
	}

	/// <summary>
	/// 汎用UIを扱えるようにする
	/// </summary>
	private void SetGeneralPurposeUserInterface()
	{
		// 配置
		if( m_BackwardUI != null && m_BackwardUI.Value != null && m_BackwardCanvas )
		{
			// Backward copies are placed before forward copies; each side needs its list, the
			// list's values and its canvas.
			CreateObjectWithAttachParent( m_BackwardCanvas.transform, m_BackwardUI.Value.ToArray() );
		}
		if( m_ForwardUI != null && m_ForwardUI.Value != null && m_ForwardCanvas )
		{
			CreateObjectWithAttachParent( m_ForwardCanvas.transform, m_ForwardUI.Value.ToArray() );
		}
	}

	/// <summary>
	/// 指定されたイベント名を前面オブジェクトに対して TransitionFSM( が可能ならさせる)
	/// パラメータ2に true の場合は OnEnable 時に TransitionFSM( を再起動させる
	/// </summary>
	protected void TransitionForwardInterfaceFSM( string event_name, bool is_restart_on_enable, params string[] check_state_name )
	{
		if(!m_ForwardCanvas)						return;

		TransitionChildTransformFsm( m_ForwardCanvas.transform, event_name, is_restart_on_enable, check_state_name );
	}

	/// <summary>
	/// 前面に配置されているオブジェクトを可視化する
	/// </summary>
	public void VisibleForwardInterface()
	{
		// These show and hide methods toggle the canvas children through SafeSetActivateChild and
		// do nothing when the canvas is unassigned.
		if(!m_ForwardCanvas)					return;

		// アクティブ化する
		m_ForwardCanvas.SafeSetActivateChild( true );
	}

	/// <summary>
	/// 前面に配置されているオブジェクトを不可視化する
	/// </summary>
	public void InvisibleForwardInterface()
	{
		if(!m_ForwardCanvas)					return;

		// 非アクティブ化する
		m_ForwardCanvas.SafeSetActivateChild( false );
	}

	/// <summary>
	/// 前面に配置されているオブジェクトを可視化する
	/// </summary>
	public void VisibleForwardInterfaceByName( string name )
	{
		if(!m_ForwardCanvas)					return;

		// アクティブ化する
		m_ForwardCanvas.SafeSetActivateChild( name, true );
	}

	/// <summary>
	/// 前面に配置されているオブジェクトを不可視化する
	/// </summary>
	public void InvisibleForwardInterfaceByName( string name )
	{
		if(!m_ForwardCanvas)					return;

		// 非アクティブ化する
		m_ForwardCanvas.SafeSetActivateChild( name, false );
	}

	/// <summary>
	/// 前面に配置されている指定したオブジェクトのコンポーネントを取得する
	/// </summary>
	public T GetForwardInterface< T >( string name ) where T : UnityEngine.MonoBehaviour
	{
		if(!m_ForwardCanvas)					return null;

		// Returns the first component of type T whose object name starts with name, so "Button"
		// matches "ButtonOK"; GetComponentsInChildren's default call skips inactive objects.
		T[]		all_cmp	= m_ForwardCanvas.GetComponentsInChildren< T >();
		if( all_cmp == null )					return null;

		return all_cmp.FirstOrDefault( ( cmp ) => { return cmp.name.StartsWith( name ); } );
	}

	/// <summary>
	/// 前面に配置されている指定したオブジェクトを取得する
	/// </summary>
	public Transform GetForwardInInterface( string name )
	{
		// FindChild matches an exact child name or slash path, unlike the prefix search in
		// GetForwardInterface.
		return (!m_ForwardCanvas) ? null : m_ForwardCanvas.transform.FindChild( name );
	}

	/// <summary>
	/// 指定されたイベント名を背面オブジェクトに対して TransitionFSM する
	/// パラメータ2に true の場合は OnEnable 時に TransitionFSM を再起動させる
	/// </summary>
	protected void TransitionBackwardInterfaceFSM( string event_name, bool is_restart_on_enable, params string[] check_state_name )
	{
		if(!m_BackwardCanvas)						return;

		TransitionChildTransformFsm( m_BackwardCanvas.transform, event_name, is_restart_on_enable, check_state_name );
	}

	/// <summary>
	/// 背面に配置されているオブジェクトを可視化する
	/// </summary>
	public void VisibleBackwardInterface()
	{
		if(!m_BackwardCanvas)					return;

		// アクティブ化する
		m_BackwardCanvas.SafeSetActivateChild( true );
	}

	/// <summary>
	/// 背面に配置されているオブジェクトを不可視化する
	/// </summary>
	public void InvisibleBackwardInterface()
	{
		if(!m_BackwardCanvas)					return;

		// 非アクティブ化する
		m_BackwardCanvas.SafeSetActivateChild( false );
	}

	/// <summary>
	/// 背面に配置されているオブジェクトを可視化する
	/// </summary>
	public void VisibleBackwardInterfaceByName( string name )
	{
		if(!m_BackwardCanvas)					return;

		// アクティブ化する
		m_BackwardCanvas.SafeSetActivateChild( name, true );
	}

	/// <summary>
	/// 背面に配置されているオブジェクトを不可視化する
	/// </summary>
	public void InvisibleBackwardInterfaceByName( string name )
	{
		if(!m_BackwardCanvas)					return;

		// 非アクティブ化する
		m_BackwardCanvas.SafeSetActivateChild( name, false );
	}

	/// <summary>
	/// 背面に配置されている指定したオブジェクトのコンポーネントを取得する
	/// </summary>
	public T GetBackwardInterface< T >( string name ) where T : UnityEngine.MonoBehaviour
	{
		if(!m_BackwardCanvas)					return null;

		T[]		all_cmp	= m_BackwardCanvas.GetComponentsInChildren< T >();
		if( all_cmp == null )					return null;

		// Same prefix match as GetForwardInterface, run over the backward canvas.
		return all_cmp.FirstOrDefault( ( cmp ) => { return cmp.name.StartsWith( name ); } );
	}

	/// <summary>
	/// 背面に配置されている指定したオブジェクトを取得する
	/// </summary>
	public Transform GetBackwardInInterface( string name )
	{
		return (!m_BackwardCanvas) ? null : m_BackwardCanvas.transform.FindChild( name );
	}

	/// <summary>
	/// ポップアップの親になる場所にオブジェクトを連結させる
	/// </summary>
	public void AttachObjectToPopupArea( GameObject go )
	{
		if(!go )		return;

		// Places go under m_PopupTarget, the parent that popups are created under.
		go.SafeSetParent( m_PopupTarget );
	}

	/// <summary>
	/// ポップアップの親になる場所にオブジェクトを連結させる
	/// </summary>
	public void AttachObjectToPopupArea( Component cmp )
	{
		if( cmp )
		{
			this.AttachObjectToPopupArea( cmp.gameObject );
		} 
	}
}
