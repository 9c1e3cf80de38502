/*
 * Shows the bonus popup. Callers fill in the item icon, the text and the rank images through the
 * setters, and OnAnimeStart then stores the callbacks and activates animeObj. OnAnimeEnd and
 * OnAnimeEnd_Cansel each run their own callback and hide animeObj. After a start, only the first
 * of them to be called has any effect, because m_ButtonPush is set before the callback runs. The
 * manager image is hidden in Awake and its GameObject is exposed as pManagerParent.
 */
using UnityEngine;
using UnityEngine.UI;

//--------------------------------------
//
//ログインボーナスプレゼントを獲得したときのアニメーション管理.
//
//--------------------------------------
public class cBonusAnimeController : MonoBehaviour
{
	//アニメーションの大本のオブジェクト.
	[Header( "アニメーションの大本のオブジェクト")]
	[SerializeField]
	private GameObject animeObj = null;

	//アイテム画像.
	[Header( "ボーナスで取得したアイテム画像")]
	[SerializeField]
	private Image m_BonusItemImg = null;

	//獲得したアイテム名と数を表示テキスト.
	[Header( "取得したアイテムの名前や数を表示するテキスト")]
	[SerializeField]
	private Text m_BonusText = null;

	//ビッグリーグマネージャ代理をマネージャの表示に差し替え.
	[Header( "マネージャの画像を差し替え")]
	[SerializeField]
	private Image m_ManagerImg = null;

	//現在順位画像
	[Header( "画面中央に表示するランク画像")]
	[SerializeField]
	private Image m_RankCenterImg = null;

	//メッセージ中に入れるランク画像１
	[Header( "メッセージ中に表示するランク画像１")]
	[SerializeField]
	private Image m_RankMessage1Img = null;

	//メッセージ中に入れるランク画像２
	[Header( "メッセージ中に表示するランク画像２")]
	[SerializeField]
	private Image m_RankMessage2Img = null;

	//OK押されたらコールバック.
	private CallBackButton callbackOK = null;
	//いいえ押されたらコールバック.
	private CallBackButton callbackCansel = null;

	//ボタンを押したかフラグ.
	private bool m_ButtonPush;

	/// <summary>
	/// Returns null when no manager image is assigned, otherwise the image's GameObject.
	/// </summary>
	public GameObject pManagerParent
	{
		get
		{
			if( m_ManagerImg == null ){
				return null;
			}
			return m_ManagerImg.gameObject;
		}
	}
	
	//Awake()
	void Awake()
	{
		//最初になくす
		if( m_ManagerImg != null ){
			// Only the Image component is disabled; its GameObject stays active.
			m_ManagerImg.enabled = false;
		}
	}
	
	//Update()
	void Update()
	{
	}
	
	/**
	 * アイテム画像.
	 */
	public void SetBonusItemImg( int item_id )
	{
		if( m_BonusItemImg != null ){
			m_BonusItemImg.sprite = cItemData.LoadItemIcon( item_id );
			//画像サイズ調整
			m_BonusItemImg.SetNativeSize();
		}
	}
	
	//獲得アイテムメッセージ設定
	public void SetBonusItemMessage( string itemname , int num )
	{
		if( m_BonusText != null ){
			// For an item name X and a num of 3, the text reads "X ×3個を獲得！".
			string name = string.Empty + itemname + " ×" + num + "個を獲得！";
			m_BonusText.text = name;
		}
	}

	//メッセージ
	public void SetMessage( string message )
	{
		if( m_BonusText != null ){
			m_BonusText.text = message;
		}
	}

	/**
	 * ランクイメージ.
	 */
	public void SetRankCenterImg( Sprite set_sprite )
	{
		if( m_RankCenterImg != null ){
			m_RankCenterImg.sprite = set_sprite;
			//サイズ調整
			m_RankCenterImg.SetNativeSize();
		}
	}

	/**
	 * ランクイメージ1.
	 */
	public void SetRankMessage1Img( Sprite set_sprite )
	{
		if( m_RankMessage1Img != null ){
			m_RankMessage1Img.sprite = set_sprite;
			//サイズ調整
			m_RankMessage1Img.SetNativeSize();
		}
	}

	/**
	 * ランクイメージ2.
	 */
	public void SetRankMessage2Img( Sprite set_sprite )
	{
		if( m_RankMessage2Img != null ){
			m_RankMessage2Img.sprite = set_sprite;
			//サイズ調整
			m_RankMessage2Img.SetNativeSize();
		}
	}

	//アニメーション開始
	public void OnAnimeStart( CallBackButton set_cb ){
		callbackOK = set_cb;
		// The one-callback start clears any cancel callback left from an earlier start, so
		// OnAnimeEnd_Cansel then only hides the animation.
		callbackCansel = null;
		m_ButtonPush = false;
		if( animeObj != null ){
			animeObj.SetActive( true );
		}
	}

	//アニメーション開始
	public void OnAnimeStart( CallBackButton set_okcb , CallBackButton set_canselcb ){
		callbackOK = set_okcb;
		callbackCansel = set_canselcb;
		// Clearing the flag re-arms both end handlers for this run.
		m_ButtonPush = false;
		if( animeObj != null ){
			animeObj.SetActive( true );
		}
	}

	//アニメーション終了
	public void OnAnimeEnd(){
		// The flag turns repeated end events into no-ops until the next OnAnimeStart; the callback
		// runs before animeObj is hidden.
		if( !m_ButtonPush ){
			m_ButtonPush = true;
			if( callbackOK != null ){
				callbackOK();
			}

			CommonEnd();
		}
	}

	//アニメーション終了
	public void OnAnimeEnd_Cansel(){
		if( !m_ButtonPush ){
			m_ButtonPush = true;
			if( callbackCansel != null ){
				callbackCansel();
			}

			CommonEnd();
		}
	}

	//アニメーション終了共通
	private void CommonEnd(){
		if( animeObj != null ){
			animeObj.SetActive( false );
		}
	}

	//プレゼント獲得ボタンコールバックデリゲート
	public delegate void CallBackButton();
}
