/*
 * Runs the promotion-match prompt of the big league screen. OnInitialize swaps in a fresh
 * cModelAutoBind that loads the promotion prefab. When loading finishes, the prefab FSM's
 * GameObjects are copied onto this actor's FSM, the countdown coroutine starts and the target rank
 * label is filled in. The FSM then calls OnToEventMode, OnToNormalMode or OnToResult; each sets
 * the scene mode, shows the connecting overlay, records IsBigLeagueChallenge and sends the rank-up
 * entry to the server. m_WaitAutoTransitionResult is shared between the two button handlers and
 * the countdown, holding back the time-over transition while a choice is being handled.
 */
using UnityEngine;
using Library.Common;
using System.Collections;
using HutongGames.PlayMaker;

/// <summary>
/// ビッグリーグ昇格.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("Scripts/Unique/BigLeague/BigLeague Promotion")]
public sealed class cBigLeaguePromotion : cActor
{
	//==============================================
	#region Properties
	//==============================================
	public bool IsOverflowRemainTime
	{
		get;
		// Written only in this class: reset to false whenever the countdown starts, and set true
		// only when the limit has passed, just before SWITCH_3 is fired.
		private set;
	}

	public bool IsBigLeagueChallenge
	{
		get;
		// True after OnToEventMode, false after the popup's Yes in OnToNormalMode or after
		// OnToResult; it stays false until one of them runs.
		private set;
	}
	//==============================================
	#endregion
	//==============================================


	//==============================================
	#region SerializeFields

	#endregion
	//==============================================

	//==============================================
	#region Fields

	private System.TimeSpan m_RemainTime = new System.TimeSpan();

	//ボタンを押下し、処理が帰ってくるまでのフラグ.
	[Header("制限時間")]
	private bool m_WaitAutoTransitionResult = false;

	//ポーズ開始した時間.
	private float m_PauseTime = 0;

	//グラフアップデートコルーチン.
	private IEnumerator m_VersusUpdateCoroutine = null;
	//==============================================
	#endregion
	//==============================================

	//==============================================
	#region Functions
	//==============================================


	/// <summary>
	/// 制限時間を数えるルーチン.
	/// </summary>
	private IEnumerator Action_CountRemainTime(UnityEngine.UI.Text text)
	{
		// Cleared before the text check, so a restarted countdown never keeps an old time-over
		// flag, even when there is no label to update.
		IsOverflowRemainTime = false;

		// Unity's bool conversion treats a destroyed Text like null; without a label the countdown
		// ends here and never fires SWITCH_3.
		if (text == false)
		{
			yield break;
		}

		// The remaining time is the limit date minus server time, e.g. limit 12:05:00 and server
		// 12:03:30 give 1 minute 30 seconds, shown as 01:30.
		var scene = cSystem.SceneCtrl.GetScene<cSceneBigLeague>();
		if (scene)
		{
			//制限時間を取ってくる.
			m_RemainTime = scene.ChallengeLimitDate - cSystem.GetServerDate();
		}

		while(true)
		{
			// Only Minutes and Seconds are printed, so hours drop out: 1 h 2 min 5 s shows as
			// 02:05.
			text.text = "制限時間 " + m_RemainTime.Minutes.ToString("00") + 
				":" + m_RemainTime.Seconds.ToString("00") + " 内に勝利で昇格";
			// Only negative ticks count as expired; exactly zero still shows 00:00 and waits one
			// more second.
			if (0 > m_RemainTime.Ticks)
			{
				text.text = "制限時間 00:00 内に勝利で昇格";

				//制限時間経過によるサーバ送信中はここで止める.
				while(m_WaitAutoTransitionResult)
				{
					// While a button choice is being processed, time-over waits here, so the FSM
					// does not get SWITCH_3 on top of the player's own choice.
					yield return null;
				}

				//TIME OVER になったら、演出を挿入する.
				IsOverflowRemainTime = true;
				// The flag is set before the event, so states entered through SWITCH_3 can read
				// it.
				TransitionFSM("SWITCH_3");
				yield break;
			}
			// The remaining time is recomputed from server time each second rather than counted
			// down, so time spent while the app was paused is caught up.
			yield return new WaitForSeconds(1f);
			m_RemainTime = scene.ChallengeLimitDate - cSystem.GetServerDate();
		}
	}

