/*
 * Connects to Tapjoy and exposes its offerwalls through the same static callback setters as the
 * other ad providers, passing them on to TapjoyPlacement. Awake stores the instance and finds the
 * TapjoyPlacement on the same GameObject. Init then subscribes the connect handlers once, connects
 * if needed and initialises the placement. The placement is also initialised on connect success if
 * it was not ready yet. ShowOfferwall requests gold or cash offerwall content by name only while
 * connected. Rewarded video is not offered here.
 */
using UnityEngine;

using TapjoyUnity;

public class TapjoyAds : MonoBehaviour
{
    static TapjoyPlacement mTapjoyPlacement = null;
    private static string mSDKKeyAndroid = "YOUR_TAPJOY_SDK_KEY";
    public static bool viewIsShowing = false;
    public static bool isConnected = false;
    public static bool isInit = false;


    public static TapjoyAds instance;
    void Awake()
    {
        instance = this;        
        if (mTapjoyPlacement == null)
        {
            mTapjoyPlacement = GetComponent<TapjoyPlacement>();
        }
    }

    /// <summary>
    /// Needs Awake to have run, since it uses instance and mTapjoyPlacement. Unlike the handler
    /// subscription, Connect and placement Init are guarded by their own checks and may run again
    /// on later calls.
    /// </summary>
    public static void Init()
    {
        if (!TapjoyAds.isInit)
            instance.AddHandles();        

        if (!Tapjoy.IsConnected)
        {
            Tapjoy.Connect();
        }

        if (!mTapjoyPlacement.isInit)
            mTapjoyPlacement.Init();

        TapjoyAds.isInit = true;        
    }


    void AddHandles()
    {
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleConnectFailure;
    }

    /// <summary>
    /// Returns true whenever Tapjoy is connected, even when the name matches neither placement and
    /// nothing is requested.
    /// </summary>
    public static bool ShowOfferwall(string placementName)
    {
        GPGSTest.ShowText("TapjoyAds: ShowOfferwall,  IsConnected: " + Tapjoy.IsConnected);
        if (Tapjoy.IsConnected)
        {
            if (placementName == TapjoyPlacement.offerwallGoldName)
                mTapjoyPlacement.offerwallPlacementGold.RequestContent();

            if (placementName == TapjoyPlacement.offerwallCashName)
                mTapjoyPlacement.offerwallPlacementCash.RequestContent();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Always false, so callers relying on this provider get no video.
    /// </summary>
    public bool ShowRewardedVideo()
    {        
        return false;
    }

    public static void onShowResult(AdManager1.OnShowResult callback)
    {        
        TapjoyPlacement.onShowResult(callback);
    }

    public static void onOpenContent(AdManager1.OnOpenContent callback)
    {
        TapjoyPlacement.onOpenContent(callback);
    }

    public static void onOfferwallReward(AdManager1.OnOfferwallReward callback)
    {
        TapjoyPlacement.onOfferwallReward(callback);
    }

    public static void onCloseContent(AdManager1.OnCloseContent callback)
    {
        TapjoyPlacement.onCloseContent(callback);
    }

    #region [Callback Handle]

    static void Log(string text)
    {
        Debug.Log(text);
        GPGSTest.ShowText(text);
    }

    /// <summary>
    /// Initialises the placement here too, for the case where Init ran before it was ready; its
    /// isInit check keeps it from being set up twice.
    /// </summary>
    public void HandleConnectSuccess()
    {
        Log("Tapjoy: Handle Connect Success");
        if (!mTapjoyPlacement.isInit)
            mTapjoyPlacement.Init();
        TapjoyAds.isConnected = true;
    }

    public void HandleConnectFailure()
    {
        Log("Tapjoy: Handle Connect Failure");
    }

    public void HandleViewWillOpen(int viewType)
    {
        Log("Tapjoy: HandleViewWillOpen, viewType: " + viewType);
    }

    /// <summary>
    /// viewIsShowing becomes true on did-open and false on did-close; the will-open and will-close
    /// handlers only log.
    /// </summary>
    public void HandleViewDidOpen(int viewType)
    {
        Log("Tapjoy: HandleViewDidOpen, viewType: " + viewType);
        viewIsShowing = true;
    }

    public void HandleViewWillClose(int viewType)
    {
        Log("Tapjoy: HandleViewWillClose, viewType: " + viewType);
    }

    public void HandleViewDidClose(int viewType)
    {
        Log("Tapjoy: HandleViewDidClose, viewType: " + viewType);
        viewIsShowing = false;
    }
    #endregion
}
