/*
 * Plain serializable holder of tuning values with no logic; JSON fills its public fields by name.
 */
using System;
using UnityEngine;
[Serializable]

public class JsonData
{
    public int[] GameLevelPoints;

    /// <summary>
    /// JSON keys must match field names exactly, so renaming breaks loading.
    /// </summary>
    public int[] GameTimesInteral;

    public int InteralTimes;

    public int VideoRewardCD;

    public int GetVideoMaxItemLevel;

    public int OffLineRewardTime;

    public int UnlockSceneDragonLevel;

    public int RewardGoldGudieSec;

    public int RewardGoldCD;
}
