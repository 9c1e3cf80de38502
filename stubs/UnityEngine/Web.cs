// Stand-in for the Unity engine (UnityEngine): WWW over HttpClient, WWWForm, Caching, Hash128 and AssetBundle (a zip of named assets:
// <name>.json is a ScriptableObject's serialized fields, or a prefab as {"<component class>":{<its serialized fields>},...}
// where a field holding an asset names another entry, {"name":"<entry>"}, with "type":"<class>" where the field's type is Object).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public struct Hash128
	{
		public uint u0, u1, u2, u3;
		public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { u0 = u32_0; u1 = u32_1; u2 = u32_2; u3 = u32_3; }
		public override string ToString() => $"{u0:x8}{u1:x8}{u2:x8}{u3:x8}";
		public static bool operator ==(Hash128 a, Hash128 b) => a.u0 == b.u0 && a.u1 == b.u1 && a.u2 == b.u2 && a.u3 == b.u3;
		public static bool operator !=(Hash128 a, Hash128 b) => !(a == b);
		public override bool Equals(object o) => o is Hash128 h && h == this;
		public override int GetHashCode() => (int)(u0 ^ u1 ^ u2 ^ u3);
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> m_fields = new List<KeyValuePair<string, byte[]>>();
		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var f in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value)));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	/// <summary>Caching of downloaded asset bundles in DataRoot/cache/bundles, keyed by URL and version.</summary>
	public static class Caching
	{
		public static bool ready => true;
		public static long spaceFree => new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath))).AvailableFreeSpace;
		internal static string Dir => Application.Dir(Path.Combine(EngineLoop.DataRoot, "cache", "bundles"));
		internal static string PathFor(string url, string version)
		{
			using (var sha = SHA1.Create())
				return Path.Combine(Dir, Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(url ?? ""))) + "_" + version);
		}
		public static bool IsVersionCached(string url, Hash128 hash) => File.Exists(PathFor(url, hash.ToString()));
	}

	/// <summary>An HTTP request run on a worker with HttpClient; isDone once the response (or the failure) is in.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		volatile bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();
		string m_cacheFile;
		AssetBundle m_bundle;

		public WWW(string url) { this.url = url; Start(HttpMethod.Get, null, null); }
		public WWW(string url, WWWForm form) { this.url = url; Start(HttpMethod.Post, form.data, form.headers); }
		public WWW(string url, byte[] postData) { this.url = url; Start(postData == null ? HttpMethod.Get : HttpMethod.Post, postData, null); }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { this.url = url; Start(postData == null ? HttpMethod.Get : HttpMethod.Post, postData, headers); }
		WWW(string url, string cacheFile)
		{
			this.url = url; m_cacheFile = cacheFile;
			if (File.Exists(cacheFile)) { m_bytes = File.ReadAllBytes(cacheFile); m_done = true; }
			else Start(HttpMethod.Get, null, null);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, Caching.PathFor(url, version.ToString()));
		/// <summary>
		/// The crc argument of this overload and the Hash128 one below is ignored, so any bundle is
		/// accepted. Unity checks the data against a nonzero crc and reports an error when they
		/// differ.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => LoadFromCacheOrDownload(url, version);
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url, Caching.PathFor(url, hash.ToString()));
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) => LoadFromCacheOrDownload(url, hash);

		public string url { get; }
		public bool isDone => m_done;
		public override bool keepWaiting => !m_done;
		/// <summary>
		/// Progress here stays at 0 until the request is done and then jumps to 1. Unity's WWW
		/// reports the fraction downloaded so far.
		/// </summary>
		public float progress => m_done ? 1f : 0f;
		public string error => m_done ? m_error : null;
		public byte[] bytes => m_done ? m_bytes : new byte[0];
		public string text => m_done ? Encoding.UTF8.GetString(m_bytes) : "";
		public Dictionary<string, string> responseHeaders => m_done ? m_headers : new Dictionary<string, string>();
		public AssetBundle assetBundle => m_done && m_error == null ? (m_bundle ?? (m_bundle = AssetBundle.FromBytes(m_bytes, url))) : null;

		void Start(HttpMethod method, byte[] body, Dictionary<string, string> headers)
		{
			if (url != null && url.StartsWith("file://"))
			{
				string path;
				try { path = new Uri(url).LocalPath; } catch (UriFormatException e) { m_error = e.Message; m_done = true; return; }
				if (File.Exists(path)) m_bytes = File.ReadAllBytes(path); else m_error = "Couldn't open file " + path;
				m_done = true;
				return;
			}
			Interlocked.Increment(ref EngineLoop.s_webPending);
			Task.Run(async () =>
			{
				try
				{
					var req = new HttpRequestMessage(method, url);
					if (body != null) req.Content = new ByteArrayContent(body);
					if (headers != null)
						foreach (var h in headers)
							if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
							{
								req.Content.Headers.Remove(h.Key);
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
					using (var resp = await s_http.SendAsync(req, m_cancel.Token))
					{
						var hs = new Dictionary<string, string> { { "STATUS", "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase } };
						foreach (var h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						foreach (var h in resp.Content.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						m_headers = hs;
						m_bytes = await resp.Content.ReadAsByteArrayAsync();
						if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						else if (m_cacheFile != null) File.WriteAllBytes(m_cacheFile, m_bytes);
					}
				}
				catch (OperationCanceledException) { m_error = m_cancel.IsCancellationRequested ? "Aborted" : "Request timeout"; }
				catch (Exception e) { m_error = e.InnerException?.Message ?? e.Message; }
				finally
				{
					m_done = true;
					Interlocked.Decrement(ref EngineLoop.s_webPending);
				}
			});
		}

		public void Dispose() { if (!m_done) m_cancel.Cancel(); }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
		public Object[] allAssets { get; internal set; } = new Object[0];
	}

	public class AssetBundleManifest : Object
	{
		[Serializable] public class Entry { public string name; public string[] dependencies = new string[0]; }
		[SerializeField] internal Entry[] bundles = new Entry[0];
		public string[] GetDirectDependencies(string assetBundleName) => Array.Find(bundles, b => b.name == assetBundleName)?.dependencies ?? new string[0];
		public string[] GetAllDependencies(string assetBundleName)
		{
			var all = new List<string>();
			var todo = new Queue<string>(GetDirectDependencies(assetBundleName));
			while (todo.Count > 0)
			{
				string d = todo.Dequeue();
				if (all.Contains(d) || d == assetBundleName) continue;
				all.Add(d);
				foreach (var x in GetDirectDependencies(d)) todo.Enqueue(x);
			}
			return all.ToArray();
		}
	}

	/// <summary>
	/// A bundle is a zip of named assets: &lt;name&gt;.json is a ScriptableObject (or the AssetBundleManifest) of serialized
	/// fields, .txt/.bytes/... a TextAsset; an asset the bundle lacks is a blank placeholder of the asked type, except a manifest, which is null.
	/// An entry &lt;asset name&gt;/&lt;sub name&gt;[.ext] is a sub-asset of that asset, loaded as above and named &lt;sub name&gt;.
	/// A GameObject's &lt;name&gt;.json is a prefab of components (the form is at the file's top); without one it is a blank prefab.
	/// </summary>
	public class AssetBundle : Object
	{
		static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();
		readonly Dictionary<string, byte[]> m_entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();
		AssetBundle() { }

		internal static AssetBundle FromBytes(byte[] data, string name)
		{
			var b = new AssetBundle { name = Path.GetFileNameWithoutExtension(name ?? "") };
			try
			{
				using (var zip = new ZipArchive(new MemoryStream(data ?? new byte[0]), ZipArchiveMode.Read))
					foreach (var e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						var ms = new MemoryStream();
						using (var s = e.Open()) s.CopyTo(ms);
						b.m_entries[e.FullName] = ms.ToArray();
					}
			}
			catch (InvalidDataException) { }
			s_loaded.Add(b);
			return b;
		}

		public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? FromBytes(File.ReadAllBytes(path), path) : null;
		public static AssetBundle LoadFromMemory(byte[] binary) => FromBytes(binary, "");
		/// <summary>
		/// These requests, and the ones from LoadAssetAsync below, are already finished when
		/// returned, because the load runs synchronously first. Unity loads in the background and
		/// sets isDone on a later frame.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { var r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }; r.Finish(); return r; }
		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { var r = new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) }; r.Finish(); return r; }

		string Entry(string name)
		{
			if (name == null) return null;
			if (m_entries.ContainsKey(name)) return name;
			foreach (var k in m_entries.Keys)
				if (string.Equals(Path.GetFileNameWithoutExtension(k), Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase)
					&& (Path.GetFileName(name) == name || k.StartsWith(Path.ChangeExtension(name, null), StringComparison.OrdinalIgnoreCase))) return k;
			return null;
		}

		/// <summary>
		/// A name with no matching entry gives a blank placeholder of the asked type here, except
		/// for AssetBundleManifest. Unity's LoadAsset returns null for an asset that the bundle
		/// does not contain.
		/// </summary>
		public Object LoadAsset(string name, Type type)
		{
			string key = name + "|" + type;
			if (m_loaded.TryGetValue(key, out Object o) && o) return o;
			string e = Entry(name);
			if (e != null && e.EndsWith(".json", StringComparison.OrdinalIgnoreCase) && (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(AssetBundleManifest)))
			{
				o = type == typeof(AssetBundleManifest) ? new AssetBundleManifest() : ScriptableObject.CreateInstance(type);
				JsonUtility.FromJsonOverwrite(Encoding.UTF8.GetString(m_entries[e]), o);
			}
			else if (e != null && e.EndsWith(".json", StringComparison.OrdinalIgnoreCase) && type == typeof(GameObject))
			{
				var g = GameObject.NewAsset(name);
				var outer = JsonUtility.s_loadAsset;
				JsonUtility.s_loadAsset = LoadAsset;
				try
				{
					using (var doc = JsonDocument.Parse(m_entries[e]))
						foreach (var c in doc.RootElement.EnumerateObject()) JsonUtility.FromJsonOverwrite(c.Value.GetRawText(), g.AddComponent(Resources.FindType(c.Name)));
				}
				finally { JsonUtility.s_loadAsset = outer; }
				o = g;
			}
			else if (e != null && (type == typeof(TextAsset) || type == typeof(Object))) o = new TextAsset { m_bytes = m_entries[e] };
			else if (type == typeof(AssetBundleManifest)) return null;
			else o = Resources.Placeholder(name, type);
			o.name = Path.GetFileNameWithoutExtension(name);
			return m_loaded[key] = o;
		}
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			var o = LoadAsset(name, type);
			var r = new AssetBundleRequest { asset = o, allAssets = new[] { o } }; r.Finish(); return r;
		}
		public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name, Type type)
		{
			var all = new List<Object> { LoadAsset(name, type) };
			foreach (var k in m_entries.Keys) if (k.StartsWith(name + "/", StringComparison.OrdinalIgnoreCase)) all.Add(LoadAsset(k, type));
			var r = new AssetBundleRequest { asset = all[0], allAssets = all.ToArray() }; r.Finish(); return r;
		}
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (var o in m_loaded.Values) DestroyImmediate(o);
			m_loaded.Clear();
			s_loaded.Remove(this);
			m_destroyed = true;
		}
	}
}
