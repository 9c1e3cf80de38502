/*
 * Reads Unity touch input each frame and answers hit tests against it. The nested cTouchEvent
 * keeps eleven finger slots matched by fingerId. Each slot stores start, current and previous
 * positions after scale and offset are applied, and moves through BEGAN, MOVE and END. The
 * singleton manager's Update runs cTouchEvent.Update first, then derives trigger, press, release
 * and flick results from slot 0 alone. The manager's rect and circle tests use that slot-0
 * position, with rects cut to a settable clip region, while the ...All methods on cTouchEvent test
 * every occupied slot. Trigger, release and flick values are recomputed on every manager Update,
 * so each is true for one frame only.
 */
using UnityEngine;
using System;
using Library.Common;

public class cTouchManager : Library.DesignPattern.cSingleton<cTouchManager>
{

	// タッチ情報
    public class cTouchEvent
    {
        /// <summary>
        /// Fixed slot count; a new finger that arrives while all eleven slots hold a fingerId is
        /// not tracked.
        /// </summary>
        private const int TOUCH_INFO_MAX = 11;

        public enum TOUCH_STATE : int
        {
            TOUCH_NONE = 0,
            TOUCH_BEGAN,
            TOUCH_MOVE,
            TOUCH_END,
        };
        /// <summary>
        /// pos is the current position, posS the position where the finger began, and posB the
        /// position from the previous Update. touch marks a slot that matched a live touch this
        /// frame. rectFlg stays true until slot 0 drifts more than 16 units from its start.
        /// fingerId -1 marks a free slot.
        /// </summary>
        private struct TOUCH_INFO
        {
            public Vector2 pos;
            public Vector2 posS;
            public Vector2 posB;
            public bool    touch;
            public bool rectFlg;
            public TOUCH_STATE state;
            public int tapCount;
            public int fingerId;
        };

        private TOUCH_INFO[] m_TouchInfo = new TOUCH_INFO[TOUCH_INFO_MAX];
        /// <summary>
        /// Number of touches Unity reported on the last Update, including any that found no free
        /// slot.
        /// </summary>
        private int m_iTouchCount;
        private bool m_bTouch;
        private bool m_bMultiTouch;

        /// <summary>
        /// Offset and scale set through setAlign and applied to every stored position.
        /// </summary>
        private int alignX;
        private int alignY;
        private float scaleX;
        private float scaleY;
		
		public cTouchEvent()
		{
			// 初期化
			Initialize();
		}

        public void Initialize()
        {
            m_bTouch = false;
            // Multi-touch is on by default; setMultipleTouchEnabled turns it off.
            m_bMultiTouch = true;
            m_iTouchCount = 0;
            for( int i=0;i<TOUCH_INFO_MAX;i++ )
            {
                m_TouchInfo[i] = new TOUCH_INFO();
                m_TouchInfo[i].state = TOUCH_STATE.TOUCH_NONE;
                // -1 is the free-slot marker that Update and every occupied-slot scan rely on.
                m_TouchInfo[i].fingerId = -1;
            }

            alignX = alignY = 0;
            scaleX = scaleY = 1f;
        }

