using Library.Common;
using PseudoRandom;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;
using System;


/// <summary>
/// システムで使用するファイルを管理するクラス
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Manager/System")]
public class cSystem : cMonoBehaviourEx
{
    #region Member
    /// <summary>
    /// Sentinel meaning no sleep timeout has been saved. It is kept apart from Unity's SleepTimeout
    /// constants so RestoreSleepTimeout can tell whether there is anything to restore.
    /// </summary>
    private static readonly int SLEEP_TIME_OUT_NONE = -3;

    public static cPrefabFactory PrefabFty
    {
        get;
        private set;
    }

    private static cSystem.eScreenSizeType m_eScreenSizeType;
    private static System.DateTime m_pServerTime;
    private static float m_pAppTime;
    /// <summary>
    /// The generator is seeded with TickCount when the class loads, so it is never null on first
    /// use. Awake therefore does not reseed it, because CheckAndCreateRandomPtr returns false.
    /// </summary>
    private static MersenneTwister m_pRandMT = new MersenneTwister((ulong)System.Environment.TickCount);
    public static cThreadManager ThreadMgr
    {
        get;
        private set;
    }
    public static cRealTime RealTime
    {
        get;
        private set;
    }
    public static cIOManager IOMgr
    {
        get;
        private set;
    }
    public static cPreferenceManager PrefMgr
    {
        get;
        private set;
    }
    public static cConnectionManager ConnectMgr
    {
        get;
        private set;
    }
    public static cServerConnectManager ServerMgr
    {
        get;
        private set;
    }
    public static cAudioManager AudioMgr
    {
        get;
        private set;
    }
    public static cSceneController SceneCtrl
    {
        get;
        private set;
    }
    public static cTouchManager TouchMgr
    {
        get;
        private set;
    }
    public static cCameraManager CameraMgr
    {
        get;
        private set;
    }
    public static cAssetBundleManager AssetBundleMgr
    {
        get;
        private set;
    }
    public static cEffectManager EffectMgr
    {
        get;
        private set;
    }
    public static cScriptManager ScriptMgr
    {
        get;
        private set;
    }
    public static cDatabaseManager DatabaseMgr
    {
        get;
        private set;
    }
    public static cPurchaseManager PurchaseMgr
    {
        get;
        private set;
    }
    public static cLocalizeManager LocalizeMgr
    {
        get;
        private set;
    }
    public static cLobiManager LobiMgr
    {
        get;
        private set;
    }
    public static cAlarmManager AlarmMgr
    {
        get;
        private set;
    }
    public static cDebugManager DebugMgr
    {
        get;
        private set;
    }
    public static cAdManager AdMgr
    {
        get;
        private set;
    }
    public static cObjectPoolManager ObjPoolMgr
    {
        get;
        private set;
    }

    public static cStringKeyValueSetting SceneDefine
    {
        get;
        set;
    }
    public static string _sScriptFileName { get; set; }
    public static string _sScriptAssetBundleName { get; set; }
    public static string ApplicationVersion
    {
        get;
        private set;
    }
    public static string MaintenanceText
    {
        get;
        set;
    }
    
    /// <summary>
    /// A frame interval for forced garbage collection, read from GABAGE_COLLECTION_INTERVAL. Zero,
    /// a negative value or an unparsable value turns the periodic collection off.
    /// </summary>
    private static int  m_GabageCollectionInterval = 0;
    private static int  m_SleepTimeout = SLEEP_TIME_OUT_NONE;
    private static bool m_ForceStopLobiRecord = false;
    #endregion


    #region Member_Static

	private static cStringKeyValueSetting m_GlobalDefine;
	public static cStringKeyValueSetting GlobalDefine
	{
		get
		{
			if (m_GlobalDefine == null) {
				// Loads on first access so that callers which run before Awake still get the
				// settings. Awake assigns this field again.
				m_GlobalDefine = Resources.Load<cStringKeyValueSetting> ("Settings/GlobalSetting");
			}
			return m_GlobalDefine;
		}
	}

