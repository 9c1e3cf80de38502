using UnityEngine;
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
				var id = new GameObject("Id").AddComponent<UnityEngine.UI.Text>();
				var title = server.Boot<cSceneTitle>("Title");
				LocalGameServer.Set(title, "playerIdText", id);

				title.LoginConnectStart();

				Assert.True(EngineLoop.RunUntil(() => cGlobalData.userId == 4321, 600));
				Assert.Equal("s-77", cSystem.PrefMgr.UserData.SessionID);
				Assert.Equal(4321, cSystem.PrefMgr.SaveData.UserID);
				Assert.Equal("s-77", cGlobalData.sessionId);
				Assert.Equal(5, cSystem.PrefMgr.UserData.Level);
				Assert.Equal("playerID:4321", id.text);
				Assert.Contains(server.Requests, r => r.StartsWith("/v1/login {"));
			}
		}
	}
}
