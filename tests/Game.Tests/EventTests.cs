using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>The events and their panels: jobs 12 to 20 through the start, as a player.</summary>
    public class EventTests
    {
        const string Ui = "Canvas/UIMainFactory/";
        const string Top = Ui + "UITop/UILevelUp/";
        const string Gems = Top + "GemCount/Panel_Count/Text_Count";
        const string List = Ui + "MultipleList/";
        const string Vehicle = Ui + "UIRL/CommodityPanelGroup/PropertyPanel/Vehicle/";
        /// <summary>
        /// Job 13 shows the random car appearing at about (0, 9.x), so the tap lands on it.
        /// </summary>
        const string TapCar = "tap 0 9.5 " + Ui + "DropImage/DropContent";   // the random car a frame after it appears
        const string Sure = "Canvas/UIAdsSure/Panel_Gather/";

        /// <summary>
        /// The saved time in app is a string of whole seconds.
        /// </summary>
        static long InApp(GameRun run) => long.Parse((string)run.User()["jachievement"]["_TimeInApp"]);

        /// <summary>
        /// Replaces one slot of the saved buff array, so the index must already exist there. A
        /// duration of 0 marks the buff permanent.
        /// </summary>
        static void SetBuff(GameRun run, int index, string id, int multi, long duration)
        {
            var buffs = JsonNode.Parse(run.Pref("TimeBuffs")).AsArray();
            buffs[index] = new JsonObject { ["StrID"] = id, ["Multi"] = multi, ["duration"] = duration, ["isPermanent"] = duration == 0, ["mlevel"] = 0 };
            run.SetPref("TimeBuffs", buffs.ToJsonString());
        }

        /// <summary>Every text shown at PATH, in order.</summary>
        static List<string> All(GameRun run, string path) => run.Output.Split('\n')
            .Where(l => l.StartsWith(path + " = ")).Select(l => l.Substring(path.Length + 3).TrimEnd('\r')).ToList();

        /// <summary>
        /// Counts lines by prefix. Callers pass "path (" to count objects found, or an SDK log
        /// prefix to count ads.
        /// </summary>
        static int Lines(GameRun run, string start) => run.Output.Split('\n').Count(l => l.StartsWith(start));



        [Fact]
        public void Job12_AchievementsShowProgressAndGatherGemsOnceThriceAndAllTwiceAfterAnAd()
        {
            var run = Tutorial.Done();   // "Income Gathered" is 1/1 after the tutorial
            // Both counters are set to 10 so that achievement 1 is reached at 10/10 from the
            // start.
            run.EditUser(u => { u["jachievement"]["_CurshedNum"] = "10"; u["jachievement"]["_TapAndBreak"] = "10"; });
            const string A = "Canvas/UIAchievements/Panel/", C = A + "ScrollView/Viewport/Content/UIAchievementsItem";
            string show = "; wait 1; show " + A.TrimEnd('/') + "; show " + Top.TrimEnd('/');
            run.Play("wait 1; click " + Ui + "Achievements; click Canvas/UITruckPanel/Panel/CloseButton" + show
                + "; click " + C + "2/Button_Gather" + show + "; click " + C + "1/Button_Double" + show + "; click " + A + "Button_CollectAll" + show);
            Assert.Equal(new[] { "10/10", "10/10", "10/50", "10/50" }, All(run, C + "1/Panel/Text_Achieve").Select(s => s.Trim()));
            Assert.Equal(new[] { "1/1", "1/5", "1/5", "1/5" }, All(run, C + "2/Panel/Text_Achieve").Select(s => s.Trim()));
            Assert.Matches(@"^\d+/600 s$", All(run, C + "4/Panel/Text_Achieve")[0]);
            Assert.Equal("Gather X3", All(run, C + "1/Button_Double/Text")[0]);      // reached: x3 by ad
            Assert.Equal("Loading...", All(run, C + "3/Button_Double/Text")[0]);     // not reached
            Assert.Equal(new[] { "X30", "X20", "X10", "X0" }, All(run, A + "Button_CollectAll/GemText"));
            // Skip(1) drops the first show. The gems go 5 (one gather), then 5 + 3×5 = 20, then 20
            // + 2×5 = 30.
            Assert.Equal(new[] { "5", "20", "30" }, All(run, Gems).Skip(1));         // 5, then 3 x 5, then 2 x 5
            Assert.EndsWith("/100", All(run, C + "0/Panel/Text_Achieve").Last().Trim());   // all gathered: the next targets
            // Two ads: one for the ×3 and one for collect-all.
            Assert.Equal(2, Lines(run, "SDK: ShowADS 2 11 watched"));
            // The saved gems match the last shown count.
            Assert.Equal(30, (int)run.User()["_currentDiamond"]);
        }

        [Fact]
        public void Job13_TappingTheRandomCarOffersABuffOrFreeMoneyByAd()
        {
            var run = Tutorial.Done();
            // The wait of 31 s covers the car's arrival about 30 s in, which the find then prints.
            run.Play("wait 31; find BigProjectSpecific; " + TapCar + "; wait 0.5; show Canvas/UILuck; click Canvas/UILuck/Panel/Button_ADS; wait 1; show " + List + "RandomEvent");
            Assert.Contains("MapRoot/WorldBallList/BigProjectSpecific (0, 9.", run.Output);   // it comes 30 s in
            string offer = run.Shown("Canvas/UILuck/Panel/RewardText");
            Assert.Contains(offer, new[] { "X4", "X8" });
            Assert.Equal(offer, run.Shown(List + "RandomEvent/MultipleText"));
            // the next session, with that buff still running: the car offers free money (x3 by the ad)
            run.Play("wait 31; " + TapCar + "; wait 0.5; show Canvas/UILuck; show " + Top + "Text_CurrentMoney; click Canvas/UILuck/Panel/Button_ADS; wait 0.1; "
                + "show Canvas/UIGather; show " + Top + "Text_CurrentMoney; click Canvas/UIGather/Panel_Gather/Button_Gather");
            Assert.Equal("Get x3", run.Shown("Canvas/UILuck/Panel/Button_ADS/com/Text"));
            string gather = run.Shown("Canvas/UIGather/Panel_Gather/Text_Money");
            // Amounts are thousandths, so the gather is between the offered sum and $100 above it.
            Assert.InRange(GameRun.Dollars(gather), GameRun.Dollars(run.Shown("Canvas/UILuck/Panel/RewardText")), GameRun.Dollars(run.Shown("Canvas/UILuck/Panel/RewardText")) + 100_000);
            long before = GameRun.Dollars(run.Shown(Top + "Text_CurrentMoney"));
            // A $25 margin allows for income made during the ad's wait.
            Assert.InRange(run.Money() - before - GameRun.Dollars(gather), -25_000, 25_000);   // Gather added it
        }

        [Fact]
        public void Job14_TheSpBuffIconIsFreeWhileNewThenItsBuffSpeedsTimeAndRecovers()
        {
            var run = Tutorial.Done();
            // A value of 1 makes the SP icon free, with no ad.
            run.EditUser(u => u["randomFreetime"] = 1);
            long inApp = InApp(run);
            // The find at 59 s sees nothing and the one at 61 s sees the icon, which places its
            // arrival at 60 s.
            run.Play("wait 59; find RandomEventSP; wait 2; find RandomEventSP; click " + Ui + "RandomEventSP; wait 0.1; show Canvas/UIRandomEventSP; "
                + "click Canvas/UIRandomEventSP/Panel/Button_Get; wait 5; show " + List.TrimEnd('/') + "; wait 11; show " + List.TrimEnd('/') + "; wait 20");
            Assert.Equal(1, Lines(run, Ui + "RandomEventSP ("));                    // the icon came 60 s in
            Assert.DoesNotContain("ShowADS", run.Output);                             // free: no ad, no confirm
            Assert.Equal("Firepower", run.Shown("Canvas/UIRandomEventSP/Panel/Title"));
            var left = All(run, List + "RandomEventSP/Time");
            Assert.Single(left);                                                      // gone 15 s later
            // 5 s at double time uses 10 of the 30 s, leaving about 20. By 16 s, 32 s have run, so
            // the buff is gone.
            Assert.InRange(int.Parse(left[0]), 18, 21);                               // 30 s buff, time at x2
            // The waits add up to about 97 s. Adding the 15 doubled seconds once more gives about
            // 112.
            Assert.InRange(InApp(run) - inApp, 106, 118);                             // 97 s waited, 15 of them doubled
            Assert.Equal(2, (int)run.User()["randomFreetime"]);                       // the next one asks for an ad (job 20)
        }

        [Fact]
        public void Job15_TheBuffListShowsEachBuffAndItsTipWhilePressed()
        {
            var run = Tutorial.Done();
            run.EditUser(u => u["_totalStarCount"] = 1);
            // Slot 2 is left as saved. Slots 1 and 4 have duration 0, so they are permanent.
            SetBuff(run, 0, "8Multi", 8, 12);
            SetBuff(run, 1, "CashX4", 4, 0);
            SetBuff(run, 3, "Firepower", 0, 100);
            SetBuff(run, 4, "StarBuff", 1, 0);
            // Each icon is pressed and released, so every tip is printed while it is held.
            string press = string.Concat(new[] { "RandomEvent", "Buff", "RandomEventSP", "Star" }.Select(v => "press " + List + v + "/Image; release " + List + v + "/Image; "));
            run.Play("wait 1; show " + List.TrimEnd('/') + "; " + press + "show " + List.TrimEnd('/') + "; wait 7; show " + List.TrimEnd('/'));
            Assert.Equal("X8", run.Shown(List + "RandomEvent/MultipleText"));
            Assert.Matches(@"^0:\d+$", All(run, List + "RandomEvent/Time")[0]);
            // The ×8 buff's 12 s run out in 6 real seconds at double time, so the show after the
            // wait of 7 no longer has it.
            Assert.Equal(2, All(run, List + "RandomEvent/Time").Count);              // x8 ends (time runs x2 with Firepower)
            Assert.Equal(new[] { "X4", "X4", "X4" }, All(run, List + "Buff/MultipleText"));
            Assert.Equal("Infinite", run.Shown(List + "Buff/Time"));
            // Firepower's 100 s outlast all three shows.
            Assert.Equal(3, All(run, List + "RandomEventSP/Time").Count);
            Assert.Equal("2%", run.Shown(List + "Star/Time"));
            Assert.Equal("All income x8", All(run, List + "RandomEvent/BuffInf/Text")[1]);
            Assert.Equal("All income x4 (permanent)", run.Shown(List + "Buff/BuffInf/Text"));
            Assert.Equal("Firepower: top speed and more income", run.Shown(List + "RandomEventSP/BuffInf/Text"));
            Assert.Equal("Stars collected: 1", run.Shown(List + "Star/BuffInf/Text"));
            Assert.DoesNotContain("Exception", run.Output);   // a saved SP buff shows from the first frame
        }

        [Fact]
        public void Job16_EachDashboardAdRaisesThePriceLevelAndAddsHalfAnHourUpToTheTop()
        {
            var run = Tutorial.Done();
            const string D = "Canvas/UIDashboard/Panel/";
            run.Play("wait 1; click " + Ui + "Dashboard; wait 0.1; show Canvas/UIDashboard"
                + string.Concat(Enumerable.Repeat("; click " + D + "Button_ADS; wait 0.1; show Canvas/UIDashboard", 6)) + "; find On; show " + Ui + "Dashboard");
            // Six ads: the level stops at 5/5 and the price at ×6, but the last ad is still shown.
            Assert.Equal(new[] { "LV 0/5", "LV 1/5", "LV 2/5", "LV 3/5", "LV 4/5", "LV 5/5", "LV 5/5" }, All(run, D + "LevelText"));
            Assert.Equal(new[] { "PRICE x1", "PRICE x2", "PRICE x3", "PRICE x4", "PRICE x5", "PRICE x6", "PRICE x6" }, All(run, D + "MultipleText"));
            Assert.Equal("x2  +30min", All(run, D + "NextText")[0]);
            // Six ads of 30 min each make 3 h, shown just below as 2:59.
            Assert.StartsWith("2:59:", run.Shown(D + "TimeText"));                  // six half hours
            Assert.Equal(5, Lines(run, D + "LevelList/"));                            // all five marks lit
            Assert.Equal("PRICEx6", run.Shown(Ui + "Dashboard/Window2/Text"));
            // The sixth ad is watched even at the top level.
            Assert.Equal(6, Lines(run, "SDK: ShowADS 2 14 watched"));
        }

        [Fact]
        public void Job17_TheDailyGiftTurnsToTheNextOfferEachDayAndItsPurchaseAnswersUnpaid()
        {
            var run = Tutorial.Done();
            // A past date makes the start a new day. Gift 2 is the last one, so the next day wraps
            // to gift 0.
            run.EditUser(u => { u["giftID"] = 2; u["giftDateTime"] = "2000101"; u["hasGoneGift"] = true; });
            var cars = JsonNode.Parse(run.Pref("LevelData")).AsArray();
            cars[1]["isLock"] = false;   // the gift shows with three cars
            cars[2]["isLock"] = false;
            run.SetPref("LevelData", cars.ToJsonString());
            run.Play("wait 1; click " + Ui + "GameGift; wait 1; show Canvas/UIGameGift; click Canvas/UIGameGift/Panel/PurchaseButton; wait 1; show " + Top.TrimEnd('/'));
            Assert.Equal("X600", run.Shown("Canvas/UIGameGift/Grid/GameGiftItem/BG/Text"));   // gift 3 turns to gift 1
            Assert.Equal("$9.99", run.Shown("Canvas/UIGameGift/Panel/AccountPriceText"));
            Assert.Equal("Get", run.Shown("Canvas/UIGameGift/Panel/PurchaseButton/com/Text").Trim());   // a new day: not sold out
            // The purchase is answered as failed, so no gems arrive and the gift state resets.
            Assert.Contains("Gift600_PayFail", run.Output);
            Assert.Equal("0", run.Shown(Gems));
            Assert.Equal(0, (int)run.User()["giftID"]);
            Assert.False((bool)run.User()["hasGoneGift"]);
        }

        [Fact]
        public void Job18_TheTruckLoadedByAdsArrivesAfterEightHoursWithItsRewardsThenIsEmpty()
        {
            var run = Tutorial.Done();
            const string T = "Canvas/UITruckPanel/Panel/";
            // Five clicks but only four loads, so the fifth finds the button inactive.
            run.Play("wait 1; click " + Ui + "TruckButton; wait 0.1" + string.Concat(Enumerable.Repeat("; click " + T + "Button_Load; wait 0.1; show Canvas/UITruckPanel", 5)));
            Assert.Equal(new[] { "1/4", "2/4", "3/4", "4/4" }, All(run, T + "LevelText").Distinct());
            Assert.StartsWith("7:59:", run.Shown(T + "TimeText"));
            Assert.Contains("not active: Button_Load", run.Output);                 // full after four
            Assert.Equal(4, Lines(run, "SDK: ShowADS 2 13 watched"));
            // Moves the last quit 8 h back, so the truck's eight hours are over when the next
            // session starts.
            run.SetPref("QuitTime", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 8 * 3600).ToString());
            run.Play("wait 1; show " + Ui + "TruckButton; click " + Ui + "TruckButton; wait 0.1; show Canvas/UITruckPanel; show " + Top.TrimEnd('/')
                + "; show " + Vehicle + "Panel_Settings/Viewport/Content/ItemCell0/Level; click " + T + "Button_Gather; show " + Top.TrimEnd('/')
                + "; wait 0.1; show Canvas/UITruckPanel; show " + Ui + "TruckButton; show " + List + "Buff; show " + Vehicle + "Panel_Settings/Viewport/Content/ItemCell0/Level");
            Assert.Contains("ARRIVED", All(run, Ui + "TruckButton/Window/Text")[0]);
            Assert.Equal("ARRIVED", All(run, T + "TimeText")[0]);
            var money = All(run, Top + "Text_CurrentMoney");
            // 4 × 3600 s × $3.24 = $46,656, which is 46,656,000 thousandths.
            Assert.InRange(GameRun.Dollars(money[1]) - GameRun.Dollars(money[0]), 46_500_000, 46_700_000);   // four hours of car 1 at $3.24 a second
            Assert.Equal(new[] { "0", "20" }, All(run, Gems));
            // The truck's reward lifts car 1 by twenty levels, from 1 to 21.
            Assert.Equal(new[] { "LV1", "LV21" }, All(run, Vehicle + "Panel_Settings/Viewport/Content/ItemCell0/Level/Text"));
            Assert.Equal(1, Lines(run, "GA: Event Car1_Star 1"));                     // twenty levels: the first star, once
            Assert.Equal("X2", run.Shown(List + "Buff/MultipleText"));
            Assert.Equal("0/4", run.Shown(T + "LevelText"));                         // empty again
            Assert.Equal("FREE", run.Shown(T + "Button_Load/com/Text"));
            Assert.Contains("TRUCK", run.Shown(Ui + "TruckButton/Window/Text"));
        }

        [Fact]
        public void Job19_UnlockingCar4AsksForARatingWhoseStarsChooseTheAnswerAndCloseCounts()
        {
            var run = Tutorial.Done();
            // Level 5 and the added money let car 4 be bought.
            run.EditUser(u => { u["_currentLevel"] = 5; u["_currentMoney"] = "100000000"; });
            const string S = "Canvas/UIGuidedScore/Panel_Scores/";
            run.Play("wait 1; click " + Vehicle + "Button_Settings; wait 1; click " + Vehicle + "Panel_Settings/Viewport/Content/ItemCell3/Button_Buy; wait 1; "
                + "show Canvas/UIGuidedScore; click " + S + "StarsList/stars (2)/starB; find starF; show " + S.TrimEnd('/') + "; "
                + "click " + S + "StarsList/stars (4)/starB; find starF; show " + S.TrimEnd('/') + "; click Canvas/UIGuidedScore/Button_Close; wait 1; find UIGuidedScore");
            Assert.Equal("RATE US", run.Shown("Canvas/UIGuidedScore/Title"));
            // Lines under StarsList after each find: three lit stars, then five.
            Assert.Equal(3 + 5, Lines(run, S + "StarsList/"));                      // three stars, then five
            Assert.Equal("SUGGESTION", run.Shown(S + "Star4lest/Button_Suggest/com/Text"));       // under five: a suggestion
            Assert.Single(All(run, S + "Star4lest/TextTips/Text"));
            Assert.Single(All(run, S + "Star4More/TextTips/Text"));                  // five: the store
            Assert.Equal(0, Lines(run, "Canvas/UIGuidedScore ("));                  // closed
            Assert.Equal(1, (int)run.User()["isGuidedScoreClose"]);
            Assert.False((bool)run.User()["isHasGuidedScore"]);
        }

        [Fact]
        public void Job20_TheAdConfirmDialogRunsTheRewardOnConfirmAndNothingOnClose()
        {
            var run = Tutorial.Done();
            // A value of 2 makes the SP icon require the ad confirmation.
            run.EditUser(u => u["randomFreetime"] = 2);   // the SP buff asks for an ad now
            // After the close, the next icon comes 120 s later, at 180 s. The confirm is then
            // clicked on that icon.
            run.Play("wait 61; click " + Ui + "RandomEventSP; wait 0.1; show Canvas/UIAdsSure; click " + Sure + "CloseButton/Image; wait 0.5; "
                + "find UIRandomEventSP; find UIAdsSure; wait 120; find RandomEventSP; click " + Ui + "RandomEventSP; wait 0.1; click " + Sure + "Button_Gather; wait 0.1; "
                + "show Canvas/UIRandomEventSP; find UIAdsSure");
            Assert.Equal("Watch a video to get the reward?", run.Shown(Sure + "Text"));
            Assert.Equal(0, Lines(run, "Canvas/UIAdsSure ("));                      // closed both times
            Assert.Equal(0, Lines(run, "Canvas/UIRandomEventSP ("));                // closing opened nothing
            int second = run.Output.IndexOf(Ui + "RandomEventSP (");                  // the icon again, 180 s in
            Assert.True(second > 0);
            Assert.Equal(1, Lines(run, "SDK: ShowADS 2 12 watched"));
            // The only ad comes after the second icon, so the close ran none.
            Assert.True(run.Output.IndexOf("SDK: ShowADS 2 12") > second, "closing ran no ad");
            Assert.Equal(1, Lines(run, "Canvas/UIRandomEventSP/Panel/Title = "));     // the reward only after confirming
            Assert.True(run.Output.IndexOf("Canvas/UIRandomEventSP/Panel/Title") > second);
        }
    }
}
