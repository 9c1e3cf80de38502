/*
 * Fills a Unity UI panel that compares a stat now and after an upgrade, with level and value
 * texts, a stat-name sprite and two experience bars. Callers set each part through its own setter
 * in any order, and OnSetActive shows or hides the assigned root object.
 */
using UnityEngine;

public class cKyoukaState : MonoBehaviour {

	[SerializeField]
	[Header("自身のオブジェクト")]
	private GameObject m_MyObject;

	[SerializeField]
	[Header("ステータス文字のImageオブジェクト")]
	private UnityEngine.UI.Image m_StateTextImg;

	[SerializeField]
	[Header("現在のLvのTextオブジェクト")]
	private UnityEngine.UI.Text m_LvNow;

	[SerializeField]
	[Header("上昇後LvのTextオブジェクト")]
	private UnityEngine.UI.Text m_LvAfter;

	[SerializeField]
	[Header("現在のステータス値のTextオブジェクト")]
	private UnityEngine.UI.Text m_StateNow;

	[SerializeField]
	[Header("上昇後ステータス値のTextオブジェクト")]
	private UnityEngine.UI.Text m_StateAfter;

	[SerializeField]
	[Header("現在の経験値バーImageオブジェクト")]
	private UnityEngine.UI.Image m_ExpBarNow;

	[SerializeField]
	[Header("上昇後経験値バーImageオブジェクト")]
	private UnityEngine.UI.Image m_ExpBarAfter;

	// Use this for initialization
	void Awake () {
	}

	// 表示し切り替えのオンオフ
	public void OnSetActive(bool set_active){
		if (m_MyObject != null) {
			m_MyObject.SetActive (set_active);
		}
	}

	// ステータス表示文字のスプライトを設定
	public void SetStateTextSprite(Sprite sprite){
		if (m_StateTextImg != null) {
			m_StateTextImg.sprite = sprite;
			// Resizes the image to the new sprite's pixel size.
			m_StateTextImg.SetNativeSize ();
		}
	}

	// Lv数値を記入
	public void SetLvData(int nowlv,int afterlv){
		if (m_LvNow != null) {
			m_LvNow.text = "lv" + nowlv;
		}
		if (m_LvAfter != null) {
			// An afterlv of -1 means there is no later level, so the text is cleared.
			if (afterlv == -1) {
				m_LvAfter.text = "";
			} else {
				m_LvAfter.text = "lv" + afterlv;
			}
		}
	}

	// ステータス数値を記入
	public void SetStateData(int nowstate,int afterstate){
		if (m_StateNow != null) {
			// Concatenating with "" turns the int into text, e.g. 120 becomes "120".
			m_StateNow.text = "" + nowstate;
		}
		if (m_StateAfter != null) {
			if (afterstate == -1) {
				m_StateAfter.text = "";
			} else {
				m_StateAfter.text = "" + afterstate;
			}
		}
	}

	// 経験値数値を記入
	public void SetExpData(float expnow,float expafter = 0.0f,bool levelupFlag = false){
		if (!levelupFlag) {
			// Experience is a percentage, so 45 gives a fill of 0.45.
			m_ExpBarNow.fillAmount = expnow / 100;
		} else {
			// On level up the current bar is emptied, leaving only the after bar filled.
			m_ExpBarNow.fillAmount = 0;
		}
		m_ExpBarAfter.fillAmount = expafter / 100;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
