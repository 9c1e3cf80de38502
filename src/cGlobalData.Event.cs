/*
 * Keeps the club-mode calendar and tournament progress in shared static fields and builds event
 * script names from them. AddSchedule advances the week, and UpdateTaikaiShutujou then flags entry
 * when a tournament opens. While that flag is set, nowGameTitle finds the week in TAIKAI_SCHEDULE,
 * and UpdateTaikaiResult records a tournament game from shiaiResult. Most event getters prefix a
 * name with the leading manager's kind and return an empty string when their condition is not met.
 */
using UnityEngine;

/// <summary>
/// 部活のスケジュール、大会の進行、イベント(ADVスクリプト名)の選択
/// </summary>
public static partial class cGlobalData
{
	#region スケジュール・大会

	public static int		scheduleY			= 1;	// 年目
	public static int		scheduleM			= 4;	// 月
	public static int		scheduleW			= 1;	// 週(1～4)
	public static byte		shiaiResult;				// 試合結果 0:なし 1:勝ち 2:負け 3:引き分け
	public static int		taikaishutujoFlg;			// 大会に出場中
	/// <summary>
	/// UpdateTaikaiResult writes this as baseNo plus (int)title - (int)first + 1, or baseNo + 10
	/// for a won final; e.g. a loss at the title one step after SummerPreliminary gives 0 + 1 + 1 =
	/// 2.
	/// </summary>
	public static int		taikaiResult;				// 大会の結果 1～10:夏 11～20:秋 21～30:春(一の位が勝ち進んだ回戦、優勝は0)
	public static int		senbatuFlg;					// 春の選抜 0:出場
	public static int		renshusiaiFlg;
	/// <summary>
	/// GetEventGasshukuShuryou fires in week 4 whenever this is non-zero.
	/// </summary>
	public static int		gasshukuFlg;				// 合宿中(3:終了イベント済み)
	public static int		victoryNatuCnt;				// 夏の優勝回数
	public static int		victoryHaruCnt;				// 春の優勝回数
	public static int		victoryChainNatuCnt;		// 夏の連覇数
	public static int		victoryChainHaruCnt;		// 春の連覇数
	/// <summary>
	/// UpdateTaikaiResult resets this to 0 on a title and adds one for each tournament lost.
	/// </summary>
	public static int		victoryNoChainNatuCnt;		// 夏の優勝が途切れている年数
	public static int		victoryNoChainHaruCnt;		// 春の優勝が途切れている年数

	// 月, 週, タイトル(大会の週だけ)
	static readonly int[,] TAIKAI_SCHEDULE = {
		{ 3, 2, (int)eTitle.SpringKoushien },			{ 3, 3, (int)eTitle.SpringKoushien2 },			{ 3, 4, (int)eTitle.SpringKoushienFinal },
		{ 7, 2, (int)eTitle.SummerPreliminary },		{ 7, 3, (int)eTitle.SummerPreliminary2 },		{ 7, 4, (int)eTitle.SummerPreliminaryFinal },
		{ 8, 2, (int)eTitle.SummerKoushien },			{ 8, 3, (int)eTitle.SummerKoushien2 },			{ 8, 4, (int)eTitle.SummerKoushienFinal },
		{ 10, 1, (int)eTitle.AutumnPrefectures },		{ 10, 2, (int)eTitle.AutumnBloc },				{ 10, 3, (int)eTitle.AutumnBlocFinal },
	};

	public static void InitSchedule()
	{
		// Resets to year 1, April, week 1 and clears the game and tournament state.
		SetSchedule( 1, 4, 1 );
		shiaiResult			= 0;
		taikaishutujoFlg	= 0;
		taikaiResult		= 0;
	}

	public static void SetSchedule( int year, int month, int week )
	{
		scheduleY = year;
		scheduleM = month;
		scheduleW = week;
	}

	/// <summary>
	/// 週を進める。4週で次の月、3月の次の4月で次の年
	/// </summary>
	public static void AddSchedule( int add = 1 )
	{
		// An add of 0 or less leaves the schedule unchanged.
		for( int i = 0; i < add; i++ )
		{
			// Weeks run 1 to 4, and week 5 rolls over to week 1 of the next month. Month 12 wraps
			// to 1 through % 12 + 1, and the year increases on reaching April; e.g. year 1, March,
			// week 4 plus one gives year 2, April, week 1.
			if( ++scheduleW <= 4 )
			{
				continue;
			}
			scheduleW = 1;
			scheduleM = ( scheduleM % 12 ) + 1;
			if( scheduleM == 4 )
			{
				scheduleY++;
			}
		}
	}

