/*
 * Loads Unity asset bundles on request, delivers their assets to requesting components, and
 * unloads them by reference count. The singleton manager keeps one cAssetBundleReferenceItem per
 * normalized bundle name. Each item chooses the cache file or a server URL, queues a connection
 * with the connection manager, verifies or stores the result, and reports back through Notify.
 * Requests for bundles that are not yet loaded wait in a bundle, asset and type reservation table.
 * The platform manifest bundle is loaded first, and its dependency lists make each bundle wait for
 * its dependencies before reserved assets are loaded and sent to their requesters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.IO;
using CielaSpike;
using System;
using Library.UtilityUnityEx;
using Library.Common;
using static Library.Common.telvarenDefine;
using static Library.Common.telvarenUtility;

/// <summary>
/// アセットバンドル管理クラス
/// 
/// -- 機能 --
/// ・ロード管理
/// ・状態通知
/// </summary>
[AddComponentMenu("Scripts/Manager/AssetBundleManager")]
public class cAssetBundleManager : Library.DesignPattern.cSingleton<cAssetBundleManager>
{
	#region variable
	/// <summary>割り込みモード</summary>
	public enum eInterruptMode
	{
		/// <summary>
		/// Every alias below is equal to one of these two values. Only NextConnect makes a
		/// reference item reserve its connection as an interrupt request, because
		/// Action_SearchAssetBundle compares the config against NextConnect alone.
		/// </summary>
		AddLast,    /*!< 最後尾に追加 */
		NextConnect,/*!< 直近で接続 */
		/// <summary>
		/// These aliases equal AddLast, so Never, Protect, Deny and eInterruptMode_Disable all
		/// queue the request normally.
		/// </summary>
		Never = AddLast, Protect = AddLast, Deny = AddLast, eInterruptMode_Disable = AddLast,	/*!< 割り込まない */
		/// <summary>
		/// These aliases equal NextConnect. Action_LoadDependencies sets NextConnect on every
		/// dependency request so those connections are reserved as interrupts.
		/// </summary>
		Always = NextConnect, Release = NextConnect, AllowSync = NextConnect, eInterruptMode_Enable = NextConnect,	/*!< 割り込む */
	}

	/// <summary>マニフェスト</summary>
	private AssetBundleManifest m_Manifest = null;
	/// <summary>アセットバンドル参照情報</summary>
	private Dictionary<string, cAssetBundleReferenceItem> m_AssetBundleInfo = new Dictionary<string, cAssetBundleReferenceItem>();
	/// <summary>直近で通信を行った参照項目</summary>
	private cAssetBundleReferenceItem m_LastConnectItem = null;
	/// <summary>ロード予約アセット</summary>
	private Dictionary<string, Dictionary<string, Dictionary<Type, List<cLoadTypeInfo>>>> m_ReserveLoadAsset = new Dictionary<string, Dictionary<string, Dictionary<Type, List<cLoadTypeInfo>>>>();
	/// <summary>依存ロードカウンタ</summary>
	private Dictionary<string, int> m_LoadDependenciesCount = new Dictionary<string, int>();
	/// <summary>チャンクロード</summary>
	private int m_ChunkLoad = -1;
	#endregion
	#region accessor
	/// <summary>
	/// マニフェストが存在するか
	/// </summary>
	public bool IsExistManifest
	{
		get
		{
			// The implicit UnityEngine.Object bool conversion gives false when no manifest was
			// stored and also when the stored one has been destroyed.
			return (m_Manifest) ? true : false;
		}
	}
	/// <summary>
	/// ベースURL
	/// </summary>
	public string BaseURL { get; set; }
	/// <summary>
	/// アセットバンドルのバージョン
	/// </summary>
	public long ResourceVersion { get; set; }
	/// <summary>
	/// リクエスト数
	/// </summary>
	public int RequestCount
	{
		get
		{
			// Counts items still waiting for their bundle. The manifest item is excluded, and
			// download-only items leave the table when they finish. For example, three pending
			// loads plus a loading manifest give 3.
			int ret = 0;
			foreach(var i in m_AssetBundleInfo)
			{
				if(!i.Value.IsLoadManifest &&
					!i.Value.IsLoadFinished)
				{
					ret++;
				}
			}
			return ret;
		}
	}
	/// <summary>
	/// チャンクロード中か
	/// </summary>
	public bool IsChunkLoad
	{
		get
		{
			// The compression type is read once and cached as 1 for LZ4 or 0 for any other type.
			// -1 means not yet read, so a later change in the database is not seen.
			if(m_ChunkLoad == -1)
			{
				m_ChunkLoad = (cSystem.DatabaseMgr.AssetBundleCompressionType == cDatabaseManager.cAssetBundleManifestInfo.eCompressionType.LZ4) ? 1 : 0;
			}
			return m_ChunkLoad == 1;
		}
	}
	#endregion

	/// <summary>
	/// アセットバンドル参照項目
	/// </summary>
	private sealed class cAssetBundleReferenceItem : cMonoBehaviourEx
	{
		#region define
		/// <summary>
		/// Key under which a single asset loaded without sub-assets is stored at the innermost
		/// level of m_LoadedObject. Sub-assets are stored under their own object names instead.
		/// </summary>
		const string SINGLE_SUBASSET_NAME = "SINGLE_SUBASSET";
		/// <summary>接続モード</summary>
		private enum eConnectMode
		{
			/// <summary>
			/// Initialize(filename, config) chooses CacheOrDownload or ChunkDownload depending on
			/// IsChunkLoad. ChunkLoad is reached once the bundle file is in the cache folder. The
			/// other Initialize overload, used for the manifest and download-only requests, sets
			/// Download.
			/// </summary>
			CacheOrDownload,/*!< キャッシュか? */
			ChunkDownload,	/*!< チャンクダウンロード */
            ChunkLoad,		/*!< チャンクロード */
            Download,		/*!< ダウンロード */
		}
		#endregion
		#region variable
		/// <summary>
		/// Normalized bundle name. It is also the file name inside the cache directory and the last
		/// segment of the server URL.
		/// </summary>
		[BeginDisable][SerializeField]
		private string											m_FileName = null;
		/// <summary>URL</summary>
		[SerializeField]
		private string											m_URL = String.Empty;
		/// <summary>設定データ</summary>
		[SerializeField]
		private cAssetBundleManifestBase						m_Config = default(cAssetBundleManifestBase);
		/// <summary>通信モード</summary>
		[EndDisable]
		private eConnectMode									m_ConnectMode = eConnectMode.Download;
		/// <summary>参照者リスト</summary>
		[SerializeField]
		private List<cMonoBehaviourEx>							m_Reference = new List<cMonoBehaviourEx>();
		/// <summary>参照カウンタ</summary>
		[SerializeField]
		private int												m_ReferenceCounter = 0;
		/// <summary>ロード済みオブジェクト</summary>
		private Dictionary<Type, Dictionary<string, Dictionary<string, UnityEngine.Object>>>	m_LoadedObject = new Dictionary<Type, Dictionary<string, Dictionary<string, UnityEngine.Object>>>();
		/// <summary>サーバー探索中フラグ</summary>
		private bool											m_SearchServer = false;
		/// <summary>リクエスト中フラグ</summary>
		private bool											m_Requesting = false;
		/// <summary>接続エラーフラグ</summary>
		private bool											m_FailedConnect = false;
		/// <summary>
		/// Timeout passed to the last Action_Load, kept so RetryConnect can reserve the retry with
		/// the same timeout.
		/// </summary>
		private float											m_TimeoutTime = -1.0f;
		/// <summary>
		/// Name of the bundle that requested this one as a dependency, or empty. It is sent back
		/// with GetAssetBundle so the manager can lower that parent's pending-dependency counter.
		/// </summary>
		private string											m_DependenciesParentName = string.Empty;
		/// <summary>
		/// Starts from the config's IsCleanCache. While true, a cached version is requested through
		/// the clean-cache path; the CacheClear notification resets it.
		/// </summary>
		private bool											m_BeforeCleanCache = false;
		#endregion
		#region accessor
		public string FileName
		{
			get { return m_FileName; }
			private set { m_FileName = value; }
		}
		/// <summary>
		/// 参照カウンタ
		/// </summary>
		public int RefCounter
		{
			// The manager's AddReferenceCounter writes this directly. Decrements go through
			// Release instead, so reaching zero unloads the bundle.
			get { return m_ReferenceCounter; }
			set { m_ReferenceCounter = value; }
		}
		/// <summary>
		/// 内部データ
		/// </summary>
		public AssetBundle Data { get; set; }
		/// <summary>
		/// マニフェストのロードが完了したか
		/// </summary>
		public bool IsLoadManifest { get; set; }
		/// <summary>
		/// ロード完了したか
		/// </summary>
		public bool IsLoadFinished { get; private set; }
		/// <summary>
		/// ダウンロードのみか
		/// </summary>
		public bool IsDownload { private get; set; }
		#endregion
		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			m_ReferenceCounter = 0;
			Data = null;
		}
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="filename">アセトバンドル名</param>
		/// <param name="dependencies_parent_name">依存元アセットバンドル名</param>
		/// <param name="check_sum_value">アセットバンドルチェックサム値</param>
		public void Initialize(string filename, string dependencies_parent_name, string check_sum_value)
		{
			// Used for the manifest and for download-only requests. The mode is always Download,
			// so Action_SearchAssetBundle does not wait for the manifest. The config carries the
			// given checksum for the later hash check and cache record.
			this.FileName = filename;
			m_ConnectMode = eConnectMode.Download;
			m_ReferenceCounter = 0;
			m_DependenciesParentName = dependencies_parent_name;
			m_Config = new cAssetBundleManifestBase(new Hash128(), 0, check_sum_value, false);
			m_BeforeCleanCache = m_Config.IsCleanCache;
		}
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="filename">アセトバンドル名</param>
		/// <param name="config">アセットバンドル要求設定</param>
		public void Initialize(string filename, cRequestConfig config)
		{
			// Used for normal loads. The mode depends on LZ4 compression, and m_Config keeps the
			// request's hash, CRC and checksum for the cache check, the versioned cache and error
			// reports.
			this.FileName = filename;
			m_ReferenceCounter = 0;
			m_Config = new cAssetBundleManifestBase(config);
			m_ConnectMode = (cSystem.AssetBundleMgr.IsChunkLoad) ? eConnectMode.ChunkDownload : eConnectMode.CacheOrDownload;
			m_DependenciesParentName = config.DependenceParentName;
			m_BeforeCleanCache = m_Config.IsCleanCache;
		}
		/// <summary>
		/// 再接続する
		/// </summary>
		public void RetryConnect()
		{
			// Only a connection marked as failed is retried, so a call after success does nothing.
			// The retry is reserved as an interrupt with the stored timeout, and then the network
			// pause set by the manager on errors is lifted.
			if(!m_FailedConnect)
			{
				return;
			}
			StartCoroutine(Action_Load(true, m_TimeoutTime));
			cSystem.ConnectMgr.PauseNetwork = false;
		}
		/// <summary>
		/// 参照カウンタを減らし、0以下ならば解放する
		/// </summary>
		public void Release()
		{
			// Pre-decrement: a counter of 1 becomes 0 and unloads. A counter already at 0 or below
			// also unloads, so one Release on an item that was never referenced frees it.
			if((--m_ReferenceCounter) > 0)
			{
				return;
			}
			ForceRelease();
		}
		/// <summary>
		/// 強制解放
		/// </summary>
		public void ForceRelease()
		{
			// For each loaded object, the UI sprite, texture, font and material references in its
			// hierarchy are cleared first. Then each loaded GameObject is destroyed with asset
			// destruction allowed. Other asset types are left to the bundle unload below.
			if(m_LoadedObject != null)
			{
				foreach(var i in m_LoadedObject)
				{
					if(i.Value == null)
					{
						continue;
					}
					foreach(var j in i.Value)
					{
						if(j.Value == null)
						{
							continue;
						}
						foreach(var ast in j.Value)
						{
							if(ast.Value == null)
							{
								continue;
							}
							UnityEngine.UI.Graphic[] gs = null;
							if(ast.Value is Component)
							{
								gs = (ast.Value as Component).GetComponentsInChildren<UnityEngine.UI.Graphic>();
							}
							else if(ast.Value is GameObject)
							{
								gs = (ast.Value as GameObject).GetComponentsInChildren<UnityEngine.UI.Graphic>();
							}
							if(gs != null)
							{
								foreach(var g in gs)
								{
									if(g is UnityEngine.UI.Image)
									{
										(g as UnityEngine.UI.Image).sprite = null;
									}
									if(g is UnityEngine.UI.RawImage)
									{
										(g as UnityEngine.UI.RawImage).texture = null;
									}
									if(g is UnityEngine.UI.Text)
									{
										(g as UnityEngine.UI.Text).font = null;
									}
									g.material = null;
								}
							}
							var obj = (ast.Value as GameObject);
							if(obj != null)
							{
								DestroyImmediate(ast.Value as GameObject, true);
							}
						}
					}
				}
			}
			// Unload(true) also unloads every object loaded from this bundle, so any references
			// callers still hold become invalid.
			if(Data != null)
			{
				Data.Unload(true);
			}
			Data = null;
		}
		/// <summary>
		/// 型指定で，アセットを持っているか
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="asset_name"></param>
		/// <returns>true = アセットを所持している，false = アセットを所持していない</returns>
		public bool ContainAsset<T>(string asset_name)
		{
			return ContainAsset(asset_name, typeof(T));
		}
		/// <summary>
		/// 型指定で，アセットを持っているか
		/// </summary>
		/// <param name="asset_name"></param>
		/// <returns>true = アセットを所持している，false = アセットを所持していない</returns>
		public bool ContainAsset(string asset_name, Type type)
		{
			// All four levels must exist and the stored object must still be alive; Unity's !=
			// null check also fails for destroyed objects.
			return m_LoadedObject.ContainsKey(type) && m_LoadedObject[type].ContainsKey(asset_name) && m_LoadedObject[type][asset_name].ContainsKey(SINGLE_SUBASSET_NAME) && (m_LoadedObject[type][asset_name][SINGLE_SUBASSET_NAME] != null);
		}
		/// <summary>
		/// アセット取得
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="name"></param>
		/// <returns></returns>
		public UnityEngine.Object GetAsset<T>(string name)
		{
			return GetAsset(name, typeof(T));
		}
		/// <summary>
		/// アセット取得（型指定）
		/// </summary>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public UnityEngine.Object GetAsset(string name, Type type)
		{
			// Each successful lookup counts as a new reference, so every GetAsset call needs a
			// matching Release. A missing asset returns null and leaves the counter unchanged.
			if(ContainAsset(name, type))
			{
				++m_ReferenceCounter;
				return m_LoadedObject[type][name][SINGLE_SUBASSET_NAME];
			}
			return null;
		}
		/// <summary>
		/// サブアセットを含めて，存在するかを確認
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="asset_name"></param>
		/// <param name="sub_asset_name"></param>
		/// <returns>true = 存在する，false = 存在しない</returns>
		public bool ContainAsset<T>(string asset_name, string sub_asset_name)
		{
			return ContainAsset(asset_name, sub_asset_name, typeof(T));
		}
		/// <summary>
		/// サブアセットを含めて，存在するかを確認
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="asset_name"></param>
		/// <param name="sub_asset_name"></param>
		/// <returns>true = 存在する，false = 存在しない</returns>
		public bool ContainAsset(string asset_name, string sub_asset_name, Type type)
		{
			// Same lookup as the single-asset form, but with a caller-chosen sub-asset name. That
			// name is the object name recorded by Action_LoadAssetWithSubAssetsAsync.
			return m_LoadedObject.ContainsKey(type) && m_LoadedObject[type].ContainsKey(asset_name) && m_LoadedObject[type][asset_name].ContainsKey(sub_asset_name) && m_LoadedObject[type][asset_name][sub_asset_name] != null;
		}
		/// <summary>
		/// サブアセットを含めて，アセットを取得する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="asset_name"></param>
		/// <param name="sub_asset_name"></param>
		/// <returns>アセットの実体</returns>
		public UnityEngine.Object GetAsset<T>(string asset_name, string sub_asset_name)
		{
			return GetAsset(asset_name, sub_asset_name, typeof(T));
		}
		/// <summary>
		/// サブアセットを含めて，アセットを取得する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="asset_name"></param>
		/// <param name="sub_asset_name"></param>
		/// <returns>アセットの実体</returns>
		public UnityEngine.Object GetAsset(string asset_name, string sub_asset_name, Type type)
		{
			if(ContainAsset(asset_name, sub_asset_name, type))
			{
				++m_ReferenceCounter;
				return m_LoadedObject[type][asset_name][sub_asset_name];
			}
			return null;
		}
		/// <summary>
		/// サブアセットを取得する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="asset_name"></param>
		/// <returns>true存在する，false存在しない</returns>
		public bool ContainAssets<T>(string asset_name)
		{
			return ContainAssets(asset_name, typeof(T));
		}
		/// <summary>
		/// サブアセットを取得する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="asset_name"></param>
		/// <returns>true存在する，false存在しない</returns>
		public bool ContainAssets(string asset_name, Type type)
		{
			// Only checks that some entry exists for the type and asset name, so a single asset
			// stored under SINGLE_SUBASSET_NAME also counts.
			return m_LoadedObject.ContainsKey(type) && m_LoadedObject[type].ContainsKey(asset_name);
		}
		/// <summary>
		/// 該当サブアセットを配列で取得する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="asset_name"></param>
		/// <returns></returns>
		public UnityEngine.Object[] GetAssets<T>(string asset_name)
		{
			return GetAssets(asset_name, typeof(T));
		}
		/// <summary>
		/// 該当サブアセットを配列で取得する
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="asset_name"></param>
		/// <returns></returns>
		public UnityEngine.Object[] GetAssets(string asset_name, Type type)
		{
			// Returns every stored object for the asset in the dictionary's enumeration order,
			// including a single asset under SINGLE_SUBASSET_NAME. It adds one reference per call,
			// not per element, and returns null when nothing is stored.
			List<UnityEngine.Object> ret = new List<UnityEngine.Object>();
			if(ContainAssets(asset_name, type))
			{
				++m_ReferenceCounter;
				foreach(var i in m_LoadedObject[type][asset_name])
				{
					ret.Add(i.Value);
				}
				return ret.ToArray();
			}
			return null;
		}
		/// <summary>
		/// サーバー接続コルーチン
		/// </summary>
		/// <param name="obj">通知先</param>
		/// <param name="config">要求設定</param>
		/// <returns></returns>
		public IEnumerator Action_SearchAssetBundle(cMonoBehaviourEx obj, cRequestConfig config)
		{
			// マニフェスト待機
			while(!cSystem.AssetBundleMgr.IsExistManifest && !IsLoadManifest && m_ConnectMode != eConnectMode.Download)
			{
				// Config-based requests wait here until the manifest is stored or the item is the
				// manifest itself, so later dependency lookups can use it. Items in Download mode
				// skip the wait.
				yield return null;
			}
			// The cache directory is resolved after jumping to the Unity main thread. The file and
			// checksum check below runs back on the background thread.
			yield return Ninja.JumpToUnity;
			{
				m_URL = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache) + this.FileName;
			}
			yield return Ninja.JumpBack;
			// The server is used when the cache file is missing, when the checksum recorded for
			// this name differs (Action_Write records it after a successful write), or when
			// overwrite is requested. Example: BaseURL "B/", version 12, platform "P" and name
			// "ui/a" give "B/12/P/ui/a".
			if(!File.Exists(m_URL) || !cSystem.PrefMgr.AssetBundleData.IsAssetBundleMatch(this.FileName, m_Config.CheckSumValue) || (config != null && config.Overwrite))
			{
				m_URL = cSystem.AssetBundleMgr.BaseURL + cSystem.AssetBundleMgr.ResourceVersion + "/" + cSystem.GetPlatformName() + "/" + this.FileName;
				m_SearchServer = true;
			}
			else
			{
				// A cached chunk bundle is read from the file instead of being downloaded. The
				// local path gets the file scheme prefix for the connection request.
				if(m_ConnectMode == eConnectMode.ChunkDownload)
				{
					m_ConnectMode = eConnectMode.ChunkLoad;
				}
				if(!m_URL.StartsWith(telvarenDefine.SCHEME_FILE))
				{
					m_URL = telvarenDefine.SCHEME_FILE + m_URL;
				}
			}
			// The observer, which is the manager in every call shown here, receives this item's
			// GetAssetBundle, ConnectFinished, error and timeout notices.
			if(obj != null)
			{
				AttachObserver(obj);
			}
			yield return Ninja.JumpToUnity;
			// StartCoroutine needs the main thread. The interrupt flag is true only for
			// NextConnect, and the timeout is -1 when there is no config.
			yield return StartCoroutine(Action_Load(((config != null) && (config.Interrupt == eInterruptMode.NextConnect)), (config == null) ? -1.0f : config.TimeOutDelta));
			yield return Ninja.JumpBack;
		}
		/// <summary>
		/// サーバー接続コルーチン
		/// </summary>
		/// <param name="obj">通知先</param>
		/// <param name="time_out">タイムアウト時間</param>
		/// <param name="interrupt_load">割り込み接続か</param>
		/// <returns></returns>
		[Obsolete("古い関数の為、今後削除される可能性があります。")]
		public IEnumerator Action_SearchAssetBundle(cMonoBehaviourEx obj, float time_out = -1, bool interrupt_load = false, bool is_overwrite = false)
		{
			// マニフェスト待機
			while(!cSystem.AssetBundleMgr.IsExistManifest && !IsLoadManifest && m_ConnectMode == eConnectMode.CacheOrDownload)
			{
				// Unlike the config overload, this one waits only in CacheOrDownload mode, so
				// ChunkDownload items start before the manifest exists.
				yield return null;
			}
			yield return Ninja.JumpToUnity;
			{
				m_URL = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache) + this.FileName;
			}
			yield return Ninja.JumpBack;
			if(!File.Exists(m_URL) || !cSystem.PrefMgr.AssetBundleData.IsAssetBundleMatch(this.FileName, m_Config.CheckSumValue) || is_overwrite)
			{
				m_URL = cSystem.AssetBundleMgr.BaseURL + cSystem.AssetBundleMgr.ResourceVersion + "/" + cSystem.GetPlatformName() + "/" + this.FileName;
				m_SearchServer = true;
			}
			else
			{
				if(m_ConnectMode == eConnectMode.ChunkDownload)
				{
					m_ConnectMode = eConnectMode.ChunkLoad;
				}
				if(!m_URL.StartsWith(telvarenDefine.SCHEME_FILE))
				{
					m_URL = telvarenDefine.SCHEME_FILE + m_URL;
				}
			}
			if(obj != null)
			{
				AttachObserver(obj);
			}
			yield return Ninja.JumpToUnity;
			yield return StartCoroutine(Action_Load(interrupt_load, time_out));
			yield return Ninja.JumpBack;
		}
		/// <summary>
		/// キャッシュへ保存
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		private IEnumerator Action_Write(byte[] bytes, string url, Action call = null)
		{
			// m_URL is repointed to the written cache path. The checksum is recorded and saved
			// only when the write succeeded, but the callback runs either way.
			m_URL = url;
			url = Path.GetDirectoryName(url);
			if(!Directory.Exists(url))
			{
				Directory.CreateDirectory(url);
			}
			var bRet = cSystem.IOMgr.OverWriteBytes(m_URL, bytes);
			if(bRet)
			{
				cSystem.PrefMgr.AssetBundleData.Add(this.FileName, m_Config.CheckSumValue);
				cSystem.PrefMgr.AssetBundleData.Save();
			}
			if(call != null)
			{
				call();
			}
			yield return null;
		}
		/// <summary>
		/// 読み込み実行
		/// </summary>
		/// <param name="bytes">バイト列</param>
		/// <returns></returns>
		private IEnumerator Action_Read(byte[] bytes, Action<byte[]> call = null)
		{
			// The same byte array is handed to the callback so the Download branch can write
			// exactly the loaded bytes to the cache.
			byte[] work = bytes;
			var req = AssetBundle.LoadFromMemoryAsync(work);
			yield return req;
			Data = req.assetBundle;
			if(call != null)
			{
				call(work);
			}
		}
		/// <summary>
		/// 読み込み実行
		/// </summary>
		/// <param name="file_path"></param>
		/// <returns></returns>
		private IEnumerator Action_Read(string file_path, Action call = null)
		{
			// Loads the bundle from a file path. Data becomes whatever the request returned, and
			// the callback runs afterwards in every case.
			var req = AssetBundle.LoadFromFileAsync(file_path);
			yield return req;
			Data = req.assetBundle;
			if(call != null)
			{
				call();
			}
		}
		/// <summary>
		/// 接続要求の予約
		/// </summary>
		/// <param name="is_interrupt_request">割り込み接続か</param>
		/// <param name="time_out">タイムアウト時間</param>
		/// <returns></returns>
		private IEnumerator Action_Load(bool is_interrupt_request, float time_out = -1)
		{
			// No connection is made here. The request is only queued with the connection manager,
			// and this item's Notify handles the commands that connection items later send for it.
			m_FailedConnect = false;
			m_TimeoutTime = time_out;
			var config = cConnectionManager.tagConnectConfig.Create();
			config.IsInterruptRequest = is_interrupt_request;
			config.TimeoutTime = time_out;
			config.ConnectInfo = FileName;
			cSystem.ConnectMgr.ReserveRequest(this, config);
			yield return null;
		}
		/// <summary>
		/// アセットデータ解析
		/// </summary>
		/// <returns></returns>
		private IEnumerator Action_AnalyzeAssetData()
		{
			yield return null;
		}
		/// <summary>
		/// Waits until the bundle is loaded and no other load on this item is running, then loads
		/// one asset under SINGLE_SUBASSET_NAME. Nothing is loaded if any entry already exists for
		/// this type and asset name.
		/// </summary>
		public IEnumerator Action_LoadAssetAsync(string asset_name, Type type)
		{
			while(!Data)
			{
				yield return null;
			}
			while(m_Requesting)
			{
				yield return null;
			}
			if(!m_LoadedObject.ContainsKey(type) || !m_LoadedObject[type].ContainsKey(asset_name))
			{
				// m_Requesting serializes loads on this item, because every caller waits on it
				// before starting its own load.
				m_Requesting = true;
				var req = Data.LoadAssetAsync(asset_name, type);
				yield return req;
				Dictionary<string, UnityEngine.Object> subDic = null;
				if(m_LoadedObject.ContainsKey(type) && m_LoadedObject[type].ContainsKey(asset_name))
				{
					subDic = m_LoadedObject[type][asset_name];
				}
				else
				{
					subDic = new Dictionary<string, UnityEngine.Object>();
				}
				// A GameObject already stored under the key is destroyed with asset destruction
				// allowed before the new result replaces it.
				if(subDic.ContainsKey(SINGLE_SUBASSET_NAME))
				{
					if(null != (subDic[SINGLE_SUBASSET_NAME] as GameObject))
					{
						DestroyImmediate(subDic[SINGLE_SUBASSET_NAME] as GameObject, true);
					}
					subDic[SINGLE_SUBASSET_NAME] = req.asset;
				}
				else
				{
					subDic.Add(SINGLE_SUBASSET_NAME, req.asset);
				}
				// Each missing level of the type, asset and sub-asset table is created, and
				// existing levels are reused.
				Dictionary<string, Dictionary<string, UnityEngine.Object>> astDic = null;
				if(m_LoadedObject.ContainsKey(type))
				{
					astDic = m_LoadedObject[type];
				}
				else
				{
					astDic = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();
				}
				if(astDic.ContainsKey(asset_name))
				{
					astDic[asset_name] = subDic;
				}
				else
				{
					astDic.Add(asset_name, subDic);
				}
				if(m_LoadedObject.ContainsKey(type))
				{
					m_LoadedObject[type] = astDic;
				}
				else
				{
					m_LoadedObject.Add(type, astDic);
				}
				m_Requesting = false;
			}
		}
		/// <summary>
		/// Same flow as Action_LoadAssetAsync, except that every object from
		/// LoadAssetWithSubAssetsAsync is stored under its own name. When two sub-assets share a
		/// name, only the later one remains.
		/// </summary>
		public IEnumerator Action_LoadAssetWithSubAssetsAsync(string asset_name, Type type)
		{
			while(!Data)
			{
				yield return null;
			}
			while(m_Requesting)
			{
				yield return null;
			}
			if(!m_LoadedObject.ContainsKey(type) || !m_LoadedObject[type].ContainsKey(asset_name))
			{
				m_Requesting = true;
				var req = Data.LoadAssetWithSubAssetsAsync(asset_name, type);
				yield return req;
				Dictionary<string, UnityEngine.Object> subDic = null;
				if(m_LoadedObject.ContainsKey(type) && m_LoadedObject[type].ContainsKey(asset_name))
				{
					subDic = m_LoadedObject[type][asset_name];
				}
				else
				{
					subDic = new Dictionary<string, UnityEngine.Object>();
				}
				if(req.allAssets != null)
				{
					foreach(var ast in req.allAssets)
					{
						if(subDic.ContainsKey(ast.name))
						{
							if(null != (subDic[ast.name] as GameObject))
							{
								DestroyImmediate(subDic[ast.name] as GameObject, true);
							}
							subDic[ast.name] = ast;
						}
						else
						{
							subDic.Add(ast.name, ast);
						}
					}
				}
				Dictionary<string, Dictionary<string, UnityEngine.Object>> astDic = null;
				if(m_LoadedObject.ContainsKey(type))
				{
					astDic = m_LoadedObject[type];
				}
				else
				{
					astDic = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();
				}
				if(astDic.ContainsKey(asset_name))
				{
					astDic[asset_name] = subDic;
				}
				else
				{
					astDic.Add(asset_name, subDic);
				}
				if(m_LoadedObject.ContainsKey(type))
				{
					m_LoadedObject[type] = astDic;
				}
				else
				{
					m_LoadedObject.Add(type, astDic);
				}
				m_Requesting = false;
			}
		}
		/// <summary>
		/// 通知受け取り
		/// </summary>
		/// <param name="subject"></param>
		/// <returns></returns>
		public override bool Notify(cMonoBehaviourEx subject)
		{
			// Handles commands from connection items; other subjects go straight to the base
			// Notify. At ConnectValidate it returns false when the device is offline and the URL
			// lies outside both the cache and StreamingAssets folders.
			if(subject && subject.SubjectData != null && subject is cConnectionItem)
			#region Notifyの通信の部分
			{
				for(int i = 0; i < subject.SubjectData.Count(); ++i)
				{
					switch(subject.SubjectData[i].Command)
					{
						// ネットワーク確認
					case telvarenDefine.eSendType.ConnectValidate:
						if(cSystem.GetInternetRechability() == NetworkReachability.NotReachable)
						{
							if(m_URL.IndexOf(cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache)) == -1 &&
								m_URL.IndexOf(cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.StreamingAssets)) == -1)
							{
								return false;
							}
						}
						break;
					// 通信開始
					case telvarenDefine.eSendType.ConnectBegin:
						cConnectionItem req = (subject as cConnectionItem);
						// The chunk and plain download modes fetch the URL through a WWW request.
						// CacheOrDownload uses Unity's versioned cache keyed by the config hash,
						// and takes the clean variant only when a clean is pending and that
						// version is cached.
						switch(m_ConnectMode)
						{
						case eConnectMode.ChunkDownload:
						case eConnectMode.ChunkLoad:
                        case eConnectMode.Download:
							req.CreateWWW(m_URL);
							break;
						case eConnectMode.CacheOrDownload:
							{
								if(m_BeforeCleanCache && Caching.IsVersionCached(m_URL, m_Config.Hash))
								{
									req.CreateLoadFromCacheOrDownloadClean(m_URL, m_Config.Hash);
								}
								else
								{
									req.CreateLoadFromCacheOrDownload(m_URL, m_Config.Hash);
								}
							}
							break;
						}
						// After the request is built, a file URL is stored without its scheme
						// prefix, unless a cache clean is pending.
						if(m_URL.StartsWith(telvarenDefine.SCHEME_FILE))
						{
							if(!m_BeforeCleanCache)
							{
								m_URL = m_URL.Remove(0, telvarenDefine.SCHEME_FILE.Length);
							}
						}
						break;
					// The clean was carried out, so later connections stop using the clean
					// variant, and the database manager is told through CleanedAssetBundleCache.
					case telvarenDefine.eSendType.CacheClear:
						{
							m_BeforeCleanCache = false;
							cSystem.DatabaseMgr.CleanedAssetBundleCache(this.FileName);
						}
						break;
					// 通信成功
					case telvarenDefine.eSendType.ConnectFinished:
						{
							// The finished WWW arrives as the first argument. What happens next
							// depends on the connect mode.
							WWW www = (subject.SubjectData[i].Argument[0] as WWW);
							switch(m_ConnectMode)
							{
							// A versioned-cache load finishes here. GetAssetBundle carries the
							// dependency parent name, so the manager starts dependency loading and
							// the parent's counter can drop.
							case eConnectMode.CacheOrDownload:
								Data = www.assetBundle;
								m_pSubjectData.Add(telvarenDefine.eSendType.GetAssetBundle, m_DependenciesParentName);
								SendSubject();
								IsLoadFinished = true;
								break;
							// A downloaded chunk bundle is hashed through ThreadMgr with the
							// configured algorithm. If the hash equals the checksum, the bundle is
							// written to the cache, the item switches to ChunkLoad, and
							// m_FailedConnect is set so RetryConnect passes its guard and
							// reconnects to read the file. A mismatch retries the download.
							case eConnectMode.ChunkDownload:
								{
									Func<byte[], Action<string>, IEnumerator> hash_calc = null;
									switch(cSystem.DatabaseMgr.AssetBundleHashType)
									{
									case cDatabaseManager.cAssetBundleManifestInfo.eCheckSumType.MD5:
										hash_calc = telvarenUtility.Action_HashMD5;
										break;
									case cDatabaseManager.cAssetBundleManifestInfo.eCheckSumType.SHA256:
										hash_calc = telvarenUtility.Action_HashSHA256;
										break;
									}
									if(hash_calc != null)
									{
										var path = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache) + this.FileName;
										var bytes = www.bytes;
										cSystem.ThreadMgr.Play(hash_calc(bytes, value => {
											if(value.Equals(m_Config.CheckSumValue))
											{
												cSystem.ThreadMgr.Play(Action_Write(bytes, path), () => {
													m_ConnectMode = eConnectMode.ChunkLoad;
													m_FailedConnect = true;
													if(!m_URL.StartsWith(telvarenDefine.SCHEME_FILE))
													{
														m_URL = telvarenDefine.SCHEME_FILE + m_URL;
													}
													RetryConnect();
												});
											}
											else
											{
												m_FailedConnect = true;
												RetryConnect();
											}
										}), null);
									}
									else
									{
										// Without a supported hash type, the item retries while
										// keeping its current mode.
										m_FailedConnect = true;
										if(!m_URL.StartsWith(telvarenDefine.SCHEME_FILE))
										{
											m_URL = telvarenDefine.SCHEME_FILE + m_URL;
										}
										RetryConnect();
									}
								}
								break;
							// The cache file is read from disk. Only after that is the item marked
							// finished and the manager notified.
							case eConnectMode.ChunkLoad:
								StartCoroutine(Action_Read(cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache) + this.FileName, delegate() {
									IsLoadFinished = true;
									m_pSubjectData.Add(telvarenDefine.eSendType.GetAssetBundle, m_DependenciesParentName);
									SendSubject();
								}));
								break;
							case eConnectMode.Download:
								// マニフェストの場合、毎回ロードする
								if(IsLoadManifest)
								{
									// The manifest is loaded on every connection. A bundle already
									// held, or one that came from the cache, is unloaded and
									// reloaded from memory. A fresh server copy is also written to
									// the cache before the item finishes.
									if(Data != null || !m_SearchServer)
									{
										if(Data)
										{
											Data.Unload(true);
										}
										StartCoroutine(Action_Read(www.bytes, delegate(byte[] bytes) {
											IsLoadFinished = true;
											m_pSubjectData.Add(telvarenDefine.eSendType.GetAssetBundle, m_DependenciesParentName);
											SendSubject();
										}));
									}
									else
									{
										StartCoroutine(Action_Read(www.bytes, delegate(byte[] bytes) {
											StartCoroutine(Action_Write(bytes, cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache) + this.FileName, delegate() {
												// ダウンロードリクエストは成功通知
												m_SearchServer = false;
												IsLoadFinished = true;
												// A download-only item reports ConnectFinished,
												// which makes the manager remove it. Otherwise
												// GetAssetBundle starts the usual follow-up.
												if(IsDownload)
												{
													m_pSubjectData.Add(telvarenDefine.eSendType.ConnectFinished);
												}
												else
												{
													m_pSubjectData.Add(telvarenDefine.eSendType.GetAssetBundle, m_DependenciesParentName);
												}
												SendSubject();
											}));
										}));
									}
								}
								else
								{
									// Download-only bundles are verified the same way as chunk
									// downloads. On a match, they are written to the cache and
									// ConnectFinished is sent, so the manager notifies the
									// requesters and destroys this item.
									Func<byte[], Action<string>, IEnumerator> hash_calc = null;
									switch(cSystem.DatabaseMgr.AssetBundleHashType)
									{
									case cDatabaseManager.cAssetBundleManifestInfo.eCheckSumType.MD5:
										hash_calc = telvarenUtility.Action_HashMD5;
										break;
									case cDatabaseManager.cAssetBundleManifestInfo.eCheckSumType.SHA256:
										hash_calc = telvarenUtility.Action_HashSHA256;
										break;
									}
									if(hash_calc != null)
									{
										var path = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache) + this.FileName;
										var bytes = www.bytes;
										cSystem.ThreadMgr.Play(hash_calc(bytes, fn_value => {
											if(fn_value.Equals(m_Config.CheckSumValue))
											{
												cSystem.ThreadMgr.Play(Action_Write(bytes, path), () => {
													IsLoadFinished = true;
													m_pSubjectData.Add(telvarenDefine.eSendType.ConnectFinished);
													SendSubject();
												});
											}
											else
											{
												// ダウンロード再接続
												m_FailedConnect = true;
												RetryConnect();
											}
										}), null);
									}
									else
									{
										// ダウンロード再接続
										m_FailedConnect = true;
										if(!m_URL.StartsWith(telvarenDefine.SCHEME_FILE))
										{
											m_URL = telvarenDefine.SCHEME_FILE + m_URL;
										}
										RetryConnect();
									}
								}
								break;
							}
						}
						break;
					// 例外通知
					case telvarenDefine.eSendType.ConnectError:
						{
							m_FailedConnect = true;
							// Error details travel as arguments in this order: connection text,
							// URL, CRC, hash, file name. The manager reads them by position.
							m_pSubjectData.Add(subject.SubjectData[i].Command, subject.SubjectData[i].Argument[0] as string, m_URL, m_Config.CRC, m_Config.Hash, this.FileName);
							SendSubject();
						}
						break;
					// タイムアウト
					case telvarenDefine.eSendType.ConnectTimeOut:
						{
							m_FailedConnect = true;
							// Timeout notices carry the URL first and then the file name.
							m_pSubjectData.Add(subject.SubjectData[i].Command, m_URL, this.FileName);
							SendSubject();
						}
						break;
					}
				}
			}
			#endregion
			return base.Notify(subject);
		}
		/// <summary>
		/// 消去コールバック
		/// </summary>
		protected override void OnDestroy()
		{
        }
	}
	/// <summary>
	/// ロード情報
	/// </summary>
	private sealed class cLoadTypeInfo
	{
		/// <summary>
		/// SubAssetName picks one sub-asset, IsRetrieveAllSubAsset asks for all of them, and
		/// NotifyTarget is the requester. Targets that are null at delivery time are dropped.
		/// </summary>
		public string SubAssetName { get; set; }
		public bool IsRetrieveAllSubAsset { get; set; }
		public bool IsLoadSubAsset { get; set; }
		public cMonoBehaviourEx NotifyTarget { get; set; }
	}
	/// <summary>
	/// アセットバンドルの要求設定
	/// </summary>
	public class cRequestConfig : cAssetBundleManifestBase
	{
		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="info"></param>
		public cRequestConfig(cDatabaseManager.cAssetBundleDataInfo info) : base(info)
		{
			// Defaults are: no dependency parent, timeout -1, queued at the end, single asset
			// only, and no forced re-download. The checksum is copied from the database info.
			DependenceParentName = string.Empty;
			TimeOutDelta = -1;
			Interrupt = eInterruptMode.AddLast;
			IsRetrieveAllSubAsset = false;
			Overwrite = false;
			CheckSumValue = info.CheckSumValue;
		}
		/// <summary>
		/// 依存元のアセットバンドル名
		/// </summary>
		public string DependenceParentName { get; set; }
		/// <summary>
		/// タイムアウトの時間
		/// </summary>
		public float TimeOutDelta { get; set; }
		/// <summary>
		/// リクエストキューに入っている割り込んだリクエストがあるか
		/// </summary>
		public eInterruptMode Interrupt { get; set; }
		/// <summary>
		/// アセットに含まれるサブアセットが全て設定されるか
		/// </summary>
		public bool IsRetrieveAllSubAsset { get; set; }
		/// <summary>
		/// 上書きか
		/// </summary>
		public bool Overwrite { get; set; }
		/// <summary>
		/// チェックサム値
		/// </summary>
		public string CheckSumValue { get; set; }

		public static cRequestConfig Create(cDatabaseManager.cAssetBundleDataInfo info)
		{
			return new cRequestConfig(info);
		}
	}
	#region event handler
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}
	/// <summary>
	/// 初期化(フレーム前)
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}
	#endregion
	#region operation
	#region RequestDownload
	/// <summary>
	/// ダウンロードのみ要求
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	/// <param name="config">要求設定</param>
	/// <returns></returns>
	public void RequestDownload(cMonoBehaviourEx obj, string asset_bundle_name, cRequestConfig config)
	{
		// If the bundle already has an item, this only waits for its data and adds a reference.
		// Otherwise the requester is reserved under an empty asset name. Asset delivery skips that
		// name, but NotifyByAssetBundleName still reaches it, so the requester gets the
		// ConnectFinished notice.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(CheckAndCallReference(asset_bundle_name))
		{
			return;
		}
		var item = CreateReferenceItem();
		if(item != null)
		{
			RegisterReserveAsset(obj, asset_bundle_name, string.Empty, string.Empty, typeof(Behaviour), false);
			item.IsDownload = true;
			item.Initialize(asset_bundle_name, config.DependenceParentName, config.CheckSumValue);
			// The item is registered before its search starts, so a repeated request for the same
			// name takes the existing-item path instead of adding a duplicate key.
			m_AssetBundleInfo.Add(asset_bundle_name, item);
			cSystem.ThreadMgr.Play(item.Action_SearchAssetBundle(this, config), null);
		}
	}
	/// <summary>
	/// ダウンロードのみ要求
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	/// <param name="check_sum">チェックサム値</param>
	/// <returns></returns>
	[Obsolete("この関数は古い為、今後削除される可能性があります。")]
	public void RequestDownload(cMonoBehaviourEx obj, string asset_bundle_name, string check_sum, string dependence_parent_name = "", float time_out = -1)
	{
		// Same flow as the config overload, with the checksum, parent name and timeout passed in
		// directly and the connection queued without interrupt.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(CheckAndCallReference(asset_bundle_name))
		{
			return;
		}
		var item = CreateReferenceItem();
		if(item != null)
		{
			RegisterReserveAsset(obj, asset_bundle_name, string.Empty, string.Empty, typeof(Behaviour), false);
			item.IsDownload = true;
			item.Initialize(asset_bundle_name, dependence_parent_name, check_sum);
			m_AssetBundleInfo.Add(asset_bundle_name, item);
			cSystem.ThreadMgr.Play(item.Action_SearchAssetBundle(this, time_out), null);
		}
	}
	#endregion
	#region RequestLoad
	/// <summary>
	/// キャッシュからアセットバンドルリクエスト
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	/// <param name="config">要求設定</param>
	/// <returns></returns>
	public void RequestLoad(string asset_bundle_name, cRequestConfig config)
	{
		// Used for dependencies. The manifest load starts if needed, and a new item begins with
		// one reference. A parent's Release(name) later drops that reference through its
		// dependency walk.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		CheckCreateManifest();
		if(CheckAndCallReference(asset_bundle_name))
		{
			return;
		}
		var item = CreateReferenceItem();
		if(item != null)
		{
			item.Initialize(asset_bundle_name, config);
			m_AssetBundleInfo.Add(asset_bundle_name, item);
			AddReferenceCounter(asset_bundle_name);
			cSystem.ThreadMgr.Play(item.Action_SearchAssetBundle(this, config), null);
		}
	}
	#region 全アセット準拠
	/// <summary>
	/// These wrappers take the names from the info object or the type from T, and all end in the
	/// name-based overloads.
	/// </summary>
	public void RequestLoad<T>(cMonoBehaviourEx obj, cAssetBundleInfo asset_info, cRequestConfig config)
	{
		RequestLoad(obj, asset_info.AssetBundle, asset_info.Asset, typeof(T), config);
	}
	public void RequestLoad<T>(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, cRequestConfig config)
	{
		RequestLoad(obj, asset_bundle_name, asset_name, typeof(T), config);
	}
	public void RequestLoad(cMonoBehaviourEx obj, cAssetBundleInfo asset_info, Type type, cRequestConfig config)
	{
		RequestLoad(obj, asset_info.AssetBundle, asset_info.Asset, type, config);
	}
	public void RequestLoad(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, Type type, cRequestConfig config)
	{
		// For a registered bundle, the asset is fetched and sent directly. Otherwise the requester
		// is reserved under bundle, asset and type, and served once the bundle and its
		// dependencies are ready. No reference is added when the item is created; each successful
		// asset lookup adds one.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		CheckCreateManifest();
		if(CheckAndCallReference(obj, asset_bundle_name, asset_name, null, type, config.IsRetrieveAllSubAsset))
		{
			return;
		}
		var item = CreateReferenceItem();
		if(item != null)
		{
			RegisterReserveAsset(obj, asset_bundle_name, asset_name, null, type, config.IsRetrieveAllSubAsset);
			item.Initialize(asset_bundle_name, config);
			m_AssetBundleInfo.Add(asset_bundle_name, item);
			cSystem.ThreadMgr.Play(item.Action_SearchAssetBundle(this, config), null);
		}
	}
	#endregion
	#region サブアセット準拠
	public void RequestLoad<T>(cMonoBehaviourEx obj, cSubAssetBundleInfo asset_info, cRequestConfig config)
	{
		RequestLoad(obj, asset_info.AssetBundle, asset_info.Asset, asset_info.SubAsset, typeof(T), config);
	}
	public void RequestLoad<T>(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, string sub_asset_name, cRequestConfig config)
	{
		RequestLoad(obj, asset_bundle_name, asset_name, sub_asset_name, typeof(T), config);
	}
	public void RequestLoad(cMonoBehaviourEx obj, cSubAssetBundleInfo asset_info, Type type, cRequestConfig config)
	{
		RequestLoad(obj, asset_info.AssetBundle, asset_info.Asset, asset_info.SubAsset, type, config);
	}
	public void RequestLoad(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, string sub_asset_name, Type type, cRequestConfig config)
	{
		// Same as the whole-asset form. sub_asset_name picks one sub-asset unless the config asks
		// for all of them.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		CheckCreateManifest();
		if(CheckAndCallReference(obj, asset_bundle_name, asset_name, sub_asset_name, type, config.IsRetrieveAllSubAsset))
		{
			return;
		}
		var item = CreateReferenceItem();
		if(item != null)
		{
			RegisterReserveAsset(obj, asset_bundle_name, asset_name, sub_asset_name, type, config.IsRetrieveAllSubAsset);
			item.Initialize(asset_bundle_name, config);
			m_AssetBundleInfo.Add(asset_bundle_name, item);
			cSystem.ThreadMgr.Play(item.Action_SearchAssetBundle(this, config), null);
		}
	}
	#endregion
	#endregion
	#region Release
	/// <summary>
	/// アセットバンドルの解放
	/// </summary>
	/// <param name="asset_bundle_name"></param>
	public void Release(string asset_bundle_name)
	{
		// Dependencies are released first, recursively, each losing one reference. Then this
		// bundle loses one, and it is destroyed and removed only when its counter is no longer
		// positive. Example: a bundle with counter 2 survives one call with 1. Without a stored
		// manifest, no dependencies are released.
		if(!m_AssetBundleInfo.ContainsKey(asset_bundle_name))
		{
			return;
		}
		if(m_AssetBundleInfo[asset_bundle_name] == null)
		{
			return;
		}
		var deps = GetAllDependenciesName(asset_bundle_name);
		if(deps != null)
		{
			foreach(var d in deps)
			{
				Release(d);
			}
		}
		m_AssetBundleInfo[asset_bundle_name].Release();
		if(m_AssetBundleInfo[asset_bundle_name].RefCounter > 0)
		{
			return;
		}
		var obj = m_AssetBundleInfo[asset_bundle_name].gameObject;
		DestroyImmediate(obj);
		obj = null;
		m_AssetBundleInfo.Remove(asset_bundle_name);
	}
	/// <summary>
	/// 全ての解放
	/// </summary>
	public void DisposeAll()
	{
		if(m_AssetBundleInfo == null)
		{
			return;
		}
		// Keys are copied first because removing entries while enumerating the dictionary would
		// throw. The platform manifest bundle is kept so the manifest stays usable; every other
		// bundle is unloaded regardless of its counter.
		var tmps = new List<string>(m_AssetBundleInfo.Keys);
		foreach(var i in tmps)
		{
			if(i == cSystem.GetPlatformName())
			{
				continue;
			}
			m_AssetBundleInfo[i].ForceRelease();
			var obj = m_AssetBundleInfo[i].gameObject;
			DestroyImmediate(obj);
			obj = null;
			m_AssetBundleInfo.Remove(i);
		}
	}
	#endregion
	/// <summary>
	/// 既に参照項目があれば参照を呼び出す
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	/// <returns>true = 参照項目が存在する</returns>
	private bool CheckAndCallReference(string asset_bundle_name)
	{
		// Returns true for any registered bundle, whether loaded or not. The started coroutine
		// waits for the data and then adds one reference.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(m_AssetBundleInfo.ContainsKey(asset_bundle_name))
		{
			StartCoroutine(Action_LoadAsset(asset_bundle_name));
			return true;
		}
		return false;
	}
	/// <summary>
	/// 既に参照項目があればアセットのロードを呼び出す
	/// </summary>
	/// <returns>true = 参照項目が存在する</returns>
	private bool CheckAndCallReference(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, string sub_asset_name, Type type, bool is_retrieve_sub_asset)
	{
		// Also true for a bundle that is still loading. The asset is then fetched and sent to obj
		// by a coroutine that waits inside the item's loader.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(m_AssetBundleInfo.ContainsKey(asset_bundle_name))
		{
			StartCoroutine(Action_LoadAsset(obj, asset_bundle_name, asset_name, sub_asset_name, type, is_retrieve_sub_asset));
			return true;
		}
		return false;
	}
	/// <summary>
	/// 参照カウンタ加算
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	private void AddReferenceCounter(string asset_bundle_name)
	{
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(!IsContain(asset_bundle_name))
		{
			return;
		}
		m_AssetBundleInfo[asset_bundle_name].RefCounter += 1;
	}
	/// <summary>
	/// 参照カウンタ減算
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	private void SubReferenceCounter(string asset_bundle_name)
	{
		// Goes through Release so that reaching zero unloads the bundle. The item itself stays in
		// the table.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(!IsContain(asset_bundle_name))
		{
			return;
		}
		m_AssetBundleInfo[asset_bundle_name].Release();
	}
	/// <summary>
	/// ロード予約アセットの登録
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <param name="is_load_sub_asset"></param>
	private void RegisterReserveAsset<T>(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, bool is_load_sub_asset)
	{
		RegisterReserveAsset(obj, asset_bundle_name, asset_name, is_load_sub_asset, typeof(T));
	}
	/// <summary>
	/// ロード予約アセットの登録
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <param name="is_load_sub_asset"></param>
	private void RegisterReserveAsset(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, bool is_load_sub_asset, Type type)
	{
		// Each missing level of the reservation table is created and the method calls itself
		// again, so a first registration recurses at most twice before adding the target. Later
		// registrations append, so one requester can appear several times.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(m_ReserveLoadAsset.ContainsKey(asset_bundle_name))
		{
			if(m_ReserveLoadAsset[asset_bundle_name].ContainsKey(asset_name))
			{
				if(m_ReserveLoadAsset[asset_bundle_name][asset_name].ContainsKey(type))
				{
					var loadType = m_ReserveLoadAsset[asset_bundle_name][asset_name][type];
					loadType.Add(new cLoadTypeInfo{
						NotifyTarget = obj,
						IsLoadSubAsset = is_load_sub_asset,
					});
					m_ReserveLoadAsset[asset_bundle_name][asset_name][type] = loadType;
				}
				else
				{
					m_ReserveLoadAsset[asset_bundle_name][asset_name].Add(type, new List<cLoadTypeInfo>(new [] { new cLoadTypeInfo{
						NotifyTarget = obj,
						IsLoadSubAsset = is_load_sub_asset,
					}}));
				}
			}
			else
			{
				m_ReserveLoadAsset[asset_bundle_name].Add(asset_name, new Dictionary<Type, List<cLoadTypeInfo>>());
				RegisterReserveAsset(obj, asset_bundle_name, asset_name, is_load_sub_asset, type);
			}
		}
		else
		{
			m_ReserveLoadAsset.Add(asset_bundle_name, new Dictionary<string, Dictionary<Type, List<cLoadTypeInfo>>>());
			RegisterReserveAsset(obj, asset_bundle_name, asset_name, is_load_sub_asset, type);
		}
	}
	/// <summary>
	/// ロード予約アセットの登録
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <param name="is_load_sub_asset"></param>
	private void RegisterReserveAsset(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, string sub_asset_name, Type type, bool is_all_retrieve_sub_asset)
	{
		// Same as the overload above, but it also records the sub-asset name and whether all
		// sub-assets are wanted. IsLoadSubAsset is true exactly when a sub-asset name is given.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(m_ReserveLoadAsset.ContainsKey(asset_bundle_name))
		{
			if(m_ReserveLoadAsset[asset_bundle_name].ContainsKey(asset_name))
			{
				if(m_ReserveLoadAsset[asset_bundle_name][asset_name].ContainsKey(type))
				{
					var loadType = m_ReserveLoadAsset[asset_bundle_name][asset_name][type];
					loadType.Add(new cLoadTypeInfo{
						NotifyTarget = obj,
						SubAssetName = sub_asset_name,
						IsRetrieveAllSubAsset = is_all_retrieve_sub_asset,
						IsLoadSubAsset = !string.IsNullOrEmpty(sub_asset_name),
					});
					m_ReserveLoadAsset[asset_bundle_name][asset_name][type] = loadType;
				}
				else
				{
					m_ReserveLoadAsset[asset_bundle_name][asset_name].Add(type, new List<cLoadTypeInfo>(new [] { new cLoadTypeInfo{
						NotifyTarget = obj,
						SubAssetName = sub_asset_name,
						IsRetrieveAllSubAsset = is_all_retrieve_sub_asset,
						IsLoadSubAsset = !string.IsNullOrEmpty(sub_asset_name),
					}}));
				}
			}
			else
			{
				m_ReserveLoadAsset[asset_bundle_name].Add(asset_name, new Dictionary<Type, List<cLoadTypeInfo>>());
				RegisterReserveAsset(obj, asset_bundle_name, asset_name, sub_asset_name, type, is_all_retrieve_sub_asset);
			}
		}
		else
		{
			m_ReserveLoadAsset.Add(asset_bundle_name, new Dictionary<string, Dictionary<Type, List<cLoadTypeInfo>>>());
			RegisterReserveAsset(obj, asset_bundle_name, asset_name, sub_asset_name, type, is_all_retrieve_sub_asset);
		}
	}
	/// <summary>
	/// アセットのロード
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	/// <returns></returns>
	private IEnumerator Action_LoadAsset(string asset_bundle_name)
	{
		// Only waits for the bundle data and adds one reference. No asset is loaded and nobody is
		// notified.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(!String.IsNullOrEmpty(asset_bundle_name) && m_AssetBundleInfo.ContainsKey(asset_bundle_name))
		{
			while(m_AssetBundleInfo[asset_bundle_name].Data == null)
			{
				yield return null;
			}
			AddReferenceCounter(asset_bundle_name);
		}
	}
	/// <summary>
	/// アセットのロード
	/// </summary>
	/// <returns></returns>
	private IEnumerator Action_LoadAsset<T>(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, bool is_load_sub_asset)
	{
		yield return Action_LoadAsset(obj, asset_bundle_name, asset_name, is_load_sub_asset, typeof(T));
	}
	/// <summary>
	/// アセットのロード
	/// </summary>
	/// <returns></returns>
	private IEnumerator Action_LoadAsset(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, bool is_load_sub_asset, Type type)
	{
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		// Waits for the bundle data and stops quietly if the item is removed meanwhile. It adds a
		// reference and loads straight from the bundle without storing the result in the item. The
		// manager passes itself as obj for the manifest, so its own Notify receives the asset.
		if(!String.IsNullOrEmpty(asset_bundle_name) && m_AssetBundleInfo.ContainsKey(asset_bundle_name))
		{
			while(true)
			{
				if(!m_AssetBundleInfo.ContainsKey(asset_bundle_name))
				{
					yield break;
				}
				if(m_AssetBundleInfo[asset_bundle_name].Data != null)
				{
					break;
				}
				yield return null;
			}
			// ロードカウント増加
			AddReferenceCounter(asset_bundle_name);
			AssetBundleRequest request = null;
			if(!is_load_sub_asset)
			{
				// ロード
				request = m_AssetBundleInfo[asset_bundle_name].Data.LoadAssetAsync(asset_name, type);
			}
			else
			{
				// ロード
				request = m_AssetBundleInfo[asset_bundle_name].Data.LoadAssetWithSubAssetsAsync(asset_name, type);
			}
			yield return request;
			// 通知
			if(obj != null)
			{
				if(is_load_sub_asset)
				{
					// Sub-asset loads send all objects as a list; single loads send the one asset.
					m_pSubjectData.Add(eSendType.GetAssetBundle, new List<UnityEngine.Object>(request.allAssets));
				}
				else
				{
					m_pSubjectData.Add(eSendType.GetAssetBundle, request.asset);
				}
				obj.Notify(this);
				// The shared subject data is cleared right away so the next notice starts empty.
				m_pSubjectData.Clear();
			}
		}
	}
	/// <summary>
	/// アセットのロード
	/// </summary>
	/// <returns></returns>
	private IEnumerator Action_LoadAsset(cMonoBehaviourEx obj, string asset_bundle_name, string asset_name, string sub_asset_name, Type type, bool is_retrieve_sub_asset)
	{
		// Delivery goes only to a live requester. An empty asset name, as in a download-only
		// reservation, sends nothing.
		if(!obj)
		{
			yield break;
		}
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(!String.IsNullOrEmpty(asset_bundle_name) && m_AssetBundleInfo.ContainsKey(asset_bundle_name) && !String.IsNullOrEmpty(asset_name))
		{
			// Chooses the lookup: all sub-assets whenever all are wanted, otherwise the named
			// sub-asset, otherwise the single asset. Every non-null result has added one reference
			// to the item.
			Func<UnityEngine.Object[]> fnGetObjects = () => {
				return (!string.IsNullOrEmpty(sub_asset_name)) ? ((is_retrieve_sub_asset) ? GetAssets(asset_bundle_name, asset_name, type) : GetAsset(asset_bundle_name, asset_name, sub_asset_name, type)) : ((is_retrieve_sub_asset) ? GetAssets(asset_bundle_name, asset_name, type) : GetAsset(asset_bundle_name, asset_name, type));
			};
			var data = fnGetObjects();
			// Nothing is stored yet, so the item loads it first. A single named sub-asset still
			// needs the with-sub-assets load, because sub-assets are stored by their own names.
			if(data == null)
			{
				if(is_retrieve_sub_asset)
				{
					// ロード
					yield return m_AssetBundleInfo[asset_bundle_name].Action_LoadAssetWithSubAssetsAsync(asset_name, type);
				}
				else
				{
					if(string.IsNullOrEmpty(sub_asset_name))
					{
						// ロード
						yield return m_AssetBundleInfo[asset_bundle_name].Action_LoadAssetAsync(asset_name, type);
					}
					else
					{
						// ロード
						yield return m_AssetBundleInfo[asset_bundle_name].Action_LoadAssetWithSubAssetsAsync(asset_name, type);
					}
				}
			}
			// Polls once per frame until the lookup succeeds, and leaves quietly if the bundle is
			// released meanwhile.
			while(true)
			{
				// 書き込まれている間に消されているか
				if(!m_AssetBundleInfo.ContainsKey(asset_bundle_name))
				{
					yield break;
				}
				// 取得完了か
				if(data != null)
				{
					break;
				}
				data = fnGetObjects();
				yield return null;
			}
			// 通知
			if(obj != null)
			{
				m_pSubjectData.Clear();
				if(data != null)
				{
					m_pSubjectData.Add(eSendType.GetAssetBundle, data);
				}
				else
				{
					m_pSubjectData.Add(eSendType.ConnectError);
				}
				obj.Notify(this);
				m_pSubjectData.Clear();
			}
		}
	}
	/// <summary>
	/// 依存関係のロード
	/// </summary>
	/// <param name="asset_bundle_name"></param>
	/// <param name="dependence_parent_name"></param>
	/// <returns></returns>
	private IEnumerator Action_LoadDependencies(string asset_bundle_name, string dependence_parent_name)
	{
		// 依存確認
		var dependenciesNames = GetAllDependenciesName(asset_bundle_name);
		// Walks the manifest's full dependency list. A dependency that is already registered only
		// gains a reference and is not counted, so the parent does not wait for it. Each new
		// dependency raises this bundle's pending counter and is requested with this bundle as
		// parent.
		if(dependenciesNames != null && dependenciesNames.Length > 0)
		{
			// 依存ロード
			foreach(var dependence in dependenciesNames)
			{
				Debug.Log("[INFO] 依存読込 : " + dependence + " (" + asset_bundle_name + ")");
				if(IsContain(dependence))
				{
					AddReferenceCounter(dependence);
					continue;
				}
				// 依存カウンター
				if(m_LoadDependenciesCount.ContainsKey(asset_bundle_name))
				{
					m_LoadDependenciesCount[asset_bundle_name]++;
				}
				else
				{
					m_LoadDependenciesCount.Add(asset_bundle_name, 1);
				}
				cRequestConfig req = cSystem.DatabaseMgr.GetAssetBundleRequestConfig(dependence);
				if(req != null)
				{
					// NextConnect makes the dependency's connection an interrupt request. The
					// parent name lets the dependency lower this bundle's counter once it has
					// loaded.
					req.Interrupt = eInterruptMode.NextConnect;
					req.DependenceParentName = asset_bundle_name;
					RequestLoad(dependence, req);
				}
				else
				{
					// Without a request config the dependency is not loaded, so its count is taken
					// back.
					--m_LoadDependenciesCount[asset_bundle_name];
				}
			}
		}
		// A top-level bundle waits for its pending counter to reach zero, then delivers its
		// reservations one after another. A dependency instead lowers its parent's counter.
		// Example: parent P with new dependencies A and B counts 2, and A and B finishing bring it
		// to 0.
		if(string.IsNullOrEmpty(dependence_parent_name))
		{
			// 予約
			if(m_ReserveLoadAsset.ContainsKey(asset_bundle_name))
			{
				// 依存カウンタが0になるまで待つ
				while(m_LoadDependenciesCount.ContainsKey(asset_bundle_name) && m_LoadDependenciesCount[asset_bundle_name] > 0)
				{
					yield return null;
				}
				var targets = m_ReserveLoadAsset[asset_bundle_name];
				// The reservations are removed before delivery, so each one is served only once.
				m_ReserveLoadAsset.Remove(asset_bundle_name);
				if(targets != null && targets.Count > 0)
				{
					foreach(var kv in targets)
					{
						// Empty asset names come from download-only reservations and have nothing
						// to load.
						if(string.IsNullOrEmpty(kv.Key))
						{
							continue;
						}
						foreach(var kv2 in kv.Value)
						{
							// Requesters destroyed while waiting compare equal to null through
							// Unity's overload and are dropped.
							kv2.Value.RemoveAll((x)=>{ return x.NotifyTarget == null; });
							foreach(var target in kv2.Value)
							{
								// ロード
								yield return Action_LoadAsset(target.NotifyTarget, asset_bundle_name, kv.Key, target.SubAssetName, kv2.Key, target.IsRetrieveAllSubAsset);
							}
						}
					}
				}
			}
		}
		else
		{
			// 依存カウンター
			if(m_LoadDependenciesCount.ContainsKey(dependence_parent_name))
			{
				m_LoadDependenciesCount[dependence_parent_name]--;
			}
		}
	}
	#region 通知受け取り
	/// <summary>
	/// 通知受け取り
	/// </summary>
	/// <param name="subject"></param>
	/// <returns></returns>
	public override bool Notify(cMonoBehaviourEx subject)
	{
		// Handles item notices. ConnectFinished ends a download-only request. GetAssetBundle
		// continues with the manifest asset or the dependencies. Errors and timeouts are logged,
		// forwarded to reserved requesters, and pause the network until RetryConnect lifts the
		// pause. Notices from the manager itself carry the loaded manifest.
		if(subject && subject.SubjectData != null)
		#region 参照項目
		if(subject is cAssetBundleReferenceItem)
		{
			var item = (subject as cAssetBundleReferenceItem);
			// The last item that reported anything becomes the target of RetryLastConnect.
			m_LastConnectItem = item;
			// Subjectのデータを切り替えて通知が来る
			for(int i = 0; i < subject.SubjectData.Count(); ++i)
			{
				switch(subject.SubjectData[i].Command)
				{
				// ロード完了通知
				case eSendType.ConnectFinished:
					// Requesters reserved for this bundle get ConnectFinished with its name. The
					// item is then removed and destroyed, so download-only bundles are not kept
					// loaded.
					m_pSubjectData.Add(eSendType.ConnectFinished, item.FileName);
					NotifyByAssetBundleName(item.FileName);
					if(m_AssetBundleInfo.ContainsKey(item.FileName))
					{
						m_AssetBundleInfo.Remove(item.FileName);
					}
					if(item.gameObject)
					{
						DestroyImmediate(item.gameObject);
					}
					break;
				case eSendType.GetAssetBundle:
					// The manifest asset is loaded with the manager as target, so it lands in the
					// manager branch below. Other bundles start dependency loading with the parent
					// name the item sent.
					if(item.IsLoadManifest)
					{
						StartCoroutine(Action_LoadAsset<AssetBundleManifest>(this, cSystem.GetPlatformName(), "AssetBundleManifest", false));
					}
					else
					{
						// 依存アセットバンドルのロード
						StartCoroutine(Action_LoadDependencies(item.FileName, (string)subject.SubjectData[i].Argument[0]));
					}
					break;
				// 通信エラー
				case eSendType.ConnectError:
					{
						var msg = "通信エラー (" + subject.SubjectData[i].Argument[1] + ")" + "\nURL : " + subject.SubjectData[i].Argument[0] + "\nCRC : " + subject.SubjectData[i].Argument[2] + "\nHash : " + subject.SubjectData[i].Argument[3];
						Debug.LogError("[ERROR] " + msg);
						m_pSubjectData.Add(eSendType.ConnectError, msg);
						// The fifth argument is the file name the item appended, which is used to
						// find its reservations.
						NotifyByAssetBundleName(subject.SubjectData[i].Argument[4] as string);
						cSystem.ConnectMgr.PauseNetwork = true;
					}
					break;
				// 通信タイムアウト
				case eSendType.ConnectTimeOut:
					{
						var msg = "タイムアウト (" + subject.SubjectData[i].Argument[0];
						Debug.LogError("[ERROR] " + msg);
						m_pSubjectData.Add(eSendType.ConnectError, msg);
						NotifyByAssetBundleName(subject.SubjectData[i].Argument[1] as string);
						cSystem.ConnectMgr.PauseNetwork = true;
					}
					break;
				}
			}
		}
		#endregion
		#region マネージャー
		else if(subject is cAssetBundleManager)
		{
			for(int i = 0; i < subject.SubjectData.Count(); ++i)
			{
				switch(subject.SubjectData[i].Command)
				{
				case eSendType.GetAssetBundle:
					{
						var item = (subject.SubjectData[i].Argument[0] as UnityEngine.Object);
						// Only an AssetBundleManifest is stored; other assets the manager sends to
						// itself are ignored here.
						if(item is AssetBundleManifest)
						{
							m_Manifest = (item as AssetBundleManifest);
						}
					}
					break;
				}
			}
		}
		#endregion
		return base.Notify(subject);
	}
	#endregion
	/// <summary>
	/// マニフェストを作成
	/// </summary>
	private void CheckCreateManifest()
	{
		// Starts the platform manifest bundle load. If its item already exists, only the manifest
		// asset load is started again. Otherwise an item named after the platform is created,
		// flagged IsLoadManifest, and searched without a config.
		if(IsExistManifest)
		{
			return;
		}
		var pfName = cSystem.GetPlatformName();
		if(m_AssetBundleInfo.ContainsKey(pfName))
		{
			StartCoroutine(Action_LoadAsset<AssetBundleManifest>(this, pfName, pfName, false));
		}
		else
		{
			var obj = new GameObject("Reference", typeof(cAssetBundleReferenceItem));
			obj.SafeSetParent(this);
			var item = obj.GetComponent<cAssetBundleReferenceItem>();
			if(item != null)
			{
				item.Initialize(pfName, string.Empty, string.Empty);
				item.IsLoadManifest = true;
				m_AssetBundleInfo.Add(pfName, item);
				cSystem.ThreadMgr.Play(item.Action_SearchAssetBundle(this, null), null);
			}
		}
	}
	/// <summary>
	/// アセットバンドル名をキーに通知
	/// </summary>
	/// <param name="asset_bundle_name"></param>
	private void NotifyByAssetBundleName(string asset_bundle_name)
	{
		// Sends the current subject data once per asset and type group, with only that group's
		// requesters attached. A requester listed under several groups is notified several times,
		// and the reservations stay in the table.
		if(m_ReserveLoadAsset.ContainsKey(asset_bundle_name))
		{
			var targets = m_ReserveLoadAsset[asset_bundle_name];
			foreach(var t in targets)
			{
				foreach(var kv2 in t.Value)
				{
					ClearObserver();
					foreach(var target in kv2.Value)
					{
						AttachObserver(target.NotifyTarget);
					}
					SendSubject();
				}
			}
		}
	}
	public void RetryLastConnect()
	{
		// Retries the item that last notified the manager. The item ignores the call unless its
		// connection failed.
		if(m_LastConnectItem)
		{
			m_LastConnectItem.RetryConnect();
		}
	}
	/// <summary>
	/// キーの存在確認
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	/// <returns>存在するかどうか</returns>
	public bool IsContain(string asset_bundle_name)
	{
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		if(m_AssetBundleInfo.ContainsKey(asset_bundle_name))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// ロードが終わっているかの存在確認
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	/// <returns>存在するかどうか</returns>
	public bool IsLoadFinished(string asset_bundle_name)
	{
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		return m_AssetBundleInfo.ContainsKey(asset_bundle_name) && m_AssetBundleInfo[asset_bundle_name].IsLoadFinished;
	}
	/// <summary>
	/// アセットバンドル名変換
	/// </summary>
	/// <param name="name"></param>
	/// <returns></returns>
	private string ConvertAssetBundleName(string name)
	{
		// Backslashes become slashes, then pairs of slashes collapse in a single left-to-right
		// pass. For example, "ui\icon" becomes "ui/icon", but "a///b" becomes "a//b", because the
		// third slash is not paired again.
		return name.Replace("\\", "/").Replace("//", "/");
	}
	/// <summary>
	/// 依存するアセットバンドル名の取得
	/// </summary>
	/// <param name="asset_bundle_name">アセットバンドル名</param>
	/// <returns>依存するアセットバンドル名配列</returns>
	private string[] GetAllDependenciesName(string asset_bundle_name)
	{
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		// Without a stored manifest there are no dependencies, so dependency loading and the
		// recursive release both do nothing.
		if(!m_Manifest)
		{
			return null;
		}
		return m_Manifest.GetAllDependencies(asset_bundle_name);
	}
	/// <summary>
	/// 参照項目の生成
	/// </summary>
	private cAssetBundleReferenceItem CreateReferenceItem()
	{
		// Each item lives on its own child GameObject of the manager so it can run coroutines.
		// Destroying that object also removes the item.
		GameObject obj = new GameObject("Reference", typeof(cAssetBundleReferenceItem));
		obj.SafeSetParent(this);
		return obj.GetComponent<cAssetBundleReferenceItem>();
	}
	/// <summary>
	/// 参照カウンタ取得
	/// </summary>
	/// <param name="asset_bundle_name"></param>
	/// <returns></returns>
	public int GetReferenceCount(string asset_bundle_name)
	{
		// Scans the table linearly; -1 means there is no item for the name.
		asset_bundle_name = ConvertAssetBundleName(asset_bundle_name);
		foreach(var item in m_AssetBundleInfo)
		{
			if(item.Key != asset_bundle_name)
			{
				continue;
			}
			return item.Value.RefCounter;
		}
		return -1;
	}
	/// <summary>
	/// アセットの取得
	/// </summary>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <returns></returns>
	private UnityEngine.Object[] GetAsset(string asset_bundle_name, string asset_name, Type type)
	{
		// Wraps the item's lookup in a one-element array so that all three lookups share one
		// return type. A hit adds one reference through the item's GetAsset.
		if(!m_AssetBundleInfo.ContainsKey(asset_bundle_name))
		{
			return null;
		}
		if(!m_AssetBundleInfo[asset_bundle_name].ContainAsset(asset_name, type))
		{
			return null;
		}
		return new UnityEngine.Object[]{ m_AssetBundleInfo[asset_bundle_name].GetAsset(asset_name, type) };
	}
	/// <summary>
	/// サブアセットの取得
	/// </summary>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <param name="sub_asset_name"></param>
	/// <returns></returns>
	private UnityEngine.Object[] GetAsset(string asset_bundle_name, string asset_name, string sub_asset_name, Type type)
	{
		if(!m_AssetBundleInfo.ContainsKey(asset_bundle_name))
		{
			return null;
		}
		if(!m_AssetBundleInfo[asset_bundle_name].ContainAsset(asset_name, sub_asset_name, type))
		{
			return null;
		}
		return new UnityEngine.Object[]{ m_AssetBundleInfo[asset_bundle_name].GetAsset(asset_name, sub_asset_name, type) };
	}
	/// <summary>
	/// サブアセットを配列で取得
	/// </summary>
	/// <param name="asset_bundle_name"></param>
	/// <param name="asset_name"></param>
	/// <returns></returns>
	private UnityEngine.Object[] GetAssets(string asset_bundle_name, string asset_name, Type type)
	{
		// Returns null when the bundle or the asset entry is missing. Otherwise it returns the
		// item's array, which adds one reference.
		if(!m_AssetBundleInfo.ContainsKey(asset_bundle_name))
		{
			return null;
		}
		if(!m_AssetBundleInfo[asset_bundle_name].ContainAssets(asset_name, type))
		{
			return null;
		}
		return m_AssetBundleInfo[asset_bundle_name].GetAssets(asset_name, type);
	}
	#endregion
}
