/*
 * One row of the merge-item shop. OnRefresh binds a ShopItemData, asks the shop module which
 * unlock type applies to its item level, and sets the icon, price, currency icon and button for
 * that type. Buying with gold or diamonds needs a free board cell; it charges the player,
 * increments the item's buy count and fires CreateMergeItem. A gold buy may instead win the
 * level-up roll and open BuyLevelUpView, which then creates the item itself. The video button
 * hands the item ID to ShopView before showing an ad. Price changes refresh the label, and gold
 * changes recheck the buy button only while the row is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
public class ShopMergeItem : ItemBase
{
    #region 成员变量
    private UISprite picIcon;           //物品的ICON
    private UILabel lblSpeed;           //添加Item的时间
    private UILabel lblEarning;         //物品的升级时间
    private UIButton btnBuy;            //购买的按钮
    private UILabel lblName;            //物品的名字
    private UILabel lblPrice;           //价格
    private UISprite picCurrencyIcon;   //价格类型的图片
    private UISprite picBtnBg;
    private UISprite sliderEarning;
    private UISprite sliderSpeed;
    private UISprite picDragon;
    private UILabel lblUnlockLevel;
    private GameObject groupSliderUnLock;
    private ShopItemData mData;
  
    private UILabel lblMark;
    private UIButton btnVideo;
    private GameObject objUp;
    private GameObject objDown;
    /// <summary>
    /// Row position and total row count from the last OnRefresh, used for the up and down markers.
    /// </summary>
    private int index;
    private int count;
    private bool isFree = false;
    /// <summary>
    /// Written by GetCanBuyMaxLevel in OnRefresh. Every price lookup, the price-change handler and
    /// CheckBtnState branch on it.
    /// </summary>
    private ShopUnLockType unLockType = ShopUnLockType.None;
    #endregion

    #region 初始化数据
    protected override void Init()
    {
        base.Init();
        picIcon = transform.Find("picIcon").GetComponent<UISprite>();
        //添加物品速度
        lblSpeed = transform.Find("lblSpeed").GetComponent<UILabel>();
        //物品升级速度
        lblEarning = transform.Find("lblEarning").GetComponent<UILabel>();
        //购买按钮
        btnBuy = transform.Find("btnBuy").GetComponent<UIButton>();
        //物品的名字
        lblName = transform.Find("lblName").GetComponent<UILabel>();
        //图标Icon
        picDragon = transform.Find("btnBuy/picDragon").GetComponent<UISprite>();
        //物品价格
        lblPrice = transform.Find("btnBuy/lblPrice").GetComponent<UILabel>();
        //等级锁
        lblUnlockLevel = transform.Find("btnBuy/lblUnlockLevel").GetComponent<UILabel>();
        //货币图片
        picCurrencyIcon = transform.Find("btnBuy/picCurrencyIcon").GetComponent<UISprite>();
        //货币按钮
        picBtnBg = transform.Find("btnBuy").GetComponent<UISprite>();
        //解锁面板
        groupSliderUnLock = transform.Find("groupSliderUnLock").gameObject;
        //添加物品速度
        sliderSpeed = transform.Find("sliderSpeed/picSliderFg").GetComponent<UISprite>();
        //物品升级速度
        sliderEarning = transform.Find("sliderEarning/picSliderFg").GetComponent<UISprite>();
        //x2标志
        lblMark = transform.Find("lblMark").GetComponent<UILabel>();
        //广告购买按钮
        btnVideo = transform.Find("btnVideo").GetComponent<UIButton>();

        objUp = transform.Find("GroupObj/objUp").gameObject;
        objDown = transform.Find("GroupObj/objDown").gameObject;
    }
    #endregion

    #region 事件注册
    protected override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        btnBuy.onClick.Add(new EventDelegate(OnBtnBuyClick));
        btnVideo.onClick.Add(new EventDelegate(OnBtnVideo));
        // Fires for any shop item; the handler filters by item ID.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnShopItemPriceChange, OnShopItemPriceChange);
       
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Tied to enable and disable, so hidden rows do not recheck their buttons on gold changes.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
    }

    private void OnGoldChange(object value)
    {
        CheckBtnState();
    }

    #endregion
    public ShopItemData MData
    {
        set { mData = value; }
        get { return mData; }
    }

    #region 数据更新
    /// <summary>
    /// 节目刷新数据
    /// </summary>
    /// <param name="itemData">数据源</param>
    public void OnRefresh(ShopItemData itemData,int index,int count)
    {
        // The icon position comes from GameManager's per-index list, so index must lie within that
        // list.
        picIcon.transform.localPosition = GameManager.Instance.listDrogonPos[index];

        this.index = index;
        this.count = count;
        // The up marker hides on the first row and the down marker on the last. For example, index
        // 0 of 5 shows only down, and index 4 of 5 shows only up.
        objUp.SetActive(index!=0);
        objDown.SetActive(index != count-1);
        MData = itemData;
        unLockType = ShopUnLockType.None;
        MergeItemData mergeItemData = itemData.GetMergeItemData;


        // Speed and earning values are divided by 1000 to give a fill amount. For example, 250
        // fills a quarter of the bar.
        sliderSpeed.fillAmount = mergeItemData.Data.speedValue / 1000.0f;
        sliderEarning.fillAmount = mergeItemData.Data.earningValue / 1000.0f;

        lblName.text = mergeItemData.Data.name;

        int stageTableLevel = Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
        MergeItemData tempVal = ModuleManager.GetMergeItemModule().GetDataByLevel(stageTableLevel);
        int unLockLevel = tempVal.Data.unlockLevelByGold;
        // Returns a level and writes the unlock type through the out parameter. The level is shown
        // only in the Lock and None cases.
        int level = ModuleManager.GetShopModule().GetCanBuyMaxLevel(out unLockType, mergeItemData.Data.level);



        // The unlock slider group is hidden first and shown again only in the Lock case.
        groupSliderUnLock.SetActive(false);
        switch (unLockType)
        {
            case ShopUnLockType.Gold:
                picIcon.atlas = GameManager.Instance.atlas_Dragon;
                picIcon.spriteName = mergeItemData.Data.cellIconName;
                lblPrice.text = ViewTools.GoldToString(itemData.Price(unLockType));
                picCurrencyIcon.spriteName = GameConfig.GoldIconName;
                picCurrencyIcon.gameObject.SetActive(true);
                btnBuy.isEnabled = true;
                picDragon.gameObject.SetActive(false);
                lblUnlockLevel.gameObject.SetActive(false);
                lblMark.gameObject.SetActive(false);
                CheckBtnState();
                break;
            case ShopUnLockType.Diamonds:
                picIcon.atlas = GameManager.Instance.atlas_Dragon;
                picIcon.spriteName = mergeItemData.Data.cellIconName;
                lblPrice.text = itemData.Price(unLockType).ToString();
                picCurrencyIcon.spriteName = GameConfig.DiamondsIconName;
                picCurrencyIcon.gameObject.SetActive(true);
                lblUnlockLevel.gameObject.SetActive(false);
                picDragon.gameObject.SetActive(false);
                lblMark.gameObject.SetActive(false);
                btnBuy.isEnabled = true;
                CheckBtnState();
                break;
            // Ad rows show FREE! with the video icon, but their button state is not changed by
            // CheckBtnState.
            case ShopUnLockType.Ads:
                picIcon.atlas = GameManager.Instance.atlas_Dragon;
                picIcon.spriteName = mergeItemData.Data.cellIconName;
                lblPrice.text = "FREE!";
                picCurrencyIcon.spriteName = GameConfig.VideoIconName;
        
                picCurrencyIcon.gameObject.SetActive(true);
                btnBuy.isEnabled = true;
                picDragon.gameObject.SetActive(false);
                lblUnlockLevel.gameObject.SetActive(false);
                lblMark.gameObject.SetActive(false);
                CheckBtnState();
                break;
            // Locked rows hide the name, switch to the gray atlas and icon, and disable buying.
            // They show the gray icon of the returned level with a question mark instead of a
            // level number.
            case ShopUnLockType.Lock:
                lblName.text = "???????";
                picIcon.atlas = GameManager.Instance.atlas_Dragon_Gray;
                picIcon.spriteName = mergeItemData.Data.grayIconName;
                lblMark.gameObject.SetActive(true);
                picDragon.gameObject.SetActive(true);
                picDragon.gameObject.SetActive(true);
                picDragon.spriteName = ModuleManager.GetMergeItemModule().GetDataByLevel(level).Data.grayIconName;
                lblPrice.text = string.Empty;
                lblUnlockLevel.text = "?";
                lblUnlockLevel.gameObject.SetActive(true);
                picCurrencyIcon.spriteName =GameConfig.LockIconName;
                picCurrencyIcon.gameObject.SetActive(true);
                btnBuy.isEnabled = false;

                groupSliderUnLock.SetActive(true);
                break;
            // The real icon is shown, but the button stays disabled with the returned level as its
            // unlock label. CheckBtnState returns early for None, so it never re-enables this
            // button.
            case ShopUnLockType.None:
                picIcon.atlas = GameManager.Instance.atlas_Dragon;
                picIcon.spriteName = mergeItemData.Data.cellIconName;
                lblMark.gameObject.SetActive(false);
                picDragon.gameObject.SetActive(true);
                picDragon.gameObject.SetActive(true);
                picDragon.spriteName = ModuleManager.GetMergeItemModule().GetDataByLevel(level).Data.grayIconName;
                lblPrice.text = string.Empty;
                lblUnlockLevel.gameObject.SetActive(true);
                lblUnlockLevel.text = level.ToString();
                picCurrencyIcon.spriteName = GameConfig.LockIconName;
                picCurrencyIcon.gameObject.SetActive(true);
                btnBuy.isEnabled = false;
                break;
        }

    }
    //添加X2 免费按钮
    public void SetBtnVideoActive(bool isActive)
    {
        // true shows the video button and hides the buy button; false restores the buy button.
        isFree = true;
        btnVideo.gameObject.SetActive(isActive);
        btnBuy.gameObject.SetActive(!isActive);
    }

    private void OnShopItemPriceChange(object value)
    {
        ShopItemData itemData = (ShopItemData)value;
        // Events for other items are ignored. Gold prices use the gold formatter, and any other
        // type prints the raw number.
        if (itemData.Data.id == MData.Data.id)
        {
            if (unLockType == ShopUnLockType.Gold)
            {
                lblPrice.text = ViewTools.GoldToString(itemData.Price(unLockType));
            }
            else
            {
                lblPrice.text = itemData.Price(unLockType).ToString();
            }
        }
    }
    private void OnBtnVideo()
    {

        List<CellItem> itemList = Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").GetNullCellItem();
        // A free board cell is required before the ad. With none, a no-cell tip is shown and no
        // analytics are logged.
        if (itemList.Count > 0)
        {
            FlurryTools.m_instance.FlurryLogEvent("AD_ClickShopGetDragon");

            ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.AD_GetDragon);

            if (IronsourceSDK.Instance.IsReadyVideo())
            {
                // The row switches back to the buy button, and ShopView records the item ID and
                // sets its video flag before the ad starts.
                btnBuy.gameObject.SetActive(true);
                btnVideo.gameObject.SetActive(false);
                Singleton<ViewManager>.GetSingleton().GetView<ShopView>("ShopView").OnVideoRewardItemID(MData.Data.itemID);
                Singleton<ViewManager>.GetSingleton().GetView<ShopView>("ShopView").isClickVideo = true;
                IronsourceSDK.Instance.ShowVideo();
            }
            else
            {
                ViewTools.ShowNoAD();
            }
        }
        else
        {
            TipsView.ShowTips(GameConfig.Tip_NoCell);
        }
    }

    private void OnBtnBuyClick()
    {
        // Price is read once before buying. After BuyCount increments, the label re-reads Price
        // with the new count.
        double price = MData.Price(unLockType);
        bool isConsum = false;
        List<CellItem> itemList = Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").GetNullCellItem();
        if (itemList.Count > 0)
        {
            if (unLockType == ShopUnLockType.Gold)
            {
                // With too little gold, nothing happens beyond the click sound at the end, and no
                // tip is shown, unlike the diamond branch.
                if (Singleton<PlayerInfo>.GetSingleton().Gold >= price)
                {
                    PlaySoundManager.Instance.PlayAudio("buy_Dragon");
                    isConsum = true;
                    Singleton<PlayerInfo>.GetSingleton().Gold -= price;
                    MData.BuyCount++;
                    lblPrice.text = ViewTools.GoldToString(MData.Price(unLockType));
                    FlurryTools.m_instance.FlurryLogEvent("Shop_Dragon", MData.GetMergeItemData.Data.level.ToString());
                    
         

                    //有概率直接生成高一级的合成物品
                    bool isBuyLevelUp = CheckBuyLevelUp(MData.GetMergeItemData);
                    // When the roll opens BuyLevelUpView, no item is created here; that view fires
                    // CreateMergeItem when it closes.
                    if (!isBuyLevelUp)
                    {
                        ZALBEDOR.ZALBEDORAnalytics.GameQuestEvent(ZALBEDORPoint.ShopDragon, "1", MData.GetMergeItemData.Data.level);

                        EventDispatcher.Instance.InvokeTrigger(EventNameList.CreateMergeItem, CreateItemType.Buy, MData.GetMergeItemData.Data.level);
                    }


                }
            }
            else if (unLockType == ShopUnLockType.Diamonds)
            {
                if (Singleton<PlayerInfo>.GetSingleton().Diamonds >= price)
                {
                    ZALBEDOR.ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.DiaGetDragon);
                    PlaySoundManager.Instance.PlayAudio("buy_Dragon");
                    isConsum = true;
                    // The double price is cast to int for the diamond balance.
                    Singleton<PlayerInfo>.GetSingleton().Diamonds -= (int)price;
                    MData.BuyCount++;
                    FlurryTools.m_instance.FlurryLogEvent("Dia_ShopGetDragon");
                    EventDispatcher.Instance.InvokeTrigger(EventNameList.CreateMergeItem, CreateItemType.Buy, MData.GetMergeItemData.Data.level);

                    ZALBEDOR.ZALBEDORAnalytics.GameQuestEvent(ZALBEDORPoint.ShopDragon, "1", MData.GetMergeItemData.Data.level);
                    FlurryTools.m_instance.FlurryLogEvent("Shop_Dragon", MData.GetMergeItemData.Data.level.ToString());
                    lblPrice.text = MData.Price(unLockType).ToString();
                }
                else
                {
                    TipsView.ShowTips(GameConfig.Tip_LackOfDiamonds);
                }
            }
        }
        else
        {
            TipsView.ShowTips(GameConfig.Tip_NoCell);
        }
        // The click sound plays only when nothing was bought; a purchase plays the buy sound
        // instead.
        if (!isConsum)
        {
            PlaySoundManager.Instance.PlayAudio("click_Btn");
        }
        // The button is rechecked after every click because the balance and the price may have
        // changed.
        CheckBtnState();
    }

    /// <summary>
    /// 检查商品购买直接生成高一级合成物品的概率
    /// </summary>
    /// <param name="buyItem"></param>
    /// <returns></returns>
    private bool CheckBuyLevelUp(MergeItemData buyItem)
    {
        bool isBuyLevelUp = false;
        // Below the configured opening level the roll is skipped entirely, and no chance accrues.
        if (Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel < GameConfig.BuyLevelUpOpenLevel)
        {
            return isBuyLevelUp;
        }

        int buyMergeItemLevel = buyItem.Data.level;
        // BuyLevelUpProbability works as a percentage: the list holds that many ones and 100 minus
        // it zeros, so one uniform draw hits with that chance. For example, 30 gives 30 ones among
        // 100 entries; at 100 or more the list holds only ones and always hits.
        if (Singleton<PlayerInfo>.GetSingleton().BuyLevelUpProbability > 0)
        {
            List<int> listRule = new List<int>();
            for (int i = 0; i < Singleton<PlayerInfo>.GetSingleton().BuyLevelUpProbability; i++)
            {
                listRule.Add(1);
            }
            for (int i = 0; i < 100 - Singleton<PlayerInfo>.GetSingleton().BuyLevelUpProbability; i++)
            {
                listRule.Add(0);
            }

            listRule = ViewTools.RandomList(listRule);
            // The draw index is uniform over the whole list.
            int randomIndex = UnityEngine.Random.Range(0, listRule.Count);
            if (listRule[randomIndex] == 1)
            {
                //刷新概率
                Singleton<PlayerInfo>.GetSingleton().BuyLevelUpProbability = 0;
                // After the reset, the upgrade view opens with the bought item as its value.
                Singleton<ViewManager>.GetSingleton().OpenView<BuyLevelUpView>("BuyLevelUpView", buyItem);
                isBuyLevelUp = true;
            }
            else
            {
                // A miss raises the chance for the next gold purchase.
                AddProbability(buyMergeItemLevel);
                isBuyLevelUp = false;
            }
        }
        else
        {
            AddProbability(buyMergeItemLevel);
            isBuyLevelUp = false;
        }

        return isBuyLevelUp;
    }
    /// <summary>
    /// 增加购买直接合成下一级物品的概率
    /// </summary>
    /// <param name="buyMergeItemLevel">购买物品的级数</param>
    private void AddProbability(int buyMergeItemLevel)
    {
        int stageTableMergeItemLevel = Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
        // The increment row is chosen by how far the bought level sits below the unlocked maximum.
        // For example, max 12 and bought level 9 use the row for difference 3.
        int levelDifference = stageTableMergeItemLevel - buyMergeItemLevel;
        BuyLevelUpData buyLevelData = ModuleManager.GetBuyLevelUpModule().GetDataByLevelDifference(levelDifference);
        // A difference with no table row adds nothing.
        if (buyLevelData != null)
        {
            Singleton<PlayerInfo>.GetSingleton().BuyLevelUpProbability += buyLevelData.Data.AddProbability;
        }
    }
    #endregion

    #region 等级变化以后UI更新
    /// <summary>
    /// 检查按钮状态
    /// </summary>
    private void CheckBtnState()
    {
        // None rows keep the disabled button that OnRefresh set. The null check returns when no
        // button is bound.
        if (unLockType == ShopUnLockType.None || btnBuy == null)
        {
            return;
        }
        bool isEnabled = true;

        if (unLockType == ShopUnLockType.Gold)
        {
            isEnabled = Singleton<PlayerInfo>.GetSingleton().Gold >= MData.Price(unLockType);
        }
        else if (unLockType == ShopUnLockType.Diamonds)
        {
            // Diamond rows stay enabled whatever the balance; a shortage is reported by a tip on
            // click instead.
            isEnabled = true;
        }
        else
        {
            // Ad and Lock rows return without touching the button.
            return;
        }
        ViewTools.SetBtnState(btnBuy, isEnabled);
    }

    #endregion

}
