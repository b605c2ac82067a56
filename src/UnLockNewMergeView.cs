/*
 * Shows a newly reached merge item in two stages. RefreshUI plays the tweens on two copies of the
 * previous level's icon. When the first icon's tweener finishes, OnTweenerEnd, subscribed in
 * InitView, hides them and fills the detail panel with the new item's icon, name, stat bars and
 * the gray icon of the next level. Closing starts guide 4, or else guide 8 if that has not yet
 * played, then runs at most one pending MainView callback, with level-up taking priority over
 * function unlock.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 解锁新物品
/// </summary>
public class UnLockNewMergeView : ViewBase
{
    private GameObject groupNewItem;
    private UISprite picItemIcon;
    private UISprite picNextItemIcon;
    private UILabel lblItemName;
    private UISprite sldEarning;
    private UISprite sldSpeed;

    private UISprite picLastItemIcon1;
    private UISprite picLastItemIcon2;

    private UIButton btnClose;

    private GameObject groupAni;

    public GameObject effect;
    public GameObject effectCaiDai;

    private MergeItemData newItem;

    public UnLockNewMergeView()
    {
    }

    protected override void InitView()
    {
        base.InitView();

        groupNewItem = transform.Find("GroupNewItem").gameObject;
        groupAni = transform.Find("GroupAni").gameObject;

        picItemIcon = transform.Find("GroupNewItem/picItemIcon").GetComponent<UISprite>();
        picNextItemIcon = transform.Find("GroupNewItem/Group_Next/picNextItemIcon").GetComponent<UISprite>();

        picLastItemIcon1 = transform.Find("GroupAni/picItemIcon1").GetComponent<UISprite>();
        // Only the first icon's tweener is subscribed, so the reveal waits on that tween alone.
        EventDelegate.Add(picLastItemIcon1.GetComponent<UITweener>().onFinished, OnTweenerEnd);
        picLastItemIcon2 = transform.Find("GroupAni/picItemIcon2").GetComponent<UISprite>();

        lblItemName = transform.Find("GroupNewItem/lblItemName").GetComponent<UILabel>();
        sldEarning = transform.Find("GroupNewItem/Group_Ability/sliderEarning/picSliderFg").GetComponent<UISprite>();
        sldSpeed = transform.Find("GroupNewItem/Group_Ability/sliderSpeed/picSliderFg").GetComponent<UISprite>();
        btnClose = transform.Find("btnClose").GetComponent<UIButton>();

        effect = transform.Find("GroupNewItem/EffectNewItem").gameObject;
        effectCaiDai = transform.Find("Effect_caidai").gameObject;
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
        effect.SetActive(false);
        effectCaiDai.SetActive(false);
    }

    public void RefreshUI(MergeItemData newItem)
    {
        PlaySoundManager.Instance.PlayAudio("get_HighestDragon", 1f);

        groupAni.gameObject.SetActive(true);

        this.newItem = newItem;
        groupNewItem.gameObject.SetActive(false);

        // The previous level must exist, since its Data is read without a check.
        MergeItemData lastItem = ModuleManager.GetMergeItemModule().GetDataByLevel(newItem.Data.level - 1);

        picLastItemIcon1.spriteName = lastItem.Data.cellIconName;
        picLastItemIcon2.spriteName = lastItem.Data.cellIconName;

        UITweener[] tweener1 = picLastItemIcon1.GetComponents<UITweener>();
        UITweener[] tweener2 = picLastItemIcon2.GetComponents<UITweener>();

        PlayTweener(tweener1);
        PlayTweener(tweener2);


    }

    private void PlayTweener(params UITweener[] tweener)
    {
        for (int i = 0; i < tweener.Length; i++)
        {
            tweener[i].ResetToBeginning(false);
            tweener[i].PlayForward();
        }
    }

    public void OnTweenerEnd()
    {
        groupAni.gameObject.SetActive(false);

        picItemIcon.spriteName = newItem.Data.cellIconName;

        effect.SetActive(true);
        effectCaiDai.SetActive(true);

        lblItemName.text = newItem.Data.name;

        // Stats use a 0..1000 scale: earningValue 250 fills a quarter of the bar.
        sldEarning.fillAmount = newItem.Data.earningValue / 1000f;
        sldSpeed.fillAmount = newItem.Data.speedValue / 1000f;

        MergeItemData nextItem = ModuleManager.GetMergeItemModule().GetDataByLevel(newItem.Data.level + 1);

        // At the top level there is no next item, so the preview icon is hidden.
        if (nextItem != null)
        {
            picNextItemIcon.gameObject.SetActive(true);
            picNextItemIcon.spriteName = nextItem.Data.grayIconName;
        }
        else
        {
             picNextItemIcon.gameObject.SetActive(false);
        }

        groupNewItem.gameObject.SetActive(true);

        ViewTools.PlayTweenElement(null, groupNewItem.transform, TweentriggerType._selected, 0);
    }

    /// <summary>
    /// Hides the ribbon effect 2 s after it is started as a coroutine.
    /// </summary>
    public IEnumerator CloseEffectCaiDai()
    {
        yield return new WaitForSeconds(2.0f);
        effectCaiDai.SetActive(false);
    }

    public override void OnClose()
    {
        base.OnClose();
        // At most one guide starts per close, and guide 8 only once guide 4 has played.
        if (!GameManager.Instance.guideView.GetUserGuide(4).IsPlay)
        {
            GameManager.Instance.guideView.StartGuide(4);
        }
        else if (!GameManager.Instance.guideView.GetUserGuide(8).IsPlay)
        {
            GameManager.Instance.guideView.StartGuide(8);
        }
        // Each callback is cleared after it runs, so it fires only once.
        if (Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").openLevelUpViewEvent != null)
        {
            Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").openLevelUpViewEvent(Singleton<PlayerInfo>.GetSingleton().Level);
            Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").openLevelUpViewEvent = null;
        }
        else if (Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShowFunctionUnLockTweenEvent != null)
        {
            Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShowFunctionUnLockTweenEvent();
            Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShowFunctionUnLockTweenEvent = null;
        }
    }
    public override string GetViewName()
    {
        return "UnLockNewMergeView";
    }
}
