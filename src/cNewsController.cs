/*
 * Drives the news screen: it asks the server for the news list, builds one list row per news entry
 * and a banner carousel from the reply, and opens a selected entry in a web view. Server replies
 * arrive through Notify, which stores the list, rebuilds the UI and fires the FSM "TRANSITION"
 * event. Clicking a row records the entry in m_ShowNews and sends an open request, and ShowWebView
 * later reads that same field for its address. Banner rows and their indicator toggles are created
 * together in two lists, so the same index addresses both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;
using Library.Common;
using Library.DesignPattern;

public class cNewsController : cActor {
	//Prefabs関連
	private GameObject m_Prefab;
	/// <summary>
	/// Set by OnClickNews and read by ShowWebView for the page address.
	/// </summary>
	private cServerConnectManager.cReceiveNewsList.cResultInfo.cNewsInfo m_ShowNews;

	private GameObject m_OkSE;
	private GameObject m_NgSE;

	[Header("バナー")]
	[SerializeField]
	private GameObject m_BannarTop;
	[SerializeField]
	private cScrollRectFixed m_BannarPanel;
	[SerializeField]
	private cInfiniteScroll m_BannarInfiniteScroll;
	[SerializeField]
	private GameObject m_BannarContents;
	[SerializeField]
	private GameObject m_BannarItem;
	[SerializeField]
	private GameObject m_BannarSuggestContents;
	[SerializeField]
	private GameObject m_BannarSuggestItem;


	[Header("お知らせ一覧")]
	[SerializeField]
	private ScrollRect m_NewsListPanel;
	[SerializeField]
	private GameObject m_NewsListContents;
	[SerializeField]
	private GameObject m_NewsListItem;

	[Header("お知らせ詳細")]
	[SerializeField]
	private GameObject m_NewsDetailTitle;
	[SerializeField]
	private RectTransform m_WebViewRect;

	/// <summary>
	/// Holds the latest server reply; row and banner click handlers read it at click time, not when
	/// the row was built.
	/// </summary>
	cServerConnectManager.cReceiveNewsList m_NewsList = new cServerConnectManager.cReceiveNewsList();
	private List<cNewsListItem> m_NewsItemList = new List<cNewsListItem>();
	private List<GameObject> m_BannarItemList = new List<GameObject>();
	/// <summary>
	/// One indicator toggle per banner, in the same order as m_BannarItemList, so index i marks
	/// banner i.
	/// </summary>
	private List<Toggle> m_BannarSuggestItemList = new List<Toggle>();
    //--------------------------------------------------------------
    /*!
     * 
     * @brief   初期化
     * @param   
     * @param   
     * @return  なし
    */
    //--------------------------------------------------------------
    protected override void Start() {
		base.Start();

		// Sound prefabs are loaded once here; if a load fails the field stays null and the
		// matching play method does nothing.
		m_OkSE = Resources.Load("Prefab/Audio/SE/se1") as GameObject;
		m_NgSE = Resources.Load("Prefab/Audio/SE/se2") as GameObject;

		cGoogleAnalytics.SetEvent("Information", "Top", string.Empty, 0);
    }

	private void OnInit()
    {
		// Only starts the server request; the UI is built when the reply reaches Notify.
		OnConnectNewsList();

	}
    //--------------------------------------------------------------
    /*!
     * 
     * @brief   閉じる
     * @param   
     * @param   
     * @return  なし
    */
    //--------------------------------------------------------------
    public void Close() {
		// Without a current scene there is no FSM to send the back event to, so the call does
		// nothing.
		if(cSystem.SceneCtrl.Scene != null) {
            //遷移
			cSystem.SceneCtrl.Scene.TransitionFSM("HEADER_BACK");
        }
    }

	//--------------------------------------------------------------
	/*!
	 * 
	 * @brief   通知
	 * @param   subject 通知者
	 * @param   
	 * @return  なし
    */
	//--------------------------------------------------------------
	public override bool Notify(cMonoBehaviourEx subject) {
		// Each entry is handled in order; only ConnectFinished commands are acted on, and
		// Argument[0] tells which request finished.
		if(subject != null && subject.SubjectData != null) {
			for(int i = 0; i < subject.SubjectData.Count(); i++) {
				cSubjectData.cData d = subject.SubjectData[i];
				telvarenDefine.eSendType type = d.Command;

				switch(type) {
					case telvarenDefine.eSendType.ConnectFinished: {
							switch((cServerConnectManager.eConnectType)d.Argument[0]) {
								case cServerConnectManager.eConnectType.InformationList:
									// Argument[1] carries the reply for a list request; the news
									// list is rebuilt on every reply, while SetBannarList returns
									// early after its first run.
									m_NewsList = subject.SubjectData[i].Argument[1] as cServerConnectManager.cReceiveNewsList;

									// お知らせリスト作成.
									SetNewsList();

									// バナーリスト作成.
									SetBannarList();

									// 遷移.
									TransitionFSM("TRANSITION");
									break;
								case cServerConnectManager.eConnectType.InformationOpen:
									// 遷移.
									TransitionFSM("TRANSITION");
									break;
							}
						}
						break;
					default:
						break;
                }
			}
		}

		// The reply handling above runs before this check; if the check fails, base.Notify is
		// skipped and false is returned.
		if(!telvarenUtility.CheckNotifyConnectError(subject)) {
			return false;
        }

		return base.Notify(subject);
    }

	//サーバープログラムへの要求
	//--------------------------------------------------------------
    /*!
     * 
     * @brief   お知らせ一覧取得API
     * @param   
     * @param   
     * @return  なし
    */
    //--------------------------------------------------------------
	public void OnConnectNewsList() {
		cSystem.ServerMgr.Connect_InformationList(this);
	}

	//--------------------------------------------------------------
	/*!
	 * 
	 * @brief   お知らせ一覧表示
	 * @param   
	 * @param   
	 * @return  なし
	*/
	//--------------------------------------------------------------
	public void SetNewsList() {
		//前のを削除する
		for(int i = 0; i < m_NewsItemList.Count; i++) {
			// DestroyImmediate removes the old rows at once, so they are gone before the new rows
			// are parented to the same content object.
			DestroyImmediate(m_NewsItemList[i].gameObject);
        }
		m_NewsItemList.Clear();

		// A null news array leaves the list empty but still scrolls it to the top.
		if(m_NewsList.results.news != null) {
			for(int i=0; i<m_NewsList.results.news.Length; i++) {
				var instance = Instantiate(m_NewsListItem) as GameObject;
				cNewsListItem item = instance.GetComponent<cNewsListItem>();
				//数値入力
				item.SetData(m_NewsList.results.news[i]);
				//ボタンCB
				int index = i;
				// The loop variable is copied into index because a C# for loop shares one i among
				// all closures; without the copy every button would use the final value, one past
				// the array end.
				item.showButton.onClick.AddListener(
					() => {
						OnClickNews(instance, m_NewsList.results.news[index]);
					});
				//親の設定
				if(m_NewsListContents != null) {
					instance.transform.SetParent(m_NewsListContents.transform,false);
				}
				m_NewsItemList.Add(item);
				instance.SetActive(true);
			}
		}
		//一番上を表示する
		m_NewsListPanel.verticalNormalizedPosition = 1;
	}

	//お知らせを選択した時
	public void OnClickNews(GameObject go,cServerConnectManager.cReceiveNewsList.cResultInfo.cNewsInfo newsinfo) {
		m_ShowNews = newsinfo;

		// The reply comes back through Notify as InformationOpen, which only fires the FSM
		// transition.
		cSystem.ServerMgr.Connect_InformationOpen(this, m_ShowNews.id);
	}

	public void ShowWebView() {
		cWebViewController webview = m_WebViewRect.GetComponent<cWebViewController>();
		//WebViewControllerが取得できなかったらつける(だが、なかったときはおかしい)
		if(webview == null) {
			webview = m_WebViewRect.gameObject.AddComponent<cWebViewController>();
		}
		// An empty url falls back to a fixed default page; any other value is opened as given.
		if(m_ShowNews.url == string.Empty) {
			webview.Show("http://news.example", m_WebViewRect);
		}
		else {
			webview.Show(m_ShowNews.url, m_WebViewRect);
		}
	}

	public void OnCloseWebView() {
		cWebViewController webview = m_WebViewRect.GetComponent<cWebViewController>();
		if(webview != null) {
			webview.Close();
		}
	}
	//--------------------------------------------------------------
	/*!
	 * 
	 * @brief   バナーリスト
	 * @param   
	 * @param   
	 * @return  なし
	*/
	//--------------------------------------------------------------
	public void SetBannarList() {
		// Banners are built once per controller; later list replies keep the first set, which also
		// stops the scroll listener below from being added twice.
		if(m_BannarItemList.Count > 0) {
			return;
		}

		//何もないなら表示しない
		if(m_NewsList.results.bannar_data == null || m_NewsList.results.bannar_data.Length == 0) {
			if(m_BannarTop != null) {
				m_BannarTop.SetActive(false);
            }
			return;
        }

		if(m_BannarTop != null) {
			m_BannarTop.SetActive(true);

		}

		int count = 0;
		if(m_NewsList.results.bannar_data != null) {
			for (int i = 0; i < m_NewsList.results.bannar_data.Length; i++) {
				GameObject instance = Instantiate(m_BannarItem) as GameObject;
				cNewsListItem item = instance.GetComponent<cNewsListItem>();
				int index = i;
				item.showButton.onClick.AddListener(
					() => {
						OnClickBannar(m_NewsList.results.bannar_data[index]);
					});
				//親の設定
				if(m_BannarContents != null) {
					instance.transform.SetParent(m_BannarContents.transform,false);
				}
				// Each banner gets its indicator toggle in the same pass, keeping both lists
				// index-aligned.
				GameObject instance_tg = Instantiate(m_BannarSuggestItem) as GameObject;
				Toggle suggest_tg = instance_tg.GetComponent<Toggle>();
				m_BannarSuggestItemList.Add(suggest_tg);
				//親の設定
				if(m_BannarSuggestContents != null) {
					instance_tg.transform.SetParent(m_BannarSuggestContents.transform,false);
				}
				m_BannarItemList.Add(instance);

				instance.SetActive(true);
				count++;
			}
		}

		// When the carousel's centered item changes, the toggle at the carousel's current Index is
		// switched on.
		m_BannarInfiniteScroll.OnCenterChangingItem.AddListener(
			go => {
				SetBannaerSuggest(m_BannarInfiniteScroll.Index);
			}
		);

		//表示
		m_BannarPanel.gameObject.SetActive(true);
	}

	//バナーを選択した
	public void OnClickBannar(cServerConnectManager.cReceiveNewsList.cResultInfo.cBannarInfo bannarinfo) {
		// The url field is used as a destination key; a value matching none of the three cases
		// does nothing.
		switch(bannarinfo.url) {
			case "Lobby"://ホーム
				// Needs an object named SceneLobby with a cSceneLobby component in the loaded
				// scene.
				GameObject.Find("SceneLobby").GetComponent<cSceneLobby>().OnGotoHome();
				break;
			case "Present"://プレゼント
				cSystem.SceneCtrl.LoadScene("Present", true);
				break;
			case "Gacha"://ガチャ
				GameObject.Find("SceneLobby").GetComponent<cSceneLobby>().OnGotoGacha();
				break;
		}
	}

	//バナーの提案
	public void SetBannaerSuggest(int num) {
		// An index at or past the toggle count is ignored.
		if(num < m_BannarSuggestItemList.Count) {
			m_BannarSuggestItemList[num].isOn = true;
		}
	}

	public void OnClickPlaySeOk()
    {
		if(m_OkSE != null)
		{
			// A new instance of the sound prefab is created on each press, and its AudioSource is
			// played as a master-type sound.
			GameObject windowSE = Instantiate(m_OkSE) as GameObject;
			AudioSource audio = windowSE.GetComponent<AudioSource>();
			cSystem.AudioMgr.Play(audio, cAudioManager.eSoundType.Master);
		}
	}
	public void OnClickPlaySeNg()
	{
		if(m_NgSE != null) {
			GameObject windowSE = Instantiate(m_NgSE) as GameObject;
			AudioSource audio = windowSE.GetComponent<AudioSource>();
			cSystem.AudioMgr.Play(audio, cAudioManager.eSoundType.Master);
		}
	}
}//class cNewsController : cActor {
