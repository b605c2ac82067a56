/*
 * Shows one diamond-priced gold boost in the shop and sells it. RefreshItem caches the labels
 * once, then sets the text and works out the gold reward as the per-second gold of the highest
 * reachable item level times the entry's multiplier. A click checks the diamond balance, moves
 * diamonds into gold and total earnings, broadcasts the purchase and logs an analytics event
 * chosen by boostsShopItemType. A one-second coroutine cooldown blocks repeat clicks.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BoostsShopItem : ItemBase
{
    public enum BoostsShopItemType
    {
        Hours_4,
        Day_1,
        Day_2,
    }
    /// <summary>
    /// This public field picks which analytics event a purchase logs, so each shop row instance
    /// must have it set.
    /// </summary>
    public BoostsShopItemType boostsShopItemType;
    private UILabel lblGold;
    private UILabel lblDiamond;
    private UILabel lblDes;
    private UIButton btnDiamond;
    private UILabel lblName;
    private bool isInit;

    private BoostsShopData data;

    private double goldValue;

    protected override void Init()
    {
        base.Init();
        // The isInit guard means repeated RefreshItem calls skip these lookups. Each path must
        // exist under this transform, or Find returns null and GetComponent throws.
        if (!isInit)
        {
            this.lblGold = this.transform.Find("lblGoldNum").GetComponent<UILabel>();
            this.lblDiamond = this.transform.Find("btnBuy/Label").GetComponent<UILabel>();
            this.lblDes = this.transform.Find("lblDes").GetComponent<UILabel>();
            this.btnDiamond = this.transform.Find("btnBuy").GetComponent<UIButton>();
            this.lblName = this.transform.Find("lblName").GetComponent<UILabel>();
            isInit = true;
        }
    }

    protected override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        this.btnDiamond.onClick.Add(new EventDelegate(OnBtnDiamondClick));
    }

    protected override void OnCancelEvent()
    {
        base.OnCancelEvent();
        // Clear removes every click delegate on the button, not only the one added in
        // OnRegisterEvent.
        this.btnDiamond.onClick.Clear();
    }

    public BoostsShopData Data
    {
        get
        {
            return this.data;
        }
        set
        {
            this.data = value;
        }
    }

    public void RefreshItem(BoostsShopData data)
    {
        Init();
        this.Data = data;
        this.lblDes.text = data.Data.des;
        this.lblName.text = data.Data.name;
        this.lblDiamond.text = data.Data.diamond.ToString();

        // The reward is fixed at refresh time, so a purchase grants the value from the last
        // refresh, not the current board. For example, GoldSecond 50 with Multiple 14400 gives
        // 720,000, shown as "720,000" because it is below the 1,000,000 "K" threshold.
        int level = ViewTools.GetAllCellMaxLevel();

        MergeItemData mergeItemData = ModuleManager.GetMergeItemModule().GetDataByLevel(level);

        goldValue = mergeItemData.GoldSecond * data.Multiple;

        this.lblGold.text = ViewTools.GoldToString(goldValue);
    }

    private bool isCD;

    private void OnBtnDiamondClick()
    {
        // Clicks during the one-second cooldown are dropped, so a double tap cannot buy twice.
        if (isCD)
        {
            return;
        }

        // The check uses >=, so a balance exactly equal to the price can buy.
        if (Singleton<PlayerInfo>.GetSingleton().Diamonds >= this.data.Data.diamond)
        {
            Singleton<PlayerInfo>.GetSingleton().Diamonds -= this.data.Data.diamond;
            Singleton<PlayerInfo>.GetSingleton().Gold += goldValue;
            // TotalEarnings grows along with Gold, so boosts count toward lifetime earnings.
            Singleton<PlayerInfo>.GetSingleton().TotalEarnings += goldValue;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnBuyBoostsResult, goldValue);
            this.lblDiamond.text = this.data.Data.diamond.ToString();
            isCD = true;
            StartCoroutine(YieldCDTime());

            switch (boostsShopItemType)
            {
                case BoostsShopItemType.Hours_4:
                    FlurryTools.m_instance.FlurryLogEvent("Dia_Boosts1_4hours");
                    break;
                case BoostsShopItemType.Day_1:
                    FlurryTools.m_instance.FlurryLogEvent("Dia_Boosts2_1day");
                    break;
                case BoostsShopItemType.Day_2:
                    FlurryTools.m_instance.FlurryLogEvent("Dia_Boosts3_2days");
                    break;
            }
        }
        else
        {
            TipsView.ShowTips(GameConfig.Tip_LackOfDiamonds);
        }
    }
    private System.Collections.IEnumerator YieldCDTime()
    {
        yield return new WaitForSeconds(1.0f);
        isCD = false;
    }
}
