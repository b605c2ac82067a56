/*
 * Shows the boosts shop. Init binds three child item components once. Each open fills them from
 * the boosts shop module's list. While its events are registered, each buy-boosts result becomes a
 * reward popup showing the gold gained.
 */
using UnityEngine;

public class BoostsShopView : ViewBase {


    private bool isOpen = false;

    BoostsShopItem[] boostsShopItems = new BoostsShopItem[3];
    protected override void InitView()
    {
        boostsShopItems[0] = transform.Find("GroupList/Grid/BoostsShopItem").GetComponent<BoostsShopItem>();
        boostsShopItems[1] = transform.Find("GroupList/Grid/BoostsShopItem1").GetComponent<BoostsShopItem>();
        boostsShopItems[2] = transform.Find("GroupList/Grid/BoostsShopItem2").GetComponent<BoostsShopItem>();

        base.InitView();
    }

    public override void OnOpen()
    {
        base.OnOpen();

        // List entry i always goes to slot i, so the module's list order decides which slot shows
        // which boost.
        for (int i = 0; i < ModuleManager.GetBoostsShopModule().listData.Count; i++)
        {
            boostsShopItems[i].RefreshItem(ModuleManager.GetBoostsShopModule().listData[i]);
        }
    }


    public override void OnCancelEvent()
    {
        base.OnCancelEvent();
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnBuyBoostsResult, OnBuyBoostsResult);
    }
    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();

        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnBuyBoostsResult, OnBuyBoostsResult);
    }

    private void OnBuyBoostsResult(object value)
    {
        // The event value is cast to double and formatted as gold with a leading plus sign. The
        // popup's button callback does nothing.
        RewardView.ShowReward("UI_Icon_22", "+" + ViewTools.GoldToString((double)value),OnBtnRewardClick);
    }

    private void OnBtnRewardClick()
    {
    }

}
