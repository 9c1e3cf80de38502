/*
 * Shows the big league weekly ranking. OnInit reuses a locally cached ranking while its next
 * summary time has not passed; otherwise it asks the server for fresh data. SetRinkingData stores
 * the three lists in a cRankingInfo indexed by eRankingType. It also fills the date texts and rank
 * numbers and works out a scroll position that brings the player's own row into view. It writes
 * the result back to the cache when is_save is true. The FSM actions OnTop50, OnMyRanking and
 * OnPrevRanking then pick which list the scroll controller shows through SetRankingType.
 */
using Library.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ビッグリーグランキング.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Ranking")]
public sealed class cBigLeagueRanking : cActor 
{
	//==============================================
	#region Properties
	//==============================================
	public cBigLeagueRankingListController ScrollController
	{
		get { return m_ScrollController; }
	}

	private string LocalBytesPath
	{
		get
		{
			// Built once and cached; the file name is appended directly to the cache directory
			// string.
			if (string.IsNullOrEmpty(m_LocalBytesPath))
			{
				m_LocalBytesPath = cSystem.IOMgr.GetDirectory(cIOManager.eDirectory.Cache) + "bgrk.bytes";
			}
			return m_LocalBytesPath;
		}
	}
	//==============================================
	#endregion
	//==============================================


	//==============================================
	#region SerializeFields
	[SerializeField]
	private cBigLeagueRankingListController m_ScrollController;

	/// <summary>
	/// Shows the reset date as year/month/day.
	/// </summary>
	[SerializeField]
	private Text m_SummaryTime;

	/// <summary>
	/// Shows the next summary time as hours and minutes.
	/// </summary>
	[SerializeField]
	private Text m_NextSummaryTime;

	[SerializeField]
	private cNumber m_RankingNumber;

	[SerializeField]
	private cNumber m_PrevRankingNumber;

	[SerializeField]
	private Text m_RankingSwitchText;
	#endregion
	//==============================================

	//==============================================
	#region Fields
	private cRankingInfo m_Info;
	//リストモード.
	private eRankingType m_RankingMode;

	//自身のランキング情報保存先.
	private string m_LocalBytesPath = string.Empty;

	//自身のスクロール位置.
	private float m_MyRankingScrollPosition = 0.5f;
	//==============================================
	#endregion
	//==============================================

	//==============================================
	#region Functions


	//--------------------------------------------------
	#region 以下 Public関数.
	/// <summary>
	/// 初期化完了.
	/// </summary>
	public void CompleteInitialize()
	{
		TransitionFSM("TRANSITION");
	}

