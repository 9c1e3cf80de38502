/*
 * Exercises scene flow, a popup controller and the server connect URL on the test engine loop.
 * Each test first calls EngineLoop.Reset, so builders, objects and the active scene from earlier
 * tests are not carried over. A scene exists only if a builder for its name is registered in
 * EngineLoop.SceneBuilders. RunUntil's result is asserted because it reports whether the condition
 * held within the frame limit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SceneFlowTests
	{
		// LoadScene first loads "Transition"; its cSceneTransition loads the named scene again from there. Back from
		// there, whose history LoadScene cleared, goes to Title.
		[Fact]
		public void LoadSceneGoesThroughTheTransitionSceneToTheNamedScene()
		{
			EngineLoop.Reset();
			var built = new List<string>();
			// The Transition builder adds the cSceneTransition that loads the named scene, and the
			// built list records the order in which scenes were built.
			EngineLoop.SceneBuilders["Transition"] = () => { built.Add("Transition"); new GameObject("SceneTransition").AddComponent<cSceneTransition>(); };
			EngineLoop.SceneBuilders["Lobby"] = () => built.Add("Lobby");
			EngineLoop.SceneBuilders["Title"] = () => built.Add("Title");
			new GameObject("System").AddComponent<cSystem>();
			// One frame runs after cSystem is added and before SceneCtrl is used.
			EngineLoop.RunFrames(1);

			cSystem.SceneCtrl.LoadScene("Lobby");

			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby", 300));
			Assert.Equal(new[] { "Transition", "Lobby" }, built);

			cSystem.SceneCtrl.LoadPrevLevel();
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 10));
		}

		[Fact]
		public void PopupOpensWithItsTitleAndTheOkButtonClosesItOnce()
		{
			EngineLoop.Reset();
			// PopupBase with PopupTitle below it starts inactive, so the test shows that opening
			// activates it and sets the title text.
			var root = new GameObject("Popup");
			var window = new GameObject("PopupBase");
			window.transform.SetParent(root.transform, false);
			var title = new GameObject("PopupTitle").AddComponent<Text>();
			title.transform.SetParent(window.transform, false);
			window.SetActive(false);
			var popup = root.AddComponent<cPopupController>();
			int pressed = 0;

			popup.OnPopupOpenOK("枠拡張", () => pressed++);
			Assert.True(EngineLoop.RunUntil(popup.CheckOpenFinish, 60));
			Assert.True(window.activeSelf);
			Assert.Equal("枠拡張", title.text);

			// The second press checks that the callback runs once: pressed stays 1 and the window
			// stays closed.
			popup.OnPushButtonCenter();
			popup.OnPushButtonCenter();
			Assert.Equal(1, pressed);
			Assert.False(window.activeSelf);
			Assert.False(popup.CheckOpenFinish());
		}

		// The domain list is fetched from the shipped ServerConnectSetting, which points at this machine.
		[Fact]
		public void GlobalDomainUrlComesFromTheShippedSettingAndIsLocal()
		{
			EngineLoop.Reset();
			// Only the prefix is asserted, so whatever follows t= is not checked.
			string url = cServerConnectManager.Instance.GetConnectURL(cServerConnectManager.eConnectType.GlobalDomain);
			Assert.StartsWith("http://127.0.0.1:8080/domain/Android.json?t=", url);
		}
	}
}
