/*
 * Runs a results screen with two modes: a summary view and a scrolling list of match plates.
 * InitRecord shows the summary panel and hides the list panel. It then fills the counts, win rate,
 * rank sprite and a rank message from cGlobalData. InitAttack and InitDeffence do the reverse:
 * each points m_DispList at its own record list, calls CreatePlate to rebuild one BigScorePlate
 * prefab per entry under m_ListParent, and scrolls the list to the top. m_BRCtrl supplies the rank
 * sprites for both the summary and each plate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 成績表示コントローラ.
/// </summary>
public class cBigRecordController : MonoBehaviour
{
	//cBigReagControllerのデータをセット
	[Header( "cBigReagControllerのデータをセット")]
	[SerializeField]
	private cBigReagController m_BRCtrl = null;

	//成績表示ウィンドウ内容の表示
	[Header( "成績ウィンドウ内容の表示")]
	[SerializeField]
	private GameObject m_ScoreMain = null;

	//攻撃防御ウィンドウ内容の表示
	[Header( "攻撃・防御戦ウィンドウ内容の表示")]
	[SerializeField]
	private GameObject m_ListMain = null;

	//試合総数テキスト
	[Header( "試合総数テキスト")]
	[SerializeField]
	private Text m_GameCountText = null;

	//勝利数テキスト
	[Header( "勝利数テキスト")]
	[SerializeField]
	private Text m_WinText = null;

	//敗北数テキスト
	[Header( "敗北数テキスト")]
	[SerializeField]
	private Text m_LoseText = null;

	//引き分け数テキスト
	[Header( "引き分け数テキスト")]
	[SerializeField]
	private Text m_DrawText = null;

	//通算勝率テキスト
	[Header( "通算勝率テキスト")]
	[SerializeField]
	private Text m_TotalWinPercentText = null;

	//ランクイメージ
	[Header( "ランクイメージ")]
	[SerializeField]
	private Image m_RankImg = null;

	//メッセージテキスト
	[Header( "メッセージテキスト")]
	[SerializeField]
	private Text m_MessageText = null;

	//リストを表示するための親オブジェクト
	[Header( "攻撃・防御戦リストを表示するための親オブジェクト")]
	[SerializeField]
	private GameObject m_ListParent = null;

	//攻撃・防御リストのスクロールバー
	[Header( "攻撃・防御戦リストのスクロールバー制御")]
	[SerializeField]
	private ScrollRect m_ListScrollbar = null;

	//背景プレート
	[Header( "成績の背景プレート")]
	[SerializeField]
	private Sprite[] m_baseplateList = null;

	//表示リスト
	private List< cBigRecordData >	m_DispList = null;

	private static int createBoxcnt = 0;

	//攻撃データのリスト
	private List< cBigRecordData >		m_RecordDataAList = new List< cBigRecordData >();

	//防御データのリスト
	private List< cBigRecordData >		m_RecordDataDList = new List< cBigRecordData >();
	
	// Use this for initialization
	void Awake()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

    /// <summary>
    /// 名前のプレート（cBigScorePlate）の複製作成.
    /// </summary>
    private void CreatePlate()
    {
        //リストを親に複製したものを乗せていく.
        if( m_ListParent != null ){
            //表示物の破棄
            foreach( Transform copy_parent in m_ListParent.transform ){
                // Unity's Destroy takes effect at the end of the frame, so the old plates stay
                // under the parent until then and the loop over its children is not disturbed.
                GameObject.Destroy( copy_parent.gameObject ); 
            }

            //データがあるなら
            if( m_DispList != null ){
                // str is reused, first for each plate's score text and then for its date text.
                string str = string.Empty;

                //文字列を追加していく
                for( int cnt=0; cnt<m_DispList.Count; cnt++ ){
                    //リストをアイテム数枚生成して表示.
                    GameObject copy = (GameObject)GameObject.Instantiate( Resources.Load("Prefab/UI/BigScorePlate") );
                
                    //コンポーネントを取得
                    cBigScorePlate plate_obj = copy.GetComponent<cBigScorePlate>();
                    if( plate_obj != null ){
                        //初期化
                        plate_obj.Init();

						//プレート色
						if( m_baseplateList != null ){
							// The win/lose/draw value is used directly as an index into
							// m_baseplateList, so it must be below the array length.
							plate_obj.SetPlateSprite( m_baseplateList[m_DispList[cnt].winlosedrow] );
						}

						//スコア
						str = string.Empty + m_DispList[cnt].score_p + "-" + m_DispList[cnt].score_o;
                        // The player score comes first, then a hyphen and the opponent score, so 5
                        // and 3 give "5-3".
                        plate_obj.SetScoreText( str );
						//ユーザー名
                        plate_obj.SetUserNameText( m_DispList[cnt].username );
						//年月日
						str = "対戦日　" + m_DispList[cnt].year + "/";
						// Months and days below 10 get a leading zero, so a month of 3 and a day
						// of 7 end as "/03/07".
						if( m_DispList[cnt].month < 10){
							str += "0";
						}
						str += ( m_DispList[cnt].month + "/");
						if( m_DispList[cnt].day < 10){
							str += "0";
						}
						str += m_DispList[cnt].day;
						plate_obj.SetYMDText( str );
                        
                        if( m_BRCtrl != null ){    
							//ランク                        
	                        plate_obj.SetRankSprite( m_BRCtrl.GetRankSprite( m_DispList[cnt].rank ) );
                        }
						//フレンド
						plate_obj.SetFriendMode( m_DispList[cnt].friendflg );
                    }

                    //リストの親に付与（anchoredpositionを初期化するため最後に指定する）
                    copy.transform.parent = m_ListParent.transform;
                    // Assigning transform.parent keeps the world scale, so the local scale is
                    // reset afterwards to show the plate at prefab size.
                    copy.transform.localScale = Vector3.one;
				}
			}
		}
	}

	//成績データの生成
	public string TestRecordDataCreate( string _str ){
		// Builds one record as JSON: the name comes from the caller, the other fields come from
		// cSystem.GetRandom, and JsonUtility serializes the result for InitDeffence to parse back.
		cBigRecordDataJson json = new cBigRecordDataJson();
		json.Username 	= _str;
		json.Winlosedrow = cSystem.GetRandom( 0, 1 );
		json.Score_p 	= cSystem.GetRandom( 0, 99 );
		json.Score_o 	= cSystem.GetRandom( 0, 99 );
		json.Year 		= cSystem.GetRandom( 0, 99 ) + 2000;
		json.Month 		= cSystem.GetRandom( 1, 12 );
		json.Day 		= cSystem.GetRandom( 1, 28 );//2月に合わせて
		json.Rank 		= cSystem.GetRandom( 0, 15 );


		string str = JsonUtility.ToJson( json );
		
		return str;
	}

    /// <summary>
    /// 成績初期化.
    /// </summary>
    public void InitRecord()
    {
		// In summary mode the summary panel is shown and the list panel hidden; InitAttack and
		// InitDeffence reverse this.
		if( m_ScoreMain != null ){
			m_ScoreMain.SetActive( true );
		}
		if( m_ListMain != null ){
			m_ListMain.SetActive( false );
		}

		//試合数
		if( m_GameCountText != null ){
			m_GameCountText.text = string.Empty + cGlobalData.bigallgamecount;
		}
		//勝利数
		if( m_WinText != null ){
			m_WinText.text = string.Empty + cGlobalData.bigallwincount;
		}
		//敗北数
		if( m_LoseText != null ){
			m_LoseText.text = string.Empty + cGlobalData.bigalllosecount;
		}
		//引き分け数
		if( m_DrawText != null ){
			m_DrawText.text = string.Empty + cGlobalData.bigalldrawcount;
		}
		//通算勝率
		if( m_TotalWinPercentText != null ){
			//割合算出
			float percent = cGlobalData.bigallwincount;
			// With no wins, percent keeps the win count and no division happens, so zero wins
			// shows "0.000"; otherwise 7 wins in 20 games gives 0.35, printed as "0.350".
			if( percent > 0f ){
				percent = (float)cGlobalData.bigallwincount / (float)cGlobalData.bigallgamecount;
			}
			//小数点以下第3～4位で四捨五入した結果
			m_TotalWinPercentText.text = percent.ToString("f3");
		}

		//ランク
		if( ( m_RankImg != null )&&( m_BRCtrl != null ) ){
			m_RankImg.sprite = m_BRCtrl.GetRankSprite( cGlobalData.bigreagrank );
		}

		//エリアメッセージ
		if( m_MessageText != null ){
			string[] str = {
				"よ～し、開始だ。まずは気楽にね。",
				"どんどん行くよ～",
				"よーし、がんばれ～",
				"だいぶ慣れてきたか？",
				"次のエリアはもうすぐだよ。",
				"ここからはレベルが違うよ。",
				"オーダーは大丈夫か？",
				"なかなか面白くなってきたな。",
				"いいか、そろそろ本気だせよ。",
				"次のエリアまでもうすぐだよ。",
				"ここからは本気の勝負だよ。",
				"よし、一戦一戦を大切に戦うんだよ。",
				"いいか、ここからは世界が違うよ。",
				"ここはＢＩＧリーグの最高エリアだよ。",
				"さぁ、いよいよ頂点が見えてきたぞ！",
				"お前はＢＩＧリーグのチャンピオンだぞ！",
			};
            // The message array has 16 entries, so bigreagrank must be 0 to 15, or the lookup
            // throws IndexOutOfRangeException.
            m_MessageText.text = str[cGlobalData.bigreagrank];
		}
    }

	//攻撃データ初期化
    public void InitAttack()
    {
		//ステータス非表示
		//成績ウィンドウ
		if( m_ScoreMain != null ){
			m_ScoreMain.SetActive( false );
		}
		//攻撃防御フレーム
		if( m_ListMain != null ){
			m_ListMain.SetActive( true );
		}

		//成績データ置き換え
		if( m_RecordDataAList != null ){
			// The field is pointed at the global record list itself rather than a copy; the null
			// check tests only the current field.
			m_RecordDataAList = cGlobalData.bigreagRecordData.recordlist;
		}

		m_DispList = m_RecordDataAList;

		//リストプレート作成
		CreatePlate();


		//スクロールバー初期位置
		if( m_ListScrollbar != null ){
			// A vertical normalized position of 1 is the top of the ScrollRect, so the list opens
			// at its first plate.
			m_ListScrollbar.verticalNormalizedPosition = 1;
		}
	}
	
	//防御データ初期化
	public void InitDeffence()
	{
		//ステータス非表示
		//成績ウィンドウ
		if( m_ScoreMain != null ){
			m_ScoreMain.SetActive( false );
		}
		//攻撃防御リストフレーム
		if( m_ListMain != null ){
			m_ListMain.SetActive( true );
		}


		//防御履歴
		if( m_RecordDataDList != null ){
			// The defence list is topped up to ten entries named by their index (0 to 9); once it
			// holds ten, later calls add nothing and the same entries are shown again.
			while( m_RecordDataDList.Count < 10 ){
				//名前
				string str = TestRecordDataCreate( "テストユーザ" + m_RecordDataDList.Count );
				// Each entry goes through JSON and back: the string is parsed into
				// cBigRecordDataJson and copied into a new cBigRecordData.
				cBigRecordDataJson json =  JsonUtility.FromJson< cBigRecordDataJson > ( str );
				//成績データリストに追加
				cBigRecordData recordata = new cBigRecordData();
				recordata.SetBigRecordDataJson( json );
				m_RecordDataDList.Add( recordata );				
			}
		}

		m_DispList = m_RecordDataDList;
	
		//リストプレート作成
		CreatePlate();


		//スクロールバー初期位置
		if( m_ListScrollbar != null ){
			m_ListScrollbar.verticalNormalizedPosition = 1;
		}
	}

	//ビッグリーグコントローラからメインの初期化が呼び出された
	public void OnBigReagMainInit()
	{
	}
}
