// The start: loads "SplashScreen" and plays the player's and the device's commands, one a line,
// from standard input. An optional argument seeds the engine's Random.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Runs outside the try below, so an argument that is not an int ends the program with an
        // exception before anything boots.
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        // Fills Engine.Scenes with the scene builders, so it has to come before Engine.Boot names
        // the first scene.
        Scenes.Register();
        Engine.Boot("SplashScreen");
        string line;
        // The loop stops on Engine.QuitRequested, which is checked before each read, at the end of
        // input, where ReadLine gives null, or on the quit command.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, so "wait   3" splits into two words; a blank
            // line gives none and is skipped.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            try
            {
                switch (w[0])
                {
                    case "wait": Engine.Run(int.Parse(w[1])); break;
                    case "press": Engine.Press(); break;
                    case "release": Engine.Release(); break;
                    case "click":
                        // The words are the command, the object, the method and at most one
                        // argument, and an argument cannot hold spaces since the line is split on
                        // them.
                        if (w.Length > 4) throw new FormatException("a click takes one argument at most");
                        Click(w[1], w[2], w.Length > 3 ? w[3] : null); break;
                    // A missing object makes GameObject.Find return null and the chained call
                    // throw, which the handler below reports; the value parses with the invariant
                    // culture, so it is written 0.5 and not 0,5.
                    case "slide": GameObject.Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture); break;
                    case "key": Engine.Key(Enum.Parse<KeyCode>(w[1])); Engine.Step(); break;
                    case "network": Application.internetReachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; break;
                    case "focus": Engine.Focus(w[1] == "on"); break;
                    case "show": Show(); break;
                    case "quit": return;
                    default: Console.WriteLine("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException
                || e is InvalidCastException || e is OverflowException)
            {
                // Only these exception types become this message: missing words, bad numbers or
                // names, and missing objects. Any other ends the program, such as the
                // TargetInvocationException that MethodInfo.Invoke wraps around a failure inside
                // the called method.
                Console.WriteLine("bad command: " + line);
            }
        }
    }

    /// <summary>What a UI button's OnClick does: calls the public method on the named object's scripts.</summary>
    public static void Click(string objectName, string method, string arg)
    {
        GameObject target = GameObject.Find(objectName);
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            // The first script, in GetComponents order, that has a public method of that name is
            // the one called.
            var m = script.GetType().GetMethod(method);
            if (m == null) continue;
            // Mirrors a real click by selecting the target, but only when an EventSystem exists,
            // which GameScene builds and SplashScreen does not; this runs before the argument
            // check.
            if (UnityEngine.EventSystems.EventSystem.current) UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject = target;
            var p = m.GetParameters();
            if (p.Length != (arg == null ? 0 : 1)) throw new ArgumentException(method + " takes " + p.Length + " arguments");
            m.Invoke(script, p.Length == 0 ? null : new[] { Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) });
            return;
        }
        Console.WriteLine("no method " + method + " on " + objectName);
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName + " at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine("  text " + t.name + ": " + t.text.Replace("\n", " "));
        foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>()) Console.WriteLine("  button " + b.name);
        foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>()) Console.WriteLine("  slider " + s.name + ": " + s.value.ToString("F2", CultureInfo.InvariantCulture));
        foreach (CanvasGroup g in UnityEngine.Object.FindObjectsOfType<CanvasGroup>()) Console.WriteLine("  screen " + g.name + " alpha " + g.alpha.ToString("F2", CultureInfo.InvariantCulture));
        foreach (string c in GUI.Drawn) Console.WriteLine("  gui " + c);
        Console.WriteLine("  score " + MyPlayerData.Score + ", best score " + MyPlayerData.BestScore);
        foreach (string name in new[] { "Truck", "Building", "Balcony", "Victim" })
        {
            GameObject go = GameObject.Find(name);
            // Unity's bool conversion of an object is false for null or destroyed objects, so
            // objects the current scene lacks are left out.
            if (go) Console.WriteLine("  " + name.ToLower() + " at " + go.transform.position);
        }
        GameObject ladder = GameObject.Find("Ladder");
        if (ladder) Console.WriteLine("  ladder height " + ladder.transform.localPosition.y.ToString("F2", CultureInfo.InvariantCulture)
            + ", angle " + ladder.GetComponent<HingeJoint2D>().jointAngle.ToString("F1", CultureInfo.InvariantCulture));
        Console.WriteLine("  playing sounds: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.name)));
        bool banner = DORVANEX.iMyAdMob != null && DORVANEX.iMyAdMob.BannerAd != null && DORVANEX.iMyAdMob.BannerAd.Visible;
        Console.WriteLine("  banner " + (banner ? "shown" : "hidden"));
    }
}
