/*
 * Runs the title scene of the game. Once the splash screen ends it drives a state machine, through
 * named TransitionFSM events, across login, asset bundle download, master data loading, team order
 * and uniform sync, and finally picks the next scene. Server and asset bundle replies come back
 * through Notify, which stores each reply in a field and calls the matching success handler; that
 * handler either starts the next request or sends a state machine event. The coroutines
 * OnResourceDownload and OnMasterLoad share m_ConnectInfo with Notify: Notify fills it for connect
 * types it has no case for, and the coroutines poll it and reset it. Update blinks the touch
 * prompt according to gameMode and shows the terms web view once its popup has opened.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CielaSpike;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.Events;
using Library.Common;
using Library.DesignPattern;

/// <summary>
/// DisallowMultipleComponent keeps a GameObject to one title scene component, so the static debug
/// buffer and the state machine events come from one instance per object.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Scene/SceneTitle")]
public sealed class cSceneTitle : cScene
{
    #region Nested Types

    /// <summary>
    /// Pairs a bundle name with the request config later passed to RequestDownload.
    /// OnResourceDownload builds one entry for each bundle it decides to fetch, and then issues
    /// every request in one pass.
    /// </summary>
    private struct tagAssetBundleDownloadInfo
    {
        public string             AssetBundleName;
        public cAssetBundleManager.cRequestConfig DownloadConfig;
    }

    /// <summary>
    /// Holds the latest server reply for connect types that Notify has no named case for.
    /// OnResourceDownload polls Data until a manifest arrives. Reset runs after each loading stage
    /// so a later wait cannot pick up an old reply.
    /// </summary>
    private sealed class cConnectInfo
    {
        public cConnectInfo() { Reset(); }

        public cServerConnectManager.eConnectType Type { get; set; }
        public object Data { get; set; }
        public bool IsConnect { get; set; }

        /// <summary>
        /// Reset clears Data and restores IsConnect to true but leaves Type as it was, so Type can
        /// still name the last default-branch reply after a reset.
        /// </summary>
        public void Reset()
        {
            this.Data      = null;
            this.IsConnect = true;
        }
    }

    /// <summary>
    /// Serialized to a temporary file in the cache directory while bundles download. A run that was
    /// cut off leaves the file behind, and the next OnResourceDownload reads TotalDownloadCount
    /// from it to keep the counter and progress bar continuous. It is deleted after a complete
    /// download.
    /// </summary>
    private sealed class cDownloadedAssetBundleInfo
    {
        public cDownloadedAssetBundleInfo() { }

        public int TotalDownloadCount { get; set; }
    }

    #endregion

    #region Constructor

    public cSceneTitle() { }

    #endregion

    #region Fields

    /// <summary>
    /// The three gameMode values. In MODE_INIT, Update leaves the prompt alpha alone.
    /// MODE_TITLE_WAIT blinks slowly over a 50-frame cycle, and MODE_TITLE_GAMECALL blinks fast
    /// over a 4-frame cycle after the screen is touched.
    /// </summary>
    private readonly int MODE_INIT           = 0;
    private readonly int MODE_TITLE_WAIT     = 1;
    private readonly int MODE_TITLE_GAMECALL = 2;

    [SerializeField] private GameObject downloadObject;
    [SerializeField] private GameObject normalObject;
    [SerializeField] private GameObject nextButtonObj;
    [SerializeField] private Text playerIdText;
    [SerializeField] private Text appVersionText;
    [SerializeField] private GameObject popupObj;
    [SerializeField] private Text popupText;
    [SerializeField] private Image touchImage;
    [SerializeField] private Toggle toggleObj;
    [SerializeField] private cPopupController popupKiyakuError;
    [SerializeField] private Text nyuryokuUserNameText;
    private string userNameStr;
    [SerializeField] private Text popupUserNameText;
    [SerializeField] private Text kanryoUserPopupNameText;

    private int gameMode = 0;
    private int dlCounter = 0;
    private int dlMax = 1;
    private int dlNow = 0;
    /// <summary>
    /// Frame counter and alpha for the touch prompt blink. Update recomputes the alpha only while
    /// tenmetuMode is 0, and Start resets all three.
    /// </summary>
    private int tenmetuCounter = 0;
    private int tenmetuMode = 0;
    private float tenmetuAlpha = 0f;

    [SerializeField] private AudioSource        m_VoiceTitile         = null;
    [SerializeField] private AudioSource        m_AudioBGM            = null;
    private int m_BgmID                         = 0;
    /// <summary>
    /// Set by OnAssetBundleDownload. While it is true, Update skips all title work and waits each
    /// frame for AssetBundleMgr.BaseURL to become non-null. It then clears the flag so that
    /// TRANSITION is sent exactly once.
    /// </summary>
    private bool                                  m_AssetBundleManifestDownload = false;
    [SerializeField] private Text        m_DebugLog                   = null;
    /// <summary>
    /// A static rolling log shared by every instance and kept across scene reloads. DebugLog keeps
    /// at most 12 lines here, and nowtext holds them joined with a newline after each.
    /// </summary>
    private static List<string> debugstr = new List<string>();
    static string nowtext = "";
    string bufftext = "";
    public int selectSchoolID { get; set; }

    [SerializeField] private cWebViewController webviewCtr;
    [SerializeField] private GameObject webViewTitleObj;
    [SerializeField] private GameObject kiyakuPopupObj;
    [SerializeField] private cPopupController kiyakuPopupCtrl;

    /// <summary>
    /// Notify stores the latest parsed replies here before it calls the matching success handler,
    /// and the handler reads them back. A reply of the wrong type is stored as null, which the
    /// handlers treat as missing data.
    /// </summary>
    cServerConnectManager.cReceiveLogin mReceiveLoginData;
    cServerConnectManager.cReceiveItem mReceiveCommonData;
    cServerConnectManager.cReceiveUnitList mReceiveUnitListData;
    cServerConnectManager.cReceiveOrderList orderListData;
    cServerConnectManager.cReceiveUniformEdit uniformData;
    bool nowteamSetFlg = false;
    /// <summary>
    /// The id of the first manager in the unit list reply, recorded by UnitListConnectSuccess.
    /// UserEditConnectStart copies it into cGlobalData.myManagerId, so it stays 0 if the unit list
    /// has not been received first.
    /// </summary>
    int m_MyManagerId = 0;
    [SerializeField]
    private Image                                 m_LoadingProgress            = null;
    [SerializeField]
    private cNumber                             m_LoadingNumber            = null;

    [SerializeField]
    private cText                               m_LoadingSizeNumber        = null;

    [Header("ダウンロード関連")]
    [Range(0.0f, 1.0f)] [SerializeField]
    private float                                 m_DownloadProgressUsage      = 0.8f;

	/// <summary>
	/// A single instance reused for the whole scene. It is never replaced, only reset, which is why
	/// OnResourceDownload can wait on its Data property.
	/// </summary>
	private cConnectInfo                          m_ConnectInfo                = new cConnectInfo();
    private cExcelData_MasterFileName             m_MasterFilenameSetting      = null;

    /// <summary>
    /// One flag per master type started by LoadMasterData_Sub: false while reading and registering,
    /// true once registration finished. OnMasterLoad counts the false entries to know how many
    /// masters are still pending.
    /// </summary>
    private Dictionary<cDatabaseManager.eMasterList, bool> m_LoadMasterData = new Dictionary<cDatabaseManager.eMasterList, bool>();

    /// <summary>
    /// m_CurManifest is the manifest saved on disk by an earlier run, and m_ConnectManifest is the
    /// one just received from the server. OnResourceDownload compares the two to choose which
    /// bundles to fetch, and Notify writes back to the saved file as each bundle finishes.
    /// </summary>
    private cDatabaseManager.cAssetBundleManifestInfo      m_CurManifest       = null;
    private cDatabaseManager.cAssetBundleManifestInfo      m_ConnectManifest   = null;
    private string                                   m_DownloadAssetBundleManifestPath = null;
    /// <summary>
    /// Set when the update popup's OK button opens the store page. OnApplicationFocus checks it so
    /// the state machine resumes with TRANSITION only when focus returns after that visit.
    /// </summary>
    private bool                                     m_StoreFocus = false;
    /// <summary>
    /// Filled from the GameLoad reply. GotoNextScene treats any status other than NONE as a saved
    /// game to resume in the Main scene, using m_GamePlayType to pick the game type.
    /// </summary>
    private telvarenDefine.eSaveStatus                   m_GamePlay = telvarenDefine.eSaveStatus.NONE;
    private telvarenDefine.eGamePlayType                 m_GamePlayType = telvarenDefine.eGamePlayType.NONE;

    /// <summary>
    /// When true, UniformGetConnectSuccess replaces the chest logo with the team name and sends a
    /// UniformEdit request. The next state event then comes from UniformEditConnectSuccess rather
    /// than from the uniform fetch.
    /// </summary>
    public bool IsSchoolNameChanged = false;

    #endregion

    #region Properties

    private float DownloadProgressUsage { get { return this.m_DownloadProgressUsage; } }
    /// <summary>
    /// The remainder of the bar after downloading; for example 1 - 0.8 leaves 0.2 for master
    /// loading.
    /// </summary>
    private float LoadProgressUsage     { get { return 1 - this.m_DownloadProgressUsage; } }

    private GameObject pNavigationDrawer { get { return null; } }

	#endregion

    #region Monobehaviour methods

    #region Override Metheods

    protected override void Start()
    {
        base.Start();

        // The count and size readouts stay hidden until the download loop in OnResourceDownload
        // has a file to report; the count is also written by ReflectionLoadingProgress.
        m_LoadingNumber.SafeSetActivate(false);
        m_LoadingSizeNumber.SafeSetActivate(false);

        if (cSystem.PrefMgr != null && cSystem.PrefMgr.UserData != null)
        {
            cSystem.PrefMgr.UserData.IsDecisionInformationView = true;
        }
        
        cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main);
        gameMode = MODE_INIT;
        dlCounter = 0;
        dlMax = 1;
        dlNow = 0;
        tenmetuCounter = 0;
        tenmetuMode = 0;
        tenmetuAlpha = 0.0f;
        bufftext = "";
        m_AssetBundleManifestDownload = false;
        // GetMasterFileName depends on this asset. If it fails to load, every master name resolves
        // to an empty string and the cached master path is only the cache directory plus ".bytes".
        m_MasterFilenameSetting = Resources.Load<cExcelData_MasterFileName>("Settings/MasterFileName");
        SetAppVersitonText(cSystem.ApplicationVersion);
        InitTitle();
        nowteamSetFlg = false;
        // The first TRANSITION is held back until Unity stops showing its splash screen, so the
        // state machine starts only after the splash.
        StartCoroutine(this.Action_WaitSplash(() => 
        {
            TransitionFSM("TRANSITION");
        }));

        cGoogleAnalytics.InitInstance();
        cGoogleAnalytics.SetEvent("Title", "Init", "StartGame");
    }

    /// <summary>
    /// overrideStart用 Startが継承出来ないかもしれない為。 
    /// </summary>
    public void InheritInit()
    {
        // Re-runs the whole Start: base.Start, the counter resets and a new splash-wait coroutine
        // that sends TRANSITION again. Calling it on a running scene therefore restarts the state
        // flow from its first transition.
        this.Start();
    }

	protected override void Update()
    {
        base.Update();

        // While the manifest base URL is awaited, the rest of Update, including the blink and the
        // terms web view check, is skipped every frame.
        if (m_AssetBundleManifestDownload)
        {
            if (cSystem.AssetBundleMgr.BaseURL != null)
            {
                DebugLog("cSceneTitle :: Update = " + cSystem.AssetBundleMgr.BaseURL);
                m_AssetBundleManifestDownload = false;
                TransitionFSM("TRANSITION");
            }
            return;
        }

        /* タイトル */
        if (gameMode == MODE_INIT)
        {
            return;
        }
        else if (gameMode == MODE_TITLE_WAIT)
        {
            // Slow blink: the counter cycles from 0 to 49. The alpha falls from 1.0 at 0 to 0.0 at
            // 25 (1 - 25 × 0.04), then rises to 0.96 at 49 ((49 - 25) × 0.04) before wrapping back
            // to 1.0.
            tenmetuCounter++;
            if (tenmetuCounter >= 50) tenmetuCounter = 0;
            if (tenmetuMode == 0)
            {
                if (tenmetuCounter <= 25) tenmetuAlpha = 1.0f - (float)tenmetuCounter * 0.04f;
                else                tenmetuAlpha = (float)(tenmetuCounter - 25) * 0.04f;
            }
        }
        else if (gameMode == MODE_TITLE_GAMECALL)
        {
            // Fast blink after a touch: the counter cycles from 0 to 3, giving alphas of 1.0, 0.5,
            // 0.0 and then 0.5 at 3 ((3 - 2) × 0.5).
            tenmetuCounter++;
            if (tenmetuCounter >= 4) tenmetuCounter = 0;
            if (tenmetuMode == 0)
            {
                if (tenmetuCounter <= 2) tenmetuAlpha = 1.0f - (float)tenmetuCounter * 0.5f;
                else tenmetuAlpha = (float)(tenmetuCounter - 2) * 0.5f;
            }
        }
        if( this.touchImage != null )
        {
            // Both blink formulas keep the alpha between 0 and 1, so the clamp below does not
            // change the value written to col.a.
            Color col = this.touchImage.color;
            col.a = tenmetuAlpha;
            if (tenmetuAlpha >= 1.0f) tenmetuAlpha = 1.0f;
            else if (tenmetuAlpha <= 0) tenmetuAlpha = 0.0f;
            this.touchImage.color = col;
        }

        // 規約書ローディング終
        if(this.kiyakuPopupCtrl != null &&
           this.kiyakuPopupCtrl.CheckOpenFinish() &&
           this.webviewCtr != null)
        {
            // Checked every frame. Once the terms popup reports that opening has finished, the
            // rule page URL is shown in the web view, which is why OnWebViewRiyoukiyaku only opens
            // the popup and sets margins.
            this.webviewCtr.Show(this.webviewCtr.GetWebViewURL("WEBVIEWPAGE_RULE"));
        }
    }

    #endregion

    public void SetAppVersitonText(string version_str)
    {
        if (appVersionText != null)
        {
            appVersionText.text = "アプリバージョン " + version_str;
        }
    }

    public void SetPlayerIdText(string id_str)
    {
        if(playerIdText != null)
        {
            // An empty id clears the label rather than showing the "playerID:" prefix alone;
            // InitTitle passes an empty string when no id is known.
            if (id_str.Equals(""))
            {
                playerIdText.text = "";
            }
            else
            {
                playerIdText.text = "playerID:" + id_str;
            }
        }
    }
    
    /// <summary>
    /// Keeps a window of 12 lines. The 13th call removes the oldest line before adding the new one,
    /// then rebuilds nowtext from all kept lines, each followed by "\n".
    /// </summary>
    public static void DebugLog(string str)
    {
        if (debugstr.Count < 12)
        {
            debugstr.Add(str);
        }else
        {
            debugstr.RemoveAt(0);
            debugstr.Add(str);
        }
        string buff = "";
        for(int i = 0; i < debugstr.Count; i++)
        {
            buff = buff + debugstr[i] + "\n";
        }
        nowtext = buff;
    }

    public void InitTitle()
    {
        // Prefers the id from the current login in memory, falls back to the id in the save data,
        // and otherwise blanks the label. The label is refreshed again after login succeeds.
        if (cGlobalData.userId != 0)
        {
            SetPlayerIdText("" + cGlobalData.userId);
        }
        else if (cSystem.PrefMgr.SaveData.UserID != 0)
        {
            SetPlayerIdText("" + cSystem.PrefMgr.SaveData.UserID);
        }
        else
        {
            SetPlayerIdText("");
        }
    }

    /// <summary>
    /// The bar's fill is clamped to 0..1, so progress values slightly above 1 still show as full.
    /// The count widget field is passed by ref to cNumber.Create together with the current count.
    /// </summary>
    private void ReflectionLoadingProgress(int now, float value)
    {
        if (this.m_LoadingProgress)
        {
            this.m_LoadingProgress.fillAmount = Mathf.Clamp01(value);
        }
        
        cNumber.Create(ref this.m_LoadingNumber, now);
    }
    
    /// <summary>
    /// Reads one cached master file. The cache directory lookup runs on the Unity main thread
    /// between Ninja jumps, the file read itself runs off the main thread, and the callback runs
    /// back on the main thread, so register functions can use Unity objects.
    /// </summary>
    private IEnumerator Action_GetMasterData<T>(cDatabaseManager.eMasterList define, Action<T> call) where T : class
    {
        yield return Ninja.JumpToUnity;
        string path = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache);
        yield return Ninja.JumpBack;
        // The path is the cache directory plus the name mapped by GetMasterFileName plus ".bytes",
        // the same scheme that WriteMasterData writes to.
        path += GetMasterFileName(define) + ".bytes";

        T data = cSystem.IOMgr.Read<T> (path, true);
        yield return Ninja.JumpToUnity;
        if (call != null)
        {
            call(data);
        }
        yield return Ninja.JumpBack;
    }

    /// <summary>
    /// A linear search over the MasterFileName settings for the first param whose property equals
    /// the enum's label. It returns an empty string when the settings are missing or nothing
    /// matches.
    /// </summary>
    private string GetMasterFileName(cDatabaseManager.eMasterList master_type)
    {
 	    if (this.m_MasterFilenameSetting == null) {
            return String.Empty;
        }
        
        foreach (cExcelData_MasterFileName.Param param in m_MasterFilenameSetting.param)
        {
            if (param.property.Equals(master_type.GetLabel()))
            {
                return param.file_name;
            }
        }

        return String.Empty;
    }

    /// <summary>
    /// Builds the same cache path as Action_GetMasterData, so a file written here is what the next
    /// master load reads. The cast to T throws InvalidCastException if data is not a T.
    /// </summary>
    private void WriteMasterData<T>(cDatabaseManager.eMasterList define, object data) where T : class
    {
        string path = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache) + GetMasterFileName(define) + ".bytes";
        cSystem.IOMgr.Write<T>(path, (T)data, true);
        data = null;
    }

    /// <summary>
    /// Marks the master as pending first, adding it or resetting an earlier flag, so OnMasterLoad
    /// counts it before any thread work starts. It then reads the file and runs the register
    /// coroutine with the result. Only that coroutine's completion callback resets m_ConnectInfo
    /// and flips the flag to true.
    /// </summary>
    private void LoadMasterData_Sub<T>(cDatabaseManager.eMasterList define, Func<T, IEnumerator> register_functiuon) where T : class
    {
        if (this.m_LoadMasterData.ContainsKey(define))
        {
            this.m_LoadMasterData[define] = false;
        }
        else
        {
            this.m_LoadMasterData.Add(define, false);
        }

        cSystem.ThreadMgr.Play(
            this.Action_GetMasterData<T>(define,
            delegate(T data)
            {
                cSystem.ThreadMgr.Play(register_functiuon(data),
                delegate
                {
                    this.m_ConnectInfo.Reset();
                    this.m_LoadMasterData[define] = true;
                });
            })
        );
    }

    #region cSubject(observer) Notify methods

    /// <summary>
    /// Dispatches replies from two kinds of subject. Server replies set reply fields and call
    /// handlers, and asset bundle completions update the saved manifest file. base.Notify runs
    /// afterwards unless an AppUpdate item returns early.
    /// </summary>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        if (subject && subject.SubjectData != null)
        {
            if (subject is cServerConnectManager)
            {
                // Every queued item is handled in order. An AppUpdate item returns true at once,
                // so any items after it and base.Notify are not processed in that call.
                for (int i = 0; i < subject.SubjectData.Count(); i++)
                {
                    cSubjectData.cData data = subject.SubjectData[i];

                    switch (data.Command)
                    {
                        case telvarenDefine.eSendType.ConnectFinished:
                            
                            // For ConnectFinished items, the argument layout is [0] the connect
                            // type, [1] the reply object and [2] the success flag.
                            cServerConnectManager.eConnectType connectType = (cServerConnectManager.eConnectType)data.Argument[0];
                            bool isConnect = (bool)(data.Argument[2]);

                            switch (connectType)
                            {
                                case cServerConnectManager.eConnectType.Login:
                                    // The as-cast leaves the field null for a reply of another
                                    // type, and LoginConnectSuccess then takes its failure path.
                                    mReceiveLoginData = data.Argument [1] as cServerConnectManager.cReceiveLogin;
                                    LoginConnectSuccess ();
                                    break;
                                case cServerConnectManager.eConnectType.UserEdit:
                                    mReceiveCommonData = data.Argument [1] as cServerConnectManager.cReceiveItem;
                                    UserEditConnectSuccess();
                                    break;
                                case cServerConnectManager.eConnectType.UnitList:
                                    mReceiveUnitListData = data.Argument [1] as cServerConnectManager.cReceiveUnitList;
                                    UnitListConnectSuccess();
                                    break;
                                // Saved play state is copied only when the reply parses. The
                                // ClubDataLoad request is sent either way, and its completion
                                // below sends TRANSITION.
                                case cServerConnectManager.eConnectType.GameLoad:
                                    cServerConnectManager.cReceiveGameLoad gameloadData = data.Argument[1] as cServerConnectManager.cReceiveGameLoad;
                                    if (gameloadData != null)
                                    {
                                        this.m_GamePlay = gameloadData.results.status;
                                        this.m_GamePlayType = gameloadData.results.type;
                                        cGlobalData.GameSaveData = gameloadData.results.data;
                                    }
                                    cSystem.ServerMgr.Connect_ClubDataLoad(this);
                                    break;
                                case cServerConnectManager.eConnectType.OrderList:
                                    orderListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveOrderList;
                                    OrderListConnenctSuccess();
                                    break;
                                case cServerConnectManager.eConnectType.OrderEntry:
                                    OrderEntryConnectSuccess();
                                    break;
                                case cServerConnectManager.eConnectType.UniformGet:
                                    uniformData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUniformEdit;
                                    UniformGetConnectSuccess();
                                    break;
                                case cServerConnectManager.eConnectType.UniformEdit:
                                    UniformEditConnectSuccess();
                                    break;
                                case cServerConnectManager.eConnectType.ClubDataLoad:
                                    TransitionFSM("TRANSITION");
                                    break;
                                // Any other connect type is parked in m_ConnectInfo for polling
                                // code. This is how OnResourceDownload receives the
                                // GlobalResourcesList manifest.
                                default :
                                    this.m_ConnectInfo.Type      = connectType;
                                    this.m_ConnectInfo.Data      = data.Argument[1];
                                    this.m_ConnectInfo.IsConnect = (bool)data.Argument[2];
                                    break;
                            }

                            break;
                        // Errors lead to a state change only for Login; failures of other connect
                        // types are not acted on here.
                        case telvarenDefine.eSendType.ConnectError:

                            cServerConnectManager.eConnectType eConType = (cServerConnectManager.eConnectType)data.Argument[0];

                            switch (eConType)
                            {
                                case cServerConnectManager.eConnectType.Login:
                                    LoginConnectFailed();
                                    break;
                            }
                            
                            break;
                        case telvarenDefine.eSendType.ServerError:

                            cServerConnectManager.eConnectType serverError = (cServerConnectManager.eConnectType)data.Argument[0];

                            switch (serverError)
                            {
                                case cServerConnectManager.eConnectType.Login:
                                    LoginConnectFailed();
                                    break;
                            }
                            break;
                        // The app update notice sends UPDATE_APP and stops processing the rest of
                        // the queue.
                        case telvarenDefine.eSendType.AppUpdate:
                            TransitionFSM("UPDATE_APP");
                            return true;
                    }
                }
            }
            else if (subject is cAssetBundleManager)
            {
                for (int i = 0; i < subject.SubjectData.Count(); i++)
                {
                    cSubjectData.cData data = subject.SubjectData[i];
                    
                    switch (data.Command)
                    {
                        case telvarenDefine.eSendType.ConnectFinished:
                            string str = data.Argument[0] as string;
                            // When a bundle finishes (argument [0] is its file name), the matching
                            // entry of the new manifest is copied over the saved manifest's entry
                            // and the whole manifest file is rewritten. After OnResourceDownload
                            // sets m_CurManifest to m_ConnectManifest, both fields refer to one
                            // object. Each finished file then just rewrites that manifest, still
                            // marked not downloaded.
                            if (this.m_ConnectManifest != null && this.m_CurManifest != null)
                            {
                                for (int j = 0; j < this.m_ConnectManifest.Data.Length; j++)
                                {
                                    if (this.m_ConnectManifest.Data[j].FileName.Equals(str))
                                    {
                                        for (int k = 0; k < this.m_CurManifest.Data.Length; k++)
                                        {
                                            if (this.m_CurManifest.Data[k].FileName.Equals(str))
                                            {
                                                this.m_CurManifest.Data[k] = this.m_ConnectManifest.Data[j];
                                                cSystem.IOMgr.Write<cDatabaseManager.cAssetBundleManifestInfo>(this.m_DownloadAssetBundleManifestPath, this.m_CurManifest, true);
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        return base.Notify(subject);
    }

    #endregion

    /// <summary>
    /// Resumes the state flow only when focus returns after the store page was opened from the
    /// update popup; other focus changes are ignored.
    /// </summary>
    private void OnApplicationFocus(bool is_focus)
    {
        if (is_focus && this.m_StoreFocus)
        {
            this.m_StoreFocus = false;
            TransitionFSM("TRANSITION");
        }
    }

    private void OnUpdateApplication()
    {
        // If no popup can be created, the method returns without showing anything and m_StoreFocus
        // stays false.
        cPopup popup = telvarenUtility.CreateDefaultPopup();
        if (!popup)
        {
            return;
        }

        popup.IsManualHeightChange = false;
        popup.PopType = cPopup.ePopType.ScaleFade;
        popup.SetEnable(cPopup.eAccessType.Caption | cPopup.eAccessType.Body | cPopup.eAccessType.Right, true);
        popup.SetEnable(cPopup.eAccessType.Left, false);
        popup.SetMessage(cPopup.eAccessType.Caption, cSystem.LocalizeMgr.Localize("popup_network_new_caption"));
        popup.SetMessage(cPopup.eAccessType.Body, cSystem.LocalizeMgr.Localize("popup_network_new_body_android"));
        popup.SetMessage(cPopup.eAccessType.Right, cSystem.LocalizeMgr.Localize("button_ok"));
        // The right button marks the store visit before opening the store URL, so
        // OnApplicationFocus can send TRANSITION when the player returns.
        popup.SetEventClickedClose(cPopup.eButtonType.Right, () =>
        {
            this.m_StoreFocus = true;
            Application.OpenURL(cSystem.DatabaseMgr.StoreURL);
        });

        popup.Open();
    }

    public void OnTransitionScene()
    {
        cSystem.SceneCtrl.LoadScene("Lobby", true);
    }

    public void OnPopupGameEnd()
    {
        // 終了処理
        TransitionFSM("SWITCH_3");
    }

    public void OnGoHikitugi()
    {
        //ユーザー名に規約同意のチェックで遷移
        TransitionFSM("SWITCH_2");
    }

    public void OnFinishGame()
    {
        Application.Quit();
    }

    public void OnWebViewOtoiawase()
    {
        if (this.webviewCtr != null)
        {
            // The top margin is 82 canvas units converted to pixels by the canvas scale. The
            // contact URL carries the saved user id and app version as query parameters.
            this.webviewCtr.Margins = new Rect(0f, (82f * cCanvasSystem.GetCanvasScale()), 0f, 0f);
            this.webviewCtr.Show(this.webviewCtr.GetWebViewURL("WEBVIEWPAGE_CONTACT") + "?userid=" + cSystem.PrefMgr.SaveData.UserID.ToString() + "&appver=" + cSystem.ApplicationVersion);
        }
        if(this.webViewTitleObj != null)
        {
            this.webViewTitleObj.SetActive(true);
        }
    }
    public void OnWebViewOsirase()
    {
        if(this.webviewCtr != null)
        {
            // Unlike the contact page, this top margin is a fixed 100 and is not multiplied by the
            // canvas scale.
            this.webviewCtr.Margins = new Rect(0f, 100f, 0f, 0f);
			this.webviewCtr.Show(this.webviewCtr.GetWebViewURL("WEBVIEWPAGE_INFO"));
        }
    }

    public void OnWebViewRiyoukiyaku()
    {
        // This method only opens the terms popup and positions the web view. The page itself is
        // shown by Update once the popup reports it has opened.
        if(this.kiyakuPopupObj != null)
        {
            this.kiyakuPopupObj.SetActive(true);
        }
        if (this.kiyakuPopupCtrl != null)
        {
            this.kiyakuPopupCtrl.OnPopupOpenOK("利用規約/コピーライト");
        }
        // ローディング完了時の処理で読みに行くObj表示する
        if (this.webviewCtr != null)
        {
            float marge_x = 0f;
            float marge_y = 40f;
            float copyright_w = 720f;
            float copyright_h = 340f;

            float x = Screen.width / 2f;
            float y = Screen.height / 2f;
            float minX = x + (marge_x + (-copyright_w / 2)) * cCanvasSystem.GetCanvasScale();
            float maxX = x + ((-marge_x) + (-copyright_w / 2)) * cCanvasSystem.GetCanvasScale();
            float minY = y + ((-marge_y) + (-copyright_h / 2)) * cCanvasSystem.GetCanvasScale();
            float maxY = y + ((marge_y) + (-copyright_h / 2)) * cCanvasSystem.GetCanvasScale();
            this.webviewCtr.Margins = new Rect(minX, minY, maxX, maxY);
        }
        if(this.webViewTitleObj != null)
        {
            this.webViewTitleObj.SetActive(false);
        }
    }

    public void OnCloseKiyakuPopup()
    {
        if (this.kiyakuPopupObj != null)
        {
            this.kiyakuPopupObj.SetActive(false);
        }
    }

    public void OnCloseWebView()
    {
        if (this.webviewCtr != null)
        {
            this.webviewCtr.Close();
        }
        
    }
    /// <summary>
    /// A checked agreement toggle sends SWITCH_1 and closes the web view. An unchecked toggle sends
    /// SWITCH_2 and leaves the web view open.
    /// </summary>
    public void OnCheckKiyaku()
    {
        if (toggleObj.isOn)
        {
            TransitionFSM("SWITCH_1");
            OnCloseWebView();
        }else
        {
            TransitionFSM("SWITCH_2");
        }
    }
    /// <summary>
    /// The error popup's close callback, OnKiyakuErrorClose, reopens the rule page, so the web view
    /// is closed here only while the error is shown.
    /// </summary>
    public void OnOpenKiyakuErrorPopup()
    {
        if (popupKiyakuError != null)
        {
            popupKiyakuError.OnPopupOpenOK("", OnKiyakuErrorClose);
        }
        OnCloseWebView();
    }
    public void OnKiyakuErrorClose()
    {
        // GOTO is sent before the rule page is shown again, using the same margin calculation as
        // OnWebViewRiyoukiyaku.
        TransitionFSM("GOTO");
        if (this.webviewCtr != null)
        {
            float marge_x = 0f;
            float marge_y = 40f;
            float copyright_w = 720f;
            float copyright_h = 340f;

            float x = Screen.width / 2f;
            float y = Screen.height / 2f;
            float minX = x + (marge_x + (-copyright_w / 2)) * cCanvasSystem.GetCanvasScale();
            float maxX = x + ((-marge_x) + (-copyright_w / 2)) * cCanvasSystem.GetCanvasScale();
            float minY = y + ((-marge_y) + (-copyright_h / 2)) * cCanvasSystem.GetCanvasScale();
            float maxY = y + ((marge_y) + (-copyright_h / 2)) * cCanvasSystem.GetCanvasScale();
            this.webviewCtr.Margins = new Rect(minX, minY, maxX, maxY);
            this.webviewCtr.Show(this.webviewCtr.GetWebViewURL("WEBVIEWPAGE_RULE"));
        }
    }

    public void OnKiyakuBack()
    {
        if (this.nextButtonObj != null)
        {
            this.nextButtonObj.SetActive(true);
        }
        // Returning to wait mode restarts the slow blink and lets OnTitleTouchScreen react to
        // touches again.
        this.gameMode = MODE_TITLE_WAIT;
    }
    
    public void LoginConnectStart()
    {
        cGlobalData.AddDebugStr ("LoginConnectStart　ログイン通信開始 cGlobalData.userId:" + cGlobalData.userId);
        // A saved user id of 0 means no account yet, so a new login is requested; otherwise the
        // saved account logs in. The reply comes back through Notify.
        if (cSystem.PrefMgr.SaveData.UserID == 0)
        {
            cGlobalData.AddDebugStr("cSystem.ServerMgr.Connect_NewLogin(this);");
            cSystem.ServerMgr.Connect_NewLogin(this);
        }
        else
        {
            cGlobalData.AddDebugStr("cSystem.ServerMgr.Connect_Login(this);");
            cSystem.ServerMgr.Connect_Login(this);
        }
    }

    /// <summary>
    /// Copies the login reply into global state and saved user data, then sends SWITCH_1. A missing
    /// reply or missing results are treated as a failed login, which sends SWITCH_2.
    /// </summary>
    public void LoginConnectSuccess()
    {
        cGlobalData.AddDebugStr ("LoginConnectSuccess 000");
        if(mReceiveLoginData != null)
        {
            if(mReceiveLoginData.results != null)
            {
                cGlobalData.AddDebugStr ("user_id:" + mReceiveLoginData.results.user_id);
                // The session id itself is kept out of the debug log; only whether one is present
                // is recorded, as "****" or empty.
                cGlobalData.AddDebugStr ("session_id:" + (string.IsNullOrEmpty(mReceiveLoginData.results.session_id) ? "" : "****"));
                cGlobalData.AddDebugStr ("tutorial_step:" + mReceiveLoginData.results.tutorial_step);
                cGlobalData.AddDebugStr ("LoginConnectSuccess 111");
                cGlobalData.userId		= mReceiveLoginData.results.user_id;
                cGlobalData.sessionId	= mReceiveLoginData.results.session_id;
                cGlobalData.tutorialId	= mReceiveLoginData.results.tutorial_step;
				cGlobalData.tutorialIdTusin	= cGlobalData.tutorialId;
                cGlobalData.AddDebugStr ("LoginConnectSuccess 222");
                // scheduleY counts from 1, so a reply with play_years 0 gives year 1. The rank
                // branch below depends on this value.
                cGlobalData.scheduleY = mReceiveLoginData.results.play_years + 1;
                cGlobalData.playerteamname = mReceiveLoginData.results.school_name;
                cSystem.PrefMgr.UserData.Sname = cGlobalData.playerteamname;
                cGlobalData.AddDebugStr ("LoginConnectSuccess 333");
                string rankstr = mReceiveLoginData.results.school_rank;
                cGlobalData.AddDebugStr ("LoginConnectSuccess 444");
                // Rank mapping: an empty rank, "新設" or "弱小" gives 0 in year 1 and 1 in later
                // years; "普通" gives 2, "強豪" 3 and "名門" 4. Any other string leaves the stored Rank
                // unchanged.
                if( string.IsNullOrEmpty (rankstr) || rankstr.Equals("新設") || rankstr.Equals("弱小"))
                {
                    if(cGlobalData.scheduleY == 1)
                    {
                        cSystem.PrefMgr.UserData.Rank = 0;
                    }else
                    {
                        cSystem.PrefMgr.UserData.Rank = 1;
                    }
                }else
                if( rankstr.Equals("弱小"))
                {
                    cSystem.PrefMgr.UserData.Rank = 1;
                }else
                if( rankstr.Equals("普通"))
                {
                    cSystem.PrefMgr.UserData.Rank = 2;
                }else
                if( rankstr.Equals("強豪"))
                {
                    cSystem.PrefMgr.UserData.Rank = 3;
                }else
                if( rankstr.Equals("名門"))
                {
                    cSystem.PrefMgr.UserData.Rank = 4;
                }
                cGlobalData.userComment = mReceiveLoginData.results.comment;
                cGlobalData.myManagerId = mReceiveLoginData.results.manager_id;
                cGlobalData.AddDebugStr ("LoginConnectSuccess 555");
                cSystem.PrefMgr.UserData.Level = mReceiveLoginData.results.lv;
                cSystem.PrefMgr.UserData.Exp   = mReceiveLoginData.results.exp;
                cSystem.PrefMgr.UserData.Money = mReceiveLoginData.results.money;
                cSystem.PrefMgr.UserData.Fp                 = mReceiveLoginData.results.fp;
                cSystem.PrefMgr.UserData.MaxKp              = mReceiveLoginData.results.kp.max_kp;
                cSystem.PrefMgr.UserData.Kp                 = mReceiveLoginData.results.kp.last_kp;
                cHeaderUi.KpTimeInit(mReceiveLoginData.results.kp.LastUpdateAt);
                cSystem.PrefMgr.UserData.Bp = mReceiveLoginData.results.bp;
                cHeaderUi.BpTimeInit(mReceiveLoginData.results.LastUpdateBp, mReceiveLoginData.results.bp);
                cSystem.PrefMgr.UserData.Daiya = mReceiveLoginData.results.diamond;
                cSystem.AdMgr.adType = mReceiveLoginData.results.ad_no;

                cGlobalData.AddDebugStr ("LoginConnectSuccess 666");
                // Profile fields are copied only when the reply carries a name. A prefecture id of
                // 0 or below is replaced by 1.
                if(mReceiveLoginData.results.name != null)
                {
                    cSystem.PrefMgr.UserData.Uname = mReceiveLoginData.results.name;
                    cGlobalData.schoolnameReverseUseFlg = mReceiveLoginData.results.schoolname_reverse;
                    cGlobalData.koukaId = mReceiveLoginData.results.kouka;
                    cGlobalData.prefectures = mReceiveLoginData.results.prefectures_id;
                    if(cGlobalData.prefectures <= 0)
                    {
                        cGlobalData.prefectures = 1;
                    }
                }
                //ログインボーナス
                if(mReceiveLoginData.results.bonus_groups != null && mReceiveLoginData.results.bonus_groups.Length > 0)
                {
                    cGlobalData.loginBonus.Clear();
                    for (int i = 0; i < mReceiveLoginData.results.bonus_groups.Length; ++i)
                    {
                        cGlobalData.loginBonus.Add(mReceiveLoginData.results.bonus_groups[i]);
                    }
                }
                cGlobalData.AddDebugStr ("LoginConnectSuccess 777");
                SetPlayerIdText("" + cGlobalData.userId);
                // User data is saved before SWITCH_1 is sent, so the next state sees persisted
                // login data. Item data is initialised only after the event has been sent.
                cGlobalData.SaveUserData(); //ログイン情報をセーブ
                TransitionFSM("SWITCH_1");
                cGlobalData.AddDebugStr ("LoginConnectSuccess 888");
                cGlobalData.itemData.Init ();
            }else
            {
                cGlobalData.AddDebugStr ("ログイン通信に失敗している　mReceiveLoginData.results == null");
                LoginConnectFailed();
            }
        }else
        {
            cGlobalData.AddDebugStr ("ログイン通信に失敗している　mReceiveLoginData == null");
            LoginConnectFailed();
        }
        cGlobalData.AddDebugStr ("LoginConnectSuccess 999");
    }

    public void LoginConnectFailed()
    {
        cGlobalData.AddDebugStr ("LoginConnectFailed ログイン通信失敗");
        TransitionFSM("SWITCH_2");
    }

    /// <summary>
    /// Shows the touch-blocking connection indicator on the current scene, then sends the profile.
    /// The manager id comes from m_MyManagerId and the school id from selectSchoolID.
    /// </summary>
    public void UserEditConnectStart()
    {
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG ();
        }
        cGlobalData.myManagerId = m_MyManagerId;
        cSystem.ServerMgr.Connect_UserEdit(this, cSystem.PrefMgr.UserData.Uname, selectSchoolID, cGlobalData.playerteamname, cGlobalData.userComment, cGlobalData.myManagerId, cGlobalData.prefectures, cGlobalData.schoolnameReverseUseFlg, cGlobalData.koukaId);
    }

    public void UserEditConnectSuccess()
    {
        TransitionFSM("SWITCH_1");
    }

    /// <summary>
    /// A failed edit sends the same SWITCH_1 as a successful one, so the flow continues either way.
    /// </summary>
    public void UserEditConnectFailed()
    {
        TransitionFSM("SWITCH_1");
    }

    public void UnitListConnectStart()
    {
        cSystem.ServerMgr.Connect_UnitList (this, cServerConnectManager.eGetPlayerManager.All, cServerConnectManager.eGetPlayerManagerGrade.All, false, true, cServerConnectManager.eGetPlayerManagerGrade.All);
    }

    /// <summary>
    /// Builds the player and manager tables from the reply and records the first manager's id. The
    /// order list request for team 1 is sent even when the reply held no results.
    /// </summary>
    public void UnitListConnectSuccess()
    {
        bool flg = false;
        if(mReceiveUnitListData != null)
        {
            if(mReceiveUnitListData.results != null)
            {
                cGlobalData.CreateSenshuManagerData(this.mReceiveUnitListData);
                if (cGlobalData.boxManagerDataTbl.Count > 0)
                {
                    if (cGlobalData.boxManagerDataTbl[0] != null)
                    {
                        this.m_MyManagerId = cGlobalData.boxManagerDataTbl[0].id;
                    }
                }
                flg = true;
            }
        }
        cSystem.ServerMgr.Connect_OrderList(this, 1);

    }

    public void UnitListConnectFailed()
    {
        TransitionFSM("SWITCH_1");
    }

    /// <summary>
    /// Merges the server's order into local team 0. It rebuilds the order when an entry no longer
    /// matches the roster or when too few players are placed. It then sends either the rebuilt
    /// order (OrderEntry) or, if nothing was rebuilt, a uniform fetch (UniformGet).
    /// </summary>
    public void OrderListConnenctSuccess()
    {
        bool flg = false;
        bool newOrderFlg = false;
        if(orderListData != null)
        {
            if(orderListData.results != null)
            {
                // Uniform numbers from the server are applied only to players found in the local
                // roster; unknown ids are skipped.
                for(int i = 0; i < orderListData.results.teammember.Length; i++)
                {
                    int uId = orderListData.results.teammember[i].id;
                    cCharactorData.Parameta getData = cGlobalData.teamdata[0].GetCheckID(uId);
                    if(getData != null)
                    {
                        getData.SetNumber(orderListData.results.teammember[i].number);
                    }
                }

                // Jsonデータから現在登録している野手を全部検索
                int entryCount = 0;
                // The server's order is copied slot by slot, and local slots beyond the server's
                // count are cleared. entryCount ends as the smaller of the two lengths.
                for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
                {
                    if (i < orderListData.results.order.Length)
                    {
                        cServerConnectManager.cOrderInfo data = orderListData.results.order[i];
                        
                        cGlobalData.teamdata[0].order[i].SetParameta(data.battingorder, data.charactorid, data.mainposition, true);
                        entryCount++;                                                                                             
                    }                                                                                                                 
                    else {                                                                                                            
                        cGlobalData.teamdata[0].order[i].SetParameta(0, 0, 0, false);                                                    
                    }                                                                                                                 
                }

                // パラメータの中に登録している野手のIDを検索                                      
                for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)                       
                {
                    if (cGlobalData.teamdata[0].order[i].charactorid > 0) {
                        cCharactorData.Parameta playerData = cGlobalData.teamdata[0].GetCheckID(cGlobalData.teamdata[0].order[i].charactorid);
                        if (playerData == null) {
                            // 一つでもヒットしなければ、イチからオーダー組み直し
                            newOrderFlg = true;
                            break;
                        }
                    }                                                                                 
                }
                
                // 初期のオーダーが登録されていない場合は組み直す
                if( entryCount < cGlobalData.teamdata[0].teammember.Count && entryCount < 18 ) {                                                              
                    newOrderFlg = true;
                }                                                                                   

                //新たにオーダー設定する場合はこちらに入る
                if( newOrderFlg == true )
                {
                    cGlobalData.teamdata[0].order = cGlobalData.teamdata[0].GetOrderRelySet();
                }
                // Numbers follow the order. Batting order 8 or lower takes the main position as
                // the number (order 3 at position 6 gives 6), and later slots take batting order +
                // 1 (order 12 gives 13).
                for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
                {
                    cCharactorData.Parameta checkData = cGlobalData.teamdata[0].GetCheckID(cGlobalData.teamdata[0].order[i].charactorid);
                    if (checkData != null)
                    {
                        if (cGlobalData.teamdata[0].order[i].battingorder <= 8)
                        {
                            checkData.SetNumber(cGlobalData.teamdata[0].order[i].mainposition);
                        }
                        else
                        {
                            checkData.SetNumber(cGlobalData.teamdata[0].order[i].battingorder + 1);
                        }
                        
                    }
                }

                flg = true;
            }
        }
        // The next request is sent whether or not the reply held results. Without results
        // newOrderFlg stays false, so UniformGet is chosen.
        flg = true;
        if (flg)
        {
            if (newOrderFlg)
            {
                TeamDataEntryConnectStart();
            }
            else
            {
                cSystem.ServerMgr.Connect_UniformGet(this);
            }
        }
    }

    /// <summary>
    /// Sends the rebuilt team 0 order for team 1. Slots with character id 0 are skipped, and each
    /// number follows the same rule as OrderListConnenctSuccess.
    /// </summary>
    public void TeamDataEntryConnectStart()
    {
        List<cServerConnectManager.cSendOrderEntry.cOrderInfo> orderData = new List<cServerConnectManager.cSendOrderEntry.cOrderInfo>();

        //オーダーを作り直したので登録する
        for(int i = 0 ; i < cGlobalData.teamdata[0].order.Length; i++)
        {
            if(cGlobalData.teamdata[0].order[i].charactorid != 0)
            {
                int cId = cGlobalData.teamdata[0].order[i].charactorid;
                int batNum = cGlobalData.teamdata[0].order[i].battingorder;
                int mainNum = cGlobalData.teamdata[0].order[i].mainposition;
                int newNumber = 0;
                if(batNum <= 8)
                {
                    newNumber = mainNum;
                }else{
                    newNumber = batNum + 1;
                }
                orderData.Add(new cServerConnectManager.cSendOrderEntry.cOrderInfo(cGlobalData.teamdata[0].order[i].charactorid, 
                                                                                   cGlobalData.teamdata[0].order[i].battingorder, 
                                                                                   (cCharactorData.ePOSITION)cGlobalData.teamdata[0].order[i].mainposition, 
                                                                                   newNumber));
            }
        }
        cSystem.ServerMgr.Connect_OrderEntry(this, 1, orderData.ToArray());
    }
    
    public void OrderEntryConnectSuccess()
    {
        // Once the rebuilt order is saved on the server, the flow joins the normal path by
        // fetching the uniform.
        cSystem.ServerMgr.Connect_UniformGet(this);
    }

    /// <summary>
    /// Copies the uniform reply into cGlobalData.userUniform, creating it if needed. It then sends
    /// SWITCH_1, unless a school name change requires a UniformEdit request first.
    /// </summary>
    public void UniformGetConnectSuccess()
    {
        bool isEdit = true;
        if(uniformData != null)
        {
            if(uniformData.results != null)
            {
                if(uniformData.results != null)
                {
                    cServerConnectManager.cReceiveUniformEdit.cResultInfo result = uniformData.results;
                    if (cGlobalData.userUniform == null)
                    {
                        cGlobalData.userUniform = new cUniformEdit.EditStatus();
                    }
                    // Exactly 12 colour entries are read, so colordata must hold at least 12
                    // items. A null entry becomes the string "000000" before conversion to a
                    // colour.
                    for (int j = 0; j < 12; ++j)
                    {
                        if(result.colordata[j] != null)
                        {
                            cGlobalData.userUniform.colorData[j] = telvarenUtility.StringToRGB(result.colordata[j]);
                        }else
                        {
                            cGlobalData.userUniform.colorData[j] = telvarenUtility.StringToRGB("000000");
                        }
                    }

                    // Null logos are stored as empty strings so later code always gets a string.
                    if (result.headlogo != null)
                    {
                        cGlobalData.userUniform.headLogo = result.headlogo;
                    }
                    else
                    {
                        cGlobalData.userUniform.headLogo = "";
                    }
                    if (result.chestlogo != null)
                    {
                        cGlobalData.userUniform.chestLogo = result.chestlogo;
                    }
                    else
                    {
                        cGlobalData.userUniform.chestLogo = "";
                    }

                    cGlobalData.userUniform.uniformLineType = result.uniformlinetype;
                    cGlobalData.userUniform.pantsLineType = result.pantslinetype;

                    //学校名の変更が行えた場合
                    if(IsSchoolNameChanged == true)
                    {
                        cGlobalData.userUniform.chestLogo = cGlobalData.playerteamname;
                        cSystem.ServerMgr.Connect_UniformEdit(this, result.colordata, cGlobalData.userUniform.headLogo, cGlobalData.userUniform.chestLogo, result.uniformlinetype, result.pantslinetype, result.head_font, result.uniform_font, result.uniform_direction);
                        isEdit = false;
                    }
                }
            }
        }
        if (isEdit)
        {
            TransitionFSM("SWITCH_1");
        }
    }

    public void UniformEditConnectSuccess()
    {
        TransitionFSM("SWITCH_1");
    }

    private IEnumerator TusinOk()
    {
        // Waits two seconds of scaled game time before advancing the state.
        yield return new WaitForSeconds(2.0f);
        TransitionFSM("SWITCH_1");
    }

    /// <summary>
    /// Enters wait mode: the slow blink starts, the title UI and next button are shown, title BGM
    /// starts and GOTO is sent.
    /// </summary>
    public void OnTitleWaitMode()
    {
        gameMode = MODE_TITLE_WAIT;
        normalObject.SafeSetActivate(true);
        nextButtonObj.SafeSetActivate(true);
        OnPlayBGM();
        TransitionFSM("GOTO");
    }
    
	public void OnTitleTouchScreen()
    {
        // The state machine's integer "IsEditor" selects the path below. A value of 1 also loads
        // the Lobby scene right after SWITCH_5.
        int checkData = GetIntFSM("IsEditor");
        Debug.Log("checkData:" + checkData + " gameMode:" + gameMode);
        // Touches count only in wait mode, so repeated touches after the first are ignored until
        // OnKiyakuBack restores wait mode.
        if (this.gameMode == this.MODE_TITLE_WAIT)
        {
            float startX = cSystem.TouchMgr.getTouchStartX();	//	タッチ開始時のx座標を取得
            float startY = cSystem.TouchMgr.getTouchStartY();	//	タッチ開始時のy座標を取得
            float nowX = cSystem.TouchMgr.getTouchX();			//	指が今あるx座標を取得
            float nowY = cSystem.TouchMgr.getTouchY();			//	指が今あるy座標を取得
            float moveX = startX - nowX;
            float moveY = startY - nowY;
            Debug.Log("touchpos  nowX" + nowX);

            // Switches to the fast blink and restarts its cycle from full alpha.
            gameMode = MODE_TITLE_GAMECALL;
            tenmetuCounter = 0;
            if (checkData == 1)
            {
                TransitionFSM("SWITCH_5");
                cSystem.SceneCtrl.LoadScene("Lobby", true);
            }else
            {
                TransitionFSM("SWITCH_5");
            }

            if (nextButtonObj != null) { nextButtonObj.SetActive(false); }
        }
    }

    public void OnKiyakuCheck()
    {
        // With the toggle on, TRANSITION is sent first. The typed name, or a fixed default when
        // the field is empty, is then shown on both name popups. With the toggle off, ERROR is
        // sent.
        if (toggleObj.isOn)
        {
            TransitionFSM("TRANSITION");
            if (nyuryokuUserNameText != null)
            {
                userNameStr = nyuryokuUserNameText.text;
            }
            // If the input field is not assigned, userNameStr keeps its earlier value, which
            // starts as null and is then not replaced by the default.
            if (userNameStr == "")
            {
                userNameStr = "ヒデオ";
            }
            if (popupUserNameText != null)
            {
                popupUserNameText.text = "ユーザー名：" + userNameStr;
            }
            if (kanryoUserPopupNameText != null)
            {
                kanryoUserPopupNameText.text = "ユーザー名：" + userNameStr;
            }
        }else
        {
            TransitionFSM("ERROR");
        }
    }

    public void OnAssetBundleDownload()
    {
        // Only sets the flag; Update sends TRANSITION once the base URL is known.
        this.m_AssetBundleManifestDownload = true;
        DebugLog("OnAssetBundleDownload :: " + this.m_AssetBundleManifestDownload);
    }

    public void OnCheckFirstSchoolNameSet()
    {

        // A save with no team created and tutorial step 0 counts as a first launch and sends GOTO;
        // every other case sends TRANSITION.
        if (cSystem.PrefMgr.SaveData.IsTeamCreate == false && cGlobalData.tutorialId == 0)
        {
            TransitionFSM("GOTO");
        }
        else
        {
            TransitionFSM("TRANSITION");
        }
    }

    public void OnDataSave()
    {
        // The team and user data are saved before IsTeamCreate is set and preferences are
        // persisted, so the flag is written after the data it describes.
        cGlobalData.teamcreateflg = true;
        cGlobalData.SaveMyTeamData();
        cGlobalData.SaveUserData();

        cSystem.PrefMgr.SaveData.IsTeamCreate = true;
        cSystem.PrefMgr.Save ();
    }

    public void OnTitleCollPlay ()
    {
        cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main);
        cSystem.AudioMgr.ActiveListener(true);
        // The voice is played by the AudioSource's object name, so that name must match an entry
        // known to the audio manager.
        cSystem.AudioMgr.Play(this.m_VoiceTitile.name, cAudioManager.eSoundType.Voice, 0f, null);
    }
    
    public void GotoNextScene()
    {
        // Before the tutorial finishes, the experience cap is taken from the constant master, so
        // master data must already be loaded.
        if (cGlobalData.tutorialId < cGlobalData.TUTORIAL_FINISH)
        {
            cSystem.PrefMgr.UserData.MaxExp = cSystem.DatabaseMgr.GetConstValue().school_level_require_exp_a;
        }

        // During the tutorial range, a missing or empty team 0 sends SWITCH_1. Otherwise the step
        // decides between Main and Lobby.
        if( cGlobalData.tutorialId >= cGlobalData.TUTORIAL_PROLOOG &&
            cGlobalData.tutorialId < cGlobalData.TUTORIAL_SHIAI_VS_END )
        {
            if (cGlobalData.teamdata[0] == null || cGlobalData.teamdata[0].teammember.Count == 0)
            {
                TransitionFSM("SWITCH_1");
            }
            else if (cGlobalData.tutorialId >= cGlobalData.TUTORIAL_ORDER)
            {
                cSystem.SceneCtrl.LoadScene("Main", true);
            }
            else
            {
                cSystem.SceneCtrl.LoadScene("Lobby", true);
            }
        }
        else if (m_GamePlay != telvarenDefine.eSaveStatus.NONE)
        {
            // The stored type is shifted down by one before matching, so a value one above Koshien
            // selects Koshien (0) and one above BigLeague selects 1. Any other value leaves
            // nowplayGameType unchanged.
            switch ((telvarenDefine.eGamePlayType)(m_GamePlayType - 1))
            {
                case telvarenDefine.eGamePlayType.Koshien:
                    cGlobalData.nowplayGameType = 0;
                    break;
                case telvarenDefine.eGamePlayType.BigLeague:
                    cGlobalData.nowplayGameType = 1;
                    break;
            }
            cSystem.SceneCtrl.LoadScene("Main", true);
        }
        else
        {
            cSystem.SceneCtrl.LoadScene("Lobby", true);
        }
    }

    public void OnGoto()
    {
        TransitionFSM("GOTO");
    }


    public void OnTransition(string trans)
    {
        TransitionFSM(trans);
    }
    
    public void OnPlayBGM()
    {
        cSystem.AudioMgr.ChangeSnapshot(cAudioManager.eSnapshot.Main);
        if (this.m_AudioBGM != null)
        {
            // The source is registered under its object name before playback, and the callback
            // stores the id the audio manager assigns.
            cSystem.AudioMgr.RegisterValue(this.m_AudioBGM.name, this.m_AudioBGM);
            cSystem.AudioMgr.PlayBGM(this.m_AudioBGM.name, (UnityAction<int>)( (int id) => { this.m_BgmID = id; }));
        }
    }

    public void OnDeleteSaveData()
    {
        cGlobalData.MyDataDelete();
        // Quits right after deleting, so no code runs with the deleted data in memory.
        Application.Quit();
    }
    public void ReceiptCheck()
    {
        // With receipt data present, it is loaded first and the stone decision runs afterwards,
        // with TRANSITION sent from its callback. Without receipt data TRANSITION is sent at once.
        if (cSystem.PrefMgr.ReceiptData != null)
        {
            cSystem.PrefMgr.ReceiptData.Load(() =>
            {
                cSystem.PrefMgr.Connect_StoneDecide((int[] daiya) => { TransitionFSM("TRANSITION"); });
            });
        }else
        {
            TransitionFSM("TRANSITION");
        }
    }

    public void AndroidAudioLoad()
    {
        // The Android sound load starts with a null callback, and TRANSITION is sent immediately
        // without waiting for it.
        cSystem.AudioMgr.LoadSoundAndroid(null);
        TransitionFSM("TRANSITION");
    }

    public void OnLoadGameCheck()
    {
        cSystem.ServerMgr.Connect_GameLoad(this);
    }
    
    public void OnNavigationDrawer(bool active)
    {
    }

    #region (Coroutine method) Load Methods

    private IEnumerator Action_WaitSplash(UnityAction on_finish_callback)
    {
        // Polls once per frame until Unity reports the splash screen is no longer showing, then
        // calls the callback once.
        while (true)
        {
            if (!Application.isShowingSplashScreen) {
                break;
            }

            yield return null;
        }

        if (on_finish_callback != null)
        {
            on_finish_callback();
        }
    }

    private void OnChangeVersion()
    {
        TransitionFSM("TRANSITION");
    }

    /// <summary>
    /// Resets the progress display, waits until the save data has loaded, then picks a new login or
    /// a normal login exactly as LoginConnectStart does.
    /// </summary>
    private IEnumerator OnLogin()
    {
        this.ReflectionLoadingProgress(0, 0f);
        while (!cSystem.PrefMgr.IsLoadedSaveData)
        {
            yield return null;
        }

        if (cSystem.PrefMgr.SaveData.UserID == 0)
        {
            cSystem.ServerMgr.Connect_NewLogin(this);
        }
        else
        {
            cSystem.ServerMgr.Connect_Login(this);
        }
    }

    private IEnumerator OnMasterLoad()
    {
        // The count runs over twice the number of master types, so with 9 types the footer reads
        // "/18" and the loop below shows 9 to 18.
        int loadCount = Enum.GetNames(typeof(cDatabaseManager.eMasterList)).Length;
        if (this.m_LoadingNumber)
        {
            this.m_LoadingNumber.__Footer = "/" + (loadCount * 2);
        }

        // All nine loads start before any waiting, so they run side by side. Each one's flag is
        // registered synchronously, so the wait loop cannot see an empty table.
        this.LoadMasterData_Sub<cServerConnectManager.cReceiveMasterMachineList>(cDatabaseManager.eMasterList.Machine, cSystem.DatabaseMgr.InitMachine);
        this.LoadMasterData_Sub<cServerConnectManager.cReceiveMissionList>(cDatabaseManager.eMasterList.Mission, cSystem.DatabaseMgr.InitMission);
        this.LoadMasterData_Sub<cServerConnectManager.cReceiveHelpList>(cDatabaseManager.eMasterList.Help, cSystem.DatabaseMgr.InitHelp);
        this.LoadMasterData_Sub<cServerConnectManager.cReceiveMasterItemList>(cDatabaseManager.eMasterList.Item, cSystem.DatabaseMgr.InitItems);
        this.LoadMasterData_Sub<cServerConnectManager.cReceiveMasterSkillList>(cDatabaseManager.eMasterList.Skill, cSystem.DatabaseMgr.InitSkills);
        this.LoadMasterData_Sub<cServerConnectManager.cReceiveMasterFinisherList>(cDatabaseManager.eMasterList.Finisher, cSystem.DatabaseMgr.InitFinishers);
        this.LoadMasterData_Sub<cServerConnectManager.cReceiveMasterConstList>(cDatabaseManager.eMasterList.Const, cSystem.DatabaseMgr.InitConstValues);
        this.LoadMasterData_Sub<cServerConnectManager.cReceiveMasterLevelMapList>(cDatabaseManager.eMasterList.Levelmap, cSystem.DatabaseMgr.InitLevelmaps);
        this.LoadMasterData_Sub<cServerConnectManager.cReceiveMasterRarityList>(cDatabaseManager.eMasterList.Rarity, cSystem.DatabaseMgr.InitRaritys);

        // ロード完了待ち
        while (true)
        {
            // Ends when no master is still pending. Each frame the count shown is 2n - len, and
            // the bar is (1 - len/n + InitProgress/n) × LoadProgressUsage + DownloadProgressUsage.
            // For example, n = 9, len = 3, InitProgress 0.5 and the default split give 0.722 × 0.2
            // + 0.8 ≈ 0.944.
            int len = this.m_LoadMasterData.Values.Where(elem => !elem).Count();
            if(len == 0)
            {
                break;
            }

            this.ReflectionLoadingProgress(loadCount + loadCount - len
                                           , (1f - (float)len / loadCount + 1f / loadCount * cSystem.DatabaseMgr.InitProgress) * this.LoadProgressUsage + this.DownloadProgressUsage);
            yield return null;
        }

        this.ReflectionLoadingProgress(loadCount * 2, 1f);
        yield return null;
        // Clears any reply left in m_ConnectInfo before the next state begins.
        this.m_ConnectInfo.Reset();
        Debug.Log("[INFO] マスターが全て読み込めました。");
        TransitionFSM("TRANSITION");
    }

    /// <summary>
    /// Loops until the storage check reports enough room for need_space_byte. cPopup converts to
    /// bool in OnUpdateApplication, so it is a Unity object; once the popup object is destroyed,
    /// popup == null holds again and the space is checked anew.
    /// </summary>
    private IEnumerator Action_CheckFreeSpace(long need_space_byte)
    {
        cPopup popup = null;
        while (true)
        {
            if (popup == null)
            {
                if (!cStorageCheck.IsOverflowSpace(telvarenDefine.eSizeUnitType.Byte, need_space_byte))
                {
                    break;
                }

                popup = telvarenUtility.CreateDefaultPopup();
                popup.SetMessage(cPopup.eAccessType.Caption, "エラー");
                popup.SetMessage(cPopup.eAccessType.Body, "空き容量が不足しています。\n十分な容量を確保してから再度お試しください。");
                popup.SetMessage(cPopup.eAccessType.Right, "OK");
                popup.Open();
            }

            yield return null;
        }
    }

    private IEnumerator OnResourceDownload()
    {
        // Waits until the saved asset bundle data has loaded, then asks the server for the
        // resource manifest.
        while (!cSystem.PrefMgr.AssetBundleData.IsLoadedAssetBundleData)
        {
            yield return null;
        }

        cSystem.ServerMgr.Connect_GlobalResourcesList(this);

        // The manifest reply reaches m_ConnectInfo through Notify's default branch; any other Data
        // type keeps the loop waiting.
        while (this.m_ConnectInfo == null || this.m_ConnectInfo.Data == null || !(this.m_ConnectInfo.Data is cDatabaseManager.cAssetBundleManifestInfo))
        {
            yield return null;
        }

        string cache_dir         = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache);
        // The local manifest path is the cache directory plus the API string of
        // GlobalResourcesList, and the database manager is told the same path.
        this.m_DownloadAssetBundleManifestPath = cache_dir + cSystem.ServerMgr.GetAPI(cServerConnectManager.eConnectType.GlobalResourcesList);
        cSystem.DatabaseMgr.AssetBundleManifestPath = this.m_DownloadAssetBundleManifestPath;

        this.m_ConnectManifest = this.m_ConnectInfo.Data as cDatabaseManager.cAssetBundleManifestInfo;
        if(this.m_ConnectManifest != null)
        {
            Debug.Log("[INFO] Manifestバージョン : " + this.m_ConnectManifest.Version);
        }
        // Data is cleared so the received manifest is not mistaken for a new reply later.
        this.m_ConnectInfo.Data = null;

        int total_download_count               = 0;
        // If an earlier run was cut off, this file still holds its bundle count, which feeds the
        // counter and progress rate below.
        string assetbundleondownloading_filepath = cache_dir + "_stabmbdi.tmp";
        if (File.Exists(assetbundleondownloading_filepath))
        {
            cDownloadedAssetBundleInfo download_info = cSystem.IOMgr.Read<cDownloadedAssetBundleInfo>(assetbundleondownloading_filepath, true);
            if (download_info != null)
            {
                total_download_count = download_info.TotalDownloadCount;
            }
        }

        List<tagAssetBundleDownloadInfo> download_list = new List<tagAssetBundleDownloadInfo>();
        long total = 0L;
        int download_total_count = 0;
        Dictionary<string, telvarenDefine.cFileSizeInfo_Float> file_info = new Dictionary<string, telvarenDefine.cFileSizeInfo_Float>();
        // Full download list: every DownloadList name that has an entry in the manifest Data, with
        // backslashes normalised to slashes before comparing. Each file's full size is added to
        // total.
        Action action_download_or_checkFreeSpace = delegate
        {
            if (this.m_ConnectManifest == null || this.m_ConnectManifest.DownloadList == null)
            {
                return;
            }

            cSystem.DatabaseMgr.SetAssetBundleInfo(this.m_ConnectManifest);

            string[] abNameArray = this.m_ConnectManifest.DownloadList;
            for (int i = 0; i < abNameArray.Length; i++)
            {
                string abName = abNameArray[i];

                cDatabaseManager.cAssetBundleDataInfo abd_info = this.m_ConnectManifest.Data.FirstOrDefault(elem => elem.FileName.Replace("\\", "/").Equals(abName));
                if (abd_info == null)
                {
                    continue;
                }

                cAssetBundleManager.cRequestConfig download_config = new cAssetBundleManager.cRequestConfig(abd_info);
                download_config.Overwrite = true;
                telvarenDefine.cFileSizeInfo_Float f = new telvarenDefine.cFileSizeInfo_Float((ulong)abd_info.FileSize);

                if (file_info.ContainsKey(abName))
                {
                    file_info[abName] = f;
                }
                else
                {
                    file_info.Add(abName, f);
                }

                total += abd_info.FileSize;

                download_list.Add(new tagAssetBundleDownloadInfo()
                {
                    AssetBundleName = abName,
                    DownloadConfig  = download_config,
                });
            }
        };

        // With no saved manifest, or one that cannot be read, every bundle is fetched. Otherwise
        // only changed bundles are considered.
        if (!File.Exists(this.m_DownloadAssetBundleManifestPath))
        {
            action_download_or_checkFreeSpace();
        }
        else
        {
            this.m_CurManifest = cSystem.IOMgr.Read<cDatabaseManager.cAssetBundleManifestInfo>(this.m_DownloadAssetBundleManifestPath, true);
            if (this.m_CurManifest == null)
            {
                action_download_or_checkFreeSpace();
            }
            else
            {
                cSystem.DatabaseMgr.SetAssetBundleInfo(this.m_CurManifest);
                // The diff runs only when the versions differ or the earlier download did not
                // finish. If neither holds, the list stays empty and nothing is requested.
                if ((this.m_ConnectManifest != null && this.m_CurManifest.Version != this.m_ConnectManifest.Version) || !this.m_CurManifest.IsDownloaded)
                {
                    if (this.m_ConnectManifest.DownloadList != null)
                    {
                        string[] abNameArray = this.m_ConnectManifest.DownloadList;
                        for (int i = 0; i < abNameArray.Length; i++)
                        {
                            string abName = abNameArray[i];

                            Func<cDatabaseManager.cAssetBundleDataInfo[], cDatabaseManager.cAssetBundleDataInfo> get_assetBundleData_FromArray = delegate(cDatabaseManager.cAssetBundleDataInfo[] abd_array)
                            {
                                if (abd_array == null)
                                {
                                    return null;
                                }

                                foreach (cDatabaseManager.cAssetBundleDataInfo elem in abd_array)
                                {
                                    if (!elem.FileName.Replace("\\", "/").Equals(abName))
                                    {
                                        continue;
                                    }
                                    return elem;
                                }

                                return null;
                            };

                            long filesize = 0L;
                            cDatabaseManager.cAssetBundleDataInfo abd_info = get_assetBundleData_FromArray(this.m_ConnectManifest.Data);
                            if (abd_info == null)
                            {
                                continue;
                            }
                            
                            // Size estimate: a cached file with the same CRC is skipped. A cached
                            // file with a different CRC adds the size difference, which is
                            // negative if the file shrank (new 3 MB, old 5 MB gives -2 MB). A file
                            // that is new or not cached adds its full size.
                            if (File.Exists(cache_dir + abName))
                            {
                                cDatabaseManager.cAssetBundleDataInfo cur_ab_info = get_assetBundleData_FromArray(this.m_CurManifest.Data);
                                if (cur_ab_info != null)
                                {
                                    if (cur_ab_info.CRC == abd_info.CRC)
                                    {
                                        continue;
                                    }

                                    filesize = abd_info.FileSize - cur_ab_info.FileSize;
                                }
                                else
                                {
                                    filesize = abd_info.FileSize;
                                }
                            }
                            else
                            {
                                filesize = abd_info.FileSize;
                            }

                            // Entries without a checksum are skipped after their size is worked
                            // out but before it is added to total.
                            if (String.IsNullOrEmpty(abd_info.CheckSumValue))
                            {
                                continue;
                            }

                            total += filesize;

                            // The request config is built from a fresh info object that carries
                            // only the checksum value, with a default hash, zero sizes and an
                            // empty name.
                            cAssetBundleManager.cRequestConfig download_config = new cAssetBundleManager.cRequestConfig(new cDatabaseManager.cAssetBundleDataInfo(default(Hash128), 0, String.Empty, abd_info.CheckSumValue, 0, false));
                            download_config.Overwrite = true;
                            telvarenDefine.cFileSizeInfo_Float f = new telvarenDefine.cFileSizeInfo_Float((ulong)abd_info.FileSize);

                            if (file_info.ContainsKey(abName))
                            {
                                file_info[abName] = f;
                            }
                            else
                            {
                                file_info.Add(abName, f);
                            }

                            download_list.Add(new tagAssetBundleDownloadInfo()
                            {
                                AssetBundleName = abName,
                                DownloadConfig  = download_config,
                            });
                        }
                    }
                }
            }
        }

        // Blocks until free space covers total bytes, so no request is sent while storage is
        // short.
        yield return this.Action_CheckFreeSpace(total);

        // The new manifest is saved with IsDownloaded false before any request. If the run is cut
        // off, the next run sees an unfinished download and takes the diff path.
        this.m_CurManifest = this.m_ConnectManifest;
        if (this.m_ConnectManifest != null)
        {
            this.m_ConnectManifest.IsDownloaded = false;
            cSystem.IOMgr.Write<cDatabaseManager.cAssetBundleManifestInfo>(this.m_DownloadAssetBundleManifestPath, this.m_ConnectManifest, true);
            // The temporary count is written when none was recorded or when the recorded count
            // differs from this manifest's list length.
            if (total_download_count == 0 || total_download_count != this.m_ConnectManifest.DownloadList.Length)
            {
                cSystem.IOMgr.Write<cDownloadedAssetBundleInfo>(assetbundleondownloading_filepath, new cDownloadedAssetBundleInfo()
                {
                    TotalDownloadCount = this.m_ConnectManifest.DownloadList.Length
                }, true);
            }
        }

        if (download_list != null)
        {
            download_total_count = download_list.Count;
            if (download_list.Count > 0)
            {
                if (cSystem.AssetBundleMgr)
                {
                    foreach (tagAssetBundleDownloadInfo elem in download_list)
                    {
                        cSystem.AssetBundleMgr.RequestDownload(this, elem.AssetBundleName, elem.DownloadConfig);
                    }
                }
            }
        }

        // The counter footer uses the interrupted run's bundle count when one was recorded,
        // otherwise this run's list size.
        int prev_count    = total_download_count == 0 ? download_total_count : total_download_count;
        bool is_enable_size = false;
        if (download_total_count != 0)
        {
            // The outer loop runs until the asset bundle manager has no requests left. The inner
            // loop updates the display while the connection manager is busy.
            while (cSystem.AssetBundleMgr.RequestCount != 0)
            {
                while (cSystem.ConnectMgr.RequestCount != 0)
                {
                    int  show_count = cSystem.ConnectMgr.RequestCount;
                    float cp = 0f;
                    String file = cSystem.ConnectMgr.GetCurrentConnectInfo();
                    if (file_info.ContainsKey(file))
                    {
                        // For a file in the list, rate is the share finished by an earlier run.
                        // With 10 recorded, 4 requested and 3 still queued, rate = 0.6, the bar
                        // shows 0.6 + 0.4 × (1 - 3/4) = 0.7 and the count shows 4 - 3 + 6 = 7.
                        float rate = total_download_count == 0 ? 0 : (float)(total_download_count - download_total_count) / (float)total_download_count;
                        this.ReflectionLoadingProgress(download_total_count - show_count + (total_download_count == 0 ? 0 : (total_download_count - download_total_count)), rate + (1f - rate) * (1f - ((float)show_count / (float)download_total_count)));
                        if (this.m_LoadingSizeNumber)
                        {
                            if (!is_enable_size)
                            {
                                this.m_LoadingSizeNumber.SafeSetActivate(true);
                            }

                            // The downloaded amount is estimated as the file size (its Near value)
                            // times the current request progress and shown next to the file's
                            // size.
                            cp = file_info[file].Near * cSystem.ConnectMgr.CurrentProgress;
                            this.m_LoadingSizeNumber.SetMessage("(" + (cp).ToString("0.00") + "/" + file_info[file].ToString("0.00 ", true) + ")");
                        }
                        if (!is_enable_size && this.m_LoadingNumber)
                        {
                            this.m_LoadingNumber.__Footer = "/" + prev_count;
                        }

                        is_enable_size = true;
                    }

                    yield return null;
                }

                if (this.m_ConnectManifest != null && this.m_ConnectManifest.DownloadList != null && is_enable_size)
                {
                    this.ReflectionLoadingProgress(Mathf.Min(this.m_ConnectManifest.DownloadList.Length, prev_count), 1f);
                }

                yield return null;
            }
        }

        if (this.m_ConnectManifest != null)
        {
            // The manifest is marked downloaded and saved, then the temporary count file is
            // deleted, so the next start sees a finished download.
            this.m_ConnectManifest.IsDownloaded = true;
            cSystem.IOMgr.Write<cDatabaseManager.cAssetBundleManifestInfo>(this.m_DownloadAssetBundleManifestPath, this.m_ConnectManifest, true);
        }

        if (File.Exists(assetbundleondownloading_filepath))
        {
            File.Delete(assetbundleondownloading_filepath);
        }
        
        cSystem.DatabaseMgr.AssetBundleManifestPath = this.m_DownloadAssetBundleManifestPath;
        cSystem.DatabaseMgr.SetAssetBundleInfo(this.m_ConnectManifest);
        Debug.Log("[INFO] リソースデータが全て揃いました。");
        this.m_ConnectInfo.Reset();
        if (this.m_ConnectManifest != null && this.m_ConnectManifest.DownloadList != null && download_total_count > 0)
        {
            this.ReflectionLoadingProgress(Mathf.Min(this.m_ConnectManifest.DownloadList.Length, prev_count), 1f);
        }

        // IsFinishedInit is saved first; TRANSITION is sent from the save callback, and the
        // download UI is hidden afterwards.
        cSystem.PrefMgr.SaveData.IsFinishedInit = true;
        cSystem.PrefMgr.Save(() =>
        {
            this.TransitionFSM("TRANSITION");

            download_list = null;
            file_info = null;

            this.downloadObject.SafeSetActivate(false);
        });
    }

    #endregion

    #endregion
}
