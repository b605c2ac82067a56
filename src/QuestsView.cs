/*
 * Shows the player's quests that have not been received yet as a pooled list of items, and pops up
 * a reward dialog when a quest reward is received. Opening the view rebuilds the list from the
 * quests module. Later full refreshes arrive through a dispatcher event, and per-quest data
 * changes update only the matching items in place. Each listener added in OnRegisterEvent is
 * removed in OnCancelEvent, so the two methods must be kept in step.
 */
using System.Collections.Generic;
using DG.Tweening;
using LocalModels.Bean;
using UnityEngine;

public class QuestsView : ViewBase
{
    [HideInInspector]
    public UIScrollView scrollView;
    private UIGrid grid;
    private GameObject Group_Complish;

    /// <summary>
    /// Records which currency the last popped-up reward was paid in; it is set only for diamond and
    /// gold rewards.
    /// </summary>
    private AddCurrencyTween.Currency currency;

    /// <summary>
    /// Pool of list items that grows when more unreceived quests exist than items, and never
    /// shrinks.
    /// </summary>
    private List<QuestsItem> listItem = new List<QuestsItem>();

    protected override void InitView()
    {
        base.InitView();

        scrollView = transform.Find("GroupList").GetComponent<UIScrollView>();
        grid = transform.Find("GroupList/Grid").GetComponent<UIGrid>();
        Group_Complish = transform.Find("Group_Complish").gameObject;
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();

        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnReceiveQuestsReward, OnReceiveQuestsReward);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnRefreshQuestsList, OnRefreshQuestsList);
        QuestsModule.OnQuestsDataChangeEvent += OnQuestsDataChange;
    }

    public override void OnCancelEvent()
    {
        base.OnCancelEvent();

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnReceiveQuestsReward, OnReceiveQuestsReward);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnRefreshQuestsList, OnRefreshQuestsList);
        QuestsModule.OnQuestsDataChangeEvent -= OnQuestsDataChange;
    }

    public override void OnOpen()
    {
        base.OnOpen();

        OnRefreshQuestsList(null);
    }

    /// <summary>
    /// Hides every pooled item, then walks the quest data and, for each quest not yet received,
    /// reuses the next pooled item or instantiates a new one under the grid. With three pooled
    /// items and five quests of which two are received, all three items are reused and nothing is
    /// created. The index counts shown quests, so when it stays zero the all-done group is turned
    /// on.
    /// </summary>
    public void OnRefreshQuestsList(object value)
    {
        QuestsItem item = null;
        int index = 0;

        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].SetActive(false);
        }

        for (int i = 0; i < ModuleManager.GetQuestsModule().listData.Count; i++)
        {
            if (!ModuleManager.GetQuestsModule().listData[i].IsReceive)
            {
                if (index >= listItem.Count)
                {
                    item = GameObject.Instantiate(ResourceManager.Load<QuestsItem>("Prefab/Game/UI/UIItem/QuestsItem"));
                    item.transform.parent = grid.transform;
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = Vector3.zero;
                    item.OnRefresh(ModuleManager.GetQuestsModule().listData[i]);
                    listItem.Add(item);
                }
                else
                {
                    listItem[index].OnRefresh(ModuleManager.GetQuestsModule().listData[i]);
                    listItem[index].SetActive(true);
                }
                index++;
            }
        }

        // Asks the NGUI grid to lay out its children again, since items were shown, hidden or
        // added.
        grid.repositionNow = true;
        Group_Complish.SetActive(index == 0);
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    private void OnReceiveQuestsReward(object value)
    {
        // The payload must be a QuestsData, or the cast throws; reward types other than diamonds
        // and gold show no popup.
        QuestsData questsData = (QuestsData)value;
        switch (questsData.RewardType)
        {
            case CurrencyType.Diamonds:
                currency = AddCurrencyTween.Currency.Diamond;
                RewardView.ShowReward("UI_zhuanpan_tubiao_04", string.Format("+{0}", questsData.RewardValue), OnBtnRewardClick);
                break;
            case CurrencyType.Gold:
                currency = AddCurrencyTween.Currency.Gold;
                RewardView.ShowReward("UI_Icon_36", string.Format("+{0}", questsData.RewardValue), OnBtnRewardClick);
                break;
        }
    }

    private void OnBtnRewardClick()
    {

    }

    private void OnQuestsDataChange(List<QuestsData> listChangeData)
    {
        for (int i = 0; i < listChangeData.Count; i++)
        {
            // Matches changed quests to shown items by data id; GetItemByID scans the pool
            // linearly and returns null when no item holds that id.
            QuestsItem item = GetItemByID(listChangeData[i].Data.id);
            item.OnRefresh(listChangeData[i]);
        }
    }

    private QuestsItem GetItemByID(int id)
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].Data != null && listItem[i].Data.Data.id == id)
            {
                return listItem[i];
            }
        }
        return null;
    }

}
