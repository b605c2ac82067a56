// Stands in for the IronSource ad SDK (mediation plugin for Unity): the plugin version, rewarded
// videos that are always ready and always watched to the end, and interstitials that load at once.
// Showing an ad prints one line to standard output.
using System;

public class IronSource
{
    private bool isInterstitialLoaded;

    public static IronSource Agent { get; } = new IronSource();

    public static string pluginVersion()
    {
        return "7.2.1";
    }

    public bool isRewardedVideoAvailable()
    {
        return true;
    }

    public void showRewardedVideo()
    {
        Console.WriteLine("[ad] rewarded video shown");
        IronSourceEvents.RaiseRewardedVideoWatched();
    }

    public bool isInterstitialReady()
    {
        return isInterstitialLoaded;
    }

    public void loadInterstitial()
    {
        isInterstitialLoaded = true;
    }

    public void showInterstitial()
    {
        if (!isInterstitialLoaded)
        {
            return;
        }
        isInterstitialLoaded = false;
        Console.WriteLine("[ad] interstitial shown");
        IronSourceEvents.RaiseInterstitialClosed();
    }
}

public class IronSourcePlacement
{
}

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action onInterstitialAdClosedEvent;

    internal static void RaiseRewardedVideoWatched()
    {
        if (onRewardedVideoAdRewardedEvent != null)
        {
            onRewardedVideoAdRewardedEvent(new IronSourcePlacement());
        }
        if (onRewardedVideoAdClosedEvent != null)
        {
            onRewardedVideoAdClosedEvent();
        }
    }

    internal static void RaiseInterstitialClosed()
    {
        if (onInterstitialAdClosedEvent != null)
        {
            onInterstitialAdClosedEvent();
        }
    }
}
