/*
 * Holds game-wide settings and state in static fields, so any script can read them without a
 * reference. Four settings (game speed, the ads flag, effects volume and input sensitivity) are
 * properties whose setters write to PlayerPrefs and save at once. LoadData fills their backing
 * fields from PlayerPrefs or from fixed defaults and saves nothing. Awake loads these settings
 * before raising Initialized; Start then fills the screen extents and resets the remaining runtime
 * values.
 */
using UnityEngine;

public class MyGameData : MonoBehaviour
{
    public static bool Initialized;
    /*******************************************
     * Does not store any game specific variables
     * This only has General Variables that game style won't use
     ********************************************/
    
    #region Variable Declarations Here
    //Screen Resolutions
    public static float UnityYMax;
    public static float UnityXMax;
    public static float PixelYMax;
    public static float PixelXMax;

    //Ads
    public static int TriesBeforeAds;
    public static int Tries;

    #region Getter/Setter Overrides
    private static float gameSpeed;
    /// <summary>
    /// Each assignment writes the key and calls PlayerPrefs.Save, so setting the value every frame
    /// means a save every frame. The same holds for the other three properties.
    /// </summary>
    public static float GameSpeed
    {
        get { return gameSpeed; }
        set
        {
            gameSpeed = value;
            PlayerPrefs.SetFloat("Game Speed", value);
            PlayerPrefs.Save();
            MyTools.Log("Game Speed Saved!");
        }
    }

    private static bool gameHaveAds;
    public static bool GameHaveAds
    {
        get { return gameHaveAds; }
        set
        {
            gameHaveAds = value;
            // Stored as 1 or 0. LoadData reads back only 1 as true, so any other stored integer
            // loads as false.
            PlayerPrefs.SetInt("Game Have Ads", value ? 1 : 0);
            PlayerPrefs.Save();
            MyTools.Log("Game Have Ads Saved!");
        }
    }

    private static float fxVolume;
    public static float FXVolume
    {
        get { return fxVolume; }
        set
        {
            fxVolume = value;
            PlayerPrefs.SetFloat("FX Volume", value);
            PlayerPrefs.Save();
            MyTools.Log("FX Volume Saved!");
        }
    }

    private static float sensitivity;
    public static float Sensitivity
    {
        get { return sensitivity; }
        set
        {
            sensitivity = value;
            PlayerPrefs.SetFloat("Sensitivity", value);
            PlayerPrefs.Save();
            MyTools.Log("Input Sensitivity Saved!");
        }
    }
    #endregion

    //Game Status
    public static bool Playing;
    public static float ParallaxSpeed;
    public static float FadeSpeed;
    public static float MsgDisplaySpeed;
    public static bool ConErrShownAlready;
    public static bool isTutorial;
    public static float TimeElapsed;
    public static float TimeStarted;
    public static bool isTimerOn;
    public static bool NeedToRestoreIAP;

    #endregion

    void Awake()
    {
        //Load Preferences
        LoadData();
        //Tell other classes that we are initialized
        Initialized = true;
    }

    // Use this for initialization
    void Start()
    {
        #region Initializing Values Here
        //Resolutions
        UnityYMax = Camera.main.orthographicSize;
        // Half the visible width in world units: the orthographic size is half the height,
        // multiplied by the aspect ratio. For example, size 5 on a 16:9 screen gives 5 × 1.778 ≈
        // 8.89. Camera.main must exist when Start runs.
        UnityXMax = (Camera.main.orthographicSize * Camera.main.aspect);
        PixelYMax = Screen.height;
        PixelXMax = Screen.width;

        //Ads
        TriesBeforeAds = 10;
        Tries = 0;

        //Game Status
        Playing = false;
        ParallaxSpeed = 0.005f;
        FadeSpeed = 0.01f;
        MsgDisplaySpeed = 0.5f;
        ConErrShownAlready = false;
        isTutorial = false;
        isTimerOn = false;
        #endregion

        //tell us the class is loaded
        MyTools.Log("MyGameData Class Initialized!");
    }

    #region Methods
    public static void LoadData()
    {
        // Writes the backing fields rather than the properties, so loading never writes back to
        // PlayerPrefs or saves.
        if (PlayerPrefs.HasKey("FX Volume"))
        {
            fxVolume = PlayerPrefs.GetFloat("FX Volume");
        }
        else
        {
            fxVolume = 0.8f;
        }

        if (PlayerPrefs.HasKey("Sensitivity"))
        {
            sensitivity = PlayerPrefs.GetFloat("Sensitivity");
        }
        else
        {
            sensitivity = 2.5f; //Top Edge
        }

        if (PlayerPrefs.HasKey("Game Have Ads"))
        {
            gameHaveAds = PlayerPrefs.GetInt("Game Have Ads") == 1 ? true : false;
        }
        else
        {
            // A missing ads key means it was never written or the prefs were cleared, so ads
            // default to on and the restore flag is raised. Nothing here sets NeedToRestoreIAP
            // back to false.
            NeedToRestoreIAP = true;
            gameHaveAds = true;
        }

        if (PlayerPrefs.HasKey("Game Speed"))
        {
            gameSpeed = PlayerPrefs.GetFloat("Game Speed");
        }
        else
        {
            gameSpeed = 0.05f;
        }
    }
    #endregion
}
