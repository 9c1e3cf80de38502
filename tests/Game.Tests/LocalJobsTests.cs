using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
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

		// The Main scene's match engine plays nine innings between two generated clubs; every run it scores
		// lands in the line score of its half-inning, each half-inning ends after exactly three outs for the pitcher, and
		// no club is charged more earned runs than it gave up.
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
				Assert.InRange(cGlobalData.gameTeamData[1 - side].teammember.Sum(m => m.nowearnedrun), 0, c.scoreall[side]);
			}
			Assert.True(c.scoreall.Sum() > 0 && c.hitcount.Sum() > 0);
		}

		// The command window shows its batting panel (m_Command[1], the one for CommandActive.BATTER) in the half-innings
		// where cBaseBallMain bats the player's gameTeamData[0], and its pitching panel in the rival's.
		[Fact]
		public void CommandWindowOffersBattingWhileThePlayerBats()
		{
			EngineLoop.Reset();
			new GameObject("System").AddComponent<cSystem>();
			cSystem.SceneDefine = ScriptableObject.CreateInstance<cStringKeyValueSetting>();
			cGlobalData.tutorialId = cGlobalData.TUTORIAL_FINISH;
			cGlobalData.playerteam = 0;
			Random.InitState(3);
			cGlobalData.gameTeamData[0] = Team(5, "先攻高校");
			cGlobalData.gameTeamData[1] = Team(5, "後攻高校");
			var main = new GameObject("BaseBallGameMain").AddComponent<cGameMain>();
			main.m_BaseBall = new cBaseBallMain { GameData = new cBaseBallMain.Count() };
			var kiai = Wire(main, "m_KiaiGauge", new GameObject("Kiai").AddComponent<cKiaiGauge>());
			kiai.gameObject.SetActive(false);
			var window = Wire(main, "m_InstructionCommand", new GameObject("Command")).AddComponent<cInstructionCommand>();
			GameObject[] panels = Wire(window, "m_Command", new[] { new GameObject("Pitching"), new GameObject("Batting") });
			Wire(window, "m_SpecialButtonColor", panels.Select(p => p.AddComponent<Image>()).ToArray());
			Wire(window, "m_ButtonUse", panels.Select(p => p.AddComponent<UnityEngine.EventSystems.EventTrigger>()).ToArray());
			Wire(window, "m_ButtonSound", panels.Select(p => p.AddComponent<cPlaySound>()).ToArray());
			Wire(window, "m_DontUseText", new[] { new GameObject("NoPitching"), new GameObject("NoBatting") });

			main.CommandSelectActive();
			Assert.True(panels[1].activeSelf);
			Assert.False(panels[0].activeSelf);
			main.m_BaseBall.GameData.ining = 1;
			main.CommandSelectActive();
			Assert.True(panels[0].activeSelf);
			Assert.False(panels[1].activeSelf);
		}

		// The auto lineup (the order screens' お任せ and the league's rebuild) benches an injured
		// catcher for a healthy one and bats the pitcher ninth; swapping two starters moves each with his position, and
		// SaveMyTeamData keeps the new order for the next load.
		[Fact]
		public void AutoLineupAndSwapAreSavedWithTheTeam()
		{
			EngineLoop.Reset();
			Random.InitState(4);
			cTeamData team = cGlobalData.teamdata[0] = Team(4, "順番高校");
			cCharactorData.Parameta hurt = team.SearchCatcher();
			hurt.SetInjury(true);

			team.order = team.GetOrderRelySet();
			Assert.NotEqual(hurt.id, team.SearchCatcher().id);
			Assert.False(team.SearchCatcher().injury);
			Assert.Equal(team.SearchPicher().id, team.GetOrderMemberToBatter(8).id);

			cCharactorData.Parameta first = team.GetOrderMemberToBatter(0), fourth = team.GetOrderMemberToBatter(3);
			int fourthPosition = team.GetOrderMemberToBatterFromOrder(3).mainposition;
			Assert.True(cOrderFormData.ChangeData(team.order, 0, 3));
			cGlobalData.SaveMyTeamData();
			cGlobalData.teamdata[0] = new cTeamData();
			cGlobalData.LoadUserData();

			cTeamData loaded = cGlobalData.teamdata[0];
			Assert.Equal(fourth.id, loaded.GetOrderMemberToBatter(0).id);
			Assert.Equal(first.id, loaded.GetOrderMemberToBatter(3).id);
			Assert.Equal(fourth.id, loaded.GetOrderMemberToPosition(fourthPosition).id);
		}

		static cBonusAnimeController Anime(string name, out Text message)
		{
			var anime = new GameObject(name).AddComponent<cBonusAnimeController>();
			message = Wire(anime, "m_BonusText", new GameObject(name + "Text").AddComponent<Text>());
			return anime;
		}

		// The local league fills its list with ten generated rivals and gives the weekly rank bonus; five wins
		// offer a promotion match, accepting it may cost a rank (a 1-in-10 roll), a rival's power average is his eight
		// fielders' power, and a picked rival is the next opponent.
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
			cTeamData rivalTeam = rival.GetUsetData().teamdata;
			Assert.Equal(Enumerable.Range(2, 8).Sum(p => rivalTeam.GetOrderMemberToPosition(p).GetNowPowNonInjury()) / 8, rival.averagepow);
			rival.OnStartCallBack();
			big.OnGotoShiai();
			Assert.Equal("テスト3", cGlobalData.bigreagopponentUsereData.username);
			Assert.Equal("テスト3高校", cGlobalData.proTeamData[1].teamname);
			Assert.Equal(cGlobalData.GAME_TYPE_BIGREAG, cGlobalData.nowplayGameType);
		}

		// The option page shows the current volumes on its sliders, moving the effects slider sets the SE, jingle
		// and voice volumes, and the page's DORRELOR_ChangeVolume action writes the FSM's value into the save data.
		[Fact]
		public void OptionSlidersSetVolumesAndChangeVolumeKeepsThemInTheSaveData()
		{
			EngineLoop.Reset();
			new GameObject("System").AddComponent<cSystem>();
			var go = new GameObject("Menu");
			go.SetActive(false);
			var menu = go.AddComponent<cMenuController>();
			var bgm = Wire(menu, "m_BGMSlider", new GameObject("BGM").AddComponent<Slider>());
			var se = Wire(menu, "m_SESlider", new GameObject("SE").AddComponent<Slider>());
			var seText = Wire(menu, "m_SENumText", new GameObject("SENum").AddComponent<Text>());
			Wire(menu, "m_SwitchObj", new GameObject[2]);
			Wire(menu, "m_SwitchObj2", new GameObject[2]);
			go.SetActive(true);
			cSystem.AudioMgr.SetVolume(cAudioManager.eSoundType.BGM, 0.5f);

			menu.InitData_Option();
			se.value = 30f;
			Assert.Equal(50f, bgm.value);
			Assert.Equal("30", seText.text);
			Assert.Equal(0.3f, cSystem.AudioMgr.GetVolume(cAudioManager.eSoundType.Voice), 3);

			var fsm = go.AddComponent<PlayMakerFSM>();
			fsm.FsmVariables.Add(new FsmFloat("SEVolume") { Value = se.value / 100f });
			var change = new DORRELOR_ChangeVolume();
			change.Reset();
			change.gameObject = go;
			change.fsmName = "";
			change.volume = "SEVolume";
			change.soundType = cAudioManager.eSoundType.SE;
			fsm.Fsm.AddState("Apply", change);
			fsm.Fsm.Start("Apply");
			Assert.Equal(0.3f, cSystem.PrefMgr.SaveData.VolumeSE, 3);
		}

		// The terms page (menu mode 7) shows its web view once the popup has opened; the back button closes the
		// popup and the web view, which stays hidden on the next frames.
		[Fact]
		public void BackButtonClosesTheTermsPage()
		{
			EngineLoop.Reset();
			new GameObject("System").AddComponent<cSystem>();
			var rect = new GameObject("WebViewRect", typeof(RectTransform)).GetComponent<RectTransform>();
			rect.SetParent(new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform);
			var go = new GameObject("Menu");
			go.SetActive(false);
			var menu = go.AddComponent<cMenuController>();
			Wire(menu, "playmakerFSM", go.AddComponent<PlayMakerFSM>());
			Wire(menu, "m_WebViewRect", rect);
			Wire(menu, "kiyakuWebViewCtrl", rect.gameObject.AddComponent<cWebViewController>());
			var popup = Wire(menu, "kiyakuPopupObj", new GameObject("KiyakuPopup"));
			Wire(menu, "kiyakuPopupCtrl", popup.AddComponent<cPopupController>());
			go.SetActive(true);

			menu.GoTo_Riyoukiyaku();
			EngineLoop.RunFrames(10);
			var view = rect.GetComponent<WebViewObject>();
			Assert.True(view.Visibility);
			menu.OnBackButtonPush();
			EngineLoop.RunFrames(2);
			Assert.False(view.Visibility);
			Assert.False(popup.activeSelf);
		}

		// What the save file holds (user and device IDs, volumes) comes back on the next start of the app,
		// and the volumes are applied to the audio manager; a file edited outside the game fails its hash and
		// is replaced by new data.
		[Fact]
		public void SaveFileIsRestoredAtBoot()
		{
			string root = EngineLoop.DataRoot;
			EngineLoop.DataRoot = Path.Combine(Path.GetTempPath(), "localjobs-" + System.Guid.NewGuid().ToString("N"));
			try
			{
				EngineLoop.Reset();
				new GameObject("System").AddComponent<cSystem>();
				Assert.True(LocalGameServer.Wait(() => cSystem.PrefMgr.IsLoadedSaveData));
				string device = cSystem.PrefMgr.SaveData.DeviceID;
				cSystem.PrefMgr.SaveData.UserID = 4321;
				cSystem.PrefMgr.SaveData.VolumeBGM = 0.25f;
				bool saved = false;
				cSystem.PrefMgr.Save(() => saved = true);
				Assert.True(LocalGameServer.Wait(() => saved));

				EngineLoop.Reset();
				new GameObject("System").AddComponent<cSystem>();
				Assert.True(LocalGameServer.Wait(() => cSystem.PrefMgr.IsLoadedSaveData));
				Assert.Equal(4321, cSystem.PrefMgr.SaveData.UserID);
				Assert.Equal(device, cSystem.PrefMgr.SaveData.DeviceID);
				Assert.Equal(0.25f, cSystem.AudioMgr.GetVolume(cAudioManager.eSoundType.BGM));

				string path = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Persitent) + "save" + Library.Common.telvarenDefine.BIN_EXTENSION;
				var edited = cSystem.IOMgr.Read<cPreferenceManager.cSaveDataInfo>(path, true);
				edited.UserID = 1;
				cSystem.IOMgr.Write(path, edited, true);
				EngineLoop.Reset();
				new GameObject("System").AddComponent<cSystem>();
				Assert.True(LocalGameServer.Wait(() => cSystem.PrefMgr.IsLoadedSaveData));
				Assert.Equal(0, cSystem.PrefMgr.SaveData.UserID);
			}
			finally { Directory.Delete(EngineLoop.DataRoot, true); EngineLoop.DataRoot = root; }
		}

		// 1.4: a Main-scene animator state carrying cAnimationSound plays its voice through "SoundMain" once the state
		// reaches the play frame (frame 15 of 30 here), and only once.
		[Fact]
		public void AnimationSoundPlaysTheVoiceAtItsFrame()
		{
			EngineLoop.Reset();
			new GameObject("System").AddComponent<cSystem>();
			var sound = new GameObject("SoundMain").AddComponent<cSoundMain>();
			var voice = new GameObject("VOICE_001").AddComponent<AudioSource>();
			voice.clip = new AudioClip { length = 0.1f };
			Wire(sound, "m_AudioVo", new[] { voice });
			var behaviour = ScriptableObject.CreateInstance<cAnimationSound>();
			Wire(behaviour, "m_VoiceNo", cSoundMain.eAUDIO_VOICE.VOICE_001);
			Wire(behaviour, "m_LastFrame", 30);
			Wire(behaviour, "m_PlayTiming", 15);
			var controller = new RuntimeAnimatorController();
			var behaviours = (System.Collections.Generic.List<StateMachineBehaviour>)typeof(RuntimeAnimatorController)
				.GetField("m_behaviours", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);
			behaviours.Add(behaviour);
			var animator = new GameObject("Pitcher").AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			animator.Play("Throw");

			Assert.True(EngineLoop.RunUntil(() => cSystem.AudioMgr.IsRegister("VOICE_001"), 120));
			Assert.InRange(animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.5f, 0.5f + Time.deltaTime + 0.001f);
			AudioSource played = cSystem.AudioMgr.GetValue("VOICE_001");
			Assert.True(played.isPlaying);
			EngineLoop.RunFrames(30);
			Assert.False(played.isPlaying);
		}
	}
}
