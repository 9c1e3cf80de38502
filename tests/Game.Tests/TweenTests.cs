using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class TweenTests
	{
		// cNumber counts up through iTween.ValueTo: Value_OnUpdate gets the eased value each frame, Complete at the end.
		[Fact]
		public void NumberCountsUpOverTheTweenAndCompletes()
		{
			EngineLoop.Reset();
			var go = new GameObject("Number");
			if (go.GetComponent<Text>() == null) go.AddComponent<Text>();
			var number = go.AddComponent<cNumber>();
			bool done = false;
			number.__CompleteCallback = () => done = true;

			number.SetValue(100, 0, 1f, iTween.EaseType.linear);
			EngineLoop.RunFrames(31);
			Assert.InRange(number.Data, 30, 70);
			Assert.False(done);

			Assert.True(EngineLoop.RunUntil(() => done, 200));
			Assert.Equal(100, number.Data);
		}
	}
}