	/// <summary>
	/// ランキングデータ受け取り.
	/// </summary>
	public void SetRinkingData(System.DateTime reset_date, System.DateTime next_summary, 
		int ranking_num, cServerConnectManager.cReceiveBigLeagueRanking.cResultInfo.cRankingListInfo[] highest_list,
		cServerConnectManager.cReceiveBigLeagueRanking.cResultInfo.cRankingListInfo[] peripheral_list, 
		cServerConnectManager.cReceiveBigLeagueRanking.cResultInfo.cRankingListInfo[] prevranking_list, int prev_num, bool is_save = true)
	{
		// Message tells when the next summary happens; it is reused by the pre-summary popup
		// below.
		m_Info = new cRankingInfo
		{
			ResetDate = reset_date,
			NextSummaryDate = next_summary,
			Ranking = ranking_num,
			Message = next_summary.ToString("HH時mm分") + "に集計されます",
			PrevRanking= prev_num,
		};
		// The outer array is sized by the count of eRankingType names (three) and indexed by enum
		// value: Highest 0, Peripheral 1, PrevWeek 2.
		m_Info.RankingList = new cServerConnectManager.cReceiveBigLeagueRanking.cResultInfo.cRankingListInfo[System.Enum.GetNames(typeof(eRankingType)).Length][];
		m_Info.RankingList[(int)eRankingType.Highest] = highest_list;
		m_Info.RankingList[(int)eRankingType.Peripheral] = peripheral_list;
		m_Info.RankingList[(int)eRankingType.PrevWeek] = prevranking_list;

		//バトル更新日時.
		if (m_SummaryTime)
		{
			m_SummaryTime.text = reset_date.ToString("yyyy/MM/dd");
		}
		//バトル集計日時.
		if (m_NextSummaryTime)
		{
			m_NextSummaryTime.text = next_summary.ToString("HH時mm分");
		}
		//自分ランキング.
		if (ranking_num > 100)
		{
			cNumber.SetLabelString(ref m_RankingNumber, "<size=32>101位以下</size>");
		}
		else if (ranking_num > 0)
		{
			cNumber.Create(ref m_RankingNumber, ranking_num);
		}
		else
		{
			cNumber.SetLabelString(ref m_RankingNumber, "未参加");
		}

		if (prev_num > 100)
		{
			cNumber.SetLabelString(ref m_PrevRankingNumber, "<size=32>101位以下</size>");
		}
		else if (prev_num > 0)
		{
			cNumber.Create(ref m_PrevRankingNumber, prev_num);
		}
		else
		{
			cNumber.SetLabelString(ref m_PrevRankingNumber, "未参加");
		}

		//先週のランキングが空なら、先週のランキング欄を止めてしまう.
		if (prevranking_list != null && prevranking_list.Length == 0 && m_RankingSwitchText != null)
		{
			m_RankingSwitchText.transform.parent.gameObject.SetActive(false);
		}

		//自分のランキングデータがあったら、そこまでスクロールする.
		if (peripheral_list != null)
		{
			for(int i = 0; i < peripheral_list.Length; i++)
			{
				// Only the first row matching the saved user id is used.
				if (peripheral_list[i].user_id == cSystem.PrefMgr.SaveData.UserID)
				{
					var listLength = peripheral_list.Length;
					// Two items are taken off the controller's instance count before it is halved.
					var instanceCount = m_ScrollController.GetInstantetrItemCount() - 2;
					//上側に近ければ1へ.
					if (i < instanceCount / 2)
					{
						m_MyRankingScrollPosition = 1;
					}
					else if((listLength - i - 1) < (instanceCount / 2))
					{
						m_MyRankingScrollPosition = 0;
					}
					else
					{
						//総アイテムからインスタンスアイテムを引く
						//自分のランキングから半分を引いて、
						//そのインデックスから割合を求める.
						var diff = listLength - instanceCount;
						if (diff > 0)
						{
							m_MyRankingScrollPosition = Mathf.Clamp01(1f - (float)(i - (instanceCount / 2)) / (float)diff);
						}
						else
						{
							// With diff zero or less every row fits, so the list stays at the top.
							m_MyRankingScrollPosition = 1;
						}
					}
					break;
				}
			}
		}

		//どちらかがNULL の場合, 集計前処理なので、ポップアップを表示.
		if (peripheral_list == null || highest_list == null)
		{
			var popup = telvarenUtility.CreateDefaultPopup();
			if (popup)
			{
				popup.SetMessage(cPopup.eAccessType.Caption, "確認");
				popup.SetMessage(cPopup.eAccessType.Body, m_Info.Message);
				popup.SetMessage(cPopup.eAccessType.Right, "OK");
				popup.Open();
			}
		}	

		// The cache path passes false, so restored data is not written back over its own file.
		if (is_save)
		{
			//ローカルに保存する.
			cSystem.IOMgr.Write(LocalBytesPath, m_Info, true);
		}
	}

	/// <summary>
	/// ランキング表示モード切替.
	/// </summary>
	public void SetRankingType(eRankingType type, float default_position)
	{
		//表示モードの切替.
		m_RankingMode = type;

		//リスト変更処理.
		if (m_ScrollController && m_Info != null && m_Info.RankingList != null)
		{			
			// A type index past the end of the list array hands the controller null.
			m_ScrollController.SetListData((int)type >= m_Info.RankingList.Length ? null : m_Info.RankingList[(int)type], false);
			m_ScrollController.SetScrollValue(default_position);
		}
	}
	#endregion
	//--------------------------------------------------


	//==============================================
	#region 以下 FSM Action

