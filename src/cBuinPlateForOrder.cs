/*
 * Builds one member plate for the batting-order screen. It shows a face plate, a name, position
 * colours and a position-name image, plus dark and selected overlays. Alongside the visuals it
 * holds three values: a character id, a manager flag and a selection flag. The setters only store
 * these values, and the getters return them unchanged. Init resets the state to no character, not
 * selected and not a manager, and clears the overlays and the name. A handler registered with
 * SetCallBack is called with the plate itself when OnStartCallBack fires. Visual setters skip any
 * unassigned reference, except SetBasePlateImg and SetPositionNameImg, which expect theirs to be
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

//-------バッティングオーダー用部員プレートクラス
public class cBuinPlateForOrder : MonoBehaviour
{
	[SerializeField] private Image m_BasePlateImg;
	[SerializeField] private cGradient positionImgGradTop;
	[SerializeField] private cGradient positionImgGradBottom;
	[SerializeField] private Image positionEdgeImg;
	[SerializeField] private Image m_PositionNameImg;
	[SerializeField] private cFacePlate m_FaceObj;
	[SerializeField] private GameObject m_DarkObj;
	[SerializeField] private GameObject m_SelectIconObj;
	[SerializeField] private Text m_NameText;

	//-------プレートの初期状態にする
	public void Init () {
		managerFlg 		= false;
		// -1 stands for no character, so GetCharaID returns -1 until SetCharId is called after
		// Init.
		charId 			= -1;
		selectFlg		= false;

		SetDarkImgActive(false);
		SetSelectIconActive(false);
		SetName(string.Empty);
		if (m_FaceObj) m_FaceObj.SetGenkaiToppaActive(false);
	}
	public void SetCharId (int set_id) { charId = set_id; }
	public void SetSelectFlg (bool set_flg) { selectFlg = set_flg; }

	//-------キャラクターイメージをセットする
	public void SetFacePlateImg (cCharactorData.Parameta para, Sprite baseimg, Sprite rarityimg) {
		if(m_FaceObj != null){
			m_FaceObj.ChangeBaseImg(baseimg);
			m_FaceObj.ChangeSenshuFaceImg(para);
			m_FaceObj.ChangeRarityImg(rarityimg);
		}
	}

	/// <summary>
	/// This overload leaves the base image as it was and passes the rarity as a string to a
	/// different ChangeRarityImg overload.
	/// </summary>
	public void SetFacePlateImg (cCharactorData.Parameta param, string rarity) {
		if (m_FaceObj == null) return;
		m_FaceObj.ChangeSenshuFaceImg(param);
		m_FaceObj.ChangeRarityImg(rarity);
	}


	//-------背景をセットする
	public void SetBasePlateImg (Sprite set_img)
	{
		// No null check here, so m_BasePlateImg must be assigned before this is called.
		m_BasePlateImg.sprite = set_img;
	}

	//-------色をセットする
	public void SetPositionImg (cFacePlateSpriteChanger.cPositionColor set_color) 
	{
		// A null colour set leaves every colour as it was.
		if(set_color != null)
		{
			if(m_BasePlateImg != null)
			{
				m_BasePlateImg.color = set_color.baseColor;
			}
			if(positionImgGradTop != null)
			{
				// Both gradients get the base colour as their To value. The edge image takes the
				// separate edgeColor.
				positionImgGradTop.To = set_color.baseColor;
			}
			if(positionImgGradBottom != null)
			{
				positionImgGradBottom.To = set_color.baseColor;
			}
			if(positionEdgeImg != null)
			{
				positionEdgeImg.color = set_color.edgeColor;
			}
		}
	}
	//-------色をセットする
	public void SetPositionImg (Color edge, Color body_out, Color body_in) 
	{
		// The base image is filled with the inner colour, while both gradients run from body_out
		// to body_in.
		if (m_BasePlateImg) m_BasePlateImg.color = body_in;
		if (positionEdgeImg) positionEdgeImg.color = edge;
		if (positionImgGradTop) positionImgGradTop.SetGradient (body_out, body_in);
		if (positionImgGradBottom) positionImgGradBottom.SetGradient (body_out, body_in);
	}

	//-------守備位置画像をセットする
	public void SetPositionNameImg (Sprite set_img) 
	{
		m_PositionNameImg.sprite = set_img;
		// SetNativeSize resizes the image to the sprite's pixel size, so position names of
		// different lengths are not stretched.
		m_PositionNameImg.SetNativeSize();
	}

	//-------名前をセットする
	public void SetName(string set_name)
	{
		if (m_NameText != null) {
			// Concatenating with string.Empty turns a null name into an empty string.
			m_NameText.text = string.Empty + set_name;
		}
	}

	//-------暗くするだけのイメージ用
	public void SetDarkImgActive (bool set_visible) 
	{
		if (m_DarkObj != null) {
			m_DarkObj.SetActive( set_visible );
		}
	}

	//-------「選択中」だよって伝えるための画像を表示・非表示する
	public void SetSelectIconActive (bool set_visible) 
	{
		if (m_SelectIconObj != null) {
			m_SelectIconObj.SetActive( set_visible );
		}
	}
	
	#region Get&Set

	public void SetManagerFlg (bool set_flg) { managerFlg = set_flg; }
	public bool CheckManager () { return managerFlg; }

	public int GetCharaID () { return charId; }

	public bool CheckSelect () { return selectFlg; }

	#endregion Get&Set

	//___________イベント用メソッド

	//-------コールバック用デリゲートのセット
	public void SetCallBack (BuinCallBack cb) { buinCB = cb; }

	//-------プレートが選択された時に呼ばれる
	public void OnStartCallBack () { 
		// Without a registered handler, a selection is only logged and nothing else happens.
		if (buinCB != null) { 
			buinCB (this); 
			Debug.Log ("OnStartCallBack OK : charId = " + charId);
		} else {
			Debug.Log ("OnStartCallBack NG : charId = " + charId);
		}
	}

	private bool managerFlg;
	private int charId;					// キャラクターＩＤ
	private bool selectFlg;	// 選択されているか？
	/// <summary>
	/// The handler receives the plate itself so it can read GetCharaID, CheckSelect and
	/// CheckManager.
	/// </summary>
	public delegate void BuinCallBack (cBuinPlateForOrder _buinData);

	// コールバック用
	private BuinCallBack buinCB;
}
