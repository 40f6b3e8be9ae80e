/*
 * Sets static AutoStart flags on several service components in Awake, subscribes to the level-load
 * and full-fade events, and keeps a loading-screen canvas in step with them. In Start it caches
 * every service component on this GameObject in static fields, disables four of them and marks the
 * object to survive level loads. The loading screen is turned on by the two event handlers and
 * turned off after each level load or by DelayLoad. Each frame, the Escape and Menu keys are
 * mapped to actions on the scene's GameScene.
 */
using UnityEngine;

public class DORVANEX : MonoBehaviour
{
    private void OnDestroy()
    {
        // Removes the two handlers added in Awake, so the static events no longer point at this
        // destroyed object.
        MyEventManager.OnLoadNewLevel -= new MyEventManager.LoadNewLevel(this.HandleOnLoadNewLevel);
        FadeCoverScript.OnFullFade -= new FadeCoverScript.FullFade(this.HandleOnFullFade);
    }

    private void Awake()
    {
        // These flags are set in Awake, which runs before the Start of objects loaded with the
        // scene.
        MyAdMob.AutoStart = true;
        MyFB.AutoStart = false;
        MyGooglePlay.AutoStart = false;
        MyIAB.AutoStart = false;
        MyNetwork.AutoStart = true;
        MyUnityAd.AutoStart = true;
        MyEventManager.OnLoadNewLevel += new MyEventManager.LoadNewLevel(this.HandleOnLoadNewLevel);
        FadeCoverScript.OnFullFade += new FadeCoverScript.FullFade(this.HandleOnFullFade);
        // Set only after both event subscriptions are in place.
        isAwake = true;
    }

    /// <summary>
    /// Alpha is forced to 1 because Start sets it to 0, so activating the screen alone would leave
    /// it invisible.
    /// </summary>
    private void HandleOnFullFade()
    {
        MyTools.Log("Showing Loading Screen! Full Fade!");
        LoadScreen.SetActive(true);
        LoadScreen.GetComponent<CanvasGroup>().alpha = 1;
    }

    private void HandleOnLoadNewLevel()
    {
        // Only the "SplashScreen" level shows the loading screen here; other levels leave it as it
        // is.
        if (Application.loadedLevelName == "SplashScreen")
        {
            MyTools.Log("Showing Loading Screen! Level Loaded!");
            LoadScreen.SetActive(true);
            LoadScreen.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    private void OnLevelWasLoaded(int num)
    {
        // Deactivated after every level load; the fade handlers activate it again.
        LoadScreen.SetActive(false);
    }

    private void DelayLoad()
    {
        // Cancels any pending Invoke of this method before hiding the screen.
        CancelInvoke("DelayLoad");
        MyTools.Log("Hiding Loading Screen!");
        LoadScreen.SetActive(false);
    }

    private void Start()
    {
        // The loading canvas renders through the main camera and starts transparent.
        LoadScreen.GetComponent<Canvas>().worldCamera = Camera.main;
        LoadScreen.GetComponent<CanvasGroup>().alpha = 0;
        // Static references are filled only here, so they stay null until this Start has run.
        iMyAdMob = GetComponent<MyAdMob>();
        iMyEventManager = GetComponent<MyEventManager>();
        iMyFB = GetComponent<MyFB>();
        iMyGameCenter = GetComponent<MyGameCenter>();
        iMyGameData = GetComponent<MyGameData>();
        iMyGCMultiplayer = GetComponent<MyGCMultiplayer>();
        iMyGooglePlay = GetComponent<MyGooglePlay>();
        iMyGPMultiplayer = GetComponent<MyGPMultiplayer>();
        iMyIAB = GetComponent<MyIAB>();
        iMyiAd = GetComponent<MyiAd>();
        iMyIAP = GetComponent<MyIAP>();
        iMyNetwork = GetComponent<MyNetwork>();
        iMyPlayerData = GetComponent<MyPlayerData>();
        iMyTools = GetComponent<MyTools>();
        iMyUnityAd = GetComponent<MyUnityAd>();
        // These four components must be attached to this GameObject, since their references are
        // used at once.
        iMyGameCenter.enabled = false;
        iMyGCMultiplayer.enabled = false;
        iMyiAd.enabled = false;
        iMyIAP.enabled = false;
        // Keeps this object, its components and the static references alive across level loads.
        DontDestroyOnLoad(gameObject);
        MyTools.Log("DORVANEX Class Initialized!");
    }

    private void Update()
    {
        // Escape closes the message panel first, saves the settings when they are open, and quits
        // only when neither is shown.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MyTools.Log("Back button pressed! Exiting game!");
            GameScene gs = FindObjectOfType<GameScene>();

            if (gs.MsgPanel.activeSelf)
            {
                gs.MsgPanel.GetComponent<UniversalMsgScript>().OkButtonPressed();
            }
            else if (gs.Settings.activeSelf)
            {
                gs.SaveSettings();
            }
            else
            {
                Application.Quit();
            }
        }
        else if (Input.GetKeyDown(KeyCode.Menu))
        {
            MyTools.Log("Menu button pressed! Will show settings screen!");
            GameScene gs = FindObjectOfType<GameScene>();

            if (gs.Settings.activeSelf)
            {
                gs.SaveSettings();
            }
            else
            {
                gs.ShowSettings();
            }
        }
    }

    public static MyAdMob iMyAdMob;
    public static MyEventManager iMyEventManager;
    public static MyFB iMyFB;
    public static MyGameCenter iMyGameCenter;
    public static MyGameData iMyGameData;
    public static MyGCMultiplayer iMyGCMultiplayer;
    public static MyGooglePlay iMyGooglePlay;
    public static MyGPMultiplayer iMyGPMultiplayer;
    public static MyIAB iMyIAB;
    public static MyiAd iMyiAd;
    public static MyIAP iMyIAP;
    public static MyNetwork iMyNetwork;
    public static MyPlayerData iMyPlayerData;
    public static MyTools iMyTools;
    public static MyUnityAd iMyUnityAd;
    public static bool isAwake;
    public GameObject LoadScreen;
}
