using UnityEngine;
using System.Collections.Generic;
using Library.Common;

/// <summary>
/// ゲーム全体で共有するデータ(ユーザー、部活の進行、チーム、試合)。
/// cGlobalData.Save.cs に保存・読込、cGlobalData.Event.cs にスケジュールとイベントがある。
/// </summary>
public static partial class cGlobalData
{
	#region 定義

	/// <summary>
	/// 試合のタイトル(nowGameTitle の値)
	/// </summary>
	public enum eTitle
	{
		Practice,					// 練習試合
		SpringKoushien,				// 春甲子園1回戦
		SpringKoushien2,			// 春甲子園準決勝
		SpringKoushienFinal,		// 春甲子園決勝
		SummerPreliminary,			// 夏予選1回戦
		SummerPreliminary2,			// 夏予選2回戦
		SummerPreliminaryFinal,		// 夏予選決勝
		SummerKoushien,				// 夏甲子園1回戦
		SummerKoushien2,			// 夏甲子園準決勝
		SummerKoushienFinal,		// 夏甲子園決勝
		AutumnPrefectures,			// 秋の地区予選
		AutumnBloc,					// 秋の県予選1回戦
		AutumnBlocFinal,			// 秋の県予選決勝
	}

	/// <summary>
	/// ビッグリーグの試合形式(nowplayGameType と比べる)
	/// </summary>
	public enum ePLAY_GAMETYPE
	{
		SEASON,
		DUEL,
	}

	/// <summary>
	/// playerteam の値(int と比べるので定数)
	/// </summary>
	public static class ePlayerTeam
	{
		public const int Attack = 0;		// 先攻
	}

	// チュートリアル進行(tutorialId)。この順に進む
	public const int TUTORIAL_PROLOOG					= 1;
	public const int TUTORIAL_USERNAME_END				= 2;
	public const int TUTORIAL_NYUBU_END					= 3;
	public const int TUTORIAL_KOUSIEN_MAIN_SIAI			= 4;
	public const int TUTORIAL_KOUSIEN_MAIN_SIAI_PUSH	= 5;
	public const int TUTORIAL_ORDER						= 6;
	public const int TUTORIAL_ORDER_PLAYER_SLIDE		= 7;
	public const int TUTORIAL_ORDER_POSITION_SLIDE		= 8;
	public const int TUTORIAL_ORDER_END					= 9;
	public const int TUTORIAL_SHIAI						= 10;
	public const int TUTORIAL_SHIAI_SPEED				= 11;
	public const int TUTORIAL_SHIAI_VS					= 12;
	public const int TUTORIAL_SHIAI_VS_END				= 13;
	public const int TUTORIAL_RENSHU_MAE_SETUMEI		= 14;
	public const int TUTORIAL_RENSHU_MAE_PUSH			= 15;
	public const int TUTORIAL_RENSHU_SETTEI_SETUMEI		= 16;
	public const int TUTORIAL_RENSHU_SETUMEI			= 17;
	public const int TUTORIAL_RENSHU_TEXT_END			= 18;
	public const int TUTORIAL_RENSHU_END				= 19;
	public const int TUTORIAL_RENSHU_BOOST				= 20;
	public const int TUTORIAL_RENSHU_BOOST_END			= 21;
	public const int TUTORIAL_RENSHU_RESULT				= 22;
	public const int TUTORIAL_RENSHU_RESULT_END			= 23;
	public const int TUTORIAL_FINISH					= 24;

	public const telvarenDefine.eActionCodeType ACTION_START = telvarenDefine.eActionCodeType.NONE;	// 行動未決定
	public const int GAME_TYPE_BIGREAG		= (int)cGame.ePLAY_MODE.BIG_REAG;
	public const int KIAI_TRAINING_USE		= 10;		// 練習1人あたりの気合消費
	public const int KIAI_TRAINING_USE_NPC	= 5;		// NPCの気合消費
	public const int TRAINING_EXP			= 10;		// イベントの練習経験値の単位

	const int KIAI_MAX		= 100;		// 気合ゲージ最大
	const int CARD_MAX		= 90;		// 所持枠の上限

	#endregion

	#region ユーザー