	/// <summary> 雑多なデータを突っ込んだクラス </summary>
	public sealed class cTextureInfo
	{
		public          Texture2D Texture { get; private set; }
		public          Sprite    Sprite  { get; private set; }

		public cTextureInfo( string resources_path ){
			Texture = Resources.Load<Texture2D>( resources_path );
			Sprite  = Resources.Load<Sprite>(    resources_path );
		}
	}
	private static cSystem.cTextureInfo m_TransparencyImage;
	public  static cSystem.cTextureInfo TransparencyImage
	{
		get
		{
			if (m_TransparencyImage == null) {
				// Created on first access when no instance exists yet. It depends on GlobalDefine
				// being loadable, because GetValue is called on its result.
				m_TransparencyImage = new cSystem.cTextureInfo( 
					GlobalDefine.GetValue("TRANSPARENT_TEXTURE_PATH")
				);
			}
			return m_TransparencyImage;
		}
	}

    public enum eScreenSizeType
    {
        Type1080x1920 = 0,
        Type720x1280 = 1,
    }
    #endregion


    #region Function_Base
    protected override void Awake()
    {
        base.Awake();
        // このスクリプトがアタッチされているオブジェクトを削除しない
        DontDestroyOnLoad(this);

        // Runs before any manager exists, so it only drops assets left over from whatever was
        // loaded earlier.
        Resources.UnloadUnusedAssets();

        SetApplicationVersion(cVersionCheck.GetAppShortVersion());
        // The reference resolution is fixed at 720x1280 here. GetScreenSize, GetAspect and
        // GetTargetAspect all derive from this value.
        m_eScreenSizeType = eScreenSizeType.Type720x1280;

        PrefabFty = new cPrefabFactory();

        // ランダム用のクラスが存在しない場合に行う(同一シード値対策)
        if (CheckAndCreateRandomPtr())
        {
			// This runs only when the generator was missing. In that case it receives a time-based
			// seed instead of the default seed that CheckAndCreateRandomPtr gives it.
			SetRandomSeed((ulong)System.Environment.TickCount);
        }

        // 定数クラスの初期化
		m_GlobalDefine
		= Resources.Load<cStringKeyValueSetting>( "Settings/GlobalSetting" );
        if (m_GlobalDefine != null)
        {
			// When the key is missing or not a number, TryParse writes 0, and that disables the
			// periodic collection in Update.
			int.TryParse( m_GlobalDefine.GetValue( "GABAGE_COLLECTION_INTERVAL" ), out m_GabageCollectionInterval );
        }
       	
		// 透明画像の初期化
		m_TransparencyImage = new cSystem.cTextureInfo( GlobalDefine.GetValue("TRANSPARENT_TEXTURE_PATH") );

        // 各種管理クラスの初期化
        ThreadMgr       = AttachManager(ThreadMgr       , cThreadManager.       Instance);
        RealTime        = AttachManager(RealTime        , cRealTime.       Instance);
        IOMgr           = AttachManager(IOMgr           , cIOManager.       Instance);
        PrefMgr         = AttachManager(PrefMgr         , cPreferenceManager.Instance);
        ConnectMgr      = AttachManager(ConnectMgr      , cConnectionManager.Instance);
        ServerMgr       = AttachManager(ServerMgr       , cServerConnectManager.Instance);
        AudioMgr        = AttachManager(AudioMgr        , cAudioManager.Instance);
        SceneCtrl       = AttachManager(SceneCtrl       , cSceneController.Instance);
        TouchMgr        = AttachManager(TouchMgr        , cTouchManager.Instance);
        CameraMgr       = AttachManager(CameraMgr       , cCameraManager.Instance);
        AssetBundleMgr  = AttachManager(AssetBundleMgr  , cAssetBundleManager.Instance);
        EffectMgr       = AttachManager(EffectMgr       , cEffectManager.Instance);
        ScriptMgr       = AttachManager(ScriptMgr       , cScriptManager.Instance);
        DatabaseMgr     = AttachManager(DatabaseMgr     , cDatabaseManager.Instance);
        PurchaseMgr     = AttachManager(PurchaseMgr     , cPurchaseManager.Instance);
        LocalizeMgr     = AttachManager(LocalizeMgr     , cLocalizeManager.Instance);
        LobiMgr         = AttachManager(LobiMgr         , cLobiManager.Instance);
        AlarmMgr        = AttachManager(AlarmMgr        , cAlarmManager.Instance);
        AdMgr           = AttachManager(AdMgr           , cAdManager.Instance);
        ObjPoolMgr      = AttachManager(ObjPoolMgr      , cObjectPoolManager.Instance);

        // デバッグ管理クラスの初期化
        DebugStart();

        // Needs IOMgr, DatabaseMgr and ServerMgr, so it must stay after the managers are attached.
        GetAssetsManifestData();

        int at_count;
        // The retry settings are overridden only when the value parses. Otherwise ConnectMgr keeps
        // its own defaults.
        if (int.TryParse(GlobalDefine.GetValue("NETWORK_HIDE_RETRY_COUNT"), out at_count))
        {
            ConnectMgr.AutoRetryCount = at_count;
        }

        float at_interval;
        if (float.TryParse(GlobalDefine.GetValue("NETWORK_HIDE_RETRY_INTERVAL"), out at_interval))
        {
            ConnectMgr.AutoRetryInterval = at_interval;
        }


        cExcelData_Localize localize
        = Resources.Load<cExcelData_Localize>("Settings/Localize");
        if (localize != null)
        {
            LocalizeMgr.InitDefineData(localize);
        }
        else
        {
            Debug.LogError("[ERROR] System => Localizeの設定データがありません。以下のフォルダにScriptableObjectを設置してください(Resource/Settings/)");
        }

        LobiMgr.Community.GamePageID = GlobalDefine.GetValue("LOBI_GAME_PAGE_ID");
        LobiMgr.Community.URLScheme = Application.bundleIdentifier;

        // 接続の開始
        ServerConnect();
    }

