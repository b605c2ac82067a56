// Jobs 27-32 (second world, settings, career, diamond shop, quit dialog, pause and resume), run
// through the host, and the rules beneath them: world unlock, the credit for the time a world was
// left, the per-world save keys and the limited offer's time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests drive two worlds through HostSession scripts, mixing commands with in-process checks.
/// The helpers at the end stamp a world's quit time and check the gold credited for it.
/// </summary>
public class WorldsTests
{
    /// <summary>
    /// These are the buttons that switch to world 1 and to world 2.
    /// </summary>
    const string Scene1 = "click MainView/Anchor_BottomRight/BtnScene1", Scene2 = "click MainView/Anchor_BottomRight/BtnScene2";

    static PlayerInfo Player
    {
        get { return Singleton<PlayerInfo>.GetSingleton(); }
    }

    [Fact]
    public void SecondWorldOpensAtTheUnlockLevelAndCreditsTheWorldLeft()
    {
        using (HostSession session = new HostSession())
        {
            // The board holds two level-7 dragons and one running level-6 dragon, and the player's
            // highest dragon is 7.
            Veteran(session, "1,7,0;1,7,0;1,6,1;");
            double gold = 0, rate = 0;
            long left = 0;
            // The first world 2 tap fails because the world is still locked. Merging the two 7s in
            // cells 1 and 2 makes an 8, which opens world 2 once the unlock views are closed. The
            // second tap then loads world 2, where the quick buy spends gold.
            string output = session.RunInProcess("wait 3", Scene2,
                "drag MainView/GroupCell/CellItem#1/MergeItem MainView/GroupCell/CellItem#2", "wait 3",
                "click UnLockNewMergeView/btnClose", "wait 1", "click FunctionUnLockView/GroupBackGround/picMask", "wait 3",
                Scene2, "show Loading", "wait 3", "show MainView/GroupPlayerInfo", "click MainView/GroupBottom/BtnQuickBuy", "wait 1",
                // World 1 was left 70 s ago.
                (Action)(() =>
                {
                    left = LeftAgo(1, 70);
                    gold = Player.Get_Gold(1);
                    rate = Player.Get_ScendGold(1);
                }),
                Scene1,
                (Action)(() =>
                {
                    Assert.True(rate > 0);
                    AssertCredited(1, left, gold, rate);
                    // World 1 was stamped 70 s back, and at one egg every 35 s that gives 2 eggs.
                    Assert.Equal(2, Player.DragonEggQueue);
                    // World 2 started with 10,000 gold and one quick buy of 100 left 9,900.
                    Assert.Equal(9900, Player.Get_Gold(2));
                }),
                "show Loading", "wait 3", "show MainView");
            // The output is split at each loading slider: parts[0] holds the locked tap, parts[1]
            // the new world 2, and parts[2] the return to world 1.
            string[] parts = output.Split("Loading/Slider");
            Assert.Contains("nothing answered", parts[0]);
            Assert.Contains("lblLevelValue: \"1\"", parts[1]);
            Assert.Contains("lblGoldValue: \"10,000\"", parts[1]);
            Assert.Contains("lblLevelValue: \"3\"", parts[2]);
            // World 1 kept its level 3 and the level-8 dragon merged into cell 2.
            Assert.Contains("CellItem(Clone)#2/MergeItem(Clone)/lblLevel: \"8\"", parts[2]);
            Assert.Contains("picBox", parts[2]);
        }
    }

