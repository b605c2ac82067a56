// Jobs 16-20, the shop (list, buy, free dragon for a video, lucky upgrade, interstitial), played
// through the host on a game saved beforehand with the game's own PlayerPrefsTool; and the rules
// beneath: the free row, the upgrade chance by BuyUpLevelConfig, the interstitial's count and interval.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static HostSession;

/// <summary>
/// The tests drive the game's UI through HostSession scripts. The static helpers below build the
/// click and show commands and the expected printed lines that those scripts use.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// Each command pair ends with a short wait so that the view has opened or closed before the
    /// next command.
    /// </summary>
    const string Open = "click MainView/GroupBottom/BtnShop\nwait 0.5";
    const string Close = "click ShopView/btnClose\nwait 0.5";
    const string Grid = "ShopView/GroupList/Scroll View/Grid";
    const string Upgrade = "BuyLevelUpView/GroupButton/";

    /// <summary>
    /// The path is quoted because it contains "Scroll View" with a space, and "#n" picks the nth
    /// row. For example, Row(3, "/btnBuy") gives "ShopView/GroupList/Scroll
    /// View/Grid/ShopMergeItem#3/btnBuy" inside quotes.
    /// </summary>
    static string Row(int n, string part = "")
    {
        return "\"" + Grid + "/ShopMergeItem#" + n + part + "\"";
    }

    static string Buy(int n)
    {
        return "click " + Row(n, "/btnBuy") + "\nwait 0.5";
    }

    /// <summary>
    /// This builds the start of a line printed by "show", where rows appear as "(Clone)#n". For
    /// example, Shown(1, "btnBuy/lblPrice") + "\"100\"" matches row 1's price label showing 100.
    /// </summary>
    static string Shown(int n, string part)
    {
        return Grid + "/ShopMergeItem(Clone)#" + n + "/" + part + ": ";
    }

    /// <summary>
    /// The game's config tables, read through their singleton so that the tests compare against the
    /// same rows the game uses.
    /// </summary>
    static LocalModels.LocalModelManager Tables
    {
        get { return Singleton<LocalModels.LocalModelManager>.GetSingleton(); }
    }

    /// <summary>A game with the tutorial done, 10,000 gold, the highest dragon and the diamonds given,
    /// in that world; more runs after, with the save's folder in use.</summary>
    static HostSession Saved(int dragon, int diamonds = 0, int world = 1, Action more = null)
    {
        HostSession session = new HostSession();
        // The world is chosen in Prepare, before the save is written, so that the save goes to
        // that world.
        session.Prepare(() => PlayerPrefsTool.SceneID = world);
        // The empty string leaves the board with no cells. Any extra saves run after the diamonds
        // are set.
        session.SavePastTutorial("10000", dragon, "", () =>
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Diamonds, diamonds);
            more?.Invoke();
        });
        return session;
    }

    static GameObject Part(string path)
    {
        // The part is looked up under the "UI Root" object. First throws when that root is
        // missing, and an unknown path makes Transform.Find return null, so the .gameObject access
        // then throws.
        return EngineHost.RootObjects.First(o => o.name == "UI Root").transform.Find(path).gameObject;
    }

    [Fact]
    public void ShopListShowsEachRowByUnlockStateAndStopsAt20InWorld2()
    {
        // Highest dragon 8: gold up to 5, diamonds up to 6, 7 and 8 open at dragons 9 and 10, 9+ unknown.
        using (HostSession session = Saved(8, world: 2))
        {
            string output = session.Run("wait 3", Open, "show ShopView");
            // Row 1 costs 100 gold, and rows up to 5 carry the gold icon.
            Assert.Contains(Shown(1, "btnBuy/lblPrice") + "\"100\"", output);
            Assert.Contains(Shown(5, "btnBuy/picCurrencyIcon") + "[UI_Icon_01]", output);
            // Row 6 is sold for 10 diamonds, which is shown with the other icon.
            Assert.Contains(Shown(6, "btnBuy/lblPrice") + "\"10\"", output);
            Assert.Contains(Shown(6, "btnBuy/picCurrencyIcon") + "[UI_Icon_09]", output);
            Assert.Contains(Shown(7, "btnBuy/lblUnlockLevel") + "\"9\"", output);
            Assert.Contains(Shown(8, "btnBuy/lblUnlockLevel") + "\"10\"", output);
            // Undiscovered rows hide both the name and the unlock level, and in world 2 the list
            // ends at row 20.
            Assert.Contains(Shown(9, "lblName") + "\"???????\"", output);
            Assert.Contains(Shown(9, "btnBuy/lblUnlockLevel") + "\"?\"", output);
            Assert.Contains(Shown(20, "lblName") + "\"???????\"", output);
            Assert.DoesNotContain("(Clone)#21", output);
            Assert.DoesNotContain(Shown(7, "btnBuy/lblPrice"), output);
        }
    }

    [Fact]
    public void BuyingRaisesThePriceAndTipsWhenShortOfDiamondsOrRoom()
    {
        // Highest dragon 5 (no lucky upgrade yet): dragon 1 for gold, dragon 3 for 7 diamonds.
        using (HostSession session = Saved(5, diamonds: 8))
        {
            // Dragon 1 is bought once, then dragon 3 is bought for 7 of the 8 diamonds. A second
            // dragon 3 with 1 diamond left gives the diamond tip. Four more dragon 1s fill the
            // sixth cell, and one more gives the room tip.
            string output = session.Run("wait 3", Open, Buy(1), "show " + Row(1, "/btnBuy"),
                Buy(3), "show " + Row(3, "/btnBuy"), "show MainView/GroupPlayerInfo/lblDiamondsValue",
                Buy(3), "show TipsView", "show MainView/GroupBottom/BtnQuickBuy",
                Repeat(Buy(1), 4), "wait 2", Buy(1), "show TipsView", "show MainView/GroupCell");
            // One buy takes dragon 1 from 100 to 110, and dragon 3 from 7 diamonds to 9.
            Assert.Contains(Shown(1, "btnBuy/lblPrice") + "\"110\"", output);
            Assert.Contains(Shown(3, "btnBuy/lblPrice") + "\"9\"", output);
            Assert.Contains("lblDiamondsValue: \"1\"", output);
            Assert.Contains("TipsView/Label: \"" + GameConfig.Tip_LackOfDiamonds + "\"", output);
            // The quick-buy button shows the same raised price as row 1.
            Assert.Contains("BtnQuickBuy/lblMoney: \"110\"", output);
            // Only the text before the board's "show" is searched, so its last line must be the
            // room tip from the final buy.
            Assert.EndsWith("TipsView/Label: \"No More Position\"", output.Substring(0, output.IndexOf("MainView/GroupCell")).Trim());
            // The six cells of player level 1 hold the six dragons bought.
            string board = string.Join(",", Regex.Matches(output, @"lblLevel: ""(\d+)""").Select(m => m.Groups[1].Value).OrderBy(l => l));
            Assert.Equal("1,1,1,1,1,3", board);
        }
    }

    [Fact]
    public void FreeDragonForAVideoLandsAndTheOfferWaitsForItsCooldown()
    {
        // Row 8 of the config table belongs to the saved highest dragon 8, and its videoGetLevel
        // is the dragon that is offered for a video.
        int free = Tables.GetMergeItem_ItemModelInstance().GetElementById(8).videoGetLevel;
        List<string> seen = new List<string>();
        // This records whether the shop button's video badge is active, together with the unlock
        // type that the shop reports for the free dragon's row.
        Action look = () =>
        {
            ShopUnLockType type;
            ModuleManager.GetShopModule().GetCanBuyMaxLevel(out type, free);
            seen.Add(Part("MainView/GroupBottom/BtnShop/title/GameObject/picVideo").activeSelf + " " + type);
        };
        // Child index free - 1 is used because the row for level n is the grid's nth child,
        // counted from zero.
        Action row = () => seen.Add("x2 " + Part(Grid).transform.GetChild(free - 1).Find("btnVideo").gameObject.activeSelf);
        using (HostSession session = Saved(8))
        {
            // The offer appears only after the first few seconds. Taking it hides the offer. After
            // closing, it is still hidden 10 seconds before VideoRewardCD ends, and it shows again
            // 5 seconds after.
            string output = session.RunInProcess("wait 3", look, "wait 5", look, Open, row,
                "click " + Row(free, "/btnVideo"), "wait 1", "show VideoGetMergeItemView", "show MainView/GroupCell", look,
                "click VideoGetMergeItemView/btnClose", "wait " + (GameConfig.VideoRewardCD - 10), look, "wait 15", look);
            Assert.Equal(new[] { "False None", "True Ads", "x2 True", "False None", "False None", "True Ads" }, seen);
            Assert.Contains("[ad] rewarded video shown", output);
            string name = Tables.GetMergeItem_ItemModelInstance().GetElementById(free).name;
            Assert.Contains("VideoGetMergeItemView/GroupInfo/lblName: \"" + name + "\"", output);
            // The free dragon has landed on the board.
            Assert.Contains("MergeItem(Clone)/lblLevel: \"" + free + "\"", output);
        }
    }

    [Fact]
    public void LuckyUpgradeGivesAHigherDragonForDiamondsOrAVideoAndClosingKeepsTheBoughtOne()
    {
        // A chance of 100 forces the next buy to offer the upgrade. A hit resets the chance, which
        // is why it is set again before each offer.
        Action sure = () => Singleton<PlayerInfo>.GetSingleton().BuyLevelUpProbability = 100;
        string lucky = Buy(1) + "\nshow BuyLevelUpView";
        // The table's price for dragon 1 below the highest dragon 8, set to 2 for this game.
        LocalModels.Bean.BuyUpLevelConfig_Item price = Tables.GetBuyUpLevelConfig_ItemModelInstance().GetElementById(7);
        price.Diamond = 2;
        // The using statement's body is the try statement, so the finally block runs before the
        // session is disposed.
        using (HostSession session = Saved(8, diamonds: 3, more: sure))
        try
        {
            // The upgrade is offered three times: once paid with diamonds, once paid with a video,
            // and once closed.
            string output = session.RunInProcess("wait 3", Open,
                lucky, "click " + Upgrade + "btnDiamond", "wait 1", sure,
                lucky, "click " + Upgrade + "btnVideo", "wait 1", sure,
                lucky, "click " + Upgrade + "btnClose", "wait 1",
                "show MainView/GroupCell", "show MainView/GroupPlayerInfo/lblDiamondsValue");
            List<int> offered = Regex.Matches(output, @"picNewIcon: \[dragon_(\d+)\]").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            // Each of the three offers shows dragon 1 as the current dragon and a higher dragon as
            // the new one.
            Assert.Equal(3, offered.Count(level => level > 1));
            Assert.Equal(3, Regex.Matches(output, @"picNowIcon: \[dragon_01\]").Count);
            Assert.Contains(Upgrade + "btnDiamond/lblMoney: \"2\"", output);
            // Each time, the upgrade can be paid with diamonds again.
            Assert.Equal(3, Regex.Matches(output, Upgrade + "btnDiamond: button").Count);
            Assert.Contains("[ad] rewarded video shown", output);
            List<int> board = Regex.Matches(output, @"lblLevel: ""(\d+)""").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            // Closing the third offer keeps the dragon 1 that was bought, while the first two
            // offers left their upgraded dragons.
            Assert.Equal(new[] { 1, offered[0], offered[1] }.OrderBy(l => l), board.OrderBy(l => l));
            // Three diamonds less the price of 2 leaves 1.
            Assert.EndsWith("lblDiamondsValue: \"1\"", output.Trim());
        }
        finally
        {
            price.Diamond = 3;
        }
    }

    [Fact]
    public void InterstitialAfterClosingTheShopOftenEnough()
    {
        // Highest dragon 8 reaches both GameLevelPoints: every third close.
        using (HostSession session = Saved(8))
        {
            // The two "show" commands divide the output. Two cycles of opening and closing the
            // shop come before the first one, and a third cycle comes before the second.
            string output = session.Run("wait 3", Repeat(Open + "\n" + Close, 2), "show MainView/GroupPlayerInfo/lblDiamondsValue",
                Open, Close, "show MainView/GroupPlayerInfo/lblDiamondsValue");
            // parts[0] covers the first two closes, where no ad is expected, and parts[1] covers
            // the third close, where the ad is expected.
            string[] parts = output.Split("lblDiamondsValue");
            Assert.DoesNotContain("[ad] interstitial shown", parts[0]);
            Assert.Contains("[ad] interstitial shown", parts[1]);
        }
    }

    [Fact]
    public void UpgradeChanceRisesByLevelDifferenceFromDragon6AndResetsWhenItHits()
    {
        List<int> chances = new List<int>();
        Action read = () => chances.Add(Singleton<PlayerInfo>.GetSingleton().BuyLevelUpProbability);
        // This returns an action that saves a new highest dragon and a new chance when the script
        // reaches it, rather than when it is built.
        Func<int, int, Action> set = (dragon, chance) => () =>
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.UnLockItemMaxLevel, dragon);
            Singleton<PlayerInfo>.GetSingleton().BuyLevelUpProbability = chance;
        };
        using (HostSession session = Saved(8))
        {
            // The buys cover difference 7 (8 - 1), then difference 3 (8 - 5), then difference 4
            // with the highest dragon at 5 giving 0, and finally a forced hit that resets the
            // chance to 0 and opens the upgrade view.
            string output = session.RunInProcess("wait 3", Open, Buy(1), read, set(8, 0), Buy(5), read,
                set(5, 0), Buy(1), read, set(8, 100), Buy(1), read, "show BuyLevelUpView");
            var table = Tables.GetBuyUpLevelConfig_ItemModelInstance();
            Assert.Equal(new[] { table.GetElementById(7).AddProbability, table.GetElementById(3).AddProbability, 0, 0 }, chances);
            // The two table rows must differ, or the first two reads could not tell the level
            // differences apart.
            Assert.NotEqual(chances[0], chances[1]);
            Assert.Contains("BuyLevelUpView/GroupInfo/picNowIcon: [dragon_01]", output);
        }
    }

    [Fact]
    public void InterstitialNeedsMoreClosesAtLowerLevelsAndWaitsForItsInterval()
    {
        // Highest dragon 5 reaches one GameLevelPoint: every fourth close, InteralTimes apart.
        int interval = GameConfig.InteralTimes;
        List<int> ads = new List<int>();
        string closes = Open + "\n" + Close;
        using (HostSession session = Saved(5))
        {
            // The count is taken over everything printed so far, so each value is a running total.
            Action count = () => ads.Add(Regex.Matches(session.Printed.ToString(), "interstitial shown").Count);
            try
            {
                // Three closes give no ad and the fourth gives one. Four more give none while the
                // interval holds. Once the interval is set to 0, one more close gives the second
                // ad.
                session.RunInProcess("wait 3", Repeat(closes, 3), count, closes, count, Repeat(closes, 4), count,
                    (Action)(() => GameConfig.InteralTimes = 0), closes, count);
            }
            finally
            {
                // InteralTimes is a static setting, so it is restored even when the run fails.
                GameConfig.InteralTimes = interval;
            }
            Assert.Equal(new[] { 0, 1, 1, 2 }, ads);
        }
    }
}
