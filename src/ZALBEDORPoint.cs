/*
 * Holds analytics event name strings and a two-value enum. Nothing here sends events.
 */
using UnityEngine;

public class ZALBEDORPoint
{
    /// <summary>
    /// Const values are compiled into the calling code, while the static string fields below are
    /// ordinary fields that can be reassigned at runtime.
    /// </summary>
    public const string Box_OpenEgg = "Box_OpenEgg";
    public const string Box_OpenGold = "Box_OpenGold";
    public const string Dia_DoubleSpeed = "Dia_DoubleSpeed";

    public const string Dia_Box_OpenEgg = "Dia_Box_OpenEgg";
    public const string Dia_Box_OpenGold = "Dia_Box_OpenGold";
    /// <summary>
    /// Two values, Click and Succeed, numbered 0 and 1 by default.
    /// </summary>
    public enum DiamonType
    {
        Click,
        Succeed
    }

    /// <summary>
    /// Same text as UMengPointName.Click_ClearData and Succeed_Clear_Data, so both classes produce
    /// identical event names for these.
    /// </summary>
    public static string Click_ClearData = "Click_ClearData";
    public static string Succeed_Clear_Data = "Succeed_Clear_Data";
    public static string AD_ClickGold_Count = "AD_ClickGold_Count";
    public static string AD_SucceedGold_Count = "AD_SucceedGold_Count";

    public static string Dia_ClickGold_Count = "Dia_ClickGold_Count";
    public static string Dia_SucceedGold_Count = "Dia_SucceedGold_Count";

    public static string Click_CloseGold_Gount = "Click_CloseGold_Gount";

    public static string AD_spin = "AD_spin";
    public static string AD_DoubleSpeed = "AD_DoubleSpeed";
    public static string AD_Upgrade = "AD_Upgrade";
    public static string AD_Offline = "AD_Offline";
    public static string AD_GetDragon = "AD_GetDragon";
    public static string AD_RewardBox = "AD_RewardBox";
    public static string OpenEgg = "OpenEgg";
    public static string OpenGold = "OpenGold";

    public static string BoxShow = "BoxShow";
    public static string BoxTap = "BoxTap";
    public static string DoubleSpeed = "DoubleSpeed";

    public static string Shop = "Shop";

    public static string DiaDoubleSpeed = "DiaDoubleSpeed";
    public static string DiaGetDragon = "DiaGetDragon";
    public static string DiaOffline = "DiaOffline";

    public static string LevelDragon = "LevelDragon";

    public static string GameStart = "GameStart";

    public static string show_interstitial = "show_interstitial";

    /// <summary>
    /// The field name and its value differ: the event text is "GetDragon".
    /// </summary>
    public static string video_turntable = "GetDragon";

    /// <summary>
    /// Same text as PlayerPrefsTool.GuideFinish, which there is a saved-preference key rather than
    /// an event name.
    /// </summary>
    public static string GuideFinish = "GuideFinish";
    public static string GuideShow = "GuideShow";

    public static string Player = "Player";

    public static string ShopDragon = "ShopDragon";

    public static string Diamon = "Diamon";
}
