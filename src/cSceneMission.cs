/*
 * Mission scene: OnInitialize requests the mission master list when the database has no missions;
 * otherwise it requests the user's mission state. Notify chains the replies: MissionList runs
 * InitMission on the thread manager, whose callback requests MissionInfo. MissionInfo stores the
 * reply, fills the per-type groups and menu counters through SetMissionMenu, and hides the connect
 * indicator. Choosing a tab rebuilds the list items from those groups. Each item's receive button
 * sends MissionReceive, and that reply opens the reward popup.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Library.Common;
using UnityEngine;
using UnityEngine.UI;
using Library.DesignPattern;

/// <summary>
/// ミッションシーン.
/// </summary>
[UnityEngine.DisallowMultipleComponent]
[UnityEngine.AddComponentMenu("Scripts/Scene/SceneMission")]
public sealed class cSceneMission : cScene
{
	#region 変数
	/// <summary>
	/// Key of the shown tab in m_MissionTypeList, set by OnSelectMenu.
	/// </summary>
	private int m_TabState;
	private enum eMissionType : int
	{
		Koshien = 0,
		Dormitory = 1,
		BIGleague = 2,
		Other = 3,
	}
	/// <summary>
	/// Pairs a master entry with the user's progress for the same mission id.
	/// </summary>
	private class cMissionInfo
	{
		/// <summary>
		/// マスターデータ
		/// </summary>
		public cServerConnectManager.cMasterMissionsInfo Data;

		/// <summary>
		/// ユーザー状態
		/// </summary>
		public cServerConnectManager.cReceiveMissionInfo.cResultInfo.cMissionInfo Info;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="data"></param>
		/// <param name="info"></param>
		public cMissionInfo(cServerConnectManager.cMasterMissionsInfo data, cServerConnectManager.cReceiveMissionInfo.cResultInfo.cMissionInfo info)
		{
			Data = data;
			Info = info;
		}
	}
	[SerializeField] private UnityEngine.UI.ScrollRect m_MissionListPanel;//!< ミッションリスト背景
	[SerializeField] private GameObject m_MissionListContents;
	[SerializeField] private GameObject m_MissionListItem;//!< ミッションリスト項目

	/// <summary> mission メニュー </summary>
	[SerializeField] private cMissionListItem[] m_MissionMenu = new cMissionListItem[4];

	[SerializeField] private cPopup m_ReceivePopup = null;
	[SerializeField] private Text m_ReceiveText = null;

	[SerializeField,Header("調子ボーイ画像")]private Sprite[] m_TyoushiBoySprList;

	[SerializeField,Header("BGM")] private PrefabPath.eBGMName m_BGM;

	[SerializeField,Header("チュートリアル")]private cTutorialModeController m_tutorialModeController;

	private cServerConnectManager.cReceiveMissionInfo m_MissionList = new cServerConnectManager.cReceiveMissionInfo();
	/// <summary>
	/// Missions grouped by missiontype; filled only by SetMissionMenu and read by SetMissionList.
	/// </summary>
	private Dictionary<int, List<cMissionInfo>> m_MissionTypeList = new Dictionary<int, List<cMissionInfo>>();
	private List<cMissionListItem> m_MissionItemList = new List<cMissionListItem>();

	//問題なし可変効果音
	private GameObject m_OkSE;
	//可変しない効果音
	private GameObject m_NgSE;

	/// <summary>
	/// Item whose receive request is pending; the MissionReceive reply uses it for the popup title.
	/// </summary>
	private cMissionListItem m_selectedMission = null;
	#endregion

	#region ミッション Userステータスを設定
	/// <summary>
	/// ミッション メニュー
	/// </summary>
	public void SetMissionMenu()
	{
		// Clearing first keeps a repeated MissionInfo reply from duplicating entries.
		m_MissionTypeList.Clear();

		if (m_MissionList.results.missions != null)
		{
			int[] clearrateCounter = new int[m_MissionMenu.Length];
			int[] totalCounter = new int[m_MissionMenu.Length];
			// A type with no missions keeps a total of 0, and its clear rate is set to 0 instead
			// of dividing by zero.
			int[] newCounter = new int[m_MissionMenu.Length];

			for (int i = 0; i < m_MissionList.results.missions.Length; i++)
			{
				cServerConnectManager.cMasterMissionsInfo data = cSystem.DatabaseMgr.GetMission(m_MissionList.results.missions[i].id);
				// Missions without master data are skipped and counted nowhere.
				if (data == null) continue;

				int missiontype = data.missiontype;

				// Types at or past the menu length have no menu slot, so they are dropped.
				if (missiontype >= m_MissionMenu.Length)
				{
					continue;
				}

				if (!m_MissionTypeList.ContainsKey(missiontype))
				{
					m_MissionTypeList.Add(missiontype, new List<cMissionInfo>());
				}
				m_MissionTypeList[missiontype].Add(new cMissionInfo(data, m_MissionList.results.missions[i]));

				// メニューの数加算
				totalCounter[missiontype]++;

				// クリアしているか
				if (m_MissionList.results.missions[i].num >= data.target)
				{
					// クリア数を加算
					clearrateCounter[missiontype]++;
					// 新しい受け取ってないミッションを加算
					if (m_MissionList.results.missions[i].received_flag != 1)
					{
						// Example: a type with 4 missions, 3 at or over target and 1 of those
						// already received, gives total 4, clear 3 and new 2, so its menu gets
						// rate 0.75 and count 2.
						newCounter[missiontype]++;
					}
				}
			}

			// ミッションメニュー設定
			for (int i = 0; i < m_MissionMenu.Length; i++)
			{
				// ミッション進捗状態
				float clearRate = (totalCounter[i] == 0) ? 0 : (float)clearrateCounter[i] / (float)totalCounter[i];
				// 新しい受け取ってないミッションの数
				m_MissionMenu[i].SetMenuData(clearRate, newCounter[i], m_TyoushiBoySprList);
			}
		}
	}

	/// <summary>
	/// ミッション リスト
	/// </summary>
	public void SetMissionList()
	{
		// すでにあるものを消す
		for (int i = 0; i < m_MissionItemList.Count; i++)
			UnityEngine.Object.DestroyImmediate(m_MissionItemList[i].gameObject);
		// Old items are destroyed immediately so they are gone before new rows are built under the
		// same parent in this call.
		m_MissionItemList.Clear();

		int count = 0;
		// A tab with no missions leaves the list empty.
		if (m_MissionTypeList.ContainsKey(m_TabState))
		{
			foreach (var info in m_MissionTypeList[m_TabState])
			{
				GameObject obj = Instantiate(m_MissionListItem);
				cMissionListItem item = obj.GetComponent<cMissionListItem>();
				item.SetListData(info.Data, info.Info);
				// item is declared inside the loop, so each lambda captures its own row.
				item.receiveButton.onClick.AddListener(() => OnMissionReceive(item));

				if (m_MissionListContents != null)
				{
					// Passing false keeps the prefab's local layout instead of its world position.
					obj.transform.SetParent(m_MissionListContents.transform, false);
				}

				m_MissionItemList.Add(item);
				obj.SetActive(true);
				count++;
			}
		}
		// Scrolls back to the top after each rebuild.
		m_MissionListPanel.verticalNormalizedPosition = 1.0f;
	}

	/// <summary>
	/// 通信開始 - ミッション情報取得
	/// </summary>
	public void OnConnectMissionList()
	{
		VisibleConnectWithTouchNG();
		cSystem.ServerMgr.Connect_MissionInfo(this);
	}

	/// <summary>
	/// 通信開始 - クリアしたミッション受け取り
	/// </summary>
	public void OnMissionReceive(cMissionListItem item)
	{
		VisibleConnectWithTouchNG();
		m_selectedMission = item;
		cSystem.ServerMgr.Connect_MissionReceive(this, item.missionId);
		// TRANSITION fires right after the request is sent; the MissionReceive branch of Notify
		// fires it again when the reply arrives.
		TransitionFSM("TRANSITION");
	}

	/// <summary>
	/// メニュー選択
	/// </summary>
	public void OnSelectMenu(int state)
	{
		m_TabState = state;
		// Rebuilds from data already grouped by SetMissionMenu, with no new request.
		SetMissionList();
		TransitionFSM("TRANSITION");
	}
	#endregion

	/// <summary>
	/// ロビーへ戻るボタンイベント
	/// </summary>
	public void OnGotoLobby()
	{
		cSystem.SceneCtrl.LoadScene("Lobby", true);
	}

	/// <summary>
	/// タイトルへ戻るボタンイベント
	/// </summary>
	public void OnGotoTitle()
	{
		cSystem.SceneCtrl.LoadScene("Title", true);
	}

	/// <summary>
	/// 変更を通知.
	/// </summary>
	/// <param name="subject"></param>
	/// <returns></returns>
	public override bool Notify(cMonoBehaviourEx subject)
	{
		if ((bool)subject && (subject.SubjectData != null))
		{
			for (int i = 0; i < subject.SubjectData.Count(); ++i)
			{
				cSubjectData.cData data = subject.SubjectData[i];

				Library.Common.telvarenDefine.eSendType command = data.Command;

				if (command == Library.Common.telvarenDefine.eSendType.ConnectFinished)
				{
					cServerConnectManager.eConnectType type = (cServerConnectManager.eConnectType)(int)data.Argument[0];
					switch (type)
					{
						case cServerConnectManager.eConnectType.MissionList:
							// The master list is loaded through ThreadMgr, and the callback then
							// requests the user state, so MissionInfo follows MissionList.
							cServerConnectManager.cReceiveMissionList retMissionList = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveMissionList;

							cSystem.ThreadMgr.Play(
								cSystem.DatabaseMgr.InitMission(retMissionList),
								() =>
								{
									cSystem.ServerMgr.Connect_MissionInfo(this);
								},
								false);
							break;

						case cServerConnectManager.eConnectType.MissionInfo:
							// The stored reply is what SetMissionMenu groups and counts.
							m_MissionList = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveMissionInfo;

							// ミッションメニュー項目を設定
							SetMissionMenu();
							// 通信終了
							InvisibleConnect();
							TransitionFSM("TRANSITION");
							break;

						case cServerConnectManager.eConnectType.MissionReceive:
							var receiveItem = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveItem;
							// ポップアップ(クリア報酬表示)
							if (m_selectedMission != null)
							{
								// The popup title uses the master name plus a clear suffix, or
								// generic clear text when the id has no master data.
								cServerConnectManager.cMasterMissionsInfo info = cSystem.DatabaseMgr.GetMission(m_selectedMission.missionId);
								if (m_ReceivePopup != null)
								{
									if (info != null)
										m_ReceivePopup.SetMessage(cPopup.eAccessType.Body, info.name + "クリアー");
									else
										m_ReceivePopup.SetMessage(cPopup.eAccessType.Body, "ミッションクリアー");

									m_ReceivePopup.gameObject.SetActive(true);
									m_ReceivePopup.Open();
								}
								// OnReceive runs on the item even when no popup is assigned.
								m_selectedMission.OnReceive();
							}
							// 通信終了
							InvisibleConnect();
							TransitionFSM("TRANSITION");
							break;

						default:
							break;
					}
				}
			}
		}
		return base.Notify(subject);
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <returns><c>true</c>, 存在する, <c>false</c> 存在しない.</returns>
	protected override bool OnInitialize()
	{
		// With no mission master loaded, the master list is fetched first; otherwise the user
		// state is requested directly.
		if (cSystem.DatabaseMgr.GetMasterCount(cDatabaseManager.eMasterList.Mission) == 0)
		{
			VisibleConnectWithTouchNG();
			cSystem.ServerMgr.Connect_MissionList(this);
		}
		else
		{
			VisibleConnectWithTouchNG();
			cSystem.ServerMgr.Connect_MissionInfo(this);
		}
		// The base result is ignored; the requests were already sent, and true is returned
		// regardless.
		base.OnInitialize();
		if ( m_tutorialModeController != null )
		{		
			m_tutorialModeController.SetTutorialMode( cTutorialConstant.eTutoarialType.MissionMenuExpl );
			m_tutorialModeController.OnTutorialActiveCheck();
		}
		return true;
	}
	
	protected override void Start()
	{
		base.Start();

		cGoogleAnalytics.SetEvent("Mission", "Top", string.Empty, 0);

		// Closing the popup with its right button fires TRANSITION.
		m_ReceivePopup.AddEventClickedClose(cPopup.eButtonType.Right, () => TransitionFSM("TRANSITION"));

		// Resources.Load returns null when no prefab exists at the path.
		m_OkSE = (GameObject)Resources.Load("Prefab/Audio/SE/se1");
		m_NgSE = (GameObject)Resources.Load("Prefab/Audio/SE/se2");
		cSystem.AudioMgr.PlayBGM(m_BGM, 0 , 0 ,null) ;
		// Stores the BGM label in cSceneLobby's static field.
		cSceneLobby.playBgmName = LabeledEnumAttribute.GetLabel(m_BGM);
	}
}
