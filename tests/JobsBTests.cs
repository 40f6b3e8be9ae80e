using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.Native;
using UnityEngine;
using Xunit;

public class JobsBTests
{
    /// <summary>
    /// The key under which the best score lands in Social.Scores.
    /// </summary>
    const string Board = "LEADERBOARD_ID_BEST_SCORE";

    static UniversalMsgScript Msg { get { return Play.Game.MsgPanel.GetComponent<UniversalMsgScript>(); } }

    /// <summary>
    /// True only while the panel is active and its title matches exactly.
    /// </summary>
    static bool Showing(string title) { return Play.Game.MsgPanel.activeSelf && Msg.TitleText.text == title; }

    static void Click(string method, string arg = null) { Program.Click("GameCode", method, arg); }

    static bool BannerShown { get { return DORVANEX.iMyAdMob.BannerAd.Visible; } }

    [Fact]
    public void RescueSavesTheNewBestInPrefsAndOnTheLeaderboard()
    {
        Play.Boot();
        Play.ToGame();
        Play.Rescue();
        Assert.Equal(1, PlayerPrefs.GetInt("Best Score"));
        Assert.Equal(1L, Social.Scores[Board]);
    }

    [Fact]
    public void BestScoreWithoutSignInIsReportedAtTheNextSignIn()
    {
        Play.Boot();
        Play.ToGame();
        // After sign-out, a rescue signs in again and reports 1, leaving nothing pending.
        DORVANEX.iMyGooglePlay.SignOut();
        Play.Rescue();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(1L, Social.Scores[Board]);
        Assert.False(MyPlayerData.GPNeedToSave);

        // Offline, Social.ReportScore records nothing because the stub needs Online and
        // authenticated. The new best of 2 is held in GPScore with GPNeedToSave set, and the
        // connection error is shown.
        Play.Network(false);
        Play.Rescue();
        Assert.Equal(2, MyPlayerData.GPScore);
        Assert.True(MyPlayerData.GPNeedToSave);
        Assert.Equal(1L, Social.Scores[Board]);
        Assert.True(Showing("CONNECTION ERROR!"));

        // The restart and scene load report the pending 2 and clear the flag.
        Play.Restart();
        Play.ToGame();
        Assert.Equal(2L, Social.Scores[Board]);
        Assert.False(MyPlayerData.GPNeedToSave);
    }

    [Fact]
    public void ScoreAchievementsUnlockAndAchievementCallsLandInProgress()
    {
        Play.Boot();
        Play.ToGame();
        // Starting at 49, a rescue makes 50, which unlocks the 25 and 50 achievements (progress
        // 100) but not 75.
        MyPlayerData.Score = 49;
        Play.Rescue();
        Assert.Equal(100, Social.Progress["ACHIEVEMENT_ID_SCORE_25"]);
        Assert.Equal(100, Social.Progress["ACHIEVEMENT_ID_SCORE_50"]);
        Assert.False(Social.Progress.ContainsKey("ACHIEVEMENT_ID_SCORE_75"));

        // Reveal records 0 and unlock records 100. Two incremental reports of 2 and 3 land as 5:
        // the game passes a running total, and the stub keeps the larger value.
        DORVANEX.iMyGooglePlay.RevealAchievement("hidden");
        DORVANEX.iMyGooglePlay.UnlockAchievement("done");
        DORVANEX.iMyGooglePlay.ReportAchievementProgress("steps", 2);
        DORVANEX.iMyGooglePlay.ReportAchievementProgress("steps", 3);
        Assert.Equal(0, Social.Progress["hidden"]);
        Assert.Equal(100, Social.Progress["done"]);
        Assert.Equal(5, Social.Progress["steps"]);
    }

    [Fact]
    public void ShowLBOpensTheLeaderboardAndTheAchievements()
    {
        Play.Boot();
        Play.ToGame();
        // Argument "1" opens the leaderboard and "2" the achievements, seen through Social.Opened.
        Click("ShowLB", "1");
        Assert.Equal("Leaderboard", Social.Opened);
        Click("ShowLB", "2");
        Assert.Equal("Achievements", Social.Opened);
    }

    [Fact]
    public void ShowLBSignsInFirstAndOfflineShowsTheConnectionError()
    {
        Play.Boot();
        Play.ToGame();
        // When signed out, the click only signs in and nothing opens. Offline, the click opens
        // nothing and shows the connection error.
        DORVANEX.iMyGooglePlay.SignOut();
        Click("ShowLB", "1");
        Assert.True(Social.localUser.authenticated);
        Assert.Null(Social.Opened);

        Play.Network(false);
        Click("ShowLB", "2");
        Assert.Null(Social.Opened);
        Assert.True(Showing("CONNECTION ERROR!"));
    }

