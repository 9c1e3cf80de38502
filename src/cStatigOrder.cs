/*
 * Drives the team batting-order screen. Start copies the first team's order from
 * cGlobalData.gameTeamData[0] into the local array m_MyTeamData, and OrderUpdate draws names, name
 * plates and position icons from it. Touch callbacks form a small state machine: Member_Press
 * (DONTTOUCH to FIRST_TOUCH), Member_PointerEnter/Exit (SECOND_SELECT and back), then Member_Drop
 * swaps entries through cOrderFormData, or Member_Release/DontRelease cancels. Edits only set
 * ChangeDataFlg, and Update redraws once on the next frame. Confirming the popup writes the local
 * array back to the global order and sends PlayMaker the "TRANSITION" event; the volume and jingle
 * handlers are separate sound controls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;



public class cStatigOrder : MonoBehaviour
{
	/// <summary>
	/// Touch numbers 0 to 8 are batting slots. Numbers from 9 up to TEAMMEMBER_MAX - 1 are bench
	/// rows, indexed as no - 9 in the m_Sub* arrays, so 11 is bench row 2.
	/// </summary>
	private const int 	ORDERMEMBER_MAX 	= 9;
	/// <summary>
	/// Any touch number below this is an order or bench member; 17 is the last one, bench row 8.
	/// </summary>
	private const int 	TEAMMEMBER_MAX 		= 18;

	/// <summary>
	/// Position icons report their touch number as 20 plus the slot index, so 22 is the icon of
	/// slot 2. Start also uses this value as the EventSystem drag threshold in pixels.
	/// </summary>
	private const int	POSITION_START 		= 20;

	// タッチイベント
	public enum eTOUCH_EVENT
	{
		DONTTOUCH,		// タッチしてない
		FIRST_TOUCH,	// タッチした
		SECOND_SELECT	// 入れ替え先を選択した
	}
	
	
	/// <summary>
	/// ローカル変数
	/// </summary>
	cOrderFormData.Parameta[] 	m_MyTeamData;

	/// <summary>
	/// Every edit sets this flag. Update redraws once and clears it, so several edits made in one
	/// frame cause a single OrderUpdate.
	/// </summary>
	bool ChangeDataFlg 			= false;
	/// <summary>
	/// Set in Member_Press and cleared only in Start. While it is set, Member_DontRelease in
	/// SECOND_SELECT restores the highlight colours.
	/// </summary>
	bool SecondTouchFlg 		= false;
	/// <summary>
	/// Set after a release or drop. Update then counts frames in cnt before it re-enables the
	/// status window button.
	/// </summary>
	bool TouchActionOKFlg 		= false;

	/// <summary>
	/// Frame counter for TouchActionOKFlg, reset to 0 on release or drop. Update sees 0, 1 and 2
	/// without acting, and on the fourth call cnt is 3, which is greater than 2, so the button is
	/// enabled.
	/// </summary>
	int cnt;
	
	// Inspector
	// サブオーダーオブジェクト
	[SerializeField]
	private GameObject[] 	m_SubOrderObject 	= null;
	// オーダー
	[SerializeField]
	private Text[]			m_OrderName 		= null;	
	/// <summary>
	/// Bench rows, indexed by touch number minus ORDERMEMBER_MAX.
	/// </summary>
	[SerializeField]
	private Text[]			m_SubName 			= null;	

	/// <summary>
	/// Batting-slot arrays, indexed directly by slot 0 to 8.
	/// </summary>
	[SerializeField]
	private Image[]			m_OrderNamePlate 	= null;	
	[SerializeField]
	private Image[]			m_SubNamePlate 		= null;	
	/// <summary>
	/// Position icons per batting slot. Pointer events report them as POSITION_START plus this
	/// index.
	/// </summary>
	[SerializeField]
	private Image[]			m_OrderPosition 	= null;

	// オーダー決定ボタン
	[SerializeField]
	private cButtonTouchEffect
					m_ButtonBaseBoll		= null;

	// リセットボタン
	[SerializeField]
	private cButtonTouchEffect	
					m_ButtonReset 			= null;

	[SerializeField]
	private cGameMain
					m_GameMain 				= null;

	/// <summary>
	/// Maps position codes to name-plate and position-icon sprites.
	/// </summary>
	[SerializeField]
	private cOrderData
					m_OrderData				= null;

	/// <summary>
	/// Floating marker shown during a drag and moved by SetDragEventPosition.
	/// </summary>
	[SerializeField]
	private GameObject
					m_ChangeObject			= null;
	/// <summary>
	/// Not set in the Inspector. Start reads it from m_ChangeObject, and it stays null if that
	/// object has no Image.
	/// </summary>
	private Image
					m_ChangeImage			= null;
	[SerializeField]
	private Text
					m_ChangeText			= null;

	/// <summary>
	/// Lazily cached RectTransform of m_ChangeObject.
	/// </summary>
	RectTransform rect_transform	= null;

	[SerializeField]
	private GameObject
					m_HelpWindow				= null;
	
	// ステータスウィンドウ表示オブジェクト
	[SerializeField]
	private GameObject[]	
				 	m_StateObject 		= null;
	// ステータスウィンドウ
	[SerializeField]
	private cCharactorStatus[]	
				 	m_StateWindow 		= null;
	// ステータスウィンドウボタン
	[SerializeField]
	private Button m_StateWindowButton 	= null;

	// 試合を始めるポップアップ
	[SerializeField]
	private cPopupController
					m_GotoNextPopup		= null;

	/// <summary>
	/// [0] holds the pressed touch number and [1] the hovered target; -1 means none.
	/// </summary>
	int[] 			m_TouchNo 			= new int[2];

	eTOUCH_EVENT	m_TouchEventOrder 	= eTOUCH_EVENT.DONTTOUCH;
	
	// チュートリアルスクリプト
	[SerializeField]
	private cAdvScriptPlayer
					m_ScriptPlayer		= null;

	// ボリューム
	private float[]	m_Volume			= null;
	
	/// <summary>
	/// Index 0 shows the Jingle volume and index 1 the JingleSP volume.
	/// </summary>
	[SerializeField]
	private Text[]		m_VolumeText	= null;
	
	// サウンドメインスクリプト
	[SerializeField]
	private cSoundMain
			 		m_SoundMain 		= null;

	/// <summary>
	/// Receives "TRANSITION" once the order is confirmed.
	/// </summary>
	[SerializeField]
	private PlayMakerFSM
					m_PlayMaker 		= null;
    
	// プロパティ
	RectTransform
					m_RectTransform 	= null;
	/// <summary>
	/// Lazily cached RectTransform of this panel. Its sizeDelta scales viewport coordinates in
	/// SetDragEventPosition.
	/// </summary>
	private RectTransform pRectTransform
	{
		get
		{
			if( m_RectTransform == null )
			{
				m_RectTransform = this.gameObject.GetComponent<RectTransform>();
			}
			
			return m_RectTransform;
		}
	}

	Canvas
					m_Canvas 			= null;
	/// <summary>
	/// Lazily cached Canvas on this object. Its worldCamera converts the pointer's screen position
	/// to a viewport position.
	/// </summary>
	private Canvas pCanvas
	{
		get
		{
			if( m_Canvas == null )
			{
				m_Canvas = this.gameObject.GetComponent<Canvas>();
			}
			
			return this.m_Canvas;
		}
	}

	/// <summary>
	/// Holds the EventSystem's own drag threshold, saved in Start and restored in PopupOK_Press. It
	/// stays 100 only if no EventSystem is found.
	/// </summary>
	int pixelDragThreshold = 100;
    /// <summary>
    /// 初期化
    /// </summary>
    void Start ()
	{
		// The working array is allocated only when the global order is non-null and has entries;
		// otherwise m_MyTeamData is left unassigned.
		ChangeDataFlg 			= false;
		SecondTouchFlg 			= false;
		TouchActionOKFlg 		= false;
		cnt						= 0;

		if( cGlobalData.gameTeamData[0].order != null )
		{
			int orderCount 			= cGlobalData.gameTeamData[0].order.Length;
			if( orderCount > 0 )
			{
				this.m_MyTeamData 		= new cOrderFormData.Parameta[ orderCount ];
			}
		}

		// オーダーデータ保存
		cGlobalData.SaveMyTeamOrderData();

		// データ初期化
		InitTeamData();

		// 更新
		OrderUpdate();

		// Two volume slots: 0 for Jingle and 1 for JingleSP.
		m_Volume			= new float[2];

		float fvalue 		= 0.0f;
		// If a config string does not parse, that slot keeps its default of 0.
		if( float.TryParse( cSystem.GlobalDefine.GetValue("DEFAULT_ANDROID_JINGLE_VOLUME"), out fvalue ) )
		{
			m_Volume[0]			= fvalue;			
		}

		if( float.TryParse( cSystem.GlobalDefine.GetValue("DEFAULT_ANDROID_SOUNDPOOL_JINGLE_VOLUME"), out fvalue ) )
		{
			m_Volume[1]			= fvalue;
		}

		m_TouchEventOrder 			= eTOUCH_EVENT.DONTTOUCH;
		m_TouchNo[0]				= -1;
		m_TouchNo[1]				= -1;

		m_StateObject[0].SetActive( false );
		m_StateObject[1].SetActive( false );
		m_HelpWindow.SetActive( true );

		// 入れ替え座席表示
		if(m_ChangeObject != null)
		{
			// m_ChangeImage is reused by Member_Press to show the dragged plate or icon.
			m_ChangeImage		= m_ChangeObject.GetComponent<Image>();
		}

		// ボリューム表示
		if( m_VolumeText[ 0 ] != null )
		{
			m_VolumeText[ 0 ].text 	= m_Volume[ 0 ].ToString();
		}

		if( m_VolumeText[ 1 ] != null )
		{
			m_VolumeText[ 1 ].text 	= m_Volume[ 1 ].ToString();
		}

		// ステータスウィンドウボタン
		if( m_StateWindowButton != null )
		{
			m_StateWindowButton.enabled	= true;
		}

		// チュートリアル
		if( cGlobalData.tutorialId >= cGlobalData.TUTORIAL_ORDER &&
			cGlobalData.tutorialId <  cGlobalData.TUTORIAL_ORDER_END )
		{
			// The tutorial controller is activated only for tutorial ids in the half-open range
			// [TUTORIAL_ORDER, TUTORIAL_ORDER_END).
			m_GameMain.pTutorialCtrl.SafeSetActivate( true, false );
		}

		// Saves the current drag threshold and replaces it with POSITION_START, 20 pixels, until
		// PopupOK_Press restores it.
		EventSystem system = m_GameMain.GetComponent<EventSystem>();
		if( system != null )
		{
			this.pixelDragThreshold 	= system.pixelDragThreshold;
			system.pixelDragThreshold 	= POSITION_START;
		}
	}

	void Update()
	{
		// Edits from the touch handlers, reset and auto-order all land here, one frame after the
		// call that made them.
		if( this.ChangeDataFlg )
		{
			this.OrderUpdate();
			this.ChangeDataFlg 	= false;
		}

		if( this.TouchActionOKFlg )
		{
			// See cnt: the button returns on the fourth Update after a release or drop.
			if( cnt > 2 )
			{
				// ステータスウィンドウボタン
				if( m_StateWindowButton != null )
				{
					m_StateWindowButton.enabled	= true;
				}

				TouchActionOKFlg 	= false;
			}
			cnt++;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void InitTeamData()
	{
		// Fills any null slot, then copies battingorder, charactorid and mainposition index by
		// index from the global order. The global order must have at least as many entries as
		// m_MyTeamData.
		for(int i=0; i<this.m_MyTeamData.Length; i++)
		{
			if( m_MyTeamData[ i ] == null )
			{
				m_MyTeamData[ i ] 	= new cOrderFormData.Parameta();
			}

			this.m_MyTeamData[i].battingorder 	= cGlobalData.gameTeamData[0].order[i].battingorder;
			this.m_MyTeamData[i].charactorid 	= cGlobalData.gameTeamData[0].order[i].charactorid;
			this.m_MyTeamData[i].mainposition 	= cGlobalData.gameTeamData[0].order[i].mainposition;
		}
		
		m_TouchEventOrder 		= eTOUCH_EVENT.DONTTOUCH;
		m_TouchNo[0]			= -1;
		m_TouchNo[1]			= -1;
		
		m_StateObject[0].SetActive( false );
		m_StateObject[1].SetActive( false );
		m_HelpWindow.SetActive( true );

		// ステータスウィンドウボタン
		if( m_StateWindowButton != null )
		{
			m_StateWindowButton.enabled	= true;
		}
		
		// 入れ替え座席表示
		if(m_ChangeObject != null)
		{
			m_ChangeObject.SetActive( false );
		}
		
		// 座席リセット
		for( int i=0; i<this.m_OrderPosition.Length; i++ )
		{
			// Opaque white for plates and icons and opaque black for text. A press dims these to
			// alpha 0.5, and the release paths restore the same values.
			m_OrderPosition[i].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		}
		
		for( int i=0; i<this.m_OrderNamePlate.Length; i++ )
		{
			m_OrderNamePlate[i].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		}
		
		for( int i=0; i<this.m_OrderName.Length; i++ )
		{
			m_OrderName[i].color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
		}
		
		for( int i=0; i<this.m_SubNamePlate.Length; i++ )
		{
			m_SubNamePlate[i].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		}
		
		for( int i=0; i<this.m_SubName.Length; i++ )
		{
			m_SubName[i].color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
		}
		
		// サブメンバー
		for( int i=0; i<m_SubOrderObject.Length; i++ )
		{
			// Every bench row starts hidden. OrderUpdate shows only the rows that get a character.
			m_SubOrderObject[i].SetActive( false );
		}
	}

	/// <summary>
	/// Each entry's battingorder, not its array index, chooses the display row. For example,
	/// battingorder 3 writes m_OrderName[3], and battingorder 12 writes m_SubName[3] and shows
	/// bench row 3.
	/// </summary>
	private void OrderUpdate()
	{
		// オーダー
		for(int i = 0; i < m_MyTeamData.Length; i++)
		{
			int no 						= this.m_MyTeamData[i].battingorder;
			// A null result means the character id was not found in the team.
			cCharactorData.Parameta cData 	= cGlobalData.gameTeamData[0].GetCheckID( this.m_MyTeamData[i].charactorid );

			if( cData != null )
			{
				// The plate uses the character's own mainposition, while the icon uses the entry's
				// assigned mainposition. A player moved to a new position therefore keeps their
				// usual plate but shows the new icon.
				if( no < ORDERMEMBER_MAX )
				{
					// 名前
					m_OrderName[no].text 		= cData.GetFamilyName();
					// 名前プレート
					m_OrderNamePlate[no].sprite = m_OrderData.GetNamePlateSprite( cData.mainposition );
					
					// ポジション
					m_OrderPosition[no].sprite 	= m_OrderData.GetPositionSprite( this.m_MyTeamData[i].mainposition );
				}
				else if( no >= ORDERMEMBER_MAX )
				{
					// 名前
					m_SubName[no-ORDERMEMBER_MAX].text 		= cData.GetFamilyName();
					// 名前プレート
					m_SubNamePlate[no-ORDERMEMBER_MAX].sprite = m_OrderData.GetNamePlateSprite( cData.mainposition );
					m_SubOrderObject[no-ORDERMEMBER_MAX].SetActive( true );
				}
			}
			else
			{
				// When the lookup fails, the bench row is hidden by array index i rather than by
				// battingorder.
				if( i >= ORDERMEMBER_MAX )
				{
					m_SubOrderObject[i-ORDERMEMBER_MAX].SetActive( false );
				}

				Debug.Log( "charadata None :: i = "+i+" :: id = "+this.m_MyTeamData[ i ].charactorid );
			}
		}
	}

	// リセット
	private void OrderReset()
	{
		// Copies the global order back in. Only PopupOK_Press writes to that order here, so this
		// returns to the order loaded in Start or the last confirmed one.
		for( int i=0; i<this.m_MyTeamData.Length; i++ )
		{
			this.m_MyTeamData[i].battingorder 	= cGlobalData.gameTeamData[0].order[i].battingorder;
			this.m_MyTeamData[i].charactorid 	= cGlobalData.gameTeamData[0].order[i].charactorid;
			this.m_MyTeamData[i].mainposition 	= cGlobalData.gameTeamData[0].order[i].mainposition;
		}

		// The redraw happens in the next Update.
		ChangeDataFlg 				= true;
	}

	// オーダーボタン
	public void OrderOK_Release()
	{
		// Plays the release effect, then asks for confirmation; PopupOK_Press and
		// PopupCancel_Press are the callbacks.
		if( m_ButtonBaseBoll != null )
		{
			m_ButtonBaseBoll.Release();
		}
		
		if( m_GotoNextPopup != null )
		{
			string message	= string.Empty;
			message 		= "このオーダーで\n試合を開始してよろしいでしょうか？";

			m_GotoNextPopup.OnPopupOpenOKCancel( message, PopupOK_Press, PopupCancel_Press );
		}
	}

	/// <summary>
	/// Called when the pointer leaves the button before release. It only restores the button's look
	/// and opens no popup.
	/// </summary>
	public void OrderOK_DontRelease()
	{
		if( m_ButtonBaseBoll != null )
		{
			m_ButtonBaseBoll.Release();
		}
	}

	public void OrderOK_Press()
	{
		if( m_ButtonBaseBoll != null )
		{
			m_ButtonBaseBoll.Press();
		}
	}

	// Reset
	public void Reset_Release()
	{
		// The reset runs only when the button reference is set.
		if( m_ButtonReset != null )
		{
			m_ButtonReset.Release();
			OrderReset();
		}
	}
	
	public void Reset_DontRelease()
	{
		if( m_ButtonReset != null )
		{
			m_ButtonReset.Release();
		}
	}
	
	public void Reset_Press()
	{
		if( m_ButtonReset != null )
		{
			m_ButtonReset.Press();
		}
	}
	
	/// <summary>
	/// ポップアップOK押下時
	/// </summary>
	public void PopupOK_Press()
	{
		// Restores the drag threshold saved in Start before leaving the screen.
		EventSystem system = m_GameMain.GetComponent<EventSystem>();
		if( system != null )
		{
			system.pixelDragThreshold = pixelDragThreshold;
		}

		for( int i=0; i<m_MyTeamData.Length; i++ )
		{
			// Writes back by index, so entry i of the working array replaces global entry i.
			cGlobalData.gameTeamData[ 0 ].order[ i ].battingorder = m_MyTeamData[ i ].battingorder;
			cGlobalData.gameTeamData[ 0 ].order[ i ].charactorid = m_MyTeamData[ i ].charactorid;
			cGlobalData.gameTeamData[ 0 ].order[ i ].mainposition = m_MyTeamData[ i ].mainposition;
		}

		// SetRealPosition is called only after all entries have been copied back.
		cGlobalData.gameTeamData[ 0 ].SetRealPosition();

		m_PlayMaker.SendEvent("TRANSITION");
	}
	
	/// <summary>
	/// ポップアップCANCEL押下時
	/// </summary>
	public void PopupCancel_Press()
	{

	}

	// 適正オーダー
	public void OnOmakase()
	{
		// Replaces the whole working array with the array this global call returns; the redraw
		// happens in the next Update.
		m_MyTeamData 			= cGlobalData.gameTeamData[ 0 ].GetOrderRelySetForOrderDataOnly(m_MyTeamData);
		ChangeDataFlg 			= true;
	}

	/// <summary>
	/// ウィンドウ変更
	/// </summary>
	public void ChangeWindow()
	{
		// Applies only when the first status window exists and is visible.
		if( m_StateWindow[ 0 ] != null && m_StateObject[ 0 ].activeSelf )
		{
			m_StateWindow[ 0 ].StatusChange();
		}
	}

	// タッチ・マウスアップ
	public void Member_Release( int no )
	{
		// In the two slide tutorials, any release sends "BACK" to the tutorial's PlayMaker.
		if( cGlobalData.tutorialId == cGlobalData.TUTORIAL_ORDER_PLAYER_SLIDE ||
		    cGlobalData.tutorialId == cGlobalData.TUTORIAL_ORDER_POSITION_SLIDE )
		{
			m_GameMain.pTutorialCtrl.pPlayMaker.SendEvent( "BACK" );
		}

		// マウスアップイベントはタッチ中のすべてのボタンで実行されるためフラグ管理
		m_TouchEventOrder 		= eTOUCH_EVENT.DONTTOUCH;
		
		// 表示色
		if( m_TouchNo[ 0 ] >= POSITION_START )
		{
			// Restores the pressed item's colours by range: 20 and above is a position icon, 0 to
			// 8 a batting slot, and 9 to 17 a bench row.
			m_OrderPosition[ m_TouchNo[0] - POSITION_START ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		}
		else if( m_TouchNo[ 0 ] >= 0 && m_TouchNo[ 0 ] < ORDERMEMBER_MAX )
		{
			m_OrderNamePlate[ m_TouchNo[ 0 ] ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			m_OrderName[ m_TouchNo[ 0 ] ].color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
		}
		else if( m_TouchNo[ 0 ] >= 0 )
		{
			int no2 = m_TouchNo[ 0 ] - ORDERMEMBER_MAX;
			m_SubNamePlate[ no2 ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			m_SubName[ no2 ].color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
		}

		// Only the pressed number is cleared; m_TouchNo[1] keeps its value until the next press or
		// drop.
		m_TouchNo[0]				= -1;
		m_ChangeObject.SetActive( false );

		TouchActionOKFlg 		= true;
		cnt						= 0;
	}

	// ドラッグの場合のタッチリリース
	public void Member_DontRelease( int no )
	{
		// In SECOND_SELECT this only restores colours and hides the marker. The state and
		// m_TouchNo stay unchanged, which Member_Drop needs to perform the swap.
		if( m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT )
		{
			if( SecondTouchFlg )
			{
				Debug.Log( "Member_DontRelease :: SecondTouchFlg = true" );
				// 表示色
				if( m_TouchNo[ 0 ] >= POSITION_START )
				{
					m_OrderPosition[ m_TouchNo[0] - POSITION_START ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
				}
				else if( m_TouchNo[ 0 ] >= 0 && m_TouchNo[ 0 ] < ORDERMEMBER_MAX )
				{
					m_OrderNamePlate[ m_TouchNo[ 0 ] ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
					m_OrderName[ m_TouchNo[ 0 ] ].color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
				}
				else if( m_TouchNo[ 0 ] >= 0 )
				{
					int no2 = m_TouchNo[ 0 ] - ORDERMEMBER_MAX;
					m_SubNamePlate[ no2 ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
					m_SubName[ no2 ].color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
				}
				
				m_ChangeObject.SetActive( false );
			}
		}
		else
		{
			// チュートリアル
			if( cGlobalData.tutorialId == cGlobalData.TUTORIAL_ORDER_PLAYER_SLIDE ||
			    cGlobalData.tutorialId == cGlobalData.TUTORIAL_ORDER_POSITION_SLIDE )
			{
				// Otherwise it acts like Member_Release and also hides the second status window
				// and the help window.
				m_GameMain.pTutorialCtrl.pPlayMaker.SendEvent( "BACK" );
			}

			// マウスアップイベントはタッチ中のすべてのボタンで実行されるためフラグ管理
			m_TouchEventOrder 		= eTOUCH_EVENT.DONTTOUCH;

			// 表示色
			if( m_TouchNo[ 0 ] >= POSITION_START )
			{
				m_OrderPosition[ m_TouchNo[0] - POSITION_START ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			}
			else if( m_TouchNo[ 0 ] >= 0 && m_TouchNo[ 0 ] < ORDERMEMBER_MAX )
			{
				m_OrderNamePlate[ m_TouchNo[ 0 ] ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
				m_OrderName[ m_TouchNo[ 0 ] ].color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
			}
			else if( m_TouchNo[ 0 ] >= 0 )
			{
				int no2 = m_TouchNo[ 0 ] - ORDERMEMBER_MAX;
				m_SubNamePlate[ no2 ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
				m_SubName[ no2 ].color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
			}
			
			m_TouchNo[0]				= -1;
			m_ChangeObject.SetActive( false );
			m_StateObject[1].SetActive( false );
			m_HelpWindow.SetActive( false );

			TouchActionOKFlg 		= true;
			cnt						= 0;
		}
	}

	// タッチ・マウスダウン
	public void Member_Press( int no )
	{
		// A press is handled only when idle, so a press during an ongoing drag is ignored.
		if( m_TouchEventOrder == eTOUCH_EVENT.DONTTOUCH )
		{
			// チュートリアル
			if( cGlobalData.tutorialId == cGlobalData.TUTORIAL_ORDER_PLAYER_SLIDE )
			{
				m_GameMain.pTutorialCtrl.SetTutorialMask( m_OrderNamePlate[ 0 ].gameObject );
			}

			if( cGlobalData.tutorialId == cGlobalData.TUTORIAL_ORDER_POSITION_SLIDE )
			{
				m_GameMain.pTutorialCtrl.SetTutorialMask( m_OrderPosition[ 0 ].gameObject );
			}

			// タッチ中はドラッグ開始イベントが発生してもReleaseする
			SecondTouchFlg	= true;

			m_TouchEventOrder 			= eTOUCH_EVENT.FIRST_TOUCH;
			// The new press sets [0] and clears [1].
			m_TouchNo[0] 				= no;
			m_TouchNo[1] 				= -1;
		
			// ステータスウィンドウボタン
			if( m_StateWindowButton != null )
			{
				m_StateWindowButton.enabled	= false;
			}

			// Strips the icon offset so the number becomes an array index; for example, 22 becomes
			// 2. Order and bench numbers are used directly as indexes into m_MyTeamData.
			int num 					= no;
			if( num >= POSITION_START )
			{
				num 					-= POSITION_START;
			}

			cCharactorData.Parameta cData 	= cGlobalData.gameTeamData[0].GetCheckID( this.m_MyTeamData[ num ].charactorid );

			// オーダー内のみ座席表示
			if( no < TEAMMEMBER_MAX && m_TouchNo[0] < TEAMMEMBER_MAX )
			{
				m_ChangeObject.SetActive( true );

				// 名前を表示する
				if( cData != null )
				{
					if( m_ChangeImage != null )
					{
						m_ChangeImage.sprite 		= m_OrderData.GetNamePlateSprite( cData.mainposition );
						m_ChangeImage.SetNativeSize();
					}
					
					if( m_ChangeText != null )
					{
						m_ChangeText.text = cData.GetFamilyName();
					}
				}

				// The pressed item is dimmed to alpha 0.5 until a release or drop restores it.
				if( no >= 0 && no < ORDERMEMBER_MAX )
				{
					m_OrderNamePlate[ no ].color = new Color( 1.0f, 1.0f, 1.0f, 0.5f );
					m_OrderName[ no ].color = new Color( 0.0f, 0.0f, 0.0f, 0.5f );
				}
				else if( no >= 0 )
				{
					int num2 = no - ORDERMEMBER_MAX;
					m_SubNamePlate[ num2 ].color = new Color( 1.0f, 1.0f, 1.0f, 0.5f );
					m_SubName[ num2 ].color = new Color( 0.0f, 0.0f, 0.0f, 0.5f );
				}
			}
			else if( no >= POSITION_START && m_TouchNo[0] >= POSITION_START )
			{
				// Position icon: the marker shows the position sprite with empty text.
				m_ChangeObject.SetActive( true );

				// ポジションを表示する
				if( cData != null )
				{
					if( m_ChangeImage != null )
					{
						m_ChangeImage.sprite 		= this.m_OrderData.GetPositionSprite( this.m_MyTeamData[ num ].mainposition );
						m_ChangeImage.SetNativeSize();
					}
					
					if( m_ChangeText != null )
					{
						m_ChangeText.text = string.Empty;
					}
				}

				m_OrderPosition[ no - POSITION_START ].color = new Color( 1.0f, 1.0f, 1.0f, 0.5f );
			}
			
			// ステータスのセット
			if( cData != null )
			{	
				// The item-effect icon is only switched on here, when kousienShiaiChuFlg is set
				// and itemEffectShiaiStatusUp is nonzero.
				bool bItemEffect = false;
				if( cGlobalData.kousienShiaiChuFlg && cGlobalData.itemEffectShiaiStatusUp != 0 )
				{
					bItemEffect = true;
					m_StateWindow[ 0 ].SetActiveItemEffectIcon( true );
				}

				m_StateWindow[ 0 ].SetStatusDataItem( cData, bItemEffect );

				// Refreshes only a window that is already visible; the window is then activated
				// below.
				if( m_StateObject[ 0 ].activeSelf )
				{
					m_StateWindow[ 0 ].UpdateStatusWindow();
				}
			}
			m_StateObject[0].SetActive( true );
			m_StateObject[1].SetActive( false );
			m_HelpWindow.SetActive( false );
		}
	}

	// ドロップ
	public void Member_Drop( int no )
	{
		// Acts only after a valid target was entered. It swaps the dropped-on number no with
		// m_TouchNo[0], not with m_TouchNo[1].
		if( m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT )
		{
			// オーダー交代
			if( no < TEAMMEMBER_MAX && no >= 0 && m_TouchNo[0] < TEAMMEMBER_MAX && m_TouchNo[0] >= 0 )
			{
				// Swaps between two batting slots pass useSp as true. A swap that involves a bench
				// row passes false.
				bool useSp = true;
				// どちらかが控えにいる場合は特殊効果ナシ
				if( no >= ORDERMEMBER_MAX || m_TouchNo[0] >= ORDERMEMBER_MAX )
				{
					useSp = false;
				}

				// 入れ替え
				cOrderFormData.ChangeData( m_MyTeamData, no, m_TouchNo[0], useSp );

				// 表示色
				if( m_TouchNo[ 0 ] < ORDERMEMBER_MAX )
				{
					// Only the pressed item's colours are restored here; the target was never
					// dimmed.
					m_OrderNamePlate[ m_TouchNo[ 0 ] ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
					m_OrderName[ m_TouchNo[ 0 ] ].color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
				}
				else
				{
					int num2 = m_TouchNo[ 0 ] - ORDERMEMBER_MAX;
					m_SubNamePlate[ num2 ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
					m_SubName[ num2 ].color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
				}

				if( m_SoundMain != null )
				{
					m_SoundMain.PlaySE( cSoundMain.eAUDIO_SE.SE_001 );
				}

				ChangeDataFlg = true;

				// チュートリアル
				if( cGlobalData.tutorialId == cGlobalData.TUTORIAL_ORDER_PLAYER_SLIDE )
				{
					m_GameMain.pTutorialCtrl.OnTutorialFinish();
				}
			}
			else if( no >= POSITION_START && m_TouchNo[0] >= POSITION_START )
			{
				// ポジション交代
				int num			= no;
				// This test always passes in this branch and strips the 20 offset; for example, 23
				// becomes slot 3.
				if( num >= POSITION_START )
				{
					num 		-= POSITION_START;
				}

				int num2		= m_TouchNo[ 0 ];
				if( num2 >= POSITION_START )
				{
					num2 		-= POSITION_START;
				}

				// Only the two entries' positions are exchanged; the batting order stays the same.
				cOrderFormData.ChangePosition( m_MyTeamData, num, num2 );

				if( m_SoundMain != null )
				{
					m_SoundMain.PlaySE( cSoundMain.eAUDIO_SE.SE_001 );
				}

				// Restores the dimmed icon of the pressed slot.
				m_OrderPosition[ num2 ].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

				ChangeDataFlg 				= true;

				// チュートリアル
				if( cGlobalData.tutorialId == cGlobalData.TUTORIAL_ORDER_POSITION_SLIDE )
				{
					m_GameMain.pTutorialCtrl.OnTutorialFinish();
				}
			}
						
			// The state is reset even when no swap happened, for example when an order number is
			// dropped on a position icon.
			m_TouchEventOrder 		= eTOUCH_EVENT.DONTTOUCH;
			m_TouchNo[0]			= -1;
			m_TouchNo[1]			= -1;

			m_ChangeObject.SetActive( false );
			m_StateObject[1].SetActive( false );
			m_HelpWindow.SetActive( false );

			// Starts the frame count that re-enables the status button.
			TouchActionOKFlg 		= true;
			cnt						= 0;
		}
	}
	
	// マウスカーソルがボタン上にあるとき
	public void Member_PointerEnter( int no )
	{
		// Hovering matters only during FIRST_TOUCH, and it promotes to SECOND_SELECT only for a
		// different target of the same kind.
		if( m_TouchEventOrder == eTOUCH_EVENT.FIRST_TOUCH )
		{
			// オーダー内のときは2個目のメンバーチェック
			if( no < TEAMMEMBER_MAX && m_TouchNo[0] < TEAMMEMBER_MAX )
			{
				if( m_TouchNo[0] != no )
				{
					// 先攻の方のが控えじゃない場合
					if( m_TouchNo[ 0 ] < ORDERMEMBER_MAX ||
						( m_TouchNo[ 0 ] >= ORDERMEMBER_MAX && no < ORDERMEMBER_MAX ) )
					{
						Debug.Log( "PointerEnter :: no = "+no );
						// チュートリアル
						if( cGlobalData.tutorialId == cGlobalData.TUTORIAL_ORDER_PLAYER_SLIDE &&
						    no != 0 )
						{
							return;
						}

						// 2釦目
						m_TouchEventOrder 		= eTOUCH_EVENT.SECOND_SELECT;
						m_TouchNo[1] 			= no;
						
						int num 				= no;

						// ステータスのセット
						cCharactorData.Parameta cData 	= cGlobalData.gameTeamData[0].GetCheckID( this.m_MyTeamData[ num ].charactorid );
						bool bItemEffect = false;
						if( cGlobalData.kousienShiaiChuFlg && cGlobalData.itemEffectShiaiStatusUp != 0 )
						{
							bItemEffect = true;
							m_StateWindow[ 1 ].SetActiveItemEffectIcon( true );
						}

						m_StateWindow[ 1 ].SetStatusDataItem( cData, bItemEffect );

						m_StateObject[1].SetActive( true );
					}
				}
			}
			else if( no >= POSITION_START && m_TouchNo[0] >= POSITION_START && m_TouchNo[0] != no )
			{
				// ポジション置き換え
				if( m_TouchNo[0] >= POSITION_START )
				{
					Debug.Log( "PointerEnter :: no = "+no );
					// チュートリアル
					if( cGlobalData.tutorialId == cGlobalData.TUTORIAL_ORDER_POSITION_SLIDE &&
					    no != POSITION_START )
					{
						return;
					}
					
					// 2釦目
					m_TouchEventOrder 		= eTOUCH_EVENT.SECOND_SELECT;
					m_TouchNo[1] 			= no;
					
					int num 				= no - POSITION_START;
					
					// ステータスのセット
					cCharactorData.Parameta cData 	= cGlobalData.gameTeamData[0].GetCheckID( this.m_MyTeamData[ num ].charactorid );
					bool bItemEffect = false;
					if( cGlobalData.kousienShiaiChuFlg && cGlobalData.itemEffectShiaiStatusUp != 0 )
					{
						bItemEffect = true;
						m_StateWindow[ 1 ].SetActiveItemEffectIcon( true );
					}
					m_StateWindow[ 1 ].SetStatusDataItem( cData, bItemEffect );
					m_StateObject[1].SetActive( true );
				}
			}	
		}
	}
	
	// マウスカーソルがボタン外にあるとき
	public void Member_PointerExit( int no )
	{
		// Leaving the target returns to FIRST_TOUCH and clears the target, so a later drop does
		// nothing until a new target is entered.
		if( m_TouchEventOrder == eTOUCH_EVENT.SECOND_SELECT )
		{
			m_TouchEventOrder 		= eTOUCH_EVENT.FIRST_TOUCH;
			if( SecondTouchFlg )
			{
				Debug.Log( "PointerExit :: no = "+no );
			}
			m_TouchNo[1]			= -1;
			m_StateObject[1].SetActive( false );
		}
	}

	// オブジェクトのドラッグ中にポインターが移動した場合
	public void SetDragEventPosition( Vector2 vec )
	{
		// Runs only while a touch is active.
		if( m_TouchEventOrder != eTOUCH_EVENT.DONTTOUCH )
		{
			if( rect_transform == null )
			{
				rect_transform = m_ChangeObject.GetComponent<RectTransform>();
			}

			if( rect_transform != null )
			{
				// Converts the screen point to viewport space (0 to 1), subtracts the marker's
				// anchorMin and scales by this panel's size. For example, a viewport point of
				// (0.75, 0.5) with anchorMin (0.5, 0.5) on an 800x600 panel gives (200, 0).
				Vector3 vp = pCanvas.worldCamera.ScreenToViewportPoint(vec);
				Vector3 worldPos = new Vector3( (vp.x - rect_transform.anchorMin.x) * pRectTransform.sizeDelta.x,
												(vp.y - rect_transform.anchorMin.y) * pRectTransform.sizeDelta.y);
				rect_transform.anchoredPosition = worldPos;
			}
		}
	}

	// 各種ボリューム上下
	public void Plus_Press()
	{
		// Steps of 0.05, clamped to the range 0 to 1; the text and the AudioMgr are updated on
		// every press.
		m_Volume[ 0 ]+=0.05f;
		if( m_Volume[ 0 ] > 1.0f )
		{
			m_Volume[ 0 ] = 1.0f;
		}
		
		if( m_VolumeText[ 0 ] != null )
		{
			m_VolumeText[ 0 ].text 	= m_Volume[ 0 ].ToString();
		}
		
		// Slot 0 drives the Jingle sound type.
		cSystem.AudioMgr.SetVolume( cAudioManager.eSoundType.Jingle, m_Volume[ 0 ] );
	}
	
	public void Minus_Press()
	{
		m_Volume[ 0 ]-=0.05f;
		if( m_Volume[ 0 ] < 0.0f )
		{
			m_Volume[ 0 ] = 0.0f;
		}

		if( m_VolumeText[ 0 ] != null )
		{
			m_VolumeText[ 0 ].text 	= m_Volume[ 0 ].ToString();
		}
		
		cSystem.AudioMgr.SetVolume( cAudioManager.eSoundType.Jingle, m_Volume[ 0 ] );
	}

	public void Plus2_Press()
	{
		m_Volume[ 1 ]+=0.05f;
		if( m_Volume[ 1 ] > 1.0f )
		{
			m_Volume[ 1 ] = 1.0f;
		}
		
		if( m_VolumeText[ 1 ] != null )
		{
			m_VolumeText[ 1 ].text 	= m_Volume[ 1 ].ToString();
		}
		
		// Slot 1 drives the JingleSP sound type.
		cSystem.AudioMgr.SetVolume( cAudioManager.eSoundType.JingleSP, m_Volume[ 1 ] );
	}
	
	public void Minus2_Press()
	{
		m_Volume[ 1 ]-=0.05f;
		if( m_Volume[ 1 ] < 0.0f )
		{
			m_Volume[ 1 ] = 0.0f;
		}

		if( m_VolumeText[ 1 ] != null )
		{
			m_VolumeText[ 1 ].text 	= m_Volume[ 1 ].ToString();
		}
		
		cSystem.AudioMgr.SetVolume( cAudioManager.eSoundType.JingleSP, m_Volume[ 1 ] );
	}

	// ジングル再生
	public void Jingle203_Press()
	{
		// Stops any jingle that is playing before starting JINGLE_003, so two jingles never
		// overlap.
		if( m_GameMain != null )
		{
			m_SoundMain.StopJingle();
			m_SoundMain.PlayJingle( cSoundMain.eAUDIO_JINGLE.JINGLE_003 );
		}
	}

	public void Jingle204_Press()
	{
		// Same as Jingle203_Press, but plays JINGLE_004.
		if( m_GameMain != null )
		{
			m_SoundMain.StopJingle();
			m_SoundMain.PlayJingle( cSoundMain.eAUDIO_JINGLE.JINGLE_004 );
		}
	}

}
