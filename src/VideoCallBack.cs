/*
 * How a rewarded video ended; IronsourceSDK raises EventNameList.OnViewVideo with one of these.
 */
public enum VideoCallBack
{
    /// <summary>
    /// Watched to the end: the reward is due.
    /// </summary>
    Reward,
    /// <summary>
    /// Closed before the end: no reward.
    /// </summary>
    Close,
}
