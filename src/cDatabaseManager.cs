/*
 * Holds master data rows in memory once they are received, along with the asset bundle table taken
 * from a manifest. Each public Init coroutine resets its master's entry in m_InitProgress and
 * passes the rows to an InitDatabase coroutine. That coroutine fills a dictionary and raises the
 * entry toward 1, and the Init coroutine then waits until the entry reads 1. InitProgress averages
 * all entries for a loading display, and the getters look rows up afterwards, most of them
 * returning null for a missing key. SetAssetBundleInfo must run before the asset bundle lookup,
 * preload and cache-flag methods, which all read the table and manifest it stores;
 * CleanedAssetBundleCache orders manifest writes through m_SavingManifest.
 */
using Library.Common;
using Library.DesignPattern;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Reflection;
using System;
using System.IO;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// マスターデータ管理クラス
/// </summary>
///
[AddComponentMenu("Scripts/Manager/DatabaseManager")]
public sealed class cDatabaseManager : cSingleton<cDatabaseManager>
{
	/// <summary>
	/// Returned by GetFinisherIndexId when no finisher matches; every real index it returns is 0 or
	/// above.
	/// </summary>
	public const int AREA_INDEX_NONE = -1;

	//! マスターID
	public enum eMasterList
	{
		/// <summary>
		/// Values run from Machine = 0 to Const = 8, nine members in all. m_InitProgress holds one
		/// entry per member, and InitProgress divides by that count. The labels are what
		/// LabeledEnumAttribute.GetLabel puts into the warning written when a master's rows are
		/// null.
		/// </summary>
		[LabeledEnum("Machine")]
		Machine = 0,
		[LabeledEnum("Mission")]
		Mission,
		[LabeledEnum("Help")]
		Help,
		[LabeledEnum("Item")]
		Item,
		[LabeledEnum("Skill")]
		Skill,
		[LabeledEnum("Levelmap")]
		Levelmap,
		[LabeledEnum("Rarity")]
		Rarity,
		[LabeledEnum("Finisher")]
		Finisher,
		[LabeledEnum("Const")]
		Const
	}

	//! ロードビュー用列挙定義
	public enum eWebViewType
	{
		/// <summary>
		/// Notice is 0 and each later member is one more, so a member's value is its place in this
		/// list.
		/// </summary>
		[LabeledEnum("お知らせ")]
		Notice = 0,//!< お知らせ
		[LabeledEnum("利用規約")]
		TermsOfUse,//!< 利用規約
		[LabeledEnum("特定商取引法表示")]
		SCTL,//!< 特定商取引法表示
		[LabeledEnum("プライバシーポリシー")]
		PrivacyPolicy,//!< プライバシーポリシー
		[LabeledEnum("提供者について")]
		Doner,//!< 提供者について
		[LabeledEnum("動作機種一覧")]
		BehaviourModel,//!< 動作機種一覧
		[LabeledEnum("お問い合わせ")]
		Contact,//!< お問い合わせ
		[LabeledEnum("プレゼント受け取りBOX")]
		PresentBox,//!< プレゼント受け取りBOX
		[LabeledEnum("資金決済法に基づく表示")]
		FSM,//!< 資金決済法に基づく表示
		[LabeledEnum("ヘルプ")]
		UserHelp,//!< ヘルプ
		[LabeledEnum("コピーライト")]
		Copyright,//!< コピーライト
		[LabeledEnum("クレジット")]
		Credit,//!< クレジット
	}

	/// <summary>
	/// アセットバンドルの情報
	/// </summary>
	[System.Serializable]
	public class cAssetBundleDataInfo : ICloneable
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="hash">ハッシュ値</param>
		/// <param name="crc">CRC</param>
		/// <param name="filename">ファイル名</param>
		/// <param name="check_sum_value">ハッシュタイプで格納したハッシュ値</param>
		/// <param name="size">ファイルサイズ</param>
		/// <param name="is_clear_cache">キャッシュをクリアしているか?</param>
		public cAssetBundleDataInfo(Hash128 hash, uint crc, string filename, string check_sum_value, long size, bool is_clear_cache)
		{
			// Each value is stored as given; FileName is the key SetAssetBundleInfo files this
			// entry under.
			this.FileName = filename;
			this.FileSize = size;
			this.Hash = hash;
			this.CRC = crc;
			this.CheckSumValue = check_sum_value;
			this.IsCleanCache = is_clear_cache;
		}

		/// <summary>
		/// アセットバンドルのファイル名
		/// </summary>
		public string FileName { get; private set; }

		/// <summary>
		/// ファイルサイズ
		/// </summary>
		public long FileSize { get; protected set; }

		/// <summary>
		/// ハッシュ値
		/// </summary>
		public Hash128 Hash { get; protected set; }

		/// <summary>
		/// CRC
		/// </summary>
		public uint CRC { get; protected set; }

		/// <summary>
		/// ハッシュの合計値
		/// </summary>
		public string CheckSumValue { get; protected set; }

		/// <summary>
		/// キャッシュをクリアすべきか?
		/// </summary>
		public bool IsCleanCache { get; set; }