    [Fact]
    public void FacebookShareLogsInPostsTheScoreAndInviteGetsARequestBack()
    {
        Play.Boot();
        Play.ToGame();
        Play.Rescue();
        // The share logs in, takes the name "Player" and posts one story with the saved count.
        // Init while offline logs two API callback lines.
        Click("ShareClick");
        Assert.True(FB.IsLoggedIn);
        Assert.Equal("Player", DORVANEX.iMyFB.UserName);
        Assert.Contains("I just saved 1 lives!", Assert.Single(FB.Stories));
        Play.Network(false);
        string offline = Play.Logged(() => DORVANEX.iMyFB.Init());
        Assert.Equal(2, offline.Split('\n').Count(l => l.Contains("APICallback triggerd!")));
        Play.Network(true);

        // A second rescue updates the posted score to 2, and an invite reports success.
        Play.Rescue();
        Assert.Equal(2, FB.Score);
        Assert.Contains("Successfully send request!", Play.Logged(() => Click("InviteClick")));
    }

    [Fact]
    public void OnlyOnePendingFacebookClickIsReplayedPerLogin()
    {
        Play.Boot();
        Play.ToGame();
        // Offline, neither the invite nor the share logs in. Back online, one share click logs in
        // and posts a single story, and the earlier invite is not replayed.
        Play.Network(false);
        Click("InviteClick");
        Click("ShareClick");
        Assert.False(FB.IsLoggedIn);

        Play.Network(true);
        string log = Play.Logged(() => Click("ShareClick"));
        Assert.True(FB.IsLoggedIn);
        Assert.Single(FB.Stories);
        Assert.DoesNotContain("Invite Callback", log);
    }

    [Fact]
    public void NoAdsIsRefusedUnpaidAndAPaidPurchaseTurnsAdsOff()
    {
        Play.Boot();
        Play.ToGame();
        // Waits up to 3100 for the banner. Yes before any payment is refused: ads stay on and the
        // banner stays visible.
        Play.Until(() => BannerShown, 3100);
        Click("NoAdsClick");
        Assert.True(Showing("PURCHASE NO-ADS!"));
        Assert.True(Msg.YesButton.gameObject.activeSelf);
        Program.Click("MsgPanel", "YesButtonPressed", null);
        Assert.True(MyGameData.GameHaveAds);
        Assert.True(BannerShown);

        // Once payment succeeds, the purchase turns ads off, hides the banner and shows the
        // thank-you text.
        OnePF.OpenIAB.Pay();
        Click("NoAdsClick");
        Program.Click("MsgPanel", "YesButtonPressed", null);
        Assert.False(MyGameData.GameHaveAds);
        Assert.False(BannerShown);
        Assert.Equal("Thank you for\nyour purchase!", Play.Game.NoAdsTxt.text);
    }

    [Fact]
    public void OwnedNoAdsIsRestoredWhenBillingStartsOnReconnect()
    {
        // Boots offline and grants the item while billing is not running. Reconnecting starts
        // billing, which finds the owned item and shows the restore message within 1600.
        Play.Boot(false);
        Play.ToGame();
        OnePF.OpenIAB.Grant("No Ads");
        Play.Network(true);
        Play.Until(() => Showing("PURCHASE RESTORED!"), 1600);
        Assert.False(MyGameData.GameHaveAds);
        Assert.Equal("Thank you for\nyour purchase!", Play.Game.NoAdsTxt.text);
    }

    [Fact]
    public void BillingUnsupportedShowsStoreErrorAndYesOfflineTheConnectionError()
    {
        Play.Boot(false);
        Play.ToGame();
        // Init while offline shows the store error and leaves billing uninitialised. A later Yes
        // then gives the connection error and keeps ads on.
        DORVANEX.iMyIAB.Init();
        Assert.True(Showing("STORE ERROR!"));
        Assert.False(DORVANEX.iMyIAB.isInitialized);

        Click("NoAdsClick");
        Program.Click("MsgPanel", "YesButtonPressed", null);
        Assert.True(Showing("CONNECTION ERROR!"));
        Assert.True(MyGameData.GameHaveAds);
    }

    [Fact]
    public void BillingReportsTheNumbersOfBoughtAndConsumedItems()
    {
        Play.Boot();
        Play.ToGame();
        MyIAB iab = DORVANEX.iMyIAB;
        // Products 2 to 5 get names. Buying 4, 1, 2, 6, 5 and 3 after one payment reports 4, 1, 2,
        // 5 and 3; item 6 raises no event.
        iab.Product2 = "coins"; iab.Product3 = "gems"; iab.Product4 = "stars"; iab.Product5 = "keys";
        var items = new List<int>();
        MyIAB.UserBoughtItem heard = n => items.Add(n);
        MyIAB.OnUserBoughtItem += heard;
        try
        {
            OnePF.OpenIAB.Pay();
            foreach (int item in new[] { 4, 1, 2, 6, 5, 3 }) iab.BuyItem(item);
        }
        finally { MyIAB.OnUserBoughtItem -= heard; }
        Assert.Equal(new[] { 4, 1, 2, 5, 3 }, items);
    }

