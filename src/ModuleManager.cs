    
/// <summary>
/// 数据注册及获取处理类
/// </summary>
public class ModuleManager : RegisterAble<string, DataModule> {

    //注册数据类
    public void RegisterDataModule(DataModule dataModule)
    {
        // The key is the module's own GetName value; the static getters below must use exactly
        // those names.
        base.Register(dataModule.GetName(), dataModule);
    }
    public void UnRegisterDataModule(DataModule dataModule)
    {
        base.UnRegister(dataModule.GetName());
    }
    //泛型获取数据类
    public T GetDataModule<T>(string name) where T : DataModule
    {
        // Casts the stored module to T, so a name that holds a different module type throws
        // InvalidCastException.
        return (T)GetByKey(name);
    }
    #region 业务使用
    //合成数据/垃圾堆数据
    public static MergeItemModule GetMergeItemModule() {
        // Each getter below fetches the shared ModuleManager and looks up a fixed name, which must
        // match the name that module registers under in GameManager.
        return Singleton<ModuleManager>.GetSingleton().GetDataModule<MergeItemModule>("MergeItemData");
    }
    //商店数据
    public static ShopItemModule GetShopModule() {
        return Singleton<ModuleManager>.GetSingleton().GetDataModule<ShopItemModule>("Shop");
    }
    //折扣礼包数据
    public static DownGiftModule GetDownGiftModule()
    {
        return Singleton<ModuleManager>.GetSingleton().GetDataModule<DownGiftModule>("DownGiftData");
    }
    //宝箱礼包数据
    public static TreasureGiftModule GetTreasureGiftModule()
    {
        return Singleton<ModuleManager>.GetSingleton().GetDataModule<TreasureGiftModule>("TreasureGiftData");
    }
    //转盘数据
    public static TurntableModule GetTurntableModule()
    {
        return Singleton<ModuleManager>.GetSingleton().GetDataModule<TurntableModule>("TurntableData");
    }
    //加速互动数据
    public static BoostsShopModule GetBoostsShopModule()
    {
        return Singleton<ModuleManager>.GetSingleton().GetDataModule<BoostsShopModule>("BoostsShopData");
    }
    //quest数据
    public static QuestsModule GetQuestsModule() {
        return Singleton<ModuleManager>.GetSingleton().GetDataModule<QuestsModule>("QuestsData");
    }
    //加速升级等视频数据
    public static BuyLevelUpModule GetBuyLevelUpModule()
    {
        return Singleton<ModuleManager>.GetSingleton().GetDataModule<BuyLevelUpModule>("BuyLevelUpData");
    }
    #endregion



}
