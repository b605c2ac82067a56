// Jobs 5-15, the board (quick buy, eggs, merge, runway, sell, falling eggs, level up, function
// unlock, the tutorial, the saved board, idle hints), played through the host; and the rules they
// rest on, some from a saved game written beforehand.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static HostSession;

public class BoardTests
{
    const string Buy = "click MainView/GroupBottom/BtnQuickBuy";
    const string Enter = "MainView/GroupRunway/Enter";
    const string Bin = "MainView/GroupBottom/picDelete";
    /// <summary>
    /// Printed after each half-second wait while runners lap; the lap tests find the "+N" gold
    /// labels in these prints.
    /// </summary>
    const string Prompt = "show MainView/GroupRunway/End";

    /// <summary>The tutorial as the guide leads it, one group a step, each ending with a show.</summary>
    static readonly string[] Tutorial =
    {
        "wait 3\nshow",
        Buy + "\nwait 1\nshow",
        Buy + "\nwait 1\nshow",
        Drag(1, Cell(2)) + "\nwait 2\nclick UnLockNewMergeView/btnClose\nshow",
        Drag(2, Enter) + "\nwait 6\nshow",
        "click " + Cell(2) + "\nwait 1\nshow",
        "click " + Cell(4) + "\nwait 1.5\nshow",
        Drag(4, Cell(2)) + "\nwait 2\nclick UnLockNewMergeView/btnClose\nwait 0.5\nshow",
        // Step 8 is shown over the level-up view, which closes after it.
        Drag(2, Enter) + "\nwait 0.5\nclick LevelUpView/btnClose\nwait 2\nshow",
        "click MainView/GroupBottom/BtnDoubleSpeed\nwait 0.5\nshow",
        "click DoubleSpeedView/GroupButton/btnDiamond\nwait 0.5\nshow",
        "click DoubleSpeedView/GroupButton/btnClose\nwait 0.5\nshow",
        "click RewardView/btnReward\nwait 1\nshow",
    };

    /// <summary>
    /// Path of the dragon in cell n; the same n comes back as the "#n" of CellItem(Clone) in the
    /// printed board, which Board reads.
    /// </summary>
    static string Cell(int n)
    {
        return "MainView/GroupCell/CellItem#" + n + "/MergeItem";
    }

    /// <summary>
    /// Example: Drag(1, Enter) gives "drag MainView/GroupCell/CellItem#1/MergeItem
    /// MainView/GroupRunway/Enter".
    /// </summary>
    static string Drag(int cell, string onto)
    {
        return "drag " + Cell(cell) + " " + onto;
    }

    /// <summary>Runs groups of commands in one session; returns what each group printed.</summary>
    static string[] Play(HostSession session, params string[] groups)
    {
        // Each group is split into its lines and closed by "show @i", a path that doesn't exist,
        // so the host prints "no @i" there; for groups {"wait 3\nshow", "A"} the commands are wait
        // 3, show, show @0, A, show @1.
        string[] commands = groups.SelectMany((g, i) => g.Split('\n').Append("show @" + i)).ToArray();
        // Splitting on those marker lines drops them and leaves one piece more than there are
        // groups: piece i is group i's output and the last is whatever follows the last marker.
        return Regex.Split(session.Run(commands), @"^no @\d+\n", RegexOptions.Multiline);
    }

    /// <summary>The board's dragons (and eggs) by cell number: their level.</summary>
    static Dictionary<int, int> Board(string output)
    {
        // A cell printed more than once, by several shows in one group, keeps the level of its
        // last print; cells with no lblLevel line are absent, so Count is the number of filled
        // cells.
        return Regex.Matches(output, @"CellItem\(Clone\)#(\d+)/MergeItem\(Clone\)/lblLevel: ""(\d+)""")
            .GroupBy(m => int.Parse(m.Groups[1].Value)).ToDictionary(g => g.Key, g => int.Parse(g.Last().Groups[2].Value));
    }

