/*
 * Stores the setting number and colour a list button remembers; they are written through the
 * setters and read through the read-only properties.
 */
using UnityEngine;

/// <summary>
/// 設定変更ボタンのカラーステータス
/// </summary>

public class cSetListButtonStatus : MonoBehaviour
{
    public int m_Value { get; private set; } // 設定番号(0〜n)

    public Color m_Color { get; private set; } // カラー情報

    // 番号記憶処理
    public void SetClickItemData(int _val)
    {
        m_Value = _val;
    }

    // カラー記憶処理
    public void SetClickColorData(Color _color)
    {
        m_Color = _color;
    }

}
