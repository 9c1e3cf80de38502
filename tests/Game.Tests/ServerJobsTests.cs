using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using HutongGames.PlayMaker;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Manifest = cDatabaseManager.cAssetBundleManifestInfo;

namespace Game.Tests
{
	public class ServerJobsTests
	{
		// Resources, masters, login: from Title's root its graph fetches the resource list (MsgPack as cIOManager
		// writes it), downloads the two bundles and nine master files it names into the cache, keeps the manifest, loads
		// every master (an empty one too), logs in (the session and user id are kept in Pref and cGlobalData, the id is shown) and goes on to Lobby.
		[Fact]
		public void LoginReplyStoresSessionAndUserId()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/login"] = "{\"results\":{\"user_id\":4321,\"session_id\":\"s-77\",\"tutorial_step\":24,\"school_name\":\"試験高校\",\"lv\":5,\"kp\":{\"max_kp\":10,\"last_kp\":7}}}";
				var title = server.Boot<cSceneTitle>("Title");
				var id = new GameObject("Id").AddComponent<Text>();
				LocalGameServer.Set(title, "playerIdText", id);

				var files = TitleToLobby(server, title, new Dictionary<string, byte[]> { { "ui.unity3d", new byte[] { 1, 2, 3 } }, { "bg.unity3d", new byte[] { 4, 5 } } });

				string cache = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache);
				Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(cache + "bg.unity3d"));
				Manifest kept = cSystem.IOMgr.Read<Manifest>(cache + "manifest.bytes", true);
				Assert.True(kept.IsDownloaded);
				Assert.Equal(files.Keys, kept.DownloadList);
				Assert.Equal("打撃マシン", cSystem.DatabaseMgr.GetMachine(3).name);
				Assert.Equal("十勝", cSystem.DatabaseMgr.GetMission(2).name);
				Assert.Equal(30, cSystem.DatabaseMgr.GetRarity("N", 0).maxlv);
				Assert.Equal(2, cSystem.DatabaseMgr.GetConstValue().ad_no);
				Assert.Equal("s-77", cSystem.PrefMgr.UserData.SessionID);
				Assert.Equal(4321, cSystem.PrefMgr.SaveData.UserID);
				Assert.Equal("s-77", cGlobalData.sessionId);
				Assert.Equal(5, cSystem.PrefMgr.UserData.Level);
				Assert.Equal("playerID:4321", id.text);
				Assert.Contains(server.Requests, r => r.StartsWith("/v1/login {"));
			}
		}

		// A download whose bytes do not match the list's SHA256: it is downloaded again from the server, and the
		// retry's right bytes are kept in the cache.
		[Fact]
		public void ChecksumMismatchDownloadsAgain()
		{
			using (var server = new LocalGameServer())
			{
				var title = server.Boot<cSceneTitle>("Title");
				var list = new Manifest(new[] { new cDatabaseManager.cAssetBundleDataInfo(default(Hash128), 0, "Machine.bytes", Convert.ToHexStringLower(SHA256.HashData(new byte[] { 9 })), 1, false) },
					1, new[] { "Machine.bytes" }, new Manifest.cSceneInfo[0], Manifest.eCompressionType.None, Manifest.eCheckSumType.SHA256);
				server.BinaryReplies["/res/0/Android/manifest.bytes"] = Written(list);
				server.BinaryReplies["/res/0/Android/Machine.bytes"] = new byte[] { 1 };

				var fsm = LocalGameServer.Graph(title, "TRANSITION");
				title.SendMessage("OnResourceDownload");

				Assert.True(LocalGameServer.Wait(() => server.Received("/res/0/Android/Machine.bytes")));
				System.Threading.Thread.Sleep(100);	// the first reply is sent; no frame runs, so no retry yet
				lock (server.BinaryReplies) server.BinaryReplies["/res/0/Android/Machine.bytes"] = new byte[] { 9 };
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache) + "Machine.bytes"));
				Assert.Equal(2, server.Requests.Count(r => r.StartsWith("/res/0/Android/Machine.bytes ")));
			}
		}

		// Title's graph from the resource download on: the resource list names these bundles and the nine master files, all
		// served under <url>/res/0/Android/; it runs until Lobby is loaded. Gives what the list names.
		static Dictionary<string, byte[]> TitleToLobby(LocalGameServer server, cSceneTitle title, Dictionary<string, byte[]> bundles)
		{
			EngineLoop.SceneBuilders["Transition"] = () => new GameObject("SceneTransition").AddComponent<cSceneTransition>();
			var files = new Dictionary<string, byte[]>(bundles) {
				{ "Machine.bytes", Written(JsonMapper.ToObject<cServerConnectManager.cReceiveMasterMachineList>("{\"results\":{\"machines\":[{\"machine_id\":3,\"name\":\"打撃マシン\"}]}}")) },
				{ "Mission.bytes", Written(JsonMapper.ToObject<cServerConnectManager.cReceiveMissionList>("{\"results\":{\"missions\":[{\"id\":2,\"name\":\"十勝\"}]}}")) },
				{ "Help.bytes", Written(JsonMapper.ToObject<cServerConnectManager.cReceiveHelpList>("{\"results\":{\"help_groups\":[]}}")) },
				{ "Item.bytes", Written(JsonMapper.ToObject<cServerConnectManager.cReceiveMasterItemList>("{\"results\":{\"items\":[{\"id\":5,\"name\":\"スポドリ\"}]}}")) },
				{ "Skill.bytes", Written(JsonMapper.ToObject<cServerConnectManager.cReceiveMasterSkillList>("{\"results\":{\"skills\":[{\"id\":1}]}}")) },
				{ "Finisher.bytes", Written(JsonMapper.ToObject<cServerConnectManager.cReceiveMasterFinisherList>("{\"results\":{\"finishers\":[{\"id\":1}]}}")) },
				{ "Const.bytes", Written(JsonMapper.ToObject<cServerConnectManager.cReceiveMasterConstList>("{\"results\":{\"ad_no\":2}}")) },
				{ "Levelmap.bytes", Written(JsonMapper.ToObject<cServerConnectManager.cReceiveMasterLevelMapList>("{\"results\":{\"levelmaps\":{\"ballplayer\":[{\"rare\":\"N\",\"lv\":1}],\"manager\":[]}}}")) },
				{ "Rarity.bytes", Written(JsonMapper.ToObject<cServerConnectManager.cReceiveMasterRarityList>("{\"results\":{\"rarities\":{\"ballplayer\":[{\"rare\":\"N\",\"maxlv\":30}],\"manager\":[]}}}")) } };
			var list = new Manifest(files.Select(f => new cDatabaseManager.cAssetBundleDataInfo(default(Hash128), 0, f.Key, Convert.ToHexStringLower(SHA256.HashData(f.Value)), f.Value.Length, false)).ToArray(),
				1, files.Keys.ToArray(), new Manifest.cSceneInfo[0], Manifest.eCompressionType.None, Manifest.eCheckSumType.SHA256);
			server.BinaryReplies["/res/0/Android/manifest.bytes"] = Written(list);
			foreach (var f in files) server.BinaryReplies["/res/0/Android/" + f.Key] = f.Value;
			var fsm = title.gameObject.AddComponent<PlayMakerFSM>();
			string[] chain = { "OnAssetBundleDownload", "OnResourceDownload", "OnMasterLoad", "OnLogin", "GotoNextScene" };
			foreach (string state in chain) fsm.Fsm.AddState(state, new CallState());
			for (int i = 0; i + 1 < chain.Length; i++) fsm.Fsm.AddTransition(chain[i], chain[i] == "OnLogin" ? "SWITCH_1" : "TRANSITION", chain[i + 1]);
			fsm.Fsm.Start(chain[0]);
			Assert.True(LocalGameServer.Wait(() => SceneManager.GetActiveScene().name == "Lobby"));
			return files;
		}

		// A bundle as the Unity stand-in reads it: a zip of the given entry name, content pairs.
		static byte[] Bundle(params string[] entries)
		{
			var ms = new MemoryStream();
			using (var zip = new ZipArchive(ms, ZipArchiveMode.Create))
				for (int i = 0; i + 1 < entries.Length; i += 2)
					using (var w = new StreamWriter(zip.CreateEntry(entries[i]).Open())) w.Write(entries[i + 1]);
			return ms.ToArray();
		}

		// A state of Title's graph: it calls the scene's method of the state's name (a coroutine one is started).
		sealed class CallState : FsmStateAction
		{
			public override void OnEnter() { Fsm.GameObject.SendMessage(State.Name); Finish(); }
		}

		// The bytes of a reply or file as the game writes them (cIOManager: MsgPack, compressed, encrypted).
		static byte[] Written<T>(T data)
		{
			string path = Path.Combine(EngineLoop.DataRoot, "written.bytes");
			cSystem.IOMgr.Write(path, data, true);
			return File.ReadAllBytes(path);
		}

		// Missions: with no mission master yet, the list comes first, then the user's progress fills the menus.
		[Fact]
		public void MissionListThenProgressFillsTheMenus()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/mission_list"] = "{\"results\":{\"missions\":[{\"id\":1,\"name\":\"初勝利\",\"missiontype\":0,\"target\":1},{\"id\":2,\"name\":\"十勝\",\"missiontype\":0,\"target\":10}]}}";
				server.Replies["/v1/mission_info"] = "{\"results\":{\"missions\":[{\"id\":1,\"num\":1,\"received_flag\":0},{\"id\":2,\"num\":3,\"received_flag\":0}]}}";
				var menu = new cMissionListItem[4];
				for (int i = 0; i < menu.Length; i++) menu[i] = new GameObject("Menu" + i).AddComponent<cMissionListItem>();
				var rate = new GameObject("Rate").AddComponent<Text>();
				var count = new GameObject("New").AddComponent<Text>();
				LocalGameServer.Set(menu[0], "rateText", rate);
				LocalGameServer.Set(menu[0], "nameText", count);
				var scene = server.Boot<cSceneMission>("Mission", "m_MissionMenu", menu, "m_ReceivePopup", LocalGameServer.Popup());

				scene.SendMessage("OnInitialize");

				Assert.True(LocalGameServer.Wait(() => rate.text != ""));
				Assert.Equal("50%", rate.text);
				Assert.Equal("1", count.text);
				Assert.Equal("十勝", cSystem.DatabaseMgr.GetMission(2).name);
			}
		}

		// Present box: one gift is claimed; the reply's diamond and money totals become the user's.
		[Fact]
		public void ReceivingAPresentSetsDiamondsAndMoney()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/present_receive"] = "{\"results\":{\"result\":{\"received_presents\":[{\"id\":7,\"name\":\"ダイヤ\",\"num\":50}],"
					+ "\"receive_status\":{\"success\":1,\"overflow\":0,\"expiration\":0},\"diamond\":150,\"money\":3000}}}";
				var scene = server.Boot<cScenePresent>("Present", "m_ReceivePopup", LocalGameServer.Popup(), "m_ReceiveZeroPopup", LocalGameServer.Popup());
				var fsm = LocalGameServer.Graph(scene, "SWITCH_1", "SWITCH_2", "SWITCH_3");

				scene.OnPresentReceive(7);

				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName != "Run"));
				Assert.Equal("SWITCH_2", fsm.ActiveStateName);	// one gift: a message, no list popup
				scene.SetDaiyaAndMoney();						// what the graph does next
				Assert.Equal(150, cSystem.PrefMgr.UserData.Daiya);
				Assert.Equal(3000, cSystem.PrefMgr.UserData.Money);
				Assert.Contains(server.Requests, r => r.StartsWith("/v1/present_receive ") && r.Contains("\"present_ids\":[7]"));
			}
		}

		// Maintenance: while the server reports maintenance, its text is shown and the graph goes BACK.
		[Fact]
		public void MaintenanceShowsTheServerTextAndStays()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/maintenance_info"] = "{\"results\":{\"maintenance_flag\":1,\"title\":\"メンテ\",\"detail\":\"15時まで\"}}";
				var body = new GameObject("Body").AddComponent<Text>();
				var scene = server.Boot<cSceneMaintenance>("Maintenance", "m_MaintenanceBody", body.gameObject.AddComponent<cText>());
				var fsm = LocalGameServer.Graph(scene, "BACK", "TRANSITION");

				scene.SendMessage("OnInitialize");

				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName != "Run"));
				Assert.Equal("BACK", fsm.ActiveStateName);
				Assert.Equal("15時まで", body.text);
			}
		}

		// Big League, entered as a new user does: Title downloads the Big League bundles, logs in and goes to Lobby,
		// Lobby goes to Big League, whose graph sends OnInitialize. UnitList's reply leads to the setting container prefab,
		// whose manager table gives the user's manager (its SD animation bundle is bound), then ItemList (item counts set)
		// and BigLeagueMain: rank, BP and the promotion deadline are kept, the rank picture is the atlas's sprite, the
		// connecting overlay clears and, the promotion match being open, the graph offers it (SWITCH_2). When the offer is
		// put off, BigLeagueMain comes again and the graph offers it again.
		[Fact]
		public void BigLeagueMainKeepsRankBpAndPromotionDeadline()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/login"] = "{\"results\":{\"user_id\":1,\"session_id\":\"s\",\"tutorial_step\":24,\"manager_id\":31,\"kp\":{}}}";
				server.Replies["/v1/uniform_get"] = "{\"results\":null}";
				server.Replies["/v1/unit_list"] = "{\"results\":{\"base_managers\":[{\"id\":31,\"familyname\":\"鈴木\",\"fuku\":2}]}}";
				server.Replies["/v1/item_list"] = "{\"results\":{\"items\":[{\"id\":9,\"item_id\":5,\"num\":3}]}}";
				server.Replies["/v1/big_league_main"] = "{\"common\":{\"change_date_flag\":0},\"results\":{\"rank\":\"B2\",\"bp\":{\"last_bp\":3},\"today_win_num\":2,"
					+ "\"challenge_limit_date\":\"2030-01-02 03:04:05\",\"opponents\":[{\"user_id\":8,\"name\":\"相手\"}]}}";
				server.BinaryReplies["/res/0/Android/Android"] = Bundle("AssetBundleManifest.json", "{}");
				var title = server.Boot<cSceneTitle>("Title");
				EngineLoop.SceneBuilders["Lobby"] = () => new GameObject("SceneLobby").AddComponent<cSceneLobby>();
				cSceneBigLeague scene = null;
				PlayMakerFSM fsm = null;
				Image rank = null;
				RectTransform sd = null;
				EngineLoop.SceneBuilders["BigLeague"] = () =>
				{
					scene = new GameObject("SceneBigLeague").AddComponent<cSceneBigLeague>();
					LocalGameServer.Set(scene, "m_ConnectArea", LocalGameServer.Graph(new GameObject("Connect").transform, "SWITCH_1", "TRANSITION"));
					LocalGameServer.Set(scene, "m_RankImage", rank = new GameObject("Rank").AddComponent<Image>());
					var top = new GameObject("Top").AddComponent<cBigLeagueTop>();
					LocalGameServer.Set(top, "m_RewardManagerTarget", sd = new GameObject("Sd").AddComponent<RectTransform>());
					var ranking = new GameObject("Ranking", typeof(RectTransform)).AddComponent<cBigLeagueRanking>();
					LocalGameServer.Set(ranking, "m_ScrollController", ranking.gameObject.AddComponent<cBigLeagueRankingListController>());
					fsm = scene.gameObject.AddComponent<PlayMakerFSM>();
					fsm.FsmVariables.Add(new FsmGameObject("Top") { Value = top.gameObject });
					fsm.FsmVariables.Add(new FsmGameObject("Ranking") { Value = ranking.gameObject });
					fsm.Fsm.AddState("OnInitialize", new CallState());
					foreach (string e in new[] { "SWITCH_1", "SWITCH_2", "SWITCH_3" }) { fsm.Fsm.AddState(e); fsm.Fsm.AddTransition("OnInitialize", e, e); }
					fsm.Fsm.Start("OnInitialize");
				};
				TitleToLobby(server, title, new Dictionary<string, byte[]> {
					{ "prefab/setting_container", Bundle("SettingContainer.json", "{\"cContainer\":{\"m_Data\":{\"m_List\":[{\"name\":\"ManagerInfo\",\"type\":\"cExcelData_ManagerInfo\"}]}}}",
						"ManagerInfo.json", "{\"param\":[{\"name_jp\":\"山田\",\"name_sd_ab\":\"yamada\"},{\"name_jp\":\"鈴木\",\"name_sd_ab\":\"suzuki\",\"name_sd_a\":\"SD\"}]}") },
					{ "prefab/order_object", Bundle() },
					{ "atlas/bigleague", Bundle("bigleague_rank_0/RANK_220px_BB.png", "") },
					{ "manager/sd_anime/suzuki", Bundle() } });

				cSystem.SceneCtrl.Scene.SendMessage("OnToBigLeague");

				Assert.True(LocalGameServer.Wait(() => rank != null && rank.sprite != null && rank.sprite.name == "RANK_220px_BB"));
				Assert.Equal("manager/sd_anime/suzuki", sd.GetComponent<cModelAutoBind>().AssetBundleName);
				Assert.Equal(3, cGlobalData.itemData.GetItemCount(5));
				Assert.Equal("SWITCH_2", fsm.ActiveStateName);
				Assert.Equal("B2", cSystem.PrefMgr.SaveData.BigLeagueRank);
				Assert.Equal(3, cSystem.PrefMgr.UserData.Bp);
				Assert.Equal(new System.DateTime(2030, 1, 2, 3, 4, 5), scene.ChallengeLimitDate);
				Assert.False(scene.IsViewConnect);

				server.Replies["/v1/big_league_main"] = server.Replies["/v1/big_league_main"].Replace("B2", "B3");
				fsm.Fsm.AddState("Again");
				fsm.Fsm.AddTransition("SWITCH_2", "SWITCH_2", "Again");
				scene.CancelRankUpEntry();
				scene.CheckBigleagueMainReConnect();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "Again"));
				Assert.Equal("B3", cSystem.PrefMgr.SaveData.BigLeagueRank);
			}
		}

		// Friends: the friend list opens on the list tab with the friend code and the count of requests
		// received, then tells the scene's graph to go on; opened again, it shows the same count.
		[Fact]
		public void FriendListShowsCodeAndRequestCount()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/friend_list"] = "{\"results\":{\"friends\":[{\"user_id\":5,\"name\":\"友\"}],"
					+ "\"request_friends\":[{\"user_id\":6},{\"user_id\":7}],\"requested_friends\":[]}}";
				var scene = server.Boot<cSceneFriend>("Lobby");	// the friend screen is part of the Lobby scene
				var fsm = LocalGameServer.Graph(scene, "TRANSITION");
				var list = new GameObject("List", typeof(RectTransform));
				list.transform.SetParent(new GameObject("View", typeof(RectTransform)).transform, false);
				var friends = new GameObject("Friend").AddComponent<cFriendMainController>();
				var code = new GameObject("Code").AddComponent<Text>();
				var badge = new GameObject("Badge").AddComponent<Text>();
				LocalGameServer.Set(friends, "friendListParent", list.AddComponent<cFriendListController>());
				LocalGameServer.Set(friends, "m_MyFriendCodeText", code);
				LocalGameServer.Set(friends, "m_IraiCollObj", badge.gameObject);
				LocalGameServer.Set(friends, "m_IraiCollText", badge);
				cGlobalData.userId = 12345;

				friends.OnFriendMainInit();

				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				Assert.Equal("000-012-345", code.text);
				Assert.Equal("2", badge.text);
				Assert.True(badge.gameObject.activeSelf);
				fsm.Fsm.Start("Run");
				friends.OnFriendMainInit();	// opened again: the list is fetched anew, not added to
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				Assert.Equal("2", badge.text);
			}
		}

		// Friends, a request sent: the FriendRequest reply opens the "request sent" message popup.
		[Fact]
		public void FriendRequestReplyOpensTheSentMessage()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/friend_request"] = "{\"result\":true}";
				var scene = server.Boot<cSceneFriend>("Lobby", "m_GeneralPurposePopup", LocalGameServer.Popup());
				var friends = new GameObject("Friend").AddComponent<cFriendMainController>();

				friends.FriendRequestConnectStart(9);

				Assert.True(LocalGameServer.Wait(() => scene.CurrentPopupCount == 1));
				Assert.Contains(server.Requests, r => r.StartsWith("/v1/friend_request ") && r.Contains("\"user_id\":9"));
			}
		}

		// Friends, a search: a code that finds no user opens the "not found" message popup.
		[Fact]
		public void FriendSearchWithNoUserOpensTheNotFoundMessage()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/friend_search"] = "{\"results\":{\"users\":[]}}";
				var scene = server.Boot<cSceneFriend>("Lobby", "m_GeneralPurposePopup", LocalGameServer.Popup());
				var friends = new GameObject("Friend").AddComponent<cFriendMainController>();

				friends.FriendSearchConnectStart("000000001");

				Assert.True(LocalGameServer.Wait(() => scene.CurrentPopupCount == 1));
			}
		}

		// Maintenance, how it is reached: a server error in a reply (here to a present claim) sends the player to Maintenance.
		[Fact]
		public void ServerErrorReplyLeadsToMaintenance()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/present_receive"] = "{\"error\":{\"title\":\"エラー\",\"message\":\"受け取れません\",\"code\":500}}";
				EngineLoop.SceneBuilders["Transition"] = () => new GameObject("SceneTransition").AddComponent<cSceneTransition>();
				var scene = server.Boot<cScenePresent>("Present", "m_ReceivePopup", LocalGameServer.Popup(), "m_ReceiveZeroPopup", LocalGameServer.Popup());

				scene.OnPresentReceive(7);

				Assert.True(LocalGameServer.Wait(() => SceneManager.GetActiveScene().name == "Maintenance"));
			}
		}
	}
}
