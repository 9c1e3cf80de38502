/*
 * Maintains a baseball score board with two rows of Text cells: top for the team batting first,
 * bottom for the team batting second. Runs per inning are kept in 15-slot arrays but shown in nine
 * cells; cell 9 holds the run total and cell 10 the hit count. Paired cAutoFontReSize components
 * change the font once a value reaches two digits. The half-inning counter set by NowIning or
 * EndIning picks the row: even means top, odd means bottom, and half divided by two gives the
 * inning.
 */
using UnityEngine;
using UnityEngine.UI;

public class cScoreBord : MonoBehaviour {

	//再設定ボタン
	[ButtonAttribute("SetParameta", "パラメータ設定" )]
	[SerializeField]
	private int					SettingButton;
	//チーム名のテキスト
	[SerializeField]
	private	Text[]				m_TeamScoreNameText;
	//得点表
	[SerializeField]
	private	Text[]				m_TopTeamScore;
	[SerializeField]
	private	Text[]				m_BottomTeamScore;
	[SerializeField]
	private	cAutoFontReSize[]	m_TopTeamScoreChange;
	[SerializeField]
	private cAutoFontReSize[]	m_BottomTeamScoreChange;
	[SerializeField]
	private	GameObject			m_ScoreBord;
	//得点数
	private	int[]				m_TopScoreData;
	private	int[]				m_BotScoreData;
	//得点合計
	private	int					m_TopScoreAll;
	private	int					m_BotScoreAll;
	//ヒット
	private	int					m_TopHitData;
	private	int					m_BotHitData;
	//イニング
	private	int					m_Ining;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// スコアまわりの初期化
	/// </summary>
	public	void InitScoreBord(){

		// The four cell arrays are indexed in step, so all must be at least as long as
		// m_TopTeamScore; cells 9 and up start at 0, while inning cells start blank.
		for( int i = 0;i<m_TopTeamScore.Length;i++ ){
			m_TopTeamScore[i].text = string.Empty;
			m_BottomTeamScore[i].text = string.Empty;

			if( i >= 9 ){
				m_TopTeamScore[i].text = "0";
				m_BottomTeamScore[i].text = "0";
			}
			m_TopTeamScoreChange[i].InitSize();
			m_BottomTeamScoreChange[i].InitSize();
		}

		// Fifteen slots let innings run beyond the nine shown cells.
		m_TopScoreData = new int[15];
		m_BotScoreData = new int[15];
		m_TopScoreAll = 0;
		m_BotScoreAll = 0;
		m_TopHitData = 0;
		m_BotHitData = 0;

		NowIning( 0 );

		m_ScoreBord.SetActive( false );
	}

	/// <summary>
	/// スコアボードのチーム名をセット.
	/// </summary>
	/// <param name="team1">先行.</param>
	/// <param name="team2">後攻.</param>
	public	void SetTeamName( string team1 , string team2 ){
		m_TeamScoreNameText[0].text = team1;
		m_TeamScoreNameText[1].text = team2;
	}

	/// <summary>
	/// 今行っているイニングをセットする
	/// </summary>
	/// <param name="_ining">イニング数(チーム/2の値).</param>
	public	void NowIning( int _ining ){
		m_Ining = _ining;
	}

	/// <summary>
	/// スコア表にスコアを反映する
	/// </summary>
	/// <param name="_ining">Ining.</param>
	public void SetScoreIning( int _ining ){

		// A half-inning count maps to a cell by wrapping modulo 9; for example 21 is inning slot
		// 10 and cell 1, and being odd it fills the bottom row.
		int set = _ining/2;
		int index = ( _ining/2 )%9;

		if( (_ining%2) == 0 ){
			m_TopTeamScore[index].text = m_TopScoreData[set].ToString();

			if( m_TopScoreData[set] >= 10 ){
				m_TopTeamScoreChange[index].ChangeFont();
			}
		}else{
			m_BottomTeamScore[index].text = m_BotScoreData[set].ToString();

			if( m_BotScoreData[set] >= 10 ){
				m_BottomTeamScoreChange[index].ChangeFont();
			}
		}
	}
	public void EndIning( int _ining ){

		m_Ining = _ining;
		
		int index = ( m_Ining/2 )%9;

		if( ( m_Ining%2 ) == 0 ){
			// Writes X in the cell of the given half-inning instead of a number.
			m_TopTeamScore[index].text = "X";
		}else{
			m_BottomTeamScore[index].text = "X";
		}
	}

