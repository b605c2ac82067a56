/*
 * Builds the string keys under which player progress is saved in Unity PlayerPrefs, and wraps
 * PlayerPrefs reads, writes and deletes. Most keys are scoped per scene. The current scene comes
 * from SceneID, which is itself stored under an unscoped key. Each key property appends that ID
 * unless it is 1, so scene 1 keeps the bare prefix. The Get_ methods build the same keys for an
 * explicit scene, so code can reach another scene's data without switching SceneID. Callers pair a
 * key from here with a SaveData overload and must read it back with the GetDataFor method of the
 * same type.
 */
using System.Linq;
using UnityEngine;

public class PlayerPrefsTool
{
    /// <summary>
    /// Valid scene IDs. SceneID only returns a stored value that appears in this array, so adding a
    /// scene means adding its ID here.
    /// </summary>
    public static int[] Scenes = { 1, 2 };

    public static int SceneID
    {
        get
        {
            // Default when nothing is stored yet or the stored value is not a known scene.
            int id = 1;
            if (PlayerPrefsTool.HasKey(SceneIDKey))
            {
                id = PlayerPrefsTool.GetDataForInt(SceneIDKey);
                // Any stored ID outside Scenes falls back to 1. For example, a stored 3 reads as
                // 1, and every scoped key built from SceneID then uses the scene 1 prefix.
                if (Scenes.All(item => id != item))
                {
                    id = 1;
                }
            }
            return id;
        }
        set
        {
            // Writes any int without checking Scenes, so an unknown value is saved as it is but
            // read back as 1. Every scoped key property switches to the new scene on its next
            // read, because each one re-reads SceneID.
            PlayerPrefsTool.SaveData(SceneIDKey, value);
        }
    }

    /// <summary>
    /// Plain keys shared by all scenes, because nothing in this class appends a scene ID to them.
    /// </summary>
    public static string ChangeSceneTime = "ChangeSceneTime";
    public static string GudieRewardTime = "GudieRewardTime";

    /// <summary>
    /// The option keys are also unscoped here, even though they end in an underscore.
    /// </summary>
    public static string Option_Sound = "Option_Sound_";
    public static string Option_Music = "Option_Music_";
    public static string Option_Push = "Option_Push_";


    /// <summary>
    /// 场景ID
    /// </summary>
    public static string SceneIDKey
    {
        get
        {
            // This key cannot be scene-suffixed, because building any scoped key first requires
            // reading it.
            return "SceneID_";
        }
    }

    public static string Get_UnLockScene(int scene)
    {
        // Scene 1 uses the bare prefix and any other int is appended, so scene 2 gives
        // "UnLockSceneID_2". There is no range check, so 0 gives "UnLockSceneID_0".
        if (scene == 1)
        {
            return "UnLockSceneID_";
        }
        else
        {
            return "UnLockSceneID_" + scene;
        }
    }

    public static string UnLockItemMaxLevel
    {
        get
        {
            // Reads SceneID, which is a PlayerPrefs lookup, on every access and again when
            // building the suffix. The result must equal Get_UnLockItemMaxLevel for the same
            // scene, or the two would address different saved values.
            if (SceneID == 1)
            {
                return "UnLockItemMaxLevel_";
            }
            else
            {
                return "UnLockItemMaxLevel_" + SceneID;
            }
        }
    }

    public static string Get_UnLockItemMaxLevel(int scene)
    {
        if (scene == 1)
        {
            return "UnLockItemMaxLevel_";
        }
        else
        {
            return "UnLockItemMaxLevel_" + scene;
        }
    }