    /// <summary> アプリケーション開始時に呼ばれる </summary>
    protected override void Start()
    {
        base.Start();
        cGlobalData.AddDebugStr("********************cSystem Start() 111");
        // ローカルデータをロードして反映する
        PrefMgr.Initialize();
        // Volume and language are applied in the load callback, after the saved data is available.
        // The title screen is initialized last so that it sees the restored language.
        PrefMgr.Load(() =>
        {
            // ボリューム系数を更新する
            AudioMgr.SetVolume(cAudioManager.eSoundType.BGM,   PrefMgr.SaveData.VolumeBGM);
			AudioMgr.SetVolume(cAudioManager.eSoundType.SE,    PrefMgr.SaveData.VolumeSE);
			AudioMgr.SetVolume(cAudioManager.eSoundType.Voice, PrefMgr.SaveData.VolumeVoice);
			AudioMgr.SetVolume(cAudioManager.eSoundType.Jingle,PrefMgr.SaveData.VolumeJingle);
            LocalizeMgr.Language = PrefMgr.SaveData.Language;

            if (SceneCtrl.Scene is cSceneTitle)
            {
                ((cSceneTitle) SceneCtrl.Scene).InitTitle();
            }
        });

        PrefMgr.AssetBundleData.Load(null);

        cGlobalData.AddDebugStr("********************cSystem Start() 222");
        // Two team slots are kept. Existing arrays and entries are reused, and only the missing
        // ones are created, so data already in them survives a second Start.
        if(cGlobalData.teamdata==null)cGlobalData.teamdata = new cTeamData[2];//２チーム作成
        if(cGlobalData.teamdata[0]==null)cGlobalData.teamdata[0]= new cTeamData();	
		if(cGlobalData.teamdata[1]==null)cGlobalData.teamdata[1]= new cTeamData();
		
        if(cGlobalData.proTeamData==null)cGlobalData.proTeamData = new cTeamData[2];//保存してあるデータをロードする時用のデータ２チーム作成
		if(cGlobalData.proTeamData[0]==null)cGlobalData.proTeamData[0]= new cTeamData();	
		if(cGlobalData.proTeamData[1]==null)cGlobalData.proTeamData[1]= new cTeamData();

		if(cGlobalData.manager_data==null)cGlobalData.manager_data = new System.Collections.Generic.List<cManagerCharData.Parameta>();
        // The manager lists are always emptied before LoadUserData, so a reload never appends
        // duplicate entries.
        cGlobalData.manager_data.Clear();
		if(cGlobalData.boxManagerDataTbl==null)cGlobalData.boxManagerDataTbl = new System.Collections.Generic.List<cManagerCharData.Parameta>();
        cGlobalData.boxManagerDataTbl.Clear();
		
		cGlobalData.LoadUserData();

        cGlobalData.AddDebugStr("********************cSystem Start() 333");
    }

