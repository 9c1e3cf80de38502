using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Sends sendEvent on every frame the chosen phone key is held. Back maps to Escape, which is
	/// how Unity reports the Android back key.
	/// </summary>
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_SendEventByMobileKey : FsmStateAction
	{
		public enum eMobileKey
		{
			Back,
			Home,
			Menu,
		}

		[RequiredField]
		public eMobileKey mobileKey;
		public FsmEvent sendEvent;
		[UIHint(UIHint.Variable)]
		public FsmBool storeResult;

		/// <summary>
		/// The key being watched.
		/// </summary>
		KeyCode key;

		/// <summary>
		/// Whether we found the key.
		/// </summary>
		bool isSettingKey;

		/// <summary>
		/// Reset the action.
		/// </summary>
		public override void Reset()
		{
			sendEvent = null;
			mobileKey = eMobileKey.Back;
			storeResult = null;
			isSettingKey = false;
		}

		/// <summary>
		/// Callback when the state is enabled.
		/// </summary>
		public override void OnEnter()
		{
			switch (mobileKey)
			{
				case eMobileKey.Back:
					key = KeyCode.Escape;
					break;
				case eMobileKey.Home:
					key = KeyCode.Home;
					break;
				case eMobileKey.Menu:
					key = KeyCode.Menu;
					break;
				default:
					Finish();
					return;
			}
			isSettingKey = true;
		}

		public override void OnUpdate()
		{
			if (!isSettingKey)
			{
				Finish();
				return;
			}

			// GetKey is true on every held frame, not only the first, so the event can be sent
			// repeatedly.
			bool result = Input.GetKey(key);
			if (result) Fsm.Event(sendEvent);
			storeResult.Value = result;
		}
	}
}
