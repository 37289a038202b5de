using System;
using UnityEngine;

/// <summary>
/// Ad hub over IronSourceAds and TapjoyAds: shows rewarded videos and offerwalls and hands their
/// results to the listeners the screens register (one of each kind; a new one replaces the old).
/// On first use it makes its own object, kept across scene loads, holding IronSourceAds,
/// TapjoyPlacement, TapjoyAds and itself, and starts both networks.
/// </summary>
public class AdManager1 : MonoBehaviour
{
    public enum AdProvider
    {
        IronSource,
        Tapjoy,
    }

    public enum AdShowResult
    {
        Finished,
        Skipped,
        Failed,
    }

    /// <summary>
    /// What offerwall credits are paid in; anything but Gold goes to money.
    /// </summary>
    public enum AdCreditKind
    {
        Gold,
        Cash,
    }

    public delegate void OnShowResult(AdProvider provider, AdShowResult result);
    public delegate void OnOpenContent(AdProvider provider);
    public delegate void OnCloseContent(AdProvider provider);
    public delegate void OnOfferwallReward(AdProvider provider, AdShowResult result, AdCreditKind creditKind, int credits, string description);

    public static string mAdvertiserId = string.Empty;

    static AdManager1 instance;

    static OnShowResult _onShowResult;
    static OnOpenContent _onOpenContent;
    static OnOfferwallReward _onOfferwallReward;
    static Action<string> _onMessage;

    /// <summary>
    /// Makes the ad object when none is alive (first use, or after it was destroyed) and starts
    /// both networks on it. IronSourceAds and TapjoyAds keep their own flags, so each network's
    /// handlers are added once.
    /// </summary>
    static void Init()
    {
        if (instance != null)
            return;

        GameObject obj = new GameObject("AdManager1");
        DontDestroyOnLoad(obj);
        obj.AddComponent<IronSourceAds>();
        // TapjoyAds looks up TapjoyPlacement in its Awake, so the placement goes on first.
        obj.AddComponent<TapjoyPlacement>();
        obj.AddComponent<TapjoyAds>();
        instance = obj.AddComponent<AdManager1>();

        mAdvertiserId = IronSource.Agent.getAdvertiserId();

        IronSourceAds.onShowResult(HandleShowResult);
        IronSourceAds.onOpenContent(HandleOpenContent);
        IronSourceAds.onOfferwallReward(HandleOfferwallReward);
        IronSourceAds.Init();

        TapjoyAds.onShowResult(HandleShowResult);
        TapjoyAds.onOpenContent(HandleOpenContent);
        TapjoyAds.onOfferwallReward(HandleOfferwallReward);
        TapjoyAds.Init();
    }

    #region [Show]

    /// <summary>
    /// Shows a rewarded video, from IronSource or else Tapjoy. False when neither has one ready;
    /// otherwise the result comes later through onShowResult.
    /// </summary>
    public static bool ShowRewardAD()
    {
        Init();
        if (IronSourceAds.instance.ShowRewardedVideo())
            return true;
        if (TapjoyAds.instance.ShowRewardedVideo())
            return true;
        RaiseMessage("AdManager1: no rewarded video ready");
        return false;
    }

    /// <summary>
    /// The game loads no interstitials, so a video is a rewarded one, its result reported the
    /// same way.
    /// </summary>
    public static bool ShowVideo()
    {
        return ShowRewardAD();
    }

    /// <summary>
    /// Opens the provider's offerwall at the placement ("Gold", "Cash"). Credits earned there come
    /// later through onOfferwallReward.
    /// </summary>
    public static bool ShowOfferwall(AdProvider provider, string placementName)
    {
        Init();
        bool shown;
        if (provider == AdProvider.Tapjoy)
            shown = TapjoyAds.ShowOfferwall(placementName);
        else
            shown = IronSourceAds.instance.ShowOfferwall(placementName);

        if (!shown)
            RaiseMessage("AdManager1: " + provider + " offerwall not available");
        return shown;
    }

    public static bool IsReady()
    {
        Init();
        return IronSourceAds.IsReady();
    }

    #endregion

    #region [Listeners]

    public static void onShowResult(OnShowResult callback)
    {
        Init();
        _onShowResult = callback;
    }

    public static void onOpenContent(OnOpenContent callback)
    {
        Init();
        _onOpenContent = callback;
    }

    public static void onOfferwallReward(OnOfferwallReward callback)
    {
        Init();
        _onOfferwallReward = callback;
    }

    public static void onMessage(Action<string> callback)
    {
        _onMessage = callback;
    }

    static void RaiseMessage(string text)
    {
        if (_onMessage != null)
            _onMessage(text);
    }

    #endregion

    #region [Network callbacks]

    static void HandleShowResult(AdProvider provider, AdShowResult result)
    {
        RaiseMessage("AdManager1: " + provider + " ad " + result);
        if (_onShowResult != null)
            _onShowResult(provider, result);
    }

    static void HandleOpenContent(AdProvider provider)
    {
        if (_onOpenContent != null)
            _onOpenContent(provider);
    }

    static void HandleOfferwallReward(AdProvider provider, AdShowResult result, AdCreditKind creditKind, int credits, string description)
    {
        RaiseMessage("AdManager1: " + provider + " offerwall " + result + ", " + creditKind + " " + credits);
        if (_onOfferwallReward != null)
            _onOfferwallReward(provider, result, creditKind, credits, description);
    }

    #endregion
}
