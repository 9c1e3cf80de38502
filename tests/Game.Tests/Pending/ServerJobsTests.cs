using UnityEngine;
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
				var scene = server.Boot<cSceneMission>("Mission", "m_MissionMenu", menu, "m_ReceivePopup", new GameObject("Popup").AddComponent<cPopup>());

				scene.SendMessage("OnInitialize");

				Assert.True(LocalGameServer.Wait(() => rate.text != ""));
				Assert.Equal("50%", rate.text);
				Assert.Equal("1", count.text);
				Assert.Equal("十勝", cSystem.DatabaseMgr.GetMission(2).name);
			}
		}
	}
}
