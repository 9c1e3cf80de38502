/*
 * Drives a progress value from 0 to 1 over time and hands it, shaped by an animation curve, to the
 * abstract OnUpdate that subclasses use to apply their effect. On its first run Update starts a
 * delay stopwatch. It then advances the factor by AmountPerDelta times the real-time delta, and
 * wraps, bounces or clamps it according to the loop type. m_fAmountPerDelta carries both speed and
 * direction. Play, Reset, ResetToBeginning and Switch change direction or position, and Begin<T>
 * adds or reuses a component and configures it at runtime.
 */
using UnityEngine;
using Library.Common;

/// <summary>
/// +---------------------------------------+
/// | UI Semi Include                       | 
/// +---------------------------------------+
/// UI と iTween のクラスに処理を共有させるための抽象クラス
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Base/UITweener")]
public abstract class cUiTweener : cMonoBehaviourEx
{
    // --------------------------------------------
    // Member-Variable
    // --------------------------------------------
    [SerializeField]
    protected iTween.LoopType m_eLoopType = iTween.LoopType.none;                       // アニメーションループ形態
    /// <summary>
    /// Delay before the factor starts moving; Update scales it by 60 divided by the scene frame
    /// rate.
    /// </summary>
    [SerializeField]
    protected float m_fDelay;                                                           // アニメーション開始遅延
    /// <summary>
    /// Length of one pass in seconds; zero or less makes AmountPerDelta 1000 per second, and with
    /// zero a non-looping tween finishes on its first moving frame.
    /// </summary>
    [SerializeField]
    protected float m_fDuration = 1.0f;                                                 // アニメーション時間

    /// <summary>
    /// When set, Update, Play, Reset and ResetToBeginning return early, so the tween never moves on
    /// its own.
    /// </summary>
    [SerializeField]
    protected bool m_bPreset;                                                           // アニメーションを止めるか

