/*
 * Drives the running game from one scene object: Awake fills the function-unlock table and the
 * version stamp, and Start registers the data modules and then, over a few frames, initialises
 * player data, opens the main view and launches the repeating coroutines. A one-second timer
 * counts down boosts and reward cooldowns and polls for video and chest rewards. Another coroutine
 * drops a new item every 30 to 39 seconds. Update runs the gold counter, a single move animation
 * and idle-touch tracking. Stamps kept in PlayerPrefsTool pace interstitial ads and let each world
 * be credited gold and eggs for the seconds it was left, when the app pauses or the player
 * switches worlds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LocalModels.Bean;
using GM_WorldAudio;
using DG.Tweening;
using System;

/// <summary>
/// The game manager. 
/// </summary>
public class GameManager : MonoBehaviour
{

    //ui根节点
    [SerializeField]
    private Transform UIRoot;
    /// <summary>
    /// Each atlas array is read at index world number minus one through the properties below, so it
    /// needs one entry per world, in world order.
    /// </summary>
    public UIAtlas[] atlas_ui_arr;
    public UIAtlas[] atlas_dragon_arr;
    public UIAtlas[] atlas_dragon_gray_arr;
    public UIAtlas[] atlas_dragon_run_arr;
    //合成创建时间
    public  int nowDragindex = -1;
    public static bool isItemLevelUping = false;
    //召唤龙的位置
    public List<Vector3> listDrogonPos = new List<Vector3>();
    //幻想世界召唤龙的位置
    public List<Vector3> listCellDrogonPos = new List<Vector3>();

    public Transform[] runwayPoint;
    //初始化曲线
    public AnimationCurve[] TweenArray;
    //记录游戏场景需要开启新区域的功能
    public Dictionary<Function, FunctionUnLock> FunctionsTable = new Dictionary<Function, FunctionUnLock>();
    //记录游戏场景需要开启新区域的功能
    [SerializeField]
    public List<FunctionUnLock> FunctionsList = new List<FunctionUnLock>();
    //gamemanager对象
    public static GameManager Instance;
    //游戏指导对象
    public NewUserGuideView guideView;
    //摄像机
    public UICamera uicamera;
    //场景对象
    public GameObject objLoading;

    public Texture picBg;
    //检测视频奖励倒计时
    private int checkVideoRrwardTime = 0;
    private int GameStartTime = 0;
    //金币动画对象
    private bool isGoldAni = false;
    private UILabel lblGold;
    private double goldValue = 0;
    private double addGold = 0;
    private double maxGold = 0;
    //是否处于互动时间
    private float touchTime = 0;
    //暂停时间
    private long pauseTime = 0;
    //暂定后返回时间
    private long backTime = 0;
    //动画移动对象
    private Transform moveTransform;
    private Vector3 movePoint;
    private bool isTransformMove = false;
    //动画回调
    private Action moveCallBack;

    //显示视频奖励的cd时间
    [HideInInspector]
    public int videoRewardCd;
    //是否有视频奖励
    [HideInInspector]
    public bool isVideoReward = false;

    //是否已提示宝箱奖励
    [HideInInspector]
    public bool isTreasureReward = false;
    /// <summary>
    /// Seconds the one-second timer counts down before it starts checking for a chest reward; from
    /// 10 it reaches zero on the tenth tick, so the first check runs on the eleventh.
    /// </summary>
    public int TreasureRewardCD = GameConfig.TreasureRewardStartCD;

    public UIAtlas atlas_UI
    {
        get
        {
            // World 1 reads element 0; a SceneID of 0 or past the array length throws
            // IndexOutOfRangeException.
            return atlas_ui_arr[PlayerPrefsTool.SceneID - 1];        }
    }
    public UIAtlas atlas_Dragon
    {
        get
        {
            return atlas_dragon_arr[PlayerPrefsTool.SceneID - 1];
        }
    }
    public UIAtlas atlas_Dragon_Gray
    {
        get
        {
            return atlas_dragon_gray_arr[PlayerPrefsTool.SceneID - 1];
        }
    }
    public UIAtlas atlas_Dragon_Run
    {
        get
        {
            return atlas_dragon_run_arr[PlayerPrefsTool.SceneID - 1];
        }
    }
    /// <summary>
    /// Returns null for a function absent from FunctionsTable, unlike OnViewVideoCallBack and
    /// OnMergeItem, which index the table directly and so need Quests to be present.
    /// </summary>
    public FunctionUnLock GetFunctionUnLock(Function function)
    {
        if (FunctionsTable.ContainsKey(function))
        {
            return FunctionsTable[function];
        }
        else
        {
            return null;
        }
    }

    #region 生命周期
    //记录版本并初始化功能解锁表
    private void Awake()
    {
        ZALBEDOR.ZALBEDORAnalytics.CountEvent(ZALBEDORPoint.GameStart);

        // The date is taken in UTC and written as unpadded year, month and day fields.
        DateTime date = System.DateTime.Now.ToUniversalTime();
        string nowDateStr = string.Format("y:{0}_m:{1}_d:{2}", date.Year, date.Month, date.Day);
        // Version and date are saved only on first run or when the stored version differs, so
        // NowGameVersionTime keeps the day this build was first launched.
        if (PlayerPrefsTool.HasKey(PlayerPrefsTool.NowGameVersion))
        {
            string savedVersion = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.NowGameVersion, string.Empty);
            if (!savedVersion.Equals(Application.version))
            {
                PlayerPrefsTool.SaveData(PlayerPrefsTool.NowGameVersion, Application.version);
                PlayerPrefsTool.SaveData(PlayerPrefsTool.NowGameVersionTime, nowDateStr);
            }
        }
        else
        {
            PlayerPrefsTool.SaveData(PlayerPrefsTool.NowGameVersion, Application.version);
            PlayerPrefsTool.SaveData(PlayerPrefsTool.NowGameVersionTime, nowDateStr);
        }
        // Set in Awake, which Unity runs before any Start in the loaded scene, so code from Start
        // onwards can reach this object through Instance.
        Instance = this;
        //初始化需要解锁需求
        for (int i = 0; i < FunctionsList.Count; i++)
        {
            // The inspector's unlock level for NewScene is replaced by
            // GameConfig.UnlockSceneDragonLevel, the same threshold CheckSceneOpen uses.
            if (FunctionsList[i].function == Function.NewScene)
            {
                FunctionsList[i].unLockLevel = GameConfig.UnlockSceneDragonLevel;
            }
            // Keyed by function, so a later list entry for the same function replaces an earlier
            // one.
            FunctionsTable[FunctionsList[i].function] = FunctionsList[i];
        }
        DebugTool.isOpenEditorLog = false;
        DebugTool.isOpenLog = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Singleton<ViewManager>.GetSingleton().SetRoot(UIRoot);
    }
    private void Start()
    {
        // Register runs before StartGame, so the data modules and the OnViewVideo listener exist
        // before player data is initialised.
        guideView.InitView();
        Register();
        StartCoroutine(StartGame());
    }
    IEnumerator StartGame() {
        // Each yield defers the next step by one frame: player data is initialised first, then the
        // main view opens, then the repeating coroutines start, and these query MainView.
        yield return null;
        InitGameData();
        yield return null;
        Singleton<ViewManager>.GetSingleton().OpenView<MainView>("MainView", null);
        yield return null;
        CoroutineManager.CreateCoroutine(CoroutineManagerType.GmaeTimer, YiledGameTimer());
        CoroutineManager.CreateCoroutine(CoroutineManagerType.CreateMergeItem, YieldCreateMergeItem());
        // The dragon-queue check starts 0.1 s after the timers and then runs every 0.2 s.
        yield return new WaitForSeconds(0.1f);
        CoroutineManager.CreateCoroutine(CoroutineManagerType.CheckDragonQueue, YildCheckDragonQueue());
        PlaySoundManager.Instance.PlayMusic("BGM");
    }
    IEnumerator YieldCreateMergeItem()
    {
       
        while (true)
        {
            // Random.Range with int arguments excludes the upper bound, so the wait is 30 to 39
            // whole seconds.
            int time = UnityEngine.Random.Range(GameConfig.CreateItemMinTime, GameConfig.CreateItemMaxTime);
            yield return new WaitForSeconds(time);

            // Items only appear once the last guide step reports IsPlay.
            if (guideView.listGuide[guideView.listGuide.Count -1].IsPlay)
            {
                CreateMergeItem();
            }
        }
    }
    IEnumerator YiledGameTimer()
    {
        
        while (true)
        {

            // GameStartTime counts timer ticks since the coroutine began and is sent with the
            // GameTimer event below.
            GameStartTime++;

            // Boost times are whole seconds; they drop by one each tick and stop at zero.
            if (Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime > 0)
            {
                Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime--;
            }
            if (Singleton<PlayerInfo>.GetSingleton().FiveEarningTime>0)
            {
                Singleton<PlayerInfo>.GetSingleton().FiveEarningTime--;
            }

            if (videoRewardCd>0)
            {
                videoRewardCd--;
            }
            // While the chest cooldown runs it only counts down. Once it is at zero the chest
            // check runs every tick, and isTreasureReward keeps the prompt from being shown twice.
            if (TreasureRewardCD>0)
            {
                TreasureRewardCD--;
            }
            else {

                CheckTreasureReward();
            }

            EventDispatcher.Instance.InvokeTrigger(EventNameList.GameTimer, GameStartTime);

            // The counter starts at 0 and resets only when it equals 5, so the first video check
            // runs on the sixth tick and then on every fifth tick.
            if (checkVideoRrwardTime == 5)
            {
                checkVideoRrwardTime = 0;
                CheckVideoReward();
            }
            checkVideoRrwardTime++;
            

            yield return new WaitForSeconds(1);
        }

    }

    IEnumerator YildCheckDragonQueue() {

        while (true)
        {
            // MainView may not be open yet, or may have been shut during a world change, so the
            // check is skipped while it is null.
            yield return new WaitForSeconds(0.2f);
            MainView mv = Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView");
            if (mv != null)
            {
                mv.CheckDragonQueue();
            }
        }
    }

    #endregion

    #region  合成创建
    //自动创建合成元素
    private void CreateMergeItem()
    {
        // Nothing spawns while either egg queue still holds eggs.
        if (Singleton<PlayerInfo>.GetSingleton().DragonEggQueue == 0 && Singleton<PlayerInfo>.GetSingleton().GoldenDragonEggQueue == 0)
        {
            // With exactly one empty cell, the spawn is skipped while an item is levelling up. Any
            // other count, zero included, fires the event.
            if (Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").GetNullCellItem().Count == 1)
            {
                if (!isItemLevelUping)
                {
                    EventDispatcher.Instance.InvokeTrigger(EventNameList.CreateMergeItem, CreateItemType.Down, DragonEggType.Normal);
                }
            }
            else
            {
                EventDispatcher.Instance.InvokeTrigger(EventNameList.CreateMergeItem, CreateItemType.Down, DragonEggType.Normal);
            }

        }
    }
    #endregion

    #region 初始化数据
    //注册所有模块
    private void Register()
    {
        RegisterAllDataModules();
    }

    //初始化游戏数据
    private void InitGameData()
    {
        Singleton<PlayerInfo>.GetSingleton().Init();
    }
    private void RegisterAllDataModules()
    {
        // Each module is stored under its GetName value, which ModuleManager's static getters look
        // up by fixed names.
        ModuleManager dataManager = Singleton<ModuleManager>.GetSingleton();
        //合成物品容器类
        dataManager.RegisterDataModule(new MergeItemModule());
        //商店
        dataManager.RegisterDataModule(new ShopItemModule());
        //折扣礼包
        dataManager.RegisterDataModule(new DownGiftModule());
        //宝箱礼包
        dataManager.RegisterDataModule(new TreasureGiftModule());
        //转盘活动
        dataManager.RegisterDataModule(new TurntableModule());
        //加速互动
        dataManager.RegisterDataModule(new BoostsShopModule());
        dataManager.RegisterDataModule(new QuestsModule());
        //观看视频加速，升级等
        dataManager.RegisterDataModule(new BuyLevelUpModule());

        //播放成功视频回调
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);
       
    }
    #endregion
    //update刷新数据
    private void Update() {
        if (isGoldAni)
        {
            // speed is the number of frames in 0.3 s, so each frame adds addGold × deltaTime / 0.3
            // and the whole change plays over about 0.3 s. At 60 fps with addGold 300, that is
            // about 16.7 gold a frame.
            float speed = 0.3f / Time.deltaTime;
            double changGold = (float)addGold / speed;
            // The step is clamped so the value lands exactly on maxGold in either direction, which
            // lets the equality test below end the animation.
            if (addGold > 0)
            {
                if (goldValue + changGold > maxGold)
                {
                    changGold = maxGold - goldValue;
                }
            }
            else
            {
                if (goldValue + changGold < maxGold)
                {
                    changGold = maxGold - goldValue;
                }
            }
            goldValue = goldValue + changGold;
            lblGold.text = ViewTools.GoldToString(goldValue);
            // Clearing the fields releases the label; the next OnGoldLabelAni call starts from
            // fresh values.
            if (goldValue == maxGold)
            {
                isGoldAni = false;
                lblGold = null;
                goldValue = 0;
                addGold = 0;
                maxGold = 0;
            }
        }

        if (isTransformMove && moveTransform != null)
        {
            // Lerp with 15 × deltaTime closes a fixed share of the remaining gap each frame, so
            // the move slows near the end. Within 3 units it snaps to the target and runs the
            // callback once.
            moveTransform.localPosition = Vector3.Lerp(moveTransform.localPosition, movePoint, 15 * Time.deltaTime);
            if (Vector3.Distance(moveTransform.localPosition, movePoint) < 3)
            {
                moveTransform.localPosition = movePoint;
                isTransformMove = false;
                if (moveCallBack != null)
                {
                    moveCallBack();
                    moveCallBack = null;
                }

            }
        }

        // Unity also reports the Android back button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Singleton<ViewManager>.GetSingleton().OpenView<QuitView>("QuitView", null);
        }

        //监测互动时间
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            touchTime = 0;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.NoTouchEvent, 0.1f);
        }
        else
        {
            touchTime += Time.deltaTime;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.NoTouchEvent, touchTime);
        }
    }
    //金币动画
    public void OnGoldLabelAni(UILabel label,double startGold,double addGold,double maxGold) {
        lblGold = label;
        this.goldValue = startGold;
        this.addGold = addGold;
        this.maxGold = maxGold;
        isGoldAni = true;
    }
    //游戏暂停
    private void OnApplicationPause(bool pause)
    {
        // On pause, OnQuitScene credits and restamps the other worlds entered this run, and the
        // pause moment is stored in seconds.
        if (pause)
        {
            OnQuitScene();
            this.pauseTime = GetTimeForScend();
            PlayerPrefsTool.SaveData(PlayerPrefsTool.Application_Quit_Time, this.pauseTime.ToString());
        }
        else {

            this.backTime = GetTimeForScend();
            if (Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView") != null)
            {
                Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").OnOffLineReward();
            }
            
        }
        if (!pause)
        {
            // Both stamps live only in memory, so this runs only after a pause seen in this run.
            // For example, DoubleSpeedTime 120 with 200 s away gives -80, which is clamped to 0.
            if (backTime>0&&pauseTime>0)
            {
                long scends = backTime - pauseTime;
                if (Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime>0)
                {
                    Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime = Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime - (int)scends;
                    if (Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime<0)
                    {
                        Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime = 0;
                    }
                }
            }


        }

        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnApplicationPause, pause);
    }
    //游戏退出
    private void OnApplicationQuit()
    {
        OnQuitScene();
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Application_Quit_Time, GetTimeForScend().ToString());
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnApplicationQuit, null);

    }
    //获取系统时间
    public long GetTime()
    {
        // Subtracts a fixed tick offset and divides by 10,000 ticks per millisecond, giving whole
        // milliseconds.
        return (System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000L;
    }
    public long GetTimeForScend()
    {
        // Same offset divided by 10,000,000 ticks per second; these second stamps feed the pause
        // and world-leave records.
        return (System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000L;
    }
    //播放移动动画
    public void PlayMergeItemMoveTween(Transform transform, Vector3 point,Action callBack)
    {
        moveTransform = transform;
        movePoint = point;
        moveCallBack = callBack;
        isTransformMove = true;

    }
    //检测视频奖励
    void CheckVideoReward()
    {
        // Cleared first so the flag reflects only this check; the main view title is updated with
        // the result even when a condition fails.
        isVideoReward = false;
        DebugTool.Log("开始检测视频奖励");
        //没有网络、教程没完成时不检测视频奖励
        if (CheckNetWork() && GameManager.Instance.guideView.listGuide[GameManager.Instance.guideView.listGuide.Count - 1].IsPlay )
        {
            DebugTool.Log("教程已经过完");
            //最大等级不足时不检测视频奖励
            if (Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel >= GameConfig.GetVideoMaxItemLevel)
            {
                DebugTool.Log("已达到最大等级");
                // Requires videoRewardCd to be exactly 0, and the timer never takes it below 0.
                if (videoRewardCd == 0)
                {
                    DebugTool.Log("CD已满");
                    bool isReady = IronsourceSDK.Instance.IsReadyVideo();
                    if (isReady)
                    {
                        isVideoReward = true;
                        DebugTool.Log("广告已准备好，提示奖励");
                        //显示商店视频奖励
                        EventDispatcher.Instance.InvokeTrigger(EventNameList.RefreshShopItem, null);
                    }
                }
            }

        }
        Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShopVideoRewardTitle(isVideoReward);
    }

    //检测宝箱奖励
    void CheckTreasureReward() {
        DebugTool.Log("开始检测宝箱奖励======");
        //没有网络、教程没完成时不检测宝箱奖励
        if (CheckNetWork() && !isTreasureReward && GameManager.Instance.guideView.listGuide[GameManager.Instance.guideView.listGuide.Count - 1].IsPlay)
        {
            DebugTool.Log("教程已经过完======");
            //最大等级小于4不检测宝箱奖励
            if (Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel >= GameConfig.GetTreasureRewardMaxItemLevel)
            {
                if (TreasureRewardCD == 0)
                {
                    DebugTool.Log("CD已满======");
                    bool isReady = IronsourceSDK.Instance.IsReadyVideo();
                    if (isReady)
                    {
                        isTreasureReward = true;
                        FlurryTools.m_instance.FlurryLogEvent("Box_Show");
                        Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").ShowTreasureReward(true);
                        DebugTool.Log("广告已准备好，提示奖励======");
                    }
                }
            }
        }
    }
    //检测网络
    public bool CheckNetWork()
    {
        // Only LAN and carrier-data reachability count as online; any other state returns false.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            DebugTool.Log("没有网络");
            return false;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            DebugTool.Log("有网络");
            return true;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            DebugTool.Log("有网络");
            return true;
        }
        else
        {
            DebugTool.Log("没有网络");
            return false;
        }

    }
    //视频播放回调
    void OnViewVideoCallBack(object data)
    {
        // Listener for OnViewVideo. Only Reward results count, and only once quests are unlocked.
        if (data == null)
        {
            return;
        }
        VideoCallBack callBack = (VideoCallBack)data;
        if (callBack == VideoCallBack.Reward && FunctionsTable[Function.Quests].isUnLock)
        {
            Singleton<PlayerInfo>.GetSingleton().VideoCount++;
        }
    }
    public void OnMergeItem(object data)
    {
        // Indexes FunctionsTable directly, so Quests must be in FunctionsList or a
        // KeyNotFoundException is thrown.
        if (FunctionsTable[Function.Quests].isUnLock)
        {
            Singleton<PlayerInfo>.GetSingleton().MergeCount++;
        }
    }
    #region 插屏
    //设置插屏倒计时
    public void SetGameTimes() {
        // Counts plays toward the next interstitial; the count is kept through PlayerPrefsTool, so
        // it carries across sessions.
        PlayerPrefsTool.SaveData("GameTimes_Intersti", GetGameTimes_Intersti() + 1);
    }
    int GetGameTimes_Intersti() {
        return PlayerPrefsTool.GetDataForInt("GameTimes_Intersti");
    }
    void ClearGameTimes_Intersti() {
        PlayerPrefsTool.SaveData("GameTimes_Intersti", 0);
    }
    //设置插屏广告时间间隔
    public void SetInteralTime()
    {
        // Stored as local-time ticks, which IsCanInteral compares with the current time.
        PlayerPrefsTool.SaveData("InteralTime", DateTime.Now.Ticks.ToString());
    }
    //检测是否在间隔时间内
    public bool IsCanInteral()
    {
        // A missing stamp, a stamp in the future or an unreadable stamp each allow an ad.
        // Otherwise at least GameConfig.InteralTimes seconds must have passed.
        if (!PlayerPrefsTool.HasKey("InteralTime"))
        {
            return true;
        }
        
        string appQuitDate = PlayerPrefsTool.GetDataForString("InteralTime","0");
        try
        {
            
            long appQuitLongDate = long.Parse(appQuitDate);
            long now = System.DateTime.Now.Ticks;
            long differenceValue = now - appQuitLongDate;
            if (differenceValue<0)
            {
                return true;
            }
            TimeSpan elapsed = new TimeSpan(differenceValue);
            if (elapsed.TotalSeconds >= GameConfig.InteralTimes)
            {
                return true;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
            return true;
        }
        return false;
    }
    //播放插屏
    public void CheckInterstitial() {
        // max counts how many GameLevelPoints thresholds the unlocked level has reached, and it
        // selects the required play count from GameTimesInteral. With thresholds 5 and 10 and
        // level 7, max is 1 and GameTimesInteral[1] applies. Once max reaches the end of
        // GameTimesInteral, no ad is shown.
        int unLockLevel = Singleton<PlayerInfo>.GetSingleton().UnLockMaxItemLevel;
        int max = 0;
        for (int i = 0; i < GameConfig.GameLevelPoints.Length; i++)
        {
            if (unLockLevel >= GameConfig.GameLevelPoints[i])
            {
                max++;
            }
        }
        if (max >= GameConfig.GameTimesInteral.Length)
        {
            return;
        }
        int playTimes = GameConfig.GameTimesInteral[max];
        // If the count is reached but no ad is ready, a load is requested and the count keeps
        // growing. The count and the interval stamp reset only when an ad is shown.
        if (GetGameTimes_Intersti() >= playTimes)
        {
            if (IronsourceSDK.Instance.IsReadyInterstitial())
            {
                if (IsCanInteral())
                {
                    SetInteralTime();
                    ClearGameTimes_Intersti();
                    IronsourceSDK.Instance.ShowInterstitial();
                }
            }
            else {
                IronsourceSDK.Instance.LoadInterstitial();
            }
        }
    }

    #endregion


    public int GetMaxDragonLevel() {
        // Returns 20 for world 2 and 0 for any other world.
        if (PlayerPrefsTool.SceneID == 2)
        {
            return 20;
        }
        return 0;
        
    }

    public static void ChangeScene()
    {
        // Stored as local-time ticks in text form, which OffsetLevealScene reads.
        PlayerPrefsTool.SaveData(PlayerPrefsTool.ChangeSceneTime, DateTime.Now.Ticks.ToString());
    }
    /// <summary>
    /// 距离切换场景的时间
    /// </summary>
    /// <returns></returns>
    public static int OffsetLevealScene()
    {
        try
        {
            // With no stamp the default is now, so the result is 0; a parse failure also returns
            // 0. Whole seconds, negative if the clock moved back.
            string time = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.ChangeSceneTime, DateTime.Now.Ticks.ToString());
            long oldTime = long.Parse(time);
            long curTime = DateTime.Now.Ticks;
            long offset = curTime - oldTime;
            TimeSpan off = new TimeSpan(offset);
            return (int)off.TotalSeconds;
        }
        catch (Exception e)
        {
            return 0;
        }

    }
    /// <summary>
    /// 记录领取引导奖励的时间
    /// </summary>
    public static void GetGudieReward()
    {
        PlayerPrefsTool.SaveData(PlayerPrefsTool.GudieRewardTime, DateTime.Now.Ticks.ToString());

    }
    public static int GetGudieRewardTime()
    {
        try
        {
            // Same rules as OffsetLevealScene: no stamp or an unreadable stamp gives 0, otherwise
            // the whole seconds since the guide reward was taken.
            string time = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.GudieRewardTime, DateTime.Now.Ticks.ToString());
            long oldTime = long.Parse(time);
            long curTime = DateTime.Now.Ticks;
            long offset = curTime - oldTime;
            TimeSpan off = new TimeSpan(offset);
            return (int)off.TotalSeconds;
        }
        catch (Exception e)
        {
            return 0;
        }

    }
    //解锁新场景处理
    public bool IsUnlockScene(int scene)
    {
        // World 1 is always unlocked; other worlds count as unlocked once their key exists,
        // whatever value it holds.
        if (scene ==1)
        {
            return true;
        }
        if (PlayerPrefsTool.HasKey(PlayerPrefsTool.Get_UnLockScene(scene)))
        {
            return true;
        }
        return false;
    }
    public void CheckSceneOpen()
    {
        bool isOpen = false;
        // maxLevel is the highest unlocked item level across all worlds, and at least 1.
        int maxLevel = 1;
        for (int i = 0; i < PlayerPrefsTool.Scenes.Length; i++)
        {
            int level = Singleton<PlayerInfo>.GetSingleton().Get_UnLockMaxItemLevel(PlayerPrefsTool.Scenes[i]);
            if (maxLevel < level)
            {
                maxLevel = level;
            }
            
        }
        IList<Scene_Open> worlds = Singleton<LocalModels.LocalModelManager>.GetSingleton().GetScene_OpenModelInstance().GetAllElements();
        // Starts at index 1, so the first Scene_Open entry is never unlocked here. Once maxLevel
        // reaches the threshold, every locked world is unlocked in the same pass.
        for (int i = 1; i < worlds.Count; i++)
        {
            if (maxLevel >= GameConfig.UnlockSceneDragonLevel && !IsUnlockScene(worlds[i].scene))
            {
                PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_UnLockScene(worlds[i].scene), 1);
                isOpen = true;
            }
        }
        if (isOpen)
        {
            // Fired only when at least one world was newly unlocked.
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnRefreshSceneBtn, true);
        }
    }
    //退出场景记录退出时间
    static List<int> EnteredScene = new List<int>();
    /// <summary>
    /// EnteredScene is static and filled by GoToScene. The current world is skipped, and every
    /// other world entered this run is credited up to now and restamped.
    /// </summary>
    public void OnQuitScene()
    {
        Debug.Log("OnQuitScene");
        for (int i = 0; i < PlayerPrefsTool.Scenes.Length; i++)
        {
            if (PlayerPrefsTool.SceneID == PlayerPrefsTool.Scenes[i])
            {
                continue;
            }
            if (EnteredScene.Contains(PlayerPrefsTool.Scenes[i]))
            {
                CheckSceneQuitTime(PlayerPrefsTool.Scenes[i]);
            }
        }
    }
    public void GoToScene(int scene)
    {
        // The world being left is recorded as entered before SceneID changes, so it can be
        // credited on return.
        int quitScene = PlayerPrefsTool.SceneID;
        if (!EnteredScene.Contains(quitScene))
        {
            EnteredScene.Add(quitScene);
        }
        PlayerPrefsTool.SceneID = scene;
        // A world entered earlier in this run is credited for the seconds since it was left; a
        // first visit gets no credit here.
        if (EnteredScene.Contains(scene))
        {
            CheckSceneQuitTime(scene);
        }
        // Stamps the world being left with the current time, the start point for its next credit.
        RefreshSceneQuitData(quitScene);
        // Stops every coroutine created through CoroutineManager and shuts all views before the
        // loading view resets.
        CoroutineManager.DestroyAllCoroutine();
        Singleton<ViewManager>.GetSingleton().ShutAll();
        if (LoadingView.Instance!=null)
        {
            LoadingView.Instance.ResetLoading();
        }
    }
    /// <summary>
    /// 检测退出离线时间
    /// </summary>
    public void CheckSceneQuitTime(int scene)
    {
        // The stored leave time defaults to now, so a world with no stamp earns nothing. The stamp
        // is overwritten with now before crediting, so a second call does not pay the same seconds
        // again.
        string prioDateLog = PlayerPrefsTool.GetDataForString(PlayerPrefsTool.Get_Application_Quit_Time(scene), Instance.GetTimeForScend().ToString());
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_Application_Quit_Time(scene), Instance.GetTimeForScend().ToString());
        if (!string.IsNullOrEmpty(prioDateLog))
        {
            long quitScendsTime = Instance.GetTimeForScend() - long.Parse(prioDateLog);
            // Gold is the world's per-second rate times the seconds away. For example, a rate of 5
            // over 100 s adds 500 gold and the same amount to total earnings.
            double value = Singleton<PlayerInfo>.GetSingleton().Get_ScendGold(scene) * quitScendsTime;
            if (value > 0)
            {
                Singleton<PlayerInfo>.GetSingleton().Set_Gold(scene, value, true);
                Singleton<PlayerInfo>.GetSingleton().Set_TotalEarnings(scene, value, true);
            }
            float secondsPerEgg = 35;
            // One egg per 35 seconds away, truncated, so 100 s gives 2 eggs.
            int dragonCount = (int)(quitScendsTime / secondsPerEgg);
            if (dragonCount > 0)
            {
                Singleton<PlayerInfo>.GetSingleton().Set_DragonEggQueue(scene, dragonCount, true);
            }
        }
    }
    /// <summary>
    /// 重新记录退出时间
    /// </summary>
    /// <param name="scene"></param>
    public void RefreshSceneQuitData(int scene)
    {
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Get_Application_Quit_Time(scene), Instance.GetTimeForScend().ToString());
    }
}
