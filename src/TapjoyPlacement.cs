/*
 * Wires Tapjoy's offerwall into the game's ad callbacks. Init creates both placements and hooks
 * their events, so it must run before a placement is requested; the callbacks should be registered
 * through the static setters beforehand, or events pass unreported. A dismissal starts a chain of
 * answers: balance, then spend, then reward. The registered callbacks and the credits being spent
 * are static, so every instance shares them.
 */
using UnityEngine;

using TapjoyUnity;

/// <summary>
/// Tapjoy's offerwall placements for gold and cash, beside TapjoyAds. Requested content is shown
/// as soon as it is ready. When it closes the currency balance is asked for; a balance above zero
/// is spent and handed on as an offerwall reward, in gold unless the currency is the cash one.
/// </summary>
public class TapjoyPlacement : MonoBehaviour
{
    public static string offerwallGoldName = "Gold";
    public static string offerwallCashName = "Cash";

    /// <summary>
    /// Set only at the end of Init, once both placements exist and the currency handlers are
    /// hooked.
    /// </summary>
    public bool isInit = false;
    public TJPlacement offerwallPlacementGold;
    public TJPlacement offerwallPlacementCash;

    /// <summary>
    /// Each setter replaces the previous callback for all instances; a null callback makes the
    /// matching event go unreported.
    /// </summary>
    static AdManager1.OnShowResult _onShowResult;
    static AdManager1.OnOpenContent _onOpenContent;
    static AdManager1.OnOfferwallReward _onOfferwallReward;
    static AdManager1.OnCloseContent _onCloseContent;

    // The currency answers are static events, so they are handled once, whichever object holds
    // the placements.
    static bool isCurrencyHandled = false;
    /// <summary>
    /// Holds the balance between the spend request and its answer, because the spend answer gives
    /// the balance left, not the amount spent.
    /// </summary>
    static int spendingCredits;

    public void Init()
    {
        offerwallPlacementGold = CreatePlacement(offerwallGoldName);
        offerwallPlacementCash = CreatePlacement(offerwallCashName);

        if (!isCurrencyHandled)
        {
            Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
            Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleCurrencyFailure;
            Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
            Tapjoy.OnSpendCurrencyResponseFailure += HandleCurrencyFailure;
            isCurrencyHandled = true;
        }
        isInit = true;
    }

    TJPlacement CreatePlacement(string placementName)
    {
        TJPlacement placement = TJPlacement.CreatePlacement(placementName);
        placement.OnRequestFailure += HandleRequestFailure;
        placement.OnContentReady += HandleContentReady;
        placement.OnContentShow += HandleContentShow;
        placement.OnContentDismiss += HandleContentDismiss;
        return placement;
    }

    public static void onShowResult(AdManager1.OnShowResult callback)
    {
        _onShowResult = callback;
    }

    public static void onOpenContent(AdManager1.OnOpenContent callback)
    {
        _onOpenContent = callback;
    }

    public static void onOfferwallReward(AdManager1.OnOfferwallReward callback)
    {
        _onOfferwallReward = callback;
    }

    public static void onCloseContent(AdManager1.OnCloseContent callback)
    {
        _onCloseContent = callback;
    }

    #region [Placement Callback]

    void HandleRequestFailure(TJPlacement placement, string error)
    {
        GPGSTest.ShowText("Tapjoy: RequestFailure, " + placement.GetName() + ": " + error);
        if (_onShowResult != null)
            _onShowResult(AdManager1.AdProvider.Tapjoy, AdManager1.AdShowResult.Failed);
    }

    void HandleContentReady(TJPlacement placement)
    {
        // Content shows as soon as it is ready, so nothing else has to call ShowContent after a
        // request.
        placement.ShowContent();
    }

    void HandleContentShow(TJPlacement placement)
    {
        GPGSTest.ShowText("Tapjoy: ContentShow, " + placement.GetName());
        if (_onOpenContent != null)
            _onOpenContent(AdManager1.AdProvider.Tapjoy);
    }

    void HandleContentDismiss(TJPlacement placement)
    {
        GPGSTest.ShowText("Tapjoy: ContentDismiss, " + placement.GetName());
        if (_onCloseContent != null)
            _onCloseContent(AdManager1.AdProvider.Tapjoy);

        // What was earned on the wall shows in the balance.
        Tapjoy.GetCurrencyBalance();
    }

    #endregion

    #region [Currency Callback]

    static void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
    {
        // A balance of zero or less ends the chain here: nothing is spent and no reward callback
        // runs.
        if (balance <= 0)
            return;
        spendingCredits = balance;
        Tapjoy.SpendCurrency(balance);
    }

    static void HandleSpendCurrencyResponse(string currencyName, int balance)
    {
        // E.g. a balance of 50 is stored as 50 and spent; the answer reports 0 left, and the
        // reward still hands on 50. The reset means a second spend answer with no new balance
        // reports 0 credits.
        int credits = spendingCredits;
        spendingCredits = 0;
        AdManager1.AdCreditKind kind = AdManager1.AdCreditKind.Gold;
        // Any currency name other than the cash one, "Gold" included, is rewarded as gold.
        if (currencyName == offerwallCashName)
            kind = AdManager1.AdCreditKind.Cash;
        if (_onOfferwallReward != null)
            _onOfferwallReward(AdManager1.AdProvider.Tapjoy, AdManager1.AdShowResult.Finished, kind, credits, string.Empty);
    }

    static void HandleCurrencyFailure(string error)
    {
        // Both the balance and the spend failures end here, reported as a failed gold reward of 0.
        spendingCredits = 0;
        GPGSTest.ShowText("Tapjoy: currency failure, " + error);
        if (_onOfferwallReward != null)
            _onOfferwallReward(AdManager1.AdProvider.Tapjoy, AdManager1.AdShowResult.Failed, AdManager1.AdCreditKind.Gold, 0, error);
    }

    #endregion
}
