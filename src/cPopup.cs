/*
 * Drives a dialog popup made of a caption, a multi-line body, two buttons and a list of extra
 * behaviours, each part wrapped in an info object that owns a scene GameObject. Open sizes the
 * frame from the body's line count, or from a manual height, and then switches the FSM to the
 * state named by PopType. Close switches the FSM to "TRANSITION". The public callbacks OnOpen,
 * OnOpend, OnClose and OnClosed fire the per-phase UnityEvents held in m_ActionEvent and then
 * clear them, so each registration fires once. Awake must run first, because it builds that
 * dictionary and wires the default button handlers that record which button was clicked for
 * OnClosed.
 */
using System.Collections.Generic;
using Library.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Shadow = UnityEngine.UI.Shadow;

/// <summary>
/// 팝업 컴포넌트 클래스.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Common/cPopup")]
public class cPopup : cActor
{
    /// <summary>
    /// 고유 리스트 클래스.
    /// </summary>
    [System.Serializable]
    private sealed class cUniqueList : cReorderableList<Behaviour> { }

    /// <summary>
    /// 정보 클래스.
    /// </summary>
    [System.Serializable]
    private abstract class cInfoBase
    {
        /// <summary>
        /// Scene object this info controls. Every lookup below returns null while it is unassigned,
        /// so callers must null-check the results.
        /// </summary>
        [SerializeField, DisappearAttachedField]
        private GameObject m_Data;       // 데이터

        [SerializeField]
        private bool m_Enabled = true;   // 활성화 여부

        // -----------------------------------------------
        // 활성화 여부 설정 프로퍼티
        // -----------------------------------------------
        public bool Enabled
        {
            // Setting the value applies it at once by re-running SwitchEnabled. There is no
            // getter, so the state is read only inside this class.
            set
            {
                m_Enabled = value;

                this.SwitchEnabled();
            }
        }

        /// <summary>
        /// 컴포넌트 반환 함수.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            return m_Data ? m_Data.GetComponent<T>() : null;
        }

