/*
 * A creature running laps on the runway while its greyed twin waits on the board. A lap follows
 * GameManager.runwayPoint from the first point to the last in the creature's speed seconds (half
 * of that while double speed lasts) and pays the lap's earning (GoldSecond times speed), five times
 * while five-fold earnings last. Called back, it flies to its twin and MainView removes it.
 */
using System.Collections;
using UnityEngine;

public class MergeRunItem : ItemBase
{
    /// <summary>
    /// Seconds the flight back to the board takes.
    /// </summary>
    private const float BackTime = 0.3f;

    public MergeItemData mData;

    private UISprite picIcon;

    private bool isDoubleSpeed;

    private bool isBack;

    /// <summary>
    /// Share of the current lap already run, from 0 to 1.
    /// </summary>
    private float lap;

    protected override void Init()
    {
        base.Init();
        picIcon = transform.Find("picIcon").GetComponent<UISprite>();
    }

    public void SetData(MergeItemData data)
    {
        mData = data;
        picIcon.atlas = GameManager.Instance.atlas_Dragon_Run;
        picIcon.spriteName = data.Data.cellIconName;
        isDoubleSpeed = Singleton<PlayerInfo>.GetSingleton().DoubleSpeedTime > 0;
    }

    public void RefreshDoubleSpeedTime(bool isDouble)
    {
        isDoubleSpeed = isDouble;
    }

    void Update()
    {
        if (isBack)
        {
            return;
        }
        lap += Time.deltaTime / (isDoubleSpeed ? mData.Data.speed * 0.5f : mData.Data.speed);
        for (; lap >= 1; lap -= 1)
        {
            double gold = mData.Data.earning;
            if (Singleton<PlayerInfo>.GetSingleton().FiveEarningTime > 0)
            {
                gold *= 5;
            }
            Singleton<PlayerInfo>.GetSingleton().Gold += gold;
            Singleton<PlayerInfo>.GetSingleton().TotalEarnings += gold;
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnRunwayAddGoldPrompt, gold);
        }
        transform.position = RunwayPosition(lap);
    }

    /// <summary>
    /// The point a share of the way along the runway, measured by length.
    /// </summary>
    static Vector3 RunwayPosition(float share)
    {
        Transform[] points = GameManager.Instance.runwayPoint;
        float left = 0;
        for (int i = 1; i < points.Length; ++i)
        {
            left += Vector3.Distance(points[i - 1].position, points[i].position);
        }
        left *= share;
        for (int i = 1; i < points.Length; ++i)
        {
            float part = Vector3.Distance(points[i - 1].position, points[i].position);
            if (left <= part && part > 0)
            {
                return Vector3.Lerp(points[i - 1].position, points[i].position, left / part);
            }
            left -= part;
        }
        return points[points.Length - 1].position;
    }

    public void OnBack(Vector3 pos)
    {
        isBack = true;
        StartCoroutine(YieldBack(pos));
    }

    IEnumerator YieldBack(Vector3 pos)
    {
        Vector3 start = transform.position;
        for (float time = 0; time < BackTime; time += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(start, pos, time / BackTime);
            yield return null;
        }
        Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").OnDeleteRunwayItem(gameObject);
    }
}
