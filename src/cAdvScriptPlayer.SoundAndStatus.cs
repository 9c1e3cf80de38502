/*
 * Runs the sound and status commands of the adventure script player. It plays sound effects and
 * event BGM, applies member stat, injury, kiai, KP and money changes, picks members for
 * condition-up and finisher events, and writes result messages for items, donations and CPU level.
 * Each command arrives as a cCommandData. Methods read its values, change team data in cGlobalData
 * or local user data, write message commands to the window through SetNafuda and SetText, and
 * queue cEventConnectData records on connectData, mostly raising connectPlayNow. Per-member
 * changes are merged into playerStatusUpdateList by character id. StatusUpDown buffers one message
 * that StatusUpDownView later shows and applies.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

using static Library.Common.telvarenDefine;
using DG.Tweening;
using UnityEngine.UI;

using Library.Mwm;

/// <summary>
/// AdvScriptPlayer
/// </summary>
public partial class cAdvScriptPlayer : cMonoBehaviourEx
{
#region PlaySe
    /// <summary>
    /// Logs the name and plays it as an SE through the audio manager with no completion callback.
    /// The name is passed through unchanged, so callers such as StatusUpDownView give the full
    /// prefab path.
    /// </summary>
    public void PlaySe(string se_name)
    {
		cGlobalData.AddDebugStr("PlaySe se_name:" + se_name);
		// The cast picks the overload whose callback takes an int, and passing null means no one
		// learns the played sound's id.
		cSystem.AudioMgr.Play(se_name, cAudioManager.eSoundType.SE, 0f, (UnityAction<int>)null);
	}
#endregion //PlaySe

#region EventBgm
    /// <summary>
    /// Turns a script BGM id into an asset name and starts it through PlayBgm. Ids without a case,
    /// and those cases that only set bgm_index, keep the id as the name. For example, "BGM_006"
    /// plays "BGM_006" with index 1, while "BGM_016" plays "BGM_016_loop3".
    /// </summary>
    public void PlayEventBgm(cCommandData command_data)
    {
		string id = command_data.GetValue();
		int mode = command_data.GetTime();

		// bgm_index is only written to the debug log below; playback depends on bgmName alone.
		int bgm_index = 0;
		string bgmName = id;
		switch( id )
		{
			case "BGM_001": bgmName = "BGM_001(Loop_3)"; break;
			case "BGM_002": bgmName = "BGM_002(Loop_3)"; break;
			case "BGM_005": bgm_index = 0; bgmName = "BGM_005_loop3" ; break;
			case "BGM_006": bgm_index = 1; break;
			case "BGM_007": bgm_index = 2; break;
			case "BGM_008": bgm_index = 3; break;
			case "BGM_009": bgm_index = 4; break;
			case "BGM_010": bgm_index = 5; break;
			case "BGM_011": bgm_index = 6; break;
			case "BGM_012": bgm_index = 7; break;
			case "JIN_013": bgm_index = 8; break;
			case "BGM_016": bgmName = "BGM_016_loop3"; break;
			case "BGM_017": bgmName = "BGM_017_loop3"; break;
			case "BGM_018": bgm_index = 9; break;
			case "JIN_020": bgmName = "JIN_020_loop3"; break;
		}
		cGlobalData.AddDebugStr("PlayEventBgm bgm_index:" + bgm_index + " bgmName:" + bgmName);
		PlayBgm(bgmName);
	}
    /// <summary>
    /// Does nothing when the audio manager is missing. Otherwise it loads the BGM from the
    /// "Sound/Prefab/" folder and records the id it gets back.
    /// </summary>
    private void PlayBgm(string bgmName)
    {
		cGlobalData.AddDebugStr("TextEvent cSceneLobby.playBgmId:"+cSceneLobby.playBgmId+" m_BgmID:"+m_BgmID);
		if (cSystem.AudioMgr != null)
		{
			string prefabUrl = "Sound/Prefab/" + bgmName;
			cGlobalData.AddDebugStr("PlayEventBgm prefabUrl:" + prefabUrl);
			// Switches the mix to the Main snapshot with no transition before the new BGM starts.
			cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main, 0f);
			// The id arrives through a callback, so m_BgmID and the lobby's static fields are only
			// set once the manager reports back, not when this method returns.
			cSystem.AudioMgr.PlayBGM(prefabUrl, (int id) =>
			{
				m_BgmID = id;
				

				// Copies the id and name into cSceneLobby's static fields so lobby code can see
				// which BGM the event left playing.
				cSceneLobby.playBgmId = m_BgmID;
				cSceneLobby.playBgmName = bgmName;
				// A negative id marks a failed start. The name is cleared so the lobby does not
				// hold a name with no playing track.
				if( cSceneLobby.playBgmId < 0 )
				{
					cGlobalData.AddDebugStr("PlayEventBgm ERROR playBgmName:" + cSceneLobby.playBgmName);
					cSceneLobby.playBgmName = "";
				}
			});
		}
	}
    /// <summary>
    /// Stops the current BGM only when both eventBgmId and m_BgmID are non-negative and the audio
    /// manager exists. It then clears the local ids and the lobby's static BGM fields whether or
    /// not a stop was sent.
    /// </summary>
    private void StopBGM()
    {
		if(eventBgmId>=0 && m_BgmID > -1 && cSystem.AudioMgr != null)
		{
			cSystem.AudioMgr.Stop(m_BgmID);
		}
		m_BgmID = -1;
		eventBgmId = -1;
		cSceneLobby.playBgmId = -1;
		cSceneLobby.playBgmName = "";
	}
    
	/// <summary>
	/// Script command form of the stop. Unlike StopBGM it tests only eventBgmId before calling Stop
	/// with m_BgmID. The command data is not read, and the same four fields are reset afterwards.
	/// </summary>
	public void StopEventBgm(cCommandData command_data)
    {
		if(eventBgmId>=0)
		{
			cSystem.AudioMgr.Stop(m_BgmID);
		}
		m_BgmID = -1;
		eventBgmId = -1;


		cSceneLobby.playBgmId = -1;
		cSceneLobby.playBgmName = "";
	}
#endregion //EventBgm

#region StatusUpDown
	/// <summary>
	/// Applies one status change command and builds its message. Value is the status name, Value2
	/// the amount and Value3 the target group. downflg 1 means a decrease, and viewflag shows the
	/// message at once. Kiai, KP and money skip the member loop and are only stored in statusValues
	/// for StatusUpDownView to apply. Every other status walks team 0's members, picks targets and
	/// changes them through ChangeMemberStatus or the injury setters.
	/// </summary>
	public void StatusUpDown(cCommandData command_data, int downflg, bool viewflag)
	{
		int nowsenshuindex = -1;
		if(statusValues == null)
		{
			statusValues = new Dictionary<int, int>();
		}
		// statusValues is cleared on each call, so a kiai, KP or money change from an earlier call
		// that was never shown is dropped.
		statusValues.Clear();
		
		string statusid = command_data.GetValue();		//対象ステータス
		string val      = command_data.GetValue2();		//パラメータ変化量
		string targetval = command_data.GetValue3();	//対象部員
		Debug.Log("<color=#ffff00>StatusUpDown:" + statusid + ":"+ val + ":" + targetval + "</color>");

		int intval = 0;	//増減量
		try
		{
			// A non-numeric amount becomes 0. The message then reads 0, and no member value
			// changes.
			if (int.TryParse(val, out intval))
			{
			}
			else
			{
                intval = 0;
			}
			
			
		}
		catch{
		}
		// Keeps the positive text form before negation, so a decrease of "5" still prints 5 in the
		// message.
		string intvalstr = intval.ToString();
		
		// Only 1 negates the amount. The message branches below test downflg == 0, so any other
		// value keeps the amount positive but is worded as a decrease.
		if (downflg == 1)
		{
            //ステータス下げる場合値を反転させる
			intval *= -1;
		}
		
		string targetvalstr = "";
		string statusidstr = "";
		string downupstr = "";

		//ステータスの表示
		if (statusid == "気合" || statusid == "気合ゲージ")
		{
			targetvalstr = "";
		}else
		if (statusid == "KP" || statusid == "ＫＰ"|| statusid == "甲子園ポイント")
		{
			targetvalstr = "";
		}else
		if (statusid == "お金" || statusid == "部費"|| statusid == "GM" || statusid == "GZ" )
		{
			targetvalstr = "";
		}else
		{
			// Each member is tested on its own, and nowsenshuindex is reset to -1 per member.
			// Several filter chains can set it, and the last one to match wins.
			int i;
			//選手のみ
			if(cGlobalData.teamdata[0].teammember != null)
			{
			for(i = 0; i < cGlobalData.teamdata[0].teammember.Count; i ++)
			{
				
				int mainposition = cGlobalData.teamdata[0].teammember[i].mainposition;
				int charId = cGlobalData.teamdata[0].teammember[i].id;
				nowsenshuindex = -1;
				string rare = cGlobalData.teamdata[0].teammember[i].rare;
				
				// An empty or "none" target means every player. Because targetval is rewritten
				// here, the message below also says "選手".
				if (targetval == "none" || targetval == "")
				{
					targetval = "選手";
				}

				//対象選手属性による絞り込み
				if (targetval == "選手" || targetval == "全員" || targetval == "選手全員" || targetval == "全選手")
				{
					nowsenshuindex = i;
				}else
				if (targetval == "投手") {
					if (mainposition == 1)
					{
						nowsenshuindex = i;
					}
				}else
				if (targetval == "野手") {
					if (mainposition != 1)
					{
						nowsenshuindex = i;
					}
				}else
				if (targetval == "選択選手") {
					if (senshuData != null && senshuData.id == charId)
					{
						nowsenshuindex = i;
					}
				}else
				if (targetval == "N") {
					nowsenshuindex = i;
				}else
				if (targetval == "R") {
					if (rare == "N")
					{
					}else{
						nowsenshuindex = i;
					}
				}else
				if (targetval == "SR") {
					if (rare == "N" || rare == "R")
					{
					}else{
						nowsenshuindex = i;
					}
				}else
				if (targetval == "SSR") {
					if (rare == "SSR" || rare == "UR")//URはSSRにふくまれる
					{
						nowsenshuindex = i;
					}
				}else

				if (targetval == "UR") {
					if (rare == "UR")
					{
						nowsenshuindex = i;
					}
				}
				int trainingListIndex = 0;
				// The member's current training type index. The override and the training-type
				// targets below compare it with the TRAINING_NAME values.
				trainingListIndex = cGlobalData.trainingSettingList.GetTrainingType(charId);
				//練習経験値の場合は、対象を絞り込む
				if (statusid == "練習経験値" || statusid == "練習")
				{
					if (cGlobalData.trainingSettingList != null && trainingListIndex >= 0 && trainingListIndex <= 5)
					{
						nowsenshuindex = i;
					}
					
				}
				//練習経験値の場合は、対象を絞り込む
				if (targetval == "投球")
				{
					if (trainingListIndex == (int)cCharactorData.TRAINING_NAME.TOUKYU)
					{
						nowsenshuindex = i;
					}
					
				}else
				if (targetval == "変化" || targetval == "変化球")
				{
					if (trainingListIndex == (int)cCharactorData.TRAINING_NAME.HENKA)
					{
						nowsenshuindex = i;
					}
				}else
				if (targetval == "基礎")
				{
					if (trainingListIndex == (int)cCharactorData.TRAINING_NAME.KISO)
					{
						nowsenshuindex = i;
					}
				}else
				if (targetval == "打撃")
				{
					if (trainingListIndex == (int)cCharactorData.TRAINING_NAME.DAGEKI)
					{
						nowsenshuindex = i;
					}
				}else
				if (targetval == "筋力")
				{
					if (trainingListIndex == (int)cCharactorData.TRAINING_NAME.KINRYOKU)
					{
						nowsenshuindex = i;
					}
				}else
				if (targetval == "守備")
				{
					if (trainingListIndex == (int)cCharactorData.TRAINING_NAME.SYUBI)
					{
						nowsenshuindex = i;
					}
				}
				int getexp = 0;
				//キャラの能力を変更するのはここから下処理
				if (nowsenshuindex >= 0)
				{
					int[] expvalues = new int[8]{ 0, 0, 0, 0, 0, 0 , 0, 0};	//体力、テンション、球威、変化、持久力、巧打、長打、守備走塁
					
					if (statusid == "体力" || statusid == "体力ゲージ")
					{
						//体力
						expvalues[0] = 1;
					}

                    if (statusid == "テンション")
                    {
                        //テンション
                        expvalues[1] = 1;
                    }

                    if (statusid == "経験値" || statusid == "全部")
                    {
                        //経験値(選手get)
                        expvalues[2] = 1;
						expvalues[3] = 1;
						expvalues[4] = 1;
						expvalues[5] = 1;
						expvalues[6] = 1;
						expvalues[7] = 1;
                    }

                    if (statusid == "野手" || statusid == "野手能力")
                    {
                        //野手能力
						expvalues[5] = 1;
						expvalues[6] = 1;
						expvalues[7] = 1;
                    }

                    if (statusid == "投手" || statusid == "投手能力")
                    {
                        //投手能力
						expvalues[2] = 1;
						expvalues[3] = 1;
						expvalues[4] = 1;
                    }

                    if (statusid == "球威")
                    {
                        //球威
						expvalues[2] = 1;
                    }
                    if (statusid == "変化")
                    {
                        //変化
						expvalues[3] = 1;
                    }
                    if (statusid == "スタミナ" || statusid == "基礎")
                    {
                        //スタミナ
						expvalues[4] = 1;
                    }
                    if (statusid == "巧打")
                    {
                        //巧打
						expvalues[5] = 1;
                    }
                    if (statusid == "長打")
                    {
                        //長打
						expvalues[6] = 1;
                    }
                    if (statusid == "守走" || statusid == "守備" || statusid == "守備走塁")
                    {
                        //守走
						expvalues[7] = 1;
                    }

                    // Each training index from 0 to 5 maps to one experience slot, 2 + index. For
                    // example, index 3 with amount 2 flags slot 5 and sends 2 * TRAINING_EXP.
                    // connectWait is then raised.
                    if (statusid == "練習経験値" || statusid == "練習")
                    {
						if (trainingListIndex >= 0 && trainingListIndex <= 5)
						{
							expvalues[2 + trainingListIndex] = 1;
							ChangeMemberStatus(nowsenshuindex, intval * cGlobalData.TRAINING_EXP, 
								expvalues[0], expvalues[1], expvalues[2], expvalues[3], expvalues[4], expvalues[5], expvalues[6], expvalues[7]);
							connectWait = true;
                        }
                    }
					else
					if (statusid == "怪我" || statusid == "ケガ")
					{
						int injuryWeek = 0;
						if ( downflg == 0 ){
							//ケガ回復
							cGlobalData.teamdata[0].teammember[nowsenshuindex].SetInjury(false);
							cGlobalData.teamdata[0].teammember[nowsenshuindex].SetInjuryWeek(0);
							injuryWeek = 0;
						}
						else
						{
							//ケガのステータス設定
							cGlobalData.teamdata[0].teammember[nowsenshuindex].SetInjury(true);
							// Negating again undoes the earlier flip. For val "3" with downflg 1,
							// intval is -3, injuryWeek is 3 and the stored week count is 4.
							injuryWeek = (int)intval * -1;//intvalはマイナスで送られてくる
							cGlobalData.teamdata[0].teammember[nowsenshuindex].SetInjuryWeek( injuryWeek + 1 );//全治３週間で入院は２週間
						}
						cGlobalData.AddDebugStr("怪我 senshuIndex:" + nowsenshuindex + " id:" + cGlobalData.teamdata[0].teammember[nowsenshuindex].id + " week:" + injuryWeek);
						cGlobalData.AddDebugStr("怪我 downflg:" + downflg + " injury:" + cGlobalData.teamdata[0].teammember[nowsenshuindex].injury + " injuryweek:" + cGlobalData.teamdata[0].teammember[nowsenshuindex].injuryweek);
					}else{
						// A status name that matches no flag still calls this with every flag
						// zero. That creates or keeps an entry in playerStatusUpdateList with no
						// stat change, which later triggers PLAYER_UPDATE.
						ChangeMemberStatus(nowsenshuindex, intval, 
							expvalues[0], expvalues[1], expvalues[2], expvalues[3], expvalues[4], expvalues[5], expvalues[6], expvalues[7]);
                    }
                }

			}
			}
		}

		//メッセージ表示
		//対象表示

		//部員
		if (targetval == "選手" || targetval == "全員" || targetval == "選手全員" || targetval == "全選手")
		{
			// Builds the target part of the message. This chain also covers "捕手" and "外野", which
			// the selection chain above has no branch for.
			targetvalstr = "選手";
		}else if (targetval == "選択選手")
		{
			if (senshuData != null)
			{
				targetvalstr = ""+senshuData.familyname;
			}else
			{
				targetvalstr = "選択した選手";	
			}
		}else if (targetval == "投手")
		{
			targetvalstr = "投手";
		}else if (targetval == "野手")
		{
			targetvalstr = "野手";
		}else if (targetval == "捕手")
		{
			targetvalstr = "捕手";
		}else if (targetval == "外野")
		{
			targetvalstr = "外野手";
		}else if (targetval == "N")
		{
			targetvalstr = "レア度N以上の選手";
		}else if (targetval == "R")
		{
			targetvalstr = "レア度R以上の選手";
		}else if (targetval == "SR")
		{
			targetvalstr = "レア度SR以上の選手";
		}else if (targetval == "SSR")
		{
			targetvalstr = "レア度SSR以上の選手";
		}else if (targetval == "UR")
		{
			targetvalstr = "レア度URの選手";
		}
		//絞り込み表示
		if (targetval == "投球" || targetval == "球威")
		{
			//投球練習
			targetvalstr = "投球練習を行った選手";
		}else if (targetval == "変化" || targetval == "変化球")
		{
			//変化練習
			targetvalstr = "変化練習を行った選手";
		}else if (targetval == "基礎")
		{
			//基礎練習
			targetvalstr = "基礎練習を行った選手";
		}else if (targetval == "打撃")
		{
			//打撃練習
			targetvalstr = "打撃練習を行った選手";
		}else if (targetval == "筋力")
		{
			//筋力練習
			targetvalstr = "筋力練習を行った選手";
		}else if (targetval == "守備")
		{
			//守備練習
			targetvalstr = "守備練習を行った選手";
		}
		// Appends the particle that joins the target to the rest of the sentence. The injury
		// message with downflg other than 0 uses "が" instead of "の".
		if (statusid == "怪我" || statusid == "ケガ")
		{
			//ケガの場合は「が」
			if(downflg==0)
			{
				targetvalstr += "の";
			}else{
				targetvalstr += "が";
			}
		}else
		{
			targetvalstr += "の";
		}

		//ステータスの表示
		if (statusid == "体力" || statusid == "体力ゲージ")
		{
			//体力
			statusidstr = "体力が";
		}
		if (statusid == "テンション")
		{
			//テンション
			statusidstr = "テンションが";
		}
		if (statusid == "経験値" || statusid == "全部")
		{
			//経験値(選手get)
			statusidstr = "全経験値が";
		}
		if (statusid == "野手" || statusid == "野手能力")
		{
			//野手能力
			statusidstr = "野手能力経験値が";
		}
		if (statusid == "投手" || statusid == "投手能力")
		{
			//投手能力
			statusidstr = "投手能力経験値が";
		}
		if (statusid == "球威")
		{
			//球威
			statusidstr = "球威経験値が";
		}
		if (statusid == "変化")
		{
			//変化
			statusidstr = "変化経験値が";
		}
		if (statusid == "スタミナ" || statusid == "基礎")
		{
			//スタミナ
			statusidstr = "スタミナ経験値が";
		}
		if (statusid == "巧打")
		{
			//巧打
			statusidstr = "巧打経験値が";
		}
		if (statusid == "長打")
		{
			//長打
			statusidstr = "長打経験値が";
		}
		if (statusid == "守走" || statusid == "守備" || statusid == "守備走塁")
		{
			//守走
			statusidstr = "守走経験値が";
		}

		//増減表示
		if(downflg==0)
		{
			downupstr = "上がった。";
		}else
		{
			downupstr = "下がった。";
		}
		
		
		
		// statustype stays 0 unless one of the kiai, KP or money branches below runs. Those
		// branches also clear the target text, because these values are not per member.
		int statustype = 0;

		if (statusid == "気合" || statusid == "気合ゲージ")
		{
			targetvalstr = "";
			statusidstr = "気合ゲージが";
			if(downflg==0)
			{
			    downupstr = "回復した。";
            }
			statustype = (int)cEventConnectData.eSTATUS_TYPE.KIAI;
			statusValues[0] = statustype;
			statusValues[1] = intval;
		}
		if (statusid == "KP" || statusid == "ＫＰ"|| statusid == "甲子園ポイント")
		{
			statusidstr = "KPが";
			targetvalstr = "";
			if(downflg==0)
			{
			    downupstr = "回復した。";
            }
			statustype = (int)cEventConnectData.eSTATUS_TYPE.KP;
			statusValues[0] = statustype;
			statusValues[1] = intval;
		}

		// Money uses its own wording in place of the generic up and down text. For val "500" with
		// downflg 0, the message reads "部費として500Gzもらった。".
		if (statusid == "お金" || statusid == "部費" || statusid == "GM" || statusid == "GZ")
		{
			targetvalstr = "";
			if (downflg == 0)
			{
				statusidstr = "部費として";
				downupstr = "Gzもらった。";
			}
			else
			{
				statusidstr = "部費を";
				downupstr = "Gz失った。";
			}
			statustype = (int)cEventConnectData.eSTATUS_TYPE.MONEY;
			statusValues[0] = statustype;
			statusValues[1] = intval;
		}
		
		// Training experience varies per member by TRAINING_EXP, so the message omits both the
		// amount and the target.
		if (statusid == "練習経験値" || statusid == "練習")
		{
			statusidstr = "練習を行った選手の経験値が";
			intvalstr = "";
			targetvalstr = "";
		}
		
		

		//メッセージ一行データをセットする（いったんバッファしておく）
		downflgStatusUpDown = downflg;
		// The name tab and message are buffered in fields so StatusUpDownView can show them now or
		// later. A later StatusUpDown call replaces them.
		nafudaDataStatusUpDown = new cCommandData();
		nafudaDataStatusUpDown.SetCmd("tab");
		nafudaDataStatusUpDown.SetValue("");
		
		msgCmdDataStatusUpDown = new cCommandData();
		msgCmdDataStatusUpDown.SetCmd("msg");
		msgCmdDataStatusUpDown.SetMsgType("stop_clr");
		if (statusid == "怪我" || statusid == "ケガ")
		{
			if (downflg == 0)
			{
				msgCmdDataStatusUpDown.SetValue(targetvalstr + "ケガが完治しました。");
			}else{
				msgCmdDataStatusUpDown.SetValue(targetvalstr + "全治" + intvalstr + "週間のケガをしました。");
			}
		}else{
			// The generic message joins target, status, amount and change. For example, targetval
			// "投手", statusid "体力", val "5" and downflg 0 give "投手の体力が5上がった。".
			msgCmdDataStatusUpDown.SetValue(targetvalstr + "" + statusidstr + "" + intvalstr + "" + downupstr);
		}
		

		statusMsgCnt++;//表示行数

		// When viewflag is false, kiai, KP and money are not applied until StatusUpDownView is
		// called.
		if(viewflag == true)
		{
			//ここで一緒に表示する
			StatusUpDownView ();
		}
		
		// Queues a STATUS_UPDOWN record only for kiai, KP or money, and only if that enum value is
		// above zero.
		if(statustype > 0)
		{
			cEventConnectData set_data = new cEventConnectData();
			set_data.SetConnectType((int)cEventConnectData.eTYPE.STATUS_UPDOWN);
			set_data.SetData((int)cEventConnectData.eSTATUS_DATASET.STATUS_TYPE, statustype);
			set_data.SetData((int)cEventConnectData.eSTATUS_DATASET.VALUE, intval);

			connectData.AddData(set_data);
			connectPlayNow =true;
		}

		//データ送信する
		if (playerStatusUpdateList.Count > 0)
		{
			cEventConnectData set_data = new cEventConnectData();
			set_data.SetConnectType((int)cEventConnectData.eTYPE.PLAYER_UPDATE);
			connectData.AddData(set_data);
			connectPlayNow =true;
		}
    }
    
	/// <summary>
	/// Shows the message buffered by StatusUpDown in red with SE_027 for an increase, or blue with
	/// SE_028 for a decrease. It then applies any kiai, KP or money change stored in statusValues.
	/// Nothing here clears statusValues, so calling this twice for one StatusUpDown applies the
	/// amount twice.
	/// </summary>
	public void StatusUpDownView ()
	{
		// On the first call while the flag is false, any text in the window is reset, and the
		// current font color is saved to statusMsgOldColor. Later calls skip this until the flag
		// is cleared again.
		if(statusMsgIsColorChanged == false)
		{
			//テキストの色を変更したらもとに戻しておく
			if(windowText != null)
			{
				if(windowText.text != "")
				{
					OnWindowTextInit();
				}
			}
			//編集色維持用
			statusMsgOldColor = fontColorName;
			statusMsgIsColorChanged = true;
		}

		if (downflgStatusUpDown == 0)
		{
			SetFontColor ("red");
			PlaySe("Sound/Prefab/SE_027");
        }
        else
        {
			SetFontColor ("blue");
			PlaySe("Sound/Prefab/SE_028");
        }

		SetNafuda (nafudaDataStatusUpDown);
		SetText (msgCmdDataStatusUpDown);
		// Both keys exist only when StatusUpDown took the kiai, KP or money branch. Member stat
		// changes were already applied in StatusUpDown.
		if(statusValues.ContainsKey(0) && statusValues.ContainsKey(1))
		{
			switch(statusValues[0])
			{
			case (int)cEventConnectData.eSTATUS_TYPE.KIAI:
				cGlobalData.AddKiaiGauge(statusValues[1]);
				break;
			case (int)cEventConnectData.eSTATUS_TYPE.KP:
				// KP and money go to local user data, and the lobby header is refreshed when a
				// lobby scene is set.
				cSystem.PrefMgr.UserData.AddKp(statusValues[1]);
				if(pSceneLobby != null)
				{
					pSceneLobby.pHeaderUi.UpdateKp();
				}
				break;
			case (int)cEventConnectData.eSTATUS_TYPE.MONEY:
				cSystem.PrefMgr.UserData.AddMoney(statusValues[1]);
				if(pSceneLobby != null)
				{
					pSceneLobby.pHeaderUi.UpdateMoneyText();
				}
				break;
			}
		}
	}
	//成長変化した選手の変化情報をコンバートする
    public void ChangeMemberStatus(int senshuIndex, int point, int tairyoku, int tenshon,
        						   int expfst, int expbrk, int expsta, int exptec, int exppow, int exprun)
    {
        // Strength and tension are changed on the local member at once. The experience fields are
        // only added to the pending server entry for this member. Each flag argument is only
        // tested for non-zero, and point is added to every flagged field.
        int charId = cGlobalData.teamdata[0].teammember[senshuIndex].id;
		bool isAdded = false;
		if( playerStatusUpdateList == null )
		{
			playerStatusUpdateList = new List<cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo>();
		}
		// Entries are merged by character id, so repeated calls for the same member add up. For
		// example, two calls with exptec flagged and point 3 leave exptec at 6.
		cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo playerData = playerStatusUpdateList.Find(x => x.id == charId);
		if( playerData == null )
        {
			playerData = new cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo();
			// These defaults are set only when the entry is new. Later calls keep whatever values
			// the entry already has.
			playerData.training_chousi = 1;	//指定がないのでtraining_chousiは1固定
			playerData.injury_change = -1;	//指定がないのでinjury_changeは-1固定
			isAdded = false;
        }
        else
        {
			isAdded = true;
        }
		playerData.id = charId;

        if (tairyoku != 0)
        {
            cGlobalData.teamdata[0].teammember[senshuIndex].AddStrength(point);
			playerData.tairyoku += point;
		}
        if (tenshon != 0)
        {
            cGlobalData.teamdata[0].teammember[senshuIndex].AddTension(point);
			playerData.tenshon += point;
		}
		int trainingListIndex = 0;
		bool isTraining = false;

		int[] training_chousi  = new int[6];
		int[] training_break   = new int[6];
		int[] training_stamina = new int[6];
		
		//初期化
        for (int i = 0; i < 6; i++)
        {
            training_chousi[i]  = 0;
            training_break[i]   = 0;
            training_stamina[i] = 0;
        }

        if (expfst != 0)
        {
			playerData.expfst += point;
        }
		if (expbrk != 0)
		{
			playerData.expbrk += point;
		}
		if (expsta != 0)
		{
			playerData.expsta += point;
		}
		if (exptec != 0)
		{
			playerData.exptec += point;
		}
		if (exppow != 0)
		{
			playerData.exppow += point;
		}
		if (exprun != 0)
		{
			playerData.exprun += point;
		}

		// Only a new entry is added. An existing entry was changed in place through the reference
		// returned by Find.
		if(isAdded == false)
		{
			playerStatusUpdateList.Add(playerData);
		}
	}

#endregion //StatusUpDown

#region Chousi
    /// <summary>
    /// Picks members whose condition rises. Value is the chance in percent and Value2 the amount
    /// written to training_chousi. Without command data the chance is 1 and the amount 2, and a
    /// value that fails to parse becomes 1. Only members who are neither npc nor injured can be
    /// picked.
    /// </summary>
    public void ChousiUp(cCommandData command_data)
    {
		string conditionstr = "1";		//調子が上がる確率(%)
		string valstr       = "2";		//上昇値 1 or 2
		chousiUpCount = 0;
		if( eventSelectCharactorDataList == null )
    	{
    		eventSelectCharactorDataList = new List<cCharactorData.Parameta>();
    	}
    	// The list is cleared here, and ChousiUpResult walks it later, so each ChousiUp call
    	// starts a new selection.
    	eventSelectCharactorDataList.Clear();
    	
    	if (command_data != null)
    	{
	        conditionstr    = command_data.GetValue();
	        valstr          = command_data.GetValue2();
        }
		int condition   = 0;
        int val         = 0;
        if (int.TryParse(conditionstr, out condition))
        {
        }
		else
		{
            condition = 1;
		}

        if (int.TryParse(valstr, out val))
        {
        }
		else
		{
            val = 1;
		}
        
        List<int> lResultSenshuIndex = new List<int>();
        int count = 0;
        for(count=0; count<cGlobalData.teamdata[0].teammember.Count; count++)
        {
            if (!cGlobalData.teamdata[0].teammember[count].npc && !cGlobalData.teamdata[0].teammember[count].injury)
            {
                lResultSenshuIndex.Add(count);
            }
        }

		// With no eligible member the script jumps to "bunki3" and returns before touching
		// playerStatusUpdateList or queuing any server record.
		if(lResultSenshuIndex.Count == 0)
		{
			//そもそも選択できる部員がいない
			JumpToStep("bunki3");
			return;
		}

		if( playerStatusUpdateList == null )
		{
			playerStatusUpdateList = new List<cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo>();
		}

        int Max = lResultSenshuIndex.Count;
		for(count=0; count<Max; count++)
		{
            int randam = cSystem.GetRandom (1, 100);
			int getSenshuIndex = lResultSenshuIndex[count];
            // Each member is picked when the chance is at least the roll. With condition 30, a
            // roll of 25 picks the member and a roll of 31 does not.
            if (condition >= randam)
            {
                eventSelectCharactorDataList.Add( cGlobalData.teamdata[0].teammember[getSenshuIndex] );
                
				//対象選手のIDを取得
                int charId = cGlobalData.teamdata[0].teammember[getSenshuIndex].id;
                cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo playerData = playerStatusUpdateList.Find(x => x.id == charId);
                if( playerData == null )
                {
                    playerData = new cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo();
                    playerStatusUpdateList.Add(playerData);
			    }
			    playerData.id = charId;
			    playerData.training_chousi = val;
				cGlobalData.AddDebugStr("**********CHOUSIUP 1 *********** charId:" + charId);

            }
        }
        chousiUpCount = eventSelectCharactorDataList.Count;

        //一人もいない場合は抽出する
        if (chousiUpCount <= 0)
        {
            //抽出

            count = UnityEngine.Random.Range(0, Max);
            int getSenshuIndex = lResultSenshuIndex[count];
            eventSelectCharactorDataList.Add (cGlobalData.teamdata[0].teammember[getSenshuIndex]);
			//対象選手のIDを取得
            int charId = cGlobalData.teamdata[0].teammember[getSenshuIndex].id;
            cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo playerData = playerStatusUpdateList.Find(x => x.id == charId);
            if( playerData == null )
            {
                playerData = new cServerConnectManager.cSendEventPlayerStatusUpdate.cClubBallPlayersInfo();
                playerStatusUpdateList.Add(playerData);
			}
			playerData.id = charId;
			playerData.training_chousi = val;
			cGlobalData.AddDebugStr("**********CHOUSIUP 1 *********** charId:" + charId);
        }
        chousiUpCount = eventSelectCharactorDataList.Count;
        
        // Restarts the walk that ChousiUpResult and ChousiUpLoop make over the picked members.
        senshuCnt = 0;
		
		//データ送信する
		if (playerStatusUpdateList.Count > 0)
		{
			cEventConnectData set_data = new cEventConnectData();
			set_data.SetConnectType((int)cEventConnectData.eTYPE.PLAYER_UPDATE);
			connectData.AddData(set_data);
			connectPlayNow =true;
		}
	}

    /// <summary>
    /// Moves senshuData to the next picked member and advances senshuCnt. Once all have been taken
    /// it leaves senshuData unchanged.
    /// </summary>
    public void ChousiUpResult()
    {
        if (senshuCnt < eventSelectCharactorDataList.Count)
        {
            senshuData = eventSelectCharactorDataList[senshuCnt];
            senshuCnt++;
        }
    }
    
    /// <summary>
    /// While picked members remain, the script jumps back to the command's jump target. Together
    /// with ChousiUpResult this repeats a script block once per member.
    /// </summary>
    public void ChousiUpLoop(cCommandData command_data)
    {

        if (senshuCnt < eventSelectCharactorDataList.Count)
        {
            if(command_data != null)
            {
                string target = command_data.GetJump();

                JumpToStep(target);
            }
        }
    }
    
    /// <summary>
    /// Sets the global flag and queues a KIKAN_UPDATE of type 3. Unlike SetItem it does not raise
    /// connectPlayNow.
    /// </summary>
    public void SetTensaiFlg()
    {
        cGlobalData.tensaiFlg = 1;//天災イベントフラグ
        int type = 3;//天災
                
        cEventConnectData set_data = new cEventConnectData();
        set_data.SetConnectType((int)cEventConnectData.eTYPE.KIKAN_UPDATE);
        set_data.SetData((int)cEventConnectData.eKIKAN_DATASET.TYPE, type);

        connectData.AddData(set_data);
    }
    
    /// <summary>
    /// Stores 13 in hasseiUpFlgKikan and queues a KIKAN_UPDATE of type 1. Like SetTensaiFlg, it
    /// does not raise connectPlayNow.
    /// </summary>
    public void SetHasseiUp()
    {
        cGlobalData.hasseiUpFlgKikan = 13;//発生率up
        int type = 1;//発生率
                
        cEventConnectData set_data = new cEventConnectData();
        set_data.SetConnectType((int)cEventConnectData.eTYPE.KIKAN_UPDATE);
        set_data.SetData((int)cEventConnectData.eKIKAN_DATASET.TYPE, type);

        connectData.AddData(set_data);
    }

    /// <summary>
    /// Sets the global flag and queues a KIKAN_UPDATE of type 2, again without raising
    /// connectPlayNow.
    /// </summary>
    public void SetTaisakuFlg()
    {
        cGlobalData.taisakuFlg = 1;//対策イベントフラグ
        int type = 2;//対策
                
        cEventConnectData set_data = new cEventConnectData();
        set_data.SetConnectType((int)cEventConnectData.eTYPE.KIKAN_UPDATE);
        set_data.SetData((int)cEventConnectData.eKIKAN_DATASET.TYPE, type);

        connectData.AddData(set_data);
    }

#endregion //Chousi

#region LEVELUP
    /// <summary>
    /// Clears the level-up flag and count, which ends the level-up display state.
    /// </summary>
    public void OnLevelUpEnd()
    {
        lvupFlg = 0;
        lvupDataMax = 0;
    }
#endregion //LEVELUP

#region SenshuToroku
    
    private void SetDraft()
    {
        // Caches how many draft candidates are in the global draft data.
        draftNum = cGlobalData.draftCharData.GetDataMax();
    }

    /// <summary>
    /// Fills the selection control with every draft candidate and opens the registration screen in
    /// draft mode. Skip flags are reset whenever candidates exist, even when no selection control
    /// is set.
    /// </summary>
    public void DraftSelect()
    {
		int senshu_max = cGlobalData.draftCharData.GetDataMax();
		if( senshu_max > 0 )
		{
			if( sentakuCtr != null )
			{
				sentakuCtr.Init();
        		for( int i = 0 ; i < senshu_max ; i++ )
        		{
        			sentakuCtr.AddSenshuTourokuPara( cGlobalData.draftCharData.member[ i ] );
        		}
	            if (senshu_max > 0)
	            {
	                sentakuCtr.OnOpenSenshuToroku();
					senshuSelectFlg=true;
					senshuSelectType = SENSHU_SENTAKUTYPE_DRAFTTOROKU;
	            }
	        }
	        skipFlg=false;
	        skipWait=0; 
	    }
    }
#endregion //SenshuToroku

#region KIZAI
    private void SetKizai()
    {
    	// eventkizaiType and eventkizaiNewLevel must be set before this runs. The old level is
    	// read from current equipment data before any change.
    	eventkizaiOldLevel = cGlobalData.kizaiData.GetKizaiLevel(eventkizaiType);	//キット以外はそのままの値を使用しておく
    	kizaiName         = cKizaiData.GetKizaiNameMaster      ( eventkizaiType, eventkizaiNewLevel );	//キット以外はそのままの値を使用しておく
    	// The new item uses the buy price, while the old item below uses the sell price, so the
    	// two can be shown as cost and trade-in.
    	kizaiNedan        = cKizaiData.GetKizaiBuyMoneyMaster  ( eventkizaiType, eventkizaiNewLevel );	//キット以外はそのままの値を使用しておく
    	kizaiOldName      = cKizaiData.GetKizaiNameMaster      ( eventkizaiType, eventkizaiOldLevel );	//キット以外はそのままの値を使用しておく
    	kizaiOldNedan     = cKizaiData.GetKizaiSellMoneyMaster ( eventkizaiType, eventkizaiOldLevel );	//キット以外はそのままの値を使用しておく
		cGlobalData.AddDebugStr("eventkizaiType:" + eventkizaiType + " eventkizaiNewLevel:" + eventkizaiNewLevel + " eventkizaiOldLevel:" + eventkizaiOldLevel);
    }

#endregion //KIZAI

#region ITEM
	/// <summary>
	/// Queues a SET_ITEM record with Value as an int, defaulting to 1 when there is no command or
	/// the value does not parse. Both connectPlayNow and connectWait are raised, so the script
	/// waits for the result used by ItemResult.
	/// </summary>
	private void SetItem(cCommandData command_data)
	{
		string itempara = "1";
		if( command_data != null )
		{
        	itempara    = command_data.GetValue();
        }
		int item_para = 0;
        if (int.TryParse(itempara, out item_para))
        {
        }
		else
		{
            item_para = 1;
		}

		cEventConnectData set_data = new cEventConnectData();
		set_data.SetConnectType ((int)cEventConnectData.eTYPE.SET_ITEM);
		set_data.SetData ((int)cEventConnectData.eSET_ITEM_DATASET.ITEM_PARA, item_para);
		connectData.AddData(set_data);
		connectPlayNow =true;
		connectWait = true;
	}
	
	/// <summary>
	/// Shows the obtained item message in red and, when a popup control exists, fills it with the
	/// item's icon, plate and name. It then sets iconPopupOpenFlg. The icon is set only when both
	/// the item master and its icon resource are found.
	/// </summary>
	public void ItemResult ()
	{
		//背景はだいたい固定
		cCommandData bg_cmd_data = new cCommandData();
		bg_cmd_data.SetCmd("tab");
		bg_cmd_data.SetValue("");
		SetNafuda(bg_cmd_data);

		//テキストイベント
		string text = itemResultName + "を手に入れた！";

        cCommandData cmd_data = new cCommandData ();
        cmd_data.SetCmd ("msg");
        cmd_data.SetMsgType ("stop_clr");
		SetFontColor("red");
        cmd_data.SetValue (text);
        SetText (cmd_data);
        if(pPopupCtr != null)
        {
			cServerConnectManager.cMasterItemInfo ResultItemInfo = cSystem.DatabaseMgr.GetItem(itemId);
			if( ResultItemInfo != null )
			{
        		if( ResultItemInfo.icon_resource != null )
        		{
        			pPopupCtr.SetIconItem ((cAssetBundleInfo)ResultItemInfo.icon_resource.AssetBundleInfo);
				}
			}
       		pPopupCtr.SetIconPlate (cItemData.LoadItemPlate());
       		pPopupCtr.SetIconName(itemResultName);
       		pPopupCtr.OnSetItemType ();
        	iconPopupOpenFlg=1;
		}
	}
#endregion //ITEM
	
#region KIFUKIN
	/// <summary>
	/// Adds the pending donation money to local user data and clears it, so a second call adds 0.
	/// The message uses the amount captured first.
	/// </summary>
	public void KifukinResult ()
	{
		//背景はだいたい固定
		cCommandData bg_cmd_data = new cCommandData();
		bg_cmd_data.SetCmd("tab");
		bg_cmd_data.SetValue("");
		SetNafuda(bg_cmd_data);

		string text = "";
		float hoseiTi = 0f;
		int addMoney = cGlobalData.kifuMoney;
		cSystem.PrefMgr.UserData.AddMoney(cGlobalData.kifuMoney);			//ローカルデータ
		cGlobalData.kifuMoney = 0;
		if(pSceneLobby != null)
		{
			pSceneLobby.pHeaderUi.UpdateMoneyText();
		}
		text = "試合に勝利したことで"+ addMoney + "Gzを取得しました。";

		//マネージャーの効果
		if(cGlobalData.manager_data != null && cGlobalData.manager_data.Count > 0)
		{
			// The manager bonus only adds a line to the text, with the percentage rounded to the
			// nearest int. addMoney is not changed here.
			hoseiTi = cGlobalData.GetManagerHoseiTi(cGlobalData.manager_data[0].GetNowzai());
			text += "\nマネージャーの財務効果で取得Gzが"+ Mathf.RoundToInt(hoseiTi)+ "%UP!";
		}
		
		//テキストイベント
        cCommandData cmd_data = new cCommandData ();
        cmd_data.SetCmd ("msg");
        cmd_data.SetMsgType ("stop_clr");
		SetFontColor("red");
        cmd_data.SetValue (text);
        SetText (cmd_data);

	}
#endregion //KIFUKIN

#region CPULEVEL
	/// <summary>
	/// Shows how the opponent CPU level changed. 1 means stricter, with a stronger wording when
	/// eventVictoryType is 1, and 2 means looser. Any other non-zero value shows an empty message.
	/// The result is reset to 0 on every call, so the message appears at most once.
	/// </summary>
	public void CpuLevelResult ()
	{
		string text = "";

		if (cGlobalData.cpuLvResult == 0)
		{
			//なにもなし
		}
		else
		{
			//背景はだいたい固定
			cCommandData bg_cmd_data = new cCommandData();
			bg_cmd_data.SetCmd("tab");
			bg_cmd_data.SetValue("");
			SetNafuda(bg_cmd_data);

			if (cGlobalData.cpuLvResult == 1)
			{
				//対戦相手の管理UPのメッセージ作成
				if (eventVictoryType == 1)
				{
					SetFontColor("blue");

					text = "次回の大会から対戦高校の";
					text += "\nマークがより一層厳しくなります。";
				}
				else
				{
					SetFontColor("blue");
					text = "次回の大会から対戦高校の";
					text += "\nマークが厳しくなります。";

				}
			}
			else if (cGlobalData.cpuLvResult == 2)
			{
				SetFontColor("red");
				text = "次回の大会から対戦高校の";
				text += "\nマークが少しゆるくなります。";

			}
			
			//テキストイベント
	        cCommandData cmd_data = new cCommandData ();
	        cmd_data.SetCmd ("msg");
	        cmd_data.SetMsgType ("stop_clr");
	        cmd_data.SetValue (text);
	        SetText (cmd_data);
			// Holds the scenario from moving on while the message is shown.
			nextScenarioFlg = false;//出現するまでの演出を待つ

		}

		cGlobalData.cpuLvResult = 0;

	}
#endregion //CPULEVEL

#region FINISHERSELECT
	/// <summary>
	/// Picks up to three members who have a finisher to learn and opens the finisher selection.
	/// Value "投手" selects pitchers (mainposition 1). Any other value, including no command, selects
	/// members with mainposition above 1.
	/// </summary>
	public void FinisherSelect(cCommandData command_data)
    {
        string senshuPossitonStr = "野手";
        string otherSampleStr = "none";
		if( command_data != null )
		{
			senshuPossitonStr = command_data.GetValue();
			otherSampleStr = command_data.GetValue2();
		}

		int senshuFlg = 0;
		if(senshuPossitonStr == "投手")
        {
        	senshuFlg = 0;//投手取得
        }
        else
        {
        	senshuFlg = 1;//野手取得
        }
       
       	if( eventSelectCharactorDataList == null )
    	{
    		eventSelectCharactorDataList = new List<cCharactorData.Parameta>();
    	}
    	eventSelectCharactorDataList.Clear();
    	
 		List<int> tmpList = new List<int>();
       int i = 0;
       for (i = 0; i < cGlobalData.teamdata[0].teammember.Count; i++)
       {
            int senshuMainPosition = cGlobalData.teamdata[0].teammember[i].mainposition;
            int senshuBirth = cGlobalData.teamdata[0].teammember[i].year;
            if (senshuFlg == 0)
            {
            	//投手絞り込み
            	if(senshuMainPosition != 1)
            	{
            		continue;
            	}
            }
            else
            if (senshuFlg == 1)
            {
            	//野手絞り込み
            	if(senshuMainPosition <= 1)
            	{
            		continue;
            	}
            }
            if (cGlobalData.teamdata[0].teammember[i].GetFinisherShutoku())
            {
                tmpList.Add(i);
            }
       }
		int maxNum = 3;
		//条件を満たした選手が３人以下の場合
        if (tmpList.Count <= maxNum)
        {
	        for (i = 0; i < tmpList.Count; i++)
	        {
	            eventSelectCharactorDataList.Add(cGlobalData.teamdata[0].teammember[tmpList[i]]);
	        }
		}
		//条件を満たした選手が３人より多い場合
		else
		{
			for( i = 0 ; i < maxNum ; i ++ )
			{
				int randomIndex = UnityEngine.Random.Range( 0, tmpList.Count );
				eventSelectCharactorDataList.Add( cGlobalData.teamdata[ 0 ].teammember [ tmpList[randomIndex] ] );
				tmpList.RemoveAt(randomIndex);
			}
		}

        tmpList.Clear();

        //UIの起動
        if (sentakuCtr != null)
        {
            int intMax = eventSelectCharactorDataList.Count;

			sentakuCtr.Init();
            intMax = eventSelectCharactorDataList.Count;

            for (i = 0; i < intMax; i++)
            {
                sentakuCtr.AddSenshuId(eventSelectCharactorDataList[i].id);
            }

            // The selection UI opens only when at least one member was picked. The skip flags
            // below are reset even when nothing opens.
            if (intMax > 0)
            {
                sentakuCtr.OnOpenFinisher();
                senshuSelectFlg = true;
                senshuSelectType = SENSHU_SENTAKUTYPE_FINISHER;
            }
        }

        skipFlg = false;
        skipWait = 0;
    }
#endregion //FINISHERSELECT

}
