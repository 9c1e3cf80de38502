/*
 * Keeps a pool of camera GameObjects keyed by a string, each loaded from Resources or found in the
 * scene, parented under this object and given one shared "Axis" transform created in Awake.
 * FixedUpdate moves that axis toward a single target or the average of several targets over a set
 * time, after an optional delay, and then follows the target it reached, adding a shake vector
 * that is damped each step. SetTarget, SetMultiTargetObj and SetTargetStop only write the shared
 * state that FixedUpdate reads, and move-finish listeners fire when a move completes. Switching
 * the main camera retags the cameras and toggles their Camera and AudioListener components, either
 * at once or later through a coroutine started in Start that polls one pending request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.Events;

[AddComponentMenu("Scripts/Manager/CameraManager")]
public sealed class cCameraManager : Library.DesignPattern.cFlyweight<GameObject, string, cCameraManager>
{
#region Enum

	/// <summary>
	/// 現在カメラか新規カメラか.
	/// </summary>
	private enum eNowNew : byte
	{
		Now = 0,
		New,
	};

#endregion

#region Class

	/// <summary>
	/// カメラ情報.
	/// </summary>
	private sealed class cChangeInfo
    {
		//--- Property ---
		public string CameraType { get; set; }					// カメラタイプ.
		public bool IsChangeActive { get; set; }				// カメラ活動の変更を行うのか.
		public bool IsChangeAudioListener { get; set; }			// オーディオリスナーの状態を変更するのか.
		/// <summary>
		/// Seconds left before the pending switch; Action_ChangeCamera counts it down, and
		/// SetMainCamera clamps a negative time to 0, so that switch happens on the coroutine's
		/// next frame.
		/// </summary>
		public float ChangeDelay { get; set; }
		public bool IgnoreTimeScale { get; set; }				// ポーズ時のTimeScale=0.0fの影響を受けるかどうか.
	};	// cChangeInfo cl

#endregion
	private Transform          m_pAxis				= null;
	/// <summary>
	/// Slot Now holds the target the axis follows and slot New the one it is moving toward; both
	/// arrays are sized from the enum, so each has two entries.
	/// </summary>
	private Transform[]        m_pTarget			= new Transform[Enum.GetNames(typeof(eNowNew)).Length];
	private List<GameObject>   m_lMultiTargetObj	= new List<GameObject>();
	/// <summary>
	/// The delay counts down first, then the elapsed time grows toward the total move time; a move
	/// is in progress while elapsed is less than total, and a total of -1 marks a zero-length move.
	/// </summary>
	private float              m_fTargetChangeDelayTime		= 0f;
	private float              m_fTargetChangeDurationTime = -2f;
	private float              m_fTargetChangeTime			= 0f;
	private Vector3[]       m_vTargetOffset				= new Vector3[Enum.GetNames(typeof(eNowNew)).Length];
	/// <summary>
	/// Base position of the axis when no move runs: the followed target's position, the axis
	/// position captured when a move starts, or the averaged multi-target spot; offset and shake
	/// are added on top.
	/// </summary>
	private Vector3         m_vTempPosition				= Vector3.zero;
	private cChangeInfo     m_pChangeInfo				= null;
	private UnityEvent     m_pTargetMoveFinish			= new UnityEvent();		// 移動終了通知イベント.
	/// <summary>
	/// GetMultiOffset returns (zoom - 1) times this vector; a zoom max of 0 means there is no upper
	/// clamp.
	/// </summary>
	private Vector3        m_vMOOffset					= new Vector3(0, 50 , 90);
	private float          m_fMOZoomMin					= 1f;
	private float          m_fMOZoomMax					= 0f;
	/// <summary>
	/// Added to every axis position that FixedUpdate writes, and scaled by -m_fShakeDefuse after
	/// each step.
	/// </summary>
	private Vector3        m_fShake						= Vector3.zero;
	private float          m_fShakeDefuse				= 0f;
	
	public GameObject MainCamera { get; private set; }		// メインカメラ.
	public Vector3    AxisPosition
	{
		// Also yields zero after the axis object has been destroyed, because Unity's object bool
		// test is false for destroyed objects.
		get { return !m_pAxis ? Vector3.zero : m_pAxis.position; }
	}	// AxisPosition

	public Transform       NowTarget       { get { return m_pTarget[(int)eNowNew.Now];} }
	public Transform       NewTarget       { get { return m_pTarget[(int)eNowNew.New]; } }
    /// <summary>
    /// The target setters clear this; FixedUpdate sets it again when a move snaps to its end or
    /// when no move is pending.
    /// </summary>
    public bool            IsAxisMoveFinished { get; private set; }

    protected override void Awake()
    {
        base.Awake();
		// Created in Awake so that Creator, which runs later, can hand this transform to each
		// cCamera.
		GameObject pAxis = new GameObject("Axis");
		pAxis.SafeSetParent(this);
		m_pAxis = pAxis.transform;
		m_vTempPosition = Vector3.zero;
    }   // Awake()
	
    protected override void Start()
    {
        base.Start();
		StartCoroutine(this.Action_ChangeCamera());
    }   // Start()

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
		// A followed target is sampled every step, so the idle branch below keeps the axis on it.
		if(m_pTarget[(int)eNowNew.Now] != null)
		{
			m_vTempPosition = m_pTarget[(int)eNowNew.Now].position;
		}	// if
		// A change time of -1 marks a zero-length move. It forces entry here until the delay runs
		// out, then is reset to 0 and snaps on the first frame past the delay.
		if((m_pTarget[(int)eNowNew.New] != null || m_lMultiTargetObj.Count > 0) && m_fTargetChangeDurationTime <m_fTargetChangeTime ||m_fTargetChangeTime == -1 )
		{
			if(m_fTargetChangeTime == -1 && m_fTargetChangeDelayTime - Time.deltaTime <= 0) m_fTargetChangeTime = 0;
			float delta_time = Time.deltaTime;
			if(m_fTargetChangeDelayTime - delta_time > 0)
			{
				m_fTargetChangeDelayTime -= delta_time;
			}
			else
			// 到着カウントが完了.
			if((m_fTargetChangeDurationTime + delta_time) >= m_fTargetChangeTime)
			{
				// Setting elapsed equal to total ends the move, because the entry test elapsed <
				// total fails from the next step on; for example, total 2, elapsed 1.99 and delta
				// 0.02 snaps here.
				m_fTargetChangeDurationTime = m_fTargetChangeTime;
				if(m_pTarget[(int)eNowNew.New] != null)
				{
					m_pAxis.SetPosition(m_pTarget[(int)eNowNew.New].position + m_vTargetOffset[(int)eNowNew.New] + m_fShake);
					// The reached target and its offset are promoted to Now, so later steps follow
					// it through the idle branch.
					m_pTarget[(int)eNowNew.Now] = m_pTarget[(int)eNowNew.New];
					m_pTarget[(int)eNowNew.New] = null;
				m_vTargetOffset[(int)eNowNew.Now] = m_vTargetOffset[(int)eNowNew.New];
				m_vTargetOffset[(int)eNowNew.New] = Vector3.zero;
				}
				else if(m_lMultiTargetObj.Count > 0)
				{
					Vector3 pos = Vector3.zero;
					for( int i=m_lMultiTargetObj.Count-1;i>=0;i--)
					{
						// Destroyed targets compare equal to null and are removed; walking
						// backward keeps the remaining indices valid while removing.
						if(m_lMultiTargetObj[i]==null)
						{
							m_lMultiTargetObj.RemoveAt(i);
							continue;
						}
						pos += m_lMultiTargetObj[i].transform.position;
					}
					if(m_lMultiTargetObj.Count > 0){
						m_pAxis.SetPosition((pos / m_lMultiTargetObj.Count)+ m_vTargetOffset[(int)eNowNew.New] + m_fShake );
					}
					else
					{
						m_pAxis.SetPosition(m_vTargetOffset[(int)eNowNew.New] + m_fShake);
					}
					// If every target was removed the count is zero and this yields NaN, which the
					// idle branch detects and replaces with the offset alone.
					m_vTempPosition = (pos / m_lMultiTargetObj.Count) + m_vTargetOffset[(int)eNowNew.New];
					m_pTarget[(int)eNowNew.Now] = null;
					m_pTarget[(int)eNowNew.New] = null;
					m_vTargetOffset[(int)eNowNew.Now] = Vector3.zero;
					m_vTargetOffset[(int)eNowNew.New] = Vector3.zero;
				}
				else
				{
					m_pAxis.SetPosition(m_vTempPosition + m_vTargetOffset[(int)eNowNew.New] + m_fShake );
				}
                IsAxisMoveFinished = true;

                // Listeners run only when a move completes here, not in the idle branch.
                if (m_pTargetMoveFinish != null)
                {
                    m_pTargetMoveFinish.Invoke();
                }	// if
			}
			// カウント中. 
			else
			{
				// カメラを移動させる.
				m_fTargetChangeDurationTime += delta_time;
				if(m_fTargetChangeDurationTime > m_fTargetChangeTime)
				{
					m_fTargetChangeDurationTime = m_fTargetChangeTime;
				}	// if
				// Progress fraction, for example elapsed 0.5 of total 2 gives t 0.25; the start
				// stays at the position pinned by the setter, while the end tracks the moving
				// target.
				float t = m_fTargetChangeDurationTime / m_fTargetChangeTime;

				Vector3 start = m_vTempPosition+m_vTargetOffset[(int)eNowNew.Now];
				Vector3 end =start;
				if(m_pTarget[(int)eNowNew.New] != null)
				{
					end = m_pTarget[(int)eNowNew.New].position + m_vTargetOffset[(int)eNowNew.New];
				}else
				if(m_lMultiTargetObj.Count > 0)
				{
					Vector3 pos = Vector3.zero;
					for( int i=m_lMultiTargetObj.Count-1;i>=0;i--)
					{
						if(m_lMultiTargetObj[i]==null)
						{
							m_lMultiTargetObj.RemoveAt(i);
							continue;
						}
						pos += m_lMultiTargetObj[i].transform.position;
					}
					end = (pos / m_lMultiTargetObj.Count)+ m_vTargetOffset[(int)eNowNew.New] ;
				}
				else
				{
					end = m_vTempPosition+m_vTargetOffset[(int)eNowNew.New];
				}
				Vector3 p = Library.Common.telvarenUtility.LerpVector3(start,end,t);
				// NaN appears when every multi-target was destroyed, since the average then
				// divides by zero; the axis keeps its last position for this step.
				if( float.IsNaN( p.x ) || float.IsNaN( p.y ) || float.IsNaN( p.z )){ }
				else
				m_pAxis.transform.position = p + m_fShake;
			}	// else
		}
		else
		{
			// The multi-target snap above can leave NaN here.
			if(!float.IsNaN(m_vTempPosition.x) && !float.IsNaN(m_vTempPosition.y) && !float.IsNaN(m_vTempPosition.z))
			{
				m_pAxis.SetPosition(m_vTempPosition + m_vTargetOffset[(int)eNowNew.Now] + m_fShake );
			}
			else
			{
				m_pAxis.SetPosition(m_vTargetOffset[(int)eNowNew.Now] + m_fShake );
			}
			IsAxisMoveFinished = true;
		}
		// With defuse 0.5, a shake of (1,0,0) becomes -0.5, 0.25, -0.125 and so on, flipping side
		// while decaying, until it compares equal to zero.
		if(m_fShake != Vector3.zero)
			m_fShake *= -m_fShakeDefuse;
    }   // FixedUpdate()

    /// <summary>
    /// Tries a Resources prefab instantiated through PrefabFty, then a scene object with the same
    /// name; the object found is reparented under this manager, a cCamera already on it gets the
    /// shared axis, and one is added if it is missing; the result is null if neither source exists.
    /// </summary>
    protected override GameObject Creator(string rtti)
    {
		// プレハブ等を読み込む.
		GameObject temp_obj = Resources.Load<GameObject>(rtti);
		if(temp_obj != null)
		{
			temp_obj = cSystem.PrefabFty.Create(temp_obj);
			cCamera pCamera = temp_obj.GetComponent<cCamera>();
			if(pCamera != null)
				pCamera.Axis = m_pAxis;
		}	// if
		
		if(temp_obj == null)
		{
			// シーン上にあるかもしれないので探す.
			temp_obj = GameObject.Find(rtti);
			if(temp_obj != null)
			{
				cCamera pCamera = temp_obj.GetComponent<cCamera>();
				if(pCamera != null) pCamera.Axis = m_pAxis;
			}
		}	// if
		
		if(temp_obj != null)
		{
			temp_obj.transform.parent = this.transform;
			cCamera pCamera = temp_obj.GetComponent<cCamera>();
			if(pCamera == null)
				temp_obj.AddComponent<cCamera>();
		}	// if
		
		return(temp_obj);
	}	// Creator()
		
    protected override void Deletor(ref GameObject obj)
    {
    	if(obj == null) return;
		cSystem.PrefabFty.Destroy(ref obj);
		// Clears the caller's reference as well, so the caller no longer holds the destroyed
		// object.
		obj = null;
   	}	// Deletor()

	/// <summary>
    /// 解放させる.
    /// </summary>
    public override void Dispose(ref GameObject obj)
    {
		// リストになかったら解放する.
        if(IsContains(ref obj) == false)
			Deletor(ref obj);
        else
        	Release(ref obj);
    }   // Dispose()
		
	/// <summary>
    /// 強制的に解放させる.
    /// </summary>
    public override void ForceDispose(ref GameObject obj)
    {
		// リストになかったら解放する.
        if(IsContains(ref obj) == false)
			Deletor(ref obj);
        else
       		Release(ref obj, true);
    }   // ForceDispose()
        		
	/// <summary>
    /// 全て解放させる.
    /// </summary>
    public override void DisposeAll()
    {
        base.DisposeAll();
		// Walks backward because each immediate destroy removes a child and shifts the later
		// indices; the axis is skipped so the cameras that hold it keep a live transform.
		for(int i = m_pInfo.Transform.childCount-1;i >= 0;i--)
		{
			Transform child = m_pInfo.Transform.GetChild(i);
			if(child == null || m_pAxis == child)
        		continue;

			cSystem.PrefabFty.DestroyImmediate<Transform>(child, false);
		}	// for
		m_vTempPosition = Vector3.zero;
		// Clears both the Now and New slots and their offsets before the axis returns to the
		// origin.
		for(int i = 0;i < Enum.GetNames(typeof(eNowNew)).Length;i++)
		{
			m_pTarget[i] = null;
			m_vTargetOffset[i] = Vector3.zero;
		}	// for
		if(m_pAxis)
			m_pAxis.SetPosition(0, 0, 0);
    }   // DisposeAll()

	/// <summary>
    /// メインカメラの変更.
    /// </summary>
    private void ChangeMainCamera(string type, bool active, bool is_change_listener)
    {
	    // Applies one side of a swap: enables or disables Camera and AudioListener, notifies
	    // cCamera and sets the tag; the audio manager runs its own listener only when this
	    // object's listener is off, and the new camera's call runs last, so it decides that state.
	    Action<GameObject, bool, bool, string> swap_main_camera = (g, camera_act, chg_listener, tagName) =>
	    {
			if(!g)
				return;
				
			// カメラ系は無効化したり、オーディオリスナーを有効にしたりする.
			Camera cam = g.GetComponent<Camera>();
			AudioListener listener = g.GetComponent<AudioListener>();
			cCamera c = g.GetComponent<cCamera>();
			
			if(cam)		cam.enabled		= camera_act;
			if(listener) listener.enabled = chg_listener;
			if(c)		c.OnChangedMain();
			// AudioListener が有効になると、オーディオが上書きされるので無効にしておく.
			g.tag = tagName;
			cSystem.AudioMgr.ActiveListener(!chg_listener);
	    };
	    
		GameObject temp = GetValue(type);
		// For an unknown key or the current camera nothing changes, and OnChangedMain is not
		// called.
		if(temp == null || MainCamera == temp)
			return;
			
		// The old camera gets the inverted flags and loses the MainCamera tag, so Camera.main,
		// which GetMultiOffset reads, resolves to the new one.
		if(MainCamera != null) swap_main_camera(MainCamera, !active, !is_change_listener, "Untagged");
			
		MainCamera = temp;
		swap_main_camera(MainCamera, active, is_change_listener, "MainCamera");
	}   // ChangeMainCamera()
	
	/// <summary>
    /// 座標の設定.
    /// </summary>
    public void SetAxisPosition(Vector3 pos)
    {
		// Used only when no target is followed; FixedUpdate overwrites it each step while a Now
		// target exists.
		m_vTempPosition = pos;
	}	// SetAxisPosition()

	/// <summary>
    /// メインカメラを設定する.
    /// </summary>
    public void SetMainCamera(string type, bool active=true, bool is_change_listener=true, float time=0.0f, bool ignore_time_scale = true)
    {
        // 待たない.
		if(time == 0) ChangeMainCamera(type, active, is_change_listener);
		else
		{
			// 時差変更.
			m_pChangeInfo = new cChangeInfo(){ CameraType            = type,
											   IsChangeActive        = active,
											   IsChangeAudioListener = is_change_listener,
											   ChangeDelay           = (time < 0f) ? 0f : time,
											   IgnoreTimeScale       = ignore_time_scale, };
		}	// if.
    }   // SetMainCamera()

	/// <summary>
    /// カメラのターゲットを設定する.
    /// </summary>
    public void SetTarget(Transform target, float time, Vector3 offset, float delay_time = 0.0f)
    {
    	// Single-target mode drops the multi-targets; a time of 0 is stored as -1, the zero-length
    	// marker.
    	m_lMultiTargetObj.Clear();
		m_pTarget[(int)eNowNew.New] = target;
		m_fTargetChangeDelayTime = delay_time;
		m_fTargetChangeDurationTime = 0f;
		m_fTargetChangeTime = (time != 0) ? time : -1f;
		// With a null target the axis holds the last followed target's position; otherwise the
		// move starts from where the axis actually is, with its offset and shake folded in, so the
		// lerp begins without a jump.
		if(target == null && m_pTarget[(int)eNowNew.Now] != null)
		{
			m_vTempPosition = m_pTarget[(int)eNowNew.Now].position;
			m_pTarget[(int)eNowNew.Now] = null;
		}
		else
		if(m_pAxis != null)
		{
			m_pTarget[(int)eNowNew.Now] = null;
			m_vTempPosition = m_pAxis.position;
			m_vTargetOffset[(int)eNowNew.Now] = Vector3.zero;
		}	// if
		m_vTargetOffset[(int)eNowNew.New] = offset;
        IsAxisMoveFinished = false;
	}   // SetTarget()

    /// <summary>
    /// カメラの移動を止める.
    /// </summary>
    public void SetTargetStop()
    {
        // A total of 0 with no targets sends FixedUpdate to the idle branch, which holds the axis
        // and sets IsAxisMoveFinished true on the next step.
        m_lMultiTargetObj.Clear();
        m_fTargetChangeTime = 0f;
        m_vTempPosition = this.AxisPosition;
        m_pTarget[(int)eNowNew.Now] = null;
        m_pTarget[(int)eNowNew.New] = null;
        IsAxisMoveFinished = false;
    }   // SetTargetStop()

	/// <summary>
    /// カメラのターゲット(複数)を設定する.
    /// </summary>
    public void SetMultiTargetObj(GameObject target, float time, Vector3 offset, float delay_time=0.0f, bool addflag=false){
		m_pTarget[(int)eNowNew.New] = null;
		m_pTarget[(int)eNowNew.Now] = null;
		// addflag allows a duplicate, which weights the average: A at x 0 twice and B at x 3
		// average to x 1.
		if(!m_lMultiTargetObj.Contains(target) || addflag==true) m_lMultiTargetObj.Add(target);
		m_fTargetChangeDelayTime = delay_time;
		m_fTargetChangeDurationTime = 0f;
		m_fTargetChangeTime = (time != 0) ? time : -1f;
		if(target == null && m_pTarget[(int)eNowNew.Now] != null)
		{
			m_vTempPosition = m_pTarget[(int)eNowNew.Now].position;
			m_pTarget[(int)eNowNew.Now] = null;
		}	// if
		// The move starts from the current axis position with no start offset.
		if(m_pAxis != null)
		{
			m_vTempPosition = m_pAxis.position;
			m_vTargetOffset[(int)eNowNew.Now] = Vector3.zero;
		}	// if
		// A zero offset asks for an automatic zoom offset computed from the targets' screen
		// spread.
		if(offset == Vector3.zero){
			m_vTargetOffset[(int)eNowNew.New] = GetMultiOffset();
		}
		else{
			m_vTargetOffset[(int)eNowNew.New] = offset;
		}
        IsAxisMoveFinished = false;
	}   // SetMultiTargetObj()

	public void ClearMultiTargetObj(){
  		m_lMultiTargetObj.Clear();
	}

	/// <summary>
	/// Removal does not restart the timing; FixedUpdate averages whatever targets remain.
	/// </summary>
	public void DelMultiTargetObj(GameObject target){
  		m_lMultiTargetObj.Remove(target);
	}

	/// <summary>
	/// Bounds start at min 1 and max 0, so an empty list leaves min greater than max and returns
	/// zero offset.
	/// </summary>
	private Vector3 GetMultiOffset(){
		float minX=1;
		float maxX=0;
		float minY=1;
		float maxY=0;
		Vector3 pos;
		for( int i=m_lMultiTargetObj.Count-1;i>=0;i--)
		{
			if(m_lMultiTargetObj[i] == null)
			{
				m_lMultiTargetObj.RemoveAt(i);
				continue;
			}
			 pos = Camera.main.WorldToViewportPoint(m_lMultiTargetObj[i].transform.position);
			if(pos.x < minX){
				minX = pos.x;
			}
			if(pos.x > maxX){
				maxX = pos.x;
			}
			if(pos.y < minY){
				minY = pos.y;
			}
			if(pos.y > maxY){
				maxY = pos.y;
			}
		}
		if(minX>maxX){
			return Vector3.zero;
		}
		// Width is divided by 0.7 and height by 1, and the smaller ratio is clamped; width 1.4 and
		// height 2 give zoom 2 and offset (0,50,90), while width 0.35 gives 0.5, which is clamped
		// up to 1 for zero offset.
		float xzoom = (maxX - minX) / 0.7f;
		float yzoom = (maxY - minY) / 1f;
		float zoom=(xzoom>yzoom) ? yzoom : xzoom;
		if(zoom < m_fMOZoomMin){
			zoom = m_fMOZoomMin;
		}
		if(zoom > m_fMOZoomMax && m_fMOZoomMax!=0 ){
			zoom = m_fMOZoomMax;
		}
		return (zoom - 1 ) * m_vMOOffset;
	}
	/// <summary>
	/// A zero offset keeps the current scale vector, but both zoom limits are always replaced.
	/// </summary>
	public void SetMultiOffset(Vector3 offset,float zoommin=1,float zoommax=0){
		if(offset != Vector3.zero){
			m_vMOOffset = offset;
		}
		m_fMOZoomMin = zoommin;
		m_fMOZoomMax = zoommax;
	}
	/// <summary>
	/// Replaces any running shake; a defuse between 0 and 1 makes it decay in FixedUpdate.
	/// </summary>
	public void SetShake(Vector3 shake,float defuse)
	{
		m_fShake = shake;
		m_fShakeDefuse = defuse;
	}   // SetShake()

	/// <summary>
	/// ステートマシンに通知.
	/// </summary>
    public void NotifyTransitionFSM(string name)
    {
    	// Does nothing when there is no main camera or it has no cCamera.
    	if(MainCamera == null) return;
		cCamera p = MainCamera.GetComponent<cCamera>();
		if(p == null) return;
    	p.TransitionFSM(name);
    }   // NotifyTransitionFSM()
	
    protected override bool Checker(ref GameObject obj1, ref GameObject obj2)
    {
        return(obj1.Equals(obj2));
    }   // Checker()

    protected override bool EqualKey(string rtti1, string rtti2)
    {
        // Keys match by exact string content.
        return(rtti1.Equals(rtti2));
    }   // EqualKey()

	/// <summary>
    /// カメラの動作.
    /// </summary>
    IEnumerator Action_ChangeCamera()
	{
		while(true)
		{
			yield return null;
			// Only one request is pending at a time; a later delayed SetMainCamera replaces it
			// instead of queuing behind it.
			if(m_pChangeInfo == null)
				continue;
			
			// 時差経過.
			m_pChangeInfo.ChangeDelay -= !m_pChangeInfo.IgnoreTimeScale ? Time.deltaTime : cRealTime.DeltaTime;
   			if(m_pChangeInfo.ChangeDelay > 0f)
				continue;
			
			// メインカメラ切り替え.
			this.ChangeMainCamera(m_pChangeInfo.CameraType, m_pChangeInfo.IsChangeActive, m_pChangeInfo.IsChangeAudioListener);
			m_pChangeInfo = null;
		}	// while
    }   // Action_ChangeCamera()

    /// <summary>
    /// カメラ移動終了通知イベントをクリアします.
    /// </summary>
    public void ClearMoveFinishEvent()
    {
        if (m_pTargetMoveFinish != null)
        {
            m_pTargetMoveFinish.RemoveAllListeners();
        }   // if
    }   // ClearMoveFinishEvent()

    /// <summary>
    /// カメラ移動終了通知イベントを追加します.
    /// </summary>
    public void AddMoveFinishEvent(UnityAction call)
    {
        if (m_pTargetMoveFinish != null)
        {
            m_pTargetMoveFinish.AddListener(call);
        }   // if
    }   // AddMoveFinishEvent()

    /// <summary>
    /// カメラ移動終了通知イベントを設定します.
    /// </summary>
    public void SetMoveFinishEvent(UnityAction call)
    {
        // Leaves the given call as the only listener.
        ClearMoveFinishEvent();
        this.AddMoveFinishEvent(call);
    }   // SetMoveFinishEvent()

    /// <summary>
    /// カメラ移動終了通知イベントを削除します.
    /// </summary>
    public void RemoveMoveFinishEvent(UnityAction call)
    {
        if (m_pTargetMoveFinish != null)
        {
            m_pTargetMoveFinish.RemoveListener(call);
        }   // if
    }   // RemoveMoveFinishEvent()
}   // cCameraManager
