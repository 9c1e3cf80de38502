using HutongGames.PlayMaker;
using Library.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SeasonJobsTests
	{
		static cTeamData Team(int rank, string name)
		{
			var team = new cTeamData();
			team.SetTeamDataJson(JsonUtility.FromJson<cTeamDataJson>(new cTeamDataCreator().CreateTeamDataRandom(rank, name)));
			return team;
		}

		// An FSM whose state is the last of the named events it was sent (any event leads from any state).
		static PlayMakerFSM Events(GameObject owner, params string[] events)
		{
			var fsm = owner.AddComponent<PlayMakerFSM>();
			fsm.Fsm.AddState("Run");
			foreach (string e in events) fsm.Fsm.AddState(e);
			foreach (string from in events) foreach (string e in events) fsm.Fsm.AddTransition(from, e, e);
			foreach (string e in events) fsm.Fsm.AddTransition("Run", e, e);
			fsm.Fsm.Start("Run");
			return fsm;
		}

		// The Lobby scene after the tutorial, System and save data kept from Title: its start asks for the uniform, then
		// sends the graph SWITCH_1 (the calendar).
		static PlayMakerFSM Lobby(LocalGameServer server, params string[] events)
		{
			server.Replies["/v1/uniform_get"] = "{}";
			cGlobalData.tutorialId = cGlobalData.TUTORIAL_FINISH;
			new GameObject("System").AddComponent<cSystem>();
			Assert.True(LocalGameServer.Wait(() => cSystem.PrefMgr.IsLoadedSaveData));
			var go = new GameObject("SceneLobby");
			var fsm = Events(go, events);
			go.AddComponent<cSceneLobby>();
			Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "SWITCH_1"));
			return fsm;
		}

		// Calendar: the next week after the last of March starts year 2 in April; the club is saved on the server
		// with that date (GOTO), and the club info then read back sets KP, kiai and the match action (TRANSITION).
		[Fact]
		public void ScheduleNextSavesTheClubAndRereadsKpAndKiai()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/club_data_save"] = "{}";
				server.Replies["/v1/club_main_get"] = "{\"common\":{},\"results\":{\"school_name\":\"暦高校\",\"school_rank\":\"普通\",\"lv\":3,"
					+ "\"kp\":{\"max_kp\":20,\"last_kp\":12},\"kiai\":40,\"action\":{\"code\":1,\"kp\":5}}}";
				var lobby = Lobby(server, "SWITCH_1", "GOTO", "TRANSITION");
				var go = new GameObject("GamenaiMain");
				go.SetActive(false);
				var main = go.AddComponent<cGamenaiMainController>();
				var kp = new GameObject("Kp").AddComponent<Text>();
				GameObject train = new GameObject("Train"), match = new GameObject("Match");
				LocalGameServer.Set(main, "kpText", kp);
				LocalGameServer.Set(main, "trainingButtonObj", train);
				LocalGameServer.Set(main, "shiaiButtonObj", match);
				LocalGameServer.Set(main, "m_DistrictSelectButton", new GameObject("District"));
				go.SetActive(true);
				cGlobalData.SetSchedule(1, 3, 4);

				main.OnScheduleNext();
				main.ClubSaveConnectStart();
				Assert.True(LocalGameServer.Wait(() => lobby.ActiveStateName == "GOTO"));
				main.OnClubMainGetConnect();
				Assert.True(LocalGameServer.Wait(() => lobby.ActiveStateName == "TRANSITION"));
				main.OnChangeMainButton();

				Assert.Contains(server.Requests, r => r.StartsWith("/v1/club_data_save ") && r.Contains("\"year\":2") && r.Contains("\"month\":4") && r.Contains("\"week\":1"));
				Assert.Equal(12, cSystem.PrefMgr.UserData.Kp);
				Assert.Equal(40, cGlobalData.GetKiaiGauge());
				Assert.Equal(2, cSystem.PrefMgr.UserData.Rank);
				Assert.Equal("5", kp.text);
				Assert.True(match.activeSelf);
				Assert.False(train.activeSelf);
			}
		}

		// Training: the club is saved before the start and after the end; the end sends each training type with
		// its players, and the reply's higher level raises the player's stat (one result plate: GOTO) and hurts another (an injured id
		// not in the team is passed over).
		[Fact]
		public void TrainingEndRaisesTheStatAndReportsTheInjury()
		{
			using (var server = new LocalGameServer())
			{
				Lobby(server, "SWITCH_1");
				cTeamData team = cGlobalData.teamdata[0] = Team(3, "練習高校");
				cCharactorData.Parameta p = team.teammember[0], q = team.teammember[1];
				int pow = p.lvpow;
				cGlobalData.trainingSettingList = new cTrainingSettingList();
				cGlobalData.trainingSettingList.AddData(p.id, 2);
				server.Replies["/v1/club_data_save"] = "{}";
				server.Replies["/v1/club_training_start"] = "{\"common\":{},\"results\":{\"ckind\":\"kurumi\"}}";
				server.Replies["/v1/club_training_end"] = "{\"common\":{},\"results\":{\"club_ballplayers\":[{\"id\":" + p.id + ",\"lvpow\":" + (pow + 1)
					+ "}],\"injury_players\":[{\"id\":999,\"injury\":true,\"injury_week\":1},{\"id\":" + q.id + ",\"injury\":true,\"injury_week\":2}]}}";
				var go = new GameObject("TrainingMain");
				go.SetActive(false);
				var training = go.AddComponent<cSceneTrainingMain>();
				LocalGameServer.Set(training, "traningBackgroundObj", new GameObject("Background", typeof(RectTransform)));
				var fsm = Events(new GameObject("TrainingFsm"), "SWITCH_1", "GOTO", "BACK");
				LocalGameServer.Set(training, "trainingFSM", fsm);
				go.SetActive(true);

				training.OnClubTrainingStartConnect();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "SWITCH_1"));
				Assert.Equal("kurumi", cGlobalData.managerEventCKind);
				fsm.Fsm.Start("Run");
				training.OnClubTrainingEndConnect();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "SWITCH_1"));
				training.OnTrainingResultCheck();

				Assert.Equal("GOTO", fsm.ActiveStateName);
				Assert.Equal(pow + 1, p.lvpow);
				Assert.True(q.injury);
				Assert.Equal(1, cGlobalData.kegaHoukokuFlg);
				Assert.Contains(server.Requests, r => r.StartsWith("/v1/club_training_start ") && r.Contains("\"renshu_flag\":1"));
				Assert.Contains(server.Requests, r => r.StartsWith("/v1/club_training_end ") && r.Contains("{\"trainingtype\":2,\"kiaicnt\":0,\"club_ballplayers\":[" + p.id + "]}"));
				Assert.Equal(2, server.Requests.FindAll(r => r.StartsWith("/v1/club_data_save ")).Count);
			}
		}

		// Match menu: ClubGameStart's reply becomes the opponent team, with its order rebuilt and the pitcher
		// numbered 1 (graph TRANSITION); going to the match then uses the action's KP and loads Main.
		[Fact]
		public void GameStartSetsTheOpponentThenTheMatchUsesKpAndLoadsMain()
		{
			using (var server = new LocalGameServer())
			{
				EngineLoop.SceneBuilders["Transition"] = () => new GameObject("SceneTransition").AddComponent<cSceneTransition>();
				server.Replies["/v1/club_game_start"] = "{\"common\":{\"status\":\"OK\"},\"results\":{\"opponentname\":\"相手高校\",\"playerteam\":1,"
					+ "\"teammember\":[{\"id\":1,\"familyname\":\"投手\",\"rare\":\"N\",\"mainposition\":1},{\"id\":2,\"familyname\":\"捕手\",\"rare\":\"N\",\"mainposition\":2}],"
					+ "\"order\":[{\"charactorid\":1,\"battingorder\":0,\"mainposition\":1}],"
					+ "\"editstatus\":{\"colordata\":[" + string.Join(",", System.Linq.Enumerable.Repeat("\"FF8800\"", 12)) + "]}}}";
				var lobby = Lobby(server, "SWITCH_1", "TRANSITION");
				var menu = new GameObject("ShiaiMenu").AddComponent<cShiaiMenuController>();
				cSystem.PrefMgr.UserData.Kp = 10;
				cGlobalData.actionKp = 5;

				menu.GameStartConnectStart();
				Assert.True(LocalGameServer.Wait(() => lobby.ActiveStateName == "TRANSITION"));
				cTeamData opponent = cGlobalData.teamdata[1];
				Assert.Equal("相手高校", opponent.teamname);
				Assert.Equal(1, opponent.GetCheckID(1).number);
				Assert.Equal(1, opponent.GetOrderMemberToBatter(1).id);	// the pitcher bats last of the two
				Assert.Equal(1, cGlobalData.playerteam);
				Assert.Equal(telvarenDefine.eWingFlag.Error, cSystem.PrefMgr.SaveData.BattleResult);

				menu.OnGotoMainScene();
				Assert.True(LocalGameServer.Wait(() => SceneManager.GetActiveScene().name == "Main"));
				Assert.Equal(5, cSystem.PrefMgr.UserData.Kp);
				Assert.True(cGlobalData.kousienShiaiChuFlg);
			}
		}

		// Match result: a won match is sent as ClubGameEnd with the players who took part; a stat level in the reply
		// opens the level-up popup, the club is saved on the server, and OK keeps the team and goes back to the Lobby.
		// (The result screen is kept inactive: its OnEnable only draws the scoreboard and records the win set here.)
		[Fact]
		public void GameEndLevelsUpThePlayerSavesTheClubAndReturnsToLobby()
		{
			using (var server = new LocalGameServer())
			{
				EngineLoop.SceneBuilders["Transition"] = () => new GameObject("SceneTransition").AddComponent<cSceneTransition>();
				server.Boot<cSceneMain>("Main");
				cTeamData team = cGlobalData.teamdata[0] = Team(3, "結果高校");
				cGlobalData.gameTeamData[0] = new cTeamData(team);
				cCharactorData.Parameta p = team.GetOrderMemberToBatter(0);
				int run = p.lvrun;
				server.Replies["/v1/club_data_save"] = "{}";
				server.Replies["/v1/club_game_end"] = "{\"common\":{},\"results\":{\"money\":300,\"club_ballplayers\":[{\"id\":" + p.id + ",\"lvrun\":" + (run + 1) + "}]}}";
				cGlobalData.tutorialId = cGlobalData.TUTORIAL_FINISH;
				cGlobalData.nowplayGameType = 0;
				cGlobalData.shiaiResult = 1;
				var go = new GameObject("GameEnd");
				go.SetActive(false);
				var gameMain = new GameObject("BaseBallGameMain");
				gameMain.SetActive(false);
				var fsm = Events(new GameObject("MainFsm"), "TRANSITION");
				LocalGameServer.Set(gameMain.AddComponent<cGameMain>(), "m_PlayMaker", fsm);
				var end = go.AddComponent<cGameEnd>();
				var popup = new GameObject("LevelUpPopup");
				popup.SetActive(false);
				LocalGameServer.Set(end, "m_GameMain", gameMain.GetComponent<cGameMain>());
				LocalGameServer.Set(end, "m_PopUpObject", popup);
				LocalGameServer.Set(end, "resultScroll", new GameObject("Scroll").AddComponent<ScrollRect>());

				end.GameEndConnectStart();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				Assert.True(popup.activeSelf);
				Assert.Equal(run + 1, p.lvrun);
				Assert.Equal(300, cGlobalData.kifuMoney);
				fsm.Fsm.Start("Run");
				end.ClubSaveConnectStart();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				end.OnResultOKButton();
				Assert.True(LocalGameServer.Wait(() => SceneManager.GetActiveScene().name == "Lobby"));

				Assert.Contains(server.Requests, r => r.StartsWith("/v1/club_game_end ") && r.Contains("\"win_flag\":1") && r.Contains("{\"id\":" + p.id + ","));
				cGlobalData.teamdata[0] = new cTeamData();
				cGlobalData.LoadUserData();
				Assert.Equal(run + 1, cGlobalData.teamdata[0].GetCheckID(p.id).lvrun);
			}
		}
	}
}
