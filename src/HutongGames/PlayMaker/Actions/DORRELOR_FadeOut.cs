/*
 * Configures the cFade component on gameObject with color, duration, delay and ease, and attaches
 * a fade-out-complete handler that sends finishEvent. It then starts the fade-out and finishes at
 * once without waiting. finishEvent reaches the FSM later, when cFade invokes the handler.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// FadeOut実行
	/// </summary>
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_FadeOut : ComponentAction<cFade>
	{
		[CheckForComponent(typeof(cFade))]
		public FsmGameObject gameObject;

		[RequiredField]
		public FsmColor fadeColor;

		[RequiredField, HasFloatSlider(0, 10)]
		public FsmFloat time;

		[RequiredField]
		[HasFloatSlider(0, 10)]
		public FsmFloat delay;

		public FsmEvent finishEvent;
		public bool isClearEvent;

		public iTween.EaseType easeType = iTween.EaseType.linear;

		public override void Reset()
		{
			fadeColor = null;
			time = 0.1f;
			delay = 0f;
			finishEvent = null;
			isClearEvent = false;
		}

		public override void OnEnter()
		{
			if (gameObject == null) {
				return;
			}

			GameObject go = gameObject.Value;
			if (go == null) {
				return;
			}

			var cmp = go.GetComponent<cFade>();
			if (cmp == null) {
				return;
			}

			// プロパティを反映
			cmp.FadeColor = fadeColor.Value;
			cmp._fTime = time.Value;
			cmp.Delay = delay.Value;
			cmp.EaseType = easeType;

			// フェードアウト完了時のイベントセット
			cmp.ClearFadeOutCompleteEvent();
			// Earlier handlers are cleared before attaching, so only this one remains. With
			// isClearEvent, it removes itself after its first call.
			cmp.AttachFadeOutCompleteEvent(() =>
				{
					//イベント送信
					Fsm.Event(finishEvent);

					if(isClearEvent){
						cmp.ClearFadeOutCompleteEvent();
					}
				});

			// 実行
			cmp.FadeOut();

			base.Finish();
		}
	}
}
