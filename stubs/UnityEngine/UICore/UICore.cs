// Stand-in for Unity UI: the UI support types of namespace UnityEngine (RectTransform, Canvas, CanvasRenderer,
// UIVertex, ICanvasRaycastFilter, RectTransformUtility). Written from the game's callers; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	// A Transform laid out inside its parent's rect. anchoredPosition is kept in the Transform's localPosition
	// (pivot position minus the anchor reference point), so moving either one moves the other.
	public sealed class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f), m_Pivot = new Vector2(0.5f, 0.5f);

		public RectTransform() { }

		public Vector2 anchorMin { get { return m_AnchorMin; } set { var ap = anchoredPosition; m_AnchorMin = value; anchoredPosition = ap; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { var ap = anchoredPosition; m_AnchorMax = value; anchoredPosition = ap; } }
		public Vector2 pivot { get { return m_Pivot; } set { var ap = anchoredPosition; m_Pivot = value; anchoredPosition = ap; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		public Vector2 anchoredPosition
		{
			get { Vector3 lp = localPosition; return new Vector2(lp.x, lp.y) - AnchorReference(); }
			set { Vector2 p = AnchorReference() + value; localPosition = new Vector3(p.x, p.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { Vector2 p = AnchorReference() + new Vector2(value.x, value.y); localPosition = new Vector3(p.x, p.y, value.z); }
		}

		// The rect in local space: the anchors' share of the parent's size plus sizeDelta, placed around the pivot.
		public Rect rect
		{
			get
			{
				Vector2 ps = ParentSize();
				Vector2 size = new Vector2(ps.x * (m_AnchorMax.x - m_AnchorMin.x), ps.y * (m_AnchorMax.y - m_AnchorMin.y)) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		Vector2 ParentSize()
		{
			var p = parent as RectTransform;
			return p == null ? Vector2.zero : p.rect.size;
		}

		// Where the pivot sits in the parent's space when anchoredPosition is zero.
		Vector2 AnchorReference()
		{
			var p = parent as RectTransform;
			if (p == null) return Vector2.zero;
			Rect r = p.rect;
			float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
			float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
			return new Vector2(r.x + r.width * ax, r.y + r.height * ay);
		}
	}

	public sealed class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public Camera worldCamera { get; set; }
	}

	// Holds the vertices its Graphic last built (the stand-in draws nothing).
	public sealed class CanvasRenderer : Component
	{
		readonly List<UIVertex> m_Vertices = new List<UIVertex>();
		public void SetVertices(List<UIVertex> vertices) { m_Vertices.Clear(); m_Vertices.AddRange(vertices); }
		public void Clear() { m_Vertices.Clear(); }
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Color32 color;
		public Vector2 uv0;
		public Vector4 tangent;

		public static UIVertex simpleVert
		{
			get { return new UIVertex { normal = Vector3.back, color = new Color32(255, 255, 255, 255), tangent = new Vector4(1f, 0f, 0f, -1f) }; }
		}
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	public static class RectTransformUtility
	{
		// Casts the screen point onto the rect's plane: through the camera when there is one, straight into the
		// screen for an overlay canvas (no camera).
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
			Vector3 normal = rect.rotation * Vector3.back;
			float denom = Vector3.Dot(normal, ray.direction);
			if (Mathf.Abs(denom) < 1E-06f) return false;
			float t = Vector3.Dot(normal, rect.position - ray.origin) / denom;
			if (t < 0f) return false;
			worldPoint = ray.origin + ray.direction * t;
			return true;
		}
	}
}
