/*
 * Keeps the camera between m_Near and m_Far from the Axis transform and facing it. LateUpdate
 * measures the current distance, clamps it, and stores the offset to the clamped point on the same
 * line. FixedUpdate applies that offset once, clears it, and turns the camera toward Axis, or
 * toward the world origin when Axis is unset.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/** @brief カメラを扱うスクリプトの基底クラス.
*/
[AddComponentMenu("Scripts/Behaviour/Base/Camera")]
public class cCamera : cActor
{
  #region 定数

  /// カメラの移動速度.
  protected readonly float SPEED_MOVE = 0.05f;

  /// 直上のZ軸の値制限.
  protected readonly float THETA_MAX = 179.999f;

  /// 直上のZ軸の値制限.
  protected readonly float THETA_MIN = 0.001f;

  #endregion // 定数

  #region フィールド

  /// ズーム値.
  protected float m_fZoom;

  /// 移動処理の途中保存.
  private Vector3 m_vBeforeAxisPosition;

  private Vector3 m_vMove;

  #endregion // フィールド

  #region フィールド(インスペクタ設定用)

  /// Z軸回転の制限.
  public float _fLimitTheta { protected get; set; }

  [SerializeField]
  private float m_Near = 1;

  [SerializeField]
  private float m_Far = 100;

  /// カメラ視点情報のトランスフォーム.
  public Transform Axis { protected get; set; }


  #endregion // フィールド(インスペクタ設定用)

  #region メソッド

  #region MonoBehaviour

  protected override void Awake()
  {
    base.Awake();
  }


  protected override void Start()
  {
    base.Start();

    Vector3 vAxisPosition = Vector3.zero;
    if (Axis)
    {
      vAxisPosition = Axis.position;
    }
    m_fZoom = Vector3.Distance(vAxisPosition, m_pInfo.Transform.position);
  }


  protected override void Update()
  {
    base.Update();
  }
  protected override void LateUpdate()
  {
    base.LateUpdate();

    Vector3 axisPos = Vector3.zero;
    Vector3 axisDir = Vector3.forward;

    if (Axis != null)
    {
      axisPos = Axis.position;
      // カメラ位置から注視点まで方向ベクトルを取る
      Vector3 vAxisDir = axisPos - m_pInfo.Transform.position;
      
      // ベクトルの大きさを取得.
      float vAxisMag = vAxisDir.magnitude;
      
      // Example: with Axis at the origin, the camera at (0,0,-150) and m_Far 100, the magnitude
      // 150 clamps to 100 and axisDir is (0,0,-1). m_vMove becomes (0,0,50), moving the camera to
      // (0,0,-100).
      if(vAxisMag > m_Far)
      {
        // 範囲外なら遠限界を採用.
        m_fZoom = m_Far;
      }
      else if(vAxisMag < m_Near)
      {
        // 範囲外なら近限界を採用.
        m_fZoom = m_Near;
      }
      else
      {
        m_fZoom = vAxisMag;
      }

      axisDir = -(vAxisDir.normalized);
      m_vMove = (axisPos + axisDir * m_fZoom) - m_pInfo.Transform.position;
    }
  }


  protected override void FixedUpdate()
  {
    m_pInfo.Transform.position += m_vMove;
    // Cleared after use so extra physics steps in the same frame do not repeat the move.
    // LateUpdate overwrites the value rather than adding to it.
    m_vMove = Vector3.zero;
    base.FixedUpdate();
    m_pInfo.Transform.LookAt(Axis != null ? Axis.position : Vector3.zero);
  }

  private void OnValidate()
  {
    if(m_Far < m_Near)
    {
      // Raises m_Far to m_Near whenever an inspector edit leaves it smaller.
      m_Far = m_Near;
    }
    if(m_Near > m_Far)
    {
      m_Near = m_Far;
    }
  }

  #endregion // Monobehaviou

  #region メソッド

  /// リソース変更などで原点がズレた時用の処理.
  public virtual void OnChangedMain() { }

  #endregion // メソッド

  #endregion // メソッド
}