	public static int		userId;
	public static string	sessionId			= string.Empty;
	public static string	hikitugiCode		= string.Empty;
	public static string	userComment			= string.Empty;
	public static int		myManagerId;
	public static int		tutorialId;
	public static int		tutorialIdTusin;
	public static bool		teamcreateflg;
	public static string	playerteamname		= string.Empty;
	public static int		playerschoollv;
	public static int		prefectures;
	public static int		prefecturechangeFlg;
	public static int		schoolnameReverseUseFlg;
	public static int		koukaId;
	public static int		nyugakuFlg;
	public static int		meimonFirstFlg;
	public static int		profeelMode;
	public static int		motionEditMode;
	public static int		ClubSaveFlg;
	public static string	GameSaveData		= string.Empty;
	public static cUniformEdit.EditStatus	userUniform		= new cUniformEdit.EditStatus();
	public static List<cServerConnectManager.cReceiveLogin.cResultIndo.cBonusGroupsInfo>	loginBonus	= new List<cServerConnectManager.cReceiveLogin.cResultIndo.cBonusGroupsInfo>();

	public static bool		tutorialModeBigLeagueFlg;
	public static bool		tutorialModeBigOrderFlg;
	public static bool		tutorialModeKyoukaFlg;
	public static bool		tutorialModePelvetorCardFlg;
	public static bool		tutorialModePelvetorProFlg;
	public static bool		tutorialModePelvetorTopFlg;
	public static bool		tutorialModeSoshituFlg;
	public static bool		tutorialModeTenbuFlg;

	#endregion

	#region 部員・マネージャー

	public static cTeamData[]	teamdata		= { new cTeamData(), new cTeamData() };	// 0:自チーム 1:対戦相手
	public static cTeamData[]	proTeamData		= { new cTeamData(), new cTeamData() };	// ビッグリーグ用 0:自チーム 1:対戦相手
	public static cTeamData[]	gameTeamData	= new cTeamData[2];							// 試合中のコピー
	public static cOrderFormData.Parameta[]	buffer_order;									// 試合前のオーダー(中断データ用)

	public static List<cCharactorData.Parameta>		boxCharDataTbl		= new List<cCharactorData.Parameta>();		// 控えの選手カード
	public static List<cCharactorData.Parameta>		nyubuCharDataTbl	= new List<cCharactorData.Parameta>();		// 入部選択中の選手
	public static List<cManagerCharData.Parameta>	boxManagerDataTbl	= new List<cManagerCharData.Parameta>();	// 控えのマネージャーカード
	public static List<cManagerCharData.Parameta>	manager_data		= new List<cManagerCharData.Parameta>();	// 部のマネージャー(0番がリーダー)
	public static cManagerCharData.Parameta			intaiManagerData;												// 引退したマネージャー
	public static cCharactorDataList				draftCharData		= new cCharactorDataList();
	public static cCharactorDataTourokuList			proCharData			= new cCharactorDataTourokuList();
	public static cCharactorData.Parameta			editSelectCharactor;
	public static cServerConnectManager.cReceiveUnitList	m_UnitListData;
	public static int		cardcharactor_max;
	public static int		cardmanager_max;
	public static int		cardpro_max;
	public static int		nyubuCnt;
	public static int		nyubuCntMax;
	public static int		manager_sid_hosei;

	public static cItemData				itemData			= new cItemData();
	public static cKizaiData			kizaiData			= new cKizaiData();
	public static cTrainingSettingList	trainingSettingList	= new cTrainingSettingList();
	public static int		itemEffectShiaiStatusUp;
	public static int		itemEffectTrainingHosei;
	public static int		EXP_RED_VALUE;
	public static int		EXP_PINK_VALUE;

	#endregion

	#region 試合

	public static int		nowplayGameType;		// cGame.ePLAY_MODE
	public static bool		kousienShiaiChuFlg;		// 甲子園モードの試合中
	public static int		playerteam;				// ePlayerTeam
	public static int		cpuLv;
	public static int		cpuLvResult;
	public static string	opponentname		= string.Empty;
	public static int		opponentprefectures;
	public static int		opponentrank;
	public static cUniformEdit.EditStatus	opponentUniform	= new cUniformEdit.EditStatus();
	public static telvarenDefine.eActionCodeType	actionCodeType	= ACTION_START;
	public static int		actionKp;

	// ビッグリーグ
	public static int		bigreagrank;
	public static int		kachiboshi;
	public static int		biggamecount;
	public static int		bigallgamecount;
	public static int		bigallwincount;
	public static int		bigalllosecount;
	public static int		bigalldrawcount;
	public static int		daywincount;
	public static int		daylosecount;
	public static cBigReagUserData		bigreagopponentUsereData;
	public static cBigRecordDataList	bigreagRecordData	= new cBigRecordDataList();

