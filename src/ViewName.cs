/*
 * Lists screen names as string constants whose values equal their names, and defines
 * FunctionUnLock, a serializable record pairing a function with its unlock level, unlock flag and
 * icon name.
 */
using System;

/// <summary>
/// Keep each value identical to its member name, because the compiler will not catch a typo inside
/// the string.
/// </summary>
public class ViewName
{
    public const string MainView = "MainView";
    public const string ShopView = "ShopView";
    public const string ShopGiftView = "ShopGiftView";
    public const string DoubleSpeedView = "DoubleSpeedView";
    public const string LevelUpView = "LevelUpView";
    public const string OffLineRewardView = "OffLineRewardView";
    public const string UnLockNewMergeView = "UnLockNewMergeView";
    public const string NewUserGuideView = "NewUserGuideView";
    public const string TipsView = "TipsView";
    public const string LoadingStoreView = "LoadingStoreView";
    public const string QuitView = "QuitView";
    public const string VideoGetMergeItemView = "VideoGetMergeItemView";
    public const string TreasureBoxView = "TreasureBoxView";
    public const string ComingSoonView = "ComingSoonView";
    public const string MenuView = "MenuView";
    public const string RewardView = "RewardView";
    public const string FunctionUnLockView = "FunctionUnLockView";
    public const string BuyLevelUpView = "BuyLevelUpView";
    public const string TurntableView = "TurntableView";
    public const string QuestDataView = "QuestDataView";
    public const string SettingView = "SettingView";
}
/// <summary>
/// Serializable lets Unity save these public fields and show them in the Inspector.
/// </summary>
[Serializable]
public class FunctionUnLock
{
    public Function function;
    public int unLockLevel;
    public bool isUnLock;
    public string iconName;
}
