// Stand-in for the game engine's UI (UnityEngine.UI, UnityEngine.Events), not the engine: texts,
// images and sliders that keep their values, and the slider's change event.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T>(T value);

    public class UnityEvent<T>
    {
        List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> listener) { listeners.Add(listener); }
        public void Invoke(T value) { foreach (UnityAction<T> l in listeners.ToArray()) l(value); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    /// <summary>Keeps its value between minValue and maxValue and reports each change.</summary>
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        public bool interactable = true;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
        float current;

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
