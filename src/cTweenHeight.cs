/*
 * Animates the height of a UI element by tweening the y component of its RectTransform sizeDelta
 * between m_fFrom and m_fTo. It follows the same flow as the other cUiTweener subclasses.
 * ResetToBeginning creates and pauses an iTween ValueTo, Play resumes it, and the callbacks write
 * each step through the value property. Access to the transform goes through the inherited
 * m_pInfo, which is built on demand. An object without a RectTransform reads as height 0, and
 * writes to it are ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// UGUIのサイズをイーシング
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/TweenHeight")]
public class cTweenHeight : cUiTweener
{

	/// <summary>
	/// 開始の際の高さ
	/// </summary>
	[UnityEngine.SerializeField]
	private float m_fFrom = 100;
	/// <summary>
	/// 移行先の高さ
	/// </summary>
	[UnityEngine.SerializeField]
	private float m_fTo = 100;

	/// <summary>
	/// 高さ
	/// </summary>
	[System.Obsolete("'value' を使用してください。")]
	float height { get { return value; } set { this.value = value; } }

	/// <summary>
	/// 高さ
	/// </summary>
	public float value
	{
		get
		{
            // m_pInfo is created and bound to this GameObject lazily, so value works even before
            // the base class has initialised it.
            if (m_pInfo == null)
            {
                m_pInfo = new cObjectInfo();
                m_pInfo.Initialize(gameObject);
            }

            // UI要素を保持している場合、現在設定されているサイズを返し、存在しない場合は0を返します。
            return (m_pInfo != null && m_pInfo.Transform is RectTransform) ? ((RectTransform)m_pInfo.Transform).sizeDelta.y : 0;
		}

		set
		{
            if (m_pInfo == null)
            {
                m_pInfo = new cObjectInfo();
                m_pInfo.Initialize(gameObject);
            }

            // UI要素を保持している場合、サイズを設定します。
            if (m_pInfo != null && m_pInfo.Transform is RectTransform)
			{
				// sizeDelta is a struct, so it is copied, its y is changed, and it is assigned
				// back; the width is left as it was.
				Vector2 size = ((RectTransform)m_pInfo.Transform).sizeDelta;
				size.y = value;
				((RectTransform)m_pInfo.Transform).sizeDelta = size;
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
			// The first Play builds the paused tween through ResetToBeginning, and later calls
			// only resume it.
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
			// サイズの初期化
			value = m_fFrom;

			// ターゲットオブジェクトに対してイージングアニメーションを設定します。
			Hashtable hash = new Hashtable();
			// Both ends are sizeDelta.y values, which equal the height only when the vertical
			// anchors coincide.
			hash.Add("from", m_fFrom);
			hash.Add("to", m_fTo);
			hash.Add("easetype", m_eEaseType);
			hash.Add("looptype", m_eLoopType);
			hash.Add("time", m_fDuration);
			hash.Add("delay", m_fDelay);
			hash.Add("ignoretimescale", true);
			hash.Add("onupdate", "OnUpdateTween");
			hash.Add("oncomplete", "OnCompleteTween");
			// The onupdate and oncomplete entries above are resolved by method name, so these two
			// callbacks must keep their names.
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
	public static cTweenHeight Begin(GameObject go, float duration, float height)
	{
		cTweenHeight pRet = Begin<cTweenHeight>(go, duration, iTween.LoopType.none);

		// Starts from the current height, or from 0 when the object has no RectTransform.
		pRet.m_fFrom = pRet.value;
		pRet.m_fTo = height;

		// Zero or negative duration applies the target height at once and disables the component.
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
		// 現在指定されているサイズを変数に代入
		m_fFrom = value;
	}

	/// <summary>
	/// フィールドの現在値を、終了値に設定します。
	/// </summary>
	public override void SetEndToCurrentValue()
	{
		// 現在指定されているサイズを変数に代入
		m_fTo = value;
	}

	/// <summary>
	/// イージングの処理
	/// </summary>
	/// <param name="factor">進度</param>
	/// <param name="is_finished">完了時かどうか</param>
	protected override void OnUpdate (float factor, bool is_finished)
	{
		// With from 100, to 300 and factor 0.25, the height becomes 150.
		this.value = Mathf.Lerp(m_fFrom, m_fTo, factor);
	}

	/// <summary>
	/// 指定サイズにイージングされた時、実行されるiTWeenのコールバック関数
	/// </summary>
	/// <param name="value">高さ</param>
	protected void OnUpdateTween(float value)
	{
		// iTween passes each interpolated height here; it is written straight to sizeDelta.y.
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
			// Only a tween with loop type none finishes; looping ones keep running and fire no
			// callback.
			return;
		}

		if (ReferenceEquals(m_pOnFinished, null) == false)
		{
			m_pOnFinished.Invoke();
		}

		// m_pOnFinished has already run here, so a handler that re-enables or restarts the tween
		// is followed by this disable.
		enabled = false;
	}

}