	#endregion

	#region デバッグ

	/// <summary>
	/// 開発中のログ(リリースでは何もしない)
	/// </summary>
	public static void AddDebugStr( string str )
	{
#if UNITY_EDITOR || DEVELOPMENT_BUILD
		Debug.Log( "[cGlobalData] " + str );
#endif
	}

	#endregion

	#region 気合

	// 試合中は試合用のチーム、それ以外は自チームのゲージ
	static cTeamData KiaiTeam
	{
		get
		{
			bool in_game = kousienShiaiChuFlg || nowplayGameType == GAME_TYPE_BIGREAG;
			return ( in_game && gameTeamData[0] != null ) ? gameTeamData[0] : teamdata[0];
		}
	}

	public static int GetKiaiGauge()
	{
		return KiaiTeam.kiai;
	}

	public static void AddKiaiGauge( int add )
	{
		KiaiTeam.kiai = Mathf.Clamp( KiaiTeam.kiai + add, 0, KIAI_MAX );
	}

	public static void KiaiUse( int use )
	{
		KiaiTeam.kiai = Mathf.Clamp( KiaiTeam.kiai - use, 0, KIAI_MAX );
	}

	// 必殺技に使う気合が足りているか
	public static bool SpecialCheck( int use )
	{
		return GetKiaiGauge() >= use;
	}

	#endregion

	#region 部員・マネージャー

	/// <summary>
	/// 部員一覧通信の結果から控え・部員・プロ・マネージャーを作り直す
	/// </summary>
	public static void CreateSenshuManagerData( cServerConnectManager.cReceiveUnitList data )
	{
		m_UnitListData = data;
		cServerConnectManager.cReceiveUnitList.cResultInfo res = data.results;

		boxCharDataTbl.Clear();
		if( res.base_ballplayers != null )
		{
			foreach( var info in res.base_ballplayers ) boxCharDataTbl.Add( info.SetJsonParametaBase().CreateParam() );
		}
		teamdata[0].teammember.Clear();
		if( res.club_ballplayers != null )
		{
			foreach( var info in res.club_ballplayers ) teamdata[0].teammember.Add( info.SetJsonParametaClub().CreateParam() );
		}
		proCharData.ParamClear();
		if( res.pro_ballplayers != null )
		{
			foreach( var info in res.pro_ballplayers ) proCharData.AddParamPro( info.SetJsonParametaPro().CreateParam() );
		}
		boxManagerDataTbl.Clear();
		if( res.base_managers != null )
		{
			foreach( var info in res.base_managers ) boxManagerDataTbl.Add( info.SetJsonParametaBase().CreateParam() );
		}
		manager_data.Clear();
		if( res.club_managers != null )
		{
			foreach( var info in res.club_managers ) manager_data.Add( info.SetJsonParametaClub().CreateParam() );
		}

		cardcharactor_max	= res.base_count_max;
		cardmanager_max		= res.base_manager_count_max;
		cardpro_max			= res.pro_count_max;
	}

	// 部員を探す
	public static cCharactorData.Parameta GetBuinCharData( int char_id )
	{
		return teamdata[0].GetCheckID( char_id );
	}

	// 入部選択の追加・取り消し(控えのカードから)
	public static void AddNyubuChar( int char_id )
	{
		cCharactorData.Parameta para = boxCharDataTbl.Find( x => x.id == char_id );
		if( para != null && !nyubuCharDataTbl.Contains( para ) )
		{
			nyubuCharDataTbl.Add( para );
		}
	}

	public static void DelNyubuChar( int char_id )
	{
		nyubuCharDataTbl.RemoveAll( x => x.id == char_id );
	}

	// 所持枠をまだ広げられるか
	public static bool CheckCharactorCardNum()
	{
		return cardcharactor_max < CARD_MAX;
	}

	public static bool CheckManagerCardNum()
	{
		return cardmanager_max < CARD_MAX;
	}

	public static bool CheckProCharactorNum()
	{
		return cardpro_max < CARD_MAX;
	}

	/// <summary>
	/// ビッグリーグ用の自チームをプロ選手から作り直す
	/// </summary>
	public static void SetBIGTeamData( bool save )
	{
		proTeamData[0].teammember = proCharData.member;
		proTeamData[0].order = proTeamData[0].GetOrderRelySet();
		if( save )
		{
			SaveMyTeamBIGData();
		}
	}

