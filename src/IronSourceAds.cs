/*
 * Wraps the IronSource SDK for rewarded video and offerwall, and forwards SDK events to four
 * static callbacks that other code registers through the on* setters. Awake must run before Init,
 * because Init reaches the event subscription through the static instance. Init runs at most once
 * per process, guarded by isInit. Show calls first check availability and report whether they
 * started anything. Opened and closed events from rewarded video and offerwall share the same
 * callbacks, and every call is tagged with the IronSource provider. Offerwall credit events become
 * gold rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IronSourceAds : MonoBehaviour
{
	#region [call functions]
	
	/// <summary>
	/// Unity calls this when the app is paused or resumed, and the SDK is given the same state.
	/// </summary>
	private void OnApplicationPause(bool isPaused) {                 
		IronSource.Agent.onApplicationPause(isPaused);
	}

	#endregion
	
	#region [Setting]
    /// <summary>
    /// Static and set only at the end of Init, so the one-time setup is skipped on later calls for
    /// the rest of the process.
    /// </summary>
    public static bool isInit = false;
    int userTotalCredits;
    /// <summary>
    /// Set in Awake; Init dereferences it, so calling Init before any IronSourceAds has woken
    /// throws a NullReferenceException.
    /// </summary>
    public static IronSourceAds instance;

    /// <summary>
    /// Each callback holds one target, and a later call to its setter replaces the earlier one.
    /// Handlers check for null before invoking, so an unset callback just drops the event.
    /// </summary>
    static AdManager1.OnShowResult	   _onShowResult;
    static AdManager1.OnOpenContent    _onOpenContent;
    static AdManager1.OnOfferwallReward _onOfferwallReward;
    static AdManager1.OnCloseContent    _onCloseContent;
    
	void Awake () 
	{
        instance = this;
    }

	public static void Init()
	{
        if (IronSourceAds.isInit)
            return;
        // Both ad units below are initialised with this same key.
        string appKey = "YOUR_IRONSOURCE_APP_KEY";
		// Set ahead of the init calls so that offerwall credit events are raised inside the app,
		// where OfferwallAdCreditedEvent turns them into rewards.
		IronSourceConfig.Instance.setClientSideCallbacks(true);
        GPGSTest.ShowText("IronSource.Agent.getAdvertiserId : " + AdManager1.mAdvertiserId);
        IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO);
        IronSource.Agent.init(appKey, IronSourceAdUnits.OFFERWALL);
        IronSource.Agent.validateIntegration();
        // The handlers are instance methods, so they are bound to the object that Awake stored.
        // The isInit guard keeps them from being subscribed twice.
        instance.AddHandles();
        IronSourceAds.isInit = true;
	}

    void AddHandles()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;
        IronSourceEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
        IronSourceEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
        IronSourceEvents.onOfferwallShowFailedEvent += OfferwallShowFailedEvent;
        IronSourceEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
        IronSourceEvents.onGetOfferwallCreditsFailedEvent += GetOfferwallCreditsFailedEvent;
        IronSourceEvents.onOfferwallAvailableEvent += OfferwallAvailableEvent;
    }


    /// <summary>
    /// Replaces the single show-result listener. Rewarded video reports Finished or Failed through
    /// it, and the offerwall reports only Failed.
    /// </summary>
    public static void onShowResult(AdManager1.OnShowResult callback)
    {
        IronSourceAds._onShowResult = callback;
    }

    public static void onOpenContent(AdManager1.OnOpenContent callback)
    {
        IronSourceAds._onOpenContent = callback;
    }

    public static void onOfferwallReward(AdManager1.OnOfferwallReward callback)
    {
        IronSourceAds._onOfferwallReward = callback;
    }

    public static void onCloseContent(AdManager1.OnCloseContent callback)
    {
        IronSourceAds._onCloseContent = null;
        IronSourceAds._onCloseContent = callback;
    }

    #endregion

    #region [Rewarded Callback]

    /// <summary>
    /// Checks the same availability as ShowRewardedVideo, so callers can test readiness without
    /// trying to show anything.
    /// </summary>
    public static bool IsReady()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    /// <summary>
    /// Returns true only when the SDK reports a video available and the show request was issued.
    /// The actual outcome arrives later through the rewarded or show-failed event.
    /// </summary>
    public bool ShowRewardedVideo()
    {
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();            
            return true;            
        }else
        {
            GPGSTest.ShowText("IronSource.Agent.isRewardedVideoAvailable - False");
        }
        return false;
    }


    void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
    {
        GPGSTest.ShowText("got RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);
    }

    void RewardedVideoAdOpenedEvent()
    {
        GPGSTest.ShowText("got RewardedVideoAdOpenedEvent");
        if (IronSourceAds._onOpenContent != null)
            IronSourceAds._onOpenContent(AdManager1.AdProvider.IronSource);
    }

    /// <summary>
    /// The reward amount and name are only logged. The callback receives Finished with no amount,
    /// so the caller decides what to grant.
    /// </summary>
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement) 
    {
		GPGSTest.ShowText("got RewardedVideoAdRewardedEvent, amount = " + placement.getRewardAmount() + " name = " + placement.getRewardName());
        if (IronSourceAds._onShowResult!= null)
            IronSourceAds._onShowResult(AdManager1.AdProvider.IronSource, AdManager1.AdShowResult.Finished);
    }

    void RewardedVideoAdClosedEvent()
    {
        GPGSTest.ShowText("got RewardedVideoAdClosedEvent");
        if (IronSourceAds._onCloseContent != null)
            IronSourceAds._onCloseContent(AdManager1.AdProvider.IronSource);
    }

    void RewardedVideoAdStartedEvent()
    {
        GPGSTest.ShowText("got RewardedVideoAdStartedEvent");
    }

    void RewardedVideoAdEndedEvent()
    {
        GPGSTest.ShowText("got RewardedVideoAdEndedEvent");
    }

    /// <summary>
    /// The error code and description are logged but not passed on; the callback only learns
    /// Failed.
    /// </summary>
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        GPGSTest.ShowText("got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        if (IronSourceAds._onShowResult != null)
            IronSourceAds._onShowResult(AdManager1.AdProvider.IronSource, AdManager1.AdShowResult.Failed);
    }

    void RewardedVideoAdClickedEvent(IronSourcePlacement placement)
    {
		GPGSTest.ShowText("got RewardedVideoAdClickedEvent, name = " + placement.getRewardName());
    }


#endregion

#region [Interstitial Callback]

    void InterstitialAdReadyEvent()
    {
    }

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
    }

    void InterstitialAdShowSucceededEvent()
    {
    }

    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
    }

    void InterstitialAdClickedEvent()
    {
    }

    void InterstitialAdOpenedEvent()
    {
    }

    void InterstitialAdClosedEvent()
    {
    }

    void InterstitialAdRewardedEvent()
    {

    }

    #endregion


    #region [Offerwall Callback]

    /// <summary>
    /// Returns false without calling the SDK when no offerwall is available. The placement name is
    /// passed through unchanged.
    /// </summary>
    public bool ShowOfferwall(string placementName)
    {
        if (IronSource.Agent.isOfferwallAvailable())
        {
            IronSource.Agent.showOfferwall(placementName);
            return true;
        }
        return false;
    }

    void OfferwallOpenedEvent()
    {
        GPGSTest.ShowText("IronSource: OfferwallOpenedEvent");
        if (IronSourceAds._onOpenContent != null)
            IronSourceAds._onOpenContent(AdManager1.AdProvider.IronSource);
    }

    void OfferwallClosedEvent()
    {
        if (IronSourceAds._onCloseContent != null)
            IronSourceAds._onCloseContent(AdManager1.AdProvider.IronSource);
    }

    void OfferwallShowFailedEvent(IronSourceError error)
    {
        GPGSTest.ShowText("IronSource: OfferwallShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());

        if (IronSourceAds._onShowResult != null)
            IronSourceAds._onShowResult(AdManager1.AdProvider.IronSource, AdManager1.AdShowResult.Failed);
    }

    /// <summary>
    /// The "credits" entry may be a number or a string, since Convert.ToInt32 accepts both; for
    /// example, "25" grants 25 Gold. A missing key throws KeyNotFoundException, and zero or
    /// negative credits are ignored. The reward kind is always Gold.
    /// </summary>
    void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
        int diff = System.Convert.ToInt32(dict["credits"]);
        if (diff > 0)
        {
            AdManager1.AdCreditKind kind = AdManager1.AdCreditKind.Gold;
            if (IronSourceAds._onOfferwallReward != null)
                IronSourceAds._onOfferwallReward(AdManager1.AdProvider.IronSource, AdManager1.AdShowResult.Finished, kind, diff, string.Empty);            
        }
    }

    /// <summary>
    /// A failed credit query is reported through the reward callback as Failed with 0 credits, and
    /// the SDK's description is passed as the message.
    /// </summary>
    void GetOfferwallCreditsFailedEvent(IronSourceError error)
    {
        string errorMsg = error.getDescription();
        GPGSTest.ShowText("IronSource: GetOfferwallCreditsFailedEvent, code :  " + error.getCode() + ", description : " + errorMsg);
        AdManager1.AdCreditKind kind = AdManager1.AdCreditKind.Gold;
        if (IronSourceAds._onOfferwallReward != null)
            IronSourceAds._onOfferwallReward(AdManager1.AdProvider.IronSource, AdManager1.AdShowResult.Failed, kind, 0, errorMsg);            
    }

    void OfferwallAvailableEvent(bool canShowOfferwal)
    {
    }
    #endregion
}
