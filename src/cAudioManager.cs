/*
 * Loads, registers, plays and releases Unity AudioSource prefabs, handing out integer play IDs
 * that later calls use to stop, pause, pitch or adjust a playing sound. Play(string) sends sounds
 * found by cSeLoad.GetSeId to the Android sound-pool plugin; other sounds are loaded by
 * ResourceLoad, cloned under this object by RegisterValue and kept in mInfos with a reference
 * count that GetValue raises and Release lowers. Each Play(AudioSource) stores the source in
 * m_PlaySoundList under a new ID, and the CheckRelease coroutine polls that list, releasing each
 * stopped entry and firing the play-finish event with its ID. BGM alternates between a Main and a
 * Sub slot so that Update can crossfade between them. Channel volumes go to the AudioMixer as
 * decibel parameters, and the Android setting is loaded through the asset bundle manager and
 * arrives in Notify.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Assertions;
using UnityEngine.Events;
using CielaSpike;
using static PrefabPath;
using Library.Common;

//================================================================================
/**
 * オーディオマネージャ
 * <!-- cAudioManager -->
 */
//================================================================================
[AddComponentMenu("Scripts/Manager/AudioManager")]
public class cAudioManager : Library.DesignPattern.cSingleton<cAudioManager>
{
    //--------------------------------------------------------------------
    /** @name 定数
        定数
    */
    //@{
    public const int ID_NONE = -1;
    /// <summary>
    /// Resources path of the mixer that Awake loads; if that load gives null, ChangeSnapshot
    /// returns without doing anything.
    /// </summary>
    private const string AUDIO_MIXER_PATH = "Audio/Master";
    /// <summary>
    /// ResourceLoad adds this prefix when a path lacks it, and Play(string) strips it again before
    /// the Android sound-id lookup.
    /// </summary>
    private const string AUDIO_FILE_DIR = "Sound/Prefab/"; // Resourcesフォルダは記述不可
    //@}


    //--------------------------------------------------------------------
    /** @name データ構造体
        データ構造体
    */
    //@{
    #region クラス

    // オーディオデータ
    public class sSoundInfo
    {
        public AudioSource Object = null;                                 ///< オーディオデータ
        /// <summary>
        /// GetValue raises this count and Release lowers it; the clone is destroyed only once it
        /// drops to zero or below, or when a release is forced.
        /// </summary>
        public int Count = 0;                                           ///< 参照カウンタ
    }

    // バックグラウンドミュージックグループ
    public enum eBgmGroup
    {
        /// <summary>
        /// The label is also the name of the mixer group that PlayBGM looks up to route each slot's
        /// source.
        /// </summary>
        [LabeledEnum("MainMusic")] Main, //!< メインバックグラウンドミュージック
        [LabeledEnum("SubMusic")] Sub, //!< サブバックグラウンドミュージック
    }

    // サウンドの種類
    public enum eSoundType
    {
        /// <summary>
        /// Each label names an exposed mixer parameter used by SetVolume and ResetVolume;
        /// ResetVolume casts 0..count-1 back to this enum, so the values must stay consecutive from
        /// zero.
        /// </summary>
        [LabeledEnum("Master")] Master, ///< マスター
        [LabeledEnum("BGM")] BGM, ///< BGM
        [LabeledEnum("SE")] SE, ///< 効果音
        [LabeledEnum("Voice")] Voice, ///< ボイス
        [LabeledEnum("Jingle")] Jingle, ///< ジングル
        [LabeledEnum("JingleSP")] JingleSP, ///< ジングルSP
    }

    // スナップショット
    public enum eSnapshot
    {
        /// <summary>
        /// The labels are passed to AudioMixer.FindSnapshot by ChangeSnapshot.
        /// </summary>
        [LabeledEnum("Main")] Main,
        [LabeledEnum("Transition")] Transition,
    }

    // 演奏終了時に呼ばれるイベントクラス
    public class PlayFinish : UnityEvent<int>
    {
    }

    #endregion
    //@}


    //--------------------------------------------------------------------
    /** @name パブリックメソッド
        パブリックメソッド
    */
    //@{
    #region パブリックメソッド

    public float m_fBGMVolume
    {
        get;
        private set;
    }

    /// <summary>
    /// These linear channel volumes start at 1 in Awake, change only through SetVolume, and scale
    /// the Android plugin volume in PlayAndroid and BGM sources in Update.
    /// </summary>
    public float m_fSEVolume
    {
        get;
        private set;
    }

    public float m_fVoiceVolume
    {
        get;
        private set;
    }

    public float m_fJingleVolume
    {
        get;
        private set;
    }

    public float m_fJingleVolumeSP
    {
        get;
        private set;
    }

    /// <summary>
    /// The slot that the most recent PlayBGM switched to; the other slot holds the track being
    /// faded out or stopped.
    /// </summary>
    public eBgmGroup pBgmGroup
    {
        get { return m_BgmGroup; }
    }

    #endregion
    //@}


    //--------------------------------------------------------------------
    /** @name イベントメソッド
        イベントメソッド
    */
    //@{
    #region イベントメソッド

    // Awake
    protected override void Awake()
    {
        // The singleton base runs first, and m_pInfo is only used after it.
        base.Awake();

        //キャッシュ化
        m_pInfo.RegisterScript<AudioListener>();
        // Caches the listener so that ActiveListener can toggle it without another lookup.
        m_Listener = m_pInfo.GetScript<AudioListener>();

        m_Mixer = Resources.Load<AudioMixer>(AUDIO_MIXER_PATH);

        // Every channel starts at full linear volume, which is also what GetVolume reports until
        // SetVolume changes it.
        m_fBGMVolume = 1;
        m_fSEVolume = 1;
        m_fVoiceVolume = 1;
        m_fJingleVolume = 1;
        m_fJingleVolumeSP = 1;

        // Both BGM slots start empty, so the lookups in Update and PlayBGM find no entry until a
        // track is assigned.
        for (int i = 0; i < m_BgmID.Length; ++i)
        {
            m_BgmID[i] = ID_NONE;
        }

        // cSeLoad maps file names to Android sound-pool IDs, and Play(string) consults it first.
        cSeLoad = new cSoundLoad();
    }

