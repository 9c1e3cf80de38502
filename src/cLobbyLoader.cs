/*
 * Loads a sub-scene prefab from an asset bundle under m_ParentObj on demand and tears it down
 * again. CreateScene adds a fresh cModelAutoBind to the parent. Its OnLoadFinished callback picks
 * up the spawned child, then renames, scales and activates it, writes GameObject references into
 * the PlayMaker variables listed in m_List, and calls m_LoadEnd. Calling CreateScene again while a
 * copy exists only toggles that copy off and on. ReleaseSubScene, which OnDisable also runs when
 * no load is in progress, strips graphic references, destroys the copy and releases the asset
 * bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Library.Common;

/// <summary>
/// ロビー画面で呼ばれる
/// </summary>
[AddComponentMenu("Scripts/Behaviour/Lobby/LobbyLoader")]
public class cLobbyLoader : MonoBehaviour {

	// ======================================================================
	public enum eSendType {
		NONE,			// 送らない
		TRANSITION,		// 画面遷移シーケンスさせる
	};
	// ======================================================================
	[Serializable]
	public class cPlayMakerFSM_Variable
	{
		public PlayMakerFSM	m_PmFsm					= null;
		public string		m_PmFsmVariableName		= null;
		public GameObject	m_PmFsmRegistrationObj	= null;					// 登録するGameObject カルーセル内からGameObjectを登録するときに使用します。
		public string		m_PmFsmRegistrationObjName = null;				// 登録する子GameObject名を入れてください
	}

	[HeaderAttribute("サブシーンの生成")]
	[SerializeField] private string m_AssetBundleName = null;
	[SerializeField] private string m_AssetName = null;
	[SerializeField] private Transform m_ParentObj = null;
	[SerializeField] private bool InterruptLoad = true;
	[SerializeField] private Vector3 m_Scale = Vector3.one;
	[SerializeField] private bool m_LoadSceneActive = true;

	// PlayMakerに登録する変数
	[HeaderAttribute("PlayMakerの変数登録")]
	[SerializeField] private List<cPlayMakerFSM_Variable>	m_List	= new List<cPlayMakerFSM_Variable>();

	// 即座に作られたオブジェクト
	private Transform m_CopyScene;

	/// <summary>
	/// The parent's activeSelf, captured before loading and restored once the copy is in place.
	/// </summary>
	private bool IsActive;
	/// <summary>
	/// Set when a load starts and cleared near the end of OnLoadFinished; while it is set,
	/// OnDisable leaves the sub-scene alone.
	/// </summary>
	private bool IsLoading;
	/// <summary>
	/// Never cleared, so an action set by CreateScene_SendFSM also runs on later CreateScene calls.
	/// </summary>
	private UnityAction m_LoadEnd;

	// ======================================================================
	// インターフェース
	// ======================================================================

	void Awake() {

		// 生成親を決めておく
		if (m_ParentObj == null) {
			// Without an assigned parent, the copy is spawned under this GameObject.
			m_ParentObj = transform;
		}
	}

	void OnDisable() {
		if (!IsLoading) {
			ReleaseSubScene();
		}
	}

	// ======================================================================

	public void CreateScene_SendFSM(GameObject fsm_obj) {
		// Sends TRANSITION to the given object's FSM once the sub-scene is ready; a missing object
		// or FSM is skipped without error.
		m_LoadEnd = () => {
			if (fsm_obj == null) {
				return;
			}

			var pmFsm = fsm_obj.GetComponent<PlayMakerFSM>();
			if (pmFsm == null) {
				return;
			}

			pmFsm.SendEvent("TRANSITION");
		};

		CreateScene();
	}

	// ======================================================================

	// モデルの生成
	[ContextMenu("CreateSubScene")]
	public void CreateScene() {
		//
		if ( m_CopyScene != null || m_ParentObj == null) {
			// Turns the existing copy off and on again instead of reloading, then runs m_LoadEnd
			// just as a finished load would.
			if (m_CopyScene != null) {
				m_CopyScene.SafeSetActivate(false, false);
				m_CopyScene.SafeSetActivate(true, false);
			}
			if (m_LoadEnd != null) m_LoadEnd();
			return;
		}

		// 読み込み中の表示
		if (cSystem.SceneCtrl.Scene != null) {
			cSystem.SceneCtrl.Scene.VisibleLoadingWithTouchNG();
		}

		IsActive = m_ParentObj.gameObject.activeSelf;
		IsLoading = true;

		this.SafeSetActivate(true, false);

		// 読み込みコンポーネントを追加
		var pCreator	= m_ParentObj.GetComponent<cModelAutoBind>();
		// Removes an earlier cModelAutoBind so each load gets a fresh component with the settings
		// below.
		if (pCreator) {
			Destroy(pCreator);
		}

		pCreator	= m_ParentObj.gameObject.AddComponent<cModelAutoBind>();
		pCreator.AssetBundleName	= m_AssetBundleName;
		pCreator.AssetName			= m_AssetName;
		pCreator.InterruptLoad		= InterruptLoad;
		pCreator.IsResetTransform	= true;
		pCreator.IsAutoDestroyGameObject			= false;
		pCreator.OnLoadFinished = () => {

			// 生成したシーンKeyを取得
			m_CopyScene = m_ParentObj.FindChild(this.m_AssetName + "(Clone)");
			if (m_CopyScene == null && m_ParentObj.childCount > 0) {
				m_CopyScene = m_ParentObj.GetChild(0);
			}

			// If nothing was spawned, the callback still runs and the loading overlay is hidden.
			if (m_CopyScene == null) {
				if (m_LoadEnd != null) m_LoadEnd();
				if (cSystem.SceneCtrl.Scene != null) {
					cSystem.SceneCtrl.Scene.InvisibleConnect();
				}
				return;
			}

			// (Clone)だった名前を置き換える
			m_CopyScene.gameObject.name = m_CopyScene.gameObject.name.Replace("(Clone)", string.Empty);

			// スケールを決める
			m_CopyScene.SetLocalScale(m_Scale);
			
			// 親のActive状態を戻す
			m_ParentObj.SafeSetActivate(IsActive, false);
			
			// ここで初めて表示する
			m_CopyScene.SafeSetActivate(m_LoadSceneActive, false);

			// Shaderの再割り当て
			telvarenUtility.ReattachGraphicShader(m_CopyScene, true, true);

			// PlayMakerに変数を登録
			for (var i = 0; i < m_List.Count; ++i) {
				if (string.IsNullOrEmpty(m_List[i].m_PmFsmVariableName)) {
					continue;
				}

				if (m_List[i].m_PmFsmRegistrationObj != null) {
					SetValueFSM(
						m_List[i].m_PmFsm,
						m_List[i].m_PmFsmVariableName,
						m_List[i].m_PmFsmRegistrationObj
					);
				} else {
					if (string.IsNullOrEmpty(m_List[i].m_PmFsmRegistrationObjName)) {
						continue;
					}

					// The name "this" registers the copy's root instead of searching its children;
					// a child name that isn't found is skipped.
					if (m_List[i].m_PmFsmRegistrationObjName == "this") {
						SetValueFSM(
							m_List[i].m_PmFsm,
							m_List[i].m_PmFsmVariableName,
							m_CopyScene.gameObject
						);
						continue;
					}

					var pTransform = m_CopyScene.FindChild(m_List[i].m_PmFsmRegistrationObjName);
					if (pTransform != null) {
						SetValueFSM(
							m_List[i].m_PmFsm,
							m_List[i].m_PmFsmVariableName,
							pTransform.gameObject
						);
					}
				}
			}

            // デリゲートよび返す
            if (m_LoadEnd != null) m_LoadEnd();

			// Cleared only after m_LoadEnd, so if that callback disables this object, OnDisable
			// does not release the copy that was just loaded.
			IsLoading = false;
			if (cSystem.SceneCtrl.Scene != null) {
				cSystem.SceneCtrl.Scene.InvisibleConnect();
			}
		};
	}

	// ======================================================================

	// サブシーンの除外
	[ContextMenu("ReleaseSubScene")]
	public void ReleaseSubScene() {
		if (m_CopyScene == null) {
			return;
		}

		m_CopyScene.gameObject.AddComponent<cAutoDestroyMaterials>();

		var pArray = m_CopyScene.gameObject.GetComponentsInChildren<Graphic>();
		if (pArray != null) {
			foreach (var graph in pArray) {
				if (!graph) {
					continue;
				}
				
				// Each Image loses its sprite, each RawImage its texture and each Text its font
				// before the copy is destroyed.
				if (graph is Image) {
					( graph as Image ).sprite = null;
				} else if (graph is RawImage) {
					( graph as RawImage ).texture = null;
				} else if (graph is Text) {
					( graph as Text ).font = null;
				}
			}
		}
		Destroy(m_CopyScene.gameObject);
		m_CopyScene = null;

		// 参照カウントを減らす
		cSystem.AssetBundleMgr.Release(m_AssetBundleName);

		// 追加資源の登録抹消処理
		var	pHandle	= cSystem.SceneCtrl.GetScene<cSceneLobby>();
		// When a lobby scene handle is found, its ReleaseData is called with null.
		if (pHandle != null) {
			pHandle.ReleaseData(null);
		}
	}

	// ======================================================================
	// プライベート関数
	// ======================================================================

	// FSMに変数をSetする関数
	private void SetValueFSM(PlayMakerFSM pmFsm, string name, GameObject value){
		if (pmFsm) {
			// Sets the FSM's GameObject variable of that name; a null FSM is ignored.
			pmFsm.FsmVariables.GetFsmGameObject(name).Value = value;
		}
	}
}
