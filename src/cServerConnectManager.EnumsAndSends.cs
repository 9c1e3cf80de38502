using UnityEngine;
using System;
using System.Collections.Generic;

using Library.Common;
using Library.DesignPattern;

/// <summary>
/// サーバ通信マネージャ
/// </summary>
public partial class cServerConnectManager : cSingleton<cServerConnectManager>
{
	#region public enum
	/// <summary>
	/// Type
	/// </summary>
	public enum eConnectType
	{
		// global
		GlobalDomain = 0,
		GlobalAppVersion,
		GlobalMasterVersion,
		GlobalResourcesList,
		// login
		Login,
		// user
		UserMove,
		UserEdit,
		TutorialUpdate,
		// area
		AreaList,
		SchoolList,
		// help
		HelpList,
		// extend
		CapacityExtend,
		// machine
		MachineList,
		MachineBuy,
		// order
		OrderList,
		OrderEntry,
		// joining
		JoiningList,
		JoiningEntry,
		// item
		ItemList,
		ItemUse,
		ParamRecovery,
		// trophy
		TrophyList,
		// unit
		UnitList,
		// save/load
		GameSave,
		GameLoad,
		// entry
		ProBallPlayerEntry,
		CaptainEntry,
		// training
		ClubMainGet,
		ClubTrainingStart,
		ClubTrainingEnd,
		// game
		ClubGameEnd,
		// event
		EventUserStatusUpdate,
		EventPlayerStatusUpdate,
		EventItemGet,
		EventFlagHoist,
		EventManagerFlagHoist,
		// -- hissatsu
		EventHissatsuGet,
		// --
		HikitugiHakkou,
		ClubGameStart,
		// friend
		FriendList,
		FriendRemove,
		FriendSearch,
		FriendRandomSearch,
		FriendRequest,
		// present
		PresentList,
		PresentReceive,
		// gacha
		GachaInfo,
		GachaExec,
		// shop
		ShopInfo,
		ShopDiamondList,
		ShopAgeVerify,
		ShopDiamondReserve,
		ShopDiamondPurchase,
		// user-move
		UserMoveIssue,
		// master
		MasterMachineList,
		// ng word
		NgWord,

		// dormitory
		DormitoryRetire,
		DormitoryBallPlayerEdit,

		// sougou
		Sogo,

		// mission
		MissionList,
		MissionInfo,
		MissionReceive,

		// infomation
		InformationList,
		InformationOpen,

		// clubdata
		ClubDataSave,
		ClubDataLoad,
		ClubSenbatuGet,

		WebView,

		// present history
		PresentHistory,

		// shop
		ShopPurchase,

		UniformEdit,
		MasterItemList,
		MasterSkillList,
		MasterHissatsuList,
		MasterConstList,

		// dormitory
		DormitoryAppearanceEdit,

		UniformGet,
		MasterLevelmap,
		MasterRarity,

		DormitoryManagerEdit,
		MotionList,
		MissionAttainment,

		ClubPracticegameElect,
		ClubPracticegameEntry,
		ClubSchoolrankUpdate,

		MaintenanceInfo,

		CoachList,

		// big league
		BigLeagueMain,
		BigLeagueRecord,
		BigLeagueOpponentList,
		BigLeagueGameStart,
		BigLeagueGameEnd,
		BigLeagueRankupEntry,
		BigLeagueRanking,
	}

	/// <summary>
	/// 強化コード
	/// </summary>
	public enum eCapacityExtendCode
	{
		Player = 101,	// 選手BP増加
		Member = 102,	// 部員MAX増加
		ProPlayer = 103,// プロ選手増加
		Manager = 201,	// 監督MAX増加
	}

	/// <summary>
	/// 回復コード
	/// </summary>
	public enum eCureTargetCode
	{
		KP = 101,
		Kiai = 102,
		BP = 103,
	}

	/// <summary>
	/// 取得可能なプレイヤー／監督
	/// </summary>
	public enum eGetPlayerManager
	{
		None	= 0,	// なしのみ（初期値なしがそもそもない想定ですが）
		All		= 1,	// 全取得
		Possible= 2,	// 取得できるもののみ(親の資格あり)
	}
	/// <summary>
	/// 監督学年Enum定義
	/// </summary>
	public enum eGetPlayerManagerGrade
	{
		None	= 0,	// なし
		First	= 1,	// 1年
		Second	= 2,	// 2年
		Third	= 3,	// 3年
		All		= 9,	// 全部返す
	}

