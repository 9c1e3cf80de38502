// Stand-in for Unity UI (UnityEngine.UI): ScrollRect, LayoutGroup / GridLayoutGroup and ContentSizeFitter.
// Written from the game's callers. ScrollRect moves its content by drag events, inertia and elasticity each frame;
// layout runs once per frame (LateUpdate), as the canvas rebuild would.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] MovementType m_MovementType = MovementType.Elastic;
		[SerializeField] float m_Elasticity = 0.1f;
		[SerializeField] bool m_Inertia = true;
		[SerializeField] float m_DecelerationRate = 0.135f;
		[SerializeField] float m_ScrollSensitivity = 1f;
		[SerializeField] Scrollbar m_HorizontalScrollbar;
		[SerializeField] Scrollbar m_VerticalScrollbar;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		Vector2 m_Velocity;
		bool m_Dragging;
		Vector2 m_PointerStart, m_ContentStart;
		Vector2 m_PrevPosition;
		Vector2 m_PrevNormalized;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

		// The scroll bars drive the content and follow it.
		public Scrollbar verticalScrollbar
		{
			get { return m_VerticalScrollbar; }
			set { if (m_VerticalScrollbar) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition); m_VerticalScrollbar = value; Listen(); }
		}

		void Listen()
		{
			if (m_HorizontalScrollbar) { m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition); m_HorizontalScrollbar.onValueChanged.AddListener(SetHorizontalNormalizedPosition); }
			if (m_VerticalScrollbar) { m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition); m_VerticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition); }
		}

		protected override void OnEnable() { base.OnEnable(); Listen(); }
		protected override void OnDisable()
		{
			if (m_HorizontalScrollbar) m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition);
			if (m_VerticalScrollbar) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
			m_Dragging = false;
			m_Velocity = Vector2.zero;
			base.OnDisable();
		}

		protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

		// The content's rect in the view's space.
		Rect ContentBounds()
		{
			Rect r = m_Content.rect;
			RectTransform view = viewRect;
			Vector3 a = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(r.xMin, r.yMin, 0f)));
			Vector3 b = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(r.xMax, r.yMax, 0f)));
			return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
		}

		// 0 = content's left/bottom edge at the view's, 1 = its right/top edge at the view's.
		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
		}
		public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
		public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

		void SetHorizontalNormalizedPosition(float value) { SetNormalizedPosition(value, 0); }
		void SetVerticalNormalizedPosition(float value) { SetNormalizedPosition(value, 1); }

		float GetNormalizedPosition(int axis)
		{
			if (m_Content == null) return 0f;
			Rect c = ContentBounds(), v = viewRect.rect;
			float hidden = c.size[axis] - v.size[axis];
			if (hidden <= 0f) return v.min[axis] > c.min[axis] ? 1f : 0f;
			return (v.min[axis] - c.min[axis]) / hidden;
		}

		protected virtual void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null) return;
			Rect c = ContentBounds(), v = viewRect.rect;
			float hidden = c.size[axis] - v.size[axis];
			float shift = (v.min[axis] - value * hidden) - c.min[axis];
			if (Mathf.Abs(shift) <= 0.01f) return;
			Vector3 lp = m_Content.localPosition;
			lp[axis] += shift;
			m_Content.localPosition = lp;
			m_Velocity[axis] = 0f;
			Changed();
		}

		public virtual void StopMovement() { m_Velocity = Vector2.zero; }

		// How far the content must move to sit inside the view (zero when unrestricted).
		Vector2 BoundsOffset(Vector2 delta)
		{
			var offset = Vector2.zero;
			if (m_MovementType == MovementType.Unrestricted || m_Content == null) return offset;
			Rect c = ContentBounds(), v = viewRect.rect;
			for (int axis = 0; axis < 2; axis++)
			{
				float min = c.min[axis] + delta[axis], max = c.max[axis] + delta[axis];
				if (c.size[axis] < v.size[axis])
				{
					// Smaller content keeps its pivot's place; only the overhang is pulled back.
					float extra = v.size[axis] - c.size[axis];
					min -= extra * m_Content.pivot[axis];
					max += extra * (1f - m_Content.pivot[axis]);
				}
				if (min > v.min[axis]) offset[axis] = v.min[axis] - min;
				else if (max < v.max[axis]) offset[axis] = v.max[axis] - max;
			}
			return offset;
		}

		Vector2 LocalCursor(PointerEventData eventData)
		{
			Vector3 world;
			// The camera argument is fixed at null here, so the cursor is mapped as for a Screen
			// Space Overlay canvas, unlike Unity's ScrollRect, which uses the event's press camera
			// and so also works for camera and world space canvases.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(viewRect, eventData.position, null, out world);
			return viewRect.InverseTransformPoint(world);
		}

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
			m_PointerStart = LocalCursor(eventData);
			m_ContentStart = m_Content.anchoredPosition;
			m_Dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
			Vector2 pos = m_ContentStart + (LocalCursor(eventData) - m_PointerStart);
			Vector2 offset = BoundsOffset(pos - m_Content.anchoredPosition);
			pos += offset;
			if (m_MovementType == MovementType.Elastic)
			{
				// Dragged past the edge, the content lags behind the pointer.
				Rect v = viewRect.rect;
				if (offset.x != 0f) pos.x -= Rubber(offset.x, v.width);
				if (offset.y != 0f) pos.y -= Rubber(offset.y, v.height);
			}
			SetContentAnchoredPosition(pos);
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) m_Dragging = false;
		}

		public virtual void OnScroll(PointerEventData eventData)
		{
			if (!IsActive() || m_Content == null) return;
			Vector2 d = eventData.scrollDelta;
			d.y *= -1f;
			if (m_Vertical && !m_Horizontal) { if (Mathf.Abs(d.x) > Mathf.Abs(d.y)) d.y = d.x; d.x = 0f; }
			if (m_Horizontal && !m_Vertical) { if (Mathf.Abs(d.y) > Mathf.Abs(d.x)) d.x = d.y; d.y = 0f; }
			Vector2 pos = m_Content.anchoredPosition + d * m_ScrollSensitivity;
			if (m_MovementType == MovementType.Clamped) pos += BoundsOffset(pos - m_Content.anchoredPosition);
			SetContentAnchoredPosition(pos);
		}

		static float Rubber(float overStretching, float viewSize)
		{
			return (1f - 1f / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * Mathf.Sign(overStretching);
		}

		protected virtual void SetContentAnchoredPosition(Vector2 position)
		{
			if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
			if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
			if (position == m_Content.anchoredPosition) return;
			m_Content.anchoredPosition = position;
			Changed();
		}

		// Inertia, elastic return and clamping, then scroll bars and onValueChanged.
		protected virtual void LateUpdate()
		{
			if (m_Content == null) return;
			float dt = Time.unscaledDeltaTime;
			Vector2 offset = BoundsOffset(Vector2.zero);
			if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero) && dt > 0f)
			{
				Vector2 pos = m_Content.anchoredPosition;
				for (int axis = 0; axis < 2; axis++)
				{
					if (m_MovementType == MovementType.Elastic && offset[axis] != 0f)
					{
						// Eases back inside over about `elasticity` seconds.
						float k = Mathf.Clamp01(dt / Mathf.Max(m_Elasticity, 0.0001f));
						float step = offset[axis] * k;
						if (Mathf.Abs(offset[axis] - step) < 0.5f) step = offset[axis];
						pos[axis] += step;
						m_Velocity[axis] = 0f;
					}
					else if (m_Inertia)
					{
						m_Velocity[axis] *= Mathf.Pow(m_DecelerationRate, dt);
						if (Mathf.Abs(m_Velocity[axis]) < 1f) m_Velocity[axis] = 0f;
						pos[axis] += m_Velocity[axis] * dt;
					}
					else m_Velocity[axis] = 0f;
				}
				if (m_MovementType == MovementType.Clamped) pos += BoundsOffset(pos - m_Content.anchoredPosition);
				SetContentAnchoredPosition(pos);
			}
			if (m_Dragging && m_Inertia && dt > 0f)
			{
				Vector2 v = (m_Content.anchoredPosition - m_PrevPosition) / dt;
				m_Velocity = Vector2.Lerp(m_Velocity, v, dt * 10f);
			}
			m_PrevPosition = m_Content.anchoredPosition;
			Vector2 n = normalizedPosition;
			if (n != m_PrevNormalized) Changed();
		}

		void Changed()
		{
			Vector2 n = normalizedPosition;
			m_PrevNormalized = n;
			// Only the value is written to the scroll bars; Unity's ScrollRect also sets each
			// bar's size from the ratio of view to content, which this stub never does.
			if (m_HorizontalScrollbar) m_HorizontalScrollbar.value = n.x;
			if (m_VerticalScrollbar) m_VerticalScrollbar.value = n.y;
			m_OnValueChanged.Invoke(n);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] protected RectOffset m_Padding = new RectOffset();
		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }

		protected RectTransform rectTransform { get { return transform as RectTransform; } }

		// The active RectTransform children, in sibling order.
		protected List<RectTransform> rectChildren
		{
			get
			{
				var list = new List<RectTransform>();
				foreach (Transform t in transform)
				{
					var rt = t as RectTransform;
					// Unlike Unity, children whose layout element sets ignoreLayout are still
					// included here.
					if (rt != null && rt.gameObject.activeInHierarchy) list.Add(rt);
				}
				return list;
			}
		}

		public abstract float preferredWidth { get; }
		public abstract float preferredHeight { get; }
		protected abstract void SetLayout();

		protected virtual void LateUpdate() { if (rectTransform != null) SetLayout(); }
	}

	// Places the children in cells of cellSize, left to right, top to bottom.
	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

		[SerializeField] Vector2 m_CellSize = new Vector2(100f, 100f);
		[SerializeField] Vector2 m_Spacing = Vector2.zero;
		[SerializeField] Constraint m_Constraint = Constraint.Flexible;
		[SerializeField] int m_ConstraintCount = 2;

		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
		public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }

		int Columns(int count)
		{
			if (count == 0) return 1;
			if (m_Constraint == Constraint.FixedColumnCount) return m_ConstraintCount;
			if (m_Constraint == Constraint.FixedRowCount) return Mathf.CeilToInt(count / (float)m_ConstraintCount);
			float width = rectTransform.rect.width - padding.horizontal + m_Spacing.x;
			return Mathf.Clamp(Mathf.FloorToInt(width / (m_CellSize.x + m_Spacing.x) + 0.001f), 1, count);
		}

		public override float preferredWidth
		{
			// For Flexible, Unity's GridLayoutGroup prefers ceil(sqrt(child count)) columns, and
			// for FixedColumnCount it counts all constraintCount columns; this stub uses the
			// columns that fit the current width, capped at the child count.
			get { int n = rectChildren.Count; int cols = Math.Min(Columns(n), Math.Max(n, 1)); return padding.horizontal + cols * m_CellSize.x + (cols - 1) * m_Spacing.x; }
		}

		public override float preferredHeight
		{
			get { int n = rectChildren.Count; int rows = Mathf.CeilToInt(n / (float)Columns(n)); return padding.vertical + rows * m_CellSize.y + Math.Max(rows - 1, 0) * m_Spacing.y; }
		}

		protected override void SetLayout()
		{
			var children = rectChildren;
			int cols = Columns(children.Count);
			Rect r = rectTransform.rect;
			for (int i = 0; i < children.Count; i++)
			{
				var c = children[i];
				int col = i % cols, row = i / cols;
				c.anchorMin = c.anchorMax = new Vector2(0f, 1f);
				c.sizeDelta = m_CellSize;
				// Cells always fill from the upper-left corner, row by row, with no alignment
				// offset, where Unity's grid follows startCorner, startAxis and childAlignment.
				float x = padding.left + col * (m_CellSize.x + m_Spacing.x) + m_CellSize.x * c.pivot.x;
				float y = padding.top + row * (m_CellSize.y + m_Spacing.y) + m_CellSize.y * (1f - c.pivot.y);
				c.anchoredPosition = new Vector2(x, -y);
			}
		}
	}

	// Sizes its RectTransform to the preferred size of its Text or LayoutGroup on the axes set to PreferredSize.
	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained, MinSize, PreferredSize }

		[SerializeField] FitMode m_HorizontalFit = FitMode.Unconstrained;
		[SerializeField] FitMode m_VerticalFit = FitMode.Unconstrained;

		public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; } }
		public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; } }

		protected virtual void LateUpdate()
		{
			var rt = transform as RectTransform;
			if (rt == null) return;
			var text = GetComponent<Text>();
			var layout = GetComponent<LayoutGroup>();
			if (text == null && layout == null) return;
			Vector2 size = rt.sizeDelta;
			// MinSize is treated here like Unconstrained, only one Text or LayoutGroup is read,
			// and sizeDelta is set directly; Unity's fitter takes the min or preferred size over
			// all layout elements and sizes along the current anchors.
			if (m_HorizontalFit == FitMode.PreferredSize) size.x = text != null ? text.preferredWidth : layout.preferredWidth;
			if (m_VerticalFit == FitMode.PreferredSize) size.y = text != null ? text.preferredHeight : layout.preferredHeight;
			rt.sizeDelta = size;
		}
	}
}
