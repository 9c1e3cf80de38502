/*
 * Starts groups of cUiTweener components on a target object in response to UI events, and reports
 * when a group has finished. Each event handler calls Play(true) only when the Inspector trigger
 * matches that event. Play resolves the target and may activate it. It then collects the tweeners,
 * from the object alone or also from its children, and starts those whose TweenGroup equals
 * m_nTweenGroup, registering OnFinished on each. m_nActive counts the started tweens, and
 * OnFinished counts it down to fire m_pOnFinished at zero. When a disable condition is set, Update
 * polls the collected array so it can deactivate the target once the group has stopped.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Library.Common;

/// <summary>
/// UI用Tweenの再生を行うコンポーネント
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/PlayTween")]
public class cPlayTween : cMonoBehaviourEx, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IMoveHandler,
                                            ISelectHandler,IDeselectHandler,IUpdateSelectedHandler,ISubmitHandler,ICancelHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IDropHandler, IScrollHandler{

#region =====CONST_FIELDS
#endregion //*****CONST_FIELDS

#region =====INSPECTOR_SETTING_FIELDS
	/// <summary>
	/// Object whose tweens are played. Start fills it with this object when it is left empty, and
	/// Play falls back to this object as well.
	/// </summary>
	[SerializeField] GameObject	m_pTarget					= null;				//!< 対象
	/// <summary>
	/// Only tweeners whose TweenGroup equals this value are played, reset or polled, so several
	/// groups can share one object.
	/// </summary>
	[SerializeField] int m_nTweenGroup = 0;	//!< Tweenのグループ

	/// <summary>
	/// Reverse flips the forward argument in Play, and Toggle makes each tween Switch instead of
	/// playing in a set direction.
	/// </summary>
	[SerializeField] telvarenDefine.eDirection m_eDirection		= telvarenDefine.eDirection.Forward;//!< 再生方向

	[SerializeField] bool m_bResetOnPlay					= false;//!< 再生時に経過時間をリセットするフラグ
	/// <summary>
	/// Resets a tween before playing only when that tween is currently disabled, which is how a
	/// stopped tween shows.
	/// </summary>
	[SerializeField] bool m_bResetIfDisabled				= false;//!< 無効化されているTweenをリセットするフラグ
	[SerializeField] telvarenDefine.eTrigger m_eTrigger				= telvarenDefine.eTrigger.Click;	//!< 起動条件

	/// <summary>
	/// Play goes ahead on an inactive target only when this is EnableThenPlay; any other value
	/// makes Play return without doing anything.
	/// </summary>
	[SerializeField] telvarenDefine.eEnableCondition	m_eIfDisabledOnPlay		= telvarenDefine.eEnableCondition.DoNothing;	// what to do when we play if the game object is disabled
	/// <summary>
	/// Any value other than DoNotDisable turns on the polling in Update. It also makes Play
	/// deactivate a target that has no tweeners.
	/// </summary>
	[SerializeField] telvarenDefine.eDisableCondition m_eDisableWhenFinished		= telvarenDefine.eDisableCondition.DoNotDisable;	// what to do when the animation finished
	[SerializeField] bool m_bIncludeChildren					= false;		// should we include disabled children?

	//callback
	[SerializeField] UnityEvent m_pOnFinished				= new UnityEvent();	//!< 終了時に呼び出されるコールバック
#endregion //*****INSPECTOR_SETTING_FIELDS

#region =====PRIVATE_FIELDS
	/// <summary>
	/// Filled by each Play and set back to null by Update once the group has finished, which ends
	/// the polling.
	/// </summary>
	cUiTweener[] m_apTween   = null;	//!< TweenComponentのリスト
	/// <summary>
	/// Set to zero at the start of each Play, raised once per started tween and lowered in
	/// OnFinished.
	/// </summary>
	int m_nActive           = 0;	//!< アクティブなTweenの数
#endregion //*****PRIVATE_FIELDS


#region =====PUBLIC_METHOD
	// Use this for initialization
	protected override void Awake() {
        base.Awake();
	}

	protected override void Start () {
        base.Start();
		if(m_pTarget == null) {
			m_pTarget  = this.gameObject;
		}
	}

	void OnEnable ()	{
	}

	// Update is called once per frame
	protected override void Update () {
        base.Update();

		// Polls only after a Play has collected tweens, and only when a disable condition is set.
		if(m_eDisableWhenFinished != telvarenDefine.eDisableCondition.DoNotDisable && m_apTween != null) {
			bool b_allFinished      = true;
			bool b_any_value		= true;

			for(int i = 0; i < m_apTween.Length; ++i) {
				cUiTweener pTween    = m_apTween[i];
        		if(pTween.TweenGroup != m_nTweenGroup){
        		    continue;
        		}
				// A tween that is still enabled means the group is running, so the check is
				// dropped for this frame and retried on the next one.
				if(pTween.enabled) {
					b_allFinished   = false;
					break;
				}

				// A finished tween whose direction differs from the disable condition blocks
				// the hide, so only playback in that direction deactivates the target.
				if((int)pTween.Direction != (int)m_eDisableWhenFinished) { b_any_value = false; }
			}

			if(b_allFinished) {
				if(b_any_value && m_pTarget != null) {
					m_pTarget.SetActive(false);
				}
			    // Clearing the array stops the polling until the next Play, whether or not the
			    // target was hidden.
			    m_apTween = null;
			}
		}
	}
    protected override void LateUpdate() {
        base.LateUpdate();
    }
    protected override void FixedUpdate() {
        base.FixedUpdate();
    }

	public void ResetToBegining()	{
		// Does nothing before the first Play or after Update has cleared the array.
		if(m_apTween == null){	return;	}

		for(int i = 0; i < m_apTween.Length; ++i) {
			cUiTweener tw = m_apTween[i];
			if(tw.TweenGroup != m_nTweenGroup){continue;}
			tw.ResetToBeginning();
		}
	}

	public void Play (bool forward)	{
		m_nActive             = 0;
		GameObject go       = (m_pTarget != null) ? m_pTarget : this.gameObject;

		// Tests activeSelf, so a target whose own flag is on counts as active even when a parent
		// is inactive.
		if(!go.activeSelf) {
			if(m_eIfDisabledOnPlay != telvarenDefine.eEnableCondition.EnableThenPlay) {
				return;
			}
			go.SetActive(true);
		}

		// Replaces any earlier array; children are searched only when m_bIncludeChildren is set.
		m_apTween           = m_bIncludeChildren ? go.GetComponentsInChildren<cUiTweener>() : go.GetComponents<cUiTweener>();

		if(m_apTween != null) {
			// With no tweeners nothing can finish, so a disable condition hides the target at once
			// and m_pOnFinished is not invoked.
			if(m_apTween.Length == 0) {
				if(m_eDisableWhenFinished != telvarenDefine.eDisableCondition.DoNotDisable) {
					go.SetActive(false);
				}
			}else{
				bool b_activated = false;
				// Example: with Reverse set, PlayForward ends up calling Play(false) on every
				// tween in the group.
				if(m_eDirection == telvarenDefine.eDirection.Reverse) { forward = !forward; }

        		foreach(cUiTweener pTween in this.m_apTween){
            		if(pTween.TweenGroup == m_nTweenGroup){
            		    if(!b_activated && !go.activeSelf){
                            b_activated = true;
                            go.SetActive(true);
                        }
						this.m_nActive++;

            		    if(m_eDirection == telvarenDefine.eDirection.Toggle ) {
            		        // The finish callback is added before the tween starts, so each
            		        // started tween can lower m_nActive.
            		        pTween.AddOnFinished(this.OnFinished);
            		        pTween.Switch();
            		    }else{
            		        if(this.m_bResetOnPlay || (this.m_bResetIfDisabled && !pTween.enabled)) {
            		            pTween.ResetToBeginning();
            		        }
            		        pTween.AddOnFinished(this.OnFinished);
            		        pTween.Play(forward);
            		    }
            		}
            	}
			}
		}
	}

	public void PlayForward(){
		Play(true);
	}

	public void PlayReverse() {
		Play(false);
	}

    public override bool  Notify( cMonoBehaviourEx subject){
        return base.Notify(subject);
    }





#endregion //*****PUBLIC_METHOD

#region =====PRIVATE_METHOD
    // Tweenの再生が終了した時に呼び出されるコールバック
	private void OnFinished () {
		// Example: three tweens started leave m_nActive at 3; the third finish brings it to 0 and
		// fires m_pOnFinished once.
		--m_nActive;
		if(m_nActive == 0) { m_pOnFinished.Invoke();}
	}
#endregion //*****PRIVATE_METHOD

#region =====CO_ROUTINE
#endregion //*****CO_ROUTINE

#region =====MESSAGE_FUNCTION
    /// <summary>
    /// Each handler ignores its event data and plays forward only when m_eTrigger names that event,
    /// so one component reacts to one kind of event.
    /// </summary>
    public void OnPointerEnter( PointerEventData e ) { if( m_eTrigger == telvarenDefine.eTrigger.HoverEnter)  { Play(true); }}
    public void OnPointerExit(  PointerEventData e ) { if( m_eTrigger == telvarenDefine.eTrigger.HoverLeave)  { Play(true); }}
    public void OnPointerDown(  PointerEventData e ) { if( m_eTrigger == telvarenDefine.eTrigger.PressDown)   { Play(true); }}
    public void OnPointerUp(    PointerEventData e ) { if( m_eTrigger == telvarenDefine.eTrigger.PressUp)     { Play(true); }}
    public void OnPointerClick( PointerEventData e ) { if( m_eTrigger == telvarenDefine.eTrigger.Click    )   { Play(true); }}
    public void OnBeginDrag(    PointerEventData e ) { if( m_eTrigger == telvarenDefine.eTrigger.DragEnter) { Play(true); }}
    public void OnEndDrag(      PointerEventData e ) { if( m_eTrigger == telvarenDefine.eTrigger.DragLeave){ Play(true); }}
    public void OnDrag(         PointerEventData e ) { if( m_eTrigger == telvarenDefine.eTrigger.DragOver) { Play(true); }}
    public void OnDrop(         PointerEventData e ) { if( m_eTrigger == telvarenDefine.eTrigger.DragDrop) { Play(true); }}
    public void OnScroll(       PointerEventData e ) { if( m_eTrigger == telvarenDefine.eTrigger.Scroll)   { Play(true); }}

    public void OnMove (       AxisEventData e ) {     if( m_eTrigger == telvarenDefine.eTrigger.Move)         { Play(true); }}
    public void OnSelect(      BaseEventData e ) {     if( m_eTrigger == telvarenDefine.eTrigger.SelectEnter) { Play(true); }}
    public void OnDeselect(    BaseEventData e ) {     if( m_eTrigger == telvarenDefine.eTrigger.SelectLeave) { Play(true); }}
    /// <summary>
    /// The event system sends this every frame while the object is selected, so the Select trigger
    /// calls Play again on each of those frames.
    /// </summary>
    public void OnUpdateSelected(BaseEventData e ) {   if( m_eTrigger == telvarenDefine.eTrigger.Select     ) { Play(true); }}
    public void OnSubmit(      BaseEventData e ) {     if( m_eTrigger == telvarenDefine.eTrigger.Submit)       { Play(true); }}
    public void OnCancel(      BaseEventData e ) {     if( m_eTrigger == telvarenDefine.eTrigger.Cancel)       { Play(true); }}
    #endregion //*****MESSAGE_FUNCTION
}
