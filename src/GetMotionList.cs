/*
 * Previews motion scene assets on pitcher and batter models. A mode toggled by SwitchMenu chooses
 * between a list of normal scene names and a list of special entries. SetDropDownMenu fills the
 * dropdown from that list, and OnValueChanged and SetDropDownRare keep m_Path in step with the
 * selection. PlayMotionData builds asset paths from m_Path plus the body-type and rarity indices,
 * tries fallback paths, instantiates the result and, in special mode, parents it under the pitcher
 * or batter. SetDropDownHeight regenerates team data with a forced body type, then
 * ChangeUpSceneModel swaps in fresh model copies a moment later; SwitchLefty mirrors the views.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;


public class GetMotionList : cScene
{
    [SerializeField]
    private Dropdown m_Dropdown;
    [SerializeField]
    private Text m_Text;
    /// <summary>
    /// Set in the inspector, but ChangeUpSceneModel replaces this and m_Batter with fresh
    /// instances, so later SetActive calls act on the new copies.
    /// </summary>
    [SerializeField]
    private GameObject m_Pitcher;
    [SerializeField]
    private GameObject m_Batter;
    [SerializeField]
    private RuntimeAnimatorController m_PitcherAnimation;
    [SerializeField]
    private RuntimeAnimatorController m_BatterAnimation;

    /// <summary>
    /// Written by SwitchLefty; when true, SCENE-mode playback tries the "_L" variant of each path
    /// first.
    /// </summary>
    private bool m_bLefty = false;


    /// <summary>
    /// 表示用ファイル情報保存
    /// </summary>
    private List<Dropdown.OptionData> m_FileList = new List<Dropdown.OptionData>();
    /// <summary>
    /// 表示ファイルパス
    /// </summary>
    private string m_Path = "ks_clg_k003";


    /// <summary>
    /// 確認用シーンパス
    /// </summary>
    private readonly string m_ScenePath = "Assets/Tmp/3Dmodel/SceneData/";

    /// <summary>
    /// ノーマルパス配列
    /// </summary>
    private string[] path_array = new string[]{
        "ks_clg_k001",
        "ks_clg_k002",
        "ks_clg_k003",
        "ks_clg_k004",
        "ks_clg_k005",
		"ks_clg_k006",
		"ks_clg_k007",
		"ks_clg_k008",
		"ks_clg_k009",
		"ks_clg_k010",

		"ks_clg_k011",
		"ks_clg_k012",
		"ks_clg_k013",
		"ks_clg_k014",
		"ks_clg_k015",
		"ks_clg_k016",
		"ks_clg_k017",
		"ks_clg_k018",
		"ks_clg_k019",
		"ks_clg_k020",

		"ks_clg_k021",
		"ks_clg_k022",
		"ks_clg_k023",
		"ks_clg_k024",
		"ks_clg_k025",
		"ks_clg_k026",
		"ks_clg_k027",
		"ks_clg_k028",
		"ks_clg_k029",
		"ks_clg_k030",
		"ks_clg_k130",

        "ks_clg_k031",
		"ks_clg_k032",
		"ks_clg_k033",
		"ks_clg_k133",
		"ks_clg_k034",
		"ks_clg_k035",
		"ks_clg_k036",
		"ks_clg_k037",
		"ks_clg_k038",
		"ks_clg_k138",
		"ks_clg_k039",

		"ks_clg_k040",
		"ks_clg_k041",
		"ks_clg_k042",
		"ks_clg_k043",
		"ks_clg_k044",
		"ks_clg_k045",
		"ks_clg_k046",
		"ks_clg_k047",
		"ks_clg_k048",
		"ks_clg_k049",

		"ks_clg_k050",
		"ks_clg_k051",
		"ks_clg_k052",
		"ks_clg_k053",
		"ks_clg_k153",
		"ks_clg_k054",
		"ks_clg_k055",
		"ks_clg_k155",
		"ks_clg_k056",
		"ks_clg_k057",

		"ks_clg_k157",
		"ks_clg_k257",
		"ks_clg_k357",
		"ks_clg_k058",
		"ks_clg_k060",
		"ks_clg_k160",
		"ks_clg_k260",
		"ks_clg_k360",
		"ks_clg_k063",
		"ks_clg_k163",

		"ks_clg_k263",
		"ks_clg_k363",
		"ks_clg_k463",
		"ks_clg_k064",
		"ks_clg_k164",
		"ks_clg_k065",
		"ks_clg_k165",
		"ks_clg_k066",
		"ks_clg_k166",
		"ks_clg_k067",

		"ks_clg_k167",
		"ks_clg_k068",
		"ks_clg_k069",
		"ks_clg_k070",
		"ks_clg_k071",
        "ks_clg_k080",
        "ks_clg_k081",
        "ks_clg_k082",
        "ks_clg_k083",
    };

    /// <summary>
    /// 体格パス配列
    /// </summary>
    private string[] path_body = new string[] {
        "Normal",
        "Tall",
        "Power",
        "Woman"
    };

    /// <summary>
    /// スペシャルパス配列
    /// </summary>
    private string[] path_array_sp = new string[]{
        "ふぁいやーぶりっつ",
        "πいんふぃにてぃ",
        "B・Lすぱいらる",
        "ごーじゃすぼーる",
        "れんごくせんきゅう",
		"きゅうしよせんねんとうきゅう",
		"きあいなげ",

		"ぶるーいんぱくと",
		"らびっとかきーん！",
		"せんしゅでーたID",
		"さいれんとすいんぐ",
		"ばーにんぐぶろ",
		"いあいぬきすいんぐ",
		"きあいうち",
    };

    /// <summary>
    /// レアリティ配列
    /// </summary>
    private string[] path_rare = new string[] {
        "SR01",
        "SR02",
        "SSR01",
        "SSR02",
        "UR"
    };

    /// <summary>
    /// The SPECIAL-mode dropdown index indexes this array directly, so its order must match
    /// path_array_sp (14 entries each). path01 is the folder under m_ScenePath and path02 the
    /// camera suffix joined after the body and rarity parts; the two 007 entries have no leading
    /// slash on path02 and get their own path form in PlayMotionData.
    /// </summary>
    private SpecialData[] data = new SpecialData[] {
        new SpecialData(0,"ks_psk/001/","/cam/ks_psk_k001_cam"),
        new SpecialData(0,"ks_psk/002/","/cam/ks_psk_k002_cam"),
        new SpecialData(0,"ks_psk/003/","/cam/ks_psk_k003_cam"),
        new SpecialData(0,"ks_psk/004/","/cam/ks_psk_k004_cam"),
        new SpecialData(0,"ks_psk/005/","/cam/ks_psk_k005_cam"),

        new SpecialData(0,"ks_psk/006/","/cam/ks_psk_k006_cam"),
        new SpecialData(0,"ks_psk/007/","cam/ks_psk_k007_cam"),

        new SpecialData(1,"ks_bsk/001/","/cam/ks_bsk_k001_cam"),
        new SpecialData(1,"ks_bsk/002/","/cam/ks_bsk_k002_cam"),
        new SpecialData(1,"ks_bsk/003/","/cam/ks_bsk_k003_cam"),

        new SpecialData(1,"ks_bsk/004/","/cam/ks_bsk_k004_cam"),
        new SpecialData(1,"ks_bsk/005/","/cam/ks_bsk_k005_cam"),
        new SpecialData(1,"ks_bsk/006/","/cam/ks_bsk_k006_cam"),
        new SpecialData(1,"ks_bsk/007/","cam/ks_bsk_k007_cam"),
    };
    
    /// <summary>
    /// 再生オブジェクト
    /// </summary>
    private GameObject m_PlayObject;

    /// <summary>
    /// モード
    /// </summary>
    private enum eMode
    {
        /// <summary>
        /// SCENE is the zero value, so an unset m_Mode starts in scene mode.
        /// </summary>
        SCENE = 0,
        SPECIAL
    }
    /// <summary>
    /// Flipped only by SwitchMenu; every switch in this class branches on it.
    /// </summary>
    private eMode m_Mode;
    /// <summary>
    /// 表示用プレイヤーインデックス
    /// </summary>
    private int m_Player;
    /// <summary>
    /// 表示用体格インデックス
    /// </summary>
    private int m_Body;
    /// <summary>
    /// 表示用レアリティインデックス
    /// </summary>
    private int m_Rare;

    /// <summary>
    /// プレイヤーデータクラス
    /// </summary>
    private class SpecialData
    {
        /// <summary>
        /// 0 shows the pitcher model; any other value shows the batter.
        /// </summary>
        public int data;
        public string path01;
        public string path02;

        public SpecialData(int _data, string _path01, string _path02)
        {
            data = _data;
            path01 = _path01;
            path02 = _path02;
        }
    }


    /// <summary>
    /// Builds one random team as JSON and deserializes it twice, so both sides get separate objects
    /// with identical contents before the models are preloaded.
    /// </summary>
    void Start()
    {
        m_Body = 0;

        // 編成データ生成
        cTeamDataCreator _creator = new cTeamDataCreator();
        string _gametest = _creator.CreateTeamDataRandom(cGlobalData.opponentrank, cGlobalData.opponentname);

        // 対戦
        cGlobalData.gameTeamData[0] = new cTeamData();
        cGlobalData.gameTeamData[1] = new cTeamData();
        cTeamDataJson data0 = JsonUtility.FromJson<cTeamDataJson>(_gametest);
        cTeamDataJson data1 = JsonUtility.FromJson<cTeamDataJson>(_gametest);
        cGlobalData.gameTeamData[0].SetTeamDataJson(data0);
        cGlobalData.gameTeamData[1].SetTeamDataJson(data1);

        cModelLoad _load = GameObject.Find("ModelLoad").GetComponent<cModelLoad>();
        _load.PreLoad();
    }

    /// <summary>
    /// Rebuilds the dropdown each time the object is enabled, using the current mode and indices.
    /// </summary>
    private void OnEnable()
    {
        SetDropDownMenu();
    }

    void Update()
    {

    }


    /// <summary>
    /// モードに応じて表示オブジェクトインデックスを切り替える
    /// </summary>
    /// <param name="result">切り替え値</param>
    public void OnValueChanged(int result)
    {
        switch(m_Mode)
        {
            case eMode.SCENE:
                m_Pitcher.SetActive(false);
                m_Batter.SetActive(false);

                // Only the bare scene name is stored; PlayMotionData adds the folder and body
                // segments.
                m_Path = m_FileList[result].text;
                break;

            case eMode.SPECIAL:
                // In SPECIAL mode the dropdown index is the index into data.
                m_Player = result;

                // Example: m_Player 0 and m_Rare 2 give
                // ".../SceneData/ks_psk/001/SSR01/cam/ks_psk_k001_cam". There is no body segment
                // here; PlayMotionData rebuilds the path itself.
                string _path = this.m_ScenePath + string.Empty + data[m_Player].path01 + path_rare[m_Rare] + data[m_Player].path02;
                if(data[m_Player].path02 == string.Empty)
                {
                    _path = this.m_ScenePath + string.Empty + data[m_Player].path01;
                }
                m_Path = _path;

                if (data[m_Player].data == 0)
                {
                    m_Pitcher.SetActive(true);
                    m_Batter.SetActive(false);
                }
                else
                {
                    m_Pitcher.SetActive(false);
                    m_Batter.SetActive(true);
                }
                break;
        }
    }


    /// <summary>
    /// モーションを確認ボタン
    /// </summary>
    public void PlayMotionData()
    {
        // 古いのを削除
        if(m_PlayObject != null)
        {
            // Removes the previous preview, so at most one played object exists at a time.
            Destroy(m_PlayObject);
        }

        // Example: m_Body 1 and m_Path "ks_clg_k003" give ".../SceneData/ks_clg/Tall/ks_clg_k003".
        string _path = this.m_ScenePath + "ks_clg/" + path_body[m_Body] + "/" + m_Path;
        Object _load = null;

        switch(m_Mode)
        {
            case eMode.SCENE:
                // Left-handed lookup order: chosen body with "_L", chosen body plain, Normal with
                // "_L", then Normal plain. The first non-null result wins.
                if (this.m_bLefty)
                {
                    _load = LoadObject(_path + "_L");
                    if (_load == null)
                    {
                        _path = this.m_ScenePath + "ks_clg/" + path_body[m_Body] + "/" + m_Path;
                        _load = LoadObject(_path);
                        if (_load == null)
                        {
                            _path = this.m_ScenePath + "ks_clg/" + path_body[0] + "/" + m_Path + "_L";
                            _load = LoadObject(_path);
                            if(_load == null)
                            {
                                _path = this.m_ScenePath + "ks_clg/" + path_body[0] + "/" + m_Path;
                                _load = LoadObject(_path);
                            }
                        }
                    }
                }
                else
                {
                    // Right-handed lookup tries the chosen body, then falls back to the Normal
                    // folder.
                    _load = LoadObject(_path) as GameObject;
                    if (_load == null)
                    {
                        _path = this.m_ScenePath + "ks_clg/" + path_body[0] + "/" + m_Path;
                        _load = LoadObject(_path) as GameObject;
                    }
                }
                break;

            case eMode.SPECIAL:
                // Example: m_Player 7 (ks_bsk/001), m_Body 2, m_Rare 4 give
                // ".../ks_bsk/001/Power/UR/cam/ks_bsk_k001_cam".
                string _path2 = this.m_ScenePath + string.Empty + data[m_Player].path01 + path_body[m_Body] + "/" + path_rare[m_Rare] + data[m_Player].path02;
                // The 007 folders skip the rarity segment, giving
                // ".../ks_psk/007/Normal/cam/ks_psk_k007_cam".
                if(data[m_Player].path01 == "ks_psk/007/" || data[m_Player].path01 == "ks_bsk/007/")
                {
                    _path2 = this.m_ScenePath + string.Empty + data[m_Player].path01 + path_body[m_Body] + "/" + data[m_Player].path02;
                }
                _path = _path2;
    
                _load = LoadObject(_path) as GameObject;
                // The fallback drops the body segment; for the 007 folders it also drops the
                // rarity.
                if (_load == null)
                {
                    _path2 = this.m_ScenePath + string.Empty + data[m_Player].path01 + path_rare[m_Rare] + data[m_Player].path02;
                    if (data[m_Player].path01 == "ks_psk/007/" || data[m_Player].path01 == "ks_bsk/007/")
                    {
                        _path2 = this.m_ScenePath + string.Empty + data[m_Player].path01 + data[m_Player].path02;
                    }
                    _path = _path2;

                    _load = LoadObject(_path) as GameObject;
                }
                // In SPECIAL mode m_Path ends up holding the full path that was tried last.
                m_Path = _path;
                break;
        }

        m_PlayObject = Instantiate(_load) as GameObject;

        switch (m_Mode)
        {
            case eMode.SCENE:
                m_Pitcher.SetActive(false);
                m_Batter.SetActive(false);
                break;

            case eMode.SPECIAL:
                if (data[m_Player].data == 0)
                {
                    m_Pitcher.SetActive(true);
                    m_Batter.SetActive(false);
                    // With worldPositionStays false, the object's local transform is kept relative
                    // to the model it is attached to.
                    m_PlayObject.transform.SetParent(m_Pitcher.transform, false);
                }
                else
                {
                    m_Pitcher.SetActive(false);
                    m_Batter.SetActive(true);
                    m_PlayObject.transform.SetParent(m_Batter.transform, false);
                }
                break;
        }
    }

    /// <summary>
    /// オブジェクトを読み込む
    /// </summary>
    /// <param name="_path">読み込みパス</param>
    /// <returns></returns>
    private Object LoadObject(string _path)
    {
        return null;
    }

    /// <summary>
    /// ドロップダウンメニュー情報を設定する
    /// </summary>
    public void SetDropDownMenu()
    {
        // Cleared first, so switching modes replaces the options instead of appending to them.
        m_FileList.Clear();

        switch(m_Mode)
        {
            case eMode.SCENE:
                for (int i = 0; i < path_array.Length; i++)
                {
                    Dropdown.OptionData _option = new Dropdown.OptionData();
                    // The option text is the entry with any directory and extension removed;
                    // SCENE-mode OnValueChanged reads this text back as m_Path.
                    _option.text = Path.GetFileNameWithoutExtension(path_array[i]);
                    this.m_FileList.Add(_option);
                }
                // m_Path starts at the first scene name.
                m_Path = path_array[0];

                m_Text.text = "シーン";

                m_Pitcher.SetActive(false);
                m_Batter.SetActive(false);
                break;

            case eMode.SPECIAL:
                for (int i = 0; i < path_array_sp.Length; i++)
                {
                    Dropdown.OptionData _option = new Dropdown.OptionData();
                    _option.text = Path.GetFileNameWithoutExtension(path_array_sp[i]);
                    this.m_FileList.Add(_option);
                }
                // Uses whatever m_Player, m_Body and m_Rare were left by earlier selections.
                m_Path = this.m_ScenePath + string.Empty + data[m_Player].path01 + path_body[m_Body] + "/" + path_rare[m_Rare] + data[m_Player].path02;
                m_Text.text = "スペシャル";

                if (data[m_Player].data == 0)
                {
                    m_Pitcher.SetActive(true);
                    m_Batter.SetActive(false);
                }
                else
                {
                    m_Pitcher.SetActive(false);
                    m_Batter.SetActive(true);
                }

                break;
        }

        // The list is still built when no dropdown is assigned; only the UI update is skipped.
        if (m_Dropdown != null)
        {
            m_Dropdown.ClearOptions();
            m_Dropdown.AddOptions(m_FileList);
        }
    }

    /// <summary>
    /// レアリティ設定
    /// </summary>
    /// <param name="result"></param>
    public void SetDropDownRare(int result)
    {
        // Stored in either mode, so a later switch to SPECIAL uses it.
        m_Rare = result;

        if(m_Mode == eMode.SPECIAL)
        {
            m_Path = this.m_ScenePath + string.Empty + data[m_Player].path01 + path_body[m_Body] + "/" + path_rare[m_Rare] + data[m_Player].path02;
        }
    }

    public void SetDropDownHeight(int result)
    {
        // Indices beyond path_body (4 and up) use the Normal folder for path lookups, while the
        // team data below treats exactly 4 as random.
        m_Body = result < path_body.Length ? result : 0;

        // 削除
        Transform _team0 = GameObject.Find("MyTeam").transform;
        Transform _team1 = GameObject.Find("EnemyTeam").transform;
        int i;
        // The loop is bounded by MyTeam's child count for both teams, so EnemyTeam needs at least
        // as many children.
        for (i = 0; i < _team0.childCount; ++i)
        {
            DestroyObject(_team0.GetChild(i).gameObject);
            DestroyObject(_team1.GetChild(i).gameObject);
        }

        // 編成データ生成
        cTeamDataCreator _creator = new cTeamDataCreator();
        string _gametest = _creator.CreateTeamDataRandom(cGlobalData.opponentrank, cGlobalData.opponentname);

        // 対戦
        cGlobalData.gameTeamData[0] = new cTeamData();
        cGlobalData.gameTeamData[1] = new cTeamData();
        cTeamDataJson data0 = JsonUtility.FromJson<cTeamDataJson>(_gametest);
        cTeamDataJson data1 = JsonUtility.FromJson<cTeamDataJson>(_gametest);

        bool _random = false;
        if(result == 4)
        {
            _random = true;
        }

        for (i = 0; i < data0.Teammember.Count; ++i)
        {
            if(_random)
            {
                // The integer Random.Range excludes its maximum, so each member gets a body from 0
                // to 3.
                data0.Teammember[i].Body = UnityEngine.Random.Range(0, 4);
                data1.Teammember[i].Body = UnityEngine.Random.Range(0, 4);
            }
            else
            {
                // Any result other than 4, including values above it, is written to every member
                // unchanged.
                data0.Teammember[i].Body = result;
                data1.Teammember[i].Body = result;
            }
        }

        cGlobalData.gameTeamData[0].SetTeamDataJson(data0);
        cGlobalData.gameTeamData[1].SetTeamDataJson(data1);

        cModelLoad _load = GameObject.Find("ModelLoad").GetComponent<cModelLoad>();
        _load.PreLoad();

        // Deferred by 0.1 s so the swap runs after the destroyed children are gone (Destroy takes
        // effect at frame end) and after the new preload.
        Invoke("ChangeUpSceneModel", 0.1f);
    }

    public void ChangeUpSceneModel()
    {
        // 上申ビューを更新
        GameObject _pitcher = GameObject.Find("UpScene/Pitcher");
        // Removes the current displayed model (first child) before the fresh copy is parented in.
        Destroy(_pitcher.transform.GetChild(0).gameObject);
        // Copies the preloaded MyTeam "Pitcher" and, below, EnemyTeam's first child, so the view
        // reflects the body type just applied.
        m_Pitcher = Instantiate<GameObject>(GameObject.Find("ModelLoad/MyTeam").transform.FindChild("Pitcher").gameObject);
        // Assigning parent keeps the world position, so localPosition is reset to zero afterwards.
        m_Pitcher.transform.parent = _pitcher.transform;
        m_Pitcher.transform.localPosition = Vector3.zero;
        m_Pitcher.GetComponent<Animator>().runtimeAnimatorController = m_PitcherAnimation;

        GameObject _batter = GameObject.Find("UpScene/Batter/BatterPosition");
        Destroy(_batter.transform.GetChild(0).gameObject);
        m_Batter = Instantiate<GameObject>(GameObject.Find("ModelLoad/EnemyTeam").transform.GetChild(0).gameObject);
        m_Batter.transform.parent = _batter.transform;
        m_Batter.transform.localPosition = Vector3.zero;
        m_Batter.transform.localEulerAngles = Vector3.zero;
        m_Batter.GetComponent<Animator>().runtimeAnimatorController = m_BatterAnimation;
    }

    public void SwitchMenu()
    {
        if (m_PlayObject != null)
        {
            Destroy(m_PlayObject);
        }
        // Toggles between the two modes.
        m_Mode = ((int)eMode.SCENE == (int)m_Mode ? eMode.SPECIAL : eMode.SCENE);

        // Rebuilds the options for the new mode.
        SetDropDownMenu();
    }

    /// <summary>
    /// 左利きをアバターに適応させる
    /// </summary>
    /// <param name="_flag"></param>
    public void SwitchLefty(bool _flag)
    {
        Transform _team0 = GameObject.Find("MyTeam").transform;
        int i;
        cMotionHandControl _control;
        for (i = 0; i < _team0.childCount; ++i)
        {
            // Every child of both teams must carry cMotionHandControl.
            _control = _team0.transform.GetChild(i).GetComponent<cMotionHandControl>();
            _control.SetLefty(_flag);
        }
        _team0 = GameObject.Find("EnemyTeam").transform;
        for (i = 0; i < _team0.childCount; ++i)
        {
            _control = _team0.transform.GetChild(i).GetComponent<cMotionHandControl>();
            _control.SetLefty(_flag);
        }

        // 左右の表示を反転
        GameObject _pitcher = GameObject.Find("UpScene/Pitcher");
        Vector3 _scale = _pitcher.transform.localScale;
        // Negating x mirrors the view. This toggles on each call, so two calls with the same flag
        // restore the original orientation while m_bLefty stays set.
        _scale.x *= -1.0f;
        _pitcher.transform.localScale = _scale;
        GameObject _batter = GameObject.Find("UpScene/Batter");
        _scale = _batter.transform.localScale;
        _scale.x *= -1.0f;
        _batter.transform.localScale = _scale;

        // Read by PlayMotionData to choose the "_L" lookup order.
        m_bLefty = _flag;
    }
}
