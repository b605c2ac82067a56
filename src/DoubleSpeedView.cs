/*
 * A popup that lets the player extend a double-speed timer, capped at 1800 seconds, by watching a
 * rewarded video or by paying diamonds. While registered it listens to GameTimer to redraw the
 * countdown and fill bar. Each open subscribes to the video result, which DoReward turns into
 * extra time, and OnClose unsubscribes. On close, a purchase triggers a MainView tween. The
 * tutorial chain 9, 10, 11 is advanced here, and a guide reward is granted on close.
 */
using UnityEngine;
using ZALBEDOR;

public class DoubleSpeedView : ViewBase
{
    private UISprite picSlider;
    private UILabel lblDoubleSpeedTime;
    private UIButton btnVideo;
    private UIButton btnDiamonds;
    private UILabel lblDiamonds;
    private UIButton btnClose;
    /// <summary>
    /// Set when a diamond purchase happened under tutorial step 10. OnClose then ends step 11 and
    /// shows the guide reward.
    /// </summary>
    private bool isGuide;
    /// <summary>
    /// Set by any successful purchase or video reward in this opening. OnClose uses it to play the
    /// MainView double-speed tween.
    /// </summary>
    private bool isBuyDoubleSpeed;

    public DoubleSpeedView()
    {
    }

    protected override void InitView()
    {
        base.InitView();
        this.picSlider = base.transform.Find("GroupSlider/picFg").GetComponent<UISprite>();
        this.lblDoubleSpeedTime = base.transform.Find("GroupSlider/lblTime").GetComponent<UILabel>();
        this.btnVideo = base.transform.Find("GroupButton/btnVideo").GetComponent<UIButton>();
        this.btnDiamonds = base.transform.Find("GroupButton/btnDiamond").GetComponent<UIButton>();
        this.lblDiamonds = base.transform.Find("GroupButton/btnDiamond/lblMoney").GetComponent<UILabel>();
        this.btnClose = base.transform.Find("GroupButton/btnClose").GetComponent<UIButton>();
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        this.btnVideo.onClick.Add(new EventDelegate(OnBtnVideoClick));
        this.btnDiamonds.onClick.Add(new EventDelegate(OnBtnDiamondClick));
        this.btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
        // The per-tick refresh lives only between OnRegisterEvent and OnCancelEvent, so both must
        // stay paired to avoid a leftover listener.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.GameTimer, RefreshDoubleSpeedTime);
    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();
        this.btnVideo.onClick.Clear();
        this.btnDiamonds.onClick.Clear();
        this.btnClose.onClick.Clear();
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.GameTimer, RefreshDoubleSpeedTime);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        this.isGuide = false;
        this.isBuyDoubleSpeed = false;
        this.RefreshLblDiamond();
        this.CheckBtnState();
        // Removed again in OnClose, so each open/close cycle adds and removes exactly one
        // video-result listener.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);

