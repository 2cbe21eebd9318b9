// Stand-in for the Unity engine's UI and events: UnityEvent, UnityAction, Graphic, Text, Image,
// Button and Slider.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events call a snapshot of their listeners, so a listener may add or remove others during
    /// Invoke. The UI types only hold values, and Slider.value is not clamped to its range as it is
    /// in Unity.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0, T1>
    {
        [NonSerialized] List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { calls.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (var c in calls.ToArray()) c(arg0, arg1); }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Button : Behaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    [RequireComponent(typeof(RectTransform))]
    public class Slider : Behaviour
    {
        public float maxValue = 1, value;
    }
}
