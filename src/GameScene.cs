/*
 * Runs the scene's game flow and keeps its buttons and panels in step with game, network, login
 * and purchase events. Awake subscribes handlers to static events on MyEventManager, MyNetwork,
 * MyFB, MyGooglePlay and MyIAB, and OnDestroy removes them. A round runs on shared flags: Playing
 * and Moving gate input, a press while the scene is stopped grows the ladder each frame, and
 * release raises the ladder-falling event and turns on the hinge motor. HandleOnGameOver shows the
 * score panel once per hit. ContinueGame saves and reports a new best score, resets the ladder and
 * raises the game-moving event for the next turn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;

public class GameScene : MonoBehaviour
{

    public GameObject Player, PlayButton, ResetButton, LeaderBoardButton, ResumeButton, FBShareButton, FBLikeButton, FBInviteButton;
    public Text ScoreText;
    public GameObject ScorePanel;
    public Text SText, BSText;
    public GameObject GameOverTitle, GameTitle;
    public GameObject Ladder;
    public GameObject Settings;
    public Slider SettingSiren, SettingLadder, SettingVoice, SettingEffects;
    /// <summary>
    /// Message panel that is closed through UniversalMsgScript.OkButtonPressed when the network
    /// check passes or a connection returns.
    /// </summary>
    public GameObject MsgPanel;
    public Text NoAdsTxt;
    /// <summary>
    /// Paused is set by the pause event and cleared by the resume event. Moving is true while the
    /// scene scrolls, and a press only starts a ladder once it is false.
    /// </summary>
    public bool Paused, Moving;
    public float GameSpeed, ParallaxSpeed;
    /// <summary>
    /// Playing is true from StartGame or ContinueGame until a game over. Touching is true from the
    /// press that starts a ladder until its release.
    /// </summary>
    public bool Playing, Touching;
    /// <summary>
    /// Per-frame rise of the ladder: it is reset to zero on each press and grows by tMultiplyer
    /// every frame the press lasts, so the ladder speeds up.
    /// </summary>
    public float TouchLength;
    /// <summary>
    /// TurnUsed allows one ladder per stop. LadderFall is set on release and cleared in
    /// ContinueGame. HitEvent keeps HandleOnGameOver from running twice until the game-stop event
    /// clears it.
    /// </summary>
    public bool TurnUsed, LadderFall, HitEvent;
    private Vector3 LadderOrigTrans;

    public AudioSource SirenSound, FireSound, LadderSound, VictimSound, EffectSound;

    /// <summary>
    /// Regaining focus raises the resume event, which clears Paused and hides the resume button
    /// here; losing focus does nothing.
    /// </summary>
    void OnApplicationFocus(bool status)
    {
        MyTools.Log("Application Focus Delegate called : " + status);
        if (status)
        {
            MyEventManager.TriggerGameResume();
        }
    }

    /// <summary>
    /// Removes every handler added in Awake, so the static events keep no reference to this
    /// destroyed object.
    /// </summary>
    void OnDestroy()
    {
        MyEventManager.OnGameStop -= HandleOnGameStop;
        MyEventManager.OnGameOver -= HandleOnGameOver;
        MyEventManager.OnGamePause -= HandleOnGamePause;
        MyEventManager.OnGameContinue -= ContinueGame;
        MyNetwork.OnConnected -= HandleOnConnected;
        MyNetwork.OnDisconnect -= HandleOnDisconnect;
        MyEventManager.OnGameResume -= HandleOnGameResume;

        MyFB.OnFBLoggedIn -= HandleOnFBLoggedIn;
        MyFB.OnFBNotLoggedIn -= HandleOnFBNotLoggedIn;
        MyGooglePlay.OnGPAuthenticated -= HandleOnGPAuthenticated;
        MyIAB.OnUserBoughtItem -= HandleOnUserBoughtItem;
    }

    /// <summary>
    /// Subscribing in Awake, before any Start runs, lets events raised from other objects' Start
    /// reach these handlers.
    /// </summary>
    void Awake()
    {
        MyEventManager.OnGameStop += HandleOnGameStop;
        MyEventManager.OnGameOver += HandleOnGameOver;
        MyEventManager.OnGamePause += HandleOnGamePause;
        MyEventManager.OnGameContinue += ContinueGame;
        MyNetwork.OnConnected += HandleOnConnected;
        MyNetwork.OnDisconnect += HandleOnDisconnect;
        MyEventManager.OnGameResume += HandleOnGameResume;

        MyFB.OnFBLoggedIn += HandleOnFBLoggedIn;
        MyFB.OnFBNotLoggedIn += HandleOnFBNotLoggedIn;
        MyGooglePlay.OnGPAuthenticated += HandleOnGPAuthenticated;
        MyIAB.OnUserBoughtItem += HandleOnUserBoughtItem;
    }

    /// <summary>
    /// Only item number 1 is handled: it turns ads off in MyGameData, thanks the player and hides
    /// the banner. Other item numbers are ignored.
    /// </summary>
    void HandleOnUserBoughtItem(int ItemNum)
    {
        if (ItemNum == 1)
        {
            MyGameData.GameHaveAds = false;
            NoAdsTxt.text = "Thank you for\nyour purchase!";
            DORVANEX.iMyAdMob.BannerAd.Hide();
        }
    }

    /// <summary>
    /// The three pressed flags record which FB button started a login, so HandleOnFBLoggedIn can
    /// repeat that click. AskedAlready limits MyGooglePlay.Init to one call until a disconnect
    /// clears it.
    /// </summary>
    bool SharePressed, LikePressed, InvitePressed, AskedAlready;

    void HandleOnGPAuthenticated()
    {
        if (!LeaderBoardButton.activeSelf) { LeaderBoardButton.SetActive(true); }
    }

    /// <summary>
    /// A pending click is replayed first, and only one flag is cleared per login. With none
    /// pending, share and like appear only outside play, and invite appears only while Settings is
    /// open.
    /// </summary>
    void HandleOnFBLoggedIn()
    {
        if (SharePressed) { SharePressed = false; ShareClick(); }
        else if (LikePressed) { LikePressed = false; LikeClick(); }
        else if (InvitePressed) { InvitePressed = false; InviteClick(); }
        else
        {
            if (!Playing)
            {
                if (!FBShareButton.activeSelf && FB.IsLoggedIn) { FBShareButton.SetActive(true); }
                if (!FBLikeButton.activeSelf && FB.IsLoggedIn) { FBLikeButton.SetActive(true); }
            }
            if (Settings.activeSelf && !FBInviteButton.activeSelf) { FBInviteButton.SetActive(true); }
        }
    }

    void HandleOnFBNotLoggedIn()
    {
        if (FBShareButton.activeSelf) { FBShareButton.SetActive(false); }
        if (FBLikeButton.activeSelf) { FBLikeButton.SetActive(false); }
        if (Settings.activeSelf && FBInviteButton.activeSelf) { FBInviteButton.SetActive(false); }
    }

    void HandleOnGameResume()
    {
        Paused = false;
        if (ResumeButton.activeSelf) { ResumeButton.SetActive(false); }
    }

    /// <summary>
    /// The error message shows once, until a reconnect clears ConErrShownAlready. Clearing
    /// AskedAlready lets the next connection call MyGooglePlay.Init again. Share and like are
    /// hidden only outside play, but the leaderboard button is always hidden.
    /// </summary>
    void HandleOnDisconnect()
    {
        if (!MsgPanel.activeSelf && !MyGameData.ConErrShownAlready)
        {
            MyEventManager.TriggerShowMessage("CONNECTION ERROR!");
            MyGameData.ConErrShownAlready = true;
            AskedAlready = false;
        }
        if (!Playing)
        {
            if (FBShareButton.activeSelf) { FBShareButton.SetActive(false); }
            if (FBLikeButton.activeSelf) { FBLikeButton.SetActive(false); }
        }
        if (Settings.activeSelf && FBInviteButton.activeSelf) { FBInviteButton.SetActive(false); }
        LeaderBoardButton.SetActive(false);
        MyTools.Log("Disconnect from GameScript!");
    }

    /// <summary>
    /// On reconnect, any open message is closed through its OK button and the FB buttons come back.
    /// MyGooglePlay is initialized at most once per connection if the user isn't authenticated or
    /// it isn't initialized. MyIAB is initialized whenever it reports that it isn't.
    /// </summary>
    void HandleOnConnected()
    {
        if (MyGameData.ConErrShownAlready) { MyGameData.ConErrShownAlready = false; }
        if (MsgPanel.activeSelf) { MsgPanel.GetComponent<UniversalMsgScript>().OkButtonPressed(); }
        if (!Playing)
        {
            if (!FBShareButton.activeSelf) { FBShareButton.SetActive(true); }
            if (!FBLikeButton.activeSelf) { FBLikeButton.SetActive(true); }
        }
        if (Settings.activeSelf && !FBInviteButton.activeSelf) { FBInviteButton.SetActive(true); }
        if (!Social.localUser.authenticated || !DORVANEX.iMyGooglePlay.isInitialized)
        {
            if (!AskedAlready)
            {
                DORVANEX.iMyGooglePlay.Init();
                AskedAlready = true;
            }
        }
        if (!DORVANEX.iMyIAB.isInitialized)
        {
            DORVANEX.iMyIAB.Init();
        }
        MyTools.Log("Connected! from GameScript");
    }

    /// <summary>
    /// The resume button only appears during play. Siren and fire sounds stop here; ContinueGame
    /// starts either one again if it isn't playing.
    /// </summary>
    void HandleOnGamePause()
    {
        Paused = true;
        if (Playing) { ResumeButton.SetActive(true); }
        SirenSound.Stop();
        FireSound.Stop();
    }

    /// <summary>
    /// HitEvent and Playing together make this run once per round. Later game-over events are
    /// ignored until the game-stop event clears HitEvent and ContinueGame sets Playing again.
    /// </summary>
    void HandleOnGameOver()
    {
        if (!HitEvent && Playing)
        {
            HitEvent = true;
            Playing = false;
            ResetButton.SetActive(true);
            GameOverTitle.SetActive(true);

            SText.text = MyPlayerData.Score.ToString();
            // BestScore is only raised in ContinueGame, so this shows the best as stored when the
            // hit happens.
            BSText.text = MyPlayerData.BestScore.ToString();
            ScorePanel.SetActive(true);
            ScoreText.gameObject.SetActive(false);

            if (MyNetwork.NetworkTest())
            {
                if (!FBShareButton.activeSelf) { FBShareButton.SetActive(true); }
                if (!FBLikeButton.activeSelf) { FBLikeButton.SetActive(true); }

                if (Social.localUser.authenticated) { LeaderBoardButton.SetActive(true); }
                // Tries grows by one per online game over until it reaches 4. From then on, each
                // game over tries a full ad, and only an ad that is shown resets Tries to 0.
                // Example: at 4, an attempt that returns false leaves Tries at 4.
                if (MyGameData.Tries >= 4)
                {
                    if (MyGameData.GameHaveAds && MyTools.ShowRandomFullAd()) { MyGameData.Tries = 0; }
                }
                else { MyGameData.Tries++; }
            }
            else
            {
                if (!MyGameData.ConErrShownAlready)
                {
                    MyEventManager.TriggerShowMessage("CONNECTION ERROR!");
                    MyGameData.ConErrShownAlready = true;
                }
            }
        }
    }

    /// <summary>
    /// Clearing HitEvent re-arms game over, TurnUsed allows one new press, and Moving false lets
    /// Update accept it.
    /// </summary>
    void HandleOnGameStop()
    {
        HitEvent = false;
        Moving = false;
        TurnUsed = false;
        // LadderOrigTrans holds the ladder's position from the first touch, so the ladder comes
        // back there from z -15.
        if (GotLadderTrans) { Ladder.transform.position = LadderOrigTrans; }
    }

    // Use this for initialization
    void Start()
    {
        // Ladder growth step. The rise accumulates, so after n frames the ladder has climbed
        // 0.005·n(n+1)/2 units; for example, 10 frames give 0.275.
        tMultiplyer = 0.005f;

        // The genuine check only writes a log line; play continues either way.
        if (Application.genuineCheckAvailable)
        {
            if (Application.genuine)
            {
                MyTools.Log("Game Copy is Genuine!");
            }
            else
            {
                MyTools.Log("Game Copy is tampered with! Not Legit!");
            }
        }

        // Sliders and sound volumes start from the saved levels. The fire sound shares the siren
        // level.
        SettingSiren.value = MyPlayerData.SirenLevel;
        SirenSound.volume = MyPlayerData.SirenLevel;
        FireSound.volume = MyPlayerData.SirenLevel;

        SettingLadder.value = MyPlayerData.LadderLevel;
        LadderSound.volume = MyPlayerData.LadderLevel;

        SettingVoice.value = MyPlayerData.VoiceLevel;
        VictimSound.volume = MyPlayerData.VoiceLevel;

        SettingEffects.value = MyPlayerData.EffectLevel;
        EffectSound.volume = MyPlayerData.EffectLevel;

        LadderJoint = Ladder.GetComponent<HingeJoint2D>();

        // The scene starts scrolling with Playing false. PlayButton stays hidden until
        // PlayerScript's truck reaches the center and turns it on.
        Moving = true;
        GameSpeed = 4.5f;
        ParallaxSpeed = 0.3f;
        Playing = false;
        TurnUsed = false;
        Touching = false;
        TouchLength = 0f;
        LadderFall = false;
        LadderOrigTrans = Vector3.zero;
        GotLadderTrans = false;
        HitEvent = false;
        GameOverTitle.SetActive(false);
        ResetButton.SetActive(false);
        PlayButton.SetActive(false);
        ResumeButton.SetActive(false);
        ScoreText.gameObject.SetActive(false);
        Settings.SetActive(false);
        ScorePanel.SetActive(false);

        // Cleared so the check below can show its message again on each scene start.
        MyGameData.ConErrShownAlready = false;

        if (MyNetwork.NetworkTest())
        {
            if (MsgPanel.activeSelf) { MsgPanel.GetComponent<UniversalMsgScript>().OkButtonPressed(); }
            if (!FBShareButton.activeSelf) { FBShareButton.SetActive(true); }
            if (!FBLikeButton.activeSelf) { FBLikeButton.SetActive(true); }
            if (Social.localUser.authenticated) { LeaderBoardButton.SetActive(true); }
        }
        else
        {
            if (!MyGameData.ConErrShownAlready)
            {
                MyEventManager.TriggerShowMessage("CONNECTION ERROR!");
                MyGameData.ConErrShownAlready = true;
            }
            if (FBShareButton.activeSelf) { FBShareButton.SetActive(false); }
            if (FBLikeButton.activeSelf) { FBLikeButton.SetActive(false); }
            LeaderBoardButton.SetActive(false);
        }

        if (!MyGameData.GameHaveAds)
        {
            NoAdsTxt.text = "You are using\nNO-ADS version.";
        }

        // Tells listeners, PlayerScript among them, that the scene is moving.
        MyEventManager.TriggerGameMoving();

        MyTools.Log("GameScript Start End");
    }

    /// <summary>
    /// Ladder position from the first touch, with z set to -15. ContinueGame moves the ladder there
    /// between turns.
    /// </summary>
    Vector3 LadderInvisTrans;

    float tMultiplyer;

    // Update is called once per frame
    void Update()
    {

        // Any touch or held left mouse button counts. Presses while a UI object is selected are
        // ignored, so clicking a button doesn't start a ladder.
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                // A ladder can start only in play, while stopped, once per stop, with Settings
                // closed and no press already running.
                if (Playing && !Moving && !TurnUsed && !Settings.activeSelf && !Touching)
                {
                    Touching = true;
                    TurnUsed = true;
                    TouchLength = 0;
                    LadderSound.Play();
                }
            }
        }
        else
        {
            // Release only acts on a press that started a ladder, and LadderFall makes it act once
            // per turn.
            if (!Moving && !LadderFall && Touching)
            {
                // A ladder whose local y is below 2 is lifted to 2 with its anchor at the base.
                // For example, a short tap that reached 0.5 ends at height 2 with anchor (0, -2).
                if (Ladder.transform.localPosition.y < 2)
                {
                    Ladder.transform.localPosition = new Vector2(Ladder.transform.localPosition.x, 2);
                    LadderJoint.anchor = new Vector2(0, -2);
                }
                MyEventManager.TriggerLadderFalling();
                LadderFall = true;
                // The hinge motor tips the ladder over; LadderScript then watches the joint angle
                // to end the turn.
                LadderJoint.useMotor = true;
                Touching = false;
                LadderSound.Stop();
            }
        }

        if (Touching)
        {
            if (!Moving && Playing)
            {
                // Positions are captured on the first touch only, since only Start clears
                // GotLadderTrans.
                if (!GotLadderTrans)
                {
                    LadderOrigTrans = Ladder.transform.position;
                    LadderInvisTrans = new Vector3(Ladder.transform.position.x, Ladder.transform.position.y, -15);
                    GotLadderTrans = true;
                }

                TouchLength += tMultiplyer;

                // The ladder rises by TouchLength while its local y is at most 16, so one frame
                // can pass 16 before it is pinned. Example: 15.9 plus 0.3 gives 16.2, and the next
                // frame sets 16.
                if (Ladder.transform.localPosition.y <= 16)
                {
                    Ladder.transform.localPosition = new Vector2(Ladder.transform.localPosition.x, Ladder.transform.localPosition.y + TouchLength);
                }
                else
                {
                    Ladder.transform.localPosition = new Vector2(Ladder.transform.localPosition.x, 16);
                }
                // The anchor follows the height so the hinge stays at the ladder's base as it
                // grows. After release it is left where it is.
                if (!LadderFall)
                {
                    LadderJoint.anchor = new Vector2(0, -Ladder.transform.localPosition.y);
                }
            }
        }

        // While Settings is open, fire volume follows siren volume every frame, so a change to the
        // siren volume also applies to fire.
        if (Settings.activeSelf)
        {
            if (FireSound.volume != SirenSound.volume)
            {
                FireSound.volume = SirenSound.volume;
            }
        }
    }

    /// <summary>
    /// Raises game-start first, which sends PlayerScript's truck right, then clears any pause. It
    /// hides the title, play and social buttons and shows the score. A full ad shown here also
    /// resets Tries.
    /// </summary>
    public void StartGame()
    {
        MyEventManager.TriggerGameStart();
        if (Paused) { MyEventManager.TriggerGameResume(); }

        Playing = true;
        if (PlayButton.activeSelf) { PlayButton.SetActive(false); }
        if (GameTitle.activeSelf) { GameTitle.SetActive(false); }

        ScoreText.gameObject.SetActive(true);
        if (FBShareButton.activeSelf) { FBShareButton.SetActive(false); }
        if (FBLikeButton.activeSelf) { FBLikeButton.SetActive(false); }
        if (LeaderBoardButton.activeSelf) { LeaderBoardButton.SetActive(false); }

        if (MyGameData.GameHaveAds && MyTools.ShowRandomFullAd()) { MyGameData.Tries = 0; }
    }

    /// <summary>
    /// Runs on the continue event and from ResetGame. Each score achievement whose threshold is met
    /// is unlocked, and these calls repeat on every continue; for example, a score of 80 unlocks
    /// 25, 50 and 75.
    /// </summary>
    public void ContinueGame()
    {
        if (MyPlayerData.Score >= 25) { DORVANEX.iMyGooglePlay.UnlockAchievement("ACHIEVEMENT_ID_SCORE_25"); }
        if (MyPlayerData.Score >= 50) { DORVANEX.iMyGooglePlay.UnlockAchievement("ACHIEVEMENT_ID_SCORE_50"); }
        if (MyPlayerData.Score >= 75) { DORVANEX.iMyGooglePlay.UnlockAchievement("ACHIEVEMENT_ID_SCORE_75"); }
        if (MyPlayerData.Score >= 100) { DORVANEX.iMyGooglePlay.UnlockAchievement("ACHIEVEMENT_ID_SCORE_100"); }
        if (MyPlayerData.Score >= 150) { DORVANEX.iMyGooglePlay.UnlockAchievement("ACHIEVEMENT_ID_SCORE_150"); }

        // A new best is stored and reported to FB when logged in. If MyGooglePlay isn't
        // authenticated, or the network check fails, GPScore and GPNeedToSave keep it for a later
        // report.
        if (MyPlayerData.Score > MyPlayerData.BestScore)
        {
            MyTools.Log("Saving best score for " + Social.localUser.userName);
            MyPlayerData.BestScore = MyPlayerData.Score;
            if (MyNetwork.NetworkTest())
            {
                if (FB.IsLoggedIn)
                {
                    MyTools.Log("User is logged in! Reporting Score to FaceBook!");
                    DORVANEX.iMyFB.FBReportScore(MyPlayerData.BestScore);
                }

                if (!Social.localUser.authenticated)
                {
                    MyPlayerData.GPScore = MyPlayerData.BestScore;
                    MyPlayerData.GPNeedToSave = true;
                    // MyGooglePlay login is requested at most once until a disconnect clears
                    // AskedAlready.
                    if (!AskedAlready)
                    {
                        DORVANEX.iMyGooglePlay.Init();
                        AskedAlready = true;
                    }
                }
                else
                {
                    MyTools.Log("User is Authenticated! Reporting Score to Google Play!");
                    DORVANEX.iMyGooglePlay.ReportScore("LEADERBOARD_ID_BEST_SCORE", MyPlayerData.BestScore);
                    MyPlayerData.GPNeedToSave = false;
                }
            }
            else
            {
                MyPlayerData.GPScore = MyPlayerData.BestScore;
                MyPlayerData.GPNeedToSave = true;
                if (!MyGameData.ConErrShownAlready)
                {
                    MyEventManager.TriggerShowMessage("CONNECTION ERROR!");
                    MyGameData.ConErrShownAlready = true;
                }
            }
        }
        if (LeaderBoardButton.activeSelf) { LeaderBoardButton.SetActive(false); }
        ScoreText.text = MyPlayerData.Score.ToString();
        if (!ScoreText.gameObject.activeSelf) { ScoreText.gameObject.SetActive(true); }
        // Reset game settings

        Ladder.transform.position = new Vector3(LadderInvisTrans.x, LadderInvisTrans.y, -15);
        // After the move to z -15, the motor is turned off, the anchor is zeroed and the rotation
        // cleared, so the next turn starts with an upright, unpowered joint.
        LadderJoint.useMotor = false;
        LadderJoint.anchor = new Vector2(0, 0);
        Ladder.transform.rotation = Quaternion.identity;
        LadderFall = false;

        // Moving true blocks ladder input until the next game-stop event, and game-moving tells
        // listeners to scroll again.
        Moving = true;
        Playing = true;

        if (!SirenSound.isPlaying) { SirenSound.Play(); }
        if (!FireSound.isPlaying) { FireSound.Play(); }

        MyEventManager.TriggerGameMoving();
    }

    public void ResumeGame()
    {
        MyEventManager.TriggerGameResume();
    }

    /// <summary>
    /// Zeroes the score, hides the game-over UI, then reuses ContinueGame; with a score of 0, no
    /// achievement threshold is met.
    /// </summary>
    public void ResetGame()
    {
        if (Paused) { MyEventManager.TriggerGameResume(); }
        MyPlayerData.Score = 0;
        ResetButton.SetActive(false);
        GameOverTitle.SetActive(false);
        ScorePanel.SetActive(false);
        FBShareButton.SetActive(false);
        FBLikeButton.SetActive(false);
        ContinueGame();
    }

    /// <summary>
    /// Settings replaces the play and reset buttons; SaveSettings decides which one comes back.
    /// </summary>
    public void ShowSettings()
    {
        if (PlayButton.activeSelf) { PlayButton.SetActive(false); }
        if (ResetButton.activeSelf) { ResetButton.SetActive(false); }
        Settings.SetActive(true);

        if (MyNetwork.NetworkTest())
        {
            if (!FBShareButton.activeSelf) { FBShareButton.SetActive(true); }
            if (!FBLikeButton.activeSelf) { FBLikeButton.SetActive(true); }
            if (!FBInviteButton.activeSelf) { FBInviteButton.SetActive(true); }
        }
        else
        {
            if (!MyGameData.ConErrShownAlready)
            {
                MyEventManager.TriggerShowMessage("CONNECTION ERROR!");
                MyGameData.ConErrShownAlready = true;
            }
            if (FBShareButton.activeSelf) { FBShareButton.SetActive(false); }
            if (FBLikeButton.activeSelf) { FBLikeButton.SetActive(false); }
            if (FBInviteButton.activeSelf) { FBInviteButton.SetActive(false); }
        }
    }

    /// <summary>
    /// Saves the current sound volumes, not the slider values. The play button returns before the
    /// first game and the reset button after a game over; social buttons stay hidden during play.
    /// </summary>
    public void SaveSettings()
    {
        MyPlayerData.SaveSettingsData(SirenSound.volume, LadderSound.volume, VictimSound.volume, EffectSound.volume);
        if (FireSound.volume != SirenSound.volume) { FireSound.volume = SirenSound.volume; }
        if (!Playing && !GameOverTitle.activeSelf) { PlayButton.SetActive(true); }
        else if (GameOverTitle.activeSelf) { ResetButton.SetActive(true); }
        if (Playing)
        {
            if (FBShareButton.activeSelf) { FBShareButton.SetActive(false); }
            if (FBLikeButton.activeSelf) { FBLikeButton.SetActive(false); }
        }
        Settings.SetActive(false);
    }

    /// <summary>
    /// Mode 1 opens the leaderboard and mode 2 the achievements; any other mode only pauses. When
    /// online, the game is paused before any UI opens, and without authentication MyGooglePlay.Init
    /// is called instead.
    /// </summary>
    public void ShowLB(int mode)
    {
        if (MyNetwork.NetworkTest())
        {
            MyEventManager.TriggerGamePause();

            if (Social.localUser.authenticated)
            {
                switch (mode)
                {
                    case 1:
                        Social.ShowLeaderboardUI();
                        break;
                    case 2:
                        Social.ShowAchievementsUI();
                        break;
                }
            }
            else { DORVANEX.iMyGooglePlay.Init(); }
        }
        else
        {
            MyEventManager.TriggerShowMessage("CONNECTION ERROR!");
            MyGameData.ConErrShownAlready = true;
        }
    }

    /// <summary>
    /// Each FB button logs in first if needed and sets its flag, so HandleOnFBLoggedIn repeats the
    /// click once login succeeds.
    /// </summary>
    public void ShareClick()
    {
        if (!FB.IsLoggedIn)
        {
            SharePressed = true;
            DORVANEX.iMyFB.Init();
        }
        else { DORVANEX.iMyFB.Feed(); }
    }

    public void LikeClick()
    {
        if (!FB.IsLoggedIn)
        {
            LikePressed = true;
            DORVANEX.iMyFB.Init();
        }
        else { Application.OpenURL("https://social.example/pages/game-page"); }
    }

    public void InviteClick()
    {
        if (!FB.IsLoggedIn)
        {
            InvitePressed = true;
            DORVANEX.iMyFB.Init();
        }
        else { DORVANEX.iMyFB.Invite(); }
    }

    /// <summary>
    /// Ladder hinge, fetched in Start; Update and ContinueGame change its anchor and motor.
    /// </summary>
    HingeJoint2D LadderJoint;
    /// <summary>
    /// Set on the first touch, once LadderOrigTrans and LadderInvisTrans hold values.
    /// </summary>
    bool GotLadderTrans;

    public void NoAdsClick()
    {
        if (MyGameData.GameHaveAds)
        {
            MyEventManager.TriggerShowMessage("PURCHASE NO-ADS!");
        }
    }
}
