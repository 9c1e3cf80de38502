/*
 * Controls a popup window: it opens in an OK-only or two-choice layout, scales up over a short
 * intro, sends button presses to delegates supplied by the caller, and sets its texts, icon and
 * button states. Open and Close set the open flag. Update grows the window from zero to full scale
 * over OPEN_TIME while it is open. Push ignores presses while closed and otherwise closes the
 * window before calling the stored delegate. Text and window references left empty in the
 * inspector are found by child name under the window when first needed and then kept.
 */
using UnityEngine;
using UnityEngine.UI;
using Library.Common;

/// <summary>
/// プレハブに置いたポップアップ(子の "PopupBase" が窓本体)の開閉と表示内容の設定.
/// 窓のボタンは OnPushButtonCenter / Left / Right / OnPushButtonOther を呼ぶ.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Common/PopupController")]
public class cPopupController : MonoBehaviour
{
	/// <summary> ボタンが押された時の処理 </summary>
	public delegate void CallBackButton();

	private const float OPEN_TIME = 0.2f;		// 開く演出の時間(秒)
	/// <summary>
	/// This is the size of the other-button delegate array, so only indexes 0 to 7 are accepted by
	/// the setter and the handler; other indexes are ignored.
	/// </summary>
	private const int OTHER_BUTTON_MAX = 8;		// その他ボタンの数

	[SerializeField]
	private GameObject		m_PopupBase;		// 窓本体(無ければ子の "PopupBase")
	[SerializeField]
	private Text			m_TitleText;		// タイトル(無ければ "PopupBase/PopupTitle")
	[SerializeField]
	private Text			m_PopupText2;		// 本文(無ければ "PopupBase/PopupText2")
	[SerializeField]
	private Text			m_PopupText3;		// (無ければ "PopupBase/PopupText3")
	[SerializeField]
	private Text			m_PopupText4;		// (無ければ "PopupBase/PopupText4")
	[SerializeField]
	private Text			m_GetText;			// 入手物の説明
	[SerializeField]
	private GameObject		m_ErrorText;		// 入力エラー表示

	[Header("ボタン")]
	[SerializeField]
	private GameObject		m_OkButtonObj;		// OKだけの時のボタン(Center)
	[SerializeField]
	private GameObject		m_OkCancelButtonObj;	// 二択の時のボタン(Left/Right)
	[SerializeField]
	private Selectable[]	m_Buttons;			// SetButtonUseの対象

	[Header("アイコン")]
	[SerializeField]
	private GameObject		m_IconObj;			// アイコン一式
	[SerializeField]
	private Image			m_IconItem;
	[SerializeField]
	private Image			m_IconPlate;
	[SerializeField]
	private Text			m_IconName;
	[SerializeField]
	private GameObject		m_ItemTypeObj;		// アイテムの時の表示
	[SerializeField]
	private GameObject		m_KizaiTypeObj;		// 器材の時の表示

	private CallBackButton		m_CallBackCenter;
	private CallBackButton		m_CallBackLeft;
	private CallBackButton		m_CallBackRight;
	private CallBackButton[]	m_CallBackOther = new CallBackButton[OTHER_BUTTON_MAX];

	/// <summary>
	/// This open flag gates both Push and the scaling in Update.
	/// </summary>
	private bool	m_IsOpen;
	/// <summary>
	/// Seconds into the opening intro, capped at OPEN_TIME; Open sets it to 0, or straight to
	/// OPEN_TIME when there is no window to animate.
	/// </summary>
	private float	m_OpenTime;

	private GameObject pPopupBase
	{
		get
		{
			// The search runs only while the field is empty, so after one successful find later
			// reads skip it, and a failed find is retried on every access.
			if (m_PopupBase == null)
			{
				Transform base_trans = transform.Find("PopupBase");
				if (base_trans != null) { m_PopupBase = base_trans.gameObject; }
			}
			return m_PopupBase;
		}
	}

	//=========================================================================
	// 開閉
	//=========================================================================
	/// <summary>
	/// OKボタンだけのポップアップを開く
	/// </summary>
	public void OnPopupOpenOK(string title, CallBackButton call_center = null)
	{
		// Only the center delegate is replaced here; the left and right delegates from an earlier
		// popup remain until OnInitClose clears them.
		m_CallBackCenter = call_center;
		SetButtonLayout(true);
		Open(title);
	}

	/// <summary>
	/// アイコン付きのOKボタンだけのポップアップを開く
	/// </summary>
	public void OnPopupOpenOKAndIcon(string title, CallBackButton call_center = null)
	{
		// The icon stays visible for later popups until SetIconActive(false) or OnInit hides it.
		SetIconActive(true);
		OnPopupOpenOK(title, call_center);
	}

