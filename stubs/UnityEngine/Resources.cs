// Stand-in for the Unity engine (UnityEngine): Resources loading from the Resources folder beside the running assembly, TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public TextAsset() { }
		public byte[] bytes => m_bytes;
		public string text => m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? Encoding.UTF8.GetString(m_bytes, 3, m_bytes.Length - 3) : Encoding.UTF8.GetString(m_bytes);
		public override string ToString() => text;
	}

	/// <summary>
	/// Loads assets from &lt;assembly dir&gt;/Resources: a ScriptableObject is &lt;path&gt;.json of its serialized fields (for the untyped
	/// Load(path) the JSON names its class in "m_Script"); a TextAsset is &lt;path&gt;.txt/.bytes/.json/...; any asset without a file
	/// is a blank placeholder of the asked type (a GameObject is an empty prefab template, outside every scene).
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] s_textExt = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml" };
		public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path) => Load(path, null);
		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			string key = path + "|" + type?.FullName;
			if (s_cache.TryGetValue(key, out Object hit) && hit) return hit;
			// Where no file matches, Unity's Load returns null, but here a placeholder is made
			// instead, so a missing file still gives back an object.
			Object o = LoadFile(path, type) ?? Placeholder(path, type ?? typeof(GameObject));
			s_cache[key] = o;
			return o;
		}

		public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
		public static Object[] LoadAll(string path, Type type)
		{
			var list = new List<Object>();
			string dir = Path.Combine(Root, path);
			// When no folder exists at the path, Unity returns an empty array unless an asset sits
			// at that path; here any type other than Object gets one loaded or placeholder asset.
			if (Directory.Exists(dir))
			{
				var seen = new HashSet<string>();
				foreach (var f in Directory.GetFiles(dir))
				{
					string rel = Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/');
					if (!seen.Add(rel)) continue;
					var o = LoadFile(rel, type == typeof(Object) ? null : type);
					if (o != null && type.IsInstanceOfType(o)) list.Add(o);
				}
			}
			else if (type != typeof(Object)) list.Add(Load(path, type));
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var k in new List<string>(s_cache.Keys)) if (ReferenceEquals(s_cache[k], assetToUnload)) s_cache.Remove(k);
		}
		/// <summary>
		/// The operation finishes at once and nothing is freed, not even cached assets, unlike
		/// Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
		internal static void ResetState() { s_cache.Clear(); }

		static string Name(string path) => Path.GetFileName(path);

		static Object LoadFile(string path, Type type)
		{
			string basePath = Path.Combine(Root, path);
			bool wantText = type == null || type == typeof(TextAsset) || type == typeof(Object);
			if (type == null || typeof(ScriptableObject).IsAssignableFrom(type))
			{
				string f = basePath + ".json";
				if (File.Exists(f))
				{
					string json = File.ReadAllText(f);
					Type t = type ?? ScriptType(json);
					if (t != null)
					{
						var so = ScriptableObject.CreateInstance(t);
						JsonUtility.FromJsonOverwrite(json, so);
						so.name = Name(path);
						return so;
					}
				}
			}
			if (wantText)
				foreach (var ext in s_textExt)
					if (File.Exists(basePath + ext)) return new TextAsset { m_bytes = File.ReadAllBytes(basePath + ext), name = Name(path) };
			return null;
		}

		static Type ScriptType(string json)
		{
			try
			{
				using (var doc = JsonDocument.Parse(json))
					if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("m_Script", out var s) && s.ValueKind == JsonValueKind.String)
						return FindType(s.GetString());
			}
			catch (JsonException) { }
			return null;
		}

		internal static Type FindType(string name)
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		internal static Object Placeholder(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || type.IsAbstract && !typeof(ScriptableObject).IsAssignableFrom(type)) return GameObject.NewAsset(Name(path));
			if (typeof(Component).IsAssignableFrom(type))
			{
				var g = GameObject.NewAsset(Name(path));
				return g.GetComponent(type) ?? g.AddComponent(type);
			}
			Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Object.NewInstance(type);
			o.name = Name(path);
			return o;
		}
	}
}
