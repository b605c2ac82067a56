/*
 * Popup that grants a gold reward and lets the player multiply it. RefreshUI shows the base amount
 * along with five times it for watching a video and three times it for paying diamonds. The chosen
 * multiplier is applied to rewardValue, and OnClose credits that value to the player's gold and
 * total earnings, so a plain close pays the base amount. rewardType is 0 for the offline earnings
 * popup and 1 once InitMenu has set a custom title and close callback; it changes only which
 * analytics events are logged.
 */
using UnityEngine;
using System;
public class OffLineRewardView : ViewBase {

    #region 右侧按钮栏
    UIButton btnClose;
    UIButton btnMovie;
    UIButton btnDiamond;
    #endregion
    #region 收入栏界面
    UILabel lblGold;

    #endregion

    UILabel lblDes;
    UILabel lblDiamonds;
    UILabel AD_Reward;
    UILabel Diamon_Reward;
    UILabel lblTitle;
    /// <summary>
    /// Static so other code can tell whether the popup is showing; set in OnOpen and cleared at the
    /// end of OnClose.
    /// </summary>
    public static bool isOpen = false;
    int rewardType=0;
    protected override void InitView() {
        base.InitView();
        btnClose = transform.Find("btnClose").GetComponent<UIButton>();
        btnMovie = transform.Find("GroupButton/btnMovie").GetComponent<UIButton>();
        btnDiamond = transform.Find("GroupButton/btnDiamond").GetComponent<UIButton>();
        lblGold = transform.Find("GroupInfo/lblGold").GetComponent<UILabel>();

        lblDes = transform.Find("lblDes").GetComponent<UILabel>();
        lblDiamonds = transform.Find("GroupButton/btnDiamond/Label (1)").GetComponent<UILabel>();
        Diamon_Reward = transform.Find("GroupButton/btnDiamond/Diamon_Reward").GetComponent<UILabel>();
        AD_Reward = transform.Find("GroupButton/btnMovie/AD_Reward").GetComponent<UILabel>();

        lblTitle = transform.Find("GroupBackGround/picTitle/lblTitle").GetComponent<UILabel>();
    }

    public override void OnRegisterEvent() {
        base.OnRegisterEvent();
        btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
        btnMovie.onClick.Add(new EventDelegate(OnBtnMovieClick));
        btnDiamond.onClick.Add(new EventDelegate(OnBtnDiamondClick));
    }

    public override void OnCancelEvent() {
        base.OnCancelEvent();
        btnClose.onClick.Clear();
        btnMovie.onClick.Clear();
        btnDiamond.onClick.Clear();
    }

