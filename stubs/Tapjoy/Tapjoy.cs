// Stand-in for the Tapjoy SDK (namespace TapjoyUnity: the Tapjoy class and TJPlacement).
// Connecting succeeds at once. A placement's content is requested and shown on following frames
// (content ready, then content shown, printed as "offerwall Tapjoy NAME", and dismissed). The
// virtual currency balance is kept here (StandInCurrencyBalance, set by a test or by the host's
// `offerwall Tapjoy N`, standing in for what the player earns on the wall) and answered at once.
using System;
using UnityEngine;

namespace TapjoyUnity
{
    public delegate void TapjoyAction();
    public delegate void TapjoyCurrencyAction(string currencyName, int balance);
    public delegate void TapjoyErrorAction(string error);

    public static class Tapjoy
    {
        /// <summary>Set by a test or the host: the virtual currency earned on the offerwalls and not yet spent.</summary>
        public static int StandInCurrencyBalance;
        /// <summary>The name of the app's virtual currency.</summary>
        public static string StandInCurrencyName = "Gold";

        public static event TapjoyAction OnConnectSuccess;
        public static event TapjoyAction OnConnectFailure;
        public static event TapjoyCurrencyAction OnGetCurrencyBalanceResponse;
        public static event TapjoyErrorAction OnGetCurrencyBalanceResponseFailure;
        public static event TapjoyCurrencyAction OnSpendCurrencyResponse;
        public static event TapjoyErrorAction OnSpendCurrencyResponseFailure;

        public static bool IsConnected { get; private set; }

        public static void Connect()
        {
            IsConnected = true;
            if (OnConnectSuccess != null)
                OnConnectSuccess();
        }

        public static void GetCurrencyBalance()
        {
            if (!IsConnected)
            {
                if (OnGetCurrencyBalanceResponseFailure != null)
                    OnGetCurrencyBalanceResponseFailure("Tapjoy is not connected");
                return;
            }
            if (OnGetCurrencyBalanceResponse != null)
                OnGetCurrencyBalanceResponse(StandInCurrencyName, StandInCurrencyBalance);
        }

        public static void SpendCurrency(int amount)
        {
            if (!IsConnected || amount <= 0 || amount > StandInCurrencyBalance)
            {
                if (OnSpendCurrencyResponseFailure != null)
                    OnSpendCurrencyResponseFailure(IsConnected ? "Balance too low" : "Tapjoy is not connected");
                return;
            }
            StandInCurrencyBalance -= amount;
            if (OnSpendCurrencyResponse != null)
                OnSpendCurrencyResponse(StandInCurrencyName, StandInCurrencyBalance);
        }
    }

    public class TJPlacement
    {
        public delegate void PlacementAction(TJPlacement placement);
        public delegate void PlacementErrorAction(TJPlacement placement, string error);

        readonly string m_name;
        bool m_contentReady;

        public event PlacementErrorAction OnRequestFailure;
        public event PlacementAction OnContentReady;
        public event PlacementAction OnContentShow;
        public event PlacementAction OnContentDismiss;

        TJPlacement(string name) { m_name = name; }

        public static TJPlacement CreatePlacement(string name) { return new TJPlacement(name); }

        public string GetName() { return m_name; }

        public void RequestContent()
        {
            ServicesLater.Post(() =>
            {
                if (!Tapjoy.IsConnected)
                {
                    if (OnRequestFailure != null)
                        OnRequestFailure(this, "Tapjoy is not connected");
                    return;
                }
                m_contentReady = true;
                if (OnContentReady != null)
                    OnContentReady(this);
            });
        }

        public void ShowContent()
        {
            if (!m_contentReady)
                return;
            m_contentReady = false;
            Console.WriteLine("offerwall Tapjoy " + m_name);
            ServicesLater.Post(() =>
            {
                if (OnContentShow != null)
                    OnContentShow(this);
                if (OnContentDismiss != null)
                    OnContentDismiss(this);
            });
        }
    }
}
