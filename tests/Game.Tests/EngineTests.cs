using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EngineTests
	{
		sealed class Probe : cMonoBehaviourEx
		{
			public readonly List<string> Calls = new List<string>();
			public bool Answer = true;
			protected override void Awake() { base.Awake(); Calls.Add("Awake"); }
			protected override void Start() { Calls.Add("Start"); }
			protected override void Update() { Calls.Add("Update"); }
			public override bool Notify(cMonoBehaviourEx subject) { Calls.Add("Notify"); return Answer; }
		}

		// Awake at AddComponent, Start before the first Update, then one Update a frame.
		[Fact]
		public void ScriptGetsAwakeStartUpdateInOrder()
		{
			EngineLoop.Reset();
			var probe = new GameObject("Probe").AddComponent<Probe>();
			Assert.Equal(new[] { "Awake" }, probe.Calls);
			Assert.NotNull(probe._pInfo);
			EngineLoop.RunFrames(2);
			Assert.Equal(new[] { "Awake", "Start", "Update", "Update" }, probe.Calls);
		}

		// A destroyed observer counts as null and is skipped, so its refusal no longer stops the subject.
		[Fact]
		public void DestroyedObserverIsSkipped()
		{
			EngineLoop.Reset();
			var subject = new GameObject("Subject").AddComponent<Probe>();
			var observer = new GameObject("Observer").AddComponent<Probe>();
			observer.Answer = false;
			subject.AttachObserver(observer);
			Assert.False(subject.SendSubject());

			Object.Destroy(observer.gameObject);
			EngineLoop.RunFrames(1);
			Assert.True(subject.SendSubject());
			Assert.Single(observer.Calls, "Notify");
		}

		// The installed version is the device's versionName, which comes from the player settings.
		[Fact]
		public void VersionCheckComparesWithTheInstalledVersion()
		{
			string old = PlayerSettings.bundleVersion;
			PlayerSettings.bundleVersion = "1.2.9";
			try
			{
				Assert.True(cVersionCheck.CheckLatestVersion("1.3.0"));
				Assert.False(cVersionCheck.CheckLatestVersion("1.2.9"));
				Assert.Equal(cVersionCheck.VERSION_OLD, cVersionCheck.CheckVersion("1.2.3"));
			}
			finally { PlayerSettings.bundleVersion = old; }
		}
	}
}
