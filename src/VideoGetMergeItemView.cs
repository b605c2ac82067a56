/*
 * Shows a merge item granted by a video: RefreshUI looks the item up by id and fills its icon,
 * name and two stat bars; opening plays a sound, and the close button runs OnClose.
 */
using UnityEngine;

/// <summary>
/// 看视频获得开饭龙界面
/// </summary>
public class VideoGetMergeItemView : ViewBase
{
    private UILabel lblName;
    private UISprite picIcon;
    private UISprite sldEarning;
    private UISprite sldSpeed;
    private UIButton btnClose;
    private UIPanel infoPanel;
    private UIPanel effectPanel;
    private UIPanel panel;

    protected override void InitView()
    {
        base.InitView();

        lblName = transform.Find("GroupInfo/lblName").GetComponent<UILabel>();
        picIcon = transform.Find("GroupInfo/picIcon").GetComponent<UISprite>();
        sldEarning = transform.Find("GroupInfo/Group_Ability/sliderEarning/picSliderFg").GetComponent<UISprite>();
        sldSpeed = transform.Find("GroupInfo/Group_Ability/sliderSpeed/picSliderFg").GetComponent<UISprite>();
        btnClose = transform.Find("btnClose").GetComponent<UIButton>();
        panel = transform.GetComponent<UIPanel>();
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        btnClose.onClick.Add(new EventDelegate(OnClose));
    }
    public override void OnCancelEvent()
    {
        base.OnCancelEvent();

        btnClose.onClick.Clear();
    }
    public override void OnOpen()
    {
        base.OnOpen();

        PlaySoundManager.Instance.PlayAudio("Video_Open", 1f);
    }

    public void RefreshUI(int itemID)
    {
        // itemData.Data is read without a check, so itemID must name an existing item.
        MergeItemData itemData = ModuleManager.GetMergeItemModule().GetDataByID(itemID);
        picIcon.spriteName = itemData.Data.cellIconName;

        lblName.text = itemData.Data.name;

        // Same 0..1000 scale as the unlock view: speedValue 500 fills half the bar.
        sldEarning.fillAmount = itemData.Data.earningValue / 1000f;
        sldSpeed.fillAmount = itemData.Data.speedValue / 1000f;
    }

    public override void OnClose()
    {
        base.OnClose();
    }
    public override string GetViewName()
    {
        return "VideoGetMergeItemView";
    }
}
