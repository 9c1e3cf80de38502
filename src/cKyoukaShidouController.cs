/*
 * Drives the enhancement screen, where one player or manager is chosen as the target and players,
 * managers and coaches are chosen as materials to feed it. When a target or the material lists
 * change, SetWindowData and SetSozaiWindowData redraw both panels and recompute the predicted
 * experience (m_ExpSum) and the Gz cost (m_GzSum), and Update enables the start button from those
 * values each frame. Confirming the popup sends only the player and coach IDs to the server. The
 * reply comes back through Notify into KyoukaShidouConnectResult, which applies the experience,
 * drops the spent materials, charges Gz and hands off to the build-up animation. Screen changes go
 * through PlayMaker events named SWITCH_1 to SWITCH_3.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Library.Common;

/// <summary>
/// 強化指導画面の一連の処理
/// </summary>
public class cKyoukaShidouController : cMonoBehaviourEx {

    /// <summary> FSM </summary>
    [SerializeField]
    private PlayMakerFSM playmakerFSM = null;

    /// <summary> 強化画面のトップ </summary>
    [SerializeField, Header("強化画面のトップ")]
    private cGakuseiPelvetorController m_PelvetorCtrl = null;

    /// <summary> 強化画面のトップ </summary>
    [SerializeField, Header("強化画面のトップ")]
    private GameObject m_KyoukaTop = null;

    /// <summary> 強化画面の選択画面 </summary>
    [SerializeField, Header("強化画面の選択画面")]
    private GameObject m_KyoukaSelect = null;

    /// <summary> 強化元の選手/マネージャーを選択した際に有効になるオブジェクト </summary>
    [SerializeField, Header("強化元の選手/マネージャーを選択した際に有効になるオブジェクト")]
    private GameObject m_SentakuObject = null;

    /// <summary> 強化素材になる選手/マネージャーを選択した際に有効になるオブジェクト </summary>
    [SerializeField, Header("強化素材になる選手/マネージャーを選択した際に有効になるオブジェクト")]
    private GameObject m_SozaiObject = null;

    /// <summary>
    /// Face plate of the target, redrawn by SetWindowData for either a player or a manager.
    /// </summary>
    [SerializeField, Header("強化元のデータの顔画像等の設定")]
    private cFacePlate m_SelectFace = null;

    /// <summary>
    /// Material slot objects, switched on in selection order: players, then coaches, then managers.
    /// There must be at least as many slots as selected materials in total, since the index is
    /// never bounded.
    /// </summary>
    [SerializeField, Header("強化素材データの顔画像等の設定")]
    private GameObject[] m_SozaiFaceObject;

    /// <summary>
    /// Face plates in the same order as m_SozaiFaceObject, with one per slot. A null entry leaves
    /// its slot visible but not redrawn.
    /// </summary>
    [SerializeField, Header("強化素材データの顔画像等の設定")]
    private cFacePlate[] m_SozaiFace;

    /// <summary>
    /// Shows the target's familyname.
    /// </summary>
    [SerializeField, Header("強化元のデータの選手名の設定")]
    private Text m_SelectName = null;

    /// <summary> 選手/マネージャーのステータス </summary>
    [SerializeField, Header("選手/マネージャーのステータス")]
    private cKyoukaState[] m_KyoukaState = null;

    /// <summary> 強化開始ボタン </summary>
    [SerializeField, Header("強化開始ボタン")]
    private cButtonTouchEffect m_KyoukaStartButton = null;

    /// <summary> 強化ポップアップ </summary>
    [SerializeField, Header("強化ポップアップ")]
    private cPopupController m_KyoukaPopup = null;

    /// <summary> 強化ポップアップのR以上警告文オブジェクト </summary>
    [SerializeField, Header("強化ポップアップのR以上警告文オブジェクト")]
    private GameObject warningTextObj = null;

    /// <summary> 強化ポップアップのリスト親オブジェクト </summary>
    [SerializeField, Header("強化ポップアップのリスト親オブジェクト")]
    private GameObject platePopupParent = null;

    /// <summary>
    /// Build-up animation controller. When left unassigned it is looked up by scene path through
    /// pBuildupCtrl.
    /// </summary>
    [SerializeField, Header("強化合成アニメコントロールオブジェクト")]
    private cBuildUpAnime m_BuildupCtrl = null;

    /// <summary>
    /// Result display controller. It receives a copy of the target before the gained experience is
    /// applied.
    /// </summary>
    [SerializeField, Header("強化結果表示コントロール")]
    private cKyoukaResultController buildupResultCtrl = null;

    /// <summary> 能力画像リスト </summary>
    [SerializeField, Header("能力画像リスト")]
    private Sprite[] m_StateImgList = null;

    /// <summary> 顔画像等の画像差し替え処理に使用する </summary>
    [SerializeField, Header("顔画像等の画像差し替え処理に使用する")]
    private cFacePlateSpriteChanger m_FChanger = null;

    /// <summary>
    /// Index 0 shows the money the user owns and index 1 shows the cost, so UpdateGzText needs at
    /// least two entries.
    /// </summary>
    [SerializeField, Header("所持Gzと使用Gz")]
    private Text[] m_GzText;

    /// <summary>
    /// Cache behind pGakuseiPelvetorController, filled from the FSM's GameObject rather than set in
    /// the inspector.
    /// </summary>
    private cGakuseiPelvetorController m_GakuseiPelvetorController = null;

    /// <summary>
    /// Target player. At most one of this and m_KyoukaManager is non-null, and the two
    /// OnSetKyoukaData overloads keep it that way.
    /// </summary>
    private cCharactorData.Parameta m_KyoukaSensyu = null;

    /// <summary>
    /// Target manager, set only by the manager overload of OnSetKyoukaData.
    /// </summary>
    private cManagerCharData.Parameta m_KyoukaManager = null;

    /// <summary>
    /// True when the target is a manager. It picks the branch in SetWindowData and
    /// GetSelectKyoukaID and decides which same-ID material is skipped.
    /// </summary>
    private bool m_ManagerFlg = false;

    /// <summary>
    /// Selected player materials, replaced wholesale by OnSetSozaiData and cleared after a
    /// successful request.
    /// </summary>
    private List<cCharactorData.Parameta> m_SelectSensyuDataTbl = new List<cCharactorData.Parameta>();

    /// <summary>
    /// Selected coach materials, which are taken out of the pelvetor controller's coach list on
    /// success.
    /// </summary>
    private List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo> m_SelectCoachDataTbl = new List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo>();

    /// <summary>
    /// Selected manager materials. They count toward the slots, the experience and the
    /// manager-target cost, but they are never sent.
    /// </summary>
    private List<cManagerCharData.Parameta> m_SelectManagerDataTbl = new List<cManagerCharData.Parameta>();

    /// <summary>
    /// Last server reply, stored by Notify before KyoukaShidouConnectResult reads its results.
    /// </summary>
    cServerConnectManager.cReceiveDormitryBallPlayerEdit m_RcvDormitry = null;

    /// <summary>
    /// Predicted experience the materials give the target after the 10% bonus, rounding up and
    /// capping. Update requires it to be above 0.
    /// </summary>
    private int m_ExpSum;

    /// <summary>
    /// Gz cost of the pending enhancement. It is what the popup shows and what is taken from the
    /// user's money on success.
    /// </summary>
    private int m_GzSum;

    /// <summary>
    /// Resolves the controller on the same GameObject as the FSM on first use and caches it.
    /// KyoukaShidouConnectResult uses its coach list.
    /// </summary>
    private cGakuseiPelvetorController pGakuseiPelvetorController
    {
        get
        {
            if (m_GakuseiPelvetorController == null)
            {
                m_GakuseiPelvetorController = this.playmakerFSM.gameObject.GetComponent<cGakuseiPelvetorController>();
            }
            return m_GakuseiPelvetorController;
        }
    }

    /// <summary>
    /// Falls back to a fixed scene path when the inspector field is empty. That object must exist
    /// on first access, or GetComponent is called on null.
    /// </summary>
    private cFacePlateSpriteChanger pFChanger
    {
        get
        {
            if (m_FChanger == null)
            {
                // GameObject.Find returns only active objects, so the sprite changer must be
                // active the first time this runs.
                GameObject changerObj = GameObject.Find("SceneLobby/Variable/Common/FaceSpriteChanger");
                m_FChanger = changerObj.GetComponent<cFacePlateSpriteChanger>();
            }
            return m_FChanger;
        }
    }

    /// <summary>
    /// Popup used for the OK or Cancel confirmation, resolved from the lobby scene the same way as
    /// the other lazy properties.
    /// </summary>
    private cPopupController pKyoukaPopup
    {
        get
        {
            if (m_KyoukaPopup == null)
            {
                GameObject ctrlObj = GameObject.Find("SceneLobby/Constant/Other/TenbuPopup");
                m_KyoukaPopup = ctrlObj.GetComponent<cPopupController>();
            }
            return m_KyoukaPopup;
        }
    }

    /// <summary>
    /// Warning text inside that popup. SetData shows or hides it depending on the materials'
    /// rarity.
    /// </summary>
    private GameObject pWarningTextObj
    {
        get
        {
            if (warningTextObj == null)
            {
                warningTextObj = GameObject.Find("SceneLobby/Constant/Other/TenbuPopup/PopupBase/PopupText2");
            }
            return warningTextObj;
        }
    }

    /// <summary>
    /// Scroll content under which SetData rebuilds one plate per material each time the popup
    /// opens.
    /// </summary>
    private GameObject pPlatePopupParent
    {
        get
        {
            if (platePopupParent == null)
            {
                platePopupParent = GameObject.Find("SceneLobby/Constant/Other/TenbuPopup/PopupBase/ScrollViewPopup/Content");
            }
            return platePopupParent;
        }
    }

    /// <summary>
    /// Build-up animation base, found by path when unassigned. InitTop hides it and AnimeWakeUp
    /// shows it.
    /// </summary>
    private cBuildUpAnime pBuildupCtrl
    {
        get
        {
            if (m_BuildupCtrl == null)
            {
                GameObject animeObj = GameObject.Find("SceneLobby/Variable/BuildUpAnime/BuildUpAnimeBase");
                m_BuildupCtrl = animeObj.GetComponent<cBuildUpAnime>();
            }
            return m_BuildupCtrl;
        }
    }

    /// <summary>
    /// Result controller found under the pelvetor hierarchy. It is fed a cloned target and the
    /// gained experience.
    /// </summary>
    private cKyoukaResultController pBuildupResultCtrl
    {
        get
        {
            if (buildupResultCtrl == null)
            {
                GameObject resultObj = GameObject.Find("SceneLobby/Variable/GakuseiPelvetor/PelvetorMainController/KyoukaResult");
                buildupResultCtrl = resultObj.GetComponent<cKyoukaResultController>();
            }
            return buildupResultCtrl;
        }
    }

    //=========================================================================
    void Awake()
    {
        //選択中のリストの削除
        m_SelectSensyuDataTbl.Clear();
        m_SelectManagerDataTbl.Clear();
        m_SelectCoachDataTbl.Clear();

        // Awake clears the selection, the target and the Gz display so that the screen starts with
        // nothing selected.
        m_KyoukaSensyu = null;
        m_KyoukaManager = null;
        m_ManagerFlg = false;


        if (m_SentakuObject != null)
        {
            m_SentakuObject.SetActive(false);
        }

        if (m_SozaiObject != null)
        {
            m_SozaiObject.SetActive(false);
        }

        if (m_SozaiObject != null)
        {
            // The slot loop is sized from m_SozaiFaceObject, so that array must be assigned
            // whenever m_SozaiObject is.
            int max = m_SozaiFaceObject.Length;

            for (int i = 0; i < max; i++)
            {
                m_SozaiFaceObject[i].SetActive(false);
            }
        }

        // Zeroing both sums keeps the start button disabled until a target and materials are
        // chosen.
        m_ExpSum = 0;
        m_GzSum = 0;
        UpdateGzText();
    }

    /// <summary>
    /// Returns the screen to its first state. It repeats Awake's reset, hides every state row and
    /// the build-up animation, and calls OnTopMode after the lists are cleared, so the start button
    /// ends up disabled.
    /// </summary>
    public void InitTop()
    {
       //選択中のリストの削除
        m_SelectSensyuDataTbl.Clear();
        m_SelectManagerDataTbl.Clear();
        m_SelectCoachDataTbl.Clear();

        m_KyoukaSensyu = null;
        m_KyoukaManager = null;
        m_ManagerFlg = false;

        // Runs after the lists are cleared, so the count OnTopMode checks is 0.
        OnTopMode();

        if (m_KyoukaState != null)
        {
            int max = m_KyoukaState.Length;

            for (int i = 0; i < max; i++)
            {
                m_KyoukaState[i].OnSetActive(false);
            }
        }

        if (m_SentakuObject != null)
        {
            m_SentakuObject.SetActive(false);
        }

        if (m_SozaiObject != null)
        {
            m_SozaiObject.SetActive(false);
        }

        if (m_SozaiObject != null)
        {
            int max = m_SozaiFaceObject.Length;

            for (int i = 0; i < max; i++)
            {
                m_SozaiFaceObject[i].SetActive(false);
            }
        }

        m_ExpSum = 0;
        m_GzSum = 0;
        UpdateGzText();

        // Reading pBuildupCtrl here may run the scene lookup for the first time.
        if (pBuildupCtrl != null)
        {
            pBuildupCtrl.gameObject.SetActive(false);
        }
    }

    public void InitSelect()
    {
    }

    /// <summary>
    /// Activates the animation object first and then starts its wake-up, so the call reaches an
    /// active object.
    /// </summary>
    public void AnimeWakeUp()
    {
        if (pBuildupCtrl != null)
        {
            pBuildupCtrl.gameObject.SetActive(true);
            pBuildupCtrl.AnimeWakeUp();
        }
    }

    /// <summary>
    /// Closes the animation but leaves its object active. InitTop is what deactivates it.
    /// </summary>
    public void AnimeClose()
    {
        if (pBuildupCtrl != null)
        {
            pBuildupCtrl.AnimeClose();
        }
    }

    /// <summary>
    /// Re-checks the start button every frame, so changes to money or selection show up without an
    /// explicit refresh. OnSetUseFlg is called only when the state actually changes.
    /// </summary>
    private void Update()
    {
        if (m_KyoukaStartButton != null)
        {
            // The button is enabled only if there is a target, at least one material, a cost above
            // 0 that the user can pay, and predicted experience above 0. For example, a target
            // already at its cap gets m_ExpSum capped to 0, so the button stays off.
            bool kyoukaFlg = false;
            bool gzFlg = false;

            //強化元選択判定
            if (m_KyoukaSensyu != null || m_KyoukaManager != null)
            {
                kyoukaFlg = true;
            }

            //選択されている数
            int CNT = m_SelectSensyuDataTbl.Count + m_SelectManagerDataTbl.Count + m_SelectCoachDataTbl.Count;

            //所持Gz判定
            if (m_GzSum > 0 && m_GzSum <= cSystem.PrefMgr.UserData.Money)
            {
                gzFlg = true;
            }

            // A cost equal to the money owned still passes this check, because the comparison is
            // <=.
            if (kyoukaFlg == true && CNT > 0 && gzFlg == true && m_ExpSum > 0)
            {
                //使用可能の時
                if (m_KyoukaStartButton.OnGetUseFlg() == false)
                {
                    m_KyoukaStartButton.OnSetUseFlg(true);
                }
            }
            else
            {
                //使用不可能の時
                if (m_KyoukaStartButton.OnGetUseFlg() == true)
                {
                    m_KyoukaStartButton.OnSetUseFlg(false);
                }
            }
        }
    }

    /// <summary>
    /// 強化対象の選択画面（初期画面）に戻す
    /// </summary>
    public void OnTopMode()
    {
        if (m_KyoukaTop != null)
        {
            m_KyoukaTop.SetActive(true);
        }

        if (m_KyoukaSelect != null)
        {
            m_KyoukaSelect.SetActive(false);
        }

        if (m_KyoukaStartButton != null)
        {
            // Sets the button from the material count alone. Update re-applies the full set of
            // conditions on the next frame.
            int CNT = m_SelectSensyuDataTbl.Count + m_SelectManagerDataTbl.Count + m_SelectCoachDataTbl.Count;

            //選択対象がいない時
            if (CNT == 0)
            {
                //使用禁止設定
                m_KyoukaStartButton.OnSetUseFlg(false);
            }
            else
            {
                //使用可能設定
                m_KyoukaStartButton.OnSetUseFlg(true);
            }
        }
    }

    /// <summary>
    /// 強化対象の選択画面に移行させる
    /// </summary>
    public void OnSelectMode()
    {
        if (m_KyoukaTop != null)
        {
            m_KyoukaTop.SetActive(false);
        }

        if (m_KyoukaSelect != null)
        {
            m_KyoukaSelect.SetActive(true);
        }


    }

    /// <summary>
    /// 強化元になる選手/マネージャーの顔画像やステータスなどを設定
    /// </summary>
    private void SetWindowData()
    {
        // Draws the target panel and its state rows and sets m_GzSum. It uses the m_ExpSum left by
        // the last material calculation, which is why OnSetKyoukaData calls SetSozaiWindowData
        // right afterwards to recompute both.
        if(m_SentakuObject != null)
        {
            m_SentakuObject.SetActive(true);
        }

        //経験値振り分け用基礎経験値
        int getExpSum = 0;

        //選手
        if (m_ManagerFlg == false)
        {
            //強化対象のレア度
            int rareNo = cGlobalData.GetRareNo(m_KyoukaSensyu.rare);

            //リスト側に選手の顔画像などを設定
            if (m_SelectFace != null)
            {
                //基礎選手顔画像などを変更
                m_SelectFace.ChangeBaseImg(pFChanger.GetRarePlate(rareNo));
                m_SelectFace.ChangeSenshuFaceImg(m_KyoukaSensyu);
                m_SelectFace.ChangeRarityImg(pFChanger.GetRareIcon(rareNo));
                m_SelectFace.SetGenkaiToppa(m_KyoukaSensyu.lvunit);
            }

            //リスト側に選手の名前を設定
            if (m_SelectName != null)
            {
                m_SelectName.text = m_KyoukaSensyu.familyname;
            }

            //強化対象のデータのステータスを設定
            if (m_KyoukaState != null)
            {
                // A player target uses six state rows with labels 0 to 5 from m_StateImgList, so
                // both arrays need at least six entries.
                for (int i = 0; i < 6; i++)
                {
                    if (m_KyoukaState[i] != null)
                    {
                        m_KyoukaState[i].OnSetActive(true);

                        if (m_StateImgList[i] != null)
                        {
                            m_KyoukaState[i].SetStateTextSprite(m_StateImgList[i]);
                        }
                    }
                }

                //素材の選択数にあわせて強化ステータスを変更
                if (m_SelectSensyuDataTbl.Count > 0 || m_SelectManagerDataTbl.Count > 0 || m_SelectCoachDataTbl.Count > 0)
                {
                    SetParameta(m_KyoukaSensyu, m_ExpSum);
                    // Cost is the target's current level times the per-level constant times the
                    // number of player and coach materials, the ones sent; e.g. level 10, constant
                    // 100 and 3 materials cost 3000 Gz. It does not depend on the experience gained.
                    getExpSum = m_KyoukaSensyu.lvfst * cSystem.DatabaseMgr.GetConstValue().composition_cost_per_level * (m_SelectSensyuDataTbl.Count + m_SelectCoachDataTbl.Count);
                }
                else
                {
                    // With no materials, the rows show current values only and the cost is 0.
                    SetParameta(m_KyoukaSensyu, 0);
                    getExpSum = 0;
                }
            }
        }
        else //マネージャー
        {
            //強化対象のレア度
            int rareNo = cGlobalData.GetRareNo(m_KyoukaManager.rare);

            //リスト側にマネージャーの顔画像などを設定
            if (m_SelectFace != null)
            {
                //基礎マネージャー顔画像などを変更
                m_SelectFace.ChangeBaseImg(pFChanger.GetRarePlate(rareNo));
                m_SelectFace.ChangeManagerFaceImg(pFChanger.GetManagerFaceIcon(m_KyoukaManager));
                m_SelectFace.ChangeRarityImg(pFChanger.GetRareIcon(rareNo));
                m_SelectFace.SetGenkaiToppa(m_KyoukaManager.lvunit);
            }

            //リスト側に名前を設定
            if (m_SelectName != null)
            {
                m_SelectName.text = m_KyoukaManager.familyname;
            }

            //強化対象のデータのステータスを設定
            if (m_KyoukaState != null)
            {
                // A manager target first hides all six rows and then shows five, so a row left
                // over from an earlier player target does not stay visible.
                for (int i = 0; i < 6; i++)
                {
                    if (m_KyoukaState[i] != null)
                    {
                        m_KyoukaState[i].OnSetActive(false);
                    }
                }

                // The labels for these five rows come from m_StateImgList entries 6 to 10, so that
                // list needs at least eleven sprites.
                for (int i = 0; i < 5; i++)
                {
                    if (m_KyoukaState[i] != null)
                    {
                        m_KyoukaState[i].OnSetActive(true);

                        if (m_StateImgList[i] != null)
                        {
                            // Offsets past the six player labels; for example, row 0 shows sprite
                            // 6.
                            int id = i + 6;

                            m_KyoukaState[i].SetStateTextSprite(m_StateImgList[id]);
                        }
                    }
                }

                //素材の選択数にあわせて強化ステータスを変更
                if (m_SelectSensyuDataTbl.Count > 0 || m_SelectManagerDataTbl.Count > 0 || m_SelectCoachDataTbl.Count > 0)
                {
                    SetParameta(m_KyoukaManager, m_ExpSum);
                    // For a manager target the cost counts every material, managers included. For
                    // example, level 5, a constant of 100 and two materials cost 5 × 100 × 2 =
                    // 1000 Gz.
                    getExpSum = m_KyoukaManager.lviya * cSystem.DatabaseMgr.GetConstValue().composition_cost_per_level * (m_SelectSensyuDataTbl.Count + m_SelectManagerDataTbl.Count + m_SelectCoachDataTbl.Count);
                }
                else
                {
                    SetParameta(m_KyoukaManager, 0);
                    getExpSum = 0;
                }
            }
        }

        // The cost is shown at once, and Update rechecks affordability on the next frame.
        m_GzSum = getExpSum;
        UpdateGzText();
    }

    /// <summary>
    /// ステータスの設定
    /// </summary>
    /// <param name="para"> 選手のデータ </param>
    private void SetParameta(cCharactorData.Parameta para, int exp)
    {
        // 0:ミート 1:レベル 2:能力値の名前 3:最大値 4:次のレベルアップで必要な経験値 
        // 5:レベル上限（最大100） 6:盗塁操作（未使用） 7:該当レベルまでに必要な経験値
        int[,] dataTbl = para.GetNowStateArrey(false, exp);

        // GetNowStateArrey returns a table with one row per stat. Column 1 is the level now,
        // column 4 over column 3 gives the current bar, and with experience, column 5 and column 6
        // are passed as the second level and value while column 7 over column 8 gives the second
        // bar.
        for (int i = 0; i < 6; i++)
        {
            if (m_KyoukaState[i] != null)
            {
                //強化しない時
                if (exp <= 0)
                {
                    // A second argument of -1 means there is no predicted value to show.
                    m_KyoukaState[i].SetLvData(dataTbl[i, 1], -1);
                    m_KyoukaState[i].SetStateData(dataTbl[i, 0], -1);

                    // The bar is a percentage; for example, column 4 = 30 and column 3 = 120 give
                    // 25.
                    float now = dataTbl[i, 4];
                    float max = dataTbl[i, 3];

                    m_KyoukaState[i].SetExpData(now / max * 100.0f, 0.0f, false);
                }
                else
                {
                    // With experience to add, the predicted level and value come from columns 5
                    // and 6 of the same table.
                    m_KyoukaState[i].SetLvData(dataTbl[i, 1], dataTbl[i, 5]);
                    m_KyoukaState[i].SetStateData(dataTbl[i, 0], dataTbl[i, 6]);

                    float now = dataTbl[i, 4];
                    float max = dataTbl[i, 3];

                    // These columns give the predicted bar, computed by GetNowStateArrey from the
                    // exp argument.
                    float nowSim = dataTbl[i, 7];
                    float maxSim = dataTbl[i, 8];

                    //レベルが上がる時
                    if (dataTbl[i, 1] < dataTbl[i, 5])
                    {
                        // The flag passed is true only when column 5 is higher than the current
                        // level, meaning the level rises.
                        m_KyoukaState[i].SetExpData(now / max * 100.0f, nowSim / maxSim * 100.0f, true);
                    }
                    else
                    {
                        m_KyoukaState[i].SetExpData(now / max * 100.0f, nowSim / maxSim * 100.0f, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// ステータスの設定
    /// </summary>
    /// <param name="para"> 選手のデータ </param>
    private void SetParameta(cManagerCharData.Parameta para, int exp)
    {
        // 0:ミート 1:レベル 2:能力値の名前 3:最大値 4:次のレベルアップで必要な経験値 
        // 5:レベル上限（最大100） 6:盗塁操作（未使用） 7:該当レベルまでに必要な経験値
        int[,] dataTbl = para.GetNowStateArrey(exp);

        // The manager version runs the same steps over five rows, to match the five rows
        // SetWindowData shows for a manager.
        for (int i = 0; i < 5; i++)
        {
            if (m_KyoukaState[i] != null)
            {
                //強化しない時
                if (exp <= 0)
                {
                    m_KyoukaState[i].SetLvData(dataTbl[i, 1], -1);
                    m_KyoukaState[i].SetStateData(dataTbl[i, 0], -1);

                    float now = dataTbl[i, 4];
                    float max = dataTbl[i, 3];

                    m_KyoukaState[i].SetExpData(now / max * 100.0f, 0.0f, false);
                }
                else
                {
                    m_KyoukaState[i].SetLvData(dataTbl[i, 1], dataTbl[i, 5]);
                    m_KyoukaState[i].SetStateData(dataTbl[i, 0], dataTbl[i, 6]);

                    float now = dataTbl[i, 4];
                    float max = dataTbl[i, 3];

                    float nowSim = dataTbl[i, 7];
                    float maxSim = dataTbl[i, 8];

                    //レベルが上がる時
                    if (dataTbl[i, 1] < dataTbl[i, 5])
                    {
                        m_KyoukaState[i].SetExpData(now / max * 100.0f, nowSim / maxSim * 100.0f, true);
                    }
                    else
                    {
                        m_KyoukaState[i].SetExpData(now / max * 100.0f, nowSim / maxSim * 100.0f, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 強化素材の詳細情報や経験値の計算
    /// </summary>
    private void SetSozaiWindowData()
    {
        //設定前に素材顔画像の有効を全て消す
        int max = m_SozaiFaceObject.Length;

        // Every slot is hidden first, so removing materials leaves no stale faces behind.
        for (int i = 0; i < max; i++)
        {
            m_SozaiFaceObject[i].SetActive(false);
        }

        // This holds the Gz cost, not experience. It stays 0 unless a target is set and materials
        // exist.
        int getExpSum = 0;
       

        //選択中のデータがいる時
        if (m_SelectSensyuDataTbl.Count > 0 || m_SelectManagerDataTbl.Count > 0 || m_SelectCoachDataTbl.Count > 0)
        {
            if (m_SozaiObject != null)
            {
                m_SozaiObject.SetActive(true);
            }
        }
        else if (m_SozaiObject != null)
        {
            m_SozaiObject.SetActive(false);
        }

        //素材になる選手
        float expSumF = 0.0f;
        // The sum is rebuilt from scratch each time, so calling this again with the same lists
        // gives the same result.
        m_ExpSum = 0;
        // A shared slot index across all three loops places players first, then coaches, then
        // managers.
        int index = 0;

        //選手
        for (int i = 0; i < m_SelectSensyuDataTbl.Count; i++)
        {
            // A slot is shown even for a material that gives no experience, and such a material
            // still counts toward the four-material bonus.
            m_SozaiFaceObject[index].SetActive(true);

            bool hitFlg = true;

            //強化対象の選手と素材の選手が同一の場合
            if (!m_ManagerFlg && m_KyoukaSensyu != null && m_KyoukaSensyu.id == m_SelectSensyuDataTbl[i].id)
            {
                // A material that has the same id as the player target adds no experience.
                hitFlg = false;
            }

            if (hitFlg == true)
            {
                var rarityDataSensyu = cSystem.DatabaseMgr.GetRarity(m_SelectSensyuDataTbl[i].rare, 0);
                float standardExp = (float)rarityDataSensyu.base_exp;
                float expF = standardExp;
                // Each level above 1 adds 20% of the rarity's base experience. For example, base
                // 100 at level 6 gives 100 + 100 × 5 × 0.2 = 200.
                if (m_SelectSensyuDataTbl[i].lvfst > 1)
                {
                    int LvGap = m_SelectSensyuDataTbl[i].lvfst - 1;
                    expF = expF + (standardExp * ((float)LvGap * 0.2f));  // レベル差によって、基礎経験値アップ
                }

                expSumF += expF;
            }

            //レア度選択
            int rareNo = cGlobalData.GetRareNo(m_SelectSensyuDataTbl[i].rare);

            //素材側に選手の顔画像などを設定
            if (m_SozaiFace[index] != null)
            {
                m_SozaiFace[index].SetActiveSenshuIconObj(true);
                m_SozaiFace[index].SetActiveManagerIconObj(false);

                //素材側基礎選手顔画像などを変更
                m_SozaiFace[index].ChangeBaseImg(pFChanger.GetRarePlate(rareNo));
                m_SozaiFace[index].ChangeSenshuFaceImg(m_SelectSensyuDataTbl[i]);
                m_SozaiFace[index].ChangeRarityImg(pFChanger.GetRareIcon(rareNo));
                m_SozaiFace[index].SetGenkaiToppa(m_SelectSensyuDataTbl[i].lvunit);
            }

            // The slot index advances for every player, whether or not it added experience.
            index++;
        }

        //コーチ
        for (int i = 0; i < m_SelectCoachDataTbl.Count; i++)
        {
            // Coaches carry their own exp value, added as it is, with no level scaling.
            m_SozaiFaceObject[index].SetActive(true);

            expSumF += m_SelectCoachDataTbl[i].exp;

            //レア度選択
            int rareNo = cGlobalData.GetRareNo(m_SelectCoachDataTbl[i].rare);

            //リスト側にマネージャーの顔画像などを設定
            if (m_SozaiFace[index] != null)
            {
                m_SozaiFace[index].SetActiveSenshuIconObj(false);
                m_SozaiFace[index].SetActiveManagerIconObj(true);

                //基礎マネージャー顔画像などを変更
                m_SozaiFace[index].ChangeBaseImg(pFChanger.GetRarePlate(rareNo));
                // The coach face comes from the resource's asset bundle info instead of the sprite
                // changer's manager lookup.
                m_SozaiFace[index].ChangeManagerFaceImg((telvarenDefine.cAssetBundleInfo)m_SelectCoachDataTbl[i].resource.AssetBundleInfo);
                m_SozaiFace[index].ChangeRarityImg(pFChanger.GetRareIcon(rareNo));
                // Coaches have no level-break value, so 0 is shown.
                m_SozaiFace[index].SetGenkaiToppa(0);
            }

            index++;
        }

        //マネージャー
        for (int i = 0; i < m_SelectManagerDataTbl.Count; i++)
        {
            m_SozaiFaceObject[index].SetActive(true);

            bool hitFlg = true;

            //強化対象のマネージャーと素材のマネージャーが同一の場合
            if (m_ManagerFlg && m_KyoukaManager != null && m_KyoukaManager.id == m_SelectManagerDataTbl[i].id)
            {
                // A manager material that matches the manager target by id adds no experience.
                hitFlg = false;
            }

            if (hitFlg == true)
            {
                // Rarity is looked up with a second argument of 1 for managers and 0 for players.
                // The same 20% per-level scaling follows.
                var rarityDataManager = cSystem.DatabaseMgr.GetRarity(m_SelectManagerDataTbl[i].rare, 1);
                float standardExp = (float)rarityDataManager.base_exp;
                float expF = standardExp ;
                if (m_SelectManagerDataTbl[i].lviya > 1)
                {
                    int LvGap = m_SelectManagerDataTbl[i].lviya - 1;
                    expF = expF + (standardExp * ((float)LvGap * 0.2f));  // レベル差によって、基礎経験値アップ
                }

                expSumF += expF;
            }

            //レア度選択
            int rareNo = cGlobalData.GetRareNo(m_SelectManagerDataTbl[i].rare);

            //リスト側にマネージャーの顔画像などを設定
            if (m_SozaiFace[index] != null)
            {
                m_SozaiFace[index].SetActiveSenshuIconObj(false);
                m_SozaiFace[index].SetActiveManagerIconObj(true);

                //基礎マネージャー顔画像などを変更
                m_SozaiFace[index].ChangeBaseImg(pFChanger.GetRarePlate(rareNo));
                m_SozaiFace[index].ChangeManagerFaceImg(pFChanger.GetManagerFaceIcon(m_SelectManagerDataTbl[i]));
                m_SozaiFace[index].ChangeRarityImg(pFChanger.GetRareIcon(rareNo));
                m_SozaiFace[index].SetGenkaiToppa(m_SelectManagerDataTbl[i].lvunit);
            }

            index++;
        }

        cGlobalData.AddDebugStr("SetSozaiWindowData :: expSumF = " + expSumF);

        // index counts every material shown, so four or more of any kind give 10% more. For
        // example, 300 becomes 330.
        if (index >= 4)
        {
            //4枚以上で追加10%
            expSumF = expSumF * 1.1f;

            cGlobalData.AddDebugStr("SetSozaiWindowData :: 4枚補正 expSumF = " + expSumF);
        }
       
        // Rounds up, so any fractional experience counts as one more point.
        m_ExpSum = (int)Mathf.Ceil(expSumF);

        cGlobalData.AddDebugStr("SetSozaiWindowData :: 経験値切り上げ m_ExpSum = " + m_ExpSum);

        Debug.Log("SumExp : " + m_ExpSum);

        //選手の時(変数名同じなんで気を付ける)
        if (m_KyoukaSensyu != null)
        {
            // The cap is the experience needed for the maximum level GetSoshituCountMaxLv derives
            // from lvstart.
            int maxExp = m_KyoukaSensyu.GetExpForLevel(cGlobalData.GetSoshituCountMaxLv(m_KyoukaSensyu.lvstart));

            //実際に振れるであろう経験値の計算を行い、マックスに達した場合に振れる経験値を修正
            if (m_KyoukaSensyu.expbrk + m_ExpSum > maxExp)
            {
                // For example, a cap of 1000 with expbrk 900 and 250 predicted leaves m_ExpSum at
                // 100, and 0 once expbrk reaches the cap.
                m_ExpSum = maxExp - m_KyoukaSensyu.expbrk;
            }

            //素材選択数にあわせて強化後のステータス表示変更
            if (m_SelectSensyuDataTbl.Count > 0 || m_SelectManagerDataTbl.Count > 0 || m_SelectCoachDataTbl.Count > 0)
            {
                SetParameta(m_KyoukaSensyu, m_ExpSum);
                // The cost is the same formula as in SetWindowData, so both places give the same
                // m_GzSum for the same selection.
                getExpSum = m_KyoukaSensyu.lvfst * cSystem.DatabaseMgr.GetConstValue().composition_cost_per_level * (m_SelectSensyuDataTbl.Count + m_SelectCoachDataTbl.Count);
            }
            else
            {
                SetParameta(m_KyoukaSensyu, 0);
            }
        }

        //マネージャーの時
        if (m_KyoukaManager != null)
        {
            // The manager target is capped the same way, against expiya.
            int maxExp = m_KyoukaManager.GetExpForLevel(cGlobalData.GetSoshituCountMaxLv(m_KyoukaManager.lvstart));

            //実際に振れるであろう経験値の計算を行い、マックスに達した場合に振れる経験値を修正
            if (m_KyoukaManager.expiya + m_ExpSum > maxExp)
            {
                m_ExpSum = maxExp - m_KyoukaManager.expiya;
            }

            //素材選択数にあわせて強化後のステータス表示変更
            if (m_SelectSensyuDataTbl.Count > 0 || m_SelectManagerDataTbl.Count > 0 || m_SelectCoachDataTbl.Count > 0)
            {
                SetParameta(m_KyoukaManager, m_ExpSum);
                // This cost includes manager materials, unlike the player-target cost above.
                getExpSum = m_KyoukaManager.lviya * cSystem.DatabaseMgr.GetConstValue().composition_cost_per_level * (m_SelectSensyuDataTbl.Count + m_SelectManagerDataTbl.Count + m_SelectCoachDataTbl.Count);
            }
            else
            {
                SetParameta(m_KyoukaManager, 0);
            }
        }

        // With no target set, the cost becomes 0, which keeps the start button disabled.
        m_GzSum = getExpSum;
        UpdateGzText();

    }

    /// <summary>
    /// Gz関連テキスト更新
    /// </summary>
    public void UpdateGzText()
    {
        // Index 0 shows the money owned. Index 1 shows the cost, in red when the money does not
        // exceed it and dark blue otherwise.
        if (m_GzText != null)
        {
            //所持Gz
            if (m_GzText[0] != null)
            {
                m_GzText[0].text = string.Empty + cSystem.PrefMgr.UserData.Money;
            }

            //使用Gz
            if (m_GzText[1] != null)
            {
                // A cost exactly equal to the money owned is also shown in red.
                if (cSystem.PrefMgr.UserData.Money <= m_GzSum)
                {
                    m_GzText[1].color = new Color32(255, 0, 0, 255);
                }
                else
                {
                    m_GzText[1].color = new Color32(27, 20, 100, 255);
                }

                m_GzText[1].text = string.Empty + m_GzSum;
            }
        }
    }

    /// <summary>
    /// 自身のFSMに対してイベントの送信
    /// </summary>
    /// <param name="name"> 遷移先のイベント名 </param>
    public void TransitionFSM(string name)
    {
        // With no FSM assigned, no event is sent and the screen does not change.
        if (playmakerFSM)
        {
            playmakerFSM.SendEvent(name);
        }
    }

    /// <summary>
    /// 強化元になる選手のデータを受け取る
    /// </summary>
    /// <param name="para"> 対象になる選手のデータ </param>
    public void OnSetKyoukaData(cCharactorData.Parameta para)
    {
        //選手データ保持
        m_KyoukaSensyu = para;
        // The manager fields are cleared so the two target kinds never coexist.
        m_KyoukaManager = null;
        m_ManagerFlg = false;

        // The panel is drawn first and the materials second, because the second call recomputes
        // m_ExpSum and m_GzSum from the new target.
        SetWindowData();
        SetSozaiWindowData();
    }

    /// <summary>
    /// 強化元になるマネージャーのデータを受け取る
    /// </summary>
    /// <param name="para"> 対象になるマネージャーのデータ </param>
    public void OnSetKyoukaData(cManagerCharData.Parameta para)
    {
        //マネージャーデータ保持
        m_KyoukaSensyu = null;
        // Switches to manager mode. SetWindowData then reads m_KyoukaManager.
        m_KyoukaManager = para;
        m_ManagerFlg = true;

        SetWindowData();
        SetSozaiWindowData();
    }

    /// <summary>
    /// 素材にする選手/マネージャーのデータを受け取る
    /// </summary>
    /// <param name="playerlist"> 素材として使う選手リスト </param>
    /// <param name="managerlist"> 素材として使うマネージャーリスト </param>
    public void OnSetSozaiData(List<cCharactorData.Parameta> playerlist, List<cManagerCharData.Parameta> managerlist, List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo> coachlist)
    {
        // The contents are copied into the owned lists, so later changes to the caller's lists do
        // not affect this selection.
        m_SelectSensyuDataTbl.Clear();
        m_SelectSensyuDataTbl.AddRange(playerlist);
        m_SelectManagerDataTbl.Clear();
        m_SelectManagerDataTbl.AddRange(managerlist);
        m_SelectCoachDataTbl.Clear();
        m_SelectCoachDataTbl.AddRange(coachlist);

        SetSozaiWindowData();
    }

    /// <summary>
    /// 選択している素材選手データが入っているリストを明け渡す
    /// </summary>
    public List<cCharactorData.Parameta> GetSelectTableSensyu()
    {
        // Returns the live list, not a copy, so changes made by the caller change this selection.
        return m_SelectSensyuDataTbl;
    }

    /// <summary>
    /// 選択している素材コーチデータが入っているリストを明け渡す
    /// </summary>
    public List<cServerConnectManager.cReceiveCoachList.cResultInfo.cCoachInfo> GetSelectTableCoach()
    {
        return m_SelectCoachDataTbl;
    }

    /// <summary>
    /// 選択している素材マネージャーデータが入っているリストを明け渡す
    /// </summary>
    public List<cManagerCharData.Parameta> GetSelectTableManager()
    {
        return m_SelectManagerDataTbl;
    }

    /// <summary>
    /// 選択している強化選手データを明け渡す
    /// </summary>
    public cCharactorData.Parameta GetSelectBaseSensyu()
    {
        return m_KyoukaSensyu;
    }

    /// <summary>
    /// 選択している強化マネージャーデータを明け渡す
    /// </summary>
    public cManagerCharData.Parameta GetSelectBaseManager()
    {
        return m_KyoukaManager;
    }

    /// <summary>
    /// 強化元の選手/マネージャーのDBIDを渡す
    /// </summary>
    public int GetSelectKyoukaID()
    {
        // Only the field matching m_ManagerFlg is checked.
        if (m_ManagerFlg == false)
        {
            if (m_KyoukaSensyu != null)
            {
                return m_KyoukaSensyu.id;
            }
        }
        else
        {
            if (m_KyoukaManager != null)
            {
                return m_KyoukaManager.id;
            }
        }

        // -1 means no target of the current kind is set.
        return -1;
    }

    /// <summary>
    /// 強化元がマネージャなのか取得する。
    /// </summary>
    public bool GetSelectKyoukaMFlg()
    {
        return m_ManagerFlg;
    }

    /// <summary>
    /// 強化元にする選手/マネージャーを選択する画面へ進む
    /// </summary>
    public void OnKyoukaBaseSelectButtonPress()
    {
        // SWITCH_1 leads the FSM to target selection.
        TransitionFSM("SWITCH_1");
    }

    /// <summary>
    /// 強化元に使われる選手/マネージャーを選択する画面へ進む
    /// </summary>
    public void OnKyoukaSozaiSelectButtonPress()
    {
        // SE_001
        cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);

        // The sound plays before the FSM event SWITCH_2 that opens material selection.
        TransitionFSM("SWITCH_2");
    }

    /// <summary>
    /// 強化の開始ボタンを押した時
    /// </summary>
    public void OnKyoukaStartPush()
    {
        //強化ポップアップにテキストを渡す
        if (pKyoukaPopup != null)
        {
            // The message uses m_GzSum as it stands now. SetData has to run before the popup opens
            // so the plates and warning are ready.
            string message = "強化しますか？（" + m_GzSum + "Gz消費）";
            
            //強化の演出用のデータを変数に渡す
            SetData();

            //強化ポップアップのオープンの準備
            pKyoukaPopup.OnPopupOpenOKCancel(message, OK_Press, Cancel_Press);
        }

        //決定音を鳴らす
        cSystem.AudioMgr.Play("Sound/Prefab/SE_043", cAudioManager.eSoundType.SE);
    }

    /// <summary>
    /// ポップアップ用に必要なデータを渡す
    /// </summary>
    private void SetData()
    {
        // This becomes true if any material's GetRareNo result is above 0, and that shows the
        // warning text.
        bool getFlg = false;

        if (pPlatePopupParent != null)
        {
            //生成されてるものを全部削除
            while (pPlatePopupParent.transform.childCount != 0)
            {
                // DestroyImmediate is needed here, because Unity's Destroy is deferred to the end
                // of the frame, so childCount would never drop and the loop would never end.
                GameObject.DestroyImmediate(pPlatePopupParent.transform.GetChild(0).gameObject);
            }

            //選手
            for (int i = 0; i < m_SelectSensyuDataTbl.Count; i++)
            {
                // A new plate is built from the prefab for every material each time the popup
                // opens.
                GameObject plateObj = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;

                //部員情報プレートを取得
                cPelvetorBuinPlate buinPlate = plateObj.GetComponent<cPelvetorBuinPlate>();

                if (buinPlate != null)
                {
                    buinPlate.Init();

                    //選手データを渡す
                    pFChanger.SetPelvetorBuinPlate(buinPlate, m_SelectSensyuDataTbl[i]);

                    //レア度設定
                    int rareNo = cGlobalData.GetRareNo(m_SelectSensyuDataTbl[i].rare);

                    // Any material with a rarity number above 0 turns on the warning.
                    if (rareNo > 0)
                    {
                        getFlg = true;
                    }

                    //選手データを渡す必要はないかも
                    buinPlate.SetName(m_SelectSensyuDataTbl[i].familyname);

                    //プレートの中身
                    buinPlate.SetPlateType(cPelvetorBuinPlate.ePlateType.PLAYER);
                    buinPlate.SetCharId(m_SelectSensyuDataTbl[i].id);

                    //素材として使われる選手データを渡す
                    buinPlate.SetCharData(m_SelectSensyuDataTbl[i]);

                    //限界突破のデータを渡す
                    buinPlate.SetGenkaiToppa(m_SelectSensyuDataTbl[i].lvunit);

                    //寮での処理に関しては消しておかないとうまく動かないっぽい
                    buinPlate.SetCallBack(null);
                    // Both callbacks are set to null so that tapping these display-only plates
                    // does nothing.
                    buinPlate.SetCallBackShousai(null);
                }

                //表示の調整
                plateObj.transform.parent = pPlatePopupParent.transform;
                // Setting parent keeps the world transform, so the local scale is reset to 1 to
                // fit the list.
                plateObj.transform.localScale = Vector3.one;
            }

            //コーチ
            for (int i = 0; i < m_SelectCoachDataTbl.Count; i++)
            {
                GameObject plateObj = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;

                //部員情報プレートを取得
                cPelvetorBuinPlate buinPlate = plateObj.GetComponent<cPelvetorBuinPlate>();

                if (buinPlate != null)
                {
                    buinPlate.Init();

                    //コーチデータを渡す
                    pFChanger.SetPelvetorBuinPlate(buinPlate, m_SelectCoachDataTbl[i]);

                    //レア度設定
                    int rareNo = cGlobalData.GetRareNo(m_SelectCoachDataTbl[i].rare);

                    if (rareNo > 0)
                    {
                        getFlg = true;
                    }

                    buinPlate.SetName(m_SelectCoachDataTbl[i].name);

                    //プレートの中身
                    buinPlate.SetPlateType(cPelvetorBuinPlate.ePlateType.COACH);
                    // Coach plates use char_id, while player and manager plates use id.
                    buinPlate.SetCharId(m_SelectCoachDataTbl[i].char_id);

                    //限界突破のデータを渡す
                    buinPlate.SetGenkaiToppa(0);

                    //フェイスプレートの部員/コーチ/マネージャーの表示切り替え
                    buinPlate.SetActiveManagerIconObj(true);

                    //寮での処理に関しては消しておかないとうまく動かないっぽい
                    buinPlate.SetCallBack(null);
                    buinPlate.SetCallBackShousai(null);
                }

                //表示の調整
                plateObj.transform.parent = pPlatePopupParent.transform;
                plateObj.transform.localScale = Vector3.one;
            }

            //マネージャー
            for (int i = 0; i < m_SelectManagerDataTbl.Count; i++)
            {
                GameObject plateObj = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;

                //部員情報プレートを取得
                cPelvetorBuinPlate buinPlate = plateObj.GetComponent<cPelvetorBuinPlate>();

                if (buinPlate != null)
                {
                    buinPlate.Init();

                    //マネージャーデータを渡す
                    pFChanger.SetPelvetorBuinPlate(buinPlate, m_SelectManagerDataTbl[i]);

                    //レア度設定
                    int rareNo = cGlobalData.GetRareNo(m_SelectManagerDataTbl[i].rare);

                    if (rareNo > 0)
                    {
                        getFlg = true;
                    }

                    buinPlate.SetName(m_SelectManagerDataTbl[i].familyname);
                    
                    //プレートの中身
                    buinPlate.SetPlateType(cPelvetorBuinPlate.ePlateType.MANAGER);
                    buinPlate.SetCharId(m_SelectManagerDataTbl[i].id);

                    //素材として使われるマネージャーデータを渡す
                    buinPlate.SetManagerData(m_SelectManagerDataTbl[i]);

                    //限界突破のデータを渡す
                    buinPlate.SetGenkaiToppa(m_SelectManagerDataTbl[i].lvunit);

                    //寮での処理に関しては消しておかないとうまく動かないっぽい
                    buinPlate.SetCallBack(null);
                    buinPlate.SetCallBackShousai(null);
                }

                //表示の調整
                plateObj.transform.parent = pPlatePopupParent.transform;
                plateObj.transform.localScale = Vector3.one;
            }
        }

        //警告文の設定
        if (pWarningTextObj != null)
        {
            // The warning is shown or hidden on every open, so an earlier state does not carry
            // over.
            if (getFlg == true)
            {
                pWarningTextObj.SetActive(true);
            }
            else
            {
                pWarningTextObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 強化開始ボタン：決定
    /// </summary>
    public void OK_Press()
    {
        // The material area is hidden while the request runs. The failure path turns it back on.
        if (m_SozaiObject != null)
        {
            m_SozaiObject.SetActive(false);
        }

        // Cleared before the request and set again below once the animation controller is found.
        cGlobalData.editSelectCharactor = null;

        int max = m_SelectSensyuDataTbl.Count;

        // Arrays sized to the lists; an empty selection sends an empty array.
        int[] base_ballplayersidTbl = new int[max];

        for (int i = 0; i < m_SelectSensyuDataTbl.Count; i++)
        {
            base_ballplayersidTbl[i] = m_SelectSensyuDataTbl[i].id;
        }

         // Only player and coach IDs are sent. Selected managers are not part of the request, so
         // they are neither charged for nor removed from the box on success.
         max = m_SelectCoachDataTbl.Count;

         int[] coachesdTbl = new int[max];

        for (int i = 0; i < m_SelectCoachDataTbl.Count; i++)
        {
            coachesdTbl[i] = m_SelectCoachDataTbl[i].id;
        }

        if (cSystem.SceneCtrl.Scene != null)
        {
            // Shows the connecting overlay that blocks touches. KyoukaShidouConnectResult hides it
            // on both success and failure.
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }

        //強化合成の通信開始
        KyoukaShidouConnectStart(m_KyoukaSensyu.id, base_ballplayersidTbl, coachesdTbl);

        if (pBuildupCtrl != null)
        {
            // The request has already been sent at this point, and the reply arrives later through
            // Notify.
            cGlobalData.editSelectCharactor = m_KyoukaSensyu;

            pBuildupCtrl.SetFaceData(m_SelectSensyuDataTbl, m_SelectCoachDataTbl, pFChanger);
            // The animation is started with players plus coaches, matching the count that
            // KyoukaShidouConnectResult passes on.
            pBuildupCtrl.SetStartAnimeNo(m_SelectSensyuDataTbl.Count + m_SelectCoachDataTbl.Count, 0);
        }
    }

    /// <summary>
    /// 強化開始ボタン：キャンセル
    /// </summary>
    public void Cancel_Press()
    {
    }

    /// <summary>
    /// 強化合成の結果を受け取る
    /// </summary>
    /// <param name="result"> 通信の成功失敗 </param>
    public void KyoukaShidouConnectResult(bool result)
    {
        cGlobalData.AddDebugStr("KyoukaShidouConnectResult :: result = " + result);

        // result is true only when Notify received a reply with non-null results.
        if (result == true)
        {
            cGlobalData.AddDebugStr("KyoukaShidouConnectResult :: 0");

            //成功したか
            int success_type = m_RcvDormitry.results.kyouka_result.success_type;

            //得られた経験値
            int getExp = m_RcvDormitry.results.kyouka_result.get_exp;

            //素材の消費済みを反映した最終的な選手/マネージャーのリストの作成
            int hendouPlayerCNT = m_SelectSensyuDataTbl.Count + m_SelectCoachDataTbl.Count;

            cGlobalData.AddDebugStr("KyoukaShidouConnectResult :: getExp = " + getExp);

            //演出用のデータを渡す
            if (pBuildupResultCtrl != null)
            {
                // A clone of the target goes to the result view before the experience is added
                // below, so it starts from the stats as they were before.
                bool levelUpFlg = pBuildupResultCtrl.SetParameta(((cCharactorData.Parameta)m_KyoukaSensyu.Clone()), getExp);


                // success_type 2 selects result text 0 and any other value selects 1.
                if (success_type == 2)
                {
                    //CRI
                    pBuildupResultCtrl.SetResultText(0, levelUpFlg);
                }
                else
                {
                    //SUC
                    pBuildupResultCtrl.SetResultText(1, levelUpFlg);
                }

                //実際の経験値アップ（バーが減る前に経験値をあげちゃうと正常に動かない）
                if (getExp > 0)
                {
                    // The server's gain is capped the same way as in SetSozaiWindowData before it
                    // is applied locally.
                    int maxExp = m_KyoukaSensyu.GetExpForLevel(cGlobalData.GetSoshituCountMaxLv(m_KyoukaSensyu.lvstart));

                    //実際に振れるであろう経験値の計算を行い、マックスに達した場合に振れる経験値を修正
                    if (m_KyoukaSensyu.expbrk + getExp > maxExp)
                    {
                        getExp = maxExp - m_KyoukaSensyu.expbrk;
                    }

                    // This runs after the clone was handed over, so the result view and the local
                    // data stay separate.
                    m_KyoukaSensyu.AddExpAll(getExp);
                }

                //最終的なデータで数値を出します
                SetParameta(m_KyoukaSensyu, 0);
            }


            cGlobalData.AddDebugStr("KyoukaShidouConnectResult :: 2");

            //素材の部員を破棄
            if (m_SelectSensyuDataTbl.Count > 0)
            {
                for (int i = 0; i < m_SelectSensyuDataTbl.Count; i++)
                {
                    // Spent players are taken out of the global box list by reference.
                    cGlobalData.boxCharDataTbl.Remove(m_SelectSensyuDataTbl[i]);
                }
                m_SelectSensyuDataTbl.Clear();
            }

            //素材のコーチを破棄
            if (m_SelectCoachDataTbl.Count > 0)
            {
                for (int i = 0; i < m_SelectCoachDataTbl.Count; i++)
                {
                    // Spent coaches are removed from the pelvetor controller's received coach
                    // list.
                    pGakuseiPelvetorController.m_ReceiveCoachList.Remove(m_SelectCoachDataTbl[i]);
                }
                m_SelectCoachDataTbl.Clear();
            }

            // Managers were not sent, so they stay in the box; only their selection is cleared.
            if (m_SelectManagerDataTbl.Count > 0)
            {
                m_SelectManagerDataTbl.Clear();
            }

            cGlobalData.AddDebugStr("KyoukaShidouConnectResult :: 3");

            //所持Gzの反映
            cSystem.PrefMgr.UserData.Money -= m_GzSum;

            //アップデート対象クラスがなくなったのでこうしてます
            if(m_PelvetorCtrl)
            {
                // Refreshes the header's money text after the deduction.
                m_PelvetorCtrl.pHeaderUI.UpdateMoneyText();
            }


            // m_GzSum is zeroed only after it has been subtracted. Zeroing it first would charge
            // nothing.
            m_GzSum = 0;

            cGlobalData.AddDebugStr("KyoukaShidouConnectResult :: 4");

            UpdateGzText();

            cGlobalData.AddDebugStr("KyoukaShidouConnectResult :: 5");

            //あとの処理は強化アニメの方に任せる
            if (m_PelvetorCtrl != null)
            {
                // hendouPlayerCNT was taken before the lists were cleared, so it still holds
                // players plus coaches.
                m_PelvetorCtrl.OnStartBuildupAnime(hendouPlayerCNT, 0);
            }

            cGlobalData.AddDebugStr("KyoukaShidouConnectResult :: 6");

            //TR待ち演出
            if (cSystem.SceneCtrl.Scene != null)
            {
                cSystem.SceneCtrl.Scene.InvisibleConnect();
            }

            // SWITCH_3 moves the FSM on once the data and the animation hand-off are done.
            TransitionFSM("SWITCH_3");
        }
        else
        {
            //TR待ち演出
            if (cSystem.SceneCtrl.Scene != null)
            {
                cSystem.SceneCtrl.Scene.InvisibleConnect();
            }

            //選択肢をもどす
            if (m_SozaiObject != null)
            {
                // On failure the selection is kept and its panel reappears, so the user can try
                // again without choosing again.
                m_SozaiObject.SetActive(true);
            }

            // Logs the server error code when the reply had one.
            if (m_RcvDormitry != null && m_RcvDormitry.error != null) { cGlobalData.AddDebugStr("cKyoukaShidouController m_RcvDormitry.error.code  = " + m_RcvDormitry.error.code); }
        }
    }

   // ----------------------------------------------
    /// <summary>
    /// 強化合成
    /// </summary>
    public void KyoukaShidouConnectStart(
            int id
        ,   int[] _base_ballplayers
        ,   int[] _coarches
        )
    {
        // Packs the player and coach ID arrays into the change parameter for the request.
        cServerConnectManager.cChangeParaKyouka tmp = new cServerConnectManager.cChangeParaKyouka();

        tmp.base_ballplayers = _base_ballplayers;
        tmp.coaches = _coarches;


        // Passes this as the receiver, so the reply comes back through Notify.
        cSystem.ServerMgr.Connect_DormitoryBallPlayerEdit( this , 1 ,  id , null , null , null , tmp , false );
    }

    // ----------------------------------------------

    public override bool Notify(cMonoBehaviourEx subject)
    {
        // Handles only notices that carry data. Each entry is checked for a finished or a failed
        // connection.
        if (subject && (subject.SubjectData != null))
        {
            if (subject is cServerConnectManager)
            {
               // One notice may hold several entries, and each is handled in order.
               var max = subject.SubjectData.Count();

               for (int i = 0; i < max; i++)
                {
                    cGlobalData.AddDebugStr("cPelvetorBuinShousai Notify :" + (int)subject.SubjectData[i].Command);

                    switch (subject.SubjectData[i].Command)
                    {
                        //==========================================================
                        // 受信完了
                        //==========================================================
                        case telvarenDefine.eSendType.ConnectFinished:
                            {
                                cGlobalData.AddDebugStr("cPelvetorBuinShousai telvarenDefine.eSendType.ConnectFinished");

                                // Argument 0 is the connection type, argument 1 the reply and
                                // argument 2 a bool.
                                cServerConnectManager.eConnectType m_Type = (cServerConnectManager.eConnectType)((int)subject.SubjectData[i].Argument[0]);
                                bool isConnect = (bool)subject.SubjectData[i].Argument[2];

                                switch (m_Type)
                                {
                                    case cServerConnectManager.eConnectType.DormitoryBallPlayerEdit:

                                        try
                                        {
                                            cGlobalData.AddDebugStr("cKyoukaShidouController Notify ConnectFinished :: 0");

                                            // The cast gives null for a reply of another type, and
                                            // that leads to the failure path.
                                            m_RcvDormitry = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveDormitryBallPlayerEdit;

                                            cGlobalData.AddDebugStr("cKyoukaShidouController Notify ConnectFinished :: 1");

                                            bool result = false;

                                            // A reply counts as success only when both it and its
                                            // results object exist.
                                            if (m_RcvDormitry != null && m_RcvDormitry.results != null)
                                            {
                                                result = true;
                                            }

                                            cGlobalData.AddDebugStr("cKyoukaShidouController Notify ConnectFinished :: 2");

                                            KyoukaShidouConnectResult(result);

                                            cGlobalData.AddDebugStr("cKyoukaShidouController Notify ConnectFinished :: 3");
                                        }
                                        catch
                                        {
                                            // Any exception while handling the reply is treated as
                                            // a failure, with the stored reply cleared.
                                            cGlobalData.AddDebugStr("cKyoukaShidouController Notify ConnectFinished :: 4 " );

                                            m_RcvDormitry = null;

                                            KyoukaShidouConnectResult(false);
                                        }

                                        break;
                                }
                            }
                            break;
                        //==========================================================
                        // 受信エラー
                        //==========================================================
                        case telvarenDefine.eSendType.ConnectError:
                            {
                                cGlobalData.AddDebugStr("cPelvetorBuinShousai telvarenDefine.eSendType.ConnectError");

                                cServerConnectManager.eConnectType m_Type = (cServerConnectManager.eConnectType)((int)subject.SubjectData[i].Argument[0]);

                                switch (m_Type)
                                {
                                    case cServerConnectManager.eConnectType.DormitoryBallPlayerEdit:

                                        // For this request type a connection error is only logged
                                        // here.
                                        cGlobalData.AddDebugStr("cKyoukaShidouController Notify ConnectError :: 0");


                                        break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        // When CheckNotifyConnectError returns false, false is returned without calling the base
        // Notify.
        if (!telvarenUtility.CheckNotifyConnectError(subject, null, false, null, null))
        {
            return false;
        }

        // Otherwise the base class handles the notice as well.
        return base.Notify(subject);
    }
}
