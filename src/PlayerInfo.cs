/*
 * Keeps the player's progress in PlayerPrefsTool storage; most properties read or write a key on
 * every access, and many setters raise an EventDispatcher event after saving. Init must run first:
 * it seeds a new profile, marks functions unlocked, applies the daily turntable and quest resets,
 * loads the level table into listPlayerTemp, derives RunwayCount, CellCount and MaxLevelExp from
 * it, then shortens the timed boosts by the time spent away. Level and NowLevelExp feed each
 * other, so gaining experience can raise the level, which then resets experience and recomputes
 * the limits. The methods taking a scene use separate per-scene keys.
 */
using System.Collections.Generic;
using LocalModels;
using LocalModels.Bean;
using ZALBEDOR;

/// <summary>
/// 角色数据，保存到本地中
/// </summary>
public class PlayerInfo
{
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Init()
    {
        // A missing ID key marks a new profile; only then are ID, starting gold and diamonds
        // written, so an existing save keeps its values. Setting Gold here also raises
        // OnGoldChange.
        if (!PlayerPrefsTool.HasKey(PlayerPrefsTool.PlayerInfo_ID))
        {
            Id = GameManager.Instance.GetTime();
            Gold = 10000;
            Diamonds = 0;
        }

        //初始化功能解锁数据
        foreach (var item in GameManager.Instance.FunctionsTable)
        {
            // Unlocks every function whose unlock level is at or below the stored highest item
            // level, whereas the UnLockMaxItemLevel setter later unlocks only the function
            // matching the new value.
            if (UnLockMaxItemLevel >= item.Value.unLockLevel)
            {
                item.Value.isUnLock = true;
            }
        }

        // The day key is built from the UTC date with unpadded numbers, so both daily resets below
        // roll over at UTC midnight and compare against the same key format.
        System.DateTime dt = System.DateTime.Now.ToUniversalTime();
        string nowTimeStr = string.Format("y:{0}_m:{1}_d:{2}", dt.Year, dt.Month, dt.Day);

        InitTurntableCount(nowTimeStr);
        InitQuests(nowTimeStr);

        //初始化角色花费所需数据
        listPlayerTemp = Singleton<LocalModelManager>.GetSingleton().GetPlayer_ItemModelInstance().GetAllElements();

        //初始化等级数值
        RunwayCount = GetDataByLevel(Level).runwayCount;
        // Both values come from the table row for the current level, so the stored level must
        // exist in listPlayerTemp.
        CellCount = GetDataByLevel(Level).cellCount;
        // MaxLevelExp is the gap between this level's exp and the one below, e.g. "300" at the
        // current level and "120" below give 180; the lowest level, having no row below, uses its
        // own exp as is.
        if (GetDataByLevel(Level - 1) != null)
        {
            MaxLevelExp = double.Parse(GetDataByLevel(Level).exp) - double.Parse(GetDataByLevel(Level - 1).exp);
        }
        else
        {
            MaxLevelExp = double.Parse(GetDataByLevel(Level).exp);
        }

        // Time away is the value from GetTimeForScend minus the saved quit time; if that key is
        // missing or unparsable the boost timers stay untouched.
        long nowTime = GameManager.Instance.GetTimeForScend();
        long quitTime = 0;
        if (long.TryParse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Application_Quit_Time), out quitTime))
        {
            long time = nowTime - quitTime;

            // Both boost timers are cut by the time away and floored at zero, e.g. 300 left after
            // 500 away becomes 0, while 300 after 120 becomes 180.
            DoubleSpeedTime -= (int)time;
            if (DoubleSpeedTime < 0) DoubleSpeedTime = 0;

            FiveEarningTime -= (int)time;
            if (FiveEarningTime < 0) FiveEarningTime = 0;
        }
    }

    /// <summary>
    /// 初始化转盘次数
    /// </summary>
    /// <param name="nowTimeStr"></param>
    void InitTurntableCount(string nowTimeStr)
    {
        // An existing count is refilled to GameConfig.TurntableCount only when the saved reset day
        // differs from today; with no count key stored, it is filled and today is recorded.
        if (PlayerPrefsTool.HasKey(PlayerPrefsTool.PlayerInfo_TurntableCount) == true)
        {
            string turntableResetDay = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Player_Turntable_Count_Reset_Day, string.Empty);
            if (!turntableResetDay.Equals(nowTimeStr))
            {
                TurntableCount = GameConfig.TurntableCount;
                PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Turntable_Count_Reset_Day, nowTimeStr);
            }
        }
        else
        {
            TurntableCount = GameConfig.TurntableCount;
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Turntable_Count_Reset_Day, nowTimeStr);
        }
    }

    /// <summary>
    /// 初始化任务系统数据
    /// </summary>
    /// <param name="nowTimeStr"></param>
    void InitQuests(string nowTimeStr)
    {
        //每天首次初始化时重置小任务系统，即重置参考任务次数，和所有任务
        string questsResetDay = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.PlayerInfo_Quests_Reset_Day, string.Empty);
        // On the first Init of a new day every quest's progress and claim flag are cleared, the
        // video and merge counters zeroed, the module cleared, and today saved so later launches
        // that day skip this.
        if (!questsResetDay.Equals(nowTimeStr))
        {
            for (int i = 0; i < ModuleManager.GetQuestsModule().listData.Count; i++)
            {
                VideoCount = 0;
                MergeCount = 0;
                ModuleManager.GetQuestsModule().listData[i].NowCount = 0;
                ModuleManager.GetQuestsModule().listData[i].IsReceive = false;
            }
            ModuleManager.GetQuestsModule().Clear();
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Quests_Reset_Day, nowTimeStr);
        }
    }

    #region 属性
    /// <summary>
    /// ID
    /// </summary>
    public long Id
    {
        get
        {
            long idLong = 0;
            // A missing or unreadable ID reads as 0; the value is stored as text.
            if (long.TryParse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.PlayerInfo_ID), out idLong))
            {
                return idLong;
            }
            return 0;
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_ID, value.ToString());
        }
    }

    /// <summary>
    /// 等级
    /// </summary>
    public int Level
    {
        get
        {
            // A stored 0, which includes an unset key, reads as level 1.
            return (PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.PlayerInfo_Level) == 0) ? 1 : PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.PlayerInfo_Level);
        }
        set
        {
            //不超过配置表中的最大等级
            if (value <= listPlayerTemp[listPlayerTemp.Count - 1].leveL)
            {
                // Analytics are sent for each accepted value, including setting the current level
                // again.
                ZALBEDORAnalytics.GameQuestEvent(ZALBEDORPoint.Player, "1", value);
                FlurryTools.m_instance.FlurryLogEvent("Player_Level", value.ToString());
                PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Level, value);

                // Runway count only rises on a level change, while cell count follows the new row;
                // the CellCount setter raises its event only when the number grows.
                if (GetDataByLevel(value).runwayCount > RunwayCount)
                {
                    RunwayCount = GetDataByLevel(value).runwayCount;
                }
                CellCount = GetDataByLevel(value).cellCount;
                if (GetDataByLevel(value - 1) != null)
                {
                    MaxLevelExp = double.Parse(GetDataByLevel(value).exp) - double.Parse(GetDataByLevel(value - 1).exp);
                }
                else
                {
                    MaxLevelExp = double.Parse(GetDataByLevel(value).exp);
                }
                // This raises OnExpChange; when reached through NowLevelExp's setter, the carried
                // surplus overwrites this zero afterwards.
                NowLevelExp = 0;
                EventDispatcher.Instance.InvokeTrigger(EventNameList.OnPlayerLevelUp, value);
            }
        }
    }

    /// <summary>
    /// 当前等级的经验值
    /// </summary>
    public double NowLevelExp
    {
        get
        {
            // An empty string reads as 0; any other text goes through double.Parse, so a
            // non-numeric value throws rather than defaulting.
            string expStr = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.PlayerInfo_NowLevelExp);
            if (expStr == string.Empty)
            {
                return 0;
            }
            return double.Parse(expStr);
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_NowLevelExp, value.ToString());
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnExpChange, value);
            // Reaching MaxLevelExp levels up once and reassigns the surplus, which re-enters this
            // setter, so a large gain can climb several levels. Example: max 100 and value 250
            // give one level up and 150; if the next max is 120, another level up leaves 30. At
            // the table's top level the Level setter ignores the increment and the value stays
            // stored.
            if (value >= MaxLevelExp)
            {
                // The level up starts the next level at zero; the surplus is carried into it.
                int level = Level;
                // Taken before Level++ because the Level setter replaces MaxLevelExp with the next
                // level's gap.
                double surplus = value - MaxLevelExp;
                Level++;
                // Comparing with the level read before the increment shows whether the Level
                // setter accepted it.
                if (Level > level)
                {
                    NowLevelExp = surplus;
                }
            }
        }
    }

    /// <summary>
    /// Held only in memory, unlike most properties here; Init and the Level setter recompute it.
    /// </summary>
    double maxLevelExp;
    /// <summary>
    /// 最大经验值
    /// </summary>
    public double MaxLevelExp
    {
        get
        {
            return maxLevelExp;
        }
        set
        {
            maxLevelExp = value;
        }
    }

    /// <summary>
    /// 金币
    /// </summary>
    public double Gold
    {
        get
        {
            double g = 0;
            // Gold is stored as text; a missing or unparsable value reads as 0.
            if (double.TryParse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.PlayerInfo_Gold), out g))
            {
                return g;
            }
            return 0;
        }
        set
        {
            // OnGoldChange receives old value, change and new value in that order, e.g. 10000
            // raised to 12500 sends {10000, 2500, 12500}; the old value is read before saving.
            double oldValue = Gold;
            double add = value - oldValue;
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Gold, value.ToString());
            object[] args = new object[]
            {
                oldValue,
                add,
                value
            };
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnGoldChange, args);
        }
    }

    public double Get_Gold(int scene)
    {
        double g = 0;
        if (double.TryParse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Get_PlayerInfo_Gold(scene)), out g))
        {
            return g;
        }
        return 0;
    }

    /// <summary>
    /// With isAdd the stored per-scene gold is added to g, otherwise g replaces it; no event is
    /// raised, unlike the Gold setter.
    /// </summary>
    public void Set_Gold(int scene, double g, bool isAdd = false)
    {
        double add = g;
        if (isAdd)
        {
            add = add + Get_Gold(scene);
        }
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_PlayerInfo_Gold(scene), add.ToString());
    }

    /// <summary>
    /// 钻石
    /// </summary>
    public int Diamonds
    {
        get
        {
            return PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.PlayerInfo_Diamonds);
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_Diamonds, value);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnDiamondsChange, value);
        }
    }

    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string UserName
    {
        get
        {
            return PlayerPrefsTool.GetDataForString(PlayerPrefsTool.PlayerInfo_UserName);
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_UserName, value);
        }
    }

    /// <summary>
    /// 游戏倍率
    /// </summary>
    public double GoldMultiple
    {
        get
        {
            return PlayerPrefsTool.GetDataForDouble(PlayerPrefsTool.PlayerInfo_GoldMultiple);
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_GoldMultiple, value);
        }
    }

    int runwayCount;
    /// <summary>
    /// 跑道数量
    /// </summary>
    public int RunwayCount
    {
        get
        {
            return runwayCount;
        }
        set
        {
            runwayCount = value;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnRunwayCountChange, value);
        }
    }

    /// <summary>
    /// 解锁物品最高等级
    /// </summary>
    public int UnLockMaxItemLevel
    {
        get
        {
            // As with Level, a stored 0 reads as 1.
            return (PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.UnLockItemMaxLevel) == 0) ? 1 : PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.UnLockItemMaxLevel);
        }
        set
        {
            // Only the first function whose unlock level equals the new value is unlocked and
            // announced; functions below that value are left as they are.
            foreach (var item in GameManager.Instance.FunctionsTable)
            {
                if (item.Value.unLockLevel == value)
                {
                    item.Value.isUnLock = true;
                    EventDispatcher.Instance.InvokeTrigger(EventNameList.OnFunctionUnLock, item.Key);
                    break;
                }
            }

            // Logged through FlurryTools.m_instance, so that component must have run Awake before
            // this setter is used.
            FlurryTools.m_instance.FlurryLogEvent("Dragon_Level", value.ToString());
            PlayerPrefsTool.SaveData(PlayerPrefsTool.UnLockItemMaxLevel, value);
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnUnLockItemMaxLevelChange, value);
        }
    }

    public int Get_UnLockMaxItemLevel(int scene)
    {
        return (PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Get_UnLockItemMaxLevel(scene)) == 0) ? 1 : PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Get_UnLockItemMaxLevel(scene));
    }


    int cellCount;
    /// <summary>
    /// 空间格子数
    /// </summary>
    public int CellCount
    {
        get
        {
            return cellCount;
        }
        set
        {
            // The event fires only when the value exceeds the in-memory field, which starts at 0,
            // so Init's first assignment fires it whenever the count is positive.
            if (value > cellCount)
            {
                EventDispatcher.Instance.InvokeTrigger(EventNameList.OnCellCountChange, value);
            }
            cellCount = value;

        }
    }

    /// <summary>
    /// 离线剩余双倍收益时间
    /// </summary>
    public int DoubleSpeedTime
    {
        get
        {
            return PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_Double_Speed_Time);
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Double_Speed_Time, value);
        }
    }

    int fiveEarningTime;
    /// <summary>
    /// 5倍收益时间
    /// </summary>
    public int FiveEarningTime
    {
        get
        {
            return PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Player_Five_Earning_Time);
        }
        set
        {
            fiveEarningTime = value;
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Five_Earning_Time, value);
        }
    }

    /// <summary>
    /// 第二币
    /// </summary>
    public double Get_ScendGold(int scene)
    {
        double g = 0;
        if (double.TryParse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Get_PlayerInfo_ScendGold(scene)), out g))
        {
            return g;
        }
        return 0;
    }

    /// <summary>
    /// 第二币
    /// </summary>
    public double ScendGold
    {
        get
        {
            double g = 0;
            if (double.TryParse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.PlayerInfo_ScendGold), out g))
            {
                return g;
            }
            return 0;
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_ScendGold, value.ToString());
        }
    }

    /// <summary>
    /// 开启的龙蛋格子数
    /// </summary>
    public int DragonEggQueue
    {
        get
        {
            return PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.PlayerInfo_DragonEggQueue);
        }
        set
        {
            // The stored count is capped at 1; larger values are saved as 1.
            if (value > 1)
            {
                value = 1;
            }
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_DragonEggQueue, value);
        }
    }

    /// <summary>
    /// The per-scene count is written without that cap; with isAdd the stored count is added to
    /// num.
    /// </summary>
    public void Set_DragonEggQueue(int scene, int num, bool isAdd = false)
    {
        int add = num;
        if (isAdd)
        {
            add = add + PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.Get_PlayerInfo_DragonEggQueue(scene));
        }
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_PlayerInfo_DragonEggQueue(scene), add);
    }

    /// <summary>
    /// 开启的黄金龙蛋格子数
    /// </summary>
    public int GoldenDragonEggQueue
    {
        get
        {
            return PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.PlayerInfo_GoldenDragonEggQueue);
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_GoldenDragonEggQueue, value);
        }
    }

    /// <summary>
    /// 转盘次数
    /// </summary>
    public int TurntableCount
    {
        get
        {
            int count = PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.PlayerInfo_TurntableCount);
            // Negative counts are clamped to 0 on both read and write.
            if (count < 0) count = 0;
            return count;
        }
        set
        {
            if (value < 0) value = 0;
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_TurntableCount, value);
        }
    }

    /// <summary>
    /// 小任务参考数据-观看视频次数
    /// </summary>
    public int VideoCount
    {
        get
        {
            return PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.PlayerInfo_VideoCount);
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_VideoCount, value);
            // Every write notifies the quest module, including the zeroing done by the daily reset
            // in InitQuests.
            QuestsModule.OnQuestsDataChange(QuestsType.Video);
        }
    }

    /// <summary>
    /// 小任务参考数据-合成次数
    /// </summary>
    public int MergeCount
    {
        get
        {
            return PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.PlayerInfo_MergeCount);
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_MergeCount, value);
            QuestsModule.OnQuestsDataChange(QuestsType.Merge);
        }
    }

    /// <summary>
    /// 总收入
    /// </summary>
    public double TotalEarnings
    {
        get
        {
            double earnings = 0;
            if (double.TryParse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.PlayerInfo_TotalEarnings), out earnings))
            {
                return earnings;
            }
            return 0;
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_TotalEarnings, value.ToString());
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnTotalEarningsChange, value);
        }
    }

    public double Get_TotalEarnings(int scene)
    {
        double earnings = 0;
        if (double.TryParse(PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Get_PlayerInfo_TotalEarnings(scene)), out earnings))
        {
            return earnings;
        }
        return 0;
    }

    /// <summary>
    /// With isAdd the stored per-scene earnings are added to v, otherwise v replaces them; no event
    /// is raised.
    /// </summary>
    public void Set_TotalEarnings(int scene, double v, bool isAdd = false)
    {
        double add = v;
        if (isAdd)
        {
            add = add + Get_TotalEarnings(scene);
        }
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_PlayerInfo_TotalEarnings(scene), add.ToString());
    }

    //是否购买升级概率提升
    public int BuyLevelUpProbability
    {
        get
        {
            return PlayerPrefsTool.GetDataForInt(PlayerPrefsTool.PlayerInfo_BuyLevelUpProbability);
        }
        set
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_BuyLevelUpProbability, value);
        }
    }

    #endregion

    public IList<Player_Item> listPlayerTemp;//数据缓存

    /// <summary>
    /// 通过等级获取角色花费数据
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public Player_Item GetDataByLevel(int level)
    {
        // Linear scan for the first row whose leveL equals level; returns null when none matches,
        // which Init and the Level setter use to detect the lowest level.
        for (int i = 0; i < listPlayerTemp.Count; i++)
        {
            if (level == listPlayerTemp[i].leveL)
            {
                return listPlayerTemp[i];
            }
        }
        return null;
    }
}
