using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PlayMakerTests
	{
		static PlayMakerFSM NewFsm(out FsmBool flag)
		{
			EngineLoop.Reset();
			var fsm = new GameObject("Fsm").AddComponent<PlayMakerFSM>();
			flag = new FsmBool("flag");
			fsm.FsmVariables.Add(flag);
			return fsm;
		}

		static DORRELOR_TestFsmBool TestFlag()
		{
			var test = new DORRELOR_TestFsmBool();
			test.Reset();
			test.gameObject = new FsmOwnerDefault();
			test.variableName = "flag";
			test.isTrue = new FsmEvent("ON");
			return test;
		}

		// SetBoolValue finishes on enter, FINISHED leads to TestFsmBool, which sees the bool, flips it back and sends ON.
		[Fact]
		public void SetBoolThenTestBoolFollowsTheEventAndFlipsTheBool()
		{
			FsmBool flag;
			var fsm = NewFsm(out flag);
			var set = new DORRELOR_SetBoolValue();
			set.Reset();
			set.gameObject = new FsmOwnerDefault();
			set.variableName = "flag";
			set.boolValue = true;
			fsm.Fsm.AddState("Set", set);
			fsm.Fsm.AddState("Test", TestFlag());
			fsm.Fsm.AddState("Done");
			fsm.Fsm.AddTransition("Set", "FINISHED", "Test");
			fsm.Fsm.AddTransition("Test", "ON", "Done");

			fsm.Fsm.Start("Set");

			Assert.Equal("Done", fsm.ActiveStateName);
			Assert.False(flag.Value);
		}

		// With only isTrue set, a false bool keeps the action polling each frame until the bool turns true.
		[Fact]
		public void TestBoolWaitsFrameByFrameUntilTheBoolIsSet()
		{
			FsmBool flag;
			var fsm = NewFsm(out flag);
			fsm.Fsm.AddState("Test", TestFlag());
			fsm.Fsm.AddState("Done");
			fsm.Fsm.AddTransition("Test", "ON", "Done");
			fsm.Fsm.Start("Test");
			EngineLoop.RunFrames(3);
			Assert.Equal("Test", fsm.ActiveStateName);

			fsm.FsmVariables.GetFsmBool("flag").Value = true;
			EngineLoop.RunFrames(1);

			Assert.Equal("Done", fsm.ActiveStateName);
		}

		// The eased size is applied each frame; the exact end size is set before finishEvent is sent.
		[Fact]
		public void CameraOrthographicSizeEasesAndEndsOnTheTargetSize()
		{
			FsmBool flag;
			var fsm = NewFsm(out flag);
			var cam = fsm.gameObject.AddComponent<Camera>();
			cam.orthographicSize = 1f;
			var zoom = new DORRELOR_CameraAnimateOrthographicSize();
			zoom.Reset();
			zoom.gameObject = new FsmOwnerDefault();
			zoom.fromValue = 2f;
			zoom.toValue = 4f;
			zoom.time = 1f;
			zoom.finishEvent = new FsmEvent("DONE");
			fsm.Fsm.AddState("Zoom", zoom);
			fsm.Fsm.AddState("End");
			fsm.Fsm.AddTransition("Zoom", "DONE", "End");
			fsm.Fsm.Start("Zoom");

			EngineLoop.RunFrames(31);
			Assert.InRange(cam.orthographicSize, 2.9f, 3.1f);

			Assert.True(EngineLoop.RunUntil(() => fsm.ActiveStateName == "End", 200));
			Assert.Equal(4f, cam.orthographicSize);
		}
	}
}
