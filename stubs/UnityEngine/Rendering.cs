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
			if (!s_shaders.TryGetValue(name, out Shader s)) s_shaders[name] = s = new Shader { name = name };
			return s;
		}
		public static int PropertyToID(string name) => name.GetHashCode();
		public int renderQueue { get; set; } = 2000;
	}

	public class Material : Object
	{
		internal Dictionary<string, object> m_props = new Dictionary<string, object>();
		Material() { shader = Shader.Find("Standard"); }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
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
		public bool HasProperty(string name) => m_props.ContainsKey(name);
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public float GetFloat(string name) => Get(name, 0f);
		public void SetInt(string name, int value) { m_props[name] = (float)value; }
		public int GetInt(string name) => (int)Get(name, 0f);
		public void SetColor(string name, Color value) { m_props[name] = value; }
		public Color GetColor(string name) => Get(name, Color.white);
		public void SetVector(string name, Vector4 value) { m_props[name] = value; }
		public Vector4 GetVector(string name) => Get(name, Vector4.zero);
		public void SetTexture(string name, Texture value) { m_props[name] = value; }
		public Texture GetTexture(string name) => Get<Texture>(name, null);
		public void CopyPropertiesFromMaterial(Material m) { m_props = new Dictionary<string, object>(m.m_props); }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		protected int m_width = 32, m_height = 32;
		protected Texture() { }
		public virtual int width { get => m_width; set => m_width = value; }
		public virtual int height { get => m_height; set => m_height = value; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] m_pixels;
		Texture2D() { }
		public Texture2D(int width, int height) { m_width = width; m_height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public TextureFormat format { get; } = TextureFormat.RGBA32;
		Color32[] Pixels => m_pixels ?? (m_pixels = new Color32[m_width * m_height]);
		public Color GetPixel(int x, int y) => Pixels[Mathf.Clamp(y, 0, m_height - 1) * m_width + Mathf.Clamp(x, 0, m_width - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) Pixels[y * m_width + x] = c; }
		public Color32[] GetPixels32() => (Color32[])Pixels.Clone();
		public void SetPixels32(Color32[] colors) { m_pixels = (Color32[])colors.Clone(); }
		public void Apply() { }
		public bool Resize(int width, int height) { m_width = width; m_height = height; m_pixels = null; return true; }
		public static Texture2D whiteTexture => new Texture2D(4, 4);
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { m_width = width; m_height = height; this.depth = depth; }
		public int depth { get; set; }
		public bool enableRandomWrite { get; set; }
		public bool IsCreated() => created;
		bool created;
		public bool Create() { created = true; return true; }
		public void Release() { created = false; }
		public static RenderTexture active { get; set; }
	}

	public class Sprite : Object
	{
		Sprite() { texture = new Texture2D(32, 32); rect = new Rect(0f, 0f, 32f, 32f); pivot = new Vector2(16f, 16f); }
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect => rect;
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Vector4 border { get; private set; }
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public bool dynamic => true;
		public int fontSize { get; set; } = 14;
		public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname) { fontSize = size };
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
		public int vertexCount => vertices.Length;
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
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
		public Mesh mesh { get => sharedMesh ?? (sharedMesh = new Mesh()); set => sharedMesh = value; }
	}

	public class Renderer : Component
	{
		Material[] m_shared = new Material[0];
		bool m_instanced;
		public bool enabled { get; set; } = true;
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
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
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public void Clear() { }
	}
	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh { get; set; }
	}

	public class ParticleSystem : Component
	{
		bool m_playing = true, m_paused;
		public bool isPlaying => m_playing && !m_paused;
		public bool isStopped => !m_playing;
		public bool isPaused => m_paused;
		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public int particleCount => 0;
		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_playing = true; m_paused = false; ForChildren(withChildren, p => p.Play(false)); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_playing = false; m_paused = false; ForChildren(withChildren, p => p.Stop(false)); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { m_paused = true; ForChildren(withChildren, p => p.Pause(false)); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { }
		public bool IsAlive() => m_playing;
		public bool IsAlive(bool withChildren) => m_playing;
		public void Simulate(float t) { }
		void ForChildren(bool withChildren, Action<ParticleSystem> act)
		{
			if (!withChildren) return;
			foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) if (!ReferenceEquals(p, this)) act(p);
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public Font font { get; set; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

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
		public static Camera[] allCameras => EngineLoop.s_objects.FindAll(g => g.activeInHierarchy).ConvertAll(g => g.GetComponent<Camera>()).FindAll(c => c != null && c.enabled).ToArray();
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public int pixelWidth => targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width);
		public int pixelHeight => targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height);
		public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;
		public void Render() { }

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
		public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z);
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
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 v = ScreenToViewportPoint(p);
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
			Vector3 o = transform.position;
			return new Ray(o, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - o);
		}
	}

	/// <summary>2D collider stand-in: an axis-aligned box (offset, size) in the object's space.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public Vector2 size { get; set; }
		public bool isTrigger { get; set; }
		public bool OverlapPoint(Vector2 point)
		{
			Vector3 l = transform.InverseTransformPoint(point);
			return Math.Abs(l.x - offset.x) <= size.x / 2f && Math.Abs(l.y - offset.y) <= size.y / 2f && size.x > 0f && size.y > 0f;
		}
	}
	public class BoxCollider2D : Collider2D { }
}
