/*
 * Saves the player's state as JsonUtility text through cIOManager, one file per area in the
 * persistent directory, and reads it back into the shared static fields. Saving builds
 * serializable copies from the live data (cUserSave, team JSON or wrapper lists), and loading does
 * the reverse. A load leaves an area untouched when its file yields nothing. SyncUser keeps both
 * directions in step by pairing each field once. SetClubData applies a club snapshot from the
 * server to the same fields, and MyDataDelete removes the files and empties the in-memory teams
 * and boxes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Library.Common;

/// <summary>
/// 端末への保存と読込(cIOManager で暗号化したファイル)、サーバーの部活データの反映
/// </summary>
public static partial class cGlobalData
{
	const string FILE_USER				= "UserData";
	const string FILE_MYTEAM			= "MyTeamData";
	const string FILE_MYTEAM_BIG		= "MyTeamBIGData";
	const string FILE_MYTEAM_MANAGER	= "MyTeamManagerData";
	const string FILE_BOX_SENSHU		= "BoxSenshuData";
	const string FILE_BOX_MANAGER		= "BoxManagerData";

	/// <summary>
	/// ユーザーと部活の進行の保存形
	/// </summary>
	[System.Serializable]
	class cUserSave
	{
		/// <summary>
		/// uname through money are copied from PrefMgr.UserData by the save and load methods rather
		/// than through SyncUser.
		/// </summary>
		public string	uname, sname;
		public int		level, exp, money;
		public int		userId, myManagerId, tutorialId, prefectures, schoolnameReverseUseFlg, koukaId;
		public string	hikitugiCode, userComment, playerteamname;
		public int		nyugakuFlg, meimonFirstFlg, prefecturechangeFlg, ClubSaveFlg;
		public int		cardcharactor_max, cardmanager_max, cardpro_max, bigreagrank, kachiboshi;
		public byte		shiaiResult;
		public int		scheduleY, scheduleM, scheduleW, taikaishutujoFlg, taikaiResult, senbatuFlg, renshusiaiFlg, gasshukuFlg;
		public int		victoryNatuCnt, victoryHaruCnt, victoryChainNatuCnt, victoryChainHaruCnt, victoryNoChainNatuCnt, victoryNoChainHaruCnt;
		public string	eventName, randomEventName, managerEventCKind, lostKizaiStr, keganinstr, keganinstr_tiyu;
		public bool		eventBeforeFlg;
		public int		eventAfterNum, eventABType, nowEventId, managerEventId, hasseiUpFlgKikan, trainingSinkouFlag, tiyuCheckFlag;
		public int		senshuSentakuAfterFlg, kifuMoney, getKizaiType, getKizaiLevel, kegaHoukokuFlg, kegaHoukokuFlg_tiyu;
		/// <summary>
		/// Nested JSON forms built from draftCharData, trainingSettingList and intaiManagerData at
		/// save time.
		/// </summary>
		public cCharactorDataListJson			draftCharData;
		public cTrainingSettingListJson			trainingSetting;
		public cManagerCharDataJson.Parameta	intaiManagerData;
	}

	/// <summary>
	/// JsonUtility cannot serialize a bare list at the top level, so each list is wrapped in an
	/// object with a single field.
	/// </summary>
	[System.Serializable]
	class cCharList
	{
		public List<cCharactorDataJson.Parameta> list = new List<cCharactorDataJson.Parameta>();
	}

	[System.Serializable]
	class cManagerList
	{
		public List<cManagerCharDataJson.Parameta> list = new List<cManagerCharDataJson.Parameta>();
	}

	#region 保存

	public static void SaveUserData()
	{
		cUserSave data = new cUserSave();
		// SyncUser copies the static fields in; the PrefMgr values are added only when PrefMgr
		// exists, and otherwise keep their defaults.
		SyncUser( data, true );
		if( cSystem.PrefMgr != null )
		{
			cPreferenceManager.cUserDataInfo user = cSystem.PrefMgr.UserData;
			data.uname	= user.Uname;
			data.sname	= user.Sname;
			data.level	= user.Level;
			data.exp	= user.Exp;
			data.money	= user.Money;
		}
		data.draftCharData = new cCharactorDataListJson();
		data.draftCharData.SetCharactorDataList( draftCharData );
		data.trainingSetting = new cTrainingSettingListJson();
		data.trainingSetting.SetData( trainingSettingList );
		data.intaiManagerData = new cManagerCharDataJson.Parameta();
		data.intaiManagerData.SetJsonParameta( intaiManagerData );
		WriteFile( FILE_USER, data );
	}

	// 自チーム(部活)
	public static void SaveMyTeamData()
	{
		// Index 0 is the player's own team in both teamdata and proTeamData.
		WriteFile( FILE_MYTEAM, CreateTeamJson( teamdata[0] ) );
	}

	// 自チーム(ビッグリーグ)
	public static void SaveMyTeamBIGData()
	{
		WriteFile( FILE_MYTEAM_BIG, CreateTeamJson( proTeamData[0] ) );
	}

	public static void SaveMyTeamManagerData()
	{
		WriteFile( FILE_MYTEAM_MANAGER, CreateManagerList( manager_data ) );
	}

	public static void SaveBoxManagerData()
	{
		WriteFile( FILE_BOX_MANAGER, CreateManagerList( boxManagerDataTbl ) );
	}

	public static void SaveBoxSenshuData()
	{
		cCharList data = new cCharList();
		for( int i = 0; i < boxCharDataTbl.Count; i++ )
		{
			data.list.Add( new cCharactorDataJson.Parameta( boxCharDataTbl[i] ) );
		}
		WriteFile( FILE_BOX_SENSHU, data );
	}

	// 試合前のオーダーを取っておく(中断データに入る)
	public static void SaveMyTeamOrderData()
	{
		// Rebuilds buffer_order with one new entry per order slot, each constructed from the
		// current gameTeamData[0] order.
		cOrderFormData.Parameta[] order = gameTeamData[0].order;
		buffer_order = new cOrderFormData.Parameta[ order.Length ];
		for( int i = 0; i < order.Length; i++ )
		{
			buffer_order[i] = new cOrderFormData.Parameta( order[i] );
		}
	}

	// 試合が終わったら、取っておいたオーダーを捨てて交代フラグを戻す
	public static void ResetMyTeamOrderData()
	{
		// Clears the held order and resets the substitution flags on both the club team and the
		// big-league team.
		buffer_order = null;
		teamdata[0].ChangeFlgdAllReset();
		proTeamData[0].ChangeFlgdAllReset();
	}

	#endregion

	#region 読込・削除

	/// <summary>
	/// 保存してある物を全て読み込む(無い物はそのまま)
	/// </summary>
	public static void LoadUserData()
	{
		// Each file is read on its own; a missing or empty file gives null and leaves that area as
		// it was.
		cUserSave user = ReadFile<cUserSave>( FILE_USER );
		if( user != null )
		{
			SyncUser( user, false );
			// PrefMgr is written only when it exists and the file carries a uname.
			if( cSystem.PrefMgr != null && user.uname != null )
			{
				cPreferenceManager.cUserDataInfo info = cSystem.PrefMgr.UserData;
				info.Uname	= user.uname;
				info.Sname	= user.sname;
				info.Level	= user.level;
				info.Exp	= user.exp;
				info.Money	= user.money;
			}
			draftCharData.ParamClear();
			draftCharData.SetCharactorDataListJson( user.draftCharData );
			trainingSettingList = new cTrainingSettingList();
			trainingSettingList.SetData( user.trainingSetting );
			// A retired manager with id 0, or none at all, is stored as null.
			intaiManagerData = ( user.intaiManagerData == null || user.intaiManagerData.Id == 0 ) ? null : user.intaiManagerData.CreateParam();
		}

		cTeamDataJson team = ReadFile<cTeamDataJson>( FILE_MYTEAM );
		if( team != null )
		{
			teamdata[0].SetTeamDataJson( team );
		}
		team = ReadFile<cTeamDataJson>( FILE_MYTEAM_BIG );
		if( team != null )
		{
			proTeamData[0].SetTeamDataJson( team );
		}
		LoadManagerList( FILE_MYTEAM_MANAGER, manager_data );
		LoadManagerList( FILE_BOX_MANAGER, boxManagerDataTbl );

		// The box is cleared only after its file decodes, then rebuilt with one CreateParam per
		// entry.
		cCharList box = ReadFile<cCharList>( FILE_BOX_SENSHU );
		if( box != null )
		{
			boxCharDataTbl.Clear();
			for( int i = 0; i < box.list.Count; i++ )
			{
				boxCharDataTbl.Add( box.list[i].CreateParam() );
			}
		}
	}

	/// <summary>
	/// 端末の保存データを消し、メモリ上のチームとカードも空にする
	/// </summary>
	public static void MyDataDelete()
	{
		// Only existing files are deleted; both team arrays are then replaced with two fresh teams
		// each, and the schedule is reset through InitSchedule.
		string[] files = { FILE_USER, FILE_MYTEAM, FILE_MYTEAM_BIG, FILE_MYTEAM_MANAGER, FILE_BOX_SENSHU, FILE_BOX_MANAGER };
		for( int i = 0; i < files.Length; i++ )
		{
			string path = GetFilePath( files[i] );
			if( File.Exists( path ) )
			{
				File.Delete( path );
			}
		}
		teamdata		= new cTeamData[] { new cTeamData(), new cTeamData() };
		proTeamData		= new cTeamData[] { new cTeamData(), new cTeamData() };
		boxCharDataTbl.Clear();
		boxManagerDataTbl.Clear();
		manager_data.Clear();
		tutorialId = 0;
		InitSchedule();
	}

	// テスト用の空データ(チームが無いときだけ作る)
	public static void InitTestData()
	{
		// Fills only null slots among the first two entries, so existing teams are kept; both
		// arrays must already have at least two slots.
		for( int i = 0; i < 2; i++ )
		{
			if( teamdata[i] == null )		teamdata[i] = new cTeamData();
			if( proTeamData[i] == null )	proTeamData[i] = new cTeamData();
		}
	}

	#endregion

	#region 部活データ(サーバー)

	/// <summary>
	/// サーバーに保存してあった部活データ(Connect_ClubDataSave で送った物)を反映する
	/// </summary>
	public static void SetClubData( cServerConnectManager.cSendClubDataJson data )
	{
		draftCharData.ParamClear();
		draftCharData.SetCharactorDataListJson( data.draftCharData );
		intaiManagerData	= ( data.intaiManagerData == null || data.intaiManagerData.Id == 0 ) ? null : data.intaiManagerData.CreateParam();
		trainingSettingList	= new cTrainingSettingList();
		trainingSettingList.SetData( data.traSetJsonData );

		hasseiUpFlgKikan		= data.hasseiUpFlgKikan;
		managerEventId			= data.managerEventId;
		nowEventId				= data.nowEventId;
		// Null strings from the server become empty strings, so later code sees "" rather than
		// null.
		managerEventCKind		= data.managerEventCKind ?? string.Empty;
		SetSchedule( data.scheduleY, data.scheduleM, data.scheduleW );
		gasshukuFlg				= data.gasshukuFlg;
		taikaishutujoFlg		= data.taikaishutujoFlg;
		renshusiaiFlg			= data.renshusiaiFlg;
		kegaHoukokuFlg			= data.kegaHoukokuFlg;
		keganinstr				= data.keganinstr ?? string.Empty;
		kegaHoukokuFlg_tiyu		= data.kegaHoukokuFlg_tiyu;
		keganinstr_tiyu			= data.keganinstr_tiyu ?? string.Empty;
		taikaiResult			= data.taikaiResult;
		senbatuFlg				= data.senbatuFlg;
		victoryNatuCnt			= data.victoryNatuCnt;
		victoryHaruCnt			= data.victoryHaruCnt;
		victoryChainNatuCnt		= data.victoryChainNatuCnt;
		victoryChainHaruCnt		= data.victoryChainHaruCnt;
		victoryNoChainNatuCnt	= data.victoryNoChainNatuCnt;
		victoryNoChainHaruCnt	= data.victoryNoChainHaruCnt;
		eventBeforeFlg			= data.eventBeforeFlg;
		eventAfterNum			= data.eventAfterNum;
		eventABType				= data.eventABType;
		tiyuCheckFlag			= data.tiyuCheckFlag;
		trainingSinkouFlag		= data.trainingSinkouFlag;
		// Cast to byte for the static field.
		shiaiResult				= (byte)data.shiaiResult;
		eventName				= data.eventName ?? string.Empty;
		randomEventName			= data.randomEventName ?? string.Empty;
		kifuMoney				= data.kifuMoney;
		senshuSentakuAfterFlg	= data.senshuSentakuAfterFlg;
		getKizaiType			= data.getKizaiType;
		getKizaiLevel			= data.getKizaiLevel;
		lostKizaiStr			= data.lostKizaiStr ?? string.Empty;
	}

	#endregion

	#region 内部

	// save:true で保存形へ、false で保存形から
	static void SyncUser( cUserSave d, bool save )
	{
		// Saving and loading share this single list, so a field added to cUserSave must be paired
		// here to be saved and loaded.
		Sync( ref d.userId, ref userId, save );
		Sync( ref d.myManagerId, ref myManagerId, save );
		Sync( ref d.tutorialId, ref tutorialId, save );
		Sync( ref d.prefectures, ref prefectures, save );
		Sync( ref d.schoolnameReverseUseFlg, ref schoolnameReverseUseFlg, save );
		Sync( ref d.koukaId, ref koukaId, save );
		Sync( ref d.hikitugiCode, ref hikitugiCode, save );
		Sync( ref d.userComment, ref userComment, save );
		Sync( ref d.playerteamname, ref playerteamname, save );
		Sync( ref d.nyugakuFlg, ref nyugakuFlg, save );
		Sync( ref d.meimonFirstFlg, ref meimonFirstFlg, save );
		Sync( ref d.prefecturechangeFlg, ref prefecturechangeFlg, save );
		Sync( ref d.ClubSaveFlg, ref ClubSaveFlg, save );
		Sync( ref d.cardcharactor_max, ref cardcharactor_max, save );
		Sync( ref d.cardmanager_max, ref cardmanager_max, save );
		Sync( ref d.cardpro_max, ref cardpro_max, save );
		Sync( ref d.bigreagrank, ref bigreagrank, save );
		Sync( ref d.kachiboshi, ref kachiboshi, save );
		Sync( ref d.scheduleY, ref scheduleY, save );
		Sync( ref d.scheduleM, ref scheduleM, save );
		Sync( ref d.scheduleW, ref scheduleW, save );
		Sync( ref d.shiaiResult, ref shiaiResult, save );
		Sync( ref d.taikaishutujoFlg, ref taikaishutujoFlg, save );
		Sync( ref d.taikaiResult, ref taikaiResult, save );
		Sync( ref d.senbatuFlg, ref senbatuFlg, save );
		Sync( ref d.renshusiaiFlg, ref renshusiaiFlg, save );
		Sync( ref d.gasshukuFlg, ref gasshukuFlg, save );
		Sync( ref d.victoryNatuCnt, ref victoryNatuCnt, save );
		Sync( ref d.victoryHaruCnt, ref victoryHaruCnt, save );
		Sync( ref d.victoryChainNatuCnt, ref victoryChainNatuCnt, save );
		Sync( ref d.victoryChainHaruCnt, ref victoryChainHaruCnt, save );
		Sync( ref d.victoryNoChainNatuCnt, ref victoryNoChainNatuCnt, save );
		Sync( ref d.victoryNoChainHaruCnt, ref victoryNoChainHaruCnt, save );
		Sync( ref d.eventName, ref eventName, save );
		Sync( ref d.randomEventName, ref randomEventName, save );
		Sync( ref d.managerEventCKind, ref managerEventCKind, save );
		Sync( ref d.lostKizaiStr, ref lostKizaiStr, save );
		Sync( ref d.keganinstr, ref keganinstr, save );
		Sync( ref d.keganinstr_tiyu, ref keganinstr_tiyu, save );
		Sync( ref d.eventBeforeFlg, ref eventBeforeFlg, save );
		Sync( ref d.eventAfterNum, ref eventAfterNum, save );
		Sync( ref d.eventABType, ref eventABType, save );
		Sync( ref d.nowEventId, ref nowEventId, save );
		Sync( ref d.managerEventId, ref managerEventId, save );
		Sync( ref d.hasseiUpFlgKikan, ref hasseiUpFlgKikan, save );
		Sync( ref d.trainingSinkouFlag, ref trainingSinkouFlag, save );
		Sync( ref d.tiyuCheckFlag, ref tiyuCheckFlag, save );
		Sync( ref d.senshuSentakuAfterFlg, ref senshuSentakuAfterFlg, save );
		Sync( ref d.kifuMoney, ref kifuMoney, save );
		Sync( ref d.getKizaiType, ref getKizaiType, save );
		Sync( ref d.getKizaiLevel, ref getKizaiLevel, save );
		Sync( ref d.kegaHoukokuFlg, ref kegaHoukokuFlg, save );
		Sync( ref d.kegaHoukokuFlg_tiyu, ref kegaHoukokuFlg_tiyu, save );
	}

	static void Sync<T>( ref T data, ref T value, bool save )
	{
		// With save true the live value goes into the save object; with false it is copied back.
		if( save )	data = value;
		else		value = data;
	}

	static cTeamDataJson CreateTeamJson( cTeamData team )
	{
		cTeamDataJson json = new cTeamDataJson();
		json.SetTeamDataJson( team );
		return json;
	}

	static cManagerList CreateManagerList( List<cManagerCharData.Parameta> list )
	{
		cManagerList data = new cManagerList();
		for( int i = 0; i < list.Count; i++ )
		{
			cManagerCharDataJson.Parameta para = new cManagerCharDataJson.Parameta();
			para.SetJsonParameta( list[i] );
			data.list.Add( para );
		}
		return data;
	}

	static void LoadManagerList( string file, List<cManagerCharData.Parameta> list )
	{
		cManagerList data = ReadFile<cManagerList>( file );
		if( data == null )
		{
			return;
		}
		// The target list is cleared only when the file decodes, so an absent file keeps the
		// current entries.
		list.Clear();
		for( int i = 0; i < data.list.Count; i++ )
		{
			list.Add( data.list[i].CreateParam() );
		}
	}

	static string GetFilePath( string file )
	{
		// The path joins the persistent directory, the file name and BIN_EXTENSION; no separator
		// is added here.
		return cIOManager.Instance.GetDirectory( cIOManager.eDirectory.Persitent ) + file + telvarenDefine.BIN_EXTENSION;
	}

	// JsonUtility の文字列を暗号化して保存
	static void WriteFile( string file, object data )
	{
		// JsonUtility.ToJson writes only public or [SerializeField] fields of [Serializable]
		// types, which is why the save classes expose public fields.
		cIOManager.Instance.Write<string>( GetFilePath( file ), JsonUtility.ToJson( data ), true );
	}

	static T ReadFile<T>( string file ) where T : class
	{
		string json = cIOManager.Instance.Read<string>( GetFilePath( file ), true );
		// An empty or missing read returns null, which every caller treats as nothing saved.
		return string.IsNullOrEmpty( json ) ? null : JsonUtility.FromJson<T>( json );
	}

	#endregion
}
