using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class TitleAndHomeJobsTests
	{
		static object Get(object target, string field)
		{
			return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		// The request to path was sent with text in its body (LitJson writes non-ASCII as \u escapes).
		static bool Sent(LocalGameServer server, string path, string text)
		{
			return server.Requests.Exists(r => r.StartsWith(path + " ") && System.Text.RegularExpressions.Regex.Unescape(r).Contains(text));
		}

		// The support page opens in the web view at the WebView API + the GlobalSetting page key, with the user
		// id and app version; the terms checkbox gates the way on (unchecked: SWITCH_2, checked: SWITCH_1 and the view closes).
		[Fact]
		public void SupportPageOpensAndTermsCheckboxGatesProgress()
		{
			using (var server = new LocalGameServer())
			{
				var title = server.Boot<cSceneTitle>("Title");
				var fsm = LocalGameServer.Graph(title, "SWITCH_1", "SWITCH_2");
				var web = new GameObject("WebView").AddComponent<cWebViewController>();
				var agree = new GameObject("Agree").AddComponent<Toggle>();
				LocalGameServer.Set(title, "webviewCtr", web);
				LocalGameServer.Set(title, "toggleObj", agree);
				cSystem.PrefMgr.SaveData.UserID = 77;

				title.OnWebViewOtoiawase();
				var view = web.GetComponent<WebViewObject>();
				Assert.Equal(server.Url + "/web_view/contact?userid=77&appver=" + cSystem.ApplicationVersion, view.Url);
				Assert.True(view.Visibility);

				agree.isOn = false;
				title.OnCheckKiyaku();
				Assert.Equal("SWITCH_2", fsm.ActiveStateName);
				fsm.Fsm.Start("Run");
				agree.isOn = true;
				title.OnCheckKiyaku();
				Assert.Equal("SWITCH_1", fsm.ActiveStateName);
				Assert.False(view.Visibility);
			}
		}

		// A typed user name is checked on the server for banned words, shown once it passes, then saved with UserEdit.
		[Fact]
		public void NewUserNameIsCheckedThenSaved()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/ng_word"] = "{\"results\":{\"check_result\":1}}";
				server.Replies["/v1/user_edit"] = "{\"results\":{}}";
				server.Boot<cSceneTitle>("Title");
				var names = new GameObject("UserName").AddComponent<cSceneUserNameController>();
				var shown = new GameObject("Name").AddComponent<Text>();
				var error = new GameObject("Error").AddComponent<Text>();
				LocalGameServer.Set(names, "userNameText", shown);
				LocalGameServer.Set(names, "errorTextObj", error.gameObject);
				names.Init();

				names.OnInputUserName();
				var keyboard = (TouchScreenKeyboard)Get(names, "m_Keyboard");
				keyboard.text = "山田太郎";
				keyboard.active = false;

				Assert.True(LocalGameServer.Wait(() => shown.text != ""));
				Assert.Equal("山田太郎", shown.text);
				Assert.False(error.gameObject.activeSelf);
				Assert.True(Sent(server, "/v1/ng_word", "山田太郎"));
				names.OnUserNameFinish();
				Assert.True(LocalGameServer.Wait(names.GetUserNameOk));
				Assert.Equal("山田太郎", cSystem.PrefMgr.UserData.Uname);
				Assert.True(Sent(server, "/v1/user_edit", "\"name\":\"山田太郎\""));
			}
		}

		// Prefecture and school on Title: the area list comes (SWITCH_1), a prefecture asks for its schools
		// (GOTO, then the page buttons for one page), and the picked school and prefecture become the player's.
		[Fact]
		public void PrefectureThenSchoolArePicked()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/area_list"] = "{\"results\":{\"areas\":[{\"area_code\":3,\"name\":\"関東\",\"prefectures\":[{\"id\":13,\"name\":\"東京都\"}]}]}}";
				server.Replies["/v1/school_list"] = "{\"results\":{\"schools\":[{\"id\":301,\"name\":\"青葉\",\"name_reversed\":\"葉青\",\"rank\":3}]}}";
				var title = server.Boot<cSceneTitle>("Title");
				var fsm = LocalGameServer.Graph(title, "SWITCH_1", "GOTO");
				var district = new GameObject("District").AddComponent<cDistrictSelectController>();
				var pages = new cButtonTouchEffect[4];
				for (int i = 0; i < 4; i++) pages[i] = new GameObject("Page" + i).AddComponent<cButtonTouchEffect>();
				LocalGameServer.Set(district, "sceneTitle", title);
				LocalGameServer.Set(district, "m_PageObj", pages);
				LocalGameServer.Set(district, "m_PageChangeObj", new GameObject("Pages", typeof(RectTransform)));

				district.AreaListConnectStart();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "SWITCH_1"));
				fsm.Fsm.Start("Run");
				district.OnSelectPrefactur("東京都");
				Assert.Equal("GOTO", fsm.ActiveStateName);
				Assert.True(LocalGameServer.Wait(() => !pages[1].OnGetUseFlg()));
				Assert.True(pages[0].OnGetUseFlg());
				Assert.True(Sent(server, "/v1/school_list", "\"prefecture_id\":13"));

				district.SendMessage("ResetFsmEventMode");	// as the title graph does once the list is shown
				district.OnSelectName("青葉", 3, 301);		// the list's click
				district.PopupOK_Press();
				Assert.Equal("青葉", cGlobalData.playerteamname);
				Assert.Equal("青葉", cSystem.PrefMgr.UserData.Sname);
				Assert.Equal(13, cGlobalData.prefectures);
				Assert.Equal(301, title.selectSchoolID);
			}
		}

		// School song: a new user has none saved (id 0); the tapped song is highlighted, and OK sends it with
		// UserEdit and keeps it once the server answers.
		[Fact]
		public void FirstSchoolSongIsPickedAndSaved()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/user_edit"] = "{\"results\":{}}";
				server.Boot<cSceneTitle>("Title");
				var kouka = new GameObject("Kouka").AddComponent<cKoukaSentaku>();
				var lyrics = new GameObject[3];
				for (int i = 0; i < 3; i++) lyrics[i] = new GameObject("Lyrics" + i);
				LocalGameServer.Set(kouka, "KasiPlateList", lyrics);
				cGlobalData.koukaId = 0;
				kouka.OnInit();

				kouka.OnKoukaSelect(2);
				Assert.True(lyrics[1].activeSelf);
				kouka.KoukaOk();
				Assert.True(LocalGameServer.Wait(() => cGlobalData.koukaId == 2));
				Assert.True(Sent(server, "/v1/user_edit", "\"kouka\":2"));
			}
		}

		static cSceneHikitugi Hikitugi(out Text code, out InputField password, out Text failed)
		{
			var hikitugi = new GameObject("Hikitugi").AddComponent<cSceneHikitugi>();
			foreach (string popup in new[] { "popupIssue", "popupShowCode", "popupInherit", "popupInheritSuccess", "popupInheritFailed" })
				LocalGameServer.Set(hikitugi, popup, LocalGameServer.Popup());
			foreach (string input in new[] { "inputIssuePassword", "inputIssuePassVerify", "textShowCodePass", "inputInheritCode", "inputInheritPassword" })
				LocalGameServer.Set(hikitugi, input, new GameObject(input).AddComponent<InputField>());
			LocalGameServer.Set(hikitugi, "textShowCodeCode", code = new GameObject("Code").AddComponent<Text>());
			LocalGameServer.Set(hikitugi, "InheritFailedText", failed = new GameObject("Failed").AddComponent<Text>());
			password = (InputField)Get(hikitugi, "inputIssuePassword");
			return hikitugi;
		}

		// An emoji typed into the password is dropped; issuing a transfer code shows it; typing a code in moves
		// the account here like a login (user, session and bonus kept); a DMM account's code is refused with its
		// own message.
		[Fact]
		public void TransferCodeIsIssuedThenUsedLikeALogin()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/user_move_issue"] = "{\"results\":{\"inherit_code\":\"AB12CD34\"}}";
				server.Replies["/v1/user_move"] = "{\"results\":{\"user_id\":555,\"session_id\":\"moved\",\"name\":\"移行\",\"kp\":{},\"bonus_groups\":[{\"id\":1,\"type\":20}]}}";
				server.Boot<cSceneTitle>("Title");
				Text code, failed;
				InputField password;
				var hikitugi = Hikitugi(out code, out password, out failed);
				var fsm = LocalGameServer.Graph(hikitugi, "TRANSITION", "SWITCH_1", "SWITCH_2");
				EngineLoop.RunFrames(1);

				password.text = "secret\u2764123";
				Assert.Equal("secret123", password.text);
				hikitugi.OnConnectUserMoveIssue();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName != "Run"));
				Assert.Equal("TRANSITION", fsm.ActiveStateName);
				Assert.Equal("AB12CD34", code.text);
				Assert.Equal("AB12CD34", cGlobalData.hikitugiCode);

				fsm.Fsm.Start("Run");
				hikitugi.OnConnectUserMove();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName != "Run"));
				Assert.Equal("SWITCH_1", fsm.ActiveStateName);
				Assert.Equal(555, cSystem.PrefMgr.SaveData.UserID);
				Assert.Equal("moved", cGlobalData.sessionId);
				Assert.Equal("移行", cSystem.PrefMgr.UserData.Uname);
				Assert.Single(cGlobalData.loginBonus);
				Assert.Equal("", cGlobalData.hikitugiCode);

				server.Replies["/v1/user_move"] = "{\"error\":{\"title\":\"エラー\",\"message\":\"DMM\",\"code\":5013}}";
				fsm.Fsm.Start("Run");
				hikitugi.OnConnectUserMove();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName != "Run"));
				Assert.Equal("SWITCH_2", fsm.ActiveStateName);
				Assert.Equal("DMM GAMESの他のユーザーアカウントのデータは引き継げません。", failed.text);
			}
		}

		// From Title the game loads the Lobby scene (through Transition); the home hub sits under it, kept inactive:
		// its slide and banner set-up is not part of these tests.
		static cSceneLobby ToLobby(LocalGameServer server, cSceneTitle title, out cSceneSougouMenu hub)
		{
			server.Replies["/v1/uniform_get"] = "{\"results\":null}";
			EngineLoop.SceneBuilders["Transition"] = () => new GameObject("SceneTransition").AddComponent<cSceneTransition>();
			EngineLoop.SceneBuilders["Lobby"] = () => new GameObject("SceneLobby").AddComponent<cSceneLobby>();
			title.OnTransitionScene();
			Assert.True(LocalGameServer.Wait(() => cSystem.SceneCtrl.Scene is cSceneLobby));
			var lobby = (cSceneLobby)cSystem.SceneCtrl.Scene;
			var go = new GameObject("SougouMenu");
			go.SetActive(false);
			go.transform.SetParent(lobby.transform, false);
			hub = go.AddComponent<cSceneSougouMenu>();
			LocalGameServer.Set(hub, "sceneLobby", lobby);
			return lobby;
		}

		// The hub's Sogo reply sets the mission/info/present/friend badges (over 99 shows "99+", zero hides
		// the badge) and passes a date change on to the lobby; then the roster comes and the lobby graph goes on.
		[Fact]
		public void SogoReplySetsTheHubBadges()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/sogo"] = "{\"common\":{\"change_date_flag\":1},\"results\":{\"mission_checks\":3,\"info_checks\":0,\"present_checks\":120,\"friend_checks\":1}}";
				server.Replies["/v1/unit_list"] = "{\"results\":{}}";
				cSceneSougouMenu hub;
				var lobby = ToLobby(server, server.Boot<cSceneTitle>("Title"), out hub);
				var fsm = LocalGameServer.Graph(lobby, "TRANSITION");
				var plates = new GameObject[4];
				var texts = new Text[4];
				for (int i = 0; i < 4; i++) { texts[i] = new GameObject("Badge" + i).AddComponent<Text>(); plates[i] = texts[i].gameObject; }
				LocalGameServer.Set(hub, "iconButtonInfoPlate", plates);
				LocalGameServer.Set(hub, "iconButtonInfoText", texts);

				hub.OnConnectStart();

				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				Assert.Equal(new[] { "3", "0", "99+", "1" }, System.Array.ConvertAll(texts, t => t.text));
				Assert.Equal(new[] { true, false, true, true }, System.Array.ConvertAll(plates, p => p.activeSelf));
				Assert.True(lobby.changeDateFlag);
			}
		}

		// The Login reply's bonus group is kept in cGlobalData.loginBonus; the hub sees it and opens the bonus
		// (SWITCH_2), the screen tells today's and the next reward, and after the stamp and the wait the group is used up
		// and the lobby goes back (GOTO).
		[Fact]
		public void LoginBonusIsShownStampedAndUsedUp()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/login"] = "{\"results\":{\"user_id\":9,\"session_id\":\"s\",\"tutorial_step\":24,\"kp\":{},\"bonus_groups\":[{\"id\":1,\"type\":20,"
					+ "\"bonuses\":[{\"no\":1,\"status\":2},{\"no\":2,\"status\":0}],\"today_bonus\":{\"money\":500},\"next_bonus\":{\"diamond\":5}}]}}";
				var title = server.Boot<cSceneTitle>("Title");
				cGlobalData.loginBonus.Clear();
				title.LoginConnectStart();
				Assert.True(LocalGameServer.Wait(() => cGlobalData.loginBonus.Count == 1));

				cSceneSougouMenu hub;
				var lobby = ToLobby(server, title, out hub);
				var fsm = lobby.gameObject.AddComponent<PlayMakerFSM>();
				fsm.Fsm.AddState("Run"); fsm.Fsm.AddState("Bonus"); fsm.Fsm.AddState("Back");
				fsm.Fsm.AddTransition("Run", "SWITCH_2", "Bonus");
				fsm.Fsm.AddTransition("Bonus", "GOTO", "Back");
				fsm.Fsm.Start("Run");
				var bonus = new GameObject("LoginBonus").AddComponent<cLoginBonusController>();
				var message = new GameObject("Message").AddComponent<Text>();
				LocalGameServer.Set(bonus, "messageText", message);
				LocalGameServer.Set(bonus, "m_SceneLobby", lobby);
				var stamps = new cLoginBonusController.cIconParam[7];
				for (int i = 0; i < 7; i++) stamps[i] = new cLoginBonusController.cIconParam { stampImg = new GameObject("Stamp" + i).AddComponent<Image>() };
				LocalGameServer.Set(bonus, "iconParam", stamps);

				hub.OnCheckLoginBonus();
				Assert.Equal("Bonus", fsm.ActiveStateName);
				bonus.Init();
				Assert.Equal("あ、来たな監督！今日のログインボーナスは、\n「500Gz」だ！\n次は「ダイヤ5個」だから、\nぜーったい来るんだぞ！", message.text);
				bonus.OnStartStampAnime();
				Assert.Equal(1f, stamps[0].stampImg.color.a);	// day 1 received, day 2 stamped now
				Assert.Equal(0f, stamps[1].stampImg.color.a);
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "Back"));
				Assert.Equal(1f, stamps[1].stampImg.color.a);
				Assert.Empty(cGlobalData.loginBonus);
			}
		}
	}
}
