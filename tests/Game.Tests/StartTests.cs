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
		// The program start: Logo's Start sends TRANSITION, its graph calls OnTransitionScene, the game loads Title through
		// Transition, and Title's Start sends TRANSITION to its own graph, with the domain server unreachable.
		[Fact]
		public void LogoGoesThroughTransitionToTitle()
		{
			EngineLoop.Reset();
			var built = new List<string>();
			var fsms = new Dictionary<string, PlayMakerFSM>();
			Scene<cSceneLogo>("Logo", "OnTransitionScene", built, fsms);
			Scene<cSceneTransition>("Transition", null, built, fsms);
			Scene<cSceneTitle>("Title", "OnAssetBundleDownload", built, fsms);

			SceneManager.LoadScene("Logo");

			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 300));
			Assert.Equal(new[] { "Logo", "Transition", "Title" }, built);
			Assert.Equal("OnAssetBundleDownload", fsms["Title"].ActiveStateName);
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
					fsm.Fsm.AddTransition("Idle", "TRANSITION", method);
				}
				fsm.Fsm.Start("Idle");
				root.AddComponent<T>();
			};
		}
	}
}
