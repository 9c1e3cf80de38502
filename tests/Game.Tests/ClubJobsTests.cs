/*
 * Xunit tests that drive the club screens' controllers (dormitory, strengthening, new members,
 * uniform and looks editors, principal's office, profile, managers, facilities) against a
 * LocalGameServer. The server answers each API path with the canned JSON put in Replies and
 * records every request it gets. A typical test boots to the Lobby and fills the controller's
 * fields by name through LocalGameServer.Set, since no scene builds them. It then seeds the static
 * tables in cGlobalData and cSystem.PrefMgr, triggers one user action, and asserts the bool from
 * LocalGameServer.Wait for a visible outcome. Last, it checks the global state, the UI components
 * and the request bodies through Sent. The tests share that static state, so each one seeds the
 * tables it reads, and a few put statics back at the end.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test builds its own objects and seeds the global tables it depends on, so no test
	/// relies on what another left behind.
	/// </summary>
	public class ClubJobsTests
	{
		// A box player as the save file holds one.
		static cCharactorData.Parameta Player(int id)
		{
			// id and sotaiid both take the argument and all six level fields start at 1; the
			// strengthening test depends on this when it expects lvfst to reach 3 from 1.
			return JsonUtility.FromJson<cCharactorDataJson.Parameta>("{\"id\":" + id + ",\"sotaiid\":" + id + ",\"familyname\":\"部員" + id
				+ "\",\"rare\":\"N\",\"lvfst\":1,\"lvbrk\":1,\"lvsta\":1,\"lvtec\":1,\"lvpow\":1,\"lvrun\":1}").CreateParam();
		}

		// A request to path whose body (JSON escapes undone) holds text.
		static bool Sent(LocalGameServer server, string path, string text)
		{
			return server.Requests.Exists(r => r.StartsWith(path + " ") && Regex.Unescape(r).Contains(text));
		}

		static void Box(params cCharactorData.Parameta[] players)
		{
			// Cleared first so players left by an earlier test do not stay in the box.
			cGlobalData.boxCharDataTbl.Clear();
			cGlobalData.boxCharDataTbl.AddRange(players);
		}

		// Dormitory: a player picked for release leaves the box once the DormitoryRetire reply comes, and the
		// reply's money is added.
		[Fact]
		public void DormitoryRetireReleasesThePickedPlayerForMoney()
		{
			using (var server = new LocalGameServer())
			{
				// The reply grants 500; with the 100 set below, the expected 600 shows the money
				// is added to, not replaced.
				server.Replies["/v1/dormitory_retire"] = "{\"results\":{\"money\":500}}";
				server.Boot<cSceneFriend>("Lobby");
				var dorm = new GameObject("Pelvetor").AddComponent<cGakuseiPelvetorController>();
				Box(Player(11), Player(12));
				cSystem.PrefMgr.UserData.Money = 100;

				// Only player 12 is picked; 11 must survive the release.
				dorm.AddTenbuSenshuChar(12);
				dorm.OnDormitoryRetireConnectStart();

				// The box shrinking from 2 to 1 is the sign that the reply has been handled.
				Assert.True(LocalGameServer.Wait(() => cGlobalData.boxCharDataTbl.Count == 1));
				Assert.Equal(11, cGlobalData.boxCharDataTbl[0].id);
				Assert.Equal(600, cSystem.PrefMgr.UserData.Money);
				// The body must list exactly the picked id.
				Assert.True(Sent(server, "/v1/dormitory_retire", "\"ballplayers\":[12]"));
			}
		}

		// Dormitory: a capacity extension the server accepts raises the player slots by 3 for one diamond.
		[Fact]
		public void CapacityExtendAddsThreeSlotsForADiamond()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/capacity_extend"] = "{\"results\":{}}";
				server.Boot<cSceneFriend>("Lobby");
				var dorm = new GameObject("Pelvetor").AddComponent<cGakuseiPelvetorController>();
				// The controller reports the result through this popup's third text, so a real
				// Text is wired in to read it back.
				var popup = new GameObject("WakuAddOkPopup").AddComponent<cPopupController>();
				var text3 = new GameObject("Text3").AddComponent<Text>();
				LocalGameServer.Set(popup, "m_PopupText3", text3);
				LocalGameServer.Set(dorm, "m_WakuAddOkPopup", popup);
				LocalGameServer.Set(dorm, "buttonTuika", new GameObject("Tuika").AddComponent<cButtonTouchEffect>());
				Box(Player(11));
				// Starting values 30 slots and 5 diamonds give the expected 33 (30 + 3) and 4 (5 -
				// 1).
				cGlobalData.cardcharactor_max = 30;
				cSystem.PrefMgr.UserData.Daiya = 5;

				dorm.OnCapacityExtendConnectStart(cServerConnectManager.eCapacityExtendCode.Player);

				// Any change from 30 means the reply was applied; the exact value is checked next.
				Assert.True(LocalGameServer.Wait(() => cGlobalData.cardcharactor_max != 30));
				Assert.Equal(33, cGlobalData.cardcharactor_max);
				Assert.Equal(4, cSystem.PrefMgr.UserData.Daiya);
				// Only the old count is checked in the popup text; what follows the arrow is left
				// open.
				Assert.StartsWith("枠：30 → ", text3.text);
				// The Player code of eCapacityExtendCode goes over the wire as target_code 101.
				Assert.True(Sent(server, "/v1/capacity_extend", "\"target_code\":101"));
			}
		}

		// Strengthening: a material player is used up on the DormitoryBallPlayerEdit reply; its experience raises
		// the target's levels through the level map, and the cost in Gz is paid. A manager picked too is not sent:
		// it stays in the box and is not charged for.
		[Fact]
		public void StrengtheningRaisesTheLevelAndUsesTheMaterial()
		{
			using (var server = new LocalGameServer())
			{
				// The server reports 250 experience gained, which the level map below turns into a
				// level.
				server.Replies["/v1/dormitory_ball_player_edit"] = "{\"results\":{\"change_mode\":1,\"kyouka_result\":{\"id\":1,\"success_type\":1,\"get_exp\":250}}}";
				server.Boot<cSceneFriend>("Lobby");
				var rows = new List<string>();
				// Rows for rarity N, levels 1 to 90, with total_exp (lv - 1) * 100: level 2 at
				// 100, 3 at 200, 4 at 300. So 250 experience lands at level 3, the lvfst asserted
				// below.
				for (int lv = 1; lv <= 90; lv++) rows.Add("{\"rare\":\"N\",\"lv\":" + lv + ",\"total_exp\":" + (lv - 1) * 100 + "}");
				var map = LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterLevelMapList>(
					"{\"results\":{\"levelmaps\":{\"ballplayer\":[" + string.Join(",", rows) + "],\"manager\":[]}}}");
				// InitLevelmaps is a coroutine on the database manager, so the test waits until
				// all 90 rows are readable before going on.
				cSystem.DatabaseMgr.StartCoroutine(cSystem.DatabaseMgr.InitLevelmaps(map));
				Assert.True(LocalGameServer.Wait(() => { var m = cSystem.DatabaseMgr.GetLevelMap("N", 0); return m != null && m.ballplayerList.Count == 90; }));
				var result = new GameObject("KyoukaResult").AddComponent<cKyoukaResultController>();
				// Arrays of six empty slots, enough for the result and strengthening screens to
				// index without failing.
				LocalGameServer.Set(result, "m_KyoukaState", new cKyoukaState[6]);
				var kyouka = new GameObject("Kyouka").AddComponent<cKyoukaShidouController>();
				LocalGameServer.Set(kyouka, "buildupResultCtrl", result);
				LocalGameServer.Set(kyouka, "m_BuildupCtrl", new GameObject("BuildUp").AddComponent<cBuildUpAnime>());
				LocalGameServer.Set(kyouka, "m_FChanger", new GameObject("FaceSpriteChanger").AddComponent<cFacePlateSpriteChanger>());
				LocalGameServer.Set(kyouka, "m_KyoukaState", new cKyoukaState[6]);
				cCharactorData.Parameta target = Player(21), material = Player(22);
				Box(target, material);
				LocalGameServer.Set(kyouka, "m_KyoukaSensyu", target);
				// A cost of 300 per level; with 1000 money, the expected 700 is one such charge
				// for the single level-1 material.
				cSystem.DatabaseMgr.StartCoroutine(cSystem.DatabaseMgr.InitConstValues(LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterConstList>(
					"{\"results\":{\"composition_cost_per_level\":300}}")));
				cSystem.DatabaseMgr.StartCoroutine(cSystem.DatabaseMgr.InitRaritys(LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveMasterRarityList>(
					"{\"results\":{\"rarities\":{\"ballplayer\":[{\"rare\":\"N\",\"base_exp\":100}],\"manager\":[{\"rare\":\"N\",\"base_exp\":100}]}}}")));
				// Both coroutines must finish before OK_Press reads the rarity and cost values.
				Assert.True(LocalGameServer.Wait(() => cSystem.DatabaseMgr.GetRarity("N", 1) != null && cSystem.DatabaseMgr.GetConstValue() != null));
				LocalGameServer.Set(kyouka, "m_SozaiFaceObject", new[] { new GameObject("Face0"), new GameObject("Face1") });
				LocalGameServer.Set(kyouka, "m_SozaiFace", new cFacePlate[2]);
				cManagerCharData.Parameta manager = JsonUtility.FromJson<cManagerCharDataJson.Parameta>("{\"id\":31,\"familyname\":\"一\",\"rare\":\"N\"}").CreateParam();
				cGlobalData.boxManagerDataTbl.Clear();
				cGlobalData.boxManagerDataTbl.Add(manager);
				// A material player and a manager are picked, with no coaches; only the player
				// must reach the request and be charged for.
				kyouka.OnSetSozaiData(new List<cCharactorData.Parameta> { material }, new List<cManagerCharData.Parameta> { manager },
					new List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo>());
				cSystem.PrefMgr.UserData.Money = 1000;

				kyouka.OK_Press();

				// The box going from 2 to 1 marks the material as used up.
				Assert.True(LocalGameServer.Wait(() => cGlobalData.boxCharDataTbl.Count == 1));
				Assert.Equal(3, target.lvfst);
				Assert.Equal(250, target.exppow);
				Assert.Equal(700, cSystem.PrefMgr.UserData.Money);
				// The same object must remain, so the target is updated in place, not replaced.
				Assert.Same(target, cGlobalData.boxCharDataTbl[0]);
				// The manager picked alongside stays in the manager box untouched.
				Assert.Equal(new[] { manager }, cGlobalData.boxManagerDataTbl);
				Assert.True(Sent(server, "/v1/dormitory_ball_player_edit", "\"base_ballplayers\":[22]"));
			}
		}

		// New members: the picked player joins through JoiningEntry; the roster is reloaded, the new club member
		// takes the first empty batting-order slot, the order is sent, and the screen's graph goes on.
		[Fact]
		public void JoiningPlayerIsReloadedIntoTheOrder()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/joining_entry"] = "{\"results\":{}}";
				// The reloaded roster holds one club player with id 5; join_num 2 becomes
				// nyubuCntMax.
				server.Replies["/v1/unit_list"] = "{\"results\":{\"join_num\":2,\"base_count_max\":30,\"club_ballplayers\":[{\"id\":5,\"sotaiid\":5,\"familyname\":\"新入\",\"rare\":\"N\",\"mainposition\":2}]}}";
				server.Replies["/v1/order_entry"] = "{\"results\":{}}";
				server.Boot<cSceneFriend>("Lobby");
				var newBuin = new GameObject("NewBuin").AddComponent<cNewBuinController>();
				// The test graph reaching its GOTO state is the signal that the whole join
				// sequence ended.
				var fsm = LocalGameServer.Graph(newBuin, "GOTO");
				LocalGameServer.Set(newBuin, "mainPlaymakerFSM", fsm);
				Box(Player(5), Player(6));
				// A fresh team has no members and an empty order, so the new member's first empty
				// slot is index 0.
				cGlobalData.teamdata[0] = new cTeamData();

				// Player 5 is picked, the join type is chosen, then the request starts, in the
				// order the screen uses.
				newBuin.AddNyubuSenshuChar(5);
				newBuin.OnNyubuTypeTuika();
				newBuin.OnJoiningEntryConnectStart();

				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "GOTO"));
				Assert.Equal(5, cGlobalData.teamdata[0].teammember[0].id);
				// Slot 0 was the first empty one, so the new member's id lands there.
				Assert.Equal(5, cGlobalData.teamdata[0].order[0].charactorid);
				Assert.Equal(2, cGlobalData.nyubuCntMax);
				Assert.True(Sent(server, "/v1/joining_entry", "\"ballplayers\":[5]"));
				Assert.True(Sent(server, "/v1/order_entry", "\"charactorid\":5"));
			}
		}

		// Uniform editor: the Lobby's UniformGet reply becomes the user's uniform; the editor changes a copy, and
		// once UniformEdit is accepted the edited uniform becomes the user's and a "saved" popup opens; a later edit whose
		// save is refused leaves the user's uniform as saved.
		[Fact]
		public void UniformFromTheServerIsEditedAndSaved()
		{
			using (var server = new LocalGameServer())
			{
				// Twelve colours, the logos and line types as the server stores them; headlogo K
				// marks that the reply was taken in.
				server.Replies["/v1/uniform_get"] = "{\"results\":{\"colordata\":[\"FF0000\",\"00FF00\",\"0000FF\",\"FFFFFF\",\"FFFFFF\",\"FFFFFF\","
					+ "\"FFFFFF\",\"FFFFFF\",\"FFFFFF\",\"FFFFFF\",\"FFFFFF\",\"FFFFFF\"],\"headlogo\":\"K\",\"chestlogo\":\"KOSHIEN\",\"uniformlinetype\":2,\"pantslinetype\":1}}";
				server.Replies["/v1/uniform_edit"] = "{\"results\":{}}";
				FieldInfo loaded = typeof(cSceneLobby).GetField("dataLoadUserUniformFlg", BindingFlags.Static | BindingFlags.NonPublic);
				loaded.SetValue(null, false);	// a static: the uniform is asked for once per run
				server.Boot<cSceneFriend>("Lobby");	// domain and save data first, as after Title
				// Creating the lobby makes it ask for the uniform, since the static flag was
				// cleared above.
				var lobby = new GameObject("SceneLobby").AddComponent<cSceneLobby>();
				LocalGameServer.Set(lobby, "m_GeneralPurposePopup", LocalGameServer.Popup());
				Assert.True(LocalGameServer.Wait(() => cGlobalData.userUniform.headLogo == "K"));
				var go = new GameObject("UniformEdit");
				// The object stays inactive while its fields are filled; the test calls LoadEdit
				// itself instead of relying on start-up messages.
				go.SetActive(false);
				var edit = go.AddComponent<cUniformEdit>();
				LocalGameServer.Set(edit, "m_HeadLogo", new GameObject("HeadLogo").AddComponent<Text>());

				edit.LoadEdit();
				edit.OnEndEditLogoName("T");
				// The editor works on a copy: the user's uniform still reads K until the save is
				// accepted.
				Assert.Equal("K", cGlobalData.userUniform.headLogo);
				edit.SaveEdit();

				// The "saved" popup opening is the sign that the save reply was handled.
				Assert.True(LocalGameServer.Wait(() => lobby.CurrentPopupCount == 1));
				Assert.Equal("T", cGlobalData.userUniform.headLogo);
				// The line type from the server survives the edit of the logo alone.
				Assert.Equal(2, cGlobalData.userUniform.uniformLineType);
				Assert.True(Sent(server, "/v1/uniform_edit", "\"headlogo\":\"T\""));
				// The first two colours are sent in the order the server gave them.
				Assert.True(Sent(server, "/v1/uniform_edit", "\"FF0000\",\"00FF00\""));

				// An error reply for the next save; the game answers it by moving to the
				// Maintenance scene.
				server.Replies["/v1/uniform_edit"] = "{\"error\":{\"title\":\"エラー\",\"message\":\"NG\",\"code\":500}}";
				// A builder for the Transition scene, so the scene change on error has an object
				// to create.
				EngineLoop.SceneBuilders["Transition"] = () => new GameObject("SceneTransition").AddComponent<cSceneTransition>();
				edit.OnEndEditLogoName("Z");
				edit.SaveEdit();
				Assert.True(LocalGameServer.Wait(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Maintenance"));
				Assert.Equal("T", cGlobalData.userUniform.headLogo);	// the refused edit is not the user's
				// Cleared again so the next test's lobby asks for the uniform anew.
				loaded.SetValue(null, false);
			}
		}

		// A model part at path under root, drawn by a skinned renderer with the named materials.
		static SkinnedMeshRenderer Part(Transform root, string path, params string[] materials)
		{
			// Each path segment reuses a child of that name or creates it, so two parts sharing
			// "Root" hang under one Root object.
			foreach (string name in path.Split('/'))
			{
				Transform next = root.Find(name);
				if (next == null) { next = new GameObject(name).transform; next.SetParent(root); }
				root = next;
			}
			var renderer = root.gameObject.AddComponent<SkinnedMeshRenderer>();
			// Materials are created through Activator with non-public constructors allowed and
			// only get a name; slot order follows the arguments, so the first name is
			// materials[0].
			renderer.sharedMaterials = System.Array.ConvertAll(materials, m => { var mat = (Material)System.Activator.CreateInstance(typeof(Material), true); mat.name = m; return mat; });
			return renderer;
		}

		// Uniform editor: picking the uniform's colour item looks up that item's part alone (this model has only the
		// body), and a palette button recolours that item's material on the model. The RGB sliders then change the
		// picked base colour, line colour or logo colour. Random colours keep each part's base and line colours as stored.
		[Fact]
		public void UniformColourEditRecoloursTheModel()
		{
			// No server is used here, so engine state left by earlier tests is cleared directly.
			EngineLoop.Reset();
			var go = new GameObject("UniformEdit");
			go.SetActive(false);
			var edit = go.AddComponent<cUniformEdit>();
			// Plain objects for the panels the editor shows and hides.
			foreach (string f in new[] { "m_ItemListContent", "m_ScrollView", "m_RGBBar", "m_LineSelect" }) LocalGameServer.Set(edit, f, new GameObject(f));
			var list = new GameObject("ScrollList");
			LocalGameServer.Set(edit, "m_ScrollListContent", list);
			foreach (string f in new[] { "m_R", "m_G", "m_B" }) LocalGameServer.Set(edit, f, new GameObject(f).AddComponent<Slider>());
			foreach (string f in new[] { "m_RFill", "m_GFill", "m_BFill", "m_ColorImage" }) LocalGameServer.Set(edit, f, new GameObject(f).AddComponent<Image>());
			// The palette button the editor copies into the list: a Button with its status script
			// and a Panel image child.
			var palette = new GameObject("ColorButton", typeof(Button), typeof(cSetListButtonStatus));
			new GameObject("Panel", typeof(Image)).transform.SetParent(palette.transform);
			LocalGameServer.Set(edit, "m_BaseScrollButton", palette);
			var modeBar = new GameObject("ModeBar");
			new GameObject("ModeChangeButton").transform.SetParent(modeBar.transform);
			// Only the middle entry gets an object: a bar holding a ModeChangeButton child.
			LocalGameServer.Set(edit, "m_UIObjList", new[] { null, modeBar, null });
			var baseModel = new GameObject("BaseModel");
			var model = new GameObject("Model").transform;
			model.SetParent(baseModel.transform);
			LocalGameServer.Set(edit, "m_BaseModel", baseModel);
			// The body renderer has two slots; only the first one should take the uniform's base
			// colour.
			SkinnedMeshRenderer body = Part(model, "Root/body", "body_mt", "pants_mt");
			var headLogo = new GameObject("HeadLogo").AddComponent<Text>();
			LocalGameServer.Set(edit, "m_HeadLogo", headLogo);

			edit.LoadEdit();
			edit.ChangeValue((int)cUniformEdit.eItem.UNIFORM);
			edit.OnClickListButton(0);	// 色: the uniform's base colour
			// Child 1 of the filled colour list is red, per the inline note.
			list.transform.GetChild(1).GetComponent<Button>().onClick.Invoke();	// red

			Assert.Equal(Color.red, body.materials[0].color);
			// The second slot keeps white, so the colour went to the picked item's material only.
			Assert.Equal(Color.white, body.materials[1].color);

			// Green at 255 on red gives (1, 1, 0), the yellow asserted below.
			edit.OnChangeValueG(255);
			edit.OnClickListButton(1);	// ライン色
			// Blue 0 on the line colour shows up in the _StickColor of the same material.
			edit.OnChangeValueB(0);
			edit.ChangeValue((int)cUniformEdit.eItem.CAP);
			edit.OnClickListButton(2);	// 文字色: the cap's logo
			// Red 0 on the cap's logo colour reaches the head logo Text, not the model.
			edit.OnChangeValueR(0);
			Assert.Equal(new Color(1, 1, 0, 1), body.materials[0].color);
			Assert.Equal(0f, body.materials[0].GetColor("_StickColor").b);
			Assert.Equal(0f, headLogo.color.r);

			// A cap part is added only now, so the random button has it to colour as well.
			Part(model, "Root/Hip/Body/Chest/Neck/Face/hat/hat1", "cap_mt");	// the random button colours the cap too
			edit.OnRandomButton();
			// The editor's private status is read back to compare the stored colours with the
			// model.
			var status = (cUniformEdit.EditStatus)typeof(cUniformEdit).GetField("m_EditStatus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(edit);
			// After random colours, the body's base and line colours must equal what the status
			// stores.
			Assert.Equal((Color)status.colorData[(int)cUniformEdit.eColorData.UNIBASE], body.materials[0].color);
			Assert.Equal((Color)status.colorData[(int)cUniformEdit.eColorData.UNILINE], body.materials[0].GetColor("_StickColor"));
		}

		// Looks editor opened with no selected player: the default looks are edited, and once DormitoryAppearanceEdit
		// is sent a "saved" popup opens and the edit player holds the saved looks.
		[Fact]
		public void LooksEditedWithNoSelectedPlayerAreSaved()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/dormitory_appearance_edit"] = "{\"results\":{}}";
				// An empty reply for the uniform request that creating the lobby makes.
				server.Replies["/v1/uniform_get"] = "{}";
				server.Boot<cSceneFriend>("Lobby");
				var lobby = new GameObject("SceneLobby").AddComponent<cSceneLobby>();
				LocalGameServer.Set(lobby, "m_GeneralPurposePopup", LocalGameServer.Popup());
				// No player selected, so the editor must edit and save default looks.
				cGlobalData.editSelectCharactor = null;
				var go = new GameObject("UnitEdit");
				go.SetActive(false);
				var edit = go.AddComponent<cUnitEdit>();
				// Seven slots for each list the editor fills.
				Text[] numbers = new Text[7], names = new Text[7];
				var parts = new cExcelData_PartsList[7];
				for (int i = 0; i < 7; i++)
				{
					numbers[i] = new GameObject("No" + i).AddComponent<Text>();
					names[i] = new GameObject("Name" + i).AddComponent<Text>();
					parts[i] = ScriptableObject.CreateInstance<cExcelData_PartsList>();
				}
				LocalGameServer.Set(edit, "m_ItemBText1List", numbers);
				LocalGameServer.Set(edit, "m_ItemBText2List", names);
				LocalGameServer.Set(edit, "m_EditPartsList", parts);
				LocalGameServer.Set(edit, "m_ItemButtonList", new cButtonTouchEffect[0]);
				LocalGameServer.Set(edit, "m_FaceSkinTexture", new Texture2D[1]);
				Transform face = new GameObject("Model").transform;
				// Builds Model/Root/Hip/Body/Chest/Neck/Face and leaves face at the last segment;
				// face.root is then Model.
				foreach (string name in "Root/Hip/Body/Chest/Neck/Face".Split('/')) { var child = new GameObject(name).transform; child.SetParent(face); face = child; }
				edit.Model = face.root.gameObject;
				// Activated only after every field and the model are in place.
				go.SetActive(true);
				var hair = new GameObject("Parts").AddComponent<cEditParts>();
				LocalGameServer.Set(hair, "m_NoText", new GameObject("PartsNo").AddComponent<Text>());
				// Hair part number 3, the value expected back in the saved looks and the request.
				hair.SetPartsNo(3);

				edit.OnSelectParts(hair);
				edit.SaveEditData();

				Assert.True(LocalGameServer.Wait(() => lobby.CurrentPopupCount == 1));
				// The save has filled the edit player that was null before, holding hair 3.
				Assert.Equal(3, cGlobalData.editSelectCharactor.hair);
				Assert.True(Sent(server, "/v1/dormitory_appearance_edit", "\"hair\":3"));
				// Put back to null so later tests start with no selected player.
				cGlobalData.editSelectCharactor = null;
			}
		}

		// Principal's office: the TrophyList reply shows the trophies won and hides the others; tapping one
		// opens its popup with the name and description. The reply's principal_status shows the principal and his line
		// (3), or hides both (0).
		[Fact]
		public void TrophyListShowsTheTrophiesWon()
		{
			using (var server = new LocalGameServer())
			{
				// The red flag has status 0 and trophy 1 has status 3 with a name and description;
				// principal_status is 3.
				server.Replies["/v1/trophy_list"] = "{\"results\":{\"red_flag_status\":{\"name\":\"春\",\"status\":0},"
					+ "\"trophie1_status\":{\"name\":\"優勝\",\"status\":3,\"description\":\"甲子園で優勝\",\"get_date\":\"1700000000\"},\"principal_status\":3}}";
				server.Boot<cSceneFriend>("Lobby");
				var office = new GameObject("Kouchousitu").AddComponent<cKouchousituController>();
				var fsm = LocalGameServer.Graph(office, "GOTO");
				// Ten items: red flag, violet flag, six trophies, shield and ball.
				var items = new cTrophyItem[10];
				for (int i = 0; i < items.Length; i++) items[i] = new GameObject("Trophy" + i).AddComponent<cTrophyItem>();
				LocalGameServer.Set(office, "flagRedObj", items[0]);
				LocalGameServer.Set(office, "flagVioletObj", items[1]);
				LocalGameServer.Set(office, "trophieObj", new[] { items[2], items[3], items[4], items[5], items[6], items[7] });
				LocalGameServer.Set(office, "tateObj", items[8]);
				LocalGameServer.Set(office, "ballObj", items[9]);
				var tatie = new GameObject("Tatie");
				var serifWindow = new GameObject("SerifWindow");
				var serif = new GameObject("Serif").AddComponent<Text>();
				// Both start hidden, so seeing them active later shows the reply turned them on.
				tatie.SetActive(false);
				serifWindow.SetActive(false);
				LocalGameServer.Set(office, "kouchouTatieObj", tatie);
				LocalGameServer.Set(office, "serifWindowObj", serifWindow);
				LocalGameServer.Set(office, "serifText", serif);
				var popup = new GameObject("Popup").AddComponent<cPopupController>();
				var title = new GameObject("Title").AddComponent<Text>();
				var body = new GameObject("Body").AddComponent<Text>();
				LocalGameServer.Set(popup, "m_TitleText", title);
				LocalGameServer.Set(popup, "m_PopupText2", body);
				LocalGameServer.Set(office, "popupCtr", popup);

				office.Init();
				office.OnConnectStart();

				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "GOTO"));
				// Status 0 hides the red flag; the next line checks that trophy 1, with status 3,
				// is shown.
				Assert.False(items[0].gameObject.activeSelf);
				Assert.True(items[2].gameObject.activeSelf);
				items[2].OnClick();
				// The popup title is the trophy name prefixed with ■.
				Assert.Equal("■優勝", title.text);
				Assert.Equal("甲子園で優勝", body.text);
				Assert.True(tatie.activeSelf);
				Assert.True(serifWindow.activeSelf);
				Assert.Equal("いいですね、いいですねぇ。\nこれぞ私の校長室！大満足な豪華さですな。", serif.text);

				// A second reply with principal_status 0 only, which must hide the principal and
				// his line again.
				server.Replies["/v1/trophy_list"] = "{\"results\":{\"principal_status\":0}}";
				office.OnConnectStart();
				Assert.True(LocalGameServer.Wait(() => !tatie.activeSelf));
				Assert.False(serifWindow.activeSelf);
			}
		}

		// Profile: the own profile shows the user's friend code; a typed comment passes the server's word check,
		// is shown and kept, then saved with UserEdit.
		[Fact]
		public void ProfileCommentIsCheckedThenSaved()
		{
			using (var server = new LocalGameServer())
			{
				// check_result 1 is the passing result of the word check.
				server.Replies["/v1/ng_word"] = "{\"results\":{\"check_result\":1}}";
				server.Replies["/v1/user_edit"] = "{\"results\":{}}";
				server.Boot<cSceneFriend>("Lobby");
				var profile = new GameObject("Profeel").AddComponent<cProfeelController>();
				var fsm = LocalGameServer.Graph(profile, "SWITCH_3");
				var texts = new Text[8];
				for (int i = 0; i < texts.Length; i++) texts[i] = new GameObject("Item" + i).AddComponent<Text>();
				LocalGameServer.Set(profile, "profeelFsm", fsm);
				LocalGameServer.Set(profile, "m_ItemText", texts);
				// The nine digits appear below as three groups joined by hyphens: 123-456-789.
				cGlobalData.userId = 123456789;
				// Mode 0 is the user's own profile, the case whose friend code is asserted.
				cGlobalData.profeelMode = 0;
				profile.Init();
				Assert.Equal("123-456-789", texts[0].text);

				profile.OnGotoComment();
				// The controller's private keyboard is read so the test can type into it.
				var keyboard = (TouchScreenKeyboard)typeof(cProfeelController).GetField("m_Keyboard", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(profile);
				keyboard.text = "よろしく";
				// The keyboard closing is what makes the controller pick up the typed text.
				keyboard.active = false;

				// The graph reaching SWITCH_3 marks the end of the check and the save.
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "SWITCH_3"));
				Assert.Equal("よろしく", cGlobalData.userComment);
				// Slot 3 of the profile texts shows the comment.
				Assert.Equal("よろしく", texts[3].text);
				Assert.True(Sent(server, "/v1/ng_word", "よろしく"));
				Assert.True(Sent(server, "/v1/user_edit", "\"comment\":\"よろしく\""));
			}
		}

		// Manager list: the UnitList reply's managers become the box managers and the manager screen builds one
		// card per manager.
		[Fact]
		public void ManagerListBuildsACardPerManager()
		{
			using (var server = new LocalGameServer())
			{
				// Two managers and a cap of 20, which becomes cardmanager_max.
				server.Replies["/v1/unit_list"] = "{\"results\":{\"base_manager_count_max\":20,\"base_managers\":["
					+ "{\"id\":31,\"familyname\":\"一\",\"rare\":\"N\",\"kind\":\"a\"},{\"id\":32,\"familyname\":\"二\",\"rare\":\"R\",\"kind\":\"b\"}]}}";
				server.Boot<cSceneFriend>("Lobby");
				var managers = new GameObject("MyManager").AddComponent<cMyManagerController>();
				var grid = new GameObject("Grid");
				LocalGameServer.Set(managers, "m_PrfPlaymakerFSM", LocalGameServer.Graph(managers, "TRANSITION"));
				LocalGameServer.Set(managers, "managerParent", grid);
				LocalGameServer.Set(managers, "sortObj", new GameObject("Sort").AddComponent<cPelvetorNarabikae>().gameObject);
				// Three scrollbar slots, only the first filled.
				LocalGameServer.Set(managers, "scrollbarList", new[] { new GameObject("Scroll").AddComponent<ScrollRect>(), null, null });
				cGlobalData.boxManagerDataTbl.Clear();

				managers.UnitListConnectStart();
				// The list is loaded first; Init then builds cards from the box managers.
				Assert.True(LocalGameServer.Wait(() => cGlobalData.boxManagerDataTbl.Count == 2));
				managers.Init();

				// One card object is put under the grid per manager.
				Assert.Equal(2, grid.transform.childCount);
				Assert.Equal(32, cGlobalData.boxManagerDataTbl[1].id);
				Assert.Equal(20, cGlobalData.cardmanager_max);
			}
		}

		// Facilities: the Lobby's MachineList reply fills the equipment data; the facilities panel names the
		// machine bought, shows "---" for one still at the starting level, and fills the durability gauges (18 of 24:
		// red and yellow, blue only from 20).
		[Fact]
		public void FacilitiesPanelShowsTheMachinesFromTheServer()
		{
			using (var server = new LocalGameServer())
			{
				// One machine bought, at level 3, with 18 of 24 durability.
				server.Replies["/v1/machine_list"] = "{\"results\":{\"machines\":[{\"machine_id\":3,\"name\":\"投球マシン\",\"effect_type\":0,\"level\":3,\"hp\":18,\"max_hp\":24}]}}";
				server.Replies["/v1/uniform_get"] = "{}";
				server.Boot<cSceneFriend>("Lobby");
				var lobby = new GameObject("SceneLobby").AddComponent<cSceneLobby>();
				// Equipment data starts from its initial state before the reply fills it.
				cGlobalData.kizaiData.Init();

				lobby.OnMachineListConnect();
				// Level 3 at index 0 shows the reply has been applied.
				Assert.True(LocalGameServer.Wait(() => cGlobalData.kizaiData.GetKizaiLevel(0) == 3));
				var kizai = new GameObject("Kizai").AddComponent<cKizaiController>();
				var names = new Text[6];
				// Six facility slots, each with a name, a level image and three gauges.
				Image[] level = new Image[6], blue = new Image[6], yellow = new Image[6], red = new Image[6];
				for (int i = 0; i < 6; i++)
				{
					names[i] = new GameObject("Name" + i).AddComponent<Text>();
					level[i] = new GameObject("Lv" + i).AddComponent<Image>();
					blue[i] = new GameObject("B" + i).AddComponent<Image>();
					yellow[i] = new GameObject("Y" + i).AddComponent<Image>();
					red[i] = new GameObject("R" + i).AddComponent<Image>();
				}
				LocalGameServer.Set(kizai, "kizaiNameList", names);
				LocalGameServer.Set(kizai, "kizaiLvList", level);
				LocalGameServer.Set(kizai, "toshulevelSprTbl", new Sprite[5]);
				LocalGameServer.Set(kizai, "yashulevelSprTbl", new Sprite[5]);
				LocalGameServer.Set(kizai, "kizaiGaugeListB", blue);
				LocalGameServer.Set(kizai, "kizaiGaugeListY", yellow);
				LocalGameServer.Set(kizai, "kizaiGaugeListR", red);
				// Builds the panel from the equipment data filled above.
				kizai.OnInitForGamenaiMain();

				Assert.Equal("投球マシン", names[0].text);
				Assert.Equal("---", names[1].text);
				// 18 / 24 = 0.75 fills the red gauge and the yellow one alike.
				Assert.Equal(0.75f, red[0].fillAmount);
				Assert.Equal(0.75f, yellow[0].fillAmount);
				Assert.Equal(0f, blue[0].fillAmount);
			}
		}
	}
}
