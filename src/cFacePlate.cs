/*
 * Assembles a layered face icon on UI Images: a player face is built from numbered part sprites
 * loaded at once from Resources, while the manager face and rarity art go through
 * cGraphicAutoBind, which may finish later. ChangeSenshuFaceImg calls the part setters in a fixed
 * sequence, and each setter leaves its Image unchanged when the Image is unassigned or the sprite
 * is not found. A limit-break label is found or created on first use, cached in genkaiObj and
 * genkaiText, and given "+n" text by SetGenkaiToppa. The star display is passed on to a
 * cSoshituStarController.
 */
using UnityEngine;
using Library.Common;
using UnityEngine.UI;
using Library.DesignPattern;

public class cFacePlate : MonoBehaviour {

	[SerializeField]UnityEngine.UI.Image m_BaseImg;
	[SerializeField]UnityEngine.UI.Image m_FaceImg;
	[SerializeField]UnityEngine.UI.Image m_HairBackImg;
	[SerializeField]UnityEngine.UI.Image m_HairFrontImg;
	[SerializeField]UnityEngine.UI.Image m_EarImg;
	[SerializeField]UnityEngine.UI.Image m_EyeImg;
    [SerializeField]UnityEngine.UI.Image m_EyeBrowImgL;
    [SerializeField]UnityEngine.UI.Image m_EyeBrowImgR;
    [SerializeField]UnityEngine.UI.Image m_MouthImg;
    [SerializeField]UnityEngine.UI.Image m_NoseImg;
    [SerializeField]UnityEngine.UI.Image m_RarityImg;
	[SerializeField]GameObject m_RarityObj;
    
    [SerializeField]UnityEngine.UI.Image managerFaceImg;

    [SerializeField]GameObject senshuIconObj;
    [SerializeField]GameObject managerIconObj;

    [SerializeField][Header("素質開花の星の数表示の制御")] cSoshituStarController m_StarController;

	[Header ("限界突破の表示")][SerializeField]private GameObject genkaiObj;
	private Text genkaiText;

    public cFacePlate()
    {
        // Starts with the star display off, passing no sprites and zero counts; SetStarActiveFlg
        // does nothing while m_StarController is null.
        SetStarActiveFlg(false, null, 0, 0);
    }

	public UnityEngine.UI.Image pManagerFaceImg{ get{ return managerFaceImg; } }

    public void ChangeRarityImg(string rare)
    {
        // Both sprite names share the rarity suffix, so rare "3" gives "ks_kyo_rar_3" for the base
        // and "ks_kyo_rar_txt_3" for the text. Native size is applied in the load callback because
        // the sprite may only be in place once loading finishes; when Create yields nothing, no
        // callback is set.
        cGraphicAutoBind _img1 = cGraphicAutoBind.Create(m_BaseImg, "atlas/rarity", "Rarity", "ks_kyo_rar_" + rare);
        if (_img1)
        {
            _img1.OnLoadFinished = delegate
            {
                m_BaseImg.SetNativeSize();
            };
        }

        cGraphicAutoBind _img2 = cGraphicAutoBind.Create(m_RarityImg, "atlas/rarity", "Rarity", "ks_kyo_rar_txt_" + rare);
        if (_img2)
        {
            _img2.OnLoadFinished = delegate
            {
                m_RarityImg.SetNativeSize();
            };
        }
        
    }

    /// <summary>
    /// 背景画像を直接スプライトセットで変更
    /// </summary>
    public void  ChangeBaseImg(UnityEngine.Sprite _sprite)
    {
        // Passes true so the base Image is resized to the new sprite's native size.
        SetSprite(m_BaseImg, _sprite, true);
    }

    /// <summary>
    /// マネージャの顔画像を変更する
    /// </summary>
    public void ChangeManagerFaceImg(UnityEngine.Sprite _sprite)
    {
        if (managerFaceImg != null)
        {
            // Unlike ChangeBaseImg, this keeps the Image's current size, and an unassigned Image
            // is skipped.
            managerFaceImg.sprite = _sprite;
        }  
    }

    /// <summary>
    /// マネージャの顔画像を変更する、ダウンロード待ち
    /// </summary>
    public cGraphicAutoBind ChangeManagerFaceImg(Library.Common.telvarenDefine.cAssetBundleInfo info)
    {
        // Returns the binder so the caller can follow the download; no resize is done here.
        return cGraphicAutoBind.Create(managerFaceImg, info);
    }

    /// <summary>
    /// パラメータから選手の顔を構築
    /// </summary>
    public void ChangeSenshuFaceImg(cCharactorData.Parameta para)
    {
        if (para != null)
        {
            // A null parameter leaves every layer as it was. The skin id feeds the face, ear and
            // nose lookups, and the last step also updates the limit-break label from lvunit.
            SetSenshuFace(para.body, para.skin);
            SetSenshuHair(para.hair);
            SetSenshuEar(para.ear, para.skin);
            SetSenshuEye(para.eye);
            SetSenshuEyeBrows(para.eyebro);
            SetSenshuMouth(para.mouth);
            SetSenshuNose(para.nose, para.skin);
            SetGenkaiToppa(para.lvunit);
        }
    }

