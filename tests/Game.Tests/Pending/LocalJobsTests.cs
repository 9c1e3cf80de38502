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
			cSystem.SceneCtrl.Scene = new GameObject("SceneMain").AddComponent<cSceneMain>();
			new GameObject("SoundMain").AddComponent<cSoundMain>();
			var main = new GameObject("BaseBallGameMain").AddComponent<cGameMain>();
			Wire(main, "m_DebugVSResultText", new GameObject("VSResult").AddComponent<Text>());
			var data = new GameObject("BaseBallMasterData").AddComponent<cBaseBallMasterData>();
			foreach (var f in typeof(cBaseBallMasterData).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(ScriptableObject).IsAssignableFrom(f.FieldType)))
				f.SetValue(data, Resources.Load("MasterData/" + f.Name.Substring(2), f.FieldType));
			cGlobalData.tutorialId = cGlobalData.TUTORIAL_FINISH;
			cGlobalData.playerteam = 0;
			cGlobalData.nowplayGameType = (int)cGame.ePLAY_MODE.KOSHIEN;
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
	}
}
