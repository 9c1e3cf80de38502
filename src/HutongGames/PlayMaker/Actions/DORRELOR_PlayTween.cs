using HutongGames.PlayMaker;
using UnityEngine;
using Library.Common;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Plays every cUiTweener on the target, and optionally on its children, whose TweenGroup
    /// matches. It sends sendEvent either at once or after all of those tweens report finished.
    /// </summary>
    [ActionCategory("DORRELOR Unique")]
    public sealed class DORRELOR_PlayTween : FsmStateAction
    {
        /// <summary>
        /// 挙動実行対象.
        /// </summary>
        [RequiredField]
        [ActionSection("機能")]
        [Tooltip("挙動実行対象")]
        public FsmGameObject targetObject;

        /// <summary>
        /// 子の連動.
        /// </summary>
        [Tooltip("子の連動")]
        public FsmBool includeChild;

        /// <summary>
        /// 挙動グループ.
        /// </summary>
        [Tooltip("挙動グループ")]
        public FsmInt tweenGroup;

        /// <summary>
        /// 判定.
        /// </summary>
        [Tooltip("判定")]
        public telvarenDefine.eTrigger trigger;

        /// <summary>
        /// 再生する向き.
        /// </summary>
        [Tooltip("再生方向")]
        public telvarenDefine.eDirection direction;

        /// <summary>
        /// 対象物体が非表示だった時にどうするか.
        /// </summary>
        [Tooltip("対象無効時")]
        public telvarenDefine.eEnableCondition ifDisabledOnPlay;

        /// <summary>
        /// 再生する為の判定.
        /// </summary>
        [Tooltip("再生判定")]
        public eResetOnPlay playCheck;

        /// <summary>
        /// 全ての挙動の実行を終えた後、対象のゲームオブジェクトを行動不能にするか?.
        /// </summary>
        [Tooltip("終了時")]
        public telvarenDefine.eDisableCondition disableWhenFinished;

        /// <summary>
        /// 挙動の対象となった物体.
        /// </summary>
        private GameObject m_GameObject;

        /// <summary>
        /// For the object to be reset each time this action is processed.
        /// </summary>
        private bool m_ResetOnPlay;

        /// <summary>
        /// For the object only to be reset if it's disabled before playing it.
        /// </summary>
        private bool m_ResetIfDisabled;

        /// <summary>
        /// 紐づいている物体にアタッチされているUITweenerの配列.
        /// </summary>
        private global::cUiTweener[] m_Tweens;

        /// <summary>
        /// 現在稼働中の数.
        /// </summary>
        private int m_Active = 0;

        /// <summary>
        /// イベント送信対象.
        /// </summary>
        [ActionSection("処理")]
        [Tooltip("イベント対象")]
        public FsmEventTarget eventTarget;

        /// <summary>
        /// 挙動が全て完了した時等に送信されるイベント.
        /// </summary>
        [RequiredField]
        [Tooltip("イベント名")]
        public FsmEvent sendEvent;

        /// <summary>
        /// 処理を実施するタイミング.
        /// </summary>
        [Tooltip("処理実行タイミング")]
        public eEventTiming eventTiming;

		/// <summary>
		/// イベントを送信するタイミング.
		/// </summary>
		public enum eEventTiming
		{
			/// <summary>
			/// 即時.
			/// </summary>
			Moment,
			/// <summary>
			/// 挙動終了時.
			/// </summary>
			TweenFinished,
		}

		/// <summary>
		/// 再生時のリセットの種類.
		/// </summary>
		public enum eResetOnPlay
		{
			/// <summary>
			/// 動き継続.
			/// </summary>
			Continue,

			/// <summary>
			/// 動きを初期化.
			/// </summary>
			Restart,

			/// <summary>
			/// 停止していた場合のみ初期化.
			/// </summary>
			RestartIfNotPlaying,
		}

		/// <summary>
		/// Reset the action.
		/// </summary>
		public override void Reset()
		{
			targetObject = null;
			includeChild = false;
			tweenGroup = 0;
            trigger = telvarenDefine.eTrigger.Click;
			direction = telvarenDefine.eDirection.Forward;
            ifDisabledOnPlay = telvarenDefine.eEnableCondition.DoNothing;
			playCheck = eResetOnPlay.RestartIfNotPlaying;
            disableWhenFinished = telvarenDefine.eDisableCondition.DoNotDisable;

			eventTarget = null;
			sendEvent = null;
			eventTiming = eEventTiming.TweenFinished;

			m_Tweens = null;
			m_Active = 0;
		}

		/// <summary>
		/// Callback when the state is enabled.
		/// </summary>
		public override void OnEnter()
		{
			// Maps the inspector choice onto two flags that Play reads for each tween.
			switch (playCheck)
			{
				case eResetOnPlay.Continue:
					m_ResetOnPlay = false;
					m_ResetIfDisabled = false;
					break;

				case eResetOnPlay.Restart:
					m_ResetOnPlay = true;
					m_ResetIfDisabled = false;
					break;

				case eResetOnPlay.RestartIfNotPlaying:
					m_ResetOnPlay = false;
					m_ResetIfDisabled = true;
					break;
			}

			// Play always receives true here; a Reverse direction flips it inside Play.
			Play(true);
			
			// In Moment mode the event is sent right after the tweens start and the action
			// finishes. No OnFinished callbacks are registered in this mode.
			if (eventTiming == eEventTiming.Moment)
			{
				Fsm.Event(eventTarget, sendEvent);
				Finish();
			}
		}

		/// <summary>
		/// Callback per Update.
		/// </summary>
		public override void OnUpdate()
		{
			// Only when a disable option is set does the action poll here for completion.
			if (disableWhenFinished != telvarenDefine.eDisableCondition.DoNotDisable &&
				m_Tweens != null)
			{
				bool isAllFinish = true;
				bool isDeactivate = true;

				// Scans backwards and skips tweens of other groups. One still-enabled tween in the
				// group means the group is not finished yet.
				for (int i = m_Tweens.Length; i > 0; )
				{
					var _tween = m_Tweens[--i];
					if (_tween.TweenGroup != tweenGroup.Value) continue;

					if (_tween.enabled)
					{
						isAllFinish = false;
						break;
					}

					// The object is only deactivated when every finished tween in the group ran in
					// the direction of the disable condition.
					if ((int)_tween.Direction != (int)disableWhenFinished) isDeactivate = false;
				}

				if (isAllFinish)
				{
					if (isDeactivate && m_Tweens != null && m_GameObject)
					{
						cExtensions.SafeSetActivate(m_GameObject, false);
					}

					// Clearing m_Tweens keeps this check from running again.
					m_Tweens = null;
					Finish();
				}
			}
		}

		/// <summary>
		/// 挙動を実行.
		/// </summary>
		/// <param name="is_forward"></param>
		private void Play(bool is_forward)
		{
			// The count is rebuilt on every play.
			m_Active = 0;

			GameObject _go = targetObject.Value;
			if (_go == null) return;
			
			m_GameObject = _go;
			if (_go != null && !_go.activeSelf)
			{
				// An inactive target is left alone unless EnableThenPlay is chosen; otherwise
				// nothing is played.
				if (ifDisabledOnPlay != telvarenDefine.eEnableCondition.EnableThenPlay) return;
				cExtensions.SafeSetActivate(_go, true);
			}

			// With includeChild, the true argument makes the search include inactive children.
			m_Tweens = includeChild.Value ? _go.GetComponentsInChildren<cUiTweener>(true) : _go.GetComponents<cUiTweener>();

			if (m_Tweens != null)
			{
				// When a disable option is set, an object without tweens is deactivated at once.
				if (m_Tweens.Length == 0)
				{
					// No tween to be found? Disable the game object then
					if (disableWhenFinished != telvarenDefine.eDisableCondition.DoNotDisable)
					{
						cExtensions.SafeSetActivate(_go, false);
					}
				}
				else
				{
					bool activated = false;
					// Reverse is applied by flipping the play flag, so the tweens play backwards.
					if (direction == telvarenDefine.eDirection.Reverse) is_forward = !is_forward;

					for (int b = 0, len = m_Tweens.Length; b < len; ++b)
					{
						var _tween = m_Tweens[b];

						if (_tween.TweenGroup == tweenGroup.Value)
						{
							// If the target is inactive, enable its game object
							if (!activated && _go != null && !_go.activeSelf)
							{
								// We're now re-activating the game object
								activated = true;
								cExtensions.SafeSetActivate(_go, true);
							}
                            // Each matching tween adds one to the count, and OnFinished subtracts
                            // one per finish. For example, three tweens in the group give m_Active
                            // 3, and the third finish sends the event.
                            if (eventTiming == eEventTiming.TweenFinished)
                            {
                                ++m_Active;
                            }
							if (direction == telvarenDefine.eDirection.Toggle)
							{
								if (eventTiming == eEventTiming.TweenFinished)
								{
									_tween.AddOnFinished(OnFinished);
								}

								// Single toggle event
								_tween.Switch();
							}
							else
							{
								// RestartIfNotPlaying resets only tweens that are not enabled, so
								// a running tween continues from where it is.
								if (m_ResetOnPlay || (m_ResetIfDisabled && !_tween.enabled))
								{
									_tween.ResetToBeginning();
								}

								if (eventTiming == eEventTiming.TweenFinished)
								{
									_tween.AddOnFinished(OnFinished);
								}

								// Start the tween
								_tween.Play(is_forward);
							}
                        }
					}
				}
			}
        }

        /// <summary>
        /// アタッチされているTweenの実施が完了した時.
        /// </summary>
        private void OnFinished()
        {
            // The event is sent when the last counted tween finishes.
            if (--m_Active == 0 && eventTiming == eEventTiming.TweenFinished)
            {
                Fsm.Event(eventTarget, sendEvent);
            }
        }
	}
}
