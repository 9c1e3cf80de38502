/*
 * Writes boolValue into a named bool variable of an FSM on a target GameObject. It does this once
 * on enter, or every update when everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	[Tooltip("Sets the value of a Bool Variable.")]
	public class DORRELOR_SetBoolValue : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;

		[UIHint(UIHint.FsmName)]
		[Tooltip("Optional name of FSM on Game Object")]
		public FsmString fsmName;

		[RequiredField]
		[UIHint(UIHint.FsmBool)]
		[Tooltip("変更するbool型のFSM変数")]
		public FsmString variableName;

		[Tooltip("変更後のFSM変数の状態")]
		[RequiredField]
		public FsmBool boolValue;

		[Tooltip("毎フレーム更新する?")]
		public bool everyFrame;

		[Tooltip("遷移変更時に更新を終了する?")]
		public bool exitFinish;


		private GameObject goLastFrame;
		private PlayMakerFSM fsm;

		public override void Reset()
		{
			gameObject = null;
			fsmName = string.Empty;
			variableName = null;
			boolValue = null;
			everyFrame = false;
			// With everyFrame on, this default makes OnExit call Finish.
			exitFinish = true;
		}

		public override void OnEnter()
		{
			SetBoolValue(boolValue.Value);

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnExit()
		{
			if (everyFrame && exitFinish)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			SetBoolValue(boolValue.Value);
		}

		void SetBoolValue(bool value)
		{
			// A missing target skips the write for this frame only.
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

			// The FSM lookup is cached per GameObject and repeats only when the target changes. A
			// failed lookup leaves fsm null, so nothing is written until a different object is
			// targeted.
			if (go != goLastFrame)
			{
				goLastFrame = go;
				fsm = ActionHelpers.GetGameObjectFsm(go, fsmName.Value);
			}

			if (fsm == null) return;

			FsmBool _value = fsm.FsmVariables.GetFsmBool(variableName.Value);
			_value.Value = value;
		}
	}
}
