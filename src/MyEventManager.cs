/*
 * Gives scripts one static hub for game events: each event has a matching static Trigger method
 * that any script calls to raise it, and handlers subscribe directly to the static event. Every
 * Trigger method works the same way: if at least one handler is attached, it invokes the event at
 * once and passes its arguments through unchanged; with no handlers the call does nothing. Awake
 * only raises the Initialized flag, so the events work whether or not this component is in the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class MyEventManager : MonoBehaviour
{
    /// <summary>
    /// Set true in Awake and never set back to false here, so it stays true after this object is
    /// destroyed or its scene unloads.
    /// </summary>
    public static bool Initialized = false;

    /// <summary>
    /// This object is for Centralized event control, they are being propogated from different scripts
    /// By doing so, i can more efficiently manage order of events. Good for debug purposes
    /// 
    /// How do you use this MONSTER object/system?
    /// Silent 1 : Define a new event -- if (OnSomething != null) {OnSometing()}
    /// Silent 2 : Define a Triggering function -- public static void TriggerSometing() { if (OnSometing != null) {OnSometing()} }
    /// Finale   : Where ever you want to Send an event, call MyEventManager.TriggerSomething()
    /// </summary>
    #region Propogate General Game Events
    public delegate void Rescue();
    /// <summary>
    /// Every event is static, so a handler added by an object stays attached across scenes until
    /// that object removes it with -=. A destroyed MonoBehaviour that is left subscribed is still
    /// called.
    /// </summary>
    public static event Rescue OnRescue;

    public delegate void Bonus();
    public static event Bonus OnBonus;

    public delegate void LadderFalling();
    public static event LadderFalling OnLadderFall;

    public delegate void LadderStop();
    public static event LadderStop OnLadderStop;

    public delegate void GameStart();
    public static event GameStart OnGameStart;

    public delegate void GameMoving();
    public static event GameMoving OnGameMoving;

    public delegate void GameResume();
    public static event GameResume OnGameResume;

    public delegate void GameStop();
    public static event GameStop OnGameStop;

    public delegate void GamePaused();
    public static event GamePaused OnGamePause;

    public delegate void GameContinue();
    public static event GameContinue OnGameContinue;

    public delegate void GameOver();
    public static event GameOver OnGameOver;

    public delegate void LoadNewLevel();
    public static event LoadNewLevel OnLoadNewLevel;

    public delegate void LevelComplete();
    public static event LevelComplete OnLevelComplete;

    /// <summary>
    /// Handlers receive the amount exactly as passed to TriggerPlayerCollect. There is no range
    /// check, so zero or negative values arrive as well.
    /// </summary>
    public delegate void PlayerCollect(int amount);
    public static event PlayerCollect OnPlayerCollect;

    /// <summary>
    /// Owner and Guest reach handlers in the order the caller gave them, and either may be null.
    /// </summary>
    public delegate void HitEvent(GameObject Owner, GameObject Guest);
    public static event HitEvent OnHitEvent;

    public delegate void UserSpecial();
    public static event UserSpecial OnUserSpecial;

    public delegate void ShowSettings();
    /// <summary>
    /// These four events begin with a lowercase 'on', unlike the rest, so subscribers must use that
    /// exact spelling.
    /// </summary>
    public static event ShowSettings onShowSettings;

    public delegate void HideSettings();
    public static event HideSettings onHideSettings;

    public delegate void ShowMessage(string Msg);
    public static event ShowMessage onShowMessage;

    public delegate void ShowStore();
    public static event ShowStore onShowStore;

    #endregion

    /// <summary>
    /// Unity runs Awake for objects loaded with a scene before any of their Start methods, so a
    /// script that checks Initialized in its Start sees true.
    /// </summary>
    void Awake()
    {
        Initialized = true;
    }

    void Start()
    {
        MyTools.Log("MyEventManager Class Initialized!");
    }

    #region Game Event Propogation Trigger Methods
    /// <summary>
    /// Several handlers run in the order they subscribed. If one throws, the rest are skipped and
    /// the exception reaches whoever called the Trigger method. The same holds for every Trigger
    /// method below.
    /// </summary>
    public static void TriggerRescue()
    {
        if (OnRescue != null)
        {
            OnRescue();
        }
    }

    public static void TriggerBonus()
    {
        if (OnBonus != null)
        {
            OnBonus();
        }
    }

    public static void TriggerLadderFalling()
    {
        if (OnLadderFall != null)
        {
            OnLadderFall();
        }
    }

    public static void TriggerLadderStop()
    {
        if (OnLadderStop != null)
        {
            OnLadderStop();
        }
    }

    public static void TriggerGameStart()
    {
        if (OnGameStart != null)
        {
            OnGameStart();
        }
    }

    public static void TriggerGameMoving()
    {
        if (OnGameMoving != null)
        {
            OnGameMoving();
        }
    }

    public static void TriggerGameResume()
    {
        if (OnGameResume != null)
        {
            OnGameResume();
        }
    }

    public static void TriggerGameStop()
    {
        if (OnGameStop != null)
        {
            OnGameStop();
        }
    }

    public static void TriggerGamePause()
    {
        if (OnGamePause != null)
        {
            OnGamePause();
        }
    }

    public static void TriggerGameContinue()
    {
        if (OnGameContinue != null)
        {
            OnGameContinue();
        }
    }

    public static void TriggerGameOver()
    {
        if (OnGameOver != null)
        {
            OnGameOver();
        }
    }

    public static void TriggerLoadNewLevel()
    {
        if (OnLoadNewLevel != null)
        {
            OnLoadNewLevel();
        }
    }

    public static void TriggerLevelComplete()
    {
        if (OnLevelComplete != null)
        {
            OnLevelComplete();
        }
    }

    public static void TriggerPlayerCollect(int amount)
    {
        if (OnPlayerCollect != null)
        {
            OnPlayerCollect(amount);
        }
    }

    public static void TriggerHitEvent(GameObject Owner, GameObject Guest)
    {
        if (OnHitEvent != null)
        {
            OnHitEvent(Owner, Guest);
        }
    }

    public static void TriggerUserSpecial()
    {
        if (OnUserSpecial != null)
        {
            OnUserSpecial();
        }
    }

    public static void TriggerShowSettings()
    {
        if (onShowSettings != null)
        {
            onShowSettings();
        }
    }

    public static void TriggerHideSettings()
    {
        if (onHideSettings != null)
        {
            onHideSettings();
        }
    }

    /// <summary>
    /// Msg is forwarded as given, including null or an empty string.
    /// </summary>
    public static void TriggerShowMessage(string Msg)
    {
        if (onShowMessage != null)
        {
            onShowMessage(Msg);
        }
    }

    public static void TriggerShowStore()
    {
        if (onShowStore != null)
        {
            onShowStore();
        }
    }
    #endregion
}