    [Fact]
    public void BestScoreIsRestoredFromTheLeaderboardAtSignIn()
    {
        Play.Boot();
        Play.ToGame();
        // While signed in, a rescue reports at once and leaves GPScore 0. Sign-out and Init then
        // load the leaderboard's 1 into GPScore, BestScore and the "GC Score" pref.
        Play.Rescue();
        Assert.Equal(0, MyPlayerData.GPScore);
        DORVANEX.iMyGooglePlay.SignOut();
        DORVANEX.iMyGooglePlay.Init();
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(1, MyPlayerData.GPScore);
        Assert.Equal(1, MyPlayerData.BestScore);
        Assert.Equal(1, PlayerPrefs.GetInt("GC Score"));
    }

    [Fact]
    public void BannerShowsInTheGameAndANewInterstitialFollowsAClosedOne()
    {
        Play.Boot();
        Play.ToGame();
        Play.Until(() => BannerShown, 3100);

        // The first interstitial is kept for comparison. After a successful show, a different and
        // loaded one must replace it within 10.
        var first = DORVANEX.iMyAdMob.FullAd;
        Assert.True(DORVANEX.iMyAdMob.ShowFullAd());
        Play.Until(() => DORVANEX.iMyAdMob.FullAd != first && DORVANEX.iMyAdMob.FullAd.IsLoaded(), 10);
    }

    [Fact]
    public void BannerHidesAfterAFailedLoad()
    {
        Play.Boot();
        Play.ToGame();
        Play.Until(() => BannerShown, 3100);
        // Once offline, a later banner load fails and the banner hides within 3100.
        Play.Network(false);
        Play.Until(() => !BannerShown, 3100);
    }

    [Fact]
    public void RewardedVideoRaisesItsEventWhenWatched()
    {
        Play.Boot();
        Play.ToGame();
        int finished = 0;
        MyUnityAd.RewardVideoFinished heard = () => finished++;
        MyUnityAd.OnRewardVideoFinished += heard;
        // One finished video raises the event once and records its zone in Advertisement.Shown.
        try { DORVANEX.iMyUnityAd.ShowRewardVideo(); }
        finally { MyUnityAd.OnRewardVideoFinished -= heard; }
        Assert.Equal(1, finished);
        Assert.Contains("rewardedVideoZone", UnityEngine.Advertisements.Advertisement.Shown);
    }

    [Fact]
    public void BannerHeightFollowsTheScreenHeightInDp()
    {
        // Screen is static, so its size is restored in finally. Each pair sits either side of a
        // height where the banner size changes: 1000 gives 32, 1100 and 1890 give 50, and 1900
        // gives 90.
        int width = Screen.width, height = Screen.height;
        try
        {
            foreach (var (pixels, banner) in new[] { (1000, 32), (1100, 50), (1890, 50), (1900, 90) })
            {
                Screen.height = pixels;
                Play.Boot();
                Engine.Step();
                Assert.Equal(banner, DORVANEX.iMyAdMob.BannerAdHeight);
            }
        }
        finally { Screen.width = width; Screen.height = height; }
    }

    /// <summary>
    /// Offsets are taken from the set's own position, so moving the whole set does not change the
    /// list and only new cloud placement does.
    /// </summary>
    static List<Vector2> CloudsAround(GameObject set)
    {
        return set.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Cloud"))
            .Select(t => (Vector2)(t.position - set.transform.position)).ToList();
    }

    [Fact]
    public void BackgroundSetPastTheEdgeComesBackOnTheFarSideWithNewClouds()
    {
        Play.Boot();
        Play.ToGame();
        GameObject set = GameObject.Find("Background").GetComponent<BGControlScript>().Set1;
        // The edge is four half-widths of the camera view; with size 5 and aspect 1.5 it is 30.
        // Placed just inside it, the set must jump to within 0.1 right of -edge within 2 frames,
        // with 2 to 4 clouds at new offsets.
        float edge = Camera.main.orthographicSize * Camera.main.aspect * 4;
        set.transform.position = new Vector2(edge - 0.001f, 0);
        List<Vector2> before = CloudsAround(set);
        Engine.Run(2);
        List<Vector2> after = CloudsAround(set);
        Assert.InRange(set.transform.position.x, -edge, -edge + 0.1f);
        Assert.InRange(after.Count, 2, 4);
        Assert.NotEqual(before, after);
    }

    [Fact]
    public void SidewalkPiecesWrapWithoutGaps() { CheckWrapWithoutGaps("Sw1", "Sw2"); }

