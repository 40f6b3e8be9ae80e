// Stand-in for the Unity engine's player loop and its static services (Application, Time, Input,
// Screen, Camera, Debug, PlayerPrefs, Random, Mathf). Engine is the host's handle on it: the host
// registers its scene builders, boots the first scene, steps 0.02 s frames and feeds the input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene builders by name, in build order (the order gives the level index).</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Stand-ins with static state (the services' sessions) clear it on this event.</summary>
        public static event Action OnReset;
        /// <summary>Set when Application.Quit is called; the host stops.</summary>
        public static bool QuitRequested { get; private set; }
        /// <summary>The PlayerPrefs file, from the setting PLAYERPREFS_PATH.</summary>
        public static string PrefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<double, Action>> timers = new List<KeyValuePair<double, Action>>();
        internal static long Frame;
        static bool building, loadedBefore;
        static string pendingLoad;

        internal static double Now { get { return Frame * 0.02; } }

        /// <summary>Ends everything that runs (as a quit would), clears the services and loads the first scene.</summary>
        public static void Boot(string firstScene)
        {
            Destroy(Objects.ToList());
            Invokes.Clear();
            timers.Clear();
            Frame = 0;
            pendingLoad = null;
            loadedBefore = false;
            QuitRequested = false;
            Input.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.Reload();
            if (OnReset != null) OnReset();
            Load(firstScene);
        }

        public static void Step()
        {
            Frame++;
            StartPending();
            // FixedUpdate and the physics step run exactly once per Step here, whereas Unity runs
            // them zero or more times a frame to keep a fixed timestep.
            Send("FixedUpdate");
            Physics2D.Step();
            StartPending();
            Send("Update");
            foreach (Invocation i in Invokes.OrderBy(i => i.Due).ToList())
            {
                if (i.Due > Now + 1e-6 || !Invokes.Contains(i)) continue;
                if (i.Owner.destroyed || i.Repeat < 0) Invokes.Remove(i);
                else i.Due += i.Repeat;
                if (!i.Owner.destroyed) i.Owner.Send(i.Method);
            }
            foreach (var t in timers.Where(t => t.Key <= Now + 1e-6).ToList())
            {
                timers.Remove(t);
                t.Value();
            }
            GUI.Drawn.Clear();
            Send("OnGUI");
            Input.Clear();
            if (pendingLoad != null)
            {
                string name = pendingLoad;
                pendingLoad = null;
                Load(name);
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>A finger on the game area: it also clears the UI selection.</summary>
        public static void Press()
        {
            Input.held = Input.down = true;
            if (EventSystems.EventSystem.current) EventSystems.EventSystem.current.currentSelectedGameObject = null;
        }

        public static void Release() { Input.held = false; }
        public static void Key(KeyCode key) { Input.keys.Add(key); }
        public static void Focus(bool status) { Send("OnApplicationFocus", status); }
        public static void Quit() { QuitRequested = true; }

        /// <summary>Runs an action after the given game time; 0 runs it at the end of the next frame.</summary>
        public static void Schedule(float seconds, Action action)
        {
            timers.Add(new KeyValuePair<double, Action>(Now + Math.Max(seconds, 0.02), action));
        }

        internal static void LoadLater(string name) { pendingLoad = name; }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim());
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            Invokes.Add(new Invocation { Owner = owner, Method = method, Due = Now + time, Repeat = repeat });
        }

        static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours(Objects))
                if (b.Running && b.started) b.Send(message, args);
        }

        static void StartPending()
        {
            foreach (MonoBehaviour b in Behaviours(Objects))
                if (b.Running && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
        }

        /// <summary>Sends Awake, OnEnable and OnDisable as the object and its children change state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building) return;
            foreach (Transform t in go.transform.Descendants())
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (t.gameObject.activeInHierarchy && !b.awoken)
                    {
                        b.awoken = true;
                        b.Send("Awake");
                    }
                    bool live = t.gameObject.activeInHierarchy && b.enabled && b.awoken && !b.destroyed;
                    if (live == b.live) continue;
                    b.live = live;
                    b.Send(live ? "OnEnable" : "OnDisable");
                }
        }

        static void Destroy(List<GameObject> gone)
        {
            foreach (MonoBehaviour b in Behaviours(gone).Where(b => b.live))
            {
                b.live = false;
                b.Send("OnDisable");
            }
            foreach (MonoBehaviour b in Behaviours(gone).Where(b => b.awoken)) b.Send("OnDestroy");
            foreach (GameObject o in gone)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                Objects.Remove(o);
            }
        }

        static void Load(string name)
        {
            Destroy(Objects.Where(o => !o.transform.root.gameObject.keep).ToList());
            Application.loadedLevelName = name;
            building = true;
            try { Scenes[name](); }
            finally { building = false; }
            foreach (GameObject o in Objects.Where(o => o.transform.parent == null).ToList()) Refresh(o);
            if (loadedBefore) Send("OnLevelWasLoaded", Scenes.Keys.ToList().IndexOf(name));
            loadedBefore = true;
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.CopyFrom(source.transform);
            if (parent == null)
            {
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            foreach (Component c in source.components.Skip(1))
            {
                // Copy is a shallow member copy, so fields that refer to objects inside the copied
                // hierarchy still point at the source's objects, whereas Unity's Instantiate
                // remaps such references to the matching parts of the clone.
                Component k = (Component)c.Copy();
                k.gameObject = copy;
                if (k is MonoBehaviour m) m.awoken = m.started = m.live = false;
                copy.components.Add(k);
            }
            foreach (Transform child in source.transform.Descendants().Where(t => t.parent == source.transform).ToList())
                Clone(child.gameObject, copy.transform);
            Refresh(copy);
            return copy;
        }
    }

    internal class Invocation
    {
        public MonoBehaviour Owner;
        public string Method;
        public double Due;
        public float Repeat;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>The device's connection, set by the host.</summary>
        public static NetworkReachability internetReachability { get; set; }
        public static bool genuineCheckAvailable { get { return false; } }
        /// <summary>
        /// Always false in this stub, while Unity gives true for a build that has not been altered
        /// after it was built.
        /// </summary>
        public static bool genuine { get { return false; } }
        public static void LoadLevel(string name) { Engine.LoadLater(name); }
        public static void Quit() { Engine.Quit(); }
        /// <summary>
        /// Only prints the URL to standard output, while Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 s, the amount each Step advances the clock by, while in Unity it is the
        /// measured time of the last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return (float)Engine.Now; } }
    }

    public static class Input
    {
        internal static bool held, down;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        internal static void Clear()
        {
            down = false;
            keys.Clear();
        }

        public static int touchCount { get { return held ? 1 : 0; } }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 420;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        /// <summary>
        /// Gives the first Camera on any active object, with no regard to the MainCamera tag or
        /// whether it is enabled, whereas Unity gives the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Kept in a JSON file (Engine.PrefsPath), so values survive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;

        internal static void Reload()
        {
            data = File.Exists(Engine.PrefsPath)
                ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Engine.PrefsPath))
                : new Dictionary<string, string>();
        }

        static string Get(string key, string kind)
        {
            if (data == null) Reload();
            string v;
            return data.TryGetValue(key, out v) && v.StartsWith(kind) ? v.Substring(2) : null;
        }

        static void Set(string key, string kind, string value)
        {
            if (data == null) Reload();
            data[key] = kind + value;
        }

        public static bool HasKey(string key) { if (data == null) Reload(); return data.ContainsKey(key); }
        public static int GetInt(string key) { string v = Get(key, "i:"); return v == null ? 0 : int.Parse(v); }
        public static float GetFloat(string key) { string v = Get(key, "f:"); return v == null ? 0 : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Get(key, "s:") ?? ""; }
        public static void SetInt(string key, int value) { Set(key, "i:", value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, "f:", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:", value); }

        /// <summary>
        /// Values reach the file only through this call, and Boot's reload drops any that were not
        /// saved; Unity also writes PlayerPrefs on its own when the application quits.
        /// </summary>
        public static void Save()
        {
            if (data == null) Reload();
            File.WriteAllText(Engine.PrefsPath, System.Text.Json.JsonSerializer.Serialize(data));
        }
    }

    public static class Random
    {
        static System.Random source = new System.Random();
        public static void InitState(int seed) { source = new System.Random(seed); }
        public static float value { get { return (float)source.NextDouble(); } }
        public static int Range(int min, int max) { return max > min ? source.Next(min, max) : min; }
        /// <summary>
        /// Never returns max itself, because NextDouble stays below 1, while Unity's float Range
        /// can return either end.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }
}
