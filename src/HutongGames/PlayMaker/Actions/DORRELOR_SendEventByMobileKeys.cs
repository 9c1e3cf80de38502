/*
 * Polls the Escape, Home and Menu keys each frame in that fixed order. For a held key it sends the
 * matching event and stores the key's held state. Reset clears every event and result, and the
 * action never finishes by itself.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_SendEventByMobileKeys : FsmStateAction
	{
		/// <summary>
		/// Back.
		/// </summary>
		[ActionSection("Back")]
		public FsmEvent sendEventBack;

		[UIHint(UIHint.Variable)]
		public FsmBool storeResultBack;

		/// <summary>
		/// Home.
		/// </summary>
		[ActionSection("Home")]
		public FsmEvent sendEventHome;

		[UIHint(UIHint.Variable)]
		public FsmBool storeResultHome;

		/// <summary>
		/// Menu.
		/// </summary>
		[ActionSection("Menu")]
		public FsmEvent sendEventMenu;

		[UIHint(UIHint.Variable)]
		public FsmBool storeResultMenu;

		/// <summary>
		/// Reset the action.
		/// </summary>
		public override void Reset()
		{
			sendEventBack = null;
			sendEventHome = null;
			sendEventMenu = null;
			storeResultBack = null;
			storeResultHome = null;
			storeResultMenu = null;
		}

		/// <summary>
		/// GetKey reports true on every frame the key is held, so an event repeats for each frame
		/// of a hold.
		/// </summary>
		public override void OnUpdate()
		{
			// Back
			bool _is_back = Input.GetKey(KeyCode.Escape);

			if (_is_back) Fsm.Event(sendEventBack);

			storeResultBack.Value = _is_back;
			// Returning here means Home and Menu are neither read nor stored while Escape is held.
			// Their stored results keep last frame's values, and at most one event is sent per
			// frame.
			if (_is_back) return;


			// Home
			bool _is_home = Input.GetKey(KeyCode.Home);

			if (_is_home) Fsm.Event(sendEventHome);

			storeResultHome.Value = _is_home;
			if (_is_home) return;


			// Menu
			bool _is_menu = Input.GetKey(KeyCode.Menu);

			if (_is_menu) Fsm.Event(sendEventMenu);

			storeResultMenu.Value = _is_menu;
		}
	}
}