    static LocalModels.Bean.MergeItem_Item Dragon(int level)
    {
        // The level is used as the id in the local item table.
        return Singleton<LocalModels.LocalModelManager>.GetSingleton().GetMergeItem_ItemModelInstance().GetElementById(level);
    }

    static double Number(string output, string label)
    {
        // Takes the label's last print and drops the thousands commas, so "12,500" reads as 12500;
        // a label that is never printed makes Last throw.
        return double.Parse(Regex.Matches(output, label + @": ""([\d,]+)").Last().Groups[1].Value.Replace(",", ""));
    }

    static double Gold(string output)
    {
        return Number(output, "lblGoldValue");
    }

    /// <summary>A saved game with the tutorial done: the board in MainView's cell format, the highest
    /// dragon, gold, and other saved numbers.</summary>
    static void Seed(HostSession session, string cells, int maxLevel, string gold, params (string key, int value)[] more)
    {
        // Cells are "0;" when empty or "1,level,flag;" with flag 1 for a dragon on the runway, as
        // the saved-cells test shows; the extra keys are written in the callback given to
        // SavePastTutorial, alongside the board and gold.
        session.SavePastTutorial(gold, maxLevel, cells, () =>
        {
            foreach (var (key, value) in more)
            {
                PlayerPrefsTool.SaveData(key, value);
            }
        });
    }

    [Fact]
    public void QuickBuySpendsThePriceUntilTheBoardIsFullOrGoldIsShort()
    {
        using (HostSession session = new HostSession())
        {
            // Groups: the bottom bar with the price, one buy, six more buys of which the last
            // finds no cell, then 25 rounds of selling cell 1 and buying again.
            string[] o = Play(session, "wait 3\nshow MainView/GroupBottom",
                Buy + "\nwait 1\nshow MainView",
                Repeat(Buy, 5) + "\n" + Buy + "\nshow",
                Repeat(Drag(1, Bin) + "\n" + Buy, 25) + "\nwait 1\nshow MainView");
            // Gold starts at 10000 and lblMoney in the bottom bar is the quick-buy price, so one
            // buy leaves 10000 minus that price.
            Assert.Equal(10000 - Number(o[0], "lblMoney"), Gold(o[1]));
            Assert.Equal(new[] { 1 }, Board(o[1]).Keys);
            // Seven buys in all against six open cells: the seventh is refused with the "No More
            // Position" text.
            Assert.Equal(6, Board(o[2]).Count);
            Assert.Contains("\"No More Position\"", o[2]);
            // Sold and bought again until the dimmed button no longer answers.
            Assert.Contains("nothing answered", o[3]);
            // The gold left is below the price.
            Assert.True(Gold(o[3]) < Number(o[3], "lblMoney"));
        }
    }

    [Fact]
    public void BoxOpensByItselfOnceStepFiveIsDone()
    {
        using (HostSession session = new HostSession())
        {
            string[] o = Play(session, Tutorial.Take(6).Append("wait 4\nshow").ToArray());
            // After the sixth group cell 4 still holds the closed box and no dragon; four seconds
            // later it has opened into a level-2 dragon and the guide has moved on to step 7.
            Assert.Contains("CellItem(Clone)#4/MergeItem(Clone)/picBox/picBox_Image: [UI_Icon_18]", o[5]);
            Assert.DoesNotContain("#4/MergeItem(Clone)/picIcon", o[5]);
            Assert.Contains("CellItem(Clone)#4/MergeItem(Clone)/picIcon: [dragon_02]", o[6]);
            Assert.DoesNotContain("picBox", o[6]);
            Assert.Contains("guide step 7", o[6]);
        }
    }

