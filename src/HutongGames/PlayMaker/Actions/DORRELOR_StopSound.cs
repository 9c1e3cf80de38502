namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Passes soundID to the audio manager's Stop on enter, then finishes in the same frame.
	/// </summary>
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_StopSound : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		public FsmInt soundID;

		/// <summary>
		/// Reset the action.
		/// </summary>
		public override void Reset()
		{
			soundID = null;
		}

		/// <summary>
		/// Callback when the state is enabled.
		/// </summary>
		public override void OnEnter()
		{
			global::cSystem.AudioMgr.Stop(soundID.Value);
			Finish();
		}
	}
}
