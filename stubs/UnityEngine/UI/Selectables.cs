// Stand-in for Unity UI (UnityEngine.UI): Selectable and the controls built on it (Button, Toggle, ToggleGroup,
// Slider, Scrollbar, InputField, Dropdown). Written from the game's callers. Controls react to the pointer events
// sent through ExecuteEvents and raise their UnityEvents; no colour transitions or keyboard navigation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
		ISelectHandler, IDeselectHandler
	{
		[SerializeField] bool m_Interactable = true;

		// Turning a selected control off also drops the selection.
		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value) return;
				m_Interactable = value;
				var es = EventSystem.current;
				if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
			}
		}

		protected bool isPointerInside { get; private set; }
		protected bool isPointerDown { get; private set; }
		protected bool hasSelection { get; private set; }

		/// <summary>
		/// Returns only the field; Unity's Selectable also returns false when a parent CanvasGroup
		/// disallows interaction.
		/// </summary>
		public virtual bool IsInteractable() { return m_Interactable; }

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			var es = EventSystem.current;
			if (IsInteractable() && es != null) es.SetSelectedGameObject(gameObject, eventData);
			isPointerDown = true;
		}

		public virtual void OnPointerUp(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) isPointerDown = false; }
		public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }
		public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }
		public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; }
		public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; }

		protected override void OnDisable() { isPointerInside = isPointerDown = hasSelection = false; base.OnDisable(); }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }

		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	// Keeps at most one of its toggles on (and, unless allowSwitchOff, at least one).
	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] bool m_AllowSwitchOff;
		readonly List<Toggle> m_Toggles = new List<Toggle>();

		public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

		internal void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
		internal void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

		// Turns the other toggles of the group off.
		public void NotifyToggleOn(Toggle toggle)
		{
			if (toggle == null || !m_Toggles.Contains(toggle))
				throw new ArgumentException(string.Format("Toggle {0} is not part of ToggleGroup {1}", toggle, this));
			foreach (var t in m_Toggles.ToArray())
				if (t != toggle) t.isOn = false;
		}

		public bool AnyTogglesOn() { return m_Toggles.Any(t => t.isOn); }
		public IEnumerable<Toggle> ActiveToggles() { return m_Toggles.Where(t => t.isOn); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] ToggleGroup m_Group;
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn { get { return m_IsOn; } set { Set(value); } }

		void Set(bool value)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			// Unity's Toggle also skips the group rule when the ToggleGroup itself is not active
			// and enabled; this stub checks only the toggle.
			if (m_Group != null && IsActive())
			{
				// Turning on switches the others off; the last toggle on stays on unless the group allows none.
				if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
				{
					m_IsOn = true;
					m_Group.NotifyToggleOn(this);
				}
			}
			onValueChanged.Invoke(m_IsOn);
		}

		void SetGroup(ToggleGroup newGroup, bool setMember)
		{
			ToggleGroup old = m_Group;
			if (m_Group != null) m_Group.UnregisterToggle(this);
			if (setMember) m_Group = newGroup;
			if (newGroup != null && IsActive())
			{
				newGroup.RegisterToggle(this);
				if (newGroup != old && m_IsOn) newGroup.NotifyToggleOn(this);
			}
		}

		protected override void OnEnable() { base.OnEnable(); SetGroup(m_Group, false); }
		protected override void OnDisable() { SetGroup(null, false); base.OnDisable(); }

		void InternalToggle() { if (IsActive() && IsInteractable()) isOn = !isOn; }

		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) InternalToggle(); }
		public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
	}

	// value stays within [minValue, maxValue] (rounded when wholeNumbers); a change raises onValueChanged.
	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] protected float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float minValue { get { return m_MinValue; } set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); } }
		public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value); } }

		/// <summary>
		/// Pointer presses and drags never move the value in this stub, unlike Unity's Slider,
		/// which sets it from the pointer position; only code changes it.
		/// </summary>
		public virtual float value
		{
			get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value); }
		}

		protected virtual void Set(float input)
		{
			float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			m_OnValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] float m_Value;
		[SerializeField] float m_Size = 0.2f;
		[SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }

		// Kept within 0..1; a change raises onValueChanged (a ScrollRect listens to move its content).
		public float value
		{
			// The handle cannot be dragged here, unlike Unity's Scrollbar; the value changes only
			// through code or a ScrollRect.
			get { return m_Value; }
			set { float v = Mathf.Clamp01(value); if (m_Value == v) return; m_Value = v; m_OnValueChanged.Invoke(v); }
		}
	}

	// text passes every character through onValidateInput (or the contentType's rule) and characterLimit; a change
	// raises onValueChanged, and leaving the field (deselect / DeactivateInputField) raises onEndEdit.
	public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] Text m_TextComponent;
		[SerializeField] Graphic m_Placeholder;
		[SerializeField] ContentType m_ContentType;
		[SerializeField] int m_CharacterLimit;
		[SerializeField] protected string m_Text = "";
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		bool m_Focused;

		public OnValidateInput onValidateInput { get; set; }

		public string text { get { return m_Text; } set { SetText(value); } }

		void SetText(string value)
		{
			var sb = new StringBuilder();
			foreach (char c in value ?? "")
			{
				if (m_CharacterLimit > 0 && sb.Length >= m_CharacterLimit) break;
				char v = onValidateInput != null ? onValidateInput(sb.ToString(), sb.Length, c) : Validate(sb.ToString(), sb.Length, c);
				if (v != '\0') sb.Append(v);
			}
			string s = sb.ToString();
			if (s == m_Text) return;
			m_Text = s;
			UpdateLabel();
			m_OnValueChanged.Invoke(m_Text);
		}

		// The character rule of the content type; '\0' drops the character.
		protected char Validate(string text, int pos, char ch)
		{
			// Unity accepts only ASCII digits and letters for these rules, while char.IsDigit and
			// char.IsLetterOrDigit also pass other Unicode digits and letters; Name and
			// EmailAddress get no check here, unlike Unity.
			switch (m_ContentType)
			{
				case ContentType.IntegerNumber: return char.IsDigit(ch) || (ch == '-' && pos == 0 && !text.Contains("-")) ? ch : '\0';
				case ContentType.DecimalNumber: return char.IsDigit(ch) || (ch == '-' && pos == 0) || (ch == '.' && !text.Contains(".")) ? ch : '\0';
				case ContentType.Pin: return char.IsDigit(ch) ? ch : '\0';
				case ContentType.Alphanumeric: return char.IsLetterOrDigit(ch) ? ch : '\0';
				default: return ch;
			}
		}

		void UpdateLabel()
		{
			if (m_TextComponent != null) m_TextComponent.text = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin ? new string('*', m_Text.Length) : m_Text;
			if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
		}

		/// <summary>
		/// Only a flag is set: unlike Unity, a focused field takes no typed keys and shows no
		/// caret, so text changes only through the text setter.
		/// </summary>
		public void ActivateInputField() { if (IsActive() && IsInteractable()) m_Focused = true; }

		public void DeactivateInputField()
		{
			if (!m_Focused) return;
			m_Focused = false;
			m_OnEndEdit.Invoke(m_Text);
		}

		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField(); }
		public virtual void OnSubmit(BaseEventData eventData) { if (m_Focused) DeactivateInputField(); else ActivateInputField(); }
		public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
		protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }
	}

	// value picks one of options (clamped to the list); a change raises onValueChanged and shows the option's text.
	public class Dropdown : Selectable
	{
		[Serializable] public class DropdownEvent : UnityEvent<int> { }

		[Serializable]
		public class OptionData
		{
			[SerializeField] string m_Text;
			[SerializeField] Sprite m_Image;
			public OptionData() { }
			public string text { get { return m_Text; } set { m_Text = value; } }
			public Sprite image { get { return m_Image; } set { m_Image = value; } }
		}

		[SerializeField] Text m_CaptionText;
		[SerializeField] Image m_CaptionImage;
		[SerializeField] int m_Value;
		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

		/// <summary>
		/// A click opens no option list here, unlike Unity's Dropdown, so the value is set only by
		/// code.
		/// </summary>
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || m_Options.Count == 0) return;
				m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				RefreshShownValue();
				m_OnValueChanged.Invoke(m_Value);
			}
		}

		public void RefreshShownValue()
		{
			OptionData d = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
			if (m_CaptionText != null) m_CaptionText.text = d != null && d.text != null ? d.text : "";
			if (m_CaptionImage != null) { m_CaptionImage.sprite = d != null ? d.image : null; m_CaptionImage.enabled = m_CaptionImage.sprite != null; }
		}

		public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
		public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }

		protected override void Start() { base.Start(); RefreshShownValue(); }
	}
}
