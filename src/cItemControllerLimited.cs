/*
 * Caps a cInfiniteScroll list at m_Max items. When the scroll calls OnPostSetupItems, the
 * controller registers OnUpdateItem once and makes the parent ScrollRect elastic. It also sizes
 * its own RectTransform along the scroll axis for m_Max items. OnUpdateItem then shows only items
 * whose index is in range. The centering hooks are left empty for subclasses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Library.Common;

/// 制限付きアイテムコントローラクラス
[AddComponentMenu("Script/Behaviour/UserInterface/ItemControllerLimited")]
[RequireComponent(typeof(cInfiniteScroll))]
public class cItemControllerLimited : UIBehaviour, IInfiniteScrollSetup
{

  #region エディタで設定するメンバ変数

  /// 表示する最大数（コンポーネントのUI.Textで設定した場合、エディタでの設定は無視される）
  [Range(1f , 999f)]
  [SerializeField]
  protected int m_Max = 30;

  /// 端数
  [Range(0 , 10)]
  [SerializeField]
  private int m_OverflowCount = 2;

  #endregion

  #region メンバ変数

  // インフラスクロール.
  protected cInfiniteScroll m_InfiniteScroll;
  protected cInfiniteScroll InfiniteScroll {
    get {
      // RequireComponent keeps a cInfiniteScroll on this GameObject, so the lazy lookup normally
      // succeeds once and is then cached.
      if (m_InfiniteScroll) return m_InfiniteScroll;
      m_InfiniteScroll = GetComponent<cInfiniteScroll>();
      return m_InfiniteScroll;
    }
  }

  /// スクロールビュー
  private ScrollRect m_ScrollRect;

  //! サイズ調整のスケール値
  private float m_ScaleValue = 1.0f;

  #endregion


  /// 表示数
  public int LimitCount
  {
    get { return this.m_Max; }
    // A new value affects OnUpdateItem at once, but the content size changes only on the next
    // OnPostSetupItems.
    set { m_Max = value; }
  }


  public bool IsSetup
  {
    get;
    private set; }


  //
  // 以下、メソッド.
  //

  public virtual void OnForwardSetupItems (
  )
  {
  }
  public virtual void OnPostSetupItems (
  )
  {
    if (!m_ScrollRect) {
      m_ScrollRect = GetComponentInParent <ScrollRect>();
    }
    // IsSetup stops repeated setup calls from adding OnUpdateItem as a listener more than once.
    // The sizing below still runs on every call.
    if (!IsSetup)
    {
      // コールバックメソッドを登録.
      InfiniteScroll.OnUpdateItem.AddListener(OnUpdateItem);

      // スクロールの移動タイプを設定.
      if(m_ScrollRect) {
        m_ScrollRect.movementType = ScrollRect.MovementType.Elastic;
      }
    }
    
    // キャンバスのスケール値を取得.
    var canvasScaler = GetComponentInParent <CanvasScaler>();
    
    // アイテムコントローラ内に枠線代わりに入れていると手前側で
    // うまく計算できないので苦肉の策
    float absHeight = Mathf.Abs((this.transform.parent as RectTransform).sizeDelta.y);

    // 加減算のヒットエリアを操作できるよう一時的に入れる.
    var contentSizeFitter = GetComponent <ContentSizeFitter>();
    if(contentSizeFitter) {
      // A ContentSizeFitter drives the size on the axis it fits. Setting the scroll axis to
      // Unconstrained lets the sizeDelta written below stay in place.
      if(InfiniteScroll.Direction == cInfiniteScroll.eDirection.Horizontal) {
        contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
      } else {
        contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
      }
    }

    // アイテム表示数からアイテムコントローラのサイズを調整.
    var rectTransform = GetComponent <RectTransform>();
    var sizeDelta = rectTransform.sizeDelta;
    // The scroll-axis size is the item size times the limit. ItemScale 100 with m_Max 30 gives 3000. A result
    // shorter than the parent's size on that axis is set to 0.
    if(InfiniteScroll.Direction == cInfiniteScroll.eDirection.Horizontal) {
      float absWidth = Mathf.Abs((this.transform.parent as RectTransform).sizeDelta.x);
      sizeDelta.x = InfiniteScroll.ItemScale * this.m_Max;
      if(sizeDelta.x < absWidth) {
        sizeDelta.x = 0.0f;
      }
    } else {
      sizeDelta.y = InfiniteScroll.ItemScale * this.m_Max;
      if(sizeDelta.y < absHeight) {
        sizeDelta.y = 0.0f;
      }
    }
    rectTransform.sizeDelta = sizeDelta;

    // セットアップ済み
    IsSetup = true;
  }


  /// アイテム情報を更新.
  public virtual void OnUpdateItem(int itemCount, GameObject obj)
  {
    // Example: with m_Max 30, indices 0 through 29 stay active, while -1 and 30 are deactivated.
    obj.SafeSetActivate(itemCount >= 0 && itemCount < m_Max, false);
  }


  /// アイテム振り分け事前処理.
  public virtual void OnCenterMove(GameObject go)
  {
  }


  /// アイテム振り分け集中処理.
  public virtual void OnCenterChanging(GameObject go)
  {
  }


  /// アイテム振り分け事後処理.
  public virtual void OnCenterChanged (GameObject go) {
  }
}
