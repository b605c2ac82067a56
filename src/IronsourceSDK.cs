/*
 * The game's ad wrapper, a scene object kept across scene loads (a second copy removes itself).
 * It asks the IronSource SDK for rewarded videos and interstitials and turns the SDK's callbacks
 * into game events: a video watched to the end raises EventNameList.OnViewVideo with
 * VideoCallBack.Reward, one closed before that raises it with VideoCallBack.Close. An interstitial
 * is loaded at start and again after each one is closed, so one is ready when the game asks.
 */
using UnityEngine;

public class IronsourceSDK : MonoBehaviour
{
    public static IronsourceSDK Instance;

    /// <summary>
    /// Set when the shown video reports its reward, so its closing raises no second result.
    /// </summary>
    private bool isRewarded;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnRewardedVideoAdClosed;
        IronSourceEvents.onInterstitialAdClosedEvent += LoadInterstitial;
    }

    private void Start()
    {
        LoadInterstitial();
    }

    private void OnDestroy()
    {
        if (Instance != this)
        {
            return;
        }
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosed;
        IronSourceEvents.onInterstitialAdClosedEvent -= LoadInterstitial;
        Instance = null;
    }

    public bool IsReadyVideo()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    public void ShowVideo()
    {
        isRewarded = false;
        IronSource.Agent.showRewardedVideo();
    }

    public bool IsReadyInterstitial()
    {
        return IronSource.Agent.isInterstitialReady();
    }

    public void LoadInterstitial()
    {
        IronSource.Agent.loadInterstitial();
    }

    public void ShowInterstitial()
    {
        IronSource.Agent.showInterstitial();
    }

    private void OnRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        isRewarded = true;
        EventDispatcher.Instance.InvokeTrigger(EventNameList.OnViewVideo, VideoCallBack.Reward);
    }

    private void OnRewardedVideoAdClosed()
    {
        if (!isRewarded)
        {
            EventDispatcher.Instance.InvokeTrigger(EventNameList.OnViewVideo, VideoCallBack.Close);
        }
        isRewarded = false;
    }
}