	/// <summary>
	/// 今週の試合のタイトル。大会の週で出場中なら大会、それ以外は練習試合
	/// </summary>
	public static int nowGameTitle()
	{
		// Without the entry flag every week is Practice, even a tournament week; with it, a week
		// missing from the table, such as July week 1, also gives Practice.
		if( taikaishutujoFlg != 0 )
		{
			for( int i = 0; i < TAIKAI_SCHEDULE.GetLength( 0 ); i++ )
			{
				if( TAIKAI_SCHEDULE[i, 0] == scheduleM && TAIKAI_SCHEDULE[i, 1] == scheduleW )
				{
					return TAIKAI_SCHEDULE[i, 2];
				}
			}
		}
		return (int)eTitle.Practice;
	}

	// タイトル画像の番号
	public static int nowGameTitleSprNo()
	{
		// Returns the title number itself as the sprite number.
		return nowGameTitle();
	}

	// 甲子園に出場している週か
	public static bool GetKousienChu()
	{
		eTitle title = (eTitle)nowGameTitle();
		// Depends on eTitle keeping each Koushien's three titles in one contiguous range.
		return ( title >= eTitle.SpringKoushien && title <= eTitle.SpringKoushienFinal )
			|| ( title >= eTitle.SummerKoushien && title <= eTitle.SummerKoushienFinal );
	}

	/// <summary>
	/// 週が進んだ後、大会が始まる週に出場フラグを立てる(春は選抜されたときだけ)
	/// </summary>
	public static void UpdateTaikaiShutujou()
	{
		// Summer and autumn entry is set for every school at July week 2 and October week 1, while
		// spring at March week 2 depends on senbatuFlg; other weeks leave the flag untouched.
		if( ( scheduleM == 7 && scheduleW == 2 ) || ( scheduleM == 10 && scheduleW == 1 ) )
		{
			taikaishutujoFlg = 1;
		}
		else if( scheduleM == 3 && scheduleW == 2 )
		{
			taikaishutujoFlg = ( senbatuFlg == 0 ) ? 1 : 0;
		}
	}

	/// <summary>
	/// 大会の試合の後、結果(taikaiResult)と優勝回数を更新する。負けたら大会から外れる
	/// </summary>
	public static void UpdateTaikaiResult()
	{
		eTitle title = (eTitle)nowGameTitle();
		if( title == eTitle.Practice )
		{
			taikaiResult = 0;
			return;
		}

		int baseNo;
		eTitle first;
		eTitle final;
		// baseNo gives the tens: summer 0, autumn 10, spring 20. The ranges depend on eTitle
		// ordering spring below SummerPreliminary and autumn from AutumnPrefectures upward.
		if( title >= eTitle.AutumnPrefectures )		{ baseNo = 10;	first = eTitle.AutumnPrefectures;	final = eTitle.AutumnBlocFinal; }
		else if( title >= eTitle.SummerPreliminary )	{ baseNo = 0;	first = eTitle.SummerPreliminary;	final = eTitle.SummerKoushienFinal; }
		else										{ baseNo = 20;	first = eTitle.SpringKoushien;		final = eTitle.SpringKoushienFinal; }

		bool win = ( shiaiResult == 1 );
		taikaiResult = baseNo + ( ( win && title == final ) ? 10 : (int)title - (int)first + 1 );
		// A win before the final keeps the entry flag and counters, so the tournament continues.
		if( win && title != final )
		{
			return;
		}

		// 大会が終わった。優勝回数は夏と春(甲子園)だけ数える
		taikaishutujoFlg = 0;
		// Autumn (baseNo 10) ends the tournament without changing any counter.
		if( baseNo == 0 && win )		{ victoryNatuCnt++; victoryChainNatuCnt++; victoryNoChainNatuCnt = 0; }
		else if( baseNo == 0 )			{ victoryChainNatuCnt = 0; victoryNoChainNatuCnt++; }
		else if( baseNo == 20 && win )	{ victoryHaruCnt++; victoryChainHaruCnt++; victoryNoChainHaruCnt = 0; }
		else if( baseNo == 20 )			{ victoryChainHaruCnt = 0; victoryNoChainHaruCnt++; }
	}

	#endregion

	#region イベント

