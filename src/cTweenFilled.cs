/*
 * Animates the fill amount of an Image between a start and an end ratio, using the iTween and
 * cUiTweener machinery shared with the other tweeners. The value property is the single point of
 * access to the Image. The Begin, ResetToBeginning and tween callbacks all read and write the fill
 * amount through it. When a preset is used, ResetToBeginning builds an iTween ValueTo from m_fFrom
 * to m_fTo and pauses it at once. Play then resumes that paused tween. Each iTween step writes the
 * new ratio through OnUpdateTween. OnCompleteTween raises m_pOnFinished and disables the component
 * when the loop type is none.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

/// <summary>
/// filledの値をイーシング
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/TweenFilled")]
public class cTweenFilled : cUiTweener
{

	/// <summary>
	/// Image
	/// </summary>
	private Image m_pImage;
	/// <summary>
	/// 開始の際の塗りつぶし率
	/// </summary>
	[UnityEngine.SerializeField]
	private float m_fFrom = 1;
	/// <summary>
	/// 移行先の塗りつぶし率
	/// </summary>
	[UnityEngine.SerializeField]
	private float m_fTo = 1;

	/// <summary>
	/// 塗りつぶし率
	/// </summary>
	[System.Obsolete("'value' を使用してください。")]
	float width { get { return value; } set { this.value = value; } }

	/// <summary>
	/// 塗りつぶし率
	/// </summary>
	public float value
	{
		// The Image reference is fetched on first access and cached, so adding the component
		// before its Image still works later.
		get
		{
			// Imageコンポーネントを保持していない場合、自ら参照を取得します。
			if (m_pImage == null)
			{
				m_pImage = GetComponent<Image>();
			}

			// Imageコンポーネントが存在する場合、現在設定されている塗りつぶし率を返し、存在しない場合は0を返します。
			if (m_pImage != null)
			{
                // Imageタイプが違っていたら、常に1を返す
                if (m_pImage.type != Image.Type.Filled)
                {
                    Debug.LogWarning("画像タイプがFilledではありません。", this);
                    // Because a non-Filled image reads as 1, Begin on such an image records a
                    // start ratio of 1.
                    return 1;
                }
				return m_pImage.fillAmount;
			}
			// Without any Image the ratio reads as 0.
			return 0;
		}

		set
		{
			// Imageコンポーネントを保持していない場合、自ら参照を取得します。
			if (m_pImage == null)
			{
				m_pImage = GetComponent<Image>();
			}

			// Imageコンポーネントが存在する場合、塗りつぶし率を設定します。
			if (m_pImage != null)
			{
                // Imageタイプが違っていたら、常に設定処理を行わない
                if (m_pImage.type != Image.Type.Filled)
                {
                    Debug.LogWarning("画像タイプがFilledではありません。", this);
                    return;
                }

				m_pImage.fillAmount = value;
			}
		}
	}

	/// <summary>
	/// インスタンス生成時に一度だけ呼び出される関数
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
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
			// ResetToBeginning sets m_bStart after creating and pausing the tween, so the first
			// Play builds it and later calls only resume it.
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
			// 塗りつぶし率の初期化
			value = m_fFrom;

			// ターゲットオブジェクトに対してイージングアニメーションを設定します。
			Hashtable hash = new Hashtable();
			// The tween runs from m_fFrom to m_fTo as written; the clamping in OnValidate applies
			// only to values edited in the Inspector.
			hash.Add("from", m_fFrom);
			hash.Add("to", m_fTo);
			hash.Add("easetype", m_eEaseType);
			hash.Add("looptype", m_eLoopType);
			hash.Add("time", m_fDuration);
			hash.Add("delay", m_fDelay);
			// With this flag the fill keeps moving even when Time.timeScale is 0.
			hash.Add("ignoretimescale", true);
			// iTween finds these callbacks by their method names, so renaming OnUpdateTween or
			// OnCompleteTween silently breaks the link.
			hash.Add("onupdate", "OnUpdateTween");
			hash.Add("oncomplete", "OnCompleteTween");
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
	public static cTweenFilled Begin(GameObject go, float duration, float ratio)
	{
		cTweenFilled pRet = Begin<cTweenFilled>(go, duration, iTween.LoopType.none);

		// The current fill becomes the start value, so the tween continues from what is shown now.
		pRet.m_fFrom = pRet.value;
		pRet.m_fTo = ratio;

		// A zero or negative duration jumps straight to the end state and turns the component off
		// instead of animating.
		if (duration <= 0)
		{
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
	/// 値を範囲内に丸める
	/// </summary>
	void OnValidate()
	{
		// Keeps both ends within the 0 to 1 range of fillAmount, e.g. 1.3 becomes 1 and -0.2
		// becomes 0.
		m_fFrom = (m_fFrom < 0) ? 0 : (1 < m_fFrom) ? 1 : m_fFrom;
		m_fTo = (m_fTo < 0) ? 0 : (1 < m_fTo) ? 1 : m_fTo;
	}

	/// <summary>
	/// フィールドの現在値を、開始値に設定します。
	/// </summary>
	public override void SetStartToCurrentValue()
	{
		// 現在指定されている塗りつぶし率を変数に代入
		m_fFrom = value;
	}

	/// <summary>
	/// フィールドの現在値を、終了値に設定します。
	/// </summary>
	public override void SetEndToCurrentValue()
	{
		// 現在指定されている塗りつぶし率を変数に代入
		m_fTo = value;
	}

	/// <summary>
	/// イージングの処理
	/// </summary>
	/// <param name="factor">進度</param>
	/// <param name="is_finished">完了時かどうか</param>
	protected override void OnUpdate (float factor, bool is_finished)
	{
		// Mathf.Lerp clamps factor to 0..1. With from 0.2, to 1 and factor 0.5, the fill becomes
		// 0.6.
		value = Mathf.Lerp(m_fFrom, m_fTo, factor);
	}

	/// <summary>
	/// 指定塗りつぶし率にイージングされた時、実行されるiTWeenのコールバック関数
	/// </summary>
	/// <param name="value">塗りつぶし率</param>
	protected void OnUpdateTween(float value)
	{
		this.value = value;
	}

	/// <summary>
	/// イージング完了時に実行されるiTWeenのコールバック関数
	/// </summary>
	protected void OnCompleteTween()
	{
		// ループタイプがnoneの時だけ
		if (m_eLoopType != iTween.LoopType.none)
		{
			// Looping tweens never report completion and stay enabled.
			return;
		}

		if (ReferenceEquals(m_pOnFinished, null) == false)
		{
			m_pOnFinished.Invoke();
		}

		// Disabling stops the base class's per-frame work once a one-shot tween has finished.
		enabled = false;
	}

}
