/*
 * Hosts a menu that switches between three child views, the quests view, the boosts shop and the
 * turntable, through bottom buttons and a horizontally paged scroll view. A button click, or the
 * Function value passed to OnOpen, closes whichever child view is active and opens the chosen one
 * through ViewManager. CheckFunctionUnLock decides from GameManager's unlock table whether the
 * button bar and dragging are available, and reruns on every unlock event while the menu is open.
 * Update keeps the button highlight in step with the scroll view while it is dragged, and can also
 * slide the scroll view toward a target clip offset and position.
 */
using UnityEngine;
using System.Collections;

public class MenuView : ViewBase {

    #region 主界面切换相关
    Transform turntableRoot;
    Transform boostsShopRoot;
    TweenPosition twnButtonBg;
    UIButton btnQuests;
    UIButton btnSpin;
    UIButton btnBoosts;
    UIButton btnMember;
    UILabel lblQuests;
    UILabel lblSpin;
    UILabel lblBoosts;
    UILabel lblMember;
    UIScrollView scrollView;
    UICenterOnChild centerOnChild;
    GameObject groupButton;

    UIDragScrollView[] menuDragScrollViews;

    float gridCellWidth;
    float bottomBtnCellWidth;
    float cellValue;
    MenuViewBase nowOpenView;

    /// <summary>
    /// Number of unlocked functions among Spin, Boosts and Quests, recounted from zero by each
    /// CheckFunctionUnLock call; two or more turns on the button bar and dragging.
    /// </summary>
    int functionCount;

    #endregion

    protected override void InitView() {
        base.InitView();
        turntableRoot = transform.Find("TurntableRoot");
        boostsShopRoot = transform.Find("BoostsShopRoot");
        groupButton = transform.Find("GroupButton").gameObject;
        twnButtonBg = transform.Find("GroupButton/picButtonBg").GetComponent<TweenPosition>();
        btnQuests = transform.Find("GroupButton/btnQuests").GetComponent<UIButton>();
        lblQuests = transform.Find("GroupButton/btnQuests/lblName").GetComponent<UILabel>();
        btnSpin = transform.Find("GroupButton/btnSpin").GetComponent<UIButton>();
        lblSpin = transform.Find("GroupButton/btnSpin/lblName").GetComponent<UILabel>();
        btnBoosts = transform.Find("GroupButton/btnBoosts").GetComponent<UIButton>();
        lblBoosts = transform.Find("GroupButton/btnBoosts/lblName").GetComponent<UILabel>();
        btnMember = transform.Find("GroupButton/btnMember").GetComponent<UIButton>();
        lblMember = transform.Find("GroupButton/btnMember/lblName").GetComponent<UILabel>();
        scrollView = transform.Find("Scroll View").GetComponent<UIScrollView>();
        centerOnChild = transform.Find("Scroll View/Grid").GetComponent<UICenterOnChild>();
        // Every UIDragScrollView under this view is collected once, so dragging can be switched on
        // or off for all pages together.
        menuDragScrollViews = transform.GetComponentsInChildren<UIDragScrollView>();
        gridCellWidth = scrollView.GetComponentInChildren<UIGrid>().cellWidth;
        bottomBtnCellWidth = 205f;
        // Ratio of one grid page to one fixed 205-wide button slot; with an 820-wide grid cell
        // this is 4, so 40 units of scroll move the highlight 10 units.
        cellValue = gridCellWidth / bottomBtnCellWidth;
    }

    public override void OnRegisterEvent() {
        base.OnRegisterEvent();
        scrollView.onDragStarted += OnDragStart;
        scrollView.onStoppedMoving += OnDragFinish;
        centerOnChild.onCenter += OnCenter;
        btnQuests.onClick.Add(new EventDelegate(OnBtnQuestsClick));
        btnSpin.onClick.Add(new EventDelegate(OnBtnSpinClick));
        btnMember.onClick.Add(new EventDelegate(OnBtnMemberClick));
        btnBoosts.onClick.Add(new EventDelegate(OnBtnBoostsClick));
        transform.Find("btnClose").GetComponent<UIButton>().onClick.Add(new EventDelegate(OnBtnCloseClick));

    }

    public override void OnCancelEvent() {
        base.OnCancelEvent();
        scrollView.onDragStarted -= OnDragStart;
        scrollView.onStoppedMoving -= OnDragFinish;
        centerOnChild.onCenter -= OnCenter;
        btnQuests.onClick.Clear();
        btnSpin.onClick.Clear();
        btnMember.onClick.Clear();
        btnBoosts.onClick.Clear();
    }