    // Start
    protected override void Start()
    {
        base.Start();

        // AndroidSoundPluginを初期化
        AndroidSoundPluginManager.AndroidClassInit();
        // The plugin is set up here, before any saved Android sound data is loaded below.
        AndroidSoundPluginManager.AndroidSoundInit();

        // When saved Android sound data exists, its load callback starts cSeLoad's path collection
        // on the thread manager, so sound-pool IDs are only available after that has run.
        if(cSystem.PrefMgr.AndroidSoundData != null)
        {
            UnityAction initialize = delegate
            {
                cSystem.ThreadMgr.Play(cSeLoad.GetSoundFilePathSe(), null, false);
            };
            cSystem.PrefMgr.AndroidSoundData.Load(initialize);
        }

        // Starts the endless polling loop that releases finished sounds and raises the play-finish
        // event.
        cSystem.ThreadMgr.Play(CheckRelease(), null, false);
    }

    // Update
    protected override void Update()
    {
		// At the high-speed frame rate the whole update is skipped, base.Update included, so any
		// crossfade halts until the rate changes.
		if(cSystem.SceneCtrl.GetFrameRate() == Library.Common.telvarenDefine.HI_SPEED_FPS)
        {
            return;
        }

        base.Update();

        // A fade runs while m_FadeValue is below m_FadeTime; both start at 0, so nothing fades
        // until PlayBGM sets a positive m_FadeTime.
        if (m_FadeValue < m_FadeTime)
        {
            m_FadeValue += Time.deltaTime;
            if (m_FadeValue > m_FadeTime)
            {
                m_FadeValue = m_FadeTime;
            }

            // For example, with a fade time of 2 and 0.5 seconds elapsed this is 0.25, so the new
            // slot plays at 0.25 and the old slot at 0.75 of m_fBGMVolume.
            float setValue = m_FadeValue / m_FadeTime;

            // The slot that is not current is the one fading out.
            eBgmGroup nextGroup = (m_BgmGroup == eBgmGroup.Main) ? eBgmGroup.Sub : eBgmGroup.Main;
            if (m_PlaySoundList.ContainsKey(m_BgmID[(int)nextGroup]) && m_PlaySoundList[m_BgmID[(int)nextGroup]] != null)
            {
                m_PlaySoundList[m_BgmID[(int)nextGroup]].volume = (1.0f - setValue) * m_fBGMVolume;
            }
            if (m_PlaySoundList.ContainsKey(m_BgmID[(int)m_BgmGroup]) && m_PlaySoundList[m_BgmID[(int)m_BgmGroup]] != null)
            {
                m_PlaySoundList[m_BgmID[(int)m_BgmGroup]].volume = setValue * m_fBGMVolume;
            }
        }
    }

    //リスナー 有効/無効
    public void ActiveListener( bool flag )
    {
        if( m_Listener ){
            m_Listener.enabled = flag;
        }
    }

    //スナップショットの切り替え
    public void ChangeSnapshot(eSnapshot type, float time = 0)
    {
        // The enum label is the snapshot name in the mixer.
        ChangeSnapshot(type.GetLabel(), time);
    }

    //スナップショットの切り替え
    public void ChangeSnapshot(string name, float time = 0)
    {
        if( m_Mixer == null ){
            return;
        }

        var snap = m_Mixer.FindSnapshot(name);

        // With no earlier snapshot there is nothing to blend from, so the target is applied
        // directly over the given time.
        if (m_NowSnapshot == null)
        {
            snap.TransitionTo(time);
        }
        else
        {
            // Weights {0, 1} blend from the current snapshot entirely to the new one, so after the
            // time elapses only the new snapshot is in effect.
            m_Mixer.TransitionToSnapshots(
                new AudioMixerSnapshot[] {
                m_NowSnapshot,
                snap
            },
                new float[] { 0, 1 },
                time);
        }

        // Remembered so the next change can blend from it.
        m_NowSnapshot = snap;
    }

    // オーディオの読み込み
    void ResourceLoad(string key, string file_path, UnityAction<GameObject> finish_event = null)
    {
        // This wrapper forwards the loaded object to the caller; for non-BGM loads it also runs
        // when the object is null, and Create's callback checks for that.
        System.Action<GameObject> LoadFinish = (GameObject obj) => {

            if (finish_event != null)
            {
                finish_event.Invoke(obj);
            }

            obj = null;

        };

        bool bFlag = true;
        // Keys containing "BGM_" are loaded through cObjectAutoBind, while every other key uses an
        // async Resources load.
        if( key.Contains("BGM_"))
        {
            bFlag = false;
        }

        if (bFlag)
        {
            // For example, "SE_Click" becomes "Sound/Prefab/SE_Click", and a path that already
            // contains the prefix is left as it is.
            if (!file_path.Contains(AUDIO_FILE_DIR))
            {
                file_path = AUDIO_FILE_DIR + file_path;
            }

        	StartCoroutine(telvarenUtility.ResourcesLoadAsync<GameObject>(file_path, delegate(GameObject obj) {
                        LoadFinish(obj);
        		}));
    	}
        else
        {
            // The bind path is all lower case, so "BGM_Title" becomes "sound/prefab/bgm_title".
            file_path = file_path.ToLower();
            if (!file_path.Contains(AUDIO_FILE_DIR.ToLower()))
            {
                file_path = (AUDIO_FILE_DIR + file_path).ToLower();
            }
            var ObjBind = cObjectAutoBind.Create(this, file_path, key, typeof(GameObject));
            // The caller is notified only when both the loaded data and finish_event exist, and
            // only when the data is a GameObject.
            ObjBind.OnLoadFinishedObject = (objBind) =>
            {
                if(objBind.LoadData != null && finish_event !=null)
                {
                    var load_data = (objBind.LoadData as GameObject);
                    if (load_data != null)
                    {
                        LoadFinish(load_data);
                        // The bind is stored under the loaded object's name, which is the key that
                        // Release uses to destroy it.
                        mObjBinds[load_data.name] = objBind;
                    }
                }
            };
        }
    }