	/// <summary>
	/// ドメインタイプ
	/// </summary>
	public enum eDomainType
	{
		Confirm = 0,	// 確認サーバ
		Planner,		// 企画・開発サーバ
		Developer,		// 開発サーバ
		Server,			// 実稼動サーバ
		Master,			// データマスプレサーバ
	}

	/// <summary>
	/// 受け取り
	/// </summary>
	public enum eReceiveType
	{
		Receive = -1,
		None = 0,
		Now = 1,
	}

	/// <summary>
	/// URLタイプ
	/// </summary>
	public enum eUrlType
	{
		Domain = 0,
		Resource,
	}

	/// <summary>
	/// ユーザステータスタイプ
	/// </summary>
	public enum eUserStatusType
	{
		Kiai	= 1,
		KP		= 2,
		Money	= 3,
	}

	/// <summary>
	/// Login bonus day status (cBonusesInfo.status)
	/// </summary>
	public enum eBonusStatus
	{
		BONUS_OK,
		BONUS_NOT_RECEIVED,
		BONUS_RECEIVED,
	}

	#endregion
	#region structure

	/// <summary>
	/// send
	/// </summary>
	public class cSendTemplateBase
	{
		public cSendTemplateBase()
		{
			this.app_version	= cSystem.ApplicationVersion;
			this.asset_version	= cSystem.AssetBundleMgr.ResourceVersion;
			this.master_version	= cSystem.PrefMgr.SaveData.Master.LatestMasterVersion;
			this.device_id		= cSystem.PrefMgr.SaveData.DeviceID;

#if UNITY_IPHONE
			this.device_os		= 1;
#elif UNITY_ANDROID
			this.device_os		= 2;
#else
			UnityEngine.Debug.LogError( "対応していないデバイスです." );
#endif
		}

		// アプリケーションバージョン
		public string app_version { get; set; }
		// アセットバージョン
		public long asset_version { get; set; }
		// マスタバージョン
		public long master_version { get; set; }
		// OSタイプ
		public int device_os { get; set; }
		// 端末固有ID
		public string device_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public class cSendNewLogin : cSendTemplateBase
	{
		public string device_name	= "";

		public int device_version;
		public string dmm_id;

		public cSendNewLogin()
		{
			DeviceNameSet();
			this.device_version = 0;
			this.dmm_id = string.Empty;
		}

		/// <summary>
		/// DeviceNameの設定
		/// </summary>
		public void DeviceNameSet()
		{
			string deviceMode = SystemInfo.deviceModel;
			string deviceOS = SystemInfo.operatingSystem;

			this.device_name = deviceMode + ":" + deviceOS;
		}
	}
	
	/// <summary>
	/// send
	/// </summary>
	public class cSendLogin : cSendTemplateBase
	{
		public cSendLogin()
		{
			this.user_id		= cSystem.PrefMgr.SaveData.UserID;
			this.device_version = 0;
			this.dmm_id			= string.Empty;
		}

		// ユーザID
		public int user_id { get; set; }

		public int device_version;
		public string dmm_id;

	} 
	
	/// <summary>
	/// send
	/// </summary>
	public class cSendTemplate : cSendTemplateBase
	{
		public cSendTemplate()
		{
			this.user_id		= cSystem.PrefMgr.SaveData.UserID;
			this.session_id		= cSystem.PrefMgr.UserData.SessionID;
		}

		// ユーザID
		public int user_id { get; set; }
		// セッションID
		public string session_id { get; set; }
	} 

