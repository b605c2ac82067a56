/*
 * Drives one board tile that shows a creature at a level. RefreshItem sets the icon offset, sprite
 * and level label, and for a boxed tile it picks a box sprite and starts a four-second timer that
 * opens the box. A tap does one of two things: it stops that timer and opens the box at once, or,
 * on a tile in the run state, it clears that state, moves the tutorial on and raises a removal
 * event. OnMerge looks up the next level's data, announces and records newly unlocked tiers, then
 * refreshes the tile in place. OpenBox only plays the box tween, and OpenIcon then reveals the
 * creature and resets the tap latch.
 */
using System.Collections;
using UnityEngine;
using ZALBEDOR;

public class MergeItem : ItemBase
{
    public UISprite picIcon;

    private UILabel lblLevel;

    public MergeItemData mergeItemData;

    private UISprite picMask;

    private UIButton btnClick;

    private GameObject objBox;

    private UISprite picBox;

    public ItemDragDrop dragItem;

    /// <summary>
    /// Cell index of the parent cell, copied on every refresh, and -1 until the first refresh.
    /// </summary>
    public int dragIndex = -1;

    private UISprite picTweenIcon1;

    private UISprite picTweenIcon2;

    public bool isRunState;

    private GameObject objEffect;

    public bool isBox;

    /// <summary>
    /// Handle of the pending delayed opening, kept so that a tap can stop the timer before it
    /// fires.
    /// </summary>
    private Coroutine openBoxCoroutine;

