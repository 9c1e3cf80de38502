/*
 * Calls a named public method by reflection on a component of the owner's GameObject, passes the
 * values of the FSM variables in parameters, and writes the return value to storeResult. DoCache
 * resolves the component and MethodInfo, and later calls reuse them, while parameter values are
 * read afresh on every call. OnEnter must run first, because it sizes parametersArray, which
 * DoMethodCall then fills. With everyFrame the call repeats in OnUpdate. ErrorCheck runs the same
 * DoCache lookup, then checks the parameter count, each parameter type and the return type against
 * the method it found.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	public class DORRELOR_CallMethod : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;

		[UIHint(UIHint.Script)]
		[RequiredField]
		public FsmString behaviour;

		[RequiredField]
		[UIHint(UIHint.Method)]
		public FsmString methodName;

		[Tooltip("Method paramters. NOTE: these must match the method's signature!")]
		public FsmVar[] parameters;

		[ActionSection("Store Result")]
		[UIHint(UIHint.Variable)]
		[Tooltip("Store the result of the method call.")]
		public FsmVar storeResult;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		private UnityEngine.Object cachedBehaviour;

		private System.Type cachedType;

		private System.Reflection.MethodInfo cachedMethodInfo;

		private System.Reflection.ParameterInfo[] cachedParameterInfo;

		private object[] parametersArray;

		private string errorString;

		private UnityEngine.MonoBehaviour m_Component;

		/// <summary>
		/// Looks the component up by type name on the owner only while no component is held. A
		/// destroyed component compares equal to null in Unity, so it triggers a fresh lookup.
		/// </summary>
		private UnityEngine.MonoBehaviour pComponent {
			get {
				if (m_Component == null) {
					var gameObject = base.Fsm.GetOwnerDefaultTarget (this.gameObject);

					if (gameObject != null) {
						m_Component = (gameObject.GetComponent (behaviour.Value) as UnityEngine.MonoBehaviour);
					}
				}
				return m_Component;
			}
		}

		public override void OnEnter ()
		{
			parametersArray = new object[parameters.Length];
			DoMethodCall ();

			if (!everyFrame) {
				base.Finish ();
			}
		}
		public override void OnUpdate ()
		{
			DoMethodCall ();
		}
		private void DoMethodCall ()
		{
			if (behaviour.Value == null) {
				base.Finish ();
				return;
			}
			// Resolves again only when the component differs from the cached one or no method has
			// been found yet, so the reflection lookup normally happens once per action instance.
			if (cachedBehaviour != pComponent || cachedMethodInfo == null) {
				errorString = string.Empty;
				if (!DoCache ()) {
					UnityEngine.Debug.LogError (errorString);
					base.Finish ();
					return;
				}
			}
			object obj = null;
			// A method with no parameters is invoked with a null argument array. Otherwise every
			// FsmVar is refreshed and copied into parametersArray in order, so their count must
			// match the method's parameters.
			if (cachedParameterInfo == null || cachedParameterInfo.Length == 0) {
				obj = cachedMethodInfo.Invoke (cachedBehaviour, null);
			} else {
				for (int i = 0; i < this.parameters.Length; i++) {
					FsmVar fsmVar = this.parameters[i];
					fsmVar.UpdateValue ();
					this.parametersArray [i] = fsmVar.GetValue ();
				}
				obj = cachedMethodInfo.Invoke (cachedBehaviour, parametersArray);
			}
			storeResult.SetValue (obj);
		}
				 
		private bool DoCache ()
		{
			cachedBehaviour = pComponent;

			if (cachedBehaviour == null) {
				// In the editor, when the owner field is set, a missing component adds no message,
				// so ErrorCheck shows nothing for it.
				if (UnityEngine.Application.isPlaying || gameObject == null) {
					errorString += "Behaviour is invalid!\n";
				}
				base.Finish ();
				return false;
			}
			cachedType = cachedBehaviour.GetType ();
			// Type.GetMethod given only a name searches public methods.
			cachedMethodInfo = cachedType.GetMethod (methodName.Value);
			if (cachedMethodInfo == null) {
				errorString = errorString + "Method Name is invalid: " + methodName.Value + "\n";
				base.Finish ();
				return false;
			}
			cachedParameterInfo = cachedMethodInfo.GetParameters ();
			return true;
		}
		public override string ErrorCheck ()
		{
			errorString = string.Empty;
			DoCache ();
			if (!string.IsNullOrEmpty (errorString)) {
				return errorString;
			}
			if (cachedParameterInfo == null) {
				return string.Empty;
			}
			if (this.parameters.Length != cachedParameterInfo.Length) {
				return string.Concat (new object[] {
					"Parameter count does not match method.\nMethod has ",
					cachedParameterInfo.Length,
					" parameters.\nYou specified ",
					this.parameters.Length,
					" paramaters."
				});
			}
			for (int i = 0; i < this.parameters.Length; i++) {
				FsmVar fsmVar = this.parameters [i];
				System.Type realType = fsmVar.RealType;
				System.Type parameterType = cachedParameterInfo [i].ParameterType;
				// Types must be identical, so a method taking object rejects an FsmVar holding a
				// string. For Foo(int, string) given an int and a float variable, the message
				// names parameter 2 (System.Single) and says it should be System.String.
				if (!object.ReferenceEquals (realType, parameterType)) {
					return string.Concat (new object[] {
						"Parameters do not match method signature.\nParameter ",
						i + 1,
						" (",
						realType,
						") should be of type: ",
						parameterType
					});
				}
			}
			if (object.ReferenceEquals (cachedMethodInfo.ReturnType, typeof(void))) {
				if (!string.IsNullOrEmpty (storeResult.variableName)) {
					return "Method does not have return.\nSpecify 'none' in Store Result.";
				}
			} else if (!object.ReferenceEquals (cachedMethodInfo.ReturnType, storeResult.RealType)) {
				return string.Concat (new object[] {
					"Store Result is of the wrong type.\nIt should be of type: ",
					cachedMethodInfo.ReturnType
				});
			}
			return string.Empty;
		}
	}
}