    /// <summary>
    /// Resets the type and callback, so InitMenu must be called after the view opens or its
    /// settings are lost.
    /// </summary>
    public override void OnOpen() {
        rewardType = 0;
        isOpen = true;
        base.OnOpen();
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);
        lblTitle.text = "OFFLINE EARNINGS";
        OnCloseBack = null;
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnChangeFingerState, false);
    }

    Action OnCloseBack;
    double rewardValue = 0;
    public void RefreshUI(double rewardValue) {
        // RefreshUI clears the callback, which is why InitMenu assigns its callback after calling
        // it.
        OnCloseBack = null;
        this.rewardValue = rewardValue;
        lblGold.text = "+" + ViewTools.GoldToString(rewardValue);
        lblDiamonds.text = GameConfig.OffLineRewardDiamond.ToString();
        // For a base of 1000 the labels read +1000, +5000 for the video and +3000 for diamonds, in
        // GoldToString's format.
        AD_Reward.text = "+" + ViewTools.GoldToString(rewardValue * 5);
        Diamon_Reward.text = "+" + ViewTools.GoldToString(rewardValue * 3);
    }
    public void InitMenu(double reward, Action callBack,string text)
    {
        RefreshUI(reward);
        OnCloseBack = callBack;
        lblTitle.text = text;
        rewardType = 1;
    }

    void OnBtnCloseClick() {
        if (rewardType == 1)
        {
            ZALBEDOR.ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.Click_CloseGold_Gount);
            FlurryTools.m_instance.FlurryLogEvent(ZALBEDORPoint.Click_CloseGold_Gount);
        }
        Singleton<ViewManager>.GetSingleton().CloseView(GetViewName());
    }
    void OnBtnMovieClick() {
        FlurryTools.m_instance.FlurryLogEvent("AD_Offline");
        if (rewardType == 1)
        {
            ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.AD_ClickGold_Count);
            FlurryTools.m_instance.FlurryLogEvent(ZALBEDORPoint.AD_ClickGold_Count);
        }
        else
        {
            ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.AD_Offline);
            FlurryTools.m_instance.FlurryLogEvent("AD_ClickOffline");
        }

        // The video reward arrives later through the OnViewVideo event handled by
        // OnViewVideoCallBack; if no video is ready a no-ad notice is shown.
        if (IronsourceSDK.Instance.IsReadyVideo()) {
            IronsourceSDK.Instance.ShowVideo();
        } else {
            ViewTools.ShowNoAD();
        }
    }
    void OnBtnDiamondClick() {
        if (rewardType == 1)
        {
            ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.Dia_ClickGold_Count);
            FlurryTools.m_instance.FlurryLogEvent(ZALBEDORPoint.Dia_ClickGold_Count);
        }
        else
        {
            
        }
        // Paying diamonds triples the amount and closes the view, and OnClose then credits it;
        // without enough diamonds a tip is shown and the view stays open.
        if (Singleton<PlayerInfo>.GetSingleton().Diamonds >= GameConfig.OffLineRewardDiamond)
        {
            Singleton<PlayerInfo>.GetSingleton().Diamonds -= GameConfig.OffLineRewardDiamond;
            rewardValue = rewardValue * 3;
            FlurryTools.m_instance.FlurryLogEvent("Diamond_Offline");
            Singleton<ViewManager>.GetSingleton().CloseView(GetViewName());
            if (rewardType == 1)
            {
                ZALBEDOR.ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.Dia_SucceedGold_Count);
                FlurryTools.m_instance.FlurryLogEvent(ZALBEDORPoint.Dia_SucceedGold_Count);
            }
            else
            {
                ZALBEDOR.ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.DiaOffline);
            }
        }
        else
        {
            TipsView.ShowTips(GameConfig.Tip_LackOfDiamonds);
        }
    }

    public override void OnClose() {
        base.OnClose();
        // Credits whatever rewardValue holds now: the base, or the base multiplied by the video or
        // diamond choice.
        Singleton<PlayerInfo>.GetSingleton().Gold += rewardValue;
        Singleton<PlayerInfo>.GetSingleton().TotalEarnings += rewardValue;
        Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").GetOffLineGold();
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);
        // The callback runs after the gold is credited and the listener removed.
        if (OnCloseBack != null) {
            OnCloseBack();
        }
        isOpen = false;
    }

    public override string GetViewName() {

        return "OffLineRewardView";
    }

    void OnViewVideoCallBack(object data) {
        // Only a VideoCallBack.Reward payload grants the reward; null and other results are
        // ignored.
        if (data == null)
        {
            return;
        }
        VideoCallBack callBack = (VideoCallBack)data;
        if (callBack == VideoCallBack.Reward) {
            DoReward();
        }
    }

    void DoReward() {
        if (rewardType == 1)
        {
            ZALBEDOR.ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.AD_SucceedGold_Count);
            FlurryTools.m_instance.FlurryLogEvent(ZALBEDORPoint.AD_SucceedGold_Count);
        }
        else
        {
            ZALBEDOR.ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.AD_Offline);
        }
        // Multiplies by five and closes, so OnClose credits five times the base.
        rewardValue = rewardValue * 5;
        Singleton<ViewManager>.GetSingleton().CloseView(GetViewName());
    }
}
