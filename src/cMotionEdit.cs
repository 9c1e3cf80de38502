/*
 * Lets the player edit the four-step pitching or batting motion of the selected character and
 * preview it on a 3D model. MotionListConnectStart asks the server for the available motions.
 * Notify passes the reply to MotionListConnenctSuccess, which keeps only IDs found in the Excel
 * motion tables and builds ID-to-index maps. It then calls Init, which picks pitcher or batter
 * mode from the character's main position, fills the four dropdowns and applies the motions to the
 * model. The dropdown handlers record motion IDs, ResetEditData restores the last saved set, and
 * SaveEditData commits the set and sends it to the server, whose reply also comes back through
 * Notify. OnEnable must have built m_NowCharaParam before the list reply arrives, because Init
 * reads it without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Library.Common;
using HutongGames.PlayMaker;

/// <summary>
/// モーションエディットクラス
/// </summary>
public class cMotionEdit : cMonoBehaviourEx
{
    /// <summary>
    /// Kept in m_EditMode, while methods taking a mode use the int constants below; both schemes
    /// use 0 for pitcher and 1 for batter.
    /// </summary>
    private enum eEditModo
    {
        PITCHER,    //投手
        BATTER      //打者
    }
    /// <summary>投手モード</summary>
    private readonly int MODE_PITCHER = 0;
    /// <summary>打者モード</summary>
    private readonly int MODE_BATTER = 1;

    /// <summary>
    /// Excel tables that hold every known motion; the server's list is filtered against them, so an
    /// ID missing here never reaches the dropdowns.
    /// </summary>
    [SerializeField]
    private cExcelData_MotionList m_PitcherMotionList;  //投手モーションリスト
    [SerializeField]
    private cExcelData_MotionList m_BatterMotionList;   //打者モーションリスト

    /// <summary>
    /// Assigned in the Inspector or through the Model property; most methods dereference it without
    /// a null check.
    /// </summary>
    [SerializeField]
    private cModelAnimation m_Model;                    //３Ｄモデルを操作するスクリプト

    /// <summary>
    /// Element i selects the motion for step i+1 and is read with the matching stepN field of a
    /// motion entry.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Dropdown[] m_Step = new UnityEngine.UI.Dropdown[4];   //ドロップダウン(各ステップのモーション選択)

    [SerializeField]
    private ScrollRect m_ModelRotateScroll;                        //モデルを左右に回転させるときに使うスクロールレクト
    /// <summary>
    /// Degrees of rotation per unit of scroll offset; at 0.01, a 100-unit drag turns the model 1
    /// degree.
    /// </summary>
    [SerializeField, Range(0f, 1f)]
    private float m_ModelRotateSpeed = 0.01f;                      //モデルの回転速度
    /// <summary>
    /// SetWindowMode writes indices 0 to 3, so at least four entries are expected when the array is
    /// set.
    /// </summary>
    [Header("ドロップウィンドウのタイトルテキスト")]
    [SerializeField]
    private UnityEngine.UI.Text[] m_FormText;                   //テキストオブジェクト
    [Header("フォームウィンドウの背景Image")]
    [SerializeField]
    private UnityEngine.UI.Image m_FormWindowImg;               //フォームウィンドウの背景Image
    /// <summary>
    /// Index 0 is the pitcher background and index 1 the batter background.
    /// </summary>
    [SerializeField,Header("フォームウィンドウの背景スプライト")]
    private Sprite[] m_FormWindowSpriteList;                    //背景画像リスト

    /// <summary> 編集するプレイヤーパラメーター </summary>
    private cCharactorData.Parameta m_NowCharaParam;
    /// <summary> 現在の編集モード </summary>
    private eEditModo m_EditMode;

    /// <summary>投手モーションリスト</summary>
    public List<cExcelData_MotionList.Param> m_PMotionList = new List<cExcelData_MotionList.Param>();
    /// <summary>打者モーションリスト</summary>
    public List<cExcelData_MotionList.Param> m_BMotionList = new List<cExcelData_MotionList.Param>();

    /// <summary> サーバーから受信したモーションリスト </summary>
    private cServerConnectManager.cReceiveMotionList m_ReceiveMosionData = null;

    /// <summary> モデルを左右に回転させるときに使うスクロールレクトの、コンテンツＲｅｃｔ </summary>
    private RectTransform m_RotateScrollContent;
    /// <summary> ３Ｄモデルのトランスフォーム </summary>
    private Transform m_ModelTransform;

    //現在エディット中のモーション番号配列
    int[] m_EditMotionData = new int[4];
    //リセット用最初のモーションデータ
    int[] m_EditMotionDataFirst = new int[4];
    //モーション使用リストインデックス
    //モーション情報ID(Key),モーションリストのインデックス(Value)
    System.Collections.Hashtable m_UseMotionP = new System.Collections.Hashtable();
    /// <summary>
    /// Both tables map a motion ID to its position in m_PMotionList or m_BMotionList and store the
    /// value as a boxed int. MotionListConnenctSuccess rebuilds them, and MotionIDNo reads them.
    /// </summary>
    System.Collections.Hashtable m_UseMotionB = new System.Collections.Hashtable();


    /// <summary> ３Ｄモデルのプロパティ </summary>
    public cModelAnimation Model { set {
            // The transform is cached for Update's rotation; a null value leaves the previously
            // cached transform in place.
            m_Model = value;
            if ( m_Model)
            {
                m_ModelTransform = m_Model.transform;
            }
        } }

    //イベント--------------------------------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        // Points the FSM's "Scene" variable at the object named "SceneLobby"; if none exists,
        // GameObject.Find gives null and that is stored.
        PlayMakerFSM m_PlayMakerFSM = gameObject.GetComponent<PlayMakerFSM>();
        if (m_PlayMakerFSM != null)
        {
            HutongGames.PlayMaker.FsmGameObject m_FSMGameObject =
                m_PlayMakerFSM.FsmVariables.GetFsmGameObject("Scene");
            if (m_FSMGameObject != null) m_FSMGameObject.Value = GameObject.Find("SceneLobby");
        }


        // The cached transform and scroll content both need to be set for Update to rotate the
        // model.
        if (m_Model)
        {
            m_ModelTransform = m_Model.transform;
        }

        if ( m_ModelRotateScroll)
        {
            m_RotateScrollContent = m_ModelRotateScroll.content;
        }
    }

    void OnEnable()
    {
        //プレイヤーパラメーターを作成する
        cCharactorDataJson.Parameta tmpJP = new cCharactorDataJson.Parameta();
        // The character to edit comes from the global selection, converted through its JSON
        // parameter form into a cCharactorData.Parameta.
        tmpJP.SetJsonParameta(cGlobalData.editSelectCharactor);
        m_NowCharaParam = tmpJP.CreateParam();
        // When no parameter can be built, the lists from an earlier session are not cleared.
        if (m_NowCharaParam == null) return;


        //リストの初期化
        m_PMotionList.Clear();
        m_BMotionList.Clear();
    }


    /// <summary>
    /// 初期化処理
    /// </summary>
    void Init()
    {
        // A main position of 1 selects pitcher editing; any other value selects batter editing.
        if (m_NowCharaParam.mainposition == 1)
        {
            //スクリプト内部でウィンドウモードの変更
            SetWindowMode(MODE_PITCHER);

            //モードを投手に切り替える
            m_Model.SetPitcherFlag(true);

            //現在のモーションを記録
            m_Model.GetComponent<cMotionHandControl>().SetPitcherObject();
            // The reset baseline gets the same values, so ResetEditData returns to the stored
            // motions until SaveEditData moves the baseline.
            for ( int i=0; i<4; i++)
            {
                m_EditMotionData[i] = m_NowCharaParam.pitchingmotion[i];
                m_EditMotionDataFirst[i] = m_NowCharaParam.pitchingmotion[i];
            }
            //モデルに反映
            if (m_PMotionList.Count > 0)
            {
                // Each step converts the stored motion ID to a list index and uses that entry's
                // field for the matching step. An ID that is not in the map resolves to index 0,
                // the first listed motion.
                m_Model.SetPitcherMotion(0, m_PMotionList[MotionIDNo(MODE_PITCHER,m_NowCharaParam.pitchingmotion[0])].step1);
                m_Model.SetPitcherMotion(1, m_PMotionList[MotionIDNo(MODE_PITCHER,m_NowCharaParam.pitchingmotion[1])].step2);
                m_Model.SetPitcherMotion(2, m_PMotionList[MotionIDNo(MODE_PITCHER,m_NowCharaParam.pitchingmotion[2])].step3);
                m_Model.SetPitcherMotion(3, m_PMotionList[MotionIDNo(MODE_PITCHER,m_NowCharaParam.pitchingmotion[3])].step4);
            }

            //エディットモードを投手に設定
            m_EditMode = eEditModo.PITCHER;

            
            //ドロップダウンメニューをを投手モードに変更
            SetDropDownMenu(MODE_PITCHER);
            // SetDropDownMenu has to run first so that each dropdown has options before its value
            // is set to the list index of the stored ID.
            for ( int i=0; i<m_Step.Length; i++)
            {
                m_Step[i].value = MotionIDNo(MODE_PITCHER, m_EditMotionData[i]);
            }
        
            //利き手有効化
            if (m_NowCharaParam.pittingdominant == 0)
            {
                //右投げ
                m_Model.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                //左投げ
                m_Model.transform.localScale = new Vector3(-1f, 1f, 1f);
            }

        }
        else
        {
            //スクリプト内部でウィンドウモードの変更
            SetWindowMode(MODE_BATTER);

            //モードを打者に切り替える
            m_Model.SetPitcherFlag(false);

            //現在のモーションを記録
            m_Model.GetComponent<cMotionHandControl>().SetBatterObject();
            // Same flow as the pitcher branch, using batting motions, the batter list and its map.
            for (int i = 0; i < 4; i++)
            {
                m_EditMotionData[i] = m_NowCharaParam.battingmotion[i];
                m_EditMotionDataFirst[i] = m_NowCharaParam.battingmotion[i];
            }
            //モデルに反映
            if (m_BMotionList.Count > 0)
            {
                m_Model.SetBattingMotion(0, m_BMotionList[MotionIDNo(MODE_BATTER, m_NowCharaParam.battingmotion[0])].step1);
                m_Model.SetBattingMotion(1, m_BMotionList[MotionIDNo(MODE_BATTER, m_NowCharaParam.battingmotion[1])].step2);
                m_Model.SetBattingMotion(2, m_BMotionList[MotionIDNo(MODE_BATTER, m_NowCharaParam.battingmotion[2])].step3);
                m_Model.SetBattingMotion(3, m_BMotionList[MotionIDNo(MODE_BATTER, m_NowCharaParam.battingmotion[3])].step4);
            }
            //エディットモードを打者に設定
            m_EditMode = eEditModo.BATTER;

            //ドロップダウンメニューをを打者モードに変更
            SetDropDownMenu(MODE_BATTER);
            for (int i = 0; i < m_Step.Length; i++)
            {
                m_Step[i].value = MotionIDNo(MODE_BATTER, m_EditMotionData[i]);
            }

            //打つ手有効化
            if (m_NowCharaParam.battingdominant == 0)
            {
                //右打ち
                m_Model.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else
            {
                //左打ち
                m_Model.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        //モデルアニメーション停止
        Invoke("StopAnimation", 0.1f);
    }

    void Update()
    {
        // At the high-speed frame rate this object skips base.Update and the rotation entirely.
        if ( cSystem.SceneCtrl.GetFrameRate() == telvarenDefine.HI_SPEED_FPS)
        {
            return;
        }

        base.Update();

        //モデルを回転する
        if (m_RotateScrollContent && m_ModelTransform)
        {
            // The negated scroll offset is scaled and wrapped into [0, 360). For example, x = -500
            // at speed 0.01 gives 5 degrees, and x = 500 gives -5, which wraps to 355.
            float rotation = Mathf.Repeat(-m_RotateScrollContent.anchoredPosition.x * m_ModelRotateSpeed, 360f);
            // The angle is written only when it differs, so an idle scroll leaves the transform
            // alone.
            if (rotation != m_ModelTransform.localEulerAngles.y)
                m_ModelTransform.SetLocalAngleY(rotation);
        }
    }

    /// <summary>
    /// ドロップダウンメニューのモードを設定する
    /// </summary>
    /// <param name="mode"></param>
    private void SetDropDownMenu(int mode)
    {
        // One list is reused for all four dropdowns and emptied before each one, so every step
        // offers the same names in list order.
        List<Dropdown.OptionData> nameList = new List<Dropdown.OptionData>();

        for (int i = 0; i < m_Step.Length; i++)
        {
            nameList.Clear();
            m_Step[i].ClearOptions();
            // Option index p matches list index p, which is why the change handlers can use the
            // dropdown index directly as a list index.
            if (mode == MODE_PITCHER)
            {
                for (int p = 0; p < m_PMotionList.Count; p++)
                {
                    Dropdown.OptionData opData = new Dropdown.OptionData();
                    opData.text = m_PMotionList[p].motionname;
                    nameList.Add(opData);
                }
            }
            else
            {
                for (int p = 0; p < m_BMotionList.Count; p++)
                {
                    Dropdown.OptionData opData = new Dropdown.OptionData();
                    opData.text = m_BMotionList[p].motionname;
                    nameList.Add(opData);
                }
            }
            m_Step[i].AddOptions(nameList);
        }
    }

    /// <summary>
    /// 第１ステップドロップダウン値変更イベント
    /// </summary>
    /// <param name="result"></param>
    public void OnValueChangedStep1(int result)
    {
        // result is the dropdown index. The motion ID at that index is stored, not the index, so
        // saving sends IDs while the model gets the step1 field of the chosen entry.
        if (m_EditMode == eEditModo.PITCHER)
        {
            m_EditMotionData[0] = m_PMotionList[result].id;
            m_Model.SetPitcherMotion(0, m_PMotionList[result].step1);
        }
        else
        {
            m_EditMotionData[0] = m_BMotionList[result].id;
            m_Model.SetBattingMotion(0, m_BMotionList[result].step1);
        }
    }

    /// <summary>
    /// 第２ステップドロップダウン値変更イベント
    /// </summary>
    /// <param name="result"></param>
    public void OnValueChangedStep2(int result)
    {
        // Same as step 1, for array slot 1 and the step2 field.
        if (m_EditMode == eEditModo.PITCHER)
        {
            m_EditMotionData[1] = m_PMotionList[result].id;
            m_Model.SetPitcherMotion(1, m_PMotionList[result].step2);
        }
        else
        {
            m_EditMotionData[1] = m_BMotionList[result].id;
            m_Model.SetBattingMotion(1, m_BMotionList[result].step2);
        }
    }

    /// <summary>
    /// 第３ステップステップドロップダウン値変更イベント
    /// </summary>
    /// <param name="result"></param>
    public void OnValueChangedStep3(int result)
    {
        // Same as step 1, for array slot 2 and the step3 field.
        if (m_EditMode == eEditModo.PITCHER)
        {
            m_EditMotionData[2] = m_PMotionList[result].id;
            m_Model.SetPitcherMotion(2, m_PMotionList[result].step3);
        }
        else
        {
            m_EditMotionData[2] = m_BMotionList[result].id;
            m_Model.SetBattingMotion(2, m_BMotionList[result].step3);
        }
    }

    /// <summary>
    /// 第４ステップステップドロップダウン値変更イベント
    /// </summary>
    /// <param name="result"></param>
    public void OnValueChangedStep4(int result)
    {
        // Same as step 1, for array slot 3 and the step4 field.
        if (m_EditMode == eEditModo.PITCHER)
        {
            m_EditMotionData[3] = m_PMotionList[result].id;
            m_Model.SetPitcherMotion(3, m_PMotionList[result].step4);
        }
        else
        {
            m_EditMotionData[3] = m_BMotionList[result].id;
            m_Model.SetBattingMotion(3, m_BMotionList[result].step4);
        }
    }

    //メソッド--------------------------------------------------------------------------------------

    /// <summary>
    /// フォームウィンドウの見た目を変更するメソッド
    /// </summary>
    /// <param name="mode"></param>
    void SetWindowMode(int mode)
    {
        // The two checks are independent; a mode other than 0 or 1 changes nothing.
        if (mode == MODE_PITCHER)
        {
            if(m_FormWindowImg != null)
            {
                m_FormWindowImg.sprite = m_FormWindowSpriteList[0];
                // Resizes the image to the new sprite's native pixel size, because the two
                // backgrounds can differ in size.
                m_FormWindowImg.SetNativeSize();
            } 
            // Only the array itself and each element are null-checked; the indices 0 to 3 are
            // assumed to exist.
            if (m_FormText != null)
            {
                if ( m_FormText[0] != null) m_FormText[0].text = "振りかぶり";
                if ( m_FormText[1] != null) m_FormText[1].text = "足上げ";
                if ( m_FormText[2] != null) m_FormText[2].text = "スローイング";
                if (m_FormText[3] != null) m_FormText[3].text = "リリース後";
            }
            
        }
        if (mode == MODE_BATTER)
        {
            if (m_FormWindowImg != null)
            {
                m_FormWindowImg.sprite = m_FormWindowSpriteList[1];
                m_FormWindowImg.SetNativeSize();
            } 
            if (m_FormText != null)
            {
                if (m_FormText[0] != null) m_FormText[0].text = "予備動作";
                if (m_FormText[1] != null) m_FormText[1].text = "構え";
                if (m_FormText[2] != null) m_FormText[2].text = "足上げ";
                if (m_FormText[3] != null) m_FormText[3].text = "スイング";
            }
        }
    }

    /// <summary>
    /// モデルアニメーションスタート
    /// </summary>
    public void PlayAnimation()
    {
        m_Model.StartAnimation();
    }

    /// <summary>
    /// モデルアニメーションストップ
    /// </summary>
    public void StopAnimation()
    {
        // Called directly and also through Invoke by name from Init, so renaming it would silently
        // break the delayed call.
        m_Model.ResetAnimation();
    }

    /// <summary>
    /// 編集するプレイヤーパラメーターセットメソッド
    /// </summary>
    /// <param name="_param"> 編集するプレイヤーパラメーター </param>
    public void SetEditPlayer(cCharactorData.Parameta _param)
    {
        // OnEnable overwrites this value from the global selection, so a parameter set before
        // enabling is replaced.
        m_NowCharaParam = _param;
    }

    /// <summary>
    /// エディットデータリセットメソッド
    /// </summary>
    public void ResetEditData()
    {
        StopAnimation();
        // Copies the baseline back, then reapplies it to the model and the dropdowns by turning
        // each ID back into a list index with MotionIDNo.
        if (m_EditMode == eEditModo.PITCHER)
        {            
            for (int i = 0; i < 4; i++)
            {
                m_EditMotionData[i] = m_EditMotionDataFirst[i];
            }
            m_Model.SetPitcherMotion(0, m_PMotionList[MotionIDNo(MODE_PITCHER, m_EditMotionData[0])].step1);
            m_Model.SetPitcherMotion(1, m_PMotionList[MotionIDNo(MODE_PITCHER, m_EditMotionData[1])].step2);
            m_Model.SetPitcherMotion(2, m_PMotionList[MotionIDNo(MODE_PITCHER, m_EditMotionData[2])].step3);
            m_Model.SetPitcherMotion(3, m_PMotionList[MotionIDNo(MODE_PITCHER, m_EditMotionData[3])].step4);
            for (int i = 0; i < m_Step.Length; i++)
            {
                
                m_Step[i].value = MotionIDNo(MODE_PITCHER, m_EditMotionData[i]);
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                m_EditMotionData[i] = m_EditMotionDataFirst[i];
            }
            m_Model.SetBattingMotion(0, m_BMotionList[MotionIDNo(MODE_BATTER, m_EditMotionData[0])].step1);
            m_Model.SetBattingMotion(1, m_BMotionList[MotionIDNo(MODE_BATTER, m_EditMotionData[1])].step2);
            m_Model.SetBattingMotion(2, m_BMotionList[MotionIDNo(MODE_BATTER, m_EditMotionData[2])].step3);
            m_Model.SetBattingMotion(3, m_BMotionList[MotionIDNo(MODE_BATTER, m_EditMotionData[3])].step4);
            for (int i = 0; i < m_Step.Length; i++)
            {
                m_Step[i].value = MotionIDNo(MODE_BATTER , m_EditMotionData[i]);
            }
        }
    }

    /// <summary>
    /// モーションリストのインデックスを返す
    /// </summary>
    /// <param name="mode">モード</param>
    /// <param name="id">モーションＩＤ</param>
    /// <returns>リストのインデックス</returns>
    public int MotionIDNo(int mode, int id)
    {
        // Looks up the map for the given mode. An ID absent from the map, or a mode other than
        // pitcher, goes to the batter map, and an absent ID returns 0, the first list entry. For
        // example, with map {5:0, 3:1}, ID 3 gives 1 and ID 9 gives 0.
        if (mode == MODE_PITCHER)
        {
            if (m_UseMotionP.ContainsKey(id)) return (int)m_UseMotionP[id];
        }
        else
        {
            if (m_UseMotionB.ContainsKey(id)) return (int)m_UseMotionB[id];
        }
        return 0;
    }

    /// <summary>
    /// PlayMakerFSMにイベントメッセージを発信させるメソッド
    /// </summary>
    /// <param name="name"></param>
    public void TransitionFSM(string name)
    {
        // The event goes to the PlayMakerFSM on this same GameObject, if one exists.
        PlayMakerFSM m_fsm = GetComponent<PlayMakerFSM>();
        if (m_fsm != null) m_fsm.SendEvent(name);
    }

    /// <summary>
    /// モーションデータセービングメソッド
    /// </summary>
    public void SaveEditData()
    {
        // Writes only the motions of the current mode into the character and the reset baseline;
        // the other mode's array is left as it was.
        if (m_EditMode == eEditModo.PITCHER)
        {
            for (int i = 0; i < 4; i++)
            {
                m_NowCharaParam.pitchingmotion[i] = m_EditMotionData[i];
                m_EditMotionDataFirst[i] = m_EditMotionData[i];
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                m_NowCharaParam.battingmotion[i] = m_EditMotionData[i];
                m_EditMotionDataFirst[i] = m_EditMotionData[i];
            }
        }

        //NPCは変更不可
        if (m_NowCharaParam.npc)
        {
            cPopup popup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
            if (popup != null)
            {
                // Single-button popup: the left button is hidden and caption, body and right
                // button are shown.
                popup.SetEnable(cPopup.eAccessType.Left, false);
                popup.SetEnable(cPopup.eAccessType.Caption | cPopup.eAccessType.Body | cPopup.eAccessType.Right, true);
                popup.SetMessage(cPopup.eAccessType.Caption, "セーブ失敗");
                popup.SetMessage(cPopup.eAccessType.Body, "甲子園編でプロ入りした選手のみエディットできます。");
                popup.SetMessage(cPopup.eAccessType.Right, "OK");
                popup.Open();
            }
            return;
        }

        //サーバー連携
        if (cSystem.SceneCtrl.Scene != null)
        {//タッチＮＧ&コネクト
            //目立つグルグル
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }
        // Both arrays are sent even though only the current mode's array was edited. The request
        // object holds references to the character's own arrays.
        MotionEditConnectStart(m_NowCharaParam.id,m_NowCharaParam.pitchingmotion,m_NowCharaParam.battingmotion);
    }

    /// <summary>
    /// 【選手編集時】モーションコネクト終了
    /// 成功時の処理
    /// </summary>
    public void MotionEditConnenctSuccess()
    {//成功
        // Reached from Notify when the DormitoryAppearanceEdit connection finishes.
        if (cSystem.SceneCtrl.Scene != null)
        {//コネクトＯＦＦ
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        //寮で表示するデータもセーブしておく
        if (m_EditMode == eEditModo.PITCHER)
        {
            for (int i = 0; i < 4; i++)
            {
                cGlobalData.editSelectCharactor.pitchingmotion[i] = m_NowCharaParam.pitchingmotion[i];
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                cGlobalData.editSelectCharactor.battingmotion[i] = m_NowCharaParam.battingmotion[i];
            }
        }

        // Uses the scene without the null check done above.
        cPopup popup = cSystem.SceneCtrl.Scene.CreateGeneralPurposePopup();
        if (popup != null)
        {
            popup.SetEnable(cPopup.eAccessType.Left, false);
            popup.SetEnable(cPopup.eAccessType.Caption | cPopup.eAccessType.Body | cPopup.eAccessType.Right, true);
            popup.SetMessage(cPopup.eAccessType.Caption, "セーブ完了");
            popup.SetMessage(cPopup.eAccessType.Body, "セーブが完了しました。");
            popup.SetMessage(cPopup.eAccessType.Right, "OK");
            popup.Open();
        }
    }

    /// <summary>
    /// 【選手編集時】モーションコネクト終了
    /// 失敗時の処理
    /// </summary>
    public void MotionEditConnenctError()
    {
        // Only logs and hides the indicator; m_NowCharaParam and the reset baseline keep the
        // values set in SaveEditData.
        cGlobalData.AddDebugStr("MotionEditConnenctError");
        if (cSystem.SceneCtrl.Scene != null)
        {//コネクトＯＦＦ
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }
    }

    /// <summary>
    /// モーションリストデータの取得
    /// 成功時の処理
    /// </summary>
    public void MotionListConnenctSuccess()
    {
        // Reached from Notify with m_ReceiveMosionData set, or from MotionListConnenctError with
        // it cleared.
        if (cSystem.SceneCtrl.Scene != null)
        {//コネクトＯＦＦ
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }
        if (m_ReceiveMosionData != null)
        {
            if (m_ReceiveMosionData.results != null)
            {
                if (m_ReceiveMosionData.results.motions != null)
                {//リストデータがあったら更新
                    cServerConnectManager.cReceiveMotionList.cResultInfo.cMotionInfo rMList = m_ReceiveMosionData.results.motions;

                    // Rebuilds the pitcher list in the server's order, keeping only IDs found in
                    // the Excel table and skipping repeats. For example, server IDs [5, 3, 5, 9]
                    // with table IDs 3 and 5 give list [entry5, entry3] and map {5:0, 3:1}; 9 is
                    // dropped and the second 5 is ignored.
                    m_PMotionList.Clear();
                    List<cExcelData_MotionList.Param> uDataP = new List<cExcelData_MotionList.Param>(m_PitcherMotionList.param);
                    m_UseMotionP.Clear();
                    int tmpId = 0;
                    for (int i = 0; i < rMList.pitching_motion.Length; i++)
                    {
                        if (!m_UseMotionP.ContainsKey(rMList.pitching_motion[i]))
                        {
                            // The stored value is the position in m_PMotionList, recorded only
                            // when the ID is found in m_PitcherMotionList.
                            tmpId = 0;
                            // Linear search through the table copy; the break stops at the first
                            // entry whose ID matches.
                            while(tmpId < uDataP.Count)
                            {
                                if (uDataP[tmpId].id == rMList.pitching_motion[i])
                                {
                                    m_UseMotionP.Add(rMList.pitching_motion[i], m_PMotionList.Count);
                                    m_PMotionList.Add(uDataP[tmpId]);
                                    break;
                                }
                                tmpId++;
                            }
                        }                        
                    }

                    // Same filtering for batting motions, reusing tmpId as the search position.
                    m_BMotionList.Clear();
                    List<cExcelData_MotionList.Param> uDataB = new List<cExcelData_MotionList.Param>(m_BatterMotionList.param);
                    m_UseMotionB.Clear();
                    for (int i = 0; i < rMList.batting_motion.Length; i++)
                    {
                        if (!m_UseMotionB.ContainsKey(rMList.batting_motion[i]))
                        {
                            // As with pitching, this stores the m_BMotionList position, recorded
                            // only when the ID is found in m_BatterMotionList.
                            tmpId = 0;
                            while (tmpId < uDataB.Count)
                            {
                                if (uDataB[tmpId].id == rMList.batting_motion[i])
                                {
                                    m_UseMotionB.Add(rMList.batting_motion[i], m_BMotionList.Count);
                                    m_BMotionList.Add(uDataB[tmpId]);
                                    break;
                                }
                                tmpId++;
                            }
                        }
                    }
                }
            }        
        }

       // Init runs even when nothing was received, including after MotionListConnenctError. With
       // empty lists, Init leaves the model's motions as they are.
       Init();
       // Sends "TRANSITION" to this object's FSM after Init has set up the editor.
       TransitionFSM("TRANSITION");
    }

    /// <summary>
    /// モーションリストデータの取得
    /// 失敗時の処理
    /// </summary>
    public void MotionListConnenctError()
    {
        // Logs the failure and hides the indicator.
        cGlobalData.AddDebugStr("MotionListConnenctError");
        if (cSystem.SceneCtrl.Scene != null)
        {//コネクトＯＦＦ
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }
        // Clearing the received data makes the success path skip the list rebuild. Init then runs
        // on whatever lists are present, and the FSM still advances.
        m_ReceiveMosionData = null;
        MotionListConnenctSuccess();
    }

    /// <summary>
    /// 【選手編集時】モーションコネクト通信開始
    /// </summary>
    /// <param name="id">選手ID</param>
    /// <param name="p_motion">投手モーション</param>
    /// <param name="b_motion">打者モーション</param>
    public void MotionEditConnectStart(int id, int[] p_motion, int[] b_motion)
    {
        cGlobalData.AddDebugStr("cMotionEdit:MotionEditConnectStart");
        // Packs the character ID and both motion arrays for the dormitory appearance edit request,
        // using the global motion edit mode.
        cServerConnectManager.cEditMotion newEditParam = new cServerConnectManager.cEditMotion();

        newEditParam.id = id;
        newEditParam.pitchingmotion = p_motion;
        newEditParam.battingmotion = b_motion;

        // The reply comes back through Notify as a ConnectFinished of type
        // DormitoryAppearanceEdit.
        cSystem.ServerMgr.Connect_DormitoryAppearanceEdit(this, cGlobalData.motionEditMode, newEditParam, null);
    }

    /// <summary>
    /// モーションコネクト通信開始
    /// </summary>
    public void MotionListConnectStart()
    {
        cGlobalData.AddDebugStr("cMotionEdit:MotionListConnectStart");
        // Shows the blocking indicator before the request; MotionListConnenctSuccess or
        // MotionListConnenctError hides it.
        if (cSystem.SceneCtrl.Scene != null)
        {//目立つグルグルとタッチＮＧ
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }
        // The list reply is delivered to Notify, which stores it in m_ReceiveMosionData before
        // calling MotionListConnenctSuccess.
        cSystem.ServerMgr.Connect_MotionList(this);
    }

    /// <summary>
    /// サーバー通信の通知受け取り
    /// </summary>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Only notifications from the server connect manager that carry data are handled here;
        // every queued entry is processed in order.
        if (subject && subject.SubjectData != null && subject is cServerConnectManager)
        {
            for (int i = 0; i < subject.SubjectData.Count(); i++)
            {
                cGlobalData.AddDebugStr("cUnitEdit Notify :" + (int)subject.SubjectData[i].Command);
                switch (subject.SubjectData[i].Command)
                {
                    case telvarenDefine.eSendType.ConnectFinished:
                        cGlobalData.AddDebugStr("cUnitEdit telvarenDefine.eSendType.ConnectFinished");
                        // Argument 0 holds the connect type, argument 1 the received data, and
                        // argument 2 whether the request went to the server, which is read but not used here.
                        cServerConnectManager.eConnectType ConnectFinishedType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                        bool isConnect = (bool)subject.SubjectData[i].Argument[2];
                        switch (ConnectFinishedType)
                        {
                            case cServerConnectManager.eConnectType.DormitoryAppearanceEdit:
                                MotionEditConnenctSuccess();
                                break;
                            case cServerConnectManager.eConnectType.MotionList:
                                // If argument 1 is not a motion list, the as-cast gives null and
                                // the success path skips the rebuild.
                                m_ReceiveMosionData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveMotionList;
                                MotionListConnenctSuccess();
                                break;
                        }
                        break;
                    // A connection error is only logged in this loop; the check below decides
                    // whether the base handler runs.
                    case telvarenDefine.eSendType.ConnectError:
                        cGlobalData.AddDebugStr("cUnitEdit telvarenDefine.eSendType.ConnectError");
                        break;
                }
            }
        }

        //エラー通知か確認
        if (!telvarenUtility.CheckNotifyConnectError(subject))
        {//エラー通知の場合
            //親の処理は通らない
            return false;
        }

        return base.Notify(subject);
    }
}
