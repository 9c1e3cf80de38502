/*
 * Handles the script commands and UI callbacks of the ADV player that involve players, names and
 * playback flow. A player chosen by selection or by SetSenshu is kept in senshuData, and that
 * player is read by the finisher lottery, the finisher grant and the name substitutions. Results
 * that need further work are queued into connectData as cEventConnectData entries, usually with
 * connectPlayNow and sometimes connectWait set. GetSpecialName turns script keywords into
 * background resource names or display text, drawing on global save data and on player fields. The
 * queue of upcoming event files lives in the three-slot cGlobalData.eventLoadName array:
 * OnSetEventFileName fills it, OnNextEvent shifts it forward and OnCheckEventPlay tests its first
 * slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using Library.Common;
using Library.FileSystemEx;

/// <summary>
/// ADVシーンを再生するクラス.
/// 一応スクリプトクラス名で..
/// </summary>
public partial class cAdvScriptPlayer : cMonoBehaviourEx {

	/// <summary>
	/// Runs after the player selection UI finishes and acts on the mode held in senshuSelectType.
	/// It always resets that mode to NONE at the end, so the next selection starts from a clean
	/// state.
	/// </summary>
	public void OnSenshuSentakuAfter()
	{
		// Stays -1 when sentakuCtr is null, and the log and the captain branch below then use -1
		// as the chosen id.
		int selectCharId = -1;

		//選択後の遷移
		if( sentakuCtr != null )
		{
			selectCharId = sentakuCtr.GetSelectCharId();

			// In draft registration mode senshuData is not touched and keeps whatever value it had
			// before.
			if( senshuSelectType == SENSHU_SENTAKUTYPE_DRAFTTOROKU )
			{
				List<int>	idlist = sentakuCtr.GetSelectIdList();
				// A non-empty selection list queues a data-read connect entry, while a null or
				// empty list clears the draft character data instead.
				if( idlist != null && idlist.Count > 0 )
				{
					cEventConnectData c = new cEventConnectData();
					c.SetConnectType( (int)cEventConnectData.EConnectType.SET_SENSHU_SENTAKUDATAREAD );
					connectData.AddData( c );
					connectPlayNow = true;
				}
				else
				{
					cGlobalData.draftCharData.ParamClear();
				}
			}
			else
			{
				// In every other mode the current player is looked up by id in team 0, and any
				// null result is only logged below.
				senshuData = cGlobalData.teamdata[0].GetCheckID( selectCharId );
			}
		}

		// Cleared whether or not sentakuCtr existed.
		senshuSelectFlg = false;

		cGlobalData.AddDebugStr( "OnSenshuSentakuAfter selectCharId:"+selectCharId );
		if( senshuData == null )
		{
			cGlobalData.AddDebugStr( "ERROR senshuData == null" );
		}

		//キャプテン選択
		if( senshuSelectType == SENSHU_SENTAKUTYPE_CAPTAIN )
		{
			//キャプテン選手再設定
			cGlobalData.teamdata[0].captainId = selectCharId;

			//ポップアップ表示
			cEventConnectData c = new cEventConnectData();
			// The captain id was set just above from selectCharId, and the same id is passed in
			// data slot 0 so the popup can show the new captain.
			c.SetConnectType( (int)cEventConnectData.EConnectType.CAPTAIN_POPUP );
			c.SetData( 0 , selectCharId );
			connectData.AddData( c );
		}

		senshuSelectType = SENSHU_SENTAKUTYPE_NONE;
	}

	/// <summary>
	/// Runs a probability check for a finisher. The command's first value is a formula that uses
	/// stat keywords, and its second value is the upper bound of a random roll, which defaults to
	/// "10" when there is no command. Stat keywords are replaced by numbers, parenthesised groups
	/// are evaluated first and then the whole expression, and the check succeeds when a roll in [0,
	/// bound] is at most the result.
	/// </summary>
	public void FinisherChusen( cCommandData command_data )
	{
		string keisansikiStr = string.Empty;
		string kizyungenStr = "10";
		if( command_data != null )
		{
			keisansikiStr = command_data.GetValue();
			kizyungenStr = command_data.GetValue2();
		}

		if( senshuData != null )
		{
			// The order matters here: "スタミナ" must be replaced before "スタ", or the shorter keyword
			// would turn it into a number followed by "ミナ".
			keisansikiStr = keisansikiStr.Replace( "球威" ,	""+senshuData.GetNowFst() );
			keisansikiStr = keisansikiStr.Replace( "変化" ,	""+senshuData.GetNowBrk() );
			keisansikiStr = keisansikiStr.Replace( "スタミナ" ,	""+senshuData.GetNowSta() );
			keisansikiStr = keisansikiStr.Replace( "スタ" ,	""+senshuData.GetNowSta() );
			keisansikiStr = keisansikiStr.Replace( "ｽﾀﾐﾅ" ,	""+senshuData.GetNowSta() );
			keisansikiStr = keisansikiStr.Replace( "巧打" ,	""+senshuData.GetNowTec() );
			keisansikiStr = keisansikiStr.Replace( "長打" ,	""+senshuData.GetNowPow() );
			keisansikiStr = keisansikiStr.Replace( "守走" ,	""+senshuData.GetNowRun( false ) );
		}
		else
		{
			// With no current player every stat counts as 1, so the formula still reduces to plain
			// numbers.
			keisansikiStr = keisansikiStr.Replace( "球威" ,	"1" );
			keisansikiStr = keisansikiStr.Replace( "変化" ,	"1" );
			keisansikiStr = keisansikiStr.Replace( "スタミナ" ,	"1" );
			keisansikiStr = keisansikiStr.Replace( "スタ" ,	"1" );
			keisansikiStr = keisansikiStr.Replace( "ｽﾀﾐﾅ" ,	"1" );
			keisansikiStr = keisansikiStr.Replace( "巧打" ,	"1" );
			keisansikiStr = keisansikiStr.Replace( "長打" ,	"1" );
			keisansikiStr = keisansikiStr.Replace( "守走" ,	"1" );
		}
		cGlobalData.AddDebugStr( "FinisherChusen keisansikiStr:"+keisansikiStr );

		//計算式を解読
		List<string> keisansiki_list = new List<string>();

		// Splitting on ")" leaves pieces of the form prefix + "(" + inner. For example,
		// "10＋(球威×2)" with a stat of 30 becomes the piece "10＋(30×2"; the inner "30×2" evaluates
		// to 60, giving "10＋60", which the final pass evaluates to 70.
		string []stringSeparators = new string[] { ")" };
		string []result = keisansikiStr.Split( stringSeparators , System.StringSplitOptions.RemoveEmptyEntries);
		string keisansiki = string.Empty;
		if( result != null && result.Length > 0 )
		{
			for( int i = 0 ; i < result.Length ; i++ )
			{
				int brackstindex = result[i].IndexOf( "(" );
				string keisansekiStr = string.Empty;
				string keisansuStr = string.Empty;
				// If there is text before the bracket it is kept as it is, and only the text after
				// the bracket is evaluated.
				if( brackstindex > 0 )
				{
					keisansekiStr = result[i].Substring( 0 , brackstindex );
					keisansuStr = result[i].Substring( brackstindex+1 , result[i].Length-brackstindex-1 );
					keisansuStr = string.Empty+ KeisansikiInt( keisansuStr );
					keisansiki = keisansiki + string.Empty + keisansekiStr + keisansuStr;
				}
				else if( brackstindex == 0 )
				{
					keisansuStr = result[i].Substring( brackstindex+1 , result[i].Length-brackstindex-1 );
					keisansuStr = string.Empty+ KeisansikiInt( keisansuStr );
					keisansiki = keisansiki + string.Empty + keisansuStr;
				}
				else
				{
					// A piece with no bracket, such as a tail after the last ")", is copied
					// unchanged.
					keisansiki = keisansiki + string.Empty + result[i];
				}
			}
		}
		int resultChekc = KeisansikiInt( keisansiki );

		int kizyunInt = 0;
		bool kakuritu_hantei = false;
		//確立判定
		if( int.TryParse( kizyungenStr , out kizyunInt ) )
		{
			// Unity's float Random.Range can return the bound itself. With bound 10 and result 3
			// the check passes for rolls from 0 to 3, about 30% of the time. A result at or above
			// the bound always passes, and a negative result never does.
			float keisanResult = Random.Range( 0f , (float)kizyunInt );
			kakuritu_hantei = keisanResult <= resultChekc;
			cGlobalData.AddDebugStr( "FinisherChusen keisanResult:"+resultChekc+ " rand:"+keisanResult );
		}
		else
		{
			// If the bound does not parse, no roll is made and the check stays failed unless the
			// override below applies.
			kizyunInt = -1;
		}

		//必ず勝利
		if( cGlobalData.scheduleY == 1 )
		{
			// When scheduleY is 1 the check passes no matter what the roll was.
			kakuritu_hantei = true;
		}

		if( ! kakuritu_hantei )
		{
			// On failure the script jumps to the "shutokung" step and queues a text change with
			// value 3. Both connect flags are set so that the queued entry plays and the player
			// waits for it.
			JumpToStep( "shutokung" );

			cEventConnectData c = new cEventConnectData();
			c.SetConnectType( (int)cEventConnectData.EConnectType.TEXT_CHANGE );
			c.SetData( 0 , 3 );
			connectData.AddData( c );
			connectPlayNow = true;
			connectWait = true;
		}
		else
		{
			// On success a base popup is queued with the player id, or 0 when there is no player,
			// and the fixed values 105 and 100 in slots 1 and 2.
			cEventConnectData c = new cEventConnectData();
			c.SetConnectType( (int)cEventConnectData.EConnectType.POPUPBASE );
			if( senshuData != null )
			{
				c.SetData( 0 , senshuData.id );
			}
			else
			{
				c.SetData( 0 , 0 );
			}
			c.SetData( 1 , 105 );
			c.SetData( 2 , 100 );
			connectData.AddData( c );
			connectPlayNow = true;
			connectWait = true;
		}
		return;
	}

	//引数付き計算式(入力が整数値で返却値も整数値なバージョン)
	public int KeisansikiInt( string siki_str )
	{
		// Evaluates a formula strictly left to right with the full-width operators ＋－×÷ and no
		// precedence. For example, "2＋3×4" gives 2, then 5, then 20. A token that is not an
		// integer counts as 0, and division by 0 is skipped, which leaves the running value
		// unchanged. The value is kept as a float and truncated only on return, so "7÷2×2" gives
		// 7. An empty string returns 0, and a leading "－5" gives 0 − 5 = −5.
		float calc_result = 0;
		int separator_index = 0;
		// The value 5000 is a marker meaning that no operator was found at or after
		// separator_index.
		int separator_min = 5000;

		int keisan_count = siki_str.Length;
		int old_separator_type = 0;
		int separator_type = 0;
		int loop_count = 0;

		string num_str = string.Empty;
		int num_int = 0;

		while( keisan_count > 0 )
		{
			int tmp_index = 0;
			separator_min = 5000;

			// Each pass finds the nearest of the four operators after the current position and
			// records which one it is.
			tmp_index = siki_str.IndexOf( "＋" , separator_index );
			if( tmp_index >= 0 && separator_min > tmp_index )
			{
				separator_min = tmp_index;
				separator_type = 0;
			}
			tmp_index = siki_str.IndexOf( "－" , separator_index );
			if( tmp_index >= 0 && separator_min > tmp_index )
			{
				separator_min = tmp_index;
				separator_type = 1;
			}
			tmp_index = siki_str.IndexOf( "×" , separator_index );
			if( tmp_index >= 0 && separator_min > tmp_index )
			{
				separator_min = tmp_index;
				separator_type = 2;
			}
			tmp_index = siki_str.IndexOf( "÷" , separator_index );
			if( tmp_index >= 0 && separator_min > tmp_index )
			{
				separator_min = tmp_index;
				separator_type = 3;
			}
			// When no operator is left, the final token is applied with the previous operator and
			// keisan_count = 0 ends the loop. A lone number such as "42" goes through here on the
			// first pass and is added to 0.
			if( separator_min == 5000 )
			{
				num_str = siki_str.Substring( separator_index );
				if( int.TryParse( num_str , out num_int ) )
				{
				}
				else
				{
					num_int = 0;
				}
				switch( old_separator_type )
				{
					case 0:
						calc_result = calc_result + (num_int*1);
						break;
					case 1:
						calc_result = calc_result - (num_int*1);
						break;
					case 2:
						calc_result = calc_result * (num_int*1);
						break;
					case 3:
						if( num_int == 0 )
						{
						}
						else
						{
							calc_result = calc_result / (num_int*1);
						}
						break;
					default:
						break;
				}
				separator_index = separator_min+1;
				keisan_count = 0;
				continue;
			}

			// The first token seeds the running value instead of being combined with it.
			if( loop_count == 0 )
			{
				//初回だけの処理
				num_str = siki_str.Substring( separator_index , separator_min-separator_index );
				if( int.TryParse( num_str , out num_int ) )
				{
				}
				else
				{
					num_int = 0;
				}
				calc_result = (num_int*1);
				separator_index = separator_min+1;

			}
			else
			{
				//全部取得処理
				num_str = siki_str.Substring( separator_index , separator_min-separator_index );
				if( int.TryParse( num_str , out num_int ) )
				{
				}
				else
				{
					num_int = 0;
				}
				switch( old_separator_type )
				{
					case 0:
						calc_result = calc_result + (num_int*1);
						break;
					case 1:
						calc_result = calc_result - (num_int*1);
						break;
					case 2:
						calc_result = calc_result * (num_int*1);
						break;
					case 3:
						if( num_int == 0 )
						{
						}
						else
						{
							calc_result = calc_result / (num_int*1);
						}
						break;
					default:
						break;
				}
				separator_index = separator_min+1;

			}
			// The operator found in this pass is the one applied to the next token.
			old_separator_type = separator_type;

			loop_count++;
		}

		return (int)calc_result;
	}
	/// <summary>
	/// Parses a finisher id from the command. When the id is 0 or more and a current player is set,
	/// each team 0 member whose id matches gets that finisher with its level set to 1.
	/// </summary>
	public void FinisherGet( cCommandData command_data )
	{
		string finisherIdStr = string.Empty;
		if( command_data != null )
		{
			finisherIdStr = command_data.GetValue();
		}
		cGlobalData.AddDebugStr( "FinisherGet finisherIdStr:"+finisherIdStr );
		int finishId = -1;
		if( int.TryParse( finisherIdStr , out finishId ) )
		{
		}
		else
		{
			finishId = -1;
		}

		cGlobalData.AddDebugStr( "FinisherGet finishid:"+finishId );
		if( finishId >= 0 && senshuData != null )
		{
			int playerId = senshuData.id;
			for( int index = 0 ; index < cGlobalData.teamdata[0].teammember.Count ; index++ )
			{
				if( playerId == cGlobalData.teamdata[0].teammember[index].id )
				{
					cGlobalData.teamdata[0].teammember[index].SetFinisher( finishId );
					cGlobalData.teamdata[0].teammember[index].SetFinisherLv( 1 );
				}
			}
		}
	}

	/// <summary>
	/// Chooses the current player from the command. "team" indexes the team 0 roster, and the id is
	/// checked against the roster count before indexing. "order" takes whatever GetOrderMember
	/// returns. An id that does not parse stays 0, and an unknown type leaves senshuData unchanged.
	/// </summary>
	private void SetSenshu( cCommandData command_data )
	{
		if( command_data == null )
		{
			return;
		}

		string id_type = command_data.GetValue();
		int id = 0;
		int.TryParse( command_data.GetValue2() , out id );
		switch( id_type )
		{
			case "team":
				if( id < cGlobalData.teamdata[0].teammember.Count )
				{
					senshuData = cGlobalData.teamdata[0].teammember[id];
				}
				break;

			case "order":
				senshuData = cGlobalData.teamdata[0].GetOrderMember( id );
				break;

			default:
				break;

		}
	}

	//ユーザー名登録
	public void UserNameTouroku()
	{
		// Shows and initialises the name entry UI and raises userNameTourokuFlg.
		// UserNameTourokuEnd hides the UI and lowers the flag again.
		userNameCtrlObj.SetActive( true );
		userNameCtrl.Init();
		userNameTourokuFlg = true;
	}
	public void UserNameTourokuEnd()
	{
		userNameCtrlObj.SetActive( false );
		userNameTourokuFlg = false;
	}

	//Window表示
	public void WindowOn()
	{
		// Each object is null-checked on its own, so a missing object does not stop the others
		// from being shown.
		if(windowTextObj!=null)
		{
			windowTextObj.SetActive( true );
		}
		if( pLogButtonObj != null )
		{
			pLogButtonObj.SetActive( true );
		}
		if( pSkipButtonObj != null )
		{
			pSkipButtonObj.SetActive( true );
		}
	}
	//Window非表示
	public void WindowOff()
	{
		if( pWindowTextObj != null )
		{
			pWindowTextObj.SetActive( false );
		}
		if( pLogButtonObj != null )
		{
			pLogButtonObj.SetActive( false );
		}
		if( pSkipButtonObj != null )
		{
			pSkipButtonObj.SetActive( false );
		}
	}

	//チュートリアル用ファンファーレ待機フラグ
	public void TutorialWait( cCommandData command_data )
	{
		// An id that does not parse is stored as -1. The wait flag stays raised until
		// OnTutorialSinkou clears it, and callers read it through GetTutorialWaitFlag and
		// GetTutorialAnimeId.
		string id_str = command_data.GetValue();
		int id = 0;
		if( int.TryParse( id_str , out id ) )
		{
		}
		else
		{
			id = -1;
		}
		tutorialWaitFlag = true;
		tutorialAnimeId = id;
	}
	public bool GetTutorialWaitFlag()
	{
		return tutorialWaitFlag;
	}
	public void OnTutorialSinkou()
	{
		tutorialWaitFlag = false;
	}
	public int GetTutorialAnimeId()
	{
		return tutorialAnimeId;
	}

	// ========季節アニメーションの表示==========
	public void SessionAnime( cCommandData command_data )
	{
		if( command_data == null )
		{
			return;
		}

		//演出No
		string	command_str = command_data.GetValue();
		int command_id = 0;
		//数値化
		if( int.TryParse( command_str , out command_id ) )
		{
		}
		else
		{
			command_id = -1;
		}

		// Enum.IsDefined guards the cast, so only values defined in eOccurenceType are played. The
		// -1 from a failed parse plays only if that value is defined.
		if( OccurrenceCtrl != null && System.Enum.IsDefined( typeof(telvarenDefine.eOccurenceType) , command_id ) )
		{
			telvarenDefine.eOccurenceType oc_type = (telvarenDefine.eOccurenceType)command_id;
			OccurrenceCtrl.Play( oc_type );
		}
	}
	// =================

	//スペシャル文字列変換
	public string GetSpecialName( string get_name )
	{
		// Maps a script keyword, often with both Japanese and romanised aliases, to a resource
		// name or display text. Any string that matches no case is returned unchanged, so ordinary
		// text passes straight through.
		string playerGetName = get_name;
		//特殊な文字列分岐
		switch( playerGetName )
		{
			case "gaikan":
			case "外観":
				{
					return "ks_kyo_bg_015";
				}
			case "busitu":
			case "部室":
				{
					return "ks_kyo_bg_009";
				}
			case "gamebg":
			case "taikaihaikei":
			case "大会背景":
			case "guraundo":
			case "グラウンド":
			case "メイン背景":
				{
					//甲子園期間中
					if( cGlobalData.GetKousienChu() )
					{
						return "ks_kyo_bg_015";
					}

					//合宿中：伏線
					if( cGlobalData.gasshukuFlg != 0 )
					{
						return "ks_kyo_bg_007";
					}

					// Reached only outside the Koshien period and when gasshukuFlg is 0. Levels
					// 0–1 give bg 005, levels 3–4 give bg 007, and 2 or any other value gives bg
					// 006.
					switch( eventMyLevel )
					{
						//学校グラウンド
						case 0 :
						case 1 :
						{
							return "ks_kyo_bg_005";
						}

						//ハイツ蜂屋
						default:
						case 2 :
						{
							return "ks_kyo_bg_006";
						}

						//温泉宿死点
						case 3 :
						case 4 :
						{
							return "ks_kyo_bg_007";
						}
					}

				}
			case "学校グラウンド":
				{
					// Uses the same level mapping as above, but without the Koshien and training
					// camp checks.
					switch( eventMyLevel )
					{
						//学校グラウンド
						case 0 :
						case 1 :
						{
							return "ks_kyo_bg_005";
						}

						//ハイツ蜂屋
						default:
						case 2 :
						{
							return "ks_kyo_bg_006";
						}

						//温泉宿死点
						case 3 :
						case 4 :
						{
							return "ks_kyo_bg_007";
						}
					}
				}
			case "スポーツ用品店":
			{
				return "ks_kyo_bg_011";
			}
			case "gamename":
			case "taikaimei":
			case "大会名":
			{
				// The tournament name depends on eventMonth and eventWeek, so month 8 week 3
				// returns the summer semifinal name. A week with no match breaks out of the inner
				// switch, and any unmatched month or week falls through to the practice game name.
				switch( eventMonth )
				{
					//夏甲子園予選
					case 7:
					{
						switch( eventWeek )
						{
							case 2:
								return "夏の甲子園野球大会予選一回戦";
							case 3:
								return "夏の甲子園野球大会予選二回戦";
							case 4:
								return "夏の甲子園野球大会予選決勝";
						}
						break;
					}

					//夏甲子園
					case 8:
					{
						switch( eventWeek )
						{
							case 2:
								return "夏の甲子園野球大会一回戦";
							case 3:
								return "夏の甲子園野球大会準決勝";
							case 4:
								return "夏の甲子園野球大会決勝";
						}
						break;
					}
					//秋
					case 10:
					{
						switch( eventWeek )
						{
							case 1:
								return "秋季野球県大会";
							case 2:
								return "秋季野球地区大会";
							case 3:
								return "秋季野球地区大会";
						}
						break;
					}

					//春甲子園
					case 3:
					{
						switch( eventWeek )
						{
							case 2:
								return "春の甲子園野球大会一回戦";
							case 3:
								return "春の甲子園野球大会準決勝";
							case 4:
								return "春の甲子園野球大会決勝";
						}
						break;
					}
				}

				//通常
				return "練習試合";
			}

			case "myschool":
			case "jikou":
			case "自校":
			{
				// Without a preference manager a fixed placeholder school name is returned.
				if( cSystem.PrefMgr != null )
				{
					return cSystem.PrefMgr.UserData.Sname;
				}
				else
				{
					return "高校名";
				}
			}
			case "enemyschool":
			case "aitekou":
			case "相手校":
			case "学校名":
			{
				return cGlobalData.opponentname;
			}
			case "username":
			case "ユーザ名":
			case "ユーザー名":
			{
				if( cSystem.PrefMgr != null )
				{
					return cSystem.PrefMgr.UserData.Uname;
				}
				else
				{
					return "ユーザー名";
				}
			}
			case "managername":
			case "マネージャー名":
			{
				if( managerData != null )
				{
					return managerData.name;
				}
				return string.Empty;
			}
			case "managerfullname":
			case "マネージャーのフルネーム":
			case "フルネームマネージャー名":
			{
				if( managerData != null )
				{
					return managerData.GetFullName();
				}
				return string.Empty;
			}
			case "マネージャーのフルネーム（かな）":
			case "フルネームマネージャー名（かな）":
			{
				if( managerData != null )
				{
					// Returns the full name followed by its reading in parentheses.
					return managerData.GetFullName()+"("+managerData.GetFullNameYomi()+")";
				}
				return string.Empty;
			}
			case "マネージャー立ち絵":
			case "マネージャー種類":
			{
				if( managerData != null )
				{
					return managerData.kind;
				}
				return string.Empty;
			}

			//======================================================
			//練習選択で使用
			//======================================================
			case "機材練習":
			{
				// Types 0–5 match the first six names in GetTrainingName, and any other value
				// falls back to the type 0 name.
				switch( eventkizaiType )
				{
					case 0:
						return "投球練習";
					case 1:
						return "変化練習";
					case 2:
						return "基礎練習";
					case 3:
						return "打撃練習";
					case 4:
						return "筋力練習";
					case 5:
						return "守備練習";
					default:
						return "投球練習";
				}
			}

			case "機材名":
			{
				return kizaiName;
			}
			case "機材値段":
			{
				return kizaiNedan.ToString();
			}
			case "旧機材名":
			{
				return kizaiOldName;
			}
			case "旧機材値段":
			{
				return kizaiOldNedan.ToString();
			}

			//ドラフト選手名
			case "ドラフト選手名1":
			case "ドラフト選手名１":
				{
					// Draft slot n returns the family name of member n only when GetDataMax() is
					// at least n; otherwise it returns empty text.
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 1 ? string.Empty : cGlobalData.draftCharData.member[0].familyname;
				}
			case "ドラフト選手名2":
			case "ドラフト選手名２":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 2 ? string.Empty : cGlobalData.draftCharData.member[1].familyname;
				}
			case "ドラフト選手名3":
			case "ドラフト選手名３":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 3 ? string.Empty : cGlobalData.draftCharData.member[2].familyname;
				}
			case "ドラフト選手名4":
			case "ドラフト選手名４":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 4 ? string.Empty : cGlobalData.draftCharData.member[3].familyname;
				}
			case "ドラフト選手名5":
			case "ドラフト選手名５":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 5 ? string.Empty : cGlobalData.draftCharData.member[4].familyname;
				}
			case "ドラフト選手名6":
			case "ドラフト選手名６":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 6 ? string.Empty : cGlobalData.draftCharData.member[5].familyname;
				}
			case "ドラフト選手名4-6":
			case "ドラフト選手名４-６":
			case "ドラフト選手名４ー６":
				{
					// Joins draft members 4 to 6 with "、", placing a separator only between names
					// that are present. A count of 5 gives "name4、name5", and a count of 3 or less
					// gives empty text.
					if( cGlobalData.draftCharData != null )
					{
						string kagenStr = string.Empty;
						if( cGlobalData.draftCharData.GetDataMax() >= 4 )
						{
							kagenStr = kagenStr + cGlobalData.draftCharData.member[3].familyname;
						}
						if( cGlobalData.draftCharData.GetDataMax() > 4 )
						{
							kagenStr = kagenStr + "、";
						}
						if( cGlobalData.draftCharData.GetDataMax() >= 5 )
						{
							kagenStr = kagenStr + cGlobalData.draftCharData.member[4].familyname;
						}
						if( cGlobalData.draftCharData.GetDataMax() > 5 )
						{
							kagenStr = kagenStr + "、";
						}
						if( cGlobalData.draftCharData.GetDataMax() >= 6 )
						{
							kagenStr = kagenStr + cGlobalData.draftCharData.member[5].familyname;
						}
						return kagenStr;
					}
					return string.Empty;
				}

			//ドラフト守備位置
			case "ドラフト守備位置1":
			case "ドラフト守備位置１":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 1 ? string.Empty : GetPositionCategoryName( cGlobalData.draftCharData.member[0].mainposition );
				}
			case "ドラフト守備位置2":
			case "ドラフト守備位置２":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 2 ? string.Empty : GetPositionCategoryName( cGlobalData.draftCharData.member[1].mainposition );
				}
			case "ドラフト守備位置3":
			case "ドラフト守備位置３":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 3 ? string.Empty : GetPositionCategoryName( cGlobalData.draftCharData.member[2].mainposition );
				}
			case "ドラフト守備位置4":
			case "ドラフト守備位置４":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 4 ? string.Empty : GetPositionCategoryName( cGlobalData.draftCharData.member[3].mainposition );
				}
			case "ドラフト守備位置5":
			case "ドラフト守備位置５":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 5 ? string.Empty : GetPositionCategoryName( cGlobalData.draftCharData.member[4].mainposition );
				}
			case "ドラフト守備位置6":
			case "ドラフト守備位置６":
				{
					return cGlobalData.draftCharData == null || cGlobalData.draftCharData.GetDataMax() < 6 ? string.Empty : GetPositionCategoryName( cGlobalData.draftCharData.member[5].mainposition );
				}
			case "ドラフト人数":
				{
					return draftNum.ToString();
				}
			case "選手名":
				{
					return ( senshuData == null ? string.Empty : senshuData.familyname );
				}
			case "選手名（かな）":
				{
					return ( senshuData == null ? string.Empty : senshuData.familyname+"("+senshuData.familynamey+")" );
				}
			case "フルネーム選手名":
				{
					return ( senshuData == null ? string.Empty : senshuData.GetFullName() );
				}
			case "フルネーム選手名（かな）":
				{
					return ( senshuData == null ? string.Empty : senshuData.GetFullName()+"("+senshuData.GetFullNameYomi()+")" );
				}

			//オーダー
			case "守備位置":
				{
					return ( senshuData == null ? string.Empty : GetPositionCategoryName( senshuData.mainposition ) );
				}
				//ケガ関連
			case "ケガ選手名":
				{
					return kegaName;
				}
			case "ケガ期間":
				{
					return kegaWeek.ToString();
				}
			case "ケガ完治選手名":
				{
					return kegaKantiName;
				}

			//選手オーダー打順, ポジション対応
			case "オーダー選手名1":
			case "オーダー選手名2":
			case "オーダー選手名3":
			case "オーダー選手名4":
			case "オーダー選手名5":
			case "オーダー選手名6":
			case "オーダー選手名7":
			case "オーダー選手名8":
			case "オーダー選手名9":
			case "オーダー選手名10":
			case "オーダー選手名11":
			case "オーダー選手名12":
			case "オーダー選手名13":
			case "オーダー選手名14":
			case "オーダー選手名15":
			case "オーダー選手名16":
			case "オーダー選手名17":
			case "オーダー選手名18":
				{
					// Substring(7) removes the seven-character prefix and leaves the slot number.
					// Slot 1 maps to GetOrderMember(0).
					string indexStr = get_name.Substring( 7 );
					int index = 0;
					if( int.TryParse( indexStr , out index ) )
					{
						cCharactorData.Parameta orderData = cGlobalData.teamdata[0].GetOrderMember( index-1 );
						return ( orderData == null ? string.Empty : orderData.familyname );
					}
					return string.Empty;
				}
			case "オーダーポジション1":
			case "オーダーポジション2":
			case "オーダーポジション3":
			case "オーダーポジション4":
			case "オーダーポジション5":
			case "オーダーポジション6":
			case "オーダーポジション7":
			case "オーダーポジション8":
			case "オーダーポジション9":
			case "オーダーポジション10":
			case "オーダーポジション11":
			case "オーダーポジション12":
			case "オーダーポジション13":
			case "オーダーポジション14":
			case "オーダーポジション15":
			case "オーダーポジション16":
			case "オーダーポジション17":
			case "オーダーポジション18":
				{
					// This prefix is nine characters long, and the detailed position name is used
					// rather than the category name.
					string indexStr = get_name.Substring( 9 );
					int index = 0;
					if( int.TryParse( indexStr , out index ) )
					{
						cCharactorData.Parameta orderData = cGlobalData.teamdata[0].GetOrderMember( index-1 );
						return ( orderData == null ? string.Empty : GetPositionName( orderData.mainposition ) );
					}
					return string.Empty;
				}

			case "練習名":
				{
					// Looks up the training type assigned to the current player's id and turns it
					// into a name through GetTrainingName.
					return ( senshuData == null ? string.Empty : GetTrainingName( cGlobalData.trainingSettingList.GetTrainingType( senshuData.id ) ) );
				}

			case "アイテム名":
				{
					return itemName;
				}
			//甲子園優勝回数
			case "優勝回数":
				{
					// The total is the sum of the summer and spring win counts.
					int count = cGlobalData.victoryNatuCnt+cGlobalData.victoryHaruCnt;
					return count.ToString();
				}
			case "夏連覇数":
				{
					return cGlobalData.victoryChainNatuCnt.ToString();
				}
			case "春連覇数":
				{
					return cGlobalData.victoryChainHaruCnt.ToString();
				}
			case "夏何年ぶり":
				{
					return cGlobalData.victoryNoChainNatuCnt.ToString();
				}
			case "春何年ぶり":
				{
					return cGlobalData.victoryNoChainHaruCnt.ToString();
				}
			// チーム戦術　選手上昇人数
			case "効率上昇人数":
				{
					return chousiUpCount.ToString();
				}

		}
		return playerGetName;
	}

		//守備ポジション名取得
	private string GetPositionCategoryName( int position )
	{
		// Groups positions into pitcher, catcher, infield and outfield. Any other value returns
		// empty text.
		switch( position )
		{
			//ピッチャー
			case (int)cCharactorData.ePosition.PITCHER:
			{
				return "投手";
			}
			//キャッチャー
			case (int)cCharactorData.ePosition.CATCHER:
			{
				return "捕手";
			}
			case (int)cCharactorData.ePosition.FIRST:
			case (int)cCharactorData.ePosition.SECOND:
			case (int)cCharactorData.ePosition.THIRD:
			case (int)cCharactorData.ePosition.SHORT:
			{
				return "内野手";
			}
			case (int)cCharactorData.ePosition.LEFT:
			case (int)cCharactorData.ePosition.CENTER:
			case (int)cCharactorData.ePosition.RIGHT:
			{
				return "外野手";
			}
		}
		return string.Empty;
	}

	//守備位置名取得
	private string GetPositionName( int position )
	{
		// Gives one name for each of the nine field positions, and empty text for anything else.
		switch( position )
		{
			//ピッチャー
			case (int)cCharactorData.ePosition.PITCHER:
				{
					return "ピッチャー";
				}
			//キャッチャー
			case (int)cCharactorData.ePosition.CATCHER:
				{
					return "キャッチャー";
				}
			case (int)cCharactorData.ePosition.FIRST:
				{
					return "ファースト";
				}
			case (int)cCharactorData.ePosition.SECOND:
				{
					return "セカンド";
				}
			case (int)cCharactorData.ePosition.THIRD:
				{
					return "サード";
				}
			case (int)cCharactorData.ePosition.SHORT:
				{
					return "ショート";
				}
			case (int)cCharactorData.ePosition.LEFT:
				{
					return "レフト";
				}
			case (int)cCharactorData.ePosition.CENTER:
				{
					return "センター";
				}
			case (int)cCharactorData.ePosition.RIGHT:
				{
					return "ライト";
				}
		}
		return string.Empty;
	}

	private string GetTrainingName( int type )
	{
		// Types 0–6 have names, with 6 meaning rest, and any other value returns empty text.
		switch( type )
		{
			case 0:
			{
				return "投球練習";
			}
			case 1:
			{
				return "変化練習";
			}
			case 2:
			{
				return "基礎練習";
			}
			case 3:
			{
				return "打撃練習";
			}
			case 4:
			{
				return "筋力練習";
			}
			case 5:
			{
				return "守備練習";
			}
			case 6:
			{
				return "休息";
			}
		}
		return string.Empty;
	}

	//ADVをクリックしたとき
	public void OnClickScreen(){
		// Only raises the touch flag.
		touchFlg = true;
	}

	//バックログ用に表示部分をログ追加
	public void OnAddBackLogElement() {
		Debug.Log("<color=#00ff00>OnAddBackLogElement:"+backLogAddFlg+"</color>");
		// backLogAddFlg gates this so each displayed message is logged once. The flag is lowered
		// only when a backlog object actually received the entry.
		if(backLogAddFlg == false){
			return;	//バックログ用の処理が中断している場合は即終了
		}

		//表示中の名前欄UI名前取得
		string getText1 = string.Empty;
		if( nafudaText != null )
		{
			getText1 = nafudaText.text;

		}

		//テキストが全文流れていない場合の対策
		string getText2 = string.Empty;
		if( windowText != null )
		{
			// If the typewriter text has not finished, the full message is rebuilt from
			// messageTextTbl and shown, and textIndex jumps to the end. This way the log records
			// the whole line and the window stops mid-animation.
			if( textIndex < nowMessageMax )
			{
				//何も処理を入れていない状態からログに移動した場合
				StringBuilder sb = new StringBuilder();
				for( int i = 0 ; i < messageTextTbl.Count ; i++ )
				{
					sb.Append( messageTextTbl[i] );
				}
				drawMessage =  sb.ToString();
				windowText.text = drawMessage;
				textIndex = nowMessageMax;
			}
			getText2 =windowText.text;
		}

		//ログにテキストを追加
		if( pTrainingBackLog != null )
		{
			pTrainingBackLog.OnAddBackLogElementObj( getText1 , getText2 );
			backLogAddFlg = false;
		}
	}

	//バックログ用にイベントで切り替わったテキストのみログ追加
	public void OnAddBackLogElement( string set_msg ) {

		//テキストには何もいれない
		string getText1 = string.Empty;
		// This overload logs the given text with an empty name and neither checks nor clears
		// backLogAddFlg.
		string getText2 = set_msg;

		//ログにテキストを追加
		if( pTrainingBackLog != null )
		{
			pTrainingBackLog.OnAddBackLogElementObj( getText1 , getText2 );
		}

	}

	//バックログ表示処理
	public void OnDispBackLog() {
		pTrainingBackLog.OnDispBackLog();
	}

	//スキップボタン
	public void OnSkipButtonDown(){
		// Toggles skip mode and restarts the skip wait counter. OnSkipStop always turns skip mode
		// off.
		if( !skipFlg ){
			skipFlg = true;
		}else{
			skipFlg = false;
		}
		skipWait = 0;
	}
	//スキップボタン
	public void OnSkipStop(){
		skipFlg = false;
		skipWait = 0;
	}

	public void OnSetSiaiFlg( int siai_flg ){
		eventSiai = siai_flg;
	}

	public void OnSetSiaiResult( int siai_result){
		eventSiaiResult = siai_result;
	}

	public void OnSetEventFileName( string file_name , int set_index = 0 ){
		// Only slots 0–2 exist, and any other index is ignored. eventFileName takes the newest
		// name whichever slot it was written to.
		if( set_index > 2 || set_index < 0 ){
			return;
		}

		cGlobalData.eventLoadName[set_index] = file_name;
		eventFileName = file_name;
	}

	public void OnInitEventFileName(){
		// Empties all three slots, so eventFileName becomes empty as well.
		for( int index = 0 ; index < 3 ; index++ ){
			cGlobalData.eventLoadName[index] = string.Empty;
		}
		eventFileName = cGlobalData.eventLoadName[0];
	}

	//次のイベント再生の為にイベントロード名ズラし
	public void OnNextEvent(){
		 // Moves each queued name forward one slot and empties the last slot. eventFileName is not
		 // updated here.
		 cGlobalData.eventLoadName[0] = cGlobalData.eventLoadName[1];
		 cGlobalData.eventLoadName[1] = cGlobalData.eventLoadName[2];
		 cGlobalData.eventLoadName[2] = string.Empty;
	}

	//再生イベントはあるか
	public bool OnCheckEventPlay(){
		// An event is pending whenever slot 0 holds a non-empty name.
		if( cGlobalData.eventLoadName[0] != string.Empty ){
			return true;
		}
		return false;
	}


	//アイコンをタップ可能な状態に変更
	public void SetNextPushIconFlg( bool set_flg ){
		if(nextPushIconObj != null)
		{
			// Both icons follow the same flag, the push counter restarts from 0, and nextPushRun
			// is then called with the new state.
			nextPushIconObj.SetActive( set_flg );
		}

		if( nextPushIconObjAddition != null )
		{
			nextPushIconObjAddition.SetActive( set_flg );
		}
		nextPushIconFlg = set_flg;
		nextPushCnt = 0;
		nextPushRun();
	}

}