    protected override void Start()
    {
        base.Start();
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDragItemStart, OnDragItemStart);
    }

    protected override void Init()
    {
        base.Init();
        picIcon = transform.Find("picIcon").GetComponent<UISprite>();
        lblLevel = transform.Find("lblLevel").GetComponent<UILabel>();
        picMask = transform.Find("picMask").GetComponent<UISprite>();
        picBox = transform.Find("picBox/picBox_Image").GetComponent<UISprite>();
        objBox = transform.Find("picBox").gameObject;
        EventDelegate.Add(objBox.GetComponent<UITweener>().onFinished, OpenIcon);
        picTweenIcon1 = transform.Find("picTweenIcon1").GetComponent<UISprite>();
        picTweenIcon2 = transform.Find("picTweenIcon2").GetComponent<UISprite>();
        dragItem = GetComponent<ItemDragDrop>();
        btnClick = transform.GetComponent<UIButton>();
        objEffect = transform.Find("Effect_GoldShan").gameObject;
        // Set through the property, so the drag component, the mask and the icon tint are reset
        // along with the field.
        IsRunState = false;
    }

    protected override void OnRegisterEvent()
    {
        base.OnRegisterEvent();
        btnClick.onClick.Add(new EventDelegate(OnBtnBackClick));
    }

    protected override void OnCancelEvent()
    {
        base.OnCancelEvent();
        btnClick.onClick.Clear();
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDragItemStart, OnDragItemStart);
    }

    public bool IsBox
    {
        get
        {
            return isBox;
        }
        set
        {
            isBox = value;
        }
    }

    public void RefreshItem(MergeItemData mergeItemData, bool isBox, bool isBuy, bool isGolden)
    {
        Vector3 iconPos;
        // The level selects an icon offset at index level-1 of the GameManager list, and levels
        // past its end fall back to zero. For example, with 10 entries, level 10 uses entry 9 and
        // level 11 gets a zero offset.
        if (mergeItemData.Data.level - 1 >= GameManager.Instance.listCellDrogonPos.Count)
        {
            iconPos = Vector3.zero;
        }
        else
        {
            iconPos = GameManager.Instance.listCellDrogonPos[mergeItemData.Data.level - 1];
        }
        picIcon.transform.localPosition = iconPos;
        // Reads the parent CellItem, so the tile must already sit under a cell when it is
        // refreshed.
        dragIndex = GetCellItem.CellIndex;
        this.mergeItemData = mergeItemData;
        picIcon.gameObject.SetActive(!isBox);
        picIcon.spriteName = mergeItemData.Data.cellIconName;
        lblLevel.text = mergeItemData.Data.level.ToString();
        IsBox = isBox;
        if (isBox)
        {
            objBox.SetActive(true);
            // A bought box takes priority over a golden one, and the golden effect is only toggled
            // for boxes that were not bought.
            if (isBuy)
            {
                picBox.spriteName = "UI_Icon_18";
            }
            else
            {
                objEffect.SetActive(isGolden);
                if (isGolden)
                {
                    picBox.spriteName = "UI_Icon_11";
                }
                else
                {
                    picBox.spriteName = "UI_Icon_17";
                }
            }
            // Every boxed refresh starts a new timer, and the stored handle lets a tap cancel it.
            openBoxCoroutine = StartCoroutine(YieldOpenBox());
        }
        else
        {
            objBox.SetActive(false);
        }
    }

    public CellItem GetCellItem
    {
        get
        {
            // Looked up on every read rather than cached, so it follows the tile's current parent.
            return transform.parent.GetComponent<CellItem>();
        }
    }

    public bool IsRunState
    {
        get
        {
            return isRunState;
        }
        set
        {
            isRunState = value;
            // The run state disables dragging, shows the mask and greys the icon to 152/255 (about
            // 0.6) per channel. Leaving the state restores full white.
            dragItem.enabled = !isRunState;
            picMask.gameObject.SetActive(isRunState);
            if (isRunState)
            {
                var gray = 152 / 255f;
                picIcon.color = new Color(gray, gray, gray);
            }
            else
            {
                picIcon.color = new Color(1, 1, 1);
            }
        }
    }

    public void OnMerge()
    {
        picIcon.alpha = 1;
        // Asks for the data one level higher. A null result means there is no further level, and
        // the merge then only restores the icon's alpha.
        MergeItemData nextMergeData = ModuleManager.GetMergeItemModule().GetDataByLevel(mergeItemData.Data.level + 1);
        if (nextMergeData != null)
        {
            GameManager.Instance.OnMergeItem(null);
            // Only a level above the player's highest unlocked level triggers the announcement,
            // the analytics events and the scene check.
            if (nextMergeData.Data.level > Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel)
            {
                // If the new level equals the level of the last entry in listData, a coming-soon
                // prompt opens two seconds later, on top of the unlock view.
                if (nextMergeData.Data.level == ModuleManager.GetMergeItemModule().listData[ModuleManager.GetMergeItemModule().listData.Count - 1].Data.level)
                {//已是最高等级 提示coming soon
                    StartCoroutine(YieldOpenPrompt());
                }
                var unLockView = Singleton<ViewManager>.GetSingleton().OpenView<UnLockNewMergeView>("UnLockNewMergeView", null);
                unLockView.RefreshUI(ModuleManager.GetMergeItemModule().GetDataByLevel(nextMergeData.Data.level));
                // Raising the stored maximum means the same level is not announced again on a
                // later merge.
                Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel = nextMergeData.Data.level;
                FlurryTools.m_instance.FlurryLogEvent(string.Format("Dragon_Level_{0}_Num", nextMergeData.Data.level));
                ZALBEDORAnalytics.GameQuestEvent(ZALBEDORPoint.LevelDragon, "1", nextMergeData.Data.level);
                GameManager.Instance.CheckSceneOpen();
            }
            PlaySoundManager.Instance.PlayAudio("get_MergeDragon", 1f);
            PoolManager.instance.poolEffect.DoSpawnNew(GameConfig.Effect_NewItem, this.transform, new Vector3(0, 25, 0), 1.2f);
            // The tile is refreshed in place as an unboxed, non-golden tile at the next level.
            RefreshItem(nextMergeData, false, false, false);
        }
    }

    IEnumerator YieldOpenPrompt()
    {
        yield return new WaitForSeconds(2);
        Singleton<ViewManager>.GetSingleton().OpenView<ComingSoonView>("ComingSoonView", null);
    }

    void OnDragItemStart(object mData)
    {
    }

    IEnumerator YieldOpenBox()
    {
        yield return new WaitForSeconds(4);
        OpenBox();
    }

    void OpenBox()
    {
        // The box tween only plays once tutorial step 5 reports IsPlay, so otherwise neither the
        // timer nor a tap shows anything. After the tween, step 6 is closed and step 7 starts if
        // it has not played yet.
        if (GameManager.Instance.guideView.GetUserGuide(5).IsPlay)
        {
            PlaySoundManager.Instance.PlayAudio("egg_Open", 1f);
            var tw = objBox.GetComponent<UITweener>();
            tw.ResetToBeginning();
            tw.PlayForward();
            GameManager.Instance.guideView.CloseGuide(6);
            if (!GameManager.Instance.guideView.GetUserGuide(7).IsPlay)
            {
                GameManager.Instance.guideView.StartGuide(7);
            }
        }
    }

    public void OpenIcon()
    {
        // Clears the tap latch, so that a later boxed refresh can be tapped open again.
        isClick = false;
        IsBox = false;
        objBox.SetActive(false);
        picIcon.gameObject.SetActive(true);
        objEffect.SetActive(false);
        PlaySoundManager.Instance.PlayAudio("get_OpenDradon", 1f);
        PoolManager.instance.poolEffect.DoSpawnNew(GameConfig.Effect_NewItem, this.transform, new Vector3(0, 25, 0), 1f);
    }

    bool isClick;
    void OnBtnBackClick()
    {
        // The box branch is checked first. Once isClick is set, a second tap on the same box falls
        // through to the run-state check.
        if (IsBox && !isClick)
        {//点击开箱子
            if (openBoxCoroutine != null)
            {
                StopCoroutine(openBoxCoroutine);
                openBoxCoroutine = null;
            }
            isClick = true;
            OpenBox();
        }
        else if (IsRunState)
        {//点击合成
            IsRunState = false;
            GameManager.Instance.guideView.CloseGuide(5);
            if (!GameManager.Instance.guideView.GetUserGuide(6).IsPlay)
            {
                Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").CreateGuideItem(2, 3, true);
                // Input through the UI camera stays off while the guide item is created, and
                // YieldStartGuide turns it back on after 0.7 s before starting step 6.
                GameManager.Instance.uicamera.enabled = false;
                StartCoroutine(YieldStartGuide());
            }
            // Raised whatever the guide state is, with this tile as the payload.
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnRunwayRemoveItem, this);
        }
    }

    IEnumerator YieldStartGuide()
    {
        yield return new WaitForSeconds(0.7f);
        GameManager.Instance.uicamera.enabled = true;
        GameManager.Instance.guideView.StartGuide(6);
    }

    public void PlayMergeTween()
    {
        // Dims the main icon to 0.7 and plays the selected tween on two copies of its sprite.
        // PlayMergeSuccessTween hides the copies, and OnMerge sets the alpha back to 1.
        picIcon.alpha = 0.7f;
        picTweenIcon1.spriteName = mergeItemData.Data.cellIconName;
        picTweenIcon2.spriteName = mergeItemData.Data.cellIconName;
        picTweenIcon1.gameObject.SetActive(true);
        picTweenIcon2.gameObject.SetActive(true);
        ViewTools.PlayTweenElement(null, picTweenIcon1.transform, TweentriggerType._selected);
        ViewTools.PlayTweenElement(null, picTweenIcon2.transform, TweentriggerType._selected);
    }

    public void PlayMergeSuccessTween()
    {
        picTweenIcon1.gameObject.SetActive(false);
        picTweenIcon2.gameObject.SetActive(false);
        ViewTools.PlayTweenElement(null, picIcon.transform, TweentriggerType._selected);
    }
}
