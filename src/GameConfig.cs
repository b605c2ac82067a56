/*
 * Holds the game's fixed settings as class-level members: tags, resource folders, icon and effect
 * names, player tips, timings, reward amounts, colour tables, push texts and quest thresholds.
 * Const members are compile-time values that callers embed when they are compiled. The static
 * fields are ordinary shared fields that can be reassigned at runtime and are initialised once,
 * when the class is first used. The colour list is built by calling ViewTools.HexToColor, so that
 * helper runs during this class's static initialisation.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConfig
{
    public const string CellItemTag = "CellItem";//点击item的Tag
    public const string MergeItemTag = "MergeItem";//Merge里面的Item
    public const string RunwayEnter = "RunwayEnter";//轨道入口
    public const string RunwayEnd = "RunwayEnd";//轨道出口
    public const string DeleteMergeItem = "DeleteMergeItem";

    public const string GoldTweenEnd = "GoldTweenEnd";//金币动画播完

    public const int CellMaxCount = 15;//Cell的总数

    /// <summary>
    /// Folder paths end with a slash so an asset name can be appended straight after them.
    /// </summary>
    public const string ResourcesPath_Effect = "Prefab/Game/Effect/";
    public const string ResourcesPath_UIView = "Prefab/Game/UI/UIView/";
    public const string ResourcesPath_UIItem = "Prefab/Game/UI/UIItem/";
    public const string ResourcesPath_Music = "Music/";

    public const string GoldIconName = "UI_Icon_01";//金币的Icon名
    public const string DiamondsIconName = "UI_Icon_09";//钻石的Icon名称
    public const string RunwayIconName = "UI_Icon_05";//跑道的Icon名称
    public const string CellIconName = "UI_Icon_06";//单元的Icon名称
    public const string VideoIconName = "UI_Icon_04";//Video的Icon名称
    public const string LockIconName = "UI_Icon_02";//Lock的Icon名称

    public const string Tip_NoMoreViedo = "No more viedo, try later please";//没有更多视频
    public const string Tip_MaxLevel = "Now is the largest rating";//当前最大等级
    public const string Tip_NoCell = "No More Position";
    public const string Tip_ShopGiftBox = "You just received your free gift box. Come back later for another!";
    public const string Tip_LevelUp = "More space has been unlocked!";
    public const string Tip_PurchaseSuccess = "Purchase Success";
    public const string Tip_PurchasePurchase = "Purchase Fail";
    public const string Tip_UnlockedFunction = "Unlock at dragon Lv.";
    public static string Tip_LackOfDiamonds = "Lack of diamonds";
    #region 特效


    public const string Effect_GoldRain = "Effect_GoldRain";
    public const string Effect_GoldShan = "Effect_GoldShan";
    public const string Effect_Trailing = "Effect_tuowei";
    public const string Effect_NewItem = "EffectNewItem";
    public const string Effect_Sell = "Effect_Sell";
    public const string Effect_GoldBom = "Effect_GoldBom";

    #endregion
    /// <summary>
    /// CreateItemMinTime and CreateItemMaxTime give a range of 30 to 40, with the minimum below the
    /// maximum; keep that order if either changes.
    /// </summary>
    public const int CreateItemMinTime = 30;//倍速 创建Item最小时间间隔
    public const int CreateItemMaxTime = 40;//倍速 创建
    public const int MaxDoubleTimeMultiple = 12;//双倍速度最大倍数
    public const int DoubleTime = 150;//生成Item的时间
    public const int DoubleSpeedDiamonds = 3;//钻石数量
    public const int TreasureRewardDiamond = 3;//奖励钻石的数量
    public const long NormalGold = 10000;//奖励金币的数量
    public const int NormalDiamond = 0;//奖励钻石的数量
    public const int OffLineRewardDiamond = 5;//奖励钻石的数量
    public const int TurntableRewardDiamond = 5;//奖励钻石的数量
    public const int BuyLevelUpDiamond = 3;
    public const int TurntableCount = 5;//转盘的总数

    public const int BuyLevelUpOpenLevel = 6;//购买加速开启等级


    /// <summary>
    /// This value and GetVideoMaxItemLevel below are static rather than const, so they can be
    /// changed while the game runs.
    /// </summary>
    public static int VideoRewardCD = 180;//奖励视频的CD
    public static int GetVideoMaxItemLevel = 7;//视频奖励的最大等级
    public const int GetTreasureRewardMaxItemLevel = 4;//GiftBox奖励的等级
    public const int TreasureRewardCD = 85;//GiftBox奖励的CD
    public const int TreasureRewardStartCD = 10;//奖励箱子开始的CD
    public static int OffLineRewardTime = 45;//奖励倍率结算的时间
    public const int FiveEarningTime = 60;//五倍收益结算的间隔
    /// <summary>
    /// Maps keys 1 to 6 to a reward rate; for example, key 1 gives 0.5 and key 6 gives 0.1.
    /// MaxOffLineRewardTime equals the highest key, so a lookup through the indexer with a key
    /// above 6 would throw KeyNotFoundException.
    /// </summary>
    public static Dictionary<int, float> OffLineRewardTable = new Dictionary<int, float>()//	下线奖励
    {
        {1,0.5f},
        {2,0.4f},
        {3,0.4f},
        {4,0.3f},
        {5,0.3f},
        {6,0.1f},
    };
    public const int MaxOffLineRewardTime = 6;
    public const int ShopLimitGiftTime = 20;//限时礼包出现的时间
    /// <summary>
    /// Eight colours, each built from a hex string by ViewTools.HexToColor when the class
    /// initialises.
    /// </summary>
    public static List<Color> TurntableColorList = new List<Color>()
    {
        ViewTools.HexToColor("FF7900FF"),
        ViewTools.HexToColor("00FF4BFF"),
        ViewTools.HexToColor("DB00FFFF"),
        ViewTools.HexToColor("FF0000FF"),
        ViewTools.HexToColor("00FFFFFF"),
        ViewTools.HexToColor("F0FF00FF"),
        ViewTools.HexToColor("91FF00FF"),
        ViewTools.HexToColor("FF0064FF"),
    };

    public const string FunctionUnlockText_Spin = "SPIN UNLOCK!";
    public const string FunctionUnlockText_Boosts = "BOOSTS UNLOCK!";
    public const string FunctionUnlockText_Quests = "QUESTS UNLOCK!";
    public const string FunctionUnlockText_NewScene = "NEWSCENE UNLOCK!";

    #region 推送

    public const int Push_Game = 1001;

    /// <summary>
    /// Push texts keyed by the Push_Game id 1001. A new push needs its own const id and an entry
    /// here.
    /// </summary>
    public static Dictionary<int, string> PushTable = new Dictionary<int, string>()
    {
        {Push_Game,"Come and command your dragon army!"},
    };

    public static int InteralTimes = 60 * 3;
    #endregion
    #region 任务
    public static int[] GameLevelPoints = new[] { 4, 8 };
    /// <summary>
    /// Evaluates to {10, 4, 3}, because the first entry is TreasureRewardStartCD.
    /// </summary>
    public static int[] GameTimesInteral = new[] { TreasureRewardStartCD, 4, 3 };
    public static int UnlockSceneDragonLevel = 8;
    #endregion
    /// <summary>
    /// Unity Color channels run from 0 to 1, and with no alpha given these two entries are fully
    /// opaque.
    /// </summary>
    public static Color[] MainBGColors = new Color[2] { new Color(0.10980392f, 0.5294118f, 0.81960785f), new Color(0.654902f, 0.8156863f, 0.2627451f) };
    /// <summary>
    /// An alpha of about 0.55 makes these two colours partly transparent, unlike MainBGColors.
    /// </summary>
    public static Color[] MainRunBGColors = new Color[2] { new Color(0.09803922f, 0.27450982f, 0.42745098f, 0.5529412f), new Color(0.34509805f, 0.44313726f, 0.14509805f, 0.5529412f) };

    public static int Player_Level_Reward_Diamon = 3;//等级奖励Diamond
    public static int Player_Level_Reward = 2;
    public static string Player_Guide_Reward_Desc = "Get diamonds *3";//等级奖励Diamond描述
    /// <summary>
    /// 3 * 60 evaluates to 180, the same as VideoRewardCD, and RewardGoldCD's 60 * 5 evaluates to
    /// 300.
    /// </summary>
    public static int RewardGoldGudieSec = 3 * 60;//金币倍率引导红点出现CD
    public static int RewardGoldCD = 60 * 5;//金币倍率红点出现CD
}