	public static string	eventName			= string.Empty;		// 次に再生するイベント
	public static string[]	eventLoadName		= { string.Empty, string.Empty, string.Empty };	// 再生待ちのイベント
	public static string	randomEventName		= string.Empty;		// 練習中に出たランダムイベント
	public static bool		isEventNameClear;
	public static bool		eventBeforeFlg;							// 練習前イベント確認済み
	public static int		eventAfterNum;							// 練習後イベントの確認段階
	public static int		eventABType;
	public static int		nowEventId;
	public static int		managerEventId;							// 0～2:部のマネージャー 3:校長 4:寮子 5:姉森 6:引退マネージャー
	public static string	managerEventCKind	= string.Empty;
	public static int		hasseiUpFlgKikan;						// イベント発生率アップの残り週
	public static int		tensaiFlg;
	public static int		taisakuFlg;
	public static int		trainingSinkouFlag;
	public static int		senshuSentakuAfterFlg;
	public static int		kifuMoney;								// 勝利の寄付金
	public static int		getKizaiType		= -1;				// 試合後にもらう器材
	public static int		getKizaiLevel		= -1;
	public static string	lostKizaiStr		= string.Empty;		// 壊れた器材
	public static int		kegaHoukokuFlg;							// 怪我の報告あり
	public static string	keganinstr			= string.Empty;		// 怪我をした部員
	public static int		kegaHoukokuFlg_tiyu;					// 治癒の報告あり
	public static string	keganinstr_tiyu		= string.Empty;		// 治った部員
	public static int		tiyuCheckFlag;

	/// <summary>
	/// GetEventNameShiaimae resets this so that GetEventNameShiaimaeAnemori can return its event
	/// only on the first call after it.
	/// </summary>
	static int m_ShiaimaeStep;			// 試合前イベントの段階

	// イベントの主役になるマネージャーの種類(いなければくるみ)
	public static string GetEventLeaderManagerName()
	{
		// Falls back to "kurumi" when there are no managers or the first one has an empty kind.
		if( manager_data.Count > 0 && !string.IsNullOrEmpty( manager_data[0].kind ) )
		{
			return manager_data[0].kind;
		}
		return "kurumi";
	}

	// 部のマネージャーがいない(モブで代用する)か
	public static bool GetEventManagerMobu( int index )
	{
		// Out-of-range indexes, including negative ones, count as missing.
		return index < 0 || index >= manager_data.Count || string.IsNullOrEmpty( manager_data[index].kind );
	}

	static string LeaderEvent( string name )
	{
		// e.g. kind "kurumi" with the name "kega" gives "kurumi_kega".
		return GetEventLeaderManagerName() + "_" + name;
	}

	public static string GetMainFreebaa()
	{
		return LeaderEvent( "freebaa" );
	}

	public static string GetPelvetorTipsEventName()
	{
		return LeaderEvent( "tips" );
	}

	// 新年度最初の週の練習前
	public static string GetEventNameRenshuMae()
	{
		return ( scheduleM == 4 && scheduleW == 1 ) ? LeaderEvent( "shinnendo" ) : string.Empty;
	}

	// 練習中に出たランダムイベントは練習後に一度だけ
	public static string GetEventNameRenshuAto()
	{
		// Reading clears randomEventName, so a second call returns an empty string until a new
		// random event is stored.
		string name = randomEventName;
		randomEventName = string.Empty;
		return name;
	}

	public static string GetEventNameShiaimae()
	{
		m_ShiaimaeStep = 0;
		return LeaderEvent( "shiaimae" );
	}

	// 試合前イベントの後、甲子園では姉森の応援が一度入る
	public static string GetEventNameShiaimaeAnemori()
	{
		// The post-increment makes only the first call after GetEventNameShiaimae eligible, and
		// only in a Koushien week.
		if( m_ShiaimaeStep++ == 0 && GetKousienChu() )
		{
			return "anemo_shiaimae";
		}
		return string.Empty;
	}

	public static string GetEventNameShiaigo()
	{
		// Only 1, 2 and 3 have events; 0 and any other value give an empty string.
		switch( shiaiResult )
		{
		case 1:	return LeaderEvent( "shiaigo_win" );
		case 2:	return LeaderEvent( "shiaigo_lose" );
		case 3:	return LeaderEvent( "shiaigo_draw" );
		}
		return string.Empty;
	}

	/// <summary>
	/// 勝った試合の後、器材(練習の種類)を1つ選んで1段階上のものをもらう。最高段階なら無し
	/// </summary>
	public static void ChusenKizaiShiaigo()
	{
		// Any type is drawn uniformly, and a type already at KIZAI_LEVEL_MAX gives nothing instead
		// of a redraw; -1 in both fields then makes GetEventNameKizaiget return empty.
		int type	= Random.Range( 0, cKizaiData.KIZAI_TYPE_MAX );
		int level	= kizaiData.GetKizaiLevel( type );
		bool ok		= level < cKizaiData.KIZAI_LEVEL_MAX;
		getKizaiType	= ok ? type : -1;
		getKizaiLevel	= ok ? level + 1 : -1;
	}