    /// <summary> 毎フレーム呼ばれる </summary>
    protected override void Update()
    {
		// Nothing else runs in high-speed frames, including the base update and the periodic
		// collection.
		if( SceneCtrl.GetFrameRate() == telvarenDefine.HI_SPEED_FPS ){
			return;
		}

		base.Update();

        // 前回Garbage Collectionを実行したフレームから指定値分
        // 経過している場合はGarbage Collectionを実行する
        if (m_GabageCollectionInterval > 0 && Time.frameCount % m_GabageCollectionInterval == 0)
        {
            CollectGarbage(false);
        }
    }
    #endregion
    /// <summary>
    /// アタッチ処理
    /// </summary>
    private T AttachManager<T>
    (T target, T instance) where T : Library.DesignPattern.cSingleton<T>
    {
        // The incoming target value is thrown away. The result is always the singleton instance,
        // parented to this object when it is non-null.
        target = instance;
        if (target != null)
        {
            target.SafeSetParent(this);
        }

        return target;
    }

    #region Public_Static_Field
    #endregion
    /// <summary>
    /// The is_show_log argument has no effect here.
    /// </summary>
    public static void CollectGarbage( bool is_show_log = true )
    {
        GC.Collect();
    }

    public static void ReleaseUsageMemory(UnityAction action = null)
    {
        ThreadMgr.Play(Action_ReleaseUsageMemory(action), null);
    }
    /// <summary>
    /// Asset unloading must run on Unity's main thread, so the job jumps there for it and then back
    /// to the background thread for GC.Collect. The callback is also invoked on the main thread.
    /// </summary>
    private static IEnumerator Action_ReleaseUsageMemory(UnityAction action = null)
    {
        yield return CielaSpike.Ninja.JumpToUnity;
        AssetBundleMgr.DisposeAll();
        yield return Resources.UnloadUnusedAssets();
        yield return CielaSpike.Ninja.JumpBack;
        CollectGarbage();
        if (action != null)
        {
            yield return CielaSpike.Ninja.JumpToUnity;
            action.Invoke();
            yield return CielaSpike.Ninja.JumpBack;
        }
        yield return null;
    }

    public static void ResetManager()
    {
        CameraMgr.DisposeAll();
    }
    #region Functional_Static
    private static bool CheckAndCreateRandomPtr()
    {
        // Returns true only when a new generator had to be created, which lets the caller decide
        // whether to seed it.
        if( m_pRandMT == null ){
            m_pRandMT = new MersenneTwister();
        }
        else{
            return false;
        }
        return true;
    }

    public static void RestoreSleepTimeout()
    {
        // Without a saved value there is nothing to restore, so the current timeout is left as it
        // is.
        if (m_SleepTimeout == SLEEP_TIME_OUT_NONE)
        {
            return;
        }

        Screen.sleepTimeout = m_SleepTimeout;
        m_SleepTimeout = SLEEP_TIME_OUT_NONE;
    }

