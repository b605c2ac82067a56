/*
 * Offers an upgrade after a shop purchase rolls a level-up. Opened with the bought merge item, it
 * picks a random higher level based on how many top-level items sit on the main board. It prices
 * the upgrade by the gap between the player's unlocked maximum level and the bought level, and
 * lets the player pay diamonds or watch a video. Both paths run the same coroutine, which hides
 * the buttons, plays a tween and closes after half a second. OnClose always fires a
 * CreateMergeItem buy event, with the upgraded level if the upgrade was taken and the bought level
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuyLevelUpView : ViewBase
{
    private UISprite picNewIcon;
    private UISprite picNowIcon;
    private UILabel lblName;
    private UIButton btnDiamond;
    private UIButton btnVideo;
    private UIButton btnClose;
    private UILabel lblDiamond;

    private Transform groupInfo;

    //随机物品的数据
    private MergeItemData buyItemData;
    private MergeItemData newItemData;
    /// <summary>
    /// Decides which level OnClose creates. It is reset on every open and set only by
    /// GetRewardResult.
    /// </summary>
    private bool isLevelUp = false;
    // The upgrade's price in diamonds, from the table, as the label shows it.
    private int diamondPrice;
    /// <summary>
    /// Counts of board items at the four highest unlocked levels, rebuilt on each GetUpLevel call.
    /// </summary>
    private Dictionary<int, int> dicItemList = new Dictionary<int, int>();

    protected override void InitView()
    {
        base.InitView();
        picNewIcon = transform.Find("GroupInfo/picNewIcon").GetComponent<UISprite>();
        picNowIcon = transform.Find("GroupInfo/picNowIcon").GetComponent<UISprite>();
        lblName = transform.Find("GroupInfo/picNowIcon/lblName").GetComponent<UILabel>();
        btnDiamond = transform.Find("GroupButton/btnDiamond").GetComponent<UIButton>();
        btnVideo = transform.Find("GroupButton/btnVideo").GetComponent<UIButton>();
        btnClose = transform.Find("GroupButton/btnClose").GetComponent<UIButton>();
        lblDiamond = transform.Find("GroupButton/btnDiamond/lblMoney").GetComponent<UILabel>();
        groupInfo = transform.Find("GroupInfo");
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        btnDiamond.onClick.Add(new EventDelegate(OnBtnDiamondClick));
        btnVideo.onClick.Add(new EventDelegate(OnBtnVideoClick));
        btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
      
    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();
        btnDiamond.onClick.Clear();
        btnVideo.onClick.Clear();
        btnClose.onClick.Clear();
    }

    public override void OnOpen(object value)
    {
        isLevelUp = false;
        FlurryTools.m_instance.FlurryLogEvent("Show_Upgrade");
        // Added here and removed in OnClose, so video results reach this view only while it is
        // open.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);

        buyItemData = (MergeItemData)value;

        // GetUpLevel also stores newItemData, which OnClose reads when the upgrade is taken.
        int buyItemLevel = GetUpLevel(buyItemData.Data.level);

        int stageMaxItemLevel = Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
        // The price row is chosen by how far the bought level sits below the unlocked maximum. For
        // example, max 10 and bought level 7 give difference 3.
        int levelDifference = stageMaxItemLevel - buyItemData.Data.level;
        BuyLevelUpData temp = ModuleManager.GetBuyLevelUpModule().GetDataByLevelDifference(levelDifference);
        diamondPrice = temp.Data.Diamond;
        lblDiamond.text = diamondPrice.ToString();
        MergeItemData upMergeItemData = ModuleManager.GetMergeItemModule().GetDataByLevel(buyItemLevel);
        picNewIcon.spriteName = upMergeItemData.Data.cellIconName;
        picNowIcon.spriteName = buyItemData.Data.cellIconName;

        // Global upgrade-in-progress flag, cleared again in OnClose.
        GameManager.isItemLevelUping = true;

        btnDiamond.gameObject.SetActive(true);
        btnVideo.gameObject.SetActive(true);


        // Resets the tween so GetRewardResult can play it from the start.
        ViewTools.ResetTweenElement(null, this.groupInfo, TweentriggerType._selected);

        base.OnOpen(value);
    }

    /// <summary>
    /// 获取新物品的等级
    /// </summary>
    /// <returns></returns>
    private int GetUpLevel(int buyLevel)
    {
        // Seeds the four top levels with zero so every lookup below finds its key, even when the
        // board holds none of that level.
        dicItemList.Clear();
        int stageMaxItemLevel = Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
        dicItemList[stageMaxItemLevel] = 0;
        dicItemList[stageMaxItemLevel-1] = 0;
        dicItemList[stageMaxItemLevel - 2] = 0;
        dicItemList[stageMaxItemLevel - 3] = 0;

        List<CellItem> cellItemList=Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").listCellItem;
        // Scans every occupied cell of the main view and counts only items at those four levels.
        // All other levels are ignored.
        for (int i = 0; i < cellItemList.Count; i++)
        {
            if (cellItemList[i].IsHaveMergeItem())
            {
                if (cellItemList[i].GetItem.mergeItemData.Data.level == stageMaxItemLevel)
                {
                    dicItemList[cellItemList[i].GetItem.mergeItemData.Data.level]++;
                }
                if (cellItemList[i].GetItem.mergeItemData.Data.level == stageMaxItemLevel - 1)
                {
                    dicItemList[cellItemList[i].GetItem.mergeItemData.Data.level]++;
                }
                if (cellItemList[i].GetItem.mergeItemData.Data.level == stageMaxItemLevel - 2)
                {
                    dicItemList[cellItemList[i].GetItem.mergeItemData.Data.level]++;
                }
                if (cellItemList[i].GetItem.mergeItemData.Data.level == stageMaxItemLevel - 3)
                {
                    dicItemList[cellItemList[i].GetItem.mergeItemData.Data.level]++;
                }
            }
        }
        int higherLevel=0;
        int lowerLevel=0;
        int upLevel=0;

        // With exactly one item at the max level, the range shifts lower the more of the next
        // three levels are present. With zero, or two or more, at the max level, the range is
        // max-4 to max-2. Example: max 10 with one item at 10 and none at 9 gives 6..8; one item
        // each at 10, 9, 8 and 7 gives 4..7.
        if (dicItemList[stageMaxItemLevel] == 1)
        {
            if (dicItemList[stageMaxItemLevel - 1] == 0)
            {
                higherLevel = stageMaxItemLevel - 2;
                lowerLevel = stageMaxItemLevel - 4;
            }
            else if (dicItemList[stageMaxItemLevel - 2] == 0)
            {
                higherLevel = stageMaxItemLevel - 2;
                lowerLevel = stageMaxItemLevel - 4-1;
            }
            else if (dicItemList[stageMaxItemLevel - 3] == 0)
            {
                higherLevel = stageMaxItemLevel - 3;
                lowerLevel = stageMaxItemLevel - 4 - 1;
            }
            else
            {
                higherLevel = stageMaxItemLevel - 3;
                lowerLevel = stageMaxItemLevel - 4 - 2;
            }
        }
        else
        {
            higherLevel = stageMaxItemLevel - 2;
            lowerLevel = stageMaxItemLevel - 4;
        }


        // Integer Random.Range excludes its upper bound, hence the +1 to make higherLevel
        // reachable.
        upLevel = UnityEngine.Random.Range(lowerLevel, higherLevel+1);

        // The result is always at least one level above the bought item. For example, bought level
        // 8 with a roll of 7 gives 9.
        if (upLevel <= buyLevel)
        {
            upLevel = buyLevel + 1;
        }

        newItemData = ModuleManager.GetMergeItemModule().GetDataByLevel(upLevel);
        return upLevel;
    }

    public override void OnClose()
    {
        base.OnClose();
        GameManager.isItemLevelUping = false;
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);
       
        if (isLevelUp)
        {

            // The trigger fires on every close, so closing without paying still delivers the
            // originally bought level.
            EventDispatcher.Instance.InvokeTrigger(EventNameList.CreateMergeItem, CreateItemType.Buy, newItemData.Data.level);
        }
        else
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.CreateMergeItem, CreateItemType.Buy, buyItemData.Data.level);
        }
    }


    private void OnBtnDiamondClick()
    {
        // Diamonds are deducted before the coroutine starts. When the player has too few, only a
        // tip is shown and the view stays open.
        if (Singleton<PlayerInfo>.GetSingleton().Diamonds >= diamondPrice)
        {
            Singleton<PlayerInfo>.GetSingleton().Diamonds -= diamondPrice;
            StartCoroutine(GetRewardResult());
        }
        else
        {
            TipsView.ShowTips(GameConfig.Tip_LackOfDiamonds);
        }
    }

    private void OnBtnVideoClick()
    {
        ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.AD_Upgrade);
        FlurryTools.m_instance.FlurryLogEvent("AD_ClickUpgrade");
        // Only starts the video. The reward arrives later through the OnViewVideo event handled by
        // OnViewVideoCallBack.
        if (IronsourceSDK.Instance.IsReadyVideo())
        {
            IronsourceSDK.Instance.ShowVideo();
        }
        else
        {
            ViewTools.ShowNoAD();
        }
    }

    /// <summary>
    /// 观看广告回调
    /// </summary>
    /// <param name="data"></param>
    private void OnViewVideoCallBack(object data)
    {
        // Null data, and any result other than Reward, leave the view unchanged.
        if (data == null)
            return;

        VideoCallBack type = (VideoCallBack)data;
        if (type == VideoCallBack.Reward)
        {
            DoReward();
        }
    }

    private void DoReward()
    {
        ZALBEDOR.ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.AD_Upgrade);
        FlurryTools.m_instance.FlurryLogEvent("AD_Upgrade");
        StartCoroutine(GetRewardResult());
    }

    IEnumerator GetRewardResult()
    {
        // Hiding both buttons keeps a second payment from starting during the half-second delay.
        btnDiamond.gameObject.SetActive(false);
        btnVideo.gameObject.SetActive(false);
        // Set before the delay so the OnClose reached afterwards creates the upgraded level.
        isLevelUp = true;
        ViewTools.PlayTweenElement(null, this.groupInfo, TweentriggerType._selected);

        yield return new WaitForSeconds(0.5f);
        OnClose();
    }

    void OnBtnCloseClick()
    {
        OnClose();
    }



    public override string GetViewName()
    {
        return "BuyLevelUpView";
    }
}
