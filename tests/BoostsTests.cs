// Jobs 21-26 (double speed, treasure chest, turntable, offline earnings, boosts shop, daily quests),
// played through the host from a saved game past the tutorial; and the rules beneath them: the chest's
// conditions, the turntable's draw and its five daily videos, the offline rate table and its cap,
// and the new day's reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static HostSession;

public class BoostsTests
{
    /// <summary>
    /// Host commands reused by several tests: Spin opens the turntable from the main view,
    /// SpinVideo spins it by watching a video, and TakeReward closes the reward view and collects
    /// the reward.
    /// </summary>
    const string Spin = "click MainView/btnSpin", SpinVideo = "click TurntableView/GroupButton/btnVideo", TakeReward = "click RewardView/btnReward";
    /// <summary>
    /// Chest is a bare view path with no verb, so each use prefixes "show " or "click " and may add
    /// a child path.
    /// </summary>
    const string Chest = "MainView/GroupTreasure", Quests = "click MenuView/GroupButton/btnQuests";
    const string SpeedVideo = "click DoubleSpeedView/GroupButton/btnVideo";

    /// <summary>
    /// Each read fetches the game's current PlayerInfo, so its values only mean something inside an
    /// Action that runs between host commands in this process.
    /// </summary>
    static PlayerInfo Player
    {
        get { return Singleton<PlayerInfo>.GetSingleton(); }
    }

    static double GoldSecond(int level)
    {
        return ModuleManager.GetMergeItemModule().GetDataByLevel(level).GoldSecond;
    }

    /// <summary>The gold of one lap of a dragon of this level.</summary>
    static double Lap(int level)
    {
        // Gold per second times the level's speed, rounded. For example, 2 gold per second and a
        // speed of 3 give 6. The tests use one lap as slack on upper bounds, because a lap that
        // ends during a measurement adds its gold at once.
        return Math.Round(GoldSecond(level) * ModuleManager.GetMergeItemModule().GetDataByLevel(level).Data.speed);
    }

    [Fact]
    public void DoubleSpeedForDiamondsOrVideosUpToTheCapRunsTwiceAsFast()
    {
        using (HostSession session = new HostSession())
        {
            // A single running level 3 dragon and exactly 3 diamonds, the price of the diamond
            // button, so buying leaves 0 diamonds.
            Seed(session, 3, "1,3,1;", 3);
            double gold = 0;
            string output = session.RunInProcess("wait 2", "click MainView/GroupBottom/BtnDoubleSpeed", "wait 0.5",
                "click DoubleSpeedView/GroupButton/btnDiamond",
                (Action)(() =>
                {
                    Assert.Equal(0, Player.Diamonds);
                    // Buying gives 150 s. The check runs within the 0.5 s that follows the click,
                    // so 149 or 150 remains.
                    Assert.InRange(Player.DoubleSpeedTime, 149, 150);
                    gold = Player.Gold;
                }),
                "wait 1", "show MainView/GroupBottom/BtnDoubleSpeed", "wait 25",
                // At double speed 26 s hold four laps or more; at normal speed three at most.
                (Action)(() => Assert.InRange(Player.Gold - gold, 4 * Lap(3), double.MaxValue)),
                "show MainView/GroupBottom/BtnDoubleSpeed",
                Repeat(SpeedVideo, 12),
                (Action)(() => Assert.InRange(Player.DoubleSpeedTime, 1799, 1800)),
                "wait 1", "show MainView/GroupBottom/BtnDoubleSpeed");
            // Collects the three "show" outputs of the double-speed button in order: after the
            // purchase, after 26 more seconds, and after the videos.
            string[] labels = output.Split('\n').Where(l => l.StartsWith("MainView/GroupBottom/BtnDoubleSpeed: \"")).ToArray();
            // 1 s after buying, 150 s counts down to 2:30, 2:29 or 2:28. The second label, 26 s
            // later, is allowed 02:02 to 02:05.
            Assert.Matches("\"02:(30|29|28)\"", labels[0]);
            Assert.Matches("\"02:0[2-5]\"", labels[1]);
            // The capped 1,800 s, less the one-second wait, reads 29:58 or 29:59.
            Assert.Matches("\"29:5[89]\"", labels[2]);
        }
    }

