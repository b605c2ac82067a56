/*
 * Shop screen that shows the player's gold and diamonds, a section of limited-time gift packs and
 * a grid of diamond bundles. Each offer is bought through the shop module by its config id. OnOpen
 * loads both config lists and the remaining gift time, builds the sections in OnRefresh, and
 * starts a one-second countdown that rebuilds them when it ends. Item objects are pooled per
 * section and reused across refreshes. Currency events are subscribed in OnOpen and removed in
 * OnClose, and the close button also calls RegisterGoldEvent on the main view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LocalModels.Bean;
using Purchase;
using UnityEngine;

public class ShopGiftView : ViewBase
{
    private UIButton btnClose;

    private UILabel lblDiamond;
    private UILabel lblGold;
    private UIScrollView scrollView;

    private AddCurrencyTween addCurrencyTween;

    private UISprite picBg_Main;

    private ShopContentView giftView;
    private ShopContentView diamonView;

    /// <summary>
    /// Seconds left on the limited gift offer, counted down by TimerLimitGift.
    /// </summary>
    private int giftLimitTime = 0;
    /// <summary>
    /// Timer label that the countdown writes to; OnRefresh points it at the last gift item it
    /// builds.
    /// </summary>
    private UILabel giftLimitLabel = null;

    private List<ShopMergeItem> listItem = new List<ShopMergeItem>();
    private List<Shop_Config> giftData = new List<Shop_Config>();
    private List<Shop_Config> diamonData = new List<Shop_Config>();
    /// <summary>
    /// Created item objects, pooled per section; an entry is reused for the same list position on
    /// every refresh.
    /// </summary>
    private List<Shop_Gift_Item> giftItemList = new List<Shop_Gift_Item>();
    private List<Shop_Diamon_Item> diamonItemList = new List<Shop_Diamon_Item>();

    protected override void Awake()
    {
        base.Awake();
        IsMutex = false;
    }

    protected override void InitView()
    {
        base.InitView();

        btnClose = transform.Find("GroupClose/btnClose").GetComponent<UIButton>();
        lblGold = transform.Find("GroupUp/lblGoldValue").GetComponent<UILabel>();
        lblDiamond = transform.Find("GroupUp/lblDiamondsValue").GetComponent<UILabel>();
        scrollView = transform.Find("GroupList/Scroll View").GetComponent<UIScrollView>();
        addCurrencyTween = transform.Find("AddCurrencyTween").GetComponent<AddCurrencyTween>();

        giftView = transform.Find("GroupList/Scroll View/GiftView").GetComponent<ShopContentView>();
        diamonView = transform.Find("GroupList/Scroll View/DiamonView").GetComponent<ShopContentView>();
        
        picBg_Main = transform.Find("GroupBackGround/picBg_Main").GetComponent<UISprite>();
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();

        btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();

        btnClose.onClick.Clear();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // SceneID is one-based here, so scene 1 takes the first background color.
        picBg_Main.color = GameConfig.MainBGColors[(PlayerPrefsTool.SceneID-1)];
        // These listeners are added on every open and removed in OnClose, so each open must be
        // paired with a close or handlers are duplicated.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);

        // Puts the scroll list's panel five depth steps above this view's panel so the offers draw
        // over the background. The currency tween later uses nine steps so it draws above the
        // list.
        scrollView.panel.depth = transform.GetComponent<UIPanel>().depth + 5;

        // Replaces both config lists with the module's output each time the view opens.
        ModuleManager.GetShopModule().GetShopConfigs(out giftData,out diamonData);
        giftLimitTime = ModuleManager.GetShopModule().GetLeftLimitGiftTime();
        OnRefresh(null);
        StartCoroutine(TimerLimitGift());
    }

    /// <summary>
    /// Builds the sections from the top, starting at posY 100: the gift section first when the
    /// limited offer is open, then the diamond grid. After the gift section, posY is lowered by
    /// that section's background height, so the diamond grid starts where the gift section ends.
    /// </summary>
    private void OnRefresh(object value)
    {
        lblDiamond.text = Singleton<PlayerInfo>.GetSingleton().Diamonds.ToString();
        lblGold.text = ViewTools.GoldToString(Singleton<PlayerInfo>.GetSingleton().Gold);

        float gap = 30;
        float posX = 153;
        float posY = 100;
        // When this is false, the gift section stays hidden even if gift configs exist.
        bool openLimit = ModuleManager.GetShopModule().IsOpenLimitGift();

        //礼包
        if (openLimit)
        {
            int count = giftData.Count;
            // The template item of each section is kept hidden; the visible items are copies made
            // by GetObjT.
            giftView.shopItem.gameObject.SetActive(false);
            // Gifts are listed by descending sortIndex, and diamonds below by ascending sortIndex.
            giftData.Sort((x, y) =>
            {
                return -x.sortIndex.CompareTo(y.sortIndex);
            });
            // Hides pooled items beyond count before the loop reactivates the first count of them.
            SetObjState<Shop_Gift_Item>(giftItemList, count);
            for (int i = 0; i < count; i++)
            {
                Shop_Gift_Item item = GetObjT<Shop_Gift_Item>(giftItemList,i, (Shop_Gift_Item)giftView.shopItem, giftView.grid.transform);
                Shop_Config config = giftData[i];
                if (item.group_bargain != null)
                {
                    item.group_bargain.SetActive(config.isSuper == 1);
                }
                item.icon.spriteName = config.icon;
                item.numPriceLabel.text = giftData[i].cost.ToString();
                item.nameLabel.text = config.nameIndex.ToString();
                // Each pass overwrites this, so after the loop the countdown writes only to the
                // last gift item's label.
                giftLimitLabel = item.timerLabel;

                switch (config.getWay)
                {
                    // getWay 1 replaces the cost text with the price name of the linked shop
                    // point, centres the price label at a fixed x of -21, and hides the in-game
                    // money icon.
                    case 1:
                        //现金
                        Shop_Point pShopPoint = ShopItemModule.GetShopPointByID(config.pointID);
                        item.numPriceLabel.width = 160;
                        item.numPriceLabel.pivot = UIWidget.Pivot.Center;
                        item.numPriceLabel.transform.localPosition = new Vector3(-21, item.numPriceLabel.transform.localPosition.y, item.numPriceLabel.transform.localPosition.z);
                        item.numPriceLabel.text = pShopPoint.pricename.ToString();
                        item.numPriceLabel.gameObject.SetActive(true);
                        if (item.objMoneyIcon != null)
                        {
                            item.objMoneyIcon.SetActive(false);
                        }
                        break;
                }
                // Clears NGUI click delegates left on a reused item; the purchase click itself
                // goes through UIEventListener in SetBtnFun.
                item.btn.onClick.Clear();
                SetBtnFun(item.btn.gameObject, (obj) =>
                {
                    OnClickShopItem(config.ID);
                }, config.ID);
            }
            // The background is one cell per gift plus the 30 gap, so three gifts with a cell
            // height of 200 give 630.
            giftView.bg.height = (int)(giftView.grid.cellHeight * count) + (int)gap;
            giftView.grid.enabled = true;
            giftView.grid.Reposition();
            giftView.gameObject.SetActive(!(count == 0));
            giftView.transform.localPosition = new Vector3(posX, posY, 0);
            // The next section starts directly below the gift background.
            posY = giftView.transform.GetLocalPositionY() - giftView.bg.height;
        }
        else
        {
            giftView.gameObject.SetActive(false);
        }

        //钻石
        diamonView.grid.enabled = false;
        // The diamond grid's own layout component is switched off just above, because these items
        // are positioned by hand further down.
        int diamondCount = diamonData.Count;
        diamonView.shopItem.gameObject.SetActive(false);
        diamonData.Sort((x,y)=> {
            return x.sortIndex.CompareTo(y.sortIndex);
        });
        SetObjState<Shop_Diamon_Item>(diamonItemList, diamondCount);
        for (int i = 0; i < diamondCount; i++)
        {
            Shop_Diamon_Item item = GetObjT<Shop_Diamon_Item>(diamonItemList,i, (Shop_Diamon_Item)diamonView.shopItem, diamonView.grid.transform);
            Shop_Config config = diamonData[i];
            item.icon.spriteName = config.icon;
            Shop_Point pShopPoint = ShopItemModule.GetShopPointByID(config.pointID);
            item.numPriceLabel.text = pShopPoint.pricename.ToString();
            List<RewardItem> rewards = ModuleManager.GetShopModule().GetShopRewardItems(config.rewardID);
            Item_Award award = ModuleManager.GetShopModule().GetItem_AwardByID(rewards[0].id);
            item.numGetLabel.text = rewards[0].num.ToString();

            SetBtnFun(item.btn.gameObject, (obj) => {
                OnClickShopItem(config.ID);
            }, config.ID);
            // Places diamonds three per row around the centre column: item i goes to column i % 3
            // - 1 and row i / 3. Item 4 lands at x 0 and y minus one cell height, and item 0 at x
            // minus one cell width.
            item.transform.localPosition = new Vector3((i % 3 - 1) * diamonView.grid.cellWidth, -(i / 3) * diamonView.grid.cellHeight, 0);
            if (item.super != null)
            {
                item.super.SetActive(config.isSuper == 1);
            }
            if (item.nameLabel != null)
            {
                if(string.IsNullOrEmpty(config.desc))
                {
                    item.nameLabel.gameObject.SetActive(false);
                }
                else
                {
                    item.nameLabel.gameObject.SetActive(true);
                    item.nameLabel.text = config.desc;
                }
            }
        }
        // The row count is (diamondCount - 1) / 3 + 1, so five items give 4 / 3 + 1 = 2 rows and a
        // background of two cell heights plus 30.
        diamonView.bg.height = (int)((((diamondCount - 1) / 3) + 1) * diamonView.grid.cellHeight) + (int)gap;
        diamonView.gameObject.SetActive(!(diamondCount == 0));
        diamonView.transform.localPosition = new Vector3(posX,posY,0);
        
        posY -= diamondCount == 0 ? 0 : ((diamonView.grid.cellHeight * diamondCount) + 20);
        scrollView.enabled = false;
    }

    /// <summary>
    /// Returns the pooled item at index, first instantiating one from the template under parent
    /// when the pool is too short, and always activates it. Only one item is added per call, so
    /// index may be at most list.Count; OnRefresh calls it with 0, 1, 2 and so on in order.
    /// </summary>
    private T GetObjT<T>(List<T> list,int index, T pre,Transform parent) where T : MonoBehaviour
    {
        if (index >= list.Count)
        {
            T obj = GameObject.Instantiate(pre);
            if (parent != null)
            {
                obj.transform.SetParent(parent);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
            }
            list.Add(obj);
        }
        list[index].gameObject.SetActive(true);
        return list[index];
    }

    /// <summary>
    /// Items at positions below count are shown and the rest are hidden.
    /// </summary>
    private void SetObjState<T>(List<T> list, int count) where T : MonoBehaviour
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].gameObject.SetActive(i < count);
        }
    }

    /// <summary>
    /// Assigns rather than adds the UIEventListener click handler, so a reused button fires only
    /// the latest purchase callback, with obj passed back on each click.
    /// </summary>
    private void SetBtnFun(GameObject go, Action<object> ac,object obj)
    {
        UIEventListener.Get(go).onClick = (g) =>
        {
            if (ac != null)
            {
                ac(obj);
            }
        };
    }
    
    private void OnClickShopItem(object obj)
    {
        // obj must be a boxed int config id.
        int id = (int)obj;
        ModuleManager.GetShopModule().BuyItem(id);
    }
    
    private void OnGoldChange(object value)
    {
        // The payload is an object array of three boxed doubles, read as the old, added and new
        // amounts; other element types throw when unboxed.
        object[] values = (object[])value;
        double oldGold = (double)values[0];
        double addGold = (double)values[1];
        double newGold = (double)values[2];

        GameManager.Instance.OnGoldLabelAni(lblGold,oldGold, addGold, newGold);
    }

    private void OnDiamondsChange(object value)
    {
        // The payload must be a boxed int diamond total.
        int num = (int)value;
        lblDiamond.text = num.ToString();
        addCurrencyTween.Show(AddCurrencyTween.Currency.Diamond, transform.GetComponent<UIPanel>().depth + 9);
    }

    private void CloseAllItem()
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }
    }

    private void OnBtnCloseClick()
    {
        Singleton<ViewManager>.GetSingleton().CloseView(GetViewName());
        Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").RegisterGoldEvent();
    }

    /// <summary>
    /// Exits at once when no time is left. Otherwise it writes the remaining time to the gift label
    /// every second, formatted by TimeSpan, so 3725 seconds shows 01:02:05. When the count reaches
    /// zero, OnRefresh runs again and rechecks whether the limited gift section is open.
    /// </summary>
    IEnumerator TimerLimitGift()
    {
        if(giftLimitTime <=0)
        {
            yield break;
        }
        while (giftLimitTime > 0)
        {
            if (giftLimitLabel != null)
            {
                giftLimitLabel.text = new TimeSpan(0, 0, giftLimitTime).ToString();
            }
            yield return new WaitForSeconds(1);
            giftLimitTime--;
        }
        OnRefresh(null);
    }

    public override void OnClose()
    {
        base.OnClose();

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);
    }

    public override string GetViewName()
    {
        return "ShopGiftView";
    }
}
