// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour (messages, coroutines, Invoke), ScriptableObject, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb && mb.m_awoken && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy)
					Messages.Send(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => m_enabled && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;

		internal void OnRemoved(bool wasActive)
		{
			StopAllCoroutines();
			CancelInvoke();
			if (wasActive && m_awoken && m_enabled) Messages.Send(this, "OnDisable");
			if (m_awoken) Messages.Send(this, "OnDestroy");
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_gameObject == null || !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			EngineLoop.s_coroutines.Add(co);
			co.Step();
			return co;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var co in EngineLoop.s_coroutines) if (co.m_owner == (object)this && co.m_routine == routine) co.m_done = true;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_owner == (object)this) routine.m_done = true; }
		public void StopAllCoroutines()
		{
			foreach (var co in EngineLoop.s_coroutines) if (co.m_owner == (object)this) co.m_done = true;
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.s_invokes.Add(new EngineLoop.InvokeEntry { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { EngineLoop.s_invokes.RemoveAll(e => e.owner == (object)this); }
		public void CancelInvoke(string methodName) { EngineLoop.s_invokes.RemoveAll(e => e.owner == (object)this && e.method == methodName); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)NewInstance(type);
			Messages.Send(so, "Awake");
			Messages.Send(so, "OnEnable");
			return so;
		}
	}

	// Finds and calls Unity messages by name on a script, any access modifier, most-derived declaration first.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo Find(Type t, string name, int argc)
		{
			var key = (t, name, argc);
			if (s_cache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type b = t; found == null && b != null && b != typeof(MonoBehaviour) && b != typeof(ScriptableObject) && b != typeof(object); b = b.BaseType)
				foreach (var m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) { found = m; break; }
			s_cache[key] = found;
			return found;
		}
		internal static bool Send(object target, string name, params object[] args)
		{
			var m = Find(target.GetType(), name, args.Length);
			if (m == null) return false;
			Call(m, target, args);
			return true;
		}
		internal static bool SendWithValue(object target, string name, object value)
		{
			Type t = target.GetType();
			var m = Find(t, name, 1);
			if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) { Call(m, target, new[] { value }); return true; }
			m = Find(t, name, 0);
			if (m == null) return false;
			Call(m, target, Array.Empty<object>());
			return true;
		}
		static void Call(MethodInfo m, object target, object[] args)
		{
			try
			{
				object r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException ?? e); }
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;
		public bool isDone => m_done;
		public float progress => m_done ? 1f : m_progress;
		/// <summary>
		/// Setting this has no effect in this stub: loading finishes whenever Finish is called,
		/// whereas in Unity a false value holds progress at 0.9 and keeps isDone false until it is
		/// set back to true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		internal void Finish() { m_progress = 1f; m_done = true; }
	}

	/// <summary>A running coroutine: a stack of enumerators (yielded IEnumerators run nested) and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		object m_wait;
		int m_waitFrame;
		bool m_endThisFrame;
		float m_until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_routine = routine; m_stack.Push(routine); }

		internal void Step()
		{
			while (!m_done)
			{
				if (m_stack.Count == 0) { m_done = true; return; }
				IEnumerator e = m_stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); }
				catch (Exception ex) { EngineLoop.Report(ex); m_done = true; return; }
				if (!moved) { m_stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { m_stack.Push(nested); continue; }
				m_wait = y;
				m_waitFrame = Time.frameCount;
				m_endThisFrame = EngineLoop.s_phase != EngineLoop.Phase.None && EngineLoop.s_phase < EngineLoop.Phase.EndOfFrame;
				if (y is WaitForSeconds w) m_until = Time.time + w.m_Seconds;
				return;
			}
		}

		internal bool Ready(EngineLoop.Phase phase)
		{
			if (m_done) return false;
			object w = m_wait;
			if (w is WaitForEndOfFrame) return phase == EngineLoop.Phase.EndOfFrame && (Time.frameCount > m_waitFrame || m_endThisFrame);
			if (Time.frameCount <= m_waitFrame) return false;
			if (w is WaitForFixedUpdate) return phase == EngineLoop.Phase.Fixed;
			if (phase != EngineLoop.Phase.Update) return false;
			if (w is WaitForSeconds) return Time.time >= m_until;
			if (w is CustomYieldInstruction c) return !c.keepWaiting;
			if (w is AsyncOperation a) return a.isDone;
			if (w is Coroutine co) return co.m_done;
			return true;
		}
	}
}