    [Fact]
    public void MergeMakesTheNextLevelMovesAndSwaps()
    {
        using (HostSession session = new HostSession())
        {
            // Six buys fill cells 1 to 6 with level-1 dragons; merging 1 onto 2 empties cell 1 and
            // makes a level-2 dragon in cell 2.
            string[] o = Play(session, "wait 3\n" + Repeat(Buy, 6),
                Drag(1, Cell(2)) + "\nwait 1\nshow UnLockNewMergeView\nwait 2\nshow",
                "click UnLockNewMergeView/btnClose\n" + Drag(3, "MainView/GroupCell/CellItem#1") + "\nwait 0.5\nshow MainView/GroupCell",
                Drag(2, Cell(1)) + "\nwait 1\nshow MainView/GroupCell");
            // The two merging dragons first, then the new one, its name and the next one greyed.
            Assert.Contains("GroupAni/picItemIcon1: [dragon_01]", o[1]);
            // Starts at the full show two seconds later, past the first show, which printed only
            // the unlock view.
            string unlock = o[1].Substring(o[1].IndexOf("MainView"));
            Assert.Contains("GroupNewItem/picItemIcon: [dragon_02]", unlock);
            Assert.Contains("lblItemName: \"Ember Whelp\"", unlock);
            Assert.Contains("Group_Next/picNextItemIcon: [dragon_gray_03]", unlock);
            Assert.Equal(new Dictionary<int, int> { { 2, 2 }, { 3, 1 }, { 4, 1 }, { 5, 1 }, { 6, 1 } }, Board(unlock));
            // Dragging cell 3 onto the empty cell itself, not onto a MergeItem, moves its dragon
            // to cell 1 and empties cell 3.
            Assert.Equal(new Dictionary<int, int> { { 1, 1 }, { 2, 2 }, { 4, 1 }, { 5, 1 }, { 6, 1 } }, Board(o[2]));
            // A level-2 dragon dropped on a level-1 one swaps them instead of merging.
            Assert.Equal(new Dictionary<int, int> { { 1, 2 }, { 2, 1 }, { 4, 1 }, { 5, 1 }, { 6, 1 } }, Board(o[3]));
        }
    }

    [Fact]
    public void RunwayRunsLapsForGoldUntilFullAndCallsBack()
    {
        using (HostSession session = new HostSession())
        {
            // After the tutorial its level-3 dragon runs from cell 2; seven bought dragons fill the board.
            string[] o = Play(session, string.Join("\n", Tutorial) + "\n" + Repeat(Buy, 7),
                Drag(1, Enter) + "\n" + Drag(3, Enter) + "\n" + Drag(4, Enter) + "\nwait 1\nshow MainView",
                Repeat("wait 0.5\n" + Prompt, 12) + "\nwait 1\nshow MainView/GroupPlayerInfo",
                "click " + Cell(2) + "\nwait 1\nshow MainView");
            // Three drags to Enter with the tutorial's runner already lapping: the runway holds
            // three, so one of them finds no slot.
            Assert.Contains("lblRunwayCount: \"3/3\"", o[1]);
            Assert.Equal(3, Regex.Matches(o[1], @"runwayParent/MergeRunItem\(Clone\)#\d/picIcon").Count);
            Assert.Contains("lblGoldSecond: \"14/sec\"", o[1]);
            // Runners keep their cells: the board still lists eight filled cells with three
            // dragons out on the runway.
            Assert.Equal(8, Board(o[1]).Count);
            Assert.Contains("/lblText: \"+110\"", o[2]);
            Assert.Contains("/lblText: \"+24\"", o[2]);
            // Over the seven seconds of this group, gold has grown by at least one +110 lap and
            // two +24 laps.
            Assert.True(Gold(o[2]) >= Gold(o[1]) + 110 + 2 * 24);
            Assert.Contains("lblRunwayCount: \"2/3\"", o[3]);
            // Calling back the level-3 runner by clicking its cell takes the rate from 14 to 4 per
            // second, so it alone gave 10.
            Assert.Contains("lblGoldSecond: \"4/sec\"", o[3]);
            Assert.DoesNotContain("dragon_03", o[3].Substring(o[3].IndexOf("GroupRunway")));
        }
    }

