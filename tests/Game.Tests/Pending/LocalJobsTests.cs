using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class LocalJobsTests
	{
		// An inspector-wired field, set as the scene file would.
		static T Wire<T>(object target, string field, T value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
			return value;
		}

		static cTeamData Team(int rank, string name)
		{
			var team = new cTeamData();
			team.SetTeamDataJson(JsonUtility.FromJson<cTeamDataJson>(new cTeamDataCreator().CreateTeamDataRandom(rank, name)));
			return team;
		}

		// Job 13: the Main scene's match engine plays nine innings between two generated clubs; every run it scores
		// lands in the line score of its half-inning, and each half-inning ends after exactly three outs for the pitcher.
		[Fact]
		public void BaseBallMainPlaysNineInningsIntoALineScore()
		{
			EngineLoop.Reset();
			var scene = new GameObject("SceneMain").AddComponent<cSceneMain>();
			cSystem.SceneCtrl.Scene = scene;
			new GameObject("SoundMain").AddComponent<cSoundMain>();
			var main = new GameObject("BaseBallGameMain").AddComponent<cGameMain>();
			Wire(main, "m_DebugVSResultText", new GameObject("VSResult").AddComponent<Text>());
			var data = new GameObject("BaseBallMasterData").AddComponent<cBaseBallMasterData>();
			foreach (var f in typeof(cBaseBallMasterData).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(ScriptableObject).IsAssignableFrom(f.FieldType)))
				f.SetValue(data, Resources.Load("MasterData/" + f.Name.Substring(2), f.FieldType));
			cGlobalData.tutorialId = cGlobalData.TUTORIAL_FINISH;
			cGlobalData.playerteam = 0;
			cGlobalData.nowplayGameType = (int)cGame.ePLAY_MODE.KOSHIEN;
			Random.InitState(11);
			cGlobalData.gameTeamData[0] = Team(5, "先攻高校");
			cGlobalData.gameTeamData[1] = Team(5, "後攻高校");
			cSystem.SetRandomSeed(11);

			var game = new cBaseBallMain();
			game.GameInit(0);
			for (int pitch = 0; game.GameData.ining < 18 && pitch < 3000; pitch++)
				game.GameMain();

			var c = game.GameData;
			Assert.Equal(18, c.ining);
			for (int side = 0; side < 2; side++)
			{
				Assert.Equal(c.scoreall[side], c.score.Skip(side * 15).Take(9).Sum());
				Assert.Equal(27, cGlobalData.gameTeamData[1 - side].SearchPicher().nowpitchcount);
			}
			Assert.True(c.scoreall.Sum() > 0 && c.hitcount.Sum() > 0);
		}
	

		static cBonusAnimeController Anime(string name, out Text message)
		{
			var anime = new GameObject(name).AddComponent<cBonusAnimeController>();
			message = Wire(anime, "m_BonusText", new GameObject(name + "Text").AddComponent<Text>());
			return anime;
		}

		// Job 33: the local league fills its list with ten generated rivals and gives the weekly rank bonus; five wins
		// offer a promotion match, accepting it may cost a rank (a 1-in-10 roll), and a picked rival is the next opponent.
		[Fact]
		public void LocalBigLeagueOffersPromotionRollsDemotionAndStartsTheMatch()
		{
			EngineLoop.Reset();
			new GameObject("System").AddComponent<cSystem>();
			var plate = (GameObject)Resources.Load("Prefab/UI/UserPlate");
			plate.AddComponent<cOpponentTeamData>();
			var big = new GameObject("BigReag").AddComponent<cBigReagController>();
			var list = Wire(big, "userListParent", new GameObject("UserList"));
			Wire(big, "m_HeaderUICtrl", new GameObject("Header").AddComponent<cHeaderUiBig>());
			Wire(big, "rankSprList", new Sprite[16]);
			Text weekText, rankUpText, rankDownText;
			var week = Wire(big, "m_WeekBonusAnime", Anime("Week", out weekText));
			var rankUp = Wire(big, "m_RankUpEventAnime", Anime("RankUp", out rankUpText));
			var rankDown = Wire(big, "m_RankDownAnime", Anime("RankDown", out rankDownText));
			cGlobalData.bigreagrank = 5;
			cGlobalData.kachiboshi = 5;

			big.OnBigReagMainInit();
			Assert.Equal(10, list.transform.childCount);
			Assert.Equal("才能の開花 ×2個を獲得！", weekText.text);
			week.OnAnimeEnd();
			Assert.Equal("BBランクのユーザーに挑戦！", rankUpText.text);
			cSystem.SetRandomSeed(22);
			rankUp.OnAnimeEnd();
			rankDown.OnAnimeEnd();
			Assert.Equal(4, cGlobalData.bigreagrank);
			Assert.Equal(2, cGlobalData.kachiboshi);

			var rival = list.transform.GetChild(3).GetComponent<cOpponentTeamData>();
			rival.OnStartCallBack();
			big.OnGotoShiai();
			Assert.Equal("テスト3", cGlobalData.bigreagopponentUsereData.username);
			Assert.Equal("テスト3高校", cGlobalData.proTeamData[1].teamname);
			Assert.Equal(cGlobalData.GAME_TYPE_BIGREAG, cGlobalData.nowplayGameType);
		}
	}
}
