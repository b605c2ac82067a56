/*
 * Career panel showing the player's level, diamonds and gold. Two tab buttons switch between an
 * options child view and a stats child view, and another button opens the gift shop. On open it
 * subscribes to gold and diamond change events, selects the options tab and fills the labels from
 * the player singleton. On close it unsubscribes. Button listeners are attached and cleared
 * through the register and cancel overrides.
 */
using UnityEngine;

public class CareerView : ViewBase {

    //金币数量
    private UILabel lblGoldValue;
    //钻石数量
    private UILabel lblDiamondValue;
    //增加钻石按钮
    private UIButton btnAddDiamond;
    private UIButton btnClose;
    private UIButton btnStats;
    private UIButton btnSetting;

    //等级
    private UILabel lblLevel;

    private OptionsView optionsView;
    private StatsView statsView;

    //按钮的引用
    private UISprite picSettingIcon;
    private UISprite picStatsIcon;

    protected override void InitView()
    {
        base.InitView();
        lblGoldValue = transform.Find("GroupUp/lblGoldValue").GetComponent<UILabel>();
        lblDiamondValue = transform.Find("GroupUp/lblDiamondsValue").GetComponent<UILabel>();
        btnAddDiamond = transform.Find("GroupUp/btnAddDiamond").GetComponent<UIButton>();

        btnClose = transform.Find("btnClose").GetComponent<UIButton>();
        btnStats = transform.Find("GroupButton/btnInfo").GetComponent<UIButton>();
  
        btnSetting = transform.Find("GroupButton/btnSetting").GetComponent<UIButton>();
        lblLevel = transform.Find("GroupInfo/picLevelBg/lblLevel").GetComponent<UILabel>();

       

        
        optionsView = transform.Find("GroupView/OptionsView").GetComponent<OptionsView>();
        statsView = transform.Find("GroupView/StatsView").GetComponent<StatsView>();

        picSettingIcon = transform.Find("GroupButton/btnSetting/picIcon").GetComponent<UISprite>();
        picStatsIcon = transform.Find("GroupButton/btnInfo/picIcon").GetComponent<UISprite>();
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
        btnAddDiamond.onClick.Add(new EventDelegate(OnBtnAddDiamondClick));
        btnStats.onClick.Add(new EventDelegate(OnBtnStatsClick));
        
        btnSetting.onClick.Add(new EventDelegate(OnBtnSettingClick));

    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();

        btnClose.onClick.Clear();
        btnAddDiamond.onClick.Clear();
        btnStats.onClick.Clear();
      
        btnSetting.onClick.Clear();
    }

    public override void OnOpen()
    {
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);
        // Every open starts on the options tab, which also sets both tab icons.
        OnBtnSettingClick();

        lblLevel.text = Singleton<PlayerInfo>.GetSingleton().Level.ToString();
        lblDiamondValue.text = Singleton<PlayerInfo>.GetSingleton().Diamonds.ToString();
        lblGoldValue.text = ViewTools.GoldToString( Singleton<PlayerInfo>.GetSingleton().Gold);
        base.OnOpen();
    }

    public override void OnClose()
    {
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);
        base.OnClose();
    }

    private void OnBtnStatsClick()
    {
        // The two tab icons always get opposite sprite variants: stats _b with settings _a here,
        // and the reverse in OnBtnSettingClick.
        picStatsIcon.spriteName = "UI_button_18_b";
        picSettingIcon.spriteName = "UI_button_19_a";

        // The selected child view opens before the other one closes.
        statsView.OnOpen();
        optionsView.OnClose();
    }

   

    private void OnBtnSettingClick()
    {
        picStatsIcon.spriteName = "UI_button_18_a";
        picSettingIcon.spriteName = "UI_button_19_b";
        statsView.OnClose();
        optionsView.OnOpen();
    }

    private void OnGoldChange(object value)
    {
        // The gold event carries an object array of three doubles (old, added and new, in that
        // order). The label animation receives all three.
        object[] values = (object[])value;
        double oldGold = (double)values[0];
        double addGold = (double)values[1];
        double newGold = (double)values[2];
        GameManager.Instance.OnGoldLabelAni(lblGoldValue, oldGold, addGold, newGold);

    }

    private void OnDiamondsChange(object value)
    {

        // Diamond events carry the new total as an int, written straight to the label without
        // animation.
        int diamonds = (int)value;
        lblDiamondValue.text = diamonds.ToString();
      
    }
    public override string GetViewName()
    {
        return string.Empty;
    }

    private void OnBtnCloseClick()
    {

        OnClose();
    }

    private void OnBtnAddDiamondClick()
    {
        // Opens the gift shop through ViewManager by name. This panel stays open underneath.
        Singleton<ViewManager>.GetSingleton().OpenView<ShopGiftView>("ShopGiftView");
    }

}
