// Stand-in for the Unity Ads service: a zone is ready once initialised while the network is
// reachable, and a shown video is watched to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public enum DebugLevel { NONE, ERROR, WARNING, INFO, DEBUG }

        public static bool allowPrecache;
        public static DebugLevel debugLevel;
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get { return false; } }
        public static bool isSupported { get { return true; } }
        /// <summary>The zones of the videos shown, for the host to show.</summary>
        public static readonly List<string> Shown = new List<string>();

        static Advertisement() { Engine.OnReset += () => { isInitialized = false; Shown.Clear(); }; }

        public static void Initialize(string appId, bool testMode = false) { isInitialized = true; }

        public static bool isReady(string zone)
        {
            return isInitialized && zone != null && Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static void Show(string zone, ShowOptions options)
        {
            if (!isReady(zone)) return;
            Shown.Add(zone);
            Debug.Log("Unity Ads video shown: " + zone);
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
