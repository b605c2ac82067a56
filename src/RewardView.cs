/*
 * Popup that shows one reward icon with a text line, plays a reward sound, and runs an optional
 * callback when its button is pressed. Callers use the static ShowReward, which opens the view
 * through the view manager and then fills it.
 */
using UnityEngine;

public class RewardView : ViewBase {

    /// <summary>
    /// This flag is static, so it reflects whether any reward popup is open; it is set in OnOpen
    /// and cleared in OnClose.
    /// </summary>
    public static bool isOpen = false;

    private UISprite picRewardIcon;
    private UILabel lblRewardName;
    private UIButton btnReward;

    private System.Action clickEvent;

    public static void ShowReward(string iconName,string text,System.Action clickEvent)
    {
        RewardView view = Singleton<ViewManager>.GetSingleton().OpenView<RewardView>("RewardView");
        view.Show(iconName, text, clickEvent);
    }

    protected override void InitView () {
        base.InitView ();

        btnReward = transform.Find ("btnReward").GetComponent<UIButton> ();
        picRewardIcon = transform.Find ("RewardItem/picItemIcon").GetComponent<UISprite> ();
        lblRewardName = transform.Find ("RewardItem/lblItemNum").GetComponent<UILabel> ();
    }

    public override void OnRegisterEvent () {
        base.OnRegisterEvent ();

        btnReward.onClick.Add (new EventDelegate (OnBtnRewardClick));
    }

    public override void OnCancelEvent () {
        base.OnCancelEvent ();

        // Clear drops every click delegate on the button, not only the one added in
        // OnRegisterEvent.
        btnReward.onClick.Clear ();
    }

    public override void OnOpen () {
        base.OnOpen ();
        isOpen = true;
    }

    public void Show (string iconName, string text, System.Action clickEvent) {
        PlaySoundManager.Instance.PlayAudio("get_Reward");
        this.clickEvent = clickEvent;
        lblRewardName.text = text;
        picRewardIcon.spriteName = iconName;
    }

    public override void OnClose () {
        base.OnClose ();
        isOpen = false;
    }
    /// <summary>
    /// The callback is cleared after it runs, so it fires at most once per Show, and the popup
    /// closes whether or not a callback was given.
    /// </summary>
    private void OnBtnRewardClick () {
        if (clickEvent != null)
        {
            clickEvent();
            clickEvent = null;
        }
        OnClose ();
    }

    public override string GetViewName () {
        return string.Empty;
    }
}
