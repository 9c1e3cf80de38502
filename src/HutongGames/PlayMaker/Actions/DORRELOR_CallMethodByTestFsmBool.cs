/*
 * Watches a bool variable on an FSM of one GameObject. When it equals isTrue, it schedules a
 * method by name on a component of another GameObject through MonoBehaviour.Invoke, after delay
 * seconds. With reverseValue, the bool is flipped after the method is scheduled, so with
 * everyFrame the method fires once each time the variable returns to isTrue. OnEnter checks once
 * and finishes unless everyFrame is set, in which case OnUpdate repeats the same check.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// BoolをTestして、メソッドを呼ぶ(PlayMakerFSMVariableTesterがMethodを呼ぶにも対応した様なもの)
	/// </summary>
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_CallMethodByTestFsmBool : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;

		[Tooltip("Optional name of FSM on Game Object")]
		[UIHint(UIHint.FsmName)]
		public FsmString fsmName;

		[RequiredField]
		[UIHint(UIHint.FsmBool)]
		public FsmString variableName;

		[ActionSection("Function")]
		public bool isTrue;

		[RequiredField]
		public FsmOwnerDefault target;

		[UIHint(UIHint.Script)]
		[RequiredField]
		public FsmString behaviour;

		[RequiredField]
		[UIHint(UIHint.Method)]
		public FsmString methodName;

		[ActionSection("Option")]
		[HasFloatSlider(0f, 10f)]
		public FsmFloat delay;

		[Tooltip("Repeat every frame while the state is active.")]
		public bool everyFrame;

		[Tooltip("遷移時に値を反転する")]
		public bool reverseValue;

		private GameObject goLastFrame;
		private PlayMakerFSM fsm;

		private UnityEngine.MonoBehaviour component;

		public override void Reset()
		{
			gameObject = null;
			fsmName = string.Empty;
			variableName = string.Empty;
			isTrue = true;
			target = null;
			behaviour = string.Empty;
			methodName = string.Empty;
			delay = null;
			everyFrame = false;
			reverseValue = true;
		}

		public override void OnEnter()
		{
			var boolValue = GetBoolValue();
			if (boolValue != null && boolValue.Value == isTrue) {
				if (DoInvokeMethod (base.Fsm.GetOwnerDefaultTarget (target), behaviour.Value, methodName.Value)) {
					// Example: isTrue is true and the variable is true, so the method is scheduled
					// and the variable becomes false. Later checks fail until something sets it
					// true again.
					if (reverseValue) {
						boolValue.Value = !boolValue.Value;
					}
				}
			}

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			var boolValue = GetBoolValue();
			if (boolValue != null && boolValue.Value == isTrue) {
				if (DoInvokeMethod (base.Fsm.GetOwnerDefaultTarget (target), behaviour.Value, methodName.Value)) {
					if (reverseValue) {
						boolValue.Value = !boolValue.Value;
					}
				}
			}
		}
			

		private FsmBool GetBoolValue()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return null;
			}

			// The FSM is looked up again only when the owner GameObject changes, so a new fsmName
			// on the same GameObject is not picked up.
			if (go != goLastFrame)
			{
				goLastFrame = go;
				fsm = ActionHelpers.GetGameObjectFsm(go, fsmName.Value);
			}

			if (fsm == null)
			{
				return null;
			}

			return fsm.FsmVariables.GetFsmBool(variableName.Value);
		}


		/// <summary>
		/// Returns true once the target and its component are found and Invoke is issued. It does
		/// not tell whether the method exists.
		/// </summary>
		private bool DoInvokeMethod (GameObject go, string behaviour, string method)
		{
			if (go == null) {
				return false;
			}

			this.component = (go.GetComponent (behaviour) as UnityEngine.MonoBehaviour);
			if (this.component == null) {
				LogWarning ("CallMethodByTestFsmBool: " + go.name + " missing behaviour: " + behaviour);
				return false;
			}

			this.component.Invoke (method, this.delay.Value);
			return true;
		}

	}
}
