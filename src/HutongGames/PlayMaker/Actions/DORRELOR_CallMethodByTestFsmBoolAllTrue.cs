/*
 * Tests several FSM bool variables, each on its own GameObject and FSM. Only when every one equals
 * its expected value does it schedule an optional method on a target component and send an
 * optional event. fsmTarget and variableName are parallel arrays edited as one list, so entry i
 * pairs fsmTarget[i] with variableName[i]. After firing, reverseValue flips each tested variable
 * so the next check fails. OnEnter tests once and finishes unless everyFrame is set, OnUpdate
 * repeats the test, and OnExit finishes an everyFrame action when exitFinish is set.
 */
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// 複数の"BoolをTestして、メソッドを呼ぶ"
	/// </summary>
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_CallMethodByTestFsmBoolAllTrue : FsmStateAction
	{
		[ActionSection("判定する条件")]
		[CompoundArray("Object Count", "Fsm System", "Variable Name")]
		[RequiredField]
		[UIHint(UIHint.FsmName)]
		[Tooltip("操作するFSM")]
		public FsmTarget[] fsmTarget;

		[RequiredField]
		[UIHint(UIHint.FsmBool)]
		[Tooltip("判定する変数")]
		public Variable[] variableName;

		[ActionSection("条件達成時に呼ぶ関数(任意)")]
		[RequiredField]
		public FsmOwnerDefault target;

		[UIHint(UIHint.Script)]
		public FsmString behaviour;

		[UIHint(UIHint.Method)]
		public FsmString methodName;

		[ActionSection("条件達成時に呼ぶイベント(任意)")]
		[Tooltip("Where to send the event.")]
		public FsmEventTarget eventTarget;

		[Tooltip("The event to send. NOTE: Events must be marked Global to send between FSMs.")]
		public FsmEvent sendEvent;

		[ActionSection("オプション")]
		[HasFloatSlider(0f, 10f)]
		public FsmFloat delay;

		[Tooltip("Repeat every frame while the state is active.")]
		public bool everyFrame;

		[Tooltip("遷移時に値を反転する")]
		public bool reverseValue;

		[Tooltip("遷移変更時に更新を終了する?")]
		public bool exitFinish;

		[System.Serializable]
		public class FsmTarget
		{
			[RequiredField]
			public FsmOwnerDefault gameObject;

			public FsmString fsmName;
		}

		[System.Serializable]
		public class Variable
		{
			public bool isTrue;

			[RequiredField]
			public FsmString Name;
		}

		private UnityEngine.MonoBehaviour component;


		//GameObjectをキーにしたFSMキャッシュ
		Dictionary<GameObject, PlayMakerFSM> fsm = new Dictionary<GameObject, PlayMakerFSM>();


		public override void Reset()
		{
			fsmTarget = null;
			variableName = null;
			target = null;
			behaviour = string.Empty;
			methodName = string.Empty;
			eventTarget = null;
			sendEvent = null;
			delay = null;
			everyFrame = false;
			reverseValue = true;
			exitFinish = true;
		}


		public override void OnEnter()
		{
			//trueだったら
			DoAllTrue();

			if (!everyFrame) {
				Finish();
			}
		}



		public override void OnExit()
		{
			//Update時Exitで終了
			if (everyFrame)
			{
				if (exitFinish) {
					Finish();
				}
			}
		}



		public override void OnUpdate()
		{
			//trueだったら
			DoAllTrue();
		}



		private void DoAllTrue()
		{
			if (!GetAllTrue ()) {
				return;
			}
			if (!string.IsNullOrEmpty (behaviour.Value) && !string.IsNullOrEmpty (methodName.Value)) {
				//メソッドのInvoke
				DoInvokeMethod (base.Fsm.GetOwnerDefaultTarget (target), behaviour.Value, methodName.Value);
			}
			// The method and the event are independent, and the event needs both a target and an
			// event set, so either, both or neither may run.
			if (eventTarget != null && sendEvent != null) {
				Fsm.Event (eventTarget, sendEvent);
			}

			//全てTrueだったら、フラグを戻す
			if (fsmTarget != null && reverseValue) {
				// Example: two entries expect true and both variables are true, so the action
				// fires and both variables become false.
				for (int j = 0; j < this.fsmTarget.Length; j++) {
					var boolValue = GetBoolValue (j);
					boolValue.Value = !boolValue.Value;
				}
			}
		}


		private bool GetAllTrue()
		{
			bool flag = true;
			// With no targets or no variable entries, the condition counts as met, so the method
			// and event fire on every check.
			if (fsmTarget == null || fsmTarget.Length == 0) {
				return flag;
			}
			if (variableName == null || variableName.Length == 0) {
				return flag;
			}

			for (int i = 0; i < fsmTarget.Length; i++) {
				var boolValue = GetBoolValue (i);
				if(boolValue == null || boolValue.Value != variableName [i].isTrue){
					flag = false;
					break;
				}
			}
			return flag;
		}


		FsmBool GetBoolValue (int idx)
		{
			// An index beyond either array yields a standalone FsmBool holding false, not a
			// variable of any FSM.
			if (fsmTarget == null || fsmTarget.Length <= idx) {
				return (FsmBool)false;
			}
			if (variableName == null || variableName.Length <= idx) {
				return (FsmBool)false;
			}

			GameObject go = Fsm.GetOwnerDefaultTarget (this.fsmTarget [idx].gameObject);
			if (go == null || this.fsm == null) {
				return null;
			}

			// The cache is keyed by GameObject alone, so entries that share a GameObject use the
			// FSM found for the first of them. A null lookup result is cached as well.
			if (!this.fsm.ContainsKey (go)) {
				this.fsm [go] = ActionHelpers.GetGameObjectFsm (go, this.fsmTarget [idx].fsmName.Value);
			}
			if (this.fsm [go] == null) {
				return null;
			}

			return this.fsm [go].FsmVariables.GetFsmBool (variableName [idx].Name.Value);
		}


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