	/// <summary>
	/// 生成.
	/// </summary>
	private void OnInitialize()
	{
		// Removes any earlier binder and the children before adding a new one, so repeated
		// initialization does not stack loaded models.
		var component = GetComponent<cModelAutoBind>();
		if (component)
		{
			UnityEngine.Object.DestroyImmediate(component);
		}
		DestroyChild();

		component = gameObject.AddComponent<cModelAutoBind>();
		component.AssetBundleName = "prefab/bigleague_promotion_object";
		component.AssetName = "BigLeaguePromotionObject";
		component.IsResetTransform = true;
		component.OnLoadFinished = () =>
			{
				//シェーダーを張り替える.
				telvarenUtility.ReattachGraphicShader(component);
				telvarenUtility.ReattachParticleShader(component);

				// TRANSITION is fired before the FSM variables below are filled in.
				TransitionFSM("TRANSITION");
				if (component && component.transform)
				{
					// Only the first child that has a PlayMakerFSM is used; the break at the end
					// of the loop body stops after it.
					for(int i = 0; i < component.transform.childCount; i++)
					{
						var childTfm = component.transform.GetChild(i);
						if (childTfm == false)
						{
							continue;
						}

						var fsm = childTfm.GetComponent<PlayMakerFSM>();
						if (fsm == false)
						{
							continue;
						}

						// Each eFsmType label is a variable name looked up on the prefab's FSM and
						// copied to this actor's FSM under the same name; names the prefab lacks
						// are skipped.
						foreach(eFsmType type in System.Enum.GetValues(typeof(eFsmType)))
						{
							var label = LabeledEnumAttribute.GetLabel(type);
							var go = fsm.FsmVariables.GetFsmGameObject(label);
							if (go == null)
							{
								continue;
							}
							SetValueFSM(label, go.Value);

							//残り時間コルーチンの発動.
							switch(type)
							{
							case eFsmType.RemainTime:
								var text = go.Value.GetComponent<UnityEngine.UI.Text>();
								// Kept in a field so the button handlers can stop this countdown.
								m_VersusUpdateCoroutine = Action_CountRemainTime(text);
								StartCoroutine(m_VersusUpdateCoroutine);
								break;
							}
						}

						//ランキング表示.
						var rankLabelName = "S3";
						string rank = cSystem.PrefMgr.SaveData.BigLeagueRank;
						if (rank != null)
						{
							switch(rank)
							{
							case "C1": rankLabelName = "C2"; break;
							case "C2": rankLabelName = "C3"; break;
							case "C3": rankLabelName = "C4"; break;
							case "C4": rankLabelName = "C5"; break;
							case "C5": rankLabelName = "B1"; break;
							case "B1": rankLabelName = "B2"; break;
							case "B2": rankLabelName = "B3"; break;
							case "B3": rankLabelName = "B4"; break;
							case "B4": rankLabelName = "B5"; break;
							case "B5": rankLabelName = "A1"; break;
							case "A1": rankLabelName = "A2"; break;
							case "A2": rankLabelName = "A3"; break;
							case "A3": rankLabelName = "S1"; break;
							case "S1": rankLabelName = "S2"; break;
							case "S2": rankLabelName = "S3"; break;
							}
						}
						var rankTextObj = fsm.FsmVariables.GetFsmGameObject("RankText");
						if (rankTextObj != null && rankTextObj.Value)
						{
							var rankText = rankTextObj.Value.GetComponent<UnityEngine.UI.Text>();
							if (rankText)
							{
								rankText.text = rankLabelName;
							}
						}

						break;
					}
				}
			};

		//OKボタンオブジェクトをFSMに登録する.
		var button = GetComponentInChildren<cButton>(true);
		// GetComponentInChildren with true also finds an inactive button.
		if (button)
		{
			SetValueFSM("OkBtn", button.gameObject);
		}
	}

