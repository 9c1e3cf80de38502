/*
 * Shows an integer in the attached Text as Header + number + Footer, either written at once or
 * tweened by iTween from a start value to a target. Every SetValue overload funnels into the
 * four-argument one, which stores the target in m_nFrom, sets m_bChanged and, when IncludeChildren
 * is on, pushes the same settings and value to the cNumber components below it. LateUpdate
 * rebuilds the text only when that flag is set. iTween reports progress by calling Value_OnUpdate
 * and Complete by name. Numbers appear as plain digits, with group separators, or as Roman
 * numerals.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Text;
using Library.Common;
using Library.Editor;
using System.Text.RegularExpressions;

/// <summary>
/// 数値表示管理.
/// </summary>
[RequireComponent(typeof(Text))]
[AddComponentMenu("Scripts/Library/System/Number")]
public sealed class cNumber : cMonoBehaviourEx
{
    /// <summary>
    /// Signature of __CompleteCallback, which Complete invokes when a tween ends.
    /// </summary>
    public delegate void OnComplete();

    /// <summary>
    /// Tag patterns removed by CheckRichCode. Each label is a regular expression, and the values
    /// run 0 to 7 with no gaps, so CheckRichCode can cast its loop index to this type. The lazy .*?
    /// stops at the first closing bracket, so "&lt;color=red&gt;" is removed whole and the text
    /// after it stays.
    /// </summary>
    enum eRichType
    {
        [LabeledEnum("<color=.*?>")] ColorBegin = 0,
        [LabeledEnum("<size=.*?>")] SizeBegin,
        [LabeledEnum("<i>")] ItalicBegin,
        [LabeledEnum("<b>")] BoldBegin,

        [LabeledEnum("</color>")] ColorEnd,
        [LabeledEnum("</size>")] SizeEnd,
        [LabeledEnum("</i>")] ItalicEnd,
        [LabeledEnum("</b>")] BoldEnd,
    }

    /// <summary>
    /// Roman numeral steps in descending order, each value paired with the letters it appends.
    /// LimitOver has no letters and only serves as the upper bound in ConvertRomanNumeral.
    /// </summary>
    enum eRomanType
    {
        [LabeledEnum("")] LimitOver = 4000,
        [LabeledEnum("M")] Thousand = 1000,
        [LabeledEnum("CM")] NineHundred = 900,
        [LabeledEnum("D")]FiveHundred = 500,
        [LabeledEnum("CD")] FourHundred = 400,
        [LabeledEnum("C")] OneHundred = 100,
        [LabeledEnum("XC")] Ninety = 90,
        [LabeledEnum("L")] Fifty = 50,
        [LabeledEnum("XL")] Forty = 40,
        [LabeledEnum("X")] Ten = 10,
        [LabeledEnum("IX")] Nine = 9,
        [LabeledEnum("V")] Five = 5,
        [LabeledEnum("IV")] Four = 4,
        [LabeledEnum("I")] One = 1,
    }

    #region private
    [Tooltip("ヘッダー")]
    [SerializeField] private string Header;                             // ヘッダー文字列
    [SerializeField]
    [Tooltip("フッター")]
    private string Footer;                                              // フッター文字列
    [SerializeField]
    [Range(0, 10)][Tooltip("挙動時間")]
    private float Time = 0;                                             // 挙動時間
    [SerializeField]
    [Tooltip("挙動タイプ")]
    private iTween.EaseType EaseType = iTween.EaseType.linear;          // 挙動タイプ
    #endregion

    #region public
    /// <summary>
    /// Invoked by Complete, so it fires only for tweened changes and not for instant writes.
    /// </summary>
    public OnComplete __CompleteCallback;                               // 完了コールバック
    #endregion

    #region private
    /// <summary>
    /// Last target passed to SetValue. Overloads without a from argument start here, so successive
    /// calls animate from the previous target.
    /// </summary>
    private int m_nFrom = 0;                                            // 開始数
    /// <summary>
    /// Filled once by InitChild. It also holds this component, because GetComponentsInChildren
    /// includes the object's own components; SetValue skips it.
    /// </summary>
    private List<cNumber> m_pChildren = new List<cNumber>();            // 子
    #region Component
    private Text m_pLabel = null;                                       // ラベル
    /// <summary>
    /// Looks up the required Text on first use and caches it.
    /// </summary>
    private Text Label
    {
        get
        {
            if (m_pLabel == null)
            {
                m_pLabel = GetComponent<Text>();
            }
            return m_pLabel;
        }
    }
    #endregion
    /// <summary>
    /// Value currently displayed, written by SetValue for instant changes and by Value_OnUpdate
    /// during a tween.
    /// </summary>
    private int m_nNow = 0;                                             // 表示数
    /// <summary>
    /// LateUpdate rewrites the text once and clears this flag, so several changes in one frame cost
    /// a single rebuild.
    /// </summary>
    private bool m_bChanged = false;                                    // 値変更フラグ
    [SerializeField]
    private bool IncludeChildren = false;                               // 子も設定する
    [SerializeField]
    [Tooltip("RichCodeの影響判定")]
    private bool AffectedRichCode = false;                              // RichCodeの影響を受けるかどうか
    [SerializeField]
    [Tooltip("ローマ数字変換\n(1～3999まで有効)\n\n※カンマ設定有効時は機能しません。")]
    private bool m_RomanNumeral = false;                                // ローマ数字に変換するかどうか
    #endregion

    #region
    public string __Header
    {
        // Setting through this property strips rich text tags unless AffectedRichCode is on;
        // assigning the field directly does not.
        set { Header = value; CheckRichCode(); }
    }
    public string __Footer
    {
        set { Footer = value; CheckRichCode(); }
    }

    /// <summary>
    /// Selects the "#,0" format, e.g. 1234567 becomes 1,234,567 with the current culture's group
    /// separator. It takes precedence over Roman numerals.
    /// </summary>
    public bool __IsComma
    {
        set;
        private get;
    }

    /// <summary>
    /// Set by Start or SetLabelString. Once true, Awake and Start skip their work, so text written
    /// by SetLabelString is not replaced by the start value.
    /// </summary>
    public bool IsInit
    {
        get;
        private set;
    }

    /// <summary>
    /// Read only by InitChild, which shows it here and copies it to every component found.
    /// </summary>
    public int InitValue
    {
        private get;
        set;
    }

    public int Data
    {
        get { return m_nNow; }
    }

    public bool UseRomanNumeral
    {
        set { m_RomanNumeral = value; }
    }
    #endregion

    #region MonoBehaviour methods
    /// <summary>
    /// Awake事前処理関数.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (IsInit)
        {
            return;
        }
        // Awake shows the start value, normally 0, and never converts to Roman numerals; that
        // happens only in LateUpdate.
        if (__IsComma)
        {
            Label.text = Header + string.Format("{0:#,0}", m_nFrom) + Footer;
        }
        else
        {
            Label.text = Header + m_nFrom.ToString() + Footer;
        }
    }

    /// <summary>
    /// Start事前処理関数.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        if (IsInit)
        {
            return;
        }
        // InitChild applies InitValue through SetValue before IsInit is set.
        InitChild();
        IsInit = true;
    }

    /// <summary>
    /// LateUpdate事前処理関数
    /// </summary>
    protected override void LateUpdate()
    {
        base.LateUpdate();
        if (!m_bChanged)
        {
            return;
        }
        if (Label == null)
        {
            return;
        }
        // Without commas, ConvertRomanNumeral still returns plain decimal text unless Roman mode
        // is on.
        if (__IsComma)
        {
            Label.text = Header + string.Format("{0:#,0}", m_nNow) + Footer;
        }
        else
        {
            Label.text = Header + ConvertRomanNumeral(m_nNow) + Footer;
           
        }
        
        m_bChanged = false;
    }
    #endregion

    /// <summary>
    /// Greedy subtraction over the steps. For 1994: M leaves 994, CM leaves 94, XC leaves 4, IV
    /// leaves 0, giving "MCMXCIV". Values above 4000 give an empty string, as do zero and
    /// negatives, since no step fits them.
    /// </summary>
    private string ConvertRomanNumeral(int data)
    {
        if(!m_RomanNumeral)
        {
            return data.ToString();
        }
        int num = data;
        StringBuilder RomanString = new StringBuilder();
        if(num <= (int)eRomanType.LimitOver)
        {
            // Runs once per enum name, 14 times. Index 13 has no case and is skipped, and the
            // switch fixes the descending order.
            for (int i = 0; i < Enum.GetNames(typeof(eRomanType)).Length; i++)
            {
                eRomanType type = eRomanType.LimitOver;
                switch (i)
                {
                    case 0: type = eRomanType.Thousand; break;
                    case 1: type = eRomanType.NineHundred; break;
                    case 2: type = eRomanType.FiveHundred; break;
                    case 3: type = eRomanType.FourHundred; break;
                    case 4: type = eRomanType.OneHundred; break;
                    case 5: type = eRomanType.Ninety; break;
                    case 6: type = eRomanType.Fifty; break;
                    case 7: type = eRomanType.Forty; break;
                    case 8: type = eRomanType.Ten; break;
                    case 9: type = eRomanType.Nine; break;
                    case 10:type = eRomanType.Five; break;
                    case 11: type = eRomanType.Four; break;
                    case 12: type = eRomanType.One; break;
                    default:
                        continue;
                }
                while (num >= (int)type)
                {
                    RomanString.Append(LabeledEnumAttribute.GetLabel(type));
                    num -= (int)type;
                }
            }
        }
        return RomanString.ToString();
    }

    /// <summary>
    /// Removes each eRichType pattern from Header and Footer so the label shows no markup.
    /// </summary>
    private void CheckRichCode()
    {
        if(AffectedRichCode)
        {
            return;
        }

        for (int i = 0; i < Enum.GetNames(typeof(eRichType)).Length; i++)
        {
            string replace = LabeledEnumAttribute.GetLabel((eRichType)i);
            Header = Regex.Replace(Header, replace, string.Empty);
            Footer = Regex.Replace(Footer, replace, string.Empty);

        }
    }

    /// <summary>
    /// 子初期化処理.
    /// </summary>
    private void InitChild()
    {
        // 既に初期化済みの場合
        if (m_pChildren != null && m_pChildren.Count > 0)
        {
            // A non-empty list means initialisation already ran. This also ends the recursion when
            // the SetValue call below, with IncludeChildren on, calls InitChild again.
            return;
        }

        // 子の取得
        cNumber[] cmps = transform.GetComponentsInChildren<cNumber>(true);
        // The true argument makes the search include components on inactive objects.
        if (cmps != null)
        {
            if (m_pChildren == null)
            {
                m_pChildren = new List<cNumber>();
            }
            m_pChildren.AddRange(cmps);

            // 値設定
            SetValue(InitValue);

            // 子にも初期値の値を設定
            foreach (var cmp in cmps)
            {
                // This also sets this component's own InitValue, since it is in the array.
                cmp.InitValue = InitValue;
            }
        }
    }

    /// <summary>
    /// 数値設定.
    /// </summary>
    /// <param name="value">設定値.</param>
    public void SetValue(int value)
    {
        // These overloads fill omitted arguments with m_nFrom, the serialized Time and the
        // serialized EaseType.
        SetValue(value, m_nFrom, Time, EaseType);
    }
    /// <summary>
    /// 数値設定.
    /// </summary>
    /// <param name="value">設定値.</param>
    /// <param name="from">開始値.</param>
    public void SetValue(int value, int from)
    {
        SetValue(value, from, Time, EaseType);
    }
    /// <summary>
    /// 数値設定.
    /// </summary>
    /// <param name="value">設定値.</param>
    /// <param name="type">ease type.</param>
    public void SetValue(int value, iTween.EaseType type)
    {
        SetValue(value, m_nFrom, Time, type);
    }
    /// <summary>
    /// 数値設定
    /// </summary>
    /// <param name="value">設定値.</param>
    /// <param name="from">開始値.</param>
    public void SetValue(int value, int from, iTween.EaseType type)
    {
        SetValue(value, from, Time, type);
    }
    /// <summary>
    /// 数値設定
    /// </summary>
    /// <param name="value">設定値</param>
    /// <param name="type">ease type.</param>
    public void SetValue(int value, float speed, iTween.EaseType type)
    {
        SetValue(value, m_nFrom, speed, type);
    }
    /// <summary>
    /// 数値設定.
    /// </summary>
    /// <param name="value">設定値.</param>
    /// <param name="from">開始値.</param>
    /// <param name="speed">時間.</param>
    public void SetValue(int value, int from, float speed)
    {
        SetValue(value, from, speed, EaseType);
    }
    /// <summary>
    /// 数値設定.
    /// </summary>
    /// <param name="value">設定値.</param>
    /// <param name="speed">時間.</param>
    public void SetValue(int value, float speed)
    {
        SetValue(value, m_nFrom, speed, EaseType);
    }

    /// <summary>
    /// 数値設定.
    /// </summary>
    /// <param name="value">設定値.</param>
    /// <param name="from">開始値.</param>
    /// <param name="time">時間.</param>
    public void SetValue(int value, int from, float time, iTween.EaseType type)
    {
        // 0秒の場合即時書き換え
        if (time <= 0)
        {
            // An instant write never calls Complete, so __CompleteCallback does not fire.
            m_nNow = value;
        }
        else
        {
            // iTween設定
            iTween.Stop(m_pInfo.GameObject);
            // Stop cancels any tween already on that object. iTween then calls Value_OnUpdate each
            // step and Complete at the end by method name, so both must keep their names.
            iTween.ValueTo(m_pInfo.GameObject, iTween.Hash("from", from, "to", value, "time", time, "oncomplete", "Complete", "onupdate", "Value_OnUpdate", "easetype", type));
        }
        // Becomes the default start for the next call, even while this tween is still running.
        m_nFrom = value;

        // 子書き換え
        if (IncludeChildren)
        {
            // Fills the child list on first use.
            InitChild();
            for (int nIndex = 0; nIndex < m_pChildren.Count; nIndex++)
            {
                if (m_pChildren[nIndex] == this)
                {
                    continue;
                }
                // Header and Footer go through the child's setters, so each child strips tags by
                // its own AffectedRichCode. It then runs the same change with the same from value.
                m_pChildren[nIndex].__IsComma = __IsComma;
                m_pChildren[nIndex].__Header = Header;
                m_pChildren[nIndex].__Footer = Footer;
                m_pChildren[nIndex].SetValue(value, from, time, type);
            }
        }
        // Even during a tween this refreshes the label on the next LateUpdate.
        m_bChanged = true;
    }

    /// <summary>
    /// 文字列設定.
    /// </summary>
    /// <param name="str">設定値</param>
    public static void SetLabelString(ref cNumber cmp, string str)
    {
        if (cmp == null)
        {
            return;
        }
        // Marking as initialised stops Awake and Start from overwriting this text. A later
        // SetValue still replaces it in LateUpdate.
        cmp.IsInit = true;
        cmp.Label.text = str;
    }

    /// <summary>
    /// cNumber コンポーネントに初期値を設定
    /// </summary>
    /// <param name="value">数値</param>
    public static void Create(ref cNumber cmp, int value)
    {
        if (cmp == null)
        {
            return;
        }
        // Sets InitValue first so a later InitChild applies this value. The SetValue call tweens
        // from m_nFrom when Time is above zero.
        cmp.InitValue = value;
        cmp.SetValue(value);
    }
    #region private function
    /// <summary>
    /// 数値書き換え通知.
    /// </summary>
    /// <param name="value">値.</param>
    private void Value_OnUpdate(float value)
    {
        // The cast truncates toward zero, so a tween value of 12.9 shows 12.
        m_nNow = (int)value;
        m_bChanged = true;
    }

    /// <summary>
    /// 数値変化終了通知.
    /// </summary>
    public void Complete()
    {
        if (__CompleteCallback != null)
        {
            __CompleteCallback();
        }
        // Redraws the label on the next LateUpdate after the callback has run.
        m_bChanged = true;
    }
    #endregion
}