    //オーディオ登録
    public void RegisterValue(AudioSource obj)
    {
        // A null source is ignored, so nothing is registered.
        if (obj == null)
        {
            return;
        }

        // The source's name doubles as its key, matching how Play and ContainsKey look entries up.
        RegisterValue(obj.name, obj);
    }

    // 登録
    public void RegisterValue(string key, AudioSource obj)
    {
        // With an existing entry, a clone is made only if its object is missing or its clip is
        // absent or neither loaded nor loading; a healthy entry is left alone, and a new key
        // always gets a fresh clone with a count of 0.
        GameObject RegisterObj = null;

        // 既に読み込まれている場合
        if (mInfos.ContainsKey(key) == true)
        {
            // ロードされていない場合
            if (mInfos[key].Object == null)
            {
                RegisterObj = Object.Instantiate(obj.gameObject) as GameObject;
                // Removing "(Clone)" makes the clone's name equal the key, so name-based lookups
                // in Play and ContainsKey find it.
                RegisterObj.name = RegisterObj.name.Replace("(Clone)", string.Empty);
                // The clone is parented under this manager and lives until Release destroys it.
                RegisterObj.SafeSetParent(this);

                mInfos[key].Object = RegisterObj.GetComponent<AudioSource>();
            }
            else if (mInfos[key].Object.clip == null
                || (mInfos[key].Object.clip.loadState != AudioDataLoadState.Loaded && mInfos[key].Object.clip.loadState != AudioDataLoadState.Loading))
            {
                // 指定されたAudioSourceが無いものだったらリロードする
                this.Release(key, true);

                // The forced Release above removed the old entry and destroyed its object, so a
                // new entry is built with its count back at 0.
                RegisterObj = Object.Instantiate(obj.gameObject) as GameObject;
                RegisterObj.name = RegisterObj.name.Replace("(Clone)", string.Empty);
                RegisterObj.SafeSetParent(this);

                mInfos[key] = new sSoundInfo();
                mInfos[key].Object = RegisterObj.GetComponent<AudioSource>();
            }
            return;
        }

        // First registration for this key.
        RegisterObj = Object.Instantiate(obj.gameObject) as GameObject;
        RegisterObj.name = RegisterObj.name.Replace("(Clone)", string.Empty);
        RegisterObj.SafeSetParent(this);

        mInfos[key] = new sSoundInfo();
        mInfos[key].Object = RegisterObj.GetComponent<AudioSource>();
    }

    // 作成
    void Create(string key, string file_path, UnityAction<string> finish_event = null)
    {
        // 既に登録済みだったら処理終了
        if (mInfos.ContainsKey(key) == true && mInfos[key].Object != null)
        {
            // An already-registered key returns here without calling finish_event, so callers must
            // check mInfos themselves, as Play(string) does.
            return;
        }

        // 読み込み
        this.ResourceLoad(key, file_path, delegate (GameObject obj) {

            if (obj != null)
            {
                AudioSource audio = obj.GetComponent<AudioSource>();
                // Registration uses the loaded object's name, which can differ from the key passed
                // in.
                RegisterValue(obj.name, audio);

                if (finish_event != null)
                {
                    finish_event.Invoke(obj.name);
                }
            }
        });
    }


