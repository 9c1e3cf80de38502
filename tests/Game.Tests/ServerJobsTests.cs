using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ServerJobsTests
	{
		// Job 2 (login): the Login reply's session and user id are kept in Pref and cGlobalData, and the id is shown.
		[Fact]
		public void LoginReplyStoresSessionAndUserId()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/login"] = "{\"results\":{\"user_id\":4321,\"session_id\":\"s-77\",\"tutorial_step\":2,\"school_name\":\"試験高校\",\"lv\":5,\"kp\":{\"max_kp\":10,\"last_kp\":7}}}";
				var title = server.Boot<cSceneTitle>("Title");
				var id = new GameObject("Id").AddComponent<Text>();
				LocalGameServer.Set(title, "playerIdText", id);

				title.LoginConnectStart();

				Assert.True(LocalGameServer.Wait(() => id.text != ""));
				Assert.Equal("s-77", cSystem.PrefMgr.UserData.SessionID);
				Assert.Equal(4321, cSystem.PrefMgr.SaveData.UserID);
				Assert.Equal("s-77", cGlobalData.sessionId);
				Assert.Equal(5, cSystem.PrefMgr.UserData.Level);
				Assert.Equal("playerID:4321", id.text);
				Assert.Contains(server.Requests, r => r.StartsWith("/v1/login {"));
			}
		}

		// Job 29 (missions): with no mission master yet, the list comes first, then the user's progress fills the menus.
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

		// Job 28 (present box): one gift is claimed; the reply's diamond and money totals become the user's.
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

		// Job 6 (maintenance): while the server reports maintenance, its text is shown and the graph goes BACK.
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

		// Job 32 (Big League): after the promotion offer is put off, BigLeagueMain comes again; rank, BP and the promotion
		// deadline are kept and, the promotion match being still open, the graph offers it again (SWITCH_2).
		[Fact]
		public void BigLeagueMainKeepsRankBpAndPromotionDeadline()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/big_league_main"] = "{\"common\":{\"change_date_flag\":0},\"results\":{\"rank\":\"B2\",\"bp\":{\"last_bp\":3},\"today_win_num\":2,"
					+ "\"challenge_limit_date\":\"2030-01-02 03:04:05\",\"opponents\":[{\"user_id\":8,\"name\":\"相手\"}]}}";
				var scene = server.Boot<cSceneBigLeague>("BigLeague");
				var fsm = LocalGameServer.Graph(scene, "SWITCH_1", "SWITCH_2", "SWITCH_3", "TRANSITION");
				fsm.FsmVariables.Add(new FsmGameObject("Top") { Value = new GameObject("Top").AddComponent<cBigLeagueTop>().gameObject });

				scene.CancelRankUpEntry();
				scene.CheckBigleagueMainReConnect();

				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName != "Run"));
				Assert.Equal("SWITCH_2", fsm.ActiveStateName);
				Assert.Equal("B2", cSystem.PrefMgr.SaveData.BigLeagueRank);
				Assert.Equal(3, cSystem.PrefMgr.UserData.Bp);
				Assert.Equal(new System.DateTime(2030, 1, 2, 3, 4, 5), scene.ChallengeLimitDate);
			}
		}

		// Job 24 (friends): the friend list opens on the list tab with the friend code and the count of requests
		// received, then tells the scene's graph to go on.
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
			}
		}

		// Job 24 (friends), a request sent: the FriendRequest reply opens the "request sent" message popup.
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

		// Job 6, how it is reached: a server error in a reply (here to a present claim) sends the player to Maintenance.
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
