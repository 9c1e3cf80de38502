/*
 * Wraps the Button on the same GameObject: click handlers are added and removed through it while
 * m_ClickEvents mirrors them for counting. ImageSprite writes to an Image on the same object, and
 * SetText prefers a child cText over a plain Text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// ボタン(同じGameObjectのButtonにクリック処理を付け外しし、画像と文字を差し替える).
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Behaviour/Common/Button")]
[RequireComponent(typeof(Button))]
public class cButton : cMonoBehaviourEx
{
	private Button				m_Button;
	private List<UnityAction>	m_ClickEvents = new List<UnityAction>();	// 付けたクリック処理

	private Button pButton
	{
		get
		{
			if (m_Button == null) { m_Button = GetComponent<Button>(); }
			return m_Button;
		}
	}

	/// <summary> 付いているクリック処理の数 </summary>
	public int ClickEventCount { get { return m_ClickEvents.Count; } }

	/// <summary> ボタン画像 </summary>
	public Sprite ImageSprite
	{
		set
		{
			Image image = GetComponent<Image>();
			if (image != null) { image.sprite = value; }
		}
	}

	public void AddEventClick(params UnityAction[] calls)
	{
		if (pButton == null || calls == null) { return; }
		foreach (UnityAction call in calls)
		{
			if (call == null) { continue; }
			pButton.onClick.AddListener(call);
			// Each call is recorded even if it was already added, so ClickEventCount counts
			// duplicates.
			m_ClickEvents.Add(call);
		}
	}

	public void RemoveEventClick(params UnityAction[] calls)
	{
		if (pButton == null || calls == null) { return; }
		foreach (UnityAction call in calls)
		{
			// Only handlers recorded in m_ClickEvents are removed from the Button, so listeners
			// added elsewhere are left alone here.
			if (call == null || !m_ClickEvents.Remove(call)) { continue; }
			pButton.onClick.RemoveListener(call);
		}
	}

	public void ClearEventClick()
	{
		// RemoveAllListeners also drops runtime listeners added outside this component, though
		// persistent inspector listeners remain.
		if (pButton != null) { pButton.onClick.RemoveAllListeners(); }
		m_ClickEvents.Clear();
	}

	/// <summary>
	/// 子のテキスト(cText、無ければText)に表示
	/// </summary>
	public void SetText(string text)
	{
		// Inactive children and the object itself are searched, so a hidden text still receives
		// the message.
		cText c_text = GetComponentInChildren<cText>(true);
		if (c_text != null)
		{
			c_text.SetMessage(text);
			return;
		}

		Text u_text = GetComponentInChildren<Text>(true);
		if (u_text != null) { u_text.text = text; }
	}
}
