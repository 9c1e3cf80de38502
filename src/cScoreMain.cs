/*
 * Runs the score and status screen. SetWindowMode switches between the pre-game title panel and
 * the in-game score view, which has one of two change buttons. SetScoreBord rebuilds cScoreBord
 * from a cBaseBallMain.Count, and SetOrderData fills the batting order. Button handlers forward to
 * m_GameTransition or m_StateWindow, while TouchCharactor looks up a touched player in cGlobalData
 * and fills the status window.
 */
using UnityEngine;
using UnityEngine.UI;

public class cScoreMain : cActor {

	[SerializeField]
	private	cGameMain				m_GameMain = null;
	[SerializeField]
	private	cSoundMain				m_SoundMain;
	[SerializeField]
	private	cResultEventController	m_ResultEvent = null;
	[SerializeField]
	private	cGameTransition			m_GameTransition = null;
	[SerializeField]
	private	cScoreBord				m_ScoreBord = null;
	[SerializeField]
	private	cOrderData				m_OrderData = null;
	[SerializeField]
	private	GameObject				m_StateWindowObj = null;
	[SerializeField]
	private	cCharactorStatus		m_StateWindow = null;
	[SerializeField]
	private	GameObject				m_GameTitleObj;
	[SerializeField]
	private	Image					m_GameTitleImg;
	[SerializeField]
	private	GameObject				m_GamePreObj = null;
	[SerializeField]
	private	GameObject				m_ScoreBordObj = null;
	[SerializeField]
	private	GameObject				m_NowTimeObj = null;
	[SerializeField]
	private	GameObject[]			m_ChangeButton;


	private GameObject	m_TitleChanger = null;


	public	cBaseBallMain					m_BaseBall{ get; private set; }

	private eChangeMode	mode = eChangeMode.PRE;

	public	enum	eChangeMode
	{
		PRE=0,
		TIME_BATTER,
		TIME_PITCHER
	}


