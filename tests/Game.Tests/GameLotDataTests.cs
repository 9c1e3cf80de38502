using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GameLotDataTests
	{
		// The match tables as the Main scene holds them: cBaseBallMasterData filled from Resources/MasterData.
		static cBaseBallMasterData LoadMasterData()
		{
			var data = new GameObject("BaseBallMasterData").AddComponent<cBaseBallMasterData>();
			foreach (var f in typeof(cBaseBallMasterData).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (typeof(ScriptableObject).IsAssignableFrom(f.FieldType))
					f.SetValue(data, Resources.Load("MasterData/" + f.Name.Substring(2), f.FieldType));
			cGameLotData.SetBaseBallMasterData(data);
			return data;
		}

		static cCharactorData.Parameta Player(int id, int position, int pow, int tec, int fst, int brk)
		{
			var json = new cCharactorDataJson.Parameta { Id = id, Rare = "N", Mainposition = position, Lvpow = 1, Lvtec = 1, Lvfst = 1, Lvbrk = 1,
				Basepow = pow, Maxpow = pow, Basetec = tec, Maxtec = tec, Baserun = 3000, Maxrun = 3000, Basefst = fst, Maxfst = fst, Basebrk = brk, Maxbrk = brk };
			return json.CreateParam();
		}

		static cTeamData Fielding(cCharactorData.Parameta pitcher)
		{
			var team = new cTeamData();
			team.teammember.Add(pitcher);
			team.order[0].SetParameta(0, pitcher.id, (int)cCharactorData.ePOSITION.PITCHER);
			return team;
		}

		static cGameLotData.HitLog Pitch(cTeamData team, cCharactorData.Parameta batter, ref cGameLotData.eBATTINGCOMMAND bat, ref cGameLotData.ePITCHERCOMMAND pit)
		{
			var skills = new Dictionary<int, bool>();
			return cGameLotData.LotResult(team, batter, new cBaseBallMain.Count(), 0, ref skills, ref bat, ref pit, false);
		}

		// Pitch outcomes come out in the CommandTable row's shares for an even match-up; a batter far above the pitcher
		// puts the ball in play as many times more often as HitPercentTable says (1.5 here), the extra taken from strikes.
		[Fact]
		public void PitchesFollowCommandTableAndTheStatGap()
		{
			EngineLoop.Reset();
			var data = LoadMasterData();
			data.HitPercentTable.param = new List<cExcelData_HitPercentTable.Param> {
				new cExcelData_HitPercentTable.Param { border = 0, percent = 100 }, new cExcelData_HitPercentTable.Param { border = 99999, percent = 150 } };
			var row = data.CommandTable.param.Find(x => x.pitcher == (int)cGameLotData.ePITCHERCOMMAND.FAST && x.batter == (int)cGameLotData.eBATTINGCOMMAND.MEET);
			cSystem.SetRandomSeed(7);
			var team = Fielding(Player(1, 1, 1000, 1000, 5000, 5000));

			foreach (var (tec, more) in new[] { (5000, 0), (9000, row.hit / 2) })
			{
				var batter = Player(10, 3, 1000, tec, 1000, 1000);
				var counts = new Dictionary<cGameLotData.eBATTINGRESULT, int>();
				for (int i = 0; i < 4000; i++)
				{
					var bat = cGameLotData.eBATTINGCOMMAND.MEET;
					var pit = cGameLotData.ePITCHERCOMMAND.FAST;
					var r = Pitch(team, batter, ref bat, ref pit).result;
					if (r > cGameLotData.eBATTINGRESULT.FOUL) r = cGameLotData.eBATTINGRESULT.HITENION;
					counts[r] = (counts.TryGetValue(r, out int n) ? n : 0) + 1;
				}
				void Share(cGameLotData.eBATTINGRESULT r, int expected) =>
					Assert.InRange(counts.TryGetValue(r, out int n) ? n / 4000.0 : 0, expected / 10000.0 - 0.03, expected / 10000.0 + 0.03);
				Share(cGameLotData.eBATTINGRESULT.STRIKE, row.strike - more);
				Share(cGameLotData.eBATTINGRESULT.BALL, row.ball);
				Share(cGameLotData.eBATTINGRESULT.FOUL, row.foul);
				Share(cGameLotData.eBATTINGRESULT.HITENION, row.hit + more);
			}
		}

		// Left to itself (NONE) a power batter swings full against a fastball pitcher; where the tables make every
		// such swing a ball to left that leaves the park it is a home run to left, and a double once HitUpTable says so.
		[Fact]
		public void BattedBallFollowsTheTables()
		{
			EngineLoop.Reset();
			var data = LoadMasterData();
			cSystem.SetRandomSeed(3);
			var row = data.CommandTable.param.Find(x => x.pitcher == (int)cGameLotData.ePITCHERCOMMAND.FAST && x.batter == (int)cGameLotData.eBATTINGCOMMAND.FULL);
			row.strike = row.ball = row.foul = 0;
			row.hit = cGameLotData.DENOMINATOR;
			data.BattedData_Full_12.param = new List<cExcelData_BattedData.Param> { new cExcelData_BattedData.Param { ball = (int)cGameLotData.eBATTEDBALL.LEFT, percent = 1, hit = cGameLotData.DENOMINATOR } };
			var up = data.HitUpTable.param;
			up.ForEach(x => { x.hit2 = x.hit3 = 0; x.homerun = cGameLotData.DENOMINATOR; });
			var team = Fielding(Player(1, 1, 1000, 1000, 5000, 4000));
			var batter = Player(10, 3, 5000, 5000, 1000, 1000);

			var bat = cGameLotData.eBATTINGCOMMAND.NONE;
			var pit = cGameLotData.ePITCHERCOMMAND.NONE;
			var log = Pitch(team, batter, ref bat, ref pit);
			Assert.Equal(cGameLotData.eBATTINGCOMMAND.FULL, bat);
			Assert.Equal(cGameLotData.ePITCHERCOMMAND.FAST, pit);
			Assert.Equal(cGameLotData.eBATTEDKIND.FLY, log.kind);
			Assert.Equal(cGameLotData.eATBATRESULT.HOMERUN_LEFT, log.GetBatResult());

			up.ForEach(x => { x.homerun = 0; x.hit2 = cGameLotData.DENOMINATOR; });
			Assert.Equal(cGameLotData.eATBATRESULT.HIT2_LEFT, Pitch(team, batter, ref bat, ref pit).GetBatResult());
		}

		// The save form and the runtime player convert into each other without losing a field.
		[Fact]
		public void ParametaJsonRoundTrip()
		{
			var json = new cCharactorDataJson.Parameta("山田", "太郎", "やまだ", "たろう", "SR", 18, 80, 3, 2, true, 2, 501, 1, 2,
				new[] { 1, 2, 3, 4 }, new[] { 5, 6, 7, 8 }, 1, 2, 100, 110, 120, 130, 140, 150, 500, 510, 520, 530, 540, 550, 3, 4, 5, 6, 7,
				1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35,
				36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, false, true) { Training_chousi = 4, Realposition = 5 };

			cCharactorData.Parameta runtime = json.CreateParam();
			var back = runtime.CreateParam();

			Assert.Equal("山田 太郎", runtime.GetFullName());
			Assert.Equal(JsonUtility.ToJson(json), JsonUtility.ToJson(back));
		}
	}
}
