// The data modules' rules, on a fresh PlayerPrefs folder per test: shop prices rising with the
// saved buy count, the shop's unlock states, lookups past a table's end, the limited gift offer,
// the treasure chest by empty cells, and the daily quests.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ModuleRulesTests : IDisposable
{
    /// <summary>
    /// Each instance gets its own folder under the system temp path, and the GUID's "N" format (32
    /// hex digits, no dashes) keeps two runs from sharing one.
    /// </summary>
    private readonly string prefsDir = Path.Combine(Path.GetTempPath(), "game-prefs-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Read when the fields are initialised, before the constructor overwrites the variable, so
    /// that Dispose can put back whatever the process had. If the variable was unset, this is null.
    /// </summary>
    private readonly string savedPrefsDir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");

    public ModuleRulesTests()
    {
        // The variable is pointed at this test's folder before the engine is reset and before any
        // module is built.
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefsDir);
        EngineHost.Reset();
        // Five data modules are registered on the shared manager singleton. The tests then reach
        // them through the ModuleManager.Get…Module accessors rather than through these instances.
        ModuleManager modules = Singleton<ModuleManager>.GetSingleton();
        modules.RegisterDataModule(new MergeItemModule());
        modules.RegisterDataModule(new ShopItemModule());
        modules.RegisterDataModule(new TreasureGiftModule());
        modules.RegisterDataModule(new BuyLevelUpModule());
        modules.RegisterDataModule(new QuestsModule());
    }

    public void Dispose()
    {
        // Passing a null value here removes the variable again when it had been unset before the
        // test.
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", savedPrefsDir);
        // The folder only exists if something was saved during the test, so its existence is
        // checked before deleting.
        if (Directory.Exists(prefsDir))
        {
            // The delete is recursive so that every file the test's saves left behind goes with
            // the folder.
            Directory.Delete(prefsDir, true);
        }
    }

    [Fact]
    public void ShopPriceRisesWithSavedBuyCount()
    {
        // Row 3's prices are read before the buy, so that the reloaded row can be compared with
        // them.
        ShopItemData item = ModuleManager.GetShopModule().GetDataByID(3);
        double gold = item.Price(ShopUnLockType.Gold);
        double diamonds = item.Price(ShopUnLockType.Diamonds);
        List<object> changed = new List<object>();
        Action<object> listener = changed.Add;
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnShopItemPriceChange, listener);
        // The listener is attached only around this increment, so any event it records comes from
        // the BuyCount setter.
        item.BuyCount++;
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnShopItemPriceChange, listener);

        // Exactly one price-change event is expected, and its payload is the changed item itself.
        Assert.Equal(new object[] { item }, changed);
        // This module is a fresh one that was never registered. Its row can only show the new
        // count if the setter saved it.
        ShopItemData reloaded = new ShopItemModule().GetDataByID(3);
        Assert.Equal(1, reloaded.BuyCount);
        // Gold is multiplied by goldRise and rounded, while diamonds add diamondRise. For example,
        // a gold price of 100 with a goldRise of 1.1 becomes 110.
        Assert.Equal(Math.Round(gold * item.Data.goldRise), reloaded.Price(ShopUnLockType.Gold));
        Assert.Equal(diamonds + item.Data.diamondRise, reloaded.Price(ShopUnLockType.Diamonds));
        // The buy count is kept per row, so row 4 stays at zero.
        Assert.Equal(0, ModuleManager.GetShopModule().GetDataByID(4).BuyCount);
    }

    [Fact]
    public void ShopRowsUnlockByTheHighestDragon()
    {
        PlayerPrefsTool.SaveData(PlayerPrefsTool.UnLockItemMaxLevel, 8);
        ShopItemModule shop = ModuleManager.GetShopModule();
        ShopUnLockType type;
        // Dragon 8's row: gold up to 5, diamonds up to 6; 8 opens at 10; 9 is not discovered.
        Assert.Equal(5, shop.GetCanBuyMaxLevel(out type, 5));
        Assert.Equal(ShopUnLockType.Gold, type);
        Assert.Equal(6, shop.GetCanBuyMaxLevel(out type, 6));
        Assert.Equal(ShopUnLockType.Diamonds, type);
        // For a known but locked row, the call returns the dragon level that opens it and reports
        // the type None.
        Assert.Equal(10, shop.GetCanBuyMaxLevel(out type, 8));
        Assert.Equal(ShopUnLockType.None, type);
        Assert.Equal(11, shop.GetCanBuyMaxLevel(out type, 9));
        Assert.Equal(ShopUnLockType.Lock, type);
    }

    [Fact]
    public void LookupsPastTheTableGiveNull()
    {
        // The count is used as the last ID, which holds only if IDs run from 1 with no gaps. The
        // next assertion checks that.
        int last = ModuleManager.GetMergeItemModule().listData.Count;
        Assert.NotNull(ModuleManager.GetMergeItemModule().GetDataByID(last));
        Assert.Null(ModuleManager.GetMergeItemModule().GetDataByID(last + 1));
        Assert.Null(ModuleManager.GetMergeItemModule().GetDataByLevel(last + 1));
        // Level differences go up to Count - 1, which is the gap between dragon 1 and the last
        // dragon. A difference of Count has no row.
        Assert.NotNull(ModuleManager.GetBuyLevelUpModule().GetDataByLevelDifference(last - 1));
        Assert.Null(ModuleManager.GetBuyLevelUpModule().GetDataByLevelDifference(last));
    }

    [Fact]
    public void LimitedGiftRunsFromTheVersionsFirstDay()
    {
        ShopItemModule shop = ModuleManager.GetShopModule();
        List<LocalModels.Bean.Shop_Config> gifts, diamonds;
        // The shop's configs are split by type into the limited gifts and the diamond packs.
        shop.GetShopConfigs(out gifts, out diamonds);
        Assert.All(gifts, c => Assert.Equal(1, c.type));
        Assert.All(diamonds, c => Assert.Equal(2, c.type));
        Assert.NotEmpty(gifts);

        DateTime today = DateTime.UtcNow.Date;
        // The version's first day is saved as text in the "y:_m:_d:" form, using UTC dates.
        PlayerPrefsTool.SaveData(PlayerPrefsTool.NowGameVersionTime, string.Format("y:{0}_m:{1}_d:{2}", today.Year, today.Month, today.Day));
        Assert.True(shop.IsOpenLimitGift());
        // On the first day, more than ShopLimitGiftTime - 1 whole days remain. For example, a
        // limit of 3 days gives between 172,800 and 259,200 seconds.
        Assert.InRange(shop.GetLeftLimitGiftTime(), (GameConfig.ShopLimitGiftTime - 1) * 86400, GameConfig.ShopLimitGiftTime * 86400);
        // A first day that lies ShopLimitGiftTime days back puts today past the offer's end.
        DateTime old = today.AddDays(-GameConfig.ShopLimitGiftTime);
        PlayerPrefsTool.SaveData(PlayerPrefsTool.NowGameVersionTime, string.Format("y:{0}_m:{1}_d:{2}", old.Year, old.Month, old.Day));
        Assert.False(shop.IsOpenLimitGift());
        Assert.Equal(0, shop.GetLeftLimitGiftTime());
    }

    [Fact]
    public void TreasureRewardChancesFollowEmptyCells()
    {
        TreasureGiftModule treasure = ModuleManager.GetTreasureGiftModule();
        // With no empty cell, the chest row gives no chance of a dragon.
        Assert.Equal(0, treasure.GetTreasureGiftDataByCellCount(0).Data.dragonWeight);
        // Five empty cells map to row 4, and a full board of CellMaxCount cells maps to row 8.
        Assert.Equal(4, treasure.GetTreasureGiftDataByCellCount(5).Data.id);
        Assert.Equal(8, treasure.GetTreasureGiftDataByCellCount(GameConfig.CellMaxCount).Data.id);
    }

    [Fact]
    public void QuestsCountMergesAndVideosAndResetDaily()
    {
        // This is the registered module's live list, so the objects in it are the ones the
        // player's counters update.
        List<QuestsData> quests = ModuleManager.GetQuestsModule().listData;
        QuestsData merge = quests.Find(q => q.Type == QuestsType.Merge);
        QuestsData video = quests.Find(q => q.Type == QuestsType.Video);
        List<QuestsData> changed = new List<QuestsData>();
        // AddRange gathers every quest that each event reports, across both counter changes.
        Action<List<QuestsData>> listener = changed.AddRange;
        // The event is static, so the listener is removed in the finally block. That keeps it from
        // outliving this test even if a setter throws.
        QuestsModule.OnQuestsDataChangeEvent += listener;
        try
        {
            Singleton<PlayerInfo>.GetSingleton().MergeCount = merge.Data.count + 5;
            Singleton<PlayerInfo>.GetSingleton().VideoCount = 1;
        }
        finally
        {
            QuestsModule.OnQuestsDataChangeEvent -= listener;
        }

        Assert.Contains(merge, changed);
        Assert.Contains(video, changed);
        Assert.Equal(merge.Data.count, merge.NowCount);
        Assert.True(merge.IsComplete);
        Assert.Equal(1, video.NowCount);
        merge.IsReceive = true;
        // A module built afresh reads the saved state, which shows that setting IsReceive saved
        // it.
        Assert.True(new QuestsModule().listData.Find(q => q.Data.id == merge.Data.id).IsReceive);

        // Clear resets every quest, so none is still marked received or keeps any progress.
        ModuleManager.GetQuestsModule().Clear();
        Assert.All(quests, q => Assert.False(q.IsReceive || q.NowCount > 0));
    }
}
