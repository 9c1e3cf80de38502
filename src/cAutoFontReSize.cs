/*
 * Fits a UI Text to its string length by setting either its font size or its object's scale from a
 * list of length thresholds, including in edit mode. OnEnable resets to the default font size and
 * unit scale, and then Update calls ChangeFont every frame, which applies the first threshold the
 * text length reaches.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 길이에 따른 자동 폰트 변경.
/// </summary>
[ExecuteInEditMode]
public class cAutoFontReSize : MonoBehaviour 
{
    enum eCHANGE_TYPE
    {
        CHANGE_NO,
        CHANGE_SIZE,	// 폰트 크기 변경.
        CHANGE_SCALE,	// 오브젝트의 스케일 변경.
    }
    /// <summary>
    /// With CHANGE_NO, ChangeFont returns at once, so only the InitSize reset takes effect.
    /// </summary>
    [SerializeField]    eCHANGE_TYPE m_ChangeType = eCHANGE_TYPE.CHANGE_NO;
    [SerializeField]
    int m_DefaultFontSize;                          // 기본 폰트 크기.
    [SerializeField]
    int[] m_ChangeFontSize;                         // 변경되는 폰트 크기.
    [SerializeField]
    Vector3[] m_ChangeScale;                        // 변경되는 Scale.
    /// <summary>
    /// Thresholds are checked in array order and the first match wins, so list the longest first;
    /// index i selects the same index in m_ChangeFontSize or m_ChangeScale. For example, lengths
    /// {20,10} with sizes {18,24} give a 15-character text size 24.
    /// </summary>
    [SerializeField]
    int[] m_ChangeLength;                           // 변경되는 길이.
    Text m_Text;                                    // 자신의 Text.

	void Awake ()
	{
        m_Text = GetComponent<Text>();
    }
	
    void Start()
    {
    }

    void OnEnable()
    {
        InitSize();
    }

    public void InitSize()
    {
        // InitSize is public and may run before Awake, so the Text is looked up here as well.
        if (m_Text == null)
        {
            m_Text = GetComponent<Text>();
        }

        if( null != m_Text )
        {
            m_Text.fontSize = m_DefaultFontSize;
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        ChangeFont();
	}

    /// <summary>
    /// 글자 길이에 따라 폰트 변경.
    /// </summary>
    public void ChangeFont()
    {
        if (m_ChangeType == eCHANGE_TYPE.CHANGE_NO)
        {
            return;
        }
        else if (m_ChangeType == eCHANGE_TYPE.CHANGE_SIZE)
        {
            for (int i = 0; i < m_ChangeLength.Length; ++i)
            {
                // When no threshold matches, the last applied size stays in place; only InitSize
                // restores the default.
                if (m_Text.text.Length >= m_ChangeLength[i])
                {
                    m_Text.fontSize = m_ChangeFontSize[i];
                    return;
                }
            }
        }
        else if (m_ChangeType == eCHANGE_TYPE.CHANGE_SCALE)
        {
            for (int i = 0; i < m_ChangeLength.Length; ++i)
            {
                if (m_Text.text.Length >= m_ChangeLength[i])
                {
                    transform.localScale = m_ChangeScale[i];
                    return;
                }
            }
        }
    }
}
