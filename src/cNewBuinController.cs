/*
 * Runs a lobby screen with two tabs of selectable plates, one for players and one for managers,
 * built from server unit-list data. The user picks players up to a server-given cap and at most
 * one manager, reviews the picks in a popup that scales open, and sends them with
 * Connect_JoiningEntry. Server replies come back through Notify, which routes UnitList,
 * JoiningEntry and OrderEntry completions to their success handlers; those hide the connecting
 * dialog and send GOTO to the tutorial or main PlayMaker FSM depending on m_TutorialFlg. An
 * integer subMode, with oldsubMode as a one-step memory, gates which handlers act and drives the
 * popup animation in Update. Picks accumulate in two lists and two counters that the plate
 * callbacks keep in step, and JoiningFinish clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using HutongGames.PlayMaker;
using Library.Common;

public class cNewBuinController : cMonoBehaviourEx
{
    /// <summary>
    /// Values for subMode. 0 to 3 are list states from which a detail screen may open. 11 and 12
    /// are the two detail screens. 21 to 23 are the popup's opening, steady and closing phases,
    /// which Update animates. 99 is set by OnBackButtonTop and JoiningFinish, and no handler in
    /// this class accepts it as a starting mode.
    /// </summary>
    private readonly int SUBMODE_NOMAL = 0;										    // 通常選択モード
    private readonly int SUBMODE_SENSHU_ITIRAN = 1;									// 選手一覧モード
    private readonly int SUBMODE_MANAGER_ITIRAN_SML = 2;							// マネージャー一覧モード(小)
    private readonly int SUBMODE_NYUBU = 3;                                         // 入部モード
    private readonly int SUBMODE_SHOUSAI_SENSHU = 11;							    // 選手詳細モード
    private readonly int SUBMODE_SHOUSAI_MANAGER = 12;								// マネージャー詳細モード
    private readonly int SUBMODE_NYUBU_POPUP_OPEN = 21;                             // 入部ポップアップ開くモード
    private readonly int SUBMODE_NYUBU_POPUP = 22;                                  // 入部ポップアップモード
    private readonly int SUBMODE_NYUBU_POPUP_CLOSE = 23;                            // 入部ポップアップ閉じモード
    private readonly int SUBMODE_NYUBU_END = 99;                                    // 入部終了モード

    /// <summary>
    /// Values for tabFlg. Init and Init_Box also use -1 as a "no tab yet" value, so that
    /// SetSenshuTab neither returns early nor plays its sound.
    /// </summary>
    private readonly int TAB_SENSHU = 0;											// 今選択されているタブ（選手）
    private readonly int TAB_MANAGER = 1;											// 今選択されているタブ（マネージャー）

    /// <summary>
    /// Added to or subtracted from popupScale once per Update call, so a full open or close takes
    /// four frames: 0.25, 0.5, 0.75, 1.0.
    /// </summary>
    private readonly float POPUP_SPEED = 0.25f;                                    // ポップアップ開閉スピード

    /// <summary>
    /// Receives the GOTO, BACK and TRANSITION events when m_TutorialFlg is false.
    /// </summary>
    [Header("画面遷移のPlayMaker")] [SerializeField] private PlayMakerFSM mainPlaymakerFSM;

    [Header("画面遷移のPlayMaker")] [SerializeField] private PlayMakerFSM tutorialPlaymakerFSM;
    /// <summary>
    /// When the inspector slot is empty, looks the object up once by absolute scene path and caches
    /// it. The result stays null if the object is absent, so every caller null-checks it.
    /// </summary>
    private PlayMakerFSM pTutorialPlaymakerFSM
    {
        get
        {
            if (tutorialPlaymakerFSM == null)
            {
                var obj = GameObject.Find("SceneLobby/Variable/Tutorial/TutorialController");
                if (obj != null)
                {
                    tutorialPlaymakerFSM = obj.GetComponent<PlayMakerFSM>();
                }
            }
            return tutorialPlaymakerFSM;
        }
    }

    [SerializeField] private GameObject senshuBase; //選手画面

    [SerializeField] private GameObject managerBase; //マネージャー画面



    [SerializeField] private GameObject senshuTabObj; //選手タブ

    [SerializeField] private GameObject managerTabObj; //マネージャータブ



    [SerializeField] private GameObject senshuParent; //選手の親オブジェクト

    [SerializeField] private GameObject managerParent; //マネージャーの親オブジェクト

    [Header("画像リスト：学年の文字画像")] [SerializeField] private Sprite[] gakunenSprList; //画像リスト：学年の文字画像

    [Header("顔画像等の画像差し替え処理に使用する")]
    [SerializeField] private cFacePlateSpriteChanger m_FChanger;
    /// <summary>
    /// Resolved once by path and cached. CreatePlate and OnOpenTuikaPopup pass each new plate and
    /// its data through SetPelvetorBuinPlate before setting the name and the other fields.
    /// </summary>
    private cFacePlateSpriteChanger pFChanger
    {
        get
        {
            if (m_FChanger == null)
            {
                var obj = GameObject.Find("SceneLobby/Variable/Common/FaceSpriteChanger");
                m_FChanger = obj.GetComponent<cFacePlateSpriteChanger>();
            }
            return m_FChanger;
        }
    }

    [SerializeField] private GameObject scrollBarManager; //スクロールバー管理オブジェクト

    [Header("一覧画面")] [SerializeField] private GameObject itiranBaseObj; //一覧画面

    [Header("詳細情報画面")] [SerializeField] private GameObject shousaiBaseObj; //詳細情報画面

    /// <summary>
    /// Taken from shousaiBaseObj in Awake. Both detail screens push status and lock state through
    /// it.
    /// </summary>
    private cPelvetorBuinShousai buinShousai; //選手詳細情報スクリプト

    /// <summary>
    /// Cell size, column count and padding are overwritten in CreatePlate every time the manager
    /// plates are rebuilt.
    /// </summary>
    [SerializeField] private GridLayoutGroup gridRayout; //自動座標調整(マネージャー用)

    [SerializeField] [Header("選手の詳細情報を表示")] private GameObject shousaiSenshuObj; //選手の詳細情報を表示

    [Header("マネージャーの詳細情報を表示")] [SerializeField] private GameObject shousaiManagerObj; //マネージャーの詳細情報を表示


    //カメラ関連
    private cModelLoad m_modelLoad;
    /// <summary>
    /// Found under the lobby scene root returned by pSceneLobby rather than by a global Find, and
    /// cached once found.
    /// </summary>
    private cModelLoad pModelLoad
    {
        get
        {
            if (m_modelLoad == null)
            {
                var transform = this.pSceneLobby.transform.FindChild("Variable/GachaAnime/ModelLoad");
                if (transform != null)
                {
                    m_modelLoad = transform.GetComponent<cModelLoad>();
                }
            }
            return m_modelLoad;
        }
    }


    private GameObject m_SenshuFaceObj;
    /// <summary>
    /// Looked up relative to this object's own transform, so it resolves only when ShousaiObject is
    /// a child of this controller. OnDispShousaiSenshu hides it while the 3D model view is shown.
    /// </summary>
    private GameObject pSenshuFaceObj
    {
        get
        {
            if (m_SenshuFaceObj == null)
            {
                //FaceSpriteChangerを使ってゲットしている前提:asmdfによる変更にて選手詳細画面で選手の素体画像が変わる様にしてあるため元コードが動作しない様になっている為、以下の様な形で対応
                Transform set_tr = base.transform.FindChild("ShousaiObject/SenshuShousaiBaseObj/SenshFaceImage");
                if (set_tr != null)
                {
                    m_SenshuFaceObj = set_tr.gameObject;
                }
            }
            return m_SenshuFaceObj;
        }
    }

    [SerializeField] [Header("詳細画面:選手の３Dモデル表示")] private GameObject m_SenshuHyoujiObj;
    /// <summary>
    /// Container that receives the loaded 3D model. Its children are destroyed before each load and
    /// again when the detail screen is left.
    /// </summary>
    private GameObject pSenshuHyoujiObj
    {
        get
        {
            if (m_SenshuHyoujiObj == null)
            {
                var obj = GameObject.Find("SceneLobby/Variable/BuinShousaiSenshuHyouji/SetObj");
                if (obj != null)
                {
                   m_SenshuHyoujiObj = obj;
                }
            }
            return m_SenshuHyoujiObj;
        }
    }

    [Header("詳細画面:選手の３Dモデル表示カメラ")] [SerializeField] private GameObject m_SenshuHyoujiCameraObj;
    /// <summary>
    /// Camera root for the 3D model view. OnDispShousaiSenshu enables it and OnBackButtonPush
    /// disables it.
    /// </summary>
    private GameObject pSenshuHyoujiCameraObj
    {
        get
        {
            if (m_SenshuHyoujiCameraObj == null)
            {
                var obj = GameObject.Find("SceneLobby/Variable/BuinCameraBase");
                if (obj != null)
                {
                    m_SenshuHyoujiCameraObj = obj;
                }
            }
            return m_SenshuHyoujiCameraObj;
        }
    }

    /// <summary>
    /// Init shows this only once the tutorial is finished, which matches the plates' long-press
    /// callback being cleared during the tutorial in CreatePlate.
    /// </summary>
    [Header("長押し示唆のオブジェクト")] [SerializeField] private GameObject nagaosiSisaObj;			//長押し示唆のオブジェクト

    [Header("入部関連のテキスト")]	    [SerializeField] private GameObject textNokoriNyubu;		//入部関連のテキスト

    /// <summary>
    /// LockButtonControl toggles the two entries in opposite directions: index 0 is active when
    /// unlocked, index 1 when locked. The array therefore needs at least two slots.
    /// </summary>
    [Header("詳細画面のロックボタン")]	[SerializeField] private GameObject[] buttonProLock;		//詳細画面のロックボタン

    private int tabFlg = 0; //何のタブが選択されているかのフラグ



    /// <summary>
    /// oldsubMode holds the mode to return to. OnBackButtonPush swaps the two fields and the popup
    /// close restores it, so any code that enters a new mode must store subMode here first.
    /// </summary>
    private int subMode = 0;                //処理サブモード
    private int oldsubMode = 0;             //古い処理サブモード


    private bool nyubuflg = false; //入部可能チェックフラグ
    /// <summary>
    /// Net count of players picked in this session, changed by add_cnt from OnNyubuSelect.
    /// OnSelectBuinCheck adds it to cGlobalData.nyubuCnt when testing against the cap.
    /// </summary>
    private int nyubuSelectCnt = 0; //入部選択数
    /// <summary>
    /// OnSelectBuinCheck refuses further manager picks once this reaches 1.
    /// </summary>
    private int nyubuManagerSelectCnt = 0; //マネージャー入部選択数 


    private delegate void BuinControllerCallback(); //画面表示コールバック処理

    /// <summary>
    /// Stored by SetShousaiCollBack and invoked by OnBackButtonPush when a detail screen is left.
    /// It stays set until it is replaced.
    /// </summary>
    private cPelvetorBuinPlate.ShousaiCallBack shousaiCB; //画面表示コールバック処理



    [SerializeField] private GameObject nyubuPopupShadow; //入部選手選択ポップアップ：シャドウ
    [SerializeField] private GameObject nyubuPopup; //入部選手選択ポップアップ
    [SerializeField] private GameObject nyubuPopupParent; //入部選手選択ポップアップの親オブジェクト

    /// <summary>
    /// Current uniform x and y scale of nyubuPopup. Update keeps it within 0 to 1 while animating.
    /// </summary>
    private float popupScale = 0.0f;   //ポップアップスケール

    /// <summary>
    /// InitScroll resets indices 0 and 1, and CreatePlate casts them to cLongPressScroll, so those
    /// entries must be of that type. Index 2 is the popup list used by InitScrollPopup, so the
    /// array needs three entries once the popup is opened.
    /// </summary>
    [SerializeField] private UnityEngine.UI.ScrollRect[] scrollbarList;    //スクロールバーコントローラーリスト

    /// <summary>
    /// Filled only by UnitListConnectSuccess for connect type 0, from base_ballplayers. CreatePlate
    /// builds player plates from it and OnDispShousaiSenshu looks players up in it by id.
    /// </summary>
    private List<cCharactorData.Parameta> dispcharDataList;    //表示用キャラデータテーブル
    private List<cCharactorData.Parameta> allcharDataList;    //全キャラデータテーブル

    /// <summary>
    /// Entries from cGlobalData.boxCharDataTbl, kept in pick order. The popup shows them and
    /// OnJoiningEntryConnectStart sends their ids.
    /// </summary>
    private List<cCharactorData.Parameta> nyubuSensyuCharDataTbl = new List<cCharactorData.Parameta>();     //入部する選手キャラデータテーブル
    /// <summary>
    /// Only element 0 is sent to the server and copied into manager_data, in line with the
    /// one-manager limit.
    /// </summary>
    private List<cManagerCharData.Parameta> nyubuManagerCharDataTbl = new List<cManagerCharData.Parameta>();  //入部するマネージャーキャラデータテーブル

    /// <summary>
    /// Set by OnOpenTuikaPopup and OnWarningPopupCancel_backtopop, and invoked through
    /// OnPopupCancel and OnPopupOk.
    /// </summary>
    private BuinControllerCallback popupCbCancel;         //ポップアップ戻る
    private BuinControllerCallback popupCbOk;             //ポップアップ決定

    [SerializeField] private GameObject noSenshuTextObj;		//選手がいないお知らせテキスト
    [SerializeField] private cPopupController m_WarningPopup;	//警告ポップアップ

    /// <summary>
    /// The manager plate currently selected, or null. OnNyubuManagerSelect uses it to deselect the
    /// previous plate when another one is picked.
    /// </summary>
    private cPelvetorBuinPlate m_ManagerPlate = null;
    /// <summary>
    /// Resolved in Awake. If it is not found it stays null, and OnNyubuAnime then does nothing.
    /// </summary>
    private cOccurrenceController OccurrenceCtrl = null;

    //操作許可音の為の判別フラグ
    private bool sePlayFlg = false;

    //タブ切リ替え起動元操作時の判別変数(0:追加入部、1:新規入部
    private int nyubuType = 0;

    /// <summary>
    /// Reply payload stored by Notify just before UnitListConnectSuccess reads it.
    /// </summary>
    private cServerConnectManager.cReceiveUnitList unitListData;    //ユニットリストデータ
    /// <summary>
    /// 0 for the Possible request sent by OnPossibleListConnectStart, 1 for the All request sent by
    /// OnUnitListConnectStart. UnitListConnectSuccess branches on it.
    /// </summary>
    private int unitListConnectType = 0;    //ユニットリストコネクト種類

	/// <summary>
	/// Set by OnTutorial and cleared by OnTutorialEnd and at the end of Init. Because Init clears
	/// it, OnTutorial has to be called after Init for the tutorial FSM to receive events.
	/// </summary>
	private bool m_TutorialFlg = false;

    private cHeaderUi m_headerUi;
    /// <summary>
    /// Resolved by absolute path and cached. The detail screens hide the header and the back
    /// handler restores it, but only when nyubuType is 1.
    /// </summary>
    private cHeaderUi pHeaderUI
    {
        get
        {
            if (m_headerUi == null)
            {
                var obj = GameObject.Find("SceneLobby/Constant/UpperUI/Panel/Upper_UI/UI_HeaderMain");
                if (obj != null)
                {
                    m_headerUi = obj.GetComponent<cHeaderUi>();
                }
            }
            return m_headerUi;
        }
    }             

    cSceneLobby sceneLobby;
    /// <summary>
    /// Looked up by name and cached. pModelLoad searches beneath its transform.
    /// </summary>
    private cSceneLobby pSceneLobby
    {
        get
        {
            if (sceneLobby == null)
            {
                var obj = GameObject.Find("SceneLobby");
                sceneLobby = obj.GetComponent<cSceneLobby>();
            }
            return sceneLobby;
        }
    }

    //アニメータコントローラ
    private RuntimeAnimatorController animeCtrlP;
    /// <summary>
    /// Instantiates the ModelAnime prefab to read the pitcher controller. It also fills animeCtrlB
    /// if that is still empty, so a later pAnimeCtrlB access finds its value cached and does not
    /// instantiate the prefab again.
    /// </summary>
    private RuntimeAnimatorController pAnimeCtrlP
    {
        get
        {
            if (animeCtrlP == null)
            {
                var prefab = Instantiate(Resources.Load("Prefab/UI/ModelAnime")) as GameObject;
                var anime = prefab.GetComponent<cModelAnimatorData>();
                if (anime != null)
                {
                    animeCtrlP = anime.GetAnimeCtrl(cModelAnimatorData.ModelType.Pitcher);
                    if (animeCtrlB == null)
                    {
                        animeCtrlB = anime.GetAnimeCtrl(cModelAnimatorData.ModelType.Batter);
                    }
                }
            }
            return animeCtrlP;
        }
    }

    private RuntimeAnimatorController animeCtrlB;
    /// <summary>
    /// Mirror of pAnimeCtrlP: reads the batter controller and fills animeCtrlP if that is still
    /// empty.
    /// </summary>
    private RuntimeAnimatorController pAnimeCtrlB
    {
        get
        {
            if (animeCtrlB == null)
            {
                var prefab = Instantiate(Resources.Load("Prefab/UI/ModelAnime")) as GameObject;
                var anime = prefab.GetComponent<cModelAnimatorData>();
                if (anime != null)
                {
                    animeCtrlB = anime.GetAnimeCtrl(cModelAnimatorData.ModelType.Batter);
                    if (animeCtrlP == null)
                    {
                        animeCtrlP = anime.GetAnimeCtrl(cModelAnimatorData.ModelType.Pitcher);
                    }
                }
            }
            return animeCtrlB;
        }
    }


    [SerializeField, Header("チュートリアルのコントローラー")] private cTutorialController m_TutoCtrl = null;
    /// <summary>
    /// Same object path as pTutorialPlaymakerFSM, read as a cTutorialController. Used only to hide
    /// the tutorial hint when the join request is sent.
    /// </summary>
    private cTutorialController pTutoCtrl
    {
        get
        {
            if (m_TutoCtrl == null)
            {
                var obj = GameObject.Find("SceneLobby/Variable/Tutorial/TutorialController");
                if (obj != null)
                {
                    m_TutoCtrl = obj.GetComponent<cTutorialController>();
                }
            }
            return m_TutoCtrl;
        }
    }  

    protected override void Awake()
    {
		cGlobalData.AddDebugStr ("cNewBuinController Awake");

        base.Awake();

        // Only the flag is set here; the tab objects do not move. A later SetSenshuTab would
        // return early because the flag already matches, which is why Init and Init_Box first set
        // tabFlg to -1.
        tabFlg = TAB_SENSHU;
        // Called while subMode still has its initial 0, so oldsubMode also becomes 0.
        SetNomalMode();

        if (shousaiBaseObj != null)
        {
            buinShousai = shousaiBaseObj.GetComponent<cPelvetorBuinShousai>();
        }

        // The lists are created only when absent, so a second Awake keeps the existing contents.
        if (dispcharDataList == null)
        {
            dispcharDataList = new List<cCharactorData.Parameta>();
        }
        if (allcharDataList == null)
        {
            allcharDataList = new List<cCharactorData.Parameta>();
        }

        nyubuflg = false;
        nyubuSelectCnt = 0;
        nyubuManagerSelectCnt = 0;
        m_ManagerPlate = null;

        // Looked up by absolute path. A missing object leaves the field null, and OnNyubuAnime
        // checks for that.
        if (OccurrenceCtrl == null)
        {
            GameObject obj = GameObject.Find("SceneLobby/Constant/OccurrenceCanvas/OccurrenceController");
            if (obj != null)
            {
                OccurrenceCtrl = obj.GetComponent<cOccurrenceController>();
            }
        }
		}

    /// <summary>常時</summary>
    protected override void Update()
    {
        base.Update();

        // While opening, the popup grows by POPUP_SPEED each frame and switches to the steady
        // popup mode once the scale reaches 1. The popup list scroll is reset on every opening
        // frame, not only once.
        if (subMode == SUBMODE_NYUBU_POPUP_OPEN)
        {
            popupScale += POPUP_SPEED;

            if (nyubuPopup != null)
            {
                Vector3 pos = nyubuPopup.transform.localScale;
                pos.x = this.popupScale;
                pos.y = this.popupScale;
                // z is forced to 1 so that only the x and y axes animate.
                pos.z = 1.0f;

                nyubuPopup.transform.localScale = pos;
            }

            // Clamps the overshoot. With a 0.25 step the sum lands exactly on 1.0, but the clamp
            // also covers any other step.
            if (popupScale >= 1.0f)
            {
                popupScale = 1.0f;
                subMode = SUBMODE_NYUBU_POPUP;
            }

            InitScrollPopup();
        }
        else if (subMode == SUBMODE_NYUBU_POPUP_CLOSE)
        {
            // While closing, the popup shrinks until the scale reaches 0. Starting from 1.0 it
            // passes 0.75, 0.5 and 0.25, and on the fourth frame it is hidden.
            popupScale -= POPUP_SPEED;

            if (nyubuPopup != null)
            {
                Vector3 pos = nyubuPopup.transform.localScale;
                pos.x = this.popupScale;
                pos.y = this.popupScale;
                pos.z = 1.0f;

                nyubuPopup.transform.localScale = pos;
            }

            if (popupScale <= 0.0f)
            {
                popupScale = 0.0f;
                // Restores the list mode that OnOpenTuikaPopup saved before the popup opened.
                subMode = oldsubMode;

                if (nyubuPopupShadow != null)
                {
                    nyubuPopupShadow.SetActive(false);
                }
                if (nyubuPopup != null)
                {
                    nyubuPopup.SetActive(false);
                }

            }
        }
    }

    /// <summary>
    /// ユニットリストコネクト開始
    /// </summary>
    public void OnPossibleListConnectStart()
    {
        //タッチ操作禁止へ切替
        if (cSystem.SceneCtrl.Scene != null && cSystem.SceneCtrl.Scene != null)
        {
            // Blocks touch until a success handler calls InvisibleConnect.
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }        

        // Type 0 makes UnitListConnectSuccess rebuild dispcharDataList and the manager box from
        // the reply.
        unitListConnectType = 0;
        cSystem.ServerMgr.Connect_UnitList(this, cServerConnectManager.eGetPlayerManager.Possible, cServerConnectManager.eGetPlayerManagerGrade.None, false, true, cServerConnectManager.eGetPlayerManagerGrade.None);
    }

    /// <summary>
    /// ユニットリストコネクト開始
    /// </summary>
    public void OnUnitListConnectStart()
    {
        cGlobalData.AddDebugStr("OnUnitListConnectStart 0000");

        //タッチ操作禁止へ切替
        if (cSystem.SceneCtrl.Scene != null && cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }        

        // Type 1 only refreshes the global data and then fills empty batting order slots;
        // dispcharDataList is left as it is. JoiningEntrySuccess also uses this request after a
        // completed join.
        unitListConnectType = 1;
        cSystem.ServerMgr.Connect_UnitList(this, cServerConnectManager.eGetPlayerManager.All, cServerConnectManager.eGetPlayerManagerGrade.All, false, true, cServerConnectManager.eGetPlayerManagerGrade.All);

        cGlobalData.AddDebugStr("OnUnitListConnectStart 1111");
    }

    /// <summary>
    /// ユニットリストコネクト成功
    /// </summary>
    public void UnitListConnectSuccess()
    {
        // unitListData must have been stored by Notify before this runs. If it or its results are
        // null, no data is built, but the dialog is still hidden and the FSM event still fires.
        if (unitListConnectType == 0)
        {
            //選手、マネージャデータ生成
            if (unitListData != null && unitListData.results != null)
            {
                cGlobalData.AddDebugStr("UnitListConnenctSuccess 1111");

                cGlobalData.CreateSenshuManagerData(unitListData);

                //選手の入部可能データ				
				if (unitListData.results.base_ballplayers != null)
				{
					// Cleared only when the reply carries a player array. With a null array the
					// previous list is kept.
					this.dispcharDataList.Clear();

					// Each server entry is converted through its JSON parameter form into a
					// cCharactorData.Parameta.
					for(int i = 0; i < unitListData.results.base_ballplayers.Length; i++)
					{
						//選手のパラメータ作成
						cCharactorDataJson.Parameta jsonChar = unitListData.results.base_ballplayers[i].SetJsonParametaBase();
						cCharactorData.Parameta createCharParameta = new cCharactorData.Parameta();
						createCharParameta = jsonChar.CreateParam();
						this.dispcharDataList.Add(createCharParameta);
					}
				}

                //マネージャーの入部可能データ
                if (unitListData.results.base_managers != null)
                {
                    // The global manager box is created if absent and then cleared, so it holds
                    // only this reply's managers.
                    if (cGlobalData.boxManagerDataTbl == null)
                    {
                        cGlobalData.boxManagerDataTbl = new List<cManagerCharData.Parameta>();
                    }
                    cGlobalData.boxManagerDataTbl.Clear();

                    for (int i = 0; i < unitListData.results.base_managers.Length; i++)
                    {
						cManagerCharDataJson.Parameta jsonChar = unitListData.results.base_managers[i].SetJsonParametaBase();
						cManagerCharData.Parameta createCharParameta =new cManagerCharData.Parameta();
						createCharParameta = jsonChar.CreateParam();
                        cGlobalData.boxManagerDataTbl.Add(createCharParameta);
                    }
                }

                // The join count restarts at 0 and the cap comes from join_num. OnSelectBuinCheck
                // and UpdateNokoriNyubu both read these values.
                cGlobalData.nyubuCnt = 0;
                cGlobalData.nyubuCntMax = unitListData.results.join_num;
            }

            //通信中ダイアログ非表示
            if (cSystem.SceneCtrl.Scene != null)
            {
                cSystem.SceneCtrl.Scene.InvisibleConnect();
            }

            //ロビー初期化			
            if (m_TutorialFlg)
            {
                if (pTutorialPlaymakerFSM != null)
                {
                    pTutorialPlaymakerFSM.SendEvent("GOTO");
                }
            }
            else
            {
                if (mainPlaymakerFSM != null)
                {
                    mainPlaymakerFSM.SendEvent("GOTO");
                }
            }
        }
        else
        {
            cGlobalData.AddDebugStr("UnitListConnenctSuccess 0000");

            //選手、マネージャデータ生成
            if (unitListData != null && unitListData.results != null)
            {
                cGlobalData.AddDebugStr("UnitListConnenctSuccess 1111");

                cGlobalData.CreateSenshuManagerData(unitListData);

                cGlobalData.nyubuCnt = 0;
                cGlobalData.nyubuCntMax = unitListData.results.join_num;
            }

            cGlobalData.AddDebugStr("UnitListConnenctSuccess 2222");

            //通信中ダイアログ非表示
            if (cSystem.SceneCtrl.Scene != null)
            {
                cSystem.SceneCtrl.Scene.InvisibleConnect();
            }

            //ロビー初期化			
            if (m_TutorialFlg)
            {
                if (pTutorialPlaymakerFSM != null)
                {
                    pTutorialPlaymakerFSM.SendEvent("GOTO");
                }
            }
            else
            {
                if (mainPlaymakerFSM != null)
                {

                    // For each team member, scans the order slots from the start and stops at the
                    // first slot that already holds that member or at the first empty slot
                    // (charactorid 0), which it fills, storing the slot index as battingorder.
                    // Example: members A, B and C with slots [A, 0, 0]: A stops at slot 0, B fills
                    // slot 1 and C fills slot 2.
                    bool setOrderFlg = false;

                    foreach (var oldChar in cGlobalData.teamdata[0].teammember)
                    {
                        for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
                        {
                            if (oldChar.id == cGlobalData.teamdata[0].order[i].charactorid)
                            {
                                break;
                            }
                            else
                            {
                                if (cGlobalData.teamdata[0].order[i].charactorid == 0)
                                {
                                    cGlobalData.teamdata[0].order[i].battingorder = i;
                                    cGlobalData.teamdata[0].order[i].charactorid = oldChar.id;
                                    cGlobalData.teamdata[0].order[i].mainposition = oldChar.mainposition;
                                    setOrderFlg = true;
                                    break;
                                }
                            }
                        }
                    }

                    // The order is sent only when a slot was filled. In that case GOTO is deferred
                    // until OrderEntryConnectSuccess; otherwise it is sent right away.
                    if (setOrderFlg)
                    {
                        //タッチ操作禁止へ切替
                        if (cSystem.SceneCtrl.Scene != null)
                        {
                            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
                        }

                        List<cServerConnectManager.cSendOrderEntry.cOrderInfo> info = new List<cServerConnectManager.cSendOrderEntry.cOrderInfo>();
                        // Every non-empty slot is sent, not only the newly filled ones.
                        for (int i = 0; i < cGlobalData.teamdata[0].order.Length; i++)
                        {
                            if (cGlobalData.teamdata[0].order[i].charactorid != 0)
                            {
                                int charId = cGlobalData.teamdata[0].order[i].charactorid;
                                int orderNo = cGlobalData.teamdata[0].order[i].battingorder;
                                int posNo = cGlobalData.teamdata[0].order[i].mainposition;
                                int battingNo = 0;

                                // Slots 0 to 8 send the main position as the batting number. Later
                                // slots send orderNo + 1, so slot 9 sends 10.
                                if (orderNo <= 8)
                                {
                                    battingNo = posNo;
                                }
                                else
                                {
                                    battingNo = orderNo + 1;	//DBは0明示からだから+1
                                }

                                info.Add(new cServerConnectManager.cSendOrderEntry.cOrderInfo(charId, orderNo, (cCharactorData.ePOSITION)posNo, battingNo));
                            }
                        }

                        // The reply arrives through Notify as OrderEntry and ends in
                        // OrderEntryConnectSuccess.
                        cSystem.ServerMgr.Connect_OrderEntry(this, 1, info.ToArray());
                    }
                    else
                    {
                        mainPlaymakerFSM.SendEvent("GOTO");
                    }
                }
            }

            cGlobalData.AddDebugStr("UnitListConnenctSuccess 3333");
        }
    }

    //ゲームプロセスからFSMのサブモードをセットする
    public void SetFSMSubMode(int scene_value)
    {
    }

    //初期化
    public void Init()
    {
        sePlayFlg = false;

        nyubuflg = true;
        nyubuSelectCnt = 0;
        nyubuManagerSelectCnt = 0;

        // -1 makes SetSenshuTab rearrange the tabs without playing its sound, since it plays only
        // when tabFlg is not -1.
        tabFlg = -1;
        SetSenshuTab();

        InitScroll();
        // Index 0 is switched to Clamped, so that list cannot scroll past its content edges.
        scrollbarList[0].movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;

        //入部で選手画面と詳細画面にする
        OnTuikaNyubu();

        // Builds the plates from dispcharDataList and cGlobalData.boxManagerDataTbl, which a type
        // 0 UnitListConnectSuccess prepares.
        CreatePlate();

        // tutorialId below TUTORIAL_FINISH means the tutorial is still running. CreatePlate uses
        // the same test to clear the long-press callback.
        if (cGlobalData.tutorialId < cGlobalData.TUTORIAL_FINISH)
        {
            if (nagaosiSisaObj != null)
            {
                nagaosiSisaObj.SetActive(false);
            }
        }
        else
        {
            if (nagaosiSisaObj != null)
            {
                nagaosiSisaObj.SetActive(true);
            }
        }

		// Cleared last, so OnTutorial must be called after Init.
		m_TutorialFlg = false;

        sePlayFlg = true;
    }

	public void OnTutorial()
	{
		m_TutorialFlg = true;
	}

	public void OnTutorialEnd()
	{
		m_TutorialFlg = false;
	}


    public void Init_Box()
    {
        sePlayFlg = false;

        // -1 matches no mode, so the OnDispSenshuNyubuMode call that follows in OnTuikaNyubu
        // always passes its check for not already being in join mode.
        subMode = -1;

        // oldsubMode also becomes -1, so no earlier mode can be restored after this.
        oldsubMode = subMode;
        tabFlg = -1;
        SetSenshuTab();

        InitScroll();

        sePlayFlg = true;
    }

    //プレート生成
    public void CreatePlate()
    {
        // Destroy is deferred to the end of the frame, so the old children still exist while the
        // new plates are parented during this same call.
        if (senshuParent != null)
        {
            //子の中削除　※DestroyImmediateは処理が不安定の為Destoryで対応
            foreach (Transform n in senshuParent.transform)
            {
                Destroy(n.gameObject);
            }

            if (dispcharDataList != null)
            {
                // Hashtable keyed by the sotaiid of the current team members. A player whose
                // sotaiid is already on the team gets no plate.
                System.Collections.Hashtable chk = this.GetIDTable (cGlobalData.teamdata [0].teammember);

                //プレートを選手数リネームしていく
                for (int i = 0; i < dispcharDataList.Count; i++)
                {
                    if(chk.ContainsKey(dispcharDataList[i].sotaiid))
					{
						Debug.Log("この選手は登録既です " + dispcharDataList[i].familyname + " : ID["+dispcharDataList[i].sotaiid+"]");
						continue;
					}

                    // Each plate is a new instance of the BuinPlate prefab loaded from Resources.
                    GameObject prefab = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;
                    cPelvetorBuinPlate plate = prefab.GetComponent<cPelvetorBuinPlate>();
                    if (plate != null)
                    {
                        plate.Init();

                        if (pFChanger != null)
                        {
                            pFChanger.SetPelvetorBuinPlate(plate, dispcharDataList[i]);
                        }

                        //名前等設定
                        plate.SetName(dispcharDataList[i].familyname);
                        plate.SetPlateType(cPelvetorBuinPlate.ePlateType.PLAYER);
                        plate.SetCharId(dispcharDataList[i].id);
                        plate.SetCharData(dispcharDataList[i]);

                        //限界突破をセット
                        plate.SetGenkaiToppa(dispcharDataList[i].lvunit);

                        //コールバック設定
						plate.SetCallBack (new cPelvetorBuinPlate.BuinCallBack (plate.OnSelectBuin));

						//チュートリアル中はロングタップ無効
						if(cGlobalData.tutorialId < cGlobalData.TUTORIAL_FINISH )
						{
							plate.SetCallBackLongDown(null);
						}
						else
						{
							plate.SetCallBackLongDown(plate.OnDispShousai);
						}

                        // The detail callback is cleared; detail screens are reached through the
                        // long-press callback set above.
                        plate.SetCallBackShousai(null);                        
                        plate.SetBuinController(this);
                    }

                    // localScale is set after parenting, so each plate ends at unit scale whatever
                    // the parenting step did to it.
                    prefab.SafeSetParent(senshuParent);
                    prefab.transform.localScale = Vector3.one;
                }
            }
        }

        if (managerParent != null)
        {
            //子の中削除　※DestroyImmediateは処理が不安定の為Destoryで対応
            foreach (Transform n in managerParent.transform)
            {
                Destroy(n.gameObject);
            }

            if (gridRayout != null)
            {
                // Fixed layout for manager plates: 140 by 188 cells, 6 per constrained row or
                // column, with 25 top and 10 left padding.
                gridRayout.cellSize = new Vector2(140, 188);
                gridRayout.constraintCount = 6;
                gridRayout.padding.top = 25;
                gridRayout.padding.left = 10;
            }

            if (cGlobalData.boxManagerDataTbl != null)
            {
                // Two filters apply: a box manager is skipped when its sotaiid is already in
                // manager_data, or when any current manager has the same kind. So no plate is
                // offered for a kind the player already has.
                System.Collections.Hashtable chk = this.GetIDTable (cGlobalData.manager_data);
                System.Collections.Hashtable chkKind = this.GetKindTable (cGlobalData.manager_data);

                //プレートを選手数リネームしていく
                for (int i = 0; i < cGlobalData.boxManagerDataTbl.Count; i++)
                {
                    // Null entries in the box are skipped here, and OnDispShousaiManager checks
                    // for them too.
                    if (cGlobalData.boxManagerDataTbl[i] == null)
                    {
                        continue;
                    }

                    if(chk.ContainsKey(cGlobalData.boxManagerDataTbl[i].sotaiid))
                    {
                        Debug.Log("このマネージャーは登録既です " + cGlobalData.boxManagerDataTbl[i].familyname + " : ID["+cGlobalData.boxManagerDataTbl[i].sotaiid+"]");
                        continue;
                    }

                    if (chkKind.ContainsKey (cGlobalData.boxManagerDataTbl [i].kind)) 
                    {
                        Debug.Log("この種類のマネージャーは登録既です " + cGlobalData.boxManagerDataTbl[i].id + " : Kind["+cGlobalData.boxManagerDataTbl[i].kind+"]");
                        continue;
                    }

                    GameObject prefab = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;
                    cPelvetorBuinPlate plate = prefab.GetComponent<cPelvetorBuinPlate>();
                    if (plate != null)
                    {
                        plate.Init();

                        if (this.pFChanger != null)
                        {
                            this.pFChanger.SetPelvetorBuinPlate(plate, cGlobalData.boxManagerDataTbl[i]);
                        }

                        //名前等設定
                        plate.SetName(cGlobalData.boxManagerDataTbl[i].familyname);
                        plate.SetPlateType(cPelvetorBuinPlate.ePlateType.MANAGER);
                        plate.SetCharId(cGlobalData.boxManagerDataTbl[i].id);
                        plate.SetManagerData(cGlobalData.boxManagerDataTbl[i]);

                        //限界突破をセット
                        plate.SetGenkaiToppa(cGlobalData.boxManagerDataTbl[i].lvunit);

                        //コールバック設定
                        plate.SetCallBack(plate.OnSelectBuin);

						//チュートリアル中はロングタップ無効
						if(cGlobalData.tutorialId < cGlobalData.TUTORIAL_FINISH )
						{
							plate.SetCallBackLongDown(null);
						}
						else
						{
							plate.SetCallBackLongDown(plate.OnDispShousai);
						}
                        
                        plate.SetCallBackShousai(null);
                        plate.SetBuinController(this);
                    }

                    prefab.SafeSetParent(managerParent);
                    prefab.transform.localScale = Vector3.one;
                }
            }
        }

        // The notice depends on the count before filtering, so it stays hidden when every listed
        // player was skipped as already on the team.
        if (noSenshuTextObj != null && dispcharDataList != null)
        {
            if (dispcharDataList.Count == 0)
            {
                noSenshuTextObj.SetActive(true);
            }
            else
            {
                noSenshuTextObj.SetActive(false);
            }
        }

        // The casts require the first two scroll entries to be cLongPressScroll instances.
        // InitLongButton is called after the plates are created.
        if (scrollbarList != null && scrollbarList.Length >= 2)
        {
            if (scrollbarList[0] != null)
            {
                ((cLongPressScroll)scrollbarList[0]).InitLongButton();
            }
            if (scrollbarList[1] != null)
            {
                ((cLongPressScroll)scrollbarList[1]).InitLongButton();
            }
        }
    }

    public void InitScroll()
    {
        Debug.Log("InitScroll");

        if (scrollbarList != null)
        {
            // verticalNormalizedPosition 1 is the top of a ScrollRect. The array needs at least
            // two entries here.
            scrollbarList[0].verticalNormalizedPosition = 1.0f;
            scrollbarList[1].verticalNormalizedPosition = 1.0f;
        }
    }

    public void InitScrollPopup()
    {
        Debug.Log("InitScrollPopup");

        if (scrollbarList != null)
        {
            // Called from OnOpenTuikaPopup, OnWarningPopupCancel_backtopop and every opening frame
            // in Update.
            scrollbarList[2].verticalNormalizedPosition = 1.0f;
        }
    }

    public void SetSenshuTab()
    {
        // Re-selecting the active tab does nothing, not even play the sound.
        if (tabFlg == TAB_SENSHU)
        {
            //既に選手画面が選択されているのでこれ以上は何もしない
            return;
        }

        if (tabFlg != -1)
        {
            //音鳴らす
            cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);
        }

        tabFlg = TAB_SENSHU;

        if (senshuTabObj != null)
        {
            senshuTabObj.transform.SetSiblingIndex(1); //前面
        }
        if (senshuBase != null)
        {
            // The active panel sits at the origin and the inactive one is shifted 5000 units along
            // x rather than deactivated, so both keep their objects and plates alive.
            senshuBase.transform.localPosition = new Vector3(0, 0, 0);
        }

        if (managerTabObj != null)
        {
            managerTabObj.transform.SetSiblingIndex(0); //背面
        }
        if (managerBase != null)
        {
			managerBase.transform.localPosition = new Vector3(5000, 0, 0);
        }

        if (textNokoriNyubu != null)
        {
            // Shows the player counter whenever the player tab is active.
            UpdateNokoriNyubu();
            textNokoriNyubu.SetActive(true);
        }
    }

    public void SetManagerTab()
    {
        if (tabFlg == TAB_MANAGER)
        {
            //既にマネージャー画面が選択されているのでこれ以上は何もしない
            return;
        }
        //音鳴らす
        cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);

        tabFlg = TAB_MANAGER;

        if (senshuTabObj != null)
        {
            senshuTabObj.transform.SetSiblingIndex(0); //背面
        }
        if (senshuBase != null)
        {
			senshuBase.transform.localPosition = new Vector3(5000, 0, 0);
        }

        if (managerTabObj != null)
        {
            managerTabObj.transform.SetSiblingIndex(1); //前面
    }
        if (managerBase != null)
        {
            managerBase.transform.localPosition = new Vector3(0, 0, 0);
        }

        if (textNokoriNyubu != null)
        {
            // The text object is shared with the player tab; here it shows the manager counter out
            // of a fixed 1.
            UpdateNokoriNyubuManager();
            textNokoriNyubu.SetActive(true);

        }

        // During the tutorial, switching to this tab advances the tutorial FSM.
        if (m_TutorialFlg)
        {
            if (pTutorialPlaymakerFSM != null)
            {
                pTutorialPlaymakerFSM.SendEvent("TRANSITION");
            }
        }
    }

    //ノーマルモードへ移行する
    public void SetNomalMode()
    {
        // Stores the mode being left, so OnBackButtonPush could return to it.
        oldsubMode = subMode;
        subMode = SUBMODE_NOMAL;
    }

    //選手入部モードへ移行する
    public void OnDispSenshuNyubuMode()
    {
        // The mode is saved and the list with its counter is shown only when not already in join
        // mode.
        if (subMode != SUBMODE_NYUBU)
        {
            oldsubMode = subMode;
            subMode = SUBMODE_NYUBU;

            if (itiranBaseObj != null)
            {
                itiranBaseObj.SetActive(true);
            }

            if (textNokoriNyubu != null)
            {
                UpdateNokoriNyubu();
                textNokoriNyubu.SetActive(true);
            }
        }
    }

    //選手詳細モードへ移行する
    public void OnDispShousaiSenshu(int char_id)
    {
        // Only list modes 0, 1 and 3 can open the player detail. Mode 2 is accepted only by the
        // manager detail, and detail and popup modes are refused.
        if (subMode == SUBMODE_NOMAL || subMode == SUBMODE_SENSHU_ITIRAN || subMode == SUBMODE_NYUBU)
        {
            //OK
        }
        else
        {
            //他の詳細画面、ポップアップ中は遷移しない
            return;
        }

        Debug.Log("OnDispShousaiSenshu char_id:" + char_id);

        if (subMode != SUBMODE_SHOUSAI_SENSHU)
        {
            oldsubMode = subMode;
            subMode = SUBMODE_SHOUSAI_SENSHU;           
            

            if (itiranBaseObj != null)
            {
                itiranBaseObj.SetActive(false);
            }
            if (shousaiBaseObj != null)
            {
                shousaiBaseObj.SetActive(true);
            }
            if (shousaiSenshuObj != null)
            {
                // Searches dispcharDataList by id. When nothing matches, the detail panel is still
                // shown with whatever status was set last.
                for (int i = 0; i < this.dispcharDataList.Count; i++)
                {
                    if (dispcharDataList[i].id == char_id)
                    {
                        buinShousai.SetSenshuStatus(dispcharDataList[i]);
                        buinShousai.SetGakunenImgActive(false, 0);
                        // The lock button pair reflects the player's current charlock value.
                        LockButtonControl(dispcharDataList[i].charlock);


                        //2020/03/10追加選手素体画像非表示
                        if (pSenshuFaceObj != null)
                        {
                            pSenshuFaceObj.SetActive(false);
                        }

                        //2020/07/31カメラ表示、選手３Dモデル表示追加
                        if (pSenshuHyoujiCameraObj != null)
                        {
                            pSenshuHyoujiCameraObj.SetActive(true);
                        }
                        if (pSenshuHyoujiObj != null)
                        {
                            pSenshuHyoujiObj.SetActive(true);

                            // The old models are destroyed before loading. DestroyObject is
                            // deferred, so for the rest of this frame the new model shares the
                            // container with them.
                            if (pModelLoad != null)
                            {
                                foreach (Transform model in pSenshuHyoujiObj.transform)
                                {
                                    DestroyObject(model.gameObject);
                                }

                                // Loads the model for this player's data, then calls SetLogData on
                                // the loader.
                                var obj = pModelLoad.Load(this.dispcharDataList[i]);
                                pModelLoad.SetLogData();
                                if (obj != null)
                                {
                                    // Every material using the named outline shader gets _Value1
                                    // set to 0.05; materials that fail the Unity null test are
                                    // skipped.
                                    var materials = obj.GetMaterialsByShaderName("MineTo/3D/単品/トゥーン(アウトライン)", true);
                                    if (materials != null)
                                    {
                                        foreach (var mate in materials)
                                        {
                                            if (mate)
                                            {
                                                mate.SetFloat("_Value1", 0.05f);
                                            }
                                        }
                                    }

									// Uniform data is applied before the model is parented and
									// positioned.
									this.pModelLoad.SetUniformData(obj, 0);

                                    obj.SafeSetParent(pSenshuHyoujiObj);
                                    obj.SetLayerRecursively(8);
                                    obj.SetLocalScale(1.0f);
                                    obj.SetLocalPosition(0, 0, 0);
                                    obj.SetLocalAngle(0, 180, 0);

                                    // mainposition 1 gets the pitcher controller and the pitcher
                                    // hand setup. Every other value gets the batter controller and
                                    // ends in SetBatterObject.
                                    if (dispcharDataList[i].mainposition == 1)
                                    {
                                        Animator anim = obj.GetComponent<Animator>();
                                        if (anim != null && this.pAnimeCtrlP != null)
                                        {
                                            anim.runtimeAnimatorController = this.pAnimeCtrlP;

                                            // Reads the current state and restarts it at
                                            // normalized time 0.99, so the model shows the pose at
                                            // the end of that state.
                                            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
                                            info = anim.GetCurrentAnimatorStateInfo(0);
                                            anim.Play(info.fullPathHash, 0, 0.99f);
                                        }
                                        obj.gameObject.SetActive(true);

                                        cMotionHandControl motionHand = obj.GetComponent<cMotionHandControl>();
                                        if (motionHand != null)
                                        {
                                            motionHand.InitObject();
                                            motionHand.SetPitcherObject();
                                        }
                                    }
                                    else
                                    {
                                        Animator anim = obj.gameObject.GetComponent<Animator>();
                                        if (anim != null && this.pAnimeCtrlB != null)
                                        {
                                            anim.runtimeAnimatorController = this.pAnimeCtrlB;

                                            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
                                            info = anim.GetCurrentAnimatorStateInfo(0);
                                            anim.Play(info.fullPathHash, 0, 0.99f);
                                        }
                                        obj.gameObject.SetActive(true);

                                        cMotionHandControl motionHand = obj.gameObject.GetComponent<cMotionHandControl>();
                                        if (motionHand != null)
                                        {
                                            motionHand.InitObject();
                                            if (dispcharDataList[i].mainposition == 2)
                                            {
                                                motionHand.SetBatterObject();
                                            }
                                            else
                                            {
                                                motionHand.SetBatterObject();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                shousaiSenshuObj.SetActive(true);
            }
            if (shousaiManagerObj != null)
            {
                shousaiManagerObj.SetActive(false);
            }

            // The header is hidden only when nyubuType is 1, as set by OnNyubuTypeSpring.
            if (pHeaderUI != null && nyubuType == 1)
            {
                pHeaderUI.OnDispUINone();
            }
        }
    }

    //マネージャー詳細モードへ移行する
    public void OnDispShousaiManager(int char_id)
    {
        // Manager detail also accepts mode 2 in addition to the modes the player detail allows.
        if (subMode == SUBMODE_NOMAL || subMode == SUBMODE_SENSHU_ITIRAN || subMode == SUBMODE_MANAGER_ITIRAN_SML || subMode == SUBMODE_NYUBU)
        {
            //OK
        }
        else
        {
            //他の詳細画面、ポップアップ中は遷移しない
            return;
        }

        Debug.Log("OnDispShousaiManager char_id:" + char_id);

        if (subMode != SUBMODE_SHOUSAI_MANAGER)
        {
            oldsubMode = subMode;
            subMode = SUBMODE_SHOUSAI_MANAGER;

            if (itiranBaseObj != null)
            {
                itiranBaseObj.SetActive(false);
            }
            if (shousaiBaseObj != null)
            {
                shousaiBaseObj.SetActive(true);
            }
            if (shousaiSenshuObj != null)
            {
                shousaiSenshuObj.SetActive(false);
            }
            if (shousaiManagerObj != null)
            {
                // Loops over every entry without breaking, so if ids repeat, the last match sets
                // the status. With no match, the previous manager status stays on screen.
                for(int i = 0; i < cGlobalData.boxManagerDataTbl.Count; i++)
                {
                    if( cGlobalData.boxManagerDataTbl[i] != null && cGlobalData.boxManagerDataTbl[i].id == char_id)
                    {
                        buinShousai.SetManagerStatus(cGlobalData.boxManagerDataTbl[i]);
                        buinShousai.SetGakunenImgActive(false, 1);
                        LockButtonControl(cGlobalData.boxManagerDataTbl[i].charlock);
                    }
                }

                shousaiManagerObj.SetActive(true);

                // Unlike the player version, this header change sits inside the shousaiManagerObj
                // check.
                if (pHeaderUI != null && nyubuType == 1)
                {
                    pHeaderUI.OnDispUINone();
                }
            }
        }
    }

    //選手選択OKチェック
    public bool OnSelectBuinCheck(int char_id, bool mane_flg, bool sel_ok)
    {
        // Returns whether one more pick is allowed. Deselecting (sel_ok false) is always allowed.
        bool ret = true;

        // A negative cap is replaced with 1 in the global data itself, before any check, so every
        // later counter text shows 1 as the cap.
        if (cGlobalData.nyubuCntMax < 0)
        {
            cGlobalData.nyubuCntMax = 1;
        }

        int check_max = cGlobalData.nyubuCntMax;

        if (sel_ok == false)
        {
            return ret;
        }

        if (mane_flg == true)
        {
            // A manager pick is refused once one manager is already selected.
            check_max = 1;
            
            if(nyubuManagerSelectCnt >= check_max)
            {
                ret = false;
            }
        }
        else
        {
            // Previously joined players count toward the cap. With nyubuCnt 0, two picks and a cap
            // of 3, 2 < 3 allows a third pick; with three picks, 3 >= 3 refuses it.
            if (cGlobalData.nyubuCnt + nyubuSelectCnt >= check_max)
            {
                ret = false;
            }
        }

        return ret;
    }

    //入部OK選手選択
    public void OnNyubuSelect(int char_id, int add_cnt)
    {
        // The counter changes before the list, and the text is refreshed from the counter.
        nyubuSelectCnt += add_cnt;

        UpdateNokoriNyubu();

        // Positive add_cnt appends the player and negative removes one entry. Zero changes neither
        // list, but the tutorial event and the sound still run.
        if (add_cnt > 0)
        {
            AddNyubuSenshuChar(char_id);
        }
        else if (add_cnt < 0)
        {
            DelNyubuSenshuChar(char_id);
        }

        if(m_TutorialFlg)
        {
            if (pTutorialPlaymakerFSM != null)
            {
                pTutorialPlaymakerFSM.SendEvent("TRANSITION");
            }
        }

        //音鳴らす
        cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);
    }

    //入部OKマネージャー選択
    public void OnNyubuManagerSelect(cPelvetorBuinPlate plate, int char_id, int add_cnt)
    {
        // If a different plate was selected, its OnSelectBuin is called before the new plate is
        // stored. If the same plate is tapped again, the stored plate becomes null, which clears
        // the selection.
        if (m_ManagerPlate != null)
        {
            if (m_ManagerPlate != plate)
            {
                m_ManagerPlate.OnSelectBuin();
            }
            else
            {
                plate = null;
            }
        }

        m_ManagerPlate = plate;

        // The counter is updated after the plate swap, so any count changes caused by the previous
        // plate's OnSelectBuin are applied first.
        nyubuManagerSelectCnt += add_cnt;

        UpdateNokoriNyubuManager();

        if (add_cnt > 0)
        {
            AddNyubuManagerChar(char_id);
        }
        else if (add_cnt < 0)
        {
            DelNyubuManagerChar(char_id);
        }

        if(m_TutorialFlg)
        {
            if (pTutorialPlaymakerFSM != null)
            {
                pTutorialPlaymakerFSM.SendEvent("TRANSITION");
            }
        }

        //音鳴らす
        cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);
    }

    //詳細画面からのコールバック設定
    public void SetShousaiCollBack(cPelvetorBuinPlate.ShousaiCallBack cb)
    {
        // Replaces any previously stored callback.
        shousaiCB = cb;
    }

    //戻るボタン押された時（トップ画面へ）
    public void OnBackButtonTop()
    {
        // In join mode, BACK is sent and subMode becomes 99, which the detail and decide handlers
        // refuse. In any other mode only TRANSITION is sent.
        if (subMode == SUBMODE_NYUBU)
        {
            //トップへ戻る時表示切れるタイミングがあるので即非表示
            mainPlaymakerFSM.SendEvent("BACK");
            subMode = SUBMODE_NYUBU_END;
        }
        else
        {
            mainPlaymakerFSM.SendEvent("TRANSITION");
        }
    }
    
	//詳細画面で戻るボタン押された時（一覧へ戻る）
	public void OnBackButtonPush()
	{
        // Acts only on a detail screen. The swap lets oldsubMode remember the detail mode: from
        // list 3 into detail 11, Back yields subMode 3 and oldsubMode 11.
        if (subMode == SUBMODE_SHOUSAI_SENSHU || subMode == SUBMODE_SHOUSAI_MANAGER)
        {
			int w_subMode = subMode;

			subMode = oldsubMode;
			oldsubMode = w_subMode;

			// The stored callback runs before the list is re-shown and the model is torn down.
			if( this.shousaiCB != null )
			{
				this.shousaiCB();
				Debug.Log("shousaiCB OK");
			}
			else
			{
				Debug.Log("shousaiCB NG");
			}

            if (itiranBaseObj != null)
            {
                itiranBaseObj.SetActive(true);
            }
            if (shousaiBaseObj != null)
            {
                shousaiBaseObj.SetActive(false);
            }


            // Hides the 3D view and destroys its models, so the next player detail starts from an
            // empty container.
            if (pSenshuHyoujiCameraObj != null)
            {
                pSenshuHyoujiCameraObj.SetActive(false);
            }
            if (pSenshuHyoujiObj != null)
            {
                pSenshuHyoujiObj.SetActive(false);

                foreach (Transform model in pSenshuHyoujiObj.transform)
                {
                    DestroyObject(model.gameObject);
                }
            }

            // Restores the header in back-only form, the counterpart of OnDispUINone in the detail
            // handlers, again only for nyubuType 1.
            if (pHeaderUI != null && nyubuType == 1)
            {
                pHeaderUI.OnDispUIBackOnly();
            }
        }
    }

    public void LockButtonControl(bool set_lock)
    {
        // Index 0 is shown when unlocked and index 1 when locked. A null entry is simply skipped.
        if (buttonProLock != null)
        {
            if (set_lock)
            {
                if (buttonProLock[0] != null)
                {
                    buttonProLock[0].SetActive(false);
                }

                if (buttonProLock[1] != null)
                {
                    buttonProLock[1].SetActive(true);
                }
            }
            else
            {
                if (buttonProLock[0] != null)
                {
                    buttonProLock[0].SetActive(true);
                }

                if (buttonProLock[1] != null)
                {
                    buttonProLock[1].SetActive(false);
                }
            }
        }
    }

    //ロックボタン押した時
    public void OnLockButtonPress()
    {
        // Changes the data only in a detail mode, while the button pair below switches in any
        // mode.
        if (subMode == SUBMODE_SHOUSAI_SENSHU)
        {
            buinShousai.SetCharactorLock(true);
        }

        if (subMode == SUBMODE_SHOUSAI_MANAGER)
        {
            buinShousai.SetManagerLock(true);
        }

        //表示
        LockButtonControl(true);
    }

    //ロック解除ボタン押した時
    public void OnNowLockButtonPress()
    {
        // Mirror of OnLockButtonPress: clears the lock on the shown player or manager.
        if (subMode == SUBMODE_SHOUSAI_SENSHU)
        {
            buinShousai.SetCharactorLock(false);
        }

        if (subMode == SUBMODE_SHOUSAI_MANAGER)
        {
            buinShousai.SetManagerLock(false);
        }

        //表示
        LockButtonControl(false);
    }

    //入部ボタン押した時
    public void OnTuikaNyubu()
    {
        // Init_Box forces subMode to -1 first, so OnDispSenshuNyubuMode always switches into join
        // mode.
        Init_Box();
        OnDispSenshuNyubuMode();
    }

    public void UpdateNokoriNyubu()
    {
        if (textNokoriNyubu != null)
        {
            var text = textNokoriNyubu.GetComponent<UnityEngine.UI.Text>();
            if (text != null)
            {
                // The shown count includes players joined earlier: nyubuCnt 1 with 2 picks and a
                // cap of 5 shows 3/5.
                text.text = string.Empty;
                text.text += "今年入部する部員を\n";
                text.text += "選択してください（" + (cGlobalData.nyubuCnt + nyubuSelectCnt) + "/" + cGlobalData.nyubuCntMax + "人）";
            }
        }
    }

    public void UpdateNokoriNyubuManager()
    {
        if (textNokoriNyubu != null)
        {
            var text = textNokoriNyubu.GetComponent<UnityEngine.UI.Text>();
            if (text != null)
            {
                text.text = string.Empty;
                text.text += "今年入部する部員を\n";
                // The denominator is fixed at 1, matching the manager limit in OnSelectBuinCheck.
                text.text += "選択してください（" + nyubuManagerSelectCnt + "/1人）";
            }
        }
    }

    public void OnTuikaNyubuKetteiButton()
    {
        // Accepted in modes 0, 2 and 3, but not in 1 or any detail or popup mode.
        if (subMode == SUBMODE_NOMAL || subMode == SUBMODE_MANAGER_ITIRAN_SML || subMode == SUBMODE_NYUBU)
        {
            //OK
        }
        else
        {
            //他の詳細画面中は遷移しない
            return;
        }

        // Any pick opens the review popup. With no picks at all, a warning popup appears instead:
        // OK sends the request directly and Cancel does nothing.
        if (nyubuSelectCnt > 0 || nyubuManagerSelectCnt > 0)
        {
            if(m_TutorialFlg)
            {
                if (pTutorialPlaymakerFSM != null)
                {
                    pTutorialPlaymakerFSM.SendEvent("TRANSITION");
                }
            }

            OnOpenTuikaPopup();
        }
        else
        if(nyubuSelectCnt == 0 && nyubuManagerSelectCnt == 0)
        {
            if (m_WarningPopup != null)
            {
                string mojiretsu = "選手、マネージャー共に\n";
                mojiretsu += "選択されていませんがよろしいですか？";
                m_WarningPopup.OnPopupOpenOKCancel(mojiretsu, OnWarningPopupOk, OnWarningPopupCancel);
            }
        }
    }

    public void OnOpenTuikaPopup()
    {
        // Ignored while the popup is already opening. The current mode is saved so the close
        // animation can return to it.
        if (subMode != SUBMODE_NYUBU_POPUP_OPEN)
        {
            oldsubMode = subMode;
            subMode = SUBMODE_NYUBU_POPUP_OPEN;

            // The scale starts at 0 and is applied below, so the popup first appears with no
            // visible size and Update grows it.
            popupScale = 0.0f;
            
            if (nyubuPopupParent != null)
            {
                //子の中削除　※DestroyImmediateは処理が不安定の為Destoryで対応
                foreach (Transform n in nyubuPopupParent.transform)
                {
                    Destroy(n.gameObject);
                }

                //選手分作成
                for (int i = 0; i < nyubuSensyuCharDataTbl.Count; i++)
                {
                    GameObject prefab = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;
                    cPelvetorBuinPlate plate = prefab.GetComponent<cPelvetorBuinPlate>();
                    if (plate != null)
                    {
                        plate.Init();

                        if (pFChanger != null)
                        {
                            pFChanger.SetPelvetorBuinPlate(plate, nyubuSensyuCharDataTbl[i]);
                        }

                        //名前等設定
                        plate.SetName(nyubuSensyuCharDataTbl[i].familyname);
                        plate.SetPlateType(cPelvetorBuinPlate.ePlateType.PLAYER);
                        plate.SetCharId(nyubuSensyuCharDataTbl[i].id);
                        plate.SetCharData(nyubuSensyuCharDataTbl[i]);

                        //限界突破をセット
                        plate.SetGenkaiToppa(nyubuSensyuCharDataTbl[i].lvunit);

                        //コールバック設定
                        plate.SetCallBack(null);
                        plate.SetCallBackShousai(null);
                    }

                    prefab.SafeSetParent(nyubuPopupParent);
                    prefab.transform.localScale = Vector3.one;
                }

                for (int i = 0; i < nyubuManagerCharDataTbl.Count; i++)
                {
                    GameObject prefab = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;
                    cPelvetorBuinPlate plate = prefab.GetComponent<cPelvetorBuinPlate>();
                    if (plate != null)
                    {
                        plate.Init();

                        if (pFChanger != null)
                        {
                            pFChanger.SetPelvetorBuinPlate(plate, nyubuManagerCharDataTbl[i]);
                        }

                        //名前等設定
                        plate.SetName(nyubuManagerCharDataTbl[i].familyname);
                        plate.SetPlateType(cPelvetorBuinPlate.ePlateType.MANAGER);
                        plate.SetCharId(nyubuManagerCharDataTbl[i].id);
                        plate.SetManagerData(nyubuManagerCharDataTbl[i]);

                        //限界突破をセット
                        plate.SetGenkaiToppa(nyubuManagerCharDataTbl[i].lvunit);

                        //コールバック設定
                        plate.SetCallBack(null);
                        plate.SetCallBackShousai(null);
                    }

                    prefab.SafeSetParent(nyubuPopupParent);
                    prefab.transform.localScale = Vector3.one;
                }
            }

            if (nyubuPopupShadow != null)
            {
                nyubuPopupShadow.SetActive(true);
            }
            if (nyubuPopup != null)
            {
                nyubuPopup.SetActive(true);

                //コールバック設定
                popupCbCancel = OnTuikaNyubuCancel;
                popupCbOk = OnTuikaNyubuOk;

                Vector3 pos = nyubuPopup.transform.localScale;
                pos.x = this.popupScale;
                pos.y = this.popupScale;
                pos.z = 1.0f;
                nyubuPopup.transform.localScale = pos;
            }

            InitScrollPopup();

            // Plays the popup sound once, when opening starts.
            cSystem.AudioMgr.Play("Sound/Prefab/SE_043", cAudioManager.eSoundType.SE);
        }
    }

    public void OnPopupCancel()
    {
        // Starts closing only from the steady popup mode. During the opening animation the mode is
        // unchanged, but the cancel callback still runs.
        if (subMode == SUBMODE_NYUBU_POPUP)
        {
            subMode = SUBMODE_NYUBU_POPUP_CLOSE;
            popupScale = 1.0f;
        }
        
        if (popupCbCancel != null)
        {
            popupCbCancel();
        }
    }

    public void OnPopupOk()
    {
        // The OK delegate points at OnTuikaNyubuOk whenever the popup was opened by this class.
        if (popupCbOk != null)
        {
            popupCbOk();
        }
    }

    //入部選択ポップアップキャンセル
    public void OnTuikaNyubuCancel()
    {
        //何もしない
    }

    //入部選択ポップアップOK
    public void OnTuikaNyubuOk()
    {
        cGlobalData.AddDebugStr("OnTuikaNyubuOk nyubuSelectCnt:" + nyubuSelectCnt + " nyubuManagerSelectCnt:" + nyubuManagerSelectCnt);

        // If either category has no pick, a warning names the empty ones: OK sends the request and
        // Cancel reopens the popup. With both picked, the request is sent immediately.
        if(nyubuSelectCnt == 0 || nyubuManagerSelectCnt == 0)
        {
            if (m_WarningPopup != null)
            {
                string mojiretsu =string.Empty;

                if (nyubuSelectCnt == 0)
                {
                    mojiretsu += "選手";
                }

                if (nyubuManagerSelectCnt == 0)
                {
                    mojiretsu += "マネージャー";
                }

                mojiretsu += "が選択されていませんがよろしいですか？";
                m_WarningPopup.OnPopupOpenOKCancel(mojiretsu, OnWarningPopupOk, OnWarningPopupCancel_backtopop);
            }
        }
        else
        {
            OnJoiningEntryConnectStart();
        }

        // Starts closing the popup in both cases, while the warning or the request is pending.
        if (subMode == SUBMODE_NYUBU_POPUP)
        {
            subMode = SUBMODE_NYUBU_POPUP_CLOSE;
            popupScale = 1.0f;
        }
    }

    public void OnWarningPopupCancel()
    {
        //キャンセル押された時は何もしない
    }

    public void OnWarningPopupCancel_backtopop()
    {
        // Reopens the same popup without rebuilding its plates, restarting the opening animation
        // from scale 0. oldsubMode is not overwritten, so the next close still returns to the list
        // mode saved when the popup first opened.
        if (nyubuPopupShadow != null)
        {
            nyubuPopupShadow.SetActive(true);
        }
        if (nyubuPopup != null)
        {
            nyubuPopup.SetActive(true);

            //コールバック設定
            popupCbCancel = OnTuikaNyubuCancel;
            popupCbOk = OnTuikaNyubuOk;

            Vector3 pos = nyubuPopup.transform.localScale;
            pos.x = this.popupScale;
            pos.y = this.popupScale;
            pos.z = 1.0f;
            nyubuPopup.transform.localScale = pos;
        }

        InitScrollPopup();

        subMode = SUBMODE_NYUBU_POPUP_OPEN;
        popupScale = 0.0f;
    }

    public void OnWarningPopupOk()
    {
        // Sends the request with whatever is picked, possibly nothing.
        OnJoiningEntryConnectStart();
    }

    public void AddNyubuSenshuChar(int char_id)
    {
        // Searches cGlobalData.boxCharDataTbl rather than dispcharDataList and adds every entry
        // with this id. A negative id or a null table adds nothing.
        if (char_id >= 0 && cGlobalData.boxCharDataTbl != null)
        {
            for (int i = 0; i < cGlobalData.boxCharDataTbl.Count; i++)
            {
                if (cGlobalData.boxCharDataTbl[i].id == char_id)
                {
                    cCharactorData.Parameta charParam = cGlobalData.boxCharDataTbl[i];
                    nyubuSensyuCharDataTbl.Add(charParam);
                }
            }
        }
    }

    public void DelNyubuSenshuChar(int char_id)
    {
        if (nyubuSensyuCharDataTbl != null)
        {
            // Removes only the first entry with this id.
            for (int i = 0; i < nyubuSensyuCharDataTbl.Count; i++)
            {
                if (nyubuSensyuCharDataTbl[i].id == char_id)
                {
                    nyubuSensyuCharDataTbl.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void UpdateNyubuSenshuChar()
    {
        // Clears the player picks without touching nyubuSelectCnt.
        nyubuSensyuCharDataTbl.Clear();
    }

    public void AddNyubuManagerChar(int char_id)
    {
        // Same as AddNyubuSenshuChar, but over the global manager box.
        if (char_id >= 0 && cGlobalData.boxManagerDataTbl != null)
        {
            for (int i = 0; i < cGlobalData.boxManagerDataTbl.Count; i++)
            {
                if (cGlobalData.boxManagerDataTbl[i].id == char_id)
                {
                    cManagerCharData.Parameta managerParam = cGlobalData.boxManagerDataTbl[i];
                    nyubuManagerCharDataTbl.Add(managerParam);
                }
            }
        }
    }

    public void DelNyubuManagerChar(int char_id)
    {
        if (nyubuManagerCharDataTbl != null)
        {
            for (int i = 0; i < nyubuManagerCharDataTbl.Count; i++)
            {
                if (nyubuManagerCharDataTbl[i].id == char_id)
                {
                    nyubuManagerCharDataTbl.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void UpdateNyubuManagerChar()
    {
        //年1でないとゲーム通らない
        for (int i = 0; i < cGlobalData.manager_data.Count; i++)
        {
			Debug.Log("学年:" + cGlobalData.manager_data[i].year);

            if (cGlobalData.manager_data[i].year == 1)
            {
                cManagerCharData.Parameta param = cGlobalData.manager_data[i];
                cGlobalData.manager_data.Remove(param);
                break;
            }
        }


        //入部選択したものが1つでも入っていたら追加する
        if (nyubuManagerCharDataTbl.Count > 0)
        {
            // Only the first pick is added, and the pick list is then cleared.
            cManagerCharData.Parameta param = (cManagerCharData.Parameta)nyubuManagerCharDataTbl[0].Clone();
            cGlobalData.manager_data.Add(param);
        }

        nyubuManagerCharDataTbl.Clear();
    }

    public System.Collections.Hashtable GetIDTable(List<cCharactorData.Parameta> list)
    {
        // Maps each sotaiid to the index of its first occurrence; later duplicates are ignored.
        // CreatePlate only calls ContainsKey on the result.
        System.Collections.Hashtable idTable = new System.Collections.Hashtable();

        for(int i = 0 ; i < list.Count ; i++)
        {
            if (!idTable.ContainsKey (list [i].sotaiid)) {
                idTable.Add (list [i].sotaiid, i);
            }
        }

        return idTable;
    }

    public System.Collections.Hashtable GetIDTable(List<cManagerCharData.Parameta> list)
    {
        // Same mapping for manager lists, keyed by sotaiid.
        System.Collections.Hashtable idTable = new System.Collections.Hashtable();

        for(int i = 0 ; i < list.Count ; i++)
        {
            if (!idTable.ContainsKey (list [i].sotaiid)) {
                idTable.Add (list [i].sotaiid, i);
            }
        }

        return idTable;
    }

    public System.Collections.Hashtable GetKindTable(List<cManagerCharData.Parameta> list)
    {
        // Maps each kind to its first index. CreatePlate uses it to skip box managers whose kind
        // is already in manager_data.
        System.Collections.Hashtable idTable = new System.Collections.Hashtable();

        for(int i = 0 ; i < list.Count ; i++)
        {
            if (!idTable.ContainsKey (list [i].kind)) {
                idTable.Add (list [i].kind, i);
            }
        }

        return idTable;
    }

    public void OnNyubuTypeSpring()
    {
        // Sent to the server as the join type, and it enables the header hide and restore in the
        // detail handlers.
        nyubuType = 1;    //新規入部
    }

    public void OnNyubuAnime()
    {
        if (OccurrenceCtrl != null) 
        {
            // Does nothing if OccurrenceCtrl was not found in Awake.
            OccurrenceCtrl.Play(telvarenDefine.eOccurenceType.Nyubu);
        }
    }

    public void OnNyubuTypeTuika()
    {
        // Type 0 keeps the header unchanged on detail screens.
        nyubuType = 0;    //追加入部
    }

    public void OnJoiningEntryConnectStart()
    {
        //タッチ操作禁止へ切替
        if (cSystem.SceneCtrl.Scene != null && cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
        }        

        cGlobalData.AddDebugStr("OnJoiningEntryConnectStart 000");

        // 0 is sent when no manager was picked. Otherwise it is the first pick's id.
        int managerId = 0;  //nyubuManagerId
        if( nyubuManagerCharDataTbl != null && nyubuManagerCharDataTbl.Count > 0 )
        {
            managerId = nyubuManagerCharDataTbl[0].id;
        }


        // With no picked players, null is sent instead of an empty array.
        int send_num = nyubuSensyuCharDataTbl.Count;
        int[] nyubuSenshuId = null;
        if (send_num > 0)
        {
            nyubuSenshuId = new int[send_num];

            for (int j = 0; j < send_num; j++)
            {
                nyubuSenshuId [j] = nyubuSensyuCharDataTbl[j].id;
            }
        }

        cGlobalData.AddDebugStr("OnJoiningEntryConnectStart nyubuSenshuMax:" + send_num + " managerId:" + managerId + " nyubuType:" + nyubuType);

        // The reply arrives through Notify as JoiningEntry and ends in JoiningEntrySuccess.
        cSystem.ServerMgr.Connect_JoiningEntry(this, nyubuSenshuId, managerId, nyubuType);

        //誰をチュートリアル中に誘っていたかを認識するため
        if (m_TutorialFlg)
        {
            if (pTutoCtrl != null)
            {
                pTutoCtrl.OnTutorialShijiUnDisp();
            }
        }

    }

    public void JoiningEntrySuccess()
    {
        cGlobalData.AddDebugStr("JoiningEntrySuccess 000");

        // Cleared before either branch, so it is reset whether the tutorial is running or not.
        cGlobalData.nyugakuFlg = 0;

        //通信中ダイアログ非表示
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        // In the tutorial, the progress id is advanced and saved before the FSM moves on.
        // Otherwise the full unit list is requested again, and its type 1 handling fills the
        // batting order and sends GOTO.
        if(m_TutorialFlg)
        {
            if (pTutorialPlaymakerFSM != null)
            {
                cGlobalData.tutorialId = cGlobalData.TUTORIAL_NYUBU_END;
                cGlobalData.SaveUserData();
                pTutorialPlaymakerFSM.SendEvent("GOTO");
            }
        }
        else
        {
            if (mainPlaymakerFSM != null)
            {
                cGlobalData.AddDebugStr("JoiningEntrySuccess 111");
                OnUnitListConnectStart();
            }
        }

        cGlobalData.AddDebugStr("JoiningEntrySuccess 222");
    }

    public void OrderEntryConnectSuccess()
    {
        //通信中ダイアログ非表示
        if (cSystem.SceneCtrl.Scene != null)
        {
            cSystem.SceneCtrl.Scene.InvisibleConnect();
        }

        // Last step of the type 1 unit-list path when order slots were filled.
        mainPlaymakerFSM.SendEvent("GOTO");
    }

    public void JoiningFinish()
    {
        // Puts the screen in mode 99 and clears picks, counters and all three plate containers.
        // Destroy is deferred, so the plates disappear at the end of the frame.
        subMode = SUBMODE_NYUBU_END;
        nyubuflg = true;
        nyubuSelectCnt = 0;
        nyubuManagerSelectCnt = 0;

        nyubuManagerCharDataTbl.Clear();
        nyubuSensyuCharDataTbl.Clear();

        if (senshuParent != null)
        {
            //子の中削除　※DestroyImmediateは処理が不安定の為Destoryで対応
            foreach (Transform n in senshuParent.transform)
            {
                Destroy(n.gameObject);
            }
        }

        if (managerParent != null)
        {
            //子の中削除　※DestroyImmediateは処理が不安定の為Destoryで対応
            foreach (Transform n in managerParent.transform)
            {
                Destroy(n.gameObject);
            }
        }

        if (nyubuPopupParent != null)
        {
            //子の中削除　※DestroyImmediateは処理が不安定の為Destoryで対応
            foreach (Transform n in nyubuPopupParent.transform)
            {
                Destroy(n.gameObject);
            }
        }
    }

    /// <summary>
    /// 通知受け取り処理
    /// </summary>
    /// <param name="subject">被Observer</param>
    /// <returns>true:処理継続 / false:処理中断</returns>
    public override bool Notify(cMonoBehaviourEx subject)
    {

        // Handles only notifications from the server connection manager. Each SubjectData entry
        // carries a Command and an Argument array.
        if (subject && subject.SubjectData != null && (subject is cServerConnectManager))
        {

            for (int i = 0; i < subject.SubjectData.Count(); i++)
            {
                cGlobalData.AddDebugStr("cNewBuinController Notify :" + ((int)subject.SubjectData[i].Command));

                switch (subject.SubjectData[i].Command)
                {
                    case telvarenDefine.eSendType.ConnectFinished:

                        cGlobalData.AddDebugStr("cNewBuinController telvarenDefine.eSendType.ConnectFinished");

                        // For ConnectFinished, Argument[0] is the connection type. Argument[2] is
                        // cast to bool, so it must hold one, or the cast throws.
                        cServerConnectManager.eConnectType connType = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];
                        bool isConnect = (bool)subject.SubjectData[i].Argument[2];

                        switch (connType)
                        {
                        case cServerConnectManager.eConnectType.UnitList:

                                cGlobalData.AddDebugStr("ConnectFinished cServerConnectManager.eConnectType.UnitList 000");

                            //チュートリアル中の場合はここで選手が一人の為、これを登録する。
                                unitListData = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUnitList;

                                cGlobalData.AddDebugStr("ConnectFinished cServerConnectManager.eConnectType.UnitList 111");

                                UnitListConnectSuccess();

                                cGlobalData.AddDebugStr("ConnectFinished cServerConnectManager.eConnectType.UnitList 222");


                                break;

                        case cServerConnectManager.eConnectType.JoiningEntry:
                            
                                JoiningEntrySuccess();
                            
                            break;

                        case cServerConnectManager.eConnectType.OrderEntry:
                            
                                OrderEntryConnectSuccess();
                            
                            break;
                        }
                        
                        break;

                    case telvarenDefine.eSendType.ConnectError:

                        cGlobalData.AddDebugStr("cNewBuinController telvarenDefine.eSendType.ConnectError");

                        cServerConnectManager.eConnectType connTypeErr = (cServerConnectManager.eConnectType)subject.SubjectData[i].Argument[0];

                        // No error handling happens in this switch. The CheckNotifyConnectError
                        // call after the loop decides whether processing continues.
                        switch (connTypeErr)
                        {
                            case cServerConnectManager.eConnectType.UnitList:
                                break;

                            case cServerConnectManager.eConnectType.JoiningEntry:
                                break;
                        }

                        break;

                    default:
                        break;
                }
            }
        }

        // サーバーとの通信エラーが発生していないかどうか
        if( !telvarenUtility.CheckNotifyConnectError( subject, null ) ) return false;

        return base.Notify(subject);
    }
}