    [Fact]
    public void BinSellsADragonForItsValue()
    {
        using (HostSession session = new HostSession())
        {
            string[] o = Play(session, "wait 3\n" + Buy + "\n" + Buy + "\nwait 1\nshow MainView",
                Drag(1, Bin) + "\nwait 1\nshow MainView");
            // Selling the dragon in cell 1 adds the level-1 sellGold from the item table and
            // empties that cell.
            Assert.Equal(Gold(o[0]) + Dragon(1).sellGold, Gold(o[1]));
            Assert.Equal(new[] { 2 }, Board(o[1]).Keys);
        }
    }

    [Fact]
    public void EggsFallOnceTheTutorialIsDoneAndOneWaitsForRoom()
    {
        using (HostSession session = new HostSession())
        {
            // Forty seconds before the tutorial bring no egg onto the board.
            Assert.Empty(Board(session.Run("wait 40", "show")));
            string[] o = Play(session, string.Join("\n", Tutorial) + "\n" + Repeat(Buy, 7) + "\nwait 80\nshow MainView/GroupCell",
                Drag(1, Bin) + "\nwait 0.5\n" + Drag(3, Bin) + "\nshow MainView/GroupCell",
                "wait 5\nshow MainView/GroupCell");
            // With the tutorial done, seven bought dragons and 80 seconds, all eight cells are
            // filled.
            Assert.Equal(8, Board(o[0]).Count);
            // Of the eggs that fell on the full board one waited: it lands at once, the other cell stays free.
            Assert.Contains("CellItem(Clone)#1/MergeItem(Clone)/picBox/picBox_Image: [UI_Icon_17]", o[1]);
            Assert.DoesNotContain("CellItem(Clone)#3/", o[1]);
            // Five seconds on, the egg in cell 1 has hatched into a dragon icon.
            Assert.Contains("CellItem(Clone)#1/MergeItem(Clone)/picIcon", o[2]);
        }
    }

    [Fact]
    public void LevelUpGivesItsRewardsAndOpensCellsAndRunwaySlots()
    {
        using (HostSession session = new HostSession())
        {
            string[] o = Play(session, "wait 3\n" + Repeat(Buy, 6) + "\n" + Drag(1, Cell(2)) + "\nwait 1\nshow MainView/GroupPlayerInfo/sliderExp\n" + Drag(3, Cell(4)) + "\nwait 1\nshow MainView",
                "click UnLockNewMergeView/btnClose\nwait 1\nshow",
                "click LevelUpView/btnClose\nwait 2\nshow MainView");
            // The first merge's 3 exp of the 5 that level 1 needs.
            Assert.Contains("sliderExp/picSliderFg: fill 0.60", o[0]);
            // The second merge brings the player to level 2 before any view is closed.
            Assert.Contains("lblLevelValue: \"2\"", o[0]);
            Assert.Contains("LevelUpView/GroupLevel/lblLevel: \"2\"", o[1]);
            Assert.Contains("RewardItem1/lblValue: \"+2\"", o[1]);
            Assert.Contains("RewardItem2/lblValue: \"+1\"", o[1]);
            // The level-up adds 1000 gold between these two prints.
            Assert.Equal(Gold(o[0]) + 1000, Gold(o[1]));
            // Cell 8 keeps its lock while the level-up view is open and loses it once the view is
            // closed; cell 9 stays locked at level 2, and the runway shows three slots, none in
            // use.
            Assert.Contains("CellItem(Clone)#8/picLock", o[1]);
            Assert.DoesNotContain("CellItem(Clone)#8/picLock", o[2]);
            Assert.Contains("CellItem(Clone)#9/picLock", o[2]);
            Assert.Contains("lblRunwayCount: \"0/3\"", o[2]);
            // The second merge's 3 exp passed the 5 by 1, which level 2 (15 exp) keeps.
            Assert.Contains("sliderExp/picSliderFg: fill 0.07", o[2]);
        }
    }

