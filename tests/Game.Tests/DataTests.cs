using System.Collections.Generic;
using SimpleJson;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tutorial (job 2's path), for tests that need a game past it.</summary>
    public static class Tutorial
    {
        /// <summary>
        /// Const aliases into DataTests, so the tutorial's paths are the same strings the tests use
        /// and can still be joined into the const commands below.
        /// </summary>
        const string Panel = DataTests.Panel, Cars = DataTests.Cars;

        /// <summary>The tutorial's commands up to LEVEL UP, on a new game a second or two in: Vehicle button,
        /// unlock car 1, smash the first car.</summary>
        public const string Smash = "click " + Panel + "Vehicle/Button_Settings; wait 1; click " + Cars + "ItemCell0/Button_Buy; "
            + "wait 7; tap 0 4 Canvas/UIMainFactory/DropImage/DropContent; wait 7";

        /// <summary>All the tutorial's commands: Smash, then LEVEL UP.</summary>
        public const string Commands = Smash + "; click " + DataTests.Top + "LevelUpbtn; wait 1";

        /// <summary>Plays the tutorial of a new game and quits. Afterwards the save holds level 2 and $297.2.</summary>
        public static void Play(GameRun run)
        {
            // The leading wait lets the new game start before the first click, as Smash expects.
            // The closing show prints the level-up panel so that its level text can be read.
            run.Play("wait 2; " + Commands + "; show Canvas/UIMainFactory/UITop/UILevelUp");
            // The level-up is the tutorial's last step, so a later test starts from level 2.
            Assert.Equal("LEVEL 2", run.Shown(DataTests.Top + "Text_CurrentLevel"));
        }

        /// <summary>A new game played past its tutorial: level 2, $297.2, car 1 unlocked, no gems.</summary>
        public static GameRun Done()
        {
            var run = new GameRun();
            Play(run);
            return run;
        }
    }

    /// <summary>Jobs 22 (save and load) and 26 (first-start language), through the start.</summary>
    public class DataTests
    {
        internal const string Top = "Canvas/UIMainFactory/UITop/UILevelUp/";
        internal const string Panel = "Canvas/UIMainFactory/UIRL/CommodityPanelGroup/PropertyPanel/";
        internal const string Cars = Panel + "Vehicle/Panel_Settings/Viewport/Content/";

        [Fact]
        public void QuitSavesMoneyLevelCarsAndGems()
        {
            var run = new GameRun();
            Tutorial.Play(run);
            // Upgrades car 1 and buys car 2, then buys shop item 1. The waits give each panel a
            // second to open.
            run.Play("click " + Panel + "Vehicle/Button_Settings; wait 1; click " + Cars + "ItemCell0/Button_Buy; wait 1; "
                + "click " + Cars + "ItemCell1/Button_Buy; wait 1; click " + Panel + "Shop/Button_Settings; wait 1; "
                + "click " + Panel + "Shop/Panel_Settings/Viewport/Content/ShopItemCell1/Button_Buy; wait 2; show Canvas/UIMainFactory/UITop/UILevelUp");
            string money = run.Shown(Top + "Text_CurrentMoney");
            // Guards against the later equality passing only because nothing was spent or earned.
            Assert.NotEqual("$297.2", money); // car 1's upgrade and the crushed cars changed it
            // A second Play is a new session, so these values come from the save written on quit.
            run.Play("show Canvas/UIMainFactory/UITop/UILevelUp; show " + Cars + "ItemCell0; show " + Cars + "ItemCell1");
            Assert.Equal(money, run.Shown(Top + "Text_CurrentMoney"));
            Assert.Equal("LEVEL 2", run.Shown(Top + "Text_CurrentLevel"));
            // The gem count is only checked after reloading, so it must have been saved.
            Assert.Equal("10", run.Shown(Top + "GemCount/Panel_Count/Text_Count"));
            Assert.Equal("LV2", run.Shown(Cars + "ItemCell0/Level/Text"));
            Assert.Equal("LV1", run.Shown(Cars + "ItemCell1/Level/Text"));
        }

        [Fact]
        public void FirstStartSpeaksTheSystemLanguage()
        {
            // Only the locale is set, so the Chinese texts must come from the first start reading
            // the system language.
            var run = new GameRun { Lang = "zh_CN.UTF-8" };
            run.Play("wait 1; show Canvas/UIMainFactory/UITop/UILevelUp/LevelUpbtn; show " + Panel + "Vehicle/Button_Settings");
            Assert.Equal("升级", run.Shown(Top + "LevelUpbtn/Text_Collet"));
            Assert.Equal("车辆", run.Shown(Panel + "Vehicle/Button_Settings/Text_Title"));
        }
    }

    /// <summary>The number rules: money and experience in thousandths, shown with the units of BigIntergaeIndex.</summary>
    [Collection("InProcess")]
    public class NumberDataTests
    {
        /// <summary>
        /// Base 10, so the strings read as plain decimal digits.
        /// </summary>
        static BigInteger Big(string digits) => new BigInteger(digits, 10);

        /// <summary>
        /// xUnit builds a new instance for every test, so the static unit list is refilled before
        /// each one. The InProcess collection keeps tests that share these statics from running in
        /// parallel.
        /// </summary>
        public NumberDataTests()
        {
            // as DBManager.LoadBigIntIndex does
            GameDataUtils.bigNumberUnits = new List<string>();
            foreach (JsonObject unit in DBManager.DeserializeObjectJsonArray("Configs/BigIntergaeIndex"))
                GameDataUtils.bigNumberUnits.Add(unit.GetString("company"));
        }

        [Fact]
        public void ThousandthsAreShownWithUnits()
        {
            // Amounts are thousandths: 200000 is 200 and 500 is 0.5, with no unit below 1000.
            Assert.Equal("200", GameDataUtils.getUnitOnePointString(200000));
            Assert.Equal("0.5", GameDataUtils.getUnitOnePointString(500));
            Assert.Equal("1.5K", GameDataUtils.getUnitOnePointString(1500000));
            // 1234567 thousandths is 1234.567, which shows as 1.2K with one decimal by default and
            // as 1.23K when two are asked for.
            Assert.Equal("1.2K", GameDataUtils.getUnitOnePointString(1234567));
            Assert.Equal("1.23K", GameDataUtils.getUnitOnePointString(1234567, 2));
            Assert.Equal("297.2", GameDataUtils.getUnitOnePointString(297200, 2));
            // 12345678901 thousandths is 12,345,678.901, which shows as 12.3M.
            Assert.Equal("12.3M", GameDataUtils.getUnitOnePointString(Big("12345678901")));
            // 10^18 thousandths is 10^15, five thousands-steps up, and that unit in the table
            // reads "aa".
            Assert.Equal("1aa", GameDataUtils.getUnitOnePointString(Big("1000000000000000000")));
        }

        [Fact]
        public void MultiplyTakesAFactorInThousandths()
        {
            // The factor is in thousandths: 200000 × 1500 / 1000 = 300000.
            Assert.Equal(Big("300000"), GameDataUtils.MultiplyBigInteger(200000, 1500));
            Assert.Equal(Big("246913578024690"), GameDataUtils.MultiplyBigInteger(Big("123456789012345"), 2000));
            // 999 × 1 / 1000 is 0.999, and the result truncates to 0.
            Assert.Equal(Big("0"), GameDataUtils.MultiplyBigInteger(999, 1));
        }

        [Fact]
        public void UnitIndexScalesByThousands()
        {
            // Each index step is ×1000: 15 × 1000² = 15000000.
            Assert.Equal(Big("15000000"), GameDataUtils.getBigInteger(15, 2));
            Assert.Equal(Big("15"), GameDataUtils.getBigInteger(15, 0));
            // The index counts whole thousands-steps, so 999 is 0, 1000 is 1, and 1234567890 is 3.
            Assert.Equal(0, GameDataUtils.getBigIntegerIndex(999));
            Assert.Equal(1, GameDataUtils.getBigIntegerIndex(1000));
            Assert.Equal(3, GameDataUtils.getBigIntegerIndex(Big("1234567890")));
            // Divides by 1000 per index and truncates: 673380 / 1000 = 673, and 5 / 1000² = 0.
            Assert.Equal(673, GameDataUtils.getIntByUnit(673380, 1));
            Assert.Equal(1234567, GameDataUtils.getIntByUnit(1234567, 0));
            Assert.Equal(0, GameDataUtils.getIntByUnit(5, 2));
        }
    }
}
