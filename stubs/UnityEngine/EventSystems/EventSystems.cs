// Stand-in for Unity UI (UnityEngine.EventSystems): UIBehaviour, the handler interfaces, event data, raycasters,
// EventSystem, EventTrigger and ExecuteEvents. Written from the game's callers. A touch is raised by calling
// ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	// Base of the UI components. Unity finds these messages by name; subclasses override them.
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
	}

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public InputButton button { get; set; }
		public Vector2 position { get; set; }
		public Vector2 scrollDelta { get; set; }
	}

	public struct RaycastResult
	{
		GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }
		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public bool isValid { get { return module != null && gameObject != null; } }
		public override string ToString() { return isValid ? "Name: " + gameObject + " module: " + module + " distance: " + distance : ""; }
	}

	// Raycasters register while enabled; EventSystem.RaycastAll asks each of them.
	public abstract class BaseRaycaster : UIBehaviour
	{
		internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
		public abstract Camera eventCamera { get; }
		public virtual int sortOrderPriority { get { return int.MinValue; } }

		protected override void OnEnable() { base.OnEnable(); if (!s_Raycasters.Contains(this)) s_Raycasters.Add(this); }
		protected override void OnDisable() { s_Raycasters.Remove(this); base.OnDisable(); }
	}

	/// <summary>
	/// Runs no input module and has no Update here, so pointer and selection events only arise when
	/// code sends them; Unity's EventSystem polls its input module each frame.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		GameObject m_Selected;
		bool m_Selecting;

		// The first enabled EventSystem; a test may also set it.
		public static EventSystem current
		{
			get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
			// Any non-null system is put first here, even one that is not enabled, while Unity
			// only moves an EventSystem already registered and logs an error for an unknown one.
			set { if (value == null) return; s_Systems.Remove(value); s_Systems.Insert(0, value); }
		}

		/// <summary>
		/// Defaults to 5 here, where Unity's EventSystem starts at 10 pixels.
		/// </summary>
		public int pixelDragThreshold { get; set; } = 5;
		public GameObject currentSelectedGameObject { get { return m_Selected; } }

		protected override void OnEnable() { base.OnEnable(); if (!s_Systems.Contains(this)) s_Systems.Add(this); }
		protected override void OnDisable() { s_Systems.Remove(this); base.OnDisable(); }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

		// Deselects the old object and selects the new one, sending IDeselectHandler / ISelectHandler.
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_Selecting) { Debug.LogError("Attempting to select " + selected + "while already selecting an object."); return; }
			m_Selecting = true;
			if (selected != m_Selected)
			{
				ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
				m_Selected = selected;
				ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
			}
			m_Selecting = false;
		}

		// Asks every enabled raycaster; results come nearest first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (var r in BaseRaycaster.s_Raycasters.ToArray())
				if (r != null && r.IsActive()) r.Raycast(eventData, raycastResults);
			// Only priority, depth, distance and index decide the order here. Unity's comparer
			// also weighs camera depth, render order priority, sorting layer and sorting order,
			// and compares raycaster priorities only between results from different raycasters.
			var sorted = raycastResults.OrderByDescending(x => x.module != null ? x.module.sortOrderPriority : int.MinValue)
				.ThenByDescending(x => x.depth).ThenBy(x => x.distance).ThenBy(x => x.index).ToList();
			raycastResults.Clear();
			raycastResults.AddRange(sorted);
		}
	}

	public enum EventTriggerType
	{
		PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7,
		/// <summary>
		/// InitializePotentialDrag entries in an EventTrigger never run here, since it lacks the
		/// handler interface Unity's EventTrigger implements for them.
		/// </summary>
		UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14,
		Submit = 15, Cancel = 16
	}

	// Runs the callbacks of every entry whose eventID matches the event received.
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
		IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler,
		IScrollHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler, IMoveHandler, ISubmitHandler, ICancelHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[SerializeField] List<Entry> m_Delegates;

		public List<Entry> triggers
		{
			get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
			set { m_Delegates = value; }
		}

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var e in triggers.ToArray())
				if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
		public virtual void OnDrop(PointerEventData eventData) { Execute(EventTriggerType.Drop, eventData); }
		public virtual void OnScroll(PointerEventData eventData) { Execute(EventTriggerType.Scroll, eventData); }
		public virtual void OnUpdateSelected(BaseEventData eventData) { Execute(EventTriggerType.UpdateSelected, eventData); }
		public virtual void OnSelect(BaseEventData eventData) { Execute(EventTriggerType.Select, eventData); }
		public virtual void OnDeselect(BaseEventData eventData) { Execute(EventTriggerType.Deselect, eventData); }
		public virtual void OnMove(AxisEventData eventData) { Execute(EventTriggerType.Move, eventData); }
		public virtual void OnSubmit(BaseEventData eventData) { Execute(EventTriggerType.Submit, eventData); }
		public virtual void OnCancel(BaseEventData eventData) { Execute(EventTriggerType.Cancel, eventData); }
	}

	// Sends an event to the components of a GameObject that implement the handler interface.
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			var d = data as T;
			if (d == null) throw new ArgumentException("Invalid type: " + (data == null ? "null" : data.GetType().ToString()) + " passed to event expecting " + typeof(T));
			return d;
		}

		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
		public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

		// Handlers are the target's components implementing T; a Behaviour must be active and enabled.
		static List<T> GetHandlers<T>(GameObject target) where T : IEventSystemHandler
		{
			var list = new List<T>();
			if (target == null || !target.activeInHierarchy) return list;
			foreach (var c in target.GetComponents<Component>())
			{
				if (!(c is T)) continue;
				var b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled) continue;
				list.Add((T)(object)c);
			}
			return list;
		}

		// Calls the functor on every handler (an exception is logged and the next handler still runs);
		// true when at least one handler took the event.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			var handlers = GetHandlers<T>(target);
			foreach (var h in handlers)
			{
				try { functor(h, eventData); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return handlers.Count > 0;
		}

		// Sends the event to the first object from root upwards that handles it, and returns that object.
	}
}
