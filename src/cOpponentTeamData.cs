/*
 * Shows one opponent in a selectable list. SetOpponentParam fills in the name, the win and loss
 * counts and the rank sprite, and derives team averages from the batting order. OnStartCallBack
 * turns selection on and then reports this plate to the cBigReagController given through
 * SetBigReagController. OnSelectCansel or Init turns selection off.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * 相手チームデータクラス.
 */
public class cOpponentTeamData : MonoBehaviour
{
	//顔画像
	[Header("顔画像")]
	[SerializeField]
	private cFacePlate m_FacePlate = null;
	//ユーザー名
	[Header( "ユーザー名")]
	[SerializeField]
	private Text m_NameText = null;
	//戦績：勝利数
	[Header( "戦績:勝利")]
	[SerializeField]
	private Text m_MatchLogWinText = null;
	//戦績：敗北数
	[Header( "戦績:敗北")]
	[SerializeField]
	private Text m_MatchLogLoseText = null;
	//ランク
	[Header( "ランク")]
	[SerializeField]
	private Image m_RankImg = null;
	//選択フラグ
	[Header( "選択カーソル")]
	[SerializeField]
	private GameObject m_SelectObj = null;
	
	//BigReagController
	private cBigReagController m_BigCtrl = null;
	//ユーザーデータ
	private cBigReagUserData m_User = null;
	
	//選択フラグ
	private bool m_SelectFlg = false;
	
	//平均
	public int averagepow = 0;
	public int averagetec = 0;
	public int averagerun = 0;
	public int averagefst = 0;
	public int averagebrk = 0;
	public int averagesta = 0;
	
	//Awake
	void Awake()
	{
		Init();
	}
	
	//初期化
	public void Init()
	{
		//ユーザーデータクリア
		m_User = null;
		
		//選択フラグ解除
		OnSetSelectFlg( false );
		
		//平均クリア
		averagepow = 0;
		averagetec = 0;
		averagerun = 0;
		averagefst = 0;
		averagebrk = 0;
		averagesta = 0;
	}
	
	//Update
	void Update(){
	}
	
	//相手情報セット
	public void SetOpponentParam( cBigReagUserData userdata )
	{
		m_User = userdata;
		//顔画像
		if( m_FacePlate != null ){
		}
		//名前
		if( m_NameText != null ){
			m_NameText.text = userdata.username;
		}
		//戦績：勝利数
		if( m_MatchLogWinText != null ){
			m_MatchLogWinText.text = string.Empty + userdata.wincount;
		}
		//戦績：敗北数
		if( m_MatchLogLoseText != null ){
			m_MatchLogLoseText.text = string.Empty + userdata.losecount;
		}
		//ランク
		if( m_RankImg != null ){
			// m_BigCtrl is used here without a check, so SetBigReagController must run first
			// whenever a rank image is assigned.
			m_RankImg.sprite = m_BigCtrl.GetRankSprite( userdata.rank );
			//サイズ調整
			m_RankImg.SetNativeSize();
		}
		
		if( m_User != null ){
			//オーダー分の合計を出す
			for( int cnt=1; cnt<=9; cnt++ ){
				// Order position 1 supplies fst, brk and sta directly. Positions 2 to 9, eight
				// members, are summed for pow, tec and run and then divided by 8 with integer
				// division, so a pow sum of 412 gives 51.
				cCharactorData.Parameta member = m_User.teamdata.GetOrderMemberToPosition( cnt );
				if( cnt == 1 ){
					averagefst = member.GetNowFstNonInjury();
					averagebrk = member.GetNowBrkNonInjury();
					averagesta = member.GetNowStaNonInjury();
				}else{
					// The += adds to the current field values, which Init sets to zero.
					averagepow += member.GetNowPowNonInjury();
					averagetec += member.GetNowTecNonInjury();
					averagerun += member.GetNowRunNonInjury();
				}
			}
			//平均出す
			averagepow /= 8;
			averagetec /= 8;
			averagerun /= 8;
		}
	}
	
	//このプレートの選択状態フラグを設定
	public void OnSetSelectFlg( bool set_select ){
		m_SelectFlg = set_select;
		if( m_SelectObj != null ){
			m_SelectObj.SetActive( m_SelectFlg );
		}
	}
	
	//BigReagControllerセット
	public void SetBigReagController( cBigReagController big_ctr ){
		m_BigCtrl = big_ctr;
	}
	
	
	//このボタンを押した
	public void OnStartCallBack()
	{
		//選択フラグが立っていない状態だけ処理
		if( !m_SelectFlg ){
			//自分作成I
			OnSetSelectFlg( true );
			//おおもとに伝えて他のフラグを消す(I以外をOFFにする)
			if( m_BigCtrl != null ){
				// The flag is set before the controller is told, and a plate that is already
				// selected ignores further presses.
				m_BigCtrl.OnSelectUserData( this );
			}
		}
	}
	
	//選択を解除
	public void OnSelectCansel(){
		//自分を選択解除
		OnSetSelectFlg( false );
	}
	
	//ユーザーデータゲッター
	public cBigReagUserData GetUsetData (){
		return m_User;
	}
}
