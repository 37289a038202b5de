// Stand-in for the IronSource ads SDK (IronSource.Agent, IronSourceConfig, IronSourceEvents,
// IronSourcePlacement, IronSourceError, IronSourceAdUnits). A rewarded video is available once
// its unit is initialised; showing one plays and ends at once, its events arriving on the next
// frame (opened, started, ended, rewarded, closed). The offerwall opens and closes the same way.
// Each shown ad or wall is printed on standard output ("ad IronSource ...", "offerwall IronSource ...").
// Offerwall credits come from a balance kept here (StandInOfferwallCredits, set by a test or by the
// host's `offerwall IronSource N`, standing in for what the player earns on the wall), paid
// out through onOfferwallAdCreditedEvent when the game asks with getOfferwallCredits.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string OFFERWALL = "offerwall";
}

public class IronSourceConfig
{
    static IronSourceConfig s_instance = new IronSourceConfig();
    internal bool m_clientSideCallbacks;

    public static IronSourceConfig Instance { get { return s_instance; } }

    public void setClientSideCallbacks(bool status) { m_clientSideCallbacks = status; }
}

public class IronSourcePlacement
{
    readonly string m_rewardName;
    readonly int m_rewardAmount;

    public IronSourcePlacement(string rewardName, int rewardAmount)
    {
        m_rewardName = rewardName;
        m_rewardAmount = rewardAmount;
    }

    public string getRewardName() { return m_rewardName; }
    public int getRewardAmount() { return m_rewardAmount; }
}

public class IronSourceError
{
    readonly int m_code;
    readonly string m_description;

    public IronSourceError(int code, string description)
    {
        m_code = code;
        m_description = description;
    }

    public int getCode() { return m_code; }
    public string getDescription() { return m_description; }
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;

    // Interstitials are never loaded by the game, so these never fire.
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdRewardedEvent;

    public static event Action onOfferwallClosedEvent;
    public static event Action onOfferwallOpenedEvent;
    public static event Action<IronSourceError> onOfferwallShowFailedEvent;
    public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
    public static event Action<IronSourceError> onGetOfferwallCreditsFailedEvent;
    public static event Action<bool> onOfferwallAvailableEvent;

    internal static void RewardedVideoAvailabilityChanged(bool available) { if (onRewardedVideoAvailabilityChangedEvent != null) onRewardedVideoAvailabilityChangedEvent(available); }
    internal static void RewardedVideoOpened() { if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent(); }
    internal static void RewardedVideoStarted() { if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent(); }
    internal static void RewardedVideoEnded() { if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent(); }
    internal static void RewardedVideoRewarded(IronSourcePlacement placement) { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement); }
    internal static void RewardedVideoClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
    internal static void RewardedVideoShowFailed(IronSourceError error) { if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error); }
    internal static void OfferwallAvailable(bool available) { if (onOfferwallAvailableEvent != null) onOfferwallAvailableEvent(available); }
    internal static void OfferwallOpened() { if (onOfferwallOpenedEvent != null) onOfferwallOpenedEvent(); }
    internal static void OfferwallClosed() { if (onOfferwallClosedEvent != null) onOfferwallClosedEvent(); }
    internal static void OfferwallShowFailed(IronSourceError error) { if (onOfferwallShowFailedEvent != null) onOfferwallShowFailedEvent(error); }
    internal static void OfferwallCredited(Dictionary<string, object> credits) { if (onOfferwallAdCreditedEvent != null) onOfferwallAdCreditedEvent(credits); }
    internal static void GetOfferwallCreditsFailed(IronSourceError error) { if (onGetOfferwallCreditsFailedEvent != null) onGetOfferwallCreditsFailedEvent(error); }
}

public class IronSource
{
    static readonly IronSource s_agent = new IronSource();

    /// <summary>Set by a test or the host: offerwall credits earned and not yet reported to the game.</summary>
    public static int StandInOfferwallCredits;

    bool m_rewardedVideoInit;
    bool m_offerwallInit;
    bool m_paused;

    public static IronSource Agent { get { return s_agent; } }

    public void init(string appKey, string adUnit)
    {
        if (string.IsNullOrEmpty(appKey))
            return;
        if (adUnit == IronSourceAdUnits.REWARDED_VIDEO && !m_rewardedVideoInit)
        {
            m_rewardedVideoInit = true;
            ServicesLater.Post(() => IronSourceEvents.RewardedVideoAvailabilityChanged(true));
        }
        if (adUnit == IronSourceAdUnits.OFFERWALL && !m_offerwallInit)
        {
            m_offerwallInit = true;
            ServicesLater.Post(() => IronSourceEvents.OfferwallAvailable(true));
        }
    }

    public void validateIntegration()
    {
        Debug.Log("IronSource stand-in: rewarded video " + (m_rewardedVideoInit ? "ready" : "not initialised")
            + ", offerwall " + (m_offerwallInit ? "ready" : "not initialised"));
    }

    /// <summary>
    /// This stub answers with the device's unique identifier, whereas the SDK gives the platform's
    /// advertising id.
    /// </summary>
    public string getAdvertiserId() { return SystemInfo.deviceUniqueIdentifier; }

    public void onApplicationPause(bool isPaused) { m_paused = isPaused; }

    public bool isRewardedVideoAvailable() { return m_rewardedVideoInit && !m_paused; }

    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable())
        {
            ServicesLater.Post(() => IronSourceEvents.RewardedVideoShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        Console.WriteLine("ad IronSource rewarded video");
        IronSourcePlacement placement = new IronSourcePlacement("Virtual Item", 1);
        ServicesLater.Post(() =>
        {
            IronSourceEvents.RewardedVideoOpened();
            IronSourceEvents.RewardedVideoStarted();
            IronSourceEvents.RewardedVideoEnded();
            IronSourceEvents.RewardedVideoRewarded(placement);
            IronSourceEvents.RewardedVideoClosed();
        });
    }

    public bool isOfferwallAvailable() { return m_offerwallInit && !m_paused; }

    public void showOfferwall(string placementName)
    {
        if (!isOfferwallAvailable())
        {
            ServicesLater.Post(() => IronSourceEvents.OfferwallShowFailed(new IronSourceError(1007, "Offerwall is not available")));
            return;
        }
        Console.WriteLine("offerwall IronSource " + placementName);
        ServicesLater.Post(() =>
        {
            IronSourceEvents.OfferwallOpened();
            IronSourceEvents.OfferwallClosed();
            // With client-side callbacks the SDK reports what was earned when the wall closes.
            if (IronSourceConfig.Instance.m_clientSideCallbacks)
                getOfferwallCredits();
        });
    }

    /// <summary>Reports the credits earned since the last report (at once), then clears them.</summary>
    public void getOfferwallCredits()
    {
        if (!m_offerwallInit)
        {
            IronSourceEvents.GetOfferwallCreditsFailed(new IronSourceError(1010, "Offerwall is not initialised"));
            return;
        }
        if (StandInOfferwallCredits <= 0)
            return;
        int credits = StandInOfferwallCredits;
        StandInOfferwallCredits = 0;
        // Only the "credits" entry is filled in, as a string, whereas the SDK's credited
        // dictionary also carries totalCredits and totalCreditsFlag.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["credits"] = credits.ToString();
        IronSourceEvents.OfferwallCredited(dict);
    }
}