	/// <summary>
	/// 二択のポップアップを開く(左のボタン, 右のボタン)
	/// </summary>
	public void OnPopupOpenOKCancel(string title, CallBackButton call_left, CallBackButton call_right)
	{
		m_CallBackLeft	= call_left;
		m_CallBackRight	= call_right;
		SetButtonLayout(false);
		Open(title);
	}

	/// <summary>
	/// 開く演出が終わって開いているか
	/// </summary>
	public bool CheckOpenFinish()
	{
		// This becomes true only after the intro has run its full 0.2 seconds, or at once when
		// there was no window to animate.
		return m_IsOpen && m_OpenTime >= OPEN_TIME;
	}

	/// <summary>
	/// ボタンの処理を呼ばずに閉じる
	/// </summary>
	public void OnClose()
	{
		Close();
	}

	/// <summary>OKボタン</summary>
	public void OnPushButtonCenter()
	{
		Push(m_CallBackCenter);
	}

	/// <summary>二択の左ボタン</summary>
	public void OnPushButtonLeft()
	{
		Push(m_CallBackLeft);
	}

	/// <summary>二択の右ボタン</summary>
	public void OnPushButtonRight()
	{
		Push(m_CallBackRight);
	}

	/// <summary>
	/// その他のボタン(入力欄など). 窓は閉じない.
	/// </summary>
	public void OnPushButtonOther(int index)
	{
		// Unlike Push, this does not check the open flag, and it leaves the window as it is.
		if (index < 0 || index >= m_CallBackOther.Length || m_CallBackOther[index] == null) { return; }
		m_CallBackOther[index]();
	}

	/// <summary>
	/// その他のボタンの処理を設定
	/// </summary>
	public void SetPopupOtherButton(int index, CallBackButton call)
	{
		if (index < 0 || index >= m_CallBackOther.Length) { return; }
		m_CallBackOther[index] = call;
	}

	//=========================================================================
	// 初期化
	//=========================================================================
	/// <summary>
	/// 表示内容を初期状態に戻す(開閉はそのまま)
	/// </summary>
	public void OnInit()
	{
		SetPopupText2(string.Empty);
		SetPopupText3(string.Empty);
		SetPopupText4(string.Empty);
		SetGetText(string.Empty);
		SetErrorTextActive(false);
		SetIconActive(false);
		if (m_Buttons != null)
		{
			// Every listed button is re-enabled, including ones disabled for an earlier popup.
			for (int i = 0; i < m_Buttons.Length; i++) { SetButtonUse(i, true); }
		}
		// Other-button delegates are cleared here, while the center, left and right ones are
		// cleared only by OnInitClose.
		for (int i = 0; i < m_CallBackOther.Length; i++) { m_CallBackOther[i] = null; }
	}

	/// <summary>
	/// 演出無しですぐに閉じ、ボタンの処理を外す
	/// </summary>
	public void OnInitClose()
	{
		// The window hides at once, and because Update stops while closed, an unfinished intro
		// leaves its scale as it was until the next Open resets it to zero.
		Close();
		m_CallBackCenter	= null;
		m_CallBackLeft		= null;
		m_CallBackRight		= null;
	}

	/// <summary>
	/// 表示内容も開閉も初期状態に戻す
	/// </summary>
	public void OnInitAll()
	{
		// Content is reset before closing, and neither step calls any button delegate.
		OnInit();
		OnInitClose();
	}

	//=========================================================================
	// 表示内容
	//=========================================================================
	public void SetPopupText2(string text)
	{
		SetText(ref m_PopupText2, "PopupText2", text);
	}

	public void SetPopupText3(string text)
	{
		SetText(ref m_PopupText3, "PopupText3", text);
	}

	public void SetPopupText4(string text)
	{
		SetText(ref m_PopupText4, "PopupText4", text);
	}

	public void SetLineSpacing3(float spacing)
	{
		// FindText writes any component it finds back into m_PopupText3, which lets this line use
		// the field directly.
		if (FindText(ref m_PopupText3, "PopupText3") != null) { m_PopupText3.lineSpacing = spacing; }
	}

	public void SetGetText(string text)
	{
		if (m_GetText != null) { m_GetText.text = text; }
	}

	public void SetErrorTextActive(bool active)
	{
		if (m_ErrorText != null) { m_ErrorText.SetActive(active); }
	}