    // オーディオ破棄
    public void Release(AudioSource obj, bool bForceDelete = false)
    {
        // Maps the source to its key by name; when no key is found, Release(string) returns on the
        // empty string.
        this.Release(this.ContainsKey(obj), bForceDelete);
    }
    public void Release(string key, bool bForceDelete = false)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }

        // Each release undoes one GetValue; a forced release goes ahead whatever the count.
        mInfos[key].Count--;

        // 参照中だったら処理停止
        if (mInfos[key].Count > 0 && bForceDelete == false)
        {
            return;
        }

        // Both the AudioSource component and its GameObject are destroyed before the entry is
        // dropped.
        Object.Destroy(mInfos[key].Object);
        Object.Destroy(mInfos[key].Object.gameObject);
        mInfos[key].Object = null;
        mInfos[key].Count = 0;
        mInfos.Remove(key);

        // BGM entries loaded by cObjectAutoBind also have their bind destroyed and removed.
        if (mObjBinds.ContainsKey(key))
        {
            if (mObjBinds[key])
            {
                Object.Destroy(mObjBinds[key]);
            }
            mObjBinds.Remove(key);
        }
    }
    public void ReleaseAll()
    {
        // The keys are copied first because Release removes entries from mInfos during the loop.
        List<string> keyList = new List<string>(mInfos.Keys);
        foreach (string key in keyList)
        {
            Release(key, true);
        }
        // Play IDs are cleared as well, so IDs issued before this point no longer resolve.
        mInfos.Clear();
        m_PlaySoundList.Clear();
    }

    // 存在確認
    public bool IsContains(AudioSource obj)
    {
        // Existence is decided by the name match in ContainsKey.
        if (string.IsNullOrEmpty(this.ContainsKey(obj)))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Checks the key only; the entry may still have a null object.
    /// </summary>
    public bool IsContains(string rtti)
    {
        if (mInfos.ContainsKey(rtti) == true)
        {
            return true;
        }

        return false;
    }

    // キーを登録しているかどうか
    public string ContainsKey(AudioSource obj)
    {
        // A null source yields the empty string, which callers read as not found.
        if (obj == null)
        {
            return string.Empty;
        }

        // Entries whose object is gone are skipped with a warning, so a stale key never matches.
        foreach (var info in mInfos)
        {
            if (info.Value.Object == null)
            {
                Debug.LogWarning($"{info.Key} is null.");
                continue;
            }
            // Matching is by name, not by reference, so any source whose name equals a key counts
            // as registered.
            if (info.Key == obj.name)
            {
                return info.Key;
            }
        }

        return string.Empty;
    }

    // データを取得
    public AudioSource GetValue(string key)
    {
        // 登録されていない
        if (mInfos.ContainsKey(key) == false)
        {
            // Unknown keys return null without touching any count.
            return null;
        }

        // 参照中カウンタを増やす
        mInfos[key].Count++;
        // Each call holds one reference that a later Release must give back.
        return mInfos[key].Object;
    }

    // ファイルが登録済みか
    public bool IsRegister(string filename)
    {
        // Presence of the key alone, like IsContains(string).
        return mInfos.ContainsKey(filename);
    }

    // ピッチ操作
    public void SetPitch(int id, float value)
    {
        // As in the other per-ID methods, ID_NONE and IDs not in m_PlaySoundList are ignored,
        // including IDs already removed by CheckRelease.
        if (id == ID_NONE)
        {
            return;
        }

        if (!m_PlaySoundList.ContainsKey(id))
        {
            return;
        }

        var src = m_PlaySoundList[id];

        if (src != null)
        {
            src.pitch = value;
        }
    }

    // ループ操作
    public void SetLoop(int id, bool flag)
    {
        if (id == ID_NONE)
        {
            return;
        }

        if (!m_PlaySoundList.ContainsKey(id))
        {
            return;
        }

        var src = m_PlaySoundList[id];

        if (src != null)
        {
            src.loop = flag;
        }
    }

    // 再生終わるまでの時間
    public float GetSoundEndTime(int id)
    {
        if (id == ID_NONE)
        {
            return 0;
        }

        if (!m_PlaySoundList.ContainsKey(id))
        {
            return 0;
        }

        var src = m_PlaySoundList[id];

        if (src != null)
        {
            // This is the whole clip length, not the time remaining from the current position.
            return src.clip.length;
        }
        return 0;
    }

    // 再生時間
    public float GetPlayTime(int id)
    {
        if (id == ID_NONE)
        {
            return 0;
        }

        if (!m_PlaySoundList.ContainsKey(id))
        {
            return 0;
        }

        var src = m_PlaySoundList[id];

        if (src != null)
        {
            // Current playback position in seconds.
            return src.time;
        }
        return 0;
    }

    // BGMのIdを取得
    public int GetBgmID(eBgmGroup bgm_group)
    {
        // ID_NONE when the slot has no track.
        return m_BgmID[(int)bgm_group];
    }

    // 登録情報削除チェック
    IEnumerator CheckRelease()
    {
        // Each pass handles at most one entry: the first destroyed source, which asks for a forced
        // release, or else the first source that has stopped playing.
        bool forceDelete = false;
        AudioSource releaseData = null;
        int releaseID = -1;

        while (true)
        {
            forceDelete = false;
            releaseData = null;
            releaseID = -1;

            // The scan and the release run on Unity's main thread because they read and change
            // Unity objects.
            yield return Ninja.JumpToUnity;

            var list = m_PlaySoundList.GetEnumerator();
            while (list.MoveNext())
            {
                var info = list.Current;
                // 何かおかしいか
                if (info.Value == null)
                {
                    // For a destroyed source Release finds no key and returns, so the work that
                    // remains is removing the ID and raising the event.
                    forceDelete = true;
                    releaseID = info.Key;
                    releaseData = info.Value;
                    break;
                }
            
                // 再生していないものがあるか
                if (info.Value && info.Value.isPlaying == false)
                {
                    // A stopped source gives back one reference, and its clone is destroyed only
                    // when no other references remain.
                    forceDelete = false;
                    releaseID = info.Key;
                    releaseData = info.Value;
                    break;
                }
            }

            yield return Ninja.JumpBack;

            // -1 matches ID_NONE and means nothing was found in this pass.
            if (releaseID != -1)
            {
                yield return Ninja.JumpToUnity;

                // The source is released before its ID is removed and before listeners hear the
                // ID.
                this.Release(releaseData, forceDelete);
                m_PlaySoundList.Remove(releaseID);

                // イベント
                if (m_pPlayFinish != null)
                {
				    // Listeners receive the play ID that has just finished and been removed.
				    m_pPlayFinish.Invoke(releaseID);
                }	

                yield return Ninja.JumpBack;
            }
            // One frame passes before the next scan, so finished sounds are released one per
            // frame.
            yield return null;
        }
    }

    // 演奏終了時に呼ばれるイベントの追加
    public void ClearPlayFinishEvent()
    {
        // m_pPlayFinish is created with the field, so these null checks pass unless it is
        // replaced.
        if (m_pPlayFinish != null)
        {
            m_pPlayFinish.RemoveAllListeners();
        }
    }
    public void AddPlayFinishEvent(UnityAction<int> call)
    {
        if (m_pPlayFinish != null)
        {
            m_pPlayFinish.AddListener(call);
        }
    }
    public void SetPlayFinishEvent(UnityAction<int> call)
    {
        // Replaces every listener with the single given callback.
        this.ClearPlayFinishEvent();
        this.AddPlayFinishEvent(call);
    }
    public void RemovePlayFinishEvent(UnityAction<int> call)
    {
        if (m_pPlayFinish != null)
        {
            m_pPlayFinish.RemoveListener(call);
        }
    }

    //=================================================================
    /** 通知受け取り
    */
    //=================================================================
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only asset bundle manager notifications that carry data are handled here; the error
        // check below still applies to every subject.
        if (subject != null &&
            subject.SubjectData != null &&
            subject is cAssetBundleManager)
        {
            for(int i = 0; i < subject.SubjectData.Count(); i++)
            {

                telvarenDefine.eSendType subjectCommand = subject.SubjectData[i].Command;
                switch (subjectCommand)
                {
                    case telvarenDefine.eSendType.GetAssetBundle:
                        {
                            var databind = subject.SubjectData[i].Argument[0];

                            if (databind != null)
                            {
                                var setting = subject.SubjectData[i].Argument[0] as cSoundAndroidSetting;

                                if (setting != null)
                                {
                                    // The Android setting starts sound-id loading, and
                                    // m_LoadFinishEvent is handed on to be called when that
                                    // finishes.
                                    this.AndroidInitialize(setting, m_LoadFinishEvent);
                                }
                                else
                                {
                                    Debug.LogWarning("[WARNING] cAudioManager => ScriptableObjectの型が異なっています。("
                                                     + subject.SubjectData[i].Argument[0].GetType().ToString() + ")");

                                    // The finish event still fires on a type mismatch, so a caller
                                    // waiting on LoadSoundAndroid is not left waiting.
                                    if (m_LoadFinishEvent != null)
                                    {
                                        m_LoadFinishEvent.Invoke();
                                    }
                                }
                            }
                            else
                            {
                                Debug.LogWarning("[WARNING] cAudioManager => ScriptableObjectの読み込みに失敗しました。 Argument not null : " + (subject.SubjectData[i].Argument[0] != null));
                                if (m_LoadFinishEvent != null)
                                {
                                    m_LoadFinishEvent.Invoke();
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        // Httpアクセス関連のエラーチェック
        if (telvarenUtility.CheckNotifyConnectError(subject, null, false, null, null) == false)
        {
            // A reported connection error stops processing here, before the base class is
            // notified.
            return false;
        }

        return base.Notify(subject);
    }

    // 音量を設定
    public void SetVolume(cAudioManager.eSoundType type, float volume)
    {
        if (type == eSoundType.BGM)
        {
            // BGM also sets the current slot's source volume directly, since Update only drives
            // BGM source volumes during a fade.
            if (m_PlaySoundList.ContainsKey(m_BgmID[(int)m_BgmGroup]) && m_PlaySoundList[m_BgmID[(int)m_BgmGroup]] != null)
            {
                m_PlaySoundList[m_BgmID[(int)m_BgmGroup]].volume = volume;
            }
            // The stored value is the linear volume, which later fades and plays scale by.
            m_fBGMVolume = volume;
        }
        if (type == eSoundType.SE)
        {
            m_fSEVolume = volume;
        }
        if (type == eSoundType.Voice)
        {
            m_fVoiceVolume = volume;
        }
        if (type == eSoundType.Jingle)
        {
            m_fJingleVolume = volume;
        }
        if (type == eSoundType.JingleSP)
        {
            m_fJingleVolumeSP = volume;
        }

        // Linear volume becomes decibels: 0.5 gives about -6 dB, 2 gives about +6 dB, and 0 is
        // clamped to 0.0001, giving -80 dB.
        float level = Mathf.Log10(Mathf.Clamp(volume, 0.0001f, 10)) * 20;
        Debug.Log("[INFO] 音量設定: " + level + "dB (" + volume * 100 + "%) [" + type + ")");

        // This keeps the value within the mixer's range of -80 to +20 dB.
        level = Mathf.Clamp(level, DECIBEL_MIN, DECIBEL_MAX);

        // The enum label names the exposed mixer parameter, so Master reaches only the mixer and
        // changes no stored field.
        m_Mixer.SetFloat(type.GetLabel(), level);
    }
    public void SetVolume(int id, float volume)
    {
        if (id == ID_NONE)
        {
            return;
        }
        if (!m_PlaySoundList.ContainsKey(id))
        {
            return;
        }
        var src = m_PlaySoundList[id];

        if (src != null)
        {
            src.volume = volume;
        }
    }

    // 音量を取得
    public float GetVolume(eSoundType type)
    {
        switch (type)
        {
            // Master has no stored field, so it falls through to 0.
            case eSoundType.BGM: return m_fBGMVolume;
            case eSoundType.SE: return m_fSEVolume;
            case eSoundType.Voice: return m_fVoiceVolume;
            case eSoundType.Jingle: return m_fJingleVolume;
            case eSoundType.JingleSP: return m_fJingleVolumeSP;
        }

        return 0;
    }
    public float GetVolume(int id)
    {
        if (id == ID_NONE)
        {
            return 0;
        }
        if (!m_PlaySoundList.ContainsKey(id))
        {
            return 0;
        }
        var src = m_PlaySoundList[id];

        if (src != null)
        {
            return src.volume;
        }
        return 0;
    }

    // 音量リセット
    public void ResetVolume()
    {
        // Covers every enum value, Master included, by casting indices.
        var eSoundTypeNum = System.Enum.GetNames(typeof(eSoundType)).Length;
        for (int i = 0; i < eSoundTypeNum; ++i)
        {
            ResetVolume((eSoundType)i);
        }
    }
    public void ResetVolume(eSoundType type)
    {
        // ClearFloat releases the exposed parameter, so the mixer's snapshot value takes effect
        // again.
        m_Mixer.ClearFloat(type.GetLabel());
    }

    // バックグラウンドミュージック
    public void PlayBGM(eBGMName filename, UnityAction<int> finish_event)
    {
        // Leaving out fade and delay means the previous track stops at once when the new one
        // starts.
        this.PlayBGM(filename.GetLabel(), 0f, 0f, finish_event);
    }
    public void PlayBGM(eBGMName filename, float fade_time = 0f, float delay = 0f, UnityAction<int> finish_event = null)
    {
        this.PlayBGM(filename.GetLabel(), fade_time, delay, finish_event);
    }
    public void PlayBGM(string filename, UnityAction<int> finish_event)
    {
        this.PlayBGM(filename, 0f, 0f, finish_event);
    }
    public void PlayBGM(string filename, float fade_time = 0f, float delay = 0f, UnityAction<int> finish_event = null)
    {
        // The file name without extension is compared with the clone's name, so asking for the BGM
        // already playing in the current slot does nothing.
        if (m_PlaySoundList.ContainsKey(m_BgmID[(int)m_BgmGroup]) &&
            m_PlaySoundList[m_BgmID[(int)m_BgmGroup]] != null &&
            m_PlaySoundList[m_BgmID[(int)m_BgmGroup]].name == System.IO.Path.GetFileNameWithoutExtension(filename))
        {
            return; // 再生中のBGMなら切り替えない
        }

        if (fade_time < 0)
        {
            fade_time = 0f;
        }

        // Each new request switches slots, leaving the previous track in the other slot for the
        // crossfade.
        m_BgmGroup = (m_BgmGroup == eBgmGroup.Main) ? eBgmGroup.Sub : eBgmGroup.Main;
        
        if (m_PlaySoundList.ContainsKey(m_BgmID[(int)m_BgmGroup]) && m_PlaySoundList[m_BgmID[(int)m_BgmGroup]] != null)
        {
            // Anything still in the slot being reused, from two requests back, is stopped before
            // the slot is refilled.
            Stop(m_BgmID[(int)m_BgmGroup]);
        }

        // An empty file name fades out or stops the previous track and leaves the current slot
        // empty.
        if (string.IsNullOrEmpty(filename))
        {
            m_BgmID[(int)m_BgmGroup] = ID_NONE;
            
            // Only the old slot has a source, so Update just lowers its volume to zero over
            // fade_time.
            if (fade_time > 0f)
            {
                m_FadeValue = 0f;
                m_FadeTime = fade_time;
            }
            else
            {
                // 再生が完了していたらすぐに止める
                this.Stop(m_BgmID[(int)(m_BgmGroup == eBgmGroup.Main ? eBgmGroup.Sub : eBgmGroup.Main)]);
            }

            // The callback receives ID_NONE because the slot was cleared above.
            if (finish_event != null)
            {
                finish_event.Invoke(m_BgmID[(int)m_BgmGroup]);
            }
            return;
        }

        // The slot chosen now is captured, so the callback uses it even if m_BgmGroup changes
        // first.
        eBgmGroup bgmGroup = m_BgmGroup;
        this.Play(filename, eSoundType.BGM, delay, delegate (int id) {

            // The group is taken when the call is made, so this ID goes to the slot chosen for
            // this track even if another PlayBGM runs before the load finishes.
            m_BgmID[(int)bgmGroup] = id;

            // 再生中のBGMのAudioMixerを設定
            if (m_PlaySoundList.ContainsKey(m_BgmID[(int)bgmGroup]) && m_PlaySoundList[m_BgmID[(int)bgmGroup]] != null)
            {
                // The slot is routed to the mixer group named by its label, so each slot's output
                // is separate within the mixer.
                var mixers = m_Mixer.FindMatchingGroups(bgmGroup.GetLabel());
                if (mixers.Length > 0)
                {
                    m_PlaySoundList[m_BgmID[(int)bgmGroup]].outputAudioMixerGroup = mixers[0];
                }
                else
                {
                    Assert.IsFalse(mixers.Length == 0, "[ERROR] BGMの再生に失敗しました。(" + bgmGroup.GetLabel() + "が存在しません。)");
                }
            }

            // A positive fade resets progress so that Update ramps this slot up and the other slot
            // down.
            if (fade_time > 0f)
            {
                m_FadeValue = 0f;
                m_FadeTime = fade_time;
            }
            else
            {
                // 再生が完了していたらすぐに止める
                this.Stop(m_BgmID[(int)(bgmGroup == eBgmGroup.Main ? eBgmGroup.Sub : eBgmGroup.Main)]);

                // 再生中 and 変更がない場合はユーザーの管理下にあるものから取得される為、
                // 音量を再設定する必要がある
                if (m_PlaySoundList.ContainsKey(m_BgmID[(int)bgmGroup]) && m_PlaySoundList[m_BgmID[(int)bgmGroup]] != null)
                {
                    // Without a fade Update does not touch volumes, so the source is set to the
                    // stored BGM volume here.
                    m_PlaySoundList[m_BgmID[(int)bgmGroup]].volume = m_fBGMVolume;
                }
            }

            if (finish_event != null)
            {
                finish_event.Invoke(m_BgmID[(int)bgmGroup]);
            }
        });
    }
    public void PlayBGM(AudioSource src, UnityAction<int> finish_event)
    {
        this.PlayBGM(src, 0f, 0f, finish_event);
    }
    public void PlayBGM(AudioSource src, float fade_time = 0f, float delay = 0f, UnityAction<int> finish_event = null)
    {
        // A null source returns at once, with no slot switch and no callback.
        if (src == null)
        {
            return;
        }

        // Here the comparison uses the source's own name.
        if (m_PlaySoundList.ContainsKey(m_BgmID[(int)m_BgmGroup]) &&
                m_PlaySoundList[m_BgmID[(int)m_BgmGroup]] != null &&
                m_PlaySoundList[m_BgmID[(int)m_BgmGroup]].name == src.name)
        {
            return; // 再生中のBGMなら切り替えない
        }

        if (fade_time < 0)
        {
            fade_time = 0f;
        }

        // The slot switch and the stop of its old occupant follow the same steps as the string
        // overload.
        m_BgmGroup = (m_BgmGroup == eBgmGroup.Main) ? eBgmGroup.Sub : eBgmGroup.Main;

        if (m_PlaySoundList.ContainsKey(m_BgmID[(int)m_BgmGroup]) && m_PlaySoundList[m_BgmID[(int)m_BgmGroup]] != null)
        {
            Stop(m_BgmID[(int)m_BgmGroup]);
        }

        this.Play(src, eSoundType.BGM, delay, delegate (int id) {

            // m_BgmGroup is read when this callback runs, which is immediate because
            // Play(AudioSource) calls back synchronously.
            m_BgmID[(int)m_BgmGroup] = id;

            // 再生中のBGMのAudioMixerを設定
            if (m_PlaySoundList.ContainsKey(m_BgmID[(int)m_BgmGroup]) && m_PlaySoundList[m_BgmID[(int)m_BgmGroup]] != null)
            {
                var mixers = m_Mixer.FindMatchingGroups(m_BgmGroup.GetLabel());
                if (mixers.Length > 0)
                {
                    m_PlaySoundList[m_BgmID[(int)m_BgmGroup]].outputAudioMixerGroup = mixers[0];
                }
                else
                {
                    Assert.IsFalse(mixers.Length == 0, "[ERROR] BGMの再生に失敗しました。(" + m_BgmGroup.GetLabel() + "が存在しません。)");
                }
            }

            if (fade_time > 0f)
            {
                m_FadeValue = 0f;
                m_FadeTime = fade_time;
            }
            else
            {
                // 再生が完了していたらすぐに止める
                this.Stop(m_BgmID[(int)(m_BgmGroup == eBgmGroup.Main ? eBgmGroup.Sub : eBgmGroup.Main)]);

                // 再生中 and 変更がない場合はユーザーの管理下にあるものから取得される為、
                // 音量を再設定する必要がある
                m_PlaySoundList[m_BgmID[(int)m_BgmGroup]].volume = m_fBGMVolume;
            }

            if (finish_event != null)
            {
                // The callback receives the play ID given by Play.
                finish_event.Invoke(id);
            }
        });
    }

    // 再生
    public void Play(string filename, eSoundType sound_type, UnityAction<int> finish_event)
    {
        this.Play(filename, sound_type, 0f, finish_event);
    }

    public void Play(string filename, eSoundType sound_type, float delay = 0f, UnityAction<int> finish_event = null)
    {
        // The prefix is removed so that cSeLoad is asked with the bare relative name.
        StringBuilder filebuilder = new StringBuilder();
        filebuilder.Append(filename);
        filebuilder.Replace(AUDIO_FILE_DIR, string.Empty);
        string filepath = filebuilder.ToString();

        int audioid = cSeLoad.GetSeId(filepath);
        float playspeed = 1.0f;
        // This name gets 1.2 as PlayAndroid's third argument, which multiplies the channel volume
        // before the cap at 1.0.
        if (filename == "Voice_018")
        {
            playspeed = 1.2f;
        }

        if (audioid != ID_NONE)
        {
            // Jingles played through the Android plugin use the JingleSP volume.
            if (sound_type == cAudioManager.eSoundType.Jingle)
            {
                sound_type = cAudioManager.eSoundType.JingleSP;
            }
            this.PlayAndroid(audioid, sound_type, playspeed);
            if (finish_event != null)
            {
                // Android plugin plays are not tracked in m_PlaySoundList, so the callback gets -1
                // and the per-ID methods ignore it.
                finish_event.Invoke(-1);
            }
        }
        else
        {
            // The last path segment is the key, so "BGM/BGM_Title" is looked up as "BGM_Title".
            string[] str = filename.Split('/');

            if (mInfos.ContainsKey(str[str.Length - 1]) && mInfos[str[str.Length - 1]].Object != null)
            {
                // GetValue takes one reference, which CheckRelease gives back when playback stops.
                this.Play(this.GetValue(str[str.Length - 1]), sound_type, delay, finish_event);
            }
            else
            {
                // 読み込んで再生
                this.Create(str[str.Length - 1], filename, delegate (string name) {

                    // The key reported after the load is the loaded object's name, and GetValue
                    // takes one reference on it.
                    var src = this.GetValue(name);

                    this.Play(src, sound_type, delay, finish_event);
                });
            }
        }
    }

    public void Play(AudioSource src, eSoundType sound_type, float delay = 0f, UnityAction<int> finish_event = null)
    {
        // A null source still completes the caller's flow with ID_NONE.
        if (src == null)
        {
            if (finish_event != null)
            {
                finish_event.Invoke(ID_NONE);
            }

            return;
        }

        // An unregistered source, or one whose clip is not fully loaded, is cloned and registered
        // first, so callers may pass a prefab source directly.
        if (mInfos.ContainsKey(src.name) == false || mInfos[src.name].Object == null || mInfos[src.name].Object.clip == null ||
            mInfos[src.name].Object.clip.loadState != AudioDataLoadState.Loaded)
        {
            this.RegisterValue(src);
        }

        // The registered clone plays, never the source that was passed in.
        src = mInfos[src.name].Object;

        // The source's mixer group is swapped for the same-named group in this manager's mixer, so
        // the mixer's parameters and snapshots apply to it.
        if (m_Mixer != null && src.outputAudioMixerGroup != null)
        {
            var mixers = m_Mixer.FindMatchingGroups(src.outputAudioMixerGroup.name);
            if (mixers != null && mixers.Length > 0)
            {
                src.outputAudioMixerGroup = mixers[0];
            }
        }

        // A delay uses PlayDelayed; BGM and looping sources restart with Play; other sounds use
        // PlayOneShot, so the same clone can overlap with itself.
        if (delay != 0f)
        {
            src.PlayDelayed(delay);
        }
        else
        {
            if (sound_type == eSoundType.BGM || src.loop)
            {
                src.Play();
            }
            else
            {
                src.PlayOneShot(src.clip);
            }
        }

        // Each play takes the next counter value, so repeated plays of one clone get different IDs
        // that share a single source.
        m_PlaySoundList[m_IdCounter] = src;

        if (finish_event != null)
        {
            finish_event.Invoke(m_IdCounter);
        }

        // The counter is advanced only after the callback, which therefore sees the ID just
        // stored.
        m_IdCounter++;

    }

    // 停止
    public void Stop(int id)
    {
        if (id == ID_NONE)
        {
            return;
        }

        if (!m_PlaySoundList.ContainsKey(id))
        {
            return;
        }

        var src = m_PlaySoundList[id];

        if (src != null)
        {
            // The entry stays in the list; CheckRelease removes it once it sees the source has
            // stopped.
            src.Stop();
        }
    }

    // ループ再生中だけを停止
    public void StopLoop()
    {
        // Only sources that are both looping and playing are stopped; one-shots run to the end.
        var list = m_PlaySoundList.GetEnumerator();
        while (list.MoveNext())
        {
            var info = list.Current;
            if (info.Value != null && info.Value.isPlaying && info.Value.loop == true)
            {
                info.Value.Stop();
            }
        }
    }

    // 一時停止
    public void Pause(int id)
    {
        // Paused sources count as not playing, so CheckRelease can release them while paused.
        if (id == ID_NONE)
        {
            return;
        }

        if (!m_PlaySoundList.ContainsKey(id))
        {
            return;
        }
        var src = m_PlaySoundList[id];

        if (src != null)
        {
            src.Pause();
        }
    }

    // 一時停止から復帰
    public void Resume(int id)
    {
        if (id == ID_NONE)
        {
            return;
        }

        if (!m_PlaySoundList.ContainsKey(id))
        {
            return;
        }

        var src = m_PlaySoundList[id];

        if (src != null)
        {
            // UnPause continues from where Pause stopped.
            src.UnPause();
        }
    }

    //AndroidEditorロード
    public void LoadSoundAndroid( UnityAction finish_event )
    {
		// After a request has been made, further calls return without replacing m_LoadFinishEvent.
		if( m_IsLoad ){
			return;
		}

        // Notify or the Android setting load calls this later.
        m_LoadFinishEvent = finish_event;

        var rConfig = cSystem.DatabaseMgr.GetAssetBundleRequestConfig("sound/sound_android");

        if (rConfig != null)
        {
            // The loaded setting comes back through Notify, which reads it as
            // cSoundAndroidSetting.
            cSystem.AssetBundleMgr.RequestLoad<cSoundAndroidSetting>(this, "sound/sound_android", "SoundAndroidSetting", rConfig);
            // The flag is set only when a request was made, so a missing config lets later calls
            // try again.
            m_IsLoad = true;
        }
        else
        {
            // In this case m_LoadFinishEvent is not invoked.
            Debug.LogWarning("指定されたAssetBundleが「manifest.bytes」に記述されていません。\n読み込みに失敗したAssetBundle: " + "sound/sound_android");
        }
    }

    //初期化
    public void AndroidInitialize(cSoundAndroidSetting setting, UnityAction finish_event = null)
    {
        // The setting's sound paths are loaded on the thread manager, and finish_event is handed
        // to that loader.
        cSystem.ThreadMgr.Play(cSeLoad.GetSoundFilePathSe(setting, finish_event), null, false);
    }

    //再生用
    public void PlayAndroid(int sound_id, eSoundType _soundtype, float axl_volume = 1.0f)
    {
        // SE volume is the default for Master or any type not listed below.
        float vol = m_fSEVolume;

        // 音量を計算
        if (_soundtype == eSoundType.BGM) vol = m_fBGMVolume;
        if (_soundtype == eSoundType.SE) vol = m_fSEVolume;
        if (_soundtype == eSoundType.Voice) vol = m_fVoiceVolume;
        if (_soundtype == eSoundType.Jingle) vol = m_fJingleVolume;
        if (_soundtype == eSoundType.JingleSP) vol = m_fJingleVolumeSP;

        // The result is capped at 1.0 only from above: SE 0.8 × 1.2 gives 0.96, while 0.9 × 1.2
        // gives 1.08, which becomes 1.0.
        vol *= axl_volume;

        if (vol >= 1.0f)
        {
            vol = 1.0f;
        }

        AndroidSoundPluginManager.AndroidSoundPoolPlayAndVolumeSet(sound_id, vol);
    }

    //再生用
    public void PlayAndroid(int sound_id, float set_volume)
    {
        // The volume goes to the plugin unchanged, with no channel scaling or cap.
        AndroidSoundPluginManager.AndroidSoundPoolPlayAndVolumeSet(sound_id, set_volume);
    }

    #endregion
    //@}

    // privateメンバ変数
    const float DECIBEL_MIN = -80f;
    /// <summary>
    /// These bounds limit the decibel value that SetVolume sends to the mixer.
    /// </summary>
    const float DECIBEL_MAX = 20f;
    const float VOLUME_OFFSET = 80f;

    readonly int COUNT_MAX = 30;

    /// <summary>
    /// Registered clones keyed by name, each with its reference count.
    /// </summary>
    protected Dictionary<string, sSoundInfo> mInfos = new Dictionary<string, sSoundInfo>();
    /// <summary>
    /// cObjectAutoBind instances for BGM loads, keyed by the loaded object's name, which Release
    /// destroys together with the clone.
    /// </summary>
    protected Dictionary<string, cObjectAutoBind> mObjBinds = new Dictionary<string, cObjectAutoBind>();

    /// <summary>
    /// Play IDs mapped to the clone playing under each ID; several IDs can point to the same clone.
    /// </summary>
    protected Dictionary<int, AudioSource> m_PlaySoundList = new Dictionary<int, AudioSource>();

    /// <summary>
    /// Starts at Sub so that the first PlayBGM switches to Main.
    /// </summary>
    eBgmGroup m_BgmGroup = eBgmGroup.Sub;

    /// <summary>
    /// One ID per BGM slot, sized from the enum, and indexed by casting eBgmGroup.
    /// </summary>
    int[] m_BgmID = new int[System.Enum.GetNames(typeof(eBgmGroup)).Length];

    AudioListener m_Listener;

    AudioMixer m_Mixer;

    /// <summary>
    /// Null until the first ChangeSnapshot, which decides whether that call blends or transitions
    /// directly.
    /// </summary>
    AudioMixerSnapshot m_NowSnapshot;

    /// <summary>
    /// Starts at 0 and is only incremented, so IDs are not reused.
    /// </summary>
    int m_IdCounter;

    /// <summary>
    /// m_FadeValue counts seconds up to m_FadeTime; when both are 0 no fade runs.
    /// </summary>
    float m_FadeValue;
    float m_FadeTime;

    /// <summary>
    /// Also used directly by AndroidInitialize and Start.
    /// </summary>
    public cSoundLoad cSeLoad;

    /// <summary>
    /// Raised by CheckRelease with each finished play ID.
    /// </summary>
    PlayFinish m_pPlayFinish = new PlayFinish();

    /// <summary>
    /// Set once LoadSoundAndroid has made its asset bundle request.
    /// </summary>
    bool m_IsLoad = false;

    /// <summary>
    /// Called when Android sound loading finishes or fails in Notify; LoadSoundAndroid sets it.
    /// </summary>
    public UnityAction m_LoadFinishEvent = null;
}