    [Fact]
    public void SettingsSaveAndApplySoundAndMusicAndStartClearsAllData()
    {
        using (HostSession session = new HostSession())
        {
            const string open = "click MainView/GroupPlayerInfo/picLevelBg/btnSetting";
            // The taps cover sound off, sound on, music on and the third option's on button.
            string first = session.RunInProcess("wait 3", open, "wait 1", "click SettingView/GroupInfo/item1/btn_off",
                "click SettingView/GroupInfo/item1/btn_on", "click SettingView/GroupInfo/item2/btn_on",
                "click SettingView/GroupInfo/item3/btn_on",
                (Action)(() =>
                {
                    // Sound is saved as off, and every audio source on the sound manager is muted.
                    Assert.False(PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Option_Sound, true));
                    Assert.All(PlaySoundManager.Instance.GetComponents<AudioSource>(), s => Assert.True(s.mute));
                    Assert.True(Singleton<ViewManager>.GetSingleton().GetView<SettingView>("SettingView").transform.Find("GroupInfo/item3/btn_on/OK").gameObject.activeSelf);
                }));
            // Sound starts on, so the button that turns it on is hidden: only that tap found nothing.
            Assert.Equal(1, first.Split("nothing answered").Length - 1);
            // In the second run, the mute holds after restart. The quick buy spends 100 gold, and
            // the first Start is refused with No, which keeps 9,900. The second Start is confirmed
            // with Yes, which clears the data and returns to 10,000 gold and the first guide step.
            string second = session.RunInProcess("wait 3",
                (Action)(() => Assert.All(PlaySoundManager.Instance.GetComponents<AudioSource>(), s => Assert.True(s.mute))),
                "click MainView/GroupBottom/BtnQuickBuy", "wait 1", open, "wait 1", "click SettingView/GroupInfo/item1/btn_on",
                "click SettingView/GroupButton/btnStart", "wait 1", "click QuestDataView/GroupButton/btnNO", "show MainView/GroupPlayerInfo",
                "click SettingView/GroupButton/btnStart", "wait 1", "click QuestDataView/GroupButton/btnYES", "wait 3", "show",
                (Action)(() => Assert.All(PlaySoundManager.Instance.GetComponents<AudioSource>(), s => Assert.False(s.mute))),
                open, "wait 1", "show SettingView/GroupInfo");
            // Cleared data turns sound and music on again; the ads consent stays with the device.
            Assert.EndsWith("item1/btn_on: button\nSettingView/GroupInfo/item2/btn_on: button\nSettingView/GroupInfo/item3/btn_on: button\n"
                + "SettingView/GroupInfo/item3/btn_on/OK: [UI_Icon_OK]\n", second);
            string[] parts = second.Split("nothing answered");
            // Exactly one tap in the second run finds nothing, and parts[1] holds everything after
            // it.
            Assert.Equal(2, parts.Length);
            Assert.Contains("lblGoldValue: \"9,900\"", parts[1]);
            // The last gold label shown comes after the clear.
            Assert.StartsWith("lblGoldValue: \"10,000\"", parts[1].Substring(parts[1].LastIndexOf("lblGoldValue")));
            Assert.Contains("guide step 1", parts[1]);
            // Prepare runs after the session, against its saved data, where the sound key no
            // longer exists.
            session.Prepare(() => Assert.False(PlayerPrefsTool.HasKey(PlayerPrefsTool.Option_Sound)));
        }
    }

    [Fact]
    public void CareerShowsOptionsAndStatsAndItsAddButtonOpensTheDiamondShop()
    {
        using (HostSession session = new HostSession())
        {
            Veteran(session, "1,6,1;");
            // World 1's total earnings are saved before the run, so the stats page shows them.
            session.Prepare(() => Player.Set_TotalEarnings(1, 123456));
            // The version string comes from the environment and appears on the options page as
            // "VERSION:2.3.4".
            session.Env["GAME_VERSION"] = "2.3.4";
            string output = session.Run("wait 3", "click MainView/GroupPlayerInfo/picLevelBg", "wait 1", "show CareerView",
                "click CareerView/GroupView/OptionsView/GroupInfo/GroupSound/toogle",
                "click CareerView/GroupView/OptionsView/GroupInfo/GroupPush/toogle", "show CareerView/GroupView",
                "click CareerView/GroupButton/btnInfo", "show CareerView/GroupView", "click CareerView/GroupUp/btnAddDiamond", "wait 1", "show ShopGiftView/GroupList");
            Assert.Contains("CareerView/GroupInfo/picLevelBg/lblLevel: \"3\"", output);
            Assert.Contains("CareerView/GroupUp/lblGoldValue: \"50,000\"", output);
            Assert.Contains("OptionsView/GroupInfo/lblVersion: \"VERSION:2.3.4\"", output);
            // pages[1] comes from the first "show" of the career view, and pages[2] from the
            // "show" after both toggles were tapped.
            string[] pages = output.Split("OptionsView/GroupInfo/GroupSound/toogle/lblText: ");
            Assert.StartsWith("\"OFF\"", pages[1]);
            Assert.StartsWith("\"ON\"", pages[2]);
            Assert.Contains("GroupPush/toogle/lblText: \"ON\"", pages[2]);
            // The single running level-6 dragon earns 103 gold a second.
            Assert.Contains("StatsView/GroupEarning/PerSec/lblGoldValue: \"" + ViewTools.GoldToString(103) + "\"", output);
            Assert.Contains("StatsView/GroupEarning/Total/lblGoldValue: \"" + ViewTools.GoldToString(123456) + "\"", output);
            Assert.Contains("DiamonView/Grid/Item(Clone)#1/numGetLabel: \"60\"", output);
            // Both options end up saved as false after the toggles.
            session.Prepare(() =>
            {
                Assert.False(PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Option_Sound, true));
                Assert.False(PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.Option_Push, true));
            });
        }
    }

    [Fact]
    public void DiamondShopSellsThroughTheStoreAndAFailedPurchaseGivesNothing()
    {
        // The path names no "#n", so the taps go to the first diamond item the lookup finds.
        const string item = "GroupList/Scroll View/DiamonView/Grid/Item(Clone)/btn";
        Func<ViewBase> shop = () => Singleton<ViewManager>.GetSingleton().GetView<ShopGiftView>("ShopGiftView");
        Func<bool> loading = () => Singleton<ViewManager>.GetSingleton().GetView<LoadingStoreView>("LoadingStoreView").gameObject.activeSelf;
        try
        {
            using (HostSession session = new HostSession())
            {
                string output = session.RunInProcess("wait 3", "click MainView/GroupPlayerInfo/piclDiamondBg/btnAddDiamon", "wait 1", "show ShopGiftView",
                    (Action)(() =>
                    {
                        // With Paid false, the tap starts a purchase and shows the store's loading
                        // view until the store answers.
                        Assert.True(UICamera.Click(shop().transform.Find(item).gameObject));
                        Assert.True(loading());
                    }),
                    "wait 1", "show TipsView",
                    (Action)(() =>
                    {
                        // The failed purchase closes the loading view and gives no diamonds.
                        Assert.False(loading());
                        Assert.Equal(0, Player.Diamonds);
                        Billing.Store.Paid = true;
                        // A second tap before the store answers fails at once.
                        Assert.True(UICamera.Click(shop().transform.Find(item).gameObject));
                        Assert.True(UICamera.Click(shop().transform.Find(item).gameObject));
                    }),
                    "wait 1", "show ShopGiftView/GroupUp", (Action)(() => Assert.Equal(60, Player.Diamonds)));
                string list = "ShopGiftView/GroupList/Scroll View/";
                Assert.Contains(list + "DiamonView/Grid/Item(Clone)#1/btn/numPriceLabel: \"$0.99\"", output);
                Assert.Contains(list + "DiamonView/Grid/Item(Clone)#6/numGetLabel: \"4200\"", output);
                Assert.Contains(list + "GiftView/Grid/Item(Clone)#1/nameLabel: \"Royal Treasure\"", output);
                // The third gift's timer starts with "19.", and only that prefix is checked.
                Assert.Contains(list + "GiftView/Grid/Item(Clone)#3/timerLabel: \"19.", output);
                Assert.Contains("TipsView/Label: \"Purchase Fail\"", output);
                Assert.Contains("GroupUp/lblDiamondsValue: \"60\"", output);
            }
        }
        finally
        {
            // Paid is a static store setting, so it is reset for later tests even when one fails.
            Billing.Store.Paid = false;
        }
    }

    [Fact]
    public void BackKeyAsksAndYesQuitsSavingTheTime()
    {
        using (HostSession session = new HostSession())
        {
            // The second No finds the dialog already closed, which is the single tap that finds
            // nothing. The next back key and Yes then quit before the final "show".
            string output = session.Run("wait 3", "back", "click QuitView/GroupButton/btnNo", "click QuitView/GroupButton/btnNo",
                "back", "click QuitView/GroupButton/btnYes", "show");
            Assert.Equal(1, output.Split("nothing answered").Length - 1);
            Assert.DoesNotContain("MainView", output);
            // The quit time is saved as Unix seconds and must fall within the last minute.
            session.Prepare(() => Assert.InRange(long.Parse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Application_Quit_Time)),
                DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
        }
    }

    [Fact]
    public void PauseCreditsOtherWorldsAndResumeShortensDoubleSpeed()
    {
        using (HostSession session = new HostSession())
        {
            Veteran(session, "1,6,1;");
            // World 2 is unlocked in the save, so that the Scene2 tap loads it.
            session.Prepare(() => PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_UnLockScene(2), 1));
            double gold = 0, rate = 0;
            long left = 0;
            session.RunInProcess("wait 3", Scene2, "wait 3",
                (Action)(() =>
                {
                    Player.DoubleSpeedTime = 100;
                    // World 1 is stamped 70 s back while the player is in world 2, and its gold
                    // and rate are recorded for the pause to credit.
                    left = LeftAgo(1, 70);
                    gold = Player.Get_Gold(1);
                    rate = Player.Get_ScendGold(1);
                    // Pause just after a second begins and come back 1.5 s later: 1 s away.
                    Thread.Sleep(1000 - DateTime.UtcNow.Millisecond);
                }),
                "pause",
                (Action)(() =>
                {
                    // The pause stamps world 2 with the current time, allowing one second of clock
                    // tick between the two reads.
                    long now = GameManager.Instance.GetTimeForScend();
                    Assert.InRange(Stamp(2), now - 1, now);
                    Assert.True(rate > 0);
                    // The pause credited world 1 for the time since its stamp.
                    AssertCredited(1, left, gold, rate);
                    Thread.Sleep(1500);
                }),
                "resume",
                // A second or two away, and maybe one tick of the game's timer.
                (Action)(() => Assert.InRange(Player.DoubleSpeedTime, 97, 99)));
        }
    }

    [Fact]
    public void WorldUnlocksByTheHighestLevelOfAnyWorldAndALeftWorldEarnsPerSecondAndAnEggPer35s()
    {
        using (HostSession session = new HostSession())
        {
            // The game runs once first, and the checks then work in Prepare on the data that run
            // left.
            session.RunInProcess("wait 3");
            session.Prepare(() =>
            {
                int refreshed = 0;
                Action<object> count = v => refreshed++;
                EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRefreshSceneBtn, count);
                // Both worlds sit one level below UnlockSceneDragonLevel, so world 2 stays locked.
                PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_UnLockItemMaxLevel(1), GameConfig.UnlockSceneDragonLevel - 1);
                PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_UnLockItemMaxLevel(2), GameConfig.UnlockSceneDragonLevel - 1);
                GameManager.Instance.CheckSceneOpen();
                Assert.False(GameManager.Instance.IsUnlockScene(2));
                // The check counts the highest level of any world, so world 2's own level reaching
                // the threshold opens it.
                PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_UnLockItemMaxLevel(2), GameConfig.UnlockSceneDragonLevel);
                GameManager.Instance.CheckSceneOpen();
                // The check is called twice, yet the refresh event fires once, so an open world is
                // not announced again.
                GameManager.Instance.CheckSceneOpen();
                EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRefreshSceneBtn, count);
                Assert.True(GameManager.Instance.IsUnlockScene(2));
                Assert.Equal(1, refreshed);

                // World 2, earning 5 gold a second, was left 100 s ago: 500 gold and 2 eggs.
                Player.Set_Gold(2, 1000);
                // The per-second rate is saved as text for world 2 only.
                PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_PlayerInfo_ScendGold(2), "5");
                long left = LeftAgo(2, 100);
                double world1 = Player.Get_Gold(1);
                // Crediting world 2 adds its earnings to both its gold and its total earnings.
                GameManager.Instance.CheckSceneQuitTime(2);
                AssertCredited(2, left, 1000, 5);
                Assert.Equal(Player.Get_Gold(2) - 1000, Player.Get_TotalEarnings(2));
                Assert.Equal(2, PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Get_PlayerInfo_DragonEggQueue(2)));
                // World 1's gold is untouched by world 2's credit.
                Assert.Equal(world1, Player.Get_Gold(1));
            });
        }
    }

    [Fact]
    public void EachWorldKeepsItsOwnSaveKeys()
    {
        using (HostSession session = new HostSession())
        {
            session.Prepare(() =>
            {
                // Each entry pairs the key that depends on the current world with the explicit
                // per-world key for world s.
                var pairs = new List<Func<int, string[]>>
                {
                    s => new[] { PlayerPrefsTool.UnLockItemMaxLevel, PlayerPrefsTool.Get_UnLockItemMaxLevel(s) },
                    s => new[] { PlayerPrefsTool.PlayerInfo_Gold, PlayerPrefsTool.Get_PlayerInfo_Gold(s) },
                    s => new[] { PlayerPrefsTool.PlayerInfo_ScendGold, PlayerPrefsTool.Get_PlayerInfo_ScendGold(s) },
                    s => new[] { PlayerPrefsTool.PlayerInfo_DragonEggQueue, PlayerPrefsTool.Get_PlayerInfo_DragonEggQueue(s) },
                    s => new[] { PlayerPrefsTool.PlayerInfo_TotalEarnings, PlayerPrefsTool.Get_PlayerInfo_TotalEarnings(s) },
                    s => new[] { PlayerPrefsTool.Application_Quit_Time, PlayerPrefsTool.Get_Application_Quit_Time(s) },
                };
                var keys = new List<string>();
                foreach (int scene in PlayerPrefsTool.Scenes)
                {
                    // SceneID selects the world that the unprefixed keys refer to.
                    PlayerPrefsTool.SceneID = scene;
                    foreach (var pair in pairs)
                    {
                        string[] key = pair(scene);
                        Assert.Equal(key[1], key[0]);
                        keys.Add(key[0]);
                    }
                }
                // No key is shared between two worlds or between two kinds of saved value.
                Assert.Equal(keys.Count, keys.Distinct().Count());
            });
        }
    }

    [Fact]
    public void LimitedOfferRunsItsDaysFromTheVersionsFirstDay()
    {
        using (HostSession session = new HostSession())
        {
            session.Prepare(() =>
            {
                ShopItemModule shop = new ShopItemModule();
                // This builds the saved date text for a day that many days before today, in UTC.
                Func<int, string> day = ago =>
                {
                    DateTime d = DateTime.UtcNow.AddDays(-ago);
                    return string.Format("y:{0}_m:{1}_d:{2}", d.Year, d.Month, d.Day);
                };
                // These are the seconds left in today in UTC. For example, at 18:00 the value is
                // 21,600.
                int untilMidnight = (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds;
                PlayerPrefsTool.SaveData(PlayerPrefsTool.NowGameVersionTime, day(0));
                // From a first day of today, ShopLimitGiftTime - 1 whole days remain plus the rest
                // of today. For example, a limit of 3 at 18:00 gives 194,400 seconds. The 2-second
                // slack covers the clock moving on between the two reads.
                Assert.InRange(shop.GetLeftLimitGiftTime(), (GameConfig.ShopLimitGiftTime - 1) * 86400 + untilMidnight - 2, (GameConfig.ShopLimitGiftTime - 1) * 86400 + untilMidnight);
                // The offer's last day is still open.
                PlayerPrefsTool.SaveData(PlayerPrefsTool.NowGameVersionTime, day(GameConfig.ShopLimitGiftTime - 1));
                Assert.True(shop.IsOpenLimitGift());
                // Once ShopLimitGiftTime days have passed, the offer is closed and no time is
                // left.
                PlayerPrefsTool.SaveData(PlayerPrefsTool.NowGameVersionTime, day(GameConfig.ShopLimitGiftTime));
                Assert.Equal(0, shop.GetLeftLimitGiftTime());
                Assert.False(shop.IsOpenLimitGift());
            });
        }
    }

    /// <summary>Stamps the world as left that many seconds ago; returns the stamp.</summary>
    static long LeftAgo(int scene, int seconds)
    {
        // The stamp uses the game's own clock in seconds, so it can be compared with what the game
        // saves.
        long left = GameManager.Instance.GetTimeForScend() - seconds;
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_Application_Quit_Time(scene), left.ToString());
        return left;
    }

    static long Stamp(int scene)
    {
        // The quit time is saved as text, and parsing throws if the key holds no number.
        return long.Parse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Get_Application_Quit_Time(scene)));
    }

    /// <summary>
    /// The world was credited its rate for each second from the left stamp to its new stamp (the
    /// credit reads the clock once more, so a second may tick between), and restamped.
    /// </summary>
    static void AssertCredited(int scene, long left, double gold, double rate)
    {
        // The credit restamps the world, so the new stamp is at most one second behind the clock.
        long back = Stamp(scene);
        Assert.InRange(back, GameManager.Instance.GetTimeForScend() - 1, GameManager.Instance.GetTimeForScend());
        // The gained gold lies between rate × elapsed and rate × (elapsed + 1). For example, a
        // rate of 5 over 100 s gives between 500 and 505.
        Assert.InRange(Player.Get_Gold(scene) - gold, rate * (back - left), rate * (back - left + 1));
    }

    /// <summary>
    /// A player of world 1 past the tutorial: level 3, 50,000 gold, highest dragon 7, the board's
    /// cells as given (MainView's saved form, "1,level,running;" a cell).
    /// </summary>
    static void Veteran(HostSession session, string cells)
    {
        // The player level is saved after the tutorial save, so the save does not overwrite it.
        session.SavePastTutorial("50000", 7, cells, () => PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Level, 3));
    }
}
