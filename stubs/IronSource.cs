// Stand-in for the IronSource ads SDK (global namespace): IronSource.Agent, IronSourceEvents, IronSourcePlacement,
// IronSourceError, the members the game uses. No ad is fetched or shown. Rewarded videos and interstitials are
// available unless the host calls the stub-only IronSource.Agent.SetAdsAvailable(false).
// Showing raises the SDK's events synchronously, inside the show call, in the SDK's order:
//   showRewardedVideo(): opened, started, ended, rewarded(placement with reward 1 "Virtual Item", the SDK's default), closed;
//   showInterstitial():  opened, show-succeeded, closed;
//   not available:       onRewardedVideoAdShowFailedEvent / onInterstitialAdShowFailedEvent(error 509 "No ads to show").
// SetAdsAvailable raises onRewardedVideoAvailabilityChangedEvent(available) when the availability changes.
using System;

public class IronSource
{
    static IronSource s_Agent;

    bool m_AdsAvailable = true;
    bool m_BannerDisplayed;

    public static IronSource Agent
    {
        get
        {
            if (s_Agent == null)
                s_Agent = new IronSource();
            return s_Agent;
        }
    }

    /// <summary>Stub-only (host control): makes rewarded videos and interstitials available or not.</summary>
    public void SetAdsAvailable(bool available)
    {
        if (m_AdsAvailable == available)
            return;
        m_AdsAvailable = available;
        IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(available);
    }

    /// <summary>Stub-only: whether displayBanner was called more recently than hideBanner.</summary>
    public bool BannerDisplayed
    {
        get { return m_BannerDisplayed; }
    }

    public bool isRewardedVideoAvailable()
    {
        return m_AdsAvailable;
    }

    public bool isInterstitialReady()
    {
        return m_AdsAvailable;
    }

    public void showRewardedVideo()
    {
        if (!m_AdsAvailable)
        {
            IronSourceEvents.RaiseRewardedVideoAdShowFailed(NoAds());
            return;
        }
        IronSourceEvents.RaiseRewardedVideoAdOpened();
        IronSourceEvents.RaiseRewardedVideoAdStarted();
        IronSourceEvents.RaiseRewardedVideoAdEnded();
        IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement("Virtual Item", 1));
        IronSourceEvents.RaiseRewardedVideoAdClosed();
    }

    public void showInterstitial()
    {
        if (!m_AdsAvailable)
        {
            IronSourceEvents.RaiseInterstitialAdShowFailed(NoAds());
            return;
        }
        IronSourceEvents.RaiseInterstitialAdOpened();
        IronSourceEvents.RaiseInterstitialAdShowSucceeded();
        IronSourceEvents.RaiseInterstitialAdClosed();
    }

    public void displayBanner()
    {
        m_BannerDisplayed = true;
    }

    public void hideBanner()
    {
        m_BannerDisplayed = false;
    }

    static IronSourceError NoAds()
    {
        return new IronSourceError(509, "No ads to show");
    }
}

/// <summary>The SDK's callbacks, as static events.</summary>
public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdRewardedEvent;

    internal static void RaiseRewardedVideoAdOpened() { if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent(); }
    internal static void RaiseRewardedVideoAdClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
    internal static void RaiseRewardedVideoAvailabilityChanged(bool available) { if (onRewardedVideoAvailabilityChangedEvent != null) onRewardedVideoAvailabilityChangedEvent(available); }
    internal static void RaiseRewardedVideoAdStarted() { if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent(); }
    internal static void RaiseRewardedVideoAdEnded() { if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent(); }
    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement); }
    internal static void RaiseRewardedVideoAdShowFailed(IronSourceError error) { if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error); }
    internal static void RaiseInterstitialAdShowSucceeded() { if (onInterstitialAdShowSucceededEvent != null) onInterstitialAdShowSucceededEvent(); }
    internal static void RaiseInterstitialAdShowFailed(IronSourceError error) { if (onInterstitialAdShowFailedEvent != null) onInterstitialAdShowFailedEvent(error); }
    internal static void RaiseInterstitialAdOpened() { if (onInterstitialAdOpenedEvent != null) onInterstitialAdOpenedEvent(); }
    internal static void RaiseInterstitialAdClosed() { if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent(); }
}

/// <summary>The placement a rewarded video was shown for, with its reward.</summary>
public class IronSourcePlacement
{
    readonly string m_RewardName;
    readonly int m_RewardAmount;

    public IronSourcePlacement(string rewardName, int rewardAmount)
    {
        m_RewardName = rewardName;
        m_RewardAmount = rewardAmount;
    }

    public int getRewardAmount()
    {
        return m_RewardAmount;
    }

    public string getRewardName()
    {
        return m_RewardName;
    }
}

public class IronSourceError
{
    readonly int m_Code;
    readonly string m_Description;

    public IronSourceError(int code, string description)
    {
        m_Code = code;
        m_Description = description;
    }

    public int getCode()
    {
        return m_Code;
    }

    public string getDescription()
    {
        return m_Description;
    }
}
