using System.Collections;
using System.Threading;
using CielaSpike;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ThreadNinjaTests
	{
		// A job given to cThreadManager starts on a background thread and runs after JumpToUnity on the frame loop's thread.
		[Fact]
		public void ThreadManagerJobRunsInTheBackgroundBetweenTheMarkers()
		{
			EngineLoop.Reset();
			var manager = new GameObject("Thread").AddComponent<cThreadManager>();
			int main = Thread.CurrentThread.ManagedThreadId, background = main, unity = -1;
			bool finished = false;

			manager.Play(Job(id => background = id, id => unity = id), () => finished = true);

			Assert.True(EngineLoop.RunUntil(() => { Thread.Sleep(1); return finished; }, 3000));
			Assert.NotEqual(main, background);
			Assert.Equal(main, unity);
			Assert.Equal(0, manager.Count);
		}

		// A job that fails (here a read of a missing file) still ends: its finish callback runs and it leaves the list.
		[Fact]
		public void ThreadManagerJobThatFailsStillFinishes()
		{
			EngineLoop.Reset();
			var manager = new GameObject("Thread").AddComponent<cThreadManager>();
			bool finished = false;

			manager.Play(Read(System.IO.Path.Combine(EngineLoop.DataRoot, "missing.bytes")), () => finished = true);

			Assert.True(EngineLoop.RunUntil(() => { Thread.Sleep(1); return finished; }, 3000));
			Assert.Equal(0, manager.Count);
		}

		static IEnumerator Read(string path)
		{
			System.IO.File.ReadAllBytes(path);
			yield return Ninja.JumpToUnity;
		}

		static IEnumerator Job(System.Action<int> first, System.Action<int> second)
		{
			first(Thread.CurrentThread.ManagedThreadId);
			yield return Ninja.JumpToUnity;
			second(Thread.CurrentThread.ManagedThreadId);
			yield return Ninja.JumpBack;
		}
	}
}
