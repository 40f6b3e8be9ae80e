/*
 * Plays the game end to end through the Play, Engine and Program helpers: each test boots,
 * advances frames or waits with Play.Until, invokes handlers by object and method name with
 * Program.Click, then asserts on the GameScene's objects, UI text and the MyGameData and
 * MyPlayerData values. Static state such as Social, MyEventManager events, Screen and PlayerPrefs
 * is shared across tests. Each test starts with Play.Boot, and any handler added to a static event
 * is removed in a finally block. The scenarios cover boot and splash, the play, game-over and
 * reset loop with its ad cadence, pausing, settings and saved data, the back key, the message
 * panel and ladder length.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobsATests
{
    /// <summary>
    /// Looked up again on every access, so it follows whichever scene Play.Game refers to at that
    /// moment, including after a restart.
    /// </summary>
    static UniversalMsgScript Msg { get { return Play.Game.MsgPanel.GetComponent<UniversalMsgScript>(); } }

    /// <summary>
    /// Counts log lines that mention either ad network's shown message, so an interstitial and a
    /// video each add one; a log holding only "AdMob interstitial shown" gives 1.
    /// </summary>
    static int AdsShown(string log)
    {
        return log.Split('\n').Count(l => l.Contains("AdMob interstitial shown") || l.Contains("Unity Ads video shown"));
    }

    /// <summary>
    /// The key is queued and then one frame is stepped, so the game handles Escape before the
    /// caller's next assertion.
    /// </summary>
    static void Back()
    {
        Engine.Key(KeyCode.Escape);
        Engine.Step();
    }

    [Fact]
    public void BootSignsInStartsBillingAndLoadsTheGameScene()
    {
        // Booting online lets sign-in and billing succeed; the remaining platform services are
        // expected to stay disabled.
        Play.Boot(online: true);
        Play.Until(() => Application.loadedLevelName == "GameScene");
        Assert.True(Social.localUser.authenticated);
        Assert.True(DORVANEX.iMyIAB.isInitialized);
        Assert.False(DORVANEX.iMyGameCenter.enabled);
        Assert.False(DORVANEX.iMyGCMultiplayer.enabled);
        Assert.False(DORVANEX.iMyiAd.enabled);
        Assert.False(DORVANEX.iMyIAP.enabled);
    }

    [Fact]
    public void ATapOnTheSplashSkipsItsHold()
    {
        Play.Boot();
        CanvasGroup splash = GameObject.Find("SplashCanvas").GetComponent<CanvasGroup>();
        // Waits, with a bound of 100, until the splash is fully visible. It then presses for one
        // frame and releases, and the scene must load within a bound of 150.
        Play.Until(() => splash.alpha >= 1, 100);
        Engine.Press();
        Engine.Step();
        Engine.Release();
        Play.Until(() => Application.loadedLevelName == "GameScene", 150);
    }

    [Fact]
    public void PlayButtonAppearsWhenTheTruckReachesTheCentreAndNoAdsIsAnnounced()
    {
        Play.Boot();
        // Set before the scene loads, so the no-ads notice is in place when the scene's text is
        // read.
        MyGameData.GameHaveAds = false;
        Play.Until(() => Application.loadedLevelName == "GameScene");
        // One frame after the load the button is still hidden. It appears only once the truck is
        // within 0.1 of x = 0.
        Engine.Step();
        Assert.False(Play.Game.PlayButton.activeSelf);
        Play.Until(() => Play.Game.PlayButton.activeSelf);
        Assert.InRange(Play.Game.Player.transform.position.x, -0.1f, 0.1f);
        Assert.Equal("You are using\nNO-ADS version.", Play.Game.NoAdsTxt.text);
    }

    [Fact]
    public void GameOverShowsScoresAndResetAndTheFifthGameOverShowsAnAd()
    {
        Play.Boot();
        Play.ToGame();
        Play.Rescue();
        // After one rescue and a miss, both score and best read "1" and no ad is shown. Each later
        // round resets and misses again: rounds 2, 3 and 4 show none and round 5 shows exactly
        // one. After that Tries is 0 again.
        string log = Play.Logged(() => Play.Miss());
        Assert.Equal("1", Play.Game.SText.text);
        Assert.Equal("1", Play.Game.BSText.text);
        Assert.True(Play.Game.ResetButton.activeSelf);
        Assert.Equal(0, AdsShown(log));
        for (int over = 2; over <= 5; over++)
        {
            log = Play.Logged(() => { Program.Click("GameCode", "ResetGame", null); Play.Miss(); });
            Assert.Equal(over == 5 ? 1 : 0, AdsShown(log));
        }
        // Reads "0" because no rescue followed the last reset.
        Assert.Equal("0", Play.Game.SText.text);
        Assert.Equal(0, MyGameData.Tries);
    }

    [Fact]
    public void ResetZeroesTheScoreAndTheTruckMovesOn()
    {
        Play.Boot();
        Play.ToGame();
        Play.Rescue();
        Play.Miss();
        Program.Click("GameCode", "ResetGame", null);
        Assert.Equal(0, MyPlayerData.Score);
        Assert.Equal("0", Play.Game.ScoreText.text);
        Assert.False(Play.Game.GameOverTitle.activeSelf);
        // The building's x is recorded before 10 frames are run. Afterwards it must be larger,
        // showing that movement resumed after the reset.
        float x = GameObject.Find("Building").transform.position.x;
        Engine.Run(10);
        Assert.True(Play.Game.Moving && Play.Game.Playing);
        Assert.True(GameObject.Find("Building").transform.position.x > x);
    }

    [Fact]
    public void TheLeaderboardPausesWithResumeButtonAndResumeOrFocusBackResumes()
    {
        Play.Boot();
        Play.ToGame();
        Program.Click("GameCode", "StartGame", null);
        // Argument "1" opens the leaderboard and pauses the game with Resume shown. Both
        // ResumeGame and regaining focus clear the pause.
        Program.Click("GameCode", "ShowLB", "1");
        Assert.True(Play.Game.Paused && Play.Game.ResumeButton.activeSelf);
        Program.Click("GameCode", "ResumeGame", null);
        Assert.False(Play.Game.Paused || Play.Game.ResumeButton.activeSelf);
        Program.Click("GameCode", "ShowLB", "1");
        Assert.True(Play.Game.Paused && Play.Game.ResumeButton.activeSelf);
        Engine.Focus(true);
        Assert.False(Play.Game.Paused || Play.Game.ResumeButton.activeSelf);
    }

    [Fact]
    public void SavedSettingsLevelsAreReadBackAfterARestart()
    {
        Play.Boot();
        Play.ToGame();
        Program.Click("GameCode", "ShowSettings", null);
        // The four levels are distinct, so sliders swapped in saving or loading would fail.
        // Setting Slider.value fires its listeners as a drag would.
        float[] levels = { 0.1f, 0.3f, 0.5f, 0.9f };
        string[] sliders = { "SettingSiren", "SettingLadder", "SettingVoice", "SettingEffects" };
        for (int i = 0; i < 4; i++) GameObject.Find(sliders[i]).GetComponent<Slider>().value = levels[i];
        Program.Click("GameCode", "SaveSettings", null);
        Assert.True(Play.Game.PlayButton.activeSelf);
        Play.Restart();
        GameScene game = Play.ToGame();
        Slider[] read = { game.SettingSiren, game.SettingLadder, game.SettingVoice, game.SettingEffects };
        Assert.Equal(levels, read.Select(s => s.value));
        // The fire sound takes the siren level, 0.1 here.
        Assert.Equal(0.1f, game.FireSound.volume);
    }

    [Fact]
    public void BackKeyClosesTheMessageThenSettingsThenQuits()
    {
        Play.Boot();
        Play.ToGame();
        // A message is opened on top of settings. The first Back closes only the message, the
        // second closes settings, and only the third requests quit.
        Program.Click("GameCode", "ShowSettings", null);
        Program.Click("GameCode", "NoAdsClick", null);
        Back();
        Assert.False(Play.Game.MsgPanel.activeSelf);
        Assert.True(Play.Game.Settings.activeSelf);
        Back();
        Assert.False(Play.Game.Settings.activeSelf);
        Assert.False(Engine.QuitRequested);
        Back();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void NetworkDropShowsConnectionErrorAndComingBackClearsIt()
    {
        Play.Boot();
        GameScene game = Play.ToGame();
        // 1500 frames are allowed for the game to notice the drop. While offline the Facebook
        // buttons are hidden, and they return once the network is back.
        Play.Network(false);
        Engine.Run(1500);
        Assert.True(game.MsgPanel.activeSelf);
        Assert.Equal("CONNECTION ERROR!", Msg.TitleText.text);
        Assert.False(game.FBShareButton.activeSelf || game.FBLikeButton.activeSelf);
        Play.Network(true);
        Engine.Run(1500);
        Assert.False(game.MsgPanel.activeSelf);
        Assert.True(game.FBShareButton.activeSelf && game.FBLikeButton.activeSelf);
    }

    [Fact]
    public void MessageTitlesSetTextColourAndButtonsOkOrNoCloseAndUnknownOnesAreLogged()
    {
        Play.Boot();
        GameScene game = Play.ToGame();
        // The title decides colour and buttons: the purchase question is yellow with Yes and No,
        // the connection error is red with OK only.
        Program.Click("GameCode", "NoAdsClick", null);
        Assert.Equal("PURCHASE NO-ADS!", Msg.TitleText.text);
        Assert.Equal(Color.yellow, Msg.TitleText.color);
        Assert.StartsWith("Do you really want", Msg.MsgText.text);
        Assert.True(Msg.YesButton.gameObject.activeSelf && Msg.NoButton.gameObject.activeSelf);
        Assert.False(Msg.OkButton.gameObject.activeSelf);
        Program.Click("MsgPanel", "NoButtonPressed", null);
        Assert.False(game.MsgPanel.activeSelf);

        Play.Network(false);
        Program.Click("GameCode", "ShowLB", "1");
        Assert.Equal("CONNECTION ERROR!", Msg.TitleText.text);
        Assert.Equal(Color.red, Msg.TitleText.color);
        Assert.StartsWith("Not connected to\nnetwork!", Msg.MsgText.text);
        Assert.True(Msg.OkButton.gameObject.activeSelf);
        Assert.False(Msg.YesButton.gameObject.activeSelf || Msg.NoButton.gameObject.activeSelf);
        // An unknown title is only logged. The panel keeps its previous title, colour and OK
        // button.
        string log = Play.Logged(() => MyEventManager.TriggerShowMessage("NO SUCH TITLE"));
        Assert.Contains("Please check your message! Not available!", log);
        Assert.Equal(("CONNECTION ERROR!", Color.red), (Msg.TitleText.text, Msg.TitleText.color));
        Assert.True(Msg.OkButton.gameObject.activeSelf);
        Program.Click("MsgPanel", "OkButtonPressed", null);
        Assert.False(game.MsgPanel.activeSelf);
    }

    [Fact]
    public void SavedDataHasDefaultsOnAFirstRunAndKeepsWhatWasSaved()
    {
        // Boots offline and steps once so saved data loads with first-run defaults.
        Play.Boot(online: false);
        Engine.Step();
        Assert.Equal((0.05f, true, 0.8f, 2.5f), (MyGameData.GameSpeed, MyGameData.GameHaveAds, MyGameData.FXVolume, MyGameData.Sensitivity));
        Assert.Equal(("NoName", 0, 0, false), (MyPlayerData.PlayerName, MyPlayerData.BestScore, MyPlayerData.GPScore, MyPlayerData.GPNeedToSave));
        Play.ToGame();
        Play.Rescue();
        MyGameData.GameSpeed = 0.1f;
        MyGameData.GameHaveAds = false;
        MyGameData.FXVolume = 0.4f;
        MyGameData.Sensitivity = 1.5f;
        MyPlayerData.PlayerName = "Ann";
        // Restarts offline, so the rescue's best of 1 stays unreported: GPScore is 1 and
        // GPNeedToSave stays true, while the changed settings and name persist.
        Play.Restart(online: false);
        Engine.Step();
        Assert.Equal((0.1f, false, 0.4f, 1.5f), (MyGameData.GameSpeed, MyGameData.GameHaveAds, MyGameData.FXVolume, MyGameData.Sensitivity));
        Assert.Equal(("Ann", 1, 1, true), (MyPlayerData.PlayerName, MyPlayerData.BestScore, MyPlayerData.GPScore, MyPlayerData.GPNeedToSave));
    }

    [Fact]
    public void LevelLoadRequestFadesTheCoverInAndShowsTheLoadingScreen()
    {
        Play.Boot();
        Engine.Step();
        CanvasGroup cover = GameObject.Find("FadeCover").GetComponent<CanvasGroup>();
        // The cover must reach full alpha and stop fading. The level name is still SplashScreen
        // and the loading screen is fully visible.
        MyEventManager.TriggerLoadNewLevel();
        Play.Until(() => cover.alpha >= 1 && !FadeCoverScript.Fading, 150);
        Assert.Equal("SplashScreen", Application.loadedLevelName);
        Assert.Equal(1f, GameObject.Find("LoadScreen").GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void LadderIsAtLeastTwoAndAtMostAboutSixteen()
    {
        Play.Boot();
        Play.ToGame();
        Play.ToBuilding();
        // A one-frame hold gives the minimum ladder height of 2. That ladder falls short, so the
        // test waits up to 500 for game over before resetting.
        Play.Hold(1);
        Assert.Equal(2f, Play.Game.Ladder.transform.localPosition.y);
        Play.Until(() => Play.Game.GameOverTitle.activeSelf, 500);
        Program.Click("GameCode", "ResetGame", null);
        Play.ToBuilding();
        Play.Hold(150);
        // A 150-frame hold stops at 16, with up to one TouchLength above it allowed.
        Assert.InRange(Play.Game.Ladder.transform.localPosition.y, 16f, 16f + Play.Game.TouchLength);
    }

    [Fact]
    public void ASecondPressInTheSameStopDoesNotExtendTheLadder()
    {
        Play.Boot();
        Play.ToGame();
        Play.ToBuilding();
        // The second press in the same stop is ignored. Touching ends false and the ladder stays 2
        // units from the player, checked to 3 decimals.
        Play.Hold(5);
        Play.Hold(20);
        Assert.False(Play.Game.Touching);
        Assert.Equal(2f, Vector2.Distance(Play.Game.Ladder.transform.position, Play.Game.Player.transform.position), 3);
    }

    [Fact]
    public void GameOverFiresOncePerFall()
    {
        Play.Boot();
        Play.ToGame();
        Play.ToBuilding();
        int overs = 0;
        // The counter is removed in finally, so a failure here cannot leave it attached to the
        // static event for later tests.
        MyEventManager.GameOver count = () => overs++;
        MyEventManager.OnGameOver += count;
        try
        {
            // A hold 15 frames longer than the suitable one makes the rescue fail. 300 more frames
            // then show that the fall raises only one game over and one try.
            Play.Hold(Play.SuitableHold() + 15);
            Engine.Run(300);
        }
        finally { MyEventManager.OnGameOver -= count; }
        Assert.Equal(1, overs);
        Assert.Equal(1, MyGameData.Tries);
    }

    [Fact]
    public void BestScoreOnlyRises()
    {
        Play.Boot();
        Play.ToGame();
        // Two rescues give a best of 2. After the reset a single rescue leaves score 1, and the
        // best stays 2.
        Play.Rescue();
        Play.Rescue();
        Play.Miss();
        Program.Click("GameCode", "ResetGame", null);
        Play.Rescue();
        Assert.Equal(1, MyPlayerData.Score);
        Assert.Equal(2, MyPlayerData.BestScore);
    }

    [Fact]
    public void FirstRunSettingsDefaultsReachSlidersAndSounds()
    {
        Play.Boot();
        GameScene game = Play.ToGame();
        // First-run slider values are siren 0.2, ladder 1.0, voice 0.7 and effects 0.7. The five
        // sounds follow them, with fire taking the siren's 0.2.
        Assert.Equal(new[] { 0.2f, 1.0f, 0.7f, 0.7f }, new[] { game.SettingSiren, game.SettingLadder, game.SettingVoice, game.SettingEffects }.Select(s => s.value));
        Assert.Equal(new[] { 0.2f, 0.2f, 1.0f, 0.7f, 0.7f }, new[] { game.SirenSound, game.FireSound, game.LadderSound, game.VictimSound, game.EffectSound }.Select(s => s.volume));
    }

    [Fact]
    public void YesWhileOfflineShowsTheConnectionErrorAndStaysOpen()
    {
        Play.Boot();
        GameScene game = Play.ToGame();
        // With the purchase question open, a Yes while offline replaces it with the connection
        // error. The panel stays open with OK shown.
        Program.Click("GameCode", "NoAdsClick", null);
        Play.Network(false);
        Program.Click("MsgPanel", "YesButtonPressed", null);
        Assert.True(game.MsgPanel.activeSelf);
        Assert.Equal("CONNECTION ERROR!", Msg.TitleText.text);
        Assert.True(Msg.OkButton.gameObject.activeSelf);
    }
}
