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

		// cTweenAnimeUV steps a RawImage through a 4 by 2 sheet row by row from the top, so it ends on the bottom right cell.
		[Fact]
		public void AnimeUVEndsOnTheSheetsLastCell()
		{
			EngineLoop.Reset();
			var go = new GameObject("Sheet");
			var image = go.AddComponent<RawImage>();
			LocalGameServer.Set(go.AddComponent<cTweenAnimeUV>(), "m_Partition", new Point(4, 2));

			var tween = cTweenAnimeUV.Begin(go, 0.5f, 0);

			Assert.True(EngineLoop.RunUntil(() => !tween.enabled, 200));
			Assert.Equal(new Rect(0.75f, 0f, 0.25f, 0.5f), image.uvRect);
		}

		// Mirrored in x, the sheet counts its columns from the right, so its last cell is the bottom left one.
		[Fact]
		public void AnimeUVMirroredInXEndsOnTheBottomLeftCell()
		{
			EngineLoop.Reset();
			var go = new GameObject("Sheet");
			var image = go.AddComponent<RawImage>();
			var anime = go.AddComponent<cTweenAnimeUV>();
			LocalGameServer.Set(anime, "m_Partition", new Point(4, 2));
			LocalGameServer.Set(anime, "m_ReverseReferenceX", true);

			var tween = cTweenAnimeUV.Begin(go, 0.5f, 0);

			Assert.True(EngineLoop.RunUntil(() => !tween.enabled, 200));
			Assert.Equal(new Rect(0f, 0f, 0.25f, 0.5f), image.uvRect);
		}
	}
}
