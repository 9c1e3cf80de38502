/*
 * Runs a per-frame state machine that slides a UI element from m_DefaultPosition to
 * m_AfterPosition over m_Frame frames, waits, slides it back along the same path and then
 * deactivates it. The wait ends after m_Delay frames or when OnDelayEnd is called, and the fade
 * type sets how the alpha of the listed images and texts follows the movement. Update drives the
 * machine only in MOVE_INOUT mode. Init runs on enable and disable, so each activation replays
 * from the start, and NowMoveMode lets other code poll the current stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class cObjectMoveController : MonoBehaviour
{
	public enum eMOVE_MODE
	{
		MOVE_FIRST,
		MOVE_IN,
		MOVE_DELAY,
		MOVE_OUT,
		MOVE_END,
	};
	/// <summary>
	/// Init puts this back to MOVE_FIRST.
	/// </summary>
	private eMOVE_MODE m_MoveMode;

	// 移動方法
	private enum eMOVE_TYPE
	{
		MOVE_NO,
		MOVE_INOUT,	// on - off
		MOVE_INOUT_FADE,
	}
	[Header("オブジェクトの動作方法")]
	[SerializeField]
	private eMOVE_TYPE	m_MoveType;

	// 透明度
	private enum eFADE_TYPE
	{
		FADE_NO,
		FADE_ON,
		FADE_IN,
		FADE_OUT,
	}
	[Header("フェードの動作方法")]
	[SerializeField]
	private eFADE_TYPE	m_FadeType;

	// 待機処理（フレームか、ボタンか）
	private enum eDELAY_TYPE
	{
		TIME,
		BUTTON,
	}
	[Header("待機の方法")]
	[SerializeField]
	private eDELAY_TYPE m_DelayType;

	[Header("初めに設置する場所")]
	[SerializeField]
	private Vector3 m_DefaultPosition;
	[Header("何フレーム使って最終地点へ移動するか")]
	[SerializeField]
	private float m_Frame;
	[Header("フェードするイメージオブジェクトの管理")]
	[SerializeField]
	private Image[] m_FadeImage;
	[Header("フェードするテキストオブジェクトの管理")]
	[SerializeField]
	private Text[] m_FadeText;
	[Header("最終地点")]
	[SerializeField]
	private Vector3 m_AfterPosition;
	[Header("最終地点に移動してから何フレーム待つか")]
	[SerializeField]
	private float m_Delay;

	/// <summary>
	/// m_NowFrame counts up while sliding in and down while sliding out, so position and alpha both
	/// come from it.
	/// </summary>
	private float m_NowFrame;
	private float m_NowDelay;
	private Vector3 m_MoveLength;
	private float m_AlphaLength;
	private bool m_DelayEndFlg;

	/// <summary>
	/// Cached in Awake because Init, called from OnEnable, needs it and Awake runs first.
	/// </summary>
	private RectTransform rect_transform;

	void Awake()
	{
		m_MoveLength = new Vector3(0.0f,0.0f,0.0f);
		rect_transform = GetComponent<RectTransform>();
	}

	// Use this for initialization
	void Start ()
	{
	}

	// オブジェクトが有効になったら呼ばれる
	void OnEnable()
	{
		Init();
	}

	void OnDisable()
	{
		Init();
	}

	// オブジェクトを初期化する
	public void Init()
	{
		// 各値を初期化
		m_MoveMode = eMOVE_MODE.MOVE_FIRST;

		m_NowFrame = 0.0f;
		m_NowDelay = 0.0f;
		m_DelayEndFlg = false;

		rect_transform.anchoredPosition = new Vector2(m_DefaultPosition.x, m_DefaultPosition.y);

		// Per-frame step, so m_Frame must be nonzero: from x 0 to 300 over 30 frames gives 10 per
		// frame, and alpha steps by 1/30.
		m_MoveLength.x = (m_AfterPosition.x - m_DefaultPosition.x) / m_Frame;
		m_MoveLength.y = (m_AfterPosition.y - m_DefaultPosition.y) / m_Frame;
		m_MoveLength.z = (m_AfterPosition.z - m_DefaultPosition.z) / m_Frame;
		m_AlphaLength = 1.0f / m_Frame;

		// FADE_ON and FADE_IN start transparent, while FADE_NO and FADE_OUT start opaque.
		if (m_FadeType == eFADE_TYPE.FADE_NO)
		{
			SetColorAlpha (1.0f);
		}
		else if (m_FadeType == eFADE_TYPE.FADE_ON)
		{
			SetColorAlpha (0.0f);
		}
		else if (m_FadeType == eFADE_TYPE.FADE_IN)
		{
			SetColorAlpha (0.0f);
		}
		else if (m_FadeType == eFADE_TYPE.FADE_OUT)
		{
			SetColorAlpha (1.0f);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_MoveType == eMOVE_TYPE.MOVE_INOUT)
		{
			MoveInOut ();
		}
	}

	// スライドイン・アウト型の移動
	public void MoveInOut()
	{
		// 初期化処理
		if (m_MoveMode == eMOVE_MODE.MOVE_FIRST)
		{
			// The first frame only resets, so movement begins on the next frame.
			Init ();
			m_MoveMode = eMOVE_MODE.MOVE_IN;
		}
		// 移動中(in)
		else if (m_MoveMode == eMOVE_MODE.MOVE_IN)
		{
			++m_NowFrame;

			// in処理
			if (m_NowFrame <= m_Frame)
			{
				if (m_FadeType == eFADE_TYPE.FADE_ON)
				{
					SetColorAlpha (m_AlphaLength * m_NowFrame);
				}
				else if (m_FadeType == eFADE_TYPE.FADE_IN)
				{
					SetColorAlpha (m_AlphaLength * m_NowFrame);
				}
				else if (m_FadeType == eFADE_TYPE.FADE_OUT)
				{
					// 透明度初期化のみ
				}

				Vector2 _vec2pos = m_DefaultPosition;
				_vec2pos.x += m_MoveLength.x * m_NowFrame;
				_vec2pos.y += m_MoveLength.y * m_NowFrame;
				rect_transform.anchoredPosition = _vec2pos;
			}
			// in終了時
			else
			{
				m_MoveMode = eMOVE_MODE.MOVE_DELAY;
			}
		}
		// 待機処理
		else if (m_MoveMode == eMOVE_MODE.MOVE_DELAY)
		{
			// タイムの場合
			if (m_DelayType == eDELAY_TYPE.TIME)
			{
				++m_NowDelay;

				// With m_Delay 60 the element holds for 60 frames and leaves on the 61st.
				if (m_NowDelay <= m_Delay)
				{
					// タイムモードはは止まったまま
				}
				else
				{
					m_MoveMode = eMOVE_MODE.MOVE_OUT;
				}
			}
			// ボタンで次に行く場合
			else if (m_DelayType == eDELAY_TYPE.BUTTON)
			{
				// The flag is set by OnDelayEnd and cleared only by Init.
				if (m_DelayEndFlg)
				{
					m_MoveMode = eMOVE_MODE.MOVE_OUT;
				}
			}
		}
		// 移動中(out)
		else if (m_MoveMode == eMOVE_MODE.MOVE_OUT)
		{
			// The count walks back from m_Frame to 1, so the last frame drawn sits one step from
			// m_DefaultPosition, and reaching 0 ends the move.
			--m_NowFrame;

			// out処理
			if (m_NowFrame > 0)
			{
				if (m_FadeType == eFADE_TYPE.FADE_ON)
				{
					SetColorAlpha (m_AlphaLength * m_NowFrame);
				}
				else if (m_FadeType == eFADE_TYPE.FADE_IN)
				{
					// 透明度初期化のみ
				}
				else if (m_FadeType == eFADE_TYPE.FADE_OUT)
				{
					SetColorAlpha (m_AlphaLength * m_NowFrame);
				}

				Vector2 _vec2pos = m_DefaultPosition;
				_vec2pos.x += m_MoveLength.x * m_NowFrame;
				_vec2pos.y += m_MoveLength.y * m_NowFrame;
				rect_transform.anchoredPosition = _vec2pos;
			}
			// out終了後、次に進む
			else
			{
				m_MoveMode = eMOVE_MODE.MOVE_END;
			}
		}
		// オブジェクトを無効化する
		else if (m_MoveMode == eMOVE_MODE.MOVE_END)
		{
			// Deactivating runs OnDisable and therefore Init, so the element is reset for its next
			// activation.
			gameObject.SetActive(false);
		}
	}

	// 色設定を行う
	private void SetColorAlpha (float _alpha)
	{
		for (int i = 0; i < m_FadeImage.Length; i++)
		{
			// The colour becomes white with the given alpha, replacing any tint on these images
			// and texts.
			m_FadeImage[i].color = new Color(1.0f, 1.0f, 1.0f, _alpha);
		}

		for (int t = 0; t < m_FadeText.Length; t++)
		{
			m_FadeText[t].color = new Color(1.0f, 1.0f, 1.0f, _alpha);
		}
	}

	// 次へのボタンを押したら呼び出される関数
	public void OnDelayEnd()
	{
		// This only matters when m_DelayType is BUTTON.
		m_DelayEndFlg = true;
	}

	// 現在のモードを取得する
	public eMOVE_MODE NowMoveMode()
	{
		return (m_MoveMode);
	}
}
