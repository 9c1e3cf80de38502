// Stand-in for PlayMaker's action base classes (HutongGames.PlayMaker): FsmStateAction with the hooks the
// state machine calls, ComponentAction<T>, and EaseFsmAction, which eases fromFloats to toFloats into
// resultFloats over `time` seconds with iTween's easing curves.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class FsmStateAction
	{
		public Fsm Fsm { get; internal set; }
		public FsmState State { get; internal set; }
		public bool Finished { get; internal set; }

		/// <summary>
		/// The stub's Fsm never calls Reset. In PlayMaker the editor calls it when an action is
		/// added, to set its defaults. So an action built in code keeps its field initializers
		/// until Reset is called.
		/// </summary>
		public virtual void Reset() { }
		public virtual void Awake() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnExit() { }
		public virtual string ErrorCheck() { return string.Empty; }

		public void Finish() { Finished = true; }
		public void LogWarning(string text) { Debug.LogWarning(text); }
	}

	public abstract class ComponentAction<T> : FsmStateAction where T : Component { }

	public abstract class EaseFsmAction : FsmStateAction
	{
		public FsmFloat time;
		public FsmFloat delay;
		public iTween.EaseType easeType;
		public FsmBool reverse;
		public FsmEvent finishEvent;
		public bool realTime;

		protected float[] fromFloats = new float[0];
		protected float[] toFloats = new float[0];
		protected float[] resultFloats = new float[0];
		protected bool isRunning;
		protected bool finishAction;
		protected float runningTime;
		protected float percentage;
		float delayLeft;

		public override void Reset()
		{
			time = 1f;
			delay = new FsmFloat { UseVariable = true };
			easeType = iTween.EaseType.linear;
			reverse = new FsmBool { UseVariable = true };
			finishEvent = null;
			realTime = false;
			fromFloats = new float[0];
			toFloats = new float[0];
			resultFloats = new float[0];
		}

		public override void OnEnter()
		{
			isRunning = false;
			finishAction = false;
			runningTime = 0f;
			percentage = 0f;
			delayLeft = delay == null || delay.IsNone ? 0f : delay.Value;
		}

		public override void OnUpdate()
		{
			if (finishAction) return;
			float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
			if (!isRunning)
			{
				delayLeft -= dt;
				if (delayLeft > 0f) return;
				isRunning = true;
			}
			runningTime += dt;
			float duration = time == null ? 0f : time.Value;
			percentage = duration <= 0f ? 1f : Mathf.Clamp01(runningTime / duration);
			float p = reverse != null && !reverse.IsNone && reverse.Value ? 1f - percentage : percentage;
			for (int i = 0; i < fromFloats.Length && i < toFloats.Length && i < resultFloats.Length; i++)
				resultFloats[i] = iTween.Ease(easeType, fromFloats[i], toFloats[i], p);
			if (percentage >= 1f) { finishAction = true; isRunning = false; }
		}
	}
}