	public	void AddHitData( ){
		
		// Hits go to the team of the current half-inning, so NowIning must be up to date before
		// this is called.
		if( ( m_Ining%2 ) == 0 ){
			m_TopHitData++;

			m_TopTeamScore[10].text = m_TopHitData.ToString();
			m_TopTeamScoreChange[10].ChangeFont();
		}else{
			m_BotHitData++;

			m_BottomTeamScore[10].text = m_BotHitData.ToString();
			m_BottomTeamScoreChange[10].ChangeFont();
		}
	}
	public	void SetHitData( int _hit1, int _hit2 ){
		m_TopHitData = _hit1;

		m_TopTeamScore[10].text = m_TopHitData.ToString();
		m_TopTeamScoreChange[10].ChangeFont();
	
		m_BotHitData = _hit2;

		m_BottomTeamScore[10].text = m_BotHitData.ToString();
		m_BottomTeamScoreChange[10].ChangeFont();
	}


	/// <summary>
	/// 得点を加算してスコアボードに反映する
	/// </summary>
	public	void AddPointData( int _data ){

		int set = m_Ining/2;
		int index = ( m_Ining/2 )%9;

		// Runs always add to the inning slot and the total, but the inning cell is rewritten only
		// for positive runs, so a blank cell stays blank on zero; the total cell is rewritten
		// every time.
		if( ( m_Ining%2 ) == 0 ){
			m_TopScoreData[set] += _data;
			m_TopScoreAll += _data;

			//スコアが0より大きい場合はスコアボードに反映させる
			if( _data > 0 ){
				m_TopTeamScore[index].text = m_TopScoreData[set].ToString();

				if( m_TopScoreData[set] >= 10 ){
					m_TopTeamScoreChange[index].ChangeFont();
				}
			}
			m_TopTeamScore[9].text = m_TopScoreAll.ToString();

			if( m_TopScoreAll >= 10 ){
				m_TopTeamScoreChange[9].ChangeFont();
			}

		}else{
			m_BotScoreData[set] += _data;
			m_BotScoreAll += _data;
			
			//スコアが0より大きい場合はスコアボードに反映させる
			if( _data > 0 ){
				m_BottomTeamScore[index].text = m_BotScoreData[set].ToString();

				if( m_BotScoreData[set] >= 10 ){
					m_BottomTeamScoreChange[index].ChangeFont();
				}
			}

			m_BottomTeamScore[9].text = m_BotScoreAll.ToString();
		
			if( m_BotScoreAll >= 10 ){
				m_BottomTeamScoreChange[9].ChangeFont();
			}
		}
	}

	/// <summary>
	/// Writes the given totals and hits straight to the cells without touching the stored counters,
	/// so later AddPointData calls add to the old sums.
	/// </summary>
	public	void SetScoreBord( int score1 , int score2 , int hit1,int hit2 ){

		m_TopTeamScore[9].text = score1.ToString();
		m_BottomTeamScore[9].text = score2.ToString();


		if( score1 >= 10 ){
			m_TopTeamScoreChange[9].ChangeFont();
		}
		if( score2 >= 10 ){
			m_BottomTeamScoreChange[9].ChangeFont();
		}

		m_TopTeamScore[10].text = hit1.ToString();
		m_BottomTeamScore[10].text = hit2.ToString();

		if( hit1 >= 10 ){
			m_TopTeamScoreChange[10].ChangeFont();
		}
		if( hit2 >= 10 ){
			m_BottomTeamScoreChange[10].ChangeFont();
		}

	}

	//1イニングを表示する
	public	void SetIningScoreBoard( int score , int ining, int omote ){

		
		int index = ining;
		// Innings from 9 on reuse cells from the start: 9 becomes 0 and 12 becomes 3. This
		// subtracts only once, unlike the modulo used elsewhere.
		if( index >= 9 ){
			index -= 9;
		}
		if( omote == 0 ){
			m_TopTeamScore[index].text = score.ToString();
			m_TopTeamScoreChange[index].ChangeFont();
		}else{
			m_BottomTeamScore[index].text = score.ToString();
			m_BottomTeamScoreChange[index].ChangeFont();
		}
	}

	//延長戦だったら呼ぶ（9回以上）
	public	void SetExtraGame(){
		// Blanks the nine inning cells, keeps totals and hits, and shows m_ScoreBord, which
		// InitScoreBord hides.
		for( int i=0; i<9; i++ ){
			m_TopTeamScore[i].text = string.Empty;
			m_BottomTeamScore[i].text = string.Empty;
		}
		m_ScoreBord.SetActive( true );
	}


	
	//パラメータ設定
	public	void SetParameta(){

		// Rebinds twelve cells per row by sibling order, from the first and second children of the
		// third child; the arrays must already hold twelve entries.
		for( int i = 0 ; i<12 ; i++ ){
			m_TopTeamScore[i] = transform.GetChild(2).GetChild(0).GetChild(i).GetComponent<Text>();
			m_BottomTeamScore[i] = transform.GetChild(2).GetChild(1).GetChild(i).GetComponent<Text>();
			m_TopTeamScoreChange[i] = transform.GetChild(2).GetChild(0).GetChild(i).GetComponent<cAutoFontReSize>();
			m_BottomTeamScoreChange[i] = transform.GetChild(2).GetChild(1).GetChild(i).GetComponent<cAutoFontReSize>();
		}
	}
}
