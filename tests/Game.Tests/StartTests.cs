using System;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 1: a new game, and a returning one.</summary>
    public class StartTests
    {
        const string Top = "Canvas/UIMainFactory/UITop/UILevelUp/";

        [Fact]
        public void NewGameStartsWithGuidanceAtLevelOneWithTwoHundredDollars()
        {
            var run = new GameRun();
            run.Play("wait 2; show Canvas/UIMainFactory/UITop/UILevelUp; find Circle; find Button_Settings");
            Assert.Equal("LEVEL 1", run.Shown(Top + "Text_CurrentLevel"));
            Assert.Equal("$200", run.Shown(Top + "Text_CurrentMoney"));
            // the guidance circle points at the Vehicle button
            string circle = run.Position("Canvas/CircleGuidanceController/Circle");
            Assert.NotEqual("", circle);
            Assert.Equal(run.Position("Canvas/UIMainFactory/UIRL/CommodityPanelGroup/PropertyPanel/Vehicle/Button_Settings"), circle);
        }

        [Fact]
        public void ReturningGameRestoresTheSaveAndPaysTheTimeAway()
        {
            var run = new GameRun();
            Tutorial.Play(run);
            // QuitTime is in Unix seconds, so 100 s ago makes this a return after 100 s away.
            run.SetPref("QuitTime", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 100).ToString());
            run.Play("show Canvas/UIMainFactory/UITop; find Circle");
            Assert.Equal("LEVEL 2", run.Shown(Top + "Text_CurrentLevel"));
            Assert.Equal("$297.2", run.Shown(Top + "Text_CurrentMoney"));
            // Past the tutorial there is no guidance circle.
            Assert.Equal("", run.Position("Canvas/CircleGuidanceController/Circle"));
            // 100 s away with car 1 unlocked ($3.236 a second): its income waits to be gathered
            Assert.Matches(@"^\$3[2-5]\d\.\d+$", run.Shown("Canvas/UIMainFactory/UITop/TopPanle/Button_Collect/Text_Money"));
        }
    }
}
