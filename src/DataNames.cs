/// <summary>
/// Compile-time string constants whose values match their own field names; callers compile in these
/// exact strings, so editing a value changes the key they use.
/// </summary>
public class DataNames
{
    public const string MergeItemData = "MergeItemData";
    public const string Shop = "Shop";
    public const string DownGiftData = "DownGiftData";
    public const string TreasureGiftData = "TreasureGiftData";
    public const string TurntableData = "TurntableData";
    public const string BoostsShopData = "BoostsShopData";
    public const string QuestsData = "QuestsData";
    public const string BuyLevelUpData = "BuyLevelUpData";
    
}
