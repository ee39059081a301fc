// Stand-in for Unity's UI components (UnityEngine.UI, CanvasGroup, UnityEvent, EventSystems
// interfaces): plain state and listeners, no rendering. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) { listeners.Add(call); }

        public void Invoke() { foreach (Action a in listeners.ToArray()) Call(() => a()); }

        /// <summary>A listener that throws is logged and the others still run, as in the engine.</summary>
        internal static void Call(Action listener)
        {
            try { listener(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>
    /// Unity declares UnityEvent&lt;T0&gt; abstract, so it must be subclassed. Here it is concrete
    /// and can be created directly.
    /// </summary>
    public class UnityEvent<T>
    {
        private readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) { listeners.Add(call); }

        public void Invoke(T arg) { foreach (Action<T> a in listeners.ToArray()) UnityEvent.Call(() => a(arg)); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Image : Graphic
    {
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public float fillAmount = 1;
    }

    public sealed class Text : Graphic
    {
        public string text = string.Empty;
    }

    /// <summary>Click: the host's click on this object, as a pointer click would do.</summary>
    public sealed class Button : Behaviour
    {
        public sealed class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void Click()
        {
            if (isActiveAndEnabled) onClick.Invoke();
        }
    }

    public sealed class Toggle : Behaviour
    {
        public sealed class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void Click()
        {
            if (isActiveAndEnabled) isOn = !isOn;
        }
    }

    public sealed class ContentSizeFitter : Behaviour { }
}
