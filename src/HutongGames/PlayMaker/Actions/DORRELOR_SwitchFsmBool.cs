/*
 * Reads bool variables on another FSM by the names in compareTo and sends the event paired with
 * the first one that is true. By default it does this every frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_SwitchFsmBool : FsmStateAction
	{
		[Tooltip("The GameObject that owns the FSM.")]
		[RequiredField]
		public FsmGameObject gameObject;

		[Tooltip("Optional name of Fsm on GameObject. Useful if there is more than one FSM on the GameObject.")]
		[UIHint(UIHint.FsmName)]
		public FsmString fsmName;

		/// <summary>
		/// compareTo and sendEvent are parallel arrays, so the name at index i triggers
		/// sendEvent[i].
		/// </summary>
		[CompoundArray("State Switches", "Is True", "Send Event")]
		[UIHint(UIHint.FsmBool)]
		public FsmString[] compareTo;
		public FsmEvent[] sendEvent;

		[Tooltip("Repeat every frame. Useful if you're waiting for a particular result.")]
		public bool everyFrame;

		/// <summary>
		/// 値をすべてfalseにする.
		/// </summary>
		[Tooltip("値をすべてfalseにする")]
		public bool resetValue;

		GameObject previousGo;
		PlayMakerFSM fsm;

		public override void Reset()
		{
			gameObject = null;
			fsmName = null;
			compareTo = new FsmString[1];
			sendEvent = new FsmEvent[1];
			everyFrame = true;
			resetValue = true;
		}

		public override void OnEnter()
		{
			DoFsmStateSwitch();
			if (!everyFrame)
				Finish();
		}

		public override void OnUpdate()
		{
			DoFsmStateSwitch();
		}

		void DoFsmStateSwitch()
		{
			var go = gameObject.Value;
			if (go == null) return;

			// The FSM is looked up again only when the target object changes.
			if (go != previousGo)
			{
				fsm = ActionHelpers.GetGameObjectFsm(go, fsmName.Value);
				previousGo = go;
			}
			
			if (fsm == null) return;

			// Example: variables [false, true, true] with resetValue true send sendEvent[1] and
			// set all three to false. With resetValue false the loop breaks at index 1 and leaves
			// every value as it was.
			bool isActive = false;
			for (int i = 0, len = compareTo.Length; i < len; ++i)
			{
				FsmBool fsmBool = fsm.FsmVariables.GetFsmBool(compareTo[i].Value);
				if (!isActive && fsmBool.Value)
				{
					Fsm.Event(sendEvent[i]);
					isActive = true;
					if (!resetValue) break;
				}
				if (resetValue) fsmBool.Value = false;
			}
		}
	}
}
