/*
 * Turns a GameObject between two serialized Euler-angle triples by reading and writing
 * Transform.localEulerAngles. The base tweener's factor can drive OnUpdate, which lerps each angle
 * from m_vFrom to m_vTo; when m_bPreset is set, ResetToBeginning instead builds a paused iTween
 * that Play resumes. A RectTransform is tweened with iTween.ValueTo, whose values come back
 * through OnUpdateTween, and any other transform with iTween.RotateTo in local space.
 * OnCompleteTween finishes a non-looping run by calling m_pOnFinished and disabling the component.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu( "Scripts/Behaviour/UserInterface/TweenRotation" )]
public class cTweenRotation : cUiTweener
{
  /// <summary>
  /// Start angles in degrees, applied as localEulerAngles.
  /// </summary>
  [SerializeField]
  private Vector3 m_vFrom = Vector3.zero;
  /// <summary>
  /// End angles in degrees; they are lerped per component, not along the shortest arc.
  /// </summary>
  [SerializeField]
  private Vector3 m_vTo = Vector3.zero;

  //============================================================================
  /*
  * @brief   値
  * @note    
  *          普通にValueの中身を呼ぶと、実行時しか呼ばれないので、internal対応
  *          spriteData.mSpriteData.position
  *          みたいな記述もできるようになる
  *          menber valueの下位変数に値を設定できない。
  *          (C#でのstructure対応状況の仕様)
  *
  *          これと同じインデックスで
  *          m_vFrom, m_vToが並んでいるようにすること
  **/
  //==========================================
  [System.Obsolete( "'value' を使用してください。")]
  Vector3 angle
  {
    // Old name kept as a forwarder to value; the Obsolete attribute turns each use into a compiler
    // warning.
    get { return this.value; }
    set { this.value = value; }
  }

  public Vector3 value
  {
    get
    {
      if( m_pInfo == null )
      {
        // ここに入る場合は、１フレーム目の処理が、開始前に入ってきている場合
        // ObjectInfoのAwakeが走っていない状態なので、処理する
        m_pInfo = new cObjectInfo();
        m_pInfo.Initialize( gameObject );
      }

      if ( m_pInfo.Transform == null ) return Vector3.zero;
      // Unity reports localEulerAngles in the 0 to 360 range, so a start point captured from here
      // may differ from the angles that were written; for example, -90 reads back as 270.
      return m_pInfo == null ? Vector3.zero : m_pInfo.Transform.localEulerAngles;
    }

    set
    {
      if( m_pInfo == null )
      {
        // ここに入る場合は、１フレーム目の処理が、開始前に入ってきている場合
        // ObjectInfoのAwakeが走っていない状態なので、処理する
        m_pInfo = new cObjectInfo();
        m_pInfo.Initialize( gameObject );
      }

      if ( m_pInfo.Transform == null ) return;
      if ( m_pInfo != null )
      {
        // Euler angles apply the same way to a RectTransform and a Transform, so unlike position
        // no branch is needed.
        m_pInfo.Transform.localEulerAngles = value;
      }
    }
  }

  //============================================================================
  /*
  * @brief   初期化
  * @note    
              Awakeは、Createが終わったら呼ばれる
  **/
  //==========================================
  protected override void Awake()
  {
    base.Awake();
  }

  //============================================================================
  /*
  * @brief   開始
  * @note    
              Awakeの後で呼ばれる
  *           この時点では、OnEnableしていても呼ばれないので、注意
  **/
  //==========================================
  protected override void Start()
  {
    base.Start();
  }

  //============================================================================
  /*
  * @brief   更新
  **/
  //==========================================
  protected override void Update()
  {
    base.Update();
  }

  //============================================================================
  /*  
  * @brief   更新
  * @note    
              Updateの終わりに呼ばれる
  **/
  //==========================================
  protected override void LateUpdate()
  {
    base.LateUpdate();
  }

  //============================================================================
  /*  
  * @brief   更新
  * @note    
              一定間隔で呼ばれる
  **/
  //==========================================
  protected override void FixedUpdate()
  {
    base.FixedUpdate();
  }

  //============================================================================
  /*  
  * @brief   再生
  **/
  //==========================================
  public override void Play( bool forward = true )
  {
    base.Play( forward );

    // Only the preset path uses iTween; otherwise base.Play alone drives the tween.
    if( m_bPreset )
    {
      if( m_bStart == false )
      {
        // 開始していない場合は、OnEnableした直後など、
        // Start以前がトリガーの場合が通っている
        ResetToBeginning();
      }

      // Releases the pause that ResetToBeginning placed on the iTween.
      iTween.Resume( gameObject );
    }
  }

  //============================================================================
  /*
  * @brief   対象の値を初期値に戻す
  **/
  //==========================================
  public override void ResetToBeginning()
  {
    base.ResetToBeginning();

    if( m_bPreset )
    {
      // The object is set to the start angles first, so it holds them while the iTween waits
      // paused.
      value = m_vFrom;

      // iTween hash arguments: ignoretimescale keeps the tween running regardless of
      // Time.timeScale, and oncomplete is the method name iTween messages at the end.
      Hashtable arguments = new Hashtable();
      arguments.Add( "from", m_vFrom );
      arguments.Add( "to", m_vTo );
      arguments.Add( "easetype", m_eEaseType );
      arguments.Add( "looptype", m_eLoopType );
      arguments.Add( "time", m_fDuration );
      arguments.Add( "delay", m_fDelay );
      arguments.Add( "ignoretimescale", true );
      arguments.Add( "oncomplete", "OnCompleteTween" );
      
      // A RectTransform gets numeric interpolation via ValueTo, applied by OnUpdateTween; any
      // other transform is rotated directly by RotateTo toward m_vTo in local space.
      if( m_pInfo.Transform is RectTransform )
      {
        arguments.Add( "onupdate", "OnUpdateTween" );
        iTween.ValueTo( gameObject, arguments );
      }
      else
      {
        arguments.Add( "rotation", m_vTo );
        arguments.Add( "islocal", true );
        iTween.RotateTo( gameObject, arguments );
      }

      // Created paused; m_bStart marks it as built, so Play resumes it instead of rebuilding it.
      iTween.Pause( gameObject );

      m_bStart = true;
    }
  }
  //============================================================================
  /*
  * @brief   開始
  **/
  //==========================================
  static public cTweenRotation Begin( GameObject go, float duration, Vector3 rotation )
  {
    cTweenRotation source = Begin<cTweenRotation>( go, duration );
    // The current angles become the start, so the turn begins from the present orientation.
    source.m_vFrom = source.value;
    source.m_vTo = rotation;

    // 時間が0の場合は、ここで完了させてしまう。
    if( duration <= 0.0f )
    {
      // A duration of zero or less completes at once by calling Animation with factor 1 and the
      // finished flag, then disabling the component.
      source.Animation( 1.0f, true );
      source.enabled = false;
    }

    return source;
  }

  //============================================================================
  /*
  * @brief   オブジェクトの更新処理
  **/
  //==========================================
  public override bool Notify( cMonoBehaviourEx subject )
  {
    return base.Notify( subject );
  }

  public override void SetStartToCurrentValue()
  {
    m_vFrom = value;
  }

  public override void SetEndToCurrentValue()
  {
    m_vTo = value;
  }

  protected override void OnUpdate( float factor, bool is_finished )
  {
    // Each angle is lerped as a plain number with the factor clamped to 0..1; from (0,350,0) to
    // (0,10,0) at factor 0.5 gives (0,180,0).
    Vector3 rotation = value;
    rotation.x = Mathf.Lerp( m_vFrom.x, m_vTo.x, factor );
    rotation.y = Mathf.Lerp( m_vFrom.y, m_vTo.y, factor );
    rotation.z = Mathf.Lerp( m_vFrom.z, m_vTo.z, factor );
    value = rotation;
  }

  protected void OnUpdateTween( Vector3 value )
  {
    // Applies the vector that iTween.ValueTo supplies at each step.
    this.value = value;
  }

  protected void OnCompleteTween()
  {
    // Loops keep going, so completion handling runs only for LoopType.none: the finished callback
    // fires, then the component disables itself.
    if( m_eLoopType != iTween.LoopType.none )
    {
      return;
    }

    if( m_pOnFinished != null )
    {
      m_pOnFinished.Invoke();
    }

    enabled = false;
  }
}
