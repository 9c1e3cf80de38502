using UnityEngine;
using System.Collections;

using UnityEngine.UI;

/// <summary>
/// 色をイージングさせる
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/TweenColor")]
public class cTweenColor : cUiTweener
{

	/// <summary>
	/// グラフィック
	/// </summary>
	private Graphic m_pGraphic;
	/// <summary>
	/// 開始の際の色
	/// </summary>
	[UnityEngine.SerializeField]
	private Color m_pFrom = Color.white;
	/// <summary>
	/// 移行先の色
	/// </summary>
	[UnityEngine.SerializeField]
	private Color m_pTo = Color.white;

	/// <summary>
	/// 色
	/// </summary>
	[System.Obsolete("'value' を使用してください。")]
	Color alpha { get { return value; } set { this.value = value; } }

	/// <summary>
	/// 色
	/// </summary>
	public Color value
	{
		get
		{
			// Graphicコンポーネントを保持していない場合、自ら参照を取得します。
			if (m_pGraphic == null) {
				// This component does not require a Graphic; without one the getter returns white
				// and the setter does nothing.
				m_pGraphic = GetComponent<Graphic>();
			}

			// Graphicコンポーネントが存在する場合、現在設定されている色を返し、存在しない場合は白を返します。
			return (m_pGraphic != null) ? m_pGraphic.color : Color.white;
		}

		set
		{
			// Graphicコンポーネントを保持していない場合、自ら参照を取得します。
			if (m_pGraphic == null) {
				m_pGraphic = GetComponent<Graphic>();
			}

			// Graphicコンポーネントが存在する場合、色を設定します。
			if (m_pGraphic != null)
			{
				m_pGraphic.color = value;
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
			// The reset has to run before Resume, since Resume acts on the tween the reset
			// creates.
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
			// 色を開始値にします。
			value = m_pFrom;

			// ターゲットオブジェクトに対してイージングアニメーションを設定します。
			Hashtable hash = new Hashtable();
			// ValueTo interpolates between the two colours and passes each step to OnUpdateTween
			// as a Color.
			hash.Add("from", m_pFrom);
			hash.Add("to", m_pTo);
			hash.Add("easetype", m_eEaseType);
			hash.Add("looptype", m_eLoopType);
			hash.Add("time", m_fDuration);
			hash.Add("delay", m_fDelay);
			hash.Add("ignoretimescale", true);
			// iTween resolves these names at run time, so renaming the callback methods stops them
			// being called without a compile error.
			hash.Add("onupdate", "OnUpdateTween");
			hash.Add("oncomplete", "OnCompleteTween");
			// The tween is paused as soon as it is built; Play resumes it, and m_bStart keeps Play
			// from building a second one.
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
	public static cTweenColor Begin(GameObject go, float duration, Color color)
	{
		cTweenColor pRet = Begin<cTweenColor>(go, duration, iTween.LoopType.none);

		// The start colour is whatever the Graphic shows now, or white when there is no Graphic.
		pRet.m_pFrom = pRet.value;
		pRet.m_pTo = color;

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
	/// フィールドの現在値を、開始値に設定します。
	/// </summary>
	public override void SetStartToCurrentValue()
	{
		// 現在指定されている値を変数に代入
		m_pFrom = value;
	}

	/// <summary>
	/// フィールドの現在値を、終了値に設定します。
	/// </summary>
	public override void SetEndToCurrentValue()
	{
		// 現在指定されている値を変数に代入
		m_pTo = value;
	}

	/// <summary>
	/// イージングの処理
	/// </summary>
	/// <param name="factor">進度</param>
	/// <param name="is_finished">完了時かどうか</param>
	protected override void OnUpdate (float factor, bool is_finished)
	{
		Color pColor = value;
		// Each channel is lerped on its own; Mathf.Lerp clamps factor to 0..1, so a factor outside
		// that range stops at m_pFrom or m_pTo.
		pColor.a = Mathf.Lerp(m_pFrom.a, m_pTo.a, factor);
		pColor.r = Mathf.Lerp(m_pFrom.r, m_pTo.r, factor);
		pColor.g = Mathf.Lerp(m_pFrom.g, m_pTo.g, factor);
		pColor.b = Mathf.Lerp(m_pFrom.b, m_pTo.b, factor);
		value = pColor;
	}

	/// <summary>
	/// 指定色にイージングされた時、実行されるiTWeenのコールバック関数
	/// </summary>
	/// <param name="value">色</param>
	protected void OnUpdateTween(Color value)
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
			return;
		}

		if (ReferenceEquals(m_pOnFinished, null) == false)
		{
			m_pOnFinished.Invoke();
		}

		enabled = false;
	}
}