    /// <summary>
    /// Sets the same seven layers as the Parameta overload but leaves the limit-break label as an
    /// earlier call set it.
    /// </summary>
    public void ChangeSenshuFaceImg(cServerConnectManager.cBallPlayerInfo para)
    {
        if (para != null)
        {
            SetSenshuFace(para.body, para.skin);
            SetSenshuHair(para.hair);
            SetSenshuEar(para.ear, para.skin);
            SetSenshuEye(para.eye);
            SetSenshuEyeBrows(para.eyebro);
            SetSenshuMouth(para.mouth);
            SetSenshuNose(para.nose, para.skin);
        }
    }

    /// <summary>
    /// 選手の輪郭画像設定
    /// </summary>
    public void SetSenshuFace(int body_id, int skin_id)
    {
        // Ids are zero-padded to three digits, so body 5 and skin 12 load
        // "Texture/charface/face_005_012". When Resources.Load finds nothing it yields null and
        // the old sprite stays; the other part setters follow this same pattern.
        string body = body_id.ToString("000");
        string skin= skin_id.ToString("000");

        string str = "Texture/charface/";
        string str2 = "face_" + body + "_" + skin;

        Sprite tempText = null;
        tempText = Resources.Load<Sprite>(str + str2);
        if (m_FaceImg != null && tempText != null)
        {
            m_FaceImg.sprite = tempText;
        }
    }

    /// <summary>
    /// 選手の耳画像設定
    /// </summary>
    public void SetSenshuEar(int ear_id, int skin_id)
    {
        string ear = ear_id.ToString("000");
        string skin = skin_id.ToString("000");

        string str = "Texture/charface/";
        string str2 = "ear_" + ear + "_" + skin;

        Sprite tempText = null;
        tempText = Resources.Load<Sprite>(str + str2);
        if (m_EarImg != null && tempText != null)
        {
            m_EarImg.sprite = tempText;
        }
    }

    /// <summary>
    /// 選手の目画像設定
    /// </summary>
    public void SetSenshuEye(int eye_id)
    {
        string eye = eye_id.ToString("000");

        string str = "Texture/charface/";
        string str2 = "eye_" + eye;

        Sprite tempText = null;
        tempText = Resources.Load<Sprite>(str + str2);
        if (m_EyeImg != null && tempText != null)
        {
            m_EyeImg.sprite = tempText;
        }
    }

    /// <summary>
    /// 選手の眉画像設定
    /// </summary>
    public void SetSenshuEyeBrows(int eyebrows_id)
    {
        string eyebrows = eyebrows_id.ToString("000");

        string str = "Texture/charface/";
        string str2 = "eyebrows_" + eyebrows;

        Sprite tempText = null;
        tempText = Resources.Load<Sprite>(str + str2);
        // One sprite feeds both brows; each Image is checked separately, so either may be
        // unassigned.
        if (m_EyeBrowImgL != null && tempText != null)
        {
            m_EyeBrowImgL.sprite = tempText;
        }
        if (m_EyeBrowImgR != null && tempText != null)
        {
            m_EyeBrowImgR.sprite = tempText;
        }
    }

    /// <summary>
    /// 選手の髪画像設定
    /// </summary>
    public void SetSenshuHair(int hair_id)
    {
        string hair = hair_id.ToString("000");

        string str = "Texture/charface/";
        // Suffix _2 goes to the front hair layer and _1 to the back layer, so hair 7 loads
        // hair_007_2 and hair_007_1.
        string str2 = "hair_" + hair + "_2";

        Sprite tempText = null;
        tempText = Resources.Load<Sprite>(str + str2);
        if (m_HairFrontImg != null && tempText != null)
        {
            m_HairFrontImg.sprite = tempText;
        }

        str2 ="hair_" + hair + "_1";
        tempText = null;
        tempText = Resources.Load<Sprite>(str + str2);
        if (m_HairBackImg != null && tempText != null)
        {
            m_HairBackImg.sprite = tempText;
        }
    }

    /// <summary>
    /// 選手の口画像設定
    /// </summary>
    public void SetSenshuMouth(int mouth_id)
    {
        string mouth = mouth_id.ToString("000");

        string str = "Texture/charface/";
        string str2 = "mouth_" + mouth;

        Sprite tempText = null;
        tempText = Resources.Load<Sprite>(str + str2);
        if (m_MouthImg != null && tempText != null)
        {
            m_MouthImg.sprite = tempText;
        }
    }

