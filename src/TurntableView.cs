/*
 * Runs a six-sector prize wheel that a spin pays for with 5 diamonds or a watched video. A click
 * picks the prize up front in GetRewardID by a weighted draw, turns off UI input and sets
 * isRotate. Update then drives the wheel each frame through four phases: accelerate, cruise,
 * search for the prize's sector, and ease out. When the ease-out distance is used up, the rim
 * lights blink, the reward dialog opens, and its callback OnBtnRewardClick grants the prize. The
 * rim lights run on coroutines that share lightTime and lightIndex, and each chase loop that
 * starts is kept in lightCoroutine so later steps can stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using ZALBEDOR;

public class TurntableView : ViewBase
{
    private bool isOpen;

    /// <summary>
    /// Wheel body that Update rotates about z; the reward items sit under it, so they turn with it.
    /// </summary>
    private GameObject groupRotate;
    private UIButton btnDiamond;
    private UIButton btnVideo;

    private UILabel lblCount;

    /// <summary>
    /// Highlight at the pointer: reset when a spin starts and played forward when it stops, and its
    /// duration sets the delay before the reward dialog opens.
    /// </summary>
    private TweenAlpha twnSelect;

    private UIButton btnAddDiamond;
    private UILabel lblGoldValue;
    private UILabel lblDiamondValue;

    [HideInInspector]
    public GameObject groupTurntable;

    /// <summary>
    /// Indexed by position on the wheel, not by reward id; GetTurntableRewardItem maps an id to its
    /// item.
    /// </summary>
    private TurntableRewardItem[] turntableRewards = new TurntableRewardItem[6];

    /// <summary>
    /// Both lists wrap the same 24 rim points, grouped by pointCount1 or pointCount2;
    /// YieldLightTween uses list 1 while spinning and list 2 while idle.
    /// </summary>
    private List<List<TurntablePoint>> turntablePointList1 = new List<List<TurntablePoint>>();
    private List<List<TurntablePoint>> turntablePointList2 = new List<List<TurntablePoint>>();

    /// <summary>
    /// If the group size does not divide 24, the trailing points belong to no group; for example, 5
    /// gives four groups covering points 1 to 20.
    /// </summary>
    public int pointCount1 = 4;
    public int pointCount2 = 4;

    private Coroutine lightCoroutine;

    private AddCurrencyTween addGoldTween;
    private AddCurrencyTween addDiamondTween;

    private UIButton btnClose;

    enum RotateState
    {
        Start,
        Normal,
        Location,
        End,
        Stop,
        None,
    }

    [Tooltip("初始速度")]
    public float roundStartSpeedConfig;
    [Tooltip("递增速度")]
    public float roundAddSpeedConfig;

    [Tooltip("最快速度")]
    public float roundSpeedConfig;

    [Tooltip("结束速度")]
    public float roundEndSpeedConfig;

    [Tooltip("递减速度")]
    public float roundMinusSpeedConfig;

    /// <summary>
    /// Working copies, refilled from the config fields by each StartRotate; roundStartSpeed grows
    /// during a spin, so the config keeps the value for the next spin.
    /// </summary>
    private float roundStartSpeed;
    private float roundAddSpeed;

    private float roundSpeed;

    private float roundEndSpeed;

    private float roundMinusSpeed;

    /// <summary>
    /// Total degrees turned this spin; every frame the wheel's z rotation is set from minus this
    /// value, less 9.6.
    /// </summary>
    private float angle;

    private RotateState rotateState = RotateState.None;

    /// <summary>
    /// Degrees left in the End phase. Starting at 720, two full turns, brings the wheel back to the
    /// angle, modulo 360, at which it entered End.
    /// </summary>
    private float allAngle = 720;

    /// <summary>
    /// Prize id picked before the spin; it stays nonzero until OnBtnCloseClick resets it.
    /// </summary>
    private int rewardID;

    /// <summary>
    /// Seconds spent in Normal; after more than 1 s the spin moves on to Location.
    /// </summary>
    private float rotateTime = 0;

    private bool isRotate;

    [Tooltip("转盘转动时灯切换的时间间隔")]
    public float rotateLightTime = 0.2f;
    [Tooltip("转盘静止时灯切换的时间间隔")]
    public float noRotateLightTime = 1f;

    /// <summary>
    /// Current wait of the chase loop; comparing it with rotateLightTime is also how
    /// YieldLightTween picks its grouping.
    /// </summary>
    private float lightTime = 1f;

    private Coroutine lightFlashCoroutine;

    /// <summary>
    /// Blink phase of ShowLightFlash, kept from one run to the next.
    /// </summary>
    private bool isLight;

    /// <summary>
    /// Slot within each group that the chase lights next.
    /// </summary>
    private int lightIndex;

    /// <summary>
    /// Extra Euler rotation applied by AxialEuler; at zero it leaves each rotation unchanged.
    /// </summary>
    private Vector3 m_axial = new Vector3(0, 0, 0);

    public TurntableView()
    {
    }

    protected override void InitView()
    {
        groupRotate = transform.Find("GroupTurntable/GroupRotate").gameObject;

        btnDiamond = transform.Find("GroupButton/btnDiamond").GetComponent<UIButton>();
        btnVideo = transform.Find("GroupButton/btnVideo").GetComponent<UIButton>();

        lblCount = transform.Find("lblCount").GetComponent<UILabel>();

        twnSelect = transform.Find("GroupTurntable/picSelectLight").GetComponent<TweenAlpha>();

        groupTurntable = transform.Find("GroupTurntable").gameObject;

        btnAddDiamond = transform.Find("GroupUp/btnAddDiamond").GetComponent<UIButton>();
        lblGoldValue = transform.Find("GroupUp/lblGoldValue").GetComponent<UILabel>();
        lblDiamondValue = transform.Find("GroupUp/lblDiamondsValue").GetComponent<UILabel>();

        addGoldTween = transform.Find("GroupTween/AddGoldTween").GetComponent<AddCurrencyTween>();
        addDiamondTween = transform.Find("GroupTween/AddDiamondTween").GetComponent<AddCurrencyTween>();

        btnClose = transform.Find("Group_Title/btnClose").GetComponent<UIButton>();

        // Items are found by name, so array index i holds RewardItem(i+1).
        for (int i = 0; i < turntableRewards.Length; i++)
        {
            turntableRewards[i] = transform.Find(string.Format("GroupTurntable/GroupRotate/GroupReward/RewardItem{0}", (i + 1))).GetComponent<TurntableRewardItem>();
            // Six sectors of 60 degrees: the wheel's turn that brings item i under the pointer.
            turntableRewards[i].stopAngleMin = 60 * i + 10;
            turntableRewards[i].stopAngleMax = 60 * i + 50;
        }
        // Degrees a frame: speeds up from 2 by 0.5 to 20, then eases out over two turns.
        roundStartSpeedConfig = 2;
        roundAddSpeedConfig = 0.5f;
        roundSpeedConfig = 20;

        List<TurntablePoint> points = null;
        TurntablePoint point = null;

        // Splits PointItem1..24 into runs; with pointCount1 = 4 that gives items 1-4, 5-8, up to
        // 21-24, six groups.
        for (int i = 0; i < 24; i++)
        {
            if (points == null || points.Count >= pointCount1)
            {
                points = new List<TurntablePoint>();
            }
            point = new TurntablePoint();

            point.gameObj = transform.Find(string.Format("GroupTurntable/GroupPoint/PointItem{0}", (i + 1))).gameObject;
            point.point = point.gameObj.transform.Find("point/picPoint").gameObject;
            point.light = point.gameObj.transform.Find("point/picLignt").gameObject;
            point.IsLight = false;

            points.Add(point);

            // A group joins the list only once it is full, so a short final group is dropped.
            if (points.Count == pointCount1)
            {
                turntablePointList1.Add(points);
            }
        }

        points = null;
        // New TurntablePoint wrappers over the same GameObjects, grouped by pointCount2, so both
        // lists switch the same sprites.
        for (int i = 0; i < 24; i++)
        {
            if (points == null || points.Count >= pointCount2)
            {
                points = new List<TurntablePoint>();
            }
            point = new TurntablePoint();

            point.gameObj = transform.Find(string.Format("GroupTurntable/GroupPoint/PointItem{0}", (i + 1))).gameObject;
            point.point = point.gameObj.transform.Find("point/picPoint").gameObject;
            point.light = point.gameObj.transform.Find("point/picLignt").gameObject;
            point.IsLight = false;

            points.Add(point);

            if (points.Count == pointCount2)
            {
                turntablePointList2.Add(points);
            }
        }
        // Shows the spin price; OnBtnDiamondClick charges the same 5.
        btnDiamond.GetComponentInChildren<UILabel>().text = 5.ToString();

        base.InitView();
    }
    /// <summary>
    /// Fills the items in module list order, so item i shows listTurntableData[i]; the list can
    /// hold at most six entries.
    /// </summary>
    private void RefreshReward()
    {
        for (int i = 0; i < ModuleManager.GetTurntableModule().listTurntableData.Count; i++)
        {
            turntableRewards[i].RefreshItem(ModuleManager.GetTurntableModule().listTurntableData[i]);
        }
    }

    public override void OnRegisterEvent()
    {
        base.OnRegisterEvent();

        btnDiamond.onClick.Add(new EventDelegate(OnBtnDiamondClick));
        btnVideo.onClick.Add(new EventDelegate(OnBtnVideoClick));

        btnAddDiamond.onClick.Add(new EventDelegate(OnBtnAddDiamondClick));

        btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
    }
    public override void OnCancelEvent()
    {
        base.OnCancelEvent();

        btnDiamond.onClick.Clear();
        btnVideo.onClick.Clear();

        btnAddDiamond.onClick.Clear();

        btnClose.onClick.Clear();
    }
    public override void OnOpen()
    {
        base.OnOpen();

        // These listeners exist only while the view is open; OnClose removes them, so a video
        // ending after close starts no spin here.
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        EventDispatcher.Instance.AddListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);

        lblGoldValue.text = ViewTools.GoldToString(Singleton<PlayerInfo>.GetSingleton().Gold);
        lblDiamondValue.text = Singleton<PlayerInfo>.GetSingleton().Diamonds.ToString();

        lightTime = noRotateLightTime;

        RefreshReward();

        // Stops a loop left from an earlier opening, so two loops do not toggle the same points.
        if (lightCoroutine != null)
        {
            StopCoroutine(lightCoroutine);
        }
        lightCoroutine = StartCoroutine(YieldLightTween());

        // TurntableCount is the number of video spins left; the label reads left/max.
        btnVideo.isEnabled = Singleton<PlayerInfo>.GetSingleton().TurntableCount > 0;
        lblCount.text = string.Format("{0}/{1}", Singleton<PlayerInfo>.GetSingleton().TurntableCount, GameConfig.TurntableCount);
    }

    public override void OnClose()
    {
        base.OnClose();

        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnGoldChange, OnGoldChange);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnDiamondsChange, OnDiamondsChange);
        EventDispatcher.Instance.RemoveListenerTrigger(EventNameList.OnViewVideo, OnViewVideoCallBack);

        if (lightCoroutine != null)
        {
            StopCoroutine(lightCoroutine);
        }
    }

    private void OnBtnDiamondClick()
    {
        // Diamonds are taken before the spin starts; with fewer than 5, only a tip is shown.
        if (Singleton<PlayerInfo>.GetSingleton().Diamonds >= 5)
        {
            Singleton<PlayerInfo>.GetSingleton().Diamonds -= 5;

            FlurryTools.m_instance.FlurryLogEvent("Dia_Spin");

            rewardID = GetRewardID(false);

            StartRotate();
        }
        else
        {
            TipsView.ShowTips(GameConfig.Tip_LackOfDiamonds);
        }
    }
    private void OnBtnVideoClick()
    {
        if (Singleton<PlayerInfo>.GetSingleton().TurntableCount <= 0)
        {
            return;
        }
        ZALBEDORAnalytics.ClickEvent(ZALBEDORPoint.AD_spin);
        // The spin does not start here; it starts in OnViewVideoCallBack once OnViewVideo arrives
        // with a Reward result.
        if (IronsourceSDK.Instance.IsReadyVideo())
        {
            IronsourceSDK.Instance.ShowVideo();
        }
        else
        {
            ViewTools.ShowNoAD();
        }
    }
    private void OnViewVideoCallBack(object data)
    {
        // A null payload, or any result other than Reward, leaves the wheel still and the video
        // count unchanged.
        if (data == null)
        {
            return;
        }
        VideoCallBack result = (VideoCallBack)data;
        if (result == VideoCallBack.Reward)
        {
            DoReward();
        }
    }

    /// <summary>
    /// Starts a video-paid spin; GetRewardID takes one from the video count.
    /// </summary>
    public void DoReward()
    {
        FlurryTools.m_instance.FlurryLogEvent("AD_Spin");
        ZALBEDORAnalytics.ShowEvent(ZALBEDORPoint.AD_spin);

        rewardID = GetRewardID(true);

        StartRotate();
    }

    private int GetRewardID(bool isVideo)
    {
        // Turns off UI input for the whole spin; YildOpenGroupReward turns it back on when the
        // reward dialog opens.
        GameManager.Instance.uicamera.enabled = false;
                
        int id = 0;
        // The very first spin always gives id 4 and saves the key; spins after that draw by
        // weight.
        if (PlayerPrefsTool.HasKey(PlayerPrefsTool.PlayerInfo_First_Turntable))
        {
            // Each id is added once per point of its weight. For example, weights 10 and 30 make a
            // 40-entry list in which the second id wins 30 times in 40. At least one weight must
            // be positive, or there is no entry to pick.
            List<int> ids = new List<int>();
            for (int i = 0; i < ModuleManager.GetTurntableModule().listTurntableData.Count; i++)
            {
                int probability = 0;
                if (isVideo)
                {
                    probability = ModuleManager.GetTurntableModule().listTurntableData[i].Data.VideoProbability;
                }
                else
                {
                    probability = ModuleManager.GetTurntableModule().listTurntableData[i].Data.DiamondProbability;
                }
                for (int j = 0; j < probability; j++)
                {
                    ids.Add(ModuleManager.GetTurntableModule().listTurntableData[i].Data.id);
                }
            }

            ids = ViewTools.RandomList<int>(ids);
            int index = UnityEngine.Random.Range(0, ids.Count);

            id = ids[index];
        }
        else
        {
            id = 4;
            PlayerPrefsTool.SaveData(PlayerPrefsTool.PlayerInfo_First_Turntable, 1);
        }
        // Saves the prize as pending; OnBtnRewardClick sets it back to 0 once the prize is
        // granted.
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Turntable_RewardID, id);

        // A video spin uses up one count, and the button is disabled when none are left.
        if (isVideo)
        {
            Singleton<PlayerInfo>.GetSingleton().TurntableCount--;
            lblCount.text = string.Format("{0}/{1}", Singleton<PlayerInfo>.GetSingleton().TurntableCount, GameConfig.TurntableCount);
            btnVideo.isEnabled = Singleton<PlayerInfo>.GetSingleton().TurntableCount > 0;

            FlurryTools.m_instance.FlurryLogEvent("Spin_ADResult", id.ToString());
        }
        else
        {
            FlurryTools.m_instance.FlurryLogEvent("Spin_DiamondResult", id.ToString());
        }
        return id;
    }

    private void StartRotate()
    {
        // Hides the pointer highlight until the wheel stops.
        twnSelect.ResetToBeginning(false);

        angle = 0;

        allAngle = 720;

        roundStartSpeed = roundStartSpeedConfig;
        roundSpeed = roundSpeedConfig;
        roundAddSpeed = roundAddSpeedConfig;
        roundEndSpeed = roundEndSpeedConfig;
        roundMinusSpeed = roundMinusSpeedConfig;

        groupRotate.transform.localRotation = AxialEuler(Quaternion.Euler(0f, 0f, -angle));

        rotateState = RotateState.Start;

        rotateTime = 0;

        isRotate = true;

        PlaySoundManager.Instance.PlayAudio("spin_Start", 1f);
    }

    private void Update()
    {
        if (isRotate)
        {
            // Accelerate while the start speed is below top speed. At 2 rising by 0.5 a frame, it
            // reaches 20 after 36 frames, having turned 387 degrees.
            if (roundStartSpeed < roundSpeed)
            {
                // True only on the first frame of a spin, because the speed grows right after; it
                // swaps the idle chase for the start flash.
                if (roundStartSpeed == roundStartSpeedConfig)
                {
                    if (lightCoroutine != null)
                    {
                        StopCoroutine(lightCoroutine);
                    }
                    StartCoroutine(YieldShowLightFlash());
                }
                rotateState = RotateState.Start;
            }
            else if (rotateTime > 1.0f)
            {
                if (rotateState == RotateState.Normal)
                {
                    rotateState = RotateState.Location;
                }
                else if (rotateState == RotateState.Location)
                {
                    // eulerAngles.z lies in 0..360. Each window is 40 degrees wide, for example
                    // 130..170 for index 2, so a turn of 20 degrees a frame cannot jump over it.
                    if (groupRotate.transform.localRotation.eulerAngles.z >= GetTurntableRewardItem(rewardID).stopAngleMin
                    && groupRotate.transform.localRotation.eulerAngles.z <= GetTurntableRewardItem(rewardID).stopAngleMax)
                    {
                        groupRotate.transform.localRotation = AxialEuler(Quaternion.Euler(0f, 0f, GetTurntableRewardItem(rewardID).stopAngleMin));
                        rotateState = RotateState.End;
                    }
                }
            }
            else
            {
                // Cruise at top speed while rotateTime counts up.
                rotateState = RotateState.Normal;
            }

            switch (rotateState)
            {
                case RotateState.Start:
                    angle += roundStartSpeed;
                    roundStartSpeed += roundAddSpeed;
                    break;
                case RotateState.Normal:
                    angle += roundSpeed;
                    break;
                case RotateState.Location:
                    angle += roundSpeed;
                    break;
                case RotateState.End:
                    // frames is the number of frames in half a second, and each step removes
                    // 1/frames of what is left. At 60 fps the first step is 720/30 = 24 degrees,
                    // and later steps shrink by 1/30 each frame.
                    float frames = 0.5f / Time.deltaTime;
                    float step = allAngle / frames; //增减速
                    step = (float)Math.Round(step, 2, MidpointRounding.AwayFromZero); //保留两位小数
                    // The 0.2 floor lets the tail end: at 60 fps, once fewer than 6 degrees
                    // remain, fixed steps of 0.2 use them up in at most 30 frames.
                    if (step < 0.2f)
                    {
                        step = 0.2f;
                    }
                    allAngle -= step;
                    angle += step;
                    break;
            }
            // The 9.6 offset applies on every frame, so the Location window is tested against the
            // offset angle.
            groupRotate.transform.localRotation = AxialEuler(Quaternion.Euler(0f, 0f, -angle - 9.6f));


            // rotateTime advances only in Normal; Location and End are bounded by angle, not time.
            if (rotateState == RotateState.Normal)
            {
                rotateTime += Time.deltaTime;
            }
            else if (rotateState == RotateState.End)
            {
                // Zero or less left means the two ease-out turns are done; clearing isRotate stops
                // Update's work until the next StartRotate.
                if (allAngle <= 0)
                {
                    isRotate = false;

                    PlaySoundManager.Instance.PlayAudio("spin_Finish", 1f);

                    twnSelect.ResetToBeginning(false);
                    twnSelect.PlayForward();

                    rotateState = RotateState.None;

                    if (lightCoroutine != null)
                    {
                        StopCoroutine(lightCoroutine);
                        lightCoroutine = null;
                    }
                    // Starts the endless win blink and keeps it so that OnBtnRewardClick can stop
                    // it.
                    lightFlashCoroutine = StartCoroutine(ShowLightFlash());

                    StartCoroutine(YildOpenGroupReward());
                }
            }
        }
    }

    /// <summary>
    /// Toggles every grouped point of list 1 together every 0.1 s until stopped.
    /// </summary>
    IEnumerator ShowLightFlash()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            for (int i = 0; i < turntablePointList1.Count; i++)
            {
                for (int j = 0; j < turntablePointList1[i].Count; j++)
                {
                    turntablePointList1[i][j].IsLight = isLight;
                }
            }
            isLight = !isLight;
        }
    }
    /// <summary>
    /// Waits for the highlight tween plus 1.2 s, then turns UI input back on and opens the dialog
    /// for the pending prize.
    /// </summary>
    IEnumerator YildOpenGroupReward()
    {
        yield return new WaitForSeconds(twnSelect.duration + 1.2f);

        GameManager.Instance.uicamera.enabled = true;

        RewardView.ShowReward(GetTurntableRewardItem(rewardID).Data.Data.icon,
            GetTurntableRewardItem(rewardID).Data.Data.name, OnBtnRewardClick);
    }

    private void OnBtnRewardClick()
    {
        // Swaps the win blink back to a chase loop. StartCoroutine runs the loop's first pass at
        // once, while lightTime still holds the spinning wait; the reset below makes the later
        // passes idle.
        if (lightFlashCoroutine != null)
        {
            StopCoroutine(lightFlashCoroutine);
            lightCoroutine = StartCoroutine(YieldLightTween());
        }
        // Grants the prize by id: 1 adds DoubleSpeedTime, 2 adds FiveEarningTime, 3 queues 4 eggs,
        // 4 adds 20 diamonds, and 5 and 6 add gold.
        switch (rewardID)
        {
            case 1:
                Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime += GameConfig.DoubleTime;
                break;
            case 2:
                Singleton<PlayerInfo>.GetSingleton().FiveEarningTime += GameConfig.FiveEarningTime;
                Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").OpenFiveEarningTween();
                break;
            case 3:
                Singleton<PlayerInfo>.GetSingleton().GoldenDragonEggQueue += 4;
                Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").OpenGoldenDragonTween();
                break;
            case 4:
                Singleton<PlayerInfo>.GetSingleton().Diamonds += 20;
                ShowAddCurrencyTween(AddCurrencyTween.Currency.Diamond, btnClose);
                break;
            case 5:
            case 6:
                // Gold is the per-second gold of the highest-level item across all cells, times
                // the multiple of boost ClickTimesThree (id 5) or ClickTimesTwo (id 6); for
                // example, 100 a second times 3 gives 300.
                int maxLevel = ViewTools.GetAllCellMaxLevel();
                MergeItemData itemData = ModuleManager.GetMergeItemModule().GetDataByLevel(maxLevel);
                int boostID = 0;
                if (rewardID == 5)
                {
                    boostID = (int)BoostID.ClickTimesThree;
                }
                else
                {
                    boostID = (int)BoostID.ClickTimesTwo;
                }
                double value = itemData.GoldSecond * ModuleManager.GetBoostsShopModule().GetDataByID(boostID).Multiple;
                Singleton<PlayerInfo>.GetSingleton().Gold += value;
                ShowAddCurrencyTween(AddCurrencyTween.Currency.Gold, btnClose);
                break;
        }

        // Clears the pending prize so it is not granted twice.
        PlayerPrefsTool.SaveData(PlayerPrefsTool.Player_Turntable_RewardID, 0);
        lightTime = noRotateLightTime;
    }

    IEnumerator YieldLightTween()
    {
        while (true)
        {
            List<List<TurntablePoint>> points = new List<List<TurntablePoint>>();
            int count = 0;

            // lightTime is only ever assigned from the two interval fields, so this equality tells
            // whether the wheel is spinning.
            if (lightTime == rotateLightTime)
            {
                count = pointCount1;
                points = turntablePointList1;
            }
            else
            {
                count = pointCount2;
                points = turntablePointList2;
            }

            // Wraps the slot index, including when the loop switches to a grouping with fewer
            // points per group.
            if (lightIndex >= count)
            {
                lightIndex = 0;
            }
            // Lights slot lightIndex of each group; with groups of 4, items 1, 5, 9, 13, 17 and 21
            // light first, then 2, 6 and so on, giving six moving lights.
            for (int i = 0; i < points.Count; i++)
            {
                for (int j = 0; j < points[i].Count; j++)
                {
                    if (j == lightIndex)
                    {
                        points[i][j].IsLight = true;
                    }
                    else
                    {
                        points[i][j].IsLight = false;
                    }
                }
            }
            lightIndex++;

            yield return new WaitForSeconds(lightTime);
        }
    }

    /// <summary>
    /// Marks the spin start with an on-off-on flash at 0.1 s steps, then sets lightTime to the
    /// spinning wait, clears all points and, after 0.2 s, starts the chase loop.
    /// </summary>
    IEnumerator YieldShowLightFlash()
    {
        for (int i = 0; i < turntablePointList1.Count; i++)
        {
            for (int j = 0; j < turntablePointList1[i].Count; j++)
            {
                turntablePointList1[i][j].IsLight = true;
            }
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < turntablePointList1.Count; i++)
        {
            for (int j = 0; j < turntablePointList1[i].Count; j++)
            {
                turntablePointList1[i][j].IsLight = false;
            }
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < turntablePointList1.Count; i++)
        {
            for (int j = 0; j < turntablePointList1[i].Count; j++)
            {
                turntablePointList1[i][j].IsLight = true;
            }
        }

        yield return new WaitForSeconds(0.1f);

        lightTime = rotateLightTime;

        for (int i = 0; i < turntablePointList1.Count; i++)
        {
            for (int j = 0; j < turntablePointList1[i].Count; j++)
            {
                turntablePointList1[i][j].IsLight = false;
            }
        }
        yield return new WaitForSeconds(0.2f);

        lightCoroutine = StartCoroutine(YieldLightTween());

    }

    private Quaternion AxialEuler(Quaternion rotation)
    {
        // Applies the fixed m_axial rotation after the given one.
        return rotation * Quaternion.Euler(m_axial);
    }

    /// <summary>
    /// Matches items by the reward id in their data, not by position, and returns null for an id
    /// that no item holds.
    /// </summary>
    private TurntableRewardItem GetTurntableRewardItem(int id)
    {
        for (int i = 0; i < turntableRewards.Length; i++)
        {
            if (turntableRewards[i].Data.Data.id == id)
            {
                return turntableRewards[i];
            }
        }
        return null;
    }

    private void OnBtnCloseClick()
    {
        // For pending ids 1 and 2 the main view plays its boost tween; rewardID 0 afterwards means
        // no prize is pending.
        switch (rewardID)
        {
            case 1:
                Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").OpenDoubleSpeedTween();
                break;
            case 2:
                Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").OpenFiveEarningTween();
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
            case 6:
                break;
        }
        rewardID = 0;
        OnClose();
    }

    private void OnBtnAddDiamondClick()
    {
        Singleton<ViewManager>.GetSingleton().OpenView<ShopGiftView>("ShopGiftView");
    }

    private void OnGoldChange(object value)
    {
        // Payload is object[] {old, added, new} gold as doubles; the label animation gets all
        // three.
        object[] values = (object[])value;
        double oldGold = (double)values[0];
        double addGold = (double)values[1];
        double newGold = (double)values[2];
        GameManager.Instance.OnGoldLabelAni(lblGoldValue, oldGold, addGold, newGold);
    }

    private void OnDiamondsChange(object value)
    {
        // Payload is the new diamond total as a boxed int.
        int curValue = (int)value;
        lblDiamondValue.text = curValue.ToString();
    }

    public void ShowAddCurrencyTween(AddCurrencyTween.Currency type, UIButton btn)
    {
        if (type == AddCurrencyTween.Currency.Diamond)
        {
            // Depth 9 above this panel draws the currency fly-in over the view.
            addDiamondTween.Show(type, transform.GetComponent<UIPanel>().depth + 9, btn);
        }
        else
        {
            addGoldTween.Show(type, transform.GetComponent<UIPanel>().depth + 9, btn);
        }
    }
}

/// <summary>
/// One rim light, built from a gray dot and a lit sprite.
/// </summary>
class TurntablePoint
{
    /// <summary>
    /// 物体
    /// </summary>
    public GameObject gameObj;

    /// <summary>
    /// 光点
    /// </summary>
    public GameObject light;
    /// <summary>
    /// 灰色球点
    /// </summary>
    public GameObject point;

    /// <summary>
    /// 是否是发光
    /// </summary>
    private bool isLight;

    public bool IsLight
    {
        get
        {
            return isLight;
        }
        // Shows exactly one of the two sprites; each set to true picks a new random color from
        // GameConfig.TurntableColorList, so setting it again while lit changes the color.
        set
        {
            isLight = value;
            point.SetActive(!isLight);
            light.SetActive(isLight);
            if (isLight)
            {
                int index = UnityEngine.Random.Range(0, GameConfig.TurntableColorList.Count);
                Color color = GameConfig.TurntableColorList[index];
                light.transform.GetComponentInChildren<UITexture>().color = color;
            }
        }
    }
}
