using UnityEngine;
using System;

/// <summary>
/// Owns one banner and one interstitial. It raises static events on load and on failure so other
/// scripts can react without holding a reference.
/// </summary>
public class MyAdMob : MonoBehaviour
{
    public delegate void MyAdMobInitialized();
    public static event MyAdMobInitialized OnMyAdMobInit;

    public delegate void BannerLoaded();
    public static event BannerLoaded OnBannerLoad;

    public delegate void BannerLoadFail();
    public static event BannerLoadFail OnBannerFail;

    public delegate void FullAdLoaded();
    public static event FullAdLoaded OnFullAdLoad;

    public delegate void FullAdLoadFail();
    public static event FullAdLoadFail OnFullAdFail;

    public static bool Initialized = false;
    public static bool AutoStart = false;
    public bool isInitialized = false;
    public GoogleMobileAds.Api.BannerView BannerAd;
    public GoogleMobileAds.Api.InterstitialAd FullAd;
    private GoogleMobileAds.Api.AdSize BannerSize;
    public Vector2 BannerDimension;  //Stores the Android Dimension of the Banner ad
    public bool CanShowBanner = false;
    private bool SmartBanner = false;
    private string BannerAdUnitID = "";
    private string FullAdUnitID = "";
    public int BannerAdHeight;

    void OnDestroy()
    {
        if (BannerAd != null)
        {
            BannerAd.AdLoaded -= HandleAdLoaded;
            BannerAd.AdFailedToLoad -= HandleAdFailedToLoad;
            BannerAd.Destroy();
            BannerAd = null;
        }

        if (FullAd != null)
        {
            FullAd.AdLoaded -= FHandleAdLoaded;
            FullAd.AdFailedToLoad -= FHandleAdFailedToLoad;
            FullAd.AdClosed -= FHandleAdClosed;
            FullAd.Destroy();
            FullAd = null;
        }
    }

    /// <summary>
    /// Runs before any Start, so Initialized is already true when other scripts check it in their
    /// Start. AutoStart is set only when DORVANEX has not woken yet; in that case this script calls Init
    /// itself at the end of Start.
    /// </summary>
    void Awake()
    {
        if (!DORVANEX.isAwake)//DORVANEX Will init it's components
        {
            AutoStart = true; //Auto init ourself
        }

        Initialized = true;
    }

    void Start()
    {
        #region Setup
        isInitialized = false;
        FullAdUnitID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX"; //Full Ad ID
        BannerAdUnitID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY"; //Banner Ad ID
        SmartBanner = true; //Using Smart Banner - Determines the right size of banner based on screen size. Used on release better
        #endregion

        #region Converting Unity Coordinates -> Android DP
        //Unity3d = Start at bottom left (0,0)
        //Convert Unity screen dimension to Android dimension
        float fScale = 160f / Screen.dpi;
        //Turn unity3d width to android dp
        BannerDimension = new Vector2((float)Mathf.RoundToInt(Screen.width * fScale), (float)Mathf.RoundToInt(Screen.height * fScale));
        #endregion

        #region In game Ad sizes
        if (SmartBanner)
        {
            // The smart banner picks its own size, so the branches below only estimate its height
            // from the dp screen height: under 400 gives 32, 400 to 720 gives 50, and above 720
            // gives 90.
            BannerSize = GoogleMobileAds.Api.AdSize.SmartBanner;

            if (BannerDimension.y < 400)
            {
                //small phone portrait scale (320 * 32)
                BannerAdHeight = 32;
            }
            else if (BannerDimension.y >= 400 && BannerDimension.y <= 720)
            {
                //mid size phone portrait scale (320 * 50)
                BannerAdHeight = 50;
            }
            else if (BannerDimension.y > 720)
            {
                //large phone portrait scale (90 dp)
                BannerAdHeight = 90;
            }

            MyTools.Log("Smart Banner enabled : " + BannerAdHeight);
        }
        else
        {
            // The fixed sizes are picked from the dp width: under 468 gives Banner, 468 to 727
            // gives IABBanner, and 728 or more gives Leaderboard.
            if (BannerDimension.x < 468)
            {
                //small phone portrait scale 50 dp
                BannerSize = GoogleMobileAds.Api.AdSize.Banner;
                BannerAdHeight = 50;
            }
            else if (BannerDimension.x >= 468 && BannerDimension.x < 728)
            {
                //mid size phone portrait scale 60 dp
                BannerSize = GoogleMobileAds.Api.AdSize.IABBanner;
                BannerAdHeight = 60;
            }
            else if (BannerDimension.x >= 728)
            {
                //large phone portrait scale 90 dp
                BannerSize = GoogleMobileAds.Api.AdSize.Leaderboard;
                BannerAdHeight = 90;
            }
            MyTools.Log("Regular Banner enabled : " + BannerAdHeight);
        }
        #endregion

        #region AutoInit
        // AutoStart is static and is set in Awake, so every Awake has already run when this check
        // is made in Start.
        if (AutoStart)
        {
            Init();
        }
        #endregion

        MyTools.Log("MyAdMob Class Initialized! Width : \n Screen Size Pixels : " + Screen.currentResolution + "\n DPI : " + Screen.dpi + "\n Android DP Size : " + BannerDimension + "\n Banner Height : " + BannerAdHeight);
    }

