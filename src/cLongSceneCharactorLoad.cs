/*
 * Fills one character slot in a long scene by copying a player model that already exists elsewhere
 * in the hierarchy and parenting the copy under this object. On enable, the copy comes from the
 * ModelLoad team nodes or the UpScene holders. Which model is copied depends on m_Position and on
 * the game state read through pGameMain. A reduced loader serves the team screen when no UpScene
 * exists. After loading, the animator controller is chosen and a left-handed model is mirrored,
 * either on this object or on its parent. The parent can also be turned toward the bench or moved
 * for the alternate park. Once a model child is present, later enables only report a defense skill
 * to the game main.
 */
using UnityEngine;
public class cLongSceneCharactorLoad : MonoBehaviour {

    /// <summary>
    /// ロングシーンで使用するキャラクター位置
    /// ★LongSceneCharactorListと合わせること
    /// </summary>
    enum ePOSITION
    {
        /// <summary>
        /// Order matters here. The nine fielder names line up with mainposition minus one and with
        /// cOrderFormData.ePOSITION minus one, and each name is also looked up as a child object
        /// name under the team nodes.
        /// </summary>
        Pitcher,
        Catcher,
        First,
        Second,
        Third,
        Short,
        Left,
        Center,
        Right,
        Batter,
        Runner1,
        Runner2,
        Runner3,
        Umpier,
        SecondORShort,     // ★結果シーンの2or6(二塁打か三塁打用)
        NextBatter,                 // ★次バッター
    }

    /// <summary>
    /// Passed to SetDefenseSkill as its integer value, so None is 0, Left 1, Center 2 and Right 3.
    /// </summary>
    enum eSkillPosition
    { 
        None,
        Left,
        Center,
        Right,
    }
    //================================================
    //
    //変数宣言
    //
    //================================================
    [SerializeField]
    ePOSITION 
        m_Position;
    [SerializeField]
    RuntimeAnimatorController
        m_Controller;        //!< モデルにつけるコントローラー
    [SerializeField]
    RuntimeAnimatorController
        m_ControllerLefty;   //!< モデルにつける左投げ用コントローラー

    Transform m_MyTeamNode;
    Transform m_EnemyTeamNode;
    /// <summary>
    /// Overwritten from the source model's cMotionHandControl whenever a fielder or SecondORShort
    /// model is found. If none is found, the serialized value stays and still drives mirroring and
    /// the choice of controller.
    /// </summary>
    [SerializeField]
    bool
        m_bLefty;            //!< ピッチャーが左投げかどうか
    /// <summary>
    /// Together with a left-handed model, this moves the mirroring from this object to the parent
    /// in ChangeLefty, and it keeps SetAnimation on the normal controller.
    /// </summary>
    [SerializeField]
    bool
        m_bChangeLefty;      //!< 左投げ用のキャラクターモデルに変更する
    [SerializeField]
    bool
        m_BackBench;         //!< ベンチ前で応援させるかどうか
    [SerializeField]
    bool
        m_bHomerunEffect;    //!< ホームランエフェクトを表示する
    [SerializeField]
    bool
        m_bDefenseSkill;     // ★守備アビリティ発動（守備リザルトシーンのみ）
    /// <summary>
    /// Sent only when m_bDefenseSkill is set and this object already holds a model child.
    /// </summary>
    [SerializeField]
    eSkillPosition
        m_bDefenseSkillPositon;
    [SerializeField]
    bool
        m_bOffsetKoshien;    // ★座標を甲子園の座標にずらす
    /// <summary>
    /// Assigned as the parent's local position, replacing it rather than adding to it.
    /// </summary>
    [SerializeField]
    Vector3
        m_OffsetPosition;    // ★位置修正用

    cGameMain
        m_GameMain;

    /// <summary>
    /// Looks up the game main object by name on first use and caches it. While that object is
    /// missing, each access searches again and returns null.
    /// </summary>
    cGameMain pGameMain
    {
        get
        {
            if(m_GameMain == null)
            {
                GameObject _GameMainObj = GameObject.Find("BaseBallGameMain");
                if (_GameMainObj != null) m_GameMain = _GameMainObj.GetComponent<cGameMain>();
            }
            return m_GameMain;
        }
    }

