/*
 * Eases a camera's orthographicSize from fromValue to toValue using the EaseFsmAction base, which
 * writes the eased value into resultFloats[0] each update. On the update where finishAction is
 * set, the size snaps to the end value. Finishing waits one more update, which then calls Finish
 * and sends finishEvent.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("DORRELOR Unique")]
	public sealed class DORRELOR_CameraAnimateOrthographicSize : EaseFsmAction
	{
		[RequiredField]
		[CheckForComponent(typeof(Camera))]
		public FsmOwnerDefault gameObject;
		[RequiredField]
		public FsmFloat fromValue;
		[RequiredField]
		public FsmFloat toValue;

		private Camera m_Component;
		private bool m_FinishInNextStep;

		public override void Reset()
		{
			base.Reset();
			gameObject = null;
			fromValue = null;
			toValue = null;
			m_Component = null;
			m_FinishInNextStep = false;
		}

		public override void OnEnter()
		{
			base.OnEnter ();
			var go = Fsm.GetOwnerDefaultTarget (gameObject);
			if (go) {
				m_Component = go.GetComponent<Camera>();
			}

			this.fromFloats = new float[1];
			this.fromFloats [0] = fromValue.Value;
			this.toFloats = new float[1];
			this.toFloats [0] = toValue.Value;
			this.resultFloats = new float[1];

			m_FinishInNextStep = false;
		}

		public override void OnUpdate()
		{
			base.OnUpdate ();

			if (m_Component) {
				float orthographicSize = m_Component.orthographicSize;
				if (this.isRunning) {
					orthographicSize = this.resultFloats [0];
				}

				if (m_FinishInNextStep) {
					Finish ();
					if (this.finishEvent != null) {
						Fsm.Event (this.finishEvent);
					}
				}

				if (this.finishAction && !m_FinishInNextStep) {
					// The end value is toValue unless reverse is set and true. Easing from 5 to 3
					// ends at 3, or at 5 when reversed.
					orthographicSize = (this.reverse.IsNone ? this.toValue.Value : (!this.reverse.Value ? this.toValue.Value : this.fromValue.Value));
					m_FinishInNextStep = true;
				}

				m_Component.orthographicSize = orthographicSize;
			}
		}

		public override void OnExit() {
			base.OnExit ();
			if (m_Component == null) {
				return;
			}
		}

	}
}
