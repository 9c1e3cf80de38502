/*
 * Holds one row of the match list; each setter writes into its assigned UI element and does
 * nothing when that element is unassigned. The sprite setters also call SetNativeSize so the image
 * takes the sprite's size. Friend mode switches between the add-friend button and the friend
 * marker, and Init returns the plate to the non-friend state.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * スコアリストプレートクラス.
 */
public class cBigScorePlate : MonoBehaviour
{
	//プレート
	[Header( "背景プレートイメージ")]
	[SerializeField]
	private Image m_Plate = null;
	//スコアテキスト
	[Header( "スコアテキスト")]
	[SerializeField]
	private Text m_ScoreText = null;
	//ユーザー名テキスト
	[Header( "ユーザー名")]
	[SerializeField]
	private Text m_UserNameText = null;
	//年月日テキスト
	[Header( "年月日")]
	[SerializeField]
	private Text m_YMDText = null;
	//ランクイメージ
	[Header( "ランクイメージ")]
	[SerializeField]
	private Image m_RankImg = null;
	//フレンドボタンオブジェクト
	[Header( "フレンドボタンの有効")]
	[SerializeField]
	private GameObject m_FriendButtonObj = null;
	//フレンド文字オブジェクト
	[Header( "フレンドの有効")]
	[SerializeField]
	private GameObject m_FriendObj = null;

	//現在のフレンド状態
	private bool nowfriendFlg = false;

	//Awake
	void Awake()
	{
        // Init runs here as well, so a fresh instance starts in non-friend mode before any setter
        // is called.
        Init();
    }

	public void Init()
	{
		//フレンド状態非アクティブ
		SetFriendMode( false );
	}
	
	//Update
	void Update(){
	}

	/**
	 * プレートスプライトの設定.
	 */
	public void SetPlateSprite( Sprite set_sprite )
	{
		if( m_Plate != null ){
			m_Plate.sprite = set_sprite;
			//サイズ調整
			m_Plate.SetNativeSize();
		}
	}

	/**
	 * スコアテキスト.
	 */
	public void SetScoreText( string set_text ){
	
		if( m_ScoreText != null ){
			m_ScoreText.text = set_text;
		}
	}

	/**
	 * ユーザー名テキスト.
	 */
	public void SetUserNameText( string set_text ){
		if( m_UserNameText != null ){
			m_UserNameText.text = set_text;
		}
	}

	/**
	 * 年月日テキスト.
	 */
	public void SetYMDText( string set_text ){
		if( m_YMDText != null ){
			m_YMDText.text = set_text;
		}
	}

	/**
	 * ランクイメージ.
	 */
	public void SetRankSprite( Sprite set_sprite )
	{
		if( m_RankImg != null ){
			m_RankImg.sprite = set_sprite;
			//サイズ調整
			m_RankImg.SetNativeSize();
		}
	}

	/**
	 * フレンド状態の切り替え.
	 */
	public void SetFriendMode( bool set_friend )
	{

		// The button and the marker are set to opposite states, so exactly one of them is active
		// when both are assigned.
		nowfriendFlg = set_friend;
		
		if( m_FriendButtonObj != null ){
			m_FriendButtonObj.SetActive( !nowfriendFlg );
		}
		if( m_FriendObj != null ){
			m_FriendObj.SetActive( nowfriendFlg );
		}
	}

	//フレンド追加ボタンを押した
	public void OnTouchFriendButton()
	{
	}
}
