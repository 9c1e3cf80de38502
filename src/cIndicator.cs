/*
 * Draws the scoreboard indicator. InitIndicator resets points, side markers and bases, and
 * SetTeamName fills both name labels. SetCount redraws everything else from one
 * cBaseBallMain.Count: the strike, ball and out lamps, occupied bases, inning number, which side's
 * markers show and both totals.
 */
using UnityEngine;
using UnityEngine.UI;

public class cIndicator : MonoBehaviour
{
	/// <summary>
	/// ストライクのカウント
	/// 0:左 1:右
	/// </summary>
	[SerializeField]
	private GameObject[] m_StrikeCount;

	/// <summary>
	/// ボールのカウント
	/// 0:左 1:右
	/// </summary>
	[SerializeField]
	private GameObject[] m_BallCount;

	/// <summary>
	/// アウトのカウント
	/// 0:左 1:右
	/// </summary>
	[SerializeField]
	private GameObject[] m_OutCount;

	/// <summary>
	/// ベース表示
	/// 0:左 1:右 2:上
	/// </summary>
	[SerializeField]
	private GameObject[] m_Base;

	

	/// <summary>
	/// インジケーター表示テキスト
	/// インジケーター縦表示
	/// </summary>
	[SerializeField]
	private Text m_IningText;					// イニング
	[SerializeField]
	private Text[] m_IndicatorTeamText;	// チーム名

	[SerializeField]
	private GameObject[] m_IndicatorBat;	// 打撃回り

	[SerializeField]
	private Text[] m_IndicatorPoint;		// ポイント

	[SerializeField]
	private	GameObject[]	m_IndicatorDOF;	//DEFENSE POINT



	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// インデックスをセットアップする
	/// </summary>
	public void InitIndicator()
	{
		// Matches what SetCount shows for an even ining.
		m_IndicatorPoint[0].text = "0";
		m_IndicatorPoint[1].text = "0";
		m_IndicatorBat[0].SetActive( true );
		m_IndicatorBat[1].SetActive( false );

		m_IndicatorDOF[0].SetActive( true );
		m_IndicatorDOF[1].SetActive( false );

		// ベースの表示を全部消す
		for( int i = 0 ; i < m_Base.Length ; i++ )
		{
			m_Base[i].SetActive( false );
		}
	}

	public void SetTeamName( string team1, string team2 )
	{
		m_IndicatorTeamText[0].text = team1;
		m_IndicatorTeamText[1].text = team2;
	}

	public void SetCount( cBaseBallMain.Count _count )
	{
		// Strike
		for( int i = 0 ; i < m_StrikeCount.Length ; i++ )
		{
			// Lamp i lights when i is below the count: strike 2 lights 0 and 1; a larger count
			// just lights every lamp. Balls and outs follow the same rule.
			if(i < _count.strike)
			{
				m_StrikeCount[i].SetActive( true );
			}	
			else
			{
				m_StrikeCount[i].SetActive( false );	
			}
		}

		// Ball
		for( int i = 0 ; i < m_BallCount.Length ; i++ )
		{
			if(i < _count.ball)
			{
				m_BallCount[i].SetActive( true );
			}	
			else
			{
				m_BallCount[i].SetActive( false );	
			}
		}	
		
		// Outs
		for( int i = 0 ; i < m_OutCount.Length ; i++ )
		{
			if(i < _count.outcount)
			{
				m_OutCount[i].SetActive( true );
			}	
			else
			{
				m_OutCount[i].SetActive( false );	
			}
		}

		// ベースの表示を全部消す
		for( int i = 0 ; i < m_Base.Length ; i++ )
		{
			m_Base[i].SetActive( false );
		}
		// runner is a bit mask: 1, 2 and 4 light m_Base[0], [1] and [2]; runner 5 lights bases 0
		// and 2.
		if((_count.runner & 1) != 0)
		{
			// 1の表示
			m_Base[0].SetActive( true );
		}
		if((_count.runner & 2) != 0)
		{
			// 2の表示
			m_Base[1].SetActive( true );
		}
		if((_count.runner & 4) != 0)
		{
			// 3の表示
			m_Base[2].SetActive( true );
		}

		// インジケーターの各表示を色々セットしていく
		// イニング
		m_IningText.text = ( ( _count.ining + 2 ) / 2 ).ToString();

		// ining counts halves from 0, so (ining + 2) / 2 shows 1 for 0 and 1, and 3 for 4; even
		// values show slot 0's markers, odd ones slot 1's.
		if( _count.ining % 2 == 0 )
		{
			m_IndicatorBat[0].SetActive( true );
			m_IndicatorBat[1].SetActive( false );
		}
		else
		{
			m_IndicatorBat[0].SetActive( false );
			m_IndicatorBat[1].SetActive( true );
		}

		if( _count.ining % 2 == 0 )
		{
			m_IndicatorDOF[0].SetActive( true );
			m_IndicatorDOF[1].SetActive( false );
		}
		else
		{
			m_IndicatorDOF[0].SetActive( false );
			m_IndicatorDOF[1].SetActive( true );
		}


		// scoreall needs entries 0 and 1, one per point label.
		m_IndicatorPoint[0].text = _count.scoreall[ 0 ].ToString();
		m_IndicatorPoint[1].text = _count.scoreall[ 1 ].ToString();
	}



}