    [Fact]
    public void RoadPiecesWrapWithoutGaps() { CheckWrapWithoutGaps("Rd1", "Rd2"); }

    /// <summary>
    /// Waits until the first piece exists. Width is the summed renderer width of that piece. On
    /// each of 400 frames the two pieces must stay exactly one width apart, to 0.001, and a drop in
    /// either x counts as a wrap. At least two wraps are required.
    /// </summary>
    static void CheckWrapWithoutGaps(string one, string two)
    {
        Play.Boot();
        GameObject first = null, second = null;
        Play.Until(() => (first = GameObject.Find(one)) != null);
        second = GameObject.Find(two);
        float width = first.GetComponentsInChildren<Renderer>().Sum(r => r.size.x);
        int wraps = 0;
        for (int i = 0; i < 400; i++)
        {
            float x1 = first.transform.position.x, x2 = second.transform.position.x;
            Engine.Step();
            if (first.transform.position.x < x1 || second.transform.position.x < x2) wraps++;
            Assert.InRange(Math.Abs(first.transform.position.x - second.transform.position.x), width - 0.001f, width + 0.001f);
        }
        Assert.True(wraps >= 2);
    }

    [Fact]
    public void MultiplayerCallsReachTheRoomListener()
    {
        Play.Boot();
        Play.ToGame();
        MyGPMultiplayer mp = DORVANEX.iMyGPMultiplayer;
        // Init while signed out signs in but leaves multiplayer uninitialised; the second Init
        // inside the logged block succeeds.
        DORVANEX.iMyGooglePlay.SignOut();
        mp.Init();
        Assert.False(mp.isInitialized);
        Assert.True(Social.localUser.authenticated);
        var invitation = new Invitation { InvitationId = "inv7", Inviter = new Participant { DisplayName = "Ann" } };
        string log = Play.Logged(() =>
        {
            mp.Init();
            mp.CreateQuickGame();
            mp.AcceptFromInbox();
            mp.DeclineInvitation();
            mp.OnInvitationReceived(invitation, true);
            mp.DeclineInvitation();
        });
        Assert.True(mp.isInitialized);
        // The log must show setup progress 25 and two failed room connections. It must show
        // exactly one decline, of inv7: the decline made before any invitation arrived logs none.
        // The received invitation is cleared, and auto-accept ends false.
        Assert.Contains("OnRoomSetupProgress Delegate : 25", log);
        Assert.Equal(2, log.Split('\n').Count(l => l.Contains("OnRoomConnected Delegate : False")));
        Assert.Single(log.Split('\n'), l => l.Contains("Invitation declined: inv7"));
        Assert.Null(mp.MyInvitation);
        Assert.False(mp.AutoAccept);
    }

    [Fact]
    public void ToolsFindTheClickedObjectConvertPixelsAndChangeAlpha()
    {
        Play.Boot();
        Play.ToGame();
        GameObject building = GameObject.Find("Building");
        // A point 2.25 above the building's position hits it, and (0, 20) hits nothing.
        Assert.Same(building, MyTools.WhatIsClicked(building.transform.position + new Vector3(0, 2.25f)));
        Assert.Null(MyTools.WhatIsClicked(new Vector3(0, 20)));

        int height = Screen.height;
        Screen.height = 1080;
        // At 1080 pixels of screen height, 216 pixels convert to 2 units and back, so one unit is
        // 108 pixels.
        try { Assert.Equal((2f, 216), (MyTools.PixelsToUnity2D(216), MyTools.UnityToPixels2D(2))); }
        finally { Screen.height = height; }

        // Alpha is set on the renderer's material colour. On an object without a renderer, no
        // renderer is added.
        MyTools.AdjustAlpha(building, 0.25f);
        Assert.Equal(0.25f, building.GetComponent<Renderer>().material.color.a);
        MyTools.AdjustAlpha(Play.Game.gameObject, 0.25f);
        Assert.Null(Play.Game.GetComponent<Renderer>());

        int[] values = { 3, 1, 4 };
        // Zeroes the given array in place.
        MyTools.ClearArray(values);
        Assert.Equal(new[] { 0, 0, 0 }, values);
    }

    [Fact]
    public void WebViewTestDrawsTheBackControl()
    {
        Play.Boot();
        Play.ToGame();
        // The web view test draws exactly one control, Back.
        Assert.Equal(new[] { "Back" }, GUI.Drawn);
    }

    [Fact]
    public void UnsupportedAppStateClientRefusesEveryCallWithItsMessage()
    {
        Play.Boot();
        // Every call throws NotImplementedException carrying the constructor's message; a null
        // message is refused at construction.
        var client = new UnsupportedAppStateClient("no app state");
        Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
        Assert.Equal("no app state", Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[0], null)).Message);
        Assert.Throws<ArgumentNullException>(() => new UnsupportedAppStateClient(null));
    }
}
