/*
 * Shows one colour on a UI Image. When its start event fires, it hands that colour to the callback
 * registered through SetCallBack.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// サンプルカラー
/// </summary>
public class cSampleColor : MonoBehaviour
{

    [Header("サンプルカラーの色")]
    [SerializeField]
    // カラー画像
    private Image m_TileColor;

    public delegate void SCCallBack(Color color);
    /// <summary>
    /// Holds only one callback, and each SetCallBack call replaces the previous one. While it is
    /// null, OnStartCallBack only logs NG.
    /// </summary>
    private SCCallBack  sampleCB = null;

    public void SetCallBack(SCCallBack cb)
    {
        sampleCB = cb;
    }
    // 色設定
    public void SetSampleColor(Color set_color)
    {
        if (m_TileColor != null)
        {
            m_TileColor.color = set_color;
        }
    }

    // 着色イベント
    public void OnStartCallBack()
    {
        if (null != sampleCB)
        {
            sampleCB(m_TileColor.color);
            Debug.Log("cSampleColor : OnStartCallBack OK");
        }
        else
            Debug.Log("cSampleColor : OnStartCallBack NG");
    }


}