    [SerializeField]
    protected iTween.EaseType m_eEaseType = iTween.EaseType.linear;                     // イージングの形態
    /// <summary>
    /// Default curve from (0,0) to (1,1); Animation maps the clamped factor through it before
    /// calling OnUpdate.
    /// </summary>
    [SerializeField]
    private AnimationCurve m_pAnimationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f)); 
                                                                                        // イージングの形態
    [SerializeField]
    private int m_nTweenGroup;                                                          // 同じオブジェクトの別アニメーションを
                                                                                        // 登録できるようにするため

    [SerializeField]
    protected UnityEngine.Events.UnityEvent m_pOnStarted = new UnityEngine.Events.UnityEvent();    // アニメーション開始時のイベント
    [SerializeField]
    protected UnityEngine.Events.UnityEvent m_pOnFinished = new UnityEngine.Events.UnityEvent();   // アニメーション終了時のイベント

    /// <summary>
    /// Signed progress per second: positive plays forward and negative plays in reverse; its size
    /// is refreshed from m_fDuration by AmountPerDelta.
    /// </summary>
    private float m_fAmountPerDelta = 1000.0f;


    /// <summary>
    /// Cleared by OnDisable, Reset, ResetToBeginning and Begin, so the next Update restarts the
    /// delay and fires OnStarted again.
    /// </summary>
    protected bool m_bStart;                                                            // アニメーションを開始させているか
    private float m_fStartTime;                                                         // アニメーションを開始させる時間
    private float m_fDurationTime;                                                      // アニメーション時間を比較する経過時間
    /// <summary>
    /// Progress, brought back into 0..1 by each Update's loop handling, though the raw sum may pass
    /// those bounds before that step.
    /// </summary>
    private float m_fFactor;                                                            // 現在の遷移状態

    /// <summary>
    /// The actual direction comes from the sign of m_fAmountPerDelta; this flag records the last
    /// direction requested through Play or Reset.
    /// </summary>
    protected bool m_bForwardPlay = true;                                               // アニメーションが順再生なのか

    /// <summary>
    /// 1秒あたりの遷移量を取得する
    /// </summary>
    public float AmountPerDelta
    {
        get
        {
            // Recomputes only when m_fDuration differs from the cached m_fDurationTime, and the
            // fresh value is always positive, so a duration change drops any reverse direction.
            // Example: duration 0.5 gives 2 per second, so the factor reaches 1 after 0.5 s;
            // duration 0 gives 1000.
            if (m_fDuration != m_fDurationTime)
            {
                m_fDurationTime = m_fDuration;
                m_fAmountPerDelta = Mathf.Abs((m_fDuration > 0f) ? 1f / m_fDuration : 1000f);
            }
            return m_fAmountPerDelta;
        }
    }
    /// <summary>
    /// アニメーショングループのプロパティ
    /// </summary>
    public int TweenGroup { get { return m_nTweenGroup; } set { m_nTweenGroup = value; } }
    /// <summary>
    /// アニメーションの再生方向を取得する
    /// </summary>
    public telvarenDefine.eDirection Direction
    {
        get
        {
            // Reads the cached field directly, so it shows the last set direction even if the
            // duration has changed since.
            return(m_fAmountPerDelta < 0f ? telvarenDefine.eDirection.Reverse : telvarenDefine.eDirection.Forward);
        }
    }
    /// <summary>
    /// アニメーション開始遅延プロパティ
    /// </summary>
    public float Delay { set { m_fDelay = value; } }

    protected override void Awake() { base.Awake(); }

    // 最初の更新処理が行われる前に
    protected override void Start()
    {
        base.Start();

        // 座標計算
        Update();
        // The immediate Update starts the delay stopwatch and evaluates the tween before the first
        // frame.
        if (m_bPreset == true)
        {
            Play(true);
        }
    }
    
    /// <summary>
    /// 無効になった際の処理
    /// </summary>
    private void OnDisable()
    {
        // Clearing m_bStart makes re-enabling restart the delay and fire OnStarted again; the
        // factor itself is kept.
        m_bStart = false;
    }

    // アップデート
    protected override void Update()
    {
        base.Update();

        // イージングモードでは動かさない
        if (m_bPreset == true)
        {
            return;
        }
        var delta_time = cRealTime.DeltaTime;       // 差分時間
        var now_time = cRealTime.Time;              // 現在時間

        // ストップウォッチを開始させる
        if (m_bStart == false)
        {
            // Falls back to 60 frames per second when there is no scene controller. Example: delay
            // 0.5 at 30 fps starts 1.0 s after now, and at 60 fps it starts 0.5 s after.
            var fps = cSystem.SceneCtrl != null ? cSystem.SceneCtrl.Fps : 60;

            m_bStart = true;
            m_fStartTime = now_time + m_fDelay * 60.0f / fps;       // アニメーションを遅延させる秒数

            if (m_pOnStarted != null)
            {
            m_pOnStarted.Invoke();
            }
        }
        // Until the start time passes, nothing moves and OnUpdate is not called.
        if (now_time < m_fStartTime) { return; }
        // Going through the property means a duration edit takes effect on the next step.
        m_fFactor += AmountPerDelta * delta_time;

        switch (m_eLoopType)
        {
            // 永遠にループ
            case iTween.LoopType.loop:
                {
                    // Keeps only the fractional part: 1.25 becomes 0.25, and -0.25 becomes 0.75,
                    // so looping works in either direction.
                    if (m_fFactor > 1 || m_fFactor < 0)
                    {
                        m_fFactor = m_fFactor - Mathf.Floor(m_fFactor);
                    }
                    Animation(m_fFactor, false);
                    break;
                }

            // 次は逆行ループ
            case iTween.LoopType.pingPong:
                {
                    // Bounces at the ends and flips the rate's sign: 1.25 becomes 0.75 heading
                    // down, and -0.25 becomes 0.25 heading up.
                    if (m_fFactor > 1)
                    {
                        m_fFactor = 1 - (m_fFactor - Mathf.Floor(m_fFactor));
                        m_fAmountPerDelta = -m_fAmountPerDelta;
                    }
                    else if (m_fFactor < 0)
                    {
                        m_fFactor = -m_fFactor;
                        m_fFactor = m_fFactor - Mathf.Floor(m_fFactor);
                        m_fAmountPerDelta = -m_fAmountPerDelta;
                    }
                    Animation(m_fFactor, false);
                    break;
                }

            // ループせず終了する
            case iTween.LoopType.none:
                {
                    // Reaching or passing an end clamps the factor and calls Animation with
                    // is_finished true; the component disables itself when duration is zero or
                    // when it stopped at the end it was moving toward, and OnFinished fires on
                    // this frame.
                    if (m_fDuration == 0f || m_fFactor > 1f || m_fFactor < 0f)
                    {
                        m_fFactor = Mathf.Clamp01(m_fFactor);
                        Animation(m_fFactor, true);
                        if (m_fDuration == 0f || (m_fFactor == 1f && m_fAmountPerDelta > 0f) || (m_fFactor == 0f && m_fAmountPerDelta < 0f))
                        {
                            this.enabled = false;
                        }

                        if (m_pOnFinished != null)
                        {
                            m_pOnFinished.Invoke();
                        }
                    }
                    else
                    {
                        Animation(m_fFactor, false);
                    }
                    break;
                }
        }
    }

    // LateUpdate
    protected override void LateUpdate() { base.LateUpdate(); }

    // FixedUpdate
    protected override void FixedUpdate() { base.FixedUpdate(); }

    // --------------------------------------------
    // Animation
    // --------------------------------------------

    /// <summary>
    /// 描画処理
    /// </summary>
    /// <param name="factor">現在の遷移状態</param>
    /// <param name="is_finished">終了状態かどうか</param>
    public void Animation(float factor, bool is_finished)
    {
        // Clamps again so values outside 0..1 from any caller still give valid curve input; with
        // no curve the factor is passed on linearly.
        var f = Mathf.Clamp01(factor);

        OnUpdate(m_pAnimationCurve == null ? f : m_pAnimationCurve.Evaluate(f), is_finished);
    }

    /// <summary>
    /// アニメーションを開始させる
    /// </summary>
    /// <param name="forward"></param>
    public virtual void Play(bool forward = true)
    {
        if (m_bPreset == true)
        {
            return;
        }
        // Keeps the current speed and only sets the sign, so Play does not rewind and the factor
        // continues from where it is; enabling and calling Update at once applies the first step
        // in the same frame.
        m_fAmountPerDelta = Mathf.Abs(AmountPerDelta);
        if ( forward == false)
        {
            m_fAmountPerDelta = -m_fAmountPerDelta;
        }
        m_bForwardPlay = forward;
        base.enabled = true;
        Update();
    }

    /// <summary>
    /// 順再生に変換
    /// </summary>
    public virtual void ForwardPlay()
    {
        Play(true);
    }

    /// <summary>
    /// 逆再生に変換
    /// </summary>
    public virtual void ReversePlay()
    {
        Play(false);
    }

    /// <summary>
    /// 開始 or 終了点に状態を遷移させる
    /// </summary>
    public virtual void ResetToBeginning()
    {
        m_bStart = false;

        if (m_bPreset == true)
        {
            return;
        }
        // Moves to the end that the current direction starts from, 0 for forward and 1 for
        // reverse, and shows that state without finishing.
        m_fFactor = (m_fAmountPerDelta < 0.0f) ? 1.0f : 0.0f;

        Animation(m_fFactor, false);
    }

    /// <summary>
    /// アニメーション情報を初期化する
    /// </summary>
    public virtual void Reset( bool forward = true )
    {
        m_bStart = false;

        if (m_bPreset == true)
        {
            return;
        }
        // Unlike ResetToBeginning, the position comes from the argument rather than the rate's
        // sign, and the rate is left as it is.
        m_bForwardPlay = forward;
        m_fFactor = forward ? 0 : 1;
        Animation(m_fFactor, false);
    }

    /// <summary>
    /// アニメーションの開始位置を逆転させる
    /// </summary>
    public void Switch()
    {
        // A factor above 0 negates the current rate, turning forward into reverse and reverse into
        // forward; at exactly 0 the rate is made positive so the tween can leave the start.
        if (m_fFactor > 0f)
        {
            m_fAmountPerDelta = -AmountPerDelta;
        }
        else
        {
            m_fAmountPerDelta = Mathf.Abs(AmountPerDelta);
        }
        enabled = true;
    }

    /// <summary>
    /// アニメーション開始時に呼ばれるイベントを削除する
    /// </summary>
    public void ClearOnStarted()
    {
        if (m_pOnStarted != null)
        {
            m_pOnStarted.RemoveAllListeners();
        }
    }

    /// <summary>
    /// アニメーション終了時に呼ばれるイベントを削除する
    /// </summary>
    public void ClearOnFinished()
    {
        if (m_pOnFinished != null)
        {
            m_pOnFinished.RemoveAllListeners();
        }
    }

    /// <summary>
    /// アニメーション開始時に呼ばれるイベントを初期化させ
    /// delegateを登録する
    /// </summary>
    /// <param name="call">登録したいdelegate</param>
    public void SetOnStarted(params UnityEngine.Events.UnityAction[] call)
    {
        // Old listeners are removed before the new ones are added, so the list ends with exactly
        // the given actions.
        ClearOnStarted();

        for (int i = 0; i < call.Length; ++i)
        {
            AddOnStarted(call[i]);
        }
    }
    public void SetOnStarted(UnityEngine.Events.UnityEvent call)
    {
        ClearOnStarted();

        // Listeners on the old event are cleared, and the given event object itself becomes the
        // field, so later changes to it affect this tweener; null turns off AddOnStarted,
        // RemoveOnStarted and the start call in Update.
        m_pOnStarted = call;
    }

    /// <summary>
    ///  アニメーション開始時に呼ばれるイベントを登録させる
    /// </summary>
    /// <param name="call">登録したいdelegate</param>
    public void AddOnStarted(UnityEngine.Events.UnityAction call)
    {
        if (m_pOnStarted != null)
        {
            m_pOnStarted.AddListener(call);
        }
    }

    /// <summary>
    ///  アニメーション開始時に呼ばれるイベントを解除させる
    /// </summary>
    /// <param name="call">解除したいdelegate</param>
    public void RemoveOnStarted(UnityEngine.Events.UnityAction call)
    {
        if (m_pOnStarted != null)
        {
            m_pOnStarted.RemoveListener(call);
        }
    }

    /// <summary>
    /// アニメーション終了時に呼ばれるイベントを初期化させ
    /// delegateを登録する
    /// </summary>
    /// <param name="call">登録したいdelegate</param>
    public void SetOnFinished(params UnityEngine.Events.UnityAction[] call)
    {
        ClearOnFinished();

        for (int i = 0; i < call.Length; ++i)
        {
            AddOnFinished(call[i]);
        }
    }
    public void SetOnFinished(UnityEngine.Events.UnityEvent call)
    {
        ClearOnFinished();

        // Same replacement as SetOnStarted: the passed event is used directly, and null turns the
        // finish callbacks off.
        m_pOnFinished = call;
    }

    /// <summary>
    /// アニメーション終了時に呼ばれるイベントを登録させる
    /// </summary>
    /// <param name="call">登録したいdelegate</param>
    public void AddOnFinished(UnityEngine.Events.UnityAction call)
    {
        if (m_pOnFinished != null)
        {
            m_pOnFinished.AddListener(call);
        }
    }

    /// <summary>
    /// アニメーション終了時に呼ばれるイベントを解除させる
    /// </summary>
    /// <param name="call">解除したいdelegate</param>
    public void RemoveOnFinished(UnityEngine.Events.UnityAction call)
    {
        if (m_pOnFinished != null)
        {
            m_pOnFinished.RemoveListener(call);
        }
    }

    /// <summary>
    /// 描画処理
    /// </summary>
    /// <param name="factor">現在の遷移状態</param>
    /// <param name="is_finished">終了状態かどうか</param>
    protected abstract void OnUpdate(float factor, bool is_finished);

    // --------------------------------------------
    // Easing
    // --------------------------------------------

    /// <summary>
    /// 組み込み描画処理
    /// </summary>
    /// <typeparam name="T">iTween-Animationを登録するコンポーネント</typeparam>
    /// <param name="go">登録したコンポーネントのあるオブジェクト</param>
    /// <param name="duration">アニメーション時間</param>
    /// <param name="loop_type">アニメーションループ形態</param>
    /// <returns></returns>
    public static T Begin<T>(GameObject go, float duration, iTween.LoopType loop_type = iTween.LoopType.none) where T : cUiTweener
    {
        // Prefers a component of type T with TweenGroup 0, leaving components in other groups
        // alone so separate animations can share one object. If the first component found has
        // group 0 it is reused; otherwise all are searched, and a new one is added when none
        // matches.
        T component = go.GetComponent<T>();

        // 既に同じコンポーネントが登録させているなら、
        // 同じグループは禁止なので違う値をもつグループかを確認して進める
        if (component != null && component.TweenGroup != 0)
        {
            component = null;

            var v_component = go.GetComponents<T>();
            for (int i = 0, max = v_component.Length; i < max; ++i)
            {
                component = v_component[i];
                if (component != null && component.TweenGroup == 0)
                {
                    break;
                }
                component = null;
            }
        }
        if (component == null)
        {
            component = go.AddComponent<T>();
        }

        // Resets timing and progress, forces forward direction and replaces any custom curve with
        // the default one.
        component.m_bStart = false;

        component.m_fDuration = duration;
        component.m_fFactor = 0.0f;
        component.m_fAmountPerDelta = Mathf.Abs(component.m_fAmountPerDelta);

        component.m_eLoopType = loop_type;
        component.m_pAnimationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

        component.enabled = true;

        // 時間が無いなら終了へ
        if (duration <= 0f)
        {
            // A zero or negative duration jumps straight to the final state with is_finished true
            // and leaves the component disabled.
            component.Animation(1f, true);
            component.enabled = false;
        }
        return component;
    }


    /// <summary>
    /// 開始位置を現在表示している値に修正させる
    /// </summary>
    public virtual void SetStartToCurrentValue() { }
    /// <summary>
    /// 終端位置を現在表示している値に修正させる
    /// </summary>
    public virtual void SetEndToCurrentValue() { }

    /// <summary>
    /// 通知を受け取ったら行う処理
    /// </summary>
    /// <param name="subject">送り主</param>
    /// <returns></returns>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // 基本処理
        return base.Notify(subject);
    }
}