	/// <summary>
	/// 初期化.
	/// </summary>
	private void OnInit()
	{
		// Nothing loads unless a scene controller and a current scene exist.
		if (cSystem.SceneCtrl && cSystem.SceneCtrl.Scene)
		{
			cGoogleAnalytics.SetEvent(cGoogleAnalytics.eCategoryType.BigLeague, cGoogleAnalytics.eActionType.Ranking, string.Empty, 0);

			//ローカルに保存されているかどうか？
			if (System.IO.File.Exists(LocalBytesPath))
			{
				var data = cSystem.IOMgr.Read<cRankingInfo>(LocalBytesPath, true);

				// A comparison with Ticks of zero or less counts as before the summary. Only then
				// is the cached data shown without a server call and CompleteInitialize called
				// directly. Unreadable or expired data goes to the server instead.
				if (data != null && cUnixTimeUtility.CompareTimeNow(data.NextSummaryDate).Ticks <= 0 /* 集計前.*/)
				{
					//リスト情報を取得.
					this.SetRinkingData(data.ResetDate, data.NextSummaryDate, data.Ranking, 
						data.RankingList[(int)eRankingType.Highest], 
						data.RankingList[(int)eRankingType.Peripheral],
						data.RankingList[(int)eRankingType.PrevWeek], 
						data.PrevRanking,
						false);
					this.CompleteInitialize();
				}
				else /* 集計後 */
				{
					//最新値を送信.
					cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
					// In the server paths CompleteInitialize is not called here.
					cSystem.ServerMgr.Connect_BigLeagueRanking(cSystem.SceneCtrl.Scene);
				}
			}
			else
			{
				cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
				cSystem.ServerMgr.Connect_BigLeagueRanking(cSystem.SceneCtrl.Scene);
			}
		}
	}

	/// <summary>
	/// 上位50位.
	/// </summary>
	private void OnTop50()
	{
		if (m_RankingSwitchText != null)
		{
			// The label names the list the switch leads to: while this week's top is shown it
			// offers last week's result.
			m_RankingSwitchText.text = "先週の結果";
		}
		this.SetRankingType(eRankingType.Highest, 1.0f);
	}

	/// <summary>
	/// 自分周辺のランキング.
	/// </summary>
	private void OnMyRanking()
	{
		// Uses the position worked out in SetRinkingData, or 0.5 if the player's row was not
		// found.
		this.SetRankingType(eRankingType.Peripheral, m_MyRankingScrollPosition);
	}

	/// <summary>
	/// 先週のランキング.
	/// </summary>
	private void OnPrevRanking()
	{
		if (m_RankingSwitchText != null)
		{
			// While last week is shown, the switch offers this week's result.
			m_RankingSwitchText.text = "今週の結果";
		}
		this.SetRankingType(eRankingType.PrevWeek, 1.0f);
	}
	#endregion
	#endregion
	//==============================================


	//==============================================
	#region Sub Components

	/// <summary>
	/// ビッグリーグランキング情報.
	/// </summary>
	private sealed class cRankingInfo
	{
		/// <summary>
		/// リセット日時.
		/// </summary>
		public System.DateTime ResetDate
		{
			get;
			set;
		}

		/// <summary>
		/// 次回の集計日時.
		/// </summary>
		public System.DateTime NextSummaryDate
		{
			get;
			set;
		}

		/// <summary>
		/// ランキング順位.
		/// </summary>
		public int Ranking
		{
			get;
			set;
		}

		/// <summary>
		/// メッセージ.
		/// </summary>
		public string Message
		{
			get;
			set;
		}

		/// <summary>
		/// A jagged array indexed by eRankingType, written to and read from the cache file with the
		/// rest of this object.
		/// </summary>
		public cServerConnectManager.cReceiveBigLeagueRanking.cResultInfo.cRankingListInfo[][] RankingList
        {
            get;
            set;
        }

		/// <summary>
		/// 前回の順位.
		/// </summary>
		public int PrevRanking
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Values double as indices into RankingList, so reordering or inserting members changes which
	/// stored list each mode reads, including lists in existing cache files.
	/// </summary>
	public enum eRankingType
	{
		Highest,
		Peripheral,
		PrevWeek,
	}
	#endregion
	//==============================================
}
