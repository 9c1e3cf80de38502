// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading driven by EngineLoop.SceneBuilders.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_name;
		internal int m_index;
		public string name => m_name ?? "";
	}

	public static class SceneManager
	{
		static Scene s_active = new Scene { m_name = "", m_index = -1 };
		static string s_pending;
		static AsyncOperation s_pendingOp;

		public static Scene GetActiveScene() => s_active;

		public static void LoadScene(string sceneName) { s_pending = sceneName; s_pendingOp = null; }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			s_pending = sceneName;
			// Progress is 0.9 from the start, whereas Unity's rises while the scene loads.
			s_pendingOp = new AsyncOperation { m_progress = 0.9f };
			return s_pendingOp;
		}

		/// <summary>
		/// The index is the scene's position among the SceneBuilders keys, not its place in Unity's
		/// build settings.
		/// </summary>
		static int IndexOf(string name) { int i = 0; foreach (var k in EngineLoop.SceneBuilders.Keys) { if (k == name) return i; i++; } return -1; }

		// Called at the start of a frame: unloads the old scene's objects, builds the new one, then OnLevelWasLoaded.
		internal static void ProcessPending()
		{
			if (s_pending == null || (s_pendingOp != null && !s_pendingOp.allowSceneActivation)) return;
			string name = s_pending; var op = s_pendingOp;
			s_pending = null; s_pendingOp = null;
			foreach (var g in EngineLoop.s_objects.ToArray())
				if (!g.m_destroyed && (object)g.transform.m_parent == null && !g.m_dontDestroy) g.DestroyNow();
			s_active = new Scene { m_name = name, m_index = IndexOf(name) };
			Time.LevelLoaded();
			if (EngineLoop.SceneBuilders.TryGetValue(name, out System.Action build))
			{
				try { build(); } catch (System.Exception e) { EngineLoop.Report(e); }
			}
			else Debug.LogWarning("Scene '" + name + "' has no builder in EngineLoop.SceneBuilders; it is empty.");
			op?.Finish();
			EngineLoop.Broadcast("OnLevelWasLoaded", s_active.m_index);
		}

		internal static void ResetState() { s_active = new Scene { m_name = "", m_index = -1 }; s_pending = null; s_pendingOp = null; }
	}
}
