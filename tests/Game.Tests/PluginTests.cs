using Library.Common;
using Prime31;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PluginTests
	{
		sealed class Observer : cMonoBehaviourEx
		{
			public telvarenDefine.eSendType Last;
			public object[] Args;
			public override bool Notify(cMonoBehaviourEx subject)
			{
				Last = subject.SubjectData[0].Command;
				Args = subject.SubjectData[0].Argument;
				return true;
			}
		}

		// Billing answers unpaid: the purchase fails (not "already owned", 7) and the manager is free again.
		[Fact]
		public void PurchaseFailsUnlessTheTestMarkedItBought()
		{
			EngineLoop.Reset();
			var manager = new GameObject("Purchase").AddComponent<cPurchaseManager>();
			var observer = new GameObject("Observer").AddComponent<Observer>();

			manager.Purchase(observer, "diamond_100", "payload");
			Assert.Equal(telvarenDefine.eSendType.PurchaseFailed, observer.Last);
			Assert.NotEqual(7, (int)observer.Args[1]);
			Assert.False(manager.IsPurchase);

			GoogleIAB.TestSetPurchaseMade("diamond_100");
			manager.Purchase(observer, "diamond_100", "payload");
			Assert.Equal(telvarenDefine.eSendType.PurchaseSucceeded, observer.Last);
			Assert.Equal("diamond_100", ((GooglePurchase)observer.Args[0]).productId);
		}

		// Show drops "/v1" from the URL and shows the web view; Close hides it.
		[Fact]
		public void WebViewShowsTheUrlWithoutTheApiVersionAndCloses()
		{
			EngineLoop.Reset();
			var go = new GameObject("Web");
			var controller = go.AddComponent<cWebViewController>();

			controller.Show("http://127.0.0.1/v1/notice");
			var view = go.GetComponent<WebViewObject>();
			Assert.Equal("http://127.0.0.1/notice", view.Url);
			Assert.True(view.Visibility);

			controller.Close();
			Assert.False(view.Visibility);
		}

		// cSystem's random numbers are MT19937's (seed 5489 gives 3499211612 / 2^32 first), and reseeding restarts the sequence.
		[Fact]
		public void SeededRandomFollowsTheMersenneTwister()
		{
			cSystem.SetRandomSeed(5489);
			float first = cSystem.GetRandom();
			cSystem.GetRandom();
			cSystem.SetRandomSeed(5489);
			Assert.Equal(3499211612.0 / 4294967296.0, first, 6);
			Assert.Equal(first, cSystem.GetRandom());
		}
	}
}