	/// <summary>
	/// send
	/// </summary>
	public class cSendTemplateWithEventID : cSendTemplate
	{
		// イベントID
		public int event_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public class cSendTemplateWitchEventIdAndType : cSendTemplateWithEventID
	{
		// type
		public int type { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public class cSendTemplateWithTargetCode : cSendTemplate
	{
		// ターゲットコード
		public int target_code { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public class cSendTemplateWithManagerID : cSendTemplate
	{
		// 監督ID
		public int manager_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendUserMove : cSendTemplate
	{
		public cSendUserMove()
		{
			DeviceNameSet();
			this.dmm_id			= string.Empty;
		}
		// 継承コード
		public string inherit_code { get; set; }
		// 継承パスワード
		public string inherit_password { get; set; }

		public string device_name	= "";
		public string dmm_id;

		/// <summary>
		/// DeviceNameの設定
		/// </summary>
		public void DeviceNameSet()
		{
			string deviceMode = SystemInfo.deviceModel;
			string deviceOS = SystemInfo.operatingSystem;

			this.device_name = deviceMode + ":" + deviceOS;
		}
	} 
	
	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendUserEdit : cSendTemplateWithManagerID
	{
		// ホームチーム名
		public string name { get; set; }
		// チームID
		public int school_id { get; set; }
		// チーム名
		public string school_name { get; set; }
		// コメント
		public string comment { get; set; }
		// 都道府県ID
		public int prefectures_id { get; set; }
		// 都道府県リバースフラグ
		public int schoolname_reverse { get; set; }
		// 高化フラグ
		public int kouka { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendTutorialStep : cSendTemplate
	{
		// チュートリアルステップ
		public int tutorial_step { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendSchoolList : cSendTemplate
	{
		// 都道府県ID
		public int prefecture_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendMachineBuy : cSendTemplate
	{
		// マシンID
		public int machine_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendOrderEntry : cSendTemplateWithTargetCode
	{
		public sealed class cOrderInfo
		{
			public cOrderInfo( int id, int no, cCharactorData.ePOSITION position, int number )
			{
				this.charactorid	= id;
				this.battingorder	= no;
				this.position		= ( int )position;
				this.number			= number;
			}

			// 選手ID
			public int charactorid { get; private set; }
			// 打順
			public int battingorder { get; private set; }
			// ポジション
			public int position { get; private set; }
			// 背番号
			public int number { get; private set; }
		}

		// オーダー
		public cOrderInfo[] order { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendJoiningEntry : cSendTemplateWithManagerID
	{
		// 選手
		public int[] ballplayers { get; set; }
		// 春合宿フラグ
		public int spring_flag { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendItemUse : cSendTemplate
	{
		// アイテムID
		public int item_id { get; set; }
		// 個数
		public int num { get; set; }
		// 回復対象ID(通信コード 0は、監督)
		public int club_ballplayer_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendItemUseNoplayer : cSendTemplate
	{
		// アイテムID
		public int item_id { get; set; }
		// 個数
		public int num { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendUnitList : cSendTemplate
	{
		// プロ選手取得フラグ
		public int get_base_ballplayers { get; set; }
		// 学園選手取得フラグ
		public int get_club_ballplayers { get; set; }
		// ドラフト選手取得フラグ
		public int get_pro_ballplayers { get; set; }
		// プロ監督取得フラグ
		public int get_base_managers { get; set; }
		// 学園監督取得フラグ
		public int get_club_managers { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendGameSave : cSendTemplate
	{
		// タイプ
		public int type { get; set; }
		// データ
		public string data { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendProBallPlayerEntry : cSendTemplate
	{
		// プロ選手ID
		public int[] club_ballplayers { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendCaptainEntry : cSendTemplate
	{
		// 選手ID
		public int club_ballplayer_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendClubTrainingStart : cSendTemplate
	{
		// 練習フラグ
		public int renshu_flag { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendClubTrainingEnd : cSendTemplate
	{
		public sealed class cClubTrainingEndInfo
		{
			// トレーニングタイプ
			public int trainingtype { get; set; }
			// 気合カウント
			public int kiaicnt { get; set; }
			// 選手ID
			public int[] club_ballplayers { get; set; }
		}

		// トレーニング情報
		public cClubTrainingEndInfo[] trainings { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendClubGameEnd : cSendTemplate
	{
		public sealed class cClubBallPlayersInfo
		{
			// 選手ID
			public int id { get; set; }
			// 打席数
			public int nowbatscount { get; set; }
			// 投球回数
			public int nowpitchcount { get; set; }
			// 被安打数
			public int nowhitcount { get; set; }
			// 失点数
			public int nowearnedrun { get; set; }
			// 被本塁打数
			public int nowhomeruncount { get; set; }
			// ヒットボーナス数
			public int bonushit { get; set; }
			// 2塁打ボーナス数
			public int bonus2hit { get; set; }
			// 3塁打ボーナス数
			public int bonus3hit { get; set; }
			// 本塁打ボーナス数
			public int bonushome { get; set; }
			// 打点ボーナス数
			public int bonuspoint { get; set; }
			// アウトボーナス数
			public int bonusout { get; set; }
			// 奪三振ボーナス数
			public int bonusstrike { get; set; }
			// 盗塁ボーナス数
			public int bonusrun { get; set; }
			// ノーヒットボーナス数
			public int bonusnohit { get; set; }
		}


		// 勝敗フラグ
		public int win_flag { get; set; }
		// 選手情報
		public cClubBallPlayersInfo[] club_ballplayers { get; set; }
		// 気合使用回数
		public int kiai { get; set; }
		// 必殺技使用回数
		public int hissatsu_used { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendEventUserStatusUpdate : cSendTemplateWitchEventIdAndType
	{
		// 値
		public int value { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendEventPlayerStatusUpdate : cSendTemplateWithEventID
	{
		public sealed class cClubBallPlayersInfo
		{
			// 選手ID
			public int id { get; set; }
			// 体力
			public int tairyoku { get; set; }
			// テンション
			public int tenshon { get; set; }
			// 経験値 球速
			public int expfst { get; set; }
			// 経験値 変化球
			public int expbrk { get; set; }
			// 経験値 スタミナ
			public int expsta { get; set; }
			// 経験値 パワー
			public int exppow { get; set; }
			// 経験値 テクニック
			public int exptec { get; set; }
			// 経験値 足
			public int exprun { get; set; }
			// 練習調整(プロ選手育成時に使用します)
			public int training_chousi { get; set; }
			// ケガ判定(課金用)
			public int injury_change { get; set; }
		}

		// 選手情報
		public cClubBallPlayersInfo[] club_ballplayers { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendEventManagerFlagHoist : cSendTemplateWithEventID
	{
		// イベントフラグ
		public int ev_flag { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendEventHissatsuGet : cSendTemplateWithEventID
	{
		// 変更対象ID(通信コード 0は、監督)
		public int club_ballplayer_id { get; set; }
		// 計算結果
		public int keisan_result { get; set; }
		// ランダム最大
		public int random_max { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendFriendRemove : cSendTemplate
	{
		// ユーザID
		public int user_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendFriendSearch : cSendTemplate
	{
		// フレンドコード
		public string friend_code { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendFriendRandomSearch : cSendTemplate
	{
		// フレンドコード
		public string friend_code { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendFriendRequest : cSendTemplate
	{
		// ユーザID
		public int user_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendPresentList : cSendTemplate
	{
		// 表示ページ
		public int page { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendPresentReceive : cSendTemplate
	{
		// プレゼントID
		public int[] present_ids { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendGachaExec : cSendTemplate
	{
		// ガチャメニューID
		public int gacha_menu_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendGachaPurchase : cSendTemplate
	{
		// 商品ID
		public int shohin_id { get; set; }
		// 個数
		public int num { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendShopAgeVerify : cSendTemplate
	{
		// 年齢認証タイプ
		public int age_type { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendShopDiamondReserve : cSendTemplate
	{
		// 商品ID
		public string product_id { get; set; }
		// DMM 注文ID
		public string dmm_order_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendShopDiamondPurchase : cSendTemplate
	{
		// 注文ID
		public string order_id { get; set; }
		// リザルト
		public string result { get; set; }
		// サイン
		public string signature { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendUserMoveIssue : cSendTemplate
	{
		// 継承パスワード
		public string inherit_password { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendMasterConstList : cSendTemplate
	{
		// 名称リスト
		public string[] const_names { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendNgWord : cSendTemplate
	{
		// 判別文字列
		public string check_string { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendDormitoryRetire : cSendTemplate
	{
		// 選手ID
		public int[] ballplayers { get; set; }
		// 監督ID
		public int[] managers { get; set; }
		// プロ選手ID
		public int[] pro_ballplayers { get; set; }
	}

	/// <summary>
	/// 名前変更行った時のPara
	/// </summary>
	public sealed class cChangeParaNameInfo
	{
		// 苗字変更
		public string change_familyname { get; set; }
		// 名前変更
		public string change_name { get; set; }
	}

	/// <summary>
	/// 外見変更行った時のPara
	/// </summary>
	public sealed class cChangeParaLooksInfo
	{
		// body
		public int body { get; set; }
		// eye
		public int eye { get; set; }
		// eyebro
		public int eyebro { get; set; }
		// nose
		public int nose { get; set; }
		// mouth
		public int mouth { get; set; }
		// ear
		public int ear { get; set; }
		// 肌タイプ
		public int skin { get; set; }
		// grab
		public int grab { get; set; }
		// equip
		public int equip { get; set; }
	}

	/// <summary>
	/// 動作変更行なった時のPara
	/// </summary>
	public sealed class cChangeParaMotionInfo
	{
		// ピッチング用モーション
		public int[] pitchingmotion { get; set; }
		// バッティング用モーション
		public int[] battingmotion { get; set; }
	}

	/// <summary>
	/// 強化 CHG_MODE_KYOUKA
	/// </summary>
	public sealed class cChangeParaKyouka
	{
		// 学校選手
		public int[] base_ballplayers { get; set; }
		// コーチタイプ
		public int[] coaches { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendDormitoryBallPlayerEdit : cSendTemplate
	{
		// 変更種別
		public int change_mode { get; set; }
		// 選手ID
		public int id { get; set; }
		// 名前変更
		public cChangeParaNameInfo change_para_name { get; set; }
		// 外見変更
		public cChangeParaLooksInfo change_para_looks { get; set; }
		// 動作変更
		public cChangeParaMotionInfo change_para_motion { get; set; }
		// 強化
		public cChangeParaKyouka change_para_kyouka { get; set; }
		//　ロックフラグ
		public int lock_flg { get; set; }

	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendMissionReceive : cSendTemplate
	{
		// ミッションID
		public int mission_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendInformationOpen : cSendTemplate
	{
		// お知らせID
		public int information_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	public sealed class cSendClubDataJson
	{
		// ドラフトキャラデータ
		public cCharactorDataListJson draftCharData { get; set; }
		// 発生Up期間
		public int hasseiUpFlgKikan { get; set; }
		// 引退監督データ
		public cManagerCharDataJson.Parameta intaiManagerData { get; set; }
		//　次回監督ID
		public int managerEventId { get; set; }
		//　現在ID
		public int nowEventId { get; set; }
		// 監督特殊用性格
		public string managerEventCKind { get; set; }
		// スケジュール詳細Index
		public int scheduleY { get; set; }
		// スケジュールIndex 月
		public int scheduleM { get; set; }
		// スケジュールIndex 週
		public int scheduleW { get; set; }
		// 合宿フラグ
		public int gasshukuFlg { get; set; }
		// 対校試合フラグ
		public int taikaishutujoFlg { get; set; }
		// 練習試合フラグ
		public int renshusiaiFlg { get; set; }
		// 怪我報告フラグ
		public int kegaHoukokuFlg { get; set; }
		// 怪我人情報
		public string keganinstr { get; set; }
		// 怪我報告フラグ
		public int kegaHoukokuFlg_tiyu { get; set; }
		// 怪我人情報
		public string keganinstr_tiyu { get; set; }
		// 対校試合優勝状態
		public int taikaiResult { get; set; }
		// 選抜チームフラグ
		public int senbatuFlg { get; set; }
		// 通常勝利数 夏
		public int victoryNatuCnt { get; set; }
		// 通常勝利数 春
		public int victoryHaruCnt { get; set; }
		// 連勝中の勝利数 夏
		public int victoryChainNatuCnt { get; set; }
		// 連勝中の勝利数 春
		public int victoryChainHaruCnt { get; set; }
		// 連勝してない中の勝利数 夏
		public int victoryNoChainNatuCnt { get; set; }
		// 連勝してない中の勝利数 春
		public int victoryNoChainHaruCnt { get; set; }
		// トレーニング前後フラグ
		public bool eventBeforeFlg { get; set; }
		// 前後1か2
		public int eventAfterNum { get; set; }
		// AB
		public int eventABType { get; set; }
		public int tiyuCheckFlag { get; set; }
		public int trainingSinkouFlag { get; set; }
		// 試合結果 0=継続 1=優勝 2=敗北
		public int shiaiResult { get; set; }
		// 次回イベント名
		public string eventName { get; set; }
		// ランダムイベント名
		public string randomEventName { get; set; }
		// 寄付金
		public int kifuMoney { get; set; }
		// 選手選択
		public int senshuSentakuAfterFlg { get; set; }
		// ランダムイベント加算する器材種別
		public int getKizaiType { get; set; }
		// ランダムイベント加算する器材レベル
		public int getKizaiLevel { get; set; }
		// ランダムイベント削られる器材
		public string lostKizaiStr { get; set; }
		// 練習メニューJson
		public cTrainingSettingListJson traSetJsonData { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendClubDataSave : cSendTemplate
	{
		// データ
		public string data { get; set; }
		// 年
		public int year { get; set; }
		// 月
		public int month { get; set; }
		// 週
		public int week { get; set; }
	}

	public sealed class cEditStatus
	{
		// 色データ
		public string[] colordata { get; set; }
		// ヘッドロゴ
		public string headlogo { get; set; }
		// 胸ロゴ
		public string chestlogo { get; set; }
		// ユニフォームラインタイプ
		public int uniformlinetype { get; set; }		// name:uniformlinetype.
		// パンツラインタイプ
		public int pantslinetype { get; set; }		// name:pantslinetype.

		public int head_font		{ get; set; }
		public int uniform_font		{ get; set; }
		public int uniform_direction{ get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendUniformEdit : cSendTemplate
	{
		// 色ステータス
		public cEditStatus editstatus { get; set; }
	}
		

	public sealed class cEditMotion
	{
		// id
		public int id { get; set; }
		// ピッチング用モーション
		public int[] pitchingmotion { get; set; }
		// バッティング用モーション
		public int[] battingmotion { get; set; }
	}
	/// <summary>
	/// 外見情報
	/// </summary>
	public sealed class cEditLooks
	{
		// id
		public int id { get; set; }
		// eye
		public int eye { get; set; }
		// eyebro
		public int eyebro { get; set; }
		// nose
		public int nose { get; set; }
		// mouth
		public int mouth { get; set; }
		// ear
		public int ear { get; set; }
		// 髪型
		public int hair { get; set; }
		// 肌型
		public int skin { get; set; }
	}
	/// <summary>
	/// 外見情報
	/// </summary>
	sealed class cSendDormitoryAppearanceEdit : cSendTemplate
	{
		// 選手ターゲットコード(0時は監督)
		public int target_code { get; set; }
		// 動作
		public cEditMotion editmotion { get; set; }
		// 外見情報
		public cEditLooks editlooks { get; set; }
	}

	/// <summary>
	/// 編集 
	/// </summary>
	sealed class cSendDormitoryManagerEdit : cSendTemplate
	{
		// ID
		public int id { get; set; }
		// ロックフラグ
		public int lock_flg { get; set; }
	}

	/// <summary>
	/// 実績解放
	/// </summary>
	public sealed class cSendMissionAttainment : cSendTemplate
	{
		// 実績コード
		public int mission_code { get; set; }
	}

	/// <summary>
	/// 練習試合エントリー
	/// </summary>
	public sealed class cSendClubPracticegameEntry : cSendTemplate
	{
		// 学校ID
		public int school_id { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendBigLeagueGameStart : cSendTemplate
	{
		// 対戦相手 ユーザ ID
		public int opponent_user_id { get; set; }
		// 学校名
		public string name { get; set; }
		// ランク
		public string rank { get; set; }
		// 選手外見 身体
		public int face_body { get; set; }
		// 選手外見 目
		public int face_eye { get; set; }
		// 選手外見 眉
		public int face_eyebro { get; set; }
		// 選手外見 鼻
		public int face_nose { get; set; }
		// 選手外見 口
		public int face_mouth { get; set; }
		// 選手外見 耳
		public int face_ear { get; set; }
		// 選手外見 髪
		public int face_hair { get; set; }
		// 選手外見 肌
		public int face_skin { get; set; }
		// 選手外見 希少度
		public string rarity { get; set; }
	}



	/// <summary>
	/// プロ選手情報 send
	/// cSendClubGameEnd.cClubBallPlayersInfo から生成
	/// </summary>
	public sealed class cBigLeagueGameStartPlayerInfo
	{
		// ＩＤ
		public int id { get; set; }
		// 打席数
		public int nowbatscount { get; set; }
		// 投球回数
		public int nowpitchcount { get; set; }
		// 被安打数
		public int nowhitcount { get; set; }
		// 自責点数
		public int nowearnedrun { get; set; }
		// 被本塁打数
		public int nowhomeruncount { get; set; }


		public static cBigLeagueGameStartPlayerInfo Create( cSendClubGameEnd.cClubBallPlayersInfo from )
		{
			if( from == null ) { return null; }

			cBigLeagueGameStartPlayerInfo info = new cBigLeagueGameStartPlayerInfo();
			info.id				= from.id;
			info.nowbatscount	= from.nowbatscount;
			info.nowpitchcount	= from.nowpitchcount;
			info.nowhitcount	= from.nowhitcount;
			info.nowearnedrun	= from.nowearnedrun;
			info.nowhomeruncount= from.nowhomeruncount;
			return info;
		}
		public static cBigLeagueGameStartPlayerInfo[] CreateArray( params cSendClubGameEnd.cClubBallPlayersInfo[] froms )
		{
			if( froms == null ) { return null; }

			List< cBigLeagueGameStartPlayerInfo >	results	= new List<cBigLeagueGameStartPlayerInfo>();
			foreach( cSendClubGameEnd.cClubBallPlayersInfo from in froms )
			{
				cBigLeagueGameStartPlayerInfo result = Create( from );
				if( result != null ) { results.Add( result ); }
			}

			return results.ToArray();
		}
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendBigLeagueGameEnd : cSendTemplate
	{
		// 勝敗
		public telvarenDefine.eWingFlag win_flag { get; set; }
		// 結果
		public int[] result { get; set; }
		// プロ選手情報 send
		public cBigLeagueGameStartPlayerInfo[] pro_ballplayers { get; set; }
	}

	/// <summary>
	/// send
	/// </summary>
	sealed class cSendBigLeagueRankupEntry : cSendTemplate
	{
		// エントリーフラグ
		public int entry_flag { get; set; }
	}




	/// <summary>
	/// send
	/// </summary>
	sealed class cSendInfo
	{
		public eConnectType Type { get; set; }
		public cMonoBehaviourEx Observer { get; set; }

		public cServerConnectItem Behaviour { get; set; }
	}

	/// <summary>
	/// notify
	/// </summary>
	sealed class cNotifyInfo
	{
		public cNotifyInfo( cMonoBehaviourEx obs, telvarenDefine.eSendType cmd, eConnectType type, object arg, bool is_connect ) 
		{
			this.Observer		= obs;
			this.Command		= cmd;
			this.Type			= type;
			this.Argument		= arg;
			this.IsConnect		= is_connect;
		}
		public cMonoBehaviourEx  Observer	{ get; private set; }
		public telvarenDefine.eSendType      Command		{ get; private set; }
		public eConnectType Type		{ get; private set; }
		public System.Object Argument	{ get; private set; }
		public bool IsConnect				{ get; private set; }
	}
	public sealed partial class cReceiveBigLeagueRanking:cReceiveItem
	{
		public sealed partial class cResultInfo
		{
			public sealed class cRankingListInfo
			{
				// ユーザーID
				public int user_id { get; private set; }
				// ランキング
				public int ranking_num { get; private set; }
				// 監督種類
				public string manager_kind { get; private set; }
				// 監督衣装
				public int manager_cloth { get; private set; }
				// 監督レアリティ
				public string manager_rarity { get; private set; }
				// 監督名前
				public string name { get; private set; }
				// ランク
				public string rank { get; private set; }
				// 勝利数
				public int win_num { get; private set; }
				// 敗北数
				public int lose_num { get; private set; }

				/// <summary>
				/// wrapper:監督アセット
				/// </summary>
				public string	ManagerAssetName
				{
					get
					{
						return manager_kind + "_" + manager_cloth.ToString( "000" );
					}
				}
			}

			// 上位ランキング
			public cRankingListInfo[] higher_ranking_list { get; private set; }
			// 周辺ランキング
			public cRankingListInfo[] peripheral_ranking_list { get; private set; }
			// 前シーズン上位ランキング
			public cRankingListInfo[] previous_higher_ranking_list { get; private set; }
			// 前シーズンランキング
			public int previous_ranking_num { get; private set; }
			// 次のシーズンの開始日
			public string	next_season_start_at { get; private set; }

			/// <summary>
			/// 集計日
			/// </summary>
			public DateTime SummaryDate
			{
				get
				{
					return cUnixTimeUtility.ConvertToDateTime( this.summary_date );
				}
			}

			/// <summary>
			/// 次回集計日
			/// </summary>
			public DateTime NextSummaryDate
			{
				get
				{
					return cUnixTimeUtility.ConvertToDateTime( this.next_summary_date );
				}
			}

			/// <summary>
			/// リセット日
			/// </summary>
			public DateTime ResetDate
			{
				get
				{
					return cUnixTimeUtility.ConvertToDateTime( this.reset_date );
				}
			}
		}
	}
	#endregion
}
