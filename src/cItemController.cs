/*
 * Fills a detail window from one item and shows it: each serialized UI reference that is assigned
 * gets the icon, name, description or count, and the window is activated last.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アイテム一覧. アイテムプレートを押すと詳細を出す.
/// </summary>
[AddComponentMenu("Scripts/Behaviour/UserInterface/ItemController")]
public class cItemController : MonoBehaviour
{
	[SerializeField]
	private GameObject	m_ShousaiObj;		// 詳細の窓
	[SerializeField]
	private Image		m_ShousaiIcon;
	[SerializeField]
	private Text		m_ShousaiName;
	[SerializeField]
	private Text		m_ShousaiSetumei;
	[SerializeField]
	private Text		m_ShousaiCount;
	[SerializeField]
	private Selectable	m_UseButton;		// 使用ボタン

	/// <summary>
	/// アイテムの詳細を表示
	/// </summary>
	public void OnDispShousai(Sprite icon, cItemDataBase item_data, bool use_ok)
	{
		if (m_ShousaiIcon != null) { m_ShousaiIcon.sprite = icon; }
		// A null item blanks the name, description and count instead of leaving the previous
		// item's text, while the icon is still set from the argument.
		if (m_ShousaiName != null) { m_ShousaiName.text = (item_data != null) ? item_data.GetName() : string.Empty; }
		if (m_ShousaiSetumei != null) { m_ShousaiSetumei.text = (item_data != null) ? item_data.GetSetumei() : string.Empty; }
		if (m_ShousaiCount != null) { m_ShousaiCount.text = (item_data != null) ? item_data.GetCount().ToString() : string.Empty; }
		// A null item disables the button even when use_ok is true.
		if (m_UseButton != null) { m_UseButton.interactable = use_ok && item_data != null; }
		if (m_ShousaiObj != null) { m_ShousaiObj.SetActive(true); }
	}
}