	public static string GetEventNameKizaiget()
	{
		return ( getKizaiType >= 0 ) ? LeaderEvent( "kizaiget" ) : string.Empty;
	}

	public static string GetEventNameKizaibreak()
	{
		return string.IsNullOrEmpty( lostKizaiStr ) ? string.Empty : LeaderEvent( "kizaibreak" );
	}

	public static string GetEventKega()
	{
		return ( kegaHoukokuFlg != 0 && !string.IsNullOrEmpty( keganinstr ) ) ? LeaderEvent( "kega" ) : string.Empty;
	}

	public static string GetEventKegatiyu()
	{
		return ( kegaHoukokuFlg_tiyu != 0 && !string.IsNullOrEmpty( keganinstr_tiyu ) ) ? LeaderEvent( "kegatiyu" ) : string.Empty;
	}

	// 合宿の最終週
	public static string GetEventGasshukuShuryou()
	{
		return ( gasshukuFlg != 0 && scheduleW == 4 ) ? LeaderEvent( "gasshukushuryou" ) : string.Empty;
	}

	// 夏の大会の後に3年生の引退、3月の終わりに卒業
	public static string GetIntaiEvent()
	{
		if( scheduleM == 8 && scheduleW == 4 )	return LeaderEvent( "intai" );
		if( scheduleM == 3 && scheduleW == 4 )	return LeaderEvent( "sotugyou" );
		return string.Empty;
	}

	// 発生率アップ期間中だけ、まれに天才が現れる
	public static string GetEventNameTensaiShutugen()
	{
		// Random.Range(0, 100) yields 0 to 99, so the chance is 5 in 100 per call while
		// hasseiUpFlgKikan is positive.
		return ( hasseiUpFlgKikan > 0 && Random.Range( 0, 100 ) < 5 ) ? LeaderEvent( "tensai" ) : string.Empty;
	}

	/// <summary>
	/// 練習中のランダムイベント。部のマネージャー・校長・寮子・姉森から選び managerEventId に入れる
	/// </summary>
	public static string GetRandomEventName()
	{
		string[] fixedKind = { "kotyou", "ryoko", "anemo" };
		// Up to three club managers share the draw with three fixed characters; e.g. two managers
		// give draws 0 to 4, where 2, 3 and 4 become kotyou, ryoko and anemo with managerEventId
		// 3, 4 and 5.
		int count = Mathf.Min( manager_data.Count, 3 );
		managerEventId = Random.Range( 0, count + fixedKind.Length );
		if( managerEventId >= count )
		{
			string kind = fixedKind[ managerEventId - count ];
			managerEventId = 3 + managerEventId - count;
			return kind + "_random";
		}
		return manager_data[ managerEventId ].kind + "_random";
	}

	// 必殺技を覚えられる部員(year年生以上で未習得)がいるか
	public static bool CheckFinisherGet( int year )
	{
		// Looks only at teamdata[0], the player's club.
		return teamdata[0].teammember.Exists( x => x.year >= year && x.finisher == 0 );
	}

	// 治りきった怪我を解除する
	public static void OnKegaResetCheck()
	{
		foreach( cCharactorData.Parameta para in teamdata[0].teammember )
		{
			// Only injuries whose remaining weeks are already 0 or below are cleared here.
			if( para.injury && para.injuryweek <= 0 )
			{
				para.SetInjury( false );
			}
		}
	}

	/// <summary>
	/// 怪我の治療を week 週進め、治った部員を治癒報告に入れる
	/// </summary>
	public static void KegaTiyuSinkou( int week )
	{
		foreach( cCharactorData.Parameta para in teamdata[0].teammember )
		{
			if( !para.injury )
			{
				continue;
			}
			// Remaining weeks never drop below 0; e.g. 2 weeks left minus 3 gives 0, which ends
			// the injury and appends the id and a comma to keganinstr_tiyu.
			para.SetInjuryWeek( Mathf.Max( para.injuryweek - week, 0 ) );
			if( para.injuryweek == 0 )
			{
				para.SetInjury( false );
				keganinstr_tiyu		+= para.id + ",";
				kegaHoukokuFlg_tiyu	= 1;
			}
		}
	}

	#endregion
}
