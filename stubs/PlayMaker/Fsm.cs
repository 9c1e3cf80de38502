// Stand-in for PlayMaker's state machine (HutongGames.PlayMaker.Fsm and its helpers). A machine holds named
// states, each with its actions and transitions (event name -> state). Entering a state runs its actions'
// OnEnter; each frame PlayMakerFSM.Update runs OnUpdate of the actions not yet finished; when all are
// finished the FINISHED event is followed. An event sent while actions run is followed once the running
// action returns. The graphs themselves are scene data: scenes and tests build them with AddState /
// AddTransition / Start.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmEvent
	{
		public const string FinishedName = "FINISHED";
		public FsmEvent(string name) { Name = name; }
		public string Name { get; }
		public override string ToString() { return Name; }
	}

	public class FsmState
	{
		internal readonly Dictionary<string, FsmState> transitions = new Dictionary<string, FsmState>();
		internal bool finishedSent;
		internal FsmState(string name, FsmStateAction[] actions) { Name = name; Actions = actions; }
		public string Name { get; }
		public FsmStateAction[] Actions { get; }
	}

	public class FsmOwnerDefault
	{
		public enum Option { UseOwner, SpecifyGameObject }
		public Option OwnerOption;
		public FsmGameObject GameObject;
	}

	public class FsmEventTarget
	{
		public enum EventTarget { Self, GameObject, GameObjectFSM, FSMComponent, BroadcastAll }
		public EventTarget target;
		public FsmOwnerDefault gameObject;
		public FsmString fsmName;
		public PlayMakerFSM fsmComponent;
	}

	public static class FsmTime
	{
		public static float RealtimeSinceStartup { get { return Time.realtimeSinceStartup; } }
	}

	public static class ActionHelpers
	{
		/// <summary>The PlayMakerFSM named fsmName on go (the first one when fsmName is empty), or null.</summary>
		public static PlayMakerFSM GetGameObjectFsm(GameObject go, string fsmName)
		{
			if (go == null) return null;
			foreach (var f in go.GetComponents<PlayMakerFSM>())
				if (string.IsNullOrEmpty(fsmName) || f.FsmName == fsmName) return f;
			return null;
		}
	}

	public class Fsm
	{
		const int MaxLoop = 1000;
		readonly Dictionary<string, FsmState> states = new Dictionary<string, FsmState>();
		bool busy, exiting;
		FsmState pending;

		public Fsm(PlayMakerFSM owner) { Owner = owner; }

		public PlayMakerFSM Owner { get; }
		public GameObject GameObject { get { return Owner != null ? Owner.gameObject : null; } }
		public string Name { get; set; } = "FSM";
		public bool RestartOnEnable { get; set; } = true;
		public FsmVariables Variables { get; } = new FsmVariables();
		public string StartState { get; private set; }
		public FsmState ActiveState { get; private set; }
		public string ActiveStateName { get { return ActiveState != null ? ActiveState.Name : ""; } }

		public FsmState AddState(string name, params FsmStateAction[] actions)
		{
			var s = new FsmState(name, actions ?? new FsmStateAction[0]);
			states.Add(name, s);
			foreach (var a in s.Actions) { a.Fsm = this; a.State = s; a.Awake(); }
			return s;
		}

		public void AddTransition(string state, string eventName, string toState) { states[state].transitions[eventName] = states[toState]; }

		/// <summary>Enters the state now (leaving the active one), and remembers it as the start state.</summary>
		public void Start(string state)
		{
			StartState = state;
			var s = states[state];
			Run(() => pending = s);
		}

		/// <summary>Leaves the active state without entering another.</summary>
		public void Stop()
		{
			if (ActiveState == null) return;
			Exit();
			ActiveState = null;
		}

		public void Event(string eventName)
		{
			FsmState to;
			if (eventName == null || ActiveState == null || exiting || !ActiveState.transitions.TryGetValue(eventName, out to)) return;
			if (pending == null) pending = to;
			if (!busy) Run(null);
		}

		public void Event(FsmEvent fsmEvent) { if (fsmEvent != null) Event(fsmEvent.Name); }

		public void Event(FsmEventTarget eventTarget, FsmEvent fsmEvent)
		{
			if (fsmEvent == null) return;
			var kind = eventTarget == null ? FsmEventTarget.EventTarget.Self : eventTarget.target;
			switch (kind)
			{
				case FsmEventTarget.EventTarget.Self:
					Event(fsmEvent);
					break;
				case FsmEventTarget.EventTarget.GameObject:
					var go = GetOwnerDefaultTarget(eventTarget.gameObject);
					if (go != null) foreach (var f in go.GetComponents<PlayMakerFSM>()) f.Fsm.Event(fsmEvent);
					break;
				case FsmEventTarget.EventTarget.GameObjectFSM:
					var named = ActionHelpers.GetGameObjectFsm(GetOwnerDefaultTarget(eventTarget.gameObject), eventTarget.fsmName != null ? eventTarget.fsmName.Value : null);
					if (named != null) named.Fsm.Event(fsmEvent);
					break;
				case FsmEventTarget.EventTarget.FSMComponent:
					if (eventTarget.fsmComponent != null) eventTarget.fsmComponent.Fsm.Event(fsmEvent);
					break;
				case FsmEventTarget.EventTarget.BroadcastAll:
					foreach (var f in PlayMakerFSM.All.ToArray()) if (f != null) f.Fsm.Event(fsmEvent);
					break;
			}
		}

		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null) return null;
			if (ownerDefault.OwnerOption == FsmOwnerDefault.Option.UseOwner) return GameObject;
			return ownerDefault.GameObject != null ? ownerDefault.GameObject.Value : null;
		}

		/// <summary>One frame: OnUpdate of each unfinished action of the active state, then FINISHED if all are done.</summary>
		public void Update()
		{
			var s = ActiveState;
			if (s == null) return;
			Run(() =>
			{
				foreach (var a in s.Actions)
				{
					if (a.Finished) continue;
					a.OnUpdate();
					if (pending != null || ActiveState != s) return;
				}
				CheckFinished();
			});
		}

		/// <summary>Runs body, then follows the transitions it asked for (and those that entering states ask for).</summary>
		void Run(Action body)
		{
			if (busy) { if (body != null) body(); return; }
			busy = true;
			try
			{
				if (body != null) body();
				for (int n = 0; pending != null; n++)
				{
					if (n >= MaxLoop) throw new InvalidOperationException("PlayMaker: more than " + MaxLoop + " transitions in one frame, at state " + pending.Name);
					var to = pending;
					pending = null;
					Exit();
					ActiveState = to;
					to.finishedSent = false;
					foreach (var a in to.Actions) a.Finished = false;
					foreach (var a in to.Actions)
					{
						a.OnEnter();
						if (pending != null) break;
					}
					if (pending == null) CheckFinished();
				}
			}
			finally { busy = false; pending = null; }
		}

		void Exit()
		{
			if (ActiveState == null) return;
			exiting = true;
			try { foreach (var a in ActiveState.Actions) a.OnExit(); }
			finally { exiting = false; }
		}

		void CheckFinished()
		{
			var s = ActiveState;
			if (s == null || s.finishedSent) return;
			foreach (var a in s.Actions) if (!a.Finished) return;
			s.finishedSent = true;
			Event(FsmEvent.FinishedName);
		}
	}
}