		/// <summary>
		/// 複製
		/// </summary>
		/// <returns>複製</returns>
		public object Clone()
		{
			// Every member is a value type or a string, so a memberwise copy is already fully
			// separate; setting IsCleanCache on the copy leaves the original alone.
			return this.MemberwiseClone() as cAssetBundleDataInfo;
		}
	}

	/// <summary>
	/// アセットバンドルのパス構成情報クラス
	/// </summary>
	public class cAssetBundleManifestInfo : ICloneable
	{
		/// <summary>
		/// 解凍後データのハッシュ方式
		/// </summary>
		public enum eCheckSumType
		{
			/// <summary>
			/// AssetBundleHashType reports SHA256, not this zero value, when no manifest is set.
			/// </summary>
			MD5 = 0,
			SHA256
		}

		/// <summary>
		/// 圧縮形式
		/// </summary>
		public enum eCompressionType
		{
			/// <summary>
			/// AssetBundleCompressionType reports None when no manifest is set.
			/// </summary>
			None = 0,
			Zip,
			LZMA,
			LZ4
		}

		/// <summary>
		/// ファイル格納情報クラス
		/// </summary>
		public class cSceneInfo : ICloneable
		{
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="asset_bundle_name">アセットバンドル名</param>
			/// <param name="scene_name">シーン名</param>
			public cSceneInfo(string asset_bundle_name, params string[] scene_name)
			{
				this.AssetBundleName = asset_bundle_name;
				// The names are copied into a new array, so later changes to the caller's array do
				// not reach this object; with no names given, IsContain is always false.
				this.SceneName = new string[scene_name.Length];
				for (int i = 0; i < scene_name.Length; i++)
				{
					this.SceneName[i] = scene_name[i];
				}
			}

			/// <summary>
			/// アセットバンドル名
			/// </summary>
			public string AssetBundleName { get; set; }

			/// <summary>
			/// シーン名リスト
			/// </summary>
			private string[] SceneName { get; set; }

			/// <summary>
			/// 指定したシーン名を含んでいるか?
			/// </summary>
			/// <param name="scene_name">シーン名</param>
			/// <returns>含んでいる = true</returns>
			public bool IsContain(string scene_name)
			{
				// String == is an exact, case-sensitive comparison, so "Title" does not match
				// "title"; a null scene_name matches only a null entry.
				foreach (var elem in this.SceneName)
				{
					if (scene_name == elem)
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// 複製
			/// </summary>
			/// <returns>複製</returns>
			public object Clone()
			{
				// The memberwise copy would share the private array, so a new array is built and
				// filled element by element.
				cSceneInfo clone = this.MemberwiseClone() as cSceneInfo;

				clone.SceneName = new string[this.SceneName.Length];
				for (int i = 0; i < clone.SceneName.Length; i++)
				{
					clone.SceneName[i] = this.SceneName[i];
				}

				return clone;
			}
		}

		/// <summary>
		/// マニフェストバージョン
		/// </summary>
		public const int MANIFEST_VERSION = 1;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public cAssetBundleManifestInfo() { }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data">アセットバンドル情報全体</param>
		/// <param name="version">バージョン</param>
		/// <param name="download_list">ダウンロードリスト</param>
		/// <param name="scene_info">アセットバンドルのシーン情報</param>
		public cAssetBundleManifestInfo(cAssetBundleDataInfo[] data, ulong version, string[] download_list, cSceneInfo[] scene_info, eCompressionType compression_type, eCheckSumType check_sum_type)
		{
			// The arrays are kept by reference, not copied; only Clone produces separate arrays.
			this.Initialize(data, version, download_list, scene_info, compression_type, check_sum_type);
		}

		/// <summary>
		/// アセットバンドルデータ情報
		/// </summary>
		public cAssetBundleDataInfo[] Data { get; private set; }

		/// <summary>
		/// バージョン
		/// </summary>
		public ulong Version { get; private set; }

		/// <summary>
		/// ダウンロード済みのアセットポインター情報
		/// </summary>
		public string[] DownloadList { get; set; }

		/// <summary>
		/// アセットバンドルのシーン情報
		/// </summary>
		public cSceneInfo[] SceneInfo { get; private set; }

		/// <summary>
		/// 圧縮形式
		/// </summary>
		public eCompressionType CompressionType { get; private set; }

		/// <summary>
		/// チェックサムタイプ
		/// </summary>
		public eCheckSumType CheckSumType { get; private set; }

		/// <summary>
		/// ダウンロードされたことがあるか?
		/// </summary>
		public bool IsDownloaded { get; set; }

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="data">アセットバンドル情報全体</param>
		/// <param name="version">バージョン</param>
		/// <param name="download_list">ダウンロードリスト</param>
		/// <param name="scene_info">アセットバンドルのシーン情報</param>
		public void Initialize(cAssetBundleDataInfo[] data, ulong version, string[] download_list, cSceneInfo[] scene_info, eCompressionType compression_type, eCheckSumType check_sum_type)
		{
			// Data is stored as the same array the caller passed, so SetAssetBundleInfo indexes
			// these very objects and later flag changes on them show here too.
			this.Data = data;
			this.Version = version;
			this.DownloadList = download_list;
			this.SceneInfo = scene_info;
			this.CompressionType = compression_type;
			this.CheckSumType = check_sum_type;
		}

		/// <summary>
		/// 複製
		/// </summary>
		/// <returns>複製</returns>
		public object Clone()
		{
			// The memberwise copy still shares every array with this object, so each array is
			// replaced below by a new one of the same length.
			cAssetBundleManifestInfo clone = this.MemberwiseClone() as cAssetBundleManifestInfo;
			clone.Data = new cAssetBundleDataInfo[this.Data.Length];
			clone.DownloadList = new string[this.DownloadList.Length];
			clone.SceneInfo = new cSceneInfo[this.SceneInfo.Length];
			clone.CompressionType = this.CompressionType;
			clone.CheckSumType = this.CheckSumType;
			for (int i = 0; i < clone.Data.Length; i++)
			{
				// Data and SceneInfo elements are cloned one by one, so flags such as IsCleanCache
				// changed on the copy do not reach this manifest; DownloadList holds strings,
				// which are shared as they are.
				clone.Data[i] = this.Data[i].Clone() as cAssetBundleDataInfo;
			}
			for (int i = 0; i < clone.DownloadList.Length; i++)
			{
				clone.DownloadList[i] = this.DownloadList[i];
			}
			for (int i = 0; i < clone.SceneInfo.Length; i++)
			{
				clone.SceneInfo[i] = this.SceneInfo[i].Clone() as cSceneInfo;
			}

			return clone;
		}
	}

	/// <summary>
	/// Level map groups keyed by rarity string, with one dictionary for player rows and one for
	/// manager rows; the levelmap InitDatabase overload fills both.
	/// </summary>
	public sealed class cMasterLevelMapInfoDic
	{
		public Dictionary<string, cServerConnectManager.cMasterLevelMapInfo.cLevelListData> ballplayer = new Dictionary<string, cServerConnectManager.cMasterLevelMapInfo.cLevelListData>();
		public Dictionary<string, cServerConnectManager.cMasterLevelMapInfo.cLevelListData> manager = new Dictionary<string, cServerConnectManager.cMasterLevelMapInfo.cLevelListData>();
	}
	/// <summary>
	/// Rarity rows keyed by rarity string, split into the same two halves; the rarity InitDatabase
	/// overload keeps one row per key.
	/// </summary>
	public sealed class cMasterRarityInfoDic
	{
		public Dictionary<string, cServerConnectManager.cMasterRarityInfo.cRarityData> ballplayer = new Dictionary<string, cServerConnectManager.cMasterRarityInfo.cRarityData>();
		public Dictionary<string, cServerConnectManager.cMasterRarityInfo.cRarityData> manager = new Dictionary<string, cServerConnectManager.cMasterRarityInfo.cRarityData>();
	}

	//! マシンマスターデータ格納辞書
	private Dictionary<int, cServerConnectManager.cMasterMachineInfo> m_Machine = new Dictionary<int, cServerConnectManager.cMasterMachineInfo>();

	//! ミッションマスターデータ格納辞書
	private Dictionary<int, cServerConnectManager.cMasterMissionsInfo> m_Mission = new Dictionary<int, cServerConnectManager.cMasterMissionsInfo>();

	//! ヘルプマスターデータ格納辞書
	private Dictionary<string, cServerConnectManager.cMasterHelpInfo> m_Help = new Dictionary<string, cServerConnectManager.cMasterHelpInfo>();

	//! アイテムマスターデータ格納辞書
	private Dictionary<int, cServerConnectManager.cMasterItemInfo> m_Item = new Dictionary<int, cServerConnectManager.cMasterItemInfo>();

	//! スキルマスターデータ格納辞書
	private Dictionary<int, cServerConnectManager.cMasterSkillInfo> m_Skill = new Dictionary<int, cServerConnectManager.cMasterSkillInfo>();

	//! フィニッシャーマスターデータ格納辞書
	private Dictionary<int, cServerConnectManager.cMasterFinisherInfo> m_Finisher = new Dictionary<int, cServerConnectManager.cMasterFinisherInfo>();
	//! 共通数値マスターデータ格納辞書
	private cServerConnectManager.cMasterConstInfo m_ConstValue = new cServerConnectManager.cMasterConstInfo();
	/// <summary>
	/// Holds each property of m_ConstValue under its property name so GetConstValue(string) can
	/// find a value by name. Entries are written key by key and never cleared.
	/// </summary>
	private Dictionary<string, int> m_ConstValueDic = new Dictionary<string, int>();

	//! レベルマップマスターデータ格納辞書
	private cMasterLevelMapInfoDic m_Levelmap = new cMasterLevelMapInfoDic();

	//! レアリティマスターデータ格納辞書
	private cMasterRarityInfoDic m_Rarity = new cMasterRarityInfoDic();

	//! 各データの初期化進行状況
	// Every master has its entry from the start: the loaders run at once on worker threads, so
	// they only change values and never add keys side by side.
	private Dictionary<eMasterList, float> m_InitProgress = System.Enum.GetValues(typeof(eMasterList)).Cast<eMasterList>().ToDictionary(elem => elem, elem => 0.0f);

	//! アセットバンドルの情報格納辞書 file_name, AssetBundleInfo
	private Dictionary<string, cAssetBundleDataInfo> m_AssetBundleInfo = new Dictionary<string, cAssetBundleDataInfo>();

	//! アセットバンドルのマニフェスト情報
	private cAssetBundleManifestInfo m_AssetBundleManifestInfo = null;

	//! マニフェスト情報を保存中か?
	private bool m_SavingManifest = false;

	/// <summary>
	/// 初期化進行状況取得プロパティ
	/// </summary>
	public float InitProgress
	{
		//! プロパティ取得
		get
		{
			// Never true here, because the dictionary is built with one entry per master; it would
			// also avoid dividing by zero.
			if (this.m_InitProgress.Count == 0)
			{
				return 0.0f;
			}
			// Every master has an entry from the start, so this check does not return early. The
			// value is the mean of all masters, those not started counting 0; with 9 masters, 8
			// done and one at 0.5 it gives (8 + 0.5) / 9 ≈ 0.94.
			if (this.m_InitProgress.Count < System.Enum.GetNames(typeof(eMasterList)).Length)
			{
				return 0.0f;
			}
			var all_progress = 0.0f;
			//処理量軽減のためforeachではなく配列で集計する
			float[] progress = this.m_InitProgress.Values.ToArray();
			for (int i = 0; i < progress.Length; i++)
			{
				all_progress += progress[i];
			}
			
			// Dividing by the entry count makes every master weigh the same, whatever its row
			// count.
			var init_progress = (float)this.m_InitProgress.Count;

			return all_progress / init_progress;
		}
	}

	/// <summary>
	/// アセットバンドルのマニフェスト(リスト)のパスプロパティ
	/// </summary>
	public string AssetBundleManifestPath
	{
		//! プロパティ取得
		private get;
		//! プロパティ設定
		set;
	}

	/// <summary>
	/// アセットバンドルの圧縮形式プロパティ
	/// </summary>
	public cAssetBundleManifestInfo.eCompressionType AssetBundleCompressionType
	{
		//! プロパティ取得
		get
		{
			// Reports None while no manifest is set.
			return (this.m_AssetBundleManifestInfo == null)? cAssetBundleManifestInfo.eCompressionType.None : this.m_AssetBundleManifestInfo.CompressionType;
		}
	}

	/// <summary>
	/// アセットバンドルのハッシュタイププロパティ
	/// </summary>
	public cAssetBundleManifestInfo.eCheckSumType AssetBundleHashType
	{
		//! プロパティ取得
		get
		{
			// Reports SHA256 while no manifest is set, rather than the enum's zero value MD5.
			return (this.m_AssetBundleManifestInfo == null)? cAssetBundleManifestInfo.eCheckSumType.SHA256 : this.m_AssetBundleManifestInfo.CheckSumType;
		}
	}

	/// <summary>
	/// 公式URLのプロパティ
	/// </summary>
	public string OfficialURL { get; private set; }

	/// <summary>
	/// ストアURLのプロパティ
	/// </summary>
	public string StoreURL { get; private set; }

	/// <summary>
	/// ストアURL[DMM限定用]のプロパティ
	/// </summary>
	public string DMM_StoreURL { get; private set; }

	/// <summary>
	/// 各データの初期化
	/// </summary>
	/// <typeparam name="T">初期化で使用する型</typeparam>
	/// <param name="data">格納されたデータ</param>
	/// <param name="target">初期化したデータの格納先</param>
	/// <param name="master_id">主キーとなるID</param>
	/// <param name="define_name">初期化するデータの名前</param>
	private void InitDatabase<T>(T[] data, Dictionary<uint, T> target, uint[] master_id, string define_name) where T : class
	{
		// The target is emptied first, so a null data leaves it empty and nothing from an earlier
		// load survives.
		target.Clear();

		if (data == null)
		{
			Debug.LogWarning("[WARNING] " + define_name + "定義の設定に失敗しました。");
			return;
		}

		// master_id must have at least data.Length entries, one per row and in the same order; a
		// repeated ID keeps the later row.
		for (var i = 0; i < data.Length; i++)
		{
			target[master_id[i]] = data[i];
		}
	}

	/// <summary>
	/// アセットバンドルの情報を設定する
	/// </summary>
	/// <param name="manifest">アセットバンドルのマニフェスト</param>
	public void SetAssetBundleInfo(cAssetBundleManifestInfo manifest)
	{
		if (this.m_AssetBundleInfo != null)
		{
			this.m_AssetBundleInfo.Clear();
		}
		else
		{
			this.m_AssetBundleInfo = new Dictionary<string, cAssetBundleDataInfo>();
		}

		// The table was emptied before this check, so passing null leaves no bundles to look up,
		// while m_AssetBundleManifestInfo keeps its earlier value and CheckAssetBundleSet still
		// returns true.
		if (manifest == null)
		{
			return;
		}

		this.m_AssetBundleManifestInfo = manifest;

		var data = manifest.Data;
		foreach (var elem in data)
		{
			// Add throws on a FileName that appears twice, leaving the table partly filled. Keys
			// are stored exactly as FileName holds them, but GetAssetBundleInfo lowercases the
			// name it looks up, so only names without upper-case letters can be found.
			this.m_AssetBundleInfo.Add(elem.FileName, elem);
		}
	}

	/// <summary>
	/// ドメイン付文字列を設定する
	/// </summary>
	/// <param name="message">表示する文字列</param>
	public void SetDomainText(params string[] message)
	{
		// A null message returns with all three URLs left unchanged.
		if (message == null)
		{
			return;
		}

		// GetValues returns the members sorted by value, and each member's int value is the index
		// into message. With two strings, only members valued 0 and 1 are read; the first member
		// at or past message.Length ends the loop, and members the switch does not name are read
		// and ignored.
		foreach (Library.Common.telvarenDefine.eDomainText elem in System.Enum.GetValues(typeof(Library.Common.telvarenDefine.eDomainText)))
		{
			var m = (int)elem;
			if (m >= message.Length)
			{
				break;
			}

			var text = message[m];
			switch (elem)
			{
				case Library.Common.telvarenDefine.eDomainText.OfficialURL:
					this.OfficialURL = text;
					break;
				case Library.Common.telvarenDefine.eDomainText.StoreURL:
					this.StoreURL = text;
					break;
				case Library.Common.telvarenDefine.eDomainText.DMM_StoreURL:
					this.DMM_StoreURL = text;
					break;
			}
		}
	}

	/// <summary>
	/// 各データの初期化
	/// </summary>
	/// <typeparam name="T">初期化で使用する型</typeparam>
	/// <param name="data">格納されたデータ</param>
	/// <param name="target">初期化したデータの格納先</param>
	/// <param name="master_id">主キーとなるID</param>
	/// <param name="define">初期化するデータの名前</param>
	/// <returns>コルーチン用IEnumerator</returns>
	private IEnumerator InitDatabase<T1, T2>(T1[] data, Dictionary<T2, T1> target, T2[] master_id, eMasterList define) where T1 : class
	{
		// The target is emptied and the progress entry set back to 0 before data is checked, so a
		// null data leaves an empty table whose progress stays at 0.
		target.Clear();
		if (this.m_InitProgress.ContainsKey(define))
		{
			this.m_InitProgress[define] = 0;
		}
		else
		{
			this.m_InitProgress.Add(define, 0);
		}

		if (data == null)
		{
			Debug.LogWarning("[WARNING] " + Library.Common.LabeledEnumAttribute.GetLabel(define) + "定義の設定に失敗しました。");
			yield break;
		}

		// For any non-empty list this is 0.05, because data.Length cancels out, so a pause comes
		// each time progress has risen by more than 5% since the last pause. With 40 rows each row
		// adds 0.025, so the first pause comes only after the third row (0.075 > 0.05). An empty
		// list never reaches the loop.
		var one_percent = data.Length * 0.05f / data.Length;
		var before = 0.0f;

		var i = 0;
		while (i < data.Length)
		{
			// This is an assignment, not Add, so a repeated ID overwrites the earlier row without
			// error and still counts toward progress; the table can end with fewer entries than
			// data.Length.
			target[master_id[i]] = data[i];

			// Each row adds 1/N, so after all N rows the value is only about 1.0; with many rows the
			// float sum drifts past Mathf.Approximately, so it is set to exactly 1 after the loop.
			this.m_InitProgress[define] += 1.0f / data.Length;

			if ((this.m_InitProgress[define] - before) > one_percent)
			{
				before = this.m_InitProgress[define];
				yield return null;
			}

			i++;
		}

		// Progress is set to exactly 1 once every row is stored, so an empty list also completes.
		this.m_InitProgress[define] = 1.0f;
		yield return null;
	}
	/// <summary>
	/// 各データの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <param name="define">初期化するデータの名前</param>
	/// <returns>コルーチン用IEnumerator</returns>
	/// ※レベルマップは二次元配列が使われているために、引数の型などが異なるので例外的に独自の初期化処理をする。
	private IEnumerator InitDatabase(cServerConnectManager.cMasterLevelMapInfo data, eMasterList define)
	{
		if (this.m_InitProgress.ContainsKey(define))
		{
			this.m_InitProgress[define] = 0;
		}
		else
		{
			this.m_InitProgress.Add(define, 0);
		}

		// Both halves are cleared before the null check, so a null data leaves them empty, and
		// progress is then set to 1 so the wait in InitLevelmaps ends.
		this.m_Levelmap.ballplayer.Clear();
		this.m_Levelmap.manager.Clear();

		if (data == null)
		{
			Debug.LogWarning("[WARNING] " + Library.Common.LabeledEnumAttribute.GetLabel(define) + "定義の設定に失敗しました。");
			this.m_InitProgress[define] = 1.0f;
			yield break;
		}

		var bp = data.levelmaps.ballplayer;
		var mane = data.levelmaps.manager;

		// Uses the same 5% step as the generic loader, counted over player and manager rows
		// together; with both arrays empty, neither loop runs and progress goes straight to 1.
		var one_percent = (bp.Length + mane.Length) * 0.05f / (bp.Length + mane.Length);
		var before = 0.0f;

		for (int i=0; i<bp.Length; i++)
		{
			// The first row of a rarity creates its cLevelListData and calls init() on it before
			// any row is added. Later rows of that rarity append to the same list, so rows stay
			// grouped by rare in their original order.
			if (!this.m_Levelmap.ballplayer.ContainsKey(bp[i].rare))
			{
				this.m_Levelmap.ballplayer.Add(bp[i].rare, new cServerConnectManager.cMasterLevelMapInfo.cLevelListData());
				this.m_Levelmap.ballplayer[bp[i].rare].init();
			}
			this.m_Levelmap.ballplayer[bp[i].rare].ballplayerList.Add(bp[i]);
			this.m_InitProgress[define] += 1.0f / (bp.Length + mane.Length);

			if ((this.m_InitProgress[define] - before) > one_percent)
			{
				before = this.m_InitProgress[define];
				yield return null;
			}
		}

		// Manager rows go into a separate dictionary and into managerList, so the same rarity can
		// appear in both halves without clashing.
		for (int i=0; i<mane.Length; i++)
		{
			if (!this.m_Levelmap.manager.ContainsKey(mane[i].rare))
			{
				this.m_Levelmap.manager.Add(mane[i].rare, new cServerConnectManager.cMasterLevelMapInfo.cLevelListData());
				this.m_Levelmap.manager[mane[i].rare].init();
			}
			this.m_Levelmap.manager[mane[i].rare].managerList.Add(mane[i]);

			this.m_InitProgress[define] += 1.0f / (bp.Length + mane.Length);

			if ((this.m_InitProgress[define] - before) > one_percent)
			{
				before = this.m_InitProgress[define];
				yield return null;
			}
		}

		this.m_InitProgress[define] = 1.0f;
		yield return null;
	}
	/// <summary>
	/// 各データの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <param name="define">初期化するデータの名前</param>
	/// <returns>コルーチン用IEnumerator</returns>
	private IEnumerator InitDatabase(cServerConnectManager.cMasterRarityInfo data, eMasterList define)
	{
		// A null data exits here and sets progress to 1, so the caller's wait ends. The null check
		// further down is therefore never reached.
		if (data == null)
		{
			this.m_InitProgress[define] = 1.0f;
			yield break;
		}

		if (this.m_InitProgress.ContainsKey(define))
		{
			this.m_InitProgress[define] = 0;
		}
		else
		{
			this.m_InitProgress.Add(define, 0);
		}

		this.m_Rarity.ballplayer.Clear();
		this.m_Rarity.manager.Clear();

		if (data == null)
		{
			Debug.LogWarning("[WARNING] " + Library.Common.LabeledEnumAttribute.GetLabel(define) + "定義の設定に失敗しました。");
			yield break;
		}

		var bp = data.rarities.ballplayer;
		var mane = data.rarities.manager;

		var one_percent = (bp.Length + mane.Length) * 0.05f / (bp.Length + mane.Length);
		var before = 0.0f;

		for (int i = 0; i < bp.Length; i++)
		{
			// The assignment keeps only the last row for each rarity in each half, yet progress
			// still counts every row.
			this.m_Rarity.ballplayer[bp[i].rare] = bp[i];

			this.m_InitProgress[define] += 1.0f / (bp.Length + mane.Length);

			if ((this.m_InitProgress[define] - before) > one_percent)
			{
				before = this.m_InitProgress[define];
				yield return null;
			}
		}

		for (int i = 0; i < mane.Length; i++)
		{
			this.m_Rarity.manager[mane[i].rare] = mane[i];

			this.m_InitProgress[define] += 1.0f / (bp.Length + mane.Length);

			if ((this.m_InitProgress[define] - before) > one_percent)
			{
				before = this.m_InitProgress[define];
				yield return null;
			}
		}

		this.m_InitProgress[define] = 1.0f;
		yield return null;
	}

	/// <summary>
	/// マシンマスターデータの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <returns>コルーチン用IEnumerator</returns>
	public IEnumerator InitMachine(cServerConnectManager.cReceiveMasterMachineList data)
	{
		if (this.m_InitProgress.ContainsKey(eMasterList.Machine))
		{
			this.m_InitProgress[eMasterList.Machine] = 0;
		}
		else
		{
			this.m_InitProgress.Add(eMasterList.Machine, 0);
		}

		// The IDs come from the same array in the same order, so the i-th ID belongs to the i-th
		// row, as InitDatabase expects.
		var ids = data.results.machines.Select(elem => elem.machine_id);
		// Yielding the nested IEnumerator makes Unity run it to its end before this coroutine goes
		// on, so every row is stored by the time the wait loop is checked.
		yield return this.InitDatabase(data.results.machines, this.m_Machine, ids.ToArray(), eMasterList.Machine);

		// Holds the caller until this master's progress reaches 1.
		while (!this.m_InitProgress.ContainsKey(eMasterList.Machine) || !Mathf.Approximately(this.m_InitProgress[eMasterList.Machine], 1))
		{
			yield return null;
		}
	}

	/// <summary>
	/// ミッションマスターデータの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <returns>コルーチン用IEnumerator</returns>
	public IEnumerator InitMission(cServerConnectManager.cReceiveMissionList data)
	{
		if (this.m_InitProgress.ContainsKey(eMasterList.Mission))
		{
			this.m_InitProgress[eMasterList.Mission] = 0;
		}
		else
		{
			this.m_InitProgress.Add(eMasterList.Mission, 0);
		}

		// Missions are keyed by id; rows with a repeated id keep the later one.
		var ids = data.results.missions.Select(elem => elem.id);
		yield return this.InitDatabase(data.results.missions, this.m_Mission, ids.ToArray(), eMasterList.Mission);

		while (!this.m_InitProgress.ContainsKey(eMasterList.Mission) || !Mathf.Approximately(this.m_InitProgress[eMasterList.Mission], 1))
		{
			yield return null;
		}

	}

	/// <summary>
	/// ヘルプマスターデータの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <returns>コルーチン用IEnumerator</returns>
	public IEnumerator InitHelp(cServerConnectManager.cReceiveHelpList data)
	{
		if (this.m_InitProgress.ContainsKey(eMasterList.Help))
		{
			this.m_InitProgress[eMasterList.Help] = 0;
		}
		else
		{
			this.m_InitProgress.Add(eMasterList.Help, 0);
		}

		// Help rows are keyed by group_title strings, the same key GetHelp(string) looks up; two
		// groups with one title leave only the later one.
		var ids = data.results.help_groups.Select(elem => elem.group_title);
		yield return this.InitDatabase(data.results.help_groups, this.m_Help, ids.ToArray(), eMasterList.Help);

		while (!this.m_InitProgress.ContainsKey(eMasterList.Help) || !Mathf.Approximately(this.m_InitProgress[eMasterList.Help], 1))
		{
			yield return null;
		}
	}

	/// <summary>
	/// アイテムマスターデータの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <returns>コルーチン用IEnumerator</returns>
	public IEnumerator InitItems(cServerConnectManager.cReceiveMasterItemList data)
	{
		if (this.m_InitProgress.ContainsKey(eMasterList.Item))
		{
			this.m_InitProgress[eMasterList.Item] = 0;
		}
		else
		{
			this.m_InitProgress.Add(eMasterList.Item, 0);
		}

		// Items are keyed by id, the key GetItem and InitItemData read from.
		var ids = data.results.items.Select(elem => elem.id);
		yield return this.InitDatabase(data.results.items, this.m_Item, ids.ToArray(), eMasterList.Item);

		while (!this.m_InitProgress.ContainsKey(eMasterList.Item) || !Mathf.Approximately(this.m_InitProgress[eMasterList.Item], 1))
		{
			yield return null;
		}
	}

	/// <summary>
	/// スキルマスターデータの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <returns>コルーチン用IEnumerator</returns>
	public IEnumerator InitSkills(cServerConnectManager.cReceiveMasterSkillList data)
	{
		if (this.m_InitProgress.ContainsKey(eMasterList.Skill))
		{
			this.m_InitProgress[eMasterList.Skill] = 0;
		}
		else
		{
			this.m_InitProgress.Add(eMasterList.Skill, 0);
		}

		var ids = data.results.skills.Select(elem => elem.id);
		yield return this.InitDatabase(data.results.skills, this.m_Skill, ids.ToArray(), eMasterList.Skill);

		while (!this.m_InitProgress.ContainsKey(eMasterList.Skill) || !Mathf.Approximately(this.m_InitProgress[eMasterList.Skill], 1))
		{
			yield return null;
		}
	}

	/// <summary>
	/// フィニッシャーマスターデータの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <returns>コルーチン用IEnumerator</returns>
	public IEnumerator InitFinishers(cServerConnectManager.cReceiveMasterFinisherList data)
	{
		if (this.m_InitProgress.ContainsKey(eMasterList.Finisher))
		{
			this.m_InitProgress[eMasterList.Finisher] = 0;
		}
		else
		{
			this.m_InitProgress.Add(eMasterList.Finisher, 0);
		}

		var ids = data.results.finishers.Select(elem => elem.id);
		yield return this.InitDatabase(data.results.finishers, this.m_Finisher, ids.ToArray(), eMasterList.Finisher);

		while (!this.m_InitProgress.ContainsKey(eMasterList.Finisher) || !Mathf.Approximately(this.m_InitProgress[eMasterList.Finisher], 1))
		{
			yield return null;
		}
	}

	/// <summary>
	/// 各種定数マスターデータの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <returns>コルーチン用IEnumerator</returns>
	public IEnumerator InitConstValues(cServerConnectManager.cReceiveMasterConstList data)
	{
		if (this.m_InitProgress.ContainsKey(eMasterList.Const))
		{
			this.m_InitProgress[eMasterList.Const] = 0;
		}
		else
		{
			this.m_InitProgress.Add(eMasterList.Const, 0);
		}

		// The received object itself is stored, not a copy, and GetConstValue() returns it as it
		// is.
		this.m_ConstValue = data.results;

		//	辞書でも扱いやすくしておく。
		PropertyInfo[] infodic = this.m_ConstValue.GetType().GetProperties();
		for (var i=0; i<infodic.Length; ++i)
		{
			// The unboxing cast accepts only a boxed int, so every public property of the received
			// type must be an int, or this throws InvalidCastException partway through with
			// progress still at 0. Keys already present are overwritten.
			this.m_ConstValueDic[infodic[i].Name] = (int)infodic[i].GetValue(this.m_ConstValue, null);
		}

		// Progress is set to 1 at once, so the wait loop below ends at its first check and this
		// coroutine finishes in the frame it starts.
		this.m_InitProgress[eMasterList.Const] = 1;
		while (!this.m_InitProgress.ContainsKey(eMasterList.Const) || !Mathf.Approximately(this.m_InitProgress[eMasterList.Const], 1))
		{
			yield return null;
		}
	}

	/// <summary>
	/// レベルマップマスターデータの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <returns>コルーチン用IEnumerator</returns>
	public IEnumerator InitLevelmaps(cServerConnectManager.cReceiveMasterLevelMapList data)
	{
		if (this.m_InitProgress.ContainsKey(eMasterList.Levelmap))
		{
			this.m_InitProgress[eMasterList.Levelmap] = 0;
		}
		else
		{
			this.m_InitProgress.Add(eMasterList.Levelmap, 0);
		}

		// The whole levelmap structure goes to the overload that groups rows by rarity; that
		// overload resets progress to 0 again itself.
		yield return this.InitDatabase(data.results, eMasterList.Levelmap);

		while (!this.m_InitProgress.ContainsKey(eMasterList.Levelmap) || !Mathf.Approximately(this.m_InitProgress[eMasterList.Levelmap], 1))
		{
			yield return null;
		}
	}

	/// <summary>
	/// レアリティマスターデータの初期化
	/// </summary>
	/// <param name="data">格納されたデータ</param>
	/// <returns>コルーチン用IEnumerator</returns>
	public IEnumerator InitRaritys(cServerConnectManager.cReceiveMasterRarityList data)
	{
		if (this.m_InitProgress.ContainsKey(eMasterList.Rarity))
		{
			this.m_InitProgress[eMasterList.Rarity] = 0;
		}
		else
		{
			this.m_InitProgress.Add(eMasterList.Rarity, 0);
		}

		// The rarity overload returns at once with progress 1 when data.results is null.
		yield return this.InitDatabase(data.results, eMasterList.Rarity);

		while (!this.m_InitProgress.ContainsKey(eMasterList.Rarity) || !Mathf.Approximately(this.m_InitProgress[eMasterList.Rarity], 1))
		{
			yield return null;
		}
	}

	/// <summary>
	/// アセットバンドルマニフェスト情報が設定されているかチェックプログラム
	/// </summary>
	/// <returns>true=設定されている</returns>
	public bool CheckAssetBundleSet()
	{
		// Reports only whether a manifest has been stored at some point; SetAssetBundleInfo(null)
		// does not clear it.
		if (this.m_AssetBundleManifestInfo == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// アセットバンドルマニフェストのリストバージョン取得処理
	/// </summary>
	/// <returns>設定されているアセットバンドルマニフェスト情報のリストバージョン / アセットバンドルマニフェスト情報が設定されていない場合=0が返ってくる</returns>
	public ulong GetAssetBundleManifestVersion()
	{
		// 0 stands for no manifest set, so a stored manifest whose version is 0 looks the same.
		return (this.m_AssetBundleManifestInfo == null) ? 0 : this.m_AssetBundleManifestInfo.Version;
	}

	/// <summary>
	/// デフォルトで読み込むアセットバンドルの一覧を取得する処理
	/// </summary>
	/// <param name="scene_name">読み込みレベル名</param>
	/// <returns>デフォルトで読み込むアセットバンドルのリスト</returns>
	public cAssetBundleDataInfo[] GetDefaultReadAssetBundleInfo(string scene_name)
	{
		// Null for an empty name or when no manifest is set, so callers must check for null as
		// well as for an empty array.
		if (string.IsNullOrEmpty(scene_name) || this.m_AssetBundleManifestInfo == null)
		{
			return null;
		}

		// Each scene entry that lists scene_name is mapped by bundle name to its table entry. A
		// name missing from the table yields a null element, which InitPreloadAssetBundle skips,
		// and an empty array means no entry lists this scene.
		var bundle_list = this.m_AssetBundleManifestInfo.SceneInfo.Where(info => info.IsContain(scene_name)).Select(info => this.GetAssetBundleInfo(info.AssetBundleName));
		return bundle_list.ToArray();
	}

	/// <summary>
	/// アセットバンドル情報を取得する処理
	/// </summary>
	/// <returns>アセットバンドル情報取得処理</returns>
	public cAssetBundleDataInfo GetAssetBundleInfo(string asset_bundle_name)
	{
		if (string.IsNullOrEmpty(asset_bundle_name))
		{
			return null;
		}

		// The key is tried in two forms, lowercased with forward slashes and then with
		// backslashes; "UI\\Title" is tried as "ui/title" and then as "ui\\title".
		var key = asset_bundle_name.ToLower().Replace("\\", "/");
		if (!this.m_AssetBundleInfo.ContainsKey(key))
		{
			key = key.Replace("/", "\\");
			if (!this.m_AssetBundleInfo.ContainsKey(key))
			{
				return null;
			}
		}

		return this.m_AssetBundleInfo[key];
	}

	/// <summary>
	/// リクエストコンフィグを作成する処理
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	/// <returns>リクエストコンフィグ格納Dictionary</returns>
	public cAssetBundleManager.cRequestConfig GetAssetBundleRequestConfig(string asset_bundle_name)
	{
		cDatabaseManager.cAssetBundleDataInfo info = this.GetAssetBundleInfo(asset_bundle_name);
		if (info == null)
		{
			return null;
		}

		// Create builds the request from the table entry just found, so an unknown name gives null
		// rather than a config.
		return cAssetBundleManager.cRequestConfig.Create(info);
	}

	/// <summary>
	/// 各マスターのリスト内数分を返却する
	/// </summary>
	/// <param name="type">取得したいマスターの種類</param>
	/// <returns>リスト内の数</returns>
	public int GetMasterCount(eMasterList type)
	{
		// Levelmap and Rarity count rarity keys across both halves, not rows; Const has no case
		// and falls through to 0.
		switch(type)
		{
			case eMasterList.Machine:
				{
					return this.m_Machine.Count;
				}
			case eMasterList.Mission:
				{
					return this.m_Mission.Count;
				}
			case eMasterList.Item:
				{
					return this.m_Item.Count;
				}
			case eMasterList.Skill:
				{
					return this.m_Skill.Count;
				}
			case eMasterList.Finisher:
				{
					return this.m_Finisher.Count;
				}
			case eMasterList.Help:
				{
					return this.m_Help.Count;
				}
			case eMasterList.Levelmap:
				{
					return this.m_Levelmap.ballplayer.Count + this.m_Levelmap.manager.Count;
				}
			case eMasterList.Rarity:
				{
					return this.m_Rarity.ballplayer.Count + this.m_Rarity.manager.Count;
				}
		}

		return 0;
	}


	/// <summary>
	/// 各種マスターデータの取得
	/// </summary>
	/// <param name="master_id">検索に使用するマスターID</param>
	/// <returns>マスター情報</returns>
	public cServerConnectManager.cMasterMachineInfo GetMachine(int master_id)
	{
		// The indexer throws KeyNotFoundException for an unknown ID, where GetItem returns null.
		return (this.m_Machine == null) ? null : this.m_Machine[master_id];
	}
	
	/// <summary>
	/// 各種マスターデータの取得
	/// </summary>
	/// <param name="type">効果タイプ</param>
	/// <param name="level">レベル</param>
	/// <returns>マスター情報</returns>
	public cServerConnectManager.cMasterMachineInfo GetMachine(int type, int level)
	{
		// A linear scan in dictionary enumeration order that returns the first row whose
		// effect_type, as an int, and level both match, or null when none does.
		foreach (var i in this.m_Machine.Values)
		{
			if (i == null)
			{
				continue;
			}
			if (type == (int)i.effect_type && i.level == level)
			{
				return i;
			}
		}

		return null;
	}

	/// <summary>
	/// 各種マスターデータの取得
	/// </summary>
	/// <param name="master_id">検索に使用するマスターID</param>
	/// <returns>マスター情報</returns>
	public cServerConnectManager.cMasterItemInfo GetItem(int master_id)
	{
		return (this.m_Item == null) || !this.m_Item.ContainsKey(master_id) ? null : this.m_Item[master_id];
	}
		
	public void InitItemData()
	{
		// Appends one cItemDataBase per stored item to the global list without clearing it, so
		// each call adds every item again; the list holds items only once InitItems has finished.
		foreach (var i in this.m_Item.Values)
		{
			if (i == null)
			{
				continue;
			}
			cItemDataBase idb = new cItemDataBase();
			idb.SetData(i);
			cGlobalData.itemData.itemDataList.Add(idb);
		}
	}

	/// <summary>
	/// 各種マスターデータの取得
	/// </summary>
	/// <param name="master_id">検索に使用するマスターID</param>
	/// <returns>マスター情報</returns>
	public cServerConnectManager.cMasterSkillInfo GetSkill(int master_id)
	{
		return (this.m_Skill == null) || !this.m_Skill.ContainsKey(master_id) ? null : this.m_Skill[master_id];
	}

	/// <summary>
	/// 各種マスターデータの取得
	/// </summary>
	/// <param name="master_id">検索に使用するマスターID</param>
	/// <returns>マスター情報</returns>
	public cServerConnectManager.cMasterFinisherInfo GetFinisher(int master_id)
	{
		return (this.m_Finisher == null) || !this.m_Finisher.ContainsKey(master_id) ? null : this.m_Finisher[master_id];
	}

	/// <summary>
	/// フィニッシャー表示に必要なwebviewインデックスの最大数取得
	/// </summary>
	/// <returns>各種マスターデータの取得</returns>
	public int GetFinisherDataMax()
	{
		// Counts null values too, which the index methods skip, so the highest index they can give
		// may be lower than this count minus one.
		return (this.m_Finisher == null) ? 0 : this.m_Finisher.Count;
	}

	/// <summary>
	/// 外部参照が主流になったため、必ずマスターIDに一致するデータ情報を取得
	/// </summary>
	/// <param name="master_id">検索に使用するマスターID</param>
	/// <returns>インデックスID</returns>
	public int GetFinisherIndexId(int master_id)
	{
		int index_id = AREA_INDEX_NONE;
		// dic counts only non-null finishers, in dictionary enumeration order.
		var dic = 0;

		foreach (var finisher in this.m_Finisher.Values)
		{
			if (finisher == null)
			{
				continue;
			}

			// The scan does not stop at a match, so if ids repeat, the last match's position wins;
			// keys come from id, so normally at most one row matches.
			if (finisher.id == master_id)
			{
				index_id = dic;
			}
			dic++;
		}

		return index_id;
	}

	/// <summary>
	/// GetFinisherIndexIdで取得したインデックスIDに一致するデータ情報を取得
	/// </summary>
	/// <param name="check_index">取得対象インデックスID</param>
	/// <returns></returns>
	public cServerConnectManager.cMasterFinisherInfo GetFinisherForIndex(int check_index)
	{
		var list_index = 0;

		if (check_index < 0)
		{
			return null;
		}
		
		// Counts positions the same way as GetFinisherIndexId, skipping nulls, so an index from
		// there leads back to the same row while the dictionary is unchanged; an index past the
		// end gives null.
		foreach (var info in m_Finisher.Values)
		{
			if (info == null)
			{
				continue;
			}

			if (list_index == check_index)
			{
				return info;
			}
			list_index++;
		}
		return null;
	}

	/// <summary>
	/// 共通数値取得
	/// </summary>
	/// <returns></returns>
	public cServerConnectManager.cMasterConstInfo GetConstValue()
	{
		return this.m_ConstValue;
	}

	/// <summary>
	/// 共通数値取得
	/// </summary>
	/// <returns></returns>
	public int GetConstValue(string valuename)
	{
		// A missing name gives 0, which looks the same as a stored 0.
		return (this.m_ConstValueDic.ContainsKey(valuename)) ? (this.m_ConstValueDic[valuename]) : 0;
	}

	/// <summary>
	/// 各種マスターデータの取得
	/// </summary>
	/// <param name="master_id">検索に使用するマスターID</param>
	/// <returns>マスター情報</returns>
	public cServerConnectManager.cMasterMissionsInfo GetMission(int master_id)
	{
		return (this.m_Mission == null) || !this.m_Mission.ContainsKey(master_id) ? null : this.m_Mission[master_id];
	}

	/// <summary>
	/// 各種マスターデータの取得
	/// </summary>
	/// <param name="index">検索に使用するインデックス</param>
	/// <returns>マスター情報</returns>
	public cServerConnectManager.cMasterHelpInfo GetHelp(int index)
	{
		// Position follows dictionary enumeration order; ToList builds a new list on every call,
		// so each lookup costs time in proportion to the number of help groups.
		return (this.m_Help == null || index < 0 || index >= this.m_Help.Count) ? null : this.m_Help.ToList()[index].Value;
	}

	/// <summary>
	/// ヘルプタイトルから該当ヘルプ情報を取得する
	/// </summary>
	/// <param name="group_title">ヘルプタイトル(キー名)</param>
	/// <returns>該当ヘルプ情報</returns>
	public cServerConnectManager.cMasterHelpInfo GetHelp(string group_title)
	{
		// An unknown title throws KeyNotFoundException instead of returning null.
		return (this.m_Help == null) ? null : this.m_Help[group_title];
	}

	/// <summary>
	/// 各種マスターデータの取得
	/// </summary>
	/// <param name="rare">レアリティ</param>
	/// <param name="mode">0=選手 それ以外=監督</param>
	/// <returns>マスター情報</returns>
	public cServerConnectManager.cMasterLevelMapInfo.cLevelListData GetLevelMap(string rare, int mode)
	{
		// Only 0 selects the player half; any other value, negative ones included, selects the
		// manager half.
		if (mode == 0)
		{
			return (this.m_Levelmap == null || !this.m_Levelmap.ballplayer.ContainsKey(rare)) ? null : this.m_Levelmap.ballplayer[rare];
		}
		else
		{
			return (this.m_Levelmap == null || !this.m_Levelmap.manager.ContainsKey(rare)) ? null : this.m_Levelmap.manager[rare];
		}
		
	}

	/// <summary>
	/// 各種マスターデータの取得
	/// </summary>
	/// <param name="rare">レアリティ</param>
	/// <param name="mode">0=選手 それ以外=監督</param>
	/// <returns>マスター情報</returns>
	public cServerConnectManager.cMasterRarityInfo.cRarityData GetRarity(string rare, int mode)
	{
		// As in GetLevelMap, only 0 selects the player half.
		if (mode == 0)
		{
			return (this.m_Rarity == null || !this.m_Rarity.ballplayer.ContainsKey(rare)) ? null : this.m_Rarity.ballplayer[rare];
		}
		else
		{
			return (this.m_Rarity == null || !this.m_Rarity.manager.ContainsKey(rare)) ? null : this.m_Rarity.manager[rare];
		}
		
	}

	/// <summary>
	/// アセットバンドルの初期プリロード処理
	/// </summary>
	/// <param name="scene_name">読み込み対象とするレベル名 ※指定レベルでデフォルトで読み込まれるように設定されているアセットバンドルが先に読み込まれる</param>
	public void InitPreloadAssetBundle(string scene_name)
	{
		// Nothing is requested when scene_name is empty or no manifest is set, because
		// GetDefaultReadAssetBundleInfo then returns null.
		var data = this.GetDefaultReadAssetBundleInfo(scene_name);
		if (data != null)
		{
			foreach (var info in data)
			{
				// Entries with no file name, and null entries from a scene bundle missing in the
				// table, are skipped.
				if (info == null || string.IsNullOrEmpty(info.FileName))
				{
					continue;
				}

				cAssetBundleManager.cRequestConfig config = cAssetBundleManager.cRequestConfig.Create(info);
				// Each request goes to cSystem.AssetBundleMgr under the bundle's file name, in the
				// order the manifest lists its scene entries.
				cSystem.AssetBundleMgr.RequestLoad(info.FileName, config);
			}
		}
	}

	/// <summary>
	/// アセットバンドルのアセットキャッシュ済みフラグを初期化する
	/// </summary>
	/// <param name="asset_bundle_name"> 指定アセットバンドル情報のアセットキャッシュを初期化する</param>
	public void CleanedAssetBundleCache(string asset_bundle_name)
	{
		// The flag change and save run inside Action_WaitManifestSave, so they start only once no
		// other manifest save holds m_SavingManifest.
		this.StartCoroutine(this.Action_WaitManifestSave(() =>
		{
			//! アセットバンドル情報取得しフラグ更新
			cAssetBundleDataInfo info = this.GetAssetBundleInfo(asset_bundle_name);
			if (info == null)
			{
				return;
			}
			// Clears the flag on the table entry; SetAssetBundleInfo stored the same objects that
			// manifest.Data holds, so the lookup below usually finds this very object.
			info.IsCleanCache = false;

			//! マニフェスト情報にもフラグ情報を共有化する
			if (this.m_AssetBundleManifestInfo != null
			&& this.m_AssetBundleManifestInfo.Data != null)
			{
				// Matching on exact FileName also covers a manifest whose Data holds other objects
				// with the same name.
				var elem = this.m_AssetBundleManifestInfo.Data.FirstOrDefault(elem_info => elem_info.FileName.Equals(info.FileName));
				if (elem != null)
				{
					elem.IsCleanCache = false;
				}
			}

			//! 情報をセーブする
			//! セーブしておくことで次回起動時にbibファイルを元に読み込み展開処理しなくする。
			if (!string.IsNullOrEmpty(this.AssetBundleManifestPath) && System.IO.File.Exists(AssetBundleManifestPath))
			{
				// The manifest is written back only if its file already exists at
				// AssetBundleManifestPath; with no path or no file, the change lives only in
				// memory.
				cSystem.IOMgr.Write<cAssetBundleManifestInfo>(this.AssetBundleManifestPath, this.m_AssetBundleManifestInfo, true);
			}
		}));
	}

	/// <summary>
	/// マニフェスト保存中なら保存終了を待つ処理
	/// </summary>
	/// <param name="call">コールバック</param>
	/// <returns>コルーチン用タスク</returns>
	private IEnumerator Action_WaitManifestSave(UnityAction call)
	{
		// Waits one frame at a time while another save holds the flag.
		while (this.m_SavingManifest)
		{
			yield return null;
		}

		if (call != null)
		{
			// The flag is raised just for the callback, which runs to its end within this frame,
			// so the flag is set only while it runs; it is lowered again even when call is null.
			m_SavingManifest = true;
			call();
		}

		m_SavingManifest = false;
	}
}
