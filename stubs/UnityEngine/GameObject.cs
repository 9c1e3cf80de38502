// Stand-in for the Unity engine (UnityEngine): GameObject with components, activation and lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_dontDestroy;
		internal bool m_isAsset;
		/// <summary>
		/// Any string is accepted as a tag in this stub. Unity throws for a tag that is not defined
		/// in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored as the layer here. Unity accepts only 0 to 31 and logs an error for
		/// any other value.
		/// </summary>
		public int layer { get; set; }

		internal GameObject(bool bare) { }
		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_name = name ?? "";
			m_transform = new Transform { m_gameObject = this };
			m_components.Add(m_transform);
			EngineLoop.s_objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		// An asset (a prefab loaded from Resources): outside every scene, never active, only a template for Instantiate.
		internal static GameObject NewAsset(string name)
		{
			var g = new GameObject(true) { m_name = name ?? "", m_isAsset = true };
			g.m_transform = new Transform { m_gameObject = g };
			g.m_components.Add(g.m_transform);
			return g;
		}

		internal static void RegisterTree(GameObject g)
		{
			EngineLoop.s_objects.Add(g);
			foreach (var c in g.m_transform.m_children) RegisterTree(c.gameObject);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy
		{
			get
			{
				for (GameObject g = this; ; g = g.m_transform.m_parent.gameObject)
				{
					if (g.m_destroyed || !g.m_activeSelf || g.m_isAsset) return false;
					if ((object)g.m_transform.m_parent == null) return true;
				}
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			if (before != activeInHierarchy) ActivateTree(!before);
		}

		// Sends Awake/OnEnable (or OnDisable) down the part of the tree whose activeInHierarchy just changed.
		internal void ActivateTree(bool active)
		{
			foreach (var c in m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
				if (active)
				{
					if (!activeInHierarchy) return;
					if (!mb.m_awoken) { mb.m_awoken = true; Messages.Send(mb, "Awake"); }
					if (mb.m_enabled && !mb.m_destroyed && activeInHierarchy) Messages.Send(mb, "OnEnable");
				}
				else if (mb.m_awoken)
				{
					mb.StopAllCoroutines();
					if (mb.m_enabled) Messages.Send(mb, "OnDisable");
				}
			}
			foreach (var ch in m_transform.m_children.ToArray())
				if (ch.gameObject.m_activeSelf && !ch.m_destroyed) ch.gameObject.ActivateTree(active);
		}

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			bool active = activeInHierarchy;
			foreach (var c in m_components.ToArray())
				if (c is MonoBehaviour mb) mb.OnRemoved(active);
			foreach (var ch in m_transform.m_children.ToArray()) ch.gameObject.DestroyNow();
			m_transform.Detach();
			foreach (var c in m_components) c.m_destroyed = true;
			m_destroyed = true;
			int i = EngineLoop.s_objects.FindIndex(g => ReferenceEquals(g, this));
			if (i >= 0) EngineLoop.s_objects.RemoveAt(i);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (m_transform.GetType() == type) return m_transform;
				var nt = (Transform)NewInstance(type);
				nt.m_gameObject = this;
				nt.TakeOver(m_transform);
				m_components[m_components.IndexOf(m_transform)] = nt;
				m_transform.m_destroyed = true;
				m_transform = nt;
				return nt;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			var c = (Component)NewInstance(type);
			c.m_gameObject = this;
			m_components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
			{
				mb.m_awoken = true;
				Messages.Send(mb, "Awake");
				if (mb.m_enabled && !mb.m_destroyed && activeInHierarchy) Messages.Send(mb, "OnEnable");
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in m_components) if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (var c in m_components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (var c in m_components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var l = new List<T>(); GetComponents(l); return l.ToArray();
		}
		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (var c in m_components) if (c is T t) results.Add(t);
		}
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
			{
				T t = GetComponent<T>();
				if (t != null) return t;
			}
			foreach (var ch in m_transform.m_children)
			{
				T t = ch.gameObject.GetComponentInChildren<T>(includeInactive);
				if (t != null) return t;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray();
		}
		/// <summary>
		/// results is not cleared first in this stub, so matches are appended after whatever the
		/// list already holds. Unity replaces the list's contents with the matches.
		/// </summary>
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			if (includeInactive || activeInHierarchy) foreach (var c in m_components) if (c is T t) results.Add(t);
			foreach (var ch in m_transform.m_children) ch.gameObject.GetComponentsInChildren(includeInactive, results);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform p = m_transform; p != null; p = p.m_parent)
			{
				if (!p.gameObject.activeInHierarchy) continue;
				T t = p.gameObject.GetComponent<T>();
				if (t != null) return t;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool any = false;
			foreach (var c in m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed) any |= Messages.SendWithValue(mb, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- lookup ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			foreach (var g in EngineLoop.s_objects.ToArray())
			{
				if (g.m_destroyed || g.m_name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g.m_transform; bool ok = true;
				for (int i = parts.Length - 2; i >= (rooted ? 1 : 0) && ok; i--)
				{
					t = t.m_parent;
					ok = t != null && t.gameObject.m_name == parts[i];
				}
				if (ok && rooted && t.m_parent != null) ok = false;
				if (ok) return g;
			}
			return null;
		}
	}
}
