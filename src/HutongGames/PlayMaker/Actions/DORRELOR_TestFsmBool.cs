/*
 * Tests a named bool on another FSM and sends isTrue or isFalse to match it. With reverseValue
 * set, it flips the variable first, then finishes as soon as an event is sent.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_TestFsmBool : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;

		[UIHint(UIHint.FsmName)]
		[Tooltip("Optional name of FSM on Game Object")]
		public FsmString fsmName;

		[RequiredField]
		[UIHint(UIHint.FsmBool)]
		public FsmString variableName;

		[Tooltip("Event to send if the Bool variable is True.")]
		public FsmEvent isTrue;

		[Tooltip("Event to send if the Bool variable is False.")]
		public FsmEvent isFalse;

		[Tooltip("Repeat every frame while the state is active.")]
		public bool everyFrame;

		/// <summary>
		/// 値を反転するか?.
		/// </summary>
		[Tooltip("遷移時に値を反転する")]
		public bool reverseValue;

		GameObject goLastFrame;
		PlayMakerFSM fsm;

		public override void Reset()
		{
			gameObject = null;
			fsmName = string.Empty;
			isTrue = null;
			isFalse = null;
			everyFrame = true;
			// Defaults to flipping the tested variable on each transition.
			reverseValue = true;
		}
		
		public override void OnEnter()
		{
			// ProcValue already calls Finish when it sends an event. Here Finish is added only
			// when no event went out and everyFrame is off.
			if (!ProcValue() && !everyFrame) Finish();
		}

		public override void OnUpdate()
		{
			ProcValue();
		}

		bool ProcValue()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return false;
			}

			if (go != goLastFrame)
			{
				goLastFrame = go;
				fsm = ActionHelpers.GetGameObjectFsm(go, fsmName.Value);
			}

			// A failed FSM lookup or a missing variable returns false, so polling continues when
			// everyFrame is set.
			if (fsm == null) return false;

			FsmBool _value = fsm.FsmVariables.GetFsmBool(variableName.Value);
			if (_value == null)
			{
				return false;
			}

			// A branch is taken only when its event is assigned. Example: the variable is true but
			// isTrue is null, so the method returns false and the action keeps waiting.
			if (_value.Value && isTrue != null)
			{
				// The flip happens before Fsm.Event. A true variable becomes false and then isTrue
				// is sent, so the next check sees the flipped value.
				if (reverseValue) _value.Value = !_value.Value;

				Fsm.Event(isTrue);

				Finish();
				return true;
			}
			else if (!_value.Value && isFalse != null)
			{
				if (reverseValue) _value.Value = !_value.Value;

				Fsm.Event(isFalse);

				Finish();
				return true;
			}

			return false;
		}
	}
}
