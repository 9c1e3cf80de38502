// Stand-in for Unity UI (UnityEngine.UI): Graphic, Image, RawImage, Text, VertexHelper and the mesh effects
// (BaseMeshEffect, Shadow, Outline), CanvasScaler. Written from the game's callers. Graphics build their vertex
// list (quads, one per character for Text) once per frame after a change, run the IMeshModifier components over it
// and hand it to the CanvasRenderer; nothing is drawn.
using System.Collections.Generic;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		readonly List<UIVertex> m_Verts = new List<UIVertex>();
		readonly List<int> m_Indices = new List<int>();

		public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
		public void AddVert(UIVertex v) { m_Verts.Add(v); }
		public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

		public void AddUIVertexQuad(UIVertex[] verts)
		{
			int start = m_Verts.Count;
			for (int i = 0; i < 4; i++) m_Verts.Add(verts[i]);
			AddTriangle(start, start + 1, start + 2);
			AddTriangle(start + 2, start + 3, start);
		}

		// The triangle list: one vertex per index.
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in m_Indices) stream.Add(m_Verts[i]);
		}

		// Replaces the contents with a triangle list (every three vertices make a triangle).
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			if (verts == null) return;
			Clear();
			for (int i = 0; i < verts.Count; i++) { m_Verts.Add(verts[i]); m_Indices.Add(i); }
		}
	}

	public interface IMeshModifier
	{
		void ModifyMesh(VertexHelper verts);
	}

	[RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] protected Material m_Material;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		bool m_VertsDirty = true;

		public virtual Color color { get { return m_Color; } set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		/// <summary>
		/// With no material set this returns null, where Unity's Graphic falls back to its default
		/// UI material.
		/// </summary>
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }

		public RectTransform rectTransform
		{
			get { var rt = transform as RectTransform; return rt != null ? rt : gameObject.AddComponent<RectTransform>(); }
		}

		public CanvasRenderer canvasRenderer
		{
			get { var r = GetComponent<CanvasRenderer>(); return r != null ? r : gameObject.AddComponent<CanvasRenderer>(); }
		}

		public virtual void SetVerticesDirty() { m_VertsDirty = true; }
		/// <summary>
		/// Only the vertices are marked, and nothing here rebuilds layout; Unity's SetAllDirty also
		/// marks layout and material dirty.
		/// </summary>
		public virtual void SetAllDirty() { SetVerticesDirty(); }
		public virtual void SetNativeSize() { }

		protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
		protected override void OnDisable() { var r = GetComponent<CanvasRenderer>(); if (r != null) r.Clear(); base.OnDisable(); }

		// Rebuilds the geometry once per frame after a change, as the canvas update would.
		protected virtual void LateUpdate() { if (m_VertsDirty) UpdateGeometry(); }

		protected virtual void UpdateGeometry()
		{
			m_VertsDirty = false;
			var vh = new VertexHelper();
			OnPopulateMesh(vh);
			foreach (var c in GetComponents<Component>())
			{
				var m = c as IMeshModifier;
				var b = c as Behaviour;
				if (m != null && (b == null || b.isActiveAndEnabled)) m.ModifyMesh(vh);
			}
			var stream = new List<UIVertex>();
			vh.GetUIVertexStream(stream);
			canvasRenderer.SetVertices(stream);
		}

		// One quad covering the rect, in the graphic's colour.
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			Rect r = rectTransform.rect;
			AddQuad(vh, r.xMin, r.yMin, r.xMax, r.yMax, new Rect(0f, 0f, 1f, 1f));
		}

		protected void AddQuad(VertexHelper vh, float x0, float y0, float x1, float y1, Rect uv)
		{
			Color32 c = color;
			var q = new UIVertex[4];
			q[0] = Vert(x0, y0, c, uv.xMin, uv.yMin);
			q[1] = Vert(x0, y1, c, uv.xMin, uv.yMax);
			q[2] = Vert(x1, y1, c, uv.xMax, uv.yMax);
			q[3] = Vert(x1, y0, c, uv.xMax, uv.yMin);
			vh.AddUIVertexQuad(q);
		}

		static UIVertex Vert(float x, float y, Color32 c, float u, float v)
		{
			var vert = UIVertex.simpleVert;
			vert.position = new Vector3(x, y, 0f);
			vert.color = c;
			vert.uv0 = new Vector2(u, v);
			return vert;
		}
	}

	/// <summary>
	/// No masking or clipping happens here, so Mask and RectMask2D parents do not cut these
	/// graphics as they would in Unity.
	/// </summary>
	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		[SerializeField] Sprite m_Sprite;
		[SerializeField] Type m_Type = Type.Simple;
		[SerializeField] float m_FillAmount = 1f;
		[SerializeField] int m_FillOrigin;

		public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
		public Type type { get { return m_Type; } set { if (m_Type == value) return; m_Type = value; SetVerticesDirty(); } }
		public float fillAmount { get { return m_FillAmount; } set { float v = Mathf.Clamp01(value); if (m_FillAmount == v) return; m_FillAmount = v; SetVerticesDirty(); } }
		public int fillOrigin { get { return m_FillOrigin; } set { if (m_FillOrigin == value) return; m_FillOrigin = value; SetVerticesDirty(); } }

		// Sizes the rect to the sprite's pixel size.
		public override void SetNativeSize()
		{
			if (m_Sprite == null) return;
			var rt = rectTransform;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = m_Sprite.rect.size;
			SetAllDirty();
		}

		// A Filled image keeps the fillAmount share of its width, starting from the left (origin 0) or right edge.
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			Rect r = rectTransform.rect;
			// Sliced and Tiled images are drawn as one stretched quad with UVs from 0 to 1 that
			// ignores the sprite's own UVs, while Unity splits them into border slices or tiles.
			if (m_Type != Type.Filled) { AddQuad(vh, r.xMin, r.yMin, r.xMax, r.yMax, new Rect(0f, 0f, 1f, 1f)); return; }
			if (m_FillAmount <= 0f) return;
			// Only a horizontal fill exists, with no fill method or clockwise setting, so Unity's
			// vertical and radial fills come out horizontal; for example, fillAmount 0.25 on a
			// 200-wide rect with origin 1 gives a quad over the right 50 units, with u running
			// from 0.75 to 1.
			float w = r.width * m_FillAmount;
			if (m_FillOrigin == 0) AddQuad(vh, r.xMin, r.yMin, r.xMin + w, r.yMax, new Rect(0f, 0f, m_FillAmount, 1f));
			else AddQuad(vh, r.xMax - w, r.yMin, r.xMax, r.yMax, new Rect(1f - m_FillAmount, 0f, m_FillAmount, 1f));
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;
		[SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public Texture texture { get { return m_Texture; } set { if (m_Texture == value) return; m_Texture = value; SetAllDirty(); } }
		public Rect uvRect { get { return m_UVRect; } set { if (m_UVRect == value) return; m_UVRect = value; SetVerticesDirty(); } }

		public override void SetNativeSize()
		{
			if (m_Texture == null) return;
			var rt = rectTransform;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(m_Texture.width * m_UVRect.width, m_Texture.height * m_UVRect.height);
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			Rect r = rectTransform.rect;
			AddQuad(vh, r.xMin, r.yMin, r.xMax, r.yMax, m_UVRect);
		}
	}

	// Text is measured with a fixed advance: half the font size for narrow (Latin) characters, the full size for
	// wide (CJK, full-width) ones; rich-text tags take no room.
	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize = 14;
		[SerializeField] float m_LineSpacing = 1f;
		[SerializeField] bool m_RichText = true;

		public virtual string text { get { return m_Text; } set { string v = value ?? ""; if (m_Text == v) return; m_Text = v; SetVerticesDirty(); } }
		public Font font { get { return m_Font; } set { if (m_Font == value) return; m_Font = value; SetAllDirty(); } }
		public int fontSize { get { return m_FontSize; } set { if (m_FontSize == value) return; m_FontSize = value; SetVerticesDirty(); } }
		public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; SetVerticesDirty(); } }

		public virtual float preferredWidth
		{
			get { float w = 0f; foreach (var line in Lines()) w = Mathf.Max(w, LineWidth(line)); return w; }
		}

		public virtual float preferredHeight { get { return Lines().Length * m_FontSize * m_LineSpacing; } }

		string[] Lines() { return VisibleText().Split('\n'); }

		string VisibleText()
		{
			if (!m_RichText) return m_Text;
			var sb = new StringBuilder();
			for (int i = 0; i < m_Text.Length; i++)
			{
				int close = m_Text[i] == '<' ? m_Text.IndexOf('>', i) : -1;
				if (close > i && IsTag(m_Text.Substring(i + 1, close - i - 1))) { i = close; continue; }
				sb.Append(m_Text[i]);
			}
			return sb.ToString();
		}

		static bool IsTag(string t)
		{
			t = t.TrimStart('/');
			foreach (var n in new[] { "b", "i", "size", "color", "material", "quad" })
				if (t == n || t.StartsWith(n + "=")) return true;
			return false;
		}

		float Advance(char c) { bool wide = c >= 0x1100 && !(c >= 0xFF61 && c <= 0xFF9F); return wide ? m_FontSize : m_FontSize * 0.5f; }

		float LineWidth(string line) { float w = 0f; foreach (char c in line) w += Advance(c); return w; }

		// One quad per visible character, lines laid from the rect's top-left corner.
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			// Quads are made even when no font is set, while Unity's Text draws nothing without
			// one; lines break only at newlines, with no wrapping, alignment or best fit.
			vh.Clear();
			Rect r = rectTransform.rect;
			float y = r.yMax;
			foreach (var line in Lines())
			{
				float x = r.xMin;
				foreach (char c in line)
				{
					float a = Advance(c);
					if (!char.IsWhiteSpace(c)) AddQuad(vh, x, y - m_FontSize, x + a, y, new Rect(0f, 0f, 1f, 1f));
					x += a;
				}
				y -= m_FontSize * m_LineSpacing;
			}
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }

		protected void Refresh() { var g = graphic; if (g != null) g.SetVerticesDirty(); }
		protected override void OnEnable() { base.OnEnable(); Refresh(); }
		protected override void OnDisable() { Refresh(); base.OnDisable(); }

		public abstract void ModifyMesh(VertexHelper vh);
	}

	// Draws a copy of the graphic's vertices behind it, moved by effectDistance and tinted effectColor.
	public class Shadow : BaseMeshEffect
	{
		[SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
		[SerializeField] bool m_UseGraphicAlpha = true;

		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; Refresh(); } }
		public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; Refresh(); } }
		public bool useGraphicAlpha { get { return m_UseGraphicAlpha; } set { m_UseGraphicAlpha = value; Refresh(); } }

		// Appends a moved, tinted copy of verts[0..count) to copies.
		protected void AddCopies(List<UIVertex> verts, int count, List<UIVertex> copies, float x, float y)
		{
			Color32 ec = m_EffectColor;
			for (int i = 0; i < count; i++)
			{
				var v = verts[i];
				v.position = v.position + new Vector3(x, y, 0f);
				byte a = m_UseGraphicAlpha ? (byte)(ec.a * v.color.a / 255) : ec.a;
				v.color = new Color32(ec.r, ec.g, ec.b, a);
				copies.Add(v);
			}
		}

		protected virtual void AddEffect(List<UIVertex> verts, List<UIVertex> copies)
		{
			AddCopies(verts, verts.Count, copies, m_EffectDistance.x, m_EffectDistance.y);
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive()) return;
			var verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);
			var result = new List<UIVertex>();
			AddEffect(verts, result);
			result.AddRange(verts);
			vh.AddUIVertexTriangleStream(result);
		}
	}

	// Four shadows, one toward each diagonal.
	public class Outline : Shadow
	{
		protected override void AddEffect(List<UIVertex> verts, List<UIVertex> copies)
		{
			Vector2 d = effectDistance;
			AddCopies(verts, verts.Count, copies, d.x, d.y);
			AddCopies(verts, verts.Count, copies, d.x, -d.y);
			AddCopies(verts, verts.Count, copies, -d.x, d.y);
			AddCopies(verts, verts.Count, copies, -d.x, -d.y);
		}
	}

	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour
	{
		[SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		/// <summary>
		/// The value is only stored and the canvas is never scaled, unlike Unity's CanvasScaler,
		/// which sets the canvas scale factor from it.
		/// </summary>
		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
	}
}
