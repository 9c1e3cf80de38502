/*
 * Loads the assets a match needs and tells the game flow when all of them have arrived.
 * LoadGameAssetBundle first collects the distinct finisher ids of both teams, then a coroutine
 * requests every listed asset plus the default and chosen finisher bundles, adding one m_AssetList
 * entry for each request made. Replies come back through Notify, which instantiates each object,
 * stores it under the matching entry names and counts it in m_LoadCount; once the count reaches
 * the number of entries, the PlayMaker FSM receives "TRANSITION". GetLoadObject then fetches a
 * stored instance by its exact entry name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Library.Common;
using Library.DesignPattern;

public class cGameAssetBundleLoad : cMonoBehaviourEx
{

    [SerializeField] cExcelData_AssetList m_ListData;

    /// <summary>
    /// Number of GetAssetBundle replies handled so far, including replies with no object; it is
    /// also the index of the entry whose type applies to the current reply.
    /// </summary>
    private int m_LoadCount = 0;

    private class GameAssetList
    {
        public object m_Object;
        public string m_Name;
        /// <summary>
        /// Type 0 marks an object whose renderer shaders are reattached on arrival, and finisher
        /// entries use 1. m_Object stays null until a reply's name matches m_Name.
        /// </summary>
        public int m_Type;
    }
    private List<GameAssetList> m_AssetList = new List<GameAssetList>();
    [SerializeField] private PlayMakerFSM m_GameMainPlayMaker;
    [SerializeField] private cModelLoad m_ModelLoad;

    /// <summary>
    /// 接続情報
    /// </summary>
    private cConnectInfo m_ConnectInfo = new cConnectInfo();
    /// <summary>
    /// 接続情報
    /// </summary>
    private sealed class cConnectInfo
    {
        #region [[ メンバー変数 ]]
        #endregion
        #region [[ メンバー関数 ]]
        public cConnectInfo() { Reset(); }
        #endregion
        #region [[ メンバー変数 ]]
        #endregion
        #region [[ メンバープロパティ ]]
        /// <summary>
        /// 通信タイプ
        /// </summary>
        public cServerConnectManager.eConnectType Type { get; set; }

        /// <summary>
        /// 接続情報
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// 成功か失敗か
        /// </summary>
        /// <value><c>true</c> if this instance is connect; otherwise, <c>false</c>.</value>
        public bool IsConnect { get; set; }

        /// <summary>
        /// 状態のリセット
        /// </summary>
        public void Reset()
        {
            Data = null;
            // A fresh info counts as connected with no data; Type is not reset here.
            IsConnect = true;
        }
        #endregion
    };

    private string m_DownloadAssetBundleManifestPath;
    private cDatabaseManager.cAssetBundleManifestInfo m_ConnectManifest;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 開始関数
    /// </summary>
    public void LoadGameAssetBundle()
    {
        // The finisher ids have to be gathered first, because the coroutine reads
        // m_UseFinisherList when it requests bundles.
        CheckUseFinisher();
        StartCoroutine(CheckLoadManifestFile());
    }

    private List<int> m_UseFinisherList = new List<int>();
    void CheckUseFinisher()
    {
        m_UseFinisherList.Clear();
        // Indexes 0 and 1 are the two teams, and a member with finisher 0 or less has none. A
        // linear scan drops duplicates, so finishers 3, 0, 3, 7 yield [3, 7] in first-seen order.
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < cGlobalData.gameTeamData[i].teammember.Count; ++j)
            {
                int _finisher = cGlobalData.gameTeamData[i].teammember[j].finisher;
                if (_finisher <= 0)
                {
                    continue;
                }

                bool _isbreak = false;
                for (int l = 0; l < m_UseFinisherList.Count; ++l)
                {
                    if (m_UseFinisherList[l] == _finisher)
                    {
                        _isbreak = true;
                        break;
                    }
                }
                if (_isbreak)
                {
                    continue;
                }

                m_UseFinisherList.Add(_finisher);

            }
        }
    }


    public void LoadObject<Type>(string _assetName, string _assetPath, int _type)
    {
        cAssetBundleManager.cRequestConfig assetrequest = cSystem.DatabaseMgr.GetAssetBundleRequestConfig(_assetName);
        if (assetrequest != null)
        {
            cSystem.AssetBundleMgr.RequestLoad<Type>(this, _assetName, _assetPath, assetrequest);

            // The entry is added only when a request is made, so every entry gets a reply.
            GameAssetList _list = new GameAssetList();
            _list.m_Name = _assetPath;
            _list.m_Type = _type;
            m_AssetList.Add(_list);
        }
    }
    private void LoadFinisherObject(int[] _usefinisher)
    {

        // The two default bundles always come first, then one bundle per finisher id; for [3, 7]
        // the paths are special/special_pit_def, special/special_bat_def, special/special_3 and
        // special/special_7. use_assetnamelist is built in the same order, so each index pairs a
        // bundle path with its asset name.
        string[] finisherlist = { "special/special_pit_def", "special/special_bat_def" };
        List<string> use_finisherlist = new List<string>();
        use_finisherlist.AddRange(finisherlist);

        int i;
        for (i = 0; i < _usefinisher.Length; i++)
        {
            use_finisherlist.Add("special/special_" + _usefinisher[i].ToString());
        }

        //ファイル名
        string[] assetnamelist = { "special_pit_def", "special_bat_def" };
        List<string> use_assetnamelist = new List<string>();
        use_assetnamelist.AddRange(assetnamelist);

        for (i = 0; i < _usefinisher.Length; i++)
        {
            use_assetnamelist.Add("special_" + _usefinisher[i].ToString());
        }

        for (i = 0; i < use_finisherlist.Count; i++)
        {
            cAssetBundleManager.cRequestConfig assetrequest = cSystem.DatabaseMgr.GetAssetBundleRequestConfig(use_finisherlist[i]);
            if (assetrequest != null)
            {
                cSystem.AssetBundleMgr.RequestLoad<GameObject>(this, use_finisherlist[i], use_assetnamelist[i], assetrequest);

                // As in LoadObject, an entry is recorded only when a request is actually made.
                GameAssetList _list = new GameAssetList();

                _list.m_Name = use_assetnamelist[i];
                // Type 1 keeps these objects out of the shader reattachment that type 0 gets.
                _list.m_Type = 1;
                m_AssetList.Add(_list);
            }
        }
    }

    /// <summary>
    /// 呼び出し時に呼ばれる関数群
    /// </summary>
    public Type GetLoadObject<Type>(string _name)
    {
        for (int i = 0; i < m_AssetList.Count; ++i)
        {
            if (_name == m_AssetList[i].m_Name)
            {
                // The name must equal the stored m_Name exactly, case included; before the object
                // arrives, or when no entry matches, the result is null or the type's default.
                return (Type)m_AssetList[i].m_Object;
            }
        }
        return default(Type);
    }
    /// <summary>
    /// 呼び出し時に呼ばれる関数群
    /// </summary>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        #region [[ データベースの情報 ]]
        if (subject && subject.SubjectData != null)
        {
            if (subject is cAssetBundleManager)
            {
                for (int i = 0; i < subject.SubjectData.Count(); ++i)
                {
                    switch (subject.SubjectData[i].Command)
                    {
                        case telvarenDefine.eSendType.GetAssetBundle:
                            {
                                //直接の呼び出し
                                object objData = subject.SubjectData[i].Argument[0];
                                if (objData != null)
                                {
                                    UnityEngine.Object _obj;
                                    _obj = UnityEngine.Object.Instantiate(objData as UnityEngine.Object);
                                    // The type comes from the entry at m_LoadCount, so this relies
                                    // on replies arriving in the order the requests were added.
                                    if (m_AssetList[m_LoadCount].m_Type == 0)
                                    {
                                        GameObject _go = _obj as GameObject;
                                        Library.Common.telvarenUtility.ReattachRendererShader(_go);
                                    }

                                    // Instantiate appends "(Clone)" to the name; stripping it and
                                    // lowercasing gives the bare name, so "Special_3(Clone)"
                                    // becomes "special_3". That name is compared with every
                                    // lowercased entry name, so one object may fill several
                                    // entries.
                                    string _objname = _obj.name;
                                    _objname = _objname.Replace("(Clone)", string.Empty);
                                    _objname = _objname.Replace(" (UnityEngine.GameObject)", string.Empty);
                                    _objname = _objname.ToLower();

                                    for (int j = 0; j < m_AssetList.Count; ++j)
                                    {
                                        string _instancename = m_AssetList[j].m_Name.ToLower();
                                        // Uses a substring match, but skips a match followed by a
                                        // letter, digit or '_', so "special_1" does not fill
                                        // "special_12".
                                        int _pos = _instancename.IndexOf(_objname);
                                        while (_pos >= 0 && IsNamePart(_instancename, _pos + _objname.Length))
                                        {
                                            _pos = _instancename.IndexOf(_objname, _pos + 1);
                                        }
                                        if (_pos >= 0)
                                        {
                                            m_AssetList[j].m_Object = _obj;
                                        }
                                    }
                                }
                                // The count rises even when the reply carried no object, so a
                                // missing asset does not stop loading from finishing.
                                ++m_LoadCount;

                                if (m_AssetList.Count <= m_LoadCount)
                                {
                                    m_GameMainPlayMaker.SendEvent("TRANSITION");
                                }
                            }
                            break;

						case telvarenDefine.eSendType.ConnectFinished:
						{
                                //  サーバコネクトの確認
                                #region [[ サーバコネクトに関しての確認 ]]
                                Library.DesignPattern.cSubjectData.cData sendData = subject.SubjectData[i];
                                // Argument 0 holds the connect type as an int, and argument 1
                                // holds the data that comes with it.
                                cServerConnectManager.eConnectType connecttype = (cServerConnectManager.eConnectType)((int)sendData.Argument[0]);
                                bool isConnect = (bool)sendData.Argument[2];
                                m_ConnectInfo.Type = connecttype;
                                m_ConnectInfo.Data = sendData.Argument[1];
                                // Copies the connect flag from argument 2;
                                // telvarenUtility.CheckNotifyConnectError then decides whether Notify
                                // returns false.
                                m_ConnectInfo.IsConnect = (bool)sendData.Argument[2];
                                #endregion [[ サーバコネクトに関しての確認 ]]
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        #endregion [[ データベースの情報 ]]

        #region [[ 通信エラーのチェック ]]
        // This check runs for every subject, not only the asset manager; a false result ends
        // Notify before the base handler is reached.
        if (telvarenUtility.CheckNotifyConnectError(subject, null, false, null, null) == false)
        {
            return false;
        }
        #endregion [[ 通信エラーのチェック ]]

        return base.Notify(subject);
    }

    private static bool IsNamePart(string _s, int _i)
    {
        // Positions outside the string count as not part of a name, so a match that ends the entry
        // name is accepted.
        return _i >= 0 && _i < _s.Length && (char.IsLetterOrDigit(_s[_i]) || _s[_i] == '_');
    }

    /// <summary>
    /// マニフェストファイルのチェック
    /// </summary>
    IEnumerator CheckLoadManifestFile()
    {
        // All requests are issued in this first step, table assets before finishers, and that sets
        // the order of the m_AssetList entries.
        for (int i = 0; i < m_ListData.param.Count; ++i)
        {
            LoadObject<ScriptableObject>(m_ListData.param[i].AssetName, m_ListData.param[i].Path, m_ListData.param[i].Type);
        }

        LoadFinisherObject(m_UseFinisherList.ToArray());

        //必要なアセットの読み込みを終了しているのかどうか
        yield return null;


    }

}
