using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// スライド表示をおこなう
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/TweenAnime")]
[RequireComponent(typeof(Image))]
public class cTweenAnime : cUiTweener
{
	/// <summary>
	/// スプライト
	/// </summary>
	[SerializeField] List<Sprite> m_pSprite;
	/// <summary>
	/// フォールダウトが開いているかどうか
	/// </summary>
	[SerializeField] bool m_bSpriteFoldout = false;
	/// <summary>
	/// 開始時の画像の番号
	/// </summary>
	private int m_nFrom;
	/// <summary>
	/// 終端画像の番号
	/// </summary>
	private int m_nTo;
	/// <summary>
	/// イメージコンポーネント
	/// </summary>
	private Image m_pImage;

	/// <summary>
	/// スプライト
	/// </summary>
	[System.Obsolete("'value' を使用してください。")]
	Sprite sprites { get { return value; } set { this.value = value; } }

	/// <summary>
	/// 表示中のスプライト
	/// </summary>
	public Sprite value
	{
		get
		{
			// Imageコンポーネントを保持していない場合、自ら参照を取得します。
			if (m_pImage == null)
			{
				m_pImage = GetComponent<Image>();
			}

			// Imageコンポーネントが存在する場合、設定されているスプライトを返し、存在しない場合はnullです。
			return (m_pImage != null) ? m_pImage.sprite : null;
		}

		set
		{
			// Imageコンポーネントを保持していない場合、自ら参照を取得します。
			if (m_pImage == null)
			{
				m_pImage = GetComponent<Image>();
			}

			// Imageコンポーネントが存在する場合、スプライトを設定します。
			if (m_pImage != null)
			{
				m_pImage.sprite = value;
			}
		}
	}

	/// <summary>
	/// インスタンス生成時に一度だけ呼び出される関数
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		// Fromを先頭に変更
		m_nFrom = 0;
		// 初期化時にはToに最後のspriteの番号を入れておく
		if (ReferenceEquals(m_pSprite, null) == false)
		{
			// An empty list leaves m_nTo at -1; a null list leaves it at 0.
			m_nTo = m_pSprite.Count-1;
		}
	}

	/// <summary>
	/// Awake後に一度だけ呼び出される関数
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// フレーム毎に呼び出される関数
	/// </summary>
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// フレーム毎の、Update後に呼び出される関数
	/// </summary>
	protected override void LateUpdate()
	{
		base.LateUpdate();
	}

	/// <summary>
	/// 等間隔に呼び出される関数(default:50fps)
	/// </summary>
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
	}

	/// <summary>
	/// イージングを実行する
	/// </summary>
	/// <param name="forward">進行方向(adjustment == trueの場合、forward = !forward)</param>
	public override void Play(bool forward = true)
	{
		base.Play(forward);

		// プリセットが行われている場合、一時停止中のイージングアニメーションを再開させ、
		// プリセットが行われていない場合、最初からイージングアニメーションを開始させます。
		if (m_bPreset == true)
		{
			if (m_bStart == false)
			{
				ResetToBeginning();
			}
			iTween.Resume(gameObject);
		}
	}

	/// <summary>
	/// イージングを停止させ、初期値に戻す
	/// </summary>
	public override void ResetToBeginning()
	{
		base.ResetToBeginning();

		// プリセットが行われている場合、イージングアニメーションを一時停止されます。
		if (m_bPreset == true)
		{
			// 画像の初期化
			value = m_pSprite[m_nFrom];

			// ターゲットオブジェクトに対してイージングアニメーションを設定します。
			Hashtable hash = new Hashtable();
			hash.Add("from", m_nFrom);
			// The extra 0.9999 gives the last sprite nearly a full unit of the range, so
			// truncating to an int reaches m_nTo before the end instead of only at the final
			// instant.
			hash.Add("to", m_nTo+0.9999f);
			hash.Add("easetype", m_eEaseType);
			hash.Add("looptype", m_eLoopType);
			hash.Add("time", m_fDuration);
			hash.Add("delay", m_fDelay);
			hash.Add("ignoretimescale", true);
			hash.Add("onupdate", "OnUpdateTween");
			hash.Add("oncomplete", "OnCompleteTween");
			// The tween is created and then paused at once, so nothing moves until Play resumes
			// it; m_bStart then stops Play from building it again.
			iTween.ValueTo(gameObject, hash);

			// ターゲットオブジェクトに対して設定されているイージングアニメーションを一時停止します。
			iTween.Pause(gameObject);

			// プリセットが完了されます。
			m_bStart = true;
		}
	}


	/// <summary>
	/// インスタンスにコンポーネントを追加
	/// </summary>
	/// <param name="go">ゲームオブジェクト</param>
	/// <param name="duration">機能時間</param>
	public static cTweenAnime Begin(GameObject go, float duration, int index)
	{
		cTweenAnime pRet = Begin<cTweenAnime>(go, duration, iTween.LoopType.none);

		pRet.m_nFrom = 0;
		// An index past the end or below 0 falls back to the last sprite; with 5 sprites, 7 or -1
		// both give 4.
		pRet.m_nTo = index > (pRet.m_pSprite.Count - 1) || index < 0 ? pRet.m_pSprite.Count - 1 : index;

		if (duration <= 0)
		{
			// With no positive duration the end state is applied at once and the component
			// disabled instead of tweening.
			pRet.Animation(1f, true);
			pRet.enabled = false;
		}

		return pRet;
	}

	/// <summary>
	/// 通知
	/// </summary>
	public override bool Notify(cMonoBehaviourEx subject)
	{
		return base.Notify(subject);
	}

	/// <summary>
	/// フィールドの現在値を、開始値に設定します。
	/// </summary>
	public override void SetStartToCurrentValue()
	{
		// 先頭の番号を変数に代入
		m_nFrom = 0;
	}

	/// <summary>
	/// フィールドの現在値を、終了値に設定します。
	/// </summary>
	public override void SetEndToCurrentValue()
	{
		// 最後の番号を変数に代入
		m_nTo = m_pSprite.Count - 1;
	}

	/// <summary>
	/// イージングの処理
	/// </summary>
	/// <param name="factor">進度</param>
	/// <param name="is_finished">完了時かどうか</param>
	protected override void OnUpdate (float factor, bool is_finished)
	{
		// Assumes m_nFrom is 0, as every assignment here makes it, and factor within 0..1. With
		// m_nTo 3, factor 0.5 gives 3.9999 × 0.5 → 1 and factor 1 gives 3.9999 → 3.
		int nIndex = (int)((m_nTo - m_nFrom + 0.9999f) * factor);
		value = m_pSprite[nIndex];
	}


	/// <summary>
	/// 指定番号にイージングされた時、実行されるiTWeenのコールバック関数
	/// </summary>
	/// <param name="value">画像の番号</param>
	protected void OnUpdateTween(int value)
	{
		this.value = m_pSprite[value];
	}


	/// <summary>
	/// イージング完了時に実行されるiTWeenのコールバック関数
	/// </summary>
	protected void OnCompleteTween()
	{
		// ループタイプがnoneの時だけ
		if (m_eLoopType != iTween.LoopType.none)
		{
			return;
		}

		if (ReferenceEquals(m_pOnFinished, null) == false)
		{
			m_pOnFinished.Invoke();
		}

		enabled = false;
	}

}