    /// <summary>
    /// 選手の鼻画像設定
    /// </summary>
    public void SetSenshuNose(int nose_id, int skin_id)
    {
        string nose = nose_id.ToString("000");
        string skin = skin_id.ToString("000");

        string str = "Texture/charface/";
        string str2 = "nose_" + nose + "_" + skin;

        Sprite tempText = null;
        tempText = Resources.Load<Sprite>(str + str2);
        if (m_NoseImg != null && tempText != null)
        {
            m_NoseImg.sprite = tempText;
        }
    }

    /// <summary>
    /// レアリティ画像を直接スプライトセットで変更
    /// </summary>
    public void ChangeRarityImg(UnityEngine.Sprite _sprite)
    {
        SetSprite(m_RarityImg, _sprite);
    }

    /// <summary>
    /// レアリティ文字の表示するかしないかを設定
    /// </summary>
	public void RarityTextActive(bool set_active)
	{
		if(m_RarityObj != null)
		{
			m_RarityObj.SetActive (set_active);
		}
	}

    /// <summary>
    /// 選手アイコン表示するかどうかを表示
    /// </summary>
    public void SetActiveSenshuIconObj(bool set_active)
    {
        if (senshuIconObj != null)
        {
            senshuIconObj.SetActive(set_active);
        }
    }

    /// <summary>
    /// マネージャアイコン表示するかどうかを表示
    /// </summary>
    public void SetActiveManagerIconObj(bool set_active)
    {
        if (managerIconObj != null)
        {
            managerIconObj.SetActive(set_active);
        }
    }

    /// <summary>
    /// Assigns even a null sprite when the Image exists; native size is the default, so
    /// ChangeRarityImg(Sprite) also resizes.
    /// </summary>
    private void SetSprite(UnityEngine.UI.Image img, Sprite _sprite, bool nativesizeflg = true)
    {
        if(img != null)
        {
            img.sprite = _sprite;
            if(nativesizeflg)
            {
                img.SetNativeSize();
            }    
        }
    }
	/// <summary>
	/// Forwards the arguments to the star controller; star and starMax default to 0.
	/// </summary>
	public void SetStarActiveFlg(bool set_flg,Sprite[] starSpr, int star = 0, int starMax = 0){
		if (m_StarController != null) {
			m_StarController.SetStarActiveFlg (set_flg, starSpr, star, starMax);
		}
	}

	public void SetGenkaiToppaActive(bool set_flg){
		if (genkaiObj == null) {
			// The lookup runs only while genkaiObj is empty: first a child named GenkaiText,
			// otherwise a new instance of the Prefab/UI/GenkaiText resource, parented here with
			// unit scale. Later calls reuse the object once found.
			Transform _trans = transform.FindChild ("GenkaiText");
			if (_trans != null) {
				genkaiObj = _trans.gameObject;
			} else {
				GameObject genkaiRes = GameObject.Instantiate (Resources.Load ("Prefab/UI/GenkaiText"))as GameObject;
				if (genkaiRes != null) {
					genkaiObj = genkaiRes;
					genkaiObj.SafeSetParent (this);
					genkaiObj.transform.localScale=Vector3.one;
				}
			}
		}

		if (genkaiObj != null) {
			genkaiObj.SetActive (set_flg);
			if (set_flg) {
				RectTransform _rt = genkaiObj.GetComponent<RectTransform> ();
				if (_rt != null) {
					// The offset (-35, -32) is written while the anchors sit at the centre, and
					// only then do the anchors move to the top-right corner; the label's final
					// placement depends on this order, so keep the three steps together.
					_rt.anchorMin=new Vector2(0.5f,0.5f);
					_rt.anchorMax=new Vector2(0.5f,0.5f);
				}
				Vector3 pos = genkaiObj.transform.localPosition;
				pos.x = -35f;
				pos.y = -32f;
				genkaiObj.transform.localPosition = pos;
				if (_rt != null) {
					_rt.anchorMin=new Vector2(1f,1f);
					_rt.anchorMax=new Vector2(1f,1f);
				}
			}
		}
	}
	public void SetGenkaiToppa(int set_lvunit){
		
		// Any positive lvunit shows the label; zero or a negative value hides it, and its text is
		// cleared below.
		if (set_lvunit > 0)
			SetGenkaiToppaActive (true);
		else
			SetGenkaiToppaActive (false);

		// The Text is fetched from the label object once and cached; if the label has no Text
		// component, the lookup repeats on every call.
		if (genkaiText == null && genkaiObj != null)
			genkaiText = genkaiObj.GetComponent<Text>();
		if (genkaiText != null) {
			if (set_lvunit > 0) {
				// For example, lvunit 3 shows "+3".
				genkaiText.text = "+" + set_lvunit;
			} else {
				genkaiText.text = string.Empty;
			}
		}
	}

}
