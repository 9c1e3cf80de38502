/*
 * Drives the alpha of the attached Graphic through iTween value tweens. FadeIn, FadeOut and Fade
 * each start a tween whose callbacks, invoked by method name, write progress into m_fNow. Update
 * then repaints the Graphic each frame with FadeColor and that alpha. A fade-in lowers alpha to 0
 * and a fade-out raises it to 1. Completion sets the finish flags and snaps m_fNow to the target.
 * After a fade-in a cIgnoreTouch is added so the transparent graphic stops catching touches, and
 * the next fade-out start removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using Library.Common;

[DisallowMultipleComponent]
[RequireComponent(typeof(Graphic))]
[AddComponentMenu("Scripts/Library/System/Fade")]
public class cFade : cMonoBehaviourEx
{
	public enum eFadeMode
	{
		FadeIn,
		FadeOut,
	}

	[SerializeField]
	private float m_Delay = 0.0f;

	[SerializeField]
	private UnityEvent m_OnFadeInStart = null;
	[SerializeField]
	private UnityEvent m_OnFadeOutStart = null;

	[SerializeField]
	private UnityEvent m_OnFadeInUpdate = null;
	[SerializeField]
	private UnityEvent m_OnFadeOutUpdate = null;

	[SerializeField]
	private UnityEvent m_OnFadeInComplete = null;
	[SerializeField]
	private UnityEvent m_OnFadeOutComplete = null;


	/// <summary>
	///  任意のタイミングで透明度を設定したい場合に使用.
	/// </summary>
	[Range( 0.0f, 1.0f )]
	[SerializeField]
	private float m_AwakeAlpha = 1.0f;

	/// <summary>
	/// フェードの種類.
	/// </summary>
	[SerializeField]
	private iTween.EaseType m_EaseType = iTween.EaseType.linear;

	/// <summary>
	/// フェードインタイム.
	/// </summary>
	[SerializeField]
	private float m_Time = 0.5f;


	/// <summary>
	/// フェードしてきた値.
	/// </summary>
	private float m_fNow;
	/// <summary>
	/// m_fNow is the alpha Update paints; m_fTo is the target of the running fade, which completion
	/// copies into m_fNow.
	/// </summary>
	private float m_fTo;

	/// <summary>
	/// 操作する対象.
	/// </summary>
	private Graphic m_pGraphic = null;

	public bool IsFadeInFinish
	{
		get;
		private set;
	}

	public bool IsFadeOutFinish
	{
		get;
		private set;
	}

	public eFadeMode FadeMode
	{
		get;
		private set;
	}

	public float _fTime
	{
		set
		{
			m_Time = value;
		}
	}

	public float Delay
	{
		set
		{
			m_Delay = value;
		}
	}

	public Color FadeColor
	{
		get;
		set;
	}

	public iTween.EaseType EaseType
	{
		set
		{
			m_EaseType = value;
		}
	}

	/// <summary>
	/// フェードの透明度.
	/// </summary>
	public float Alpha
	{
		get
		{
			// Reads the Graphic's current color, which Update refreshes from m_fNow once per
			// frame; gives 0 when no Graphic was found.
			return this.m_pGraphic != null ? this.m_pGraphic.color.a : 0.0f;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Seeds the painted alpha from the inspector value, so the first Update shows that alpha
		// before any fade starts.
		this.m_fNow = this.m_AwakeAlpha;
		this.m_pGraphic = this.GetComponent<Graphic>();
	}

	protected override void Update()
	{
		// On frames where the scene runs at HI_SPEED_FPS the repaint and base.Update are both
		// skipped, so the Graphic keeps its last color.
		if( cSystem.SceneCtrl.GetFrameRate() == telvarenDefine.HI_SPEED_FPS ){
			return;
		}

		base.Update();

		if( this.m_pGraphic != null ){
			// The RGB comes from FadeColor, not from the Graphic, so a color set on the Graphic
			// elsewhere is overwritten. FadeColor starts as default(Color), which is black, until
			// it is set.
			var col2 = this.FadeColor;

			col2.a = this.m_fNow;

			this.m_pGraphic.color = col2;
		}
	}


	/// <summary>
	/// フェードイン開始
	/// </summary>
	public void FadeIn()
	{
		// On an inactive object the call is ignored and no state changes.
		if( !this.gameObject.activeInHierarchy ){
			return;
		}

		this.m_fTo = 0.0f;

		// When already fully transparent, any tween is stopped and completion runs at once, with
		// no start or update events and no change to FadeMode.
		if( this.m_fNow == 0.0f )
		{
			iTween.Stop( this.m_pInfo.GameObject );
			this.m_AwakeAlpha = this.m_fNow;
			Color col = this.FadeColor;
			col.a = this.m_fNow;
			FadeColor = col;
			this.FadeIn_OnComplete();

			return;
		}

		// Every tweened fade-in restarts from fully opaque, even from a partial alpha such as 0.4.
		this.m_fNow = 1.0f;

		// The callback strings must match the private method names below, since iTween calls them
		// by name on the target object.
		Hashtable param = new Hashtable();
		param.Add( "from", this.m_fNow );
		param.Add( "to", this.m_fTo );
		param.Add( "onstarttarget", this.m_pInfo.GameObject );
		param.Add( "onstart", "FadeIn_OnStart" );
		param.Add( "onupdatetarget", this.m_pInfo.GameObject );
		param.Add( "onupdate", "FadeIn_OnUpdate" );
		param.Add( "oncompletetarget", this.m_pInfo.GameObject );
		param.Add( "oncomplete", "FadeIn_OnComplete" );

		this.FadeAnimation( param );

		this.FadeMode = eFadeMode.FadeIn;

		this.IsFadeInFinish = false;
	}


	/// <summary>
	/// フェードアウト開始
	/// </summary>
	public void FadeOut()
	{
		if( !this.gameObject.activeInHierarchy ){
			return;
		}

		this.m_fTo = 1.0f;

		// Mirrors FadeIn: when already opaque it finishes immediately; otherwise the tween always
		// starts from 0.
		if( this.m_fNow == 1.0f )
		{
			iTween.Stop( this.m_pInfo.GameObject );
			this.m_AwakeAlpha = this.m_fNow;
			Color col = this.FadeColor;
			col.a = this.m_fNow;
			FadeColor = col;
			this.FadeOut_OnComplete();

			return;
		}

		this.m_fNow = 0.0f;

		Hashtable param = new Hashtable();
		param.Add( "from", this.m_fNow );
		param.Add( "to", this.m_fTo );
		param.Add( "onstarttarget", this.m_pInfo.GameObject );
		param.Add( "onstart", "FadeOut_OnStart" );
		param.Add( "onupdatetarget", this.m_pInfo.GameObject );
		param.Add( "onupdate", "FadeOut_OnUpdate" );
		param.Add( "oncompletetarget", this.m_pInfo.GameObject );
		param.Add( "oncomplete", "FadeOut_OnComplete" );

		this.FadeAnimation( param );

		this.FadeMode = eFadeMode.FadeOut;

		this.IsFadeOutFinish = false;
	}

	/// <summary>
	/// フェードイン、アウトの１ショット作成.
	/// </summary>
	public void Fade( float value )
	{
		// A zero delta, an inactive object or a missing Graphic does nothing.
		if( !this.gameObject.activeInHierarchy || value == 0.0f || this.m_pGraphic == null ){
			return;
		}

		this.m_fNow = this.m_pGraphic.color.a;
		// Starts from the Graphic's real alpha. For example, alpha 0.3 with value 0.5 tweens to
		// 0.8, while with value -0.5 the sum -0.2 is clamped and it tweens to 0.
		this.m_fTo = Mathf.Clamp01( this.m_pGraphic.color.a + value );

		Hashtable param = new Hashtable();
		param.Add( "from", this.m_fNow );
		param.Add( "to", this.m_fTo );

		param.Add( "onstarttarget", this.m_pInfo.GameObject );
		param.Add( "onupdatetarget", this.m_pInfo.GameObject );
		param.Add( "oncompletetarget", this.m_pInfo.GameObject );

		// Raising alpha reuses the fade-out callbacks and flags, and lowering it the fade-in ones,
		// so the touch blocker and events follow the direction of the change.
		if( value > 0.0f )
		{
			param.Add( "onstart", "FadeOut_OnStart" );
			param.Add( "onupdate", "FadeOut_OnUpdate" );
			param.Add( "oncomplete", "FadeOut_OnComplete" );
			this.FadeAnimation( param );
			this.FadeMode = eFadeMode.FadeOut;
			this.IsFadeOutFinish = false;
		}
		else
		{
			param.Add( "onstart", "FadeIn_OnStart" );
			param.Add( "onupdate", "FadeIn_OnUpdate" );
			param.Add( "oncomplete", "FadeIn_OnComplete" );
			this.FadeAnimation( param );
			this.FadeMode = eFadeMode.FadeIn;
			this.IsFadeInFinish = false;
		}
	}

	/// <summary>
	/// フェードの演出処理共通.
	/// </summary>
	private void FadeAnimation( Hashtable param )
	{
		// These three keys are added here, so callers must leave them out, because Hashtable.Add
		// throws on a key already present.
		param.Add( "time", this.m_Time );
		param.Add( "delay", this.m_Delay );
		param.Add( "easetype", this.m_EaseType );

		// Stopping first keeps a single tween writing m_fNow; a stopped tween never reaches its
		// complete callback.
		iTween.Stop( this.m_pInfo.GameObject );

		iTween.ValueTo( this.gameObject, param );
	}

	/// <summary>
	/// フェードインスタートイベントに任意のイベントデータを削除登録
	/// </summary>
	public void ClearFadeInStartEvent()
	{
		if( this.m_OnFadeInStart != null ){
			// RemoveAllListeners drops only listeners added at runtime, such as those from the
			// Attach methods; listeners wired in the inspector stay.
			this.m_OnFadeInStart.RemoveAllListeners();
		}
	}

	/// <summary>
	/// フェードインアップデートイベントに任意のイベントデータを削除登録
	/// </summary>
	public void ClearFadeInUpdateEvent()
	{
		if( this.m_OnFadeInUpdate != null ){
			this.m_OnFadeInUpdate.RemoveAllListeners();
		}
	}

	/// <summary>
	/// フェードインコンプリートイベントに任意のイベントデータを削除登録
	/// </summary>
	public void ClearFadeInCompleteEvent()
	{
		if( this.m_OnFadeInComplete != null ){
			this.m_OnFadeInComplete.RemoveAllListeners();
		}
	}



	/// <summary>
	/// フェードアウトスタートイベントに任意のイベントデータを削除登録
	/// </summary>
	public void ClearFadeOutStartEvent()
	{
		if( this.m_OnFadeOutStart != null ){
			this.m_OnFadeOutStart.RemoveAllListeners();
		}
	}

	/// <summary>
	/// フェードアウトアップデートイベントに任意のイベントデータを削除登録
	/// </summary>
	public void ClearFadeOutUpdateEvent()
	{
		if( this.m_OnFadeOutUpdate != null ){
			this.m_OnFadeOutUpdate.RemoveAllListeners();
		}
	}

	/// <summary>
	/// フェードアウトコンプリートイベントに任意のイベントデータを削除登録
	/// </summary>
	public void ClearFadeOutCompleteEvent()
	{
		if( this.m_OnFadeOutComplete != null ){
			this.m_OnFadeOutComplete.RemoveAllListeners();
		}
	}



	/// <summary>
	/// フェードインスタートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeInStartEvent( MonoBehaviour target, string methodName )
	{
		this.AttachEvent( this.m_OnFadeInStart, target, methodName );
	}

	/// <summary>
	/// フェードインアップデートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeInUpdateEvent( MonoBehaviour target, string methodName )
	{
		this.AttachEvent( this.m_OnFadeInUpdate, target, methodName );
	}

	/// <summary>
	/// フェードインコンプリートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeInCompleteEvent( MonoBehaviour target, string methodName )
	{
		this.AttachEvent( this.m_OnFadeInComplete, target, methodName );
	}


	
	/// <summary>
	/// フェードアウトスタートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeOutStartEvent( MonoBehaviour target, string methodName )
	{
		this.AttachEvent( this.m_OnFadeOutStart, target, methodName );
	}

	/// <summary>
	/// フェードアウトアップデートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeOutUpdateEvent( MonoBehaviour target, string methodName )
	{
		this.AttachEvent( this.m_OnFadeOutUpdate, target, methodName );
	}

	/// <summary>
	/// フェードアウトコンプリートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeOutCompleteEvent( MonoBehaviour target, string methodName )
	{
		this.AttachEvent( this.m_OnFadeOutComplete, target, methodName );
	}



	/// <summary>
	/// イベントに任意のイベントデータを追加登録.
	/// Bind = Connectのようなもの.
	/// </summary>
	private void AttachEvent( UnityEvent call, MonoBehaviour target, string methodName )
	{
		// Each call adds another listener with no duplicate check. When invoked it uses
		// SendMessage, so a method named methodName must exist on some component of target's
		// GameObject.
		call.AddListener(()=>
		{
		    target.SendMessage( methodName );
		});
	}



	/// <summary>
	/// フェードインスタートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeInStartEvent( UnityAction call )
	{
		this.AttachEvent( this.m_OnFadeInStart, call );
	}

	/// <summary>
	/// フェードインアップデートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeInUpdateEvent( UnityAction call )
	{
		this.AttachEvent( this.m_OnFadeInUpdate, call );
	}

	/// <summary>
	/// フェードインコンプリートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeInCompleteEvent( UnityAction call )
	{
		this.AttachEvent( this.m_OnFadeInComplete, call );
	}


	
	/// <summary>
	/// フェードアウトスタートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeOutStartEvent( UnityAction call )
	{
		this.AttachEvent( this.m_OnFadeOutStart, call );
	}

	/// <summary>
	/// フェードアウトアップデートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeOutUpdateEvent( UnityAction call )
	{
		this.AttachEvent( this.m_OnFadeOutUpdate, call );
	}

	/// <summary>
	/// フェードアウトコンプリートイベントに任意のイベントデータを追加登録.
	/// </summary>
	public void AttachFadeOutCompleteEvent( UnityAction call )
	{
		this.AttachEvent( this.m_OnFadeOutComplete, call );
	}



	/// <summary>
	/// イベントに任意のイベントデータを追加登録.
	/// Bind = Connectのようなもの.
	/// </summary>
	private void AttachEvent( UnityEvent call, UnityAction tunc )
	{
		// Wrapping the action in a new lambda means it can only be removed with the Clear methods,
		// not by RemoveListener on the same action.
		call.AddListener(()=>
		{
			tunc();
		});
	}

	public void ForceFadeFinish()
	{
		// Stops the tween and runs the completion for the last mode started, snapping m_fNow to
		// m_fTo. FadeMode defaults to FadeIn, so before any fade this completes a fade-in to 0.
		iTween.Stop( this.m_pInfo.GameObject );

		switch( this.FadeMode ){
			case eFadeMode.FadeIn:
				this.FadeIn_OnComplete();
			break;
			case eFadeMode.FadeOut:
				this.FadeOut_OnComplete();
			break;
		}
	}

	/// <summary>
	/// フェードイン開始イベントの呼び出し.
	/// </summary>
	private void FadeIn_OnStart()
	{
		this.m_OnFadeInStart.Invoke();
	}

	/// <summary>
	/// フェードイン更新イベントの呼び出し.
	/// </summary>
	private void FadeIn_OnUpdate( float value )
	{
		this.m_OnFadeInUpdate.Invoke();

		// The tweened value only lands in m_fNow here; Update applies it to the Graphic later.
		this.m_fNow = value;
	}

	/// <summary>
	/// フェードイン完了イベントの呼び出し.
	/// </summary>
	private void FadeIn_OnComplete()
	{
		this.m_OnFadeInComplete.Invoke();

		this.IsFadeInFinish = true;
		this.m_fNow = this.m_fTo;

		// Once transparent, the graphic is made to ignore raycasts so it stops catching touches;
		// the check avoids stacking a second cIgnoreTouch.
		if( this.GetComponent<cIgnoreTouch>() == null ){
			this.gameObject.AddComponent<cIgnoreTouch>();
		}
	}

	/// <summary>
	/// フェードアウト開始イベントの呼び出し.
	/// </summary>
	private void FadeOut_OnStart()
	{
		this.m_OnFadeOutStart.Invoke();

		if( this.GetComponent<cIgnoreTouch>() != null ){
			// Restores raycast hits when a fade-out starts; Destroy takes effect at the end of the
			// frame.
			Destroy( this.GetComponent<cIgnoreTouch>() );
		}
	}

	/// <summary>
	/// フェードアウト更新イベントの呼び出し.
	/// </summary>
	private void FadeOut_OnUpdate( float value )
	{
		this.m_OnFadeOutUpdate.Invoke();
	
		this.m_fNow = value;
	}

	/// <summary>
	/// フェードアウト完了イベントの呼び出し.
	/// </summary>
	private void FadeOut_OnComplete()
	{
		this.m_OnFadeOutComplete.Invoke();

		this.IsFadeOutFinish = true;
		this.m_fNow = this.m_fTo;
	}
}
