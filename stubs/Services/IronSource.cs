// Stands in for the IronSource ads SDK: a plain stand-in, no ad service is rebuilt; ads load at once and close themselves.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    private static bool interstitialLoaded;
    private static readonly List<KeyValuePair<float, Action>> closings = new List<KeyValuePair<float, Action>>();

    static IronSource()
    {
        Engine.Ticked += OnTicked;
        Engine.Unloading += () =>
        {
            interstitialLoaded = false;
            closings.Clear();
        };
    }

    /// <summary>
    /// Does nothing here. The real SDK's init starts the SDK for the given app key and ad units.
    /// </summary>
    public void init(string appKey, params string[] adUnits)
    {
    }

    public void loadInterstitial()
    {
        interstitialLoaded = true;
    }

    public bool isInterstitialReady()
    {
        return interstitialLoaded;
    }

    public void showInterstitial(string placementName)
    {
        interstitialLoaded = false;
        Engine.Records.Add("interstitial shown (IronSource)");
        CloseLater(() =>
        {
            Engine.Records.Add("interstitial closed (IronSource)");
            IronSourceEvents.RaiseInterstitialAdClosed();
        });
    }

    public bool isRewardedVideoAvailable()
    {
        // Always true here. The real SDK answers true only once a rewarded video has loaded.
        return true;
    }

    public void showRewardedVideo(string placementName)
    {
        Engine.Records.Add("rewarded video shown");
        CloseLater(() =>
        {
            Engine.Records.Add("rewarded video closed, rewarded");
            // The reward name and amount are fixed here. The real SDK takes them from the
            // placement's server-side setup.
            IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement(placementName, "reward", 1));
            IronSourceEvents.RaiseRewardedVideoAdClosed();
        });
    }

    /// <summary>
    /// Empty here. The real call writes an integration check of the SDK and its adapters to the
    /// log.
    /// </summary>
    public void validateIntegration()
    {
    }

    public void setAdaptersDebug(bool enabled)
    {
    }

    // The ad closes half a second later, on a frame, never inside the show call.
    private static void CloseLater(Action close)
    {
        closings.Add(new KeyValuePair<float, Action>(Time.time + 0.5f, close));
    }

    private static void OnTicked()
    {
        foreach (var closing in closings.ToArray())
        {
            if (Time.time < closing.Key)
                continue;
            closings.Remove(closing);
            closing.Value();
        }
    }
}

public static class IronSourceEvents
{
    public static event Action onInterstitialAdClosedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    // Never raised: the stand-in's videos always play.
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    static IronSourceEvents()
    {
        // The old scene's listeners go with it.
        Engine.Unloading += () =>
        {
            onInterstitialAdClosedEvent = null;
            onRewardedVideoAdRewardedEvent = null;
            onRewardedVideoAdClosedEvent = null;
            onRewardedVideoAdShowFailedEvent = null;
        };
    }

    internal static void RaiseInterstitialAdClosed()
    {
        onInterstitialAdClosedEvent?.Invoke();
    }

    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
    }

    internal static void RaiseRewardedVideoAdClosed()
    {
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedVideo";
    public const string INTERSTITIAL = "interstitial";
}

public class IronSourceError
{
}

public class IronSourcePlacement
{
    public string PlacementName { get; }
    public string RewardName { get; }
    public int RewardAmount { get; }

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        PlacementName = placementName;
        RewardName = rewardName;
        RewardAmount = rewardAmount;
    }
}
