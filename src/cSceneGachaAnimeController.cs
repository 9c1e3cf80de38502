/*
 * Holds eight scene objects for the gacha animation sequence, assigned in the Unity Inspector, and
 * hands each one out through its own getter. The class itself plays, shows or hides none of them;
 * other code fetches an object and drives it. No state changes after load, so every getter returns
 * the same reference on each call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャアニメーションのコントローラー
/// ガチャアニメーションクラスを使用するので継承はしない
/// </summary>
public class cSceneGachaAnimeController : MonoBehaviour {

    // ガチャのアニメーションオブジェクト
    [SerializeField] [Header( "ガチャのアニメーションオブジェクト" )] private GameObject m_AnimeObjStart;    // スタート
    /// <summary>
    /// The Header above covers these fields too in the Inspector; all are private and set only
    /// through serialization, never written by this class.
    /// </summary>
    [SerializeField] private GameObject m_AnimeObjLoop;     // ループ
    [SerializeField] private GameObject m_AnimeObjTap;      // 触る
    [SerializeField] private GameObject m_AnimeObjKoutyo;   // 好調
    [SerializeField] private GameObject m_AnimeObjOpen1;    // シーケンス１
    [SerializeField] private GameObject m_AnimeObjOpen2;    // シーケンス２
    [SerializeField] private GameObject m_AnimeObjResult;   // 結果
    [SerializeField] private GameObject m_AnimeObjWhite;    // 白オブジェクト


    // Use this for initialization
    void Awake (  ) {
    }
	
    /// <summary>
    /// Awake and Start are both empty, so the fields keep exactly what the Inspector assigned.
    /// </summary>
    void Start (  ) {
    }

    // -------------------------------------------------------------------
    /// <summary>
    /// スタートアニメーションを取得
    /// </summary>
    public GameObject GetAnimeObjStart (  ) {
        // Like every getter below, this returns the field with no null check, so an unassigned
        // slot reaches the caller as null.
        return m_AnimeObjStart;
    }
    // -------------------------------------------------------------------
    /// <summary>
    /// ループアニメーションを取得
    /// </summary>
    public GameObject GetAnimeObjLoop (  ) {
        return m_AnimeObjLoop;
    }
    // -------------------------------------------------------------------
    /// <summary>
    /// タッチアニメーションを取得
    /// </summary>
    public GameObject GetAnimeObjTap (  ) {
        return m_AnimeObjTap;
    }

    // -------------------------------------------------------------------
    /// <summary>
    /// 好調アニメーションを取得
    /// </summary>
    public GameObject GetAnimeObjKoutyo (  ) {
        return m_AnimeObjKoutyo;
    }
    // -------------------------------------------------------------------
    /// <summary>
    /// オープンアニメーション１を取得
    /// </summary>
    public GameObject GetAnimeObjOpen1 (  ) {
        return m_AnimeObjOpen1;
    }
    // -------------------------------------------------------------------
    /// <summary>
    /// オープンアニメーション２を取得
    /// </summary>
    public GameObject GetAnimeObjOpen2 (  ) {
        return m_AnimeObjOpen2;
    }
    // -------------------------------------------------------------------
    /// <summary>
    /// 結果アニメーションを取得
    /// </summary>
    public GameObject GetAnimeObjResult (  ) {
        return m_AnimeObjResult;
    }
    // -------------------------------------------------------------------
    /// <summary>
    /// ホワイトオブジェクトを取得
    /// </summary>
    public GameObject GetAnimeObjWhite (  ) {
        // The white object is returned just like the animation objects, and nothing here changes
        // its state.
        return m_AnimeObjWhite;
    }
}
