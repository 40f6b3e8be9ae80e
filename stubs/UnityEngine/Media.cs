// Stand-in for the Unity engine's sound, animation, rendering and immediate-mode GUI parts: they
// keep their state, so that the host can show it, and play or draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    /// <summary>Its bounds come from the object's position and the size that the host gives.</summary>
    public class Renderer : Component
    {
        Material own;
        public Vector2 size = new Vector2(1, 1);
        public int sortingOrder;
        public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
        public Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public static class GUI
    {
        /// <summary>The controls drawn in the last OnGUI pass, for the host to show.</summary>
        public static readonly List<string> Drawn = new List<string>();

        public static bool Button(Rect position, string text)
        {
            Drawn.Add(text);
            return false;
        }
    }
}