    public static void NeverSleepTimeout()
    {
        // The current value is saved so RestoreSleepTimeout can bring it back. A second call
        // before restoring overwrites the saved value with NeverSleep.
        m_SleepTimeout = Screen.sleepTimeout;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// デバッグ用処理
    /// </summary>
    private void DebugStart()
    {
#if UNITY_EDITOR || DEVELOPMENT_BUILD
        DebugMgr        = AttachManager(DebugMgr        , cDebugManager.Instance);
#endif
    }


    private void GetAssetsManifestData()
    {
        // All Scene
        if (SceneManager.GetActiveScene().name != "Title")
        {
            // manifest.bytesをロードして突っ込む
            cDatabaseManager.cAssetBundleManifestInfo manifest = null;

            string path = System.IO.Directory.GetCurrentDirectory() + "/AssetBundles/Android/manifest.bytes";

            if (System.IO.File.Exists(path))
            {
                manifest = IOMgr.Read<cDatabaseManager.cAssetBundleManifestInfo>(path, isEncrypt: true);
                DatabaseMgr.SetAssetBundleInfo(manifest);
            }
            else
            {
                string cache_path = IOMgr.GetDirectory(cIOManager.eDirectory.Cache);
                string cache_file_path = cache_path + ServerMgr.GetAPI(cServerConnectManager.eConnectType.GlobalResourcesList);

                if (System.IO.File.Exists(cache_file_path))
                {
                    manifest = IOMgr.Read<cDatabaseManager.cAssetBundleManifestInfo>(cache_file_path, isEncrypt: true);
                    DatabaseMgr.SetAssetBundleInfo(manifest);
                }
            }
        }

    }


    /// <summary>
    /// 接続開始処理
    /// </summary>
    private void ServerConnect()
    {
        cSceneTitle.DebugLog("cSystem : ServerConnect");


        cSceneTitle.DebugLog("cSystem : Connect_GlobalDomain");
    }



    /// <summary>
    /// ランダムのシードを設定する
    /// </summary>
    public static void SetRandomSeed(ulong seed)
    {
        CheckAndCreateRandomPtr();
        m_pRandMT.SetSeed(seed);
    }

    /// <summary>
    /// データベース用タイマー設定
    /// </summary>
    /// <param name="timeStamp"> この時間はスタート直後の時間 </param>
    public static void SetServerTime(string timeStamp)
    {
        // The server time and the local uptime are captured together. GetServerDate adds the
        // elapsed realtime to the server time, so it does not depend on the device clock.
        m_pServerTime = cUnixTimeUtility.ConvertToDateTime(timeStamp);
        m_pAppTime    = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// スリープ時間をセットする
    /// </summary>
    /// <param name="time"> スリープ時間 </param>
    public static void SetSleepTimeout(int time)
    {
        m_SleepTimeout = Screen.sleepTimeout;
        Screen.sleepTimeout = time;
    }

    public static void AddSleepTimeout(int time)
    {
        // When the timeout is already a concrete value it is saved and written back unchanged.
        // Only SystemSetting or NeverSleep gets replaced by the given time.
        if (Screen.sleepTimeout != SleepTimeout.SystemSetting &&
            Screen.sleepTimeout != SleepTimeout.NeverSleep)
        {
            m_SleepTimeout = Screen.sleepTimeout;
            Screen.sleepTimeout = m_SleepTimeout;
        }
        else
        {
            SetSleepTimeout(time);
        }
    }

    /// <summary>
    /// アプリケーションのバージョンを設定する
    /// </summary>
    /// <param name="version"> バージョン番号 </param>
    public static void SetApplicationVersion(string version)
    {
        ApplicationVersion = version;
    }
    #endregion


    #region Functional_Member
    /// <summary>
    /// 画面サイズを取得する
    /// </summary>
    /// <returns></returns>
    public static Size GetScreenSize()
    {
        return GetScreenSize(m_eScreenSizeType);
    }

    /// <summary>
    /// 画面サイズを指定して取得する
    /// </summary>
    /// <param name="type"> 画面サイズの種類 </param>
    /// <returns></returns>
    public static Size GetScreenSize(cSystem.eScreenSizeType type)
    {
        switch (type) {
            // Width comes first. Example: Type720x1280 gives w=1280 and h=720, which is landscape.
            case cSystem.eScreenSizeType.Type1080x1920: return new Size(1920, 1080);
            case cSystem.eScreenSizeType.Type720x1280:  return new Size(1280, 720);
        }

        // An unknown type gives 0x0. GetTargetAspect would then divide by zero.
        return new Size(0, 0);
    }

    /// <summary>
    /// 画面のアスペクト比を取得する
    /// </summary>
    /// <returns></returns>
    public static Size GetAspect()
    {
        return GetAspect(m_eScreenSizeType);
    }

    /// <summary>
    /// 画面のアスペクト比を指定して取得する
    /// </summary>
    /// <param name="type"> アスペクト比の種類 </param>
    /// <returns></returns>
    public static Size GetAspect(cSystem.eScreenSizeType type)
    {
        switch (type) {
            case cSystem.eScreenSizeType.Type1080x1920: return new Size(16, 9);//横/縦で計算	
            case cSystem.eScreenSizeType.Type720x1280: 	return new Size(16, 9);
            default: return new Size();
        }
        
    }

    /// <summary>
    /// ターゲットのサイズを取得する
    /// </summary>
    /// <returns></returns>
    public static Vector2 GetTargetAspect()
    {
        Size screenSize = GetScreenSize();

        float aspectW = Screen.width;
        float aspectH = Screen.height;
        bool iscross = false;
        // When the device orientation is the opposite of the reference size, width and height are
        // swapped first. Example: a 1080x1920 portrait device against 1280x720 gives a scale of
        // (1920/1280, 1080/720) = (1.5, 1.5).
        if (screenSize.w > screenSize.h && aspectW < aspectH)
        {
            iscross = true;
        }
        if (screenSize.w < screenSize.h && aspectW > aspectH)
        {
            iscross = true;
        }
        if (iscross)
        {
            float wk = aspectW;
            aspectW = aspectH;
            aspectH = wk;
        }

        return new Vector2(aspectW / (float)screenSize.w, aspectH / (float)screenSize.h);
    }

    /// <summary>
    /// 接続用のプラットホーム名を取得する
    /// </summary>
    /// <returns></returns>
    public static string GetPlatformName()
    {
        return "Android";
    }

    /// <summary>
    /// 指定した数値以上かつ指定した数値未満の数値を取得する
    /// </summary>
    /// <param name="min"> 数値の範囲下限値 </param>
    /// <param name="max"> 数値の範囲上限値 </param>
    /// <returns></returns>
    public static int GetRandom(int min, int max)
    {
        CheckAndCreateRandomPtr();
        // GetRand_N is given max-min+1, so the result can equal max. Example: GetRandom(1, 6)
        // returns 1 through 6.
        return ((m_pRandMT.GetRand_N(max - min + 1)) + min);
    }

    /// <summary>
    /// 指定した数値以上かつ指定した数値未満の数値を取得する
    /// </summary>
    /// <param name="min"> 数値の範囲下限値 </param>
    /// <param name="max"> 数値の範囲上限値 </param>
    /// <returns></returns>
    public static float GetRandom(float min, float max)
    {
		// Scales a value in [0,1) onto the range. Example: GetRandom(2f, 4f) gives a value from 2
		// up to, but not reaching, 4.
		return (GetRandom() * (max - min) + min);
    }

    /// <summary>
    /// 0から1までの範囲で乱数を取得する
    /// </summary>
    public static float GetRandom()
    {
        CheckAndCreateRandomPtr();
        return ((float)m_pRandMT.GetRand_real2());
    }

    public static bool GetRandomBoolean()
    {
        return GetRandom() > 0.5f;
    }

    /// <summary>
    /// Serverと接続したタイマーから指定したものを取得する
    /// </summary>
    /// <returns> 指定した日時 </returns>
    public static System.DateTime GetServerDate()
    {
        return cUnixTimeUtility.AddDateTime(m_pServerTime, Time.realtimeSinceStartup - m_pAppTime);
    }

    public static NetworkReachability GetInternetRechability()
    {
        return Application.internetReachability;
    }
    #endregion

    #region Event
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only notifications from the server connection manager are handled here. Anything else
        // goes straight to the base class.
        if (subject && subject.SubjectData != null && (subject is cServerConnectManager))
        {
            for (int i = 0; i < subject.SubjectData.Count(); ++i)
            {
                switch (subject.SubjectData[i].Command)
                {
                    case telvarenDefine.eSendType.ConnectFinished:
                        {
                            // 通知データを取得する
                            cServerConnectManager.eConnectType type = (cServerConnectManager.eConnectType)((int)subject.SubjectData[i].Argument[0]);
                            bool is_connect = (bool)subject.SubjectData[i].Argument[2];
                            switch (type)
                            {
                                case cServerConnectManager.eConnectType.GlobalDomain:
									cGlobalData.AddDebugStr("GlobalDomain 000 ConnectFinished isConnect:"+is_connect);
                                    if (is_connect)
                                    {
										cGlobalData.AddDebugStr("GlobalDomain 111");
										if( subject.SubjectData[i].Argument[1] == null ){
											cGlobalData.AddDebugStr("GlobalDomain 111 subject.SubjectData[i].Argument[1] == null" );
										}
                                        cServerConnectManager.cReceiveGlobalDomain[] domains
                                        = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveGlobalDomain[];
										cGlobalData.AddDebugStr("GlobalDomain 222");
                                        bool is_version = false;
										cGlobalData.AddDebugStr("GlobalDomain 333");
                                        string[] localVersion = cVersionCheck.ConvertCompareInteger(ApplicationVersion);
										cGlobalData.AddDebugStr("GlobalDomain 444");
                                        if (domains == null || localVersion == null)
                                        {
                                            cGlobalData.AddDebugStr("GlobalDomain obj == null" );
                                        }
                                        else
                                        {
											cGlobalData.AddDebugStr("GlobalDomain obj != null" );
                                            // Domains are scanned from last to first. The first
                                            // entry whose version parts all match the app version
                                            // wins. Empty parts are skipped, and only as many
                                            // parts as the shorter version has are compared.
                                            for (int j = domains.Length - 1; j >= 0; --j)
                                            {
                                                string[] remoteVersion = cVersionCheck.ConvertCompareInteger(domains[j].Version);
                                                if (remoteVersion == null){ continue; }

                                                int length = localVersion.Length;
                                                if (remoteVersion.Length < length)
                                                {
                                                    length = remoteVersion.Length;
                                                }
                                                for (int count = 0; count < length; ++count)
                                                {
                                                    if (string.IsNullOrEmpty(localVersion[count])) { continue; }
                                                    if (string.IsNullOrEmpty(remoteVersion[count])) { continue; }
                                                    int local = int.Parse(localVersion[count]);
                                                    int remote = int.Parse(remoteVersion[count]);
                                                    // Any differing part ends the comparison for this
                                                    // domain, so the next entry is tried.
                                                    if (local != remote) { break; }
                                                    if (count == (length - 1))
                                                    {
                                                        // どのバージョンでも対応するようにする
                                                        is_version = true;
                                                        ServerMgr.SetDomain(cServerConnectManager.eUrlType.Domain, domains[j].Domain);
                                                        ServerMgr.SetDomain(cServerConnectManager.eUrlType.Resource, domains[j].ResourceDomain);
                                                        DatabaseMgr.SetDomainText(domains[j].Text);
                                                        AssetBundleMgr.BaseURL = domains[j].ResourceDomain;
                                                        break;
                                                    }
                                                }

                                                if (is_version)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        cGlobalData.AddDebugStr("GlobalDomain 555 nomal");
                                    }

                                    break;

                                case cServerConnectManager.eConnectType.GlobalResourcesList:
									cGlobalData.AddDebugStr("GlobalResourcesList 000 ConnectFinished isConnect:"+is_connect);
                                    if (is_connect)
                                    {
										cGlobalData.AddDebugStr("GlobalResourcesList 111");
										if( subject.SubjectData[i].Argument[1] == null ){
											cGlobalData.AddDebugStr("GlobalResourcesList 111 subject.SubjectData[i].Argument[1] == null" );
											break;
										}
                                        cDatabaseManager.cAssetBundleManifestInfo manifest
                                        = subject.SubjectData[i].Argument[1] as cDatabaseManager.cAssetBundleManifestInfo;

                                        DatabaseMgr.SetAssetBundleInfo(manifest);
										cGlobalData.AddDebugStr("GlobalResourcesList 222");
                                    }

                                    break;
                            }
                        }
                        // ConnectFinished is handled entirely here and is not forwarded to the
                        // scene. Error, timeout, server error and master-update notifications are
                        // forwarded.
                        continue;

                    case telvarenDefine.eSendType.ConnectError:
                        break;


                    case telvarenDefine.eSendType.ConnectTimeOut:
                        break;


                    case telvarenDefine.eSendType.ServerError:
                        break;


                    case telvarenDefine.eSendType.MasterUpdate:
                        break;

                    default:
                        // Unknown commands are skipped without being forwarded.
                        continue;
                }

                // ConnectManager経由で通知が来た場合はcGameSceneに通知タスクを投げる
                if (SceneCtrl && SceneCtrl.Scene)
                {
                    SceneCtrl.Scene.Notify(subject);
                }
            }
        }

        return base.Notify(subject);
    }
    #endregion

	public void OnApplicationPause( bool pause ) {
        if (pause)
        {
            if (LobiMgr != null && LobiMgr.Record != null && LobiMgr.Record.IsCaptuaring) {
                LobiMgr.Record.StopCapturing();

                // The flag remembers that recording was stopped because of the pause, so a popup
                // is shown only on resume in that case.
                m_ForceStopLobiRecord = true;
            }
        } else
        {
            if (m_ForceStopLobiRecord) {
                m_ForceStopLobiRecord = false;

                if (SceneCtrl && SceneCtrl.Scene) {
                    var popup = SceneCtrl.Scene.CreateGeneralPurposePopup();

                    if (popup != null) {
                        popup.PopType = cPopup.ePopType.ScaleFade;
                        popup.SetEnable(
                            cPopup.eAccessType.Caption| cPopup.eAccessType.Right
                            , false
                        );
                        popup.SetEnable(
                            cPopup.eAccessType.Body | cPopup.eAccessType.Left
                            , true
                        );
                        popup.SetMessage(cPopup.eAccessType.Body , "ゲームが一時停止されたため、\n録画を停止しました。");
                        popup.SetMessage(cPopup.eAccessType.Left , LocalizeMgr.Localize("button_ok"));

                        // Clears the close handlers on both buttons.
                        popup.ClearEventClickedClose(cPopup.eButtonType.Left | cPopup.eButtonType.Right);

                        popup.Open();
                    }
                }
            }
        }
	}

	public void OnApplicationQuit()
	{
		// 録画を停止する
		if (LobiMgr != null && LobiMgr.Record != null && LobiMgr.Record.IsCaptuaring)
		{
		    LobiMgr.Record.StopCapturing();
		}

		// AssetBundleを解放する
		if (AssetBundleMgr)
		{
		    AssetBundleMgr.DisposeAll();
		}
		Resources.UnloadUnusedAssets();
	}
} // end class cSystem
/// -------------------------------------------------------
/// End of File
/// -------------------------------------------------------