	/// <summary>
	/// 挑戦.
	/// </summary>
	private void OnToEventMode()
	{
		// Raised first, so a countdown reaching zero during the entry request waits instead of
		// firing SWITCH_3.
		m_WaitAutoTransitionResult = true;
		if (cSystem.SceneCtrl)
		{
			var scene = cSystem.SceneCtrl.GetScene<cSceneBigLeague>();
			if (scene)
			{
				scene.VersusMode();
				scene.VisibleConnectWithTouchNG();

				//挑戦モードかどうか？
				IsBigLeagueChallenge = true;

				//リーグコルーチンを止める.
				if (m_VersusUpdateCoroutine != null)
				{
					StopCoroutine(m_VersusUpdateCoroutine);
				}
				// The second argument is true for a challenge and false in the two decline paths.
				cSystem.ServerMgr.Connect_BigLeagueRankupEntry(scene, true);
			}
		}
	}

	/// <summary>
	/// 挑戦しない.
	/// </summary>
	private void OnToNormalMode()
	{
		//通信待ちのために、入力イベントを取らないようにする.
		m_WaitAutoTransitionResult = true;

		// The flag is raised before the popup opens, so time-over is held while the confirmation
		// is shown; No clears it, while Yes leaves it set through the entry request.
		var popup = telvarenUtility.CreateDefaultPopup();
		if (popup)
		{
			popup.SetEnable(cPopup.eAccessType.Left, true);
			popup.SetMessage(cPopup.eAccessType.Caption, "確認");
			popup.SetMessage(cPopup.eAccessType.Body, "キャンセルすると\n"
				+ "5勝しないと昇格戦に進めませんが\n"
				+ "よろしいですか？");
			popup.SetMessage(cPopup.eAccessType.Left, "いいえ");
			popup.SetMessage(cPopup.eAccessType.Right, "はい");
			popup.SetEventClickedClose(cPopup.eButtonType.Left, new UnityEngine.Events.UnityAction[]
				{
					() =>
					{
						//通信待ち、解除.
						m_WaitAutoTransitionResult = false;
					}
				});

			// Yes mirrors OnToEventMode with normal mode and false.
			popup.SetEventClickedClose(cPopup.eButtonType.Right, new UnityEngine.Events.UnityAction[]
				{
					() =>
					{
						if (cSystem.SceneCtrl)
						{
							var scene = cSystem.SceneCtrl.GetScene<cSceneBigLeague>();
							if (scene)
							{
								scene.NormalMode();
								scene.VisibleConnectWithTouchNG();

								IsBigLeagueChallenge = false;

								//リーグコルーチンを止める.
								if (m_VersusUpdateCoroutine != null)
								{
									StopCoroutine(m_VersusUpdateCoroutine);
								}
								cSystem.ServerMgr.Connect_BigLeagueRankupEntry(scene, false);
							}
						}
					}
				});
			popup.Open();
		}
	}

	/// <summary>
	/// 結果を表示する.
	/// </summary>
	private void OnToResult()
	{
		// Unlike the button handlers, this neither touches m_WaitAutoTransitionResult nor stops
		// the countdown.
		if (cSystem.SceneCtrl)
		{
			var scene = cSystem.SceneCtrl.GetScene<cSceneBigLeague>();
			if (scene)
			{
				//NOTE: 挑戦しないでランキングに保存する.
				scene.NormalMode();
				scene.VisibleConnectWithTouchNG();

				IsBigLeagueChallenge = false;

				cSystem.ServerMgr.Connect_BigLeagueRankupEntry(scene, false);
			}
		}
	}

    /// <summary>
    /// アプリ停止.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Stores the real time since startup when the app goes to the background.
            m_PauseTime = Time.realtimeSinceStartup;
        }
    }
	//==============================================
	#endregion
	//==============================================

	//==============================================
	#region Enums.
	private enum eFsmType
	{
		/// <summary>
		/// Each label is an FSM variable name shared by the prefab's FSM and this actor's FSM.
		/// </summary>
		[LabeledEnum("OkBtn")]
		ButtonOK,
		[LabeledEnum("CancelBtn")]
		ButtonCancel,
		[LabeledEnum("RemainTime")]
		RemainTime,
	}

	#endregion
	//==============================================
}