        /// <summary>
        /// 자식 포함 컴포넌트 반환 함수.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            return m_Data ? m_Data.GetComponentInChildren<T>() : null;
        }

        /// <summary>
        /// 자식 포함 컴포넌트 배열 반환 함수.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return m_Data ? m_Data.GetComponentsInChildren<T>() : null;
        }

        /// <summary>
        /// 컴포넌트 추가 함수.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return m_Data ? m_Data.AddComponent<T>() : null;
        }

        /// <summary>
        /// 활성화 여부 전환 함수.
        /// </summary>
        public void SwitchEnabled()
        {
            // Shows or hides the whole data object to match m_Enabled. cPopup.OnValidate also
            // calls this, so inspector edits take effect.
            m_Data.SafeSetActivate(m_Enabled);
        }

        /// <summary>
        /// 데이터 갱신 시 호출되는 함수.
        /// </summary>
        public abstract void OnValidate();
    }

    /// <summary>
    /// 한줄 정보 클래스.
    /// </summary>
    [System.Serializable]
    private class cSinglelineInfo : cInfoBase
    {
        [SerializeField]
        private string m_Text = string.Empty;   // 텍스트

        // -------------------------------------------
        // 텍스트 반환 프로퍼티
        // -------------------------------------------
        public string Text { get { return m_Text; } }

        /// <summary>
        /// 텍스트 설정 함수.
        /// </summary>
        public virtual void SetText(string text)
        {
            m_Text = text;

            // The text is stored before OnValidate runs, so the new value is what gets pushed to
            // the components. Through virtual dispatch, a cButtonInfo runs its own override here
            // and writes to cButton children instead of cText.
            this.OnValidate();
        }

        /// <summary>
        /// 데이터 갱신 시 호출되는 함수.
        /// </summary>
        public override void OnValidate()
        {
            // A null array, which means there is no data object, and destroyed entries are both
            // skipped below.
            cText[] objs = this.GetComponentsInChildren<cText>();

            if (objs != null)
            {
                foreach (var obj in objs)
                {
                    if (obj)
                    {
                        obj.SetMessage(m_Text);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 여러줄 정보 클래스.
    /// </summary>
    [System.Serializable]
    private sealed class cMultilineInfo : cInfoBase
    {
        [SerializeField]
        [Multiline]
        private string m_Text = string.Empty;   // 텍스트

        // -------------------------------------------
        // 텍스트 반환 프로퍼티
        // -------------------------------------------
        public string Text { get { return m_Text; } }

        /// <summary>
        /// 텍스트 설정 함수.
        /// </summary>
        public void SetText(string text)
        {
            m_Text = text;

            this.OnValidate();
        }

        /// <summary>
        /// 데이터 갱신 시 호출되는 함수.
        /// </summary>
        public override void OnValidate()
        {
            // Same propagation as the single-line version, applied to the [Multiline] body text.
            cText[] objs = this.GetComponentsInChildren<cText>();

            if (objs != null)
            {
                foreach (var obj in objs)
                {
                    if (obj)
                    {
                        obj.SetMessage(m_Text);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 버튼 정보 클래스.
    /// </summary>
    [System.Serializable]
    private sealed class cButtonInfo : cSinglelineInfo
    {
        [SerializeField]
        private UnityEvent m_OnClick;   // 클릭 이벤트

        /// <summary>
        /// Not serialized; the Button property fills it on first use.
        /// </summary>
        private cButton m_Button;       // 버튼

        // -------------------------------------------
        // 클릭 이벤트 반환 프로퍼티
        // -------------------------------------------
        public UnityEvent OnClick { get { return m_OnClick; } }

        // -------------------------------------------
        // 버튼 반환 프로퍼티
        // -------------------------------------------
        public cButton Button
        {
            get
            {
                // Unity's overloaded bool test treats a destroyed button as missing, so the cache
                // is refilled before first use and after the component is destroyed.
                if (!m_Button) m_Button = this.GetComponent<cButton>();

                return m_Button;
            }
        }

        /// <summary>
        /// 데이터 갱신 시 호출되는 함수.
        /// </summary>
        public override void OnValidate()
        {
            // Replaces the cText propagation: the stored Text goes to each cButton's SetText
            // instead, so SetMessage with Left or Right relabels the buttons.
            cButton[] objs = this.GetComponentsInChildren<cButton>();

            if (objs != null)
            {
                foreach (var obj in objs)
                {
                    if (obj)
                    {
                        obj.SetText(this.Text);
                    }
                }
            }
        }
    }

    /// <summary>
    /// These are bit flags, so one call can target several parts. For example, Caption | Body makes
    /// SetMessage write both the caption and the body.
    /// </summary>
    [System.Flags]
    public enum eAccessType
    {
        Caption = (1 << 0), // 제목
        Body    = (1 << 1), // 몸체
        Left    = (1 << 2), // 좌측
        Right   = (1 << 3), // 우측
    }

    // 버튼 타입 열거체
    [System.Flags]
    public enum eButtonType
    {
        Left  = (1 << 0),   // 좌측
        Right = (1 << 1),   // 우측
    }

    /// <summary>
    /// The flag values also key m_ActionEvent, so a combined value addresses several events at once
    /// through GetActionEvent.
    /// </summary>
    [System.Flags]
    public enum eActionEventType
    {
        Open    = (1 << 0), // 열기
        Opened  = (1 << 1), // 열림
        Close   = (1 << 2), // 닫기
        Closed  = (1 << 3), // 닫힘
    }

    /// <summary>
    /// 팝업창 타입 열색체.
    /// </summary>
    public enum ePopType
    {
        /// <summary>
        /// 슝.
        /// </summary>
        [LabeledEnum("SCALE_FADE")] ScaleFade,    // SCALE_FADE.

        /// <summary>
        /// 패벅.
        /// </summary>
        [LabeledEnum("MOMENT")] Moment,           // MOMENT

        /// <summary>
        /// 티비.
        /// </summary>
        [LabeledEnum("SCALE_TV")] ScaleTV,        // SCALE_TV
    }

    // 사이즈 기본값
    public static readonly float DEFAULT_HEIGHT = 500f;
    public static readonly float DEFAULT_WIDTH = 850f;

    // 사이즈 기본값
    private static readonly float DEFAULT_BODY_HEIGHT = 250f;
    /// <summary>
    /// Open uses these bounds for the automatic height, and OnValidate clamps the stored size to
    /// them.
    /// </summary>
    private static readonly float MIN_HEIGHT = 500f;
    private static readonly float MIN_WIDTH = 600f;
    private static readonly float MAX_HEIGHT = 700f;
    private static readonly float MAX_WIDTH = 1200f;
    /// <summary>
    /// Open maps this line-count range linearly onto MIN_HEIGHT..MAX_HEIGHT: 8 or fewer lines give
    /// 500, and 24 or more give 700.
    /// </summary>
    private static readonly int MIN_COLSPAN = 8;
    private static readonly int MAX_COLSPAN = 24;

    // 줄바꿈 구문
    private static readonly string LINE_END_ESCAPE_SEQUENCE = "\n";

    [SerializeField]
    private RectTransform m_Frame;          // 프레임
    /// <summary>
    /// Requested frame size. Open always applies the width but applies the height only in manual
    /// mode; OnValidate clamps both dimensions.
    /// </summary>
    [CompactAttribute]
    [SerializeField]
    private SizeF m_FrameSize = new SizeF(DEFAULT_WIDTH, DEFAULT_HEIGHT);

    /// <summary>
    /// Read by the default button handlers: when true, a click closes the popup.
    /// </summary>
    [SerializeField]
    private bool m_AutoClose = true;       // 자동닫기

    /// <summary>
    /// Checked at the end of OnClosed: when true, the popup's GameObject is destroyed after the
    /// Closed events have run.
    /// </summary>
    [SerializeField]
    private bool m_AutoDestroy = true;     // 자동닫기 시 자신을 파괴.

    [SerializeField]
    private bool m_ManualHeightChange;     // 높이 수동 조절 여부

    [SerializeField, Space(20)]
    private cSinglelineInfo m_Caption;     // 캡션

    [SerializeField]
    private cMultilineInfo m_Message;      // 메시지

    [SerializeField]
    private cButtonInfo m_LeftButton;      // 왼쪽 버튼

    [SerializeField]
    private cButtonInfo m_RightButton;     // 오른쪽 버튼

    /// <summary>
    /// Extra behaviours that SetEnableUnique toggles by index.
    /// </summary>
    [SerializeField, ReorderableList]
    private cUniqueList m_Unique = new cUniqueList();   // 고유 리스트

    /// <summary>
    /// Set by the default click handlers and read in OnClosed to choose which button's
    /// clicked-close event fires. A popup closed without a click keeps the previous value, which
    /// starts as Left.
    /// </summary>
    private eButtonType m_ClickType = eButtonType.Left; // 클릭타입

    // 타입별 이벤트 묶음
    private Dictionary<eActionEventType, UnityEvent>    m_ActionEvent   = new Dictionary<eActionEventType, UnityEvent>();

    /// <summary>
    /// Guards Open and Close so that repeated calls do nothing. It flips as soon as the transition
    /// is requested, not when the transition finishes.
    /// </summary>
    private bool m_bOpen = false; // 열림 여부

    // 팝업의 닫기 여부
    public bool IsAutoClose
    {
        get { return m_AutoClose; }
        set { m_AutoClose = value; }
    }

    // 팝업 닫힐 시 팝업 자기 자신을 파괴할 지 여부.
    public bool IsAutoDestroy
    {
        set { m_AutoDestroy = value; }
    }

    // -----------------------------------------------
    // 팝업창 열림 여부 반환 프로퍼티
    // -----------------------------------------------
    public bool IsOpen { get { return m_bOpen; } }

    // -----------------------------------------------
    // 팝업창 타입 설정 프로퍼티
    // -----------------------------------------------
    public ePopType PopType { private get; set; }

    // -----------------------------------------------
    // 팝업창 높이 수동 조절 여부 프로퍼티
    // -----------------------------------------------
    public bool IsManualHeightChange { private get { return m_ManualHeightChange; } set { m_ManualHeightChange = value; } }

    // 고유 아이디
    public int UniqueID { private get; set; }

    /// <summary>
    /// 유니티 Awake 처리 함수.
    /// </summary>
    protected override void Awake()
    {
        // 부모 Awake 처리.
        base.Awake();

        // 기본 버튼 클릭 이벤트 초기화.
        this.ClearEventClick(eButtonType.Left);
        // ClearEventClick also re-adds OnClick_LeftButton and OnClick_RightButton, so each button
        // starts with a handler that records the click and may auto-close.
        this.ClearEventClick(eButtonType.Right);

        // 타입별 이벤트 초기화.
        if(null != m_ActionEvent)
        {
            // Every flag value gets a fresh UnityEvent, replacing any existing one. GetActionEvent
            // indexes the dictionary without a key check, so the event methods rely on Awake
            // having run.
            foreach(eActionEventType Type in System.Enum.GetValues(typeof(eActionEventType)))
            {
                if(m_ActionEvent.ContainsKey(Type))
                {
                    m_ActionEvent[Type] = new UnityEvent();
                    continue;
                }

                m_ActionEvent.Add(Type, new UnityEvent());
            }
        }

        // 기본 팝업창 타입 지정.
        this.PopType = ePopType.ScaleFade;
    }

    /// <summary>
    /// 팝업 열기 함수.
    /// </summary>
    public void Open()
    {
        // Already open: the popup is not resized and no second FSM transition is requested.
        if (this.IsOpen) return;

        // 팝업창 크기 조절.
        float Height = MIN_HEIGHT;
        // Manual mode uses the stored frame height as is; Open itself does not clamp it.
        if (this.IsManualHeightChange)
        {
            Height = m_FrameSize.Height;   
        }
        else
        {
            // 메시지 가져오기.
            var Text = m_Message.GetComponentInChildren<cText>();
            // Without a body cText or its Data, the height stays at MIN_HEIGHT.
            if (null != Text && Text.Data)
            {
                string Msg = Text.Data.text;

                // Line count is the number of newlines plus one, found from how much shorter the
                // string gets with newlines removed. For example, "a\nb\nc" has length 5, or 3
                // without newlines, giving 3 lines, which the next step raises to 8.
                int Colspan = Msg.Length - Msg.Replace(LINE_END_ESCAPE_SEQUENCE, string.Empty).Length + 1;
                // Clamping to 8..24 keeps the interpolation factor within 0..1. For example, 16
                // lines give 1 - (24-16)/(24-8) = 0.5, so Height = 0.5 * 200 + 500 = 600.
                if (Colspan < MIN_COLSPAN) Colspan = MIN_COLSPAN;
                else if (Colspan > MAX_COLSPAN) Colspan = MAX_COLSPAN;

                // Min ~ Max간의 수치 구하기.
                Height = ((1.0f - (float)(MAX_COLSPAN - Colspan) / (float)(MAX_COLSPAN - MIN_COLSPAN)) * (MAX_HEIGHT - MIN_HEIGHT) + MIN_HEIGHT);
            }
        }

        // 팝업창 크기 조절.
        if (m_Frame) m_Frame.SetSizeDelta(m_FrameSize.w, Height);

        // 팝업창 본체 크기 조절.
        if(null != m_Message)
        {
            var Transform = m_Message.GetComponent<RectTransform>();
            if(Transform)
            {
                // The body stays 250 shorter than the frame: a frame of 500 gives a body of 250,
                // and a frame of 600 gives 350. OnValidate applies the same offset.
                Transform.SetSizeDeltaY(Height - (MIN_HEIGHT - DEFAULT_BODY_HEIGHT));
            }
        }

        // FSM 전이.
        this.TransitionFSM(LabeledEnumAttribute.GetLabel<ePopType>(this.PopType));

        // Marked open right after requesting the FSM state named by PopType's label, where
        // ScaleFade selects "SCALE_FADE". The Opened event is fired later, through OnOpend.
        m_bOpen = true;
    }

    /// <summary>
    /// 팝업 닫기 함수.
    /// </summary>
    public void Close()
    {
        // Closing a popup that is not open does nothing.
        if (!this.IsOpen) return;

        // FSM 전이 처리.
        this.TransitionFSM("TRANSITION");

        m_bOpen = false;
    }

    /// <summary>
    /// 버튼 레이아웃 교체.
    /// </summary>
    public void SwapButtonLayout()
    {
        // Each lookup yields at most one button info, so the loop swaps the sibling positions of a
        // single left/right pair.
        var Lefts = this.GetAccessObject(eButtonType.Left);
        var Rights = this.GetAccessObject(eButtonType.Right);
        if (null == Lefts || null == Rights) return;

        for (int cc = Mathf.Max(Lefts.Length, Rights.Length), i = 0; i < cc; ++i)
        {
            // Stops at the first missing info or destroyed button and leaves the layout untouched
            // from there on.
            if (i >= Lefts.Length || i >= Rights.Length || null == Lefts[i] || null == Rights[i] || (false == Lefts[i].Button) || (false == Rights[i].Button)) break;

            // The left index is saved first because moving the left button shifts the sibling
            // indices before the right button is placed.
            var left_index = Lefts[i].Button.transform.GetSiblingIndex();

            Lefts[i].Button.SafeSetSibling(Rights[i].Button.transform.GetSiblingIndex());

            Rights[i].Button.SafeSetSibling(left_index);
        }
    }

    /// <summary>
    /// 메시지 설정 함수.
    /// </summary>
    public void SetMessage(eAccessType type, string msg)
    {
        // Accepts any combination of eAccessType flags; a null result means no part matched.
        var objs = this.GetAccessObject<cInfoBase>(type);
        if (null == objs) return;

        foreach (var info in objs)
        {
            if (null == info) continue;

            // cButtonInfo derives from cSinglelineInfo, so Left and Right take this branch and
            // relabel their buttons.
            if (info is cSinglelineInfo)
            {
                (info as cSinglelineInfo).SetText(msg);
            }
            else if (info is cMultilineInfo)
            {
                (info as cMultilineInfo).SetText(msg);
            }
        }
    }

    /// <summary>
    /// 사용여부 설정 함수.
    /// </summary>
    public void SetEnable(eAccessType type, bool flag)
    {
        var objs = this.GetAccessObject<cInfoBase>(type);
        if (null == objs) return;

        foreach (var info in objs)
        {
            if (null == info) continue;

            // Disabling hides the part's whole data object through SwitchEnabled.
            info.Enabled = flag;
        }
    }

    /// <summary>
    /// 고유 리스트 사용여부 설정 함수.
    /// </summary>
    public void SetEnableUnique(bool flag, params int[] indices)
    {
        // Indices outside the list are skipped silently, and passing no indices changes nothing.
        if (null == m_Unique || null == m_Unique.Value) return;

        for (int i = 0; i < indices.Length; ++i)
        {
            if (indices[i] < 0 || indices[i] >= m_Unique.Value.Count) continue;

            m_Unique.Value[indices[i]].enabled = flag;
        }
    }

    /// <summary>
    /// 창의 크기 변경.
    /// </summary>
    public void SetFrameSize(SizeF size)
    {
        // The size is only stored here, without clamping; the next Open or editor validation
        // applies it.
        m_FrameSize = size;
    }

    /// <summary>
    /// 창의 높이 변경.
    /// </summary>
    public void SetFrameHeight(float height)
    {
        m_FrameSize.Height = height;
    }

    /// <summary>
    /// 창의 넓이 변경.
    /// </summary>
    public void SetFrameWidth(float width)
    {
        m_FrameSize.Width = width;
    }

    /// <summary>
    /// 본체의 폰트크기 변경.
    /// </summary>
    public void SetBodyFontSize(int size)
    {
        if (null != m_Message)
        {
            // Targets the first UnityEngine.UI Text found under the body, whereas the outline,
            // gradient and shadow setters reach every cText.
            var component = m_Message.GetComponentInChildren<Text>();
            if (null != component) component.fontSize = size;
        }
    }

    /// <summary>
    /// 본체의 폰트 윤곽선 설정.
    /// </summary>
    public void SetBodyComponentOutline(Vector2 thickness, Color color, int quality, bool use_graphic_alpha)
    {
        var objs = this.GetAccessObject<cInfoBase>(eAccessType.Body);
        if (null != objs)
        {
            foreach (var obj in objs)
            {
                if (null == obj) continue;

                var components = obj.GetComponentsInChildren<cText>();
                if (null == components) continue;

                foreach (var component in components)
                {
                    if (!component) continue;

                    // Adds a new effect component on each call, so calling this twice stacks two
                    // outlines on the same text.
                    var outline = component.gameObject.AddComponent<cOutline>();
                    if (null == outline) continue;

                    outline.effectDistance = thickness;
                    outline.effectColor = color;
                    outline.Quality = quality;
                    outline.useGraphicAlpha = use_graphic_alpha;
                }
            }
        }
    }

    /// <summary>
    /// 본체의 폰트 그래디언트 설정.
    /// </summary>
    public void SetBodyComponentGradient(Color from, Color to, cGradient.eDirectionType direction)
    {
        var objs = this.GetAccessObject<cInfoBase>(eAccessType.Body);
        if (null != objs)
        {
            foreach (var obj in objs)
            {
                if (null == obj) continue;

                var components = obj.GetComponentsInChildren<cText>();
                if (null == components) continue;

                foreach (var component in components)
                {
                    if (!component) continue;

                    // As with the outline setter, each call adds another cGradient to each text.
                    var gradient = component.gameObject.AddComponent<cGradient>();
                    if (null == gradient) continue;

                    gradient.From = from;
                    gradient.To = to;
                    gradient.Direction = direction;
                }
            }
        }
    }

    /// <summary>
    /// 본체의 폰트 그림자 설정.
    /// </summary>
    public void SetBodyComponentShadow(Vector2 distance, Color color, bool use_graphic_alpha)
    {
        var objs = this.GetAccessObject<cInfoBase>(eAccessType.Body);
        if (null != objs)
        {
            foreach (var obj in objs)
            {
                if (null == obj) continue;

                var components = obj.GetComponentsInChildren<cText>();
                if (null == components) continue;

                foreach (var component in components)
                {
                    if (!component) continue;

                    // Adds UnityEngine.UI.Shadow, via the alias above; each call adds one more
                    // Shadow per cText.
                    var gradient = component.gameObject.AddComponent<Shadow>();
                    if (null == gradient) continue;

                    gradient.effectDistance = distance;
                    gradient.effectColor = color;
                    gradient.useGraphicAlpha = use_graphic_alpha;
                }
            }
        }
    }

    // -----------------------------------------------
    // 열거체 별 정보 반환 함수 [정보]
    // -----------------------------------------------
    private T[] GetAccessObject<T>(eAccessType type) where T : cInfoBase
    {
        // Walks every eAccessType value and collects the matching field when its flag is in type
        // and the field is a T. A null field fails the is test and is skipped. For example,
        // Caption | Left with T = cButtonInfo yields only the left button info.
        List<T> Objs = new List<T>();

        foreach (eAccessType _type in System.Enum.GetValues(typeof(eAccessType)))
        {
            if (!type.HasFlag(_type)) {
                continue; }

            switch (_type)
            {
                case eAccessType.Caption:   if (m_Caption    is T) Objs.Add(m_Caption    as T); break;
                case eAccessType.Body:      if (m_Message    is T) Objs.Add(m_Message    as T); break;
                case eAccessType.Left:      if (m_LeftButton is T) Objs.Add(m_LeftButton as T); break;
                case eAccessType.Right:     if (m_RightButton is T) Objs.Add(m_RightButton as T); break;
            }
        }

        // Returns null rather than an empty array, which is why every caller null-checks the
        // result.
        return 0 == Objs.Count ? null : (Objs.ToArray());
    }

    // -----------------------------------------------
    // 열거체 별 정보 반환 함수 [버튼]
    // -----------------------------------------------
    private cButtonInfo[] GetAccessObject(eButtonType type)
    {
        // Maps button flags onto eAccessType Left and Right and merges the results, so Left |
        // Right yields up to two infos.
        List<cButtonInfo> Objs = new List<cButtonInfo>();

        foreach (eButtonType _type in System.Enum.GetValues(typeof(eButtonType)))
        {
            if (!type.HasFlag(_type)) continue;

            cButtonInfo[] temps = null;
            switch (_type)
            {
                case eButtonType.Left: temps = this.GetAccessObject<cButtonInfo>(eAccessType.Left); break;
                case eButtonType.Right: temps = this.GetAccessObject<cButtonInfo>(eAccessType.Right); break;
            }
            if (null != temps) { Objs.AddRange(temps); }
        }

        return 0 == Objs.Count ? null : (Objs.ToArray());
    }

    /// <summary>
    /// 데이터 갱신 시 호출되는 함수.
    /// </summary>
    private void OnValidate()
    {
        // 사이즈 제한.
        m_FrameSize.Height = Mathf.Clamp(m_FrameSize.Height, MIN_HEIGHT, MAX_HEIGHT);
        // Width is clamped to 600..1200, as height is to 500..700, and the frame is then resized
        // to the clamped values. Sizes set at runtime through SetFrameSize are clamped only when
        // this callback runs.
        m_FrameSize.Width = Mathf.Clamp(m_FrameSize.Width, MIN_WIDTH, MAX_WIDTH);

        if (m_Frame) m_Frame.SetSizeDelta(m_FrameSize.Width, m_FrameSize.Height);

        // Refreshes one part: it applies the enabled state, pushes text to the components, then
        // runs an optional extra step.
        UnityAction<cInfoBase, UnityAction> UIValidate = (cInfoBase fn_info, UnityAction fn_additional) => {
            if (null == fn_info) return;

            // 활성화 여부 설정.
            fn_info.SwitchEnabled();
            
            // 컴포넌트 갱신 호출.
            fn_info.OnValidate();

            // 추가 처리.
            if (null != fn_additional)
            {
                fn_additional();
            }
        };

        // 데이터 갱신.
        UIValidate(m_Caption, null);
        // The body's extra step keeps its width and sets its height to the frame height minus 250,
        // the same rule Open applies.
        UIValidate(m_Message, () => {
            var Transform = m_Message.GetComponent<RectTransform>();
            if (Transform) Transform.SetSizeDelta(new Vector2(Transform.sizeDelta.x, m_FrameSize.Height - (MIN_HEIGHT - DEFAULT_BODY_HEIGHT)));
        });
        UIValidate(m_LeftButton, () => { });
        UIValidate(m_RightButton, () => { });
    }

    protected override void OnDestroy() {
        // Announces destruction with UniqueID through the inherited subject data, then clears that
        // payload so it is not sent again.
        m_pSubjectData.Add(Library.Common.telvarenDefine.eSendType.OnDestroy, new object[] { UniqueID });        
        this.SendSubject();
        m_pSubjectData.Clear();

        base.OnDestroy();
    }

    // 왼쪽버튼 클릭 시 호출되는 함수.
    public void OnClick_LeftButton()
    {
        // Recorded before closing so that OnClosed knows which button's clicked-close event to
        // fire.
        m_ClickType = eButtonType.Left;

        if (m_AutoClose)
        {
            this.Close();
        }
    }

    // 오른쪽버튼 클릭 시 호출되는 함수.
    public void OnClick_RightButton()
    {
        m_ClickType = eButtonType.Right;

        if (m_AutoClose)
        {
            this.Close();
        }
    }

    // 팝업창 열기 시 호출되는 함수.
    public void OnOpen()
    {
        // Invoke, then clear: listeners added through AddEventAction run only for the next
        // opening.
        this.CallEventAction(eActionEventType.Open);
        this.ClearEventAction(eActionEventType.Open);
    }

    // 팝업창 닫기 시 호출되는 함수.
    public void OnClose()
    {
        this.CallEventAction(eActionEventType.Close);
        this.ClearEventAction(eActionEventType.Close);
    }

    // 팝업창 닫힘 시 호출되는 함수.
    public void OnClosed()
    {
        // Only an exact Left or Right value matches, firing that button's m_OnClick. These
        // listeners persist, unlike the action events cleared below.
        switch (m_ClickType)
        {
            case eButtonType.Left: this.CallEventClickedClose(eButtonType.Left); break;
            case eButtonType.Right: this.CallEventClickedClose(eButtonType.Right); break;
        }
        this.CallEventAction(eActionEventType.Closed);
        this.ClearEventAction(eActionEventType.Closed);

        if (m_AutoDestroy)
        {
            // Unity performs the destruction at the end of the frame, and OnDestroy then sends its
            // notification.
            Destroy(this.gameObject);
        }
    }

    // 팝업창 열림 시 호출되는 함수.
    public void OnOpend()
    {
        this.CallEventAction(eActionEventType.Opened);
        this.ClearEventAction(eActionEventType.Opened);
    }

    // 이벤트 반환 함수 [타입별]
    private UnityEvent[] GetActionEvent(eActionEventType type)
    {
        List<UnityEvent> Objs = new List<UnityEvent>();

        foreach (eActionEventType _type in System.Enum.GetValues(typeof(eActionEventType)))
        {
            // Indexes m_ActionEvent directly; each key exists only after Awake.
            if (type.HasFlag(_type)) Objs.Add(m_ActionEvent[_type]);
        }

        return 0 == Objs.Count ? null : (Objs.ToArray());
    }

    // 이벤트 반환 함수 [열거체]
    private UnityEvent[] GetButtonEvent(eButtonType type)
    {
        List<UnityEvent> Objs = new List<UnityEvent>();

        foreach (eButtonType _type in System.Enum.GetValues(typeof(eButtonType)))
        {
            if (!type.HasFlag(_type)) continue;

            switch (_type)  
            {
                case eButtonType.Left: Objs.Add(m_LeftButton.OnClick); break;
                case eButtonType.Right: Objs.Add(m_RightButton.OnClick); break;
            }
        }

        return 0 == Objs.Count ? null : (Objs.ToArray());
    }

    // 이벤트 호출 함수, 유니티 [부 함수]
    private void CallUnityAction_Sub(UnityAction<UnityAction> act, params UnityAction[] calls)
    {
        if (null == act || null == calls) return;

        // Applies the given listener operation to each non-null call; it is used with AddListener
        // and RemoveListener.
        foreach (var call in calls) { if (null != call) { act(call); } }
    }

    // 디폴트 이벤트 추가 함수 [버튼]
    private void AddEventDefaultClick(eButtonType type)
    {
        foreach (eButtonType _type in System.Enum.GetValues(typeof(eButtonType)))
        {
            if (!type.HasFlag(_type)) continue;

            switch (_type)
            {
                // The default handlers record the click and honour m_AutoClose. ClearEventClick
                // re-adds them every time.
                case eButtonType.Left: this.AddEventClick(_type, OnClick_LeftButton); break;
                case eButtonType.Right: this.AddEventClick(_type, OnClick_RightButton); break;
            }
        }
    }

    // 이벤트 호출 함수 [버튼]
    private void CallEventClickedClose(eButtonType type)
    {
        var events = this.GetButtonEvent(type);
        if (null != events)
        {
            foreach (var _event in events)
            {
                if (null != _event) _event.Invoke();
            }
        }
    }

    // 이벤트 호출 함수 [타입별]
    private void CallEventAction(eActionEventType type)
    {
        var events = this.GetActionEvent(type);
        if (null != events)
        {
            foreach (var _event in events)
            {
                if (null != _event) _event.Invoke();
            }
        }
    }

    // 등록되어있는 이벤트의 수 반환 함수 [버튼]
    public int GetEventCountClickedClose(eButtonType type)
    {
        var events = this.GetButtonEvent(type);
        int count = 0;
        if (null != events)
        {
            foreach (var _event in events)
            {
                // GetPersistentEventCount counts only listeners serialized in the inspector.
                // Listeners added at runtime through AddListener are not included.
                count += null == _event ? 0 : (_event.GetPersistentEventCount());
            }
        }

        return count;
    }

    // 등록되어있는 이벤트의 수 반환 함수 [타입별]
    public int GetEventCountAction(eActionEventType type)
    {
        var events = this.GetActionEvent(type);
        int count = 0;
        if (null != events)
        {
            foreach (var _event in events)
            {
                // Same counting rule, so pending listeners added through AddEventAction are not
                // counted.
                count += null == _event ? 0 : (_event.GetPersistentEventCount());
            }
        }

        return count;
    }

    // 등록되어있는 이벤트의 수 반환 함수 [열거체]
    public int GetEventCountClick(eButtonType type)
    {
        var _objs = this.GetAccessObject(type);
        int count = 0;
        if (null != _objs)
        {
            foreach (var obj in _objs)
            {
                // Sums cButton.ClickEventCount over the selected buttons, skipping missing or
                // destroyed ones.
                count += null == obj || (false == obj.Button) ? 0 : (obj.Button.ClickEventCount);
            }
        }

        return count;
    }

    // 팝업창 버튼 이벤트 제거 함수 [버튼]
    public void ClearEventClickedClose(eButtonType type)
    {
        var events = this.GetButtonEvent(type);
        if (null != events)
        {
            // RemoveAllListeners removes runtime listeners only; m_OnClick listeners assigned in
            // the inspector stay.
            foreach (var _event in events) { if (null != _event) _event.RemoveAllListeners(); }
        }
    }

    // 팝업창 이벤트 제거 함수 [타입별]
    public void ClearEventAction(eActionEventType type)
    {
        var events = this.GetActionEvent(type);
        if (null != events)
        {
            foreach (var _event in events) { if (null != _event) _event.RemoveAllListeners(); }
        }
    }

    // 팝업창 버튼 이벤트 제거 함수 [열거체]
    public void ClearEventClick(eButtonType type)
    {
        var _objs = this.GetAccessObject(type);
        if (null != _objs)
        {
            foreach (var obj in _objs) { if (null != obj && obj.Button) obj.Button.ClearEventClick(); }
        }

        // Re-adding the default handler after clearing means this method never leaves a button
        // without its click-recording and auto-close behaviour.
        this.AddEventDefaultClick(type);
    }

    // 팝업창 버튼 이벤트 추가 함수 [버튼]
    public void AddEventClickedClose(eButtonType type, params UnityAction[] calls)
    {
        var events = this.GetButtonEvent(type);
        if (null != events)
        {
            foreach (var _event in events) { if (null != _event) this.CallUnityAction_Sub(_event.AddListener, calls); }
        }
    }

    // 팝업창 이벤트 추가 함수 [타입별]
    public void AddEventAction(eActionEventType type, params UnityAction[] calls)
    {
        var events = this.GetActionEvent(type);
        if (null != events)
        {
            foreach (var _event in events) { if (null != _event) this.CallUnityAction_Sub(_event.AddListener, calls); }
        }
    }

    // 팝업창 버튼 이벤트 추가 함수 [열거체]
    public void AddEventClick(eButtonType type, params UnityAction[] calls)
    {
        var _objs = this.GetAccessObject(type);
        if (null != _objs)
        {
            foreach (var obj in _objs) { if (null != obj && obj.Button) obj.Button.AddEventClick(calls); }
        }
    }

    // 팝업창 버튼 이벤트 교체 함수 [버튼]
    public void SetEventClickedClose(eButtonType type, params UnityAction[] calls)
    {
        // This clears the clicked-close events and then adds the given calls to them.
        this.ClearEventClickedClose(type);
        this.AddEventClickedClose(type, calls);
    }

    // 팝업창 이벤트 교체 함수 [타입별]
    public void SetEventAction(eActionEventType type, params UnityAction[] calls)
    {
        // Replace semantics: all runtime listeners of the flagged events are cleared, then the
        // given calls are added.
        this.ClearEventAction(type);
        this.AddEventAction(type, calls);
    }

    // 팝업창 버튼 이벤트 교체 함수 [열거체]
    public void SetEventClick(eButtonType type, params UnityAction[] calls)
    {
        this.ClearEventClick(type);
        // Because ClearEventClick restores the default handler, the new calls are added alongside
        // it.
        this.AddEventClick(type, calls);
    }

    // 팝업창 버튼 이벤트 제거 함수 [버튼]
    public void RemoveEventClickedClose(eButtonType type, params UnityAction[] calls)
    {
        var events = this.GetButtonEvent(type);
        if (null != events)
        {
            foreach (var _event in events) { if (null != _event) this.CallUnityAction_Sub(_event.RemoveListener, calls); }
        }
    }

    // 팝업창 이벤트 제거 함수 [타입별]
    public void RemoveEventAction(eActionEventType type, UnityAction action)
    {
        var events = this.GetActionEvent(type);
        if (null != events)
        {
            // Takes a single action, unlike the other Remove methods, which take several.
            foreach (var _event in events) { if (null != _event) _event.RemoveListener(action); }
        }
    }

    // 팝업창 버튼 이벤트 제거 함수 [열거체]
    public void RemoveEventClick(eButtonType type, params UnityAction[] calls)
    {
        var _objs = this.GetAccessObject(type);
        if (null != _objs)
        {
            foreach (var obj in _objs) { if (null != obj && obj.Button) obj.Button.RemoveEventClick(calls); }
        }
    }
}
