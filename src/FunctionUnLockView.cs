/*
 * Shows a one-off popup announcing that a Function has been unlocked. OnOpen looks up the
 * function's icon through GameManager, plays a sound and sets a banner text for the four known
 * functions. Closing hands the icon name to MainView so it can animate the icon into place.
 */
using UnityEngine;

public class FunctionUnLockView : ViewBase
{
    private UISprite picIcon;
    private UIButton btnClose;
    private UILabel lblText;
    private string iconName;

    protected override void InitView()
    {
        base.InitView();
        this.picIcon = base.transform.Find("GroupUnLockFunction/picIcon").GetComponent<UISprite>();
        this.btnClose = base.transform.Find("GroupBackGround/picMask").GetComponent<UIButton>();
        this.lblText = base.transform.Find("GroupUnLockFunction/lblText").GetComponent<UILabel>();
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        this.btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();
        this.btnClose.onClick.Clear();
    }

    public override void OnOpen(object value)
    {
        base.OnOpen(value);
        // The open argument must be a boxed Function value, or this cast fails.
        Function function = (Function)value;
        FunctionUnLock functionUnLock = GameManager.Instance.GetFunctionUnLock(function);
        // When no unlock entry is found, iconName keeps whatever value an earlier opening left in
        // the field.
        if (functionUnLock != null)
        {
            this.iconName = functionUnLock.iconName;
        }
        this.picIcon.spriteName = this.iconName;
        PlaySoundManager.Instance.PlayAudio("function_Unlock", 1f);
        // Functions outside these four cases leave the label showing its previous text.
        switch (function)
        {
            case Function.Boosts:
                this.lblText.text = "BOOSTS UNLOCK!";
                break;
            case Function.Spin:
                this.lblText.text = "SPIN UNLOCK!";
                break;
            case Function.Quests:
                this.lblText.text = "QUESTS UNLOCK!";
                break;
            case Function.NewScene:
                this.lblText.text = "NEWSCENE UNLOCK!";
                break;
        }
    }

    /// <summary>
    /// Closes through this view's own OnClose and then passes the stored icon name to MainView's
    /// unlock tween.
    /// </summary>
    private void OnBtnCloseClick()
    {
        this.OnClose();
        Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShowFunctionUnLockTween(this.iconName);
    }
}
