/*
 * Prepares the pre-game screen. Start puts fixed team names and the title banner in place.
 * InitData, called later, plays the opening sound and chooses between m_LocalBallParck and
 * m_Koshien, retexturing m_Koshien's flags when it is shown. It then rewrites both names and
 * prefecture sprites from cGlobalData and puts the score window into PRE mode. Names pass through
 * ChangeStr and ChangeStrBreak to become one character per line, and GotoOrder hands control to
 * the PlayMaker FSM.
 */
using UnityEngine;
using UnityEngine.UI;
using Library.UI;
using Library.AnimationEvent;
using Library.Common;

public class cGamePreMain : MonoBehaviour
{
	/// <summary>
	/// カメラオブジェクト
	/// </summary>
	public GameObject[] m_CameraObject;

	/// <summary>
	/// 見せかけのレーダー
	/// </summary>
	public GameObject[] m_RaderObject;

	/// <summary>
	/// チーム名のテキスト
	/// </summary>
	public Text[] m_TeamName;
	/// <summary>
	/// 都道府県のイメージ
	/// </summary>
	public Image[] m_Prefectures;

	// 都道府県
	[SerializeField]
	private GameObject[] m_PrefecturesObj;

	/// <summary>
	/// 進行
	/// </summary>
	private int m_Process;


	[SerializeField]
	private cGameMain m_GameMain;

	[SerializeField]
	private cSoundMain m_SoundMain;

	// タイトル
	[SerializeField]
	private GameObject[] m_TitleObj;
	// イメージ
	[SerializeField]
	private Image m_TitleImg;
		
		
	[SerializeField]
	private Text m_TitleText; 
	

	[SerializeField]
	private Texture[] m_KoshienTex_L = new Texture[3];
	
	[SerializeField]
	private Texture[] m_KoshienTex_S = new Texture[3];


	[SerializeField] private	cScoreMain	m_ScoreMain ;

	// local
	[SerializeField]
	private GameObject m_LocalBallParck;
	[SerializeField]
	private GameObject m_Koshien;


	[SerializeField]
	private PlayMakerFSM	m_PlayMaker;


	/// <summary>
	/// Fills the name labels before InitData replaces them; a game type other than the two below
	/// leaves m_TitleObj as set in the scene.
	/// </summary>
	private void Start()
	{
		m_Process = 1;



		SetTeamName("上宮" , "駒大苫小牧");




		if( cGlobalData.nowplayGameType == (int)eGameType.eGameTypeKoushien)
		{
			m_TitleObj[0].SetActive( true );
			m_TitleObj[1].SetActive( false );
			
			// 現在行われている大会のタイトルをセットする
			m_GameMain.SetNowGameTitle( m_TitleImg );
		}
		else if( cGlobalData.nowplayGameType == (int)eGameType.eGameTypeBig)
		{
			m_TitleObj[0].SetActive( false );
			m_TitleObj[1].SetActive( true );
			m_TitleText.text = "ＢＩＧリーグ";
		}
		
	}

	/// <summary>
	/// Only m_SoundMain and m_ScoreMain are null-checked, so m_GameMain and both gameTeamData
	/// entries must exist before this runs.
	/// </summary>
	public void InitData()
	{
		if( m_SoundMain != null)
		{
			// BGM_001 is started and stopped straight away, leaving only the count sound effect
			// playing.
			m_SoundMain.PlayBGM( cSoundMain.eAUDIO_BGM.BGM_001 );
			m_SoundMain.StopBGM();

			// カウントから
			m_SoundMain.PlaySE( cSoundMain.eAUDIO_SE.SE_018 );
		}

		
		m_Process = 1;


		if( cGlobalData.nowplayGameType == (int)eGameType.eGameTypeKoushien)
		{
			// Titles -1, 0, 4-6 and 10-12 show the local ballpark; 1-3 use flag texture 2 and 7-9
			// texture 1 on m_Koshien; any other title leaves both objects as they were.
			switch(cGlobalData.nowGameTitle())
			{
			case -1:
			case 0:
			case 4:
			case 5:
			case 6:
			case 10:
			case 11:
			case 12:
			    m_LocalBallParck.SetActive( true );
			    m_Koshien.SetActive( false );
				break;

			case 1:
			case 2:
			case 3:
				SetKoushienTexture( 2 );
			    m_LocalBallParck.SetActive( false );
			    m_Koshien.SetActive( true );
				break;

			case 7:
			case 8:
			case 9:
				SetKoushienTexture( 1 );
			    m_LocalBallParck.SetActive( false );
			    m_Koshien.SetActive( true );
				break;
			}
		}
		else if( cGlobalData.nowplayGameType == (int)eGameType.eGameTypeBig)
		{
            SetKoushienTexture( 0 );
            
			m_LocalBallParck.SetActive( false );
			m_Koshien.SetActive( true );
		}


		// チーム名
		string preName = string.Empty;
		string preNamePref = string.Empty;

		// With playerteam 0, gameTeamData[0] fills slot 0 with the cGlobalData.prefectures sprite
		// and gameTeamData[1] fills slot 1 with its areaId; otherwise both names and both
		// prefecture sources swap slots.
		if(cGlobalData.playerteam == 0)
		{
			SetTeamName( cGlobalData.gameTeamData[0].teamname, cGlobalData.gameTeamData[1].teamname );

			preName		= cGlobalData.prefectures.ToString();
			preNamePref = cGlobalData.gameTeamData[1].areaId.ToString();
		}
		else
		{
			SetTeamName( cGlobalData.gameTeamData[1].teamname, cGlobalData.gameTeamData[0].teamname );

			preName		= cGlobalData.gameTeamData[1].areaId.ToString();
			preNamePref = cGlobalData.prefectures.ToString();
		}
		
		// 都道府県のスプライトを変更
		m_Prefectures[0].sprite = m_GameMain.GetPrefecturesNameSprite( preName );
		m_Prefectures[1].sprite = m_GameMain.GetPrefecturesNameSprite( preNamePref );	
		
		m_PrefecturesObj[0].SetActive( true );
		m_PrefecturesObj[1].SetActive( true );
		
		// イメージを基の大きさに
		m_Prefectures[0].SetNativeSize();
		// Runs after the sprite swap so each image resizes to the sprite just assigned.
		m_Prefectures[1].SetNativeSize();



        if (m_ScoreMain != null)
        {
            m_ScoreMain.SetWindowMode(cScoreMain.eChangeMode.PRE);
        }
	}

