/*
 * Runs a treasure-box popup that offers one of two rewards, picked at random on open with odds
 * that depend on how many cells are empty in MainView: four golden dragon eggs or a timed earnings
 * boost. The player pays with diamonds or by watching a rewarded video, and both paths end in
 * GetReward, which applies the reward through PlayerInfo and MainView and closes the view. Video
 * results arrive through OnViewVideo, subscribed in OnOpen and removed in OnClose.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using ZALBEDOR;

public class TreasureBoxView : ViewBase
{
	private GameObject groupBox;

    private GameObject groupEarning;

    private UIButton btnClose;

	private UIButton  btnVideo;

	private UIButton  btnDiamond;

	private UILabel  lblDiamonds;

    /// <summary>
    /// Set in OnOpen; every code path other than 1 treats it as 2.
    /// </summary>
    private int rewardType; //1-宝箱龙蛋 2-五分钟收益

    List<MergeItemData> listMergrItem = new List<MergeItemData>();
    protected override void InitView()
	{
		base.InitView();

		groupBox = base.transform.Find("GroupInfo/GroupBox").gameObject;
		groupEarning = base.transform.Find("GroupInfo/GroupEarning").gameObject;
        groupBox.GetComponent<UILabel>().text = "4 GOLDEN EGGS";
        groupEarning.GetComponent<UILabel>().text = "5X EARNINGS 60S";
        btnClose = base.transform.Find("btnClose").GetComponent<UIButton>();
		btnVideo = base.transform.Find("GroupButton/btnVideo").GetComponent<UIButton>();
		btnDiamond = base.transform.Find("GroupButton/btnDiamond").GetComponent<UIButton>();
		lblDiamonds = base.transform.Find("GroupButton/btnDiamond/lblMoney").GetComponent<UILabel>();
    }

	public override void OnRegisterEvent()
	{
		base.OnRegisterEvent();

        btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
        btnVideo.onClick.Add(new EventDelegate(OnBtnVideoClick));
        btnDiamond.onClick.Add(new EventDelegate(OnBtnDiamondClick));
    }
	public override void OnCancelEvent()
	{
		base.OnCancelEvent();

		btnClose.onClick.Clear();
		btnDiamond.onClick.Clear();
		btnVideo.onClick.Clear();
	}
    public override void OnOpen()
    {
        base.OnOpen();
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);

		// Re-enabled on every open, and the diamond price label is refreshed from GameConfig.
		btnDiamond.isEnabled = true;
        lblDiamonds.text = GameConfig.TreasureRewardDiamond.ToString();
        this.rewardType = GetRewardType();
        if (rewardType == 1)
        {
            ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.OpenEgg);
            this.groupBox.SetActive(true);
            this.groupEarning.SetActive(false);
        }
        else if (rewardType == 2)
        {
            ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.OpenGold);
            this.groupBox.SetActive(false);
            this.groupEarning.SetActive(true);
        }
    }

    private int GetRewardType()
    {
        // The count of empty cells selects which gift record, and so which weights, apply.
        List<CellItem> emptyCellList = Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").GetNullCellItem();

        TreasureGiftData data = ModuleManager.GetTreasureGiftModule().GetTreasureGiftDataByCellCount(emptyCellList.Count);

        int weightSum = data.Data.dragonWeight + data.Data.earningWeight;

        List<int> listWeight = new List<int>();

        //1-宝箱龙蛋 2-五分钟收益
        for (int i = 0; i < data.Data.dragonWeight; i++)
        {
           listWeight.Add(1);
        }

        for (int i = 0; i < data.Data.earningWeight; i++)
        {
            listWeight.Add(2);
        }

        listWeight = ViewTools.RandomList(listWeight);

        int randomIndex = UnityEngine.Random.Range(0, weightSum);
        return listWeight[randomIndex];
    }

    public override void OnClose()
	{
		base.OnClose();
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);
    }

	void OnBtnCloseClick()
	{
		// Closing only logs analytics before OnClose; no reward is given.
		ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.AD_RewardBox);
		FlurryTools.m_instance.FlurryLogEvent("Box_Close");
		this.OnClose();
	}
    void OnBtnVideoClick()
    {

        if (rewardType == 1)
        {
            // The second argument tags the path taken: 1 for diamonds, 2 for a video click, 3 once
            // the video reward arrives.
            FlurryTools.m_instance.FlurryLogEvent("Box_OpenEgg", 2.ToString());
            ZALBEDORAnalytics.ClickEvent("Box_OpenEgg");
        }
        else
        {
            FlurryTools.m_instance.FlurryLogEvent("Box_OpenGold", 2.ToString());
            ZALBEDORAnalytics.ClickEvent("Box_OpenGold");
        }

        // Only starts the video; the reward comes later through OnViewVideoCallBack.
        if (IronsourceSDK.Instance.IsReadyVideo())
        {
            IronsourceSDK.Instance.ShowVideo();
        }
        else
        {
            ViewTools.ShowNoAD();
        }
    }

    void OnBtnDiamondClick()
	{
		// If the balance is below the price, a tip is shown and nothing is deducted; otherwise the
		// diamonds are taken before the reward is granted.
		if(Singleton<PlayerInfo>.GetSingleton().Diamonds>=GameConfig.TreasureRewardDiamond)
		{
			Singleton<PlayerInfo>.GetSingleton().Diamonds-=GameConfig.TreasureRewardDiamond;

            if (rewardType == 1)
            {
                FlurryTools.m_instance.FlurryLogEvent("Box_OpenEgg", 1.ToString());
                ZALBEDORAnalytics.CountEvent("Dia_Box_OpenEgg");
            }
            else
            {
                FlurryTools.m_instance.FlurryLogEvent("Box_OpenGold", 1.ToString());
                ZALBEDORAnalytics.CountEvent("Dia_Box_OpenGold");
            }

            GetReward();
        }
		else
		{
			TipsView.ShowTips(GameConfig.Tip_LackOfDiamonds);
		}
    }

    void GetReward()
    {
        if (rewardType == 1)
        {
            // Four eggs are queued, matching the fixed label text.
            Singleton<PlayerInfo>.GetSingleton().GoldenDragonEggQueue += 4;
            Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").OpenGoldenDragonTween();
        }
        else
        {
            FlurryTools.m_instance.FlurryLogEvent("Box_OpenGold");
            // Adds time to the remaining boost, so boxes opened in a row stack their durations.
            Singleton<PlayerInfo>.GetSingleton().FiveEarningTime += GameConfig.FiveEarningTime;
            Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").OpenFiveEarningTween();
        }
        this.OnClose();
    }

    void OnViewVideoCallBack(object data)
    { 
        if(data==null)
        {
            return;
        }

        VideoCallBack callBack = (VideoCallBack)data;

        // This view keeps no click flag, so any Reward result received while it is open grants the
        // box.
        if (callBack == VideoCallBack.Reward)
        {
            DoReward();
        }
    }

    void DoReward()
    {
        ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.AD_RewardBox);

        if (rewardType == 1)
        {
            FlurryTools.m_instance.FlurryLogEvent("Box_OpenEgg", 3.ToString());
            ZALBEDORAnalytics.ShowEvent("Box_OpenEgg");
        }
        else
        {
            FlurryTools.m_instance.FlurryLogEvent("Box_OpenGold", 3.ToString());
            ZALBEDORAnalytics.ShowEvent("Box_OpenGold");
        }

        GetReward();
    }
	public override string GetViewName()
	{
		return "TreasureBoxView";
	}
}
