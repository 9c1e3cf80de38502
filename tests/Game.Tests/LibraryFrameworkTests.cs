using System.Collections.Generic;
using System.IO;
using Library.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class LibraryFrameworkTests
	{
		// Records what each Notify delivered, and refuses when told to.
		sealed class Recorder : cMonoBehaviourEx
		{
			public readonly List<string> Got = new List<string>();
			public bool Answer = true;
			public override bool Notify(cMonoBehaviourEx subject)
			{
				for (int i = 0; i < subject.SubjectData.Count(); i++)
					Got.Add(subject.SubjectData[i].Command + ":" + string.Join(",", subject.SubjectData[i].Argument));
				return Answer;
			}
		}

		// A subject that queues data the way the managers do (Add, then SendSubject).
		sealed class Sender : cMonoBehaviourEx
		{
			public bool Send(telvarenDefine.eSendType type, params object[] args)
			{
				m_pSubjectData.Add(type, args);
				return SendSubject();
			}
		}

		// The server manager as the error check sees it, with a notification queued by hand.
		sealed class FakeServer : cServerConnectManager
		{
			public void Queue(telvarenDefine.eSendType type, params object[] args)
			{
				m_pSubjectData.Clear();
				m_pSubjectData.Add(type, args);
			}
		}

		// The base Awake builds m_pInfo; work queued before Start runs only once the engine has started the actor.
		[Fact]
		public void ActorRunsQueuedWorkAfterAwakeAndStart()
		{
			EngineLoop.Reset();
			var go = new GameObject("Actor");
			var actor = go.AddComponent<cActor>();
			Assert.Same(go, actor._pInfo.GameObject);
			int runs = 0;
			actor.PlayCoroutine(() => { runs++; return true; });
			Assert.Equal(0, runs);

			EngineLoop.RunFrames(2);
			Assert.Equal(1, runs);
		}

		[Fact]
		public void DestroyedPopupTellsItsObserverItsIdOnce()
		{
			EngineLoop.Reset();
			var popup = new GameObject("Popup").AddComponent<cPopup>();
			var observer = new GameObject("Scene").AddComponent<Recorder>();
			popup.UniqueID = 7;
			popup.AttachObserver(observer);
			popup.AttachObserver(observer);

			Object.Destroy(popup.gameObject);
			EngineLoop.RunFrames(1);

			Assert.Equal(new[] { "OnDestroy:7" }, observer.Got);
		}

		// Managers Add then SendSubject without clearing: each send after the first starts a new batch,
		// the same batch can be sent again, and one refusing observer makes the send fail (ConnectValidate).
		[Fact]
		public void EachSendCarriesOnlyItsOwnBatchAndFailsIfAnObserverRefuses()
		{
			EngineLoop.Reset();
			var subject = new GameObject("Manager").AddComponent<Sender>();
			var first = new GameObject("A").AddComponent<Recorder>();
			var second = new GameObject("B").AddComponent<Recorder>();
			subject.AttachObserver(first);

			Assert.True(subject.Send(telvarenDefine.eSendType.ConnectBegin));
			subject.AttachObserver(second);
			second.Answer = false;
			Assert.False(subject.Send(telvarenDefine.eSendType.ConnectError, 3, "url"));

			Assert.Equal(new[] { "ConnectBegin:", "ConnectError:3,url" }, first.Got);
			Assert.Equal(new[] { "ConnectError:3,url" }, second.Got);
		}

		[Fact]
		public void SingletonFindsThePlacedComponentOrMakesOne()
		{
			EngineLoop.Reset();
			var placed = new GameObject("RealTime").AddComponent<cRealTime>();
			Assert.Same(placed, cRealTime.Instance);

			cIOManager made = cIOManager.Instance;
			Assert.NotNull(made);
			Assert.Same(made, cIOManager.Instance);
		}

		// A second request for an already loaded pool asset runs the new caller's callback, not the first one's again.
		[Fact]
		public void PoolRequestForALoadedAssetRunsTheNewCallersCallback()
		{
			EngineLoop.Reset();
			var calls = new List<string>();
			cObjectPoolManager.Instance.SetObjectPool("ui", "icon", typeof(object), false, d => calls.Add("first"), isrequestroad: false).SetLoadData(new object[] { "icon" });

			cObjectPoolManager.Instance.SetObjectPool("ui", "icon", typeof(object), false, d => calls.Add("second"));

			Assert.Equal(new[] { "first", "second" }, calls);
		}

		// The save file round-trips encrypted, and its hash ignores the Hash it carries (the load check).
		[Fact]
		public void SaveFileReadsBackAndItsHashIgnoresTheStoredHash()
		{
			EngineLoop.Reset();
			var io = cIOManager.Instance;
			string path = io.GetDirectory(cIOManager.eDirectory.Persitent) + "grpA_test" + telvarenDefine.BIN_EXTENSION;
			var save = new cPreferenceManager.cSaveDataInfo { UserID = 42, VolumeBGM = 0.5f, AgeType = 3 };
			save.Hash = io.GetHash(save);

			io.Write(path, save, true);
			var back = io.Read<cPreferenceManager.cSaveDataInfo>(path, true);

			Assert.Equal(42, back.UserID);
			Assert.Equal(0.5f, back.VolumeBGM);
			Assert.Equal(save.Hash, io.GetHash(back));
			File.Delete(path);
		}

		[Fact]
		public void LabeledEnumGivesTheLabelAndSizesUseTheNearestUnit()
		{
			Assert.Equal("SCALE_FADE", LabeledEnumAttribute.GetLabel(cPopup.ePopType.ScaleFade));
			Assert.Equal("SCALE_FADE", cPopup.ePopType.ScaleFade.GetLabel());
			Assert.Equal("3 MB", new telvarenDefine.cFileSizeInfo_Float(3UL * 1024 * 1024).ToString(0, true));
			Assert.True(new telvarenDefine.cFileSizeInfo_Float(1000).CompareTo(telvarenDefine.eSizeUnitType.KB, 1f) < 0);
		}

		// A connection error from the server manager stops the caller and moves to the Maintenance scene.
		[Fact]
		public void ConnectErrorMovesToTheMaintenanceScene()
		{
			EngineLoop.Reset();
			EngineLoop.SceneBuilders["Transition"] = () => new GameObject("SceneTransition").AddComponent<cSceneTransition>();
			EngineLoop.SceneBuilders["Maintenance"] = () => { };
			var server = new GameObject("Server").AddComponent<FakeServer>();
			new GameObject("System").AddComponent<cSystem>();
			EngineLoop.RunFrames(1);

			server.Queue(telvarenDefine.eSendType.ConnectFinished, 0, null, true);
			Assert.True(telvarenUtility.CheckNotifyConnectError(server));
			server.Queue(telvarenDefine.eSendType.ConnectError, 0, "http://127.0.0.1/", "");
			Assert.False(telvarenUtility.CheckNotifyConnectError(server));

			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Maintenance", 300));
		}
	}
}