	private void Update()
	{
	}

	public void GotoOrder()
	{
		// オーダー画面遷移
		m_PlayMaker.SendEvent( "TRANSITION" );
	}

	/// <summary>
	/// チーム名を変更
	/// </summary>
	public void SetTeamName( string _name1 ,string _name2 )
	{
		// 文字を差し替える
		m_TeamName[0].text = ChangeStrBreak( ChangeStr( _name1 ).Replace("ー","｜") );
		m_TeamName[1].text = ChangeStrBreak( ChangeStr( _name2 ).Replace("ー","｜") );
	}

	/// <summary>
	/// 1文字:前後に全角空白を入れる 2文字:間に全角空白を入れる それ以外:そのまま
	/// </summary>
	private string ChangeStr( string _str )
	{
		// Null gives an empty string; one character gets a full-width space on each side and two
		// get one between, so both reach three characters; longer names pass unchanged.
		if( _str != null )
		{
			int size = _str.Length;
			if( size == 1 )
			{
				// 前後に全角空白を入れる
				return "　" + _str + "　";
			}
			else if( size == 2 )
			{
				// 全角空白いれる
				return _str[0] + "　" + _str[1];
			}
			else if( size == 3 )
			{
				return _str;
			}
			else
			{
				return _str;
			}
		}
		
		return string.Empty;
	}

	/// <summary>
	/// 文字列が一文字の時はそのまま、二文字以上の時は改行を入れる
	/// </summary>
	private string ChangeStrBreak( string _str )
	{
		// Newlines go between characters, none after the last; an empty or one-character string
		// comes back unchanged.
		if( _str != null )
		{
			int size = _str.Length;
			if( size == 1 )
			{
				return _str;
			}
			
			// 改行する
			string str = string.Empty;

			for( int i = 0 ; i < _str.Length ; i++ )
			{
				str += _str[i];
				if( i + 1 < _str.Length )
				{
					str += "\n";
				}
			}
			
			return str;
		}
		
		return string.Empty;
	}
	
	
	/// <summary>
	///  大会旗のテクスチャ変更
	/// </summary>
	private void SetKoushienTexture( int type )
	{
		// Reading m.material gives each renderer its own instance, named with a " (Instance)"
		// suffix, so the suffix is stripped before matching the large- and small-flag names. An
		// index past an array's end, or a null slot, leaves that flag as it is.
		MeshRenderer[] mr = m_Koshien.GetComponentsInChildren< MeshRenderer >();
		for( int i = 0 ; i < mr.Length ; i++ )
		{
			MeshRenderer m = mr[i];
			string mname = m.material.name.Replace( " (Instance)", string.Empty );
			if( mname == "ks_kou_tex_s005_01" )
			{
				// 大きい旗
				if( type < m_KoshienTex_L.Length )
				{
					if( m_KoshienTex_L[type] != null )
					{
						m.material.mainTexture = m_KoshienTex_L[type];
					}
				}
			}
			else if( mname == "ks_kou_tex_s008_001" )
			{
				// 小さい旗
				if( type < m_KoshienTex_S.Length )
				{
					if( m_KoshienTex_S[type] != null )
					{
						m.material.mainTexture = m_KoshienTex_S[type];
					}
				}
			}
		}
	}
}
