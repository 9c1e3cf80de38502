/*
 * Copies boolValue into every listed bool variable on enter. It repeats the copy each update when
 * everyFrame is set; otherwise it finishes right away.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	[Tooltip("Activates/deactivates a Game Object. Use this to hide/show areas, or enable/disable many Behaviours at once.")]
	public class DORRELOR_SetBoolValues : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmBool[] boolVariable;

		[RequiredField]
		public FsmBool boolValue;

		public bool everyFrame;

		public override void Reset()
		{
			boolVariable = null;
			boolValue = null;
			everyFrame = false;
		}

		public override void OnEnter()
		{
			foreach (var value in boolVariable)
			{
				value.Value = boolValue.Value;
			}

			// Without everyFrame the values are written exactly once.
			if (!everyFrame) Finish();
		}

		public override void OnUpdate()
		{
			foreach (var value in boolVariable)
			{
				value.Value = boolValue.Value;
			}
		}
	}
}
