/*
 * Runs a Unity screen that lists team players and managers as plates in scroll grids. The same
 * screen also handles a detail page with a 3D model, a mode for picking extra members from the box
 * table, and a pro-player list with a deletion mode, plus sort and slot-expansion popups. One
 * integer, subMode, drives it all: the Init variants and the Set/OnDisp methods switch it, Update
 * animates popups and polls the sort control from it each frame, and the back button walks back
 * through oldsubMode. Plates call back into the public On* methods for selection and detail
 * display. Server requests go out through cSystem.ServerMgr and come back through Notify, which
 * chains each finished connection into the next step, such as join, then unit list, then order
 * entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Library.Common;
using UnityEngine.UI;
using Library.UI;

/// <summary>
/// 寮生画面管理ークラス
/// </summary>
public class cPelvetorBuinController : cMonoBehaviourEx
{
    /// <summary>
    /// Lazily finds the face-sprite changer under the current scene when the serialized field is
    /// empty and caches it. It stays null while no scene is loaded, so every caller null-checks it
    /// before building plate faces.
    /// </summary>
    private cFacePlateSpriteChanger pFChanger {
        get {
            if(m_FChanger == null){
                if(cSystem.SceneCtrl.Scene != null){
                    Transform obj = cSystem.SceneCtrl.Scene.transform.FindChild("Variable/Common/FaceSpriteChanger");
                    if(obj != null){
                        m_FChanger = obj.GetComponent<cFacePlateSpriteChanger>();
                    }
                }
            }
            return m_FChanger;
        }
    }

	/// <summary>
	/// When assigned in the inspector, the scene lookup in pFChanger is skipped.
	/// </summary>
	[Header("顔画像等の画像差し替え処理に使用する")]
    [SerializeField] private cFacePlateSpriteChanger m_FChanger;

	/// <summary>
	/// Receives the TRANSITION, BACK and HEADER_BACK events when SenshuRyouFlg is false. It is also
	/// where pPelvetorPlayMakerFSM finds the other FSM.
	/// </summary>
	[SerializeField] private PlayMakerFSM mainPlaymakerFSM;

	/// <summary>
	/// Takes the events instead of the main FSM while SenshuRyouFlg is true. It can be resolved at
	/// runtime by pPelvetorPlayMakerFSM.
	/// </summary>
	[SerializeField] private PlayMakerFSM pelvetorPlaymakerFSM;

	/// <summary>
	/// The tab bases are shown and hidden by moving them between x 0 and x 5000 rather than by
	/// SetActive, so their children stay active.
	/// </summary>
	[SerializeField] private GameObject senshuBase;						// 選手ベース
	[SerializeField] private GameObject managerBase;					// 監督ベース

	[Header("登録枠追加ボタンオブジェクト")]
	[SerializeField] private cButtonTouchEffect buttonTuika;			// 登録枠追加ボタンオブジェクト
	/// <summary>
	/// Reordered with SetSiblingIndex so the selected tab is drawn after, and therefore over, the
	/// other one.
	/// </summary>
	[SerializeField] private GameObject senshuTabObj;					// タブオブジェクト　選手
	[SerializeField] private GameObject managerTabObj;					// タブオブジェクト　監督

	[SerializeField] private GameObject senshuParent;					// プレート親オブジェクト　選手
	[SerializeField] private GameObject managerParent;					// プレート親オブジェクト　管理

	[SerializeField] private Sprite[] positionPlateImgList;				// ポジションプレート背景画像リスト
	[SerializeField] private Sprite[] positionNameImgList;				// ポジション画像リスト
	/// <summary>
	/// Indexed by manager year clamped to 1..3, minus one, so it must hold at least three sprites.
	/// </summary>
	[SerializeField] private Sprite[] gakunenSprList;					// 学年アイコンリスト

	[SerializeField] private GameObject scrollBarManager;				// スクロールバーオブジェクト

	/// <summary>
	/// Hidden while a detail page is shown and shown again on back or when returning to a list
	/// mode.
	/// </summary>
	[SerializeField] private GameObject itiranBaseObj;					// 選手一覧ベースオブジェクト
	[SerializeField] private GameObject shousaiBaseObj;					// 詳細ベースオブジェクト

	/// <summary>
	/// Taken from shousaiBaseObj in Awake and again in the gacha detail methods. The detail and
	/// lock methods call it without a null check.
	/// </summary>
	private cPelvetorBuinShousai buinShousai;

	/// <summary>
	/// Cell size, column count and padding are rewritten in CreatePlate depending on whether
	/// managers are shown large or small.
	/// </summary>
	[SerializeField] private GridLayoutGroup gridRayout;				// GridLayout
	[SerializeField] private GameObject shousaiSenshuObj;				// 選手詳細
	[SerializeField] private GameObject shousaiManagerObj;				// 監督詳細

	private GameObject m_SenshuFaceObj;
	/// <summary>
	/// Found relative to this object's transform on first use and cached. It is hidden whenever a
	/// player detail is opened.
	/// </summary>
	private GameObject pSenshuFaceObj {
		get {
			if(m_SenshuFaceObj == null){
				Transform obj = this.transform.FindChild("ShousaiObject/SenshuShousaiBaseObj/SenshFaceImage");
				if(obj != null){
					m_SenshuFaceObj = obj.gameObject;
				}
			}
			return m_SenshuFaceObj;
		}
	}

	[SerializeField] private GameObject m_SenshuHyoujiObj;
	/// <summary>
	/// Parent that receives the loaded 3D model. Its children are destroyed before each new model
	/// is loaded and again when leaving the detail page.
	/// </summary>
	private GameObject pSenshuHyoujiObj {
		get {
			if(m_SenshuHyoujiObj == null){
				GameObject obj = GameObject.Find("SceneLobby/Variable/BuinShousaiSenshuHyouji/SetObj");
				if(obj != null){
					m_SenshuHyoujiObj = obj;
				}
			}
			return m_SenshuHyoujiObj;
		}
	}

	[SerializeField] private GameObject m_SenshuHyoujiCameraObj;
	/// <summary>
	/// Turned on together with the model parent when a player detail opens and turned off on back.
	/// </summary>
	private GameObject pSenshuHyoujiCameraObj {
		get {
			if(m_SenshuHyoujiCameraObj == null){
				GameObject obj = GameObject.Find("SceneLobby/Variable/BuinCameraBase");
				if(obj != null){
					m_SenshuHyoujiCameraObj = obj;
				}
			}
			return m_SenshuHyoujiCameraObj;
		}
	}

	/// <summary>
	/// Shown only when SenshuRyouFlg is true and the requested player was found in
	/// dispcharDataList; hidden in every other detail case.
	/// </summary>
	[SerializeField] private GameObject[] chradataChangeButtonObj;			// ビルド差分
	/// <summary>
	/// Active in the two selection modes (box join and pro delete), inactive in the plain team and
	/// pro lists.
	/// </summary>
	[SerializeField] private GameObject nagaosiSisaObj;						// 登録枠指差し

	[SerializeField] private GameObject titleItiran;						// タイトル一覧
	[SerializeField] private GameObject titleTuikanyubu;					// タイトル追加入部

	[SerializeField] private GameObject buttonTuikaNyubu;					// 追加入部ボタン
	[SerializeField] private GameObject buttonKettei;						// 決定ボタン
	[SerializeField] private GameObject buttonNarabikae;					// 並べ替えボタン

	/// <summary>
	/// In pro list mode entry 0 is hidden and every other entry shown. In delete mode all entries
	/// are hidden.
	/// </summary>
	[SerializeField] private GameObject[] buttonProList;					// プロ選手登録枠 ボタンプレハブ

	/// <summary>
	/// LockButtonControl treats index 0 and index 1 as a pair, so the array needs at least two
	/// entries.
	/// </summary>
	[Header("詳細画面のロックボタン")]
	[SerializeField] private GameObject[] buttonProLock;					// プロ選手 ロックボタン

	/// <summary>
	/// Shown only in pro delete mode and hidden in pro list mode.
	/// </summary>
	[SerializeField] private GameObject[] buttonProDelList;					// プロ選手登録枠削除 ボタンプレハブ

	[SerializeField] private GameObject textNokoriNyubu;					// 入部残数テキスト

	/// <summary>
	/// Holds TAB_SENSHU or TAB_MANAGER. The Init variants set it to -1 so the following
	/// SetSenshuTab does not take its already-on-this-tab early return.
	/// </summary>
	private int tabFlg;
	/// <summary>
	/// Current screen state, one of the SUBMODE_ values below, or -1 briefly during Init.
	/// </summary>
	private int subMode;
	/// <summary>
	/// One step of history only. Entering a detail, popup or sort saves the current subMode here,
	/// and back, popup close or sort end restores it. Two nested transitions lose the earlier
	/// state.
	/// </summary>
	private int oldsubMode;
	/// <summary>
	/// Values 0 to 6 are list modes, 11 to 13 detail pages, and 21 and up are popup states. Each
	/// popup has an opening, shown and closing value.
	/// </summary>
	private readonly int SUBMODE_NOMAL = 0;
	private readonly int SUBMODE_SENSHU_ITIRAN = 1;
	private readonly int SUBMODE_MANAGER_ITIRAN_SML = 2;
	private readonly int SUBMODE_SENSHU_ONLY = 3;
	private readonly int SUBMODE_MANAGER_ONLY = 4;
	private readonly int SUBMODE_PROITIRAN_ONLY = 5;
	private readonly int SUBMODE_PRODELETE_ONLY = 6;
	/// <summary>
	/// Detail states; OnDispShousaiSenshu picks SHOUSAI_PRO when coming from the pro list,
	/// otherwise SHOUSAI_SENSHU.
	/// </summary>
	private readonly int SUBMODE_SHOUSAI_SENSHU = 11;
	private readonly int SUBMODE_SHOUSAI_MANAGER = 12;
	private readonly int SUBMODE_SHOUSAI_PRO = 13;
	/// <summary>
	/// OPEN grows the popup each frame until it reaches SUBMODE_NYUBU_POPUP; CLOSE shrinks it and
	/// then restores oldsubMode.
	/// </summary>
	private readonly int SUBMODE_NYUBU_POPUP_OPEN = 21;
	private readonly int SUBMODE_NYUBU_POPUP = 22;
	private readonly int SUBMODE_NYUBU_POPUP_CLOSE = 23;
	
	/// <summary>
	/// Scales prowakuPopup in Update the same way the join popup is scaled.
	/// </summary>
	private readonly int SUBMODE_PROWAKU_TUIKA_OPEN = 31;
	private readonly int SUBMODE_PROWAKU_TUIKA = 32;
	private readonly int SUBMODE_PROWAKU_TUIKA_CLOSE = 33;
	
	/// <summary>
	/// Uses the same popup object, shadow and plate parent as the join popup, with different
	/// callbacks and contents.
	/// </summary>
	private readonly int SUBMODE_PRODELETE_POPUP_OPEN = 41;
	private readonly int SUBMODE_PRODELETE_POPUP = 42;
	private readonly int SUBMODE_PRODELETE_POPUP_CLOSE = 43;

	/// <summary>
	/// While in this state Update polls narabikaeCtrl each frame for the end of sorting.
	/// </summary>
	private readonly int SUBMODE_NARABIKAE_POPUP_OPEN = 51;

	private readonly int SUBMODE_NYUBU_END = 99;

	/// <summary>
	/// Values stored in tabFlg.
	/// </summary>
	private readonly int TAB_SENSHU = 0;
	private readonly int TAB_MANAGER = 1;

	/// <summary>
	/// 0 allows OnButtonProDeleteCancel to send HEADER_BACK once; it is set to 1 there and reset to
	/// 0 by the Init variants and OnBackButtonPush.
	/// </summary>
	private int backFlg;

	/// <summary>
	/// True only after Init_BoxTuikaNyubu, so plates built afterwards are selected on tap and open
	/// their detail on long press.
	/// </summary>
	private bool nyubuflg;

	/// <summary>
	/// Players chosen in the current box selection. It is added to cGlobalData.nyubuCnt both in the
	/// limit check and in the remaining-count text.
	/// </summary>
	private int nyubuSelectCnt;
	/// <summary>
	/// Managers chosen; OnSelectBuinCheck caps it at one.
	/// </summary>
	private int nyubuManagerSelectCnt;
	/// <summary>
	/// Always reassigned from proDeleteList.Count in OnProSelect, so it matches the list length.
	/// </summary>
	private int proSelectCnt;

	/// <summary>
	/// Entries chosen for deletion. They are sent by id to the server, then removed locally after
	/// success. The list is cleared on entering delete mode.
	/// </summary>
	private List<cCharactorData.Parameta> proDeleteList;

	/// <summary>
	/// Set by OnSenshuPelvetorModeStart/End. It decides which FSM receives events and whether
	/// detail pages show lock and edit buttons.
	/// </summary>
	private bool SenshuRyouFlg;

	/// <summary>
	/// Invoked by OnBackButtonPush whenever a detail page is left.
	/// </summary>
	private cPelvetorBuinPlate.ShousaiCallBack shousaiCB;

	/// <summary>
	/// Init resets this to false so the first tab switch or detail open after it plays no sound;
	/// later ones play the SE.
	/// </summary>
	private bool playSeFlg;

	[SerializeField] private GameObject nyubuPopupShadow;					// ポップアップ表示時の暗転
	[SerializeField] private GameObject nyubuPopup;							// ポップアップ追加入部
	[SerializeField] private GameObject nyubuPopupParent;					// ポップアップ追加入部選手プレートParent

	/// <summary>
	/// Runs 0 to 1 while opening and 1 to 0 while closing.
	/// </summary>
	private float popupScale;												// ポップアップ入部表示時のScale
	/// <summary>
	/// Added or subtracted once per Update, so opening from 0 passes 0.25, 0.5, 0.75 and reaches 1
	/// on the fourth frame.
	/// </summary>
	private readonly float POPUP_SPEED = 0.25f;								// ポップアップ表示速度

	/// <summary>
	/// Entries 0 and 1 are reset by InitScroll and cast to cLongPressScroll in CreatePlate; entry 2
	/// is the popup list reset by InitScrollPopup.
	/// </summary>
	[SerializeField] private UnityEngine.UI.ScrollRect[] scrollbarList;		// スクロールバーリスト

	/// <summary>
	/// Source of every player plate and of the id searches in the detail and list-update code. In
	/// most modes it is the sorted result of allcharDataList.
	/// </summary>
	private List<cCharactorData.Parameta> dispcharDataList;					// [表示中]選手リスト
	
	/// <summary>
	/// Unsorted source for the current mode: team members, box table or pro members.
	/// </summary>
	private List<cCharactorData.Parameta> allcharDataList;					// [全部]選手リスト	

	/// <summary>
	/// Taken from cGlobalData.manager_data by Init; null entries are skipped when plates are built.
	/// </summary>
	private List<cManagerCharData.Parameta> dispManagerDataList;			// [表示中]監督リスト

	/// <summary>
	/// Signature for the OK and cancel handlers of the join and delete popups.
	/// </summary>
	private delegate void BuinControllerCallback();

	/// <summary>
	/// Assigned when a popup opens and invoked by OnPopupCancel and OnPopupOk. They are never
	/// cleared, so they keep pointing at the last popup opened.
	/// </summary>
	private BuinControllerCallback popupCbCancel;
	private BuinControllerCallback popupCbOk;

	[SerializeField] private GameObject sortObj;							// 並べ替えオブジェクト
	[SerializeField] private cPelvetorNarabikae narabikaeCtrl;					// 並べ替えスクリプト

	/// <summary>
	/// Shown when dispcharDataList is empty after a rebuild.
	/// </summary>
	[SerializeField] private GameObject noSenshuTextObj;					// 寮生が０人のときの表示

	// プロ枠変更　
	[SerializeField] private GameObject prowakuPopupShadow;					// ポップアップ表示時の暗転
	/// <summary>
	/// Found by scene path in Awake when not assigned.
	/// </summary>
	[SerializeField] private cPopupController prowakuPopup;					// プロ枠拡張ポップアップ
	[SerializeField] private cPopupController prowakuSucPopup;				// プロ枠拡張成功ポップアップ

	/// <summary>
	/// Shown only in pro list mode with the text "registered/max" written by SetTourokuNinzuText.
	/// </summary>
	[SerializeField] private GameObject tourokuNinzuObj;
	[SerializeField] private Text tourokuNinzuText;
	/// <summary>
	/// Shown only in pro delete mode with the selected count from SetSentakuNinzuText.
	/// </summary>
	[SerializeField] private GameObject sentakuNinzuObj;
	[SerializeField] private Text sentakuNinzuText;

    private GameObject m_sceneLobby;
    /// <summary>
    /// Cached lookup by name; if it is not found, the search repeats on each access.
    /// </summary>
    private GameObject pSceneLobby {
        get {
            if(m_sceneLobby == null){
                m_sceneLobby = GameObject.Find("SceneLobby");
            }
            return m_sceneLobby;
        }
    }
    private cModelLoad m_modelLoad;
    /// <summary>
    /// Depends on pSceneLobby to find the model loader and caches the component once found.
    /// </summary>
    private cModelLoad pModelLoad {
        get {
            if(m_modelLoad == null){
                Transform obj = pSceneLobby.transform.FindChild("Variable/GachaAnime/ModelLoad");
                if(obj != null){
                    m_modelLoad = obj.GetComponent<cModelLoad>();
                }
            }
            return m_modelLoad;
        }
    }
    /// <summary>
    /// Id of the player shown in the detail page. OnListUpdate uses it to refresh that plate and
    /// then sets it to -1.
    /// </summary>
    private int m_ShousaiID;

	[SerializeField] private RuntimeAnimatorController animeCtrlP;
	/// <summary>
	/// Both controllers come from one instantiated ModelAnime prefab: index 0 fills this one and
	/// index 1 fills animeCtrlB. Filling both at once means a later call to the other getter needs
	/// no load.
	/// </summary>
	private RuntimeAnimatorController pAnimeCtrlP {
		get{
			if(animeCtrlP == null){
				GameObject obj = Instantiate(Resources.Load("Prefab/UI/ModelAnime")) as GameObject;
				cModelAnimatorData anime = obj.GetComponent<cModelAnimatorData>();
				if(anime != null){
					animeCtrlP = anime.GetAnimeCtrl(0);
					if(animeCtrlB == null){
						animeCtrlB = anime.GetAnimeCtrl(1);
					}
				}
			}
			return animeCtrlP;
		}
	}

	[SerializeField] private RuntimeAnimatorController animeCtrlB;
	/// <summary>
	/// Mirror of pAnimeCtrlP: loads index 1 for this field and also fills animeCtrlP if it is
	/// empty.
	/// </summary>
	private RuntimeAnimatorController pAnimeCtrlB {
		get{
			if(animeCtrlB == null){
				GameObject obj = Instantiate(Resources.Load("Prefab/UI/ModelAnime")) as GameObject;
				cModelAnimatorData anime = obj.GetComponent<cModelAnimatorData>();
				if(anime != null){
					animeCtrlB = anime.GetAnimeCtrl(1);
					if(animeCtrlP == null){
						animeCtrlP = anime.GetAnimeCtrl(0);
					}
				}
			}
			return animeCtrlB;
		}
	}

	/// <summary>
	/// When no FSM is assigned, reads the GameObject held in the main FSM's
	/// GakuseiPelvetorController variable and takes its PlayMakerFSM. It stays null if the main FSM
	/// is missing.
	/// </summary>
	private PlayMakerFSM pPelvetorPlayMakerFSM{
		get{
			if(pelvetorPlaymakerFSM == null && mainPlaymakerFSM != null){
				GameObject obj = mainPlaymakerFSM.FsmVariables.GetFsmGameObject("GakuseiPelvetorController").Value;
				if(obj != null){
					pelvetorPlaymakerFSM = obj.GetComponent<PlayMakerFSM>();
				}
			}
			return pelvetorPlaymakerFSM;
		}
	}

	/// <summary>
	/// Prepares defaults before any Init variant runs.
	/// </summary>
	private void Awake()
	{
		tabFlg = TAB_SENSHU;

		// subMode is still 0 here, so this leaves both subMode and oldsubMode at SUBMODE_NOMAL.
		SetNomalMode();

		if(shousaiBaseObj != null){
			buinShousai = shousaiBaseObj.GetComponent<cPelvetorBuinShousai>();
		}

		// Empty lists let code that counts or searches them run before the first Init.
		if (dispcharDataList == null){
			dispcharDataList = new List<cCharactorData.Parameta>();
		}
		if (allcharDataList == null){
			allcharDataList = new List<cCharactorData.Parameta>();
		}
		if (dispManagerDataList == null){
			dispManagerDataList = new List<cManagerCharData.Parameta>();
		}

		// Both popups are looked up by path only when the inspector left them empty.
		if(prowakuPopup == null){
			GameObject obj = GameObject.Find("SceneLobby/Constant/Other/WakuAddPopup");
			if(obj != null){
				prowakuPopup = obj.GetComponent<cPopupController>();
			}
		}
		if(prowakuSucPopup == null){
			GameObject obj = GameObject.Find("SceneLobby/Constant/Other/WakuAddOkPopup");
			if(obj != null){
				prowakuSucPopup = obj.GetComponent<cPopupController>();
			}
		}

		nyubuflg = false;
		nyubuSelectCnt = 0;
        nyubuManagerSelectCnt = 0;
        proSelectCnt = 0;

		if (proDeleteList == null){
			proDeleteList = new List<cCharactorData.Parameta>();
		}
		SenshuRyouFlg = false;
	}

	/// <summary>
	/// Per-frame state machine: grows or shrinks popups, polls the sort control, and advances
	/// subMode when an animation finishes.
	/// </summary>
	private void Update()
	{
		// The join and delete popups share nyubuPopup and grow together. The popup list scroll is
		// reset to the top on every opening frame while its plates lay out.
		if((subMode == SUBMODE_NYUBU_POPUP_OPEN) || (subMode == SUBMODE_PRODELETE_POPUP_OPEN))	// ポップアップオープン
		{
			popupScale+=POPUP_SPEED;		// だんだん大きく

			if(nyubuPopup != null){
				Vector3 scale = nyubuPopup.transform.localScale;
				scale.x = popupScale;
				scale.y = popupScale;
				scale.z = 1;
				nyubuPopup.transform.localScale = scale;
			}
			// Clamping to exactly 1 avoids a scale of 1.25 overshooting on the last step; the
			// shown state then stops the growth.
			if(popupScale >= 1){
				popupScale = 1;
				if(subMode == SUBMODE_PRODELETE_POPUP_OPEN){
					subMode = SUBMODE_PRODELETE_POPUP;
				}
				else{
					subMode = SUBMODE_NYUBU_POPUP;
				}
			}

			//ポップアップ一覧初期化
			InitScrollPopup();
		}
		else if((subMode == SUBMODE_NYUBU_POPUP_CLOSE) || (subMode == SUBMODE_PRODELETE_POPUP_CLOSE))	// ポップアップクローズ
		{
			// Closing from 1 passes 0.75, 0.5, 0.25 and reaches 0 on the fourth frame.
			popupScale-=POPUP_SPEED;		// だんだん小さく

			if(nyubuPopup != null){
				Vector3 scale = nyubuPopup.transform.localScale;
				scale.x = popupScale;
				scale.y = popupScale;
				scale.z = 1;
				nyubuPopup.transform.localScale = scale;
			}
			// At 0 the state saved when the popup opened is restored and the shadow and popup are
			// deactivated.
			if(popupScale <= 0){
				popupScale = 0;
				subMode = oldsubMode;
				if(nyubuPopupShadow != null){
					nyubuPopupShadow.SetActive(false);
				}
				if(nyubuPopup != null){
					nyubuPopup.SetActive(false);
				}
			}
		}
		else if(subMode == SUBMODE_NARABIKAE_POPUP_OPEN)
		{
			// When the sort control reports it has finished, the popup is hidden and the saved
			// mode restored. The lists are rebuilt only if its OK button was pressed.
			if(narabikaeCtrl != null){
				if(narabikaeCtrl.CheckNarabikaeEnd() == true){
					if(sortObj != null){
						sortObj.SetActive(false);
					}
					narabikaeCtrl.EndInit();

					// oldsubMode is set to the sort state so a later back press sees where the
					// screen came from.
					subMode = oldsubMode;
					oldsubMode = SUBMODE_NARABIKAE_POPUP_OPEN;

					// The rebuild source follows the restored mode. Normal mode on the player tab
					// rereads team members, SENSHU_ONLY rereads the box table, and PROITIRAN_ONLY
					// rereads pro members. Any other mode, including the manager tab, keeps its
					// plates.
					if(narabikaeCtrl.GetOkButton() == true){

						// The sorted list is regenerated from the global source rather than
						// re-sorting the current display list.
						if(subMode == SUBMODE_NOMAL){
							if(tabFlg == TAB_SENSHU){
								allcharDataList = cGlobalData.teamdata[0].teammember;
								if(narabikaeCtrl != null){
									dispcharDataList = narabikaeCtrl.GetSortSenshuList(allcharDataList);
								}
								else{
									dispcharDataList = allcharDataList;
								}
								CreatePlate();
                                InitScroll();
                                //ホバー抑制
                                scrollbarList[0].movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;
                            }
						}
						else if(subMode == SUBMODE_SENSHU_ONLY){
							// Team members are not removed from this rebuild, unlike in
							// Init_BoxTuikaNyubu.
							allcharDataList = cGlobalData.boxCharDataTbl;
							if(narabikaeCtrl != null){
								dispcharDataList = narabikaeCtrl.GetSortSenshuList(allcharDataList);
							}
							else{
								dispcharDataList = allcharDataList;
							}
							CreatePlate();
							InitScroll();
						}
						else if(subMode == SUBMODE_PROITIRAN_ONLY){
							allcharDataList = cGlobalData.proCharData.member;
							if(narabikaeCtrl != null){
								dispcharDataList = narabikaeCtrl.GetSortSenshuList(allcharDataList);
							}
							else{
								dispcharDataList = allcharDataList;
							}
							CreatePlate();
							InitScroll();
						}
					}
				}
			}
		}
		else if(subMode == SUBMODE_PROWAKU_TUIKA_OPEN)	// プロ枠枠 追加ポップアップオープン
		{
			// Grows prowakuPopup the same way; at 1 it moves to SUBMODE_PROWAKU_TUIKA.
			popupScale+=POPUP_SPEED;		// だんだん大きく

			if(prowakuPopup != null){
				Vector3 scale = prowakuPopup.transform.localScale;
				scale.x = popupScale;
				scale.y = popupScale;
				scale.z = 1;
				prowakuPopup.transform.localScale = scale;
			}
			if(popupScale >= 1){
				popupScale = 1;
				subMode = SUBMODE_PROWAKU_TUIKA;
			}
		}
		else if(subMode == SUBMODE_PROWAKU_TUIKA_CLOSE)	// プロ選手枠 追加ポップアップクローズ
		{
			popupScale-=POPUP_SPEED;		// だんだん小さく

			if(prowakuPopup != null){
				Vector3 scale = prowakuPopup.transform.localScale;
				scale.x = popupScale;
				scale.y = popupScale;
				scale.z = 1;
				prowakuPopup.transform.localScale = scale;
			}
			// Restores the saved mode but, unlike the join popup, deactivates nothing.
			if(popupScale <= 0){
				popupScale = 0;
				subMode = oldsubMode;
			}
		}
	}

	public void SetFSMSubMode(int scene_value)
	{
	}

	/// <summary>
	/// Shows the team list. It resets state, rebuilds plates from team members, and scrolls both
	/// lists to the top.
	/// </summary>
	public void Init()
	{
		// Setting -1 makes OnDispNomal see a mode other than normal, so its display setup always
		// runs. It also leaves oldsubMode at -1.
		subMode = -1;
		oldsubMode = subMode;

		backFlg = 0;
		playSeFlg = false;

		OnDispNomal();

		if(sortObj != null){
			sortObj.SetActive(false);
		}
		if(narabikaeCtrl != null){
			narabikaeCtrl.OnInit();
		}

		// Lists must be assigned before CreatePlate, which reads dispcharDataList and subMode.
		allcharDataList = cGlobalData.teamdata[0].teammember;
		if(narabikaeCtrl != null){
			dispcharDataList = narabikaeCtrl.GetSortSenshuList(allcharDataList);
		}
		else{
			dispcharDataList = allcharDataList;
		}

		// Held by reference, so changes to cGlobalData.manager_data show up on the next
		// CreatePlate.
		dispManagerDataList = cGlobalData.manager_data;

		nyubuflg = false;

		// Forces the tab setup in SetSenshuTab to run even when the player tab was already
		// selected.
		tabFlg = -1;

		nyubuSelectCnt = 0;
        nyubuManagerSelectCnt = 0;

		// Runs with the counters already reset, so the join button's visibility reflects no
		// pending selection.
		SetSenshuTab();

		// Runs in SUBMODE_NOMAL, so the injury and captain icons are shown.
		CreatePlate();

		if(nagaosiSisaObj != null){
			nagaosiSisaObj.SetActive(false);
		}

		// Done after the plates exist so the reset applies to the new content.
		InitScroll();

        //ホバー抑制
        scrollbarList[0].movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;
    }

	/// <summary>
	/// Prepares selection from the box table. It must be followed by OnDispSenshuNyubuMode, as
	/// OnTuikaNyubu does, to reach SUBMODE_SENSHU_ONLY.
	/// </summary>
	public void Init_BoxTuikaNyubu()
	{
		subMode = -1;
		oldsubMode = subMode;

		backFlg = 0;
		playSeFlg = false;

		OnDispNomal();

		if(sortObj != null){
			sortObj.SetActive(false);
		}
		if(narabikaeCtrl != null){
			narabikaeCtrl.OnInit();
		}

		// Plates here are built while subMode is still NOMAL, so they carry the normal-mode injury
		// and captain checks.
		allcharDataList = cGlobalData.boxCharDataTbl;
		if(narabikaeCtrl != null){
			dispcharDataList = narabikaeCtrl.GetSortSenshuList(allcharDataList);
		}
		else{
			dispcharDataList = allcharDataList;
		}

		// Removes, by sotaiid, every box entry that matches a current team member, so players
		// already on the team are not offered again.
		foreach(cCharactorData.Parameta para in cGlobalData.teamdata[0].teammember){
			dispcharDataList.RemoveAll(x => x.sotaiid == para.sotaiid);
		}

		// Makes CreatePlate give each plate the select-on-tap and detail-on-long-press callbacks.
		nyubuflg = true;

		tabFlg = -1;

		SetSenshuTab();

		CreatePlate();

		if(nagaosiSisaObj != null){
			nagaosiSisaObj.SetActive(true);
		}

		nyubuSelectCnt = 0;
        nyubuManagerSelectCnt = 0;
        // Starts the selection with an empty global pick table that OnNyubuSelect fills.
        cGlobalData.nyubuCharDataTbl.Clear();

		InitScroll();
	}

	/// <summary>
	/// Routes later events to the pelvetor FSM and enables the lock and edit controls in detail
	/// pages.
	/// </summary>
	public void OnSenshuPelvetorModeStart()
	{
		SenshuRyouFlg = true;
	}

	public void OnSenshuPelvetorModeEnd()
	{
		SenshuRyouFlg = false;
	}

	/// <summary>
	/// Shows the pro-player list. It does not reset playSeFlg, so the first SE after it follows the
	/// earlier state.
	/// </summary>
	public void Init_Pro()
	{
		subMode = -1;
		oldsubMode = subMode;

		backFlg = 0;

		OnDispNomal();

		if(sortObj != null){
			sortObj.SetActive(false);
		}
		if(narabikaeCtrl != null){
			narabikaeCtrl.OnInit();
		}

		allcharDataList = cGlobalData.proCharData.member;
		if(narabikaeCtrl != null){
			dispcharDataList = narabikaeCtrl.GetSortSenshuList(allcharDataList);
		}
		else{
			dispcharDataList = allcharDataList;
		}

		tabFlg = -1;

		// Switches to PROITIRAN_ONLY before CreatePlate, so pro plates get no captain or injury
		// icons.
		SetProItiran();

		CreatePlate();

		if(nagaosiSisaObj != null){
			nagaosiSisaObj.SetActive(false);
		}
		
		SetTourokuNinzuText();

		InitScroll();

		// The slot-add button is shown and usable only when cGlobalData.CheckProCharactorNum
		// returns true.
		if(cGlobalData.CheckProCharactorNum())
		{
			buttonTuika.gameObject.SetActive(true);
			buttonTuika.OnSetUseFlg(true);
		}
		else{
			buttonTuika.gameObject.SetActive(false);
			buttonTuika.OnSetUseFlg(false);
		}

	}

	/// <summary>
	/// Enters pro delete mode, normally from OnProDeletePush after subMode was already set to
	/// PRODELETE_ONLY.
	/// </summary>
	public void Init_ProDelete()
	{
		// subMode is not set to -1 here. OnDispNomal still runs its setup because the incoming
		// mode is PRODELETE_ONLY, and SetProDelete then sets it back to PRODELETE_ONLY.
		oldsubMode = subMode;

		backFlg = 0;

		OnDispNomal();

		if(sortObj != null){
			sortObj.SetActive(false);
		}
		if(narabikaeCtrl != null){
			narabikaeCtrl.OnInit();
		}

		// Both branches assign the pro member list unsorted, so the delete view uses
		// proCharData.member in its stored order whatever the sort settings are.
		allcharDataList = cGlobalData.proCharData.member;
		if(narabikaeCtrl != null){
			dispcharDataList = allcharDataList;
		}
		else{
			dispcharDataList = allcharDataList;
		}

		tabFlg = -1;

		// Sets PRODELETE_ONLY before CreatePlate, so plates get formation and lock handling and
		// the select-for-delete callback.
		SetProDelete();

		CreatePlate();

		if(nagaosiSisaObj != null){
			nagaosiSisaObj.SetActive(true);
		}
		
		// Each entry into delete mode starts with nothing selected.
		proSelectCnt = 0;
		proDeleteList.Clear();

		SetSentakuNinzuText();
		SetTourokuNinzuText();

		InitScroll();
	}

	/// <summary>
	/// Destroys every plate under the three parents and unloads the root Image sprite of each one
	/// first.
	/// </summary>
	public void OnDestroyPlate()
	{
		if(senshuParent != null){
			// DestroyImmediate is what makes this loop end. Plain Destroy defers removal, so
			// childCount would never drop and the loop would not terminate.
			while(senshuParent.transform.childCount != 0){
				Image parentImg = senshuParent.transform.GetChild(0).gameObject.GetComponent<Image>();
				if(parentImg != null){
					// Only the sprite on the plate's root Image is unloaded; sprites on child
					// objects are left alone.
					Resources.UnloadAsset(parentImg.sprite);	// メモリ解放
					parentImg.sprite = null;
				}
				DestroyImmediate(senshuParent.transform.GetChild(0).gameObject);
			}
		}
		if(nyubuPopupParent != null){
			while(nyubuPopupParent.transform.childCount != 0){
				Image parentImg = nyubuPopupParent.transform.GetChild(0).gameObject.GetComponent<Image>();
				if(parentImg != null){
					Resources.UnloadAsset(parentImg.sprite);	// メモリ解放
					parentImg.sprite = null;
				}
				DestroyImmediate(nyubuPopupParent.transform.GetChild(0).gameObject);
			}
		}
		if(managerParent != null){
			while(managerParent.transform.childCount != 0){
				Image parentImg = managerParent.transform.GetChild(0).gameObject.GetComponent<Image>();
				if(parentImg != null){
					Resources.UnloadAsset(parentImg.sprite);	// メモリ解放
					parentImg.sprite = null;
				}
				DestroyImmediate(managerParent.transform.GetChild(0).gameObject);
			}
		}
	}

	// プレート生成
	public void CreatePlate()
	{
		// Rebuilds the player and manager plates from the display lists for the current subMode
		// and tabFlg state.
		Debug.Log("[Info] CreatePlate subMode:"+subMode);

        // Old player plates are always removed, even in modes that then build no player plates,
        // such as the manager-only modes.
        if (senshuParent != null){
			while(senshuParent.transform.childCount != 0){
				DestroyImmediate(senshuParent.transform.GetChild(0).gameObject);
			}

			// Player plates are built only in the list modes 0, 1, 3, 5 and 6; detail and popup
			// states leave the player grid empty.
			if(subMode == SUBMODE_NOMAL || subMode == SUBMODE_SENSHU_ITIRAN || subMode == SUBMODE_SENSHU_ONLY || subMode == SUBMODE_PROITIRAN_ONLY || subMode == SUBMODE_PRODELETE_ONLY){
				if(cGlobalData.teamdata != null && dispcharDataList != null){
                    Hashtable ht = null;
                    // In delete mode, the pro team's order table tells which members are currently
                    // placed in the formation.
                    if (subMode == SUBMODE_PRODELETE_ONLY){
                        ht = cGlobalData.proTeamData[0].GetOrderMemberTable();
                    }
					// One BuinPlate prefab instance is made per display entry, in list order.
					for (int i=0; i<dispcharDataList.Count; i++){
						GameObject plate = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;
						cPelvetorBuinPlate plateCnt = plate.GetComponent<cPelvetorBuinPlate>();
						if(plateCnt != null){

                            plateCnt.Init();

							// 選手プレートのフェイス、名前の初期化
							if(pFChanger != null){
								pFChanger.SetPelvetorBuinPlate(plateCnt, dispcharDataList[i]);
							}
							// 苗字のみ出力
							plateCnt.SetName(dispcharDataList[i].familyname);
							
							plateCnt.SetPlateType(cPelvetorBuinPlate.ePlateType.PLAYER);

							plateCnt.SetCharId(dispcharDataList[i].id);
							plateCnt.SetCharData(dispcharDataList[i]);

							// 現在レベル/レアリティを出力
							plateCnt.SetGenkaiToppa(dispcharDataList[i].lvunit);

							// 選手全員、怪我アイコン表示チェック
							if(subMode == SUBMODE_NOMAL){
								// The injury icon is shown only in normal mode.
								plateCnt.SetKegaIconActive(dispcharDataList[i].injury);
							}

							// Pro modes never show the captain icon. Other modes mark the plate
							// whose id equals the first team's captainId.
							if(subMode == SUBMODE_PROITIRAN_ONLY || subMode == SUBMODE_PRODELETE_ONLY){
                                // 選手共通として扱う為、ここでは何もしない
                            }else if(dispcharDataList[i].id == cGlobalData.teamdata[0].captainId){
                                plateCnt.SetCaptainIconActive(true);
                            }


                            // Members in the formation are flagged and get no tap callback, so
                            // they cannot be picked for deletion. Others show their lock state and
                            // toggle selection on tap.
                            if (subMode == SUBMODE_PRODELETE_ONLY){
                                if (ht.ContainsKey(dispcharDataList[i].id))
                                {
                                    plateCnt.SetFormationFlg(true);
                                    plateCnt.SetCallBack(null);
                                }else{
                                    plateCnt.SetLockUseFlg(true, dispcharDataList[i].charlock);
                                    plateCnt.SetCallBack(plateCnt.OnSelectProBuin);
                                }
                                plateCnt.SetCallBackLongDown(plateCnt.OnDispShousai);
                                plateCnt.SetCallBackShousai(plateCnt.OnSelectProBuinKaijo);
                            }else if(nyubuflg == true){		// 追加入部の場合のみ
								plateCnt.SetCallBack(plateCnt.OnSelectBuin);
                                plateCnt.SetCallBackLongDown(plateCnt.OnDispShousai);
                                plateCnt.SetCallBackShousai(null);
                            }else{
                                // Plain lists: tap opens the detail page and long press does
                                // nothing.
                                plateCnt.SetCallBack(plateCnt.OnDispShousai);
                                plateCnt.SetCallBackLongDown(null);
                                plateCnt.SetCallBackShousai(null);
                            }
							plateCnt.SetBuinController(this);
						}

						// The plate is parented first, then its scale is reset to one so the
						// parent's scale does not change its size.
						plate.SafeSetParent(senshuParent);
						plate.transform.localScale = Vector3.one;
					}
				}
			}
		}

		if(managerParent != null){
			while(managerParent.transform.childCount != 0){
				DestroyImmediate(managerParent.transform.GetChild(0).gameObject);
			}
			
			// 監督一覧ならGridLayoutのセル数などを調整
			if(subMode == SUBMODE_NOMAL){
				// Normal mode lays managers out large in three columns; the small and manager-only
				// modes use six columns of smaller cells.
				if(gridRayout != null){
					gridRayout.cellSize = new Vector2(325, 494);
					gridRayout.constraintCount = 3;
					gridRayout.padding.top = 18;
					gridRayout.padding.left = 0;
				}
			}
			else if(subMode == SUBMODE_MANAGER_ITIRAN_SML || subMode == SUBMODE_MANAGER_ONLY){
				if(gridRayout != null){
					gridRayout.cellSize = new Vector2(140, 188);
					gridRayout.constraintCount = 6;
					gridRayout.padding.top = 25;
					gridRayout.padding.left = 10;
				}
			}

			if (dispManagerDataList != null){
				// Normal mode uses the dedicated manager plate prefab; the small modes reuse the
				// player plate with the MANAGER type.
				if(subMode == SUBMODE_NOMAL){
					for (int i=0; i<dispManagerDataList.Count; i++){
						if(dispManagerDataList[i] != null){
							GameObject plate = Instantiate(Resources.Load("Prefab/UI/BuinManagerPlate")) as GameObject;
							cPelvetorManagerPlate plateCnt = plate.GetComponent<cPelvetorManagerPlate>();
							if(plateCnt != null){

                                plateCnt.Init();

								// 監督プレートのフェイス初期化
								if(pFChanger != null){
									pFChanger.SetPelvetorManagerPlate(plateCnt, dispManagerDataList[i]);
								}

								// 学年アイコンをセットする
								int gakunen_icon_no = dispManagerDataList[i].year;
								// Clamps the year into 1..3 for the icon lookup; for example, year
								// 0 uses icon index 0 and year 5 uses icon index 2.
								if(gakunen_icon_no <= 0){ gakunen_icon_no = 1; }
								if(gakunen_icon_no > 3){ gakunen_icon_no = 3; }
								
								if(gakunenSprList != null){
									plateCnt.SetGakunenIcon(gakunenSprList[gakunen_icon_no-1]);
								}

								plateCnt.SetManagerStatus(dispManagerDataList[i]);
								// 監督プレートフラグを立てる
								plateCnt.SetManagerFlg(true);

								// 初期レーダーチャートを表示する監督を手動で指定
								if(dispManagerDataList[i].id == cGlobalData.manager_data[0].id){
									// Only the manager whose id matches the first entry of
									// cGlobalData.manager_data gets the radar icon.
									plateCnt.SetRaderIconActive(true);
								}
								else{
									plateCnt.SetRaderIconActive(false);
								}

								plateCnt.SetCallBack(plateCnt.OnDispShousai);

								plateCnt.SetBuinController(this);
							}

							plate.transform.parent = managerParent.transform;
							plate.transform.localScale = Vector3.one;
						}
					}
				}
				else if(subMode == SUBMODE_MANAGER_ITIRAN_SML || subMode == SUBMODE_MANAGER_ONLY){
					// The small layout shows name, level and the detail-on-tap callback, but no
					// year icon.
					for (int i=0; i<dispManagerDataList.Count; i++){
						if(dispManagerDataList[i] != null){
							GameObject plate = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;
							cPelvetorBuinPlate plateCnt = plate.GetComponent<cPelvetorBuinPlate>();
							if(plateCnt != null){
								if(pFChanger != null){
									pFChanger.SetPelvetorBuinPlate(plateCnt, dispManagerDataList[i]);
								}
								plateCnt.SetName(dispManagerDataList[i].familyname);	
								
								plateCnt.SetPlateType(cPelvetorBuinPlate.ePlateType.MANAGER);

								plateCnt.SetCharId(dispManagerDataList[i].id);
								plateCnt.SetManagerData(dispManagerDataList[i]);

								// 現在レベル/レアリティを出力
								plateCnt.SetGenkaiToppa(dispManagerDataList[i].lvunit);
								
								plateCnt.SetCallBack(plateCnt.OnDispShousai);
								plateCnt.SetCallBackShousai(null);

								plateCnt.SetBuinController(this);
							}

							plate.transform.parent = managerParent.transform;
							plate.transform.localScale = Vector3.one;
						}
					}
				}
			}
		}

		// The empty-list notice depends only on dispcharDataList, even when the manager tab is
		// showing.
		if(noSenshuTextObj != null){
			if(dispcharDataList != null){
				// The inner NoTextSenshu child follows the sort button's visibility.
				if(dispcharDataList.Count == 0){
					Transform noTextObj = noSenshuTextObj.transform.FindChild("NoTextSenshu");
					if(noTextObj != null){
                        // Copying buttonNarabikae.activeSelf means this text is visible only when
                        // sorting is available.
                        noTextObj.SafeSetActivate(buttonNarabikae.activeSelf);
                    }
                    noSenshuTextObj.SetActive(true);
				}else{
					noSenshuTextObj.SetActive(false);
				}
			}
		}

		//ロングタップスクロール
		if(scrollbarList != null && scrollbarList.Length >= 2){
			// The long-press scroll helpers are re-initialised after every rebuild so they work
			// with the new children. The cast throws if either entry is not a cLongPressScroll.
			if(scrollbarList[0] != null){
				((cLongPressScroll)scrollbarList[0]).InitLongButton();
			}
			if(scrollbarList[1] != null){
				((cLongPressScroll)scrollbarList[1]).InitLongButton();
			}
		}
	}

	/// <summary>
	/// A verticalNormalizedPosition of 1 is the top of the content. The array needs at least two
	/// entries.
	/// </summary>
	public void InitScroll()
	{
		Debug.Log("InitScroll");

		if(scrollbarList != null){
			if(scrollbarList[0] != null){
				scrollbarList[0].verticalNormalizedPosition = 1;
			}
			if(scrollbarList[1] != null){
				scrollbarList[1].verticalNormalizedPosition = 1;
			}
		}
	}

	/// <summary>
	/// Resets only entry 2, the popup list, so the array needs at least three entries here.
	/// </summary>
	public void InitScrollPopup()
	{
		Debug.Log("InitScrollPopup");
		
		if(scrollbarList != null){
			scrollbarList[2].verticalNormalizedPosition = 1;
		}
	}

	/// <summary>
	/// Brings the player tab forward and updates buttons. It does nothing in MANAGER_ONLY mode or
	/// when the player tab is already selected.
	/// </summary>
	public void SetSenshuTab()
	{
		if(subMode == SUBMODE_MANAGER_ONLY) {
			return;
		}

		if(tabFlg == TAB_SENSHU){
			return;		// すでに選手タブならなにもしない
		}
		else{
			tabFlg = TAB_SENSHU;

			if(senshuTabObj != null){
				senshuTabObj.transform.SetSiblingIndex(1);	// ヒエラルキーの深さを選手タブは前に
			}
			if(senshuBase != null){
				senshuBase.transform.localPosition = new Vector3(0, 0, 0);
			}

			if(managerTabObj != null){
				managerTabObj.transform.SetSiblingIndex(0);	// ヒエラルキーの深さを監督タブを後に
			}
			if(managerBase != null){
				managerBase.transform.localPosition = new Vector3(5000, 0, 0);
			}

			// 入部ボタンの表示
			if(buttonTuikaNyubu){
				// The join button appears only when OnSelectBuinCheck reports room for at least
				// one more player.
				if(OnSelectBuinCheck(-1, false, true) == true){
					Debug.Log("buttonTuikaNyubu.SetActive(true);");
					buttonTuikaNyubu.SetActive(true);
				}
				else{
					Debug.Log("buttonTuikaNyubu.SetActive(false);");
					buttonTuikaNyubu.SetActive(false);
				}
			}
			if(buttonKettei != null){
				buttonKettei.SetActive(false);
			}
			// 並び替えボタンの表示
			if(buttonNarabikae != null){
				buttonNarabikae.SetActive(true);
			}

			if(textNokoriNyubu != null){
				textNokoriNyubu.SetActive(false);
			}

			if(tourokuNinzuObj != null){
				tourokuNinzuObj.SetActive(false);
			}
			if(sentakuNinzuObj != null){
				sentakuNinzuObj.SetActive(false);
			}
			
			// The first call after Init consumes the flag silently, so initial setup plays no SE.
			if(playSeFlg == false){
				playSeFlg = true;
			}
			else{
				cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);		// SE再生
			}
		}
	}

	/// <summary>
	/// Mirror of SetSenshuTab for managers. It is blocked in SENSHU_ONLY so box selection cannot
	/// leave the player tab.
	/// </summary>
	public void SetManagerTab()
	{
		if(subMode == SUBMODE_SENSHU_ONLY) {
			return;
		}

		if(tabFlg == TAB_MANAGER){
			return;		// すでに監督タブならなにもしない
		}
		else{
			tabFlg = TAB_MANAGER;

			if(senshuTabObj != null){
				senshuTabObj.transform.SetSiblingIndex(0);	// ヒエラルキーの深さを選手タブを後に
			}
			if(senshuBase != null){
				senshuBase.transform.localPosition = new Vector3(5000, 0, 0);
			}

			if(managerTabObj != null){
				managerTabObj.transform.SetSiblingIndex(1);	// ヒエラルキーの深さを監督タブを前に
			}
			if(managerBase != null){
				managerBase.transform.localPosition = new Vector3(0, 0, 0);
			}

			// 入部ボタンの表示
			if(buttonTuikaNyubu != null){
				buttonTuikaNyubu.SetActive(false);
			}
			if(buttonKettei != null){
				buttonKettei.SetActive(false);
			}
			// 並び替えボタンの非表示
			if(buttonNarabikae != null){
				buttonNarabikae.SetActive(false);
			}

			if(textNokoriNyubu != null){
				textNokoriNyubu.SetActive(false);
			}

			if(tourokuNinzuObj != null){
				tourokuNinzuObj.SetActive(false);
			}
			if(sentakuNinzuObj != null){
				sentakuNinzuObj.SetActive(false);
			}

			if(playSeFlg == false){
				playSeFlg = true;
			}
			else{
				cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);		// SE再生
			}
		}
	}

	/// <summary>
	/// Configures the screen for the pro list. It returns early when already in that mode and sets
	/// the mode only at the end.
	/// </summary>
	public void SetProItiran()
	{
		if(subMode == SUBMODE_PROITIRAN_ONLY) {
			return;
		}

		tabFlg = TAB_SENSHU;

		if(senshuTabObj != null){
			senshuTabObj.transform.SetSiblingIndex(1);	// ヒエラルキーの深さを選手タブは前に
		}
		if(senshuBase != null){
			senshuBase.transform.localPosition = new Vector3(0, 0, 0);
		}

		if(managerTabObj != null){
			managerTabObj.transform.SetSiblingIndex(0);	// ヒエラルキーの深さを監督タブを後に
		}
		if(managerBase != null){
			managerBase.transform.localPosition = new Vector3(5000, 0, 0);
		}

		// 入部ボタンの表示
		if(buttonTuikaNyubu != null){
			buttonTuikaNyubu.SetActive(false);
		}
		if(buttonKettei != null){
			buttonKettei.SetActive(false);
		}
		
		if(textNokoriNyubu != null){
			textNokoriNyubu.SetActive(false);
		}

		if(tourokuNinzuObj != null){
			tourokuNinzuObj.SetActive(true);
		}
		if(sentakuNinzuObj != null){
			sentakuNinzuObj.SetActive(false);
		}
		
		if(buttonProList != null){
			for(int i = 0; i < buttonProList.Length; i++){
				// The first pro button stays hidden in list mode while all the rest are shown.
				if(i == 0){
					buttonProList[i].SetActive(false);
				}
				else{
					buttonProList[i].SetActive(true);
				}
			}
		}
		
		if(buttonProDelList != null){
			for(int i = 0; i < buttonProDelList.Length; i++){
				buttonProDelList[i].SetActive(false);
			}
		}

		// CreatePlate reads this to apply pro-list rules. oldsubMode is not updated here.
		subMode = SUBMODE_PROITIRAN_ONLY;
	}

	/// <summary>
	/// Configures the pro delete mode: shows the delete buttons, the remaining text and the
	/// selected count, and hides the others.
	/// </summary>
	public void SetProDelete()
	{
		if(subMode == SUBMODE_PRODELETE_ONLY) {
			return;
		}

		tabFlg = TAB_SENSHU;

		if(senshuTabObj != null){
			senshuTabObj.transform.SetSiblingIndex(1);	// ヒエラルキーの深さを選手タブは前に
		}
		if(senshuBase != null){
			senshuBase.transform.localPosition = new Vector3(0, 0, 0);
		}

		if(managerTabObj != null){
			managerTabObj.transform.SetSiblingIndex(0);	// ヒエラルキーの深さを監督タブを後に
		}
		if(managerBase != null){
			managerBase.transform.localPosition = new Vector3(5000, 0, 0);
		}

		// 入部ボタンの表示
		if(buttonTuikaNyubu != null){
			buttonTuikaNyubu.SetActive(false);
		}
		if(buttonKettei != null){
			buttonKettei.SetActive(false);
		}

		if(textNokoriNyubu != null){
			textNokoriNyubu.SetActive(true);
		}
		
		if(tourokuNinzuObj != null){
			tourokuNinzuObj.SetActive(false);
		}
		if(sentakuNinzuObj != null){
			sentakuNinzuObj.SetActive(true);
		}
		
		if(buttonProList != null){
			for(int i = 0; i < buttonProList.Length; i++){
				buttonProList[i].SetActive(false);
			}
		}
		
		if(buttonProDelList != null){
			for(int i = 0; i < buttonProDelList.Length; i++){
				buttonProDelList[i].SetActive(true);
			}
		}

		// Set last, so the early-return check at the top prevents reconfiguring on a repeat call.
		subMode = SUBMODE_PRODELETE_ONLY;
	}

	/// <summary>
	/// Records the previous mode and switches to normal without touching any objects.
	/// </summary>
	public void SetNomalMode()
	{
		oldsubMode = subMode;
		subMode = SUBMODE_NOMAL;
	}

	/// <summary>
	/// Records the previous mode before switching, so back handling can restore it.
	/// </summary>
	public void SetManagerOnlyMode()
	{
		oldsubMode = subMode;
		subMode = SUBMODE_MANAGER_ONLY;
	}

	/// <summary>
	/// Shows the list, hides the detail and popups, and restores the titles. It does this only when
	/// the mode is not already normal.
	/// </summary>
	public void OnDispNomal()
	{
		if(subMode != SUBMODE_NOMAL)
		{
			oldsubMode = subMode;
			subMode = SUBMODE_NOMAL;

			// 選手一覧を表示
			if(itiranBaseObj != null){
				itiranBaseObj.SetActive(true);
			}

			// 詳細を非表示
			if(shousaiBaseObj != null){
				shousaiBaseObj.SetActive(false);
			}

			// タイトル変更
			if(titleItiran != null){
				titleItiran.SetActive(true);
			}
			if(titleTuikanyubu != null){
				titleTuikanyubu.SetActive(false);
			}

			// ポップアップ非表示
			if(nyubuPopupShadow != null){
				nyubuPopupShadow.SetActive(false);
			}
			// ポップアップ非表示
			if(nyubuPopup != null){
				nyubuPopup.SetActive(false);
			}

			// 入部残数表示
			if(textNokoriNyubu != null){
				textNokoriNyubu.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Switches to box selection display. It shows the decide button and the updated remaining
	/// count, and hides the join and sort buttons.
	/// </summary>
	public void OnDispSenshuNyubuMode()
	{
		if(subMode != SUBMODE_SENSHU_ONLY)
		{
			oldsubMode = subMode;
			subMode = SUBMODE_SENSHU_ONLY;

			// 選手一覧を表示
			if(itiranBaseObj != null){
				itiranBaseObj.SetActive(true);
			}

			// 追加入部ボタンの非表示
			if(buttonTuikaNyubu != null){
				buttonTuikaNyubu.SetActive(false);
			}
			// 並び替えボタンの非表示
			if(buttonNarabikae != null){
				buttonNarabikae.SetActive(false);
			}
			// 決定ボタンの表示
			if(buttonKettei != null){
				buttonKettei.SetActive(true);
			}

			// 入部残数表示
			if(textNokoriNyubu != null){
				// The text is refreshed before it is shown so it never flashes a stale count.
				UpdateNokoriNyubu();
				textNokoriNyubu.SetActive(true);
			}

			if(titleItiran != null){
				titleItiran.SetActive(false);
			}
			if(titleTuikanyubu != null){
				titleTuikanyubu.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Shows a player's detail page and 3D model, looking the player up by id in dispcharDataList.
	/// </summary>
	public void OnDispShousaiSenshu(int char_id)
	{
		Debug.Log("OnDispShousaiSenshu char_id:"+char_id);

		// From the pro list the detail state is SHOUSAI_PRO, so the lock buttons act on pro lock.
		// From any other mode it is SHOUSAI_SENSHU.
		if(subMode == SUBMODE_PROITIRAN_ONLY){
			oldsubMode = subMode;
			subMode = SUBMODE_SHOUSAI_PRO;
		}
		else if(subMode != SUBMODE_SHOUSAI_SENSHU)
		{
			oldsubMode = subMode;
			subMode = SUBMODE_SHOUSAI_SENSHU;
		}
		else{
			// A second call while a player detail is open is ignored.
			return;
		}

		// 選手一覧を非表示
		if(itiranBaseObj != null){
			itiranBaseObj.SetActive(false);
		}

		// 選手詳細を表示
		if(shousaiBaseObj != null){
			shousaiBaseObj.SetActive(true);
		}

		bool edit_ok = false;
		// If no display entry has this id, the page opens without a model and edit_ok stays false.
		if(shousaiSenshuObj != null){
			// 表示する選手を決定
			for(int i=0; i<dispcharDataList.Count; i++){
				// The loop has no break, so every entry with a matching id runs the model setup.
				if(dispcharDataList[i].id == char_id){

					// 表示IDを記憶しておく
					m_ShousaiID = char_id;

					buinShousai.SetSenshuStatus(dispcharDataList[i]);

                    // In this mode the player becomes cGlobalData.editSelectCharactor for the
                    // looks and motion edit buttons, and the lock buttons show its charlock.
                    if (SenshuRyouFlg == true){
                        buinShousai.SetGakunenImgActive(false, 0);
                        cGlobalData.editSelectCharactor = dispcharDataList[i];
                        edit_ok = true;
                        LockButtonControl(dispcharDataList[i].charlock);
                    }else{
                        // Outside this mode stars are hidden and lock buttons removed. The year
                        // image shows unless the detail was opened from box selection.
                        buinShousai.SetStarAcitivate(false, 0, 0);
                        if(oldsubMode == SUBMODE_SENSHU_ONLY){
                            buinShousai.SetGakunenImgActive(false, 0);
                        }else{
                            buinShousai.SetGakunenImgActive(true, 0);
                        }
                        UndispLockButton();
                    }
					// タッチカメラのスプライトを消す
					if(pSenshuFaceObj != null){
						// The flat face image is hidden because the 3D model replaces it.
						pSenshuFaceObj.SetActive(false);
					}
					if(pSenshuHyoujiCameraObj != null){
						pSenshuHyoujiCameraObj.SetActive(true);
					}
					// 選手表示3Dの表示
					if(pSenshuHyoujiObj != null){
						pSenshuHyoujiObj.SetActive(true);
						if(pModelLoad != null){
							// 選手詳細表示のモデルを削除
							foreach (Transform child in pSenshuHyoujiObj.transform) {
					        	// Any previous model under the display parent is destroyed before
					        	// the new one is loaded.
					        	GameObject.DestroyObject(child.gameObject);
					    	}
							// The loaded model is also handed to cGakuseiPelvetorController as its
							// selected detail model when that component is present.
							GameObject obj = pModelLoad.Load(dispcharDataList[i]);

							if(pPelvetorPlayMakerFSM != null){
								cGakuseiPelvetorController gakuPelvetorController = pPelvetorPlayMakerFSM.GetComponent<cGakuseiPelvetorController>();
								if(gakuPelvetorController){
									gakuPelvetorController.SelectedDetailModel = obj;
								}
							}
                            pModelLoad.SetLogData();

							if(obj){
								// Every material using the named toon shader gets _Value1 set to
								// 0.05.
								Material[] materialsToon2 = obj.GetMaterialsByShaderName("MineTo/3D/単品/トゥーン(アウトライン)");
								// ロビー用表示に変更
								if(materialsToon2 != null){
									foreach(Material mat in materialsToon2){
										if(mat){
											mat.SetFloat("_Value1", 0.05f);
										}
									}
								}
								
								// Uniformデータ反映
								pModelLoad.SetUniformData(obj, 0);

								// Parented under the display object, moved to layer 8, placed at
								// the local origin at scale 1, and turned 180 degrees on Y.
								obj.SafeSetParent(pSenshuHyoujiObj); // 指定したセレクトカメラの子にする

								//ロビー用に操作量を指定
								obj.SetLayerRecursively(8);

								// カメラに合わせて大きさ操作
								obj.SetLocalScale(1);
								// カメラに合わせて位置操作
								obj.SetLocalPosition(0,0,0);
								// カメラに合わせて方向操作
								obj.SetLocalAngle(0,180,0);

								// アニメーション付与
								if (dispcharDataList[i].mainposition == 1){
									// mainposition 1 uses the P controller; every other value uses
									// the B controller.
									Animator anim = obj.GetComponent<Animator>();
									if(anim && pAnimeCtrlP){
										anim.runtimeAnimatorController = pAnimeCtrlP;
										
										AnimatorStateInfo animeInfo = anim.GetCurrentAnimatorStateInfo(0);
										animeInfo = anim.GetCurrentAnimatorStateInfo(0);
										// Playing the current state at normalized time 0.99 starts
										// it just before its end.
										anim.Play(animeInfo.fullPathHash, 0, 0.99f);
									}
									obj.SafeSetActivate(true);

									// 持ち物変更処理があれば
									cMotionHandControl handContro = obj.GetComponent<cMotionHandControl>();
									// mainposition 1 equips the pitcher object; every other value
									// equips the batter object.
									if(handContro != null){
										handContro.InitObject();
										handContro.SetPitcherObject();
									}
								} else {
									Animator anim = obj.GetComponent<Animator>();
									if(anim && pAnimeCtrlB){
										anim.runtimeAnimatorController = pAnimeCtrlB;

										AnimatorStateInfo animeInfo = anim.GetCurrentAnimatorStateInfo(0);
										animeInfo = anim.GetCurrentAnimatorStateInfo(0);
										anim.Play(animeInfo.fullPathHash, 0, 0.99f);
									}
									obj.SafeSetActivate(true);

									// 持ち物変更処理があれば
									cMotionHandControl handContro = obj.GetComponent<cMotionHandControl>();
									if(handContro != null){
										handContro.InitObject();
										if(dispcharDataList[i].mainposition == 2){
											handContro.SetBatterObject();
										}
										else{
											handContro.SetBatterObject();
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
		// Edit buttons appear only when SenshuRyouFlg is set and a matching player was found.
		if(chradataChangeButtonObj != null){
			for(int i = 0; i < chradataChangeButtonObj.Length; i++){
				if(SenshuRyouFlg == true && (edit_ok == true)){
					chradataChangeButtonObj[i].SetActive(true);
				}
				else{
					chradataChangeButtonObj[i].SetActive(false);
				}
			}
		}
		if(shousaiManagerObj != null){
			shousaiManagerObj.SetActive(false);
		}

		// Chara_Data_Changeに切り替える
		if(SenshuRyouFlg == true){
			// In this mode the pelvetor FSM is switched with SWITCH_1 each time a detail opens.
			if(pPelvetorPlayMakerFSM != null){
				pPelvetorPlayMakerFSM.SendEvent("SWITCH_1");
			}
		}
		
        // Plays the SE on every detail open except the first one after Init.
        if (playSeFlg == false){
            playSeFlg = true;
        }
        else{
            cSystem.AudioMgr.Play("Sound/Prefab/SE_001", cAudioManager.eSoundType.SE);      // SE再生
        }
    }

	/// <summary>
	/// Shows a manager's detail page. There is no 3D model, and a repeat call sends only the FSM
	/// switch.
	/// </summary>
	public void OnDispShousaiManager(int char_id)
	{
		Debug.Log("OnDispShousaiManager char_id:"+char_id);

		// A repeat call while a manager detail is open skips the setup, but still reaches the FSM
		// switch below.
		if(subMode != SUBMODE_SHOUSAI_MANAGER)
		{
			oldsubMode = subMode;
			subMode = SUBMODE_SHOUSAI_MANAGER;

			// 選手一覧を非表示
			if(itiranBaseObj != null){
				itiranBaseObj.SetActive(false);
			}

			// 選手詳細を表示
			if(shousaiBaseObj != null){
				shousaiBaseObj.SetActive(true);
			}

			if(shousaiSenshuObj != null){
				shousaiSenshuObj.SetActive(false);
			}

			if(chradataChangeButtonObj != null){
				for(int i = 0; i < chradataChangeButtonObj.Length; i++){
					chradataChangeButtonObj[i].SetActive(false);
				}
			}

			if(shousaiManagerObj != null){
				for(int i=0; i<dispManagerDataList.Count; i++){
					// Null entries are skipped; each manager whose id matches fills the detail
					// panel.
					if(dispManagerDataList[i] != null && dispManagerDataList[i].id == char_id){
						buinShousai.SetManagerStatus(dispManagerDataList[i]);

                        // Lock buttons reflect the manager's charlock only when SenshuRyouFlg is
                        // set; otherwise they are hidden and the year image shown.
                        if (SenshuRyouFlg == true){
                            buinShousai.SetGakunenImgActive(false, 1);
                            LockButtonControl(dispManagerDataList[i].charlock);
                        }else{
                            buinShousai.SetGakunenImgActive(true, 1);
                            UndispLockButton();
                        }
					}
				}
				shousaiManagerObj.SetActive(true);
			}
		}

		// Chara_Data_Changeに切り替える
		if(SenshuRyouFlg == true){
			// The switch is sent even when the page setup was skipped.
			if(pPelvetorPlayMakerFSM != null){
				pPelvetorPlayMakerFSM.SendEvent("SWITCH_1");
			}
		}
	}

	/// <summary>
	/// 選手詳細を表示(簡易版　ガチャ演出用）
	/// </summary>
	public void OnDispShousaiSenshuGacha(cCharactorData.Parameta char_para)
	{
		// The detail component is fetched again on each call rather than relying on the one from
		// Awake.
		if(shousaiBaseObj != null){
			buinShousai = shousaiBaseObj.GetComponent<cPelvetorBuinShousai>();
		}

		Debug.Log("OnDispShousaiSenshu char_para.id:"+char_para.id);

		// Forcing normal mode first means the checks below always take the SHOUSAI_SENSHU branch
		// and record NOMAL as the mode to return to.
		subMode = SUBMODE_NOMAL;

		if(subMode == SUBMODE_PROITIRAN_ONLY){
			oldsubMode = subMode;
			subMode = SUBMODE_SHOUSAI_PRO;
		}
		else if(subMode != SUBMODE_SHOUSAI_SENSHU)
		{
			oldsubMode = subMode;
			subMode = SUBMODE_SHOUSAI_SENSHU;
		}
		else{
			return;
		}
		// 選手一覧を非表示
		if(itiranBaseObj != null){
			itiranBaseObj.SetActive(false);
		}

		// 選手詳細を表示
		if(shousaiBaseObj != null){
			shousaiBaseObj.SetActive(true);
		}

		if(shousaiSenshuObj != null){
			buinShousai.SetSenshuStatus(char_para);
			buinShousai.SetGakunenImgActive(false, 0);
			shousaiSenshuObj.SetActive(true);
		}

		if(chradataChangeButtonObj != null){
			for(int i = 0; i < chradataChangeButtonObj.Length; i++){
				chradataChangeButtonObj[i].SetActive(false);
			}
		}

		if(shousaiManagerObj != null){
			shousaiManagerObj.SetActive(false);
		}

        UndispLockButton();

    }

	/// <summary>
	/// 監督詳細を表示(簡易版　ガチャ演出用）
	/// </summary>
	public void OnDispShousaiManagerGacha(cManagerCharData.Parameta mane_para)
	{
		// Fetches the detail component afresh, as the player gacha variant does.
		if(shousaiBaseObj != null){
			buinShousai = shousaiBaseObj.GetComponent<cPelvetorBuinShousai>();
		}

		Debug.Log("OnDispShousaiManager mane_para.id:"+mane_para.id);

		// Resetting to normal guarantees the setup block below runs and back returns to NOMAL.
		subMode = SUBMODE_NOMAL;

		if(subMode != SUBMODE_SHOUSAI_MANAGER)
		{
			oldsubMode = subMode;
			subMode = SUBMODE_SHOUSAI_MANAGER;

			// 選手一覧を非表示
			if(itiranBaseObj != null){
				itiranBaseObj.SetActive(false);
			}

			// 選手詳細を表示
			if(shousaiBaseObj != null){
				shousaiBaseObj.SetActive(true);
			}

			if(shousaiSenshuObj != null){
				shousaiSenshuObj.SetActive(false);
			}

			if(chradataChangeButtonObj != null){
				for(int i = 0; i < chradataChangeButtonObj.Length; i++){
					chradataChangeButtonObj[i].SetActive(false);
				}
			}

			if(shousaiManagerObj != null){
				buinShousai.SetManagerStatus(mane_para);
				buinShousai.SetGakunenImgActive(false, 1);
				shousaiManagerObj.SetActive(true);
			}
		}
        
        UndispLockButton();
    }

	/// <summary>
	/// Returns whether one more pick is allowed. When sel_ok is false it always returns true.
	/// </summary>
	public bool OnSelectBuinCheck(int char_id, bool mane_flg, bool sel_ok)
	{
		bool chk_ok = true;

		// 入部選択人数チェック
		// 操作メンバー人数＋新規入部人数＞置き場最大人数ならば
		int sel_cnt_max = cGlobalData.nyubuCntMax;
		// Deselection passes false, so removing a pick is never blocked.
		if(sel_ok == false){
			return chk_ok;
		}
		
		// Managers are capped at one pick whatever cGlobalData.nyubuCntMax is.
		if(mane_flg == true){
			sel_cnt_max = 1;
			if(nyubuManagerSelectCnt >= sel_cnt_max){
				chk_ok = false;
			}
		}
		else{
			// Blocks once earlier joins plus current picks reach the maximum; for example, max 10,
			// nyubuCnt 7 and 3 picked gives 10 >= 10, so no more picks.
			if(cGlobalData.nyubuCnt+nyubuSelectCnt >= sel_cnt_max){
				chk_ok = false;
			}
		}
		return chk_ok;
	}

	// 入部選択
	public void OnNyubuSelect(int char_id, int add_cnt)
	{
		// 選択人数を更新
		nyubuSelectCnt+=add_cnt;
		
		// 入部残数NGならばボタンを押せないようにする
		UpdateNokoriNyubu();

		// 入部選択リストに追加する(ポップアップ表示用)
		if(add_cnt > 0){
			// A positive add_cnt adds the id to the global pick table that the confirmation popup
			// and join request read; a negative one removes it; zero changes only the count text.
			cGlobalData.AddNyubuChar(char_id);
		}
		else if(add_cnt < 0){
			cGlobalData.DelNyubuChar(char_id);
		}
	}

	// 入部監督選択
	public void OnNyubuManagerSelect(int char_id, int add_cnt)
	{
		// 監督選択人数を更新
		nyubuManagerSelectCnt+=add_cnt;
	}

	// プロ退部選択
	public void OnProSelect(int char_id, int add_cnt)
	{
		// Keeps proDeleteList in step with plate taps, then updates the selected count shown.
		Debug.Log("OnProSelect char_id:"+char_id+" add_cnt:"+add_cnt);

		if(proDeleteList != null)
		{
			// The entry comes from proCharData by id, so the list holds the global parameter
			// objects.
			if(add_cnt > 0){
				if(cGlobalData.proCharData != null){
					cCharactorData.Parameta para = cGlobalData.proCharData.GetCheckID(char_id);
					proDeleteList.Add(para);
				}
			}
			else if(add_cnt < 0){
				// Removes entries with the id in place as it scans.
				for(int i = 0; i < proDeleteList.Count; i++){
					if(proDeleteList[i].id == char_id){
						proDeleteList.RemoveAt(i);
					}
				}
			}

			// The count is derived from the list rather than from add_cnt, so both always agree.
			proSelectCnt = proDeleteList.Count;

			SetSentakuNinzuText();
		}
	}

	/// <summary>
	/// Stores the handler run when leaving a detail page.
	/// </summary>
	public void SetShousaiCollBack(cPelvetorBuinPlate.ShousaiCallBack cb)
	{
		shousaiCB = cb;
	}

	/// <summary>
	/// 戻るボタンが押されたとき
	/// </summary>
	public void OnBackButtonPush()
	{
		// Dispatches back by subMode; each branch also tells an FSM which transition to take.
		Debug.Log("OnBackButtonPush submode="+subMode+" -> oldsubmode="+oldsubMode);

		// Re-arms the one-shot HEADER_BACK in OnButtonProDeleteCancel.
		backFlg = 0;

		// From a detail page it swaps subMode and oldsubMode, returning to the list and recording
		// the detail state as the previous one.
		if((subMode == SUBMODE_SHOUSAI_SENSHU) || (subMode == SUBMODE_SHOUSAI_MANAGER) || (subMode == SUBMODE_SHOUSAI_PRO))	// 詳細ページならば
		{
			int bu = subMode;
			subMode = oldsubMode;
			oldsubMode = bu;

			// 選手一覧を表示
			if(itiranBaseObj != null){
				itiranBaseObj.SetActive(true);
			}
				
			// 選手詳細を非表示
			if(shousaiBaseObj != null){
				shousaiBaseObj.SetActive(false);
			}

			// モデルを非表示
			if(pSenshuHyoujiCameraObj != null){
				// The model camera and parent are turned off and the model destroyed so the next
				// detail starts clean.
				pSenshuHyoujiCameraObj.SetActive(false);
			}
			// 選手表示3Dの非表示
			if(pSenshuHyoujiObj != null){
				pSenshuHyoujiObj.SetActive(false);
				foreach (Transform child in pSenshuHyoujiObj.transform) {
					GameObject.DestroyObject(child.gameObject);
				}
			}

			// Logs whether a detail callback was registered.
			if(shousaiCB != null){
				shousaiCB();
				Debug.Log("shousaiCB OK");
			}else{
				Debug.Log("shousaiCB NG");
			}

			if(SenshuRyouFlg == true){
				// 一覧情報を更新する
				OnListUpdate();
				// After OnListUpdate refreshes the viewed plate, which may have been edited, the
				// pelvetor FSM gets TRANSITION; otherwise the main FSM does.
				if(pPelvetorPlayMakerFSM != null){
					pPelvetorPlayMakerFSM.SendEvent("TRANSITION");
				}
			}
			else{
				if(mainPlaymakerFSM != null){
					mainPlaymakerFSM.SendEvent("TRANSITION");
				}
			}
		}
		else if(subMode == SUBMODE_NYUBU_POPUP)	// 入部選択ポップアップ
		{
			// Starts the closing animation and fires the cancel callback before the main FSM
			// transitions.
			OnPopupCancel();
			if(mainPlaymakerFSM != null){
				mainPlaymakerFSM.SendEvent("TRANSITION");
			}
		}
		else if(subMode == SUBMODE_SENSHU_ONLY)	// 限定入部ならば
		{
			// Leaving box selection rebuilds the plain team list through Init.
			Init();
			if(mainPlaymakerFSM != null){
				mainPlaymakerFSM.SendEvent("TRANSITION");
			}
		}
		else if(subMode == SUBMODE_NOMAL)	// ここから先が通常戻る
		{
			// Only from normal mode does back leave the screen, via the main FSM BACK event.
			if(mainPlaymakerFSM != null){
				mainPlaymakerFSM.SendEvent("BACK");
			}
		}
		else if(subMode == SUBMODE_NARABIKAE_POPUP_OPEN)	// 並べ替えポップアップ
		{
			// Asks the sort control to close; Update then sees it has finished and restores the
			// mode.
			if(narabikaeCtrl != null){
				narabikaeCtrl.OnCloseNarabikaePopup();
			}

			if(mainPlaymakerFSM != null){
				mainPlaymakerFSM.SendEvent("TRANSITION");
			}
		}
		else if(subMode == SUBMODE_PROITIRAN_ONLY)	// プロ選手一覧
		{
			// The pro list exits through whichever FSM matches SenshuRyouFlg.
			if(SenshuRyouFlg == true){
				if(pPelvetorPlayMakerFSM != null){
					pPelvetorPlayMakerFSM.SendEvent("BACK");
				}
			}
			else{
				if(mainPlaymakerFSM != null){
					mainPlaymakerFSM.SendEvent("BACK");
				}
			}
		}
		else if(subMode == SUBMODE_PRODELETE_ONLY)	// プロ退部ならば
		{
			// Leaving delete mode rebuilds the pro list, which also discards the current selection
			// from view.
			Init_Pro();
			if(SenshuRyouFlg == true){
				if(pPelvetorPlayMakerFSM != null){
					pPelvetorPlayMakerFSM.SendEvent("TRANSITION");
				}
			}
			else{
				if(mainPlaymakerFSM != null){
					mainPlaymakerFSM.SendEvent("TRANSITION");
				}
			}
		}
		else if(subMode == SUBMODE_PROWAKU_TUIKA)	// プロ枠 追加ポップアップ
		{
			// Starts closing the slot popup through the shared cancel path.
			OnPopupCancel();
			if(mainPlaymakerFSM != null){
				mainPlaymakerFSM.SendEvent("TRANSITION");
			}
		}
	}

	/// <summary>
	/// Refreshes the face and name of the plate for m_ShousaiID from dispcharDataList, then forgets
	/// the id.
	/// </summary>
	public void OnListUpdate()
	{
		if(senshuParent != null){
			foreach (Transform child in senshuParent.transform) {
				cPelvetorBuinPlate plateCnt = child.GetComponent<cPelvetorBuinPlate>();
				// Stops at the first plate with that id; a plate whose id is not in the display
				// list is left unchanged.
				if(plateCnt != null && plateCnt.GetCharaID() == m_ShousaiID){

                    for(int i=0; i<dispcharDataList.Count; i++){
						if(dispcharDataList[i].id == m_ShousaiID){
							
							if(pFChanger != null){
								pFChanger.SetPelvetorBuinPlate(plateCnt, dispcharDataList[i]);
							}
							// 苗字のみ出力
							plateCnt.SetName(dispcharDataList[i].familyname);
							break;
						}
					}
					break;
				}
			}
		}
		// Reset even when no plate matched.
		m_ShousaiID = -1;
	}

	/// <summary>
	/// Locked shows index 1 and hides index 0; unlocked does the reverse.
	/// </summary>
	public void LockButtonControl(bool set_lock)
	{
		if(buttonProLock != null){
			if(set_lock == true){
				if(buttonProLock[0] != null){
					buttonProLock[0].SetActive(false);
				}
				if(buttonProLock[1] != null){
					buttonProLock[1].SetActive(true);
				}
			}
			else{
				if(buttonProLock[0] != null){
					buttonProLock[0].SetActive(true);
				}
				if(buttonProLock[1] != null){
					buttonProLock[1].SetActive(false);
				}
			}
		}
	}

    /// <summary>
    /// Hides both lock buttons, for detail views where locking is not offered.
    /// </summary>
    public void UndispLockButton()
    {
        if (buttonProLock != null)
        {
            if (buttonProLock[0] != null)
            {
                buttonProLock[0].SetActive(false);
            }
            if (buttonProLock[1] != null)
            {
                buttonProLock[1].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The lock applied depends on the detail state; in any other state only the buttons change.
    /// </summary>
    public void OnLockButtonPress()
	{
		if(subMode == SUBMODE_SHOUSAI_SENSHU)
		{
			buinShousai.SetCharactorLock(true);
		}
		if(subMode == SUBMODE_SHOUSAI_MANAGER)
		{
			buinShousai.SetManagerLock(true);
		}
		if(subMode == SUBMODE_SHOUSAI_PRO)
		{
			buinShousai.SetProLock(true);
		}

		// The buttons are flipped regardless of which lock call ran.
		LockButtonControl(true);
	}

	/// <summary>
	/// Clears the lock for the current detail type and shows the lock button again.
	/// </summary>
	public void OnNowLockButtonPress()
	{
		if(subMode == SUBMODE_SHOUSAI_SENSHU)
		{
			buinShousai.SetCharactorLock(false);
		}
		if(subMode == SUBMODE_SHOUSAI_MANAGER)
		{
			buinShousai.SetManagerLock(false);
		}
		if(subMode == SUBMODE_SHOUSAI_PRO)
		{
			buinShousai.SetProLock(false);
		}

		LockButtonControl(false);
	}

	/// <summary>
	/// 追加入部ボタンが押されたとき
	/// </summary>
	public void OnTuikaNyubu()
	{
		// Ignored while the sort popup is open.
		if(subMode == SUBMODE_NARABIKAE_POPUP_OPEN){
			return;
		}

		// Plates are built first, then the mode switch shows the decide button and remaining
		// count.
		Init_BoxTuikaNyubu();
		OnDispSenshuNyubuMode();
	}

	/// <summary>
	/// Remaining = nyubuCntMax - nyubuCnt - nyubuSelectCnt; for example 10 - 7 - 2 shows 1.
	/// </summary>
	public void UpdateNokoriNyubu()
	{
		if(textNokoriNyubu != null){
			UnityEngine.UI.Text textDraw = textNokoriNyubu.GetComponent<UnityEngine.UI.Text>();

			if(textDraw != null){
				// The result can go negative if the counts exceed the maximum; nothing here clamps
				// it.
				textDraw.text = "あと "+(cGlobalData.nyubuCntMax-cGlobalData.nyubuCnt-nyubuSelectCnt)+" 人入部できます。";
			}
		}
	}

	public void UpdateNokoriNyubuManager()
	{
		if(textNokoriNyubu != null){
			UnityEngine.UI.Text textDraw = textNokoriNyubu.GetComponent<UnityEngine.UI.Text>();

			if(textDraw != null){
				// Managers always count against a limit of one.
				textDraw.text = "あと "+(1-nyubuManagerSelectCnt)+" 人入部できます。";
			}
		}
	}

	public void OnTuikaNyubuKetteiButton()
	{
		// The confirmation popup opens only with at least one player picked.
		if(nyubuSelectCnt <= 0){
			return;
		}

		OnOpenTuikaPopup();
	}

	/// <summary>
	/// Builds a read-only plate list of the picks, starts the grow animation, and sets the join
	/// OK/cancel handlers.
	/// </summary>
	public void OnOpenTuikaPopup()
	{
		if(subMode == SUBMODE_NARABIKAE_POPUP_OPEN){
			return;
		}

		// A repeat call while the popup is already opening does nothing.
		if(subMode != SUBMODE_NYUBU_POPUP_OPEN)
		{
			oldsubMode = subMode;
			subMode = SUBMODE_NYUBU_POPUP_OPEN;
			// Scale starts at 0 so Update can grow it in 0.25 steps.
			popupScale = 0;

			// 選手プレートを作成する
			if(nyubuPopupParent != null){
				while(nyubuPopupParent.transform.childCount != 0){
					DestroyImmediate(nyubuPopupParent.transform.GetChild(0).gameObject);
				}

				// 入部選択した選手リストでプレートを作成
				for (int i=0; i<cGlobalData.nyubuCharDataTbl.Count; i++){
					// Plates are rebuilt from cGlobalData.nyubuCharDataTbl, the table
					// OnNyubuSelect maintains.
					GameObject plate = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;
					cPelvetorBuinPlate plateCnt = plate.GetComponent<cPelvetorBuinPlate>();
					if(plateCnt != null){

                        plateCnt.Init();

                        if (pFChanger != null){
							pFChanger.SetPelvetorBuinPlate(plateCnt, cGlobalData.nyubuCharDataTbl[i]);
						}
						plateCnt.SetName(cGlobalData.nyubuCharDataTbl[i].familyname);	
						plateCnt.SetPlateType(cPelvetorBuinPlate.ePlateType.PLAYER);

						plateCnt.SetCharId(cGlobalData.nyubuCharDataTbl[i].id);
						plateCnt.SetCharData(cGlobalData.nyubuCharDataTbl[i]);

						// 現在レベル/レアリティを出力
						plateCnt.SetGenkaiToppa(cGlobalData.nyubuCharDataTbl[i].lvunit);
								
						// No callbacks, so these plates only display.
						plateCnt.SetCallBack(null);
						plateCnt.SetCallBackShousai(null);

						plateCnt.SetBuinController(this);
					}

					plate.transform.parent = nyubuPopupParent.transform;
					plate.transform.localScale = Vector3.one;
				}
			}

			// ポップアップ表示
			if(nyubuPopupShadow != null){
				nyubuPopupShadow.SetActive(true);
			}
			if(nyubuPopup != null){
				nyubuPopup.SetActive(true);

				// The handlers are set only when the popup object exists, so OK and cancel stay
				// unbound without it.
				popupCbCancel = new BuinControllerCallback(OnTuikaNyubuCancel);
				popupCbOk = new BuinControllerCallback(OnTuikaNyubuOk);

				Vector3 scale = nyubuPopup.transform.localScale;
				scale.x = popupScale;
				scale.y = popupScale;
				scale.z = 1;
				nyubuPopup.transform.localScale = scale;
			}

			//ポップアップ一覧初期化
			InitScrollPopup();

			// This SE plays on every actual open.
			cSystem.AudioMgr.Play("Sound/Prefab/SE_043", cAudioManager.eSoundType.SE);		// SE再生
		}
	}

	/// <summary>
	/// Turns whichever popup is shown into its closing state at full scale for Update to shrink,
	/// then runs the stored cancel handler.
	/// </summary>
	public void OnPopupCancel()
	{
		if(subMode == SUBMODE_NYUBU_POPUP){
			subMode = SUBMODE_NYUBU_POPUP_CLOSE;
			popupScale = 1;
		}
		if(subMode == SUBMODE_PROWAKU_TUIKA){
			subMode = SUBMODE_PROWAKU_TUIKA_CLOSE;
			popupScale = 1;
		}
		if(subMode == SUBMODE_PRODELETE_POPUP){
			subMode = SUBMODE_PRODELETE_POPUP_CLOSE;
			popupScale = 1;
		}
	
		// Runs even when no popup was shown, using the handler from the last popup opened.
		if(popupCbCancel != null){
			popupCbCancel();
		}
	}

	/// <summary>
	/// Only runs the stored handler; it does not close the popup.
	/// </summary>
	public void OnPopupOk()
	{
		if(popupCbOk != null){
			popupCbOk();
		}
	}

	// 追加入部ポップアップでキャンセルした時に呼ばれるデリゲートメソッド
	public void OnTuikaNyubuCancel()
	{
	}
	
	// 追加入部ポップアップでOKした時に呼ばれるデリゲートメソッド
	public void OnTuikaNyubuOk()
	{
		// The join request is sent only outside normal mode.
		if(subMode != SUBMODE_NOMAL) {
			OnJoiningConnectStart();
		}
	}

	/// <summary>
	/// Opens the sort popup only when its object exists and saves the current mode for Update to
	/// restore.
	/// </summary>
	public void OnOpenNarabikaePopup()
	{
		if(sortObj != null){
			sortObj.SetActive(true);

			// Saving the mode before switching lets the sort-end branch in Update decide which
			// list to rebuild.
			oldsubMode = subMode;
			subMode = SUBMODE_NARABIKAE_POPUP_OPEN;

			if(narabikaeCtrl != null){
				// The sort control is told which tab is active; any other tabFlg value opens it
				// without that call.
				if(tabFlg == TAB_SENSHU){
					narabikaeCtrl.OpenNarabikaePopup((int)cPelvetorNarabikae.eTabType.TAB_SENSHU);
				}
				else if(tabFlg == TAB_MANAGER){
					narabikaeCtrl.OpenNarabikaePopup((int)cPelvetorNarabikae.eTabType.TAB_MANAGER);
				}
			}
		}
	}

	public void SetTourokuNinzuText()
	{
		if(tourokuNinzuText != null){
			// Shows used and maximum pro slots, for example "42/60".
			tourokuNinzuText.text = ""+cGlobalData.proCharData.GetDataMax()+"/"+cGlobalData.cardpro_max;
		}
	}

	/// <summary>
	/// Shows the number of players currently picked for deletion.
	/// </summary>
	public void SetSentakuNinzuText()
	{
		if(sentakuNinzuText != null){
			sentakuNinzuText.text = ""+proSelectCnt;
		}
	}

	/// <summary>
	/// Chooses one of three popups: not enough diamonds, already at the cap, or confirm expansion.
	/// </summary>
	public void OnWakuTuikaPush()
	{
		string buin_name = "プロ選手";

		// With zero or fewer diamonds, OK leads to the shop instead of expanding.
		if(cSystem.PrefMgr.UserData.Daiya <= 0){
			if(prowakuPopup != null){
				prowakuPopup.SetPopupText2("ダイヤが足りません。");
				prowakuPopup.SetPopupText3("所持ダイヤ： <color=#e60000>"+cSystem.PrefMgr.UserData.Daiya+"</color> 個");
				prowakuPopup.SetPopupText4("<color=#e60000>ショップでダイヤを購入しますか？</color>");
				prowakuPopup.OnPopupOpenOKCancel("所持"+buin_name+"枠拡張", OnWakutuikaCancel, OK_PressGotoShop);
			}
		}
		else{
			if(prowakuPopup != null){
				int now_num = 0;
				now_num = cGlobalData.cardpro_max;
				// At 90 or more slots expansion is refused through the success popup with only an
				// OK button.
				if(now_num >= 90){
					prowakuSucPopup.SetPopupText2("");
					prowakuSucPopup.SetPopupText3("所持"+buin_name+"枠はこれ以上拡張できません");
					prowakuSucPopup.SetPopupText4("");
                    prowakuSucPopup.OnPopupOpenOK("所持" + buin_name + "枠拡張", OnWakutuikaCancel);
                }
				else{
					// The expansion adds 3 slots, so 60 slots shows 60 → 63.
					prowakuPopup.SetPopupText2("ダイヤ1個で所持"+buin_name+"枠を<color=#ff0000>3</color>拡張できます");
					prowakuPopup.SetPopupText3("所持"+buin_name+"枠："+now_num+" → <color=#ff0000>"+(now_num+3)+"</color>");
					prowakuPopup.SetPopupText4("所持ダイヤ："+cSystem.PrefMgr.UserData.Daiya+" 個");
					prowakuPopup.OnPopupOpenOKCancel("所持"+buin_name+"枠拡張", OnWakutuikaCancel, OnWakutuikaOk);
				}
			}
		}
	}

	/// <summary>
	/// Hides the list and sends GOTO to the lobby scene FSM.
	/// </summary>
	public void OK_PressGotoShop()
	{
		if(itiranBaseObj != null){
			itiranBaseObj.SetActive(false);
		}
		SetFSMSubMode(SUBMODE_NOMAL);
		
		if(pSceneLobby != null){
			pSceneLobby.GetComponent<cSceneLobby>().TransitionFSM("GOTO");
		}
	}

	public void OnProDeletePush()
	{
		// Delete mode can only be entered from the pro list.
		if(subMode == SUBMODE_PROITIRAN_ONLY){
			oldsubMode = subMode;
			subMode = SUBMODE_PRODELETE_ONLY;

			Init_ProDelete();
		}
	}

	public void OnButtonProDeleteCancel()
	{
		// Sends HEADER_BACK once; further presses do nothing until backFlg is reset.
		if(backFlg == 0){
			backFlg = 1;
			mainPlaymakerFSM.SendEvent("HEADER_BACK");
		}
	}

	public void OnButtonProDeleteOpenPopup()
	{
		// Needs at least one pick, and is ignored while sorting.
		if(proSelectCnt <= 0){
			return;
		}

		if(subMode == SUBMODE_NARABIKAE_POPUP_OPEN){
			return;
		}

		// A repeat call while the popup is opening does nothing.
		if(subMode != SUBMODE_PRODELETE_POPUP_OPEN)	// ポップアップオープンならば
		{
			oldsubMode = subMode;
			subMode = SUBMODE_PRODELETE_POPUP_OPEN;
			popupScale = 0;

			// 選手プレートを作成する
			if(nyubuPopupParent != null){
				while(nyubuPopupParent.transform.childCount != 0){
					DestroyImmediate(nyubuPopupParent.transform.GetChild(0).gameObject);
				}

				// 退部選択した選手リストでプレートを作成
				for (int i=0; i<proDeleteList.Count; i++){
					// The confirmation plates are built from proDeleteList in selection order.
					GameObject plate = Instantiate(Resources.Load("Prefab/UI/BuinPlate")) as GameObject;
					cPelvetorBuinPlate plateCnt = plate.GetComponent<cPelvetorBuinPlate>();
					if(plateCnt != null){

                        plateCnt.Init();

                        if (pFChanger != null){
							pFChanger.SetPelvetorBuinPlate(plateCnt, proDeleteList[i]);
						}
						plateCnt.SetName(proDeleteList[i].familyname);	
						plateCnt.SetPlateType(cPelvetorBuinPlate.ePlateType.PLAYER);

						plateCnt.SetCharId(proDeleteList[i].id);
						plateCnt.SetCharData(proDeleteList[i]);

						// 現在レベル/レアリティを出力
						plateCnt.SetGenkaiToppa(proDeleteList[i].lvunit);
								
						plateCnt.SetCallBack(null);
						plateCnt.SetCallBackShousai(null);

						plateCnt.SetBuinController(this);
					}

					plate.transform.parent = nyubuPopupParent.transform;
					plate.transform.localScale = Vector3.one;
				}
			}

			// ポップアップ表示
			if(nyubuPopupShadow != null){
				nyubuPopupShadow.SetActive(true);
			}
			if(nyubuPopup != null){
				nyubuPopup.SetActive(true);

				// OK starts the retire request; cancel does nothing beyond closing.
				popupCbCancel = new BuinControllerCallback(OnProDeletePopupCancel);
				popupCbOk = new BuinControllerCallback(OnProDeletePopupOk);

				Vector3 scale = nyubuPopup.transform.localScale;
				scale.x = popupScale;
				scale.y = popupScale;
				scale.z = 1;
				nyubuPopup.transform.localScale = scale;
			}

			//ポップアップ一覧初期化
			InitScrollPopup();

			cSystem.AudioMgr.Play("Sound/Prefab/SE_043", cAudioManager.eSoundType.SE);		// SE再生
		}
	}

	// 枠拡張ポップアップでキャンセルした時に呼ばれるデリゲートメソッド
	public void OnWakutuikaCancel()
	{
	}
	
	// 枠拡張ポップアップでOKした時に呼ばれるデリゲートメソッド
	public void OnWakutuikaOk()
	{
		// Shows the connecting overlay that blocks touch before the request; CapacityResult hides
		// it.
		if(cSystem.SceneCtrl.Scene != null){
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}
		// Only pro-player slots are expanded from this screen.
		CapacityExtendConnectStart(eCapacity.PRO_BUIN);
	}

	// 退部ポップアップでキャンセルした時に呼ばれるデリゲートメソッド
	public void OnProDeletePopupCancel()
	{
	}
	
	// 退部ポップアップでOKした時に呼ばれるデリゲートメソッド
	public void OnProDeletePopupOk()
	{
		// Goes straight to the retire request.
		OnDormitoryRetireConnectStart();
	}

	// 選手編集ボタンが押されたとき
	public void OnLooksEdit_Touch()
	{
		// Chara_LooksEditに切り替える
		if(SenshuRyouFlg == true && pPelvetorPlayMakerFSM != null){
			// 選択中の選手を確認
			if(cGlobalData.editSelectCharactor != null){
				Debug.Log(cGlobalData.editSelectCharactor.familyname);
			}
			// Only acts in SenshuRyouFlg mode with the pelvetor FSM available; the log only echoes
			// the selected name.
			pPelvetorPlayMakerFSM.SendEvent("SWITCH_1");
		}
	}

    // 選手モーション編集ボタンが押されたとき
    public void OnMotionEdit_Touch()
    {
        if (SenshuRyouFlg == true && pPelvetorPlayMakerFSM != null)
        {
            // The edit mode value is set before SWITCH_2 so the next state can read it.
            cGlobalData.motionEditMode = 2;

            // 選択中の選手を確認
            if (cGlobalData.editSelectCharactor != null)
            {
                Debug.Log(cGlobalData.editSelectCharactor.familyname);
            }
            pPelvetorPlayMakerFSM.SendEvent("SWITCH_2");
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    //////////////									通信関連										////////////
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    #region Connection
    public enum eCapacity {
        /// <summary>
        /// Each value maps one-to-one to a server capacity code in CapacityExtendConnectStart.
        /// </summary>
        KOUSHIEN_BUIN,      // 寮生選手
        CARD_BUIN,          // 保持カード選手
        PRO_BUIN,           // プロ選手
        CARD_MANAGER,       // 保持カード監督
    }
	/// <summary>
	/// Sends a capacity-extend request for the chosen kind. The result comes back through Notify as
	/// CapacityExtend.
	/// </summary>
	public void CapacityExtendConnectStart(eCapacity set_capa){
		switch(set_capa){
            case eCapacity.KOUSHIEN_BUIN:
                cSystem.ServerMgr.Connect_CapacityExtend(this,cServerConnectManager.eCapacityExtendCode.Player);
                break;
            case eCapacity.CARD_BUIN:
                cSystem.ServerMgr.Connect_CapacityExtend(this, cServerConnectManager.eCapacityExtendCode.Member);
                break;
            case eCapacity.PRO_BUIN:
                cSystem.ServerMgr.Connect_CapacityExtend(this, cServerConnectManager.eCapacityExtendCode.ProPlayer);
                break;
            case eCapacity.CARD_MANAGER:
                cSystem.ServerMgr.Connect_CapacityExtend(this, cServerConnectManager.eCapacityExtendCode.Manager);
                break;
		}
	}

	/// <summary>
	/// 寮生選手選出から入部選択ポップアップを押したときに呼び出す
	/// </summary>
	public void OnJoiningConnectStart(){
		// Blocks touch with the connecting overlay until OrderEntryConnectSuccess or the no-team
		// branch hides it.
		if(cSystem.SceneCtrl.Scene != null){
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		}
		int cnt = cGlobalData.nyubuCharDataTbl.Count;
		int[] join_list = null;
		// With no picks the id array stays null.
		if(cnt > 0){
			join_list = new int[cnt];
			for(int i = 0;i < cnt; i++){
				join_list[i] = cGlobalData.nyubuCharDataTbl[i].id;
			}
		}

		// The reply arrives through Notify as JoiningEntry and continues in JoiningConnectSuccess.
		cSystem.ServerMgr.Connect_JoiningEntry(this,join_list,0,0);
	}
	/// <summary>
	/// 入部成功後は並び替え情報を更新する
	/// </summary>
	public void JoiningConnectSuccess(){
        // Requests the full unit list; its reply continues in UnitListConnectSuccess.
        cSystem.ServerMgr.Connect_UnitList(this, cServerConnectManager.eGetPlayerManager.All, cServerConnectManager.eGetPlayerManagerGrade.All, false, true, cServerConnectManager.eGetPlayerManagerGrade.All);
		// The new joins are added to the used count here, while the maximum is overwritten from
		// the server later.
		cGlobalData.nyubuCnt += nyubuSelectCnt;
	}

	/// <summary>
	/// 並び替え情報の更新に成功したらデータを更新し、並び替えを行う
	/// </summary>
	/// <param name="unitListData"></param>
	public void UnitListConnectSuccess(cServerConnectManager.cReceiveUnitList unitListData){
        // Global player and manager data is rebuilt from the reply before the team is searched
        // below.
        cGlobalData.CreateSenshuManagerData(unitListData);
		cGlobalData.nyubuCntMax = unitListData.results.join_num;

		//チーム編成
        bool team_ok = false;

		for(int i = 0; i < cGlobalData.nyubuCharDataTbl.Count; i++){
			// Each newly joined entry is matched to a team member by sotaiid, and the team
			// member's id is what goes into the order.
			cCharactorData.Parameta para = cGlobalData.teamdata[0].teammember.Find(x=>x.sotaiid == cGlobalData.nyubuCharDataTbl[i].sotaiid);
			if(para != null){
				for(int j = 0; j < cGlobalData.teamdata[0].order.Length; j++){
					// Fills the first empty order slot and sets battingorder to that slot's index;
					// for example, a free slot 10 gets battingorder 10.
					if(cGlobalData.teamdata[0].order[j].charactorid == 0){
						cGlobalData.teamdata[0].order[j].battingorder = j;
						cGlobalData.teamdata[0].order[j].charactorid = para.id;
						cGlobalData.teamdata[0].order[j].mainposition = para.mainposition;
						team_ok = true;
						break;
					}
				}
			}
		}

		//入部したらオーダーに入れるようにした
		if(team_ok){
			// When anyone was placed, every filled slot is resent as the complete order.
			List<cServerConnectManager.cSendOrderEntry.cOrderInfo>  info_list = new List<cServerConnectManager.cSendOrderEntry.cOrderInfo>();//送信用 Order情報作成

			for(int i = 0; i < cGlobalData.teamdata[0].order.Length; i++){
				if(cGlobalData.teamdata[0].order[i].charactorid != 0){	//空き枠は送らない
					int ido_id	= cGlobalData.teamdata[0].order[i].charactorid;
					int set_pos = cGlobalData.teamdata[0].order[i].battingorder;
					int s_type = cGlobalData.teamdata[0].order[i].mainposition;
					int type = 0;
					// For slots 0 to 8 the type is the main position; for later slots it is
					// battingorder plus one, so slot 10 sends 11.
					if(set_pos <= 8){
						type = s_type;
					}else{
						type = set_pos+1;
					}
					info_list.Add(new cServerConnectManager.cSendOrderEntry.cOrderInfo(ido_id,set_pos,(cCharactorData.ePOSITION)s_type,type));
				}
			}
			cSystem.ServerMgr.Connect_OrderEntry(this, 1,info_list.ToArray());
		}
        else {
            // With no placement there is no follow-up request, so the overlay is hidden here.
            if(cSystem.SceneCtrl.Scene != null){
                cSystem.SceneCtrl.Scene.InvisibleConnect();
            }
        }
		// The pick table is cleared and the team list rebuilt whether or not an order was sent.
		cGlobalData.nyubuCharDataTbl.Clear();
        Init();
    }

	/// <summary>
	/// オーダー情報の送信に成功したら終了
	/// </summary>
	public void OrderEntryConnectSuccess(){
		// Ends the join chain by hiding the connecting overlay.
		if(cSystem.SceneCtrl.Scene != null){
			cSystem.SceneCtrl.Scene.InvisibleConnect();
		}
	}

	/// <summary>
	/// 寮生プロ選手退部接続
	/// </summary>
	public void OnDormitoryRetireConnectStart(){
        // Unlike the other starters, this calls the scene without a null check.
        cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
		
		List<int> id_list = new List<int>();
		// In pro list mode an empty id array is sent.
		if(subMode != SUBMODE_PROITIRAN_ONLY){
			if(proDeleteList != null)
			{
				for(int i = 0; i < proDeleteList.Count; i++){
					id_list.Add(proDeleteList[i].id);
				}
			}
		}
		// プロリスト退部処理再にソートリストが入らないようフラグ無しで退寮
		cSystem.ServerMgr.Connect_DormitoryRetire(this, null, null , id_list.ToArray());
	}
    /// <summary>
    /// On success, removes the deleted entries from proCharData, clears the picks, refreshes team
    /// data and rebuilds the pro list.
    /// </summary>
    private void DormitoryRetireConnectSuccess(){
		cSystem.SceneCtrl.Scene.InvisibleConnect();
		// Skipped entirely in pro list mode apart from hiding the overlay.
		if (subMode != SUBMODE_PROITIRAN_ONLY){
			if(proDeleteList != null){
				for(int i = 0; i < proDeleteList.Count; i++){
					cGlobalData.proCharData.DeleteParamPro(proDeleteList[i].id);
				}
				proDeleteList.Clear();
				// Runs only when a delete list exists, right after the local removals.
				cGlobalData.SetBIGTeamData(false);
			}
			Init_Pro();
		}
	}

	/// <summary>
	/// 枠拡張
	/// </summary>
	/// <param name="flg"></param>
	private void CapacityResult(bool flg){
		// Always hides the overlay; on failure nothing else is shown.
		if(cSystem.SceneCtrl.Scene != null){
			cSystem.SceneCtrl.Scene.InvisibleConnect();
		}
		if(flg == true && prowakuSucPopup != null)
		{
			int now_num = 0;
            string type = "プロ選手";
			type = "プロ選手";
			now_num = cGlobalData.cardpro_max;

			// Local state is updated to match the server: 3 more slots and 1 fewer diamond, so 60
			// becomes 63.
			cGlobalData.cardpro_max = now_num+3;
			cSystem.PrefMgr.UserData.AddDaiya(-1);

			prowakuSucPopup.SetPopupText2("所持"+type+"を拡張しました");
			prowakuSucPopup.SetPopupText3("枠："+now_num+" → <color=#ff0000>"+(now_num+3)+"</color>");
			prowakuSucPopup.OnPopupOpenOK("所持"+type+"枠拡張", OnWakutuikaCancel);
			
			// The pro data's own maximum is raised by the same 3 before the list is rebuilt.
			cGlobalData.proCharData.AddTourokuMax(3);
		
			Init_Pro();
		}
	}

    /// <summary>
    /// Dispatches each ConnectFinished entry to its handler. Argument[0] is the connection type and
    /// Argument[1] the reply.
    /// </summary>
    public override bool Notify(cMonoBehaviourEx subject)
    {
        //送信用Errorチェック
        if (subject){
            // Entries with other commands are ignored.
            if(subject.SubjectData != null){
                for(int i = 0; i < subject.SubjectData.Count(); i++){
                    telvarenDefine.eSendType type = subject.SubjectData[i].Command;
                    switch (type){
                        case telvarenDefine.eSendType.ConnectFinished:
                            {
                                // The argument is unboxed to int and cast to the enum, so it must
                                // hold a boxed int.
                                cServerConnectManager.eConnectType con_type = (cServerConnectManager.eConnectType)(int)subject.SubjectData[i].Argument[0];
                                switch (con_type){
                                    case cServerConnectManager.eConnectType.OrderEntry:         //入部成功後のオーダー編成終了
                                        OrderEntryConnectSuccess();
                                        break;

                                    case cServerConnectManager.eConnectType.JoiningEntry:       //寮生追加入部接続
                                        JoiningConnectSuccess();
                                        break;

                                    case cServerConnectManager.eConnectType.CapacityExtend:     //枠拡張
                                        {
                                            // A missing reply or one with an error counts as
                                            // failure.
                                            cServerConnectManager.cReceiveItem capacity = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveItem;
                                            if(capacity == null){
                                                CapacityResult(false);
                                            }else if(capacity.error == null) {
                                                CapacityResult(true);
                                            } else {
                                                CapacityResult(false);
                                            }
                                            break;
                                        }

                                    case cServerConnectManager.eConnectType.DormitoryRetire:    //寮生プロ選手退部
                                        DormitoryRetireConnectSuccess();
                                        break;
                                    case cServerConnectManager.eConnectType.UnitList:	        //寮生リスト取得(GetPlayerList)
                                        // A reply that is not a cReceiveUnitList reaches the
                                        // handler as null.
                                        UnitListConnectSuccess(subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveUnitList);
                                        break;
                                }
                            }
                            break;
                    }

                }

            }
        }
        // The success handlers above run before this check; a false result stops base processing.
        if (!telvarenUtility.CheckNotifyConnectError(subject, null))
        {
            return false;
        }
        return base.Notify(subject);
    }
    #endregion
}