        /// <summary>
        /// Matches each live Unity touch to a slot, starts new slots for unknown fingers, then ends
        /// one slot whose finger has gone.
        /// </summary>
        public void Update()
        {

            // When the scene controller's frame rate equals HI_SPEED_FPS, the whole sample is
            // skipped and every slot keeps last frame's values.
            if( cSystem.SceneCtrl.GetFrameRate() == telvarenDefine.HI_SPEED_FPS)
            {
                return;
            }

            m_iTouchCount = Input.touches.Length;

            int i;
            // Clearing touch first lets the end loop below find slots whose finger did not appear
            // this frame.
            for (i = 0; i < TOUCH_INFO_MAX; i++) {
                m_TouchInfo[i].touch = false;
            }
            int idx = -1;
            bool bMove = false;
            foreach (Touch touch in Input.touches)
            {
                for (i = 0; i < TOUCH_INFO_MAX; i++)
                {
					// Remembers the first free slot met during the scan, so an unmatched touch is
					// placed in the lowest free slot.
					if (idx == -1 && m_TouchInfo[i].fingerId == -1) {
						idx = i;
                    }
                    if ( m_TouchInfo[i].fingerId != touch.fingerId ) {
                        continue;
                    }

                    // The old position becomes previous before the new one is written, so pos
                    // minus posB is the movement over one frame.
                    m_TouchInfo[i].posB = m_TouchInfo[i].pos;
                    m_TouchInfo[i].pos.x = touch.position.x * scaleX - alignX;
                    m_TouchInfo[i].pos.y = touch.position.y * scaleY - alignY;
                    m_TouchInfo[i].state = TOUCH_STATE.TOUCH_MOVE;
                    m_TouchInfo[i].touch = true;
                    // The drift check runs only for slot 0. Example: start (100,100) and now
                    // (110,113) gives 100+169=269, which is over 256, so rectFlg goes false and
                    // stays false until a new touch begins.
                    if (i == 0) {
                        float sx = (m_TouchInfo[i].pos.x - m_TouchInfo[i].posS.x);
                        float sy = (m_TouchInfo[i].pos.y - m_TouchInfo[i].posS.y);
                        if ( (sx * sx) + (sy * sy) > (16.0f * 16.0f) ) {
                            m_TouchInfo[i].rectFlg = false;
                        }
                    }
					// A match clears the remembered free slot, so a finger already tracked never
					// takes a second slot.
					idx = -1;
                    bMove = true;
                    break;
                }
				// Reached with idx set only when no slot held this fingerId and a free slot
				// exists. The new touch starts with pos equal to posS and posB at zero.
				if (idx >= 0) {
					m_TouchInfo[idx].posS.x	= touch.position.x * scaleX - alignX;
					m_TouchInfo[idx].posS.y	= touch.position.y * scaleY - alignY;
					m_TouchInfo[idx].pos	= m_TouchInfo[idx].posS;
					m_TouchInfo[idx].posB = Vector2.zero;
					m_TouchInfo[idx].state	= TOUCH_STATE.TOUCH_BEGAN;
					m_TouchInfo[idx].touch	= true;
                    m_TouchInfo[idx].rectFlg = true;
					// Stores the live touch count at the moment the finger began.
					m_TouchInfo[idx].tapCount = Input.touchCount;
					m_TouchInfo[idx].fingerId = touch.fingerId;
					bMove = true;
					idx = -1;
				}
                // With multi-touch off, processing stops after the first touch that was matched or
                // placed. Later fingers are neither updated nor given slots, and may then be ended
                // by the loop below.
                if (!m_bMultiTouch && bMove != false)
                    break;
            }
            // Ends a slot that was BEGAN or MOVE but received no touch this frame, and frees its
            // fingerId. The break means only the lowest such slot ends per Update; any others end
            // on following frames. An END slot keeps END until it is reused, cleared, or consumed
            // by hitTouchReleaseRectAll.
            for( i=0;i<TOUCH_INFO_MAX;i++ )
            {
                if (m_TouchInfo[i].touch == true) {
                    continue;
                }
                if (m_TouchInfo[i].state == TOUCH_STATE.TOUCH_NONE) {
                    continue;
                }
                if (m_TouchInfo[i].state == TOUCH_STATE.TOUCH_END) {
                    continue;
                }
                m_TouchInfo[i].posB = m_TouchInfo[i].pos;
                m_TouchInfo[i].state = TOUCH_STATE.TOUCH_END;
                m_TouchInfo[i].touch = false;
                m_TouchInfo[i].fingerId = -1;
                break;
            }
        }
        /// <summary>
        /// Drops every slot back to NONE and frees all fingerIds, but keeps the stored positions.
        /// </summary>
        public void touchesCancelled()
        {
            m_bTouch = false;
            m_iTouchCount = 0;
            for( int i=0;i<TOUCH_INFO_MAX;i++ )
            {
                m_TouchInfo[i].state = TOUCH_STATE.TOUCH_NONE;
                m_TouchInfo[i].touch = false;
                m_TouchInfo[i].fingerId = -1;
            }
        }
        /// <summary>
        /// Resets states only; fingerIds stay, so live fingers go straight to MOVE on the next
        /// Update and never report BEGAN again.
        /// </summary>
        public void clearState()
        {
            for( int i=0;i<TOUCH_INFO_MAX;i++ )
            {
                m_TouchInfo[i].state = TOUCH_STATE.TOUCH_NONE;
            }
        }

        /// <summary>
        /// Also frees all fingerIds and zeroes the count, so every finger still down is treated as
        /// a new touch on the next Update.
        /// </summary>
        public void clearTouch()
        {
            for( int i=0;i<TOUCH_INFO_MAX;i++ )
            {
                m_TouchInfo[i].state = TOUCH_STATE.TOUCH_NONE;
                m_TouchInfo[i].touch = false;
                m_TouchInfo[i].fingerId = -1;
            }
            m_iTouchCount = 0;
        }


        /// <summary>
        /// Affects only positions recorded after the call; values already stored are not rescaled.
        /// </summary>
        public void setAlign(int alignX, int alignY, float scaleX, float scaleY)
        {
            this.alignX = alignX;
            this.alignY = alignY;
            this.scaleX = scaleX;
            this.scaleY = scaleY;
        }

