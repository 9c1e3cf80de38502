// Stand-in for the Unity engine (UnityEngine): Object with Unity's null rule, Instantiate (hierarchy clone) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		int m_id = ++s_nextId;
		internal bool m_destroyed;
		internal string m_name = "";

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => m_name;
		internal virtual void SetName(string v) { m_name = v ?? ""; }
		public int GetInstanceID() => m_id;

		static bool IsNull(Object o) => (object)o == null || o.m_destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() => m_id;
		public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored here and the object is marked destroyed at once; Unity
		/// refuses to destroy an asset unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}
		internal virtual void DestroyNow() { m_destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			// Marks the root of the object's hierarchy even when the target is a child, whereas
			// Unity applies DontDestroyOnLoad only to root GameObjects and warns for others.
			go.transform.root.gameObject.m_dontDestroy = true;
		}

		// ---- Instantiate ----
		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, t => { t.position = position; t.rotation = rotation; }, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

		static Object Clone(Object original, Action<Transform> place, Transform parent)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = (Object)NewInstance(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, typeof(Object), map);
				copy.m_name = original.name + "(Clone)";
				return copy;
			}
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = BuildTree(src, null, map, pairs);
			root.m_name = src.name + "(Clone)";
			foreach (var p in pairs) CopyComponent(p.Key, p.Value, map);
			if (parent != null) root.transform.SetParent(parent, false);
			place?.Invoke(root.transform);
			GameObject.RegisterTree(root);
			root.ActivateTree(true);
			return (Object)map[original];
		}

		static GameObject BuildTree(GameObject s, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(true);
			g.m_name = s.name; g.m_activeSelf = s.m_activeSelf; g.tag = s.tag; g.layer = s.layer;
			map[s] = g;
			foreach (var c in s.m_components)
			{
				var n = (Component)NewInstance(c.GetType());
				n.m_gameObject = g;
				g.m_components.Add(n);
				if (n is Transform t) g.m_transform = t;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			if (parent != null) g.m_transform.Attach(parent, -1);
			foreach (var ch in s.m_transform.m_children) BuildTree(ch.gameObject, g.m_transform, map, pairs);
			return g;
		}

		static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
		{
			Type stop = from is Transform ? typeof(Transform) : from is MonoBehaviour ? typeof(MonoBehaviour) : from is Behaviour ? typeof(Behaviour) : typeof(Component);
			if (from is Transform ft) ((Transform)to).CopyLocal(ft);
			if (from is Behaviour fb) ((Behaviour)to).m_enabled = fb.m_enabled;
			CopyFields(from, to, stop, map);
		}

		internal static object NewInstance(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
		}

		// Copies the instance fields declared below `stop` in from's type chain, remapping references into the clone.
		static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
		{
			// Copies every instance field, private and non-serialized ones included, and
			// collections such as dictionaries, whereas Unity's Instantiate copies only serialized
			// fields and leaves the rest at their defaults.
			for (Type t = from.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v is Delegate) return v;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Object) return v;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				if (!t.GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.Namespace == "System.Collections.Generic")
			{
				if (v is IList list)
				{
					var nl = (IList)Activator.CreateInstance(t);
					foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
					return nl;
				}
				try { return Activator.CreateInstance(t, v); } catch { return v; }
			}
			if (depth < 8 && t.IsSerializable && t.Assembly != typeof(object).Assembly && !t.IsSubclassOf(typeof(Exception)))
			{
				object n = NewInstance(t);
				map[v] = n;
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
					foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}
}
