/*
 * Drives the big league battle record screen with three tabs: performance totals, attack battles
 * and defence battles. OnInit logs an event and, when a scene exists, shows the blocking indicator
 * and requests the record. SetInformation fills the totals, win rate, rank badge and rank comment,
 * stores both battle lists in m_PastList, then fires "TRANSITION". Tab toggles are turned into FSM
 * transitions. The state handlers OnPerformance, OnAttack and OnDefence call SetTab to switch
 * panels, and the last two fill the shared battle list from the stored arrays.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

///---------------------------
/// <summary>
/// ビッグリーグ: 戦歴.
/// </summary>
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Past")]
[DisallowMultipleComponent]
public sealed class cBigLeaguePast : cActor
{
	#region Inner instance.
	/// <summary> Tab type. </summary>
	enum eTabGroupType
	{
		Performance,
		Attack,
		Defence,
	}
	/// <summary> Past type. </summary>
	enum ePastType
	{
		Attack,
		Defence,
	}
	#endregion

	#region Variable.
	[Header("設定")]
	[SerializeField]
	private cStringListSetting m_RankCommentSetting;
    [SerializeField]
    private GameObject m_Performance;
    [SerializeField]
    private GameObject m_ScrollView;
	[SerializeField]
	private ToggleGroup m_TabToggleGroup;
	/// <summary>
	/// Indexed by eTabGroupType. OnValidate keeps the length equal to the enum count, which is 3.
	/// </summary>
	[SerializeField, TooltipAttribute("Element 0:成績\nElement 1:攻撃戦\nElement 2:防御戦")]
	[Header("タブ関連")]
	private RectTransform[] m_Tab = new RectTransform[System.Enum.GetNames(typeof(eTabGroupType)).Length];

	[SerializeField]
    [Header("成績")]
    private cNumber m_PerformTotalBattle;
    [SerializeField]
    private cNumber m_PerformTotalWin;
    [SerializeField]
    private cNumber m_PerformTotalLose;
    [SerializeField]
    private cNumber m_PerformTotalDraw;
    [SerializeField]
	private cText m_PerformWinPercent;
	[SerializeField]
	private Image m_PerformRank;
	[SerializeField]
	private cText m_PerformComment;
    [SerializeField]
    private GameObject m_PerformManager;
    [SerializeField, Tooltip("リスト制御")]
	[Header("対戦者関連")]
	private cBigLeagueBattleListController m_BattleListCtrl;
	[SerializeField]
	private Text m_BattleNoneText;

    private eTabGroupType m_NowMode;
    /// <summary>
    /// Holds one slot per ePastType (Attack 0, Defence 1). Both slots stay null until
    /// SetInformation runs.
    /// </summary>
    private cServerConnectManager.cReceiveBigLeagueRecord.cResultInfo.cUserInfo[][] m_PastList = new cServerConnectManager.cReceiveBigLeagueRecord.cResultInfo.cUserInfo[System.Enum.GetNames(typeof(ePastType)).Length][];
	#endregion

	#region Functions.
	/// <summary>
	/// Fills the shared battle list controller with the stored attack or defence array. A null slot
	/// leaves the list unchanged. An empty array shows the "none" text and still hands the empty
	/// array to the controller.
	/// </summary>
	private void CreatePastList(ePastType type)
	{
		if (m_PastList == null || !m_BattleListCtrl)
		{
			return;
		}
		cServerConnectManager.cReceiveBigLeagueRecord.cResultInfo.cUserInfo[] list = m_PastList[(int)type];
		if (list == null)
		{
			return;
		}

		m_BattleNoneText.SafeSetActivate(list.Length == 0);
		m_BattleListCtrl.SetListData(list);
	}
	/// <summary>
	/// ランキングセット.
	/// </summary>
	public void SetInformation(int win_count, int lose_count, int draw_count, int total_count, cServerConnectManager.cReceiveBigLeagueRecord.cResultInfo.cUserInfo[] attack_list, cServerConnectManager.cReceiveBigLeagueRecord.cResultInfo.cUserInfo[] defence_list)
	{
		cNumber.Create(ref m_PerformTotalBattle, total_count);
		cNumber.Create(ref m_PerformTotalWin, win_count);
		cNumber.Create(ref m_PerformTotalLose, lose_count);
		cNumber.Create(ref m_PerformTotalDraw, draw_count);
		if (m_PerformWinPercent)
		{
			// A zero total is guarded to give 0.0 instead of dividing by zero. For example, 7 wins
			// of 20 battles gives 0.35.
			m_PerformWinPercent.SetMessage(total_count != 0 ? (float)win_count / total_count : 0.0f, 3);
		}
		// Stays -1 when m_PerformRank is unset or the saved rank matches none of the cases, and
		// the rank comment is then skipped.
		int rank_no = -1;
		if (m_PerformRank)
		{
			string assetName = string.Empty;
			string code = string.Empty;
			// rank_no runs 0 to 17 in the order C1–C5, B1–B5, A1–A3, S1–S3, SS, SSS, and indexes
			// m_RankCommentSetting.Data, so that list needs an entry for each of these in this
			// order. C and B ranks use sheet bigleague_rank_0 and the rest use bigleague_rank_1.
			// For example, B2 gives sprite "RANK_220px_BB".
			switch (cSystem.PrefMgr.SaveData.BigLeagueRank)
			{
				case "C1":
					rank_no = 0;
					code = "C";
					assetName = "bigleague_rank_0";
					break;
				case "C2":
					rank_no = 1;
					code = "CC";
					assetName = "bigleague_rank_0";
					break;
				case "C3":
					rank_no = 2;
					code = "CCC";
					assetName = "bigleague_rank_0";
					break;
				case "C4":
					rank_no = 3;
					code = "C4";
					assetName = "bigleague_rank_0";
					break;
				case "C5":
					rank_no = 4;
					code = "C5";
					assetName = "bigleague_rank_0";
					break;
				case "B1":
					rank_no = 5;
					code = "B";
					assetName = "bigleague_rank_0";
					break;
				case "B2":
					rank_no = 6;
					code = "BB";
					assetName = "bigleague_rank_0";
					break;
				case "B3":
					rank_no = 7;
					code = "BBB";
					assetName = "bigleague_rank_0";
					break;
				case "B4":
					rank_no = 8;
					code = "B4";
					assetName = "bigleague_rank_0";
					break;
				case "B5":
					rank_no = 9;
					code = "B5";
					assetName = "bigleague_rank_0";
					break;
				case "A1":
					rank_no = 10;
					code = "A";
					assetName = "bigleague_rank_1";
					break;
				case "A2":
					rank_no = 11;
					code = "AA";
					assetName = "bigleague_rank_1";
					break;
				case "A3":
					rank_no = 12;
					code = "AAA";
					assetName = "bigleague_rank_1";
					break;
				case "S1":
					rank_no = 13;
					code = "S";
					assetName = "bigleague_rank_1";
					break;
				case "S2":
					rank_no = 14;
					code = "S2";
					assetName = "bigleague_rank_1";
					break;
				case "S3":
					rank_no = 15;
					code = "S3";
					assetName = "bigleague_rank_1";
					break;
				case "SS":
					rank_no = 16;
					code = "SS";
					assetName = "bigleague_rank_1";
					break;
				case "SSS":
					rank_no = 17;
					code = "SSS";
					assetName = "bigleague_rank_1";
					break;
			}
			Library.Common.telvarenDefine.cSubAssetBundleInfo subInfo = new Library.Common.telvarenDefine.cSubAssetBundleInfo("atlas/bigleague", assetName, "RANK_220px_" + code);
			cGraphicAutoBind autoBind = cGraphicAutoBind.Create(m_PerformRank, subInfo);
			autoBind.OnLoadFinished = () =>
			{
				// Runs once the sprite has loaded and sizes the image to the sprite's own pixel
				// size.
				m_PerformRank.SetNativeSize();
			};
		}
		if (m_RankCommentSetting && m_PerformComment && rank_no != -1)
		{
			m_PerformComment.SetMessage(m_RankCommentSetting.Data[rank_no]);
		}
		// The array is created with two slots, so both assignments happen. A null list argument
		// leaves its slot null, and CreatePastList then skips it.
		if (m_PastList != null)
		{
			if (m_PastList.Length > 0)
			{
				m_PastList[(int)ePastType.Attack] = attack_list;
			}
			if (m_PastList.Length > 1)
			{
				m_PastList[(int)ePastType.Defence] = defence_list;
			}
		}
		// The lists are stored before this transition, so the tab states entered afterwards can
		// read them.
		this.TransitionFSM("TRANSITION");
	}

    /// <summary>
    /// Brings the chosen tab graphic to the front by making it the last sibling and pushes every
    /// other tab back. The group is notified only when the chosen toggle is not already on. Attack
    /// and Defence share the scroll view, while Performance shows the totals panels instead.
    /// </summary>
    private void SetTab(eTabGroupType type)
    {
		if (m_Tab != null)
		{
			foreach (eTabGroupType value in System.Enum.GetValues(typeof(eTabGroupType)))
			{
				if (!m_Tab[(int)value])
				{
					continue;
				}
				else if (value == type)
				{
					m_Tab[(int)value].SetAsLastSibling();
					Toggle toggle = m_Tab[(int)value].GetComponent<Toggle>();
					if (toggle && !toggle.isOn && m_TabToggleGroup)
					{
						m_TabToggleGroup.NotifyToggleOn(toggle);
					}
				}
				else
				{
					m_Tab[(int)value].SetAsFirstSibling();
				}
			}
		}
		switch (type)
        {
            case eTabGroupType.Performance:
                m_Performance.SafeSetActivate(true);
                m_PerformManager.SafeSetActivate(true);
                m_ScrollView.SafeSetActivate(false);
                break;

            case eTabGroupType.Attack:
            case eTabGroupType.Defence:
                m_Performance.SafeSetActivate(false);
                m_PerformManager.SafeSetActivate(false);
                m_ScrollView.SafeSetActivate(true);
                break;
        }
    }

	/// <summary>
	/// Forwards a friend state change for one user to the battle list controller.
	/// </summary>
	public void SetFriendMode(int user_id, bool is_friend)
	{
		if (m_BattleListCtrl)
		{
			m_BattleListCtrl.DecideFriend(user_id, is_friend);
		}
	}
	#endregion

	#region Unity functions.
	private void OnValidate()
	{
		Library.Common.telvarenUtility.FixedArray(ref m_Tab, System.Enum.GetNames(typeof(eTabGroupType)).Length);
	}
	#endregion

	#region Input.
	/// <summary>
	/// The value argument is ignored. The active toggle is read from the group and matched to a tab
	/// by transform. A transition fires only when the FSM is not already in the matching state, so
	/// repeated change events for the current tab do nothing.
	/// </summary>
	public void OnTabToggle_Changed(bool value)
	{
		if (!m_TabToggleGroup)
		{
			return;
		}
		Toggle tabToggle = m_TabToggleGroup.ActiveToggles().FirstOrDefault();
		if (!tabToggle)
		{
			return;
		}
		for (int i = 0; i < m_Tab.Length; i++)
		{
			if (m_Tab[i] != tabToggle.transform)
			{
				continue;
			}
			string trans = string.Empty;
			string state = string.Empty;
			switch ((eTabGroupType)i)
			{
				case eTabGroupType.Performance:
					trans = "PERFORMANCE";
					state = "Performance";
					break;
				case eTabGroupType.Attack:
					trans = "ATTACK";
					state = "Attack";
					break;
				case eTabGroupType.Defence:
					trans = "DEFENCE";
					state = "Defence";
					break;
				default:
					continue;
			}
			if (!this.IsFsmStateName(state))
			{
				this.TransitionFSM(trans);
				break;
			}
		}
	}
	#endregion

	#region FSM funtions.
    /// <summary>
    /// Without a scene, the FSM moves on at once with no record requested, so the lists stay null
    /// and the totals are not filled.
    /// </summary>
    private void OnInit()
    {
		cGoogleAnalytics.SetEvent(cGoogleAnalytics.eCategoryType.BigLeague, cGoogleAnalytics.eActionType.Information, string.Empty);

		if ((cSystem.SceneCtrl != null) && (cSystem.SceneCtrl.Scene))
		{
			cSystem.SceneCtrl.Scene.VisibleConnectWithTouchNG();
			// 情報を取得する.
			cSystem.ServerMgr.Connect_BigLeagueRecord(cSystem.SceneCtrl.Scene);
		}
		else
		{
			this.TransitionFSM("TRANSITION");
		}
    }

	private void OnPerformance()
	{
		SetTab(eTabGroupType.Performance);
	}

	private void OnAttack()
	{
		SetTab(eTabGroupType.Attack);
		CreatePastList(ePastType.Attack);
	}

	private void OnDefence()
	{
		SetTab(eTabGroupType.Defence);
		CreatePastList(ePastType.Defence);
	}
	#endregion
}