    public override void OnOpen(object value) {
        base.OnOpen();
        // Paired with the RemoveListenerTrigger call in OnClose, so unlock events only reach this
        // view between open and close.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnFunctionUnLock, OnFunctionUnLock);
        // One above this view's own panel depth, so the scrolled pages draw over the menu's panel.
        scrollView.panel.depth = transform.GetComponent<UIPanel>().depth + 1;
        CheckFunctionUnLock();
        // Opening is deferred by one frame through the coroutine, so the child view opens after
        // the rest of this frame's open work.
        StartCoroutine(YieldOpenView(value));
    }
    IEnumerator YieldOpenView(object value) {
        yield return null;
        OpenView(value);
    }

    void CheckFunctionUnLock() {
        functionCount = 0;
        // Each unlocked function adds one to the count and activates its own button; a locked one
        // is not deactivated here, so its button keeps whatever active state it already had.
        if (GameManager.Instance.FunctionsTable[Function.Spin].isUnLock) {
            functionCount += 1;
            btnSpin.gameObject.SetActive(GameManager.Instance.FunctionsTable[Function.Spin].isUnLock);
        }

        if (GameManager.Instance.FunctionsTable[Function.Boosts].isUnLock) {
            functionCount += 1;
            btnBoosts.gameObject.SetActive(GameManager.Instance.FunctionsTable[Function.Boosts].isUnLock);
        }

        if (GameManager.Instance.FunctionsTable[Function.Quests].isUnLock) {
            functionCount += 1;
            btnQuests.gameObject.SetActive(GameManager.Instance.FunctionsTable[Function.Quests].isUnLock);
        }
        // With two or more unlocked, all three buttons are shown, locked or not; for example Spin
        // and Quests unlocked give a count of 2, and the Boosts button appears too. The member
        // button is never changed here.
        if (functionCount >= 2) {
            btnQuests.gameObject.SetActive(true);
            btnBoosts.gameObject.SetActive(true);
            btnSpin.gameObject.SetActive(true);
        }
        // Below two, the bar is hidden and every drag script is disabled, so the single open page
        // cannot be scrolled away.
        groupButton.SetActive(functionCount >= 2);
        for (int i = 0; i < menuDragScrollViews.Length; i++) {
            menuDragScrollViews[i].enabled = functionCount >= 2;
        }
    }

    /// <summary>
    /// Recounts everything from the unlock table instead of acting on the unlocked function alone.
    /// </summary>
    void OnFunctionUnLock(object value) {
        Function function = (Function)value;
        CheckFunctionUnLock();
    }

    /// <summary>
    /// The value must box a Function; Quests and Spin open their own views, and every other value
    /// falls through to the boosts shop.
    /// </summary>
    void OpenView(object value) {
        switch ((Function)value) {
            case Function.Quests: OnBtnQuestsClick(); break;
            case Function.Spin: OnBtnSpinClick(); break;
            default: OnBtnBoostsClick(); break;
        }
    }
    #region 右侧按钮点击事件




    void OnBtnQuestsClick() {
        // Closing the other child views first leaves at most one of the three open at a time.
        CloseAllView();
        Singleton<ViewManager>.GetSingleton().OpenView<QuestsView>("QuestsView");
    }
    void OnBtnBoostsClick() {
        CloseAllView();
        Singleton<ViewManager>.GetSingleton().OpenView<BoostsShopView>("BoostsShopView");
    }
    void OnBtnSpinClick() {
        CloseAllView();
        Singleton<ViewManager>.GetSingleton().OpenView<TurntableView>("TurntableView");
    }
    void OnBtnMemberClick() {
    }

    void OnBtnCloseClick() {
        OnClose();
    }

    #endregion
    void OnBtnAddDiamondClick() {
    }