	// Use this for initialization
	void Start () {

		if( m_GameMain != null ){
			m_GameMain.SetNowGameTitle( m_GameTitleImg );
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	public	void	SetWindowMode( eChangeMode set_mode )
	{
		mode = set_mode;

		if( mode == eChangeMode.PRE ){
			m_GameTitleObj.SetActive( true );
			m_GamePreObj.SetActive( true );
			m_ScoreBordObj.SetActive( false );
			m_NowTimeObj.SetActive( false );

			// The status window sits higher in PRE mode and at the origin in both time modes.
			m_StateWindowObj.transform.localPosition = new Vector3( 0.0f, 95.0f, 0.0f );

		}else if( mode == eChangeMode.TIME_BATTER ){
			m_GameTitleObj.SetActive( false );
			m_GamePreObj.SetActive( false );
			m_ScoreBordObj.SetActive( true );
			m_NowTimeObj.SetActive( true );

			// Batter mode shows the first change button, pitcher mode the second.
			m_ChangeButton[0].SetActive( true );
			m_ChangeButton[1].SetActive( false );

			m_StateWindowObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );


		}else if( mode == eChangeMode.TIME_PITCHER ){
			m_GameTitleObj.SetActive( false );
			m_GamePreObj.SetActive( false );
			m_ScoreBordObj.SetActive( true );
			m_NowTimeObj.SetActive( true );

			m_ChangeButton[0].SetActive( false );
			m_ChangeButton[1].SetActive( true );

			m_StateWindowObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		}
	}

	public	void	SetGameTItleImg( Sprite spr )
	{
		if( m_GameTitleImg != null ){
			m_GameTitleImg.sprite = spr;
			// SetNativeSize resizes the Image to the new sprite's pixel size.
			m_GameTitleImg.SetNativeSize();
		}
	}


		///<summary>
		/// スコアボードに得点を表示する
		/// </summary>
		public void SetScoreBord( cBaseBallMain.Count _count , string teamname1, string teamname2 ){
	
			m_ScoreBord.InitScoreBord();

			m_StateWindowObj.SetActive (false);

			m_ScoreBord.SetTeamName( teamname1, teamname2 );

			m_ScoreBord.SetScoreBord( _count.scoreall[0],
			                         _count.scoreall[1],
			                         _count.hitcount[0],
			                         _count.hitcount[1] );

			// ining counts half-innings: set_box is the inning index and set_sum is 1 in the
			// bottom half, so ining 5 gives inning 2, bottom.
			int set_box = _count.ining/2;
			int set_sum = _count.ining%2;

			// Past 18 half-innings, the inning cells are blanked and the board object is shown
			// before redrawing.
			if( _count.ining > 18 ){
				m_ScoreBord.SetExtraGame();
			}

			// score holds top runs at 0 to 14 and bottom runs at 15 to 29. The current inning's
			// bottom cell is drawn only once the bottom half has started, so ining 4 draws top
			// runs for innings 0 to 2 and bottom runs for 0 and 1.
			for( int i=0; i<set_box+1; i++ ){
					m_ScoreBord.SetIningScoreBoard( _count.score[i] , i , 0 );
				if( set_box == i ){
					if( set_sum == 1 ){
						m_ScoreBord.SetIningScoreBoard( _count.score[i+15] , i , 1 );
					}
				}else{
					m_ScoreBord.SetIningScoreBoard( _count.score[i+15] , i , 1 );
				}
			}
		}

		///<summary>
		/// 打順データをセットする.
		/// </summary>
		public void SetOrderData( cBaseBallMain.Count _count, cTeamData team1, cTeamData team2 ){

			// The cursor is reset to zero before the teams are written, then set to each team's
			// current batter and to the half given by ining parity.
			m_OrderData.SetOrderCursor( 0,0,0 );

			m_OrderData.SetTeamName(team1.teamname, team2.teamname);

			m_OrderData.SetOrderData( team1 , 0 );
			m_OrderData.SetOrderData( team2 , 1 );

			m_OrderData.SetOrderCursor( _count.topbatter , _count.botbatter , _count.ining%2 );

		}
		
		/// <summary>
		/// チェンジメンバー画面の切り替え
		/// </summary> 
		public void OnMemberChange(){
			if( m_GameTransition != null ){
				m_GameTransition.ChengeSceneChange();
			}
		}
		
		/// <summary>
		/// メインシーンに戻る
		/// </summary>
		public void OnBackButton(){
			if( m_GameTransition != null ){
				m_GameTransition.Back();
			}
		}


		/// <summary>
		/// キャラクター現在の状態を表示.
		/// </summary>
		public	void ChangeWindow(){
			if( m_StateWindow != null ){
				m_StateWindow.StatusChange();
			}
		}

		public	void	TouchCharactor( int touchNo ){

			m_SoundMain.PlaySE( cSoundMain.eAUDIO_SE.SE_001 );

			cCharactorData.Parameta _para = null ;

			int set_no = touchNo;
			// Touch numbers 0 to 9 and 10 and up select two groups of order slots; subtracting 10
			// gives the slot, so 13 is slot 3 of the second group.
			if( set_no >= 10 ){
				set_no -=10;
			}

			bool item_flg = false;

			// When the player attacks, low numbers read team 0; otherwise high numbers do. In both
			// cases item_flg marks team 0's players.
			if( cGlobalData.playerteam == cGlobalData.ePlayerTeam.Attack ){
				if( touchNo >= 10 ){
					_para = cGlobalData.gameTeamData[1].GetCheckID( cGlobalData.gameTeamData[1].order[set_no].charactorid );
				}else{
					_para = cGlobalData.gameTeamData[0].GetCheckID( cGlobalData.gameTeamData[0].order[set_no].charactorid );

					item_flg = true;
				}
			}else{
				if( touchNo >= 10 ){
					_para = cGlobalData.gameTeamData[0].GetCheckID( cGlobalData.gameTeamData[0].order[set_no].charactorid );

					item_flg = true;
				}else{
					_para = cGlobalData.gameTeamData[1].GetCheckID( cGlobalData.gameTeamData[1].order[set_no].charactorid );
				}
			}
			
			if( _para != null ){
				m_StateWindowObj.SetActive (true);

				// The item effect icon shows only for team 0's players, while
				// cGlobalData.kousienShiaiChuFlg is set and the status-up item value is nonzero.
				bool itemEffectFlg = false;
				// 校内試合用　能力上昇
				if ( item_flg
				     && cGlobalData.kousienShiaiChuFlg
				     && cGlobalData.itemEffectShiaiStatusUp != 0 ) {

					itemEffectFlg = true;
				}

				m_StateWindow.SetActiveItemEffectIcon( itemEffectFlg );
				m_StateWindow.SetStatusDataItem( _para, itemEffectFlg );
				m_StateWindow.UpdateStatusWindow( );
			}
		}
}
