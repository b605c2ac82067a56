/*
 * The shops. The dragon shop (Shop_Item, one row per dragon level) sells each dragon for gold or
 * diamonds depending on the player's highest dragon, at a price that rises with every purchase;
 * the purchase counts are saved per dragon and world. The diamond shop (Shop_Config) lists diamond
 * bundles and, while the limited offer runs, gift packs; both are sold for cash through the store
 * (Purchase) and give their reward group (Item_Award) when paid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LocalModels.Bean;
using Purchase;

/// <summary>
/// How a dragon row of the shop can be had: None = not yet (shows the dragon level that unlocks
/// it), Lock = the dragon is not discovered yet, Ads = free for a video.
/// </summary>
public enum ShopUnLockType
{
    None,
    Gold,
    Diamonds,
    Ads,
    Lock,
}

/// <summary>
/// An amount of one award (an Item_Award id).
/// </summary>
public class RewardItem
{
    public int id;
    public int num;
}

public class ShopItemModule : DataModule
{
    public List<ShopItemData> listData = new List<ShopItemData>();

    public override string GetName()
    {
        return DataNames.Shop;
    }

    protected override void Load()
    {
        foreach (Shop_Item item in Tables.GetShop_ItemModelInstance().GetAllElements())
        {
            listData.Add(new ShopItemData(item));
        }
    }

    public ShopItemData GetDataByID(int id)
    {
        return listData.Find(data => data.Data.id == id);
    }

    /// <summary>
    /// How the dragon of this level can be bought now, from the row of the player's highest dragon:
    /// gold up to its unlockLevelByGold, diamonds up to its unlockLevelByDiamond, free for a video
    /// at its videoGetLevel while the shop offers one; otherwise None, or Lock above the highest
    /// dragon. Returns the level itself when it can be bought, else the highest dragon the player
    /// must reach for it (the last level when no row ever sells it).
    /// </summary>
    public int GetCanBuyMaxLevel(out ShopUnLockType unLockType, int level)
    {
        MergeItemModule mergeModule = ModuleManager.GetMergeItemModule();
        int maxLevel = Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
        MergeItem_Item stage = mergeModule.GetDataByLevel(maxLevel).Data;
        if (level <= stage.unlockLevelByGold)
        {
            unLockType = ShopUnLockType.Gold;
            return level;
        }
        if (level <= stage.unlockLevelByDiamond)
        {
            unLockType = ShopUnLockType.Diamonds;
            return level;
        }
        if (level == stage.videoGetLevel && GameManager.Instance != null && GameManager.Instance.isVideoReward)
        {
            unLockType = ShopUnLockType.Ads;
            return level;
        }
        unLockType = level > maxLevel ? ShopUnLockType.Lock : ShopUnLockType.None;
        foreach (MergeItemData data in mergeModule.listData)
        {
            if (data.Data.unlockLevelByDiamond >= level)
            {
                return data.Data.level;
            }
        }
        return mergeModule.listData[mergeModule.listData.Count - 1].Data.level;
    }

    /// <summary>
    /// New lists of the diamond shop's offers: gift packs (type 1) and diamond bundles (type 2).
    /// </summary>
    public void GetShopConfigs(out List<Shop_Config> gifts, out List<Shop_Config> diamonds)
    {
        gifts = new List<Shop_Config>();
        diamonds = new List<Shop_Config>();
        foreach (Shop_Config config in Tables.GetShop_ConfigModelInstance().GetAllElements())
        {
            if (config.type == 1)
            {
                gifts.Add(config);
            }
            else if (config.type == 2)
            {
                diamonds.Add(config);
            }
        }
    }

    public bool IsOpenLimitGift()
    {
        return GetLeftLimitGiftTime() > 0;
    }

    /// <summary>
    /// Seconds the limited gift packs are still offered: they run for GameConfig.ShopLimitGiftTime
    /// days from the day this version was first started (GameManager saves that day, in UTC, as
    /// "y:2024_m:5_d:31"; not saved yet counts as today). 0 once over.
    /// </summary>
    public int GetLeftLimitGiftTime()
    {
        DateTime now = DateTime.UtcNow;
        string day = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.NowGameVersionTime, string.Empty);
        DateTime start;
        if (!DateTime.TryParseExact(day, "'y:'yyyy'_m:'M'_d:'d", CultureInfo.InvariantCulture,
            DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out start))
        {
            start = now.Date;
        }
        double left = (start.AddDays(GameConfig.ShopLimitGiftTime) - now).TotalSeconds;
        return left > 0 ? (int)left : 0;
    }

    /// <summary>
    /// The award lines of a reward group.
    /// </summary>
    public List<RewardItem> GetShopRewardItems(int rewardID)
    {
        List<RewardItem> rewards = new List<RewardItem>();
        foreach (Item_Award award in Tables.GetItem_AwardModelInstance().GetAllElements())
        {
            if (award.rewardID == rewardID)
            {
                rewards.Add(new RewardItem { id = award.ID, num = award.num });
            }
        }
        return rewards;
    }

    public Item_Award GetItem_AwardByID(int id)
    {
        return Tables.GetItem_AwardModelInstance().GetElementById(id);
    }

    /// <summary>
    /// Buys a diamond shop offer. Cash offers (getWay 1) go to the store with the loading view
    /// shown; when the store answers, the reward is given on success and a tip tells the result.
    /// </summary>
    public void BuyItem(int configId)
    {
        Shop_Config config = Tables.GetShop_ConfigModelInstance().GetElementById(configId);
        if (config == null || config.getWay != 1)
        {
            return;
        }
        Shop_Point point = GetShopPointByID(config.pointID);
        ViewTools.SetPurchaserLoading(true);
        Purchaser.Instance.BuyProduct(point.productId, success =>
        {
            ViewTools.SetPurchaserLoading(false);
            if (success)
            {
                ViewTools.SendReward(GetShopRewardItems(config.rewardID));
                TipsView.ShowTips(GameConfig.Tip_PurchaseSuccess);
            }
            else
            {
                TipsView.ShowTips(GameConfig.Tip_PurchasePurchase);
            }
        });
    }

    public static Shop_Point GetShopPointByID(int id)
    {
        return Tables.GetShop_PointModelInstance().GetElementById(id);
    }
}

/// <summary>
/// One dragon row of the shop.
/// </summary>
public class ShopItemData
{
    public ShopItemData(Shop_Item data)
    {
        Data = data;
    }

    public Shop_Item Data { get; private set; }

    public MergeItemData GetMergeItemData
    {
        get { return ModuleManager.GetMergeItemModule().GetDataByID(Data.itemID); }
    }

    /// <summary>
    /// Purchases of this dragon in the current world (gold and diamonds together). Setting it
    /// saves it and raises OnShopItemPriceChange with this row.
    /// </summary>
    public int BuyCount
    {
        get { return PlayerPrefsTool.GetDataForInt(BuyCountKey); }
        set
        {
            PlayerPrefsTool.SaveData(BuyCountKey, value);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnShopItemPriceChange, this);
        }
    }

    /// <summary>
    /// The world's key plus "_" and the id (the dragon level): without the separator world 2's
    /// level 1 ("..._Level_2" + "1") would read world 1's level 21.
    /// </summary>
    private string BuyCountKey
    {
        get { return PlayerPrefsTool.ShopItemData_BuyCount + "_" + Data.id; }
    }

    /// <summary>
    /// Current price in that currency: gold grows by goldRise per purchase (rounded to whole gold),
    /// diamonds by diamondRise per purchase; 0 for the other kinds.
    /// </summary>
    public double Price(ShopUnLockType unLockType)
    {
        switch (unLockType)
        {
            case ShopUnLockType.Gold:
                return Math.Round(Data.gold * Math.Pow(Data.goldRise, BuyCount));
            case ShopUnLockType.Diamonds:
                return Data.diamond + Data.diamondRise * BuyCount;
            default:
                return 0;
        }
    }
}