    void Update() {
        // While dragging, the highlight moves against the scroll by the per-frame change divided
        // by cellValue; storing the last x each frame keeps the change per frame rather than
        // cumulative.
        if (isDrag) {
            float scrollViewPosx = scrollView.transform.localPosition.x;
            float scrollViewPosOffset = (scrollViewPosx - scrollViewLastPosX) / cellValue;
            twnButtonBg.transform.localPosition =new Vector3( twnButtonBg.transform.localPosition.x - scrollViewPosOffset, twnButtonBg.transform.localPosition.y,0);
            scrollViewLastPosX = scrollViewPosx;
        }
        if (isScrollViewSlider) {

            // The spring is disabled so it does not pull the panel back while the clip offset is
            // moved by hand.
            if (scrollView.GetComponent<SpringPanel>() != null) {
                scrollView.GetComponent<SpringPanel>().enabled = false;
            }
            // scrollViewSliderSpeed is in units per second, scaled here by the frame time.
            float speed = scrollViewSliderSpeed * Time.deltaTime;
            // The clip offset steps toward its target; once it reaches or passes it, both offset
            // and position snap to their targets, the slide stops and dragging and centering come
            // back.
            if (targetScrollViewClipOffsetX > scrollView.panel.clipOffset.x) {
                scrollView.panel.clipOffset = new Vector2(scrollView.panel.clipOffset.x + speed, scrollView.panel.clipOffset.y);
                if (scrollView.panel.clipOffset.x >= targetScrollViewClipOffsetX) {
                    scrollView.panel.clipOffset = new Vector2(targetScrollViewClipOffsetX, scrollView.panel.clipOffset.y);
                    scrollView.transform.localPosition = new Vector2(targetScrollViewPosX, scrollView.transform.localPosition.y);
                    isScrollViewSlider = false;
                    for (int i = 0; i < menuDragScrollViews.Length; i++) {
                        menuDragScrollViews[i].enabled = true;
                    }
                    centerOnChild.enabled = true;
                }
            } else if (targetScrollViewClipOffsetX < scrollView.panel.clipOffset.x) {
                scrollView.panel.clipOffset = new Vector2(scrollView.panel.clipOffset.x - speed, scrollView.panel.clipOffset.y);
                if (scrollView.panel.clipOffset.x <= targetScrollViewClipOffsetX) {
                    scrollView.panel.clipOffset = new Vector2(targetScrollViewClipOffsetX, scrollView.panel.clipOffset.y);
                    scrollView.transform.localPosition = new Vector2(targetScrollViewPosX, scrollView.transform.localPosition.y);
                    isScrollViewSlider = false;
                    for (int i = 0; i < menuDragScrollViews.Length; i++) {
                        menuDragScrollViews[i].enabled = true;
                    }
                    centerOnChild.enabled = true;
                }
            } else {
                // With the clip offset already on target, dragging and centering are re-enabled
                // but the slide flag stays set.
                for (int i = 0; i < menuDragScrollViews.Length; i++) {
                    menuDragScrollViews[i].enabled = true;
                }
                centerOnChild.enabled = true;
            }
            // The position steps by the same amount toward its own target, with no snapping in
            // this part.
            if (targetScrollViewPosX > scrollView.transform.localPosition.x) {
                scrollView.transform.localPosition = new Vector2(scrollView.transform.localPosition.x + speed, scrollView.transform.localPosition.y);
            } else if (targetScrollViewPosX < scrollView.transform.localPosition.x) {
                scrollView.transform.localPosition = new Vector2(scrollView.transform.localPosition.x - speed, scrollView.transform.localPosition.y);
            }
            // Kept in sync so that a drag starting later does not count the slide's motion as drag
            // movement.
            scrollViewLastPosX = scrollView.transform.localPosition.x;
        }
    }

    public float scrollViewSliderSpeed;
    float targetScrollViewPosX;
    /// <summary>
    /// 裁剪 偏移量
    /// </summary>
    float targetScrollViewClipOffsetX;
    bool isDrag;
    float scrollViewLastPosX;
    bool isScrollViewSlider;
    /// <summary>
    /// Closes any open child view, runs the quest completion check and stops listening for unlocks.
    /// </summary>
    public override void OnClose() {
        base.OnClose();
        CloseAllView();
        ViewTools.CheckQuestsIsComplete();
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnFunctionUnLock, OnFunctionUnLock);
    }

    public override string GetViewName() {
        return string.Empty;

    }

    void CloseAllView() {
        // A child view is closed only if ViewManager returns it and it is active; views never
        // created are skipped.
        foreach (string name in new string[] { "QuestsView", "BoostsShopView", "TurntableView" }) {
            ViewBase view = Singleton<ViewManager>.GetSingleton().GetView<ViewBase>(name);
            if (view != null && view.gameObject.activeSelf) {
                Singleton<ViewManager>.GetSingleton().CloseView(name);
            }
        }
    }

    void OnDragStart() {
        isDrag = true;
    }

    /// <summary>
    /// Called on onStoppedMoving, so highlight tracking goes on until the scroll view stops moving,
    /// not only while the finger is down.
    /// </summary>
    void OnDragFinish() {
        isDrag = false;
    }

    void OnCenter(GameObject objCenter) {
        if (nowOpenView == null) {
            return;
        }
        MenuViewBase newOpenView = objCenter.GetComponentInChildren<MenuViewBase>();
    }
}