    void OnEnable()
    {
        // A child means an earlier enable already parented a model here. Loading is skipped, so
        // repeated enables do not stack copies, and only the defense skill is reported.
        if (this.transform.childCount != 0)
        {// 親情報を持ってきた　自コンポーネント
            if (m_bDefenseSkill)
            {
                cOrderFormData.ePOSITION ePos = cOrderFormData.ePOSITION.NONE;
                switch (m_Position)
                {
                    case ePOSITION.Pitcher:
                    case ePOSITION.Catcher:
                    case ePOSITION.First:
                    case ePOSITION.Second:
                    case ePOSITION.Third:
                    case ePOSITION.Short:
                    case ePOSITION.Left:
                    case ePOSITION.Center:
                    case ePOSITION.Right:
                    case ePOSITION.Batter:
                        // Shifts each value by one: Pitcher (0) becomes 1 and Batter (9) becomes
                        // 10 in cOrderFormData.ePOSITION. Runners, the umpire and the remaining
                        // slots keep NONE.
                        ePos = (cOrderFormData.ePOSITION)(m_Position + 1);
                        break;
                }
                pGameMain.SetDefenseSkill(ePos, (int)m_bDefenseSkillPositon);
            }
            return;
        }

        // The presence of this path decides which loader runs. The team-screen loader only handles
        // the nine fielder slots.
        GameObject _UpScene = GameObject.Find("Temporary/3D/UpScene");
        if (_UpScene == null)
        {// チーム画面
            GetModelDataCampion();
        }
        else
        {// ロングシーン
            GetModelData();
        }

        // These run even when no model was loaded. SetAnimation then returns at once, but
        // ChangeLefty still mirrors the parent if both lefty flags are set.
        SetAnimation();
        ChangeLefty();

        if (m_BackBench)
        {// ベンチ前で応援
            SetBackBench();
        }

        if (m_bOffsetKoshien)
        {
            OffsetCharactorInKoshien();
        }
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// モデルデータ読み込み
    /// </summary>
    void GetModelData()
    {// リアルタイム画面

        // モデルのロード場所
        Transform Myteam = null, Emyteam = null;
        // The fielding side's models are read from Myteam and the batting side's from Emyteam.
        // When the inning parity equals playerteam the player bats, so the two nodes are swapped.
        // Without a game main, the MyTeam node fields.
        if (pGameMain == null || pGameMain.pGameData.m_Count.ining % 2 != cGlobalData.playerteam)
        {
            Myteam = GameObject.Find("ModelLoad/MyTeam").transform;
            Emyteam = GameObject.Find("ModelLoad/EnemyTeam").transform;
        }
        else
        {
            Emyteam = GameObject.Find("ModelLoad/MyTeam").transform;
            Myteam = GameObject.Find("ModelLoad/EnemyTeam").transform;
        }
        //打者位置の取得
        int _CurrentBatter = 0;	    //現在打席中の選手の打順かな？
        int _NextBatterIndex = 0;	    //次に打席に立つ打順かな？
        string Runner1 = string.Empty, Runner2 = string.Empty, Runner3 = string.Empty, NextBatter = string.Empty;

        // Without a game main, all three runner slots get fixed model names and the next batter
        // stays empty.
        if (GameObject.Find("BaseBallGameMain") == null)
        { //////ゲームメイン以外だったら
            Runner1 = "Center";
            Runner2 = "Left";
            Runner3 = "Second";
            _NextBatterIndex = (_CurrentBatter + 1) % 9;
        }
        else
        {	 ///////////////////ゲームメインだったら
            // Even innings use the top-half batter counter and odd innings the bottom-half one.
            if (pGameMain.GetGameData().m_Count.ining % 2 == 0)
            {   // 表
                _CurrentBatter = pGameMain.GetGameData().m_Count.topbatter;
            }
            else
            {   // 裏
                _CurrentBatter = pGameMain.GetGameData().m_Count.botbatter;
            }
            // Wraps around the nine-man order, so a current batter of 8 gives 0.
            _NextBatterIndex = (_CurrentBatter + 1) % 9;

            if (pGameMain.GetGameData().m_Count.ining % 2 == cGlobalData.playerteam)
            { // プレイヤーの攻撃
                // A buffer entry of -1 means the base is empty and its name stays empty. Otherwise
                // the order slot's mainposition minus one becomes an ePOSITION name; for example,
                // mainposition 6 gives 5, "Short", which is the child looked up under Emyteam.
                // Team data 0 is read while the player bats and team data 1 while the CPU bats.
                if (pGameMain.m_RunnerBuffer[0] != -1) Runner1 = ((ePOSITION)(cGlobalData.gameTeamData[0].GetOrderMemberToBatterFromOrder(pGameMain.m_RunnerBuffer[0]).mainposition - 1)).ToString();
                if (pGameMain.m_RunnerBuffer[1] != -1) Runner2 = ((ePOSITION)(cGlobalData.gameTeamData[0].GetOrderMemberToBatterFromOrder(pGameMain.m_RunnerBuffer[1]).mainposition - 1)).ToString();
                if (pGameMain.m_RunnerBuffer[2] != -1) Runner3 = ((ePOSITION)(cGlobalData.gameTeamData[0].GetOrderMemberToBatterFromOrder(pGameMain.m_RunnerBuffer[2]).mainposition - 1)).ToString();
                NextBatter = ((ePOSITION)(cGlobalData.gameTeamData[0].GetOrderMemberToBatterFromOrder(_NextBatterIndex).mainposition - 1)).ToString();
            }
            else
            {			// CPUの攻撃
                if (pGameMain.m_RunnerBuffer[0] != -1) Runner1 = ((ePOSITION)(cGlobalData.gameTeamData[1].GetOrderMemberToBatterFromOrder(pGameMain.m_RunnerBuffer[0]).mainposition - 1)).ToString();	//★ポジション番号から名前に
                if (pGameMain.m_RunnerBuffer[1] != -1) Runner2 = ((ePOSITION)(cGlobalData.gameTeamData[1].GetOrderMemberToBatterFromOrder(pGameMain.m_RunnerBuffer[1]).mainposition - 1)).ToString();
                if (pGameMain.m_RunnerBuffer[2] != -1) Runner3 = ((ePOSITION)(cGlobalData.gameTeamData[1].GetOrderMemberToBatterFromOrder(pGameMain.m_RunnerBuffer[2]).mainposition - 1)).ToString();
                NextBatter = ((ePOSITION)(cGlobalData.gameTeamData[1].GetOrderMemberToBatterFromOrder(_NextBatterIndex).mainposition - 1)).ToString();	
            }
        }

        GameObject _ModelResource = null;
        cMotionHandControl _MotionHandControl = null;
        switch (m_Position)
        {
            case ePOSITION.Pitcher:
            case ePOSITION.Catcher:
            case ePOSITION.First:
            case ePOSITION.Second:
            case ePOSITION.Third:
            case ePOSITION.Short:
            case ePOSITION.Left:
            case ePOSITION.Center:
            case ePOSITION.Right:
                // Fielders are found under the fielding side's node by their enum name.
                Transform _FindChar = Myteam.FindChild(m_Position.ToString());
                if (_FindChar == null)
                {
                    // Only the pitcher and the catcher fall back to the first child of their
                    // UpScene holder. Any other missing fielder leaves no model.
                    if (m_Position == ePOSITION.Pitcher)
                    {// リリーフ投手のときピッチャー位置になかったら投手モデルを探す
                        _FindChar = GameObject.Find("3D").transform.FindChild("UpScene/Pitcher").GetChild(0);
                    }
                    else if (m_Position == ePOSITION.Catcher)
                    {
                        _FindChar = GameObject.Find("3D").transform.FindChild("UpScene/Catcher").GetChild(0);
                    }
                }

                // Unity's bool conversion is false for a missing or destroyed object.
                if ((bool)_FindChar)
                {
                    // The source model stays where it is. Only the copy is moved under this
                    // object.
                    _ModelResource = (GameObject)GameObject.Instantiate(_FindChar.gameObject);
                    _MotionHandControl = _FindChar.GetComponent<cMotionHandControl>(); //左投げ右打ちのデータ取ってくるのに必要
                    m_bLefty = _MotionHandControl.GetLefty();
                }
                // A left-handed model that is not being swapped is mirrored by negating this
                // object's x scale.
                if (m_bLefty && !m_bChangeLefty)
                {
                    Vector3 _Scale = this.transform.localScale;
                    _Scale.x = _Scale.x * -1.0f;
                    this.transform.localScale = _Scale;
                }
                break;
            case ePOSITION.SecondORShort:
                // This slot always shows the shortstop's model.
                Transform _PersonalAttack = Myteam.FindChild(ePOSITION.Short.ToString());
                if ((bool)_PersonalAttack)
                {
                    _ModelResource = (GameObject)GameObject.Instantiate(_PersonalAttack.gameObject);
                    _MotionHandControl = _PersonalAttack.GetComponent<cMotionHandControl>(); //左投げ右打ちのデータ取ってくるのに必要
                    m_bLefty = _MotionHandControl.GetLefty();
                }
                if (m_bLefty && !m_bChangeLefty)
                {
                    Vector3 _Scale = this.transform.localScale;
                    _Scale.x = _Scale.x * -1.0f;
                    this.transform.localScale = _Scale;
                }
                break;
            case ePOSITION.Batter:
                Transform _Batter = Myteam.FindChild(m_Position.ToString());
                // The batter always comes from the first child of UpScene/Batter/BatterPosition.
                _Batter = GameObject.Find("3D").transform.FindChild("UpScene/Batter/BatterPosition").GetChild(0);
                if ((bool)_Batter)
                {
                    _ModelResource = (GameObject)GameObject.Instantiate(_Batter.gameObject);
                }
                break;
            case ePOSITION.Runner1:
                // An empty name means no runner on that base, so nothing is loaded and the early
                // return below skips the setup.
                if (Runner1 != string.Empty)
                {
                    Transform _Runner1 = Emyteam.FindChild(Runner1);
                    if ((bool)_Runner1)
                    {
                        _ModelResource = (GameObject)GameObject.Instantiate(_Runner1.gameObject);
                    }
                }
                break;
            case ePOSITION.Runner2:
                if (Runner2 != string.Empty)
                {
                    Transform _Runner2 = Emyteam.FindChild(Runner2);
                    if ((bool)_Runner2)
                    {
                        _ModelResource = (GameObject)GameObject.Instantiate(_Runner2.gameObject);
                    }
                }
                break;
            case ePOSITION.Runner3:
                if (Runner3 != string.Empty)
                {
                    Transform _Runner3 = Emyteam.FindChild(Runner3);
                    if ((bool)_Runner3)
                    {
                        _ModelResource = (GameObject)GameObject.Instantiate(_Runner3.gameObject);
                    }
                }
                break;
            case ePOSITION.NextBatter:   // 次打者
                // Empty whenever there is no game main, so no next batter appears in that case.
                if (NextBatter != string.Empty)
                {
                    Transform _NextBatter = Emyteam.FindChild(NextBatter);
                    if ((bool)_NextBatter)
                    {
                        _ModelResource = (GameObject)GameObject.Instantiate(_NextBatter.gameObject);
                    }
                }
                break;
        }

        // With nothing loaded, this object stays childless, which the later animation and texture
        // steps check for.
        if (_ModelResource == null) return;

        _ModelResource.transform.parent = this.transform;
        _ModelResource.transform.localEulerAngles = Vector3.zero;
        _ModelResource.transform.localPosition = Vector3.zero;
        // Every copy gets a fixed local scale of 100, whatever the source's scale was.
        _ModelResource.transform.localScale = new Vector3(100, 100, 100);

        cMotionHandControl _ModelMotionHandControl = _ModelResource.transform.GetComponent<cMotionHandControl>();
        if (_ModelMotionHandControl != null)
        {
            if (m_Position == ePOSITION.Catcher)
            {
                _ModelMotionHandControl.SetCatcherObject();
            }
            else if ((int)m_Position >= (int)(ePOSITION.Batter) && (int)m_Position <= (int)(ePOSITION.Runner3))
            {
                _ModelMotionHandControl.SetRunnerObject();
            }
            else
            {
                _ModelMotionHandControl.SetPitcherObject();
            }
        }
        else
        {
            // Logged when the copied model has no cMotionHandControl. The copy stays parented
            // anyway.
            Debug.LogError("ロングシーンのモデル読み込みに失敗");
        }
    }

    void GetModelDataCampion()
    {//休み時間などの他の画面
        // モデルのロード場所
        Transform Myteam = null;
        Myteam = GameObject.Find("ModelLoad/MyTeam").transform;

        // True when MyTeam holds a pitcher or a catcher node, and false only when both are
        // missing.
        bool _Pitcher = true;
        if (Myteam.FindChild("Pitcher") == null && Myteam.FindChild("Catcher") == null)
        {
            _Pitcher = false;
        }

        GameObject _ModelResource = null;
        cMotionHandControl _MotionHandControl = null;
        switch (m_Position)
        {
            case ePOSITION.Pitcher:
            case ePOSITION.Catcher:
            case ePOSITION.First:
            case ePOSITION.Second:
            case ePOSITION.Third:
            case ePOSITION.Short:
            case ePOSITION.Left:
            case ePOSITION.Center:
            case ePOSITION.Right:
                Transform _FindChar = Myteam.FindChild(m_Position.ToString());
                if (_FindChar == null)
                {
                    if (m_Position == ePOSITION.Pitcher)
                    {// リリーフ投手のときピッチャー位置になかったら投手モデルを探す
                        // If the catcher exists but the pitcher does not, the bench batter stands
                        // in. With both missing, the UpScene pitcher is used.
                        if (_Pitcher)
                        {
                            _FindChar = GameObject.Find("3D").transform.FindChild("UpScene/Batter/BatterPosition").GetChild(0);
                        }
                        else
                        {
                            _FindChar = GameObject.Find("3D").transform.FindChild("UpScene/Pitcher").GetChild(0);
                        }
                    }
                    else if (m_Position == ePOSITION.Catcher)
                    {
                        if (_Pitcher)
                        {
                            _FindChar = GameObject.Find("3D").transform.FindChild("UpScene/Batter/BatterPosition").GetChild(0);
                        }
                        else
                        {
                            _FindChar = GameObject.Find("3D").transform.FindChild("UpScene/Catcher").GetChild(0);
                        }
                    }
                    else
                    {
                        // Any other fielder slot without a model falls back to the bench batter as
                        // well.
                        _FindChar = GameObject.Find("3D").transform.FindChild("UpScene/Batter/BatterPosition").GetChild(0);
                    }
                }

                // Catcherが見つからなかったらベンチにいるバッターになる

                if ((bool)_FindChar)
                {
                    _ModelResource = (GameObject)GameObject.Instantiate(_FindChar.gameObject);
                    _MotionHandControl = _FindChar.GetComponent<cMotionHandControl>(); //左投げ右打ちのデータ取ってくるのに必要
                    m_bLefty = _MotionHandControl.GetLefty();
                }
                if (m_bLefty && !m_bChangeLefty)
                {
                    Vector3 _Scale = this.transform.localScale;
                    _Scale.x = _Scale.x * -1.0f;
                    this.transform.localScale = _Scale;
                }
                break;
       }

        // Only the nine fielder slots load in this path, so any other m_Position ends at this
        // return.
        if (_ModelResource == null) return;

        _ModelResource.transform.parent = this.transform;
        _ModelResource.transform.localEulerAngles = Vector3.zero;
        _ModelResource.transform.localPosition = Vector3.zero;
        _ModelResource.transform.localScale = new Vector3(100, 100, 100);

        cMotionHandControl _ModelMotionHandControl = _ModelResource.transform.GetComponent<cMotionHandControl>();
        if (_ModelMotionHandControl != null)
        {
            if (m_Position == ePOSITION.Catcher)
            {
                _ModelMotionHandControl.SetCatcherObject();
            }
            else
            {
                _ModelMotionHandControl.SetPitcherObject();
            }
        }
        else
        {
            Debug.LogError("ロングシーンのモデル読み込みに失敗");
        }
    }

    /// <summary>
    /// アニメーション設定
    /// </summary>
    void SetAnimation()
    {
        // Without a model there is no Animator to set.
        if (this.transform.childCount == 0) return;
        GameObject _obj = this.transform.GetChild(0).gameObject;

        // 初期化
        _obj.GetComponent<Animator>().runtimeAnimatorController = null;
        // The lefty controller is taken only for a model mirrored on this object, and only if it
        // is assigned. Swapped and right-handed models use m_Controller.
        if (m_bLefty && !m_bChangeLefty && m_ControllerLefty != null)
        {
            _obj.GetComponent<Animator>().runtimeAnimatorController = m_ControllerLefty;
        }
        else
        {
            _obj.GetComponent<Animator>().runtimeAnimatorController = m_Controller;
        }
    }

    /// <summary>
    /// 左投げキャラを右投げキャラに変更
    /// </summary>
    void ChangeLefty()
    {
        if (m_bLefty && m_bChangeLefty)
        {
            // Mirrors the whole parent group so that the left-hander appears right-handed.
            Vector3 _parentScale = this.transform.parent.localScale;
            _parentScale.x = _parentScale.x * -1.0f;
            this.transform.parent.localScale = _parentScale;

            Transform _camera_ui = this.transform.parent.FindChild("camera_ui");
            if (_camera_ui != null)
            {
                // camera_ui sits under the parent, so flipping it a second time cancels the
                // parent's mirror and leaves it unmirrored.
                _parentScale = _camera_ui.localScale;
                _parentScale.x = _parentScale.x * -1.0f;
                _camera_ui.localScale = _parentScale;
            }
        }

        if (this.transform.childCount == 0) return;

        // マテリアルのテクスチャを反転
        cMotionHandControl _MotionHandControl = this.transform.GetChild(0).GetComponent<cMotionHandControl>();
        // Runs for every loaded model, left-handed or not. It passes false, whereas SetBackBench,
        // which runs after this in OnEnable, passes true.
        _MotionHandControl.ReversalTexture(false);
    }

    /// <summary>
    /// モデルを切り離す
    /// </summary>
    public void DetachModel()
    {
        if (this.transform.childCount == 0) return;
        
        Transform _obj = this.transform.GetChild(0);
        cModelData _data = _obj.GetComponent<cModelData>();
        if (_data == null)
        { // Noneが入っていたらこの処理は動かさない。
            return;
        }

        // Returns the model to the parent recorded in its cModelData, at zero local position and
        // at the sibling index stored in Batter. This object is left without a child, so the next
        // enable loads a fresh copy.
        _obj.parent = _data.Parent;
        _obj.localPosition = Vector3.zero;
        _obj.SetSiblingIndex(_data.Batter);
    }

    public void SetController(RuntimeAnimatorController _con)
    {
        // Takes effect only at the next SetAnimation, which runs on enable. An Animator that is
        // already set keeps its old controller.
        m_Controller = _con;
    }

    /// <summary>
    /// ベンチ前で応援
    /// </summary>
    void SetBackBench()
    {
        // Only on odd innings is the whole group mirrored to face the other bench; the texture
        // is reversed only when a model child is loaded.
        if (pGameMain.GetGameData().m_Count.ining % 2 == 1)
        {   // CPUが攻撃してて戻ってきたときベンチ前で応援。
            // Same parent and camera_ui double flip as in ChangeLefty. If both run, the two flips
            // of the parent cancel each other.
            Vector3 _parentScale = this.transform.parent.localScale;
            _parentScale.x = _parentScale.x * -1.0f;
            this.transform.parent.localScale = _parentScale;

            Transform _camera_ui = this.transform.parent.FindChild("camera_ui");
            if (_camera_ui != null)
            {
                _parentScale = _camera_ui.localScale;
                _parentScale.x = _parentScale.x * -1.0f;
                _camera_ui.localScale = _parentScale;
            }
            // マテリアルのテクスチャを反転
            if (this.transform.childCount == 0) return;
            cMotionHandControl _MotionHandControl = this.transform.GetChild(0).GetComponent<cMotionHandControl>();
            _MotionHandControl.ReversalTexture(true);
        }
    }

    /// <summary>
    /// ホームランエフェクトの表示
    /// </summary>
    void SetHomeRunEffect()
    {
		pGameMain.SetHomeRunEffect();
    }

    /// <summary>
    /// 親のLongSceneCharactorListでPlayMakerからこれを呼ぶ
    /// </summary>
    public void OnPlay()
    {
        // Only slots flagged for the home run trigger the effect when played, and doing so needs
        // the game main object.
        if (m_bHomerunEffect)
        { // ホームランのとき
            SetHomeRunEffect();
        }
    }

    /// <summary>
    /// 甲子園ボールのときキャラクター位置をずらす
    /// </summary>
    public void OffsetCharactorInKoshien()
    {
        GameObject _koshien = GameObject.Find("BallParck");
        // GetChild(1) requires the park object to have at least two children. The offset applies
        // only while that second child is active.
        if (_koshien != null && _koshien.transform.GetChild(1).gameObject.activeSelf)
        {
            this.transform.parent.localPosition = m_OffsetPosition;
        }
    }
}
