/*
 * Confirmation dialog for leaving the game: the yes button quits the application and the no button
 * only closes the dialog.
 */
using UnityEngine;

public class QuitView : ViewBase
{
    private UIButton btnYes;
    private UIButton btnNo;

    protected override void InitView()
    {
        base.InitView();

        btnYes = transform.Find("GroupButton/btnYes").GetComponent<UIButton>();
        btnNo = transform.Find("GroupButton/btnNo").GetComponent<UIButton>();
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();

        btnYes.onClick.Add(new EventDelegate(OnBtnYesClick));
        btnNo.onClick.Add(new EventDelegate(OnBtnNoClick));
    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();
    }

    private void OnBtnYesClick()
    {
        // Application.Quit has no effect while running inside the Unity editor.
        Application.Quit();
    }

    private void OnBtnNoClick()
    {
        OnClose();
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override string GetViewName()
    {
        return "QuitView";
    }
}
