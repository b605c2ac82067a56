/*
 * Runs the shop window, which lists merge items up to the highest dragon level, keeps the gold and
 * diamond labels current while open, and can grant one item for a rewarded video. OnOpen
 * subscribes to the gold, diamond and video events, rebuilds the rows, then marks at most one row
 * with a video button, and OnClose removes those subscriptions. The video flow needs isClickVideo
 * set and videoRewardId supplied through OnVideoRewardItemID before the OnViewVideo event arrives.
 * DoReward then spawns the item, starts the cooldown and closes the view.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using ZALBEDOR;

public class ShopView : ViewBase
{
    private UIGrid grid;

    private UIButton btnClose;

    private UILabel lblDiamond;

    private UILabel lblGold;

    private UIScrollView scrollView; 

    private UIButton btnAddDiamond;

	/// <summary>
	/// Pool of row instances reused across opens; it only grows, and rows beyond the current data
	/// stay hidden after CloseAllItem.
	/// </summary>
	private List<ShopMergeItem> listItem = new List<ShopMergeItem>();

    /// <summary>
    /// OnViewVideoCallBack acts on a non-null video result only while this is true; it is cleared
    /// on open and after each handled result.
    /// </summary>
    public bool isClickVideo = false;

    /// <summary>
    /// Item id spent by DoReward; set back to -1 after a reward, a non-reward result or a null
    /// payload.
    /// </summary>
    private int videoRewardId;


	protected override void Awake()
	{
		base.Awake();


        IsMutex = false;

	}
	protected override void InitView()
	{
		base.InitView();

		this.grid = base.transform.Find("GroupList/Scroll View/Grid").GetComponent<UIGrid>();
		this.btnClose = base.transform.Find("btnClose").GetComponent<UIButton>();
		this.lblGold = base.transform.Find("GroupUp/lblGoldValue").GetComponent<UILabel>();
		this.lblDiamond = base.transform.Find("GroupUp/lblDiamondsValue").GetComponent<UILabel>();
        this.scrollView = base.transform.Find("GroupList/Scroll View").GetComponent<UIScrollView>();
        this.btnAddDiamond = base.transform.Find("GroupUp/btnAddDiamond").GetComponent<UIButton>();
        this.btnAddDiamond.gameObject.SetActive(false);
	}
    public override void OnRegisterEvent()
	{
		base.OnRegisterEvent();

		// Bound for the whole registration period rather than per open, and removed again in
		// OnCancelEvent.
		EventDispatcher.Instance.AddListenerTrigger(EventNameList.RefreshShopItem, OnShowFreeTag);

		btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
        btnAddDiamond.onClick.Add(new EventDelegate(OnClickAddDiamon));
	}
	public override void OnCancelEvent()
	{
		base.OnCancelEvent();

		EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.RefreshShopItem, OnShowFreeTag);

		this.btnAddDiamond.onClick.Clear();
		this.btnClose.onClick.Clear();
	}
    public override void OnOpen()
    {
        base.OnOpen();

        isClickVideo = false;

        // Puts the scroll panel five depth steps above this view's own panel so the list draws
        // over it.
        scrollView.panel.depth = this.transform.GetComponent<UIPanel>().depth + 5;

        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);

        // OnRefresh must come first because OnShowFreeTag walks listItem, which OnRefresh fills
        // and activates.
        OnRefresh();
        OnShowFreeTag(null);
    }

	void OnShowFreeTag(object value)
	{
		// Target level is the videoGetLevel of the merge-item record for the player's highest
		// unlocked item level.
		int videoRewardLevel = ModuleManager.GetMergeItemModule().GetDataByLevel(Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel).Data.videoGetLevel;

		MergeItemData itemData=null;

		// Clears every row first, hidden ones included, so a tag from an earlier state cannot
		// remain.
		for (int i = 0; i < listItem.Count; i++)
		{
			listItem[i].SetBtnVideoActive(false);
		}
		// Only the first row whose item level equals the target gets the button, and only while
		// isVideoReward is true; with target 3 and rows at levels 1 to 5, only the level 3 row
		// shows it.
		for (int i = 0; i < listItem.Count; i++)
		{
			itemData = listItem[i].MData.GetMergeItemData;
			if (GameManager.Instance.isVideoReward && videoRewardLevel == itemData.Data.level)
			{
				listItem[i].SetBtnVideoActive(GameManager.Instance.isVideoReward);
				break;
			}
		}
	}

    private void OnRefresh()
    {
        lblDiamond.text = Singleton<PlayerInfo>.GetSingleton().Diamonds.ToString();
        lblGold.text = ViewTools.GoldToString(Singleton<PlayerInfo>.GetSingleton().Gold);
        CloseAllItem();
        List<ShopItemData> lt = ModuleManager.GetShopModule().listData;

        int maxDL = GameManager.Instance.GetMaxDragonLevel();
        // A max dragon level of 0 means no filter; otherwise only items at or below it are kept,
        // so maxDL 6 keeps levels 1 to 6.
        List<ShopItemData> ltNew = maxDL == 0 ? lt : lt.FindAll(it => it.GetMergeItemData.Data.level <= maxDL);
        
        for (int i = 0; i < ltNew.Count; i++)
        {
            // A new row is loaded from the prefab only when the pool is short; otherwise an
            // existing row is reactivated. Each row gets its index and the filtered total.
            if (i >= listItem.Count)
            {
                ShopMergeItem obj = UnityEngine.Object.Instantiate<ShopMergeItem>(ResourceManager.Load<ShopMergeItem>(string.Format("{0}ShopMergeItem", GameConfig.ResourcesPath_UIItem)));
                // After parenting under the grid, the local position and scale are reset so the
                // row starts at the grid origin at unit scale.
                obj.transform.parent = grid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.OnRefresh(ltNew[i], i, ltNew.Count);
                listItem.Add(obj);
            }
            else
            {
                listItem[i].gameObject.SetActive(true);
                listItem[i].OnRefresh(ltNew[i], i, ltNew.Count);
            }
        }
    }

    void OnGoldChange(object value)
    {
        // Payload is an object array of boxed doubles in the order old, added, new; animating the
        // label is left to GameManager.
        object[] data = value as object[];
        double oldGold = (double)data[0];
        double addGold = (double)data[1];
        double newGold = (double)data[2];
        GameManager.Instance.OnGoldLabelAni(this.lblGold,oldGold, addGold, newGold);
    }

    void OnDiamondsChange(object value)
    {
        // Payload is the new diamond total as a boxed int.
        int val = (int)value;
        this.lblDiamond.text = val.ToString();
    }

    void CloseAllItem()
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }
    }

    void OnBtnCloseClick()
    {
        // The view is closed first; SetGameTimes runs next, then CheckInterstitial.
        Singleton<ViewManager>.GetSingleton().CloseView(GetViewName());

        GameManager.Instance.SetGameTimes();

        GameManager.Instance.CheckInterstitial();

    }

    public void OnVideoRewardItemID(int itemId)
    {
        videoRewardId = itemId;
    }

    void OnViewVideoCallBack(object data)
    {
        // A null payload clears the pending id even when the video was not started from this view.
        if (data == null)
        {
            videoRewardId = -1;
            return;
        }

        VideoCallBack callBack = (VideoCallBack)data;

        if (isClickVideo)
        {
            if (callBack == VideoCallBack.Reward)
            {
                DoReward();
            }
            else
            {
                videoRewardId = -1;
            }
            isClickVideo = false;

        }
    }

    /// <summary>
    /// Hides the shop video offer everywhere, both the row buttons and the MainView title, and sets
    /// the cooldown so it does not reappear at once.
    /// </summary>
    public void DoReward()
    {
        ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.AD_GetDragon);
        FlurryTools.m_instance.FlurryLogEvent("AD_ShopGetDragon");
        GameManager.Instance.isVideoReward = false;

        object[] param = new object[2];
        param[0] = CreateItemType.Buy;
        param[1] = videoRewardId;
        // Asks the CreateMergeItem listener to spawn the item with the stored id as a Buy
        // creation.
        EventDispatcher.Instance.InvokeTrigger(EventNameList.CreateMergeItem, param);
        GameManager.Instance.videoRewardCd = GameConfig.VideoRewardCD;
        Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShopVideoRewardTitle(false);
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].SetBtnVideoActive(false);
        }
        // The reward view must get the id before it is reset to -1 on the next line.
        Singleton<ViewManager>.GetSingleton().OpenView<VideoGetMergeItemView>("VideoGetMergeItemView").RefreshUI(videoRewardId);
        videoRewardId = -1;
        OnClose();
    }

    void OnClickAddDiamon()
    { 
           
    }


    public override void OnClose()
    {
        base.OnClose();

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);
        // After dropping its own gold listener, hands gold updates back to MainView.
        Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").RegisterGoldEvent();
    }

    public override string GetViewName()
    {
        return "ShopView";
    }
}
