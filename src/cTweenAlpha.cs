/*
 * A cUiTweener that animates the alpha of a Graphic on the same object. In the per-frame path,
 * OnUpdate lerps between m_fFrom and m_fTo by the factor the base class supplies. In the preset
 * path, when m_bPreset is set, ResetToBeginning builds a paused iTween ValueTo that reports
 * through OnUpdateTween and OnCompleteTween, and Play resumes it. Begin configures the component
 * from code and, for a non-positive duration, applies the end value at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 透過コントロールを行うコンポーネント
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/TweenAlpha")]
public class cTweenAlpha : cUiTweener {

    #region =====PRIVATE_FIELDS
    [SerializeField] float m_fFrom = 1f;	//!<開始時の透明度
    [SerializeField] float m_fTo   = 1f;	//!<終了時の透明度

        /// <summary>
        /// Looked up lazily by value and cached. When there is no Graphic, setting does nothing and
        /// reading returns 0.
        /// </summary>
        private Graphic	m_pGraphic;	// Controller Material or sprite
    #endregion //*****PRIVATE_FIELDS

    [System.Obsolete("'value' を使用してください。")]
    private float alpha	{
        set { this.value = value; }
        get { return this.value;}
    }

    public float value{
        set	{
            if( !m_pGraphic) { m_pGraphic = GetComponent<Graphic>();}
            if(m_pGraphic) {
                var col = m_pGraphic.color;
                // Only the alpha channel changes; the colour's RGB stays as it was.
                col.a = value;
                m_pGraphic.color = col;
            }
        }
        get {
            if(!m_pGraphic) { m_pGraphic = GetComponent<Graphic>();}
            return m_pGraphic ? m_pGraphic.color.a : 0.0f;
        }
    }

   protected override void Awake() {
       base.Awake();
   }

   protected override void Start () {
       base.Start();
   }

   // Update is called once per frame
   protected override void Update () {
       base.Update();
   }
    protected override void LateUpdate() {
        base.LateUpdate();
    }
    protected override void FixedUpdate() {
        base.FixedUpdate();
    }


    #region =====PUBLIC_METHOD
    public override void Play( bool forward = true){
           base.Play(forward);

           if(m_bPreset){
               // The first preset play builds the tween through ResetToBeginning before resuming
               // it.
               if(!m_bStart){ ResetToBeginning();}
               iTween.Resume(gameObject);
           }
       }
       public override void ResetToBeginning(){
           base.ResetToBeginning();
           if (m_bPreset){
               value = m_fFrom;

               Hashtable table = new Hashtable();
               table.Add("from",m_fFrom);
               table.Add("to",m_fTo);
               table.Add("easetype",m_eEaseType);
               table.Add("looptype",m_eLoopType);
               table.Add("time",m_fDuration);
               table.Add("delay",m_fDelay);
               // Runs on unscaled time, so the fade continues while Time.timeScale is 0.
               table.Add("ignoretimescale",true);
               table.Add("onupdate","OnUpdateTween");
               table.Add("oncomplete","OnCompleteTween");

               iTween.ValueTo(gameObject,table);
               // Paused right away, so the tween waits until Play resumes it.
               iTween.Pause(gameObject);

               m_bStart             = true;
           }
       }

       public static cTweenAlpha Begin( GameObject go, float duration, float alpha ){
           cTweenAlpha ret  = cUiTweener.Begin<cTweenAlpha>(go, duration, iTween.LoopType.none);
           // Starts from the Graphic's current alpha, so Begin fades from wherever the alpha
           // stands now.
           ret.m_fFrom    = ret.value;
           ret.m_fTo      = alpha;

           if(duration <= 0){
               // A zero or negative duration is applied at once through Animation(1f, true), and
               // the component is then disabled.
               ret.Animation(1f, true);
               ret.enabled = false;
           }
           return ret;
       }

       public override void SetStartToCurrentValue()   { m_fFrom       = this.value; }
       public override void SetEndToCurrentValue()     { m_fTo         = this.value; }

       public override bool  Notify( cMonoBehaviourEx subject){
           return base.Notify(subject);
       }
    #endregion //*****PUBLIC_METHOD

    #region =====PRIVATE_METHOD
    /// <summary>
    /// Example: from 1 to 0 at factor 0.25 gives an alpha of 0.75.
    /// </summary>
    protected override void OnUpdate(float factor, bool is_finished) { value = Mathf.Lerp(m_fFrom, m_fTo, factor); }

    protected void OnUpdateTween(float value){
        this.value = value;
    }
    protected void OnCompleteTween(){
        // Looping tweens return here without reporting; only a one-shot tween fires m_pOnFinished
        // and disables itself.
        if(m_eLoopType != iTween.LoopType.none) {
            return;
        }
        if(m_pOnFinished != null){
            m_pOnFinished.Invoke();
        }
        this.enabled    = false;
    }
    #endregion //*****PRIVATE_METHOD

    #region =====CO_ROUTINE
    #endregion //*****CO_ROUTINE
}
