/*
 * Copies a camera's orthographicSize into an FSM float, once on enter or every frame with
 * everyFrame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_GetCameraOrthographicSize : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(Camera))]
		public FsmOwnerDefault gameObject;

		[UIHint(UIHint.Variable)]
		public FsmFloat value;

		public bool everyFrame;

		private Camera m_Component;

		public override void Reset()
		{
			gameObject = null;
			value = null;
			everyFrame = false;
			m_Component = null;
		}

		public override void OnEnter()
		{
			// The camera is looked up only here, so changing the target GameObject while the state
			// runs has no effect until the next entry.
			var go = Fsm.GetOwnerDefaultTarget (gameObject);
			if (go != null) {
				m_Component = go.GetComponent<Camera> ();
			}

			DoGetOrthographicSize();
			
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{	
			DoGetOrthographicSize();
		}

		private void DoGetOrthographicSize()
		{
			// Without a camera, value is left unchanged.
			if (m_Component == null) {
				return;
			}
			value.Value = m_Component.orthographicSize;
		}
	}
}