        // Opening this view while tutorial step 9 is active hands the tutorial over to step 10,
        // which points at the diamond button.
        if (GameManager.Instance.guideView.NowGuideID == 9)
        {
            GameManager.Instance.guideView.CloseGuide(9);
            GameManager.Instance.guideView.StartGuide(10);
        }
    }

    private void RefreshLblDiamond()
    {
        this.lblDiamonds.text = GameConfig.DoubleSpeedDiamonds.ToString();
    }

    private void CheckBtnState()
    {
        if (this.btnDiamonds == null) return;
        ViewTools.SetBtnState(this.btnDiamonds, true);
    }

    /// <summary>
    /// Formats the remaining seconds as two-digit mm:ss and fills the bar against the 1800-second
    /// cap. For example, 754 gives 12:34 and fill 0.419, and 65 gives 01:05. Negative times leave
    /// the label and bar unchanged.
    /// </summary>
    private void RefreshDoubleSpeedTime(object value)
    {
        if (Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime >= 0)
        {
            int doubleSpeedTime = Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime;
            int minutes = doubleSpeedTime / 60;
            int seconds = doubleSpeedTime % 60;
            string timeText = string.Empty;
            if (minutes < 10)
            {
                timeText = timeText + "0" + minutes;
            }
            else
            {
                timeText = timeText + minutes;
            }
            timeText = timeText + ":";
            if (seconds < 10)
            {
                timeText = timeText + "0" + seconds;
            }
            else
            {
                timeText = timeText + seconds;
            }
            this.lblDoubleSpeedTime.text = timeText;
            this.picSlider.fillAmount = doubleSpeedTime / 1800f;
        }
    }

    /// <summary>
    /// The video only starts here. The time is granted later, when the OnViewVideo event reports a
    /// reward to OnViewVideoCallBack.
    /// </summary>
    private void OnBtnVideoClick()
    {
        FlurryTools.m_instance.FlurryLogEvent("AD_ClickDoubleSpeed");
        ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.AD_DoubleSpeed);
        if (IronsourceSDK.Instance.IsReadyVideo())
        {
            IronsourceSDK.Instance.ShowVideo();
        }
        else
        {
            ViewTools.ShowNoAD();
        }
        ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.AD_DoubleSpeed);
    }

    /// <summary>
    /// True only while tutorial step 9 has played and step 10 has not, i.e. the player is in the
    /// scripted first purchase.
    /// </summary>
    private bool IsGuideDoubleSpeed()
    {
        UserGuide openGuide = GameManager.Instance.guideView.GetUserGuide(9);
        UserGuide buyGuide = GameManager.Instance.guideView.GetUserGuide(10);
        if (buyGuide != null && !buyGuide.IsPlay && openGuide != null && openGuide.IsPlay)
        {
            return true;
        }
        return false;
    }

    private void OnBtnDiamondClick()
    {
        // Nothing happens once the timer is at the 1800-second cap. Otherwise the price is checked
        // against the current diamonds.
        int maxDoubleSpeedTime = 1800;
        if (Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime < maxDoubleSpeedTime)
        {
            int diamondPrice = GameConfig.DoubleSpeedDiamonds;
            // In the scripted purchase, DoConsume is called with the price and the tutorial moves
            // from step 10 to 11 before the normal balance check below runs.
            if (this.IsGuideDoubleSpeed())
            {
                ViewTools.DoConsume(ItemType.Diamon, diamondPrice);
                this.isGuide = true;
                GameManager.Instance.guideView.CloseGuide(10);
                GameManager.Instance.guideView.StartGuide(11);
            }
            if (Singleton<PlayerInfo>.GetSingleton().Diamonds >= diamondPrice)
            {
                ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.DiaDoubleSpeed);
                Singleton<PlayerInfo>.GetSingleton().Diamonds -= diamondPrice;
                Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime += GameConfig.DoubleTime;
                this.isBuyDoubleSpeed = true;
                // Overshoot is clamped to the cap. For example, with 1500 seconds left and a
                // DoubleTime of 600, the sum 2100 is cut back to 1800.
                if (Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime > maxDoubleSpeedTime)
                {
                    FlurryTools.m_instance.FlurryLogEvent("Dia_DoubleSpeed");
                    Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime = maxDoubleSpeedTime;
                    if (diamondPrice != 0)
                    {
                        ZALBEDORAnalytics.CountEvent("Dia_DoubleSpeed");
                    }
                }
                this.CheckBtnState();
            }
            else
            {
                TipsView.ShowTips(GameConfig.Tip_LackOfDiamonds);
            }
        }
    }

    private void OnBtnCloseClick()
    {
        Singleton<ViewManager>.GetSingleton().CloseView(this.GetViewName());
    }

    /// <summary>
    /// Runs the MainView double-speed tween only if time was added during this opening. Then it
    /// drops the video listener and, after a tutorial purchase, closes step 11 and shows a reward
    /// whose confirm calls DoConsume.
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
        if (this.isBuyDoubleSpeed)
        {
            Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").OpenDoubleSpeedTween();
        }
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);
        if (this.isGuide)
        {
            GameManager.Instance.guideView.CloseGuide(11);
            RewardView.ShowReward("UI_zhuanpan_icon_04", GameConfig.Player_Guide_Reward_Desc, delegate ()
            {
                ViewTools.DoConsume(ItemType.Diamon, GameConfig.Player_Level_Reward_Diamon);
            });
        }
    }

    public override string GetViewName()
    {
        return "DoubleSpeedView";
    }

    /// <summary>
    /// Only a Reward result grants time. Other callback values and null data are ignored.
    /// </summary>
    private void OnViewVideoCallBack(object data)
    {
        if (data == null) return;
        VideoCallBack callBack = (VideoCallBack)data;
        if (callBack == VideoCallBack.Reward)
        {
            this.DoReward();
        }
    }

    /// <summary>
    /// Adds DoubleTime up to the 1800-second cap, like the diamond path, but without a cost. The
    /// purchase flag and analytics are set even when the timer was already full.
    /// </summary>
    private void DoReward()
    {
        int maxDoubleSpeedTime = 1800;
        if (Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime < maxDoubleSpeedTime)
        {
            Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime += GameConfig.DoubleTime;
            this.isBuyDoubleSpeed = true;
            if (Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime > maxDoubleSpeedTime)
            {
                Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime = maxDoubleSpeedTime;
            }
            this.CheckBtnState();
        }
        FlurryTools.m_instance.FlurryLogEvent("AD_DoubleSpeed");
        this.isBuyDoubleSpeed = true;
        ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.AD_DoubleSpeed);
    }
}
