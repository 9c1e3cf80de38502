/*
 * Implements the script commands that branch an event script by game state, each choosing a label
 * and handing it to JumpToStep, which passes it to scriptData. Several command groups share
 * counters on the player and must run in order: KizaiBreak, then KizaiBreakItiran and
 * KizaiBreakItiranLoop in pairs; SetEventNyubu before the introduction and roster steps;
 * SetRandomJump once per candidate before RunRandomJump. Server requests are queued on
 * connectData, with connectPlayNow and sometimes connectWait set for code elsewhere to run them.
 * InitEvent resets this shared state between events, and SetEnd closes a script.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class cAdvScriptPlayer : cMonoBehaviourEx
{
	/// <summary>勝利条件結果ジャンプ.</summary>
	public void JumpToResultStep(cCommandData command_data)
	{
		if (command_data == null) return;
		Debug.Log("JumpToResultStep");
		string target1 = command_data.GetValue();
		string target2 = command_data.GetValue2();
		string target3 = command_data.GetValue3();

		// With "none" the fixed labels resultw, resultl and resultd are used; otherwise the three
		// values give the win, loss and draw labels. Any eventSiaiResult other than 1, 2 or 3
		// takes the loss branch.
		if (target1 == "none")
		{
			if (eventSiaiResult == 1)
			{
				JumpToStep("resultw");
			}
			else if (eventSiaiResult == 2)
			{
				JumpToStep("resultl");
			}
			else if (eventSiaiResult == 3)
			{
				JumpToStep("resultd");
			}
			else
			{
				JumpToStep("resultl");
			}
		}
		else
		{
			if (eventSiaiResult == 1)
			{
				JumpToStep(target1);
			}
			else if (eventSiaiResult == 2)
			{
				JumpToStep(target2);
			}
			else if (eventSiaiResult == 3)
			{
				JumpToStep(target3);
			}
			else
			{
				JumpToStep(target2);
			}
		}
	}
	/// <summary>訓練回数条件ジャンプ.</summary>
	public void JumpToKikanStep(cCommandData command_data)
	{
		if (command_data == null) return;
		string kikan_str = command_data.GetValue();
		string kaisu_str = command_data.GetValue2();
		char[] split = { '_' };
		// Both values use the form "period_count", e.g. "8_2". With fewer than two parts the
		// numbers stay 0, so the start check fails and nothing jumps.
		string[] arrKikan = kikan_str.Split(split, StringSplitOptions.RemoveEmptyEntries);
		string[] arrKaisu = kaisu_str.Split(split, StringSplitOptions.RemoveEmptyEntries);
		int kikan = 0;
		int kaisu = 0;

		if (arrKikan != null && arrKikan.Length >= 2)
		{
			try {
				bool ret = int.TryParse(arrKikan[0], out kikan);
				if (!ret)
				{
					kikan = 0;
				}
				ret = int.TryParse(arrKikan[1], out kaisu);
				if (!ret)
				{
					kaisu = 0;
				}
			}catch{			
			}
		}

		// Periods 1 to 3 are moved to 13 to 15 so they order after 12; for example 2 becomes 14
		// and so counts as later than 11.
		if (kikan > 0 && kikan <= 3) kikan += 12;

		int eventKikan = eventMonth;
		int eventKaisu = eventWeek;
		if (eventKikan > 0 && eventKikan <= 3) eventKikan += 12;
		
		bool kikan_result = false;
		// The start passes when its period is before the current one, or in the same period when
		// its count is at most the current week.
		if (kikan > 0)
		{
			if (kikan < eventKikan)
			{
				kikan_result = true;	
			}
			else if (kikan == eventKikan && kaisu > 0 && kaisu <= eventKaisu)
			{
				kikan_result = true;	
			}
		}
		
		int limit_kikan = 0;
		int limit_kaisu = 0;
		
		if (arrKaisu != null && arrKaisu.Length >= 2)
		{
			try {
				bool ret = int.TryParse(arrKaisu[0], out limit_kikan);
				if (!ret)
				{
					limit_kikan = 0;
				}
				ret = int.TryParse(arrKaisu[1], out limit_kaisu);
				if (!ret)
				{
					limit_kaisu = 0;
				}
			}catch{			
			}
		}

		if (limit_kikan > 0 && limit_kikan <= 3) limit_kikan += 12;

		bool limit_kikan_result = false;
		// The limit passes when its period is after the current one, or in the same period when
		// its count is at least the current week.
		if (limit_kikan > 0)
		{
			if (limit_kikan > eventKikan)
			{
				limit_kikan_result = true;
			}
			else if (limit_kikan == eventKikan && limit_kaisu > 0 && limit_kaisu >= eventKaisu)
			{
				limit_kikan_result = true;
			}
		}

		// Jumps only inside the window. Example: value "8_2", value2 "2_1", month 9, week 1: 8 < 9
		// passes, 2 becomes 14 > 9 passes, so the script jumps to the command's jump label.
		if (kikan_result)
		{
			if (limit_kikan_result)
			{
				string target = command_data.GetJump();
				JumpToStep(target);
			}
		}
	}
	/// <summary>購入IF.</summary>
	public void JumpToKounyuStep()
	{
		// Compares the held money with kizaiNedan only; the trade-in value kizaiOldNedan that
		// GetKizaibuy adds back is not counted here.
		if (cSystem.PrefMgr.UserData.Money >= kizaiNedan)
		{
			JumpToStep("konyuok");
		}
		else
		{
			Debug.Log("JumpToKounyuStep money:" + cSystem.PrefMgr.UserData.Money + " kizaiNedan:" + kizaiNedan);
			JumpToStep("konyung");
		}
	}
	/// <summary>下取りIF.</summary>
	public void JumpToShitadoriStep()
	{
		if (kizaiOldNedan > 0)
		{
			JumpToStep("sitadoriari");
		}
		else
		{
			JumpToStep("sitadorinasi");
		}
	}
	/// <summary>金額更新.</summary>
	public void GetKizaibuy()
	{
		// Applies the purchase as two changes: the price is subtracted and the trade-in value is
		// added.
		cSystem.PrefMgr.UserData.AddMoney(kizaiNedan * -1);
		cSystem.PrefMgr.UserData.AddMoney(kizaiOldNedan);
		if (pSceneLobby != null)
		{
			pSceneLobby.pHeaderUi.UpdateMoneyText();
		}

		int add_kizai_id = cGlobalData.kizaiData.GetKizaiId(eventkizaiType);
		cAdvScriptPlayer.cEventConnectData connect = new cAdvScriptPlayer.cEventConnectData();
		connect.SetConnectType((int)cServerConnectManager.eConnectType.MachineBuy);
		// The id sent is the type's base id shifted by the level gained, e.g. base 100, old level
		// 2, new level 5 sends 103.
		connect.SetData(0, add_kizai_id + eventkizaiNewLevel - eventkizaiOldLevel);
		connectData.AddData(connect);
		connectPlayNow = true;
		
		if (pPopupCtr != null)
		{
			// Icon index is the level offset plus five per type, but types 3 and 4 use offsets 20
			// and 15. Example: type 1 at level offset 2 gives 7; type 3 at offset 2 gives 22. Any
			// result outside 0 to 29 falls back to 0.
			int xnum = eventkizaiNewLevel - cKizaiData.KIZAI_LEVEL_START + (eventkizaiType * 5);
			if (eventkizaiType == 3)
			{
				xnum = eventkizaiNewLevel - cKizaiData.KIZAI_LEVEL_START + 20;
			}
			else if (eventkizaiType == 4)
			{
				xnum = eventkizaiNewLevel - cKizaiData.KIZAI_LEVEL_START + 15;
			}
			if (xnum < 0 || xnum > 29) xnum = 0;
			pPopupCtr.SetIconItem(kizaiIconSprTbl[xnum]);
			int plateIndex = eventkizaiNewLevel - cKizaiData.KIZAI_LEVEL_START;
			if (plateIndex < 0 || plateIndex > cKizaiData.KIZAI_LEVEL_MAX) plateIndex = 0;
			if (pFChanger != null)
			{
				pPopupCtr.SetIconPlate(pFChanger.GetRarePlate(plateIndex));
			}
			Debug.Log("kizaibuy eventkizaiNewLevel:" + eventkizaiNewLevel + " plateIndex:" + plateIndex);
			string targetName = cKizaiData.GetKizaiNameMaster(eventkizaiType, eventkizaiNewLevel);
			pPopupCtr.SetIconName(targetName);
			pPopupCtr.OnSetKizaiType();
			iconPopupOpenFlg = 2;
		}
		// -1 marks that no equipment purchase is pending once it has been applied.
		eventkizaiType = -1;
	}
	/// <summary>壊れる器材の情報をリストに格納.</summary>
	public void KizaiBreak()
	{
		if (kizaiLostList == null)
		{
			kizaiLostList = new List<int>();
		}
		kizaiLostList.Clear();
		eventkizaiType = 0;
		eventkizaiCnt = 0;
		eventkizaiMax = 0;

		cGlobalData.AddDebugStr("KizaiBreak cGlobalData.lostKizaiStr:" + cGlobalData.lostKizaiStr);

		// Parses a comma list of ids, dropping non-numeric and negative entries; "3,x,-1,5" yields
		// [3, 5].
		string[] arrTmpStar = cGlobalData.lostKizaiStr.Split(',');

		if (arrTmpStar != null)
		{
			for (int i =0;i< arrTmpStar.Length; i++)
			{
				int xtmp = -1;
				bool ret = int.TryParse(arrTmpStar[i], out xtmp);
				if (!ret)
				{
					xtmp = -1;
				}
				if (xtmp >= 0)
				{
					kizaiLostList.Add(xtmp);
					cGlobalData.AddDebugStr("kizaiLostList.Add(" + xtmp + ")");
				}
			}
		}
		
		// Only the first six entries are shown one by one, but the list keeps every id and
		// KizaiBreakItiranLoop resets them all.
		eventkizaiMax = kizaiLostList.Count;
		if (eventkizaiMax > 6)
		{
			eventkizaiMax = 6;
		}
	}
	/// <summary>リストから種類・名前・値段取得.</summary>
	public void KizaiBreakItiran()
	{
		// Reads the entry at the current counter; an id missing from the database clears the name
		// and price but leaves eventkizaiType as it was.
		if (eventkizaiMax > eventkizaiCnt)
		{
			int id = kizaiLostList[eventkizaiCnt];
			cServerConnectManager.cMasterMachineInfo data = cSystem.DatabaseMgr.GetMachine(id);
			if (data != null)
			{
				eventkizaiType = (int)data.effect_type;
				kizaiName = data.name;
				kizaiNedan = data.price;
			}
			else
			{
				kizaiName = string.Empty;
				kizaiNedan = 0;
			}
		}
	}
	/// <summary>器材破壊ループ.</summary>
	public void KizaiBreakItiranLoop()
	{
		// Advances to the next entry and loops back to "itiran" until the capped count is reached;
		// at the end every listed equipment is reset to its initial level and the stored lost
		// string is cleared, so the breakage is not handled twice.
		eventkizaiCnt++;
		Debug.Log("KizaiBreakItiranLoop eventkizaiMax:" + eventkizaiMax + " eventkizaiCnt:" + eventkizaiCnt);
		if (eventkizaiMax <= eventkizaiCnt)
		{
			for (int i = 0;i< kizaiLostList.Count; i++)
			{
				int index = kizaiLostList[i];
				cGlobalData.kizaiData.InitKizaiLevel(index);
			}
			cGlobalData.lostKizaiStr = string.Empty;
		}
		else
		{
			JumpToStep("itiran");
		}
	}
	/// <summary>マスターから出場選手データ取得.</summary>
	public void JumpToShutujoStep()
	{
		cAdvScriptPlayer.cEventConnectData connect_data = new cAdvScriptPlayer.cEventConnectData();
		connect_data.SetConnectType((int)cServerConnectManager.eConnectType.ClubSenbatuGet);
		connect_data.SetData(0, 1);
		connectData.AddData(connect_data);
		connectPlayNow = true;
		// connectWait is set so the script pauses until the queued request has been handled.
		connectWait = true;
	}
	/// <summary>ドラフトの分岐時に使う.</summary>
	public void JumpToDraftStep(cCommandData command_data)
	{
		string value = command_data.GetValue();
		string target = command_data.GetJump();
		// The command value is compared as text with draftNum written in decimal, so "2" matches
		// two drafted players.
		string drfatNum = string.Empty + draftNum;
		if (value.Equals(drfatNum))
		{
			JumpToStep(target);
		}
	}
	/// <summary>ドラフトの結果を表示.</summary>
	public void DispDraftResult()
	{
		cCommandData command_data = new cCommandData();
		command_data.SetCmd("tab");
		command_data.SetValue(string.Empty);
		// An empty "tab" command clears the name plate before the result message.
		SetNafuda(command_data);
		cCommandData command_data2 = new cCommandData();
		command_data2.SetCmd("msg");
		command_data2.SetMsgType("stop_clr");
		string draftStr = string.Empty;
		int num = 0;
		// With four or more names the line breaks after the third name, otherwise after the
		// second, and "、" separates the rest. Five names give "A、B、C\nD、E"; three give "A、B\nC".
		for (num = 0; num < draftNum; num++)
		{
			draftStr += GetSpecialName("ドラフト選手名" + (num + 1));
			if (draftNum >= 4)
			{
				if (num == 2)
				{
					draftStr += "\n";
				}
				else if (draftNum != (num + 1))
				{
					draftStr += "、";
				}
			}
			else if(num == 1)
			{
				draftStr += "\n";
			}
			else if (draftNum != (num + 1))
			{
				draftStr += "、";
			}
		}
		draftStr += "の\n" + "プロ入りが決定しました。";
		// The current color is saved and flagged as changed before switching to red, so the status
		// message color can be restored later.
		statusMsgOldColor = fontColorName;
		statusMsgIsColorChanged = true;
		SetFontColor("red");
		command_data2.SetValue(draftStr);
		SetText(command_data2);
	}
	/// <summary>マスター相性相手データ取得.</summary>
	public void AitekouSelect()
	{
		cAdvScriptPlayer.cEventConnectData connect_data = new cAdvScriptPlayer.cEventConnectData();
		connect_data.SetConnectType((int)cServerConnectManager.eConnectType.ClubPracticegameElect);
		connect_data.SetData(0, 1);
		connectData.AddData(connect_data);
		connectPlayNow = true;
		connectWait = true;
	}
	/// <summary>二年生からキャラ選択する.</summary>
	public void CaptainSelect()
	{
		if (eventSelectCharactorDataList == null)
		{
			eventSelectCharactorDataList = new List<cCharactorData.Parameta>();
		}
		eventSelectCharactorDataList.Clear();
		cGlobalData.managerEventId = 0;
		if (cGlobalData.manager_data != null)
		{
			// Picks the first manager with year 2, falling back to index 0 when none matches.
			cGlobalData.managerEventId = cGlobalData.manager_data.FindIndex(x => x.year == 2);
			if (cGlobalData.managerEventId == -1)
			{
				cGlobalData.managerEventId = 0;
			}
			managerData = cGlobalData.manager_data[cGlobalData.managerEventId];
		}
		List<int> senshuList = new List<int>();
		senshuList.Clear();
		List<int> cpuSenshuList = new List<int>();
		cpuSenshuList.Clear();
		int checkYear = -1;
		int checkTeamId = -1;
		// Second-year members of team 0 are split into player-controlled and NPC lists by their
		// npc flag.
		for (int i = 0; i < cGlobalData.teamdata[0].teammember.Count; i++)
		{
			int position = (int)cGlobalData.teamdata[0].teammember[i].mainposition;
			int year = cGlobalData.teamdata[0].teammember[i].year;
			if (year == 2)
			{
				if (cGlobalData.teamdata[0].teammember[i].npc)
				{
					cpuSenshuList.Add(i);
				}
				else
				{
					senshuList.Add(i);
				}
			}
		}
		int listnum = senshuList.Count;
		// When any player-controlled second-year exists, the selection UI opens with their ids and
		// skipping is turned off so the player has to choose.
		if (listnum > 0)
		{
			for (int i =0;i< listnum;i++)
			{
				eventSelectCharactorDataList.Add(cGlobalData.teamdata[0].teammember[senshuList[i]]);
			}
			senshuList.Clear();
			if (sentakuCtr != null)
			{
				int checklist_num = eventSelectCharactorDataList.Count;
				sentakuCtr.Init();
				checkYear = -1;
				for (int i = 0; i < checklist_num; i++)
				{
					if (checkYear < 0)
					{
						checkYear = eventSelectCharactorDataList[i].year;
					}
					else if(checkYear != eventSelectCharactorDataList[i].year)
					{
						eventSelectCharactorDataList.RemoveAt(i);
						checklist_num--;
						cGlobalData.AddDebugStr("ERROR checkYear:" + checkYear + " nowYear:" + eventSelectCharactorDataList[i].year);
					}
				}
				checklist_num = eventSelectCharactorDataList.Count;
				for (int i = 0; i < checklist_num; i++)
				{
					sentakuCtr.AddSenshuId(eventSelectCharactorDataList[i].id);
				}
				if (checklist_num > 0)
				{
					sentakuCtr.OnOpenCaptain();
					senshuSelectFlg = true;
					senshuSelectType = SENSHU_SENTAKUTYPE_CAPTAIN;
				}
			}
			skipFlg = false;
			skipWait = 0;
		}
		else
		{
			listnum = cpuSenshuList.Count;
			if (listnum > 0)
			{
				// With only NPC second-years, one is chosen at random as captain; the index is
				// clamped into the list bounds before use, and the entry request is queued.
				int randomKeeper = cSystem.GetRandom(0, (listnum - 1));
				if (randomKeeper < 0)
				{
					randomKeeper = 0;
				}
				else if (randomKeeper >= cpuSenshuList.Count)
				{
					randomKeeper = cpuSenshuList.Count - 1;
				}
				senshuData = cGlobalData.teamdata[0].teammember[cpuSenshuList[randomKeeper]];
				cGlobalData.teamdata[0].captainId = senshuData.id;
				cAdvScriptPlayer.cEventConnectData connect = new cAdvScriptPlayer.cEventConnectData();
				connect.SetConnectType((int)cServerConnectManager.eConnectType.CaptainEntry);
				connect.SetData(0, senshuData.id);
				connectData.AddData(connect);
			}
		}
	}
	/// <summary>大会回数結果で使う.</summary>
	public void JumpToTaikaiResultStep()
	{
		// Values of 0 or less are treated as 1. Labels come from the range and the last digit: 3
		// gives natu3, 12 gives aki2, 10 gives natu0. Values above 30 jump nowhere.
		if (eventTaikaiResult <= 0) eventTaikaiResult = 1;
		if (eventTaikaiResult <= 10)
		{
			JumpToStep("natu" + (eventTaikaiResult % 10));
		}
		else if(eventTaikaiResult <= 20)
		{
			JumpToStep("aki" + (eventTaikaiResult % 10));
		}
		else if(eventTaikaiResult <= 30)
		{
			JumpToStep("haru" + (eventTaikaiResult % 10));
		}
	}
	/// <summary>優勝した時の条件ジャンプ.</summary>
	public void JumpToYushouStep(cCommandData command_data)
	{
		string taikai_type = command_data.GetValue();
		// Order of checks: first overall win gives yushoua; no unchained wins in the other
		// tournament gives yushoub; a chain of two or more in this one gives yushouc; otherwise
		// yushoud.
		if (taikai_type == "natu")
		{
			if (cGlobalData.victoryNatuCnt + cGlobalData.victoryHaruCnt == 1)
			{
				eventVictoryType = 0;
			}
			else if (cGlobalData.victoryNoChainHaruCnt == 0)
			{
				eventVictoryType = 1;
			}
			else if (cGlobalData.victoryChainNatuCnt >= 2)
			{
				eventVictoryType = 2;
			}
			else
			{
				eventVictoryType = 3;
			}
		}
		if (taikai_type == "haru")
		{
			if (cGlobalData.victoryNatuCnt + cGlobalData.victoryHaruCnt == 1)
			{
				eventVictoryType = 0;
			}
			else if (cGlobalData.victoryNoChainNatuCnt == 0)
			{
				eventVictoryType = 1;
			}
			else if (cGlobalData.victoryChainHaruCnt >= 2)
			{
				eventVictoryType = 2;
			}
			else
			{
				eventVictoryType = 3;
			}
		}
		// A value other than "natu" or "haru" leaves eventVictoryType unchanged, so the jump
		// follows whatever value it held before.
		if (eventVictoryType == 0) JumpToStep("yushoua");
		if (eventVictoryType == 1) JumpToStep("yushoub");
		if (eventVictoryType == 2) JumpToStep("yushouc");
		if (eventVictoryType == 3) JumpToStep("yushoud");
	}
	/// <summary>紹介用の入部した野手・投手をリストに入れる.</summary>
	public void SetEventNyubu()
	{
		// Counts first-year non-NPC members first, then copies them only when some exist, and
		// resets both introduction counters.
		nyubuNum = 0;
		if (nyubuCharactorDataList == null)
		{
			nyubuCharactorDataList = new List<cCharactorData.Parameta>();
		}
		for	(int i = 0; i < cGlobalData.teamdata[0].teammember.Count; i++)
		{
			if (cGlobalData.teamdata[0].teammember[i].year == 1 && !cGlobalData.teamdata[0].teammember[i].npc)
			{
				nyubuNum++;
			}
		}
		nyubuCharactorDataList.Clear();
		if (nyubuNum != 0)
		{
			for	(int i = 0; i < cGlobalData.teamdata[0].teammember.Count; i++)
			{
				if (cGlobalData.teamdata[0].teammember[i].year == 1 && !cGlobalData.teamdata[0].teammember[i].npc)
				{
					nyubuCharactorDataList.Add(cGlobalData.teamdata[0].teammember[i]);
				}
			}
			nyubuNum = nyubuCharactorDataList.Count;
		}
		shoukaiCnt = 0;
		shoukaiItiranCnt = 0;
	}
	public void JumpToNyubuStep()
	{
		// Introduces the first newcomer via "shoukai", or jumps to "shoukainasi" when nobody
		// joined.
		if (nyubuNum == 0)
		{
			JumpToStep("shoukainasi");
		}
		else
		{
			senshuData = nyubuCharactorDataList[shoukaiCnt];
			JumpToStep("shoukai");
		}
	}
	public void JumpToShoukaiLoopStep()
	{
		shoukaiCnt++;
		// When every newcomer has been introduced no jump is made, so the script continues past
		// the loop.
		if (nyubuNum == shoukaiCnt)
		{
			Debug.Log("JumpToShoukaiLoopStep 全員紹介");
		}
		else
		{
			Debug.Log("JumpToShoukaiLoopStep nyubuNum:" + nyubuNum + " shoukaiCnt:" + shoukaiCnt + " nyubulistMax:" + nyubuCharactorDataList.Count);
			if (shoukaiCnt < nyubuCharactorDataList.Count)
			{
				senshuData = nyubuCharactorDataList[shoukaiCnt];
				JumpToStep("shoukai");
			}
		}
	}
	/// <summary>入部・一人ずつ表示.</summary>
	public void NyubuItiran()
	{
		// The name plate is cleared only before the first name.
		if(shoukaiItiranCnt == 0)
		{
			cCommandData command_data = new cCommandData();
			command_data.SetCmd("tab");
			command_data.SetValue(string.Empty);
			SetNafuda(command_data);
		}
		if (nyubuNum > shoukaiItiranCnt)
		{
			if(shoukaiItiranCnt < nyubuCharactorDataList.Count)
			{
				senshuData = nyubuCharactorDataList[shoukaiItiranCnt];
			}
			cCommandData command_data = new cCommandData();
			command_data.SetCmd("msg");
			// A name ends its message with "stop_clr" at every third name or the last one,
			// otherwise with "ret". Four names give ret, ret, stop_clr, stop_clr.
			if (shoukaiItiranCnt % 3 == 2 || nyubuNum - 1 == shoukaiItiranCnt)
			{
				command_data.SetMsgType("stop_clr");
			}
			else
			{
				command_data.SetMsgType("ret");
			}
			command_data.SetValue(string.Empty + senshuData.GetFullName());
			SetText(command_data);
			// Clearing nextScenarioFlg stops the script from moving on by itself while the name is
			// on screen.
			nextScenarioFlg = false;
		}
	}
	/// <summary>入部・一人ずつ表示終了.</summary>
	public void NyubuItiranLoop()
	{
		shoukaiItiranCnt++;
		Debug.Log("NyubuItiranLoop nyubuNum:" + nyubuNum + " shoukaiItiranCnt:" + shoukaiItiranCnt);
		if (nyubuNum > shoukaiItiranCnt)
		{
			JumpToStep("itiran");
		}
	}
	/// <summary>怪我した選手を１人ずつ進めながら情報を取得.</summary>
	public void KegaItiran()
	{
		if(kegaItiranCnt == 0)
		{
			cCommandData command_data = new cCommandData();
			command_data.SetCmd("tab");
			command_data.SetValue(string.Empty);
			SetNafuda(command_data);
		}
		if (kegaNum > kegaItiranCnt)
		{
			senshuData = kegaCharactorDataList[kegaItiranCnt];
			kegaName = senshuData.familyname;
			// The stored injury weeks are shown reduced by one, so 3 weeks displays as 2.
			kegaWeek = (int)senshuData.injuryweek - 1;
			kegaKantiName = senshuData.familyname;
		}
	}
	/// <summary>怪我した選手をループさせる.</summary>
	public void KegaItiranLoop()
	{
		kegaItiranCnt++;
		Debug.Log("KegaItiranLoop kegaNum:" + kegaNum + " kegaItiranCnt:" + kegaItiranCnt);
		if (kegaNum > kegaItiranCnt)
		{
			JumpToStep("itiran");
		}
	}
	/// <summary>ランクUP時のジャンプ.</summary>
	public void JumpToRankupStep()
	{
		cAdvScriptPlayer.cEventConnectData gacha_convert = new cAdvScriptPlayer.cEventConnectData();
		gacha_convert.SetConnectType((int)cServerConnectManager.eConnectType.ClubSchoolrankUpdate);
		connectData.AddData(gacha_convert);
		connectPlayNow = true;
		// The school rank update is queued without connectWait, so the script goes on while it is
		// handled.
		connectWait = false;

		int nowRank = cSystem.PrefMgr.UserData.Rank;
		int nextRank = cSystem.PrefMgr.UserData.GetRankPointToRank();

		// From rank 0 the next rank is limited to 1 or 2, so a first promotion never skips past 2.
		if(nowRank == 0)
		{
			if (nextRank >= 2)
			{
				nextRank = 2;
			}
			else
			{
				nextRank = 1;
			}
		}
		
		// An unchanged rank of 4 takes rankequal2; any other unchanged rank takes rankequal1.
		if (nowRank == nextRank)
		{
			if (nextRank == 4)
			{
				JumpToStep("rankequal2");
			}
			else
			{
				JumpToStep("rankequal1");
			}
		}
		else
		{
			if (nowRank < nextRank)
			{
				// Labels do not follow the rank number: reaching 1 gives rankup2, reaching 2 gives
				// rankup3 from rank 0 and rankup1 otherwise, 3 gives rankup4, 4 gives rankup5.
				switch (nextRank)
				{
				case 1:
					JumpToStep("rankup2");
					break;
				case 2:
					if (nowRank == 0)
					{
						JumpToStep("rankup3");	
					}
					else
					{
						JumpToStep("rankup1");
					}
					break;
				case 3:
					JumpToStep("rankup4");
					break;
				case 4:
					// Marks the first arrival at rank 4 so JumpToMeimonCntStep can play meimon0
					// once.
					if (cGlobalData.meimonFirstFlg == 0)
					{
						cGlobalData.meimonFirstFlg = 1;
					}
					JumpToStep("rankup5");
					break;
				default:
					break;
				}
			}
			else if (nowRank > nextRank)
			{
				// Only drops to ranks 3, 2 and 1 have labels; any other lower rank makes no jump.
				switch (nextRank)
				{
				case 3:
					JumpToStep("rankdown1");	
					break;
				case 2:
					JumpToStep("rankdown2");	
					break;
				case 1:	
					JumpToStep("rankdown3");	
					break;
				default:
					break;
				}
			}
		}
	}
	/// <summary>名門チェック.</summary>
	public void JumpToMeimonCntStep()
	{
		// Moves the flag from 1 to 2, so meimon0 plays only once and every later check goes to
		// meimon1.
		if (cGlobalData.meimonFirstFlg == 1)
		{
			cGlobalData.meimonFirstFlg = 2;
			JumpToStep("meimon0");
		}
		else
		{
			JumpToStep("meimon1");
		}
	}
	/// <summary>好感度を設定.</summary>
	public void SetMef(cCommandData command_dat)
	{
		string gokanStr = command_dat.GetValue();
		int gokan = 0;
		// Non-numeric input is treated as 0.
		bool ret = int.TryParse(gokanStr, out gokan);
		if (!ret)
		{
			gokan = 0;
		}
		cGlobalData.manager_data[0].SetManagerEventFlg(gokan);
		Debug.Log("<color=#ffff00>SetMef"+ gokan +"</color>");
		// Only values 1 and 2 show a red message with the manager's name; the flag is stored and
		// sent to the server for every value.
		if (gokan > 0 && gokan <= 2)
		{
			string str = string.Empty;
			if (gokan == 1)
			{
				str = cGlobalData.manager_data[0].GetFullName() + "の好感度が少し上がった。";
			}
			else if (gokan == 2)
			{
				str = cGlobalData.manager_data[0].GetFullName() + "の好感度がかなり上がった。";
			}
			cCommandData command_data = new cCommandData();
			command_data.SetCmd("tab");
			command_data.SetValue(string.Empty);
			SetNafuda(command_data);
			cCommandData command_data2 = new cCommandData();
			command_data2.SetCmd("msg");
			command_data2.SetMsgType("stop_clr");
			SetFontColor("red");
			command_data2.SetValue(str);
			SetText(command_data2);
			nextScenarioFlg = false;
		}

		cAdvScriptPlayer.cEventConnectData connect = new cAdvScriptPlayer.cEventConnectData();
		connect.SetConnectType((int)cServerConnectManager.eConnectType.EventManagerFlagHoist);
		connect.SetData(0, gokan);
		connectData.AddData(connect);
	}
	/// <summary>好感度ジャンプ.</summary>
	public void JumpToManagerEventFlgStep(cCommandData command_dat)
	{
		string gokan = command_dat.GetValue();
		string id = command_dat.GetValue2();
		string flg = command_dat.GetValue3();
		int flgNum = 0;
		bool ret = int.TryParse(flg, out flgNum);
		if (!ret)
		{
			flgNum = 0;
		}
		int gokanNum = 0;

		// Only exact upper- or lower-case spellings match, mapping N to UR onto 1 to 5. "ALL" and
		// anything unknown give 0, which accepts every rarity.
		switch(gokan)
		{
		case "N":
			gokanNum = 1;
			break;
		case "n":
			gokanNum = 1;
			break;
		case "R":
			gokanNum = 2;
			break;
		case "r":
			gokanNum = 2;
			break;
		case "SR":
			gokanNum = 3;
			break;
		case "sr":
			gokanNum = 3;
			break;
		case "SSR":
			gokanNum = 4;
			break;
		case "ssr":
			gokanNum = 4;
			break;
		case "UR":
			gokanNum = 5;
			break;
		case "ur":
			gokanNum = 5;
			break;
		case "ALL":
			gokanNum = 0;
			break;
		case "all":
			gokanNum = 0;
			break;
		default:
			gokanNum = 0;
			break;
		}
		// Without manager data the rarity defaults to "SR"; an unrecognized rarity counts as 1.
		string rare = "SR";
		if (managerData != null) rare = managerData.rare;
		switch(rare)
		{
		case "N":
			eventRareNumber = 1;
			break;
		case "n":
			eventRareNumber = 1;
			break;
		case "R":
			eventRareNumber = 2;
			break;
		case "r":
			eventRareNumber = 2;
			break;
		case "SR":
			eventRareNumber = 3;
			break;
		case "sr":
			eventRareNumber = 3;
			break;
		case "SSR":
			eventRareNumber = 4;
			break;
		case "ssr":
			eventRareNumber = 4;
			break;
		case "UR":
			eventRareNumber = 5;
			break;
		case "ur":
			eventRareNumber = 5;
			break;
		default:
			eventRareNumber = 1;
			break;
		}
		
		bool jumpCheck = false;
		if (gokanNum == 0)
		{
			jumpCheck = true;
		}
		else if (eventRareNumber == gokanNum)
		{
			jumpCheck = true;
		}
		if (managerData != null)
		{
			eventMEF = managerData.evflg;
			// An id of "0" accepts any manager; any other id must equal the manager's evid written
			// in decimal.
			if(!id.Equals("0"))
			{
				if(!id.Equals(string.Empty + managerData.evid))
				{
					jumpCheck = false;
				}
			}
		}
		Debug.Log("JumpToManagerEventFlgStep<color=#ffff00>" + gokan +":" + id + ":" + flg +"</color>");
		string target = command_dat.GetJump();
		// Example: filter "SR", id "0", flag "2" with an SR manager whose evflg is 3 jumps,
		// because the rarity matches and 3 is at least 2. Without manager data eventMEF keeps its
		// previous value.
		if (jumpCheck && eventMEF >= flgNum)
		{
			JumpToStep(target);
		}
	}
	/// <summary>ジャンプ命令.</summary>
	public void JumpToStep(string target_value)
	{
		scriptData.JumpToStep(target_value);
	}
	/// <summary>ランダム分岐命令.</summary>
	private void SetRandomJump(cCommandData command_dat)
	{
		string target = command_dat.GetJump();
		string value = command_dat.GetValue();
		if (randomJumpKakurituList == null)
		{
			randomJumpKakurituList = new List<int>();
			randomJumpKakurituList.Clear();
		}
		if (randomJumpStepList == null)
		{
			randomJumpStepList = new List<string>();
			randomJumpStepList.Clear();
		}
		// Each call adds one candidate label with its weight; a non-numeric weight becomes 0, and
		// that candidate can then be picked only when no other weight covers the draw.
		randomJumpStepList.Add(target);
		int xkakuritu = 0;
		bool ret = int.TryParse(value, out xkakuritu);
		if (!ret)
		{
			xkakuritu = 0;
		}
		randomJumpKakurituList.Add(xkakuritu);
	}
	/// <summary>ランダム分岐計算命令.</summary>
	private void RunRandomJump()
	{
		int xALLkakuritu = 0;
		int i;
		// The draw is taken over the sum of all weights, then the weights are subtracted in order
		// until one exceeds what remains. Weights 30 and 70 with a draw of 45: 45 is not below 30,
		// leaving 15, which is below 70, so the second label is chosen.
		for (i = 0; i < randomJumpKakurituList.Count; i++)
		{
			xALLkakuritu += randomJumpKakurituList[i];
		}
		
		int xRandomint = cSystem.GetRandom(0, xALLkakuritu);
		int avirIndex = 0;
		
		for (i = 0; i < randomJumpKakurituList.Count; i++)
		{
			Debug.Log("RunRandomJump random:" + xRandomint);
			Debug.Log("RunRandomJump randomJumpKakurituList[" + i + "]:" + randomJumpKakurituList[i]);
			Debug.Log("RunRandomJump randomJumpStepList[" + i + "]:" + randomJumpStepList[i]);
			if (xRandomint < randomJumpKakurituList[i])
			{
				avirIndex = i;
				break;
			}
			else
			{
				xRandomint -= randomJumpKakurituList[i];
			}
		}
		
		// If no weight covers the draw, avirIndex stays 0 and the first candidate is used.
		if (avirIndex >= randomJumpStepList.Count)
		{
			avirIndex = 0;
		}
		JumpToStep(randomJumpStepList[avirIndex]);
		
		// Both lists are emptied so the next random branch starts with no candidates.
		randomJumpStepList.Clear();
		randomJumpKakurituList.Clear();
	}
	/// <summary>イベント初期化.</summary>
	public void InitEvent()
	{
		tatiePosx = 0f;
		tatiePosy = 0f;
		nowCmd = "none";
		scriptTime = 0;
		cmdIndex = 0;
		fadeType = 0;
		fadeAlpha = 1.0f;
		fadeAdd = 0f;
		fadeFlg = false;
		wipeType = 0;
		wipeAdd = 0f;
		wipeCnt = 0;
		wipeFlg = false;
		nextScenarioFlg = true;
		sentakusiFlg = false;
		sentakusiMax = 0;
		sentakusiEffectType = 0;
		sentakusiEffectCnt = 0;
		endFlg = 0;
		statusMsgCnt = 0;
		statusMsgIsColorChanged = false;
		WindowOn();
		OnEventTitleUnDisp();
		
		// No old equipment level is pending at the start of an event.
		eventkizaiOldLevel = cKizaiData.KIZAI_LEVEL_MAX;
		
		if (randomJumpKakurituList == null)
		{
			randomJumpKakurituList = new List<int>();
		}
		randomJumpKakurituList.Clear();
		if (randomJumpStepList == null)
		{
			randomJumpStepList = new List<string>();
		}
		randomJumpStepList.Clear();
		if (eventSelectCharactorDataList == null)
		{
			eventSelectCharactorDataList = new List<cCharactorData.Parameta>();
		}
		eventSelectCharactorDataList.Clear();
		senshuSelectFlg = false;
		if(playerStatusUpdateList == null)
		{
			playerStatusUpdateList = new List<cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo>();
		}
		playerStatusUpdateList.Clear();
		if (pPopupCtr != null) pPopupCtr.OnInitAll();
		if (sentakuCtr != null) sentakuCtr.Init();
		if (connectData == null)
		{
			connectData = new cEventConnectDataList();
		}
		connectData.Init();
		connectFlg = false;
		connectPlayNow = false;
		tutorialWaitFlag = false;
		itemGetCommonData = null;
		hissatuGetCommonData = null;
		playerStatusUpdateData = null;
		OnSkipStop();

		// Background textures from the previous event are unloaded and their slots emptied, so
		// each event loads its own.
		for (int i = 0; i < ADV_SCRIPT_BG_NUM; i++)
		{
			if (backgroundImgList[i] != null)
			{
				Resources.UnloadAsset(backgroundImgList[i]);
				backgroundImgList[i] = null;
			}
		}
		for (int i = 0; i < ADV_SCRIPT_BG_NUM; i++)
		{
			if (backgroundMoveImgList[i] != null)
			{
				Resources.UnloadAsset(backgroundMoveImgList[i]);
				backgroundMoveImgList[i] = null;
			}
		}
	}
	public void SetEnd()
	{
		cGlobalData.AddDebugStr("AdvScriptPlayer SetEnd 0");
		// Steps run in this order: stop the message, save it to the backlog, clear the window
		// text, then end the script.
		messageFlg = false;
		OnAddBackLogElement();
		cGlobalData.AddDebugStr("AdvScriptPlayer SetEnd 1");
		OnWindowTextInit();
		cGlobalData.AddDebugStr("AdvScriptPlayer SetEnd 2");
		OnScriptEnd();
		cGlobalData.AddDebugStr("AdvScriptPlayer SetEnd 3");
	}
	public void OnWindowTextInit()
	{
		// Before a match, the text is kept when the next command ends the script, so the last
		// message stays visible.
		if (shiaimaeFlg)
		{
			if (scriptData != null)
			{
				if (scriptData.IsCommandNextEnd())
				{
					return;
				}
			}
		}
		windowText.text = string.Empty;
		textCounter = 0;
		textIndex = 0;
		
		if (messageTextTbl != null)
		{
			messageTextTbl.Clear();
		}
		else
		{
			messageTextTbl = new List<string>();
		}
		
		if (messageLengthTbl != null)
		{
			messageLengthTbl.Clear();
		}
		else
		{
			messageLengthTbl = new List<int>();
		}
	}
}
