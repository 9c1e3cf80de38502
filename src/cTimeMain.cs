/*
 * Drives the screen shown while play is paused. Each enable or disable shows either the
 * batter-side or the pitcher-side button object, depending on whether the player's team bats this
 * inning, and locks the touch buttons. Update then unlocks them once, when the move controller
 * reports MOVE_DELAY. The button handlers pass work to cScoreMain, which sets the window mode,
 * scoreboard and batting order, and to cGameTransition, which changes screens.
 */
using UnityEngine;
/// <summary>
/// 時間停止制御
/// </summary>
public class cTimeMain : cActor
{
	[SerializeField]
	private cGameMain m_GameMain = null;
	[SerializeField]
	private cGameTransition m_GameTransition = null;
	[SerializeField]
	private cScoreMain m_ScoreMain = null;
	[SerializeField]
	private cSoundMain m_SoundMain = null;
	[SerializeField]
	private cObjectMoveController m_Move = null;
	[SerializeField]
	private GameObject[] m_Button = null;
	[SerializeField]
	private cButtonTouchEffect[] m_ButtonUse = null;

	/// <summary>
	/// Set once the touch buttons have been unlocked, so Update does not repeat the unlock every
	/// frame; Init clears it.
	/// </summary>
	private bool touchOKflg = false;
	public cBaseBallMain m_BaseBall{get;private set;}


	//------------------------------
	// 初期化
	//------------------------------
	void Start () 
	{
	}

	//--------------------------
	private void OnEnable()
	{
		Init ();
	}

	//--------------------------
	private void OnDisable()
	{
		Init ();
	}



	//------------------------------
	// 主処理
	//------------------------------
	void Update () 
	{
		//---------------
		// ボタン制御
		if( touchOKflg == false 
			&& m_Move != null)
		{
			// Unlocking happens only in MOVE_DELAY; until then the buttons stay locked by Init.
			if( m_Move.NowMoveMode() == cObjectMoveController.eMOVE_MODE.MOVE_DELAY )
			{
				if( m_ButtonUse != null )
				{
					for( int i=0; i<m_ButtonUse.Length; i++ )
					{
						if( m_ButtonUse[i] != null )
						{
							m_ButtonUse[i].OnSetUseFlg(true);
						}
					}
				}
				touchOKflg = true;
			}
		}
	}

	//---------------
	// ゲーム準備
	public void Init()
	{
		touchOKflg = false;
		// Stays false when there is no game main or count, which selects the pitcher layout.
		bool batterflg = false;
		if( m_GameMain != null )
		{
			// Inning parity decides the side. With playerteam 1, inning 3 gives 3 % 2 = 1, a
			// match, so the player's team bats. Inning 4 gives 0, which selects the pitcher
			// layout.
			cBaseBallMain.Count count= m_GameMain.GetGameData().m_Count;
			if( count != null )
			{
                //---------------
                //守備位置表示
                //チーム情報の 0 番は常に先攻チーム
                if (count.ining % 2 == cGlobalData.playerteam)
                {
                    batterflg = true;
                }
                else
                {
                    batterflg = false;
                }
			}
		}
		
		//--------------
		// タイマー演出
		// バッター
		if( batterflg == true )
		{
			// Index 0 of m_Button is the batter-side object and index 1 the pitcher-side one;
			// exactly one of them is shown.
			if( m_Button[0] != null )
			{
				m_Button[0].SetActive(true);
			}
			if( m_Button[1] != null )
			{
				m_Button[1].SetActive(false);
			}
		}
		// ピッチャー
		else
		{
			if( m_Button[0] != null )
			{
				m_Button[0].SetActive(false);
			}
			if( m_Button[1] != null )
			{
				m_Button[1].SetActive(true);
			}
		}

		//---------------
		// タッチUI使用制御
		if( m_ButtonUse != null )
		{
			// Locks every touch button again so none respond until Update sees MOVE_DELAY.
			for( int i=0; i<m_ButtonUse.Length; i++ )
			{
				if( m_ButtonUse[i] != null )
				{
					m_ButtonUse[i].OnSetUseFlg(false);
				}
			}
		}
	}

	//--------------------
	//人物モードへ進む
	public void OnCharactorState()
	{
	    //-------------
        // カウント情報で守備をセット
        if (m_ScoreMain != null && m_GameMain != null)
		{
			cBaseBallMain.Count count = m_GameMain.GetGameData().m_Count;
			if( count != null )
			{
				//バッター情報
				if( count.ining % 2 == cGlobalData.playerteam )//自分チームが表のイニング時はバッター
				{
                    // Uses the same parity test as Init, so the window mode matches the buttons
                    // already shown.
                    m_ScoreMain.SetWindowMode(cScoreMain.eChangeMode.TIME_BATTER);
				}
				else//自分チームが裏のイニング時はピッチャー
				{
                    m_ScoreMain.SetWindowMode(cScoreMain.eChangeMode.TIME_PITCHER);
                }
                //-------------
                // スコアボード
                string tname1 = string.Empty;
				string tname2 = string.Empty;
				cTeamData team0 = null;
				cTeamData team1 = null;
				// The player's team is placed first in both the scoreboard names and the order
				// data, whichever slot of gameTeamData it holds.
				if( cGlobalData.playerteam == 0 )	//自チームが先攻=表=0番
				{
					tname1 = cGlobalData.gameTeamData[0].teamname;
					tname2 = cGlobalData.gameTeamData[1].teamname;
					team0 = cGlobalData.gameTeamData[0];
					team1 = cGlobalData.gameTeamData[1];
				}
				else//自チームが後攻=裏=1番
				{
					tname1 = cGlobalData.gameTeamData[1].teamname;
					tname2 = cGlobalData.gameTeamData[0].teamname;
					team0 = cGlobalData.gameTeamData[1];
					team1 = cGlobalData.gameTeamData[0];
				}
				m_ScoreMain.SetScoreBord(count, tname1, tname2);
				m_ScoreMain.SetOrderData(count, team0, team1);
			}
		}

		//--------
		// 人物画面に移行
		if (m_GameTransition != null){
			// Runs after the score window is filled, and still runs when the score main, game main
			// or count is missing.
			m_GameTransition.Switch2();
		}
	}

    //--------------------
    //バッター入れ替え
    //--------------------
    public void OnBatterChange()
    {
        //--------
        // 人物画面に移行
        if (m_GameTransition != null)
        {
            // The batter and pitcher change handlers both make this same call.
            m_GameTransition.ChengeSceneChange();
        }
    }

    //--------------------
    //ピッチャー入れ替え
    //--------------------
    public void OnPitcherChange()
    {
        //--------
        // 人物画面に移行
        if (m_GameTransition != null)
        {
            m_GameTransition.ChengeSceneChange();
        }
    }

	//--------------------
	//対戦選択シーンに戻る
	public void OnBackButton()
	{
		if (m_GameTransition != null){
			m_GameTransition.Back();
		}
	}

}