    public static string PlayerInfo_ID
    {
        get
        {
            // All the PlayerInfo keys below follow the same rule: scene 1 gives "PlayerInfo_ID_"
            // and scene 2 gives "PlayerInfo_ID_2".
            if (SceneID == 1)
            {
                return "PlayerInfo_ID_";
            }
            else
            {
                return "PlayerInfo_ID_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_Level
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_Level_";
            }
            else
            {
                return "PlayerInfo_Level_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_NowLevelExp
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_NowLevelExp_";
            }
            else
            {
                return "PlayerInfo_NowLevelExp_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_Gold
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_Gold_";
            }
            else
            {
                return "PlayerInfo_Gold_" + SceneID;
            }
        }
    }
    /// <summary>
    /// Produces the same text as the PlayerInfo_Gold property for the given scene, so scene 2 gives
    /// "PlayerInfo_Gold_2". This lets code read another scene's gold without changing SceneID.
    /// </summary>
    public static string Get_PlayerInfo_Gold(int scene)
    {
        if (scene == 1)
        {
            return "PlayerInfo_Gold_";
        }
        else
        {
            return "PlayerInfo_Gold_" + scene;
        }
    }
    public static string PlayerInfo_Diamonds
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_Diamonds_";
            }
            else
            {
                return "PlayerInfo_Diamonds_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_UserName
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_UserName_";
            }
            else
            {
                return "PlayerInfo_UserName_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_VideoCount
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_VideoCount_";
            }
            else
            {
                return "PlayerInfo_VideoCount_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_MergeCount
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_MergeCount_";
            }
            else
            {
                return "PlayerInfo_MergeCount_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_QuestsCompleteID
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_QuestsCompleteID_";
            }
            else
            {
                return "PlayerInfo_QuestsCompleteID_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_MaxItemCount
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_MaxItemCount_";
            }
            else
            {
                return "PlayerInfo_MaxItemCount_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_GoldMultiple
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_GoldMultiple_";
            }
            else
            {
                return "PlayerInfo_GoldMultiple_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_ScendGold
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_ScendGold_";
            }
            else
            {
                return "PlayerInfo_ScendGold_" + SceneID;
            }
        }
    }

    public static string Get_PlayerInfo_ScendGold(int scene)
    {
        // Explicit-scene form of PlayerInfo_ScendGold. Both must produce identical text to reach
        // the same saved value.
        if (scene == 1)
        {
            return "PlayerInfo_ScendGold_";
        }
        else
        {
            return "PlayerInfo_ScendGold_" + scene;
        }
    }

    /// <summary>
    /// 龙蛋次数
    /// </summary>
    public static string PlayerInfo_DragonEggQueue
    {
        get
        {
            if (SceneID == 1)
            {
                // The saved key text differs in spelling from the property name. Changing this
                // string would leave values already saved under the old key unreachable, and
                // Get_PlayerInfo_DragonEggQueue must keep exactly the same text.
                return "PlayerInfo_DragonEgQqueue_";
            }
            else
            {
                return "PlayerInfo_DragonEgQqueue_" + SceneID;
            }
        }
    }

    /// <summary>
    /// 龙蛋次数
    /// </summary>
    public static string Get_PlayerInfo_DragonEggQueue(int scene)
    {
        // Must match the property above character for character, so that both reach one saved
        // value.
        if (scene == 1)
        {
            return "PlayerInfo_DragonEgQqueue_";
        }
        else
        {
            return "PlayerInfo_DragonEgQqueue_" + scene;
        }
    }
    /// <summary>
    /// 金龙蛋次数
    /// </summary>
    public static string PlayerInfo_GoldenDragonEggQueue
    {
        get
        {
            if (SceneID == 1)
            {
                // Uses a different prefix from the plain dragon egg key, so the two counts are
                // stored separately within each scene.
                return "PlayerInfo_GoldenDragonEgQqueue_";
            }
            else
            {
                return "PlayerInfo_GoldenDragonEgQqueue_" + SceneID;
            }
        }
    }

    /// <summary>
    /// 每日转盘次数
    /// </summary>
    public static string PlayerInfo_TurntableCount
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_TurntableCount_";
            }
            else
            {
                return "PlayerInfo_TurntableCount_" + SceneID;
            }
        }
    }

    /// <summary>
    /// 引导的转盘
    /// </summary>
    public static string PlayerInfo_First_Turntable
    {
        get
        {
            if (SceneID == 1)
            {
                // This prefix has no trailing underscore, so scene 2 yields
                // "PlayerInfo_IsFirst_Turntable2".
                return "PlayerInfo_IsFirst_Turntable";
            }
            else
            {
                return "PlayerInfo_IsFirst_Turntable" + SceneID;
            }
        }
    }

    public static string PlayerInfo_TotalEarnings
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_TotalEarnings_";
            }
            else
            {
                return "PlayerInfo_TotalEarnings_" + SceneID;
            }
        }
    }

    public static string Get_PlayerInfo_TotalEarnings(int scene)
    {
        // Explicit-scene form of PlayerInfo_TotalEarnings. For example, scene 2 gives
        // "PlayerInfo_TotalEarnings_2".
        if (scene == 1)
        {
            return "PlayerInfo_TotalEarnings_";
        }
        else
        {
            return "PlayerInfo_TotalEarnings_" + scene;
        }
    }

    public static string Player_Turntable_Count_Reset_Day
    {
        get
        {
            if (SceneID == 1)
            {
                return "Player_Turntable_Count_Reset_Day_";
            }
            else
            {
                return "Player_Turntable_Count_Reset_Day_" + SceneID;
            }
        }
    }

    public static string Player_Turntable_RewardID
    {
        get
        {
            if (SceneID == 1)
            {
                return "Player_Turntable_RewardID_";
            }
            else
            {
                return "Player_Turntable_RewardID_" + SceneID;
            }
        }
    }

    public static string ShopItemData_BuyCount
    {
        get
        {
            if (SceneID == 1)
            {
                // The key text differs from the property name: scene 1 gives
                // "ShopItemData_BuyCount_Level_" and scene 2 gives
                // "ShopItemData_BuyCount_Level_2".
                return "ShopItemData_BuyCount_Level_";
            }
            else
            {
                return "ShopItemData_BuyCount_Level_" + SceneID;
            }
        }
    }

    public static string Player_Cell_Info
    {
        get
        {
            if (SceneID == 1)
            {
                return "Player_Cell_Info_";
            }
            else
            {
                return "Player_Cell_Info_" + SceneID;
            }
        }
    }
    public static string Player_Double_Speed_Time
    {
        get
        {
            if (SceneID == 1)
            {
                return "Player_Double_Speed_Time_";
            }
            else
            {
                return "Player_Double_Speed_Time_" + SceneID;
            }
        }
    }
    public static string Player_Five_Earning_Time
    {
        get
        {
            if (SceneID == 1)
            {
                // No trailing underscore here either, so scene 2 yields
                // "Player_Five_Earning_Time2".
                return "Player_Five_Earning_Time";
            }
            else
            {
                return "Player_Five_Earning_Time" + SceneID;
            }
        }
    }

    public static string Application_Quit_Time
    {
        get
        {
            if (SceneID == 1)
            {
                return "Application_Quit_Time_";
            }
            else
            {
                return "Application_Quit_Time_" + SceneID;
            }
        }
    }

    public static string Get_Application_Quit_Time(int scene)
    {
        // Explicit-scene form of Application_Quit_Time, for reading another scene's stored value
        // without switching SceneID.
        if (scene == 1)
        {
            return "Application_Quit_Time_";
        }
        else
        {
            return "Application_Quit_Time_" + scene;
        }
    }
    public static string UserGuide
    {
        // Unscoped: the value under this key is shared by every scene, unlike the keys around it.
        get { return "UserGuide_ID_"; }
    }
    public static string NowGameVersion
    {
        get
        {
            if (SceneID == 1)
            {
                return "NowGameVersion_";
            }
            else
            {
                return "NowGameVersion_" + SceneID;
            }
        }
    }
    public static string NowGameVersionTime
    {
        get
        {
            if (SceneID == 1)
            {
                return "NowGameVersionTime_";
            }
            else
            {
                return "NowGameVersionTime_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_Quests_Item
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_Quests_Item_";
            }
            else
            {
                return "PlayerInfo_Quests_Item_" + SceneID;
            }
        }
    }
    public static string PlayerInfo_Quests_Reset_Day
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_Quests_Reset_Day_";
            }
            else
            {
                return "PlayerInfo_Quests_Reset_Day_" + SceneID;
            }
        }
    }

    public static string PlayerInfo_BuyLevelUpProbability
    {
        get
        {
            if (SceneID == 1)
            {
                return "PlayerInfo_BuyLevelUpProbability_";
            }
            else
            {
                return "PlayerInfo_BuyLevelUpProbability_" + SceneID;
            }
        }
    }
    /// <summary>
    /// Unscoped key with the same text as ZALBEDORPoint.GuideFinish. This one names a saved preference,
    /// not an event.
    /// </summary>
    public static string GuideFinish = "GuideFinish";
    #region 保存

    public static void SaveData(string Key, string Value)
    {
        PlayerPrefs.SetString(Key, Value);
    }

    public static void SaveData(string Key, int Value)
    {
        PlayerPrefs.SetInt(Key, Value);
    }

    public static void SaveData(string Key, float Value)
    {
        PlayerPrefs.SetFloat(Key, Value);
    }

    public static void SaveData(string Key, bool Value)
    {
        // Bools are stored as the int 1 or 0, and GetDataForBool treats only 1 as true.
        PlayerPrefs.SetInt(Key, Value ? 1 : 0);
    }

    public static void SaveData(string Key, double Value)
    {
        // The double is narrowed to float, so only float precision survives. GetDataForDouble
        // widens that float back to double.
        PlayerPrefs.SetFloat(Key, (float)Value);
    }
    #endregion

    #region 获取

    public static string GetDataForString(string key, string defaultValue = "")
    {
        // Returns defaultValue when the key is absent.
        return PlayerPrefs.GetString(key, defaultValue);
    }
    public static int GetDataForInt(string key)
    {
        // A missing key reads as 0, so a stored 0 and an absent key look the same. Use HasKey to
        // tell them apart, as SceneID does.
        return PlayerPrefs.GetInt(key);
    }
    public static float GetDataForFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static bool GetDataForBool(string key, bool defaultValue = false)
    {
        // The HasKey check lets a missing key return defaultValue instead of false. Any stored int
        // other than 1, such as 2, reads as false.
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key) == 1;
        }
        else
        {
            return defaultValue;
        }
    }

    public static double GetDataForDouble(string key)
    {
        // Reads the float written by SaveData(string, double). A missing key gives 0.
        return PlayerPrefs.GetFloat(key);
    }
    #endregion

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// Deletes every saved value in all scenes, including the scene ID key, so SceneID reads 1
    /// afterwards.
    /// </summary>
    public static void ClearAllData()
    {
        PlayerPrefs.DeleteAll();
    }

}
