/*
 * One daily quest of the quests page: its text, progress and reward. Its button, enabled once the
 * quest is complete, pays the reward and marks the quest received.
 */
using UnityEngine;

/// <summary>
/// Init looks up the child widgets, and OnRegisterEvent and OnCancelEvent add and remove the click
/// handler. OnRefresh stores the quest and redraws it. It must run before any click, because
/// OnBtnReceiveClick reads Data. A click credits the player and saves the received flag. It then
/// raises the reward and list-refresh events and calls ViewTools.CheckQuestsIsComplete.
/// </summary>
public class QuestsItem : ItemBase
{
    public QuestsData Data;

    private UILabel lblDes;

    private UILabel lblCount;

    private UISprite picSlider;

    private UISprite picReward;

    private UILabel lblReward;

    private UIButton btnReceive;

    protected override void Init()
    {
        base.Init();
        // Paths are relative to this item; a renamed child makes Find return null and this line
        // throw.
        lblDes = transform.Find("lblDes").GetComponent<UILabel>();
        lblCount = transform.Find("Slider/lblCount").GetComponent<UILabel>();
        picSlider = transform.Find("Slider/picFg").GetComponent<UISprite>();
        picReward = transform.Find("picReward").GetComponent<UISprite>();
        lblReward = transform.Find("picReward/lblReward").GetComponent<UILabel>();
        btnReceive = transform.Find("btnReceive").GetComponent<UIButton>();
    }

    protected override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        btnReceive.onClick.Add(new EventDelegate(OnBtnReceiveClick));
    }

    protected override void OnCancelEvent()
    {
        base.OnCancelEvent();
        // Clear drops every click delegate on the button, including any added elsewhere.
        btnReceive.onClick.Clear();
    }

    public void OnRefresh(QuestsData data)
    {
        Data = data;
        lblDes.text = data.Data.des;
        lblCount.text = string.Format("{0}/{1}", data.NowCount, data.Data.count);
        // The float cast keeps the ratio fractional: 3 of 5 gives 0.6, where integer division
        // would give 0.
        picSlider.fillAmount = (float)data.NowCount / data.Data.count;
        picReward.spriteName = data.RewardType == CurrencyType.Gold ? GameConfig.GoldIconName : GameConfig.DiamondsIconName;
        lblReward.text = string.Format("+{0}", data.RewardValue);
        btnReceive.isEnabled = data.IsComplete && !data.IsReceive;
    }

    void OnBtnReceiveClick()
    {
        if (Data.RewardType == CurrencyType.Gold)
        {
            Singleton<PlayerInfo>.GetSingleton().Gold += Data.RewardValue;
            // Only gold rewards also count toward TotalEarnings.
            Singleton<PlayerInfo>.GetSingleton().TotalEarnings += Data.RewardValue;
        }
        else
        {
            Singleton<PlayerInfo>.GetSingleton().Diamonds += Data.RewardValue;
        }
        // Saved before the events fire, so their handlers already read this quest as received.
        Data.IsReceive = true;
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnReceiveQuestsReward, Data);
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnRefreshQuestsList, null);
        ViewTools.CheckQuestsIsComplete();
    }
}
