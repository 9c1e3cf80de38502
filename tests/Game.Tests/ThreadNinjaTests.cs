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

		static IEnumerator Job(System.Action<int> first, System.Action<int> second)
		{
			first(Thread.CurrentThread.ManagedThreadId);
			yield return Ninja.JumpToUnity;
			second(Thread.CurrentThread.ManagedThreadId);
			yield return Ninja.JumpBack;
		}
	}
}
