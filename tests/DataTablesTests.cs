// The data tables in src/Resources: each loads and is keyed as its ModelImpl says, a missing
// table is an error, and the rows hold what the game's rules need to be reachable.
using System;
using System.Collections.Generic;
using System.Linq;
using LocalModels;
using LocalModels.Bean;
using Xunit;

public class DataTablesTests
{
    private static LocalModelManager Tables
    {
        get { return Singleton<LocalModelManager>.GetSingleton(); }
    }

    /// <summary>
    /// Checks that every row is found by its own key as the same object, and that the key one past
    /// the largest finds nothing. For example, ids 1 to 6 must make a lookup of 7 return null. An
    /// empty table fails at once.
    /// </summary>
    private static void AssertKeyed<T>(IList<T> rows, Func<int, T> byId, Func<T, int> key) where T : class
    {
        Assert.NotEmpty(rows);
        foreach (T row in rows)
        {
            Assert.Same(row, byId(key(row)));
        }
        Assert.Null(byId(rows.Max(key) + 1));
    }

    [Fact]
    public void EachTableLoadsKeyedAsItsModelSays()
    {
        var m = Tables;
        AssertKeyed(m.GetMergeItem_ItemModelInstance().GetAllElements(), m.GetMergeItem_ItemModelInstance().GetElementById, r => r.id);
        // Player_Item is keyed by its leveL field, not by an id.
        AssertKeyed(m.GetPlayer_ItemModelInstance().GetAllElements(), m.GetPlayer_ItemModelInstance().GetElementById, r => r.leveL);
        AssertKeyed(m.GetShop_ItemModelInstance().GetAllElements(), m.GetShop_ItemModelInstance().GetElementById, r => r.id);
        // These Shop tables are keyed by an upper-case ID field.
        AssertKeyed(m.GetShop_ConfigModelInstance().GetAllElements(), m.GetShop_ConfigModelInstance().GetElementById, r => r.ID);
        AssertKeyed(m.GetShop_PointModelInstance().GetAllElements(), m.GetShop_PointModelInstance().GetElementById, r => r.ID);
        AssertKeyed(m.GetItem_AwardModelInstance().GetAllElements(), m.GetItem_AwardModelInstance().GetElementById, r => r.ID);
        AssertKeyed(m.GetScene_OpenModelInstance().GetAllElements(), m.GetScene_OpenModelInstance().GetElementById, r => r.ID);
        AssertKeyed(m.GetQuests_ItemModelInstance().GetAllElements(), m.GetQuests_ItemModelInstance().GetElementById, r => r.id);
        AssertKeyed(m.GetDownGiftConfig_ItemModelInstance().GetAllElements(), m.GetDownGiftConfig_ItemModelInstance().GetElementById, r => r.id);
        AssertKeyed(m.GetGoldenDragonEggGiftConfig_ItemModelInstance().GetAllElements(), m.GetGoldenDragonEggGiftConfig_ItemModelInstance().GetElementById, r => r.id);
        AssertKeyed(m.GetTreasureGiftConfig_ItemModelInstance().GetAllElements(), m.GetTreasureGiftConfig_ItemModelInstance().GetElementById, r => r.id);
        AssertKeyed(m.GetTurntableConfig_ItemModelInstance().GetAllElements(), m.GetTurntableConfig_ItemModelInstance().GetElementById, r => r.id);
        AssertKeyed(m.GetBuyUpLevelConfig_ItemModelInstance().GetAllElements(), m.GetBuyUpLevelConfig_ItemModelInstance().GetElementById, r => r.id);
        AssertKeyed(m.GetBoostsShop_ItemModelInstance().GetAllElements(), m.GetBoostsShop_ItemModelInstance().GetElementById, r => r.id);
        // Player_Item's exp is text in the table and reads back as text.
        Assert.Equal("5", m.GetPlayer_ItemModelInstance().GetElementById(1).exp);
    }

    [Fact]
    public void MissingTableThrows()
    {
        // No job reads Item_Type, so it has no data file.
        Assert.Throws<InvalidOperationException>(() => Tables.GetItem_TypeModelInstance().GetAllElements());
    }

    [Fact]
    public void TablesHoldWhatTheRulesNeed()
    {
        IList<MergeItem_Item> dragons = Tables.GetMergeItem_ItemModelInstance().GetAllElements();
        // Dragons must be numbered 1 to N in table order, with each id equal to its level, since
        // the game looks rows up by level.
        Assert.True(dragons.Count > 20);
        Assert.Equal(Enumerable.Range(1, dragons.Count), dragons.Select(d => d.level));
        Assert.All(dragons, d => Assert.Equal(d.level, d.id));

        IList<Player_Item> levels = Tables.GetPlayer_ItemModelInstance().GetAllElements();
        // At least four player levels pay diamonds.
        Assert.True(levels.Count(l => l.rewardDiamond > 0) >= 4);
        // The tutorial's two merges (into levels 2 and 3) reach player level 2, the first alone does not.
        double levelOneExp = double.Parse(levels[0].exp);
        // dragons[1] and dragons[2] are the level 2 and level 3 rows. Their merge exp is compared
        // with level 1's exp. For example, 3 and 4 against 5 pass: 3 is below 5 and 7 reaches it.
        Assert.True(dragons[1].mergeExp < levelOneExp && dragons[1].mergeExp + dragons[2].mergeExp >= levelOneExp);

        Assert.Equal(new[] { 1, 2 }, Tables.GetScene_OpenModelInstance().GetAllElements().Select(s => s.scene));
        // Turntable ids 1 to 6 in order, which the turntable test's six-entry check relies on.
        Assert.Equal(Enumerable.Range(1, 6), Tables.GetTurntableConfig_ItemModelInstance().GetAllElements().Select(t => t.id));
        // Three boosts shop rows, ids 1 to 3.
        Assert.Equal(Enumerable.Range(1, 3), Tables.GetBoostsShop_ItemModelInstance().GetAllElements().Select(b => b.id));
    }
}
