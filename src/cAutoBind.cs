/*
 * Queues LoadObject as a pseudo coroutine on Start and keeps the asset bundle name and load state.
 * On destroy it releases the bundle through cSystem.AssetBundleMgr once loading has finished. The
 * base LoadObject only returns IsNotLoad. Unless overridden, it finishes at once when IsNotLoad is
 * set and otherwise is called again every frame.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Library.Common;

/** @brief リソース自動バインディング機能の提供.
*/
[AddComponentMenu("Scripts/Behaviour/Base/AutoBind")]
public class cAutoBind : cActor
{
  #region フィールド

  /// ロードの完了.
  [SerializeField]
  private bool m_IsLoadFinished;

  /// フレームをまたいで自動反映.
  [SerializeField]
  private bool m_AutoSync;

  /// ロード完了後に起動するイベント.
  [SerializeField]
  protected UnityEvent m_OnLoadFinishedEditor;

  /// ロード完了後に起動するイベント.
  protected Action m_OnLoadFinished;

  /// オブジェクトロードのリクエスト.
  protected bool m_RequestObject;

  #endregion // フィールド


  #region フィールド(インスペクタ表示用)

  /// アセットバンドル名.
  [SerializeField]
  protected string m_AssetBundleName = string.Empty;

  /// アセットバンドル内に格納された同名アセット名.
  [SerializeField]
  protected string m_AssetName = string.Empty;

  #endregion // フィールド


  #region フィールド(コルーチン管理用)

  /// ロード処理のコルーチンID.
  private int m_CoID = COROUTINE_ID_NONE;

  #endregion // フィールド(コルーチン管理用)


  #region プロパティ(公開用)

  /** アセットバンドル名プロパティ.
  */
  public string AssetBundleName { get { return m_AssetBundleName; } set { m_AssetBundleName = value; } }


  /** ロード処理完了プロパティ.
  */
  public bool IsLoadFinished { get { return m_IsLoadFinished; } set { m_IsLoadFinished = value; } }


  /** ロード完了後に起動する処理の設定.
  */
  public Action OnLoadFinished { set { m_OnLoadFinished = value; } }


  /** 自動反映処理の設定.
  */
  public bool AutoSync { set { m_AutoSync = value; } }


  /** リソースの根本的なリンク切りの設定.
  */
  public bool IsNotLoad { private get; set; }


  /** ロード待機.
  */
  public bool IsWaitLoad { protected get; set; }

  #endregion // プロパティ(公開用)


  #region メソッド(Monobehaviour)

  protected override void OnDestroy()
  {
    base.OnDestroy();
    
    // 終了時の処理
    // 根本的なリンク切りがされてたらリリースしない
    if (IsLoadFinished && IsNotLoad == false)
    {
      // Skipped when loading has not finished or IsNotLoad is true, so no release happens for a
      // bundle this object did not load.
      cSystem.AssetBundleMgr.Release(m_AssetBundleName);
    }
  }


  protected override void Start()
  {
    base.Start();
    // m_CoID keeps the ID from the first registration, so calling Start again does not queue a
    // second load.
    if(m_CoID == COROUTINE_ID_NONE)
    {
      m_CoID = PlayCoroutine(LoadObject);
    }
  }

  #endregion // メソッド(Monobehaviour)


  #region メソッド(メッセージ通知)

  /** オーバーライド.
  */
  protected virtual bool LoadObject()
  {
    return IsNotLoad;
  }

  /** オーバーライド.
  */
  public override bool Notify(cMonoBehaviourEx subject)
  {
    // A false result ends the notification here and base.Notify is not called.
    if (telvarenUtility.CheckNotifyAssetBundleConnectError(subject) == false)
    {
      return false;
    }

    return base.Notify(subject);
  }

  #endregion // メソッド(メッセージ通知)
}
