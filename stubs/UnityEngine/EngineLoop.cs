// Stand-in for the Unity engine (UnityEngine): the frame loop that drives scripts, coroutines, Invoke, scenes and Time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	/// <summary>Runs engine frames for tests and the program start (there is no real player loop).</summary>
	public static class EngineLoop
	{
		internal enum Phase { None, Fixed, Update, EndOfFrame }
		internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float due, rate; }

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		internal static readonly List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static Phase s_phase;
		internal static int s_webPending;
		static readonly Stopwatch s_clock = Stopwatch.StartNew();
		static double s_lastFrameReal;

		/// <summary>What each scene holds: SceneManager.LoadScene(name) runs SceneBuilders[name] to create the scene's objects.</summary>
		public static Dictionary<string, Action> SceneBuilders { get; } = new Dictionary<string, Action>();
		/// <summary>Folder for Application.persistentDataPath and temporaryCachePath.</summary>
		public static string DataRoot { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin-data");
		/// <summary>Exceptions thrown by scripts during messages, coroutines and Invoke (Unity logs them and goes on).</summary>
		public static List<Exception> Exceptions { get; } = new List<Exception>();

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static bool RunUntil(Func<bool> done, int maxFrames = 10000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Frame();
			}
			return done();
		}

		/// <summary>Destroys every object and clears scenes, coroutines, Invoke and Time.</summary>
		public static void Reset()
		{
			foreach (var g in s_objects.ToArray()) if ((object)g.transform.m_parent == null) g.DestroyNow();
			s_objects.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_pendingDestroy.Clear();
			Exceptions.Clear();
			SceneManagement.SceneManager.ResetState();
			Resources.ResetState();
			Input.ResetState();
			Application.ResetState();
			Time.ResetState();
			s_phase = Phase.None;
		}

		static void Frame()
		{
			// While web requests are in flight, frames go no faster than real time so timeouts keep their meaning.
			float step = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
			if (s_webPending > 0)
			{
				double wait = s_lastFrameReal + step - s_clock.Elapsed.TotalSeconds;
				if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
			s_lastFrameReal = s_clock.Elapsed.TotalSeconds;
			Time.Advance(step);
			try
			{
				SceneManagement.SceneManager.ProcessPending();
				var objs = s_objects.ToArray();
				ForEach(objs, mb => { if (!mb.m_started) { mb.m_started = true; Messages.Send(mb, "Start"); } });
				s_phase = Phase.Fixed;
				// FixedUpdate is sent exactly once per frame here, on the same step as Update;
				// Unity runs it zero or more times per frame on its own fixed timestep.
				ForEach(objs, mb => { if (mb.m_started) Messages.Send(mb, "FixedUpdate"); });
				RunCoroutines(Phase.Fixed);
				s_phase = Phase.Update;
				ForEach(objs, mb => { if (mb.m_started) Messages.Send(mb, "Update"); });
				RunInvokes();
				RunCoroutines(Phase.Update);
				foreach (var g in s_objects.ToArray())
					if (!g.m_destroyed && g.activeInHierarchy)
						foreach (var c in g.m_components.ToArray()) if (c is Animator a && a.m_enabled && !a.m_destroyed) a.Advance(Time.deltaTime);
				ForEach(s_objects.ToArray(), mb => { if (mb.m_started) Messages.Send(mb, "LateUpdate"); });
				s_phase = Phase.EndOfFrame;
				RunCoroutines(Phase.EndOfFrame);
				ProcessDestroys();
			}
			finally { s_phase = Phase.None; }
		}

		static void ForEach(GameObject[] objs, Action<MonoBehaviour> act)
		{
			foreach (var g in objs)
			{
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				foreach (var c in g.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_awoken && mb.m_enabled && g.activeInHierarchy) act(mb);
			}
		}

		static void RunCoroutines(Phase phase)
		{
			foreach (var co in s_coroutines.ToArray()) if (co.Ready(phase)) co.Step();
			s_coroutines.RemoveAll(c => c.m_done);
		}

		static void RunInvokes()
		{
			foreach (var e in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(e) || Time.time < e.due) continue;
				if (e.owner.m_destroyed) { s_invokes.Remove(e); continue; }
				if (e.rate >= 0f) e.due += Math.Max(e.rate, 0.0001f); else s_invokes.Remove(e);
				if (!Messages.Send(e.owner, e.method))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		internal static void ProcessDestroys()
		{
			if (s_pendingDestroy.Count == 0) return;
			var now = s_pendingDestroy.FindAll(p => p.Value <= Time.time);
			s_pendingDestroy.RemoveAll(p => p.Value <= Time.time);
			foreach (var p in now) Object.DestroyImmediate(p.Key);
		}

		/// <summary>The app goes to the background (true) or comes back (false): OnApplicationFocus(!paused), then OnApplicationPause(paused).</summary>
		public static void ApplicationPause(bool paused)
		{
			Broadcast("OnApplicationFocus", !paused);
			Broadcast("OnApplicationPause", paused);
		}

		/// <summary>Sends a message with no or one argument to every live script (OnApplicationPause, OnLevelWasLoaded...).</summary>
		internal static void Broadcast(string message, params object[] args)
		{
			foreach (var g in s_objects.ToArray())
				foreach (var c in g.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_awoken && g.activeInHierarchy) Messages.Send(mb, message, args);
		}
	}

	public static class Time
	{
		static float s_time, s_unscaled, s_delta, s_unscaledDelta;
		static int s_frame;
		public static float time => s_time;
		public static float deltaTime => s_delta;
		public static float unscaledDeltaTime => s_unscaledDelta;
		/// <summary>
		/// Unlike Unity, where this is wall-clock time since start-up, here it is the sum of frame
		/// steps, so it only moves when frames run.
		/// </summary>
		public static float realtimeSinceStartup => s_unscaled;
		public static int frameCount => s_frame;
		public static float timeScale { get; set; } = 1f;
		static float s_levelLoad;
		internal static void Advance(float step)
		{
			s_frame++;
			s_unscaledDelta = step; s_unscaled += step;
			// Time moves by exactly the fixed step each frame, 1/targetFrameRate or 1/60 s,
			// whereas Unity measures the real time between frames.
			s_delta = step * timeScale; s_time += s_delta;
		}
		internal static void LevelLoaded() { s_levelLoad = s_time; }
		internal static void ResetState() { s_time = s_unscaled = s_delta = s_unscaledDelta = s_levelLoad = 0f; s_frame = 0; timeScale = 1f; }
	}
}
