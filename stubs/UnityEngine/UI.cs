// Stand-in for Unity's UI and event system: Text, Slider (its value calls the listeners that the
// host wires, as the scene does), Button, and the current EventSystem's selection.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
    }

    public class Slider : Behaviour
    {
        public class SliderEvent
        {
            readonly List<Action<float>> listeners = new List<Action<float>>();
            public void AddListener(Action<float> call) { listeners.Add(call); }
            public void Invoke(float value) { listeners.ForEach(l => l(value)); }
        }

        float current;
        public readonly SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return current; }
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        /// <summary>The UI element last clicked; a touch on the game area clears it.</summary>
        public GameObject currentSelectedGameObject;

        void OnEnable() { current = this; }
    }
}
