/*
 * Extends ScrollRect so its content snaps to whole item steps of a cInfiniteScroll found on the
 * object or its children, and pages either automatically or on request. When a drag ends,
 * OnEndDrag picks a target position from the swipe time, the velocity and the position modulo the
 * item size, then tweens the content there with iTween. Update does the same, one item forward or
 * back, when the auto paging timer runs out or PagingForward/PagingReverse have set the force
 * flag. The tween writes positions back through iTween_ValueToUpdate. Its completion clears the
 * swipe and paging flags and passes the centre item to the snapped listeners, while the move
 * listeners get the centre item when a drag or page begins.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Library.Common;
using System.Collections;

/// <summary>
/// ScrollRect Fixed
/// </summary>
[AddComponentMenu("UI/Scroll Rect Fixed")]
public class cScrollRectFixed : ScrollRect, IEventSystemHandler, IPointerDownHandler {
    #region class
    private sealed class OnEvent : UnityEvent<GameObject> {}
    #endregion //*****class

    #region field
    /// <summary>
    /// Looked up lazily by the InfinityScroll property and cached.
    /// </summary>
    private cInfiniteScroll m_InfinityScroll = null;                //!< Infinity Scroll
    /// <summary>
    /// Resolved on the first read of AnchoredPosition; the setter uses it without resolving it.
    /// </summary>
    private RectTransform   m_RectTransform  = null;                //!< RectTransform

    /// <summary>
    /// Holds the time stamp of the last press or drag start rather than a duration; OnEndDrag
    /// subtracts it from the current time.
    /// </summary>
    private float m_SwipeDuration;                                  //!< スワイプ経過時間
    /// <summary>
    /// Counts down in Update and is refilled from m_AutoPagingTime after each page and at the end
    /// of each drag.
    /// </summary>
    private float m_PagingTime;                                     //!< ページング経過時間
    /// <summary>
    /// Set by PagingForward/PagingReverse and used up by the next Update that runs while not
    /// dragging.
    /// </summary>
    private bool  m_ForcePaging;                                    //!< 強制ページング
    /// <summary>
    /// True from the start of a page until its tween completes or a press arrives, and while set it
    /// makes PagingForward/PagingReverse ignore requests.
    /// </summary>
    private bool  m_PagingUpdating;                                 //!< ページング中
    #endregion //*****field

    #region inspecter parameter
    [SerializeField]            private float m_Smooth              = 0.5f;                         //!< 補完時間
    /// <summary>
    /// A drag released within this many seconds of its start counts as a swipe and moves one item
    /// in the drag direction.
    /// </summary>
    [SerializeField]            private float m_SwipeTime           = 0.5f;                         //!< スワイプ判定時間
    /// <summary>
    /// Zero turns automatic paging off; forced paging still works.
    /// </summary>
    [SerializeField]            private float m_AutoPagingTime      = 0f;                           //!< ページング時間
    [SerializeField]            private telvarenDefine.eDirection m_AutoPagingDirection = telvarenDefine.eDirection.Forward;      //!< ページング方向

    [SerializeField] private OnEvent m_OnValueSnaped    = new OnEvent();            //!< Snaped 時点でのアイテムを渡すコールバック
    [SerializeField] private OnEvent m_OnValueMove      = new OnEvent();            //!< Move 時点でのアイテムを渡すコールバック
    #endregion //*****inspecter parameter

    #region properties
    /// <summary>
    /// Wraps the raw index into the item range: with 5 items, -2 becomes 3 and 7 becomes 2; the
    /// upper loop also wraps at equality, so an index equal to the count becomes 0.
    /// </summary>
    public int   Index      { get{ int index = InfinityScroll.Index; for(; index < 0; index += InfinityScroll.InstantateItemCount){} for(; index >= InfinityScroll.InstantateItemCount; index -= InfinityScroll.InstantateItemCount){} return index;} }
    #endregion //*****properties

    #region method
    protected override void Start(){
        base.Start();
        // Starts the first countdown and the paging direction from the Inspector values.
        m_PagingTime        = m_AutoPagingTime;
        m_PagingDirection   = m_AutoPagingDirection;
    }

    private void Update(){
        // Paging and its timer are both suspended while a drag is in progress.
        if(IsDrag==false){
            float dt = cRealTime.DeltaTime;

            // Because of the short-circuit, the timer only counts down when auto paging is on,
            // while a forced page goes through either way.
            if( (m_AutoPagingTime != 0 && (m_PagingTime -= dt) < 0) || m_ForcePaging ){

                m_PagingUpdating = true;
                m_PagingTime        = m_AutoPagingTime;
                m_ForcePaging       = false;
                this.StopMovement();


                // Example with ItemScale 100 and position 250: the remainder is 50, so a forward
                // page targets 300 and a reverse page targets 200.
                float remainder = this.AnchoredPosition % InfinityScroll.ItemScale;
                float pos       = this.AnchoredPosition;

                pos            += (m_PagingDirection == telvarenDefine.eDirection.Reverse) ? -(InfinityScroll.ItemScale-remainder) : (InfinityScroll.ItemScale - remainder);
                // If rounding leaves the step at nearly zero, one more item is added in the paging
                // direction so a page always advances.
                if(Mathf.Approximately(pos, this.AnchoredPosition)){
                    pos        += (m_PagingDirection == telvarenDefine.eDirection.Reverse) ? -InfinityScroll.ItemScale : InfinityScroll.ItemScale;
                }

                // iTween's ValueTo sends each interpolated value to the named onupdate method on
                // this object and calls the oncomplete method at the end.
                Hashtable table = new Hashtable();
                table.Add("From"        ,this.AnchoredPosition   );
                table.Add("To"          ,pos               );
                table.Add("easetype"    ,iTween.EaseType.easeOutCirc);
                table.Add("time"        ,m_Smooth);
                table.Add("onupdate"    ,"iTween_ValueToUpdate");
                table.Add("oncomplete"  ,"iTween_ValueToFinished");

                // Stopping any running tween first keeps two value tweens from writing the
                // position at once.
                iTween.Stop(gameObject);
                iTween.ValueTo(gameObject,table);
                // A forced direction lasts for one page only; later automatic pages go back to the
                // Inspector direction.
                m_PagingDirection   = m_AutoPagingDirection;

                if( this.m_OnValueMove != null && InfinityScroll){
                    m_OnValueMove.Invoke( InfinityScroll.CenterItem );
                }
            }
        }
    }

    //! ページングを強制的に進めます
    public void PagingForward(){
        // Ignored while a page is still tweening, so repeated calls do not stack.
        if( m_PagingUpdating ) { return; }
        m_ForcePaging       = true;
        m_PagingDirection   = telvarenDefine.eDirection.Forward;
    }

    public void PagingReverse(){
        if( m_PagingUpdating ) { return; }
        m_ForcePaging       = true;
        m_PagingDirection   = telvarenDefine.eDirection.Reverse;
    }
    #endregion //*****method

    #region property
    //! InfinityScroll生成時のCenterパラメータ
    private cInfiniteScroll InfinityScroll{
        get{
            if(m_InfinityScroll == null){
                m_InfinityScroll = GetComponentInChildren<cInfiniteScroll>();
            }
            return m_InfinityScroll;
        }
    }

    public  bool    IsDrag  { get; private set; }
    public  bool    IsSwipe { get; private set; }

    /// <summary>
    /// swip distance.
    /// </summary>
    private float Velocity{
        get{
            // The vertical velocity is negated to match AnchoredPosition, which also negates y, so
            // both use the same sign along the scroll axis.
            return ( InfinityScroll.Direction == cInfiniteScroll.eDirection.Vertical ? -velocity.y : velocity.x );
        }
    }

    /// <summary>
    /// ScrollRect Content Anchored Position
    /// </summary>
    private float AnchoredPosition{
        get{
            if(m_RectTransform == null){
                if(content){
                    m_RectTransform = content;
                }else{
                    // When no content is assigned, the RectTransform of the first child is used.
                    m_RectTransform = transform.GetChild(0).GetComponent<RectTransform>();
                }
            }
            // Returns one signed coordinate along the scroll axis, and the setter applies the same
            // sign, so a value read and written back is unchanged; the setter also sets the other
            // axis to zero.
            return (InfinityScroll.Direction == cInfiniteScroll.eDirection.Vertical ? -m_RectTransform.anchoredPosition.y : m_RectTransform.anchoredPosition.x);
        }

        set{
            if(InfinityScroll.Direction == cInfiniteScroll.eDirection.Vertical){
                m_RectTransform.anchoredPosition = new Vector2(0f,-value);
            }else{
                m_RectTransform.anchoredPosition = new Vector2(value,0f);
        	}
        }
    }

    //! スワイプ、ページング方向
        private telvarenDefine.eDirection m_PagingDirection = telvarenDefine.eDirection.Forward;
    #endregion //*****property

    #region UnityEvent
    /// <summary>
    /// 何かしらのイベントが発生
    /// </summary>
    /// <param name="pointer"></param>
    public void OnPointerDown(PointerEventData pointer) {
        // A press halts any snap tween, releases the paging lock and starts timing a possible swipe.
        iTween.Stop(gameObject);
        m_PagingUpdating = false;
        m_SwipeDuration = cRealTime.Time;
    }

    /// <summary>
    /// ドラッグ開始
    /// </summary>
    /// <param name="pointer"></param>
    public override void OnBeginDrag(PointerEventData pointer) {
        base.OnBeginDrag(pointer);
        IsDrag      = true;
        // Restarting the timer here measures the swipe from the drag start rather than from the
        // press.
        m_SwipeDuration = cRealTime.Time;
        if( m_OnValueMove != null && InfinityScroll ) {
            m_OnValueMove.Invoke(InfinityScroll.CenterItem);
        }
    }

    /// <summary>
    /// ドラッグ終了
    /// </summary>
    /// <param name="pointer"></param>
    public override void OnEndDrag(PointerEventData pointer) {
        base.OnEndDrag(pointer);
        IsDrag          = false;

        m_PagingTime    = m_AutoPagingTime;

        // The sign is read before StopMovement, because StopMovement sets the velocity to zero.
        float sign  = Velocity > 0 ? 1 : -1;
        this.StopMovement();
        IsSwipe     = true;

        float pos       = 0;
        float remainder = this.AnchoredPosition % InfinityScroll.ItemScale;
        // In the first branch, a quick release moves toward the next item boundary in the velocity
        // direction. A slow release goes to the nearer boundary through the two branches below.
        if( cRealTime.Time - m_SwipeDuration <= m_SwipeTime ) {

            float sign2     = InfinityScroll.ItemScale * (sign > 0 ? 1 : -1);
            // Example with ItemScale 100 and position 230: the remainder is 30, so positive
            // velocity targets 230 + 100 - 30 = 300, and negative velocity targets 230 - 100 - 30
            // = 100.
            pos             = this.AnchoredPosition + (sign2 - remainder);

            // Length of the content along the scroll axis, which sets where the far end lies.
            float contentY  = this.vertical ? content.sizeDelta.y : content.sizeDelta.x;
            // Distance scrolled from the start: items run down in y and right in x, so x is negated.
            float content_pos = this.vertical ? content.anchoredPosition.y : -content.anchoredPosition.x;
            float dist      = 0.01f ;// 0<->minEl の限界距離
            // With clamped movement, a swipe at either end of the content only snaps to the item
            // boundary rather than tween past the limit.
            if( this.movementType == MovementType.Clamped){
                // The far end is the content length minus one item, so a swipe there or at the
                // start only settles onto the current boundary.
                if(content_pos <= dist
                   || content_pos >= contentY - dist - InfinityScroll.ItemScale){
                    pos         = this.AnchoredPosition - remainder;
                }
            }

            // Limits the move to one item. In the negative example above, 100 lies 130 away from
            // 230, so it is moved back by one item to 200.
            if(Mathf.Abs(pos - this.AnchoredPosition) > InfinityScroll.ItemScale){
                if(pos > this.AnchoredPosition){
                    pos        -= InfinityScroll.ItemScale;
                }else{
                    pos        += InfinityScroll.ItemScale;
                }
            }

        } else if( Mathf.Abs(remainder) > InfinityScroll.ItemScale / 2 ) {
            // Example with ItemScale 100: position 280 has remainder 80, which is more than half
            // an item, so it snaps to 300, while 230 falls to the branch below and snaps to 200.
            float sign2     = InfinityScroll.ItemScale * (AnchoredPosition > 0 ? 1 : -1);
            pos = this.AnchoredPosition + (sign2 - remainder);
        } else {
            pos = this.AnchoredPosition - remainder;
        }

        Hashtable table = new Hashtable();
        table.Add("From"        ,this.AnchoredPosition);
        table.Add("To"          ,pos);
        table.Add("easetype"    ,iTween.EaseType.easeOutCirc);
        table.Add("time"        ,m_Smooth);
        table.Add("onupdate"    ,"iTween_ValueToUpdate");
        table.Add("oncomplete"  ,"iTween_ValueToFinished");


        iTween.ValueTo(gameObject, table);
    }

    /// <summary>
    /// iTween Update Value.
    /// </summary>
    /// <param name="value"></param>
    public void iTween_ValueToUpdate(float value) {
        // Called by iTween with each interpolated value of the running snap or page tween.
        this.AnchoredPosition = value;
    }

    /// <summary>
    /// iTween Update Finished.
    /// </summary>
    private void iTween_ValueToFinished() {
        // End of a snap or page, which lets PagingForward/PagingReverse act again.
        IsSwipe = false;
        m_PagingUpdating = false;
        if( m_OnValueSnaped != null && InfinityScroll ) {
            m_OnValueSnaped.Invoke( InfinityScroll.CenterItem );
        }
    }
    #endregion //*****UnityEvent

    #region public
    /// <summary>
    /// Null entries are skipped, and a null array does nothing.
    /// </summary>
    public void AddSnapedEvent(params UnityAction<GameObject>[] call){
        if(m_OnValueSnaped == null || call == null) {
            return;
        }

        foreach(var func in call){
            if( func != null ){
                m_OnValueSnaped.AddListener(func);
            }
        }
    }

    /// <summary>
    /// Clears the listeners with ClearSnapedEvent before adding the new ones, so the given
    /// callbacks replace the runtime listeners.
    /// </summary>
    public void SetSnapedEvent(params UnityAction<GameObject>[] call){
        ClearSnapedEvent();
        AddSnapedEvent(call);
    }

    public void ClearSnapedEvent(){
        if(m_OnValueSnaped != null) {
            m_OnValueSnaped.RemoveAllListeners();
        }
    }

    public void RemoveSnapedEvent(params UnityAction<GameObject>[] call){
        if(m_OnValueSnaped == null || call == null) {
          return;
        }

        foreach(var func in call){
          if( func != null ){
            m_OnValueSnaped.RemoveListener(func);
          }
        }
    }


    /// <summary>
    /// Move listeners receive the centre item when a drag or page starts, before the content
    /// settles.
    /// </summary>
    public void AddMoveEvent(params UnityAction<GameObject>[] call) {
        if(m_OnValueMove == null || call == null) {
          return;
        }

        foreach(var func in call) {
            if( func != null ) {
                m_OnValueMove.AddListener(func);
            }
        }
    }

    public void SetMoveEvent(params UnityAction<GameObject>[] call) {
        ClearMoveEvent();
        AddMoveEvent(call);
    }

    public void ClearMoveEvent() {
        if(m_OnValueMove != null) {
          m_OnValueMove.RemoveAllListeners();
        }
    }

    public void RemoveMoveEvent(params UnityAction<GameObject>[] call) {
        if(m_OnValueMove == null || call == null) {
          return;
        }

        foreach(var func in call) {
          if( func != null ) {
            m_OnValueMove.RemoveListener(func);
          }
        }
    }
    #endregion //*****public
}
