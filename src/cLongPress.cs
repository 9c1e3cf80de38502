/*
 * Detects a long press on a UI element. Pointer-down records the start and deadline times and
 * fires the start callback. While pressed, Update adds frame time, fires the update callback every
 * frame, and fires the complete callback once the deadline passes. A second touch, pointer-up or
 * EndPress ends the press without completing it. With a cLongPressScroll assigned, pointer-up
 * during a drag is left to the scroll view.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[AddComponentMenu("Scripts/Behaviour/Common/LongPress")]
public class cLongPress : cMonoBehaviourEx, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
{
	public enum eCallBackType
	{
		Start,
		Update,
		Complete,
	}

	[SerializeField]
	[Header("コールバック")]
	private cCallBackInfo m_OnStart;
	[SerializeField]
	private cCallBackInfo m_OnUpdate;
	[SerializeField]
	private cCallBackInfo m_OnComplete;

	[SerializeField]
	private float m_Time = 1.0f;
	[SerializeField]
	private bool m_RealTime = true;

	/// <summary>
	/// Both hold clock readings, not elapsed time: m_DurationTime starts at the press time and
	/// grows by frame deltas toward m_TargetTime.
	/// </summary>
	private float m_DurationTime = 0.0f;
	private float m_TargetTime = 0.0f;

	public cLongPressScroll scroll { get; set; }

	public bool IsPressed
	{
		get;
		private set;
	}

	public float DurationTime
	{
		get
		{
			// Converts back to elapsed time, capped at m_Time. Pressed at 10 with m_Time 1, the
			// target is 11; after 0.4 s the value is 10.4 - (11 - 1) = 0.4.
			float value = this.m_DurationTime - ( this.m_TargetTime - this.m_Time );
			if( value > this.m_Time ){ return this.m_Time; }
			return value;
		}
	}

	protected override void Update()
	{
		base.Update();
		//マルチタッチしていた場合は長押し終了する.
		if ( IsPressed )
		{
			if ( Input.touchCount > 1 ) 
			{
				IsPressed = false;
				// Lets the scroll view drop its drag flag whenever the press ends here.
				if( scroll != null )
				{
					scroll.InitDragFlg();
				}
			}
			else
			{		
				// Uses the same clock choice as OnPointerDown, so frame deltas and the start
				// reading agree.
				float deltaTime = !this.m_RealTime ? Time.deltaTime : cRealTime.DeltaTime;
				this.m_DurationTime += deltaTime;
				this.m_OnUpdate.Invoke();

				// Clearing IsPressed makes completion fire only once per press; the update
				// callback has already fired on this frame.
				if( this.m_DurationTime > this.m_TargetTime )
				{
					this.m_OnComplete.Invoke();
					IsPressed = false;
					if( scroll != null )
					{
						scroll.InitDragFlg();
					}
				}
			}
		}
	}

	public void ClearEvent( eCallBackType type )
	{
		cCallBackInfo info = this.GetCallBackInfo( type );
		if( info == null ){ return; }
		info.Clear();
	}

	public void AddEvent( eCallBackType type, UnityAction call )
	{
		cCallBackInfo info = this.GetCallBackInfo( type );
		if( info == null ){ return; }
		info.Add( call );
	}

	public void SetEvent( eCallBackType type, UnityAction call )
	{
		cCallBackInfo info = this.GetCallBackInfo( type );
		if( info == null ){ return; }
		info.Set( call );
	}

	public void RemoveEvent( eCallBackType type, UnityAction call )
	{
		cCallBackInfo info = this.GetCallBackInfo( type );
		if( info == null ){ return; }
		info.Remove( call );
	}

	private cCallBackInfo GetCallBackInfo( eCallBackType type )
	{
		switch( type )
		{
			case eCallBackType.Start:		return this.m_OnStart;
			case eCallBackType.Update:		return this.m_OnUpdate;
			case eCallBackType.Complete:	return this.m_OnComplete;
			default:						return null;
		}
	}

	public void OnPointerDown( PointerEventData e )
	{
		this.IsPressed = true;

		float time = !this.m_RealTime ? Time.time : cRealTime.Time;
		this.m_DurationTime = time;
		this.m_TargetTime = time + this.m_Time;

		this.m_OnStart.Invoke();
	}

	public void OnPointerUp( PointerEventData e )
	{
		// While the scroll view is dragging, it keeps this button and ends the press itself, so
		// pointer-up is ignored here.
		if ( this.scroll != null && scroll.CheckPressedStill( this ) ) return;
		EndPress();
	}

	public void EndPress()
	{
		this.IsPressed = false;
	}

	private void OnValidate()
	{
		if( this.m_Time < 0.0f ){ this.m_Time = 0.0f; }
	}

	[System.Serializable]
	private sealed class cCallBackInfo
	{
		[SerializeField]
		private UnityEvent m_Event;

		public void Invoke()
		{
			if( this.m_Event != null ){
				this.m_Event.Invoke();
			}
		}

		public void Add( UnityAction call )
		{
			if( this.m_Event != null ){
				this.m_Event.AddListener( call );
			}
		}

		public void Set( UnityAction call )
		{
			this.Clear();
			this.Add( call );
		}

		public void Clear()
		{
			if( this.m_Event != null ){
				this.m_Event.RemoveAllListeners();
			}
		}

		public void Remove( UnityAction call )
		{
			if( this.m_Event != null ){
				this.m_Event.RemoveListener( call );
			}
		}
	}
}
