// Stand-in for the AdMob service: a load completes one frame later, loaded when the network is
// reachable and failed when not; a loaded banner refreshes every 60 s and an interstitial is
// closed by the user one frame after it shows.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public readonly int Width, Height;
        AdSize(int width, int height) { Width = width; Height = height; }
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public abstract class Ad
    {
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        protected bool loaded, destroyed;

        public void LoadAd(AdRequest request) { Engine.Schedule(0, Complete); }

        protected virtual void Complete()
        {
            if (destroyed) return;
            loaded = Application.internetReachability != NetworkReachability.NotReachable;
            if (loaded && AdLoaded != null) AdLoaded(this, EventArgs.Empty);
            if (!loaded && AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Network Error" });
        }

        public void Destroy() { destroyed = true; }
    }

    public class BannerView : Ad
    {
        public readonly AdSize Size;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { Size = size; }

        /// <summary>Whether the banner is on the screen, for the host to show.</summary>
        public bool Visible { get; private set; }
        public void Show() { Visible = true; }
        public void Hide() { Visible = false; }

        protected override void Complete()
        {
            base.Complete();
            if (loaded && !destroyed) Engine.Schedule(60, Complete);
        }
    }

    public class InterstitialAd : Ad
    {
        public event EventHandler<EventArgs> AdClosed;
        public InterstitialAd(string adUnitId) { }

        public bool IsLoaded() { return loaded && !destroyed; }

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Debug.Log("AdMob interstitial shown");
            Engine.Schedule(0, () => { if (AdClosed != null) AdClosed(this, EventArgs.Empty); });
        }
    }
}
