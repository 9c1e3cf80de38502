/*
 * Runs the BigLeague scene: it chains server requests at start-up, shows BP and promotion-match
 * countdowns, queues rewards and picks which PlayMaker FSM event to fire next. Start-up runs
 * OnInitialize, then the unit list, the settings container asset, the item list, BigLeague main
 * and finally the order prefab asset. Each step is started from the previous step's handler in
 * Notify. ConnectSuccessBigLeagueMain writes the main response into shared fields (rank, challenge
 * deadline, BP, reward queue) and chooses the transition, while the private On* methods toggle
 * system buttons and walk the reward queue. Two stored coroutines tick once a second and are
 * stopped and resumed by OnDisable and OnEnable, and PrefMgr save data holds the challenge flag
 * and last battle result that this code reads and rewrites.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using HutongGames.PlayMaker;

using static PrefabPath;
using FsmGameObject = HutongGames.PlayMaker.FsmGameObject;
using FsmString = HutongGames.PlayMaker.FsmString;

using Library.Common;

[AddComponentMenu("Scripts/Scene/Scene BigLeague")]
[DisallowMultipleComponent]
public sealed class cSceneBigLeague : cScene
{
	#region 定数
	/// <summary>ダイヤ回復する場合の最大</summary>
	public const int BP_MAX = 5;
	/// <summary>
	/// Only sets the default size of m_VersusRemainImage; the drawing loop uses the serialized
	/// array's actual length.
	/// </summary>
	private const int VERSUS_REMAIN_MAX = 5;
	/// <summary>ランクセーフティーライン</summary>
	private const string RANK_MAX = "S3";
	#endregion
	#region フィールド
	/// <summary>
	/// Minutes needed for one BP point. The 0–59 range keeps the interval under an hour, which the
	/// countdown label depends on because it prints only the Minutes and Seconds parts of the
	/// remaining time.
	/// </summary>
	[SerializeField, Range(0, 59)]
	private int m_RecoveryBpMinutes = 30;
	[SerializeField, Header("固有")]
	private RectTransform m_OrderViewTarget;
	/// <summary>
	/// The length of this array, not BP_MAX, is the BP cap used throughout this class: NowBp is
	/// clamped to m_BpImage.Length, and image i is shown while i &lt; NowBp.
	/// </summary>
	[SerializeField, Header("ヘッダー関連"), Tooltip("BP示唆画像")]
	private Image[] m_BpImage = new Image[BP_MAX];
	[SerializeField, Header("チュートリアル関連")]
	private cTutorialModeController m_TutorialMode;
	[SerializeField, Tooltip("あと *:** で BP 回復")]
	private cText m_BpRemain;
	[SerializeField, Tooltip("勝ち数")]
	private cNumber m_VersusWin;
	[SerializeField, Tooltip("負け数")]
	private cNumber m_VersusLose;
	/// <summary>
	/// Image i is enabled while i &lt; next_challenge from the server, so next_challenge 3 lights
	/// the first three of five images.
	/// </summary>
	[SerializeField, Tooltip("昇格戦まで")]
	private Image[] m_VersusRemainImage = new Image[VERSUS_REMAIN_MAX];
	[SerializeField, Tooltip("昇格戦画像")]
	private GameObject m_VersusModeFrame;
	[SerializeField, Tooltip("昇格戦残り時間")]
	private cText m_VersusRemainTime;
	[SerializeField, Tooltip("最大ランク")]
	private GameObject m_RankMaxFrame;
	[SerializeField, Tooltip("示唆画像")]
	private Image m_RankImage;
	/// <summary>
	/// Every non-null entry is switched on or off together, and only stays on while the aggregation
	/// end time is still ahead of server time.
	/// </summary>
	[SerializeField, Tooltip("集計中示唆")]
	private GameObject[] m_Aggregate;
	[SerializeField, Tooltip("集計時間")]
	private Text m_AggregateTimeText;
	[SerializeField, Header("BGM")]
	private PrefabPath.eBGMName m_BGM;

	/// <summary>
	/// Filled lazily by the matching *Ctrl properties below.
	/// </summary>
	private cBigLeagueTop m_TopControl;
	private cBigLeaguePast m_PastControl;
	private cBigLeagueOrder m_OrderControl;
	private cBigLeagueResult m_ResultControl;
	private cBigLeaguePromotion m_PromotionControl;
	private cBigLeagueReward m_RewardControl;
	private cBigLeagueRanking m_RankingControl;

	/// <summary>
	/// Base managers from the UnitList response. When the settings container arrives, this list is
	/// searched for cGlobalData.myManagerId to pick the player's manager info and clothing id.
	/// </summary>
	private cServerConnectManager.cReceiveUnitList.cResultInfo.cBaseManagerInfo[] m_ManagerUnit;
	private cExcelData_ManagerInfo.Param m_ManagerInfo;
	private int m_MyManagerClothID;
	/// <summary>
	/// Queue of pending rewards per category, consumed from index 0 by SetReward.
	/// </summary>
	private cRewardInfo m_Reward = new cRewardInfo();
	/// <summary>
	/// The enumerators are kept rather than just started, so OnEnable can pass the same enumerator
	/// to StartCoroutine again and continue from the yield where OnDisable stopped it.
	/// </summary>
	private IEnumerator m_BpUpdateCoroutine = null;
	private IEnumerator m_VersusUpdateCoroutine = null;
	/// <summary>
	/// Last remaining challenge time computed by the versus countdown.
	/// </summary>
	private System.TimeSpan m_VersusUpdateRemainTime = default(System.TimeSpan);
	/// <summary>
	/// Item chosen in OnHeader_Click. It must stay set until the ItemUse response, which adds its
	/// value to NowBp, consumes it and clears this field.
	/// </summary>
	private cItemDataBase m_UseItemData = null;
	/// <summary>
	/// Server's next_season_start_at as a Unix time string. Null means no aggregation period, and
	/// AggregateMode reads it.
	/// </summary>
	private string m_AggregateTime = null;

	private float m_PauseTime = 0f;
	#endregion

	#region プロパティ
	public cItemDataBase UseItemData
	{
		get { return m_UseItemData; }
		set { m_UseItemData = value; }
	}

	/// <summary>選択したフレンドのユーザーID</summary>
	public int SelectedFriendUserID { private get; set; }

	/// <summary>
	/// Client-side BP count. Action_UpdateBP and the recovery responses write it, and
	/// OnHeader_Click compares it with the cap.
	/// </summary>
	public int NowBp { get; private set; }

	/// <summary>
	/// Challenge deadline copied from the main response. The countdown and OnRewardEndAlloc compare
	/// it with cSystem.GetServerDate().
	/// </summary>
	private System.DateTime m_ChallengeLimitDate = default(System.DateTime);
	/// <summary>チャレンジ制限時間リミット</summary>
	public System.DateTime ChallengeLimitDate { get { return m_ChallengeLimitDate; } }

	/// <summary>
	/// Each *Ctrl property looks up the GameObject in the FSM variable of the same name, takes its
	/// component and caches it. Unity's overloaded bool test treats a destroyed component as false,
	/// so a destroyed cache is looked up again, and the result is null when the variable is empty
	/// or lacks the component.
	/// </summary>
	private cBigLeagueTop TopCtrl
	{
		get
		{
			if(!m_TopControl)
			{
				var gobj = GetGameObjectFSM("Top");

				if(gobj)
				{
					m_TopControl = gobj.GetComponent<cBigLeagueTop>();
				}
			}

			return m_TopControl;
		}
	}
	private cBigLeaguePast PastCtrl
	{
		get
		{
			if(!m_PastControl)
			{
				var gobj = GetGameObjectFSM("Past");

				if(gobj)
				{
					m_PastControl = gobj.GetComponent<cBigLeaguePast>();
				}
			}

			return m_PastControl;
		}
	}
	private cBigLeagueOrder OrderCtrl
	{
		get
		{
			if(!m_OrderControl)
			{
				var gobj = GetGameObjectFSM("Order");

				if(gobj)
				{
					m_OrderControl = gobj.GetComponent<cBigLeagueOrder>();
				}
			}

			return m_OrderControl;
		}
	}
	private cBigLeagueResult ResultCtrl
	{
		get
		{
			if(!m_ResultControl)
			{
				GameObject gobj = GetGameObjectFSM("Result");

				if(gobj)
				{
					m_ResultControl = gobj.GetComponent<cBigLeagueResult>();
				}
			}

			return m_ResultControl;
		}
	}
	private cBigLeaguePromotion PromotionCtrl
	{
		get
		{
			if(!m_PromotionControl)
			{
				GameObject gobj = GetGameObjectFSM("Promotion");

				if(gobj)
				{
					m_PromotionControl = gobj.GetComponent<cBigLeaguePromotion>();
				}
			}

			return m_PromotionControl;
		}
	}
	private cBigLeagueReward RewardCtrl
	{
		get
		{
			if(!m_RewardControl)
			{
				GameObject gobj = GetGameObjectFSM("Reward");

				if(gobj)
				{
					m_RewardControl = gobj.GetComponent<cBigLeagueReward>();
				}
			}

			return m_RewardControl;
		}
	}
	private cBigLeagueRanking RankingCtrl
	{
		get
		{
			if(!m_RankingControl)
			{
				GameObject gobj = GetGameObjectFSM("Ranking");

				if(gobj)
				{
					m_RankingControl = gobj.GetComponent<cBigLeagueRanking>();
				}
			}

			return m_RankingControl;
		}
	}

	/// <summary>
	/// Flag values let one call target several buttons, e.g. Back | Header.
	/// </summary>
	[System.Flags]
	private enum eSystemButtonType
	{
		Back		= 1 << 0,
		Question	= 1 << 1,
		Header		= 1 << 2,
	}

	/// <summary>ActivateFlag操作</summary>
	/// <param name="type">対象</param>
	/// <param name="flag">状態</param>
	private void SetSystemButtons(eSystemButtonType type, bool flag)
	{
		// Enum.GetValues yields each single flag, and HasFlag keeps only those included in type,
		// so a combined value toggles every selected button in turn.
		foreach(eSystemButtonType btn in System.Enum.GetValues(typeof(eSystemButtonType)))
		{
			if(type.HasFlag(btn) == false)
			{
				continue;
			}

			FsmGameObject fsmButton = null;
			switch(btn)
			{
				case eSystemButtonType.Back:		{ fsmButton = GetGameObjectFSM("BackBtn"); }				break;
				case eSystemButtonType.Question:	{ fsmButton = GetGameObjectFSM("QuestionBtn"); }			break;
				case eSystemButtonType.Header:			{ fsmButton = GetGameObjectFSM("Header"); }					break;
			}

			// The parent of the referenced object is activated or deactivated, not the object
			// itself. A missing FSM variable or one holding no object is skipped.
			if(fsmButton != null && fsmButton.Value)
			{
				/// 親で操作
				fsmButton.Value.transform.parent.SafeSetActivate(flag);
			}
		}
	}
	#endregion

	#region メソッド
	/// <summary>ランク昇格戦の勝利か、敗北判定をしてから結果画面表示をする際に切り替え</summary>
	public void InitDrawOrLoseResult(System.TimeSpan remain_time)
	{
		// A remaining time with Ticks <= 0 selects Lose, and any positive remainder selects Draw;
		// the callers that pass new TimeSpan(0) therefore always get Lose.
		if(ResultCtrl)
		{
			/// たまに設定するのを忘れるので一緒に
			ResultCtrl.RemainTime = remain_time;

			/// 特殊なので個別に分ける
			ResultCtrl.SetResultMode(remain_time.Ticks <= 0 ? cBigLeagueResult.eResultMode.Lose : cBigLeagueResult.eResultMode.Draw);
			ResultCtrl.ManagerInfo = m_ManagerInfo;
			ResultCtrl.ManagerClothID = m_MyManagerClothID;
			// Null reward so the draw or lose result shows no rank-up reward.
			ResultCtrl.Reward = null;
		}
	}

	public void NormalMode()
	{
		// Hides the promotion frame and shows the max-rank frame when the saved rank equals
		// RANK_MAX; it does not hide that frame otherwise.
		m_VersusModeFrame.SafeSetActivate(false);

		if(cSystem.PrefMgr.SaveData.BigLeagueRank == RANK_MAX)
		{
			m_RankMaxFrame.SafeSetActivate(true);
		}

		// The countdown is stopped and the enumerator nulled so that OnEnable will not restart it.
		if(m_VersusUpdateCoroutine != null)
		{
			StopCoroutine(m_VersusUpdateCoroutine);
			m_VersusUpdateCoroutine = null;
		}

		TopCtrl.SetInfomationActivate(true);
	}

	public void VersusMode()
	{
		// Any running countdown is replaced by a fresh enumerator, so the remaining time is
		// recomputed from m_ChallengeLimitDate rather than continuing the old loop.
		if(m_VersusUpdateCoroutine != null)
		{
			StopCoroutine(m_VersusUpdateCoroutine);
		}

		m_VersusUpdateCoroutine = Action_UpdateRemainVersus();

		// Unity cannot start a coroutine on an inactive object; when inactive, the stored
		// enumerator is started later by OnEnable.
		if(gameObject.activeSelf && enabled)
		{
			StartCoroutine(m_VersusUpdateCoroutine);
		}

		TopCtrl.SetInfomationActivate(false);
	}

	private void AggregateMode()
	{
		// Indicators are shown only when the server supplied a time and that time is still in the
		// future; a past time turns them off.
		bool aggregateFlag = m_AggregateTime != null;

		if(aggregateFlag)
		{
			if(m_AggregateTime != null)
			{
				System.DateTime time = cUnixTimeUtility.ConvertToDateTime(m_AggregateTime);

				/// 集計中じゃない
				if(time < cSystem.GetServerDate())
				{
					aggregateFlag = false;
				}
				else
				{
					// Month and day are unpadded, hour and minute are two digits, followed by a
					// smaller "まで".
					m_AggregateTimeText.text = time.Month + "月" + time.Day + "日" + time.Hour.ToString("00") + "時" + time.Minute.ToString("00") + "分<size=32>まで</size>";
				}
			}
		}
		{
			// Every non-null indicator receives the same state, on or off.
			if(m_Aggregate != null)
			{
				for(int i = 0; i < m_Aggregate.Length; ++i)
				{
					if(m_Aggregate[i] == null)
					{
						continue;
					}

					m_Aggregate[i].SetActive(aggregateFlag);
				}
			}
		}
	}

	public void CancelRankUpEntry()
	{
		// Clears the saved challenge flag and switches to the normal display. It also marks the
		// next BigLeagueMain response as a reconnect, which refreshes state only and skips the
		// rank image and order prefab load.
		cSystem.PrefMgr.SaveData.IsBigLeagueChallenge = false;

		NormalMode();

		m_IsReConnectMain = true;
	}

	/// <summary>ビッグリーグMainに再接続した時か、TRANSITIONか判定を行う</summary>
	public void CheckBigleagueMainReConnect()
	{
		// When the reconnect flag is set, main is fetched again and its handler clears the flag;
		// otherwise the FSM moves on directly.
		if(m_IsReConnectMain)
		{
			cSystem.ServerMgr.Connect_BigLeagueMain(this);
		}
		else
		{
			TransitionFSM("TRANSITION");
		}
	}

	/// <summary>報酬があるか確認を行う</summary>
	/// <returns>true:ある | false:無い</returns>
	public bool CheckReward()
	{
		// True when any of the three categories holds at least one entry.
		return m_Reward.Contain();
	}

	private IEnumerator Action_UpdateBP(System.DateTime last_update, int last_bp)
	{
		// Starts from the server's last BP and last update time, then on every one-second tick
		// adds one point per full interval elapsed. Example with a 30-minute interval, last update
		// 65 minutes ago and last_bp 2: BP becomes 3 (35 minutes left), then 4 (5 minutes left),
		// and the label reads "あと 25:00 で BP 回復".
		NowBp = last_bp;

		// Without images or a label there is nothing to draw, so the coroutine ends at once with
		// NowBp left at last_bp.
		if(m_BpImage == null || !m_BpRemain)
		{
			yield break;
		}

		// Already at the cap: the label is hidden and the coroutine ends without looping.
		if(NowBp >= m_BpImage.Length)
		{
			m_BpRemain.SafeSetActivate(false);
		}
		else
		{
			m_BpRemain.SafeSetActivate(true);

			while(true)
			{
				{
					System.TimeSpan duration = cSystem.GetServerDate() - last_update;

					while(duration.TotalMinutes >= m_RecoveryBpMinutes)
					{
						NowBp += 1;

						// Moving last_update forward by whole intervals keeps the leftover time,
						// so the next point is due exactly one interval after the previous one.
						last_update = last_update.AddMinutes(m_RecoveryBpMinutes);
						duration = duration.Subtract(new System.TimeSpan(0, m_RecoveryBpMinutes, 0));

						// Reaching the cap clamps NowBp and ends the catch-up loop.
						if(NowBp >= m_BpImage.Length)
						{
							NowBp = m_BpImage.Length;

							break;
						}

						cSystem.PrefMgr.UserData.Bp = NowBp;
					}

					/// 表示更新
					if(m_BpImage != null)
					{
						for(int i = 0; i < m_BpImage.Length; ++i)
						{
							if(m_BpImage[i])
							{
								// Shows the first NowBp images and hides the rest.
								m_BpImage[i].enabled = i < NowBp;
							}
						}
					}

					/// 5で無くなったら表示する必要は無いよな
					if(NowBp >= m_BpImage.Length)
					{
						m_BpRemain.SafeSetActivate(false);

						break;
					}
					else
					{
						if(m_BpRemain)
						{
							// Time until the next point is one interval minus the leftover.
							System.TimeSpan remain = new System.TimeSpan(0, m_RecoveryBpMinutes, 0) - duration;

							m_BpRemain.SetMessage("あと " + remain.Minutes.ToString("00") + ":" + remain.Seconds.ToString("00") + " で BP 回復");
						}

						/// 違っていたらサーバーから貰った値に(プラスならそのまま)
						if(NowBp != cSystem.PrefMgr.UserData.Bp)
						{
							// If UserData.Bp was changed elsewhere, for example by a recovery
							// response, NowBp adopts it on this tick.
							NowBp = cSystem.PrefMgr.UserData.Bp;
						}
					}
				}

				// One-second tick; the countdown below uses the same rate.
				yield return new WaitForSeconds(1.0f);
			}
		}
	}

	private IEnumerator Action_UpdateRemainVersus()
	{
		// The remaining time is recomputed each second from the server clock rather than
		// decremented, so pauses do not make it drift.
		m_VersusUpdateRemainTime = m_ChallengeLimitDate - cSystem.GetServerDate();

		m_VersusModeFrame.SafeSetActivate(true);

		while(true)
		{
			if(m_VersusRemainTime)
			{
				if(m_VersusUpdateRemainTime.Ticks > 0)
				{
					// Only the Minutes and Seconds parts are shown, and a zero or negative
					// remainder prints 00:00.
					m_VersusRemainTime.SetMessage(m_VersusUpdateRemainTime.Minutes.ToString("00") + ":" + m_VersusUpdateRemainTime.Seconds.ToString("00"));
				}
				else
				{
					m_VersusRemainTime.SetMessage("00:00");
				}
			}

			yield return new WaitForSeconds(1.0f);

			m_VersusUpdateRemainTime = m_ChallengeLimitDate - cSystem.GetServerDate();
			if(m_VersusUpdateRemainTime.Ticks <= 0)
			{
				if(m_VersusRemainTime)
				{
					m_VersusRemainTime.SetMessage("00:00");
				}

				// After expiry, waits frame by frame until the FSM is on Top or Ranking and no
				// connecting view is shown, so the result transition does not cut into another
				// screen or pending request.
				while((IsFsmStateName("Top") || IsFsmStateName("Ranking")) == false || IsViewConnect)
				{
					yield return null;
				}

				/// ResultからRanktoTopを介して使用する
				m_IsReConnectMain = true;

				/// 敗北か、引き分けの選別を行う
				InitDrawOrLoseResult(new System.TimeSpan(0));

				/// リザルト,失敗の後始末を同一に処理する
				TransitionFSM("SWITCH_4");

				// Fires the timeout transition once and ends the coroutine.
				break;
			}
		}
	}

	protected override bool OnInitialize()
	{
		// When base initialization succeeds, this shows the connecting overlay with touch blocked
		// and starts the load chain with the UnitList request; Notify handles the response.
		if(base.OnInitialize())
		{
			VisibleConnectWithTouchNG();

			cSystem.ServerMgr.Connect_UnitList(this, cServerConnectManager.eGetPlayerManager.None, cServerConnectManager.eGetPlayerManagerGrade.None, false, true, cServerConnectManager.eGetPlayerManagerGrade.None);
		}

		// Runs even when base initialization returns false.
		RankingCtrl.ScrollController.SetInstantateItemCount();

		return true;
	}

	private void OnToGame()
	{
		cSystem.SceneCtrl.LoadScene("Main", true);
	}

	protected override void OnToPrevScene()
	{
		// Resets the global game type before returning to the Lobby scene.
		cGlobalData.nowplayGameType = 0;

		cSystem.SceneCtrl.LoadScene("Lobby", true);
	}

	private void OnTop()
	{
		// Top shows Back, Question and Header together; the Result, Promotion, Reward and Order
		// handlers hide all three.
		SetSystemButtons(eSystemButtonType.Back | eSystemButtonType.Question | eSystemButtonType.Header, true);
	}

	private void OnResult()
	{
		SetSystemButtons(eSystemButtonType.Back | eSystemButtonType.Question | eSystemButtonType.Header , false);
	}

	private void OnPromotion()
	{
		SetSystemButtons(eSystemButtonType.Back | eSystemButtonType.Question | eSystemButtonType.Header, false);

		cSystem.AudioMgr.Play("Sound/Prefab/SE_020", cAudioManager.eSoundType.SE, 0f, null);
	}

	private void OnReward()
	{
		SetSystemButtons(eSystemButtonType.Back | eSystemButtonType.Question | eSystemButtonType.Header , false);
	}

	private void OnPast()
	{
		// Past keeps only the Back button.
		SetSystemButtons(eSystemButtonType.Back, true);

		SetSystemButtons(eSystemButtonType.Question | eSystemButtonType.Header, false);
	}

	private void OnOrder()
	{
		SetSystemButtons(eSystemButtonType.Back | eSystemButtonType.Question | eSystemButtonType.Header , false);
	}

	private void OnRanking()
	{
		// Ranking shows Back and Header but not Question.
		SetSystemButtons(eSystemButtonType.Back | eSystemButtonType.Header, true);
		SetSystemButtons(eSystemButtonType.Question, false);
	}

	private void OnItem()
	{
		// The item view hides Header and Question and leaves Back as it was.
		SetSystemButtons(eSystemButtonType.Header, false);
		SetSystemButtons(eSystemButtonType.Question, false);
	}

	private void OnPrevReward()
	{
		// Shows Mission rewards before Weekly ones, each SetReward consuming the head entry. A
		// shown entry fires SWITCH_1; when neither category has one, the queue is cleared and
		// SWITCH_2 fires.
		if(m_Reward != null && RewardCtrl)
		{
			if(SetReward(cRewardInfo.eRewardType.Mission))
			{
				TransitionFSM("SWITCH_1");
				return;
			}
			else if(SetReward(cRewardInfo.eRewardType.Weekly))
			{
				TransitionFSM("SWITCH_1");
				return;
			}
		}

		m_Reward.Clear();
		TransitionFSM("SWITCH_2");
	}

	private void OnRewardEndAlloc()
	{
		// After a reward screen, remaining Mission or Weekly entries fire SWITCH_2 to continue.
		// Otherwise the queue is cleared, and SWITCH_3 or SWITCH_1 fires depending on whether the
		// challenge deadline is still ahead.
		if(m_Reward != null && (m_Reward.Contain(cRewardInfo.eRewardType.Mission) || m_Reward.Contain(cRewardInfo.eRewardType.Weekly)))
		{
			TransitionFSM("SWITCH_2");
		}
		else
		{
			m_Reward.Clear();
			if(m_ChallengeLimitDate > cSystem.GetServerDate())
			{
				TransitionFSM("SWITCH_3");
			}
			else
			{
				TransitionFSM("SWITCH_1");
			}
		}
	}

	private void OnTutorialTop()
	{
		// The tutorial controller is optional; without it nothing is shown.
		if(!m_TutorialMode)
		{
			return;
		}

		m_TutorialMode.SetTutorialMode(12);
		m_TutorialMode.SafeSetActivate(true);
	}

	private void OnTutorialOrder()
	{
		if(!m_TutorialMode)
		{
			return;
		}

		m_TutorialMode.SetTutorialMode(8);
		m_TutorialMode.SafeSetActivate(true);
	}
	/// <summary>
	/// Holds one list per reward category in an array indexed by the enum's integer value. Entries
	/// are read and removed from index 0, so each category behaves as a first-in, first-out queue.
	/// </summary>
	private sealed class cRewardInfo
	{
		public enum eRewardType
		{
			RankUp,
			Weekly,
			Mission,
		}

		/// <summary>
		/// The array has one slot per enum name (three), and the constructor creates a list for
		/// every slot.
		/// </summary>
		private List<cServerConnectManager.cBigLeagueRewardInfo>[] m_Reward = new List<cServerConnectManager.cBigLeagueRewardInfo>[System.Enum.GetNames(typeof(eRewardType)).Length];

		public cRewardInfo()
		{
			foreach(cRewardInfo.eRewardType type in System.Enum.GetValues(typeof(cRewardInfo.eRewardType)))
			{
				m_Reward[(int)type] = new List<cServerConnectManager.cBigLeagueRewardInfo>();
			}
		}

		/// <summary>指定の箇所が空の時に設定を行う (空のデータだと表示されない)</summary>
		public void SetWithNullCheck(eRewardType type, params cServerConnectManager.cBigLeagueRewardInfo[] reward)
		{
			// Fills a category only while it is empty, so repeated main responses do not append
			// the same bonuses twice. Null or empty input is ignored.
			if(m_Reward[(int)type].Count > 0)
			{
				return;
			}
			if(reward == null || reward.Length <= 0)
			{
				return;
			}

			Set(type, reward);
		}
		public void Set(eRewardType type, params cServerConnectManager.cBigLeagueRewardInfo[] reward)
		{
			if(m_Reward == null)
			{
				return;
			}
			if(m_Reward[(int)type] == null)
			{
				return;
			}
			if(reward == null || reward.Length <= 0)
			{
				return;
			}

			// New entries go after any existing ones.
			m_Reward[(int)type].AddRange(reward);
		}
		public void RemoveAt(eRewardType type, int index)
		{
			if(m_Reward == null)
			{
				return;
			}
			if(m_Reward[(int)type] == null)
			{
				return;
			}

			// List.RemoveAt throws for an out-of-range index; SetReward calls this only after
			// TryGet succeeded at index 0.
			m_Reward[(int)type].RemoveAt(index);
		}
		public void Clear(eRewardType type)
		{
			if(m_Reward == null)
			{
				return;
			}
			if(m_Reward[(int)type] == null)
			{
				return;
			}

			m_Reward[(int)type].Clear();
		}
		public void Clear()
		{
			// Empties every category but keeps the lists for reuse.
			foreach(cRewardInfo.eRewardType type in System.Enum.GetValues(typeof(cRewardInfo.eRewardType)))
			{
				Clear(type);
			}
		}
		public bool Contain(eRewardType type)
		{
			if(m_Reward == null)
			{
				return false;
			}
			if(m_Reward[(int)type] == null)
			{
				return false;
			}
			if(m_Reward[(int)type].Count <= 0)
			{
				return false;
			}

			return true;
		}
		public bool Contain()
		{
			foreach(cRewardInfo.eRewardType type in System.Enum.GetValues(typeof(cRewardInfo.eRewardType)))
			{
				if(Contain(type))
				{
					return true;
				}
			}

			return false;
		}
		public int Count(eRewardType type)
		{
			if(m_Reward[(int)type] == null)
			{
				return 0;
			}

			return m_Reward[(int)type].Count;
		}
		/// <summary>
		/// Returns null for an out-of-range index instead of throwing.
		/// </summary>
		public cServerConnectManager.cBigLeagueRewardInfo Get(eRewardType type, int index)
		{
			if(m_Reward[(int)type] == null)
			{
				return null;
			}
			if(index < 0 || index >= m_Reward[(int)type].Count)
			{
				return null;
			}

			return m_Reward[(int)type][index];
		}
		/// <summary>
		/// Returns a new array copy, or null when the category is empty rather than an empty array.
		/// </summary>
		public cServerConnectManager.cBigLeagueRewardInfo[] GetAll(eRewardType type)
		{
			if(m_Reward[(int)type] == null)
			{
				return null;
			}
			if(m_Reward[(int)type].Count <= 0)
			{
				return null;
			}

			return m_Reward[(int)type].ToArray();
		}
		/// <summary>
		/// Returns false for a missing list, an out-of-range index or a null entry; param is null
		/// in the first two cases.
		/// </summary>
		public bool TryGet(eRewardType type, int index, out cServerConnectManager.cBigLeagueRewardInfo param)
		{
			if(m_Reward[(int)type] == null)
			{
				param = null;
				return false;
			}
			if(index < 0 || index >= m_Reward[(int)type].Count)
			{
				param = null;
				return false;
			}

			param = m_Reward[(int)type][index];
			if(param == null)
			{
				return false;
			}

			return true;
		}
	}

	/// <summary>報酬を設定を行う</summary>
	private bool SetReward(cRewardInfo.eRewardType type)
	{
		cServerConnectManager.cBigLeagueRewardInfo reward;
		// Peeks the first entry of the category, hands it to the reward screen with the manager
		// info and clothing id, then removes it. Returns false and leaves the screen untouched
		// when the category is empty.
		if(!m_Reward.TryGet(type, 0, out reward))
		{
			return false;
		}

		RewardCtrl.SetManager(m_ManagerInfo, m_MyManagerClothID);
		RewardCtrl.SetReward(reward);
		// The reward type's integer value (RankUp 0, Weekly 1, Mission 2) is reused directly as
		// the bonus type.
		RewardCtrl.SetBonus((cBigLeagueReward.eBonusType)type);

		m_Reward.RemoveAt(type, 0);

		return true;
	}

	private void OnEnable()
	{
		// Resumes both stored enumerators, then starts the scene BGM and records its label in
		// cSceneLobby.playBgmName.
		if(m_BpUpdateCoroutine != null)
		{
			StartCoroutine(m_BpUpdateCoroutine);
		}

		if(m_VersusUpdateCoroutine != null)
		{
			StartCoroutine(m_VersusUpdateCoroutine);
		}

		cSystem.AudioMgr.PlayBGM(m_BGM);
		cSceneLobby.playBgmName = Library.Common.LabeledEnumAttribute.GetLabel(m_BGM);
	}

	private void OnDisable()
	{
		if(m_BpUpdateCoroutine != null)
		{
			StopCoroutine(m_BpUpdateCoroutine);
		}

		if(m_VersusUpdateCoroutine != null)
		{
			StopCoroutine(m_VersusUpdateCoroutine);
		}
	}

	public void OnHeader_Click()
	{
		// Handles three cases: BP full shows a notice, holding any BP item offers item use, and
		// otherwise diamond recovery is offered. The actual BP change happens in the ItemUse or
		// ParamRecovery response in Notify.
		cPopup popup = telvarenUtility.CreateDefaultPopup();
		if(popup != null)
		{
			// Full means NowBp equals the image count used as the cap.
			if(NowBp == m_BpImage.Length)
			{
				popup.SetMessage(cPopup.eAccessType.Caption, "確認");
				popup.SetMessage(cPopup.eAccessType.Body, "BPが最大のため、回復出来ません。");
				popup.SetMessage(cPopup.eAccessType.Right, "OK");
			}
			else
			{
				System.Text.StringBuilder builder = new StringBuilder();

				/// 本当は別のフローで出す
				if(TopCtrl.GetBpItem(cBigLeagueTop.eBPRecoverType.None) != null)
				{
					// Item choice: for i from 0, looks up the item for recover type i+1 and keeps
					// the latest one found, stopping once an item is held and missing BP ≤ i+1.
					// Example: cap 5, NowBp 3, missing 2. At i=0 type 1 is found but 2≤1 fails; at
					// i=1 type 2 is found and 2≤2 stops the loop. If type 2 is not held, type 1 is
					// kept and the loop still stops at i=1.
					m_UseItemData = null;
					for(int i = 0; i < m_BpImage.Length; ++i)
					{
						cItemDataBase nItemData = TopCtrl.GetBpItem((cBigLeagueTop.eBPRecoverType)(i + 1));

						if(nItemData != null)
						{
							m_UseItemData = nItemData;
						}
						
						if(m_UseItemData != null)
						{
							/// MAXにならない時のみ
							if((m_BpImage.Length - NowBp) <= i + 1)
							{
								break;
							}
						}
					}
					if(m_UseItemData != null)
					{
						// Adds a warning when the item's value exceeds the missing BP, meaning
						// part of the recovery would be lost to the cap.
						if(m_UseItemData.GetValue() > (m_BpImage.Length - NowBp))
						{
							builder.AppendLine("BPが残っています");
						}

						builder.AppendLine(m_UseItemData.GetName() + "を\n<color=#e60000>1</color> 個消費してBPを回復しますか？");

						popup.SetEnable(cPopup.eAccessType.Left, true);
						popup.SetMessage(cPopup.eAccessType.Caption, "確認");
						popup.SetMessage(cPopup.eAccessType.Body, builder.ToString());
						popup.SetMessage(cPopup.eAccessType.Left, "キャンセル");
						popup.SetMessage(cPopup.eAccessType.Right, "OK");

						// OK shows the loading overlay and sends one item use on the current
						// scene; the response handler reads m_UseItemData again.
						popup.SetEventClickedClose(cPopup.eButtonType.Right, () =>
						{
							if(cSystem.SceneCtrl && cSystem.SceneCtrl.Scene)
							{
								cSystem.SceneCtrl.Scene.VisibleLoadingWithTouchNG();

								cSystem.ServerMgr.Connect_ItemUse(cSystem.SceneCtrl.Scene, m_UseItemData.GetUseId(), 1, -1);
							}
						});
					}
				}
				else
				{
					// Warns when any BP remains. The cost comes from the database constants and
					// the held diamonds from user data.
					if(NowBp > 0)
					{
						builder.AppendLine("BPが残っています");
					}

					builder.AppendLine("ダイヤを <color=#e60000>" + cSystem.DatabaseMgr.GetConstValue().diamond_cost_for_recovery_bp + "</color> 個消費してBPを上限まで回復しますか？");
					builder.AppendLine(string.Empty);
					builder.AppendLine("所持ダイヤ： <color=#e60000>" + cSystem.PrefMgr.UserData.Daiya + "</color> 個");

					popup.SetEnable(cPopup.eAccessType.Left, true);
					popup.SetMessage(cPopup.eAccessType.Caption, "確認");
					popup.SetMessage(cPopup.eAccessType.Body, builder.ToString());
					popup.SetMessage(cPopup.eAccessType.Left, "キャンセル");
					popup.SetMessage(cPopup.eAccessType.Right, "OK");

					// OK sends the BP recovery request; Notify handles the result as
					// ParamRecovery.
					popup.SetEventClickedClose(cPopup.eButtonType.Right, () =>
					{
						if(cSystem.SceneCtrl && cSystem.SceneCtrl.Scene)
						{
							cSystem.SceneCtrl.Scene.VisibleLoadingWithTouchNG();

							/// BP回復処理を行う
							cSystem.ServerMgr.Connect_ParamRecovery(cSystem.SceneCtrl.Scene, cServerConnectManager.eCureTargetCode.BP);
						}
					});
				}
			}

			popup.Open();
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			m_PauseTime = Time.realtimeSinceStartup;
		}
	}

	private void OnCheckChangeDate()
	{
		/// リザルト画面から戻ってきた時は再接続が走るので、もう一度同じ処理が走るのをフォロー
		if(changeDateFlag)
		{
			// Acts only after a main or game-start response set changeDateFlag. The popup has only
			// an OK button, which loads the Title scene.
			cPopup popup = this.CreateGeneralPurposePopup();
			if(popup)
			{
				popup.SetEnable(cPopup.eAccessType.Caption | cPopup.eAccessType.Left,false);
				popup.SetEnable(cPopup.eAccessType.Right, true);
				popup.SetMessage(cPopup.eAccessType.Body, "日付が変わりました。ゲームを再起動します。\n\nBIGリーグの本日の戦績がリセットされ\nランク判定がされました。");
				popup.SetMessage(cPopup.eAccessType.Right, "OK");

				popup.SetEventClickedClose(cPopup.eButtonType.Right, () =>
				{
					cSystem.AudioMgr.PlayBGM("", 0.5f);
					cSystem.SceneCtrl.LoadScene("Title", true);
				});

				popup.Open();
			}
		}
	}
	#endregion

	#region イベント
	public override bool Notify(cMonoBehaviourEx subject)
	{
		// Dispatches by subject type and processes every data entry in order. For server
		// connections, Argument[0] is the connect type, Argument[1] the response object or error
		// message, and Argument[3] the error code. Handled error cases return true; all other
		// paths end in base.Notify.
		if(subject && subject.SubjectData != null)
		{
			if(subject is cScene)
			{
				for(int i = 0; i < subject.SubjectData.Count(); ++i)
				{
					var data = subject.SubjectData[i];

					switch(data.Command)
					{
						case telvarenDefine.eSendType.ConnectFinished:
						{
							var type = (cServerConnectManager.eConnectType)data.Argument[0];

						} break;
					}
				}
			}
			else if(subject is cServerConnectManager)
			{
				for(int i = 0; i < subject.SubjectData.Count(); ++i)
				{
					var data = subject.SubjectData[i];

					switch(data.Command)
					{
						case telvarenDefine.eSendType.ConnectFinished:
						{
							cServerConnectManager.eConnectType connect_type = (cServerConnectManager.eConnectType)data.Argument[0];
							switch(connect_type)
							{
								case cServerConnectManager.eConnectType.BigLeagueMain:
								{
									var res = data.Argument[1] as cServerConnectManager.cReceiveBigLeagueMain;

									// The date-change flag is recorded whether or not this is a
									// reconnect.
									if(res != null && (res.common.change_date_flag == 1))
									{
										changeDateFlag = true;
									}

									// A reconnect only refreshes state through
									// ConnectSuccessBigLeagueMain and skips the rank image and
									// order prefab load. The flag is reset so the next main
									// response takes the full path.
									if(m_IsReConnectMain)
									{
										if(res != null)
										{
											var result = res.results;

											if(result != null)
											{
												ConnectSuccessBigLeagueMain(result);
											}
										}

										m_IsReConnectMain = false;

										InvisibleConnect();
									}
									else
									{
										if(res != null)
										{
											var result = res.results;

											if(result != null)
											{
												ConnectSuccessBigLeagueMain(result);

												if(m_RankImage)
												{
													string bname = "bigleague_rank_";
													string aname = string.Empty;
													int banner = -1;

													// Maps the rank to a sprite sheet and sprite name: C
													// and B ranks use sheet 0, A and S ranks sheet 1.
													// Example: "A2" gives banner 1 and "AA", loading
													// sprite "RANK_220px_AA" from "bigleague_rank_1". An
													// unlisted rank leaves the image unchanged.
													switch(result.rank)
													{
														case "C1":		{ banner = 0; aname = "C"; }		break;
														case "C2":		{ banner = 0; aname = "CC"; }		break;
														case "C3":		{ banner = 0; aname = "CCC"; }		break;
														case "C4":		{ banner = 0; aname = "C4"; }		break;
														case "C5":		{ banner = 0; aname = "C5"; }		break;
														case "B1":		{ banner = 0; aname = "B"; }		break;
														case "B2":		{ banner = 0; aname = "BB"; }		break;
														case "B3":		{ banner = 0; aname = "BBB"; }		break;
														case "B4":		{ banner = 0; aname = "B4"; }		break;
														case "B5":		{ banner = 0; aname = "B5"; }		break;
														case "A1":		{ banner = 1; aname = "A"; }		break;
														case "A2":		{ banner = 1; aname = "AA"; }		break;
														case "A3":		{ banner = 1; aname = "AAA"; }		break;
														case "S1":		{ banner = 1; aname = "S"; }		break;
														case "S2":		{ banner = 1; aname = "S2"; }		break;
														case "S3":		{ banner = 1; aname = RANK_MAX; }	break;
														case "SS":		{ banner = 1; aname = "SS"; }		break;
														case "SSS":		{ banner = 1; aname = "SSS"; }		break;
													}

													if(banner != -1)
													{
														var info = new Library.Common.telvarenDefine.cSubAssetBundleInfo("atlas/bigleague", bname + banner, "RANK_220px_" + aname);
														var gab = cGraphicAutoBind.Create(m_RankImage, info);
														// The sprite loads asynchronously, so the native
														// size is applied in the load callback.
														gab.OnLoadFinished = () => { m_RankImage.SetNativeSize(); };
													}
												}

												if(TopCtrl != null && m_ManagerInfo != null)
												{
													// m_TopControl was filled by the TopCtrl check just
													// above.
													m_TopControl.SetManagerData(new Library.Common.telvarenDefine.cAssetBundleInfo("manager/sd_anime/" + m_ManagerInfo.name_sd_ab , m_ManagerInfo.name_sd_a));
												}
											}
										}

										InvisibleConnect();

										// Final step of the start-up chain; the loaded prefab is
										// handled in the cAssetBundleManager branch below.
										cAssetBundleManager.cRequestConfig orderconfig = cSystem.DatabaseMgr.GetAssetBundleRequestConfig("prefab/order_object");
										cSystem.AssetBundleMgr.RequestLoad<GameObject>(this, new telvarenDefine.cAssetBundleInfo("prefab/order_object", "OrderObject"), orderconfig);
									}
								} break;
								case cServerConnectManager.eConnectType.BigLeagueRecord:
								{
									// Hides the overlay first, then passes the totals and attack
									// and defence lists to the Past screen.
									InvisibleConnect();

									var res = data.Argument[1] as cServerConnectManager.cReceiveBigLeagueRecord;

									if(res != null && res.results != null)
									{
										if(PastCtrl)
										{
											PastCtrl.SetInformation(res.results.total_win_battle_num,
																	res.results.total_lose_battle_num,
																	res.results.total_draw_battle_num,
																	res.results.total_battle_num,
																	res.results.attack_list,
																	res.results.defence_list);
										}
									}
								} break;
								case cServerConnectManager.eConnectType.BigLeagueOpponentList:
								{
									var res = data.Argument[1] as cServerConnectManager.cReceiveBigLeagueOpponentsList;

									if(res != null)
									{
										var result = res.results;

										if(result != null)
										{
											if(TopCtrl)
											{
												TopCtrl.SetVersusList(result.opponents);
											}

											// Stores the season start time and then refreshes the
											// aggregation indicators, even when the response had
											// no results.
											m_AggregateTime = result.next_season_start_at;
										}
									}

									InvisibleConnect();

									AggregateMode();
								} break;
								case cServerConnectManager.eConnectType.BigLeagueGameStart:
								{
									var res = data.Argument[1] as cServerConnectManager.cReceiveBigLeagueGameStart;
									// The branches are checked in order: date change, time-up,
									// aggregation, then a normal start.
									bool hasResults = res != null && res.results != null;

									// A date change takes priority. The countdown is stopped so it
									// cannot fire SWITCH_4 behind the restart popup.
									if(hasResults && res.common.change_date_flag == 1)
									{
										/// かなり微妙なタイミングでココに来ると固まるので念のためのコルーチン停止
										{
											if(m_VersusUpdateCoroutine != null)
											{
												StopCoroutine(m_VersusUpdateCoroutine);

												m_VersusUpdateCoroutine = null;
											}
										}

										InvisibleConnect();

										// 日付が変わったことを示唆するポップアップを表示
										changeDateFlag = true;
										OnCheckChangeDate();
									}
									else if(hasResults && res.results.timeup_flag == 1)
									{
										cPopup popup = telvarenUtility.CreateDefaultPopup();
										popup.SetMessage(cPopup.eAccessType.Caption, "確認");
										popup.SetMessage(cPopup.eAccessType.Body, "制限時間が終了しました。");
										popup.SetMessage(cPopup.eAccessType.Right, "OK");

										popup.SetEventClickedClose(cPopup.eButtonType.Right, () =>
										{
											// The OK button fires SWITCH_4 only if the FSM is
											// still on Top or Ranking.
											if((IsFsmStateName("Top") || IsFsmStateName("Ranking")))
											{
												TransitionFSM("SWITCH_4");
											}
										});

										popup.Open();

										if(m_VersusUpdateCoroutine != null)
										{
											StopCoroutine(m_VersusUpdateCoroutine);

											m_VersusUpdateCoroutine = null;
										}
										if(m_VersusRemainTime)
										{
											m_VersusRemainTime.SetMessage("00:00");
										}

										// TimeSpan(0) gives the Lose result; the challenge flag is
										// cleared, a reconnect is marked and the data is saved.
										InitDrawOrLoseResult(new System.TimeSpan(0));
										cSystem.PrefMgr.SaveData.IsBigLeagueChallenge = false;
										m_IsReConnectMain = true;

										cSystem.PrefMgr.Save();
										{
											InvisibleConnect();
										}
									}
									else if(hasResults && (m_AggregateTime = res.results.next_season_start_at) != null)
									{

										/// 現在の処理から集計中の判断を行う
										{
											// The assignment inside the else-if condition stores
											// next_season_start_at only when the earlier branches
											// did not match. A non-null value shows the
											// aggregation popup instead of starting the game.
											InvisibleConnect();

											AggregateMode();
											cPopup popup = telvarenUtility.CreateDefaultPopup();
											popup.SetMessage(cPopup.eAccessType.Caption, "確認");
											popup.SetMessage(cPopup.eAccessType.Body, "集計期間中です。");
											popup.SetMessage(cPopup.eAccessType.Right, "OK");

											popup.Open();
										}
									}
									else
									{
										/// 正規の値に戻す
										cSystem.PrefMgr.Save(() =>
										{
											// Normal start: the data is saved first, and the
											// overlay is hidden and the FSM advanced only in the
											// save callback.
											InvisibleConnect();

											TransitionFSM("TRANSITION");
										});
									}
								} break;
								case cServerConnectManager.eConnectType.BigLeagueRankupEntry:
								{
									// When Promotion reports that the remaining time overflowed,
									// the entry is treated as an ended challenge: countdown
									// stopped, flag cleared, reconnect marked, Lose result,
									// SWITCH_3.
									if(PromotionCtrl && PromotionCtrl.IsOverflowRemainTime)
									{
										if(m_VersusUpdateCoroutine != null)
										{
											StopCoroutine(m_VersusUpdateCoroutine);

											m_VersusUpdateCoroutine = null;
										}

										InvisibleConnect();

										/// 降格判定
										cSystem.PrefMgr.SaveData.IsBigLeagueChallenge = false;
										m_IsReConnectMain = true;

										// 昇格戦アクセス
										InitDrawOrLoseResult(new System.TimeSpan(0));
										TransitionFSM("SWITCH_3");
									}
									else
									{
										/// 正規データが更新される前に終了
										InvisibleConnect();

										// Otherwise the saved flag mirrors Promotion's choice, and
										// declining runs CancelRankUpEntry. Pending Mission or
										// Weekly rewards then fire SWITCH_2, else SWITCH_1.
										cSystem.PrefMgr.SaveData.IsBigLeagueChallenge = PromotionCtrl.IsBigLeagueChallenge;
										if(!PromotionCtrl.IsBigLeagueChallenge)
										{
											CancelRankUpEntry();
										}

										if(m_Reward != null && (m_Reward.Count(cRewardInfo.eRewardType.Mission) > 0 || m_Reward.Count(cRewardInfo.eRewardType.Weekly) > 0))
										{
											TransitionFSM("SWITCH_2");
										}
										else
										{
											TransitionFSM("SWITCH_1");
										}
									}

									// Saved in both branches.
									cSystem.PrefMgr.Save();
								} break;
								case cServerConnectManager.eConnectType.BigLeagueRanking:
								{
									var res = data.Argument[1] as cServerConnectManager.cReceiveBigLeagueRanking;

									if(res != null && res.results != null)
									{
										if(RankingCtrl)
										{
											RankingCtrl.SetRinkingData(res.results.SummaryDate, res.results.NextSummaryDate, res.results.ranking_num, res.results.higher_ranking_list, res.results.peripheral_ranking_list, res.results.previous_higher_ranking_list, res.results.previous_ranking_num, true);
											RankingCtrl.CompleteInitialize();
										}
									}

									InvisibleConnect();
								} break;
								case cServerConnectManager.eConnectType.UnitList:
								{
									var res = data.Argument[1] as cServerConnectManager.cReceiveUnitList;
									if(res != null && res.results != null)
									{
										// Stores the manager list (it stays unchanged when results
										// are missing) and requests the settings container in
										// every case.
										m_ManagerUnit = res.results.base_managers;
									}

									cAssetBundleManager.cRequestConfig config = cSystem.DatabaseMgr.GetAssetBundleRequestConfig("prefab/setting_container");
									cSystem.AssetBundleMgr.RequestLoad<GameObject>(this, "prefab/setting_container", "SettingContainer", config);
								} break;
								case cServerConnectManager.eConnectType.ItemList:
								{
									var res = data.Argument[1] as cServerConnectManager.cReceiveItemList;

									if(res != null)
									{
										// Hands the item list to Top, then requests BigLeague main
										// as the next step of the chain.
										TopCtrl.SetItemList(res);
									}

									cSystem.ServerMgr.Connect_BigLeagueMain(this);
								} break;
								case cServerConnectManager.eConnectType.FriendRequest:
								{
									var res = data.Argument[1] as cServerConnectManager.cReceiveFriendRequest;

									// Toggles friend mode for SelectedFriendUserID, which must be
									// set before the request: on for an accepted request, off for
									// a removal.
									if(res.result)
									{
										if(PastCtrl)
										{
											PastCtrl.SetFriendMode(SelectedFriendUserID, true);
										}
									}
								} break;
								case cServerConnectManager.eConnectType.FriendRemove:
								{
									var res = data.Argument[1] as cServerConnectManager.cReceiveFriendRemove;

									if(res.result)
									{
										if(PastCtrl)
										{
											PastCtrl.SetFriendMode(SelectedFriendUserID, false);
										}
									}
								} break;
								case cServerConnectManager.eConnectType.ParamRecovery:
								{
									var res = data.Argument[1] as cServerConnectManager.cReceiveItem;

									/// BP回復
									if(m_BpImage != null)
									{
										// Recovery fills BP to the cap and restarts the header
										// timer from the server time.
										NowBp = m_BpImage.Length;
									}
									cSystem.PrefMgr.UserData.Bp = NowBp;
									cHeaderUi.BpTimeInit(cUnixTimeUtility.ConvertToDateTime(res.common.server_time), NowBp);

									/// ダイヤ消費
									cSystem.PrefMgr.UserData.AddDaiya(-3);

									{
										InvisibleConnect();

										cPopup popup = telvarenUtility.CreateDefaultPopup();
										if(popup)
										{
											popup.SetMessage(cPopup.eAccessType.Caption, "BP回復");
											popup.SetMessage(cPopup.eAccessType.Body, "BPが全回復しました");
											popup.SetMessage(cPopup.eAccessType.Right, "OK");

											popup.Open();
										}
									}
								} break;
								case cServerConnectManager.eConnectType.ItemUse:
								{
									var res = data.Argument[1] as cServerConnectManager.cReceiveItem;

									if(m_BpImage != null)
									{
										// Adds the used item's value, capped. Example: NowBp 3,
										// value 5, cap 5 gives 8, clamped to 5. The item is then
										// consumed locally and the field cleared.
										NowBp += m_UseItemData.GetValue();

										if(NowBp > m_BpImage.Length)
										{
											NowBp = m_BpImage.Length;
										}
									}
									cSystem.PrefMgr.UserData.Bp = NowBp;

									cHeaderUi.BpTimeInit(cUnixTimeUtility.ConvertToDateTime(res.common.server_time), NowBp);

									m_UseItemData.Use();
									m_UseItemData = null;

									{
										InvisibleConnect();

										cPopup popup = telvarenUtility.CreateDefaultPopup();
										if(popup)
										{
											popup.SetMessage(cPopup.eAccessType.Caption, "BP回復");
											popup.SetMessage(cPopup.eAccessType.Body, "BPが回復しました");
											popup.SetMessage(cPopup.eAccessType.Right, "OK");

											popup.Open();
										}
									}
								} break;
							}
						} break;

						case telvarenDefine.eSendType.ServerError:
						{
							cServerConnectManager.eConnectType connect_type = (cServerConnectManager.eConnectType)data.Argument[0];

							switch(connect_type)
							{
								case cServerConnectManager.eConnectType.BigLeagueRankupEntry:
								{
									// Only the challenge-period-end code is handled here, in the
									// same way as the overflow path, and true skips base.Notify.
									// Other codes fall through to the base class.
									if((int)data.Argument[3] == (int)Library.Common.telvarenDefine.eErrorCode.BigLeager_ChallengePeriodEnd)
									{
										if(m_VersusUpdateCoroutine != null)
										{
											StopCoroutine(m_VersusUpdateCoroutine);

											m_VersusUpdateCoroutine = null;
										}

										InvisibleConnect();

										cSystem.PrefMgr.SaveData.IsBigLeagueChallenge = false;
										m_IsReConnectMain = true;

										InitDrawOrLoseResult(new System.TimeSpan(0));
										TransitionFSM("SWITCH_3");

										cSystem.PrefMgr.Save();

										return true;
									}
								} break;
								case cServerConnectManager.eConnectType.ParamRecovery:
								{
									InvisibleConnect();

									// Shows the server's message from Argument[1] and returns
									// true.
									cPopup popup = telvarenUtility.CreateDefaultPopup();
									if(popup != null)
									{
										popup.SetMessage(cPopup.eAccessType.Caption, "エラー");
										popup.SetMessage(cPopup.eAccessType.Body, data.Argument[1] as string);
										popup.SetMessage(cPopup.eAccessType.Right, "OK");

										popup.Open();
									}

									return true;
								}
							}
						} break;
					}
				}
			}
			else if(subject is cAssetBundleManager)
			{
				for(int i = 0; i < subject.SubjectData.Count(); ++i)
				{
					var data = subject.SubjectData[i];

					switch(data.Command)
					{
						case telvarenDefine.eSendType.GetAssetBundle:
						{
							// Two prefabs arrive here and are told apart by component: the order
							// controller and the settings container.
							if(data.Argument[0] != null && data.Argument[0] is GameObject)
							{
								GameObject gobj = data.Argument[0] as GameObject;

								if(gobj.GetComponent<cOrderController>())
								{
									// A copy is instantiated, its graphic shaders reattached, and
									// it is parented under m_OrderViewTarget and kept inactive.
									gobj = Instantiate(gobj);
									/// とりあえず対処するか
									telvarenUtility.ReattachGraphicShader(gobj, true, true);

									gobj.SafeSetParent(m_OrderViewTarget);
									gobj.SafeSetActivate(false);

									cOrderController controller = gobj.GetComponent<cOrderController>();
									if(controller)
									{
										if(OrderCtrl)
										{
											OrderCtrl.ControlData = controller;
										}

										// Builds a BigLeague order. The question button fires
										// SWITCH_3 and finishing fires SWITCH_1, and the scene's
										// FadeObject is shared with the controller.
										controller.CreateOrder(cOrderController.eOrderType.BigLeague);

										controller.SetValueFSM("FadeObject", GetGameObjectFSM("FadeObject"));

										controller.SetEvent(cOrderController.eCallBackType.ClickQuestionButton, () =>
										{
											TransitionFSM("SWITCH_3");
										});

										controller.SetEvent(cOrderController.eCallBackType.Finished, () =>
										{
											TransitionFSM("SWITCH_1");
										});
									}
								}
								else if(gobj.GetComponent<cContainer>())
								{
									cContainer control = gobj.GetComponent<cContainer>();
									var data_manager_info = control.GetData<cExcelData_ManagerInfo>("ManagerInfo");
									if(data_manager_info && m_ManagerUnit != null)
									{
										// Finds the player's manager by id and takes its clothing
										// id and the info whose name matches its family name. With
										// no match, clothing 0 and a fixed default entry are used.
										// The item list request, and so the rest of the chain,
										// runs only when the container has ManagerInfo and the
										// manager list exists.
										var mgr = m_ManagerUnit.FirstOrDefault((x) => { return x.id == cGlobalData.myManagerId; });
										if(mgr != null)
										{
											m_MyManagerClothID = mgr.fuku;
											m_ManagerInfo = data_manager_info.param.FirstOrDefault((x) => { return x.name_jp.Equals(mgr.familyname); });
										}
										else
										{
											m_MyManagerClothID = 0;
											m_ManagerInfo = data_manager_info.param.FirstOrDefault((x) => { return x.name_jp.Equals("山田"); });
										}

										cSystem.ServerMgr.Connect_ItemList(this);
									}
								}
							}
						} break;
					}
				}
			}
		}

		return base.Notify(subject);
	}

	/// <summary>
	/// Set when a challenge is left or ends. It makes the next main response refresh state only,
	/// and its handler clears it.
	/// </summary>
	private bool m_IsReConnectMain = false; // Rankupからtopに戻る時にしか再接続をしないので

	/// <summary>
	/// Set from the server's change_date_flag and not cleared anywhere in this class;
	/// OnCheckChangeDate reads it.
	/// </summary>
	private bool changeDateFlag = false;

	private void ConnectSuccessBigLeagueMain(cServerConnectManager.cReceiveBigLeagueMain.cResultInfo res)
	{
		// Stores the rank, Top info, deadline, daily counts and BP, then chooses the screen. The
		// order of checks is rank-down, server challenge mode, locally saved challenge, then
		// default.
		if(res != null)
		{
			/// ランク記録
			cSystem.PrefMgr.SaveData.BigLeagueRank = res.rank;

			if(TopCtrl)
			{
				TopCtrl.SetInformation(res.reward_remain, res.reward_banner_link_url, res.rankdown_loses_remain);
				TopCtrl.SetVersusList(res.opponents);
			}

			/// 昇格戦リミット時間 動的更新はTopだね
			m_ChallengeLimitDate = res.ChallengeLimitDate;
			/// Past追加情報は別API

			if(res.IsChallengeMode && (cSystem.PrefMgr.SaveData.IsBigLeagueChallenge == true))
			{
				// Versus display needs both the server's challenge mode and the locally saved
				// challenge flag.
				VersusMode();
			}
			else
			{
				NormalMode();
			}

			cNumber.Create(ref m_VersusWin,  res.today_win_num);
			cNumber.Create(ref m_VersusLose, res.today_lose_num);

			if(m_VersusRemainImage != null)
			{
				for(int i = 0; i < m_VersusRemainImage.Length; ++i)
				{
					if(m_VersusRemainImage[i])
					{
						m_VersusRemainImage[i].enabled = i < res.next_challenge;
					}
				}
			}

			/// Bp更新コルーチンの停止
			if(m_BpUpdateCoroutine != null)
			{
				// The BP coroutine is rebuilt from the fresh server values, and the old one is
				// stopped first.
				StopCoroutine(m_BpUpdateCoroutine);
			}
			m_BpUpdateCoroutine = Action_UpdateBP(res.bp.LastUpdate, res.bp.last_bp);

			/// Bp設定
			cSystem.PrefMgr.UserData.Bp = res.bp.last_bp;
			cHeaderUi.BpTimeInit(res.bp.LastUpdate, res.bp.last_bp);

			if(gameObject.activeSelf && enabled)
			{
				StartCoroutine(m_BpUpdateCoroutine);
			}

			/// ランクダウン
			if(res.IsRankDown)
			{
				// Rank-down: Down result, all three categories queued, SWITCH_1.
				if(ResultCtrl)
				{
					ResultCtrl.SetResultMode(cBigLeagueResult.eResultMode.Down);
					ResultCtrl.ManagerInfo = m_ManagerInfo;
					ResultCtrl.ManagerClothID = m_MyManagerClothID;
					ResultCtrl.Reward = null;
				}

				m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.RankUp, res.rankup_bonuses);
				m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Weekly, res.weekly_bonuses);
				m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Mission, res.mission_bonuses);
				TransitionFSM("SWITCH_1");
			}
			/// 昇格戦
			else if(res.IsChallengeMode)
			{
				// Challenge mode with the local flag set queues no new rewards and shows only
				// leftover Mission or Weekly entries (SWITCH_3); otherwise it enters versus
				// display and fires TRANSITION.
				if(cSystem.PrefMgr.SaveData.IsBigLeagueChallenge)
				{
					/// ミッション、週間
					if(RewardCtrl)
					{
						if(SetReward(cRewardInfo.eRewardType.Mission))
						{
							TransitionFSM("SWITCH_3");
						}
						else if(SetReward(cRewardInfo.eRewardType.Weekly))
						{
							TransitionFSM("SWITCH_3");
						}
						else
						{
							VersusMode();
							m_Reward.Clear();
							TransitionFSM("TRANSITION");
						}
					}
					else
					{
						VersusMode();
						m_Reward.Clear();
						TransitionFSM("TRANSITION");
					}
				}
				else
				{
					/// ランク、ミッション、週間
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.RankUp, res.rankup_bonuses);
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Weekly, res.weekly_bonuses);
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Mission, res.mission_bonuses);

					// A challenge is offered but not entered: all three categories are queued, the
					// first Mission or Weekly entry is shown through SWITCH_3, otherwise SWITCH_2
					// fires.
					if(RewardCtrl)
					{
						if(SetReward(cRewardInfo.eRewardType.Mission))
						{
							TransitionFSM("SWITCH_3");
						}
						else if(SetReward(cRewardInfo.eRewardType.Weekly))
						{
							TransitionFSM("SWITCH_3");
						}
						else
						{
							m_Reward.Clear();
							TransitionFSM("SWITCH_2");
						}
					}
					else
					{
						TransitionFSM("SWITCH_2");
					}
				}
			}
			/// チャレンジリザルト
			else if(cSystem.PrefMgr.SaveData.IsBigLeagueChallenge)
			{
				// The local flag is set but the server is no longer in challenge mode, so the
				// saved battle result picks the result screen. TimeUp or Error gives the TimeUp
				// screen.
				if(cSystem.PrefMgr.SaveData.BattleResult == telvarenDefine.eWingFlag.TimeUp
					|| cSystem.PrefMgr.SaveData.BattleResult == telvarenDefine.eWingFlag.Error)
				{
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.RankUp, res.rankup_bonuses);
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Weekly, res.weekly_bonuses);
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Mission, res.mission_bonuses);

					if(ResultCtrl)
					{
						ResultCtrl.SetResultMode(cBigLeagueResult.eResultMode.TimeUp);
						ResultCtrl.ManagerInfo = m_ManagerInfo;
						ResultCtrl.ManagerClothID = m_MyManagerClothID;
						ResultCtrl.Reward = null;
					}

					cSystem.PrefMgr.SaveData.IsBigLeagueChallenge = false;
					TransitionFSM("SWITCH_1");
				}
				else if(cSystem.PrefMgr.SaveData.BattleResult == telvarenDefine.eWingFlag.Win)
				{
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.RankUp, res.rankup_bonuses);
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Weekly, res.weekly_bonuses);
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Mission, res.mission_bonuses);

					if(ResultCtrl)
					{
						ResultCtrl.SetResultMode(cBigLeagueResult.eResultMode.Success);

						/// 勝利時のみ表示
						ResultCtrl.ManagerInfo = m_ManagerInfo;
						ResultCtrl.ManagerClothID = m_MyManagerClothID;
						// On a win, the RankUp rewards go to the result screen and are removed, so
						// the later reward flow shows only Weekly and Mission.
						ResultCtrl.Reward = m_Reward.GetAll(cRewardInfo.eRewardType.RankUp);
						m_Reward.Clear(cRewardInfo.eRewardType.RankUp);
					}

					cSystem.PrefMgr.SaveData.IsBigLeagueChallenge = false;
					TransitionFSM("SWITCH_1");
				}
				else if(cSystem.PrefMgr.SaveData.BattleResult == telvarenDefine.eWingFlag.Draw
					|| cSystem.PrefMgr.SaveData.BattleResult == telvarenDefine.eWingFlag.Error)
				{
					/// 引き分けやロードに失敗するケースを考慮して念のため用意
					InitDrawOrLoseResult(res.ChallengeRemainDate);

					/// そうでなかったら表示
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.RankUp, res.rankup_bonuses);
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Weekly, res.weekly_bonuses);
					m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Mission, res.mission_bonuses);

					TransitionFSM("SWITCH_1");
				}
			}
			/// なんもない、こっちです
			else
			{
				m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.RankUp, res.rankup_bonuses);
				m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Weekly, res.weekly_bonuses);
				m_Reward.SetWithNullCheck(cRewardInfo.eRewardType.Mission, res.mission_bonuses);

				if(RewardCtrl)
				{
					// Default path: all three categories are queued and the first Mission or
					// Weekly entry is shown through SWITCH_3; otherwise the normal display is set,
					// the queue cleared and TRANSITION fired.
					if(SetReward(cRewardInfo.eRewardType.Mission))
					{
						TransitionFSM("SWITCH_3");
					}
					else if(SetReward(cRewardInfo.eRewardType.Weekly))
					{
						TransitionFSM("SWITCH_3");
					}
					else
					{
						NormalMode();
						m_Reward.Clear();
						TransitionFSM("TRANSITION");
					}
				}
				else
				{
					NormalMode();
					m_Reward.Clear();
					TransitionFSM("TRANSITION");
				}
			}

			// The battle result is reset to Error once read, so a stale Win is not replayed on a
			// later main response.
			cSystem.PrefMgr.SaveData.BattleResult = telvarenDefine.eWingFlag.Error;

			/// 集計日
			m_AggregateTime = res.next_season_start_at;
			AggregateMode();

			// Aggregation indicators are refreshed and the data saved after every branch.
			cSystem.PrefMgr.Save();
		}
	}
	#endregion
}