    [Fact]
    public void ReachingTheSpinLevelUnlocksItsButton()
    {
        using (HostSession session = new HostSession())
        {
            // Six dragons of level 1 merge up to level 4 on a board that only ever has one kind of
            // dragon in the cells used (level 2 on the way opens cells 7 and 8).
            string[] o = Play(session, "wait 3\n" + Repeat(Buy, 6) + "\n" + Drag(1, Cell(2)) + "\nwait 1\n" + Drag(3, Cell(4))
                + "\nwait 1\nclick UnLockNewMergeView/btnClose\nwait 0.5\nclick LevelUpView/btnClose\nwait 2\n"
                + Drag(2, Cell(4)) + "\nwait 1\nclick UnLockNewMergeView/btnClose\n" + Drag(5, Cell(6)) + "\nwait 1\n" + Repeat(Buy, 6) + "\n"
                + Drag(1, Cell(2)) + "\nwait 1\n" + Drag(2, Cell(6)) + "\nwait 1\nclick MainView/btnSpin",
                Drag(6, Cell(4)) + "\nwait 2\nclick UnLockNewMergeView/btnClose\nwait 0.5\nclick LevelUpView/btnClose\nwait 0.5\nshow",
                "click FunctionUnLockView/GroupBackGround/picMask\nwait 2\nclick MainView/btnSpin\nwait 0.5\nshow TurntableView/lblCount");
            // In the first group, before the level-4 merge, the spin button gives no answer.
            Assert.Contains("nothing answered", o[0]);
            Assert.Contains("CellItem(Clone)#4/MergeItem(Clone)/picIcon: [dragon_04]", o[1]);
            Assert.Contains("FunctionUnLockView/GroupUnLockFunction/lblText: \"SPIN UNLOCK!\"", o[1]);
            Assert.Contains("FunctionUnLockView/GroupUnLockFunction/picIcon: [UI_Icon_Spin]", o[1]);
            // Once the unlock view is closed through its mask, the button answers and opens the
            // turntable view.
            Assert.DoesNotContain("nothing answered", o[2]);
            Assert.Contains("TurntableView/lblCount", o[2]);
        }
    }

    [Fact]
    public void TutorialLeadsThroughItsElevenStepsToADiamondReward()
    {
        using (HostSession session = new HostSession())
        {
            string[] o = Play(session, Tutorial);
            for (int step = 1; step <= 11; step++)
            {
                // Step n is checked in group n-1, so step 1 is checked in the output of the
                // opening 3-second wait.
                Assert.Contains("guide step " + step + ":", o[step - 1]);
            }
            // Group 11 closes the double-speed view, and the reward view shows the guide reward's
            // text from GameConfig.
            Assert.Contains("RewardView/RewardItem/lblItemNum: \"" + GameConfig.Player_Guide_Reward_Desc + "\"", o[11]);
            Assert.DoesNotContain("guide step", o[11] + o[12]);
            // After claiming, the printed diamond count equals
            // GameConfig.Player_Level_Reward_Diamon.
            Assert.Contains("lblDiamondsValue: \"" + GameConfig.Player_Level_Reward_Diamon + "\"", o[12]);
            // The double speed taken in the tutorial still counts down on its button.
            Assert.Contains("BtnDoubleSpeed: \"02:", o[12]);
        }
    }

    [Fact]
    public void BoardRunwayGoldLevelAndTutorialAreSavedAcrossAStart()
    {
        using (HostSession session = new HostSession())
        {
            // Index 13 is the fourteenth group, the one appended after the tutorial's thirteen;
            // its print comes just before quit, and the next Run starts the game again from the
            // saved data.
            string before = Play(session, Tutorial.Append("wait 1\nshow MainView\nquit").ToArray())[13];
            string after = session.Run("wait 2", "show");
            string[] kept = { "lblLevelValue", "lblDiamondsValue", "lblMoney", "GroupCell", "lblRunwayCount", "runwayParent" };
            // Only lines holding these labels are compared; gold is left out and is checked below
            // only not to have fallen, as the level-3 runner stays on the runway.
            Func<string, string[]> lines = s => s.Split('\n').Where(l => kept.Any(l.Contains)).ToArray();
            Assert.Equal(lines(before), lines(after));
            Assert.Contains("runwayParent/MergeRunItem(Clone)/picIcon: [dragon_03]", after);
            Assert.True(Gold(after) >= Gold(before));
            Assert.DoesNotContain("guide step", after);
        }
    }

