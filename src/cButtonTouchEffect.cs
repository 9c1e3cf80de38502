/*
 * Gives a UI button pressed and released feedback and an enabled or disabled look. Press moves the
 * base image by (slidePosX, -slidePosY), shows the additive glow, and hides the shadow object and
 * the Shadow effect. Release calls Init, which puts the base back at the origin, hides the glow,
 * turns the Shadow effect back on and reapplies the tint. When buttonUseFlg is false, Init greys
 * the base image and disables the cPlaySound and EventTrigger on this object, and Press and
 * Release do nothing. Start fetches those two components before its first Init call. Optional
 * on/off sprite swapping runs through ChangeTexture, using m_bOn as the current state.
 */
using UnityEngine;
using UnityEngine.UI;

public class cButtonTouchEffect : MonoBehaviour
{
	[SerializeField, Header("ボタンの有効と無効")]
	private bool buttonUseFlg = true;


	[SerializeField, Header("ボタンの基本画像")]
	private GameObject m_ButtonBase;//ボタンの基本画像
	[Header("ボタンを発光させるための加算画像")]
	[SerializeField]
	private GameObject m_ButtonAdd; //ボタンを発光させるための加算画像
	[SerializeField, Header("ボタンの影画像")]
	private GameObject m_ButtonShadow; //ボタンの影画像

	[SerializeField, Header("on/offによるテクスチャの切り替え")]
	private Sprite m_OffTexture;//offになった時のテクスチャ
	[SerializeField]
	private Sprite m_OnTexture;//onになった時のテクスチャ
	[SerializeField, Header("on/offによるテクスチャの切り替えを行うか")]
	private bool m_bChangeTexture = false;
	private bool m_bOn = false;

	[SerializeField, Header("on/offによるテクスチャの切り替えでサイズ変更を行うか")]
	private bool m_bChangeTextureAtSize;
	[Header("ボタンを押した時にずれる座標量")]
	[SerializeField]
	private int slidePosX = 3;
	[SerializeField]
	private int slidePosY = 3;

	private Shadow m_Shadow;

	/// <summary>
	/// Looks up the Shadow on the base image lazily and caches it. While none is found, each access
	/// searches again, and it returns null when no base image is assigned.
	/// </summary>
	private Shadow pShadow
	{
		get
		{
			if( m_Shadow == null )
			{
				if( m_ButtonBase == null )
				{
					return null;
				}

				var obj = m_ButtonBase.GetComponent<Shadow>();
				if( obj != null )
				{
					m_Shadow = obj;
				}
			}

			return m_Shadow;
		}
	}

	cPlaySound playSound;

	void Awake()
	{


	}

	UnityEngine.EventSystems.EventTrigger eTrigger;

	void Start()
	{
		// Init enables or disables these components, so an Init run through OnSetUseFlg before
		// Start leaves them as they are.
		playSound = this.GetComponent<cPlaySound>();
		eTrigger = this.GetComponent<UnityEngine.EventSystems.EventTrigger>();
		Init();
	}

	/// <summary>
	/// ボタンに対して行う初期化
	/// </summary>
	public void Init()
	{
		if (m_ButtonBase != null)
		{
			m_ButtonBase.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			Image img = m_ButtonBase.GetComponent<Image>();
			if (img != null)
			{
				if(!buttonUseFlg)
				{
					// A 0.5 grey tint multiplies the sprite's colours, showing it at half
					// brightness.
					img.color = new Color(0.5f,0.5f,0.5f,1f);
				}
				else
				{
					img.color = new Color(1.0f,1.0f,1.0f,1.0f);
				}
			}
		}

		//フィードバック　エフェクトの初期化　→　非表示にする
		if (m_ButtonAdd != null)
			m_ButtonAdd.SetActive(false);

		if (m_ButtonShadow != null)
			m_ButtonShadow.SetActive(false);

		if( this.pShadow != null )
		{
			this.pShadow.enabled = true;
		}

		if(!buttonUseFlg)
		{
			if(playSound != null){ playSound.enabled = false;}
			if(eTrigger != null){ eTrigger.enabled = false;}
		}
		else
		{

			if(playSound != null){ playSound.enabled = true;}
			if(eTrigger != null){ eTrigger.enabled = true;}
		}

		// ChangeTexture flips m_bOn, so each Init toggles the sprite. Starting from false, the
		// first Init shows m_OffTexture and sets m_bOn to true, and the next Init shows
		// m_OnTexture.
		if (m_bChangeTexture == true)
			ChangeTexture();
	}

	/// <summary>
	/// OFFとONのテクスチャを入れ替える
	/// </summary>
	public void ChangeTexture()
	{
		if (m_ButtonBase == null)
			return;

		// The sprite is chosen from m_bOn before it is flipped.
		m_ButtonBase.GetComponent<Image>().sprite = !m_bOn ? m_OffTexture : m_OnTexture;
		m_bOn = !m_bOn;
		if (m_bChangeTextureAtSize == true)
			m_ButtonBase.GetComponent<Image>().SetNativeSize();
	}

	/// <summary>
	/// OFFとONのテクスチャを入れ替える
	///	入力したフラグがTRUEであればON、FALSEであればOFFになる
	/// </summary>
	public void ChangeTexture(bool _flag)
	{
		// Unlike the toggle version, this overload sets the state directly and does not check
		// m_ButtonBase for null.
		m_bOn = _flag;
		m_ButtonBase.GetComponent<Image>().sprite = !m_bOn ? m_OffTexture : m_OnTexture;
		if (m_bChangeTextureAtSize == true)
			m_ButtonBase.GetComponent<Image>().SetNativeSize();
	}

	/// <summary>
	/// 押すとこの関数はコールされる
	/// </summary>
	public void Press()
	{
		if( !buttonUseFlg )
		{
			return;
		}
		//ボタンをずらしてボタンを押した感を演出
		if(m_ButtonBase != null)
			m_ButtonBase.transform.localPosition = new Vector3(slidePosX, -slidePosY, 0.0f);
		//フィードバック　したエフェクトの初期化　→　表示にする
		if (m_ButtonAdd != null)
			m_ButtonAdd.SetActive(true);

		if (m_ButtonShadow != null)
			m_ButtonShadow.SetActive(false);

		if( this.pShadow != null )
		{
			this.pShadow.enabled = false;
		}
	}

	/// <summary>
	/// 押すのをやめるとこの関数はコールされる
	/// </summary>
	public void Release()
	{
		if( !buttonUseFlg )
		{
			return;
		}
		//ボタンを元に戻す
		Init();
	}


	/// <summary>
	/// ボタンの使用フラグを設定した値に変える
	/// </summary>
	public void OnSetUseFlg(bool button_use)
	{
		buttonUseFlg = button_use;
		
		// Reapplies the tint and the enabled state of the components at once.
		Init();
		
	}

	/// <summary>
	/// ボタンの使用フラグを返す
	/// </summary>
	public bool OnGetUseFlg()
	{
		return buttonUseFlg; 
	}

	/// <summary>
	/// スプライトをセットする
	/// </summary>
	public void SetButtonSprite(Sprite set_sprite)
	{
        if ( null != m_ButtonBase)
        {
			m_ButtonBase.GetComponent<Image>().sprite = set_sprite;
		}
		if( null != m_ButtonAdd)
		{
			// The glow image uses the same sprite so that its shape matches the base.
			m_ButtonAdd.GetComponent<Image> ().sprite = set_sprite;
		}
			

	}
}
