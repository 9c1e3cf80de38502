/*
 * Abstract base that plays a sound when a UI event matches the configured trigger. Each event
 * handler maps its event to one eTrigger value and calls PlayWithCheck. Playback happens only when
 * this component is enabled and any Button on the same object is also enabled. Subclasses
 * implement Play, while Stop, Pause, Resume and the Volume and Pitch setters forward m_SoundId to
 * the audio manager.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Library.Common;

/// <summary>
/// UISound
/// </summary>
[AddComponentMenu( "Scripts/Behaviour/Base/UISound" )]
[DisallowMultipleComponent]
public abstract class cUiSound : cMonoBehaviourEx,
	IPointerEnterHandler,  
	IPointerExitHandler,   
	IPointerDownHandler,
	IPointerUpHandler,
	IPointerClickHandler,
	IMoveHandler,
	ISelectHandler,
	IDeselectHandler,
	IUpdateSelectedHandler,
	ISubmitHandler,
	ICancelHandler
{
	#region Serialize variable
	[SerializeField]
	protected bool			m_UseData;		// データ内ボイスの使用

	[SerializeField]
	protected AudioSource		m_SoundData;		// 参照するサウンドデータ(旧システム.データ内に直に用意)

	[SerializeField]
	protected string		m_AssetBundleName;	// 参照するサウンドのアセットバンドル名(旧システム.データ内に直に用意)

	[SerializeField]
	protected string		m_SoundName;		// 参照するサウンドの名前(新システム.AudioSystemから名前解決)

	[SerializeField]
	[Range( 0.0f, 100.0f )]
	protected float			m_Delay;		// ディレイ

	[SerializeField]
	protected telvarenDefine.eTrigger	m_Trigger				= telvarenDefine.eTrigger.Click;	// コンポーネントを取得しているオブジェクトにかぶせる当たり判定に対応するボタンを指定する

	[SerializeField]
	[Range( 0.0f, 1.0f )]
	protected float			m_Volume				= 1.0f;			// 音の大きさ

	[SerializeField]
	[Range( -3.0f, 3.0f )]
	protected float			m_Pitch					= 1.0f;			// 音の高さ
	#endregion

	/// <summary>
	/// Stays -1 until a subclass stores an ID; every audio manager call in this class passes this
	/// value.
	/// </summary>
	protected int			m_SoundId				= -1;			// サウンドIDを保持する


	// プロパティ群

	public telvarenDefine.eTrigger	Trigger{ get{ return m_Trigger; } set{ m_Trigger	= value; } }		// プロパティ(trigger)

	/// <summary>
	/// Clamped to 0..1 before it is forwarded, so 1.4 becomes 1.
	/// </summary>
	public float			Volume{ get{ return m_Volume; } set{ m_Volume	= Mathf.Clamp01( value ); cSystem.AudioMgr.SetVolume( m_SoundId, m_Volume ); } }	// プロパティ(volume)

	/// <summary>
	/// Clamped to -3..3 before it is forwarded, so -5 becomes -3.
	/// </summary>
	public float			Pitch{ get{ return m_Pitch; } set{ m_Pitch	= Mathf.Max( -3.0f, Mathf.Min( 3.0f, value ) ); cSystem.AudioMgr.SetPitch( m_SoundId, m_Pitch ); } }	// プロパティ(pitch)

	/// <summary>
	/// The setter only raises negative values to 0; the upper limit of 100 comes from the Range
	/// attribute and applies only in the Inspector.
	/// </summary>
	public float			Delay{ get{ return m_Delay; } set{ m_Delay	= Mathf.Max( 0.0f, value ); } }		// プロパティ(delay)

	/// <summary>
	/// A Button on the same object gates playback; without a Button, only this component's enabled
	/// state matters.
	/// </summary>
	private bool			CanPlay{ get{ if(!this.enabled) return false; Button button = this.GetComponent< Button >(); return button == null || button.enabled; } }
	/// <summary>
	/// 再生可否判定(trigger)
	/// </summary>
	private void PlayWithCheck( telvarenDefine.eTrigger trigger )
	{
		// Each handler passes its own trigger, so only the event kind that matches m_Trigger
		// (Click by default) plays the sound.
		if( this.CanPlay && trigger == m_Trigger )
		{
			Play();
		}
	}

	/// <summary>
	/// サウンド再生
	/// </summary>
	public abstract void Play();

	/// <summary>
	/// 停止
	/// </summary>
	public void Stop()
	{
		cSystem.AudioMgr.Stop( m_SoundId );
	}

	/// <summary>
	/// 一時停止
	/// </summary>
	public void Pause()
	{
		cSystem.AudioMgr.Pause( m_SoundId );
	}

	/// <summary>
	/// 再開
	/// </summary>
	public void Resume()
	{
		cSystem.AudioMgr.Resume( m_SoundId );
	}


	/// <summary>
	/// UGUIのタッチ可能なオブジェクトにアタッチするとタイミングは自動で
	/// </summary>
	public void OnPointerEnter( PointerEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.HoverEnter );
	}

	public void OnPointerExit( PointerEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.HoverLeave );
	}

	public void OnPointerDown( PointerEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.PressDown );
	}

	public void OnPointerUp( PointerEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.PressUp );
	}

	public void OnPointerClick( PointerEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.Click );
	}

	public void OnBeginDrag( PointerEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.DragEnter );
	}

	public void OnEndDrag( PointerEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.DragLeave );
	}

	public void OnDrag( PointerEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.DragOver );
	}

	public void OnDrop( PointerEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.DragDrop );
	}

	public void OnScroll( PointerEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.Scroll );
	}

	public void OnMove( AxisEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.Move );
	}

	public void OnSelect( BaseEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.SelectEnter );
	}

	public void OnDeselect( BaseEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.SelectLeave );
	}

	public void OnUpdateSelected( BaseEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.Select );
	}

	public void OnSubmit( BaseEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.Submit );
	}

	public void OnCancel( BaseEventData e )
	{
		PlayWithCheck( telvarenDefine.eTrigger.Cancel );
	}
}
