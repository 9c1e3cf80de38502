using System;
using GameServerStandIn;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Program start: what Unity's player does for this game. It holds the scenes the code loads by name, each
/// a root object "Scene&lt;Name&gt;" with the game's cScene class and a PlayMaker graph that answers the
/// events the scene sends (art is blank), loads the first scene "Logo" and runs frames until Title is active.
/// </summary>
internal static class Program
{
	private const int MAX_FRAMES = 1200;	// frame limit
	private const int FRAME_MS = 1000 / 30;	// the player's pace: the game's target frame rate (30)

	private static int Main()
	{
		bool reached;
		// Logo: Start sends TRANSITION; the logo shows until the save data is read, then the graph calls
		// OnTransitionScene (LoadScene("Title") through Transition)
		AddScene<cSceneLogo>("Logo", true, "TRANSITION", "OnTransitionScene");
		// Transition: cSceneTransition loads the destination itself
		AddScene<cSceneTransition>("Transition", false);
		// Title: after the splash TRANSITION starts the download chain
		AddScene<cSceneTitle>("Title", false, "TRANSITION", "OnAssetBundleDownload");

		// the game server's stand-in, where the shipped setting points the domain list request
		Uri domain = new Uri(Resources.Load<cServerConnectSetting>("Settings/ServerConnectSetting").GetAPI(cServerConnectManager.eConnectType.GlobalDomain));
		using (new GameServer(domain.GetLeftPart(UriPartial.Authority), domain.AbsolutePath + "Android.json", Application.version))
		{
			SceneManager.LoadScene("Logo");
			// each frame takes real time, as on the device, so the save data read on a background thread has its time
			reached = EngineLoop.RunUntil(() => { System.Threading.Thread.Sleep(FRAME_MS); return SceneManager.GetActiveScene().name == "Title"; }, MAX_FRAMES);
		}

		Console.WriteLine(reached ? "[start] Title reached" : "[start] Title not reached within " + MAX_FRAMES + " frames");
		return reached ? 0 : 1;
	}

	/// <summary>
	/// The logo's time on screen: finishes once cPreferenceManager has read the save data, which cSceneTitle reads at its start.
	/// </summary>
	private sealed class WaitSaveData : FsmStateAction
	{
		public override void OnUpdate()
		{
			if (cSystem.PrefMgr != null && cSystem.PrefMgr.IsLoadedSaveData) Finish();
		}
	}

	/// <summary>
	/// Registers the scene: its root object carries a PlayMakerFSM whose state "Idle" goes, on each event,
	/// to a state that calls the scene's public method of that name (DORRELOR_CallMethod), then the scene class.
	/// With wait_save_data the event first passes through a state that waits for the save data.
	/// </summary>
	private static void AddScene<T>(string name, bool wait_save_data, params string[] event_method) where T : cScene
	{
		EngineLoop.SceneBuilders[name] = () =>
		{
			Console.WriteLine("[start] frame " + Time.frameCount + ": scene " + name);
			GameObject root = new GameObject("Scene" + name);
			PlayMakerFSM fsm = root.AddComponent<PlayMakerFSM>();
			fsm.Fsm.AddState("Idle");
			for (int i = 0; i + 1 < event_method.Length; i += 2)
			{
				DORRELOR_CallMethod call = new DORRELOR_CallMethod();
				call.gameObject = new FsmOwnerDefault();
				call.behaviour = typeof(T).Name;
				call.methodName = event_method[i + 1];
				call.parameters = new FsmVar[0];
				call.storeResult = new FsmVar();
				fsm.Fsm.AddState(event_method[i + 1], call);
				if (wait_save_data)
				{
					fsm.Fsm.AddState("Wait", new WaitSaveData());
					fsm.Fsm.AddTransition("Idle", event_method[i], "Wait");
					fsm.Fsm.AddTransition("Wait", "FINISHED", event_method[i + 1]);
				}
				else
				{
					fsm.Fsm.AddTransition("Idle", event_method[i], event_method[i + 1]);
				}
			}
			fsm.Fsm.Start("Idle");
			root.AddComponent<T>();
		};
	}
}
