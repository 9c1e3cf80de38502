// Stand-in for PlayMaker's PlayMakerFSM component (global namespace): hosts one HutongGames.PlayMaker.Fsm
// on a GameObject and drives it from the frame loop.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	internal static readonly List<PlayMakerFSM> All = new List<PlayMakerFSM>();
	Fsm fsm;
	bool stoppedByDisable;

	public Fsm Fsm { get { return fsm ?? (fsm = new Fsm(this)); } }
	public FsmVariables FsmVariables { get { return Fsm.Variables; } }
	public string FsmName { get { return Fsm.Name; } set { Fsm.Name = value; } }
	public string ActiveStateName { get { return Fsm.ActiveStateName; } }

	public void SendEvent(string eventName) { Fsm.Event(eventName); }

	void OnEnable()
	{
		if (!All.Contains(this)) All.Add(this);
		if (stoppedByDisable && Fsm.StartState != null) Fsm.Start(Fsm.StartState);
		stoppedByDisable = false;
	}

	void OnDisable()
	{
		All.Remove(this);
		if (Fsm.RestartOnEnable && Fsm.ActiveState != null) { Fsm.Stop(); stoppedByDisable = true; }
	}

	void OnDestroy() { All.Remove(this); }

	/// <summary>
	/// Only Update drives the machine here. PlayMaker also runs actions' OnFixedUpdate and
	/// OnLateUpdate, which this stub lacks.
	/// </summary>
	void Update() { Fsm.Update(); }
}