    [Fact]
    public void TreasureChestComesAfterItsCooldownLeavesUntappedAndGivesEggsOrFiveFoldEarnings()
    {
        using (HostSession session = new HostSession())
        {
            // Four golden eggs wait from an earlier chest.
            Seed(session, 10, "1,1,0;", 3, () => PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_GoldenDragonEggQueue, 4));
            bool eggs = false;
            int queued = 0;
            // Board and chest are shown at 12 s, 45 s, 125 s and 131 s. Each "show @" prints a
            // line ending in "no @", which the split below uses to cut the output into one section
            // per moment.
            string output = session.RunInProcess("wait 12", "show MainView/GroupCell", "show " + Chest, "show @", "wait 33", "show " + Chest, "show @", "wait 80", "show " + Chest, "show @",
                "wait 6", "show " + Chest, "show @", "click " + Chest + "/Group_Box_Move/Group_Box_Part", "wait 0.5", "show TreasureBoxView",
                (Action)(() => eggs = Singleton<ViewManager>.GetSingleton().GetView<TreasureBoxView>("TreasureBoxView").transform.Find("GroupInfo/GroupBox").gameObject.activeSelf),
                "click TreasureBoxView/GroupButton/btnDiamond", "wait 2", "show MainView/GroupCell",
                (Action)(() =>
                {
                    Assert.Equal(0, Player.Diamonds);
                    // Five-fold earnings last 60 s and the check comes about 2 s after buying, so
                    // 57 to 60 s remain. An egg reward leaves the timer at 0.
                    Assert.InRange(Player.FiveEarningTime, eggs ? 0 : 57, eggs ? 0 : 60);
                    // Eggs that find no free cell stay in this queue and are counted with the
                    // boxes on the board below.
                    queued = Player.GoldenDragonEggQueue;
                }),
                // The reward's animation has left the screen.
                "wait 2", (Action)(() => Assert.False(Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").transform
                    .Find(eggs ? "GroupGoldenDragonEggAni" : "GroupFiveEarningAni").gameObject.activeSelf)));
            // Shown at 12 s, gone by 45 s, not back at 125 s, back at 131 s.
            string[] shown = output.Split("no @\n");
            // The chest icon must appear only in the first and fourth sections, that is, at 12 s
            // and 131 s.
            Assert.Equal(new[] { true, false, false, true }, shown.Take(4).Select(s => s.Contains(Chest + "/Group_Box_Move/Group_Box_Part: [UI_Icon_Treasure]")));
            // The waiting golden eggs landed beside the level 1 dragon with golden-egg levels: 7-9 at
            // dragon level 10 (a falling egg's are 5-7).
            List<int> levels = Regex.Matches(shown[0], @"lblLevel: ""(\d+)""").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            // The level 1 dragon plus the four queued eggs make five level labels.
            Assert.Equal(5, levels.Count);
            // The first label is the level 1 dragon, so it is skipped and only the eggs' levels
            // are checked.
            Assert.All(levels.Skip(1), level => Assert.InRange(level, 7, 9));
            Assert.Contains("TreasureBoxView/GroupButton/btnDiamond/lblMoney: \"3\"", output);
            Assert.Contains(eggs ? "GroupInfo/GroupBox: \"4 GOLDEN EGGS\"" : "GroupInfo/GroupEarning: \"5X EARNINGS 60S\"", output);
            // Golden eggs land in the free cells (closed, golden boxes), the rest wait in the queue.
            Assert.Equal(eggs ? 4 : 0, shown.Last().Split("[UI_Icon_11]").Length - 1 + queued);
        }
    }

    [Fact]
    public void TreasureChestNeedsNetworkTheTutorialAndDragonLevelFour()
    {
        // Each case breaks exactly one condition: a highest dragon of level 3, the tutorial not
        // finished, or no network.
        foreach (var (level, tutorial, network) in new[] { (3, true, true), (4, false, true), (4, true, false) })
        {
            using (HostSession session = new HostSession())
            {
                Seed(session, level, "1,1,0;", 0);
                if (!tutorial)
                {
                    // The chained assignment marks tutorial steps 1 and 11 as not played. Both
                    // writes run inside Prepare, so they land in the session's save.
                    session.Prepare(() => new UserGuide { id = 1 }.IsPlay = new UserGuide { id = 11 }.IsPlay = false);
                }
                if (!network)
                {
                    session.Env["GAME_NETWORK"] = "none";
                }
                // 15 s is past the 12 s by which the chest appeared when all conditions held.
                Assert.DoesNotContain("UI_Icon_Treasure", session.Run("wait 15", "show " + Chest));
            }
        }
    }

    [Fact]
    public void TurntableStopsOnTheRewardItGivesFirstSpinDiamondsAndAnUntakenResultNextStart()
    {
        using (HostSession session = new HostSession())
        {
            // 5 diamonds pay exactly for one diamond spin on the second start.
            Seed(session, 4, "1,4,0;", 5);
            // The first spin, not taken before quitting: given on the next start.
            string first = session.RunInProcess("wait 2", Spin, "wait 0.5", SpinVideo, "wait 10", "show RewardView", "quit");
            // The first spin, taken by video, pays 20 diamonds. Quitting before TakeReward leaves
            // it untaken.
            Assert.Contains("RewardView/RewardItem/lblItemNum: \"20 Diamonds\"", first);

            int id = 0;
            double gold = 0;
            string next = session.RunInProcess("wait 3", Spin, "wait 0.5", "show TurntableView/lblCount", "show TurntableView/GroupUp/lblDiamondsValue",
                "click TurntableView/GroupButton/btnDiamond", "wait 10", "show RewardView",
                (Action)(() =>
                {
                    // 5 seeded diamonds plus the 20 given at start make 25, which the label shows,
                    // and the diamond spin then costs 5, leaving 20.
                    Assert.Equal(20, Player.Diamonds);
                    // The drawn reward's id stays saved until the reward is taken.
                    id = PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_Turntable_RewardID);
                    TurntableView view = Singleton<ViewManager>.GetSingleton().GetView<TurntableView>("TurntableView");
                    float angle = view.transform.Find("GroupTurntable/GroupRotate").localRotation.eulerAngles.z;
                    TurntableRewardItem item = view.GetComponentsInChildren<TurntableRewardItem>().Single(i => i.Data.Data.id == id);
                    // The wheel's final angle must fall inside the stop range of the item whose id
                    // was drawn, with 0.2° allowed below the minimum.
                    Assert.InRange(angle, item.stopAngleMin - 0.2f, item.stopAngleMax);
                    gold = Player.Gold;
                }),
                TakeReward, "wait 0.5",
                (Action)(() =>
                {
                    // Taking the reward clears the saved id to 0.
                    Assert.Equal(0, PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_Turntable_RewardID));
                    // Each entry is 1 only if the reward with id index + 1 arrived. Integer
                    // division turns a timer into a flag: 150 s / 140 = 1 and 0 / 140 = 0, and 60
                    // s / 55 = 1. With no eggs the third sum stays below 4 and divides to 0, while
                    // four eggs, on the board or queued, raise it to 1. 40 diamonds means 20 more
                    // were paid out. The gold rows compare the gain with the boosts shop's
                    // multiples for ids 2 and 1.
                    int[] given =
                    {
                        Player.DoubleSpeedTime / 140, Player.FiveEarningTime / 55,
                        (5 - Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").GetNullCellItem().Count + Player.GoldenDragonEggQueue) / 4,
                        Player.Diamonds == 40 ? 1 : 0,
                        Math.Abs(Player.Gold - gold - GoldSecond(4) * ModuleManager.GetBoostsShopModule().GetDataByID(2).Multiple) < 1 ? 1 : 0,
                        Math.Abs(Player.Gold - gold - GoldSecond(4) * ModuleManager.GetBoostsShopModule().GetDataByID(1).Multiple) < 1 ? 1 : 0,
                    };
                    Assert.Equal(Enumerable.Range(1, 6).Select(i => i == id ? 1 : 0), given);
                }));
            // One of the five daily video spins was used on the first start.
            Assert.Contains("TurntableView/lblCount: \"4/5\"", next);
            Assert.Contains("lblDiamondsValue: \"25\"", next);
            string name = ModuleManager.GetTurntableModule().listTurntableData.Single(d => d.Data.id == id).Data.name;
            // The trailing newline makes the label match whole, so a longer name that merely
            // starts with this one cannot pass.
            Assert.Contains("RewardView/RewardItem/lblItemNum: \"" + name + "\"\n", next);
        }
    }

    [Fact]
    public void TurntableDrawsByTheTablesProbabilitiesAfterTheFirstSpin()
    {
        using (HostSession session = new HostSession())
        {
            Seed(session, 4, "1,4,0;", 0);
            session.RunInProcess("wait 2", Spin, "wait 0.5", (Action)(() =>
            {
                TurntableView view = Singleton<ViewManager>.GetSingleton().GetView<TurntableView>("TurntableView");
                // GetRewardID is private. It is called by reflection with the flag that picks
                // video or diamond probabilities.
                MethodInfo draw = typeof(TurntableView).GetMethod("GetRewardID", BindingFlags.NonPublic | BindingFlags.Instance);
                // With no spin made yet, the draw returns id 4, the diamond reward, whatever the
                // flag.
                Assert.Equal(4, draw.Invoke(view, new object[] { false }));
                // Drawing also saves the result as the pending reward.
                Assert.Equal(4, PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_Turntable_RewardID));
                foreach (bool video in new[] { false, true })
                {
                    // 5,000 draws per mode. Each draw overwrites the saved id, so the saved id
                    // must equal the last draw.
                    int[] ids = Enumerable.Range(0, 5000).Select(_ => (int)draw.Invoke(view, new object[] { video })).ToArray();
                    Assert.Equal(ids.Last(), PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_Turntable_RewardID));
                    var rows = ModuleManager.GetTurntableModule().listTurntableData.Select(d => d.Data);
                    double total = rows.Sum(r => video ? r.VideoProbability : r.DiamondProbability);
                    foreach (var row in rows)
                    {
                        // Each id's share must be within 0.025 of its weight over the column's
                        // total. For example, a weight of 30 out of 100 allows a share of 0.275 to
                        // 0.325.
                        Assert.InRange(ids.Count(i => i == row.id) / 5000.0 - (video ? row.VideoProbability : row.DiamondProbability) / total, -0.025, 0.025);
                    }
                }
                GameManager.Instance.uicamera.enabled = true;
            }));
        }
    }

    [Fact]
    public void TurntableGivesFiveVideoSpinsADayAndANewDayResetsThemAndTheQuests()
    {
        using (HostSession session = new HostSession())
        {
            // The first spin counts as done, one video spin is left today, and the merge count
            // already meets a 30-merge quest.
            Seed(session, 6, "1,4,0;", 0, () =>
            {
                PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_First_Turntable, 1);
                PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_TurntableCount, 1);
                PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Turntable_Count_Reset_Day, Today());
                PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_MergeCount, 30);
            });
            // The second SpinVideo comes after the only spin left has been used.
            string today = session.Run("wait 2", Spin, "wait 0.5", SpinVideo, "wait 10", TakeReward, "wait 0.5", SpinVideo, "show TurntableView/lblCount",
                "click MainView/btnBoosts", "wait 0.5", Quests, "wait 0.5", "show QuestsView");
            // The host answers "nothing answered" to that click, right before the counter reads
            // 0/5.
            Assert.Contains("nothing answered\nTurntableView/lblCount: \"0/5\"", today);
            Assert.Contains("Slider/lblCount: \"30/30\"", today);

            // Prepare only writes the save. It moves both reset days into the past and marks every
            // quest received, so the next run starts on a new day.
            session.Prepare(() =>
            {
                PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Turntable_Count_Reset_Day, "y:2000_m:1_d:1");
                PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Quests_Reset_Day, "y:2000_m:1_d:1");
                new QuestsModule().listData.ForEach(q => q.IsReceive = true);
            });
            string tomorrow = session.Run("wait 2", Spin, "wait 0.5", "show TurntableView/lblCount",
                "click MainView/btnBoosts", "wait 0.5", Quests, "wait 0.5", "show QuestsView", "show MainView/btnBoosts");
            // A new day brings back all five video spins.
            Assert.Contains("TurntableView/lblCount: \"5/5\"", tomorrow);
            // Four quests show progress "0/...", so the counts were reset.
            Assert.Equal(4, tomorrow.Split("Slider/lblCount: \"0/").Length - 1);
            // Quests that were marked received are cleared by the reset, and none is finished yet,
            // so the boosts button shows no badge.
            Assert.DoesNotContain("picNewIcon", tomorrow);
        }
    }

    [Fact]
    public void OfflineEarningsAfterPauseOrQuitOfferCloseVideoOrDiamondsAndAddShortAbsencesAtOnce()
    {
        using (HostSession session = new HostSession())
        {
            Seed(session, 3, "1,3,1;", 0);
            double rate = 0, gold = 0;
            string output = session.RunInProcess("wait 3", "pause",
                (Action)(() =>
                {
                    // ScendGold is the gold per second that all offline amounts below are built
                    // on.
                    rate = Player.ScendGold;
                    Assert.True(rate > 0);
                    // Moves the saved pause time 100 s back, so the resume finds a 100 s absence.
                    Away(100);
                }),
                "resume", "wait 0.5", "show OffLineRewardView/GroupInfo",
                (Action)(() => gold = Player.Gold),
                "click OffLineRewardView/GroupButton/btnMovie", "wait 0.5",
                (Action)(() =>
                {
                    // The movie pays five times 100 s at the first hour's 0.5. For example, a rate
                    // of 10 gives 2,500, up to 2,525 plus one lap if resuming took a second
                    // longer.
                    Assert.InRange(Player.Gold - gold, 5 * 100 * rate * 0.5, 5 * 101 * rate * 0.5 + Lap(3));
                    gold = Player.Gold;
                }),
                "pause", (Action)(() => Away(30)), "resume", "wait 0.5", "show OffLineRewardView",
                (Action)(() => Assert.InRange(Player.Gold - gold, 30 * rate * 0.5, 32 * rate * 0.5 + Lap(3))),
                "quit");
            // The label may show 100 s or 101 s of earnings. Replacing the 101 s form with the 100
            // s form lets either one pass.
            Assert.Contains("OffLineRewardView/GroupInfo/lblGold: \"+" + ViewTools.GoldToString(rate * 50), output.Replace(ViewTools.GoldToString(rate * 50.5), ViewTools.GoldToString(rate * 50)));
            // Only the first absence opened the offline view.
            Assert.Single(output.Split('\n'), l => l.StartsWith("OffLineRewardView/GroupInfo/lblGold"));

            // Quit 8 h ago: 6 h of earnings, taken by closing.
            session.Prepare(() => Away(8 * 3600));
            string quit = session.RunInProcess("wait 3", "show OffLineRewardView",
                (Action)(() => gold = Player.Gold), "click OffLineRewardView/btnClose", "wait 0.5",
                (Action)(() => Assert.InRange(Player.Gold - gold, rate * 3600 * 2.0, rate * 3600 * 2.0 + Lap(3))));
            Assert.Contains("OffLineRewardView/GroupInfo/lblGold: \"+" + ViewTools.GoldToString(rate * 3600 * 2.0) + "\"", quit);
            // The movie button offers five times the base amount.
            Assert.Contains("btnMovie/AD_Reward: \"+" + ViewTools.GoldToString(rate * 3600 * 2.0 * 5) + "\"", quit);
        }
    }

    [Fact]
    public void OfflineEarningsFollowTheHourlyRatesAndThreeFoldForFiveDiamonds()
    {
        using (HostSession session = new HostSession())
        {
            Seed(session, 3, "1,3,1;", 5);
            double rate = 0, gold = 0;
            // The first run only reads the earning rate and quits, so the quit time is saved.
            session.RunInProcess("wait 3", (Action)(() => rate = Player.ScendGold), "quit");
            // 2.5 h: the first hour at 0.5, the second at 0.4 and half the third at 0.4.
            session.Prepare(() => Away(9000));
            session.RunInProcess("wait 3", (Action)(() => gold = Player.Gold), "click OffLineRewardView/GroupButton/btnDiamond", "wait 0.5",
                (Action)(() =>
                {
                    // Up to 3 s of delay at 0.4 is allowed, plus a lap. The 5 diamonds are spent.
                    Assert.InRange(Player.Gold - gold, 3 * rate * 3960, 3 * rate * (3960 + 3 * 0.4) + Lap(3));
                    Assert.Equal(0, Player.Diamonds);
                }));
        }
    }

    [Fact]
    public void BoostsButtonOpensTheBoostsShopThatSellsGoldForDiamonds()
    {
        using (HostSession session = new HostSession())
        {
            // 15 diamonds buy the first item once but not twice.
            Seed(session, 6, "1,6,0;", 15);
            double gold = 0, boost = 0;
            string output = session.RunInProcess("wait 2", "click MainView/btnBoosts", "wait 0.5", "show BoostsShopView",
                (Action)(() =>
                {
                    gold = Player.Gold;
                    // The first item's gold is the level 6 dragon's gold per second times row 1's
                    // multiple.
                    boost = GoldSecond(6) * ModuleManager.GetBoostsShopModule().GetDataByID(1).Multiple;
                }),
                "click BoostsShopView/GroupList/Grid/BoostsShopItem/btnBuy", "wait 0.5", "show RewardView",
                (Action)(() =>
                {
                    Assert.Equal(gold + boost, Player.Gold);
                    // 15 − 5 means the first item costs 10 diamonds.
                    Assert.Equal(5, Player.Diamonds);
                }),
                TakeReward, "wait 1", "click BoostsShopView/GroupList/Grid/BoostsShopItem/btnBuy", "wait 0.2", "show TipsView",
                (Action)(() => Assert.Equal(5, Player.Diamonds)),
                "click MenuView/btnClose", "wait 0.2", "show BoostsShopView");
            foreach (var row in ModuleManager.GetBoostsShopModule().listData)
            {
                Assert.Contains("lblName: \"" + row.Data.name + "\"", output);
                Assert.Contains("btnBuy/Label: \"" + row.Data.diamond + "\"", output);
            }
            Assert.Contains("RewardView/RewardItem/lblItemNum: \"+" + ViewTools.GoldToString(boost) + "\"", output);
            Assert.Contains("TipsView/Label: \"" + GameConfig.Tip_LackOfDiamonds + "\"", output);
            // No line for the boosts shop appears after the tip, so closing the menu also closed
            // the shop.
            Assert.DoesNotContain("BoostsShopView/", output.Substring(output.LastIndexOf("TipsView/Label")));
        }
    }

    [Fact]
    public void DailyQuestsCountMergesAndVideosLightTheBadgeAndPayTheirRewards()
    {
        using (HostSession session = new HostSession())
        {
            // A merge count of 9 and two level 2 dragons: a single drag reaches a 10-merge quest.
            Seed(session, 6, "1,2,0;1,2,0;", 0, () => PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_MergeCount, 9));
            double gold = 0;
            string output = session.RunInProcess("wait 2", "show MainView/btnBoosts",
                "drag MainView/GroupCell/CellItem#1/MergeItem MainView/GroupCell/CellItem#2", "wait 2", "show MainView/btnBoosts",
                "click MainView/btnBoosts", "wait 0.5", Quests, "wait 0.5", "show QuestsView",
                (Action)(() => gold = Player.Gold),
                "click QuestsView/GroupList/Grid/QuestsItem#1/btnReceive", "wait 0.5", "show RewardView", "show MainView/btnBoosts",
                (Action)(() => Assert.Equal(gold + 5000, Player.Gold)),
                TakeReward, "click MenuView/GroupButton/btnSpin", "wait 0.5", SpinVideo, "wait 10", TakeReward, "wait 0.5",
                Quests, "wait 0.5", "show QuestsView", "show MainView/btnBoosts");
            // The boosts button is shown four times and the badge appears twice, after the merge
            // and at the end, giving three pieces. badge[1] therefore covers the shows between,
            // where it was off after the reward.
            string[] badge = output.Split("MainView/btnBoosts/picNewIcon: [UI_Icon_New]");
            Assert.Equal(3, badge.Length);
            Assert.Contains("QuestsItem(Clone)#1/Slider/lblCount: \"10/10\"", badge[1]);
            Assert.Contains("RewardView/RewardItem/lblItemNum: \"+5000\"", badge[1]);
            Assert.Contains("lblDes: \"Watch 1 video\"\nQuestsView/GroupList/Grid/QuestsItem(Clone)#2/Slider/lblCount: \"1/1\"", badge[1]);
            // A received quest leaves the list after its reward.
            Assert.DoesNotContain("Merge dragons 10 times", badge[1].Substring(badge[1].IndexOf("+5000")));
        }
    }

    static string Today()
    {
        // The date in UTC, with unpadded numbers, in the form the save's reset-day keys use.
        DateTime day = DateTime.Now.ToUniversalTime();
        return string.Format("y:{0}_m:{1}_d:{2}", day.Year, day.Month, day.Day);
    }

    /// <summary>The saved pause or quit time moved back by seconds.</summary>
    static void Away(long seconds)
    {
        // 621,355,968,000,000,000 ticks is the Unix epoch, and dividing by 10,000,000 turns ticks
        // into seconds.
        long now = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L;
        // The quit time is saved as text.
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Application_Quit_Time, (now - seconds).ToString());
    }

    /// <summary>A saved game past the tutorial: highest dragon, the board in MainView's saved form
    /// ("1,level,running;" a cell), 10,000 gold and some diamonds.</summary>
    static void Seed(HostSession session, int maxLevel, string cells, int diamonds, Action more = null)
    {
        session.SavePastTutorial("10000", maxLevel, cells, () =>
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Diamonds, diamonds);
            // Marking today as the quests' reset day keeps the first start from counting as a new
            // day, so the seeded quest progress survives.
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Quests_Reset_Day, Today());
            more?.Invoke();
        });
    }
}
