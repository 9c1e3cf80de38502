// Stand-in for the Unity engine (UnityEngine): cameras, renderers, materials, shaders, textures, sprites, meshes, particles. Keeps state, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		Shader() { }
		public static Shader Find(string name)
		{
			if (name == null) return null;
			// Any name gets a shader, made on the first request and reused after that, whereas
			// Unity's Shader.Find returns null for a shader it cannot find.
			if (!s_shaders.TryGetValue(name, out Shader s)) s_shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		internal Dictionary<string, object> m_props = new Dictionary<string, object>();
		Material() { shader = Shader.Find("Standard"); }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; renderQueue = source.renderQueue;
			m_props = new Dictionary<string, object>(source.m_props);
		}
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => Get("_MainTex_ST_Offset", Vector2.zero); set => m_props["_MainTex_ST_Offset"] = value; }
		public Vector2 mainTextureScale { get => Get("_MainTex_ST_Scale", Vector2.one); set => m_props["_MainTex_ST_Scale"] = value; }
		T Get<T>(string key, T def) => m_props.TryGetValue(key, out object v) && v is T t ? t : def;
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public float GetFloat(string name) => Get(name, 0f);
		public void SetColor(string name, Color value) { m_props[name] = value; }
		public Color GetColor(string name) => Get(name, Color.white);
		public void SetTexture(string name, Texture value) { m_props[name] = value; }
		public Texture GetTexture(string name) => Get<Texture>(name, null);
	}

	public class Texture : Object
	{
		protected int m_width = 32, m_height = 32;
		protected Texture() { }
		public virtual int width { get => m_width; set => m_width = value; }
		public virtual int height { get => m_height; set => m_height = value; }
	}

	public class Texture2D : Texture
	{
		Texture2D() { }
		public Texture2D(int width, int height) { m_width = width; m_height = height; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { m_width = width; m_height = height; this.depth = depth; }
		public int depth { get; set; }
		public bool enableRandomWrite { get; set; }
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Every sprite here has a new blank 32 by 32 texture, a matching rect and a centred pivot,
		/// while a Unity sprite takes these from its source image.
		/// </summary>
		Sprite() { texture = new Texture2D(32, 32); rect = new Rect(0f, 0f, 32f, 32f); pivot = new Vector2(16f, 16f); }
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
	}

	public class Font : Object
	{
		public Font() { }
	}

	public class Mesh : Object
	{
		public Mesh() { }
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (var v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Renderer : Component
	{
		Material[] m_shared = new Material[0];
		bool m_instanced;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial
		{
			get => m_shared.Length > 0 ? m_shared[0] : null;
			set { if (m_shared.Length == 0) m_shared = new Material[1]; else m_shared = (Material[])m_shared.Clone(); m_shared[0] = value; }
		}
		public Material[] sharedMaterials { get => (Material[])m_shared.Clone(); set => m_shared = value != null ? (Material[])value.Clone() : new Material[0]; }
		// Reading material(s) gives this renderer its own copies, as in Unity.
		public Material material
		{
			get { Instance(); return m_shared.Length > 0 ? m_shared[0] : null; }
			set { sharedMaterial = value; m_instanced = true; }
		}
		public Material[] materials
		{
			get { Instance(); return (Material[])m_shared.Clone(); }
			set { sharedMaterials = value; m_instanced = true; }
		}
		void Instance()
		{
			if (m_instanced) return;
			m_instanced = true;
			for (int i = 0; i < m_shared.Length; i++)
				if (m_shared[i] != null) m_shared[i] = new Material(m_shared[i]) { name = m_shared[i].name + " (Instance)" };
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
	}
	public class TrailRenderer : Renderer
	{
	}
	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh { get; set; }
	}

	public class ParticleSystem : Component
	{
		bool m_playing = true, m_paused;
		public void Stop() { Stop(true); }
		/// <summary>
		/// Stopping only clears the flags, and there are no particles to fade out as they would in
		/// Unity.
		/// </summary>
		public void Stop(bool withChildren) { m_playing = false; m_paused = false; ForChildren(withChildren, p => p.Stop(false)); }
		void ForChildren(bool withChildren, Action<ParticleSystem> act)
		{
			if (!withChildren) return;
			foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (!ReferenceEquals(p, this)) act(p);
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (var g in EngineLoop.s_objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy) { var c = g.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public int pixelWidth => targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width);
		public int pixelHeight => targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height);
		public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (orthographic) return new Vector3(v.x / (2f * orthographicSize * aspect) + 0.5f, v.y / (2f * orthographicSize) + 0.5f, v.z);
			float h = v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			if (h == 0f) return new Vector3(0.5f, 0.5f, v.z);
			return new Vector3(v.x / (h * aspect) * 0.5f + 0.5f, v.y / h * 0.5f + 0.5f, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 v;
			if (orthographic) v = new Vector3((p.x - 0.5f) * 2f * orthographicSize * aspect, (p.y - 0.5f) * 2f * orthographicSize, p.z);
			else { float h = p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); v = new Vector3((p.x - 0.5f) * 2f * h * aspect, (p.y - 0.5f) * 2f * h, p.z); }
			return transform.position + transform.rotation * v;
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 v = ScreenToViewportPoint(p);
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
			// A perspective ray here starts at the camera position, while Unity's starts on the
			// near clip plane; it points toward the viewport point one unit in front of the
			// camera.
			Vector3 o = transform.position;
			return new Ray(o, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - o);
		}
	}

	/// <summary>2D collider stand-in: an axis-aligned box (offset, size) in the object's space.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; }
		public bool OverlapPoint(Vector2 point)
		{
			Vector3 l = transform.InverseTransformPoint(point);
			return Math.Abs(l.x - offset.x) <= size.x / 2f && Math.Abs(l.y - offset.y) <= size.y / 2f && size.x > 0f && size.y > 0f;
		}
	}
}
