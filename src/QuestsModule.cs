/*
 * The daily quests (Quests_Item): merge or watch videos a number of times for gold or diamonds.
 * Progress is counted from PlayerInfo's daily MergeCount and VideoCount, whose setters call
 * OnQuestsDataChange; whether a quest's reward was received is saved per quest and world. The
 * day's reset (PlayerInfo.InitQuests) zeroes the counts and ends with Clear.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;

public enum CurrencyType
{
    Gold,
    Diamonds,
}

public class QuestsModule : DataModule
{
    /// <summary>
    /// Raised with the quests, not yet received, whose count changed.
    /// </summary>
    public static event Action<List<QuestsData>> OnQuestsDataChangeEvent;

    public List<QuestsData> listData = new List<QuestsData>();

    public override string GetName()
    {
        return DataNames.QuestsData;
    }

    protected override void Load()
    {
        foreach (Quests_Item item in Tables.GetQuests_ItemModelInstance().GetAllElements())
        {
            QuestsData data = new QuestsData(item);
            data.NowCount = Math.Min(GetCount(data.Type), item.count);
            listData.Add(data);
        }
    }

    /// <summary>
    /// The daily reset: every quest starts again at zero and can be received again.
    /// </summary>
    public void Clear()
    {
        foreach (QuestsData data in listData)
        {
            data.NowCount = 0;
            data.IsReceive = false;
        }
    }

    /// <summary>
    /// Recounts the quests of this type from PlayerInfo's counts, tells the quest list which ones
    /// changed, and updates the quests badge. Does nothing before the module is registered.
    /// </summary>
    public static void OnQuestsDataChange(QuestsType type)
    {
        QuestsModule module = ModuleManager.GetQuestsModule();
        if (module == null)
        {
            return;
        }
        int count = GetCount(type);
        List<QuestsData> changed = new List<QuestsData>();
        foreach (QuestsData data in module.listData)
        {
            int nowCount = Math.Min(count, data.Data.count);
            if (data.Type == type && data.NowCount != nowCount)
            {
                data.NowCount = nowCount;
                if (!data.IsReceive)
                {
                    changed.Add(data);
                }
            }
        }
        if (changed.Count > 0)
        {
            if (OnQuestsDataChangeEvent != null)
            {
                OnQuestsDataChangeEvent(changed);
            }
            ViewTools.CheckQuestsIsComplete();
        }
    }

    private static int GetCount(QuestsType type)
    {
        PlayerInfo player = Singleton<PlayerInfo>.GetSingleton();
        return type == QuestsType.Merge ? player.MergeCount : player.VideoCount;
    }
}

public class QuestsData
{
    public QuestsData(Quests_Item data)
    {
        Data = data;
    }

    public Quests_Item Data { get; private set; }

    public QuestsType Type
    {
        get { return (QuestsType)Data.type; }
    }

    /// <summary>
    /// Today's count, at most the quest's target.
    /// </summary>
    public int NowCount { get; set; }

    public bool IsComplete
    {
        get { return NowCount >= Data.count; }
    }

    /// <summary>
    /// Whether today's reward was taken; saved per quest in the current world (the world's key,
    /// "_" and the quest id, so world 2's quest 1 is not world 1's quest 21).
    /// </summary>
    public bool IsReceive
    {
        get { return PlayerPrefsTool.GetDataForBool(PlayerPrefsTool.PlayerInfo_Quests_Item + "_" + Data.id); }
        set { PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Quests_Item + "_" + Data.id, value); }
    }

    public CurrencyType RewardType
    {
        get { return (CurrencyType)Data.rewardType; }
    }

    public int RewardValue
    {
        get { return Data.reward; }
    }
}
