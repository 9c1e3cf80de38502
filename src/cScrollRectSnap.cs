/*
 * Extends ScrollRect so its normalized position snaps to a grid of pages on each axis. m_Index
 * holds the current page per axis, and SnapPosition multiplies it by the per-page step computed in
 * Awake to get a normalized target. When not dragging, Update moves the index forward on each axis
 * whose auto paging timer runs out, wrapping to 0, and eases normalizedPosition toward the target.
 * When a drag ends, UpdateIndex rounds the released position to the nearest page and the easing
 * resumes toward it. m_OnIndexChanged receives the index whenever it changes.
 */
using System;
using Library.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// ScrollRect Snap
/// </summary>
[AddComponentMenu("UI/Scroll Rect Snap")]
public class cScrollRectSnap : ScrollRect {
    #region class
    [Serializable]
    public class OnIndexChanged : UnityEvent<Point> {}
    #endregion //*****class
    
    #region field
    /// <summary>
    /// True between OnBeginDrag and OnEndDrag; while it is set, Update neither pages nor moves the
    /// content.
    /// </summary>
    private bool	m_DraggingSnap	= false;			//!< ドラッグフラグ
    /// <summary>
    /// Computed once in Awake from m_Pages.
    /// </summary>
    private PointF	m_PageValue     = new PointF(0f, 0f);  //!< 各段階で座標ずらすための値
    /// <summary>
    /// Per-axis countdowns, refilled from m_AutoPagingTime after each page and when a drag ends.
    /// </summary>
    private Vector2 m_PagingTime	= Vector2.zero;	    //!< 強制ページングタイム
    private Vector2 m_TargetPosition = Vector2.zero;     //!< 目標位置
    #endregion //*****field
    
    #region inspecter parameter
    /// <summary>
    /// Index runs from 0 to m_Pages-1 in UpdateIndex and auto paging.
    /// </summary>
    [SerializeField][Compact]   Point   m_Index                 = new Point();          //!< 現在の段階
    [SerializeField][Compact]   Point   m_Pages                 = new Point(3, 3);      //!< スナップ段階
    
    /// <summary>
    /// When set, the next Update recomputes the target from the current index and clears the flag.
    /// </summary>
    [SerializeField]            bool	m_ForcePositionUpdate   = false;		        //!< 強制的な位置更新
    /// <summary>
    /// Used as a per-second factor in the Lerp, so larger values make the snap faster.
    /// </summary>
    [SerializeField]            float   m_Smooth                = 10.0f;		        //!< スムーズスナップ速度
    [SerializeField]            Vector2 m_AutoPagingTime        = Vector2.zero;	    //!< ページング時間 0で自動ページングをしない
    [SerializeField]            OnIndexChanged m_OnIndexChanged;				        //!< 段階変化時に現在位置を通知するコールバックイベント
    #endregion //*****inspecter parameter
    
    #region properties
    //! 現在の段階
    public Point Index { get { return m_Index; } }
    #endregion //*****properties
    
    #region method
    /// <summary>
    /// Gets the snap position.
    /// </summary>
    /// <returns>The snap position.</returns>
    private Vector2 SnapPosition {
        // An axis that cannot scroll or has no pages keeps its current normalized value. Example:
        // with 3 pages, index 2 gives 2 * 0.5 = 1.
        get { return new Vector2(horizontal && m_Pages.x > 0 ? m_Index.x * m_PageValue.x : normalizedPosition.x,
                                 vertical && m_Pages.y > 0 ? m_Index.y * m_PageValue.y : normalizedPosition.y);}
    }

    protected override void Awake() {
        base.Awake();
        // Page step in normalized units: 3 pages give 0.5, so indices 0..2 map to 0, 0.5, 1. One
        // page gives a step of 0.
        m_PageValue.x   = m_Pages.x > 1 ? 1.0f / (m_Pages.x-1) : 0f;
        m_PageValue.y   = m_Pages.y > 1 ? 1.0f / (m_Pages.y-1) : 0f;
    }

