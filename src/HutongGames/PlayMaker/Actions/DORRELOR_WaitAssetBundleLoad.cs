namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Waits at least delay seconds of real time and until the asset bundle manager has no pending
	/// requests, then sends finishEvent.
	/// </summary>
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_WaitAssetBundleLoad : FsmStateAction
	{
		/// <summary>
		/// The time in seconds to wait before sending the Finish Event.
		/// </summary>
		[RequiredField]
		[HasFloatSlider(0f, 10f)]
		public FsmFloat delay;

		/// <summary>
		/// Event to trigger after a specific delay.
		/// </summary>
		[RequiredField]
		public FsmEvent finishEvent;

		/// <summary>
		/// The value of FsmTime.RealtimeSinceStartup at which the delay ends.
		/// </summary>
		private float delayedTime;

		/// <summary>
		/// Reset the action.
		/// </summary>
		public override void Reset()
		{
			delay = 0f;
			finishEvent = null;
		}

		/// <summary>
		/// Callback when the state is enabled.
		/// </summary>
		public override void OnEnter()
		{
			// With zero delay and no pending requests, the event is sent on enter without waiting
			// a frame.
			if (delay.Value == 0f && global::cSystem.AssetBundleMgr.RequestCount <= 0) Fsm.Event(finishEvent);
			// Real time since startup is used, so Time.timeScale does not stretch the wait.
			delayedTime = FsmTime.RealtimeSinceStartup + delay.Value;
		}

		public override void OnUpdate()
		{
			// Both conditions must hold in the same frame; requests added after the delay keep the
			// action waiting.
			if (delayedTime <= FsmTime.RealtimeSinceStartup && global::cSystem.AssetBundleMgr.RequestCount <= 0) Fsm.Event(finishEvent);
		}
	}
}
