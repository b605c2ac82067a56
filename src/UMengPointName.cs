/*
 * Lists event name strings for an analytics service. Most are constants whose trailing comments
 * say when each one is reported, and the first two are format templates.
 */
using UnityEngine;

public class UMengPointName
{
    /// <summary>
    /// Composite format string whose {0} slot a caller fills: string.Format(Click_shop_, 100) gives
    /// "Click_shop_100dia". Passing it unformatted sends the braces literally.
    /// </summary>
    public static string Click_shop_ = "Click_shop_{0}dia";
    public static string Succeed_shop_ = "Succeed_shop_{0}dia";
    /// <summary>
    /// Same text as the ZALBEDORPoint fields of the same names.
    /// </summary>
    public static string Click_ClearData = "Click_ClearData";
    public static string Succeed_Clear_Data = "Succeed_Clear_Data";

    /// <summary>
    /// Constants are copied into calling code at compile time, so changing one takes effect only
    /// after that code is rebuilt.
    /// </summary>
    public const string Btn_DoubleSpeed = "Btn_DoubleSpeed";//（点击加速按钮）
    public const string Btn_Shop = "Btn_Shop";//（点击商城按钮）
    public const string Get_Dragon = "Get_Dragon";//（购买龙）
    public const string Shop_Dragon = "Shop_Dragon";//（商城购买龙）
    /// <summary>
    /// Only the event name lives in this string. The ID and level described in the trailing comment
    /// are not part of it.
    /// </summary>
    public const string Dragon_Level = "Dragon_Level";//消耗钻石购买升级,Dragon_ID对应龙的编号,Dragon_Level对应龙的等级（消耗钻石是在游戏内通过点击龙这条龙等级会提升，低于2级的龙不上报，3级以上上报）
    public const string Player_Level = "Player_Level";//player_level对应玩家等级（升级上报，范围1-30级）

    public const string AD_DoubleSpeed = "AD_DoubleSpeed";//广告加速

    public const string AD_ShopGetDragon = "AD_ShopGetDragon";//广告获取龙
    /// <summary>
    /// Shares its text with ZALBEDORPoint.Dia_DoubleSpeed, and AD_DoubleSpeed and AD_Upgrade match
    /// ZALBEDORPoint fields too, so identical event names can come from either class.
    /// </summary>
    public const string Dia_DoubleSpeed = "Dia_DoubleSpeed";//钻石加速
    public const string Dia_ShopGetDragon = "Dia_ShopGetDragon";//钻石获取龙

    public const string Guide_Show = "Guide_Show";//点击新手引导次数(不区分次数)
    public const string Guide_Finish = "Guide_Finish";//完成引导(做完每次引导上报一次，滚动3次算一次完成)

    public const string Box_Show = "Box_Show";//宝箱出现就上报(第一次出现宝箱的时候上报)
    public const string Box_Tap = "Box_Tap";//宝箱点击(每次开启宝箱弹窗都算，上报一次)
    public const string Box_Close = "Box_Close";//暂名

    public const string Box_OpenEgg = "Box_OpenEgg";//开启龙蛋(开启龙蛋弹窗上报一次，一次弹窗开启两个龙蛋)
    public const string Box_OpenGold = "Box_OpenGold";//双倍金币

    public const string AD_Offline = "AD_Offline";//广告获得2倍离线奖励
    public const string Diamond_Offline = "Diamond_Offline";//钻石获得2倍离线奖励

    public const string Btn_Spin = "Btn_Spin";//点击转盘按钮(消耗钻石的直接100颗钻石，然后上报)
    public const string Btn_Menu = "Btn_Menu";//点击主菜单

    public const string AD_Spin = "AD_Spin";//广告再次转动
    public const string Dia_Spin = "Dia_Spin";// 钻石再次转动

    public const string Dia_Boosts1_4hours = "Dia_Boosts1_4hours";// 钻石加速 4小时的加速
    public const string Dia_Boosts2_1day = "Dia_Boosts2_1day";// 钻石加速 1天的加速
    public const string Dia_Boosts3_2days = "Dia_Boosts3_2days";// 钻石加速 2天的加速

    public const string Mission_Complished = "Mission_Complished";//完成任务
    public const string Mission_GetReward = "Mission_GetReward";//获取任务奖励

    public const string Show_Upgrade = "Show_Upgrade";//展现合并
    public const string AD_Upgrade = "AD_Upgrade";//合并

    public const string Show_Option = "Show_Option";//展现设置

    /// <summary>
    /// Two separate names split spin results by payment type. The result itself is not encoded in
    /// either string.
    /// </summary>
    public const string Spin_ADResult = "Spin_ADResult";//转盘广告奖励结果(根据标识显示结果，上报)
    public const string Spin_DiamondResult = "Spin_DiamondResult";//转盘钻石奖励结果(根据标识显示结果，上报)

    public const string ShowInterstitial = "ShowInterstitial";//插屏广告展示(展示一次上报一次)

    public const string AD_ClickDoubleSpeed = "AD_ClickDoubleSpeed";//(点击广告加速按钮)
    public const string AD_ClickUpgrade = "AD_ClickUpgrade";//点击广告进化（点击合并进化按钮合并进化按钮进化时结果提示弹窗的时候上报）
    public const string AD_ClickOffline = "AD_ClickOffline";//点击2倍离线奖励广告按钮
    public const string AD_ClickShopGetDragon = "AD_ClickShopGetDragon";//点击商店广告获取龙
}
