/*
 * Confirmation dialog for clearing all saved data. Yes closes the settings view and this dialog,
 * clears every stored PlayerPrefsTool value, logs the event and reloads the scene given by
 * PlayerPrefsTool.SceneID; No and Close only close the dialog.
 */
using UnityEngine;

public class QuestDataView : ViewBase
{
    #region
    UIButton btnYes;
    UIButton btnNo;
    UIButton btnClose;
    #endregion
    protected override void InitView()
    {
        base.InitView();
        btnClose = transform.Find("btnClose").GetComponent<UIButton>();
        btnYes = transform.Find("GroupButton/btnYES").GetComponent<UIButton>();
        btnNo = transform.Find("GroupButton/btnNO").GetComponent<UIButton>();

        // Handlers are added in InitView rather than in OnRegisterEvent, and OnCancelEvent does
        // not remove them.
        btnYes.onClick.Add(new EventDelegate(OnBtnYesClick));
        // Logs the analytics events for this choice before closing the dialog.
        btnNo.onClick.Add(new EventDelegate(delegate (){
            FlurryTools.m_instance.FlurryLogEvent(UMengPointName.Click_ClearData);
            ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.Click_ClearData);
            OnBtnNoClick();
        }));
        btnClose.onClick.Add(new EventDelegate(OnBtnNoClick));
    }

    public override void OnRegisterEvent()
    {

        base.OnRegisterEvent();
    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();
    }

    void OnBtnYesClick()
    {
        Singleton<ViewManager>.GetSingleton().CloseView("SettingView");
        OnBtnNoClick();
        // Clearing happens after both views are closed, and SceneID is read after ClearAllData has
        // run.
        PlayerPrefsTool.ClearAllData();
        FlurryTools.m_instance.FlurryLogEvent(UMengPointName.Succeed_Clear_Data);
        ZALBEDOR.ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.Succeed_Clear_Data);
        GameManager.Instance.GoToScene(PlayerPrefsTool.SceneID);
    }

    void OnBtnNoClick()
    {
        OnClose();
    }
    /// <summary>
    /// 显示界面
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override string GetViewName()
    {
        return "QuestDataView";
    }
}
