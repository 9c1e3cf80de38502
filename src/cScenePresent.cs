/*
 * Drives the present screen. It asks the server for pending presents or for the receive history,
 * builds one row prefab per entry under a shared list content, and pages through them 20 rows at a
 * time. Server replies reach Notify as ConnectFinished entries and are routed by connection type
 * to SetPresentList, SetPresentHistoryList or the receive handling, and each route ends in a
 * TransitionFSM call. Receiving sends present ids to the server. The reply then picks a result
 * popup, a plain message or an error popup, and is kept in the static m_ReceiveList for
 * SetDaiyaAndMoney and OnConnectUnitList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Library.Common;
using Library.DesignPattern;
using Library.AssetBundles;

[AddComponentMenu("Scripts/Scene/ScenePresent")]
[DisallowMultipleComponent]
public sealed class cScenePresent : cScene
{

	/// <summary>
	/// Page size. The history tab slices its full list into pages of this many rows, and SetPageNum
	/// divides the total count by it.
	/// </summary>
	private const int PRESENT_DISPLAY_MAX = 20; //受取アイテムの個数(定数)
	private int m_TabState = (int)eTabState.PRESENT_STATE_GET; //タブステート
	/// <summary>
	/// Static, so the last receive reply outlives this component; OnGotoLobby and OnGotoTitle set
	/// it back to null before loading another scene.
	/// </summary>
	public static cServerConnectManager.cReceivePresentReceive m_ReceiveList = null;

	private cServerConnectManager.cReceivePresentList m_PresentList = new cServerConnectManager.cReceivePresentList(); //受取アイテムリスト
	private cServerConnectManager.cReceivePresentHistory m_HistoryList = new cServerConnectManager.cReceivePresentHistory(); //履歴リスト

	/// <summary>
	/// Rows currently shown in m_PresentListContents for either tab; every rebuild destroys and
	/// clears them first.
	/// </summary>
	private List<cPresentListItem> m_PresentItemList = new List<cPresentListItem>(); //UI用アイテムリスト
	private List<cPresentListItem> m_ReceiveItemList = new List<cPresentListItem>(); //UI用アイテムリスト
	
	private int m_PageNow = 1; //現在のページ
	private int m_PageMax = 1; //最大ページ

	/// <summary>
	/// Receive-all sets this to true and a single receive sets it to false; Notify reads it to
	/// choose between the list popup (SWITCH_1) and a plain message (SWITCH_2).
	/// </summary>
	private bool isReceivePopup = true; //受取リストのポップアップを出すか？
	/// <summary>
	/// Set in Notify when the receive reply has jidou_ballplayers or jidou_managers;
	/// CheckJidouGousei branches on it.
	/// </summary>
	private Boolean m_jidouGousei = false;

	private GameObject m_OkSE;
	private GameObject m_NgSE;

	//プレゼント関連
	[SerializeField] private Button m_tabPresent;
	[SerializeField] private Button m_tabHistory;
	[SerializeField] private GameObject m_tabFrame;

	[SerializeField] private Button m_AllButton; //全てを受け取るボタン
	[SerializeField] private GameObject m_NoneText; //プレゼントが無い状態のメッセージ
	[SerializeField] private GameObject m_HistoryText; //履歴リストの説明文

	[SerializeField] private ScrollRect m_PresentListPanel; //プレゼントが入るリスト
	[SerializeField] private GameObject m_PresentListContents; //プレゼントリストのコンテンツ
	[SerializeField] private Button m_PagePrevButton; //前のページ
	[SerializeField] private Button m_PageNextButton; //次のページ
	[SerializeField] private Text m_PageNowText; //現在のページ
	[SerializeField] private Text m_PageMaxText; //最大ページ

	[SerializeField] private ScrollRect m_ReceiveListPanel; //受け取ったプレゼントが入るリスト
	[SerializeField] private GameObject m_ReceiveListContents; //受け取ったプレゼントリストのコンテンツ

	[SerializeField] private cPopup m_ReceivePopup; //受け取ったプレゼントのポップアップ
	[SerializeField] private cPopup m_ReceiveZeroPopup; //受け取れなかった時のポップアップ

	//プレハブ
	[SerializeField] private GameObject m_PresentListItem;
	[SerializeField] private GameObject m_HistoryListItem;
	[SerializeField] private GameObject m_ReceiveListItem;

	[SerializeField, Header("BGM")] private PrefabPath.eBGMName m_BGM;

	/// <summary>
	/// Bit flags, so both receive failures can be combined; Notify ORs them and switches on the
	/// result, 1, 2 or 3.
	/// </summary>
	[System.Flags]
	private enum ePresentErrorCodeType
	{
		None = 0,
		ItemMax = 1, //プレゼントアイテムの所持数が上限に達しています。
		DateOver = 2,//プレゼントアイテムの受け取り期限が過ぎています。
	}

	//受取タブ区分値
	private enum eTabState
	{		
		PRESENT_STATE_GET,//受取ボタンタブ選択状態	0
		PRESENT_STATE_HISTORY,//履歴タブ選択状態		1
	}

	protected override void Start()
	{
		base.Start();
		cGoogleAnalytics.SetEvent("Present", "Top");

		// Closing either receive popup with its right button moves the state machine on with
		// TRANSITION.
		m_ReceivePopup.AddEventClickedClose(cPopup.eButtonType.Right, new UnityAction(() => {
			TransitionFSM("TRANSITION");
		}));
		m_ReceiveZeroPopup.AddEventClickedClose(cPopup.eButtonType.Right, new UnityAction(() => {
			TransitionFSM("TRANSITION");
		}));

		m_ReceivePopup.SafeSetActivate( false );

		m_OkSE = (GameObject)Resources.Load("Prefab/Audio/SE/se1");
		m_NgSE = (GameObject)Resources.Load("Prefab/Audio/SE/se2");
		cSystem.AudioMgr.PlayBGM(m_BGM);
		// Records the label of the BGM now playing in a static on cSceneLobby.
		cSceneLobby.playBgmName = m_BGM.GetLabel();
	}

	//受取リストの情報をセットする
	public void SetPresentList()
	{
		//以前のデータを消す
		for(int i = 0; i < m_PresentItemList.Count; ++i)
		{
			// DestroyImmediate removes the old rows at once rather than at the end of the frame,
			// so the content holds only the rows built below.
			GameObject.DestroyImmediate(m_PresentItemList[i].gameObject);
		}
		m_PresentItemList.Clear();

		int count = 0;

		if(m_PresentList.results != null)
		{
			if(m_PresentList.results.presents != null)
			{
				// The server reply already holds a single page, so every entry is shown; paging
				// asks the server for another page instead of slicing here.
				for(int i = 0; i < m_PresentList.results.presents.Length; ++i)
			    {
					GameObject obj;
					obj = (GameObject)Instantiate(m_PresentListItem);

					cPresentListItem work = obj.GetComponent<cPresentListItem>();
					work.SetData(m_PresentList.results.presents[i]);
					// Copied into a local so each button's listener captures its own id rather
					// than the shared loop index.
					int presentId = m_PresentList.results.presents[i].id;
					work.receiveButton.onClick.AddListener(() => OnPresentReceive(presentId));

					if(m_PresentListContents != null)
					{
						obj.transform.SetParent(m_PresentListContents.transform, false);
					}

					m_PresentItemList.Add(work);
					obj.SetActive(true);

					count++;
				}
			}
		}

		// With no rows the receive-all button is disabled and the empty message is shown;
		// otherwise the reverse.
		if(count == 0)
		{
			if(m_AllButton != null) m_AllButton.interactable = false;
			m_NoneText.SetActive(true);
		}
		else
		{
			if(m_AllButton != null) m_AllButton.interactable = true;
			m_NoneText.SetActive(false);
		}

		SetPageNum();
		SetButtonColor();

		// Stops any scroll inertia and jumps the list back to the top, where normalized position 1
		// is the upper end.
		m_PresentListPanel.StopMovement();
		m_PresentListPanel.verticalNormalizedPosition = 1;
	}

	//ページの番号をセットする
	private void SetPageNum()
	{
		// The page count comes from the server's total_count on the receive tab, but from the
		// local history length on the history tab.
		int total = 0;

		switch(m_TabState)
		{
			case (int)eTabState.PRESENT_STATE_GET:
			{
				if(m_PresentList.results != null)
				{
					total = m_PresentList.results.total_count;
				}

			}
			break;

			case (int)eTabState.PRESENT_STATE_HISTORY:
			{
				if(m_HistoryList.results != null && m_HistoryList.results.presents != null)
				{
					total = m_HistoryList.results.presents.Length;
				}
				
			}
			break;
		}

		// Ceiling division with a floor of one page: a total of 0 gives 1, 40 gives 40/20 = 2, and
		// 45 gives 45/20 + 1 = 3.
		if(total == 0)
		{
			m_PageMax = 1;
		}
		else if(total % PRESENT_DISPLAY_MAX == 0)
		{
			m_PageMax = total / PRESENT_DISPLAY_MAX;
		}
		else
		{
			m_PageMax = total / PRESENT_DISPLAY_MAX + 1;
		}

		// Keeps the current page valid when the total shrinks, for example after the last item on
		// the final page is received.
		if(m_PageNow > m_PageMax)
		{
			m_PageNow = m_PageMax;
		}

		m_PageMaxText.text = m_PageMax.ToString();
		m_PageNowText.text = m_PageNow.ToString();
	}

	//残りページによって表示を切り替える
	private void SetButtonColor()
	{
		// Prev is enabled from page 2 up, and next only while pages remain: page 1 of 3 gives
		// false, true.
		bool prevflag = m_PageNow >= 2;
		bool nextflag = m_PageNow < m_PageMax;
		SetButtonColor(prevflag, nextflag);
	}

	//ボタンの色を変える
	private void SetButtonColor(bool prevflag, bool nextflag)
	{
		m_PagePrevButton.interactable = prevflag;
		m_PageNextButton.interactable = nextflag;
	}

	//プレゼントの履歴リストのデータをUIへ
	public void SetPresentHistoryList()
	{
		//以前のデータを消す
		for(int i = 0; i < m_PresentItemList.Count; ++i)
		{
			GameObject.DestroyImmediate(m_PresentItemList[i].gameObject);
		}
		m_PresentItemList.Clear();

		if(m_HistoryList.results != null)
		{
			if(m_HistoryList.results.presents != null)
			{
				
				// Slices the locally held history for the current page. Page 2 covers indices 20
				// to 39 and stops early at the array end, so a 45-entry history shows 20, 20 and
				// then 5 rows.
				for(int i = (m_PageNow - 1) * PRESENT_DISPLAY_MAX; i < m_PageNow * PRESENT_DISPLAY_MAX && i < m_HistoryList.results.presents.Length; ++i)
			    {
					GameObject obj;
					obj = (GameObject)Instantiate(m_HistoryListItem);

					cPresentListItem work = obj.GetComponent<cPresentListItem>();
					work.SetData(m_HistoryList.results.presents[i]);

					if(m_PresentListContents != null)
					{
						obj.transform.SetParent(m_PresentListContents.transform, false);
					}

					m_PresentItemList.Add(work);
					obj.SetActive(true);
				}
			}
		}

		SetPageNum();
		SetButtonColor();

		m_PresentListPanel.StopMovement();
		m_PresentListPanel.verticalNormalizedPosition = 1;
	}

	//受け取ったプレゼントのリストをセットする
	private void SetReceivePresentList()
	{
		//以前のデータを消す
		for(int i = 0; i < m_ReceiveItemList.Count; ++i)
		{
			GameObject.DestroyImmediate(m_ReceiveItemList[i].gameObject);
		}
		m_ReceiveItemList.Clear();

		// Builds the rows shown inside the receive popup from the last receive reply;
		// m_ReceiveList and its results must already be set, as Notify does before calling this.
		if(m_ReceiveList.results.result.received_presents != null)
		{
			for(int i = 0; i < m_ReceiveList.results.result.received_presents.Length; ++i)
			{
				GameObject obj;
				obj = (GameObject)Instantiate(m_ReceiveListItem);

				cPresentListItem work = obj.GetComponent<cPresentListItem>();
				work.SetReceiveData(m_ReceiveList.results.result.received_presents[i]);

				if(m_ReceiveListContents != null)
				{
					obj.transform.SetParent(m_ReceiveListContents.transform, false);
				}
				
				m_ReceiveItemList.Add(work);
				obj.SetActive(true);
			}
		}

		// Resets the scroll now and again each time the popup opens, through the Opened action
		// registered below.
		m_ReceiveListPanel.verticalNormalizedPosition = 1;
		//ポップアップが開いたときに、スクロールのY値を初期化
		m_ReceivePopup.AddEventAction(cPopup.eActionEventType.Opened, new UnityAction[] {
		() => {
			m_ReceiveListPanel.StopMovement();
			m_ReceiveListPanel.verticalNormalizedPosition = 1;
		}});
	}

	//リストを受け取る度にサーバーと通信する
	public void OnConnectPresentList()
	{
		// Requests the current page again; the reply comes back to Notify as PresentList.
		cSystem.ServerMgr.Connect_PresentList(this,m_PageNow);
	}

	//プレゼントを全て受け取るボタン
	public void OnPresentReceiveAll()
	{
		// No rows are shown, so there are no ids to send.
		if(m_PresentItemList.Count == 0)
		{
			return;
		}

		// Collects only the ids of the rows currently displayed, so receive-all covers just the
		// page the server last returned.
		int[] ids = new int[m_PresentItemList.Count];
		for(int i = 0; i < m_PresentItemList.Count; ++i)
		{
			ids[i] = m_PresentItemList[i].presentId;
		}

		cSystem.ServerMgr.Connect_PresentReceive(this,ids);
		// Tells Notify to show the popup listing what was received.
		isReceivePopup = true;
		TransitionFSM("TRANSITION");
	}

	//プレゼント単体を受け取るボタン
	public void OnPresentReceive(int id)
	{
		int[] ids = new int[]{id};
		cSystem.ServerMgr.Connect_PresentReceive(this,ids);
		// A single receive skips the list popup; Notify picks SWITCH_2 to show a message instead.
		isReceivePopup = false;
		TransitionFSM("TRANSITION");
	}

	//次のページボタンがタップされたら
	public void OnPageNext()
	{
		// Clamped to the last page. The receive tab then fetches that page from the server, while
		// the history tab re-slices its local list.
		m_PageNow++;
		if(m_PageNow > m_PageMax)
		{
			m_PageNow = m_PageMax;
		}

		switch(m_TabState)
		{
			case (int)eTabState.PRESENT_STATE_GET:
			{
				cSystem.ServerMgr.Connect_PresentList(this, m_PageNow);
			}
			break;

			case (int)eTabState.PRESENT_STATE_HISTORY:
			{
				SetPresentHistoryList();
				TransitionFSM("TRANSITION");
			}
			break;
		}
	}

	//前のページボタンがタップされたら
	public void OnPagePrev()
	{
		// Clamped at page 1 before reloading in the same two ways as OnPageNext.
		m_PageNow--;
		if(m_PageNow < 1)
		{
			m_PageNow = 1;
		}

		switch(m_TabState)
		{
			case (int)eTabState.PRESENT_STATE_GET:
			{
				cSystem.ServerMgr.Connect_PresentList(this, m_PageNow);
			}
			break;

			case (int)eTabState.PRESENT_STATE_HISTORY:
			{
				SetPresentHistoryList();
				TransitionFSM("TRANSITION");
			}
			break;
		}
	}

	public void OnTabChange(int state)
	{
		// state is compared against eTabState values as ints; any other value is stored and
		// nothing else changes.
		m_TabState = state;
		switch(m_TabState)
		{
			case (int)eTabState.PRESENT_STATE_GET:
			{
				// Puts the selected tab just after the frame in sibling order and the other tab
				// just before it, so the selected tab draws over the frame and the frame draws
				// over the other tab.
				m_tabPresent.transform.SafeSetSibling(m_tabFrame.transform.GetSiblingIndex() + 1);
				m_tabHistory.transform.SafeSetSibling(m_tabFrame.transform.GetSiblingIndex() - 1);

				m_tabPresent.interactable = false;
				m_tabHistory.interactable = true;

				m_AllButton.gameObject.SetActive(true);

				//リストをリセットしておく
				m_HistoryText.SetActive(false);
				// Switching tabs always starts from page 1 with an empty list until the new reply
				// arrives.
				m_PageNow = 1;
				for(int i = 0; i < m_PresentItemList.Count; ++i)
				{
					GameObject.DestroyImmediate(m_PresentItemList[i].gameObject);
				}
				m_PresentItemList.Clear();

				cSystem.ServerMgr.Connect_PresentList(this, m_PageNow);
			}
			break;

			case (int)eTabState.PRESENT_STATE_HISTORY:
			{
				m_tabHistory.transform.SafeSetSibling(m_tabFrame.transform.GetSiblingIndex() + 1);
				m_tabPresent.transform.SafeSetSibling(m_tabFrame.transform.GetSiblingIndex() - 1);

				m_tabPresent.interactable = true;
				m_tabHistory.interactable = false;

				m_AllButton.gameObject.SetActive(false);

				m_NoneText.SetActive(false);
				m_HistoryText.SetActive(true);

				//リストをリセットしておく
				m_PageNow = 1;
				for(int i = 0; i < m_PresentItemList.Count; ++i)
				{
					GameObject.DestroyImmediate(m_PresentItemList[i].gameObject);
				}
				m_PresentItemList.Clear();

				// History is fetched whole, with no page number, which is why paging on this tab
				// is done locally.
				cSystem.ServerMgr.Connect_PresentHistory(this);
			}
			break;
		}
	}

	//ロビーへ戻るボタン
	public void OnGotoLobby()
	{
		// Clearing the static reply keeps a later visit from seeing this visit's result.
		m_ReceiveList = null;
		cSystem.SceneCtrl.LoadScene("Lobby");
	}

	//タイトルへ戻るボタン
	public void OnGotoTitle()
	{
		m_ReceiveList = null;
		cSystem.SceneCtrl.LoadScene("Title");
	}

	//受け取ったプレゼントに選手・監督が含まれていればユニットリストを取得する
	public void OnConnectUnitList()
	{
		// Asks for the unit list only when at least one received present has a ballplayer or
		// manager appearance; otherwise the state machine moves on at once.
		Boolean sChackuFlag = false;
		if(m_ReceiveList != null && m_ReceiveList.results.result.received_presents != null)
		{
			for(int i = 0; i < m_ReceiveList.results.result.received_presents.Length ; ++i)
			{
				if(m_ReceiveList.results.result.received_presents[i].ballplayer_appearance != null ||
					m_ReceiveList.results.result.received_presents[i].manager_appearance != null )
				{
					sChackuFlag = true;
					break;
				}
			}
		}
		if(sChackuFlag){
			cSystem.ServerMgr.Connect_UnitList(this, cServerConnectManager.eGetPlayerManager.All ,
				cServerConnectManager.eGetPlayerManagerGrade.None, false, true, cServerConnectManager.eGetPlayerManagerGrade.None);
		}
		else
		{
			TransitionFSM("TRANSITION");
		}
	}

	//UnitListを受け取った際
	public void UnitListConnenctSuccess()
	{	
		// Rebuilds the shared player and manager data only when the reply and its results are
		// present, and transitions in every case.
		if(cGlobalData.m_UnitListData != null)
		{
			if(cGlobalData.m_UnitListData.results != null)
			{
				cGlobalData.CreateSenshuManagerData( cGlobalData.m_UnitListData );
			}
		}
		TransitionFSM("TRANSITION");
	}

	//ダイヤと通貨をセットする
	public void SetDaiyaAndMoney()
	{
		// Copies the diamond and money totals from the last receive reply into the saved user
		// data; call it only after a PresentReceive reply has set m_ReceiveList.
		cSystem.PrefMgr.UserData.Daiya = m_ReceiveList.results.result.diamond;
		cSystem.PrefMgr.UserData.Money = m_ReceiveList.results.result.money;
	}

	public override bool Notify(cMonoBehaviourEx subject)
	{
		// Each ConnectFinished entry carries the connection type in Argument[0] and the reply
		// object in Argument[1]. The reply is cast with as, so a mismatched type yields null.
		if(subject && subject.SubjectData!=null)
		{
			for(int idx = 0;idx<subject.SubjectData.Count();++idx)
			{
				cSubjectData.cData data = subject.SubjectData[idx];

				switch(data.Command)
				{
					case telvarenDefine.eSendType.ConnectFinished:
						cServerConnectManager.eConnectType iType = (cServerConnectManager.eConnectType)data.Argument[0];
						switch(iType)
						{
							case cServerConnectManager.eConnectType.PresentList:
							{
								m_PresentList = subject.SubjectData[idx].Argument[1] as cServerConnectManager.cReceivePresentList;
								SetPresentList();
								TransitionFSM("TRANSITION");
							}
							break;

							case cServerConnectManager.eConnectType.PresentReceive:
							{
								m_ReceiveList = subject.SubjectData[idx].Argument[1] as cServerConnectManager.cReceivePresentReceive;
								// A non-null jidou list of either kind flags the reply for
								// CheckJidouGousei.
								if(m_ReceiveList.results.result.jidou_ballplayers != null ||
								   m_ReceiveList.results.result.jidou_managers != null)
								{
									m_jidouGousei = true;
								}
								else
								{
									m_jidouGousei = false;
								}
								// Nothing was received: either every pending item was handled
								// without error, or every item failed.
								if(m_ReceiveList.results.result.received_presents == null ||
								   m_ReceiveList.results.result.received_presents.Length == 0)
								{
									// No error presents and zero overflow and expiration counts
									// are treated as success and go to SWITCH_1.
									if(m_ReceiveList.results.result.error_presents == null &&
									   m_ReceiveList.results.result.receive_status.overflow == 0 &&
									   m_ReceiveList.results.result.receive_status.expiration == 0
									)
									{
										//全部受け取り成功（日時指定プレゼントを除く）
										TransitionFSM("SWITCH_1");
									}
									else
									{				//注：例外的な表示形式
										// Example: expiration 2 and overflow 1 give 2 | 1 = 3, the
										// combined message. error_presents set with both counts
										// zero gives 0 and the generic message.
										int errorType = (int)ePresentErrorCodeType.None;
										if(m_ReceiveList.results.result.receive_status.expiration > 0)
										{
											errorType |= (int)ePresentErrorCodeType.DateOver;
										}
										if(m_ReceiveList.results.result.receive_status.overflow > 0)
										{
											errorType |= (int)ePresentErrorCodeType.ItemMax;
										}
										switch(errorType)
										{
											case (int)ePresentErrorCodeType.ItemMax:
												m_ReceiveZeroPopup.SetMessage( cPopup.eAccessType.Body,"アイテム所持数が上限に達しているため\n受け取れませんでした。");
												break;
											case (int)ePresentErrorCodeType.DateOver:
												m_ReceiveZeroPopup.SetMessage( cPopup.eAccessType.Body,"受け取り期限が過ぎたため\n受け取れませんでした。");
												break;
											case (int)( ePresentErrorCodeType.ItemMax | ePresentErrorCodeType.DateOver ):
												m_ReceiveZeroPopup.SetMessage( cPopup.eAccessType.Body,"所持数が上限に達しているアイテムと\n受け取り期限が過ぎたアイテムを\n受け取れませんでした。");
												break;
											default:
												m_ReceiveZeroPopup.SetMessage( cPopup.eAccessType.Body,"アイテムを受け取れませんでした。");
												break;
										}
										//ポップアップを出す
										TransitionFSM( "SWITCH_3" );
									}
									// Leaves the PresentReceive case, so no receive list is built
									// when nothing was received.
									break;
								}
								
								// Receive-all builds the list and opens the popup; a single
								// receive only shows a message.
								if(isReceivePopup)
								{
									
									SetReceivePresentList();//リストの作成
									TransitionFSM("SWITCH_1");//ポップアップ
								}
								else
								{
									TransitionFSM("SWITCH_2");//ポップアップ無しでメッセージを出す
								}
							}
							break;

							case cServerConnectManager.eConnectType.PresentHistory:
							{
								m_HistoryList = subject.SubjectData[idx].Argument[1] as cServerConnectManager.cReceivePresentHistory;
								SetPresentHistoryList();
								TransitionFSM("TRANSITION");
							}
							break;
							//ユニットリストを受け取る通信
							case cServerConnectManager.eConnectType.UnitList:
								// Stored in shared global data before UnitListConnenctSuccess
								// reads it back.
								cGlobalData.m_UnitListData = subject.SubjectData[idx].Argument[1] as cServerConnectManager.cReceiveUnitList;
								UnitListConnenctSuccess();
								break;
						}
						break;
				}
			}
		}

		return base.Notify( subject );
	}

	/// <summary>
	/// Requests page 1 before base initialisation runs; the result of base.OnInitialize is not
	/// used, and true is always returned.
	/// </summary>
	protected override bool OnInitialize()
	{
		// 初回呼び出し.

		cSystem.ServerMgr.Connect_PresentList(this, 1);

		if(base.OnInitialize())
		{
			
		}

		return ( true );
	}

	/// <summary>
	/// Chooses SWITCH_1 when the last receive reply flagged jidou lists, and TRANSITION otherwise.
	/// </summary>
	private void CheckJidouGousei()
	{
		if(m_jidouGousei)
		{
			TransitionFSM("SWITCH_1");
		}
		else
		{
			TransitionFSM("TRANSITION");
		}
	}
}
