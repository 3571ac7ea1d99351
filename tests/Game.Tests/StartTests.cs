using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewGameStartsAtLevelOneWithTwoHundredDollars()
        {
            var run = new GameRun();
            run.Play("wait 2; show Canvas/UIMainFactory/UITop/UILevelUp");
            Assert.Equal("LEVEL 1", run.Shown("Canvas/UIMainFactory/UITop/UILevelUp/Text_CurrentLevel"));
            Assert.Equal("$200", run.Shown("Canvas/UIMainFactory/UITop/UILevelUp/Text_CurrentMoney"));
        }
    }
}