        /*--------------------------------------------------------------*/
        //-- タッチ関連
        public bool keyRect(Rect rect)
        {
            // Tests only slot 0's current position. Left and bottom edges are inclusive, right and
            // top exclusive. A free slot 0 still holds its last position.
            TOUCH_INFO info = m_TouchInfo[0];
            float x = info.pos.x;
            float y = info.pos.y;
            if (rect.x <= x && rect.y <= y && rect.x + rect.width > x && rect.y + rect.height > y) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For BEGAN or MOVE, only the current position must be inside. For END, the start position
        /// must be inside as well, so a drag that began outside and ended inside returns NONE.
        /// </summary>
        public TOUCH_STATE keyRectState(Rect rect, bool disp)
        {
            TOUCH_INFO info = m_TouchInfo[0];
            float x = info.pos.x;
            float y = info.pos.y;
            if (rect.x <= x && rect.y <= y && rect.x + rect.width > x && rect.y + rect.height > y) {
				if (info.state != TOUCH_STATE.TOUCH_END) {
					return info.state;
				}
				x = info.posS.x;
				y = info.posS.y;
				if (rect.x <= x && rect.y <= y && rect.x + rect.width > x && rect.y + rect.height > y) {
					return info.state;
				}
            }
            return TOUCH_STATE.TOUCH_NONE;
        }

        /// <summary>
        /// Returns true if any occupied slot's current position lies in the rect; free and ended
        /// slots are skipped by the fingerId check.
        /// </summary>
        public bool keyRectAll(Rect rect)
        {
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                TOUCH_INFO info = m_TouchInfo[i];
                if (info.fingerId == -1) {
                    continue;
                }
                float x = info.pos.x;
                float y = info.pos.y;
                if (rect.x <= x && rect.y <= y && rect.x + rect.width > x && rect.y + rect.height > y)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Like the overload above, and also writes the lowest matching slot index to idx. idx is
        /// left unchanged on a miss.
        /// </summary>
        public bool keyRectAll(Rect rect, ref int idx)
        {
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                TOUCH_INFO info = m_TouchInfo[i];
                if (info.fingerId == -1) {
                    continue;
                }
                float x = info.pos.x;
                float y = info.pos.y;
                if (rect.x <= x && rect.y <= y && rect.x + rect.width > x && rect.y + rect.height > y)
                {
                    idx = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// idx is overwritten by every occupied slot inside the rect, whatever its state, while
        /// true is returned only at the first slot in BEGAN. On false, idx can still hold the last
        /// slot that was inside.
        /// </summary>
        public bool keyRectAllBegan(Rect rect, ref int idx)
        {
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                TOUCH_INFO info = m_TouchInfo[i];
                if (info.fingerId == -1) {
                    continue;
                }
                float x = info.pos.x;
                float y = info.pos.y;
                if (rect.x <= x && rect.y <= y && rect.x + rect.width > x && rect.y + rect.height > y)
                {
                    idx = i;
                    if (TOUCH_STATE.TOUCH_BEGAN == info.state) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Circle test: rect.x and rect.y are the centre, width is the radius, and height is
        /// ignored. The boundary counts as a hit: centre (0,0), r 10 and touch (6,8) give 36+64=100
        /// ≤ 100.
        /// </summary>
        public bool keyCircleAll(Rect rect)
        {
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                TOUCH_INFO info = m_TouchInfo[i];
                if (info.fingerId == -1) {
                    continue;
                }
                float x = rect.x - info.pos.x;
                float y = rect.y - info.pos.y;
                float r = rect.width;
                if (x * x + y * y <= r * r )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same circle test; idx receives the lowest hitting slot and is unchanged on a miss.
        /// </summary>
        public bool keyCircleAll(Rect rect, ref int idx)
        {
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                TOUCH_INFO info = m_TouchInfo[i];
                if (info.fingerId == -1) {
                    continue;
                }
                float x = rect.x - info.pos.x;
                float y = rect.y - info.pos.y;
                float r = rect.width;
                if (x * x + y * y <= r * r)
                {
                    idx = i;
                    return true;
                }
            }
            return false;
        }

        //-- 一番近いタッチを返す タッチが無い場合は-1
        public int keyCircleAll(Rect rect, float posx, float posy)
        {
            // Among occupied slots inside the circle, picks the one with the smallest squared
            // distance to (posx,posy). The strict comparison keeps the lower slot on a tie, and -1
            // remains when none hit.
            TOUCH_INFO info;
            float x, y, r;
            float dist = -1f;
            int ret = -1;
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                info = m_TouchInfo[i];
                if (info.fingerId == -1) {
                    continue;
                }
                x = rect.x - info.pos.x;
                y = rect.y - info.pos.y;
                r = rect.width;
                if (x * x + y * y <= r * r)
                {
                    x = posx - info.pos.x;
                    y = posy - info.pos.y;
                    float d = x*x + y*y;
                    if( dist < 0f || dist > d )
                    {
                        dist = d;
                        ret = i;
                    }
                }
            }
            if( dist < 0f )
            {
                return -1;
            }
            return ret;
        }

        /// <summary>
        /// Returns the position of the occupied slot nearest to point. The point is returned
        /// unchanged when the last count is eleven or more, and (0,0) is returned when no slot is
        /// occupied.
        /// </summary>
        public Vector2 getKeyPos(Vector2 point)
        {
            TOUCH_INFO info;
            float dist = -1f;
            float dist2 = 0f;
            float x = 0;
            float y = 0;
            float rx = 0;
            float ry = 0;

            if (m_iTouchCount < 0 || m_iTouchCount >= TOUCH_INFO_MAX)
            {
                return point;
            }

            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                info = m_TouchInfo[i];
                if (info.fingerId == -1) {
                    continue;
                }
                x = info.pos.x;
                y = info.pos.y;
                if (dist < 0f)
                {
                    dist = Mathf.Sqrt((x - point.x) * (x - point.x) + (y - point.y) * (y - point.y));
                    rx = x;
                    ry = y;
                }
                else
                {
                    dist2 = Mathf.Sqrt((x - point.x) * (x - point.x) + (y - point.y) * (y - point.y));
                    if (dist > dist2)
                    {
                        dist = dist2;
                        rx = x;
                        ry = y;
                    }
                }
            }
            return new Vector2(rx, ry);
        }

        /// <summary>
        /// Unlike keyRectState, only the start position of slot 0 is tested, so a drag that began
        /// inside keeps reporting its state wherever it moves.
        /// </summary>
        public TOUCH_STATE keyRectStateEx(Rect rect, bool disp)
        {
            TOUCH_INFO info = m_TouchInfo[0];
            float x = info.posS.x;
            float y = info.posS.y;
            if (rect.x <= x && rect.y <= y && rect.x + rect.width > x && rect.y + rect.height > y)
            {
                return info.state;
            }
            return TOUCH_STATE.TOUCH_NONE;
        }



        /// <summary>
        /// No range check on index here or in the getters below; index must be from 0 to 10.
        /// </summary>
        public Vector2 getPos(int index)
        {
            return m_TouchInfo[index].pos;
        }
        public float getPosX(int index) {
            return m_TouchInfo[index].pos.x;
        }
        public float getPosY(int index) {
            return m_TouchInfo[index].pos.y;
        }


        public float getStartPosX(int index) {
            return m_TouchInfo[index].posS.x;
        }
        public float getStartPosY(int index) {
            return m_TouchInfo[index].posS.y;
        }


        public float getPrevPosX(int index) {
            return m_TouchInfo[index].posB.x;
        }
        public float getPrevPosY(int index) {
            return m_TouchInfo[index].posB.y;
        }

        /// <summary>
        /// One-frame movement pos minus posB, returned only in MOVE. Each axis whose size is below
        /// adj is zeroed: adj 2 and delta (1.5,-3) give (0,-3).
        /// </summary>
        public Vector2 getTouchScroll(int index, float adj, bool disp)
        {
            TOUCH_INFO info = m_TouchInfo[index];
            Vector2 pos = new Vector2(0,0);
            if (info.state != TOUCH_STATE.TOUCH_MOVE)
            {
                return pos;
            }
            float x = info.pos.x;
            float y = info.pos.y;
            float rx = info.posB.x;
            float ry = info.posB.y;
            pos.x = x - rx;
            pos.y = y - ry;
            if (pos.x < adj && pos.x > -adj)
            {
                pos.x = 0;
            }
            if (pos.y < adj && pos.y > -adj)
            {
                pos.y = 0;
            }
            return pos;
        }


        /// <summary>
        /// Slot 0's one-frame movement, returned only when the drag started inside rect. It is zero
        /// when not in MOVE, or when disp2 is true and disp1 false.
        /// </summary>
        public Vector2 keyRectScroll(Rect rect, bool disp1, bool disp2)
        {
            TOUCH_INFO info = m_TouchInfo[0];
            Vector2 pos = new Vector2(0,0);
            if (info.state != TOUCH_STATE.TOUCH_MOVE)
            {
                return pos;
            }
            float x = info.posS.x;
            float y = info.posS.y;
            if (!(rect.x <= x && rect.y <= y && rect.x + rect.width > x && rect.y + rect.height > y))
            {
                return pos;
            }
            x = info.pos.x;
            y = info.pos.y;
            float rx = info.posB.x;
            float ry = info.posB.y;
            if (!disp2 || disp1)
            {
                pos.x = x - rx;
                pos.y = y - ry;
            }
            return pos;
        }

        public TOUCH_STATE getTouchState()
        {
            return m_TouchInfo[0].state;
        }

        /// <summary>
        /// Out-of-range indexes read as NONE instead of throwing.
        /// </summary>
        public TOUCH_STATE getTouchState(int index)
        {
            if (index < 0 || index >= TOUCH_INFO_MAX)
            {
                return TOUCH_STATE.TOUCH_NONE;
            }
            return m_TouchInfo[index].state;
        }

        public int getTouchCount()
        {
            return m_iTouchCount;
        }

        public bool isTouch()
        {
            return m_bTouch;
        }
        public bool isTouch(int index)
        {
            return m_TouchInfo[index].touch;
        }
        public bool isRectFlg(int index) {
            return m_TouchInfo[index].rectFlg;
        }

        public void setMultipleTouchEnabled(bool multiTouch)
        {
            m_bMultiTouch = multiTouch;
        }

        public bool isMultiTouch()
        {
            return m_bMultiTouch;
        }

        /// <summary>
        /// Returns the lowest slot in BEGAN whose current position is inside the x, y, w, h box, or
        /// -1.
        /// </summary>
        public int hitTouchTrgRectAll(float x, float y, float w, float h)
        {
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                TOUCH_INFO info = m_TouchInfo[i];
                if (info.fingerId == -1 || info.state != TOUCH_STATE.TOUCH_BEGAN)
                {
                    continue;
                }
                float tx = info.pos.x;
                float ty = info.pos.y;
                if (x <= tx && y <= ty && x + w > tx && y + h > ty)
                {
                    info.state = TOUCH_STATE.TOUCH_MOVE;
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same BEGAN-only scan as above, taking a Rect.
        /// </summary>
        public int hitTouchTrgRectAll(Rect rect)
        {
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                TOUCH_INFO info = m_TouchInfo[i];
                if (info.fingerId == -1 || info.state != TOUCH_STATE.TOUCH_BEGAN)
                {
                    continue;
                }
                float x = info.pos.x;
                float y = info.pos.y;
                if (rect.x <= x && rect.y <= y && rect.x + rect.width > x && rect.y + rect.height > y)
                {
                    info.state = TOUCH_STATE.TOUCH_MOVE;
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Any slot in BEGAN or MOVE counts as pressed; returns the lowest one inside the box or
        /// -1.
        /// </summary>
        public int hitTouchPressRectAll(float x, float y, float w, float h)
        {
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                TOUCH_INFO info = m_TouchInfo[i];
                if (info.fingerId == -1 || info.state == TOUCH_STATE.TOUCH_END || info.state == TOUCH_STATE.TOUCH_NONE) {
                    continue;
                }
                float tx = info.pos.x;
                float ty = info.pos.y;
                if (x <= tx && y <= ty && x + w > tx && y + h > ty)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// END slots already have fingerId -1, so only state is checked. The hit slot is set to
        /// NONE in the array, so each release is reported to one caller, once.
        /// </summary>
        public int hitTouchReleaseRectAll(float x, float y, float w, float h)
        {
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                TOUCH_INFO info = m_TouchInfo[i];
                if (info.state != TOUCH_STATE.TOUCH_END)
                {
                    continue;
                }
                float tx = info.pos.x;
                float ty = info.pos.y;
                if (x <= tx && y <= ty && x + w > tx && y + h > ty)
                {
                    m_TouchInfo[i].state = TOUCH_STATE.TOUCH_NONE;
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Like hitTouchPressRectAll, but tests where the finger began, not where it is now.
        /// </summary>
        public int hitTouchRectStartAll(float x, float y, float w, float h)
        {
            for (int i = 0; i < TOUCH_INFO_MAX; i++)
            {
                TOUCH_INFO info = m_TouchInfo[i];
                if (info.fingerId == -1 || info.state == TOUCH_STATE.TOUCH_END || info.state == TOUCH_STATE.TOUCH_NONE) {
                    continue;
                }
                float tx = info.posS.x;
                float ty = info.posS.y;
                if (x <= tx && y <= ty && x + w > tx && y + h > ty)
                {
                    return i;
                }
            }
            return -1;
        }
    }
    // タッチ情報ここまで

	// 各デバイス依存のタッチ情報
	private cTouchEvent touchEvent = new cTouchEvent();

	/// <summary>
	/// Gives callers the per-finger slot table for multi-touch queries.
	/// </summary>
	public cTouchEvent pTouchEvent
	{
		get{ return touchEvent; }
	}

    private float m_ClipX;
    private float m_ClipY;
    private float m_ClipW;
    private float m_ClipH;

    /// <summary>
    /// alignX and alignY are only forwarded to the slot table. scalX and scalY further multiply
    /// slot 0's position each Update and stay at 1 unless setScal is called.
    /// </summary>
    private int alignX;
    private int alignY;
    private float scalX;
    private float scalY;

    /// <summary>
    /// Edge flags rebuilt each Update from slot 0's touch flag: trigger on the first pressed frame,
    /// release on the first unpressed frame.
    /// </summary>
    private bool			touchTrigger;	// タッチしたか
    private bool			touchPress;		// タッチしてるか
    private bool			touchPressOld;	// タッチしてるか 旧
    private bool			touchRelease;	// タッチ終了したか
    private float			touchNowX;		// タッチ位置
    private float			touchNowY;		//
    private float			touchOldX;		// タッチ位置 旧
    private float			touchOldY;		//
    private float			touchStartX;	// タッチ開始位置
    private float			touchStartY;	//

    /// <summary>
    /// Horizontal bits sit in the low nibble and vertical bits in the high nibble, so one release
    /// can report a diagonal such as RIGHT|UP.
    /// </summary>
    [Flags]
    public enum eFlickType : byte
    {
        NONE    = 0,
        LEFT    = 0x1,
        RIGHT   = 0x2,
        UP      = 0x10,
        DOWN    = 0x20,
    }
    private eFlickType		flickFlg;	// フリック

    /// <summary>
    /// A release counts as a flick only within FLICK_TIME seconds of the press, and only on an axis
    /// that moved more than FLICK_LENGTH units.
    /// </summary>
    private const int       FLICK_LENGTH = 20;  // フリックの移動量
    private const float     FLICK_TIME   = 0.2f;// 入力からフリックの上限時間
    private float           flickStartTime;     // 開始時間（フリック判定用）

    public cTouchManager()
	{
		
	}

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        // Start applies the default offset 0 and scale 1 and clears all state.
        base.Start();

        // タッチ処理の初期化
        Initialize(0, 0, 1f, 1f);
    }

    /// <summary>
    /// 端末による座標のズレを補正する為に、充分な情報をここで設定する
    /// alignY, scalYはタッチ座標とY方向の間隔や方向を調整する
    /// （実機で1度試してからそのまま変更しないよう推奨）
    /// </summary>
    /// <param name="alignX"></param>
    /// <param name="alignY"></param>
    /// <param name="scalX"></param>
    /// <param name="scalY"></param>
    public void Initialize(int alignX = 0, int alignY = 0, float scalX = 1f, float scalY = 1f)
    {
        // align goes to the slot table. scalX and scalY are given to the slot table while the
        // manager's own multiplier is set to 1; setScal changes that multiplier later.
        this.alignX = alignX;
        this.alignY = alignY;

        // 各デバイス依存のタッチ情報にも設定を流す
        this.scalX = 1f;
        this.scalY = 1f;
        touchEvent.setAlign(this.alignX, this.alignY, scalX, scalY);

        // 初期化
        clear();
    }

    //-- キー入力更新
    protected override void Update()
    {

        // Skipped under the same frame-rate condition as cTouchEvent.Update, so edge flags from
        // the last processed frame remain readable.
        if( cSystem.SceneCtrl.GetFrameRate() == telvarenDefine.HI_SPEED_FPS)
        {
            return;
        }

        base.Update();

        // The slot table must be refreshed before slot 0 is read below, or this frame would see
        // last frame's positions.
        if( touchEvent == null )
        {
            return;
        }
        // 各デバイス依存のタッチ情報を取得する
        touchEvent.Update();

        // 前回値を保存
        touchOldX = touchNowX;
        touchOldY = touchNowY;

        // 値を取得
        touchNowX = touchEvent.getPosX(0) * scalX;
        touchNowY = touchEvent.getPosY(0) * scalY;

        touchTrigger = false;
        touchRelease = false;

        // Only slot 0 drives the manager, so a second finger never triggers these flags while slot
        // 0 is held.
        touchPress = touchEvent.isTouch(0);

        // Cleared every frame, so a flick is visible only on its release frame.
        flickFlg = eFlickType.NONE;


        // タッチトリガ
        if( !touchPressOld && touchPress )
        {
            // 開始位置 更新
            touchStartX = touchNowX;
            touchStartY = touchNowY;
            // Setting old equal to now on the trigger frame keeps getTouchMove false for the first
            // frame of a touch.
            touchOldX = touchNowX;
            touchOldY = touchNowY;
            touchTrigger = true;

            flickStartTime = Time.time;
        }

        // タッチリリース
        if( touchPressOld && !touchPress )
        {
            touchRelease = true;

            // On release, the position falls back to last frame's value, which is the last
            // position seen while pressed.
            touchNowX = touchOldX;
            touchNowY = touchOldY;

            // 一定時間内に規定以上の操作が入ってればフリックと判定
            if( Time.time - flickStartTime < FLICK_TIME )
            {
                if( Mathf.Abs(touchNowX - touchStartX) > FLICK_LENGTH )
                {
                    if( touchNowX > touchStartX )
                    {
                        flickFlg |= eFlickType.RIGHT;
                    }
                    if( touchNowX < touchStartX )
                    {
                        flickFlg |= eFlickType.LEFT;
                    }
                }
                if( Mathf.Abs(touchNowY - touchStartY) > FLICK_LENGTH )
                {
                    if( touchNowY > touchStartY )
                    {
                        flickFlg |= eFlickType.UP;
                    }
                    if( touchNowY < touchStartY )
                    {
                        flickFlg |= eFlickType.DOWN;
                    }
                }
            }
        }

        // 前回値を残す
        touchPressOld = touchPress;

    }

    //-- 初期化
    public void clear()
    {
        // Resets the manager's edge and position state and the clip, and frees every slot in the
        // table.
        touchTrigger = false;
        touchPress = false;
        touchPressOld = false;
        touchRelease = false;
        touchNowX = 0f;
        touchNowY = 0f;
        touchOldX = 0f;
        touchOldY = 0f;
        touchStartX = 0f;
        touchStartY = 0f;

        flickFlg = eFlickType.NONE;
        flickStartTime = 0.0f;

        clearClip();

        // 各デバイス依存のタッチ情報も初期化する
        touchEvent.clearTouch();
    }

    /// <summary>
    /// Only affects slot-0 positions read on later Updates; stored values are not rescaled.
    /// </summary>
    public void setScal(float scalX, float scalY)
    {
        this.scalX = scalX;
        this.scalY = scalY;
    }

    //-- マルチタッチ可能フラグをセット
    public void setMultipleTouchEnabled(bool multiTouch)
    {
        touchEvent.setMultipleTouchEnabled(multiTouch);
    }

    //-- タッチしたか
    public bool getTouchTrg()
    {
        return touchTrigger;
    }

    public bool getTouchPress()
    {
        return touchPress;
    }

    // タッチ座標からの移動量
    public bool getTouchMove()
    {
        // Moving means the position changed by more than one unit since last frame while pressed.
        if (!touchPress)
            return false;

        return ((getTouchOld() - getTouch()).magnitude > 1.0f);
    }

    //-- タッチが終了したか
    public bool getTouchRelease()
    {
        return touchRelease;
    }

    //-- タッチ位置取得(X,Y個別!)
    // タッチ開始座標
    public float getTouchStartX()
    {
        return touchStartX;
    }
    public float getTouchStartY()
    {
        return touchStartY;
    }
    public Vector2 getTouchStart()
    {
        return new Vector2(touchStartX, touchStartY);
    }


    // 直前処理中のタッチ座標
    public float getTouchOldX()
    {
        return touchOldX;
    }
    public float getTouchOldY()
    {
        return touchOldY;
    }
    public Vector2 getTouchOld()
    {
        return new Vector2(touchOldX, touchOldY);
    }


    // 現在のタッチ座標
    public float getTouchX()
    {
        return touchNowX;
    }
    public float getTouchY()
    {
        return touchNowY;
    }
    public Vector2 getTouch()
    {
        return new Vector2(touchNowX, touchNowY);
    }


    //-- フリック
    public eFlickType getFlickFlg()
    {
        return flickFlg;
    }


    /*--------------------------------------------------------------*/
    //-- タッチ関連

    public void setClip(int x, int y, int w, int h)
    {
        // Rect hit tests only count the part of a rect that overlaps this region.
        m_ClipX = x;
        m_ClipY = y;
        m_ClipW = w;
        m_ClipH = h;
    }

    /// <summary>
    /// Resets the clip region to the origin with width 1080 and height 1920.
    /// </summary>
    public void clearClip()
    {
        m_ClipX = 0;
        m_ClipY = 0;
        m_ClipW = 1080;
        m_ClipH = 1920;
    }
	
	//---------------------------------------------
	// 矩形系

	public bool hitTouchRect(int x, int y, int w, int h)
	{
		// Intersects the rect with the clip region, then tests the touch with inclusive left and
		// bottom edges. Example: clip 0 to 1080 and rect x -50 with w 100 give the range 0 to 50
		// for x.
		float cx = Mathf.Max(m_ClipX, x);
		float cy = Mathf.Max(m_ClipY, y);
		float cw = Mathf.Min(m_ClipX + m_ClipW, x + w);
		float ch = Mathf.Min(m_ClipY + m_ClipH, y + h);

		if(	cx <= touchNowX &&
			cy <= touchNowY &&
			cw > touchNowX &&
			ch > touchNowY )
		{
			return true;
		}
		return false;
	}

	public bool hitTouchRect(Rect aRect)
	{
		float cx = Mathf.Max(m_ClipX, aRect.x);
		float cy = Mathf.Max(m_ClipY, aRect.y);
		float cw = Mathf.Min(m_ClipX + m_ClipW, aRect.x + aRect.width);
		float ch = Mathf.Min(m_ClipY + m_ClipH, aRect.y + aRect.height);

		if(	cx <= touchNowX &&
			cy <= touchNowY &&
			cw > touchNowX &&
			ch > touchNowY )
		{
			return true;
		}
		return false;
	}

	public bool hitTouchTrgRect(int x, int y, int w, int h)
	{
		// Hit only on the frame the press began.
		if (!touchTrigger)
		{
			return false;
		}
		return hitTouchRect(x, y, w, h);
	}

	public bool hitTouchTrgRect(Rect aRect)
	{
		if (!touchTrigger)
		{
			return false;
		}
		return hitTouchRect(aRect);
	}

	public bool hitTouchPressRect(int x, int y, int w, int h)
	{
		if (!touchPress)
		{
			return false;
		}
		return hitTouchRect(x, y, w, h);
	}
		
	public bool hitTouchPressRect(Rect aRect)
	{
		if (!touchPress)
		{
			return false;
		}
		return hitTouchRect(aRect);
	}

	public Vector2 hitTouchPressRectPos(int x, int y, int w, int h)
	{
		if (!touchPress)
		{
			// (-1,-1) marks no press or a miss.
			return new Vector2(-1.0f, -1.0f);
		}
		if( hitTouchRect(x, y, w, h) )
		{
			return new Vector2(touchNowX, touchNowY);
		}
		return new Vector2(-1.0f, -1.0f);
	}
		
	public Vector2 hitTouchPressRectPos(Rect aRect)
	{
		if (!touchPress)
		{
			return new Vector2(-1.0f, -1.0f);
		}
		if( hitTouchRect(aRect) )
		{
			return new Vector2(touchNowX, touchNowY);
		}
		return new Vector2(-1.0f, -1.0f);
	}
	
	public bool hitTouchReleaseRect(int x, int y, int w, int h)
	{
		// Requires that slot 0 never drifted more than 16 units from its start, so a drag released
		// over a button is not counted. The Simple variants below skip this check.
		if (!touchRelease || !touchEvent.isRectFlg(0))
		{
			return false;
		}
		return hitTouchRect(x, y, w, h);
	}

	public bool hitTouchReleaseRect(Rect aRect)
	{
		if (!touchRelease || !touchEvent.isRectFlg(0))
		{
			return false;
		}
		return hitTouchRect(aRect);
	}

	public bool hitTouchReleaseRectSimple(int x, int y, int w, int h)
	{
		if (!touchRelease)
		{
			return false;
		}
		return hitTouchRect(x, y, w, h);
	}

	public bool hitTouchReleaseRectSimple(Rect aRect)
	{
		if (!touchRelease)
		{
			return false;
		}
		return hitTouchRect(aRect);
	}

   //-- 円と点
    public bool hitTouchRectCircle(float x, float y, float r)
    {
        // Packs the circle into a Rect: x and y are the centre, width is the radius, height is
        // unused. Circle tests are not limited by the clip region.
        return hitTouchRectCircle( new Rect(x,y,r,0f) );
    }

    public bool hitTouchRectCircle(Rect aRect)
    {
        // Compared as squared distances, so no square root is needed and the boundary counts as a
        // hit.
        float x = aRect.x - touchNowX;
        float y = aRect.y - touchNowY;
        float r = aRect.width;
        if (x * x + y * y <= r * r)
        {
            return true;
        }
        return false;
    }

    public bool hitTouchPressRectCircle(float x, float y, float r)
    {
        if (!touchPress)
            return false;

        return hitTouchRectCircle(x,y,r);
    }

    public bool hitTouchPressRectCircle(Rect aRect)
    {
        if (!touchPress)
            return false;
        
        return hitTouchRectCircle(aRect);
    }

    public Vector2 hitTouchPressRectCirclePos(float x, float y, float r)
    {
        if (!touchPress)
            return new Vector2(-1f, -1f);

        if( hitTouchRectCircle(x,y,r) )
            return new Vector2(touchNowX, touchNowY);

        return new Vector2(-1f, -1f);
    }

    /// <summary>
    /// Same as hitTouchPressRectCirclePos, taking the circle packed in a Rect.
    /// </summary>
    public Vector2 hitTouchPressRecCircletPos(Rect aRect)
    {
        if (!touchPress)
            return new Vector2(-1f, -1f);

        if( hitTouchRectCircle(aRect) )
            return new Vector2(touchNowX,touchNowY);

        return new Vector2(-1f,-1f);
    }
	
    public bool hitTouchReleaseRectCircle (float x, float y, float r)
    {
        // Same drift rule as hitTouchReleaseRect, applied to a circle.
        if( !touchRelease || !touchEvent.isRectFlg(0) )
            return false;

        return hitTouchRectCircle(x,y,r);
    }

	public bool hitTouchReleaseRectCircle(Rect aRect)
	{
        if( !touchRelease || !touchEvent.isRectFlg(0) )
            return false;

        return hitTouchRectCircle(aRect);
    }

    public bool hitTouchReleaseRectCircleSimple(float x, float y, float r)
    {
        if (!touchRelease) 
            return false;

        return hitTouchRectCircle(x, y, r);
    }

    public bool hitTouchReleaseRectCircleSimple(Rect aRect)
    {
        if (!touchRelease) 
            return false;

        return hitTouchRectCircle(aRect);
    }




    //─────────────────────────────────────────
    // ＵＩシステムからタッチ用のＲｅｃｔを変換し出力する
    //
    // aRect アンカーレイアウト用Rect(左下原点)
    // 戻り値 タッチ用のRect(左下原点)
    //─────────────────────────────────────────
    public Rect ConvertRectTransform(RectTransform aRect)
    {
        // Position is scaled by the target aspect, and size times pivot is subtracted from
        // it. For a 200-wide element with pivot 0.5, 100 is subtracted.
        Vector2 v = cSystem.GetTargetAspect();

        float x, y, width, height;
        // Uses the transform's position and not anchoredPosition; sizeDelta serves as the full
        // size, so an element whose size depends on stretched anchors may convert to a different
        // box.
        x = aRect.position.x * v.x - (aRect.sizeDelta.x * aRect.pivot.x);
        y = aRect.position.y * v.y - (aRect.sizeDelta.y * aRect.pivot.y);
        width  = aRect.sizeDelta.x;
        height = aRect.sizeDelta.y;

        return new Rect(x, y, width, height);
    }

    //─────────────────────────────────────────
    // UISystemの座標で矩形タッチ判定します
    //
    // aRect アンカーレイアウト用Rect(左下原点)
    //─────────────────────────────────────────
	public bool hitTouchRect(RectTransform aRect)
	{
		// Each RectTransform overload converts first, then applies the same trigger, press or
		// release rules as its Rect overload.
		return hitTouchRect( ConvertRectTransform( aRect ) );
	}

	public bool hitTouchTrgRect(RectTransform aRect)
	{
		return hitTouchTrgRect( ConvertRectTransform( aRect ) );
	}
		
	public bool hitTouchPressRect(RectTransform aRect)
	{
		return hitTouchPressRect( ConvertRectTransform( aRect ) );
	}

	public Vector2 hitTouchPressRectPos(RectTransform aRect)
	{
		return hitTouchPressRectPos( ConvertRectTransform( aRect ) );
	}

	public bool hitTouchReleaseRect(RectTransform aRect)
	{
		return hitTouchReleaseRect( ConvertRectTransform( aRect ) );
	}
	
	public bool hitTouchReleaseRectSimple(RectTransform aRect)
	{
		return hitTouchReleaseRectSimple( ConvertRectTransform( aRect ) );
	}

} // cTouchManager
