using UnityEngine;
using System.Collections;

/// <summary>
/// 視野をイージングさせる
/// </summary>
[RequireComponent(typeof(Camera))]
[AddComponentMenu("Scripts/Behaviour/UserInterface/TweenFOV")]
public class cTweenFOV : cUiTweener
{

	/// <summary>
	/// カメラ
	/// </summary>
	private Camera m_pCamera;
	/// <summary>
	/// 開始の際の視野幅
	/// </summary>
	[UnityEngine.SerializeField]
	private float m_fFrom = 45;
	/// <summary>
	/// 移行先の視野幅
	/// </summary>
	[UnityEngine.SerializeField]
	private float m_fTo = 45;

	/// <summary>
	/// 視野幅
	/// </summary>
	[System.Obsolete("'value' を使用してください。")]
	float fov { get { return value; } set { this.value = value; } }

	/// <summary>
	/// 視野幅
	/// </summary>
	public float value
	{
		get
		{
			// カメラコンポーネントを保持していない場合、自ら参照を取得します。
			if (m_pCamera == null)
			{
				// The lookup is guarded even though the attribute requires a Camera; without one
				// the value reads as 0 and writes are ignored.
				m_pCamera = GetComponent<Camera>();
			}

			// カメラコンポーネントが存在する場合、現在設定されている視野幅を返し、存在しない場合は0を返します。
			return (m_pCamera != null) ? m_pCamera.fieldOfView : 0;
		}

		set
		{
			// カメラコンポーネントを保持していない場合、自ら参照を取得します。
			if (m_pCamera == null)
			{
				m_pCamera = GetComponent<Camera>();
			}

			// カメラコンポーネントが存在する場合、視野幅を設定します。
			if (m_pCamera != null)
			{
				m_pCamera.fieldOfView = value;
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
			// 視野幅の初期化
			value = m_fFrom;

			// ターゲットオブジェクトに対してイージングアニメーションを設定します。
			Hashtable hash = new Hashtable();
			hash.Add("from", m_fFrom);
			hash.Add("to", m_fTo);
			hash.Add("easetype", m_eEaseType);
			hash.Add("looptype", m_eLoopType);
			hash.Add("time", m_fDuration);
			hash.Add("delay", m_fDelay);
			// Unscaled time keeps the tween running while Time.timeScale is 0.
			hash.Add("ignoretimescale", true);
			hash.Add("onupdate", "OnUpdateTween");
			hash.Add("oncomplete", "OnCompleteTween");
			// Built and paused at once, so the field of view holds at m_fFrom until Play resumes
			// the tween.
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
	public static cTweenFOV Begin(GameObject go, float duration, float fov)
	{
		cTweenFOV pRet = Begin<cTweenFOV>(go, duration, iTween.LoopType.none);

		// The start is the camera's current field of view, or 0 if the Camera is missing.
		pRet.m_fFrom = pRet.value;
		pRet.m_fTo = fov;

		if (duration <= 0)
		{
			// A duration of 0 or less jumps straight to the end state and disables the component
			// instead of tweening.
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
		// 現在指定されている幅を変数に代入
		m_fFrom = value;
	}

	/// <summary>
	/// フィールドの現在値を、終了値に設定します。
	/// </summary>
	public override void SetEndToCurrentValue()
	{
		// 現在指定されている幅を変数に代入
		m_fTo = value;
	}

	/// <summary>
	/// イージングの処理
	/// </summary>
	/// <param name="factor">進度</param>
	/// <param name="is_finished">完了時かどうか</param>
	protected override void OnUpdate (float factor, bool is_finished)
	{
		// Mathf.Lerp clamps factor to 0..1. From 45 to 60 at factor 0.5 gives 52.5.
		value = Mathf.Lerp(m_fFrom, m_fTo, factor);
	}

	/// <summary>
	/// 指定視野サイズにイージングされた時、実行されるiTWeenのコールバック関数
	/// </summary>
	/// <param name="value">視野幅</param>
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
			// Looping tweens neither notify nor disable themselves; only loop type none reaches
			// the listeners.
			return;
		}

		if (ReferenceEquals(m_pOnFinished, null) == false)
		{
			m_pOnFinished.Invoke();
		}

		// Disabled only after notifying, so listeners run while the component is still enabled.
		enabled = false;
	}

}