    #region Set up Banner Ad & Full Size Ad
    public void Init()
    {
        // This stops a second call from creating a second banner or interstitial and attaching the
        // handlers twice.
        if (isInitialized)
        {
            MyTools.Log("MyAdMob Initialized already!");
            return;
        }

        // With ads turned off, isInitialized stays false, so a later call after ads are turned
        // back on will still run.
        if (MyGameData.GameHaveAds)
        {
                #region Setup Banner Ad (Not Shown)
            if (BannerAd == null)
            {
                //Initializing Admob Banner
                MyTools.Log("Initializing Admob Banner Ad!");

                // Create a banner at the bottom of the screen.
                BannerAd = new GoogleMobileAds.Api.BannerView(BannerAdUnitID, BannerSize, GoogleMobileAds.Api.AdPosition.Bottom);

                // Create an empty ad request.
                GoogleMobileAds.Api.AdRequest request;
                request = new GoogleMobileAds.Api.AdRequest.Builder().Build();

                // Load the banner with the request.
                BannerAd.LoadAd(request);

                // OnLoad & Close Events
                BannerAd.AdLoaded += HandleAdLoaded; //Fires after Ad is Loaded
                // The handlers are attached after LoadAd. A load that completes at once inside
                // that call would not raise these events.
                BannerAd.AdFailedToLoad += HandleAdFailedToLoad; //Fires when the ad load fails.
            }
                #endregion

                #region Setup Full Ad (Not Shown)
            if (FullAd == null)
            {
                //Initializing Admob Full Screen Ad
                MyTools.Log("Initializing Admob Full Screen Ad");
                // Create an interstitial.
                FullAd = new GoogleMobileAds.Api.InterstitialAd(FullAdUnitID);
                // Create an empty ad request.
                FullAdRequest();
                // OnResults Events
                FullAd.AdLoaded += FHandleAdLoaded;
                FullAd.AdFailedToLoad += FHandleAdFailedToLoad;
                FullAd.AdClosed += FHandleAdClosed;
            }
                #endregion

            // Init is counted as done even though both loads may still be pending or may fail.
            // Listeners must wait for the load events before showing anything.
            isInitialized = true;
            if (OnMyAdMobInit != null)
            {
                OnMyAdMobInit(); //fires event
            }
        }
        else
        {
            MyTools.Log("Cannot Initialize Ads because Advertisements are disabled!");
        }
    }
    #endregion

    #region Utility Methods
    private void FullAdRequest()
    {
        GoogleMobileAds.Api.AdRequest request;
        request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        // Each request is made for the FullAd that is current at the time of the call.
        FullAd.LoadAd(request);

        MyTools.Log("Requesting Full Screen Ad!");
    }

    // Full Ad
    void FHandleAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e)
    {
        MyTools.Log("Admob Full Ad failed to load! : " + e.Message);
        if(OnFullAdFail != null)
        {
            OnFullAdFail();
        }
    }

    /// <summary>
    /// An interstitial is shown only once. When it closes, it is destroyed and a new one is made
    /// and requested. The old handlers are removed first so the destroyed object holds no callbacks
    /// into this script.
    /// </summary>
    void FHandleAdClosed(object sender, System.EventArgs e)
    {
        MyTools.Log("Admob Full Screen Ad Closed! Reset me!");
        FullAd.AdLoaded -= FHandleAdLoaded;
        FullAd.AdFailedToLoad -= FHandleAdFailedToLoad;
        FullAd.AdClosed -= FHandleAdClosed;
        FullAd.Destroy();
        FullAd = new GoogleMobileAds.Api.InterstitialAd(FullAdUnitID);
        FullAdRequest();
        FullAd.AdLoaded += FHandleAdLoaded;
        FullAd.AdFailedToLoad += FHandleAdFailedToLoad;
        FullAd.AdClosed += FHandleAdClosed;
    }

    private void FHandleAdLoaded(object sender, System.EventArgs e)
    {
        MyTools.Log("Admob Full Screen Ad Loaded!");
        if (OnFullAdLoad != null)
        {
            OnFullAdLoad();
        }
    }

    //Banner Ad
    void HandleAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs e)
    {
        MyTools.Log("Problem loading Admob Banner! " + e.Message);
        if(OnBannerFail != null)
        {
            OnBannerFail();
        }
        // The banner is hidden after a failed load so no empty slot stays on screen.
        BannerAd.Hide();
    }

    void HandleAdLoaded(object sender, System.EventArgs e)
    {  
        //ad loaded event
        MyTools.Log("Admob Banner Ad Loaded!");
        if (OnBannerLoad != null)
        {
            OnBannerLoad();
        }

        // CanShowBanner is read only when a load finishes. Changing it later has no effect until
        // the next load.
        if (CanShowBanner)
        {
            BannerAd.Show();
        }
        else
        {
            BannerAd.Hide();
        }
    }

    /// <summary>
    /// Unity calls this after every scene load. The banner is allowed on every scene except
    /// SplashScreen, and only while ads are on.
    /// </summary>
    void OnLevelWasLoaded(int num)
    {
        if (MyGameData.GameHaveAds)
        {
            if (Application.loadedLevelName != "SplashScreen")
            {
                CanShowBanner = true;
            }
            else
            {
                CanShowBanner = false;
            }
        }
        else
        {
            CanShowBanner = false;
        }
    }
    #endregion

    #region Show/Hide Ads
    /// <summary>
    /// Returns false when no interstitial is loaded yet. Callers can use this to skip the ad and
    /// carry on.
    /// </summary>
    public bool ShowFullAd()
    {
        if (FullAd != null && FullAd.IsLoaded())
        {
            FullAd.Show();
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

}
