// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): plain objects that the stand-in Engine runs frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Destroyed objects read as false only through this conversion: this stub has no ==
        /// overload, so a destroyed object compared with null is not equal to it, unlike Unity,
        /// whose == treats it as null.
        /// </summary>
        public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

        /// <summary>
        /// Handles only GameObjects and Components, so any other Object, such as a Material, fails
        /// with a NullReferenceException, whereas Unity clones any Object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Engine.Clone(source, null);
            return copy as T ?? copy.GetComponent<T>();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
            Engine.Refresh(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            return transform.Descendants().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Matches the whole name exactly, while Unity's Find also reads a name containing '/' as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.Refresh(gameObject);
            }
        }
    }

    /// <summary>
    /// Messages (Awake, Start, Update, OnTriggerEnter2D, ...) are found by name, private ones too.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        internal bool Running { get { return live && !destroyed; } }

        static readonly Dictionary<(Type, string), System.Reflection.MethodInfo> messages = new Dictionary<(Type, string), System.Reflection.MethodInfo>();

        internal void Send(string message, params object[] args)
        {
            System.Reflection.MethodInfo m;
            if (!messages.TryGetValue((GetType(), message), out m))
            {
                for (Type t = GetType(); m == null && t != typeof(Behaviour); t = t.BaseType)
                    m = t.GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                messages[(GetType(), message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(this, args); }
            catch (System.Reflection.TargetInvocationException e) { Engine.Report(e.InnerException); }
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }
        public void CancelInvoke() { Engine.Invokes.RemoveAll(i => i.Owner == this); }
    }

    /// <summary>
    /// Position and a turn about z (degrees, counter-clockwise). A parent's turn turns its children;
    /// localScale is kept but not applied to children.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        float localAngle;
        public Vector3 localScale = new Vector3(1, 1, 1);

        float worldAngle { get { return localAngle + (parentTransform == null ? 0 : parentTransform.worldAngle); } }

        internal static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        public Vector3 localPosition { get { return local; } set { local = value; } }

        internal void CopyFrom(Transform source)
        {
            local = source.local;
            localAngle = source.localAngle;
            localScale = source.localScale;
        }

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + Turn(local, parentTransform.worldAngle); }
            set { local = parentTransform == null ? value : Turn(value - parentTransform.position, -parentTransform.worldAngle); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(worldAngle); }
            set { localAngle = value.z - (parentTransform == null ? 0 : parentTransform.worldAngle); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                float a = worldAngle;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = new Quaternion(a);
                Engine.Refresh(gameObject);
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }

        List<Transform> Siblings { get { return parentTransform != null ? parentTransform.children : Engine.Objects.Where(o => o.transform.parentTransform == null).Select(o => o.transform).ToList(); } }
        public int GetSiblingIndex() { return Siblings.IndexOf(this); }

        /// <summary>
        /// Does nothing for an object without a parent, unlike Unity, which also moves a root
        /// object to the end of the scene's root order.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        internal IEnumerable<Transform> Descendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform d in c.Descendants()) yield return d;
        }
    }
}
