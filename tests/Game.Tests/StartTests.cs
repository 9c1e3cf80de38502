using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		// The program start: Logo's Start sends TRANSITION, its graph waits for the save data and calls OnTransitionScene, the game loads Title through
		// Transition, and Title's Start sends TRANSITION to its own graph, with the game server answering the domain list.
		[Fact]
		public void LogoGoesThroughTransitionToTitle()
		{
			using (new LocalGameServer())
			{
				var built = new List<string>();
				var fsms = new Dictionary<string, PlayMakerFSM>();
				Scene<cSceneLogo>("Logo", "OnTransitionScene", built, fsms);
				Scene<cSceneTransition>("Transition", null, built, fsms);
				Scene<cSceneTitle>("Title", "OnAssetBundleDownload", built, fsms);

				SceneManager.LoadScene("Logo");

				Assert.True(LocalGameServer.Wait(() => fsms.ContainsKey("Title") && fsms["Title"].ActiveStateName == "OnAssetBundleDownload"));
				Assert.Equal(new[] { "Logo", "Transition", "Title" }, built);
			}
		}

		// The logo's time on screen, as the program's Logo graph has it: until the save data is read.
		sealed class WaitSaveData : FsmStateAction
		{
			public override void OnUpdate() { if (cSystem.PrefMgr != null && cSystem.PrefMgr.IsLoadedSaveData) Finish(); }
		}

		static void Scene<T>(string name, string method, List<string> built, Dictionary<string, PlayMakerFSM> fsms) where T : cScene
		{
			EngineLoop.SceneBuilders[name] = () =>
			{
				built.Add(name);
				var root = new GameObject("Scene" + name);
				var fsm = fsms[name] = root.AddComponent<PlayMakerFSM>();
				fsm.Fsm.AddState("Idle");
				if (method != null)
				{
					var call = new DORRELOR_CallMethod { gameObject = new FsmOwnerDefault(), behaviour = typeof(T).Name, methodName = method, parameters = new FsmVar[0], storeResult = new FsmVar() };
					fsm.Fsm.AddState(method, call);
					fsm.Fsm.AddState("Wait", new WaitSaveData());
					fsm.Fsm.AddTransition("Idle", "TRANSITION", "Wait");
					fsm.Fsm.AddTransition("Wait", "FINISHED", method);
				}
				fsm.Fsm.Start("Idle");
				root.AddComponent<T>();
			};
		}
	}
}