	/// <summary>
	/// ボタンの使用可否
	/// </summary>
	public void SetButtonUse(int index, bool use)
	{
		if (m_Buttons == null || index < 0 || index >= m_Buttons.Length || m_Buttons[index] == null) { return; }
		m_Buttons[index].interactable = use;
	}

	public void SetIconActive(bool active)
	{
		if (m_IconObj != null) { m_IconObj.SetActive(active); }
	}

	public void SetIconItem(Sprite sprite)
	{
		if (m_IconItem != null) { m_IconItem.sprite = sprite; }
	}

	/// <summary>
	/// アイコンをAssetBundleから読み込んで設定
	/// </summary>
	public void SetIconItem(telvarenDefine.cAssetBundleInfo info)
	{
		if (m_IconItem != null && info != null) { cGraphicAutoBind.Create(m_IconItem, info); }
	}

	public void SetIconPlate(Sprite sprite)
	{
		if (m_IconPlate != null) { m_IconPlate.sprite = sprite; }
	}

	public void SetIconName(string name)
	{
		if (m_IconName != null) { m_IconName.text = name; }
	}

	/// <summary>アイコンをアイテムとして表示</summary>
	public void OnSetItemType()
	{
		SetIconType(true);
	}

	/// <summary>アイコンを器材として表示</summary>
	public void OnSetKizaiType()
	{
		SetIconType(false);
	}

	//=========================================================================
	// Unity
	//=========================================================================
	private void Update()
	{
		// Scaling stops once the window is closed, once the intro is complete, or when there is no
		// window.
		if (!m_IsOpen || m_OpenTime >= OPEN_TIME || pPopupBase == null) { return; }

		// 拡大しながら開く
		m_OpenTime = Mathf.Min(m_OpenTime + Time.deltaTime, OPEN_TIME);
		// Example: with deltaTime 0.05, four frames give elapsed times of 0.05, 0.1, 0.15 and 0.2
		// and scales of 0.25, 0.5, 0.75 and 1; the Min above keeps a long frame from scaling past
		// 1.
		pPopupBase.transform.localScale = Vector3.one * (m_OpenTime / OPEN_TIME);
	}

	//=========================================================================
	// 内部処理
	//=========================================================================
	private void Open(string title)
	{
		// The title is looked up under the window as "PopupTitle" the first time and then kept in
		// m_TitleText.
		SetText(ref m_TitleText, "PopupTitle", title);

		m_IsOpen	= true;
		m_OpenTime	= 0.0f;
		if (pPopupBase != null)
		{
			// Starting from zero scale makes the first visible frame grow from nothing instead of
			// showing the previous size.
			pPopupBase.transform.localScale = Vector3.zero;
			pPopupBase.SetActive(true);
		}
		else
		{
			// 窓本体が無ければ演出は無し
			m_OpenTime = OPEN_TIME;
		}
	}

	private void Close()
	{
		m_IsOpen = false;
		if (pPopupBase != null) { pPopupBase.SetActive(false); }
	}

	/// <summary>
	/// 閉じてからボタンの処理を呼ぶ(処理の中で開き直せるように)
	/// </summary>
	private void Push(CallBackButton call)
	{
		// A press that arrives after the window is already closed does nothing, so each opening
		// runs at most one of the center, left or right delegates.
		if (!m_IsOpen) { return; }

		Close();
		if (call != null) { call(); }
	}

	private void SetButtonLayout(bool is_ok_only)
	{
		// One of the two button groups is shown and the other hidden: true shows the single OK
		// group, false the left and right pair.
		if (m_OkButtonObj != null) { m_OkButtonObj.SetActive(is_ok_only); }
		if (m_OkCancelButtonObj != null) { m_OkCancelButtonObj.SetActive(!is_ok_only); }
	}

	private void SetIconType(bool is_item)
	{
		// The item and equipment markers are likewise exclusive: true shows the item marker, false
		// the equipment one.
		if (m_ItemTypeObj != null) { m_ItemTypeObj.SetActive(is_item); }
		if (m_KizaiTypeObj != null) { m_KizaiTypeObj.SetActive(!is_item); }
	}

	private void SetText(ref Text target, string child_name, string text)
	{
		if (FindText(ref target, child_name) != null) { target.text = text; }
	}

	private Text FindText(ref Text target, string child_name)
	{
		// The lookup is a path relative to the window, such as "PopupText2" directly under it, and
		// a component it finds is written back through the ref parameter so the field keeps it.
		if (target == null && pPopupBase != null)
		{
			Transform child = pPopupBase.transform.Find(child_name);
			if (child != null) { target = child.GetComponent<Text>(); }
		}
		return target;
	}
}
