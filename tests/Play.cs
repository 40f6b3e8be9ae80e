// Runs the game as the host example joins it: the example's scenes, the engine stand-in's frames
// and the player's inputs. Each test boots with its own PlayerPrefs file.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static void Boot(bool online = true, int seed = 1)
    {
        Engine.PrefsPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs.json");
        Restart(online, seed);
    }

    /// <summary>Quits and starts again with the same saved data.</summary>
    public static void Restart(bool online = true, int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        MyPlayerData.Score = 0; // a static: a new process starts it at 0
        Scenes.Register();
        Engine.Boot("SplashScreen");
        Network(online);
    }

    public static void Network(bool on)
    {
        Application.internetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
    }

    /// <summary>Runs frames until the condition holds, failing past the limit.</summary>
    public static void Until(Func<bool> condition, int limit = 3000)
    {
        for (int i = 0; i < limit && !condition(); i++) Engine.Step();
        Assert.True(condition(), "condition not reached in " + limit + " frames");
    }

    /// <summary>What the game logs (debug logging on) and the stand-ins print while the action runs.</summary>
    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        MyTools.DebugEnabled = true;
        try { action(); }
        finally
        {
            MyTools.DebugEnabled = false;
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static GameScene Game { get { return GameObject.Find("GameCode").GetComponent<GameScene>(); } }

    /// <summary>From boot to the Play button.</summary>
    public static GameScene ToGame()
    {
        Until(() => Application.loadedLevelName == "GameScene");
        Engine.Step();
        Until(() => Game.PlayButton.activeSelf);
        return Game;
    }

    /// <summary>Presses Play (or goes on) and waits for the truck to stop at the next building.</summary>
    public static void ToBuilding()
    {
        if (!Game.Playing) Program.Click("GameCode", "StartGame", null);
        Until(() => !Game.Moving);
        Engine.Run(40);
    }

    public static void Hold(int frames)
    {
        Engine.Press();
        Engine.Run(frames);
        Engine.Release();
        Engine.Step();
    }

    /// <summary>
    /// The hold that lands "Ladder Safe" on the balcony: the ladder rises 0.0025 n(n+1) in n frames
    /// and its safe part sits about one unit below the top.
    /// </summary>
    public static int SuitableHold()
    {
        Vector2 pivot = GameObject.Find("Truck").transform.position;
        Vector2 corner = GameObject.Find("Balcony").transform.position;
        float dx = corner.x + 1 - pivot.x, dy = corner.y + 0.15f - pivot.y;
        double height = Math.Sqrt(dx * dx + dy * dy) + 0.95;
        int n = 1;
        while (0.0025 * n * (n + 1) < height) n++;
        return n;
    }

    /// <summary>A turn at the next building with a rescue.</summary>
    public static void Rescue()
    {
        ToBuilding();
        int score = MyPlayerData.Score;
        Hold(SuitableHold());
        Until(() => MyPlayerData.Score > score && Game.Moving, 500);
    }

    /// <summary>A turn at the next building with a hold too short to reach the balcony.</summary>
    public static void Miss()
    {
        ToBuilding();
        Hold(5);
        Until(() => Game.GameOverTitle.activeSelf, 500);
    }
}
