using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AdvScriptPlayerTests
    {
        // "tutorialwait" is dispatched by PlayCmd (global piece) to TutorialWait (the jp piece).
        [Fact]
        public void TutorialWaitCommandHoldsTheScriptUntilSinkou()
        {
            EngineLoop.Reset();
            cAdvScriptPlayer player = new GameObject("Adv").AddComponent<cAdvScriptPlayer>();
            cCommandData cmd = new cCommandData();
            cmd.SetCmd("tutorialwait");
            cmd.SetValue("3");

            Assert.True(player.PlayCmd(cmd));
            // The wait is set by the command alone; its value "3" becomes the tutorial anime id.
            Assert.True(player.GetTutorialWaitFlag());
            Assert.Equal(3, player.GetTutorialAnimeId());

            // Only this call releases the wait in this test.
            player.OnTutorialSinkou();
            Assert.False(player.GetTutorialWaitFlag());
        }
    }
}
