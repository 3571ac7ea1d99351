using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The panels: jobs 2, 5, 6, 7, 8, 9 through the start, as a player.</summary>
    public class PanelTests
    {
        const string Ui = "Canvas/UIMainFactory/", Top = Ui + "UITop/UILevelUp/", Panel = DataTests.Panel;
        const string Gems = Top + "GemCount/Panel_Count/Text_Count";

        static string UserKey(GameRun run, string key) => run.User()[key]?.ToString() ?? "";
        static JsonElement Car(GameRun run, int i) => JsonDocument.Parse(run.Pref("LevelData")).RootElement[i];
        static string Cell(string panel, string cell) => Panel + panel + "/Panel_Settings/Viewport/Content/" + cell + "/";

        /// <summary>The side panel in front: the last of the four in the last `find Button_Settings`.</summary>
        static string Front(GameRun run) =>
            run.Output.Split('\n').Last(l => l.StartsWith(Panel) && l.Contains("/Button_Settings (")).Substring(Panel.Length).Split('/')[0];

        static GameRun AfterTutorial() => Tutorial.Done();   // car 1 at LV1 (cost $5.6, worth $1.08)

        [Fact]
        public void Job2_TheTutorialGuidesToLevelUpAndSavingStartsOnlyAfterIt()
        {
            var run = new GameRun();
            run.Play("wait 2; " + Tutorial.Smash + "; find Circle; find LevelUpbtn; show " + Top.TrimEnd('/'));
            // quit before LEVEL UP: the guide points at LEVEL UP, the first car paid ten times its worth
            Assert.Equal(run.Position(Top + "LevelUpbtn"), run.Position("Canvas/CircleGuidanceController/Circle"));
            Assert.Equal("$297.2", run.Shown(Top + "Text_CurrentMoney"));
            // nothing of it is saved: the first start's data only, no quit time
            Assert.Equal("", run.Pref("QuitTime"));
            // 200000 is $200 in thousandths, the new game's money.
            Assert.Equal("200000", UserKey(run, "_currentMoney"));
            Assert.Equal("true", UserKey(run, "IsinGuidance"));
            Assert.True(Car(run, 0).GetProperty("isLock").GetBoolean());

            // This uses the same folder and nothing was saved, so the guide starts again from the
            // beginning.
            Tutorial.Play(run);   // it starts over, and ends with LEVEL UP: now it is saved
            Assert.NotEqual("", run.Pref("QuitTime"));
            Assert.NotEqual("true", UserKey(run, "IsinGuidance"));
            Assert.Equal("297200", UserKey(run, "_currentMoney"));
            Assert.Equal("2", UserKey(run, "_currentLevel"));
            Assert.False(Car(run, 0).GetProperty("isLock").GetBoolean());
        }

        [Fact]
        public void Job5_UpgradingACarCostsItsPriceAndRaisesItsWorthHoldRepeatsLockedNeedsItsLevel()
        {
            string car0 = Cell("Vehicle", "ItemCell0"), car2 = Cell("Vehicle", "ItemCell2");
            var run = AfterTutorial();
            run.Play("click " + Panel + "Vehicle/Button_Settings; wait 0.5; click " + car0 + "Button_Buy; click " + car2 + "Button_Buy; wait 0.5; show " + car2.TrimEnd('/'));
            Assert.Equal("291600", UserKey(run, "_currentMoney"));                // $297.2 - $5.6
            Assert.Equal(2, Car(run, 0).GetProperty("_mPromotionLevel").GetInt32());
            Assert.Equal("1166", Car(run, 0).GetProperty("_mlebelPrice").GetString());   // $1.08 x 1.08
            Assert.Equal("6272", Car(run, 0).GetProperty("_mlebelBtntext").GetString()); // $5.6 x 1.12
            Assert.Equal("LV.3", run.Shown(car2 + "Button_Buy/Text"));             // car 3 needs level 3: still locked
            Assert.True(Car(run, 2).GetProperty("isLock").GetBoolean());

            run.Play("click " + Panel + "Vehicle/Button_Settings; wait 0.5; press " + car0 + "Button_Buy; wait 1.5; release " + car0 + "Button_Buy; "
                + "wait 1; show " + car0.TrimEnd('/') + "; show " + Top.TrimEnd('/'));
            int level = Car(run, 0).GetProperty("_mPromotionLevel").GetInt32();
            // A 1.5 s hold repeats the upgrade, so the exact count depends on timing, and the
            // range allows for it.
            Assert.InRange(level, 12, 16);                                         // held: it repeats, released: it stops
            long money = 291600, cost = 6272, worth = 1166;
            // This replays each upgrade in integer thousandths, truncating as the saved values
            // must. LV2 to LV3 pays 6272, then the cost becomes 6272 x 1.12 = 7024 and the worth
            // 1166 x 1.08 = 1259.
            for (int lv = 2; lv < level; lv++) { money -= cost; cost = cost * 1120 / 1000; worth = worth * 1080 / 1000; }
            Assert.Equal(money.ToString(), UserKey(run, "_currentMoney"));
            Assert.Equal(worth.ToString(), Car(run, 0).GetProperty("_mlebelPrice").GetString());
            Assert.Equal("LV" + level, run.Shown(car0 + "Level/Text"));
            Assert.Equal("1", run.Shown(Top + "StarCount/Panel_Count/Text_Count"));  // LV10: the first star
            Assert.Contains("Car1_Star 1", run.Output);
        }

        [Fact]
        public void Job6_APartUpgradeCostsMoneyChangesTheMachineAndStopsAtMax()
        {
            string teeth = Cell("Upgrades", "PartItemCel4");   // Teeth Number: 6 per saw, up to 12, $500 x3 each level
            var run = AfterTutorial();
            // $1,000,000 in thousandths is written before the game starts, so it is loaded, and it
            // is more than every level costs.
            run.EditUser(u => u["_currentMoney"] = "1000000000");
            run.Play("click " + Panel + "Upgrades/Button_Settings; wait 0.5; find TriangleObj(Clone)");
            // Two saws of 6 teeth each.
            Assert.Equal(12, run.Output.Split('\n').Count(l => l.Contains("/TriangleObj(Clone) (")));
            run.Play("click " + Panel + "Upgrades/Button_Settings; wait 0.5; " + string.Concat(Enumerable.Repeat("click " + teeth + "Button_Buy; ", 7))
                + "wait 0.2; find TriangleObj(Clone); show " + teeth.TrimEnd('/'));
            Assert.Equal(24, run.Output.Split('\n').Count(l => l.Contains("/TriangleObj(Clone) (")));
            Assert.Equal("12", run.Shown(teeth + "LebelScend"));
            Assert.Equal("MAX", run.Shown(teeth + "Button_Buy/Text"));
            // 500 + 1500 + 4500 + 13500 + 40500 + 121500 = $182,000, which is 182000000
            // thousandths.
            Assert.Equal((1000000000 - 182000000).ToString(), UserKey(run, "_currentMoney"));   // six levels: $182K, the 7th click nothing
        }

        [Fact]
        public void Job7_CashX4NeedsGemsElseOpensTheShopFastCashByAdGathersIncome()
        {
            string boost = Panel + "Boost/Panel_Settings/Viewport/Content/";
            var run = AfterTutorial();
            run.Play("click " + Panel + "Boost/Button_Settings; wait 0.5; click " + boost + "BoostItemCell4/Button_Buy; wait 0.5; find Button_Settings; "
                + "click " + Panel + "Boost/Button_Settings; click " + boost + "BoostItemCell0/Button_Buy; wait 0.5; show Canvas/UIGather; "
                + "click Canvas/UIGather/Panel_Gather/Button_Gather; wait 0.5");
            Assert.Equal("Shop", Front(run));                                      // 0 gems for 450: the shop
            Assert.DoesNotContain("CashX4", run.Pref("TimeBuffs"));
            string shown = run.Shown("Canvas/UIGather/Panel_Gather/Text_Money");   // two hours of income, by an ad
            Assert.Matches(@"^\$2\d\.\d+K$", shown);
            long gained = long.Parse(UserKey(run, "_currentMoney")) - 297200;
            // The shown K amount is turned into thousandths. The gain may exceed it by up to $10,
            // but never fall short.
            Assert.InRange(gained - (long)(double.Parse(shown.Trim('$', 'K'), System.Globalization.CultureInfo.InvariantCulture) * 1_000_000), 0, 10_000);
            // The cooldown has just started: it is close to 7200 and never above it.
            Assert.InRange(int.Parse(UserKey(run, "FastCashCD")), 7000, 7200);

            // A plain text replace needs the save to hold "_currentDiamond":0 exactly, or nothing
            // changes.
            run.SetPref("UserData", run.Pref("UserData").Replace("\"_currentDiamond\":0", "\"_currentDiamond\":500"));
            run.Play("click " + Panel + "Boost/Button_Settings; wait 0.5; click " + boost + "BoostItemCell4/Button_Buy; wait 0.5; show " + Top.TrimEnd('/'));
            // 500 - 450 = 50 gems left.
            Assert.Equal("50", run.Shown(Gems));
            Assert.Equal("50", UserKey(run, "_currentDiamond"));
            Assert.Contains("\"StrID\":\"CashX4\"", run.Pref("TimeBuffs"));
        }

        [Fact]
        public void Job8_AShopPurchaseAnswersUnpaidAndAddsNothingFreeGemByAdAddsTen()
        {
            string shop = Panel + "Shop/Panel_Settings/Viewport/Content/";
            var run = AfterTutorial();
            run.Play("click " + Panel + "Shop/Button_Settings; wait 0.5; click " + shop + "ShopItemCell2/Button_Buy; wait 1; show Canvas/UIGather; show " + Top.TrimEnd('/'));
            Assert.Contains("Starter_PayFail", run.Output);                        // the starter pack: unpaid
            Assert.Equal("0", run.Shown(Gems));
            // No gather text means nothing was credited.
            Assert.Equal("", run.Shown("Canvas/UIGather/Panel_Gather/Text_Money"));
            Assert.Equal("false", UserKey(run, "SpecitalBuy"));
            run.Play("click " + Panel + "Shop/Button_Settings; wait 0.5; click " + shop + "ShopItemCell1/Button_Buy; wait 1; show " + Top.TrimEnd('/'));
            Assert.Contains("Shop_FreeGem_Ads", run.Output);
            Assert.Equal("10", run.Shown(Gems));
            Assert.Equal("10", UserKey(run, "_currentDiamond"));
        }

        [Fact]
        public void Job9_SettingsNoAdsUnpaidHandSwitchKeptLanguageChangesTextsRateOpensTheRating()
        {
            const string S = "Canvas/UISetting/Panel/", Vehicle = Panel + "Vehicle/Button_Settings";
            var run = AfterTutorial();
            run.Play("click " + Top + "Button_Setting; wait 0.5; click " + S + "ScrollView/Viewport/Content/SettingsItemCell0/Button_Buy; "
                + "wait 0.5; click " + S + "Hand/Button_Hand; wait 0.5; find Button_Settings; click " + S + "Language/DE; wait 0.5; show Canvas/UISetting; show " + Top + "LevelUpbtn; "
                + "click " + S + "Button_Rate; wait 0.5; show Canvas/UIGuidedScore");
            Assert.Contains("purchase of noads not paid", run.Output);
            Assert.Equal("false", UserKey(run, "removeAds"));
            Assert.Equal("$2.99", run.Shown(S + "ScrollView/Viewport/Content/SettingsItemCell0/Button_Buy/Text"));
            Assert.Equal("(-238, 0, 0)", run.Position(Vehicle));                   // left hand: the tabs move right
            Assert.Equal("Links", run.Shown(S + "Hand/Button_Hand/Text"));
            Assert.Equal("Einstellungen", run.Shown(S + "Title"));
            Assert.Equal("AUFSTEIGEN", run.Shown(Top + "LevelUpbtn/Text_Collet"));
            Assert.Equal("BEWERTEN", run.Shown("Canvas/UIGuidedScore/Title"));    // the rating, opened from the settings
            Assert.DoesNotContain("Judge_Appear", run.Output);
            // A new process in the same folder, so the hand setting comes from the save.
            run.Play("wait 0.5; find Button_Settings");
            Assert.Equal("(-238, 0, 0)", run.Position(Vehicle));                   // kept after a restart
            Assert.Equal("left", run.Pref("handName"));
        }
    }

    /// <summary>Job 24, the ten-level upgrade panel, in the test process: the game never opens it by itself.</summary>
    [Collection("InProcess")]
    public class PanelTestsInProcess
    {
        static void Play(string commands) => InProcessGame.Play(commands);

        /// <summary>Opens the panel for car 1 with its prices ten levels on (as MapRoot.FreetoUpgradeBall does).</summary>
        static (BigInteger sell, BigInteger cost) Open()
        {
            CurrentBallData c = GameDataUtils._currentBallDatas[0];
            WorldBallData w = GameDataUtils._worldBallDatas[0];
            // Each factor is cast to int before multiplying, ten times over. These are the prices
            // the panel is given.
            BigInteger sell = c.WorthBase, cost = c.CostBase;
            for (int i = 0; i < 10; i++)
            {
                sell = GameDataUtils.MultiplyBigInteger(sell, new BigInteger((int)w.WorthFactor));
                cost = GameDataUtils.MultiplyBigInteger(cost, new BigInteger((int)w.CostFactor));
            }
            GameController._instance.OpenUILevelUpgrade(0, c.WorthBase, sell, cost);
            return (sell, cost);
        }

        [Fact]
        public void Job24_TenLevelsByAdOrByTenGemsTooFewGemsOpensTheShop()
        {
            const string P = "Canvas/UILevelUpgrade/Panel/", V = "Canvas/UIMainFactory/UIRL/CommodityPanelGroup/PropertyPanel/Vehicle/";
            InProcessGame.Started();

            OptionData car = GameDataUtils._ballOptionData[0];
            // Level 5, so ten more make 15 and cross LV10 and its star.
            car._mPromotionLevel = 5;
            GameDataUtils._ballOptionData[0] = car;
            int stars = GameDataUtils._totalStarCount;
            var (sell, cost) = Open();
            // 5 gems is fewer than the 10 the gem button takes, and the ad does not use them.
            GameDataUtils._currentDiamond = 5;
            Play("wait 0.1; click " + P + "Button_ADS; wait 0.1");                 // by ad: free
            Assert.Equal(sell, GameDataUtils._currentBallDatas[0].WorthBase);
            Assert.Equal(cost, GameDataUtils._ballOptionData[0]._mlebelBtntext);
            Assert.Equal(5f, GameDataUtils._currentDiamond);
            Assert.Equal(15, GameDataUtils._ballOptionData[0]._mPromotionLevel);   // ten levels: past the first star
            Assert.Equal(stars + 1, GameDataUtils._totalStarCount);

            Play("click " + V + "Button_Settings; wait 0.5");
            (BigInteger sell2, _) = Open();
            Play("wait 0.1; click " + P + "Button_Gem; wait 0.5");                 // 5 gems: the shop, nothing else
            Assert.Equal(sell, GameDataUtils._currentBallDatas[0].WorthBase);
            Assert.Equal(5f, GameDataUtils._currentDiamond);
            Transform panel = GameObject.Find("Canvas/UIMainFactory/UIRL/CommodityPanelGroup/PropertyPanel").transform;
            // The last child is the panel shown in front.
            Assert.Equal("Shop", panel.GetChild(panel.childCount - 1).name);

            // 15 - 10 leaves 5.
            GameDataUtils._currentDiamond = 15;
            Open();
            Play("wait 0.1; click " + P + "Button_Gem; wait 0.1");                 // 10 gems
            Assert.Equal(sell2, GameDataUtils._currentBallDatas[0].WorthBase);
            Assert.Equal(5f, GameDataUtils._currentDiamond);
        }
    }
}
