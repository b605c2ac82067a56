/*
 * A placeholder popup with a single close button. The button is hooked to the inherited OnClose
 * when events register, and cleared when they are cancelled.
 */
using UnityEngine;

public class ComingSoonView : ViewBase
{
    private UIButton btnClose;

    protected override void InitView()
    {
        base.InitView();
        this.btnClose = base.transform.Find("btnClose").GetComponent<UIButton>();
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        this.btnClose.onClick.Add(new EventDelegate(OnClose));
    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();
        this.btnClose.onClick.Clear();
    }

    public override string GetViewName()
    {
        return "ComingSoonView";
    }
}
