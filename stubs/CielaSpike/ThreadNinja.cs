// Stand-in for CielaSpike's Thread Ninja: a coroutine started with StartCoroutineAsync begins on a
// background thread; `yield return Ninja.JumpToUnity` moves it onto the frame loop (as a coroutine step of
// its MonoBehaviour) and `yield return Ninja.JumpBack` moves it back to the background.
using System;
using System.Collections;
using System.Threading;
using UnityEngine;

namespace CielaSpike
{
	public enum TaskState { Init, Running, Done, Cancelled, Error }

	public static class Ninja
	{
		public static readonly object JumpBack = new object();
		public static readonly object JumpToUnity = new object();
	}

	public class Task : IEnumerator
	{
		readonly IEnumerator routine;
		readonly System.Collections.Generic.Stack<IEnumerator> nested = new System.Collections.Generic.Stack<IEnumerator>();
		readonly object gate = new object();
		volatile TaskState state = TaskState.Init;
		volatile bool background;
		object current;

		public Task(IEnumerator routine) { this.routine = routine; }

		public TaskState State { get { return state; } }
		public Exception Exception { get; private set; }
		public object Current { get { return current; } }

		public void Cancel()
		{
			lock (gate) if (state == TaskState.Init || state == TaskState.Running) state = TaskState.Cancelled;
		}

		/// <summary>Waits (as a coroutine) until the task has stopped running.</summary>
		public IEnumerator Wait()
		{
			while (state == TaskState.Init || state == TaskState.Running) yield return null;
		}

		public void Reset() { throw new NotSupportedException(); }

		/// <summary>One frame-loop step: starts the background part, or runs the Unity part up to its next yield.</summary>
		public bool MoveNext()
		{
			current = null;
			lock (gate) if (state == TaskState.Init) { state = TaskState.Running; GoBackground(); }
			while (true)
			{
				if (state != TaskState.Running) return false;
				if (background) return true;
				object c;
				if (!Step(out c)) return false;
				if (c == Ninja.JumpToUnity) continue;
				if (c == Ninja.JumpBack) { GoBackground(); return true; }
				current = c;
				return true;
			}
		}

		void GoBackground()
		{
			background = true;
			ThreadPool.QueueUserWorkItem(_ =>
			{
				while (state == TaskState.Running)
				{
					object c;
					if (!Step(out c)) break;
					if (c == Ninja.JumpToUnity) break;
					if (c != Ninja.JumpBack) Thread.Yield();
				}
				background = false;
			});
		}

		/// <summary>Advances the routine once; false when it ended (Done), threw (Error) or was cancelled.</summary>
		bool Step(out object c)
		{
			c = null;
			try
			{
				IEnumerator r = nested.Count > 0 ? nested.Peek() : routine;
				if (r.MoveNext())
				{
					c = r.Current;
					// A routine yielded in the background runs there to its end before its caller goes on.
					if (background && c is IEnumerator inner) { nested.Push(inner); c = null; }
					return state == TaskState.Running;
				}
				if (nested.Count > 0) { nested.Pop(); return state == TaskState.Running; }
				lock (gate) if (state == TaskState.Running) state = TaskState.Done;
			}
			catch (Exception e)
			{
				lock (gate) if (state == TaskState.Running) { Exception = e; state = TaskState.Error; }
			}
			return false;
		}
	}

	public static class ThreadNinjaMonoBehaviourExtensions
	{
		public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine, out Task task)
		{
			task = new Task(routine);
			return behaviour.StartCoroutine(task);
		}
	}
}