	// マイマネージャー(控えと部のマネージャーから探す)
	public static cManagerCharData.Parameta GetMyManagerData()
	{
		cManagerCharData.Parameta para = boxManagerDataTbl.Find( x => x != null && x.id == myManagerId );
		if( para == null )
		{
			para = manager_data.Find( x => x != null && x.id == myManagerId );
		}
		return para;
	}

	/// <summary>
	/// マネージャーの立ち絵を parent に付ける(face は "笑顔" "悲しみ" など)
	/// </summary>
	public static void GetManagerSprite( GameObject parent, string kind, int fuku, string face )
	{
		telvarenDefine.eManagerFaceType type = telvarenDefine.eManagerFaceType.Normal;
		switch( face )
		{
		case "笑顔":	type = telvarenDefine.eManagerFaceType.Joy;		break;
		case "悲しみ":	type = telvarenDefine.eManagerFaceType.Trouble;	break;
		case "怒り":	type = telvarenDefine.eManagerFaceType.Angry;	break;
		case "驚き":	type = telvarenDefine.eManagerFaceType.Surprise;	break;
		}
		cManagerBind.Create( parent, "manager/" + kind + "_" + fuku, kind + "_" + fuku, type );
	}

	// マネージャーの気合補正(倍率)
	public static float GetManagerHoseiKiai()
	{
		if( manager_data.Count == 0 )
		{
			return 1.0f;
		}
		return 1.0f + manager_data[0].GetNowkia() / 1000.0f;
	}

	// マネージャーの指導補正(％)
	public static int GetManagerHoseiSidou()
	{
		return manager_sid_hosei;
	}

	// マネージャーの財務補正(％)
	public static float GetManagerHoseiTi( int zai )
	{
		return zai / 10.0f;
	}

	/// <summary>
	/// レア度の番号 N:0 R:1 SR:2 SSR:3 UR:4(不明は0)
	/// </summary>
	public static int GetRareNo( string rare )
	{
		switch( rare )
		{
		case "R":	return 1;
		case "SR":	return 2;
		case "SSR":	return 3;
		case "UR":	return 4;
		}
		return 0;
	}

	// 素質開花できる星の数はレア度の番号まで
	public static int GetSoshituMaxStarofRare( string rare )
	{
		return GetRareNo( rare );
	}

	// 素質開花の星の数ごとのレベル上限
	public static int GetSoshituCountMaxLv( int star )
	{
		int[] max_lv = { 50, 60, 70, 80, 90 };
		return max_lv[ Mathf.Clamp( star, 0, max_lv.Length - 1 ) ];
	}

	#endregion

	#region 文字列

	/// <summary>
	/// 半角英数記号・空白を全角にする
	/// </summary>
	public static string ConvertName( string str )
	{
		char[] chars = str.ToCharArray();
		for( int i = 0; i < chars.Length; i++ )
		{
			if( chars[i] == ' ' )								chars[i] = '　';
			else if( chars[i] > ' ' && chars[i] <= '~' )		chars[i] = (char)( chars[i] + 0xFEE0 );
		}
		return new string( chars );
	}

	/// <summary>
	/// NGワード確認用の別表記(全角英数を半角に、カタカナをひらがなに)
	/// </summary>
	public static string ConvertNGWord( string str )
	{
		char[] chars = str.ToCharArray();
		for( int i = 0; i < chars.Length; i++ )
		{
			if( chars[i] >= '！' && chars[i] <= '～' )			chars[i] = (char)( chars[i] - 0xFEE0 );
			else if( chars[i] >= 'ァ' && chars[i] <= 'ヶ' )		chars[i] = (char)( chars[i] - 0x60 );
		}
		return new string( chars );
	}

	/// <summary>
	/// 絵文字(サロゲートペア、記号・絵文字ブロック、異体字セレクタ)を取り除く
	/// </summary>
	public static string EmojiCheck( string str )
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach( char c in str )
		{
			bool emoji = char.IsSurrogate( c )
				|| ( c >= '\u2600' && c <= '\u27BF' )
				|| ( c >= '\uFE00' && c <= '\uFE0F' )
				|| c == '\u200D';
			if( !emoji )
			{
				sb.Append( c );
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// 半角1・全角2で数えた長さ
	/// </summary>
	public static int LenB( string str )
	{
		int len = 0;
		foreach( char c in str )
		{
			len += ( c <= '~' || ( c >= '｡' && c <= 'ﾟ' ) ) ? 1 : 2;
		}
		return len;
	}

	#endregion
}
