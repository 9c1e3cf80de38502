// Stand-in for Unity UI (UnityEngine.Events): UnityAction delegates and UnityEvent with working listeners.
// Written from the game's callers; only run-time listeners exist (no inspector-persistent calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Run-time listeners are not serialized, so a copy made by Instantiate starts without them.
		[NonSerialized] List<Delegate> m_Calls;

		protected void AddCall(Delegate call) { if (call == null) return; if (m_Calls == null) m_Calls = new List<Delegate>(); m_Calls.Add(call); }
		// Removes every registration of an equal delegate.
		protected void RemoveCall(Delegate call) { if (m_Calls != null) m_Calls.RemoveAll(d => d.Equals(call)); }
		// A copy is walked so listeners may add or remove listeners while the event runs.
		protected Delegate[] Calls() { return m_Calls != null ? m_Calls.ToArray() : new Delegate[0]; }

		public void RemoveAllListeners() { if (m_Calls != null) m_Calls.Clear(); }
		// Persistent (inspector-made) calls do not exist in the stand-in.
		public int GetPersistentEventCount() { return 0; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }
		public void Invoke() { foreach (var d in Calls()) ((UnityAction)d)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
		public void Invoke(T0 arg0) { foreach (var d in Calls()) ((UnityAction<T0>)d)(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (var d in Calls()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveCall(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var d in Calls()) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2); }
	}
}
