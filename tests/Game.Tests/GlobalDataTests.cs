using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GlobalDataTests
	{
		// The club team and the user's progress go to encrypted files through cIOManager and come back with LoadUserData.
		[Fact]
		public void TeamSavedAndLoadedBack()
		{
			// Reset before touching cGlobalData so that state left by an earlier test cannot leak
			// into this round trip.
			EngineLoop.Reset();
			cGlobalData.teamdata[0].SetTeamDataJson(JsonUtility.FromJson<cTeamDataJson>(new cTeamDataCreator().CreateTeamDataRandom(3, "試験高校")));
			cTeamData saved = cGlobalData.teamdata[0];
			cGlobalData.tutorialId = cGlobalData.TUTORIAL_FINISH;
			cGlobalData.SetSchedule(2, 8, 3);
			cGlobalData.SaveUserData();
			cGlobalData.SaveMyTeamData();

			// Overwrite the team, tutorial and schedule before loading, so the asserts pass only
			// if LoadUserData restored them from the files.
			cGlobalData.teamdata[0] = new cTeamData();
			cGlobalData.tutorialId = 0;
			cGlobalData.SetSchedule(1, 4, 1);
			cGlobalData.LoadUserData();

			cTeamData loaded = cGlobalData.teamdata[0];
			Assert.Equal("試験高校", loaded.teamname);
			Assert.Equal(18, loaded.teammember.Count);
			// Comparing member 5, the pitcher and the first batter against the saved team shows
			// that member order and roles survived, not just the count.
			Assert.Equal(saved.teammember[5].familyname, loaded.teammember[5].familyname);
			Assert.Equal(saved.SearchPicher().id, loaded.SearchPicher().id);
			Assert.Equal(saved.GetOrderMemberToBatter(0).id, loaded.GetOrderMemberToBatter(0).id);
			Assert.Equal(cGlobalData.TUTORIAL_FINISH, cGlobalData.tutorialId);
			// The result is 8 from the saved SetSchedule(2, 8, 3), not the 4 set after saving.
			Assert.Equal(8, cGlobalData.scheduleM);
		}

		// The club-data reply carries the saved club as JSON text in results.data; the server manager parses it into cGlobalData.
		[Fact]
		public void ClubDataReplySetsTheClubProgress()
		{
			EngineLoop.Reset();
			// Seed a different value so the assert proves the reply overwrote it.
			cGlobalData.eventName = "old";
			string inner = "{\"scheduleY\":2,\"scheduleM\":10,\"scheduleW\":2,\"shiaiResult\":1,\"taikaishutujoFlg\":1,"
				+ "\"eventName\":\"kurumi_shiaigo_win\",\"traSetJsonData\":{\"SettingList\":[{\"CharId\":5,\"TrainingType\":2}]}}";
			// results.data is a JSON string holding JSON, so the inner quotes are escaped.
			string reply = "{\"results\":{\"data\":\"" + inner.Replace("\"", "\\\"") + "\"}}";
			var server = new GameObject("Server").AddComponent<cServerConnectManager>();
			// ConvertByJson is non-public and is reached through reflection.
			var convert = typeof(cServerConnectManager).GetMethod("ConvertByJson", BindingFlags.Instance | BindingFlags.NonPublic);

			convert.Invoke(server, new object[] { cServerConnectManager.eConnectType.ClubDataLoad, new object[] { reply } });

			Assert.Equal(10, cGlobalData.scheduleM);
			Assert.Equal("kurumi_shiaigo_win", cGlobalData.eventName);
			Assert.Equal(2, cGlobalData.trainingSettingList.GetTrainingType(5));
			Assert.Null(cGlobalData.intaiManagerData);
			// The reply's schedule of year 2, month 10, week 2 must map to AutumnBloc.
			Assert.Equal((int)cGlobalData.eTitle.AutumnBloc, cGlobalData.nowGameTitle());
		}

		// Winning the summer Koshien final counts a title; a loss in the preliminaries ends the tournament and the streak.
		[Fact]
		public void TournamentResultCountsTitlesAndEndsOnALoss()
		{
			cGlobalData.victoryNatuCnt = 0;
			cGlobalData.victoryChainNatuCnt = 1;
			cGlobalData.taikaishutujoFlg = 1;
			cGlobalData.SetSchedule(1, 8, 4);
			cGlobalData.shiaiResult = 1;
			// Year 1, month 8, week 4 with shiaiResult 1 gives taikaiResult 10; the title count
			// goes 0 to 1 and the streak 1 to 2.
			cGlobalData.UpdateTaikaiResult();
			Assert.Equal(10, cGlobalData.taikaiResult);
			Assert.Equal(1, cGlobalData.victoryNatuCnt);
			Assert.Equal(2, cGlobalData.victoryChainNatuCnt);

			// Set the flag again so the second call is also treated as an entry in a tournament.
			cGlobalData.taikaishutujoFlg = 1;
			cGlobalData.SetSchedule(2, 7, 3);
			cGlobalData.shiaiResult = 2;
			// A loss (shiaiResult 2) at year 2, month 7, week 3 gives taikaiResult 2, clears the
			// flag and zeroes the streak.
			cGlobalData.UpdateTaikaiResult();
			Assert.Equal(2, cGlobalData.taikaiResult);
			Assert.Equal(0, cGlobalData.taikaishutujoFlg);
			Assert.Equal(0, cGlobalData.victoryChainNatuCnt);
			Assert.Equal((int)cGlobalData.eTitle.Practice, cGlobalData.nowGameTitle());
		}
	}
}