    protected override void Start() {
        base.Start();
        // Aims at the page given by the serialized index, so the content eases there during the
        // first frames.
        m_TargetPosition = SnapPosition;
	}

    private void Update() {
        if(!m_DraggingSnap){

            float dt            = cRealTime.DeltaTime;
            bool indexChange    = false;

            if( m_AutoPagingTime.x != 0 && ((m_PagingTime.x -= dt) < 0)) {
                m_PagingTime.x  = m_AutoPagingTime.x;
                // Auto paging wraps to 0 on reaching m_Pages, so the last visited index is
                // m_Pages-1 at normalized 1.
                if(++m_Index.x >= m_Pages.x){
                    m_Index.x   = 0;
                }
                m_TargetPosition = SnapPosition;
                indexChange     = true;
            }
            if( m_AutoPagingTime.y != 0 && ((m_PagingTime.y -= dt) < 0)) {
                m_PagingTime.y  = m_AutoPagingTime.y;
                if(++m_Index.y >= m_Pages.y){
                    m_Index.y = 0;
                }
                m_TargetPosition = SnapPosition;
                indexChange       = true;
            }

            if( m_OnIndexChanged != null) {
                if(indexChange) {
                    m_OnIndexChanged.Invoke(m_Index);
                }
            }

          }

		if(!m_DraggingSnap && this.normalizedPosition != m_TargetPosition){
			// Each frame covers m_Smooth * deltaTime of the remaining gap; at 10 and 60 fps that
			// is about a sixth of the gap.
			this.normalizedPosition = Vector2.Lerp(this.normalizedPosition, m_TargetPosition, (m_Smooth * Time.deltaTime));
			// Once within 0.009, the position is set to the target exactly, which ends the
			// shrinking Lerp steps.
			if(Vector2.Distance(this.normalizedPosition, m_TargetPosition) < 0.009f){
				this.normalizedPosition = m_TargetPosition;
			}
		}
		if(m_ForcePositionUpdate){
			m_ForcePositionUpdate = false;
			m_TargetPosition = SnapPosition;
		}
    }

    /// <summary>
    /// Updates the index.
    /// </summary>
    private void UpdateIndex() {
        bool indexChange = false;
        Point index = Point.One*-1;
        if(horizontal && m_Pages.x > 0){
            // Example with 3 pages and a step of 0.5: a release at 0.7 gives 1.4, which rounds to
            // page 1.
            index.x = Mathf.RoundToInt( this.normalizedPosition.x / m_PageValue.x );
            // The clamp keeps an overscrolled release, below 0 or above 1, on the first or last
            // page.
            index.x = Mathf.Clamp(index.x,0,m_Pages.x-1);
            if(index.x != m_Index.x){
                indexChange = true;
            }
            m_Index.x = index.x;
        }
        if(vertical && m_Pages.y > 0){
            index.y = Mathf.RoundToInt( this.normalizedPosition.y / m_PageValue.y );
            index.y = Mathf.Clamp(index.y,0,m_Pages.y-1);
            if(index.y != m_Index.y){
                indexChange = true;
            }
            m_Index.y = index.y;
        }

        if( m_OnIndexChanged != null) {
            if(indexChange) {
                m_OnIndexChanged.Invoke(m_Index);
            }
        }
    }
	public override void OnBeginDrag(PointerEventData eventData){
		base.OnBeginDrag(eventData);
		m_DraggingSnap = true;
	}

	public override void OnEndDrag(PointerEventData eventData){
		base.OnEndDrag(eventData);
        // The index is updated before the target is taken, so the ease heads to the page nearest
        // the release point.
        UpdateIndex();
		m_TargetPosition = SnapPosition;

        // Restarting both timers keeps an automatic page from firing right after release.
        m_PagingTime         = m_AutoPagingTime;
        m_DraggingSnap     = false;
	}

    #endregion //*****method
}