    [Fact]
    public void IdleBringsTheFingerAndAtDragonSixShortOfGoldALuckyBonus()
    {
        using (HostSession session = new HostSession())
        {
            Seed(session, "1,1,0;", 1, "10000");
            // No finger after 2 idle seconds but one after 4; a click on the empty cell 6 takes it
            // away, and 4 more idle seconds bring it back.
            string[] o = Play(session, "wait 2\nshow MainView/GroupFinger", "wait 2\nshow MainView/GroupFinger",
                "click MainView/GroupCell/CellItem#6\nshow MainView/GroupFinger", "wait 4\nshow MainView/GroupFinger");
            Assert.DoesNotContain("picFinger", o[0]);
            Assert.Contains("picFinger", o[1]);
            Assert.DoesNotContain("picFinger", o[2]);
            Assert.Contains("picFinger", o[3]);
        }
        using (HostSession session = new HostSession())
        {
            // A level-6 dragon with only 100 gold: after 7 seconds a lucky-bonus view comes up
            // instead of the finger.
            Seed(session, "1,6,0;", 6, "100");
            string output = session.Run("wait 7", "show");
            Assert.Contains("lblTitle: \"LUCKY BONUS\"", output);
            Assert.DoesNotContain("picFinger", output);
        }
    }

    [Fact]
    public void MergeNeedsTwoFreeDragonsOfOneLevelBelowTheLast()
    {
        using (HostSession session = new HostSession())
        {
            // Cell 2 runs; a waiting egg (of level 1) lands in the one free cell, 6.
            Seed(session, "1,3,0;1,3,1;1,2,0;1,1,0;1,1,0;0;", 3, "100", (PlayerPrefsTool.PlayerInfo_DragonEggQueue, 1));
            // Seeded cells: 1 level 3, 2 level 3 on the runway, 3 level 2, 4 and 5 level 1, 6
            // empty, with one egg queued.
            string[] o = Play(session, "wait 1\nshow MainView",
                Drag(1, Cell(2)) + "\n" + Drag(3, Cell(1)) + "\n" + Drag(4, Cell(6)) + "\nwait 1\nshow MainView",
                "wait 5\n" + Drag(5, Cell(4)) + "\nwait 1\nshow MainView");
            Assert.Contains("#6/MergeItem(Clone)/picBox/picBox_Image: [UI_Icon_17]", o[0]);
            // Onto the runner, onto another level, onto the egg: each swaps, none merges.
            Assert.Equal(new Dictionary<int, int> { { 1, 2 }, { 2, 3 }, { 3, 3 }, { 4, 1 }, { 5, 1 }, { 6, 1 } }, Board(o[1]));
            Assert.Contains("#1/MergeItem(Clone)/picIcon: [dragon_03]", o[0]);
            // Traced: 1 onto 2 swaps the two level-3 dragons, 3 onto 1 leaves level 2 in cell 1
            // and level 3 in cell 3, and 4 onto 6 puts the egg in cell 4 and the level-1 dragon in
            // cell 6.
            Assert.Contains("#4/MergeItem(Clone)/picBox", o[1]);
            Assert.Contains("lblRunwayCount: \"1/2\"", o[1]);
            // Hatched, it merges.
            Assert.Equal(new Dictionary<int, int> { { 1, 2 }, { 2, 3 }, { 3, 3 }, { 4, 2 }, { 6, 1 } }, Board(o[2]));
        }
        using (HostSession session = new HostSession())
        {
            // The item table's size is taken as the last dragon's level; cells 1 and 2 get a pair
            // one level below it and cells 3 and 4 a pair at it.
            int last = Singleton<LocalModels.LocalModelManager>.GetSingleton().GetMergeItem_ItemModelInstance().GetAllElements().Count;
            string pair = "1," + (last - 1) + ",0;";
            Seed(session, pair + pair + "1," + last + ",0;1," + last + ",0;", last - 1, "100");
            string[] o = Play(session, "wait 1\n" + Drag(1, Cell(2)) + "\nwait 2\nshow UnLockNewMergeView\nwait 1\nshow ComingSoonView",
                "click UnLockNewMergeView/btnClose\nclick ComingSoonView/btnClose\n" + Drag(3, Cell(4)) + "\nwait 2\nshow");
            // Merging the pair makes the last dragon: its unlock view names it with no next dragon
            // after it, and ComingSoonView is shown.
            Assert.Contains("lblItemName: \"" + Dragon(last).name + "\"", o[0]);
            Assert.DoesNotContain("picNextItemIcon", o[0]);
            Assert.DoesNotContain("no ComingSoonView", o[0]);
            // Two last-level dragons don't merge: dragging cell 3 onto 4 swaps them, and no unlock
            // view appears.
            Assert.Equal(new Dictionary<int, int> { { 2, last }, { 3, last }, { 4, last } }, Board(o[1]));
            Assert.DoesNotContain("UnLockNewMergeView", o[1]);
        }
    }

