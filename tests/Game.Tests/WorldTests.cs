using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The factory world: jobs 3, 4, 10, 11, 21 through the start, as a player.</summary>
    public class WorldTests
    {
        const string Ui = "Canvas/UIMainFactory/";
        const string Top = Ui + "UITop/UILevelUp/";
        const string Drop = Ui + "DropImage/DropContent";

        static long Count(GameRun run, string key) => long.Parse((string)run.User()["jachievement"][key]);
        static int Lines(GameRun run, string name) => Lines(run.Output, name);
        /// <summary>
        /// This counts `find` lines of pooled objects with that name. Multiline makes ^ match at
        /// each line.
        /// </summary>
        static int Lines(string output, string name) => Regex.Matches(output, "^PoolManager/" + Regex.Escape(name) + " ", RegexOptions.Multiline).Count;



        [Fact]
        public void Job3_CarsDropAreCrushedIntoPiecesAndScrapsForMoneyAndExperience()
        {
            var run = Tutorial.Done();
            long money = run.Money(), exp = long.Parse((string)run.User()["_currentExp"]), crushed = Count(run, "_CurshedNum");
            run.Play("wait 5; find NormalProject(Clone); wait 1.2; find SmallerProduct(Clone); wait 54; show " + Ui + "UITop/UILevelUp; "
                + "find NormalProject(Clone); find SmallerProduct(Clone)");
            // The first UILevelUp line comes from the last `show`, so this is the output of the
            // two final `find`s.
            string end = run.Output.Substring(run.Output.IndexOf(Top));   // what is still on its way at the end
            Assert.Equal(3, Lines(run, "NormalProject(Clone)") - Lines(end, "NormalProject(Clone)"));    // the press splits a car into three pieces
            Assert.Equal(9, Lines(run, "SmallerProduct(Clone)") - Lines(end, "SmallerProduct(Clone)"));  // the saws cut each piece into three scraps
            // every scrap of every crushed car pays car 1's $1.08, but those still on their way
            long paid = 9 * (Count(run, "_CurshedNum") - crushed) - Lines(end, "SmallerProduct(Clone)") - 3 * Lines(end, "NormalProject(Clone)");
            Assert.Equal(money + paid * 1080, run.Money());
            // The display may trail the save by up to 10 thousandths, one cent.
            Assert.InRange(run.Money() - GameRun.Dollars(run.Shown(Top + "Text_CurrentMoney")), 0, 10);
            Assert.True(long.Parse((string)run.User()["_currentExp"]) > exp + 100000, "experience grows");
            Assert.True(Count(run, "_CurshedNum") > crushed + 10);
        }

        [Fact]
        public void Job4_TappingAFallingCarThroughTheDropAreaSplitsItAndCountsTapAndBreak()
        {
            var run = Tutorial.Done();
            long taps = Count(run, "_TapAndBreak");
            // a car from output 0 is at (-0.4, 10.3) four seconds in, falling: tap where it is one frame later
            run.Play("wait 4; tap -0.35 9.9 " + Drop + "; find NormalProject(Clone); find BigProduct(Clone)");
            Assert.Equal(3, Lines(run, "NormalProject(Clone)"));
            // No whole car is left, because the tapped one split.
            Assert.Equal(0, Lines(run, "BigProduct(Clone)"));
            Assert.Equal(taps + 1, Count(run, "_TapAndBreak"));
        }

        [Fact]
        public void Job10_BoostRampsTheTimeScaleToTopSpeedThenCoolsDown()
        {
            var run = Tutorial.Done();
            long inApp = Count(run, "_TimeInApp");
            // 21 clicks pass MaxClick (20): top speed (time x2), kept 10 s, then it cools down by 2 clicks a second
            run.Play(string.Concat(Enumerable.Repeat("click " + Ui + "QuckClickBtn/ClickBtn; ", 21)) + "wait 30");
            long gained = Count(run, "_TimeInApp") - inApp;   // counted each second of game time
            Assert.InRange(gained, 36, 48);                   // 30 s waited, about 40 s of game time
            Assert.Equal(1, (int)run.User()["CountTimeToColdDownTime"]);
            run.Play("wait 20");                              // cooled down: time runs at x1 again
            // Back at x1, 20 s waited is about 20 s of game time.
            Assert.InRange(Count(run, "_TimeInApp") - inApp - gained, 19, 22);
        }

        [Fact]
        public void Job11_FreeLevelUpByAdCoolsDownAndLevelUpNeedsAFullBar()
        {
            // the offer follows the bar's progress within a session, so the tutorial is played here in the same one
            var run = new GameRun();
            run.Play("wait 1; " + Tutorial.Commands + "; click " + Top + "LevelUpbtn; wait 65; show " + Ui + "UITop; "
                + "click " + Top + "ADSLevelUpBtn; click Canvas/UIAdsSure/Panel_Gather/Button_Gather; wait 1; show " + Ui + "UITop");
            Assert.Equal("FREE", run.Shown(Top + "ADSLevelUpBtn/Text_Collet"));        // slow progress: the ad offer
            Assert.Equal("LEVEL 3", run.Shown(Top + "Text_CurrentLevel"));            // LEVEL UP again, not full: no level
            Assert.Equal("1158213", (string)run.User()["_currentLevelMaxExp"]);   // 673.38 x 1.72
            // The ad level-up's cooldown has just started, so it is at most 7200.
            Assert.InRange((int)run.User()["levelUpCD"], 7190, 7200);
            // 300 s fills the bar while the offer is still cooling down.
            run.Play("wait 300; show " + Ui + "UITop; click " + Top + "LevelUpbtn; wait 1; show " + Ui + "UITop");
            Assert.DoesNotContain("ADSLevelUpBtn", run.Output);                       // the offer cools down
            Assert.Equal("LEVEL 4", run.Shown(Top + "Text_CurrentLevel"));            // the bar filled: LEVEL UP
            // 1158213 x 1.72 = 1992126.36, truncated.
            Assert.Equal("1992126", (string)run.User()["_currentLevelMaxExp"]);
        }

        [Fact]
        public void Job21_TimeAwayShowsIncomeOnCollectAndGatherAddsItToTheMoney()
        {
            var run = Tutorial.Done();
            long money = run.Money();
            run.SetPref("QuitTime", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 600).ToString());
            run.Play("wait 1; show " + Ui + "UITop/TopPanle; click " + Ui + "UITop/TopPanle/Button_Collect; wait 1; show Canvas/UIGather; "
                + "click Canvas/UIGather/Panel_Gather/Button_Gather; wait 1");
            string collect = run.Shown(Ui + "UITop/TopPanle/Button_Collect/Text_Money");
            Assert.Equal(collect, run.Shown("Canvas/UIGather/Panel_Gather/Text_Money"));
            long income = run.Money() - money;
            // 600 s x $3.236 = $1941.6, which is 1941600 thousandths.
            Assert.InRange(income, 1_800_000, 2_100_000);     // ten minutes of car 1 at $3.24 a second
            // The gathered amount may exceed the Collect text by up to $10, never less.
            Assert.InRange(income - GameRun.Dollars(collect), 0, 10_000);
            Assert.Equal("0", (string)run.User()["_collectMoney"]);

            // a level-one save levels up while away as LEVEL UP does: the next bar is the first level's
            run.EditUser(u => { u["_currentLevel"] = 1; u["_currentLevelMaxExp"] = "1"; u["_currentExp"] = "0"; });
            run.SetPref("QuitTime", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 600).ToString());
            run.Play("wait 1");
            Assert.Equal(2, (int)run.User()["_currentLevel"]);
            // 673380 thousandths is $673.38, the bar after level 1, whatever the edited bar was.
            Assert.Equal("673380", (string)run.User()["_currentLevelMaxExp"]);
        }

        [Fact]
        public void Rule_BuffsAddTheirMultipliersToTheBaseOfCollectedMoney()
        {
            var plain = Tutorial.Done();
            var boosted = new GameRun();
            // Both games start from the same save, so only the buff differs.
            File.Copy(Path.Combine(plain.Dir, "PlayerPrefs.json"), Path.Combine(boosted.Dir, "PlayerPrefs.json"));
            long start = plain.Money();
            plain.Play("wait 25");
            boosted.Play("click " + Ui + "Dashboard; wait 0.1; click Canvas/UIDashboard/Panel/Button_ADS; click Canvas/UIDashboard/Panel/CloseButton; wait 25");
            long gain = plain.Money() - start;
            Assert.True(gain > 0);
            Assert.Equal(3 * gain, boosted.Money() - start);   // CashX2 (x2) on top of the base x1
        }
    }

    /// <summary>The world inside the test process: the camera (job 23), an approved purchase (job 25), the
    /// flow-state warnings and the SP buffs. One game, started once, as example/Program.cs starts it.</summary>
    [Collection("InProcess")]
    public class WorldTestsInProcess
    {
        static void Play(string commands) => InProcessGame.Play(commands);
        static MapRoot Started() => InProcessGame.Started();

        [Fact]
        public void Job23_ScrollingTheDropAreaMovesTheCameraAndUnlockingACarMovesToItsOutput()
        {
            const string V = "Canvas/UIMainFactory/UIRL/CommodityPanelGroup/PropertyPanel/Vehicle/";
            MapRoot map = Started();
            Play("scroll Canvas/UIMainFactory/DropImage 0");
            // Scroll 0 puts the camera at the top.
            Assert.Equal(64.5f, Camera.main.transform.position.y, 2);   // the top
            Play("scroll Canvas/UIMainFactory/DropImage 13876");
            Assert.Equal(1.75f, Camera.main.transform.position.y, 2);   // the press
            Assert.True(GameDataUtils._ballOptionData[1].isLock);
            Play("click " + V + "Button_Settings; wait 1; click " + V + "Panel_Settings/Viewport/Content/ItemCell1/Button_Buy; wait 1");
            Assert.False(GameDataUtils._ballOptionData[1].isLock);
            float output = map.transform.Find("ProjectOutPosList/OutPos1").position.y;
            Assert.InRange(Camera.main.transform.position.y, output - 1f, output + 1f);
        }

        [Fact]
        public void Job25_AnApprovedGemPackAddsItsGems()
        {
            const string Shop = "Canvas/UIMainFactory/UIRL/CommodityPanelGroup/PropertyPanel/Shop/";
            Started();
            float gems = GameDataUtils._currentDiamond;
            // The flag is static, so it is cleared even when the commands throw, and other tests
            // see purchases unpaid.
            UnityEngine.Purchasing.StandardPurchasingModule.ApprovePurchasesForTest = true;
            try
            {
                Play("click " + Shop + "Button_Settings; wait 1; click " + Shop + "Panel_Settings/Viewport/Content/ShopItemCell3/Button_Buy; wait 2; click " + Shop + "Button_Settings");
            }
            finally { UnityEngine.Purchasing.StandardPurchasingModule.ApprovePurchasesForTest = false; }
            Assert.Equal(gems + 100, GameDataUtils._currentDiamond);
        }

        [Fact]
        public void Rule_CarsPiledAtThePressWarnAndStopTheFlowUntilCleared()
        {
            MapRoot map = Started();
            var pool = CommonWorkFlow.PoolManager._ins;
            // Two big cars side by side just above the press.
            var a = pool.DequeueProductForPool(ProductsBallType.Big, new Vector3(-0.3f, 4f, 0));
            var b = pool.DequeueProductForPool(ProductsBallType.Big, new Vector3(0.3f, 4f, 0));
            Play("wait 0.3");
            Assert.Equal(FactoryFlowState.ExtrusionBlock, map.MfactoryFlowState);
            pool.EnQueueProductToPool(ProductsBallType.Big, a);
            pool.EnQueueProductToPool(ProductsBallType.Big, b);
            Play("wait 0.3");
            Assert.Equal(FactoryFlowState.NormalFlow, map.MfactoryFlowState);
        }

        [Fact]
        public void Rule_AScrapFallenBelowTheBottomGoesBackToThePoolUnpaid()
        {
            Started();
            var pool = CommonWorkFlow.PoolManager._ins;
            ProductsBall scrap = pool.DequeueProductForPool(ProductsBallType.Smaller, new Vector3(0, -6f, 0));
            scrap.SetDataAndSpriteSm(GameDataUtils._currentBallDatas[0]);
            BigInteger money = GameDataUtils._currentMoney;
            // FixedUpdate is not public. Calling it once runs the below-bottom check without
            // waiting for a frame.
            typeof(ProductsBall).GetMethod("FixedUpdate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(scrap, null);
            Assert.False(scrap.gameObject.activeSelf);
            Assert.DoesNotContain(scrap, pool.CurrentBallsInWorld2);
            Assert.Equal(money.ToString(), GameDataUtils._currentMoney.ToString());
        }

        [Fact]
        public void Rule_FirepowerSpeedsTheFactoryAndRecoversWhenItEnds()
        {
            MapRoot map = Started();
            float normal = GameDataUtils._currentPartDatas[0]._mPartData;
            map.AddDefineBuff("Firepower");
            map.DispatchBuff();
            // Firepower cuts the time to 20% of normal, but not below 0.5: 3 becomes 0.6, and 2
            // becomes 0.5.
            Assert.Equal(Math.Max(0.5f, normal * 0.2f), GameDataUtils.LoopCreateBallTime, 3);
            Play("wait 17");                                    // 30 s of game time at x2
            Assert.Equal(normal, GameDataUtils.LoopCreateBallTime, 3);
        }
    }
}
