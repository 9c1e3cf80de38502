/*
 * One entry in the parts scroll list: a two-digit number, a name, a sprite and a selection frame.
 * cUnitEdit creates it, calls Init and the setters, then registers itself as the controller.
 * OnSelectParts lights this entry's frame and reports to that controller, which reads the number
 * and name back through GetStrNo and GetStrName. Each setter does nothing when its UI reference is
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 編集パーツクラス
/// </summary>
public class cEditParts : MonoBehaviour {

    [SerializeField]
    [Header( "番号文字テキスト" )]
    Text m_NoText;

    [Header( "パーツ名文字テキスト" )]
    [SerializeField]
    Text m_NameText;

    [SerializeField]
    [Header( "セレクト枠オブジェクト" )]
    GameObject m_SelectObj;

    [Header("パーツ画像")]
    [SerializeField]
    Image m_PartsImg;

    cUnitEdit m_UnitEditCtrl;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init()
    {
        SetPartsNo( 1 );
        SetPartsName( "テスト" );
        SetCursorActive( false );
    }

    public void SetUnitEditController( cUnitEdit set_unitedit )
    {
        m_UnitEditCtrl = set_unitedit;
    }

    public void SetPartsNo( int no )
    {
        if( m_NoText != null )
        {
            string addzero = string.Empty;

            // Values below 10 get a leading zero and the value is taken modulo 100, so 7 shows
            // "07", 12 shows "12" and 123 shows "23"; cUnitEdit parses this text back into the
            // part value.
            if( no < 10 )
            {
                addzero = "0";
            }

            string str = addzero +string.Empty + no % 100;
            m_NoText.text = str;
        }
    }

    public void SetPartsName( string set_name )
    {
        if( m_NameText != null )
        {
             m_NameText.text = set_name;
        }
    }

    public void SetPartsImg(Sprite set_sprite)
    {
        // A null sprite leaves the previous image and size unchanged.
        if (set_sprite == null)
            return;

        if (m_PartsImg != null)
        {
            m_PartsImg.sprite = set_sprite;

            Vector2 imgsize = new Vector2(m_PartsImg.sprite.rect.width, m_PartsImg.sprite.rect.height);
            Vector2 sizeDelta = m_PartsImg.rectTransform.sizeDelta;
            // Height is fixed at 110 and width follows the sprite's aspect ratio, capped at 170; a
            // 100x110 sprite gets width 100, and a 200x100 sprite gives 220, which is clamped to
            // 170.
            float ratx = imgsize.x * 110f / imgsize.y;
            if (ratx > 170f)
                ratx = 170f;
            sizeDelta.x = ratx;
            sizeDelta.y = 110f;
            m_PartsImg.rectTransform.sizeDelta = sizeDelta;
        }
    }

    public void SetCursorActive( bool set_active )
    {
        if( m_SelectObj != null )
        {
            m_SelectObj.SetActive( set_active );
        }
    }

    public void OnSelectParts()
    {
        SetCursorActive(true);

        if (m_UnitEditCtrl != null)
            m_UnitEditCtrl.OnSelectParts(this);
    }

    /// <summary>
    /// 番号文字取得
    /// </summary>
    /// <returns></returns>
    public string GetStrNo()
    {
        if( m_NoText != null )
        {
            return m_NoText.text;
        }

        //undefine
        return "00";
    }


    /// <summary>
    /// パーツ名取得
    /// </summary>
    /// <returns></returns>
    public string GetStrName()
    {
        if( m_NameText != null )
        {
            return m_NameText.text;
        }

        //undefine
        return "00";
    }
}