    [Fact]
    public void LapPaysItsGoldTwiceAsOftenWithDoubleSpeedAndFiveFoldWithFiveEarnings()
    {
        // Fourteen half-second waits, about seven seconds of laps.
        string lap = Repeat("wait 0.5\n" + Prompt, 14);
        using (HostSession session = new HostSession())
        {
            Seed(session, "1,1,1;", 1, "1000", (PlayerPrefsTool.Player_Double_Speed_Time, 100), (PlayerPrefsTool.Player_Five_Earning_Time, 100));
            string[] o = Play(session, lap);
            // With five-fold earnings the level-1 lap's 24 becomes 120, and with double speed the
            // lap finishes inside those seven seconds.
            Assert.Contains("lblText: \"+120\"", o[0]);
            Assert.DoesNotContain("+24", o[0]);
        }
        using (HostSession session = new HostSession())
        {
            Seed(session, "1,1,1;", 1, "1000");
            string[] o = Play(session, lap, lap + "\nwait 1\nshow MainView/GroupPlayerInfo");
            // At normal speed no lap finishes in the first seven seconds; the second seven bring
            // the 24.
            Assert.DoesNotContain("lblText", o[0]);
            Assert.Contains("lblText: \"+24\"", o[1]);
            // Seeded with 1000 gold, one lap of 24 gives 1024.
            Assert.Equal(1024, Gold(o[1]));
        }
    }

    [Fact]
    public void SavedCellsAreReadBackWithTheirRunnersAndWrittenInTheSameForm()
    {
        using (HostSession session = new HostSession())
        {
            Seed(session, "0;1,4,1;1,2,0;", 4, "100");
            string output = session.Run("wait 1", "show MainView", "quit");
            // Cell 1 is empty, cell 2 holds the level-4 runner and cell 3 a level-2 dragon.
            Assert.Equal(new Dictionary<int, int> { { 2, 4 }, { 3, 2 } }, Board(output));
            Assert.Contains("lblRunwayCount: \"1/2\"", output);
            Assert.Contains("runwayParent/MergeRunItem(Clone)/picIcon: [dragon_04]", output);
            string saved = null;
            // Reads back, through session.Prepare, the cell string the quit saved.
            session.Prepare(() => saved = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Player_Cell_Info));
            // The saved form keeps the three seeded entries and pads with twelve empty "0;"
            // entries, fifteen cells in all.
            Assert.Equal("0;1,4,1;1,2,0;" + string.Concat(Enumerable.Repeat("0;", 12)), saved);
        }
    }
}
