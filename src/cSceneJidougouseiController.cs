/*
 * Plays the automatic-synthesis result sequence, one entry at a time, for players (kind 0) and
 * managers (kind 1) from the last gacha run or present receipt. Init collects the result arrays
 * and builds an ordered list of entries, players first and then managers. OnAnimeStart shows the
 * model, status texts and plus-value digits for one entry. Update counts frames and calls
 * OnAnimeResult, which fires a PlayMaker event. OnAnimeEndCheck then either loops to the next
 * entry or leaves through an event chosen by backMode. An entry that also yields money gets a
 * second pass in money mode before the sequence moves on.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Library.Common;

/// <summary>
/// 自動合成クラス
/// </summary>
public class cSceneJidougouseiController : cScene {
	/// <summary>
	/// Values for backMode. They choose where manager textures come from in OnAnimeStart and which
	/// exit event OnAnimeEndCheck fires.
	/// </summary>
	private readonly int BACKMODE_GACHA = 0;
	private readonly int BACKMODE_PRESENT = 1;

	/// <summary>
	/// Values for subMode. Update counts frames only in ANIMEPLAY, and slides the effect object
	/// only in ANIMERESULT or ANIMEEND.
	/// </summary>
	private readonly int SUBMODE_ANIMEWAIT = 0;
	private readonly int SUBMODE_ANIMEPLAY = 1;
	private readonly int SUBMODE_ANIMERESULT = 2;
	private readonly int SUBMODE_ANIMEEND = 3;

	[Header("自動合成のアニメーションオブジェクト")]
	[SerializeField] private GameObject m_JidougouseiAnimeObj = null;
	[SerializeField, Header("マネージャーのアニメーションオブジェクト")] private GameObject m_ManagerAnimeObj = null;
	[Header("プレイヤーのアニメーションオブジェクト")]
	[SerializeField] private GameObject m_PlayerAnimeObj = null;
	[SerializeField, Header("選手の自動合成結果プレートオブジェクト")] private GameObject senshuResultPlateObj = null;
	[SerializeField, Header("マネージャーの自動合成結果プレートオブジェクト")] private GameObject managerResultPlateObj = null;

	[Header("自動合成のプラス値表示アニメーションオブジェクト")]
	[SerializeField]
	private GameObject m_NumberAnimeObj = null;
	/// <summary>
	/// Lazy getter: if no object was assigned in the inspector, it reads the named GameObject
	/// variable from the lobby FSM and caches it in the field. The next three getters work the same
	/// way with their own variable names.
	/// </summary>
	private GameObject pNumberAnimeObj {
		get {
			if (m_NumberAnimeObj == null && pLobbyFSM != null) {
				FsmGameObject fsm = pLobbyFSM.FsmVariables.GetFsmGameObject("kc_atcomp_b01");
				if (fsm != null) m_NumberAnimeObj = fsm.Value;
			}
			return m_NumberAnimeObj;
		}
	}

	/// <summary>
	/// Digit textures indexed by digit value. OnAnimeStart sets the left and right plate materials
	/// to entries of this array, so it needs one texture per digit it may show.
	/// </summary>
	[Header("自動合成のプラス値表示用テクスチャ")]
	[SerializeField]
	private Texture[] numberMaterialList = null;

	/// <summary>
	/// Animator controllers swapped onto the loaded player model: P for a player whose main
	/// position is Pitcher, B for every other position.
	/// </summary>
	[SerializeField] private RuntimeAnimatorController animeCtrlP = null;
	[SerializeField] private RuntimeAnimatorController animeCtrlB = null;

	/// <summary>
	/// Per-renderer material instances of the left and right digit planes, captured in
	/// OnObjectInit. They stay null if those child paths are not found.
	/// </summary>
	private Material numberMaterialL = null;
	private Material numberMaterialR = null;

	/// <summary>
	/// GameObjects of the digit planes. Only the right one is toggled, to hide the tens-less case.
	/// </summary>
	private GameObject numberObjL = null;
	private GameObject numberObjR = null;

	[SerializeField]
	private UnityEngine.UI.Text nameText = null;

	[SerializeField]
	private UnityEngine.UI.Text itemText = null;

	/// <summary>
	/// Material of the manager display plane. Its main texture is replaced per entry when backMode
	/// is gacha.
	/// </summary>
	private Material maneMaterial = null;

	private PlayMakerFSM m_LobbyFSM = null;
	/// <summary>
	/// PlayMakerFSM on the current scene controller, looked up once and cached. Every FSM-backed
	/// getter below depends on it, so they all return null while no scene exists.
	/// </summary>
	private PlayMakerFSM pLobbyFSM {
		get {
			if (m_LobbyFSM == null && cSystem.SceneCtrl.Scene != null) {
				m_LobbyFSM = cSystem.SceneCtrl.Scene.GetComponent<PlayMakerFSM> ();
			}
			return m_LobbyFSM;
		}
	}

	private GameObject pJidougouseiAnimeObj {
		get {
			if (m_JidougouseiAnimeObj == null && pLobbyFSM != null) {
				FsmGameObject fsm = pLobbyFSM.FsmVariables.GetFsmGameObject ("kc_atcomp_eb");
				if (fsm != null) m_JidougouseiAnimeObj = fsm.Value;
			}
			return m_JidougouseiAnimeObj;
		}
	}

	private GameObject pManagerAnimeObj {
		get {
			if (m_ManagerAnimeObj == null && pLobbyFSM != null) {
				FsmGameObject fsm = pLobbyFSM.FsmVariables.GetFsmGameObject ("kc_atcomp_m01");
				if (fsm != null) m_ManagerAnimeObj = fsm.Value;
			}
			return m_ManagerAnimeObj;
		}
	}

	private GameObject pPlayerAnimeObj {
		get {
			if (m_PlayerAnimeObj == null && pLobbyFSM != null) {
				FsmGameObject fsm = pLobbyFSM.FsmVariables.GetFsmGameObject ("kc_atcomp_c01");
				if (fsm != null) m_PlayerAnimeObj = fsm.Value;
			}
			return m_PlayerAnimeObj;
		}
	}

	//プレイ中シーケンス
	private int backMode = 0;
	/// <summary>
	/// Current phase of the sequence; see the SUBMODE constants.
	/// </summary>
	private int subMode = 0;
	/// <summary>
	/// Position in jidougouseiDataList of the next entry to show. OnAnimeStart advances it by one
	/// after each successful display.
	/// </summary>
	private int playIndex = 0;
	/// <summary>
	/// Total number of entries, players plus managers, counted in Init.
	/// </summary>
	private int playIndexMax = 0;
	/// <summary>
	/// Index of an entry waiting for its money pass, or -1 if none. The next OnAnimeStart replays
	/// that entry with money text instead of the digit animation.
	/// </summary>
	private int playIndexMoney = 0;

	/// <summary>
	/// Frame counter that Update uses for both the play wait and the slide-out.
	/// </summary>
	private int animeCnt = 0;
	private int jidougouseiId = 0;
	/// <summary>
	/// The id, unit level and money below describe the entry currently shown. The level picks the
	/// digit textures, and the id is matched against jidou_moneys ids.
	/// </summary>
	private int jidougouseiKind = 0;		//0:選手 1:マネージャー
	private int jidougouseiBody = 0;
	private int jidougouseiUnitLv = 0;
	private int jidougouseiMoney = 0;
	/// <summary>
	/// True while the shown entry is in money mode. That mode shows the money text, skips the digit
	/// animation, and makes OnAnimeResult fire SWITCH_1 instead of GOTO.
	/// </summary>
	private bool jidougouseiMoneyFlg = false;

	/// <summary>
	/// Ordered list of entries. Each item points by kind and index into jidou_ballplayers or
	/// jidou_managers.
	/// </summary>
	private List<JidougouseiData> jidougouseiDataList = null;

	// 自動合成情報を格納
	private cServerConnectManager.cJidouPlayerInfo[] jidou_ballplayers = null;
	/// <summary>
	/// Result arrays for this run. Present results replace gacha results array by array whenever
	/// the present array is non-null.
	/// </summary>
	private cServerConnectManager.cJidouManagerInfo[] jidou_managers = null;
	private cServerConnectManager.cMoneyInfo[] jidou_moneys = null;

	//ステータス上昇テキスト処理
	[SerializeField, Header("選手の自動合成ステータス上昇テキストデータ")] private UnityEngine.UI.Text textSenshuUnit = null;
	[SerializeField] private UnityEngine.UI.Text textSenshuName = null;
	[SerializeField] private UnityEngine.UI.Text[] textSenshuPoint = null;
	[SerializeField] private UnityEngine.UI.Text[] textSenshuAddPoint = null;
	[SerializeField] private UnityEngine.UI.Text[] textSenshuSkill = null;

	[SerializeField, Header("マネージャーの自動合成ステータス上昇テキストデータ")] private UnityEngine.UI.Text textManeUnit = null;
	[SerializeField] private UnityEngine.UI.Text textManeName = null;
	[SerializeField] private UnityEngine.UI.Text[] textManePoint = null;
	[SerializeField] private UnityEngine.UI.Text[] textManeAddPoint = null;
	[SerializeField] private UnityEngine.UI.Text[] textManeFinisher = null;

	/// <summary>
	/// 初期化処理
	/// </summary>
	protected override void Awake () {
		// Writes the scene controller's GameObject into this object's FSM variable "Scene", so FSM
		// actions can address the scene. It is skipped silently if any of the three lookups is
		// missing.
		base.Awake ();

		if (cSystem.SceneCtrl.Scene != null) {
			PlayMakerFSM fsm = this.GetComponent<PlayMakerFSM> ();
			if (fsm != null) {
				FsmGameObject f_game_obj = fsm.FsmVariables.GetFsmGameObject ("Scene");
				if (f_game_obj != null) {
					f_game_obj.Value = cSystem.SceneCtrl.Scene.gameObject;
				}
			}
		}
	}

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	protected override void Update () {
		base.Update ();

		// In ANIMEPLAY the counter climbs from 0 while it is at most 75. On the 77th frame it
		// reads 76 and OnAnimeResult is called, which resets the counter and sets ANIMERESULT.
		if (subMode == SUBMODE_ANIMEPLAY) {
			// 流れ演出中
			if (animeCnt <= 75) {
				animeCnt += 1;
			} else {
				OnAnimeResult ();
			}
		}
		// After OnAnimeResult this block runs in the same frame and moves the effect object to X =
		// 0.5 × count. Over five frames that gives 0.5, 1.0, 1.5, 2.0 and 2.5; the 2.5 clamp holds
		// it there.
		if (subMode == SUBMODE_ANIMERESULT || subMode == SUBMODE_ANIMEEND) {
			// 処理終了演出中
			if (animeCnt < 5) {
				animeCnt += 1;
				if (pJidougouseiAnimeObj != null) {
					float setX = 0.5f * animeCnt;
					if (setX >= 2.5f) setX = 2.5f;
					pJidougouseiAnimeObj.SetLocalPositionX (setX);
				}
			}
		}
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void Init () {
		// Resets all sequence state so the list can be rebuilt. playIndexMoney and the entry
		// fields use -1 as "none", while jidougouseiMoney starts at 0.
		subMode = SUBMODE_ANIMEWAIT;
		playIndex = 0;
		playIndexMax = 0;
		// No money pass is pending at start, so the first OnAnimeStart takes the normal branch.
		playIndexMoney = -1;
		jidougouseiId = -1;
		jidougouseiKind = -1;
		jidougouseiBody = -1;
		jidougouseiUnitLv = -1;
		jidougouseiMoney = 0;
		jidougouseiMoneyFlg = false;

		OnObjectInit ();

		if (jidougouseiDataList == null) {
			jidougouseiDataList = new List<JidougouseiData> ();
		}
		jidougouseiDataList.Clear ();

		//自動合成情報を上書き
		jidou_ballplayers = null;
		// Cleared before reading, so arrays from an earlier run are never reused when the new
		// source lacks them.
		jidou_managers = null;
		jidou_moneys = null;
		// Gacha results are read first. The present check below runs afterwards and overwrites any
		// array it also carries.
		if (cSceneGachaController.gachaExecData != null && cSceneGachaController.gachaExecData.results != null) {
			if (cSceneGachaController.gachaExecData.results.jidou_ballplayers != null) {
				jidou_ballplayers = cSceneGachaController.gachaExecData.results.jidou_ballplayers;
			}
			if (cSceneGachaController.gachaExecData.results.jidou_managers != null) {
				jidou_managers = cSceneGachaController.gachaExecData.results.jidou_managers;
			}
			//ガチャの合成結果で獲得したお金
			if (cSceneGachaController.gachaExecData.results.gacha_moneys != null) {
				jidou_moneys = cSceneGachaController.gachaExecData.results.gacha_moneys;
			}
		}

		//プレゼントで受け取った結果
		if (cScenePresent.m_ReceiveList != null && cScenePresent.m_ReceiveList.results != null &&
			cScenePresent.m_ReceiveList.results.result != null) 
		{
			// Each present array replaces its gacha counterpart only when non-null, so the two
			// sources can mix. For example, players may come from gacha and managers from the
			// present.
			if (cScenePresent.m_ReceiveList.results.result.jidou_ballplayers != null) {
				jidou_ballplayers = cScenePresent.m_ReceiveList.results.result.jidou_ballplayers;
			}
			if (cScenePresent.m_ReceiveList.results.result.jidou_managers != null) {
				jidou_managers = cScenePresent.m_ReceiveList.results.result.jidou_managers;
			}
			//プレゼントの合成結果で獲得したお金
			if (cScenePresent.m_ReceiveList.results.result.jidou_moneys != null) {
				jidou_moneys = cScenePresent.m_ReceiveList.results.result.jidou_moneys;
			}
		}

		// Entries are appended players first, then managers. With 2 players and 1 manager the list
		// is (0,0), (0,1), (1,0) and playIndexMax is 3.
		if (jidou_ballplayers != null) {
			playIndexMax += jidou_ballplayers.Length;
			for (int i = 0; i < jidou_ballplayers.Length; i++) {
				JidougouseiData jidougouseiData = new JidougouseiData ();
				jidougouseiData.kind = 0;
				jidougouseiData.index = i;
				jidougouseiDataList.Add (jidougouseiData);
			}
		}
		if (jidou_managers != null) {
			playIndexMax += jidou_managers.Length;
			for (int i = 0; i < jidou_managers.Length; i++) {
				JidougouseiData jidougouseiData = new JidougouseiData ();
				jidougouseiData.kind = 1;
				jidougouseiData.index = i;
				jidougouseiDataList.Add (jidougouseiData);
			}
		}
	}

	/// <summary>
	/// Hides the effect objects and captures the materials and plane objects that OnAnimeStart
	/// later retextures. It must run before OnAnimeStart, or the digit and manager materials stay
	/// null.
	/// </summary>
	public void OnObjectInit () {
		if (pJidougouseiAnimeObj != null) {
			pJidougouseiAnimeObj.SetActive (false);

			// Left digit plane, found by its path inside the effect object. Nothing is captured if
			// the path is absent.
			Transform nTransform = pJidougouseiAnimeObj.transform.FindChild ("kc_atcomp_b01/kc_atcomp_b01/Point008/Plane004");
			if (nTransform) {
				MeshRenderer nMeshRenderer = nTransform.GetComponent<MeshRenderer> ();
				if (nMeshRenderer != null) {
					// Renderer.material gives this renderer its own material instance, so the
					// texture changes made later affect only this plane.
					numberMaterialL = nMeshRenderer.material;
					if (nMeshRenderer.materials != null) {
						foreach (Material material in nMeshRenderer.materials) {
							if (material && material.shader) {
								// Reassigns each material's shader to the shader found under the
								// same name.
								material.shader = Shader.Find (material.shader.name);
							}
						}
					}
				}
				numberObjL = nTransform.gameObject;
			}
			Transform nTransformR = pJidougouseiAnimeObj.transform.FindChild ("kc_atcomp_b01/kc_atcomp_b01/Point008/Plane006");
			if (nTransformR) {
				MeshRenderer nMeshRendererR = nTransformR.GetComponent<MeshRenderer> ();
				if (nMeshRendererR != null) {
					numberMaterialR = nMeshRendererR.material;
					if (nMeshRendererR.materials != null) {
						foreach (Material material in nMeshRendererR.materials) {
							if (material && material.shader) {
								material.shader = Shader.Find (material.shader.name);
							}
						}
					}
				}
				numberObjR = nTransformR.gameObject;
			}
		}
		// Same capture for the manager display plane. The object is hidden first, like the effect
		// object above.
		if (pManagerAnimeObj != null) {
			pManagerAnimeObj.SetActive (false);
			Transform nTransform = pManagerAnimeObj.transform.FindChild ("kc_atcomp_m01/Point004/manager_1");
			if (nTransform != null) {
				MeshRenderer nMeshRenderer = nTransform.GetComponent<MeshRenderer> ();
				if (nMeshRenderer != null) {
					maneMaterial = nMeshRenderer.material;
					if (nMeshRenderer.materials != null) {
						foreach (Material mat in nMeshRenderer.materials) {
							if (mat && mat.shader) {
								mat.shader = Shader.Find (mat.shader.name);
							}
						}
					}
				}
			}
		}
		// Finishes by hiding every result object, including the number animation and result
		// plates.
		OnObjectUndisp ();
	}

	/// <summary>
	/// Hides every result object that exists. OnAnimeStart calls it first so the previous entry's
	/// model or plate never stays visible.
	/// </summary>
	public void OnObjectUndisp () {
		// 合成結果のオブジェクトを非表示
		if (pJidougouseiAnimeObj != null) {
			pJidougouseiAnimeObj.SetActive (false);
		}
		if (pNumberAnimeObj != null) {
			pNumberAnimeObj.SetActive (false);
		}
		if (pManagerAnimeObj != null) {
			pManagerAnimeObj.SetActive (false);
		}
		if (pPlayerAnimeObj != null) {
			pPlayerAnimeObj.SetActive (false);
		}
		if (senshuResultPlateObj != null) {
			senshuResultPlateObj.SetActive (false);
		}
		if (managerResultPlateObj != null) {
			managerResultPlateObj.SetActive (false);
		}
	}

	/// <summary>
	/// Records which scene opened this one. Changing it alters texture loading for managers and the
	/// exit event.
	/// </summary>
	public void OnSetBackModeGacha () {
		//シーンを戻る用のバックモードをセットする
		backMode = BACKMODE_GACHA;
	}

	public void OnSetBackModePresent () {
		//シーンを戻る用のバックモードをセットする
		backMode = BACKMODE_PRESENT;
	}

	/// <summary>
	/// Shows one entry and advances playIndex. A pending money pass takes priority over the next
	/// entry. If no entry can be resolved it returns before the display, with subMode already
	/// ANIMEPLAY, so Update still calls OnAnimeResult.
	/// </summary>
	public void OnAnimeStart () {
		// 合成結果のオブジェクトを非表示
		OnObjectUndisp ();

		subMode = SUBMODE_ANIMEPLAY;
		animeCnt = 0;
		jidougouseiMoneyFlg = false;

		jidougouseiKind = -1;
		bool bSenshu = false;
		bool bManager = false;

		cCharactorData.Parameta param = null;
		// Money pass: rewinds playIndex to the stored entry and clears the pending marker. The +1
		// at the end then returns playIndex to where it was.
		if (playIndexMoney != -1) {
			playIndex = playIndexMoney;
			playIndexMoney = -1;
			// Here only the id, kind and unit level are reloaded; the status texts from the first
			// pass are left as they were.
			if (jidougouseiDataList != null && jidougouseiDataList.Count > playIndex) {
				if (jidougouseiDataList [playIndex].kind == 0) {
					int index = jidougouseiDataList [playIndex].index;
					jidougouseiId = jidou_ballplayers [index].sotaiid;
					jidougouseiKind = 0;
					jidougouseiUnitLv = jidou_ballplayers [index].lvunit;
					bSenshu = true;

					cCharactorDataJson.Parameta param2 = jidou_ballplayers[index].SetJsonParametaJidou ();
					param = new cCharactorData.Parameta ();
					param = param2.CreateParam ();
				}

				if (jidougouseiDataList [playIndex].kind == 1) {
					int index = jidougouseiDataList [playIndex].index;
					jidougouseiId = jidou_managers [index].sotaiid;
					jidougouseiKind = 1;
					jidougouseiUnitLv = jidou_managers [index].lvunit;
					bManager = true;
				}

				// Uses the money of the last jidou_moneys item whose id equals the entry id, or 0
				// if none matches.
				jidougouseiMoney = 0;
				if (jidou_moneys != null) {
					for (int i = 0; i < jidou_moneys.Length; i++) {
						if (jidou_moneys [i].id == jidougouseiId && jidou_moneys[i].id == jidougouseiId) {
							jidougouseiMoney = jidou_moneys [i].money;
						}
					}
				}
				// Forces money mode for this pass even if the amount found is 0.
				jidougouseiMoneyFlg = true;
			}
		} else {
			// Normal pass. It builds the full parameter set, fills the status-up texts and decides
			// whether a money pass is needed.
			if (jidougouseiDataList != null && jidougouseiDataList.Count > playIndex) {
				if (jidougouseiDataList [playIndex].kind == 0) {
					int index = jidougouseiDataList [playIndex].index;
					if (jidou_ballplayers.Length > index) {
						cCharactorDataJson.Parameta param2 = jidou_ballplayers[index].SetJsonParametaJidou ();
						param = new cCharactorData.Parameta ();
						param = param2.CreateParam ();
						jidougouseiId = param.sotaiid;
						jidougouseiKind = 0;
						jidougouseiUnitLv = param.lvunit;

						//お金取得
						jidougouseiMoney = 0;
						// Any matching money above 0 marks this entry for a second, money-only
						// pass.
						if (jidou_moneys != null) {
							for (int i = 0; i < jidou_moneys.Length; i++) {
								if (jidou_moneys [i].id == jidougouseiId) {
									jidougouseiMoney = jidou_moneys [i].money;
									if (jidougouseiMoney > 0) {
										playIndexMoney = playIndex;
									}
								}
							}
						}

						//ステータス上昇演出用処理
						bool bGeneFlg = false;
						// Looks up the owned copy with the same id. If one exists, the increases
						// are shown relative to it; otherwise, relative to base values.
						for (int i = 0; i < cGlobalData.boxCharDataTbl.Count; i++) {
							if (cGlobalData.boxCharDataTbl [i].sotaiid == jidougouseiId) {
								bGeneFlg = true;
								// Both the owned copy and the new result are at unit level 99.
								// This entry goes straight to money mode in this pass and cancels
								// the queued money pass, so it is shown only once.
								if (cGlobalData.boxCharDataTbl[i].lvunit == jidougouseiUnitLv && jidougouseiUnitLv == 99) {
									jidougouseiMoneyFlg = true;
									playIndexMoney = -1;
								} else {
									textSenshuUnit.text = "+" + param.lvunit;
									textSenshuName.text = "" + param.familyname + " " + param.name + "の能力が覚醒した！";

									cServerConnectManager.cMasterSkillInfo skillInfo = cSystem.DatabaseMgr.GetSkill(param.skill);
									if (skillInfo == null) {
										textSenshuSkill[0].text = " - - - ";
										textSenshuSkill[1].text = "";
									} else {
										textSenshuSkill [0].text = "" + skillInfo.name + " Lv." + param.lvskill;
										// Skill level increase versus the owned copy, for example
										// owned Lv.3 and new Lv.5 shows "(+2)". Equal levels show
										// nothing.
										if (param.lvskill == cGlobalData.boxCharDataTbl[i].lvskill) {
											textSenshuSkill [1].text = "";
										} else {
											textSenshuSkill [1].text = "(+" + (param.lvskill  - cGlobalData.boxCharDataTbl[i].lvskill) + ")";
										}
									}

									// Each stat line shows the new value and its difference from
									// the owned copy. Index order 0 to 5 matches the Fst, Brk,
									// Sta, Tec, Pow, Run getters.
									int sum = 0;
									sum = param.GetNowFstNonInjury () - cGlobalData.boxCharDataTbl [i].GetNowFstNonInjury ();
									textSenshuPoint [0].text = "" + param.GetNowFstNonInjury ();
									textSenshuAddPoint [0].text = "(+" + sum + ")";

									sum = param.GetNowBrkNonInjury () - cGlobalData.boxCharDataTbl [i].GetNowBrkNonInjury ();
									textSenshuPoint [1].text = "" + param.GetNowBrkNonInjury ();
									textSenshuAddPoint [1].text = "(+" + sum + ")";

									sum = param.GetNowStaNonInjury () - cGlobalData.boxCharDataTbl [i].GetNowStaNonInjury ();
									textSenshuPoint [2].text = "" + param.GetNowStaNonInjury ();
									textSenshuAddPoint [2].text = "(+" + sum + ")";

									sum = param.GetNowTecNonInjury () - cGlobalData.boxCharDataTbl [i].GetNowTecNonInjury ();
									textSenshuPoint [3].text = "" + param.GetNowTecNonInjury ();
									textSenshuAddPoint [3].text = "(+" + sum + ")";

									sum = param.GetNowPowNonInjury () - cGlobalData.boxCharDataTbl [i].GetNowPowNonInjury ();
									textSenshuPoint [4].text = "" + param.GetNowPowNonInjury ();
									textSenshuAddPoint [4].text = "(+" + sum + ")";

									sum = param.GetNowRunNonInjury () - cGlobalData.boxCharDataTbl [i].GetNowRunNonInjury ();
									textSenshuPoint [5].text = "" + param.GetNowRunNonInjury ();
									textSenshuAddPoint [5].text = "(+" + sum + ")";
								}
								break;
							}
						}
						// No owned copy: the skill increase is counted from level 1, and the stat
						// increases from the value GetLvStatus returns for each stat index with
						// the arguments shown.
						if (!bGeneFlg) {
							textSenshuUnit.text = "+" + param.lvunit;
							textSenshuName.text = "" + param.familyname + " " + param.name + "の能力が覚醒した！";

							cServerConnectManager.cMasterSkillInfo skillInfo = cSystem.DatabaseMgr.GetSkill(param.skill);
							if (skillInfo == null) {
								textSenshuSkill [0].text = " - - - ";
								textSenshuSkill [1].text = "";
							} else {
								textSenshuSkill [0].text = "" + skillInfo.name + " Lv." + param.lvskill;
								textSenshuSkill [1].text = "(+" + (param.lvskill - 1) + ")";
							}

							int sum = 0;
							sum = param.GetNowFstNonInjury () - param.GetLvStatus(0, -1, false, 0);
							textSenshuPoint [0].text = "" + param.GetNowFstNonInjury ();
							textSenshuAddPoint [0].text = "(+" + sum + ")";

							sum = param.GetNowBrkNonInjury () - param.GetLvStatus(1, -1, false, 0);
							textSenshuPoint [1].text = "" + param.GetNowBrkNonInjury ();
							textSenshuAddPoint [1].text = "(+" + sum + ")";

							sum = param.GetNowStaNonInjury () - param.GetLvStatus(2, -1, false, 0);
							textSenshuPoint [2].text = "" + param.GetNowStaNonInjury ();
							textSenshuAddPoint [2].text = "(+" + sum + ")";
							
							sum = param.GetNowTecNonInjury () - param.GetLvStatus(3, -1, false, 0);
							textSenshuPoint [3].text = "" + param.GetNowTecNonInjury ();
							textSenshuAddPoint [3].text = "(+" + sum + ")";

							sum = param.GetNowPowNonInjury () - param.GetLvStatus(4, -1, false, 0);
							textSenshuPoint [4].text = "" + param.GetNowPowNonInjury ();
							textSenshuAddPoint [4].text = "(+" + sum + ")";

							sum = param.GetNowRunNonInjury () - param.GetLvStatus(5, -1, false, 0);
							textSenshuPoint [5].text = "" + param.GetNowRunNonInjury ();
							textSenshuAddPoint [5].text = "(+" + sum + ")";
						}
					}
				}

				// Manager counterpart of the player branch, with a finisher instead of a skill and
				// five stat lines instead of six.
				if (jidougouseiDataList [playIndex].kind == 1) {
					int index = jidougouseiDataList [playIndex].index;
					if (jidou_managers.Length > index) {
						cManagerCharDataJson.Parameta param2 = jidou_managers[index].SetJsonParametaJidou ();
						cManagerCharData.Parameta maneParam = new cManagerCharData.Parameta ();
						maneParam = param2.CreateParam ();
						jidougouseiId = maneParam.sotaiid;
						jidougouseiKind = 1;
						jidougouseiUnitLv = maneParam.lvunit;					

						//お金取得
						jidougouseiMoney = 0;
						if (jidou_moneys != null) {
							for (int i = 0; i < jidou_moneys.Length; i++) {
								if (jidou_moneys [i].id == jidougouseiId) {
									jidougouseiMoney = jidou_moneys [i].money;
									if (jidougouseiMoney > 0) {
										playIndexMoney = playIndex;
									}
								}
							}
						}

						//ステータス上昇演出用処理
						bool bGeneFlg = false;
						// Same rule as for players: an owned copy at unit level 99 with a new
						// level of 99 sends the entry straight to money mode.
						for (int i = 0; i < cGlobalData.boxManagerDataTbl.Count; i++) {
							if(cGlobalData.boxManagerDataTbl[i].sotaiid == jidougouseiId) {
								bGeneFlg = true;
								if (cGlobalData.boxManagerDataTbl[i].lvunit == jidougouseiUnitLv && jidougouseiUnitLv == 99) {
									jidougouseiMoneyFlg = true;
									playIndexMoney = -1;
								} else {
									textManeUnit.text = "+" + maneParam.lvunit;
									textManeName.text = "" + maneParam.familyname + " " + maneParam.name + "の能力が覚醒した！";
									
									cServerConnectManager.cMasterFinisherInfo skillInfo = cSystem.DatabaseMgr.GetFinisher(maneParam.finisher);
									if (skillInfo == null) {
										textManeFinisher[0].text = " - - - ";
										textManeFinisher[1].text = "";
									} else {
										textManeFinisher [0].text = "" + skillInfo.name + " Lv." + maneParam.lvfinisher;
										if (maneParam.lvfinisher == cGlobalData.boxManagerDataTbl [i].lvfinisher) {
											textManeFinisher [1].text = "";
										} else {
											textManeFinisher [1].text = "(+" + (maneParam.lvfinisher - cGlobalData.boxManagerDataTbl [i].lvfinisher) + ")";
										}
									}
									
									int sum = 0;
									sum = maneParam.GetNowiya() - cGlobalData.boxManagerDataTbl[i].GetNowiya();
									textManePoint [0].text = "" + maneParam.GetNowiya();
									textManeAddPoint [0].text = "(+" + sum + ")";
									
									sum = maneParam.GetNowoue() - cGlobalData.boxManagerDataTbl[i].GetNowoue();
									textManePoint [1].text = "" + maneParam.GetNowoue();
									textManeAddPoint [1].text = "(+" + sum + ")";
									
									sum = maneParam.GetNowsid() - cGlobalData.boxManagerDataTbl[i].GetNowsid();
									textManePoint [2].text = "" + maneParam.GetNowsid();
									textManeAddPoint [2].text = "(+" + sum + ")";
									
									sum = maneParam.GetNowkia() - cGlobalData.boxManagerDataTbl[i].GetNowkia();
									textManePoint [3].text = "" + maneParam.GetNowkia();
									textManeAddPoint [3].text = "(+" + sum + ")";
									
									sum = maneParam.GetNowzai() - cGlobalData.boxManagerDataTbl[i].GetNowzai();
									textManePoint [4].text = "" + maneParam.GetNowzai();
									textManeAddPoint [4].text = "(+" + sum + ")";
								}
								break;
							}
						}
						// No owned manager with this id: the finisher increase is counted from
						// level 1 and the stats from GetLvStatus.
						if (!bGeneFlg) {
							textManeUnit.text = "+" + maneParam.lvunit;
							textManeName.text = "" + maneParam.familyname + " " + maneParam.name + "の能力が覚醒した！";
							
							cServerConnectManager.cMasterFinisherInfo skillInfo = cSystem.DatabaseMgr.GetFinisher(maneParam.finisher);
							if (skillInfo == null) {
								textManeFinisher[0].text = " - - - ";
								textManeFinisher[1].text = "";
							} else {
								textManeFinisher [0].text = "" + skillInfo.name + " Lv." + maneParam.lvfinisher;
								textManeFinisher [1].text = "(+" + (maneParam.lvfinisher - 1) + ")";
							}

							int sum = 0;
							sum = maneParam.GetNowiya() - maneParam.GetLvStatus(0, -1, 0);
							textManePoint [0].text = "" + maneParam.GetNowiya();
							textManeAddPoint [0].text = "(+" + sum + ")";
							
							sum = maneParam.GetNowoue() - maneParam.GetLvStatus(1, -1, 0);
							textManePoint [1].text = "" + maneParam.GetNowoue();
							textManeAddPoint [1].text = "(+" + sum + ")";
							
							sum = maneParam.GetNowsid() - maneParam.GetLvStatus(2, -1, 0);
							textManePoint [2].text = "" + maneParam.GetNowsid();
							textManeAddPoint [2].text = "(+" + sum + ")";
							
							sum = maneParam.GetNowkia() - maneParam.GetLvStatus(3, -1, 0);
							textManePoint [3].text = "" + maneParam.GetNowkia();
							textManeAddPoint [3].text = "(+" + sum + ")";
							
							sum = maneParam.GetNowzai() - maneParam.GetLvStatus(4, -1, 0);
							textManePoint [4].text = "" + maneParam.GetNowzai();
							textManeAddPoint [4].text = "(+" + sum + ")";
						}
					}
				}
			}
		}

		// Display part. Kind 0 loads a player model, kind 1 retextures the manager plane, and -1
		// means nothing was resolved, so the method stops.
		if (jidougouseiKind == 0) {
			if (pPlayerAnimeObj != null) {
				pPlayerAnimeObj.SetActive(true);
				Transform nGirlTransform = pPlayerAnimeObj.transform.FindChild("kc_atcomp_c01/Point010/p00");
				if (nGirlTransform) {
					cModelLoad nModelLoad = null;

					// Removes the model left by an earlier entry before loading the new one under
					// the same mount point.
					foreach (Transform pChild in nGirlTransform) {
						Object.DestroyObject(pChild.gameObject);
					}

					if (param != null) {
						nModelLoad = pPlayerAnimeObj.GetComponent<cModelLoad>();
						if (nModelLoad) {
							nModelLoad.SetLogData();
							GameObject nGirlObject = nModelLoad.Load(param);
							if (nGirlObject) {

								// Sets "_Value1" to 0.05 on every material of the loaded model
								// that uses the named toon outline shader.
								Material[] mats = nGirlObject.GetMaterialsByShaderName("MineTo/3D/単品/トゥーン(アウトライン)", true);
								if (mats != null) {
									foreach (Material mat in mats) {
										if (mat) 
											mat.SetFloat ("_Value1", 0.05f);
									} 
								}
								nGirlObject.SafeSetParent(nGirlTransform);
								// Layer 8 is set on the model and all its children after
								// parenting, so the whole model renders with the effect.
								nGirlObject.SetLayerRecursively(8);
								nModelLoad.SetUniformData(nGirlObject, 0);
								nGirlObject.AddComponent<cGachaAnimeEvent>();
							}
							// The motion setup calls are queued in a UnityEvent and invoked only
							// after the animator controller is assigned. They are skipped when the
							// model has no cMotionHandControl.
							RuntimeAnimatorController animCtrl = null;
							cMotionHandControl motion = nGirlObject != null ? nGirlObject.GetComponent<cMotionHandControl> () : null;
							UnityEngine.Events.UnityEvent action = new UnityEngine.Events.UnityEvent ();
							// Pitcher gets InitObject then SetPitcherObject with animeCtrlP. Every
							// other position gets SetBatterObject with animeCtrlB.
							switch (jidou_ballplayers [jidougouseiDataList [playIndex].index].mainposition) {
							case telvarenDefine.eDefenceType.Pitcher:
								animCtrl = animeCtrlP;
								if(motion) {
									action.AddListener (motion.InitObject);
									action.AddListener (motion.SetPitcherObject);
								}
								break;
							default:
								animCtrl = animeCtrlB;
								if(motion)
									action.AddListener (motion.SetBatterObject);
								break;
							}
							Animator anim = nGirlObject != null ? nGirlObject.GetComponent<Animator>() : null;
							if(anim && animCtrl != null){
								anim.runtimeAnimatorController = animCtrl;
							}
							action.Invoke ();
							action = null;
						}
					}
				}
				
			}
			if (senshuResultPlateObj != null) {
				senshuResultPlateObj.SetActive (true);
			}
		} else if (jidougouseiKind == 1) {
			if (pManagerAnimeObj != null) {
				pManagerAnimeObj.SetActive(true);
				
				if (maneMaterial != null) {
					// The manager texture is chosen by its kind string and fuku number from the
					// results array.
					int index = jidougouseiDataList[playIndex].index;
					int fuku = jidou_managers[index].fuku;
					string kind = jidou_managers[index].kind;

					// ガチャの場合
					if (backMode == BACKMODE_GACHA && cSceneGachaController.managerTexDataList != null) {
						// テクスチャの設定
						for(int j=0; j<cSceneGachaController.managerTexDataList.Length; j++) {
							// Gacha mode takes the texture from the gacha controller's preloaded
							// list. The last item matching kind and fuku wins, and the texture is
							// left unchanged if none matches.
							if (cSceneGachaController.managerTexDataList[j].kind.Equals(kind) &&
								cSceneGachaController.managerTexDataList[j].fuku == fuku &&
								cSceneGachaController.managerTexDataList[j].managerTex != null)
							{
								maneMaterial.mainTexture = cSceneGachaController.managerTexDataList[j].managerTex;
							}
						}
					}

					// Present mode builds a resource name from kind and fuku padded to three
					// digits, for example fuku 7 gives "_007". It passes the name to
					// cMaterialAutoBind for the manager plane.
					if(backMode == BACKMODE_PRESENT) {
						string resName = "ks_gacha_" + kind + "_" + fuku.ToString("000");
						Transform nTransform = pManagerAnimeObj.transform.FindChild("kc_atcomp_m01/Point004/manager_1");
						if ( nTransform != null ) {
							cMaterialAutoBind.Create (nTransform, "manager/gacha/" + resName, resName);
						}
					}
				}
			}
			if (managerResultPlateObj != null) {
				managerResultPlateObj.SetActive (true);
			}
		} else {
			//失敗
			return;
		}

		// Everything below, digit textures and money text alike, runs only if the left digit
		// material was captured in OnObjectInit.
		if (numberMaterialL != null) {
			int numberL = 0;
			int numberR = 0;
			// Levels below 10 use the left digit alone and hide the right one, for example 7 gives
			// L=7 and R=-1. From 10 on the level is split, so 23 gives L=2 and R=3.
			if (jidougouseiUnitLv < 10) {
				numberL = jidougouseiUnitLv;
				numberR = -1;
			} else {
				numberL = jidougouseiUnitLv / 10;
				numberR = jidougouseiUnitLv % 10;
			}
			if (numberMaterialList != null) {
				if (numberMaterialL != null) {
					// Out-of-range digits fall back to texture 0 instead of indexing past the
					// array.
					if (numberL < 0 || numberL >= numberMaterialList.Length) {
						numberL = 0;
					}
					//テクスチャ切替
					numberMaterialL.mainTexture = numberMaterialList [numberL];
				} 

				if (numberMaterialR != null) {
					// R of -1 is the one-digit marker, so the right plane is hidden rather than
					// retextured.
					if(numberR < 0) {
						//非表示
						if(numberObjR != null) {
							numberObjR.SetActive(false);
						}
					} else {
						//表示
						if(numberObjR != null) {
							numberObjR.SetActive(true);
						}
						if (numberR >= numberMaterialList.Length) {
							numberR = 0;
						}
						//テクスチャ切替
						numberMaterialR.mainTexture = numberMaterialList [numberR];
					}
				}
			}

			// Normal mode starts the plus-value animation; money mode skips it and fills the two
			// texts instead.
			if (!jidougouseiMoneyFlg) {
				pNumberAnimeObj.SetActive (true);
			} else {
				//プラス値表示アニメをスキップし、ゲンツ表示とテキストの処理へ
				int index = jidougouseiDataList [playIndex].index;
				// Name line built as rarity, then family name and name, taken from the results
				// array of the entry's kind.
				if (nameText != null) {
					string fShu = "";
					if (jidougouseiKind == 0) {
						string fam = jidou_ballplayers[index].familyname + " " + jidou_ballplayers[index].name;
						fShu = "" + jidou_ballplayers [index].rare + " " + fam + "";
					} else {
						string fam = jidou_managers [index].familyname + " " + jidou_managers [index].name;
						fShu = "" + jidou_managers [index].rare + " " + fam + "";
					}
					nameText.text = "" + fShu + "は\n限界突破の上限に達しています。";
				}

				if (itemText != null) {
					itemText.text = "限界突破の代わりに、\n"+ jidougouseiMoney + "Gzが\nプレゼントボックスに付与されます。";
				}

			}
		}
		// The effect object is reset to the origin on each entry, because Update's slide leaves it
		// at X = 2.5.
		if (pJidougouseiAnimeObj != null) {
			pJidougouseiAnimeObj.transform.localPosition = Vector3.zero;
			pJidougouseiAnimeObj.SetActive (true);
		}

		// Advances to the next entry, or back to the post-money position in a money pass, and
		// plays the start sound.
		playIndex += 1;
		cSystem.AudioMgr.Play("Sound/Prefab/SE_062", cAudioManager.eSoundType.SE);
	}

	/// <summary>
	/// Called from Update when the play wait ends. It starts the slide-out phase and tells the FSM
	/// which branch follows.
	/// </summary>
	public void OnAnimeResult () {
		animeCnt = 0;
		subMode = SUBMODE_ANIMERESULT;

		// Normal mode fires GOTO, and money mode fires SWITCH_1 to go to the plus-value display
		// transition.
		if (!jidougouseiMoneyFlg) {
			//ゲンツ側のアニメはない為、ジャンプ
			TransitionFSM("GOTO");
		} else {
			//プラス値表示アニメーション遷移
			TransitionFSM("SWITCH_1");
		}
	}

	/// <summary>
	/// Decides after each entry whether the sequence loops back with SWITCH_4 or ends.
	/// </summary>
	public void OnAnimeEndCheck () {
		// The sequence ends only when every entry has been shown and no money pass is queued. An
		// entry that queued money therefore always loops once more, even if it was the last.
		if (playIndex >= playIndexMax && playIndexMoney == -1) {
			subMode = SUBMODE_ANIMEEND;
			// お金追加処理終わったら終了処理
			if (backMode == BACKMODE_GACHA) {
				TransitionFSM("SWITCH_2");
			} else if (backMode == BACKMODE_PRESENT) {
				TransitionFSM("SWITCH_3");
			}
		} else {
			TransitionFSM("SWITCH_4");
		}
	}
	/// <summary>
	/// 戻る
	/// </summary>
	public void Close () {
		// Sends BACK to the scene's FSM to leave. Nothing happens if no scene is active.
		if (cSystem.SceneCtrl.Scene != null) {
			cSystem.SceneCtrl.Scene.TransitionFSM ("BACK");
		}
	}

	/// <summary>
	/// 自動合成中表示用データ
	/// </summary>
	public class JidougouseiData {
		/// <summary>
		/// kind selects the array (0 players, 1 managers) and index is the position within that
		/// array.
		/// </summary>
		public int kind;
		public int index;

		public JidougouseiData() {
			init();
		}

		public void init() {
			kind = 0;
			index = 0;
		}
	}
}
