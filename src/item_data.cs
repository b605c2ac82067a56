//物品类型
public enum ItemType
{
    Diamon = 1,//钻石
}

//任务类型
public enum QuestsType
{
    Merge = 1,
    Video = 2,
}

/// <summary>
/// Function has no explicit values, so Spin is 0 and NewScene is 3.
/// </summary>
public enum Function
{
    Spin,
    Boosts,
    Quests,
    NewScene,
}
