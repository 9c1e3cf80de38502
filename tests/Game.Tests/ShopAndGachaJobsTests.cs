using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ShopAndGachaJobsTests
	{
		static string Player(int sotaiid, int lvunit)
		{
			return "{\"id\":" + (sotaiid - 600) + ",\"sotaiid\":" + sotaiid + ",\"familyname\":\"山田\",\"name\":\"太郎\",\"rare\":\"SR\",\"lvunit\":" + lvunit + ",\"lvskill\":1}";
		}

		// News: the list shows the New mark on an unread item; opening it asks the server to mark it read,
		// and the next list, now read, shows the item without the mark. A tapped "Gacha" banner sends the Lobby to its Gacha screen.
		[Fact]
		public void OpeningNewsMarksItRead()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/information_list"] = "{\"results\":{\"news\":[{\"id\":9,\"type\":2,\"title\":\"お知らせ\",\"url\":\"\",\"new_flag\":1,\"opened_flag\":0}]}}";
				server.Replies["/v1/information_open"] = "{\"results\":{}}";
				server.Replies["/v1/uniform_get"] = "{}";
				var lobby = LocalGameServer.Graph(server.Boot<cSceneLobby>("Lobby"), "GOTO");
				lobby.FsmVariables.Add(new HutongGames.PlayMaker.FsmInt { Name = "AllocationSwitcher" });
				var news = new GameObject("News").AddComponent<cNewsController>();
				var contents = new GameObject("Contents");
				var template = new GameObject("Item").AddComponent<cNewsListItem>();
				template.showButton = template.gameObject.AddComponent<Button>();
				template.newObj = new GameObject("New");
				template.newObj.transform.SetParent(template.transform, false);
				LocalGameServer.Set(news, "m_NewsListItem", template.gameObject);
				LocalGameServer.Set(news, "m_NewsListContents", contents);
				LocalGameServer.Set(news, "m_NewsListPanel", new GameObject("Panel").AddComponent<ScrollRect>());
				var fsm = LocalGameServer.Graph(news, "TRANSITION");

				news.OnConnectNewsList();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				var item = contents.transform.GetChild(0).GetComponent<cNewsListItem>();
				Assert.True(item.newObj.activeSelf);

				fsm.Fsm.Start("Run");
				server.Replies["/v1/information_list"] = server.Replies["/v1/information_list"].Replace("\"opened_flag\":0", "\"opened_flag\":1");
				item.showButton.onClick.Invoke();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				Assert.Contains(server.Requests, r => r.StartsWith("/v1/information_open ") && r.Contains("\"information_id\":9"));

				fsm.Fsm.Start("Run");
				news.OnConnectNewsList();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				Assert.Equal(1, contents.transform.childCount);
				Assert.False(contents.transform.GetChild(0).GetComponent<cNewsListItem>().newObj.activeSelf);

				news.OnClickBannar(LitJson.JsonMapper.ToObject<cServerConnectManager.cReceiveNewsList.cResultInfo.cBannarInfo>("{\"url\":\"Gacha\"}"));
				Assert.Equal("GOTO", lobby.ActiveStateName);
				Assert.Equal(2, lobby.FsmVariables.GetFsmInt("AllocationSwitcher").Value);
			}
		}

		static GameObject Plate(string name)
		{
			var plate = new GameObject(name).AddComponent<cShopPlate>();
			LocalGameServer.Set(plate, "restText", new GameObject("Rest").AddComponent<Text>());
			return plate.gameObject;
		}

		// Shop, items: after ShopInfo, UnitList and ItemList two of the plate's item are bought; ShopPurchase
		// is sent with the goods id and count, the plate's stock falls and the diamonds are spent.
		[Fact]
		public void BuyingAnItemSendsShopPurchaseAndSpendsDiamonds()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/shop_info"] = "{\"results\":{\"item_shopdata\":{\"itemlist\":[{\"shohin_id\":31,\"shohin_name\":\"バット\",\"id\":5,\"price\":10,\"count\":1,\"limit\":3,\"type\":1}]}}}";
				server.Replies["/v1/unit_list"] = "{\"results\":{\"base_count_max\":60}}";
				server.Replies["/v1/item_list"] = "{\"results\":{\"items\":[]}}";
				server.Replies["/v1/shop_purchase"] = "{\"results\":{}}";
				var list = new GameObject("Items");
				var shop = server.Boot<cSceneShopController>("Lobby", "itemOyaObj", list, "itemScrollItem", Plate("ItemPlate"),
					"itemCountPopupCtrl", new GameObject("Count").AddComponent<cPopupController>(),
					"itemKounyuPopupCtrl", new GameObject("Bought").AddComponent<cPopupController>());
				var fsm = LocalGameServer.Graph(shop, "SWITCH_1", "TRANSITION");
				cSystem.PrefMgr.UserData.Daiya = 100;

				shop.OnShopTopConnectStart();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "SWITCH_1"));
				Assert.Equal(60, cGlobalData.cardcharactor_max);
				shop.Init();
				shop.OnOpenItemShop();
				var plate = list.transform.GetChild(0).GetComponent<cShopPlate>();
				plate.OnButtonPush();
				shop.OnItemCount();
				shop.OnItemCountAddTouch();
				fsm.Fsm.Start("Run");
				shop.OnItemKounyuConnect();

				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				Assert.Contains(server.Requests, r => r.StartsWith("/v1/shop_purchase ") && r.Contains("\"shohin_id\":31") && r.Contains("\"num\":2"));
				Assert.Equal(1, plate.shopData.limit);
				shop.OnItemKounyuResult();
				Assert.Equal(80, cSystem.PrefMgr.UserData.Daiya);
			}
		}

		// Shop, diamonds: the order is reserved on the server, but billing answers unpaid, so no receipt is
		// kept, no ShopDiamondPurchase is sent, no diamonds are credited and a failure message opens.
		[Fact]
		public void UnpaidDiamondPurchaseCreditsNothing()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/shop_diamond_list"] = "{\"results\":{\"diamonds\":[{\"product_id\":\"daiya_100\",\"title\":\"100個\",\"cash_daiya\":100,\"free_daiya\":0,\"price\":120}],"
					+ "\"user_cash_daiya\":30,\"user_free_daiya\":20}}";
				server.Replies["/v1/shop_diamond_reserve"] = "{\"results\":{\"order_id\":\"order-1\"}}";
				server.Replies["/v1/shop_diamond_purchase"] = "{\"results\":{\"cash_daiya\":130,\"free_daiya\":20}}";
				var list = new GameObject("Diamonds");
				var shop = server.Boot<cSceneShopController>("Lobby", "daiyaOyaObj", list, "daiyaScrollItem", Plate("DaiyaPlate"),
					"m_GeneralPurposePopup", LocalGameServer.Popup());
				var fsm = LocalGameServer.Graph(shop, "SWITCH_1", "TRANSITION");

				shop.ConnectShopDiamondList();
				Assert.True(LocalGameServer.Wait(() => fsm.ActiveStateName == "TRANSITION"));
				Assert.Equal(50, cSystem.PrefMgr.UserData.Daiya);
				shop.OnOpenDaiyaShop();
				list.transform.GetChild(0).GetComponent<cShopPlate>().OnButtonPush();
				shop.OnDaiyaKounyuConnect();

				Assert.True(LocalGameServer.Wait(() => shop.CurrentPopupCount == 1));
				Assert.True(server.Received("/v1/shop_diamond_reserve"));
				Assert.False(server.Received("/v1/shop_diamond_purchase"));
				Assert.Null(cSystem.PrefMgr.ReceiptData.GetReceiptInfo("order-1"));
				Assert.Equal(50, cSystem.PrefMgr.UserData.Daiya);
				Assert.False(cSystem.PurchaseMgr.IsPurchase);
			}
		}

		// Boots the gacha screen: UnitList, then GachaInfo (one gacha, 30 diamonds a draw), then one draw whose reply is given.
		static cSceneGachaController Draw(LocalGameServer server, string drawn, out PlayMakerFSM fsm)
		{
			server.Replies["/v1/unit_list"] = "{\"results\":{\"base_ballplayers\":[" + Player(700, 2) + "]}}";
			server.Replies["/v1/gacha_info"] = "{\"results\":{\"diamond\":100,\"gacha_data\":[{\"id\":1,\"type\":2,\"use_daiya\":{\"one\":{\"gacha_menu_id\":11,\"count\":30}}}]}}";
			server.Replies["/v1/gacha_exec"] = "{\"results\":" + drawn + "}";
			server.Boot<cSceneLot>("Lobby");	// the Lobby scene's root, cut down
			var gacha = new GameObject("Gacha").AddComponent<cSceneGachaController>();
			var graph = LocalGameServer.Graph(gacha, "TRANSITION", "SWITCH_1", "SWITCH_2");
			gacha.OnInit();
			gacha.OnGachaInitConnectStart();
			Assert.True(LocalGameServer.Wait(() => graph.ActiveStateName == "TRANSITION"));
			Assert.Equal(100, cSystem.PrefMgr.UserData.Daiya);
			graph.Fsm.Start("Run");
			gacha.GachaExecConnectStart();
			Assert.True(LocalGameServer.Wait(() => graph.ActiveStateName == "SWITCH_1"));
			Assert.Contains(server.Requests, r => r.StartsWith("/v1/gacha_exec ") && r.Contains("\"gacha_menu_id\":11"));
			graph.Fsm.Start("Run");
			fsm = graph;
			return gacha;
		}

		// Gacha: a diamond draw gives a new player; the diamonds are spent, the player joins the card box and
		// the box is saved (SaveBoxSenshuData), so it is there again after a load.
		[Fact]
		public void GachaDrawAddsANewPlayerToTheSavedBox()
		{
			using (var server = new LocalGameServer())
			{
				PlayMakerFSM fsm;
				var gacha = Draw(server, "{\"gacha_ballplayers\":[" + Player(701, 0) + "],\"new_flags\":[701]}", out fsm);
				Assert.Equal(70, cSystem.PrefMgr.UserData.Daiya);

				gacha.OnCheckJidouGouseiSwitch();
				Assert.Equal("SWITCH_1", fsm.ActiveStateName);
				cGlobalData.boxCharDataTbl.Clear();
				cGlobalData.LoadUserData();
				Assert.Equal(new[] { 700, 701 }, cGlobalData.boxCharDataTbl.ConvertAll(p => p.sotaiid));
			}
		}

		// Gacha: a draw whose reply carries an empty manager list still goes on to the reveal.
		[Fact]
		public void GachaDrawWithAnEmptyManagerListReachesTheReveal()
		{
			using (var server = new LocalGameServer())
			{
				PlayMakerFSM fsm;
				Draw(server, "{\"gacha_ballplayers\":[" + Player(701, 0) + "],\"gacha_managers\":[]}", out fsm);
			}
		}

		// Gacha: short of diamonds, a draw opens the diamond-shortage popup; after it was opened twice, one tap
		// on its button sends the Lobby to the diamond shop once.
		[Fact]
		public void DiamondShortagePopupSendsTheLobbyToTheShopOncePerTap()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/unit_list"] = "{\"results\":{}}";
				server.Replies["/v1/gacha_info"] = "{\"results\":{\"diamond\":10,\"gacha_data\":[{\"id\":1,\"type\":2,\"use_daiya\":{\"one\":{\"gacha_menu_id\":11,\"count\":30}}}]}}";
				server.Replies["/v1/uniform_get"] = "{\"results\":{\"colordata\":[" + string.Join(",", System.Linq.Enumerable.Repeat("\"FFFFFF\"", 12)) + "]}}";
				server.Boot<cSceneFriend>("Friend");
				var lobby = new GameObject("SceneLobby").AddComponent<cSceneLobby>();
				var lobbyFsm = LocalGameServer.Graph(lobby, "SWITCH_4");
				lobbyFsm.Fsm.AddState("Again");
				lobbyFsm.Fsm.AddTransition("SWITCH_4", "SWITCH_4", "Again");
				Transform parent = lobby.transform;
				foreach (string name in new[] { "Constant", "Other", "GachaDaiyaErrorPopup", "Frame", "Inner", "DaiyaButton" })
				{
					var child = new GameObject(name).transform;
					child.SetParent(parent, false);
					parent = child;
				}
				lobby.transform.FindChild("Constant/Other/GachaDaiyaErrorPopup").gameObject.AddComponent<cPopupController>();
				new GameObject("GachaPopup").AddComponent<cPopupController>().transform.SetParent(lobby.transform.FindChild("Constant/Other"), false);
				var button = parent.gameObject.AddComponent<Button>();
				var gacha = new GameObject("Gacha").AddComponent<cSceneGachaController>();
				var graph = LocalGameServer.Graph(gacha, "TRANSITION", "SWITCH_5");
				gacha.OnInit();
				gacha.OnGachaInitConnectStart();
				Assert.True(LocalGameServer.Wait(() => graph.ActiveStateName == "TRANSITION"));

				for (int i = 0; i < 2; i++) { graph.Fsm.Start("Run"); gacha.CheckGachaOne(); Assert.Equal("SWITCH_5", graph.ActiveStateName); gacha.OnGachaCancel(); }
				button.onClick.Invoke();

				Assert.Equal("SWITCH_4", lobbyFsm.ActiveStateName);
			}
		}

		static Text[] Texts(int n)
		{
			var texts = new Text[n];
			for (int i = 0; i < n; i++) texts[i] = new GameObject("Text" + i).AddComponent<Text>();
			return texts;
		}

		// Auto-synthesis: a draw that repeats an owned player merges it; the gacha goes to the synthesis
		// screen, which shows the limit break on the owned card and, once its animation has run, returns to the gacha.
		[Fact]
		public void DuplicateFromGachaIsMergedAndShown()
		{
			using (var server = new LocalGameServer())
			{
				PlayMakerFSM graph;
				var gacha = Draw(server, "{\"jidou_ballplayers\":[" + Player(700, 3) + "]}", out graph);
				gacha.OnCheckJidouGouseiSwitch();
				Assert.Equal("SWITCH_2", graph.ActiveStateName);

				cScenePresent.m_ReceiveList = null;
				var go = new GameObject("Jidougousei");
				go.SetActive(false);
				var merge = go.AddComponent<cSceneJidougouseiController>();
				var unit = new GameObject("Unit").AddComponent<Text>();
				var name = new GameObject("Name").AddComponent<Text>();
				LocalGameServer.Set(merge, "textSenshuUnit", unit);
				LocalGameServer.Set(merge, "textSenshuName", name);
				LocalGameServer.Set(merge, "textSenshuSkill", Texts(2));
				LocalGameServer.Set(merge, "textSenshuPoint", Texts(6));
				LocalGameServer.Set(merge, "textSenshuAddPoint", Texts(6));
				go.SetActive(true);
				var fsm = LocalGameServer.Graph(merge, "GOTO", "SWITCH_2");

				merge.Init();
				merge.OnSetBackModeGacha();
				merge.OnAnimeStart();
				Assert.Equal("+3", unit.text);
				Assert.Equal("山田 太郎の能力が覚醒した！", name.text);
				Assert.True(EngineLoop.RunUntil(() => fsm.ActiveStateName == "GOTO", 200));
				fsm.Fsm.Start("Run");
				merge.OnAnimeEndCheck();
				Assert.Equal("SWITCH_2", fsm.ActiveStateName);
			}
		}

		// A KP recovery notice is reserved while KP is short and goes to the device when the app is paused;
		// with KP full it is cancelled. The result-screen banner ad is shown and hidden (i-mobile, the login's ad_no 1).
		[Fact]
		public void KpNoticeIsReservedAndCancelledAndTheBannerShowsAndHides()
		{
			EngineLoop.Reset();
			new GameObject("System").AddComponent<cSystem>();
			Assert.True(LocalGameServer.Wait(() => cSystem.PrefMgr.IsLoadedSaveData));
			AndroidJavaObject.CallLog.Clear();
			cPreferenceManager.cUserDataInfo user = cSystem.PrefMgr.UserData;
			cSystem.PrefMgr.SaveData.IsLocalNotifyByCureKp = true;
			user.MaxKp = 10;
			user.Kp = 5;

			user.UpdateCureKpNotifySetting();
			EngineLoop.ApplicationPause(true);
			Assert.Contains(AndroidJavaObject.CallLog, c => c.StartsWith("jp.co.soltanex.push.cLocalNotification.sendNotification(") && c.Contains("KP回復"));
			user.AddKp(5);
			Assert.Contains(AndroidJavaObject.CallLog, c => c.StartsWith("jp.co.soltanex.push.cLocalNotification.clearNotification("));

			cSystem.AdMgr.adType = (int)cAdManager.eAdSDKType.iMobile;
			cSystem.AdMgr.Show();
			int view = cSystem.AdMgr.AdViewId;
			Assert.True(IMobileSdkAdsUnityPlugin.Visible[view]);
			cSystem.AdMgr.Hide();
			Assert.False(IMobileSdkAdsUnityPlugin.Visible[view]);
		}

		// ADV script: a script's message is typed into the window, then its choice is shown; taking the
		// second choice jumps to that choice's label, 500 commands on, whose message follows, and the other branch is never shown.
		[Fact]
		public void AdvScriptShowsTextAndFollowsTheChoiceTaken()
		{
			EngineLoop.Reset();
			new GameObject("System").AddComponent<cSystem>();
			var go = new GameObject("Adv");
			go.SetActive(false);
			var player = go.AddComponent<cAdvScriptPlayer>();
			var window = new GameObject("Window").AddComponent<Text>();
			LocalGameServer.Set(player, "windowText", window);
			LocalGameServer.Set(player, "m_SentakusiShadowObj", new GameObject("Shadow"));
			var buttons = new Button[4];
			for (int i = 1; i <= 4; i++)
			{
				buttons[i - 1] = new GameObject("Choice" + i).AddComponent<Button>();
				buttons[i - 1].gameObject.SetActive(false);
				LocalGameServer.Set(player, "m_SentakusiObj" + i, buttons[i - 1].gameObject);
				LocalGameServer.Set(player, "m_SentakusiText" + i, new GameObject("ChoiceText" + i).AddComponent<Text>());
			}
			go.SetActive(true);
			var script = (cAdvScriptData)typeof(cAdvScriptPlayer).GetField("scriptData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);
			script.SetScriptData("[練習するか？;]\r\nsel\r\nする yes\r\nしない no\r\nselend\r\n*yes\r\n[よし！;]\r\nend\r\n" + string.Concat(System.Linq.Enumerable.Repeat("end\r\n", 500)) + "*no\r\n[また今度。;]\r\nend\r\n");

			player.NextMessageOrEnd();
			Assert.True(EngineLoop.RunUntil(() => buttons[1].gameObject.activeSelf, 300));
			Assert.Equal("練習するか？", window.text);
			buttons[1].onClick.Invoke();
			Assert.True(EngineLoop.RunUntil(() => window.text.Contains("また今度。"), 300));
			Assert.DoesNotContain("よし！", window.text);
		}

		// ADV script, a practice match chosen by the script: the server lists five opponents; the four of highest rank are
		// offered, highest first.
		[Fact]
		public void AdvPracticeMatchOffersTheFourHighestOpponents()
		{
			using (var server = new LocalGameServer())
			{
				server.Replies["/v1/club_practicegame_elect"] = "{\"results\":{\"opponentdatas\":[{\"school_id\":1,\"name\":\"一高\",\"rank\":1},"
					+ "{\"school_id\":5,\"name\":\"五高\",\"rank\":5},{\"school_id\":2,\"name\":\"二高\",\"rank\":2},{\"school_id\":4,\"name\":\"四高\",\"rank\":4},{\"school_id\":3,\"name\":\"三高\",\"rank\":3}]}}";
				server.Boot<cSceneMaintenance>("Maintenance");
				var go = new GameObject("Adv");
				go.SetActive(false);
				var player = go.AddComponent<cAdvScriptPlayer>();
				LocalGameServer.Set(player, "windowText", new GameObject("Window").AddComponent<Text>());
				LocalGameServer.Set(player, "m_SentakusiShadowObj", new GameObject("Shadow"));
				var texts = new Text[4];
				for (int i = 1; i <= 4; i++)
				{
					LocalGameServer.Set(player, "m_SentakusiObj" + i, new GameObject("Choice" + i).AddComponent<Button>().gameObject);
					LocalGameServer.Set(player, "m_SentakusiText" + i, texts[i - 1] = new GameObject("ChoiceText" + i).AddComponent<Text>());
				}
				go.SetActive(true);
				var script = (cAdvScriptData)typeof(cAdvScriptPlayer).GetField("scriptData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);
				script.SetScriptData("aitekouselect\r\nend\r\n");

				player.NextMessageOrEnd();
				Assert.True(LocalGameServer.Wait(() => texts[3].text != ""));
				Assert.Equal(new[] { "五高", "四高", "三高", "二高" }, System.Array.ConvertAll(texts, t => t.text));
			}
		}
	}
}
